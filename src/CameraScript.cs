/*
 * Drives the main camera. Start sets the orthographic size and starting position from the aspect
 * ratio. FixedUpdate gives the camera a rightward velocity scaled by level, follows the target's
 * height, and grows the view with height or through ZoomFromGlide after a glide ends. stopCamera
 * and startCamera gate the velocity.
 */
using UnityEngine;
using System.Collections;

public class CameraScript : MonoBehaviour
{
    public Transform target;

    private int currentLevel;
    private bool isStopped;
    private bool needToZoom;
    private bool isZooming;
    private float waveGapFix;
    private float camAspect;
    private float aspectFix;
    private int currentScene;
    private CharacterController controller;
    private float xFollowGap = -7f;
    private float yFollowGap = 6f;
    private float camStartSize = 10f;
    private float camZoomGap = 6f;
    private float camZoomMax = 25f;
    private float difficultyMultiplier = 1f;

    void Start()
    {
        currentScene = Application.loadedLevel;

        camAspect = GetComponent<Camera>().aspect;
        // Narrower screens get a larger aspectFix added to the size and a vertical waveGapFix. For
        // example, 4:3 (1.333) gives 3.45 and 2.
        if (camAspect > 1.7f)
        {
            aspectFix = 0f;
            waveGapFix = 0f;
        }
        else if (camAspect > 1.5f && camAspect <= 1.7f)
        {
            aspectFix = 1.3f;
            waveGapFix = 0f;
        }
        else if (camAspect > 1.4 && camAspect <= 1.5f)
        {
            aspectFix = 2.4f;
            waveGapFix = 1f;
        }
        else if (camAspect > 1.3 && camAspect <= 1.4f)
        {
            aspectFix = 3.45f;
            waveGapFix = 2f;
        }
        else if (camAspect > 1.2f && camAspect <= 1.3f)
        {
            aspectFix = 4.5f;
            waveGapFix = 2.85f;
        }
        else if (camAspect <= 1.2f)
        {
            aspectFix = 5.5f;
            waveGapFix = 3.65f;
        }

        Camera.main.orthographicSize = camStartSize + aspectFix;
        transform.position = new Vector3(target.position.x, target.position.y + waveGapFix, transform.position.z);
    }

    void FixedUpdate()
    {
        CalculateDifficulty();
        currentLevel = GameStateScript.currentLevel;
        // Speed is only set while playing, not rocketing and not stopped. Holding F forces 60.
        if (GameStateScript.isPlaying && !Player.rocketing && !isStopped)
        {
            if(Input.GetKey(KeyCode.F))
            {
                GetComponent<Rigidbody>().velocity = new Vector3(60.0f, 0.0f, 0.0f);
            }
            else
            {
                // At level 5 this is 15 × 1.25 = 18.75.
                GetComponent<Rigidbody>().velocity = new Vector3(15.0f * difficultyMultiplier, 0.0f, 0.0f);
            }
        }
        // Runs after the velocity is set, so death always stops the camera.
        if (Player.dead)
        {
            GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
        // Above 6, the camera y becomes target y - 6 + waveGapFix.
        if (target.position.y > yFollowGap)
        {
            transform.position = new Vector3(transform.position.x, target.position.y - yFollowGap + waveGapFix, transform.position.z);
        }


        if (Player.gliding)
        {
            needToZoom = true;
        }
        // Starts one coroutine once the glide ends; it clears needToZoom when the zoom is done.
        if (!Player.gliding && needToZoom && !isZooming)
        {
            isZooming = true;
            StartCoroutine(ZoomFromGlide());
        }
        if (!Player.gliding && !needToZoom)
        {
            if (target.position.y < 17.5f)
            {
                if (target.position.y > camZoomGap)
                {
                    // Only for targets between 6 and 17.5; outside that range the size is left
                    // unchanged. For example, y 10 with aspectFix 0 gives 10 + 9 - 6 = 13.
                    Camera.main.orthographicSize = camStartSize + (target.position.y - 1f) - camZoomGap + aspectFix;
                }
            }
        }
    }

    IEnumerator ZoomFromGlide()
    {
        // Grows by deltaTime per frame toward the height-based size, or toward 21 + aspectFix
        // above 17.5. At exactly 17.5 neither condition holds, so it ends at once.
        while ((Camera.main.orthographicSize < camStartSize + target.position.y - camZoomGap + aspectFix && target.position.y < 17.5f) || (Camera.main.orthographicSize < 21f + aspectFix && target.position.y > 17.5f))
        {
            Camera.main.orthographicSize += Time.deltaTime;
            yield return null;
        }
        needToZoom = false;
        isZooming = false;
    }

    /// <summary>
    /// Levels outside 0–5 keep the previous multiplier.
    /// </summary>
    void CalculateDifficulty()
    {
        int currentLvl = GameStateScript.currentLevel;
        if (currentLvl == 0)
        {
            difficultyMultiplier = 1f;
        }
        else if(currentLvl == 1)
        {
            difficultyMultiplier = 1.05f;
        }
        else if(currentLvl == 2)
        {
            difficultyMultiplier = 1.1f;
        }
        else if(currentLvl == 3)
        {
            difficultyMultiplier = 1.15f;
        }
        else if (currentLvl == 4)
        {
            difficultyMultiplier = 1.2f;
        }
        else if(currentLvl == 5)
        {
            difficultyMultiplier = 1.25f;
        }
    }

    /// <summary>
    /// Velocity stays zero until startCamera clears the flag.
    /// </summary>
    public void stopCamera()
    {
        isStopped = true;
        GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
    }

    public void startCamera()
    {
        isStopped = false;
    }


}
