// Stand-in for the Google Play Games plugin, a sign-in service that can't be had here. Activate()
// makes it the platform behind Social; signing in succeeds; it keeps the achievement progress and
// the best score of each leaderboard reported while signed in, and its UIs print them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static void Activate() => Social.Active = Instance;

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Play Games: signed in");
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated) achievements[achievementID] = Math.Max(progress, achievements.GetValueOrDefault(achievementID));
            Debug.Log($"Play Games: achievement {achievementID} {progress}%");
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated) scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            Debug.Log($"Play Games: score {score} on {board}");
            callback(authenticated);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Play Games: achievements");
            foreach (var a in achievements) Debug.Log($"  {a.Key}: {a.Value}%");
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Play Games: leaderboards");
            foreach (var s in scores) Debug.Log($"  {s.Key}: {s.Value}");
        }
    }
}
