/*
 * Tests cover start-up: the opening movie, the login screen, creating a new player, an existing
 * player's return, the power countdown, the tutorial run, the exit dialog and the About text.
 * Play.NewSave gives an empty save, and Play.NewPlayer gives one with a player already created.
 * Several tests edit the save with exact string Replace calls. Those only take effect when the
 * fields appear in exactly that order and with those values.
 */
using Xunit;

// 第 4 步的工作：开场、新玩家登录、老玩家登录、退出框与关于
public class StartTests
{
    [Fact]
    public void OpeningSceneThenLoginScreenAfterTwoSeconds()
    {
        // Output with no "[" means no panel was dumped yet.
        Assert.DoesNotContain("[", Play.Run("wait 1\nshow\n"));
        Assert.Contains("PlayFullScreenMovie: Opening.mp4", Play.Log);
        Assert.StartsWith("[LoginViewUI]\n  Obj_LoginView/Btn_Login [tap]", Play.Run("wait 3\nshow\n"));
    }

    [Fact]
    public void NewPlayerNamesHimselfThenReturnsStraightToTheMenu()
    {
        string save = Play.NewSave();
        string shown = Play.Run("wait 3\ntap Btn_Login\nshow\ntype Label_NickName Tester\ntap Btn_Creat\nwait 4\nshow\n", save);
        Assert.Contains("Obj_NickNameView/Btn_Creat [tap]", shown);
        // Checks begin at the menu dump so that the name is not matched on the create screen.
        string menu = shown.Substring(shown.IndexOf("[MainSceneBottomUI]"));
        Assert.Contains("Label_Name: \"Tester\"", menu);
        Assert.Contains("Label_Manual: \"50\"", menu);
        Assert.DoesNotContain("Exception", Play.Log);

        // A second run on the same save no longer offers character creation, so the name was
        // stored.
        string again = Play.Run(Play.Again + "show\n", save);
        Assert.Contains("Label_Name: \"Tester\"", again);
        Assert.DoesNotContain("Btn_Creat", again);
    }

    // VIP 2 体力上限 60：倒计时到一整点时顶栏的体力加 1
    [Fact]
    public void SpentPowerShowsTheRecoveryCountdownRunningUpToTheVipMaximum()
    {
        string save = Play.NewPlayer();
        string file = Play.SaveFile(save);
        // A Replace that finds no match leaves the file unchanged, and then the countdown
        // assertions fail.
        System.IO.File.WriteAllText(file, System.IO.File.ReadAllText(file).Replace("\"power\":50,\"maxPower\":50,\"vipLevel\":0", "\"power\":45,\"maxPower\":60,\"vipLevel\":2"));
        string shown = Play.Run(Play.Again + "show\nwait 3\nshow\nwait 180\nshow\n", save);
        var times = System.Text.RegularExpressions.Regex.Matches(shown, "Label_EnergyTimeDown: \"(\\d+):(\\d+)\"");
        Assert.Equal(3, times.Count);
        // A label of "44:59" becomes 44*60+59 = 2699 seconds.
        int first = int.Parse(times[0].Groups[1].Value) * 60 + int.Parse(times[0].Groups[2].Value);
        int second = int.Parse(times[1].Groups[1].Value) * 60 + int.Parse(times[1].Groups[2].Value);
        Assert.InRange(first, 44 * 60, 45 * 60);
        // Three seconds of waiting take exactly three seconds off the countdown.
        Assert.Equal(first - 3, second);
        Assert.Contains("Label_Manual: \"45\"", shown);
        Assert.Contains("Label_Manual: \"46\"", shown.Substring(shown.LastIndexOf("[MainSceneTopUI]")));
    }

    // 买体力到满（30 + 20 = 50/50）：倒计时停下，标签清空，顶栏不再变
    [Fact]
    public void PowerBoughtUpToFullStopsTheCountdown()
    {
        string save = Play.NewPlayer();
        string file = Play.SaveFile(save);
        // 2000 coins pays for the purchase, and 30 power leaves room for the bought 20.
        System.IO.File.WriteAllText(file, System.IO.File.ReadAllText(file).Replace("\"coins\":0,\"power\":50", "\"coins\":2000,\"power\":30").Replace("\"rookie\":1", "\"rookie\":-1"));
        string shown = Play.Run(Play.Again + "tap Btn_ManualRecharge\ntap ShopItem0/Obj_Get\nwait 200\nshow\n", save);
        Assert.Contains("Label_Manual: \"50\"", shown);
        // Once power is full, the countdown label is gone from the dump.
        Assert.DoesNotContain("Label_EnergyTimeDown", shown);
    }

