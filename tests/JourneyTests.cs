// The journey map, stage play, the missions list and energy.
using DateTime = System.DateTime;
using Convert = System.Convert;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each fact drives the menu and game scenes through Host and Reach using object paths, PlayerPrefs
/// keys and fixed random seeds, then checks sprites, texts, prefs and money. The static helpers
/// below build the paths and move simulated time forward between steps.
/// </summary>
public class JourneyTests
{
    /// <summary>
    /// A stage's detail panel is a clone made under the map, so Detail only resolves while one is
    /// open.
    /// </summary>
    const string Map = "Canvas/Panel_Main/JourneyPanel";
    const string Detail = Map + "/LevelDetailPanel(Clone)";
    /// <summary>
    /// Row has no #N suffix, so it names the first task row under Rows.
    /// </summary>
    const string Rows = "Canvas/Panel_Missions/Scroll/Content";
    const string Row = Rows + "/TaskItem(Clone)";

    /// <summary>The main menu with the journey at stage `current` (0: nothing stored).</summary>
    static void Menu(int current = 0)
    {
        // Progress is written before Play is clicked, because the checks expect the map shown
        // after the click to reflect it. With current 0 the stored key is left as it was.
        Reach.StartScreen();
        if (current > 0) PlayerPrefs.SetInt("Journey_level", current);
        Host.Click("Canvas/Button_Play");
        // The short wait lets the main menu come up before any path is looked up.
        Host.Wait(0.2f);
    }

    /// <summary>Path of stage n's button: pages of 29, odd pages from the first prefab.</summary>
    static string Stage(int n)
    {
        // Stage numbers start at 1 and each page holds 29 buttons. n 5 gives page 1 and Level5. n
        // 30 gives page 2 and Level1. n 59 gives page 3 and Level1.
        int page = (n - 1) / 29 + 1;
        // The page object alternates by parity, so page 3 reuses LevelPage1 and page 2 uses
        // LevelPage2.
        return Map + "/Scroll/Content/LevelPage" + (page % 2 == 1 ? 1 : 2) + "(Clone)/Level" + ((n - 1) % 29 + 1);
    }

    static Button StageButton(int n) { return Reach.Find(Stage(n)).GetComponent<Button>(); }

    static void Missions(params int[] claimed)
    {
        Menu();
        // Each listed id is stored as claimed before the list opens, so the list passes over those
        // missions.
        foreach (int id in claimed) PlayerPrefs.SetString("Mission_GetBonus_" + id, "True");
        Host.Click("Canvas/Panel_Main/Button_Missions");
    }

    /// <summary>
    /// The game scene's controller is a clone at the scene root, so in-game paths start here and
    /// not at Canvas.
    /// </summary>
    const string Ctl = "SingleController(Clone)";

    /// <summary>Opens stage n on the map, plays it and waits for the court's briefing.</summary>
    static void StartStage(int n)
    {
        // The map must be on screen. The stage button opens the cloned detail panel, Play starts
        // the load, and 3 s covers the scene change up to the briefing.
        Host.Click(Stage(n));
        Host.Click(Detail + "/Button_Play");
        Host.Wait(3f);
    }

    /// <summary>Shots at 3 s apart: straight ones drop in, ones swiped at the screen's edge miss.</summary>
    static void Shoot(int count, bool straight = true)
    {
        // A swipe from y 400 to 784 at x 540 is expected to score, and the same swipe at x 100 to
        // miss. The 3 s after each shot let it finish before the next one.
        float x = straight ? 540f : 100f;
        for (int i = 0; i < count; i++) { Host.Swipe(x, 400f, x, 784f); Host.Wait(3f); }
    }

    /// <summary>Plays stage n from the map up to the end of the countdown.</summary>
    static void PlayStage(int n = 1)
    {
        StartStage(n);
        // The mission display waits for its own Play press. The 3.5 s after it cover the
        // countdown, so Shoot can follow at once.
        Host.Click(Ctl + "/Panel_MissionDisplay/Button_Play");
        Host.Wait(3.5f);
    }

    /// <summary>
    /// Read through GlobalData each time, so it reflects payments made earlier in the same fact.
    /// </summary>
    static int Coins { get { return GlobalData.share.GetUserMoney(MoneyType.Coin); } }

