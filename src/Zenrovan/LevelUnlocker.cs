/*
 * Tracks the highest unlocked level and reports platform achievements. The value is cached in a
 * static field, read lazily from GameSaveManager and written through on every change. While
 * enabled, the component is registered as a handler for the finish-level GlobalEvent. When that
 * event fires it runs UnlockLevel, which raises the saved value to the active scene's LevelNumber
 * and reports the achievement matching that number.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using Zenrovan.SceneUtility;
using Zenrovan.Events;

namespace Zenrovan
{
    public class LevelUnlocker : MonoBehaviour, IZenrovanEvent
    {
        const string LevelUnlockedPrefsKey = "UnlockedLevel";
        const string ChapterReverseCompletedPrefsKey = "ReverseChapter";
        /// <summary>
        /// Used as a prefix: the level number is appended to form one save key per level.
        /// </summary>
        const string LevelTimeSpentPrefsKey = "TimeSpentOnLevel";
        /// <summary> Finish combined in 10800 seconds. </summary>
        const float AchievementSpeedsterRequirement = 3 * 60 * 60;
        [SerializeField, Tooltip("Scene controls")]
        SceneControls sceneControls;
        [SerializeField, Tooltip("The event that is invoked once a level is finished")]
        GlobalEvent finishLevelEvent;
        /// <summary>
        /// Set by OnStartLevel from Time.time, and RecordTimeSpent measures elapsed play from it.
        /// </summary>
        float startTime;

        public UnityEngine.Object Owner { get { return this; } }

        /// <summary>
        /// -1 means not yet loaded, so the first GetUnlockedLevel call reads the save.
        /// </summary>
        static int UnlockedLevel = -1;

        /// <summary>
        /// Levels group eight to a step: unlocked level 19 gives ChapterUnlocked 19/8 = 2 and
        /// LevelUnlocked 19%8+1 = 4.
        /// </summary>
        public static int ChapterUnlocked { get { return GetUnlockedLevel() / 8; } }

        public static int LevelUnlocked { get { return GetUnlockedLevel() % 8 + 1; } }

        public static void ReloadUnlockedLevel()
        {
            // Re-reads the save unconditionally, replacing whatever the cache holds.
            UnlockedLevel = GameSaveManager.Instance.GetInt(LevelUnlockedPrefsKey, 0);
        }

        public static int GetUnlockedLevel()
        {
            if (UnlockedLevel < 0)
            {
                UnlockedLevel = GameSaveManager.Instance.GetInt(LevelUnlockedPrefsKey, 0);
            }
            return UnlockedLevel;
        }

        public static void SetUnlockedLevel(int level)
        {
            // Cache and save are updated together so reads through either agree.
            UnlockedLevel = level;
            GameSaveManager.Instance.SetInt(LevelUnlockedPrefsKey, level);
        }

        public static void DeleteUnlockedLevel(bool deleteSave = true)
        {
            // Resetting the cache forces the next read back to the save. With deleteSave false,
            // the stored value survives and is simply reloaded.
            UnlockedLevel = -1;
            if (deleteSave)
            {
                GameSaveManager.Instance.DeleteKey(LevelUnlockedPrefsKey);
            }
        }

        void OnEnable()
        {
            // Registration follows enable state, so a disabled unlocker ignores finished levels.
            GlobalEvent.RegisterHandler(this, finishLevelEvent);
        }

        void OnDisable()
        {
            GlobalEvent.DeregisterHandler(this, finishLevelEvent);
        }

        public void OnStartLevel()
        {
            startTime = Time.time;
        }

        public void UnlockLevel()
        {
            // The active scene's build index selects the scene properties, so the number is that
            // of whatever scene is loaded now.
            var levelNumber = sceneControls.GetSceneProperty<int>(SceneManager.GetActiveScene().buildIndex, "LevelNumber");
            // Only a higher level counts, so replaying an earlier level changes neither progress
            // nor achievements.
            if (GetUnlockedLevel() < levelNumber)
            {
                SetUnlockedLevel(levelNumber);

                #region Achievement achieved

                #region Complete all levels
                // Thresholds are tested from highest down and only the first match reports, at 100
                // percent progress. Level 50 reports only ACH_COMPLETE_CHAPTER_5, and levels below
                // 8 report nothing.
                if (levelNumber >= 80)
                {
                    // Completed all level
                    Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_COMPLETE_GAME.ToString(), 100, null);
                }
                #endregion
                #region Complete all chapters
                else if (levelNumber >= 72)
                {
                    // The enum member's name is sent as the achievement ID.
                    Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_COMPLETE_CHAPTER_8.ToString(), 100, null);
                }
                else if (levelNumber >= 64)
                {
                    Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_COMPLETE_CHAPTER_7.ToString(), 100, null);
                }
                else if (levelNumber >= 56)
                {
                    Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_COMPLETE_CHAPTER_6.ToString(), 100, null);
                }
                else if (levelNumber >= 48)
                {
                    Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_COMPLETE_CHAPTER_5.ToString(), 100, null);
                }
                else if (levelNumber >= 40)
                {
                    Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_COMPLETE_CHAPTER_4.ToString(), 100, null);
                }
                else if (levelNumber >= 32)
                {
                    Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_COMPLETE_CHAPTER_3.ToString(), 100, null);
                }
                else if (levelNumber >= 24)
                {
                    Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_COMPLETE_CHAPTER_2.ToString(), 100, null);
                }
                else if (levelNumber >= 16)
                {
                    Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_COMPLETE_CHAPTER_1.ToString(), 100, null);
                }
                #endregion
                #region Complete prologue
                else if (levelNumber >= 8)
                {
                    Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_COMPLETE_PROLOGUE.ToString(), 100, null);
                }
                #endregion

                #endregion
            }
        }

        /// <summary>
        /// Runs when finishLevelEvent fires. The overload that takes a value throws instead.
        /// </summary>
        public void InvokeEvent()
        {
            UnlockLevel();
        }

        public void InvokeEvent(object value)
        {
            throw new NotSupportedException();
        }

        #region Achievements

        /// <summary>
        /// Keeps each level's best time under a per-level key, with unrecorded levels defaulting to
        /// the full 10800-second allowance. Only a new best triggers summing levels 8 through 80,
        /// which is 73 entries. One unrecorded level alone fills the whole allowance.
        /// </summary>
        void RecordTimeSpent(int level)
        {
            var time = Time.time - startTime;
            var key = LevelTimeSpentPrefsKey + level;
            var previousTime = GameSaveManager.Instance.GetFloat(LevelTimeSpentPrefsKey + level, AchievementSpeedsterRequirement);
            if (time < previousTime)
            {
                GameSaveManager.Instance.SetFloat(LevelTimeSpentPrefsKey + level, time);
                float totalTime = 0;
                for (var levelToCheck = 8; levelToCheck <= 80; ++levelToCheck)
                {
                    totalTime += GameSaveManager.Instance.GetFloat(LevelTimeSpentPrefsKey + levelToCheck, AchievementSpeedsterRequirement);
                }
                if (totalTime <= AchievementSpeedsterRequirement)
                {
                    Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_PUZZLE_SPEEDSTER.ToString(), 100, null);
                }
            }
        }

        /// <summary>
        /// Reads one saved bitmask per chapter 1 through 9 and counts the set bits among the low
        /// eight, then logs the total. A mask of 5 (bits 0 and 2) adds 2.
        /// </summary>
        void CountNumberOfInverseLevelsCompleted()
        {
            int count = 0;
            for (int chapter = 1; chapter <= 9; ++chapter)
            {
                var completion = GameSaveManager.Instance.GetInt(ChapterReverseCompletedPrefsKey + chapter, 0);
                for (int bit = 0; bit < 8; ++bit)
                {
                    if ((completion & (1 << bit)) != 0)
                    {
                        ++count;
                    }
                }
            }
            Debug.Log("CountNumberOfInverseLevelsCompleted: " + count);
        }

        #endregion Achievements
    }
}
