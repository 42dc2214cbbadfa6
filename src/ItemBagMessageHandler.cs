/*
 * Sends item sale requests and handles the bag replies. A sale success shows a notice and reopens
 * BagUI, and a failure shows the notice with the server result code appended. Bag update payloads
 * go to CoreDataManager.UpdateBagpackInfo, while the bag modify success and fail replies are
 * registered but do nothing.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class ItemBagMessageHandler : MessageHandlerController
{
	public ItemBagMessageHandler()
	{
	}

	public override void DeInitialize()
	{
	}

	public override void Initialize()
	{
	}

	public static void SendItemSell(int _itemId, int _itemCount)
	{
		C2S_ItemSell itemSell = new C2S_ItemSell(_itemId, _itemCount);
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(itemSell));
	}

	[MessageHandler(CustomMessageType.PLAYER_BAG_MODIFY_SUCCEED)]
	public void ModifyBagSucceed(CustomMessageBase msg)
	{
	}

	[MessageHandler(CustomMessageType.PLAYER_BAG_MODIFY_FAIL)]
	public void ModifyBagFail(CustomMessageBase msg)
	{
	}

	[MessageHandler(CustomMessageType.ITEM_SELL_SUCCED)]
	public void ItemSellSucced(CustomMessageBase msg)
	{
		UIManager.GetUI<WarnManager>().ShowUp("出售成功: ", null);
		UIManager.GetUI<BagUI>().ShowUp();
	}

	[MessageHandler(CustomMessageType.ITEM_SELL_FAIL)]
	public void ItemSellFail(CustomMessageBase msg)
	{
		S2C_ResultCode result = msg.DeSerialize<S2C_ResultCode>();
		// The code is appended as a number, so code 3 gives the failure text followed by 3.
		UIManager.GetUI<WarnManager>().ShowUp("出售失败: " + result.resultCode, null);
	}

	[MessageHandler(CustomMessageType.PLAYER_BAG_UPDATE)]
	public void UpdateItemBag(CustomMessageBase msg)
	{
		S2C_BagpackUpdate bag = msg.DeSerialize<S2C_BagpackUpdate>();
		CoreDataManager.Instance.UpdateBagpackInfo(bag);
	}
}
