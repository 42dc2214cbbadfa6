/*
 * Exercises the simulated server's player, sign-in, role, task, VIP and buff routes by request.
 * Each test checks the order of message types returned, their result codes and fields, and the
 * values found after Reload. Preconditions are set by writing P's fields directly between
 * requests. Several tests chain requests so that one route's effect, such as a cleared stage or a
 * charge, unlocks the next.
 */
using System;
using System.Linq;
using PersistenceData;
using ServerSimulation;
using Xunit;

public class ServerPlayerTests : ServerTestBase
{
    [Fact]
    public void NewPlayerGivesANicknameThenLogsIn()
    {
        // An unknown route yields null rather than an error message.
        Assert.Null(ServerHandlerManager.Instance.Invoke("no/such", "{}"));
        var r = Send("player/login", new { username = "dev", password = "dev" });
        // The first login answers only with message 1000, whose resultCode equals P.id.
        Assert.Equal(new[] { 1000 }, Types(r));
        Assert.Equal(P.id, Int(r, MessageType.LOGIN_FAIL, "resultCode"));

        r = Send("player/updateNickName", new { nickName = "Tom" });
        // Setting the nickname returns these six message types in this order.
        Assert.Equal(new[] { 1607, 1608, 1606, 1609, 1802, 1707 }, Types(r));
        var info = Msg(r, MessageType.PLAYER_INFO);
        Assert.Equal("Tom", info["nickName"].ToString());
        Assert.Equal(new[] { 50, 50, 1, 1 }, new[] { (int)info["power"], (int)info["maxPower"], (int)info["firstLogin"], (int)info["rookie"] });
        var roles = Msg(r, MessageType.ROLE_BACK)["rolesBack"];
        // Three role slots come back with only the first filled (role 1001, star 1); an empty slot
        // reports id 0.
        Assert.Equal(3, roles.Count);
        Assert.Equal(new[] { 1, 1001, 1 }, new[] { (int)roles[0]["id"], (int)roles[0]["roleId"], (int)roles[0]["star"] });
        Assert.Equal(0, (int)roles[1]["id"]);
        // A second nickname change is refused with 7012.
        Assert.Equal(7012, Error(Send("player/updateNickName", new { nickName = "Jerry" })));

        P.rookie = 10; // tutorial finished: the rookie gift comes with the next login
        r = Send("player/login", new { username = "dev", password = "dev" });
        Assert.Equal(201, Int(r, MessageType.ROOKIE_PACKAGE, "resultCode"));
        Assert.Equal(0, Int(r, MessageType.PLAYER_INFO, "firstLogin"));
        Assert.Equal(new[] { -1, 5000 }, new[] { Int(r, MessageType.PLAYER_INFO, "rookie"), Int(r, MessageType.PLAYER_INFO, "coins") }); // 客户端不再进引导
        var p = Reload();
        Assert.Equal("Tom", p.nickName);
        // The saved 5000 coins, 50 energy cans and 3 of item 20001 match what the rookie package
        // test gets from game/getRookiePackage.
        Assert.Equal(new[] { 0, -1, 5000, 50, 3 }, new[] { p.firstLogin, p.rookie, p.coins, p.energyCan, Count(20001) });
    }

    [Fact]
    public void SellsBagItemsAtTablePrice()
    {
        P.items.Add(new ItemBack(20001, 3));
        // Selling 2 of the 3 yields 200 coins. Selling 2 more with 1 left, or selling an unowned
        // item, returns 6003 and changes nothing.
        var r = Send("test1/sellItem", new { itemName = 20001, number = 2 });
        Assert.Equal(new[] { 1498, 1497, 1012 }, Types(r));
        Assert.Equal(200, Int(r, MessageType.PLAYER_SIMPLE_INFO, "coins"));
        Assert.Equal(6003, Int(Send("test1/sellItem", new { itemName = 20001, number = 2 }), MessageType.SELL_FAIL, "resultCode"));
        Assert.Equal(6003, Int(Send("test1/sellItem", new { itemName = 20002, number = 1 }), MessageType.SELL_FAIL, "resultCode"));
        Reload();
        Assert.Equal(new[] { 200, 1 }, new[] { P.coins, Count(20001) });
    }

