/*
 * Builds the energy offer list once at start and, while shown, offers a rewarded video. OnEnable
 * selects the energy video type and shows its icon, Update checks for a ready request, and the
 * callback grants 3 energy.
 */
using UnityEngine;

using UnityEngine.UI;

public class EnergyStore : MonoBehaviour
{
    public GameObject _itemPrefab;

    // Use this for initialization
    void Start()
    {
        // Rows come from Energy.all keys 1 to Count, in id order.
        if (Energy.all.Count > 0)
        {
            for (int i = 1; i <= Energy.all.Count; i++)
            {
                EnergyProfile item = Energy.all[i];

                GameObject eGo = Instantiate(_itemPrefab);
                eGo.transform.SetParent(transform);
                eGo.transform.localPosition = Vector3.zero;
                eGo.transform.localScale = Vector3.one;

                EnergyItem itemComponet = eGo.GetComponent<EnergyItem>();
                itemComponet.InitItem(item);
            }
        }
    }

    private void OnEnable()
    {
        Debug.Log("+++ Energy.OnEnable");
        AdVedioCallBack.type = AdVedioCallBack.Video.Energy;
        Adunion4Unity.Instance.ShowVideoIcon("energy_icon");
    }

    private void OnDisable()
    {
        Debug.Log("+++ -----------------------Energy.OnDisable");
        Adunion4Unity.Instance.HiddenVideoIcon();
    }

    void Update()
    {
        // This is checked every frame; each time it reports true, the ad is shown and the reward
        // callback is registered again.
        if (AdVedioCallBack.Instance.CheckVideo(AdVedioCallBack.Video.Energy ))
        {
            Adunion4Unity.Instance.ShowVideoAd("18");
            AdVedioCallBack.Instance.SetCallback(VideoCallback_Energy);
        }
    }

    public void VideoCallback_Energy() {
        EnergyAssistant.share.AddEnergy(3);
        Adunion4Unity.Instance.Toast("Congratulation! Get 3 energy !");
    }
}
