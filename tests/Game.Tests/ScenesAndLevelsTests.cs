// Scene control, launching a level, progress and achievements.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenrovan;
using Zenrovan.Context;
using Zenrovan.Events;
using Zenrovan.SceneUtility;
using Zenrovan.UI;

namespace Game.Tests
{
    public class ScenesAndLevelsTests : EngineTest
    {
        private readonly List<string> said = new List<string>();
        private SceneData[] data;

        /// <summary>The build list, and the scene controls asset with each scene's data as the editor fills it.</summary>
        private SceneControls Scenes(params (string name, int level)[] scenes)
        {
            data = new SceneData[scenes.Length];
            for (int i = 0; i < scenes.Length; i++)
            {
                string name = scenes[i].name;
                StandIn.RegisterScene(name, () => Spawn<SceneBuilder>(b => Set(b, "sceneName", name)));
                data[i] = ScriptableObject.CreateInstance<SceneData>();
                data[i].name = name;
                Set(data[i], "sceneIndex", i);
                Set(data[i], "sceneName", name);
                data[i].Initialize(new Dictionary<string, object> { { "LevelNumber", scenes[i].level }, { "Chapter", scenes[i].level / 8 } });
            }
            SceneControls controls = ScriptableObject.CreateInstance<SceneControls>();
            Set(controls, "scenes", data);
            return controls;
        }

        private void Load(SceneControls controls, string scene)
        {
            controls.LoadScene(scene);
            StandIn.Frame();
        }

        private static object[] Filter(string key, object value, ComparisonMode mode, string field, object fieldValue)
        {
            return new object[] { "key", key, "value", new DynamicValue(value), "compareMode", mode, field, fieldValue };
        }

        [Fact]
        public void C1_SceneControl()
        {
            SceneControls controls = Scenes(("Hub", 0), ("C1Level1", 9), ("C1Level2", 10), ("UI", 0));
            StandIn.RegisterScene("UI", () => Spawn<SceneBuilder>(b =>
            {
                Set(b, "sceneName", "UI");
                Set(b, "buildOnAwake", false);
            }));
            SceneDynamicLoader ui = ScriptableObject.CreateInstance<SceneDynamicLoader>();
            Set(ui, "defaultScene", "UI");
            StandIn.RegisterScene("C1Level1", () =>
            {
                Spawn<SceneBuilder>(b =>
                {
                    Set(b, "sceneName", "C1Level1");
                    Set(b, "sceneLoaderObjects", new Object[] { ui, controls }); // controls: no scene loader, left out
                });
                Spawn<SceneEvents>(e =>
                {
                    e.onSceneStart.AddListener(() => said.Add("start"));
                    e.onSceneRestart.AddListener(() => said.Add("restart"));
                });
            });
            int starts = 0;
            SceneControls.onSceneStart += () => starts++;
            GameObject kept = new GameObject("Kept");
            ScriptableObject.CreateInstance<GameObjectTools>().SetAsDontDestroyOnLoad(kept);

            Load(controls, "C1Level1");
            Assert.Equal("C1Level1", SceneManager.GetActiveScene().name);
            Assert.Equal(9, controls.GetSceneProperty<int>(controls.CurrentScene, "LevelNumber"));
            Assert.Equal(1, controls.GetSceneProperty<int>(2, "Chapter"));
            Assert.True(controls.ContainsScene("UI") && !controls.ContainsScene("Nowhere"));
            Assert.Equal(new[] { "C1Level1", "UI" }, SceneControls.LoadedSceneNames);
            Assert.Equal(new[] { "start" }, said);
            Assert.Equal(1, starts);

            Load(controls, "C1Level1");
            Assert.True(SceneControls.LastSceneRestarted);
            Assert.Equal(new[] { "start", "restart" }, said);
            Assert.Equal(new[] { "C1Level1", "UI" }, SceneControls.LoadedSceneNames);

            controls.LoadNextScene();
            StandIn.Frame();
            Assert.Equal("C1Level2", controls.CurrentScene.Name);
            Assert.False(SceneControls.LastSceneRestarted);
            Assert.Equal(new[] { "C1Level2" }, SceneControls.LoadedSceneNames);
            Assert.Equal(2, starts);
            Assert.True(kept != null);
        }

