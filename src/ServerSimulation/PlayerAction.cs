/*
 * Handles the "player/login" and "player/updateNickName" routes. It loads the player record,
 * applies a one-time rookie reward and builds a PackageMessage of several client messages, which
 * is serialized to JSON with LitJson. Login runs checkRookiePackage first, because that call may
 * change coins, energy, power and items in place; the item, role and player-info messages of the
 * same reply therefore already include the reward. returnRolesInfo merges the roles the player
 * owns with the static role store, and returnBuyMallInfo reads the purchase counters of three
 * package goods. updateNickName sets the name and then reuses Login to build its reply.
 */
using System;
using System.Collections.Generic;
using ServerSimulation;
using LitJson;

namespace ServerSimulation
{
public class PlayerAction : ServerHandlerController
	{

        /// <summary>
        /// Mall keys of the three package goods whose purchase data returnBuyMallInfo sends; any
        /// other package key in the mall table is left out of the reply.
        /// </summary>
        public const int ITEM_50003 = 50003;
        public const int ITEM_50004 = 50004;
        public const int ITEM_50001 = 50001;
        /// <summary>
        /// Mall itemType value that marks a package good; returnBuyMallInfo only looks at entries
        /// of this type.
        /// </summary>
        public const int ITEM_TYPE_PACKAGE = 5;
        /// <summary>
        /// Value of player.rookie that triggers the rookie reward in checkRookiePackage. The reward
        /// sets rookie to -1 afterwards, so it fires only once.
        /// </summary>
        public const int ROOKIE_FINISH_LOGIN = 10;
        /// <summary>
        /// Serves both as the key of the reward row in the star reward table and as the code
        /// carried by the ROOKIE_PACKAGE client message.
        /// </summary>
        public const int ROOKIE_PACKAGE = 201;//和新手礼包机制绑定

        public PlayerAction() : base () { }
				
		[ServerHandler("player/login")]
        public string Login(string param)
        {
            // Reads the record stored under the key "123" whatever param holds; Login never parses
            // param.
            POPlayerData player = PersistenceDataManager.GetPlayerData("123");

            PackageMessage pm = new PackageMessage();
            // A player without a nickname gets only a LOGIN_FAIL message, and none of the other
            // messages are built. Its ResultCode carries the player id cast to ushort, which keeps
            // the low 16 bits: id 70000 becomes 4464.
            if (player.nickName == null)
            {
                ResultCode errorMessage = new ResultCode((ushort)player.id);
                MessageBase mb = new MessageBase(MessageType.LOGIN_FAIL, errorMessage);
                pm.addMessage(mb);
            }
            else
            {
                // Must run before any of the messages below read player fields, because it adds
                // the reward to coins, energy, power and items in place.
                bool isGetRookiePackage = checkRookiePackage(player);
                //获取当前体力
                int countDown = -1;
                // The recovered power goes only into the outgoing message; player.power and
                // player.recoveryTime are not written here. DateTime.Parse throws FormatException
                // if recoveryTime is not a parsable date. countDown receives the time until full
                // power, or -1 when power is already at its maximum.
                int currentPower = ParkourManager.getPlayerManager().calculateRecoveryPower(player.power, player.maxPower,
DateTime.Parse(player.recoveryTime), out countDown);

                S2cPlayerInfo s2cPlayerInfo = new S2cPlayerInfo(player, countDown);
                s2cPlayerInfo.power = currentPower;

               

                if (player.firstLogin == 1)
                {//如果是第一次登陆则置标记为0
                    player.firstLogin = 0;
                }
                if (isGetRookiePackage == true)
                {
                    MessageBase rookieMessage = new MessageBase(MessageType.ROOKIE_PACKAGE, new ResultCode(ROOKIE_PACKAGE));
                    pm.addMessage(rookieMessage);
                }
                // Snapshot of the bag after any rookie items were added above.
                S2cItemBack s2cItemBack = new S2cItemBack(player.items);//背包数据
                MessageBase itemMsg = new MessageBase(MessageType.ITEM_BACK, s2cItemBack);
                pm.addMessage(itemMsg);

                // Owned roles come first, followed by placeholders for store roles the player does
                // not own yet.
                List<PersistenceData.RoleBack> roles = returnRolesInfo(player.roles);

                S2cRoleBack s2cRoleBack = new S2cRoleBack(roles);
                MessageBase rolemsg = new MessageBase(MessageType.ROLE_BACK, s2cRoleBack);
                pm.addMessage(rolemsg);

                pm.addMessage(new MessageBase(MessageType.PLAYER_INFO, s2cPlayerInfo));

                S2cBuffList s2cBuffList = new S2cBuffList();
                // Buffs with a number of 0 are dropped, so the client only receives buffs the
                // player still holds.
                foreach (var item in player.Buffs) 
                {
                    if (item.number != 0) 
                    {
                        s2cBuffList.buffs.Add(item);
                    }
                }

                MessageBase mtBuff = new MessageBase(MessageType.BUFF_LIST, s2cBuffList);
                pm.addMessage(mtBuff);

                // udid comes from the base controller. The value is read here, but its message is
                // appended last, after the mall message.
                int vipReward = ParkourManager.getPlayerDataManager().getPersistenceInteger(udid,
                    PersistenceDataKeyConstant.VIP_REWARD_GET);
                ResultVIP vipResultVIP = new ResultVIP(vipReward);
                MessageBase vipMsg = new MessageBase(MessageType.VIP_REWARD_GET, vipResultVIP);

                List<PersistenceData.MallBack> mBack = returnBuyMallInfo(player);

                S2cMallBuyInfo s2cMallBuyInfo = new S2cMallBuyInfo();
                s2cMallBuyInfo.mallInfos = mBack;
                MessageBase mallMsg = new MessageBase(MessageType.MALL_BUY_INFO, s2cMallBuyInfo);
                pm.addMessage(mallMsg);

                pm.addMessage(vipMsg);
            }
            // The reply keeps messages in the order they were added: rookie package if granted,
            // items, roles, player info, buffs, mall info, then VIP reward.
            return JsonMapper.ToJson(pm);
        }

