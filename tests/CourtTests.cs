// The court and the single-player modes, played as the player does: menu buttons, swipes, waits.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Opens a mode from the menu and shoots in it.</summary>
static class Side
{
    /// <summary>
    /// Casts the current controller, so it throws InvalidCastException whenever the active one is
    /// not a SingleModelController.
    /// </summary>
    public static SingleModelController Game { get { return (SingleModelController)GameController.share; } }

    /// <summary>Main menu, the single-player page, the mode's button; through loading and the countdown.</summary>
    public static void Open(string mode, int seed = 1)
    {
        Reach.MainMenu();
        // Seeding before the clicks makes the round's random draws repeat, so a fixed seed such as
        // 3 in the bonus test gives the same round on every run.
        Random.InitState(seed);
        Host.Click("Canvas/Panel_Main/Button_Single");
        Host.Click("Canvas/Panel_Single/Button_" + mode);
        // 6.5 s covers the loading screen and the countdown before the first ball can be shot.
        Host.Wait(6.5f);
    }

    /// <summary>Swipes up from (540, 300) by UP of the screen height to x X, and waits for the next ball.</summary>
    public static void Shoot(float up = 0.2f, float x = 540f, float wait = 2.7f)
    {
        // The end point lies straight above at x 540 and further right for larger x; on a screen
        // 1920 pixels high, up 0.2 ends the swipe at y 684.
        Host.Swipe(540f, 300f, x, 300f + up * Screen.height);
        Host.Wait(wait);
    }

    /// <summary>
    /// Paths are resolved under the controller's own object, whose name is used as the first part
    /// of the path.
    /// </summary>
    public static string Text(string path) { return Reach.TextAt(Game.name + "/" + path); }

    public static bool Shows(string path) { return GameObject.Find(Game.name + "/" + path) != null; }

    /// <summary>
    /// Fails the test at once when Host.Click returns false, so a missing button shows up where it
    /// happens.
    /// </summary>
    public static void Click(string path) { Assert.True(Host.Click(Game.name + "/" + path)); }
}

public class CourtTests
{
    [Fact]
    public void LoadingScreenCountsOneStepAFrameThenOpensTheCourt()
    {
        // The mode and its type are set before Loading so that S3 opens with the time attack
        // controller.
        Reach.MainMenu();
        GameManager.share.playMode = ControllerMode.Single;
        GameManager.share.singleModeType = SingleType.TIME_ATTACK;
        GameSceneManager.share.Loading("S3");
        Host.Wait(0.05f);
        var text = Reach.Find("Canvas/Text_Progress").GetComponent<Text>();
        var shown = new List<int>();
        // Records the shown percentage once per frame; the cap of 300 ends the loop if the scene
        // never changes.
        while (Engine.ActiveScene == "LoadingScene" && shown.Count < 300)
        {
            // TrimEnd drops the percent sign; int.Parse throws if anything other than a number is
            // left, failing the test.
            shown.Add(int.Parse(text.text.TrimEnd('%')));
            Engine.Step(Host.Frame);
        }
        // Reads the text once more after the switch, so the last value shown is counted too.
        shown.Add(int.Parse(text.text.TrimEnd('%')));
        Assert.InRange(shown[0], 0, 5);
        Assert.Equal(100, shown[shown.Count - 1]);
        // Each frame may add at most one percent and may not go back, e.g. 41 then 42, or 42
        // again.
        for (int i = 1; i < shown.Count; i++) Assert.InRange(shown[i] - shown[i - 1], 0, 1);
        Assert.Equal("S3", Engine.ActiveScene);
        Host.Wait(1f);
        Assert.IsType<TimeAttackController>(GameController.share);
    }

