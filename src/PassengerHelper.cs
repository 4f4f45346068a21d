/*
 * Runs a passenger pick-up and drop-off for the current player's vehicle. Once CaptainArived and
 * PickFromOneLocation hold, Update hooks each passenger's walk-end event to WalkEnded and starts
 * the walks along randomly chosen sitting paths. WalkEnded raises Drive when all are seated, or
 * DropEnd when all are out while Drop is set. Update answers each flag once per cycle, with count
 * and count1 making the two branches alternate, and both branches run FaderWait to return to the
 * player camera and controls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;

public class PassengerHelper : MonoBehaviour
{
    [HideInInspector]
    public GamePlayController gamePlayContrRef;

    public Passenger[] Passengers;
    public GameObject[] AllSittingPaths;

    public bool CaptainArived; 
    public bool PickFromOneLocation; 
    public bool MotionStart;

    public bool Passenger1Picked;
    public bool Passenger2Picked;
    public bool DropPassenger1;
    public bool DropPassenger2;

    public bool Drive;
    public int PathLimit;
    [HideInInspector]
    public bool Drop;
    public bool DropEnd;
    [Header("AnimationSpeedControls")]
    public GameObject AnimSpeedControl;

    public int Current;
    public string PreviousDirection;
    public string CurrentDirection;
    public int previous = -1;

    public int count;
    public int count1;
    public int speed;
    bool Move;
    public GameObject[] AnimCheckerRefs;
    void Start()
    {
        // Gathered once at start, so only checkers active at that moment are found; each one's
        // count is zeroed after every drop-off.
        AnimCheckerRefs = GameObject.FindGameObjectsWithTag("PassengerAnimChecker");
    }
    void Update()
    {
        // With one or two passengers MotionStart is set in this same frame, so listeners are not
        // added again while it stays true.
        if (CaptainArived && !MotionStart && PickFromOneLocation)
        {
            // Each walk's end marks its passenger: seated while boarding, out once Drop is set.
            foreach (Passenger p in Passengers)
            {
                p.Obj.GetComponent<splineMove>().movementEndEvent.AddListener(() => WalkEnded(p));
            }

            if (Passengers.Length == 2)
            {
               
                // Each passenger gets a path whose index and tag both differ from the last pick;
                // previous and PreviousDirection persist, so a later cycle's first passenger also
                // avoids the last cycle's pick.
                for (int i = 0; i < Passengers.Length; i++)
                {
                    bool assigned = false;
                    while (!assigned)
                    {
                        // Int Random.Range excludes PathLimit: with PathLimit 4 and a first pick
                        // of 2 tagged A, the second passenger can only get 0, 1 or 3 with a tag
                        // other than A. The loop retries until it finds one, so those paths need
                        // at least two tags.
                        Current = Random.Range(0, PathLimit);

                        if (Current != previous)
                        {
                            CurrentDirection = AllSittingPaths[Current].GetComponent<PathManager>().gameObject.tag;

                            if (PreviousDirection != CurrentDirection)
                            {
                            
                                Passengers[i].Obj.GetComponent<splineMove>().pathContainer = AllSittingPaths[Current].GetComponent<PathManager>();
                                Passengers[i].SittingPath = AllSittingPaths[Current];
                                Passengers[i].Obj.GetComponent<Animator>().SetTrigger("Walking");
                                Passengers[i].Obj.GetComponent<splineMove>().StartMove();
                                previous = Current;
                                PreviousDirection = CurrentDirection;
                                assigned = true;
                            }
                        }
                    }
                }
                MotionStart = true;

                Debug.Log("False");
            }

            // A lone passenger may take any path in range, and previous and PreviousDirection are
            // left unchanged.
            if (Passengers.Length == 1)
            {
                Current = Random.Range(0, PathLimit);
                Passengers[0].Obj.GetComponent<splineMove>().pathContainer = AllSittingPaths[Current].GetComponent<PathManager>();
                Passengers[0].SittingPath = AllSittingPaths[Current];
                Passengers[0].Obj.GetComponent<Animator>().SetTrigger("Walking");
                Passengers[0].Obj.GetComponent<splineMove>().moveToPath = true;
                Passengers[0].Obj.GetComponent<splineMove>().StartMove();
                MotionStart = true;
            }
         
        }

        // count1 is 0 only before this cycle's first Drive and is set back to 0 at drop-off, so
        // this runs once per pick-up.
        if (Drive && count1 == 0 && PickFromOneLocation)
        {
            // CurrentPlayer is 1-based, so player 1 uses Player[0]; clearing isKinematic returns
            // the vehicle to physics.
            gamePlayContrRef.Player[GameMannager.Instance.CurrentPlayer - 1].PlayerOBJ.GetComponent<Rigidbody>().isKinematic = false;
            GameMannager.Instance.TaskComplete();
            AnimSpeedControl.SetActive(false);
            for (int i = 0; i < Passengers.Length; i++)
            {
                // Undoes any speed-up from AnimSpeed.
                Passengers[i].Obj.GetComponent<Animator>().speed = 1;
                Passengers[i].Obj.GetComponent<splineMove>().speed = 1;
            }
            StartCoroutine(FaderWait());

        
            Drive = false;
            count = 0;
            count1++;
        }

        // count goes back to 0 only in the Drive branch, so drop-off completion is handled once
        // per ride.
        if (DropEnd && count == 0 && PickFromOneLocation)
        {
            for (int i = 0; i < Passengers.Length; i++)
            {
                Passengers[i].Obj.transform.parent = gameObject.transform;
            }

            
            StartCoroutine(FaderWait());
            GameMannager.Instance.TaskComplete();
            gamePlayContrRef.Player[GameMannager.Instance.CurrentPlayer - 1].PlayerOBJ.GetComponent<Rigidbody>().isKinematic = false;

            
            count++;
            // Re-arms the Drive branch for the next pick-up.
            count1 = 0;
            DropEnd = false;
            foreach (GameObject PassengerAnim in AnimCheckerRefs)
            {
                PassengerAnim.GetComponent<PassengerAnimCheck>().count = 0;
            }
        }

    }

   
    /// <summary>
    /// Drive is set once every passenger is seated. DropEnd is set once every passenger is out, and
    /// Drop is cleared so the next pick-up starts fresh.
    /// </summary>
    void WalkEnded(Passenger p)
    {
        if (Drop)
        {
            p.DropEndReached = true;
            // Whichever passenger finishes last trips the flag, in any order.
            if (System.Array.TrueForAll(Passengers, x => x.DropEndReached))
            {
                DropEnd = true;
                Drop = false;
            }
        }
        else
        {
            p.SeatReached = true;
            if (System.Array.TrueForAll(Passengers, x => x.SeatReached))
            {
                Drive = true;
            }
        }
    }

    /// <summary>
    /// Triggers the fade-in and waits 0.7 s before swapping the vehicle camera for the camera
    /// controller, then fades out, shows the player controls and zeroes the handbrake input.
    /// </summary>
    IEnumerator FaderWait()
    {
        gamePlayContrRef.FaderAnim.SetTrigger("FadeIn");
        yield return new WaitForSeconds(0.7f);
        gamePlayContrRef.Player[GameMannager.Instance.CurrentPlayer - 1].PlayerOBJ.GetComponent<EVP.VehicleController>().Cam.
            SetActive(false); gamePlayContrRef.cameraController.gameObject.SetActive(true);
            gamePlayContrRef.FaderAnim.SetTrigger("FadeOut");

        gamePlayContrRef.PlayerControls.SetActive(true);

        gamePlayContrRef.Player[GameMannager.Instance.CurrentPlayer - 1].PlayerOBJ.GetComponent<EVP.VehicleStandardInput>().handbrakeInput = 0;
    }
    /// <summary>
    /// Applies Amount to each passenger's spline speed through ChangeSpeed; the animator plays at
    /// 1x for Amount 1 and 1.5x for 2, and keeps its speed for any other value.
    /// </summary>
    public void AnimSpeed(int Amount)
    {
        for (int i = 0; i < Passengers.Length; i++)
        {   
          Passengers[i].Obj.GetComponent<splineMove>().speed = Amount;
           Passengers[i].Obj.GetComponent<splineMove>().ChangeSpeed(Passengers[i].Obj.GetComponent<splineMove>().speed);

            if (Amount == 1)
            {
                Passengers[i].Obj.GetComponent<Animator>().speed = 1;
            }

            if (Amount == 2)
            {
                Passengers[i].Obj.GetComponent<Animator>().speed = 1.5f;
            }
        }

       

        
    }
}
