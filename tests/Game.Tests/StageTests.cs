/*
 * Tests drive the game UI with a text script of taps, waits, key presses and show commands through
 * Play.Run. Each test runs against a save made by Save: it takes a new player from Play.NewPlayer,
 * sets rookie to 11, and applies regex edits to the save file. Assertions look for panels in the
 * text the run returns, split at panel headers so each dump is checked separately. The raw save
 * JSON is read afterwards to check what was stored. Run also fails any test whose log contains
 * "Exception".
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// 第 9 步的工作：关卡地图、星级奖励、关卡详情、胜利与无尽模式的结算（翻牌、一键领取、VIP牌）、首次三星奖励
public class StageTests
{
    /// <summary>
    /// Stage1 builds on Map: it selects the first stage, starts it, and waits long enough for the
    /// settlement screen to appear in the later dumps.
    /// </summary>
    const string Map = Play.Again + "tap Obj_BattleBtn\nwait 1\n";
    const string Stage1 = Map + "tap Item1/Btn_Select\ntap BattleDetailInfoUI/Btn_Start\nwait 45\n";

    // 新玩家（新手引导已完成），存档里按 (正则, 替换) 改好再玩
    static string Save(params string[] edits)
    {
        string save = Play.NewPlayer();
        // The rookie value is overwritten first, even if negative, and the caller's edits run
        // after it, so an edit can still change rookie.
        string file = Play.SaveFile(save), json = Regex.Replace(File.ReadAllText(file), "\"rookie\":-?\\d+", "\"rookie\":11");
        // Edits must come in pattern and replacement pairs. For example, ("\"power\":\\d+",
        // "\"power\":3") turns any stored power into 3.
        for (int i = 0; i < edits.Length; i += 2) json = Regex.Replace(json, edits[i], edits[i + 1]);
        File.WriteAllText(file, json);
        return save;
    }

    static string Player(string save) => File.ReadAllText(Play.SaveFile(save));

    static string Run(string commands, string save)
    {
        string shown = Play.Run(commands, save);
        Assert.DoesNotContain("Exception", Play.Log);
        return shown;
    }

    [Fact]
    public void MapShowsStagesLockedOnesMarkedDragsAndGoesBack()
    {
        // Only the first two dumps contain the map, so the split gives three parts. shown[1] holds
        // the first map dump. shown[2] holds the dump after tapping the locked Item2 and the dump
        // after going back.
        string[] shown = Run(Map + "show\ndrag Obj_Drag -300 0\ntap Item2/Btn_Select\nshow\ntap Obj_BackBtn\nwait 1\nshow\n", Save()).Split("[BattleMapUI]");
        Assert.Contains("MapItems/Item1/Obj_Main: <img_round_01>\n  MapItems/Item1/Obj_Num01: <img_game_batter_number_1_blue>\n  MapItems/Item1/Btn_Select [tap]", shown[1]);
        Assert.Contains("MapItems/Item2/Obj_Main: <img_round_mark_02>", shown[1]);
        Assert.DoesNotContain("Obj_Star01", shown[1]);
        Assert.DoesNotContain("Obj_NoticeStars", shown[1]);
        Assert.DoesNotContain("[BattleDetailInfoUI]", shown[2]); // 未解锁的关卡打不开
        Assert.Contains("[MainSceneBottomUI]", shown[2]);
        Assert.Equal(3, shown.Length);
    }

    [Fact]
    public void StarRewardIsClaimedOnceThenTheNextShowsUnavailable()
    {
        // The three pairs give stage 1 three stars and change the first scene entry and the
        // battleScene value.
        string save = Save("\\{\"sceneId\":1,\"star\":0\\}", "{\"sceneId\":1,\"star\":3}", "\"scene\":\\[0", "\"scene\":[1", "\"battleScene\":1", "\"battleScene\":2");
        string shown = Run(Map + "show\ntap Obj_GetRewardBtn\nshow\ntap RewardViewUI/Obj_Btn\nshow\ntap Obj_ToDo\nshow\ntap RewardViewUI/Obj_Btn\ntap Obj_GetRewardBtn\nshow\n", save);
        Assert.Contains("MapItems/Item1/Obj_Star03: <img_round_star>", shown);
        Assert.Contains("MapItems/Item2/Obj_Main: <img_round_02>", shown);
        Assert.Contains("Obj_GetRewardBtn/Obj_NoticeStars", shown);
        Assert.Contains("Label_Description: \"累计获得3颗星(3/3)\"\n  Obj_Item01/Sprite_Material: <icon_common_gold>\n  Obj_Item01/Label_Count: \"2000\"", shown);
        Assert.Contains("Sprite_BtnLaebl: <btn_cm_green_xl_word_receive>", shown);
        Assert.Contains("Label_Description: \"领取成功\"", shown);
        // The six-star reward shows up twice: once after moving on from the claimed reward, and
        // again when the reward button is tapped a second time.
        Assert.Equal(2, Regex.Matches(shown, "累计获得6颗星\\(3/6\\)").Count);
        Assert.Equal(2, Regex.Matches(shown, "btn_cm_red_xl_word_back").Count);
        // The claim is checked in the save file as well as on screen.
        Assert.Contains("\"starRewardGet\":3", Player(save));
        Assert.Contains("\"coins\":2000", Player(save));
        Assert.Contains("\"energyCan\":20", Player(save));
    }

    [Fact]
    public void StageDetailsStartTheRunOrShowThePowerRefusal()
    {
        // With only 3 power, starting a stage gives the refusal, and no run line is ever printed.
        string shown = Run(Map + "tap Item1/Btn_Select\nshow\ntap BattleDetailInfoUI/Btn_Start\nshow\n", Save("\"power\":\\d+", "\"power\":3"));
        Assert.Contains("[BattleDetailInfoUI]\n  Sprite_Icon: <img_round_info_01>\n  Label_Name: \"第1关\"\n  Label_Star01: \"得分达到100\"\n"
            + "  Label_Star02: \"不复活通关\"\n  Label_Star03: \"受击不超过3次\"\n  Obj_Reward01: <icon_item_01>", shown);
        Assert.Contains("[WarnPageUI]\n  Label_Description: \"体力不足\"", shown);
        Assert.DoesNotContain("run:", shown);

        string save = Save();
        shown = Run(Map + "tap Item1/Btn_Select\ntap BattleDetailInfoUI/Btn_Start\nwait 2\nshow\n", save);
        Assert.StartsWith("[MainGameUI]", shown);
        Assert.Contains("\nrun: lane 0, HP 1000/1000", shown);
        // A new player has 50 power (see StartTests), so 45 means one stage start costs 5.
        Assert.Contains("\"power\":45", Player(save));
    }

    [Fact]
    public void WonStageShowsScoreAndCardsPicksOneAndGetsAllForEnergyCansOrIsRefused()
    {
        string save = Save("\"scene\":\\[0", "\"scene\":[1");
        // Cards 2, 3 and 4 are tapped before the wait and card 1 after it. The split gives one
        // part per settlement dump: parts[1] before any pick, parts[2] after the picks, parts[3]
        // after the VIP card, and parts[4] after get-all plus the map reached by going back.
        string shown = Run(Stage1 + "show\ntap Card_Parent/2/Obj_Normal\ntap Card_Parent/3/Obj_Normal\ntap Card_Parent/4/Obj_Normal\nwait 1\n"
            + "tap Card_Parent/1/Obj_Normal\nshow\ntap Card_Parent/5/Obj_Normal\ntap Obj_ToDo\nshow\n"
            + "tap Obj_FullGet\nshow\ntap Obj_CloseBtn\ntap GameSettlementUI/Obj_Back\nwait 1\nshow\n", save);
        string[] parts = shown.Split("[GameSettlementUI]");
        Assert.Matches("^\n  Obj_Title: <img_settlement_title>\n  Label_Score: \"\\d+\"\n  Label_Coin: \"\\d+\"\n  Obj_Star_1: <img_settlement_star>", parts[1]);
        Assert.Contains("Obj_FullGet/Obj_Price/Label_Price: \"20\"", parts[1]);
        // Only the text before the run line is checked, so it holds the cards as first dealt, with
        // no icons.
        Assert.DoesNotContain("Sprite_Icon", parts[1].Split("run:")[0]);
        Assert.Contains("Card_Parent/2/Obj_Get: <img_card_get>", parts[2]);
        // After one pick, all six cards show counts but only one is marked as taken.
        Assert.Equal(6, Regex.Matches(parts[2].Split("run:")[0], "Card_Parent/\\d/Label_Count").Count);
        Assert.Single(Regex.Matches(parts[2].Split("run:")[0], "Obj_Get: <img_card_get>")); // 只能翻一张
        Assert.DoesNotContain("[WarnPageUI]", parts[2]); // 普通牌不提成为VIP
        Assert.Contains(" (5), order", Play.Log); // VIP 牌：成为VIP → 计费点5（10005），未付款
        Assert.Contains("[WarnPageUI]\n  Label_Description: \"支付失败\"", parts[3]);
        Assert.Contains("[WarnPageUI]\n  Label_Description: \"能量罐不足\"", parts[4]);
        Assert.Contains("[BattleMapUI]", parts[4]);
        Assert.Contains("MapItems/Item1/Obj_Star03", parts[4]);
        // The payment failed, so the VIP level stays 0.
        Assert.Contains("\"vipLevel\":0", Player(save));

        // 25 energy cans covers the price of 20 shown on the get-all button, so this time get-all
        // succeeds.
        save = Save("\"scene\":\\[0", "\"scene\":[1", "\"energyCan\":0", "\"energyCan\":25");
        shown = Run(Stage1 + "tap Obj_FullGet\nwait 1\nshow\n", save).Split("[GameSettlementUI]")[1].Split("run:")[0];
        Assert.Equal(5, Regex.Matches(shown, "Obj_Get: <img_card_get>").Count); // VIP 牌除外
        Assert.DoesNotContain("Obj_FullGet [tap]", shown);
    }

    [Fact]
    public void EndlessRunEndedByDeathShowsItsResultsRefusesGetAllWithoutCansAndGoesToTheMenu()
    {
        // The endless run starts from the menu and the player only steers right, so the 600-second
        // wait ends in death. Get-all is tapped with no cans before any card is picked.
        string[] parts = Run(Play.Again + "tap Obj_Start\nwait 1\ntap Obj_Sure\nwait 3\nkey RightArrow\nwait 600\ntap Obj_FullGet\nshow\n"
            + "tap Obj_CloseBtn\ntap Card_Parent/1/Obj_Normal\nwait 1\nshow\ntap GameSettlementUI/Obj_Back\nwait 3\nshow\n", Save()).Split("[GameSettlementUI]");
        Assert.Matches("^\n  Obj_Title: <img_settlement_title>\n  Label_Score: \"\\d+\"\n  Label_Coin: \"\\d+\"\n  Obj_History: <img_settlement_record>", parts[1]);
        Assert.Contains("[WarnPageUI]\n  Label_Description: \"能量罐不足\"", parts[1]);
        Assert.Contains("Card_Parent/1/Obj_Get: <img_card_get>", parts[2]);
        Assert.Contains("[MainSceneBottomUI]", parts[2]); // 无尽模式回主界面，不回地图
        Assert.DoesNotContain("[BattleMapUI]", parts[2]);
    }

    [Fact]
    public void EndlessScoreIsSavedWhenTheGameIsClosedAtItsResults()
    {
        string save = Save();
        string shown = Run(Play.Again + "tap Obj_Start\nwait 1\ntap Obj_Sure\nwait 3\nkey RightArrow\nwait 600\nshow\n", save);
        // The score is read from the first Label_Score on screen. The trailing comma stops a
        // longer stored number that begins with the same digits from matching.
        Assert.Contains("\"LastHighScore\":" + Regex.Match(shown, "Label_Score: \"(\\d+)\"").Groups[1].Value + ",", Player(save));
    }

    [Fact]
    public void FirstThreeStarsShowTheExtraRewardOneByOneBeforeTheResults()
    {
        // Btn1 and Btn2 step through the reward popups, and the gift pack is closed before the
        // results appear.
        string shown = Run(Stage1 + "show\ntap Obj_Btns/Btn1\nshow\ntap Obj_Btns/Btn2\ntap PopPackGift/Btn_Close\nwait 3\nshow\n", Save());
        Assert.Contains("[RewardViewUI]\n  Label_Description: \"首次三星通关奖励\"\n  Obj_Item01/Sprite_Material: <icon_common_power>\n  Obj_Item01/Label_Count: \"20\"", shown);
        Assert.Contains("Obj_Item01/Sprite_Material: <icon_item_03>", shown);
        // The first reward dump must come before the first settlement dump.
        Assert.True(shown.IndexOf("[RewardViewUI]") < shown.IndexOf("[GameSettlementUI]"));
        Assert.Contains("Obj_Star_3: <img_settlement_star>", shown);
    }
}
