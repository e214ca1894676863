/*
 * Drives the in-app purchase screens: it decides when the store entry button is visible, builds
 * the chapter-unlock and hint-pack menus from prefabs, and offers a rewarded ad limited to
 * AdsPerDay per calendar day. Each store button it builds gets a product ID and is wired back to
 * OnPurchaseComplete, OnPurchaseFailed and ShowNetworkError. Those handlers fill one shared
 * message box with either an error or a success image and text. Closing that box through
 * OnShowHintsPurchasedComplete reads the shown sprite back into a hint count, deals that many hint
 * cards outside the Hub scene and refreshes the entry button. The ad counter and its date are kept
 * in GameSaveManager, so the daily limit survives restarts.
 */
using TMPro;
using Zenrovan;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Zenrovan.Audio;
using UnityEngine.Advertisements;
using Zenrovan.AnalyticData;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Selectable = UnityEngine.UI.Selectable;

public class IAPUIController : MonoBehaviour
{
    private const string RewardedVideoZoneID = "rewardedVideo";
    /// <summary>
    /// Maximum rewarded ads per day; only LoadHintsMenu resets the counter, and only when the saved
    /// date differs from today.
    /// </summary>
    private const int AdsPerDay = 2;
    private const string LastAdsDatePrefsKey = "LastAdsDate";
    private const string AdsWatchedPrefsKey = "AdsWatched";
    /// <summary>
    /// Dates are compared as text in this format, so the daily limit rolls over when the local
    /// calendar day changes, not 24 hours after the last ad.
    /// </summary>
    private const string DateTimeFormat = "dd/MM/yyyy";
    [SerializeField] private GameObject iapButton;
    [SerializeField] private GameObject iapButtonNoEntry;
    [SerializeField] private GameObject rewardedVideoButtonPrefab;
    [SerializeField] private GameObject buttonPrefab;
    [SerializeField] private GameObject hintsPrefab;
    [SerializeField] private Transform chapterUnlockButtonParent;
    [SerializeField] private Transform hintsButtonParent;
    [SerializeField] private Transform adsButtonParent;
    [SerializeField] private GameObject chapterUnlockMenu;
    [SerializeField] private GameObject hintsMenu;
    [SerializeField] private CustomAnalytics videoWatchedAnalytics;
    [SerializeField] private AnalyticsManager fullGameUnlocked;
    [SerializeField] private CustomAnalytics numberOfHintsPurchased;
    [SerializeField] private GameObject messageBox;
    [SerializeField] private TextMeshProUGUI messageText;
    [SerializeField] private Image messageImage;
    [SerializeField] private Sprite chapterUnlockImage;
    [SerializeField] private Sprite hintImage1;
    [SerializeField] private Sprite hintImage5;
    [SerializeField] private Sprite hintImage12;
    [SerializeField] private Sprite hintImage25;
    [SerializeField] private Sprite hintImageInfinite;
    [SerializeField] private Button rewardedAdsButton;
    [SerializeField] private GameObject playIcon;
    [SerializeField] private GameObject waitIcon;
    [SerializeField] private Text timerText;
    [SerializeField] private GameObject adsGlow;
    [SerializeField] private GameObject messageboxGlow;
    [SerializeField] private GameObject errorCloseButton;
    [SerializeField] private GameObject confirmCloseButton;
    [SerializeField] private GameObject hintCard;
    [SerializeField] private AudioPlayer audioPlayer;
    [SerializeField] private AudioClip purchaseSuccessfulAudio;
    [SerializeField] private GameObject cardDealSound;
    [SerializeField] private BackButtonEventHandler backButtonEventHandler;
    [SerializeField] private AudioClip enabledButtonAudio;
    [SerializeField] private AudioClip disabledButtonAudio;
    /// <summary>
    /// Ads watched on the date held in lastTimeWatchedAds; loaded in Start and saved again by
    /// ShowRewardedAds.
    /// </summary>
    private int adsWatched = 0;
    private string lastTimeWatchedAds;
    private GameObject previousFocusedObject;

