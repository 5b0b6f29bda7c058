/*
 * Checks the game's start-up and saved data by driving it as a player would, through Host boots,
 * waits, clicks and key presses, then reading scenes, texts and PlayerPrefs. BootTests follows a
 * run from the logo through the start screen to the menu, the daily reset of video counts,
 * quitting with Escape, and prefs carried from one boot to the next in a temporary file.
 * GlobalDataRulesTests checks GlobalData's rules for records, prizes, money, sound switches and
 * challenge progress, with each test beginning on the start screen.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void LogoWaitsThenGlobalSceneKeepsItsManagersAndGoesToStart()
    {
        Host.Boot();
        // Setting New_Guide to 0 marks the guide as played, so Play leads straight to the menu
        // instead of the loading scene that a new player gets.
        PlayerPrefs.SetInt("New_Guide", 0);
        // At 2.9 s the logo still shows, and at 3.2 s in all the start screen does, so the switch
        // must fall between the two.
        Host.Wait(2.9f);
        Assert.Equal("LogoScene", Engine.ActiveScene);
        Assert.True(BuglyAgent.DebugMode);
        Host.Wait(0.3f);
        Assert.Equal("StartScene", Engine.ActiveScene);
        // Kept from before the menu loads, so that Assert.Same can show the scene change kept this
        // very instance rather than making a new one.
        var manager = GameManager.share;
        Host.Click("Canvas/Button_Play");
        Host.Wait(0.1f);
        Assert.Equal("MenuScene", Engine.ActiveScene);
        Assert.Same(manager, GameManager.share);
        Assert.True(GlobalData.share != null && EnergyAssistant.share != null && GameSDKManager.share != null);
    }

    [Fact]
    public void DailyVideoCountsResetOnANewDayOnly()
    {
        Host.Boot();
        PlayerPrefs.SetInt("CoinVideoTimes", 3);
        // A reset date of tomorrow has not come yet, so the counts must stay as they are.
        PlayerPrefs.SetString("Video_Tomorrow", DateTime.Today.AddDays(1).ToString());
        Host.Wait(3.5f);
        Assert.Equal(3, PlayerPrefs.GetInt("CoinVideoTimes"));

        Host.Boot();
        // The counts are set again after the second boot, so this check does not depend on what
        // the first run left behind.
        PlayerPrefs.SetInt("CoinVideoTimes", 3);
        PlayerPrefs.SetInt("CashVideoTimes", 2);
        // A reset date of today counts as reached: both counts go back to 0 and the stored date
        // moves on by one day.
        PlayerPrefs.SetString("Video_Tomorrow", DateTime.Today.ToString());
        Host.Wait(3.5f);
        Assert.Equal(0, PlayerPrefs.GetInt("CoinVideoTimes"));
        Assert.Equal(0, PlayerPrefs.GetInt("CashVideoTimes"));
        // The date is written with DateTime.ToString and read back with Convert.ToDateTime in the
        // same culture, so midnight tomorrow survives the round trip whole.
        Assert.Equal(DateTime.Today.AddDays(1), Convert.ToDateTime(PlayerPrefs.GetString("Video_Tomorrow")));
    }

    [Fact]
    public void StartScreenHidesItsExtrasAndStartsMusicAndBanner()
    {
        Reach.StartScreen();
        Assert.Null(GameObject.Find("Button_More"));
        Assert.Null(GameObject.Find("Canvas/Background/Image"));
        Assert.True(GameBMGController.share.GetComponent<AudioSource>().isPlaying);
        Assert.True(GameSDKManager.share.BannerShown);
    }

    [Fact]
    public void EscapeOnTheStartScreenQuitsAndSavesThePrefs()
    {
        string file = Path.GetTempFileName();
        try
        {
            // The temporary file serves as the prefs store; the finally block deletes it even when
            // an assertion fails.
            Host.Boot(file);
            Host.Wait(3.5f);
            GlobalData.share.AddUserMoney(MoneyType.Coin, 40);
            Host.Key("Escape");
            Assert.True(Engine.QuitRequested);
            // The saved text holds the coin total as Coin_Count, a tab and 40; since a fresh boot
            // starts with no coins, the added 40 is the whole amount.
            Assert.Contains("Coin_Count\t40", File.ReadAllText(file));
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void MenuOpensThePanelThatWasAskedForAndTheMainOneOtherwise()
    {
        Reach.StartScreen();
        // Missions has a panel of its own, so that panel opens and the main one does not.
        GameSceneManager.share.GotoMainMenuScene(MenuType.Missions);
        Host.Wait(0.1f);
        Assert.NotNull(GameObject.Find("Canvas/Panel_Missions"));
        Assert.Null(GameObject.Find("Canvas/Panel_Main"));

        // Video opens no panel of its own here and falls back to the main one.
        GameSceneManager.share.GotoMainMenuScene(MenuType.Video);
        Host.Wait(0.1f);
        Assert.NotNull(GameObject.Find("Canvas/Panel_Main"));
        Assert.Null(GameObject.Find("Canvas/Panel_Missions"));
    }

    [Fact]
    public void MoneyBarShowsMoneyAndEnergyAndItsButtonsOpenTheShopTabs()
    {
        Reach.MainMenu();
        GlobalData.share.AddUserMoney(MoneyType.Coin, 12345);
        GlobalData.share.AddUserMoney(MoneyType.Cash, 7);
        Host.Wait(0.1f);
        // N0 uses the current culture, so 12345 reads as 12,345 under en-US; the expected text is
        // built the same way and so matches in any culture.
        Assert.Equal(12345.ToString("N0"), Reach.TextAt("Canvas/MoneyBar/Text_Coin"));
        Assert.Equal("7", Reach.TextAt("Canvas/MoneyBar/Text_Cash"));
        Assert.Equal("10/10", Reach.TextAt("Canvas/MoneyBar/Text_Energy"));
        // With energy full there is no countdown, so its text object is absent.
        Assert.Null(GameObject.Find("Canvas/MoneyBar/Text_EnergyCD"));

        EnergyAssistant.share.AddEnergy(-1);
        Host.Wait(0.1f);
        Assert.Equal("9/10", Reach.TextAt("Canvas/MoneyBar/Text_Energy"));
        // After spending one point the countdown appears; the pattern accepts any time from 05:00
        // to 06:59.
        Assert.Matches("^0[56]:[0-5][0-9]$", Reach.TextAt("Canvas/MoneyBar/Text_EnergyCD"));

        Host.Click("Canvas/MoneyBar/Button_AddCoin");
        Assert.NotNull(GameObject.Find("Canvas/Shop/Panel_Gold"));
        // Each money bar button switches the shop to its own tab, and opening the cash tab removes
        // the gold one.
        Host.Click("Canvas/MoneyBar/Button_AddCash");
        Assert.NotNull(GameObject.Find("Canvas/Shop/Panel_Cash"));
        Assert.Null(GameObject.Find("Canvas/Shop/Panel_Gold"));
        Host.Click("Canvas/MoneyBar/Button_AddEnergy");
        Assert.NotNull(GameObject.Find("Canvas/Shop/Panel_Energy"));
    }

    [Fact]
    public void CoinsAndRecordsOfOneRunAreThereInTheNext()
    {
        string file = Path.GetTempFileName();
        try
        {
            Host.Boot(file);
            Host.Wait(3.5f);
            GlobalData.share.AddUserMoney(MoneyType.Coin, 250);
            GlobalData.share.SingleRecordFlush(SingleType.NOT_MISS, 31);
            Host.Key("Escape");

            // A second boot on the same file must find the coins and the record that Escape saved
            // in the first.
            Host.Boot(file);
            PlayerPrefs.SetInt("New_Guide", 0);
            Host.Wait(3.5f);
            Host.Click("Canvas/Button_Play");
            Host.Wait(0.1f);
            Assert.Equal(250.ToString("N0"), Reach.TextAt("Canvas/MoneyBar/Text_Coin"));
            Assert.Equal(31, GlobalData.share.GetSingleRecord(SingleType.NOT_MISS));
        }
        finally { File.Delete(file); }
    }
}

public class GlobalDataRulesTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts by reaching the start screen
    /// afresh.
    /// </summary>
    public GlobalDataRulesTests() { Reach.StartScreen(); }

    [Fact]
    public void EachModeKeepsItsRecordUnderItsOwnKey()
    {
        // The keys are listed in SingleType order, because the loop casts each index to a mode;
        // giving each mode 10 plus its index makes a mixed-up key show.
        var keys = new[] { "SR_Challenge", "SR_Arcade", "SR_Attack", "SR_NotMiss", "SR_FreeThrow", "SR_ThreePoint" };
        for (int i = 0; i < keys.Length; i++)
        {
            GlobalData.share.SingleRecordFlush((SingleType)i, 10 + i);
            Assert.Equal(10 + i, PlayerPrefs.GetInt(keys[i]));
            Assert.Equal(10 + i, GlobalData.share.GetSingleRecord((SingleType)i));
        }
    }

    [Fact]
    public void PrizesAreTwiceAndFourTimesTheFee()
    {
        // Checked at one level each: the classic prize at level 1 and the tournament prize at
        // level 2.
        Assert.Equal(2 * GlobalData.share.GetClassicEntryFee(1), GlobalData.share.GetClassicPrize(1));
        Assert.Equal(4 * GlobalData.share.GetTouramentEntryFee(2), GlobalData.share.GetTouramentPrize(2));
    }

    [Fact]
    public void MoneyIsAddedAndSpentPerCurrency()
    {
        // Adding 300 and then taking 120 leaves 180 coins, while cash is kept apart and holds only
        // its 4.
        GlobalData.share.AddUserMoney(MoneyType.Coin, 300);
        GlobalData.share.AddUserMoney(MoneyType.Coin, -120);
        GlobalData.share.AddUserMoney(MoneyType.Cash, 4);
        Assert.Equal(180, GlobalData.share.GetUserMoney(MoneyType.Coin));
        Assert.Equal(4, GlobalData.share.GetUserMoney(MoneyType.Cash));
    }

    [Fact]
    public void MusicAndSoundAreOnUntilTurnedOff()
    {
        Assert.True(GlobalData.share.IsBMGOn());
        Assert.True(GlobalData.share.IsAudioOn());
        GlobalData.share.SaveBMGPrefs(0);
        GlobalData.share.SaveAudioPrefs(0);
        Assert.False(GlobalData.share.IsBMGOn());
        Assert.False(GlobalData.share.IsAudioOn());
    }

    [Fact]
    public void ChallengeProgressIsStoredAndReadBack()
    {
        // A fresh start has challenge level 0; the saved score is read back from its own key,
        // CD_Score.
        Assert.Equal(0, GlobalData.share.GetChallengeProgress().level);
        GlobalData.share.SaveChallengeProgress(new ChallengeProgress { level = 4, score = 77 });
        var read = GlobalData.share.GetChallengeProgress();
        Assert.Equal(4, read.level);
        Assert.Equal(77, PlayerPrefs.GetInt("CD_Score"));
    }
}