    [Fact]
    public void NewPlayerPlaysTheGuideThenGoesToTheMenu()
    {
        // With returningPlayer false the guide is not marked as played, so Play leads to loading
        // and then the guide court S2.
        Reach.StartScreen(returningPlayer: false);
        Host.Click("Canvas/Button_Play");
        Host.Wait(0.5f);
        Assert.Equal("LoadingScene", Engine.ActiveScene);
        Host.Wait(7f);
        Assert.Equal("S2", Engine.ActiveScene);
        Assert.Equal("NewGuideController(Clone)", Side.Game.name);
        // Three straight shots at 3 points each give the score of 9 checked next.
        for (int i = 0; i < 3; i++) Side.Shoot();
        Assert.Equal("9", Side.Text("Panel_Game/Text_Score"));
        Side.Click("Panel_Extra/Button_No");
        // GetInt's default of 1 would hide a missing key, so reading 0 shows the guide wrote that
        // it was played.
        Assert.Equal(0, PlayerPrefs.GetInt("New_Guide", 1));
        Assert.Equal("9", Side.Text("Panel_GameOver/Result/_scoreText"));
        Side.Click("Panel_GameOver/Result/Panel_ResultMenu/Button_Home");
        Host.Wait(0.2f);
        Assert.Equal("MenuScene", Engine.ActiveScene);
        // Back on the start screen, Play now goes straight to the menu because the guide is done.
        GameSceneManager.share.GotoStartScene();
        Host.Wait(0.5f);
        Host.Click("Canvas/Button_Play");
        Host.Wait(0.2f);
        Assert.Equal("MenuScene", Engine.ActiveScene);
    }

    [Fact]
    public void ModeButtonsShowRecordsAndLoadTheirCourts()
    {
        string[] modes = { "Challenge", "Arcade", "TimeAttack", "NotMiss", "FreeThrow", "ThreePoint" };
        // Controllers follow the order of the modes: Challenge shares the time attack controller
        // and Arcade the not-miss one.
        var controllers = new[] { typeof(TimeAttackController), typeof(NotMissController), typeof(TimeAttackController),
            typeof(NotMissController), typeof(FreeThrowController), typeof(ThreePointController) };
        Reach.StartScreen();
        PlayerPrefs.SetInt("SR_Arcade", 42);
        for (int i = 0; i < modes.Length; i++)
        {
            GameSceneManager.share.GotoMainMenuScene(MenuType.Main);
            Host.Wait(0.2f);
            Host.Click("Canvas/Panel_Main/Button_Single");
            // Only Arcade was given a record, 42; every other mode shows 0.
            Assert.Equal(i == 1 ? "42" : "0", Reach.TextAt("Canvas/Panel_Single/Text_Record_" + modes[i]));
            Host.Click("Canvas/Panel_Single/Button_" + modes[i]);
            Host.Wait(2.5f);
            // The first four modes load S1 to S4 in turn, and FreeThrow and ThreePoint both load
            // S5.
            Assert.Equal("S" + System.Math.Min(i + 1, 5), Engine.ActiveScene);
            Assert.IsType(controllers[i], GameController.share);
            // A mode's index is also its SingleType value, e.g. 3 for NotMiss.
            Assert.Equal((SingleType)i, Side.Game._singleType);
        }
    }

    [Fact]
    public void ShotsScoreByHowTheyGoIn()
    {
        Side.Open("FreeThrow");
        var goals = new List<GoalType>();
        int fails = 0;
        System.Action<GoalType, ShootBase> onGoal = (t, s) => goals.Add(t);
        System.Action<ShootBase> onFail = s => fails++;
        // The events are static, so the handlers are removed in finally to keep them from counting
        // goals in later tests.
        ShootBase.EventOnGoal += onGoal;
        ShootBase.EventOnFail += onFail;
        try
        {
            var shooter = Side.Game._player.shootor;
            var camera = Camera.main.transform;
            Vector3 cameraStart = camera.position, ballStart = shooter._currentBall.transform.position;

            Side.Shoot(0.05f, 540f, 0.5f);           // under a tenth: the ball goes back, no shot
            Assert.Equal(0, Side.Game._player.Shots);
            // After the short swipe, the ball must be back where it started, within 0.01.
            Assert.True((shooter._currentBall.transform.position - ballStart).magnitude < 0.01f);

            Host.Swipe(540f, 300f, 540f, 300f + 0.2f * Screen.height);
            while (goals.Count == 0) Engine.Step(Host.Frame);
            Assert.True((camera.position - cameraStart).magnitude > 1f, "the camera follows the shot");
            Assert.Equal(new[] { GoalType.CLEAR }, goals);
            Assert.Equal("+3 pts!", Side.Text("PlusScore/Text_Score"));
            Assert.Equal("PERFECT SHOT!", Side.Text("PlusScore/Text_Desc"));
            while (!shooter._currentBall.gameObject.activeSelf) Engine.Step(Host.Frame);
            Assert.True(shooter._currentBall.transform.position.y < ballStart.y - 0.4f, "the next ball comes from below");
            Host.Wait(0.6f);
            Assert.Equal(cameraStart, camera.position);
            Assert.True((shooter._currentBall.transform.position - ballStart).magnitude < 0.01f);

            Side.Shoot(0.4f);                          // long: off the board
            Side.Shoot(0.2f, 600f);                    // a little wide: off the rim
            Side.Shoot(0.2f, 900f);                    // wide: to the floor
            // The long shot scores as HOOP and the slightly wide one as NORMAL; the wide one
            // misses and is the single fail.
            Assert.Equal(new[] { GoalType.CLEAR, GoalType.HOOP, GoalType.NORMAL }, goals);
            Assert.Equal(1, fails);
            Assert.Equal(3, Side.Game._player.Goals);
            Assert.Equal(1, Side.Game._player.ClearGoals);
            Assert.Equal(1, Side.Game._player.HoopGoals);
            // Three goals in a row make the best run 3; the clean-goal run reads 0 at the end,
            // after the two goals that were not clean.
            Assert.Equal(3, Side.Game._player.MaxCombs);
            Assert.Equal(0, Side.Game._player.ClearCombs);
        }
        finally
        {
            ShootBase.EventOnGoal -= onGoal;
            ShootBase.EventOnFail -= onFail;
        }
    }

