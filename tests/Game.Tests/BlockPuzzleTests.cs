// Spawning blocks from their buttons, dragging and snapping, the block rules,
// gamepad play, match targets, rewind and the tutorial steps, on the puzzle level that the start plays.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Zenrovan;
using Zenrovan.Collections.InventorySystem;
using Zenrovan.Events;
using Zenrovan.Audio;
using Zenrovan.Recording;
using UnityStandardAssets.Cameras;

namespace Game.Tests
{
    /// <summary>A test on the puzzle level's scene, loaded as a new program would (no blocks or buttons from before).</summary>
    public abstract class PuzzleTest : EngineTest
    {
        protected PuzzleLevel Load(int stock)
        {
            BlockController.AllBlockControllers.Clear();
            BlockButtonController.AllControllers.Clear();
            CursorController.UsingController = false;
            (BlockController.GridMinX, BlockController.GridMaxX, BlockController.GridMinY) = (-9f, 9f, -7.13f);
            NotificationManager.isPayAvail = false;
            typeof(IAPManager).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            PuzzleLevel level = null;
            PuzzleLevel.Register(stock, built => level = built);
            SceneManager.LoadScene(PuzzleLevel.Scene);
            StandIn.Frame();
            return level;
        }

        /// <summary>Presses and lets go of a gamepad button, a frame each.</summary>
        protected static void Pad(string action)
        {
            StandIn.SetGamepadButton(action, true);
            StandIn.Frame();
            StandIn.SetGamepadButton(action, false);
            StandIn.Frame();
        }

        protected static GameObject Selected
        {
            get { return EventSystem.current.currentSelectedGameObject; }
        }

        /// <summary>Records what a global event carries.</summary>
        protected class Heard : IZenrovanEvent
        {
            public readonly List<object> values = new List<object>();

            public Heard(GlobalEvent globalEvent)
            {
                GlobalEvent.RegisterHandler(this, globalEvent);
            }

            public Object Owner
            {
                get { return null; }
            }

            public void InvokeEvent()
            {
                values.Add(null);
            }

            public void InvokeEvent(object value)
            {
                values.Add(value);
            }
        }
    }

    public class BlockPuzzleTests : PuzzleTest
    {
        [Fact]
        public void D1_SpawnBlockFromButton()
        {
            PuzzleLevel level = Load(1);
            BlockButtonController button = level.Button;
            Assert.True(!button.IsEmpty() && button.transform.Find("Card").gameObject.activeSelf);
            Assert.Same(level.Block.Prefab, button.Spawner.Prefab);

            BlockController block = level.PressButton();
            Assert.True(block.IsSelected && block.GetComponent<Rigidbody2D>().isKinematic);
            Assert.Same(block.gameObject, Selected);
            Assert.Equal(0, level.Inventory.GetCount(level.Block));
            Assert.True(button.IsEmpty() && !button.transform.Find("Card").gameObject.activeSelf);
            level.DragTo(new Vector3(-4, 5, 0));
            Assert.True(new Vector3(-4, 5, 0) == block.transform.position);

            // With no stock the button blocks the pointer, and a gamepad confirm does nothing
            ExecuteEvents.Execute<IConfirmButtonHandler>(button.gameObject, null, (h, e) => h.OnConfirmButton(e));
            Assert.Single(BlockController.AllBlockControllers);
        }

