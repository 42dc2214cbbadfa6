/*
 * Two helpers over the single player record held in PersistenceDataManager.Player.
 * PlayerDataManager reads and writes integer counters in that record's dailyData and
 * persistenceData stores, ignoring the userId and session arguments it receives. PlayerManager
 * builds client MessageBase objects for currency, bag, role, sign-in and first-charge updates, and
 * it adjusts player currencies and items in place. It also computes power recovery from elapsed
 * time at one point every 180,000 ms (5.5556e-06 per millisecond), which matches the 60 * 3
 * seconds used for the countdown.
 */
using System;
using System.Collections.Generic;

namespace ServerSimulation
{
    public class PlayerDataManager
    {
        public PlayerDataManager()
        {
        }

        public void ClearData() 
        {
            return;
        }

        /// <summary>
        /// userId is unused; every call reads the current player, whatever id is passed.
        /// </summary>
        public int getDailyInteger(int userId, int keyId){
            return PersistenceDataManager.Player.dailyData[keyId];
        }
        /// <summary>
        /// Like getDailyInteger, this reads the long-lived store of the same single player.
        /// </summary>
        public int getPersistenceInteger(int userId, int keyId)
        {
            return PersistenceDataManager.Player.persistenceData[keyId];
        }

        /// <summary>
        /// The overloads without a session forward null, and session is unused as well, so both
        /// forms write to the same store.
        /// </summary>
        public void setDailyInteger(int userId, int keyId, int value)
        {
            setDailyInteger(null, userId, keyId, value);
        }

        public void setDailyInteger(object session, int userId, int keyId, int value)
        {
            PersistenceDataManager.Player.dailyData[keyId] = value;
        }

        /// <summary>
        /// Writes straight into the current player's persistenceData; no userId or session selects
        /// a different record.
        /// </summary>
        public void setPersistenceInteger(int userId, int keyId, int value)
        {
            setPersistenceInteger(null, userId, keyId, value);
        }

        public void setPersistenceInteger(object session, int userId, int keyId, int value)
        {
            PersistenceDataManager.Player.persistenceData[keyId] = value;
        }
    }

    public class PlayerManager
    {
        

        public PlayerManager(){ 
        }

        /// <summary>
        /// Same as the two-argument overload with countDown set to -1.
        /// </summary>
        public MessageBase buildPlayerSimpleInfoMessage(Dictionary<PlayerSimpleInfo, int> map)
        {
            return buildPlayerSimpleInfoMessage(map, -1);
        }

        public MessageBase buildItemFirstChargeMessage(int firstCharge, List<BackMall> mList) 
        {
            // For each good, the flag is set to 1 when every bit of its constant is set in the
            // firstCharge mask, and to 0 otherwise. Example: mask 5 with constant 4 gives 1, and
            // with constant 2 gives 0. An id that selectItemConstant does not know gets -1, which
            // has every bit set, so it shows 1 only when the mask is -1.
            S2cFirstCharge fc = new S2cFirstCharge();
           
            foreach (BackMall sm in mList) 
            {
                int mId = sm.id;
                int fId = selectItemConstant(mId);
                POFirstCharge pOMall = new POFirstCharge();
                pOMall.setItemId(mId);
                if ((firstCharge & fId) == fId)
                {//==0:没有领取
                    pOMall.setFistCharge(1);
                }
                else
                {
                    pOMall.setFistCharge(0);
                }
                fc.getFirstCharge().Add(pOMall);
                
            }
            MessageBase msg = new MessageBase(MessageType.FIRST_CHARGE, fc);
            return msg;
        }

        //根据商品的ID，选择一个32为无符号整数表示首冲与否的标记
        private int selectItemConstant(int id) 
        {
            // Maps goods 10001 to 10006 to their flag constants; any other id returns -1.
            int fid = -1;
            switch (id) 
            {
                case 10001:
                    fid = PersistenceDataKeyConstant.ITEM_10001;
                    break;
                case 10002:
                    fid = PersistenceDataKeyConstant.ITEM_10002;
                    break;
                case 10003:
                    fid = PersistenceDataKeyConstant.ITEM_10003;
                    break;
                case 10004:
                    fid = PersistenceDataKeyConstant.ITEM_10004;
                    break;
                case 10005:
                    fid = PersistenceDataKeyConstant.ITEM_10005;
                    break;
                case 10006:
                    fid = PersistenceDataKeyConstant.ITEM_10006;
                    break;
            }
            return fid;
        }

