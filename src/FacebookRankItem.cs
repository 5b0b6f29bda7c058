using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// One row of the Facebook friends ranking: place, name, score and head picture.
/// </summary>
public class FacebookRankItem : MonoBehaviour {

	public Text _rankText;
	public Text _nameText;
	public Text _scoreText;
	public Image _headImage;

	// i is the zero-based row, so the first row shows 1.
	public void SetRanking(int i) {
		_rankText.text = (i + 1).ToString ();
	}

	public void SetName(string name) {
		_nameText.text = name;
	}

	public void SetScore(int score) {
		_scoreText.text = score.ToString ();
	}

	public void downloadPicture(string url) {
		StartCoroutine (LoadPicture (url));
	}

	/// <summary>
	/// The default head picture stays when the download fails.
	/// </summary>
	IEnumerator LoadPicture(string url) {
		WWW www = new WWW (url);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			Texture2D tex = www.texture;
			_headImage.sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f));
		}
	}
}
