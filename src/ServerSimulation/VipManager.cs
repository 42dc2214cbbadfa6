/*
 * Builds, once, the VIP table that VipAction sends to clients, and holds the shared numeric tables
 * and payload classes the simulated server speaks in. The constant classes give message types,
 * result and error codes, storage keys and bit flags. The same numbers appear in several classes,
 * so a value only has meaning together with the class it came from. The payload classes are plain
 * public-field objects placed into a MessageBase, whose msgType and jsonData LitJson turns into
 * JSON.
 */
using System.Collections.Generic;
using LitJson;
using ServerSimulation;

namespace ServerSimulation
{
    public class VipManager
    {
        /// <summary>
        /// Stays null until the first getInfos call and is never reset afterwards, so rows added to
        /// the static table after that call are not seen. getInfos returns this same list object,
        /// so a caller that changes it changes what every later caller receives.
        /// </summary>
        private List<Vipinfo> cachedVip;

        public List<Vipinfo> getInfos()
        {
            if (null == cachedVip)
            {
                cachedVip = new List<Vipinfo>();
                // The list follows the dictionary's enumeration order, not a sort by level; a
                // consumer that needs level order has to sort it.
                foreach (KeyValuePair<int,StaticVipData> iter in CoreStaticDataManager.instance.m_dicStaticVIPData)
                {                    
                    StaticVipData vipData = iter.Value;
                    
                    Vipinfo vipinfo = new Vipinfo();
                    vipinfo.energyBottle = vipData.getEnergyBottle();
                    vipinfo.experience = vipData.getExperience();
                    vipinfo.gold = vipData.getGold();
                    vipinfo.goldPercent = vipData.getGoldPercent();
                    vipinfo.level = vipData.getLevel();
                    vipinfo.materialId1 = vipData.getMaterialId1();
                    vipinfo.materialId2 = vipData.getMaterialId2();
                    vipinfo.materialId3 = vipData.getMaterialId3();
                    vipinfo.materialNum1 = vipData.getMaterialNum1();
                    vipinfo.materialNum2 = vipData.getMaterialNum2();
                    vipinfo.materialNum3 = vipData.getMaterialNum3();
                    // pointsPercent is filled from getExpPercent; the names differ, so check both
                    // sides when renaming either one.
                    vipinfo.pointsPercent = vipData.getExpPercent();
                    vipinfo.powerLimitAdd = vipData.getPowerLimitAdd();
                    vipinfo.reliveCost = vipData.getReliveCost();
                    vipinfo.roleId = vipData.getRoleId();
                    cachedVip.Add(vipinfo);
                }
            }

            return cachedVip;
        }
    }

/// <summary>
/// Backpack action results use 6000 to 6004. 6002 is not in this class; it sits in
/// ErrorMessageConstant as BACKPACK_ITEM_NOENOUGH.
/// </summary>
public class BackPackConstant{
	
	public static ushort BACKPACK_ACTION_SUCCESS = 6000;
	public static ushort BACKPACK_EXCEPTION_FAIL = 6001;
	public static ushort BACKPACK_SELL_ITEM_NOT_ENOUGH = 6003;
	public static ushort BACKPACK_SELL_EXCEPTION = 6004;

}

/// <summary>
/// Two kinds of value share this class. POWER_ACTIVITY_SAVE through VIP_FIRST_WIN are keys numbered
/// 1 to 15, while the EC_REWARD and RMB_REWARD values are single bits. The bit values repeat key
/// numbers (EC_REWARD_101 and POWER_ACTIVITY_SAVE are both 1), so never use one kind where the
/// other is expected.
/// </summary>
public class DailyDataKeyConstant {

	public static int POWER_ACTIVITY_SAVE = 1;
	public static int ENERGY_CANNED_ACTIVITY_COST = 2;
	public static int ENERGY_CANNED_ACTIVITY_REWARD_GET = 3;
	public static int ITEM_DALIY_1 = 4;
	public static int ITEM_DALIY_2 = 5;
	public static int ITEM_DALIY_3 = 6;
	public static int MONTH_CARD_GET = 7;
	public static int REBORN = 8;
	public static int POWER_REWARD = 9;
	public static int EC_SPEND_REWARD = 10;
	public static int RMB_SPEND_REWARD = 11;
	public static int EC_REWARD_TIME = 12;
	public static int RMB_REWARD_TIME = 13;
    public static int MALL_50001 = 14;
    public static int VIP_FIRST_WIN = 15;

