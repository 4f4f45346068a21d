/*
 * Drives the game's scenes through helpers of the GameTest base. Run takes command strings such as
 * "wait 0.5", "click Play", "key Escape" and "call Type.Method arg", and ToMenu, ToLevel, Drive
 * and PickUp reach common starting points. Each test then checks what the game leaves behind:
 * objects found by name, PlayerPrefs values, the Scene index, Time.timeScale and
 * AudioListener.volume, and Logs, where ad, store and URL calls appear as tagged lines. Some tests
 * act on the game directly to reach cases the commands alone cannot: they set LevelTime or coins,
 * switch ad fill or the platform, or call a purchase callback.
 */
using AdStandIns;
using AudienceNetwork;
using EVP;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a feature, played through the example's scenes.
/// </summary>
public class FeatureTests : GameTest
{
    [Fact]
    public void Splash_WaitsThenLoadsTheMenuWithAProgressBar()
    {
        // The bar must be absent at 2.9 s and present at 3.05 s, so the splash hands over between
        // the two; scene 0 is still current at 3.05 s, and the menu, scene 1, must be loaded by
        // 3.25 s.
        Run("wait 2.9");
        Assert.Null(Find("LoadingBar"));
        Run("wait 0.15");
        Assert.True(Find<Slider>("LoadingBar").value > 0);
        Assert.Equal(0, Scene);
        Run("wait 0.2");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void Consent_IsAskedOnceThenSavedAndPassedOnAndAdsStart()
    {
        // At 0.1 s the consent dialog is up and no interstitial has been requested, so ads wait
        // for an answer.
        Run("wait 0.1");
        Assert.NotNull(Find("GDPRDialog"));
        Assert.DoesNotContain("[AdMob] load interstitial admob-interstitial", Logs);
        Run("click Disagree");
        Assert.Null(Find("GDPRDialog"));
        Assert.Equal(0, PlayerPrefs.GetInt("GDPRPolicy"));
        Assert.Contains("[UnityAds] metadata gdpr [consent, false]", Logs);
        Assert.Contains("[AppLovin] user consent false", Logs);
        Assert.Contains("[Chartboost] restrict data collection True", Logs);
        Assert.Contains("[AdMob] load interstitial admob-interstitial", Logs);

        // Logs are cleared and the scenes restarted while the saved answer stays in PlayerPrefs,
        // so the checks below see only the second launch: no dialog, and the interstitial loads
        // straight away.
        Logs.Clear();
        Engine.Start(Scenes.All);
        Run("wait 0.1");
        Assert.Null(Find("GDPRDialog"));
        Assert.Contains("[AdMob] load interstitial admob-interstitial", Logs);
    }

    [Fact]
    public void Ads_EachPlacementIsServed()
    {
        ToMenu();
        Assert.Contains("[AudienceNetwork] show banner TOP", Logs);
        Run("click Sponsored", "click RewardedVideo");
        Assert.True(NativeAdScene.instance.adShown);
        Assert.Contains("[AppLovin] show rewarded", Logs);
        // A load logged after the first show means the rewarded ad is fetched again once it has
        // been shown.
        Assert.True(Logs.LastIndexOf("[AppLovin] load rewarded") > Logs.IndexOf("[AppLovin] show rewarded"));

        Run("click Play", "wait 0.5", "click Back", "wait 0.5");
        ToLevel(1, inMenu: true);
        // Over the trip to the vehicle screen and back and the level start, exactly two
        // interstitials must be shown, both from the Audience Network and none from AdMob.
        Assert.Equal(2, Logs.FindAll(l => l == "[AudienceNetwork] show interstitial").Count);
        Assert.DoesNotContain("[AdMob] show interstitial", Logs);
        Assert.True(Logs.LastIndexOf("[AppLovin] load interstitial") > Logs.IndexOf("[AppLovin] show interstitial"));
        Assert.Contains("[AudienceNetwork] dispose banner", Logs);
        Run("key Escape");
        Assert.Contains("[Chartboost] show interstitial Default", Logs);
        Run("click Resume");
        Drive(1, 6, false);
        Run("wait 2");
        Assert.Contains("[UnityAds] show video", Logs);

        // On an iPhone each network gets its iOS id; the AdMob banner stands in for a failed one.
        Engine.Platform = RuntimePlatform.IPhonePlayer;
        // With Audience Network fill turned off, its banner fails, which is why the list below
        // expects an AdMob banner load beside the Audience Network attempts.
        AdFill.AudienceNetwork = false;
        Run("call AdsManager.InitAllAds");
        foreach (string load in new[] { "[AudienceNetwork] load banner fb-banner-ios", "[AdMob] load banner admob-banner-ios", "[AdMob] load interstitial admob-interstitial-ios", "[UnityAds] initialize unity-game-ios", "[AudienceNetwork] load interstitial fb-interstitial-ios" })
        {
            Assert.Contains(load, Logs);
        }
    }

    [Fact]
    public void Links_OpenTheirAddresses()
    {
        ToMenu();
        Run("click RateUs", "click MoreApps", "click Privacy");
        Assert.Contains("Application.OpenURL https://store.example/apps/driving-game", Logs);
        Assert.Contains("Application.OpenURL https://store.example/developer/apps", Logs);
        Assert.Contains("Application.OpenURL https://privacy.example/policy-a", Logs);
    }

    [Fact]
    public void MainMenu_SavesAndHighlightsControlTypeAndBackOpensExit()
    {
        // 3.5 s is past the 3.25 s by which the menu has loaded; with no choice saved yet, the
        // button named Buttons is the selected one.
        Run("wait 3.5");
        Assert.Equal("Buttons", EventSystem.current.currentSelectedGameObject.name);
        Run("click SteerWheel");
        Assert.True(Find<AudioSource>("ClickSound").isPlaying);
        Assert.Equal(2, PlayerPrefs.GetInt("ControlType"));
        Assert.Equal("SteerWheel", EventSystem.current.currentSelectedGameObject.name);
        Run("key Escape");
        Assert.NotNull(Find("ExitPannel"));
        Run("click ExitNo");
        Assert.Null(Find("ExitPannel"));
        // Agree answers the consent dialog, still open from the start, and saves 1; quitting must
        // then have written PlayerPrefs to PlayerPrefs.txt as key=value lines.
        Run("click Agree", "key Escape", "click ExitYes");
        Assert.True(Engine.QuitRequested);
        Assert.Contains("GDPRPolicy=1", System.IO.File.ReadAllLines("PlayerPrefs.txt"));
    }

    [Fact]
    public void VehicleSelection_ShowsStatsLocksAndBuysWithCoins()
    {
        ToMenu();
        Run("click Play", "wait 1");
        Assert.Equal("City Taxi", Find<Text>("VehicleName").text);
        Assert.InRange(Find<Image>("SpeedBar").fillAmount, 0.5f, 0.6f);
        Assert.Null(Find("Locked"));
        Run("click Next", "click Next");
        Assert.NotNull(Find("Locked"));
        Assert.Equal("500", Find<Text>("Price").text);
        Assert.False(Find<Button>("Select").interactable);
        // The starting coins are below the 500 price, so Buy opens the not-enough-coins panel and
        // hides the player area instead of buying.
        Run("click Buy");
        Assert.NotNull(Find("NotEnoughCoinsPannel"));
        Assert.Null(Find("PlayerArea"));

        Run("click NotEnoughCoinsOk");
        // Only the in-memory count is raised. Buy takes 500 from it, leaving 300, saves and shows
        // that, and sets Player3Lock to 1 for the third vehicle.
        UserData.Instance.coins = 800;
        Run("click Buy");
        Assert.Equal(1, PlayerPrefs.GetInt("Player3Lock"));
        Assert.Equal(300, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("300", Find<Text>("Coins").text);
        Assert.Null(Find("Locked"));
        Assert.True(Find<Button>("Select").interactable);
    }

    [Fact]
    public void LevelSelection_LocksByProgressAndLoadsTheLevelInTheChosenMode()
    {
        ToMenu();
        // Play opens the vehicle screen (scene 2) and Select opens the level screen; the held
        // Escape must go back only one screen, to scene 2, not on to the menu.
        Run("click Play", "wait 0.5", "click Select", "wait 0.5", "key Escape 20");
        // A held back key goes back one screen, while it is still held.
        Assert.Equal(2, Scene);
        Run("click Select", "wait 0.5");
        // Before any win only level 1 is open, so level 2 shows the lock sprite, has no label and
        // opens the locked dialog.
        Assert.Equal("LockIcon", Find<Button>("Level2").image.overrideSprite.name);
        Assert.Null(Find("Level2Label"));
        Run("click Level2");
        Assert.NotNull(Find("LevelLockedDialog"));
        Assert.Null(Find("ModeSelection"));
        Run("click LockedOk", "click Level1");
        Assert.NotNull(Find("ModeSelection"));
        Run("click Night", "wait 0.3");
        Assert.Equal(4, Scene);
        Assert.True(GameMannager.Instance.NightMode);
        Assert.Equal(1, GameMannager.Instance.CurrentLevel);
    }

    [Fact]
    public void LevelPlay_SpawnsTheVehicleAndShowsTheBriefThenTheFinishPoint()
    {
        ToMenu();
        Run("click Play", "wait 0.5", "click Next", "click Select", "wait 0.5", "click Level1", "click Night", "wait 0.3");
        GamePlayController game = Object.FindObjectOfType<GamePlayController>();
        Assert.NotNull(Find("Vehicle2"));
        Assert.Null(Find("Vehicle1"));
        Assert.NotNull(Find("MainInstruction"));
        Assert.Null(Find("PlayerControls"));
        Assert.True(game.TimerPaused);
        Assert.NotNull(Find("FinishPoint"));
        Assert.Equal("Reach the finish point", Find<Text>("Instruction").text);
        Assert.Null(Find("DirectionalLight"));
        Assert.NotNull(Find("HeadLight"));
        Assert.Equal("NightSky", RenderSettings.skybox.name);

        // Seven seconds is long enough for the opening brief to close, which shows the controls
        // and starts the timer.
        Run("wait 7");
        Assert.Null(Find("MainInstruction"));
        Assert.NotNull(Find("PlayerControls"));
        Assert.False(game.TimerPaused);
    }

    [Fact]
    public void Timer_TurnsRedInTheLast30SecondsAndLosesAtZero()
    {
        GamePlayController game = ToLevel(1);
        Text timer = Find<Text>("TimerText");
        Assert.Equal(Color.white, timer.color);
        // 32 s less the 2.5 s waited leaves 29.5 s, inside the last 30 s, so the text turns red
        // and the timer sound plays; 31 s more runs past zero, and the text must stop at 00:00.
        game.LevelTime = 32;
        Run("wait 2.5");
        Assert.Equal(Color.red, timer.color);
        Assert.True(game.TimerSound.isPlaying);
        Run("wait 31");
        Assert.Equal("00:00", timer.text);
        Assert.Equal("Loose", GameMannager.Instance.GameStatus);
        Assert.NotNull(Find("LevelLoosePannel"));
        Assert.Equal("Time is up!", Find<Text>("GameOverText").text);
    }

    [Fact]
    public void Win_PaysByTimeLeftAndUnlocksTheNextLevel()
    {
        ToLevel(1);
        Drive(1, 6, false);
        Run("wait 2");
        Assert.NotNull(Find("LevelWinPannel"));
        // The time-based reward brings both the saved and the shown coin total to 250, and
        // UnlockedLevelIndex 2 opens level 2.
        Assert.Equal(250, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("250", Find<Text>("Coins").text);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevelIndex"));
    }

    [Fact]
    public void PauseMenu_PausesResumesRestartsAndLeaves()
    {
        GamePlayController game = ToLevel(1);
        // Escape held down must still pause only once, as the single interstitial shows; pausing
        // sets time scale 0 and removes the engine sound.
        Run("key Escape 3");
        Assert.Single(Logs.FindAll(l => l == "[Chartboost] show interstitial Default"));
        Assert.NotNull(Find("PauseMenu"));
        Assert.Equal(0, Time.timeScale);
        Assert.Null(Find("EngineSound"));
        string time = Find<Text>("TimerText").text;
        Run("wait 3", "click SoundOff");
        // The timer text is unchanged after 3 s of waiting, because game time stands still at time
        // scale 0.
        Assert.Equal(time, Find<Text>("TimerText").text);
        Assert.Equal(0, AudioListener.volume);
        Run("click SoundOn", "click Resume");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(1, Time.timeScale);
        Assert.False(game.TimerPaused);
        Assert.NotNull(Find("EngineSound"));

        Run("click MapZoom");
        Assert.Equal(0, Time.timeScale);
        Assert.True(game.TimerPaused);
        Run("click CloseMap", "click Pause", "click Restart", "wait 0.1");
        // A different GamePlayController instance shows that Restart reloaded the level rather
        // than resetting the old one.
        Assert.NotSame(game, Object.FindObjectOfType<GamePlayController>());
        Run("call GamePlayController.NextLevel", "wait 0.1");
        Assert.Equal(2, GameMannager.Instance.CurrentLevel);
        Assert.NotNull(Find("PickupZone"));
        Run("key Escape", "click MainMenu", "wait 0.1");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void Controls_FollowTheControlTypeAndDriveTheVehicle()
    {
        ToMenu();
        Run("click SteerWheel");
        ToLevel(1, inMenu: true);
        Assert.NotNull(Find("SteeringWheel"));
        Assert.Null(Find("SteerLeft"));
        Assert.Equal("BrakeButtonSlot", Find("Brake").transform.parent.name);
        Run("call GamePlayController.ChangeControlType 1", "call inputController.SwitchControlButtons");
        Assert.Null(Find("SteeringWheel"));
        Assert.Equal("BrakeAcceleratorSlot", Find("Brake").transform.parent.name);

        Rigidbody body = Find<Rigidbody>("Vehicle1");
        Run("call inputController.AccelForwardForEddy 1", "call inputController.Steer 1", "wait 1");
        // One second of throttle with full right steer must carry the car more than 2 units along
        // z and turn its yaw to between 10 and 90 degrees; positive yaw is a right turn in Unity.
        Assert.True(body.transform.position.z > 2);
        Assert.InRange(body.transform.rotation.eulerAngles.y, 10, 90);
        Run("call inputController.HandBrake 1", "wait 1.5");
        // This is exact equality, so within 1.5 s the hand brake must stop the body completely,
        // not just slow it.
        Assert.Equal(Vector3.zero, body.velocity);
        Run("call inputController.HandBrake 0", "call inputController.AccelForwardForEddy 0", "call inputController.AccelReverse 1", "wait 1");
        // A negative dot product with the body's forward means it is moving backwards after 1 s of
        // reverse.
        Assert.True(Vector3.Dot(body.velocity, body.transform.forward) < 0);
        Run("click Lights");
        Assert.NotNull(Find("HeadLight"));
        Run("click Lights", "click Horn", "call inputController.EnableBrakeLights");
        Assert.Null(Find("HeadLight"));
        Assert.True(body.GetComponent<VehicleController>().Horn.isPlaying);
        Assert.NotNull(Find("BrakeLights"));
    }

    [Fact]
    public void PickUp_BoardsThePassengersAndGivesControlBack()
    {
        ToLevel(2);
        Drive(1, 2.5f);
        // Staying in the zone fills the bar, past half after 1.5 s. By 1.5 s later boarding has
        // begun, which makes the vehicle kinematic and hides the controls.
        Run("wait 1.5");
        Assert.True(Find<Image>("PickupFill").fillAmount > 0.5f);
        Run("wait 1.5");
        Rigidbody body = Find<Rigidbody>("Vehicle1");
        Assert.True(body.isKinematic);
        Assert.Null(Find("PlayerControls"));
        // Six more seconds let every passenger reach a seat, sitting with animation layer 1 at
        // weight 0.8. Then one objective is left, the vehicle is freed and the drop-off
        // instruction shows.
        Run("wait 6");
        Assert.All(Object.FindObjectOfType<PassengerHelper>().Passengers, p =>
        {
            Assert.True(p.SeatReached);
            Assert.True(p.Obj.GetComponent<Animator>().GetBool("Sit"));
            Assert.Equal(0.8f, p.Obj.GetComponent<Animator>().GetLayerWeight(1));
        });
        Assert.Equal(1, GameMannager.Instance.Objectives);
        Assert.False(body.isKinematic);
        Assert.NotNull(Find("PlayerControls"));
        Assert.Equal("Park in the drop zone at the hotel", Find<Text>("Instruction").text);
    }

    [Fact]
    public void DropOff_LetsThePassengersOutAndWinsTheLastLevel()
    {
        ToLevel(2);
        PickUp();
        // PickUp brings the run past boarding; driving on beyond z = 70, every passenger must stay
        // within 1 unit of the car, riding with it.
        Drive(1, 4.5f);
        PassengerHelper helper = Object.FindObjectOfType<PassengerHelper>();
        Vector3 vehicle = Find("Vehicle1").transform.position;
        Assert.True(vehicle.z > 70);
        Assert.All(helper.Passengers, p => Assert.InRange(Vector3.Distance(p.Obj.transform.position, vehicle), 0, 1));
        Run("wait 11");
        Assert.All(helper.Passengers, p => Assert.True(p.DropEndReached));
        Assert.All(helper.Passengers, p => Assert.Same(helper.transform, p.Obj.transform.parent));
        Assert.Equal(0, GameMannager.Instance.Objectives);
        Assert.NotNull(Find("LastLevelWinPannel"));
    }

    [Fact]
    public void PassengerSpeed_ChangesWalkAndAnimation()
    {
        ToLevel(2);
        Drive(1, 2.5f);
        // 5.5 s after the car reaches the zone is partway through boarding, which ends by about 9
        // s in the pickup test. FastSpeed sets animation speed 1.5 and path speed 2, and
        // NormalSpeed puts the animation back to 1.
        Run("wait 5.5", "click FastSpeed");
        Passenger[] passengers = Object.FindObjectOfType<PassengerHelper>().Passengers;
        Assert.All(passengers, p => Assert.Equal(1.5f, p.Obj.GetComponent<Animator>().speed));
        Assert.All(passengers, p => Assert.Equal(2, p.Obj.GetComponent<SWS.splineMove>().speed));
        Run("click NormalSpeed");
        Assert.All(passengers, p => Assert.Equal(1, p.Obj.GetComponent<Animator>().speed));
    }

    [Fact]
    public void Purchases_StoreAnswersUnpaidAndAPaidUnlockAllRemovesAdsAndCredits()
    {
        ToMenu();
        Run("click RemoveAds");
        Assert.Contains("[IAP] purchase remove_ads: PaymentDeclined", Logs);
        Assert.Equal(0, PlayerPrefs.GetInt("remove_ads"));
        // The store declines the button's purchase, so a paid one is simulated by calling the
        // success callback directly. unlock_all must also remove ads, hide both buttons, destroy
        // the AdMob interstitial and grant 100000 coins.
        Find<PurchaseHandler>("PurchaseHandler").onPurchaseInAppSuccess(new Product("unlock_all"));
        Run("wait 0.3");
        Assert.Equal(1, PlayerPrefs.GetInt("remove_ads"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnLockAll"));
        Assert.Null(Find("RemoveAds"));
        Assert.Null(Find("UnlockAll"));
        Assert.Contains("[AdMob] destroy interstitial", Logs);
        Assert.Equal("100000", Find<Text>("Cash").text);
        Run("click Play", "wait 0.5");
        Assert.Equal("100000", Find<Text>("Coins").text);
        Run("click Next", "click Next", "click Buy");
        // The granted coins are spent like any others: 100000 - 500 for the third vehicle leaves
        // 99500.
        Assert.Equal(99500, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void NitroAndImpulseKeys_PushTheVehicle()
    {
        ToLevel(1);
        Rigidbody body = Find<Rigidbody>("Vehicle1");
        Run("key N");
        Assert.Equal(10, Vector3.Dot(body.velocity, body.transform.forward), 2);
        Run("key E");
        Assert.Equal(6, body.velocity.y, 2);
    }

    [Fact]
    public void Turntable_SpinsTheVehicleAndItsWheels()
    {
        ToMenu();
        Run("click Play", "wait 1");
        Assert.InRange(Find("Turntable").transform.localEulerAngles.y, 25, 32);
        Assert.NotEqual(Quaternion.identity, Find("Wheel1").transform.localRotation);
    }

    [Fact]
    public void EventTrigger_PushesAndStopsNearbyTraffic()
    {
        ToLevel(1);
        GameObject traffic = Find("TrafficCar");
        Assert.True(traffic.GetComponent<NavMeshAgent>().enabled);
        Assert.Equal(Vector3.zero, traffic.GetComponent<Rigidbody>().velocity);
        // Driving for 3 s brings the player close enough for the trigger to hand the car to
        // physics: the agent is off, the collider turns solid, and a push gives the car speed.
        Drive(1, 3, false);
        Assert.False(traffic.GetComponent<NavMeshAgent>().enabled);
        Assert.False(traffic.GetComponent<BoxCollider>().isTrigger);
        Assert.True(traffic.GetComponent<Rigidbody>().velocity.magnitude > 0);
    }

    [Fact]
    public void GroundMaterial_OfTheGroundUnderTheVehicleSetsItsDrive()
    {
        ToLevel(1);
        Rigidbody body = Find<Rigidbody>("Vehicle1");
        Drive(1, 1.5f, false);
        float roadSpeed = body.velocity.magnitude;
        // Steering right for 1 s and then going straight for 2 s takes the car past x = 5 onto
        // other ground, where its speed must fall to three quarters of the road speed or less.
        Run("call inputController.Steer 1", "wait 1", "call inputController.Steer 0", "wait 2");
        Assert.True(body.transform.position.x > 5);
        Assert.InRange(body.velocity.magnitude, 0, roadSpeed * 0.75f);
    }
}
