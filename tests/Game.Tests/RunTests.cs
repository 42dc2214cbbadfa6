/*
 * Drives the game in this process through scripted command lines and checks runs by the printed
 * output, the game's static state, the save and the settlement built afterwards. Start prepares
 * each test by patching a new save's JSON, resetting static flags, loading the main scene and
 * logging in. Do runs scripts and returns their output, and RunUntilOver steers lanes until the
 * run ends. Every test ends by checking that stderr mentioned no exception.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// 第 8 步：跑酷。在本进程里跑（读 GameManager.gameBase、发给服务器的结算和服务器存档）；静态状态会带到下一个测试，进程内的跑酷测试都放在这个类里
public class RunTests : IDisposable
{
    /// <summary>
    /// Collects stderr once Start redirects it, so each test can assert at its end that no
    /// exception text reached it.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// xUnit builds one instance per test and calls Dispose after it, which puts this original
    /// writer back.
    /// </summary>
    readonly TextWriter stderr = Console.Error;

    public void Dispose() => Console.SetError(stderr);

    /// <summary>
    /// Edits are find/replace pairs applied with string.Replace, so every occurrence changes, and
    /// an odd count throws IndexOutOfRangeException. The file is rewritten before the data path
    /// points at it.
    /// </summary>
    void Start(params string[] edits)
    {
        string save = Play.NewPlayer();
        string file = Play.SaveFile(save), json = File.ReadAllText(file);
        for (int i = 0; i < edits.Length; i += 2) json = json.Replace(edits[i], edits[i + 1]);
        File.WriteAllText(file, json);
        Console.SetError(log);
        if (GameManager.gameBase != null) GameManager.instance.ReleaseGameData();
        CoreDataManager.LoginSucces = false;
        CoreDataManager.FinalScore = null;
        // With test payments off, the paid relive and pack purchases below end in the
        // payment-failure text.
        PaySDK.Payment.TestPays = false;
        EngineLoop.Reset();
        Application.SetPersistentDataPath(save);
        Scenes.Start("MainScene");
        Do("wait 3\ntap Btn_Login\nwait 4");
        // Seeding after login gives each test's run the same random sequence.
        UnityEngine.Random.InitState(1);
    }

    /// <summary>
    /// A new writer per call means the returned text holds only this script's output, never an
    /// earlier show.
    /// </summary>
    string Do(string lines)
    {
        var output = new StringWriter();
        var player = new Commands(output);
        foreach (string line in lines.Split('\n')) player.Run(line);
        return output.ToString();
    }

    // 走右道（吃不到中道的道具）；toTheBoss：Boss 出现时换到中道挨射线和扫射，否则技能一好就放；直到倒下或结束
    void RunUntilOver(bool toTheBoss)
    {
        // The 4000-step cap ends the loop even if GameOver is never set; each step sends one
        // command.
        for (int i = 0; i < 4000 && !MainGameBase.GameOver; i++)
        {
            // Lane changes come before the skill. For example, with toTheBoss set and the boss
            // present, lane 1 gives want 0, so LeftArrow is sent, one lane per step.
            int want = toTheBoss && GameManager.gameBase.isBoss ? 0 : 1, lane = RoleMoveCtrl.instance.lane;
            bool skill = !toTheBoss && GameManager.gameBase.GetRole(0).characterInfo.skills[0].currentCD <= 0;
            Do(lane != want ? (lane < want ? "key RightArrow" : "key LeftArrow") : skill ? "tap Obj_SkillBtn" : "wait 0.1");
        }
    }

    [Fact]
    public void EndlessRunCountsKillsPickUpsAndHitsAndEndsWhenTheUnpaidReliveIsGivenUp()
    {
        // Seeds one buff 90005; the later shield count of 0, UseShieldCount of 1 and buff number 0
        // depend on it.
        Start("\"Buffs\":[]", "\"Buffs\":[{\"buffId\":90005,\"number\":1}]");
        Assert.Contains("run: lane 0, HP 1000/1000", Do("tap Obj_Start\nwait 1\ntap Obj_Sure\nwait 3\nshow"));
        // 50 power minus the 5 a start costs, as the server start test also expects.
        Assert.Equal(45, PersistenceDataManager.Player.power);
        Assert.Contains("run: lane 1,", Do("drag MainGameUI 60 0\nshow"));
        Assert.Contains("run: lane 0,", Do("key LeftArrow\nwait 20\nshow"));
        MainGameBase game = GameManager.gameBase;
        Assert.Contains(game.EnermyLst, e => e.enermyId == 31001);
        Assert.Contains(game.ItemLst, e => e.itemId == 32007);
        Assert.Matches("Label_SkillCD: \"(19|20)\"", Do("tap Obj_SkillBtn\nshow"));
        // Two taps with the one shield leave UseShieldCount at 1, so the second tap changes
        // nothing.
        Assert.Contains("Label_ShieldCount: \"0\"", Do("tap Obj_ShieldBtn\ntap Obj_ShieldBtn\nshow"));
        Assert.Equal(1, game.UseShieldCount);
        float live = game.LiveTime;
        // Two paused seconds must not advance LiveTime; after Close below it must have grown.
        Assert.Contains(", paused", Do("tap Btn_Pause\nwait 2\nshow"));
        Assert.Equal(live, game.LiveTime);
        Assert.Contains(", paused", Do("tap Btn_PasueView_Continue\nkey Escape\nshow"));
        Assert.DoesNotContain("paused", Do("tap Btn_PasueView_Close\nwait 4\nshow"));
        Assert.True(game.LiveTime > live);
        Assert.All(new[] { 32001, 32003, 32004, 32005, 32006, 32007, 32008 }, id => Assert.Contains(game.ItemLst, i => i.itemId == id));
        Assert.True(game.coin > 0 && game.chest > 0 && game.GameRoles().Count == 2 && ((RoleInfo)game.GetRole(0).characterInfo).skillLevel > 1);

        RunUntilOver(true);
        Assert.Contains("Label_ReliveView: \"0.1元信息费(每日首次复活)\"", Do("wait 3\nshow"));
        Assert.Contains("支付失败", Do("tap Obj_ReliveBtn\nshow"));
        // Giving up the relive ends the run; the wait lets the settlement finish before it is
        // checked.
        Do("tap Obj_ToDo\nwait 7");
        var sent = new C2S_GameSettle(game.LevelID);
        Assert.Equal("game/gameCal", sent.GetUrl());
        Assert.True(sent.hitEnermy > 0 && sent.getHitCount > 0 && sent.maxComboCount > 0 && sent.liveTime > 60);
        Assert.Equal(0, sent.reliveCount);
        Assert.Equal(1, sent.defUse);
        Assert.True(CoreDataManager.FinalScore.score > 0);
        Assert.Equal(0, PersistenceDataManager.Player.Buffs.Single(b => b.buffId == 90005).number);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void CloseUpWithoutItsCameraClipEndsTheSkillAndRollsKeepTheirOdds()
    {
        Start();
        Do("tap Obj_Start\nwait 1\ntap Obj_Sure\nwait 25");
        MainGameBase game = GameManager.gameBase;
        Role role = game.GetRole(0);
        CameraCtrl camera = GameManager.instance.mainCamera;
        role.mono.StartCoroutine(SkillManager.instance.UseCloseupSkill(role, role.characterInfo.skills[0], 17013)); // 17013 不是镜头动画
        Do("wait 1");
        Assert.False(CameraCtrl.isCloseUp || SkillManager.isUseSkill || game.bCloseMonsterAI || RoleMoveCtrl.instance.manualSetPos);
        Assert.True(role.characterInfo.skills[0].currentCD > 0 && game.CanForwardMove && game.bCanHorizontalMove && role.canAttack && camera.cameraAnim.enabled);
        // Unity runs a coroutine to its first yield inside StartCoroutine, so the next checks see
        // that state with no frame passed.
        camera.StartCoroutine(camera.ClseupAnimPlay("Camera_None", null));
        Assert.False(CameraCtrl.isCloseUp);
        Assert.True(camera.cameraAnim.enabled);

        // 带固定加成的一击：暴击是它乘暴击伤害（默认 150%）；受击触发约 30%
        StaticSkillProperty shot = ((RoleInfo)role.characterInfo).attackLevelSkills[0].skillBase.skillBasePropertys[0];
        (SkillBaseValueType kind, int bonus) = (shot.e_baseValueType, shot.n_baseValue);
        (shot.e_baseValueType, shot.n_baseValue) = (SkillBaseValueType.FixedValue, 100);
        // The fixed +100 holds only for these 400 rolls; the next line restores the property so
        // later code sees its own values.
        var hits = Enumerable.Range(0, 400).Select(_ => (value: role.characterInfo.GetAttack(out NumericalType nt, shot), nt)).ToList();
        (shot.e_baseValueType, shot.n_baseValue) = (kind, bonus);
        // Example: _attack 200 gives a normal hit of 300 and a critical of (int)(300 * 1.5f) =
        // 450; no other value passes.
        int normal = role.characterInfo._attack + 100;
        Assert.Contains(hits, h => h.nt == NumericalType.Critical);
        Assert.All(hits, h => Assert.Equal(h.nt == NumericalType.Critical ? (int)(normal * 1.5f) : normal, h.value));
        role.type = CharacterType.Hit;
        // The role is in the Hit state only while sampling; 200 to 400 of 1000 accepts rates from
        // 20% to 40%.
        Assert.InRange(Enumerable.Range(0, 1000).Count(_ => role.skillCondition.CanRelease(SkillTiggerType.Hit30)), 200, 400);
        role.type = CharacterType.Run;
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void StageRunRelivesWithEnergyCansAndIsWonAtItsLastPiece()
    {
        // Sets stage progress to 4 and turns each "star":0 that follows a value ending in 1, 2 or
        // 3 into 3. It also sets the energy cans, VIP level, money and ninth dailyData entry that
        // the relive price below is checked against.
        Start("\"battleScene\":1", "\"battleScene\":4", "\"energyCan\":0", "\"energyCan\":100",
            "\"vipLevel\":0", "\"vipLevel\":1", "\"money\":0", "\"money\":60", "\"dailyData\":[0,0,0,0,0,0,0,0,0", "\"dailyData\":[0,0,0,0,0,0,0,0,1",
            "1,\"star\":0", "1,\"star\":3", "2,\"star\":0", "2,\"star\":3", "3,\"star\":0", "3,\"star\":3");
        string start = "tap Obj_BattleBtn\nwait 1\ntap Item4/Btn_Select\nwait 1\ntap Btn_Start\nwait 2\nshow";
        Assert.Contains("run: lane 0", Do(start));
        string menu = Do("wait 20\ntap Obj_SkillBtn\ntap Btn_Pause\ntap Btn_PasueView_Back\nwait 3\nshow"); // 技能特写中退出
        Assert.Contains("[MainSceneBottomUI]", menu);
        Assert.DoesNotContain("run:", menu);
        Assert.Contains("run: lane 0", Do(start));
        // Two starts from 50 power at 5 each leave 40.
        Assert.Equal(40, PersistenceDataManager.Player.power);
        RunUntilOver(true);
        MainGameBase game = GameManager.gameBase;
        Assert.True(game.isBoss && game.GetHitCount > 0);
        Assert.True(game.HitEnermy > 0); // 上一局在技能特写中退出，这一局照常攻击
        Assert.Contains("Label_ReliveView: \"45能量罐\"", Do("wait 3\nshow")); // VIP 1 的复活价
        // The relive restores full HP and takes 45 of the 100 energy cans, leaving 55.
        Assert.Contains("run: lane 0, HP 1000/1000", Do("tap Obj_ReliveBtn\nwait 1\nshow"));
        Assert.Equal(55, PersistenceDataManager.Player.energyCan);

        RunUntilOver(false);
        Assert.Equal("scene_pass_01", Map.instance.mapPool[0].name);
        Do("wait 2");
        var sent = new C2S_GameSettle(game.LevelID);
        Assert.Equal("game/sceneCal", sent.GetUrl());
        Assert.Equal(1, sent.reliveCount);
        Assert.Equal(1, sent.killBossCount);
        Assert.True(sent.bossFightTime > 0);
        Assert.Contains(sent.enermyList, e => e.enermyId == 31003);
        // Winning stage 4 moves progress to 5; the lost stage in the next test keeps it at 4.
        Assert.Equal(5, PersistenceDataManager.Player.battleScene);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void StageLostAtTheBossShowsTheFailScreenWhoseRetryNeedsPower()
    {
        // With power patched down to 9, the fail screen's retry is expected to be refused for
        // power.
        Start("\"battleScene\":1", "\"battleScene\":4", "\"power\":50", "\"power\":9",
            "1,\"star\":0", "1,\"star\":3", "2,\"star\":0", "2,\"star\":3", "3,\"star\":0", "3,\"star\":3");
        Do("tap Obj_BattleBtn\nwait 1\ntap Item4/Btn_Select\nwait 1\ntap Btn_Start\nwait 2");
        RunUntilOver(true);
        string fail = Do("wait 12\nshow");
        Assert.Contains("[GameFailUI]", fail);
        // The fail screen must show the score stored in CoreDataManager.FinalScore.
        Assert.Contains("Label_Score: \"" + CoreDataManager.FinalScore.score + "\"", fail);
        Assert.Contains("体力值不足", Do("tap Btn_Again\nshow"));
        Assert.Contains("支付失败", Do("tap Obj_ToDo\nwait 4\ntap Btn_BuyPack\nshow"));
        Assert.Contains("[BattleMapUI]", Do("tap Obj_ToDo\ntap Btn_Back02\nwait 3\nshow"));
        Assert.Equal(4, PersistenceDataManager.Player.battleScene);
        Assert.DoesNotContain("Exception", log.ToString());
    }
}
