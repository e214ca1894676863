// Jobs B1-B4: global events, relays, data and context.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zenrovan;
using Zenrovan.SceneUtility;
using Zenrovan.Utility;

namespace Game.Tests
{
    public class EventsDataContextTests : EngineTest
    {
        private class Receiver : MonoBehaviour, IInitializable
        {
            public int calls;
            public bool initialized;
            public bool Initialized { get { return initialized; } }
            public void Initialize() { calls++; }
        }

        [Fact]
        public void B3_Data()
        {
            PrefabConnection connection = ScriptableObject.CreateInstance<PrefabConnection>();
            GameObject prefab = StandIn.Prefab("Block");
            connection.Prefab = prefab;
            Assert.Same(prefab, PrefabConnection.GetPrefab(connection.ID));

            DataDictionary data = ScriptableObject.CreateInstance<DataDictionary>();
            data.Initialize(new Dictionary<string, object> { { "speed", 3f }, { "name", "C1Level1" } });
            Assert.Equal(3f, data.Get<float>("speed"));
            Assert.Equal(5, data.Get("missing", 5));

            DynamicValue value = new DynamicValue(Vector3.up);
            Assert.Equal(Vector3.up, (Vector3)value.Value);
            Assert.True(new DynamicValue(4).Compare(2, ComparisonMode.GREATER_THAN));
            Assert.True(new DynamicValue(4).Compare(6, ComparisonMode.LESS_THAN));
            Assert.True(new DynamicValue("a").Compare("a", ComparisonMode.EQUALS));

            int changed = -1, zeroed = 0;
            Counter counter = Spawn<Counter>();
            counter.onCounterChanged.AddListener(c => changed = c);
            counter.onCounterZeroed.AddListener(() => zeroed++);
            counter.Increment(2);
            counter.Decrement();
            Assert.Equal((1, 0), (changed, zeroed));
            counter.Decrement();
            Assert.Equal((0, 1), (changed, zeroed));
        }

        [Fact]
        public void B3_DataDictionaryLoadRenamesDuplicateKeysAndRestoresValues()
        {
            SceneData scene = ScriptableObject.CreateInstance<SceneData>();
            scene.Initialize(new Dictionary<string, object> { { "LevelNumber", 4 }, { "Chapter", 1 } });
            string json = JsonUtility.ToJson(scene).Replace("\"Chapter\"", "\"LevelNumber\"");
            SceneData loaded = ScriptableObject.CreateInstance<SceneData>();
            JsonUtility.FromJsonOverwrite(json, loaded);
            Assert.Equal(4, loaded.Get<int>("LevelNumber"));
            Assert.Equal(1, loaded.Get<int>("LevelNumber1"));
            Assert.Equal(0, loaded.Get<int>("Chapter"));

            SceneData copy = Object.Instantiate(scene);
            Assert.Equal(1, copy.Get<int>("Chapter"));
        }

        [Fact]
        public void B3_DynamicValueReturnsAStoredObject()
        {
            GameObject target = new GameObject("Target");
            DynamicValue value = new DynamicValue(target);
            Assert.Same(target, value.Value);
            Assert.True(value.Compare(target, ComparisonMode.EQUALS));
        }

        [Fact]
        public void B3_InitializerReachesItsReceivers()
        {
            Receiver assigned = Spawn<Receiver>();
            Receiver done = Spawn<Receiver>(r => r.initialized = true);
            Spawn<Initializer>(i =>
            {
                Set(i, "initializeMethod", InitializeMethod.START);
                Set(i, "receiverObjects", new Object[] { assigned, done.gameObject, new GameObject("None") });
            });
            Assert.Equal(0, assigned.calls);
            StandIn.Frame();
            Assert.Equal((1, 0), (assigned.calls, done.calls));

            Initializer forcing = Spawn<Initializer>(i =>
            {
                Set(i, "initializeMethod", InitializeMethod.NONE);
                Set(i, "forceReceiverInitialization", true);
                Set(i, "receiverObjects", new Object[] { done });
            });
            forcing.Initialize();
            Assert.Equal(1, done.calls);
        }

        [Fact]
        public void B3_UpdatingBehaviourRunsInItsElectedUpdate()
        {
            Rigidbody body = new GameObject("Body").AddComponent<Rigidbody>();
            body.velocity = Vector3.right;
            FaceVelocity face = Spawn<FaceVelocity>(f =>
            {
                Set(f, "rBody", body);
                Set(f, "updateMethod", UpdateMethod.FIXED_UPDATE);
            });
            StandIn.Frame(0.01f);
            Assert.True(Vector3.forward == face.transform.forward);
            StandIn.Frame(0.02f);
            Assert.True(Vector3.right == face.transform.forward);
        }

        [Fact]
        public void B3_TransformExtension()
        {
            TransformExtension extension = Spawn<TransformExtension>();
            extension.transform.position = new Vector3(1, 2, 3);
            GameObject child = new GameObject("Child");
            child.transform.SetParent(extension.transform);
            StandIn.Frame();
            extension.ResetPosition();
            extension.ReturnToOriginalPosition();
            Assert.Equal(new Vector3(1, 2, 3), extension.transform.position);

            extension.SetChildrenScales(2f);
            Assert.Equal(Vector3.one * 2f, child.transform.localScale);

            TransformExtension holder = Spawn<TransformExtension>(name: "Holder");
            holder.tag = "Holder";
            int changed = 0;
            holder.onHeirarchyChanged.AddListener(() => changed++);
            extension.AttachToObject("Holder");
            Assert.Same(holder.transform, extension.transform.parent);
            Assert.Equal(1, changed);

            extension.DeactivateAfterSeconds(0.5f);
            StandIn.Run(0.4f);
            Assert.True(extension.gameObject.activeSelf);
            StandIn.Run(0.2f);
            Assert.False(extension.gameObject.activeSelf);
        }
    }
}
