/*
 * Credits in-game cash when PurchaseHandler reports a purchase, subscribing to that event only
 * while this window is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreWindow : MonoBehaviour
{

    public string[] itemIds;
    /// <summary>
    /// Runs parallel to itemIds: with ids {"a","b"}, values {100,500} and cash 50, buying "b" gives
    /// 550.
    /// </summary>
    public int[] itemValues;
    public Text CashText;
    public string CashPreferenceName = "Cash";

    void OnEnable()
    {
        PurchaseHandler.ItemPurchaseSuccessfully += StoreItemsPurchase;
    }

    void OnDisable()
    {
        PurchaseHandler.ItemPurchaseSuccessfully -= StoreItemsPurchase;
    }

    public void StoreItemsPurchase(string itemname, string itemId)
    {
        for (int i = 0; i < itemIds.Length; i++)
        {
            if (itemId == itemIds[i])
            {
                PlayerPrefs.SetInt(CashPreferenceName, PlayerPrefs.GetInt(CashPreferenceName) + itemValues[i]);
                // UserData keeps the game's coins in memory: read again, so the credit is not overwritten.
                UserData.Instance.LoadProgress();
                CashText.text = PlayerPrefs.GetInt(CashPreferenceName).ToString();
                // Stops at the first match, so a repeated id is credited only once.
                break;
            }
        }

    }
}