    /// <summary>
    /// Each value is a distinct power of two, so several claimed tiers fit in one integer. Claiming
    /// 101 and 103 gives 1 | 4 = 5, and testing 103 is (5 &amp; 4) == 4.
    /// </summary>
    public static int EC_REWARD_101 = 1;
    public static int EC_REWARD_102 = 2;
    public static int EC_REWARD_103 = 4;
    public static int EC_REWARD_104 = 8;
    public static int EC_REWARD_105 = 16;


    /// <summary>
    /// Six bits from 1 to 32, so this set uses the low six bits of a mask; the EC set above uses
    /// five.
    /// </summary>
    public static int RMB_REWARD_201 = 1;
    public static int RMB_REWARD_202 = 2;
    public static int RMB_REWARD_203 = 4;
    public static int RMB_REWARD_204 = 8;
    public static int RMB_REWARD_205 = 16;
    public static int RMB_REWARD_206 = 32;

}

/// <summary>
/// This class also mixes bit flags with storage keys: ITEM_10001 to ITEM_10006 are the bits 1 to
/// 32. VipAction reads and writes the persisted integer under VIP_REWARD_GET (2) and treats it as a
/// per-level bit mask. ITEM_10002 is also 2, but it is a flag value, not a key.
/// </summary>
public class PersistenceDataKeyConstant {

	public static int ITEM_10001 = 1;
	public static int ITEM_10002 = 2;
	public static int ITEM_10003 = 4;
	public static int ITEM_10004 = 8;
	public static int ITEM_10005 = 16;
	public static int ITEM_10006 = 32;

	public static int ITEM_FIRST_CHARGE = 1;
	public static int VIP_REWARD_GET = 2;
    public static int MALL_50003 = 3;
    public static int MALL_50004 = 4;

    public static int LAST_PLAY_LEVEL = 30;
}

/// <summary>
/// These codes travel in an S2cErrorMessage inside a MessageType.ERROR message, as VipAction does
/// with VIP_REWARD_ALREADY_GET (7080) and VIP_LEVEL_NOT_ENOUGH (7081). The same numbers appear in
/// other classes: 7006 and 7007 are NULL_PARAMETER and INTERNAL_ERROR here, but STAR_SUCCESS and
/// STAR_EXCEPTION in PlayerRoleConstant. Search by value across all classes before adding a code.
/// </summary>
public class ErrorMessageConstant {
	public static ushort GAME_COIN_NOT_ENOUGH = 1;
	public static ushort SHOP_COIN_NOT_ENOUGH = 2;
	public static ushort MATERIAL_NOT_ENOUGH = 3;
	public static ushort POWER_NOT_ENOUGH = 4;
	public static ushort GAME_CAN_NOT_ENOUGH = 5;

	//背包处理部分
	public static ushort BACKPACK_ITEM_NOENOUGH = 6002;
	//后台系统定义的常亮
	public static ushort NULL_PARAMETER = 7006;//为空的参数
	public static ushort INTERNAL_ERROR = 7007;//系统内部异常
	public static ushort POWER_FULL=7008;//精力满
	public static ushort EMAIL_NO_EMAIL = 7009;//没有邮件信息
	public static ushort EXCEPTION=7010;//非法请求
	public static ushort PASSWORD_WRONG = 7011;//密码不正确
	public static ushort NICKNAME_ALREADY_UPDATE = 7012;//已经更新过昵称
	//签到
	public static ushort OVER_ROUND_MAX_SIGN=7050;//超过总签到上限
	public static ushort ALREADY_SIGN_IN=7051;//已经签到
	public static ushort SIGN_IN_FULL = 7052;//每日签到总数达到上限
	public static ushort SIGN_ADD_IS_FULL = 7053;//vip双倍签到已经签到
	public static ushort CAN_NOT_ENOUGH = 7054;
	public static ushort NO_SIGN_YET = 7055;//没有签到
	//战差
	public static ushort STAR_NOT_ENOUGH = 7056;
	public static ushort COIN_NOT_ENOUGH = 7057;
	/// <summary>
	/// Values in this class are not listed in numeric order: 7062 comes before 7058 here.
	/// </summary>
	public static ushort ITEM_NOT_ENOUGH = 7062;
	public static ushort LEVEL_NOT_ENOUGH = 7058;
	//商城
	public static ushort NO_MALL_INFO_ID = 7059;
	//vip
	public static ushort NO_VIP_REWARD_TO_GET = 7060;
	//购买
	public static ushort OVER_DALIY_LIMIT = 7061;
	//vip
	public static ushort VIP_REWARD_ALREADY_GET = 7080;
	public static ushort VIP_LEVEL_NOT_ENOUGH = 7081;

