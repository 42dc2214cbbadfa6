/*
 * Serves the daily activity rewards: a power gift that can be claimed during either of two
 * configured daily time windows, and tiered rewards unlocked by the day's energy-can and RMB spend
 * totals. Every handler reads and writes the current player's dailyData, answers with a
 * PackageMessage serialized to JSON, and reports refusals as error messages built by
 * MessageFactory. Tier claim state is a mask in EC_REWARD_TIME or RMB_REWARD_TIME, tested with &
 * and set with | using the constants from selectRewardConstant. The info handlers and the claim
 * handlers share the same tier test, so a claim ends by sending back the recomputed tier mask.
 */
using System;
using LitJson;
using System.Collections.Generic;
using PersistenceData;

namespace ServerSimulation
{
	public class SpendRewardAction : ServerHandlerController
	{
		public SpendRewardAction ()
		{
		}

		/// <summary>
		/// Reports the stored POWER_REWARD day value unchanged; after a claim it is 1 or 2, marking
		/// which window was used.
		/// </summary>
		[ServerHandler("rewardAction/getPowerInfo")]
		public string getActivityPowerInfo(string param)
		{		
			POPlayerData player = PersistenceDataManager.Player;
			PackageMessage packageMessage = new PackageMessage();	
			int powerReward = player.dailyData[DailyDataKeyConstant.POWER_REWARD];			
			// The ushort cast keeps only the low 16 bits of the stored value.
			MessageBase messageBase = new MessageBase(MessageType.ACTIVITY_POWER,new ResultCode((ushort)powerReward));
			packageMessage.addMessage(messageBase);
			return JsonMapper.ToJson(packageMessage);
		}

		[ServerHandler("rewardAction/getECInfo")]
		public string getActivityECSpendInfo(string param)
		{		
			PackageMessage packageMessage = new PackageMessage();	
			int ecReward = getClientActivityECSpendInfo();		
			// The tier mask also goes through a ushort, so only its low 16 bits reach the client.
			MessageBase messageBase = new MessageBase(MessageType.ACTIVITY_EC,new ResultCode((ushort)ecReward));
			packageMessage.addMessage(messageBase);
			return JsonMapper.ToJson(packageMessage);
		}

		/// <summary>
		/// Builds the mask of energy-can tiers 101 to 105 whose spend condition is met but whose
		/// flag is not yet set in EC_REWARD_TIME. Example: if today's spend reaches the thresholds
		/// of tiers 101 and 102 and tier 101 is already claimed, the result is EC_REWARD_102 alone.
		/// Every id in that range must exist in m_dicStaticActivityECSpendData, since the
		/// dictionary indexer throws KeyNotFoundException for a missing key.
		/// </summary>
		public int getClientActivityECSpendInfo()
		{		
			POPlayerData player = PersistenceDataManager.Player;
			int ecsRewardTime = player.dailyData[DailyDataKeyConstant.EC_REWARD_TIME];
			int rewardFlag = 0;
			int spentEnergyCan = player.dailyData[DailyDataKeyConstant.EC_SPEND_REWARD];		
			for(int i = 101; i <= 105; i++){
				int curCheekReward = selectRewardConstant(i);	
				Dictionary<int,StaticActiviyECSpendData> dicActiviyECSpendData = CoreStaticDataManager.instance.m_dicStaticActivityECSpendData;
				StaticActiviyECSpendData staticActiviyECSpendData = dicActiviyECSpendData[i];
				int spendValue = staticActiviyECSpendData.conditionValue;	
				// A tier counts when today's total reaches its conditionValue and not all bits of
				// its flag are already set in the claimed mask.
				if(spentEnergyCan >= spendValue && (ecsRewardTime & curCheekReward) != curCheekReward){
					rewardFlag += curCheekReward;
				}					
			}			
			return rewardFlag;
		}


