using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI; 
using UnityEngine.Serialization;

public class ParkingChecker : MonoBehaviour
{
    public int count;

    [Header("ParkingElements")]
    public Image fillBar;
    public GameObject ParkingBar;
    public int WaitTime;
    public GamePlayController gamePlayContRef;
    private GameObject Player;

    [Header("Passengers Information")]
    private GameObject[] SittingPaths;

    public PassengerHelper PassengerHelper;
    public bool PickFrom1Location;
    /// <summary>
    /// Passengers this spot hands to PassengerHelper; each entry's Obj needs an Animator for the
    /// Stand trigger.
    /// </summary>
    public Passenger[] P;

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
        Player = gamePlayContRef.Player[GameMannager.Instance.CurrentPlayer - 1].PlayerOBJ;

        ParkingBar.gameObject.SetActive(false);
      // Read once here from the selected vehicle, then passed on as
      // PassengerHelper.AllSittingPaths when the pickup completes.
      SittingPaths = Player.GetComponent<EVP.VehicleController>().PassengersPaths;
      
    }

    void ToDoAfterTimePassed()
    {

        // count1 guard: the pickup runs once even though Update calls this every frame after
        // TimePassed.
        if (count1 == 0)
        {
            ParkingBar.gameObject.SetActive(false);
            fillBar.fillAmount = 0;
            Player.GetComponent<Rigidbody>().isKinematic = true;
            gamePlayContRef.PlayerControls.SetActive(false);
            gameObject.GetComponent<bl_MiniMapItem>().DestroyItem(true);
            StartCoroutine(AnimationWait());
            
            count1++;
        }
        
    }

    IEnumerator AnimationWait()
    {
        
        gamePlayContRef.FaderAnim.SetTrigger("FadeIn");
        yield return new WaitForSeconds(0.7f);
        PassengerHelper.AnimSpeedControl.SetActive(true);
        gamePlayContRef.cameraController.gameObject.SetActive(false);
        Player.GetComponent<EVP.VehicleController>().Cam.SetActive(true);
        gamePlayContRef.FaderAnim.SetTrigger("FadeOut");
        

        for (int i = 0; i < P.Length; i++)
        {
            P[i].Obj.GetComponent<Animator>().SetTrigger("Stand");
        }

        // Exactly one or two passengers get a 1 s pause after Stand before the hand-over; with
        // zero, or with three or more, the hand-over follows at once.
        if (P.Length==2)
        {
            yield return new WaitForSeconds(1f);
        }

        if (P.Length == 1)
        {
            yield return new WaitForSeconds(1f);
        }


        // Arrays are reference types, so PassengerHelper.Passengers now refers to the same array
        // as P and sees the same Passenger objects.
        PassengerHelper.Passengers = P;


        for (int i = 0; i < P.Length; i++)
        {
            PassengerHelper.Passengers[i].Obj = P[i].Obj;
        }

        PassengerHelper.AllSittingPaths = SittingPaths;
        // This value decides whether DropParkingChecker later resets these passengers and walks
        // them back in its own AnimWait.
        PassengerHelper.PickFromOneLocation = PickFrom1Location;
        PassengerHelper.gamePlayContrRef = gamePlayContRef;
        // DropParkingChecker sets this back to false after a single-location drop.
        PassengerHelper.CaptainArived = true;
        
        // Last step, since deactivating the GameObject stops this coroutine.
        gameObject.SetActive(false);

    }

    void Timer()
    {
        TimerStatus = true;
        leftTime += Time.deltaTime;
        fillBar.fillAmount = leftTime / WaitTime;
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
            // Wrong-way overlap: the sign is shown and Flag is cleared, so the sign is hidden once
            // fewer than three colliders overlap.
            if (!coll1SameDir || !coll2SameDir|| !coll3SameDir)
            {
                
                gamePlayContRef.Game_Elements.turnAroundSign.SetActive(true);
                Flag = 0;
            }
        }

        if (count != 3 && Flag == 0)
        {
            gamePlayContRef.Game_Elements.turnAroundSign.SetActive(false);
                Flag++;
        }

        
        // Unlike DropParkingChecker, this branch also hides the turn-around sign on every frame
        // the vehicle sits correctly; a wrong-way overlap pauses the timer without resetting it.
        if (count == 3 && coll1SameDir && coll2SameDir && coll3SameDir)
        {
            
            OneTimeRun = 0;
            // Timer sets TimerStatus, so the bar is switched on only on the first frame of a run.
            if (!TimerStatus && !TimePassed)
            {
                    ParkingBar.gameObject.SetActive(true);
                }

                gamePlayContRef.Game_Elements.turnAroundSign.SetActive(false);
                Timer();
            

        }
        
        else if (count != 3)
        {
            // The reset happens only on the first frame after the count leaves 3.
            OneTimeRun++;
            if (OneTimeRun == 1)
            {
                fillBar.fillAmount = 0;
                TimerStatus = false;
                leftTime = 0;
                ParkingBar.gameObject.SetActive(false);
            }
        }
       
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Collider1"))
        {
            count++;
            // A dot product above 0 means the forward vectors are less than 90 degrees apart.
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
            // Leaving always clears the flag; re-entering sets it only when the directions agree.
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
