// Hints, the store behind the pay bridge, analytics, rating the app and local notifications.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenrovan;
using Zenrovan.AnalyticData;
using Zenrovan.SceneUtility;

namespace Game.Tests
{
    public class HintsAndStoreTests : PuzzleTest
    {
        private static string HintsShown(PuzzleLevel level)
        {
            return level.Hints.transform.Find("Count").GetComponent<TextMeshProUGUI>().text;
        }

        [Fact]
        public void E1_Hints()
        {
            PuzzleLevel level = Load(2);
            StandIn.Frame();
            Assert.Equal("3", HintsShown(level));
            level.PressButton();
            level.DragTo(PuzzleLevel.Slots[0]);
            level.Release();

            level.Hints.CheckNextHint();
            StandIn.Run(2f);
            BlockController ghost = BlockController.AllBlockControllers.Last();
            Assert.True(ghost.IsHint() && ghost.transform.Find("HintSprite").gameObject.activeSelf);
            Assert.True(PuzzleLevel.Slots[1] == ghost.transform.position && new Vector3(3, -1.13f, 0) == ghost.MirrorTransform.transform.position);
            Assert.Equal((2, "2"), (PlayerPrefs.GetInt("AvailableHints"), HintsShown(level)));
            Assert.Equal(1, level.Analytics.GetData<int>("HintsUsed"));

            level.Hints.HideHints();
            Assert.False(ghost.GetComponent<Animator>().GetBool("HintBlockFadeIn"));
        }

        [Fact]
        public void E1_NoHintsLeftOpensTheStoreUnlessInfinite()
        {
            GameSaveManager.Instance.SetInt("AvailableHints", 0);
            PuzzleLevel level = Load(1);
            StandIn.Frame();
            level.Hints.CheckNextHint();
            StandIn.Run(2f);
            Assert.True(level.Store.transform.Find("hintsMenu").gameObject.activeSelf);
            Assert.Empty(BlockController.AllBlockControllers);

            level.Store.CloseMenu();
            HintsManager.SetInfiniteHints();
            Assert.Equal((1, "∞"), (PlayerPrefs.GetInt("InfiniteHints"), level.Hints.transform.Find("Count").GetComponent<TextMeshProUGUI>().text));
            level.Hints.CheckNextHint();
            StandIn.Run(2f);
            Assert.True(PuzzleLevel.Slots[0] == BlockController.AllBlockControllers.Single(b => b.IsHint()).transform.position);
        }

        [Fact]
        public void E1_ASceneWithoutHintDataChecksNothing()
        {
            Button hint = new GameObject("Hint").AddComponent<Button>();
            Spawn<HintsManager>(h =>
            {
                h.gameObject.AddComponent<Animator>();
                h.blockButtonPlaceholders = new GameObject[0];
                Set(h, "hintButtons", new[] { hint });
                Set(h, "tutorialData", ScriptableObject.CreateInstance<TutorialData>());
            });
            StandIn.Frame();
            HintsManager.UpdateHintsStatus();
            Assert.False(hint.interactable);
        }

