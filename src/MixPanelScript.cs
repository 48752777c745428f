/*
 * Sends analytics to Mixpanel and AppsFlyer. Awake tags AppsFlyer with the stored distinct id and
 * reports the launch. Start sets the token and rebuilds the super properties. On first use it
 * records install data, and it counts days in the app once per calendar day. It then sends
 * GameOpened and pushes the player profile. The static methods are called from gameplay code, and
 * each wraps its arguments in a dictionary as one event or one people update. People updates are
 * keyed by the distinct id kept in PlayerPrefs, except Shares, which uses Mixpanel.DistinctID.
 */
using UnityEngine;
using System;

public class MixPanelScript : MonoBehaviour
{
    public static string vNumber = "1.1.0";
    int currentDay;

    void Awake()
    {
        AppsFlyer.setCustomerUserID(PlayerPrefs.GetString("mixpanel_distinct_id"));
        AppsFlyer.trackAppLaunch();
    }
	
	void Start()
	{
		Mixpanel.Token = "YOUR_MIXPANEL_TOKEN";
		// The super properties are rebuilt from stored values on each Start.
		Mixpanel.SuperProperties.Clear();
        Mixpanel.SuperProperties.Add("Distinct_id", PlayerPrefs.GetString("mixpanel_distinct_id"));

        // PlayerPrefs.GetInt returns 0 for a missing key, so this branch runs on the first launch
        // only; FirstUse is then set to 1.
        if (PlayerPrefs.GetInt("FirstUse") == 0)
        {

            PlayerPrefs.SetString("Date:First use", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            Mixpanel.SuperProperties.Add("Date:First use", PlayerPrefs.GetString("Date:First use"));
            PlayerPrefs.SetString("FirstDay", DateTime.Now.ToString("yyyy-MM-dd"));
            Mixpanel.SendEvent("Install");

            PlayerPrefs.SetInt("FirstUse", 1);
        }

        // The first-use date is removed and added again, so it carries the stored value on every
        // launch. On the first launch this replaces the entry added just above.
        Mixpanel.SuperProperties.Remove("Date:First use");
        Mixpanel.SuperProperties.Add("Date:First use", PlayerPrefs.GetString("Date:First use"));

        // The day is stored as a count of days since year 1, so a launch on any later date differs
        // from the stored day and goes on to the count.
        currentDay = (System.DateTime.Today - System.DateTime.MinValue).Days;
        if (PlayerPrefs.GetInt("CurrentDay") != currentDay)
        {
            PlayerPrefs.SetInt("CurrentDay", currentDay);
            calculateDifferenceDays();
        }

        Mixpanel.SuperProperties.Add("Date: Facebook Connect", PlayerPrefs.GetString("fbconnect"));

        Mixpanel.SuperProperties.Add("Demographic Data: User Type", "Guest");
        Mixpanel.SuperProperties.Add("Days in App", PlayerPrefs.GetInt("DaysSinceStart"));

        Mixpanel.SuperProperties.Add("Sessions Counter", PlayerPrefs.GetInt("Sessions"));

        Mixpanel.SuperProperties.Add("App Version", vNumber);


        // GameOpened carries the current local time as last-seen, in the same sortable format as
        // the first-use date.
        Mixpanel.SendEvent("GameOpened", new System.Collections.Generic.Dictionary<string, object>{
            {"Date: Last Seen", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")}
        });
        // SendProfile runs last, so the profile carries the day count updated above.
        SendProfile();
	}

    public static void Install()
    {
    }

    public static void GameOpened()
    {
    }

    /// <summary>
    /// Each event method sends its arguments under fixed property names. Renaming a key would
    /// record the value under a new property in the reports.
    /// </summary>
    public static void GamePlay(string level, string catUsed, string hatUsed, bool firstPlay)
    {
        Mixpanel.SendEvent("Game:Play", new System.Collections.Generic.Dictionary<string, object>{
            {"Level Number", level},
            {"Cat used", catUsed},
            {"Hat used", hatUsed},
            {"First time playing level", firstPlay}
        });
    }

	/// <summary>
	/// Has the same shape as GameFailed below, but reports a percentage complete instead of the
	/// amounts needed and gotten.
	/// </summary>
	public static void GameResult(string goalType, int duration, int coinCount, string whatLevel, string result, float percentageComplete, string powerUp, string catUsed, string hatUsed, string killedBy)
	{
        Mixpanel.SendEvent("Game: Result", new System.Collections.Generic.Dictionary<string, object>{
            {"Goal Type", goalType},
            {"Time", duration},
            {"Coins Eaned on run", coinCount},
            {"Level Number", whatLevel},
            {"Result:", result},
            {"Result: Percentage Complete", percentageComplete},
            {"Power up Used", powerUp},
            {"Cat used:", catUsed},
            {"Hat used:", hatUsed},
            {"Killed by:", killedBy}
        });
	}

    /// <summary>
    /// Overloads the people-update GameFailed(int) further down; the number of arguments decides
    /// which one runs.
    /// </summary>
    public static void GameFailed(string goalType, int duration, int coinCount, string whatLevel, string result, float amountNeededToFinish, int amountGotten, string powerUp, string catUsed, string hatUsed, string killedBy)
    {   
        Mixpanel.SendEvent("Game: Failed", new System.Collections.Generic.Dictionary<string, object>{
            {"Goal Type", goalType},
            {"Time", duration},
            {"Coins Eaned on run", coinCount},
            {"Level Number", whatLevel},
            {"Result:", result},
            {"Amount Needed to Finish", amountNeededToFinish},
            {"Result: Amount Gotten", amountGotten},
            {"Power up Used", powerUp},
            {"Cat used:", catUsed},
            {"Hat used:", hatUsed},
            {"Killed by:", killedBy}
        });
    }

	public static void HitByNonlethal(string name)
	{
		Mixpanel.SendEvent ("Hit By Non-lethal", new System.Collections.Generic.Dictionary<string, object> {
            {"Thing Hit", name}
		});
	} 

	/// <summary>
	/// Total coins received is coins spent so far plus coins held now. For example, 120 spent and
	/// 30 held reports 150.
	/// </summary>
	public static void TrackStats()
	{
		Mixpanel.SendPeople (PlayerPrefs.GetString("mixpanel_distinct_id"), new System.Collections.Generic.Dictionary<string, object> {
			{"Player: Current Coins",GameStateScript.numCoins},
			{"Player: Total Coins Received",PlayerPrefs.GetInt("SpentCoins") + GameStateScript.numCoins},
			{"Player: Current Level",PlayerPrefs.GetString("CurrentLevel")}
		});
	}

	public static void GameStarted(int started)
	{
		Mixpanel.SendPeople (PlayerPrefs.GetString("mixpanel_distinct_id"), new System.Collections.Generic.Dictionary<string, object> {
			{"Game: Started Counter", started}
		});
	}

    public static void GameFailed(int failed)
    {
        Mixpanel.SendPeople(PlayerPrefs.GetString("mixpanel_distinct_id"), new System.Collections.Generic.Dictionary<string, object> {
			{"Game: Failed Counter", failed}
		});
    }

    /// <summary>
    /// Unlike TrackStats, the caller supplies both coin figures.
    /// </summary>
    public static void CoinCount(int current, int total)
    {
        Mixpanel.SendPeople(PlayerPrefs.GetString("mixpanel_distinct_id"), new System.Collections.Generic.Dictionary<string, object> {
			{"Player: Current Coins", current},
			{"Player: Total Coins Received", total}
		});
    }

    /// <summary>
    /// To change a value, pair this with RemoveSuperProperties, as Start does for the first-use
    /// date.
    /// </summary>
    public static void AddSuperProperties(string propertyName, string propertyValue)
    {
        Mixpanel.SuperProperties.Add(propertyName, propertyValue);
    }

    public static void RemoveSuperProperties(string propertyName)
    {
        Mixpanel.SuperProperties.Remove(propertyName);
    }

    /// <summary>
    /// Keys this update by Mixpanel.DistinctID rather than by the stored id the other people
    /// updates use.
    /// </summary>
    public static void Shares(int shares)
    {
        Mixpanel.SendPeople(Mixpanel.DistinctID, new System.Collections.Generic.Dictionary<string, object>(){
            {"Shares", shares}
        });
    }

    public static void AdWatched(string whatlevel)
    {
        Mixpanel.SendEvent("Ad Button Clicked", new System.Collections.Generic.Dictionary<string, object>(){
            {"Level Number",whatlevel}
        });
    }

    public static void FBConnect(string age, string gender, string locale)
    {
        Mixpanel.SendEvent("Facebook Connect", new System.Collections.Generic.Dictionary<string, object>(){
            {"Age", age},
            {"Gender", gender},
            {"Locale", locale}
        });
    }

    public static void ShopPurchaseIntent(string item, string cost, string canPurchase)
    {
        Mixpanel.SendEvent("Shop:Purchase Intent", new System.Collections.Generic.Dictionary<string, object>(){
            {"What is being purchased", item},
            {"Cost of the purchase: coins", cost},
            {"Does the User have enough Coins", canPurchase}
        });
    }

    /// <summary>
    /// This method and the ones after it take the time and death count already formatted as
    /// strings.
    /// </summary>
    public static void RideWaves(string time, string numDeaths)
    {
        Mixpanel.SendEvent("Ride Waves", new System.Collections.Generic.Dictionary<string, object>(){
            {"Time to complete", time},
            {"Number of deaths", numDeaths}
        });
    }

    public static void TouchedThreeWaves(string time, string numDeaths)
    {
        Mixpanel.SendEvent("Touched Three Waves", new System.Collections.Generic.Dictionary<string, object>(){
            {"Time to complete", time},
            {"Number of deaths", numDeaths}
        });
    }

    public static void UseUmbrella(string time, string numDeaths)
    {
        Mixpanel.SendEvent("Use Umbrella Powerup", new System.Collections.Generic.Dictionary<string, object>(){
            {"Time to complete", time},
            {"Number of deaths", numDeaths}
        });
    }

    public static void CollectCoins(string time, string numDeaths)
    {
        Mixpanel.SendEvent("Collect Coins", new System.Collections.Generic.Dictionary<string, object>(){
            {"Time to complete", time},
            {"Number of deaths", numDeaths}
        });
    }

    public static void AvoidGulls(string time, string numDeaths)
    {
        Mixpanel.SendEvent("Avoid Gull", new System.Collections.Generic.Dictionary<string, object>(){
            {"Time to complete", time},
            {"Number of deaths", numDeaths}
        });
    }

    public static void PicnicKill()
    {
        
    }

    /// <summary>
    /// Sends the distance under the score property.
    /// </summary>
    public static void End(int coinCount, int dist)
    {
        Mixpanel.SendEvent("coins collected", new System.Collections.Generic.Dictionary<string, object>(){
            {"coins collected", coinCount},
            {"score", dist}
        });
    }

    public static void TutorialComplete(string time, string numDeaths, string coins)
    {
        Mixpanel.SendEvent("Game: Tutorial Completed", new System.Collections.Generic.Dictionary<string, object>(){
            {"Progress", "Complete"},
            {"Total Time", time},
            {"Total Deaths", numDeaths},
            {"Coins Earned On Run", coins}
        });
    }

    public static void IntroductionComplete(string isComplete)
    {
        Mixpanel.SendEvent("Introduction Completed", new System.Collections.Generic.Dictionary<string, object>(){
            {"Status", isComplete}
        });
    }

    /// <summary>
    /// The last-seen time is stamped at the moment of the call. Days in app and the session count
    /// are read from PlayerPrefs as they stand.
    /// </summary>
    public static void SendProfile()
    {
        Mixpanel.SendPeople(PlayerPrefs.GetString("mixpanel_distinct_id"), new System.Collections.Generic.Dictionary<string, object>(){
            {"Date:First use" , PlayerPrefs.GetString("Date:First use")},
            {"Date: Last Seen", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")},
            {"Days in App", PlayerPrefs.GetInt("DaysSinceStart")},
            {"Sessions Counter", PlayerPrefs.GetInt("Sessions")},
            {"Advertising ID", PlayerPrefs.GetString("AD ID")},
            {"App Version", vNumber}
        });
    }

    /// <summary>
    /// Adds one day whenever the stored FirstDay date differs from today, then moves FirstDay to
    /// today. So DaysSinceStart counts the distinct days the app was opened, not the calendar days
    /// elapsed. For example, launches on the 1st, 2nd and 9th give 2.
    /// </summary>
    void calculateDifferenceDays()
    {
        int daysSinceStart = PlayerPrefs.GetInt("DaysSinceStart");

        if (PlayerPrefs.GetString("FirstDay") != DateTime.Now.ToString("yyyy-MM-dd"))
        {
            daysSinceStart++;

            PlayerPrefs.SetInt("DaysSinceStart", daysSinceStart);
            PlayerPrefs.SetString("FirstDay", DateTime.Now.ToString("yyyy-MM-dd"));
        }
    }

}
