/*
 * Spins its object about the z axis at 25 degrees per second.
 */
using UnityEngine;

public class ComicScript : MonoBehaviour
{
    void FixedUpdate()
    {
        transform.Rotate(new Vector3(0, 0, 25) * Time.deltaTime);
    }
}
