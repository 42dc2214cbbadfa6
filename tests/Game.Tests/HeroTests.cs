/*
 * Exercises the hero features through the player process. Each test starts from a logged-in save,
 * rewrites player.json with plain text replacements, runs a command script and splits the printed
 * output at the top bar's header to check each screen. Run also fails the test when the game's log
 * mentions an exception. Calling Edit between runs changes the save that the next run loads.
 */
using System.IO;
using Xunit;

// 第 7 步的工作：主界面选英雄、英雄界面浏览、升级、升星、招募
public class HeroTests
{
    /// <summary>
    /// Returning-player login, then the main menu's hero button; tests append their own commands.
    /// </summary>
    const string Heroes = Play.Again + "tap Obj_HeroBtn\nwait 2\n";
    /// <summary>
    /// This must match the save's text exactly: if Replace finds nothing, the save stays as it was
    /// and the test runs on the wrong data.
    /// </summary>
    const string Role1 = "{\"id\":1,\"roleId\":1001,\"level\":1,\"star\":1,\"roleStore\":null}";
    /// <summary>
    /// A finished, unclaimed task 6, which recruiting the next hero requires.
    /// </summary>
    const string Task6 = "{\"taskId\":6,\"progress\":1,\"isReward\":false,\"targetProgress\":1}";

    // 新玩家存档，再把 player.json 里的 old 依次换成 new
    static string Save(params string[] edits)
    {
        string save = Play.NewPlayer();
        Edit(save, edits);
        return save;
    }

    static void Edit(string save, params string[] edits)
    {
        string file = Play.SaveFile(save), text = File.ReadAllText(file);
        // Edits are old/new pairs applied in order to the whole text, and each one replaces every
        // occurrence; an odd count throws on the missing new value.
        for (int i = 0; i < edits.Length; i += 2) text = text.Replace(edits[i], edits[i + 1]);
        File.WriteAllText(file, text);
    }

    static string[] Run(string commands, string save)
    {
        string shown = Play.Run(commands, save);
        Assert.DoesNotContain("Exception", Play.Log);
        // Each show prints the top bar, so piece 0 is what came before the first show and s[1] is
        // the first screen.
        return shown.Split("[MainSceneTopUI]");
    }

    [Fact]
    public void ArrowsSwipeAndTapChooseAmongOwnedHeroes()
    {
        string save = Save(Role1, Role1 + ",{\"id\":2,\"roleId\":1101,\"level\":1,\"star\":1,\"roleStore\":null}");
        string[] s = Run(Play.Again + "show\ntap Btn_Right\nwait 1\nshow\ntap Btn_Right\nwait 1\nshow\ndrag Btn_ClickHero 200 0\nwait 1\nshow\ntap Btn_ClickHero\nwait 1\nshow\n", save);
        Assert.Equal(6, s.Length);
        // Expected force per show: 650 for the first hero, 715 after one right, still 715 after
        // another right on the last hero, 650 after dragging back, and the tap changes nothing.
        string[] force = { "650", "715", "715", "650", "650" };
        for (int i = 0; i < 5; i++) Assert.Contains("Label_FightingForce: \"" + force[i] + "\"", s[i + 1]);
    }

    [Fact]
    public void HeroScreenBrowsesAllHeroesInTheirState()
    {
        string save = Save("\"roleId\":1001,\"level\":1,\"star\":1", "\"roleId\":1005,\"level\":99,\"star\":5");
        // Left from the first hero keeps it shown; the drag and the two rights then reach two
        // heroes not yet owned.
        string[] s = Run(Heroes + "show\ntap Btn_Left\nshow\ndrag OnDrag -200 0\nshow\ntap Btn_Right\ntap Btn_Right\nshow\n", save);
        Assert.Contains("Label_InfoView_CharacterName: \"疾风\"", s[1]);
        Assert.Contains("Label_InfoView_LV: \"99\"", s[1]);
        Assert.Contains("Stars5: <img_common_star>", s[1]);
        Assert.Contains("Label_LevelView_SkillName: \"疾风弹幕\"", s[1]);
        Assert.Contains("Obj_MAX: <img_charactor_btn_max>", s[1]);
        Assert.Contains("Label_InfoView_LV: \"99\"", s[2]);
        Assert.Contains("Label_InfoView_CharacterName: \"烈焰\"", s[3]);
        Assert.Contains("<img_charactor_word_unlock>", s[3]);
        Assert.Contains("Label_UnlockContent: \"通关第2关\"", s[3]);
        Assert.Contains("Label_Price: \"200\"", s[3]);
        Assert.DoesNotContain("Stars1", s[3]);
        Assert.Contains("Label_InfoView_CharacterName: \"雷霆\"", s[4]);
        Assert.Contains("Label_UnlockContent: \"通关第2关\\n通关第4关\"", s[4]);
    }

