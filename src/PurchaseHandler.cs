/*
 * Handles in-app purchase results. A matching product id stores remove_ads, hides the remove-ads
 * buttons, and has AdsManager destroy its ads. The unlock-all product also sets UnLockAll and
 * raises ItemPurchaseSuccessfully, which StoreWindow listens to.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;

public class PurchaseHandler : MonoBehaviour
{


    /// <summary>
    /// Raised only for the unlock-all product, with the product id passed as both arguments.
    /// </summary>
    public static System.Action<string, string> ItemPurchaseSuccessfully;
    public static System.Action<string, string> ItemRestoreSuccessfully;

    public string RemoveAdsProductId;
    public string UnlockAllTruckProductId;


    public GameObject[] removeAds;
    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("remove_ads") == 1)
        {
            Debug.Log("disable remove ads");
            StartCoroutine(DisableRemoveAdsBtn());
        }
    }

    public void onPurchaseInAppSuccess(Product product)
    {
        Debug.Log("product id purchased : " + product.definition.id);
        // The two ids are checked separately, so if both fields hold the same id, both branches
        // run.
        if (product.definition.id == RemoveAdsProductId)
        {
            PlayerPrefs.SetInt("remove_ads", 1);
            StartCoroutine(DisableRemoveAdsBtn());
            StartCoroutine(AdsManager.instance.DestroyAllAds());
        }
        if (product.definition.id == UnlockAllTruckProductId)
        {
            PlayerPrefs.SetInt("remove_ads", 1);
            PlayerPrefs.SetInt("UnLockAll", 1);
            StartCoroutine(DisableRemoveAdsBtn());
            StartCoroutine(AdsManager.instance.DestroyAllAds());
            ItemPurchaseSuccessfully(product.definition.id, product.definition.id);
        }


    }

    public void onPurchaseInAppFailed(Product product, PurchaseFailureReason arg)
    {
        Debug.Log("product id" + product.definition.id + "failed with reason: " + arg.ToString());
    }



    IEnumerator DisableRemoveAdsBtn()
    {
        // Waits a quarter second before hiding the buttons. Start takes this same path when
        // remove_ads was already 1 at launch.
        yield return new WaitForSeconds(0.25f);

        if (removeAds.Length > 0)
        {
            for (int i = 0; i < removeAds.Length; i++)
            {
                removeAds[i].SetActive(false);
            }
        }

    }
}
