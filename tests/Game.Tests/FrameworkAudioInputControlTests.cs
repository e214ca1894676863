// Audio, pooling, input sources, controls, follow helpers and tween animations;
// MixerControl's saved value.
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Zenrovan;
using Zenrovan.Animations;
using Zenrovan.Audio;
using Zenrovan.Collections;
using Zenrovan.Control;
using Zenrovan.Control.Movement;
using Zenrovan.FauxPhysics;
using Zenrovan.Generation;
using Zenrovan.UI;
using Zenrovan.UserInput;
using Zenrovan.Utility;

namespace Game.Tests
{
    public class FrameworkAudioInputControlTests : EngineTest
    {
        private static GameObject PoolablePrefab(string name)
        {
            GameObject prefab = StandIn.Prefab(name);
            prefab.AddComponent<Poolable>();
            return prefab;
        }

        [Fact]
        public void H1_Audio()
        {
            AudioSetting sfx = Asset<AudioSetting>(("volume", 0.5f));
            AudioClip beep = AudioClip.Create("Beep", 44100, 1, 44100, false);
            AudioManager audio = AudioManager.Instance;

            AudioSource source = audio.PlayWorldAudio(beep, new Vector3(1, 2, 3), sfx);
            Assert.True(source.isPlaying);
            Assert.Equal((0.5f, new Vector3(1, 2, 3)), (source.volume, source.transform.position));
            Assert.Same(source.gameObject, audio.GetAudio(beep.GetInstanceID()).gameObject);
            StandIn.Run(1.1f);
            Assert.True(audio.IsPlaying(beep.GetInstanceID()));
            StandIn.Run(0.2f);
            Assert.False(audio.IsPlaying(beep.GetInstanceID()));
            Assert.False(source.gameObject.activeSelf);
            Assert.Same(source, audio.PlayWorldAudio(beep, Vector3.zero, sfx));

            Transform owner = new GameObject("Owner").transform;
            AudioSource local = audio.PlayLocalAudio(beep, owner, sfx, 7);
            Assert.Same(owner, local.transform.parent);
            audio.KillAudio(7);
            Assert.False(audio.IsPlaying(7));
            Assert.Null(audio.GetAudioSource(7));

            AudioSetting music = Asset<AudioSetting>(("looping", true));
            AudioClip song = AudioClip.Create("Song", 44100, 1, 44100, false);
            AudioPlayer player = Spawn<AudioPlayer>(p => { Set(p, "setting", music); Set(p, "fadeTime", 1f); });
            player.FadeAudio(song, 0f, 1f, AudioPlayer.AudioSpace.WORLD);
            AudioSource playing = audio.GetAudioSource(song.GetInstanceID());
            StandIn.Run(0.5f, 0.02f);
            Assert.InRange(playing.volume, 0.45f, 0.55f);
            StandIn.Run(1f);
            Assert.True(playing.isPlaying && playing.volume == 1f && playing.loop);
            player.FadeOutAudio(song);
            StandIn.Run(1.1f, 0.02f);
            Assert.Equal(0f, playing.volume);
            Assert.False(audio.IsPlaying(song.GetInstanceID()));
            player.FadeToAudio(song);
            StandIn.Run(0.5f, 0.02f);
            Assert.InRange(audio.GetAudioSource(song.GetInstanceID()).volume, 0.45f, 0.55f);

            AudioCollection collection = Asset<AudioCollection>(("setting", sfx), ("audios", new[] { beep }));
            player.PlayRandomWorldAudioIfNotPlaying(collection);
            player.PlayRandomWorldAudioIfNotPlaying(collection);
            Assert.True(audio.IsPlaying(collection.GetInstanceID()));
            Assert.Equal(1, audio.GetComponentsInChildren<AudioSource>().Count(s => s.isPlaying));
        }

