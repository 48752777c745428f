/*
 * Plays a level of the Game scene on a stepped engine, one 0.02 s step per frame, and reports by
 * hand, through SendMessage, the collisions and trigger contacts the player would meet. Level
 * seeds the random generator and loads the scene before every test. Go and Spawn move the run
 * ahead or to a hazard point without riding there. Ride steps frames and keeps the falling player
 * on the water. Each test ends with Clean, which fails if the engine recorded any exception during
 * the run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Riding a level of the host's Game scene; the tests report the contacts a physics engine would.</summary>
public class RideTests : World
{
    /// <summary>
    /// Set by Level and again after a direct scene reload; Body and At read it, so using them
    /// before Level throws a NullReferenceException.
    /// </summary>
    Player player;
    Rigidbody Body => player.GetComponent<Rigidbody>();
    Vector3 At => player.transform.position;
    static Camera Cam => Camera.main;
    static float CamX => Cam.transform.position.x;
    static float CamSpeed => Cam.GetComponent<Rigidbody>().velocity.x;
    /// <summary>
    /// World x of the screen's right edge at the bottom row; Right minus Left gives the visible
    /// width that the placement checks measure against.
    /// </summary>
    static float Right => Cam.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x;
    static float Left => Cam.ScreenToWorldPoint(Vector3.zero).x;
    static float X(GameObject g) => g.transform.position.x;
    static float Y(GameObject g) => g.transform.position.y;

    // Level index 4 (level 5, collect 14 coins): no tutorial pop-ups, camera speed 15 × 1.2, hazard gap 75 m.
    void Level()
    {
        // Seeding before the load makes anything placed at random while the scene starts come out
        // the same on every run.
        UnityEngine.Random.InitState(4);
        GameStateScript.currentLevel = 4;
        Load("Game");
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    // Plays on (for the time, or until the condition holds), reporting the wave under the falling player.
    void Ride(float seconds, Func<bool> until = null)
    {
        // Steps round(seconds / 0.02) frames, so Ride(0.6f) is 30 frames; a null condition counts
        // as never met and never ends the loop early.
        for (int i = 0; i < Math.Round(seconds / 0.02f) && until?.Invoke() != true; i++)
        {
            // Below y 0 and moving down, the player gets a wave contact each step, so a ride keeps
            // bouncing on the water instead of sinking.
            if (At.y < 0 && Body.velocity.y < 0) Bump(GameObject.FindWithTag("wave"));
            Engine.Frame();
        }
        // If the time ran out before the condition held, the test fails here rather than going on
        // from the wrong state.
        if (until != null) Assert.True(until());
    }

    void Bump(GameObject other) => player.gameObject.SendMessage("OnCollisionEnter", new Collision(other.GetComponent<Collider>()));
    void Touch(GameObject other) => player.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    /// <summary>
    /// Delivers the contact to the other object with the player as the source: a Collider for
    /// trigger messages and a Collision for any other message.
    /// </summary>
    void HitBy(GameObject other, string message) =>
        other.SendMessage(message, message == "OnTriggerEnter" ? player.GetComponent<Collider>() : new Collision(player.GetComponent<Collider>()));

    // Moves the run on to a distance, as if the player had ridden there.
    void Go(float x)
    {
        // Puts the camera 0.7 ahead of the new distance at z -10; the player keeps its height and
        // only its x changes.
        Cam.transform.position = new Vector3(x + 0.7f, Cam.transform.position.y, -10);
        player.transform.position = new Vector3(x, At.y, 0);
    }

    static void Hold(float x, int frames)
    {
        // Touches at screen x with y 300, holds for the given frames, then releases by clearing
        // the touch list.
        Input.Touch(x, 300);
        Engine.Frames(frames);
        Input.touches.Clear();
    }

    // How far a touch held for some frames moves the player against the camera.
    float Steer(float x, int frames)
    {
        // Rides 0.6 s before and after the hold, so the measured change in offset from the camera
        // covers the whole effect of the touch.
        Ride(0.6f);
        float start = At.x - CamX;
        Hold(x, frames);
        Ride(0.6f);
        return At.x - CamX - start;
    }

    // Takes the run to the next hazard spawn point (every 75 m from 77) with a seed that picks the slot.
    GameObject Spawn(int seed, string name)
    {
        // If the distance is an int, the division floors: 100 gives 98 / 75 = 1 and a target of 75
        // + 77.5 = 152.5.
        Go((player.getDistanceTraveled() - 2) / 75 * 75 + 77.5f);
        // Seeding after the jump and just before the spawning frame makes the chosen slot depend
        // on the seed alone.
        UnityEngine.Random.InitState(seed);
        Engine.Frame();
        // Active sorts by x, so Last is the object furthest ahead, the one this spawn placed.
        return Active(name).Last();
    }

    /// <summary>
    /// Searches both pool parents, inactive children included, for "&lt;kind&gt; prefab(Clone)" and
    /// returns the n-th match; ElementAt throws if there are fewer.
    /// </summary>
    static GameObject Pooled(string kind, int n = 0) => new[] { "Powerup Parent", "Enemy Parent" }
        .SelectMany(p => GameObject.Find(p).GetComponentsInChildren<Transform>(true)).Where(t => t.name == kind + " prefab(Clone)").ElementAt(n).gameObject;
    /// <summary>
    /// FindObjectsOfType skips inactive objects, so only active ones whose names start with the
    /// prefix are returned, sorted left to right.
    /// </summary>
    static GameObject[] Active(string name) => UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
        .Where(t => t.name.StartsWith(name)).Select(t => t.gameObject).OrderBy(X).ToArray();
    static AudioSource[] Sfx(GameObject g) => g.GetComponentsInChildren<AudioSource>();
    static AudioSource Music(string clip) => Sfx(GameObject.FindWithTag("gamemusic")).First(a => a.clip.name == clip);
    static string Anim(GameObject g) => g.GetComponent<Animation>().current;
    /// <summary>
    /// Compares the exceptions as strings so that a failure shows their text.
    /// </summary>
    static void Clean() => Assert.Empty(Engine.Exceptions.Select(e => e.ToString()));
    static void Near(float expected, float actual, float tolerance = 0.05f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

    [Fact]
    public void CameraScrollsAtTheLevelSpeedTouchesSteerAndTheDistanceSetsTheCoinMultiplier()
    {
        Level();
        // 18 is the base speed of 15 times the level's 1.2.
        Near(18f, CamSpeed, 0.001f);
        // Five frames at 0.4 a frame give 2 units: a touch at screen x 1500 steers right and one
        // at 400 steers left.
        Near(5 * 0.4f, Steer(1500, 5));
        Near(-5 * 0.4f, Steer(400, 5));
        // The distance shown on screen may lag the tracked distance by at most one metre and never
        // runs ahead of it.
        Assert.InRange(player.getDistanceTraveled() - int.Parse(player.distanceText.text.Replace(" meters", "")), 0, 1);
        // Holding F raises the camera to 60 on the next frame; the key is released straight after
        // so later steps run at the level speed.
        Input.SetKey(KeyCode.F, true);
        Engine.Frame();
        Assert.Equal(60f, CamSpeed);
        Input.SetKey(KeyCode.F, false);

        // Passing 600 raises the coin multiplier to 2 and shows its first marker; passing 1200
        // makes it 3 and swaps the markers.
        Go(600);
        Engine.Frames(2);
        Assert.True(player.coinmultiplier == 2 && player.multi[0].activeSelf);
        Go(1200);
        Engine.Frames(2);
        Assert.True(player.coinmultiplier == 3 && player.multi[1].activeSelf && !player.multi[0].activeSelf);

        // With Momentum the steps ramp: 0.04 three times, 0.1 three times, 0.23 three times, then 0.4.
        Application.LoadLevel("Game");
        Engine.Frame();
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        player.Momentum = true;
        // Ten frames ramp as 3 × 0.04 + 3 × 0.1 + 3 × 0.23 + 0.4 = 1.51.
        Near(1.51f, Steer(1500, 10));
        Clean();
    }

    [Fact]
    public void AWaveBouncesThePlayerAndCountsOneBounceAfterTheWait()
    {
        Level();
        GameObject wave = GameObject.FindWithTag("wave");
        // The first contact launches the player up at 17.5 and leaves one hit effect, but the
        // bounce count stays 0 until the wait is over.
        Bump(wave);
        Assert.Equal(new Vector3(0, 17.5f, 0), Body.velocity);
        Assert.Single(Active("wave hit(Clone)"));
        Assert.Equal(0, player.getBounceCount());
        Engine.Frames(5);
        // Five frames later a second contact does not launch again; gravity has already pulled the
        // speed below 17.
        Bump(wave);
        Assert.True(Body.velocity.y < 17f);
        // The bounce is counted only after 0.2 s, and a double contact counts once.
        Engine.Run(0.2f);
        Assert.Equal(1, player.getBounceCount());

        // Gliding passes over a plain wave; a wave tip still bounces.
        Touch(Pooled("glider"));
        Engine.Frame();
        Bump(wave);
        Assert.Equal(0f, Body.velocity.y);
        Bump(GameObject.FindWithTag("waveTip"));
        Assert.Equal(17.5f, Body.velocity.y);
        Clean();
    }

    [Fact]
    public void CoinsAddTheMultiplierOncePerPickupRecycleAheadAndTheChestPullsThemIn()
    {
        Level();
        GameObject[] coins = Active("coin(Clone)");
        // Two coins touched in the same frame both switch off but add only 1; after a frame
        // passes, the next pickup counts again.
        Touch(coins[0]);
        Touch(coins[1]);
        Assert.True(player.coinCount == 1 && !coins[0].activeSelf && !coins[1].activeSelf);
        Engine.Frame();
        Touch(coins[2]);
        Assert.Equal(2, player.coinCount);

        Touch(Pooled("chest"));
        // A coin about 4.2 units away falls inside the chest's pull and ends within 1 unit of the
        // player; one 20 units above stays where it was.
        coins[3].transform.position = At + new Vector3(3, 3, 0);
        Vector3 far = coins[4].transform.position = At + new Vector3(0, 20, 0);
        Engine.Frames(40);
        Assert.True(Vector3.Distance(coins[3].transform.position, At) < 1f);
        Assert.Equal(far, coins[4].transform.position);

        // After the jump the first coin comes back 75 to 91 ahead. Picking it up at the 600
        // multiplier of 2 takes the count from 2 to 4.
        Go(600);
        Engine.Frame();
        Assert.True(coins[0].activeSelf);
        Assert.InRange(X(coins[0]) - At.x, 75f, 91f);
        Engine.Frame();
        Touch(coins[0]);
        Assert.Equal(4, player.coinCount);

        // A long ride: every coin comes round again and again, and none is left behind.
        Ride(1);   // the coins left behind by the jump to 600 come round first
        // Over 1500 steps (30 s) this records the furthest any active coin lags behind the player.
        float start = At.x, behind = 0;
        for (int i = 0; i < 1500; i++)
        {
            Ride(0.02f);
            behind = Math.Max(behind, coins.Where(c => c.activeSelf).Max(c => At.x - X(c)));
        }
        // Shows the run covered more than 495 units, and no coin ever trailed more than 90 units.
        Assert.True(At.x - start > 3 * 165);   // each coin recycled three times or more
        Assert.InRange(behind, 70f, 75f + 15f);
        Clean();
    }

    [Fact]
    public void PowerupsArePlacedEveryFiftyMetresRecycledAndThePiggyBankBursts()
    {
        // Changing the level data before the load leaves the piggy bank as the only powerup this
        // level lists.
        Build.Levels().Levels[4].Powerups = new[] { PowerUpType.PIGGYBANK };
        Level();
        // The first bank appears once the run reaches 3 m, 3 to 17 past the right edge and 3.5 to
        // 5 high; the next comes fifty metres later.
        Ride(1, () => player.getDistanceTraveled() >= 3);
        GameObject first = Active("piggybank").Single();
        Assert.InRange(X(first) - Right, 3f, 17f);
        Assert.InRange(Y(first), 3.5f, 5f);
        Ride(5, () => player.getDistanceTraveled() >= 53);
        GameObject second = Active("piggybank").Last();
        Assert.InRange(X(second) - Right, 25f, 81f);
        // A bank switches off only once it lies more than a screen width left of the left edge.
        Ride(5, () => !first.activeSelf);
        Assert.True(X(first) < Left - (Right - Left));

        Touch(second);
        // Bursting gives 20 coins, hides the bank's renderer and throws 144 coins up above y 10,
        // within 13 units of the bank.
        HitBy(second, "OnTriggerEnter");
        Assert.True(player.coinCount == 20 && !second.GetComponent<Renderer>().enabled);
        Assert.Equal(144, Active("coin(Clone)").Count(c => Y(c) >= 10 && Math.Abs(X(c) - X(second)) <= 13));
        // The hidden bank still recycles its coins: one that falls below the screen is switched off.
        GameObject fallen = Active("coin(Clone)").First(c => Y(c) >= 10);
        // Dropping one coin to y -20 checks that the hidden bank still switches off its fallen
        // coins.
        fallen.transform.position = new Vector3(X(fallen), -20, 0);
        Engine.Frame();
        Assert.False(fallen.activeSelf);
        Clean();
    }

    [Fact]
    public void EachPowerupDoesWhatThePlayersCoroutinesSay()
    {
        Level();
        GameObject model = GameObject.FindWithTag("playerModel"), umbrella = Pooled("umbrella");
        Touch(umbrella);
        // The umbrella launches the player at 25, plays the flip and open animations and disables
        // its own collider so it is taken only once.
        Assert.Equal(25f, Body.velocity.y);
        Assert.True(Anim(model) == "flip" && Anim(umbrella) == "open" && !umbrella.GetComponent<Collider>().enabled);

        Renderer cat = GameObject.FindWithTag("catModel").GetComponent<Renderer>();
        Touch(Pooled("picnic"));
        Touch(Pooled("chest"));
        Engine.Frame();
        Assert.True(Player.picnicPowerup && Player.chestPowerup);
        Assert.Equal("picnicKai", cat.material.GetTexture("_MainTex").name);
        Assert.True(Music("picnicClip").isPlaying && !Music("picnicClip").mute && Music("ocean").mute);
        // After 0.6 s the cat's texture has moved to the flash skin.
        Ride(0.6f);
        Assert.Equal("picnicKaiAlt", cat.material.GetTexture("_MainTex").name);
        // No step of the picnic shows the shop skin between two flashes.
        Assert.DoesNotContain("regularKai", Enumerable.Range(0, 560).Select(_ => { Ride(0.02f); return cat.material.GetTexture("_MainTex").name; }).ToArray());
        Assert.True(Player.picnicPowerup && Player.chestPowerup);
        Ride(0.4f);
        Assert.False(Player.picnicPowerup || Player.chestPowerup || !Music("picnicClip").mute);
        Assert.Equal("regularKai", cat.material.GetTexture("_MainTex").name);

        Touch(Pooled("glider"));
        Assert.True(Player.gliding && player.glider.activeSelf && !Body.useGravity);
        // A three-frame touch on the left tilts the glider to 15°, so the vertical speed is 15 ×
        // sin 15° ≈ 3.88.
        Hold(400, 3);
        Near(15f, player.transform.eulerAngles.z, 0.01f);
        Near(15f * Mathf.Sin(15f * Mathf.PI / 180), Body.velocity.y, 0.01f);
        Engine.Frames(20);
        // After 20 frames the glider sits about 5 units behind the camera.
        Near(CamX - 5, At.x, 0.5f);
        Engine.Run(7.1f);
        Assert.False(Player.gliding || player.glider.activeSelf || !Body.useGravity);
        // The camera then zooms out by one unit a second.
        float size = Cam.orthographicSize;
        // Half a second of zooming at one unit a second adds 0.5 to the orthographic size.
        Engine.Run(0.5f);
        Near(size + 0.5f, Cam.orthographicSize, 0.02f);

        Ride(1f);
        Touch(Pooled("rocket"));
        Engine.Frame();
        // The rocket sets the camera to 4 × (15 + 0.04) = 60.16, and the player moves with the
        // camera.
        Near(4 * (0.04f + 15), CamSpeed, 0.01f);
        Assert.Equal(Cam.GetComponent<Rigidbody>().velocity, Body.velocity);
        Assert.True(Player.rocketing && player.rocket.activeSelf && GameObject.FindWithTag("surfboard") == null && Anim(model) == "rocket");
        // The rocket is still on at 4.9 s and off by 5.1 s; cooling jets follow, the surfboard
        // returns, the player keeps about 24 of speed and the camera drops back to 18 a frame
        // later.
        Engine.Run(4.9f);
        Assert.True(Player.rocketing);
        Engine.Run(0.2f);
        Assert.True(Player.coolingJets && !Player.rocketing && !player.rocket.activeSelf && GameObject.FindWithTag("surfboard") != null);
        Near(24f, Body.velocity.x, 0.5f);
        Engine.Frame();
        Near(18f, CamSpeed, 0.001f);
        Clean();
    }

    [Fact]
    public void HazardsSpawnByDistanceGetHarderRecycleAndTheDogSharkLeapsAfterItsWarning()
    {
        Level();
        EnemyScript enemies = Find<EnemyScript>();
        // A short timetochange makes the hazard list advance in the first seconds, so after 1.3 s
        // two slots are set and after 2.5 s the third is Trash, with a step of 80.
        enemies.timetochange = 1;
        Ride(1.3f);
        Assert.Equal(new[] { HazardType.Seagull, HazardType.Dog, HazardType.None, HazardType.None, HazardType.None, HazardType.None }, enemies.EnemyTypes);
        Ride(1.2f);
        Assert.True(enemies.EnemyTypes[2] == HazardType.Trash && enemies.EnemyStep == 80);

        // With seed 14 the gull appears 9 to 10.5 past the right edge, 15 to 21 high, flying left
        // at 2 with its loop sound on.
        GameObject gull = Spawn(14, "seagull");
        Assert.InRange(X(gull) - Right, 9f, 10.5f);
        Assert.InRange(Y(gull), 15f, 21f);
        Assert.Equal(new Vector3(-2, 0, 0), gull.GetComponent<Rigidbody>().velocity);
        Assert.True(Sfx(gull)[1].isPlaying);
        // A gull hit stops the player dead and plays one sound once.
        HitBy(gull, "OnCollisionEnter");
        Assert.Equal(Vector3.zero, Body.velocity);
        Assert.Single(Sfx(gull)[0].oneShots);

        // With seed 1 the dog's warning sits 24 to 25.5 left of the left edge, and the dog stays
        // off until the warning object is destroyed.
        DogSharkWarning warning = Spawn(1, "DogEnemy").GetComponent<DogSharkWarning>();
        GameObject dog = warning.currentEnemy;
        Assert.InRange(X(warning.gameObject) - Left, -25.5f, -24f);
        Assert.False(dog.activeSelf);
        GameObject earlier = (GameObject)enemies.enemies[(int)HazardType.Dog][2];
        earlier.SetActive(true);
        // Recycling an earlier dog while the warning runs must not copy a pool entry; the pool
        // still holds three distinct dogs.
        earlier.transform.position = new Vector3(X(earlier), -20, 0);   // an earlier dog falls out of view while the warning runs
        Ride(6, () => warning == null);
        Assert.True(dog.activeSelf && X(dog) > Right);
        Assert.Equal(3, enemies.enemies[(int)HazardType.Dog].ToArray().Distinct().Count());
        // Once the dog rises it plays chomp, is in the left 60% of the screen and moves left at
        // 35.
        Ride(6, () => dog.GetComponent<Rigidbody>().velocity.y > 0);
        Assert.Equal("chomp", Anim(dog));
        Assert.InRange(X(dog), Left, Left + (Right - Left) * 0.6f);
        Near(-35f, dog.GetComponent<Rigidbody>().velocity.x, 0.01f);

        // 300 units ahead both hazards are switched off, yet each stays in slot 0 of its pool.
        Go(At.x + 300);
        Engine.Frame();
        Assert.False(dog.activeSelf || gull.activeSelf);
        Assert.Same(dog, enemies.enemies[(int)HazardType.Dog][0]);
        Assert.Same(gull, enemies.enemies[(int)HazardType.Seagull][0]);
        Clean();
    }

    [Fact]
    public void TrashSandstormYodelerAndAliensDoWhatTheirScriptsSay()
    {
        Level();
        Find<EnemyScript>().timetochange = 1;
        // 7.3 s with the short timetochange lets the later hazards into the list before the spawns
        // below.
        Ride(7.3f);
        GameObject trash = Spawn(5, "trash");
        Assert.Equal(3f, Y(trash));
        // Hitting the trash plays barf, disables its collider and plays one sound; 30 frames later
        // all five pieces are at scale 9 or more and a second sound has played.
        HitBy(trash, "OnTriggerEnter");
        Assert.True(Anim(trash) == "barf" && !trash.GetComponent<Collider>().enabled);
        Assert.Single(Sfx(trash)[0].oneShots);
        Engine.Frames(30);
        Assert.All(Enumerable.Range(0, 5), i => Assert.True(Active("trash piece " + i).Single().transform.localScale.x >= 9f));
        Assert.Single(Sfx(trash)[1].oneShots);

        GameObject storm = Spawn(13, "sandstorm");
        Engine.Frames(3);
        Assert.InRange(storm.transform.localScale.x, 2.25f, 2.75f);
        float x = X(storm);
        // Every wave contact pushes the sandstorm one unit to the right.
        storm.SendMessage("OnTriggerStay", GameObject.FindWithTag("wave").GetComponent<Collider>());
        Near(x + 1, X(storm), 0.001f);
        HitBy(storm, "OnCollisionEnter");
        Assert.Single(Sfx(storm)[0].oneShots);

        GameObject yodeler = Spawn(0, "yodeler"), rock = null;
        Assert.Equal(-5f, Y(yodeler));
        // Waits for the yodeler's first rock; it appears 0.9 to 1.05 screen widths from the left
        // edge, and the test then waits for it to switch off.
        Ride(6, () => (rock = Active("rocks").FirstOrDefault()) != null);
        Assert.Single(Sfx(yodeler).SelectMany(a => a.oneShots));
        Assert.InRange(X(rock) - Left, (Right - Left) * 0.9f, (Right - Left) * 1.05f);
        Ride(6, () => !rock.activeSelf);

        GameObject ufo = Spawn(6, "ufo");
        x = X(ufo);
        Engine.Frame();
        // The UFO drifts left by 0.05 a frame.
        Near(x - 0.05f, X(ufo), 0.001f);
        HitBy(ufo, "OnTriggerEnter");
        // With sound effects off the second hit adds no sound, so only one plays.
        GameStateScript.isSFX = false;
        HitBy(ufo, "OnTriggerEnter");
        Assert.Single(Sfx(ufo)[0].oneShots);
        Clean();
    }

    [Fact]
    public void AnEnemyKillsThePlayerUnlessARocketOrCoolingJetsProtectIt()
    {
        Level();
        // Puts pooled gull i on the player, switches it on and reports the contact.
        GameObject Gull(int i)
        {
            GameObject g = Pooled("seagull", i);
            g.transform.position = At;
            g.SetActive(true);
            Bump(g);
            return g;
        }
        Touch(Pooled("rocket"));
        Engine.Frame();
        // The rocket destroys the gull, leaves smoke and logs a non-lethal hit that names the
        // kill.
        Assert.False(Gull(0).activeSelf);
        Assert.Single(Active("smoke(Clone)"));
        Assert.Contains(Events(), e => e.Contains("Hit By Non-lethal") && e.Contains("Rocket Killed: seagull prefab(Clone)"));
        Engine.Run(5.1f);
        Assert.True(Player.coolingJets);
        // Cooling jets still protect from a gull; the next wave contact ends them, and the game
        // keeps playing.
        Assert.False(Gull(1).activeSelf);
        Bump(GameObject.FindWithTag("wave"));
        Assert.False(Player.coolingJets);
        Assert.True(GameStateScript.isPlaying);

        // Without protection the gull stays and the run ends: play stops, the player's collider is
        // off and the drowning animation starts.
        Assert.True(Gull(2).activeSelf);
        Assert.False(GameStateScript.isPlaying || player.GetComponent<Collider>().enabled);
        Assert.Equal("drowningTransition", Anim(GameObject.FindWithTag("playerModel")));
        Clean();
    }

    [Fact]
    public void ALevelWhoseHazardListHoldsNoneGetsAPoolForEveryListedHazard()
    {
        Build.Levels().Levels[4].Hazards = new[] { HazardType.Trash, HazardType.None, HazardType.Seagull, HazardType.Dog, HazardType.Tornado, HazardType.Yodeler, HazardType.Aliens };
        Level();
        Clean();
        // A None in the middle of the list still leaves every listed hazard with a pool of three.
        Assert.All(Find<EnemyScript>().enemies, pool => Assert.Equal(3, pool.Count));
        // A retry pools them again from the level's own list, which the run leaves whole.
        Find<PauseMenuScript>().RetryButton();
        Engine.Frames(2);
        Assert.All(Find<EnemyScript>().enemies, pool => Assert.Equal(3, pool.Count));

        // A hazard the level leaves out gets no pool and is skipped when its step enables it.
        Build.Levels().Levels[4].Hazards = new[] { HazardType.Seagull, HazardType.Trash, HazardType.Dog, HazardType.Tornado, HazardType.Yodeler, HazardType.None };
        Level();
        Find<EnemyScript>().timetochange = 1;
        Ride(7.3f);
        // Goes to the next hazard point with seed 6, which picks the UFO slot; Aliens is left out,
        // so nothing spawns and nothing throws.
        Go((player.getDistanceTraveled() - 2) / 75 * 75 + 77.5f);
        UnityEngine.Random.InitState(6);
        Engine.Frame();
        Clean();
        Assert.Empty(Active("ufo"));
    }

    [Fact]
    public void WaveGapsGrowFromTheLevelsOwnDensity()
    {
        Build.Levels().Levels[4].WaveDensity = 80;
        Level();
        PlatformScript platforms = Find<PlatformScript>();
        // timetochange 1 applies the level's density within 1.3 s; 1000 then holds it while 18 s
        // of waves are placed.
        platforms.timetochange = 1;
        Ride(1.3f);
        platforms.timetochange = 1000;
        Ride(18);
        // 90 gives gaps of 10 to 38.4; a fall back to 20 would keep every gap under 27.2.
        float[] x = GameObject.FindGameObjectsWithTag("wave").Select(X).OrderBy(v => v).ToArray();
        // A gap over 28 shows the level's own density was used and not the fallback.
        Assert.True(x.Skip(1).Zip(x, (b, a) => b - a).Max() > 28);
        Clean();
    }

    [Fact]
    public void AnEquippedSkinsBonusLengthensThePicnic()
    {
        PlayerPrefs.SetString("Gold Kai_equipped", "true");
        Level();
        Ride(5f);
        Touch(Pooled("picnic"));
        // Without the skin the picnic ends by about 12.2 s, as the powerup test shows; with the
        // Gold Kai skin equipped it is still on at 17.8 s and over by 18.2 s.
        Ride(17.8f);
        Assert.True(Player.picnicPowerup);
        Ride(0.4f);
        Assert.False(Player.picnicPowerup);
        Clean();
    }

    [Fact]
    public void SceneryScrollsRecyclesFollowsTheCameraAndTheBackgroundWaveSwapsTheSet()
    {
        Level();
        Transform[] layers = Enumerable.Range(1, 3).Select(n => GameObject.Find("Scene Layer: " + n).transform).ToArray();
        float[] before = layers.Select(t => t.localPosition.x).ToArray();
        Ride(1f);
        // One second is 50 frames; each layer moves 1/64 a frame, 50 / 64 ≈ 0.78 in all, while its
        // parent stays with the camera.
        for (int i = 0; i < 3; i++) Near(before[i] - 50 / 64f, layers[i].localPosition.x, 0.001f);
        Assert.All(layers, t => Near(CamX, t.parent.position.x, 0.4f));

        Transform sky = GameObject.Find("MotherSky").transform;
        float[] Rows() => sky.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.position.y).Distinct().OrderBy(y => y).ToArray();
        // The sky rows move up one 30-unit row while the player is above 20 and back once it falls
        // below 10.
        Assert.Equal(new[] { -30f, 0f, 30f }, Rows());
        Touch(Pooled("umbrella"));
        Ride(3, () => At.y > 20);
        Assert.Equal(new[] { 0f, 30f, 60f }, Rows());
        Assert.Equal(CamX, sky.position.x);
        Ride(5, () => Body.velocity.y < 0 && At.y < 10);
        Assert.Equal(new[] { -30f, 0f, 30f }, Rows());

        Ride(2f);
        float width = Right - Left;
        GameObject[] ocean = Active("ocean "), waves = GameObject.FindGameObjectsWithTag("wave").OrderBy(X).ToArray();
        // After the rides, 44 ocean tiles and 12 waves cover the screen; waves are spaced 10 to 28
        // apart and scaled 0.6 to 1.5.
        Assert.True(ocean.Length == 44 && X(ocean[0]) > Left - width * 0.25f - 1 && X(ocean.Last()) > Right);
        Assert.True(waves.Length == 12 && X(waves[0]) > Left - width * 0.15f - 1);
        for (int i = 1; i < 12; i++) Assert.InRange(X(waves[i]) - X(waves[i - 1]), 10f, 28f);
        Assert.All(waves, w => Assert.InRange(w.transform.localScale.x, 0.6f, 1.5f));

        // Every 30 s (1800 steps) the wave sweeps in from the left and swaps the set, the wave and the ocean colours.
        BackgroundChange change = Find<BackgroundChange>();
        int set = BackgroundChange.backgroundnum;
        Ride(40, () => change.GetComponent<MeshRenderer>().enabled);
        // The set number picks the colour kind: 8 or below gives 0, below 32 gives 1, below 36
        // gives 2, and anything else 3, so 20 gives 1.
        int next = BackgroundChange.backgroundnum, kind = next <= 8 ? 0 : next < 32 ? 1 : next < 36 ? 2 : 3;
        Assert.NotEqual(set, next);
        Assert.Same(change.transitionwaves[kind], change.GetComponent<MeshRenderer>().material);
        Assert.Same(Find<ForegroundScript>().OceanObjects[kind * 2], Find<ForegroundScript>().LightSprite);
        Ride(2f);
        // Two seconds after the sweep starts, images next to next + 3 are on the three layers and
        // the sky, nearest layer first.
        Assert.Equal(Enumerable.Range(0, 4).Select(i => change.images[next + i]),
            new[] { layers[2], layers[1], layers[0], sky }.Select(t => t.GetChild(0).GetComponent<SpriteRenderer>().sprite));
        Ride(3f);
        Assert.Equal("wave " + kind, GameObject.FindGameObjectsWithTag("wave").OrderBy(X).Last().GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(change.GetComponent<MeshRenderer>().enabled);

        // Each layer recycles its left cell once its scroll passes 57.8 units (about 74 s).
        Ride(60, () => layers[0].localPosition.x < -58f);
        Assert.All(layers, t => Near(t.GetChild(4).position.x + 40, t.GetChild(0).position.x, 0.01f));
        // The faster lower ocean band recycles its own left tile too.
        width = Right - Left;
        Assert.All(Active("ocean ").Where(o => Y(o) < -10), o => Assert.True(X(o) > Left - width * 0.25f - 1));

        // A second level load rebuilds the scenery in place of the old, and the new ring recycles from its cell 0.
        Level level = Find<LevelEditor>().Container.Levels[4];
        // The level load is called by hand on the parallax scripts alone, and the foreground is
        // restarted, so old scenery must be replaced rather than added to.
        foreach (MonoBehaviour s in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
            if (s is ParallaxBGScript || s is ParallaxSkyScript) ((ILevelLoad)s).OnLevelLoad(level);
        Find<ForegroundScript>().StartActions();   // as the wave controller's level load does
        Engine.Frame();
        // A single set of objects remains after the rebuild: 3 scenes, 5 background cells, 1 sky,
        // 9 sky cells, 1 ocean parent and 44 ocean tiles.
        Assert.Equal(new[] { 3, 5, 1, 9, 1, 44 },
            new[] { "MScene", "background cell", "MotherSky", "sky cell", "Ocean Parent", "ocean " }.Select(n => Active(n).Length));
        layers = layers.Select(t => GameObject.Find(t.name).transform).ToArray();
        Find<PowerupScript>().enabled = false;   // this long ride is about the scenery, not the powerups
        Ride(80, () => layers[0].localPosition.x < -58f);
        Assert.All(layers, t => Near(t.GetChild(4).position.x + 40, t.GetChild(0).position.x, 0.01f));
        Clean();
    }

    [Fact]
    public void MusicPlaysAfterTheLoadSwitchesForPowerupsMutesWhenOffAndFadesAtTheLevelEnd()
    {
        Level();
        Engine.Frame();
        AudioSource ocean = Music("ocean"), glider = Music("gliderClip"), rocket = Music("rocketClip");
        Assert.True(ocean.isPlaying && !ocean.mute && ocean.loop);
        // The ocean loops at a volume of 0.35 once the load frame has passed.
        Near(0.35f, ocean.volume, 0.001f);
        Touch(Pooled("glider"));
        Assert.True(glider.isPlaying && !glider.mute && ocean.mute);
        Touch(Pooled("rocket"));
        Engine.Run(0.2f);
        // Taking the rocket while gliding mutes the glider music and unmutes the ocean within 0.2
        // s; the rocket loop mutes again when the rocket ends.
        Assert.True(glider.mute && !ocean.mute && rocket.isPlaying && !rocket.mute && rocket.loop);
        Engine.Run(5f);
        Assert.True(rocket.mute && !Player.rocketing);

        Touch(Pooled("rocket", 1));
        Engine.Frame();
        Assert.False(rocket.mute);
        // Turning sound effects off mutes the rocket; turning music off mutes every source but the
        // success clip.
        GameStateScript.isSFX = false;
        Engine.Frame();
        Assert.True(rocket.mute);
        GameStateScript.isMusic = false;
        Engine.Frame();
        Assert.All(Sfx(ocean.gameObject).Where(a => a.clip.name != "levelSuccessClip"), a => Assert.True(a.mute));
        GameStateScript.isMusic = GameStateScript.isSFX = true;
        Engine.Run(5f);
        Assert.False(ocean.mute);

        GameObject[] coins = Active("coin(Clone)");
        // Collects a coin each step until collecting ends the level and starts the fade.
        for (int i = 0; !GameMusicScript.musicFading; i++)
        {
            Touch(coins[i]);
            Ride(0.02f);
        }
        Engine.Run(0.6f);
        // Partway through, the volume is about 1 - 0.75 × 0.62 = 0.535; by the end the ocean is
        // muted at 0.41 and the success clip has played once.
        Near(1 - 0.75f * 0.62f, ocean.volume, 0.02f);
        Engine.Run(0.8f);
        Assert.True(ocean.mute);
        Near(0.41f, ocean.volume, 0.001f);
        Assert.Single(Music("levelSuccessClip").oneShots);
        Clean();
    }

    [Fact]
    public void FreeStandingScriptsDoWhatTheirCommentsSay()
    {
        Level();
        // Placed copies of the powerup and coin prefabs, and the scene's own sun god and sphere.
        Transform[] t = new[] { Pooled("chest", 2), Pooled("umbrella", 2), Active("coin(Clone)")[0], Pooled("rocket", 2),
            Pooled("glider", 2), Pooled("picnic", 2), Find<SphereScript>().gameObject, Find<CATSUNGOD>().gameObject }.Select(g => g.transform).ToArray();
        // Pooled copies are inactive until switched on; index 2 of each kind is taken.
        foreach (Transform p in t) p.gameObject.SetActive(true);
        Quaternion tilt = t[1].rotation;
        // The coin spins only after it becomes visible.
        t[2].gameObject.SendMessage("OnBecameVisible");
        float t0 = Time.time;
        Engine.Run(0.5f);
        // In 0.5 s the chest, umbrella and coin turn 60° about y and the rocket 90°; the umbrella
        // is measured against its starting tilt.
        Assert.Equal(new[] { 60f, 60f, 60f, 90f }, new[] { t[0].rotation, Quaternion.Inverse(tilt) * t[1].rotation, t[2].rotation, t[3].rotation }
            .Select(r => (float)Math.Round(r.eulerAngles.y, 2)));
        Assert.Equal(new Vector3(-1, 0, 0), t[4].rotation * new Vector3(1, 0, 0));
        Assert.True(Math.Abs((t[4].rotation * Vector3.up).z) > 0.01f);
        Assert.Equal(new Vector3(0, 0, 1), t[5].rotation * new Vector3(1, 0, 0));
        // The picnic's height is the sum of sin over its 25 frames, divided by 15.
        Near(Enumerable.Range(1, 25).Sum(k => Mathf.Sin(t0 + 0.02f * k)) / 15f, t[5].position.y, 0.001f);
        Near(CamX + 26, t[7].position.x, 0.4f);
        // Once invisible, the coin stops turning and stays at 60°.
        t[2].gameObject.SendMessage("OnBecameInvisible");
        Engine.Frame();
        Near(60f, t[2].eulerAngles.y, 0.01f);

        // Each O press toggles the sphere's renderer.
        Input.PressKey(KeyCode.O);
        Engine.Frame();
        Assert.False(t[6].GetComponent<Renderer>().enabled);
        Input.PressKey(KeyCode.O);
        Engine.Frame();
        Assert.True(t[6].GetComponent<Renderer>().enabled);

        IgnoreRaycast filter = new GameObject("filter").AddComponent<IgnoreRaycast>();
        // The filter allows a raycast only while raycasting is set.
        Assert.False(filter.IsRaycastLocationValid(Vector2.zero, Cam));
        filter.raycasting = true;
        Assert.True(filter.IsRaycastLocationValid(Vector2.zero, Cam));

        // The title's comic spins 25° a second.
        Load("LevelMap");
        Transform comic = Find<ComicScript>().transform;
        float z = comic.eulerAngles.z;
        Engine.Run(0.5f);
        // 0.5 s at 25° a second gives 12.5°.
        Near(z + 12.5f, comic.eulerAngles.z, 0.01f);
        Clean();
    }
}
