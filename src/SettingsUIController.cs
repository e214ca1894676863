/*
 * Drives the settings screen. It hides the "Backing" objects at indices 0 and 2 found by
 * NotificationManager.FindGameObject, resets saved progress, preferences and volume on request,
 * opens the credits and quits. Releasing Escape in any frame hands off to
 * NotificationManager.QuitGame.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;
using System.Text;
using Zenrovan;
using Zenrovan.Audio;

public class SettingsUIController : MonoBehaviour
{
    [SerializeField]
    GameObject resetConfirmPrompt;

    [SerializeField]
    AudioMixer audioMixer;    
    
    [SerializeField]
    MixerControl musicMixerControl;

    [SerializeField]
    MixerControl sfxMixerControl;

    private void Start()
    {
	LoadSettings();

	if (NotificationManager.FindGameObject(gameObject, "Backing", 0) != null)
	{
	    NotificationManager.FindGameObject(gameObject, "Backing", 0).SetActive(false);
	}
	
	if (NotificationManager.FindGameObject(gameObject, "Backing", 2) != null)
	{
	    NotificationManager.FindGameObject(gameObject, "Backing", 2).SetActive(false);
	}
    }

    void LoadSettings()
    {
    }

    /// <summary>
    /// Inserts a space before each uppercase letter not already preceded by a space, copying the
    /// first character as is, so "MusicVolume" becomes "Music Volume" and "ABC" becomes "A B C".
    /// Null or empty input gives an empty string.
    /// </summary>
    private string AddSpacesToSentence(string text)
    {
        if (string.IsNullOrEmpty(text))
        return string.Empty;
        // Twice the length covers the worst case of a space before every character.
        StringBuilder newText = new StringBuilder(text.Length * 2);
        newText.Append(text[0]);
        for (int i = 1; i < text.Length; i++)
        {
            if (char.IsUpper(text[i]) && text[i - 1] != ' ')
	    {
                newText.Append(' ');
	    }
            newText.Append(text[i]);
        }
        return newText.ToString();
    }

    /// <summary>
    /// Clears unlocked levels, the first-time hub flag, a save-manager key and the listed
    /// PlayerPrefs keys, then turns both mixer controls off and puts MasterVolume back to 0 dB.
    /// </summary>
    public void ResetGame()
    {
	LevelUnlocker.DeleteUnlockedLevel(true);
	
	FirstTimeInHubController.DeleteFirstTimeInHub(true);

	Singleton<GameSaveManager>.Instance.DeleteKey("StartSceneLoadingScene");
	PlayerPrefs.DeleteKey("ChapterScreen");
	PlayerPrefs.DeleteKey("PrefferedOrientation");

	PlayerPrefs.DeleteKey("MixerControlMusicVolume");
	PlayerPrefs.DeleteKey("MixerControlEffectsVolume");

	musicMixerControl.Toggle(false);
	sfxMixerControl.Toggle(false);
	audioMixer.SetFloat("MasterVolume", 0);
	
    }

    public void ShowCredits()
    {
        SceneManager.LoadScene("Credits");
    }

    public bool IsResetConfirmPromptVisible()
    {
	return resetConfirmPrompt.activeInHierarchy;
    }

    public void QuitGame()
    {
	// Destroys the PlatformerCharacter2D's GameObject, if one exists, before quitting;
	// Application.Quit has no effect in the editor.
	var survariumController = GameObject.FindObjectOfType<PlatformerCharacter2D>();
	if (survariumController != null)
	{
	    GameObject.Destroy(survariumController.gameObject);
	}

	Application.Quit();
    }

    void Update()
    {
	if (Input.GetKeyUp(KeyCode.Escape))
	{
	    NotificationManager.QuitGame();
	}
    }
}
