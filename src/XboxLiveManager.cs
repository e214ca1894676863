/*
 * Provides a singleton that satisfies Unity's ISocialPlatform interface with members that do
 * nothing. Object-returning members return null, GetLoading returns false, and no callback passed
 * in is ever invoked, so code that continues only inside a callback does not run. IsLoggedIn has a
 * private setter that no member of the class calls, so it keeps its default of false.
 */
using Zenrovan;
using System;
using UnityEngine.SocialPlatforms;

public class XboxLiveManager : Singleton<XboxLiveManager>, ISocialPlatform
{
    public bool IsLoggedIn { get; private set; }

    /// <summary>
    /// Always null, so any caller must handle a missing local user.
    /// </summary>
    public ILocalUser localUser
    {
        get
        {
            return null;
        }
    }

    public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
    {
    }

    public void ReportProgress(string achievementID, double progress, Action<bool> callback)
    {
    }

    public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
    {
    }

    public void LoadAchievements(Action<IAchievement[]> callback)
    {
    }

    public IAchievement CreateAchievement()
    {
        return null;
    }

    public void ReportScore(long score, string board, Action<bool> callback)
    {
    }

    public void LoadScores(string leaderboardID, Action<IScore[]> callback)
    {
    }

    public ILeaderboard CreateLeaderboard()
    {
        return null;
    }

    public void ShowAchievementsUI()
    {
    }

    public void ShowLeaderboardUI()
    {
    }

    /// <summary>
    /// The callback is not invoked, so a caller waiting for an authentication result receives none.
    /// </summary>
    public void Authenticate(ILocalUser user, Action<bool> callback)
    {
    }

    /// <summary>
    /// Same as the overload above, but with a callback that would also take a message; it is not
    /// invoked either.
    /// </summary>
    public void Authenticate(ILocalUser user, Action<bool, string> callback)
    {
    }

    public void LoadFriends(ILocalUser user, Action<bool> callback)
    {
    }

    public void LoadScores(ILeaderboard board, Action<bool> callback)
    {
    }

    /// <summary>
    /// Always false, so a caller polling this sees no leaderboard load in progress.
    /// </summary>
    public bool GetLoading(ILeaderboard board)
    {
        return false;
    }

    /// <summary>
    /// The achievement IDs run from 1 to 19, so TotalNumberOfAchievements (20) is one more than the
    /// highest ID, not the number of achievements, which is 19.
    /// </summary>
    public enum XboxAchievementID
    {
        ACH_COMPLETE_PROLOGUE = 1,
        ACH_COMPLETE_CHAPTER_1 = 2,
        ACH_COMPLETE_CHAPTER_2 = 3,
        ACH_COMPLETE_CHAPTER_3 = 4,
        ACH_COMPLETE_CHAPTER_4 = 5,
        ACH_COMPLETE_CHAPTER_5 = 6,
        ACH_COMPLETE_CHAPTER_6 = 7,
        ACH_COMPLETE_CHAPTER_7 = 8,
        ACH_COMPLETE_CHAPTER_8 = 9,
        ACH_COMPLETE_GAME = 10,
        ACH_PUZZLE_SPEEDSTER = 11,
        ACH_UPSIDE_DOWN = 12,
        ACH_INVERSION = 13,
        ACH_REVERSAL_OF_FORTUNE = 14,
        ACH_STRANGLED = 15,
        ACH_DOUBLE_WIPE_OUT = 16,
        ACH_DEATH_BY_GRAVITY = 17,
        ACH_STUCK = 18,
        ACH_PORTAL_BUDDIES = 19,
        TotalNumberOfAchievements = 20,
    }
}
