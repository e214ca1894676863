/*
 * Stores a scene's build index, asset path and name in serialized fields marked ReadOnly, and
 * exposes them through Name, BuildIndex and Path. It derives from DataDictionary and takes part in
 * Unity's serialization callbacks.
 */
namespace Zenrovan.SceneUtility
{
    using System;
    using UnityEngine;

    [CreateAssetMenu(menuName = "Scriptable Object/Scene/Scene Data")]
    public class SceneData : DataDictionary, ISerializationCallbackReceiver
    {
        [Serializable]
        private struct Data
        {
            public string key;
            public DynamicValue value;
        }

        [SerializeField, ReadOnly]
        private int sceneIndex;
        [SerializeField, ReadOnly]
        private string scenePath;
        [SerializeField, ReadOnly]
        private string sceneName;

        public string Name
        {
            get { return sceneName; }
        }

        public int BuildIndex
        {
            get { return sceneIndex; }
        }

        public string Path
        {
            get { return scenePath; }
        }

        public override void OnBeforeSerialize()
        {
        }
    }
}