    [Fact]
    public void LevelUpPaysCoinsUpToTheStarCapAndIsRefusedWithoutCoins()
    {
        // Coins go from 0 to 1000, the first hero is set to level 19 and a second hero 1101 at
        // level 1. The level-up at 19 costs 1000, so it spends every coin.
        string save = Save("\"coins\":0", "\"coins\":1000", Role1,
            "{\"id\":1,\"roleId\":1001,\"level\":19,\"star\":1,\"roleStore\":null},{\"id\":2,\"roleId\":1101,\"level\":1,\"star\":1,\"roleStore\":null}");
        // Levels the first hero, moves to the second and tries again with no coins left, then
        // closes the prompt and goes back to the menu.
        string[] s = Run(Heroes + "show\ntap Obj_BuyBtn\nwait 1\nshow\ntap Btn_Right\nwait 1\ntap Obj_BuyBtn\nwait 1\nshow\ntap Obj_ToDo\ntap Obj_BackBtn\nwait 1\nshow\n", save);
        Assert.Contains("Label_InfoView_LV: \"19\"", s[1]);
        Assert.Contains("Label_Price: \"1000\"", s[1]);
        Assert.Contains("Label_InfoView_LV: \"20\"", s[2]);
        Assert.Contains("Label_InfoView_FightingForceValue: \"1267\"", s[2]);
        // At level 20 with one star, the buy button turns into star-up, which needs 5000.
        Assert.Contains("<img_charactor_word_rise>", s[2]);
        Assert.Contains("Label_NeedCount: \"5000\"", s[2]);
        Assert.Contains("Label_FightingForce: \"1267\"", s[2]);
        Assert.Contains("Label_Coin: \"0\"", s[2]);
        Assert.Contains("Label_InfoView_LV: \"1\"", s[3]);
        Assert.Contains("Label_Description: \"金币不足\"", s[3]);
        Assert.Contains("Label_FightingForce: \"1267\"", s[4]);
    }

    [Fact]
    public void StarUpPaysItemsAndCoinsAndIsRefusedWithTooFewItems()
    {
        // The level edit matches every level-1 hero, and the items edit gives one stone 20001, one
        // short of the two the star-up counts.
        string save = Save("\"coins\":0", "\"coins\":6000", "\"level\":1,", "\"level\":20,", "\"items\":[]", "\"items\":[{\"itemId\":20001,\"number\":1}]");
        string[] s = Run(Heroes + "tap Obj_BuyBtn\nwait 1\nshow\n", save);
        Assert.Contains("Label_Description: \"升星材料不足\"", s[1]);
        Assert.DoesNotContain("Stars2", s[1]);
        Edit(save, "\"number\":1", "\"number\":2");
        s = Run(Heroes + "show\ntap Obj_BuyBtn\nwait 2\nshow\n", save);
        Assert.Contains("Label_CurrCount: \"2/2\"", s[1]);
        Assert.Contains("Stars2: <img_common_star>", s[2]);
        Assert.Contains("<img_charactor_word_up>", s[2]);
        Assert.Contains("Label_InfoView_FightingForceValue: \"1300\"", s[2]);
        Assert.Contains("Label_Price: \"1050\"", s[2]);
        Assert.Contains("Label_FightingForce: \"1300\"", s[2]);
        // 6000 coins minus the 5000 star-up leaves 1000.
        Assert.Contains("Label_Coin: \"1000\"", s[2]);
        Assert.Contains("\"roleId\":1002,\"level\":20,\"star\":2", File.ReadAllText(Play.SaveFile(save)));
    }

    [Fact]
    public void RecruitNeedsThePreTaskThenPaysAndJoinsTheOwnedHeroes()
    {
        string save = Save("\"energyCan\":0", "\"energyCan\":200");
        string buy = Heroes + "tap Btn_Right\nwait 1\ntap Obj_BuyBtn\nwait 1\nshow\n";
        Assert.Contains("Label_Description: \"未达成招募条件\"", Run(buy, save)[1]);
        Edit(save, "\"taskDatas\":[]", "\"taskDatas\":[" + Task6 + "]");
        string[] s = Run(buy + "tap Obj_ToDo\nwait 2\nshow\ntap Obj_BackBtn\nwait 1\ntap Btn_Right\nwait 1\nshow\n", save);
        Assert.Contains("Label_Description: \"招募成功\"", s[1]);
        Assert.Contains("Label_Energy: \"0\"", s[2]);
        Assert.Contains("Label_Coin: \"0\"", s[2]);
        Assert.Contains("Label_InfoView_CharacterName: \"烈焰\"", s[2]);
        Assert.Contains("Label_LevelView_SkillName: \"烈焰冲击\"", s[2]);
        Assert.Contains("Label_FFAddValue: \"+32\"", s[2]); // 招募后的英雄信息与星级（锁定时藏起的星底）刷新
        Assert.Contains("Obj_Star/StarBg1/Stars1: <img_common_star>", s[2]);
        Assert.Contains("Obj_Star/StarBg5: <img_common_star_bg>", s[2]);
        Assert.Contains("Label_FightingForce: \"715\"", s[3]);
    }

    // 招募把英雄填进它在已有英雄里的位置（1001, 1201 → 1001, 1101, 1201）：主界面选的英雄不变
    [Fact]
    public void TheHeroChosenOnTheMenuStaysChosenAfterAnotherRecruit()
    {
        // Task6.Replace("6", "7") adds a finished task 7; 700 cans pay for both recruits and leave
        // 0.
        string save = Save("\"energyCan\":0", "\"energyCan\":700", "\"taskDatas\":[]", "\"taskDatas\":[" + Task6 + "," + Task6.Replace("6", "7") + "]");
        string buy = "wait 1\ntap Obj_BuyBtn\nwait 1\ntap Obj_ToDo\nwait 2\ntap Obj_BackBtn\nwait 1\n";
        // Recruits the third hero and chooses it on the menu with one right. Then, back on the
        // hero screen, it steps left and recruits the second hero.
        string[] s = Run(Heroes + "tap Btn_Right\ntap Btn_Right\n" + buy + "tap Btn_Right\nwait 1\nshow\ntap Obj_HeroBtn\nwait 2\ntap Btn_Left\n" + buy + "show\n", save);
        Assert.Contains("Label_FightingForce: \"780\"", s[1]);
        Assert.Contains("[RoleModPa] Hero03", s[1]);
        Assert.Contains("Label_Energy: \"0\"", s[2]);
        Assert.Contains("Label_FightingForce: \"780\"", s[2]);
        Assert.Contains("[RoleModPa] Hero03", s[2]);
    }
}
