/*
 * Runs one chapter's portal in the hub. Awake uses the unlocked level, the last level played and
 * how the hub was entered to pick one of three states: already open (component disabled), just
 * completed (disabled with effects hidden), or still locked (left enabled so Update makes it
 * float). Update drifts the locked portal with slow Perlin noise plus a click offset that eases
 * toward a random target for five seconds, then returns to zero over twenty-five more. Focus
 * changes fade objects, start or stop particles and audio, and fly the wheel buttons out or in.
 */
using System.Collections;
using Zenrovan;
using Zenrovan.Audio;
using UnityEngine;

public class ChapterWheelController : MonoBehaviour
{

    public int chapterNumber;
    public GameObject chapterEffectParent;
    public ParticleSystem[] particleSystems;
    public ParticleSystem[] environmentParticles;
    public GameObject[] objects;
    public Animator[] objectAnimators;
    public ButtonLoader[] wheelButtons;
    public Transform portal;
    public Animator portalAnimator;
    public HubPortalController hubPortalController;
    public AudioPlayer audioPlayer;
    public AudioCollection dissolveAudio;
    public AudioClip clickAudio;
    public ParticleSystem fogParticle;
    public Color fogParticleColor;
    private Vector3 originalPosition;
    private float randomOffset;
    private float perlinSampleScale = 0.1f;
    private float clickTime;
    private float distance = 10f;
    private Vector2 targetOffset;
    private Vector2 currentOffset;

    void Awake()
    {
        var unlockedLevel = LevelUnlocker.GetUnlockedLevel();

        // A chapter is done at chapterNumber * 8 levels; for chapter 2, more than 16 unlocked, or
        // exactly 16 when not just finished in play, opens the portal. Chapter 1 stays closed on
        // the first hub visit.
        if (unlockedLevel > chapterNumber * 8f || unlockedLevel == chapterNumber * 8f && (ButtonLoader.LastLevelPlayed != unlockedLevel || HubNextLevel.enterHubFromMenu))
        {
            enabled = false;

            if (!(chapterNumber == 1 && FirstTimeInHubController.IsFirstTimeInHub()))
            {
                portalAnimator.SetBool("Open", true);
            }
        }
        else if (unlockedLevel == chapterNumber * 8f && ButtonLoader.LastLevelPlayed == unlockedLevel && !HubNextLevel.enterHubFromMenu)
        {
            // Just finished this chapter's last level: the portal stays still, and the effects
            // stay hidden until the button-driven sequence runs.
            enabled = false;
            chapterEffectParent.SetActive(false);
        }
        else
        {
            randomOffset = Random.Range(0f, 100f);
            originalPosition = portal.position;
            enabled = true;
            chapterEffectParent.SetActive(false);
        }
    }

    void Update()
    {
        // Scaled so that timePassed reaches 1 after 5 s and 6 after 30 s; the first phase chases
        // the target and the second blends from target back to zero.
        var timePassed = (Time.time - clickTime) * 0.2f;
        if (timePassed < 1)
        {
            currentOffset.x = Mathf.Lerp(currentOffset.x, targetOffset.x, timePassed);
            currentOffset.y = Mathf.Lerp(currentOffset.y, targetOffset.y, timePassed);
        }
        else if (timePassed < 6f)
        {
            var weight = (timePassed - 1f) * 0.2f;
            currentOffset.x = Mathf.Lerp(targetOffset.x, 0, weight);
            currentOffset.y = Mathf.Lerp(targetOffset.y, 0, weight);
        }
        else
        {
            currentOffset = Vector2.zero;
        }

        // Noise moves x by up to ±10 and y by up to ±5; the 0.1 sample scale keeps the drift slow.
        var x = originalPosition.x + (Mathf.PerlinNoise(Time.time * perlinSampleScale + randomOffset, 0) - 0.5f) * distance * 2f;
        var y = originalPosition.y + ((Mathf.PerlinNoise(0, Time.time * perlinSampleScale + randomOffset) - 0.5f) * distance);
        portal.position = new Vector3(x + currentOffset.x, y + currentOffset.y, originalPosition.z);
    }

    public void OnWheelFocus()
    {
        // The portal opens at once if already open, otherwise after a one-second delay; locked
        // chapters only get the fade, fog colour, particles and audio.
        if (LevelUnlocker.GetUnlockedLevel() >= chapterNumber * 8f && !(chapterNumber == 1 && FirstTimeInHubController.IsFirstTimeInHub()))
        {
            if (!portalAnimator.GetBool("Open"))
            {
                StartCoroutine(DelayOpenPortal());
            }
            else
            {
                chapterEffectParent.SetActive(true);
                for (var i = 0; i < wheelButtons.Length; i++)
                {
                    wheelButtons[i].AnimateFlyout();
                }
                hubPortalController.ShowPortalVines();
            }
        }

        for (var i = 0; i < objectAnimators.Length; i++)
        {
            objectAnimators[i].SetBool("FadeIn", true);
        }

        var fogParticleMain = fogParticle.main;
        fogParticleMain.startColor = fogParticleColor;

        for (var i = 0; i < environmentParticles.Length; i++)
        {
            environmentParticles[i].Play();
        }
        audioPlayer.PlayRandomWorldAudio(dissolveAudio);
    }

    public void OnWheelLostFocus()
    {
        for (var i = 0; i < environmentParticles.Length; i++)
        {
            environmentParticles[i].Stop();
        }

        for (var i = 0; i < objectAnimators.Length; i++)
        {
            objectAnimators[i].SetBool("FadeIn", false);
        }

        for (var i = 0; i < wheelButtons.Length; i++)
        {
            wheelButtons[i].AnimateFlyin();
        }

        hubPortalController.HidePortalVines();
    }

    public void StopParticles()
    {
        for (var i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
    }

    public void PlayParticles()
    {
        for (var i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].Play();
        }
    }

    public void RandomizeTargetOffset()
    {
        clickTime = Time.time;
        // Targets lie in [0, 8) on x and [0, 4) on y, and clickTime restarts the easing phases.
        targetOffset.x = Random.Range(0, distance * 0.8f);
        targetOffset.y = Random.Range(0, distance * 0.4f);
        audioPlayer.PlayLocalAudio(clickAudio);
    }

    IEnumerator DelayOpenPortal()
    {
        // The delay lets the focus change begin before the portal opens and the buttons fly out.
        yield return new WaitForSeconds(1f);
        portalAnimator.SetBool("Open", true);
        chapterEffectParent.SetActive(true);
        for (var i = 0; i < wheelButtons.Length; i++)
        {
            wheelButtons[i].AnimateFlyout();
        }
        hubPortalController.ShowPortalVines();
    }
}