		[ServerHandler("rewardAction/getRMBInfo")]
		public string getActivityRMBSpendInfo(string param)
		{		
			PackageMessage packageMessage = new PackageMessage();	
			int ecReward = getClientActivityRMBSpendInfo();		
			MessageBase messageBase = new MessageBase(MessageType.ACTIVITY_RMB,new ResultCode((ushort)ecReward));
			packageMessage.addMessage(messageBase);
			return JsonMapper.ToJson(packageMessage);
		}

		/// <summary>
		/// Same test as the energy-can version, applied to RMB tiers 201 to 206 against
		/// RMB_SPEND_REWARD and RMB_REWARD_TIME.
		/// </summary>
		public int getClientActivityRMBSpendInfo()
		{					
			POPlayerData player = PersistenceDataManager.Player;
			int rmbsRewardTime = player.dailyData[DailyDataKeyConstant.RMB_REWARD_TIME];
			int rewardFlag = 0;
			int bagpackRMB= player.dailyData[DailyDataKeyConstant.RMB_SPEND_REWARD];		
			for(int i = 201; i <= 206; i++){				
				Dictionary<int,StaticActiviyRMBSSpendData> dicActiviyRMBSpendData = CoreStaticDataManager.instance.m_dicStaticActivityRMBSpendData;
				StaticActiviyRMBSSpendData staticActiviyRMBSSpendData = dicActiviyRMBSpendData[i];
				int spendValue = staticActiviyRMBSSpendData.conditionValue;	
				int curCheekReward = selectRewardConstant(i);
				if(bagpackRMB >= spendValue && (rmbsRewardTime & curCheekReward) != curCheekReward){
					rewardFlag += curCheekReward;
				}					
			}			
			return rewardFlag;
		}
		[ServerHandler("rewardAction/getPowerReward")]
		public string getPowerReward(string param) //领取体力礼包返回值
		{
			POPlayerData player = PersistenceDataManager.Player;
			PackageMessage packageMessage = new PackageMessage ();	
			Dictionary<int, StaticActiviyPowerData> dicActiviyPowerData = CoreStaticDataManager.instance.m_dicStaticActivityPowerData;
			JsonData paramList = JsonMapper.ToObject (param);

			// The explicit JsonData-to-int conversion expects the id to be a JSON integer; the
			// dictionary lookup that follows throws for an id absent from the static power data.
			int id = (int)paramList["id"];//获取当前体力活动的id值
			StaticActiviyPowerData staticActiviyPowerData = dicActiviyPowerData[id];//根据id获取到对象
			// Only the hour and minute of these four configured times matter, because compareTime
			// ignores the date part.
			DateTime startFirst = Convert.ToDateTime(staticActiviyPowerData.startTime1);
			DateTime endFirst = Convert.ToDateTime(staticActiviyPowerData.endTime1);
			DateTime startSecond = Convert.ToDateTime(staticActiviyPowerData.startTime2);
			DateTime endSecond = Convert.ToDateTime(staticActiviyPowerData.endTime2);
			int powerReward = player.dailyData[DailyDataKeyConstant.POWER_REWARD];
			DateTime curDateTime = DateTime.Now;
			bool isFirst =  compareTime(curDateTime,startFirst,endFirst);
			bool isSecond =  compareTime(curDateTime,startSecond,endSecond);
			int pType = staticActiviyPowerData.rewardType1;
			int pNumber = staticActiviyPowerData.rewardNum1;
			// Refuses when the clock is outside both windows, or when the current window's marker
			// is already stored: 1 means the first window was claimed, 2 the second. Example: a
			// stored 1 blocks further claims in window one but still lets window two pay out.
			if((!isFirst && !isSecond) || (isFirst && powerReward == 1) || (isSecond && powerReward == 2)){
				MessageBase messageBase = MessageFactory.buildErrorMessage(ErrorMessageConstant.NO_POWER_REWARD);				
				packageMessage.addMessage(messageBase);
				return JsonMapper.ToJson(packageMessage);
			}
			// Only a POWER reward is granted here. The recovery-adjusted power is used so
			// regenerated points are counted, and the claim is refused if that value already
			// equals maxPower.
			if(pType == GeneralConstant.POWER){
				int nowPower = ParkourManager.getPlayerManager().calculateRecoveryPower(player.power, player.maxPower, Convert.ToDateTime(player.recoveryTime));
				if(nowPower == player.maxPower){
					MessageBase messageBase = MessageFactory.buildErrorMessage(ErrorMessageConstant.POWER_FULL);
					packageMessage.addMessage(messageBase);
					return JsonMapper.ToJson(packageMessage);
				}
				// Power can end above maxPower; only the already-full case is turned away before
				// the grant.
				player.power = nowPower + pNumber; 
				S2cPlayerSimpleInfo s2cPlayerSimpleInfo = new S2cPlayerSimpleInfo();
				s2cPlayerSimpleInfo.power = player.power;
				MessageBase messageBase2 = new MessageBase(MessageType.PLAYER_SIMPLE_INFO,s2cPlayerSimpleInfo);
				packageMessage.addMessage(messageBase2);

				// The window marker is written only after a successful grant, so an attempt
				// refused with POWER_FULL can be retried in the same window.
				if(isFirst){
					player.dailyData[DailyDataKeyConstant.POWER_REWARD] = 1;
				}else{
					player.dailyData[DailyDataKeyConstant.POWER_REWARD] = 2;						
				}

				// The client gets the new power first, then the updated window marker, then
				// ACTIVIT_SUCCESS.
				MessageBase messageBase3 = new MessageBase(MessageType.ACTIVITY_POWER,new ResultCode((ushort)player.dailyData[DailyDataKeyConstant.POWER_REWARD]));				

				MessageBase messageBase4 = new MessageBase(MessageType.ACTIVIT_SUCCESS,new ResultCode(0));
				packageMessage.addMessage(messageBase3);
				packageMessage.addMessage(messageBase4);
			}
			return JsonMapper.ToJson(packageMessage);
		}

