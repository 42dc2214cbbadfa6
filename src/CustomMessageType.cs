/// <summary>
/// Message type codes as ushort constants, so each must fit 0–65535. Codes are not declared in
/// numeric order, so check the whole list before adding one to keep every value distinct.
/// </summary>
public class CustomMessageType
{
    /// <summary>
    /// 玩家初始化
    /// </summary>
    public const ushort PLAYER_INIT_RESULTCODE = 1000;
    /// <summary>
    /// 玩家初始化
    /// </summary>
    public const ushort PLAYER_INIT_INFO = 1001;


    /// <summary>
    /// 玩家背包修改成功
    /// </summary>
    public const ushort PLAYER_BAG_MODIFY_SUCCEED = 1002;
    /// <summary>
    /// 玩家背包修改失败
    /// </summary>
    public const ushort PLAYER_BAG_MODIFY_FAIL = 1003;

    /// <summary>
    /// 修改玩家卡牌等级成功
    /// </summary>
    public const ushort PLAYER_ROLE_LEVELUP_SUCCED = 1004;
    /// <summary>
    /// 修改玩家卡牌等级失败
    /// </summary>
    public const ushort PLAYER_ROLE_LEVELUP_FAIL = 1005;

    /// <summary>
    /// 修改玩家卡牌星级失败
    /// </summary>
    public const ushort PLAYER_ROLE_STARUP_FAIL = 1007;
    /// <summary>
    /// 修改玩家卡牌等星级成功
    /// </summary>
    public const ushort PLAYER_ROLE_STARLEVELUP_SUCCED = 1006;



    /// <summary>
    /// 商场信息
    /// </summary>
    public const ushort MALL_GETMALLINFO = 1500;

    /// <summary>
    /// 成功购买
    /// </summary>
    public const ushort MALL_BUY_SUCCED = 1010;

    /// <summary>
    /// 购买失败
    /// </summary>
    public const ushort MALL_BUY_FAIL = 1011;

    /// <summary>
    /// 成功出售
    /// </summary>
    public const ushort ITEM_SELL_SUCCED = 1012;

    /// <summary>
    /// 出售失败
    /// </summary>
    public const ushort ITEM_SELL_FAIL = 1013;
    /// <summary>
    /// Vip信息
    /// </summary>
    public const ushort VIP_GETINFO = 1602;
    /// <summary>
    /// Vip背包领取
    /// </summary>
    public const ushort VIP_PACK_GET = 1603;
    
    /// <summary>
    /// 任务信息
    /// </summary>
    public const ushort TASK_GETTASKINFO=1604;

    /// <summary>
    /// 领取任务
    /// </summary>
    public const ushort TASK_GETREWARD = 1605;
    /// <summary>
    /// 玩家信息
    /// </summary>
    public const ushort PLAYER_INFO = 1606;

    
    /// <summary>
    /// 物品返回
    /// </summary>
    public const ushort ITEMS_BACK = 1607;

    /// <summary>
    /// 武将返回
    /// </summary>
    public const ushort ROLE_BACK = 1608;
    /// <summary>
    /// 获取初始化战场带入BUFF列表
    /// </summary>
    public const ushort INIT_BUFF_LIST = 1609;

    /// <summary>
    /// 武将招募完成
    /// </summary>
    public const ushort ROLE_RECRUIT_RESULT = 1601;

    #region 更新请求
    /// <summary>
    /// These four update codes have no summaries. 1497–1499 sit just below MALL_GETMALLINFO (1500),
    /// and 1502 just above SIGN_IN_INIT_DATA (1501), so new codes near 1500 must avoid all of them.
    /// </summary>
    public const ushort PLAYER_BAG_UPDATE = 1497;
    public const ushort PLAYER_INFO_UPDATE = 1498;
    public const ushort PLAYER_ROLEINFO_UPDATE = 1499;
    public const ushort ROLE_STARUP_UPDATE = 1502;
    #endregion


    #region//签到信息
    /// <summary>
    /// 签到信息
    /// </summary>
    public const ushort SIGN_IN_INFO = 1018;
    /// <summary>
    /// 获取签到奖励
    /// </summary>
    public const ushort SIGN_IN_INIT_DATA = 1501;
    /// <summary>
    /// 签到成功
    /// </summary>
    public const ushort SIGN_IN_SUCCED = 1014;
    /// <summary>
    /// 签到Fail
    /// </summary>
    public const ushort SIGN_IN_FAIL = 1015;
    #endregion

    
    #region//排行榜
    /// <summary>
    /// 排行榜
    /// </summary>
    public const ushort RANK_LIST = 1700;
    /// <summary>
    /// 排行玩家信息
    /// </summary>
    public const ushort RANK_PLAYER_INFO = 1701;
    #endregion