        public POPlayerData setPlayerSimpleField(PlayerSimpleInfo playerSimpleInfo, POPlayerData player, int changeValue)
        {
            // Adds changeValue to one currency field in place and returns the same object.
            // maxPower, vipLevel and any other value leave the player unchanged. There is no range
            // check, so a negative change can take a field below zero.
            switch (playerSimpleInfo)
            {
                case PlayerSimpleInfo.energyCan:
                    player.energyCan = player.energyCan + changeValue;
                    break;
                case PlayerSimpleInfo.coins:
                    player.coins = player.coins + changeValue;
                    break;
                case PlayerSimpleInfo.power:
                    player.power = player.power + changeValue;
                    break;
                case PlayerSimpleInfo.money:
                    player.money = player.money + changeValue;
                    break;
                default:
                    break;
            }
            return player;
        }

        public int getPlayerSimpleField(PlayerSimpleInfo playerSimpleInfo, POPlayerData player)
        {
            // Returns -1 for fields it does not store, and a caller cannot tell that apart from a
            // real value of -1.
            switch (playerSimpleInfo)
            {
                case PlayerSimpleInfo.energyCan:
                    return player.energyCan;
                case PlayerSimpleInfo.coins:
                    return player.coins;
                case PlayerSimpleInfo.power:
                    return player.power;
                case PlayerSimpleInfo.money:
                    return player.money;
                default:
                    return -1;
            }

        }

        /// <summary>构建角色升级消息</summary>
        public MessageBase buildRoleUpdateMessage(int id,int roleId,bool isDelete) 
        {
            S2cRoleUpdate s2cRoleUpdate = new S2cRoleUpdate();
            s2cRoleUpdate.setId(id);
            s2cRoleUpdate.setDelete(isDelete);
            s2cRoleUpdate.setRoleId(roleId);
            return new MessageBase(MessageType.ROLE_UPDATE, s2cRoleUpdate);
        }

        public MessageBase buildPlayerSimpleInfoMessage(Dictionary<PlayerSimpleInfo,int> map,int countDown)
        {
            // Only keys that have a case below are copied, and others are ignored. countDown is
            // set every time, including the -1 that comes from the one-argument overload.
            S2cPlayerSimpleInfo playerSimpleInfo = new S2cPlayerSimpleInfo();
           
            foreach (PlayerSimpleInfo item in map.Keys) 
            {
                switch (item) 
                {
                    case PlayerSimpleInfo.energyCan:
                        playerSimpleInfo.setEnergyCan(map[item]);
                        break;
                    case PlayerSimpleInfo.coins:
                        playerSimpleInfo.setCoins(map[item]);
                        break;
                    case PlayerSimpleInfo.money:
                        playerSimpleInfo.setMoney(map[item]);
                        break;
                    case PlayerSimpleInfo.power:
                        playerSimpleInfo.setPower(map[item]);
                        break;
                    case PlayerSimpleInfo.maxPower:
                        playerSimpleInfo.setMaxPower(map[item]);
                        break;
                    case PlayerSimpleInfo.vipLevel:
                        playerSimpleInfo.setVipLevel(map[item]);
                        break;
                    default:
                        break;
                }
            }
            playerSimpleInfo.countDown = countDown;//vip升级倒计时
            return new MessageBase(MessageType.PLAYER_SIMPLE_INFO, playerSimpleInfo);
        }

        

