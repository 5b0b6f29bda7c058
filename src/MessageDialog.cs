/*
 * Shows a message dialog that slides to its local origin, then destroys itself after a short wait;
 * SetContent sets the text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MessageDialog : MonoBehaviour {
	public Image dialog;
	public Text message;
	// Use this for initialization
	void Start () {
		Tweener dialogExpand = dialog.rectTransform.DOLocalMove(Vector3.zero, 0.5f, false);
		// Runs on unscaled time, so the slide plays even while Time.timeScale is zero.
		dialogExpand.SetUpdate(true);
		dialogExpand.SetEase(Ease.OutBack);
		dialogExpand.OnComplete(()=>{
			StartCoroutine(Timer());
		});
	}

	IEnumerator Timer()
    {
        yield return new WaitForSeconds(Time.timeScale);
		GameObject.Destroy(gameObject);
    }

	public void SetContent(string content)
	{
		message.text = content;
	}

	
}