    #region//首充
    /// <summary>
    /// 首充信息
    /// </summary>
    public const ushort FIRST_RECHARGE_INFO = 1702;
    /// <summary>
    /// 首充购买成功
    /// </summary>
    public const ushort FIRST_RECHARGE = 1703;
    #endregion



    #region//VIP礼包
    /// <summary>
    /// VIP礼包信息
    /// </summary>
    public const ushort VIP_PACKAGE_GET_INFO = 1707;
    #endregion

    /// <summary>
    /// 充值失败
    /// </summary>
    public const ushort RECHARGE_FAIL = 1800;



    
    /// <summary>
    /// 错误提示
    /// </summary>
    public const ushort ERROR_MSG = 99;



    #region//无尽模式
    /// <summary>
    /// 无尽模式以场开始成功
    /// </summary>
    public const ushort ENDLESS_GAME_START_SUCCES = 1708;
    #endregion

    #region//BUFF
    /// <summary>
    /// 无尽模式以场战斗的BUFF表
    /// </summary>
    public const ushort BUFF_LIST_UPDATE = 1710;
    /// <summary>
    /// 随机BUFF更新
    /// </summary>
    public const ushort RANDOM_BUFF_UPDATE = 1709;
    /// <summary>
    /// 随机BUFF购买成功
    /// </summary>
    public const ushort RANDOM_BUFF_BUY_SUCCED = 1714;
    #endregion

    #region//游戏结算
    /// <summary>
    /// 游戏结算
    /// </summary>
    public const ushort GAME_SETTLE = 1610;

    /// <summary>
    /// 成功购买BUFF
    /// </summary>
    public const ushort BUY_BUFF_SUCCED = 1713;
    #endregion


    #region//月卡
    /// <summary>
    /// 充值成功
    /// </summary>
    public const ushort RECHARGE_SUCCED = 1022;

    /// <summary>
    /// 月卡额外奖励
    /// </summary>
    public const ushort MONTH_CARD_XETRA_REWARD = 1711;

    /// <summary>
    /// 领取月卡每日奖励成功
    /// </summary>
    public const ushort DAILY_GET = 1712;
    #endregion
    
    /// <summary>
    /// 无尽模式复活成功
    /// </summary>
    public const ushort BUY_RELIVE_SUCCED = 1716;


    /// <summary>
    /// 无尽模式复活次数
    /// </summary>
    public const ushort RELIVE_TIMES = 1715;


    /// <summary>
    /// 获取能量补充活动信息成功
    /// </summary>
    public const ushort GET_POWER_AC_INFO = 1718;
    /// <summary>
    /// 获取金币暴击情况成功
    /// </summary>
    public const ushort GET_EC_AC_INFO = 1719;
    /// <summary>
    /// 获取人民币暴击情况成功
    /// </summary>
    public const ushort GET_RMB_AC_INFO = 1720;


    /// <summary>
    /// 1802 follows RECHARGE_FAIL (1800). 1801 is not taken by any constant here.
    /// </summary>
    public const ushort GET_PACKGE_INFO = 1802;
    /// <summary>
    /// 更新礼包信息
    /// </summary>
    public const ushort UPDATE_PACKGE_INFO = 1803;


    /// <summary>
    /// 购买人民币礼包成功
    /// </summary>
    public const ushort BUY_RMB_PACK_SUCCED = 1804;

    /// <summary>
    /// 获得月卡奖励成功
    /// </summary>
    public const ushort GAME_OVER_REWARD_CARD = 1805;

    /// <summary>
    /// 领取全局星数奖励得到的礼包
    /// </summary>
    public const ushort FIRST_THREE_STAR_REWARD = 1806;

    /// <summary>
    /// 1807 sits between FIRST_THREE_STAR_REWARD (1806) and BATTLE_GAME_START_SUCCED (1808).
    /// </summary>
    public const ushort BATTLE_STAR_UPDATE = 1807;

    /// <summary>
    /// 战场以唱成功
    /// </summary>
    public const ushort BATTLE_GAME_START_SUCCED = 1808;


    /// <summary>
    /// 1810 is declared before NOVICE_PACKS (1809), so source order differs from value order in
    /// this block.
    /// </summary>
    public const ushort BATTLE_GAME_GETALLCARD = 1810;


    /// <summary>
    /// 新手礼包
    /// </summary>
    public const ushort NOVICE_PACKS = 1809;


    /// <summary>
    /// 1811 follows BATTLE_GAME_GETALLCARD (1810). No constant in this class takes 1812.
    /// </summary>
    public const ushort UPDATE_STAR_REWARD_GET = 1811;
    /// <summary>
    /// 1813 is the highest code in this class, so start above it when picking a fresh value.
    /// </summary>
    public const ushort GET_ACTIVITY_SUCCED = 1813;
}
