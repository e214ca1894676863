/*
 * Mirrors the object horizontally on Awake when the "UIOption" PlayerPrefs value is 1, so a scale
 * of (1, 1, 1) becomes (-1, 1, 1); otherwise the scale is kept.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIFlip : MonoBehaviour
{
	private Vector3              defaultScale;
	private const string UI_OPTION_PREF_KEY = "UIOption";

	private void Awake()
	{
	    defaultScale = transform.localScale;
	    bool isLeft = PlayerPrefs.GetInt(UI_OPTION_PREF_KEY, 0) == 1;
	    if (isLeft)
	    {
		transform.localScale = new Vector3(-defaultScale.x, defaultScale.y, defaultScale.z);
	    }
	    else
	    {
		transform.localScale = new Vector3(defaultScale.x, defaultScale.y, defaultScale.z);
	    }
	}
}