		[ServerHandler("rewardAction/getECSpendReward")]
		public string getECSpendReward(string param) //领取能量苹果礼包返回值
		{
			POPlayerData player = PersistenceDataManager.Player;
			PackageMessage packageMessage = new PackageMessage ();	
			Dictionary<int, StaticActiviyECSpendData> dicActiviyECSpendData = CoreStaticDataManager.instance.m_dicStaticActivityECSpendData;
			int consumeTotal = player.dailyData[DailyDataKeyConstant.EC_SPEND_REWARD];	
			int ecsRewardTime = player.dailyData[DailyDataKeyConstant.EC_REWARD_TIME];	
			JsonData paramList = JsonMapper.ToObject (param);
			int id = (int)paramList["id"];//获取当前活动的id值
			// The lookup throws KeyNotFoundException when the id has no entry in the energy-can
			// tier data.
			StaticActiviyECSpendData staticActiviyECSpendData = dicActiviyECSpendData[id];//根据id获取到对象
			int value = staticActiviyECSpendData.conditionValue;//获取领取奖励可以的条件值
			int curCheekReward = selectRewardConstant(id);//根据id获得领取情况的常量值
		    // The already-claimed test runs before the spend threshold, so a claimed tier always
		    // answers REWARD_ALREADY_GET.
		    if((ecsRewardTime & curCheekReward) == curCheekReward){//是否已经领取奖励了
				MessageBase messageBase = MessageFactory.buildErrorMessage(ErrorMessageConstant.REWARD_ALREADY_GET);	
				packageMessage.addMessage(messageBase);
				return JsonMapper.ToJson(packageMessage);
			}
		    if(consumeTotal < value){//是否可以领取
				MessageBase messageBase = MessageFactory.buildErrorMessage(ErrorMessageConstant.EC_SPEND_NOT_ENOUGH);
				packageMessage.addMessage(messageBase);
				return JsonMapper.ToJson(packageMessage);
			}
			//发奖
			int item1Type = staticActiviyECSpendData.rewardType1;
			int item1Id = staticActiviyECSpendData.rewardId1;
			int item1Number = staticActiviyECSpendData.rewardNum1;
			int item2Type = staticActiviyECSpendData.rewardType2;
			int item2Id = staticActiviyECSpendData.rewardId2;
			int item2Number = staticActiviyECSpendData.rewardNum2;
			// A full power bar blocks the whole grant, including a non-power second reward,
			// whenever either reward slot is of type POWER.
			bool status = checkPower(item1Type,item2Type,player);
			if(status){
				S2cItemBack s2cItemBack = new S2cItemBack();
				Dictionary<PlayerSimpleInfo,int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
				// A reward type of 0 marks an empty slot and is skipped.
				if(item1Type != 0){
					addItem(item1Type, item1Number, item1Id, updateMap, packageMessage, player,s2cItemBack);
				}	
				if(item2Type != 0){
					addItem(item2Type, item2Number, item2Id, updateMap, packageMessage, player,s2cItemBack);
				}	
				if(updateMap != null){
					MessageBase messageBase = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
					packageMessage.addMessage(messageBase);
				}
				// The bag update is sent only when an ITEM reward touched the backpack.
				if(s2cItemBack.itemBack.Count != 0){
					MessageBase messageBase = new MessageBase(MessageType.BAGPACK_UPDATE,s2cItemBack);
					packageMessage.addMessage(messageBase);
				}
			}else{
				MessageBase messageBase = MessageFactory.buildErrorMessage(ErrorMessageConstant.POWER_FULL);
				packageMessage.addMessage(messageBase);
				return JsonMapper.ToJson(packageMessage);
			}
			//更新服务器对应奖励的发放情况
			ecsRewardTime = ecsRewardTime | curCheekReward;
			player.dailyData[DailyDataKeyConstant.EC_REWARD_TIME] = ecsRewardTime;
			//调用protocol 更新活动信息
			MessageBase messageBase2 = new MessageBase(MessageType.ACTIVITY_EC,new ResultCode((ushort)getClientActivityECSpendInfo()));
			packageMessage.addMessage(messageBase2);

			MessageBase succ = new MessageBase(MessageType.ACTIVIT_SUCCESS,new ResultCode(0));
			packageMessage.addMessage(succ);
			return JsonMapper.ToJson(packageMessage);
		}

