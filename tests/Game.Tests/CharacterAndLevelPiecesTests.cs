// The player character and its states, the level pieces, the Spine and animator helpers, the
// camera and render effects, and the screenshots.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using Xunit;
using Zenrovan;
using Zenrovan.AnalyticData;
using Zenrovan.Audio;
using Zenrovan.Events;
using Zenrovan.Recording;
using Zenrovan.SceneUtility;
using Zenrovan.Utility;
using Spine.Unity;

namespace Game.Tests
{
    public class CharacterAndLevelPiecesTests : PuzzleTest
    {
        private readonly GlobalEvent moveEvent, moveStartEvent, rewindEvent;
        private readonly AnalyticsManager analytics = ScriptableObject.CreateInstance<AnalyticsManager>();
        private readonly RuntimeAnimatorController[] looks = Enumerable.Range(0, 4).Select(i => new RuntimeAnimatorController()).ToArray();

        public CharacterAndLevelPiecesTests()
        {
            (moveEvent, moveStartEvent, rewindEvent) = (Asset<GlobalEvent>(), Asset<GlobalEvent>(), Asset<GlobalEvent>());
        }

        /// <summary>The scene controls asset with the data of the named scene, as the editor fills it.</summary>
        private static SceneControls Scenes(string name, int chapter, int level)
        {
            SceneData data = Asset<SceneData>(("sceneName", name));
            data.Initialize(new Dictionary<string, object> { { "LevelNumber", level }, { "Chapter", chapter } });
            return Asset<SceneControls>(("scenes", new[] { data }));
        }