	public static ushort DEF_BUFF_NOT_ENOUGH = 7802;
	public static ushort NO_MONTH_CARD_REWARD = 7803;
	public static ushort NO_POWER_REWARD = 7804;
	public static ushort REWARD_ALREADY_GET = 7805;
	public static ushort EC_SPEND_NOT_ENOUGH = 7806;
	public static ushort RMB_SPEND_NOT_ENOUGH = 7807;
	public static ushort PACKAGE_OVER_LIMIT = 7808;
    public static ushort MUTI_CALCU = 7809;
    public static ushort SCENE_LOCK = 7810;
    public static ushort SCENE_FAIL = 7811;
    public static ushort STAR_REWAD_GET_FAIL = 7812;
    public static ushort ROOKIE_FINISH = 7813;
	//活动
	public static ushort ACTIVITY_NOT_ACTIVE= 100;
	public static ushort ACTIVITY_REWARD_GETTED = 101;
	public static ushort ACTIVITY_NOT_COMPLETED = 102;

}

/// <summary>
/// The first numeric group names reward kinds. VipAction passes COIN, ENERGYCAN and ITEM as the
/// first argument of UpdateItemData.ItemData, with 0 as the id for coins and energy cans and the
/// material id for items. RANDOM_ITEM_TYPE equals ITEM (4). KILL_BOSS through COMBO_TIME reuse the
/// numbers 1 to 7 as a separate set.
/// </summary>
public class GeneralConstant {

    public static string SIGNIN_ROUND="SignInRound";
    public static string SINGIN_MAX="MaxSign";

	public static int COIN = 1;
    public static int ENERGYCAN = 2;
    public static int POWER = 3;
    public static int ITEM = 4;
    public static int RMB = 5;
    public static int BUFF = 6;
    public static int SCORE = 9;
    public static int HERO = 10;
    public static int RANDOM_ITEM_TYPE = 4;
    public static int RANDOM_ITEM_ID = 20005;

    public static int KILL_BOSS = 1;
    public static int REBORN_TIME = 2;
    public static int KILL_ENERMY_TYPE = 3;
    public static int GET_ITEM = 4;
    public static int GET_HIT = 5;
    public static int SCENE_SCORE = 6;
    public static int COMBO_TIME = 7;

    public static int KILL_BOSS_TIME = 30;
}

/// <summary>
/// Here ITEM_10002 to ITEM_10005 are the ids themselves. The same names in
/// PersistenceDataKeyConstant hold the bit flags 2 to 16, so only the class prefix tells them
/// apart.
/// </summary>
public class IAPConstant {
	public static int ITEM_10003 = 10003;
	public static int ITEM_10004 = 10004;
	public static int ITEM_10002 = 10002;
	public static int ITEM_10005 = 10005;
	
	public static int MONTH_CARD_ID = 10001;
	
	public static int DALIY_FIRST_REBORN = 60001;
	
	public static int DALIY_VALUE_PACKAGE = 50001;
	public static int FIFTEEN_VALUE_PACKAGE = 50002;


	public static int HERO_VALUE_PACKAGE = 50003;
	public static int CAT_WOMEN = 50004;


}
/// <summary>
/// Both arrays hold three entries that line up by index: 20001 goes with ITEM_DALIY_1 (4), 30001
/// with ITEM_DALIY_2 (5) and 30002 with ITEM_DALIY_3 (6). A new item must be added to both arrays
/// at the same position.
/// </summary>
public class ItemDaliyLimitConstant {

