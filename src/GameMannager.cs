using UnityEngine;

/// <summary>
/// Session state kept for the whole run, across scenes. CurrentLevel and CurrentPlayer are 1-based.
/// Objective events count Objectives down or mark the level lost, then report to the running
/// GamePlayController.
/// </summary>
public class GameMannager
{
    private static GameMannager instance;

    public bool Initialized;
    public int CurrentLevel = 1;
    public int CurrentPlayer = 1;
    /// <summary>
    /// 1 when the level was entered through level selection.
    /// </summary>
    public int GameSession;
    public bool NightMode;
    public string GameStatus;
    public int Objectives;

    public static GameMannager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameMannager();
            }
            return instance;
        }
    }

    /// <summary>
    /// The scene's GamePlayController, which the objective events report to.
    /// </summary>
    static GamePlayController Running
    {
        get { return Object.FindObjectOfType<GamePlayController>(); }
    }

    public void TaskComplete()
    {
        Objectives--;
        Running.OnLevelCheck(0);
    }

    public void GameLoose(int reasonIndex)
    {
        GameStatus = "Loose";
        Running.OnLevelCheck(reasonIndex);
    }

    public void PauseTimer()
    {
        Running.TimerPaused = true;
    }

    public void ResumeTimer()
    {
        Running.TimerPaused = false;
    }
}
