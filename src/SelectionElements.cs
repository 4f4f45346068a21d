/*
 * Serializable group of UI references for a vehicle selection screen. It holds the loading screen
 * and progress bar, rating bars, name, lock image, coin and price texts, and the play, navigation
 * and purchase controls.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SelectionElements
{
    public GameObject LoadingScreen;
    public Slider fillbar;

    [Header("PlayerInfo/Attributes")]
    public Image speedBar;
    public Image handlingBar;
    public Image PowerBar;
    public Text Name; 
    public GameObject LockImage;
    public Text CoinsText;
    public Text PriceText;
    [Header("UIButtons")]
    public Button PlayButton;
    public GameObject NextButton;
    public GameObject PreviousButton;
    public GameObject PurchaseButton;
    public GameObject NotEnoughCoinsPannel;
    public GameObject ShowPlayerArea;
}
