using UnityEngine;
using UnityEngine.Events;
using Zenrovan.Audio;

// Link portal animation to the animation layer's event
public class PortalAnimationEventHandler : MonoBehaviour 
{
	public AudioPlayer audioPlayer;
	public AudioCollection portalOpenAudio;
	public AudioCollection portalCloseAudio;
	// List of events to fire when the portal closes
	public UnityEvent onPortalClose;
	
	// Play the portal open sound
	public void PortalOpen()
	{
		if (portalOpenAudio != null)
		{
			audioPlayer.PlayRandomWorldAudio(portalOpenAudio);
		}
	}
	
	// Play the portal close sound and fire events
	public void PortalClose()
	{
		if (portalCloseAudio != null)
		{
			audioPlayer.PlayRandomWorldAudio(portalCloseAudio);
		}
		onPortalClose.Invoke();
	}
}
