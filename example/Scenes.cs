/*
 * Builds the three scenes in code. Register runs once: it makes the jewel Items and a bullet
 * template, then gives Engine a builder for each build index (0 main menu, 1 game, 2 victory).
 * Each builder calls AddManagers first, which stores the new canvas and its
 * SingletonFunctionForwarder in static fields. The screen, button, slot and SwitchTo helpers read
 * those fields, so they must run after AddManagers in the same builder. Game objects are placed
 * along -z in order: jewels and gates alternate, so each jewel opens the way to the next.
 */
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The three scenes by build index (0 main menu, 1 game, 2 victory), laid out with the field
/// values their scene files would hold, and the assets they share.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// As masks these are 1 &lt;&lt; 6 = 64, used for the player's ground check, and 1 &lt;&lt; 7 =
    /// 128, used for the bullet's collisions.
    /// </summary>
    public const int GROUND_LAYER = 6;
    public const int BLOCKING_LAYER = 7;

    /// <summary>
    /// This template is made in Register, before any scene is laid out, and it also serves as the
    /// run-once flag there.
    /// </summary>
    private static GameObject _bullet;
    /// <summary>
    /// Both are overwritten by each AddManagers call, so they point at the scene that is currently
    /// being built.
    /// </summary>
    private static Transform _canvas;
    private static SingletonFunctionForwarder _forwarder;

    /// <summary>
    /// These single instances are shared: the jewels and the inventory slots both refer to the same
    /// Item objects.
    /// </summary>
    public static Item RedJewel { get; private set; }
    public static Item BlueJewel { get; private set; }
    public static Item CursedJewel { get; private set; }

    /// <summary>
    /// Makes the assets once, before any scene (the jewel items, then the bullet prefab), and
    /// hands the stand-in one builder per build index.
    /// </summary>
    public static void Register()
    {
        // A second call returns here, so the Items are not remade and earlier references to them
        // stay valid.
        if (_bullet != null)
            return;

        RedJewel = MakeItem("Red Jewel");
        BlueJewel = MakeItem("Blue Jewel");
        CursedJewel = MakeItem("Cursed Jewel");

        _bullet = new GameObject("Bullet");
        _bullet.AddComponent<Rigidbody>();
        AddBox(_bullet, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f), true);
        // Only the blocking layer (mask 128, the walls and gates) is in the bullet's collision
        // mask.
        _bullet.AddComponent<Bullet>().Set("_collisionLayers", (LayerMask)(1 << BLOCKING_LAYER));

        // This only stores the builders; each one runs later, when its scene is loaded.
        Engine.AddScene(0, MainMenuScene);
        Engine.AddScene(1, GameScene);
        Engine.AddScene(2, VictoryScene);
    }

    #region Scenes
    private static void MainMenuScene()
    {
        // The menu starts on its title screen with menu controls and has no CameraManager.
        AddManagers(ScreenType.MainMenuTitle, ControlsType.Menu, false);
        ScreenController title = AddScreen(ScreenType.MainMenuTitle);
        // NewGame is the first button on the screen, so AddButton makes it the screen's
        // firstSelectedElement.
        Button newGame = AddButton(title, "NewGame", _forwarder.GameManager_LoadNewGameScene);
        Button continueButton = AddButton(title, "Continue", _forwarder.GameManager_LoadGameScene);
        continueButton.gameObject.AddComponent<ContinueButtonDisabler>();
        Button credits = AddButton(title, "Credits", SwitchTo(ScreenType.MainMenuCredits));
        // Vertical navigation runs NewGame, Continue, Credits, Quit; up from the first and down
        // from the last lead nowhere.
        Link(newGame, continueButton, credits, AddButton(title, "Quit", SwitchTo(ScreenType.MainMenuQuit)));

        AddButton(AddScreen(ScreenType.MainMenuCredits), "Back", SwitchTo(ScreenType.MainMenuTitle));
        ScreenController quit = AddScreen(ScreenType.MainMenuQuit);
        AddButton(quit, "Yes", _forwarder.GameManager_QuitGame);
        AddButton(quit, "No", SwitchTo(ScreenType.MainMenuTitle));
    }

    /// <summary>
    /// Six colour pillars ring the NoSave spawnpoint; the jewels and gates lie along -z, with the
    /// camera zone before the Cursed jewel; the enemy stands north, the walls east and north.
    /// </summary>
    private static void GameScene()
    {
        // The game scene starts on the fixed-angle screen with gameplay controls, and it is the
        // only scene with a CameraManager.
        AddManagers(ScreenType.GameFixedAngle, ControlsType.Gameplay, true);
        AddScreen(ScreenType.GameFixedAngle);
        // The inventory screen holds the quit button and one slot per jewel; each slot is matched
        // to its Item through matchItem.
        ScreenController inventory = AddScreen(ScreenType.GameInventory);
        AddButton(inventory, "QuitToMenu", SwitchTo(ScreenType.GameQuitToMenu));
        AddSlot(inventory, "RedSlot", RedJewel);
        AddSlot(inventory, "BlueSlot", BlueJewel);
        AddSlot(inventory, "CursedSlot", CursedJewel);
        ScreenController quitToMenu = AddScreen(ScreenType.GameQuitToMenu);
        AddButton(quitToMenu, "Yes", _forwarder.GameManager_LoadMainMenuScene);
        // "No" goes back to the inventory screen, not to the fixed-angle screen.
        AddButton(quitToMenu, "No", SwitchTo(ScreenType.GameInventory));
        // The save icon hangs under this scene's canvas, which the AddManagers call above has just
        // set.
        GameObject saveIcon = Make("SaveIcon", Vector3.zero, _canvas);
        saveIcon.AddComponent<Animator>();
        saveIcon.AddComponent<SaveIconController>();

        // The centre is at -0.5 and the height is 1, so the ground's top is at y = 0 and it spans
        // -20 to 20 in x and z. It is the only object on GROUND_LAYER.
        AddBox(Make("Ground", new Vector3(0f, -0.5f, 0f)), Vector3.zero, new Vector3(40f, 1f, 40f)).gameObject.layer = GROUND_LAYER;
        // The wall runs from y 0 to 4 at x = 12 and spans z from -20 to 20; the north wall is the
        // same along x, at z = 18.
        AddBox(Make("EastWall", new Vector3(12f, 2f, 0f)), Vector3.zero, new Vector3(1f, 4f, 40f)).gameObject.layer = BLOCKING_LAYER;
        AddBox(Make("NorthWall", new Vector3(0f, 2f, 18f)), Vector3.zero, new Vector3(40f, 4f, 1f)).gameObject.layer = BLOCKING_LAYER;

        // Both cameras are pitched 45° down. CamA faces north (yaw 0), and CamB faces east (yaw
        // 90) from x = -10.
        CinemachineVirtualCamera camA = AddCamera("CamA", new Vector3(0f, 10f, -10f), 0f);
        CinemachineVirtualCamera camB = AddCamera("CamB", new Vector3(-10f, 10f, -14f), 90f);
        // The trigger spans x from -3 to 3, y from 0 to 2 and z from -12.5 to -11.5. It lies
        // between Gate2 (-10.5) and the Cursed jewel (-14) and targets CamB.
        GameObject zone = Make("CameraZone", new Vector3(0f, 0f, -12f));
        AddBox(zone, new Vector3(0f, 1f, 0f), new Vector3(6f, 2f, 1f), true);
        zone.AddComponent<CameraZoneTrigger>().targetVCamera = camB;
        // Each spawnpoint is named after its GameState, for example "NoSaveSpawnpoint". Only
        // CursedRoom, past the camera zone, starts with CamB.
        AddSpawnpoint(GameState.NoSave, 0f, camA);
        AddSpawnpoint(GameState.PuzzleRoom1, -4.5f, camA);
        AddSpawnpoint(GameState.PuzzleRoom2, -9f, camA);
        AddSpawnpoint(GameState.CursedRoom, -13f, camB);

        AddPlayer();
        AddEnemy();
        AddPillars();

        // The gates are made before the jewels so that each jewel's event can bind its gate's
        // DestroyGate. The red jewel at -3 opens Gate1 at -6.5, and the blue jewel at -8 opens
        // Gate2 at -10.5.
        Gate gate1 = AddSaved<Gate>(AddBlock("Gate1", -6.5f));
        Gate gate2 = AddSaved<Gate>(AddBlock("Gate2", -10.5f));
        AddJewel("RedJewel", JewelType.Red, RedJewel, -3f).AddListener(gate1.DestroyGate);
        AddJewel("BlueJewel", JewelType.Blue, BlueJewel, -8f).AddListener(gate2.DestroyGate);
        // Collecting the Cursed jewel loads the victory scene through this scene's forwarder.
        AddJewel("CursedJewel", JewelType.Cursed, CursedJewel, -14f).AddListener(_forwarder.GameManager_LoadVictoryScene);
    }

    private static void VictoryScene()
    {
        AddManagers(ScreenType.EndVictory, ControlsType.Menu, false);
        AddButton(AddScreen(ScreenType.EndVictory), "MainMenu", _forwarder.GameManager_LoadMainMenuScene);
    }
    #endregion

    #region Game Scene Parts
    private static void AddPlayer()
    {
        GameObject player = Make("Player", Vector3.zero);
        player.tag = "Player";
        // This is a CharacterController rather than a plain box. With its centre at 1 and height
        // 2, it spans y from 0 to 2 and stands on the ground.
        AddBox(player, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f), false, true);
        GameObject feet = Make("GroundPoint", Vector3.zero, player.transform);
        // Set returns the component, so calls chain; a field name that does not exist throws
        // MissingFieldException.
        player.AddComponent<PlayerCore>().Set("_groundTouchingPoint", feet).Set("_groundMask", (LayerMask)(1 << GROUND_LAYER));
        player.AddComponent<PlayerMovement>();

        GameObject model = Make("PlayerModel", Vector3.zero, player.transform);
        // The fire point is 1 up and 0.6 forward of the model, just outside the body's 0.5
        // half-depth.
        GameObject firePoint = Make("FirePoint", new Vector3(0f, 1f, 0.6f), model.transform);
        player.AddComponent<PlayerAim>().Set("firePoint", firePoint).Set("pistolProjectile", _bullet);
        // The curve maps 0 to 0 and 1 to 1, so the aim magnitude passes through unchanged.
        model.AddComponent<PlayerAnimationController>().Set("_aimMagnitudeCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        model.AddComponent<Animator>();
        model.AddComponent<PlayerAnimationActionForwarder>();
        // AimClipEvents looks up the Animator and the forwarder on its own object in Start, so all
        // three must sit on the model.
        model.AddComponent<AimClipEvents>();
    }

    private static void AddEnemy()
    {
        // The enemy starts at z = 11, south of the north wall at 18.
        GameObject enemy = Make("Enemy", new Vector3(0f, 0f, 11f));
        AddBox(enemy, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f));
        enemy.AddComponent<NavMeshAgent>();
        // Its SerializeID is "Enemy". The speed curve maps an input of 1 to 0.1.
        AddSaved<Enemy>(enemy)
            .Set("_enemyMovementSpeedCurve", AnimationCurve.Linear(0f, 0f, 1f, 0.1f))
            .Set("_enemyMovementTransitionCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        Make("EnemyModel", Vector3.zero, enemy.transform).AddComponent<Animator>();
    }

    /// <summary>
    /// One pillar per colour, 4 units from the centre at 30°, 90°, ... clockwise from north.
    /// </summary>
    private static void AddPillars()
    {
        GameObject controller = Make("ColorPillars", Vector3.zero);
        AddSaved<ColorPillarController>(controller).Set("_colorOrder", new[]
        {
            ColorOption.Red, ColorOption.Yellow, ColorOption.Blue, ColorOption.Green, ColorOption.Pink, ColorOption.Purple
        });
        for (int i = 0; i < 6; i++)
        {
            // Pillar i gets the ColorOption whose value is i. _colorOrder above is a separate list
            // and can differ from this order.
            var color = (ColorOption)i;
            // With x = sin and z = cos, angles grow clockwise from north. i = 0 gives 30° at (2,
            // 0, 3.46), and i = 1 gives 90° at (4, 0, 0).
            double angle = (30 + 60 * i) * Math.PI / 180.0;
            GameObject pillar = Make(color + "Pillar", new Vector3(4f * (float)Math.Sin(angle), 0f, 4f * (float)Math.Cos(angle)), controller.transform);
            AddBox(pillar, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f));
            pillar.AddComponent<Animator>();
            // The id is the pillar's name: the colour's name followed by "Pillar".
            AddSaved<ColorPillar>(pillar).color = color;
        }
    }

    private static GameObject AddBlock(string name, float z)
    {
        GameObject block = Make(name, new Vector3(0f, 0f, z));
        block.layer = BLOCKING_LAYER;
        // A gate spans x from -2 to 2 and y from 0 to 2, and it is 0.5 deep.
        AddBox(block, new Vector3(0f, 1f, 0f), new Vector3(4f, 2f, 0.5f));
        return block;
    }

    private static UnityEvent AddJewel(string name, JewelType type, Item item, float z)
    {
        GameObject gameObject = Make(name, new Vector3(0f, 0f, z));
        AddBox(gameObject, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f), true);
        Jewel jewel = AddSaved<Jewel>(gameObject);
        jewel.jewelType = type;
        jewel.jewelItem = item;
        // A new event replaces any event the jewel already had, and it is returned so that the
        // caller can add the listener.
        return jewel.jewelCollectEvent = new UnityEvent();
    }

    private static CinemachineVirtualCamera AddCamera(string name, Vector3 position, float yaw)
    {
        GameObject camera = Make(name, position);
        // Pitch 45 tilts the camera downward; yaw turns it from north toward east.
        camera.transform.rotation = Quaternion.Euler(45f, yaw, 0f);
        return camera.AddComponent<CinemachineVirtualCamera>();
    }

    private static void AddSpawnpoint(GameState gameState, float z, CinemachineVirtualCamera startingVirtualCam)
    {
        Spawnpoint spawnpoint = Make(gameState + "Spawnpoint", new Vector3(0f, 0f, z)).AddComponent<Spawnpoint>();
        spawnpoint.gameState = gameState;
        spawnpoint.startingVirtualCam = startingVirtualCam;
    }
    #endregion

    #region Helpers
    private static Item MakeItem(string displayName)
    {
        Item item = ScriptableObject.CreateInstance<Item>();
        // The asset name and the display name are both set to the same text.
        item.name = displayName;
        item.displayName = displayName;
        return item;
    }

    private static GameObject Make(string name, Vector3 localPosition, Transform parent = null)
    {
        var gameObject = new GameObject(name);
        // Passing false keeps the local values; the position is set afterwards, so it is relative
        // to the parent, or to the world when the parent is null.
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    private static Collider AddBox(GameObject gameObject, Vector3 center, Vector3 size, bool isTrigger = false, bool isCharacter = false)
    {
        // A character gets a CharacterController in place of the plain collider. The centre and
        // size are in local space.
        Collider box = isCharacter ? gameObject.AddComponent<CharacterController>() : gameObject.AddComponent<Collider>();
        box.center = center;
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>
    /// Adds a component that requires a SerializeID and gives that the object's name as its id.
    /// </summary>
    private static T AddSaved<T>(GameObject gameObject) where T : Component
    {
        T component = gameObject.AddComponent<T>();
        // This relies on RequireComponent having AddComponent add a SerializeID. The object's name
        // becomes the save id, so two saved objects with the same name would share one id.
        gameObject.GetComponent<SerializeID>().id = gameObject.name;
        return component;
    }

    /// <summary>
    /// The managers every scene holds, SerializationManager first, and the canvas.
    /// </summary>
    private static void AddManagers(ScreenType startScreenType, ControlsType startControlsType, bool withCameraManager)
    {
        // Engine awakens the components of a build in creation order, so SerializationManager gets
        // Awake before the other managers.
        Make("SerializationManager", Vector3.zero).AddComponent<SerializationManager>();
        Make("GameManager", Vector3.zero).AddComponent<GameManager>();
        if (withCameraManager)
            Make("CameraManager", Vector3.zero).AddComponent<CameraManager>();
        Make("InventoryManager", Vector3.zero).AddComponent<InventoryManager>();
        GameObject input = Make("InputManager", Vector3.zero);
        // The EventSystem is on the same object and is handed to the InputManager.
        input.AddComponent<InputManager>().eventSystem = input.AddComponent<EventSystem>();
        Make("AudioManager", Vector3.zero).AddComponent<AudioManager>();

        GameObject canvas = Make("Canvas", Vector3.zero);
        CanvasManager canvasManager = canvas.AddComponent<CanvasManager>();
        canvasManager.startScreenType = startScreenType;
        canvasManager.startControlsType = startControlsType;
        // The forwarder is stored so that this scene's buttons and SwitchTo can reach it.
        _forwarder = canvas.AddComponent<SingletonFunctionForwarder>();
        _canvas = canvas.transform;
    }

    private static ScreenController AddScreen(ScreenType screenType)
    {
        GameObject screen = Make(screenType.ToString(), Vector3.zero, _canvas);
        CanvasGroup canvasGroup = screen.AddComponent<CanvasGroup>();
        // The screen's CanvasGroup also gates its buttons: Button.Click refuses to run while any
        // CanvasGroup above it is not interactable.
        ScreenController controller = screen.AddComponent<ScreenController>().Set("canvasGroup", canvasGroup);
        controller.screenType = screenType;
        return controller;
    }

    private static Button AddButton(ScreenController screen, string name, UnityAction onClick)
    {
        Button button = Make(name, Vector3.zero, screen.transform).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        // Only the first button added to a screen becomes its firstSelectedElement.
        if (screen.firstSelectedElement == null)
            screen.firstSelectedElement = button.gameObject;
        return button;
    }

    private static void AddSlot(ScreenController screen, string name, Item item)
    {
        GameObject slot = Make(name, Vector3.zero, screen.transform);
        // A slot starts hidden at alpha 0.
        slot.AddComponent<CanvasGroup>().alpha = 0f;
        slot.AddComponent<InventoryItemSlotController>().matchItem = item;
    }

    private static UnityAction SwitchTo(ScreenType screenType)
    {
        // The forwarder is copied into a local, so the lambda keeps this scene's forwarder rather
        // than whatever AddManagers stores later.
        SingletonFunctionForwarder forwarder = _forwarder;
        return () => forwarder.CanvasManager_SwitchToScreen((int)screenType);
    }

    private static void Link(params Button[] buttons)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // Each button's Navigation is replaced as a whole, with neighbours taken from the
            // argument order.
            buttons[i].navigation = new Navigation
            {
                selectOnUp = i > 0 ? buttons[i - 1] : null,
                selectOnDown = i + 1 < buttons.Length ? buttons[i + 1] : null
            };
        }
    }
    #endregion
}