    [Fact]
    public void RankingShowsTheLocalPlayer()
    {
        P.nickName = "Tom";
        P.LastHighScore = 1234; // the client keeps the last score there
        var r = Send("rank/showRank");
        var top = Msg(r, MessageType.RANK_LIST)["rankList"][0];
        Assert.Equal("Tom", top["nickName"].ToString());
        // The local player tops the list with LastHighScore as its score, and the own-rank message
        // repeats that score with lastRank 1.
        Assert.Equal(new[] { P.id, 1234, 1234, 1 }, new[] { (int)top["id"], (int)top["score"], Int(r, MessageType.PALYER_RANK, "score"), Int(r, MessageType.PALYER_RANK, "lastRank") });
    }

    [Fact]
    public void SignsInOnceADayAndVipSignsExtraForEnergy()
    {
        // The extra sign-in is refused with 7055 before the normal one.
        Assert.Equal(7055, Error(Send("signin/signInAdd")));
        // maxSigned equals today's day of the month, and nothing is signed yet.
        Assert.Equal(new[] { 0, DateTime.Now.Day }, new[] { Int(Send("signin/returnSignInfo"), MessageType.SIGN_IN_INFO, "signed"), Int(Send("signin/returnSignInfo"), MessageType.SIGN_IN_INFO, "maxSigned") });
        var r = Send("signin/signIn");
        Assert.Equal(new[] { 1498, 1014, 1501 }, Types(r));
        Assert.Equal(new[] { 500, 5601, 1 }, new[] { Int(r, 1498, "coins"), Int(r, 1014, "resultCode"), Int(r, 1501, "signed") });
        // A second normal sign-in on the same day returns 7051; the extra one at VIP 0 returns
        // 7053.
        Assert.Equal(7051, Error(Send("signin/signIn")));
        Assert.Equal(7053, Error(Send("signin/signInAdd"))); // VIP 0 has no extra sign-in
        P.vipLevel = 1;
        // At VIP 1 with no energy cans, the extra sign-in returns 7054.
        Assert.Equal(7054, Error(Send("signin/signInAdd")));
        P.energyCan = 60;
        r = Send("signin/signInAdd"); // day 2: 5 energy, doubled from VIP 1
        // 60 energy cans end at 20: the extra sign-in costs 50 and pays 10, so 60 - 50 + 10 = 20.
        Assert.Equal(20, Int(r, 1498, "energyCan"));
        var p = Reload();
        Assert.Equal(new[] { 2, 1, 20, 500 }, new[] { p.SignIn.TotalSign, p.SignIn.VIPSigned, p.energyCan, p.coins });
    }

    [Fact]
    public void PowerSignInWithFullPowerKeepsTheDay()
    {
        P.SignIn.Round = CoreStaticDataManager.instance.m_dicStaticSignInData[1].round;
        P.SignIn.TotalSign = 2; // next reward: day 3, 10 power
        var r = Send("signin/signIn");
        // With full power, the day-3 power reward is refused with only message 99 and error 7008,
        // and TotalSign stays 2. So at 40 power the same sign-in gives 50 and moves TotalSign to
        // 3.
        Assert.Equal(new[] { 99 }, Types(r));
        Assert.Equal(7008, Error(r));
        P.power = 40;
        Assert.Equal(50, Int(Send("signin/signIn"), 1498, "power"));
        Assert.Equal(3, Reload().SignIn.TotalSign);
    }

