/*
 * Builds one shop row for each cash-type entry in Purchase.all, once, when the object starts.
 */
using UnityEngine;

public class CashStore : MonoBehaviour
{
    public GameObject _itemPrefab;

	// Use this for initialization
	void Start ()
    {
        if(Purchase.all.Count > 0)
        {
            // Reads keys 1 to Count, so it relies on Purchase ids being numbered from 1 without
            // gaps; rows are added under this object in id order.
            for (int i = 1; i <= Purchase.all.Count; i++)
            {
                PurchaseProfile item = Purchase.all[i];
                if (item.type == MoneyType.Cash)
                {
                    GameObject cashItemGo = Instantiate(_itemPrefab);
                    cashItemGo.transform.SetParent(transform);
                    cashItemGo.transform.localPosition = Vector3.zero;
                    cashItemGo.transform.localScale = Vector3.one;

                    PurchaseItem itemComponet = cashItemGo.GetComponent<PurchaseItem>();
                    itemComponet.InitItem(item);
                }
            }
        }
	}
}