    [Fact]
    public void EnergyFillsToFireBallThatDoublesPointsUntilItDrains()
    {
        Side.Open("FreeThrow");
        var player = Side.Game._player;
        Side.Shoot(0.2f, 540f, 1.5f);
        // One goal fills the energy to between 30 and 40.
        Assert.InRange(player.Energy, 30f, 40f);
        Host.Wait(1.2f);
        while (!player.EnergyBonus && player.Shots < 8) Side.Shoot();
        Assert.True(player.EnergyBonus);
        Assert.Equal("X2", Side.Text("Panel_Game/EnergyBar/_text"));
        Assert.True(player.shootor._currentBall.fire.activeSelf, "the fire ball");
        int before = player.Score;
        Side.Shoot();
        // While the fire ball is on, a 3-point clean shot counts double, 6.
        Assert.Equal(before + 6, player.Score);
        // Ten seconds drain the energy to 0 and set the multiplier back to X1.
        Host.Wait(10f);
        Assert.Equal(0f, player.Energy);
        Assert.Equal("X1", Side.Text("Panel_Game/EnergyBar/_text"));
    }

    [Fact]
    public void BoardGoalUnderTheHoopBonusPaysTheBonus()
    {
        Side.Open("FreeThrow", seed: 3);
        var hoop = HoopCore.share;
        float waited = 0f;
        // Polls every 0.1 s, for up to 7 s, until a bonus shows over the hoop.
        while (!hoop.IsBonusShow && waited < 7f) { Host.Wait(0.1f); waited += 0.1f; }
        Assert.True(hoop.IsBonusShow);
        Assert.True(Side.Shows("BonusActiveTip"));
        HoopBonusType type = hoop.BonusType;
        int value = hoop.BonusValue, balls = int.Parse(Side.Text("Panel_Game/Panel_Ball/Text_Ball"));
        // A long shot, the board shot of the scoring test, collects the bonus.
        Side.Shoot(0.4f, 540f, 1.6f);
        Assert.False(hoop.IsBonusShow);
        Assert.True(Side.Shows("BonusGetTip"));
        if (type == HoopBonusType.SCORE)
        {
            // The board goal gives 2 points plus the bonus value; hoopBonus counts it at index
            // value / 2 - 1, so a value of 4 lands at index 1.
            Assert.Equal(2 + value, Side.Game._player.Score);
            Assert.Equal(1, Side.Game._player.hoopBonus[value / 2 - 1]);
        }
        else
        {
            Assert.Equal(HoopBonusType.BALL, type);
            // The shot uses one ball and the bonus adds value balls: with 10 balls and a value of
            // 2, 11 remain.
            Assert.Equal(balls - 1 + value, int.Parse(Side.Text("Panel_Game/Panel_Ball/Text_Ball")));
        }
    }

