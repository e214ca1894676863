// The hub and its chapters, level buttons, settings, pause, credits, localization,
// opening and the Xbox screens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using Zenrovan;
using Zenrovan.AnalyticData;
using Zenrovan.Audio;
using Zenrovan.Control.Movement;
using Zenrovan.Events;
using Zenrovan.SceneUtility;
using Zenrovan.UserInput;
using Zenrovan.Utility;

namespace Game.Tests
{
    public class HubAndMenusTests : EngineTest
    {
        private readonly List<string> loaded = new List<string>();

        public HubAndMenusTests()
        {
            typeof(ButtonLoader).GetField("lastLevelPlayed", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, -1);
        }

        private void RecordLoads(params string[] scenes)
        {
            foreach (string scene in scenes) StandIn.RegisterScene(scene);
            SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        }

        private static GlobalEvent Listen(Action call)
        {
            GlobalEvent e = ScriptableObject.CreateInstance<GlobalEvent>();
            EventHandlerBasic handler = new EventHandlerBasic { globalEvent = e };
            handler.onInvoke += call;
            handler.Initialize(e);
            return e;
        }

        private static HubController Hub(CustomInput input, GameObject[] screens)
        {
            GameObject go = new GameObject("Hub");
            go.SetActive(false);
            Set(go.AddComponent<TransformExactMovement>(), "lerpMultiplier", 60f);
            go.AddComponent<FirstTimeInHubController>();
            HubController hub = go.AddComponent<HubController>();
            hub.inputObject = input;
            hub.swipeAxis = "Swipe";
            hub.screens = screens;
            go.SetActive(true);
            return hub;
        }

        private sealed class HubScene
        {
            public HubController hub;
            public HubSwipeControls swipe;
            public HubNextLevel next;
            public ChapterWheelController[] wheels;
            public ButtonLoader[] buttons;
            public GameObject storeMenu;
            public Text debugText;
        }

