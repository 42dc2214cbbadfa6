/*
 * Serves daily sign-in requests against the persisted player's SignIn record and the static
 * sign-in table keyed from 1. signIn grants the reward for entry TotalSign+1 once per calendar
 * day, capped at min(table size, day of month), then stamps LastSign and advances TotalSign.
 * signInAdd is a make-up sign-in allowed only after today's regular sign-in. It costs 50 energy
 * cans, respects the VIP make-up allowance, and advances TotalSign and VIPSigned without touching
 * LastSign. Each handler returns a LitJson-serialized PackageMessage; both sign-in handlers end
 * with the status message from returnSignInfoPrivate.
 */
using PersistenceData;


using System.Collections.Generic;

using LitJson;

using System;

using UnityEngine;

namespace ServerSimulation {
	public class SignInAction:ServerHandlerController {

		public SignInAction() {

		}

		[ServerHandler("signin/signIn")]

		public string signIn(string param) {
            
			PackageMessage packageMessage = new PackageMessage();
           
			Dictionary<int, StaticSignInData> dicStaticData = CoreStaticDataManager.instance.m_dicStaticSignInData;
			// The current round is read from the entry keyed 1, so the table must contain that
			// key.
			int roundSigned = dicStaticData[1].round;
			POPlayerData player = PersistenceDataManager.Player;
			SignIn persistenceData = player.SignIn;
			DateTime timeNow = DateTime.Now;
			// LastSign is stored as a string and parsed back here; text that Convert cannot parse
			// throws before any check runs.
			DateTime lastSign = Convert.ToDateTime(persistenceData.LastSign);
			int persistenceRound = persistenceData.Round;
			// When the persisted round differs from the table's, the record is given the new round
			// before the daily checks.
			if (persistenceRound != roundSigned) {
				persistenceData.updateRound(roundSigned);
			}
			
			// Only calendar dates are compared, so one regular sign-in is allowed per day whatever
			// the time.
			if (checkDate(timeNow, lastSign)) {
				ushort messageType = MessageType.ERROR;
				object resultData=new S2cErrorMessage(ErrorMessageConstant.ALREADY_SIGN_IN);
				MessageBase returnMessage = new MessageBase(messageType,resultData);
				packageMessage.addMessage (returnMessage);
				return JsonMapper.ToJson(packageMessage);
			}

			int totalSign = persistenceData.TotalSign; 

			Dictionary<PlayerSimpleInfo,int> playerSimpleInfoMessageDics=new Dictionary<PlayerSimpleInfo, int>();
			Dictionary<int,int> itemInfoMessageDics=new Dictionary<int,int>();

			int maxSignNumber = dicStaticData.Count;
			int timeNowDay = timeNow.Date.Day;
			// The cap grows by one each day of the month up to the table size. E.g. a 30-entry
			// table gives 12 on the 12th and 30 on the 31st; a player whose TotalSign equals the
			// cap gets OVER_ROUND_MAX_SIGN.
			int maxSign =Mathf.Min(maxSignNumber, timeNowDay);
			if (totalSign == maxSign)
			{
				ushort messageType = MessageType.ERROR;
				object resultData = new S2cErrorMessage(ErrorMessageConstant.OVER_ROUND_MAX_SIGN);
				MessageBase returnMessage = new MessageBase(messageType, resultData);
				packageMessage.addMessage(returnMessage);
				return JsonMapper.ToJson(packageMessage);
			}
			// The next entry is TotalSign+1, e.g. 4 signs so far read entry 5; this relies on
			// consecutive keys.
			StaticSignInData staticSignInData = dicStaticData[totalSign+1];
            int type = staticSignInData.type;
            int itemId = staticSignInData.itemId;
            int itemNumber = staticSignInData.count;

			// The multiplier applies once the player's VIP level reaches the entry's level, e.g. a
			// count of 100 with multiplier 2 becomes 200.
			if(player.vipLevel>=staticSignInData.vipLevel)
			{
				itemNumber*=staticSignInData.vipMultipe;
			}


			// Each reward type updates one player field and reports its new value. An unrecognised
			// type grants nothing but still records the sign-in.
			if (type==GeneralConstant.COIN) {
				player.coins=player.coins+itemNumber;
				PlayerSimpleInfo playerSimpleInfo=PlayerSimpleInfo.coins;
				int coinsValue=player.coins;
				playerSimpleInfoMessageDics.Add(playerSimpleInfo,coinsValue);
				MessageBase playerSimpleInfoMessage=ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(playerSimpleInfoMessageDics);
				packageMessage.addMessage(playerSimpleInfoMessage);

			}else if (type==GeneralConstant.ENERGYCAN) {
				player.energyCan=player.energyCan+itemNumber;
				PlayerSimpleInfo playerSimpleInfo=PlayerSimpleInfo.energyCan;
				int energyCanValue=player.energyCan;
				playerSimpleInfoMessageDics.Add(playerSimpleInfo,energyCanValue);
				MessageBase playerSimpleInfoMessage=ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(playerSimpleInfoMessageDics);
				packageMessage.addMessage(playerSimpleInfoMessage);

			}else if (type==GeneralConstant.POWER) {
				// Power is added only below maxPower, and the sum is not clamped, e.g. 95 of 100
				// plus 10 gives 105. The recovery countdown is recomputed from the new power and
				// sent with it.
				if (player.power < player.maxPower)
				{
					player.power=player.power+itemNumber;
					PlayerSimpleInfo playerSimpleInfo=PlayerSimpleInfo.power;
					int powerValue=player.power;
					playerSimpleInfoMessageDics.Add(playerSimpleInfo,powerValue);
					int countDown=-1;
					ParkourManager.getPlayerManager().calculateRecoveryPower(player.power, player.maxPower, DateTime.Parse (player.recoveryTime), out countDown);
					MessageBase playerSimpleInfoMessage=ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(playerSimpleInfoMessageDics,countDown);
					packageMessage.addMessage(playerSimpleInfoMessage);
				}
				else
				{
					// Returning here skips updatePlayerSignIn, so the day stays unsigned.
					ushort messageType = MessageType.ERROR;
					object resultData = new S2cErrorMessage(ErrorMessageConstant.POWER_FULL);
					MessageBase returnMessage = new MessageBase(messageType, resultData);
					packageMessage.addMessage(returnMessage);
					return JsonMapper.ToJson(packageMessage);
				}
			}else if (type==GeneralConstant.ITEM) {
				// updateItem returns the item's resulting count, which is sent as a bag update.
				int itemValue=ParkourManager.getPlayerManager().updateItem(player.items,itemId,itemNumber);
				itemInfoMessageDics.Add(itemId,itemValue);
				MessageBase itemInfoMessage=ParkourManager.getPlayerManager().buildBagpackUpdateMessage(itemInfoMessageDics);
				packageMessage.addMessage(itemInfoMessage);
			}

			// Stamped only after the reward is applied, so every early error return leaves the
			// sign-in record unchanged.
			updatePlayerSignIn(persistenceData, timeNow);
			ushort messageTypeSuccess = MessageType.SIGNIN_SUCCESS;
            object resultDataSuccess = new ResultCode(SignInConstant.SIGN_IN_SUCCESS);
            MessageBase returnMessageSuccess = new MessageBase(messageTypeSuccess, resultDataSuccess);
            packageMessage.addMessage(returnMessageSuccess);
			MessageBase signInResultMessageSuccess =returnSignInfoPrivate(persistenceData,maxSign);
			packageMessage.addMessage(signInResultMessageSuccess);
			return JsonMapper.ToJson(packageMessage);
		}
		
