/*
 * Simulates the mall endpoints locally: each handler reads an "id" from its JSON parameter, looks
 * up the static mall data, changes the one persisted player object in place, and returns a
 * serialized PackageMessage whose messages the client applies in order. Paid handlers add the
 * price to player.money and compare it with the VIP experience thresholds. They then adjust
 * vipLevel, maxPower and the VIP sign-in bonus, either inline or through checkVIPChange. In-game
 * purchases pass checkLeftAmount, checkPowerAmount and the daily counter in MallInfoManager before
 * updateMallbuy spends and grants. Failures return early with only an error message.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace ServerSimulation
{
    /// <summary>
    /// Handlers are bound to routes by the ServerHandler attribute. udid, the player key for
    /// persistence and task calls, is not declared here, so it comes from ServerHandlerController.
    /// </summary>
    public class MallAction : ServerHandlerController
    {
        public MallAction()
        {
        }
        [ServerHandler("mall/getMallInfo")]
        public string getMallInfo(string param)
        {
            PackageMessage pack = new PackageMessage();
            S2cMallInfos mallInfo = new S2cMallInfos(CoreStaticDataManager.instance.m_dicStaticMallData);
            MessageBase msgBase = new MessageBase(MessageType.MALL_INFO, mallInfo);

            pack.addMessage(msgBase);
            int firstCharge = ParkourManager.getPlayerDataManager().getPersistenceInteger(
                udid, PersistenceDataKeyConstant.ITEM_FIRST_CHARGE);
            MessageBase firstChargeMessage = ParkourManager.getPlayerManager().buildItemFirstChargeMessage(firstCharge, mallInfo.mall);
            pack.addMessage(firstChargeMessage);
            return JsonMapper.ToJson(pack);
        }
        [ServerHandler("mall/charge")]
        public string charges(string param)
        {
            PackageMessage pack = new PackageMessage();
            JsonData paramData = JsonMapper.ToObject(param);
            int mallId = (int)paramData["id"];
            StaticMallData mallData = CoreStaticDataManager.instance.GetMallInfoByID(mallId);
            int cost = mallData.price;
            int parameter1 = mallData.parameter1;
            int parameter2 = mallData.parameter2;
            POPlayerData player = PersistenceDataManager.Player;
            int firstCharge = ParkourManager.getPlayerDataManager().getPersistenceInteger(
                udid, PersistenceDataKeyConstant.ITEM_FIRST_CHARGE);
            // Each of the six charge tiers maps to its own flag constant; the stored value is a
            // mask of these flags.
            int itemKey = selectItemConstant(mallId);

            MessageBase firstChargeMessage = null;
            // The bonus applies while this tier's flag is missing from the mask. Example: with
            // mask 5 (101) and key 2 (010), 5 & 2 = 0 differs from 2, so the bonus applies and the
            // saved mask becomes 5 | 2 = 7.
            if ((firstCharge & itemKey) != itemKey)
            {
                int firstChargeResult = firstCharge | itemKey;
                // Folds the bonus into parameter1, so the single energyCan update below grants
                // base plus bonus. For example, 60 + 6 gives 66.
                parameter1 = parameter2 + parameter1;
                firstChargeMessage = ParkourManager.getPlayerManager().buildUpdateFistCharge(mallData);
                ParkourManager.getPlayerDataManager().setPersistenceInteger(
                    null, player.id, PersistenceDataKeyConstant.ITEM_FIRST_CHARGE, firstChargeResult);
                pack.addMessage(firstChargeMessage);
            }
            //check is Vip Level change?
            Int32 vipLevel = 0;
            Int32 vipSignAdd = 0;
            Int32 powerLimitAdd = 0;
            int afterChargedMoney = player.money + cost;

            Dictionary<int, StaticVipData> vipDatasMap = CoreStaticDataManager.instance.m_dicStaticVIPData;
            // Keeps the last entry, in enumeration order, whose experience threshold is at or
            // below the new total. With thresholds 0, 100 and 500 enumerated in that order, a
            // total of 120 selects the 100 entry. If nothing matches, the level stays 0.
            foreach (KeyValuePair<int, StaticVipData> each in vipDatasMap)
            {
                if (afterChargedMoney >= each.Value.getExperience())
                {
                    vipLevel = each.Value.getLevel();
                    vipSignAdd = each.Value.getAddNumber();
                    powerLimitAdd = each.Value.getPowerLimitAdd();
                }
            }
            // Read before player.vipLevel is overwritten, so the old level's power-limit bonus can
            // be removed. The indexer throws KeyNotFoundException if the stored level has no
            // entry.
            StaticVipData oldVip = vipDatasMap[player.vipLevel];

            Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
            player.money = afterChargedMoney;
            //update player status
            player.energyCan = player.energyCan + parameter1;

            // When the level is unchanged, only money and energy cans are reported.
            if (player.vipLevel == vipLevel)
            {
                updateMap.Add(PlayerSimpleInfo.money, player.money);
                updateMap.Add(PlayerSimpleInfo.energyCan, player.energyCan);
                MessageBase statMessage = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
                pack.addMessage(statMessage);
            }
            else
            {
                player.vipLevel = vipLevel;
                // Swaps the old VIP power-limit bonus for the new one. For example, maxPower 60
                // with an old bonus of 5 and a new bonus of 10 becomes 60 - 5 + 10 = 65.
                int newMaxPower = player.maxPower - oldVip.getPowerLimitAdd() + powerLimitAdd;
                player.maxPower = newMaxPower;

                PersistenceData.SignIn playerSignInData = player.SignIn;
                playerSignInData.VIPSignAdd = vipSignAdd;

                S2cSignInResult s2cresult = new S2cSignInResult();
                // The four -1 fields stand for sign-in values this handler does not compute; only
                // vipSignAdd carries data.
                s2cresult.maxSigned = -1;
                s2cresult.totalSign = -1;
                s2cresult.vipSingedTotal = -1;
                s2cresult.signed = -1;
                s2cresult.vipSignAdd = playerSignInData.VIPSignAdd;

                MessageBase signInResultMessage = new MessageBase(MessageType.SIGN_IN_INFO, s2cresult);
                pack.addMessage(signInResultMessage);

                updateMap.Add(PlayerSimpleInfo.money, player.money);
                updateMap.Add(PlayerSimpleInfo.energyCan, player.energyCan);
                updateMap.Add(PlayerSimpleInfo.maxPower, player.maxPower);
                updateMap.Add(PlayerSimpleInfo.vipLevel, player.vipLevel);
                MessageBase statMessage = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
                pack.addMessage(statMessage);

                MessageBase signInMessage = ParkourManager.getPlayerManager().buildSignInResultMessage(-1, -1, -1, -1, playerSignInData.VIPSignAdd);
                pack.addMessage(signInMessage);

                // Task progress tied to VIP level is updated only when the level actually changes.
                ParkourManager.getTaskManager().updateTaskVIPLevel(udid, player.vipLevel);
            }
            // Charge success always comes last, after any first-charge, sign-in and stat messages.
            MessageBase chargeSuccess = new MessageBase(MessageType.CHARGE_SUCCESS, new ResultCode(PlayerBuyConstant.RECHARGE_SUCCESS));
            pack.addMessage(chargeSuccess);

            return JsonMapper.ToJson(pack);
        }

        [ServerHandler("mall/buy")]
        public string buy(string param)
        {
            ushort messageType = 0;
            object body = null;

            JsonData paramData = JsonMapper.ToObject(param);
            int mallId = (int)paramData["id"];
            StaticMallData mallData = CoreStaticDataManager.instance.GetMallInfoByID(mallId);

            PackageMessage pack = new PackageMessage();

            int costType = mallData.priceType;
            int cost = mallData.price;
            POPlayerData player = PersistenceDataManager.Player;

            //first check left coin or energy, if no
            //return error infomation
            int itemType1 = mallData.objectType1;
            int itemNumber1 = mallData.parameter1;
            int itemType2 = mallData.objectType2;
            int itemNumber2 = mallData.parameter2;
            int itemType3 = mallData.objectType3;
            int itemNumber3 = mallData.parameter3;
            int itemType4 = mallData.objectType4;
            int itemNumber4 = mallData.parameter4;
            int itemType5 = mallData.objectType5;
            int itemNumber5 = mallData.parameter5;
            int dalylimit = mallData.daliyLimit;
            int mallType = mallData.itemType;
            // A result of -1 means the price can't be paid. Only coin and energy-can prices can
            // produce it, so errorType below is always set. Example: 300 coins against a price of
            // 500 gives -200, which is reported as -1.
            int costLeftAmount = checkLeftAmount(player, cost, costType);
            if (costLeftAmount == -1)
            {
                ushort errorType = 0;
                if (costType == GeneralConstant.COIN)
                {
                    errorType = ErrorMessageConstant.COIN_NOT_ENOUGH;
                }
                else if (costType == GeneralConstant.ENERGYCAN)
                {
                    errorType = ErrorMessageConstant.CAN_NOT_ENOUGH;
                }
                MessageBase errorMessage = MessageFactory.buildErrorMessage(errorType);
                pack.addMessage(errorMessage);
                return JsonMapper.ToJson(pack);
            }
            // False only when some reward slot is power and the power recovered so far already
            // reaches maxPower.
            bool checkAmountStatus = checkPowerAmount(player, itemType1, itemType2, itemType3, itemType4, itemType5);
            //check daliy limit
            if ((mallType == 2 || mallType == 3) && checkAmountStatus)//体力已满的购买会被拒绝，不计入每日次数
            {
                // checkDaliy returns true when the limit is already reached. Otherwise it
                // increments the stored count, so passing this check also records the purchase,
                // which then goes ahead.
                bool checkMessageStatus = ParkourManager.getMallInfoManager().checkDaliy(player, mallId, dalylimit);
                if (checkMessageStatus)
                {
                    MessageBase errorMessage = MessageFactory.buildErrorMessage(ErrorMessageConstant.OVER_DALIY_LIMIT);
                    pack.addMessage(errorMessage);
                    return JsonMapper.ToJson(pack);
                }
            }
            if (checkAmountStatus)
            {
                // Deducts the price and then applies every reward slot. Slot types that updateItem
                // does not handle leave the player unchanged.
                updateMallbuy(player, cost, costType, itemType1, itemNumber1, itemType2, itemNumber2, itemType3,
                    itemNumber3, itemType4, itemNumber4, itemType5, itemNumber5);
                int id = mallData.id;
                // The mall id itself is the success code. The cast to ushort leaves ids above
                // 65535 changed.
                ushort resultcode = (ushort)id;
                ResultCode result = new ResultCode(resultcode);
                messageType = MessageType.BUY_SUCCESS;
                body = result;

                Dictionary<PlayerSimpleInfo, int> tobeUpdateSet = new Dictionary<PlayerSimpleInfo, int>();
                // Gathers the price type and each non-zero reward type as keys; the amounts stored
                // are never read. Dictionary.Add throws on a repeated key, so one entry's price
                // type and reward types must all differ.
                Dictionary<int, int> tobeUpdateMap = new Dictionary<int, int>();
                tobeUpdateMap.Add(costType, cost);
                if (itemType1 != 0)
                {
                    tobeUpdateMap.Add(itemType1, itemNumber1);
                }

                if (itemType2 != 0)
                {
                    tobeUpdateMap.Add(itemType2, itemNumber2);
                }
                if (itemType3 != 0)
                {
                    tobeUpdateMap.Add(itemType3, itemNumber3);
                }
                if (itemType4 != 0)
                {
                    tobeUpdateMap.Add(itemType4, itemNumber4);
                }
                if (itemType5 != 0)
                {
                    tobeUpdateMap.Add(itemType5, itemNumber5);
                }
                foreach (int itemType in tobeUpdateMap.Keys)
                {
                    // Types below 4 are cast straight to PlayerSimpleInfo, so their numbers must
                    // match that enum. Each one is reported with its value after the purchase,
                    // read back through getPlayerSimpleField.
                    if (itemType < 4)
                    {
                        PlayerSimpleInfo key = (PlayerSimpleInfo)itemType;
                        tobeUpdateSet.Add(key, ParkourManager.getPlayerManager().getPlayerSimpleField(key, player));
                    }
                }
                MessageBase updateMessage;
                // When power was granted, the recovery countdown is recomputed from the new power
                // and sent along with the update.
                if (itemType1 == GeneralConstant.POWER ||
                    itemType2 == GeneralConstant.POWER ||
                    itemType3 == GeneralConstant.POWER ||
                    itemType4 == GeneralConstant.POWER ||
                    itemType5 == GeneralConstant.POWER)
                {
                    int countDown = -1;
                    ParkourManager.getPlayerManager().calculateRecoveryPower(player.power, player.maxPower, DateTime.Parse(player.recoveryTime),out countDown);
                    updateMessage = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(tobeUpdateSet,countDown);
                }
                else
                {
                    updateMessage = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(tobeUpdateSet);
                }
                pack.addMessage(updateMessage);
                // Analytics reporting for two entries. Any exception is only logged, so the
                // success response is still returned.
                try
                {
                    if (mallId == 30002)
                    {
                        Umeng.GA.Buy("购买体力",1,cost);
                    }
                    else if (mallId == 20001)
                    {
                        Umeng.GA.Buy ("购买1万金币", 1, cost);
                    }
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log (e.Message);
                }
            }
            else
            {
                // Power is already full: nothing was spent and no daily count was used. The error
                // becomes the final message.
                S2cErrorMessage error = new S2cErrorMessage(ErrorMessageConstant.POWER_FULL);
                messageType = MessageType.ERROR;
                body = error;
            }
            // The final message is either BUY_SUCCESS carrying the mall id or the power-full
            // error.
            MessageBase sendMessage = new MessageBase(messageType, body);
            pack.addMessage(sendMessage);

            return JsonMapper.ToJson(pack);
        }

        [ServerHandler("mall/buyMonthCard")]
        public string buyMonthCard(string param)
        {
            JsonData paramData = JsonMapper.ToObject(param);
            int mallId = (int)paramData["id"];
            PackageMessage pack = new PackageMessage();
            POPlayerData player = PersistenceDataManager.Player;
            Dictionary<int, StaticMallData> mallDatas = CoreStaticDataManager.instance.m_dicStaticMallData;
            // The Dictionary indexer throws KeyNotFoundException for an id missing from the mall
            // table.
            StaticMallData mallData = mallDatas[mallId];

            Dictionary<int, StaticVipData> vipDatasMap = CoreStaticDataManager.instance.m_dicStaticVIPData;
            // Captured before the level can change, so its power-limit bonus can be swapped out
            // later.
            StaticVipData oldVip = vipDatasMap[player.vipLevel];

            Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
            int parameter1 = mallData.parameter1;
            int parameter2 = mallData.parameter2;
            int cost = mallData.price;

            // calculate new Vip Level;
            int afterChargedMoney = player.money + cost;
            player.money = player.money + cost;
            Int32 vipLevel = 0;
            Int32 vipSignAdd = 0;
            Int32 powerLimitAdd = 0;
            // Same threshold scan as in charges: the last matching entry in enumeration order sets
            // the level, the sign-in bonus and the power bonus.
            foreach (KeyValuePair<int, StaticVipData> each in vipDatasMap)
            {
                if (afterChargedMoney >= each.Value.getExperience())
                {
                    vipLevel = each.Value.getLevel();
                    vipSignAdd = each.Value.getAddNumber();
                    powerLimitAdd = each.Value.getPowerLimitAdd();
                }
            }

            DateTime playerMonthLastDay = Convert.ToDateTime(player.monthCardDate);
            DateTime currentDay = DateTime.Now;

            // An expired card restarts from now with 29 days added; an active card is extended by
            // 30 days from its current expiry. Example: a card that expired two days ago and is
            // bought now gets expiry now + 29 days, and monthCardLeftDays rises by 29.
            if (DateTime.Compare(currentDay, playerMonthLastDay) > 0)
            {
                playerMonthLastDay = currentDay.AddDays(29);
                player.monthCardLeftDays = player.monthCardLeftDays + 29;

            }
            else
            {
                playerMonthLastDay = playerMonthLastDay.AddDays(30);
                player.monthCardLeftDays = player.monthCardLeftDays + 30;
            }
            // Saved in a form that Convert.ToDateTime parses back, both here and in
            // MonthCardAction.
            player.monthCardDate = playerMonthLastDay.ToString("yyyy-MM-dd HH:mm:ss");
            player.energyCan = player.energyCan + parameter1;
            currentDay = DateTime.Now;
            int todayGot = player.dailyData[DailyDataKeyConstant.MONTH_CARD_GET];
            TimeSpan gap = playerMonthLastDay - currentDay;
            // Days left is the smaller of two values: whole days until expiry (TimeSpan.Days
            // truncates) and the stored counter. Example: an expiry 29 days 20 hours away with a
            // counter of 30 gives 29.
            int leftDay = Mathf.Min(gap.Days, player.monthCardLeftDays);
            // Computed before today's claim can raise leftDay, so the daily message carries the
            // total without today.
            int totalMonthCardEnergy = leftDay * parameter2;
            // If today's share is unclaimed, grant parameter2 energy cans now, mark the day as
            // claimed, and count today in leftDay.
            if (todayGot == 0)
            {
                leftDay = leftDay + 1;
                player.dailyData[DailyDataKeyConstant.MONTH_CARD_GET] = 1;
                player.energyCan = player.energyCan + parameter2;
                S2cMonthCard monthCardInfo = new S2cMonthCard(parameter2, totalMonthCardEnergy, leftDay);
                MessageBase dailyPackage = new MessageBase(MessageType.MONTH_CARD_DALIY, monthCardInfo);
                pack.addMessage(dailyPackage);
            }
            else
            {
                // When today's share was already claimed, -1 is sent in place of the granted
                // amount.
                S2cMonthCard monthCardInfo = new S2cMonthCard(-1, totalMonthCardEnergy, leftDay);
                MessageBase dailyPackage = new MessageBase(MessageType.MONTH_CARD_DALIY, monthCardInfo);
                pack.addMessage(dailyPackage);
            }
            // Recomputed so the extra message reflects leftDay after today's claim. With leftDay
            // raised from 29 to 30 and parameter2 of 10, this gives 300 instead of 290.
            totalMonthCardEnergy = leftDay * parameter2;
            S2cMonthCard extraMonterInfo = new S2cMonthCard(parameter1, totalMonthCardEnergy, leftDay);
            MessageBase extraPackage = new MessageBase(MessageType.MONTH_CARD_EXTRA, extraMonterInfo);
            pack.addMessage(extraPackage);

            // Same VIP handling as in charges, applied to the money total after the card price.
            if (player.vipLevel == vipLevel)
            {
                updateMap.Add(PlayerSimpleInfo.money, player.money);
                updateMap.Add(PlayerSimpleInfo.energyCan, player.energyCan);
                MessageBase statMessage = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
                pack.addMessage(statMessage);
            }
            else
            {
                player.vipLevel = vipLevel;
                int newMaxPower = player.maxPower - oldVip.getPowerLimitAdd() + powerLimitAdd;
                player.maxPower = newMaxPower;
                PersistenceData.SignIn playerSignInData = player.SignIn;
                playerSignInData.VIPSignAdd = vipSignAdd;

                S2cSignInResult s2cresult = new S2cSignInResult();
                s2cresult.maxSigned = -1;
                s2cresult.totalSign = -1;
                s2cresult.vipSingedTotal = -1;
                s2cresult.signed = -1;
                s2cresult.vipSignAdd = playerSignInData.VIPSignAdd;

                MessageBase signInResultMessage = new MessageBase(MessageType.SIGN_IN_INFO, s2cresult);
                pack.addMessage(signInResultMessage);

                updateMap.Add(PlayerSimpleInfo.money, player.money);
                updateMap.Add(PlayerSimpleInfo.energyCan, player.energyCan);
                updateMap.Add(PlayerSimpleInfo.maxPower, player.maxPower);
                updateMap.Add(PlayerSimpleInfo.vipLevel, player.vipLevel);
                MessageBase statMessage = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
                pack.addMessage(statMessage);

                MessageBase signInMessage = ParkourManager.getPlayerManager().buildSignInResultMessage(-1, -1, -1, -1, playerSignInData.VIPSignAdd);
                pack.addMessage(signInMessage);

                //when vip change -- update the task data
                ParkourManager.getTaskManager().updateTaskVIPLevel(udid, player.vipLevel);
            }

            return JsonMapper.ToJson(pack);
        }

        [ServerHandler("mall/buyReBorn")]
        public string buyReBorn(string param)
        {
            PackageMessage pack = new PackageMessage();

            JsonData paramData = JsonMapper.ToObject(param);
            int mallId = (int)paramData["id"];

            Dictionary<int, StaticConstantData> constantDataMap = CoreStaticDataManager.instance.m_dicStaticConstantData;
            // The amount added to money on the day's first revive. The indexer throws if this
            // constant key is absent.
            int rebornEnergyCost = constantDataMap[1001].Number; 	
            POPlayerData player = PersistenceDataManager.Player;
            Dictionary<int, StaticVipData> vipDatasMap = CoreStaticDataManager.instance.m_dicStaticVIPData;
            StaticVipData currVip = vipDatasMap[player.vipLevel];
            int cost = currVip.reliveCost; 

            if(mallId == IAPConstant.DALIY_FIRST_REBORN){
                int rebornDailyCount = player.dailyData[DailyDataKeyConstant.REBORN];
                Dictionary<PlayerSimpleInfo,int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
                // A zero daily flag means no revive has been bought today.
                if(rebornDailyCount == 0){
                    player.money = player.money + rebornEnergyCost;
                    updateMap.Add(PlayerSimpleInfo.money, player.money);
                    // money is already in updateMap. checkVIPChange adds only maxPower and
                    // vipLevel, and only on a level change, so the keys cannot collide.
                    checkVIPChange(pack,player,updateMap);

                    // Marks the day's first revive as used; REBORN_TIME below reports this flag,
                    // which is now 1.
                    player.dailyData[DailyDataKeyConstant.REBORN] = 1;
                    MessageBase rebornResult = new MessageBase(MessageType.REBORN_RESULT,new ResultCode(1));
                    pack.addMessage(rebornResult);
                    MessageBase statPackage = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
                    pack.addMessage(statPackage); 
                    MessageBase rebornTime = new MessageBase(MessageType.REBORN_TIME, new ResultCode((ushort)player.dailyData[DailyDataKeyConstant.REBORN]));
                    pack.addMessage(rebornTime);
                }else{
                    // Later revives spend reliveCost energy cans when the balance covers them. The
                    // daily flag keeps its current value.
                    if(player.energyCan >= cost){
                        player.energyCan = player.energyCan - cost;
                        updateMap.Add(PlayerSimpleInfo.energyCan,player.energyCan);
                        MessageBase rebornResult = new MessageBase(MessageType.REBORN_RESULT,new ResultCode(1));
                        pack.addMessage(rebornResult);
                        MessageBase rebornTime = new MessageBase(MessageType.REBORN_TIME, new ResultCode((ushort)player.dailyData[DailyDataKeyConstant.REBORN]));
                        pack.addMessage(rebornTime);
			try {
				Umeng.GA.Buy("复活",1,cost);
			}catch(Exception e){
				UnityEngine.Debug.Log (e.Message);
			}
                    }else{
                        // Clearing the package leaves only the energy-can error and a failed
                        // REBORN_RESULT 0; no balance has changed.
                        pack.clear();
                        MessageBase rebornError = MessageFactory.buildErrorMessage(ErrorMessageConstant.CAN_NOT_ENOUGH);
                        pack.addMessage(rebornError);
                        pack.addMessage(new MessageBase(MessageType.REBORN_RESULT, new ResultCode(0)));
                        return JsonMapper.ToJson(pack);
                    }
                    // Reached only after a successful paid revive, because the failure branch
                    // returns above.
                    MessageBase statPackage = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap); 
                    pack.addMessage(statPackage);
                }

                return JsonMapper.ToJson(pack);
            }
            MessageBase resultPackage = new MessageBase(MessageType.REBORN_RESULT, new ResultCode(0));
            pack.addMessage(resultPackage);
            return JsonMapper.ToJson(pack);
        }
        [ServerHandler("mall/buyByRMB")]
        public string buyPackageByRMB(string param)
        {
            PackageMessage pack = new PackageMessage();
            JsonData paramData = JsonMapper.ToObject(param);
            int mallId = (int)paramData["id"];
            POPlayerData player = PersistenceDataManager.Player;
            Dictionary<int, StaticMallData> mallDatas = CoreStaticDataManager.instance.m_dicStaticMallData;
            StaticMallData mallData = mallDatas[mallId];
            // Package 50001 is limited per day by daliyLimit. Packages 50003 and 50004 below are
            // limited by persistenceLimit against counters in the player's persistence data.
            if(mallId == 50001 && player.dailyData[DailyDataKeyConstant.MALL_50001] >= mallData.daliyLimit){
                MessageBase errorMessage = MessageFactory.buildErrorMessage(ErrorMessageConstant.PACKAGE_OVER_LIMIT);
                pack.addMessage(errorMessage);
                return JsonMapper.ToJson(pack);
            }
            if(mallId == 50003 && player.persistenceData[PersistenceDataKeyConstant.MALL_50003] >= mallData.persistenceLimit){
                MessageBase errorMessage = MessageFactory.buildErrorMessage(ErrorMessageConstant.PACKAGE_OVER_LIMIT);
                pack.addMessage(errorMessage);
                return JsonMapper.ToJson(pack);
            }
            if(mallId == 50004 && player.persistenceData[PersistenceDataKeyConstant.MALL_50004] >= mallData.persistenceLimit){
                MessageBase errorMessage = MessageFactory.buildErrorMessage(ErrorMessageConstant.PACKAGE_OVER_LIMIT);
                pack.addMessage(errorMessage);
                return JsonMapper.ToJson(pack);
            }
            int cost = mallData.price;
            player.money = player.money + cost;
            Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
            // Runs before the rewards, so maxPower and vipLevel go into updateMap first. money is
            // added after the rewards.
            checkVIPChange(pack,player,updateMap);
            int itemType1 = mallData.objectType1;
            int itemNumber1 = mallData.parameter1;
            // For each slot, the parameterA-to-parameterF value is passed to addItem as the hero
            // or item id. The parameter1-to-parameter6 value is the count.
            int itemPersistence1 = mallData.parameterA;
            int itemType2 = mallData.objectType2;
            int itemNumber2 = mallData.parameter2;
            int itemPersistence2 = mallData.parameterB;
            int itemType3 = mallData.objectType3;
            int itemNumber3 = mallData.parameter3;
            int itemPersistence3 = mallData.parameterC;
            int itemType4 = mallData.objectType4;
            int itemNumber4 = mallData.parameter4;
            int itemPersistence4 = mallData.parameterD;
            int itemType5 = mallData.objectType5;
            int itemNumber5 = mallData.parameter5;
            int itemPersistence5 = mallData.parameterE;
            int itemType6 = mallData.objectType6;
            int itemNumber6 = mallData.parameter6;
            int itemPersistence6 = mallData.parameterF;
            S2cBagpackUpdate s2cItemBack = new S2cBagpackUpdate();
            // Zero marks an empty slot. A coin or energy-can type may fill only one slot, because
            // addItem uses Dictionary.Add for those keys and a second Add would throw.
            if(itemType1 != 0){
                addItem(itemType1,itemNumber1,itemPersistence1,updateMap,pack,player,s2cItemBack);
            }
            if(itemType2 != 0){
                addItem(itemType2,itemNumber2,itemPersistence2,updateMap,pack,player,s2cItemBack);
            }
            if(itemType3 != 0){
                addItem(itemType3,itemNumber3,itemPersistence3,updateMap,pack,player,s2cItemBack);
            }
            if(itemType4 != 0){
                addItem(itemType4,itemNumber4,itemPersistence4,updateMap,pack,player,s2cItemBack);
            }
            if(itemType5 != 0){
                addItem(itemType5,itemNumber5,itemPersistence5,updateMap,pack,player,s2cItemBack);
            }
            if(itemType6 != 0){
                addItem(itemType6,itemNumber6,itemPersistence6,updateMap,pack,player,s2cItemBack);
            }

            // Added last so the reported money includes the price; coin and energy-can rewards are
            // already in the map.
            updateMap.Add (PlayerSimpleInfo.money, player.money);
            MessageBase statMessage = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
            pack.addMessage(statMessage);

            // The bag update is sent only if at least one item slot was granted.
            if(s2cItemBack.itemBack.Count != 0){
                MessageBase itemMessage = new MessageBase(MessageType.BAGPACK_UPDATE, s2cItemBack);
                pack.addMessage(itemMessage);
            }

            S2cMallBuyInfo s2cMallBuyInfo = new S2cMallBuyInfo();

            PersistenceData.MallBack mallBack = new PersistenceData.MallBack();
            // Limited packages store the purchase as the value 1, and the same value goes to the
            // client in the mall buy info update.
            if(mallId == 50001){
                player.dailyData[DailyDataKeyConstant.MALL_50001] = 1;
                mallBack.mallId = 50001;
                mallBack.mallData = 1;
                s2cMallBuyInfo.mallInfos.Add(mallBack);
            }else if(mallId == 50003){
                player.persistenceData[PersistenceDataKeyConstant.MALL_50003] = 1;
                mallBack.mallId = 50003;
                mallBack.mallData = 1;
                s2cMallBuyInfo.mallInfos.Add(mallBack);
            }else if(mallId == 50004){
                player.persistenceData[PersistenceDataKeyConstant.MALL_50004] = 1;
                mallBack.mallId = 50004;
                mallBack.mallData = 1;
                s2cMallBuyInfo.mallInfos.Add(mallBack);
            }
            if(s2cMallBuyInfo.mallInfos.Count != 0){
                MessageBase itemMessage = new MessageBase(MessageType.MALL_BUY_INFO_UPDATE, s2cMallBuyInfo);
                pack.addMessage(itemMessage);
            }
            MessageBase buySuccess = new MessageBase(MessageType.PACKAGE_BUY_SUCCESS, new ResultCode(0));
            pack.addMessage(buySuccess);


            return JsonMapper.ToJson(pack);
        }
        /// <summary>
        /// Applies one reward slot. Coins and energy cans go into updateMap. A new hero sends its
        /// role update message straight into the package. Items are collected in s2cItemBack. Any
        /// other type is ignored, and itemNumber is not used for heroes.
        /// </summary>
        private void addItem(int itemType, int itemNumber, int itemId, Dictionary<PlayerSimpleInfo, int> updateMap,PackageMessage pacakgeMessage,POPlayerData player,S2cBagpackUpdate s2cItemBack){
            if (itemType == GeneralConstant.COIN)
            {
                player.coins = player.coins + itemNumber;
                updateMap.Add(PlayerSimpleInfo.coins, player.coins);
            }
            else if (itemType == GeneralConstant.ENERGYCAN)
            {
                player.energyCan = player.energyCan + itemNumber;
                updateMap.Add(PlayerSimpleInfo.energyCan, player.energyCan);
            }
            else if (itemType == GeneralConstant.HERO)
            {
                List <PersistenceData.RoleBack> roles = player.roles;
                Boolean isOwned = false;
                // A hero counts as owned if any role shares its id divided by 100; the loop stops
                // at the first match.
                foreach (PersistenceData.RoleBack role in roles) {
                    isOwned = checkOwned(role.roleId, itemId);
                    if(isOwned == true){
                        break;
                    }
                }
                if(isOwned == false){
                    // The new role id is the list count plus one, so a fourth role gets id 4. The
                    // hero starts at level 1 and star 1, and the task system is told about it.
                    int newRoleId = player.roles.Count + 1;
                    player.roles.Add(new PersistenceData.RoleBack{ id=newRoleId,roleId = itemId, level = 1, star = 1 });
                    ParkourManager.getTaskManager().updateTaskGetHero(player.id, itemId);
                    MessageBase roleUpdateMessage = ParkourManager.getPlayerManager().buildRoleUpdateMessage(newRoleId, itemId,false);
                    pacakgeMessage.addMessage(roleUpdateMessage);
                }
            }
            else if (itemType == GeneralConstant.ITEM)
            {
                List<PersistenceData.ItemBack> items = player.items;
                bool newItem = true;
                // A stack with the same item id is increased in place and reported. Otherwise a
                // new entry is appended and reported.
                foreach (PersistenceData.ItemBack item in items)
                {
                    if (item.itemId == itemId)
                    {
                        item.number = item.number + itemNumber;
                        newItem = false;
                        s2cItemBack.itemBack.Add(item);
                        break;
                    }
                }
                if (newItem == true)
                {
                    PersistenceData.ItemBack newItem1 = new PersistenceData.ItemBack(itemId, itemNumber);
                    items.Add(newItem1);
                    s2cItemBack.itemBack.Add(newItem1);
                }
            }
        }
        /// <summary>
        /// Two role ids match when their integer quotients by 100 are equal. For example, 10203 and
        /// 10299 both give 102 and match, while 10299 and 10300 give 102 and 103 and do not.
        /// </summary>
        private Boolean checkOwned(int roleid, int roleid2){
            Boolean ownedResult = false;
            if(((int)roleid/100) == ((int)roleid2/100)){
                ownedResult = true;
            }
            return ownedResult;
        }
        /// <summary>
        /// Recomputes the VIP level from player.money, which callers must already have raised. On a
        /// change, it swaps the power-limit bonus, sets the sign-in bonus, queues two sign-in
        /// messages, adds maxPower and vipLevel to updateMap, and updates VIP tasks. The caller
        /// adds money and sends the stat message itself.
        /// </summary>
        private void checkVIPChange(PackageMessage packageMessage,POPlayerData player, Dictionary<PlayerSimpleInfo, int> updateMap){
            int afterChargedMoney = player.money;
            Int32 vipLevel = 0;
            Int32 vipSignAdd = 0;
            Int32 powerLimitAdd = 0;
            Dictionary<int, StaticVipData> vipDatasMap = CoreStaticDataManager.instance.m_dicStaticVIPData;
            // Read before the level is overwritten; the indexer throws if the current level has no
            // entry.
            StaticVipData oldVip = vipDatasMap[player.vipLevel];
            foreach (KeyValuePair<int, StaticVipData> each in vipDatasMap)
            {
                if (afterChargedMoney >= each.Value.getExperience())
                {
                    vipLevel = each.Value.getLevel();
                    vipSignAdd = each.Value.getAddNumber();
                    powerLimitAdd = each.Value.getPowerLimitAdd();
                }
            }
            if (player.vipLevel != vipLevel)
            {
                player.vipLevel = vipLevel;
                int newMaxPower = player.maxPower - oldVip.getPowerLimitAdd() + powerLimitAdd;
                player.maxPower = newMaxPower;
                PersistenceData.SignIn playerSignInData = player.SignIn;
                playerSignInData.VIPSignAdd = vipSignAdd;
                S2cSignInResult s2cresult = new S2cSignInResult();
                s2cresult.maxSigned = -1;
                s2cresult.totalSign = -1;
                s2cresult.vipSingedTotal = -1;
                s2cresult.signed = -1;
                s2cresult.vipSignAdd = playerSignInData.VIPSignAdd;

                MessageBase signInResultMessage = new MessageBase(MessageType.SIGN_IN_INFO, s2cresult);
                packageMessage.addMessage(signInResultMessage);

                updateMap.Add(PlayerSimpleInfo.maxPower, player.maxPower);
                updateMap.Add(PlayerSimpleInfo.vipLevel, player.vipLevel);

                MessageBase signInMessage = ParkourManager.getPlayerManager().buildSignInResultMessage(-1, -1, -1, -1, playerSignInData.VIPSignAdd);
                packageMessage.addMessage(signInMessage);

                ParkourManager.getTaskManager().updateTaskVIPLevel(udid, player.vipLevel);
            }
        }
        /// <summary>
        /// Returns the balance left after paying, or -1 if it would go negative. Power prices and
        /// unknown price types give 0 and so always pass. Example: 120 energy cans against a price
        /// of 50 return 70.
        /// </summary>
        private int checkLeftAmount(POPlayerData player, int cost, int type)
        {
            int result = -1;
            int coinLeft = 0;
            if (type == GeneralConstant.ENERGYCAN)
            {
                coinLeft = player.energyCan - cost;
            }
            else if (type == GeneralConstant.COIN)
            {
                coinLeft = player.coins - cost;
            }
            else if (type == GeneralConstant.POWER)
            {
                coinLeft = 0;
            }
            if (coinLeft >= 0)
            {
                result = coinLeft;
            }
            return result;
        }

        /// <summary>
        /// Maps charge tiers 10001 to 10006 to their first-charge flag constants. Any other id
        /// returns -1, which has every bit set.
        /// </summary>
        private int selectItemConstant(int id)
        {
            int itemConstant = -1;

            switch (id)
            {

                case 10001: itemConstant = PersistenceDataKeyConstant.ITEM_10001;
                    break;

                case 10002: itemConstant = PersistenceDataKeyConstant.ITEM_10002;
                    break;

                case 10003: itemConstant = PersistenceDataKeyConstant.ITEM_10003;
                    break;

                case 10004: itemConstant = PersistenceDataKeyConstant.ITEM_10004;
                    break;

                case 10005: itemConstant = PersistenceDataKeyConstant.ITEM_10005;
                    break;

                case 10006: itemConstant = PersistenceDataKeyConstant.ITEM_10006;
                    break;
            }
            return itemConstant;
        }
        /// <summary>
        /// Returns false only when some slot grants power and the power recovered so far already
        /// reaches maxPower; otherwise it returns true. The recovery is computed even when no slot
        /// grants power.
        /// </summary>
        public Boolean checkPowerAmount(POPlayerData player, int item1, int item2, int item3, int item4, int item5)
        {
            Boolean result = true;
            int resultPower = ParkourManager.getPlayerManager().calculateRecoveryPower(player.power, player.maxPower,
                Convert.ToDateTime(player.recoveryTime));
            if(item1 != GeneralConstant.POWER && item2 != GeneralConstant.POWER && item3 != GeneralConstant.POWER && item4 != GeneralConstant.POWER && item5 != GeneralConstant.POWER){
                return result;
            }
            if (resultPower >= player.maxPower)
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Deducts the price first, then applies all five slots through updateItem.
        /// </summary>
        private void updateMallbuy(POPlayerData player, int cost, int type, int item1, int num1, int item2, int num2, int item3, int num3, int item4, int num4, int item5, int num5)
        {
            updateCost(player, cost, type);
            updateItem(player, item1, num1);
            updateItem(player, item2, num2);
            updateItem(player, item3, num3);
            updateItem(player, item4, num4);
            updateItem(player, item5, num5);
        }

        /// <summary>
        /// Only energy-can and coin prices are deducted; a power price costs nothing. No balance
        /// check happens here, so callers check with checkLeftAmount first.
        /// </summary>
        private void updateCost(POPlayerData player, int cost, int type)
        {
            if (type == GeneralConstant.ENERGYCAN)
            {
                player.energyCan = player.energyCan - cost;
            }
            else if (type == GeneralConstant.COIN)
            {
                player.coins = player.coins - cost;
            }
        }

        /// <summary>
        /// Adds num coins, energy cans or power. Power is first brought up to date by the recovery
        /// calculation and the grant is added on top, with no cap here; for example, 95 recovered
        /// plus 10 gives 105.
        /// </summary>
        public void updateItem(POPlayerData player, int item, int num)
        {
            if (item == GeneralConstant.ENERGYCAN)
            {
                player.energyCan = player.energyCan + num;
            }
            else if (item == GeneralConstant.COIN)
            {
                player.coins = player.coins + num;
            }
            else if (item == GeneralConstant.POWER)
            {
                int nowPower = ParkourManager.getPlayerManager().calculateRecoveryPower(
                    player.power, player.maxPower, Convert.ToDateTime(player.recoveryTime));
                player.power = nowPower + num;
            }
        }
    }
}
