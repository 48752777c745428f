/*
 * Holds the settings for one level: its goal and the amount it needs, a timer, the wave, hazard
 * and power-up choices with their densities, the music, and the sprites and prefabs for the scene.
 * Each entry is serializable, so it is edited inside a level container's array and passed whole to
 * level-load subscribers.
 */
using UnityEngine;
using System;

[Serializable]
public class Level : EventArgs
{
    public int LevelNumber;
    public bool HasTutorialElements;

    [Tooltip("If HasTutorialElements is checked this will be the text displayed at the start of a level. Shown in a pop up box.")]
    public string PopUpText;

    public GoalType TypeOfGoal;

    [Tooltip("Get To End: amount is the distance\n" +
    "Collect Num Coins: amount is the number of coins\n" +
    "Bounce Num Waves: amount is the number of waves")]
    public float Amount;

    /// <summary>
    /// LevelTimer counts this down by frame time, so it is in seconds.
    /// </summary>
    public float Timer;

    public WaveType[] WaveSize;

    [Range(1, 100)]
    [Tooltip("1 - 100, Frequent - Infrequent")]
    public int WaveDensity;

    public HazardType[] Hazards;

    [Range(1, 100)]
    [Tooltip("1 - 100, Low - High density")]
    public int HazardDensity;

    public PowerUpType[] Powerups;

    public MusicTheme Music;

    public Sprite ForegroundSprite;
    public Sprite MiddlegroundSprite;
    public Sprite BackgroundSprite;
    public Sprite SkySprite;

    public GameObject OceanLight;
    public GameObject OceanDark;
    public GameObject WavePrefab;
}
