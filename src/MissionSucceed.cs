/*
 * Victory screen. On enable it shows the reward the controller computed, arms the end-of-level
 * reward video and its icon, shows an interstitial, and, if the player has not rated yet, opens
 * the rate dialog after 0.8 s. Update polls the video hook every frame; when it fires, the ad is
 * shown and VideoCallback_End credits a multiplied extra reward. GoMenu and Next hide the video
 * icon before changing scene.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class MissionSucceed : MonoBehaviour
{
    public Text _descText;
    public Text _rewardText;
    public Image _rewardImage;
    public Sprite[] _rewardSprite;
    public GameObject rateDialog;
    
    private LevelProfile _level;

    private void OnEnable()
    {
        Debug.Log ("+++ MissionSucceed");
        AdVedioCallBack.Instance.DoDelay ("12");
        SingleModelController controller = (SingleModelController)GameController.share;

        _level = controller.GetCurrentLevel();
        if(_level == null)
            return;

        int bonus = controller.levelBonus;

        Debug.Log ("+++ levelBonus:" + bonus);

        Adunion4Unity.Instance.RandomReward ();
        // Marks the pending video as the end-of-level one, which Update tests with
        // CheckVideo(END).
        AdVedioCallBack.type = AdVedioCallBack.Video.END;//End Video
        Adunion4Unity.Instance.ShowVideoIcon ("end_icon");


		_rewardText.text = "+" + bonus;
		_rewardImage.sprite = (_level.bonusType == LevelBonusType.Coin) ? _rewardSprite[0] : _rewardSprite[1];
		_rewardImage.SetNativeSize();

		_descText.text = _level.Describe();
		GameSDKManager.share.ShowPauseInterstitial(1);
		// IsRate is set by RateDialog's rate button, so once the player has rated, this screen no
		// longer opens the dialog.
		if (!GlobalData.share.IsRate)
			StartCoroutine(ShowRate());
    }

    public void GoMenu()
    {
        Debug.Log ("+++ ---------------------------GoMenu");

        Adunion4Unity.Instance.HiddenVideoIcon ();
        GameSoundController.share.PlayButton();
        GameSceneManager.share.GotoLevelScene(-1, -1);
    }

    public void Next()
    {
        Debug.Log ("+++------------------- Next");

        Adunion4Unity.Instance.HiddenVideoIcon ();
        GameSoundController.share.PlayButton();
        if(_level == null)
            return;

        GameSceneManager.share.GotoLevelScene(_level.id, -1);
    }

    IEnumerator ShowRate()
    {
        // Uses scaled time, so while Time.timeScale is 0 the dialog does not appear.
        yield return new WaitForSeconds (0.8f);
        rateDialog.SetActive (true);
    }

    void Update(){
        // Polled every frame; each time the check passes, the ad is requested and the callback is
        // registered again.
        if (AdVedioCallBack.Instance.CheckVideo (AdVedioCallBack.Video.END)) {
            Adunion4Unity.Instance.ShowVideoAd ("15");//End Video
            AdVedioCallBack.Instance.SetCallback (VideoCallback_End);
        }
    }

    private void VideoCallback_End()
    {
		Debug.Log ("+++ ---------------- VideoCallback_End");
        Adunion4Unity.Instance.HiddenVideoIcon ();
        int bonus = ((SingleModelController)GameController.share).levelBonus;
        // The extra reward is the base times gameReward. With a bonus of 40 and gameReward 2, 80
        // is added, making 120 with the base, which is three times the base and matches the
        // toast's gameReward + 1.
        int extraBonus = bonus * Adunion4Unity.gameReward;
        // Cash-bonus levels pay the extra in cash; every other bonus type pays in coins.
        GlobalData.share.AddUserMoney(_level.bonusType == LevelBonusType.Cash ? MoneyType.Cash : MoneyType.Coin, extraBonus);
        Adunion4Unity.Instance.Toast ("Congratualtion! Get " + (Adunion4Unity.gameReward + 1) + " times reward!");
	}
}
