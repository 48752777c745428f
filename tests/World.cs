using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Tests share the engine's static state, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh world for each test: the stand-in's reset, its own PlayerPrefs and analytics files, the host's scenes.</summary>
public abstract class World : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "surf-tests-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        Directory.CreateDirectory(dir);
        PlayerPrefs.FilePath = Path.Combine(dir, "prefs.json");
        ServiceLog.FilePath = Path.Combine(dir, "analytics.jsonl");
        Engine.Quiet = true;
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        GameStateScript.hasLoaded = false;
        GameStateScript.currentLevel = 0;
        GameStateScript.isMusic = GameStateScript.isSFX = GameStateScript.isTutorialPopups = true;
        GameStateScript.isStory = true;
        GameStateScript.isEnding = false;
        GameStateScript.titleScreenAnimation = false;
        GameStateScript.setSkinEquip(null);
        GameStateScript.setItemEquip(null);
        ShopScript.shopOpen = false;
        OptionsScript.isOptionsOpen = false;
        ChartBoostScript.AdsRequested = 0;
        LB_GooglePlay.instance = null;
        Scenes.Register();
    }

    /// <summary>Loads a scene by name as the game would, then runs the frame that starts it.</summary>
    protected void Load(string scene)
    {
        Application.LoadLevel(scene);
        Engine.Frame();
        Engine.Frame();
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().FirstOrDefault();

    protected static string[] Events() =>
        File.Exists(ServiceLog.FilePath) ? File.ReadAllLines(ServiceLog.FilePath) : new string[0];

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(dir, true);
    }
}
