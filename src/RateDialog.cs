/*
 * Rating prompt drawn above its siblings when enabled. Close hides it, while Rate calls GoogleLike
 * and sets IsRate, which stops MissionSucceed from showing the prompt again.
 */
using UnityEngine;

public class RateDialog : MonoBehaviour {

	void OnEnable () {
        transform.SetAsLastSibling();
    }

    public void CloseBtnCallback()
    {
        GameSoundController.share.PlayButton();
        gameObject.SetActive(false);
    }

    public void RateBtnCallback()
    {
        GameSoundController.share.PlayButton();
        GameSDKManager.share.GoogleLike();
        // The dialog stays open after rating; only the close button hides it.
        GlobalData.share.IsRate = true;
    }

}