		/// <summary>
		/// Applies one reward to the player in place and records what changed. Coins, energy cans
		/// and power store their new totals in updateMap under the matching PlayerSimpleInfo key,
		/// while ITEM rewards go into s2cItemBack. A type matching none of these four constants
		/// changes nothing.
		/// </summary>
		private void addItem(int itemType,int itemNumber,int itemId ,Dictionary<PlayerSimpleInfo,int> updateMap,PackageMessage packageMessage,POPlayerData player,S2cItemBack s2cItemBack){
			if (itemType == GeneralConstant.COIN) {
				player.coins = player.coins + itemNumber;
				updateMap[PlayerSimpleInfo.coins] = player.coins;
			} else if (itemType == GeneralConstant.ENERGYCAN) {
				player.energyCan = player.energyCan + itemNumber;
				updateMap[PlayerSimpleInfo.energyCan] = player.energyCan;
			} else if (itemType == GeneralConstant.POWER) {
				// Power is first brought up to its recovered value, so the grant adds to current
				// power rather than to the last stored value.
				int nowPower = ParkourManager.getPlayerManager ().calculateRecoveryPower (player.power, player.maxPower, Convert.ToDateTime (player.recoveryTime));
				player.power = nowPower + itemNumber;
				updateMap[PlayerSimpleInfo.power] = player.power;
			} else if (itemType == GeneralConstant.ITEM) {
				List<ItemBack> backpack = player.items;
				bool isNew = true;
				// Stacks onto the first backpack entry with the same itemId. That same object is
				// reported, so the client receives the new total count, not the amount added.
				foreach (ItemBack back in backpack) {
					if (back.itemId == itemId) {
						back.number += itemNumber;
						isNew = false;
						s2cItemBack.itemBack.Add (back);
						break;
					}
				}
				// With no matching entry, a new stack holding exactly itemNumber is appended to
				// the backpack and reported.
				if (isNew) {
					ItemBack newBack = new ItemBack (itemId, itemNumber);
					backpack.Add (newBack);
					s2cItemBack.itemBack.Add(newBack);
				}
			}
		}