        /// <summary>The hub as its scene builds it: for each of three chapters a screen and a wheel with a portal and eight level buttons; the store.</summary>
        private HubScene LoadHub()
        {
            HubScene s = new HubScene();
            StandIn.RegisterScene("Hub", () =>
            {
                T Add<T>(string name, Transform parent = null) where T : Component
                {
                    GameObject go = new GameObject(name);
                    go.transform.SetParent(parent);
                    return go.AddComponent<T>();
                }
                AudioSetting setting = Asset<AudioSetting>();
                AudioClip clip = AudioClip.Create("Clip", 4410, 1, 44100, false);
                CustomInput input = ScriptableObject.CreateInstance<CustomInput>();
                GlobalEvent None() => ScriptableObject.CreateInstance<GlobalEvent>();
                GlobalEvent block = Listen(() => blocks++), unblock = Listen(() => blocks--);
                Add<EventSystem>("EventSystem");
                LevelLoader loader = Asset<LevelLoader>(("sceneControls", ScriptableObject.CreateInstance<SceneControls>()), ("openLevelDelay", 0.5f),
                    ("preEnterLevelEvent", None()), ("enterLevelEvent", None()), ("transitionEvent", None()));
                s.hub = Add<TransformExactMovement>("Hub").gameObject.AddComponent<HubController>();
                s.hub.inputObject = input;
                s.hub.swipeAxis = "Swipe";
                s.hub.screens = Enumerable.Range(0, 3).Select(i => new GameObject("Screen") { transform = { position = new Vector3(10 * i, 0, 0) } }).ToArray();
                s.swipe = Add<HubSwipeControls>("Swipe");
                s.next = Add<HubNextLevel>("Next");
                s.wheels = new ChapterWheelController[3];
                List<ButtonLoader> buttons = new List<ButtonLoader>();
                for (int c = 0; c < 3; c++)
                {
                    ChapterWheelController wheel = s.wheels[c] = Add<ChapterWheelController>("Wheel" + (c + 1));
                    wheel.chapterNumber = c + 1;
                    wheel.chapterEffectParent = new GameObject("Effect");
                    wheel.portal = new GameObject("Portal").transform;
                    wheel.portalAnimator = Add<Animator>("PortalAnimator");
                    wheel.hubPortalController = Add<HubPortalController>("Vines");
                    wheel.hubPortalController.portalVineAnimators = new[] { Add<Animator>("Vine") };
                    wheel.audioPlayer = wheel.gameObject.AddComponent<AudioPlayer>();
                    Set(wheel.audioPlayer, "setting", setting);
                    wheel.dissolveAudio = Asset<AudioCollection>(("setting", setting), ("audios", new[] { clip }));
                    wheel.fogParticle = Add<ParticleSystem>("Fog");
                    wheel.wheelButtons = new ButtonLoader[8];
                    for (int n = 1; n <= 8; n++)
                    {
                        ButtonLoader b = wheel.wheelButtons[n - 1] = Add<ButtonLoader>("Button", Add<Transform>("Stone", wheel.transform));
                        b.gameObject.AddComponent<Animator>();
                        b.gameObject.AddComponent<Button>();
                        Set(b.gameObject.AddComponent<AudioPlayer>(), "setting", setting);
                        b.currentGlow = Add<Animator>("Glow", b.transform);
                        b.levelLockAnimator = Add<Animator>("Lock", b.transform);
                        b.levelLock = b.levelLockAnimator.gameObject;
                        b.highlight = new GameObject("Highlight");
                        b.highlight.transform.SetParent(b.transform);
                        (b.chapterNumber, b.number, b.hubController, b.hubSwipeControls, b.levelLoader, b.chapterCompleteAudio) = (c + 1, n, s.hub, s.swipe, loader, clip);
                        (b.fullGameUnlockFromEnd, b.fullGameUnlockFromHub) = (Asset<CustomAnalytics>(), Asset<CustomAnalytics>());
                        (b.blockButtonEvent, b.unblockButtonEvent) = (block, unblock);
                        buttons.Add(b);
                    }
                }
                s.buttons = buttons.ToArray();
                s.swipe.axis = "Swipe";
                (s.swipe.input, s.swipe.hubController, s.swipe.characterCamera) = (input, s.hub, Add<Camera>("Camera"));
                (s.swipe.leftTrigger, s.swipe.rightTrigger, s.swipe.onChangeChapter) = (new GameObject("Left"), new GameObject("Right"), Listen(() => { }));
                Set(s.swipe, "wheelControllers", s.wheels);
                Set(s.swipe, "chapterDebugText", s.debugText = Add<Text>("Debug"));
                (s.next.levelButtons, s.next.hubController, s.next.hubSwipeControls) = (s.buttons, s.hub, s.swipe);
                IAPUIController store = Add<IAPUIController>("Store");
                Set(store, "iapButton", new GameObject("StoreButton"));
                Set(store, "iapButtonNoEntry", new GameObject("NoEntry"));
                Set(store, "rewardedAdsButton", Add<Button>("Ads"));
                Set(store, "chapterUnlockMenu", s.storeMenu = new GameObject("UnlockMenu"));
                Set(store, "chapterUnlockButtonParent", new GameObject("Cards").transform);
                Set(store, "buttonPrefab", StandIn.Prefab("Card"));
                s.storeMenu.SetActive(false);
            });
            SceneManager.LoadScene("Hub");
            StandIn.Frame();
            return s;
        }

        private int blocks;

        [Fact]
        public void F1_HubChapters()
        {
            LevelUnlocker.SetUnlockedLevel(24);
            CustomInput input = ScriptableObject.CreateInstance<CustomInput>();
            input.SetAxis("Swipe", 0f);
            GameObject[] screens = Enumerable.Range(0, 3).Select(i => new GameObject("Screen" + i) { transform = { position = new Vector3(10 * i, 0, 0) } }).ToArray();
            Assert.True(FirstTimeInHubController.IsFirstTimeInHub());
            HubController hub = Hub(input, screens);
            int swipes = 0;
            hub.OnSwipe.AddListener(() => swipes++);
            Assert.Equal(2, hub.CurrentChapter);
            Assert.Equal(new Vector3(20, 0, 0), hub.transform.position);

            input.SetAxis("Swipe", 1f);
            StandIn.Run(0.4f);
            Assert.Equal((1, 1), (hub.CurrentChapter, swipes));
            Assert.Equal(new Vector3(10, 0, 0), hub.transform.position);
            StandIn.Run(0.2f);
            Assert.Equal((0, 2), (hub.CurrentChapter, swipes));
            input.SetAxis("Swipe", -1f);
            StandIn.Run(0.6f);
            Assert.Equal((1, 3), (hub.CurrentChapter, swipes));
            input.SetAxis("Swipe", 0f);
            UnityEngine.Object.Destroy(hub.gameObject);
            StandIn.Frame();
            Assert.Equal(1, PlayerPrefs.GetInt(HubController.CHAPTER_PREF_KEY));
            Assert.False(FirstTimeInHubController.IsFirstTimeInHub());

            // The saved chapter, no further than the unlocked progress allows
            hub = Hub(input, screens);
            Assert.Equal(1, hub.CurrentChapter);
            input.SetAxis("Swipe", 1f);
            StandIn.Frame();
            Assert.Equal(1, hub.CurrentChapter);
            LevelUnlocker.SetUnlockedLevel(8);
            Assert.Equal(0, Hub(input, screens).CurrentChapter);

            GameObject[] cutscenes = { new GameObject("Reveal"), new GameObject("Split") };
            foreach (int level in new[] { 8, 16, 24 })
            {
                LevelUnlocker.SetUnlockedLevel(level);
                cutscenes[0].SetActive(false);
                cutscenes[1].SetActive(false);
                Spawn<HubCutsceneUIController>(c => { c.hubRevealCutscene = cutscenes[0]; c.zeeSplitCutscene = cutscenes[1]; });
                StandIn.Frame();
                Assert.Equal((level == 8, level == 24), (cutscenes[0].activeSelf, cutscenes[1].activeSelf));
            }
        }

