using UnityEngine;

// Handle rate app logic and GUI

public class RateAppManager : Zenrovan.Singleton<RateAppManager> 
{
	public const string RateAppPrefsKey = "AppRatedEnd3";		// Key to store if we rated the app
	public const string RateAppPrefsKey2 = "AppRatedEnd6";		// Key to store if we rated the app after network discovery

	private const string wPStoreAppID = "<wp-store-app-id>";
	private const string androidPackageName = "<android-package-name>";
	private const string iOSStoreAppID = "<ios-store-app-id>";

	// UI game object to open
	public GameObject rateAppUI;

	// Enable the game object
	public void ShowRateAppUI()
	{
		rateAppUI.SetActive(true);
	}

	// When rate app is clicked, store the preference key and
	// launch the store app
	public void OnRateAppClicked()
	{
		PlayerPrefs.SetInt(RateAppPrefsKey, 1);
		PlayerPrefs.SetInt(RateAppPrefsKey2, 1);
		rateAppUI.SetActive(false);

		string appUrl = string.Empty;

		appUrl = "market://details?id=" + androidPackageName;
		
		Application.OpenURL(appUrl);
	}

	// Disable the game object
	public void OnCancel()
	{
		rateAppUI.SetActive(false);
	}
}