        [Fact]
        public void D1_InventoryCountsAndEmptyClearsTheButtons()
        {
            PuzzleLevel level = Load(2);
            level.Inventory.RemoveItem(level.Block);
            level.Inventory.RemoveItem(level.Block);
            level.Inventory.RemoveItem(level.Block);
            Assert.Equal(0, level.Inventory.GetCount(level.Block));
            Assert.True(level.Button.IsEmpty());
            level.Inventory.AddItem(level.Block);
            Assert.False(level.Button.IsEmpty());
            Assert.Single(level.Inventory.Items);
            // A display whose item is gone goes too
            Transform second = new GameObject("Second").AddComponent<RectTransform>();
            ((List<GameObject>)Get(Object.FindObjectOfType<SamsaraInventoryDisplayBuilder>(), "placeholders")).Add(second.gameObject);
            level.Inventory.AddItem(ScriptableObject.CreateInstance<PrefabConnection>());
            Assert.Equal(1, second.childCount);
            level.Inventory.Items.RemoveAt(1);
            level.Inventory.RemoveItem(level.Block);
            StandIn.Frame();
            Assert.Equal(0, second.childCount);

            level.Inventory.Empty();
            StandIn.Frame();
            Assert.Empty(level.Inventory.Items);
            Assert.Equal(0, level.Placeholder.childCount);
        }

        [Fact]
        public void D2_DragAndSnap()
        {
            PuzzleLevel level = Load(1);
            BlockController block = level.PressButton();
            level.DragTo(PuzzleLevel.Slots[0] + new Vector3(0.4f, 0.3f, 0), 5);
            Assert.True(PuzzleLevel.Slots[0] == block.transform.position);
            Assert.True(new Vector3(1, -1.13f, 0) == block.MirrorTransform.transform.position);

            StandIn.SetButton("Fire1", false);
            StandIn.Frame();
            Assert.True(block.IsSelected);
            StandIn.Run(3.5f);
            Assert.False(block.IsSelected || block.GetComponent<Rigidbody2D>().isKinematic || block.MirrorTransform.enabled);
            Assert.True(PuzzleLevel.Slots[0] == block.transform.position);
        }

        [Fact]
        public void D3_BlockRulesAfterRelease()
        {
            PuzzleLevel level = Load(3);
            BlockController placed = level.PressButton();
            level.DragTo(PuzzleLevel.Slots[0]);
            level.Release();
            Assert.True(placed != null && !placed.IsSelected);

            // A block released onto a taken slot goes back to its button, and its item back to the inventory
            BlockController overlapping = level.PressButton();
            level.DragTo(PuzzleLevel.Slots[0]);
            level.Release();
            StandIn.Run(1f);
            Assert.True(overlapping == null);
            Assert.Equal(2, level.Inventory.GetCount(level.Block));
            Assert.Equal(1, level.Analytics.GetData<int>("Missplacements"));

            // A block released off the slots is dismissed too
            BlockController loose = level.PressButton();
            level.DragTo(new Vector3(-5, 5.13f, 0));
            level.Release();
            StandIn.Run(1f);
            Assert.True(loose == null);

            // A hit on another block plays a sound by its force
            Collider2D other = new GameObject("Other").AddComponent<BoxCollider2D>();
            placed.SendMessage("OnCollisionEnter2D", new Collision2D(other, placed.GetComponent<Collider2D>(), new Vector2(0, 5)));
            Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.volume == 0.5f);

            // Settled off the grid (an even column), a block dissolves; destroying it returns its item
            placed.transform.position = new Vector3(2, 1.13f, 0);
            StandIn.Run(0.5f);
            Assert.True(placed.GetComponent<Animator>().GetBool("Dissolve"));
            placed.TryDestroy();
            StandIn.Frame();
            Assert.Equal(3, level.Inventory.GetCount(level.Block));
        }