    [Fact]
    public void SignInIsRefusedWhenTheRoundIsSignedUpToToday()
    {
        var table = CoreStaticDataManager.instance.m_dicStaticSignInData;
        P.SignIn.Round = table[1].round;
        P.SignIn.TotalSign = Math.Min(table.Count, DateTime.Now.Day); // signed as far as today allows (VIP extras); on a month's last day that is every reward
        // Refused with 7050, and no coins are paid.
        Assert.Equal(7050, Error(Send("signin/signIn")));
        Assert.Equal(0, Reload().coins);
    }

    [Fact]
    public void VipSignInRefusedForFullPowerTakesNoEnergy()
    {
        P.SignIn.Round = CoreStaticDataManager.instance.m_dicStaticSignInData[1].round;
        P.SignIn.TotalSign = 1;
        Send("signin/signIn"); // day 2; the extra sign-in is day 3, 10 power
        P.vipLevel = 1;
        P.energyCan = 60;
        // The extra sign-in refused for full power keeps the 60 energy cans and records no energy
        // spent in dailyData.
        Assert.Equal(7008, Error(Send("signin/signInAdd")));
        Assert.Equal(new[] { 60, 0 }, new[] { Reload().energyCan, P.dailyData[DailyDataKeyConstant.EC_SPEND_REWARD] });
    }

    [Fact]
    public void RecruitNeedsThePreTaskAndItsPrice()
    {
        Assert.Equal(1001, Int(Id("rolestore/recruit", 1), MessageType.ROLE_STORE_RESULT, "resultCode")); // 1001 owned from the start
        Assert.Equal(102, Error(Id("rolestore/recruit", 2))); // pre-task 6: clear stage 2
        Settle(2);
        P.energyCan = 100;
        P.coins = 0;
        // After stage 2 is cleared, 100 energy cans are not enough: 5 is returned and the cans
        // stay untouched.
        Assert.Equal(5, Error(Id("rolestore/recruit", 2)));
        Assert.Equal(100, P.energyCan);
        P.energyCan = 300;
        // With 300 cans the recruit succeeds and leaves 100, a price of 200 cans. Coins stay at 0,
        // and slot 2 holds role 1101 at level 1.
        var r = Id("rolestore/recruit", 2);
        Assert.Equal(new[] { 1601, 1499, 1498 }, Types(r));
        Assert.Equal(new[] { 1000, 1101, 2 }, new[] { Int(r, 1601, "resultCode"), Int(r, 1601, "id"), Int(r, 1499, "id") });
        var p = Reload();
        Assert.Equal(new[] { 100, 0, 1 }, new[] { p.energyCan, p.coins, p.getRole(2).level });
        Assert.Equal(1101, p.getRole(2).roleId);
    }

    [Fact]
    public void LevelUpCostsCoinsAndStarUpNeedsLevelAndStones()
    {
        // With the starting coins, level-up is refused with 7057. With 150 coins, one level-up
        // leaves 50, a cost of 100.
        Assert.Equal(7057, Error(Id("test/levelUp", 1)));
        P.coins = 150;
        var r = Id("test/levelUp", 1);
        Assert.Equal(new[] { 7001, 50 }, new[] { Int(r, MessageType.LEVEL_SUCCESS, "resultCode"), Int(r, 1498, "coins") });
        // Star-up at level 1 returns 7058.
        Assert.Equal(7058, Error(Id("test/starUp", 1)));
        P.getRole(1).level = 20;
        // At level 20, level-up returns 7056. Star-up then fails with 7062 until two of item 20001
        // are added.
        Assert.Equal(7056, Error(Id("test/levelUp", 1)));
        P.coins = 5000;
        Assert.Equal(7062, Error(Id("test/starUp", 1)));
        P.items.Add(new ItemBack(20001, 2));
        // Star-up spends all 5000 coins and both 20001 items, changes roleId 1001 to 1002, raises
        // star to 2 and keeps level 20.
        r = Id("test/starUp", 1);
        Assert.Equal(new[] { 1498, 1497, 1502, 1006 }, Types(r));
        Assert.Equal(1002, Int(r, MessageType.ROLE_TYPE_UPDATE, "roleid"));
        var p = Reload();
        Assert.Equal(new[] { 1002, 2, 20, 0, 0 }, new[] { p.getRole(1).roleId, p.getRole(1).star, p.getRole(1).level, p.coins, Count(20001) });
    }

