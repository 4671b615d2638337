/*
 * Builds the game's two scenes as object trees in code, and Register stores their builders in
 * Engine.scenes under build indexes 0 and 1. Game makes the camera rig, the first turner holding
 * the ball, the templates handed to Engine.Prefab, one object holding all managers, and the canvas
 * with its screens. It then assigns the scripts' fields so each holds its collaborators. Every
 * object goes through Node, which sets name, tag, parent, local position and active state. Sprites
 * and clips are new objects that carry only a name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in code as the editor's scenes would hold them: build index 0 is the
/// splash, 1 the game. Art and sounds are blank placeholders named after what they show.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes[0] = Splash;
        Engine.scenes[1] = Game;
    }

    public static void Splash()
    {
        // A title Text reading "Turner" and one timed Animator event make up the whole splash; no
        // camera is made.
        GameObject splash = Node("Splash", null);
        splash.AddComponent<SplashScreen>();
        Label("Title", splash, "Turner");
        splash.AddComponent<Animator>().AddEvent(null, 2f, "OpenMainScene");
    }

    public static void Game()
    {
        // Camera holder: the camera, the walls and the view's boundary move together
        GameObject cameraHolder = Node("CameraHolder", null, 0, 2.8f);
        // The holder starts at y 2.8, so the camera, its child at local y 0, looks at world y 2.8
        // while the first turner sits at 0.
        cameraHolder.AddComponent<Animator>();
        cameraHolder.AddComponent<CameraController>().speed = 8;
        GameObject mainCamera = Node("Main Camera", cameraHolder, 0, 0, "MainCamera");
        // A z of -10 puts the camera in front of every object, since Node sets local z to 0.
        // Orthographic size 5 shows 10 units of height, the same height as the boundary box below.
        mainCamera.transform.localPosition = new Vector3(0, 0, -10);
        Camera camera = mainCamera.AddComponent<Camera>();
        camera.orthographicSize = 5;
        foreach (float x in new[] { -3.5f, 3.5f })
        {
            // Walls sit at x -3.5 and 3.5 with width 1, so each spans 3 to 4 units from the
            // centre. At height 12 they run past the 10 visible units.
            Node(x < 0 ? "LeftWall" : "RightWall", cameraHolder, x, 0, "Wall").AddComponent<BoxCollider2D>().size = new Vector2(1, 12);
        }
        GameObject boundaryObject = Node("Boundary", cameraHolder);
        Boundary boundary = boundaryObject.AddComponent<Boundary>();
        BoxCollider2D view = boundaryObject.AddComponent<BoxCollider2D>();
        // This 7 by 10 trigger, centred on the holder, covers the space between the wall centres
        // over the whole visible height.
        view.size = new Vector2(7, 10);
        view.isTrigger = true;

        // The first turner holding the ball, and the prefabs
        GameObject firstTurner = Turner("Turner", 30);
        // The ball sits 1.25 above the turner's centre with radius 0.25, so its inner edge at 1.0
        // meets the turner's trigger of radius 1.
        GameObject throwableObject = Node("Throwable", firstTurner, 0, 1.25f, "Throwable");
        Throwable throwable = throwableObject.AddComponent<Throwable>();
        throwable.hitWall = Clip("hitWall");
        throwable.popSound = Clip("pop");
        throwableObject.AddComponent<Rigidbody2D>();
        throwableObject.AddComponent<CircleCollider2D>().radius = 0.25f;
        throwableObject.AddComponent<Animator>().AddEvent("Pop", 0.5f, "Popped");
        throwableObject.AddComponent<AudioSource>().clip = Clip("throw");
        Node("Visual", throwableObject).AddComponent<SpriteRenderer>();
        Node("Trail", throwableObject).AddComponent<TrailRenderer>().enabled = false;

        // The templates are built as live scene objects and later passed to Engine.Prefab. The
        // turner template gets turning speed 0, unlike the first turner's 30.
        GameObject turnerPrefab = Turner("Turner", 0);
        GameObject obstaclePrefab = Node("Obstacle", null);
        Obstacle obstacle = obstaclePrefab.AddComponent<Obstacle>();
        obstacle.turningSpeed = 90;
        obstacle.turningDirection = 1;
        obstaclePrefab.AddComponent<Animator>().AddEvent("Destroy", 0.3f, "Destroy");
        // The Obstacle tag and the 0.2 trigger go on this child body, not on the root that holds
        // the Obstacle script and its Animator.
        GameObject obstacleBody = Node("Obstacle", obstaclePrefab, 0, 0, "Obstacle");
        Trigger(obstacleBody, 0.2f);
        obstacleBody.AddComponent<ObstacleAlign>();
        Node("Visual", obstacleBody).AddComponent<SpriteRenderer>();
        // The spike carries its tag and its 0.15 trigger on the root itself.
        GameObject spikePrefab = Node("Spike", null, 0, 0, "Spike");
        spikePrefab.AddComponent<Spike>();
        Trigger(spikePrefab, 0.15f);
        Node("Visual", spikePrefab).AddComponent<SpriteRenderer>();

        // Managers
        GameObject managers = Node("GameManager", null);
        // The six managers share one object; the field assignments at the end of Game pass them to
        // each other explicitly.
        GameManager gameManager = managers.AddComponent<GameManager>();
        ScoreManager scoreManager = managers.AddComponent<ScoreManager>();
        ThemeManager themeManager = managers.AddComponent<ThemeManager>();
        LocalizationManager localizationManager = managers.AddComponent<LocalizationManager>();
        AdsManager adsManager = managers.AddComponent<AdsManager>();
        DailyRewardManager dailyRewardManager = managers.AddComponent<DailyRewardManager>();

        // The five colours match the five turner sprite sets, five obstacle and spike sprites,
        // five theme prices and five theme buttons. Each Sprites set gives names such as turner0_0
        // and turner0_1.
        themeManager.backgroundColors = new[] { new Color(0.13f, 0.15f, 0.2f), new Color(0.05f, 0.05f, 0.15f), new Color(0.1f, 0.3f, 0.15f), new Color(0.05f, 0.25f, 0.4f), new Color(0.9f, 0.6f, 0.75f) };
        themeManager.turnerTheme0 = Sprites("turner0", 2);
        themeManager.turnerTheme1 = Sprites("turner1", 2);
        themeManager.turnerTheme2 = Sprites("turner2", 2);
        themeManager.turnerTheme3 = Sprites("turner3", 2);
        themeManager.turnerTheme4 = Sprites("turner4", 2);
        // The four ball sprites back the four ball prices and buttons. ballButtons reads
        // throwables[i] for i from 0 to 3, so a shorter array would throw while building.
        themeManager.throwables = Sprites("ball", 4);
        themeManager.obstacleSprites = Sprites("obstacle", 5);
        themeManager.spikeSprites = Sprites("spike", 5);

        // Canvas, in drawing order
        GameObject canvas = Node("Canvas", null);
        UIManager uIManager = canvas.AddComponent<UIManager>();
        canvas.AddComponent<AudioSource>();
        uIManager.gameManager = gameManager;
        uIManager.openDialog = Clip("openDialog");
        uIManager.closeDialog = Clip("closeDialog");

        // Canvas children are made in drawing order, and the panels appear in the same order as
        // Program's Panels list. PlayArea comes first, so it is the bottom panel, and
        // TouchControls gets the ball.
        GameObject playArea = Node("PlayArea", canvas);
        playArea.AddComponent<Image>();
        playArea.AddComponent<TouchControls>().throwable = throwableObject;
        Text scoreText = Label("Score", canvas, "0");
        Text congratsText = Label("Congrats", canvas);
        congratsText.gameObject.AddComponent<Animator>();
        // The lambda reads uIManager.settingsDialog when clicked. That field is set further down,
        // so reading it now would pass null. The same holds for pauseScreen here and for
        // customizeScreen below.
        uIManager.settingsButton = ButtonNode("SettingsButton", canvas, () => uIManager.Open(uIManager.settingsDialog)).gameObject;
        uIManager.pauseButton = ButtonNode("PauseButton", canvas, () => uIManager.Open(uIManager.pauseScreen)).gameObject;
        // Hidden and not interactable at start, so Show leaves it out of the button list.
        uIManager.pauseButton.GetComponent<Image>().enabled = false;
        uIManager.pauseButton.GetComponent<Button>().interactable = false;

        GameObject mainScreen = uIManager.mainScreen = Node("MainScreen", canvas);
        MainScreen main = mainScreen.AddComponent<MainScreen>();
        ButtonNode("Play", mainScreen, gameManager.StartGame);
        main.customizeText = Label("Text", ButtonNode("Customize", mainScreen, () => uIManager.Open(uIManager.customizeScreen)));
        Button giftButton = ButtonNode("Gift", mainScreen, dailyRewardManager.ClaimReward);
        giftButton.gameObject.AddComponent<AudioSource>().clip = Clip("gift");
        main.giftText = Label("Text", giftButton);
        ButtonNode("Rate", mainScreen, uIManager.OpenLink);

        // Every screen after MainScreen starts inactive, so MainScreen is the topmost active panel
        // at first.
        GameObject gameOverScreen = uIManager.gameOverScreen = Node("GameOverScreen", canvas, active: false);
        GameOverScreen gameOver = gameOverScreen.AddComponent<GameOverScreen>();
        Label("BestScore", gameOverScreen);
        // Restart closes the game-over screen first, then resets, then starts a new run.
        ButtonNode("Restart", gameOverScreen, () =>
        {
            uIManager.Close(uIManager.gameOverScreen);
            gameManager.ResetGame();
            gameManager.StartGame();
        });
        ButtonNode("Home", gameOverScreen, () => gameManager.ResetToMainScreen(true));
        gameOver.customizeText = Label("Text", ButtonNode("Customize", gameOverScreen, () => uIManager.Open(uIManager.customizeScreen)));
        // WatchAdButton returns the Animator on the new button, so the screen keeps that Animator
        // rather than the Button.
        gameOver.watchAdAnimator = WatchAdButton(gameOverScreen, adsManager.ShowRewardBasedVideo);

        GameObject pauseScreen = uIManager.pauseScreen = Node("PauseScreen", canvas, active: false);
        PauseScreen pause = pauseScreen.AddComponent<PauseScreen>();
        pause.uIManager = uIManager;
        pause.pausedText = Label("Paused", pauseScreen);
        pause.homeText = Label("Text", ButtonNode("Home", pauseScreen, () => gameManager.ResetToMainScreen(true)));
        pause.customizeText = Label("Text", ButtonNode("Customize", pauseScreen, () => uIManager.Open(uIManager.customizeScreen)));
        pause.resumeText = Label("Text", ButtonNode("Resume", pauseScreen, () => pause.ResumeGame(pauseScreen)));

        GameObject customizeScreen = uIManager.customizeScreen = Node("CustomizeScreen", canvas, active: false);
        CustomizeScreen customize = customizeScreen.AddComponent<CustomizeScreen>();
        customize.customizeText = Label("Title", customizeScreen);
        customize.baseImage = Node("Base", customizeScreen).AddComponent<Image>();
        customize.ballsButton = ButtonNode("BallsTab", customizeScreen, customize.ActivateBallsView);
        customize.ballsText = Label("Text", customize.ballsButton);
        customize.themesButton = ButtonNode("ThemesTab", customizeScreen, customize.ActivateThemesView);
        customize.themesText = Label("Text", customize.themesButton);
        uIManager.backButton = ButtonNode("Back", customizeScreen, () => uIManager.Close(uIManager.customizeScreen)).gameObject;
        customize.watchAdAnimator = WatchAdButton(customizeScreen, adsManager.ShowRewardBasedVideo);
        customize.activeBallsButton = new Color(0.3f, 0.6f, 1f);
        customize.activeThemesButton = new Color(1f, 0.6f, 0.3f);
        customize.inactiveButton = new Color(0.5f, 0.5f, 0.5f);
        customize.ballsScrollView = Node("BallsView", customizeScreen);
        customize.header1Text = Label("Header1", customize.ballsScrollView);
        customize.header2Text = Label("Header2", customize.ballsScrollView);
        customize.header3Text = Label("Header3", customize.ballsScrollView);
        // Prices line up by index with the ball buttons: ball 0 costs 0 and ball 3 costs 150.
        customize.ballPrices = new[] { 0, 50, 100, 150 };
        // Each lambda gets its own i as the Select parameter, so Ball2 calls BallButtonClicked(2).
        // ToArray builds the buttons once here instead of on every enumeration.
        customize.ballButtons = Enumerable.Range(0, 4).Select(i => ShopButton("Ball" + i, customize.ballsScrollView, () => customize.BallButtonClicked(i), themeManager.throwables[i])).ToArray();
        // The themes view starts inactive, so the balls view is the one shown at first.
        customize.themesScrollView = Node("ThemesView", customizeScreen, active: false);
        customize.themePrices = new[] { 0, 100, 200, 300, 500 };
        // Every theme button shows turnerTheme0[0] as its picture.
        customize.themeButtons = Enumerable.Range(0, 5).Select(i => ShopButton("Theme" + i, customize.themesScrollView, () => customize.ThemeButtonClicked(i), themeManager.turnerTheme0[0])).ToArray();
        // A Name label is added to each theme button after ShopButton's own children.
        // themeNames[0] to [4] become themes1Text to themes5Text.
        Text[] themeNames = customize.themeButtons.Select(b => Label("Name", b)).ToArray();
        customize.themes1Text = themeNames[0];
        customize.themes2Text = themeNames[1];
        customize.themes3Text = themeNames[2];
        customize.themes4Text = themeNames[3];
        customize.themes5Text = themeNames[4];

        GameObject continueScreen = uIManager.continueScreen = Node("ContinueScreen", canvas, active: false);
        ContinueScreen continueOffer = continueScreen.AddComponent<ContinueScreen>();
        continueScreen.AddComponent<AudioSource>().clip = Clip("countdown");
        continueOffer.uIManager = uIManager;
        continueOffer.gameManager = gameManager;
        continueOffer.adsManager = adsManager;
        continueOffer.slider = Node("Slider", continueScreen).AddComponent<Slider>();
        continueOffer.watchAdAnimator = WatchAdButton(continueScreen, continueOffer.WatchAdPressed);
        // The continue label hangs on the WatchAd button, reached through its Animator component.
        continueOffer.continueText = Label("Text", continueOffer.watchAdAnimator);
        continueOffer.noThanksButton = ButtonNode("NoThanks", continueScreen, continueOffer.NoThanksPressed);
        continueOffer.noThanksText = Label("Text", continueOffer.noThanksButton);

        // One coins text over every screen
        Text coinText = Label("Coins", canvas, "0");
        // The blocker and fader come after the screens and before the dialogs, matching their
        // place in Program's Panels list. When shown, they take taps from every screen below them.
        GameObject gameOverBlocker = Node("GameOverBlocker", canvas, active: false);
        gameOverBlocker.AddComponent<Image>();
        uIManager.fader = Node("Fader", canvas, active: false);
        uIManager.fader.AddComponent<Image>();

        GameObject settingsDialog = uIManager.settingsDialog = Node("SettingsDialog", canvas, 0, 0, "DialogWithFader", false);
        SettingsDialog settings = settingsDialog.AddComponent<SettingsDialog>();
        settingsDialog.AddComponent<Animator>();
        settings.settingsText = Label("Title", settingsDialog);
        settings.soundOn = Sprite("soundOn");
        settings.soundOff = Sprite("soundOff");
        settings.vibOn = Sprite("vibrationOn");
        settings.vibOff = Sprite("vibrationOff");
        settings.soundToggle = ButtonNode("Sound", settingsDialog, settings.ToggleSound);
        settings.vibrationToggle = ButtonNode("Vibration", settingsDialog, settings.ToggleVibration);
        settings.removeAdsButton = ButtonNode("RemoveAds", settingsDialog, () => { });
        settings.removeAdsText = Label("Text", settings.removeAdsButton);
        ButtonNode("Close", settingsDialog, () => uIManager.Close(uIManager.settingsDialog));

        GameObject quitDialog = uIManager.quitDialog = Node("QuitDialog", canvas, 0, 0, "DialogWithFader", false);
        QuitDialog quit = quitDialog.AddComponent<QuitDialog>();
        quitDialog.AddComponent<Animator>();
        quit.quitText = Label("Question", quitDialog);
        quit.yesText = Label("Text", ButtonNode("Yes", quitDialog, uIManager.QuitApplication));
        quit.noText = Label("Text", ButtonNode("No", quitDialog, () => uIManager.Close(uIManager.quitDialog)));

        GameObject starCollector = Node("StarCollector", canvas);
        CollectStars collectStars = starCollector.AddComponent<CollectStars>();
        collectStars.audioClip = Clip("collectStars");
        collectStars.coinText = coinText;
        starCollector.AddComponent<AudioSource>();
        Animator starAnimator = starCollector.AddComponent<Animator>();
        starAnimator.AddEvent(null, 0f, "UpdateCoins");
        starAnimator.AddEvent("CollectDaily", 0.5f, "PlaySound");
        starAnimator.AddEvent("CollectDaily", 1f, "UpdateCoins");

        // These three labels start empty and are handed to AdsManager below.
        Text bannerStatus = Label("BannerStatus", canvas);
        Text interstitialStatus = Label("InterstitialStatus", canvas);
        Text rewardedStatus = Label("RewardedStatus", canvas);

        // Inspector values of the scripts
        gameManager.firstTurner = firstTurner;
        gameManager.throwable = throwableObject;
        gameManager.activeTurner = firstTurner;
        // GameManager gets the results of Engine.Prefab, not the built objects themselves.
        gameManager.turnerPrefab = Engine.Prefab(turnerPrefab);
        gameManager.obstaclePrefab = Engine.Prefab(obstaclePrefab);
        gameManager.spikePrefab = Engine.Prefab(spikePrefab);
        gameManager.cameraHolder = cameraHolder;
        gameManager.camera = camera;
        gameManager.scoreText = scoreText;
        // The turner speed range is 60 to 150 and the size range 0.8 to 1.4; the first turner's 30
        // lies outside the speed range.
        gameManager.minTurnerSpeed = 60;
        gameManager.maxTurnerSpeed = 150;
        gameManager.minTurnerSize = 0.8f;
        gameManager.maxTurnerSize = 1.4f;
        gameManager.obstacleDistance = 0.9f;
        gameManager.scoreManager = scoreManager;
        gameManager.uIManager = uIManager;
        gameManager.adsManager = adsManager;
        gameManager.themeManager = themeManager;
        gameManager.localizationManager = localizationManager;
        gameManager.congratsText = congratsText.gameObject;
        gameManager.showAdsGameFrequency = 3;
        gameManager.showAdsTimeFrequency = 120;
        gameManager.continueScreenOpenThreshold = 3;
        gameManager.gameOverBlocker = gameOverBlocker;
        scoreManager.scoreText = scoreText;
        throwable.gameManager = gameManager;
        throwable.scoreManager = scoreManager;
        boundary.gameManager = gameManager;
        adsManager.bannerStatus = bannerStatus;
        adsManager.interstitialStatus = interstitialStatus;
        adsManager.rewardedStatus = rewardedStatus;
        adsManager.requestFrequency = 1;
        // Assignments run right to left: customize.coinText and then adsManager.coinText both
        // receive the one coins label. DailyRewardManager and CollectStars get that label too.
        adsManager.coinText = customize.coinText = coinText;
        dailyRewardManager.localizationManager = localizationManager;
        dailyRewardManager.hours = 24;
        dailyRewardManager.rewardAmount = 50;
        dailyRewardManager.dailyRewardButton = giftButton;
        dailyRewardManager.dailyRewardText = main.giftText;
        dailyRewardManager.coinText = coinText;
        dailyRewardManager.starCollector = starAnimator;
        dailyRewardManager.giftButtonAnimator = giftButton.gameObject.AddComponent<Animator>();
        main.scoreText = scoreText;
        // One chained assignment gives the same LocalizationManager to seven screens.
        main.localizationManager = gameOver.localizationManager = pause.localizationManager = customize.localizationManager =
            continueOffer.localizationManager = settings.localizationManager = quit.localizationManager = localizationManager;
        customize.gameManager = gameManager;
    }

    private static GameObject Node(string name, GameObject parent, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        var node = new GameObject(name) { tag = tag };
        // A null parent makes a root object. Positions are local, so x and y are offsets from the
        // parent.
        node.transform.parent = parent?.transform;
        node.transform.localPosition = new Vector3(x, y, 0);
        node.SetActive(active);
        return node;
    }

    /// <summary>
    /// Lets a Button, Animator or other component serve as the parent through its GameObject.
    /// </summary>
    private static Text Label(string name, Component parent) { return Label(name, parent.gameObject); }

    /// <summary>
    /// Text defaults to empty, and Show skips empty texts, so such labels print nothing until a
    /// script fills them.
    /// </summary>
    private static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Each button is an Image plus a Button with one click listener.
    /// </summary>
    private static Button ButtonNode(string name, GameObject parent, Action onClick)
    {
        GameObject node = Node(name, parent);
        node.AddComponent<Image>();
        Button button = node.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    private static Animator WatchAdButton(GameObject parent, Action onClick)
    {
        return ButtonNode("WatchAd", parent, onClick).gameObject.AddComponent<Animator>();
    }

    /// <summary>
    /// A shop button holds a hidden selectedImage, the item picture 0.2 above the centre, and a
    /// price label on a background 0.4 below.
    /// </summary>
    private static Button ShopButton(string name, GameObject parent, Action onClick, Sprite sprite)
    {
        Button button = ButtonNode(name, parent, onClick);
        button.gameObject.AddComponent<Animator>();
        Node("selectedImage", button.gameObject, active: false).AddComponent<Image>();
        Node("Image", button.gameObject, 0, 0.2f).AddComponent<Image>().sprite = sprite;
        GameObject price = Node("PriceBackground", button.gameObject, 0, -0.4f);
        price.AddComponent<Image>();
        Label("Text", price);
        return button;
    }

    /// <summary>
    /// Turners are tagged Turner, turn in direction 1, start with an empty obstacle list and have a
    /// trigger of radius 1. The visual is scaled to 0.535.
    /// </summary>
    private static GameObject Turner(string name, float turningSpeed)
    {
        GameObject node = Node(name, null, 0, 0, "Turner");
        Turner turner = node.AddComponent<Turner>();
        turner.turningSpeed = turningSpeed;
        turner.turningDirection = 1;
        turner.obstacles = new List<GameObject>();
        Trigger(node, 1);
        Node("Visual", node).AddComponent<SpriteRenderer>().transform.localScale = Vector3.one * 0.535f;
        return node;
    }

    private static void Trigger(GameObject node, float radius)
    {
        CircleCollider2D collider = node.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = true;
    }

    /// <summary>
    /// A sprite carries only a name, which is what Show prints.
    /// </summary>
    private static Sprite Sprite(string name) { return new Sprite { name = name }; }

    private static Sprite[] Sprites(string name, int count)
    {
        // Names get an index suffix: Sprites("ball", 4) gives ball_0 to ball_3.
        return Enumerable.Range(0, count).Select(i => Sprite(name + "_" + i)).ToArray();
    }

    private static AudioClip Clip(string name) { return new AudioClip { name = name }; }
}
