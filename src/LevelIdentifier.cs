/*
 * Shows the current scene's name, the application version and " Free" in a text, refreshing on
 * start and after each scene load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Zenrovan.SceneUtility;

public class LevelIdentifier : MonoBehaviour
{
	public SceneControls sceneControls;
	public Text levelText;

	private void Start()
	{
	    UpdateLevelName(SceneManager.GetActiveScene(), LoadSceneMode.Single);
	    SceneManager.sceneLoaded += UpdateLevelName;
	}
	
	private void OnDestroy()
	{
	    SceneManager.sceneLoaded -= UpdateLevelName;
	}
	
	/// <summary>
	/// Both parameters are ignored; the text comes from sceneControls.CurrentScene, and nothing
	/// changes while that is null.
	/// </summary>
	public void UpdateLevelName(Scene scene, LoadSceneMode mode)
	{
	    if (sceneControls.CurrentScene != null)
	    {
		levelText.text = sceneControls.CurrentScene.name;
		levelText.text += "\nv" + Application.version;
		levelText.text += " Free";
	    }
	}


}