        [Fact]
        public void D4_GamepadPlay()
        {
            PuzzleLevel level = Load(3);
            StandIn.ConnectGamepad(true);
            Assert.NotNull(Singleton<CursorController>.Instance);
            EventSystem.current.SetSelectedGameObject(level.Button.gameObject);
            Pad("ButtonA");
            BlockController block = Selected.GetComponent<BlockController>();
            Assert.True(CursorController.UsingController && block.IsSelected);
            Assert.True(new Vector3(9, 7.13f, 0) == block.transform.position);

            Pad("Left");
            Pad("Down");
            Pad("Down");
            Pad("Down");
            Assert.True(new Vector3(7, 1.13f, 0) == block.transform.position);
            Pad("Down");
            Assert.True(new Vector3(7, -1.13f, 0) == block.transform.position);
            Pad("Up");
            Pad("RightShoulderPad");
            StandIn.Run(0.5f);
            Assert.Equal(270f, block.transform.eulerAngles.z, 2);
            Assert.Equal(1, level.Analytics.GetData<int>("Rotations"));

            int mismatches = 0;
            block.matchTarget.onMismatch.AddListener(() => mismatches++);
            Pad("ButtonA");
            Assert.False(block.IsSelected);
            Assert.Equal(1, mismatches);

            // From the button, left goes to the block; from the block, right finds no block and goes back to the button
            block.GetComponent<Animator>().SetBool("Showing", true);
            EventSystem.current.SetSelectedGameObject(level.Button.gameObject);
            Pad("Left");
            Assert.Same(block.gameObject, Selected);
            Pad("Right");
            Assert.Same(level.Button.gameObject, Selected);

            // Swap replaces the held block with the next button's at the same place
            Pad("ButtonA");
            BlockController held = Selected.GetComponent<BlockController>();
            Pad("Left");
            Pad("ButtonX");
            BlockController swapped = Selected.GetComponent<BlockController>();
            Assert.True(held == null && swapped.IsSelected && new Vector3(7, 7.13f, 0) == swapped.transform.position);
            Assert.Equal(1, level.Inventory.GetCount(level.Block));

            // Dismiss sends it back to its button and selects the next shown block; drop lets a held block go
            Pad("ButtonB");
            StandIn.Run(1f);
            Assert.True(swapped == null);
            Assert.Same(block.gameObject, Selected);
            Pad("ButtonA");
            Assert.True(block.IsSelected);
            Pad("RightStick");
            Assert.False(block.IsSelected);
        }

        [Fact]
        public void D4_TheNextButtonAfterOneWasDestroyed()
        {
            // The search moved on to a button that is gone; with every button empty the next search ends with none
            PuzzleLevel level = Load(2);
            level.PressButton();
            BlockButtonController copy = Object.Instantiate(level.Button, level.Button.transform.parent);
            Assert.Same(copy, BlockButtonController.GetNextAvailableBlockButton(true, true));
            Object.DestroyImmediate(copy.gameObject);
            level.Inventory.RemoveItem(level.Block);
            Assert.True(level.Button.IsEmpty());
            Assert.True(System.Threading.Tasks.Task.Run(() => Assert.Null(BlockButtonController.GetNextAvailableBlockButton(true, true))).Wait(2000));
        }

        [Fact]
        public void D4_CutsceneAndStoreTakeTheGamepad()
        {
            PuzzleLevel level = Load(1);
            StandIn.ConnectGamepad(true);
            CursorController cursor = Singleton<CursorController>.Instance;
            EventSystem.current.SetSelectedGameObject(level.Button.gameObject);
            int cutsceneA = 0, handlerA = 0;
            CutSceneController cutscene = Spawn<CutSceneController>(c => c.OnButtonA = Event(() => cutsceneA++));
            Spawn<ControllerButtonEventsHandler>(h => h.OnButtonA = Event(() => handlerA++));
            StandIn.Frame();
            Pad("ButtonA");
            Assert.Equal((1, 1), (cutsceneA, handlerA));
            Assert.Empty(BlockController.AllBlockControllers);

            cutscene.gameObject.SetActive(false);
            cursor.EnterIAP();
            Pad("ButtonA");
            BlockController block = Selected.GetComponent<BlockController>();
            Pad("RightShoulderPad");
            StandIn.Run(0.5f);
            Assert.Equal(0f, block.transform.eulerAngles.z);
            cursor.ExitIAP();
            Pad("RightShoulderPad");
            StandIn.Run(0.5f);
            Assert.Equal(270f, block.transform.eulerAngles.z, 2);
        }

