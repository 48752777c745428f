// Stand-in for the Unity engine (not on these machines): the Social API. It routes to the active
// platform; with none active, nobody is signed in and every report fails.
using System;

namespace UnityEngine
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    public static class Social
    {
        class NoUser : ILocalUser
        {
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback(false);
        }

        public static ISocialPlatform Active;
        static readonly NoUser nobody = new NoUser();

        public static ILocalUser localUser => Active?.localUser ?? nobody;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Active != null) Active.ReportScore(score, board, callback); else callback(false);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (Active != null) Active.ReportProgress(achievementID, progress, callback); else callback(false);
        }

        public static void ShowLeaderboardUI() => Active?.ShowLeaderboardUI();
    }
}