        [Fact]
        public void H1_MixerControlSavesAndRestoresItsValue()
        {
            AudioMixer mixer = new AudioMixer("Master");
            MixerControl Control(bool withSlider, float value = 0)
            {
                GameObject go = new GameObject("Volume");
                go.SetActive(false);
                Slider slider = withSlider ? go.AddComponent<Slider>() : null;
                if (slider != null) { Set(slider, "m_MinValue", -80f); Set(slider, "m_MaxValue", 0f); }
                MixerControl control = go.AddComponent<MixerControl>();
                Set(control, "audioMixer", mixer);
                Set(control, "parameterName", "MusicVolume");
                Set(control, "offValue", -80f);
                control.value = value;
                go.SetActive(true);
                StandIn.Frame();
                return control;
            }

            MixerControl volume = Control(false);
            Assert.True(volume.IsOn);
            volume.SetValue(-20f);
            Assert.Equal(-20f, volume.Value);

            StandIn.Quit();
            StandIn.Reset(DataPath);
            mixer = new AudioMixer("Master");
            MixerControl restored = Control(true, -10f); // the scene's value gives way to the saved one
            Assert.Equal(-20f, restored.Value);
            Assert.Equal(-20f, restored.GetComponent<Slider>().value);
            restored.Toggle(false);
            Assert.False(restored.IsOn);
            Assert.Equal(-80f, restored.Value);
        }

        [Fact]
        public void H2_Pooling()
        {
            GameObject crate = PoolablePrefab("Crate");
            Poolable prefab = crate.GetComponent<Poolable>();
            int spawned = 0;
            Poolable first = PoolManager.Spawn(prefab, new Vector3(1, 0, 0), Quaternion.identity);
            first.onSpawn += () => spawned++;
            Assert.True(first.Alive && first.gameObject.activeSelf);
            Assert.Equal(new Vector3(1, 0, 0), first.transform.position);
            Pool pool = PoolManager.GetPool(prefab);
            Assert.Equal("Crate Pool", pool.name);
            first.Kill();
            Assert.False(first.Alive || first.gameObject.activeSelf);
            Assert.Same(first, PoolManager.Spawn(prefab));
            Assert.Equal(1, spawned);
            Assert.Same(pool, PoolManager.GetPool(prefab));

            Poolable ball = PoolablePrefab("Ball").GetComponent<Poolable>();
            Pool sized = Spawn<Pool>(p => { p.poolablePrefab = ball; Set(p, "desiredSize", 2); Set(p, "maxSize", 3); });
            Assert.Equal(2, sized.Poolables.Length);
            Poolable[] balls = { sized.Spawn(), sized.Spawn(), sized.Spawn(null, null, false) };
            Assert.False(balls[2].gameObject.activeSelf);
            Assert.Null(sized.Spawn());
            Assert.Same(sized, PoolManager.GetPool(ball));
            foreach (Poolable b in balls) b.Kill();
            StandIn.Run(0.5f);
            Assert.Equal((2, 2), (sized.TotalPoolableCount, sized.transform.childCount));

            Pool duplicate = Spawn<Pool>(p => p.poolablePrefab = ball);
            Assert.True(duplicate == null);
            Assert.Contains(StandIn.Log, l => l.Contains("Only one instance of pool type"));
        }

        [Fact]
        public void H2_Spawner()
        {
            GameObject rock = StandIn.Prefab("Rock");
            Transform point = new GameObject("Point").transform;
            point.position = new Vector3(1, 2, 0);
            Spawner spawner = Spawn<Spawner>(s => { Set(s, "prefabToSpawn", rock); Set(s, "spawnPoint", point); });
            GameObject[] Rocks() => Object.FindObjectsOfType<Transform>().Where(t => t.name == "Rock(Clone)").Select(t => t.gameObject).ToArray();

            spawner.Spawn();
            Assert.Equal(new Vector3(1, 2, 0), Rocks().Single().transform.position);
            spawner.SpawnAtPositions(new[] { new Vector3(5, 0, 0), new Vector3(6, 0, 0) });
            Assert.Contains(Rocks(), r => r.transform.position == new Vector3(6, 0, 0));
            spawner.SpawnAfterSeconds(0.5f);
            spawner.RandomSpawn(1);
            spawner.RandomSpawn(1000000, new System.Random(1));
            Assert.Equal(4, Rocks().Length);
            StandIn.Run(0.6f);
            Assert.Equal(5, Rocks().Length);

            GameObject crate = PoolablePrefab("Crate");
            PrefabCollection collection = Asset<PrefabCollection>(("prefabs", new[] { crate }));
            Spawner pooled = Spawn<Spawner>(s =>
            {
                Set(s, "spawnableType", 1);
                Set(s, "prefabCollection", collection);
                Set(s, "shouldPool", true);
            });
            pooled.Spawn();
            Poolable spawned = Object.FindObjectsOfType<Poolable>().Single(p => p.Alive);
            spawned.Kill();
            pooled.Spawn();
            Assert.True(spawned.Alive);
        }