        /// <summary>Loads a scene of the given chapter and level, with a main camera; its scene controls.</summary>
        private static SceneControls LoadScene(int chapter, int level)
        {
            StandIn.RegisterScene("C" + chapter + "Level" + level, () => new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera");
            SceneManager.LoadScene("C" + chapter + "Level" + level);
            StandIn.Frame();
            return Scenes("C" + chapter + "Level" + level, chapter, level);
        }

        /// <summary>The character as its prefab lays it out: its views, effects, states and the responses to its events.</summary>
        private PlatformerCharacter2D Character(SceneControls scenes, bool menu = false, string tag = "Player Good")
        {
            GameObject zee = new GameObject("Zee") { tag = tag };
            zee.SetActive(false);
            GameObject Child(string name, Transform parent = null)
            {
                GameObject child = new GameObject(name);
                child.transform.SetParent(parent ?? zee.transform);
                return child;
            }
            Rigidbody2D body = zee.AddComponent<Rigidbody2D>();
            zee.AddComponent<CircleCollider2D>();
            ComponentSnapshot.SnapshotState[] records = { new ComponentSnapshot.SnapshotState(), new ComponentSnapshot.SnapshotState() };
            Set(records[0], "component", zee.transform);
            Set(records[1], "component", body);
            Set(zee.AddComponent<ComponentSnapshot>(), "snapshotStates", records);
            GameObject front = Child("Front");
            front.AddComponent<SpriteRenderer>();
            front.AddComponent<Animator>();
            SpriteRenderer side = Child("Side").AddComponent<SpriteRenderer>();
            side.gameObject.AddComponent<Animator>();
            GameObject tap = Child("Tap");
            CharacterMoveState move = new CharacterMoveState();
            foreach (string part in new[] { "reverseTrigger", "colliderObject", "deathVineObject" }) Set(move, part, Child(part));
            Set(move, "groundCheck", Child("GroundCheck").transform);
            Set(move, "runningEffects", new[] { Child("Run").AddComponent<ParticleSystem>() });
            Set(move, "dirtEffect", Child("Dirt").AddComponent<ParticleSystem>());
            Set(move, "fallDeathEffects", new[] { Child("Fall", Child("FallDeath").transform).transform });
            Set(move, "whatIsGround", (LayerMask)1);
            Set(move, "fallingLayer", 9);
            PlatformerCharacter2D character = zee.AddComponent<PlatformerCharacter2D>();
            Set(character, ("isMenuCharacter", menu), ("tapControlObject", tap), ("frontCharacter", front), ("sideCharacterRenderer", side),
                ("sideController", looks[0]), ("frontController", looks[1]), ("inverseSideController", looks[2]), ("inverseFrontController", looks[3]),
                ("inverseGlowEffect", Child("Glow").AddComponent<ParticleSystem>()), ("moveEvent", moveEvent), ("moveStartEvent", moveStartEvent),
                ("rewindEvent", rewindEvent), ("sceneControls", scenes), ("characterMoveState", move),
                ("deathAnalytics", Asset<CustomAnalytics>(("analyticsManagers", new[] { analytics }))),
                ("audioPlayer", Set(zee.AddComponent<AudioPlayer>(), ("setting", Asset<AudioSetting>()))));
            StandIn.AddPersistentListener(tap.AddComponent<Button>().onClick, (UnityEngine.Events.UnityAction)character.TryMove);
            Set(zee.AddComponent<EventAgent>(), "responses", Entries(typeof(EventAgent), "Response",
                new object[] { "key", moveEvent, "onEvent", Event(character.OnMove) }, new object[] { "key", moveStartEvent, "onEvent", Event(character.OnMoveStart) },
                new object[] { "key", rewindEvent, "onEvent", Event(character.OnRewind) }));
            zee.SetActive(true);
            return character;
        }

        private static T Set<T>(T target, params (string field, object value)[] fields)
        {
            foreach (var f in fields) Set(target, f.field, f.value);
            return target;
        }

        private static Animator Side(PlatformerCharacter2D character)
        {
            return character.SideCharacterRenderer.GetComponent<Animator>();
        }

        private static IEnumerable<string> Achievements
        {
            get { return StandIn.Achievements.Select(a => a.id); }
        }

        [Fact]
        public void G1_Character()
        {
            PuzzleLevel level = Load(1);
            Spawn<SocialPlatformManager>();
            PlatformerCharacter2D zee = Character(Scenes(PuzzleLevel.Scene, 1, 9));
            Rigidbody2D body = zee.GetComponent<Rigidbody2D>();
            body.isKinematic = true;
            zee.PlayMusic = AudioClip.Create("Music", 441000, 1, 44100, false);
            zee.transform.position = new Vector3(-6, -3, 0);
            Assert.False(zee.SideCharacterRenderer.enabled || zee.FrontCharacterRenderer.enabled);
            StandIn.Run(1.1f);
            Assert.True(zee.SideCharacterRenderer.enabled && Side(zee).GetBool("ExitingPortal"));
            zee.OnExitPortal();
            Assert.True(zee.FrontCharacterRenderer.enabled && !zee.SideCharacterRenderer.enabled);

            // A tap moves only once every block has settled and the waiting animation is over
            BlockController block = level.PressButton();
            level.DragTo(PuzzleLevel.Slots[0]);
            ExecuteEvents.Execute<IStartMoveButtonHandler>(zee.gameObject, null, (h, e) => h.OnStartMoveButton(e));
            Assert.True(!zee.transform.Find("Tap").gameObject.activeSelf && zee.FrontCharacter.GetComponent<Animator>().GetBool("Waiting"));
            zee.OnWaitingAnimationComplete();
            StandIn.Run(0.5f);
            Assert.False(zee.SideCharacterRenderer.enabled);
            level.Release();
            StandIn.Run(1f);
            Assert.False(zee.SideCharacterRenderer.enabled);
            zee.OnWaitingAnimationComplete();
            StandIn.Run(0.1f);
            Assert.True(zee.SideCharacterRenderer.enabled && !body.isKinematic && zee.transform.Find("colliderObject").gameObject.activeSelf);
            Assert.True(body.velocity.x == 4 && Side(zee).GetFloat("Speed") == 1 && zee.transform.Find("Run").GetComponent<ParticleSystem>().isEmitting);
            Assert.True(AudioManager.Instance.IsPlaying("Music".GetHashCode()));

            // Stuck in place (nothing moves it here), it rewinds: back where the move started, idle, the tap shown again
            zee.transform.position = new Vector3(-5.5f, -3, 0);
            StandIn.Run(3.5f);
            Assert.Contains("ACH_STUCK", Achievements);
            Assert.True(zee.transform.position == new Vector3(-6, -3, 0) && body.isKinematic && zee.FrontCharacterRenderer.enabled && zee.transform.Find("Tap").gameObject.activeSelf);

            // Each death counts and rewinds two seconds later; two in a row make a double wipe-out
            zee.Go();
            zee.OnFallDeath(5);
            Assert.True(body.velocity == new Vector2(0, -4.9f) && body.gravityScale == 0 && Side(zee).GetBool("FallDeath"));
            zee.OnVineDeath();
            Assert.Equal(new[] { "ACH_DEATH_BY_GRAVITY", "ACH_DOUBLE_WIPE_OUT", "ACH_STRANGLED" }, Achievements.Skip(1));
            Assert.Equal(2, analytics.GetData<int>(((CustomAnalytics)Get(zee, "deathAnalytics")).name));
            StandIn.Run(2.1f);
            Assert.True(body.gravityScale == 1 && zee.FrontCharacterRenderer.enabled && !zee.transform.Find("deathVineObject").gameObject.activeSelf);

            // Each switch flips gravity and the look; fifteen make portal buddies
            zee.Go();
            for (int i = 0; i < 15; i++) zee.SwitchDimension();
            Assert.True(body.gravityScale == -1 && zee.transform.localScale.y == -1);
            Assert.Contains("ACH_PORTAL_BUDDIES", Achievements);
            zee.PortalPrewarm();
            Assert.True(Side(zee).GetBool("EnteringPortal"));
            zee.Portal();
            StandIn.Run(0.1f);
            Assert.Equal(0, body.velocity.x);
        }

        [Fact]
        public void G1_StartStatesHubLookAndAnimationEvents()
        {
            SceneControls chapterZero = Scenes(SceneManager.GetActiveScene().name, 0, 1);
            PlatformerCharacter2D zee = Character(chapterZero), evil = Character(chapterZero, false, "Player Evil");
            Assert.True(zee.FrontCharacterRenderer.enabled && !zee.transform.Find("Glow").gameObject.activeSelf);
            Assert.True(Side(evil).runtimeAnimatorController == looks[2] && evil.FrontCharacter.GetComponent<Animator>().runtimeAnimatorController == looks[3]);

            // In the hub: standing on the first visit, else falling out of the portal; the look follows the chapter once level 40 is reached
            PlatformerCharacter2D first = Character(null, true);
            GameSaveManager.Instance.SetInt("FirstTimeInHub", 0);
            PlatformerCharacter2D hub = Character(null, true);
            Assert.True(first.FrontCharacterRenderer.enabled && !hub.FrontCharacterRenderer.enabled);
            StandIn.Run(0.9f);
            Assert.True(hub.FrontCharacterRenderer.enabled && hub.FrontCharacter.GetComponent<Animator>().GetBool("FallOut"));
            Heard moves = new Heard(moveEvent), starts = new Heard(moveStartEvent);
            hub.TryMove();
            Assert.True(moves.values.Count == 1 && starts.values.Count == 0);
            hub.OnEnterHubPortal();
            StandIn.Run(0.2f);
            Assert.True(hub.FrontCharacter.GetComponent<Animator>().GetBool("EnterHubPortal"));
            LevelUnlocker.SetUnlockedLevel(39);
            hub.OnHubChangeChapter(4);
            Assert.Null(Side(hub).runtimeAnimatorController);
            LevelUnlocker.SetUnlockedLevel(40);
            hub.OnHubChangeChapter(4);
            Assert.True(Side(hub).runtimeAnimatorController == looks[2] && hub.transform.Find("Glow").gameObject.activeSelf);
            hub.OnHubChangeChapter(2);
            Assert.True(Side(hub).runtimeAnimatorController == looks[0] && hub.FrontCharacter.GetComponent<Animator>().runtimeAnimatorController == looks[1]);
            Assert.False(hub.transform.Find("Glow").gameObject.activeSelf);
            LevelUnlocker.DeleteUnlockedLevel();

            // The animation events' sounds and effects
            AudioClip Clip(string name) => AudioClip.Create(name, 441000, 1, 44100, false);
            AudioCollection Sounds(string name) => Asset<AudioCollection>(("audios", new[] { Clip(name) }), ("setting", Asset<AudioSetting>()));
            int exits = 0;
            PlatformerCharacterEvents events = Spawn<PlatformerCharacterEvents>(e => Set(e, ("footstepAudio", Sounds("Step")), ("slideAudio", Sounds("Slide")),
                ("impactAudio", Sounds("Impact")), ("squashAudio", Sounds("Squash")), ("onExitPortal", Event(() => exits++)),
                ("audioPlayer", Set(e.gameObject.AddComponent<AudioPlayer>(), ("setting", Asset<AudioSetting>())))));
            StandIn.Frame();
            events.PlayFootstepAudio();
            events.PlaySlideAudio();
            events.PlayImpactAudio();
            events.PlaySquashAudio();
            events.OnExitPortal();
            Assert.Equal(new[] { "Impact", "Slide", "Squash", "Step" }, Playing());
            Assert.Equal(1, exits);
            events.StopSlideAudio();
            StandIn.Run(3.5f);
            Assert.Equal(new[] { "Impact", "Squash", "Step" }, Playing());

            ParticleSystem glow = new GameObject("Glow").AddComponent<ParticleSystem>();
            HubCharacterEvents hubEvents = Spawn<HubCharacterEvents>(h => (h.fallLandAudio, h.dustOffAudio, h.vineSwipeAudio, h.dustOffEffect, h.portalMask, h.mirrorCharacterGlowEffect)
                = (Clip("Land"), Clip("DustOff"), Sounds("Swipe"), new GameObject("Dust"), new GameObject("Mask"), glow));
            Set(hubEvents.gameObject.AddComponent<AudioPlayer>(), "setting", Asset<AudioSetting>());
            hubEvents.dustOffEffect.SetActive(false);
            StandIn.Frame();
            hubEvents.OnHubPortalFallOut();
            hubEvents.OnHubPortalFallGetUp();
            hubEvents.OnHubPortalGetInto();
            Assert.True(hubEvents.portalMask.activeSelf);
            StandIn.Run(0.45f);
            Assert.True(!hubEvents.portalMask.activeSelf && !hubEvents.dustOffEffect.activeSelf && Playing().SequenceEqual(new[] { "Impact", "Land", "Squash", "Step", "Swipe" }));
            StandIn.Run(0.2f);
            Assert.True(hubEvents.dustOffEffect.activeSelf && !glow.isEmitting && Playing().Contains("DustOff"));
            hubEvents.enabled = false;
            Assert.False(hubEvents.dustOffEffect.activeSelf);
        }

        [Fact]
        public void G2_LevelPieces()
        {
            // The UFO: in chapter 5 (but level 48) it carries Zee off, its bird bone shrunk; an interrupt drops the bone to the beam's base
            string scene = SceneManager.GetActiveScene().name;
            SkeletonDataAsset data = Asset<SkeletonDataAsset>(("boneNames", new List<string> { "root", "caw" }));
            UFOController Ufo(int level) => Spawn<UFOController>(u => (u.skeletonRenderer, u.tapTrigger, u.beamAudio, u.particle, u.sceneControls, u.goodZee)
                = (Spawn<SkeletonRenderer>(r => r.skeletonDataAsset = data), new GameObject("Tap"), AudioClip.Create("Beam", 441000, 1, 44100, false),
                new GameObject("Particle"), Scenes(scene, 5, level), new GameObject("GoodZee").transform));
            UFOController ufo = Ufo(41), last = Ufo(48);
            AudioSource beam = new GameObject("Beam").AddComponent<AudioSource>();
            beam.transform.SetParent(ufo.transform);
            beam.clip = ufo.beamAudio;
            beam.Play();
            Spine.Bone caw = ufo.skeletonRenderer.skeleton.FindBone("caw");
            caw.Y = 3;
            StandIn.Frame();
            Assert.True(ufo.goodZee.gameObject.activeSelf && !last.goodZee.gameObject.activeSelf && caw.ScaleX == 0.0001f && caw.Y == 3);
            ufo.Interrupt();
            StandIn.Frame();
            Assert.True(ufo.particle.activeSelf && caw.Y == 0);
            ufo.goodZee.position = new Vector3(0, 39, 0);
            ufo.EnableInterrupt();
            StandIn.Frame();
            Assert.True(!ufo.goodZee.gameObject.activeSelf && ufo.tapTrigger.activeSelf);
            ufo.DisableInterrupt();
            Assert.False(ufo.tapTrigger.activeSelf || beam.isPlaying);

            // The portal: the mask on the side away from its target, at once or a moment later unless reset
            PortalController portal = Spawn<PortalController>(p => (p.maskLeft, p.maskRight, p.showIfCorrect) = (new GameObject("Left"), new GameObject("Right"), true));
            portal.transform.position = new Vector3(5, 0, 0);
            portal.Reset();
            portal.EnablePortalMaskBasedOnTargetPosition(new GameObject("Zee").transform);
            Assert.True(portal.maskRight.activeSelf && !portal.maskLeft.activeSelf);
            portal.Reset();
            portal.EnablePortalMaskBasedOnTargetPositionDelay(portal.transform);
            StandIn.Run(0.1f);
            Assert.False(portal.maskLeft.activeSelf);
            portal.Reset();
            StandIn.Run(0.3f);
            Assert.False(portal.maskLeft.activeSelf);
            portal.EnablePortalMaskBasedOnTargetPositionDelay(portal.transform);
            StandIn.Run(0.25f);
            Assert.True(portal.maskLeft.activeSelf && !portal.maskRight.activeSelf);

            // Its animation events sound the portal opening and closing
            AudioCollection Sounds(string name) => Asset<AudioCollection>(("audios", new[] { AudioClip.Create(name, 441000, 1, 44100, false) }), ("setting", Asset<AudioSetting>()));
            int closed = 0;
            PortalAnimationEventHandler portalEvents = Spawn<PortalAnimationEventHandler>(h => (h.audioPlayer, h.portalOpenAudio, h.portalCloseAudio, h.onPortalClose)
                = (Set(h.gameObject.AddComponent<AudioPlayer>(), ("setting", Asset<AudioSetting>())), Sounds("Open"), Sounds("Close"), Event(() => closed++)));
            portalEvents.PortalOpen();
            portalEvents.PortalClose();
            Assert.True(Playing().SequenceEqual(new[] { "Close", "Open" }) && closed == 1);

            // A spring floor throws what lands on it, once; a falling platform drops when its trigger is left
            Rigidbody2D ball = new GameObject("Ball").AddComponent<Rigidbody2D>();
            ball.gameObject.AddComponent<CircleCollider2D>();
            ball.transform.position = new Vector3(20, 5, 0);
            SpringFloorTrigger spring = Spawn<SpringFloorTrigger>(t => (t.is2D, t.gameObject.AddComponent<BoxCollider2D>().isTrigger, _) = (true, true, Set(t, ("springForce", new Vector2(0, 600)), ("triggerOnceOnly", true))));
            GameObject platform = new GameObject("Platform") { isStatic = true };
            FallingPlatformTrigger falling = Spawn<FallingPlatformTrigger>(t => (t.is2D, t.gameObject.AddComponent<BoxCollider2D>().isTrigger, _) = (true, true, Set(t, ("target", platform))));
            falling.transform.position = new Vector3(10, 0, 0);
            StandIn.Run(0.1f);
            Assert.True(ball.velocity == Vector2.zero && spring.GetComponent<Collider2D>().enabled);
            ball.transform.position = Vector3.zero;
            StandIn.Run(0.1f);
            Assert.True(ball.velocity.y == 600 * Time.fixedDeltaTime && !spring.GetComponent<Collider2D>().enabled);
            ball.transform.position = new Vector3(10, 0, 0);
            StandIn.Run(0.1f);
            Assert.True(platform.isStatic && falling.gameObject.activeSelf && ball.velocity.y == 600 * Time.fixedDeltaTime);
            ball.transform.position = new Vector3(20, 0, 0);
            StandIn.Run(0.1f);
            Assert.True(!platform.isStatic && platform.GetComponent<Rigidbody2D>() != null && !falling.gameObject.activeSelf);
        }

        [Fact]
        public void G2_PortalChecksTheSolution()
        {
            PuzzleLevel level = Load(2);
            PortalController portal = Spawn<PortalController>(p => p.showIfCorrect = true);
            foreach (Vector3 slot in PuzzleLevel.Slots)
            {
                level.PressButton();
                level.DragTo(slot);
                level.Release();
                portal.CheckSolution();
                Assert.Equal(slot == PuzzleLevel.Slots[1], portal.gameObject.activeSelf);
            }
        }

        [Fact]
        public void G2_MovingAndChapterPieces()
        {
            // Levitating: up and down about its place, a call each cycle, held in place while a block sits below it
            StandIn.SetLayerName(10, "Block");
            int cycles = 0;
            Levitate levitate = Spawn<Levitate>(l => (l.speed, l.YOffset, l.onOneCycle, l.transform.position) = (2, 1, Event(() => cycles++), new Vector3(0, 5, 0)));
            StandIn.Run(0.8f);
            Assert.True(levitate.transform.position.y > 5.9f && cycles == 0);
            StandIn.Run(1.6f);
            Assert.True(levitate.transform.position.y < 4.1f && cycles == 0);
            StandIn.Run(1f);
            Assert.Equal(1, cycles);
            GameObject block = new GameObject("Block") { layer = 10 };
            block.AddComponent<BoxCollider2D>().transform.position = new Vector3(0, 3.5f, 0);
            Levitate held = Spawn<Levitate>(l => l.transform.position = new Vector3(0, 5, 0));
            StandIn.Frame();
            Assert.True(new Vector3(0, 5, 0) == levitate.transform.position && !held.enabled);

            // The vine creeps to its end
            VineAnimation vine = Spawn<VineAnimation>(v => (v.VineObject, v.EndPos, v.MoveTime) = (new GameObject("Vine").transform, new GameObject("End").transform, 1));
            vine.EndPos.position = new Vector3(4, 2, 0);
            StandIn.Run(3f);
            Assert.True((vine.VineObject.position - vine.EndPos.position).magnitude < 0.05f);

            // A touch emits particles where it hit, leaving the older ones in place
            int touches = 0;
            ParticleTouch touch = Spawn<ParticleTouch>(t => (t._particleSystem, t.emitAmount, t.onClick) = (t.gameObject.AddComponent<ParticleSystem>(), 2, Event(() => touches++)));
            touch.transform.position = new Vector3(0, 0, 3);
            touch._particleSystem.Stop();
            touch._particleSystem.Emit(1);
            StandIn.Frame();
            touch.OnPointerClick(new PointerEventData(EventSystem.current) { pointerCurrentRaycast = new RaycastResult { worldPosition = new Vector3(2, 4, 0) } });
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[3];
            touch._particleSystem.GetParticles(particles);
            Assert.Equal(new[] { Vector3.zero, new Vector3(2, 4, 3), new Vector3(2, 4, 3) }, particles.Select(p => p.position));
            Assert.Equal(1, touches);

            // A random upward kick
            Rigidbody2DExtension kick = Spawn<Rigidbody2DExtension>(k => k.rigidbody2d = k.gameObject.AddComponent<Rigidbody2D>());
            kick.ApplyForce();
            Vector2 v = kick.rigidbody2d.velocity;
            Assert.True(v.x >= -2 && v.x <= 2 && v.y >= 3 && v.y <= 10);

            // A creature of the random pick's number appears at the spot, or none for 0
            GameObject[] creatures = Enumerable.Range(1, 5).Select(i => StandIn.Prefab("Creature" + i)).ToArray();
            HashSet<int> picks = new HashSet<int>();
            for (int seed = 0; seed < 8; seed++)
            {
                Random.InitState(seed);
                int pick = Random.Range(0, 6);
                picks.Add(pick);
                Random.InitState(seed);
                CreatureManager manager = Spawn<CreatureManager>(c => (c.Prefab1, c.Prefab2, c.Prefab3, c.Prefab4, c.Prefab5, c.transform.position)
                    = (creatures[0], creatures[1], creatures[2], creatures[3], creatures[4], new Vector3(seed, 0, 0)));
                StandIn.Frame();
                Assert.Equal(pick == 0 ? new string[0] : new[] { "Creature" + pick + "(Clone)" },
                    Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("Creature") && t.position.x == seed).Select(t => t.name));
            }
            Assert.True(picks.Count > 2 && picks.Contains(5));

            // The sign flashes A and B in turn, goes dark, blinks "on" three times, then starts again
            FlashingSign sign = Spawn<FlashingSign>(f => (f.SignA, f.SignB, f.SignOn) = (new GameObject("A").transform, new GameObject("B").transform, new GameObject("On").transform));
            string Lit() => string.Concat(new[] { sign.SignA, sign.SignB, sign.SignOn }.Where(t => t.gameObject.activeSelf).Select(t => t.name));
            List<string> seen = new List<string>();
            foreach (float wait in new[] { 0.5f, 1, 6, 1, 0.75f, 0.5f, 2.25f })
            {
                StandIn.Run(wait);
                seen.Add(Lit());
            }
            Assert.Equal(new[] { "A", "B", "B", "", "On", "", "A" }, seen);
        }

