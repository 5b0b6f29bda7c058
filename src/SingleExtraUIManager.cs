/*
 * Offers a continue when a single-mode game ends: extra seconds in TIME games, extra balls
 * otherwise. Enabling the panel fills the offer, picks a video or a cash price, and starts a
 * countdown bar. If the bar empties, NoUse ends the game. Use pays either by video, whose callback
 * VideoCallback_Extra grants the extra, or by cash, opening the shop when there is not enough.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SingleExtraUIManager : MonoBehaviour
{
    public static SingleExtraUIManager share;

    public Text _titleText;
    public Text _extraText;
    public Text _costText;
    public Image _extraImage;
    public Image _progressImage;
    public Image _videoImage;
    public Text _useText;
    public Image _costBg;
    public Sprite[] _sprites;

    // time:Extra Time sec; ball:Extra  ball
    public int _extraTime;
    public int _extraBall;
    public float _stayTime;
    public int _extraCost;          // cash

    /// <summary>
    /// Seconds left on the offer, reset to _stayTime on each enable.
    /// </summary>
    float _updateTime;
    GameObject _shop;

    void Awake()
    {
        share = this;
        _shop = GameObject.FindGameObjectWithTag("Canvas").transform.Find("Shop").gameObject;
    }
    
    //==============  协程周期  ================

    // 装载
    void OnEnable()
    {
        GameSDKManager.share.CheckHasVideo();

        // 更新信息
        if (GameController.share._gameModel == GameModel.TIME)
        {
            _titleText.text = "Extra Time";
            _extraText.text = "+" + _extraTime + " Sec";
            _extraImage.sprite = _sprites[0];
            _extraImage.SetNativeSize();
        }
        else
        {
            _titleText.text = "Extra Ball";
            _extraText.text = "+" + _extraBall + " Ball";
            _extraImage.sprite = _sprites[1];
            _extraImage.SetNativeSize();
        }
        _costText.text = _extraCost.ToString();
        _updateTime = _stayTime;
        // Coroutines stop when this object is deactivated, so closing the panel before the bar
        // empties ends the countdown without NoUse.
        StartCoroutine(Timer(0.1f));
        // The video offer appears only if a video is available and the video-relive limit is not
        // reached; otherwise the cash price is shown. Use checks the same condition again.
        if (GameSDKManager.share.HasVideo() && !GameController.share.IsVideoReliveMax())
        {
            _videoImage.gameObject.SetActive(true);
            _useText.gameObject.SetActive(false);
            _costBg.gameObject.SetActive(false);
        }
        else
        {
            _videoImage.gameObject.SetActive(false);
            _useText.gameObject.SetActive(true);
            _costBg.gameObject.SetActive(true);
        }
    }

    IEnumerator Timer(float dt)
    {
        // The do-while always runs at least one tick. With _stayTime 5 and a 0.1 s step, the bar
        // shows 0.8 after 10 ticks and NoUse fires after about 50.
        do
        {
            yield return new WaitForSeconds(dt);
            _updateTime -= dt;
            _progressImage.fillAmount = _updateTime / _stayTime;
        }
        while (_updateTime > 0);

        NoUse();
    }

    //============================  按钮处理  ===========================

    public void NoUse()
    {
        // The running GameController must be a SingleModelController, or this cast throws.
        SingleModelController controller = (SingleModelController)GameController.share;
        controller.GameOver();
        controller._menuManager.CloseSubPanel(controller._extraMenu);
    }

    public void Use()
    {
        int e = GameController.share._gameModel != GameModel.TIME ? _extraBall : _extraTime;
        if (GameSDKManager.share.HasVideo() && !GameController.share.IsVideoReliveMax())
        {
            GameSDKManager.share.ShowVideo(2, e);
            Adunion4Unity.Instance.ShowVideoAd("21");
            AdVedioCallBack.Instance.SetCallback(VideoCallback_Extra);
        }
        else
        {
            if (GlobalData.share.GetUserMoney(MoneyType.Cash) < _extraCost)
            {
                _shop.SetActive(true);
                // When short of cash, the shop opens and no relive is granted here.
                LevelScene.videoDialog = true;
            }
            else
            {
                GlobalData.share.AddUserMoney(MoneyType.Cash, -_extraCost);
                GameController.share.Relive(e, false);
                GameSDKManager.share.UmengOnEventValue("cashrevive", GameManager.share.singleModeType.ToString(), _extraCost.ToString(), 1);
            }
        }
    }

    public void VideoCallback_Extra()
    {
        int extra = GameController.share._gameModel != GameModel.TIME ? _extraBall : _extraTime;
        // The second Relive argument is true on this video path and false on the cash path in Use.
        GameController.share.Relive(extra, true);
    }

    
}
