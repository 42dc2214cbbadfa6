/*
 * Exercises the simulated server's mall, month card, spending activity, endless and stage run, and
 * tutorial routes. Each test chains requests and writes P's fields directly to reach a case.
 * Responses are checked by message type order, result codes and fields, and saved effects are
 * checked after Reload. Charges and purchases made early in a test set up the money, energy, items
 * and daily counters that later checks rely on.
 */
using System;
using ServerSimulation;
using Xunit;

public class ServerShopAndGameTests : ServerTestBase
{
    [Fact]
    public void MallChargesBuysRelivesAndPacks()
    {
        var r = Send("mall/getMallInfo");
        Assert.Equal(21, Msg(r, MessageType.MALL_INFO)["mall"].Count);
        Assert.Equal(0, (int)Msg(r, MessageType.FIRST_CHARGE)["firstCharge"][0]["fistCharge"]);
        r = Id("mall/charge", 10002);
        Assert.Equal(new[] { 1703, 1501, 1498, 1501, 1022 }, Types(r));
        // The first charge of 10002 gives money 60, 120 energy cans, VIP 1 and maxPower 55.
        Assert.Equal(new[] { 60, 120, 1, 55 }, new[] { Int(r, 1498, "money"), Int(r, 1498, "energyCan"), Int(r, 1498, "vipLevel"), Int(r, 1498, "maxPower") });
        Assert.Equal(180, Int(Id("mall/charge", 10002), 1498, "energyCan")); // first-charge bonus only once
        Assert.Equal(7057, Error(Id("mall/buy", 30001)));
        P.energyCan = 0;
        Assert.Equal(7054, Error(Id("mall/buy", 20001)));
        P.energyCan = 300;
        // Five 20001 buys at 50 energy cans each use 250 of the 300. Each pays 10000 coins, which
        // makes the 50000 saved at the end.
        for (int i = 0; i < 5; i++) Assert.Equal(20001, Int(Id("mall/buy", 20001), MessageType.BUY_SUCCESS, "resultCode"));
        Assert.Equal(7061, Error(Id("mall/buy", 20001))); // 5 a day
        r = Id("mall/buyReBorn", 60001); // the first relive of the day is paid in RMB
        // The paid relive succeeds with result 1 and raises money to 130.
        Assert.Equal(new[] { 1, 130 }, new[] { Int(r, MessageType.REBORN_RESULT, "resultCode"), Int(r, 1498, "money") });
        P.energyCan = 0;
        r = Id("mall/buyReBorn", 60001);
        // A second relive without energy cans returns 7054 with result 0.
        Assert.Equal(new[] { 7054, 0 }, new[] { Error(r), Int(r, MessageType.REBORN_RESULT, "resultCode") });
        r = Id("mall/buyByRMB", 50003); // hero pack
        Assert.Equal(1101, Int(r, MessageType.ROLE_UPDATE, "roleId"));
        Assert.Contains(1804, Types(r));
        Assert.Equal(7808, Error(Id("mall/buyByRMB", 50003))); // once ever
        var p = Reload();
        Assert.Equal(new[] { 430, 50000, 2, 2, 1 }, new[] { p.money, p.coins, p.vipLevel, p.roles.Count, p.persistenceData[PersistenceDataKeyConstant.MALL_50003] });
    }

    [Fact]
    public void StaminaBuysRefusedForFullPowerDoNotCountToTheDailyLimit()
    {
        P.coins = 6000;
        // Buys refused for full power return 7008 twice, yet three buys still succeed once power
        // drops to 0, so refusals are not counted.
        for (int i = 0; i < 2; i++) Assert.Equal(7008, Error(Id("mall/buy", 30001)));
        P.power = 0;
        for (int i = 0; i < 3; i++) Assert.Equal(30001, Int(Id("mall/buy", 30001), MessageType.BUY_SUCCESS, "resultCode")); // 3 a day
        // Three buys of 20 power each give 60.
        Assert.Equal(60, Reload().power);
    }

