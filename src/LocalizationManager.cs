/*
 * Singleton that keeps the chosen language's LocalizationData loaded and serves lookups from it.
 * The language name lives in PlayerPrefs, defaults to the system language, and names an asset
 * under Resources/Localization. SetLanguage saves the choice, reloads, then raises
 * OnLanguageChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : Zenrovan.Singleton<LocalizationManager>
{
	private const string PREFS_KEY = "SelectedLanguage";

	[SerializeField]
	private LocalizationData localizationData;

	private SortedDictionary<string, string> localizedStrings;

	public event Action OnLanguageChanged;

	protected override void Awake()
	{
		base.Awake();
		LoadLocalizationData();
	}

	public string GetLocalizedString(string ID)
	{
		if (localizationData != null)
			return localizationData.GetLocalizedString(ID);

		return ID;
	}

	public void SetLanguage(string language)
	{
		// Picking the language already in effect skips the reload and the event.
		if (GetLanguage () == language)
			return;

		PlayerPrefs.SetString(PREFS_KEY, language);
		LoadLocalizationData();

		if ( OnLanguageChanged != null )
			OnLanguageChanged();
	}

	public string GetLanguage()
	{
		return PlayerPrefs.GetString(PREFS_KEY, Application.systemLanguage.ToString());
	}

	private void LoadLocalizationData()
	{
		localizationData = Resources.Load("Localization/"+PlayerPrefs.GetString(PREFS_KEY, Application.systemLanguage.ToString()), typeof(LocalizationData)) as LocalizationData;

		// A missing asset for that language falls back to English. If English is also missing,
		// lookups return IDs unchanged.
		if (localizationData == null)
			localizationData = Resources.Load("Localization/English", typeof(LocalizationData)) as LocalizationData;
	}
}
