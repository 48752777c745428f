// Host set-up (plays the part of Unity's scenes and assets): small helpers that make scene
// objects, blank placeholder art and silent clips, and the level container read from Levels.json.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Obj(string name, string tag = "Untagged", GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    public static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject g = Engine.Prefab(name);
        g.tag = tag;
        return g;
    }

    public static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

    public static T Add<T>(string name, string tag = "Untagged", GameObject parent = null) where T : Component => Obj(name, tag, parent).AddComponent<T>();

    public static Sprite Blank(string name) => new Sprite(name, 40, 20);
    public static Texture2D Tex(string name) => new Texture2D(128, 128) { name = name };
    public static AudioClip Clip(string name) => new AudioClip(name);

    public static AudioSource Source(GameObject g, string clip)
    {
        AudioSource s = g.AddComponent<AudioSource>();
        s.clip = Clip(clip);
        return s;
    }

    public static Text Text(string name, GameObject parent) => Add<Text>(name, "Untagged", parent);
    public static Image Image(string name, GameObject parent) => Add<Image>(name, "Untagged", parent);

    public static GameObject Button(string name, GameObject parent, bool active = true)
    {
        GameObject g = Obj(name, "Untagged", parent, active);
        g.AddComponent<Image>();
        g.AddComponent<Button>();
        return g;
    }

    public static Sprite[] Sprites(string name, int count)
    {
        Sprite[] s = new Sprite[count];
        for (int i = 0; i < count; i++) s[i] = Blank(name + " " + i);
        return s;
    }

    public static Texture[] Textures(string name, int count)
    {
        Texture[] t = new Texture[count];
        for (int i = 0; i < count; i++) t[i] = Tex(name + " " + i);
        return t;
    }

    /// <summary>Gives every unset Texture, Texture2D and AudioClip field of a script a blank placeholder named after the field.</summary>
    public static T Art<T>(T script) where T : Component
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(script) != null) continue;
            if (f.FieldType == typeof(Texture) || f.FieldType == typeof(Texture2D)) f.SetValue(script, Tex(f.Name));
            else if (f.FieldType == typeof(AudioClip)) f.SetValue(script, Clip(f.Name));
        }
        return script;
    }

    static LevelContainer container;

    /// <summary>A new session reads the level data again, so a change to the loaded levels lasts one session.</summary>
    public static void NewSession() { container = null; }

    /// <summary>The level container, read once a session from Levels.json beside the program, with blank sprites.</summary>
    public static LevelContainer Levels()
    {
        if (container != null) return container;
        JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        options.Converters.Add(new JsonStringEnumConverter());
        Level[] levels = JsonSerializer.Deserialize<Level[]>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Levels.json")), options);
        foreach (Level l in levels)
        {
            l.ForegroundSprite = Blank("level " + l.LevelNumber + " foreground");
            l.MiddlegroundSprite = Blank("level " + l.LevelNumber + " middleground");
            l.BackgroundSprite = Blank("level " + l.LevelNumber + " background");
            l.SkySprite = new Sprite("level " + l.LevelNumber + " sky", 40, 30);
        }
        container = new LevelContainer { Name = "Levels", Levels = levels };
        return container;
    }
}