    [Fact]
    public void MonthCardPaysEnergyOnceADay()
    {
        Assert.Equal(-1, Int(Send("month/getMonthCardInfo"), MessageType.MONTH_CARD_DALIY, "result"));
        var r = Id("mall/buyMonthCard", 10001);
        Assert.Equal(new[] { 100, 300, 400, 2 }, new[] { Int(r, 1712, "result"), Int(r, 1711, "result"), P.energyCan, P.vipLevel });
        // The same-day info call returns -1 after the purchase, so today's 100 is not paid twice.
        Assert.Equal(-1, Int(Send("month/getMonthCardInfo"), 1712, "result"));
        // An earlier dailyDate starts a new day: 100 more cans take the total from 400 to 500, and
        // 29 days remain.
        P.dailyDate = "2000-01-01"; // a new day
        r = Send("month/getMonthCardInfo");
        Assert.Equal(new[] { 100, 500 }, new[] { Int(r, 1712, "result"), Int(r, 1498, "energyCan") });
        var p = Reload();
        Assert.Equal(new[] { 29, 500 }, new[] { p.monthCardLeftDays, p.energyCan });
    }

    [Fact]
    public void SpendActivitiesCountTodaysSpending()
    {
        Assert.Equal(0, Int(Send("rewardAction/getPowerInfo"), MessageType.ACTIVITY_POWER, "resultCode"));
        int h = DateTime.Now.Hour, m = DateTime.Now.Minute;
        // Minute 0 of hours 12 and 18 is excluded. At 12:00 the window is closed and 7804 is
        // expected; from 12:01 through 13:59 it is open, and full power gives 7008.
        bool open = h == 12 && m > 0 || h == 13 || h == 18 && m > 0 || h == 19;
        Assert.Equal(open ? 7008 : 7804, Error(Id("rewardAction/getPowerReward", 301))); // power is full
        Assert.Equal(0, Int(Send("rewardAction/getECInfo"), MessageType.ACTIVITY_EC, "resultCode"));
        P.energyCan = 100;
        Id("mall/buy", 20001); // 50 energy for 10000 coins: 101 (10) and 102 (50) reached
        Assert.Equal(3, Int(Send("rewardAction/getECInfo"), MessageType.ACTIVITY_EC, "resultCode"));
        var r = Id("rewardAction/getECSpendReward", 101);
        Assert.Equal(new[] { 1498, 1497, 1719, 1813 }, Types(r));
        // The 10500 coins are the 10000 from the buy plus this reward.
        Assert.Equal(new[] { 10500, 2 }, new[] { Int(r, 1498, "coins"), Int(r, 1719, "resultCode") });
        Assert.Equal(7805, Error(Id("rewardAction/getECSpendReward", 101)));
        // Reward 103 is not reached yet and returns 7806.
        Assert.Equal(7806, Error(Id("rewardAction/getECSpendReward", 103)));
        Id("mall/charge", 10002); // 60 RMB
        Assert.Equal(1, Int(Send("rewardAction/getRMBInfo"), MessageType.ACTIVITY_RMB, "resultCode"));
        Assert.Equal(0, Int(Id("rewardAction/getRMBSpendReward", 201), MessageType.ACTIVITY_RMB, "resultCode"));
        Assert.Equal(7807, Error(Id("rewardAction/getRMBSpendReward", 202)));
        // dailyData entries 10 and 11 hold today's 50 energy cans and 60 RMB spent.
        Assert.Equal(new[] { 50, 60, 1 }, new[] { Reload().dailyData[10], P.dailyData[11], Count(20002) });
        P.dailyDate = "2000-01-01";
        // A new day resets the energy spending to 0.
        Assert.Equal(0, Int(Send("rewardAction/getECInfo"), MessageType.ACTIVITY_EC, "resultCode"));
        Assert.Equal(0, Reload().dailyData[10]);
    }

    [Fact]
    public void EndlessRunSpendsPowerThatRefillsWithTime()
    {
        P.recoveryTime = DateTime.Now.AddHours(-1).ToString(PersistenceDataManager.TIME_FORMAT); // full for an hour
        var r = Send("game/start");
        Assert.Equal(new[] { 1710, 1498, 1708, 1715 }, Types(r));
        // A full 50 drops by 5 to 45.
        Assert.Equal(45, Int(r, 1498, "power"));
        Assert.Equal(45, Reload().power);
        r = Settle(10000);
        Assert.Equal(new[] { 360, 6 }, new[] { Int(r, MessageType.GAME_SCORE, "score"), Msg(r, MessageType.CARD)["cards"].Count });
        Assert.Equal(7809, Error(Settle(10000))); // settled twice
        Assert.Equal(40, Int(Send("game/start"), 1498, "power")); // spent power does not come back at once
        P.recoveryTime = DateTime.Now.AddMinutes(-10).ToString(PersistenceDataManager.TIME_FORMAT);
        Send("signin/returnSignInfo");
        // From 40, ten minutes at 1 power per 3 minutes add 3 (10 / 3 rounded down), giving 43.
        Assert.Equal(43, Reload().power); // 1 power every 3 minutes
        P.power = 4;
        // At 4 power, below the 5 a start costs, the start returns error 4.
        Assert.Equal(4, Error(Send("game/start")));
    }