	public static int[] ITEMS_ID = {20001,30001,30002};
	public static int[] SAVE_VALUE = { DailyDataKeyConstant.ITEM_DALIY_1, DailyDataKeyConstant.ITEM_DALIY_2,DailyDataKeyConstant.ITEM_DALIY_3};

}
/// <summary>
/// These values go into MessageBase.msgType, and no number repeats within this class. VipAction
/// sends VIP_INFO (1602) for the table, VIP_GET (1603) and VIP_REWARD_GET (1707) after a claim, and
/// ERROR (99) with an S2cErrorMessage when it refuses. CAN_NOT_ENOUGH here is 1812, unlike the same
/// name in ErrorMessageConstant (7054) and PlayerBuyConstant (5500).
/// </summary>
public class MessageType {
	public static ushort ERROR = 99;
	public static ushort INFO = 100;
	public static ushort LOGIN_FAIL = 1000;
	public static ushort LOGIN_SUCCESS = 1001;
	public static ushort BACKPACK_SUCCESS = 1002;
	public static ushort BACKPACK_FAIL = 1003;
	public static ushort LEVEL_SUCCESS = 1004;
	public static ushort LEVEL_FAIL = 1005;
	public static ushort STAR_SUCCESS = 1006;
	public static ushort START_FAIL = 1007;
	public static ushort NICKNAME_SUCCESS = 1008;
	public static ushort NICKNAME_FAIL = 1009;
	public static ushort BUY_SUCCESS = 1010;
	public static ushort BUY_FAIL = 1011;
	public static ushort SELL_SUCCESS = 1012;
	public static ushort SELL_FAIL = 1013;
	public static ushort SIGNIN_SUCCESS = 1014;
	public static ushort SIGNIN_FAIL = 1015;
	public static ushort SIGNINADD_SUCCESS = 1016;
	public static ushort SIGNINADD_FAIL = 1017;
	public static ushort SIGNINADD_INFO_SUCCESS = 1018;
	public static ushort SIGNINADD_INFO_FAIL = 1019;
	public static ushort EMAIL_SUCCESS = 1020;
	public static ushort EMAIL_FAIL = 1021;
	public static ushort CHARGE_SUCCESS = 1022;
	public static ushort SHOP_COINS_COST_ACTIVITY_PROGRESS = 1300;
	public static ushort LEVEL_START = 1400;
	public static ushort BAGPACK_UPDATE = 1497;
	public static ushort PLAYER_SIMPLE_INFO = 1498;
	public static ushort ROLE_UPDATE = 1499;
	public static ushort MALL_INFO = 1500;
	public static ushort SIGN_IN_INFO = 1501;
	public static ushort ROLE_TYPE_UPDATE = 1502;
	public static ushort ROLE_STORE_INFO = 1600;
	public static ushort ROLE_STORE_RESULT = 1601;
	public static ushort VIP_INFO = 1602;
	public static ushort VIP_GET = 1603;
	public static ushort TASK_INFO = 1604;
	public static ushort TASK_RESULT = 1605;
	public static ushort PLAYER_INFO = 1606;
	public static ushort ITEM_BACK = 1607;
	public static ushort ROLE_BACK = 1608;
	public static ushort BUFF_LIST = 1609;
	public static ushort GAME_SCORE = 1610;
	public static ushort RANK_LIST = 1700;
	public static ushort PALYER_RANK = 1701;
	public static ushort FIRST_CHARGE = 1702;
	public static ushort UPDATE_FIST_CHARGE = 1703;
	public static ushort EMAIL_INFO = 1704;
	public static ushort EMAIL_UPDATE = 1705;
	public static ushort PLAYER_ID = 1706;
	public static ushort VIP_REWARD_GET = 1707;
	public static ushort START_SUCCESS = 1708;
	public static ushort RANDOM_BUFF = 1709;
	public static ushort BUFF_UPDATE = 1710;
	public static ushort MONTH_CARD_EXTRA = 1711;
	public static ushort MONTH_CARD_DALIY = 1712;
	public static ushort BUFF_BUY_SUCCESS = 1713;
	public static ushort BUFF_RANDOM_SUCCESS = 1714;
	public static ushort REBORN_TIME = 1715;
	public static ushort REBORN_RESULT = 1716;
	public static ushort ACTIVITY_POWER = 1718;
	public static ushort ACTIVITY_EC = 1719;
	public static ushort ACTIVITY_RMB = 1720;
    public static ushort ACTION_EXCEPTION = 1800;
    public static ushort ACTIVITY_POWER_SUCCESS = 1801;
    public static ushort MALL_BUY_INFO = 1802;
    public static ushort MALL_BUY_INFO_UPDATE = 1803;
    public static ushort PACKAGE_BUY_SUCCESS = 1804;
    public static ushort CARD = 1805;
    public static ushort THREE_STAR_EXTRA = 1806;
    public static ushort STAR_UPDATE = 1807;
    public static ushort START_SCENE_SUCCESS = 1808;
    public static ushort ROOKIE_PACKAGE = 1809;
    public static ushort GET_ALL_CARDS_SUCCESS = 1810;
    public static ushort STAR_TOTAL_GET = 1811;
    public static ushort CAN_NOT_ENOUGH = 1812;
    public static ushort ACTIVIT_SUCCESS = 1813;
    
	}


/// <summary>
/// Purchase result codes run from 5500 to 5507, with no entry for 5502.
/// </summary>
public class  PlayerBuyConstant{
	public static ushort CAN_NOT_ENOUGH = 5500;
	public static ushort EXCEPTION = 5501;
	public static ushort COIN_NOT_ENOUGH = 5503;
	public static ushort POWER_IS_FULL = 5504;
	public static ushort NO_ITEMID = 5505;
    public static ushort RECHARGE_SUCCESS = 5506;
	public static ushort ACTIVITY_REWARD_GET_SUCCESS = 5507;
}
	/// <summary>
	/// Role upgrade codes run from 7000 to 7010. 7006 to 7010 share their values with
	/// ErrorMessageConstant's NULL_PARAMETER through EXCEPTION.
	/// </summary>
	public class PlayerRoleConstant {

