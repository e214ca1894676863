/*
 * Receives hub character animation events; each public handler starts a coroutine that times
 * sounds, the portal mask and particle effects after the event fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenrovan.Audio;

namespace Zenrovan
{
	public class HubCharacterEvents : MonoBehaviour
	{
		public AudioClip fallLandAudio;
		public AudioClip dustOffAudio;
		public AudioCollection vineSwipeAudio;
		public GameObject dustOffEffect;
		public GameObject portalMask;
		public ParticleSystem mirrorCharacterGlowEffect;

		[SerializeField] AudioPlayer audioPlayer;
		
		/// <summary>
		/// Falls back to an AudioPlayer on the same object when none is assigned in the inspector.
		/// </summary>
		void Start()
		{
			if (audioPlayer == null)
			{
				audioPlayer = GetComponent<AudioPlayer>();
			}
		}

		public void OnHubPortalFallOut()
		{
			StartCoroutine(DelayOnHubPortalFallOut());
		}

		IEnumerator DelayOnHubPortalFallOut()
		{
			portalMask.SetActive(true);
			yield return new WaitForSeconds(0.3f);

			portalMask.SetActive(false);
			yield return new WaitForSeconds(0.1f);
			audioPlayer.PlayLocalAudio(fallLandAudio);
		}

		public void OnHubPortalFallGetUp()
		{
			StartCoroutine(DelayOnHubPortalFallGetUp());
		}

		IEnumerator DelayOnHubPortalFallGetUp()
		{
			yield return new WaitForSeconds(0.6f);
			audioPlayer.PlayLocalAudio(dustOffAudio);
			dustOffEffect.SetActive(true);
		}

		public void OnHubPortalGetInto()
		{
			StartCoroutine(DelayOnHubPortalGetInto());
		}

		IEnumerator DelayOnHubPortalGetInto()
		{
			yield return new WaitForSeconds(0.4f);
			vineSwipeAudio.PlayRandomLocalClip(transform);

			yield return new WaitForSeconds(0.2f);
			mirrorCharacterGlowEffect.Stop();
		}

		/// <summary>
		/// Only the get-up coroutine turns the dust effect on, so disabling it here makes the next
		/// get-up activate it from an inactive state.
		/// </summary>
		public void OnDisable()
		{
			dustOffEffect.SetActive(false);
		}
	}
}
