/*
 * Shows a video through a RawImage once the player is prepared and producing frames, and hides the
 * object if that takes too long. An error, the end of the clip, or a call to SkipVideo all go
 * through DelayDestroy. DelayDestroy deactivates the object one frame later, detaches both
 * handlers, fades the optional audio and stops playback. PlayTrailer checks the saved
 * PurchasedLevel value. It either shows the video and raises the exit event 30 seconds later, or
 * raises the exit event straight away.
 */
using Zenrovan;
using Zenrovan.Audio;
using Zenrovan.Events;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoPlayerController : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    public RawImage rawImage;
    public AudioClip audioClip;
    public AudioPlayer audioPlayer;
    public GlobalEvent exitLevelEvent;
    private bool applicationQuiting;
    /// <summary>
    /// Budget in seconds shared by both waiting loops in Start, counted from the single startTime,
    /// so slow preparation leaves less time for the first frame.
    /// </summary>
    private float timeoutDuration = 5f;

    private IEnumerator Start()
    {
        Camera mainCamera = Camera.main;
        // In APIOnly mode the player draws nothing itself; frames reach the screen only through
        // the texture handed to the RawImage below.
        this.videoPlayer.renderMode = VideoRenderMode.APIOnly;
        this.videoPlayer.targetCamera = mainCamera;
        this.videoPlayer.aspectRatio = VideoAspectRatio.FitInside;
        // With looping on, loopPointReached fires at the end of each pass, and its handler ends
        // the video after the first pass.
        this.videoPlayer.isLooping = true;
        this.videoPlayer.skipOnDrop = true;
        this.videoPlayer.loopPointReached += new VideoPlayer.EventHandler(this.VideoPlayer_loopPointReached);
        this.videoPlayer.errorReceived += new VideoPlayer.ErrorEventHandler(this.VideoPlayer_errorReceived);
        this.videoPlayer.Prepare();
        // Taken once before both loops: for example, 3 seconds spent preparing leaves 2 seconds
        // for the texture to appear.
        float startTime = Time.time;
        while (!this.videoPlayer.isPrepared)
        {
            if (Time.time - startTime > this.timeoutDuration)
            {
                this.SkipVideo();
                yield break;
            }
            yield return null;
        }
        this.videoPlayer.Play();
        // The texture can still be null for some frames after Play, so the image is not assigned
        // until one exists.
        while (this.videoPlayer.texture == null)
        {
            if (Time.time - startTime > this.timeoutDuration)
            {
                this.SkipVideo();
                yield break;
            }
            yield return null;
        }
        yield return null;
        // White leaves the texture colours unchanged, because a RawImage multiplies its texture by
        // this colour.
        this.rawImage.color = Color.white;
        this.rawImage.texture = this.videoPlayer.texture;
        if (this.audioClip != null)
            this.audioPlayer.PlayWorldAudio(this.audioClip);
    }

    private void VideoPlayer_errorReceived(VideoPlayer source, string message)
    {
        Debug.LogError(message);
        this.SkipVideo();
    }

    private void VideoPlayer_loopPointReached(VideoPlayer source)
    {
        this.SkipVideo();
    }

    public void SkipVideo()
    {
        this.StartCoroutine(this.DelayDestroy());
    }

    private void OnDestroy()
    {
        // Unity calls OnApplicationQuit before objects are destroyed during shutdown, so the flag
        // stops a fade from starting while the app is closing.
        if (!this.applicationQuiting && this.audioClip != null)
            this.audioPlayer.FadeOutAudio(this.audioClip);
    }

    private void OnApplicationQuit()
    {
        this.applicationQuiting = true;
    }

    private IEnumerator DelayDestroy()
    {
        // Waits one frame first. The steps after SetActive(false) still run, because no yield
        // follows it, while a pending wait in Start is halted by the deactivation.
        yield return null;
        this.gameObject.SetActive(false);
        this.videoPlayer.loopPointReached -= new VideoPlayer.EventHandler(this.VideoPlayer_loopPointReached);
        this.videoPlayer.errorReceived -= new VideoPlayer.ErrorEventHandler(this.VideoPlayer_errorReceived);
        if (this.audioClip != null)
            this.audioPlayer.FadeOutAudio(this.audioClip);
        this.videoPlayer.Stop();
    }

    public void StopAmbience()
    {
        // Looks up the object by its exact name; if nothing has that name, nothing is changed.
        GameObject gameObject = GameObject.Find("Music Loop");
        if (gameObject == null)
            return;
        gameObject.SetActive(false);
    }

    public void PlayTrailer()
    {
        // A missing key reads as 24, so the trailer plays; a stored 25 or higher skips straight to
        // the exit event.
        if (Singleton<GameSaveManager>.Instance.GetInt("PurchasedLevel", 24) <= 24)
        {
            this.gameObject.SetActive(true);
            this.StopAmbience();
            // The exit is scheduled for 30 seconds later no matter how long the video runs or
            // whether it is skipped.
            this.exitLevelEvent.InvokeGlobalAfter(30f);
        }
        else
            this.exitLevelEvent.InvokeGlobal();
    }
}
