using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AdStandIns;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's game on a new install, as a player would, and drives it through the host's
/// commands. Any script exception fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Logs = new List<string>();
    readonly List<string> exceptions = new List<string>();

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        AdFill.AdMob = AdFill.AudienceNetwork = AdFill.Chartboost = AdFill.AppLovin = AdFill.UnityAds = true;
        typeof(GameMannager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // A new start of the app has no ads left from an earlier test.
        foreach (FieldInfo ad in typeof(AdsManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static)) ad.SetValue(null, null);
        Application.logMessageReceived += Record;
        Engine.Start(Scenes.All);
    }

    void Record(string message, string stackTrace, LogType type)
    {
        Logs.Add(message);
        if (type == LogType.Exception) exceptions.Add(message + "\n" + stackTrace);
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Record;
        Assert.Empty(exceptions);
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Execute(command, TextWriter.Null);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static int Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;

    protected void ToMenu() => Run("wait 0.1", "click Agree", "wait 3.5");

    /// <summary>
    /// From a new install through the menus into a level, past its 7 s brief; a later level is
    /// unlocked as if won before.
    /// </summary>
    protected GamePlayController ToLevel(int level, string mode = "Day", int vehicleNexts = 0, bool inMenu = false)
    {
        if (!inMenu) ToMenu();
        if (UserData.Instance.UnlockedLevelIndex < level)
        {
            PlayerPrefs.SetInt("UnlockedLevelIndex", level);
            UserData.Instance.LoadProgress();
        }
        Run("click Play", "wait 0.5");
        for (int i = 0; i < vehicleNexts; i++) Run("click Next");
        Run("click Select", "wait 0.5", "call LevelSelection.PlayButton " + level, "click " + mode, "wait 8");
        return UnityEngine.Object.FindObjectOfType<GamePlayController>();
    }

    protected void Drive(float throttle, float seconds, bool brakeAfter = true)
    {
        Run("call inputController.AccelForwardForEddy " + throttle, "wait " + seconds);
        if (brakeAfter) Run("call inputController.AccelForwardForEddy 0", "call inputController.HandBrake 1");
    }

    /// <summary>
    /// Level 2: drives into the pick-up zone and waits until both passengers are seated.
    /// </summary>
    protected void PickUp()
    {
        Drive(1, 2.5f);
        Run("wait 8");
    }
}
