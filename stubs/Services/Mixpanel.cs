// Stand-in for the Mixpanel analytics service: each event or profile update is built from the
// token, the distinct id, the super properties and its own properties, and appended as one JSON line
// to a local file (ServiceLog) instead of being sent.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Mixpanel
{
    static string token;
    public static Dictionary<string, object> SuperProperties = new Dictionary<string, object>();

    public static string Token
    {
        get { return token; }
        set { token = value; _ = DistinctID; }
    }

    /// <summary>Made once per install and kept in PlayerPrefs under "mixpanel_distinct_id".</summary>
    public static string DistinctID
    {
        get
        {
            string id = PlayerPrefs.GetString("mixpanel_distinct_id");
            if (id == "")
            {
                id = Guid.NewGuid().ToString();
                PlayerPrefs.SetString("mixpanel_distinct_id", id);
            }
            return id;
        }
    }

    public static void SendEvent(string name) => SendEvent(name, new Dictionary<string, object>());

    public static void SendEvent(string name, Dictionary<string, object> properties)
    {
        Dictionary<string, object> all = new Dictionary<string, object>(SuperProperties);
        foreach (var p in properties) all[p.Key] = p.Value;
        all["token"] = token;
        all["distinct_id"] = DistinctID;
        ServiceLog.Append(new Dictionary<string, object> { { "service", "mixpanel" }, { "event", name }, { "properties", all } });
    }

    public static void SendPeople(string distinctId, Dictionary<string, object> properties)
    {
        ServiceLog.Append(new Dictionary<string, object> {
            { "service", "mixpanel" }, { "token", token }, { "distinct_id", distinctId }, { "$set", properties } });
    }
}
