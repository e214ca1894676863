/*
 * Localizes a TextMeshPro label. The label's first text is kept as the string ID, and on each
 * language change the label is set to that ID's translation followed by the append suffix.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class LocalizeTMPText : MonoBehaviour
{
    [Multiline]
    public string append;

    string originalStringID = string.Empty;

    void Awake()
    {
        LocalizationManager.Instance.OnLanguageChanged += OnLanguageChanged;
        OnLanguageChanged();
    }

    void OnDestroy()
    {
		if (LocalizationManager.Instance == null)
			return;
        LocalizationManager.Instance.OnLanguageChanged -= OnLanguageChanged;
    }

    public void OnLanguageChanged()
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();

        // The ID is captured only once, so later refreshes look up the original key rather than
        // already translated text.
        if (string.IsNullOrEmpty(originalStringID))
            originalStringID = text.text;

        text.text = LocalizationManager.Instance.GetLocalizedString(originalStringID) + append;
    }

    public void ReLocalize()
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        // Takes the label's current text as the new ID, for after code has written a fresh key
        // into it.
        originalStringID = text.text;

        text.text = LocalizationManager.Instance.GetLocalizedString(originalStringID) + append;
    }
}