        [Fact]
        public void F1_HubSwipeFocusesTheWheelsAndTheGamepadPicksLevels()
        {
            StandIn.RegisterScene("C1Level2");
            PlayerPrefs.SetInt("FirstTimeInHub", 0);
            LevelUnlocker.SetUnlockedLevel(16);
            HubScene s = LoadHub();
            StandIn.Run(2f);
            Assert.Equal(1, s.hub.CurrentChapter);
            Assert.True(s.wheels[1].portalAnimator.GetBool("Open") && s.wheels[1].chapterEffectParent.activeSelf);
            Assert.True(s.wheels[1].wheelButtons[7].GetComponent<Animator>().GetBool("Showing"));
            Assert.Same(s.buttons[8].gameObject, EventSystem.current.currentSelectedGameObject);

            PointerEventData drag = new PointerEventData(EventSystem.current);
            StandIn.SetMousePosition(new Vector3(Screen.width * 0.3f, 0, 0));
            s.swipe.OnBeginDrag(drag);
            StandIn.SetMousePosition(new Vector3(Screen.width * 0.5f, 0, 0));
            s.swipe.OnDrag(drag);
            StandIn.Frame();
            s.swipe.OnEndDrag(drag);
            StandIn.Run(1.5f);
            Assert.Equal((0, "C1", false), (s.hub.CurrentChapter, s.debugText.text, s.swipe.leftTrigger.activeSelf));
            Assert.True(s.wheels[0].wheelButtons[0].GetComponent<Animator>().GetBool("Showing"));
            Assert.False(s.wheels[1].wheelButtons[0].GetComponent<Animator>().GetBool("Showing"));
            StandIn.Run(3f);
            Assert.False(s.wheels[1].hubPortalController.portalVineAnimators[0].gameObject.activeSelf);
            // A fly-in soon after a fly-out stops the waiting fly-out
            ButtonLoader stone = s.wheels[2].wheelButtons[0];
            stone.AnimateFlyout();
            stone.AnimateFlyin();
            StandIn.Run(1f);
            Assert.False(stone.GetComponent<Animator>().GetBool("Showing"));

            s.next.HighlightNextLevelButton();
            Assert.Equal(new[] { false, true, false }, s.buttons.Take(3).Select(b => b.highlight.activeSelf));
            Assert.Same(s.buttons[1].gameObject, EventSystem.current.currentSelectedGameObject);
            Assert.True(s.buttons[1].SelectButton());
            StandIn.Run(0.6f);
            Assert.Equal("C1Level2", SceneManager.GetActiveScene().name);
            Assert.Equal(10, ButtonLoader.LastLevelPlayed);
        }