    [Fact]
    public void TaskRewardIsClaimedOnceDone()
    {
        var ids = Msg(Send("task/getInfos"), MessageType.TASK_INFO)["taskInfos"];
        var listed = Enumerable.Range(0, ids.Count).Select(i => (int)ids[i]["taskId"]).ToList();
        Assert.Contains(1, listed);
        Assert.DoesNotContain(4, listed); // its pre-task 3 is not rewarded
        // Claiming before the task is done reports success False.
        Assert.Equal("False", Msg(Send("task/get", new { taskId = 1 }), MessageType.TASK_RESULT)["success"].ToString());
        Send("game/start");
        Settle(10000); // task 1: one endless run
        P.coins = 0;
        P.energyCan = 0;
        var r = Send("task/get", new { taskId = 1 });
        // After one endless run the claim pays 1000 coins and 5 energy cans; a second claim
        // reports False.
        Assert.Equal(new[] { 1000, 5, 1 }, new[] { Int(r, 1498, "coins"), Int(r, 1498, "energyCan"), Int(r, MessageType.TASK_RESULT, "taskId") });
        Assert.True(Reload().taskDatas.Find(t => t.taskId == 1).isReward);
        Assert.Equal("False", Msg(Send("task/get", new { taskId = 1 }), MessageType.TASK_RESULT)["success"].ToString());
    }

    [Fact]
    public void VipGiftNeedsTheLevelAndIsTakenOnce()
    {
        Assert.Equal(6, Msg(Send("vip/getInfos"), MessageType.VIP_INFO)["vipinfos"].Count);
        // The level-3 gift is refused with 7081 until the charge below raises the VIP level.
        Assert.Equal(7081, Error(Send("vip/get", new { level = 3 })));
        Id("mall/charge", 10006); // 3280: VIP 4
        var r = Send("vip/get", new { level = 3 });
        Assert.Equal(new[] { 1498, 1497, 1499, 1603, 1707 }, Types(r));
        Assert.Equal(8, Int(r, MessageType.VIP_REWARD_GET, "resultVIP"));
        // A repeat claim of the same gift returns 7080.
        Assert.Equal(7080, Error(Send("vip/get", new { level = 3 })));
        RoleBack hero = Reload().roles.Find(x => x.roleId == 1101);
        // The gift adds role 1101 in slot 2 at level 1, star 1, plus 5 of item 20002.
        Assert.Equal(new[] { 2, 1, 1, 5 }, new[] { hero.id, hero.level, hero.star, Count(20002) });
    }

    [Fact]
    public void BuffsAreBoughtWithCoins()
    {
        // With the starting coins, the buff is refused with 7057.
        Assert.Equal(7057, Error(Id("buff/buyBuff", 40004)));
        P.coins = 2000;
        var r = Id("buff/buyBuff", 40004);
        Assert.Equal(new[] { 1498, 1710, 1713 }, Types(r));
        Assert.Equal(90003, (int)Msg(r, MessageType.BUFF_UPDATE)["buffs"][0]["buffId"]);
        r = Id("buff/buyRandom", 40001);
        Assert.Equal(new[] { 1498, 1714, 1709 }, Types(r));
        // The random buff lands between 90001 and 90006.
        Assert.InRange(Int(r, MessageType.RANDOM_BUFF, "buffId"), 90001, 90006);
        var p = Reload();
        // 2000 coins end at 500, so the two buys together cost 1500; each buff count is 1.
        Assert.Equal(new[] { 500, 1, 1 }, new[] { p.coins, p.Buffs[0].number, p.RandomBuff.number });
    }
}
