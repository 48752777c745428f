/*
 * Drives the Game scene through every way a level ends: winning each goal type in turn, winning
 * the last level, falling with and without a revive, death and the game-over board, an enemy hit,
 * the pause menu and the level timer. No physics runs, so contacts are sent by hand: Surf bounces
 * the player off the nearest wave when it drops low, Bounce and TouchCoin deliver the collision
 * and trigger messages directly. Each test sets PlayerPrefs and GameStateScript.currentLevel
 * before Load, and all but the timer test finish by checking that the engine caught no exceptions.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>Ending a level, dying, game over, pause and the level timer in the host's Game scene.</summary>
public class LevelEndTests : World
{
    /// <summary>
    /// Looked up by tag on each call, because a level load or restart replaces the player and a
    /// kept reference would point at the destroyed one.
    /// </summary>
    static Player Player() => GameObject.FindWithTag("Player").GetComponent<Player>();

    /// <summary>Plays frames, reporting what a physics engine would: the wave under the falling player.</summary>
    static void Surf(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Player p = Player();
            // Bounces only below -2.5 while moving down, so a player already rising from a bounce
            // is not bounced again on the next frame.
            if (p.transform.position.y < -2.5f && p.GetComponent<Rigidbody>().velocity.y < 0) Bounce();
            Engine.Frame();
        }
    }

    static void Bounce()
    {
        Player p = Player();
        // Chooses the wave whose x is nearest the player's; First throws if no object is tagged
        // wave.
        GameObject wave = GameObject.FindGameObjectsWithTag("wave").OrderBy(w => Mathf.Abs(w.transform.position.x - p.transform.position.x)).First();
        // Delivers the wave's collider wrapped in a Collision as OnCollisionEnter, the same
        // message a physical contact would send to the player's components.
        p.gameObject.SendMessage("OnCollisionEnter", new Collision(wave.GetComponent<Collider>()));
    }

    /// <summary>
    /// First throws when no coin is left in the scene, which is why the level-4 loop checks
    /// FindWithTag before calling this.
    /// </summary>
    static void TouchCoin() => Player().gameObject.SendMessage("OnTriggerEnter", GameObject.FindGameObjectsWithTag("coin").First().GetComponent<Collider>());

    /// <summary>Plays without contacts until the player falls off and the revive panel stops time.</summary>
    static void FallOff()
    {
        // Stops after 500 frames or as soon as adpanel is shown; the asserts then fail if it never
        // appeared.
        for (int i = 0; i < 500 && !Player().adpanel.activeSelf; i++) Engine.Frame();
        Assert.True(Player().adpanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    /// <summary>
    /// Last throws if no event line with that name was recorded, so each caller relies on the event
    /// having been logged.
    /// </summary>
    static string LastEvent(string name) => Events().Last(e => e.Contains("\"event\":\"" + name + "\""));

    [Fact]
    public void EachGoalEndsTheLevelAndTheRunGoesOnToTheNext()
    {
        // Starting at 4 makes the later check expect max(4, level): 4 after levels 3 and 4, then 5
        // after level 5.
        PlayerPrefs.SetInt("furthestLevel", 4);
        PlayerPrefs.SetInt("coins", 120);
        GameStateScript.currentLevel = 3;   // GetToEnd 360 m, then CollectNumCoins 14, then BounceNumWaves 6
        Load("Game");
        // Expected saved coin total: the starting 120 plus the coins picked up in each won level.
        int banked = 120;
        string[] goals = { "Get To End", "Collect Coins", "Bounce on Waves" };
        // The test loads Game only once; after each win the game itself loads the next level,
        // which the currentLevel check at the top of the loop confirms.
        for (int level = 3; level < 6; level++)
        {
            Assert.Equal(level, GameStateScript.currentLevel);
            Player p = Player();
            // global:: is needed because the static helper named Player hides the class name
            // inside this class. On level 4 a coin is touched whenever one exists, on level 5 a
            // bounce is forced every 12 frames.
            for (int f = 0; f < 2000 && !global::Player.isWinning; f++)
            {
                if (level == 4 && GameObject.FindWithTag("coin") != null) TouchCoin();
                if (level == 5 && f % 12 == 0) Bounce();
                Surf(1);
            }
            Assert.True(global::Player.isWinning);
            banked += p.getCoinCount();
            // Picks the counter the level's goal measures, indexed like goals: level 3 distance, 4
            // coins, 5 bounces.
            int reached = new[] { p.getDistanceTraveled(), p.getCoinCount(), p.getBounceCount() }[level - 3];
            Assert.True(reached >= Find<GameStateScript>().amount);
            Assert.Contains("\"Goal Type\":\"" + goals[level - 3] + "\"", LastEvent("Game: Result"));
            Assert.Contains("\"Result:\":\"Complete\"", LastEvent("Game: Result"));
            // A win stops the camera's Rigidbody, starts the music fade and hides the new HUD.
            Assert.Equal(Vector3.zero, Camera.main.GetComponent<Rigidbody>().velocity);
            Assert.True(GameMusicScript.musicFading);
            Assert.Equal(System.Math.Max(4, level), PlayerPrefs.GetInt("furthestLevel"));
            Assert.False(Find<hudScript>().newHUD.activeSelf);
            float ahead = 0;
            // Follows the player until the next level's load destroys it; a destroyed Unity object
            // compares equal to null, which ends the loop with the last distance ahead of the
            // camera.
            for (int f = 0; f < 200 && p != null; f++)
            {
                ahead = p.transform.position.x - Camera.main.transform.position.x;
                Engine.Frame();
            }
            Assert.True(ahead > 20);   // walked off the screen before the next level loaded
            Engine.Frame();
            Assert.Equal(banked, PlayerPrefs.GetInt("coins"));   // the won run's coins, saved
        }
        Assert.True(banked >= 120 + 14);   // level 4 picked up its 14
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(6, GameStateScript.currentLevel);
        // After the third win the freshly loaded level 6 shows its HUD again.
        Assert.True(Find<hudScript>().newHUD.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WinningTheLastLevelStartsTheEndingAndTheCredits()
    {
        PlayerPrefs.SetInt("coins", 50);
        GameStateScript.currentLevel = 59;   // BounceNumWaves 24
        Load("Game");
        // One coin at frame 30 and a bounce every 12 frames until the win; that single coin is
        // what turns the saved 50 into 51.
        for (int f = 0; f < 2000 && !global::Player.isWinning; f++)
        {
            if (f == 30) TouchCoin();
            if (f % 12 == 0) Bounce();
            Engine.Frame();
        }

        // Winning this level starts the ending rather than advancing: currentLevel stays at 59 and
        // the level is marked done.
        Assert.True(GameStateScript.isEnding);
        Assert.False(GameStateScript.isStory);
        Assert.True(transitionScript.levelDone);
        Assert.Equal(59, GameStateScript.currentLevel);
        Engine.Run(2f);
        Assert.Equal("Credits", Application.loadedLevelName);
        Assert.Equal(51, PlayerPrefs.GetInt("coins"));   // banked once, though SetLevelDone is reached twice
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FirstFallOffersAReviveAndTheSecondFallDies()
    {
        GameStateScript.currentLevel = 3;
        Load("Game");
        Surf(650);
        FallOff();
        Player p = Player();
        // Twenty frames with the panel up and time stopped must not kill the player.
        Engine.Frames(20);
        Assert.False(p.getDeadState());

        // Accepting the revive requests one ad, hides the panel, puts the player back at its
        // spawn, grants the picnic powerup and resumes play at normal speed.
        p.OnClickyes();

        Assert.Equal(1, ChartBoostScript.AdsRequested);
        Assert.False(p.adpanel.activeSelf);
        Assert.Equal(p.spawn.transform.position, p.transform.position);
        Assert.True(global::Player.picnicPowerup);
        Assert.True(GameStateScript.isPlaying);
        Assert.Equal(1f, Time.timeScale);
        Engine.Frames(25);
        Assert.True(global::Player.picnicPowerup);   // half a picnic, also after 13 s of play
        // A second fall gets no revive panel: the player dies outright and time keeps running.
        for (int i = 0; i < 500 && !p.getDeadState(); i++) Engine.Frame();
        Assert.True(p.getDeadState());
        Assert.False(p.adpanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DeathBanksTheRunAndGameOverShowsItsBoardAndButtons()
    {
        PlayerPrefs.SetInt("coins", 40);
        // A best of 1 is beaten by this run's distance, so the distance becomes the new best and
        // is posted to the leaderboard.
        PlayerPrefs.SetInt("bestscore", 1);
        GameStateScript.currentLevel = 3;
        Load("Game");
        Surf(60);
        // Two coins touched during the run, so the 40 saved plus 2 gives the 42 checked after
        // death.
        TouchCoin();
        Surf(5);
        TouchCoin();
        FallOff();
        Player p = Player();
        int distance = p.getDistanceTraveled();

        // Declining the revive ends the run: distance saved as current and best score, coins
        // banked, the score posted and the failure logged with its cause and a failure counter.
        p.OnClickno();

        Assert.True(p.getDeadState());
        Assert.False(GameStateScript.isPlaying);
        Assert.Equal(distance, PlayerPrefs.GetInt("currentscore"));
        Assert.Equal(distance, PlayerPrefs.GetInt("bestscore"));
        Assert.Equal(42, GameStateScript.numCoins);
        Assert.Contains(((string)LB_GooglePlay.leaderboard, (long)distance), PlayGamesPlatform.Instance.Scores);
        Assert.Contains("\"Killed by:\":\"Falling Off\"", LastEvent("Game: Failed"));
        Assert.Contains(Events(), e => e.Contains("\"Game: Failed Counter\":1"));
        // The game-over panel shows a frame after death.
        Engine.Frame();
        GameOverScript over = Find<GameOverScript>();
        Assert.True(over.gameOverPanel.activeSelf);
        Assert.True(over.AdsWheelButton.activeSelf);
        Assert.Equal("42", over.coinsTotal.text);
        Assert.Equal(distance.ToString(), over.bscoretext.text);
        Assert.Equal(distance.ToString(), over.cscoretext.text);
        Assert.Equal(GameStateScript.message, over.punnyText.text);
        Assert.False(string.IsNullOrEmpty(over.punnyText.text));
        // A new best shows the win backboard and the thumbs-up.
        Assert.Same(over.winbackboard, over.gameOverPanel.GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.True(over.Thumbsupkai.activeSelf);

        // Options hides the game-over panel and its Back brings it back, each change seen a frame
        // later.
        over.OptionsButton();
        Engine.Frame();
        Assert.False(over.gameOverPanel.activeSelf);
        Assert.True(over.optionController.optionsOverlay.activeSelf);
        over.optionController.BackButton();
        Engine.Frame();
        Assert.False(over.optionController.optionsOverlay.activeSelf);
        Assert.True(over.gameOverPanel.activeSelf);

        over.LeaderBoardButton();
        // With a platform active, the leaderboard button logs a play-games leaderboard line.
        Assert.StartsWith("[play games] leaderboard", Engine.Log.Last());

        over.RestartButton();
        Engine.Frame();
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.NotSame(p, Player());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ARunBelowTheBestKeepsItShowsTheLoseBoardAndLeavesToTheLevelMap()
    {
        // The run falls off without surfing, so its distance stays under 5000: the best is kept
        // and no score is posted.
        PlayerPrefs.SetInt("bestscore", 5000);
        GameStateScript.currentLevel = 3;
        Load("Game");
        FallOff();
        Player().OnClickno();
        Engine.Frame();

        Assert.Equal(5000, PlayerPrefs.GetInt("bestscore"));
        Assert.Empty(PlayGamesPlatform.Instance.Scores);
        GameOverScript over = Find<GameOverScript>();
        Assert.True(over.gameOverPanel.activeSelf);
        Assert.Same(over.losebackboard, over.gameOverPanel.GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.False(over.Thumbsupkai.activeSelf);
        // With no active platform Social reports nobody signed in, and the leaderboard button then
        // logs nothing.
        Social.Active = null;   // signed out
        int lines = Engine.Log.Count;
        over.LeaderBoardButton();
        Assert.Equal(lines, Engine.Log.Count);

        over.LevelSelectButton();
        Engine.Frame();
        Assert.Equal("LevelMap", Application.loadedLevelName);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnEnemyHitEndsTheRunWithItsNameAsTheCause()
    {
        GameStateScript.currentLevel = 3;
        Load("Game");
        Surf(50);
        Player p = Player();
        // Pools are indexed by HazardType and hand back plain objects, hence the cast; the first
        // pooled seagull is used.
        GameObject seagull = (GameObject)Find<EnemyScript>().enemies[(int)HazardType.Seagull][0];

        // The hit stops play, makes the player a non-kinematic body and disables every collider
        // under it, so it drops and falls off like a missed wave.
        p.gameObject.SendMessage("OnCollisionEnter", new Collision(seagull.GetComponent<Collider>()));

        Assert.False(GameStateScript.isPlaying);
        Assert.False(p.GetComponent<Rigidbody>().isKinematic);
        Assert.All(p.GetComponentsInChildren<Collider>(), c => Assert.False(c.enabled));
        FallOff();
        p.OnClickno();
        Assert.Contains("\"Killed by:\":\"Seagull\"", LastEvent("Game: Failed"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PauseMenuStopsPlayAndItsButtonsResumeRetryOrLeave()
    {
        GameStateScript.currentLevel = 3;
        Load("Game");
        Surf(20);
        // One coin is picked up before pausing, so leaving through the pause menu must bank it.
        TouchCoin();
        hudScript hud = Find<hudScript>();
        PauseMenuScript pause = Find<PauseMenuScript>();

        // Pausing stops time and play and shows the pause panel a frame later.
        hud.PauseButton();
        Engine.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.False(GameStateScript.isPlaying);
        Assert.True(pause.pausePanel.activeSelf);

        pause.OptionsButton();
        Engine.Frame();
        Assert.True(pause.optionController.optionsOverlay.activeSelf);
        Assert.False(pause.pausePanel.activeSelf);
        pause.optionController.BackButton();
        Engine.Frame();
        Assert.True(pause.pausePanel.activeSelf);

        pause.PlayButton();
        Engine.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameStateScript.isPlaying);
        Assert.False(pause.pausePanel.activeSelf);

        hud.PauseButton();
        // Leaving from the pause menu banks the coin, restores time and loads the level map.
        pause.LevelSelectButton();
        Engine.Frame();
        Assert.Equal(1, GameStateScript.numCoins);
        // Reads the prefs file on disk, so the coin must have been saved, not only set in memory.
        Assert.Contains("\"coins\":1", System.IO.File.ReadAllText(PlayerPrefs.FilePath));
        Assert.Equal("LevelMap", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);

        // A second run on level 4 adds one more coin; Retry banks it too and reloads Game with a
        // new player.
        GameStateScript.currentLevel = 4;
        Load("Game");
        Surf(20);
        TouchCoin();
        Player p = Player();
        Find<hudScript>().PauseButton();
        Find<PauseMenuScript>().RetryButton();
        Engine.Frame();
        Assert.Equal(2, GameStateScript.numCoins);
        Assert.Contains("\"coins\":2", System.IO.File.ReadAllText(PlayerPrefs.FilePath));
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.NotSame(p, Player());
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelTimerCountsTheLevelsTimeDownAndEndsOnce()
    {
        GameStateScript.currentLevel = 4;   // CollectNumCoins: surfing without coins keeps the level going
        Load("Game");
        LevelTimer timer = Find<LevelTimer>();
        Surf(50);
        Assert.True(timer.isTimerRunning);
        // The timer counts the level's time down; after 50 frames it sits just under 119.
        Assert.InRange(timer.levelDuration, 118.9f, 119.0f);

        // 6100 frames run the timer past zero; it must stop and log its end line exactly once.
        Surf(6100);

        Assert.False(timer.isTimerRunning);
        Assert.Single(Engine.Log, l => l == "LEVEL END - TIMER EXPIRED");
    }
}