        //新玩家取昵称，之后按登录返回
        [ServerHandler("player/updateNickName")]
        public string updateNickName(string param)
        {
            // Uses the same fixed record as Login.
            POPlayerData player = PersistenceDataManager.GetPlayerData("123");
            // A name can be set only once; a second call gets NICKNAME_ALREADY_UPDATE, and the
            // player is left unchanged.
            if (player.nickName != null)
            {
                PackageMessage pm = new PackageMessage();
                pm.addMessage(MessageFactory.buildErrorMessage(ErrorMessageConstant.NICKNAME_ALREADY_UPDATE));
                return JsonMapper.ToJson(pm);
            }
            // param must be JSON with a "nickName" key; JsonMapper.ToObject throws on text that is
            // not valid JSON.
            JsonData data = JsonMapper.ToObject(param);
            player.nickName = data["nickName"].ToString();
            // Login ignores param, so the reply is the full login package for the player who now
            // has a name.
            return Login(param);
        }

        private bool checkRookiePackage(POPlayerData player)
        {
            // Returns true only on the call that moves rookie from ROOKIE_FINISH_LOGIN to -1.
            // Example: with rookie at 10, the rewards are applied, rookie becomes -1 and the
            // method returns true; on the next login rookie is -1 and it returns false without
            // changing anything.
            bool isGetPackage = false;
            //玩家第一次登陆，则会发送礼包,
            if (player.rookie == ROOKIE_FINISH_LOGIN)
            {
                isGetPackage = true;
                player.rookie = -1;//-1：为可以领取奖励状态
                Dictionary<int, StaticStarRewardData> dicTemp = CoreStaticDataManager.instance.m_dicStaticStarRewardData;
                // The Dictionary indexer throws KeyNotFoundException if the star reward table has
                // no row with the key 201.
                StaticStarRewardData ssrd = dicTemp[ROOKIE_PACKAGE];
                int reward01Type = ssrd.reward1Type;
                int reward01Id = ssrd.reward1Id;
                int reward01Number = ssrd.reward1Number;
                int reward02Type = ssrd.reward2Type;
                int reward02Id = ssrd.reward2Id;
                int reward02Number = ssrd.reward2Number;
                int reward03Type = ssrd.reward3Type;
                int reward03Id = ssrd.reward3Id;
                int reward03Number = ssrd.reward3Number;
                int reward04Type = ssrd.reward4Type;
                int reward04Id = ssrd.reward4Id;
                int reward04Number = ssrd.reward4Number;
                int reward05Type = ssrd.reward5Type;
                int reward05Id = ssrd.reward5Id;
                int reward05Number = ssrd.reward5Number;
                // Collects each changed simple field with its new total. addRookiePackage fills it
                // with Add, and Dictionary.Add throws on a repeated key, so each currency type may
                // appear at most once among the five slots.
                Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();//金币和体力
                S2cBagpackUpdate s2cItemBack = new S2cBagpackUpdate();//背包数据
                // A slot with type 0 is empty and is skipped; the slots are applied in order from
                // 1 to 5.
                if (reward01Type != 0)
                {
                    addRookiePackage(reward01Type, reward01Number, reward01Id, updateMap, player, s2cItemBack);
                }
                if (reward02Type != 0)
                {
                    addRookiePackage(reward02Type, reward02Number, reward02Id, updateMap, player, s2cItemBack);
                }
                if (reward03Type != 0)
                {
                    addRookiePackage(reward03Type, reward03Number, reward03Id, updateMap, player, s2cItemBack);
                }
                if (reward04Type != 0)
                {
                    addRookiePackage(reward04Type, reward04Number, reward04Id, updateMap, player, s2cItemBack);
                }
                if (reward05Type != 0)
                {
                    addRookiePackage(reward05Type, reward05Number, reward05Id, updateMap, player, s2cItemBack);
                }
       
                
               
            }
            return isGetPackage;
        }

