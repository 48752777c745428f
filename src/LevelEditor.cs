/*
 * Publishes the current level's settings when the game scene starts. Start picks the level from
 * the container using GameStateScript.currentLevel and raises the static LevelLoadEvent.
 * Components such as LevelTimer attach to this event in OnEnable. Because the event is static, a
 * subscriber only gets the level if it attached before this Start runs. When developer keys are
 * on, Update jumps to a set level or steps one level, then reloads the Game scene.
 */
using UnityEngine;

public class LevelEditor : MonoBehaviour
{
    [Tooltip("Drag a Level Container into here, to create a new one go to Cat Tsunami > Create Level Container")]
    public LevelContainer Container;

    public delegate void EventSytem(Level levelParameters);

    public static event EventSytem LevelLoadEvent;

    public static void RaiseLevelLoad(Level LevelToLoad) {
        // Invoking an event with no subscribers would throw, so the null check comes first.
        if (LevelLoadEvent != null) 
        {
            LevelLoadEvent(LevelToLoad);
        }
    }

    [HideInInspector]
    public bool hasLoaded;

    /// <summary>
    /// This is private and false, so the developer keys in Update stay off unless it is changed in
    /// code.
    /// </summary>
    private bool isDevKeys = false;

    /// <summary>
    /// Raises the event through RaiseLevelLoad, so only a missing Container ends up in the
    /// NullReferenceException handler; a null reference thrown by a subscriber is not caught here.
    /// </summary>
    void Start()
    {
        try
        {
            RaiseLevelLoad(Container.Levels[GameStateScript.currentLevel]);
        }
        catch (System.NullReferenceException) when (Container == null)
        {
            Debug.LogError("No container found in level editor, please drag one in to the Game scene!");
            Debug.Break();
        }
    }

    void Update()
    {
        if (isDevKeys)
        {
            // Number keys 1 to 6 jump to levels 0, 10, 20 and so on up to 50.
            if (Input.GetKey(KeyCode.Alpha1))
            {
                GameStateScript.currentLevel = 0; 
                Application.LoadLevel("Game");
            }
            else if(Input.GetKey(KeyCode.Alpha2))
            {
                GameStateScript.currentLevel = 10; 
                Application.LoadLevel("Game");
            }
            else if (Input.GetKey(KeyCode.Alpha3))
            {
                GameStateScript.currentLevel = 20; 
                Application.LoadLevel("Game");
            }
            else if (Input.GetKey(KeyCode.Alpha4))
            {
                GameStateScript.currentLevel = 30; 
                Application.LoadLevel("Game");
            }
            else if (Input.GetKey(KeyCode.Alpha5))
            {
                GameStateScript.currentLevel = 40; 
                Application.LoadLevel("Game");
            }
            else if (Input.GetKey(KeyCode.Alpha6))
            {
                GameStateScript.currentLevel = 50; 
                Application.LoadLevel("Game");
            }
            if (Input.GetKeyDown(KeyCode.RightBracket))
            {
                // The bracket keys step one level and stay between 0 and the container's last
                // index. For example, with 60 levels the right bracket stops at 59.
                if (GameStateScript.currentLevel < Container.Levels.Length - 1)
                {
                    GameStateScript.currentLevel++;
                    Application.LoadLevel("Game");
                }
            }
            else if (Input.GetKeyDown(KeyCode.LeftBracket) && GameStateScript.currentLevel > 0)
            {
                GameStateScript.currentLevel--;
                Application.LoadLevel("Game");
            }
        }
    }
}
