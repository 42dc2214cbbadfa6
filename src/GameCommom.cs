/// <summary>
/// Holds game-wide constants: size limits, message range starts, gameplay tuning values, UI layout
/// numbers and clone id ranges. It also has one helper that maps a count to a tier, and one
/// property that forwards to IAPController. The class keeps no state, and each read of AboutLabel
/// calls through again.
/// </summary>
public static class CONST_DATA
{
	public const int MAX_NICKNAME = 19;
	public const int MAX_SERVERNAME = 64;
	public const ushort MAX_STAR_LEVEL = 5;
	public const int MAX_EQUIPMENT_SLOT_NUM = 4;
	public const int MAX_SINGLE_EQUUPMENT_ITEM_NUM = 2;
	public const int MAX_LEVEL_OF_STAR = 20;
	public const int MAX_ROLE_LEVEL = 99;
	public const int MAX_USERNAME = 36;
	public const int MAX_SESSIONKEY = 40;
	public const int MAX_SDK_TOKEN = 256;
	/// <summary>
	/// The start values rise from login (8192) to game (16384) to result codes (36864).
	/// </summary>
	public const int Msg_Login_Begin = 8192;
	public const int Msg_Game_Begin = 16384;
	public const float Max_BullteFlySpeed = 50.0f;
	public const float Max_RoleLandscapeMoveSpeed = 20.0f;
	public const float Max_RoleForwordSpeed = 7.0f;
	/// <summary>
	/// This width (7.0) equals SingLine_Grid_Count (7) times Single_Grid_WidthHeigth (1.0), so
	/// changing one of the three without the others breaks that equality.
	/// </summary>
	public const float Max_TrackWidth = 7.0f;
	public const float Max_TrackLength = 8.0f;
	public const int Max_RoadRowlength = 10;
	public const int SingLine_Grid_Count = 7;
	public const int Max_CheckBullteDistance = 13;
	public const float Single_Grid_WidthHeigth = 1.0f;
	public const int Max_MapLength = 100;
	public const int Msg_ResultCode_Begin = 36864;
	public const int MAX_RECRUITCARD_COUNT = 10;
	public const int MAX_DEVOURCARD_SIZE = 5;
	public const int MAX_RANKUP_SIZE = 5;
	public const int MAX_STRENGTHEN_SIZE = 30;
	public const int Max_TIPS_SIZE = 13;
	public const int MAX_CARD_SELL_SIZE = 10;
	public const int Max_NpcSkillCount = 6;
	public const int Max_PlayerBattleArray = 3;
	public const int MAX_REINFORCEMENTS_COUNT = 10;
	/// <summary>
	/// Friend (6) plus stranger (4) adds up to MAX_REINFORCEMENTS_COUNT (10).
	/// </summary>
	public const int MAX_FRIENDREINFORCEMENTS_COUNT = 6;
	public const int MAX_STRANGENESSREINFORCEMENTS_COUNT = 4;
	/// <summary>
	/// These three are uint, and friend (5) plus stranger (10) adds up to this total of 15.
	/// Comparing them with an int promotes both sides to long in C#.
	/// </summary>
	public const uint MAX_WEIWANGREINFORCEMENTS_COUNT = 15;
	public const uint MAX_FRIENDWEIWANGREINFORCEMENTS_COUNT = 5;
	public const uint MAX_STRANGENESSREINFOWEIWANGRCEMENTS_COUNT = 10;
	public const uint MAX_BATTLESCENE_COUNT = 1000;
	public const uint MAX_BATTLESTAR_COUNT = 3;
	public const int RANDOM_BUFF_ITEM_ID = 40001;
	public const int RELIVE_ID = 60001;
	public const int MONTH_CARD_ID = 10001;
	public const int KITTY_MALL_ID = 50004;
	public const int GUIDANCE_ROAD_COUNT = 33;
	public const int MAX_BATTLE_STAR = 3;
	public const int MAX_GUAIDANCE_INDEX = 11;
	public const int BATTLE_COST_POWER = 5;
	public const int MAX_ENERGY = 50;
	public const int MIN_ATTACK = 0;
	public const int MIN_SPEED = 0;
	public const int MAX_SPEED = 69999;
	public const int MIN_CRITICAL = 0;
	/// <summary>
	/// The bounds come in MIN/MAX pairs: critical 0–10000, critical value 15000–40000, block
	/// 0–10000 and block value 1500–8000.
	/// </summary>
	public const int MAX_CRITICAL = 10000;
	public const int MIN_CRITICAL_VALUE = 15000;
	public const int MAX_CRITICAL_VALUE = 40000;
	public const int MIN_BLOCK = 0;
	public const int MAX_BLOCK = 10000;
	public const int MIN_BLOCKVALUE = 1500;
	public const int MAX_BLOCKVALUE = 8000;
	public const int LARGE_ENEMY_SIZE = 240;
	public const int MID_ENEMY_SIZE = 128;
	public const int SMALL_ENEMY_SIZE = 90;
	public const int SMALL_PLAYER_SIZE = 65;
	public const int LARGE_PLAYER_SIZE = 85;
	public const int MAX_NOTIFY_LENGTH = 200;
	public const int MAX_EXPLORE_LV = 10;
	public const int ROWNUM = 5;
	public const int ITEMHEIGTH = 210;
	public const int ITEMWIDTH = 215;
	/// <summary>
	/// ITEMX is exactly -2 × ITEMWIDTH, so five columns (ROWNUM) stepped by 215 from -430 land at
	/// -430, -215, 0, 215 and 430, symmetric about zero.
	/// </summary>
	public const int ITEMX = -430;
	public const int ITEMY = 340;
	public const int MAX_MAIL_NUM = 50;
	public const int MAX_MAIL_TITLE_LEN = 27;
	public const int MAX_MAIL_CONTENT_LEN = 129;
	public const int MAX_FRIEND_COUNT = 40;
	public const int MAX_APPLYFRIEND_COUNT = 20;
	public const int MAX_BUYSTORE_COUNT = 15;
	public const int MAX_BUYBLACKMARKET_COUNT = 15;
	public const int MAX_BUY_HONOR_MARKET_COUNT = 15;
	public const int MAX_ACTIVITYGOODS_COUNT = 15;
	public const int MAX_ACTIVITYVIP_COUNT = 15;
	public const int MAX_EQUIPMENT = 80;
	public const int MAX_TASKINFO_NUM = 50;
	public const int MAX_TASKPRIZECARD_COUNT = 2;
	public const int MAX_TASKPRIZEITEM_COUNT = 2;
	public const int MAX_DROPCARD_COUNT = 20;
	public const int MAX_DROPITEM_COUNT = 10;
	public const int MAX_PLAYERBATTLEARRAY_COUNT = 5;
	public const int MAX_PLAYERBATTLEARRAY_SLOT_COUNT = 3;
	public const int MAX_IP_LEN = 32;
	public const int MAX_GOOD_NAME_LENGTH = 64;
	public const int MAX_LUACHAR_LEN = 100;
	public const int MAX_STRANGENGUIDE_COUNT = 11;
	public const int TIME_EXPLORE_INTERVAL = 1800;
	public const int TIME_ENARGY_INTERVAL = 180;
	public const int TIME_DIAMONDRECRUIT_INTERVAL = 86400;
	public const int TIME_FRIENDPOINTRECRUIT_INTERVAL = 14400;
	public const int TIME_REFRESHBLACKMARKET_INTERVAL = 7200;
	public const byte CA_CATEGORY_BASE = 10;
	public const byte CB_CATEGORY_BASE = 30;
	public const byte CG_CATEGORY_BASE = 80;
	public const byte CW_CATEGORY_BASE = 100;
	public const int MAX_PLAYERBATTLEARRAY_SLOT_PVP_COUNT = 3;
	public const int MAX_PVP_PLAYER_LIST = 20;
	public const int MAX_PVP_RANKING_MAX = 50;
	public const int MAX_FOR_ONEBATTLE_COUNT = 6;
	public const int PAY_ORDER_SERIAL_MAX = 64;
	public const int PVP_COUNT = 5;
	public const int SPR6_B_LEN = 32;
	public const int SPR6_g_Len = 1;
	public const int SPR6_N_Len = 32;
	public const int SPR6_s_Len = 32;
	public const int SPR6_unk3_Len = 16;
	public const int SPR6_A_Len = 32;
	public const int SPR6_M_Len = 20;
	public const int SPR6_CRCHASH_LEN = 20;
	public const int SPR6_unk_Len = 16;
	public const int MAX_SESSIONKEYCOUNT = 36;
	public const int SPR6_sessionkey_Len = 20;