        public MessageBase buildBagpackUpdateMessage(Dictionary<int,int> items)
        {
            // Each key is an item id, and each value is sent as that item's number, so callers
            // pass new totals; starUp, for example, passes the counts left after paying.
            S2cBagpackUpdate bagpackUpdateInfo = new S2cBagpackUpdate();
             List<PersistenceData.ItemBack> iUpdate = new List<PersistenceData.ItemBack>();

            foreach (int i in items.Keys) 
            {
                PersistenceData.ItemBack ib = new PersistenceData.ItemBack(i, items[i]);
                iUpdate.Add(ib);
            }

            bagpackUpdateInfo.setItemBack(iUpdate);
            return new MessageBase(MessageType.BAGPACK_UPDATE, bagpackUpdateInfo);
        }


        public MessageBase buildSignInResultMessage(int totalSign, int signed, int maxSigned,int vipSignedTotal,int vipSignAdd) 
        {
            // Passes the five values through unchanged; the VIP total goes in through
            // setVipSingedTotal.
            S2cSignInResult s2cSignInResult = new S2cSignInResult();
            s2cSignInResult.setTotalSign(totalSign);
            s2cSignInResult.setSigned(signed);
            s2cSignInResult.setMaxSigned(maxSigned);
            s2cSignInResult.setVipSingedTotal(vipSignedTotal);
            s2cSignInResult.setVipSignAdd(vipSignAdd);
            return new MessageBase(MessageType.SIGN_IN_INFO, s2cSignInResult);
        }

        public int calculateRecoveryPower(int currentPower,int maxPower,DateTime lastRecoveryTime)
        {
            // Example: with power 5, a maximum of 10 and 20 minutes elapsed (1,200,000 ms), there
            // are 6.67 intervals, floored to 6, and min(11, 10) gives 10. The outer Max keeps
            // power that is already above the cap: power 12 with a maximum of 10 stays 12. A
            // recoveryTime in the future gives a negative count, and Max then keeps the current
            // power.
            DateTime now = DateTime.Now;
            TimeSpan ts = now - lastRecoveryTime;
            
            float intervals = (float)ts.TotalMilliseconds * 5.5556e-06f;

            //floor
            int recoveryCount = UnityEngine.Mathf.FloorToInt(intervals);
            currentPower = UnityEngine.Mathf.Max(currentPower, UnityEngine.Mathf.Min(currentPower + recoveryCount, maxPower));//超过上限的体力不收回

            return currentPower;
        }


        //计算恢复体力num和倒计时分钟数，如果体力数小于最大值则返回倒计时
        public int calculateRecoveryPower(int currentPower, int maxPower, DateTime lastRecoveryTime,out int allPowerCountdownTime)
        {
            // Applies the same recovery as the overload above. While power stays below its
            // maximum, it also works out the seconds left in the current 180-second interval and
            // the total time until full; the out value stays -1 once power reaches the maximum.
            int countDown = -1;
            allPowerCountdownTime = -1;//大于0标示体力计时的时间
            DateTime now = DateTime.Now;

            //恢复时间内所要的时间
            TimeSpan ts = now - lastRecoveryTime;

            float intervals = (float)ts.TotalMilliseconds * 5.5556e-06f;
            
            //floor
            int recoveryCount = UnityEngine.Mathf.FloorToInt(intervals);
            currentPower = UnityEngine.Mathf.Max(currentPower, UnityEngine.Mathf.Min(currentPower + recoveryCount, maxPower));//超过上限的体力不收回
            if (currentPower < maxPower)
            {
                //倒计时
                int lackNumber = maxPower - currentPower;
                // Example: 1.5 intervals elapsed floors to 1 and leaves a fraction of 0.5, so (1 -
                // 0.5) * 180 gives 90 seconds until the next point.
                countDown = (int)((1f - (intervals - recoveryCount)) * 60f * 3f);

                // A full interval is counted for every missing point, less the part of the current
                // interval already used as measured against CONST_DATA.TIME_ENARGY_INTERVAL. With
                // 6 points missing and countDown at 90, the result is 1080 - (TIME_ENARGY_INTERVAL
                // - 90).
                allPowerCountdownTime = lackNumber * 60 * 3 - (CONST_DATA.TIME_ENARGY_INTERVAL - countDown);
            }
            return currentPower;
        }

