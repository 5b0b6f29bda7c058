/*
 * A throwaway message dialog: SetText fills it, CloseDialog hides it, and hiding destroys it.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class TextDialogPanel : MonoBehaviour, IPointerClickHandler
{
	public Text _tipsText;

	void OnDisable()
	{
		// Deactivation destroys the dialog, so it cannot be shown again after CloseDialog.
		Destroy(gameObject);
	}

	void Start()
	{
		this.transform.localPosition = Vector3.zero;
		this.transform.localScale = Vector3.one;

		RectTransform rt = this.gameObject.GetComponent<RectTransform>();
		rt.sizeDelta = new Vector2(4, 4);
	}
    public void SetText(string text){
		_tipsText.text = text;
	}

	public void CloseDialog()
	{
        GameSoundController.share.PlayButton();
		gameObject.SetActive(false);
	}

	#region IPointerClickHandler implementation
	/// <summary>
	/// The body is empty, so a click on the panel runs no action.
	/// </summary>
	public void OnPointerClick (PointerEventData eventData)
	{
		
	}
	#endregion
}