        [Fact]
        public void D5_MatchTargets()
        {
            PuzzleLevel level = Load(1);
            BlockController block = level.PressButton();
            MatchTarget match = block.matchTarget;
            List<string> heard = new List<string>();
            match.onMatch.AddListener(() => heard.Add("match"));
            match.onMismatch.AddListener(() => heard.Add("mismatch"));
            match.onExactMatch.AddListener(() => heard.Add("exact"));
            match.onMatchRotation.AddListener(() => heard.Add("rotation"));
            match.onRotationMismatch.AddListener(() => heard.Add("rotation mismatch"));

            level.DragTo(PuzzleLevel.Slots[1]);
            match.CheckPosition();
            Assert.Equal(new[] { "mismatch" }, heard);
            level.DragTo(PuzzleLevel.Slots[0]);
            match.CheckPosition();
            Assert.Equal(new[] { "mismatch", "exact", "match" }, heard.Distinct());

            heard.Clear();
            match.CheckRotation();
            StandIn.Run(0.3f);
            block.RotateBlock(true);
            StandIn.Run(0.3f);
            match.CheckRotation();
            StandIn.Run(0.3f);
            Assert.Equal(new[] { "rotation", "rotation mismatch" }, heard.Where(h => h.StartsWith("rotation")));

            level.Solution.HideMatchTarget(2);
            Assert.True(level.Solution.gameObject.activeSelf);
            level.Solution.HideMatchTarget(1);
            Assert.False(level.Solution.gameObject.activeSelf);
            level.Solution.ShowMatchTarget(1);
            Assert.True(level.Solution.gameObject.activeSelf);

            // The tutorial's release sends the block back and undoes its step
            match.tutorialData = level.Tutorial;
            match.tutorialID = 11;
            level.Tutorial.CompleteTutorialUpTo(11);
            match.TutorialOnRelease();
            StandIn.Run(1f);
            Assert.True(block == null);
            Assert.Equal(TutorialData.TutorialStepName.C1L1_2, level.Tutorial.CurrentStep);
        }

        [Fact]
        public void D6_Rewind()
        {
            PuzzleLevel level = Load(1);
            BlockController block = level.PressButton();
            level.DragTo(PuzzleLevel.Slots[0]);
            level.Release();
            Rigidbody2D body = block.GetComponent<Rigidbody2D>();
            ComponentSnapshot snapshot = block.GetComponent<ComponentSnapshot>();
            block.Lock();
            Assert.True(snapshot.Recording && !block.UIControlTransform.gameObject.activeSelf);

            block.PreRewind();
            block.transform.position = new Vector3(5, -3, 0);
            block.transform.eulerAngles = new Vector3(0, 0, 40);
            body.velocity = new Vector2(1, 2);
            body.isKinematic = true;
            block.Rewind();
            Assert.True(PuzzleLevel.Slots[0] == block.transform.position && block.transform.eulerAngles.z == 0);
            Assert.True(body.velocity == Vector2.zero && !body.isKinematic);
            Assert.True(!snapshot.Recording && block.UIControlTransform.gameObject.activeSelf && !block.IsSelected);

            // A 3D body rewinds its settings and speed; a component with no record is refused
            Rigidbody rigidbody = new GameObject("Body").AddComponent<Rigidbody>();
            rigidbody.velocity = new Vector3(0, 0, 3);
            ComponentSnapshot.SnapshotState state = new ComponentSnapshot.SnapshotState();
            Set(state, "component", rigidbody);
            ComponentSnapshot snapshot3D = Spawn<ComponentSnapshot>(s => Set(s, "snapshotStates", new[] { state }));
            snapshot3D.Record();
            rigidbody.velocity = Vector3.up;
            rigidbody.isKinematic = true;
            snapshot3D.Rewind();
            Assert.True(rigidbody.velocity == new Vector3(0, 0, 3) && !rigidbody.isKinematic);
            Set(state, "component", rigidbody.gameObject.AddComponent<BoxCollider>());
            Assert.Throws<System.Exception>(() => snapshot3D.Record());
        }

