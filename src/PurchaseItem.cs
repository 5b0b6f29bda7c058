/*
 * Shows one paid currency pack; Buy starts the payment, and PayCallback credits the pack whose
 * product id the payment reports.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseItem : MonoBehaviour
{
    public Image _image;
    public Text _addText, _oldCountText, _nowCountText, _priceText;
    private PurchaseProfile profile;

    public void InitItem(PurchaseProfile p)
    {
        profile = p;
        // Computed in float, then truncated: old 100 and new 125 give 25.
        int percent = (int)(100f*(p.nowCount - p.oldCount) / p.oldCount);
        _image.sprite = p.image;
        _image.SetNativeSize();
        _addText.text = "+" + percent + "%";
        _oldCountText.text = p.oldCount.ToString("N0");
        _nowCountText.text = p.nowCount.ToString("N0");

        _priceText.text = "$ " + p.price.ToString();
    }

    public void Buy()
    {
        GameSoundController.share.PlayButton();
        Adunion4Unity.Instance.Pay(profile.purchaseID);
        AdPayCallback.Instance.SetCallback(PayCallback);
    }

    public void PayCallback(string productId)
    {
        if (Purchase.all.Count > 0)
        {
            for (int i = 1; i <= Purchase.all.Count; i++)
            {
                // This matches the reported product id across all packs, not this row's profile;
                // the first match is credited its nowCount in its own currency and the loop stops,
                // while an unknown id credits nothing.
                PurchaseProfile item = Purchase.all[i];
                if (item.purchaseID == productId)
                {
                    GlobalData.share.AddUserMoney(item.type, item.nowCount);

                    // The shop panel is told only when it exists and is active.
                    if (ShopPanel.share != null && ShopPanel.share.gameObject.activeSelf)
                    {
                        ShopPanel.share.RechargeEvent(item.type);
                    }
                    break;
                }
            }
        }
    }

}
