/*
 * Pauses the first object tagged Passenger that enters this trigger for half a second, then
 * resumes its spline movement and queues the walking and sitting animation triggers. count limits
 * this to one passenger; later ones entering are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PassengerAnimCheck : MonoBehaviour
{
    private PassengerHelper Ref;
    public int count;

    void Start()
    {
        Ref = GameObject.FindGameObjectWithTag("PassengerHelper").GetComponent<PassengerHelper>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Passenger") && count == 0)
        {
            StartCoroutine(AnimWait(other));
            count++;
        }
    }

    IEnumerator AnimWait(Collider other)
    {
        other.gameObject.GetComponent<SWS.splineMove>().Pause(0f);
        other.gameObject.GetComponent<Animator>().SetTrigger("Idle");

        yield return new WaitForSeconds(0.5f);
        
        other.gameObject.GetComponent<SWS.splineMove>().Resume();
        other.gameObject.GetComponent<Animator>().SetTrigger("Walking");
        other.gameObject.GetComponent<Animator>().SetTrigger("Sit");
        // Layers 1 and 2 are set to weight 0.8, so they blend over the layers below rather than
        // fully replacing them.
        other.gameObject.GetComponent<Animator>().SetLayerWeight(1,0.8f);
        other.gameObject.GetComponent<Animator>().SetLayerWeight(2,0.8f);
    }
}
