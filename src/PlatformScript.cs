/*
 * Builds and recycles a row of bobbing wave platforms across the camera view. OnLevelLoad,
 * received through LevelEditor.LevelLoadEvent while enabled, picks a background number, the
 * matching prefab and sprite, the scale ranges and the gap multiplier, then places the pool.
 * Update reads cam and platforms[0], so it needs OnLevelLoad to have run first. Each frame, Update
 * swaps sprites on platforms beyond the right edge, moves the leftmost one that has passed the
 * left edge to the end of the row, and sets every platform's vertical velocity.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformScript : MonoBehaviour, ILevelLoad
{
    private class Platform
    {
        public GameObject platform;
        public float bobbingOffset;
    }

    /// <summary>
    /// Parallel to Type: entry i holds the scale range for Type[i].
    /// </summary>
    private float[] minScale;
    private float[] maxScale;
    
    private float platformHeight = -5;

    /// <summary>
    /// These bound the x gap between platforms: Random.Range(minYGap, maxYGap *
    /// difficultyMultiplier).
    /// </summary>
    private float maxYGap = 20;
    private float minYGap = 10;
    private float recycleOffset = 50;
    private float difficultyMultiplier = 0.5f;

    /// <summary>
    /// placeNewWaves loops up to Capacity, so this 12 is the number of platforms placed.
    /// </summary>
    private List<Platform> platforms = new List<Platform>(12);

    private float amplitude = 1.5f;

    public Density WaveDensity;
    public int timetochange = 10;
    public WaveType[] Type;
    public Sprite[] Wavesprites;
    public GameObject currentPlatform;
    public GameObject[] PlatformTypes;
    public GameObject foregroundcontroller;

    private float camRight;
    private float camBottom;
    private float camLeft;
    private float camTop;
    private GameObject player;
    private Camera cam;
    private int currentLvl;
 
    private bool rotationDirection;
    private GameObject parent;

    private int currentdif = 10;
    private int counter;
    private int wavenum;


    void Awake()
    {
        parent = new GameObject();
        parent.name = "Platform Parent";
    }

    void Update()
    {
        // Counts frames, with integer division: at timetochange 10, density rises after 600
        // frames, about 10 seconds at 60 fps.
        counter++;
        if(counter/60 >= timetochange)
        {

            RecalculateWaveDif();
            counter = 0;
        }

        Vector3 bottomRight = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, 0));
        Vector3 topLeft = cam.ScreenToWorldPoint(new Vector3(0, cam.pixelHeight));
        camRight = bottomRight[0];
        camBottom = bottomRight[1];
        camLeft = topLeft[0];
        camTop = topLeft[1];

        float width = Mathf.Abs(camRight - camLeft);

        for (int i = 0; i < platforms.Count; i++)
        {
            // Platforms more than 15% of the view width past the right edge are not yet seen, so
            // their sprite is switched there; with width 20 and right edge 10, that means x above
            // 13.
            if (platforms[i].platform.transform.position.x > camRight + width * 0.15f)
            {
                SpriteRenderer[] spriteComponentBackLayer = platforms[i].platform.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer sprite in spriteComponentBackLayer)
                {
                    if (sprite.sprite.name != Wavesprites[wavenum].name)
                    {
                        sprite.sprite = Wavesprites[wavenum];
                    }
                }
            }
        }
        // Recycled platforms are appended after the last one, so the list stays in x order and
        // index 0 is the leftmost; at most one platform moves per frame.
        Platform firstPlatform = platforms[0];
        if (firstPlatform.platform.transform.position.x < camLeft - width * 0.15f)
        {
            platforms.RemoveAt(0);

            int element = UnityEngine.Random.Range(0, minScale.Length);
            float newScale = UnityEngine.Random.Range(minScale[element], maxScale[element]);

            firstPlatform.platform.transform.localScale = new Vector3(newScale, newScale, newScale);

            float lastX = platforms[platforms.Count - 1].platform.transform.position.x;
            // Example: density 50 gives multiplier 1.6, so the gap falls between 10 and 32.
            float gap = UnityEngine.Random.Range(minYGap, maxYGap * difficultyMultiplier);

            firstPlatform.platform.transform.position = new Vector3(lastX + gap, platformHeight, firstPlatform.platform.transform.position.z);

            firstPlatform.platform.transform.SetParent(parent.transform);
            platforms.Add(firstPlatform);

        }

        for (int i = 0; i < platforms.Count; i++)
        {
            // The sine of time plus the platform's offset sets a vertical speed between -1 and 1,
            // so the platforms bob out of phase with one another.
            float y = Mathf.Sin(Time.time + platforms[i].bobbingOffset);
            platforms[i].platform.GetComponent<Rigidbody2D>().velocity = new Vector3(0, y, 0);
        }
    }

    /// <summary>
    /// Expects an empty list: it adds a copy at lastX + gap, then indexes platforms[i], which is
    /// that copy only when the list started empty. Each copy's x becomes the next lastX.
    /// </summary>
    void placeNewWaves(float lastX, float gap)
    {
        for (int i = 0; i < platforms.Capacity; i++)
        {
            Platform newPlatform = new Platform();
            newPlatform.platform = (GameObject)Instantiate(currentPlatform, new Vector3(lastX + gap, platformHeight, 0), Quaternion.identity);
            newPlatform.platform.transform.SetParent(parent.transform);
            platforms.Add(newPlatform);

            int element = UnityEngine.Random.Range(0, minScale.Length);
            float newScale = UnityEngine.Random.Range(minScale[element], maxScale[element]);
            platforms[i].platform.transform.localScale = new Vector3(newScale, newScale, newScale);
            platforms[i].bobbingOffset = Random.Range(-1f, 4f);
            lastX = platforms[i].platform.transform.position.x;
            gap = UnityEngine.Random.Range(minYGap, maxYGap * difficultyMultiplier);
        }
    }

    void calculateDifficulty(int densityPercent)
    {
        float max = 2;
        float min = 1.2f;
        // Maps 0 to 100 percent linearly onto 1.2 to 2.0; 50 gives 50 * 0.8 / 100 + 1.2 = 1.6.
        difficultyMultiplier = densityPercent * (max - min) / 100 + min;

        for (int i = 0; i < Type.Length; i++)
        {
            switch (Type[i])
            {
                case WaveType.VerySmall:
                    minScale[i] = 0.2f;
                    maxScale[i] = 0.7f;
                    break;
                case WaveType.Small:
                    minScale[i] = 0.6f;
                    maxScale[i] = 1.1f;
                    break;
                case WaveType.Medium:
                    minScale[i] = 1.0f;
                    maxScale[i] = 1.5f;
                    break;
                case WaveType.Large:
                    minScale[i] = 1.4f;
                    maxScale[i] = 1.9f;
                    break;
                case WaveType.VeryLarge:
                    minScale[i] = 1.8f;
                    maxScale[i] = 2.3f;
                    break;
            }
        }
    }

    public void OnLevelLoad(Level level)
    {
        // Rerolls until a multiple of 4, so the result is one of 0, 4, … 40; Range excludes 41.
        BackgroundChange.backgroundnum = UnityEngine.Random.Range(0, 41);
        while (BackgroundChange.backgroundnum % 4 != 0)
        {
            BackgroundChange.backgroundnum = UnityEngine.Random.Range(0, 41);
        }
        foregroundcontroller.GetComponent<ForegroundScript>().StartActions();
        // Must follow the background pick, since it reads backgroundnum, and come before
        // placeNewWaves, which copies currentPlatform.
        ChooseWaveColor();
        Type = level.WaveSize;
        cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        player = GameObject.FindWithTag("Player");

        minScale = new float[Type.Length];
        maxScale = new float[Type.Length];

        currentdif = level.WaveDensity;
        calculateDifficulty(currentdif);
        placeNewWaves(0, 0);
    }

    void OnEnable()
    {
        LevelEditor.LevelLoadEvent += OnLevelLoad;
    }

    void OnDisable()
    {
        LevelEditor.LevelLoadEvent -= OnLevelLoad;
    }

    void RecalculateWaveDif()
    {
        // Rises from the level's density in steps of 10 up to at most 90, which gives a
        // multiplier of 1.92.
        if (currentdif <= 80)
        {
            currentdif = currentdif + 10;
            calculateDifficulty(currentdif);
        }
    }

    //Assign a wave sprite, based off of the background.
    public void ChooseWaveColor()
    {
        // For the multiples of 4 that OnLevelLoad produces: 0, 4 and 8 give 0; 12 to 28 give 1; 32
        // gives 2; 36 and 40 give 3. wavenum indexes both PlatformTypes and Wavesprites.
        if (BackgroundChange.backgroundnum <= 8)
        {
            wavenum = 0;
        } else if(BackgroundChange.backgroundnum >= 12 && BackgroundChange.backgroundnum < 32)
        {
            wavenum = 1;
        } else if (BackgroundChange.backgroundnum >= 32 && BackgroundChange.backgroundnum < 36)
        {
            wavenum = 2;
        } else
        {
            wavenum = 3;
        }

        currentPlatform = PlatformTypes[wavenum];
    }
}
