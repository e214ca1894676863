/*
 * Runs the hint system for a block-placement puzzle scene. Start reads the saved hint count and
 * the infinite-hint flag, loads a JSON list of block placements from Resources named after the
 * active scene, and after one frame collects block prefabs from the button placeholders. CheckHint
 * walks those placements in order against the live blocks and reports either that all are matched
 * or the first unmatched index. ShowConfirm, CheckNextHint and CheckHintStatus route that result
 * into an animator-driven confirm step, a coroutine that spawns a hint block, and the hint card
 * display. numberOfHints is the real count, while numberOfHintsForDisplay is a separate counter
 * that drives what is drawn.
 */
using UnityEngine.SceneManagement;
using Zenrovan;
using Zenrovan.Events;
using Zenrovan.Audio;
using Zenrovan.AnalyticData;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using Zenrovan.Localization;
using System.Collections;
using System;
using UnityEngine.EventSystems;

public class HintsManager : MonoBehaviour, IShowHintHandler, IConfirmButtonHandler, IDismissButtonHandler
{
    public const string FirstHintPrefsKey = "FirstHint";
    public const string InfiniteHintPrefsKey = "InfiniteHints";
    const string AvailableHintPrefsKey = "AvailableHints";
    /// <summary>
    /// Fallback count used whenever no hint total has been saved yet.
    /// </summary>
    const int DefaultHintAmount = 3;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so the static helpers below must null-check it.
    /// </summary>
    static HintsManager instance;
    public static HintsManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The save is written first, so the grant persists even if no manager is in the scene; if one
    /// exists, UpdateHintsDisplay(amount) adds the same amount in memory. For example, saved 3 plus
    /// AddHints(5) saves 8 and raises numberOfHints by 5, but numberOfHintsForDisplay is untouched.
    /// </summary>
    public static void AddHints(int amount)
    {
        GameSaveManager.Instance.SetInt(AvailableHintPrefsKey, GameSaveManager.Instance.GetInt(AvailableHintPrefsKey, DefaultHintAmount) + amount);

        if(instance == null)
        {
            instance = FindObjectOfType<HintsManager>();
        }
        if(instance != null)
        {
            instance.UpdateHintsDisplay(amount);
        }
    }

    public static void UpdateHintsStatus()
    {
        if (instance != null)
        {
            instance.CheckHintStatus();
        }
    }

    /// <summary>
    /// Start also calls this when the flag is already saved, so infinite mode is restored on every
    /// load.
    /// </summary>
    public static void SetInfiniteHints()
    {
        GameSaveManager.Instance.SetInt(InfiniteHintPrefsKey, 1);

        if (instance != null)
        {
            instance.UpdateInfiniteHintsDisplay();
        }
    }

    /// <summary>
    /// Filled by JsonUtility; a placement's index in the list is the hint number used by IsHintUsed
    /// and the callbacks.
    /// </summary>
    [Serializable]
    public struct HintData
    {
        public List<BlockPlacement> blockPlacements;

        public static HintData Create()
        {
            return new HintData()
            {
                blockPlacements = new List<BlockPlacement>()
            };
        }

        public void Add(BlockPlacement blockPlacement)
        {
            blockPlacements.Add(blockPlacement);
        }
    }

    /// <summary>
    /// blockButtonOrder indexes blockPrefabs; the mirror fields are applied to the block's
    /// MirrorTransform and used for matching when position.y is negative.
    /// </summary>
    [Serializable]
    public struct BlockPlacement
    {
        public int blockButtonOrder;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 mirrorPosition;
        public Quaternion mirrorRotation;

        public override string ToString()
        {
            return string.Format("Block Button: {0}, Position: {1}, Rotation: {2}", blockButtonOrder, position, rotation);
        }
    }

    /// <summary>
    /// Placeholders without a Spawner child are skipped, so a prefab's index is its position among
    /// the placeholders that have one.
    /// </summary>
    public GameObject[] blockButtonPlaceholders;
    List<GameObject> blockPrefabs;
    
    [SerializeField] GameObject darkBackground;
    [SerializeField] Button infiniteHintButton;
    [SerializeField] TextMeshProUGUI availableHintsText, availableHintsTextFall;
    [SerializeField] Button[] hintButtons;
    [SerializeField] Canvas playerUICanvas;

    [SerializeField] GlobalEvent deselectAllEvent;

    [SerializeField] TutorialData tutorialData;
    [SerializeField] GameObject tutorialTapFinger;
    [SerializeField] AudioCollection puzzleAlreadySolvedAudio;