		/// <summary>
		/// Returns false only when recovered power is at or above maxPower and at least one of the
		/// two reward types is POWER; every other combination passes.
		/// </summary>
		private bool checkPower(int item1Type,int item2Type,POPlayerData player){
			bool status = true;
			int nowPower = ParkourManager.getPlayerManager ().calculateRecoveryPower (player.power, player.maxPower, Convert.ToDateTime (player.recoveryTime));
			if(nowPower >= player.maxPower && (item1Type == GeneralConstant.POWER || item2Type == GeneralConstant.POWER)){
				 status = false;
			}
			return status;
		}

		/// <summary>
		/// Maps a tier id to its claim-flag constant: 101 to 105 for energy-can tiers and 201 to
		/// 206 for RMB tiers. Any other id yields -1.
		/// </summary>
		private int selectRewardConstant(int id){ 
			int curCheekReward = -1;
			switch(id){
				case 101:
					curCheekReward = DailyDataKeyConstant.EC_REWARD_101;break;
				case 102:
					curCheekReward = DailyDataKeyConstant.EC_REWARD_102;break;
				case 103:
					curCheekReward = DailyDataKeyConstant.EC_REWARD_103;break;
				case 104:
					curCheekReward = DailyDataKeyConstant.EC_REWARD_104;break;
				case 105:
					curCheekReward = DailyDataKeyConstant.EC_REWARD_105;break;
				case 201:
					curCheekReward = DailyDataKeyConstant.RMB_REWARD_201;break;
				case 202:
					curCheekReward = DailyDataKeyConstant.RMB_REWARD_202;break;
				case 203:
					curCheekReward = DailyDataKeyConstant.RMB_REWARD_203;break;
				case 204:
					curCheekReward = DailyDataKeyConstant.RMB_REWARD_204;break;
				case 205:
					curCheekReward = DailyDataKeyConstant.RMB_REWARD_205;break;
				case 206:
					curCheekReward = DailyDataKeyConstant.RMB_REWARD_206;break;
				default:
				break;																						
			}
			return curCheekReward;
		}

