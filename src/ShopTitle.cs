/*
 * Sets the title image's sprite on each enable and resizes it to that sprite's native size.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopTitle : MonoBehaviour {
    public Image _titleImage;
    public Sprite _titleSprite;

    void OnEnable() {
        _titleImage.sprite = _titleSprite;

        _titleImage.SetNativeSize();
    }
}
