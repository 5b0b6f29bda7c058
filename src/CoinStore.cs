/*
 * Builds one shop row for each coin-type entry in Purchase.all, once, when the object starts.
 */
using UnityEngine;

public class CoinStore : MonoBehaviour
{
    public GameObject _itemPrefab;

	// Use this for initialization
	void Start ()
    {
        if (Purchase.all.Count > 0)
        {
            // Reads keys 1 to Count, so it relies on Purchase ids being numbered from 1 without
            // gaps; rows are added under this object in id order.
            for (int i = 1; i <= Purchase.all.Count; i++)
            {
                PurchaseProfile item = Purchase.all[i];
                if (item.type == MoneyType.Coin)
                {
                    GameObject coinItemGo = Instantiate(_itemPrefab);
                    coinItemGo.transform.SetParent(transform);
                    coinItemGo.transform.localPosition = Vector3.zero;
                    coinItemGo.transform.localScale = Vector3.one;

                    PurchaseItem itemComponet = coinItemGo.GetComponent<PurchaseItem>();
                    itemComponet.InitItem(item);
                }
            }
        }
    }
}