        [Fact]
        public void D9_TutorialData()
        {
            PuzzleLevel level = Load(2);
            TutorialData tutorial = level.Tutorial;
            Heard steps = new Heard((GlobalEvent)Get(tutorial, "onTutorialStepChange"));
            tutorial.SetTutorialStep(TutorialData.TutorialStepName.C1L1_2);
            Assert.True(tutorial.InTutorial());

            // The tutorial's step that points at the hint keeps the block buttons shut
            level.PressButton();
            Assert.Empty(BlockController.AllBlockControllers);

            tutorial.CompleteTutorial(1);
            tutorial.CompleteTutorialUpTo(TutorialData.TutorialStepName.C1L1_1);
            tutorial.UndoCompleteTutorial(5);
            Assert.True(tutorial.Completed(4) && !tutorial.Completed(5));
            Assert.Equal(new object[] { 11, 2, 11, 5 }, steps.values);
            Assert.Equal(TutorialData.TutorialStepName.Prologue1_5, tutorial.CurrentStep);
            tutorial.CompleteTutorialStop(5);
            Assert.Equal(11, tutorial.GetNextTutorialStep());

            tutorial.ResetTutorials();
            Assert.False(tutorial.InTutorial() || tutorial.Completed(1));
            Assert.NotNull(level.PressButton());
        }

        [Fact]
        public void D7_SectionedLevel()
        {
            PuzzleLevel level = Load(0);
            Transform rig = new GameObject("Rig").AddComponent<AutoCam>().transform;
            level.Camera.transform.SetParent(rig);
            GlobalEvent finished = ScriptableObject.CreateInstance<GlobalEvent>();
            BlockController prefab = level.Block.Prefab.GetComponent<BlockController>();
            BlockInitializer.BlockPackage Section(float x, int blocks, bool last) => new BlockInitializer.BlockPackage
            {
                sectionTransform = new GameObject("Section").transform, trigger = new GameObject("Trigger"), isLast = last,
                blockControllers = Enumerable.Repeat(prefab, blocks).ToArray(), worldObjects = new[] { new GameObject("Piece").AddComponent<Animator>().gameObject },
                overrideGridMinX = x - 5, overrideGridMaxX = x + 5, overrideGridMinY = -3
            };
            BlockInitializer.BlockPackage[] sections = { Section(0, 1, false), Section(20, 2, true) };
            sections[1].sectionTransform.position = new Vector3(20, 0, 0);
            BlockInitializer initializer = Spawn<BlockInitializer>(b => (b.blockInventory, b.blockPackages, b.tutorialData, b.sectionFinishedEvent)
                = (level.Inventory, sections, level.Tutorial, new EventHandlerBasic { globalEvent = finished }));
            StandIn.Run(1.1f);
            Animator Piece(int i) => sections[i].worldObjects[0].GetComponent<Animator>();
            Assert.True(BlockInitializer.Exist && Vector3.zero == rig.position && sections[0].trigger.activeSelf && !sections[1].trigger.activeSelf);
            Assert.True(Piece(0).GetBool("Showing") && BlockController.GridMaxX == 5 && BlockController.GridMinY == -3);
            Assert.Equal(1, level.Inventory.GetCount(level.Block));
            BlockController block = level.PressButton();
            level.DragTo(PuzzleLevel.Slots[0]);
            level.Release();

            // The squirrel leads on to the last section: blocks hidden, the inventory refilled from its blocks, the camera on its way, the portal shown later
            BlockNavigator squirrel = Spawn<BlockNavigator>(n =>
            {
                (n.squirrelAnimator, n.squirrelCollider, n.audioPlayer, n.scratchAudio)
                    = (n.gameObject.AddComponent<Animator>(), n.gameObject.AddComponent<BoxCollider2D>(), n.gameObject.AddComponent<AudioPlayer>(), AudioClip.Create("Scratch", 44100, 1, 44100, false));
                Set(n.audioPlayer, "setting", Asset<AudioSetting>());
            });
            squirrel.NextSection();
            squirrel.SFX_Scratch();
            Assert.True(!squirrel.squirrelCollider.enabled && squirrel.squirrelAnimator.GetBool("Next") && AudioManager.Instance.IsPlaying(squirrel.scratchAudio.GetInstanceID()));
            finished.InvokeGlobal();
            Assert.True(!block.GetComponent<Animator>().GetBool("Showing") && !sections[0].trigger.activeSelf && !Piece(0).GetBool("Showing"));
            Assert.True(level.Inventory.GetCount(level.Block) == 0 && BlockController.GridMaxX == 25 && Piece(1).GetBool("Visible"));
            StandIn.Run(2.5f);
            Assert.True(level.Inventory.GetCount(level.Block) == 2 && rig.position.x > 19 && !Piece(1).GetBool("Showing") && squirrel.squirrelCollider.enabled);
            StandIn.Run(1.5f);
            Assert.True(Piece(1).GetBool("Showing"));

            level.Tutorial.CompleteTutorialUpTo(10);
            initializer.OnRewind();
            Assert.True(!level.Tutorial.Completed(9) && level.Tutorial.Completed(5));
            Object.Destroy(initializer.gameObject);
            StandIn.Frame();
            Assert.True(!BlockInitializer.Exist && BlockController.GridMaxX == 9 && BlockController.GridMinX == -9 && BlockController.GridMinY == -7.13f);
        }