        /// <summary>
        /// 构建最新的首冲消息，标记被修改后返回
        /// </summary>
        /// <param name="minfo"></param>
        /// <returns></returns>
        public MessageBase buildUpdateFistCharge(StaticMallData minfo) 
        {
            // Always marks the given good as 1 in a one-entry list, which is sent as
            // UPDATE_FIST_CHARGE rather than FIRST_CHARGE.
            S2cFirstCharge s2c = new S2cFirstCharge();
            POFirstCharge fc = new POFirstCharge();
            fc.setFistCharge(1);
            fc.setItemId(minfo.id);
            s2c.getFirstCharge().Add(fc);
            MessageBase msg = new MessageBase(MessageType.UPDATE_FIST_CHARGE, s2c);
            return msg;
        }

        /// <summary>
        /// 玩家角色拥有物品获得更新
        /// </summary>
        /// <param name="player"></param>
        /// <param name="updateItemData"></param>
        /// <returns></returns>
        public UpdateItemData updateItem(POPlayerData player, UpdateItemData updateItemData)
        {

            // Both result maps are replaced on every call, so they only report changes from this
            // call. Repeated entries of one type overwrite each other and keep the last total.
            // Example: two coin entries of 10 and 5, starting from 100, leave coins at 115, and
            // the map holds coins → 115.
            updateItemData.updatePlayerSimpleInfo = new Dictionary<PlayerSimpleInfo, int>();
            updateItemData.updateItem = new Dictionary<int, int>();
            for (int i = 0; i < updateItemData.updateItems.Count; i++) 
            {
                UpdateItemData.ItemData item = updateItemData.updateItems[i];
                if (item.itemType == GeneralConstant.COIN)
                {//代表是金币
                    player.coins += item.itemNum;
                    updateItemData.updatePlayerSimpleInfo[PlayerSimpleInfo.coins] = player.coins;
                }
                else if (item.itemType == GeneralConstant.ENERGYCAN)
                {//代表能量石
                    player.energyCan += item.itemNum;
                    updateItemData.updatePlayerSimpleInfo[PlayerSimpleInfo.energyCan] = player.energyCan;
                }
                else if (item.itemType == GeneralConstant.POWER)
                {//代表的是体力
                    player.power += item.itemNum;
                    updateItemData.updatePlayerSimpleInfo[PlayerSimpleInfo.power] = player.power;
                }
                else if (item.itemType == GeneralConstant.ITEM)
                {//代表的是道具
                    int itemId = item.itemId;
                    int itemNum = item.itemNum;
                    // Item counts go through the capped overload below, and updateItem[itemId]
                    // receives the new capped total.
                    int result = updateItem(player.items, itemId, itemNum);
                    updateItemData.updateItem[itemId] = result;
                }
            }
            return updateItemData;
        }


        public int updateItem(List<PersistenceData.ItemBack> items, int itemId, int num)
        {
            // Adds num to itemId, caps the count at the static item's maxCount and returns the new
            // count. Example: owning 8 with num 5 and a maxCount of 10 gives 10. A missing item
            // gets a new entry of min(num, maxCount). The loop does not stop at a match, so every
            // entry with that id is set.
            bool isHas = false;
            int result = 0;
            StaticItemData sid = CoreStaticDataManager.instance.GetItemByID(itemId);
            int maxCount = sid.maxCount;
                foreach (PersistenceData.ItemBack item in items)
                {//判断玩家身上是否有这个道具。拥有则更新
                    if (item.itemId == itemId)
                    {
                        result = Math.Min((item.number + num), maxCount);
                        item.number = result ;
                        isHas = true;
                    }
                }
                if (!isHas)
                {//没有该道具则添加
                    result = Math.Min(num, maxCount);
                    PersistenceData.ItemBack itemback = new PersistenceData.ItemBack
                    {
                        itemId = itemId,
                        number = result
                    };
                    items.Add(itemback);
                }
            return result;
        }
    }

}
