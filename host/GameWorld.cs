// The game scene's world: the managers, the solar system with its planet and creature prefabs, events.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Filled by WorldResources and read by GameWorld, so WorldResources must run first.
    /// </summary>
    static GameObject PlanetPrefab, SpawnPointPrefab, GreebletPrefab, RolliePrefab, WurmPrefab, SpidderPrefab, MeteorPrefab, StartingWeapon;
    static WeaponInfo[] BaseWeapons;

    /// <summary>The world's assets: the damage number that Health loads, and the prefabs the scene's managers hold.</summary>
    static void WorldResources()
    {
        // The number prefab is registered under "Effects/DamageNumber". It lives 1.5 seconds, and
        // its text starts fading 0.5 seconds in, along a curve from 1 at time 0 to 0 at time 1.
        Resources.Add("Effects/DamageNumber", Prefab("DamageNumber", go =>
        {
            Add<Rigidbody>(go, "useGravity", false);
            Add<RespectPlanet>(go, "Gravity", 20f);
            Add<DestroyAfterTime>(go, "TimeBeforeDestroy", 1.5f);
            GameObject text = Ui("Text", go.transform, typeof(Text));
            Add<FadeOnCurve>(text, "FlashCurve", AnimationCurve.EaseInOut(0, 1, 1, 0), "TimeBeforeStart", 0.5f);
        }));

        // Rocks and trees go on layer 10, the same as the planet, and are scaled to 3. A tree also
        // has a "Dirt" child with its own saturation, value and emissive settings.
        GameObject rock = Prefab("Rock", go =>
        {
            go.layer = 10;
            go.transform.localScale = Vector3.one * 3;
            Add<EnvironmentObject>(go, "ObjectMeshRenderer", go.AddComponent<MeshRenderer>(),
                "ObjectSaturation", 0.4f, "ObjectValue", 0.6f, "ObjectEmissiveMultiplier", 0.2f);
            go.AddComponent<SphereCollider>();
        });
        GameObject tree = Prefab("Tree", go =>
        {
            go.layer = 10;
            go.transform.localScale = Vector3.one * 3;
            Add<EnvironmentObject>(go, "ObjectMeshRenderer", go.AddComponent<MeshRenderer>(),
                "DirtMeshRenderer", Obj("Dirt", go.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>(),
                "ObjectSaturation", 0.6f, "ObjectValue", 0.8f, "ObjectEmissiveMultiplier", 0.3f,
                "DirtSaturation", 0.3f, "DirtValue", 0.4f, "DirtEmissiveMultiplier", 0.1f);
            go.AddComponent<SphereCollider>();
        });
        PlanetPrefab = Prefab("Planet", go =>
        {
            go.layer = 10;
            go.AddComponent<MeshRenderer>();
            go.AddComponent<SphereCollider>();
            go.AddComponent<PopulatePlanet>();
            // Groups three and four get empty arrays rather than null. Rocks fill group one and
            // trees group two, at a density of 0.0055.
            Add<PlanetAssetGenerator>(go, "GroupOne_DetailObjects", new[] { rock }, "GroupTwo_DetailObjects", new[] { tree },
                "GroupThree_DetailObjects", new GameObject[0], "GroupFour_DetailObjects", new GameObject[0], "objectDensity", 0.0055f);
        });
        SpawnPointPrefab = Prefab("SpawnPoint", go => Add<SpawnPoint>(go, "DebugMesh", Named<Mesh>("SpawnMarker")));

        // Loot uses a gravity of 10, half the 20 the creatures use. It has drag 1 and a value of
        // 10, and its coin child floats 0.2 up.
        GameObject loot = Prefab("Loot", go =>
        {
            Add<Rigidbody>(go, "useGravity", false, "drag", 1f);
            go.AddComponent<SphereCollider>();
            Add<RespectPlanet>(go, "Gravity", 10f);
            Add<LootObject>(go, "Value", 10);
            Add<Float>(Obj("Coin", go.transform, typeof(MeshRenderer)), "FloatOffset", new Vector3(0, 0.2f, 0));
        });
        // This single name/value array is passed to four creatures' state machines. Because it is
        // the same instance, editing it changes all four.
        var roam = new object[] { "SensingDistance", 8f, "ForwardCheckDistance", 1f,
            "RandomMoveTimeRange", new Vector2(1, 3), "RandomStationaryTimeRange", new Vector2(1, 2) };
        // Greeblet's state machine gets its roaming values first, then its attack values, in a
        // second call on the same type.
        GreebletPrefab = Creature("Greeblet", loot, go =>
        {
            Add<FinalSM>(go, roam);
            Add<FinalSM>(go, "damage", 10f, "attackDist", 2f, "attackSize", 2f, "attackOffset", new Vector3(0, 0.5f, 0.8f));
        });
        RolliePrefab = Creature("Rollie", loot, go =>
        {
            // Rollie also gets an EnemyInput that repeats the roaming values and adds a stopping
            // distance of 1.5 and an attack range of 2.5.
            Add<EnemyInput>(go, "SensingDistance", 8f, "StoppingDistance", 1.5f, "AttackRange", 2.5f, "ForwardCheckDistance", 1f,
                "RandomMoveTimeRange", new Vector2(1, 3), "RandomStationaryTimeRange", new Vector2(1, 2));
            Add<RolySM>(go, roam);
            Add<Combat>(go, "AttackSize", 3f, "TimeBetweenAttacks", 1.5f, "AttackOffset", new Vector3(0, 0.5f, 1f), "Damage", 8f);
        });
        WurmPrefab = Creature("Wurm", loot, go =>
        {
            Add<GenericSM>(go, roam);
            Add<GenericSM>(go, "damage", 12f, "attackDist", 2.5f, "attackSize", 2f, "attackOffset", new Vector3(0, 0.5f, 1f));
            // Wurm is the only creature that also gets a WormSM beside its GenericSM.
            go.AddComponent<WormSM>();
        });
        SpidderPrefab = Creature("Spidder", loot, go =>
        {
            Add<SpiderSM>(go, roam);
            // Spidder's second call sets only attackDist 4 and sideJumpForce 10.
            Add<SpiderSM>(go, "attackDist", 4f, "sideJumpForce", 10f);
        });

        // The meteors event, made at a planet's centre: six meteors 40 m out that fall straight in at 12 m/s.
        MeteorPrefab = Prefab("MeteorsEvent", meteors =>
        {
            // The whole event object, with its six meteors, is destroyed 15 seconds after it is
            // made.
            Add<DestroyAfterTime>(meteors, "TimeBeforeDestroy", 15f);
            foreach (Vector3 from in new[] { Vector3.up, -Vector3.up, Vector3.right, -Vector3.right, Vector3.forward, -Vector3.forward })
            {
                GameObject go = Obj("Meteor", meteors.transform);
                // Vector3.up gives a local position of (0, 40, 0) and a Movement of (0, -0.2, 0),
                // pointing back at the centre. The other five axes mirror this.
                go.transform.localPosition = from * 40;
                Add<Move>(go, "Movement", from * -0.2f);
                Add<MeteorLogic>(go, "explosionSfx", Named<AudioClip>("MeteorExplosion"), "LevelEdge", 1000f);
                Add<Rigidbody>(go, "useGravity", false);
                go.AddComponent<SphereCollider>();
                go.AddComponent<MeshRenderer>();
            }
        });

        // Unlike the god weapon's bullet, this one has a MeshRenderer.
        GameObject bullet = Prefab("Bullet", go =>
        {
            go.AddComponent<ProjectileV2>();
            Add<Rigidbody>(go, "useGravity", false);
            go.AddComponent<SphereCollider>();
            go.AddComponent<MeshRenderer>();
        });
        // The starting pistol is built first so the same object can open BaseWeapons and also go
        // to UpgradeManager as StartingWeapon.
        StartingWeapon = Weapon(WEAPON_ARCHETYPE.Pistol, bullet, "Damage", 10f, "FireRate", 0.3f, "HeatRate", 10f, "QtyPerShot", 1);
        // The order is pistol, machine gun, shotgun, rail cannon. The shotgun fires 6 pellets with
        // 0.1 inaccuracy, and the rail cannon lists a projectile speed of 60.
        BaseWeapons = new[]
        {
            StartingWeapon.GetComponent<WeaponInfo>(),
            Weapon(WEAPON_ARCHETYPE.MachineGun, bullet, "Damage", 5f, "FireRate", 0.1f, "HeatRate", 8f, "QtyPerShot", 1).GetComponent<WeaponInfo>(),
            Weapon(WEAPON_ARCHETYPE.ShotGun, bullet, "Damage", 6f, "FireRate", 0.8f, "HeatRate", 25f, "QtyPerShot", 6, "Inaccuracy", 0.1f).GetComponent<WeaponInfo>(),
            Weapon(WEAPON_ARCHETYPE.RailCannon, bullet, "Damage", 25f, "FireRate", 1f, "HeatRate", 30f, "QtyPerShot", 1, "ProjectileSpeed", 60f,
                "ChargeRequirement", 1f, "BlastRadius", 3f, "BlastDamage", 15f, "BlastForce", 5f).GetComponent<WeaponInfo>()
        };
    }

    /// <summary>The managers (tagged Manager), the solar system that fills playerSpawnpoints' planet, events, upgrades and sound.</summary>
    static void GameWorld(Transform playerSpawnpoints)
    {
        // The fade image starts black at alpha 0, so it is invisible. Its FadeOnCurve starts
        // disabled and goes to GameManager as the transition-out fade.
        GameObject fadeCanvas = Ui("TransitionCanvas", null, typeof(Canvas));
        GameObject fade = Ui("FadeOut", fadeCanvas.transform, typeof(Image));
        fade.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        Add<FadeOnCurve>(fade, "FlashDuration", 3f).enabled = false;

        // The GameManager object also carries MessageManager and StressManager, and all of them
        // share the "Manager" tag.
        GameObject manager = Obj("GameManager", null, typeof(MessageManager), typeof(StressManager));
        manager.tag = "Manager";
        Add<GameManager>(manager, "endGameScene", "EndGame", "ImageToFadeOnTransitionOut", fade.GetComponent<FadeOnCurve>());
        Add<EventManager>(manager, "MeteorsEvent", MeteorPrefab, "StageMidLateDifficulty", 5);

        Obj("GlobalEmitter", null, typeof(GlobalEmitterManager), typeof(BackgroundMusic), typeof(AkGameObj), typeof(AudioSource), typeof(AudioOnPause));
        // The players start with 100 money, and SellRate is 0.5.
        Add<UpgradeManager>(Obj("UpgradeManager"), "BaseWeapons", BaseWeapons, "StartingMoney", 100,
            "StartingWeapon", StartingWeapon, "SellRate", 0.5f);

        // Every creature array has three entries, the same as DifficultyWeights. There is only one
        // planet prefab, and planets are coloured with either the rocky or the icy material.
        Add<SolarSystemManager>(Obj("SolarSystemManager"),
            "planetPrefabs", new[] { PlanetPrefab }, "playerSpawnpoints", playerSpawnpoints.gameObject, "spawnPointPrefab", SpawnPointPrefab,
            "PlanetMaterials", new[] { Named<Material>("PlanetRocky"), Named<Material>("PlanetIcy") },
            "DifficultyWeights", new[] { 2f, 2f, 1f },
            "GreebletPrefab", GreebletPrefab, "GreebletPopIdeal", new[] { 3, 4, 5 }, "GreebletStartingPop", new[] { 1, 2, 3 }, "GreebletSizeOffset", new[] { 1f, 1.2f, 1.4f },
            "RolliePrefab", RolliePrefab, "RolliePopIdeal", new[] { 2, 2, 3 }, "RollieStartingPop", new[] { 1, 1, 2 }, "RollieSizeOffset", new[] { 1f, 1.1f, 1.2f },
            "WurmPrefab", WurmPrefab, "WurmPopIdeal", new[] { 1, 2, 2 }, "WurmStartingPop", new[] { 1, 1, 1 }, "WurmSizeOffset", new[] { 1f, 1f, 1.3f },
            "SpidderPrefab", SpidderPrefab, "SpidderPopIdeal", new[] { 1, 2, 3 }, "SpidderStartingPop", new[] { 1, 1, 2 }, "SpidderSizeOffset", new[] { 1f, 1.2f, 1.4f },
            "MaxPopGrowthPerSecond", new[] { 0.05f, 0.1f, 0.15f }, "planetsPerIterations", new[] { 2, 1 });

        // The agent starts 200 up on the Y axis, and its AiInput targets the spawn point holder.
        GameObject agent = Obj("AiAgent", null, typeof(NavMeshAgent));
        agent.transform.position = new Vector3(0, 200, 0);
        Add<AiInput>(agent, "Target", playerSpawnpoints);
    }

    /// <summary>A creature on layer 12 that keeps to its planet, with its input first so Movement reads it, loot, a model that
    /// tilts as it moves, and in it the body that flips and sinks once the creature is dead, with its face.</summary>
    static GameObject Creature(string name, GameObject loot, System.Action<GameObject> machine)
    {
        return Prefab(name, go =>
        {
            // Layer 12 is the one layer the targeting cone meets.
            go.layer = 12;
            // With rotation frozen, physics contacts cannot tip the creature over. RespectPlanet
            // is told to keep its orientation.
            Add<Rigidbody>(go, "useGravity", false, "freezeRotation", true);
            // A height of 1 centred at 0.5 spans 0 to 1, so the capsule's base is at the pivot.
            Add<CapsuleCollider>(go, "center", new Vector3(0, 0.5f, 0), "height", 1f);
            Add<RespectPlanet>(go, "Gravity", 20f, "MaintainOrientation", true);
            machine(go);
            Add<Movement>(go, "MoveSpeed", 3f, "RotationSpeed", 2f, "JumpPower", 5f);
            // Health is 30 and death takes 2. ScaleWithSize is set, alongside the size offsets
            // that SolarSystemManager holds.
            Add<Health>(go, "MaximumHealth", 30f, "DeathTime", 2f, "ScaleWithSize", true);
            // Loot comes out 1 above the creature at a launch speed of 0.2.
            Add<DropLootOnDeath>(go, "LootObject", loot, "LocalSpawnOffset", new Vector3(0, 1, 0), "LaunchSpeed", 0.2f);
            GameObject model = Obj("Model", go.transform, typeof(RotateTopTowardVelocity));
            GameObject body = Obj("Body", model.transform, typeof(SkinnedMeshRenderer), typeof(FlipOnDeath));
            // ColorToPlanet and RandomizeFace sit on the root but are given renderers two levels
            // down.
            Add<ColorToPlanet>(go, "MeshToRecolor", body.GetComponent<SkinnedMeshRenderer>());
            // Face sprite names are built from the creature's name, so "Rollie" reads
            // "RollieHappy", "RollieAngry" and "RollieSleepy".
            Add<RandomizeFace>(go, "SpriteRender", Obj("Face", body.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>(),
                "Faces", new[] { Named<Sprite>(name + "Happy"), Named<Sprite>(name + "Angry"), Named<Sprite>(name + "Sleepy") });
        });
    }

    /// <summary>A base weapon asset, its projectile and the stats given.</summary>
    static GameObject Weapon(WEAPON_ARCHETYPE archetype, GameObject projectile, params object[] stats)
    {
        // The prefab is named after the archetype, for example "Pistol".
        return Prefab(archetype.ToString(), go =>
        {
            // These are the defaults shared by every base weapon. The caller's stats are added
            // after them in a second call.
            Add<WeaponInfo>(go, "Name", archetype, "SpawnOffset", new Vector3(0, 0, 1), "ProjectileSpeed", 40f, "Inaccuracy", 0.02f,
                "StunDuration", 0.2f, "Knockback", 2f, "FuseTime", 2f, "ProjectileToShoot", projectile,
                "ScaleModifier", new Vector3(0.3f, 0.3f, 0.6f), "SoundWeight", 50f);
            Add<WeaponInfo>(go, stats);
        });
    }
}