		public static ushort LEVEL_STAR_NOT_ENOUGH = 7000;
		public static ushort LEVEL_SUCCESS = 7001;
		public static ushort LEVEL_COINS_NOT_ENOUGH = 7002;
		public static ushort LEVEL_EXCEPTION = 7003;
		public static ushort LEVEL_ENERGYCAN_NOT_ENOUGH = 7004;
		public static ushort STAR_LEVEL_NOT_ENOUGH = 7005;
		public static ushort STAR_SUCCESS = 7006;
		public static ushort STAR_EXCEPTION = 7007;
		public static ushort STAR_CAN_NOT_ENOUGHT = 7008;
		public static ushort STAR_ITEM_NOT_ENOUGHT = 7009;
		public static ushort START_COIN_NOT_ENOUGH = 7010;
	}
	/// <summary>
	/// Sign-in result codes run from 5600 to 5612 without gaps.
	/// </summary>
	public class SignInConstant
	{
		
		public static ushort AlREADY_SIGN_IN = 5600;
		public static ushort SIGN_IN_SUCCESS = 5601;
		public static ushort SIGN_IN_EXCEPTION = 5602;
		public static ushort SIGN_IN_ITEM_NUMBER_MAX = 5603;
		public static ushort SIGN_IN_POWER_FULL = 5604;
		public static ushort SING_IN_ADD_NOT_SIGN_IN_TODAY = 5605;
		public static ushort NO_SIGN_IN_ADD = 5606;
		public static ushort VIP_SIGNED_FULL = 5607;
		public static ushort SIGNADD_INFO = 5608;
		public static ushort SIGNADD_NOT_ENOUGH_CAN = 5609;
		public static ushort SIGNADD_SUCCESS = 5610;
		public static ushort SIGNADD_EXCEPTION = 5611;
		public static ushort SIGN_IN_ADD_POWER_FULL = 5612;

	}

    /// <summary>
    /// A static class, so it cannot be instantiated. The condition-type numbers are sparse, from 9
    /// to 26, and the behaviour codes run from 1 to 5.
    /// </summary>
    public static class TaskConstant
    {
	//任务条件类型
	public static int CONDITION_TYPE_GET_HERO = 9;
	public static int CONDITION_TYPE_COMPLETE_LEVEL = 17;
	public static int CONDITION_TYPE_HERO_LEVEL = 21;
	public static int CONDITION_TYPE_GET_SHOP_COINS = 22;
	public static int CONDITION_TYPE_RANKING_LIST = 23;
	public static int CONDITION_TYPE_VIP_LEVEL = 24;
	public static int CONDITION_TYPE_INFINITY_SCORE = 25;
	public static int CONDITION_TYPE_GET_GAME_COINS = 26;

	//任务行为
	public static int CONDITION_BEHAVIOUR_GREATER_THAN = 1;
	public static int CONDITION_BEHAVIOUR_EQUAL_GREATER_THAN = 2;
	public static int CONDITION_BEHAVIOUR_EQUAL = 3;
	public static int CONDITION_BEHAVIOUR_LESS_THAN = 4;
	public static int CONDITION_BEHAVIOUR_EQUAL_LESS_THAN = 5;
    }

/// <summary>
/// The properties read and write the same public fields, so a value set through either form is seen
/// through the other.
/// </summary>
public class EnermyReward {
	public  int enermyId;
    public int number;

    public EnermyReward() { }

    public int EnermyId
    {
        get { return enermyId; }
        set { enermyId = value; }
    }
    public int Number
    {
        get { return number; }
        set { number = value; }
    }
}
/// <summary>
/// There are eleven public fields, but only five have properties: HitEnermy, LiveTime, EnermyList,
/// ItemList and DefUse. levelID and the five counters from killBossCount on can be reached only as
/// fields, and both lists stay null until assigned.
/// </summary>
public class GameReturn{

