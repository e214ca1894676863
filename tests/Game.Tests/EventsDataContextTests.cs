// Global events, relays, data and context.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zenrovan;
using Zenrovan.Context;
using Zenrovan.Events;
using Zenrovan.SceneUtility;
using Zenrovan.UI;
using Zenrovan.Utility;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class EventsDataContextTests : EngineTest
    {
        internal class Receiver : MonoBehaviour, IInitializable
        {
            public int calls;
            public bool initialized;
            public bool Initialized { get { return initialized; } }
            public void Initialize() { calls++; }
        }

        internal static EventAgent Agent(Key key, UnityEngine.Events.UnityAction onEvent, Action<object> onData = null)
        {
            UnitySystemObjectEvent data = new UnitySystemObjectEvent();
            if (onData != null) data.AddListener(d => onData(d));
            return Spawn<EventAgent>(a => Set(a, "responses", Entries(typeof(EventAgent), "Response",
                new object[] { "key", key, "onEvent", Event(onEvent), "onEventData", data })));
        }

        [Fact]
        public void B1_GlobalEvents()
        {
            GlobalEvent finished = ScriptableObject.CreateInstance<GlobalEvent>();
            int handled = 0, heard = 0, other = 0;
            object data = null;
            EventHandlerBasic handler = new EventHandlerBasic { globalEvent = finished };
            handler.Initialize(null);
            handler.onInvoke += () => handled++;
            EventAgent agent = Agent(finished, () => heard++, d => data = d);
            Agent(finished, () => other++);

            finished.InvokeGlobal();
            finished.InvokeGlobal(5);
            Assert.Equal((2, 2, 2, (object)5), (handled, heard, other, data));

            finished.InvokeOn(agent, "here");
            Assert.Equal((2, 3, 2, (object)"here"), (handled, heard, other, data));

            handler.Destroy();
            finished.InvokeGlobalAfter(0.5f);
            StandIn.Run(0.4f);
            Assert.Equal(3, heard);
            StandIn.Run(0.2f);
            Assert.Equal((2, 4, 3), (handled, heard, other));
        }

        [Fact]
        public void B1_EventTimelineFiresItsListWithDelaysLockAndStop()
        {
            GlobalEvent first = ScriptableObject.CreateInstance<GlobalEvent>();
            GlobalEvent later = ScriptableObject.CreateInstance<GlobalEvent>();
            int firsts = 0, laters = 0;
            Agent(first, () => firsts++);
            EventAgent agent = Agent(later, () => laters++);
            EventTimeline timeline = ScriptableObject.CreateInstance<EventTimeline>();
            Set(timeline, "lockWhenCalled", true);
            Set(timeline, "events", Entries(typeof(EventTimeline), "EventPlayer",
                new object[] { "globalEvent", first }, new object[] { "globalEvent", later, "time", 0.5f }));

            timeline.InvokeGlobal();
            timeline.InvokeGlobal();
            Assert.Equal((1, 0), (firsts, laters));
            timeline.Stop();
            StandIn.Run(1f);
            Assert.Equal((1, 0), (firsts, laters));

            timeline.InvokeOn(agent);
            StandIn.Run(0.4f);
            Assert.Equal((1, 0), (firsts, laters));
            StandIn.Run(0.2f);
            Assert.Equal((1, 1), (firsts, laters));

            // Entries and delays under a millisecond: their timers fire on other threads at once, without harm; all are waited for
            Set(timeline, "lockWhenCalled", false);
            Set(timeline, "events", Entries(typeof(EventTimeline), "EventPlayer", new object[] { "globalEvent", later, "time", 0.0004f }));
            for (int i = 0; i < 20000; i++)
            {
                timeline.InvokeOn(agent);
                first.InvokeGlobalAfter(0.0004f);
            }
            var running = (System.Collections.ICollection)Get(timeline, "routines");
            var delayed = (System.Collections.ICollection)Get(first, "invokes");
            for (int wait = 0; running.Count + delayed.Count > 0 && wait < 6000; wait++) System.Threading.Thread.Sleep(10);
            StandIn.Frame();
            Assert.Equal((20001, 20001, 0, 0), (firsts, laters, running.Count, delayed.Count));
            // Stopped while its timers fire, once they are done a locking timeline takes the next call
            for (int round = 0; round < 10; round++)
            {
                Set(timeline, "lockWhenCalled", false);
                for (int i = 0; i < 2000; i++) timeline.InvokeOn(agent);
                timeline.Stop();
                System.Threading.Thread.Sleep(50);
                StandIn.Frame();
                int heard = laters;
                Set(timeline, "lockWhenCalled", true);
                timeline.InvokeOn(agent);
                StandIn.Frame();
                Assert.Equal(heard + 1, laters);
            }
        }

        [Fact]
        public void B2_Relays()
        {
            List<string> said = new List<string>();
            LifecycleSpawnEvents life = Spawn<LifecycleSpawnEvents>(l =>
            {
                l.onInitialize.AddListener(() => said.Add("awake"));
                l.onDeinitialize.AddListener(() => said.Add("destroy"));
                l.onSpawned.AddListener(() => said.Add("spawned"));
            });
            Type monoType = typeof(MonoEvents).GetNestedType("MonoEventType", System.Reflection.BindingFlags.NonPublic);
            MonoEvents mono = Spawn<MonoEvents>(m => Set(m, "events", Entries(typeof(MonoEvents), "MonoEvent",
                new object[] { "eventType", Enum.Parse(monoType, "Start"), "monoEvent", Event(() => said.Add("start")) },
                new object[] { "eventType", Enum.Parse(monoType, "OnDisable"), "monoEvent", Event(() => said.Add("disable")) })));
            Spawn<TimerEvent>(t =>
            {
                Set(t, "startOnAwake", true);
                Set(t, "delay", 0.5f);
                Set(t, "onComplete", Event(() => said.Add("timer")));
            });
            Assert.Equal(new[] { "awake" }, said);
            StandIn.Frame();
            life.OnSpawn();
            Object.Destroy(life.gameObject);
            mono.gameObject.SetActive(false);
            Assert.Equal(new[] { "awake", "start", "spawned", "disable" }, said);
            StandIn.Run(0.5f);
            Assert.Equal(new[] { "awake", "start", "spawned", "disable", "destroy", "timer" }, said);

            GlobalEvent hit = ScriptableObject.CreateInstance<GlobalEvent>();
            Agent(hit, () => said.Add("near")).gameObject.AddComponent<BoxCollider>();
            Agent(hit, () => said.Add("far")).gameObject.AddComponent<BoxCollider>().transform.position = Vector3.right * 5;
            Spawn<OverlapEvent>(o => Set(o, "layerMask", (LayerMask)(-1))).InvokeOverlap(hit);
            Assert.Equal("near", said[said.Count - 1]);
            Assert.DoesNotContain("far", said);
        }

        [Fact]
        public void B4_Context()
        {
            ContextManager context = ScriptableObject.CreateInstance<ContextManager>();
            GameObject target = new GameObject("Target");
            target.transform.position = new Vector3(1, 2, 3);
            int selected = 0, deselected = 0;
            Spawn<ContextEvents>(e =>
            {
                Set(e, "contextManager", context);
                Set(e, "contextObject", target);
                Set(e, "onSelected", Event(() => selected++));
                Set(e, "onDeselected", Event(() => deselected++));
            });
            Transform follower = Spawn<ContextListener>(l =>
            {
                Set(l, "contextManager", context);
                l.gameObject.AddComponent<ContextTargeter>();
            }).transform;
            TargetPointer pointer = Spawn<ContextListener>(l =>
            {
                Set(l, "contextManager", context);
                l.gameObject.AddComponent<TargetPointer>();
            }).GetComponent<TargetPointer>();

            context.Set(target);
            Assert.Same(target, context.GetContext<GameObject>());
            Assert.Null(context.GetContext<Transform>());
            Assert.Equal((1, 0), (selected, deselected));
            StandIn.Frame();
            Assert.Equal(target.transform.position, follower.position);

            context.Set(target.transform);
            Assert.Equal((1, 1), (selected, deselected));
            Assert.Same(target.transform, pointer.Target);
            context.Clear();
            Assert.False(pointer.gameObject.activeSelf);

            context.Add(target);
            context.Add(follower);
            Assert.Equal((2, 1), (selected, deselected));
            Assert.True(context.IsInContext(target) && context.IsInContext(follower));
            context.Remove(target);
            Assert.False(context.IsInContext(target));
            Assert.Equal((2, 2), (selected, deselected));

            ContextManager levels = ScriptableObject.CreateInstance<ContextManager>();
            Sprite[] icons = new Sprite[3];
            for (int i = 0; i < 3; i++) icons[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            UnityEngine.UI.Image icon = new GameObject("Icon").AddComponent<UnityEngine.UI.Image>();
            Spawn<TransitionDisplay>(d =>
            {
                Set(d, "contextManager", levels);
                Set(d, "sceneControls", ScriptableObject.CreateInstance<SceneControls>());
                Set(d, "chapterNumber", Spawn<LocalizeText>().GetComponent<UnityEngine.UI.Text>());
                Set(d, "chapterName", Spawn<LocalizeText>().GetComponent<UnityEngine.UI.Text>());
                Set(d, "chapterIcon", icon);
                Set(d, "icons", icons);
            });
            SceneData chapter = ScriptableObject.CreateInstance<SceneData>();
            chapter.Initialize(new Dictionary<string, object> { { "Chapter", 2 } });
            levels.Set(chapter);
            Assert.Same(icons[1], icon.sprite);
        }

        [Fact]
        public void B4_ContextIsSavedAndLoadedWithItsTypes()
        {
            ContextManager Chosen() => StandIn.Asset<ContextManager>(c => { c.name = "Chosen"; Set(c, "save", true); });
            ContextManager saving = Chosen();
            saving.Add(9);
            saving.Add("C1Level1");
            StandIn.Quit();
            StandIn.Reset(DataPath);

            ContextManager loaded = Chosen();
            Assert.True(loaded.IsInContext(9) && loaded.IsInContext("C1Level1"));
            loaded.Set(new GameObject());
            Object.DestroyImmediate(loaded);
            Assert.Contains(StandIn.Log, l => l.Contains("Can not serialize an object of type UnityEngine.GameObject"));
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

            // Searching its hierarchy, it finds itself too but calls only the others
            Initializer finder = Spawn<Initializer>(i => Set(i, "findReceiversOnInitialize", true));
            Receiver child = Spawn<Receiver>(parent: finder.transform);
            finder.Initialize();
            Assert.Equal(1, child.calls);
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
