/*
 * Lets a click skip the prologue opener once the image is nearly opaque. After this object has
 * been destroyed once, a stored PlayerPrefs flag lets any click skip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PrologueOpenerController : MonoBehaviour
{
	private const string PlayerPrefsKey = "PrologueOpenerCanSkip";
	
	public UnityEvent OnSkip;

	public Image image;

	public void OnClick()
	{
	   if (PlayerPrefs.GetInt(PlayerPrefsKey, 0) == 1 || image.color.a > 0.9f)
	   {
	       OnSkip.Invoke();
	   }
	}


	private void OnDestroy()
	{
	      PlayerPrefs.SetInt(PlayerPrefsKey, 1);
	}
}
