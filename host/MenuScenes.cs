// The Splash, MainMenu and EndGame scenes.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MenuResources()
    {
        // Each clip is stored under the resource path a loader asks for.
        Resources.Add("Sounds/sfx/menus/highlight", Named<AudioClip>("highlight"));
        Resources.Add("Sounds/sfx/menus/select", Named<AudioClip>("select"));
        Resources.Add("Sounds/sfx/player/scream", Named<AudioClip>("scream"));
    }

    /// <summary>Build index 0: the splash sprites, each with its info text, then the menu.</summary>
    static void Splash()
    {
        Transform canvas = Ui("Canvas", null, typeof(Canvas)).transform;
        GameObject splash = Ui("Splash", canvas, typeof(Image), typeof(CanvasGroup));
        // The same array gives the first info text now and goes to the splash system as infoArray.
        // Its two entries pair with the two splash sprites.
        string[] info = { "A student game", "Sound by Wwise" };
        Text infoText = Add<Text>(Ui("InfoText", splash.transform), "text", info[0]);
        Add<SplashScreenSystem>(Obj("SplashScreen"),
            "splash", splash,
            "splashArray", new[] { Named<Sprite>("Splash_Team"), Named<Sprite>("Splash_Wwise") },
            "scale", 1.1f, "fadeTime", 0.5f, "displayTime", 1.5f, "delayBetweenSplashes", 0.5f,
            "infoText", infoText, "infoArray", info, "menuScene", "MainMenu");
    }

    /// <summary>Build index 1: the moving title, the buttons, the credits; any key starts the game.</summary>
    static void MainMenu()
    {
        // The EventSystem is kept so its first selected button can be set below.
        GameObject eventSystem = Obj("EventSystem", null, typeof(EventSystem));
        Obj("GlobalEmitter", null, typeof(GlobalEmitterManager), typeof(BackgroundMusic));
        Obj("TempStartGame", null, typeof(TempStartGame));
        Obj("ResetData", null, typeof(ResetData));

        GameObject canvas = Ui("Canvas", null, typeof(Canvas), typeof(UIAnimations));
        GameObject title = Ui("Title", canvas.transform, typeof(Image));
        // The title starts 300 up. MoveOnCurve is given a movement of 1500 up over 1.5 seconds,
        // and MoveBetweenTwoPoints bobs it by 20.
        title.transform.localPosition = new Vector3(0, 300, 0);
        Add<MoveBetweenTwoPoints>(title, "Speed", 0.5f, "Offset", new Vector3(0, 20, 0));
        Add<MoveOnCurve>(title, "Movement", new Vector3(0, 1500, 0), "ScaleTransformation", Vector3.one, "MovementDuration", 1.5f);
        Add<MoveOnEnter>(title);

        GameObject background = Ui("MenuBackgroundGroup", canvas.transform, typeof(Image));
        GameObject buttons = Ui("ButtonGroup", background.transform);
        GameObject play = MenuButton("Button_Play", buttons.transform, "Play");
        GameObject credits = MenuButton("Button_Credits", buttons.transform, "Credits");
        // Credits sits 80 below Play.
        credits.transform.localPosition = new Vector3(0, -80, 0);
        Add<FirstButtonSelected>(buttons, "ButtonToSelectFirst", play);
        // Play is chosen as the first selection twice: by FirstButtonSelected and by the
        // EventSystem's firstSelectedGameObject.
        eventSystem.GetComponent<EventSystem>().firstSelectedGameObject = play;
        Add<MenuTransition>(canvas, "MenuBackgroundGroup", background, "ButtonGroup", buttons);

        GameObject creditsPanel = Ui("Credits", canvas.transform);
        // The overlay starts fully opaque black (alpha 1).
        Image overlay = Add<Image>(Ui("FadeOverlay", creditsPanel.transform), "color", new Color(0f, 0f, 0f, 1f));
        GameObject group = Ui("CreditsGroup", creditsPanel.transform);
        Add<Text>(Ui("CreditsText", group.transform), "text", "Credits");
        GameObject back = MenuButton("Button_Back", creditsPanel.transform, "Back");
        back.transform.localPosition = new Vector3(0, -400, 0);
        // MenuButton puts a MenuObject on each button, so GetComponent finds one on both Credits
        // and Back.
        Add<Credits>(creditsPanel, "creditsButton", credits.GetComponent<MenuObject>(), "backButton", back.GetComponent<MenuObject>(),
            "creditsGroup", group, "fadeOverlay", overlay);
    }

    /// <summary>A menu button: selecting it tells its subscribers and plays the menu sounds.</summary>
    static GameObject MenuButton(string name, Transform parent, string label)
    {
        // Every menu button carries the same four components, so it can be selected, report itself
        // and play sounds.
        GameObject button = Ui(name, parent, typeof(Image), typeof(Button), typeof(MenuObject), typeof(MenuSound));
        Add<Text>(Ui("Text", button.transform), "text", label);
        return button;
    }

    /// <summary>Build index 3: loot bars per player, the winner, confetti; and the older single-player end.</summary>
    static void EndGame()
    {
        Obj("GlobalEmitter", null, typeof(GlobalEmitterManager));
        GameObject eventSystem = Obj("EventSystem", null, typeof(EventSystem));

        GameObject player = Obj("EndGamePlayer", null, typeof(Animator));
        var body = Obj("Body", player.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        // The material slots are, in order, skin, eyes, helmet and suit.
        body.materials = new[] { Named<Material>("Skin"), Named<Material>("Eyes"), Named<Material>("Helmet"), Named<Material>("Suit") };
        var suits = new Material[4];
        var helmets = new Material[4];
        // Index i reads the materials "Suit" and "Helmet" numbered i + 1, one of each for each of
        // four players.
        for (int i = 0; i < 4; i++)
        {
            suits[i] = Named<Material>("Suit" + (i + 1));
            helmets[i] = Named<Material>("Helmet" + (i + 1));
        }
        Add<EndGamePlayer>(player, "Animator", player.GetComponent<Animator>(), "PlayerMaterials", suits, "PlayerHelmetMaterials", helmets);
        GameObject confetti = Obj("Confetti", null, typeof(ParticleSystem));

        GameObject canvas = Ui("Canvas", null, typeof(Canvas));
        Text message = Ui("MessageText", canvas.transform, typeof(Text)).GetComponent<Text>();
        Text winner = Ui("WinningPlayerText", canvas.transform, typeof(Text)).GetComponent<Text>();
        // The bar names run from 1 ("StatBar1") while PlayerIndex runs from 0, so "StatBar1" shows
        // player index 0.
        for (int i = 0; i < 4; i++)
        {
            GameObject bar = Ui("StatBar" + (i + 1), canvas.transform, typeof(Image));
            Add<StatBar>(bar, "PlayerIndex", i);
            Ui("Amount", bar.transform, typeof(Text));
        }
        // The two messages cover a cleared solar system and everyone dying. The four names match
        // the four bars.
        Add<StatDisplay>(canvas, "PlanetClearedText", "Every planet is clear of pests!", "AllDeadText", "Everyone died...",
            "MessageText", message, "WinningPlayerText", winner, "Confetti", confetti,
            "PlayerNames", new[] { "Player 1", "Player 2", "Player 3", "Player 4" });

        // GameEnd's Player is the single-player avatar, which this scene has none of: its end screen shows at once.
        GameObject end = Ui("GameEndCanvas", null, typeof(Canvas), typeof(Player1Data));
        GameObject screen = Ui("EndScreen", end.transform);
        Text loot = Ui("LootAmount", screen.transform, typeof(Text)).GetComponent<Text>();
        GameObject restart = Ui("Button_Restart", screen.transform, typeof(Image), typeof(Button));
        GameObject mainMenu = Ui("Button_MainMenu", screen.transform, typeof(Image), typeof(Button));
        mainMenu.transform.localPosition = new Vector3(0, -80, 0);
        // The confirmation starts hidden. Yes sits 100 left of it and No 100 right.
        GameObject confirmation = Ui("MainMenuConfirmation", screen.transform, typeof(DestructiveConfirmation));
        confirmation.transform.localPosition = new Vector3(0, -200, 0);
        Ui("Button_Yes", confirmation.transform, typeof(Image), typeof(Button)).transform.localPosition = new Vector3(-100, 0, 0);
        GameObject no = Ui("Button_No", confirmation.transform, typeof(Image), typeof(Button));
        no.transform.localPosition = new Vector3(100, 0, 0);
        confirmation.SetActive(false);
        GameEnd gameEnd = Add<GameEnd>(end, "EndGameObject", screen, "MainMenuButton", mainMenu, "MainMenuConfirmation", confirmation,
            "NoButton", no, "EventSystemObj", eventSystem, "PlayerData", end.GetComponent<Player1Data>(), "LootAmountText", loot);
        // Restart calls GameEnd directly. Main Menu only shows the confirmation, and No hides it
        // again.
        restart.GetComponent<Button>().onClick.AddListener(gameEnd.RestartLevel);
        mainMenu.GetComponent<Button>().onClick.AddListener(() => gameEnd.DisplayMainMenuConfirmation(true));
        no.GetComponent<Button>().onClick.AddListener(() => gameEnd.DisplayMainMenuConfirmation(false));
    }
}
