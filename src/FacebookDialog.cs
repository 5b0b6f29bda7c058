/*
 * Facebook panel that requests friends' scores each time it is shown, forwards like and share taps
 * to GameSDKManager, and swaps itself for the ranking layer.
 */
using UnityEngine;

public class FacebookDialog : MonoBehaviour {

	//Facebook 好友的layer
	public GameObject facebookRankingLayer;
	
	void OnEnable(){
		GameSDKManager.share.FacebookGetFriendsScore();
	}

	public void LikeBtnCallback(){
		GameSDKManager.share.FacebookLike();
	}
	
	public void ShareBtnCallback(){
		GameSDKManager.share.FacebookShare();
	}
	
	public void RankBtnCallback(){
		facebookRankingLayer.SetActive(true);
		gameObject.SetActive(false);
	}
	
	public void CloseBtnCallback(){
		gameObject.SetActive(false);
	}
}
