/*
 * Runs the vehicle selection screen. It shows one entry of Players at a time, reflects that
 * entry's lock state from UserData, animates its speed, handling and power bars, and lets the
 * player buy a locked entry or start the next scene. Current is the 0-based index being shown, and
 * GetPlayerInfo redraws the whole screen from it after every change to Current or to the unlock
 * flags. PlayLevel stores the choice 1-based in GameMannager.CurrentPlayer, which the parking
 * checkers read back, and Update mirrors the async load into the fill bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class PlayerSelection : MonoBehaviour
{
   
    [Header("Scene Selection")]
    public int NextScene;
    public int previousScene;
   
    [Header ("UISelectionElement")]
    public SelectionElements SelectionUI;
    
    [Header ("Players")]
    public PlayerAttributes[] Players;

    public GameObject clickSound;
    private int Current;
    
    AsyncOperation async;
    
    public float lerpSpeed;
    public bool fillValue = true;
    
	// Use this for initialization
	void Start () 
    {
	    Time.timeScale=1;
		SelectionUI.fillbar.value = 0;
		SelectionUI.LoadingScreen.SetActive(false);
		// Initialized stops the UserData load and save from repeating on later visits to this
		// scene within the same run.
		if(!GameMannager.Instance.Initialized)
		{
			InitializeGame();
		}

	    GetPlayerInfo();
	    ShowCoins();
	}
	
	// Update is called once per frame
	void Update () 
    
    {
        // Escape is what Unity reports for the Android back key; this check runs only on Android
        // and iOS builds.
        if(Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer)
          {
              if (Input.GetKeyDown(KeyCode.Escape))
              {
                  SelectionUI.LoadingScreen.SetActive(true);
                  SelectionUI.ShowPlayerArea.SetActive(false);
                  SceneManager.LoadScene(previousScene);
              }
          }
        if (async != null)
        {
            SelectionUI.fillbar.value = async.progress;
            // Unity reports async load progress only up to 0.9 before the scene activates, so the
            // bar is snapped to full at that point.
            if (async.progress >= 0.9f)
            {
                SelectionUI.fillbar.value = 1;
            }
        }

        if (fillValue)
        {
            // The three bars move together, and all of them stop once any one is no longer below
            // its target. With lerpSpeed 5 and a 0.02 s frame, t is 0.1, so a Speed of 80 (target
            // 0.8) takes the bar from 0 to 0.08, then to 0.152.
            if (SelectionUI.speedBar.fillAmount < Players[Current].Speed / 100f && SelectionUI.handlingBar.fillAmount < Players[Current].Handling / 100f && SelectionUI.PowerBar.fillAmount < Players[Current].Power / 100f)
            {
                SelectionUI.speedBar.fillAmount = Mathf.Lerp(SelectionUI.speedBar.fillAmount, Players[Current].Speed / 100f, lerpSpeed * Time.deltaTime);
                SelectionUI.handlingBar.fillAmount = Mathf.Lerp(SelectionUI.handlingBar.fillAmount, Players[Current].Handling / 100f, lerpSpeed * Time.deltaTime);
                SelectionUI.PowerBar.fillAmount = Mathf.Lerp(SelectionUI.PowerBar.fillAmount, Players[Current].Power / 100f, lerpSpeed * Time.deltaTime);
            }
            else
            {
                fillValue = false;
            }
        }
        
	}

	private void InitializeGame()
	{
		UserData.Instance = new UserData();

		UserData.Instance.LoadProgress();
		
		UserData.Instance.SaveData();
		
		GameMannager.Instance.Initialized=true;
	}


	private void GetPlayerInfo()
	{
		
		
		// GameSession 1 restores the last chosen vehicle: CurrentPlayer is 1-based, so a stored 3
		// selects index 2. The flag is then cleared so that later calls keep Current.
		if (GameMannager.Instance.GameSession == 1)
		{
			Current = GameMannager.Instance.CurrentPlayer-1;
			GameMannager.Instance.GameSession = 0;
			Time.timeScale = 1;
		}
		    
		for (int i = 0; i < Players.Length; i++)
		{
			// Only the entry at Current is shown; every other PlayerObject is hidden.
			if (i == Current)
		    {
			    
				Players[i].PlayerObject.SetActive(true);
			if (Current == 0)
			{
				// An unlock flag of 0 shows the lock image and purchase button and disables Play;
				// 1 does the reverse. For the third and fourth entries, any other value hides the
				// vehicle itself.
				if (UserData.Instance.UnlockedPlayer1 == 0)
				{
					SelectionUI.LockImage.SetActive(true);
					SelectionUI.PlayButton.interactable = false;
					SelectionUI.PurchaseButton.SetActive(true);
				}
				else if (UserData.Instance.UnlockedPlayer1 == 1)
				{
					SelectionUI.LockImage.SetActive(false);
					SelectionUI.PlayButton.interactable = true;
					SelectionUI.PurchaseButton.SetActive(false);
				}
			}
			if (Current == 1)
			{
				if (UserData.Instance.UnlockedPlayer2 == 0)
				{
					SelectionUI.LockImage.SetActive(true);
					SelectionUI.PlayButton.interactable = false;
					SelectionUI.PurchaseButton.SetActive(true);
				}
				else if (UserData.Instance.UnlockedPlayer2 == 1)
				{
					SelectionUI.LockImage.SetActive(false);
					SelectionUI.PlayButton.interactable = true;
					SelectionUI.PurchaseButton.SetActive(false);
				}
			}
			if (Current == 2)
			{
				if (UserData.Instance.UnlockedPlayer3 == 0)
				{
					SelectionUI.LockImage.SetActive(true);
					SelectionUI.PlayButton.interactable = false;
					SelectionUI.PurchaseButton.SetActive(true);
				}
				else if (UserData.Instance.UnlockedPlayer3 == 1)
				{
					SelectionUI.LockImage.SetActive(false);
					SelectionUI.PlayButton.interactable = true;
					SelectionUI.PurchaseButton.SetActive(false);
				}
				else
				{
				    Players[i].PlayerObject.SetActive(false);
				}
			}
			if (Current ==3)
			{
				if (UserData.Instance.UnlockedPlayer4 == 0)
				{
					SelectionUI.LockImage.SetActive(true);
					SelectionUI.PlayButton.interactable = false;
					SelectionUI.PurchaseButton.SetActive(true);
				}
				else if (UserData.Instance.UnlockedPlayer4 == 1)
				{
					SelectionUI.LockImage.SetActive(false);
					SelectionUI.PlayButton.interactable = true;
					SelectionUI.PurchaseButton.SetActive(false);
				}
				else
				{
				    Players[i].PlayerObject.SetActive(false);
				}
			}
			
		    }
		    else
		    {
			    Players[i].PlayerObject.SetActive(false);
		    }
		    
		    
		    // Resetting the bars to 0 and setting fillValue restarts the stat bar animation in
		    // Update for the entry now shown.
		    SelectionUI.PriceText.text = Players[Current].Price.ToString();
		    SelectionUI.speedBar.fillAmount = 0;
		    SelectionUI.handlingBar.fillAmount = 0;
		    SelectionUI.PowerBar.fillAmount = 0;
		    fillValue = true;
	        SelectionUI.Name.text = Players[Current].PlayerName;
		    // Previous is hidden at index 0 and Next at the last index, so these buttons alone
		    // cannot move Current outside Players.
		    if (Current == 0)
		    {
		        
		        SelectionUI.PreviousButton.SetActive(false);
		        SelectionUI.NextButton.SetActive(true);
		        
		    } 
		    
		    else if (Current == Players.Length-1)
		    {
		        SelectionUI.PreviousButton.SetActive(true);
		        SelectionUI.NextButton.SetActive(false);
		    } 
		    else
		    {
		        
		        SelectionUI.PreviousButton.SetActive(true);
		        SelectionUI.NextButton.SetActive(true);
		        
		    }
		    
		    
		}
	}

	public void Previous()
	{
		Current--;
		GetPlayerInfo();
	}

	public void Next()
	{
		Current++;
		GetPlayerInfo();
	}
	public void PlayLevel()
	{
		// Stored 1-based; GetPlayerInfo and both parking checkers subtract 1 when they read it.
		GameMannager.Instance.CurrentPlayer = Current + 1;
		
		SelectionUI.LoadingScreen.SetActive(true);
		SelectionUI.ShowPlayerArea.SetActive(false);
		StartCoroutine(NextLevelStart(NextScene));
	}

	IEnumerator NextLevelStart(int next)
	{
		    // Keeping the operation in async lets Update drive the loading bar while the scene
		    // loads.
		    async = SceneManager.LoadSceneAsync(next);
		    yield return async;
	}
	public void BackButton()
	{
		SceneManager.LoadScene(previousScene);
	}

	public void ShowCoins()
	{
		SelectionUI.CoinsText.text = UserData.Instance.coins.ToString();
	}

	public void PurchasePlayer()
	{
		// Only indices 2 and 3 can be bought; for the others, having enough coins just logs a
		// message. For example, 500 coins and a price of 300 leaves 200, sets the unlock flag to
		// 1, saves, reloads and redraws, so the lock is cleared.
		if (UserData.Instance.coins >= Players[Current].Price)
		{
			if (Current == 2)
			{
				UserData.Instance.coins -= Players[Current].Price;
				UserData.Instance.UnlockedPlayer3 = 1;
				UserData.Instance.SaveData();
				UserData.Instance.LoadProgress();
				ShowCoins();
				
				GetPlayerInfo();
			}

			else if (Current == 3)
			{
				UserData.Instance.coins -= Players[Current].Price;
				UserData.Instance.UnlockedPlayer4 = 1;
				UserData.Instance.SaveData();
				UserData.Instance.LoadProgress();
				ShowCoins();
				
				GetPlayerInfo();
			}
			else
			{
				Debug.Log("NoPlayer To Unlock");
			}
		}
		else
		{
			// With too few coins, the vehicle area is hidden and the not-enough-coins panel is
			// shown instead.
			SelectionUI.ShowPlayerArea.SetActive(false);
			SelectionUI.NotEnoughCoinsPannel.SetActive(true);
		}
	}

	public void ClickSoundPlay()
	{
		clickSound.GetComponent<AudioSource>().Play();
	}
}
