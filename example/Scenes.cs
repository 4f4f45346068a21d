// The example host's scenes: each builder does what Unity does with a scene file, creating the
// objects with the game's scripts and wiring their inspector fields. Indexed as in the build
// settings: 0 splash, 1 main menu, 2 vehicle selection, 3 level selection, 4 gameplay.
using System;
using System.Linq;
using EVP;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using AudienceNetwork;

public static class Scenes
{
    /// <summary>
    /// Each builder's position in this array is its scene index, so the NextScene, previousScene
    /// and PreviousScene numbers set below point into it: 1 is MainMenu, 2 VehicleSelection, 3
    /// LevelSelect and 4 Gameplay. Reordering the array would change which builder each of those
    /// numbers reaches.
    /// </summary>
    public static readonly Action[] All = { Splash, MainMenu, VehicleSelection, LevelSelect, Gameplay };

    // The scene controller's ClickSoundPlay, first in each of the scene's buttons' click lists.
    static UnityAction clickSound;

    /// <summary>
    /// The constructor adds the components in types while the object is still active. Only after
    /// that is the object parented and, when active is false, switched off. A null parent leaves it
    /// at the scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Goes through Make with no types, so the object is always active and T is added after
    /// parenting; Add never creates an inactive object.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// The Text sits on its own object named name, which is the name Program's screen output prints
    /// beside the text.
    /// </summary>
    static Text Label(string name, Transform parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// A panel holds a Text that names it.
    /// </summary>
    static GameObject Panel(string name, Transform parent = null, bool active = true)
    {
        GameObject panel = Make(name, parent, active);
        Label(name + "Title", panel.transform, name);
        return panel;
    }

    /// <summary>
    /// The object carries an Image and a Button, and its label child repeats the name. Program's
    /// click command finds the button by that name.
    /// </summary>
    static Button Click(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Make(name, parent, true, typeof(Image), typeof(Button));
        Label(name + "Label", go.transform, name);
        // clickSound is read when the button is made, not when it is clicked, so each builder must
        // set it before its first Click. Because this listener is added first, the sound runs
        // before the button's own action.
        if (clickSound != null) go.GetComponent<Button>().onClick.AddListener(clickSound);
        // A null onClick leaves at most the click sound on the list, as with the store, level and
        // steering buttons.
        if (onClick != null) go.GetComponent<Button>().onClick.AddListener(onClick);
        return go.GetComponent<Button>();
    }

    /// <summary>
    /// The Filled type is what makes Program's screen output print fillAmount; a new bar prints
    /// 0.00.
    /// </summary>
    static Image Bar(string name, Transform parent)
    {
        Image bar = Add<Image>(name, parent);
        bar.type = Image.Type.Filled;
        bar.fillAmount = 0;
        return bar;
    }

    /// <summary>
    /// Fields take either this object or its AudioSource, depending on their type.
    /// </summary>
    static GameObject Sound(string name, Transform parent) => Make(name, parent, true, typeof(AudioSource));

    /// <summary>
    /// The collider is added before the other types, and position is local to parent, or world when
    /// parent is null. The size is the collider's full extent, so a size of 8 spans 4 either side
    /// of the centre.
    /// </summary>
    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger, params Type[] types)
    {
        GameObject go = Make(name, parent, true, new[] { typeof(BoxCollider) }.Concat(types).ToArray());
        go.transform.localPosition = position;
        go.GetComponent<BoxCollider>().size = size;
        go.GetComponent<BoxCollider>().isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// Clearing clickSound keeps a listener from a previously built scene's controller off the
    /// dialog buttons below, which are made before any controller exists here.
    /// </summary>
    static void Splash()
    {
        clickSound = null;
        // Later scenes reach this manager only through AdsManager.instance, as in MainMenu's
        // Privacy, RewardedVideo and Sponsored buttons.
        AdsManager ads = Add<AdsManager>("AdsManager");
        ads.rateUsLink = "https://store.example/apps/driving-game";
        ads.moreAppsLink = "https://store.example/developer/apps";
        ads.is3BeesGame = true;
        ads.RewardedVideoActive = true;
        ads.BannerAndroidId = "admob-banner";
        ads.InterstitialAndroidId = "admob-interstitial";
        ads.UnityAd_AndroidId = "unity-game";
        ads.FB_Banner_AndroidID = "fb-banner";
        ads.FB_Interstitial_AndroidID = "fb-interstitial";
        ads.BannerIOSId = "admob-banner-ios";
        ads.InterstitialIOSId = "admob-interstitial-ios";
        ads.UnityAd_IOSId = "unity-game-ios";
        ads.FB_Banner_IOSID = "fb-banner-ios";
        ads.FB_Interstitial_IOSID = "fb-interstitial-ios";
        // The dialog is an active child of the ads object, so its three buttons are clickable at
        // once.
        ads.GDPRDialoge = Panel("GDPRDialog", ads.transform);
        // Agree and Disagree differ only in the flag, true and false, passed to SetGDPRActivation.
        Click("Agree", ads.GDPRDialoge.transform, () => ads.SetGDPRActivation(true));
        Click("Disagree", ads.GDPRDialoge.transform, () => ads.SetGDPRActivation(false));
        Click("PrivacyPolicy", ads.GDPRDialoge.transform, ads.PrivacyPolicy);
        Add<ApplovinCustomEvents>("ApplovinCustomEvents");

        // NextScene 1 is MainMenu's index in All.
        SplashScreenController splash = Add<SplashScreenController>("SplashScreen");
        splash.NextScene = 1;
        splash.WaitTime = 3;
        splash.LoadingScreen = Panel("LoadingScreen", splash.transform);
        // A new Slider's value is 0, so the bar prints 0.00 until something moves it.
        splash.fillBar = Add<Slider>("LoadingBar", splash.LoadingScreen.transform);
    }

    /// <summary>
    /// Only this builder adds an EventSystem.
    /// </summary>
    static void MainMenu()
    {
        Add<EventSystem>("EventSystem");
        MainMenuController menu = Add<MainMenuController>("MainMenu");
        Transform ui = menu.transform;
        menu.NextScene = 2;
        menu.ClickSound = Sound("ClickSound", ui);
        // This is bound to this menu's instance and set before the menu's buttons are built; the
        // EventSystem and controller are made first but are not buttons.
        clickSound = menu.ClickSoundPlay;
        // The three control buttons pass 0, 1 and 2 in the order Buttons, Accelo, SteerWheel, and
        // each is also stored on the menu.
        menu.Buttons = Click("Buttons", ui, () => menu.ChangeControlType(0));
        menu.Accelo = Click("Accelo", ui, () => menu.ChangeControlType(1));
        menu.SteerWheel = Click("SteerWheel", ui, () => menu.ChangeControlType(2));
        Click("Play", ui, menu.PlayButton);
        Click("RateUs", ui, menu.RateUs);
        Click("MoreApps", ui, menu.MoreApps);
        // These lambdas read AdsManager.instance when clicked, not when built, so they use
        // whichever instance exists at that moment.
        Click("Privacy", ui, () => AdsManager.instance.PrivacyPolicy());
        Click("RewardedVideo", ui, () => AdsManager.instance.ShowRewardedVideo());
        Click("Sponsored", ui, () => AdsManager.instance.ShowNativeAd_FB());
        // The panel starts inactive, so ExitYes and ExitNo cannot be clicked until something shows
        // it; ExitNo calls InitilizeUI.
        menu.ExitPannel = Panel("ExitPannel", ui, false);
        Click("ExitYes", menu.ExitPannel.transform, menu.ExitButton);
        Click("ExitNo", menu.ExitPannel.transform, menu.InitilizeUI);
        Add<NativeAdScene>("NativeAdScene");

        PurchaseHandler purchases = Add<PurchaseHandler>("PurchaseHandler");
        purchases.RemoveAdsProductId = "remove_ads";
        purchases.UnlockAllTruckProductId = "unlock_all";
        // The store buttons' product ids repeat the two ids set on the handler just above,
        // RemoveAds then UnlockAll.
        purchases.removeAds = new[] { StoreButton("RemoveAds", ui, purchases, "remove_ads"), StoreButton("UnlockAll", ui, purchases, "unlock_all") };
        // itemIds and itemValues are parallel arrays, so "unlock_all" pairs with 100000.
        StoreWindow store = Panel("StoreWindow", ui).AddComponent<StoreWindow>();
        store.itemIds = new[] { "unlock_all" };
        store.itemValues = new[] { 100000 };
        store.CashPreferenceName = "Coins";
        store.CashText = Label("Cash", store.transform, "");
    }

    /// <summary>
    /// The button's click list holds only the scene's click sound. Purchase results reach the
    /// handler through the IAPButton's complete and failed events instead.
    /// </summary>
    static GameObject StoreButton(string name, Transform parent, PurchaseHandler purchases, string productId)
    {
        IAPButton button = Click(name, parent, null).gameObject.AddComponent<IAPButton>();
        button.productId = productId;
        button.onPurchaseComplete.AddListener(purchases.onPurchaseInAppSuccess);
        button.onPurchaseFailed.AddListener(purchases.onPurchaseInAppFailed);
        return button.gameObject;
    }

    static void VehicleSelection()
    {
        PlayerSelection selection = Add<PlayerSelection>("PlayerSelection");
        Transform ui = selection.transform;
        // Scene 3 is the level selection and scene 1 the main menu.
        selection.NextScene = 3;
        selection.previousScene = 1;
        selection.lerpSpeed = 3;
        selection.clickSound = Sound("ClickSound", ui);
        clickSound = selection.ClickSoundPlay;
        // e and SelectionUI are the same object, so every field set through e below lands on the
        // selection.
        SelectionElements e = selection.SelectionUI = new SelectionElements();
        e.LoadingScreen = Panel("LoadingScreen", ui);
        e.fillbar = Add<Slider>("LoadingBar", e.LoadingScreen.transform);
        e.ShowPlayerArea = Panel("PlayerArea", ui);
        Transform area = e.ShowPlayerArea.transform;
        e.speedBar = Bar("SpeedBar", area);
        e.handlingBar = Bar("HandlingBar", area);
        e.PowerBar = Bar("PowerBar", area);
        e.Name = Label("VehicleName", area, "");
        e.LockImage = Panel("Locked", area);
        e.CoinsText = Label("Coins", ui, "");
        e.PriceText = Label("Price", area, "");
        e.PlayButton = Click("Select", area, selection.PlayLevel);
        e.NextButton = Click("Next", area, selection.Next).gameObject;
        e.PreviousButton = Click("Previous", area, selection.Previous).gameObject;
        e.PurchaseButton = Click("Buy", area, selection.PurchasePlayer).gameObject;
        // The panel starts hidden. Its Ok button hides it again and reshows the player area,
        // leaving both as they were before the panel appeared.
        e.NotEnoughCoinsPannel = Panel("NotEnoughCoinsPannel", ui, false);
        Click("NotEnoughCoinsOk", e.NotEnoughCoinsPannel.transform, () =>
        {
            e.NotEnoughCoinsPannel.SetActive(false);
            e.ShowPlayerArea.SetActive(true);
        });
        Click("Back", ui, selection.BackButton);

        // The showroom vehicles are made as this object's children.
        ObjectRotator turntable = Add<ObjectRotator>("Turntable");
        turntable.RotarSpeed = 30;
        string[] names = { "City Taxi", "Family Sedan", "Sports Coupe", "Stretch Limo" };
        int[] prices = { 0, 0, 500, 1500 };
        // prices is indexed by each name's position, so the two arrays must be the same length.
        // For i = 0 to 3: Speed is 60, 70, 80, 90; Handling is 75, 70, 65, 60; Power is 50, 65,
        // 80, 95. The first two vehicles cost 0.
        selection.Players = names.Select((name, i) => new PlayerAttributes
        {
            PlayerName = name,
            Price = prices[i],
            Speed = 60 + 10 * i,
            Handling = 75 - 5 * i,
            Power = 50 + 15 * i,
            PlayerObject = ShowroomVehicle("ShowroomVehicle" + (i + 1), turntable.transform)
        }).ToArray();
    }

    /// <summary>
    /// Builds an object named, for example, ShowroomVehicle1 under the turntable, with four empty
    /// children Wheel1 to Wheel4 as its wheelMesh.
    /// </summary>
    static GameObject ShowroomVehicle(string name, Transform turntable)
    {
        RotatWheel wheels = Add<RotatWheel>(name, turntable);
        wheels.speed = 6;
        wheels.wheelMesh = Enumerable.Range(1, 4).Select(i => Make("Wheel" + i, wheels.transform).transform).ToArray();
        return wheels.gameObject;
    }

    static void LevelSelect()
    {
        LevelSelection levels = Add<LevelSelection>("LevelSelection");
        Transform ui = levels.transform;
        // NextScene 4 is the gameplay scene and previousScene 2 the vehicle selection.
        // playableLevels 2 matches the two Level buttons here and the two LevelData that Gameplay
        // builds.
        levels.NextScene = 4;
        levels.previousScene = 2;
        levels.Locked = true;
        levels.playableLevels = 2;
        levels.clickSound = Sound("ClickSound", ui);
        clickSound = levels.ClickSoundPlay;
        levels.LoadingScreen = Panel("LoadingScreen", ui);
        levels.fillBar = Add<Slider>("LoadingBar", levels.LoadingScreen.transform);
        levels.LevelPannel = Panel("LevelPannel", ui);
        levels.LockedImage = new Sprite { name = "LockIcon" };
        // The level buttons carry only the click sound.
        levels.Levels = new[] { Click("Level1", levels.LevelPannel.transform, null), Click("Level2", levels.LevelPannel.transform, null) };
        // The dialog starts active; LockedOk hides it through the captured local.
        GameObject locked = levels.LevelLockedDailouge = Panel("LevelLockedDialog", ui);
        Click("LockedOk", locked.transform, () => locked.SetActive(false));
        levels.Coins = Label("Coins", ui, "");
        // ModeSelection starts hidden. Day passes false and Night passes true to
        // EnviormentModeSelection.
        levels.ModeSelection = Panel("ModeSelection", ui, false);
        Click("Day", levels.ModeSelection.transform, () => levels.EnviormentModeSelection(false));
        Click("Night", levels.ModeSelection.transform, () => levels.EnviormentModeSelection(true));
        Click("ModeBack", levels.ModeSelection.transform, levels.ModeBackButton);
        Click("Back", ui, levels.BackButton);
    }

    static void Gameplay()
    {
        // The skybox is set first so that DaySkyBox below is the same material instance that is
        // rendering at start.
        RenderSettings.skybox = new Material { name = "DaySky" };
        GamePlayController game = Add<GamePlayController>("GamePlayController");
        game.DirectionalLight = Make("DirectionalLight");
        game.DaySkyBox = RenderSettings.skybox;
        game.NightSkyBox = new Material { name = "NightSky" };
        game.PreviousScene = 1;
        // PreviousScene 1 is the main menu. NextScene 4 is this gameplay scene's own index.
        game.NextScene = 4;
        game.reasonBased = true;
        // States holds one entry, index 0. TaskComplete's OnLevelCheck(0) and any GameLoose reason
        // index both address this array.
        game.States = new[] { new GameOver { ReasonBased = "Time is up!", Icon = new Sprite { name = "ClockIcon" } } };
        game.GameWinDelay = 1;
        game.GameLooseDelay = 1;
        game.Debugplayer = 1;
        game.Debuglevel = 1;
        game.cameraController = Add<VehicleCameraController>("MainCamera");
        // A plain object with no Canvas component; it only groups the interface objects.
        Transform ui = Make("Canvas").transform;
        game.clickSound = Sound("ClickSound", ui);
        clickSound = game.ClickSoundPlay;
        game.TimerSound = Sound("TimerSound", ui).GetComponent<AudioSource>();
        game.FaderImage = Add<Image>("Fader", ui);
        // The Animator is added to the same object as the fader Image.
        game.FaderAnim = game.FaderImage.gameObject.AddComponent<Animator>();
        game.MiniMapRef = Add<bl_MiniMap>("MiniMap", ui);

        // e and Game_Elements are the same object.
        Game_UIElements e = game.Game_Elements = new Game_UIElements();
        e.Coins = Label("Coins", ui, "");
        e.Timer = Panel("Timer", ui);
        // The timer shows "--:--" until something writes it.
        e.Timer_txt = Label("TimerText", e.Timer.transform, "--:--");
        e.MainInstructionObj = Panel("MainInstruction", ui, false);
        e.MainInstructionText = Label("MainInstructionText", e.MainInstructionObj.transform, "");
        e.InstructionText = Label("Instruction", ui, "");
        e.turnAroundSign = Panel("TurnAroundSign", ui, false);
        e.PauseMenu = Panel("PauseMenu", ui, false);
        // Resume hides the menu, then resumes the game and then the sound, the reverse of the
        // Pause button's order below.
        Click("Resume", e.PauseMenu.transform, () =>
        {
            e.PauseMenu.SetActive(false);
            game.ResumeGame();
            game.ResumeSound();
        });
        Click("Restart", e.PauseMenu.transform, game.RestartLevel);
        Click("MainMenu", e.PauseMenu.transform, game.MainMenu);
        // 0 is passed for sound off and 1 for sound on.
        Click("SoundOff", e.PauseMenu.transform, () => game.AudioListnerPause(0));
        Click("SoundOn", e.PauseMenu.transform, () => game.AudioListnerPause(1));
        e.LevelWinPannel = Panel("LevelWinPannel", ui, false);
        Click("NextLevel", e.LevelWinPannel.transform, game.NextLevel);
        Click("WinMainMenu", e.LevelWinPannel.transform, game.MainMenu);
        e.LastLevelWinPannel = Panel("LastLevelWinPannel", ui, false);
        Click("LastWinMainMenu", e.LastLevelWinPannel.transform, game.MainMenu);
        e.LevelLoosePannel = Panel("LevelLoosePannel", ui, false);
        Click("Retry", e.LevelLoosePannel.transform, game.RestartLevel);
        Click("LooseMainMenu", e.LevelLoosePannel.transform, game.MainMenu);
        e.GameOverReasonObject = Panel("GameOverReason", ui, false);
        e.GameOverLogo = Add<Image>("GameOverLogo", e.GameOverReasonObject.transform);
        e.GameOverText = Label("GameOverText", e.GameOverReasonObject.transform, "");
        // The win, lose, last-win, reason and loading panels all start hidden, so their buttons
        // stay unclickable until a panel is shown.
        e.LoadingScreen = Panel("LoadingScreen", ui, false);

        // Every control button sits under this active panel; hiding it takes them all out of reach
        // of Program's click.
        game.PlayerControls = Panel("PlayerControls", ui);
        Transform controls = game.PlayerControls.transform;
        inputController input = game.InputControllerRef = Add<inputController>("InputController", ui);
        // The steering buttons carry only the click sound.
        input.LeftButton = Click("SteerLeft", controls, null).gameObject;
        input.RightButton = Click("SteerRight", controls, null).gameObject;
        input.SteerWheel = Panel("SteeringWheel", controls);
        input.BrakeButtonPos = Make("BrakeButtonSlot", controls, true, typeof(RectTransform));
        input.BrakeAcceloPos = Make("BrakeAcceleratorSlot", controls, true, typeof(RectTransform));
        input.Brake = Make("Brake", controls, true, typeof(RectTransform));
        Click("Pause", controls, () =>
        {
            game.PauseGame();
            e.PauseMenu.SetActive(true);
            game.PauseSound();
        });
        // MapZoom opens the map panel after MiniMapZoom. CloseMap hides the panel and resumes the
        // game.
        GameObject bigMap = Panel("BigMap", ui, false);
        Click("MapZoom", controls, () =>
        {
            game.MiniMapZoom();
            bigMap.SetActive(true);
        });
        Click("CloseMap", bigMap.transform, () =>
        {
            bigMap.SetActive(false);
            game.ResumeGame();
        });
        // Builds four entries: index i − 1 holds Vehicle i and its group Controls i, one for each
        // of the four showroom vehicles.
        game.Player = Enumerable.Range(1, 4).Select(i =>
        {
            // Each vehicle's control group holds its own lights and horn buttons.
            CanvasGroup group = Make("Controls" + i, controls, true, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            // Each group has buttons named Lights and Horn. Program's click takes the first
            // active, interactable one that no canvas group above it blocks, so which vehicle's
            // button responds rests on the other groups' settings and then on object order.
            Click("Lights", group.transform, input.flashLight);
            Click("Horn", group.transform, input.PlayHorn);
            return new Players_Obj_Controls { PlayerOBJ = Vehicle(i), PlayerControls = group };
        }).ToArray();

        game.TrafficObj = Make("Traffic");
        // The traffic car is a trigger box, 2 by 1.5 by 4, at x 3 and z 28.5 under the Traffic
        // object.
        Box("TrafficCar", game.TrafficObj.transform, new Vector3(3, 0, 28.5f), new Vector3(2, 1.5f, 4), true, typeof(Rigidbody), typeof(NavMeshAgent), typeof(navMove));

        GroundMaterialManager ground = Add<GroundMaterialManager>("GroundMaterials");
        PhysicMaterial asphalt = new PhysicMaterial { name = "Asphalt" }, grass = new PhysicMaterial { name = "Grass" };
        // The entries and the Road and Grass colliders below share these two material instances.
        // Asphalt's tire renderer and emitter sit on the manager's own object; grass is Soft, with
        // grip 0.7 and drag 0.6.
        ground.groundMaterials = new[]
        {
            new GroundMaterial { physicMaterial = asphalt, marksRenderer = ground.gameObject.AddComponent<TireMarksRenderer>(), particleEmitter = ground.gameObject.AddComponent<TireParticleEmitter>() },
            new GroundMaterial { physicMaterial = grass, surfaceType = GroundMaterial.SurfaceType.Soft, grip = 0.7f, drag = 0.6f }
        };
        // The grounds the entries name, below the levels' triggers: a road, grass on its right.
        Box("Road", null, new Vector3(0, -2.5f, 50), new Vector3(8, 0.4f, 110), false).GetComponent<BoxCollider>().sharedMaterial = asphalt;
        // Centred at x 14 and 20 wide, the grass spans x 4 to 24, meeting the road, which is 8
        // wide about x 0, at x 4. Both grounds span z −5 to 105, and their tops are at y −2.3.
        Box("Grass", null, new Vector3(14, -2.5f, 50), new Vector3(20, 0.4f, 110), false).GetComponent<BoxCollider>().sharedMaterial = grass;

        // This spawn point, at the origin, is shared by both levels.
        Transform spawn = Make("SpawnPoint").transform;
        // Index 0 is Level1 and index 1 is Level2, matching the Level1 and Level2 buttons in level
        // selection.
        game.Levels = new[] { DriveLevel(spawn, ui), TaxiLevel(spawn, ui, game) };
    }

    static GameObject Vehicle(int number)
    {
        // The body box is 4.4 long, so it spans z −2.2 to 2.2 about the vehicle's origin.
        GameObject vehicle = Box("Vehicle" + number, null, Vector3.zero, new Vector3(2, 1.5f, 4.4f), false, typeof(Rigidbody), typeof(VehicleController), typeof(VehicleStandardInput), typeof(VehicleNitro), typeof(RigidbodyImpulse));
        vehicle.tag = "Player";
        vehicle.GetComponent<VehicleNitro>().mode = VehicleNitro.Mode.Impulse;
        for (int i = 1; i <= 3; i++)
        {
            // z = 3 − 1.5 × i gives 1.5, 0 and −1.5 for i = 1, 2 and 3: front, middle and rear of
            // the body. Each child is tagged Collider1, Collider2 or Collider3.
            Box("Collider" + i, vehicle.transform, new Vector3(0, 0, 3 - 1.5f * i), new Vector3(1.6f, 1, 0.4f), false).tag = "Collider" + i;
        }
        VehicleController body = vehicle.GetComponent<VehicleController>();
        // The head light, brake lights and inside camera start inactive.
        body.HeadLight = Make("HeadLight", vehicle.transform, false);
        body.brakeLights = Make("BrakeLights", vehicle.transform, false);
        body.Horn = Sound("Horn", vehicle.transform).GetComponent<AudioSource>();
        body.Cam = Make("InsideCamera", vehicle.transform, false);
        body.centerOfMass = Make("CenterOfMass", vehicle.transform).transform;
        // side −1 builds the left path and 1 the right.
        body.PassengersPaths = new[] { SeatPath("LeftSeatPath", "LeftSeat", vehicle.transform, -1), SeatPath("RightSeatPath", "RightSeat", vehicle.transform, 1) };
        // The input drives this same vehicle's controller.
        vehicle.GetComponent<VehicleStandardInput>().target = body;
        Sound("EngineSound", vehicle.transform).tag = "PlayerSound";
        return vehicle;
    }

    /// <summary>
    /// A path from beside the vehicle to a seat, with a PassengerAnimCheck half way.
    /// </summary>
    static GameObject SeatPath(string name, string tag, Transform vehicle, float side)
    {
        // The path object is tagged with the seat name, LeftSeat or RightSeat.
        PathManager path = Add<PathManager>(name, vehicle);
        path.tag = tag;
        // The waypoints lie at side × 3, 1.5 and 0.5 from the vehicle's centre. On the left side
        // that is x −3, −1.5 and −0.5, walking inward.
        path.waypoints = new[] { 3f, 1.5f, 0.5f }.Select((x, i) =>
        {
            Transform point = Make("Waypoint" + i, path.transform).transform;
            point.localPosition = new Vector3(side * x, 0, 0);
            return point;
        }).ToArray();
        // The check sits at side × 1.5, on the middle waypoint, as a 0.3 by 1 by 0.3 trigger.
        Box("AnimCheck", path.transform, new Vector3(side * 1.5f, 0, 0), new Vector3(0.3f, 1, 0.3f), true, typeof(PassengerAnimCheck)).tag = "PassengerAnimChecker";
        return path.gameObject;
    }

    /// <summary>
    /// Each tier pays one coins reward. Per LevelRewardTier, it applies when the whole minutes left
    /// lie between minTime and maxTime inclusive.
    /// </summary>
    static LevelRewardTier Tier(int minTime, int maxTime, int coins)
    {
        return new LevelRewardTier { MinTime = minTime, MaxTime = maxTime, RewardInfo = new[] { new RewardInfo { RewardAmount = coins, reward_type = new RewardType { coins = true } } } };
    }

    /// <summary>
    /// Level 1: a timed drive past an event trigger to a finish point.
    /// </summary>
    static LevelData DriveLevel(Transform spawn, Transform ui)
    {
        // The level starts inactive, so its finish, trigger and barrel are not active in hierarchy
        // until Level1 is switched on.
        GameObject level = Make("Level1", null, false);
        GameObject finish = Box("FinishPoint", level.transform, new Vector3(0, 0, 60), new Vector3(8, 4, 4), true, typeof(ObjectiveCompletion));
        // Driving +z from the spawn at the origin, the car passes this trigger at z 25 before the
        // finish at z 60. Both are 8 wide, the road's width.
        EventCollisionTrigger trigger = Box("EventTrigger", level.transform, new Vector3(0, 0, 25), new Vector3(8, 4, 2), true, typeof(EventCollisionTrigger)).GetComponent<EventCollisionTrigger>();
        trigger.myEvent = new UnityEvent();
        // The event is created here and its one listener calls ApplyForce(100) on this same
        // trigger.
        trigger.myEvent.AddListener(() => trigger.ApplyForce(100));
        Transform barrelSpawn = Make("BarrelSpawn", level.transform).transform;
        // The level sits at the origin, so this world position is also local: x −4, the road's
        // left edge.
        barrelSpawn.position = new Vector3(-4, 0, 40);
        // The limit is 1:30. Finishing with 1:10 left counts 1 whole minute, so the 250 tier pays;
        // under a minute left pays 100. Traffic is on only in this level.
        return new LevelData
        {
            LevelObj = level,
            MainInstructions = "Drive to the finish point before the time runs out.",
            Objectives = new[] { new Objective { FinishPoint = finish, Instructions = "Reach the finish point" } },
            Items = new[] { new LevelItem { ItemObj = Make("Barrel", level.transform), ItemSpawnPosition = barrelSpawn } },
            MainPlayer = new PlayerSpawn { index = 0, SpawnPosition = spawn },
            Traffic = true,
            IstimeBased = true,
            Minutes = 1,
            Seconds = 30,
            GiveReward = true,
            LevelReward = new[] { Tier(0, 0, 100), Tier(1, 1, 250) }
        };
    }

    /// <summary>
    /// Level 2: a taxi run, two passengers from the pick-up zone to the drop zone.
    /// </summary>
    static LevelData TaxiLevel(Transform spawn, Transform ui, GamePlayController game)
    {
        // The helper is made at the scene root, not under Level2. Its Passengers array is empty;
        // the passengers go to the two checkers instead.
        GameObject level = Make("Level2", null, false);
        PassengerHelper helper = Add<PassengerHelper>("PassengerHelper");
        helper.tag = "PassengerHelper";
        helper.PathLimit = 2;
        helper.Passengers = new Passenger[0];
        // The speed panel starts hidden. Its buttons pass 1 and 2 to AnimSpeed.
        helper.AnimSpeedControl = Panel("AnimSpeedControl", ui, false);
        Click("NormalSpeed", helper.AnimSpeedControl.transform, () => helper.AnimSpeed(1));
        Click("FastSpeed", helper.AnimSpeedControl.transform, () => helper.AnimSpeed(2));
        Passenger[] passengers = Enumerable.Range(1, 2).Select(i =>
        {
            Passenger passenger = new Passenger();
            // The passengers stand at x 6, z 31 and 34, on the grass, within the pick-up zone's z
            // range of 24 to 36.
            passenger.Obj = Box("Passenger" + i, level.transform, new Vector3(6, 0, 28 + 3 * i), new Vector3(0.5f, 1.8f, 0.5f), false, typeof(Animator), typeof(splineMove), typeof(Rigidbody));
            passenger.Obj.tag = "Passenger";
            // A body of its own, moved by its walker, so that its seat path's triggers meet it in the vehicle.
            passenger.Obj.GetComponent<Rigidbody>().isKinematic = true;
            passenger.Obj.GetComponent<splineMove>().speed = 1.5f;
            return passenger;
        }).ToArray();

        // Centred at z 30 and 6 by 12, the pick-up zone spans x −3 to 3 and z 24 to 36.
        ParkingChecker pickup = Box("PickupZone", level.transform, new Vector3(0, 0, 30), new Vector3(6, 3, 12), true, typeof(bl_MiniMapItem), typeof(ParkingChecker)).GetComponent<ParkingChecker>();
        pickup.ParkingBar = Panel("PickupParkingBar", ui, false);
        pickup.fillBar = Bar("PickupFill", pickup.ParkingBar.transform);
        pickup.WaitTime = 2;
        pickup.gamePlayContRef = game;
        pickup.PassengerHelper = helper;
        pickup.PickFrom1Location = true;
        pickup.P = passengers;

        // The drop zone spans z 78 to 90, inside the road's length of −5 to 105.
        DropParkingChecker drop = Box("DropZone", level.transform, new Vector3(0, 0, 84), new Vector3(6, 3, 12), true, typeof(bl_MiniMapItem), typeof(DropParkingChecker)).GetComponent<DropParkingChecker>();
        drop.parkingBar = Panel("DropParkingBar", ui, false);
        drop.fillBar = Bar("DropFill", drop.parkingBar.transform);
        drop.WaitTime = 2;
        drop.gamePlayContRef = game;
        drop.PassengerHelper = helper;
        drop.PickFrom1Location = true;
        // The drop checker gets the same array instance as pickup.P, so both see the same
        // Passenger objects.
        drop.Passengers = passengers;

        // Objectives run pick-up then drop. Items is an empty array, not null. The limit is 3:00,
        // since Seconds is left 0, so the 2-to-3-minute tier pays 500 and Traffic stays off.
        return new LevelData
        {
            LevelObj = level,
            MainInstructions = "Pick up the passengers and drive them to the hotel.",
            Objectives = new[]
            {
                new Objective { FinishPoint = pickup.gameObject, Instructions = "Park in the pick-up zone" },
                new Objective { FinishPoint = drop.gameObject, Instructions = "Park in the drop zone at the hotel" }
            },
            Items = new LevelItem[0],
            MainPlayer = new PlayerSpawn { index = 0, SpawnPosition = spawn },
            IstimeBased = true,
            Minutes = 3,
            GiveReward = true,
            LevelReward = new[] { Tier(0, 0, 100), Tier(1, 1, 250), Tier(2, 3, 500) }
        };
    }
}