    [Fact]
    public void PowerBoughtAboveTheMaximumIsKept()
    {
        P.coins = 2000;
        P.power = 40;
        Id("mall/buy", 30001); // 20 power: 60 of 50
        // 60 power, above the maximum of 50, is kept: the start takes 5 and leaves 55.
        Assert.Equal(55, Int(Send("game/start"), 1498, "power"));
        Assert.Equal(55, Reload().power);
    }

    [Fact]
    public void StartRefusedForPowerKeepsTheBoughtBuffs()
    {
        P.coins = 1800;
        Id("buff/buyBuff", 40002);
        Id("buff/buyRandom", 40001);
        P.power = 3;
        // A start refused for power keeps both bought buffs at 1.
        Assert.Equal(4, Error(Send("game/start")));
        var p = Reload();
        Assert.Equal(new[] { 1, 1 }, new[] { p.Buffs[0].number, p.RandomBuff.number });
    }

    [Fact]
    public void ScoreBuffRaisesTheEndlessScore()
    {
        P.coins = 500;
        Id("buff/buyBuff", 40005); // 90004: score +20%
        Send("game/start");
        // 360, the score the same settle gives without the buff in the endless test, times 1.2 is
        // 432.
        Assert.Equal(432, Int(Settle(10000), MessageType.GAME_SCORE, "score"));
        Send("game/start");
        Assert.Equal(7802, Error(Settle(10000, defUse: 1))); // no shield bought
    }

    [Fact]
    public void StageRunUnlocksTheNextAndPaysStarRewards()
    {
        // Stage 2 stays locked with 7810 until stage 1 is settled.
        Assert.Equal(7810, Error(Id("game/startGameScene", 2)));
        Assert.Equal(new[] { 1498, 1808, 1715 }, Types(Id("game/startGameScene", 1)));
        var r = Settle(1);
        Assert.Equal(new[] { 3, 14 }, new[] { Int(r, MessageType.STAR_UPDATE, "star"), Int(r, MessageType.THREE_STAR_EXTRA, "id") });
        Assert.Equal(7812, Error(Id("game/getStarReward", 2))); // 6 stars needed
        P.coins = 0;
        r = Id("game/getStarReward", 1);
        // With 3 stars, reward 1 pays 2000 coins. Reward 2 needs 6 stars, and a second claim of
        // reward 1 returns 7812.
        Assert.Equal(new[] { 3, 2000 }, new[] { Int(r, MessageType.STAR_TOTAL_GET, "resultCode"), Int(r, 1498, "coins") });
        Assert.Equal(7812, Error(Id("game/getStarReward", 1))); // claimed once
        P.energyCan = 0;
        // Getting all cards needs energy cans: at 0 it returns 7054, at 20 it succeeds.
        Assert.Equal(7054, Error(Id("game/getAllCards", 1)));
        P.energyCan = 20;
        Assert.Contains(1810, Types(Id("game/getAllCards", 1)));
        var p = Reload();
        // Progress moves to 2, stage 1 keeps 3 stars and cardTemp is cleared, so stage 2 now
        // starts.
        Assert.Equal(new[] { 2, 3, 1, 3 }, new[] { p.battleScene, p.starGet[0].star, p.scene[0], p.starRewardGet });
        Assert.Null(p.cardTemp);
        Assert.Equal(new[] { 1498, 1808, 1715 }, Types(Id("game/startGameScene", 2)));
    }

    [Fact]
    public void TutorialStepsAndRookiePackage()
    {
        // Step 3 only stores rookie and returns no messages.
        Assert.Empty(Send("game/getRookiePackage", new { rookie = 3 }));
        Assert.Equal(3, P.rookie);
        var r = Send("game/getRookiePackage", new { rookie = 11 });
        Assert.Equal(new[] { 1498, 1497, 1809 }, Types(r));
        // Step 11 pays the package, reporting 5000 coins and 50 energy cans.
        Assert.Equal(new[] { 5000, 50 }, new[] { Int(r, 1498, "coins"), Int(r, 1498, "energyCan") });
        // Once rookie is -1, a further request returns 7813.
        Assert.Equal(7813, Error(Send("game/getRookiePackage", new { rookie = -1 })));
        Assert.Equal(new[] { -1, 3 }, new[] { Reload().rookie, Count(20001) });
    }
}
