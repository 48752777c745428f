using UnityEngine;

/// <summary>
/// Counts down the time limit of the loaded level once LevelEditor raises its load event.
/// </summary>
public class LevelTimer : MonoBehaviour, ILevelLoad
{
    public float levelDuration = 0;
    public bool isTimerRunning;

    public void OnLevelLoad(Level level)
    {
        levelDuration = level.Timer;
        isTimerRunning = true;
    }

    void Update()
    {
        // Keeps subtracting while the value is zero or more, so it stops a little below zero;
        // then EndLevel stops the timer, so it is called once.
        if (isTimerRunning && levelDuration >= 0)
        {
            levelDuration -= Time.deltaTime;
        }
        else if (isTimerRunning)
        {   //Time has run out, end level as fail
            EndLevel();
        }
    }

    void EndLevel()
    {
        Debug.Log("LEVEL END - TIMER EXPIRED");
        isTimerRunning = false;
    }

    /// <summary>
    /// The subscription lives with the enabled state so a destroyed timer is never left on the
    /// static event.
    /// </summary>
    void OnEnable(){
        LevelEditor.LevelLoadEvent += this.OnLevelLoad;
    }

    void OnDisable()
    {
        LevelEditor.LevelLoadEvent -= this.OnLevelLoad;
    }
}
