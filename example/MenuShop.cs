// The menu's shop (coin, cash, ball and energy tabs with their item prefabs and the falling-coin
// effect), the reward entry and reward center, the social and rate dialogs, and the music and sound
// toggles on the main panel.
using UnityEngine;
using UnityEngine.UI;
using static Host;

public static partial class Scenes
{
    /// <summary>
    /// Fills the shop's five tab panels, which MenuScene creates on m.shopPanel before calling. The
    /// main tab's buttons open a tab by number, every tab gets a Return button, and each store gets
    /// its item prefab.
    /// </summary>
    static partial void ShopPages(Menu m)
    {
        var shop = m.shopPanel;
        var main = shop._mainMenu.transform;
        Title(main, "title_shop");
        // OpenPanel receives the tab as an int: 1 gold, 2 cash, 3 items, 4 energy.
        Button("Button_Gold", main, null).onClick.AddPersistentListener(shop, "OpenPanel", 1);
        Button("Button_Cash", main, null).onClick.AddPersistentListener(shop, "OpenPanel", 2);
        Button("Button_Items", main, null).onClick.AddPersistentListener(shop, "OpenPanel", 3);
        Button("Button_Energy", main, null).onClick.AddPersistentListener(shop, "OpenPanel", 4);
        // All five tabs, the shop's main tab among them, get a Return button calling shop.Return.
        foreach (var tab in new[] { shop._mainMenu, shop._coinPanel, shop._cashPanel, shop._ballPanel, shop._energyPanel })
            Button("Button_Return", tab.transform, shop.Return);

        // One PurchaseItem prefab serves both the coin and cash stores; the energy store gets its
        // own, built with EnergyItem.
        var pack = ItemPrefab("PurchaseItem", typeof(PurchaseItem));
        Title(shop._coinPanel.transform, "title_gold");
        Make<CoinStore>("Store", shop._coinPanel.transform)._itemPrefab = pack;
        Title(shop._cashPanel.transform, "title_cash");
        Make<CashStore>("Store", shop._cashPanel.transform)._itemPrefab = pack;
        Title(shop._energyPanel.transform, "title_energy");
        Make<EnergyStore>("Store", shop._energyPanel.transform)._itemPrefab = ItemPrefab("EnergyItem", typeof(EnergyItem));
        // The coin and cash prefabs are bare images used by the falling-coin effect.
        shop._coinPrefab = Engine.MakePrefab("Coin");
        shop._coinPrefab.AddComponent<Image>();
        shop._cashPrefab = Engine.MakePrefab("Cash");
        shop._cashPrefab.AddComponent<Image>();

        var items = shop._ballPanel.transform;
        Title(items, "title_items");
        // The items tab's BallStore has its own scroll list, a message dialog and an icon with an
        // end point.
        var store = Make<BallStore>("Store", items);
        store._itemPrefab = BallItemPrefab();
        store._dialogPrefab = MessageDialogPrefab();
        store._scroll = Make<ScrollRect>("Scroll", store.transform);
        store._scroll.content = (RectTransform)Make("Content", store._scroll.transform).transform;
        // The icon starts hidden; _animEnd is a child named Owned, placed at (300, 800) in the
        // store's space.
        store._animIcon = Make<Image>("AnimIcon", store.transform);
        store._animIcon.gameObject.SetActive(false);
        store._animEnd = Make("Owned", store.transform).transform;
        store._animEnd.localPosition = new Vector3(300f, 800f, 0f);
        // Each of the three filter buttons passes true to the BallStore method it names.
        Button("Button_Standard", items, null).onClick.AddPersistentListener(store, "StandardCLick", true);
        Button("Button_Premium", items, null).onClick.AddPersistentListener(store, "PremiumClick", true);
        Button("Button_Owned", items, null).onClick.AddPersistentListener(store, "OwnedClick", true);
    }

    /// <summary>
    /// Puts ShopTitle on the panel itself, with a Title image child and a 420 by 90 sprite named
    /// after the given string.
    /// </summary>
    static void Title(Transform panel, string sprite)
    {
        var title = panel.gameObject.AddComponent<ShopTitle>();
        title._titleImage = Make<Image>("Title", panel);
        title._titleSprite = Sprite.Create(sprite, 420f, 90f);
    }