	//关卡ID
    public int levelID;
	//杀敌数量
	public int hitEnermy;
	//存活时间
	public int liveTime;
	//掉落敌人类型
	public List<EnermyReward> enermyList;
	//物品
	public List<ItemReward> itemList;
	//防御道具使用
	public int defUse;

	//击杀BOSS数量
    public int killBossCount;
	//复活次数
    public int reliveCount;
	//受击次数
    public int getHitCount;
	//背战时间
    public int bossFightTime;
	//最大连击次数
    public int maxComboCount;

    public GameReturn()
    {
    }
    public int HitEnermy
    {
        get { return hitEnermy; }
        set { hitEnermy = value; }
    }
    public int LiveTime
    {
        get { return liveTime; }
        set { liveTime = value; }
    }
    public List<EnermyReward> EnermyList
    {
        get { return enermyList; }
        set { enermyList = value; }
    }
    public List<ItemReward> ItemList
    {
        get { return itemList; }
        set { itemList = value; }
    }
    public int DefUse
    {
        get { return defUse; }
        set { defUse = value; }
    }
}
    public class GameReturnScene
    {
    }


/// <summary>
/// Uses the same field-plus-property pattern as EnermyReward.
/// </summary>
public class ItemReward {
	public  int itemId;
    public int number;
    public ItemReward()
    {
    }
    
    public int ItemId
    {
        get { return itemId; }
        set { itemId = value; }
    }
    public int Number
    {
        get { return number; }
        set { number = value; }
    }
	}
}
/// <summary>
/// ResultCode, ResultVIP, S2cFinalScore and S2cTaskResult are declared outside ServerSimulation, in
/// the global namespace, so code in that namespace can use them without a using directive.
/// </summary>
public class ResultCode{
	public ushort resultCode;	
	public ResultCode(ushort resultCode){
		this.resultCode = resultCode;
	}
	public ushort getResultCode() {
		return resultCode;
	}
	public void setResultCode(ushort resultCode) {
		this.resultCode = resultCode;
	}	
}
/// <summary>
/// Carries the claimed-levels mask in the VIP_REWARD_GET message. Bit n set means level n's reward
/// was taken, so 14 reports levels 1, 2 and 3.
/// </summary>
public class ResultVIP{

	public int resultVIP;
	public ResultVIP(int resultVIP){
		this.resultVIP = resultVIP;
	}
	public int getResultVIP(){
		return resultVIP;
	}
	public void setResultVIP(int resultVIP){
		this.resultVIP = resultVIP;
	}
}

namespace ServerSimulation
{
    /// <summary>
    /// The constructor starts with an empty list, so a fresh payload serializes an empty array.
    /// setItemBack stores the caller's list object itself and does not copy its items.
    /// </summary>
    public class S2cBagpackUpdate {
        public List<PersistenceData.ItemBack> itemBack;
	    public S2cBagpackUpdate(){
            itemBack = new List<PersistenceData.ItemBack>();
	      }
	    public List<PersistenceData.ItemBack> getItemBack() { 
		    return itemBack;
	    }
	    public void setItemBack(List<PersistenceData.ItemBack> itemBack)
        { 
		    this.itemBack = itemBack;
	    }
    }

    public class S2cBuffList
    {
        public List<PersistenceData.Buff> buffs;
        public S2cBuffList()
        {
            this.buffs = new List<PersistenceData.Buff>();
        }

        /// <summary>
        /// Keeps the passed list object, null included, instead of the empty list the other
        /// constructor makes.
        /// </summary>
        public S2cBuffList(List<PersistenceData.Buff> buffList)
        {
            buffs = buffList;
        }
    }

    public class S2cCards
    {
        public PersistenceData.RewardCard[] cards;
        public  S2cCards()
        {
            // The array has six slots from construction, and any slot not set holds the element
            // type's default.
            cards = new PersistenceData.RewardCard[6];
        }
    }


/// <summary>
/// Payload of an ERROR message. The parameterless constructor leaves errorCode at 0, a value none
/// of ErrorMessageConstant's codes use.
/// </summary>
public class S2cErrorMessage {
	public ushort errorCode;
	public S2cErrorMessage(){
		
	}
	public S2cErrorMessage(ushort errorCode){
		this.errorCode = errorCode;
		
	}
	public ushort getErrorCode(){
		return errorCode;
	}
	public void setErrorCode(ushort errorCode){
		this.errorCode = errorCode;
	}
}
}
public class S2cFinalScore{
	public int score;
    public int coin;
    public int energyCan;
    /// <summary>
    /// No list is created here, so itemBack stays null until assigned.
    /// </summary>
    public List<int> itemBack;
    public S2cFinalScore()
    {

    }
}
namespace ServerSimulation
{
    public class S2cFirstCharge
    {
        public List<POFirstCharge> firstCharge;
	    public S2cFirstCharge()
        {
            firstCharge = new List<POFirstCharge>();
	      }
	    public List<POFirstCharge> getFirstCharge() { 
		    return firstCharge;
	    }
	    public void setFirstCharge(List<POFirstCharge> firstCharge) { 
		    this.firstCharge = firstCharge;
	    }
    }