		[ServerHandler("signin/signInAdd")]
		public string signInAdd(string param)
		{
			ushort messageType;
			object resultData;
			MessageBase returnMessage;
			POPlayerData player = PersistenceDataManager.Player;
			SignIn persistenceData = player.SignIn;

			Dictionary<int, StaticSignInData> dicStaticData = CoreStaticDataManager.instance.m_dicStaticSignInData;
			int maxSignNumber = dicStaticData.Count;
			DateTime timeNow = DateTime.Now;
			DateTime lastSign = Convert.ToDateTime(persistenceData.LastSign);
			int timeNowDay = timeNow.Date.Day;
			int maxSign =Mathf.Min(maxSignNumber, timeNowDay);

			PackageMessage packageMessage = new PackageMessage();
			Dictionary<int,int> itemInfoMessageDics=new Dictionary<int,int>();
			// A make-up needs today's regular sign-in to be done; otherwise the reply is
			// NO_SIGN_YET.
			if(checkDate(timeNow, lastSign)) {
				int totalSign = persistenceData.TotalSign;
				int vip = player.vipLevel;
				int vipSigned = persistenceData.VIPSigned;
				Dictionary<int, StaticVipData> dicStaticVipData = CoreStaticDataManager.instance.m_dicStaticVIPData;
				// The VIP table must hold the player's level. Its add number is how many make-ups
				// that level allows, compared against VIPSigned.
				StaticVipData staticVipData = dicStaticVipData[vip];
				int vipAddNumber = staticVipData.getAddNumber();
				// The month cap is checked before the VIP allowance, so a full month reports
				// SIGN_IN_FULL even when allowance remains.
				if (maxSign == totalSign) {
					messageType = MessageType.ERROR;
					resultData = new S2cErrorMessage(ErrorMessageConstant.SIGN_IN_FULL);
					returnMessage = new MessageBase(messageType, resultData);
					packageMessage.addMessage(returnMessage);
					return JsonMapper.ToJson(packageMessage);
				}
				if(vipAddNumber == vipSigned) {
					messageType = MessageType.ERROR;
					resultData = new S2cErrorMessage(ErrorMessageConstant.SIGN_ADD_IS_FULL);
					returnMessage = new MessageBase(messageType, resultData);
					packageMessage.addMessage(returnMessage);
					return JsonMapper.ToJson(packageMessage);
				}
				int currentSign = persistenceData.TotalSign;	
				// A make-up grants the same next entry a regular sign-in would.
				StaticSignInData staticSignInData = dicStaticData[currentSign + 1];
				int itemId = staticSignInData.itemId;
				int type = staticSignInData.type;

				int energyCanCost = 50;
				// E.g. a player with 49 cans fails with CAN_NOT_ENOUGH and nothing changes.
				if (player.energyCan < energyCanCost) {
					messageType = MessageType.ERROR;
					resultData = new S2cErrorMessage(ErrorMessageConstant.CAN_NOT_ENOUGH);
					returnMessage = new MessageBase(messageType, resultData);
					packageMessage.addMessage(returnMessage);
					return JsonMapper.ToJson(packageMessage);
				}
				Dictionary<PlayerSimpleInfo,int> playerSimpleInfoMessageDics=new Dictionary<PlayerSimpleInfo, int>();
				int itemNumber = staticSignInData.count;
				if(player.vipLevel>=staticSignInData.vipLevel)
				{
					itemNumber*=staticSignInData.vipMultipe;
				}
				if (type!=GeneralConstant.POWER || player.power < player.maxPower) {//体力已满的补签会被拒绝，不扣能量罐
					player.energyCan = player.energyCan - energyCanCost;
				}
				// The cost is taken before the reward is added, e.g. 120 cans with a 30-can reward
				// end at 100. Each reward branch advances both counters itself.
				if (type==GeneralConstant.ENERGYCAN) {
					persistenceData.TotalSign = persistenceData.TotalSign + 1;
					persistenceData.VIPSigned = persistenceData.VIPSigned + 1;
					player.energyCan=player.energyCan+itemNumber;
					PlayerSimpleInfo playerSimpleInfo=PlayerSimpleInfo.energyCan;
					int energyValue=player.energyCan;
					playerSimpleInfoMessageDics.Add(playerSimpleInfo,energyValue);
					MessageBase playerSimpleInfoMessage=ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(playerSimpleInfoMessageDics);
					packageMessage.addMessage(playerSimpleInfoMessage);

				}else if (type==GeneralConstant.COIN) {
					persistenceData.TotalSign = persistenceData.TotalSign + 1;
					persistenceData.VIPSigned = persistenceData.VIPSigned + 1;
					player.coins=player.coins+itemNumber;
					PlayerSimpleInfo playerSimpleInfo=PlayerSimpleInfo.coins;
					int coinValue=player.coins;
					playerSimpleInfoMessageDics.Add(playerSimpleInfo,coinValue);
					// Energy cans changed through the cost, so their new value is sent alongside
					// the reward field.
					playerSimpleInfo=PlayerSimpleInfo.energyCan;
					int energyValue=player.energyCan;
					playerSimpleInfoMessageDics.Add(playerSimpleInfo,energyValue);
					MessageBase playerSimpleInfoMessage=ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(playerSimpleInfoMessageDics);
					packageMessage.addMessage(playerSimpleInfoMessage);

				}else if (type==GeneralConstant.POWER) {
					if (player.power < player.maxPower)
					{
						persistenceData.TotalSign = persistenceData.TotalSign + 1;
						persistenceData.VIPSigned = persistenceData.VIPSigned + 1;
						player.power=player.power+itemNumber;
						PlayerSimpleInfo playerSimpleInfo=PlayerSimpleInfo.power;
						int powerValue=player.power;
						playerSimpleInfoMessageDics.Add(playerSimpleInfo,powerValue);
						playerSimpleInfo=PlayerSimpleInfo.energyCan;
						int energyValue=player.energyCan;
						playerSimpleInfoMessageDics.Add(playerSimpleInfo,energyValue);
						int countDown=-1;
						ParkourManager.getPlayerManager().calculateRecoveryPower(player.power, player.maxPower, DateTime.Parse (player.recoveryTime), out countDown);
						MessageBase playerSimpleInfoMessage=ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(playerSimpleInfoMessageDics,countDown);
						packageMessage.addMessage(playerSimpleInfoMessage);
					}
					else
					{
						messageType = MessageType.ERROR;
						resultData = new S2cErrorMessage(ErrorMessageConstant.POWER_FULL);
						returnMessage = new MessageBase(messageType, resultData);
						packageMessage.addMessage(returnMessage);
						return JsonMapper.ToJson(packageMessage);
					}
				}else if (type==GeneralConstant.ITEM) {
					persistenceData.TotalSign = persistenceData.TotalSign + 1;
					persistenceData.VIPSigned = persistenceData.VIPSigned + 1;
					// Item make-ups send two messages: the energy-can value after the cost, then
					// the bag update.
					PlayerSimpleInfo playerSimpleInfo=PlayerSimpleInfo.energyCan;
					int energyValue=player.energyCan;
					playerSimpleInfoMessageDics.Add(playerSimpleInfo,energyValue);
					MessageBase playerSimpleInfoMessage=ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(playerSimpleInfoMessageDics);
					packageMessage.addMessage(playerSimpleInfoMessage);

					int itemValue=ParkourManager.getPlayerManager().updateItem(player.items,itemId,itemNumber);
					itemInfoMessageDics.Add(itemId,itemValue);
					MessageBase itemInfoMessage=ParkourManager.getPlayerManager().buildBagpackUpdateMessage(itemInfoMessageDics);
					packageMessage.addMessage(itemInfoMessage);
				}
				
				messageType = MessageType.SIGNIN_SUCCESS;
				resultData = new ResultCode(SignInConstant.SIGN_IN_SUCCESS);
				returnMessage = new MessageBase(messageType, resultData);
				packageMessage.addMessage(returnMessage);
				// LastSign stays at today, so further regular signIn calls today are still
				// rejected.
				MessageBase signInResultMessage =returnSignInfoPrivate(persistenceData,maxSign);
				packageMessage.addMessage(signInResultMessage);
			}
			else {
				messageType = MessageType.ERROR;
				resultData = new S2cErrorMessage(ErrorMessageConstant.NO_SIGN_YET);
				returnMessage = new MessageBase(messageType, resultData);
				packageMessage.addMessage(returnMessage);
			}

			return JsonMapper.ToJson(packageMessage);
		}

