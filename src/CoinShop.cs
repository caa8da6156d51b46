using System.Collections.Generic;
using CALMENO;
using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// Top-up panel (Resources CoinShop / CoinShop-en). It lists the packs of the Pay table with their
/// prices: ItemID1 in coin mode, ItemID2 in meat mode; a pack id of 0 leaves the row out. It only
/// shows the offers, as the game has no payment.
/// </summary>
public class CoinShop : MonoBehaviour
{
    /// <summary>
    /// The open panel; a new one replaces it.
    /// </summary>
    public static GameObject coinshop;

    readonly List<GameObject> rows = new List<GameObject>();

    void Awake()
    {
        if (coinshop != null)
        {
            Destroy(coinshop);
        }
        coinshop = gameObject;
    }

    public void SetTransform(Vector3 position, Vector3 eulerAngles)
    {
        transform.position = position;
        transform.eulerAngles = eulerAngles;
    }

    public void SetCoinorMeat(bool isCoin)
    {
        foreach (var row in rows)
        {
            Destroy(row);
        }
        rows.Clear();
        foreach (var pay in GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRPay>())
        {
            int id = isCoin ? pay.ItemID1 : pay.ItemID2;
            if (id == 0)
            {
                continue;
            }
            var text = UITools.AddText(transform, "pay" + pay.Id);
            text.text = GameEntry.GetComponent<LocalizationComponent>().Get(GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRItem>().GetDataRow(id).Name) + "  $" + pay.dolar;
            rows.Add(text.gameObject);
        }
    }
}
