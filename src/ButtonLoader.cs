/*
 * Drives one hub level button: from its chapter and position it works out an absolute level index
 * and, when Start runs, compares that index with a cached unlocked level to show the button as
 * locked, next-to-unlock or playable. Selecting the button loads that level's scene, or opens the
 * purchase menu if the chapter is not bought. While the animator's "Showing" flag is on, Update
 * puts the parent back at its rest position every frame, then adds a fading Perlin shake and a
 * sine bob. The static lastLevelPlayed is shared by every instance, so a button entering the hub
 * can replay the level-finished animation. The chapter's last button can also run the
 * chapter-unlock sequence, which reinitializes all siblings and moves the hub to the next chapter.
 */
using System.Collections;
using Zenrovan;
using Zenrovan.AnalyticData;
using Zenrovan.Audio;
using Zenrovan.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonLoader : MonoBehaviour
{
    public HubController hubController;
    public HubSwipeControls hubSwipeControls;
    public int chapterNumber;
    public int number;

    public LevelLoader levelLoader;

    public Animator currentGlow;

    public Transform stone;

    public ParticleSystem selectEffect;
    /// <summary>
    /// Filled from the grandparent with inactive children included, so it also holds this button;
    /// Select deselects all of them and AnimateUnlockChapter reinitializes all of them.
    /// </summary>
    private ButtonLoader[] siblingButtons;
    private Animator animator;
    private Button button;
    private bool nextAnimationPlayed;
    /// <summary>
    /// True unless the hub was entered from the menu; gates the chapter-end sequence and the rating
    /// flags.
    /// </summary>
    private bool lastLevelCompleted;
    private Vector3 originalPosition;
    private bool shaking;
    private float shakeStartTime;
    private float randomOffset;
    private Coroutine flyout, flyin;
    private const float shakeDuration = 0.5f;
    private const float shakeAmount = 0.2f;
    private const float perlinSampleScale = 20.0f;

    private const float levitateAmount = 0.03f;
    private const float levitateSpeedScale = 2f;

    /// <summary>
    /// -1 means no pending level; Select sets it and PlayLatestLevelFinishedAnimation clears it
    /// after one second.
    /// </summary>
    private static int lastLevelPlayed = -1;
    public static int LastLevelPlayed
    {
        get
        {
            return lastLevelPlayed;
        }
    }

    public AudioClip chapterCompleteAudio;
    /// <summary>
    /// Absolute level index is chapterNumber * 8 + number, so chapter 2 button 3 is level 19.
    /// </summary>
    public const int levelsPerChapter = 8;
    public const int prologueLevels = 8;

    public GameObject iapLock;
    public GameObject highlight;
    public GameObject levelLock;
    public Animator levelLockAnimator;

    public CustomAnalytics fullGameUnlockFromEnd;
    public CustomAnalytics fullGameUnlockFromHub;

    public GlobalEvent blockButtonEvent;
    public GlobalEvent unblockButtonEvent;

    /// <summary>
    /// Both fields are static and shared by every button; Awake clears loaded, so the first
    /// Initialize after the hub loads reads LevelUnlocker once and the other buttons reuse that
    /// value.
    /// </summary>
    static bool loaded;
    static int unlockedLevel;

    private void Awake()
    {
        loaded = false;
    }

    // Use this for initialization
    void Start()
    {
        // A random phase keeps the buttons from bobbing in step.
        randomOffset = Random.value * Mathf.PI;
        // Motion is applied to the parent, so the parent's rest position is the one stored.
        originalPosition = transform.parent.localPosition;
        animator = GetComponent<Animator>();
        button = GetComponent<Button>();
        siblingButtons = transform.parent.parent.GetComponentsInChildren<ButtonLoader>(true);
        Initialize();
    }

    private void Initialize()
    {
        if (!loaded)
        {
            unlockedLevel = LevelUnlocker.GetUnlockedLevel();
            loaded = true;
        }

        lastLevelCompleted = !HubNextLevel.enterHubFromMenu;
        currentGlow.SetBool("Glow", false);
        SetUpLevelButton(unlockedLevel);
    }

    private void Update()
    {
        if (animator.GetBool("Showing"))
        {
            // The position is reset every frame so that the Translate below moves from the rest
            // point and does not pile up over frames.
            transform.parent.localPosition = originalPosition;
            if (shaking)
            {
                var elapsedTime = Time.time - shakeStartTime;
                if (elapsedTime < shakeDuration)
                {
                    // PerlinNoise minus 0.5 times 0.2 gives an offset of about ±0.1, and the Lerp
                    // pulls it toward rest with t = elapsed / 0.5; at 0.25 s only half the offset
                    // remains, and at 0.5 s the shake is gone.
                    var shakeX = Mathf.Lerp(originalPosition.x + (Mathf.PerlinNoise(Time.time * perlinSampleScale, 0) - 0.5f) * shakeAmount, originalPosition.x, elapsedTime / shakeDuration);
                    var shakeY = Mathf.Lerp(originalPosition.y + (Mathf.PerlinNoise(0, Time.time * perlinSampleScale) - 0.5f) * shakeAmount, originalPosition.y, elapsedTime / shakeDuration);
                    var shakeZ = Mathf.Lerp(originalPosition.z + (Mathf.PerlinNoise(Time.time * perlinSampleScale, Time.time * perlinSampleScale) - 0.5f) * shakeAmount, originalPosition.z, elapsedTime / shakeDuration);
                    transform.parent.localPosition = new Vector3(shakeX, shakeY, shakeZ);
                }
            }
            // Bobs ±0.03 on local Y at 2 radians per second.
            transform.parent.Translate(new Vector3(0f, Mathf.Sin(Time.time * levitateSpeedScale + randomOffset) * levitateAmount), Space.Self);
        }
    }

    public void Shake()
    {
        CursorController.Controller.Vibrate(0.5f);
        shaking = true;
        shakeStartTime = Time.time;
    }

    public void Select()
    {
        // Unbought chapter: the analytics flags record that the purchase prompt came from the hub,
        // and no level loads.
        if (!IsChapterPurchased(chapterNumber))
        {
            fullGameUnlockFromHub.Set(true);
            fullGameUnlockFromEnd.Set(false);
            ShowIAPMenu();
            return;
        }

        foreach (var siblingButton in siblingButtons)
        {
            siblingButton.Deselect();
        }

        AnimateSelect();
        // Stored so that the next hub visit can find which button to animate.
        lastLevelPlayed = chapterNumber * levelsPerChapter + number;
        NotificationManager.mLog("Select:chapterNumber=" + chapterNumber + ",number=" + number);
        currentGlow.SetBool("Glow", false);
        
        // Scene name is built as "C" + chapter + "Level" + number, for example C2Level3.
        levelLoader.LoadLevel("C" + chapterNumber + "Level" + number);
        NotificationManager.loadAd(AD_TYPE.INTERSTITIAL);
    }

    public void Deselect()
    {
        animator.SetBool("Selected", false);
    }

    public void AnimateSelect()
    {
        animator.SetBool("Selected", true);
    }

    public bool IsSelected()
    {
        return animator.GetBool("Selected");
    }

    public void OnLeftStick(Vector2 leftStickVector)
    {
        // Vector2.Angle is unsigned (0–180), so stick directions with negative x use 360 minus the
        // angle, which maps the left half to sectors 4–7. Button n matches sector n-1: stick right
        // (1,0) gives 90/45 = 2, which is button 3; stick left gives 270/45 = 6, which is button
        // 7. Button 9 matches any direction. The else branch clears the highlight only when both
        // axes are nonzero.
        var angle = Vector2.Angle(Vector2.up, leftStickVector);
        if ((leftStickVector.x >= 0 && (int)(angle / 45) == number - 1) || leftStickVector.x < 0 && (int)((360 - angle) / 45f) == number - 1 || number == 9)
        {
            highlight.SetActive(true);
            if (EventSystem.current.currentSelectedGameObject != gameObject)
            {
                // only play high light tween if this is selectable.
                animator.SetTrigger("Highlighted");
                // Focus moves to this button only when the hub's current chapter equals
                // chapterNumber - 1.
                if (hubController.CurrentChapter == chapterNumber - 1)
                {
                    EventSystem.current.SetSelectedGameObject(gameObject);
                }
            }
            animator.SetBool("HighlightOff", false);
        }
        else if (leftStickVector.x != 0 && leftStickVector.y != 0)
        {
            highlight.SetActive(false);
            animator.SetBool("HighlightOff", true);
        }
    }

    /// <summary>
    /// Takes a zero-based index and matches it against number - 1; any other index clears the
    /// highlight.
    /// </summary>
    public void OnLeftStick(int levelIndex)
    {
        if (levelIndex == number - 1)
        {
            highlight.SetActive(true);
            if (EventSystem.current.currentSelectedGameObject != gameObject)
            {
                // only play high light tween if this is selectable.
                animator.SetTrigger("Highlighted");
                if (hubController.CurrentChapter == chapterNumber - 1)
                {
                    EventSystem.current.SetSelectedGameObject(gameObject);
                }
            }
            animator.SetBool("HighlightOff", false);
        }
        else
        {
            highlight.SetActive(false);
            animator.SetBool("HighlightOff", true);
        }
    }

    public void OnPointerEnter()
    {
        animator.SetBool("HighlightOff", false);
    }

    public void OnPointerExit()
    {
        animator.SetBool("HighlightOff", true);
    }

    /// <summary>
    /// Returns true only when a highlighted, interactable button in the shown chapter was selected
    /// and its chapter is bought. A highlighted but locked button instead sends a synthetic click
    /// to its lock object.
    /// </summary>
    public bool SelectButton()
    {
        if (highlight.activeSelf && button.interactable && hubController.CurrentChapter + 1 == chapterNumber)
        {
            Select();
            return IsChapterPurchased(chapterNumber);
        }
        else if (highlight.activeSelf && hubController.CurrentChapter + 1 == chapterNumber)
        {
            var pointerData = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(levelLock, pointerData, ExecuteEvents.pointerClickHandler);
        }

        return false;
    }

    public void AnimateFlyout()
    {
        flyout = StartCoroutine(DelayAnimateFlyout());
    }

    IEnumerator DelayAnimateFlyout()
    {
        // Staggered by button number: button 3 waits 0.5 + 0.3 = 0.8 s.
        yield return new WaitForSeconds(0.5f + 0.1f * number);
        animator.SetBool("Showing", true);
    }

    public void AnimateFlyin()
    {
        // Pending coroutines are stopped so that a late flyout cannot show the button again after
        // a flyin.
        if (flyout != null)
            StopCoroutine(flyout);
        if (flyin != null)
            StopCoroutine(flyin);
        flyin = StartCoroutine(DelayAnimateFlyin());
    }

    IEnumerator DelayAnimateFlyin()
    {
        yield return new WaitForSeconds(0.1f * number);
        animator.SetBool("Showing", false);
    }

    IEnumerator Destroy(GameObject obj, float time)
    {
        NotificationManager.mLog("ButtonLoader-Destroy");
        yield return new WaitForSeconds(time);
        // Unity objects evaluate to false once destroyed, so an object that is already gone is
        // skipped.
        if (obj)
            Destroy(obj);
    }

    /// <summary>
    /// With unlockedLevel 10: index 11 plays the next-level unlock, 12 and above are locked, and 10
    /// and below are playable. Index 1 is never shown locked.
    /// </summary>
    void SetUpLevelButton(int unlockedLevel)
    {
        var adjustedLevelNumber = chapterNumber * levelsPerChapter + number;

        if (lastLevelPlayed == adjustedLevelNumber)
        {
            button.interactable = true;
            StartCoroutine(PlayLatestLevelFinishedAnimation(adjustedLevelNumber, unlockedLevel));
        }

        if (adjustedLevelNumber == unlockedLevel + 1)
        {
            StartCoroutine(PlayNextLevelAnimation());
        }
        else if (adjustedLevelNumber > unlockedLevel && adjustedLevelNumber != 1)
        {
            button.interactable = false;
            levelLock.SetActive(true);
            levelLockAnimator.SetBool("Unlock", false);
        }
        else
        {
            levelLock.SetActive(false);
            button.interactable = false;
            button.interactable = true;
            currentGlow.SetBool("Glow", false);
        }
    }

    IEnumerator PlayLatestLevelFinishedAnimation(int adjustedLevelNumber, int unlockedLevel)
    {
        NotificationManager.mLog("PlayLatestLevelFinishedAnimation");
        yield return new WaitForSeconds(1f);

        // Cleared so that later Initialize calls, such as those from AnimateUnlockChapter, do not
        // replay this animation.
        lastLevelPlayed = -1;
        // end chapter animation
        if (number == levelsPerChapter && chapterNumber != 9 && adjustedLevelNumber == unlockedLevel)
        {
            if (lastLevelCompleted)
            {

                StartCoroutine(AnimateUnlockChapter());
            }
        }
    }

    IEnumerator PlayNextLevelAnimation()
    {
        NotificationManager.mLog("PlayNextLevelAnimation");
        // On the first run the button stays disabled until it has flown out, plus 0.5 s for the
        // lock to open and 1 s more.
        if (!nextAnimationPlayed)
        {
            button.interactable = false;
        }

        while (!animator.GetBool("Showing"))
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        levelLockAnimator.SetBool("Unlock", true);
        if (!nextAnimationPlayed)
        {
            yield return new WaitForSeconds(1f);
        }
        button.interactable = true;
        nextAnimationPlayed = true;
        currentGlow.SetBool("Glow", true);
    }

    IEnumerator AnimateUnlockChapter(float initialWaitTime = 1f)
    {
        NotificationManager.mLog("AnimateUnlockChapter");

        // Input is blocked for the whole sequence by the global block and unblock events.
        blockButtonEvent.InvokeGlobal();

        // The chapter is captured here so the code can tell later whether the user swiped to
        // another chapter during the waits.
        var currentChapter = hubController.CurrentChapter;

        yield return new WaitForSeconds(initialWaitTime);

        for (var i = siblingButtons.Length - 1; i >= 0; i--)
        {
            siblingButtons[i].transform.GetChild(0).GetComponentInChildren<Animator>().SetBool("Glow", true);
        }

        GetComponent<AudioPlayer>().PlayLocalAudio(chapterCompleteAudio);

        yield return new WaitForSeconds(0.5f);

        // Glow turns off from the last sibling down to index 1 at 0.1 s steps; index 0 is left
        // glowing.
        for (var i = siblingButtons.Length - 1; i > 0; i--)
        {
            siblingButtons[i].transform.GetChild(0).GetComponentInChildren<Animator>().SetBool("Glow", false);
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.5f);

        // assume can only progress to next chapter
        for (var i = 0; i < siblingButtons.Length; i++)
        {
            // Reruns setup for every sibling using the cached static unlockedLevel, with
            // lastLevelPlayed now back at -1.
            siblingButtons[i].Initialize();
        }

        // Advances only when progress is past the end of the shown chapter and the user has not
        // changed chapter; with CurrentChapter 1 this needs more than 16 unlocked levels.
        if (unlockedLevel > ((hubController.CurrentChapter + 1) * levelsPerChapter) && (hubController.CurrentChapter == currentChapter))
        {
            hubSwipeControls.StartChapter = hubController.CurrentChapter;
            hubController.CurrentChapter++;
            hubController.ChangeChapter();
            StartCoroutine(hubSwipeControls.LoadBackground());
        }

        yield return new WaitForSeconds(3f);
        unblockButtonEvent.InvokeGlobal();

        if (number == levelsPerChapter && lastLevelCompleted)
        {
            // The keys are only set to 1 when they are still 0, so each is written once.
            if (chapterNumber == 3 && PlayerPrefs.GetInt("AppRatedEnd3", 0) == 0)
            {
                PlayerPrefs.SetInt("AppRatedEnd3", 1);
            }
            else if (chapterNumber == 6 && PlayerPrefs.GetInt("AppRatedEnd6", 0) == 0)
            {
                PlayerPrefs.SetInt("AppRatedEnd6", 1);
            }
        }

        var chapterToUnlock = chapterNumber + 1;
        // If the next chapter is not bought, input is blocked for 2.5 s before the purchase menu
        // opens, and the analytics flags mark the prompt as coming from a chapter end.
        if (!IsChapterPurchased(chapterToUnlock))
        {
            fullGameUnlockFromHub.Set(false);
            fullGameUnlockFromEnd.Set(true);

            blockButtonEvent.InvokeGlobal();
            yield return new WaitForSeconds(2.5f);
            ShowIAPMenu();
            unblockButtonEvent.InvokeGlobal();
        }
    }

    private bool IsChapterPurchased(int chapterNumber)
    {
        // Default purchased level is 24 (three chapters). Chapter c needs (c + 1) * 8, so chapter
        // 2 needs 24 and counts as bought by default, while chapter 3 needs 32 and does not.
        var purchasedLevel = Singleton<GameSaveManager>.Instance.GetInt("PurchasedLevel", 8 * 3);
        return chapterNumber * levelsPerChapter + levelsPerChapter <= purchasedLevel;
    }

    private void ShowIAPMenu()
    {
        FindObjectOfType<IAPUIController>().ShowMenu(OnPurchaseComplete);
    }

    private void OnPurchaseComplete()
    {
    }


    public IEnumerator ShowInterstitialAd()
    {
        // Waits ten seconds before asking for the next interstitial ad to load.
        yield return new WaitForSeconds(10f);
        NotificationManager.loadAd(AD_TYPE.INTERSTITIAL);
    }
}
