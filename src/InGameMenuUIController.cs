/*
 * Opens and closes the in-game menu through the animator's "Enter" bool, muting the mixer's
 * MasterVolume while it is open, and restoring it and clearing UI selection when it closes.
 */
using Zenrovan;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;

public class InGameMenuUIController : MonoBehaviour
{
    [SerializeField]
    AudioMixer audioMixer = null;

    [SerializeField]
    Animator animator;

    [SerializeField]
    GameObject resumeText = null;
	
    public void ShowResumeText()
    {
	if (animator.GetBool("Enter"))
        {
            resumeText.SetActive(true);
            return;
        }
        resumeText.SetActive(false);
    }

    public void ToggleMenu()
    {
	// Toggles first, then reads the new state: opening calls NotificationManager.loadAd(0) and
	// drops MasterVolume to -80 dB, while closing returns it to 0 dB.
	animator.SetBool("Enter", !animator.GetBool("Enter"));
	if (animator.GetBool("Enter"))
	{
	    NotificationManager.loadAd(0);
	    audioMixer.SetFloat("MasterVolume", -80);
	}else{
	    audioMixer.SetFloat("MasterVolume", 0);
            EventSystem.current.SetSelectedGameObject(null);
	}
    }

    public void CloseMenu()
    {
	animator.SetBool("Enter", false);
	audioMixer.SetFloat("MasterVolume", 0);
	EventSystem.current.SetSelectedGameObject(null);	
    }

    public void ReloadUnlockedLevel()
    {
	LevelUnlocker.ReloadUnlockedLevel();
    }
}