    [Fact]
    public void TimeAttackEndsInTheOfferThenTheResult()
    {
        Side.Open("TimeAttack");
        // A record of 2 is below the 6 points of two clean goals, so this round beats it and the
        // high score tag is expected.
        PlayerPrefs.SetInt("SR_Attack", 2);
        Side.Shoot();
        Side.Shoot();
        int score = Side.Game._player.Score;
        Host.Wait(55f);                                  // the clock runs out, then the offer
        Assert.Equal("Extra Time", Side.Text("Panel_Extra/_titleText"));
        Assert.True(Side.Shows("Panel_Extra/_videoImage"));
        Side.Click("Panel_Extra/Button_Use");           // a video buys the seconds
        Assert.False(Side.Shows("Panel_Extra"));
        Host.Wait(4.5f);
        // After the video, once 4.5 s have passed, the clock shows 14 seconds.
        Assert.Equal("14", Side.Text("Panel_Game/Panel_Time/Text_Time"));

        Host.Wait(15.5f);
        Assert.True(Side.Shows("Panel_Extra/_costBg"));           // one video revive a round: now the cash price
        Side.Click("Panel_Extra/Button_Use");           // no cash: the shop opens, the offer stays
        Assert.True(GameObject.Find("Canvas/Shop") != null);
        Assert.True(Side.Shows("Panel_Extra"));
        for (int i = 0; i < 330 && !Side.Shows("Panel_GameOver"); i++) Engine.Step(Host.Frame); // the offer's countdown ends the game
        Assert.False(Side.Shows("Panel_Extra"));
        int coins = GlobalData.share.GetUserMoney(MoneyType.Coin);
        Assert.Equal(score.ToString(), Side.Text("Panel_GameOver/Text_Info0"));
        Assert.Equal(score, PlayerPrefs.GetInt("SR_Attack"));
        // The coins equal the round's reward, so they started at 0 and were paid once.
        Assert.Equal(Side.Game.GetReward(), coins);
        Assert.Equal(coins.ToString("N0"), Side.Text("Panel_GameOver/_rewardText"));
        Assert.True(Side.Shows("Panel_GameOver/Result/Panel_ResultMenu/Button_Restart"));
        Assert.False(Side.Shows("Panel_GameOver/_highScoreTag"));
        // The high score tag appears only after a short delay, here less than 0.5 s.
        Host.Wait(0.5f);
        Assert.True(Side.Shows("Panel_GameOver/_highScoreTag"));
    }

    [Fact]
    public void OfferBoughtWithCashAndRecordKeptWhenNotBeaten()
    {
        Side.Open("Challenge");
        // With no ad fill, the offer cannot use a video and charges cash instead.
        GameSDKManager.AdFill = false;
        GlobalData.share.AddUserMoney(MoneyType.Cash, 7);
        PlayerPrefs.SetInt("SR_Challenge", 50);
        Host.Wait(62f);
        Side.Click("Panel_Extra/Button_Use");
        // 7 cash minus the price leaves 2, so the extra time costs 5.
        Assert.Equal(2, GlobalData.share.GetUserMoney(MoneyType.Cash));
        Host.Wait(3.5f);
        // The bought time shows 15 after 3.5 s.
        Assert.Equal("15", Side.Text("Panel_Game/Panel_Time/Text_Time"));
        Host.Wait(16f);
        Side.Click("Panel_Extra/Button_No");
        // No shots were made, so the score is 0 and the record of 50 stays.
        Assert.Equal("0", Side.Text("Panel_GameOver/Text_Info0"));
        Assert.Equal(50, PlayerPrefs.GetInt("SR_Challenge"));
        Host.Wait(1f);
        Assert.False(Side.Shows("Panel_GameOver/_highScoreTag"));
    }

