/*
 * Saves and restores a composite object in PlayerPrefs as an array of part records. Save walks
 * every DynamicPart below this object, asks each for its record relative to this transform, and
 * stores the array under the prefix followed by the key's string form. Load can first destroy the
 * current parts. It then reads the array back and, for each record, instantiates the prefab its
 * entity key maps to, parents it under this object and applies the stored data. Load can run
 * automatically from Start, and Delete removes the stored entry.
 */
namespace Zenrovan.ProceduralGeneration.ObjectBuilding
{
    using UnityEngine;
    using Zenrovan.Serialization;

    /// <summary>
    /// This creates a gameobject that can be serialized and deserialized whenever it
    /// is needed
    /// IMPORTANT: Please use unique names for your parts within an object
    /// </summary>
    public class DynamicGameObject : MonoBehaviour
    {
        // The key that is used to save this object to file
        [Tooltip("The key that is used to save this object to file")]
        [SerializeField]
        private PrefabConnection key;
        // If we should load the object on awake
        [Tooltip("If we should load the object on awake")]
        [SerializeField]
        private bool loadOnStart;
        // If we should remove all current dynamic parts when loading
        [Tooltip("If we should remove all current dynamic parts when loading")]
        [SerializeField]
        private bool clearDynamicPartsOnLoad;
        // The prefs we save to to make sure everything stays loaded in a namespace
        private const string PREFS_PREFIX = "DynamicObject";
        // If we should debug this instance
        [Tooltip("If we should debug this instance")]
        [SerializeField]
        private bool debug;

        private void Start()
        {
            if (loadOnStart)
                Load();
        }

        /// <summary>
        /// Saves the object to file
        /// </summary>
        public void Save()
        {
            // Get our child dynamic parts
            var dynamicParts = GetComponentsInChildren<DynamicPart>(true);
            // Retrieve the data
            var partData = new DynamicPartSerializer[dynamicParts.Length];
            // GetComponentsInChildren with true includes inactive children, so hidden parts are
            // saved too. Every record is taken relative to this transform, the same root Load
            // later parents the restored parts to.
            for (int i = 0; i < dynamicParts.Length; i++)
            {
                partData[i] = dynamicParts[i].GetData(transform);
            }
            if (debug)
                print("Saving GameObject " + name + " with key " + key);
            // Save the object to the prefs
            Serialize.Save(PREFS_PREFIX + key, partData);
        }

        /// <summary>
        /// Loads the object from file 
        /// </summary>
        public void Load()
        {
            if (debug)
                print("Trying to load GameObject " + name + " with key " + key);
            // Destroy only takes effect at the end of the frame, so the old parts still exist
            // while the loaded ones are created. Clear collects its targets before any new part
            // exists, so only old parts are removed.
            if (clearDynamicPartsOnLoad) Clear();
            // Without a stored entry nothing is instantiated, and the failure is only logged when
            // debug is on.
            if (PlayerPrefs.HasKey(PREFS_PREFIX + key))
            {
                // The loaded value is cast to the array type that Save wrote; any other stored
                // type throws InvalidCastException.
                var loadedParts = (DynamicPartSerializer[])Serialize
                    .Load(PREFS_PREFIX + key, null);
                AddDynamicParts(loadedParts);
                if (debug)
                    print("Loading GameObject " + name + " with key " + key + " was successful");
            }
            else
            {
                if (debug)
                    Debug.LogError("Loading GameObject " + name + " with key " + key + " failed");
            }
        }

        /// <summary>
        /// Deletes the object from file with the key provided
        /// </summary>
        public void Delete()
        {
            // Only the PlayerPrefs entry is removed; objects in the scene are left as they are.
            if (PlayerPrefs.HasKey(PREFS_PREFIX + key))
                PlayerPrefs.DeleteKey(PREFS_PREFIX + key);
        }

        /// <summary>
        /// Clears the entire dynamic object 
        /// </summary>
        public void Clear()
        {
            var objects = GetComponentsInChildren<DynamicPart>(true);
            foreach (var o in objects)
            {
                Destroy(o.gameObject);
            }
        }

        #region Deserialization 

        /// <summary>
        /// Loops through and spawns new objects to take the place of the newly loaded dynamic
        /// parts
        /// </summary>
        /// <param name="parts"></param>
        private void AddDynamicParts(DynamicPartSerializer[] parts)
        {
            for (int i = 0; i < parts.Length; i++)
            {
                var data = parts[i];
                // The record's entityKey selects the prefab through PrefabConnection.GetPrefab, so
                // every saved part must resolve back to a prefab.
                var newObject = Instantiate(PrefabConnection.GetPrefab(data.entityKey));
                // Easy way of setting all data that we need
                data.SetParent(newObject.transform, transform);
                // Parenting under this root happens first, and only then are the stored values
                // applied, using the same root that Save passed in.
                data.Apply(newObject.transform);
            }
        }

        #endregion
    }
}