    /// <summary>Moves the stored energy cooldown end earlier, as if that much time passed.</summary>
    static void Pass(int seconds)
    {
        // This only works while a cooldown is stored, because an empty value makes
        // Convert.ToDateTime throw FormatException. The value is parsed and written back with
        // DateTime.ToString, both in the current culture.
        var end = Convert.ToDateTime(PlayerPrefs.GetString("Energy_CDEnd"));
        PlayerPrefs.SetString("Energy_CDEnd", end.AddSeconds(-seconds).ToString());
        // The wait gives the energy logic a frame to see the earlier end before the caller checks
        // the count.
        Host.Wait(0.1f);
    }

    [Fact]
    public void MapShowsStagesByProgressAndOpensDetail()
    {
        Menu(5);
        // At progress 5, stage 4 shows as passed and 5 as open. Stage 30 is locked, not
        // interactable, and has no number text.
        Assert.Equal("_passSprite", StageButton(4).image.sprite.name);
        Assert.Equal("_openSprite", StageButton(5).image.sprite.name);
        Assert.Equal("_lockSprite", StageButton(30).image.sprite.name);
        Assert.False(StageButton(30).interactable);
        Assert.True(GameObject.Find(Stage(30) + "/Text") == null);
        // Stage(31) resolves to LevelPage2(Clone)/Level2. With 30 stages, the second page holds
        // only Level1, so that path is absent.
        Assert.True(GameObject.Find(Stage(31)) == null);
        // The marker bobs above stage 5 (page 0: +90, +100) and the view scrolled to it.
        float target = StageButton(5).transform.localPosition.y + 190f;
        float y = Reach.Find(Map + "/Scroll/Content/CurrentTag").transform.localPosition.y;
        // The marker moves between the target and 10 above it, so a range is checked and not one
        // value.
        Assert.InRange(y, target, target + 10f);
        // The expected scroll value comes from the marker height over two pages of 1920. It is
        // clamped to 0..1 like verticalNormalizedPosition and compared to 3 decimals.
        float expected = Mathf.Clamp01((target - 90f - 800f) / (2 * 1920f - 1600f));
        Assert.Equal(expected, Reach.Find(Map + "/Scroll").GetComponent<ScrollRect>().verticalNormalizedPosition, 3);

        // Stage 6 is locked at progress 5, so the click opens no detail panel.
        Host.Click(Stage(6));
        Assert.True(GameObject.Find(Detail) == null);
        Host.Click(Stage(5));
        Assert.Equal("Stage 5", Reach.TextAt(Detail + "/stageText"));
        Assert.Contains("in arcade mode", Reach.TextAt(Detail + "/introText"));
        Assert.Equal("title0", Reach.Find(Detail + "/titleImage").GetComponent<Image>().sprite.name);
        Host.Click(Detail + "/Button_Close");
        // The true flag includes inactive children, so this shows the panel was removed and not
        // just hidden.
        Assert.Empty(Reach.Find(Map).GetComponentsInChildren<LevelDetailPanel>(true));

        // All 30 stages cleared (progress one past the last): the marker stands on stage 30 (page 1).
        PlayerPrefs.SetInt("Journey_level", 31);
        // After this reload at progress 31, the marker is expected over stage 30. That button is
        // on the second page, so the target adds one page of 1920 to its own y.
        GameSceneManager.share.GotoLevelScene(30, -1);
        Host.Wait(0.2f);
        target = StageButton(30).transform.localPosition.y + 190f + 1920f;
        Assert.InRange(Reach.Find(Map + "/Scroll/Content/CurrentTag").transform.localPosition.y, target, target + 10f);
    }

    [Fact]
    public void PlaySpendsOneEnergyAndLoadsTheStage()
    {
        Menu();
        Host.Click(Stage(1));
        Host.Click(Detail + "/Button_Play");
        // Play is clicked twice, but only one unit may leave the full 10.
        Host.Click(Detail + "/Button_Play");
        Host.Wait(1.2f);
        Assert.Equal(9, PlayerPrefs.GetInt("Energy_Count"));
        // The load is checked through the queued scene name and the target type, without waiting
        // for the game scene.
        Assert.Equal("S2", GameSceneManager.share.NextScene);
        Assert.Equal(SingleTargetType.Level, GameManager.share.singleTargetType);
    }

