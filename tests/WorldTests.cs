/*
 * Plays the game scene through Play and checks the world around the players: planet generation and
 * hues, creature counts and state machines, events and meteors, loot, the upgrade manager and
 * sound. Later tests build small worlds by hand with Engine.Reset, Scenes and reflection into
 * private fields, then step the engine to check single rules: event picks, upgrade purchases,
 * PlayerData notices, weapon stat scaling and shield damage. The constructor sends Engine.Log into
 * a list that tests search for event and game-won lines, and resets the static PlayerData and
 * PlanetData so one test's state does not carry into the next. Helpers find living creatures by
 * planet and species, place one alone before the player, and read a state machine's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The game scene's world: planets, creatures, events, loot, upgrades and sound, played as a player would.</summary>
public class WorldTests : IDisposable
{
    /// <summary>
    /// Holds each Engine.Log line of one test. Tests read event names, planet numbers and the
    /// game-won line from it.
    /// </summary>
    readonly List<string> log = new List<string>();

    public WorldTests()
    {
        Engine.ThrowOnError = true;
        Engine.Log = log.Add;
        // As ResetData does in the main menu before a match.
        PlayerData.Reset();
        PlanetData.Reset();
    }

    public void Dispose()
    {
        Engine.ThrowOnError = false;
        // Console.WriteLine is put back as the logger once the test ends.
        Engine.Log = Console.WriteLine;
    }

    /// <summary>The game with one player, past the intro, with the creatures spawned.</summary>
    static Play Game()
    {
        return new Play("CameraTestScene").Feed("2.5");
    }

    static List<Health> Creatures(int planet, int species = -1)
    {
        // Species are counted from Greeblet: 0 Greeblet, 1 Rollie, 2 Wurm and 3 Spidder, the order
        // the difficulty test compares the starting arrays in. -1 takes every species. Dead
        // creatures and those on other planets are left out.
        return Object.FindObjectsOfType<Health>().Where(h => h.EnemyType >= ENEMY.Greeblet && h.EnemyType <= ENEMY.Spidder && !h.IsDead
            && h.GetComponent<RespectPlanet>().Planet == PlanetData.planetObjects[planet]
            && (species < 0 || h.EnemyType == ENEMY.Greeblet + species)).ToList();
    }

    /// <summary>Spawns one more creature of the species on the home planet, kills the others there, clears the rocks and trees
    /// that could stand between, and puts it before the player.</summary>
    static GameObject OnlyBeforePlayer(Play play, int species, float distance)
    {
        Array.ForEach(Object.FindObjectsOfType<EnvironmentObject>(), decoration => Object.Destroy(decoration.gameObject));
        // The creatures already present are recorded first, so the new one can be found by
        // difference.
        List<Health> others = Creatures(0);
        // Raising the planet's count by one makes the spawner add a creature within one short
        // step.
        PlanetData.enemyCount[0][species]++;
        play.Feed("0.02");
        // Single fails the test if that step spawned no creature or more than one.
        GameObject creature = Creatures(0, species).Except(others).Single().gameObject;
        // The others are set to zero health, so nothing else can chase or hurt the player.
        others.ForEach(other => other.SetHealthToValue(0));
        Transform player = PlayerData.Players[0].transform;
        creature.transform.position = player.position + player.forward * distance;
        return creature;
    }

    /// <summary>The state of the creature's first machine that runs states (the Rollie's EnemyInput runs none; its RolySM does).</summary>
    static string State(GameObject creature)
    {
        // CurrentState is private and read by reflection. Machines whose state is null are
        // skipped, and First throws if no machine has one.
        FieldInfo state = typeof(StateMachine).GetField("CurrentState", BindingFlags.NonPublic | BindingFlags.Instance);
        return creature.GetComponents<StateMachine>().Select(machine => state.GetValue(machine)).First(s => s != null).ToString();
    }

    static float Hue(Color color)
    {
        // Only the hue is returned. Saturation and value are dropped.
        Color.RGBToHSV(color, out float h, out float s, out float v);
        return h;
    }

    [Fact]
    public void AMatchStartsWithPlanetsInTheirOwnHuesDecoratedAndSpawnPointsOnTheHomePlanet()
    {
        new Play("CameraTestScene").Feed("0.1");

        Assert.Equal(5, PlanetData.planetObjects.Count);
        Assert.Equal(5, PlanetData.planetHues.Distinct().Count());
        EnvironmentObject[] decorations = Object.FindObjectsOfType<EnvironmentObject>();
        for (int i = 0; i < 5; i++)
        {
            Transform planet = PlanetData.planetObjects[i].transform;
            Assert.Equal(PlanetData.planetHues[i], Hue(planet.GetComponent<MeshRenderer>().material.color), 0.001f);
            // A decoration counts as on this planet when its distance from the centre is within
            // 0.01 of the radius, which is half the x scale.
            EnvironmentObject[] onIt = decorations.Where(d => Math.Abs((d.transform.position - planet.position).magnitude - planet.localScale.x / 2) < 0.01f).ToArray();
            Assert.NotEmpty(onIt);
            Assert.All(onIt, d => Assert.Equal(PlanetData.planetHues[i], Hue(d.ObjectMeshRenderer.material.color), 0.001f));
            // At the start only the home planet is jumpable.
            Assert.Equal(i == 0, PlanetData.isJumpable[i]);
        }
        // The farthest stored position has length 1, to three decimals.
        Assert.Equal(1f, PlanetData.positions.Max(p => p.magnitude), 3);

        SpawnPoint[] spawns = Object.FindObjectsOfType<SpawnPoint>();
        // Four spawn points, each on the home planet and two units out from its surface.
        Assert.Equal(4, spawns.Length);
        Transform home = PlanetData.planetObjects[0].transform;
        Assert.All(spawns, s => Assert.Same(home.gameObject, s.Planet));
        Assert.All(spawns, s => Assert.Equal(home.localScale.x / 2 + 2, (s.transform.position - home.position).magnitude, 0.001f));
        Assert.Equal(15, (int)PlanetData.playerCount[0]);

        // Prefabs of half scale: the footprint toward the density is the spacing's scale squared, so placing stops once
        // the placed scales reach the density, not four times later (or never, on a full sphere).
        var generator = PlanetData.planetObjects[1].GetComponent<PlanetAssetGenerator>();
        GameObject pebble = Scenes.Prefab("Pebble", go =>
        {
            go.transform.localScale = Vector3.one * 0.5f;
            Scenes.Add<EnvironmentObject>(go, "ObjectMeshRenderer", go.AddComponent<MeshRenderer>());
            go.AddComponent<SphereCollider>();
        });
        GameObject[] trees = generator.GroupTwo_DetailObjects;
        // Both groups get the pebble, so whichever group places objects uses it. The trees are
        // kept for the next check.
        generator.GroupOne_DetailObjects = generator.GroupTwo_DetailObjects = new[] { pebble };
        generator.GenerateAssets(0.5f);
        // The area is π times the full x scale squared. Each placed object counts as 4 × its
        // scale², so a half-scale pebble adds 4 × 0.25 = 1.
        float area = Mathf.PI * generator.transform.localScale.x * generator.transform.localScale.x;
        EnvironmentObject[] pebbles = Object.FindObjectsOfType<EnvironmentObject>().Except(decorations).ToArray();
        // The lower bound is the density. Placing stops at the first object that reaches it, so
        // the upper bound allows one more object's share, maxScale² over the area.
        Assert.InRange(pebbles.Sum(p => 4 * p.transform.localScale.x * p.transform.localScale.x) / area,
            generator.objectDensity, generator.objectDensity + generator.maxScale * generator.maxScale / area);

        // A first group left empty: the filled second group decorates; with no group filled nothing is placed.
        generator.GroupOne_DetailObjects = new GameObject[0];
        generator.GroupTwo_DetailObjects = trees;
        generator.GenerateAssets(0.5f);
        Assert.True(Object.FindObjectsOfType<EnvironmentObject>().Length > decorations.Length + pebbles.Length);
        generator.GroupTwo_DetailObjects = new GameObject[0];
        // With both groups empty, the call has to return without placing anything.
        generator.GenerateAssets(0.5f);

        // Three levels: each planet of a level gets the next level's count, 1 + 2 + 2 × 1 + 2 × 1 × 2 = 9 planets, one hue each.
        var solar = Object.FindObjectOfType<SolarSystemManager>();
        solar.planetsPerIterations = new[] { 2, 1, 2 };
        solar.GenerateSystem();
        Assert.Equal(9, PlanetData.planetHues.Count);
    }

    [Fact]
    public void CreaturesLiveOnEveryPlanetByItsCountsAndEachDeathLowersTheCount()
    {
        var play = Game();
        for (int p = 0; p < 5; p++)
        {
            Assert.NotEmpty(Creatures(p));
            for (int s = 0; s < 4; s++)
            {
                // Each planet's enemyCount row holds one count per species, and the living
                // creatures match each one.
                Assert.Equal((int)PlanetData.enemyCount[p][s], Creatures(p, s).Count);
            }
        }

        float greeblets = PlanetData.enemyCount[0][0];
        Health dead = Creatures(0, 0)[0];
        // Killing one Greeblet lowers the home count by one within a tenth of a second, and the
        // HUD pest text follows.
        dead.DecreaseHealth(1000);
        play.Feed("0.1");
        Assert.Equal(greeblets - 1, PlanetData.enemyCount[0][0]);
        // Texts maps HUD text paths to their text. With one player, just one path ends in
        // PestGroup/PestValue.
        Assert.Equal(PlanetData.TotalEnemies(0) + " x", play.Texts.Single(t => t.Key.EndsWith("PestGroup/PestValue")).Value);
        // The body flips, then sinks before the creature goes.
        Transform body = dead.transform.Find("Model/Body");
        play.Feed("0.8");
        Assert.True(Vector3.Angle(body.up, dead.transform.up) > 150);
        play.Feed("0.8");
        Assert.True(body.localPosition.y < -0.5f);
        play.Feed("0.5");
        // By 2.2 seconds after the death, the creature has been destroyed.
        Assert.False(dead);

        // Grown to the ideal, as a long mating season would.
        PlanetData.maxGrowthRates[1] = 100;
        play.Feed("1");
        // At 100 a second, one second lifts every species to its ideal and no further, and the
        // spawned creatures match the new counts.
        Assert.Equal(PlanetData.populationIdeals[1], PlanetData.enemyCount[1]);
        Assert.Equal((int)PlanetData.TotalEnemies(1), Creatures(1).Count);
    }

    [Theory]
    [InlineData(0, 5f)]
    [InlineData(1, 5f)]
    [InlineData(2, 5f)]
    public void ACreatureNearALivingPlayerLeavesWanderClosesInAndHurtsIt(int species, float distance)
    {
        var play = Game();
        bool hurt = false;
        // hurt latches true on any drop of the shield and never goes back to false.
        PlayerData.SubscribeToChanges(0, PlayerData.Values.Shield, (now, old) => hurt |= now < old);
        GameObject creature = OnlyBeforePlayer(play, species, distance);
        Assert.Equal("Wander", State(creature));

        // The closest approach over the whole run is kept, since a creature may back off after
        // biting.
        float closest = distance;
        // Sixteen quarter-second steps, four seconds of play.
        for (int i = 0; i < 16; i++)
        {
            play.Feed("0.25");
            closest = Math.Min(closest, Vector3.Distance(creature.transform.position, PlayerData.Players[0].transform.position));
        }
        Assert.NotEqual("Wander", State(creature));
        Assert.True(closest < 3f);
        Assert.True(hurt);

        // Put on the planet's far side, out of sensing, it ends its attack and wanders again (the Rollie's
        // RolySM leaves Attack to EnemyInput and Combat).
        if (species == 1) return;
        Vector3 planet = PlanetData.planetObjects[0].transform.position;
        // Reflecting the player's position through the planet's centre puts the creature on the
        // opposite side.
        creature.transform.position = planet - (PlayerData.Players[0].transform.position - planet);
        play.Feed("3");
        Assert.Equal("Wander", State(creature));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void ACreatureKilledAsItWindsUpItsAttackBitesNoMore(int species)
    {
        var play = Game();
        bool hurt = false;
        PlayerData.SubscribeToChanges(0, PlayerData.Values.Shield, (now, old) => hurt |= now < old);
        GameObject creature = OnlyBeforePlayer(play, species, 5);
        // For the Rollie, species 1, winding up means EnemyInput.Shoot is set. For the others it
        // means the Attack or StandInPlace state.
        Func<bool> windingUp = () => species == 1 ? creature.GetComponent<EnemyInput>().Shoot : State(creature) == "Attack" || State(creature) == "StandInPlace";
        // At most 200 steps of 0.02 seconds, four seconds, to wait for the wind-up.
        for (int i = 0; i < 200 && !windingUp(); i++)
        {
            play.Feed("0.02");
        }
        Assert.True(windingUp());
        creature.GetComponent<Health>().SetHealthToValue(0);
        // Reset after the kill, so bites from the wait before it do not count.
        hurt = false;
        // Two seconds gives a wound-up attack time to land if the dead creature still carried it
        // out.
        play.Feed("2");
        Assert.False(hurt);
    }

    [Fact]
    public void KillingEveryCreatureClearsThePlanetAndTheLastPlanetWinsTheGame()
    {
        var play = Game();
        Assert.DoesNotContain(play.Texts.Keys, k => k.EndsWith("PlanetClearedText"));

        // The first Keypad1 clears only the home planet and shows its banner.
        play.Feed("0.1 Keypad1", "0.5");
        Assert.True(PlanetData.planetsCleared[0]);
        Assert.Equal("PLANET CLEARED!", play.Texts.Single(t => t.Key.EndsWith("PlanetClearedText")).Value);
        Assert.Contains(false, PlanetData.planetsCleared);

        // The second clears every planet left, and the game-won line goes to the log.
        play.Feed("0.1 Keypad1", "0.5");
        Assert.DoesNotContain(false, PlanetData.planetsCleared);
        Assert.Contains("EVERY PLANET IS CLEARED! GAME WON!", log);
        // After the win the scene stays for two more seconds, and by one second later it has
        // become EndGame.
        play.Feed("2");
        Assert.Equal("CameraTestScene", Engine.SceneName);
        play.Feed("1");
        Assert.Equal("EndGame", Engine.SceneName);
    }

    [Fact]
    public void YReachesTheRailCannonThatChargesWhileTheTriggerIsHeldAndWhoseBlastHurtsTheCreatureBesideTheOneItHits()
    {
        var play = Game();
        // The first Greeblet stands 12 units ahead. Raising the count once more spawns a second
        // one.
        Health first = OnlyBeforePlayer(play, 0, 12).GetComponent<Health>();
        PlanetData.enemyCount[0][0]++;
        // Three Y presses reach base weapon 3, the Rail Cannon. Half a second of held right
        // trigger charges it to between 30 and 70, and the slider shows the same value.
        play.Feed("0.1 pad1:Y", "0.1", "0.1 pad1:Y", "0.1", "0.1 pad1:Y", "0.5 pad1:RightTrigger=1");
        Transform hud = PlayerData.Players[0].GetComponent<PlayerHud>().HudObject;
        Assert.Equal("Rail Cannon", hud.Find("WeaponsGroup/PrimaryWeaponText").GetComponent<UnityEngine.UI.Text>().text);
        var charge = hud.Find("ChargeSlider").GetComponent<UnityEngine.UI.Slider>();
        Assert.InRange(charge.value, 30, 70);
        Assert.Equal(PlayerData.GetInfo(0, PlayerData.Values.Charge), charge.value);

        // Keeps the trigger held in 0.02-second steps, up to 1.2 seconds, until the charged shot
        // appears.
        for (int i = 0; i < 60 && !Object.FindObjectOfType<ProjectileV2>(); i++)
        {
            play.Feed("0.02 pad1:RightTrigger=1");
        }
        ProjectileV2 shot = Object.FindObjectOfType<ProjectileV2>();
        // The shot flies into the first creature, the second stands beside it.
        Health second = Creatures(0, 0).Single(h => h != first);
        Vector3 path = shot.GetComponent<Rigidbody>().velocity.normalized;
        // The first creature is set two units ahead along the shot's path and half a unit down.
        // The second stands 1.5 units to its side, across the path and off the line of flight.
        first.transform.position = shot.transform.position + path * 2 - first.transform.up * 0.5f;
        second.transform.position = first.transform.position + Vector3.Cross(path, first.transform.up).normalized * 1.5f;
        float[] health = { first.CurrentHealth, second.CurrentHealth };
        play.Feed("0.1");
        Assert.True(first.CurrentHealth < health[0]);
        // The second creature loses health even though it stood off the shot's line.
        Assert.True(second.CurrentHealth < health[1]);
    }

    [Fact]
    public void AnEventHitsAPlanetWhenItsTimeComesAndTheStageAdvancesWithTime()
    {
        var play = Game();
        var events = Object.FindObjectOfType<EventManager>();
        // Rates and counts are copied before the event so that its changes can be measured.
        List<float> rates = PlanetData.maxGrowthRates.ToList();
        List<List<float>> counts = PlanetData.enemyCount.Select(c => c.ToList()).ToList();

        // A zero timer makes an event fire within half a second, and exactly one PLANET line must
        // appear.
        events.TimeTillNextEvent = 0;
        play.Feed("0.5");
        string line = log.Single(l => l.Contains(" PLANET "));
        // The planet's index is the last word of the logged line.
        int planet = int.Parse(line.Split(' ').Last());
        bool mating = line.StartsWith("MATING SEASON"), infestation = line.StartsWith("INFESTATION");
        Assert.True(mating || infestation || line.StartsWith("METEORS INCOMING"));
        // Mating season adds 0.85 to that planet's maximum growth rate. The other events leave it
        // unchanged.
        Assert.Equal(rates[planet] + (mating ? 0.85f : 0), PlanetData.maxGrowthRates[planet], 0.001f);
        if (infestation)
        {
            // Infestation adds 7 Rollies and 3 Spidders, and the Rollies are spawned at once.
            Assert.Equal(counts[planet][1] + 7, PlanetData.enemyCount[planet][1]);
            Assert.Equal(counts[planet][3] + 3, PlanetData.enemyCount[planet][3]);
            Assert.Equal((int)PlanetData.enemyCount[planet][1], Creatures(planet, 1).Count);
        }

        // The stage stays at Start until its own timer runs out.
        Assert.Equal(EVENTSTAGE.Start, events.GetCurrentStage());
        events.TimeTillNextStage = 0;
        play.Feed("0.1");
        Assert.Equal(EVENTSTAGE.Early, events.GetCurrentStage());
    }

    [Fact]
    public void MeteorsFallOntoTheChosenPlanetWhichAloneIsTold()
    {
        var play = Game().Feed("0.1 Keypad1", "0.5");
        var told = new List<int>();
        for (int p = 0; p < 5; p++)
        {
            // Each loop pass gets its own copy of p, so each handler records its own planet, not
            // the loop variable's last value.
            int planet = p;
            PlanetData.PlanetEventsDelegates[p] += (e, on) => told.Add(planet);
        }
        // CallEvent is private and is invoked by reflection to start meteors now, without waiting
        // for the event timer.
        typeof(EventManager).GetMethod("CallEvent", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Object.FindObjectOfType<EventManager>(), new object[] { EVENTS.Meteors });
        int chosen = int.Parse(log.Single(l => l.StartsWith("METEORS INCOMING")).Split(' ').Last());
        // Only the chosen planet's delegate runs, and only once.
        Assert.Equal(new[] { chosen }, told);

        Vector3 centre = PlanetData.planetObjects[chosen].transform.position;
        MeteorLogic[] meteors = Object.FindObjectsOfType<MeteorLogic>();
        Assert.NotEmpty(meteors);
        // Meteors start 40 units from that planet's centre, to three decimals.
        Assert.All(meteors, m => Assert.Equal(40, Vector3.Distance(centre, m.transform.position), 3));
        // Played is cleared so that only sounds from the fall are counted.
        AudioSource.Played.Clear();
        play.Feed("1");
        // One second later, the meteors still present are within 30 units. The others have already
        // been destroyed.
        Assert.All(meteors.Where(m => m), m => Assert.True(Vector3.Distance(centre, m.transform.position) < 30));
        play.Feed("3");
        // A null comparison uses Unity's equality, which is true for destroyed objects.
        Assert.All(meteors, m => Assert.True(m == null));
        // At least one explosion sound per meteor.
        Assert.True(AudioSource.Played.Count(n => n == "MeteorExplosion") >= meteors.Length);
    }

    [Fact]
    public void KilledCreaturesDropLootThatAddsToThePlayerWhoTouchesIt()
    {
        var play = Game();
        int creatures = Creatures(0).Count;
        Func<float> loot = () => PlayerData.GetInfo(0, PlayerData.Values.Loot);
        // A creature on the planet's side, its up along x: its loot starts its offset of one up, above the ground.
        Transform planet = PlanetData.planetObjects[0].transform, side = Creatures(0)[0].transform;
        // The creature sits on the surface at the planet's +x side, half the x scale from the
        // centre.
        side.position = planet.position + Vector3.right * planet.localScale.x / 2;
        side.up = Vector3.right;
        side.GetComponent<Health>().DecreaseHealth(1000);
        // The drop appears at once, one unit along the creature's up from its position.
        Assert.True(Vector3.Distance(side.position + Vector3.right, Object.FindObjectOfType<LootObject>().transform.position) < 0.01f);
        play.Feed("0.1 Keypad1", "0.5");
        LootObject[] drops = Object.FindObjectsOfType<LootObject>();
        // Each drop is worth 10, so drops still lying plus loot collected come to ten per creature
        // that was present.
        Assert.Equal(10 * creatures, 10 * drops.Length + loot());

        Transform player = PlayerData.Players[0].transform;
        // A drop set one unit above the player is picked up within 0.2 seconds.
        drops[0].transform.position = player.position + player.up;
        play.Feed("0.2");
        Assert.True(loot() >= 10);
        Assert.Equal(10 * creatures, 10 * Object.FindObjectsOfType<LootObject>().Length + loot());
    }

    [Fact]
    public void EachPlayerStartsWithMoneyAndThePistolFromTheUpgradeManagerWhichOutlivesTheScene()
    {
        var play = Game();
        UpgradeManager upgrades = GameObject.Find("UpgradeManager").GetComponent<UpgradeManager>();
        // The scene's UpgradeManager is the one held in the static self.
        Assert.Same(upgrades, UpgradeManager.self);
        // Upgrade players are numbered 1 to 4, unlike PlayerData's zero-based indexes: player 0
        // gives -1 money in the upgrade test.
        for (int p = 1; p <= 4; p++)
        {
            Assert.Equal(100, upgrades.PlayerMoney(p));
            Assert.Equal(WEAPON_ARCHETYPE.Pistol, upgrades.GetWeapon(p, 0).Name);
        }
        // AdjustMoney returns the new balance, 100 - 60 = 40, and other players keep theirs.
        Assert.Equal(40, upgrades.AdjustMoney(2, -60));
        Assert.Equal(100, upgrades.PlayerMoney(1));

        // Home is cleared, then the rest, and 3.5 seconds later the scene is EndGame. The manager
        // is still alive then and keeps player 2's 40.
        play.Feed("0.1 Keypad1", "0.5", "0.1 Keypad1", "3.5");
        Assert.Equal("EndGame", Engine.SceneName);
        Assert.True(upgrades);
        Assert.Equal(40, upgrades.PlayerMoney(2));
    }

    [Fact]
    public void TheGameSceneLoadsTheBankPlaysItsMusicAndPostsCreatureSoundsOnTheGlobalEmitter()
    {
        // Both posting lists are cleared before the scene starts, so the music posted on load is
        // found.
        AkSoundEngine.PostedEvents.Clear();
        AkSoundEngine.PostedEventObjects.Clear();
        Game();
        GameObject emitter = GameObject.Find("GlobalEmitter");
        Assert.Same(emitter, GlobalEmitter.emitter);
        Assert.Contains("Main", AkBankManager.LoadedBanks);
        // The two lists run in parallel: the object at an event's last index is where its latest
        // posting went. An event never posted gives index -1, and the lookup throws.
        Func<string, GameObject> postedOn = e => AkSoundEngine.PostedEventObjects[AkSoundEngine.PostedEvents.LastIndexOf(e)];
        Assert.Same(emitter, postedOn("Play_LoopedGameMusic"));

        Health greeblet = Creatures(0, 0)[0];
        // One damage posts the hurt sound, and 1000 posts the death sound, each on the global
        // emitter.
        greeblet.DecreaseHealth(1);
        Assert.Same(emitter, postedOn("Play_GreebletDamage"));
        greeblet.DecreaseHealth(1000);
        Assert.Same(emitter, postedOn("Play_GreebletDeath"));

        // Volumes are given as fractions and reach the sound engine in percent: 1.5 is capped at
        // 100 and 0.25 becomes 25.
        AudioSettings.SetSFXVolume(1.5f);
        AudioSettings.SetMusicVolume(0.25f);
        Assert.Equal(100, AkSoundEngine.RTPCValues["SFX_Volume"]);
        Assert.Equal(25, AkSoundEngine.RTPCValues["Music_Volume"]);
    }

    // The rules the jobs rest on.

    [Fact]
    public void ASpidderNearAPlayerLungesSideways()
    {
        var play = Game();
        // Species 3, the Spidder, is placed six units ahead.
        GameObject spidder = OnlyBeforePlayer(play, 3, 6);
        // Up to 60 steps of 0.05 seconds, three seconds, to reach SideLunge.
        for (int i = 0; i < 60 && State(spidder) != "SideLunge"; i++)
        {
            play.Feed("0.05");
        }
        Assert.Equal("SideLunge", State(spidder));
        // The axes are read as the lunge starts, and later movement is measured against them.
        Vector3 right = spidder.transform.right, ahead = spidder.transform.forward;

        // The first second is skipped, then the next 0.8 seconds of movement is measured.
        play.Feed("1");
        Vector3 start = spidder.transform.position;
        play.Feed("0.8");
        Vector3 moved = spidder.transform.position - start;
        // More than half a unit sideways, and more sideways than forward.
        Assert.True(Math.Abs(Vector3.Dot(moved, right)) > 0.5f);
        Assert.True(Math.Abs(Vector3.Dot(moved, right)) > Math.Abs(Vector3.Dot(moved, ahead)));
    }

    [Fact]
    public void ACreatureWhosePlayerIsDeadKeepsWandering()
    {
        var play = Game();
        // Keypad3 kills the player before the creature is placed three units ahead.
        play.Feed("0.1 Keypad3");
        Assert.True(PlayerData.PlayerDead[0]);
        GameObject greeblet = OnlyBeforePlayer(play, 0, 3);
        play.Feed("2");
        // The creature is within reach, yet it stays in Wander because its player is dead.
        Assert.Equal("Wander", State(greeblet));
    }

    [Fact]
    public void OnlyTheLastCreatureToDieClearsThePlanetAndOnlyOnce()
    {
        var play = Game();
        int cleared = 0;
        // Counts clear notices for planet 1 only.
        PlanetData.SubscribeToPlanetCleared(1, () => cleared++);
        foreach (Health creature in Creatures(1))
        {
            // Checked before each kill, so no creature but the last may clear the planet.
            Assert.False(PlanetData.planetsCleared[1]);
            creature.DecreaseHealth(1000);
        }
        // The planet is cleared as soon as the last creature dies.
        Assert.True(PlanetData.planetsCleared[1]);
        play.Feed("0.5");
        // After half a second, the notice has fired exactly once.
        Assert.Equal(1, cleared);
        Assert.Equal(0, PlanetData.TotalEnemies(1));
        Assert.Empty(Creatures(1));
    }

    [Fact]
    public void PlanetsNearEnoughAreLinkedBothWaysAndEachTakesOneDifficultyTier()
    {
        new Play("CameraTestScene").Feed("0.1");
        var solar = Object.FindObjectOfType<SolarSystemManager>();
        // SolarSystem is private and is read by reflection.
        var system = (List<Planet>)typeof(SolarSystemManager).GetField("SolarSystem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(solar);
        List<Vector2> positions = solar.GetPlanets(false);
        Assert.Equal(Vector2.zero, positions[0]);
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                // Planets are linked when within 1.25 × distanceBetweenPlanets, never to
                // themselves. Every ordered pair is checked, so each link must hold both ways.
                bool near = i != j && Vector2.Distance(positions[i], positions[j]) <= solar.distanceBetweenPlanets * 1.25f;
                Assert.Equal(near, system[i].adjacentPlanets.Contains(j));
            }

            int p = i;
            // Some single difficulty tier must give this planet all of its starting counts,
            // ideals, size offsets and growth rate at once.
            Assert.Contains(Enumerable.Range(0, solar.DifficultyWeights.Length), t =>
                PlanetData.enemyCount[p].SequenceEqual(new float[] { solar.GreebletStartingPop[t], solar.RollieStartingPop[t], solar.WurmStartingPop[t], solar.SpidderStartingPop[t] })
                && PlanetData.populationIdeals[p].SequenceEqual(new float[] { solar.GreebletPopIdeal[t], solar.RolliePopIdeal[t], solar.WurmPopIdeal[t], solar.SpidderPopIdeal[t] })
                && PlanetData.enemySizeOffsets[p].SequenceEqual(new[] { solar.GreebletSizeOffset[t], solar.RollieSizeOffset[t], solar.WurmSizeOffset[t], solar.SpidderSizeOffset[t] })
                && PlanetData.maxGrowthRates[p] == solar.MaxPopGrowthPerSecond[t]);
        }
    }

    [Fact]
    public void EachPickCallsOneEventOfItsStageOnAnUnclearedPlanetAndStagesStayInRange()
    {
        // From an empty world, PlanetData is filled by hand with two planets, the first already
        // cleared.
        Engine.Reset();
        PlanetData.planetObjects = new List<GameObject> { new GameObject("Cleared", typeof(PopulatePlanet)), new GameObject("Open", typeof(PopulatePlanet)) };
        PlanetData.planetsCleared = new List<bool> { true, false };
        PlanetData.enemyCount = new List<List<float>> { new List<float> { 0, 0, 0, 0 }, new List<float> { 0, 0, 0, 0 } };
        PlanetData.maxGrowthRates = new List<float> { 0, 0 };
        PlanetData.PlanetEventsDelegates = new List<EventDelegate> { (e, on) => { }, (e, on) => { } };
        var events = new GameObject("Events").AddComponent<EventManager>();
        events.MeteorsEvent = new GameObject("MeteorsEvent");
        Engine.Step();

        // Stages 0 and 4 each get 200 picks.
        foreach (int stage in new[] { 0, 4 })
        {
            events.ChangeStage(stage);
            log.Clear();
            for (int i = 0; i < 200; i++)
            {
                // A negative timer makes the next step pick an event, so each step logs one line.
                events.TimeTillNextEvent = -1;
                Engine.Step();
            }
            Assert.Equal(200, log.Count);
            // Every pick lands on planet 1, the only uncleared planet.
            Assert.All(log, l => Assert.EndsWith(" PLANET 1", l));
            Assert.Contains(log, l => l.StartsWith("METEORS"));
            Assert.Contains(log, l => l.StartsWith("INFESTATION"));
            // Mating season comes only in stage 0 and human hunting only in stage 4, while meteors
            // and infestation appear in both.
            Assert.Equal(stage == 0, log.Any(l => l.StartsWith("MATING SEASON")));
            Assert.Equal(stage == 4, log.Any(l => l.StartsWith("HUMAN HUNTING")));
        }

        // Out-of-range stages 7 and -1 are ignored, so the stage stays at 4, MidLate.
        events.ChangeStage(7);
        events.ChangeStage(-1);
        Assert.Equal(EVENTSTAGE.MidLate, events.GetCurrentStage());
        // From stage 6, the timer running out moves to Doom. Its next-stage time becomes infinite,
        // so the stage advances no further.
        events.ChangeStage(6);
        events.TimeTillNextStage = -1;
        Engine.Step();
        Assert.Equal(EVENTSTAGE.Doom, events.GetCurrentStage());
        Assert.Equal(float.PositiveInfinity, events.TimeTillNextStage);
    }

    [Fact]
    public void UpgradesNeedTheirPrerequisiteMoneyAndRoomAndSellAtTheSellRate()
    {
        Engine.Reset();
        var upgrades = new GameObject("UpgradeManager").AddComponent<UpgradeManager>();
        upgrades.StartingMoney = 100;
        upgrades.SellRate = 0.5f;
        upgrades.StartingWeapon = new GameObject("Pistol", typeof(WeaponInfo));
        Engine.Step();
        // The upgrade table, as the game would fill it: a flashlight (40) and the photon projector (75) that needs it.
        var table = (System.Collections.IDictionary)typeof(UpgradeManager).GetField("upgradesList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(upgrades);
        // UpgradeData is a private nested type, built by Activator from the same arguments each
        // table row shows.
        Type data = typeof(UpgradeManager).GetNestedType("UpgradeData", BindingFlags.NonPublic);
        table[UPGRADES.Flashlight] = Activator.CreateInstance(data, 40, UPGRADES.Nothing, 1, false);
        table[UPGRADES.PhotonProjector] = Activator.CreateInstance(data, 75, UPGRADES.Flashlight, 1, false);

        // Without the flashlight, the projector is refused for its missing prerequisite.
        Assert.Equal(UPGRADE_RESULTS.DoNotHavePrereq, upgrades.PurchaseUpgrade(1, UPGRADES.PhotonProjector));
        Assert.Equal(UPGRADE_RESULTS.Purchased, upgrades.PurchaseUpgrade(1, UPGRADES.Flashlight));
        // 100 - 40 = 60, and only player 1 owns the flashlight.
        Assert.Equal(60, upgrades.PlayerMoney(1));
        Assert.True(upgrades.HasUpgrade(1, UPGRADES.Flashlight));
        Assert.False(upgrades.HasUpgrade(2, UPGRADES.Flashlight));
        // A second flashlight is refused as at its limit. The remaining 60 is short of the
        // projector's 75.
        Assert.Equal(UPGRADE_RESULTS.AtLimit, upgrades.PurchaseUpgrade(1, UPGRADES.Flashlight));
        Assert.Equal(UPGRADE_RESULTS.NotEnoughMoney, upgrades.PurchaseUpgrade(1, UPGRADES.PhotonProjector));

        // Selling returns half the price: 60 + 0.5 × 40 = 80. A second sale fails because the
        // flashlight is no longer owned.
        Assert.True(upgrades.SellUpgrade(1, UPGRADES.Flashlight));
        Assert.Equal(80, upgrades.PlayerMoney(1));
        Assert.False(upgrades.SellUpgrade(1, UPGRADES.Flashlight));
        // Money stops at zero: 80 - 500 ends at 0.
        Assert.Equal(0, upgrades.AdjustMoney(1, -500));

        // Player numbers 5 and 0 fall outside 1 to 4: purchase gives Error, money reads -1 and the
        // sale fails.
        Assert.Equal(UPGRADE_RESULTS.Error, upgrades.PurchaseUpgrade(5, UPGRADES.Flashlight));
        Assert.Equal(-1, upgrades.PlayerMoney(0));
        Assert.False(upgrades.SellUpgrade(0, UPGRADES.Flashlight));
    }

    [Fact]
    public void PlayerDataTellsNewThenOldAndEndsTheGameLostOnlyWhenEveryPlayerIsDead()
    {
        Engine.Reset();
        var told = new List<string>();
        // Handlers get the new value first, then the old one.
        PlayerData.SubscribeToChanges(1, PlayerData.Values.Loot, (now, old) => told.Add(now + "<-" + old));
        PlayerData.IncreaseInfo(1, PlayerData.Values.Loot, 30);
        PlayerData.IncreaseInfo(1, PlayerData.Values.Loot, -10);
        // 0 to 30, then 30 + (-10) = 20.
        Assert.Equal(new[] { "30<-0", "20<-30" }, told);

        bool? won = null;
        PlanetData.SubscribeToGameEnd(w => won = w);
        PlayerData.Players[0] = new GameObject("P1").AddComponent<Player>();
        PlayerData.Players[1] = new GameObject("P2").AddComponent<Player>();
        Assert.Equal(2, PlayerData.PlayerCount);
        // The first death leaves won unset. The second leaves every player dead and ends the game
        // with won false.
        PlayerData.PlayerDied(0, true);
        Assert.Null(won);
        PlayerData.PlayerDied(1, true);
        Assert.False(won);

        // Giving SetInfo a colour for SecondaryColor is refused: PlayerColors[0] stays white and
        // an error line is logged.
        PlayerData.SetInfo(0, PlayerData.ColorValues.SecondaryColor, Color.red);
        Assert.Equal(Color.white, PlayerData.PlayerColors[0]);
        Assert.Contains("Error: Invalid info object supplied", log);
    }

    [Fact]
    public void RandomizeStatsScalesEachStatItsArchetypeVariesAndPricesShrinkingLikeGrowing()
    {
        Engine.Reset();
        WeaponInfo shotgun = new GameObject("ShotGun").AddComponent<WeaponInfo>();
        shotgun.Name = WEAPON_ARCHETYPE.ShotGun;
        shotgun.Damage = 10;
        shotgun.FireRate = 1;
        shotgun.Inaccuracy = 0.1f;
        shotgun.QtyPerShot = 6;
        shotgun.ChargeRequirement = 2;
        // Each multiplier range has equal ends, so the random factor is fixed and results are
        // exact: damage 10 × 0.8 = 8, fire rate 1 × 1.25, inaccuracy 0.1 × 0.5 = 0.05.
        shotgun.DamageMultiplier = new Vector2(0.8f, 0.8f);
        shotgun.FireRateMultiplier = new Vector2(1.25f, 1.25f);
        shotgun.HeatRateMultiplier = Vector2.one;
        shotgun.InaccuracyMultiplier = new Vector2(0.5f, 0.5f);
        shotgun.ChargeRequirementMultiplier = new Vector2(2, 2);
        // Both shot-count bounds at -2 fix the change at exactly -2, so 6 shots become 4.
        shotgun.QtyPerShotMaxSubtract = shotgun.QtyPerShotMaxAdd = -2;
        shotgun.DamageValue = shotgun.QtyPerShotValue = 2;
        shotgun.FireRateValue = shotgun.InaccuracyValue = 1;
        shotgun.Value = 10;

        // Instantiate copies the configured shotgun, so the rail cannon keeps its settings except
        // those changed next.
        WeaponInfo rail = Object.Instantiate(shotgun);
        rail.Name = WEAPON_ARCHETYPE.RailCannon;
        rail.BlastDamage = 10;
        rail.BlastRadius = 4;
        rail.DamageMultiplier = new Vector2(1.25f, 1.25f);
        rail.BlastRadiusMultiplier = new Vector2(0.5f, 0.5f);
        rail.ChargeRequirementValue = rail.BlastRadiusValue = 1;
        WeaponInfo rocket = Object.Instantiate(rail);
        rocket.Name = WEAPON_ARCHETYPE.RocketLauncher;
        rocket.DamageMultiplier = shotgun.DamageMultiplier;

        shotgun.RandomizeStats();
        Assert.Equal(8, shotgun.Damage, 3);
        Assert.Equal(1.25f, shotgun.FireRate, 3);
        Assert.Equal(0.05f, shotgun.Inaccuracy, 3);
        Assert.Equal(4, shotgun.QtyPerShot);
        // The shotgun's charge requirement stays 2 despite its ×2 multiplier.
        Assert.Equal(2, shotgun.ChargeRequirement);
        // 10 - 0.25*2 (damage) + 0.25*1 (fire rate) - 1*1 (accuracy) - 0.5*2 (6 to 4 shots)
        Assert.Equal(7.75f, shotgun.Value, 3);

        rail.RandomizeStats();
        // The rail cannon leaves inaccuracy and shot count as they were.
        Assert.Equal(0.1f, rail.Inaccuracy, 3);
        Assert.Equal(6, rail.QtyPerShot);
        // Rail cannon: charge 2 × 2 = 4, blast damage 10 × 1.25 = 12.5 following the damage
        // multiplier, radius 4 × 0.5 = 2.
        Assert.Equal(4, rail.ChargeRequirement, 3);
        Assert.Equal(12.5f, rail.BlastDamage, 3);
        Assert.Equal(2, rail.BlastRadius, 3);
        // 10 + 0.25*2 (damage) + 0.25*1 (fire rate) + 1*1 (charge) - 1*1 (radius)
        Assert.Equal(10.75f, rail.Value, 3);

        // A blast shrinks with its damage.
        rocket.RandomizeStats();
        Assert.Equal(8, rocket.Damage, 3);
        // With the shotgun's 0.8, both damage and blast damage go from 10 to 8.
        Assert.Equal(8, rocket.BlastDamage, 3);
    }

    [Fact]
    public void TheShieldTakesDamageFirstAndOnlyWhatPassesItIsScaledAndShown()
    {
        Engine.Reset();
        Scenes.Register();
        GameObject dummy = new GameObject("Dummy", typeof(AkGameObj));
        Scenes.Add<RespectPlanet>(dummy, "Planet", new GameObject("Planet"));
        // Health 100 behind a shield of 30, with a scaler value of 2 on the damage that gets past
        // the shield.
        Health health = Scenes.Add<Health>(dummy, "MaximumHealth", 100f, "MaximumShield", 30f, "ShieldRechargeDelay", 0.5f, "ShieldRechargeRate", 10f,
            "DamageScalerValue", 2f, "ScalerType", Health.DamageScalerType.MULTIPLIER, "EnemyType", ENEMY.Greeblet);
        Engine.Step();
        // Collects the text of every UI Text. In this bare scene, those are the damage numbers.
        Func<string[]> numbers = () => Object.FindObjectsOfType<UnityEngine.UI.Text>().Select(t => t.text).ToArray();

        // 10 falls wholly on the shield, 30 to 20, and no number is shown.
        health.DecreaseHealth(10);
        Assert.Equal(100, health.CurrentHealth);
        Assert.Empty(numbers());
        // Of 40, the shield's remaining 20 absorbs 20. The other 20 doubled is 40 off health, 100
        // to 60, and that 40 is the only number shown.
        health.DecreaseHealth(40);
        Assert.Equal(60, health.CurrentHealth);
        Assert.Equal(new[] { "40" }, numbers());

        health.ScalerType = Health.DamageScalerType.LINEAR;
        // Linear scaling adds the value instead: 10 + 2 = 12, so health goes from 60 to 48.
        health.DecreaseHealth(10);
        Assert.Equal(48, health.CurrentHealth);
        // God mode stops damage, and health stays at 48.
        health.GodMode = true;
        health.DecreaseHealth(10);
        Assert.Equal(48, health.CurrentHealth);

        // After the delay the shield refills with one recharge sound, not one a frame.
        AkSoundEngine.PostedEvents.Clear();
        for (int i = 0; i < 60; i++)
        {
            Engine.Step();
        }
        Assert.Equal(1, AkSoundEngine.PostedEvents.Count(e => e == "Play_FreqSweepSqr"));
    }
}
