/*
 * Sells bag items for the offline server. sellItem reads itemName and number from the JSON
 * request, checks that the player holds enough, subtracts them and adds price times number to
 * coins. The reply is a PackageMessage serialised to JSON that holds a coins update, a bag update
 * and SELL_SUCCESS, or only SELL_FAIL.
 */
using System.Collections.Generic;
using LitJson;
using PersistenceData;

namespace ServerSimulation
{
    public class BackPackAction : ServerHandlerController
    {
        public BackPackAction()
        {
        }

        /*
         * {"itemName":道具id,"number":数量}
         */
        [ServerHandler("test1/sellItem")]
        public string sellItem(string param)
        {
            PackageMessage packageMessage = new PackageMessage();
            JsonData jsonData = JsonMapper.ToObject(param);
            int itemId = (int)jsonData["itemName"];
            int number = (int)jsonData["number"];
            POPlayerData player = PersistenceDataManager.Player;
            ItemBack sellItem = player.items.Find(item => item.itemId == itemId);
            // Rejects unknown items, a number of zero or less, and selling more than is owned;
            // e.g. owning 3 and selling 5 fails with nothing changed.
            if (sellItem == null || number <= 0 || sellItem.number < number)
            {
                packageMessage.addMessage(new MessageBase(MessageType.SELL_FAIL, new ResultCode(BackPackConstant.BACKPACK_SELL_ITEM_NOT_ENOUGH)));
                return JsonMapper.ToJson(packageMessage);
            }
            //按道具出售价格换金币
            sellItem.number = sellItem.number - number;
            // E.g. selling 4 of an item priced 25 adds 100 coins.
            player.coins = player.coins + CoreStaticDataManager.instance.GetItemByID(itemId).price * number;
            Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
            updateMap.Add(PlayerSimpleInfo.coins, player.coins);
            packageMessage.addMessage(ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap));
            Dictionary<int, int> itemMap = new Dictionary<int, int>();
            // The bag update carries the remaining count, which can be 0; the entry stays in
            // player.items.
            itemMap.Add(itemId, sellItem.number);
            packageMessage.addMessage(ParkourManager.getPlayerManager().buildBagpackUpdateMessage(itemMap));
            packageMessage.addMessage(new MessageBase(MessageType.SELL_SUCCESS, new ResultCode(BackPackConstant.BACKPACK_ACTION_SUCCESS)));
            return JsonMapper.ToJson(packageMessage);
        }
    }
}