        private static void Click(GameObject target)
        {
            ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        [Fact]
        public void E2_Store()
        {
            PuzzleLevel level = Load(1);
            new GameObject("NotificationManager").AddComponent<NotificationManager>();
            Transform store = level.Store.transform;
            level.Store.ShowHintsMenu();
            StandIn.Frame();
            Assert.True(store.Find("hintsMenu").gameObject.activeSelf && store.Find("waitIcon").gameObject.activeSelf);
            IAPStoreButton[] offers = store.Find("hintsMenu/Offers").GetComponentsInChildren<IAPStoreButton>()
                .Where(b => b.buttonType == IAPStoreButton.ButtonType.Purchase).ToArray();
            Assert.Equal(new[] { IAPManager.Hints5ProductID, IAPManager.Hints12ProductID, IAPManager.Hints25ProductID, IAPManager.HintsInfiniteProductID },
                offers.Select(o => o.productId));
            Assert.Same(offers.Last().GetComponent<Button>(), offers[0].GetComponent<Button>().navigation.selectOnLeft);
            Assert.Equal("未开放", offers[0].priceText.text);

            // Buying goes to the pay bridge, which answers nothing: no hints, nothing unlocked
            Click(offers[0].gameObject);
            NotificationManager.isPayAvail = true;
            Click(offers[0].gameObject);
            Assert.Contains(StandIn.AndroidCalls, c => c.method == "pay" && (int)c.args[0] == 7);
            Assert.False(PlayerPrefs.HasKey("AvailableHints") || PlayerPrefs.HasKey("PurchasedLevel"));
            NotificationManager.isPayAvail = false;

            // The full unlock without pay wants ads, and there is none to watch
            level.Store.ShowMenu(null);
            StandIn.Frame();
            GameObject unlock = store.Find("chapterUnlockMenu/Offers").GetChild(0).gameObject;
            Assert.Equal(IAPManager.Wheel1Chapter3456789ProductID, unlock.GetComponent<IAPStoreButton>().productId);
            for (int i = 0; i < 7; i++) Click(unlock);
            Assert.Equal(7, StandIn.AndroidCalls.Count(c => c.method == "toast"));
            Assert.Equal((0, 0), (PlayerPrefs.GetInt("PurchasedLevel"), PlayerPrefs.GetInt("gg_unlock_ad_count")));

            // A purchase granted here, in the tests, through the bridge's own answers
            NotificationManager.instance.OnPayFail("7");
            Assert.Equal("购买不成功", store.Find("Message").GetComponent<TextMeshProUGUI>().text);
            store.Find("messageBox").gameObject.SetActive(false);
            NotificationManager.instance.OnPaySuccess("0");
            Assert.Equal(40, PlayerPrefs.GetInt("PurchasedLevel"));
            NotificationManager.instance.OnPaySuccess("7");
            Assert.True(store.Find("messageBox").gameObject.activeSelf);
            NotificationManager.instance.OnPaySuccess("4");
            Assert.Equal((80, 23), (PlayerPrefs.GetInt("PurchasedLevel"), PlayerPrefs.GetInt("AvailableHints")));
            Assert.Equal(5, level.Analytics.GetData<int>("HintsPurchased"));

            level.Store.CloseMenu();
            Assert.False(store.Find("hintsMenu").gameObject.activeSelf || store.Find("chapterUnlockMenu").gameObject.activeSelf);

            // The rewarded-ad slot: with no ad to show nothing is counted or given
            level.Store.ShowRewardedAds();
            Assert.False(PlayerPrefs.HasKey("AdsWatched"));
            Assert.Equal(23, PlayerPrefs.GetInt("AvailableHints"));
        }

        [Fact]
        public void E3_Analytics()
        {
            SceneData scene = ScriptableObject.CreateInstance<SceneData>();
            Set(scene, "sceneName", "Level");
            SceneControls scenes = ScriptableObject.CreateInstance<SceneControls>();
            Set(scenes, "scenes", new[] { scene });
            StandIn.RegisterScene("Level");
            SceneManager.LoadScene("Level");
            StandIn.Frame();
            AnalyticsManager manager = Asset<AnalyticsManager>(("sceneControls", scenes), ("addSceneName", true), ("sendAnalytic", "Done"), ("sendOnFocusLost", true));
            manager.name = "Session";
            CustomAnalytics Counter(string name)
            {
                CustomAnalytics counter = ScriptableObject.CreateInstance<CustomAnalytics>();
                counter.name = name;
                Set(counter, "analyticsManagers", new[] { manager });
                return counter;
            }

            CustomAnalytics count = Counter("Count"), text = Counter("Text"), timer = Counter("Timer");
            count.Set(2);
            count.Increment();
            count.Increment(3);
            text.Append("a");
            text.Append("b");
            timer.StartTimer();
            StandIn.Run(0.5f);
            timer.EndTimer();
            Assert.Empty(StandIn.AnalyticsEvents);
            Counter("Done").Set(true);
            var sent = StandIn.AnalyticsEvents.Single();
            Assert.Equal("Session", sent.name);
            Assert.Equal((6, "ab", true, "Level"), ((int)sent.data["Count"], (string)sent.data["Text"], (bool)sent.data["Done"], (string)sent.data["Scene Name"]));
            Assert.Equal(0.5f, (float)sent.data["Timer"], 1);
            ApplicationManager application = ApplicationManager.Instance;
            StandIn.Focus(false);
            UnityEngine.Object.DestroyImmediate(manager);
            Assert.Equal(2, StandIn.AnalyticsEvents.Count);
        }

        [Fact]
        public void E4_RateApp()
        {
            RateAppManager rate = Spawn<RateAppManager>(r => r.rateAppUI = new GameObject("RateApp"));
            rate.ShowRateAppUI();
            Assert.True(rate.rateAppUI.activeSelf);
            rate.OnCancel();
            Assert.False(rate.rateAppUI.activeSelf || PlayerPrefs.HasKey(RateAppManager.RateAppPrefsKey));
            rate.ShowRateAppUI();
            rate.OnRateAppClicked();
            Assert.False(rate.rateAppUI.activeSelf);
            Assert.Equal((1, 1), (PlayerPrefs.GetInt(RateAppManager.RateAppPrefsKey), PlayerPrefs.GetInt(RateAppManager.RateAppPrefsKey2)));
            Assert.Equal("market://details?id=<android-package-name>", StandIn.OpenedURLs.Single());
        }

        [Fact]
        public void E5_LocalNotifications()
        {
            Spawn<NotificationManager>();
            StandIn.Frame();
            string[] cleared = { "Log: ClearLocalNotifications", "Log: RemoveLocalNotification, id: 1", "Log: RemoveLocalNotification, id: 2", "Log: RemoveLocalNotification, id: 3" };
            Assert.Equal(cleared, StandIn.Log);
            StandIn.Log.Clear();
            StandIn.Pause(true);
            Assert.Equal(3, StandIn.Log.Count);
            Assert.StartsWith("Log: ScheduleLocalNotification, id: 3, fireDate: " + DateTime.Now.AddDays(7).Date.ToString().Split(' ')[0], StandIn.Log[2]);
            Assert.EndsWith("title: Your puzzle is waiting, alertBody: A new chapter is waiting for you.", StandIn.Log[2]);
            StandIn.Log.Clear();
            StandIn.Pause(false);
            Assert.Equal(cleared, StandIn.Log);

            // On a device the service calls the notification plug-in
            new NotificationServiceAndroid().ScheduleLocalNotification("2", DateTime.Now.AddSeconds(10), "Title", "Body");
            var call = StandIn.AndroidCalls.Last();
            Assert.Equal(("net.agasper.unitynotification.UnityNotificationManager", "SetNotification", 2), (call.className, call.method, (int)call.args[0]));
            Assert.InRange((long)call.args[1], 9000, 10000);
        }
    }
}