        [Fact]
        public void F2_LevelButtons()
        {
            RecordLoads("C1Level1", "C3Level1", "C1Level8");
            PlayerPrefs.SetInt("FirstTimeInHub", 0);
            LevelUnlocker.SetUnlockedLevel(10);
            HubScene s = LoadHub();
            StandIn.Run(1.2f);
            Assert.Equal(new[] { true, true, false, false }, s.buttons.Take(4).Select(b => b.GetComponent<Button>().interactable));
            Assert.Equal(new[] { false, false, true, true }, s.buttons.Take(4).Select(b => b.levelLock.activeSelf));
            StandIn.Run(2f);
            Assert.True(s.buttons[2].GetComponent<Button>().interactable && s.buttons[2].levelLockAnimator.GetBool("Unlock") && s.buttons[2].currentGlow.GetBool("Glow"));
            Assert.False(s.buttons[3].GetComponent<Button>().interactable);

            // Chapter 3 is not paid for: its button opens the store and loads nothing
            s.buttons[16].Select();
            Assert.True(s.storeMenu.activeSelf);
            Assert.Equal(-1, ButtonLoader.LastLevelPlayed);
            s.buttons[0].Select();
            Assert.Equal(9, ButtonLoader.LastLevelPlayed);
            GameSaveManager.Instance.SetInt("PurchasedLevel", 32);
            s.buttons[16].Select();
            StandIn.Run(0.6f);
            Assert.Equal(new[] { "Hub", "C1Level1", "C3Level1" }, loaded);

            // The chapter's last level finished: the hub moves on to the next chapter and opens its portal
            LevelUnlocker.SetUnlockedLevel(15);
            PlayerPrefs.SetInt(HubController.CHAPTER_PREF_KEY, 0);
            s = LoadHub();
            s.buttons[7].Select();
            StandIn.Run(0.6f);
            LevelUnlocker.SetUnlockedLevel(16);
            s = LoadHub();
            Assert.False(s.wheels[1].portalAnimator.GetBool("Open"));
            StandIn.Run(4f);
            Assert.Equal((1, 1), (s.hub.CurrentChapter, blocks));
            StandIn.Run(3f);
            Assert.True(s.wheels[1].portalAnimator.GetBool("Open") && !s.storeMenu.activeSelf);
            Assert.Equal(0, blocks);
        }

        [Fact]
        public void F3_SettingsResetCreditsAndQuit()
        {
            StandIn.RegisterScene("Credits");
            AudioMixer mixer = new AudioMixer();
            MixerControl Control(string parameter, bool inverse) => Spawn<MixerControl>(m =>
            {
                Set(m, "audioMixer", mixer);
                Set(m, "parameterName", parameter);
                Set(m, "isToggle", true);
                Set(m, "offValue", -80f);
                Set(m, "inverseToggle", inverse);
            });
            SettingsUIController settings = Spawn<SettingsUIController>(c =>
            {
                Set(c, "audioMixer", mixer);
                Set(c, "musicMixerControl", Control("MusicVolume", true));
                Set(c, "sfxMixerControl", Control("EffectsVolume", false));
            });
            StandIn.Frame();
            LevelUnlocker.SetUnlockedLevel(30);
            foreach (string key in new[] { "ChapterScreen", "PrefferedOrientation", "StartSceneLoadingScene", "FirstTimeInHub" }) PlayerPrefs.SetInt(key, 1);
            mixer.SetFloat("MusicVolume", -80f);
            mixer.SetFloat("MasterVolume", -80f);
            settings.ResetGame();
            Assert.Equal(0, LevelUnlocker.GetUnlockedLevel());
            Assert.True(FirstTimeInHubController.IsFirstTimeInHub());
            Assert.DoesNotContain(new[] { "UnlockedLevel", "ChapterScreen", "PrefferedOrientation", "StartSceneLoadingScene" }, PlayerPrefs.HasKey);
            float music, effects, master;
            mixer.GetFloat("MusicVolume", out music);
            mixer.GetFloat("EffectsVolume", out effects);
            mixer.GetFloat("MasterVolume", out master);
            Assert.Equal((0f, -80f, 0f), (music, effects, master));
            Assert.Equal(0f, PlayerPrefs.GetFloat("MixerControlMusicVolume", 1f));

            settings.ShowCredits();
            StandIn.Frame();
            Assert.Equal("Credits", SceneManager.GetActiveScene().name);
            settings = Spawn<SettingsUIController>();
            settings.QuitGame();
            Assert.Equal(1, StandIn.QuitRequests);
            StandIn.SetKey(KeyCode.Escape, true);
            StandIn.Frame();
            StandIn.SetKey(KeyCode.Escape, false);
            StandIn.Frame();
            Assert.Contains(StandIn.AndroidCalls, c => c.method == "exitGame");
        }

