/*
 * Groups the gameplay scene's coin text, timer, instructions, turn-around sign and result panels
 * into one serializable field of GamePlayController. The Header attributes only group them in the
 * inspector, and Scenes.Gameplay assigns every field.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay scene's panels and texts, grouped inline on GamePlayController.
/// </summary>
[System.Serializable]
public class Game_UIElements
{
    public Text Coins;
    [Header("Timer")]
    public GameObject Timer;
    public Text Timer_txt;
    [Header("Instructions")]
    public GameObject MainInstructionObj;
    public Text MainInstructionText;
    public Text InstructionText;
    public GameObject turnAroundSign;
    [Header("Pannels")]
    public GameObject PauseMenu;
    public GameObject LevelWinPannel;
    public GameObject LevelLoosePannel;
    public GameObject LastLevelWinPannel;
    public GameObject LoadingScreen;
    [Header("GameOverReason")]
    public GameObject GameOverReasonObject;
    public Image GameOverLogo;
    public Text GameOverText;
}