    private const string HintsPurchasedStringID = "IAP_PURCHASE_HINT";
    private const string UnlockFullGamePurchasedStringID = "IAP_UNLOCK_SUCCESSFUL";
    /// <summary>
    /// Optional action run after any completed purchase; each ShowMenu or ShowHintsMenu call
    /// replaces it and CloseMenu clears it.
    /// </summary>
    public Action purchaseCompleteCallback;
    private Coroutine updateNetworkStatusCoroutine;
    private Coroutine timerCoroutine;
    private const string CountdownFormat = @"hh\:mm\:ss";
    private const string NetworkErrorStringID = "ERR_NETWORK";

    public void Start()
    {
        // In the Hub the entry button stays visible until InfiniteHints is nonzero and
        // PurchasedLevel is at least 80; outside the Hub it is hidden.
        if (SceneManager.GetActiveScene().name == "Hub")
        {
            if ((Singleton<GameSaveManager>.Instance.GetInt("InfiniteHints", 0) == 0) || (Singleton<GameSaveManager>.Instance.GetInt("PurchasedLevel", 0) < 80))
            {
                iapButton.SetActive(true);
            }
            else
            {
                iapButton.SetActive(false);
            }

            // Here this override sits inside the Hub branch, whereas OnShowHintsPurchasedComplete
            // applies it in every scene.
            if (NotificationManager.isXiuXian)
            {
                iapButton.SetActive(true);
            }
        }
        else
        {
            iapButton.SetActive(false);
        }
        iapButtonNoEntry.SetActive(false);
        adsWatched = Singleton<GameSaveManager>.Instance.GetInt(AdsWatchedPrefsKey, 0);
        // With no saved date, today's date is used, so the saved ad count is kept rather than
        // reset.
        lastTimeWatchedAds = Singleton<GameSaveManager>.Instance.GetString(LastAdsDatePrefsKey, DateTime.Now.ToString(DateTimeFormat));
        rewardedAdsButton.onClick.AddListener(ShowRewardedAds);

        var manager = IAPManager.Instance;
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }

    /// <summary>
    /// Refreshes the offline indicator and the button texts once, five seconds after it starts.
    /// </summary>
    private IEnumerator UpdateNetworkStatus()
    {
        // Real-time wait, so a paused timeScale does not delay the check.
        yield return new WaitForSecondsRealtime(5f);

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            iapButtonNoEntry.SetActive(true);
        }
        else
        {
            iapButtonNoEntry.SetActive(false);
        }

