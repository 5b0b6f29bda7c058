// The host's scenes: each builder makes the objects that one Unity scene holds, with the names,
// tags and links the scripts look up. Builders for the court and the menu's pages are in the files
// beside this one.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host;

public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("LogoScene", LogoScene);
        Engine.RegisterScene("GloabalScene", GlobalScene);
        Engine.RegisterScene("StartScene", StartScene);
        Engine.RegisterScene("MenuScene", MenuScene);
        RegisterCourt();
    }

    static partial void RegisterCourt();

    static void LogoScene()
    {
        Make("LogoScene", null, typeof(LogoScene));
    }

    // ---------------------------------------------------------------- GloabalScene

    static void GlobalScene()
    {
        var core = Make<GlobalSceneCore>("GlobalSceneCore", null);
        var data = Make("GlobalData", null);
        core._globalData = data;
        var t = data.transform;

        Make("GameManager", t, typeof(GameManager));
        var global = Make<GlobalData>("GlobalData", t);
        global._classicEntryFee = new[] { 100, 500, 1000, 2000, 5000 };
        global._classicGameTime = new[] { 60, 60, 60, 60, 60 };
        global._touramentEntryFee = new[] { 200, 1000, 2000, 4000, 10000 };
        global._touramentGameTime = new[] { 40, 40, 40, 40, 40 };
        Make("GameSceneManager", t, typeof(GameSceneManager));
        Make("MainMenuManager", t, typeof(MainMenuManager));
        Make("TaskManager", t, typeof(TaskManager));
        Make("LevelManager", t, typeof(LevelManager));
        var sound = Make("GameSoundController", t, typeof(AudioSource), typeof(GameSoundController)).GetComponent<GameSoundController>();
        sound.ballImpactFloor = Clips("floor", 3);
        sound.ballImpactNet = Clips("net", 3);
        sound.ballImpactRing = Clips("ring", 3);
        sound.ballImpactHoop = Clips("hoop", 3);
        sound.cheers = Clips("cheers", 4); // PlayCheers(combo) takes 0..3
        sound.finding = Clips("finding", 3);
        sound.jump = Clips("jump", 3);
        var music = Make("GameBMGController", t, typeof(AudioSource), typeof(GameBMGController)).GetComponent<GameBMGController>();
        music.bmgClips = Clips("music", 2);
        Make("GameSDKManager", t, typeof(GameSDKManager));
        Make("EnergyAssistant", t, typeof(EnergyAssistant));
        Make("EventSystem", t, typeof(EventSystem), typeof(StandaloneInputModule));

        Levels(Make("Levels", t).transform);
        Tasks(Make("Tasks", t).transform);
        Balls(Make("Balls", t).transform);
        Purchases(Make("Purchases", t).transform);
        Energies(Make("Energies", t).transform);
        Fill(data);
    }

    static AudioClip[] Clips(string name, int count)
    {
        var clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = new AudioClip(name + i);
        return clips;
    }

    // The journey: 30 stages cycling through the modes and goals, harder as they go.
    static void Levels(Transform parent)
    {
        var modes = new[] { SingleType.TIME_ATTACK, SingleType.THREE_POINT, SingleType.FREE_THROW, SingleType.NOT_MISS, SingleType.ARCADE, SingleType.CHALLENGE };
        var goals = new[] { LevelTargetType.ScoreAtLeast, LevelTargetType.GoalsAtLeast, LevelTargetType.ClearGoalsAtLeast, LevelTargetType.ScoreExactly,
            LevelTargetType.HoopGoals, LevelTargetType.MaxCombos, LevelTargetType.Bonus, LevelTargetType.ClearCombos };
        for (int i = 0; i < 30; i++)
        {
            var p = new LevelProfile();
            p.levelId = i + 1;
            p.singleType = modes[i % modes.Length];
            p.targetType = goals[i % goals.Length];
            int step = i / goals.Length;
            switch (p.targetType)
            {
                case LevelTargetType.ScoreAtLeast: p.target = 9 + 6 * step; break;
                case LevelTargetType.ScoreExactly: p.target = 12 + 3 * step; break;
                case LevelTargetType.MaxCombos:
                case LevelTargetType.ClearCombos: p.target = 2 + step; break;
                default: p.target = 3 + step; break;
            }
            p.limitTime = 60;
            p.limitBall = 15;
            p.bonusType = i % 5 == 4 ? LevelBonusType.Cash : LevelBonusType.Coin;
            p.bonusCount = p.bonusType == LevelBonusType.Cash ? 5 : 100 + 20 * i;
            Make("Level" + (i + 1), parent, typeof(Level)).GetComponent<Level>().profile = p;
        }
    }

    static void Tasks(Transform parent)
    {
        var list = new[]
        {
            Task(SingleType.TIME_ATTACK, TaskTargetType.ScoreAtLeast, 15, TaskBonusType.Coin, 200, 100),
            Task(SingleType.THREE_POINT, TaskTargetType.GoalsAtLeast, 5, TaskBonusType.Coin, 300, 150),
            Task(SingleType.FREE_THROW, TaskTargetType.ClearGoalsAtLeast, 3, TaskBonusType.Cash, 3, 200),
            Task(SingleType.NOT_MISS, TaskTargetType.MaxCombos, 3, TaskBonusType.Coin, 400, 200),
            Task(SingleType.ARCADE, TaskTargetType.HoopGoals, 2, TaskBonusType.Coin, 300, 150),
            Task(SingleType.CHALLENGE, TaskTargetType.ScoreExactly, 12, TaskBonusType.Cash, 5, 300),
            Task(SingleType.TIME_ATTACK, TaskTargetType.FailedShots, 3, TaskBonusType.Coin, 500, 250),
            Task(SingleType.THREE_POINT, TaskTargetType.ClearCombos, 2, TaskBonusType.Cash, 5, 300),
        };
        for (int i = 0; i < list.Length; i++)
            Make("Task" + (i + 1), parent, typeof(Task)).GetComponent<Task>().profile = list[i];
    }

    static TaskProfile Task(SingleType mode, TaskTargetType goal, int target, TaskBonusType bonus, int count, int skipCost)
    {
        var p = new TaskProfile();
        p.singleType = mode;
        p.targetType = goal;
        p.target = target;
        p.bonusType = bonus;
        p.bonusCount = count;
        p.skipCost = skipCost;
        return p;
    }

    static void Balls(Transform parent)
    {
        // Speed and grip in percent (BallItem fills its bars with value / 100; ShootTest adds speed / 100 - 1 to the throw).
        Ball(parent, "ball_standard", "Standard", 100f, 60f, MoneyType.Coin, 0);
        Ball(parent, "ball_fire", "Fire", 110f, 80f, MoneyType.Coin, 2000);
        Ball(parent, "ball_sun", "Sun", 120f, 70f, MoneyType.Cash, 20);
        Ball(parent, "ball_star", "Star", 105f, 90f, MoneyType.Coin, 5000);
    }

    static void Ball(Transform parent, string id, string name, float speed, float grip, MoneyType cost, int price)
    {
        var p = new BallProfile();
        p.ballID = id;
        p.name = name;
        p.imageSprite = Sprite.Create(name, 128f, 128f);
        p.mat = new Material(name);
        p.speed = speed;
        p.grip = grip;
        p.costType = cost;
        p.price = price;
        Make("Ball_" + name, parent, typeof(Ball)).GetComponent<Ball>().profile = p;
    }

    static void Purchases(Transform parent)
    {
        Purchase(parent, "coin_pack_1", MoneyType.Coin, 0.99f, 1000, 1200);
        Purchase(parent, "coin_pack_2", MoneyType.Coin, 4.99f, 6000, 8000);
        Purchase(parent, "cash_pack_1", MoneyType.Cash, 0.99f, 10, 12);
        Purchase(parent, "cash_pack_2", MoneyType.Cash, 4.99f, 60, 80);
    }

    static void Purchase(Transform parent, string id, MoneyType type, float price, int oldCount, int nowCount)
    {
        var p = new PurchaseProfile();
        p.image = Sprite.Create(id, 128f, 128f);
        p.purchaseID = id;
        p.type = type;
        p.price = price;
        p.oldCount = oldCount;
        p.nowCount = nowCount;
        Make(id, parent, typeof(Purchase)).GetComponent<Purchase>().profile = p;
    }

    static void Energies(Transform parent)
    {
        Energy(parent, "energy_pack_1", 500f, 3, 5);
        Energy(parent, "energy_pack_2", 1500f, 10, 15);
    }

    static void Energy(Transform parent, string id, float price, int oldCount, int nowCount)
    {
        var p = new EnergyProfile();
        p.image = Sprite.Create(id, 128f, 128f);
        p.propID = id;
        p.costType = MoneyType.Coin;
        p.price = price;
        p.oldCount = oldCount;
        p.nowCount = nowCount;
        Make(id, parent, typeof(Energy)).GetComponent<Energy>().profile = p;
    }

    // ---------------------------------------------------------------- StartScene

    static void StartScene()
    {
        var canvas = Make("Canvas", null, typeof(Canvas));
        canvas.tag = "Canvas";
        var bg = Make("Background", canvas.transform, typeof(Image));
        Make("Image", bg.transform, typeof(Image));
        var core = Make<StartSceneCore>("StartSceneCore", canvas.transform);
        Button("Button_Play", canvas.transform, core.PlayBtnCallback);
        Button("Button_More", canvas.transform, core.MoreGameBtnCallback);
        Fill(canvas);
    }

    // ---------------------------------------------------------------- MenuScene

    /// <summary>The menu scene's canvas and its shared parts, handed to each page's builder.</summary>
    public class Menu
    {
        public Transform canvas;
        public PanelManager manager;
        public MenuSceneCore core;
        public Animator main;
        public Transform shop;
        public ShopPanel shopPanel;
        public PanelManager shopManager;
        public Animator single;
        public Animator championshipSelect;
    }

    /// <summary>A page of the menu: an Animator (no controller, so PanelManager toggles it) under parent.</summary>
    public static Animator Panel(string name, Transform parent)
    {
        var a = Make<Animator>(name, parent);
        a.gameObject.SetActive(false);
        return a;
    }

    static void MenuScene()
    {
        var m = new Menu();
        var canvas = Make("Canvas", null, typeof(Canvas));
        canvas.tag = "Canvas";
        m.canvas = canvas.transform;
        m.manager = Make<PanelManager>("MenuManager", m.canvas);
        m.core = Make<MenuSceneCore>("MenuSceneCore", m.canvas);
        m.core._menuManager = m.manager;

        m.main = Panel("Panel_Main", m.canvas);
        m.core._mainMenu = m.main;
        m.core._missionsMenu = Panel("Panel_Missions", m.canvas);
        m.core._classicSelectMenu = Panel("Panel_ClassicSelect", m.canvas);
        m.core._championshipsMenu = Panel("CS_Match", m.canvas);
        var single = Panel("Panel_Single", m.canvas);
        var csSelect = Panel("Panel_CSSelect", m.canvas);
        var pages = m.main.transform;
        Button("Button_Single", pages, () => m.manager.OpenPanel(single));
        Button("Button_Classic", pages, () => m.manager.OpenPanel(m.core._classicSelectMenu));
        Button("Button_Championship", pages, () => m.manager.OpenPanel(csSelect));
        Button("Button_Missions", pages, () => m.manager.OpenPanel(m.core._missionsMenu));
        Button("Button_Rank", pages, m.core.gPlusRank);
        foreach (var page in new[] { single, m.core._missionsMenu, m.core._classicSelectMenu, csSelect, m.core._championshipsMenu })
            Button("Button_Back", page.transform, () => m.manager.OpenPanel(m.main));

        // The shop: opened by the money bar's + buttons on a tab.
        var shop = Make("Shop", m.canvas, typeof(Animator), typeof(ShopPanel));
        m.shop = shop.transform;
        m.shopPanel = shop.GetComponent<ShopPanel>();
        m.shopManager = Make<PanelManager>("ShopPanelManager", m.shop);
        m.shopPanel._menuManager = m.shopManager;
        m.shopPanel._mainMenu = Panel("Panel_Shop", m.shop);
        m.shopPanel._coinPanel = Panel("Panel_Gold", m.shop);
        m.shopPanel._cashPanel = Panel("Panel_Cash", m.shop);
        m.shopPanel._ballPanel = Panel("Panel_Items", m.shop);
        m.shopPanel._energyPanel = Panel("Panel_Energy", m.shop);

        var bar = Make<MoneyBarCore>("MoneyBar", m.canvas);
        bar._coinText = Label("Text_Coin", bar.transform);
        bar._cashText = Label("Text_Cash", bar.transform);
        bar._energyText = Label("Text_Energy", bar.transform);
        bar._energyCDText = Label("Text_EnergyCD", bar.transform);
        Button("Button_AddCoin", bar.transform, bar.AddCoin);
        Button("Button_AddCash", bar.transform, bar.AddCash);
        Button("Button_AddEnergy", bar.transform, bar.AddEnergy);

        m.single = single;
        m.championshipSelect = csSelect;
        SinglePage(m);
        JourneyPage(m);
        MissionsPage(m);
        MatchPages(m);
        ShopPages(m);
        SocialParts(m);
        shop.SetActive(false);
        Fill(canvas);
    }

    // The menu's pages, each built in its own file.
    static partial void SinglePage(Menu m);
    static partial void JourneyPage(Menu m);
    static partial void MissionsPage(Menu m);
    static partial void MatchPages(Menu m);
    static partial void ShopPages(Menu m);
    static partial void SocialParts(Menu m);
}
