// The menu's journey map (stage pages, the stage detail popup, the current-stage marker) on the main
// panel, and the missions list on the missions panel.
using UnityEngine;
using UnityEngine.UI;
using static Host;

public static partial class Scenes
{
    public const int PageHeight = 1920;

    /// <summary>
    /// Builds the journey panel under the main panel and hands JourneyPanel its scroll view,
    /// content, marker, the three prefabs, the shop object and a mask through its fields. It reads
    /// m.shop, so MenuScene has to fill that field before calling here, which it does before any
    /// page builder runs.
    /// </summary>
    static partial void JourneyPage(Menu m)
    {
        var journey = Make<JourneyPanel>("JourneyPanel", m.main.transform);
        var t = journey.transform;
        var scroll = Make<ScrollRect>("Scroll", t);
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(1080f, 1600f);
        // The content object is a child of the scroll object and is cast to RectTransform, so Make
        // has to give it one; ScrollRect moves this object when the view scrolls.
        scroll.content = (RectTransform)Make("Content", scroll.transform).transform;
        journey.scorllView = scroll;
        journey.pageContent = scroll.content;
        // The current-stage marker is a child of the content, so it scrolls together with whatever
        // is placed there.
        journey.currentTag = Make<Image>("CurrentTag", scroll.content);
        // The two page prefabs differ only in side: 1 and -1 mirror the winding path left to
        // right.
        journey.pagePrefab1 = LevelPagePrefab("LevelPage1", 1f);
        journey.pagePrefab2 = LevelPagePrefab("LevelPage2", -1f);
        journey.levelPagePrefab = LevelDetailPrefab();
        journey.shopPanel = m.shop.gameObject;
        journey.maskPanel = Make("Mask", t, typeof(Image));
        // The mask starts hidden.
        journey.maskPanel.SetActive(false);
        Button("Button_Shop", t, journey.ShopBtnCallback);
    }

    /// <summary>A map page: 29 stage buttons along a winding path up the page (side mirrors it).</summary>
    static GameObject LevelPagePrefab(string name, float side)
    {
        var page = Engine.MakePrefab(name);
        var lp = page.AddComponent<LevelPage>();
        // Each page holds 29 buttons; _buttons[i] is the object named Level(i + 1).
        lp._buttons = new LevelButton[29];
        for (int i = 0; i < 29; i++)
        {
            var b = Button("Level" + (i + 1), page.transform, null);
            // x = side × 320 × sin(0.6 i) and y = 80 + 62 i. For i = 1 on the first prefab, x ≈
            // 320 × 0.565 ≈ 181 and y = 142, while the mirrored prefab puts it at x ≈ -181. The
            // last button (i = 28) sits at y = 1816, below PageHeight.
            b.transform.localPosition = new Vector3(side * 320f * (float)System.Math.Sin(i * 0.6), 80f + i * 62f, 0f);
            var lb = b.gameObject.AddComponent<LevelButton>();
            lb._levelText = Label("Text", b.transform);
            // The listener names LevelButton's method as a string, so renaming Click means
            // changing this string too.
            b.onClick.AddPersistentListener(lb, "Click");
            lp._buttons[i] = lb;
        }
        Fill(page);
        return page;
    }

    static partial void MissionsPage(Menu m)
    {
        // Uses the missions panel that MenuScene made before calling, and puts TaskPanel on that
        // panel itself.
        var page = m.core._missionsMenu.transform;
        var tasks = page.gameObject.AddComponent<TaskPanel>();
        tasks._scroll = Make<ScrollRect>("Scroll", page);
        // As on the journey page, the content is a child of the scroll object and must carry a
        // RectTransform for the cast.
        tasks._scroll.content = (RectTransform)Make("Content", tasks._scroll.transform).transform;
        tasks._taskItemPrefab = TaskItemPrefab();
        tasks._confirmDialog = ConfirmDialogPrefab();
        tasks._textDialog = TextDialogPrefab();
    }

    static GameObject TaskItemPrefab()
    {
        var go = Engine.MakePrefab("TaskItem");
        var item = go.AddComponent<TaskItem>();
        var t = go.transform;
        item._title = Label("Text_Title", t);
        item._desc = Label("Text_Desc", t);
        item._bonusImage = Make<Image>("Image_Bonus", t);
        // Three bonus sprites in the order none, coin, cash, each 64 by 64.
        item._bonusSprites = new[] { Sprite.Create("bonus_none", 64f, 64f), Sprite.Create("bonus_coin", 64f, 64f), Sprite.Create("bonus_cash", 64f, 64f) };
        item._bonusText = Label("Text_Bonus", t);
        item._panel1 = Make("Panel_Todo", t);
        PButton("Button_Go", item._panel1.transform, item, "GoTask");
        PButton("Button_Skip", item._panel1.transform, item, "Skip");
        item._panel2 = Make("Panel_Done", t);
        PButton("Button_Get", item._panel2.transform, item, "GetReward");
        Fill(go);
        return go;
    }

    static GameObject ConfirmDialogPrefab()
    {
        var go = Engine.MakePrefab("ConfirmDialog");
        var d = go.AddComponent<ConfirmDialog>();
        d._content = Label("Text_Content", go.transform);
        PButton("Button_Confirm", go.transform, d, "ConfirmCallback");
        PButton("Button_Cancel", go.transform, d, "CancelCallBack");
        return go;
    }

    static GameObject TextDialogPrefab()
    {
        var go = Engine.MakePrefab("TextDialogPanel");
        var d = go.AddComponent<TextDialogPanel>();
        d._tipsText = Label("Text_Tips", go.transform);
        PButton("Button_Close", go.transform, d, "CloseDialog");
        return go;
    }
}
