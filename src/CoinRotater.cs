/*
 * Spins a coin about its y axis at 120 degrees per second, but only while a camera renders it.
 */
using UnityEngine;

public class CoinRotater : MonoBehaviour {

    private bool isVisible;
    private float rotateSpeed = 120f;

    void Update () {
        if(isVisible) {
            transform.Rotate (0, rotateSpeed * Time.deltaTime, 0);
        }
    }

    void OnBecameVisible() {
        isVisible = true;
    }

    void OnBecameInvisible() {
        isVisible = false;
    }

}
