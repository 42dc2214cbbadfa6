/*
 * Runs the game in this process on a new player's save with the billing SDK set to pay. It follows
 * each purchase by reading the live player data: a buy with too few cans, a recharge, the month
 * card, two gift packs and the can-spend activity. run clears the shared output first, so each
 * call returns only its own batch. The finally block resets the shared static switches on
 * SDKSwitch and PaySDK.Payment, along with the engine and stderr.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// 付款路径（进程内，唯一的进程内测试类）：由测试自己让计费 SDK 替身付款，付款后发出 IAPController 调用方所要的请求，奖励到账
public class PaidPurchaseTests
{
    [Fact]
    public void PaidPurchasesSendTheirRequestsAndTheRewardsArrive()
    {
        var output = new StringWriter();
        var player = new Commands(output);
        Func<string, string> run = lines =>
        {
            output.GetStringBuilder().Clear();
            foreach (string line in lines.Split('\n')) player.Run(line);
            return output.ToString();
        };
        TextWriter stderr = Console.Error, log = new StringWriter();
        Console.SetError(log);
        Application.SetPersistentDataPath(Play.NewPlayer());
        CoreDataManager.LoginSucces = false;
        try
        {
            Scenes.Start("MainScene");
            run(Play.Again);
            // Read once and checked throughout; the asserts rely on the game updating this same
            // object.
            POPlayerData p = PersistenceDataManager.Player;

            // 能量罐不足（7054）：SDKSwitch 选的确认框 → 付款买 10004（mall/charge）→ 重发原来的购买（mall/buy 20001）；不付款则什么也不给
            SDKSwitch.Instance.ConfirmationWindowStyle = 1;
            SDKSwitch.Instance.PopMoneyAmount = 1;
            MallMessageHandler.SendBuyItem(20001);
            // Without TestPays the pay window fails, and no money, coins or cans arrive.
            Assert.Contains("Label_Description: \"支付失败\"", run("tap Obj_Btn02\nshow"));
            Assert.Contains("PaySDK: pay window for 能量罐 (4)", log.ToString());
            Assert.Equal(0, p.money + p.coins + p.energyCan);
            // From here on, the pay window pays.
            PaySDK.Payment.TestPays = true;
            MallMessageHandler.SendBuyItem(20001);
            Assert.Contains("Label_Description: \"能量罐不足，是否充值获得更多能量罐？\"", run("show"));
            run("tap Obj_Btn02\nwait 1");
            Assert.Equal(680, p.money);
            // The 680 cans of charge 10004 arrive doubled as 1360. The retried buy of 20001 then
            // takes 50 cans and adds 10000 coins.
            Assert.Equal(680 * 2 - 50, p.energyCan);
            Assert.Equal(10000, p.coins);

            // 充值 10002（mall/charge）：首充双倍，VIP 进度刷新
            string shown = run("tap Btn_EnergyRecharge\ntap Item1/Obj_Get\nwait 1\nshow");
            Assert.Contains("Label_Description: \"充值成功!\"", shown);
            Assert.Contains("Label_VipDescription: \"再充值26元\\n即可升级vip等级至vip 3\"", shown);
            // Charge 10002 adds 60 money and, doubled, 120 cans: 1310 → 1430.
            Assert.Contains("Label_Energy: \"1430\"", shown);
            Assert.Equal(740, p.money);

            // 月卡（mall/buyMonthCard）：立得 300，当天的 100，剩余天数
            shown = run("tap Item0/Obj_Get\nshow\ntap Obj_ToDo\nwait 1\nshow");
            Assert.Contains("购买成功!额外获得300能量罐", shown);
            Assert.Contains("Item0/Label_Days: \"剩余:29天\"", shown);
            // 1430 + 300 on purchase + 100 for the day = 1830.
            Assert.Equal(1830, p.energyCan);
            Assert.Equal(29, p.monthCardLeftDays);

            // 礼包（mall/buyByRMB）：礼包页与弹出的礼包
            UIManager.GetUI<PackGift>().ShowUp();
            Assert.Contains("Label_Description: \"购买成功!\"", run("tap 50001/Obj_Buy\nshow"));
            Assert.Equal(30000, p.coins);
            Assert.Equal(2, p.items.Find(i => i.itemId == 20001).number);
            UIManager.GetUI<PopPackGift>().ShowUp(50002);
            Assert.DoesNotContain("[PopPackGift]", run("tap PopPackGift/Btn_Buy\nshow"));
            Assert.Equal(80000, p.coins);
            // The popup pack raises money and cans by the same 60 + 150 over their earlier totals.
            Assert.Equal(1040 + 60 + 150, p.money);
            Assert.Equal(1830 + 60 + 150, p.energyCan);

            // 能量罐消费活动（上面花了 50）：满 10、50 的两档可领一次（各行同名，tap 只点得到第一项的行，这里直接点第三项的行）
            UIManager.GetUI<MainSceneBottomUI>().ShowUp();
            run("tap Btn_Activity");
            Func<int, GameObject> ecRow = i => GameObject.Find("UI Root").transform.Find("ActivityUI/Obj_MainView/Obj_Table").GetChild(2).Find("Obj_Tween/Obj_View02/Obj_View02_Grid").GetChild(i).Find("Btn_Get").gameObject;
            // Green marks a claimable tier, grey a claimed one.
            Assert.Equal("btn_common_list_green_s", ecRow(1).GetComponent<UISprite>().spriteName);
            UICamera.Notify(ecRow(0), "OnClick", null);
            // Claiming the first tier adds 500 coins, and the second tier stays claimable.
            Assert.Equal(80500, p.coins);
            Assert.Equal("btn_common_list_grey_m", ecRow(0).GetComponent<UISprite>().spriteName);
            Assert.Equal("btn_common_list_green_s", ecRow(1).GetComponent<UISprite>().spriteName);
            // Claiming tier 101 again through the handler is refused, and coins stay put.
            MallMessageHandler.GetECACReward(101);
            Assert.Contains("Label_Description: \"奖励已领取\"", run("show"));
            Assert.Equal(80500, p.coins);
            Assert.DoesNotContain("Exception", log.ToString());
        }
        finally
        {
            Console.SetError(stderr);
            EngineLoop.Reset();
            PaySDK.Payment.TestPays = false;
            // Chained assignment sets both switches back to 0.
            SDKSwitch.Instance.ConfirmationWindowStyle = SDKSwitch.Instance.PopMoneyAmount = 0;
        }
    }
}