    /// <summary>A pack row (PurchaseItem or EnergyItem): picture, bonus, old and new amounts, price, Buy.</summary>
    static GameObject ItemPrefab(string name, System.Type type)
    {
        var go = Engine.MakePrefab(name);
        var t = go.transform;
        // AddComponent(type) returns a plain Component, so the fields are set through dynamic.
        // PurchaseItem and EnergyItem must each have every one of these fields, or the assignment
        // throws a runtime binder error while the scene is built.
        var item = go.AddComponent(type);
        dynamic d = item;
        d._image = Make<Image>("Image", t);
        d._addText = Label("Text_Add", t);
        d._oldCountText = Label("Text_Old", t);
        d._nowCountText = Label("Text_Now", t);
        d._priceText = Label("Text_Price", t);
        // Buy is bound by name on the added component, whichever of the two types it is.
        Button("Button_Buy", t, null).onClick.AddPersistentListener(item, "Buy");
        return go;
    }

    static GameObject BallItemPrefab()
    {
        var go = Engine.MakePrefab("BallItem");
        var item = go.AddComponent<BallItem>();
        var t = go.transform;
        item._ballImage = Make<Image>("Image_Ball", t);
        item._speedBar = Make<Image>("Bar_Speed", t);
        item._gripBar = Make<Image>("Bar_Grip", t);
        item._itemName = Label("Text_Name", t);
        item._panel1 = Make("Panel_Buy", t);
        item._costImage = Make<Image>("Image_Cost", item._panel1.transform);
        item._costText = Label("Text_Cost", item._panel1.transform);
        // Two cost sprites, coin at 40 by 40 and cash at 36 by 44, for the _costImage under the
        // buy panel.
        item._goldSprite = Sprite.Create("coin", 40f, 40f);
        item._cashSprite = Sprite.Create("cash", 36f, 44f);
        Button("Button_Buy", item._panel1.transform, null).onClick.AddPersistentListener(item, "Buy");
        item._panel2 = Make("Panel_Owned", t);
        // The owned panel and its In use label start hidden, so a new row shows its buy panel.
        item._panel2.SetActive(false);
        item._inUsingTag = Label("Text_InUse", item._panel2.transform, "In use").gameObject;
        item._inUsingTag.SetActive(false);
        item._buttonUse = Button("Button_Use", item._panel2.transform, null).gameObject;
        // _buttonUse is kept as a GameObject, so its Button is fetched back to bind Use.
        item._buttonUse.GetComponent<Button>().onClick.AddPersistentListener(item, "Use");
        return go;
    }

    /// <summary>A message that slides in from above, stays a moment and goes.</summary>
    public static GameObject MessageDialogPrefab()
    {
        var go = Engine.MakePrefab("MessageDialog");
        var d = go.AddComponent<MessageDialog>();
        d.dialog = Make<Image>("Dialog", go.transform);
        // The dialog image starts at y = 1200 in its object's space.
        d.dialog.transform.localPosition = new Vector3(0f, 1200f, 0f);
        d.message = Label("Text_Message", d.dialog.transform);
        return go;
    }

    /// <summary>
    /// Builds the canvas-level parts that the main panel links to: the reward center, the social
    /// dialogs and the sound toggles. Each dialog object lives on the canvas, while the button that
    /// opens it goes on the main panel.
    /// </summary>
    static partial void SocialParts(Menu m)
    {
        var c = m.canvas;
        var main = m.main.transform;

        // Reward center: opened by the entry, or by LevelScene when a purchase lacks the money.
        var level = Make<LevelScene>("LevelScene", c);
        level.panelMgr = m.manager;
        level.rewardCenter = Panel("Panel_RewardCenter", c);
        var reward = Make<RewardCore>("RewardCore", c);
        // Cooldowns are given in seconds under the keys CoinVideoCD and CashVideoCD: 600 for the
        // coin video and 1800 for the cash video.
        reward.coinCD = CD("CoinCD", reward.transform, "CoinVideoCD", 600f);
        reward.cashCD = CD("CashCD", reward.transform, "CashVideoCD", 1800f);
        // The entry on the main panel opens the reward center as a sub-panel, and its Close button
        // shuts it the same way through CloseSubPanel.
        reward.rewardEntry = Button("Button_Reward", main, () => m.manager.OpenSubPanel(level.rewardCenter)).gameObject;
        reward.levelScene = level;
        var center = level.rewardCenter.transform;
        Button("Button_CoinVideo", center, null).onClick.AddPersistentListener(reward, "CoinVideoBtnCallback");
        Button("Button_CashVideo", center, null).onClick.AddPersistentListener(reward, "CashVideoBtnCallback");
        Button("Button_Close", center, () => m.manager.CloseSubPanel(level.rewardCenter));

        // Facebook dialog and its friends ranking.
        var rank = Make<FacebookRankLayer>("Layer_FacebookRank", c);
        rank.content = Make("Content", rank.transform);
        rank.itemPrefab = RankItemPrefab();
        Button("Button_Close", rank.transform, rank.CloseBtnCallback);
        // The ranking layer starts hidden; the Facebook dialog keeps a reference to its object.
        rank.gameObject.SetActive(false);
        var fb = Make<FacebookDialog>("Dialog_Facebook", c);
        fb.facebookRankingLayer = rank.gameObject;
        // Button names come from the space-separated string and pair with the callbacks by
        // position: Like, Share, Rank, Close.
        Dialog(fb, main, "Facebook", "Like Share Rank Close", fb.LikeBtnCallback, fb.ShareBtnCallback, fb.RankBtnCallback, fb.CloseBtnCallback);
        // Sample friends are added only while the list is empty, so a list that already has
        // entries is left alone. Each entry is split at the colon into name and score and given an
        // empty image source.
        if (GameSDKManager.FacebookFriends.Count == 0)
            foreach (var f in new[] { "Ann:120", "Bo:340", "Cy:75" })
                GameSDKManager.FacebookFriends.Add(new FacebookUserInfo { name = f.Split(':')[0], score = int.Parse(f.Split(':')[1]), imageSource = "" });

        var google = Make<GoogleDialog>("Dialog_Google", c);
        Dialog(google, main, "Google", "Like Share Rank Close", google.LikeBtnCallback, google.ShareBtnCallback, google.RankBtnCallback, google.CloseBtnCallback);
        var rate = Make<RateDialog>("Dialog_Rate", c);
        Dialog(rate, main, "Rate", "Rate Close", rate.RateBtnCallback, rate.CloseBtnCallback);

        var g = GlobalData.share;
        // Each toggle starts from the saved state and saves through the GlobalData method it
        // names.
        Toggle(main, "Music", g.IsBMGOn(), g, "SaveBMGPrefs", GameBMGController.share);
        Toggle(main, "Sound", g.IsAudioOn(), g, "SaveAudioPrefs", GameSoundController.share);
    }