        private static void Pointer<T>(GameObject target, ExecuteEvents.EventFunction<T> function, Vector2 position = default(Vector2)) where T : IEventSystemHandler
        {
            ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current) { position = position }, function);
        }

        [Fact]
        public void H3_Input()
        {
            IInput cross = ScriptableObject.CreateInstance<CrossPlatformUserInput>();
            CrossPlatformInputManager.SetAxis("Horizontal", 0.5f);
            StandIn.SetAxis("Vertical", -1f);
            StandIn.SetButton("Fire1", true);
            StandIn.SetMousePosition(new Vector3(10, 20, 0));
            StandIn.SetAcceleration(new Vector3(0.1f, 0.2f, 0.3f));
            StandIn.Frame();
            Assert.Equal((0.5f, -1f, true), (cross.GetAxis("Horizontal"), cross.GetAxisRaw("Vertical"), cross.GetButton("Fire1")));
            Assert.Equal(new Vector3(10, 20, 0), cross.mousePosition);

            Assert.Equal(-1f, Asset<AccelerometerInput>().GetAxis("YAxis"));
            StandIn.SetDevice(true, 4096);
            IInput tilt = Asset<AccelerometerInput>(("readRawValues", true));
            Assert.Equal(0.3f, tilt.GetAxis("ZAxis"));
            Assert.Throws<System.Exception>(() => tilt.GetAxis("Horizontal"));

            CustomInput custom = ScriptableObject.CreateInstance<CustomInput>();
            custom.SetAxis("Jump", 1f);
            Assert.True(custom.GetButton("Jump") && !custom.GetButtonUp("Jump"));
            Assert.Equal(0f, custom.GetAxis("Unset"));
            StandIn.Frame();
            Assert.True(custom.GetButtonDown("Jump"));
            StandIn.Frame();
            Assert.False(custom.GetButtonDown("Jump") || custom.GetButtonUp("Jump"));
            custom.SetAxis("Jump", 0f);
            StandIn.Frame();
            Assert.True(custom.GetButtonUp("Jump"));
            StandIn.Frame();
            Assert.False(custom.GetButtonUp("Jump"));

            UnitTestingInput fixedInput = Spawn<UnitTestingInput>(u => JsonUtility.FromJsonOverwrite(
                "{\"axisInputs\":[{\"key\":\"Horizontal\",\"value\":0.25}],\"buttonInputs\":[{\"key\":\"Jump\",\"value\":true}]}", u));
            Assert.Equal((0.25f, true, false), (fixedInput.GetAxis("Horizontal"), fixedInput.GetButtonDown("Jump"), fixedInput.GetButtonUp("Jump")));

            TouchInput touch = Spawn<TouchInput>(t => Set(t, "checkPinchGesture", true));
            Touch Finger(int id, float x, TouchPhase phase, float y = 500, float dy = 0) => new Touch { fingerId = id, position = new Vector2(x, y), deltaPosition = new Vector2(0, dy), phase = phase };
            StandIn.SetTouches(Finger(0, 800, TouchPhase.Began), Finger(1, 1100, TouchPhase.Began));
            StandIn.Frame();
            StandIn.SetTouches(Finger(0, 850, TouchPhase.Moved), Finger(1, 1050, TouchPhase.Moved));
            StandIn.Frame();
            Assert.Equal(-100f / Screen.width, cross.GetAxis("Mouse ScrollWheel"), 4);
            Assert.Equal(new Vector3(800, 500, 0), cross.mousePosition);
            StandIn.SetTouches();
            StandIn.Frame();
            Assert.Equal(0f, cross.GetAxis("Mouse ScrollWheel"));

            // Pan: the first finger's vertical delta, zero once the fingers lift
            Set(touch, "checkPanGesture", true);
            StandIn.SetTouches(Finger(0, 800, TouchPhase.Began), Finger(1, 1100, TouchPhase.Began));
            StandIn.Frame();
            StandIn.SetTouches(Finger(0, 800, TouchPhase.Moved, 470, -30), Finger(1, 1100, TouchPhase.Moved, 470, -30));
            StandIn.Frame();
            Assert.Equal(-30f, cross.GetAxis("Vertical"));
            StandIn.SetTouches();
            StandIn.Frame();
            Assert.Equal(0f, cross.GetAxis("Vertical"));

            // Rotation: the first of three fingers lifts and the other two hold still
            Set(touch, "checkRotationGesture", true);
            StandIn.SetTouches(Finger(0, 800, TouchPhase.Began, 1000), Finger(1, 800, TouchPhase.Began), Finger(2, 1400, TouchPhase.Began));
            StandIn.Frame();
            StandIn.SetTouches(Finger(0, 800, TouchPhase.Ended, 1000), Finger(1, 800, TouchPhase.Stationary), Finger(2, 1400, TouchPhase.Stationary));
            StandIn.Frame();
            StandIn.SetTouches(Finger(1, 800, TouchPhase.Stationary), Finger(2, 1400, TouchPhase.Stationary));
            StandIn.Frame();
            Assert.Equal(0f, cross.GetAxis("Horizontal"));
            StandIn.SetTouches();
            StandIn.Frame();
            // Fingers with new higher ids turn a little past the start angle, then lift
            StandIn.SetTouches(Finger(8, 800, TouchPhase.Began), Finger(9, 1400, TouchPhase.Began));
            StandIn.Frame();
            StandIn.SetTouches(Finger(8, 800, TouchPhase.Moved), Finger(9, 1400, TouchPhase.Moved, 560));
            StandIn.Frame();
            Assert.Equal(5.71f, cross.GetAxis("Horizontal"), 2);
            StandIn.SetTouches();
            StandIn.Frame();
            Assert.Equal(0f, cross.GetAxis("Horizontal"));

            // A touch area set at runtime outlasts an orientation change
            touch.SetTouchArea(new Rect(0, 0, 0.5f, 1));
            Screen.orientation = ScreenOrientation.LandscapeRight;
            StandIn.Frame();
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            StandIn.SetTouches(Finger(0, 1400, TouchPhase.Began));
            StandIn.Frame();
            Assert.Equal(800f, cross.mousePosition.x);

            GameObject button = Spawn<DoubleTapButton>(b => { Set(b, "inputName", "Dash"); Set(b, "doubleTapTime", 0.3f); }).gameObject;
            StandIn.Run(0.5f);
            Pointer(button, ExecuteEvents.pointerDownHandler);
            StandIn.Run(0.5f);
            Pointer(button, ExecuteEvents.pointerDownHandler);
            StandIn.Frame();
            Assert.False(cross.GetButton("Dash"));
            Pointer(button, ExecuteEvents.pointerDownHandler);
            StandIn.Frame();
            Assert.True(cross.GetButtonDown("Dash"));
            Pointer(button, ExecuteEvents.pointerUpHandler);
            Assert.False(cross.GetButton("Dash"));

            int clicks = 0;
            TapButton tap = Spawn<TapButton>();
            tap.onClick.AddListener(() => clicks++);
            PointerEventData data = new PointerEventData(null);
            tap.PointerDown(data);
            StandIn.Frame();
            tap.PointerClick(data);
            tap.PointerDown(data);
            StandIn.Run(0.3f);
            tap.PointerClick(data);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void H3_PointerEventTriggerFiltersAndRelativeJoystick()
        {
            int events = 0;
            PointerFilter down = ScriptableObject.CreateInstance<PointerFilter>();
            PointerPositionalFilter above = ScriptableObject.CreateInstance<PointerPositionalFilter>();
            GameObject panel = new GameObject("Panel", typeof(RectTransform));
            panel.SetActive(false);
            panel.transform.position = new Vector3(500, 500, 0);
            PointerEventTrigger trigger = panel.AddComponent<PointerEventTrigger>();
            Set(trigger, "checkPointerDown", true);
            Set(trigger, "filters", new[] { down, above });
            trigger.onEvent.AddListener(() => events++);
            panel.SetActive(true);
            StandIn.SetMousePosition(new Vector3(500, 600, 0));
            Pointer(panel, ExecuteEvents.pointerDownHandler);
            StandIn.SetButton("Fire1", true);
            Pointer(panel, ExecuteEvents.pointerDownHandler);
            StandIn.SetMousePosition(new Vector3(500, 520, 0));
            Pointer(panel, ExecuteEvents.pointerDownHandler);
            Assert.Equal(1, events);

            CrossPlatformInputManager.SetAxis("Horizontal", 0f);
            GameObject stick = Spawn<RelativeJoystick>(j => Set(j, "sensitivity", 2f)).gameObject;
            Pointer(stick, ExecuteEvents.pointerDownHandler, new Vector2(100, 100));
            Pointer(stick, ExecuteEvents.dragHandler, new Vector2(100 + Screen.width * 0.1f, 100 - Screen.height));
            Assert.Equal(0.2f, CrossPlatformInputManager.GetAxis("Horizontal"), 4);
            Assert.Equal(-1f, CrossPlatformInputManager.GetAxis("Vertical"));
            Pointer(stick, ExecuteEvents.pointerUpHandler);
            Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"));
            stick.SetActive(false);
            Assert.True(CrossPlatformInputManager.AxisExists("Horizontal") && !CrossPlatformInputManager.AxisExists("Vertical"));
        }

        private static Camera MainCamera()
        {
            GameObject go = new GameObject("Camera") { tag = "MainCamera" };
            go.transform.position = new Vector3(0, 0, -10);
            Camera camera = go.AddComponent<Camera>();
            camera.orthographic = true;
            return camera;
        }

        private static BoxCollider Box(string name, Vector3 position, int layer = 0)
        {
            GameObject go = new GameObject(name) { layer = layer };
            go.transform.position = position;
            return go.AddComponent<BoxCollider>();
        }

        private static T Dragged<T>(params (string field, object value)[] fields) where T : Dragable
        {
            GameObject block = Box(typeof(T).Name, Vector3.zero).gameObject;
            block.AddComponent<Rigidbody>();
            block.SetActive(false);
            T drag = block.AddComponent<T>();
            Set(drag, "inputObject", ScriptableObject.CreateInstance<CrossPlatformUserInput>());
            foreach (var f in fields) Set(drag, f.field, f.value);
            block.SetActive(true);
            return drag;
        }

        [Fact]
        public void H4_DragAndSnap()
        {
            Camera camera = MainCamera();
            void Mouse(float x, float y) => StandIn.SetMousePosition(camera.WorldToScreenPoint(new Vector3(x, y, 0)));
            Dragable drag = Dragged<Dragable>();
            Rigidbody body = drag.GetComponent<Rigidbody>();
            Mouse(0, 0);
            StandIn.SetButton("Fire1", true);
            drag.ForceSelect();
            Assert.True(drag.Selected && body.isKinematic && !drag.GetComponent<Collider>().enabled);
            Mouse(2, 1);
            StandIn.Frame();
            Assert.True(new Vector3(2, 1, 0) == drag.transform.position);
            StandIn.SetButton("Fire1", false);
            StandIn.Frame();
            Assert.False(drag.Selected || body.isKinematic || !drag.GetComponent<Collider>().enabled);

            Transform slot = Box("Slot", new Vector3(3, 0, 0), 8).transform;
            int snaps = 0;
            DragableSnapping snapping = Dragged<DragableSnapping>(("snappingLayermask", (LayerMask)(1 << 8)));
            snapping.onSnap.AddListener(() => snaps++);
            Mouse(0, 0);
            StandIn.SetButton("Fire1", true);
            snapping.ForceSelect();
            Mouse(3.3f, 0.2f);
            StandIn.Frame();
            Assert.Same(slot, snapping.SnappedObject);
            Assert.Equal(slot.position, snapping.transform.position);
            StandIn.SetButton("Fire1", false);
            StandIn.Frame();
            Assert.Equal((1, false), (snaps, snapping.Selected));

            Box("Ground", new Vector3(0, 0, 0.5f), 8).size = new Vector3(20, 20, 1);
            DragableGridSnapping grid = Dragged<DragableGridSnapping>(("snappingLayermask", (LayerMask)(1 << 8)));
            Mouse(0, 0);
            StandIn.SetButton("Fire1", true);
            grid.ForceSelect();
            Mouse(2.3f, 1.6f);
            StandIn.Frame();
            Assert.True(new Vector3(2, 2, 0) == grid.transform.position);
            Assert.True(grid.IsSnapped);
            DragableGridSnapping loose = Dragged<DragableGridSnapping>(("snappingLayermask", (LayerMask)(1 << 8)), ("onlySnapWhenReleased", true));
            Mouse(0, 0);
            loose.ForceSelect();
            Mouse(2.3f, 1.6f);
            StandIn.Frame();
            StandIn.SetButton("Fire1", false);
            StandIn.Frame();
            Assert.True(new Vector3(2, 2, 0) == loose.transform.position);

            // A separate dragging transform keeps its place when picked up and leaves its parent
            Transform holder = new GameObject("Holder").transform;
            holder.SetParent(new GameObject("Shelf").transform);
            Dragable part = Dragged<Dragable>(("draggingTransform", holder), ("clearParentWhenDrag", true));
            part.transform.SetParent(holder);
            part.transform.position = new Vector3(1, 0, 0);
            StandIn.SetButton("Fire1", true);
            part.ForceSelect();
            StandIn.Frame();
            Assert.True(Vector3.zero == holder.position && holder.parent == null && part.transform.parent == holder);
        }

        [Fact]
        public void H4_MovementAndRotationControls()
        {
            CustomInput input = ScriptableObject.CreateInstance<CustomInput>();
            input.SetAxis("Horizontal", 0.5f);
            input.SetAxis("Vertical", 0.5f);
            TransformMovement move = Spawn<TransformMovement>(m =>
            {
                Set(m, "inputObject", input);
                Set(m, "movementControls", new[] { new ControlInput() });
            });
            TransformRotation turn = Spawn<TransformRotation>(r =>
            {
                Set(r, "inputObject", input);
                Set(r, "buttonControls", new[] { new InputAxisRotationControl { multiplier = 10f } });
            });
            System.Action<TransformExactMovement> exactSetup = m =>
            {
                Set(m, "inputObject", input);
                Set(m, "movementControls", new[] { new ControlInput() });
                Set(m, "lerpMultiplier", 50f);
            };
            TransformExactMovement exact = Spawn(exactSetup);
            Transform offset = new GameObject("Offset") { transform = { position = new Vector3(5, 0, 0) } }.transform;
            TransformExactMovement inner = Spawn(exactSetup, "Inner", offset);
            inner.transform.localPosition = Vector3.zero;
            ControlInput pitch = new ControlInput();
            Set(pitch, "power", 20f);
            TransformExactRotation spun = Spawn<TransformExactRotation>(r =>
            {
                Set(r, "inputObject", input);
                Set(r, "rotationControls", new[] { pitch });
                Set(r, "lerpMultiplier", 25f);
            });
            CustomInput coast = ScriptableObject.CreateInstance<CustomInput>();
            coast.SetAxis("Horizontal", 1f);
            TransformMovement glide = Spawn<TransformMovement>(m =>
            {
                Set(m, "inputObject", coast);
                Set(m, "movementControls", new[] { new ControlInput() });
                Set(m, "carryMomentum", true);
            });
            Camera camera = MainCamera();
            StandIn.SetMousePosition(camera.WorldToScreenPoint(Vector3.up));
            StandIn.SetButton("Fire1", true);
            TransformMouseRotation dial = Spawn<TransformMouseRotation>(m => Set(m, "inputObject", ScriptableObject.CreateInstance<CrossPlatformUserInput>()));
            TransformMouseRotation tilted = Spawn<TransformMouseRotation>(m =>
            {
                Set(m, "inputObject", ScriptableObject.CreateInstance<CrossPlatformUserInput>());
                m.transform.eulerAngles = new Vector3(0, 30, 0);
            });
            Vector3 facing = tilted.transform.forward;
            StandIn.SetMousePosition(camera.WorldToScreenPoint(Vector3.left));
            StandIn.Frame(0.02f);
            Assert.True(new Vector3(-0.5f, 0, 0) == move.transform.position && move.transform.position == exact.transform.position);
            Assert.True(new Vector3(4.5f, 0, 0) == inner.transform.position);
            Assert.True(Vector3.Angle(facing, tilted.transform.forward) < 0.1f);
            coast.SetAxis("Horizontal", 0f);
            Assert.Equal(5f, turn.transform.eulerAngles.z, 3);
            Assert.Equal(90f, dial.transform.eulerAngles.z, 3);

            Rigidbody Body(string name) => new GameObject(name, typeof(Rigidbody)).GetComponent<Rigidbody>();
            Rigidbody pushed = Body("Pushed");
            pushed.gameObject.SetActive(false);
            RigidbodyMovement push = pushed.gameObject.AddComponent<RigidbodyMovement>();
            Set(push, "inputObject", input);
            Set(push, "forcePosition", pushed.transform);
            Set(push, "controlInput", new[] { new ControlInput() });
            pushed.gameObject.SetActive(true);

            RigidbodyRotation Turner(string name)
            {
                Rigidbody body = Body(name);
                body.gameObject.SetActive(false);
                RigidbodyRotation turner = body.gameObject.AddComponent<RigidbodyRotation>();
                Set(turner, "inputObject", input);
                Set(turner, "axis", Axis3.Z);
                Set(turner, "rotateWhenGrounded", GroundedMode.ANY);
                Set(turner, "autoRotation", true);
                body.gameObject.SetActive(true);
                return turner;
            }
            RigidbodyRotation rotation = Turner("Turned");
            Rigidbody turned = rotation.GetComponent<Rigidbody>();
            rotation.Target = new GameObject("Target").transform;
            rotation.Target.rotation = Quaternion.Euler(0, 0, 30);
            // One degree short of the target and spinning away from it
            RigidbodyRotation settle = Turner("Settling");
            settle.Target = rotation.Target;
            settle.transform.rotation = Quaternion.Euler(0, 0, 29);
            Rigidbody settling = settle.GetComponent<Rigidbody>();
            settling.angularVelocity = new Vector3(0, 0, -1);
            Rigidbody rolled = Body("Rolled");
            rolled.gameObject.SetActive(false);
            Set(rolled.gameObject.AddComponent<RigidbodyMouseRotation>(), "inputObject", input);
            rolled.gameObject.SetActive(true);
            input.SetAxis("Roll", 1f);
            StandIn.Frame(0.02f);
            Assert.True(pushed.velocity.x < 0 && pushed.velocity.y == 0);
            Assert.True(turned.angularVelocity.z > 0);
            Assert.True(settling.angularVelocity.z > -1);
            Assert.True(rolled.angularVelocity.z < 0);
            Assert.True(Quaternion.Angle(Quaternion.Euler(-7.5f, 0, 0), spun.transform.localRotation) < 0.1f);
            Assert.True(glide.transform.position.x < -1.5f);

            Transform ground = Box("Ground", new Vector3(0, -0.5f, 0), 8).transform;
            RaycastGroundedControl Foot(float height)
            {
                RaycastGroundedControl foot = Spawn<RaycastGroundedControl>(f => Set(f, "layerMask", (LayerMask)(1 << 8)), "Foot");
                foot.transform.position = new Vector3(0, height, 0);
                Set(foot, "checkPoint", foot.transform);
                return foot;
            }
            GroundedControl grounded = Spawn<GroundedControl>(g => Set(g, "contactObjects", new Object[] { Foot(0.05f), Foot(5f) }));
            StandIn.Frame(0.02f);
            Assert.Equal((true, false), (grounded.Contacting, grounded.ContactedAll));
            Assert.Same(ground, grounded.Contact);

            // Setting one local axis keeps the body's other local axes
            RigidbodyExtension turning = Spawn<RigidbodyExtension>();
            turning.transform.rotation = Quaternion.Euler(0, 90, 0);
            turning.RigidBody.velocity = turning.RigidBody.angularVelocity = new Vector3(0, 0, 3);
            turning.SetLocalZVelocity(2);
            turning.SetLocalYAngularVelocity(2);
            Assert.True(new Vector3(2, 0, 3) == turning.RigidBody.velocity && new Vector3(0, 2, 3) == turning.RigidBody.angularVelocity);
        }

        [Fact]
        public void H5_Follow()
        {
            Transform source = new GameObject("Source").transform;
            source.position = new Vector3(1, 2, 3);
            source.eulerAngles = new Vector3(0, 0, 30);
            MirrorTransform mirror = Spawn<MirrorTransform>(m =>
            {
                m.mirrorTransform = source;
                m.mirrorPosition = new Vector3(5, 0, 0);
                m.mirrorMovementAxis.x = true;
                m.mirrorRotationAxis.z = true;
            });
            MatchTargetTransform match = Spawn<MatchTargetTransform>(m =>
            {
                m.transform.position = new Vector3(-1, 0, 0);
                Set(m, "target", source);
                Set(m, "maintainOffset", true);
                Set(m, "positionAxis", new AxisToggle { x = true, y = true }); // z keeps its own place
                Set(m, "updateMethod", UpdateMethod.LATE_UPDATE);
            });
            Camera camera = MainCamera();
            LookAt look = Spawn<LookAt>(l => Set(l, "targetCurrentCamera", true));
            CustomInput input = ScriptableObject.CreateInstance<CustomInput>();
            input.SetAxis("Horizontal", 1f);
            AntiRotation tilt = Spawn<AntiRotation>(a => Set(a, "inputObject", input));
            source.position = new Vector3(10, 2, 3);
            StandIn.Frame(0.02f);
            Assert.True(new Vector3(-15, -2, 3) == mirror.transform.position);
            Assert.Equal(330f, mirror.transform.eulerAngles.z, 3);
            Assert.True(new Vector3(8, 0, 0) == match.transform.position);
            Assert.True(Vector3.back == look.transform.forward);
            Assert.Equal(-0.04f, tilt.transform.localRotation.z, 4);
        }

        [Fact]
        public void H16_Animations()
        {
            DotweenAnimator animator = Spawn<DotweenAnimator>();
            DotweenMovement move = Asset<DotweenMovement>(("movement", new Vector3(2, 0, 0)));
            DotweenScale grow = Asset<DotweenScale>(("scale", Vector3.one));
            DotweenRotation spin = Asset<DotweenRotation>(("degrees", 90f), ("axis", Vector3.forward), ("lockType", DotweenAnimation.AnimationLock.COMPLETE));
            animator.PlayAnimation(move);
            animator.PlayAnimation(move);
            animator.PlayAnimation(grow);
            StandIn.Run(0.5f);
            Assert.InRange(animator.transform.position.x, 0.5f, 1.9f);
            StandIn.Run(0.6f);
            Assert.True(new Vector3(2, 0, 0) == animator.transform.position && Vector3.one * 2 == animator.transform.localScale);
            animator.PlayAnimation(spin);
            animator.PlayAnimation(move);
            StandIn.Run(1.1f);
            Assert.True(new Vector3(2, 0, 0) == animator.transform.position);
            Assert.Equal(90f, animator.transform.eulerAngles.z, 3);
            animator.PlayAnimation(move);
            StandIn.Run(1.1f);
            Assert.True(new Vector3(4, 0, 0) == animator.transform.position);

            CustomInput input = ScriptableObject.CreateInstance<CustomInput>();
            input.SetAxis("Horizontal", 0.7f);
            InputAnimation inputAnimation = Spawn<InputAnimation>(a =>
            {
                Set(a, "inputObject", input);
                Set(a, "inputAxis", "Horizontal");
                Set(a, "parameterKey", "Turn");
            });
            GameObject player = new GameObject("Player", typeof(Rigidbody), typeof(RigidbodyExtension)) { tag = "Player" };
            player.GetComponent<Rigidbody>().velocity = new Vector3(3, 4, 0);
            SpeedAnimator speed = Spawn<SpeedAnimator>(s => s.gameObject.AddComponent<Animator>());
            ScreenPositionalAnimation fade = Spawn<ScreenPositionalAnimation>();
            fade.transform.position = new Vector3(Screen.width * 0.2f, 0, 0);
            StandIn.Frame(0.02f);
            Assert.Equal(0.7f, inputAnimation.GetComponent<Animator>().GetFloat("Turn"));
            Assert.Equal(5f, speed.GetComponent<Animator>().GetFloat("Speed"), 4);
            Assert.Equal(Mathf.Pow(0.8f, 10f), fade.GetComponent<Animator>().GetFloat("Fade"), 4);
        }
    }
}
