// The start, save data and the application's lifecycle.
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;
using Zenrovan;
using Zenrovan.Utility;

namespace Game.Tests
{
    public class StartAndCoreTests : EngineTest
    {
        private string RunExample()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, Program.Main(new[] { DataPath }));
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void A1_Start()
        {
            string first = RunExample();
            Assert.Contains("ApplicationManager and GameSaveManager are up; earlier runs saved: 0", first);
            Assert.Contains("Coroutine on ApplicationManager: 1 at 0.50s", first);
            Assert.Contains("Coroutine on ApplicationManager: done", first);
            Assert.Contains("earlier runs saved: 1", RunExample());
        }

        [Fact]
        public void A1_SingletonIsFoundCreatedKeptAndNullAfterQuit()
        {
            GameSaveManager placed = Spawn<GameSaveManager>();
            Assert.Same(placed, GameSaveManager.Instance);
            GameSaveManager duplicate = Spawn<GameSaveManager>();
            StandIn.Frame();
            Assert.True(duplicate == null);
            Assert.True(placed.gameObject.scene.name == "DontDestroyOnLoad");

            ApplicationManager created = Singleton<ApplicationManager>.Instance;
            Assert.NotNull(created);
            Assert.Same(created, Singleton<ApplicationManager>.Instance);

            StandIn.Quit();
            Assert.Null(GameSaveManager.Instance);
            StandIn.Reset(DataPath);
            StandIn.Start(typeof(ApplicationManager).Assembly);
            Assert.NotNull(GameSaveManager.Instance);
        }

        [Fact]
        public void A2_SaveData()
        {
            GameSaveManager save = GameSaveManager.Instance;
            save.SetInt("UnlockedLevel", 12);
            save.SetFloat("Volume", 0.5f);
            save.SetString("SelectedLanguage", "French");
            Assert.Equal(12, PlayerPrefs.GetInt("UnlockedLevel"));
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("Volume"));
            Assert.Equal("French", PlayerPrefs.GetString("SelectedLanguage"));
            Assert.Equal(7, save.GetInt("Missing", 7));

            StandIn.Quit();
            StandIn.Reset(DataPath);
            StandIn.Start(typeof(ApplicationManager).Assembly);
            save = GameSaveManager.Instance;
            Assert.Equal(12, save.GetInt("UnlockedLevel", 0));
            Assert.Equal("French", save.GetString("SelectedLanguage", "English"));