    /// <summary>A hidden dialog with its buttons, and the main panel's button that shows it.</summary>
    static void Dialog(MonoBehaviour dialog, Transform main, string name, string buttons, params UnityEngine.Events.UnityAction[] calls)
    {
        // calls needs at least as many entries as buttons has names, or calls[i] throws
        // IndexOutOfRangeException. The dialog starts hidden, and the main panel's button only
        // shows it.
        var names = buttons.Split(' ');
        for (int i = 0; i < names.Length; i++) Button("Button_" + names[i], dialog.transform, calls[i]);
        dialog.gameObject.SetActive(false);
        Button("Button_" + name, main, () => dialog.gameObject.SetActive(true));
    }

    static CDManager CD(string name, Transform parent, string key, float seconds)
    {
        var cd = Make<CDManager>(name, parent);
        // _name is the key the cooldown is stored under and _CD its length in seconds.
        cd._name = key;
        cd._CD = seconds;
        return cd;
    }

    /// <summary>A switch shown as two buttons, one at a time: On turns it off (saves 0, pauses), Off turns it on.</summary>
    static void Toggle(Transform parent, string name, bool on, GlobalData g, string save, MonoBehaviour player)
    {
        // Both buttons are made and the one that doesn't match the start state is hidden. With
        // music on, Off is hidden and On is shown. A click on On calls SaveBMGPrefs(0) and Pause,
        // shows Off and hides On.
        var onButton = Button("Button_" + name + "On", parent, null);
        var offButton = Button("Button_" + name + "Off", parent, null);
        Switch(onButton, offButton, g, save, 0, player, "Pause");
        Switch(offButton, onButton, g, save, 1, player, "Resume");
        (on ? offButton : onButton).gameObject.SetActive(false);
    }

    static void Switch(Button from, Button to, GlobalData g, string save, int value, MonoBehaviour player, string play)
    {
        // Four listeners, added in this order: save the value, call the player's method, show the
        // other button, hide this one.
        from.onClick.AddPersistentListener(g, save, value);
        from.onClick.AddPersistentListener(player, play);
        from.onClick.AddPersistentListener(to.gameObject, "SetActive", true);
        from.onClick.AddPersistentListener(from.gameObject, "SetActive", false);
    }

    static GameObject RankItemPrefab()
    {
        var go = Engine.MakePrefab("FacebookRankItem");
        var item = go.AddComponent<FacebookRankItem>();
        item._rankText = Label("Text_Rank", go.transform);
        item._nameText = Label("Text_Name", go.transform);
        item._scoreText = Label("Text_Score", go.transform);
        item._headImage = Make<Image>("Image_Head", go.transform);
        // Each rank row starts with the default head sprite.
        item._headImage.sprite = Sprite.Create("default_head", 64f, 64f);
        return go;
    }
}
