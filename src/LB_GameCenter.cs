using UnityEngine;

/// <summary>
/// GameCenter
/// </summary>
class LB_GameCenter : MonoBehaviour
{
}