    public class S2cMallBuyInfo {
        public List<PersistenceData.MallBack> mallInfos;
        public S2cMallBuyInfo()
        {
            mallInfos = new List<PersistenceData.MallBack>();
        }

    }

    /// <summary>
    /// The three values can only be given through this constructor; the class has no parameterless
    /// one.
    /// </summary>
    public class S2cMonthCard
    {
        public int result;
        public int leftReward;
        public int leftDay;

        public S2cMonthCard(int result, int leftReward, int leftDay)
        {
            this.result = result;
            this.leftReward = leftReward;
            this.leftDay = leftDay;
        }
    }

    public class S2cPlayerSimpleInfo {
        /// <summary>
        /// Every field starts at -1, so any value the sender never sets goes out as -1 rather than
        /// 0.
        /// </summary>
        public int energyCan = -1;
        public int coins = -1;
        public int money = -1;
        public int power = -1;
        public int maxPower= -1;
        public int vipLevel= -1;
        public int countDown= -1;

        public S2cPlayerSimpleInfo()
        {

        }
        public int getCountDown() {
            return countDown;
	      }
        public void setCountDown(int countDown) {
            this.countDown = countDown;
        }
        public int getEnergyCan() { 
            return energyCan;
	      }
        public void setEnergyCan(int energyCan) {
            this.energyCan = energyCan;
        }
        public int getCoins() {
            return coins;
        }
        public void setCoins(int coins) {
            this.coins = coins;
        }
        public int getMoney() { 
            return money;
	      }
        public void setMoney(int money) {
            this.money = money;
        }
	    
	    public int getPower() {
            return power;
	      }

        public void setPower(int power)
        {
            this.power = power;
        }
	    
	    public int getMaxPower() {
            return maxPower;
	      }

        public void setMaxPower(int maxPower)
        {
            this.maxPower = maxPower;
        }
        public int getVipLevel() {
            return vipLevel;
        }

        public void setVipLevel(int vipLevel)
        {
            this.vipLevel = vipLevel;
        }
	    
    }

    public class S2cRoleStoreResult {
        /// <summary>
        /// SUCCESS and FAIL are the const values 1000 and 1001; S2cVipResult uses the same two
        /// numbers as static fields.
        /// </summary>
        public const int SUCCESS = 1000;
        public const int FAIL = 1001;
	    public int resultCode;
	    public int id;
	    public S2cRoleStoreResult(){
	    }
	    public int getResultCode() { 
		    return resultCode;
	    }
	    public void setResultCode(int resultCode) { 
		    this.resultCode = resultCode;
	    }
	    public int getId() { 
		    return id;
	    }
	    public void setId(int id) { 
		    this.id = id;
	    }
    }

    public class S2cRoleTypeUpdate {
	    public int id;
	    public int roleid;

        public S2cRoleTypeUpdate(int id, int roleid)
        {
		    this.id = id;
		    this.roleid = roleid;
	    }
	    public int getId() { 
            return id;
	      }
        public void setId(int id)
        {
            this.id = id;
	      }
	    public int getRoleid() { 
            return roleid;
	      }
        public void setRoleid(int roleid)
        {
            this.roleid = roleid;
	      }
    }
    public class S2cRoleUpdate {
        public int roleId;
        public bool delete;
        public int id;

        public S2cRoleUpdate()
        {
        }
	    public int getRoleId() {
            return roleId;
	    }
        public void setRoleId(int roleId)
        {
            this.roleId = roleId;
	    }
	    public bool isDelete() {
            return delete;
	      }
        public void setDelete(bool delete)
        {
            this.delete = delete;
	      }
	    public int getId() {
            return id;
	      }
        public void setId(int id)
        {
            this.id = id;
	    }
    }

    public class S2cSignInResult {
        public int totalSign;
        public int signed;
        public int maxSigned;
        public int vipSingedTotal;
        public int vipSignAdd;
        
