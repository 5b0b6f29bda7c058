// The shop, the video rewards, the social and rate dialogs, sound, the small widgets and ShootCore.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>A returning player's main menu; before runs on the fresh saved game, prefs keeps it in a file.</summary>
    static void Menu(Action before = null, string prefs = null)
    {
        // LevelScene.videoDialog is static, so it is reset here so no earlier fact's value reaches
        // this boot.
        Ball.all.Clear();   // a new run: the game's tables are filled again (a price-0 ball starts bought)
        LevelScene.videoDialog = false;
        // With a prefs file, the saved state goes through that file, so two boots given the same
        // file share it.
        Host.Boot(prefs);
        // before runs after this line, so it can set further prefs on top of the returning
        // player's save.
        PlayerPrefs.SetInt("New_Guide", 0);
        if (before != null) before();
        // 3.5 s cover the start screen before Play.
        Host.Wait(3.5f);
        Host.Click("Canvas/Button_Play");
        Host.Wait(0.2f);
    }

    /// <summary>Taps the active object at PATH as the player's `click` does (NAME#N: the N-th row of that name).</summary>
    static void Tap(string path) { Assert.True(Host.Click(path)); }

    const string BallRow = "Canvas/Shop/Panel_Items/Store/Scroll/Content/BallItem(Clone)";

    /// <summary>
    /// GetComponentsInChildren leaves out inactive children, so only shown texts are listed, in
    /// hierarchy order.
    /// </summary>
    static string[] Texts(Component c) { return c.GetComponentsInChildren<Text>().Select(t => t.text).ToArray(); }
    static int Money(MoneyType type) { return GlobalData.share.GetUserMoney(type); }
    static bool Shown(string path) { return GameObject.Find(path) != null; }

    static string Logged(Action act)
    {
        // Console output is redirected while act runs. finally restores the previous writer even
        // if act throws.
        var was = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); } finally { Console.SetOut(was); }
        return log.ToString();
    }

    [Fact]
    public void CoinAndCashPacksListTheirDealsAndOnlyAPaidPaymentCredits()
    {
        UnityEngine.Random.InitState(1);
        Menu();
        Host.Click("Canvas/MoneyBar/Button_AddCoin");
        var coins = Reach.Find("Canvas/Shop/Panel_Gold/Store").GetComponentsInChildren<PurchaseItem>();
        // Each pack lists its bonus, base amount, total and price. For example, 1,000 plus 20% is
        // 1,200.
        Assert.Equal(new[] { "+20%", "1,000", "1,200", "$ 0.99" }, Texts(coins[0]));
        Assert.Equal(new[] { "+33%", "6,000", "8,000", "$ 4.99" }, Texts(coins[1]));
        Tap("Canvas/Shop/Panel_Gold/Store/PurchaseItem(Clone)#2/Button_Buy");
        Host.Wait(1f);
        // Buying only starts a payment, and nothing is credited until it completes.
        Assert.Equal(0, Money(MoneyType.Coin));
        Assert.Equal("coin_pack_2", Adunion4Unity.Instance.PendingPayment);

        // Completing the pending coin_pack_2 payment credits its 8,000 coins.
        Assert.True(AdPayCallback.Instance.CompletePaymentForTest("coin_pack_2"));
        Host.Wait(0.2f);
        Assert.Equal("8,000", Reach.TextAt("Canvas/MoneyBar/Text_Coin"));
        // A coin effect appears and is gone within 2 s.
        Assert.True(Shown("Canvas/Shop/Coin(Clone)"));
        Host.Wait(2f);
        Assert.False(Shown("Canvas/Shop/Coin(Clone)"));

        Host.Click("Canvas/Shop/Panel_Gold/Button_Return");
        // Return closes the whole shop.
        Assert.False(Shown("Canvas/Shop"));
        Host.Click("Canvas/MoneyBar/Button_AddCash");
        var cash = Reach.Find("Canvas/Shop/Panel_Cash/Store").GetComponentsInChildren<PurchaseItem>();
        Assert.Equal(new[] { "+20%", "10", "12", "$ 0.99" }, Texts(cash[0]));
        Tap("Canvas/Shop/Panel_Cash/Store/PurchaseItem(Clone)/Button_Buy");
        // Completing cash_pack_1 credits its 12 cash.
        AdPayCallback.Instance.CompletePaymentForTest("cash_pack_1");
        Host.Wait(0.1f);
        Assert.Equal(12, Money(MoneyType.Cash));
        Assert.True(Shown("Canvas/Shop/Cash(Clone)"));
    }

    static string[] Balls(string tab)
    {
        Host.Click("Canvas/Shop/Panel_Items/Button_" + tab);
        // pf is each row's ball prefab, so the rows come back as ball names in hierarchy order.
        return Reach.Find("Canvas/Shop/Panel_Items/Store/Scroll/Content").GetComponentsInChildren<BallItem>().Select(b => b.pf.name).ToArray();
    }

    static BallItem Row(string name)
    {
        // First throws InvalidOperationException when no row shows that ball.
        return Reach.Find("Canvas/Shop/Panel_Items/Store/Scroll/Content").GetComponentsInChildren<BallItem>().First(b => b.pf.name == name);
    }

    static void OpenBalls()
    {
        Host.Click("Canvas/Panel_Main/JourneyPanel/Button_Shop");
        Host.Click("Canvas/Shop/Panel_Shop/Button_Items");
    }

    [Fact]
    public void BallsAreBoughtWithEnoughMoneyAndUsed()
    {
        Menu(() => PlayerPrefs.SetInt("Coin_Count", 6000));
        OpenBalls();
        // A fresh save lists Fire and Star as standard and Sun as premium, while Standard starts
        // owned and in use.
        Assert.Equal(new[] { "Fire", "Star" }, Balls("Standard"));
        Assert.Equal(new[] { "Sun" }, Balls("Premium"));
        // The Sun row's buy button opens the reward center instead of taking coins.
        Tap(BallRow + "/Panel_Buy/Button_Buy");
        Assert.True(Shown("Canvas/Panel_RewardCenter"));
        Host.Click("Canvas/Panel_RewardCenter/Button_Close");

        Assert.Equal(new[] { "Standard" }, Balls("Owned"));
        Assert.True(Row("Standard")._inUsingTag.activeSelf);
        Balls("Standard");
        // The second standard row is Star. Buying it leaves 1000 of the 6000 coins.
        Tap(BallRow + "#2/Panel_Buy/Button_Buy");
        Host.Wait(1.2f);
        Assert.Equal(1000, Money(MoneyType.Coin));
        Assert.Equal(new[] { "Fire" }, Balls("Standard"));
        Assert.Equal(new[] { "Standard", "Star" }, Balls("Owned"));
        Tap(BallRow + "#2/Panel_Owned/Button_Use");
        // Using Star stores 4 as the ball id and moves the in-use tag to its row.
        Assert.Equal(4, PlayerPrefs.GetInt("Using_Ball_ID"));
        Assert.True(Row("Star")._inUsingTag.activeSelf);
        Assert.False(Row("Standard")._inUsingTag.activeSelf);
    }

    /// <summary>A time-attack game from the menu: the ball's material and what a 0.4-screen swipe adds to its forward speed.</summary>
    static (string, float) ThrowInTimeAttack()
    {
        // The same seed for both throws makes the two games start alike.
        UnityEngine.Random.InitState(1);
        Host.Click("Canvas/Panel_Main/Button_Single");
        Host.Click("Canvas/Panel_Single/Button_TimeAttack");
        Host.Wait(6.5f);
        // Single throws unless exactly one ShootTest is active.
        var shooter = Engine.ActiveComponents<ShootTest>().Single();
        var ball = shooter._currentBall;
        // The forward speed before the swipe is subtracted, so only the swipe's share is returned.
        float before = shooter._zVelocity;
        Host.Swipe(540f, 300f, 540f, 300f + 0.4f * Screen.height);
        // The velocity is turned into the shooter's local axes so that z is its forward speed.
        var v = shooter.transform.InverseTransformDirection(ball.GetComponent<Rigidbody>().velocity);
        return (ball.GetComponent<MeshRenderer>().material.name, v.z - before);
    }

    [Fact]
    public void TheBallInUseThrowsWithItsSpeedAndMaterialInTheNextGame()
    {
        Menu();
        var (standard, added100) = ThrowInTimeAttack();
        // The second boot has 2000 coins to buy the first items row, Fire, and put it to use.
        Menu(() => PlayerPrefs.SetInt("Coin_Count", 2000));
        OpenBalls();
        Tap(BallRow + "/Panel_Buy/Button_Buy");
        Host.Wait(1.2f);
        Balls("Owned");
        Tap(BallRow + "#2/Panel_Owned/Button_Use");
        Host.Click("Canvas/Shop/Panel_Items/Button_Return");
        Host.Click("Canvas/Shop/Panel_Shop/Button_Return");
        var (fire, added110) = ThrowInTimeAttack();
        Assert.Equal(("Standard", "Fire"), (standard, fire));
        Assert.Equal(0.2f, added100, 3);   // (0.4 - 0.2) * (1 + speed / 100 - 1)
        // Fire's 110 scales the same swipe by 1.1: 0.2 × 1.1 = 0.22.
        Assert.Equal(0.22f, added110, 3);
    }

    [Fact]
    public void VideosGiveTheSunBallThenTheFireBallAfterThreeThenMoney()
    {
        Menu();
        Host.Click("Canvas/Panel_Main/Button_Reward");
        // The first coin video gives the sun ball, sets sun to 0 and starts the coin cooldown.
        Host.Click("Canvas/Panel_RewardCenter/Button_CoinVideo");   // LevelScene.VideoCallback_First
        Assert.Equal(0, PlayerPrefs.GetInt("sun", 1));
        Assert.True(RewardCore.share.coinCD.IsInCD());
        Host.Click("Canvas/Panel_RewardCenter/Button_Close");

        OpenBalls();
        // With Sun owned, the video icon offers the fire ball and the premium tab is empty.
        Assert.Equal("fire_icon", Adunion4Unity.currentIcon);
        Assert.Empty(Balls("Premium"));
        // Fire stays for sale until the third video, while the stored count falls 2, 1, 0.
        for (int i = 3; i > 0; i--)
        {
            Assert.Equal(new[] { "Fire", "Star" }, Balls("Standard"));
            Host.VideoIcon();                                   // PanelManager.VideoCallback_Ball
            Assert.Equal(i - 1, PlayerPrefs.GetInt("fire"));
        }
        Assert.Equal("Congratulation! Get the fire ball !", Adunion4Unity.Instance.LastToast);
        Assert.Equal(new[] { "Star" }, Balls("Standard"));
        Assert.Equal(new[] { "Standard", "Fire", "Sun" }, Balls("Owned"));
        // With both balls given, the next video pays 500 coins and 5 cash.
        Host.VideoIcon();
        Assert.Equal(500, Money(MoneyType.Coin));
        Assert.Equal(5, Money(MoneyType.Cash));
    }

    [Fact]
    public void RewardCenterVideosCountAndCoolDownUntilTodaysAreWatched()
    {
        const string Center = "Canvas/Panel_RewardCenter/";
        Menu();
        RewardCore.share.coinCD._CD = 5f;                       // the scene's is ten minutes
        Host.Click("Canvas/Panel_Main/Button_Reward");
        Host.Click(Center + "Button_CoinVideo");                // the sun ball
        // During the cooldown a second press plays no video, so the count stays 1.
        Host.Click(Center + "Button_CoinVideo");                // cooling down: no video
        Assert.Equal(1, RewardCore.share.CoinVideoTimes);
        // The sun video leaves the fire count untouched, at its default of 3.
        Assert.Equal(3, PlayerPrefs.GetInt("fire", 3));
        for (int watched = 2; watched <= 4; watched++)
        {
            Host.Wait(5f);
            // Each 5 s wait ends the cooldown, and the count stops at 3 even after a fourth press.
            Host.Click(Center + "Button_CoinVideo");            // the fourth: today's three are used up
            Assert.Equal(System.Math.Min(watched, 3), RewardCore.share.CoinVideoTimes);
        }
        // The second and third counted videos each took one from fire, leaving 1.
        Assert.Equal(1, PlayerPrefs.GetInt("fire"));
        Assert.True(Shown("Canvas/Panel_Main/Button_Reward"));
        // The cash video also takes one from fire and starts the cash cooldown.
        Host.Click(Center + "Button_CashVideo");
        Assert.Equal(0, PlayerPrefs.GetInt("fire"));
        Assert.True(RewardCore.share.cashCD.IsInCD());
        Host.Wait(0.1f);
        // With the coin count at 3 and the cash cooldown running, the entry is gone after a frame.
        Assert.False(Shown("Canvas/Panel_Main/Button_Reward"));
    }

    [Fact]
    public void EnergyPacksSellForCoinsAndTheEnergyVideoGivesThree()
    {
        Menu(() => PlayerPrefs.SetInt("Coin_Count", 600));
        Host.Click("Canvas/MoneyBar/Button_AddEnergy");
        var packs = Reach.Find("Canvas/Shop/Panel_Energy/Store").GetComponentsInChildren<EnergyItem>();
        // 3 units plus 66% give 5, for 500 coins.
        Assert.Equal(new[] { "+66%", "3", "5", "500" }, Texts(packs[0]));
        Tap("Canvas/Shop/Panel_Energy/Store/EnergyItem(Clone)/Button_Buy");
        // A pack may lift energy past 10: 15/10.
        Assert.Equal("15/10", Reach.TextAt("Canvas/MoneyBar/Text_Energy"));
        Assert.Equal(100, Money(MoneyType.Coin));
        Tap("Canvas/Shop/Panel_Energy/Store/EnergyItem(Clone)/Button_Buy");
        // With 100 coins left, the second buy opens the reward center and energy stays 15.
        Assert.True(Shown("Canvas/Panel_RewardCenter"));
        Assert.Equal(15, EnergyAssistant.share.EnergyCount);
        Host.VideoIcon();
        Assert.Equal(18, EnergyAssistant.share.EnergyCount);
    }

    [Fact]
    public void RewardEntryShowsWhileAVideoIsThereAndTodaysCountsAreUnderTheLimits()
    {
        // Stores today's coin and cash counts at values that hide the entry.
        Action spent = () =>
        {
            PlayerPrefs.SetInt("CoinVideoTimes", 3);
            PlayerPrefs.SetInt("CashVideoTimes", 1);
        };
        // A stored date of tomorrow keeps the counts as today's.
        Menu(() => { spent(); PlayerPrefs.SetString("Video_Tomorrow", DateTime.Today.AddDays(1).ToString()); });
        Assert.False(Shown("Canvas/Panel_Main/Button_Reward"));
        // Lowering the cash count shows the entry again within a frame.
        RewardCore.share.CashVideoTimes = 0;
        Host.Wait(0.1f);
        Assert.True(Shown("Canvas/Panel_Main/Button_Reward"));
        // Without ad fill the entry hides even with a count under its limit.
        GameSDKManager.AdFill = false;
        Host.Wait(0.1f);
        Assert.False(Shown("Canvas/Panel_Main/Button_Reward"));

        // A new day: the stored day has come, so the counts start again.
        Menu(() => { spent(); PlayerPrefs.SetString("Video_Tomorrow", DateTime.Today.ToString()); });
        // With the stored day reached, the boot resets the counts and stores the next day.
        Assert.True(Shown("Canvas/Panel_Main/Button_Reward"));
        Assert.Equal(0, RewardCore.share.CoinVideoTimes);
        Assert.Equal(DateTime.Today.AddDays(1), DateTime.Parse(PlayerPrefs.GetString("Video_Tomorrow")));
    }

    [Fact]
    public void CooldownsGoOnAfterARestart()
    {
        // The temporary prefs file carries state across the quit and second boot, and finally
        // removes it.
        string file = Path.GetTempFileName();
        try
        {
            Menu(null, file);
            Host.Click("Canvas/Panel_Main/Button_Reward");
            Host.Click("Canvas/Panel_RewardCenter/Button_CoinVideo");
            // Quitting and booting again from the same file act as a restart.
            Application.Quit();
            Menu(null, file);
            Assert.True(RewardCore.share.coinCD.CheckCD());
            // The coin cooldown resumes from saved state with 595–600 s left. The cash cooldown
            // never started.
            Assert.InRange(RewardCore.share.coinCD.GetLeftTime(), 595f, 600f);
            Assert.False(RewardCore.share.cashCD.CheckCD());
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void SocialDialogsReachTheSdkAndRankFriendsHighestFirst()
    {
        // The temporary file serves as Ann's picture through its file URI, while Bo and Cy have no
        // picture.
        string head = Path.GetTempFileName();
        var png = new byte[24];
        png[0] = 0x89; png[1] = (byte)'P'; png[2] = (byte)'N'; png[3] = (byte)'G'; png[19] = 48; png[23] = 48;
        File.WriteAllBytes(head, png);
        Menu(() =>
        {
            foreach (var f in new[] { ("Ann", 10, new Uri(head).AbsoluteUri), ("Bo", 30, ""), ("Cy", 20, "") })
                GameSDKManager.FacebookFriends.Add(new FacebookUserInfo { name = f.Item1, score = f.Item2, imageSource = f.Item3 });
        });
        // Calls to the social SDK are checked by the console lines they write, captured by Logged.
        string log = Logged(() =>
        {
            Host.Click("Canvas/Panel_Main/Button_Facebook");
            Host.Click("Canvas/Dialog_Facebook/Button_Like");
            Host.Click("Canvas/Dialog_Facebook/Button_Share");
            Host.Click("Canvas/Panel_Main/Button_Google");
            foreach (var b in new[] { "Like", "Share", "Rank", "Close" }) Host.Click("Canvas/Dialog_Google/Button_" + b);
        });
        // The first line reports the 3 friends added in before.
        foreach (var line in new[] { "facebook friends' scores asked (3 held)", "facebook like", "facebook share", "google like", "google share", "google leaderboard shown" })
            Assert.Contains(line, log);
        // Close shuts the Google dialog.
        Assert.False(Shown("Canvas/Dialog_Google"));

        Host.Click("Canvas/Dialog_Facebook/Button_Rank");
        // Rank closes the Facebook dialog and opens the rank layer.
        Assert.False(Shown("Canvas/Dialog_Facebook"));
        var rows = Reach.Find("Canvas/Layer_FacebookRank/Content").GetComponentsInChildren<FacebookRankItem>();
        // Rows are sorted by score, highest first, each showing rank, name and score.
        Assert.Equal(new[] { "1", "Bo", "30", "2", "Cy", "20", "3", "Ann", "10" }, rows.SelectMany(Texts));
        // Ann's row, third, shows a picture 48 wide. Bo, with no picture, gets default_head.
        Assert.Equal(48f, rows[2]._headImage.sprite.rect.width);
        Assert.Equal("default_head", rows[0]._headImage.sprite.name);
        File.Delete(head);

        Host.Click("Canvas/Panel_Main/Button_Rate");
        Host.Click("Canvas/Dialog_Rate/Button_Rate");
        // Rate sets IsRate, and Close then removes the dialog.
        Assert.True(GlobalData.share.IsRate);
        Host.Click("Canvas/Dialog_Rate/Button_Close");
        Assert.False(Shown("Canvas/Dialog_Rate"));
    }

    [Fact]
    public void MusicAndSoundAreOnByDefaultAndTheirSwitchesHoldAfterARestart()
    {
        string file = Path.GetTempFileName();
        try
        {
            Menu(null, file);
            var music = GameBMGController.share.GetComponent<AudioSource>();
            var sound = GameSoundController.share.GetComponent<AudioSource>();
            // A fresh save has music playing and sound at full volume.
            Assert.True(music.isPlaying);
            Assert.Equal(1f, sound.volume);
            // Each On button turns its channel off.
            Host.Click("Canvas/Panel_Main/Button_MusicOn");
            Host.Click("Canvas/Panel_Main/Button_SoundOn");
            Assert.False(music.isPlaying);
            Assert.Equal(0f, sound.volume);
            Application.Quit();

            Menu(null, file);
            music = GameBMGController.share.GetComponent<AudioSource>();
            // After the restart both switches hold: music silent, sound at 0, and the On button
            // replaced by Off.
            Assert.False(music.isPlaying);
            Assert.Equal(0f, GameSoundController.share.GetComponent<AudioSource>().volume);
            Assert.False(Shown("Canvas/Panel_Main/Button_MusicOn"));
            Host.Click("Canvas/Panel_Main/Button_MusicOff");
            Assert.True(music.isPlaying);
            // MusicOff turns music back on and stores Music as 1.
            Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void SmallWidgetsDoTheirOneThing()
    {
        Menu();
        Host.Click("Canvas/MoneyBar/Button_AddCoin");
        var title = Reach.Find("Canvas/Shop/Panel_Gold/Title").GetComponent<Image>();
        Assert.Equal("title_gold", title.sprite.name);
        // The coin shop's title shows its sprite at 420 by 90.
        Assert.Equal(new Vector2(420f, 90f), title.rectTransform.sizeDelta);

        // MessageDialog: slides in on unscaled time, stays half a scaled second, then is gone.
        var canvas = Reach.Find("Canvas").transform;
        // Half time scale separates the slide, on unscaled time, from the stay, on scaled time.
        Time.timeScale = 0.5f;
        var msg = UnityEngine.Object.Instantiate(Scenes.MessageDialogPrefab(), canvas).GetComponent<MessageDialog>();
        Host.Wait(0.05f);
        // At 0.05 s the dialog is mid-slide, between 100 and 1100.
        Assert.InRange(msg.dialog.transform.localPosition.y, 100f, 1100f);
        Host.Wait(0.6f);
        // By 0.65 s it rests at 0.
        Assert.Equal(0f, msg.dialog.transform.localPosition.y, 3);
        Host.Wait(0.7f);
        // At 0.5 scale half a scaled second takes one real second. It is still there at 1.35 s and
        // destroyed by 1.65 s.
        Assert.True(msg != null);
        Host.Wait(0.3f);
        Assert.True(msg == null);
        Time.timeScale = 1f;

        // These widgets are built directly with Host.Make and all checked after one 0.1 s wait.
        var confirm = Host.Make<ConfirmDialog>("Confirm", canvas);
        bool cancelled = false;
        confirm.AddCancelListener(go => cancelled = true);
        confirm.CancelCallBack();
        var tips = Host.Make<TextDialogPanel>("Tips", canvas);
        tips.CloseDialog();
        var plus = Host.Make("PlusScore", canvas, typeof(Animator), typeof(PlusScoreText), typeof(AnimateComplete));
        // PlusScore's clip calls AnimationComplete at 0.5 s and Hint's calls Hide at 0.3 s. After
        // 0.35 s only the hint is hidden, and after 0.55 s both are.
        plus.GetComponent<Animator>().AddClipEvent(0.5f, "AnimationComplete");
        var hint = Host.Make("Hint", canvas, typeof(Animator), typeof(AnimateComplete));
        hint.GetComponent<Animator>().AddClipEvent(0.3f, "Hide");
        var loader = Host.Make<SceneLoadingCore>("Loader", canvas);
        loader.Objects = new[] { Host.Make("Part1", canvas), Host.Make("Part2", canvas) };
        // The parts start inactive, and the loader is expected to turn all of them on.
        foreach (var part in loader.Objects) part.SetActive(false);
        Host.Wait(0.1f);
        // Cancel runs the listener and destroys the confirm dialog, and CloseDialog destroys the
        // tips panel.
        Assert.True(confirm == null && cancelled && tips == null);
        Assert.True(loader.Objects.All(o => o.activeSelf));
        Assert.True(plus.activeSelf && hint.activeSelf);
        Host.Wait(0.25f);
        Assert.True(plus.activeSelf && !hint.activeSelf);
        Host.Wait(0.2f);
        Assert.False(plus.activeSelf);
    }

    /// <summary>ShootCore's own court: a floor, a camera behind the spot looking at it, a ring and the ball.</summary>
    static void ShootCourt()
    {
        // Engine.Reset drops the game's scenes so this court holds only its own objects.
        Engine.Reset();
        Engine.RegisterScene("ShootCourt", () =>
        {
            var cam = Host.Make<Camera>("Main Camera", null);
            cam.tag = "MainCamera";
            // The camera stands 12 back and 3 up, tilted 10 degrees down toward the spot.
            cam.transform.position = new Vector3(0f, 3f, -12f);
            cam.transform.rotation = Quaternion.Euler(10f, 0f, 0f);
            var floor = Host.Make<BoxCollider>("Floor", null);
            floor.tag = "Floor";
            floor.size = new Vector3(60f, 1f, 60f);
            floor.transform.position = new Vector3(0f, -0.5f, 0f);
            var ring = Host.Make("Ring", null).transform;
            ring.localPosition = new Vector3(0f, 3f, 0f);
            var spot = Host.Make("Spot", null).transform;
            spot.position = new Vector3(0f, 0.5f, 0f);
            // The ball is a child of the spot and carries its Rigidbody, a 0.12 sphere collider
            // and ShootCore.
            var ball = Host.Make("Ball", spot, typeof(Rigidbody), typeof(SphereCollider), typeof(ShootCore));
            ball.tag = "BasketBall";
            ball.GetComponent<SphereCollider>().radius = 0.12f;
            var core = ball.GetComponent<ShootCore>();
            core._ball = ball.GetComponent<Rigidbody>();
            core._ringTrans = ring;
        });
        Engine.LoadScene("ShootCourt");
        // One frame step sets the scene up before ShootCore.share is read.
        Engine.Step(Host.Frame);
    }

    [Fact]
    public void ShootCoreThrowsOnALongUpwardSwipeAtAPointAndAFloorHitMovesTheBall()
    {
        UnityEngine.Random.InitState(3);
        ShootCourt();
        var core = ShootCore.share;
        var ball = core._ball;
        // The ball's start position is kept to compare after it lands.
        float x = core.BallPositionX, z = core.BallPositionZ;
        Host.Swipe(540f, 300f, 540f, 450f);      // shorter than minDistance (200 px at 1920 high)
        Host.Swipe(540f, 1500f, 540f, 1900f);    // long, but the ray meets only sky
        // Neither swipe throws, so the ball stays kinematic.
        Assert.True(ball.isKinematic);

        Host.Swipe(600f, 900f, 600f, 850f);      // a short drag down that ends where the next swipe's first move lands
        Host.Swipe(600f, 650f, 600f, 1850f);     // the first move, to 850 (the floor by the ring), is long enough
        Assert.False(ball.isKinematic);
        RaycastHit hit;
        // The ray through (600, 850) must hit the floor within 100 units. The throw's heading must
        // match the aim with a cosine above 0.999.
        Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(600f, 850f, 0f)), out hit, 100f));
        var aim = hit.point - ball.transform.position;
        var flight = ball.velocity;
        // Heights are zeroed so only the horizontal heading is compared.
        aim.y = flight.y = 0f;
        Assert.True(Vector3.Dot(aim.normalized, flight.normalized) > 0.999f, "thrown " + flight + " toward " + aim);

        Host.Wait(4f);
        // After 4 s the ball has hit the floor and is kinematic again at a new spot, with its
        // local z equal to BallPositionZ.
        Assert.True(ball.isKinematic);
        Assert.NotEqual((x, z), (core.BallPositionX, core.BallPositionZ));
        Assert.Equal(core.BallPositionZ, ball.transform.localPosition.z, 3);
    }
}