		/// <summary>
		/// Same flow as getECSpendReward, but reading RMB_SPEND_REWARD and RMB_REWARD_TIME,
		/// reporting RMB_SPEND_NOT_ENOUGH and refreshing ACTIVITY_RMB. Changes to one claim path
		/// usually need the same change in the other.
		/// </summary>
		[ServerHandler("rewardAction/getRMBSpendReward")]
		public string getRMBSpendReward(string param) //领取rmb消费礼包返回值
		{
			POPlayerData player = PersistenceDataManager.Player;
			PackageMessage packageMessage = new PackageMessage ();	
			Dictionary<int, StaticActiviyRMBSSpendData> dicActiviyRMBSpendData = CoreStaticDataManager.instance.m_dicStaticActivityRMBSpendData;
			int consumeTotal = player.dailyData[DailyDataKeyConstant.RMB_SPEND_REWARD];	
			int rmbRewardTime = player.dailyData[DailyDataKeyConstant.RMB_REWARD_TIME];	
			JsonData paramList = JsonMapper.ToObject (param);
			int id = (int)paramList["id"];//获取当前活动的id值
			StaticActiviyRMBSSpendData staticActiviyRMBSSpendData = dicActiviyRMBSpendData[id];//根据id获取到对象
			int value = staticActiviyRMBSSpendData.conditionValue;//获取领取奖励可以的条件值
			int curCheekReward = selectRewardConstant(id);//根据id获得领取情况的常量值
			// As with energy-can tiers, a claimed tier is reported before the spend total is even
			// compared.
			if((rmbRewardTime & curCheekReward) == curCheekReward){//是否已经领取奖励了
				MessageBase messageBase = MessageFactory.buildErrorMessage(ErrorMessageConstant.REWARD_ALREADY_GET);	
				packageMessage.addMessage(messageBase);
				return JsonMapper.ToJson(packageMessage);
			}
			if(consumeTotal < value){//是否可以领取
				MessageBase messageBase = MessageFactory.buildErrorMessage(ErrorMessageConstant.RMB_SPEND_NOT_ENOUGH);				
				packageMessage.addMessage(messageBase);
				return JsonMapper.ToJson(packageMessage);
			}
			//发奖
			int item1Type = staticActiviyRMBSSpendData.rewardType1;
			int item1Id = staticActiviyRMBSSpendData.rewardId1;
			int item1Number = staticActiviyRMBSSpendData.rewardNum1;
			int item2Type = staticActiviyRMBSSpendData.rewardType2;
			int item2Id = staticActiviyRMBSSpendData.rewardId2;
			int item2Number = staticActiviyRMBSSpendData.rewardNum2;
			bool status = checkPower(item1Type,item2Type,player);
			if(status){
				S2cItemBack s2cItemBack = new S2cItemBack();
				Dictionary<PlayerSimpleInfo,int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
				if(item1Type != 0){
					addItem(item1Type, item1Number, item1Id, updateMap, packageMessage, player,s2cItemBack);
				}	
				if(item2Type != 0){
					addItem(item2Type, item2Number, item2Id, updateMap, packageMessage, player,s2cItemBack);
				}	
				if(updateMap != null){
					MessageBase messageBase = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
					packageMessage.addMessage(messageBase);
				}
				if(s2cItemBack.itemBack.Count != 0){
					MessageBase messageBase = new MessageBase(MessageType.BAGPACK_UPDATE,s2cItemBack);
					packageMessage.addMessage(messageBase);
				}
			}else{
				MessageBase messageBase = MessageFactory.buildErrorMessage(ErrorMessageConstant.POWER_FULL);
				packageMessage.addMessage(messageBase);
				return JsonMapper.ToJson(packageMessage);
			}
			//更新服务器对应奖励的发放情况
			rmbRewardTime = rmbRewardTime | curCheekReward;
			player.dailyData[DailyDataKeyConstant.RMB_REWARD_TIME] = rmbRewardTime;
			//调用protocol 更新活动信息
			MessageBase messageBase2 = new MessageBase(MessageType.ACTIVITY_RMB,new ResultCode((ushort)getClientActivityRMBSpendInfo()));
			packageMessage.addMessage(messageBase2);
			MessageBase succ = new MessageBase(MessageType.ACTIVIT_SUCCESS,new ResultCode(0));
			packageMessage.addMessage(succ);
			return JsonMapper.ToJson(packageMessage);
		}
		/// <summary>
		/// Tests whether the time of day falls inside the window using hours and minutes only, with
		/// both boundary minutes excluded. Example for a 12:00 to 14:00 window: 12:30 passes
		/// through the start-hour branch and 13:10 through the middle branch. 12:00 and 14:00 fail
		/// because the minute tests are strict.
		/// </summary>
		private bool compareTime(DateTime time,DateTime start,DateTime end){//输入当前时间和体力活动 启动时间
			bool isCanReward = false;
			int timeHour = time.Hour;
			int startHour = start.Hour;
			int endHour = end.Hour;
			int timeMinute = time.Minute;
			int startMinute = start.Minute;
			int endMinute = end.Minute;
			if(timeHour > startHour && timeHour < endHour){
				isCanReward = true;
			}else if(timeHour == startHour){
				// When start and end share the same hour, the minute must also be below endMinute;
				// otherwise any minute after startMinute counts.
				if(timeMinute > startMinute && (endHour > startHour || timeMinute < endMinute)){
					isCanReward = true;
				}
			}else if (timeHour == endHour){
				if(timeMinute < endMinute){
					isCanReward = true;
				}
			}
			return isCanReward;
		}
	}
}
