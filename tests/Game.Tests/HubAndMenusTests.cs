// Jobs F1-F8: the hub and its chapters, level buttons, settings, pause, credits, localization,
// opening and the Xbox screens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using Zenrovan;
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
            PlayerPrefs.Save();
            StandIn.Reset(DataPath);
            Screen.orientation = ScreenOrientation.Portrait;
            StandIn.Start(typeof(ApplicationManager).Assembly);
            Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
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
    }
}
