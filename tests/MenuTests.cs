/*
 * Covers the menu scenes: the title and story intro, level map and shop, options opened from
 * several menus, credits and ending, the startup and tutorial loading flow, objective banners and
 * social buttons. Scenes advance through Engine frames while button handlers are called directly.
 * GUI.shown records the textures drawn, so its last entry tells which story or ending picture is
 * up. Timed sequences are checked 0.05 s either side of each switch with RunTo, and Restart
 * relaunches the game keeping only what PlayerPrefs saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : World
{
    /// <summary>A restart of the game: PlayerPrefs saved, a fresh world, the scene loaded again.</summary>
    internal static void Restart(string scene)
    {
        // Saving before the reset puts the prefs on disk for the relaunched world to read.
        PlayerPrefs.Save();
        Engine.Reset();
        // hasLoaded is a static field, so it is cleared by hand to start false as on a real
        // launch.
        GameStateScript.hasLoaded = false;
        Scenes.Register();
        Application.LoadLevel(scene);
        // Two frames let the loaded scene's objects start before the caller inspects them.
        Engine.Frames(2);
    }

    /// <summary>
    /// Null when nothing was drawn; tests read the name to tell which picture is showing.
    /// </summary>
    static Texture Shown => GUI.shown.LastOrDefault();

    [Fact]
    public void TitleEasesInAndItsButtonsWork()
    {
        Load("LevelMap");
        StartMenuScript title = Find<StartMenuScript>();
        // With music on by default the title animation plays from the start.
        Assert.True(title.title.isPlaying);
        Engine.Run(3f);
        // After three seconds the cat on the wave has eased to 500 × 0.9375 = 468.75 in both x and
        // y.
        Assert.Equal(new Vector3(500 * 0.9375f, 500 * 0.9375f, 0).ToString(), title.catOnWave.transform.position.ToString());
        title.OptionsButton();
        Assert.True(title.OptionsControl.optionsOverlay.activeSelf);
        // The secret object is shown by 0.3 s after the button and hidden again by 0.5 s.
        title.SecretButton();
        Engine.Run(0.3f);
        Assert.True(title.secretObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(title.secretObject.activeSelf);
        title.TwitterButton();
        Assert.Contains("OpenURL: http://www.twitter.com/ExampleGameHandle", Engine.Log);
        // Start plays the story music; the first story picture is drawn a frame later and story 1
        // is up by 5.6 s.
        title.StartButton();
        Assert.True(title.storyMusic.isPlaying);
        Engine.Frame();
        Assert.Equal("story 0", Shown.name);
        Engine.Run(5.6f);
        Assert.Equal("story 1", Shown.name);
        // A click at 5% across and down the screen skips the story straight to Tutorial and logs
        // the intro as skipped.
        GUI.Click(GameStateScript.screenWidth * 0.05f, GameStateScript.screenHeight * 0.05f);
        Engine.Frame();
        Assert.Equal("Tutorial", Application.loadedLevelName);
        Assert.Contains(Events(), e => e.Contains("Introduction Completed") && e.Contains("Skipped"));
        Assert.False(GameStateScript.isStory);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>Runs frames until the given seconds have passed since the time given.</summary>
    static void RunTo(float start, float seconds) { while (Time.time - start < seconds) Engine.Frame(); }

    [Fact]
    public void StartRunsTheStoryToTutorialOrSlidesTheTitleAwayWithoutIt()
    {
        Load("LevelMap");
        Find<StartMenuScript>().StartButton();
        float start = Time.time;
        // Seconds after Start at which story 0 gives way to 1, 1 to 2, and so on up to 4.
        float[] steps = { 5.494f, 8.477f, 15.005f, 17.398f };
        for (int i = 0; i < steps.Length; i++)
        {
            RunTo(start, steps[i] - 0.05f);
            Assert.Equal("story " + i, Shown.name);
            RunTo(start, steps[i] + 0.05f);
            Assert.Equal("story " + (i + 1), Shown.name);
        }
        // The story ends in a switch to Tutorial between 22.75 and 22.85 s.
        RunTo(start, 22.75f);
        Assert.Equal("LevelMap", Application.loadedLevelName);
        RunTo(start, 22.85f);
        Assert.Equal("Tutorial", Application.loadedLevelName);

        // With music off saved and the game relaunched, the title does not animate and Start
        // slides the panels instead of running the story: start panel to y 2812.5, wave transition
        // to x 3750, and no picture drawn.
        PlayerPrefs.SetString("isMusic", "false");
        Restart("LevelMap");
        StartMenuScript title = Find<StartMenuScript>();
        Assert.False(title.title.isPlaying);
        title.StartButton();
        Engine.Run(5f);
        Assert.Equal(new Vector3(960, 2812.5f, 0).ToString(), title.startPanel.transform.position.ToString());
        Assert.Equal(new Vector3(3750, 540, 0).ToString(), title.waveTransition.transform.position.ToString());
        Assert.True(GameStateScript.titleScreenAnimation);
        Assert.Empty(GUI.shown);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelMapOpensAtTheFurthestLevelAndItsButtonsLoadTheirScenes()
    {
        // With progress saved and the title animation already seen, the map opens on its canvas
        // without start panel or arrow, scrollbar at 0.5 and coins showing 120.
        PlayerPrefs.SetInt("furthestLevel", 30);
        PlayerPrefs.SetInt("coins", 120);
        PlayerPrefs.SetInt("alreadyplaying", 1);
        GameStateScript.titleScreenAnimation = true;
        Load("LevelMap");
        LevelMapScript map = Find<LevelMapScript>();
        Engine.Run(0.5f);
        Assert.Equal(0.5f, map.levelMapScrollbar.value);
        Assert.Equal("120", map.coinCountText.text);
        Assert.False(map.arrowPointer.activeSelf);
        Assert.False(map.StartPanel.activeSelf);
        Assert.True(map.levelMapCanvas.activeSelf);
        Assert.False(Find<ShopScript>().shopCanvas.activeSelf);
        map.OptionsButton();
        Assert.True(map.optionController.optionsOverlay.activeSelf);

        // The shop hides the map canvas; Escape closes the shop, and the map canvas returns a
        // frame later.
        map.ShopButton();
        Engine.Frame();
        Assert.False(map.levelMapCanvas.activeSelf);
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.False(ShopScript.shopOpen);
        Assert.True(map != null);
        Engine.Frame();
        Assert.True(map.levelMapCanvas.activeSelf);
        // A second Escape, from the map itself, reloads LevelMap: the old map compares equal to
        // null once destroyed, and the new one opens on its start panel.
        Input.PressKey(KeyCode.Escape);
        Engine.Frames(2);
        Assert.True(map == null);
        map = Find<LevelMapScript>();
        Assert.True(map.StartPanel.activeSelf);

        // Free play opens level 1. A press scales tile 3 to 1.1 and its release opens level 3,
        // while LevelButton(3) opens level 4.
        map.FreePlayButton();
        Engine.Frames(2);
        Assert.Equal("Level 1", Find<hudScript>().currentLevel.text);
        Load("LevelMap");
        GameObject tile = GameObject.Find("Level Slice 3");
        tile.SendMessage("OnMouseDown");
        Assert.Equal(1.1f, tile.GetComponent<layerSliceScript>().sprite.transform.localScale.x);
        tile.SendMessage("OnMouseUp");
        Engine.Frames(2);
        Assert.Equal("Level 3", Find<hudScript>().currentLevel.text);
        Load("LevelMap");
        Find<LevelMapScript>().LevelButton(3);
        Engine.Frames(2);
        Assert.Equal("Level 4", Find<hudScript>().currentLevel.text);
        // Escape also reaches OptionsScript.Update, whose BackButton looks for a HUD the level map lacks (reported).
        Assert.All(Engine.Exceptions, e => Assert.Contains("OptionsScript.BackButton", e.StackTrace));
    }

    [Fact]
    public void ANewPlayerSeesTheArrowAndCannotOpenALockedTile()
    {
        // With no saved progress the arrow shows and tile 1 stays locked: pressing it keeps the
        // map loaded, its sprite stays at alpha 0.3 and scale 1.
        Load("LevelMap");
        Engine.Run(0.5f);
        Assert.True(Find<LevelMapScript>().arrowPointer.activeSelf);
        GameObject tile = GameObject.Find("Level Slice 1");
        tile.SendMessage("OnMouseDown");
        tile.SendMessage("OnMouseUp");
        Engine.Frames(2);
        Assert.Equal("LevelMap", Application.loadedLevelName);
        Assert.Equal(0.3f, tile.GetComponent<layerSliceScript>().sprite.GetComponent<Renderer>().material.color.a);
        Assert.Equal(1f, tile.GetComponent<layerSliceScript>().sprite.transform.localScale.x);
    }

    [Fact]
    public void OptionsToggleSavedSettingsAndGoBackToThePauseMenu()
    {
        PlayerPrefs.SetInt("alreadyplaying", 1);
        Load("Game");
        OptionsScript options = Find<OptionsScript>();
        PauseMenuScript pause = Find<PauseMenuScript>();
        // Opened from the pause menu, the options start with music checked.
        pause.OptionsButton();
        Assert.True(options.optionsOverlay.activeSelf);
        Assert.Equal("checked", options.musicCheckBox.sprite.name);
        // Each toggle clears its static flag and swaps its checkbox sprite to unchecked.
        options.ToggleMusic();
        options.ToggleSFX();
        options.ToggleTutorials();
        Assert.False(GameStateScript.isMusic || GameStateScript.isSFX || GameStateScript.isTutorialPopups);
        Assert.Equal(new[] { "unchecked", "unchecked", "unchecked" }, new[] { options.musicCheckBox, options.SFXCheckBox, options.tutorialCheckBox }.Select(b => b.sprite.name));
        // Back returns to the pause panel that opened the options.
        options.BackButton();
        Engine.Frame();
        Assert.False(options.optionsOverlay.activeSelf);
        Assert.True(pause.pausePanel.activeSelf);

        // After a relaunch the saved music and sound flags are still off; turning music on starts
        // a source, and loading Credits stops every source found before.
        Restart("Game");
        Assert.False(GameStateScript.isMusic || GameStateScript.isSFX);
        options = Find<OptionsScript>();
        options.ToggleMusic();
        Engine.Frame();
        AudioSource[] sources = Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().ToArray();
        Assert.Contains(sources, a => a.isPlaying);
        options.CreditsButton();
        Engine.Frame();
        Assert.Equal("Credits", Application.loadedLevelName);
        Assert.DoesNotContain(sources, a => a.isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OptionsBackFollowsItsControllerAndItsSceneButtonsSetStoryOrEnding()
    {
        PlayerPrefs.SetInt("alreadyplaying", 1);
        Load("Game");
        OptionsScript options = Find<OptionsScript>();
        GameOverScript over = Find<GameOverScript>();
        // Back closes the options into whichever menu opened them: the game-over flag clears, and
        // the tutorial pop-up's menu panel comes back.
        over.OptionsButton();
        Assert.True(over.optionsopen);
        options.BackButton();
        Assert.False(over.optionsopen);
        TutorialPopUp popUp = Find<TutorialPopUp>();
        popUp.OptionsButton();
        Assert.False(popUp.menuPanel.activeSelf);
        options.BackButton();
        Assert.True(popUp.menuPanel.activeSelf);
        Assert.False(options.optionsOverlay.activeSelf);

        // StartScreens unpauses, sets the story flag and loads LevelMap; EndScreens sets the
        // ending flag and loads Credits; Menu loads startup.
        GameStateScript.isStory = false;
        Find<hudScript>().PauseButton();
        options.StartScreens();
        Assert.False(Find<hudScript>().getPauseState());
        Engine.Frame();
        Assert.Equal("LevelMap", Application.loadedLevelName);
        Assert.True(GameStateScript.isStory);
        Restart("Game");
        Find<OptionsScript>().EndScreens();
        Engine.Frame();
        Assert.Equal("Credits", Application.loadedLevelName);
        Assert.True(GameStateScript.isEnding);
        Restart("Game");
        Find<OptionsScript>().Menu();
        Engine.Frame();
        Assert.Equal("startup", Application.loadedLevelName);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CreditsScrollUpToTheEndThenBackLoadsGame()
    {
        // Without the ending flag, credits start with music only; the last piece is still below y
        // 20 at 10 s, reaches it by 17.5 s, then stops moving.
        Load("Credits");
        CreditsScript credits = Find<CreditsScript>();
        Assert.True(credits.creditsMusic.isPlaying);
        Assert.False(credits.endingSFX.isPlaying);
        Transform last = credits.creditsPieces[2].transform;
        Engine.Run(10f);
        Assert.True(last.position.y < 20);
        Engine.Run(7.5f);
        Assert.True(last.position.y >= 20);
        float end = last.position.y;
        Engine.Run(2f);
        Assert.Equal(end, last.position.y);
        Assert.Empty(GUI.shown);
        credits.BackButton();
        Engine.Frame();
        Assert.Equal("Game", Application.loadedLevelName);
    }

    [Fact]
    public void TheEndingRunsItsTenFramesOrIsSkipped()
    {
        // A click at 5% across and down skips the ending within three frames: the flag clears, its
        // sound stops and nothing is drawn.
        GameStateScript.isEnding = true;
        Load("Credits");
        GUI.Click(GameStateScript.screenWidth * 0.05f, GameStateScript.screenHeight * 0.05f);
        Engine.Frames(3);
        Assert.False(GameStateScript.isEnding);
        Assert.False(Find<CreditsScript>().endingSFX.isPlaying);
        Assert.Empty(GUI.shown);

        // Unskipped, the ending plays its sound over credits music lowered to 0.45 and shows ten
        // pictures on a black backdrop, switching at the listed seconds. By 28.05 s it clears the
        // flag and restores full volume.
        GameStateScript.isEnding = true;
        Load("Credits");
        CreditsScript credits = Find<CreditsScript>();
        float start = Time.time;
        Assert.True(credits.endingSFX.isPlaying);
        Assert.Equal(0.45f, credits.creditsMusic.volume);
        float[] steps = { 2.748f, 5.225f, 6.01f, 9.0f, 12.323f, 16.642f, 18.092f, 23.076f, 25.0f };
        for (int i = 0; i < steps.Length; i++)
        {
            RunTo(start, steps[i] - 0.05f);
            Assert.Equal("ending " + i, Shown.name);
            Assert.True(credits.black.activeSelf);
            RunTo(start, steps[i] + 0.05f);
            Assert.Equal("ending " + (i + 1), Shown.name);
        }
        RunTo(start, 28.05f);
        Assert.False(GameStateScript.isEnding);
        Assert.Empty(GUI.shown);
        Assert.Equal(1f, credits.creditsMusic.volume);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FirstLaunchGoesThroughTheTutorialLoadingBarAndLaterLaunchesToGame()
    {
        // A first launch goes from startup to Tutorial and sets firsttime to 1; the bar fills with
        // time, about 2.5 above its minimum after 2.5 s, and Game loads by 5.1 s.
        Load("startup");
        Assert.Equal("Tutorial", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("firsttime"));
        LoadingBar bar = Find<LoadingBar>();
        tutorialBackground background = Find<tutorialBackground>();
        float y = background.platformMain.transform.position.y;
        Engine.Run(2.5f);
        Assert.InRange(bar.OrangeBar.value - bar.OrangeBar.minValue, 2.4f, 2.6f);
        Assert.NotEqual(y, background.platformMain.transform.position.y);
        Engine.Run(2.6f);
        Assert.Equal("Game", Application.loadedLevelName);

        // With alreadyplaying set, a later launch goes straight to Game and clears the flag to 0.
        PlayerPrefs.SetInt("alreadyplaying", 1);
        Restart("startup");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(0, PlayerPrefs.GetInt("alreadyplaying"));
    }

    [Fact]
    public void AReturningPlayerSeesNoLoadingBarAndGameLoadsAfterTheCheckersDelay()
    {
        // firsttime 2 gives a returning player no loading bar or text; Game loads between 20 and
        // 24.1 s.
        PlayerPrefs.SetInt("firsttime", 2);
        Load("Tutorial");
        Assert.Null(Find<LoadingBar>());
        Assert.Null(GameObject.Find("Loading Text"));
        Engine.Run(20f);
        Assert.Equal("Tutorial", Application.loadedLevelName);
        Engine.Run(4.1f);
        Assert.Equal("Game", Application.loadedLevelName);
    }

    [Fact]
    public void TutorialPopUpStopsLevelOneUntilContinueAndItsButtonsLeave()
    {
        // firsttime 1 opens level one with the tutorial: time stopped, cat hidden, no hat holder,
        // and level 0's pop-up text shown.
        PlayerPrefs.SetInt("firsttime", 1);
        Load("Game");
        TutorialPopUp popUp = Find<TutorialPopUp>();
        Renderer cat = GameObject.FindWithTag("catModel").GetComponent<Renderer>();
        Assert.Equal(0, Time.timeScale);
        Assert.False(cat.enabled);
        Assert.Null(GameObject.FindWithTag("Hat Holder"));
        Assert.Equal(Build.Levels().Levels[0].PopUpText, popUp.PopUpTextBox.text);
        Assert.True(popUp.menuPanel.activeSelf);
        // The first Continue only hides the tutorial panel; the second shows the cat, HUD and hat
        // holder, hides the menu and restores time.
        popUp.ContinueButton();
        Assert.False(popUp.tutorialPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        popUp.ContinueButton();
        Assert.True(cat.enabled && popUp.HUDPanel.activeSelf && GameObject.FindWithTag("Hat Holder"));
        Assert.False(popUp.menuPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        popUp.OptionsButton();
        Assert.True(popUp.optionController.optionsOverlay.activeSelf);
        popUp.CreditsButton();
        Engine.Frame();
        Assert.Equal("Credits", Application.loadedLevelName);
        // Shop from a relaunched tutorial goes to LevelMap with time running again.
        Restart("Game");
        Find<TutorialPopUp>().ShopButton();
        Engine.Frame();
        Assert.Equal("LevelMap", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelsWithoutPopUpsShowTheirObjectiveBannerUntilPlayResumes()
    {
        // Levels 3 to 5 have no pop-up; each shows its goal text, image and one-based level
        // number, still visible at 0.8 s and gone by 1.3 s.
        string[] texts = { "Travel the Distance!", "Collect 14 coins!", "Bounce on 6 waves!" };
        for (int i = 0; i < 3; i++)
        {
            GameStateScript.currentLevel = 3 + i;
            Load("Game");
            TutorialPopUp popUp = Find<TutorialPopUp>();
            Assert.Equal(texts[i], popUp.objectiveType.text);
            Assert.Equal("objective " + i, popUp.objectiveImage.sprite.name);
            Assert.Equal("Level: " + (4 + i), popUp.levelIndicator.text);
            Engine.Run(0.8f);
            Assert.True(popUp.objectiveDisplay.activeInHierarchy);
            Engine.Run(0.5f);
            Assert.False(popUp.objectivePanel.activeSelf);
        }
        // Level 0 with alreadyplaying set skips its pop-up menu and runs at normal speed.
        PlayerPrefs.SetInt("alreadyplaying", 1);
        GameStateScript.currentLevel = 0;
        Load("Game");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find<TutorialPopUp>().menuPanel.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SocialMediaButtonsOpenTheirPages()
    {
        Load("LevelMap");
        Socialmedia social = Find<Socialmedia>();
        // Each social button logs an OpenURL line with its page.
        social.OnFacebook();
        social.OnTwitter();
        Assert.Contains("OpenURL: https://www.facebook.com/ExampleGamePage/?fref=ts", Engine.Log);
        Assert.Contains("OpenURL: https://twitter.com/ExampleGameAccount", Engine.Log);
    }
}