        [Fact]
        public void G2_ChapterDependentObjectAndDecals()
        {
            SceneControls chapter = Scenes(SceneManager.GetActiveScene().name, 2, 20);
            Assert.False(Spawn<ChapterDependentObject>(c => (c.sceneControls, c.disableChapters) = (chapter, new List<int> { 1, 2 })).gameObject.activeSelf);
            Assert.True(Spawn<ChapterDependentObject>(c => (c.sceneControls, c.disableChapters) = (chapter, new List<int> { 3 })).gameObject.activeSelf);

            // Static blocks below the mirror line get the chapter's decal over their sprite
            Texture2D[] decals = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
            Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            MaterialPropertyBlock Decal(float y)
            {
                StaticBlockLoader loader = Spawn<StaticBlockLoader>(l =>
                {
                    (l.transform.localPosition, l.sceneControls, l.bottomDecalTextures, l.bottomDecalTint, l.spriteRenderer)
                        = (new Vector3(0, y, 0), chapter, decals, new[] { Color.red, Color.green, Color.blue }, l.gameObject.AddComponent<SpriteRenderer>());
                    l.spriteRenderer.sprite = sprite;
                });
                MaterialPropertyBlock block = new MaterialPropertyBlock();
                loader.spriteRenderer.GetPropertyBlock(block);
                return block;
            }
            MaterialPropertyBlock below = Decal(-3);
            Assert.True(below.GetTexture("_DecalTex") == decals[2] && below.GetTexture("_MainTex") == sprite.texture && below.GetColor("_DecalColor") == Color.blue);
            Assert.InRange(below.GetVector("_DecalOffset").x, 0.5f, 1f);
            Assert.Null(Decal(3).GetTexture("_DecalTex"));
        }

