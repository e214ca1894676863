/*
 * Implements Unity's ISocialPlatform so that only achievement progress and score reports succeed:
 * both hand true to a non-null callback and store nothing. Every other member, localUser included,
 * throws NotImplementedException, so authentication, loading and UI calls must not reach this
 * platform.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialPlatformEditor : ISocialPlatform
{
    /// <summary>
    /// Reading the local user throws, so code that asks for it cannot run against this platform.
    /// </summary>
    public ILocalUser localUser { get { throw new System.NotImplementedException(); } }

    public void Authenticate(ILocalUser user, Action<bool, string> callback)
    {
        throw new System.NotImplementedException();
    }

    public void Authenticate(ILocalUser user, Action<bool> callback)
    {
        throw new System.NotImplementedException();
    }

    public IAchievement CreateAchievement()
    {
        throw new System.NotImplementedException();
    }

    public ILeaderboard CreateLeaderboard()
    {
        throw new System.NotImplementedException();
    }

    public bool GetLoading(ILeaderboard board)
    {
        throw new System.NotImplementedException();
    }

    public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
    {
        throw new System.NotImplementedException();
    }

    public void LoadAchievements(Action<IAchievement[]> callback)
    {
        throw new System.NotImplementedException();
    }

    public void LoadFriends(ILocalUser user, Action<bool> callback)
    {
        throw new System.NotImplementedException();
    }

    public void LoadScores(ILeaderboard board, Action<bool> callback)
    {
        throw new System.NotImplementedException();
    }

    public void LoadScores(string leaderboardID, Action<IScore[]> callback)
    {
        throw new System.NotImplementedException();
    }

    public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// The achievement ID and progress are ignored; a null callback is allowed and simply skipped.
    /// </summary>
    public void ReportProgress(string achievementID, double progress, Action<bool> callback)
    {
        if (callback != null)
        {
            callback.Invoke(true);
        }
    }

    /// <summary>
    /// Score and board are discarded the same way, and the reported result is always success.
    /// </summary>
    public void ReportScore(long score, string board, Action<bool> callback)
    {
        if (callback != null)
        {
            callback.Invoke(true);
        }
    }

    public void ShowAchievementsUI()
    {
        throw new System.NotImplementedException();
    }

    public void ShowLeaderboardUI()
    {
        throw new System.NotImplementedException();
    }
}