        private void addRookiePackage(int itemType, int itemNumber, int itemId,Dictionary<PlayerSimpleInfo,int> updateMap,POPlayerData player,S2cBagpackUpdate s2cItemBack)
        {
            // Adds one reward slot to the player in place and records the result. Coin, energy and
            // power rewards go into updateMap with their new totals, and item rewards go into
            // s2cItemBack. Any other type is ignored without error.
            if (itemType == GeneralConstant.COIN)//钱币
            {
                player.coins = player.coins + itemNumber;
                updateMap.Add(PlayerSimpleInfo.coins, player.coins);
            }
            else if (itemType == GeneralConstant.ENERGYCAN)//能量
            {
                player.energyCan = player.energyCan + itemNumber;
                updateMap.Add(PlayerSimpleInfo.energyCan, player.energyCan);
            }
            else if (itemType == GeneralConstant.POWER)//体力
            {
                player.power = player.power + itemNumber;
                updateMap.Add(PlayerSimpleInfo.power, player.power);
            }
            else if (itemType == GeneralConstant.ITEM)//道具
            {
                List<PersistenceData.ItemBack> items = player.items;
                bool isAdd = true;
                // An existing entry is increased, and the loop stops at the first match; only when
                // nothing matches is a new ItemBack appended. Example: owning 3 of an item and
                // receiving 2 leaves one entry with number 5. Unlike PlayerManager.updateItem, no
                // maxCount cap applies here.
                foreach (PersistenceData.ItemBack i in items)
                {
                    if (i.itemId == itemId)
                    {
                        i.number = i.number + itemNumber;
                        isAdd = false;
                        s2cItemBack.itemBack.Add(i);
                        break;
                    }
                }
                if (isAdd == true)
                {
                    PersistenceData.ItemBack iback = new PersistenceData.ItemBack(itemId, itemNumber);
                    items.Add(iback);
                    s2cItemBack.itemBack.Add(iback);
                }
            }
        }