        [Fact]
        public void G3_SpineAndAnimatorHelpers()
        {
            // A bone looks at the selected block, no further than its radius; with none selected, at the moving character on its side
            PuzzleLevel level = Load(1);
            level.PressButton();
            level.DragTo(new Vector3(-4, 5, 0));
            new GameObject("Zee") { tag = "Player Good" }.transform.position = new Vector3(0.3f, 1.4f, 0);
            SkeletonDataAsset data = Asset<SkeletonDataAsset>(("boneNames", new List<string> { "root", "eye" }),
                ("animations", new List<Spine.Animation> { new Spine.Animation("Idle", 1), new Spine.Animation("Jump", 0.5f) }));
            Spine.Bone Eye(Vector3 position, bool moving)
            {
                SpineBoneFollowMouse follower = Spawn<SpineBoneFollowMouse>(f => (f.skeletonRenderer, f.boneName, f.transform.position)
                    = (Spawn<SkeletonRenderer>(r => r.skeletonDataAsset = data), "eye", position));
                follower.SetMoving(moving);
                StandIn.Frame();
                return follower.skeletonRenderer.skeleton.FindBone("eye");
            }
            Spine.Bone eye = Eye(Vector3.zero, false);
            Assert.Equal(-5 * 0.7f / Mathf.Sqrt(41), eye.X, 4);
            Assert.Equal(-4 * 0.7f / Mathf.Sqrt(41), eye.Y, 4);
            level.Release();
            eye = Eye(new Vector3(0, 1, 0), false);
            Assert.Equal((0f, 0f), (eye.X, eye.Y));
            eye = Eye(new Vector3(0, 1, 0), true);
            Assert.Equal(-0.4f, eye.X, 4);
            Assert.Equal(0.3f, eye.Y, 4);

            // Animations on track 0, looping or once
            SpineAnimationExtension animations = Spawn<SpineAnimationExtension>(a => a.gameObject.AddComponent<SkeletonAnimation>().skeletonDataAsset = data);
            animations.SetAnimation("Jump");
            StandIn.Frame();
            Spine.AnimationState state = animations.GetComponent<SkeletonAnimation>().AnimationState;
            Assert.Null(state.GetCurrent(0));
            animations.SetAnimationLoop("Idle");
            Assert.True(state.GetCurrent(0).Animation.Name == "Idle" && state.GetCurrent(0).Loop);
            animations.SetAnimation("Jump");
            StandIn.Run(0.2f);
            Assert.True(state.GetCurrent(0).Animation.Name == "Jump" && !state.GetCurrent(0).Loop && state.GetCurrent(0).TrackTime > 0.15f);

            // The material swap before each render
            Material spine = new Material(Shader.Find("Spine")), glow = new Material(Shader.Find("Glow")), other = new Material(Shader.Find("Other"));
            ChangeSpineMaterial swap = Spawn<ChangeSpineMaterial>(c => (c.materialToReplace, c.meterialIWantToUse, c.meshRenderer) = (spine, glow, c.gameObject.AddComponent<MeshRenderer>()));
            swap.meshRenderer.sharedMaterials = new[] { spine, other, spine };
            swap.SendMessage("OnWillRenderObject");
            Assert.Equal(new[] { glow, other, glow }, swap.meshRenderer.sharedMaterials);

            // The state machine helpers: the evil vines' level or hiding, a random pick, messages on enter and exit
            Animator vines = new GameObject("Vines").AddComponent<Animator>();
            SpriteRenderer leaf = new GameObject("Leaf").AddComponent<SpriteRenderer>();
            leaf.transform.SetParent(vines.transform);
            string scene = SceneManager.GetActiveScene().name;
            Asset<EvilVineStateMachine>(("sceneControls", Scenes(scene, 2, 20))).OnStateMachineEnter(vines, 0);
            Assert.True(vines.GetInteger("Level") == 5 && leaf.enabled);
            Asset<EvilVineStateMachine>(("sceneControls", Scenes(scene, 0, 3))).OnStateMachineEnter(vines, 0);
            Assert.False(leaf.enabled);
            Random.InitState(7);
            int pick = Random.Range(0, 4);
            Random.InitState(7);
            Asset<RandomStateMachine>(("parameterName", "Idle"), ("animationCount", 4)).OnStateMachineEnter(vines, 0);
            Assert.Equal(pick, vines.GetInteger("Idle"));

            PortalController Portal(Transform parent) => Spawn<PortalController>(p => (p.maskLeft, p.maskRight) = (new GameObject("Left"), new GameObject("Right")), "Portal", parent);
            PortalController outer = Portal(null), inner = Portal(outer.transform);
            Animator animator = inner.gameObject.AddComponent<Animator>();
            StateMachineEvents events = Asset<StateMachineEvents>(("onStateEnterMethod", "Reset"), ("onStateExitMethod", "Reset"));
            events.OnStateEnter(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
            Assert.True(!inner.maskLeft.activeSelf && outer.maskLeft.activeSelf);
            Set(events, "sendMessageUpwards", true);
            events.OnStateExit(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
            Assert.False(outer.maskLeft.activeSelf);
            // Sent upwards, the animator's own object hears each message once
            EventsDataContextTests.Receiver heard = animator.gameObject.AddComponent<EventsDataContextTests.Receiver>();
            Set(events, ("onStateEnterMethod", "Initialize"), ("onStateExitMethod", "Initialize"));
            events.OnStateEnter(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
            events.OnStateExit(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
            Assert.Equal(2, heard.calls);
        }

        [Fact]
        public void G4_CameraAndRenderEffects()
        {
            // The first level of each eight zooms in on Zee, then back out after a second
            SceneControls first = LoadScene(2, 9);
            Camera camera = Camera.main;
            camera.transform.position = new Vector3(0, 0, -10);
            new GameObject("Zee") { tag = "Player Evil" }.transform.position = new Vector3(3, 2, 0);
            Spawn<CameraZoom>(z => (z.sceneControls, z.zoomCamera, z.duration) = (first, camera, 0.5f));
            Spawn<CameraZoom>(z => (z.sceneControls, z.zoomCamera) = (Scenes("C2Level9", 2, 10), new GameObject("Other").AddComponent<Camera>()));
            StandIn.Frame();
            Assert.True(camera.fieldOfView == 5 && new Vector3(3, 2, -10) == camera.transform.position);
            StandIn.Run(1.6f);
            Assert.True(camera.fieldOfView == 60 && new Vector3(0, 0, -10) == camera.transform.position);
            Assert.Equal(60, Object.FindObjectsOfType<Camera>().Single(c => c.name == "Other").fieldOfView);

            // Shaking turns the camera about and settles it back, on its new half turn once turned over
            CameraShake shake = camera.gameObject.AddComponent<CameraShake>();
            StandIn.Frame();
            shake.Shake(0.5f);
            StandIn.Run(0.2f);
            Assert.NotEqual(Vector3.zero, camera.transform.eulerAngles);
            StandIn.Run(0.4f);
            Assert.Equal(Vector3.zero, camera.transform.eulerAngles);
            camera.transform.eulerAngles = new Vector3(0, 0, 180);
            shake.Shake(0.5f);
            StandIn.Run(0.6f);
            Assert.Equal(new Vector3(0, 0, 180), camera.transform.eulerAngles);

            // Field of view by the screen's aspect, the camera's turn copied, the hub scrolled on by progress
            StandIn.SetScreenSize(1080, 1920);
            Assert.Equal(60 + 1920f / 1080 * 2, Spawn<Camera>(c => c.gameObject.AddComponent<CameraZoomWithAspect>().multiplier = 2).fieldOfView);
            CameraOrientationCorrection correction = Spawn<CameraOrientationCorrection>();
            StandIn.Frame();
            Assert.Equal(180, correction.transform.localEulerAngles.z);
            for (int i = 0; i < 20; i++) StandIn.RegisterScene("Scene" + i);
            LevelUnlocker.SetUnlockedLevel(10);
            Assert.Equal(15, Spawn<CameraAutoScroll>(a => (a.increment, a.transform.position) = (3, new Vector3(0, 1, 0))).transform.position.x);
            LevelUnlocker.SetUnlockedLevel(70);
            Assert.Equal(45, Spawn<CameraAutoScroll>(a => a.increment = 3).transform.position.x);
            LevelUnlocker.DeleteUnlockedLevel();

            // The wave grabs the screen into a global texture once per camera, and lets it go when disabled
            CommandBufferWave wave = Spawn<CommandBufferWave>();
            wave.OnWillRenderObject();
            wave.OnWillRenderObject();
            UnityEngine.Rendering.CommandBuffer grab = camera.GetCommandBuffers(UnityEngine.Rendering.CameraEvent.AfterEverything).Single();
            Assert.True(grab.name == "Grab screen" && StandIn.Commands(grab).Length == 3 && StandIn.Commands(grab)[2].StartsWith("SetGlobalTexture(_CommandGrabTexture"));
            wave.enabled = false;
            Assert.Empty(camera.GetCommandBuffers(UnityEngine.Rendering.CameraEvent.AfterEverything));

            // Child meshes combined into one in this object's space, the children hidden
            CombineMesh combine = Spawn<CombineMesh>(c => (_, c.transform.position) = (c.gameObject.AddComponent<MeshFilter>(), new Vector3(1, 0, 0)));
            for (int i = 0; i < 2; i++)
            {
                MeshFilter part = Spawn<MeshFilter>(f => f.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } }, "Part", combine.transform);
                part.transform.position = new Vector3(i * 5, 0, 0);
            }
            combine.combineNow = true;
            combine.SendMessage("OnValidate");
            Assert.True(!combine.combineNow && combine.gameObject.activeSelf && combine.transform.GetChild(1).gameObject.activeSelf == false);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, combine.GetComponent<MeshFilter>().sharedMesh.triangles);
            Assert.Equal(new Vector3(5, 0, 0), combine.GetComponent<MeshFilter>().sharedMesh.vertices[5]);

            // Values written each frame: a material float, the sorting, the sprite sheet's frame; a particle color by index
            Material material = new Material(Shader.Find("Wave"));
            Spawn<MaterialPropertyModifier>(m => (m.material, m.propertyName, m.value) = (material, "_Amount", 0.4f));
            MeshSortingOrder sorting = Spawn<MeshSortingOrder>(m => (m.SortingLayerName, m.SortingOrder, _) = ("Front", 7, m.gameObject.AddComponent<MeshRenderer>()));
            MeshRenderer sheet = Spawn<MeshRenderer>(m => Set(m.gameObject.AddComponent(typeof(ApplicationManager).Assembly.GetType("SpriteSheet")), ("num_images_on_u", 4), ("num_images_on_v", 2), ("fps", 2)));
            sheet.sharedMaterial = new Material(Shader.Find("Sheet"));
            StandIn.Frame();
            Assert.True(material.GetFloat("_Amount") == 0.4f && sorting.GetComponent<MeshRenderer>().sortingLayerName == "Front" && sorting.GetComponent<MeshRenderer>().sortingOrder == 7);
            float frame = (int)(Time.time * 2) % 8;
            Assert.Equal(new Vector2(frame % 4 / 4, 1 - (int)(frame / 4) / 2f), sheet.materials[0].GetTextureOffset("_MainTex"));
            SleepyHollow.ParticleSystemExtension colors = Spawn<SleepyHollow.ParticleSystemExtension>(c => (c.colors, _) = (new[] { Color.red, Color.cyan }, c.gameObject.AddComponent<ParticleSystem>()));
            colors.ChangeColor(1);
            Assert.Equal(Color.cyan, colors.GetComponent<ParticleSystem>().main.startColor.color);
        }

        [Fact]
        public void G5_Screenshots()
        {
            // The manager hides its objects for the shot, drops those destroyed, puts it on the image, saves the PNG and tells who listens;
            // its stored folder is gone, so it saves in the data folder
            System.IO.Directory.CreateDirectory(DataPath);
            PlayerPrefs.SetString("ScreenShotWorkingFolder", System.IO.Path.Combine(DataPath, "Gone"));
            ScreenShotManager manager = ScreenShotManager.Instance;
            GameObject ui = new GameObject("UI"), gone = new GameObject("Gone");
            manager.AddHiddenObject(gone);
            manager.AddHiddenObject(ui);
            Object.DestroyImmediate(gone);
            Image photo = new GameObject("Photo").AddComponent<Image>();
            List<(Texture2D shot, bool hidden)> heard = new List<(Texture2D, bool)>();
            ScreenShotManager.NewScreenCapture listener = shot => heard.Add((shot, !ui.activeSelf));
            ScreenShotManager.OnNewScreenCapture += listener;
            try
            {
                Assert.True(System.Threading.Tasks.Task.Run(() => manager.TakeScreenShot("shot", photo, new Rect(0, 0, 64, 32))).Wait(5000));
                Assert.False(ui.activeSelf);
                StandIn.Frame();
                Assert.True(ui.activeSelf && heard.Single().hidden && heard[0].shot.width == 64 && photo.sprite.texture == heard[0].shot);
                byte[] png = System.IO.File.ReadAllBytes(System.IO.Path.Combine(DataPath, "shot.png"));
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
            }
            finally
            {
                ScreenShotManager.OnNewScreenCapture -= listener;
            }

            // The capture helper names the picture with its time stamp and answers its own shot once
            int taken = 0;
            ScreenShotCapture capture = Spawn<ScreenShotCapture>(c => Set(c, ("imageToApply", photo), ("onPictureTaken", Event(() => taken++)), ("timeStampFormat", "-HHmm")));
            capture.TakePicture("photo");
            StandIn.Frame();
            manager.TakeScreenShot("other", null, new Rect(0, 0, 2, 2));
            StandIn.Frame();
            Assert.Equal(1, taken);
            Assert.Matches(@"photo-\d{4}\.png", string.Join(",", System.IO.Directory.GetFiles(DataPath, "photo*").Select(System.IO.Path.GetFileName)));

            // Screenshot: G grabs one frame, S starts and stops a capture of every frame, X slows time down and back
            string folder = System.IO.Directory.GetCurrentDirectory();
            System.IO.Directory.SetCurrentDirectory(DataPath);
            try
            {
                Spawn<Screenshot>();
                void Press(KeyCode key)
                {
                    StandIn.SetKey(key, true);
                    StandIn.Frame();
                    StandIn.SetKey(key, false);
                }
                Press(KeyCode.G);
                StandIn.Frame();
                Assert.True(StandIn.Screenshots.Count == 1 && StandIn.Screenshots[0].StartsWith("Captures/ScreenshotFolder/") && Time.captureFramerate == 0);
                Assert.True(System.IO.Directory.Exists("Captures/ScreenshotFolder"));
                Press(KeyCode.S);
                StandIn.Run(0.05f);
                Assert.True(StandIn.Screenshots.Count == 5 && Time.captureFramerate == 60);
                Press(KeyCode.S);
                Press(KeyCode.X);
                StandIn.Run(0.5f);
                Assert.True(StandIn.Screenshots.Count == 5 && Time.timeScale < 0.6f);
                Press(KeyCode.X);
                StandIn.Run(3f);
                Assert.True(Time.timeScale > 0.9f);
            }
            finally
            {
                System.IO.Directory.SetCurrentDirectory(folder);
            }
            Assert.Throws<System.Exception>(() => Spawn<ThrowException>().ManualException());
        }

        /// <summary>The clips that sound now, by name.</summary>
        private static IEnumerable<string> Playing()
        {
            return Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).OrderBy(n => n);
        }
    }
}