    [Fact]
    public void PlayWithNoEnergyOpensEnergyShop()
    {
        Menu();
        // Drops the full 10 to 0.
        EnergyAssistant.share.AddEnergy(-10);
        Host.Click(Stage(1));
        Host.Click(Detail + "/Button_Play");
        Host.Wait(1.2f);
        Assert.True(Reach.Find("Canvas/Shop/Panel_Energy").activeInHierarchy);
        Assert.Equal(0, EnergyAssistant.share.EnergyCount);
        // With no energy, the energy shop opens over the menu and the scene does not change.
        Assert.Equal("MenuScene", Engine.ActiveScene);
    }

    [Fact]
    public void EnergyRefillsOneUnitPerCooldown()
    {
        Menu();
        // Spending 3 of 10 leaves 7 and starts a cooldown.
        EnergyAssistant.share.AddEnergy(-3);
        Host.Wait(0.1f);
        Assert.Equal(7, EnergyAssistant.share.EnergyCount);
        // Either value is accepted because a second may tick between the spend and the read. 18:00
        // for three missing units fits 360 s per unit.
        Assert.Matches("^(17:59|18:00)$", Reach.TextAt("Canvas/MoneyBar/Text_EnergyCD"));
        // At 360 s a unit, 400 s gives one unit with 40 s over. Adding 360 makes 760 s, two units.
        // Adding 400 more makes 1160 s, all three.
        Pass(400);
        Assert.Equal(8, EnergyAssistant.share.EnergyCount);
        Assert.Equal("8/10", Reach.TextAt("Canvas/MoneyBar/Text_Energy"));
        Pass(360);
        Assert.Equal(9, EnergyAssistant.share.EnergyCount);
        Pass(400);
        Assert.Equal(10, EnergyAssistant.share.EnergyCount);
        // At full energy the stored end is cleared to an empty string and the cooldown text is
        // removed. A further Pass would now throw.
        Assert.Equal("", PlayerPrefs.GetString("Energy_CDEnd"));
        Assert.True(GameObject.Find("Canvas/MoneyBar/Text_EnergyCD") == null);
    }

    [Fact]
    public void MissionsListSkipsAClaimedPage()
    {
        Missions(1, 2, 3, 4, 5, 6);
        // With missions 1 to 6 claimed, the list shows two rows, starting at mission 7.
        Assert.Equal(2, Reach.Find(Rows).transform.childCount);
        Assert.Equal("Mission 7", Reach.TextAt(Row + "/Text_Title"));
        // The description keeps its rich-text color tag, so the full string is compared.
        Assert.Equal("Failed shoot not more than <color=#c3ff55>3</color> times in time attack mode", Reach.TextAt(Row + "/Text_Desc"));
        Assert.Equal("500", Reach.TextAt(Row + "/Text_Bonus"));
        Assert.Equal("bonus_coin", Reach.Find(Row + "/Image_Bonus").GetComponent<Image>().sprite.name);
        // Panel_Todo marks a mission not yet reached. Panel_Done replaces it once the mission is
        // reached, as the later facts check.
        Assert.True(Reach.Find(Row + "/Panel_Todo").activeSelf);
    }

    [Fact]
    public void GetPaysTheRewardOnceAndTheRowGoes()
    {
        Menu();
        // Mission 1 is marked reached but unclaimed, while 2 to 6 are claimed, so the first row
        // offers Get.
        PlayerPrefs.SetString("Mission_1", "True");
        for (int id = 2; id <= 6; id++) PlayerPrefs.SetString("Mission_GetBonus_" + id, "True");
        Host.Click("Canvas/Panel_Main/Button_Missions");
        Assert.True(Reach.Find(Row + "/Panel_Done").activeSelf);
        Host.Click(Row + "/Panel_Done/Button_Get");
        // Get pays 200 coins and stores the claim. With 1 to 6 all claimed, the first row then
        // shows mission 7.
        Assert.Equal(200, Coins);
        Assert.Equal("True", PlayerPrefs.GetString("Mission_GetBonus_1"));
        Assert.Equal("Mission 7", Reach.TextAt(Row + "/Text_Title"));
    }

