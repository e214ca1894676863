// A puzzle level's scene as the editor lays it out, built by the scene's builder: the camera, the event
// system, the grid's snap slots, the block's solution (a match target), the block prefab with its mirror
// image, the block buttons that the inventory display builds, the hints and the store.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenrovan;
using Zenrovan.AnalyticData;
using Zenrovan.Animations;
using Zenrovan.Audio;
using Zenrovan.Collections.InventorySystem;
using Zenrovan.Control;
using Zenrovan.Events;
using Zenrovan.FauxPhysics.Triggers;
using Zenrovan.Recording;
using Zenrovan.UserInput;
using Zenrovan.Utility;

public class PuzzleLevel
{
    public const string Scene = "C1Level1";
    public const int SnapLayer = 8;
    /// <summary>The grid's slots: the first is the block's solution, the second the hint's second placement.</summary>
    public static readonly Vector3[] Slots = { new Vector3(1, 1.13f, 0), new Vector3(3, 1.13f, 0) };

    public Camera Camera;
    public Inventory Inventory;
    public PrefabConnection Block;
    public MatchTarget Solution;
    public HintsManager Hints;
    public IAPUIController Store;
    public TutorialData Tutorial;
    public AnalyticsManager Analytics;
    public Transform Placeholder;

    public BlockButtonController Button => Placeholder.GetComponentInChildren<BlockButtonController>();

    /// <summary>Registers the level's scene; its builder hands the built level to the given call.</summary>
    public static void Register(int stock, System.Action<PuzzleLevel> built)
    {
        StandIn.RegisterScene(Scene, () => built(Build(stock)));
    }