        [Fact]
        public void C1_SceneLoadersFiltersAndText()
        {
            SceneControls controls = Scenes(("Hub", 0), ("C1Level1", 9), ("C1Level2", 10));
            SceneDynamicLoader saved = ScriptableObject.CreateInstance<SceneDynamicLoader>();
            Set(saved, "sceneControls", controls);
            Set(saved, "defaultScene", "Hub");
            saved.SetScene("C1Level2");
            Assert.Equal(new[] { "C1Level2" }, saved.LoadingScenes);
            saved.Load();
            StandIn.Frame();
            Assert.Equal("C1Level2", SceneManager.GetActiveScene().name);
            saved.SetScene("Gone");
            saved.Load();
            StandIn.Frame();
            Assert.Equal("Hub", SceneManager.GetActiveScene().name);

            ScenePropertyEvents byLevel = ScriptableObject.CreateInstance<ScenePropertyEvents>();
            Set(byLevel, "sceneControls", controls);
            Set(byLevel, "filters", Entries(typeof(ScenePropertyEvents), "PropertyFilter",
                Filter("LevelNumber", 9, ComparisonMode.LESS_THAN, "loadingScene", "C1Level2"),
                Filter("LevelNumber", 9, ComparisonMode.EQUALS, "loadingScene", "Hub")));
            Assert.Null(byLevel.LoadingScenes);
            Load(controls, "C1Level1");
            Assert.Equal(new[] { "Hub" }, byLevel.LoadingScenes);

            Text text = Spawn<SceneText>(t => Set(t, "useSceneName", true)).GetComponent<Text>();
            SceneFilter filter = Spawn<SceneFilter>(f => Set(f, "filter", new[] { "C1Level2" }));
            Object.DontDestroyOnLoad(text);
            Object.DontDestroyOnLoad(filter);
            Spawn<ScenePropertyFilter>(f =>
            {
                Set(f, "sceneControls", controls);
                Set(f, "filters", Entries(typeof(ScenePropertyFilter), "ScenePropertyTrigger",
                    Filter("LevelNumber", 10, ComparisonMode.EQUALS, "trigger", Event(() => said.Add("ten"))),
                    Filter("LevelNumber", 9, ComparisonMode.EQUALS, "trigger", Event(() => said.Add("nine"))),
                    Filter("Chapter", 1, ComparisonMode.EQUALS, "trigger", Event(() => said.Add("chapter")))));
            });
            StandIn.Run(0.3f);
            Assert.Equal("C1Level1", text.text);
            Assert.False(filter.gameObject.activeSelf);
            Assert.Equal(new[] { "nine" }, said);

            byLevel.Load();
            StandIn.Frame();
            Assert.Equal("Hub", SceneManager.GetActiveScene().name);
            Load(controls, "C1Level2");
            StandIn.Run(0.3f);
            Assert.True(filter.gameObject.activeSelf);
            Assert.Equal("C1Level2", text.text);
        }

        [Fact]
        public void C2_LaunchALevel()
        {
            SceneControls controls = Scenes(("Hub", 0), ("C1Level1", 9), ("C1Level2", 10));
            LevelLoader loader = ScriptableObject.CreateInstance<LevelLoader>();
            loader.sceneControls = controls;
            loader.preEnterLevelEvent = ScriptableObject.CreateInstance<GlobalEvent>();
            loader.enterLevelEvent = ScriptableObject.CreateInstance<GlobalEvent>();
            loader.transitionEvent = ScriptableObject.CreateInstance<GlobalEvent>();
            loader.enterDelay = 0.5f;
            loader.transitionDelay = 0.25f;
            loader.openLevelDelay = 1f;
            EventsDataContextTests.Agent(loader.preEnterLevelEvent, () => said.Add("preEnter"));
            EventsDataContextTests.Agent(loader.enterLevelEvent, () => said.Add("enter"));

            ContextManager context = ScriptableObject.CreateInstance<ContextManager>();
            context.Set(data[1]);
            GameObject[] transitions = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                transitions[i] = new GameObject("Transition" + i);
                transitions[i].AddComponent<DeviceOrientationUIFlip>();
                transitions[i].AddComponent<Animator>();
                transitions[i].SetActive(false);
            }
            TransitionController controller = Spawn<TransitionController>(t =>
            {
                t.sceneControls = controls;
                t.contextManager = context;
                t.chapterTransition = transitions[0];
                t.loadTransition = transitions[1];
            });
            EventsDataContextTests.Agent(loader.transitionEvent, controller.Show);
            context.Set(data[2]);
            controller.Show();
            Assert.True(transitions[1].activeSelf && !transitions[0].activeSelf);