		[ServerHandler("signin/returnSignInfo")]
		public string returnSignInfo(string param)
		{	
			POPlayerData player = PersistenceDataManager.Player;
			SignIn persistenceData = player.SignIn;
			int totalSign = persistenceData.TotalSign;
			int hasSign ;
			DateTime lastSign = Convert.ToDateTime(persistenceData.LastSign);
			DateTime timeNow = DateTime.Now;	
			// hasSign is 1 when LastSign falls on today's date, else 0.
			if (lastSign.Date == timeNow.Date) {
				hasSign = 1;
			}else{
				hasSign = 0;
			}
			int vipSigned = persistenceData.VIPSigned;
			int timeNowDay = timeNow.Date.Day;
			// The cap uses the same min(table size, day of month) rule as the sign-in handlers.
			int maxSign =Mathf.Min(CoreStaticDataManager.instance.m_dicStaticSignInData.Count, timeNowDay);
			MessageBase returnMessage = ParkourManager.getPlayerManager().buildSignInResultMessage (totalSign, hasSign, maxSign, vipSigned, persistenceData.VIPSignAdd);

			PackageMessage packageMessage = new PackageMessage();
			packageMessage.addMessage(returnMessage);
			return JsonMapper.ToJson(packageMessage);
		}

		/// <summary>
		/// Builds the same status message as returnSignInfo, but takes the cap from the caller and
		/// returns the message unwrapped so it can be appended to a sign-in reply.
		/// </summary>
		private MessageBase returnSignInfoPrivate(SignIn signin, int maxSign)
		{	
			int totalSign = signin.TotalSign;
			int hasSign ;
			DateTime lastSign = Convert.ToDateTime(signin.LastSign);
			DateTime timeNow = DateTime.Now;	
			if (lastSign.Date == timeNow.Date) {
				hasSign = 1;
			}else{
				hasSign = 0;
			}
			int vipSigned = signin.VIPSigned;
			return ParkourManager.getPlayerManager().buildSignInResultMessage (totalSign, hasSign, maxSign, vipSigned, signin.VIPSignAdd);
		}

		private bool checkDate(DateTime timeNow, DateTime time)
		{
			bool returnValue = false;
			// Times are cut to their dates, e.g. 23:59 and 00:01 the next day count as different
			// days.
			if (timeNow.Date == time.Date) {
				returnValue = true;
			}

			return returnValue;
		}

		private void updatePlayerSignIn(SignIn signin, DateTime timeNow) {
			// LastSign is written with ToString and read back with Convert.ToDateTime, both using
			// the current culture.
			signin.LastSign = timeNow.ToString ();
			signin.TotalSign = signin.TotalSign + 1;
		}
	}
}
