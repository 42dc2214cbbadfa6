/*
 * Handles role upgrade requests on "test/levelUp" and "test/starUp". levelUp raises a role by one
 * level for the coin or energy cost found in the level material table, unless the role has reached
 * the level cap of its star, star * MAX_LEVEL_OF_STAR. starUp is allowed only at that cap. It
 * checks every material and the currency before changing anything, then deducts them, increments
 * both star and roleId, and reports the changes. Each reply is a PackageMessage that ends with a
 * result message and is serialized with LitJson, and both handlers also notify TaskManager through
 * ParkourManager.
 */
using System;
using System.Collections.Generic;
using ServerSimulation;
using LitJson;
using UnityEngine;

namespace ServerSimulation
{
    public class PlayerRoleAction : ServerHandlerController
    {
        public PlayerRoleAction() : base() { }

        [ServerHandler("test/levelUp")]
        public string levelUp(string para)
        {
            PackageMessage pm = new PackageMessage();
            // This handler works on PersistenceDataManager.Player, while starUp loads
            // GetPlayerData("test").
            POPlayerData player = PersistenceDataManager.Player;
            JsonData jData = JsonMapper.ToObject(para);
            // para must be JSON with an "id" field holding the role instance id that getRole looks
            // up.
            int id = (int)jData["id"];
            PersistenceData.RoleBack rb = player.getRole(id);
            int level = rb.level;
            // The cost row is chosen by the current level, before the increment.
            StaticNeedMaterials snm = CoreStaticDataManager.instance.GetLevelMatieralByID(level);
            int star = rb.star;
            int coins = player.coins;
            int energyCan = player.energyCan;
            ushort messageType = 0;
            object result = null;
            // At the cap the level-up is refused. If MAX_LEVEL_OF_STAR were 10, for example, a
            // star-2 role would stop at level 20 and need a star up first. The test is equality,
            // so only a level exactly at the product is blocked.
            if ((star * CONST_DATA.MAX_LEVEL_OF_STAR) == level)
            {
                messageType = MessageType.ERROR;
                S2cErrorMessage errorMessage = new S2cErrorMessage(ErrorMessageConstant.STAR_NOT_ENOUGH);
                result = errorMessage;
            }
            else
            {
                // Only Material01 is used here, and the other slots of the row are ignored. If the
                // type is neither coin nor energy, no branch runs, nothing changes, and the reply
                // carries a single message of type 0 with a null result.
                int levelCostType = snm.Material01;
                int levelCostNum = snm.MaterialCount01;
                Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
                PlayerSimpleInfo psi;
                if (levelCostType == GeneralConstant.COIN)
                {//扣除金币
                    // A coin shortfall reports ERROR with COIN_NOT_ENOUGH, while an energy
                    // shortfall below reports LEVEL_FAIL; nothing is deducted in either case.
                    if (coins < levelCostNum)
                    {
                        messageType = MessageType.ERROR;
                        S2cErrorMessage errorMessage = new S2cErrorMessage(ErrorMessageConstant.COIN_NOT_ENOUGH);
                        result = errorMessage;
                    }
                    else
                    {
                        int updateCoins = coins - levelCostNum;
                        player.coins = updateCoins;
                        //更新角色返回数据
                        rb.level = rb.level + 1;
                        messageType = MessageType.LEVEL_SUCCESS;
                        ResultCode code = new ResultCode(PlayerRoleConstant.LEVEL_SUCCESS);
                        result = code;
                        psi = PlayerSimpleInfo.coins;
                        int value = player.coins;
                        updateMap.Add(psi, value);
                        // The currency message is added before the final result message, so the
                        // client receives the new total first.
                        MessageBase msg = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
                        pm.addMessage(msg);
                        //更新升级任务
                        ParkourManager.getTaskManager().updateTaskHeroLevel(udid, rb.roleId, rb.level);

                    }
                }
                else if (levelCostType == GeneralConstant.ENERGYCAN)
                {//扣除能量石
                    if (energyCan < levelCostNum)
                    {
                        messageType = MessageType.LEVEL_FAIL;
                        S2cErrorMessage errorMessage = new S2cErrorMessage(PlayerRoleConstant.LEVEL_ENERGYCAN_NOT_ENOUGH);
                        result = errorMessage;
                    }
                    else
                    {
                        int updateEnergyCan = energyCan - levelCostNum;
                        player.energyCan = updateEnergyCan;
                        //更新角色返回数据
                        rb.level = rb.level + 1;
                        messageType = MessageType.LEVEL_SUCCESS;
                        ResultCode code = new ResultCode(PlayerRoleConstant.LEVEL_SUCCESS);
                        result = code;
                        psi = PlayerSimpleInfo.energyCan;
                        updateMap.Add(psi, player.energyCan);
                        MessageBase msg = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
                        pm.addMessage(msg);
                        
                        // Task progress receives the level after the increment.
                        ParkourManager.getTaskManager().updateTaskHeroLevel(udid, rb.roleId, rb.level);

                        // The analytics call is wrapped so that an exception there is only logged;
                        // the level-up has already been applied and still returns success.
                        try
                        {
                            //英雄升级
                            Umeng.GA.Buy("角色升级", 1, levelCostNum);

                        }
                        catch (Exception e)
                        {
                            UnityEngine.Debug.Log(e.Message);
                        }

                    }
                }


            }
            //返回客户端普通消息
            MessageBase mbResult = new MessageBase(messageType, result);
            // The result message always comes last in the package.
            pm.addMessage(mbResult);

            return JsonMapper.ToJson(pm);
        }