    /// <summary>The host's input: presses the pointer on the block button; the newest block, the one it spawned when it had stock.</summary>
    public BlockController PressButton()
    {
        StandIn.SetMousePosition(Placeholder.position);
        StandIn.SetButton("Fire1", true);
        ExecuteEvents.Execute(Button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
        return BlockController.AllBlockControllers.LastOrDefault();
    }

    /// <summary>The host's input: moves the held pointer to the world point over the frames.</summary>
    public void DragTo(Vector3 world, int frames = 1)
    {
        Vector3 from = Input.mousePosition;
        for (int i = 1; i <= frames; i++)
        {
            StandIn.SetMousePosition(Vector3.Lerp(from, Camera.WorldToScreenPoint(world), (float)i / frames));
            StandIn.Frame();
        }
    }

    /// <summary>The host's input: lets go of the pointer, then waits out the block's deselect timer.</summary>
    public void Release()
    {
        StandIn.SetButton("Fire1", false);
        StandIn.Run(3.5f);
    }

    private static PuzzleLevel Build(int stock)
    {
        PuzzleLevel level = new PuzzleLevel();
        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        level.Camera = Add<Camera>(camera, ("orthographic", true), ("orthographicSize", 8f));
        Obj("EventSystem").AddComponent<EventSystem>();

        AudioClip clip = AudioClip.Create("Thud", 4410, 1, 44100, false);
        AudioSetting setting = Asset<AudioSetting>();
        AudioCollection sounds = Asset<AudioCollection>(("setting", setting), ("audios", new[] { clip }));
        level.Analytics = Asset<AnalyticsManager>();
        level.Analytics.name = "Level";
        GlobalEvent deselectAll = Asset<GlobalEvent>();
        level.Tutorial = Asset<TutorialData>(("onTutorialStepChange", Asset<GlobalEvent>()),
            ("tutorialSteps", Enumerable.Range(0, 27).Select(i => new TutorialData.TutorialStep()).ToArray()));
        level.Inventory = Asset<Inventory>();
        GameObject block = BlockPrefab(level, sounds, setting);
        level.Block = Asset<PrefabConnection>(("prefab", block));
        StandIn.SetField(block.GetComponent<BlockController>(), "prefabConnection", level.Block);

        foreach (Vector3 slot in Slots)
        {
            GameObject snap = Obj("Slot", null, slot);
            snap.layer = SnapLayer;
            Add<BoxCollider>(snap, ("size", new Vector3(1.8f, 1.8f, 1)));
        }
        level.Solution = Add<MatchTarget>(Obj("Solution", null, Slots[0]), ("matchID", 1), ("needExactMatch", true));

        // The block buttons: the inventory display builds one under each placeholder
        GameObject canvas = Obj("Canvas");
        Canvas ui = canvas.AddComponent<Canvas>();
        Transform panel = Obj("Blocks", canvas.transform).AddComponent<RectTransform>();
        level.Placeholder = Obj("Placeholder", panel, new Vector3(1800, 540, 0)).AddComponent<RectTransform>();
        Add<SamsaraInventoryDisplayBuilder>(Obj("InventoryDisplay"), ("inventory", level.Inventory), ("displayPrefab", ButtonPrefab(level, deselectAll)),
            ("placeholders", new List<GameObject> { level.Placeholder.gameObject }));
        LifecycleEvents stocking = Add<LifecycleEvents>(Obj("Stock"), ("initializeMethod", InitializeMethod.START));
        StandIn.AddPersistentListener(stocking.onInitialize, (UnityAction)(() =>
        {
            for (int i = 0; i < stock; i++) level.Inventory.AddItem(level.Block);
        }));

        GameObject hints = Obj("Hints", canvas.transform);
        hints.AddComponent<Animator>();
        level.Hints = Add<HintsManager>(hints, ("blockButtonPlaceholders", new[] { level.Placeholder.gameObject }),
            ("darkBackground", Obj("DarkBackground", hints.transform)), ("infiniteHintButton", Obj("Infinite", hints.transform).AddComponent<Button>()),
            ("availableHintsText", Obj("Count", hints.transform).AddComponent<TextMeshProUGUI>()),
            ("availableHintsTextFall", Obj("CountFall", hints.transform).AddComponent<TextMeshProUGUI>()),
            ("hintButtons", new[] { "Hint", "Card1", "Card2" }.Select(n => Obj(n, hints.transform).AddComponent<Button>()).ToArray()),
            ("playerUICanvas", ui), ("deselectAllEvent", deselectAll), ("tutorialData", level.Tutorial), ("tutorialTapFinger", Obj("Finger", hints.transform)),
            ("puzzleAlreadySolvedAudio", sounds), ("useHintAudio", clip), ("audioPlayer", Add<AudioPlayer>(hints, ("setting", setting))),
            ("hintsUsedAnalytics", Counter("HintsUsed", level.Analytics)));

        level.Store = BuildStore(canvas.transform, clip, setting, level.Analytics);
        return level;
    }

    private static GameObject BlockPrefab(PuzzleLevel level, AudioCollection sounds, AudioSetting setting)
    {
        GameObject prefab = StandIn.Prefab("Block");
        SpriteRenderer sprite = Child(prefab, "Sprite").AddComponent<SpriteRenderer>();
        GameObject mirror = Child(prefab, "Mirror");
        mirror.AddComponent<Rigidbody2D>();
        Add<BoxCollider2D>(mirror, ("size", new Vector2(2, 2)));
        MirrorTransform mirroring = Add<MirrorTransform>(mirror, ("mirrorTransform", prefab.transform), ("positionMultiplier", new Vector3(-1, 1, 1)),
            ("mirrorRotationAxis", new AxisToggle { z = true }));
        GameObject error = Child(prefab, "ErrorState");
        error.AddComponent<ParticleSystem>();
        error.AddComponent<Animator>();
        GameObject control = Child(prefab, "UIControl");
        control.AddComponent<EventTrigger>();
        GameObject hint = Child(prefab, "HintSprite");
        hint.SetActive(false);
        GameObject overlap = Child(prefab, "Overlap");
        Add<BoxCollider2D>(overlap, ("size", new Vector2(1.8f, 1.8f)), ("isTrigger", true));
        Add<Trigger>(overlap, ("is2D", true), ("monitorColliders", true));

        prefab.AddComponent<Rigidbody2D>();
        Add<BoxCollider2D>(prefab, ("size", new Vector2(2, 2)));
        prefab.AddComponent<Animator>();
        DotweenAnimator animator = prefab.AddComponent<DotweenAnimator>();
        ComponentSnapshot.SnapshotState[] snapshots = { new ComponentSnapshot.SnapshotState(), new ComponentSnapshot.SnapshotState() };
        StandIn.SetField(snapshots[0], "component", prefab.transform);
        StandIn.SetField(snapshots[1], "component", prefab.GetComponent<Rigidbody2D>());
        Add<ComponentSnapshot>(prefab, ("snapshotStates", snapshots));
        DragableSnapping drag = Add<DragableSnapping>(prefab, ("inputObject", Asset<CrossPlatformUserInput>()),
            ("snappingLayermask", (LayerMask)(1 << SnapLayer)), ("maintainPointerOffset", false));
        BlockSelectedState selected = new BlockSelectedState();
        StandIn.SetField(selected, "circleUiControl", Child(prefab, "Circle"));
        BlockHintState hinted = new BlockHintState();
        StandIn.SetField(hinted, "hintSprite", hint);
        DotweenRotation Turn(float degrees) => Asset<DotweenRotation>(("degrees", degrees), ("axis", Vector3.forward), ("snapAngle", 90f), ("duration", 0.25f));
        BlockController block = Add<BlockController>(prefab, ("blockType", BlockController.BlockBehaviour.Mirrored), ("dissolveAudio", sounds),
            ("destroyeAudio", sounds), ("inventory", level.Inventory), ("missplacementAnalytics", Counter("Missplacements", level.Analytics)),
            ("rotationsAnalytics", Counter("Rotations", level.Analytics)), ("originalErrorState", error), ("blockRenderer", sprite),
            ("mirroredRenderer", mirror.AddComponent<SpriteRenderer>()), ("mirrorTransform", mirroring), ("userInput", Asset<CrossPlatformUserInput>()),
            ("uiControlTransform", control.transform), ("rotateClockwise", Turn(-90)), ("rotateAntiClockwise", Turn(90)), ("collisionSounds", sounds), ("collisionAudioSetting", setting),
            ("blockSelectedState", selected), ("blockHintState", hinted));
        MatchTarget match = Add<MatchTarget>(prefab, ("matchID", 1), ("needExactMatch", true));
        RewindPosition rewind = Add<RewindPosition>(prefab, ("duration", 0.5f));

        // The inspector's wiring: dragging selects, a release or a snap deselects after a while, then the match is checked
        StandIn.AddPersistentListener(drag.onSelectActions, (UnityAction)block.OnSelect);
        StandIn.AddPersistentListener(drag.onReleaseActions, (UnityAction)block.AutoDeselect);
        StandIn.AddPersistentListener(drag.onSnap, (UnityAction)block.AutoDeselect);
        StandIn.AddPersistentListener((UnityEventBase)Get(block, "onSpawned"), (UnityAction)match.StartCheckExactMatch);
        StandIn.AddPersistentListener((UnityEventBase)Get(block, "onDeselect"), (UnityAction)match.CheckPosition);
        StandIn.AddPersistentListener(rewind.onComplete, (UnityAction)block.TryDestroy);
        return prefab;
    }

    private static GameObject ButtonPrefab(PuzzleLevel level, GlobalEvent deselectAll)
    {
        GameObject prefab = StandIn.Prefab("BlockButton");
        GameObject card = Child(prefab, "Card");
        GameObject display = Child(prefab, "Display");
        prefab.AddComponent<RectTransform>();
        Spawner spawner = prefab.AddComponent<Spawner>();
        InventoryAccessor accessor = prefab.AddComponent<InventoryAccessor>();
        Add<InventoryStack>(prefab, ("images", new List<GameObject> { card }));
        BlockButtonController button = Add<BlockButtonController>(prefab, ("deselectAllEvent", deselectAll), ("inventoryAccessor", accessor),
            ("spawner", spawner), ("buttonAnimator", prefab.AddComponent<Animator>()), ("canvasGroup", prefab.AddComponent<CanvasGroup>()),
            ("tutorialData", level.Tutorial), ("buttonDisplayObject", display));
        StandIn.AddPersistentListener((UnityEventBase)Get(accessor, "onPopulated"), (UnityAction)button.OnInventoryPopulated);
        StandIn.AddPersistentListener((UnityEventBase)Get(accessor, "onEmptied"), (UnityAction)button.OnInventoryEmptied);
        return prefab;
    }

    /// <summary>The store: the hints menu and the full-unlock menu with their offers, the rewarded ad and the message box.</summary>
    private static IAPUIController BuildStore(Transform canvas, AudioClip clip, AudioSetting setting, AnalyticsManager analytics)
    {
        GameObject store = Obj("Store", canvas);
        IAPUIController controller = store.AddComponent<IAPUIController>();
        foreach (string part in new[] { "iapButton", "iapButtonNoEntry", "chapterUnlockMenu", "hintsMenu", "messageBox", "playIcon", "waitIcon",
            "adsGlow", "messageboxGlow", "errorCloseButton", "confirmCloseButton", "hintCard", "cardDealSound" })
        {
            StandIn.SetField(controller, part, Obj(part, store.transform));
        }
        foreach (string sprite in new[] { "chapterUnlockImage", "hintImage1", "hintImage5", "hintImage12", "hintImage25", "hintImageInfinite" })
        {
            StandIn.SetField(controller, sprite, Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero));
        }
        Set(controller, ("hintsPrefab", Offer("HintOffer")), ("buttonPrefab", Offer("UnlockOffer")),
            ("hintsButtonParent", Obj("Offers", store.transform.Find("hintsMenu")).transform),
            ("chapterUnlockButtonParent", Obj("Offers", store.transform.Find("chapterUnlockMenu")).transform),
            ("messageText", Obj("Message", store.transform).AddComponent<TextMeshProUGUI>()), ("messageImage", Obj("Image", store.transform).AddComponent<Image>()),
            ("rewardedAdsButton", Obj("RewardedAd", store.transform).AddComponent<Button>()), ("timerText", Obj("Timer", store.transform).AddComponent<Text>()),
            ("audioPlayer", Add<AudioPlayer>(store, ("setting", setting))), ("purchaseSuccessfulAudio", clip), ("enabledButtonAudio", clip), ("disabledButtonAudio", clip),
            ("backButtonEventHandler", store.AddComponent<BackButtonEventHandler>()), ("videoWatchedAnalytics", Counter("VideosWatched", analytics)),
            ("fullGameUnlocked", analytics), ("numberOfHintsPurchased", Counter("HintsPurchased", analytics)));
        foreach (string menu in new[] { "chapterUnlockMenu", "hintsMenu", "messageBox", "hintCard", "cardDealSound" })
        {
            store.transform.Find(menu).gameObject.SetActive(false);
        }
        return controller;
    }

