/*
 * Dialog whose buttons pass like, share and leaderboard requests to GameSDKManager; closing only
 * hides the dialog.
 */
using UnityEngine;

public class GoogleDialog : MonoBehaviour {

	public void LikeBtnCallback() {
		GameSDKManager.share.GoogleLike();
	}

	public void ShareBtnCallback() {
		GameSDKManager.share.GoogleShare();
	}

	public void RankBtnCallback() {
		GameSDKManager.share.GoogleLB();
	}

	public void CloseBtnCallback() {
		Debug.Log ("+++ GoogleDialog.Close");
		gameObject.SetActive (false);
	}
}
