using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Riding a level of the host's Game scene; the test reports the contacts a physics engine would.</summary>
public class RideTests : World
{
    Player player;
    Rigidbody Body => player.GetComponent<Rigidbody>();
    static Camera Cam => Camera.main;

    /// <summary>Level index 4 (level 5, collect 14 coins): no tutorial pop-ups, camera speed 15 × 1.2.</summary>
    void Level(int index = 4)
    {
        UnityEngine.Random.InitState(index);
        GameStateScript.currentLevel = index;
        Load("Game");
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    /// <summary>Plays on, reporting the wave under the player whenever it falls below the sea line.</summary>
    void Ride(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
        {
            if (player.transform.position.y < 0 && Body.velocity.y < 0) Bump(GameObject.FindWithTag("wave"));
            Engine.Frame();
        }
    }

    void Bump(GameObject other) => player.gameObject.SendMessage("OnCollisionEnter", new Collision(other.GetComponent<Collider>()));
    void Touch(GameObject other) => player.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    void HitBy(GameObject other, string message) => other.SendMessage(message, message == "OnTriggerEnter" ? player.GetComponent<Collider>() : new Collision(player.GetComponent<Collider>()));

    /// <summary>Moves the run on to a distance, as if the player had ridden there.</summary>
    void Go(float x)
    {
        Cam.transform.position = new Vector3(x + 0.7f, Cam.transform.position.y, -10);
        player.transform.position = new Vector3(x, player.transform.position.y, 0);
    }

    static GameObject Pooled(string parent, string name, int n = 0) =>
        GameObject.Find(parent).GetComponentsInChildren<Transform>(true).Where(t => t.name == name).ElementAt(n).gameObject;
    static GameObject[] Active(string name) =>
        UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.name == name).Select(t => t.gameObject).OrderBy(g => g.transform.position.x).ToArray();
    AudioSource[] Sfx => player.GetComponentsInChildren<AudioSource>();
    static AudioSource Music(string clip) => GameObject.FindWithTag("gamemusic").GetComponentsInChildren<AudioSource>().First(a => a.clip.name == clip);
    static string Anim(GameObject g) => g.GetComponent<Animation>().current;
    static float Right => Cam.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x;
    static float Left => Cam.ScreenToWorldPoint(Vector3.zero).x;
    float Offset => player.transform.position.x - Cam.transform.position.x;
    static void Clean() => Assert.Empty(Engine.Exceptions.Select(e => e.ToString()));
    static void Near(float expected, float actual, float tolerance = 0.05f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

    [Fact]
    public void CameraScrollsAtTheLevelSpeedTouchesSteerAndTheDistanceSetsTheCoinMultiplier()
    {
        Level();
        Near(18f, Cam.GetComponent<Rigidbody>().velocity.x, 0.001f);
        Ride(0.6f);
        float start = Offset;
        Input.Touch(1500, 300);
        Engine.Frames(5);
        Input.touches.Clear();
        Ride(0.6f);
        Near(start + 5 * 0.4f, Offset);
        Input.Touch(400, 300);
        Engine.Frames(5);
        Input.touches.Clear();
        Ride(0.6f);
        Near(start, Offset);
        Assert.InRange(player.getDistanceTraveled() - int.Parse(player.distanceText.text.Replace(" meters", "")), 0, 1);

        Input.SetKey(KeyCode.F, true);
        Engine.Frame();
        Assert.Equal(60f, Cam.GetComponent<Rigidbody>().velocity.x);
        Input.SetKey(KeyCode.F, false);

        Go(600);
        Engine.Frames(2);
        Assert.Equal(2, player.coinmultiplier);
        Assert.True(player.multi[0].activeSelf);
        Go(1200);
        Engine.Frames(2);
        Assert.Equal(3, player.coinmultiplier);
        Assert.True(player.multi[1].activeSelf);
        Assert.False(player.multi[0].activeSelf);

        // Momentum ramps the steps: 0.04 three times, 0.1 three times, 0.23 three times, then 0.4.
        Application.LoadLevel("Game");
        Engine.Frame();
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        player.Momentum = true;
        Ride(0.6f);
        start = Offset;
        Input.Touch(1500, 300);
        Engine.Frames(10);
        Input.touches.Clear();
        Ride(0.6f);
        Near(start + 1.51f, Offset);
        Clean();
    }

    [Fact]
    public void AWaveBouncesThePlayerAndCountsOneBounceAfterTheWait()
    {
        Level();
        GameObject wave = GameObject.FindWithTag("wave");
        Bump(wave);
        Assert.Equal(new Vector3(0, 17.5f, 0), Body.velocity);
        Assert.Single(Active("wave hit(Clone)"));
        Assert.Single(Sfx.Skip(7).Take(3).SelectMany(s => s.oneShots));
        Assert.Equal(0, player.getBounceCount());
        Engine.Frames(5);
        Bump(wave);
        Assert.True(Body.velocity.y < 17f);
        Engine.Run(0.2f);
        Assert.Equal(1, player.getBounceCount());

        // Gliding passes over a plain wave; a wave tip still bounces.
        Touch(Pooled("Powerup Parent", "glider prefab(Clone)"));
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
        Touch(coins[0]);
        Touch(coins[1]);
        Assert.Equal(1, player.coinCount);
        Assert.False(coins[0].activeSelf || coins[1].activeSelf);
        Assert.Equal(2, Sfx[0].oneShots.Count);
        Engine.Frame();
        Touch(coins[2]);
        Assert.Equal(2, player.coinCount);

        Touch(Pooled("Powerup Parent", "chest prefab(Clone)"));
        coins[3].transform.position = player.transform.position + new Vector3(3, 3, 0);
        coins[4].transform.position = player.transform.position + new Vector3(0, 20, 0);
        Vector3 far = coins[4].transform.position;
        Engine.Frames(40);
        Assert.True(Vector3.Distance(coins[3].transform.position, player.transform.position) < 1f);
        Assert.Equal(far, coins[4].transform.position);

        Go(600);
        Engine.Frame();
        Assert.True(coins[0].activeSelf);
        Assert.InRange(coins[0].transform.position.x - player.transform.position.x, 75f, 91f);
        Engine.Frame();
        Touch(coins[0]);
        Assert.Equal(4, player.coinCount);
        Clean();
    }

    [Fact]
    public void PowerupsArePlacedEveryFiftyMetresRecycledAndThePiggyBankBursts()
    {
        Build.Levels().Levels[4].Powerups = new[] { PowerUpType.PIGGYBANK };
        Level();
        while (player.getDistanceTraveled() < 3) Ride(0.02f);
        GameObject first = Active("piggybank prefab(Clone)").Single();
        Assert.InRange(first.transform.position.x - Right, 3f, 17f);
        Assert.InRange(first.transform.position.y, 3.5f, 5f);
        while (player.getDistanceTraveled() < 53) Ride(0.02f);
        GameObject second = Active("piggybank prefab(Clone)").Last();
        Assert.NotEqual(first, second);
        Assert.InRange(second.transform.position.x - Right, 25f, 81f);
        while (first.activeSelf && player.getDistanceTraveled() < 120) Ride(0.02f);
        Assert.True(first.transform.position.x < Left - (Right - Left));

        Touch(second);
        HitBy(second, "OnTriggerEnter");
        Assert.Equal(20, player.coinCount);
        Assert.False(second.activeSelf);
        Assert.Equal(144, Active("coin(Clone)").Count(c => c.transform.position.y >= 10 && Math.Abs(c.transform.position.x - second.transform.position.x) <= 13));
        Clean();
    }

    [Fact]
    public void EachPowerupDoesWhatThePlayersCoroutinesSay()
    {
        Level();
        GameObject model = GameObject.FindWithTag("playerModel");
        GameObject umbrella = Pooled("Powerup Parent", "umbrella prefab(Clone)");
        Touch(umbrella);
        Assert.Equal(25f, Body.velocity.y);
        Assert.Equal("flip", Anim(model));
        Assert.Equal("open", Anim(umbrella));
        Assert.False(umbrella.GetComponent<Collider>().enabled);

        Renderer cat = GameObject.FindWithTag("catModel").GetComponent<Renderer>();
        Touch(Pooled("Powerup Parent", "picnic prefab(Clone)"));
        Touch(Pooled("Powerup Parent", "chest prefab(Clone)"));
        Engine.Frame();
        Assert.True(Player.picnicPowerup && Player.chestPowerup);
        Assert.Equal("picnicKai", cat.material.GetTexture("_MainTex").name);
        Assert.False(Music("picnicClip").mute || !Music("picnicClip").isPlaying);
        Assert.True(Music("ocean").mute);
        Ride(0.6f);
        Assert.Equal("picnicKaiAlt", cat.material.GetTexture("_MainTex").name);
        Ride(11.2f);
        Assert.True(Player.picnicPowerup && Player.chestPowerup);
        Ride(0.4f);
        Assert.False(Player.picnicPowerup || Player.chestPowerup);
        Assert.True(Music("picnicClip").mute);
        Assert.Equal("regularKai", cat.material.GetTexture("_MainTex").name);

        Touch(Pooled("Powerup Parent", "glider prefab(Clone)"));
        Assert.True(Player.gliding && player.glider.activeSelf && !Body.useGravity);
        Input.Touch(400, 300);
        Engine.Frames(3);
        Input.touches.Clear();
        Near(15f, player.transform.eulerAngles.z, 0.01f);
        Near(15f * Mathf.Sin(15f * Mathf.PI / 180), Body.velocity.y, 0.01f);
        Engine.Frames(20);
        Near(Cam.transform.position.x - 5, player.transform.position.x, 0.5f);
        Engine.Run(7.1f);
        Assert.False(Player.gliding || player.glider.activeSelf || !Body.useGravity);

        Ride(1f);
        Touch(Pooled("Powerup Parent", "rocket prefab(Clone)"));
        Engine.Frame();
        Near(4 * (0.04f + 15), Cam.GetComponent<Rigidbody>().velocity.x, 0.01f);
        Assert.Equal(Cam.GetComponent<Rigidbody>().velocity, Body.velocity);
        Assert.True(Player.rocketing && player.rocket.activeSelf && GameObject.FindWithTag("surfboard") == null);
        Assert.Equal("rocket", Anim(model));
        Engine.Run(4.9f);
        Assert.True(Player.rocketing);
        Engine.Run(0.2f);
        Assert.True(Player.coolingJets && !Player.rocketing && !player.rocket.activeSelf && GameObject.FindWithTag("surfboard") != null);
        Near(24f, Body.velocity.x, 0.5f);
        Engine.Frame();
        Near(18f, Cam.GetComponent<Rigidbody>().velocity.x, 0.001f);
        Clean();
    }

    [Fact]
    public void HazardsSpawnByDistanceGetHarderRecycleAndTheDogSharkLeapsAfterItsWarning()
    {
        Level();
        EnemyScript enemies = Find<EnemyScript>();
        enemies.timetochange = 1;
        Ride(1.3f);
        Assert.Equal(new[] { HazardType.Seagull, HazardType.Dog, HazardType.None, HazardType.None, HazardType.None, HazardType.None }, enemies.EnemyTypes);
        Ride(1.2f);
        Assert.Equal(HazardType.Trash, enemies.EnemyTypes[2]);
        Assert.Equal(80, enemies.EnemyStep);

        // Density 25 gives a spawn gap of 75: hazards come at 77, 152, ... metres; the seed picks the slot.
        Go(77.5f);
        UnityEngine.Random.InitState(14);
        Engine.Frame();
        GameObject gull = Active("seagull prefab(Clone)").Single();
        Assert.InRange(gull.transform.position.x - Right, 9f, 10.5f);
        Assert.InRange(gull.transform.position.y, 15f, 21f);
        Assert.Equal(new Vector3(-2, 0, 0), gull.GetComponent<Rigidbody>().velocity);
        Assert.True(gull.GetComponentsInChildren<AudioSource>()[1].isPlaying);
        HitBy(gull, "OnCollisionEnter");
        Assert.Equal(Vector3.zero, Body.velocity);
        Assert.Single(gull.GetComponentsInChildren<AudioSource>()[0].oneShots);

        Go(152.5f);
        UnityEngine.Random.InitState(1);
        Engine.Frame();
        DogSharkWarning warning = GameObject.Find("DogEnemy").GetComponent<DogSharkWarning>();
        GameObject dog = warning.currentEnemy;
        Assert.InRange(warning.transform.position.x - Left, -25.5f, -24f);
        Assert.False(dog.activeSelf);
        for (int i = 0; warning != null && i < 300; i++) Ride(0.02f);
        Assert.True(dog.activeSelf);
        Assert.True(dog.transform.position.x > Right);
        Rigidbody dogBody = dog.GetComponent<Rigidbody>();
        for (int i = 0; dogBody.velocity.y <= 0 && i < 300; i++) Ride(0.02f);
        Assert.Equal("chomp", Anim(dog));
        Assert.InRange(dog.transform.position.x, Left, Left + (Right - Left) * 0.6f);
        Near(-35f, dogBody.velocity.x, 0.01f);

        Go(player.transform.position.x + 300);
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
        Ride(7.3f);
        GameObject Spawn(int seed, string name)
        {
            Go((player.getDistanceTraveled() - 2) / 75 * 75 + 77.5f);
            UnityEngine.Random.InitState(seed);
            Engine.Frame();
            return Active(name).Last();
        }

        GameObject trash = Spawn(5, "trash prefab(Clone)");
        Assert.Equal(3f, trash.transform.position.y);
        HitBy(trash, "OnTriggerEnter");
        Assert.Equal("barf", Anim(trash));
        Assert.False(trash.GetComponent<Collider>().enabled);
        AudioSource[] trashSfx = trash.GetComponentsInChildren<AudioSource>();
        Assert.Single(trashSfx[0].oneShots);
        Engine.Frames(30);
        Assert.All(Enumerable.Range(0, 5).Select(i => Active("trash piece " + i + "(Clone)").Single()), p => Assert.True(p.transform.localScale.x >= 9f));
        Assert.Single(trashSfx[1].oneShots);

        GameObject storm = Spawn(13, "sandstorm prefab(Clone)");
        Engine.Frames(3);
        Assert.InRange(storm.transform.localScale.x, 2.25f, 2.75f);
        float x = storm.transform.position.x;
        storm.SendMessage("OnTriggerStay", GameObject.FindWithTag("wave").GetComponent<Collider>());
        Near(x + 1, storm.transform.position.x, 0.001f);
        HitBy(storm, "OnCollisionEnter");
        Assert.Single(storm.GetComponentsInChildren<AudioSource>()[0].oneShots);

        GameObject yodeler = Spawn(0, "yodeler prefab(Clone)");
        Assert.Equal(-5f, yodeler.transform.position.y);
        GameObject rock = Active("rocks prefab(Clone)").FirstOrDefault();
        for (int i = 0; rock == null && i < 300; i++) { Ride(0.02f); rock = Active("rocks prefab(Clone)").FirstOrDefault(); }
        Assert.Single(yodeler.GetComponentsInChildren<AudioSource>().SelectMany(a => a.oneShots));
        Assert.InRange(rock.transform.position.x - Left, (Right - Left) * 0.9f, (Right - Left) * 1.05f);
        for (int i = 0; rock.activeSelf && i < 300; i++) Ride(0.02f);
        Assert.False(rock.activeSelf);

        GameObject ufo = Spawn(6, "ufo prefab(Clone)");
        x = ufo.transform.position.x;
        Engine.Frame();
        Near(x - 0.05f, ufo.transform.position.x, 0.001f);
        HitBy(ufo, "OnTriggerEnter");
        GameStateScript.isSFX = false;
        HitBy(ufo, "OnTriggerEnter");
        Assert.Single(ufo.GetComponentsInChildren<AudioSource>()[0].oneShots);
        Clean();
    }

    [Fact]
    public void AnEnemyKillsThePlayerUnlessARocketOrCoolingJetsProtectIt()
    {
        Level();
        GameObject Gull(int i)
        {
            GameObject g = Pooled("Enemy Parent", "seagull prefab(Clone)", i);
            g.transform.position = player.transform.position;
            g.SetActive(true);
            return g;
        }
        GameObject[] gulls = new GameObject[3];
        Touch(Pooled("Powerup Parent", "rocket prefab(Clone)"));
        Engine.Frame();
        Bump(gulls[0] = Gull(0));
        Assert.False(gulls[0].activeSelf);
        Assert.Single(Active("smoke(Clone)"));
        Assert.Single(Sfx[5].oneShots);
        Engine.Run(5.1f);
        Assert.True(Player.coolingJets);
        Bump(gulls[1] = Gull(1));
        Assert.False(gulls[1].activeSelf);
        Bump(GameObject.FindWithTag("wave"));
        Assert.False(Player.coolingJets);
        Assert.True(GameStateScript.isPlaying);

        Bump(gulls[2] = Gull(2));
        Assert.True(gulls[2].activeSelf);
        Assert.False(GameStateScript.isPlaying);
        Assert.Equal("drowningTransition", Anim(GameObject.FindWithTag("playerModel")));
        Assert.False(player.GetComponent<Collider>().enabled);
        Engine.Run(5f);
        Assert.True(player.adpanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Clean();
    }

    [Fact]
    public void ALevelWhoseHazardListHoldsNoneGetsAPoolForEveryListedHazard()
    {
        Build.Levels().Levels[4].Hazards = new[] { HazardType.Trash, HazardType.None, HazardType.Seagull, HazardType.Dog, HazardType.Tornado, HazardType.Yodeler, HazardType.Aliens };
        Level();
        Clean();
        Assert.All(Find<EnemyScript>().enemies, pool => Assert.Equal(3, pool.Count));
    }
}
