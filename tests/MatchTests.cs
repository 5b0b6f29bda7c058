// Classic 1v1 and the championship: the select cards, the searches, the matches and the bracket.
using UnityEngine;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// Card names are appended to this prefix, and #2 picks the second clone of that name.
    /// </summary>
    const string Classic = "Canvas/Panel_ClassicSelect/PageView/";
    const string Bracket = "Canvas/CS_Match/Panel_Bracket/";

    static void Menu(string button, int coins)
    {
        // Coins are written to the Coin_Count pref after the menu is up and before the mode button
        // is pressed.
        Reach.MainMenu();
        PlayerPrefs.SetInt("Coin_Count", coins);
        Host.Click("Canvas/Panel_Main/" + button);
        Host.Wait(0.5f);
    }

    /// <summary>
    /// Host.Find decides here: any non-null result counts as shown.
    /// </summary>
    static bool Active(string path) { return Host.Find(path) != null; }
    static int Coins() { return PlayerPrefs.GetInt("Coin_Count"); }
    /// <summary>
    /// int.Parse throws FormatException on any text that is not a plain integer. Texts with
    /// separators such as 1,000 are compared as strings instead.
    /// </summary>
    static int Number(string path) { return int.Parse(Reach.TextAt(path)); }

    /// <summary>A straight upward swipe of a fifth of the screen: a shot at the ring.</summary>
    static void Shoot() { Host.Swipe(540, 400, 540, 784); Host.Wait(2.5f); }

    static void Until(System.Func<bool> done, float most = 120f)
    {
        // Polls every 0.1 s of simulated time until done holds or most seconds pass. done is
        // checked again after the loop, so a success on the last step still passes and a timeout
        // fails with the waited time.
        for (float t = 0f; t < most && !done(); t += 0.1f) Host.Wait(0.1f);
        Assert.True(done(), "waited " + most + " s");
    }

    /// <summary>
    /// Sets a 1000 s shoot delay on the Competitor prefab loaded from Resources. The facts that
    /// call it expect the computer's score to stay 0.
    /// </summary>
    static void ComputerNeverShoots()
    {
        ((GameObject)Resources.Load("Prefabs/Competitor", typeof(GameObject))).GetComponent<ShootAI>()._shootDelayTime = 1000f;
    }

    /// <summary>Waits out the next countdown, shoots once if asked, and waits for the game's end.</summary>
    static void Play(string controller, bool shoot)
    {
        // Waiting for the countdown to appear first keeps an earlier set's countdown from being
        // taken for this one.
        Until(() => Active(controller + "(Clone)/Text_CountDown"));
        Until(() => !Active(controller + "(Clone)/Text_CountDown"));
        Host.Wait(0.6f);
        if (shoot) Shoot();
        // Panel_Game going away marks the end of the game or set.
        Until(() => !Active(controller + "(Clone)/Panel_Game"));
    }

    [Fact]
    public void ClassicCardsShowTheirTermsAndTurn()
    {
        Menu("Button_Classic", 50);
        // The second card's fee and prize use thousands separators.
        Assert.Equal("500", Reach.TextAt(Classic + "Card(Clone)#2/Front/Text_Fee"));
        Assert.Equal("1,000", Reach.TextAt(Classic + "Card(Clone)#2/Front/Text_Prize"));
        int online = int.Parse(Reach.TextAt(Classic + "Card(Clone)#2/Front/Text_Online"));
        // The online count varies, so only its range is checked.
        Assert.InRange(online, 100, 1999);

        Host.Click(Classic + "Card(Clone)/Front/Button_Info");
        Host.Wait(0.5f);
        Assert.Equal("Player who scores the most points in 60 seconds wins.", Reach.TextAt(Classic + "Card(Clone)/Back/Text_Desc"));
        // The right-to-left swipe moves to card 2, and card 1 is expected back on its front.
        Host.Swipe(900, 1000, 200, 1000);   // to card 2: card 1 turns to its front
        Host.Wait(0.5f);
        Assert.True(Active(Classic + "Card(Clone)/Front"));

        Host.Click(Classic + "Card(Clone)#2/Front/Button_Info");
        Host.Wait(0.5f);
        // A tap on a card's back only turns it to the front, and no match starts.
        Host.Click(Classic + "Card(Clone)#2");      // a tap on the back only turns it
        Host.Wait(0.5f);
        Assert.True(Active(Classic + "Card(Clone)#2/Front"));
        Assert.False(Active("Canvas/Classic_Match"));

        // A tap on the front with 50 of the 500 fee opens the coin shop instead of a match.
        Host.Click(Classic + "Card(Clone)#2");      // 50 coins of 500: the coin shop
        Assert.True(Active("Canvas/Shop/Panel_Gold"));
        Assert.False(Active("Canvas/Classic_Match"));
    }

    [Fact]
    public void ChampionshipCardWithoutCoinsOpensTheCoinShop()
    {
        Menu("Button_Championship", 100);
        // 100 coins do not cover the championship card, so the coin shop opens and no match
        // starts.
        Host.Click("Canvas/Panel_CSSelect/PageView/Card(Clone)");
        Assert.True(Active("Canvas/Shop/Panel_Gold"));
        Assert.False(Active("Canvas/CS_Match"));
    }

    [Fact]
    public void ClassicSearchDrainsTheFeesIntoThePot()
    {
        Menu("Button_Classic", 1000);
        Host.Click(Classic + "Card(Clone)");
        // The return button is offered only while the search runs.
        Assert.True(Active("Canvas/Classic_Match/Button_Return"));
        Host.Wait(5f);
        // Five seconds in, nothing is charged yet, while the fee and pot texts are partway at 1–99
        // and 1–199.
        Assert.Equal(1000, PlayerPrefs.GetInt("Coin_Count"));
        Assert.InRange(int.Parse(Reach.TextAt("Canvas/Classic_Match/Text_PlayerFee")), 1, 99);
        Assert.InRange(int.Parse(Reach.TextAt("Canvas/Classic_Match/Text_Pot")), 1, 199);
        Assert.False(Active("Canvas/Classic_Match/Button_Return"));
        Host.Wait(2f);
        // The 100 fee leaves the stored coins only after the search ends.
        Assert.Equal(900, PlayerPrefs.GetInt("Coin_Count"));
    }

    [Fact]
    public void ChampionshipSearchDrawsEightAndCharges()
    {
        Random.InitState(5);
        Menu("Button_Championship", 1000);
        Host.Click("Canvas/Panel_CSSelect/PageView/Card(Clone)");
        Assert.True(Active("Canvas/CS_Match/Panel_Search"));
        Host.Wait(3.5f);
        // The championship fee of 200 is charged by 3.5 s.
        Assert.Equal(800, PlayerPrefs.GetInt("Coin_Count"));
        var names = new System.Collections.Generic.List<string>();
        // The eight quarter-final names come from four slots of two, and the player's New Player
        // must be among them.
        for (int i = 1; i <= 4; i++)
            for (int j = 1; j <= 2; j++) names.Add(Reach.TextAt(Bracket + "Quarter" + i + "/Name" + j));
        Assert.Contains("New Player", names);
        // Undecided rounds show ??? and the search's return button is gone.
        Assert.Equal("???", Reach.TextAt(Bracket + "Final/Name1"));
        Assert.Equal("Semi-Final I will begin!", Reach.TextAt(Bracket + "TextDialog(Clone)/Text_Tips"));
        Assert.False(Active(Bracket + "Button_Return"));
    }

    const string Over = "ClassicController(Clone)/Panel_Score/";

    [Fact]
    public void ClassicMatchScoresAndMovesThePotToTheWinner()
    {
        Random.InitState(3);
        Menu("Button_Classic", 1000);
        Host.Click(Classic + "Card(Clone)");
        // Seed 3 fixes both sides' shots, and the player shoots once.
        Play("ClassicController", true);
        Assert.Equal(900, Coins());
        int player = Number(Over + "Player/Text_Score"), computer = Number(Over + "Competitor/Text_Score");
        // Both sides score and the totals differ, so the match has a winner.
        Assert.True(player > 0 && computer > 0 && player != computer);
        Host.Wait(4f);
        bool won = player > computer;
        // Four seconds later the 200 pot goes to the winner. A win makes 900 + 200 = 1100, and a
        // loss leaves 900.
        Assert.Equal(won ? 1100 : 900, Coins());
        Assert.Equal(won ? "200" : "0", Reach.TextAt(Over + "Player/Text_Fee"));
        Assert.Equal(won ? "0" : "200", Reach.TextAt(Over + "Competitor/Text_Fee"));
        Host.Click(Over + "Button_Replay");
        Host.Wait(0.5f);
        Assert.True(Active("Canvas/Panel_ClassicSelect/PageView"));
    }

    [Fact]
    public void ClassicTieAtTimeOutPlaysTenSecondsMore()
    {
        Menu("Button_Classic", 1000);
        // The computer stays at 0 and the first card's set is cut to 5 s, so the clock runs out at
        // 0–0.
        ComputerNeverShoots();
        GlobalData.share._classicGameTime[0] = 5;
        Host.Click(Classic + "Card(Clone)");
        // A tie at time-out adds 10 s, so the clock showing 10 marks that extra time.
        Until(() => Active("ClassicController(Clone)/Panel_Game/Text_Time") && Number("ClassicController(Clone)/Panel_Game/Text_Time") == 10);
        Assert.Equal("0", Reach.TextAt("ClassicController(Clone)/Panel_Game/PlayerScore"));
        Host.Wait(1f);
        Shoot();
        Host.Wait(10f);
        Assert.Equal("0", Reach.TextAt(Over + "Competitor/Text_Score"));
        // The player's one shot in the extra time decides it: 900 + 200 = 1100.
        Assert.True(Number(Over + "Player/Text_Score") > 0);
        Host.Wait(4f);
        Assert.Equal(1100, Coins());
        Host.Click(Over + "Button_Back");
        Host.Wait(0.5f);
        // Back leads to the main menu, where Replay led to the select page.
        Assert.True(Active("Canvas/Panel_Main"));
    }

    [Fact]
    public void BoardGoalUnderTheRainbowScoresTwoPlusTheBonus()
    {
        Random.InitState(3);
        Menu("Button_Classic", 1000);
        ComputerNeverShoots();
        Host.Click(Classic + "Card(Clone)");
        Until(() => Active("ClassicController(Clone)/Text_CountDown"));
        Until(() => !Active("ClassicController(Clone)/Text_CountDown"));
        Host.Wait(0.6f);
        // Swipes ending at x 900 miss. Up to six are made until the bonus shows.
        for (int i = 0; i < 6 && !HoopCore.share.IsBonusShow; i++) { Host.Swipe(540, 400, 900, 784); Host.Wait(2.5f); }   // misses: no energy
        int bonus = HoopCore.share.BonusValue;
        Assert.True(bonus > 0);
        // The longer straight swipe to y 1168 is expected to go in off the board, scoring 2 plus
        // the bonus read while it showed.
        Host.Swipe(540, 400, 540, 1168);                       // off the board
        Host.Wait(2.5f);
        Assert.Equal(2 + bonus, Number("ClassicController(Clone)/Panel_Game/PlayerScore"));
    }

    /// <summary>
    /// The bracket dialog text reports each match's result.
    /// </summary>
    const string Tips = Bracket + "TextDialog(Clone)/Text_Tips";

    static void StartChampionship(int setSeconds)
    {
        Menu("Button_Championship", 1000);
        // Index 0 sets the set length of the first championship card and must be set before it is
        // clicked.
        GlobalData.share._touramentGameTime[0] = setSeconds;
        Host.Click("Canvas/Panel_CSSelect/PageView/Card(Clone)");
    }

    /// <summary>Plays one best-of-three match and waits for the bracket it returns to.</summary>
    static void Match(bool shoot)
    {
        // Each match opens with a Round 1 panel. Two sets won by one side settle the best of
        // three.
        Until(() => Active("TournamentController(Clone)/Panel_Round"));
        Assert.Equal("Round 1", Reach.TextAt("TournamentController(Clone)/Panel_Round/Text_Round"));
        Play("TournamentController", shoot);
        Play("TournamentController", shoot);
        Until(() => Active("TournamentController(Clone)/Panel_Over"));
        const string Sets = "TournamentController(Clone)/Panel_Over/Text_";
        for (int set = 1; set <= 2; set++)
        {
            // Each set's winner follows shoot: shooting against an idle computer wins, and not
            // shooting loses.
            Assert.Equal(shoot, Number(Sets + "PlayerSet" + set) > Number(Sets + "CompetitorSet" + set));
            var cup = Reach.Find("TournamentController(Clone)/Panel_Over/" + (shoot ? "Player" : "Competitor") + "/Cup" + set);
            Assert.Equal("_cupSprite", cup.GetComponent<UnityEngine.UI.Image>().sprite.name);
        }
        // The controller hands back to the bracket, whose tips text marks the match as decided.
        Until(() => Active(Tips));
    }

    /// <summary>
    /// Counts the two medal objects shown in a bracket slot, giving 0, 1 or 2.
    /// </summary>
    static int Medals(string slot) { return (Active(Bracket + slot + "/Medal1") ? 1 : 0) + (Active(Bracket + slot + "/Medal2") ? 1 : 0); }

    [Fact]
    public void ChampionWinsThroughTheBracketAndTakesThePrize()
    {
        Random.InitState(7);
        StartChampionship(4);
        ComputerNeverShoots();
        // 3.5 s covers the search, and the 200 fee has left 800.
        Host.Wait(3.5f);
        Assert.Equal(800, Coins());
        Match(true);
        Assert.Equal("Congratulations! You will move to next round!", Reach.TextAt(Tips));
        // Each quarter-final slot shows one medal, one per decided pair.
        for (int i = 1; i <= 4; i++) Assert.Equal(1, Medals("Quarter" + i));
        var semis = new[] { Reach.TextAt(Bracket + "Semi1/Name1"), Reach.TextAt(Bracket + "Semi1/Name2"), Reach.TextAt(Bracket + "Semi2/Name1"), Reach.TextAt(Bracket + "Semi2/Name2") };
        Assert.Contains("New Player", semis);
        // All four semi-final names are filled in, one of them the player's.
        Assert.DoesNotContain("???", semis);
        Match(true);
        Assert.Contains("New Player", new[] { Reach.TextAt(Bracket + "Final/Name1"), Reach.TextAt(Bracket + "Final/Name2") });
        Match(true);
        Assert.Equal("Congratulations! You won the tourament!", Reach.TextAt(Tips));
        // The champion's prize takes 800 to 1600.
        Assert.Equal(1600, Coins());
        Host.Click(Bracket + "Button_Return");
        Host.Wait(0.5f);
        Assert.True(Active("Canvas/Panel_Main"));
    }

    [Fact]
    public void QuarterFinalLossEliminatesAndReturnEndsIt()
    {
        Random.InitState(2);
        StartChampionship(6);
        // Without ComputerNeverShoots the computer scores and takes both sets while the player
        // never shoots.
        Match(false);
        Assert.Equal("You lose! Try again win the reward!", Reach.TextAt(Tips));
        // A quarter-final loss returns nothing of the fee.
        Assert.Equal(800, Coins());
        Host.Click(Bracket + "Button_Return");
        Host.Wait(0.5f);
        Host.Click("Canvas/Panel_Main/Button_Championship");
        Host.Click("Canvas/Panel_CSSelect/PageView/Card(Clone)");
        // Picking the card again starts a new search, so the lost championship has ended.
        Assert.True(Active("Canvas/CS_Match/Panel_Search"));
    }

    [Fact]
    public void PauseQuitEndsTheChampionship()
    {
        StartChampionship(40);
        Until(() => Active("TournamentController(Clone)/Panel_Game/Button_Pause"));
        Host.Click("TournamentController(Clone)/Panel_Game/Button_Pause");
        Host.Click("TournamentController(Clone)/Panel_Pause/Button_Quit");
        Host.Wait(0.5f);
        Assert.True(Active("Canvas/Panel_Main"));
        // Quitting from pause also clears CSMatchCore.share.
        Assert.True(CSMatchCore.share == null);
    }

    [Fact]
    public void FinalLossGivesTheRunnerUpTheFeeBack()
    {
        Reach.MainMenu();
        // The core is added straight through GlobalData, so no search runs and no fee is charged.
        GlobalData.share.AddCSMatchCore();
        Host.Wait(0.1f);
        var core = CSMatchCore.share;
        foreach (bool won in new[] { true, true, false })
        {
            var g = core.MyselfGroup();
            // The player may sit on either side of the group, and first tells which.
            bool first = g.player1 == core.Player;
            // The player's side gets 2 and the other 0 when won, and the reverse when lost. For
            // example, player first and lost gives score1 0 and score2 2.
            g.score1 = first == won ? 2 : 0;
            g.score2 = first == won ? 0 : 2;
            // Each round runs DoAI then DoGroup, in that order, after the player's group is
            // scored.
            core.DoAI();
            core.DoGroup();
        }
        // Opens the menu at the bracket to read the result of the lost final.
        GameSceneManager.share.GotoMainMenuScene(MenuType.CSMath);
        Host.Wait(0.5f);
        Assert.Equal("Congratulations! You won the runner up!", Reach.TextAt(Tips));
        // The runner-up ends with 200 coins, and only then is the return button offered.
        Assert.Equal(200, Coins());
        Assert.True(Active(Bracket + "Button_Return"));
    }
}