        [ServerHandler("test/starUp")]
        public string starUp(string para)
        {

            PackageMessage pm = new PackageMessage();

            // starUp loads the record under the key "test", not PersistenceDataManager.Player as
            // levelUp does.
            POPlayerData player = PersistenceDataManager.GetPlayerData("test");
            JsonData jData = JsonMapper.ToObject(para);
            int id = (int)jData["id"];
            PersistenceData.RoleBack rb = player.getRole(id);
            int roleId = rb.roleId;
            int star = rb.star;
            int level = rb.level;
            ushort messageType = 0;
            object result = null;
            // A star up is allowed only exactly at the level cap, the inverse of levelUp's check.
            if ((star * CONST_DATA.MAX_LEVEL_OF_STAR) == level)
            {
                //查询表格消耗
                StaticNeedMaterials snm = CoreStaticDataManager.instance.GetStarMatieralByID(roleId + 1);
                // The row is looked up by roleId + 1, the role id this role takes after the star
                // up. Material01 is the currency type, and slots 02 to 05 are item ids with their
                // counts.
                int costType = snm.Material01;
                int costNum = snm.MaterialCount01;
                int costItemId2 = snm.Material02;
                int costItemId2Num = snm.MaterialCount02;
                int costItemId3 = snm.Material03;
                int costItemId3Num = snm.MaterialCount03;
                int costItemId4 = snm.Material04;
                int costItemId4Num = snm.MaterialCount04;
                int costItemId5 = snm.Material05;
                int costItemId5Num = snm.MaterialCount05;
                List<PersistenceData.ItemBack> items = player.items;
                // checkItem returns -1 for a slot whose count is 0, -2 when the item is missing or
                // short, and otherwise the count left after paying.
                int item2Result = checkItem(items, costItemId2, costItemId2Num);
                int item3Result = checkItem(items, costItemId3, costItemId3Num);
                int item4Result = checkItem(items, costItemId4, costItemId4Num);
                int item5Result = checkItem(items, costItemId5, costItemId5Num);
                //检查消耗
                int coinResult = checkCostEnough(player, costType, costNum);
                // All five checks pass before any field changes, so a failed request leaves the
                // player as it was. When both the currency and an item fall short, the currency
                // error is the one reported.
                if (item2Result != -2 && item3Result != -2 && item4Result != -2 && item5Result != -2 && coinResult != -1)
                {//检查是否足够
                    // caculateCost writes the remaining balance that checkCostEnough already
                    // computed instead of subtracting again.
                    caculateCost(player, costType, coinResult);
                    if (item2Result != -1)
                    {
                        updateItem(items, costItemId2, item2Result);
                    }
                    if (item3Result != -1)
                    {
                        updateItem(items, costItemId3, item3Result);
                    }
                    if (item4Result != -1)
                    {
                        updateItem(items, costItemId4, item4Result);
                    }
                    if (item5Result != -1)
                    {
                        updateItem(items, costItemId5, item5Result);
                    }
                    messageType = MessageType.STAR_SUCCESS;
                    //构建返回信息
                    S2cErrorMessage s2cErrormsg = new S2cErrorMessage(PlayerRoleConstant.STAR_SUCCESS);

                    // The success reply uses S2cErrorMessage with STAR_SUCCESS as its code.
                    result = s2cErrormsg;
                    Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
                    PlayerSimpleInfo psi;
                    int totalValue;
                    // The reported total is energyCan for an energy cost and coins for anything
                    // else.
                    if (costType == GeneralConstant.ENERGYCAN)
                    {
                        psi = PlayerSimpleInfo.energyCan;
                        totalValue = player.energyCan;
                    }
                    else
                    {
                        psi = PlayerSimpleInfo.coins;
                        totalValue = player.coins;

                    }
                    // roleId + 1 matches the row looked up above, and the task update below
                    // receives this new roleId.
                    rb.star = rb.star + 1;
                    rb.roleId = rb.roleId + 1;//升星更新角色ID
                    updateMap.Add(psi, totalValue);
                    MessageBase msg = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
                    pm.addMessage(msg);

                    // Only charged slots are listed, each with its remaining count; owning 7 of a
                    // material and paying 3 sends 4.
                    Dictionary<int, int> updateMapBackPack = new Dictionary<int, int>();
                    if (item2Result != -1)
                    {
                        updateItemInfo(updateMapBackPack, costItemId2, costItemId2Num, item2Result);
                    }
                    if (item3Result != -1)
                    {
                        updateItemInfo(updateMapBackPack, costItemId3, costItemId3Num, item3Result);
                    }
                    if (item4Result != -1)
                    {
                        updateItemInfo(updateMapBackPack, costItemId4, costItemId4Num, item4Result);
                    }
                    if (item5Result != -1)
                    {
                        updateItemInfo(updateMapBackPack, costItemId5, costItemId5Num, item5Result);
                    }

                    MessageBase msgBp = ParkourManager.getPlayerManager().buildBagpackUpdateMessage(updateMapBackPack);
                    pm.addMessage(msgBp);

                    // Carries the role instance id and the ID of the material row.
                    S2cRoleTypeUpdate s2cRTU = new S2cRoleTypeUpdate(id, snm.ID);
                    MessageBase roleType = new MessageBase(MessageType.ROLE_TYPE_UPDATE, s2cRTU);
                    pm.addMessage(roleType);

                    //更新升星
                    ParkourManager.getTaskManager().updateTaskGetHero(player.id, rb.roleId);

                    // Only an energy cost is reported to analytics, and any exception is only
                    // logged.
                    try
                    {
                        if (costType == GeneralConstant.ENERGYCAN)
                        {
                            //英雄升星
                            Umeng.GA.Buy("角色升星", 1, costNum);

                        }

                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.Log(e.Message);
                    }
                }
                else if (coinResult == -1)
                {
                    // Currency shortfall: the error names energy or coins according to the cost
                    // type.
                    messageType = MessageType.ERROR;
                    S2cErrorMessage errorMessage;
                    if (costType == GeneralConstant.ENERGYCAN)
                    {
                        errorMessage = new S2cErrorMessage(ErrorMessageConstant.CAN_NOT_ENOUGH);
                    }
                    else
                    {
                        errorMessage = new S2cErrorMessage(ErrorMessageConstant.COIN_NOT_ENOUGH);
                    }
                    result = errorMessage;

                }
                else
                {
                    // Reached when the currency is enough but at least one material is missing or
                    // short.
                    messageType = MessageType.ERROR;
                    S2cErrorMessage errorMessage = new S2cErrorMessage(ErrorMessageConstant.ITEM_NOT_ENOUGH);
                    result = errorMessage;
                }
            }
            else
            {
                // The role is below its level cap, so it must level up before it can star up.
                messageType = MessageType.ERROR;
                S2cErrorMessage errorMessage = new S2cErrorMessage(ErrorMessageConstant.LEVEL_NOT_ENOUGH);
                result = errorMessage;
            }
            MessageBase mbResult = new MessageBase(messageType, result);
            pm.addMessage(mbResult);

            return JsonMapper.ToJson(pm);
        }

