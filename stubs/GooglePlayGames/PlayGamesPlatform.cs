// Stand-in for the Google Play Games sign-in and leaderboard service: Activate() makes it Social's
// platform, Authenticate signs in a local player, reports are kept and printed, and the leaderboard
// is printed instead of shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
        readonly LocalUser user = new LocalUser();
        /// <summary>Every score reported, with its board.</summary>
        public readonly List<(string board, long score)> Scores = new List<(string, long)>();
        public readonly List<(string achievement, double progress)> Progress = new List<(string, double)>();

        public static PlayGamesPlatform Activate()
        {
            Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores.Add((board, score));
            Engine.Print("[play games] score " + score + " reported to " + board);
            callback(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Progress.Add((achievementID, progress));
            Engine.Print("[play games] achievement " + achievementID + " at " + progress + "%");
            callback(user.authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Engine.Print("[play games] leaderboard: " + string.Join(", ", Scores.ConvertAll(s => s.board + " " + s.score)));
        }
    }
}
