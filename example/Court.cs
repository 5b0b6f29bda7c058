// The court scenes S1..S5 (one builder), the loading screen, and the prefabs the court's scripts
// load: the ball, Resources "Prefabs/Player" and "Prefabs/Competitor", and the single-player
// controllers that ControllerCreator instantiates.
//
// Layout (metres, world axes): the shooter's origin is the point under the ring at hand height
// (y 0); the ring is 1.55 above it, the board behind it (+z), the court in front (-z) and the floor
// 1.5 below. ShootTest throws so that the ball is level with its ring marker (a child 1.55 above
// the shooter's origin) over that origin after the fly time, so a straight shot of the base
// strength (an upward swipe of a fifth of the screen) drops through the ring.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host;

/// <summary>What the court builder hands to the builders of the other controller prefabs.</summary>
public class Court
{
    public Transform canvas;
    public HoopCore hoop;
    public ControllerCreator creator;
    public GameObject ballPrefab;
}

public static partial class Scenes
{
    public const float RingHeight = 1.55f;
    public static readonly Vector3 CameraOffset = new Vector3(0f, 0.4f, -1.8f);

    static GameObject _ballPrefab;

    // The classic and championship controller prefabs, built in another file.
    static partial void MatchControllers(Court court);

    static partial void RegisterCourt()
    {
        Engine.RegisterScene("LoadingScene", LoadingScreen);
        for (int i = 1; i <= 5; i++) Engine.RegisterScene("S" + i, CourtScene);
        _ballPrefab = BallPrefab();
        Engine.RegisterResource("Prefabs/Player", ShooterPrefab(typeof(ShootTest), "Player"));
        Engine.RegisterResource("Prefabs/Competitor", ShooterPrefab(typeof(ShootAI), "Competitor"));
    }

    static void LoadingScreen()
    {
        var canvas = Make("Canvas", null, typeof(Canvas));
        canvas.tag = "Canvas";
        Make<LoadingScene>("LoadingScene", canvas.transform).processText = Label("Text_Progress", canvas.transform);
    }

    // ---------------------------------------------------------------- prefabs

    static GameObject BallPrefab()
    {
        var ball = Engine.MakePrefab("Ball");
        ball.layer = 8; // not Default: the aiming raycast (layer mask 1) passes the balls
        ball.AddComponent<Rigidbody>().isKinematic = true;
        ball.AddComponent<SphereCollider>().radius = 0.12f;
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<AudioSource>();
        ball.AddComponent<BallCore>().fire = Make("fire", ball.transform);
        ball.GetComponent<BallCore>().fire.SetActive(false);
        return ball;
    }

    // A shooter with its ring marker (level with the court's ring) and the camera's look target.
    static GameObject ShooterPrefab(Type type, string name)
    {
        var go = Engine.MakePrefab(name);
        var shoot = (ShootBase)go.AddComponent(type);
        shoot._ballPrefab = _ballPrefab;
        shoot._ringTrans = Make("RingMarker", go.transform).transform;
        shoot._ringTrans.localPosition = new Vector3(0f, RingHeight, 0f);
        if (shoot is ShootTest test)
        {
            test._cameraDefaultLook = Make("CameraLook", go.transform).transform;
            test._cameraDefaultLook.localPosition = new Vector3(0f, 1.2f, 0f);
            test._cameraDeltaPos = CameraOffset;
        }
        return go;
    }

    // ---------------------------------------------------------------- the court

