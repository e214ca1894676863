/*
 * A ScriptableObject asset whose public methods write integer player preferences to one of three
 * stores. Two flags pick the store: GameSaveManager when useGameSaveManager is set, else
 * ZPlayerPrefs when useEncryption is set, else PlayerPrefs. True and false are stored as 1 and 0.
 * Methods taking a string act on that key, and methods taking an int act on the serialized
 * preference key. Each call is a single read-modify-write on the chosen store, and nothing is
 * cached between calls.
 */
using UnityEngine;

namespace Zenrovan.Utility
{
    /// <summary>
    /// Allows da designer the set player prefs as desired
    /// </summary>
    [CreateAssetMenu(menuName = "Scriptable Object/Preference Control")]
    public class PreferenceControl : ScriptableObject
    {
        [Tooltip("The current preference we are editing")]
        [SerializeField]
        string preference; //The preference to set
        [SerializeField]
        bool useEncryption;
        /// <summary>
        /// Checked before useEncryption in every method, so when both flags are set the save
        /// manager is used and encryption is ignored.
        /// </summary>
        [SerializeField]
        bool useGameSaveManager;
        
        /// <summary>
        /// Resets all player preferences. This will wipe previously saved player settings
        /// </summary>
        public void Reset()
        {
            // Unity also sends Reset to a new asset and on the inspector's Reset, out of play
            // mode; only a call in play wipes the preferences.
            if (!Application.isPlaying)
            {
                return;
            }
            // With the save manager, the early return leaves PlayerPrefs untouched. Otherwise
            // PlayerPrefs.DeleteAll runs, whether or not useEncryption is set.
            if(useGameSaveManager)
            {
                GameSaveManager.Instance.DeleteAll();
                return;
            }
            PlayerPrefs.DeleteAll();
        }
       
        /// <summary>
        /// Sets the specified preference to true
        /// </summary>
        public void SetTrue(string preference)
        {
            if(useGameSaveManager)
            {
                GameSaveManager.Instance.SetInt(preference, 1);
            }
            else if(useEncryption)
            {
                ZPlayerPrefs.SetInt(preference, 1);
            }
            else
            {
                PlayerPrefs.SetInt(preference, 1);
            }
        }

        /// <summary>
        /// Sets the specified preference to false
        /// </summary>
        public void SetFalse(string preference)
        {
            if(useGameSaveManager)
            {
                GameSaveManager.Instance.SetInt(preference, 0);
            }
            else if (useEncryption)
            {
                ZPlayerPrefs.SetInt(preference, 0);
            }
            else
            {
                PlayerPrefs.SetInt(preference, 0);
            }
        }
        
        /// <summary>
        /// Increments the preference by 1
        /// </summary>
        public void Increment(string preference)
        {
            if (useGameSaveManager)
            {
                // A key the save manager does not have is read as 0 here, so incrementing a new
                // key stores 1.
                GameSaveManager.Instance.SetInt(preference, GameSaveManager.Instance.GetInt(preference, 0) + 1);
            }
            else if (useEncryption)
            {
                ZPlayerPrefs.SetInt(preference, ZPlayerPrefs.GetInt(preference) + 1);
            }
            else
            {
                // PlayerPrefs.GetInt returns 0 for an unknown key, so a new key becomes 1.
                PlayerPrefs.SetInt(preference, PlayerPrefs.GetInt(preference) + 1);
            }
        }
        
        /// <summary>
        /// Increments the preference by the amount
        /// </summary>
        public void Increment(int amount)
        {
            // The argument type decides which overload runs: Increment("Coins") adds 1 to the key
            // Coins, while Increment(5) adds 5 to the serialized preference key.
            if (useGameSaveManager)
            {
                GameSaveManager.Instance.SetInt(preference, GameSaveManager.Instance.GetInt(preference, 0) + amount);
            }
            else if (useEncryption)
            {
                ZPlayerPrefs.SetInt(preference, ZPlayerPrefs.GetInt(preference) + amount);
            }
            else
            {
                // The addition is unchecked int arithmetic, so going past int.MaxValue wraps
                // around to a negative value.
                PlayerPrefs.SetInt(preference, PlayerPrefs.GetInt(preference) + amount);
            }
        }
        
        /// <summary>
        /// Decrements the preference by 1
        /// </summary>
        public void Deccrement(string preference)
        {
            if (useGameSaveManager)
            {
                GameSaveManager.Instance.SetInt(preference, GameSaveManager.Instance.GetInt(preference, 0) - 1);
            }
            else if (useEncryption)
            {
                ZPlayerPrefs.SetInt(preference, ZPlayerPrefs.GetInt(preference) - 1);
            }
            else
            {
                PlayerPrefs.SetInt(preference, PlayerPrefs.GetInt(preference) - 1);
            }
        }
        
        /// <summary>
        /// Decrements the preference by the amount
        /// </summary>
        public void Deccrement(int amount)
        {
            // A negative amount raises the value: a stored 3 decremented by -2 becomes 5.
            if (useGameSaveManager)
            {
                GameSaveManager.Instance.SetInt(preference, GameSaveManager.Instance.GetInt(preference, 0) - amount);
            }
            else if (useEncryption)
            {
                ZPlayerPrefs.SetInt(preference, ZPlayerPrefs.GetInt(preference) - amount);
            }
            else
            {
                PlayerPrefs.SetInt(preference, PlayerPrefs.GetInt(preference) - amount);
            }
        }
        
        /// <summary>
        /// Sets a preference to an int value
        /// </summary>
        public  void SetInt(int value)
        {
            // Writes without reading first, so it also creates the key if it is missing.
            if (useGameSaveManager)
            {
                GameSaveManager.Instance.SetInt(preference, value);
            }
            else if (useEncryption)
            {
                ZPlayerPrefs.SetInt(preference, value);
            }
            else
            {
                PlayerPrefs.SetInt(preference, value);
            }
        }
    }
}
