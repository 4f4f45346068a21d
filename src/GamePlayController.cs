/*
 * Runs one gameplay scene. Start picks the level and vehicle from GameMannager, or from the Debug
 * values when GameSession is not 1. It then resets the panels, shows the chosen vehicle and level,
 * and opens the first objective; timed levels also start GameTime once per second. Objective
 * progress is carried by finishCount, which ActivateFinishPoint and showInstructions move forward
 * one finish point at a time. OnLevelCheck is called from outside after GameMannager's objective
 * count or status changes: it advances the objective, handles a win with rewards and unlocking, or
 * shows a loss reason, and OnLevelStatus then shows the end panel and freezes time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EVP;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlayController : MonoBehaviour
{
    [Header("DirectionalLight")]
    public GameObject DirectionalLight;

    [Header("SkyBoxes")]
    public Material DaySkyBox;
    public Material NightSkyBox;
    [Header("Scene Selection")]
     public int PreviousScene;
     public int NextScene;
    [Header("Game_UIElements")]
    public Game_UIElements Game_Elements;
    [Header("Main Player")]
    public Players_Obj_Controls[] Player;
    [Header("LevelInformation")]
    public LevelData[] Levels;
    [Header("GameOverStates")]
    public bool reasonBased;
    public GameOver[] States;

    [Header("LevelEndDelay")]
    public float GameWinDelay;
    public float GameLooseDelay;

    [Header("Camera")]
    public VehicleCameraController cameraController;

    [Header("Fader")]
    public Image FaderImage;
    public Animator FaderAnim;

    [Header("PlayerControls")]
    public GameObject PlayerControls;

    [Header("MiniMap")]
    public bl_MiniMap MiniMapRef;

    [Header("Input Controller")]
    public inputController InputControllerRef;

    /// <summary>
    /// The one vehicle that is currently active. ActivateDeactivatePlayer hides the old one before
    /// replacing it.
    /// </summary>
    private GameObject PlayerMain;
    private int currentLevel;
    private int currentPlayer;
    /// <summary>
    /// Counts the objectives whose instructions have been shown. It is also the index of the next
    /// finish point that ActivateFinishPoint opens.
    /// </summary>
    public int finishCount; 

    private int Minutes;
    private int Seconds;
    private string time;
    private bool IstimeEnabled;
    [HideInInspector]
    public bool TimerPaused;
    /// <summary>
    /// Remaining seconds, set by ActivateLevel from the level's Minutes and Seconds: 2 min 30 s
    /// gives 150.
    /// </summary>
    public float LevelTime;
    public GameObject TrafficObj;

    [Header("Debug Values")]
    [Range(1, 100)]
    public int Debugplayer;
    [Range(1, 100)]
    public int Debuglevel;

    [Header("Sounds")]
    public GameObject PlayerSound;
    public GameObject clickSound;
    public AudioSource TimerSound;
    /// <summary>
    /// Stays at 0 until the warning sound has played, so TimerSound starts only once per level.
    /// </summary>
    int counter;
    int reward;
    float wholeMinutesLeft;

    private void Start()
    {
        // Undoes the freeze to 0 that the previous end screen, pause or minimap zoom may have left
        // when this scene was reloaded.
        Time.timeScale = 1;
        AudioListener.volume = 1;

        // Lets the scene start directly, without passing through the menus, by loading saved data
        // here.
        if (GameMannager.Instance.Initialized == false)
        {
            InitializeGame();
        }
        Game_Elements.Coins.text = UserData.Instance.coins.ToString();
        currentLevel = GameMannager.Instance.CurrentLevel;
        currentPlayer = GameMannager.Instance.CurrentPlayer;
        // Clears a "Loose" status left over from the previous run; GameTime and OnLevelCheck both
        // test this status.
        GameMannager.Instance.GameStatus = null;

        // Level selection sets GameSession to 1. Any other value plays the 1-based Debuglevel and
        // Debugplayer, which are checked against the array lengths first.
        if (GameMannager.Instance.GameSession != 1)
        {
            if (Debugplayer > Player.Length)
            {
                Debug.LogError("No Player Is Set On Give Index-->Please Review DebugPlayer Value");
                return;
            }
            if (Debuglevel > Levels.Length)
            {
                Debug.LogError("No Player Is Set On Give Index-->Please Review DebugPlayer Value");
                return;
            }
            currentLevel = Debuglevel;
            currentPlayer = Debugplayer;

            Game_Elements.Coins.text = UserData.Instance.coins.ToString();
        }

        if (Levels[currentLevel - 1].IstimeBased == false)
        {
            Game_Elements.Timer.SetActive(false);
            IstimeEnabled = false;
        }
        else if (Levels[currentLevel - 1].IstimeBased == true)
        {
            Game_Elements.Timer.SetActive(true);
            IstimeEnabled = true;
        }
        // Order matters. InitializeLevel hides every vehicle before SpawnPlayer shows one, and
        // ActivateLevel sets LevelTime and the objective count before GameTime first runs at delay
        // 0.
        InitializeLevel();
        SpawnPlayer();

        ActivateLevel();
        // With finishCount still 0, this opens the first finish point and shows its instructions.
        if (Levels[currentLevel - 1].Objectives.Length > 0)
        {
            ActivateFinishPoint();
        }

        if (IstimeEnabled)
        {
            InvokeRepeating("GameTime", 0f, 1f);
        }
        StartCoroutine(ShowMainInstruction());
        // Uses PlayerMain, so it must run after SpawnPlayer has assigned it.
        if (GameMannager.Instance.NightMode == true)
        {
            DirectionalLight.SetActive(false);
            RenderSettings.ambientSkyColor = new Color(0.48f, 0.48f, 0.38f);
            RenderSettings.skybox = NightSkyBox;
            PlayerMain.GetComponent<VehicleController>().HeadLight.SetActive(true);
        }
        AdsManager.instance.HideBanner();
    }
    /// <summary>
    /// Shows the level's main text for 7 scaled seconds with the controls hidden. Afterwards the
    /// timer resumes only if the pause menu is closed, so a pause opened during the text stays in
    /// force.
    /// </summary>
    IEnumerator ShowMainInstruction()
    {
        Game_Elements.MainInstructionText.text = Levels[currentLevel - 1].MainInstructions;
        Game_Elements.MainInstructionObj.SetActive(true);
        GameMannager.Instance.PauseTimer();
        PlayerControls.SetActive(false);
        yield return new WaitForSeconds(7);
        Game_Elements.MainInstructionObj.SetActive(false);
        PlayerControls.SetActive(true);
        if (Game_Elements.PauseMenu.activeSelf == false)
        {
            GameMannager.Instance.ResumeTimer();
        }
    }

    void Update()
    {
        // On mobile, Escape (the Android back key) opens the pause menu and mutes the vehicle,
        // except once the level is lost.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (GameMannager.Instance.GameStatus != "Loose")
                {
                    PauseGame();
                    Game_Elements.PauseMenu.SetActive(true);
                    PauseSound();
                }
            }
        }
    }

    void InitializeGame()
    {
        // Builds a new UserData, loads stored progress into it and writes it back, then marks the
        // game as initialized.
        UserData.Instance = new UserData();
        UserData.Instance.LoadProgress();
        UserData.Instance.SaveData();
        GameMannager.Instance.Initialized = true;
    }

    /// <summary>
    /// Puts the scene into its starting state: all panels closed, every vehicle and control group
    /// hidden, every finish point off, items back at their spawn points, and traffic set by the
    /// level.
    /// </summary>
    void InitializeLevel()
    {
        Time.timeScale = 1;
        Game_Elements.LevelWinPannel.SetActive(false);
        Game_Elements.LevelLoosePannel.SetActive(false);
        Game_Elements.LastLevelWinPannel.SetActive(false);
        Game_Elements.PauseMenu.SetActive(false);
        Game_Elements.GameOverReasonObject.SetActive(false);
        Game_Elements.LoadingScreen.SetActive(false);

        if (Player.Length > 0)
        {
            // Every vehicle and its CanvasGroup controls are hidden here. SwitchControls later
            // shows only the selected vehicle's controls.
            for (int i = 0; i < Player.Length; i++)
            {
                Player[i].PlayerOBJ.SetActive(false);
                Player[i].PlayerControls.interactable = false;
                Player[i].PlayerControls.alpha = 0;
                Player[i].PlayerControls.blocksRaycasts = false;
            }
        }
        else
        {
            Debug.Log("Error:-----No Player Assigned");
        }

        // Every finish point starts hidden; ActivateFinishPoint turns them on one at a time in
        // array order.
        if (Levels[currentLevel - 1].Objectives.Length > 0)
        {
            for (int j = 0; j < Levels[currentLevel - 1].Objectives.Length; j++)
            {
                if (Levels[currentLevel - 1].Objectives[j].FinishPoint != null)
                {
                    Levels[currentLevel - 1].Objectives[j].FinishPoint.SetActive(false);
                }
                else
                {
                    Debug.Log("Error:-----No FinishPoint Assigned");
                }

                if (Levels[currentLevel - 1].Objectives[j].Instructions == null)
                {
                    Debug.Log("Warning:---Write Instructions For Level element " + Levels[currentLevel - 1] + " Objective " + Levels[currentLevel - 1].Objectives[j]);
                }
            }
        }
        else
        {
            Debug.Log("Error:-----No Objectives Defined For Level Element " + (currentLevel - 1));
        }

        if (Levels[currentLevel - 1].Items.Length > 0)
        {
            for (int k = 0; k < Levels[currentLevel - 1].Items.Length; k++)
            {
                Levels[currentLevel - 1].Items[k].ItemObj.SetActive(true);
                Levels[currentLevel - 1].Items[k].ItemObj.transform.position = Levels[currentLevel - 1].Items[k].ItemSpawnPosition.position;
            }
        }
        else
        {
            Debug.Log("No Item For Level Element " + (currentLevel - 1) + " is Spawned ");
        }


        // Traffic is enabled or disabled to match the level flag, if a traffic object is assigned.
        if (Levels[currentLevel - 1].Traffic)
        {
            if (TrafficObj)
            {
                TrafficObj.SetActive(true);
            }
        }
        else
        {
            if (TrafficObj)
            {
                TrafficObj.SetActive(false);
            }
        }

        if (Levels[currentLevel - 1].GiveReward == true)
        {
            if (Levels[currentLevel - 1].LevelReward.Length == 0)
            {
                Debug.Log("Error:---No Reward Defined for Level Element " + (currentLevel - 1));
            }
        }
    }

    /// <summary>
    /// Places the selected vehicle at the level's spawn point and activates it. MainPlayer.index is
    /// only range-checked; the vehicle itself comes from currentPlayer, or from Debugplayer outside
    /// a level-selection session.
    /// </summary>
    void SpawnPlayer()
    {
        if (Player.Length > 0 && (currentPlayer - 1) < Player.Length)
        {
            if (Levels[currentLevel - 1].MainPlayer.index >= 0 && Levels[currentLevel - 1].MainPlayer.index < Player.Length)
            {
                if (GameMannager.Instance.GameSession == 1)
                {
                    SetPlayerPosition(Player[currentPlayer - 1].PlayerOBJ, Levels[currentLevel - 1].MainPlayer.SpawnPosition);
                    ActivateDeactivatePlayer(currentPlayer - 1, true);
                }
                else
                {
                    SetPlayerPosition(Player[Debugplayer - 1].PlayerOBJ, Levels[Debuglevel - 1].MainPlayer.SpawnPosition);
                    ActivateDeactivatePlayer(Debugplayer - 1, true);
                }
            }
        }

    }

    void SetPlayerPosition(GameObject Player, Transform Position)
    {
        Player.transform.position = Position.position;
        Player.transform.rotation = Position.rotation;
    }

    /// <summary>
    /// Takes a zero-based index. From here on, currentPlayer holds that zero-based value, which
    /// SwitchControls compares against. Minimap, camera and input are pointed at the new vehicle.
    /// </summary>
    void ActivateDeactivatePlayer(int PlayerIndex, bool Flag)
    {
        if (PlayerIndex < 0 || PlayerIndex > (Player.Length - 1))
        {
            Debug.Log("Error:--- Player At Index " + PlayerIndex + " Does Not Exist");
        }
        else
        {
            if (PlayerMain != null)
            {
                PlayerMain.SetActive(false);
            }

            currentPlayer = PlayerIndex;
            SwitchControls();

            PlayerMain = Player[PlayerIndex].PlayerOBJ;
            PlayerMain.SetActive(true);
            MiniMapRef.m_Target = PlayerMain;
            cameraController.target = PlayerMain.GetComponent<VehicleController>().centerOfMass;
            InputControllerRef.VehicleRef = PlayerMain.GetComponent<VehicleStandardInput>();
            // Searched only after the vehicle is activated, because FindGameObjectWithTag returns
            // only active objects.
            PlayerSound = GameObject.FindGameObjectWithTag("PlayerSound");
        }
    }

    /// <summary>
    /// Only shows the controls whose index equals currentPlayer. The others stay hidden from
    /// InitializeLevel.
    /// </summary>
    void SwitchControls()
    {
        for (int i = 0; i < Player.Length; i++)
        {
            if (i == currentPlayer)
            {
                Player[i].PlayerControls.alpha = 1;
                Player[i].PlayerControls.interactable = true;
                Player[i].PlayerControls.blocksRaycasts = true;
            }
        }
    }

    /// <summary>
    /// Enables only the current level's object, then publishes its objective count to GameMannager
    /// and sets the countdown.
    /// </summary>
    void ActivateLevel()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            if (i == currentLevel - 1)
            {
                Levels[i].LevelObj.SetActive(true);
            }
        }
        GameMannager.Instance.Objectives = Levels[currentLevel - 1].Objectives.Length;
        LevelTime = Levels[currentLevel - 1].Minutes * 60 + Levels[currentLevel - 1].Seconds;
    }

    /// <summary>
    /// Steps through the objectives using finishCount. With 3 objectives: at 0 it opens point 0 and
    /// the count becomes 1; at 1 it closes 0, opens 1 and the count becomes 2; at 2 it closes 1,
    /// opens 2 and the count becomes 3; at 3 it only closes point 2.
    /// </summary>
    void ActivateFinishPoint()
    {
        if (finishCount == 0)
        {
            if (Levels[currentLevel - 1].Objectives[finishCount].FinishPoint != null)
            {
                Levels[currentLevel - 1].Objectives[finishCount].FinishPoint.SetActive(true);
            }
            showInstructions();
        }
        else if (finishCount == Levels[currentLevel - 1].Objectives.Length)
        {
            if (Levels[currentLevel - 1].Objectives[finishCount - 1].FinishPoint != null)
                Levels[currentLevel - 1].Objectives[finishCount - 1].FinishPoint.SetActive(false);
        }
        else
        {
            if (Levels[currentLevel - 1].Objectives[finishCount - 1].FinishPoint != null)
                Levels[currentLevel - 1].Objectives[finishCount - 1].FinishPoint.SetActive(false);
            if (Levels[currentLevel - 1].Objectives[finishCount].FinishPoint != null)
                Levels[currentLevel - 1].Objectives[finishCount].FinishPoint.SetActive(true);
            showInstructions();
        }
    }

    /// <summary>
    /// Reads Objectives[finishCount] before incrementing, so finishCount must be below the
    /// objective count when it is called.
    /// </summary>
    void showInstructions()
    {
        Game_Elements.InstructionText.text = Levels[currentLevel - 1].Objectives[finishCount].Instructions;
        finishCount++;
    }

    /// <summary>
    /// Runs once per second. It decrements while the level is still in play, writes MM:SS (125 s
    /// shows "02:05"), and turns the text red in the last 30 s with a single warning sound. At 0 it
    /// reports a loss through GameLoose(0).
    /// </summary>
    void GameTime()
    {
        if (TimerPaused == false)
        {
            if (LevelTime >= 0 && GameMannager.Instance.GameStatus != "Loose" && GameMannager.Instance.Objectives > 0)
            {
                LevelTime--;
            }
            Minutes = (int)LevelTime / 60;
            Seconds = (int)LevelTime % 60;
            time = string.Format("{0:00}", Minutes) + ":" + string.Format("{0:00}", Seconds);
            Game_Elements.Timer_txt.text = time;
            if (LevelTime <= 30f && LevelTime > 0f && GameMannager.Instance.GameStatus != "Loose" && GameMannager.Instance.Objectives > 0)
            {
                Game_Elements.Timer_txt.color = Color.red;
                if (TimerSound)
                {
                    if (counter == 0)
                    {
                        TimerSound.Play();
                        counter++;
                    }
                }
            }

            if (LevelTime == 0 && GameMannager.Instance.GameStatus != "Loose" && GameMannager.Instance.Objectives > 0)
            {
                GameMannager.Instance.GameLoose(0);
            }
        }
        else
        {
            if (LevelTime == 0 && GameMannager.Instance.GameStatus != "Loose" && GameMannager.Instance.Objectives > 0)
            {
                GameMannager.Instance.GameLoose(0);
            }
        }
    }
    
    /// <summary>
    /// Branches are tested in order. With objectives still left and no loss, it opens the next
    /// finish point. When none are left it closes the last point, pays rewards and ends the level.
    /// A loss shows the reason when reasonBased is set, then ends the level.
    /// </summary>
    public void OnLevelCheck(int reasonIndex)
    {
        if (GameMannager.Instance.Objectives > 0 && GameMannager.Instance.GameStatus != "Loose")
        {
            if (Levels[currentLevel - 1].Objectives.Length != 0)
            {
                ActivateFinishPoint();
            }
            else
            {
                Debug.Log("No Objective defined");
            }
        }
        else if (GameMannager.Instance.Objectives == 0)
        {
            if (Levels[currentLevel - 1].Objectives.Length != 0)
            {
                ActivateFinishPoint();
            }
            else
            {
                Debug.Log("No Objective defined");
            }
            // Rewards are computed here, while LevelTime still holds the time left, before
            // OnLevelStatus cancels GameTime.
            if (Levels[currentLevel - 1].GiveReward == true)
            {
                GiveRewards();
            }
            StartCoroutine(OnLevelStatus());
        }
        else if (GameMannager.Instance.GameStatus == "Loose")
        {
            if (reasonBased == true)
            {
                SetGameOverReason(reasonIndex);
            }
            StartCoroutine(OnLevelStatus());
        }
    }

    void GiveRewards()
    {
        // Every reward tier is checked, and each one that matches adds its coins.
        if (Levels[currentLevel - 1].LevelReward.Length > 0)
        {
            for (int i = 0; i < Levels[currentLevel - 1].LevelReward.Length; i++)
            {
                CalculateRewardAmount(i);
            }
        }
        else
        {
            Debug.LogError("No rewards have been defined in the inspector !");
        }
    }

    /// <summary>
    /// CancelInvoke stops GameTime. A loss waits GameLooseDelay and mutes all audio. A win unlocks
    /// the next level, waits GameWinDelay, and shows the last-level panel when currentLevel equals
    /// Levels.Length. After the ad call it waits 2 scaled seconds, then freezes time.
    /// </summary>
    IEnumerator OnLevelStatus()
    {
        CancelInvoke();
        GameMannager.Instance.PauseTimer();
        if (GameMannager.Instance.GameStatus == "Loose")
        {
            yield return new WaitForSeconds(GameLooseDelay);
            AudioListener.volume = 0;
            Game_Elements.LevelLoosePannel.SetActive(true);
            PlayerSound.SetActive(false);
        }
        else
        {
            UpdateLevel();
            yield return new WaitForSeconds(GameWinDelay);
            PlayerSound.SetActive(false);
            if (currentLevel == Levels.Length)
            {
                Game_Elements.LastLevelWinPannel.SetActive(true);
            }
            else
            {
                Game_Elements.LevelWinPannel.SetActive(true);
            }
        }
        AdsManager.instance.ShowUnityAd();
        yield return new WaitForSeconds(2f);
        Time.timeScale = 0;
    }

    void CalculateRewardAmount(int index)
    {
        // Whole minutes left: LevelTime 150 gives 2. Tiers match with MinTime
        // and MaxTime inclusive, and every matching tier pays.
        wholeMinutesLeft = (int)(LevelTime / 60f);
        if (wholeMinutesLeft >= Levels[currentLevel - 1].LevelReward[index].MinTime && wholeMinutesLeft <= Levels[currentLevel - 1].LevelReward[index].MaxTime)
        {
            for (int i = 0; i < Levels[currentLevel - 1].LevelReward[index].RewardInfo.Length; i++)
            {
                reward = Levels[currentLevel - 1].LevelReward[index].RewardInfo[i].RewardAmount;

                // Only rewards flagged as coins are credited. Each one is saved, then reloaded,
                // and the coin text is refreshed.
                if (Levels[currentLevel - 1].LevelReward[index].RewardInfo[i].reward_type.coins == true)
                {
                    UserData.Instance.coins += reward;
                    UserData.Instance.SaveData();
                    UserData.Instance.LoadProgress();
                    Game_Elements.Coins.text = UserData.Instance.coins.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Unlocks only when the level won is the highest unlocked one. With UnlockedLevelIndex 4,
    /// winning level 4 raises it to 5; replaying level 2 changes nothing.
    /// </summary>
    void UpdateLevel()
    {
        if (currentLevel == UserData.Instance.UnlockedLevelIndex)
        {
            UserData.Instance.UnlockedLevelIndex++;
            UserData.Instance.SaveData();
            UserData.Instance.LoadProgress();
        }
    }

    void SetGameOverReason(int reasonIndex)
    {
        // An index at or past States.Length logs an error instead of showing a reason.
        if (States.Length > 0 && reasonIndex < States.Length)
        {
            Game_Elements.GameOverReasonObject.SetActive(true);
            Game_Elements.GameOverLogo.sprite = States[reasonIndex].Icon;
            Game_Elements.GameOverText.text = States[reasonIndex].ReasonBased;
        }
        else
        {
            Debug.LogError("Game over reason for index " + reasonIndex + " does not exist !");
        }
    }

    public void PauseGame()
    {
        // Freezes physics and scaled-time waits, such as the instruction and end-screen delays,
        // along with pausing the GameMannager timer.
        Time.timeScale = 0;
        AdsManager.instance.ShowChartBoost();
        GameMannager.Instance.PauseTimer();
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        GameMannager.Instance.ResumeTimer();
    }

    /// <summary>
    /// Reloads this same scene. Start then sets the time scale back to 1.
    /// </summary>
    public void RestartLevel()
    {
        Game_Elements.LoadingScreen.SetActive(true);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void NextLevel()
    {
        // Incremented before loading so that the next scene's Start reads the new level number.
        GameMannager.Instance.CurrentLevel++;
        Game_Elements.LoadingScreen.SetActive(true);
        SceneManager.LoadScene(NextScene);
    }

    public void MainMenu()
    {
        Game_Elements.LoadingScreen.SetActive(true);
        SceneManager.LoadScene(PreviousScene);
    }

    public void PauseSound()
    {
        PlayerSound.SetActive(false);
    }

    public void ResumeSound()
    {
        PlayerSound.SetActive(true);
    }

    public void ResumeTime()
    {
        GameMannager.Instance.ResumeTimer();
    }

    public void ClickSoundPlay()
    {
        clickSound.GetComponent<AudioSource>().Play();
    }

    public void ChangeControlType(int Type)
    {
        UserData.Instance.ControlType = Type;
        UserData.Instance.SaveData();
        UserData.Instance.LoadProgress();
    }

    public void AudioListnerPause(int val)
    {
        // The int becomes the global volume: 0 mutes and 1 restores.
        AudioListener.volume = val;
    }

    public void MiniMapZoom()
    {
        // Freezes the game like PauseGame, but without the pause menu or the ad call.
        Time.timeScale = 0;
        GameMannager.Instance.PauseTimer();
    }
}
