/*
 * Stores one language's ID-to-text table in a sorted dictionary. Unity cannot serialize
 * dictionaries, so the table is copied into two parallel lists before saving and rebuilt from them
 * after loading. A lookup for an unknown ID returns the ID itself.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Object/Localization Data")]
public class LocalizationData : ScriptableObject, ISerializationCallbackReceiver
{
	[SerializeField] private List<string> _keys = new List<string>();
	[SerializeField] private List<string> _values = new List<string>();

	public SortedDictionary<string, string> localizedStrings = new SortedDictionary<string, string>();

	public void OnBeforeSerialize()
	{
		_keys.Clear();
		_values.Clear();

		foreach (KeyValuePair<string, string> kvp in localizedStrings)
		{
			_keys.Add(kvp.Key);
			_values.Add(kvp.Value);
		}
	}

	public void OnAfterDeserialize()
	{
		localizedStrings = new SortedDictionary<string, string>();

		// Only indexes present in both lists are read, so extra keys or values are dropped. A
		// duplicate key makes Add throw here.
		for (int i = 0; i != Mathf.Min(_keys.Count, _values.Count); i++)
		{
			localizedStrings.Add(_keys[i], _values[i]);
		}
	}

	public string GetLocalizedString(string ID)
	{
		if (localizedStrings.ContainsKey(ID))
			return localizedStrings[ID];
		return ID;
	}
}
