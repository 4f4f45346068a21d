/*
 * Checks the game's rules on a new install through the GameTest base, which wipes saved prefs,
 * resets ad fill and starts all scenes before each test. Each test presets PlayerPrefs, ad fill or
 * the timer, drives menus and levels with host commands, then asserts on saved keys, on which
 * named UI objects are active and on their texts. Ad checks split the shared Logs list into
 * segments with index marks taken between commands.
 */
using System.Linq;
using AdStandIns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the features rest on: finish-point order, the timer's loss, reward tiers, unlocking, level
/// locks, vehicle purchase, save defaults, ad fall-backs, parking checks and seat assignment.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// GameObject.Find returns only active objects, so this is false both for a missing object and
    /// for a hidden one.
    /// </summary>
    static bool Active(string name) => Find(name) != null;

    [Fact]
    public void FinishPointsAndInstructionsFollowTheObjectives()
    {
        // Levels is zero-based, so Levels[1] holds the objectives of level 2.
        GamePlayController game = ToLevel(2);
        GameObject pickup = game.Levels[1].Objectives[0].FinishPoint;
        GameObject drop = game.Levels[1].Objectives[1].FinishPoint;
        Text instruction = Find<Text>("Instruction");
        Assert.True(pickup.activeSelf);
        Assert.False(drop.activeSelf);
        Assert.Equal("Park in the pick-up zone", instruction.text);

        // Each TaskComplete moves to the next objective, hiding the current finish point and
        // showing the next one; after the last, none is shown.
        GameMannager.Instance.TaskComplete();
        Assert.False(pickup.activeSelf);
        Assert.True(drop.activeSelf);
        Assert.Equal("Park in the drop zone at the hotel", instruction.text);

        GameMannager.Instance.TaskComplete();
        Assert.False(pickup.activeSelf);
        Assert.False(drop.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TimeUpLosesOnTheTickThatReachesZero(bool paused)
    {
        GamePlayController game = ToLevel(1);
        game.TimerPaused = paused;
        // Paused at 0, the next tick must still end the level; unpaused from 2, the test expects 1
        // after one second and the loss only at the tick that reaches 0.
        game.LevelTime = paused ? 0 : 2;
        if (!paused)
        {
            Run("wait 1");
            Assert.Equal(1, game.LevelTime);
            Assert.Null(GameMannager.Instance.GameStatus);
        }
        Run("wait 1");
        Assert.Equal(0, game.LevelTime);
        Assert.Equal("Loose", GameMannager.Instance.GameStatus);
        // The loss is recorded at once, but its panel is expected only after a further delay,
        // checked here at 1.5 s.
        Assert.False(Active("LevelLoosePannel"));
        Run("wait 1.5");
        Assert.True(Active("LevelLoosePannel"));
        Assert.True(Active("GameOverReason"));
        Assert.Equal("Time is up!", Find<Text>("GameOverText").text);
        Assert.False(Active("LevelWinPannel"));
    }

    [Fact]
    public void ReplayWinPaysTheTierOfWholeMinutesLeftAndUnlocksNothing()
    {
        // Set before ToLevel, so level 1 counts as a replay and ToLevel leaves the index at 2.
        PlayerPrefs.SetInt("UnlockedLevelIndex", 2);
        GamePlayController game = ToLevel(1);
        // 59 s leaves no whole minute at the win, and the test expects that tier to pay 100 coins.
        game.LevelTime = 59;
        Drive(1, 6);
        Run("wait 1.5");
        Assert.True(Active("LevelWinPannel"));
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("100", Find<Text>("Coins").text);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevelIndex"));
    }

    [Fact]
    public void LevelsUpToTheUnlockedIndexHaveNoLockAndNoLockedDialog()
    {
        PlayerPrefs.SetInt("UnlockedLevelIndex", 2);
        ToMenu();
        Run("click Play", "wait 0.5", "click Select", "wait 0.5");
        // A null overrideSprite means no lock image covers the button.
        Assert.Null(Find<Button>("Level1").image.overrideSprite);
        Assert.Null(Find<Button>("Level2").image.overrideSprite);
        Assert.True(Active("Level1Label"));
        Assert.True(Active("Level2Label"));
        Run("click Level2");
        Assert.False(Active("LevelLockedDialog"));
        Assert.True(Active("ModeSelection"));
        Assert.Equal(2, GameMannager.Instance.CurrentLevel);
    }

    [Fact]
    public void BuyingWithTheExactPriceUnlocksOnlyThatVehicle()
    {
        // Two Nexts reach the third vehicle, whose price the test expects to be exactly 500,
        // leaving 0 coins.
        PlayerPrefs.SetInt("Coins", 500);
        ToMenu();
        Run("click Play", "wait 0.5", "click Next", "click Next", "click Buy");
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("0", Find<Text>("Coins").text);
        Assert.Equal(1, PlayerPrefs.GetInt("Player3Lock"));
        Assert.Equal(0, PlayerPrefs.GetInt("Player4Lock"));
        Assert.False(Active("Locked"));
        Assert.False(Active("Buy"));
        Assert.True(Find<Button>("Select").interactable);

        Run("click Next");
        Assert.True(Active("Locked"));
        Assert.True(Active("Buy"));
        Assert.False(Find<Button>("Select").interactable);
    }

    [Fact]
    public void NewInstallSavesTheDefaults()
    {
        ToMenu();
        string[] keys = { "Player1Lock", "Player2Lock", "Player3Lock", "Player4Lock", "UnlockedLevelIndex", "Coins", "ControlType" };
        Assert.All(keys, key => Assert.True(PlayerPrefs.HasKey(key), key));
        // Values line up with the keys above: the first two vehicles and level 1 start unlocked,
        // with 0 coins and control type 0.
        Assert.Equal(new[] { 1, 1, 0, 0, 1, 0, 0 }, keys.Select(key => PlayerPrefs.GetInt(key)).ToArray());
    }

    /// <summary>
    /// The first banner, the interstitial on Play, the one on pause and the level-end ad, with the
    /// named networks not filling, or with ads removed.
    /// </summary>
    [Theory]
    [InlineData("AudienceNetwork", "[AdMob] show banner", "[AdMob] show interstitial", "[Chartboost] show interstitial Default", "[UnityAds] show video")]
    [InlineData("AudienceNetwork AdMob", null, "[AppLovin] show interstitial", "[Chartboost] show interstitial Default", "[UnityAds] show video")]
    [InlineData("Chartboost", "[AudienceNetwork] show banner TOP", "[AudienceNetwork] show interstitial", "[AdMob] show interstitial", "[UnityAds] show video")]
    [InlineData("UnityAds", "[AudienceNetwork] show banner TOP", "[AudienceNetwork] show interstitial", "[Chartboost] show interstitial Default", "[AppLovin] show interstitial")]
    [InlineData("remove_ads", null, null, null, null)]
    public void AdsFallBackInOrderAndStopOnceRemoved(string noFill, string banner, string play, string pause, string end)
    {
        // Contains lets the second row disable both AudienceNetwork and AdMob, while Chartboost
        // and UnityAds need an exact match.
        AdFill.AudienceNetwork = !noFill.Contains("AudienceNetwork");
        AdFill.AdMob = !noFill.Contains("AdMob");
        AdFill.Chartboost = noFill != "Chartboost";
        AdFill.UnityAds = noFill != "UnityAds";
        if (noFill == "remove_ads") PlayerPrefs.SetInt("remove_ads", 1);
        // marks[0] stays 0, so segment 0 runs from startup to the menu; segment 2, entering the
        // level, is recorded but never checked.
        int[] marks = new int[5];
        ToMenu();
        marks[1] = Logs.Count;
        Run("click Play");
        marks[2] = Logs.Count;
        Run("wait 0.5", "click Select", "wait 0.5", "call LevelSelection.PlayButton 1", "click Day", "wait 8");
        marks[3] = Logs.Count;
        Run("click Pause");
        marks[4] = Logs.Count;
        Run("click Resume");
        GameMannager.Instance.TaskComplete();
        Run("wait 3.5");

        // Takes the log lines from marks[segment] up to the next mark, or to the end for segment
        // 4, and returns the first network show line; kind "" matches any show, e.g. segment 1
        // covers only the Play click.
        string First(int segment, string kind) => Logs.Take(segment < 4 ? marks[segment + 1] : Logs.Count).Skip(marks[segment]).FirstOrDefault(l => l.StartsWith("[") && l.Contains("] show " + kind));
        Assert.Equal(banner, First(0, "banner"));
        Assert.Equal(play, First(1, ""));
        Assert.Equal(pause, First(3, ""));
        Assert.Equal(end, First(4, ""));
        // Only the remove_ads row has a null play ad, and there no network may show anything at
        // all.
        if (play == null) Assert.DoesNotContain(Logs, l => l.StartsWith("[") && l.Contains("] show "));
    }

    [Fact]
    public void PickUpStartsAfterWaitTimeFullyInsideAndSeatsOnDistinctPaths()
    {
        GamePlayController game = ToLevel(2);
        GameObject vehicle = game.Player[0].PlayerOBJ;
        ParkingChecker zone = Find<ParkingChecker>("PickupZone");
        Image fill = zone.fillBar;

        // At z 22.5 the vehicle is only partly in the zone: the test expects count 1 or 2, while
        // the facing-away test sees 3 once fully inside.
        vehicle.transform.position = new Vector3(0, 0, 22.5f);
        Run("wait 3");
        Assert.InRange(zone.count, 1, 2);
        Assert.False(Active("PickupParkingBar"));
        Assert.Equal(0, fill.fillAmount);
        Assert.False(Active("TurnAroundSign"));
        Assert.False(vehicle.GetComponent<Rigidbody>().isKinematic);

        vehicle.transform.position = new Vector3(0, 0, 30);
        Run("wait 1");
        Assert.True(Active("PickupParkingBar"));
        Assert.True(fill.fillAmount > 0);
        // Leaving the zone hides the bar and resets the fill to 0 at once.
        vehicle.transform.position = new Vector3(0, 0, 10);
        Run("wait 0.1");
        Assert.False(Active("PickupParkingBar"));
        Assert.Equal(0, fill.fillAmount);

        vehicle.transform.position = new Vector3(0, 0, 30);
        Run("wait 1.5");
        // Still free after 1.5 s but kinematic after 2.5 s inside, so the park wait lies between
        // those times.
        Assert.False(vehicle.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Active("PickupParkingBar"));
        Run("wait 1");
        Assert.True(vehicle.GetComponent<Rigidbody>().isKinematic);

        Run("wait 8");
        Passenger[] passengers = Object.FindObjectOfType<PassengerHelper>().Passengers;
        Assert.All(passengers, p => Assert.True(p.SeatReached));
        // Distinct path tags show the two passengers took different seats.
        Assert.NotEqual(passengers[0].SittingPath.tag, passengers[1].SittingPath.tag);
    }

    [Fact]
    public void FacingAwayShowsTheTurnAroundSignAndNoBar()
    {
        GamePlayController game = ToLevel(2);
        // Turned 180 degrees, reversing enters the zone fully but facing away, which must show the
        // sign and never start parking.
        game.Player[0].PlayerOBJ.transform.Rotate(new Vector3(0, 180, 0));
        Run("call inputController.AccelReverse 1", "wait 2.5", "call inputController.AccelReverse 0", "call inputController.HandBrake 1", "wait 3");
        Assert.Equal(3, Find<ParkingChecker>("PickupZone").count);
        Assert.True(Active("TurnAroundSign"));
        Assert.False(Active("PickupParkingBar"));
        Assert.False(game.Player[0].PlayerOBJ.GetComponent<Rigidbody>().isKinematic);
    }
}
