/*
 * A confirm/cancel popup that destroys itself. Callers set its text and register one confirm
 * callback and one cancel callback, and each callback receives the dialog's GameObject. Cancel
 * hides the dialog, and disabling it destroys it. Confirm leaves closing to its callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmDialog : MonoBehaviour
{
    public Text _content;

    //Action
    private Action<GameObject> _confirmListener;
    private Action<GameObject> _cancelListener;

    /// <summary>
    /// Any deactivation destroys the dialog, including the one in CancelCallBack, so it cannot be
    /// shown again.
    /// </summary>
    private void OnDisable()
    {
        Destroy (gameObject);
    }

    private void Start()
    {
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        
        RectTransform rt = gameObject.GetComponent<RectTransform> ();
        rt.sizeDelta = new Vector2 (4, 4);
    }

    public void SetContent(string desc)
    {
        _content.text = desc;
    }

    /// <summary>
    /// The listener is assigned, not appended, so a second call replaces the earlier listener;
    /// AddCancelListener behaves the same way.
    /// </summary>
    public void AddConfirmListener(Action<GameObject> listener)
    {
        this._confirmListener = listener;
    }

    public void AddCancelListener(Action<GameObject> listener)
    {
        this._cancelListener = listener;
    }

    public void ConfirmCallback()
    {
        GameSoundController.share.PlayButton();
        if (_confirmListener != null)
        {
            _confirmListener(gameObject);
        }
    }

    public void CancelCallBack()
    {
        GameSoundController.share.PlayButton();
        // Deactivating triggers OnDisable's Destroy, which Unity defers to the end of the frame,
        // so the cancel listener below still receives a valid GameObject.
        gameObject.SetActive (false);

        if (_cancelListener != null)
        {
            _cancelListener(gameObject);
        }
    }
}
