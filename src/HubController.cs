/*
 * Drives the hub's chapter pages. A swipe axis from an IInput picks the neighbouring screen, and a
 * TransformExactMovement on the same object is aimed at that screen's position. Awake restores the
 * saved chapter from PlayerPrefs, clamps it to unlocked progress and to the screens array, and
 * snaps the transform there. ChangeChapter locks swiping and movement input for
 * transitionDisableTime seconds before EnableSwipe reopens them; HubNextLevel drives the same path
 * through CurrentChapter, and OnDestroy writes the chapter back.
 */
using UnityEngine;
using UnityEngine.Events;
using Zenrovan.UserInput;
using System;
using Zenrovan.Control.Movement;

public class HubController : MonoBehaviour
{
    public UnityEngine.Object inputObject;
    IInput input;
    //Editor friendly names for the axes you would like to use for swiping
    public string swipeAxis;

    TransformExactMovement movement;

    public GameObject[] screens;

    int currentChapter;
    public int CurrentChapter { get { return currentChapter; } set { currentChapter = value; } }

    public const string CHAPTER_PREF_KEY = "ChapterScreen";

    public static Action <int> onChapterSelected;

    public UnityEvent OnSwipe;
    public float swipeLimit = 0.5f;
    public float transitionDisableTime = 0.5f;
    bool swipeEnabled = true;

    private void Awake()
    {
        OnValidate();

        movement = GetComponent<TransformExactMovement>();

        int unlockedLevel = Zenrovan.LevelUnlocker.GetUnlockedLevel();
        // Example: unlockedLevel 24 gives 24 / 8 - 1 = 2; any value below 8 gives -1, which the
        // checks below raise to 0.
        int maxChapter = (unlockedLevel / 8) - 1;

        if (PlayerPrefs.HasKey(CHAPTER_PREF_KEY))
        {
            currentChapter = PlayerPrefs.GetInt(CHAPTER_PREF_KEY);
        }
        else
        {
            // With no saved key the hub opens on the highest unlocked chapter. Writing the key
            // lets OnDestroy save from then on, which replaces the stored 0.
            currentChapter = maxChapter;
            PlayerPrefs.SetInt(CHAPTER_PREF_KEY, 0);
        }

        if(currentChapter > maxChapter)
        {
            currentChapter = maxChapter;
        }

        if(currentChapter >= screens.Length)
        {
            currentChapter = screens.Length - 1;
        }

        // This check runs last so that a negative maxChapter still ends at 0.
        if(currentChapter < 0)
        {
            currentChapter = 0;
        }
        
        if(!FirstTimeInHubController.IsFirstTimeInHub())
        {
            // ChangeChapter also starts the input lockout, so returning visitors cannot swipe
            // during the first transitionDisableTime seconds.
            ChangeChapter();
        }

        transform.position = screens[currentChapter].transform.position;
    }

    private void OnValidate()
    {
        input = Zenrovan.ExtensionMethods.Validate(inputObject, ref inputObject);
    }

    private void OnDestroy()
    {
        if (PlayerPrefs.HasKey(CHAPTER_PREF_KEY))
        {
            PlayerPrefs.SetInt(CHAPTER_PREF_KEY, currentChapter);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (swipeEnabled)
        {
            float axis = input.GetAxis(swipeAxis);

            if (Mathf.Abs(axis) > swipeLimit)
            {
                int pageCapture = CurrentChapter;

                // A positive axis moves to the previous chapter and a negative one to the next.
                // The clamp limits paging to the screens array, not to maxChapter.
                int direction = axis > 0 ? -1 : 1;
                currentChapter = Mathf.Clamp(currentChapter + direction, 0, screens.Length - 1);
                // Called even when the clamp left the chapter unchanged, so a swipe at either end
                // still locks input briefly; OnSwipe fires only on a real change.
                ChangeChapter();

                if (pageCapture != CurrentChapter)
                {
                    OnSwipe.Invoke();
                }
            }
        }
    }

    public void ChangeChapter()
    {
        swipeEnabled = false;
        movement.InputEnabled = false;
        movement.DefaultPosition = screens[currentChapter].transform.position;
        // EnableSwipe is looked up by name, so renaming it stops input from being re-enabled.
        Invoke("EnableSwipe", transitionDisableTime);
    }

    public void InvokeOnSwipe()
    {
        OnSwipe.Invoke();
    }

    void EnableSwipe()
    {
        swipeEnabled = true;
        movement.InputEnabled = true;
    }
}
