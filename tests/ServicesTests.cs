/*
 * Launches the app on a fresh engine and reads the analytics lines it writes as JSON to check
 * install and open events across two launches, the session counter and day counts. Further tests
 * boot the engine and check that the leaderboard and the crash reporter each stay a single
 * instance across scene loads.
 */
using System;
using System.Linq;
using System.Text.Json;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ServicesTests : World
{
    static JsonElement[] Lines(string[] lines) => lines.Select(l => JsonDocument.Parse(l).RootElement).ToArray();

    /// <summary>
    /// Single fails if the event is missing or written twice.
    /// </summary>
    static JsonElement Event(JsonElement[] lines, string name) =>
        lines.Single(l => l.TryGetProperty("event", out JsonElement e) && e.GetString() == name);

    void Launch()
    {
        Engine.Reset();
        // Clearing hasLoaded makes startup run again, as on a new launch.
        GameStateScript.hasLoaded = false;
        Scenes.Register();
        Engine.Boot();
        Engine.Frame();
        Engine.Quit();
    }

    [Fact]
    public void FirstAndSecondLaunchSendInstallOnceAndGameOpenedEachTime()
    {
        Launch();
        JsonElement[] first = Lines(Events());
        string id = PlayerPrefs.GetString("mixpanel_distinct_id");
        Assert.Equal("", Event(first, "app launch").GetProperty("customer_user_id").GetString());
        Assert.Equal(id, Event(first, "Install").GetProperty("properties").GetProperty("distinct_id").GetString());
        JsonElement opened = Event(first, "GameOpened").GetProperty("properties");
        Assert.Equal(1, opened.GetProperty("Sessions Counter").GetInt32());
        Assert.Equal(0, opened.GetProperty("Days in App").GetInt32());
        Assert.Equal("1.1.0", opened.GetProperty("App Version").GetString());
        Assert.Contains(first, l => l.TryGetProperty("$set", out JsonElement p) && p.TryGetProperty("Advertising ID", out _));

        // The next launch falls on a new calendar day.
        PlayerPrefs.SetString("FirstDay", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
        PlayerPrefs.SetInt("CurrentDay", 0);
        PlayerPrefs.Save();
        // Events keeps the lines of both launches, so the earlier ones are skipped.
        int before = first.Length;
        Launch();
        JsonElement[] second = Lines(Events()).Skip(before).ToArray();
        Assert.Equal(id, Event(second, "app launch").GetProperty("customer_user_id").GetString());
        Assert.DoesNotContain(second, l => l.TryGetProperty("event", out JsonElement e) && e.GetString() == "Install");
        opened = Event(second, "GameOpened").GetProperty("properties");
        Assert.Equal(2, opened.GetProperty("Sessions Counter").GetInt32());
        Assert.Equal(1, opened.GetProperty("Days in App").GetInt32());
        Assert.Equal(PlayerPrefs.GetString("Date:First use"), opened.GetProperty("Date:First use").GetString());
    }

    [Fact]
    public void LeaderboardSignsInOnceAndReportsScoresAndAchievements()
    {
        Engine.Boot();
        LB_GooglePlay board = LB_GooglePlay.instance;
        Load("Game");
        Assert.Same(board, LB_GooglePlay.instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(LB_GooglePlay)));
        Assert.True(Social.localUser.authenticated);

        board.GoogleplayPOSTSCORE(1234);
        board.GoogleplayPOSTACHIEVEMENT("surfer");

        // A single score post records two identical entries.
        Assert.Equal(new[] { (LB_GooglePlay.leaderboard, 1234L), (LB_GooglePlay.leaderboard, 1234L) }, PlayGamesPlatform.Instance.Scores);
        Assert.Equal(("surfer", 100.0), PlayGamesPlatform.Instance.Progress.Single());
        Assert.Contains(Engine.Log, l => l.StartsWith("[play games] leaderboard"));
    }

    [Fact]
    public void CrashReporterStaysOneAndFindsNoAndroidActivity()
    {
        Engine.Boot();
        Engine.Frame();
        Load("Game");
        Load("LevelMap");
        // Loading two scenes keeps one crash reporter, and its missing Android context is logged
        // only once.
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(BugSenseController)));
        Assert.Equal(1, Engine.Log.Count(l => l.Contains("BugSense context is null")));
    }
}
