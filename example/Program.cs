// The start: a console host that does Unity's part. It starts the engine stand-in, creates the
// game's objects as a scene would, runs frames, feeds input and prints what happened.
using System;
using System.Collections;
using UnityEngine;
using Zenrovan;
using Zenrovan.Audio;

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

        application.StartCoroutine(Countdown());
        StandIn.Run(1f);
        PlaySound();

        StandIn.Quit();
        Console.WriteLine("Quit: saved ExampleRuns = " + PlayerPrefs.GetInt("ExampleRuns"));
        return 0;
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
