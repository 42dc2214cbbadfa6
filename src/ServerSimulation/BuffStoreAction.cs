/*
 * Simulates server request handlers for the shop, working on the local player's saved data instead
 * of a remote server. Each handler takes a JSON string with an "id" key for a mall entry and reads
 * that entry's price and price type. If the balance is too low it returns an error, and otherwise
 * it deducts the price. It then adds the purchase result and returns a PackageMessage serialized
 * to JSON, with its messages in a fixed order. ServerHandlerAttribute tags each handler with a
 * route string such as "buff/buyBuff".
 */
using System;
using System.Collections.Generic;
using LitJson;
using PersistenceData;
using UnityEngine;

namespace ServerSimulation
{
    /// <summary>
    /// Marks a handler method with the route name it answers to.
    /// </summary>
    public class ServerHandlerAttribute : Attribute
    {
        public string name;

        public ServerHandlerAttribute(string name)
        {
            this.name = name;
        }
    }

    public class BuffStoreAction : ServerHandlerController
    {
        [ServerHandler("buff/buyBuff")]
        public string buyBuff(string param)
        {
            POPlayerData playerData = PersistenceDataManager.Player;
            PackageMessage pm = new PackageMessage();
            JsonData data = JsonMapper.ToObject(param);
            // The id must exist in the mall table, or the dictionary indexer on the next lines
            // throws KeyNotFoundException.
            int id = (int) data["id"];
            Dictionary<int, StaticMallData> statics = CoreStaticDataManager.instance.m_dicStaticMallData;
            StaticMallData smd = statics[id];
            int priceType = smd.priceType;
            // 水晶不够则提示水晶不足
            int price = smd.price;
            // Only the balance that matches the price type is checked. For example, with 50 coins
            // and a coin price of 80, the request fails with COIN_NOT_ENOUGH and no data is
            // changed.
            if (priceType == GeneralConstant.ENERGYCAN && playerData.energyCan < price ||
                priceType == GeneralConstant.COIN && playerData.coins < price)
            {
                MessageBase msgBase;
                if (priceType == GeneralConstant.ENERGYCAN)
                {
                    msgBase = MessageFactory.buildErrorMessage(ErrorMessageConstant.CAN_NOT_ENOUGH);
                }
                else
                {
                    msgBase = MessageFactory.buildErrorMessage(ErrorMessageConstant.COIN_NOT_ENOUGH);
                }
                pm.addMessage(msgBase);
                return JsonMapper.ToJson(pm);
            }
            else
            {
                //如果水晶足够，先减掉水晶数量
                Dictionary<PlayerSimpleInfo, int> map = new Dictionary<PlayerSimpleInfo, int>();
                // Cans are deducted when the price type is ENERGYCAN, and coins in every other
                // case. The new balance is recorded for the header update message.
                if (priceType == GeneralConstant.ENERGYCAN)
                {
                    playerData.energyCan -= price;
                    map.Add(PlayerSimpleInfo.energyCan, playerData.energyCan);

                }
                else
                {
                    playerData.coins -= price;
                    map.Add(PlayerSimpleInfo.coins, playerData.coins);
                }
                // 构造更新头部信息的消息
                MessageBase simpleMsg = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(map);
                pm.addMessage(simpleMsg);

                // For a buff item, parameter1 holds the buff id to grant.
                int buffId = smd.parameter1;
                // 更新玩家身上的buff信息
                List<Buff> buffList = new List<Buff>();
                S2cBuffList s2cBuffList = new S2cBuffList(buffList);
                bool contains = false;
                // Looks for an existing stack of the same buff and stops at the first match. Its
                // count is raised by one, and that same object is sent, so the client receives the
                // new total, for example 3 to 4.
                for (int i = 0; i < playerData.Buffs.Count; i++)
                {
                    if (playerData.Buffs[i].buffId == buffId)
                    {
                        playerData.Buffs[i].number += 1;
                        buffList.Add(playerData.Buffs[i]);
                        contains = true;
                        break;
                    }
                }
                // For a first purchase, two separate Buff objects are created, each with count 1:
                // one stored on the player and one sent to the client.
                if (!contains)
                {
                    playerData.Buffs.Add(new Buff(buffId, 1));
                    buffList.Add(new Buff(buffId, 1));
                }
                
                // Messages are sent in this order: balance update, buff list update, then the
                // success result with code 0.
                MessageBase buffMessage = new MessageBase(MessageType.BUFF_UPDATE, s2cBuffList);
                pm.addMessage(buffMessage);
                MessageBase message = new MessageBase(MessageType.BUFF_BUY_SUCCESS, new ResultCode(0));
                pm.addMessage(message);
                try
                {
                    // Only purchases paid in energy cans are reported to Umeng analytics. An
                    // analytics error is logged and does not undo the purchase, which has already
                    // been applied.
                    if (priceType == GeneralConstant.ENERGYCAN)
                    {
                        Umeng.GA.Buy("购买Buff,ID ：" + buffId, 1, price);
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.Message);
                }
                return JsonMapper.ToJson(pm);
            }
        }

