/*
 * Localizes a legacy UI Text label in the same way, with no suffix. The first text seen becomes
 * the ID, and the label is translated again whenever the language changes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizeText : MonoBehaviour
{
    string originalStringID = string.Empty;

    void Awake()
    {
        // Subscribing first and then translating at once keeps the label current both now and
        // after later SetLanguage calls.
        LocalizationManager.Instance.OnLanguageChanged += OnLanguageChanged;
        OnLanguageChanged();
    }

    void OnDestroy()
    {
		// Unsubscribing is skipped when the manager is already destroyed.
		if (LocalizationManager.Instance == null)
			return;
        LocalizationManager.Instance.OnLanguageChanged -= OnLanguageChanged;
    }

    public void OnLanguageChanged()
    {
        Text text = GetComponent<Text>();

        if (string.IsNullOrEmpty(originalStringID))
            originalStringID = text.text;
        
        text.text = LocalizationManager.Instance.GetLocalizedString(originalStringID);
    }

    public void ReLocalize()
    {
        Text text = GetComponent<Text>();
        originalStringID = text.text;
        
        text.text = LocalizationManager.Instance.GetLocalizedString(originalStringID);
    }
}
