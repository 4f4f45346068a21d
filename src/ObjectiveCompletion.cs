/*
 * Trigger on a finish point: when an object tagged Player enters, it reports the objective done
 * through GameMannager.TaskComplete.
 */
using UnityEngine;

public class ObjectiveCompletion : MonoBehaviour {

    private void OnTriggerEnter(Collider other)
    {
        if (GameMannager.Instance.Objectives == 1)
        {
            Debug.Log("FinishPoint");
        }
        if (other.gameObject.CompareTag("Player"))
        {
            GameMannager.Instance.TaskComplete();
            Debug.Log("Check");
        }
    }
}
