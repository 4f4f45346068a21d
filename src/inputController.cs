/*
 * Connects the on-screen driving controls to the vehicle. Start reloads UserData and lays out the
 * buttons for the saved control type. The public methods write steering, throttle, reverse and
 * handbrake values into VehicleStandardInput, or toggle the target vehicle's lights and horn.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class inputController : MonoBehaviour
{
    public  EVP.VehicleStandardInput VehicleRef;
    public GamePlayController gamePlayController;
    public EVP.VehicleCameraController cameraController;
    
  
  
   
    public float c_steerInput;
    public float c_forwardInput;

    public float c_reverseInput;
    public float c_handbrakeInput;

    public bool c_continuousForwardAndReverse = true;

    private bool m_UseX;
    private bool m_UseY;

    public AxisOption axesToUse;

    [Header("Switchable Controls Buttons")] 
    public GameObject LeftButton;
    public GameObject RightButton;
    public GameObject SteerWheel;

    public GameObject Brake;
    public GameObject BrakeButtonPos;
    public GameObject BrakeAcceloPos;

    public ControlType controlType = ControlType.touchButtons;
	
	
	// Start is called before the first frame update
    void Start()
    {
    // The Instance setter keeps any existing instance; LoadProgress then refreshes it from
    // PlayerPrefs, and SaveData writes it back, storing the defaults on a first run.
    UserData.Instance = new UserData();

    UserData.Instance.LoadProgress();
		
    UserData.Instance.SaveData();
		
    SwitchControlButtons();
	    
    }

    // Update is called once per frame
    void Update()
    {
      
        
    }
    
    //Sets the controls as per the saved control type
    public void SwitchControlButtons()
    {
        
        // Type 0 shows the left and right buttons with the brake in its button slot. Type 1 shows
        // no steering controls and moves the brake to the accelerator slot. Type 2 shows the
        // steering wheel with the brake in its button slot. Any other value leaves the layout
        // unchanged.
        if (UserData.Instance.ControlType == 0)
        {
            LeftButton.SetActive(true);
            RightButton.SetActive(true);
            SteerWheel.SetActive(false);
            // Assigning transform.parent keeps the world position, so anchoredPosition is zeroed
            // to place the brake on its new parent's anchor.
            Brake.transform.parent = BrakeButtonPos.transform;
            Brake.GetComponent<RectTransform>().anchoredPosition=Vector3.zero;
        }
        else if (UserData.Instance.ControlType == 1)
        {
            LeftButton.SetActive(false);
            RightButton.SetActive(false);
            SteerWheel.SetActive(false);
            Brake.transform.parent = BrakeAcceloPos.transform;
            Brake.GetComponent<RectTransform>().anchoredPosition=Vector3.zero;
        }
        else if (UserData.Instance.ControlType == 2)
        {
            LeftButton.SetActive(false);
            RightButton.SetActive(false);
            SteerWheel.SetActive(true);
            Brake.transform.parent = BrakeButtonPos.transform;
            Brake.GetComponent<RectTransform>().anchoredPosition=Vector3.zero;
        }



    }
    
    //These functions assign input values to the vehicle's axes
   public void AccelForwardForEddy(int amount)
    {
        VehicleRef.forwardInput= amount;
    }
    
    public void AccelReverse(int amount)
    {
            // The amount is negated, so AccelReverse(1) sets reverseInput to -1.
            VehicleRef.reverseInput = -amount;
    }

    public void Steer(int amount)
    {
        VehicleRef.steerInput = amount;
    }

    public void HandBrake(int amount)
    {
        VehicleRef.handbrakeInput = amount;
    }
    
    public void EnableBrakeLights()
    {
        VehicleRef.target.brakeLights.SetActive(true);
    }
    
    public void DisableBrakeLights()
    {
        VehicleRef.target.brakeLights.SetActive(false);
    }


    public void flashLight()
    {
        // Each call flips the headlight between on and off.
        if (VehicleRef.target.HeadLight.active == true)
        {
            VehicleRef.target.HeadLight.SetActive(false);
        }
        else
        {
            VehicleRef.target.HeadLight.SetActive(true);
        }
    }

    public void PlayHorn()
    {
        // The horn is started only when it is silent, so repeated presses do not restart the clip.
        if (!VehicleRef.target.Horn.isPlaying)
        {
            VehicleRef.target.Horn.Play();
        }
    }
    public void PauseHorn()
    {
        VehicleRef.target.Horn.Stop();
    }

    public enum AxisOption
    {
        Both,
        OnlyHorizontal,
        OnlyVertical,
    }
}
