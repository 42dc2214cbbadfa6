/*
 * Checks the main menu's screens. Most tests run the player process on a save whose player.json
 * has a JSON change merged in, then split the output at the top bar's header. A few run the game
 * in this process, through Play.LoggedInHere or by hand, to reach state that show doesn't print.
 * Those tests send stderr to a StringWriter, and in finally they reset the engine and restore
 * Console.Error so the next test starts clean.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// 第 6 步的工作：主界面的签到、任务与成就、设置、背包、商店、排行、奖励弹窗与提示框
public class MainMenuTests
{

    // 改存档：把 change（JSON）并入 player.json（测试里给金币、能量罐、道具等）
    static string Edit(string save, string change)
    {
        string file = Play.SaveFile(save);
        JObject o = JObject.Parse(File.ReadAllText(file));
        // Arrays merge by index, so {taskDatas:[a,b]} writes over the first two entries rather
        // than appending; Json.NET also accepts the unquoted names the tests use.
        o.Merge(JObject.Parse(change), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Merge });
        // ToString indents the JSON, so a save rewritten here no longer has the compact text that
        // plain string replacements look for.
        File.WriteAllText(file, o.ToString());
        return save;
    }

    static string NewPlayer(string change)
    {
        string save = Play.NewPlayer();
        return Edit(save, change);
    }

    // 每个 show 从顶栏起算：s[1] 是第一个 show
    static string[] Run(string commands, string save)
    {
        string shown = Play.Run(commands, save);
        Assert.DoesNotContain("Exception", Play.Log);
        return shown.Split("[MainSceneTopUI]");
    }

    static void Has(string shown, params string[] parts)
    {
        foreach (string p in parts) Assert.Contains(p, shown);
    }

    [Fact]
    public void SignInTodayOnceThenTheVipExtraSignInUntilTheServerRefuses()
    {
        string save = Play.NewPlayer();
        string[] s = Run(Play.Again + "tap Btn_SignIn\nshow\ntap Obj_SignBtn\nwait 1\nshow\ntap Obj_ToDo\ntap Obj_SignBtn\nshow\n", save);
        // A new player has signed 0 days, the button reads sign-in, and day 1 pays 500 coins.
        Has(s[1], "本月已签到0天,还可以补签0天\"\n  Obj_SignBtn [tap]\n  Obj_SignBtn/Sprite_SignInBtn: <btn_signin_green_word_signin>", "Day1/SignInItem/Label_Count: \"500\"");
        Has(s[2], "Label_Coin: \"500\"", "\"签到成功\"");
        // Once signed, the button shows the fill-in word, and a further tap is refused for lack of
        // fill-ins.
        Has(s[3], "本月已签到1天,还可以补签0天\"\n  Obj_SignBtn [tap]\n  Obj_SignBtn/Sprite_SignInBtn: <btn_signin_green_word_fill>",
            "Day1/SignInItem/Obj_Signed: \"已签到\"", "\"没有可用补签次数哟\"");
        if (DateTime.Now.Day == 1) return; // 每月1号只能签1天，没有可补签的
        // VIP level 2 with VIPSignAdd 2 allows fill-ins; 60 cans pay for one (60 → 20) and leave
        // too few for the next.
        Edit(save, "{vipLevel:2,energyCan:60,SignIn:{VIPSignAdd:2}}");
        s = Run(Play.Again + "tap Btn_SignIn\ntap Obj_SignBtn\ntap Obj_ToDo\nwait 1\nshow\ntap Obj_SignBtn\nshow\n", save);
        Has(s[1], "Label_Energy: \"20\"", "本月已签到2天,还可以补签1天", "Day2/SignInItem/Label_Count: \"10\"\n  Days/Day2/SignInItem/Obj_Double");
        Has(s[2], "Label_Description: \"能量罐不足\"");
    }

    [Fact]
    public void TasksAndAchievementsShowProgressAndOnlyAFinishedTaskIsClaimed()
    {
        // Task 1 finished at 1/1 and task 3 at 4/10, merged over the first two task entries.
        string save = NewPlayer("{taskDatas:[{taskId:1,progress:1,targetProgress:1},{taskId:3,progress:4,targetProgress:10}]}");
        string[] s = Run(Play.Again + "tap Btn_Task\nshow\ntap Obj_BtnFlag/Btn_Achievement\nshow\ntap Obj_BtnFlag/Btn_Task\ntap TaskItem0/Obj_GetBtn\nwait 1\nshow\ntap Obj_ToDo\nshow\n", save);
        Has(s[1], "TaskItem0/Label_Title: \"无尽挑战\"", "TaskItem0/Obj_GetBtn [tap]", "TaskItem1/Label_Title: \"初战告捷\"", "TaskItem1/FillAmt_Progress: <img_mission_bar 0>");
        // Only the finished row gets a claim button.
        Assert.DoesNotContain("TaskItem1/Obj_GetBtn [tap]", s[1]);
        // 4 of 10 draws the achievement bar at 0.4.
        Has(s[2], "AchieveGrid/TaskItem0/FillAmt_Progress: <img_mission_bar 0.4>", "AchieveGrid/TaskItem1/Label_Title: \"高分达人\"");
        Assert.DoesNotContain("Obj_GetBtn [tap]", s[2]);
        Has(s[3], "Label_Coin: \"1000\"\n  Label_Energy: \"5\"", "\"领取成功\"");
        Has(s[4], "TaskItem0/Label_Title: \"初战告捷\"");
        // The claimed task leaves the list.
        Assert.DoesNotContain("无尽挑战", s[4]);
    }

    // 任务、成就比池子的行少，再打开时又多了（服务器重发任务表；离线服务器的表只会越领越少，进程内改 TaskInfo）：先前多出的行还能用上
    [Fact]
    public void TaskAndAchievementRowsLeftOverByAShortListServeALongerOneLater()
    {
        TextWriter err = Console.Error;
        var log = new StringWriter();
        var shown = new StringWriter();
        Console.SetError(log);
        try
        {
            Commands player = Play.LoggedInHere(Play.NewPlayer(), shown);
            // Copied first so the full list can be handed back after the short reload.
            var all = new List<S2C_TaskInfoMessage>(CoreDataManager.TaskInfo.Values);
            CoreDataManager.Instance.InitTaskInfo(all.FindAll(t => t.taskId != 2 && t.taskId != 5));
            UIManager.GetUI<TaskAndAchievementUI>().ShowUp(); // 顶栏的任务键会先向服务器要任务表：这里直接打开
            // Opening each tab once builds rows for the short lists before the screen closes.
            Play.Lines(player, "wait 1\ntap Obj_BtnFlag/Btn_Achievement\ntap Obj_BtnFlag/Btn_Task\ntap TaskAndAchievementUI/Obj_BackBtn");
            CoreDataManager.Instance.InitTaskInfo(all);
            Play.Lines(player, "tap Btn_Task\nshow\ntap Obj_BtnFlag/Btn_Achievement\nshow");
        }
        finally { EngineLoop.Reset(); Console.SetError(err); }
        Has(shown.ToString(), "Obj_TaskGrid/TaskItem1/Label_Title: \"初战告捷\"", "Obj_AchieveGrid/TaskItem1/Label_Title: \"高分达人\"");
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void SettingsSwitchesAreKeptAndExitEndsTheGame()
    {
        string save = Play.NewPlayer();
        string[] s = Run(Play.Again + "tap Btn_Setting\nshow\ntap Obj_MusicBtn\ntap Obj_SoundBtn\ntap Obj_SoundBtn\nshow\ntap SettingUI/Btn_Close\nshow\n", save);
        Has(s[1], "Sprite_MusicBg: <img_setting_line_on>");
        Has(s[2], "Sprite_MusicBg: <img_setting_line_off>\n  Obj_MusicBtn [tap]\n  Sprite_SoundBg: <img_setting_line_on>");
        Assert.DoesNotContain("[SettingUI]", s[3]);
        // One music tap turns music off and two sound taps leave sound on; both settings land in
        // PlayerPrefs.json.
        Has(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")), "\"OpenBGMusic\": 0", "\"OpenSoundEffect\": 1");
        s = Run(Play.Again + "tap Btn_Setting\nshow\ntap Btn_Exit\nshow\n", save);
        // Exit ends the game before the second show, leaving only one screen.
        Assert.Equal(2, s.Length);
        Has(s[1], "Sprite_MusicBg: <img_setting_line_off>");
        Has(Play.Log, "PaySDK: exit");
    }

    [Fact]
    public void BagShowsItemsAndSellingPaysCoins()
    {
        // Three stones 20001 and one 20002, merged over the empty item list.
        string save = NewPlayer("{items:[{itemId:20001,number:3},{itemId:20002,number:1}]}");
        string[] s = Run(Play.Again + "tap Obj_FloatBtns/Btn_Bag\ntap Btn_Item\nshow\ntap Obj_ItemDetail_Sell\ntap Obj_ItemSell_Add\ntap Obj_ItemSell_Add\n"
            + "tap Obj_ItemSell_Add\ntap Obj_ItemSell_Reduce\nshow\ntap Btn_ItemSell_Sell\nwait 1\nshow\ntap Obj_ToDo\ntap Obj_Back\nshow\n", save);
        Has(s[1], "ItemViewItem/Label_Count: \"3\"", "Label_ItemName: \"初级进化石\"\n  Obj_ItemDetailInfo/Label_ItemCount: \"3\"");
        // Three adds and one reduce leave 2 to sell, returning 200, so each stone sells for 100
        // coins.
        Has(s[2], "Label_ItemSell_CurrCount: \"2\"", "Label_ItemSell_Return: \"200\"");
        Has(s[3], "Label_Coin: \"200\"", "\"出售成功: \"", "ItemViewItem/Label_Count: \"1\"");
        // Selling 2 of 3 leaves one stone, so no row counts 3.
        Assert.DoesNotContain("Label_Count: \"3\"", s[3]);
        Assert.DoesNotContain("[BagUI]", s[4]);
    }

    // 物品表还没收到（服务器发来的 itemBack 为空）：背包照样打开，只是空的
    [Fact]
    public void BagOpensEmptyBeforeTheItemListCame()
    {
        string save = Play.NewPlayer();
        // A plain text replace, because Edit's merge ignores null values by default; the fresh
        // save still has the compact text to match.
        File.WriteAllText(Play.SaveFile(save), File.ReadAllText(Play.SaveFile(save)).Replace("\"items\":[]", "\"items\":null"));
        string[] s = Run(Play.Again + "tap Obj_FloatBtns/Btn_Bag\nshow\n", save);
        Has(s[1], "[BagUI]\n  Obj_MainPageEffPa/Title: <img_bag_title_bag>\n  Obj_BtnL/Btn_Hero [tap]");
        Assert.DoesNotContain("ItemViewItem", s[1]);
    }

    [Fact]
    public void ShopsSellForCoinsOrEnergyCansRefuseWhenShortAndHoldTheDailyLimit()
    {
        string save = Play.NewPlayer();
        string[] s = Run(Play.Again + "tap Obj_StoreBtn\nshow\ntap Btn_Coin\nshow\ntap ShopItem0/Obj_Get\nshow\n", save);
        Has(s[1], "<img_shop_title_shop>\n  Obj_BackBtn [tap]\n  Obj_LBtn/Btn_Bag [tap]\n  Btn_Recharge [tap]\n  Btn_Manual [tap]\n  Btn_Coin [tap]");
        // First coin-shop item: 10000 coins for 50 cans, which the new player can't pay.
        Has(s[2], "\"购买10000金币\"\n  Obj_MainView/Obj_Grid/ShopItem0/Label_Price: \"50\"");
        Has(s[3], "Label_Description: \"能量罐不足\"");
        Edit(save, "{energyCan:320,power:10,rookie:11}"); // 引导已完成：提示框有关闭按钮
        string buy = "tap ShopItem0/Obj_Get\ntap Obj_ToDo\n";
        // Five buys at 50 cans each leave 320 − 250 = 70 cans and 50000 coins. The sixth hits the
        // daily limit, and then the manual shop opens.
        s = Run(Play.Again + "tap Btn_CoinRecharge\n" + buy + buy + buy + buy + buy + "wait 1\nshow\ntap ShopItem0/Obj_Get\nshow\ntap WarnPageUI/Obj_CloseBtn\n"
            + "tap CoinViewUI/Obj_BackBtn\ntap Btn_Manual\nshow\ntap ShopItem1/Obj_Get\nwait 1\nshow\n", save);
        Has(s[1], "Label_Coin: \"50000\"\n  Label_Energy: \"70\"");
        Has(s[2], "Label_Description: \"已达今日购买上限\"\n  Obj_CloseBtn [tap]");
        // Manual shop prices: item 0 costs coins, item 1 costs cans.
        Has(s[3], "ShopItem0/Label_Price: \"2000\"\n  Obj_MainView/Obj_Grid/ShopItem0/Icon_Price: <icon_common_gold>", "ShopItem1/Label_Price: \"20\"");
        // Item 1 takes 20 cans, 70 → 50.
        Has(s[4], "Label_Manual: \"60\"", "Label_Energy: \"50\"", "\"购买成功\"");
    }

    // src 里没有打开 RankingUI 的地方：登录（rank/showRank 填 RankInfo）后在进程内直接 ShowUp；
    // 离线服务器只排自己，多于三人的排行在进程内填进 RankInfo，上滑列表看第4、5名
    [Fact]
    public void RankingFilledAtLoginShowsTheListAndTheOwnRank()
    {
        TextWriter err = Console.Error;
        var log = new StringWriter();
        var shown = new StringWriter();
        var scrolled = new StringWriter();
        Console.SetError(log);
        try
        {
            // Started by hand rather than with LoggedInHere because the save is new: Play.Login
            // creates the player Tester.
            EngineLoop.Reset();
            Application.SetPersistentDataPath(Play.NewSave());
            var player = new Commands(shown);
            Scenes.Start("MediaController");
            foreach (string line in Play.Login.Split('\n')) player.Run(line);
            // The offline server ranks only this player.
            Assert.Single(CoreDataManager.RankInfo.rankList);
            UIManager.GetUI<RankingUI>().ShowUp();
            player.Run("wait 1");
            player.Run("show");
            UIManager.GetUI<RankingUI>().Hide();
            // Five players scoring 500, 400, 300, 200 and 100, so the fourth is P4 with 200.
            CoreDataManager.RankInfo = new S2C_RankInfo { rankList = new RankInfoData[5] };
            for (int i = 0; i < 5; i++) CoreDataManager.RankInfo.rankList[i] = new RankInfoData { id = i + 1, nickName = "P" + (i + 1), score = 500 - i * 100 };
            UIManager.GetUI<RankingUI>().ShowUp();
            player.Run("wait 1");
            // A fresh writer, so the scrolled list is checked apart from the first screen.
            player = new Commands(scrolled);
            // Dragging the list up 250 brings rows 4 and 5 into view.
            player.Run("drag Obj_MainView 0 250");
            player.Run("show");
        }
        finally { EngineLoop.Reset(); Console.SetError(err); }
        string s = shown.ToString();
        Has(s, "[RankingUI]\n  Obj_SelfRanking/Label_Description: \"当前排名 : 1\"", "RankItem0/Obj_NumPic/Sprite_Num: <img_rank_number_1>",
            "RankItem0/Label_Description: \"第1名得分 : 0\"\n  Obj_MainView/Obj_Grid/RankItem0/Label_NickName: \"Tester\"");
        // One ranked player makes one row.
        Assert.DoesNotContain("RankItem1", s);
        Has(scrolled.ToString(), "Label_Description: \"第4名得分 : 200\"", "Label_NickName: \"P4\"", "Obj_NumLabel/Label_Num: \"4\"");
        Assert.DoesNotContain("Exception", log.ToString());
    }

    // 音乐关了再打开：背景音乐的音量回到 1（show 不打印音量，进程内读 SoundManager 的背景音乐）
    [Fact]
    public void MusicSwitchedOffAndOnAgainIsHeardAgain()
    {
        TextWriter err = Console.Error;
        Console.SetError(new StringWriter());
        try
        {
            Play.Lines(Play.LoggedInHere(Play.NewPlayer(), new StringWriter()), "tap Btn_Setting\ntap Obj_MusicBtn\ntap Obj_MusicBtn");
            // GetField returns null if the private field's name changes, and the test then fails
            // on GetValue.
            object music = typeof(SoundManager).GetField("m_asBGMusic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SoundManager.instance);
            Assert.Equal(1f, ((AudioSource)music).volume);
        }
        finally { EngineLoop.Reset(); Console.SetError(err); }
    }

    // 物理步长与帧长不同（这里每帧两个物理步）：顶栏的体力倒计时仍按真实时间走，等 3 秒少 3 秒
    [Fact]
    public void PowerCountdownKeepsRealTimeWhenPhysicsStepsDifferFromFrames()
    {
        string save = NewPlayer("{power:45}");
        TextWriter err = Console.Error;
        var shown = new StringWriter();
        Console.SetError(new StringWriter());
        try
        {
            Commands player = Play.LoggedInHere(save, shown);
            Time.fixedDeltaTime = 0.01f;
            Play.Lines(player, "show\nwait 3\nshow");
        }
        finally { EngineLoop.Reset(); Console.SetError(err); }
        var times = System.Text.RegularExpressions.Regex.Matches(shown.ToString(), "Label_EnergyTimeDown: \"(\\d+):(\\d+)\"");
        Assert.Equal(2, times.Count);
        // Converts mm:ss to seconds, e.g. 04:10 → 250; the second reading must be exactly 3 lower.
        int first = int.Parse(times[0].Groups[1].Value) * 60 + int.Parse(times[0].Groups[2].Value);
        Assert.Equal(first - 3, int.Parse(times[1].Groups[1].Value) * 60 + int.Parse(times[1].Groups[2].Value));
    }

    // 奖励弹窗：主界面 → 关卡地图的星级宝箱；星数不够只能返回，够了领取（“领取成功”是不带关闭的提示框）
    [Fact]
    public void StarRewardPopupOnTheMapOnlyClosesOrClaims()
    {
        string save = Play.NewPlayer();
        // The map has no top bar, so the whole output is piece 0. Splitting it at the popup header
        // gives two pieces: the popup showed once and the back button closed it.
        string[] r = Run(Play.Again + "tap Obj_BattleBtn\ntap Obj_GetRewardBtn\nshow\ntap RewardViewUI/Obj_Btn\nshow\n", save)[0].Split("[RewardViewUI]");
        Assert.Equal(2, r.Length);
        Has(r[1], "\"累计获得3颗星(0/3)\"\n  Obj_Item01/Sprite_Material: <icon_common_gold>\n  Obj_Item01/Label_Count: \"2000\"", "Sprite_BtnLaebl: <btn_cm_red_xl_word_back>");
        // Merges star 3 into the first starGet entry, enough for the 3-star chest.
        Edit(save, "{starGet:[{star:3}]}");
        // Each show here prints the map, so pieces 1 to 3 are the three screens.
        r = Run(Play.Again + "tap Obj_BattleBtn\ntap Obj_GetRewardBtn\nshow\ntap RewardViewUI/Obj_Btn\nwait 1\nshow\ntap Obj_ToDo\nshow\n", save)[0].Split("[BattleMapUI]");
        Has(r[1], "(3/3)\"", "Sprite_BtnLaebl: <btn_cm_green_xl_word_receive>");
        Has(r[2], "[WarnPageUI]\n  Label_Description: \"领取成功\"\n  Obj_View01/Obj_ToDo [tap]");
        Assert.DoesNotContain("RewardViewUI", r[2]);
        // After claiming, the popup moves on to the 6-star chest at 3/6.
        Has(r[3], "[RewardViewUI]\n  Label_Description: \"累计获得6颗星(3/6)\"");
        // The 2000-coin reward reached the save.
        Has(File.ReadAllText(Play.SaveFile(save)), "\"coins\":2000,");
    }
}