        // Every object under both parents is asked to refresh its text; DontRequireReceiver keeps
        // children without an UpdateText method from raising an error.
        chapterUnlockButtonParent.BroadcastMessage("UpdateText", SendMessageOptions.DontRequireReceiver);
        hintsButtonParent.BroadcastMessage("UpdateText", SendMessageOptions.DontRequireReceiver);
    }

    public void ShowMenu()
    {
        iapButtonNoEntry.SetActive(false);
        // When NotificationManager.isXiuXian is set, both purchase menus are skipped in favour of
        // JumpLeisureSubject; otherwise players below PurchasedLevel 80 see the chapter unlock
        // offer and all others see hint packs.
        if (NotificationManager.isXiuXian)
        {
            NotificationManager.JumpLeisureSubject();
        }
        else
        {
            if (Singleton<GameSaveManager>.Instance.GetInt("PurchasedLevel", 0) < 80)
            {
                ShowMenu(null);
            }
            else
            {
                ShowHintsMenu(null);
            }
        }
    }

    public void ShowMenu(Action onPurchaseCompleteCallback)
    {
        var cursor = FindObjectOfType<CursorController>();
        if (cursor != null)
        {
            cursor.EnterIAP();
        }
        // Replaces any callback left from an earlier opening; the menu is shown first and then
        // rebuilt.
        this.purchaseCompleteCallback = onPurchaseCompleteCallback;
        chapterUnlockMenu.SetActive(true);
        LoadButtons();
    }

    public void ShowHintsMenu()
    {
        ShowHintsMenu(null);
    }

    public void ShowHintsMenu(Action onPurchaseCompleteCallback)
    {
        var cursor = FindObjectOfType<CursorController>();
        if (cursor != null)
        {
            cursor.EnterIAP();
        }
        this.purchaseCompleteCallback = onPurchaseCompleteCallback;
        hintsMenu.SetActive(true);
        LoadHintsMenu();
    }

    public void CloseMenu()
    {
        // Stops the countdown started by LoadHintsMenu so it does not keep writing timerText while
        // the menu is hidden.
        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
            timerCoroutine = null;
        }
        var cursor = FindObjectOfType<CursorController>();
        if (cursor != null)
        {
            cursor.ExitIAP();
        }
        // With the callback dropped here, a purchase that completes after the menu closes runs no
        // caller action.
        purchaseCompleteCallback = null;
        chapterUnlockMenu.SetActive(false);
        hintsMenu.SetActive(false);
    }

    public void LoadHintsMenu()
    {
        // Old buttons are removed first because this method instantiates a fresh set each time it
        // runs.
        for (int i = hintsButtonParent.childCount - 1; i >= 0; i--)
        {
            Destroy(hintsButtonParent.GetChild(i).gameObject);
        }

        adsGlow.SetActive(false);
        // The daily reset happens only here, when the stored date text is not today's;
        // ShowRewardedAds itself does no reset.
        if (lastTimeWatchedAds != DateTime.Now.ToString(DateTimeFormat))
        {
            adsWatched = 0;
        }
        Selectable adsButton = null;
        // Three states: an ad is available and under the limit, which shows the play icon and
        // makes the ad button navigable; an ad is available but the limit is used up, which shows
        // a countdown to midnight; or no ad is available, which shows the wait icon.
        if (NotificationManager.isAdAvai())
        {
            if (adsWatched < AdsPerDay)
            {
                adsGlow.SetActive(true);
                playIcon.SetActive(true);
                timerText.gameObject.SetActive(false);
                waitIcon.SetActive(false);
                adsButton = rewardedAdsButton;
            }
            else
            {
                playIcon.SetActive(false);
                timerText.gameObject.SetActive(true);
                waitIcon.SetActive(false);
                // The handle is kept so CloseMenu can stop the countdown.
                timerCoroutine = StartCoroutine(TimerCountdown());
            }
        }
        else
        {
            playIcon.SetActive(false);
            timerText.gameObject.SetActive(false);
            waitIcon.SetActive(true);
        }
       

        List<Selectable> activeButtons = new List<Selectable>();
        // The order of this list is the left-to-right navigation order. Each call needs the hints
        // prefab to contain a ProductInfo button, because GetComponent is called directly on the
        // returned object.
        activeButtons.Add(CreateIAPButton("com.marker.samsara.hints5", hintsButtonParent, hintsPrefab, hintImage5).GetComponent<Selectable>());
        activeButtons.Add(CreateIAPButton("com.marker.samsara.hints12", hintsButtonParent, hintsPrefab, hintImage12).GetComponent<Selectable>());
        activeButtons.Add(CreateIAPButton("com.marker.samsara.hints25", hintsButtonParent, hintsPrefab, hintImage25).GetComponent<Selectable>());
        activeButtons.Add(CreateIAPButton("com.marker.samsara.hints_infinite_new", hintsButtonParent, hintsPrefab, hintImageInfinite).GetComponent<Selectable>());

        // Links the buttons in a ring: with four buttons, index 0 goes left to index 3 and index 3
        // goes right to index 0.
        for (int i = 0; i < activeButtons.Count; i++)
        {
            var active = activeButtons[i];
            var navigation = active.navigation;
            if (i == 0)
            {
                navigation.selectOnLeft = activeButtons[activeButtons.Count - 1];
            }
            else
            {
                navigation.selectOnLeft = activeButtons[i - 1];
            }
            if (i == activeButtons.Count - 1)
            {
                navigation.selectOnRight = activeButtons[0];
            }
            else
            {
                navigation.selectOnRight = activeButtons[i + 1];
            }
            // When the ad button is usable, up and down from any pack lead to it, and up or down
            // from the ad button returns to the first pack.
            if (adsButton != null)
            {
                navigation.selectOnDown = adsButton;
                navigation.selectOnUp = adsButton;
                if (i == 0)
                {
                    var adsButtonNavigation = adsButton.navigation;
                    adsButtonNavigation.selectOnUp = active;
                    adsButtonNavigation.selectOnDown = active;
                    // Navigation is a struct, so an edited copy only takes effect once it is
                    // assigned back.
                    adsButton.navigation = adsButtonNavigation;
                }
            }
            active.navigation = navigation;
        }
    }

    public void LoadButtons()
    {
        // Remembers which object was selected before the menu is rebuilt.
        previousFocusedObject = EventSystem.current.currentSelectedGameObject;

        for (int i = chapterUnlockButtonParent.childCount - 1; i >= 0; i--)
        {
            Destroy(chapterUnlockButtonParent.GetChild(i).gameObject);
        }

        // Only the full-unlock product is offered here; its return value is not needed because
        // this menu gets no navigation wiring.
        CreateIAPButton("com.marker.samsara.wheel1.chapter_3_4_5_6_7_8_9", chapterUnlockButtonParent, buttonPrefab);
    }

    public void ShowRewardedAds()
    {
        // The attempt is counted and saved before the ad runs, so a skipped or failed ad still
        // uses one of the AdsPerDay slots.
        if (NotificationManager.isAdAvai() && (adsWatched < AdsPerDay))
        {
            audioPlayer.PlayWorldAudio(enabledButtonAudio);
            adsWatched += 1;
            videoWatchedAnalytics.Increment(1);
            lastTimeWatchedAds = DateTime.Now.ToString(DateTimeFormat);
            Singleton<GameSaveManager>.Instance.SetInt(AdsWatchedPrefsKey, adsWatched);
            Singleton<GameSaveManager>.Instance.SetString(LastAdsDatePrefsKey, lastTimeWatchedAds);

            // The result handler is assigned before loadAd is called.
            NotificationManager.adResultAction = HandleRewardedAdsResult;
            NotificationManager.loadAd(1);
        }
        else
        {
            audioPlayer.PlayWorldAudio(disabledButtonAudio);
        }
    }

    void HandleRewardedAdsResult(ShowResult result)
    {
        // Only a finished ad grants its single hint; every result closes the menu afterwards.
        switch (result)
        {
            case ShowResult.Finished:
                HintsManager.AddHints(1);
                ShowHintsPurchased(1);
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogWarning("Video failed to show.");
                break;
        }

        CloseMenu();
    }

    /// <summary>
    /// Creates one store button from a prefab, configures it for productID and wires its events to
    /// this controller.
    /// </summary>
    private GameObject CreateIAPButton(string productID, Transform parent, GameObject prefab, Sprite itemSprite = null)
    {
        // The local transform is reset after instantiation so the button sits at the parent's
        // origin with unit scale and no rotation, whatever the prefab stored.
        var button = Instantiate(prefab, Vector3.zero, Quaternion.identity, parent);
        button.transform.localPosition = Vector3.zero;
        button.transform.localScale = Vector3.one;
        button.transform.localEulerAngles = Vector3.zero;
        // Only active IAPStoreButton components are collected. Each one receives the product ID
        // and the purchase listeners, including the non-info parts of the same prefab, but only
        // the ProductInfo part gets itemSprite.
        var iapButtons = button.GetComponentsInChildren<IAPStoreButton>(false);
        for (int i = 0; i < iapButtons.Length; i++)
        {
            var iapButton = iapButtons[i];
            iapButton.productId = productID;
            if (itemSprite != null && iapButton.itemImage != null && iapButton.buttonType == IAPStoreButton.ButtonType.ProductInfo)
            {
                iapButton.itemImage.sprite = itemSprite;
            }
            iapButton.onPurchaseComplete.AddListener(OnPurchaseComplete);
            iapButton.onPurchaseFailed.AddListener(OnPurchaseFailed);
            iapButton.onNetworkError.AddListener(ShowNetworkError);
            iapButton.UpdateText();
            var buttonScript = iapButton.GetComponent<Button>();
            if (buttonScript != null)
            {
                buttonScript.onClick.AddListener(PlayButtonClickSound);
            }
        }

        // Returns the first ProductInfo button's object for navigation setup, or null when the
        // prefab has none.
        for (int i = 0; i < iapButtons.Length; i++)
        {
            var iapButton = iapButtons[i];
            if (iapButton.buttonType == IAPStoreButton.ButtonType.ProductInfo)
            {
                return iapButton.gameObject;
            }
        }
        return null;
    }

    private void PlayButtonClickSound()
    {
        audioPlayer.PlayWorldAudio(enabledButtonAudio);
    }

    void OnPurchaseComplete(Product product)
    {
        // Both chapter product IDs lead to the same unlock message. Hint IDs record their pack
        // size in analytics, with -1 used for the unlimited pack, the same code ShowHintsPurchased
        // uses.
        if (product.definition.id == "com.marker.samsara.wheel1.chapter_3_4_5_6_7_8_9")
        {
            fullGameUnlocked.Send();
            ShowGameUnlock();
        }
        else if (product.definition.id == "com.marker.samsara.wheel1.chapter_3_4_5_6_7_8_9_unlock")
        {
            fullGameUnlocked.Send();
            ShowGameUnlock();
        }
        else if (product.definition.id == "com.marker.samsara.hints5")
        {
            numberOfHintsPurchased.Set(5);
            ShowHintsPurchased(5);
        }
        else if (product.definition.id == "com.marker.samsara.hints12")
        {
            numberOfHintsPurchased.Set(12);
            ShowHintsPurchased(12);
        }
        else if (product.definition.id == "com.marker.samsara.hints25")
        {
            numberOfHintsPurchased.Set(25);
            ShowHintsPurchased(25);
        }
        else if (product.definition.id == "com.marker.samsara.hints_infinite_new")
        {
            numberOfHintsPurchased.Set(-1);
            ShowHintsPurchased(-1);
        }

        // Runs after any product ID, including ones not matched above.
        if (purchaseCompleteCallback != null)
        {
            purchaseCompleteCallback.Invoke();
        }
    }

    void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // Error boxes hide messageImage; OnShowHintsPurchasedComplete relies on this to tell an
        // error from a success and leave the menu open.
        messageBox.SetActive(true);
        errorCloseButton.SetActive(true);
        confirmCloseButton.SetActive(false);
        messageboxGlow.SetActive(false);
        messageImage.gameObject.SetActive(false);
        // Shows a fixed literal here, unlike the localized text in ShowNetworkError.
        messageText.SetText("购买不成功");
    }

    void ShowNetworkError()
    {
        messageBox.SetActive(true);
        errorCloseButton.SetActive(true);
        confirmCloseButton.SetActive(false);
        messageboxGlow.SetActive(false);
        messageImage.gameObject.SetActive(false);
        messageText.SetText(Singleton<LocalizationManager>.Instance.GetLocalizedString(NetworkErrorStringID));
    }

    public void ShowHintsPurchased(int amount)
    {
        // If another message is already open, the success content is written after a 3 second
        // scaled-time wait instead of at once.
        if (messageBox.activeSelf)
        {
            StartCoroutine(DelayShowHintsPurchased(3f, amount));
        }
        else
        {
            messageImage.gameObject.SetActive(true);
            messageboxGlow.SetActive(true);
            errorCloseButton.SetActive(false);
            confirmCloseButton.SetActive(true);
            // Zero or negative amounts print the infinity sign in place of (X); for example, 12
            // puts "12" into the text and -1 puts "∞".
            if (amount > 0)
            {
                messageText.SetText(Singleton<LocalizationManager>.Instance.GetLocalizedString(HintsPurchasedStringID).Replace("(X)", amount.ToString()));
            }
            else
            {
                messageText.SetText(Singleton<LocalizationManager>.Instance.GetLocalizedString(HintsPurchasedStringID).Replace("(X)", "∞"));
            }
            // Amounts other than these five keep the previous sprite, and that sprite later
            // decides the card count.
            switch (amount)
            {
                case 1:
                    messageImage.sprite = hintImage1;
                    break;
                case 5:
                    messageImage.sprite = hintImage5;
                    break;
                case 12:
                    messageImage.sprite = hintImage12;
                    break;
                case 25:
                    messageImage.sprite = hintImage25;
                    break;
                case -1:
                    messageImage.sprite = hintImageInfinite;
                    break;
            }
            messageBox.SetActive(true);
            audioPlayer.PlayLocalAudio(purchaseSuccessfulAudio);
        }        
    }

    IEnumerator DelayShowHintsPurchased(float delayTime, int amount)
    {
        // Scaled-time wait: it lengthens when timeScale is slowed and never finishes while
        // timeScale is zero.
        yield return new WaitForSeconds(delayTime);
        messageImage.gameObject.SetActive(true);
        messageboxGlow.SetActive(true);
        errorCloseButton.SetActive(false);
        confirmCloseButton.SetActive(true);
        if (amount > 0)
        {
            messageText.SetText(Singleton<LocalizationManager>.Instance.GetLocalizedString(HintsPurchasedStringID).Replace("(X)", amount.ToString()));
        }
        else
        {
            messageText.SetText(Singleton<LocalizationManager>.Instance.GetLocalizedString(HintsPurchasedStringID).Replace("(X)", "∞"));
        }
        switch (amount)
        {
            case 1:
                messageImage.sprite = hintImage1;
                break;
            case 5:
                messageImage.sprite = hintImage5;
                break;
            case 12:
                messageImage.sprite = hintImage12;
                break;
            case 25:
                messageImage.sprite = hintImage25;
                break;
            case -1:
                messageImage.sprite = hintImageInfinite;
                break;
        }
        messageBox.SetActive(true);
        audioPlayer.PlayLocalAudio(purchaseSuccessfulAudio);
    }

    public void ShowGameUnlock()
    {
        // Follows the same delay rule as ShowHintsPurchased; the unlock path also closes the
        // purchase menus before showing the box.
        if (messageBox.activeSelf)
        {
            StartCoroutine(DelayShowGameUnlock(3f));
        }
        else
        {
            CloseMenu();
            messageImage.gameObject.SetActive(true);
            messageboxGlow.SetActive(true);
            errorCloseButton.SetActive(false);
            confirmCloseButton.SetActive(true);
            messageText.SetText(Singleton<LocalizationManager>.Instance.GetLocalizedString(UnlockFullGamePurchasedStringID));
            messageImage.sprite = chapterUnlockImage;
            messageBox.SetActive(true);
            audioPlayer.PlayLocalAudio(purchaseSuccessfulAudio);
        }
    }

    IEnumerator DelayShowGameUnlock(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        CloseMenu();
        messageImage.gameObject.SetActive(true);
        messageboxGlow.SetActive(true);
        errorCloseButton.SetActive(false);
        confirmCloseButton.SetActive(true);
        messageText.SetText(Singleton<LocalizationManager>.Instance.GetLocalizedString(UnlockFullGamePurchasedStringID));
        messageImage.sprite = chapterUnlockImage;
        messageBox.SetActive(true);
        audioPlayer.PlayLocalAudio(purchaseSuccessfulAudio);
    }

    public void OnShowHintsPurchasedComplete()
    {
        // After an error, focus returns to whichever menu is still open, with chapter unlock
        // checked first.
        if (errorCloseButton.activeSelf)
        {
            if (chapterUnlockMenu.activeSelf)
            {
                backButtonEventHandler.SetFocuse(chapterUnlockMenu);
            }
            else
            {
                backButtonEventHandler.SetFocuse(hintsMenu);
            }
        }
        // Success messages show messageImage and error messages hide it, so errors stop here and
        // leave the menu open.
        if (!messageImage.gameObject.activeSelf)
        {
            return;
        }
        CloseMenu();
        // The count is recovered from the sprite on display: hintImage1 gives 1 card, the infinite
        // image gives 25 cards, and the chapter unlock image matches none and gives 0.
        int count = 0;
        if (messageImage.sprite == hintImage1)
        {
            count = 1;
        }
        else if (messageImage.sprite == hintImage5)
        {
            count = 5;
        }
        else if (messageImage.sprite == hintImage12)
        {
            count = 12;
        }
        else if (messageImage.sprite == hintImage25)
        {
            count = 25;
        }
        else if (messageImage.sprite == hintImageInfinite)
        {
            count = 25;
        }
        if (count > 0)
        {
            // Cards are only dealt outside the Hub scene.
            if (SceneManager.GetActiveScene().name != "Hub")
            {
                StartCoroutine(SpawnCards(count));
            }
        }

        // Re-applies the visibility rule from Start using the currently saved values.
        if (SceneManager.GetActiveScene().name == "Hub")
        {
            if ((Singleton<GameSaveManager>.Instance.GetInt("InfiniteHints", 0) == 0) || (Singleton<GameSaveManager>.Instance.GetInt("PurchasedLevel", 0) < 80))
            {
                iapButton.SetActive(true);
            }
            else
            {
                iapButton.SetActive(false);
            }
        }
        else
        {
            iapButton.SetActive(false);
        }

        // Unlike in Start, this override applies in every scene.
        if (NotificationManager.isXiuXian)
        {
            iapButton.SetActive(true);
        }
    }

    IEnumerator SpawnCards(int numberOfCards)
    {
        // The deal sound object is active only while cards are spawned. For example, 5 cards take
        // 5 × 0.1 s plus a 0.5 s tail, about 1 s, while a single card skips the tail.
        cardDealSound.SetActive(true);
        for (int i = 0; i < numberOfCards; i++)
        {
            GameObject card = Instantiate(hintCard, transform);
            card.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }
        if (numberOfCards > 1)
        {
            yield return new WaitForSeconds(0.5f);
        }
        cardDealSound.SetActive(false);
    }

    void OnDestroy()
    {
        // Removes the listener added in Start.
        rewardedAdsButton.onClick.RemoveListener(ShowRewardedAds);
    }

    private IEnumerator TimerCountdown()
    {
        StringBuilder builder = new StringBuilder();
        while (true)
        {
            // Time left until local midnight: at 18:30:15 this is 05:29:45, shown as -05:29:45.
            TimeSpan countdown = TimeSpan.FromDays(1).Subtract(DateTime.Now.TimeOfDay);
            // One builder is reused and cleared on each tick instead of creating a new one every
            // second.
            builder.Remove(0, builder.Length);
            builder.Append("-");
            builder.AppendFormat("{0:00}",countdown.Hours);
            builder.Append(":");
            builder.AppendFormat("{0:00}",countdown.Minutes);
            builder.Append(":");
            builder.AppendFormat("{0:00}",countdown.Seconds);
            timerText.text = builder.ToString();
            // Updates once per real-time second and runs until CloseMenu stops it.
            yield return new WaitForSecondsRealtime(1);
        }
    }
}