    [SerializeField] AudioClip useHintAudio;
    [SerializeField] AudioPlayer audioPlayer;

    [SerializeField] CustomAnalytics hintsUsedAnalytics;

    HintData currentHintData;
    /// <summary>
    /// One flag per placement, allocated only when a hint file exists.
    /// </summary>
    bool[] IsHintUsed;

    BlockController currentHintBlock;

    Animator animator;

    int numberOfHints;
    bool infiniteHints;

    /// <summary>
    /// Drives button colour, visible card buttons and the counter text, independently of
    /// numberOfHints.
    /// </summary>
    int numberOfHintsForDisplay;

    /// <summary>
    /// Keeps the tutorial's two-hint grant to once per manager.
    /// </summary>
    bool tutorialHintAdded;

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        if(animator == null)
        {
            animator = GetComponent<Animator>();
        }

        numberOfHints = GameSaveManager.Instance.GetInt(AvailableHintPrefsKey, DefaultHintAmount);
        numberOfHintsForDisplay = numberOfHints;

        if(GameSaveManager.Instance.GetInt(InfiniteHintPrefsKey, 0) == 1)
        {
            SetInfiniteHints();
        }

        UpdateHintsDisplay(0);

        // Looks for a TextAsset at "Hints/<scene name>".
        var hintFile = Resources.Load("Hints/" + SceneManager.GetActiveScene().name, typeof(TextAsset)) as TextAsset;
        if(hintFile != null)
        {
            currentHintData = JsonUtility.FromJson<HintData>(hintFile.text);
            IsHintUsed = new bool[currentHintData.blockPlacements.Count];
        }
        else
        {
            // Without a file, blockPlacements stays null, so CheckHint returns immediately and no
            // hint can be shown.
            hintButtons[0].interactable = false;
        }
        
        // Until this frame ends, blockPrefabs is null and CheckHint does nothing.
        yield return new WaitForEndOfFrame();

