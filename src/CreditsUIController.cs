using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenrovan.Audio;
using TMPro;

/// <summary>
/// This class controls the credits scene
/// </summary>
public class CreditsUIController : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// The credit elements
    /// </summary>
    [SerializeField]
    GameObject[] credits;
    /// <summary>
    /// The themes of the scenes that accompany the credits
    /// </summary>
    [SerializeField]
    string[] themes;
    /// <summary>
    /// The duration of each element on the screen  
    /// </summary>
    [SerializeField]
    float[] duration;
    /// <summary>
    /// Animator for fades
    /// </summary>
    [SerializeField]
    Animator fadeAnimator;
    /// <summary>
    /// Audio player
    /// </summary>
    [SerializeField]
    AudioPlayer audioPlayer;
    /// <summary>
    /// Background music
    /// </summary>
    [SerializeField]
    AudioClip backgroundMusic;
    /// <summary>
    /// The text for the game version
    /// </summary>
    [SerializeField]
    TextMeshProUGUI versionText;
    /// <summary>
    /// The xbox buttons
    /// </summary>
    [SerializeField]
    GameObject xboxButtons;
    /// <summary>
    /// The camera transform
    /// </summary>
    [SerializeField]
    Transform cameraTransform;
    /// <summary>
    /// The time the current credit started
    /// </summary>
    float startTime;
    /// <summary>
    /// Index of the current credit
    /// </summary>
    int creditsIndex;
    /// <summary>
    /// True if the scene is changing
    /// </summary>
    bool changing;
    #endregion

    #region Lifecycle
    /// <summary>
    /// Start is called on the first frame
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator Start()
    {
        versionText.text = "v" + Application.version;
        audioPlayer.FadeAudio(backgroundMusic, 0, 1, AudioPlayer.AudioSpace.LOCAL, "Music".GetHashCode());
        int index = creditsIndex % themes.Length;
        SceneManager.LoadSceneAsync(themes[index], LoadSceneMode.Additive);
        credits[creditsIndex].SetActive(true);
        startTime = Time.time;
        changing = true;
        yield return new WaitForSeconds(1);
        fadeAnimator.SetBool("FadeIn", true);
        changing = false;
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        if(Time.time - startTime > duration[creditsIndex] && !changing)
        {
            StartCoroutine(ChangeCredits());
        }
    }


    /// <summary>
    /// Changes the credits
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator ChangeCredits()
    {
        changing = true;
        startTime = Time.time;
        fadeAnimator.SetBool("FadeIn", false);
        yield return new WaitForSeconds(1);
        int index = creditsIndex % themes.Length;

        if(creditsIndex != credits.Length - 1)
        {
            SceneManager.UnloadSceneAsync(themes[index]);
        }//end if
        

        credits[creditsIndex].SetActive(false);
        creditsIndex++;
        index = creditsIndex % themes.Length;

        if(index > 5)
        {
            cameraTransform.localEulerAngles = new Vector3(0, 0, 180);
        }
        else
        {
            cameraTransform.localEulerAngles = Vector3.zero;
        }//end if else
      

        if (creditsIndex >= credits.Length)
        {
            ExitCredits();
            changing = false;
            yield break;
        }//end if

        if(creditsIndex == credits.Length - 1)
        {
            audioPlayer.FadeAudio("Music".GetHashCode(), 0);
            credits[creditsIndex].SetActive(true);
            yield return new WaitForSeconds(1);
            fadeAnimator.SetBool("FadeIn", true);
            changing = false;
            yield break;
        }//end if
        else
        {
            SceneManager.LoadSceneAsync(themes[index], LoadSceneMode.Additive);
        }//end if else

        credits[creditsIndex].SetActive(true);
        yield return new WaitForSeconds(1);
        fadeAnimator.SetBool("FadeIn", true);
        changing = false;
    }

    #endregion

    #region MyMethods
    /// <summary>
    /// Fades out the music and loads the hub scene
    /// </summary>
    public void ExitCredits()
    {
        audioPlayer.FadeAudio("Music".GetHashCode(), 0);

        SceneManager.LoadScene("Hub");
    }

    /// <summary>
    /// Exits the credit from the XBOX controller
    /// </summary>
    public void ExitCreditsFromController()
    {
        if(xboxButtons.activeSelf)
        {
            ExitCredits();
        }
    }

    /// <summary>
    /// Changes the credits from the controller
    /// </summary>
    public void NextScreenFromController()
    {
        if(xboxButtons.activeSelf)
        {
            NextScreen();
        }
    }

    /// <summary>
    /// Changes to the next screen
    /// </summary>
    public void NextScreen()
    {
        if(!changing)
        {
            StartCoroutine(ChangeCredits());
        }
    }
    #endregion
}
