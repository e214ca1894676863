/*
 * Shows scene-dependent text in the attached Text, either the active scene's name or a configured
 * string for that scene. The update runs as a coroutine a quarter second after each enable and
 * after each SceneControls.onSceneStart event. Awake subscribes and OnDestroy unsubscribes, so the
 * subscription lasts the object's whole life, not just its enabled time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenrovan.SceneUtility;
using System.Collections;

namespace Zenrovan.UI
{
	[ RequireComponent( typeof( Text ) ) ]
	public class SceneText : MonoBehaviour
	{
		[ System.Serializable ]
		private class SceneTextConversion
		{
			[ Tooltip( "The name of the scene that we are looking for" ) ]
			[ SerializeField ]
			private string sceneName;

			[ Tooltip( "The text value to display" ) ]
			[ SerializeField ]
			private string textValue;

			/// <summary>
			/// Writes only on an exact name match; otherwise the text is left as it is.
			/// </summary>
			public void TryApply( Text text )
			{
				if ( SceneManager.GetActiveScene().name == sceneName )
				{
					text.text = textValue;
				}
			}
		}

		[ SerializeField ]
		[ Tooltip( "If we should just display the scene name" ) ]
		private bool useSceneName;

		[ SerializeField ]
		[ Tooltip( "All of the scene text values" ) ]
		private SceneTextConversion[] sceneTextConversions;

		private Text text;

		private void Awake()
		{
			text = GetComponent< Text >();

			SceneControls.onSceneStart += OnEnable;
		}

		private void OnEnable()
		{
			StartCoroutine( UpdateName() );
		}

		private void OnDestroy()
		{
			SceneControls.onSceneStart -= OnEnable;
		}

		private IEnumerator UpdateName()
		{
			yield return new WaitForSeconds( 0.25f );

			if ( useSceneName )
			{
				text.text = SceneManager.GetActiveScene().name;
			}
			else
			{
				// Every entry is tried, so if several share a scene name the last one wins; if
				// none match, the previous text stays.
				for ( int i = 0; i < sceneTextConversions.Length; i++ )
				{
					sceneTextConversions[ i ].TryApply( text );
				}
			}
		}
	}
}
