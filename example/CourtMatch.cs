// The court's two match controllers against the computer, which ControllerCreator instantiates:
// classic 1v1 (one timed game, the pot to the winner) and the tournament match (best of three
// sets, cups and set scores, its result written into the bracket).
using UnityEngine;
using UnityEngine.UI;
using static Host;

public static partial class Scenes
{
    /// <summary>
    /// Hands the classic and tournament prefabs to ControllerCreator. CourtScene calls this after
    /// both single-player controllers exist and before it fills the canvas and the hoop, so these
    /// roots get their own Fill.
    /// </summary>
    static partial void MatchControllers(Court court)
    {
        court.creator._classicController = ClassicController();
        court.creator._touramentController = TournamentController();
    }

    /// <summary>
    /// MatchPanels returns the result panel, and ClassicOverPanel goes on that same object, so the
    /// Replay and Back listeners target the copy's panel. Fill(root) comes last because it only
    /// fills fields that are still null, leaving the ones set here alone.
    /// </summary>
    static GameObject ClassicController()
    {
        var root = Engine.MakePrefab("ClassicController");
        var c = root.AddComponent<ClassicModelController>();
        var score = MatchPanels(c, "Panel_Score");
        var over = score.gameObject.AddComponent<ClassicOverPanel>();
        over._player = OverSide("Player", score.transform);
        over._competitor = OverSide("Competitor", score.transform);
        over._prizeText = Label("Text_Pot", score.transform);
        over._winColor = new Color(1f, 0.9f, 0f);
        PButton("Button_Replay", score.transform, over, "Replay");
        PButton("Button_Back", score.transform, over, "BackToMainMenu");
        Fill(root);
        return root;
    }

    /// <summary>
    /// One side of the classic result, grouped under a child named after the side. Its name text
    /// starts as that side's name ("Player" or "Competitor") until the controller writes another.
    /// </summary>
    static OverInfo OverSide(string side, Transform panel)
    {
        var t = Make(side, panel).transform;
        return new OverInfo
        {
            _winTag = Make<Image>("Image_Win", t), _winRect = Make<Image>("Image_WinRect", t), _headImage = Make<Image>("Image_Head", t),
            _cupImage = Make<Image>("Image_Cup", t), _particle = Make<ParticleSystem>("Coins", t), _goldEffect = Make<ParticleSystem>("Gold", t),
            _nameText = Label("Text_Name", t, side), _feeText = Label("Text_Fee", t), _scoreText = Label("Text_Score", t),
        };
    }

    /// <summary>
    /// This must call MatchPanels first. The round text, the cups and the action cup all hang under
    /// c._mainMenu, which is null until MatchPanels creates it.
    /// </summary>
    static GameObject TournamentController()
    {
        var root = Engine.MakePrefab("TournamentController");
        var t = root.transform;
        var c = root.AddComponent<ChampionshipsController>();
        var over = MatchPanels(c, "Panel_Over");
        c._overPanel = over;
        c._roundPanel = Panel("Panel_Round", t);
        var round = c._roundPanel.gameObject.AddComponent<CSRoundPanel>();
        round._controller = c;
        round._roundText = Label("Text_Round", round.transform);
        c._roundText = Label("Text_Set", c._mainMenu.transform);
        c._playerCups = Cups("PlayerCup", c._mainMenu.transform);
        c._competitorCups = Cups("CompetitorCup", c._mainMenu.transform);
        c._actionCup = Make<Image>("Image_ActionCup", c._mainMenu.transform);
        c._actionCup.rectTransform.sizeDelta = new Vector2(100f, 100f);
        c._actionCup.gameObject.SetActive(false);
        c._cupEffect = Make<ParticleSystem>("CupEffect", c._mainMenu.transform);
        // One ScoreSet per set, each starting at 0:0. The three cups per side and the three score
        // bars below use the same count.
        c._scoreSets = new[] { new ScoreSet(0, 0), new ScoreSet(0, 0), new ScoreSet(0, 0) };

        var layer = over.gameObject.AddComponent<CSGameOverLayer>();
        layer._controller = c;
        layer._player = OverCups("Player", over.transform);
        layer._competitor = OverCups("Competitor", over.transform);
        layer._scoreBars = new ScoreBar[3];
        // The bars are labelled from 1, so set i gets Text_PlayerSet(i+1) and
        // Text_CompetitorSet(i+1).
        for (int i = 0; i < 3; i++)
            layer._scoreBars[i] = new ScoreBar { playerScoreText = Label("Text_PlayerSet" + (i + 1), over.transform), competitorScoreText = Label("Text_CompetitorSet" + (i + 1), over.transform) };
        layer._scoreSprites = Sprites("sets", 4);

        // The Pause button opens the pause panel as a sub-panel of the match's PanelManager.
        // Resume carries two persistent listeners: it resumes through PausePanel and then closes
        // that sub-panel.
        var pause = PanelWith<PausePanel>("Panel_Pause", t, out Animator pauseMenu);
        PButton("Button_Pause", c._mainMenu.transform, c._menuManager, "OpenSubPanel", pauseMenu);
        PButton("Button_Resume", pause.transform, pause, "Resume").onClick.AddPersistentListener(c._menuManager, "CloseSubPanel", pauseMenu);
        PButton("Button_Quit", pause.transform, pause, "QuitChampionShips");
        Fill(root);
        return root;
    }