        [Fact]
        public void D8_Ending()
        {
            PuzzleLevel level = Load(1);
            BlockController block = level.PressButton();
            level.DragTo(PuzzleLevel.Slots[0]);
            level.Release();
            Transform mirror = block.MirroredRenderer.transform;
            AudioSource music = new GameObject("Music Loop").AddComponent<AudioSource>();
            music.volume = 0.1f;
            Transform frame = new GameObject("Frame").transform, top = new GameObject("Top").transform, bottom = new GameObject("Bottom").transform;
            top.SetParent(frame);
            bottom.SetParent(frame);
            (frame.position, top.localPosition, bottom.localPosition) = (new Vector3(0, 5, 0), new Vector3(0, 3, 0), new Vector3(0, -3, 0));
            AudioCollection impacts = Asset<AudioCollection>(("audios", new[] { AudioClip.Create("Impact", 441000, 1, 44100, false) }));
            EndingController ending = Spawn<EndingController>(e => (e.topBlocks, e.bottomBlocks, e.particlePrefab, e.impactCollection, e.audioPlayer)
                = (new[] { top }, new[] { bottom }, StandIn.Prefab("Dust"), impacts, e.gameObject.AddComponent<AudioPlayer>()));
            Set(ending.audioPlayer, "setting", Asset<AudioSetting>());
            ending.StartEnding();
            StandIn.Run(0.7f);
            Assert.True(mirror.parent == null && mirror.position.y > -1.13f && block.transform.position.y < 1.13f);
            StandIn.Run(1.5f);
            Assert.True(!block.gameObject.activeSelf && !mirror.gameObject.activeSelf && mirror.position.y == 0 && block.transform.position.y == 0);
            Assert.True(new Vector3(0, -1.1f, 0) == top.localPosition && new Vector3(0, 1.1f, 0) == bottom.localPosition && block.GetComponent<Rigidbody2D>().isKinematic);
            Assert.Equal(4, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Dust(Clone)"));
            Assert.True(AudioManager.Instance.IsPlaying(impacts.GetInstanceID()));
            StandIn.Run(3f);
            Assert.Equal(0.6f, music.volume, 3);
            ending.FadeOutWaveVolume();
            StandIn.Run(1f);
            Assert.Equal(0f, music.volume, 3);

            // The vines: hidden a second after the start, then each one's trigger a step after the one before
            Animator[] vines = { new GameObject("Vine").AddComponent<Animator>(), new GameObject("Vine").AddComponent<Animator>() };
            GameObject sparks = new GameObject("Sparks");
            sparks.SetActive(false);
            EndChapterVineController vine = Spawn<EndChapterVineController>(v => (v.vineAnimators, v.particles) = (vines, new[] { sparks }));
            StandIn.Run(1.1f);
            Assert.False(vine.gameObject.activeSelf);
            vine.StartVineAnimations();
            Assert.True(vine.gameObject.activeSelf && sparks.activeSelf && vines[0].GetBool("Start") && !vines[1].GetBool("Start"));
            StandIn.Run(0.06f);
            Assert.True(vines[1].GetBool("Start"));
        }

        [Fact]
        public void D9_TutorialVisuals()
        {
            CursorController.UsingController = false;
            Transform start = new GameObject("Start").transform;
            TutorialDragBlock finger = Spawn<TutorialDragBlock>(f => Set(f, "tutorialDragData", new List<TutorialDragBlock.TutorialDragData>
                { new TutorialDragBlock.TutorialDragData { tutorialStep = 11, dragStartTransform = start, dragEndPosition = new Vector3(6, 0, 0) } }));
            finger.OnTutorialStepChange(3);
            Assert.False(finger.gameObject.activeSelf);
            finger.OnTutorialStepChange(11);
            start.position = new Vector3(0, 2, 0);
            StandIn.Run(1.4f);
            Assert.True(finger.gameObject.activeSelf && new Vector3(0, 2, 0) == finger.transform.position);
            StandIn.Run(1.6f);
            Assert.True(finger.transform.position.x > 4 && finger.transform.position.x < 5);
            StandIn.Run(1.55f);
            Assert.True(finger.transform.position.x < 1);
            finger.OnTutorialStepChange(12);
            StandIn.Run(1f);
            Assert.True(!finger.gameObject.activeSelf && finger.transform.position.x < 3);

            TutorialStepCheck check = Spawn<TutorialStepCheck>(c => Set(c, "tutorialStepIDs", new List<int> { 5, 9 }));
            check.CurrentStep(4);
            Assert.False(check.gameObject.activeSelf);
            check.CurrentStep(9);
            Assert.True(check.gameObject.activeSelf);

            // The joystick hints: only with a gamepad, where the gamepad also hides the finger and the checks that say so
            JoystickTutorialController joystick = Spawn<JoystickTutorialController>(j => (j.joystickTutorialAnimator, _) = (j.gameObject.AddComponent<Animator>(), j.gameObject.AddComponent<RectTransform>()));
            Animator animator = joystick.joystickTutorialAnimator;
            joystick.OnTutorialStepChange(5);
            Assert.False(joystick.gameObject.activeSelf);
            CursorController.UsingController = true;
            joystick.OnTutorialStepChange(5);
            Assert.True(joystick.gameObject.activeSelf && animator.GetInteger("id") == 2);
            Set(Singleton<CursorController>.Instance, "alternativeControl", true);
            joystick.OnTutorialStepChange(9);
            Assert.Equal(5, animator.GetInteger("id"));
            joystick.OnTutorialStepChange(22);
            Assert.True(animator.GetInteger("id") == 1 && ((RectTransform)joystick.transform).anchorMin == new Vector2(0.25f, 0.4f));
            joystick.OnTutorialStepChange(8);
            Assert.Equal(4, animator.GetInteger("id"));
            joystick.OnTutorialStepChange(2);
            Assert.Equal(3, animator.GetInteger("id"));
            joystick.OnTutorialStepChange(0);
            Assert.True(!joystick.gameObject.activeSelf && animator.GetInteger("id") == 0);
            check.CurrentStep(9);
            Assert.True(check.gameObject.activeSelf);
            Set(check, "disableOnXBox", true);
            check.CurrentStep(9);
            finger.OnTutorialStepChange(11);
            Assert.False(check.gameObject.activeSelf || finger.gameObject.activeSelf);
        }
    }
}
