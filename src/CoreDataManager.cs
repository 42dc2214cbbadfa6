/*
 * Caches player state received from the server. Most collections live in static fields shared by
 * all callers, while per-session values such as UDID, Token and the guide step sit on the single
 * Instance. Init methods replace a whole block with the server's snapshot, and Update methods
 * merge a partial server message into it, so the matching Init must run before any Update. Several
 * stores key entries by an id and overwrite on a repeated id rather than adding a duplicate.
 * UpdatePlayerInfo also refreshes the energy countdown and the top-bar labels through UIManager.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 客户端数据：保存服务器发来的玩家数据
/// </summary>
public class CoreDataManager
{
    public static CoreDataManager Instance = new CoreDataManager();

    public static bool LoginSucces;
    public static S2C_PlayerInfoData PlayerInfoData;
    /// <summary>
    /// The stores start as empty containers rather than null, so lookups such as GetItemCount and
    /// the role searches work before the server has sent anything.
    /// </summary>
    public static S2C_ItemBack ItemBack = new S2C_ItemBack { itemBack = new List<S2C_ItempackInfo>() };
    public static S2C_RoleBack RoleBack = new S2C_RoleBack { rolesBack = new S2C_RoleBagData[0] };
    public static RoleData SelectedRoleData;
    public static S2C_SignData SignData;
    public static Dictionary<int, S2C_TaskInfoMessage> TaskInfo = new Dictionary<int, S2C_TaskInfoMessage>();
    public static List<Vipinfo> VIPInfo = new List<Vipinfo>();
    public static S2C_RankInfo RankInfo = new S2C_RankInfo { rankList = new RankInfoData[0] };
    public static S2C_PlayerRankInfo PlayerRankInfo;
    public static S2C_MallItem[] PowerMallInfo = new S2C_MallItem[0];
    public static S2C_MallItem[] CoinMallInfo = new S2C_MallItem[0];
    public static S2C_MallItem[] EnergyMallInfo = new S2C_MallItem[0];
    public static S2C_MallItem[] BuffMallInfo = new S2C_MallItem[0];
    public static S2C_BuffLst BuffLst = new S2C_BuffLst(new List<BuffInfo>());
    public static BuffInfo[] InGameBufLst = new BuffInfo[0];
    /// <summary>
    /// Mirrors the number held by the buff with SHIELD_BUFF_ID, and is set only in InitBuffLst and
    /// UpdateBuffLst.
    /// </summary>
    public static int ShieldBuffCount;
    public static BuffInfo RandomBuff;
    public static S2C_MonthCardInfo DailyMonthCardGet;
    public static int PowerActivityInfo;
    public static int ECActivityInfo;
    public static int RMBActivityInfo;
    public static S2C_Cards RewardCards;
    public static S2C_FinalScore FinalScore;
    public static int HistoryScore;
    public static int CurrBattleStar;
    public static uint CurrentRountCount;

    public int UDID;
    public string Token;
    public StaticBattleSceneData BattleData;
    public int GamePlayTimes;
    public int PopPackShowCount;
    public int IsFirstLogin;
    public int GuidanceIndex;
    public int ReliveCount;
    public int cameraFlag;
    public Action loginAction;
    // 还可购买的礼包商品ID
    public List<int> PackgeIdRandomLst = new List<int>();
    // 已领取的VIP礼包（按等级的位）
    public int VipPackageInfo;
    /// <summary>
    /// Maps a mall item id to the server's first-charge value; it is filled only through
    /// InitFirstRechargeInfo and UpdateFirstRecharge.
    /// </summary>
    private readonly Dictionary<int, int> m_dicFirstRecharge = new Dictionary<int, int>();

    private const int SHIELD_BUFF_ID = 90005;

    public void SetUDID(int _udid)
    {
        UDID = _udid;
    }

    /// <summary>
    /// Must run before UpdatePlayerInfo, UpdateBattleStar or UpdateStarRewardGet, which all write
    /// into PlayerInfoData and need it set.
    /// </summary>
    public void InitPlayerInfo(S2C_PlayerInfoData _data)
    {
        PlayerInfoData = _data;
        UDID = _data.udid;
        Token = _data.token;
        IsFirstLogin = _data.firstLogin;
        GuidanceIndex = _data.rookie;
    }

    // -1 表示该项未变
    public void UpdatePlayerInfo(S2C_PlayerSimpleInfo _data)
    {
        // Each field is copied only when the server sent a real value; for example, coins -1 with
        // power 80 changes power only.
        if (_data.energyCan != -1) PlayerInfoData.energyCan = _data.energyCan;
        if (_data.coins != -1) PlayerInfoData.coins = _data.coins;
        if (_data.money != -1) PlayerInfoData.money = _data.money;
        if (_data.power != -1) PlayerInfoData.power = _data.power;
        if (_data.maxPower != -1) PlayerInfoData.maxPower = _data.maxPower;
        if (_data.vipLevel != -1) PlayerInfoData.vipLevel = _data.vipLevel;
        // power and maxPower are updated above first, so this full-energy check sees the new
        // values from the same message.
        if (_data.countDown != -1 || PlayerInfoData.power >= PlayerInfoData.maxPower)//体力满时服务器发 -1：倒计时停下
        {
            PlayerInfoData.countDown = _data.countDown;
            if (UIManager.Instance != null) UIManager.Instance.EnergyTimeDown();
        }
        // The labels are refreshed only while the top bar UI exists.
        if (UIManager.isContian<MainSceneTopUI>()) UIManager.GetUI<MainSceneTopUI>().ReInitLabel();
    }

    public void InitItemBack(S2C_ItemBack _data)
    {
        ItemBack = _data;
    }

    // 服务器发的是物品的现有数量
    public void UpdateBagpackInfo(S2C_BagpackUpdate _data)
    {
        // Upserts by itemId: an unknown item is appended and a known one is replaced whole, so the
        // stored number is exactly what the server sent.
        foreach (S2C_ItempackInfo item in _data.itemBack)
        {
            int i = ItemBack.itemBack.FindIndex(x => x.itemId == item.itemId);
            if (i < 0) ItemBack.itemBack.Add(item);
            else ItemBack.itemBack[i] = item;
        }
    }

    public int GetItemCount(int _itemId)
    {
        S2C_ItempackInfo item = ItemBack.itemBack.Find(x => x.itemId == _itemId);
        // An item missing from the bag counts as 0.
        return item == null ? 0 : item.number;
    }

    public void InitRoleBack(S2C_RoleBack _data)
    {
        RoleBack = _data;
    }

    // 未招募的武将 id 为 0；招募或获得后填上背包 id
    public void UpdateRoleUpdate(S2C_RoleUpdate _data)
    {
        // Works on a list copy and writes a new array back, so code still holding the old
        // rolesBack array keeps the old set.
        List<S2C_RoleBagData> roles = new List<S2C_RoleBagData>(RoleBack.rolesBack);
        if (_data.delete)
        {
            // Deletion matches the bag id only, and every entry with that id is removed.
            roles.RemoveAll(x => x.id == _data.id);
        }
        else
        {
            // Matches either the same bag id or an unrecruited placeholder (id 0) whose roleId
            // gives the same quotient by 100; for example, placeholder 10101 matches incoming
            // 10105, since both give 101.
            S2C_RoleBagData role = roles.Find(x => x.id == _data.id || (x.id == 0 && x.roleId / 100 == _data.roleId / 100));
            if (role == null)
            {
                // A role with no match is added at level 1 and star 1, with an empty store record.
                role = new S2C_RoleBagData { level = 1, star = 1, roleStore = new S2C_RoleStore() };
                roles.Add(role);
            }
            role.id = _data.id;
            role.roleId = _data.roleId;
        }
        RoleBack.rolesBack = roles.ToArray();
    }

    // 升星后武将换成下一星级的 roleId
    public void UpdateRoleById(S2C_RoleUpdateById _data)
    {
        // An unknown bag id is ignored here and in UpdateCoreRoleBag.
        S2C_RoleBagData role = Array.Find(RoleBack.rolesBack, x => x.id == _data.id);
        if (role != null) role.roleId = _data.roleid;
    }

    public void UpdateCoreRoleBag(int _id, int _level)
    {
        S2C_RoleBagData role = Array.Find(RoleBack.rolesBack, x => x.id == _id);
        if (role != null) role.level = _level;
    }

    public void InitSignInDta(S2C_SignData _data)
    {
        SignData = _data;
    }

    public void UpdateSignInInfo()
    {
        // Marks sign-in as done locally, and needs InitSignInDta to have set SignData first.
        SignData.signed = 1;
    }

    public void InitTaskInfo(List<S2C_TaskInfoMessage> _lst)
    {
        // Clears first so tasks absent from the new list disappear; for a repeated taskId the last
        // entry wins.
        TaskInfo.Clear();
        foreach (S2C_TaskInfoMessage task in _lst)
        {
            TaskInfo[task.taskId] = task;
        }
    }

    public void InitVipInfo(List<Vipinfo> _lst)
    {
        VIPInfo = _lst;
    }

    public void UpdateVipPackageInfo(int _data)
    {
        VipPackageInfo = _data;
    }

    public void InitRankInfo(S2C_RankInfo _data)
    {
        RankInfo = _data;
    }

    public void InitPlayerRankInfo(S2C_PlayerRankInfo _data)
    {
        PlayerRankInfo = _data;
    }

    // 按商品类型(eMallViewType)分到各商店
    public void InitMallInfo(List<S2C_MallItem> _lst)
    {
        // Items whose itemType matches none of these four values are stored in none of the arrays.
        PowerMallInfo = _lst.FindAll(x => x.itemType == (int)eMallViewType.Recharge).ToArray();
        CoinMallInfo = _lst.FindAll(x => x.itemType == (int)eMallViewType.Coin).ToArray();
        EnergyMallInfo = _lst.FindAll(x => x.itemType == (int)eMallViewType.Energy).ToArray();
        BuffMallInfo = _lst.FindAll(x => x.itemType == (int)eMallViewType.Buff).ToArray();
    }

    public string ReturnMallTitle(int _mallId)
    {
        return ReturnDescription(CoreStaticDataManager.instance.GetMallInfoByID(_mallId).descriptionId01);
    }

    public string ReturnMallDescriptiong(int _mallId)
    {
        return ReturnDescription(CoreStaticDataManager.instance.GetMallInfoByID(_mallId).descriptionId02);
    }

    private string ReturnDescription(int _id)
    {
        // Description id 0 means no text and yields an empty string without a table lookup.
        return _id == 0 ? string.Empty : CoreStaticDataManager.instance.GetDescriptionByID(_id).description;
    }

    public void InitFirstRechargeInfo(S2C_FirstRecharge _data)
    {
        // Clearing before the merge makes this a full replace, while UpdateFirstRecharge on its
        // own only overwrites the ids it receives.
        m_dicFirstRecharge.Clear();
        UpdateFirstRecharge(_data);
    }

    public void UpdateFirstRecharge(S2C_FirstRecharge _data)
    {
        foreach (FirstRechargeData item in _data.firstCharge)
        {
            m_dicFirstRecharge[item.itemId] = item.fistCharge;
        }
    }

    public void InitBuffLst(S2C_BuffLst _data)
    {
        // A fresh list rather than Clear, so an earlier reference to the old BuffLst keeps its
        // contents; the shield count restarts at 0 until a shield buff arrives.
        BuffLst = new S2C_BuffLst(new List<BuffInfo>());
        ShieldBuffCount = 0;
        UpdateBuffLst(_data);
    }

    // 换掉旧的 BuffInfo 而不改它：InGameBufLst 还引用开局时的数量
    public void UpdateBuffLst(S2C_BuffLst _data)
    {
        foreach (BuffInfo buff in _data.buffs)
        {
            int i = BuffLst.buffs.FindIndex(x => x.buffId == buff.buffId);
            if (i < 0) BuffLst.buffs.Add(buff);
            else BuffLst.buffs[i] = buff;
            // For example, a message carrying buff 90005 with number 3 sets ShieldBuffCount to 3,
            // and a message without that buff leaves the count as it was.
            if (buff.buffId == SHIELD_BUFF_ID) ShieldBuffCount = buff.number;
        }
    }

    public void InitMonthCardInfo(S2C_MonthCardInfo _data)
    {
        DailyMonthCardGet = _data;
    }

    public void UpdateMonthCardDailyGet(S2C_MonthCardInfo _data)
    {
        DailyMonthCardGet = _data;
    }

    // 礼包购买情况：mallData 为 0 的还可购买
    public void InitActivityInfo(S2C_PackgeGiftInfo _data)
    {
        // Starts from empty so only the gifts in this snapshot count as available.
        PackgeIdRandomLst.Clear();
        foreach (PackgeGiftData gift in _data.mallInfos)
        {
            UpdateActivityInfo(gift);
        }
    }

    public void UpdateActivityInfo(PackgeGiftData _gift)
    {
        // Removing first keeps each id at most once: a bought gift (mallData not 0) is dropped,
        // and an available one is re-added at the end.
        PackgeIdRandomLst.Remove(_gift.mallId);
        if (_gift.mallData == 0) PackgeIdRandomLst.Add(_gift.mallId);
    }

    // 只保留最好的星数
    public void UpdateBattleStar(BattleSceneStar _star)
    {
        if (PlayerInfoData.starGet == null) PlayerInfoData.starGet = new List<BattleSceneStar>();
        // One entry per sceneId: a new scene is stored only with at least one star, and an
        // existing entry only ever rises, so 2 stays 2 when 1 arrives.
        BattleSceneStar old = PlayerInfoData.starGet.Find(x => x.sceneId == _star.sceneId);
        if (old == null)
        {
            if (_star.star > 0) PlayerInfoData.starGet.Add(_star);
        }
        else if (_star.star > old.star)
        {
            old.star = _star.star;
        }
    }

    public void UpdateStarRewardGet(int _starNumber)
    {
        PlayerInfoData.starRewardGet = _starNumber;
    }
}
