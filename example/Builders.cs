/*
 * Registers a builder for the gameplay scene, the menu scene and every prefab path the scripts
 * load, and each builder makes a tree of GameObjects whose names, tags and component fields match
 * what the scripts look up. Every builder starts from Root, adds children with Child and
 * components with On, and fills public fields directly and private ones through SetField. Only
 * then does it activate the root with Ready or Place, so components wake with their fields already
 * set. BuildGameplay reads the static mode, level type and mission count while it builds, so those
 * must be set before the scene loads.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part in Unity's place: builds the scenes and prefabs that the scripts look up, each with just the
/// objects, names, tags, components and fields the code uses. Scenes and art are not written; missing art is a
/// blank placeholder. The tests build their scenes with these builders too.
/// </summary>
public static class Builders
{
    /// <summary>
    /// Scene names that Register keys the two scene builders under; Program loads Gameplay by this
    /// name.
    /// </summary>
    public const string Gameplay = "Killer_Whale_Sim2";
    public const string Menu = "MenuScene";

    /// <summary>
    /// Must run before any scene loads, because BuildGameplay fills the SpawnManager's prefabs by
    /// calling Resources.Load on the Creatures paths registered here. Each prefab is registered as
    /// a builder function, not as a built object.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(Gameplay, BuildGameplay);
        Host.RegisterScene(Menu, BuildMenu);
        // FeedPlayer starts fully transparent at alpha 0, and its controller is added while the
        // root is still inactive.
        Host.RegisterPrefab("uGUIMenus/FeedPlayer", () => { GameObject g = Root("FeedPlayer"); On<CanvasGroup>(g).alpha = 0f; On<FeedPlayerController>(g); return Ready(g); });
        Host.RegisterPrefab("Referrer", Referrer);
        Host.RegisterPrefab("uGUIMenus/QuestPickPanel", () => Ready(Root("QuestPickPanel", "QuestPickPanel")));
        Host.RegisterPrefab("uGUIMenus/QuestComplete", QuestComplete);
        // LevelComplete and LevelFail put one listener on the panel root and leave their buttons
        // bare, whereas LevelExit, built through Buttons, gives every button its own listener.
        Host.RegisterPrefab("uGUIMenus/LevelComplete", () => Panel<LevelCompleteListener>("LevelComplete", "btn_Home", "btn_Retry", "btn_Next", "btn_Close"));
        Host.RegisterPrefab("uGUIMenus/LevelFail", () => Panel<LevelFailListener>("LevelFail", "btn_Home", "btn_Retry", "btn_Skip"));
        Host.RegisterPrefab("uGUIMenus/LevelExit", () => Buttons<LevelExitListener>(Root("LevelExit", "LevelExit"), "btn_Resume", "btn_Restart", "btn_Home", "btn_Cancel"));
        Host.RegisterPrefab("uGUIMenus/LockedLevelUnlock", () => Ready(Root("LockedLevelUnlock", "LockedLevelUnlock")));
        Host.RegisterPrefab("uGUIMenus/OutOfCoins", () => Ready(Root("OutOfCoins", "OutOfCoins")));
        Host.RegisterPrefab("uGUIMenus/LevelSettings", LevelSettings);
        Host.RegisterPrefab("uGUIMenus/RateUs", RateUsPrompt);
        Host.RegisterPrefab("uGUIMenus/RateUsStars", RateUsStars);
        // The lambda captures the loop variable, and foreach gives each pass its own copy, so Male
        // and Female each build a swimmer under their own name.
        foreach (string name in new[] { "Male", "Female" })
            Host.RegisterPrefab("Creatures/" + name, () => Ready(Swimmer(name)));
        Host.RegisterPrefab("Creatures/Shark", () => Ready(Shark("Shark")));
    }

    // Objects are built inactive and woken once their fields are set, as a scene or prefab loads in Unity.
    static GameObject Root(string name, string tag = "Untagged")
    {
        GameObject g = new GameObject(name);
        g.tag = tag;
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Children are left active, so they wake together with their root. The local position is set
    /// after parenting, so it is taken relative to the parent.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 localPosition, string tag = "Untagged")
    {
        GameObject g = new GameObject(name);
        g.tag = tag;
        g.transform.parent = parent.transform;
        g.transform.localPosition = localPosition;
        g.transform.localRotation = Quaternion.identity;
        return g;
    }

    static GameObject Child(GameObject parent, string name) { return Child(parent, name, Vector3.zero); }

    /// <summary>
    /// Adds the component and returns it, so a builder can set the component's fields in the same
    /// expression.
    /// </summary>
    static T On<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

    static GameObject Ready(GameObject g)
    {
        g.SetActive(true);
        return g;
    }

    /// <summary>
    /// The world position is set before activation, so the object's components first run at the
    /// placed position.
    /// </summary>
    public static GameObject Place(GameObject g, Vector3 position)
    {
        g.transform.position = position;
        return Ready(g);
    }

    // A field that the scene sets but the script keeps private ([SerializeField]).
    static void SetField(object target, string field, object value)
    {
        // Only non-public instance fields declared on the target's own runtime type are searched,
        // so a private field of a base class is not found. A name that matches nothing ends in an
        // exception, not a silent skip.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static CanvasGroup Group(GameObject parent, string name) { return On<CanvasGroup>(Child(parent, name)); }
    static Text Label(GameObject parent, string name) { return On<Text>(Child(parent, name)); }

    /// <summary>
    /// Gives the button an Image for its graphic and the Button itself; the HUD takes this Image
    /// back with GetComponent.
    /// </summary>
    static GameObject UIButton(GameObject parent, string name)
    {
        GameObject b = Child(parent, name);
        On<Image>(b);
        On<Button>(b);
        On<RectTransform>(b);
        return b;
    }

    /// <summary>
    /// The root's name and tag are both the tag argument. It gets a CanvasGroup and the listener T,
    /// plus one bare UIButton child per name, and is activated last.
    /// </summary>
    static GameObject Panel<T>(string tag, params string[] buttons) where T : Component
    {
        GameObject panel = Root(tag, tag);
        On<CanvasGroup>(panel);
        On<T>(panel);
        foreach (string b in buttons) UIButton(panel, b);
        return Ready(panel);
    }

    /// <summary>
    /// Adds one UIButton per name to an existing panel, each with its own T, then activates the
    /// panel and returns it.
    /// </summary>
    static GameObject Buttons<T>(GameObject panel, params string[] buttons) where T : Component
    {
        foreach (string b in buttons) On<T>(UIButton(panel, b));
        return Ready(panel);
    }

    /// <summary>
    /// The sprites are blank and differ only by name, which is how ReferenceScript.GetSprite tells
    /// them apart.
    /// </summary>
    static GameObject Referrer()
    {
        GameObject g = Root("Referrer", "Referrer");
        List<Sprite> sprites = new List<Sprite>();
        foreach (string name in new[] { "attack-up", "attack-p", "sound-on", "sound-off", "music-on", "music-off" })
            sprites.Add(new Sprite { name = name });
        On<ReferenceScript>(g).sprites = sprites.ToArray();
        return Ready(g);
    }

    static GameObject QuestComplete()
    {
        GameObject g = Root("QuestComplete");
        Child(g, "Background");
        // The Text ends up at the path Board/coins/Amount under the root.
        Label(Child(Child(g, "Board"), "coins"), "Amount");
        return Ready(g);
    }

    static GameObject LevelSettings()
    {
        GameObject g = Root("LevelSettings", "LevelSettings");
        // The two sound toggles carry the btnSound and btnMusic tags; the recording toggle is left
        // untagged.
        On<Image>(Child(g, "SoundToggle", Vector3.zero, "btnSound"));
        On<Image>(Child(g, "MusicToggle", Vector3.zero, "btnMusic"));
        On<Toggle>(Child(g, "RecordingToggle"));
        // GetChild(0) to GetChild(2) are SoundToggle, MusicToggle and RecordingToggle because they
        // were created in that order. A child added before them would shift which objects get a
        // listener. btn_Cancel is created after the loop, so it is not among the three.
        foreach (Transform t in new[] { g.transform.GetChild(0), g.transform.GetChild(1), g.transform.GetChild(2) })
            On<LevelSettingsListener>(t.gameObject);
        On<LevelSettingsListener>(Child(g, "btn_Cancel"));
        return Ready(g);
    }

    static GameObject RateUsPrompt()
    {
        GameObject g = Root("RateUs", "RateUs");
        GameObject stars = Child(g, "StarsPanel", Vector3.zero, "StarsPanel");
        for (int i = 1; i <= 5; i++) On<Toggle>(Child(stars, "Image" + i));
        Buttons<LevelRateUsListener>(g, "btn_Never", "btn_Cancel", "btn_Yes", "btn_Star1", "btn_Star2", "btn_Star3", "btn_Star4", "btn_Star5");
        // Buttons has already called Ready on g, so the prompt comes back active.
        return g;
    }

    static GameObject RateUsStars()
    {
        // Shares the RateUs tag with the prompt built above.
        GameObject g = Root("RateUsStars", "RateUs");
        GameObject filled = Child(g, "FilledStars"), empty = Child(g, "EmptyStars");
        for (int i = 1; i <= 5; i++)
        {
            // Filled stars start hidden and empty ones shown, so the panel opens with no star
            // chosen. Each Star button gets its own controller.
            Child(filled, "Image" + i).SetActive(false);
            Child(empty, "Image" + i);
            On<RateUsContoller>(UIButton(g, "Star" + i));
        }
        return Ready(g);
    }

    /// <summary>
    /// Builds the pieces in a fixed order: HUD, joystick, player, camera, manager, radar, loading
    /// screen, arrow, mission intro, and last the targets.
    /// </summary>
    static void BuildGameplay()
    {
        GameObject hudObject = Root("HUD", "Hud");
        On<CanvasGroup>(hudObject);
        EventHandler hud = On<EventHandler>(hudObject);
        // Every HUD reference is a child of the HUD object, so all of them wake when the HUD is
        // activated.
        hud.triggerButtonPanel = Group(hudObject, "TriggerButtonPanel");
        hud.triggerButton = UIButton(hudObject, "TriggerButton").GetComponent<Image>();
        hud.playerHealthPanel = Group(hudObject, "PlayerHealthPanel");
        hud.playerHealthBar = On<Image>(Child(hudObject, "PlayerHealthBar"));
        hud.enemyHealthPanel = Group(hudObject, "EnemyHealthPanel");
        hud.enemyHealthBar = On<Image>(Child(hudObject, "EnemyHealthBar"));
        hud.tutorialChallengePanel = Group(hudObject, "TutorialPanel");
        hud.tutorialDescription = Label(hudObject, "TutorialDescription");
        hud.levelDescriptionPanel = Group(hudObject, "LevelDescriptionPanel");
        hud.levelDescription = Label(hudObject, "LevelDescription");
        hud.bgPoints = Group(hudObject, "Points");
        hud.killCount = Label(hudObject, "KillCount");
        hud.bloodyScreen = Group(hudObject, "BloodyScreen");
        hud.ButtonUp = Group(hudObject, "ButtonUp");
        hud.ButtonDown = Group(hudObject, "ButtonDown");
        hud.jumpBtn = Group(hudObject, "JumpButton");
        hud.attackBtn = Group(hudObject, "AttackButton");
        // The time label is not stored in a HUD field; it has a tag of its own.
        On<Text>(Child(hudObject, "lbl_TimeHUD", Vector3.zero, "lbl_TimeHUD"));
        // These four panels are hidden with alpha 0 rather than by deactivation, so their objects
        // stay active.
        foreach (CanvasGroup hidden in new[] { hud.playerHealthPanel, hud.enemyHealthPanel, hud.bloodyScreen, hud.tutorialChallengePanel })
            hidden.alpha = 0f;
        Ready(hudObject);

        // The joystick is activated before its component is added, so the component wakes as soon
        // as it is added.
        GameObject joystick = Ready(Root("Joystick", "Joystick"));
        On<EasyMobileJoystick>(joystick);

        GameObject player = Root("Player", "Player");
        // Height 110 matches the y of the swimmers, sharks and dolphins placed at the end; boats
        // sit at 115.
        player.transform.position = new Vector3(0f, 110f, 0f);
        On<CharacterController>(player);
        Rigidbody playerBody = On<Rigidbody>(player);
        // With no gravity the body does not sink, and a drag of 2 slows it whenever nothing drives
        // it.
        playerBody.useGravity = false;
        playerBody.drag = 2f;
        On<Animator>(player);
        On<ParticleSystem>(Child(player, "SurfaceWaterEffect"));
        On<ParticleSystem>(Child(player, "UnderSurfaceWaterEffect"));
        // EmptyBody2, 6 up and 8 behind the player, is the point the camera follows.
        // CameraPositionController.ResetCamera finds it by this name.
        GameObject emptyBody = Child(player, "EmptyBody2", new Vector3(0f, 6f, -8f));
        GameObject mouth = Child(player, "Mouth", new Vector3(0f, 0f, 3f));
        // A trigger sphere of radius 40 around the player. Program sends contacts from it at the
        // same distance.
        SphereCollider detection = On<SphereCollider>(Child(player, "PlayerDetectionSphere", Vector3.zero, "PlayerDetectionSphere"));
        detection.isTrigger = true;
        detection.radius = 40f;
        // Three attack points: one 3 straight ahead, and one 2 to each side and 2 ahead.
        On<AttackingPositionController>(player).AttackingPositions = new[] {
            Child(player, "AttackPosition1", new Vector3(0f, 0f, 3f)).transform,
            Child(player, "AttackPosition2", new Vector3(2f, 0f, 2f)).transform,
            Child(player, "AttackPosition3", new Vector3(-2f, 0f, 2f)).transform };
        On<RotatePlayerUpDown>(player);
        // The mouth sits 3 ahead and is the transform GrabAttack passes to Grab;
        // ShooterController.GetEaten parents a prey to such a transform.
        On<PlayerController>(player).playerMouth = mouth.transform;
        Ready(player);

        GameObject camera = Root("Main Camera", "MainCamera");
        On<Camera>(camera);
        On<SmoothFollow>(camera).target = emptyBody.transform;
        On<CameraDistanceController>(camera);
        On<GameOverManager>(camera);
        Ready(camera);

        GameObject manager = Root("Manager", "Manager");
        On<PauseResume>(manager);
        On<CameraPositionController>(manager).joystickHide = joystick;
        // Resources.Load resolves these paths through the prefabs that Register added, so Register
        // must have run first.
        On<SpawnManager>(manager).enemyPrefabs = new[] {
            (GameObject)Resources.Load("Creatures/Male"), (GameObject)Resources.Load("Creatures/Female"), (GameObject)Resources.Load("Creatures/Shark") };
        TutorialManager tutorials = On<TutorialManager>(manager);
        // The array has three slots indexed by each tutorial type's int value, so these three
        // types must map to 0, 1 and 2. Each panel is named after its type and starts inactive.
        tutorials.panels = new GameObject[3];
        foreach (TutorialManager.TutorialType type in new[] { TutorialManager.TutorialType.AttackTutorial, TutorialManager.TutorialType.AttackBtnTutorial, TutorialManager.TutorialType.BoatAttackTutorial })
        {
            tutorials.panels[(int)type] = Child(manager, type.ToString());
            tutorials.panels[(int)type].SetActive(false);
        }
        On<ChallengeManager>(manager);
        Ready(manager);

        // Radar is added after activation, so it wakes at once, but a search only starts when
        // StartSearch is called.
        Ready(Root("Radar", "Radar")).AddComponent<Radar>();
        GameObject loading = Root("Loading", "Loading");
        GameObject loadingScreen = Child(loading, "LoadingScreen");
        // The loading screen stays hidden until LoadingController.showLoadingScreen turns it on.
        loadingScreen.SetActive(false);
        On<LoadingController>(loading).loadingScreen = loadingScreen;
        Ready(loading);

        // The arrow is a child of the already active player, so it and its controller are live at
        // once, 4 up and 4 ahead of the player.
        GameObject arrow = Child(player, "AlignedArrow", new Vector3(0f, 4f, 4f), "AlignedArrow");
        On<MeshRenderer>(Child(arrow, "ArrowMesh"));
        On<ArrowDirectionController>(arrow);

        GameObject levelStart = Root("LevelStartPanel", "LevelStart");
        On<MissionObjectiveDisplay>(levelStart).missionObjective = Label(levelStart, "Objective");
        // MissionTypeWriterController keeps levelPrintText private, so it is set by reflection,
        // and the name must match that field exactly.
        SetField(On<MissionTypeWriterController>(levelStart), "levelPrintText", Label(levelStart, "Briefing"));
        Ready(levelStart);

        // The mission's targets, in a line ahead of the player.
        int count = Variables.currentModeType == Variables.ModeType.FREEMODE ? 3 : Variables.currentMissionCount;
        // Worked positions: i = 0 at (3, 110, 25), i = 1 at (-3, 110, 45), i = 2 at (3, 110, 65).
        // The targets alternate sides and are 20 apart.
        for (int i = 0; i < count; i++)
        {
            Vector3 at = new Vector3(i % 2 == 0 ? 3f : -3f, 110f, 25f + 20f * i);
            // The level type picks the creature. HUMAN_KILLING and KILLING fall to the default,
            // which alternates Male and Female swimmers. Boats keep x and z but sit at height 115.
            switch (Constants.currentLevelType)
            {
                case Constants.LevelType.ANIMAL_KILLING: Place(Shark("Shark"), at); break;
                case Constants.LevelType.DOLPHIN_EATING: Place(Dolphin(), at); break;
                case Constants.LevelType.BOAT_DESTRUCTION: Place(Boat(), new Vector3(at.x, 115f, at.z)); break;
                default: Place(Swimmer(i % 2 == 0 ? "Male" : "Female"), at); break;
            }
        }
    }

    /// <summary>
    /// Each marked target gets a hidden Arrow3D child 3 above it, and Radar.Search turns on the one
    /// nearest the player.
    /// </summary>
    static void Arrow3D(GameObject target) { Child(target, "Arrow3D", new Vector3(0f, 3f, 0f)).SetActive(false); }

    // Creatures are returned inactive: Place (or the prefab's Instantiate) wakes them.
    public static GameObject Swimmer(string name)
    {
        // Tagged Human, the tag that Radar and Program search for. Program skips swimmers whose
        // BoxCollider is disabled.
        GameObject g = Root(name, "Human");
        On<Animator>(g);
        On<Rigidbody>(g).useGravity = false;
        On<BoxCollider>(g);
        On<HumanController>(g);
        Arrow3D(g);
        return g;
    }

    public static GameObject Shark(string name)
    {
        GameObject g = Root(name, "Enemy");
        On<Animator>(g);
        On<CapsuleCollider>(g);
        // Only a shark whose name contains Boss gets a Body child, whose TextureChanger holds
        // three placeholder textures for indices 0 to 2. Ordinary sharks have no TextureChanger.
        if (name.Contains("Boss"))
        {
            GameObject body = Child(g, "Body");
            On<MeshRenderer>(body);
            On<TextureChanger>(body).textures = new[] { new Texture { name = "Wound1" }, new Texture { name = "Wound2" }, new Texture { name = "Dead" } };
        }
        On<SharkController>(g);
        Arrow3D(g);
        return g;
    }

    /// <summary>
    /// No Arrow3D child, so Radar never marks a jellyfish, even in levels that search the Enemy
    /// tag.
    /// </summary>
    public static GameObject JellyFish()
    {
        GameObject g = Root("JellyFish", "Enemy");
        On<Animator>(g);
        On<SphereCollider>(g);
        On<JellyFishController>(g);
        return g;
    }

    public static GameObject Dolphin()
    {
        GameObject g = Root("Dolphin", "EatableDolphin");
        On<Animator>(g);
        On<SphereCollider>(g);
        On<DolphinController>(g);
        Arrow3D(g);
        return g;
    }

    public static GameObject TropicalFish()
    {
        // Unlike the other creatures, no Animator.
        GameObject g = Root("TropicalFish", "EatableAnimal");
        On<SphereCollider>(g);
        On<TropicalController>(g);
        Arrow3D(g);
        return g;
    }

    public static GameObject FriendlyAnimal(params Transform[] wayPoints)
    {
        GameObject g = Root("Turtle");
        On<Animator>(g);
        On<SphereCollider>(g);
        FriendlyAnimalController animal = On<FriendlyAnimalController>(g);
        animal.wayPoints = wayPoints;
        // isRestrictedPath is true exactly when at least one waypoint is given. With none,
        // wayPoints is an empty array, not null.
        animal.isRestrictedPath = wayPoints.Length > 0;
        return g;
    }

    public static GameObject Boat()
    {
        GameObject g = Root("Boat", "boat");
        On<BoxCollider>(g);
        On<ShakeObject>(g);
        BoatsController boat = On<BoatsController>(g);
        // The animator controllers and avatar are blank placeholders that differ only by name. The
        // Woman child carries the Human tag.
        boat.anim = new RuntimeAnimatorController { name = "Swim" };
        boat.Idle_Anim = new RuntimeAnimatorController { name = "Idle" };
        boat.avataranim = new Avatar { name = "Woman" };
        Child(g, "Woman", new Vector3(0f, 1f, 0f), "Human");
        Child(g, "boat");
        Arrow3D(g);
        return g;
    }

    public static GameObject ShooterBoat()
    {
        GameObject g = Root("ShooterBoat");
        On<BoxCollider>(g);
        On<ShakeObject>(g);
        On<BoatsWithShooterController>(g);
        return g;
    }

    public static GameObject ArmyMan()
    {
        GameObject g = Root("ArmyMan", "ArmyMan");
        On<CapsuleCollider>(g);
        On<ShooterController>(g);
        return g;
    }

    public static GameObject ChallengeArea(string name)
    {
        // Every challenge area is the same trigger sphere with a controller; only the caller's
        // name tells areas apart.
        GameObject g = Root(name);
        On<SphereCollider>(g).isTrigger = true;
        On<ChallengeAreasController>(g);
        return g;
    }

    static void BuildMenu()
    {
        GameObject menu = Root("MenuManager");
        MenuManager menus = On<MenuManager>(menu);
        GameObject main = Child(menu, "MainMenu"), modes = Child(menu, "ModeSelectionMenu"), levels = Child(menu, "LevelSelectionMenu");
        menus.menus = new[] { main, modes, levels };
        // Of the three menus, only MainMenu stays active; Background starts hidden too.
        modes.SetActive(false);
        levels.SetActive(false);
        On<ModeSelection>(modes).freemode_lock_image = On<Image>(Child(modes, "FreeModeLock"));
        GameObject background = Child(menu, "Background");
        background.SetActive(false);
        On<SubMenuManager>(menu).background = background;
        On<RewardManager>(menu);

        GameObject shop = Child(menu, "PlayerSelection");
        PlayerBuyController buy = On<PlayerBuyController>(shop);
        // One player button per entry in UserPrefs.playerUnlockArray, four by default, each with
        // Selected and Lock children.
        buy.playerButtons = new GameObject[UserPrefs.playerUnlockArray.Length];
        for (int i = 0; i < buy.playerButtons.Length; i++)
        {
            buy.playerButtons[i] = UIButton(shop, "Player" + i);
            Child(buy.playerButtons[i], "Selected");
            Child(buy.playerButtons[i], "Lock");
        }
        buy.buyPanel = Child(shop, "BuyPanel");
        buy.playerPrice = Label(shop, "PlayerPrice");
        buy.totalCoins = Label(shop, "TotalCoins");
        buy.playerUnlockText = Label(buy.buyPanel, "UnlockText");
        buy.coinsSprite = On<Image>(Child(buy.buyPanel, "Coins"));
        // The coins image starts disabled, while its object stays active.
        buy.coinsSprite.enabled = false;
        Ready(menu);
    }
}
