/*
 * Sends mall, purchase, recharge, buff, month card and activity requests through HttpManager
 * coroutines run on MessageHandlerManager, and handles the replies by their MessageHandler ids.
 * Info replies store their payload in CoreDataManager, either through its Init and Update methods
 * or in static fields such as RandomBuff and the activity info codes. Purchase replies hide the
 * MaskViewManager overlay and notify the view that is open. A view is notified only after
 * UIManager.isContian finds it and IsInThisView reports it showing, so one reply can reach several
 * views or none.
 */
using System.Linq;
using UnityEngine;

public class MallMessageHandler : MessageHandlerController
{
	public MallMessageHandler()
	{
	}

	public override void DeInitialize()
	{
	}

	public override void Initialize()
	{
	}

	public static void SendGetStoreInfo()
	{
		// A request with no payload, identified only by its path string.
		C2S_EmpytMessage getReward = new C2S_EmpytMessage("mall/getMallInfo");
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(getReward));
	}

	public static void SendBuyItem(int _id)
	{
		C2S_BuyItem item = new C2S_BuyItem(_id);
		// Records this purchase in HttpManager.lastMessageBase, as do the buff senders; the other
		// senders here do not.
		HttpManager.lastMessageBase = item;
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(item));
	}

	public static void SendRecharge(int itemId)
	{
		C2S_Recharge recharge = new C2S_Recharge(itemId);
		// The recharge replies 1022 and 1800 both set Time.timeScale back to 1 once this request
		// completes.
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(recharge));
	}

	public static void SendBuyBuff(int _id)
	{
		C2S_BuyBuff item = new C2S_BuyBuff(_id);
		HttpManager.lastMessageBase = item;
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(item));
	}

	public static void SendBuyRandomBuff(int _id)
	{
		C2S_BuyRandomBuf item = new C2S_BuyRandomBuf(_id);
		HttpManager.lastMessageBase = item;
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(item));
	}

	public static void BuyMounthCard(int _id)
	{
		C2S_BuyMonthCard item = new C2S_BuyMonthCard(_id);
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(item));
	}

	public static void GetMonthCardInfo()
	{
		C2S_GetMonthCardInfo item = new C2S_GetMonthCardInfo();
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(item));
	}

	public static void BuyGiftRMB(int _id)
	{
		C2S_BuyGiftRMB item = new C2S_BuyGiftRMB(_id);
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(item));
	}

	public static void GetPowerACInfo()
	{
		C2S_GetPowerAC item = new C2S_GetPowerAC();
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(item));
	}

	public static void GetECACInfo()
	{
		C2S_GetECAC item = new C2S_GetECAC();
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(item));
	}

	public static void GetRMBACInfo()
	{
		C2S_GetRMBAC item = new C2S_GetRMBAC();
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(item));
	}

	public static void GetPowerReward(int _id)
	{
		C2S_GetPowerReward item = new C2S_GetPowerReward(_id);
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(item));
	}

	public static void GetRMBACRward(int _id)
	{
		C2S_GetRMBACReward item = new C2S_GetRMBACReward(_id);
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(item));
	}

	public static void GetECACReward(int _id)
	{
		C2S_GetECACReward item = new C2S_GetECACReward(_id);
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(item));
	}

	[MessageHandler(1500)]
	public void MallInfoInit(CustomMessageBase msg)
	{
		S2C_Mall mall = msg.DeSerialize<S2C_Mall>();
		CoreDataManager.Instance.InitMallInfo(mall.mall);
	}

	[MessageHandler(1010)]
	public void BuyItemSucced(CustomMessageBase msg)
	{
		UIManager.GetUI<MaskViewManager>().Hide();
		// The success text is looked up by the fixed text id 10001, while the failure handler
		// below looks it up by the server's result code.
		UIManager.GetUI<WarnManager>().ShowUp(CoreStaticDataManager.instance.GetErrorTextById(10001), null);
	}

	[MessageHandler(1011)]
	public void BuyItemFAIL(CustomMessageBase msg)
	{
		S2C_ResultCode result = msg.DeSerialize<S2C_ResultCode>();
		UIManager.GetUI<WarnManager>().ShowUp(CoreStaticDataManager.instance.GetErrorTextById(result.resultCode), null);
	}

	[MessageHandler(1800)]
	public void RechargeFail(CustomMessageBase msg)
	{
		// Resets timeScale to 1 so the game runs at normal speed again after a failed recharge;
		// the success handler does the same.
		Time.timeScale = 1f;
		UIManager.GetUI<WarnManager>().ShowUp("充值失败", new EventDelegate(delegate()
		{
		}));
	}

	[MessageHandler(1702)]
	public void InitFirstRechargeInfo(CustomMessageBase msg)
	{
		S2C_FirstRecharge firstRecharge = msg.DeSerialize<S2C_FirstRecharge>();
		CoreDataManager.Instance.InitFirstRechargeInfo(firstRecharge);
	}

	[MessageHandler(1703)]
	public void FirstRecharge(CustomMessageBase msg)
	{
		S2C_FirstRecharge firstRecharge = msg.DeSerialize<S2C_FirstRecharge>();
		CoreDataManager.Instance.UpdateFirstRecharge(firstRecharge);
	}

	[MessageHandler(1609)]
	public void GetBuffLst(CustomMessageBase msg)
	{
		S2C_BuffLst buffs = msg.DeSerialize<S2C_BuffLst>();
		// A null payload leaves the existing buff list untouched; the 1710 update handler passes
		// its payload on without this check.
		if (buffs == null)
		{
			return;
		}
		CoreDataManager.Instance.InitBuffLst(buffs);
	}

	[MessageHandler(1710)]
	public void UpdateBuffLst(CustomMessageBase msg)
	{
		S2C_BuffLst buffs = msg.DeSerialize<S2C_BuffLst>();
		CoreDataManager.Instance.UpdateBuffLst(buffs);
	}

	[MessageHandler(1713)]
	public void BuyBuffSucced(CustomMessageBase msg)
	{
		UIManager.GetUI<MaskViewManager>().Hide();
		UIManager.GetUI<MarketViewUI>().BuyBuffSucced();
	}

	[MessageHandler(1709)]
	public void GetRandomBuff(CustomMessageBase msg)
	{
		BuffInfo buff = msg.DeSerialize<BuffInfo>();
		// RandomBuff keeps this buff until the endless game start reply clears it.
		CoreDataManager.RandomBuff = buff;
	}

	[MessageHandler(1714)]
	public void BuyRnadomBufSucced(CustomMessageBase msg)
	{
		UIManager.GetUI<MaskViewManager>().Hide();
		UIManager.GetUI<MarketViewUI>().BuyRandomBuffSucced();
	}

	[MessageHandler(1022)]
	public void RechargeSucced(CustomMessageBase msg)
	{
		Time.timeScale = 1f;
		UIManager.GetUI<MaskViewManager>().Hide();
		UIManager.GetUI<WarnManager>().ShowUpNoClose("充值成功!", null);
		// Both checks are needed: the view must exist and be on screen before it is told about the
		// recharge.
		if (UIManager.isContian<RechargeViewUI>() && UIManager.GetUI<RechargeViewUI>().IsInThisView)
		{
			UIManager.GetUI<RechargeViewUI>().RechargeSucced();
		}
		if (UIManager.isContian<RoleInfoUI>() && UIManager.GetUI<RoleInfoUI>().IsInThisView)
		{
			UIManager.GetUI<RoleInfoUI>().RechargeSucced();
		}
	}

	[MessageHandler(1712)]
	public void GetMonthCardInfoSucced(CustomMessageBase msg)
	{
		S2C_MonthCardInfo monthCard = msg.DeSerialize<S2C_MonthCardInfo>();
		// A negative result only syncs the month card data, and only while both rewards and days
		// remain; for example, leftReward 0 skips the update.
		if (monthCard.result < 0)
		{
			if (monthCard.leftReward > 0 && monthCard.leftDay > 0)
			{
				CoreDataManager.Instance.UpdateMonthCardDailyGet(monthCard);
			}
		}
		else
		{
			// For example, result 5 and leftReward 25 put 5 and then 25 into the notice text.
			UIManager.GetUI<WarnManager>().ShowUp(string.Concat(new object[]
			{
				"成功领取",
				monthCard.result,
				"能量罐,还剩下",
				monthCard.leftReward,
				"未领取"
			}), null);
			CoreDataManager.Instance.UpdateMonthCardDailyGet(monthCard);
		}
	}

	[MessageHandler(1711)]
	public void GetMonthExtraInfo(CustomMessageBase msg)
	{
		S2C_MonthCardInfo monthCard = msg.DeSerialize<S2C_MonthCardInfo>();
		UIManager.GetUI<MaskViewManager>().Hide();
		// The month card data is stored before the notice appears, so views refreshed in its
		// callback see the new values.
		CoreDataManager.Instance.InitMonthCardInfo(monthCard);
		UIManager.GetUI<WarnManager>().ShowUp(string.Concat(new object[]
		{
			"购买成功!额外获得",
			monthCard.result,
			"能量罐,还剩下",
			monthCard.leftReward,
			"未领取"
		}), new EventDelegate(delegate()
		{
			// Runs when the notice closes: the recharge view is updated and an open PopPackGift is
			// hidden.
			if (UIManager.isContian<RechargeViewUI>() && UIManager.GetUI<RechargeViewUI>().IsInThisView)
			{
				UIManager.GetUI<RechargeViewUI>().BuyMonthCardSucced();
			}
			if (UIManager.isContian<PopPackGift>() && UIManager.GetUI<PopPackGift>().IsInThisView)
			{
				UIManager.GetUI<PopPackGift>().Hide();
			}
		}));
	}

	[MessageHandler(1718)]
	public void GetPowerACInfo(CustomMessageBase msg)
	{
		S2C_ResultCode resultCode = msg.DeSerialize<S2C_ResultCode>();
		// The three activity info values are stored as raw result codes in static fields.
		CoreDataManager.PowerActivityInfo = resultCode.resultCode;
	}

	[MessageHandler(1813)]
	public void GetPowerSucced(CustomMessageBase msg)
	{
		UIManager.GetUI<WarnManager>().ShowUp("领取成功!", null);
		UIManager.GetUI<ActivityUI>().GetSucced();
	}

	[MessageHandler(1719)]
	public void GetECACInfo(CustomMessageBase msg)
	{
		S2C_ResultCode resultCode = msg.DeSerialize<S2C_ResultCode>();
		CoreDataManager.ECActivityInfo = resultCode.resultCode;
	}

	[MessageHandler(1720)]
	public void GetRMBACInfo(CustomMessageBase msg)
	{
		S2C_ResultCode resultCode = msg.DeSerialize<S2C_ResultCode>();
		CoreDataManager.RMBActivityInfo = resultCode.resultCode;
	}

	[MessageHandler(1802)]
	public void GetACInfo(CustomMessageBase msg)
	{
		S2C_PackgeGiftInfo gift = msg.DeSerialize<S2C_PackgeGiftInfo>();
		CoreDataManager.Instance.InitActivityInfo(gift);
	}

	[MessageHandler(1803)]
	public void UpdateACInfo(CustomMessageBase msg)
	{
		S2C_PackgeGiftInfo gift = msg.DeSerialize<S2C_PackgeGiftInfo>();
		// Only the first entry of mallInfos is applied, so the payload needs at least one.
		CoreDataManager.Instance.UpdateActivityInfo(gift.mallInfos[0]);
	}

	[MessageHandler(1804)]
	public void BuyRMBPackgeSucced(CustomMessageBase msg)
	{
		UIManager.GetUI<MaskViewManager>().Hide();
		UIManager.GetUI<WarnManager>().ShowUp("购买成功!", null);
		// PackGift and PopPackGift are each checked, so a purchase made while both are showing
		// notifies both.
		if (UIManager.isContian<PackGift>() && UIManager.GetUI<PackGift>().IsInThisView)
		{
			UIManager.GetUI<PackGift>().BuyFGiftSucced();
		}
		if (UIManager.isContian<PopPackGift>() && UIManager.GetUI<PopPackGift>().IsInThisView)
		{
			UIManager.GetUI<PopPackGift>().BuySuccess();
		}
	}
}