    static void CourtScene()
    {
        var court = new Court { ballPrefab = _ballPrefab };
        var canvas = Make("Canvas", null, typeof(Canvas));
        canvas.tag = "Canvas";
        court.canvas = canvas.transform;
        var shop = Make("Shop", court.canvas, typeof(Animator), typeof(ShopPanel)).GetComponent<ShopPanel>();
        shop._menuManager = Make<PanelManager>("ShopPanelManager", shop.transform);
        shop._mainMenu = Panel("Panel_Shop", shop.transform);
        shop._coinPanel = Panel("Panel_Gold", shop.transform);
        shop._cashPanel = Panel("Panel_Cash", shop.transform);
        shop._ballPanel = Panel("Panel_Items", shop.transform);
        shop._energyPanel = Panel("Panel_Energy", shop.transform);
        Button("Button_Close", shop.transform, () => shop.gameObject.SetActive(false));
        shop.gameObject.SetActive(false);
        Make("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));

        var cam = Make("Main Camera", null, typeof(Camera), typeof(MainCameraCore));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, CameraOffset.y, -6f);
        var look = cam.GetComponent<MainCameraCore>();
        look._curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1.2f, 1f));
        look._movePath = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.8f), new Keyframe(1f, 1f));
        look._deltaPos = CameraOffset;

        // The hoop: its origin is the player target, right under the ring.
        var hoop = Make<HoopCore>("Hoop", null);
        court.hoop = hoop;
        hoop._playerTargetPos = Make("PlayerTarget", hoop.transform).transform;
        hoop._edgeColors = new[] { new Color(1f, 0.9f, 0f), new Color(0f, 1f, 0f), Color.red };
        hoop._probs = new[] { 34, 33, 33 };   // the rainbow's odds: the three score tiers (+2, +4, +6)
        hoop._bonusSprites = new Sprite[5];
        for (int i = 0; i < 5; i++) hoop._bonusSprites[i] = Sprite.Create("bonus" + i, 64f, 64f);
        hoop._goalEffects = new ParticleSystem[3];
        for (int i = 0; i < 3; i++) hoop._goalEffects[i] = Make<ParticleSystem>("GoalEffect" + i, hoop.transform);
        var ring = Make("ring", hoop.transform);
        ring.tag = "ring";
        ring.transform.localPosition = new Vector3(0f, RingHeight, 0f);
        for (int i = 0; i < 12; i++) // the rim: small spheres round a circle of 0.245, but where the board is
        {
            if (i >= 2 && i <= 4) continue;
            float a = i * MathF.PI / 6f;
            var rim = ring.AddComponent<SphereCollider>();
            rim.radius = 0.02f;
            rim.center = new Vector3(0.245f * MathF.Cos(a), 0f, 0.245f * MathF.Sin(a));
        }
        // The board stands on the ring's back (face 0.2 behind its centre, from just above it), so a
        // ball that hits it, without a bounce in the stand-in physics, slides down through the ring.
        Box("Board", hoop.transform, new Vector3(0f, RingHeight + 0.575f, 0.225f), new Vector3(1.8f, 1.05f, 0.05f), false).tag = "Board";
        Box("trigger1", hoop.transform, new Vector3(0f, RingHeight + 0.1f, 0f), new Vector3(0.3f, 0.05f, 0.3f), true);
        Box("trigger2", hoop.transform, new Vector3(0f, RingHeight - 0.25f, 0f), new Vector3(0.3f, 0.05f, 0.3f), true);
        Make<NetCore>("Net", hoop.transform)._net = Make<Cloth>("Cloth", hoop.transform);
        Box("PlayZone", null, new Vector3(0f, -2f, 0f), new Vector3(40f, 1f, 40f), false).tag = "Floor";
        Box("Stands", null, new Vector3(0f, 4f, 14f), new Vector3(60f, 20f, 1f), false); // what the aim ray meets above the floor

        var creator = Make<ControllerCreator>("ControllerCreator", null);
        court.creator = creator;
        creator._singleController = SingleController(GameManager.share ? GameManager.share.singleModeType : SingleType.TIME_ATTACK, "SingleController");
        creator._newGuideController = SingleController(SingleType.FREE_THROW, "NewGuideController");
        creator._newGuideController.GetComponent<FreeThrowController>()._ballCount = 3;
        MatchControllers(court);
        Fill(canvas);
        Fill(hoop.gameObject);
    }

    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger)
    {
        var box = Make<BoxCollider>(name, parent);
        box.transform.position = position;
        box.size = size;
        box.isTrigger = trigger;
        return box.gameObject;
    }

    // ---------------------------------------------------------------- the single-player controller

    /// <summary>The controller of the mode with its panels; the mode decides the controller and result panel.</summary>
    public static GameObject SingleController(SingleType mode, string name)
    {
        Type controllerType = typeof(TimeAttackController), resultType = typeof(TimeAttackUIManager);
        if (mode == SingleType.THREE_POINT) { controllerType = typeof(ThreePointController); resultType = typeof(ThreePointUIManager); }
        else if (mode == SingleType.NOT_MISS || mode == SingleType.ARCADE) { controllerType = typeof(NotMissController); resultType = typeof(NotMissUIManager); }
        else if (mode == SingleType.FREE_THROW) { controllerType = typeof(FreeThrowController); resultType = typeof(FreeThrowUIManager); }

        var root = Engine.MakePrefab(name);
        var t = root.transform;
        var c = (SingleModelController)root.AddComponent(controllerType);
        var menus = Make<PanelManager>("PanelManager", t);
        c._menuManager = menus;
        c._ballCount = 10;
        c._countDownText = Label("Text_CountDown", t);
        c._countDownText.gameObject.SetActive(false);
        c._plusScoreText = Make("PlusScore", t, typeof(Animator), typeof(PlusScoreText)).GetComponent<PlusScoreText>();
        c._plusScoreText.GetComponent<Animator>().AddClipEvent(1f, "AnimationComplete");
        c._plusScoreText._scoreText = Label("Text_Score", c._plusScoreText.transform);
        c._plusScoreText._descText = Label("Text_Desc", c._plusScoreText.transform);
        c._plusScoreText._colors = c._plusScoreText._descColors = new[] { new Color(1f, 0.9f, 0f), Color.white, new Color(0f, 1f, 1f) };
        c._plusScoreText.gameObject.SetActive(false);
        c._bonusActiveTip = Make("BonusActiveTip", t);
        c._bonusActiveTip.SetActive(false);
        c._bonusGetTip = Make("BonusGetTip", t, typeof(Animator), typeof(AnimateComplete));
        c._bonusGetTip.GetComponent<Animator>().AddClipEvent(1f, "Hide");
        c._bonusGetTip.SetActive(false);

        // The playing screen: name, score, energy, time or balls, pause.
        var main = Panel("Panel_Game", t);
        c._mainMenu = main;
        var mm = main.gameObject.AddComponent<SingleMainMenu>();
        mm._playerName = Label("Text_Name", main.transform);
        var bar = Make<EnergyBar>("EnergyBar", main.transform);
        bar._bar = Make<Image>("Bar", bar.transform);
        bar._barSprites = new[] { Sprite.Create("bar", 200f, 20f), Sprite.Create("bar_fire", 200f, 20f) };
        bar._bgSprites = new[] { Sprite.Create("bar_bg", 200f, 20f), Sprite.Create("bar_bg_fire", 200f, 20f) };
        bar._textColors = new[] { Color.white, Color.red };
        c._player = new GamePlayer { scoreText = Label("Text_Score", main.transform), energyBar = bar, hoopBonus = new int[5] };
        c._player.nameText = mm._playerName;
        mm._timePanel = Make("Panel_Time", main.transform);
        c._timeText = Label("Text_Time", mm._timePanel.transform);
        mm._ballPanel = Make("Panel_Ball", main.transform);
        c._ballText = Label("Text_Ball", mm._ballPanel.transform);
        mm._targetPanel = Make("Panel_Target", main.transform);
        foreach (var p in new[] { mm._timePanel, mm._ballPanel, mm._targetPanel }) p.SetActive(false);
        c._levelTargetPanel = Make<LevelTargetPanel>("LevelTarget", main.transform);
        c._levelTargetPanel.gameObject.SetActive(false);
        if (c is ThreePointController three)
        {
            three._shootPoints = new ShootPoint[5];
            for (int i = 0; i < 5; i++) three._shootPoints[i] = new ShootPoint { angle = -60f + 30f * i, z = 6.75f };
            three.ballPanel = Make("Panel_Balls", main.transform);
            three.ballPanel.SetActive(false);
            three.ballText = Label("Text_Balls", three.ballPanel.transform);
        }

        var paused = PanelWith<SinglePauseUIManager>("Panel_Pause", t, out c._pauseMenu);
        var pause = c._pauseMenu;
        PButton("Button_Pause", main.transform, menus, "OpenSubPanel", pause);
        paused._panelManager = menus;
        paused._infoTexts = Labels("Text_Info", pause.transform, 8);
        PButton("Button_Continue", pause.transform, paused, "Continue").onClick.AddPersistentListener(menus, "CloseSubPanel", pause);
        PButton("Button_Home", pause.transform, paused, "Home");
        PButton("Button_Replay", pause.transform, paused, "Replay");

        // The offer when the time or the balls run out.
        var offer = PanelWith<SingleExtraUIManager>("Panel_Extra", t, out c._extraMenu);
        var extra = c._extraMenu;
        offer._sprites = new[] { Sprite.Create("extra_time", 80f, 80f), Sprite.Create("extra_ball", 80f, 80f) };
        offer._extraTime = 15;
        offer._extraBall = 3;
        offer._stayTime = 5f;
        offer._extraCost = 5;
        PButton("Button_Use", extra.transform, offer, "Use");
        PButton("Button_No", extra.transform, offer, "NoUse");

        // The result: the common panel (high-score tag after its entry clip) and the mode's own.
        var overUI = PanelWith<SingleGameOverUIManager>("Panel_GameOver", t, out c._gameOverMenu);
        c._gameOverMenu.AddClipEvent(0.5f, "MoveEnd");
        overUI._infoTexts = Labels("Text_Info", overUI.transform, 8);
        var result = (MonoBehaviour)Make("Result", overUI.transform).AddComponent(resultType);
        var resultMenu = Panel("Panel_ResultMenu", result.transform);
        Set(result, "_controller", c);
        Set(result, "_buttonManager", Make<PanelManager>("ResultButtons", result.transform));
        Set(result, "_menu", resultMenu);
        PButton("Button_Home", resultMenu.transform, result, "Home");
        PButton("Button_Restart", resultMenu.transform, result, "Restart");

        // The journey's stage panels.
        var display = PanelWith<MissionDisplay>("Panel_MissionDisplay", t, out c._missionDisplay);
        display._rewardSprite = RewardSprites();
        PButton("Button_Play", display.transform, display, "Play");
        var succeed = PanelWith<MissionSucceed>("Panel_MissionSucceed", t, out c._missionSucceed);
        succeed._rewardSprite = RewardSprites();
        PButton("Button_Menu", succeed.transform, succeed, "GoMenu");
        PButton("Button_Next", succeed.transform, succeed, "Next");
        var rate = Make<RateDialog>("RateDialog", succeed.transform);
        rate.gameObject.SetActive(false);
        succeed.rateDialog = rate.gameObject;
        PButton("Button_Rate", rate.transform, rate, "RateBtnCallback");
        PButton("Button_Close", rate.transform, rate, "CloseBtnCallback");
        var failed = PanelWith<MissionFailed>("Panel_MissionFailed", t, out c._missionFailed);
        failed._rewardSprite = RewardSprites();
        failed._panelManager = menus;
        foreach (var method in new[] { "Home", "Skip", "Retry" }) PButton("Button_" + method, failed.transform, failed, method);
        c._levelStartPanelPrefab = LevelDetailPrefab();
        Fill(root);
        return root;
    }

    /// <summary>The stage details popup (Retry opens it over the court).</summary>
    public static GameObject LevelDetailPrefab()
    {
        var go = Engine.MakePrefab("LevelDetailPanel");
        var d = go.AddComponent<LevelDetailPanel>();
        d.titleSprite = new Sprite[5];
        d.sceneSprite = new Sprite[5];
        for (int i = 0; i < 5; i++)
        {
            d.titleSprite[i] = Sprite.Create("title" + i, 300f, 80f);
            d.sceneSprite[i] = Sprite.Create("scene" + i, 300f, 200f);
        }
        d.playButton = PButton("Button_Play", go.transform, d, "Play");
        d.closeButton = PButton("Button_Close", go.transform, d, "CloseDialog");
        d.energyTag = Make("EnergyTag", go.transform).transform;
        d.energyTag.gameObject.SetActive(false);
        Fill(go);
        return go;
    }

    static T PanelWith<T>(string name, Transform parent, out Animator panel) where T : Component
    {
        panel = Panel(name, parent);
        return panel.gameObject.AddComponent<T>();
    }

    static Sprite[] RewardSprites() { return new[] { Sprite.Create("coin", 64f, 64f), Sprite.Create("cash", 64f, 64f) }; }

    static Text[] Labels(string name, Transform parent, int count)
    {
        var texts = new Text[count];
        for (int i = 0; i < count; i++) texts[i] = Label(name + i, parent);
        return texts;
    }

    /// <summary>A prefab's Button wired as data: target.method(argument) on the copy.</summary>
    static Button PButton(string name, Transform parent, UnityEngine.Object target, string method, object argument = null)
    {
        var b = Button(name, parent, null);
        if (argument == null) b.onClick.AddPersistentListener(target, method);
        else b.onClick.AddPersistentListener(target, method, argument);
        return b;
    }

    static void Set(object target, string field, object value) { target.GetType().GetField(field).SetValue(target, value); }
}