            save.DeleteKey("UnlockedLevel");
            Assert.False(PlayerPrefs.HasKey("UnlockedLevel"));
            save.DeleteAll();
            Assert.False(PlayerPrefs.HasKey("Volume"));
        }

        [Fact]
        public void A2_PreferenceControlPicksItsStore()
        {
            PreferenceControl control = ScriptableObject.CreateInstance<PreferenceControl>();
            Set(control, "preference", "Coins");
            control.Increment(5);
            control.Increment("Coins");
            control.Deccrement("Coins");
            control.SetTrue("Music");
            Assert.Equal(5, PlayerPrefs.GetInt("Coins"));
            Assert.Equal(1, PlayerPrefs.GetInt("Music"));

            Set(control, "useGameSaveManager", true);
            control.SetInt(9);
            control.SetFalse("Music");
            Assert.Equal(9, GameSaveManager.Instance.GetInt("Coins", 0));
            Assert.Equal(0, PlayerPrefs.GetInt("Music", -1));

            // The editor's Reset message, out of play mode, wipes nothing
            StandIn.SetPlaying(false);
            control.Reset();
            StandIn.SetPlaying(true);
            Assert.Equal(9, PlayerPrefs.GetInt("Coins"));
            control.Reset();
            Assert.False(PlayerPrefs.HasKey("Coins"));
        }

        [Fact]
        public void A2_PreferenceFilterPassesOnlyWhenEveryFilterHolds()
        {
            PlayerPrefs.SetInt("UnlockedLevel", 10);
            PlayerPrefs.SetInt("Muted", 1);
            int passed = 0, failed = 0;
            DynamicValue on = new DynamicValue(true);
            PreferenceFilter filter = Spawn<PreferenceFilter>(f =>
            {
                Type filterType = typeof(PreferenceFilter).GetNestedType("Filter", System.Reflection.BindingFlags.NonPublic);
                Array filters = Array.CreateInstance(filterType, 2);
                object level = Activator.CreateInstance(filterType, true);
                Set(level, "key", "UnlockedLevel");
                Set(level, "value", new DynamicValue(12));
                Set(level, "compareMode", ComparisonMode.GREATER_THAN);
                object muted = Activator.CreateInstance(filterType, true);
                Set(muted, "key", "Muted");
                Set(muted, "value", on);
                filters.SetValue(level, 0);
                filters.SetValue(muted, 1);
                Set(f, "filters", filters);
                f.onPass.AddListener(() => passed++);
                f.onFail.AddListener(() => failed++);
            });
            Assert.Equal((1, 0), (passed, failed));

            PlayerPrefs.SetInt("UnlockedLevel", 12);
            filter.CheckFilter();
            Assert.Equal((1, 1), (passed, failed));
            PlayerPrefs.SetInt("UnlockedLevel", 11);
            PlayerPrefs.SetInt("Muted", 0);
            filter.CheckFilter();
            Assert.Equal((1, 2), (passed, failed));
            on.Value = false;
            filter.CheckFilter();
            Assert.Equal((2, 2), (passed, failed));
        }

        [Fact]
        public void A3_AppLifecycle()
        {
            ApplicationManager manager = Singleton<ApplicationManager>.Instance;
            int lost = 0;
            StateChanged onLost = () => lost++;
            ApplicationManager.onLostFocus += onLost;
            try
            {
                StandIn.Focus(false);
                Assert.Equal(1, lost);
                StandIn.Focus(true);
                StandIn.Pause(true);
                Assert.Equal(2, lost);
                Assert.True(ApplicationManager.paused);
                StandIn.Pause(false);
                Assert.Equal(2, lost);
                Assert.False(ApplicationManager.paused);
            }
            finally
            {
                ApplicationManager.onLostFocus -= onLost;
            }

            StandIn.SetDeviceOrientation(DeviceOrientation.Portrait);
            StandIn.Frame();
            StandIn.SetDeviceOrientation(DeviceOrientation.FaceUp);
            StandIn.Frame();
            Assert.Equal(DeviceOrientation.Portrait, ApplicationManager.LastScreenOrientation);
            Assert.Equal(ScreenOrientation.Portrait, ApplicationManager.LastScreenOrientation.ToScreenOrientation());

            int ran = 0;
            manager.StartCoroutine(Count(() => ran++));
            StandIn.Run(0.5f);
            Assert.Equal(3, ran);
        }

        private static IEnumerator Count(Action tick)
        {
            for (int i = 0; i < 3; i++)
            {
                tick();
                yield return new WaitForSeconds(0.1f);
            }
        }

        [Fact]
        public void A3_MemoryManagementCollectsByItsMode()
        {
            MemoryManagement smooth = Spawn<MemoryManagement>(m =>
            {
                Set(m, "memoryManagementMode", MemoryManagement.MemeoryManagementMode.SMOOTH);
                Set(m, "memoryManagementRate", 2);
            });
            int before = GC.CollectionCount(2);
            StandIn.Run(10 / 60f);
            Assert.True(GC.CollectionCount(2) - before >= 5);
            UnityEngine.Object.Destroy(smooth.gameObject);

            Spawn<MemoryManagement>(m => Set(m, "memoryManagementMode", MemoryManagement.MemeoryManagementMode.STAGGERED));
            ApplicationManager.paused = true;
            before = GC.CollectionCount(2);
            StandIn.Run(5 / 60f);
            Assert.True(GC.CollectionCount(2) - before >= 5);
            ApplicationManager.paused = false;
        }
    }
}
