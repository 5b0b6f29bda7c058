/*
 * Rebuilds the friend ranking list each time the panel is shown, using data fetched through
 * GameSDKManager and sorted with UserComparer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class FacebookRankLayer : MonoBehaviour {

	public GameObject itemPrefab;
	public GameObject content;

	private void OnEnable() {
		// GetComponentsInChildren includes content itself and all its descendants, so content is
		// skipped; Destroy takes effect at the end of the frame.
		Transform[] trans = content.GetComponentsInChildren<Transform> ();
		foreach (Transform tran in trans) {
			if (tran != content.transform) {
				Destroy (tran.gameObject);
			}
		}
		ArrayList rankdata = GameSDKManager.share.GetFacebookRankList ();
		rankdata.Sort (new UserComparer());
		for (int i = 0; i < rankdata.Count; i++) {
			FacebookUserInfo user = (FacebookUserInfo)rankdata [i];
			FacebookRankItem item = Instantiate (itemPrefab).GetComponent<FacebookRankItem> ();
			item.transform.parent = content.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			// The rank passed is the 0-based position after sorting.
			item.SetRanking (i);
			item.SetName(user.name);
			item.SetScore (user.score);
			item.downloadPicture (user.imageSource);
		}
	}

	public void CloseBtnCallback() {
		gameObject.SetActive (false);
	}
}

/// <summary>
/// Plain holder for one ranked user, read back from the untyped ArrayList.
/// </summary>
public class FacebookUserInfo {
	public string id;
	public string name;
	public int score;
	public string imageSource;
}
