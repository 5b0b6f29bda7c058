/*
 * Shows one energy offer and, on Buy, trades currency for energy.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyItem : MonoBehaviour
{
    public Image _image;
    public Text _addText, _oldCountText, _nowCountText, _priceText;
    private EnergyProfile _profile;

    public void InitItem(EnergyProfile p)
    {
        _profile = p;
        // Integer percent gain, truncated: old 3 and new 4 give 100*1/3 = 33; oldCount must not be
        // 0.
        int percent = 100 * (p.nowCount - p.oldCount) / p.oldCount;

        _image.sprite = p.image;
        _image.SetNativeSize();
        _addText.text = "+" + percent + "%";
        _oldCountText.text = p.oldCount.ToString("N0");
        _nowCountText.text = p.nowCount.ToString("N0");
        _priceText.text = p.price.ToString();
    }

    public void Buy()
    {
        GameSoundController.share.PlayButton();
        if (GlobalData.share.GetUserMoney(_profile.costType) < _profile.price)
        {
            LevelScene.videoDialog = true;
            return;
        }
        // The charge casts the float price to int, which drops any fraction.
        GlobalData.share.AddUserMoney(_profile.costType, -(int)_profile.price);
        // The player receives the offer's full nowCount.
        EnergyAssistant.share.AddEnergy(_profile.nowCount);

        GameSDKManager.share.UmengOnEventValue("Energy", "Buy", "" + GlobalData.share.GetCurrentJourneyLevel(), 1);
    }


}