            context.Set(data[1]);
            loader.LoadLevel("C1Level1");
            Assert.Equal(new[] { "preEnter" }, said);
            StandIn.Run(0.3f);
            Assert.True(transitions[0].activeSelf && transitions[0].GetComponent<Animator>().GetBool("Show"));
            Assert.Equal(new[] { "preEnter" }, said);
            StandIn.Run(0.3f);
            Assert.Equal(new[] { "preEnter", "enter" }, said);
            StandIn.Run(0.35f);
            Assert.Equal("", SceneManager.GetActiveScene().name);
            StandIn.Run(0.1f);
            Assert.Equal("C1Level1", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void C3_Progress()
        {
            LevelUnlocker.DeleteUnlockedLevel();
            SceneControls controls = Scenes(("Hub", 0), ("C1Level1", 9), ("C1Level8", 16));
            GlobalEvent finished = ScriptableObject.CreateInstance<GlobalEvent>();
            Spawn<SocialPlatformManager>();
            Assert.IsType<SocialPlatformEditor>(Social.Active);
            Object.DontDestroyOnLoad(Spawn<LevelUnlocker>(u =>
            {
                Set(u, "sceneControls", controls);
                Set(u, "finishLevelEvent", finished);
            }));

            Load(controls, "C1Level8");
            finished.InvokeGlobal();
            Assert.Equal(16, PlayerPrefs.GetInt("UnlockedLevel"));
            Assert.Equal((2, 1), (LevelUnlocker.ChapterUnlocked, LevelUnlocker.LevelUnlocked));
            Load(controls, "C1Level1");
            finished.InvokeGlobal();
            Assert.Equal(16, LevelUnlocker.GetUnlockedLevel());
            Assert.Equal(new[] { ("ACH_COMPLETE_CHAPTER_1", 100.0) }, StandIn.Achievements);

            LevelUnlocker.DeleteUnlockedLevel();
            Assert.False(PlayerPrefs.HasKey("UnlockedLevel"));
            finished.InvokeGlobal();
            Assert.Equal(9, PlayerPrefs.GetInt("UnlockedLevel"));
            Assert.Equal("ACH_COMPLETE_PROLOGUE", StandIn.Achievements.Last().id);
        }

        [Fact]
        public void C3_AchievementUnlockerAfterTapsAndBeachBallAboveItsHeight()
        {
            Spawn<SocialPlatformManager>();
            AchievementUnlocker unlocker = Spawn<AchievementUnlocker>(a =>
            {
                Set(a, "achievementID", "ACH_SQUEAK");
                Set(a, "requiredTap", 2);
            });
            PointerEventData click = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(unlocker.gameObject, click, ExecuteEvents.pointerClickHandler);
            unlocker.ResetTapCount();
            unlocker.OnExternalClick();
            Assert.Empty(StandIn.Achievements);
            ExecuteEvents.Execute(unlocker.gameObject, click, ExecuteEvents.pointerClickHandler);
            Assert.Equal(new[] { ("ACH_SQUEAK", 100.0) }, StandIn.Achievements);

            BeachBall ball = Spawn<BeachBall>();
            ball.transform.localPosition = Vector3.up * 19;
            StandIn.Frame();
            ball.transform.localPosition = Vector3.up * 20;
            StandIn.Run(0.1f);
            Assert.Equal(new[] { "ACH_SQUEAK", "ACH_GOOD_AIR" }, StandIn.Achievements.Select(a => a.id));
        }
    }
}