    /// <summary>An offer: its product's info (the button the menu navigates) and its purchase button on one object.</summary>
    private static GameObject Offer(string name)
    {
        GameObject prefab = StandIn.Prefab(name);
        GameObject noEntry = Child(prefab, "NoEntry");
        Text price = Child(prefab, "Price").AddComponent<Text>();
        Image image = Child(prefab, "Image").AddComponent<Image>();
        prefab.AddComponent<Button>();
        Set(prefab.AddComponent<IAPStoreButton>(), ("buttonType", IAPStoreButton.ButtonType.ProductInfo), ("itemImage", image));
        Set(prefab.AddComponent<IAPStoreButton>(), ("buttonType", IAPStoreButton.ButtonType.Purchase), ("noEntry", noEntry), ("priceText", price));
        return prefab;
    }

    private static CustomAnalytics Counter(string name, AnalyticsManager manager)
    {
        CustomAnalytics counter = Asset<CustomAnalytics>(("analyticsManagers", new[] { manager }));
        counter.name = name;
        return counter;
    }

    private static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    private static GameObject Child(GameObject prefab, string name)
    {
        GameObject child = StandIn.Prefab(name);
        child.transform.SetParent(prefab.transform);
        return child;
    }

    private static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        return Set(go.AddComponent<T>(), fields);
    }

    private static T Asset<T>(params (string field, object value)[] fields) where T : ScriptableObject
    {
        return StandIn.Asset<T>(asset => Set(asset, fields));
    }

    private static T Set<T>(T target, params (string field, object value)[] fields)
    {
        foreach (var f in fields)
        {
            System.Reflection.PropertyInfo property = target.GetType().GetProperty(f.field);
            if (property != null) property.SetValue(target, f.value);
            else StandIn.SetField(target, f.field, f.value);
        }
        return target;
    }

    private static object Get(object target, string field)
    {
        return target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }
}
