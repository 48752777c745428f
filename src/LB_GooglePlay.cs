/*
 * Keeps one Google Play Games service object alive across scenes; the first copy to wake activates
 * the platform and starts sign-in. Other scripts reach it through the static instance to post a
 * score to the leaderboard ID held in the static field, or to report an achievement at full
 * progress. The outcome of each report is ignored, and only the sign-in result is logged.
 */
using UnityEngine;

using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class LB_GooglePlay : MonoBehaviour {
    //GooglePlay Login, POST SCORE, and POST ACHIEVEMENTS
    //If you create new Leaderboard, You have change ID.


    //Don't Change this line
    public static LB_GooglePlay instance;
    public static string leaderboard = "YOUR_LEADERBOARD_ID";

    void Awake()
    {
        // A copy arriving with a later scene load destroys itself, so activation and sign-in run
        // only in the first copy.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            InitGooglePlay();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    void InitGooglePlay()
    {
        PlayGamesPlatform.Activate();
        GoogleplayLogin();
    }

    public void GoogleplayLogin()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Google Play Login Successful!");
            }
            else
            {
                Debug.Log("Login Failed.");
            }
        }
        );
    }
    public void GoogleplayPOSTSCORE(long Score)
    {
        Social.ReportScore(Score, leaderboard, (bool success) =>
        {
        }
        );
        // Without sign-in only the Social report and the PlayGamesPlatform leaderboard UI run.
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportScore(Score,
                leaderboard,
                (bool success) =>
            {
            }
            );
            Social.ShowLeaderboardUI();
        }
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }
    public void GoogleplayPOSTACHIEVEMENT(string Achievement)
    {
        Social.ReportProgress(Achievement, 100, (bool success) =>
        {
        }
        );
    }
}
