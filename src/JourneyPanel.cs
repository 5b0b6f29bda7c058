/*
 * Builds the journey stage map and places the player marker on it. Start creates one page per 29
 * stages, alternating two page prefabs. Each page's buttons register back through AddLevelButton,
 * and Start then looks those buttons up to place the marker, animate it from the previous stage
 * after a clear, and scroll the view so the current stage sits near mid-screen. Clicking a stage
 * opens a detail panel; the other handlers play a sound and hand off to the scene, shop or
 * leaderboard managers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class JourneyPanel : MonoBehaviour
{

    /// <summary>
    /// Set in Awake. LevelButton.SetLevel reaches the panel through it, and LevelPage.Init uses it
    /// to wire clicks, so it must be set before any page is built.
    /// </summary>
    public static JourneyPanel share;
    public GameObject pagePrefab1;                  // 叶子关卡界面（左侧，包含六片叶子）
    public GameObject pagePrefab2;                  // 叶子关卡界面（右侧，包含两片叶子）
    public Transform pageContent;                   // 关卡列表

    public Image currentTag;                        // 当前玩家位置指示物

    public ScrollRect scorllView;
    public GameObject levelPagePrefab;
    public GameObject shopPanel;
    public GameObject maskPanel;

    /// <summary>
    /// Maps a stage number to its button and is filled during page creation; the lookups in Start
    /// depend on it.
    /// </summary>
    Dictionary<int, LevelButton> _levelButtonList = new Dictionary<int, LevelButton>();

    void Awake()
    {
        share = this;
    }

    // Use this for initialization
    void Start()
    {
        // 分页显示关卡
        int levelCount = Level.all.Count;
        // Ceiling division: 60 stages give 2 full pages plus 1 for the remaining 2, so 3 pages; 58
        // stages give exactly 2.
        int pageCount = (levelCount / 29) + ((levelCount % 29 == 0) ? 0 : 1);
        for (int i = 1; i <= pageCount; i++)
        {
            GameObject page = null;
            if (i % 2 == 1)
            {
                page = Instantiate(pagePrefab1);
            }
            else
            {
                page = Instantiate(pagePrefab2);
            }
            page.transform.SetParent(pageContent);
            page.transform.localScale = Vector3.one;
            page.transform.localPosition = Vector3.zero;
            // Each new page goes to sibling index 1, in front of pages created earlier, so later
            // pages come first in the content's child order.
            page.transform.SetSiblingIndex(1);

            int t;
            // Full pages get 29 stages; only the last page can get a remainder, such as 2 when
            // there are 60.
            if (i * 29 <= levelCount)
            {
                t = 29;
            }
            else
            {
                t = levelCount % 29;
            }

            LevelPage lp = page.GetComponent<LevelPage>();
            // Init activates and numbers the page's buttons, which registers them in
            // _levelButtonList before the lookups below.
            lp.Init(i, t);
        }

        // 将当前玩家等级定位到界面当前位置
        // Once the last stage is cleared the progress is one past it; the map stays on the last.
        int current = Mathf.Clamp(GlobalData.share.GetCurrentJourneyLevel(), 1, levelCount);
        // Zero-based page of the current stage: stage 29 is on page 0 and stage 30 on page 1.
        int pageIndex = current / 29 + ((current % 29 == 0) ? 0 : 1) - 1;
        // 完成最新关卡动画
        bool doAnimation = false;
        Vector3 startP = Vector3.zero;
        int lastLevel = GameManager.share.fromLevel;
        // The scene was entered from the stage just before the current one, so the marker travels
        // from that button to the new one.
        if (lastLevel > 0 && lastLevel == current - 1)
        {
            doAnimation = true;
            int lastPageIndex = lastLevel / 29 + ((lastLevel % 29 == 0) ? 0 : 1) - 1;
            // lastLevel is positive inside this branch, so this is current - 1, the same stage as
            // lastLevel.
            int lastLevelIndex = (lastLevel == 0 ? 1 : current - 1);
            LevelButton lb = _levelButtonList[lastLevelIndex];

            // Button positions are local to their page. The code treats each page as 1920 units
            // tall and adds 100 to map into content space, with the marker 90 above the button.
            startP = lb.transform.localPosition + new Vector3(0, 90, 0);
            startP.y += (lastPageIndex * 1920) + 100;
        }

        LevelButton button = _levelButtonList[current];
        if (button != null)
        {
            Vector3 targetP = button.transform.localPosition + new Vector3(0, 90, 0);
            targetP.y += (pageIndex * 1920) + 100;

            float t = 2;
            // With fromLevel 0 the animated path still runs, but it starts at the target with zero
            // duration. The marker lands in place and the current stage's detail panel opens.
            if (lastLevel == 0)
            {
                doAnimation = true;
                startP = targetP;
                t = 0;
            }

            if(doAnimation)
            {
                maskPanel.SetActive(true);
                this.currentTag.transform.localPosition = startP;
                this.currentTag.transform.DOLocalMove(targetP, t).OnComplete(() =>
                {
                    // Once it arrives, the marker bobs 10 units up and back every half second,
                    // forever.
                    this.currentTag.transform.DOBlendableLocalMoveBy(new Vector3(0, 10, 0), 0.5f).SetLoops(-1, LoopType.Yoyo);
                    LevelClickCallback(current);
                    maskPanel.SetActive(false);
                });
            }
            else
            {
                this.currentTag.transform.localPosition = targetP;
                this.currentTag.transform.DOBlendableLocalMoveBy(new Vector3(0, 10, 0), 0.5f).SetLoops(-1, LoopType.Yoyo);
            }


            //自动调整滚动条到当前位置
            float height = scorllView.GetComponent<RectTransform>().rect.height;
            // Turns the marker height, minus its 90 offset, into a scroll fraction that centres
            // it. With 3 pages, a 1920-high view and targetP.y 2500: (2500 - 90 - 960) / (5760 -
            // 1920) ≈ 0.38. The result is clamped to 0–1.
            float verticalNormalizedPosition = (targetP.y - 90 - height / 2) / (pageCount * 1920 - height);
            verticalNormalizedPosition = Mathf.Clamp(verticalNormalizedPosition, 0, 1);
            scorllView.verticalNormalizedPosition = verticalNormalizedPosition;
        }

        GameSDKManager.share.ShowBanner(true);
    }

    //====================  功能函数 ================================

    // 添加添加关卡按钮
    public void AddLevelButton(int level, LevelButton lb)
    {
        // Only the first button registered for a stage is kept; later duplicates are ignored.
        if(!_levelButtonList.ContainsKey(level))
        {
            _levelButtonList.Add(level, lb);
        }
    }

    //＝＝＝＝＝＝＝＝＝＝＝＝＝　按钮处理　＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

    public void LevelClickCallback(int level)
    {
        GameSoundController.share.PlayJump(0);
        // Each click creates a new detail panel under this one, placed last so it draws on top,
        // and fills it from Level.all at the stage number.
        GameObject go = Instantiate(levelPagePrefab);
        go.transform.SetParent(this.transform);
        go.transform.SetAsLastSibling();
        LevelDetailPanel s = go.GetComponent<LevelDetailPanel>();
        s.Init(Level.all[level]);
    }

    public void ReturnStartScene()
    {
        GameSoundController.share.PlayButton();
        GameSceneManager.share.GotoStartScene();
    }

    public void ShopBtnCallback()
    {
        GameSoundController.share.PlayButton();
        shopPanel.SetActive(true);
        ShopPanel.share.OpenPanel(0);
    }

    public void gPlusRank()
    {
        GameSoundController.share.PlayButton();
        GameSDKManager.share.GoogleLB();
    }
}