        [ServerHandler("buff/buyRandom")]
        public string buyRandomBuff(string param)
        {
            JsonData data = JsonMapper.ToObject(param);
            int id = (int) data["id"];
            PackageMessage pom = new PackageMessage();
            POPlayerData playerData = PersistenceDataManager.Player;
            Dictionary<int, StaticMallData> statics = CoreStaticDataManager.instance.m_dicStaticMallData;
            StaticMallData smd = statics[id];
            int price = smd.price;
            int priceType = smd.priceType;
            if (priceType == GeneralConstant.ENERGYCAN && playerData.energyCan < price ||
                priceType == GeneralConstant.COIN && playerData.coins < price)
            {
                MessageBase msgBase;
                if (priceType == GeneralConstant.ENERGYCAN)
                {
                    msgBase = MessageFactory.buildErrorMessage(ErrorMessageConstant.CAN_NOT_ENOUGH);
                }
                else
                {
                    msgBase = MessageFactory.buildErrorMessage(ErrorMessageConstant.COIN_NOT_ENOUGH);
                }
                pom.addMessage(msgBase);
                return JsonMapper.ToJson(pom);
            }
            else
            {
                Dictionary<PlayerSimpleInfo, int> map = new Dictionary<PlayerSimpleInfo, int>();
                if (priceType == GeneralConstant.ENERGYCAN)
                {
                    playerData.energyCan -= price;
                    map.Add(PlayerSimpleInfo.energyCan, playerData.energyCan);
                }
                else
                {
                    playerData.coins -= price;
                    map.Add(PlayerSimpleInfo.coins, playerData.coins);
                }
                // 构造更新头部信息的消息
                MessageBase simpleMsg = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(map);
                pom.addMessage(simpleMsg);
                // For a random item, parameter1 names a skill entry. The first base property of
                // that entry holds six candidate buff ids, and the second holds six matching
                // thresholds.
                int skillId = smd.parameter1;
                Dictionary<int, StaticSkillData> skill = CoreStaticDataManager.instance.m_dicStaticSkillData;
                StaticSkillData staticSkillData = skill[skillId];
                int skillId11 = (int) staticSkillData.skillBasePropertys[0].n_parameter1;
                int skillId12 = (int) staticSkillData.skillBasePropertys[0].n_parameter2;
                int skillId13 = (int) staticSkillData.skillBasePropertys[0].n_parameter3;
                int skillId14 = (int) staticSkillData.skillBasePropertys[0].n_parameter4;
                int skillId15 = (int) staticSkillData.skillBasePropertys[0].n_parameter5;
                int skillId16 = (int) staticSkillData.skillBasePropertys[0].n_parameter6;
                int factorBf11 = (int) staticSkillData.skillBasePropertys[1].n_parameter1;
                int factorBf12 = (int) staticSkillData.skillBasePropertys[1].n_parameter2;
                int factorBf13 = (int) staticSkillData.skillBasePropertys[1].n_parameter3;
                int factorBf14 = (int) staticSkillData.skillBasePropertys[1].n_parameter4;
                int factorBf15 = (int) staticSkillData.skillBasePropertys[1].n_parameter5;
                int factorBf16 = (int) staticSkillData.skillBasePropertys[1].n_parameter6;
                System.Random rd = new System.Random();
                // Next(10001) returns a value from 0 to 10000 inclusive.
                int random = rd.Next(10000 + 1);
                if (playerData.RandomBuff == null)
                {
                    playerData.RandomBuff = new Buff();
                }
                // The thresholds are cumulative upper bounds checked in order, and the first one
                // above the roll wins. For example, with thresholds 3000, 6000, 8000, 9000, 9500
                // and 10000, a roll of 7000 picks the third id. If the roll is not below any
                // threshold, such as 10000 against a last threshold of 10000, buffId keeps its
                // earlier value.
                if (random < factorBf11)
                {
                    playerData.RandomBuff.buffId = skillId11;
                }
                else if (random < factorBf12)
                {
                    playerData.RandomBuff.buffId = skillId12;
                }
                else if (random < factorBf13)
                {
                    playerData.RandomBuff.buffId = skillId13;
                }
                else if (random < factorBf14)
                {
                    playerData.RandomBuff.buffId = skillId14;
                }
                else if (random < factorBf15)
                {
                    playerData.RandomBuff.buffId = skillId15;
                }
                else if (random < factorBf16)
                {
                    playerData.RandomBuff.buffId = skillId16;
                }
                // The random buff is a single slot that each purchase overwrites, with its count
                // always reset to 1 rather than increased.
                playerData.RandomBuff.number = 1;
                MessageBase msgBase = new MessageBase(MessageType.BUFF_RANDOM_SUCCESS, new ResultCode(0));
                pom.addMessage(msgBase);
                MessageBase randomBuffMessage = new MessageBase(MessageType.RANDOM_BUFF, playerData.RandomBuff);
                pom.addMessage(randomBuffMessage);
                return JsonMapper.ToJson(pom);
            }
        }

        /// <summary>
        /// Adds up the prices of the listed mall ids by currency: index 0 holds the coin total and
        /// index 1 the energy can total. Other price types are skipped. Each string must parse as
        /// an int and exist in the table, or int.Parse or the indexer throws. For example, two coin
        /// items priced 100 and 50 plus one can item priced 5 give [150, 5].
        /// </summary>
        private int[] returnSum(List<string> buffList, Dictionary<int, StaticMallData> buff)
        {
            int[] total = new int[2];
            foreach (string s in buffList)
            {
                StaticMallData smd = buff[int.Parse(s)];
                if (smd.id == int.Parse(s))
                {
                    if (smd.priceType == GeneralConstant.COIN)
                    {
                        total[0] = total[0] + smd.price;
                    }
                    else if (smd.priceType == GeneralConstant.ENERGYCAN)
                    {
                        total[1] = total[1] + smd.price;
                    }
                }
            }
            return total;
        }
    }
}
