// The game scene's players' side: the multiplayer manager, player, camera and HUD prefabs, pause menu.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Planet buttons in the jump menu, one per planet in planet order (GameWorld's planetsPerIterations {2, 1} make 5).</summary>
    const int JumpMenuPlanets = 5;

    /// <summary>
    /// Filled by PlayerResources and read by GamePlayers when it configures the MultiplayerManager.
    /// PlayerResources must run first, or these fields are still null when GamePlayers passes them
    /// on.
    /// </summary>
    static GameObject playerPrefab, playerCameraPrefab, playerHudPrefab;

    /// <summary>
    /// Sets the physics layer matrix, registers the revive indicator under a resource path, then
    /// builds the bullet and the god weapon before the player. The player prefab needs the god
    /// weapon, and the god weapon needs the bullet.
    /// </summary>
    static void PlayerResources()
    {
        // The project's layer collision matrix: the targeting cone (layer 14) meets creatures (12) only.
        for (int layer = 0; layer < 32; layer++)
        {
            // The third argument is the ignore flag, so it is false only when layer is 12. Layer
            // 12 gives IgnoreLayerCollision(14, 12, false), which leaves the pair colliding. Layer
            // 9 and layer 14 itself give true, so a cone never touches players or other cones.
            Physics.IgnoreLayerCollision(14, layer, layer != 12);
        }
        // The key is the path string a loader asks for, so it must stay exactly
        // "Prefabs/ReviveIndicator". The Text child sits under the billboard object.
        Resources.Add("Prefabs/ReviveIndicator", Prefab("ReviveIndicator", go =>
        {
            go.AddComponent<BillboardRevive>();
            Ui("Text", go.transform, typeof(Text));
        }));
        // Unity's global gravity is switched off, so the projectile does not drop under the
        // physics engine's own pull.
        GameObject bullet = Prefab("Bullet", go =>
        {
            Add<Rigidbody>(go, "useGravity", false);
            go.AddComponent<SphereCollider>();
            go.AddComponent<ProjectileV2>();
        });
        // The name/value pairs alternate. This weapon uses a 0.05 fire rate and 1000 damage and
        // shoots the bullet built just above. BuildPlayer hands it to PlayerInput as the
        // CheatWeapon.
        GameObject godWeapon = Prefab("GodWeapon", go => Add<WeaponInfo>(go, "Name", WEAPON_ARCHETYPE.RailCannon,
            "SpawnOffset", new Vector3(0, 0, 0.5f), "ProjectileSpeed", 60f, "Damage", 1000f, "FireRate", 0.05f, "QtyPerShot", 1,
            "FuseTime", 2f, "ProjectileToShoot", bullet, "ScaleModifier", new Vector3(0.3f, 0.3f, 0.3f), "SoundWeight", 50f));
        // BuildPlayer needs godWeapon, so it is wrapped in a lambda. The camera and HUD builders
        // already take just the GameObject, so they are passed directly.
        playerPrefab = Prefab("Player", go => BuildPlayer(go, godWeapon));
        playerCameraPrefab = Prefab("CameraManager", BuildCameraRig);
        playerHudPrefab = Prefab("PlayerHUD", BuildPlayerHud);
    }

    /// <summary>The multiplayer manager with the spawn point holder and the HUD canvas, and the pause menu.</summary>
    static Transform GamePlayers()
    {
        // Everything here hangs under one root. The spawn point holder's transform is returned,
        // and GameWorld takes a Transform of this kind as playerSpawnpoints.
        GameObject manager = Obj("MultiplayerManager");
        Transform spawnpoints = Obj("PlayerSpawnpoints", manager.transform).transform;
        Ui("Canvas", manager.transform, typeof(Canvas));
        // One colour for each of the four players. Its index lines up with the belt and helmet
        // arrays below.
        Color[] colors = { Color.red, Color.blue, Color.green, Color.yellow };
        var belts = new Material[4];
        var helmets = new Material[4];
        // i runs from 0 to 3, and the material names use i + 1. For example, i = 0 reads "Belt1"
        // and "Helmet1" and tints that helmet red, while i = 3 reads "Helmet4" and tints it
        // yellow.
        for (int i = 0; i < 4; i++)
        {
            belts[i] = Named<Material>("Belt" + (i + 1));
            helmets[i] = Named<Material>("Helmet" + (i + 1));
            helmets[i].color = colors[i];
        }
        // The player, camera and HUD prefabs come from the static fields set in PlayerResources.
        // The intro camera is a root object (parent null) built inline, and IntroductionDuration
        // is 2.
        Add<MultiplayerManager>(manager, "PlayerCount", 1, "PlayerPrefab", playerPrefab, "PlayerBodyMaterial", Named<Material>("Body"),
            "PlayerBeltMaterials", belts, "PlayerHelmetMaterials", helmets, "CameraManagerPrefab", playerCameraPrefab,
            "PlayerHudObject", playerHudPrefab, "IntroStuff", Obj("IntroCamera", null, typeof(Camera)), "IntroductionDuration", 2f);
        // The pause menu is built as part of the same game scene.
        BuildPauseMenu();
        return spawnpoints;
    }

    /// <summary>The pause canvas: background, title, the main pause menu and an options menu that Cancel or Back leaves.</summary>
    static void BuildPauseMenu()
    {
        // Unity UI buttons only get clicks and navigation when an EventSystem is in the scene.
        // This one is rooted and tagged "EventSystem".
        Obj("EventSystem", null, typeof(EventSystem)).tag = "EventSystem";
        // The PauseController on this canvas is the object that every button below calls into.
        GameObject canvas = Ui("PauseCanvas", null, typeof(Canvas), typeof(PauseController));
        PauseController pause = canvas.GetComponent<PauseController>();
        HudImage("Background", canvas.transform);
        HudText("MenuTitle", canvas.transform, "PAUSED");
        GameObject menu = Ui("PauseMenu", canvas.transform);
        GameObject resume = Ui("Button_ResumeGame", menu.transform, typeof(Image), typeof(Button));
        HudText("Text", resume.transform, "Resume Game");
        // Resume uses the same toggle that paused the game, so one press switches the pause state
        // back.
        resume.GetComponent<Button>().onClick.AddListener(pause.TogglePause);
        GameObject toOptions = Ui("Button_Options", menu.transform, typeof(Image), typeof(Button));
        // At -60 the options button sits under the resume button. The resume button stays at the
        // menu's origin.
        toOptions.transform.localPosition = new Vector3(0, -60, 0);
        HudText("Text", toOptions.transform, "Options");
        // The argument is the exact name given to the options menu object below. The back button
        // uses "PauseMenu", the name of the menu object above, in the same way.
        toOptions.GetComponent<Button>().onClick.AddListener(() => pause.SwitchMenus("OptionsMenu"));
        Add<FirstButtonSelected>(menu, "ButtonToSelectFirst", resume);
        // HudImage returns the Image it created, so the dot is made and handed to the blinker in
        // one step.
        Add<PauseDotBlinker>(menu, "PauseDotImage", HudImage("PauseDot", menu.transform));
        GameObject options = Ui("OptionsMenu", canvas.transform);
        // At -300 the options menu sits below the main pause menu rather than on top of it.
        options.transform.localPosition = new Vector3(0, -300, 0);
        GameObject back = Ui("Button_Back", options.transform, typeof(Image), typeof(Button));
        HudText("Text", back.transform, "Back");
        back.GetComponent<Button>().onClick.AddListener(() => pause.SwitchMenus("PauseMenu"));
        // Each menu gets its own first-selected button: resume for the pause menu, back for
        // options.
        Add<FirstButtonSelected>(options, "ButtonToSelectFirst", back);
    }

    /// <summary>The player prefab (tag Player, layer 9): body, model with its animator, the gun, and every player script.</summary>
    static void BuildPlayer(GameObject player, GameObject godWeapon)
    {
        player.tag = "Player";
        // Layer 9 is not touched by the layer loop in PlayerResources beyond its pair with layer
        // 14. It keeps the project's default collisions with everything else.
        player.layer = 9;
        // Unity's own gravity is off. The RespectPlanet added below is set up with a Gravity of 20
        // instead.
        Add<Rigidbody>(player, "useGravity", false);
        // Unity's default capsule is 2 high, so centring it at y = 1 spans 0 to 2. The collider's
        // base then sits on the player's pivot.
        Add<CapsuleCollider>(player, "center", new Vector3(0, 1, 0));
        // The gun hangs from a rotator 1.2 up. The gun's own offset of 0.5 right and 0.6 forward
        // is in the rotator's space, so turning the rotator swings the gun around the player.
        Transform gunRotator = Obj("GunRotator", player.transform).transform;
        gunRotator.localPosition = new Vector3(0, 1.2f, 0);
        GameObject gun = Obj("GunObject", gunRotator, typeof(WeaponV2));
        gun.transform.localPosition = new Vector3(0.5f, 0, 0.6f);
        // The model carries the Animator. Float and IK_Test sit beside it, and IK_Test is given
        // the gun's transform as its target.
        GameObject model = Obj("Model", player.transform, typeof(Animator));
        Add<Float>(model, "FloatOffset", new Vector3(0, 0.1f, 0));
        Add<IK_Test>(model, "IK_Object", gun.transform);
        // This one Animator goes to both Movement and Health, so both drive the same model.
        Animator animator = model.GetComponent<Animator>();
        // The three renderer objects are created inline under the model, and their components go
        // straight into Player.
        Add<Player>(player, "MeshRenderer", Obj("Body", model.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>(),
            "ShipMeshRender", Obj("Ship", model.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>(),
            "DomeMeshRender", Obj("Dome", model.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>());
        Add<PlayerInput>(player, "CheatWeapon", godWeapon);
        Add<RespectPlanet>(player, "Gravity", 20f, "MaintainOrientation", true);
        Add<Movement>(player, "MoveSpeed", 6f, "RotationSpeed", 5f, "BaseCornerOffset", new Vector3(0.3f, 0.5f, 0.3f),
            "GroundCheckDistance", 0.7f, "Animator", animator);
        Add<Health>(player, "MaximumShield", 100f, "ShieldRechargeDelay", 3f, "ShieldRechargeRate", 20f, "Animator", animator,
            "DestroyOnDeath", false, "EnemyType", ENEMY.Player);
        // These components are added with their default field values.
        player.AddComponent<RevivePlayer>();
        player.AddComponent<PlayerHud>();
        player.AddComponent<CameraTarget>();
        player.AddComponent<PlanetJumping>();
        player.AddComponent<TutorialLogic>();
        player.AddComponent<AkGameObj>();
    }

    /// <summary>The camera manager prefab: the rod, the split-screen camera, and the targeting cone (layer 14) along its view.</summary>
    static void BuildCameraRig(GameObject rig)
    {
        // The rod and the camera are siblings under the rig, and both are handed to CameraManager.
        GameObject rod = Obj("CamRod", rig.transform);
        GameObject camera = Obj("Camera", rig.transform, typeof(Camera), typeof(SplitScreen));
        Add<CameraShake>(camera, "MainCamera", camera.GetComponent<Camera>());
        // Parenting the cone to the camera keeps it turning with the view.
        GameObject cone = Obj("TargetingCone", camera.transform);
        cone.layer = 14;
        // On a CapsuleCollider, direction 2 is the Z axis. With height 1 and a centre z of 0.5,
        // the cone spans z = 0 to 1 in front of the camera. As a trigger it reports overlaps
        // without pushing anything.
        Add<CapsuleCollider>(cone, "isTrigger", true, "direction", 2, "height", 1f, "center", new Vector3(0, 0, 0.5f));
        // ValidTargets starts as an empty list, not null.
        Add<TargetingCone>(cone, "ValidTargets", new List<Transform>());
        // CameraDistance 12 equals the first zoom level. The zoom list runs 12, 18, 7, and the
        // vertical look range goes from -40 to 60.
        Add<CameraManager>(rig, "Camera", camera, "CamRod", rod, "CameraDistance", 12f, "ZoomLevels", new[] { 12f, 18f, 7f },
            "VerticleLookRange", new Vector2(-40, 60));
    }

    /// <summary>A player's HUD prefab: its groups by the names the scripts find, the jump menu, tutorial and cleared texts.</summary>
    static void BuildPlayerHud(GameObject hud)
    {
        // The root gets a RectTransform, which UI layout needs.
        hud.AddComponent<RectTransform>();
        Transform t = hud.transform;
        // These locals, and those below, are collected only to go into the single HUDController
        // call at the end. The unassigned elements exist only under their names.
        Image damage = HudImage("DamageIndicator", t), spikes = HudImage("DamageSpikes", t);

        GameObject jump = Ui("JumpGroup", t);
        HudImage("Background", jump.transform);
        Image jumpBorder = HudImage("Border", jump.transform);
        Image dome = HudImage("PlayerDome", jump.transform), jumpIcon = HudImage("JumpIcon", jump.transform);
        Text jumpText = HudText("JumpText", jump.transform, "READY!");

        GameObject reticle = Ui("ReticleGroup", t);
        Image reticleFill = HudImage("Fill", reticle.transform);
        HudImage("Center", reticle.transform);

        GameObject heat = Ui("HeatGroup", t);
        // The heat slider starts at 0 out of HudSlider's maximum of 100.
        Slider heatSlider = HudSlider("HeatSlider", heat.transform, 0);
        Text heatValue = HudText("HeatValue", heat.transform, "0"), overheated = HudText("Overheated", heat.transform, "OVERHEATED!");
        Slider charge = HudSlider("ChargeSlider", t, 0);

        GameObject loot = Ui("LootGroup", t);
        Image lootBackground = HudImage("Background", loot.transform), lootBorder = HudImage("Border", loot.transform);
        Image lootIcon = HudImage("Icon", loot.transform);
        // The loot counter starts at "0¢", and the difference text starts empty.
        Text lootValue = HudText("LootValue", loot.transform, "0¢"), lootDifference = HudText("LootDifference", loot.transform, "");

        GameObject pests = Ui("PestGroup", t);
        HudImage("Background", pests.transform);
        Image pestBorder = HudImage("Border", pests.transform);
        Image pestIcon = HudImage("Icon", pests.transform);
        Text pestValue = HudText("PestValue", pests.transform, ""), pestDifference = HudText("PestDifference", pests.transform, "");
        HudSlider("PestsSlider", pests.transform, 0);
        Add<PestsController>(pests, "color_full", Color.green, "color_low", Color.red);

        GameObject weapons = Ui("WeaponsGroup", t);
        Image weaponBackground = HudImage("Background", weapons.transform), weaponBorder = HudImage("Border", weapons.transform);
        // The weapon image is a child of the weapon background, not of the group.
        Image weaponImage = HudImage("PrimaryWeapon", weaponBackground.transform);
        Text weaponText = HudText("PrimaryWeaponText", weapons.transform, "");
        Add<WeaponsController>(weapons, "currentWeapon_name", "Pistol", "currentWeapon_imageColor", Color.white);

        GameObject healthShield = Ui("HealthShieldGroup", t);
        HudImage("Background", healthShield.transform);
        Image healthShieldBorder = HudImage("Border", healthShield.transform);
        // Shield and health start at 100, equal to HudSlider's maximum, so both bars start full.
        Slider shield = HudSlider("ShieldSlider", healthShield.transform, 100), health = HudSlider("HealthSlider", healthShield.transform, 100);
        Text shieldValue = HudText("ShieldValue", healthShield.transform, "100"), healthValue = HudText("HealthValue", healthShield.transform, "100");

        // PlanetClearedText is put on the same object as the Text it belongs to.
        HudText("PlanetClearedText", t, "PLANET CLEARED!").gameObject.AddComponent<PlanetClearedText>();
        Text tutorial = HudText("TutorialText", t, "");
        // At zero scale the tutorial text cannot be seen when the HUD first appears.
        tutorial.transform.localScale = Vector3.zero;
        Add<TutorialText>(tutorial.gameObject, "PauseAtTop", true);
        GameObject objectives = Ui("Objectives", t);
        // The two arrays pair by index: 0 is Move with "Move around", through 3, Revive with
        // "Revive your friends". They must stay the same length and order.
        Add<Objectives>(objectives, "ObjectivesGroup", objectives, "ObjectivesImage", HudImage("Image", objectives.transform),
            "ObjectivesImageArray", new[] { Named<Sprite>("Move"), Named<Sprite>("Shoot"), Named<Sprite>("Jump"), Named<Sprite>("Revive") },
            "ObjectivesText", HudText("Text", objectives.transform, ""),
            "ObjectivesStringArray", new[] { "Move around", "Shoot the pests", "Jump to another planet", "Revive your friends" });

        // The HUDController and JumpMenuSystem references are taken here so JumpMenu can be given
        // them before their own setup call at the end.
        HUDController controller = hud.AddComponent<HUDController>();
        JumpMenuSystem system = hud.AddComponent<JumpMenuSystem>();
        hud.AddComponent<MenuInput>();
        hud.AddComponent<UIAnimations>();
        GameObject menu = Ui("JumpMenu", t, typeof(Image), typeof(UIAnimations), typeof(MenuCanvas));
        HudImage("BordersImage", menu.transform);
        // The CanvasGroup on the shared container is what JumpMenu receives as AllPlanetButtons.
        GameObject buttons = Ui("PlanetButtons", menu.transform, typeof(CanvasGroup), typeof(CanvasRenderer));
        JumpMenu jumpMenu = Add<JumpMenu>(menu, "HUDController", controller, "JumpMenuSystem", system, "JumpMenuObject", menu,
            "AllPlanetButtons", buttons.GetComponent<CanvasGroup>());
        // Each button is created with its index, which becomes its PlanetIndex and its label.
        var planets = new PlanetButton[JumpMenuPlanets];
        for (int i = 0; i < JumpMenuPlanets; i++)
        {
            planets[i] = JumpButton(i, buttons.transform, jumpMenu);
        }
        // Linking runs as a second pass because each button needs its right-hand neighbour to
        // exist already. Button 0 gets left null and right 1, and button 4 gets left 3 and right
        // null, so the ends do not wrap.
        for (int i = 0; i < JumpMenuPlanets; i++)
        {
            Set(planets[i], "LeftObject", i > 0 ? planets[i - 1] : null);
            Set(planets[i], "RightObject", i + 1 < JumpMenuPlanets ? planets[i + 1] : null);
        }
        // Button 0 is the "Home" planet, so the jump menu opens on it.
        Set(menu.GetComponent<MenuCanvas>(), "DefaultPlanetButtonToActivate", planets[0]);
        Add<JumpMenuSystem>(hud, "JumpMenu", menu, "JumpMenuScript", jumpMenu);

        // Heat_Fill is the Fill image that HudFill finds inside the heat slider. The gradient is a
        // new, default Gradient. There are three weapon icons (pistol, rifle, launcher) but only
        // one icon colour.
        Add<HUDController>(hud, "DamageIndicator", damage, "DamageSpikes", spikes,
            "JumpGroup", jump, "JumpBorder", jumpBorder, "JumpPlayerDome", dome, "JumpIcon", jumpIcon, "JumpText", jumpText,
            "Reticle_Fill", reticleFill, "Heat_Slider", heatSlider, "Heat_Fill", HudFill(heatSlider), "Heat_Value", heatValue,
            "Heat_Gradient", new Gradient(), "Overheated", overheated, "Charge_Slider", charge,
            "LootGroup", loot, "Loot_Value", lootValue, "Loot_Background", lootBackground, "Loot_Border", lootBorder, "Loot_Icon", lootIcon,
            "LootDifference", lootDifference.gameObject, "PestGroup", pests, "Pest_Value", pestValue,
            "Pest_Border", pestBorder, "Pest_Icon", pestIcon, "PestDifference", pestDifference.gameObject,
            "WeaponsGroup", weapons, "WeaponsGroup_Border", weaponBorder, "CurrentWeapon_Text", weaponText,
            "CurrentWeapon_Image", weaponImage, "CurrentWeapon_BackgroundImage", weaponBackground,
            "WeaponIconsArray", new[] { Named<Sprite>("PistolIcon"), Named<Sprite>("RifleIcon"), Named<Sprite>("LauncherIcon") },
            "WeaponIconColorsArray", new[] { Color.white }, "HealthShieldGroup", healthShield,
            "Shield_Slider", shield, "Shield_Color", Color.blue, "Shield_Value", shieldValue,
            "Health_Slider", health, "Health_Color", Color.green, "Health_Value", healthValue, "HealthShieldGroup_Border", healthShieldBorder);
    }

    /// <summary>A jump menu button for one planet, with the children PlanetButton and PlanetJump_ButtonController find.</summary>
    static PlanetButton JumpButton(int planet, Transform parent, JumpMenu menu)
    {
        // The object is named "PlanetButton" plus its index, so the five buttons are
        // "PlanetButton0" through "PlanetButton4".
        GameObject button = Ui("PlanetButton" + planet, parent, typeof(CanvasGroup), typeof(CanvasRenderer), typeof(PlanetButtonAnimations));
        Transform b = button.transform;
        HudImage("Planet", b);
        HudText("PlanetName", b, "");
        HudImage("SelectedCursor", b);
        Transform players = Ui("PlayerGroup", b).transform;
        Transform pests = Ui("PestsGroup", b).transform;
        HudImage("PestIcon", pests);
        HudText("PestAmount", pests, "");
        HudImage("ThreatLevelRing", b);
        // p runs from 1 to 4. It adds "P1" to "P4" under PlayerGroup, and "Player1_Icon" to
        // "Player4_Icon" directly under the button.
        for (int p = 1; p <= 4; p++)
        {
            HudImage("P" + p, players);
            Ui("Player" + p + "_Icon", b, typeof(Image), typeof(PlayerIconController));
        }
        // There are five threat ring sprites, named "ThreatRing0" through "ThreatRing4".
        var rings = new Sprite[5];
        for (int i = 0; i < 5; i++)
        {
            rings[i] = Named<Sprite>("ThreatRing" + i);
        }
        // Planet 0 is labelled "Home", and any other planet is labelled by number, so planet 3
        // gives "Planet 3".
        Add<PlanetJump_ButtonController>(button, "ButtonHighlight", Ui("ButtonHighlight", b, typeof(Image)),
            "TextToNamePlanet", planet == 0 ? "Home" : "Planet " + planet, "ThreatRingSprites", rings);
        // The PlanetButton is returned so the caller can link neighbours and pick the default
        // button.
        return Add<PlanetButton>(button, "s_JumpMenu", menu, "PlanetIndex", planet);
    }

    /// <summary>
    /// Creates a UI child with an Image and returns that Image, so callers can nest or keep it.
    /// </summary>
    static Image HudImage(string name, Transform parent)
    {
        return Ui(name, parent, typeof(Image)).GetComponent<Image>();
    }

    /// <summary>
    /// Creates a UI child, adds a Text with the given starting string, and returns the Text.
    /// </summary>
    static Text HudText(string name, Transform parent, string text)
    {
        return Add<Text>(Ui(name, parent), "text", text);
    }

    /// <summary>A slider in Unity's layout: Background, Icon and Fill Area/Fill.</summary>
    static Slider HudSlider(string name, Transform parent, float value)
    {
        // The child names "Background", "Icon" and "Fill Area" with "Fill" are the ones HudFill
        // looks up later.
        GameObject slider = Ui(name, parent);
        HudImage("Background", slider.transform);
        HudImage("Icon", slider.transform);
        HudImage("Fill", Ui("Fill Area", slider.transform).transform);
        // A Unity Slider clamps its value to its range, and the default maximum is 1. If value
        // were applied before maxValue, a starting value of 100 would end up as 1.
        return Add<Slider>(slider, "maxValue", 100f, "value", value);
    }

    static Image HudFill(Slider slider)
    {
        // The path must match the names HudSlider uses. Transform.Find returns null for a renamed
        // child, and GetComponent would then throw.
        return slider.transform.Find("Fill Area/Fill").GetComponent<Image>();
    }
}