    [Fact]
    public void SkipAsksThenPaysOrOpensTheCoinShop()
    {
        Missions();
        // The first skip is cancelled, which removes the dialog and charges nothing.
        Host.Click(Row + "/Panel_Todo/Button_Skip");
        Host.Click("Canvas/Panel_Missions/ConfirmDialog(Clone)/Button_Cancel");
        Assert.True(GameObject.Find("Canvas/Panel_Missions/ConfirmDialog(Clone)") == null);
        Host.Click(Row + "/Panel_Todo/Button_Skip");
        // The price of 100 sits inside a color tag, so it is searched for between > and <.
        Assert.Contains(">100<", Reach.TextAt("Canvas/Panel_Missions/ConfirmDialog(Clone)/Text_Content"));
        // Without 100 coins, confirming opens the coin shop, leaves mission 1 unclaimed and keeps
        // the dialog open for a second confirm.
        Host.Click("Canvas/Panel_Missions/ConfirmDialog(Clone)/Button_Confirm");
        Assert.True(Reach.Find("Canvas/Shop/Panel_Gold").activeInHierarchy);
        // The default "false" tells an unset key apart from a stored "True".
        Assert.Equal("false", PlayerPrefs.GetString("Mission_GetBonus_1", "false"));

        // 150 coins cover the 100 price, so the second confirm on the same dialog pays, leaving
        // 50, and closes it.
        GlobalData.share.AddUserMoney(MoneyType.Coin, 150);
        Host.Click("Canvas/Panel_Missions/ConfirmDialog(Clone)/Button_Confirm");
        Assert.Equal(50, Coins);
        Assert.Equal("True", PlayerPrefs.GetString("Mission_GetBonus_1"));
        Assert.Equal("Mission 2", Reach.TextAt(Row + "/Text_Title"));
        Assert.True(GameObject.Find("Canvas/Panel_Missions/ConfirmDialog(Clone)") == null);
    }

    [Fact]
    public void GoPlaysTheMissionInTaskMode()
    {
        Missions();
        Host.Click(Row + "/Panel_Todo/Button_Go");
        // Go sets mission 1 as the current task and queues the same scene as a stage start does.
        Assert.Equal(1, GameManager.share.currentTask.id);
        Assert.Equal("S2", GameSceneManager.share.NextScene);
    }

    [Fact]
    public void StageClearPaysAdvancesAndReturnsToTheNextStage()
    {
        // The fixed seed makes the shots' results repeatable. The goal counts asserted below rely
        // on it.
        Random.InitState(1);
        Menu(10);
        GameSceneManager.share.GotoMainMenuScene(MenuType.Missions);   // a page picked on an earlier visit
        Host.Wait(0.2f);
        // Backs out of the missions panel so the map's stage buttons can be clicked.
        Host.Click("Canvas/Panel_Missions/Button_Back");
        StartStage(10);
        Assert.Equal("S1", Engine.ActiveScene);
        Assert.Contains("Score goals at least", Reach.TextAt(Ctl + "/Panel_MissionDisplay/_descText"));
        Assert.Equal("5", Reach.TextAt(Ctl + "/Panel_MissionDisplay/_rewardText"));
        // Time is stopped while the mission display is up, and its Play press restarts it.
        Assert.Equal(0f, Time.timeScale);
        Host.Click(Ctl + "/Panel_MissionDisplay/Button_Play");
        Host.Wait(3.5f);
        Shoot(1);
        // The colored number is the goals so far, and the number after the slash is the stage's
        // target: 1 of 4.
        Assert.Equal("<color=#fadd07>1</color>/4", Reach.TextAt(Ctl + "/Panel_Game/LevelTarget/levelTargetText"));
        Shoot(3);
        // The fourth goal meets the target, so the succeed panel shows the stage's reward of 5,
        // paid as cash.
        Assert.Equal("+5", Reach.TextAt(Ctl + "/Panel_MissionSucceed/_rewardText"));
        Assert.Equal(5, GlobalData.share.GetUserMoney(MoneyType.Cash));   // the stage's bonus is cash
        // Clearing the current stage 10 moves progress to 11, and energy is expected back at 10.
        Assert.Equal(11, PlayerPrefs.GetInt("Journey_level"));
        Assert.Equal(10, EnergyAssistant.share.EnergyCount);
        Assert.True(Reach.Find(Ctl + "/Panel_MissionSucceed/RateDialog").activeSelf);
        Host.VideoIcon();
        // The video icon adds 5 × Adunion4Unity.gameReward cash on top of the first 5, while coins
        // stay 0.
        Assert.Equal(5 + 5 * Adunion4Unity.gameReward, GlobalData.share.GetUserMoney(MoneyType.Cash));
        Assert.Equal(0, Coins);

        Host.Click(Ctl + "/Panel_MissionSucceed/Button_Next");
        // Next returns to the menu, and after 2.5 s the detail panel of the new current stage 11
        // is open.
        Host.Wait(2.5f);
        Assert.Equal("Stage 11", Reach.TextAt(Detail + "/stageText"));
        Assert.Equal("_passSprite", StageButton(10).image.sprite.name);
    }

