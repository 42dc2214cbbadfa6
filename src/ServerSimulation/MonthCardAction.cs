/*
 * Reports month-card status. If the card has not expired and today's share is unclaimed, it grants
 * the parameter2 energy cans of mall entry 10001 and marks the day as claimed. The response always
 * holds one MONTH_CARD_DALIY message carrying three values: the amount granted or -1, the energy
 * remaining over the card's days, and the days left.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace ServerSimulation
{
    public class MonthCardAction : ServerHandlerController
    {
        public MonthCardAction()
        {

        }

        [ServerHandler("month/getMonthCardInfo")]
        public string getMonthCardIno(string param)
        {
            PackageMessage pakcage = new PackageMessage();
            POPlayerData player = PersistenceDataManager.Player;
            int isDailyGet = player.dailyData[DailyDataKeyConstant.MONTH_CARD_GET];
            Dictionary<int, StaticMallData> mallDatas = CoreStaticDataManager.instance.m_dicStaticMallData;
            StaticMallData mallData = mallDatas[10001];
            int parameter2 = mallData.parameter2;
            DateTime playerMonthLastDay = Convert.ToDateTime(player.monthCardDate);
            DateTime currentDay = DateTime.Now;
            TimeSpan gap = playerMonthLastDay - currentDay;
            // Days left is the smaller of whole days until expiry and the stored counter, floored
            // at 0, so an expired card reports 0 days and 0 total energy.
            int leftDay = Math.Max(0, Math.Min(gap.Days, player.monthCardLeftDays));
            int totalMonthCardEnergy = leftDay * parameter2;
            // Both an unclaimed day and an expiry still in the future are required; an expired
            // card never grants, even when the day is unclaimed.
            if (isDailyGet == 0 && DateTime.Compare(playerMonthLastDay,currentDay) > 0)
            {
                player.dailyData[DailyDataKeyConstant.MONTH_CARD_GET] = 1;
                player.energyCan = player.energyCan + parameter2;
                Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
                updateMap.Add(PlayerSimpleInfo.energyCan, player.energyCan);
                MessageBase statMessage = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
                pakcage.addMessage(statMessage);
                S2cMonthCard monthCardInfo = new S2cMonthCard(parameter2, totalMonthCardEnergy, leftDay);
                MessageBase dailyPackage = new MessageBase(MessageType.MONTH_CARD_DALIY, monthCardInfo);
                pakcage.addMessage(dailyPackage);
            }
            else
            {
                S2cMonthCard monthCardInfo = new S2cMonthCard(-1, totalMonthCardEnergy, leftDay);
                MessageBase dailyPackage = new MessageBase(MessageType.MONTH_CARD_DALIY, monthCardInfo);
                pakcage.addMessage(dailyPackage);
            }
            return JsonMapper.ToJson(pakcage);
        }
    }
}
