/*
 * Plays the Splash, MainMenu and EndGame scenes through simulated time and input, then checks
 * scene changes, sounds, UI texts, positions and stored player data. Play.Feed takes steps of
 * seconds, each optionally followed by keys or pad inputs, and the steps add up. The checks read
 * the engine's scene name, the names of played sounds, and the events posted to the sound engine.
 * The constructor and Dispose wrap every test, so the sound records start empty and each test sees
 * only its own sounds. For EndGame, PlayerData and the PlanetData lists are filled after the Play
 * is created and before its first Feed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The Splash, MainMenu and EndGame scenes, played as a player would.</summary>
public class MenuTests : IDisposable
{
    /// <summary>
    /// xUnit runs this before each test, so the three sound records are emptied per test and
    /// ThrowOnError is on only while the test runs.
    /// </summary>
    public MenuTests()
    {
        Engine.ThrowOnError = true;
        AudioSource.Played.Clear();
        AkSoundEngine.PostedEvents.Clear();
        AkSoundEngine.PostedEventObjects.Clear();
    }

    public void Dispose()
    {
        // Switched back off so the setting does not outlive the test.
        Engine.ThrowOnError = false;
    }

    /// <summary>
    /// GameObject.Find takes a slash path from the root and returns active objects only, so a null
    /// result also covers an object that is inactive.
    /// </summary>
    static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    /// <summary>Two players with their colours and loot, as the game leaves them (set before the scene's Start).</summary>
    static void Players(float loot1, float loot2)
    {
        // Indexes are zero-based: 0 and 1 appear as players 1 and 2, so loot2 belongs to the
        // player whose bar is blue.
        PlayerData.SetInfo(0, PlayerData.ColorValues.PrimaryColor, Color.red);
        PlayerData.SetInfo(1, PlayerData.ColorValues.PrimaryColor, Color.blue);
        PlayerData.SetInfo(0, PlayerData.Values.Loot, loot1);
        PlayerData.SetInfo(1, PlayerData.Values.Loot, loot2);
    }

    [Fact]
    public void SplashFadesEachSpriteInAndOutThenLoadsTheMenu()
    {
        // Feed times add up, so these checks run 0.6 s after load, the next ones at 3.3 s and the
        // last at 6.8 s.
        var play = new Play("Splash").Feed("0.6");
        GameObject splash = Find("Canvas/Splash");
        Assert.Equal(1f, splash.GetComponent<CanvasGroup>().alpha, 3);
        Assert.Equal("Splash_Team", splash.GetComponent<Image>().sprite.name);
        Assert.Equal("A student game", play.Texts["Canvas/Splash/InfoText"]);

        // By 3.3 s the second sprite and its text have replaced the first, with the group alpha
        // below 0.5.
        play.Feed("2.7");
        Assert.True(splash.GetComponent<CanvasGroup>().alpha < 0.5f);
        Assert.Equal("Splash_Wwise", splash.GetComponent<Image>().sprite.name);
        Assert.Equal("Sound by Wwise", play.Texts["Canvas/Splash/InfoText"]);
        Assert.Equal("Splash", Engine.SceneName);

        play.Feed("3.5");
        Assert.Equal("MainMenu", Engine.SceneName);
    }

    [Fact]
    public void SplashSkipsOnAKeyOnlyAfterTheMinimumTime()
    {
        // Space at 1 s is ignored because the minimum time has not passed; pad 1's Start at 3.6 s
        // goes straight to the menu.
        var play = new Play("Splash").Feed("1 Space");
        Assert.Equal("Splash", Engine.SceneName);
        play.Feed("2.5", "0.1 pad1:Start");
        Assert.Equal("MainMenu", Engine.SceneName);
    }

    [Fact]
    public void MainMenuTitleCreditsSoundsTransitionAndStart()
    {
        var play = new Play("MainMenu").Feed("0.5");
        Transform title = Find("Canvas/Title").transform;
        float y = title.position.y;
        play.Feed("0.5");
        Assert.NotEqual(y, title.position.y);
        // After one second the title has moved and sits between y 280 and 320.
        Assert.InRange(title.position.y, 280f, 320f);

        // The pad's D-pad moves the selection down to the credits button, then to Back.
        EventSystem events = UnityEngine.Object.FindObjectOfType<EventSystem>();
        // Only one select sound has played by 1 s, before any input.
        Assert.Equal(new[] { "select" }, AudioSource.Played);
        Transform credits = Find("Canvas/Credits/CreditsGroup").transform;
        Image overlay = Find("Canvas/Credits/FadeOverlay").GetComponent<Image>();
        // The credits group starts a screen height plus 300 below the centre, off screen.
        Assert.Equal(-Screen.height - 300f, credits.localPosition.y, 1);
        play.Feed("0.1 pad1:DPadDown", "1");
        Assert.Equal("Button_Credits", events.currentSelectedGameObject.name);
        Assert.InRange(credits.localPosition.y, -Screen.height - 299f, Screen.height + 299f);
        // With the credits button selected, the credits slide into view and the overlay darkens to
        // alpha 0.75.
        Assert.Equal(0.75f, overlay.canvasRenderer.GetAlpha(), 3);
        // Pushing the left stick down moves the selection on to Back, which hides the credits and
        // clears the overlay within 0.3 s.
        play.Feed("0.1 pad1:LeftY=-1", "0.2");
        Assert.Equal("Button_Back", events.currentSelectedGameObject.name);
        Assert.Equal(-Screen.height - 300f, credits.localPosition.y, 1);
        Assert.Equal(0f, overlay.canvasRenderer.GetAlpha());
        events.currentSelectedGameObject.GetComponent<MenuSound>().OnPointerEnter(new PointerEventData(events));
        // The two selection changes each added a select sound after the first, and hovering Back
        // adds highlight.
        Assert.Equal(new[] { "select", "select", "select", "highlight" }, AudioSource.Played);

        // MenuTransition's animations are called by button events; the test calls one.
        Find("Canvas").GetComponent<MenuTransition>().AnimateIn();
        Transform background = Find("Canvas/MenuBackgroundGroup").transform;
        // AnimateIn starts the background group at zero scale, and it is at full size 1 s later.
        Assert.Equal(Vector3.zero, background.localScale);
        play.Feed("1");
        Assert.Equal(Vector3.one, background.localScale);

        // A also starts the game; with TempStartGame off, the title's curve move can be seen.
        GameObject start = Find("TempStartGame");
        start.SetActive(false);
        play.Feed("2 pad1:A");
        // With TempStartGame inactive, A loads no scene and the title has moved up to y 1500.
        Assert.Equal(1500f, title.position.y, 1);
        start.SetActive(true);
        // Once TempStartGame is active again, A loads CameraTestScene.
        play.Feed("0.1", "0.02 pad1:A");
        Assert.Equal("CameraTestScene", Engine.SceneName);
    }

    [Fact]
    public void MenuLoadsTheBankPlaysMusicAndStopsSoundOnLeaving()
    {
        var play = new Play("MainMenu").Feed("0.1");
        GameObject emitter = Find("GlobalEmitter");
        Assert.Contains("Main", AkBankManager.LoadedBanks);
        Assert.Same(emitter, GlobalEmitter.emitter);
        // LastIndexOf finds the latest music event, so the stop checks look only at events posted
        // from that point on.
        int music = AkSoundEngine.PostedEvents.LastIndexOf("Play_LoopedGameMusic");
        Assert.Same(emitter, AkSoundEngine.PostedEventObjects[music]);
        Assert.DoesNotContain("Stop_AllSoundFadeOut", AkSoundEngine.PostedEvents.Skip(music));
        // Pressing Return posts Stop_AllSoundFadeOut after the music.
        play.Feed("0.02 Return");
        Assert.Contains("Stop_AllSoundFadeOut", AkSoundEngine.PostedEvents.Skip(music));
    }

    [Fact]
    public void EndGameGrowsLootBarsNamesTheWinnerAndAGoesToTheMenu()
    {
        var play = new Play("EndGame");
        Players(10, 30);
        // At 1.5 s the second bar is still growing: its top edge lies between −299 and −1.
        play.Feed("1.5");
        var bar2 = (RectTransform)Find("Canvas/StatBar2").transform;
        Assert.InRange(bar2.offsetMax.y, -299f, -1f);
        // No third player was given data, so there is no third bar.
        Assert.Null(Find("Canvas/StatBar3"));

        play.Feed("2");
        Assert.Equal("10¢", play.Texts["Canvas/StatBar1/Amount"]);
        Assert.Equal("30¢", play.Texts["Canvas/StatBar2/Amount"]);
        // Bars scale to the highest loot: 30 fills bar 2 to 0, and 10 of 30 leaves bar 1 at −200,
        // a third of the way up from −300.
        Assert.Equal(-200f, ((RectTransform)Find("Canvas/StatBar1").transform).offsetMax.y, 1);
        Assert.Equal(0f, bar2.offsetMax.y, 1);
        // The bar takes player 2's primary colour, the blue set in Players.
        Assert.Equal(Color.blue, bar2.GetComponent<Image>().color);
        Assert.Equal("Player 2 wins!", play.Texts["Canvas/WinningPlayerText"]);
        Assert.Equal("Every planet is clear of pests!", play.Texts["Canvas/MessageText"]);
        Assert.NotNull(Find("Confetti"));
        Assert.False(Find("EndGamePlayer").GetComponent<Animator>().GetBool("Dead"));
        Assert.Equal("Helmet2", Find("EndGamePlayer/Body").GetComponent<SkinnedMeshRenderer>().materials[2].name);

        play.Feed("0.1 pad1:A");
        Assert.Equal("MainMenu", Engine.SceneName);
        // Leaving for the menu resets every player's loot to 0 and player 2's colour to white.
        Assert.All(PlayerData.Loot, loot => Assert.Equal(0f, loot));
        Assert.Equal(Color.white, PlayerData.PlayerColors[1]);
    }

    [Fact]
    public void EndGameWithAnUnclearedPlanetIsALossAndATieGoesToTheLastPlayer()
    {
        var play = new Play("EndGame");
        // Of two planets the second is not cleared, which makes this ending a loss.
        PlanetData.planetObjects = new List<GameObject> { null, null };
        PlanetData.planetsCleared = new List<bool> { true, false };
        Players(20, 20);
        // Player 3 is absent; player 4 keeps its own bar and, tying, wins.
        PlayerData.SetInfo(3, PlayerData.ColorValues.PrimaryColor, Color.green);
        PlayerData.SetInfo(3, PlayerData.Values.Loot, 20);
        play.Feed("0.1");
        Assert.Null(Find("Canvas/StatBar3"));
        Assert.NotNull(Find("Canvas/StatBar4"));
        Assert.Equal("Everyone died...", play.Texts["Canvas/MessageText"]);
        // Three players tie at 20, and the last of them, player 4, is the one named.
        Assert.Equal("Player 4 at least tried though!", play.Texts["Canvas/WinningPlayerText"]);
        Assert.Null(Find("Confetti"));
        Assert.True(Find("EndGamePlayer").GetComponent<Animator>().GetBool("Dead"));
        Assert.Contains("Play_LossMusic", AkSoundEngine.PostedEvents);
        play.Feed("0.1 Return");
        Assert.Equal("MainMenu", Engine.SceneName);
        // Returning to the menu clears the planet list to null.
        Assert.Null(PlanetData.planetObjects);
    }

    [Fact]
    public void OldEndShowsTheLootLineRestartsAndConfirmsTheMainMenu()
    {
        var play = new Play("EndGame");
        PlayerData.SetInfo(0, PlayerData.Values.Loot, 12);
        play.Feed("0.1");
        // Player 1's loot of 12 fills the old end screen's line, and the scream sound has played
        // by 0.1 s.
        Assert.Equal("You collected 12 loot!", play.Texts["GameEndCanvas/EndScreen/LootAmount"]);
        Assert.Contains("scream", AudioSource.Played);
        EventSystem events = UnityEngine.Object.FindObjectOfType<EventSystem>();
        Assert.Equal("Button_MainMenu", events.currentSelectedGameObject.name);

        // StatDisplay reads A and Return as "back to the menu"; the end screen's buttons are pressed with Space.
        GameEnd end = Find("GameEndCanvas").GetComponent<GameEnd>();
        // Space on the selected main-menu button opens the confirmation with No selected; Space on
        // No then closes it and selects the main-menu button again.
        play.Feed("0.1 Space");
        Assert.NotNull(Find("GameEndCanvas/EndScreen/MainMenuConfirmation"));
        Assert.Equal("Button_No", events.currentSelectedGameObject.name);
        play.Feed("0.1", "0.1 Space");
        Assert.Null(Find("GameEndCanvas/EndScreen/MainMenuConfirmation"));
        Assert.Equal("Button_MainMenu", events.currentSelectedGameObject.name);

        // UpArrow moves to another button whose Space press reloads EndGame: a new GameEnd
        // instance appears, and the line now reports no loot.
        play.Feed("0.1 UpArrow", "0.1 Space", "0.1");
        Assert.Equal("EndGame", Engine.SceneName);
        Assert.NotSame(end, Find("GameEndCanvas").GetComponent<GameEnd>());
        Assert.Equal("Wow. You didn't collect any loot...", play.Texts["GameEndCanvas/EndScreen/LootAmount"]);
    }
}
