/*
 * Defines request types that extend C2SMessageBase and name their endpoint path through GetUrl,
 * along with field-only classes for reward, bag, login and player data. C2S_GameSettle copies its
 * values from GameManager.gameBase when constructed. Its numbers therefore reflect a finished run
 * only if it is built after that run ends.
 */
using System.Collections.Generic;

public class C2S_GameSettle : C2SMessageBase
{
	public int levelID;
	public int hitEnermy;
	public int liveTime;
	public List<EnermyReward> enermyList;
	public List<ItemReward> itemList;
	public int defUse;
	public int killBossCount;
	public int reliveCount;
	public int getHitCount;
	public int bossFightTime;
	public int maxComboCount;

	/// <summary>
	/// The lists are assigned by reference, so later changes to EnermyLst or ItemLst also show up
	/// in this message. The (int) casts on liveTime and bossFightTime drop any fraction toward
	/// zero, so 12.9 becomes 12.
	/// </summary>
	public C2S_GameSettle(int _levelID)
	{
		levelID = _levelID;
		hitEnermy = GameManager.gameBase.HitEnermy;
		liveTime = (int)GameManager.gameBase.LiveTime;
		enermyList = GameManager.gameBase.EnermyLst;
		itemList = GameManager.gameBase.ItemLst;
		defUse = GameManager.gameBase.UseShieldCount;
		killBossCount = GameManager.gameBase.KillBossCount;
		reliveCount = GameManager.gameBase.ReliveCount;
		getHitCount = GameManager.gameBase.GetHitCount;
		bossFightTime = (int)GameManager.gameBase.BossFightTime;
		maxComboCount = GameManager.gameBase.MaxComboNum;
	}
	public override string GetUrl()
	{
		// Returns "game/gameCal" only when levelID equals the id of entry 0 in
		// m_dicStaticEndlessBattleData, and "game/sceneCal" for every other level. Reading entry 0
		// requires that data to be loaded first.
		if (levelID == CoreStaticDataManager.instance.m_dicStaticEndlessBattleData[0].id)
		{
			return "game/gameCal";
		}
		else
		{
			return "game/sceneCal";
		}
	}
}

public class EnermyReward{
	public int enermyId;
	public int number;
}

public class ItemReward
{
	public int itemId;
	public int number;
}

public class S2C_FinalScore {

	public int score;
	public int coin;
	public int energyCan;
	public List<int> itemBack;
}


public class S2C_Cards
{
	public List<S2C_RewardCard> cards;
}
public class S2C_RewardCard
{
	public int rewardType;
	public int rewardId;
	public int rewardAmount;
}

public class S2C_FirstThreeStar
{
	public int id;
}


public class C2S_ItemSell : C2SMessageBase
{
	/// <summary>
	/// Holds the numeric item id passed in as _id, despite the field's name.
	/// </summary>
	public int itemName;
	public int number;
	public C2S_ItemSell(int _id , int _count)
	{
		itemName = _id;
		number = _count;
	}
	public override string GetUrl()
	{
		return "test1/sellItem";
	}
}

public class S2C_ItempackInfo
{
	public int itemId;
	public int number;
}
public class S2C_BagpackUpdate
{
	/// <summary>
	/// Has the same item shape as S2C_ItemBack.itemBack, but is an array rather than a List.
	/// </summary>
	public S2C_ItempackInfo[] itemBack;
}
public class C2S_LoginInfo : C2SMessageBase
{
	public string username;
	public string password;
	public C2S_LoginInfo(string _username , string _password)
	{
		username = _username;
		password = _password;
	}
	public override  string GetUrl()
	{
		return "player/login";
	}
}


public class C2S_CraetNickName : C2SMessageBase
{
	public string nickName;
	public C2S_CraetNickName(string _nickName)
	{
		nickName = _nickName;

	}
	public override string GetUrl()
	{
		return "player/updateNickName";
	}
}

public class S2C_ErrorInfo
{
	public int errorCode;
}
public class BattleSceneStar
{
	public int sceneId;
	public int star;
}

public class S2C_PlayerInfoData
{
	public int coins;
	public int energyCan; //幸运点
	public int udid;        //玩家ID
	public int money;       //元宝
	public string name;  //名字
	public string nickName;
	public string outTime; //体力恢复时间
	public int power;   //能量点
	public int maxPower;
	public int vipLevel;
	public string token;
	public int firstLogin;//是否首次登录
	public int rookie;//0.新手1.进入强化2.关卡选择3.boss4.通行状态
	public List<BattleSceneStar> starGet;
	public int starRewardGet;
	public int countDown;
}

public class S2C_ItemBack
{
	public List<S2C_ItempackInfo> itemBack;
}

public class S2C_RoleBack
{
	public S2C_RoleBagData[] rolesBack;
}