	/// <summary>
	/// Clone ids fall into bands: monsters 1–10000, the empty id 10001, items 10003–20000 and
	/// bosses 20001–30000.
	/// </summary>
	public const int MONSTER_CLONE_STARTID = 1;
	public const int MONSTER_CLONE_ENDID = 10000;
	public const int EMPTY_CLONE_ID = 10001;
	public const int ITEM_CLONE_STARTID = 10003;
	public const int ITEM_CLONE_ENDID = 20000;
	public const int BOSS_CLONE_STARTID = 20001;
	public const int BOSS_CLONE_ENDID = 30000;

	/// <summary>
	/// Maps a count to a tier from 1 to 3. The checks use strict greater-than, so each boundary
	/// value stays in the lower tier: 200 gives 1, 201 gives 2, 400 gives 2 and 401 gives 3.
	/// Because the parameter is unsigned, no count is negative, and 0 gives 1.
	/// </summary>
	public static int GetGenerateCount(uint _count)
	{
		if (_count > 400)
		{
			return 3;
		}
		else if (_count > 200)
		{
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// The value is not cached: each get calls IAPController.instance.GetAbout() again. If instance
	/// is null, reading this property throws NullReferenceException.
	/// </summary>
	public static string AboutLabel
	{
		get
		{
			return IAPController.instance.GetAbout();
		}
	}
}
