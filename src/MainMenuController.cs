/*
 * Main menu. Its Start resets the time scale and volume, loads saved data the first time, and
 * highlights the button that matches the saved control type (0 Buttons, 1 Accelo, 2 SteerWheel).
 * Play asks for an interstitial ad and then loads NextScene; Escape on mobile opens the exit
 * panel.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;


public class MainMenuController : MonoBehaviour
{
  
    [Header("SceneSelection")]
    public int NextScene;
   
    [Header("UI Pannels")]
    public GameObject ExitPannel;
    public GameObject ClickSound;
    public Button Buttons;
    public Button Accelo;
    public Button SteerWheel;
    
    private void Start()
    {
        // A previous gameplay scene may have left time frozen at 0 and audio muted, so both are
        // restored here.
        Time.timeScale = 1;
        AudioListener.volume = 1;
        if (GameMannager.Instance.Initialized == false)
        {
            InitializeGame();
        }
        // Set the Control type selected by user
        ShowCurrentControlType();
    }
    // Check For Escape Key Press
     private void Update()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ExitPannel.SetActive(true);
            }
        }
    }

    // Initialize the UserData And Game Mannager Script
    void InitializeGame()
    {
        UserData.Instance = new UserData();
        UserData.Instance.LoadProgress();
        UserData.Instance.SaveData();
        GameMannager.Instance.Initialized = true;
    }

    public void InitilizeUI() { ExitPannel.SetActive(false); }

    public void PlayButton()
    {
        AdsManager.instance.ShowInterstitial_FB();
        SceneManager.LoadScene(NextScene);

    }
    /// <summary>
    /// Saves the new type, then runs ShowCurrentControlType so the highlight follows the choice.
    /// </summary>
    public void ChangeControlType(int Type)
    {
        UserData.Instance.ControlType = Type;
        UserData.Instance.SaveData();
        UserData.Instance.LoadProgress();
        ShowCurrentControlType();
    }
    /// <summary>
    /// Reloads progress and then selects the matching button. OnSelect(null) makes the button show
    /// its selected look. Values other than 0–2 leave no button highlighted.
    /// </summary>
    public void ShowCurrentControlType()
    {
        UserData.Instance.LoadProgress();
        if(UserData.Instance.ControlType==0)
        {
            Buttons.Select();
            Buttons.OnSelect(null);
        }
        if (UserData.Instance.ControlType == 1)
        {
            Accelo.Select();
            Accelo.OnSelect(null);
        }
        if (UserData.Instance.ControlType == 2)
        {
            SteerWheel.Select();
            SteerWheel.OnSelect(null);
        }       
    }

    public void ExitButton()
    {
        Application.Quit();
    }

    public void ClickSoundPlay()
    {
        ClickSound.GetComponent<AudioSource>().Play();
    }

    public void MoreApps()
    {
        AdsManager.instance.MoreApps();
    }
    public void RateUs()
    {
        AdsManager.instance.RateUs();
    }
}
