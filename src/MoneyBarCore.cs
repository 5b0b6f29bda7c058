/*
 * Top money bar. Every frame it shows the coin and cash balances with thousands separators, energy
 * as count over maximum, and the energy cooldown timer only while a cooldown is running. Its three
 * add buttons activate the shop object found under the tagged canvas and open the shop at a fixed
 * page index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MoneyBarCore : MonoBehaviour
{
    public Text _coinText;
    public Text _cashText;
    public Text _energyText;
    public Text _energyCDText;
    public GameObject _shop;
    private void Awake()
    {
        // Overwrites any Inspector value of _shop. It needs an object tagged Canvas with a direct
        // child named Shop; otherwise a lookup returns null and .gameObject throws.
        _shop = GameObject.FindGameObjectWithTag("Canvas").transform.Find("Shop").gameObject;
    }

    void Start()
    {

    }

    IEnumerator Timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(Time.timeScale * 0.2f);

            _coinText.text = GlobalData.share.GetUserMoney(MoneyType.Coin).ToString();
            _cashText.text = GlobalData.share.GetUserMoney(MoneyType.Cash).ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The "N0" format groups thousands and shows no decimals, so 12345 becomes 12,345 under an
        // English culture.
        _coinText.text = GlobalData.share.GetUserMoney(MoneyType.Coin).ToString("N0");
        _cashText.text = GlobalData.share.GetUserMoney(MoneyType.Cash).ToString("N0");
        // Shows text such as 3/5, rebuilt every frame.
        _energyText.text = EnergyAssistant.share.EnergyCount + "/" + EnergyAssistant.share.energyMax;

        if (EnergyAssistant.share.IsInCD())
        {
            _energyCDText.gameObject.SetActive(true);
            _energyCDText.text = EnergyAssistant.share.GetTimeStr();
        }
        else
        {
            _energyCDText.gameObject.SetActive(false);
        }
    }

    public void AddCoin()
    {
        GameSoundController.share.PlayButton();
        // The three add buttons differ only in the page index they pass: 1 for coins, 2 for cash,
        // 4 for energy.
        _shop.SetActive(true);
        ShopPanel.share.OpenPanel(1);

    }

    public void AddCash()
    {
        GameSoundController.share.PlayButton();
        _shop.SetActive(true);
        ShopPanel.share.OpenPanel(2);
    }

    public void AddEnergy()
    {
        GameSoundController.share.PlayButton();
        _shop.SetActive(true);
        ShopPanel.share.OpenPanel(4);
    }
}