        [Fact]
        public void F3_OrientationAndUISide()
        {
            GlobalEvent rotate = ScriptableObject.CreateInstance<GlobalEvent>();
            CameraRotation Camera(bool save) => Spawn<CameraRotation>(c => { c.rotateEvent = new EventHandlerBasic { globalEvent = rotate }; c.shouldSave = save; });
            CameraRotation camera = Camera(true);
            rotate.InvokeGlobal();
            Assert.Equal(180f, camera.transform.localEulerAngles.z, 3);
            Assert.Equal(1, PlayerPrefs.GetInt(CameraRotation.ORIENTATION_KEY));
            Assert.Equal(180f, Camera(false).transform.localEulerAngles.z, 3);
            Toggle toggle = Spawn<Toggle>(t => t.gameObject.AddComponent<DeviceOrientationUIFlip>());
            Assert.True(toggle.isOn);

            PlayerPrefs.SetInt("UIOption", 1);
            Assert.Equal(-2f, Spawn<UIFlip>(f => f.transform.localScale = new Vector3(2, 1, 1)).transform.localScale.x);
            Assert.True(GameSettings.IsUIOptionLeft);

            DeviceOrientationDetection.CurrentDeviceOrientation = DeviceOrientation.LandscapeLeft;
            int changes = 0;
            Spawn<DeviceOrientationDetection>(d => Set(d, "onDeviceOrientationChanged", Event(() => changes++)));
            foreach (DeviceOrientation o in new[] { DeviceOrientation.Portrait, DeviceOrientation.LandscapeRight, DeviceOrientation.LandscapeRight })
            {
                StandIn.SetDeviceOrientation(o);
                StandIn.Frame();
            }
            Assert.Equal((1, DeviceOrientation.LandscapeRight), (changes, DeviceOrientationDetection.CurrentDeviceOrientation));

            Screen.orientation = ScreenOrientation.LandscapeLeft;
            ApplicationUtilities.OrientationSetting landscape = new ApplicationUtilities.OrientationSetting { allowLandscapeLeft = true, allowLandscapeRight = true };
            ApplicationUtilities utilities = Asset<ApplicationUtilities>(("saveOrientation", true), ("orientationSettings", new[] { landscape }));
            List<ScreenOrientation> steps = new List<ScreenOrientation>();
            for (int i = 0; i < 3; i++)
            {
                utilities.ToggleDeviceOrientation();
                steps.Add(Screen.orientation);
            }
            Assert.Equal(new[] { ScreenOrientation.LandscapeRight, ScreenOrientation.LandscapeLeft, ScreenOrientation.LandscapeRight }, steps);
            Assert.False(Screen.autorotateToPortrait);
            // Portrait is a step too; with nothing allowed the screen stays
            Asset<ApplicationUtilities>(("orientationSettings", new[] { new ApplicationUtilities.OrientationSetting { allowPortrait = true } })).ToggleDeviceOrientation();
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
            Asset<ApplicationUtilities>().ToggleDeviceOrientation();
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
            PlayerPrefs.Save();
            StandIn.Reset(DataPath);
            Screen.orientation = ScreenOrientation.Portrait;
            StandIn.Start(typeof(ApplicationManager).Assembly);
            Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
        }

        [Fact]
        public void F4_PauseAndBack()
        {
            AudioMixer mixer = new AudioMixer();
            Spawn<EventSystem>().SetSelectedGameObject(new GameObject("Focused"));
            GameObject resume = new GameObject("Resume");
            InGameMenuUIController menu = Spawn<InGameMenuUIController>(m =>
            {
                Set(m, "audioMixer", mixer);
                Set(m, "animator", m.gameObject.AddComponent<Animator>());
                Set(m, "resumeText", resume);
            });
            float volume;
            menu.ToggleMenu();
            menu.ShowResumeText();
            mixer.GetFloat("MasterVolume", out volume);
            Assert.True(resume.activeSelf && volume == -80f);
            menu.ToggleMenu();
            menu.ShowResumeText();
            mixer.GetFloat("MasterVolume", out volume);
            Assert.False(resume.activeSelf || volume != 0f || EventSystem.current.currentSelectedGameObject != null);

            BackButtonEventHandler back = Spawn<BackButtonEventHandler>();
            BackButtonEventHandler store = Spawn<BackButtonEventHandler>();
            int Escape()
            {
                StandIn.SetKey(KeyCode.Escape, true);
                StandIn.Frame();
                StandIn.SetKey(KeyCode.Escape, false);
                StandIn.Frame();
                return StandIn.AndroidCalls.Count(c => c.method == "exitGame");
            }
            back.SetFocuse(new GameObject("Dialog"));
            Assert.Equal(0, Escape());
            back.SetFocuse(store.gameObject);
            Assert.Equal(1, Escape());
            store.ClearFocus();
            Assert.Equal(3, Escape());
        }

