/*
 * Reports achievements through Unity's Social API. Sign-in is only attempted when the network is
 * reachable. On success it sends a feedback event and reposts every locally unlocked trophy ID,
 * because progress posted while signed out is dropped. Each posted ID gets a fixed prefix and a
 * dot.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameCenterManager
{
    // GC Info
    private const string gameCenterId = "com.caldaren.playr";

    // Authentication
    public static void AuthenciateUser()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
            Social.localUser.Authenticate(ProcessAuthentication);
    }

    private static void ProcessAuthentication (bool success)
    {
        if (success)
        {
            Debug.Log ("Authentication - Successful");

            // Log to server
            PlayerManager.SendFeedback("GameCenterAuthd", string.Empty, string.Empty);

            // Post any achievements completed prior to authentication
            List<string> unlockedIds = Achievement.GetUnlockedTrophiesGCIds();
            foreach (string unlockedId in unlockedIds)
            {
                PostAchievementComplete(unlockedId);
            }
        }
        else
        {
            Debug.Log("Authentication - Failed");
        }
    }

    // Post Achievements
    public static void PostAchievementComplete(string achievementId)
    {
        // Completion is sent as 100.0, since ReportProgress takes a percentage from 0 to 100.
        PostAchievementProgress(achievementId, 100.0);
    }

    public static void PostAchievementProgress(string achievementId, double progress)
    {
        // Reports made while signed out are skipped without being queued. Only unlocked trophies
        // are recovered, by the repost after sign-in.
        if (Social.localUser.authenticated)
        {
            // An achievement ID of "first_win" is sent as the prefix, a dot, then "first_win".
            Social.ReportProgress(gameCenterId + "." + achievementId, progress,
                (bool success) => {
                    ProcessPostAchievement(success);
                }
            );
        }
    }

    private static void ProcessPostAchievement(bool success)
    {
        if (success)
        {
            Debug.Log("Achievement post - Successful");
        }
        else
        {
            Debug.Log("Achievement post - Failed");
        }
    }
}
