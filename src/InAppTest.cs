/*
 * Logs a fixed message for each in-app purchase callback and does nothing else. Start is empty, so
 * the component has an effect only when something calls these public methods, and it reads and
 * stores no purchase state.
 */
using UnityEngine;

public class INAPPTest : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {

    }

    // Events

    public void onInitialized()
    {
        Debug.Log("IAP onInitialized");
    }

    public void onProductRequestSuccess()
    {
        Debug.Log("IAP onProductRequestSuccess");
    }

    public void onProductRequestFailure()
    {
        Debug.Log("IAP onProductRequestFailure");
    }

    public void onSuccess()
    {
        Debug.Log("IAP onSuccess");
    }

    public void onFailure()
    {
        Debug.Log("IAP onFailure");
    }

    public void onCanceled()
    {
        Debug.Log("IAP onCanceled");
    }

    public void onRestored()
    {
        Debug.Log("IAP onRestored");
    }

    public void onRestoreComplete()
    {
        Debug.Log("IAP onProductRequestFailure");
    }


}
