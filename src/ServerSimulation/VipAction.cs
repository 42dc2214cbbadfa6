/*
 * Answers two VIP requests: one sends the cached VIP table as a single VIP_INFO message, and the
 * other claims one VIP level's one-time reward. Claims are kept as one bit per level in a
 * persisted integer. The claim handler checks that bit and the player's VIP level, grants the
 * table's coins, energy cans, materials and role, and then sets the bit. Its reply package ends
 * with a message carrying the updated mask.
 */
using System;
using System.Collections.Generic;
using LitJson;
using ServerSimulation;

namespace ServerSimulation
{
    public class VipAction : ServerHandlerController
    {
        [ServerHandler("vip/getInfos")]
        public String getInfos(String param)
        {
            // The list comes from VipManager's cache, so every call sends the same list instance.
            List <Vipinfo> infos =ParkourManager.getVipManager().getInfos();
            S2cVipInfo response = new S2cVipInfo();
            response.setVipinfos(infos);
            MessageBase message=new MessageBase(MessageType.VIP_INFO, response);
            return ToJsonString(message);
        }

        [ServerHandler("vip/get")]
        public String get(String param){
            POPlayerData player = PersistenceDataManager.Player;

            int oldLevel = player.vipLevel;
            JsonData data = JsonMapper.ToObject(param);

            int level = (int)data["level"];

            int vipGetReward = ParkourManager.getPlayerDataManager().getPersistenceInteger(this.udid, PersistenceDataKeyConstant.VIP_REWARD_GET);

            PackageMessage package = new PackageMessage();
            
            // Shift binds tighter than &, so this tests bit number level of the claimed mask.
            // Example: with mask 6 (bits 1 and 2), level 2 gives 4 & 6 = 4, which is already
            // claimed. Level 3 gives 8 & 6 = 0, and the claim goes on.
            if ((1 << level & vipGetReward) == (1 << level))
            {
                S2cErrorMessage errorMessage = new S2cErrorMessage(ErrorMessageConstant.VIP_REWARD_ALREADY_GET);

                MessageBase messageBase = new MessageBase(MessageType.ERROR, errorMessage);

                package.addMessage(messageBase);
                return JsonMapper.ToJson(package);

            }

            // Only levels up to the player's own VIP level, and never above 15, get past this
            // check.
            if (level > oldLevel || level > 15) // vip等级不足
            {
                S2cErrorMessage errorMessage = new S2cErrorMessage(ErrorMessageConstant.VIP_LEVEL_NOT_ENOUGH);

                MessageBase messageBase = new MessageBase(MessageType.ERROR, errorMessage);
                package.addMessage(messageBase);

                return JsonMapper.ToJson(package);
            }

            Dictionary<int, StaticVipData> dictionary = CoreStaticDataManager.instance.m_dicStaticVIPData;
            // The dictionary indexer throws KeyNotFoundException when the static table has no row
            // for this level.
            StaticVipData vipData = dictionary[level];

            int roleid = vipData.getRoleId();

            int energyBottle = vipData.getEnergyBottle();
            int gold = vipData.getGold();

            int materialId1 = vipData.getMaterialId1();
            int materialNum1 = vipData.getMaterialNum1();

            int materialId2 = vipData.getMaterialId2();
            int materialNum2 = vipData.getMaterialNum2();

            int materialId3 = vipData.getMaterialId3();
            int materialNum3 = vipData.getMaterialNum3();
            List<UpdateItemData.ItemData> datas = new List<UpdateItemData.ItemData>();
            int newRoleId = -1;
            // Each reward is added only when its amount or material id is non-zero. A material is
            // keyed by its id, so a zero id drops that material whatever its count.
            if (gold != 0)
            {
                datas.Add(new UpdateItemData.ItemData(GeneralConstant.COIN, 0, gold));
            }

            if (energyBottle != 0)
            {
                datas.Add(new UpdateItemData.ItemData(GeneralConstant.ENERGYCAN, 0, energyBottle));
            }

            if (materialId1 != 0)
            {
                datas.Add(new UpdateItemData.ItemData(GeneralConstant.ITEM, materialId1, materialNum1));
            }

            if (materialId2 != 0)
            {
                datas.Add(new UpdateItemData.ItemData(GeneralConstant.ITEM, materialId2, materialNum2));
            }

            if (materialId3 != 0)
            {
                datas.Add(new UpdateItemData.ItemData(GeneralConstant.ITEM, materialId3, materialNum3));

            }

            UpdateItemData updateItem = new UpdateItemData(udid, datas);

            // datas is created just above and is never null, so the item update and its backpack
            // messages run on every claim that reaches here, even with an empty list.
            if (!datas.Equals(null))
            {
                
                ParkourManager.getPlayerManager().updateItem(player, updateItem);
                //物品更新
                package = updateItem.buildPackageMessage(package);
            }

            if (roleid != 0)
            {
                // addRole returns -1 when no role was added, and then no role message goes into
                // the package.
                newRoleId = addRole(player ,roleid);
            }

            if (newRoleId != -1)
            {
               MessageBase roleupMessage=  ParkourManager.getPlayerManager().buildRoleUpdateMessage(newRoleId, roleid,false);
               package.addMessage(roleupMessage);
            }

            // Sets this level's bit on top of earlier claims: mask 6 with level 3 stores 8 | 6 =
            // 14. The bit is set even when the role was not added.
            int newReward = (1 << level) | vipGetReward;
            // 更新存储 领奖
            ParkourManager.getPlayerDataManager().setPersistenceInteger(
                this.udid, PersistenceDataKeyConstant.VIP_REWARD_GET,newReward);

            MessageBase response2 = new MessageBase(ServerSimulation.MessageType.VIP_GET, 0);

            package.addMessage(response2);

            // The mask is read back after the write, so the VIP_REWARD_GET message carries the
            // value just stored, which is 14 in the example above.
            int vipRewardGet = ParkourManager.getPlayerDataManager().getPersistenceInteger(
                this.udid, PersistenceDataKeyConstant.VIP_REWARD_GET);

            ResultVIP result = new ResultVIP(vipRewardGet);

            MessageBase responseMessage2 = new MessageBase(ServerSimulation.MessageType.VIP_REWARD_GET, result);

            package.addMessage(responseMessage2);
            return JsonMapper.ToJson(package);
        }

        /// <summary>
        /// Adds a level 1, star 1 role unless the player already has one whose roleId / 100 equals
        /// roleid / 100. Integer division drops the last two digits, so 1203 and 1201 both give 12,
        /// and 1203 is not added. The new entry's id, which is also returned, is the role count
        /// plus one: 3 roles give id 4. -1 means nothing was added.
        /// </summary>
        private int addRole(POPlayerData player, int roleid)
        {
            int newRoleId = -1;
            bool addNew = true;

            List<PersistenceData.RoleBack> roles = player.roles;

            foreach (PersistenceData.RoleBack i in roles)
	      {
		    if (i.roleId /100 == roleid /100)
		    {
		        addNew = false;
		    }
            }

            if (addNew)
            {
                int roleCountId = roles.Count + 1;
                newRoleId = roleCountId;
                PersistenceData.RoleBack role = new PersistenceData.RoleBack();
                role.id = roleCountId;
                role.roleId = roleid;
                role.level = 1;
                role.star = 1;
                roles.Add(role);
            }

            return newRoleId;
        }

    }
}
