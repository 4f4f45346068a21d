using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;


/// <summary>
/// Serializable so arrays of it can be edited in the Unity inspector; ParkingChecker hands its
/// array of these to PassengerHelper, and both checkers drive each entry's Obj through its Animator
/// and SWS.splineMove components.
/// </summary>
[System.Serializable]
public class Passenger
{
    public GameObject Obj;
    public GameObject SittingPath;
    public bool SeatReached;
    public bool DropEndReached;
}

public class DropParkingChecker : MonoBehaviour
{
    public int count;

    [Header("ParkingElements")]
    public Image fillBar;
    public GameObject parkingBar;
    public int WaitTime;
    public GamePlayController gamePlayContRef;
    private GameObject Player;

    [Header("Passengers Information")]
    public Passenger[] Passengers;
    private GameObject[] SittingPaths;

    public PassengerHelper PassengerHelper;
    public bool PickFrom1Location;

    [HideInInspector]
    public bool coll1SameDir, coll2SameDir, coll3SameDir;

    private int count1;
    private bool TimePassed;
    private float leftTime;
    private bool TimerStatus;
    private int OneTimeRun;
    private int Flag;


    // Start is called before the first frame update
    void Start()
    {
        // CurrentPlayer is 1-based (PlayerSelection stores Current + 1), so 1 is subtracted to
        // index the Player array.
        Player = gamePlayContRef.Player[GameMannager.Instance.CurrentPlayer - 1].PlayerOBJ;
        parkingBar.gameObject.SetActive(false);
        fillBar.fillAmount = 0;
    }

    void ToDoAfterTimePassed()
    {
        // count1 becomes 1 at the end of this block, so the drop runs a single time even though
        // Update calls this every frame once TimePassed is set.
        if (count1 == 0)
        {
            parkingBar.gameObject.SetActive(false);
            fillBar.fillAmount = 0;
            PassengerHelper.Drop = true;
            Player.GetComponent<Rigidbody>().isKinematic = true;
            gameObject.GetComponent<bl_MiniMapItem>().DestroyItem(true);
            if(PassengerHelper.PickFromOneLocation)
            {
                for (int i = 0; i < PassengerHelper.Passengers.Length; i++)
                {
                    PassengerHelper.Passengers[i].Obj.GetComponent<Animator>().ResetTrigger("Sit");
                    PassengerHelper.Passengers[i].Obj.GetComponent<Animator>().SetTrigger("Idle");
                }
                StartCoroutine(AnimWait());
            }
           count1++;

        }
    }

    IEnumerator AnimWait()
    {
        gamePlayContRef.FaderAnim.SetTrigger("FadeIn");
        // The 0.7 s wait sits between FadeIn and the camera swap, so the switch happens only after
        // the fade has played for that long.
        yield return new WaitForSeconds(0.7f);
        gamePlayContRef.cameraController.gameObject.SetActive(false);
        gamePlayContRef.Player[GameMannager.Instance.CurrentPlayer-1].PlayerOBJ.GetComponent<EVP.VehicleController>().Cam.SetActive(true);
        
        gamePlayContRef.FaderAnim.SetTrigger("FadeOut");
        gamePlayContRef.PlayerControls.SetActive(false);

        if(PassengerHelper.PickFromOneLocation)
        {
            yield return new WaitForSeconds(1);
            for (int i = 0; i < PassengerHelper.Passengers.Length; i++)
            {
                PassengerHelper.Passengers[i].Obj.GetComponent<Animator>().SetTrigger("Walking");
                PassengerHelper.Passengers[i].Obj.GetComponent<SWS.splineMove>().reverse = true;
                PassengerHelper.Passengers[i].Obj.GetComponent<SWS.splineMove>().StartMove();
            }
            // Clearing these fields puts PassengerHelper back into its pre-pickup state;
            // CaptainArived is the flag ParkingChecker sets to true when it hands the passengers
            // over.
            PassengerHelper.PreviousDirection = null;
            PassengerHelper.previous = -1;
            PassengerHelper.CaptainArived = false;
            PassengerHelper.MotionStart = false;
           
            // Kept as the last step because deactivating the GameObject stops coroutines running
            // on it, along with Update and the trigger callbacks.
            gameObject.SetActive(false);
        }
    }

    void Timer()
    {
        
        TimerStatus = true;
        leftTime += Time.deltaTime;
        // The bar shows the share of the WaitTime seconds passed; completion is leftTime
        // reaching them.
        fillBar.fillAmount = leftTime / WaitTime;
        // With WaitTime 0 this holds on the first call, so the drop starts at once; with WaitTime
        // 3 it takes about 3 s of frames, and the bar reads 0.5 at 1.5 s.
        if (leftTime >= WaitTime)
        {
            TimePassed = true;
            TimerStatus = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (TimePassed)
        {
            ToDoAfterTimePassed();
        }

        if (count == 3)
        {
            // All three colliders overlap but at least one faces the other way, so the sign is
            // shown and Flag is cleared, which hides the sign again once the count drops.
            if (!coll1SameDir || !coll2SameDir|| !coll3SameDir)
            {
                gamePlayContRef.Game_Elements.turnAroundSign.SetActive(true);
                Flag = 0;
            }
        }

        // Flag starts at 0, so the sign is also hidden on the first frame with fewer than three
        // overlaps; after that it is hidden only after a wrong-way overlap has set Flag back to 0.
        if (count != 3 && Flag == 0)
        {
            gamePlayContRef.Game_Elements.turnAroundSign.SetActive(false);
            Flag++;
        }
        // If all three overlap but any one faces the wrong way, neither this branch nor the next
        // runs, so leftTime keeps its value and the timer only pauses.
        if (count == 3 && coll1SameDir && coll2SameDir && coll3SameDir)
        {
            OneTimeRun = 0;
            // Timer sets TimerStatus, so the bar is switched on only on the first frame of a run,
            // and never again once TimePassed is true.
            if (!TimerStatus && !TimePassed)
            {
                parkingBar.gameObject.SetActive(true);
            }

            Timer();
        }
        
        else if (count != 3)
        {
            // OneTimeRun limits the reset below to the first frame after the count leaves 3; the
            // branch above sets it back to 0 for the next run.
            OneTimeRun++;
            if (OneTimeRun == 1)
            {
                fillBar.fillAmount = 0;
                TimerStatus = false;
                leftTime = 0;
                parkingBar.gameObject.SetActive(false);
            }
        }
        
    }



    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Collider1"))
        {
            count++;
            // A positive dot product means the two forward vectors are less than 90 degrees apart;
            // for example (0,0,1)·(0,0,-1) = -1 leaves the flag false.
            if (Vector3.Dot(transform.forward, other.transform.forward) > 0)
            {
                coll1SameDir = true;
            }
        }

        if (other.gameObject.CompareTag("Collider2"))
        {
            count++;
            if (Vector3.Dot(transform.forward, other.transform.forward) > 0)
            {
                coll2SameDir = true;
            }
        }

        if (other.gameObject.CompareTag("Collider3"))
        {
            count++;
            if (Vector3.Dot(transform.forward, other.transform.forward) > 0)
            {
                coll3SameDir = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Collider1"))
        {
            // Leaving always clears the direction flag; OnTriggerEnter sets it again only if the
            // collider faces the same way when it re-enters.
            count--;
            coll1SameDir = false;
        }

        if (other.gameObject.CompareTag("Collider2"))
        {
            count--;
            coll2SameDir = false;
        }

        if (other.gameObject.CompareTag("Collider3"))
        {
            count--;
            coll3SameDir = false;
        }
    }
}
