/*
 * Checks purchases in the player process with the billing SDK not paying. Each test builds a save
 * through Save, runs a script with Shows so the output splits per show, and reads player.json
 * afterwards to see what was or wasn't granted. One test runs in this process instead, so it can
 * change static activity data for that run. Zone sets the player's time zone so its clock stands
 * at a chosen hour.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// 第 6 步的工作（玩家进程）：充值与月卡、VIP、礼包、战前商店、活动；计费 SDK 不付款
public class PurchaseTests
{

    // 登录过的老玩家（新手引导已完成），存档按 edit 改好
    static string Save(Action<JObject> edit, string tz = null)
    {
        string save = Play.NewPlayer(tz);
        string file = Play.SaveFile(save);
        JObject p = JObject.Parse(File.ReadAllText(file));
        // rookie -1 replaces the 11 that NewPlayer wrote; edit runs after it and may still change
        // it.
        p["rookie"] = -1;
        edit(p);
        File.WriteAllText(file, p.ToString());
        return save;
    }

    // 每次 show 的输出各为一段（[0] 为第一次 show 之前）
    static string[] Shows(string commands, string save, string tz = null)
    {
        // After each show, an unknown mark command makes the player print its error line, which
        // serves as the separator: "show\nshow\n" gives three pieces. Only "show\n" is marked, so
        // a final show without a newline starts no new piece.
        return Play.Run(commands.Replace("show\n", "show\nmark\n"), save, tz).Split("? unknown command: mark\n");
    }

    // 玩家进程的时区：它的本地时间在 hour 点（分钟同现在，日期同 UTC）
    static string Zone(int hour)
    {
        int offset = hour - DateTime.UtcNow.Hour;
        // Etc/GMT names flip the sign: UTC 06:20 with hour 14 gives offset 8 and Etc/GMT-8, local
        // time 14:20. Offset 0 gives Etc/GMT+0.
        return "Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset);
    }

    static JObject Player(string save) { return JObject.Parse(File.ReadAllText(Play.SaveFile(save))); }

    [Fact]
    public void RechargeShowsVipProgressAndMonthCardWhoseDailyEnergyComesOnceADay()
    {
        // Ten days left and an end date ten and a half days ahead, so today's 100 cans are due at
        // login.
        string save = Save(p => { p["money"] = 120; p["vipLevel"] = 1; p["monthCardLeftDays"] = 10;
            p["monthCardDate"] = DateTime.Now.AddDays(10.5).ToString("yyyy-MM-dd HH:mm:ss"); });
        string[] shown = Shows(Play.Again + "wait 1\nshow\ntap Obj_ToDo\ntap Btn_EnergyRecharge\nshow\ntap Item1/Obj_Get\nwait 1\nshow\n", save);
        Assert.Contains("成功领取100能量罐", shown[0]);
        Assert.Contains("Label_Energy: \"100\"", shown[0]);
        Assert.Contains("Label_VipDescription: \"再充值18元\\n即可升级vip等级至vip 2\"", shown[1]);
        // VIP progress of 6 out of 24 draws the bar at 0.25 and leaves 24 − 6 = 18 to go.
        Assert.Contains("FillAmt_VipProgres: <img_vip_progress 0.25>\n  Label_VipProgres: \"6\"\n  Label_VipMax: \"24\"", shown[1]);
        Assert.Contains("Item0/Label_Title: \"月卡\"", shown[1]);
        Assert.Contains("Item0/Label_Days: \"剩余:10天\"", shown[1]);
        Assert.Contains("Item1/Label_Price: \"6元\"", shown[1]);
        Assert.Contains("Label_Description: \"支付失败\"", shown[2]);
        Assert.DoesNotContain("[MaskViewUI]", shown[2]);
        Assert.Contains("Label_Energy: \"100\"", shown[2]);
        // The unpaid recharge leaves the saved money at 120.
        Assert.Equal(120, (int)Player(save)["money"]);
        Assert.DoesNotContain("Exception", Play.Log);

        // A second login on the same day gives no daily cans again.
        string again = Play.Run(Play.Again + "wait 1\nshow\n", save);
        Assert.DoesNotContain("成功领取", again);
        Assert.Contains("Label_Energy: \"100\"", again);
    }

    [Fact]
    public void VipGiftOfTheOwnLevelIsGrantedOnceAndAHigherOneRefused()
    {
        // Money 60 at VIP 1: the level 1 gift can be claimed, the level 2 gift can't.
        string save = Save(p => { p["money"] = 60; p["vipLevel"] = 1; });
        string[] shown = Shows(Play.Again + "tap Btn_EnergyRecharge\ntap Btn_Privilege\nshow\ntap VipViewUI/Btn_Get\ntap Obj_ToDo\nwait 1\nshow\n"
            + "tap VipViewUI/Btn_Get\nshow\ntap Obj_ToDo\ntap VipViewUI/Btn_Right\ntap VipViewUI/Btn_Get\nshow\n", save);
        Assert.Contains("Label_Level: \"VIP 1\"\n  Label_Privilege: \"体力上限增加5", shown[0]);
        Assert.Contains("GiftIconItem/Label_Count: \"5000\"", shown[0]);
        Assert.DoesNotContain("Obj_Got", shown[0]);
        // Claiming the VIP 1 gift pays 5000 coins and marks it taken.
        Assert.Contains("Label_Coin: \"5000\"", shown[1]);
        Assert.Contains("Obj_Got: \"已领取\"", shown[1]);
        // A second claim is refused, and so is the VIP 2 gift.
        Assert.Contains("Label_Description: \"VIP礼包已领取\"", shown[2]);
        Assert.Contains("Label_Level: \"VIP 2\"", shown[3]);
        Assert.Contains("Label_Description: \"VIP等级不足\"", shown[3]);
        Assert.Equal(5000, (int)Player(save)["coins"]);
        Assert.DoesNotContain("Exception", Play.Log);
    }

    [Fact]
    public void GiftPacksShowTheirContentsAndAnUnpaidPackGrantsNothing()
    {
        string save = Save(p => { });
        string[] shown = Shows(Play.Again + "tap Btn_Gift\nshow\ntap 50001/Obj_Buy\nwait 1\nshow\n", save);
        // Pack 50001 costs 6 and holds 20000 coins.
        Assert.Contains("50001/Label_Price: \"6元\"\n  Obj_PacksPa/50001/Sprite_Icon: <icon_mall_gift>\n  Obj_PacksPa/50001/Obj_IconsPa/GiftIconItem/Sprite_Icon: <icon_common_gold>\n"
            + "  Obj_PacksPa/50001/Obj_IconsPa/GiftIconItem/Label_Count: \"20000\"", shown[0]);
        Assert.Contains("50004/Obj_IconsPa/GiftIconItem/Sprite_Icon: <icon_hero03>", shown[0]);
        Assert.Contains("Label_Description: \"支付失败\"", shown[1]);
        Assert.DoesNotContain("[MaskViewUI]", shown[1]);
        Assert.Equal(0, (int)Player(save)["coins"]);
        Assert.DoesNotContain("Exception", Play.Log);
    }

    [Fact]
    public void BuffShopSellsForCoinsRefusesWhenShortAndStartsTheRun()
    {
        string save = Save(p => p["coins"] = 2000);
        // Buys item 1 and item 0, tries item 1 again with too few coins, closes the prompt and
        // starts the run.
        string[] shown = Shows(Play.Again + "tap Obj_Start\nwait 1\nshow\ntap Item1/Obj_Get\ntap Item0/Obj_Get\nwait 1\nshow\ntap Item1/Obj_Get\nshow\n"
            + "tap Obj_ToDo\ntap Obj_Sure\nwait 2\nshow\n", save);
        Assert.Contains("Item0/Label_Title: \"随机Buff\"", shown[0]);
        Assert.DoesNotContain("Label_Count", shown[0]);
        Assert.DoesNotContain("Label_Random", shown[0]);
        Assert.Contains("Item1/Obj_Mark/Label_Count: \"1\"", shown[1]);
        Assert.Contains("Obj_Random/Label_Random: \"", shown[1]);
        // 2000 − 1800 for the two buys leaves 200.
        Assert.Contains("Label_Coin: \"200\"", shown[1]);
        Assert.Contains("Label_Description: \"金币不足\"", shown[2]);
        Assert.Contains("[MainGameUI]", shown[3]);
        JObject p = Player(save);
        Assert.Equal(45, (int)p["power"]);
        // Once the run starts, the save lists buff 90001 first.
        Assert.Equal(90001, (int)p["buffList"][0]);
        Assert.DoesNotContain("Exception", Play.Log);
    }

    [Fact]
    public void ActivitiesClaimAReachedSpendTierOnceAndThePowerGiveAwayOnlyInItsHours()
    {
        string tz = Zone(14); // 14:00-15:59 不在领取时间内
        // 60 at dailyData index 11 makes the first spend tier claimable.
        string save = Save(p => { p["power"] = 40; p["dailyData"][11] = 60; }, tz);
        string[] shown = Shows(Play.Again + "tap Btn_Activity\nshow\ntap ACDetaikViewItem/Btn_Get\nwait 1\nshow\ntap Obj_ToDo\n"
            + "tap Obj_View01/Btn_Get\nwait 1\nshow\n", save, tz);
        Assert.Contains("Label_Name: \"充值有礼\"", shown[0]);
        Assert.Contains("Label_Name: \"体力大放送\"", shown[0]);
        Assert.Contains("Label_Name: \"消费能量罐\"", shown[0]);
        Assert.Contains("ACDetaikViewItem/Label_Decsription: \"累计充值6元\"", shown[0]);
        Assert.Contains("Btn_Get: <btn_common_list_green_s>\n  Obj_MainView/Obj_Table/ActivityItem/Obj_Tween/Obj_View02/Obj_View02_Grid/ACDetaikViewItem/Btn_Get [tap]", shown[0]);
        Assert.Contains("Label_Description: \"领取成功!\"", shown[1]);
        // The claim pays 10 cans, and the button is no longer green.
        Assert.Contains("Label_Energy: \"10\"", shown[1]);
        Assert.DoesNotContain("ACDetaikViewItem/Btn_Get: <btn_common_list_green_s>", shown[1]);
        // 领取时间外按钮是灰的（碰撞体关闭），点不到
        Assert.Contains("? Btn_Get can't be tapped now", shown[2]);
        Assert.Contains("Label_Manual: \"40\"", shown[2]);
        // Outside the hours, the save's power stays 40.
        Assert.Equal(40, (int)Player(save)["power"]);
        Assert.DoesNotContain("Exception", Play.Log);
    }

    // 充值、消费活动配成可单独领取（downType 0；表里两者都是 1，进程内改）：各领各的奖励，重开界面后点一次只领一次
    [Fact]
    public void SpendActivitiesClaimableAsAWholeClaimTheirOwnRewardOnceATap()
    {
        // 10 at dailyData index 10 and 60 at index 11 reach the first tier of each spend activity.
        string save = Save(p => { p["dailyData"][10] = 10; p["dailyData"][11] = 60; });
        TextWriter err = Console.Error;
        var log = new StringWriter();
        var shown = new StringWriter();
        Console.SetError(log);
        StaticActiviyRMBSSpendData rmb = null;
        StaticActiviyECSpendData ec = null;
        try
        {
            Commands player = Play.LoggedInHere(save, shown);
            rmb = CoreStaticDataManager.instance.DicStaticActivityRMBSpendData[0];
            ec = CoreStaticDataManager.instance.DicStaticActivityECSpendData[0];
            // downType is changed on the shared static rows for this run only; the finally block
            // puts both back to 1.
            rmb.downType = ec.downType = 0;
            // Opens, closes and reopens the activity screen, claims the first activity, confirms,
            // then claims the one at ActivityItem#3.
            Play.Lines(player, "tap Btn_Activity\ntap ActivityUI/Obj_BackBtn\nwait 1\ntap Btn_Activity\ntap ActivityItem/Obj_Tween/Obj_View01/Btn_Get\nwait 1\nshow\n"
                + "tap Obj_ToDo\ntap ActivityItem#3/Obj_Tween/Obj_View01/Btn_Get\nwait 1\nshow");
        }
        finally
        {
            // rmb is set only once the lookups have succeeded, so a failure before them skips the
            // restore.
            if (rmb != null) rmb.downType = ec.downType = 1;
            EngineLoop.Reset();
            Console.SetError(err);
        }
        string[] s = shown.ToString().Split("[MainSceneTopUI]");
        Assert.Contains("Label_Energy: \"10\"", s[1]);
        Assert.Contains("Label_Description: \"领取成功!\"", s[1]);
        // The second claim pays 500 coins.
        Assert.Contains("Label_Coin: \"500\"", s[2]);
        Assert.Contains("Label_Description: \"领取成功!\"", s[2]);
        JObject p = Player(save);
        // The flags at dailyData indexes 12 and 13 each read 1: one claim per activity.
        Assert.Equal(1, (int)p["dailyData"][13]);
        Assert.Equal(1, (int)p["dailyData"][12]);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    // 领取时间内（12:01-13:59）：重开活动界面后点一次只发一次请求
    [Fact]
    public void ThePowerGiveAwayInItsHoursIsOneRequestATapAfterReopeningTheScreen()
    {
        // For example, at UTC minute 40, Zone(12) gives local 12:40, with 80 minutes of the window
        // left.
        string tz = Zone(DateTime.UtcNow.Minute < 30 ? 13 : 12); // 半小时以上都在领取时间内
        string save = Save(p => p["power"] = 40, tz);
        string[] shown = Shows(Play.Again + "tap Btn_Activity\ntap ActivityUI/Obj_BackBtn\nwait 1\ntap Btn_Activity\ntap Obj_View01/Btn_Get\nwait 1\nshow\n", save, tz);
        Assert.Contains("Label_Description: \"领取成功!\"", shown[0]);
        // One claim adds 30: 40 → 70.
        Assert.Contains("Label_Manual: \"70\"", shown[0]);
        Assert.Equal(70, (int)Player(save)["power"]);
        Assert.DoesNotContain("Exception", Play.Log);
    }
}