        [Fact]
        public void F5_CreditsStepThroughTheirScreens()
        {
            RecordLoads("Forest", "Desert", "Hub");
            GameObject[] credits = Enumerable.Range(0, 3).Select(i => new GameObject("Credit" + i)).ToArray();
            foreach (GameObject credit in credits) credit.SetActive(false);
            Animator fade = Spawn<Animator>();
            TextMeshProUGUI version = Spawn<TextMeshProUGUI>();
            Spawn<CreditsUIController>(c =>
            {
                Set(c, "credits", credits);
                Set(c, "themes", new[] { "Forest", "Desert" });
                Set(c, "duration", new[] { 2f, 2f, 2f });
                Set(c, "fadeAnimator", fade);
                Set(c, "audioPlayer", Spawn<AudioPlayer>(p => Set(p, "setting", Asset<AudioSetting>())));
                Set(c, "backgroundMusic", AudioClip.Create("Theme", 44100, 1, 44100, false));
                Set(c, "versionText", version);
                Set(c, "cameraTransform", new GameObject("Camera").transform);
            });
            StandIn.Run(1.1f);
            Assert.Equal("v1.0", version.text);
            Assert.Equal(new[] { "Forest" }, loaded);
            Assert.True(AudioManager.Instance.IsPlaying("Music".GetHashCode()));
            Assert.True(credits[0].activeSelf && fade.GetBool("FadeIn"));
            StandIn.Run(2f);
            Assert.False(fade.GetBool("FadeIn"));
            StandIn.Run(1f);
            Assert.Equal(new[] { "Forest", "Desert" }, loaded);
            Assert.Equal(new[] { false, true, false }, credits.Select(c => c.activeSelf));
            StandIn.Run(1.4f);
            Assert.True(credits[2].activeSelf);
            Assert.Equal(2, loaded.Count);
            StandIn.Run(2.5f);
            Assert.Equal("Hub", loaded.Last());
            Assert.False(AudioManager.Instance.IsPlaying("Music".GetHashCode()));
        }

        [Fact]
        public void F6_TextsFollowTheLanguage()
        {
            string french = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "French.json");
            File.WriteAllText(french, "{\"_keys\":[\"Chapter1\"],\"_values\":[\"Chapitre 1\"]}");
            try
            {
                Text chapter = Spawn<LocalizeText>(l => l.GetComponent<Text>().text = "Chapter1").GetComponent<Text>();
                TextMeshProUGUI title = Spawn<LocalizeTMPText>(l => { l.GetComponent<TextMeshProUGUI>().text = "NOTIFY_TITLE"; l.append = "!"; }).GetComponent<TextMeshProUGUI>();
                Assert.Equal(("Chapter 1", "Your puzzle is waiting!"), (chapter.text, title.text));

                int changes = 0;
                LocalizationManager.Instance.OnLanguageChanged += () => changes++;
                LocalizationManager.Instance.SetLanguage("French");
                Assert.Equal(("Chapitre 1", "NOTIFY_TITLE!"), (chapter.text, title.text));
                LocalizationManager.Instance.SetLanguage("French");
                Assert.Equal(1, changes);

                StandIn.Reset(DataPath);
                StandIn.SetSystemLanguage(SystemLanguage.French);
                StandIn.Start(typeof(ApplicationManager).Assembly);
                Assert.Equal("Chapitre 1", LocalizationManager.Instance.GetLocalizedString("Chapter1"));
                StandIn.Reset(DataPath);
                StandIn.SetSystemLanguage(SystemLanguage.German);
                StandIn.Start(typeof(ApplicationManager).Assembly);
                Assert.Equal("Chapter 1", LocalizationManager.Instance.GetLocalizedString("Chapter1"));
            }
            finally
            {
                File.Delete(french);
            }
        }