        //构建发送消息给客户端
        private List<PersistenceData.MallBack> returnBuyMallInfo(POPlayerData player)
        {

            // Works in two passes: the first filters the mall table down to package goods, and the
            // second maps the three known keys to their saved counters.
            Dictionary<int, StaticMallData> mallitems = CoreStaticDataManager.instance.m_dicStaticMallData;
            Dictionary<int, StaticMallData> mallPack = new Dictionary<int, StaticMallData>();
            foreach (KeyValuePair<int, StaticMallData> item in mallitems) 
            {
                if (item.Value.itemType == ITEM_TYPE_PACKAGE) 
                {
                    mallPack.Add(item.Key, item.Value);
                }
            }
            List<PersistenceData.MallBack> mBack = new List<PersistenceData.MallBack>();
            foreach (KeyValuePair<int, StaticMallData> mp in mallPack)
            {
                PersistenceData.MallBack m = new PersistenceData.MallBack();
                // Counters for 50003 and 50004 come from persistenceData, while 50001 comes from
                // dailyData. The output follows the enumeration order of the mall dictionary.
                if (mp.Key == ITEM_50003)
                {
                    m.mallId = ITEM_50003;
                    m.mallData = player.persistenceData[PersistenceDataKeyConstant.MALL_50003];
                    mBack.Add(m);
                }
                else if (mp.Key == ITEM_50004)
                {
                    m.mallId = ITEM_50004;
                    m.mallData = player.persistenceData[PersistenceDataKeyConstant.MALL_50004];
                    mBack.Add(m);
                }
                else if (mp.Key == ITEM_50001)
                {
                    m.mallId = ITEM_50001;
                    m.mallData = player.dailyData[DailyDataKeyConstant.MALL_50001];
                    mBack.Add(m);
                }

            }

            return mBack;
        }

        //返回消息给客户端玩家角色信息

        private List<PersistenceData.RoleBack> returnRolesInfo(List<PersistenceData.RoleBack> roles)
        {
            // Copies the store entries into a list, so that the second pass below can shrink it.
            List<StaticRoleStoreData> srList = new List<StaticRoleStoreData>();
            Dictionary<int, StaticRoleStoreData> storeInfo = CoreStaticDataManager.instance.m_dicStaticRoleStoreData;
            foreach (StaticRoleStoreData srd in storeInfo.Values)
            {//将所有的角色数据读出
                srList.Add(srd);
            }
            List<PersistenceData.RoleBack> roleLists = new List<PersistenceData.RoleBack>();
            // First pass: each owned role that ServerTools.checkIDSame matches to a store entry is
            // returned with its own id, level and star plus that store data. An owned role with no
            // matching entry is left out.
            foreach (StaticRoleStoreData srd in srList)
            {//存储角色
                int sId = srd.roleId;
                foreach (PersistenceData.RoleBack role in roles)
                {//角色信息、
                    int rId = role.roleId;
                    if (ServerTools.checkIDSame(sId, rId))
                    {
                        PersistenceData.RoleBack r = new PersistenceData.RoleBack(role.id, role.roleId, role.level, role.star, srd);
                        roleLists.Add(r);
                    }
                }
            }

            // Second pass removes every store entry that matches an owned role. The i-- keeps the
            // index on the element that slid into the removed slot, so two matches in a row are
            // not skipped.
            foreach (PersistenceData.RoleBack role in roles)
            {
                int rId = role.roleId;
                for (int i = 0; i < srList.Count; i++)
                {
                    int sId = srList[i].roleId;
                    if (ServerTools.checkIDSame(sId, rId))
                    {
                        srList.Remove(srList[i]);//玩家拥有的角色和服务器所有的角色的差值，剩余的并没有被角色的
                        i--;
                    }
                }
            }
            // The entries left are store roles the player does not own, added after the owned ones
            // with id 0, level 1 and star 0. Example: with store roles A, B and C and only B
            // owned, the result is B (owned), then A and C.
            foreach (StaticRoleStoreData srd in srList)
            {
                PersistenceData.RoleBack role = new PersistenceData.RoleBack(0, srd.roleId, 1, 0, srd);
                roleLists.Add(role);
            }
           return roleLists;
        }
    }
}