    /// <summary>
    /// Three cup images named name1 to name3, each 50 by 50, half the size of the action cup above.
    /// </summary>
    static Image[] Cups(string name, Transform parent)
    {
        var cups = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            cups[i] = Make<Image>(name + (i + 1), parent);
            cups[i].rectTransform.sizeDelta = new Vector2(50f, 50f);
        }
        return cups;
    }

    /// <summary>
    /// Like OverSide, but each side shows three cups, Cup1 to Cup3, under its own child.
    /// </summary>
    static CSOverInfo OverCups(string side, Transform panel)
    {
        var t = Make(side, panel).transform;
        return new CSOverInfo
        {
            _winTag = Make<Image>("Image_Win", t), _winRect = Make<Image>("Image_WinRect", t), _headImage = Make<Image>("Image_Head", t),
            _particle = Make<ParticleSystem>("Effect", t), _cupImage = Cups("Cup", t),
        };
    }

    /// <summary>
    /// What both matches share: the two players (name, score, energy bar), the shoot points, the
    /// countdown, the plus-score texts, the bonus tips and the main, waiting and result panels.
    /// </summary>
    static Animator MatchPanels(MultiModelController c, string resultName)
    {
        // Everything is built under the controller's own transform. The caller gets the result
        // panel back so it can add its mode's result component to it.
        var t = c.transform;
        c._menuManager = Make<PanelManager>("PanelManager", t);
        c._mainMenu = Panel("Panel_Game", t);
        var main = c._mainMenu.transform;
        c._player = Side("Player", main);
        c._competitor = Side("Competitor", main);
        c._timeText = Label("Text_Time", main);
        c._timeImage = Make<Image>("Image_Time", main);
        c._countDownText = Label("Text_CountDown", t);
        c._countDownText.gameObject.SetActive(false);
        // The three spots a match shoots from: straight on at z 4, and 30 degrees to either side
        // at z 4.5.
        c._shootPoints = new[] { new ShootPoint { angle = 0f, z = 4f }, new ShootPoint { angle = -30f, z = 4.5f }, new ShootPoint { angle = 30f, z = 4.5f } };
        c._playerPlusScore = PlusScore("PlusScore_Player", t);
        c._competitorPlusScore = PlusScore("PlusScore_Competitor", t);
        c._bonusActiveTip = Make("BonusActiveTip", t);
        c._bonusActiveTip.SetActive(false);
        // The tip's clip event at 1 second calls Hide, and the tip starts inactive, so it only
        // shows when the controller activates it.
        c._bonusGetTip = Make("BonusGetTip", t, typeof(Animator), typeof(AnimateComplete));
        c._bonusGetTip.GetComponent<Animator>().AddClipEvent(1f, "Hide");
        c._bonusGetTip.SetActive(false);
        c._waitingPanel = Panel("Panel_Waiting", t);
        c._scorePanel = Panel(resultName, t);
        return c._scorePanel;
    }

    /// <summary>
    /// A player's name, score and energy bar. The bar's two sprites, two backgrounds and two text
    /// colours pair up by index. hoopBonus has five slots, the same count as the hoop's bonus
    /// sprites.
    /// </summary>
    static GamePlayer Side(string name, Transform main)
    {
        var bar = Make<EnergyBar>(name + "Energy", main);
        bar._barSprites = Sprites("energy", 2);
        bar._bgSprites = Sprites("energy_bg", 2);
        bar._textColors = new[] { Color.white, Color.red };
        return new GamePlayer { nameText = Label(name + "Name", main, name), scoreText = Label(name + "Score", main), energyBar = bar, hoopBonus = new int[5] };
    }

    /// <summary>
    /// This is built the same way as the single controller's plus-score text. Its clip event at 1
    /// second calls AnimationComplete.
    /// </summary>
    static PlusScoreText PlusScore(string name, Transform parent)
    {
        var plus = Make(name, parent, typeof(Animator), typeof(PlusScoreText)).GetComponent<PlusScoreText>();
        plus.GetComponent<Animator>().AddClipEvent(1f, "AnimationComplete");
        plus._scoreText = Label("Text_Score", plus.transform);
        plus._descText = Label("Text_Desc", plus.transform);
        // _colors and _descColors share one array instance, so changing an entry through either
        // field changes both.
        plus._colors = plus._descColors = new[] { new Color(1f, 0.9f, 0f), Color.white, new Color(0f, 1f, 1f) };
        plus.gameObject.SetActive(false);
        return plus;
    }
}
