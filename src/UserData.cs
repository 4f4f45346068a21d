/*
 * Holds the player's coins, vehicle unlock flags, unlocked level index and control type in one
 * shared instance, and copies them to and from PlayerPrefs under fixed keys. Instance creates the
 * object on first read.
 */
using UnityEngine;

public class UserData
{
    private static UserData instance;

    public int coins;
    /// <summary>
    /// A value of 1 means unlocked; the first two vehicles start unlocked, and LoadProgress uses
    /// the same defaults when no key is stored.
    /// </summary>
    public int UnlockedPlayer1 = 1;
    public int UnlockedPlayer2 = 1;
    public int UnlockedPlayer3;
    public int UnlockedPlayer4;
    public int UnlockedLevelIndex = 1;
    public int ControlType;
    public static UserData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserData();
            }
            return instance;
        }
        
        // The setter ignores the assigned value and only creates an instance when none exists, so
        // assigning Instance never replaces one that is already in use.
        set
        {
            if (instance == null)
            {
                instance = new UserData();
            }
        }
    }
    
    public void LoadProgress()
    {
        coins = PlayerPrefs.GetInt("Coins");
        UnlockedPlayer1 = PlayerPrefs.GetInt("Player1Lock", 1);
        UnlockedPlayer2 = PlayerPrefs.GetInt("Player2Lock", 1);
        UnlockedPlayer3 = PlayerPrefs.GetInt("Player3Lock");
        UnlockedPlayer4 = PlayerPrefs.GetInt("Player4Lock");
        UnlockedLevelIndex = PlayerPrefs.GetInt("UnlockedLevelIndex", 1);
        ControlType = PlayerPrefs.GetInt("ControlType");
    }
    public void SaveData()
    {
        PlayerPrefs.SetInt("Coins", coins);
        PlayerPrefs.SetInt("Player1Lock", UnlockedPlayer1);
        PlayerPrefs.SetInt("Player2Lock", UnlockedPlayer2);
        PlayerPrefs.SetInt("Player3Lock", UnlockedPlayer3);
        PlayerPrefs.SetInt("Player4Lock", UnlockedPlayer4);
        PlayerPrefs.SetInt("UnlockedLevelIndex", UnlockedLevelIndex);
        PlayerPrefs.SetInt("ControlType", ControlType);
        // Save writes the values to disk now rather than waiting for the application to quit.
        PlayerPrefs.Save();
    }

    public UserData ShowProgress()
    {
        return instance;
    }
   
}