    [Fact]
    public void NewPlayerIsLedThroughTheTutorialRunToTheNoviceRewardThenPlaysNormally()
    {
        string save = Play.NewSave();
        // During the tutorial, taps on the battle, store, hero, power and sign-in buttons open
        // nothing. The tutorial run then ends on the settlement screen and the novice reward.
        string shown = Play.Run(Play.Login + "show\ntap Obj_BattleBtn\ntap Obj_StoreBtn\ntap Obj_HeroBtn\ntap Btn_ManualRecharge\ntap Btn_SignIn\nshow\n"
            + "tap Obj_Start\nwait 1\nshow\ntap Item0/Obj_Get\nwait 1\ntap Obj_Sure\nwait 3\nshow\nwait 60\nshow\ntap Obj_Back\nwait 5\nshow\ntap RewardViewUI/Obj_Btn\n", save);
        // The exact tutorial menu dump appears twice, so the split gives three parts, and no other
        // panel may appear between them.
        string[] menu = shown.Split("[MainSceneBottomUI]\n  Obj_StartBtn/Obj_Start [tap]\n[MainSceneTopUI]\n  Label_Name: \"Tester\"");
        Assert.Equal(3, menu.Length); // 引导中主界面只有开始按钮，其余按钮点不开
        Assert.DoesNotMatch("\n\\[\\w+UI\\]", menu[1]);
        Assert.Contains("[MarketViewUI]\n  Obj_MainPageEff/Title: <img_shop_title_shop_prewar>\n  Obj_BackBtn [tap]\n  Obj_SureBtn/Obj_Sure [tap]\n", shown);
        // The tutorial run's HP is 1000000, against 1000 in the normal run checked later.
        Assert.Contains("run: lane 0, HP 1000000/1000000", shown);
        Assert.Contains("[GameSettlementUI]", shown);
        Assert.DoesNotContain("[GameFailUI]", shown);
        Assert.Contains("[RewardViewUI]\n  Label_Description: \"新手礼包\"\n  Obj_Item01/Sprite_Material: <icon_common_gold>\n  Obj_Item01/Label_Count: \"5000\"", shown);
        Assert.Contains("Obj_Btn/Sprite_BtnLaebl: <btn_cm_green_xl_word_receive>", shown);
        string player = System.IO.File.ReadAllText(Play.SaveFile(save));
        Assert.Contains("\"rookie\":-1", player);
        Assert.Contains("\"energyCan\":50", player);
        Assert.Contains("{\"itemId\":20001,\"number\":3}", player);
        // The 5000-coin gift plus the run's coins must land between 5000 and 5099.
        Assert.Matches("\"coins\":50\\d\\d,", player);
        Assert.DoesNotContain("Exception", Play.Log);

        // The same save, replayed after the tutorial, plays stage 1 normally with cards to pick.
        shown = Play.Run(Play.Again + "show\ntap Obj_BattleBtn\nwait 1\ntap Item1/Btn_Select\ntap BattleDetailInfoUI/Btn_Start\nwait 2\nshow\nwait 45\n"
            + "tap Obj_Btns/Btn1\ntap Obj_Btns/Btn2\ntap PopPackGift/Btn_Close\nwait 3\nshow\n", save);
        Assert.Contains("Obj_BattleBtn [tap]", shown);
        Assert.Contains("run: lane 0, HP 1000/1000", shown);
        Assert.Matches("\\[GameSettlementUI\\]\n  Obj_Title: <img_settlement_title>\n  Label_Score: \"\\d+\"", shown);
        Assert.Contains("Card_Parent/0/Obj_Normal [tap]", shown);
    }

    [Fact]
    public void EscapeOpensTheExitDialogWhichClosesOrEnds()
    {
        string shown = Play.Run(Play.Login + "key Escape\nshow\ntap ExitViewUI/Btn_Close\nshow\nkey Escape\ntap ExitViewUI/Btn_Sure\nshow\n");
        string[] parts = shown.Split("[ExitViewUI]");
        // Only the first dump shows the dialog. After closing it, the menu shows without the
        // dialog.
        Assert.Equal(2, parts.Length);
        Assert.Contains("[MainSceneTopUI]", parts[1]);
        Assert.DoesNotContain("[ExitViewUI]", parts[1]);
    }

    [Fact]
    public void AboutShowsTheTextFromTheSdkBridge()
    {
        string shown = Play.Run("wait 3\ntap Btn_About\nshow\n");
        // The dump writes line breaks as a literal backslash-n, so the expected text escapes them
        // the same way.
        Assert.Contains("[AboutUI]\n  Label_Content: \"" + IAPController.instance.GetAbout().Replace("\n", "\\n") + "\"", shown);
    }
}