        public S2cSignInResult()
        {
        }
	    public int getTotalSign() { 
            return totalSign;
	      }
        public void setTotalSign(int totalSign)
        {
            this.totalSign = totalSign;
	    }
	    public int getSigned() {
            return signed;
	    }
        public void setSigned(int signed)
        {
            this.signed = signed;
	      }
	    public int getMaxSigned() { 
            return maxSigned;
	      }
        public void setMaxSigned(int maxSigned)
        {
            this.maxSigned = maxSigned;
	      }
	    
	    public int getVipSingedTotal() {
            return vipSingedTotal;
	    }

        public void setVipSingedTotal(int vipSingedTotal)
        {
            this.vipSingedTotal = vipSingedTotal;
	      }
	    public int getVipSignAdd() {
            return vipSignAdd;
	      }
	    
        public void setVipSignAdd(int vipSignAdd)
        {
            this.vipSignAdd = vipSignAdd;
	      }
    }
    public class S2cTaskInfo {
	    /// <summary>
	    /// Unlike the other list payloads, taskInfos is not created by the constructor and stays
	    /// null until setTaskInfos is called.
	    /// </summary>
	    public List<TaskInfoMessage> taskInfos;
	    public S2cTaskInfo(){
		}

        public List<TaskInfoMessage> getTaskInfos() { 
            return taskInfos;
	      }
        public void setTaskInfos(List<TaskInfoMessage> taskInfos)
        {
            this.taskInfos = taskInfos;
	      }

    }

    
public class TaskInfoMessage {
	public int taskId;
	public int progress;
	public int targetProgress;
        public TaskInfoMessage() { }
        /// <summary>
        /// The parameterless constructor above leaves all three numbers at 0; this one sets all of
        /// them.
        /// </summary>
        public TaskInfoMessage(int taskId , int progress , int targetProgress){
		this.taskId = taskId;
		this.progress = progress;
		this.targetProgress = targetProgress;
	}
	public int getTaskId() {
		return taskId;
	  }
    public void setTaskId(int taskId){
		this.taskId = taskId;
	  }
	
	public int getProgress() { 
		return progress;
	}

    public void setProgress(int progress){
		this.progress = progress;
	}
	
	public int getTargetProgress() {
		return targetProgress;
	}

	public void setTargetProgress(int targetProgress){
		this.targetProgress = targetProgress;
	}

}
}

public class S2cTaskResult{
	public bool success;
	public int taskId;
	public S2cTaskResult(){
		
	}
	public bool isSuccess() {
		return success;
	}
	public void setSuccess(bool success){
		this.success = success;
	}
	public int getTaskId() {
		return taskId;
	}
	public void setTaskId(int taskId){
		this.taskId = taskId;
	}
}

namespace ServerSimulation
{
    public class S2cVipInfo
    {
        /// <summary>
        /// Holds whatever list setVipinfos receives. VipAction passes VipManager's cached list, so
        /// this payload and the cache are the same object.
        /// </summary>
        public List<Vipinfo> vipinfos;
        public S2cVipInfo()
        {
        }

        public List<Vipinfo> getVipinfos()
        {
            return vipinfos;
        }
        public void setVipinfos(List<Vipinfo> vipinfos)
        {
            this.vipinfos = vipinfos;
        }
    }

/// <summary>
/// resultCode is 0 until set, so it matches neither SUCCESS (1000) nor FAIL (1001).
/// </summary>
public class S2cVipResult{
	public int resultCode;
	public int level;
	public S2cVipResult(){}
	public static int SUCCESS = 1000;
    public static int FAIL = 1001;
	public int getLevel() {
		return level;
	}
	public void setLevel(int level){
		this.level = level;
	}
	public int getResultCode() {
		return resultCode;
	}
	public void setResultCode(int resultCode){
		this.resultCode = resultCode;
	}
}

    /// <summary>
    /// The envelope for every reply: msgType holds one of the MessageType numbers, and jsonData
    /// holds the payload object. jsonData can also be a plain number, as in VipAction's VIP_GET
    /// reply with 0.
    /// </summary>
    public class MessageBase
    {
        public ushort msgType;
        public object jsonData;

        public MessageBase(ushort type, object data)
        {
            this.msgType = type;
            this.jsonData = data;
        }

        public string getMap()
        {
            // LitJson writes the public fields by name, giving {"msgType":1602,"jsonData":{...}}
            // with the payload's own public members nested inside.
            return JsonMapper.ToJson(this);
        }

    }
}
