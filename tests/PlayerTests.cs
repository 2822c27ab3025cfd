/*
 * Drives the game scene through Play as a player would, feeding lines of time and held key or pad
 * input, then checks live scene objects, the static PlayerData and PlanetData tables and HUD
 * texts. Most tests start from Game, which waits out the intro, removes the decorations, uses pad
 * 1's cheat to clear the home planet and waits for full shields. The helpers P, Hud, HudText and
 * Info read one player's state by zero-based index. Each test runs with Engine.ThrowOnError on,
 * and the assembly attribute in Play.cs stops tests running in parallel over the shared static
 * tables.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The players' side of the game scene: start, move, shoot, damage and revive, jump, HUD, cheats, tutorial, pause.</summary>
public class PlayerTests : IDisposable
{
    public PlayerTests()
    {
        // xUnit makes a new instance for every test, so each test starts with the flag set.
        Engine.ThrowOnError = true;
    }

    public void Dispose()
    {
        // Dispose runs after every test, so the flag is off again between tests.
        Engine.ThrowOnError = false;
    }

    /// <summary>The game after its intro delay, with the players in, no rocks or trees in their way, and the home planet cleared
    /// by pad 1's cheat; it waits until every shield bitten before the cheat is full again.</summary>
    static Play Game(int players = 1)
    {
        // Players are still absent 1.5 seconds in and present by 2.1, as the first test checks, so
        // this first line brings them in.
        var play = new Play("CameraTestScene", players).Feed("2.1");
        // With every EnvironmentObject destroyed, no rock or tree blocks the walks, shots and
        // placements the tests make.
        Array.ForEach(Object.FindObjectsOfType<EnvironmentObject>(), decoration => Object.Destroy(decoration.gameObject));
        // Holding pad 1's left trigger with DPadLeft is the cheat that clears the home planet, and
        // the next one-second line lets it take effect.
        play.Feed("0.1 pad1:LeftTrigger=1 pad1:DPadLeft", "1");
        // Polls in half-second steps, at most ten of them (five seconds), until each player's
        // shield reads 100 or more. If a shield never fills, Game still returns after the tenth
        // step.
        for (int i = 0; i < 10 && Enumerable.Range(0, players).Any(p => Info(p, PlayerData.Values.Shield) < 100); i++)
        {
            play.Feed("0.5");
        }
        return play;
    }

    static Player P(int index)
    {
        // Indexes here start at 0, while pads in fed lines start at pad1: P(1) is driven by pad2.
        return PlayerData.Players[index];
    }

    static Transform Hud(int index)
    {
        return P(index).GetComponent<PlayerHud>().HudObject;
    }

    static string HudText(int index, string path)
    {
        // path is a Transform.Find path below the HUD root. If no child or Text is found there,
        // Find or GetComponent gives null and reading .text throws.
        return Hud(index).Find(path).GetComponent<Text>().text;
    }

    static float Info(int index, PlayerData.Values value)
    {
        return PlayerData.GetInfo(index, value);
    }

    [Fact]
    public void AfterTheIntroEachPlayerHasACameraInSplitScreenAndAHud()
    {
        // Both a count of 5 and a count that is not a number make Main return 2 instead of
        // starting the scene.
        Assert.Equal(2, Program.Main(new[] { "CameraTestScene", "5" }));
        Assert.Equal(2, Program.Main(new[] { "CameraTestScene", "two" }));
        // After 1.5 seconds the intro still runs and no Player exists. The following 0.6 seconds
        // brings all three in.
        var play = new Play("CameraTestScene", 3).Feed("1.5");
        Assert.Empty(Object.FindObjectsOfType<Player>());
        play.Feed("0.6");
        Assert.Equal(3, PlayerData.PlayerCount);
        Assert.Null(GameObject.Find("IntroCamera"));
        // The first rect spans x 0.25 to 0.75 over the top half. The other two start at -0.5, so
        // only one quarter of each lies on screen, in the bottom-left and bottom-right corners.
        Rect[] rects = { new Rect(0.25f, 0.5f, 0.5f, 1), new Rect(-0.5f, -0.5f, 1, 1), new Rect(0.5f, -0.5f, 1, 1) };
        // Each HUD's anchorMin puts it in its camera's area: (0.25, 0.5) for the top player, (0,
        // 0) and (0.5, 0) for the two bottom quarters.
        Vector2[] anchors = { new Vector2(0.25f, 0.5f), new Vector2(0, 0), new Vector2(0.5f, 0) };
        for (int i = 0; i < 3; i++)
        {
            // Every player starts bound to planet 0, the home planet.
            Assert.Same(PlanetData.planetObjects[0], P(i).GetComponent<RespectPlanet>().Planet);
            CameraManager camera = P(i).GetComponent<CameraTarget>().CameraManager;
            Assert.Same(P(i).transform, camera.Targets[0]);
            Assert.Equal(rects[i], camera.Camera.GetComponent<Camera>().rect);
            var hud = (RectTransform)Hud(i);
            Assert.Equal("Canvas", hud.parent.name);
            Assert.Equal(anchors[i], hud.anchorMin);
            Assert.Equal(i, hud.GetComponent<HUDController>().PlayerIndex);
            // The pest slider's maximum is the home planet's total creature count, cut to an int.
            Assert.Equal((int)PlanetData.TotalEnemies(0), hud.Find("PestGroup/PestsSlider").GetComponent<Slider>().maxValue);
        }
    }

    [Fact]
    public void KeysAndStickWalkJumpTurnAndZoomWhileGravityHoldsThePlayerDown()
    {
        var play = Game();
        RespectPlanet body = P(0).GetComponent<RespectPlanet>();
        CameraManager camera = P(0).GetComponent<CameraTarget>().CameraManager;
        Vector3 start = P(0).transform.position;
        // One second of keyboard W and then one second of the pad's stick must carry the player
        // more than five units between them.
        play.Feed("1 W", "1 pad1:LeftY=1");
        Assert.True(Vector3.Distance(start, P(0).transform.position) > 5, "walked " + Vector3.Distance(start, P(0).transform.position) + " from " + start);
        // A height between -0.2 and 0.3 means gravity kept the player on the ground while walking.
        Assert.InRange(body.Height, -0.2f, 0.3f);
        // Space lifts the player above height 1 within 0.3 seconds, and after 1.5 more seconds the
        // player is back in the ground band.
        play.Feed("0.3 Space");
        Assert.True(body.Height > 1);
        play.Feed("1.5");
        Assert.InRange(body.Height, -0.2f, 0.3f);
        float angle = camera.HorizontalLookAngle;
        // RightArrow turns the horizontal look angle, and C sets the camera distance, which then
        // reads exactly 18.
        play.Feed("0.5 RightArrow", "0.1 C");
        Assert.NotEqual(angle, camera.HorizontalLookAngle);
        Assert.Equal(18f, camera.CameraDistance);
    }

    [Fact]
    public void ShootingFiresArcingShotsThatHeatTheGunAndYCyclesTheBaseWeapons()
    {
        // Holding F for 0.02 seconds is enough to fire one shot.
        var play = Game().Feed("0.02 F");
        WeaponV2 gun = P(0).GetComponentInChildren<WeaponV2>();
        ProjectileV2 shot = Object.FindObjectOfType<ProjectileV2>();
        // The shot carries the current weapon's damage. Firing adds heat but no charge.
        Assert.Equal(gun.CurrentWeapon.Damage, shot.Damage);
        Assert.True(shot.GravityFactor > 0);
        Assert.True(Info(0, PlayerData.Values.Heat) > 0);
        Assert.Equal(0f, Info(0, PlayerData.Values.Charge));
        // The planet pulls the shot by GravityFactor of speed a second, whatever the frame rate.
        Vector3 launch = shot.GetComponent<Rigidbody>().velocity;
        play.Feed("0.1");
        // The allowed error is 0.005 × GravityFactor, which is five percent of the expected change
        // of 0.1 × GravityFactor.
        Assert.Equal(shot.GravityFactor * 0.1f, (shot.GetComponent<Rigidbody>().velocity - launch).magnitude, shot.GravityFactor * 0.005f);

        // A steep arch or a still shot lifts the gun by its most, 0.375 of a right angle, and never hangs the game.
        FieldInfo aim = typeof(WeaponV2).GetField("LastWorldPoint", BindingFlags.NonPublic | BindingFlags.Instance);
        Transform player = P(0).transform;
        // lift is the aimed point's angle from the player's up minus the gun parent's forward
        // angle from up, so it measures how far the aim rose above the gun's own direction.
        // LastWorldPoint is private and read by reflection.
        Func<float> lift = () => Vector3.Angle((Vector3)aim.GetValue(gun) - player.position, player.up) - Vector3.Angle(gun.transform.parent.forward, player.up);
        // An arch rate of 1000 drives the lift to its limit. 0.375 × 90° gives the 33.75°
        // expected, within half a degree.
        gun.CurrentWeapon.ArchRate = 1000;
        play.Feed("0.02");
        Assert.Equal(33.75f, lift(), 0.5f);
        gun.CurrentWeapon.ProjectileSpeed = 0;
        // The feed runs on a background thread joined with a 30-second limit, so a feed that never
        // returns fails the assertion instead of stalling the run. IsBackground lets the process
        // exit even then.
        var aiming = new Thread(() => play.Feed("0.02")) { IsBackground = true };
        aiming.Start();
        Assert.True(aiming.Join(TimeSpan.FromSeconds(30)));
        Assert.Equal(33.75f, lift(), 0.5f);
        gun.CurrentWeapon.ArchRate = 0;
        gun.CurrentWeapon.ProjectileSpeed = 40;

        // Each Y press moves one place through the base weapons, so two presses from index 0 land
        // on index 2. The HUD test's single press lands on 1.
        play.Feed("0.1 pad1:Y", "0.1", "0.1 pad1:Y");
        Assert.Same(UpgradeManager.self.BaseWeapons[2], gun.CurrentWeapon);
    }

    [Fact]
    public void AShotThatTouchesTwoPlayersInOneStepHitsOnlyOneAndCostsItsOwnerOnce()
    {
        var play = Game(3).Feed("0.02 F");
        // Giving the owner 100 loot makes its cost visible: one hit brings it to 90.
        PlayerData.SetInfo(0, PlayerData.Values.Loot, 100);
        ProjectileV2 shot = Object.FindObjectOfType<ProjectileV2>();
        Vector3 path = shot.GetComponent<Rigidbody>().velocity.normalized;
        // Both other players stand at one spot 1.5 units along the shot's path and one unit below
        // player 0's up, so a single step can touch both of them.
        P(1).transform.position = P(2).transform.position = shot.transform.position + path * 1.5f - P(0).transform.up;
        play.Feed("0.1");
        // A destroyed Unity object compares as false, so this shows the shot is gone after its one
        // hit.
        Assert.False(shot);
        Assert.Equal(90f, PlayerData.Loot[0]);
        // Sorting makes the check hold whichever of the two was struck: one drops to 90 and the
        // other keeps 100.
        Assert.Equal(new[] { 90f, 100f }, new[] { Info(1, PlayerData.Values.Shield), Info(2, PlayerData.Values.Shield) }.OrderBy(s => s));
    }

    [Fact]
    public void OlderProjectileStunsAndHurtsWhatItTouchesThenGoes()
    {
        var play = Game(2);
        Transform target = P(1).transform;
        // Builds the older Projectile by hand: a trigger sphere held at a fixed height by
        // RespectPlanet, with Unity's gravity off.
        GameObject shot = Scenes.Obj("Projectile", null, typeof(SphereCollider), typeof(RespectPlanet), typeof(Projectile));
        shot.GetComponent<SphereCollider>().isTrigger = true;
        Scenes.Add<RespectPlanet>(shot, "GravityType", RespectPlanet.GravityMode.StaticHeight);
        Scenes.Add<Rigidbody>(shot, "useGravity", false);
        // The shot starts one unit above and 1.2 units behind player 1. At a launch speed of 20 it
        // can cover two units in the 0.1 seconds fed.
        shot.transform.position = target.position + target.up - target.forward * 1.2f;
        Scenes.Add<Projectile>(shot, "LaunchSpeed", 20f, "StunTime", 1f).SetUp(P(0).gameObject, target.forward);
        play.Feed("0.1");
        Assert.False(shot);
        // The hit takes ten shield points, and the one-second StunTime still holds right after it.
        Assert.Equal(90f, Info(1, PlayerData.Values.Shield));
        Assert.True(P(1).GetComponent<Movement>().Stunned);
    }

    [Fact]
    public void ShieldThenHealthTakeTheHitTheDeadFallAndATeammateRevivesForLoot()
    {
        var play = Game(2);
        // The second player stands two units to the first player's right, close enough for the
        // revive below.
        P(1).transform.position = P(0).transform.position + P(0).transform.right * 2;
        // Dropped coins are removed so that picking them up cannot change the loot totals checked
        // below.
        foreach (LootObject coin in Object.FindObjectsOfType<LootObject>())
        {
            Object.Destroy(coin.gameObject);
        }
        // 137 loot for the revived player: after paying the 25 reward it holds 112.
        PlayerData.SetInfo(1, PlayerData.Values.Loot, 137);
        bool lost = false;
        // lost turns true only if the game ends with won false.
        PlanetData.SubscribeToGameEnd(won => lost = !won);
        // Pad 2's left trigger with Back kills that player, and half a second lets the death play
        // out.
        play.Feed("0.1 pad2:LeftTrigger=1 pad2:Back", "0.5");
        Assert.True(PlayerData.PlayerDead[1]);
        Assert.Equal(0f, Info(1, PlayerData.Values.Shield));
        Assert.Equal("9899", GameObject.Find("DamageNumber(Clone)").GetComponentInChildren<Text>().text);
        Assert.Equal("DEAD", HudText(1, "JumpGroup/JumpText"));
        Assert.Equal("0", HudText(1, "HealthShieldGroup/HealthValue"));
        // The prompt shows the 25 that moves from the revived player's loot to the reviver.
        Assert.Equal("Press X to Revive\n+ 25¢", GameObject.Find("ReviveIndicator(Clone)").GetComponentInChildren<Text>().text);
        // The reviver's loot is read now, so the check below counts only the reward.
        float loot = PlayerData.Loot[0];
        // X on pad 1 starts the revive. 1.2 seconds lets it finish and the model stand upright
        // again.
        play.Feed("0.1 pad1:X", "1.2");
        Assert.False(PlayerData.PlayerDead[1]);
        Assert.Equal(100f, Info(1, PlayerData.Values.Health));
        Assert.True(Vector3.Angle(P(1).transform.Find("Model").up, P(1).transform.up) < 1);
        Assert.Equal(new[] { loot + 25, 112f }, PlayerData.Loot.Take(2));
        Assert.False(lost);
        // With the game still going, Keypad3 kills the one living player, as in the cheats test.
        // Every player is then dead, so the game ends lost.
        play.Feed("0.1 Keypad3");
        Assert.True(lost);
    }

    [Fact]
    public void WithAFullShieldBOpensTheJumpMenuAndAJumpsToTheChosenPlanet()
    {
        var play = Game();
        // Transform.Find reaches the menu even while it is inactive, so it can be taken before it
        // opens.
        GameObject menu = Hud(0).Find("JumpMenu").gameObject;
        play.Feed("0.1 pad1:B", "0.6");
        Assert.True(menu.activeSelf);
        // The planet buttons fade over frames: the left one dims, then lights again when chosen back, and all fade on the jump.
        CanvasGroup home = menu.transform.Find("PlanetButtons/PlanetButton0").GetComponent<CanvasGroup>();
        // The bands are wide because alpha is read in the middle of a fade: 0.6 to 0.95 after
        // moving off, 0.55 to 0.9 after coming back.
        play.Feed("0.1 pad1:DPadRight");
        Assert.InRange(home.alpha, 0.6f, 0.95f);
        play.Feed("0.5", "0.1 pad1:DPadLeft");
        Assert.InRange(home.alpha, 0.55f, 0.9f);
        // Right, a pause and then A choose the second planet and start the jump. Soon after, the
        // button group is mostly faded.
        play.Feed("0.1 pad1:DPadRight", "0.1", "0.1 pad1:A");
        Assert.InRange(menu.transform.Find("PlanetButtons").GetComponent<CanvasGroup>().alpha, 0.05f, 0.45f);
        // 2.5 seconds covers the jump. The menu is shut, and RespectPlanet, PlayerData and
        // PlanetData all put the player on planet 1, near its surface.
        play.Feed("2.5");
        Assert.False(menu.activeSelf);
        Assert.Same(PlanetData.planetObjects[1], P(0).GetComponent<RespectPlanet>().Planet);
        Assert.InRange(P(0).GetComponent<RespectPlanet>().Height, -0.3f, 1.5f);
        Assert.Equal(1, PlayerData.GetPlanet(0));
        Assert.True(PlanetData.PlayersOnPlanet[1][0]);
        // The HUD's pest count now follows the new planet.
        Assert.Equal((int)PlanetData.TotalEnemies(1) + " x", HudText(0, "PestGroup/PestValue"));
    }

    [Fact]
    public void HudShowsTheHeatJustSetTheWeaponAndThePests()
    {
        var play = Game();
        // The pest text is the planet's total cut to an int, followed by " x".
        Assert.Equal((int)PlanetData.TotalEnemies(0) + " x", HudText(0, "PestGroup/PestValue"));
        Assert.Equal("PISTOL", HudText(0, "WeaponsGroup/PrimaryWeaponText"));
        play.Feed("0.1 F");
        float heat = Info(0, PlayerData.Values.Heat);
        Assert.True(heat > 0);
        // The heat text shows the integer part, while the slider holds the exact heat.
        Assert.Equal(((int)heat).ToString(), HudText(0, "HeatGroup/HeatValue"));
        Assert.Equal(heat, Hud(0).Find("HeatGroup/HeatSlider").GetComponent<Slider>().value);
        play.Feed("0.1 pad1:Y");
        Assert.Equal(UpgradeManager.self.BaseWeapons[1].Name.ToString(), HudText(0, "WeaponsGroup/PrimaryWeaponText"));
    }

    [Fact]
    public void KeypadCheatsGiveGodModeLootClearPlanetsKillReviveAndRandomInput()
    {
        // Game is not used here, so the cheats run on an uncleared home planet. Keypad0 turns god
        // mode on, and its label takes the weapon text's place.
        var play = new Play("CameraTestScene").Feed("2.1", "0.1 Keypad0");
        Health health = P(0).GetComponent<Health>();
        Assert.True(health.GodMode);
        Assert.Equal("God mode", HudText(0, "WeaponsGroup/PrimaryWeaponText"));
        // Under god mode, Keypad3 does not kill. The plus and minus presses end at 100¢ loot.
        play.Feed("0.1 Keypad3", "0.1 KeypadPlus", "0.1", "0.1 KeypadPlus", "0.1 KeypadMinus");
        Assert.False(health.IsDead);
        Assert.Equal("100¢", HudText(0, "LootGroup/LootValue"));
        // The first Keypad1 clears only the home planet and leaves others uncleared.
        play.Feed("0.1 Keypad1");
        Assert.True(PlanetData.planetsCleared[0]);
        Assert.Contains(false, PlanetData.planetsCleared);
        // A second Keypad0 turns god mode off and brings back the weapon name, so Keypad3 now
        // kills.
        play.Feed("0.1 Keypad0", "0.1 Keypad3");
        Assert.Equal("Pistol", HudText(0, "WeaponsGroup/PrimaryWeaponText"));
        Assert.True(health.IsDead);
        // Pad 1's left trigger with DPadUp revives the dead player at full health within 1.3
        // seconds.
        play.Feed("0.1 pad1:LeftTrigger=1 pad1:DPadUp", "1.3");
        Assert.False(health.IsDead);
        Assert.Equal(100f, Info(0, PlayerData.Values.Health));
        // KeypadEnter feeds random input, so PlayerInput's Movement is no longer zero.
        play.Feed("0.1 KeypadEnter");
        Assert.NotEqual(Vector3.zero, P(0).GetComponent<PlayerInput>().Movement);
        // The second Keypad1 clears every planet still left.
        play.Feed("0.1 Keypad1");
        Assert.DoesNotContain(false, PlanetData.planetsCleared);
    }

    [Fact]
    public void TutorialHintsFollowOneAnotherAsThePlayerDoesEachThing()
    {
        // 6.2 more seconds after Game brings up the first hint.
        var play = Game().Feed("6.2");
        Text hint = Hud(0).Find("TutorialText").GetComponent<Text>();
        Assert.Equal("Use the left stick to move", hint.text);
        // A positive x scale means the hint is showing, not scaled away.
        Assert.True(hint.transform.localScale.x > 0);
        // Walking and then waiting 1.2 seconds moves on to the jump hint. Jumping moves on to the
        // look hint.
        play.Feed("0.2 W", "1.2");
        Assert.Equal("Press A to jump", hint.text);
        play.Feed("0.1 pad1:A", "1.2");
        Assert.Equal("Use the right stick to look around", hint.text);
    }

    [Fact]
    public void PauseStopsTimeBlinksOptionsCancelReturnsToThePauseMenuAndResumeResumes()
    {
        var play = Game();
        AudioSource music = GameObject.Find("GlobalEmitter").GetComponent<AudioSource>();
        // The music is started by hand so that the pause has something to stop.
        music.Play();
        play.Feed("0.1 pad1:Start");
        GameObject menu = GameObject.Find("PauseMenu");
        Assert.False(music.isPlaying);
        Assert.Equal(0f, Time.timeScale);
        // While paused, global audio volume drops to 0.1 and the time scale to 0.
        Assert.Equal(0.1f, AudioListener.volume);
        // Resume gets focus, so a plain Return resumes.
        Assert.Equal("Button_ResumeGame", EventSystem.current.currentSelectedGameObject.name);
        float time = Time.time;
        // A full second fed while paused leaves Time.time where it was. At that moment the pause
        // dot is in its off phase.
        play.Feed("1");
        Assert.Equal(time, Time.time);
        Assert.False(menu.transform.Find("PauseDot").GetComponent<Image>().enabled);
        // DownArrow then Return opens the options. Their Back button takes focus, and the options
        // menu slides to y 0.
        play.Feed("0.1 DownArrow", "0.1 Return", "0.5");
        Assert.Equal("Button_Back", EventSystem.current.currentSelectedGameObject.name);
        Assert.Equal(0f, GameObject.Find("OptionsMenu").transform.localPosition.y, 1);
        // Backspace cancels back to the pause menu, which returns to y 0 with Resume focused.
        play.Feed("0.1 Backspace", "0.5");
        Assert.Equal("Button_ResumeGame", EventSystem.current.currentSelectedGameObject.name);
        Assert.Equal(0f, menu.transform.localPosition.y, 1);
        play.Feed("0.1 Return", "0.5");
        Assert.True(music.isPlaying);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(menu.activeSelf);
        play.Feed("0.1 Escape");
        Assert.Equal(0f, Time.timeScale);

        // Resumed from the options menu, no hidden button stays chosen for the next Return.
        play.Feed("0.1 DownArrow", "0.1 Return", "0.1 Escape", "0.5", "0.1 Return");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(EventSystem.current.currentSelectedGameObject);

        // The message bus's events channel, 10, reaches what registered on it.
        MessageManager bus = GameObject.FindWithTag("Manager").GetComponent<MessageManager>();
        // Arrived is only a starting value different from Meteors, so the assertion below shows
        // the handler ran.
        MESSAGE told = MESSAGE.Arrived;
        bus.Register((msg, sender, data) => told = msg, 10);
        bus.SendMessage(MESSAGE.Meteors, bus.gameObject, 1, 10);
        play.Feed("0.02");
        Assert.Equal(MESSAGE.Meteors, told);
    }

    [Fact]
    public void WhilePausedThePadLeavesTheJumpMenuAloneAndAfterwardsBOpensIt()
    {
        var play = Game();
        GameObject menu = Hud(0).Find("JumpMenu").gameObject;
        // A time limit, since the jump menu's fades once spun forever on the paused zero deltaTime.
        var paused = new Thread(() => play.Feed("0.1 Pause", "0.2", "0.1 pad1:B", "0.3", "0.1 pad1:B")) { IsBackground = true };
        paused.Start();
        Assert.True(paused.Join(TimeSpan.FromSeconds(30)));
        Assert.False(menu.activeSelf);
        // A second Pause unpauses. B then opens the menu as usual.
        play.Feed("0.1 Pause", "0.5", "0.1 pad1:B", "0.6");
        Assert.True(menu.activeSelf);
    }

    [Fact]
    public void JumpMenuStaysShutUntilTheShieldIsFullAgain()
    {
        var play = Game();
        GameObject menu = Hud(0).Find("JumpMenu").gameObject;
        // Ten damage takes shield below full, so the jump is blocked.
        P(0).GetComponent<Health>().DecreaseHealth(10);
        play.Feed("0.1 pad1:B", "0.6");
        Assert.False(menu.activeSelf);
        Assert.Equal("SHIELD CHARGING...", HudText(0, "JumpGroup/JumpText"));
        // Three seconds refill the shield, and B then opens the menu.
        play.Feed("3", "0.1 pad1:B", "0.6");
        Assert.True(menu.activeSelf);
    }

    [Fact]
    public void AnOverheatedGunCoolsWithoutFiringUntilItIsCold()
    {
        // Y moves to base weapon 1, and holding F for three seconds overheats it.
        var play = Game().Feed("0.1 pad1:Y", "3 F");
        Assert.True(PlayerData.Overheated[0]);
        float heat = Info(0, PlayerData.Values.Heat);
        // Heat still falls while F is held, so an overheated gun does not fire.
        play.Feed("0.5 F");
        Assert.True(Info(0, PlayerData.Values.Heat) < heat);
        // Four more seconds cool it fully and clear the flag.
        play.Feed("4");
        Assert.False(PlayerData.Overheated[0]);
    }
}
