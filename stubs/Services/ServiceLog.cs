// Shared by the analytics stand-ins (Mixpanel, AppsFlyer): instead of sending, each call appends
// one JSON line to a local file, so a run's events can be read back.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ServiceLog
{
    /// <summary>The file the lines go to; settable by the host and the tests.</summary>
    public static string FilePath = "analytics.jsonl";

    public static void Append(Dictionary<string, object> line)
    {
        string json = JsonSerializer.Serialize(line);
        File.AppendAllText(FilePath, json + "\n");
        Engine.Print("[analytics] " + json);
    }
}