    [Fact]
    public void ThreePointGivesTwentyFiveBallsFromFivePoints()
    {
        Side.Open("ThreePoint");
        var game = (ThreePointController)Side.Game;
        // 200 s leaves enough time that only the balls can end this round; StartGame starts the
        // round over with that time.
        game._gameTime = 200;
        game.StartGame();
        Host.Wait(4.5f);
        Assert.Equal("25 / 25", game.ballText.text);
        var angles = new HashSet<float>();
        for (int i = 0; i < 24; i++)
        {
            // Each angle is rounded to whole degrees; over the round, the shooter's turn takes
            // five different values.
            angles.Add(System.MathF.Round(game._player.shootor.transform.localEulerAngles.y));
            Side.Shoot(0.2f, 900f, 3f);
        }
        Assert.Equal("1 / 25", game.ballText.text);
        // The last ball is shown in red.
        Assert.Equal(Color.red, game.ballText.color);
        Assert.Equal(5, angles.Count);
        Assert.False(Side.Shows("Panel_GameOver"));
        Side.Shoot(0.2f, 540f, 3.5f);
        Assert.Equal("1", Side.Text("Panel_GameOver/Result/_goalsText"));
        Assert.Equal(Side.Game.GetReward(), GlobalData.share.GetUserMoney(MoneyType.Coin));   // paid once
        Side.Click("Panel_GameOver/Result/Panel_ResultMenu/Button_Restart");
        Assert.Equal("25 / 25", game.ballText.text);
        // Restart gives 25 balls again and takes the red away.
        Assert.NotEqual(Color.red, game.ballText.color);
    }

    [Fact]
    public void NotMissGoesOnUntilTheFirstMissThenOffersABall()
    {
        Side.Open("NotMiss");
        Side.Shoot();
        Side.Shoot();
        Assert.False(Side.Shows("Panel_Extra"));
        // The first miss ends the run and brings up the Extra Ball offer.
        Side.Shoot(0.2f, 900f, 3.5f);
        Assert.Equal("Extra Ball", Side.Text("Panel_Extra/_titleText"));
        Side.Click("Panel_Extra/Button_Use");
        Host.Wait(4f);
        Side.Shoot();
        // Two goals before the miss and one after the extra ball make 3.
        Assert.Equal(3, Side.Game._player.Goals);
        Assert.False(Side.Shows("Panel_Extra"));
    }

    [Fact]
    public void FreeThrowEndsAfterTheLastBallAndExtraBallsContinue()
    {
        Side.Open("FreeThrow");
        // Nine wide misses out of ten balls leave one.
        for (int i = 0; i < 9; i++) Side.Shoot(0.2f, 900f, 3f);
        Assert.Equal("1", Side.Text("Panel_Game/Panel_Ball/Text_Ball"));
        Assert.False(Side.Shows("Panel_Extra"));
        Side.Shoot(0.2f, 900f, 3.5f);
        Assert.Equal("Extra Ball", Side.Text("Panel_Extra/_titleText"));
        Side.Click("Panel_Extra/Button_Use");
        Host.Wait(4f);
        // Taking the offer gives three more balls.
        Assert.Equal("3", Side.Text("Panel_Game/Panel_Ball/Text_Ball"));
        Side.Shoot();
        Assert.Equal("2", Side.Text("Panel_Game/Panel_Ball/Text_Ball"));
        // Only the shot after the offer went in.
        Assert.Equal(1, Side.Game._player.Goals);
    }

    [Fact]
    public void PauseShowsStatsAndStopsTimeUntilContinueOrHome()
    {
        Side.Open("TimeAttack");
        Side.Shoot();
        Side.Click("Panel_Game/Button_Pause");
        // Pausing stops time by setting timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("3", Side.Text("Panel_Pause/Text_Info0"));
        // Info0 holds the score, 3, and Info2 a 1 from the single shot, which scored.
        Assert.Equal("1", Side.Text("Panel_Pause/Text_Info2"));
        string left = Side.Text("Panel_Game/Panel_Time/Text_Time");
        Host.Wait(3f);
        // While paused, the time left stays the same over 3 s of waiting.
        Assert.Equal(left, Side.Text("Panel_Game/Panel_Time/Text_Time"));
        Side.Click("Panel_Pause/Button_Continue");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Side.Shows("Panel_Pause"));
        Host.Wait(2f);
        Assert.NotEqual(left, Side.Text("Panel_Game/Panel_Time/Text_Time"));
        Side.Click("Panel_Game/Button_Pause");
        Side.Click("Panel_Pause/Button_Replay");                   // the round starts again
        Host.Wait(3.5f);
        // Replay starts the round over, with a score of 0 and 60 seconds.
        Assert.Equal("0", Side.Text("Panel_Game/Text_Score"));
        Assert.Equal("60", Side.Text("Panel_Game/Panel_Time/Text_Time"));
        Side.Click("Panel_Game/Button_Pause");
        Side.Click("Panel_Pause/Button_Home");
        Host.Wait(0.2f);
        // Going home sets timeScale back to 1.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("MenuScene", Engine.ActiveScene);
    }
}