        PopulateBlockPrefabs();



    }

    /// <summary>
    /// Builds the list only once; later calls keep the first result.
    /// </summary>
    public void PopulateBlockPrefabs()
    {
        if (this.blockPrefabs == null)
        {
            var blockPrefabs = new List<GameObject>();
            for (int i = 0; i < blockButtonPlaceholders.Length; ++i)
            {
                var blockButtonPlaceholder = blockButtonPlaceholders[i];
                var spawner = blockButtonPlaceholder.GetComponentInChildren<Spawner>();
                if (spawner != null)
                {
                    blockPrefabs.Add(spawner.Prefab);
                }
            }

            this.blockPrefabs = blockPrefabs;
        }


    }

    private void OnDestroy()
    {
        tutorialData.SetTutorialStep(TutorialData.TutorialStepName.Default); // To avoid dragging issues between puzzles
        instance = null;
    }

    public void OnMove()
    {
        hintButtons[0].interactable = false;
        infiniteHintButton.interactable = false;
    }

    public void OnRewind()
    {
        hintButtons[0].interactable = true;
        infiniteHintButton.interactable = true;
    }

    /// <summary>
    /// The Confirm float set to 1 marks the confirm panel as open. Calling this while it is open
    /// closes it. Otherwise CheckHint decides: a solved puzzle plays audio, an unpaid hint with
    /// none left opens the purchase menu, an already-used hint skips confirmation, and anything
    /// else opens the panel.
    /// </summary>
    public void ShowConfirm()
    {
        deselectAllEvent.InvokeGlobal();
        
        bool confirm = animator.GetFloat("Confirm") == 1.0f;
        if (confirm)
        {
            animator.SetFloat("Confirm", -1.0f);
            // Closing uses the Confirm parameter at -1 and a time offset equal to the current
            // layer-1 state's length, where opening uses 1 and offset 0.
            animator.CrossFadeInFixedTime("Confirm", 0.5f, 1, animator.GetCurrentAnimatorStateInfo(1).length);
        }
        else
        {
            CheckHint(() =>
            {
                puzzleAlreadySolvedAudio.PlayRandomClip();
            },
            (hintNumber, blockPlacement) =>
            {
                // An already-used hint can still be reshown when the count is zero.
                if (numberOfHints == 0 && !IsHintUsed[hintNumber] && !infiniteHints)
                {
                    FindObjectOfType<IAPUIController>().ShowHintsMenu();

                    return;
                }

                if (IsHintUsed[hintNumber])
                {
                    CheckNextHint();
                }
                else
                {
                    animator.SetFloat("Confirm", 1.0f);
                    animator.CrossFadeInFixedTime("Confirm", 0.5f, 1, 0.0f);
                }
            });
        }
    }

    /// <summary>
    /// Closes the confirm panel, advances the C1L1_1 or C1L1_5 tutorial step, then shows the first
    /// placement not yet matched on the board.
    /// </summary>
    public void CheckNextHint()
    {
        deselectAllEvent.InvokeGlobal();
        OnDeselect();

        tutorialTapFinger.SetActive(false);

        if(tutorialData.CurrentStep == TutorialData.TutorialStepName.C1L1_1)
        {
            tutorialData.CompleteTutorial(TutorialData.TutorialStepName.C1L1_1);
        }

        if (tutorialData.CurrentStep == TutorialData.TutorialStepName.C1L1_5)
        {
            tutorialData.CompleteTutorial(TutorialData.TutorialStepName.C1L1_5);
        }

        CheckHint(() =>
        {
            puzzleAlreadySolvedAudio.PlayRandomClip();
        },
        (hintNumber, blockPlacement) =>
        {
            if (numberOfHints == 0 && !IsHintUsed[hintNumber] && !infiniteHints)
            {
                FindObjectOfType<IAPUIController>().ShowHintsMenu();
                return;
            }

            // Keeps a single ShowBlockPlacement running; one stopped mid-wait never spawns its
            // block.
            StopAllCoroutines();
            StartCoroutine(ShowBlockPlacement(blockPlacement, hintNumber));
        });
    }

    public void OnDeselect()
    {
        bool confirm = animator.GetFloat("Confirm") == 1.0f;
        if (confirm)
        {
            animator.SetFloat("Confirm", -1.0f);
            animator.CrossFadeInFixedTime("Confirm", 0.5f, 1, animator.GetCurrentAnimatorStateInfo(1).length);
        }
    }

    /// <summary>
    /// Shows the panel, waits one second and then until every block is stable, charges the hint,
    /// and replaces any earlier hint block with the new placement.
    /// </summary>
    IEnumerator ShowBlockPlacement(BlockPlacement blockPlacement, int hintNumber)
    {
        // HideHints restores "Block" and order 9.
        playerUICanvas.sortingLayerName = "UI";
        playerUICanvas.sortingOrder = 14;

        deselectAllEvent.InvokeGlobal();

        animator.SetBool("Show", true);
        UpdateHintsDisplay(0);
        yield return new WaitForSeconds(1.0f);

        while(BlockController.AllBlocksStable == false)
        {
            yield return null;
        }

        UseHint(hintNumber);

        if(currentHintBlock != null)
        {
            Destroy(currentHintBlock.gameObject);
        }

        // blockButtonOrder must be within blockPrefabs' range.
        var hintBlock = Instantiate(blockPrefabs[blockPlacement.blockButtonOrder], blockPlacement.position, blockPlacement.rotation);
        currentHintBlock = hintBlock.GetComponent<BlockController>();
        currentHintBlock.SetAsHint();

        if(currentHintBlock.MirrorTransform != null)
        {
            var transform = currentHintBlock.MirrorTransform.transform;
            transform.position = blockPlacement.mirrorPosition;
            transform.rotation = blockPlacement.mirrorRotation;
        }

        yield return new WaitForSeconds(0.5f);

        if(tutorialData.CurrentStep == TutorialData.TutorialStepName.C1L1_2)
        {
            tutorialData.CompleteTutorial(TutorialData.TutorialStepName.C1L1_2);
        }
        else if(tutorialData.CurrentStep == TutorialData.TutorialStepName.C1L1_6)
        {
            tutorialData.CompleteTutorial(TutorialData.TutorialStepName.C1L1_6);
        }
    }

    public void HideHints()
    {
        // Hiding is refused during tutorial steps C1L1_2 and C1L1_6, which ShowBlockPlacement
        // completes only after spawning, and while the object is inactive.
        if(tutorialData.CurrentStep == TutorialData.TutorialStepName.C1L1_2 || tutorialData.CurrentStep == TutorialData.TutorialStepName.C1L1_6 || !gameObject.activeSelf)
        {
            return;
        }

        if (animator != null)
        {
            bool isShowing = animator.GetBool("Show");
            if(isShowing)
            {
                playerUICanvas.sortingLayerName = "Block";
                playerUICanvas.sortingOrder = 9;

                // Cancels a ShowBlockPlacement that has not spawned yet.
                StopAllCoroutines();

                animator.SetBool("Show", false);
                UpdateHintsDisplay(0);

                if(currentHintBlock != null)
                {
                    currentHintBlock.HintBlockFadeOut();
                }
            }
        }
    }


    /// <summary>
    /// The early return means each placement is charged at most once per scene.
    /// </summary>
    public void UseHint(int hintNumber)
    {
        if(IsHintUsed[hintNumber])
        {
            return;
        }

        hintsUsedAnalytics.Increment();

        IsHintUsed[hintNumber] = true;
        animator.SetBool("CardShow", true);
        UpdateHintsDisplay(0);

        numberOfHints--;
        numberOfHintsForDisplay = numberOfHints;

        // During the tutorial the spend stays in memory only and the saved total is unchanged.
        if(!tutorialData.InTutorial())
        {
            GameSaveManager.Instance.SetInt(AvailableHintPrefsKey, numberOfHints);
        }

        UpdateHintsDisplay(0);
        // This field becomes null in infinite mode, which suppresses the TextFall trigger.
        if(availableHintsTextFall != null)
        {
            animator.SetTrigger("TextFall");
        }

        audioPlayer.PlayLocalAudio(useHintAudio);

    }

    /// <summary>
    /// Adds amount to the real count but renders only from numberOfHintsForDisplay. Card button i
    /// (from 1) is shown when the display count is above i, or at least i while CardShow is set.
    /// For example, with a display count of 2, button 2 is hidden unless CardShow is true.
    /// </summary>
    public void UpdateHintsDisplay(int amount)
    {
        numberOfHints += amount;

        var colors = hintButtons[0].colors;

        if (numberOfHintsForDisplay > 0 || infiniteHints)
        {
            colors.normalColor = Color.white;
        }
        else
        {
            colors.normalColor = Color.gray;
        }

        hintButtons[0].colors = colors;

        bool confirm = animator.GetBool("CardShow");

        for(int i = 1; i < hintButtons.Length; ++i)
        {
            if(!confirm && (numberOfHintsForDisplay > i || infiniteHints) || confirm && (numberOfHintsForDisplay >= i || infiniteHints))
            {
                hintButtons[i].gameObject.SetActive(true);
            }
            else
            {
                hintButtons[i].gameObject.SetActive(false);
            }
        }

        // Both text fields are nulled together in infinite mode, so checking one covers both.
        if (availableHintsText != null)
        {
            availableHintsText.text = numberOfHintsForDisplay.ToString();
            // Shows the count plus one, which after UseHint is the value before the spend.
            availableHintsTextFall.text = (numberOfHintsForDisplay+1).ToString();
        }
    }

    /// <summary>
    /// Moves the display count up by one per call toward numberOfHints; if it is already higher, it
    /// only refreshes.
    /// </summary>
    public void UpdateNumberOfHintsForDisplay()
    {
        if (numberOfHintsForDisplay == numberOfHints)
        {
            return;
        }

        if (numberOfHintsForDisplay < numberOfHints)
        {
            numberOfHintsForDisplay++;
        }

        UpdateHintsDisplay(0);
    }

    /// <summary>
    /// Nulling the text fields after writing "∞" keeps later UpdateHintsDisplay calls from
    /// overwriting the symbol.
    /// </summary>
    public void UpdateInfiniteHintsDisplay()
    {
        infiniteHints = true;
        UpdateHintsDisplay(0);

        availableHintsText.text = "∞";
        availableHintsText = null;
        availableHintsTextFall = null;
    }

    /// <summary>
    /// Sets CardShow when the first unmatched placement was already paid for, and clears it when
    /// the puzzle is solved or that hint is unused.
    /// </summary>
    public void CheckHintStatus()
    {
        CheckHint(() =>
        {
            animator.SetBool("CardShow", false);
            UpdateHintsDisplay(0);

        },
        (hintNumber, blockPlacement) =>
        {
            if (tutorialData.CurrentStep == TutorialData.TutorialStepName.C1L1_4 && hintNumber == 1)
            {
                deselectAllEvent.InvokeGlobal();

                tutorialData.CompleteTutorialUpTo(TutorialData.TutorialStepName.C1L1_4);
            }

            if (IsHintUsed[hintNumber])
            {
                animator.SetBool("CardShow", true);
                UpdateHintsDisplay(0);
            }
            else
            {
                animator.SetBool("CardShow", false);
                UpdateHintsDisplay(0);
            }

        });
    }

    /// <summary>
    /// At step 10 it grants two hints once; on the first hint ever it also shows a purchase popup
    /// for 5 and resets the display count to 0. Steps 10 and 14 play TutorialShow with the tap
    /// finger, fetching the animator because this can run before Start.
    /// </summary>
    public void OnTutorialStepChange(int step)
    {
        if (!gameObject.activeSelf)
            return;

        if (step == 10)
        {
            if (PlayerPrefs.GetInt(FirstHintPrefsKey, 0) == 0)
            {
                FindObjectOfType<IAPUIController>().ShowHintsPurchased(5);
                PlayerPrefs.SetInt(FirstHintPrefsKey, 1);
                numberOfHintsForDisplay = 0;
            }
            else if (!tutorialHintAdded)
            {
                numberOfHintsForDisplay += 2;
            }

            if (!tutorialHintAdded)
            {
                UpdateHintsDisplay(2);
                tutorialHintAdded = true;
            }
        }

        if (step == 10 || step == 14)
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }

            animator.SetTrigger("TutorialShow");
            tutorialTapFinger.SetActive(true);
        }
    }

    /// <summary>
    /// Placements are tested in list order. One counts as matched when a non-hint block from the
    /// same prefab is within the position threshold, using the mirror position when y is below 0,
    /// and within the rotation threshold unless its collider is a BoxCollider2D. The first miss
    /// goes to incorrectCallback. A y of exactly 0 never matches.
    /// </summary>
    public void CheckHint(Action correctCallback, Action<int, BlockPlacement> incorrectCallback)
    {
        if(blockPrefabs == null || currentHintData.blockPlacements == null)
        {
            return;
        }

        for (int hintNumber = 0; hintNumber < currentHintData.blockPlacements.Count; ++hintNumber)
        {
            BlockPlacement blockPlacement = currentHintData.blockPlacements[hintNumber];

            bool foundBlock = false;
            for (int j = 0; j < BlockController.AllBlockControllers.Count; ++j)
            {
                BlockController existingBlock = BlockController.AllBlockControllers[j];

                if (existingBlock == null)
                {
                    continue;
                }

                if (!existingBlock.IsHint()) // Don't count hint blocks
                {
                    if (existingBlock.PrefabConnection.Prefab == blockPrefabs[blockPlacement.blockButtonOrder])
                    {
                        if (
                            (blockPlacement.position.y > 0 && existingBlock.IsPositionWithinErrorThreshold(blockPlacement.position)) ||
                            (blockPlacement.position.y < 0 && existingBlock.IsPositionWithinErrorThreshold(blockPlacement.position, blockPlacement.mirrorPosition))
                        )
                        {
                            if (existingBlock.BlockRenderer.GetComponent<Collider2D>() is BoxCollider2D || existingBlock.IsRotationWithinErrorThreshold(blockPlacement.rotation))
                            {
                                foundBlock = true;
                                break;
                            }
                        }
                    }
                }
            }

            if (!foundBlock)
            {
                if (incorrectCallback != null)
                {
                    incorrectCallback(hintNumber, blockPlacement);
                }

                // An unmatched placement stops the scan, so correctCallback and the tutorial
                // completion run only when every placement is matched.
                return;
            }
        }

        if(correctCallback != null)
        {
            correctCallback();
        }

        if(tutorialData.CurrentStep == TutorialData.TutorialStepName.C1L1_4 || tutorialData.CurrentStep == TutorialData.TutorialStepName.C1L1_8)
        {
            tutorialData.CompleteTutorialUpTo(TutorialData.TutorialStepName.C1L1_8);
        }
    }

    public void OnShowHint(BaseEventData eventData)
    {
        CursorController.UsingController = false;

        if (animator.GetBool("Show"))
        {
            HideHints();
        }
        else
        {
            ShowConfirm();
        }
    }

    public void OnConfirmButton(BaseEventData eventData)
    {
        if (animator.GetBool("Show"))
        {
            HideHints();
            // After hiding, moves controller selection to the next available block button.
            EventSystem.current.SetSelectedGameObject(BlockButtonController.GetNextAvailableBlockButton().gameObject);
        }
        else
        {
            CursorController.UsingController = false;
            CheckNextHint();
        }
    }

    public void OnDismissButton(BaseEventData eventData)
    {
        if (animator.GetBool("Show"))
        {
            HideHints();
        }
        else
        {
            OnDeselect();
        }

        EventSystem.current.SetSelectedGameObject(BlockButtonController.GetNextAvailableBlockButton().gameObject);
    }
}
