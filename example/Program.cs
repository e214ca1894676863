// The start: a console host that does Unity's part. It starts the engine stand-in, creates the
// game's objects as a scene would, runs frames, feeds input and prints what happened.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenrovan;
using Zenrovan.Audio;
using Zenrovan.Events;
using Zenrovan.SceneUtility;

public static class Program
{
    public static int Main(string[] args)
    {
        StandIn.Reset(args.Length > 0 ? args[0] : null);
        StandIn.Start(typeof(ApplicationManager).Assembly);

        ApplicationManager application = Singleton<ApplicationManager>.Instance;
        GameSaveManager save = GameSaveManager.Instance;
        int runs = save.GetInt("ExampleRuns", 0);
        Console.WriteLine("Started: " + application.name + " and " + save.name + " are up; earlier runs saved: " + runs);
        save.SetInt("ExampleRuns", runs + 1);
        LocalizationManager localization = LocalizationManager.Instance;
        Console.WriteLine("Localization (" + localization.GetLanguage() + "): Chapter1 reads \"" + localization.GetLocalizedString("Chapter1") + "\"");

        application.StartCoroutine(Countdown());
        StandIn.Run(1f);
        PlaySound();

        PlayLevel();

        StandIn.Quit();
        Console.WriteLine("Quit: saved ExampleRuns = " + PlayerPrefs.GetInt("ExampleRuns"));
        return 0;
    }

    /// <summary>Launches level 9 through LevelLoader, then finishes it, which saves the progress.</summary>
    private static void PlayLevel()
    {
        // The level's data as the editor keeps it, and its content as its scene builder makes it
        SceneData data = ScriptableObject.CreateInstance<SceneData>();
        data.name = "C1Level1";
        StandIn.SetField(data, "sceneName", data.name);
        data.Initialize(new Dictionary<string, object> { { "LevelNumber", 9 }, { "Chapter", 1 } });
        SceneControls scenes = ScriptableObject.CreateInstance<SceneControls>();
        StandIn.SetField(scenes, "scenes", new[] { data });
        GlobalEvent finishLevel = ScriptableObject.CreateInstance<GlobalEvent>();
        PuzzleLevel puzzle = null;
        PuzzleLevel.Register(2, built =>
        {
            puzzle = built;
            GameObject level = new GameObject("Level");
            StandIn.SetField(level.AddComponent<SceneBuilder>(), "sceneName", data.name);
            LevelUnlocker unlocker = level.AddComponent<LevelUnlocker>();
            StandIn.SetField(unlocker, "sceneControls", scenes);
            StandIn.SetField(unlocker, "finishLevelEvent", finishLevel);
        });
        new GameObject("SocialPlatformManager").AddComponent<SocialPlatformManager>();
        LevelUnlocker.ReloadUnlockedLevel();

        LevelLoader loader = ScriptableObject.CreateInstance<LevelLoader>();
        loader.sceneControls = scenes;
        loader.preEnterLevelEvent = Announce("preEnterLevelEvent");
        loader.transitionEvent = Announce("transitionEvent");
        loader.enterLevelEvent = Announce("enterLevelEvent");
        loader.transitionDelay = 0.25f;
        loader.enterDelay = 0.5f;
        loader.openLevelDelay = 0.75f;
        SceneControls.onSceneStart += () => Console.WriteLine("Scene " + SceneManager.GetActiveScene().name + " started at "
            + Time.time.ToString("0.00") + "s: level " + scenes.GetSceneProperty<int>(scenes.CurrentScene, "LevelNumber"));
        Console.WriteLine("LevelLoader.LoadLevel(\"C1Level1\"); unlocked level before: " + LevelUnlocker.GetUnlockedLevel());
        loader.LoadLevel(data.name);
        StandIn.Run(1f);
        PlayPuzzle(puzzle);

        finishLevel.InvokeGlobal();
        Console.WriteLine("Level finished: UnlockedLevel = " + PlayerPrefs.GetInt("UnlockedLevel") + ", achievements reported: "
            + (StandIn.Achievements.Count == 0 ? "none" : string.Join(", ", StandIn.Achievements.Select(a => a.id))));
    }

    /// <summary>Clicks the block button, drags the block onto its solution, releases it, then asks for a hint.</summary>
    private static void PlayPuzzle(PuzzleLevel level)
    {
        new GameObject("NotificationManager").AddComponent<NotificationManager>();
        CursorController cursor = Singleton<CursorController>.Instance;
        BlockController block = level.PressButton();
        string result = "none";
        block.matchTarget.onMatch.AddListener(() => result = "onMatch");
        block.matchTarget.onMismatch.AddListener(() => result = "onMismatch");
        Console.WriteLine("Puzzle: the block button spawned " + block.name + ", selected: " + block.IsSelected + "; stock left " + level.Inventory.GetCount(level.Block));
        level.DragTo(PuzzleLevel.Slots[0], 10);
        Console.WriteLine("Puzzle: dragged onto the slot: the block at " + block.transform.position + ", its mirror at " + block.MirrorTransform.transform.position);
        level.Release();
        Console.WriteLine("Puzzle: released: match result " + result + ", selected: " + block.IsSelected + "; stock left " + level.Inventory.GetCount(level.Block));
        level.Hints.CheckNextHint();
        StandIn.Run(2f);
        BlockController ghost = BlockController.AllBlockControllers.LastOrDefault(b => b.IsHint());
        Console.WriteLine(ghost != null ? "Puzzle: a hint placed a ghost block at " + ghost.transform.position
            : "Puzzle: no hints left: the hints store opened with " + level.Store.GetComponentsInChildren<IAPStoreButton>().Length / 2 + " offers");
        Console.WriteLine("Puzzle: saved hints: " + GameSaveManager.Instance.GetInt("AvailableHints", 3) + "; gamepad in use: " + CursorController.UsingController
            + " (" + cursor.name + ")");
    }

    private static GlobalEvent Announce(string name)
    {
        EventHandlerBasic handler = new EventHandlerBasic { globalEvent = ScriptableObject.CreateInstance<GlobalEvent>() };
        handler.Initialize(null);
        handler.onInvoke += () => Console.WriteLine(name + " at " + Time.time.ToString("0.00") + "s");
        return handler.globalEvent;
    }

    private static IEnumerator Countdown()
    {
        for (int i = 3; i > 0; i--)
        {
            Console.WriteLine("Coroutine on ApplicationManager: " + i + " at " + Time.time.ToString("0.00") + "s");
            yield return new WaitForSeconds(0.25f);
        }
        Console.WriteLine("Coroutine on ApplicationManager: done at frame " + Time.frameCount);
    }

    // Audio over the pool: the sound's source comes from a pool and goes back to it when the sound ends.
    private static void PlaySound()
    {
        AudioClip clip = AudioClip.Create("Chime", 22050, 1, 44100, false);
        AudioSource source = AudioManager.Instance.PlayWorldAudio(clip, Vector3.zero, ScriptableObject.CreateInstance<AudioSetting>());
        Console.WriteLine("Audio: " + clip.name + " plays from a pooled source: " + source.isPlaying);
        StandIn.Run(1f);
        Console.WriteLine("Audio: after its " + clip.length + "s the source is back in its pool: " + !source.gameObject.activeSelf);
    }
}
