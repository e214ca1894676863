/*
 * Chooses which level button the hub points the player to, from the unlocked level, the chapter
 * the hub shows and the last level played. Start waits for the end of the frame, takes a snapshot
 * of those values and runs HighlightNextLevel. GoToNextLevel repeats the same decision but selects
 * a ButtonLoader instead of highlighting one. Levels after an 8-level prologue fall into chapters
 * of 8, up to level 80. NextChapter and PreviousChapter page the hub through HubController and
 * HubSwipeControls, and the loading flag keeps page loads from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HubNextLevel : MonoBehaviour
{
    /// <summary>
    /// With these constants, level n after the prologue sits in chapter (n - 9) / 8; for example,
    /// level 25 gives 16 / 8 = chapter 2.
    /// </summary>
    const int maxLevel = 80;
    const int prologueLevels = 8;
    const int levelsPerChapter = 8;
    const int maxChapter = 9;

    /// <summary>
    /// GoToNextLevel indexes this array as chapter * 8 + position, while HighlightLevelButton only
    /// ever passes a position from 0 to 7.
    /// </summary>
    public ButtonLoader[] levelButtons;
    public HubController hubController;
    public HubSwipeControls hubSwipeControls;

    int lastLevelPlayed;
    int lastChapterPlayed;

    /// <summary>
    /// Static so the menu can set it before the hub loads; Start consumes it once and clears it.
    /// </summary>
    public static bool enterHubFromMenu;
    bool lastLevelCompleted;

    bool loading;

    IEnumerator Start()
    {
        if (levelButtons == null || levelButtons.Length == 0)
        {
            yield break;
        }
        // Defers the reads until after this frame's Start and Update calls.
        yield return new WaitForEndOfFrame();
        lastChapterPlayed = hubController.CurrentChapter;
        // Stored one lower than ButtonLoader.LastLevelPlayed; a negative result is treated below
        // as having no last level.
        lastLevelPlayed = ButtonLoader.LastLevelPlayed - 1;
        // Entering from the menu counts as not having just completed a level; any other entry
        // counts as a completion.
        lastLevelCompleted = !enterHubFromMenu;
        enterHubFromMenu = false;
        StartCoroutine(HighlightNextLevel());
    }

    public void GoToNextLevel()
    {
        int nextLevel = Zenrovan.LevelUnlocker.GetUnlockedLevel() + 1;
        bool finalChapter = nextLevel > HubNextLevel.maxLevel;
        if (nextLevel > HubNextLevel.maxLevel)
        {
            nextLevel = HubNextLevel.maxLevel;
        }

        // Example: unlocked 24 gives nextLevel 25, maxLoadedChapter 2 and levelIndex 16, which is
        // the first button of chapter 2.
        int maxLoadedChapter = (nextLevel - HubNextLevel.prologueLevels - 1) / HubNextLevel.levelsPerChapter;
        int levelIndex = nextLevel - HubNextLevel.prologueLevels - 1;

        int currentLoadedChapter = hubController.CurrentChapter;
        // Viewing a chapter beyond the one that holds the next level selects nothing.
        if(currentLoadedChapter > maxLoadedChapter)
        {
            return;
        }

        // Cases in order: the player paged to another chapter, there is no last level, the last
        // level was completed, or it was not. The first two pick the next level when its chapter
        // is shown, and otherwise the chapter's first button.
        if (currentLoadedChapter != lastChapterPlayed)
        {
            if (currentLoadedChapter == maxLoadedChapter && !finalChapter)
            {
                levelButtons[levelIndex].Select();
            }
            else
            {
                levelButtons[0 + currentLoadedChapter * HubNextLevel.levelsPerChapter].Select();
            }
        }
        else if (lastLevelPlayed < 0)
        {
            if(currentLoadedChapter == maxLoadedChapter)
            {
                levelButtons[levelIndex].Select();
            }
            else
            {
                levelButtons[0 + currentLoadedChapter * HubNextLevel.levelsPerChapter].Select();
            }
        }
        else if (lastLevelCompleted)
        {
            // The next level is still in this chapter when it is below (chapter + 1) * 8 + 8.
            // Example: chapter 1 with lastLevelPlayed 20 gives 21 < 24, so button 13 is selected.
            if (lastLevelPlayed + 1 < (currentLoadedChapter + 1) * HubNextLevel.levelsPerChapter + HubNextLevel.prologueLevels)
            {
                levelButtons[lastLevelPlayed + 1 - HubNextLevel.prologueLevels].Select();
            }
            else if (currentLoadedChapter + 1 < HubNextLevel.maxChapter)
            {
                int levelPurchased = Zenrovan.Singleton<GameSaveManager>.Instance.GetInt("PurchasedLevel", 24);

                // Evaluates as currentLoadedChapter + 16 + 8 <= levelPurchased, with
                // levelPurchased defaulting to 24. Chapter 0 passes; chapter 1 fails, and then
                // nothing is selected.
                if(currentLoadedChapter + 2 * HubNextLevel.levelsPerChapter + prologueLevels <= levelPurchased)
                {
                    StartCoroutine(DelaySelectLevel(levelButtons[lastLevelPlayed + 1 - HubNextLevel.prologueLevels]));
                }
            }
            else
            {
                levelButtons[lastLevelPlayed - HubNextLevel.prologueLevels].Select();
            }
        }
        else
        {
            // The level was not completed, for example on entry from the menu, so the level just
            // played is selected again.
            levelButtons[lastLevelPlayed - HubNextLevel.prologueLevels].Select();
        }
    }

    // Temporarily displays the level that we just played, or the next level if we have just completed
    // a level.
    public IEnumerator HighlightNextLevel()
    {
        yield return new WaitForEndOfFrame();
        int nextLevel = Zenrovan.LevelUnlocker.GetUnlockedLevel() + 1;
        bool finalChapter = nextLevel > HubNextLevel.maxLevel;
        if (nextLevel > HubNextLevel.maxLevel)
        {
            nextLevel = HubNextLevel.maxLevel;
        }

        int maxLoadedChapter = (nextLevel - HubNextLevel.prologueLevels - 1) / HubNextLevel.levelsPerChapter;
        // Unlike GoToNextLevel, this is a position inside the chapter. Example: nextLevel 25 gives
        // 16 % 8 = 0.
        int levelIndex = ((nextLevel - HubNextLevel.prologueLevels - 1) % HubNextLevel.levelsPerChapter);

        int currentLoadedChapter = hubController.CurrentChapter;

        // Highlight the next button to play
        if (currentLoadedChapter != lastChapterPlayed)
        {
            if (currentLoadedChapter == maxLoadedChapter && !finalChapter)
            {
                HighlightLevelButton(levelIndex);
            }
            else
            {
                HighlightLevelButton(0);
            }
        }
        else if (lastLevelPlayed < 0)
        {
            if (currentLoadedChapter == maxLoadedChapter)
            {
                HighlightLevelButton(levelIndex);
            }
            else
            {
                HighlightLevelButton(0);
            }
        }
        else if (lastLevelCompleted)
        {
            // Skips highlighting when the following level would fall past the end of levelButtons.
            if (lastLevelPlayed + 1 - HubNextLevel.prologueLevels < levelButtons.Length)
            {
                HighlightLevelButton(lastLevelPlayed + 1);
            }
        }
        else
        {
            HighlightLevelButton(lastLevelPlayed);
        }
    }

    
    public void HighlightLevelButton(int index)
    {
        // Reduces the index to a chapter position and sends it to every button through
        // OnLeftStick; for example, 21 becomes 5.
        int i = index % HubNextLevel.levelsPerChapter;
        for (int j = 0; j < levelButtons.Length; j++)
        {
            levelButtons[j].OnLeftStick(i);
        }
    }

    public void HighlightNextLevelButton()
    {
        // Takes the first highlighted button, never checking the last element, and highlights
        // position 1 when none is found. The increment wraps through the modulo, so a highlighted
        // index 15 yields position 0.
        int lastIndex = 0;
        for(int i = 0; i < levelButtons.Length - 1; i++)
        {
            if (levelButtons[i].highlight.activeSelf)
            {
                lastIndex = i;
                break;
            }
        }
        HighlightLevelButton(++lastIndex);
    }

    public void HighlightPreviousLevelButton()
    {
        // Scans from index 1, so index 0 is never matched. The default of 1 gives 0 when nothing
        // is highlighted, so the result is never negative.
        int lastIndex = 1;
        for (int i = 1; i < levelButtons.Length; i++)
        {
            if (levelButtons[i].highlight.activeSelf)
            {
                lastIndex = i;
                break;
            }
        }

        HighlightLevelButton(--lastIndex);
    }

    IEnumerator DelaySelectLevel(ButtonLoader button)
    {
        // Records the chapter being left for HubSwipeControls, then advances without a clamp.
        // LoadBackground runs alongside, and the button is selected 2 seconds later.
        hubSwipeControls.StartChapter = hubController.CurrentChapter;

        hubController.CurrentChapter += 1;
        hubController.ChangeChapter();
        StartCoroutine(hubSwipeControls.LoadBackground());

        yield return new WaitForSeconds(2f);
        button.Select();
    }

    public void EnterHubFromMenu()
    {
        enterHubFromMenu = true;
    }

    public void NextChapter()
    {
        if (!loading)
        {
            // Cancels pending highlights and delayed selections on this component before paging.
            // The call is ignored while loading is true.
            StopAllCoroutines();
            StartCoroutine(SelectChapter(true));
        }
    }

    public void PreviousChapter()
    {
        if (!loading)
        {
            StopAllCoroutines();
            StartCoroutine(SelectChapter(false));
        }
    }

    IEnumerator SelectChapter(bool next)
    {
        hubSwipeControls.StartChapter = hubController.CurrentChapter;
        int pageCapture = hubController.CurrentChapter;
        if (next)
        {
            hubController.CurrentChapter += 1;
            // The upper bound of 8 is one below maxChapter, matching a zero-based chapter index.
            if (hubController.CurrentChapter > 8)
            {
                hubController.CurrentChapter = 8;
            }
        }
        else
        {
            hubController.CurrentChapter -= 1;
            if (hubController.CurrentChapter < 0)
            {
                hubController.CurrentChapter = 0;
            }
        }

        // Paging past either end leaves the chapter unchanged and does nothing. Otherwise loading
        // stays true until LoadBackground finishes.
        if (hubController.CurrentChapter != pageCapture)
        {
            loading = true;

            hubController.ChangeChapter();
            hubController.InvokeOnSwipe();
            yield return StartCoroutine(hubSwipeControls.LoadBackground());

            loading = false;
        }
    }
}