    [Fact]
    public void ReplayingAPassedStagePaysATenth()
    {
        Random.InitState(1);
        Menu(2);
        // Stage 1 is marked passed, and progress 2 makes playing it a replay.
        PlayerPrefs.SetString("Level_1", "True");
        PlayStage();
        Shoot(4);
        // The replay pays 10 coins. Progress stays 2, and energy is 9 after the one unit spent.
        Assert.Equal("+10", Reach.TextAt(Ctl + "/Panel_MissionSucceed/_rewardText"));
        Assert.Equal(10, Coins);
        Assert.Equal(2, PlayerPrefs.GetInt("Journey_level"));
        Assert.Equal(9, EnergyAssistant.share.EnergyCount);
        Host.Click(Ctl + "/Panel_MissionSucceed/Button_Menu");
        Assert.Equal("MenuScene", Engine.ActiveScene);
        // Menu leaves the game without opening any detail panel.
        Assert.True(GameObject.Find(Detail) == null);
    }

    [Fact]
    public void TimeOutFailsAndRetryReopensTheStage()
    {
        Menu();
        PlayStage();
        // 70 s outlasts the 60-second clock, so the round ends in failure.
        Host.Wait(70f);
        // The failed panel shows 100, and progress stays at stage 1.
        Assert.Equal("100", Reach.TextAt(Ctl + "/Panel_MissionFailed/_rewardText"));
        Assert.Equal(1, GlobalData.share.GetCurrentJourneyLevel());
        Host.Click(Ctl + "/Panel_MissionFailed/Button_Retry");
        // Retry opens the detail panel at the canvas root of the game scene, not under the map.
        Assert.Equal("Stage 1", Reach.TextAt("Canvas/LevelDetailPanel(Clone)/stageText"));
        Host.Click("Canvas/LevelDetailPanel(Clone)/Button_Play");
        Host.Wait(1.2f);
        // The retry spends another unit, so energy goes 10, 9, 8.
        Assert.Equal(8, EnergyAssistant.share.EnergyCount);
        Assert.Equal("60", Reach.TextAt(Ctl + "/Panel_Game/Panel_Time/Text_Time"));
        // On a retry the mission display is skipped and the clock shows its full 60.
        Assert.True(GameObject.Find(Ctl + "/Panel_MissionDisplay") == null);

        Host.Click(Ctl + "/Panel_Game/Button_Pause");
        Host.Click(Ctl + "/Panel_Pause/Button_Replay");
        // Closing the detail panel that Replay opened costs nothing. Only the second Replay
        // followed by Play spends a unit, leaving 7.
        Host.Click("Canvas/LevelDetailPanel(Clone)/Button_Close");
        Host.Click(Ctl + "/Panel_Pause/Button_Replay");
        Host.Click("Canvas/LevelDetailPanel(Clone)/Button_Play");
        // 4.5 s covers the load and countdown, and the clock still reads 60.
        Host.Wait(4.5f);
        Assert.Equal(7, EnergyAssistant.share.EnergyCount);
        Assert.Equal("60", Reach.TextAt(Ctl + "/Panel_Game/Panel_Time/Text_Time"));
        Host.Wait(70f);
        // After the second time-out, Home leads back to the menu's main panel.
        Host.Click(Ctl + "/Panel_MissionFailed/Button_Home");
        Host.Wait(0.2f);
        Assert.Equal("MenuScene", Engine.ActiveScene);
        Assert.True(Reach.Find("Canvas/Panel_Main").activeSelf);
    }

