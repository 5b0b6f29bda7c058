/*
 * Lists balls in three tabs: unowned coin balls, unowned cash balls and owned balls. The scroll
 * list is rebuilt from Ball.all when the panel opens, when a tab is chosen, after a purchase and
 * when a ball is put in use. Each BallItem it creates calls back into BuyCallBack or UseCallBack,
 * which save the scroll position so the rebuilt list keeps its place. A purchase refreshes the
 * list only after its fly-to-target animation finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class BallStore : MonoBehaviour
{
    public GameObject _itemPrefab;
    public GameObject _dialogPrefab;
    public ScrollRect _scroll;
    public Image _animIcon;
    public Transform _animEnd;
    /// <summary>
    /// Selected tab: 0 is coin balls, 1 is cash balls, 2 is owned balls; only the toggle handlers
    /// set it.
    /// </summary>
    private int _index;
    private List<GameObject> _itemList = new List<GameObject>();
    /// <summary>
    /// Scroll position restored after each rebuild; 1 is the top of the list.
    /// </summary>
    private float _currentNorPos = 1.0f;

    private void OnEnable()
    {
        RefreshList();
    }

    private void ClearList()
    {
        foreach (GameObject item in _itemList)
        {
            // DestroyImmediate removes the rows at once, so they are gone before the new rows are
            // added in the same call.
            DestroyImmediate(item);
        }
        _itemList.Clear();

        _scroll.verticalNormalizedPosition = _currentNorPos;
    }

    private void CreateItem(BallProfile pf)
    {
        GameObject GO = Instantiate(_itemPrefab);
        GO.transform.SetParent(_scroll.content);
        GO.transform.localScale = Vector3.one;
        GO.transform.localPosition = Vector3.zero;
        _itemList.Add(GO);

        BallItem item = GO.GetComponent<BallItem>();
        item.InitItem(pf);
        item.AddBuyListener(BuyCallBack);
        item.AddUseListener(UseCallBack);
    }

    private void RefreshList()
    {
        ClearList();

        if (_index == 0)
        {
            for (int i = 1; i <= Ball.all.Count; i++)
            {
                BallProfile profile = Ball.all[i];
                if (profile.costType == MoneyType.Coin)
                {
                    if (!profile.IsBuy)
                    {
                        // When the stored "fire" value (default 5) is 0, the Fire ball is granted
                        // instead of listed, and it appears in the owned tab on a later refresh.
                        if (PlayerPrefs.GetInt("fire", 5) == 0 && profile.name.Equals("Fire"))
                        {
                            profile.IsBuy = true;
                        }
                        else
                        {
                            CreateItem(profile);
                        }
                    }
                }
            }
        }
        else if (_index == 1)
        {
            for (int i = 1; i <= Ball.all.Count; i++)
            {
                BallProfile profile = Ball.all[i];
                if (profile.costType == MoneyType.Cash)
                {
                    if (!profile.IsBuy)
                    {
                        // The same rule applies to the Sun ball with the "sun" value, whose
                        // default is 1.
                        if (PlayerPrefs.GetInt("sun", 1) == 0 && profile.name.Equals("Sun"))
                        {
                            profile.IsBuy = true;
                        }
                        else
                        {
                            CreateItem(profile);
                        }
                    }
                }
            }
        }
        else if (_index == 2)
        {
            // The owned tab lists every bought ball in id order, whatever its currency.
            for (int i = 1; i <= Ball.all.Count; i++)
            {
                BallProfile profile = Ball.all[i];
                if (profile.IsBuy)
                {
                    Debug.Log("+++ name:" + profile.name);
                    CreateItem(profile);
                }
            }
        }
    }

    public void StandardCLick(bool isOn)
    {
        if(isOn)
        {
            _index = 0;
            // Only the toggle being turned on acts, and switching tabs always scrolls back to the
            // top.
            _currentNorPos = 1.0f;
            RefreshList();
        }
    }

    public void PremiumClick(bool isOn)
    {
        if(isOn)
        {
            _index = 1;
            _currentNorPos = 1.0f;
            RefreshList();
        }
    }

    public void OwnedClick(bool isOn)
    {
        if (isOn)
        {
            _index = 2;
            _currentNorPos = 1.0f;
            RefreshList();
        }
    }

    private void BuyCallBack(BallItem item)
    {
        // Further taps on a ball that is already owned do nothing.
        if (item.pf.IsBuy)
            return;

        if (item.pf.costType == MoneyType.Coin)
        {
            // If there is not enough money, this sets LevelScene's video dialog flag and charges
            // nothing.
            if (GlobalData.share.GetUserMoney(MoneyType.Coin) < item.pf.price)
            {
                LevelScene.videoDialog = true;
               return;
            }
            // The charge passes the negated price, for example -500 for a 500-coin ball.
            GlobalData.share.AddUserMoney(MoneyType.Coin, -item.pf.price);
            item.pf.IsBuy = true;
        }
        else
        {
            if (GlobalData.share.GetUserMoney(MoneyType.Cash) < item.pf.price)
            {
                LevelScene.videoDialog = true;
                return;
            }
            GlobalData.share.AddUserMoney(MoneyType.Cash, -item.pf.price);
            item.pf.IsBuy = true;
        }
        GameSDKManager.share.UmengBuy(item.pf.ballID, 1, item.pf.price);

        // The row fades out over one second while a copy of its ball image flies to _animEnd.
        item._ballImage.gameObject.SetActive(false);
        foreach (Image img in item.GetComponentsInChildren<Image>())
        {
            img.DOFade(0.0f, 1.0f).SetEase(Ease.InCubic).SetAutoKill(true);
        }
        foreach (Text text in item.GetComponentsInChildren<Text>())
        {
            text.DOFade(0.0f, 1.0f).SetEase(Ease.InCubic).SetAutoKill(true);
        }

        Color c = _animIcon.color;
        // Alpha is forced to 1 so the icon shows whatever color it was last left with.
        c.a = 1.0f;
        _animIcon.color = c;
        _animIcon.sprite = item._ballImage.sprite;
        _animIcon.transform.position = item._ballImage.transform.position;
        _animIcon.transform.localScale = Vector3.one;
        _animIcon.gameObject.SetActive(true);
        Tweener move = _animIcon.transform.DOMove(_animEnd.position, 1.0f);
        Tweener scale = _animIcon.transform.DOScale(0.6f, 1.0f);
        // Move and scale are joined, so both run together over one second under a single InCubic
        // ease.
        Sequence seq = DOTween.Sequence();
        seq.Join(move)
            .Join(scale)
            .SetEase(Ease.InCubic)
            .OnComplete(() =>
            {
                // When the icon lands, the target scales to 1.2 and back, then the list is
                // rebuilt; the bought ball now fails the unowned check and drops out of the store
                // tab.
                _animEnd.DOScale(1.2f, 0.2f).SetLoops(2, LoopType.Yoyo);
                _animIcon.gameObject.SetActive(false);
                _currentNorPos = _scroll.verticalNormalizedPosition;
                RefreshList();
            })
            .SetAutoKill(true);
    }

    private void UseCallBack(BallItem item)
    {
        // Use has already updated GlobalData, so the rebuild moves the in-use tag while keeping
        // the scroll position.
        _currentNorPos = _scroll.verticalNormalizedPosition;
        RefreshList();
    }
}
