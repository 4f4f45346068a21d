/*
 * Level selection screen. Buttons map to 1-based level numbers. They are unlocked by
 * playableLevels alone, or also by UserData.UnlockedLevelIndex when Locked is set. Picking a level
 * stores it in GameMannager with GameSession 1 and opens the mode panel. Choosing day or night
 * there stores NightMode and loads NextScene asynchronously, while Update copies the load progress
 * to fillBar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour
{
    [Header("Scene Selection")]
        public int NextScene;
        public int previousScene;

    [Header("UI Pannels")]
    public GameObject LoadingScreen;
    public GameObject LevelPannel;
    public Slider fillBar;
    public Sprite LockedImage;
    public GameObject LevelLockedDailouge;
    public Text Coins;
    public GameObject ModeSelection;

    [Header("LevelsButton")]
    public Button[] Levels;   

    [Header("Settings")]
    public bool Locked;
    public int playableLevels;
    public GameObject clickSound;
    /// <summary>
    /// Set by LevelStart and polled each frame by Update to drive the progress bar.
    /// </summary>
    AsyncOperation async;

    private void Start()
    {
        fillBar.value = 0;
        LoadingScreen.SetActive(false);
        LevelLockedDailouge.SetActive(false);
        if (GameMannager.Instance.Initialized == false)
        {
            InitialzeGame();
        }

        LevelInitilization();
        OnclickListner();
        ShowCoins();
        AdsManager.instance.ShowAppLovin();
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The mobile back key loads previousScene through the same async path, so the bar
                // fills there too.
                StartCoroutine(LevelStart(previousScene));
                LoadingScreen.SetActive(true);
            }
        }

        if (async != null)
        {
            fillBar.value = async.progress;
            // AsyncOperation.progress stops at 0.9 once loading is done and only activation is
            // left, so the bar is filled to 1 at that point.
            if (async.progress >= 0.9f)
            {
                fillBar.value = 1;
            }    
        }        
    }

    void InitialzeGame()
    {
        UserData.Instance = new UserData();
        UserData.Instance.LoadProgress();
        UserData.Instance.SaveData();
        GameMannager.Instance.Initialized = true;
    }

    void OnclickListner()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            // Copied inside the loop so that each lambda captures its own number; a shared i would
            // give every button Levels.Length. Button 0 plays level 1.
            int LevelIndex = i + 1;
            Levels[i].onClick.AddListener(() => PlayButton(LevelIndex));
        }
    }

    /// <summary>
    /// Enabled buttons are made interactable. Locked ones get LockedImage and their label hidden,
    /// but this code does not set them non-interactable.
    /// </summary>
    void LevelInitilization()
    {
        if(Locked == false)
        {
            for (int i = 0; i < Levels.Length; i++)
            {
                if (i < playableLevels)
                {
                    Levels[i].interactable = true;
                }
                else
                {
                    Levels[i].image.overrideSprite = LockedImage;
                    Levels[i].image.gameObject.GetComponentInChildren<Text>().gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < Levels.Length; i++)
            {
                // With UnlockedLevelIndex 3 and playableLevels 10, buttons 0–2 (levels 1–3) are
                // enabled.
                if (i < UserData.Instance.UnlockedLevelIndex && i < playableLevels)
                {
                    Levels[i].interactable = true;
                }
                else
                {
                    Levels[i].image.overrideSprite = LockedImage;
                    Levels[i].image.gameObject.GetComponentInChildren<Text>().gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Takes a 1-based level. When Locked is set, any level above UnlockedLevelIndex opens the
    /// locked dialogue instead of the mode panel.
    /// </summary>
    public void PlayButton(int level)
    {
        if (Locked == true)
        {
            if (UserData.Instance.UnlockedLevelIndex < level)
            {
                LevelLockedDailouge.SetActive(true);
            }
            else
            {
                GameMannager.Instance.CurrentLevel = level;
                GameMannager.Instance.GameSession = 1;
                ModeSelection.SetActive(true);
            }
        }
        else
        {
            GameMannager.Instance.CurrentLevel = level;
            GameMannager.Instance.GameSession = 1;
            ModeSelection.SetActive(true);
        }
    }

    IEnumerator LevelStart(int next)
    {       
         async = SceneManager.LoadSceneAsync(next);
        yield return async;
    }

    public void BackButton()
    {       
        SceneManager.LoadScene(previousScene);
    }

    public void ShowCoins()
    {
        Coins.text = UserData.Instance.coins.ToString();
    }

    public void ClickSoundPlay()
    {
        clickSound.GetComponent<AudioSource>().Play();
    }

    public void EnviormentModeSelection(bool night)
    {
        if (night == true)
        {
            GameMannager.Instance.NightMode = true;
        }
        else
        {
            GameMannager.Instance.NightMode = false;
        }
        // NightMode is stored before loading, because GamePlayController's Start reads it.
        LoadingScreen.SetActive(true);
        StartCoroutine(LevelStart(NextScene));
    }

    public void ModeBackButton()
    {
        // Reloading the scene closes the mode panel and rebuilds the buttons.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