        [Fact]
        public void F7_Opening()
        {
            RecordLoads("PrologueOpener");
            OpeningSceneLoader.opened = false;
            Spawn<OpeningSceneLoader>();
            Spawn<OpeningSceneLoader>();
            StandIn.Frame();
            Assert.Equal(new[] { "PrologueOpener" }, loaded);

            int skips = 0;
            PrologueOpenerController Opener(float alpha) => Spawn<PrologueOpenerController>(p =>
            {
                p.image = Spawn<Image>(i => i.color = new Color(1, 1, 1, alpha));
                p.OnSkip.AddListener(() => skips++);
            });
            PrologueOpenerController opener = Opener(0.5f);
            opener.OnClick();
            opener.image.color = Color.white;
            opener.OnClick();
            Assert.Equal(1, skips);
            UnityEngine.Object.Destroy(opener.gameObject);
            StandIn.Frame();
            Opener(0f).OnClick();
            Assert.Equal(2, skips);

            int exits = 0;
            GlobalEvent exit = Listen(() => exits++);
            GameObject music = new GameObject("Music Loop");
            VideoPlayerController Trailer() => Spawn<VideoPlayerController>(v =>
            {
                v.videoPlayer = v.gameObject.AddComponent<VideoPlayer>();
                v.videoPlayer.clip = new VideoClip("Trailer", 1.0);
                v.rawImage = Spawn<RawImage>();
                v.exitLevelEvent = exit;
                v.gameObject.SetActive(false);
            });
            VideoPlayerController trailer = Trailer();
            trailer.PlayTrailer();
            Assert.True(trailer.gameObject.activeSelf && !music.activeSelf);
            StandIn.Run(0.1f);
            Assert.Same(trailer.videoPlayer.texture, trailer.rawImage.texture);
            StandIn.Run(1f);
            Assert.False(trailer.gameObject.activeSelf);
            StandIn.Run(29f);
            Assert.Equal(1, exits);

            trailer = Trailer();
            trailer.PlayTrailer();
            StandIn.Frame();
            StandIn.VideoError(trailer.videoPlayer, "decode");
            StandIn.Frame();
            Assert.False(trailer.gameObject.activeSelf);

            GameSaveManager.Instance.SetInt("PurchasedLevel", 80);
            Trailer().PlayTrailer();
            Assert.Equal(2, exits);
        }

        [Fact]
        public void F7_LevelUISlidesInAndOutOnItsSide()
        {
            foreach (bool left in new[] { false, true })
            {
                PlayerPrefs.SetInt("UIOption", left ? 1 : 0);
                int exited = 0;
                Transform panel = new GameObject("Panel").transform;
                LevelUIAnimation button = Spawn<LevelUIAnimation>(a => Set(a, "onExitTweenComplete", Event(() => exited++)), "Button", panel);
                StandIn.Frame();
                Assert.Equal(left ? -300f : 300f, button.transform.localPosition.x, 3);
                StandIn.Run(0.8f);
                Assert.Equal(0f, button.transform.localPosition.x, 3);
                button.StartExit();
                StandIn.Run(0.8f);
                Assert.Equal((left ? -300f : 300f, 1), (button.transform.localPosition.x, exited));
            }

            SceneData level = ScriptableObject.CreateInstance<SceneData>();
            level.name = "C1Level1";
            Set(level, "sceneName", "C1Level1");
            SceneControls controls = Asset<SceneControls>(("scenes", new[] { level }));
            LevelIdentifier identifier = null;
            StandIn.RegisterScene("C1Level1", () => identifier = Spawn<LevelIdentifier>(l => { l.sceneControls = controls; l.levelText = Spawn<Text>(); }));
            SceneManager.LoadScene("C1Level1");
            StandIn.Frame();
            Assert.Equal("C1Level1\nv1.0 Free", identifier.levelText.text);
        }

        [Fact]
        public void F8_XboxStartScreenStartsOnA()
        {
            StandIn.ConnectGamepad(true);
            Assert.NotNull(Singleton<CursorController>.Instance);
            int pressed = 0, started = 0;
            XboxStartController start = Spawn<XboxStartController>(x =>
            {
                x.OnButtonA.AddListener(() => pressed++);
                x.OnButtonA.AddListener(x.TryStart);
                x.OnStart.AddListener(() => started++);
            });
            StandIn.Frame();
            StandIn.SetGamepadButton("ButtonA", true);
            StandIn.Frame();
            StandIn.SetGamepadButton("ButtonA", false);
            StandIn.Run(0.1f);
            Assert.Equal((1, 1), (pressed, started));
            start.OnXboxLogin();
            Assert.Equal(2, started);
            Assert.False(XboxLiveManager.Instance.IsLoggedIn);
        }
    }
}