    [Fact]
    public void MissionReachedIsFinishedAndShowsSucceed()
    {
        Random.InitState(1);
        Missions();
        Host.Click(Row + "/Panel_Todo/Button_Go");
        // After 6.5 s the mission display must be gone without any Play press.
        Host.Wait(6.5f);
        Assert.True(GameObject.Find(Ctl + "/Panel_MissionDisplay") == null);
        // With seed 1, seven straight shots reach mission 1's goal.
        Shoot(7);
        Assert.True(Reach.Find(Ctl + "/Panel_MissionSucceed").activeSelf);
        // Reaching the goal stores Mission_1 as done but unclaimed, so the list later offers Get.
        Assert.Equal("True", PlayerPrefs.GetString("Mission_1"));
        Host.Click(Ctl + "/Panel_MissionSucceed/Button_Menu");
        Host.Wait(0.2f);
        Host.Click("Canvas/Panel_Main/Button_Missions");
        Assert.True(Reach.Find(Row + "/Panel_Done").activeSelf);
    }

    [Fact]
    public void FailedShotsFailTheMissionAtTheLimitOrFinishItUnderAndSkipPays()
    {
        // Mission 7 is the first unclaimed mission, and 300 coins are added to pay its skip.
        Missions(1, 2, 3, 4, 5, 6);
        GlobalData.share.AddUserMoney(MoneyType.Coin, 300);
        Host.Click(Row + "/Panel_Todo/Button_Go");
        Host.Wait(6.5f);
        // Three misses reach mission 7's limit of three failed shots and fail the mission during
        // the round.
        Shoot(3, false);
        Host.Click(Ctl + "/Panel_MissionFailed/Button_Skip");
        Host.Wait(0.2f);
        // The skip costs 250 and pays the mission's 500: 300 − 250 + 500 = 550. Mission 7 is
        // claimed and the list moves on to 8.
        Assert.Equal(300 - 250 + 500, Coins);
        Assert.Equal("True", PlayerPrefs.GetString("Mission_GetBonus_7"));
        Assert.Equal("Mission 8", Reach.TextAt(Row + "/Text_Title"));

        // Two misses in the whole round: the clock runs out under the limit and the mission is done.
        Missions(1, 2, 3, 4, 5, 6);
        Host.Click(Row + "/Panel_Todo/Button_Go");
        Host.Wait(6.5f);
        // Two misses stay under the limit, and 56 s more run the clock out.
        Shoot(2, false);
        Host.Wait(56f);
        // The extra offer at time-out is refused so the round ends and the mission is judged.
        Host.Click(Ctl + "/Panel_Extra/Button_No");
        Assert.True(Reach.Find(Ctl + "/Panel_MissionSucceed").activeSelf);
        Assert.Equal("True", PlayerPrefs.GetString("Mission_7"));
    }

    [Fact]
    public void PassingAnExactScoreFailsTheStage()
    {
        // Seed 4 fixes the shots that give 10 of 12 after four throws.
        Random.InitState(4);
        Menu(4);
        PlayStage(4);
        Shoot(4);
        Assert.Equal("<color=#fadd07>10</color>/12", Reach.TextAt(Ctl + "/Panel_Game/LevelTarget/levelTargetText"));
        // The fifth shot takes the score past 12 instead of onto it. That fails the stage, keeps
        // progress at 4 and pays no coins.
        Shoot(1);
        Assert.True(Reach.Find(Ctl + "/Panel_MissionFailed").activeSelf);
        Assert.Equal(4, GlobalData.share.GetCurrentJourneyLevel());
        Assert.Equal(0, Coins);
    }

    [Fact]
    public void AModeChosenAfterAStageIsPlayedAsNoStage()
    {
        Menu();
        PlayStage(1);
        Host.Click(Ctl + "/Panel_Game/Button_Pause");
        // Leaving the stage from the pause menu must not carry stage state into the next mode.
        Host.Click(Ctl + "/Panel_Pause/Button_Home");
        Host.Wait(0.2f);
        Host.Click("Canvas/Panel_Main/Button_Single");
        Host.Click("Canvas/Panel_Single/Button_TimeAttack");
        Host.Wait(3f);
        // The time-attack start shows no mission display and runs at normal time scale.
        Assert.Null(GameObject.Find(Ctl + "/Panel_MissionDisplay"));
        Assert.Equal(1f, Time.timeScale);
    }
}
