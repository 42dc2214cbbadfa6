/*
 * Carries one user's batch of reward changes. The caller must fill updatePlayerSimpleInfo and
 * updateItem before calling buildPackageMessage, which adds a header update for the first map and
 * a bag update for the second when each is non-empty, then returns the same package it was given.
 */
using System.Collections.Generic;

namespace ServerSimulation
{
    /// <summary>
    /// 批量发放奖励：PlayerManager.updateItem 填入变化，buildPackageMessage 生成推送消息
    /// </summary>
    public class UpdateItemData
    {
        public int userId;
        public List<ItemData> updateItems;
        public Dictionary<PlayerSimpleInfo, int> updatePlayerSimpleInfo;
        public Dictionary<int, int> updateItem;

        public UpdateItemData(int userId, List<ItemData> updateItems)
        {
            this.userId = userId;
            this.updateItems = updateItems;
        }

        public PackageMessage buildPackageMessage(PackageMessage package)
        {
            // Both maps start null, so calling this before they are set throws
            // NullReferenceException.
            if (updatePlayerSimpleInfo.Count > 0)
            {
                package.addMessage(ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updatePlayerSimpleInfo));
            }
            if (updateItem.Count > 0)
            {
                package.addMessage(ParkourManager.getPlayerManager().buildBagpackUpdateMessage(updateItem));
            }
            return package;
        }

        public class ItemData
        {
            public int itemType;
            public int itemId;
            public int itemNum;

            public ItemData(int itemType, int itemId, int itemNum)
            {
                this.itemType = itemType;
                this.itemId = itemId;
                this.itemNum = itemNum;
            }
        }
    }
}
