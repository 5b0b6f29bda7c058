/*
 * Fills one store row from a BallProfile and passes its Buy and Use button presses to listeners
 * that the store sets through AddBuyListener and AddUseListener, which must be set before a button
 * is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class BallItem : MonoBehaviour
{
    public Image _ballImage, _speedBar, _gripBar, _costImage;
    public Sprite _goldSprite, _cashSprite;
    public Text _itemName, _costText;
    public GameObject _panel1, _panel2, _inUsingTag, _buttonUse;
    public BallProfile pf;
    public Action<BallItem> _buyListener;
    public Action<BallItem> _useListener;

    public void InitItem(BallProfile ball)
    {
        pf = ball;
        _ballImage.sprite = ball.imageSprite;
        // Speed and grip are floats on a 0 to 100 scale, so a speed of 75 fills 0.75 of the bar.
        _speedBar.fillAmount = ball.speed / 100;
        _gripBar.fillAmount = ball.grip / 100;
        _itemName.text = ball.name;
        _costText.text = ball.price.ToString("N0");
        _costImage.sprite = (ball.costType == MoneyType.Coin)?_goldSprite : _cashSprite;
        _costImage.SetNativeSize();

        // An owned ball switches to the second panel; the in-use tag replaces the Use button only
        // for the ball that GlobalData records as in use.
        if (ball.IsBuy)
        {
            _panel1.SetActive(false);
            _panel2.SetActive(true);

            if (GlobalData.share.UsingBall == ball.id)
            {
                _inUsingTag.SetActive(true);
                _buttonUse.SetActive(false);
            }
        }
    }

    public void AddBuyListener(Action<BallItem> listener)
    {
        _buyListener = listener;
    }

    public void AddUseListener(Action<BallItem> listener)
    {
        _useListener = listener;
    }

    public void Buy()
    {
        GameSoundController.share.PlayButton();
        _buyListener(this);
    }

    public void Use()
    {
        GameSoundController.share.PlayButton();
        // The choice is stored before the listener runs, so the store's refresh already sees the
        // new ball in use.
        GlobalData.share.UsingBall = pf.id;
        _useListener(this);
    }


}
