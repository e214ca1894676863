// Jobs G1-G5: the player character and its states, the level pieces, the Spine and animator helpers, the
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
            Set(zee.AddComponent<Zenrovan.Events.EventAgent>(), "responses", Entries(typeof(Zenrovan.Events.EventAgent), "Response",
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

        /// <summary>The clips that sound now, by name.</summary>
        private static IEnumerable<string> Playing()
        {
            return Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).OrderBy(n => n);
        }

        private static object Get(object target, string field)
        {
            return target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
        }
    }
}