        private int checkItem(List<PersistenceData.ItemBack> items, int itemId, int itemIdNum)
        {
            // Returns at the first entry with the id that holds enough. An entry holding too few
            // does not end the search, so a later entry with the same id can still satisfy the
            // check. Example: needing 3 while owning 5 returns 2.
            int result = -2;
            if (itemIdNum == 0)
            {//为0代表不需要这个消耗
                result = -1;
                return result;
            }
            foreach (PersistenceData.ItemBack item in items)
            {//是否有这个用于升星材料，且是否足够升星
                if (item.itemId == itemId)
                {
                    if (item.number >= itemIdNum)
                    {
                        result = item.number - itemIdNum;
                        return result;
                    }
                }
            }
            return result;

        }


        private int checkCostEnough(POPlayerData player, int costType, int costNum)
        {
            // Returns the balance after paying, or -1 when the player is short or costType is
            // neither energy nor coin. Example: 100 coins and a cost of 30 return 70.
            int result = -1;
            if (costType == GeneralConstant.ENERGYCAN)
            {//消耗是能量
                if (player.energyCan >= costNum)
                {
                    result = player.energyCan - costNum;
                }
            }
            else if (costType == GeneralConstant.COIN)
            {//消耗是金币
                if (player.coins >= costNum)
                {
                    result = player.coins - costNum;
                }
            }

            return result;
        }
        private void caculateCost(POPlayerData player, int costType, int resultCost)
        {

            // Sets the balance directly to the remainder computed earlier; any other type changes
            // nothing.
            if (costType == GeneralConstant.ENERGYCAN)
            {
                player.energyCan = resultCost;
            }
            else if (costType == GeneralConstant.COIN)
            {
                player.coins = resultCost;
            }
        }

        private void updateItem(List<PersistenceData.ItemBack> items, int itemId, int result)
        {
            // Writes the remainder to every entry with the id, not just the first one.
            foreach (PersistenceData.ItemBack item in items)
            {//是否有这个用于升星材料，且是否足够升星
                if (item.itemId == itemId)
                {
                    item.number = result;
                }
            }
        }

        private void updateItemInfo(Dictionary<int, int> updateMapBackPack, int item, int itemNum, int result)
        {
            // Skips slots with a count of 0. Add throws ArgumentException if the same item id sits
            // in two charged slots, so each material row must list an item only once.
            if (itemNum != 0)
            {
                updateMapBackPack.Add(item, result);
            }
        }
    }
}
