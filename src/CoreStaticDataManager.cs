/*
 * Loads every static game table once, when the lazily created singleton is first read, from text
 * assets under the Resources "Form/" folder, and serves them through read-only dictionaries and ID
 * lookups. Most tables are parsed from raw bytes by FieldParser.Parse; five (battle road map,
 * battle monsters, drop groups, road segments, skills) are read row by row through DataTable and
 * keyed by a field of each parsed row. Several init methods also split one table into derived
 * lists by a type field, returning them through out parameters so the constructor can assign
 * readonly fields. Constructor order matters where one step reads a field set by an earlier one:
 * grouping battle rewards needs the battle reward dictionary, and the task split needs the full
 * task dictionary. Most lookup methods check the key first and log and return null on a miss
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.GZip;
using UnityEngine;

// 公共类，不要做修改
/// <summary>
/// 静态数据管理类
/// </summary>
public class CoreStaticDataManager
{
    #region 当前类的公共变量

    /// <summary>
    /// 初始化判断
    /// </summary>
    public static bool m_bInited = false;
    /// <summary>
    /// Filled as a side effect of InitStaticActivityECSpendData with the rows keyed 101 through
    /// 105, in that key order, so index 0 is row 101; unlike the dictionaries it is a public,
    /// non-readonly field.
    /// </summary>
    public List<StaticActiviyECSpendData> DicStaticActivityECSpendData;
    /// <summary>
    /// 活动/商店体力购买消耗表
    /// </summary>
    public readonly Dictionary<int, StaticActiviyECSpendData> m_dicStaticActivityECSpendData;
    /// <summary>
    /// 活动/商店体力赠送表
    /// </summary>
    public readonly Dictionary<int, StaticActiviyPowerData> m_dicStaticActivityPowerData;
    /// <summary>
    /// Filled as a side effect of InitStaticActivityRMBSSpendData with the rows keyed 201 through
    /// 206 in key order, six entries, index 0 being row 201.
    /// </summary>
    public List<StaticActiviyRMBSSpendData> DicStaticActivityRMBSpendData;
    /// <summary>
    /// 活动/商店人民币购买符石消耗表
    /// </summary>
    public readonly Dictionary<int, StaticActiviyRMBSSpendData> m_dicStaticActivityRMBSpendData;

    /// <summary>
    /// 音效资源表
    /// </summary>
    public readonly Dictionary<int, StaticAudioData> m_dicStaticAudioData;
    /// <summary>
    /// 战斗主界面奖励表
    /// </summary>
    public readonly Dictionary<int, StaticBattleRewardData> m_dicStaticBattleRewardData;
    /// <summary>
    /// 按组划分的战斗奖励表
    /// </summary>
    public readonly Dictionary<int, List<StaticBattleRewardData>> m_dicStaticBattleRewardGroupData;
    /// <summary>
    /// 战斗地图路线表
    /// </summary>
    public readonly Dictionary<int, StaticBattleRoadMap> m_dicStaticBattleSceneRoad;
    /// <summary>
    /// 战斗怪物数据表
    /// </summary>
    public readonly Dictionary<int, StaticBattleRoadMonster> m_dicStaticBattleSceneMonster;
    /// <summary>
    /// 战斗场景数据表
    /// </summary>
    public readonly Dictionary<int, StaticBattleSceneData> m_dicStaticBattleSceneData;
    /// <summary>
    /// 普通战役战斗关卡列表
    /// </summary>
    public readonly List<StaticBattleSceneData> m_dicStaticNormalBattleData;
    /// <summary>
    /// 无尽副本战役列表
    /// </summary>
    public readonly List<StaticBattleSceneData> m_dicStaticEndlessBattleData;
    /// <summary>
    /// 新手指引列表
    /// </summary>
    public readonly List<StaticBattleSceneData> m_dicStaticGuidanceBattleData;

    /// <summary>
    /// 常量表
    /// </summary>
    public readonly Dictionary<int, StaticConstantData> m_dicStaticConstantData;
    /// <summary>
    /// 描述表
    /// </summary>
    public readonly Dictionary<int, StaticDescriptionData> m_dicStaticDescriptionData;
    /// <summary>
    /// 掉落组表
    /// </summary>
    public readonly Dictionary<int, StaticDropGroupData> m_dicStaticDropData;
    /// <summary>
    /// 错误码表
    /// </summary>
    public readonly Dictionary<UInt16, StaticErrorData> m_dicStaticErrorData;
    /// <summary>
    /// 道具数据表
    /// </summary>
    public readonly Dictionary<int, StaticItemData> m_dicStaticItemData;
    /// <summary>
    /// 商城数据表
    /// </summary>
    public readonly Dictionary<int, StaticMallData> m_dicStaticMallData;
    /// <summary>
    /// 材料表
    /// </summary>
    public readonly Dictionary<int, StaticNeedMaterials> m_dicStaticNeedMatieralData;
    /// <summary>
    /// NPC数据表
    /// </summary>
    public readonly Dictionary<int, StaticNpcData> m_dicStaticNpcData;
    /// <summary>
    /// 道具数据表
    /// </summary>
    public readonly Dictionary<int, StaticPropData> m_dicStaticPropData;
    /// <summary>
    /// 资源数据表
    /// </summary>
    public readonly Dictionary<uint, StaticResourceData> m_dicStaticResourceData;
    /// <summary>
    /// 比例表
    /// </summary>
    public readonly Dictionary<int, StaticRewardRatioData> m_dicStaticRewardRatioData;
    /// <summary>
    /// 节点数据表
    /// </summary>
    public readonly Dictionary<int, StaticRoadData> m_dicStaticRoadData;
    /// <summary>
    /// 无尽副本掉落怪物库
    /// </summary>
    public readonly List<StaticRoadData> m_dicStaticRoadData_Monster_Endless;
    /// <summary>
    /// 战斗妖魔化人形怪库
    /// </summary>
    public readonly List<StaticRoadData> m_dicStaticRoadData_Monster_Battle;
    /// <summary>
    /// 宝箱库
    /// </summary>
    public readonly List<StaticRoadData> m_dicStaticRoadData_Item;
    /// <summary>
    /// Boss库
    /// </summary>
    public readonly List<StaticRoadData> m_dicStaticRoadData_Boss;
    /// <summary>
    /// 奖励节点
    /// </summary>
    public readonly List<StaticRoadData> m_disStaticRoadData_Reward;
    /// <summary>
    /// 空
    /// </summary>
    public readonly StaticRoadData m_StaticRoadData_Empty;

    /// <summary>
    /// 角色表
    /// </summary>
    public readonly Dictionary<int, StaticRoleData> m_dicStaticRole;
    /// <summary>
    /// 热卖商店角色表
    /// </summary>
    public readonly Dictionary<int, StaticRoleStoreData> m_dicStaticRoleStoreData;
    /// <summary>
    /// 签到超过18次添加消耗数据表
    /// </summary>
    public readonly Dictionary<ushort, StaticSignAddCost> m_dicStaticSignAddCost;
    /// <summary>
    /// 签到数据表
    /// </summary>
    public readonly Dictionary<int, StaticSignInData> m_dicStaticSignInData;
    /// <summary>
    /// 技能数据表
    /// </summary>
    public readonly Dictionary<int, StaticSkillData> m_dicStaticSkillData;

    /// <summary>
    /// 战斗关卡宝箱奖励
    /// </summary>
    public readonly Dictionary<int, StaticStarRewardData> m_dicStaticStarRewardData;
    /// <summary>
    /// Rows of the star reward table whose starNumber is non-zero, in the dictionary's enumeration
    /// order; built together with the dictionary above.
    /// </summary>
    public readonly List<StaticStarRewardData> m_lstStaticStarRewardData;
    /// <summary>
    /// Rows of the star reward table whose starNumber is exactly 0; every row of that table lands
    /// in exactly one of these two lists.
    /// </summary>
    public readonly List<StaticStarRewardData> m_lstStaticNoviceRewardData;
    /// <summary>
    /// 任务数据表
    /// </summary>
    public readonly Dictionary<int, StaticTaskData> m_dicAllStaticTaskData;
    /// <summary>
    /// Subset of the full task table with taskType 1, keyed by taskId rather than by the key the
    /// full table was parsed with.
    /// </summary>
    public readonly Dictionary<int, StaticTaskData> m_dicStaticTaskData;
    /// <summary>
    /// Subset with taskType 2, keyed by taskId.
    /// </summary>
    public readonly Dictionary<int, StaticTaskData> m_dicStaticAchievementData;
    /// <summary>
    /// Subset with taskType 3, keyed by taskId; rows with any other taskType exist only in the full
    /// task dictionary.
    /// </summary>
    public readonly Dictionary<int, StaticTaskData> m_dicStaticRecruitCondition;

    /// <summary>
    /// VIP数据表
    /// </summary>
    public readonly Dictionary<int, StaticVipData> m_dicStaticVIPData;
    #endregion

    // 构造函数
    public CoreStaticDataManager()
    {
        // The static flag is set before any table is loaded, so it reads true even if a later load
        // throws and the instance is never stored.
        m_bInited = true;

        // Readonly fields can only be assigned here, which is why the init methods that produce
        // several collections hand the extra ones back through out parameters instead of setting
        // fields themselves.
        m_dicStaticStarRewardData = InitStaticStarReward(out m_lstStaticStarRewardData, out m_lstStaticNoviceRewardData);
        m_dicStaticBattleRewardData = InitStaticBattleReward();
        m_dicStaticBattleSceneData = InitStaticBattleSceneData(out m_dicStaticNormalBattleData, out m_dicStaticEndlessBattleData, out m_dicStaticGuidanceBattleData);
        // Must stay after the battle reward load two lines up, because the grouping enumerates
        // m_dicStaticBattleRewardData; moved earlier it would enumerate a null field and throw
        // NullReferenceException.
        m_dicStaticBattleRewardGroupData = returnGroupBattleReward();
        // This and the next call also assign the public list fields DicStaticActivityECSpendData
        // and DicStaticActivityRMBSpendData as a side effect.
        m_dicStaticActivityECSpendData = InitStaticActivityECSpendData();
        m_dicStaticActivityRMBSpendData = InitStaticActivityRMBSSpendData();
        // The DicStaticActivityPowerData property reads key 301 out of the dictionary assigned
        // here.
        m_dicStaticActivityPowerData = InitStaticActivityPowerData();
        m_dicStaticConstantData = InitStaticConstantData();
        m_dicStaticRewardRatioData = InitStaticRewardRatioData();
        m_dicStaticRoleStoreData = InitStaticRoleStoreData();
        m_dicStaticVIPData = InitStaticVIPData();
        m_dicStaticSkillData = InitStaticSkillData();
        // Only rows whose start date falls in the current year and month at construction time are
        // kept, so this dictionary reflects the month in which the singleton was first created.
        m_dicStaticSignInData = InitStaticSignInData();
        m_dicStaticSignAddCost = InitStaticSignAddCost();
        m_dicStaticAudioData = InitStaticAudioData();
        m_dicStaticBattleSceneMonster = InitStaticBattleSceneMonster();
        m_dicStaticBattleSceneRoad = InitStaticBattleSceneRoad();
        m_dicStaticNpcData = InitStaticNpcData();
        m_dicStaticRole = InitRoleStaticData();
        m_dicStaticNeedMatieralData = InitStaticNeedMatieralData();
        m_dicStaticResourceData = InitStaticResourceData();
        m_dicStaticItemData = InitStaticItemData();
        m_dicStaticPropData = InitStaticPropData();
        m_dicStaticDropData = InitStaticDropData();
        // One pass over the road segment table yields the full dictionary plus the per-type lists
        // and the single Empty row.
        m_dicStaticRoadData = InitStaticRoadData(out m_dicStaticRoadData_Monster_Endless,
            out m_dicStaticRoadData_Item, out m_dicStaticRoadData_Boss, out m_StaticRoadData_Empty, out m_disStaticRoadData_Reward, out m_dicStaticRoadData_Monster_Battle);
        m_dicStaticErrorData = InitStaticErrorData();
        m_dicStaticDescriptionData = InitStaticDescriptionData();
        m_dicStaticMallData = InitStaticMallData();

        // 任务系统
        m_dicAllStaticTaskData = FieldParser.Parse<int, StaticTaskData>(GetStaticTXTData("TaskInfo"));
        // Must run after the line above; called before it, the foreach over m_dicAllStaticTaskData
        // would hit a null field.
        InitStaticTaskData(out m_dicStaticTaskData, out m_dicStaticAchievementData, out m_dicStaticRecruitCondition);
    }

    #region 实现单例模式

    /// <summary>
    /// Holds the one shared instance; stays null until the instance property is first read.
    /// </summary>
    private static CoreStaticDataManager m_instance = null;

    /// <summary>
    /// 静态数据管理类单例
    /// </summary>
    public static CoreStaticDataManager instance
    {
        // The first read constructs the manager and therefore pays for loading and parsing every
        // table; later reads return the same object.
        get
        {
           if (m_instance == null)
            {
                // The field is only assigned after the constructor returns, so if any table load
                // throws, m_instance stays null and the next read tries the whole construction
                // again.
                m_instance = new CoreStaticDataManager();
            }
            return m_instance;
        }
    }
    #endregion

    /// <summary>
    /// 多行表解析方法
    /// </summary>
    /// <typeparam name="T">待解析的文件格式</typeparam>
    /// <param name="tableName">非常规的需要解析的文件名</param>
    /// <returns>通过文件名存在当前类的一个私有变量中</returns>
    private T[] StaticMultiRowTableInit<T>(string tableName)
    {
        // Resources.Load returns null when no asset exists at "Form/" plus the name, so a missing
        // table surfaces here as a NullReferenceException on .text.
        string text = Resources.Load<TextAsset>("Form/" + tableName).text;

        // Logs the table name and its character count on each load, at warning level.
        Debug.LogWarning("tableName:" + tableName + "|||"+text.Length);
        // The DataTable is built from the whole text; its Count and row indexer drive the loop
        // below.
        DataTable table = new DataTable(text);

        // Equivalent to allocating a T array with one slot per table row.
        T[] t_arr = (T[])System.Activator.CreateInstance(typeof(T[]), new object[] { table.Count });

        for (var i = 0; i < t_arr.Length; ++i)
        {
            try
            {
                // Each row is turned into a T through a constructor of T that takes the row
                // object; a row that fails leaves its slot at the default value, null for
                // reference types.
                t_arr[i] = (T)System.Activator.CreateInstance(typeof(T), new object[] { table[i] });
            }
            catch(Exception e)
            {
                // Debug.Break pauses the editor player on a failed row, then the warning records
                // the exception message, the row index and the table name; the loop carries on
                // with the next row.
                Debug.Break();
                Debug.LogWarning("e   "+e.Message+"  i "+i+"  tableName   " + tableName);
            }
        }

        // The returned array always has table.Count slots, some of which may be unset when rows
        // failed to parse.
        return t_arr;
    }

    /// <summary>
    /// Same asset path as the other loaders, but returns the parsed DataTable so callers build
    /// their own row objects and pick the dictionary key.
    /// </summary>
    private DataTable GetStaticMultiRowTable(string tableName)
    {
        string text = Resources.Load<TextAsset>("Form/" + tableName).text;

        return new DataTable(text);
    }

    /// <summary>
    /// Returns the asset's raw bytes for FieldParser; a missing asset throws NullReferenceException
    /// here for the same reason as the text loader.
    /// </summary>
    private byte[] GetStaticTXTData(string tableName)
    {
        return Resources.Load<TextAsset>("Form/" + tableName).bytes;
    }

    #region 音频相关

    /// <summary>
    /// 活动/商店体力消耗数据初始化
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticActiviyECSpendData> InitStaticActivityECSpendData()
    {
        // Parses the whole spend table, then copies out a fixed key range into the public list.
        Dictionary<int, StaticActiviyECSpendData> p = FieldParser.Parse<int, StaticActiviyECSpendData>(GetStaticTXTData("ActivityECSpend"));
        List<StaticActiviyECSpendData> list = new List<StaticActiviyECSpendData>();
        // Keys 101 to 105 inclusive give five list entries; if any of these keys is absent, the
        // indexer throws KeyNotFoundException and construction of the manager fails.
        for (int i = 101; i <= 105; i++)
        {
            list.Add(p[i]);
        }
        // The list is assigned from inside the init method, while the constructor assigns the
        // dictionary returned below.
        DicStaticActivityECSpendData = list;

        return p;
    }
    /// <summary>
    /// 活动/商店体力赠送数据初始化
    /// </summary>
    /// <returns></returns>
    public StaticActiviyPowerData DicStaticActivityPowerData
    {
        // Always reads the row with key 301; if the power table has no such row, every read of
        // this property throws KeyNotFoundException.
        get { return m_dicStaticActivityPowerData[301]; }
    }
    private Dictionary<int, StaticActiviyPowerData> InitStaticActivityPowerData()
    {
        return FieldParser.Parse<int, StaticActiviyPowerData>(GetStaticTXTData("ActivityPower"));
    }
    /// <summary>
    /// 活动/商店人民币购买钻石消耗数据初始化
    /// </summary>
    /// <returns></returns>

    private Dictionary<int, StaticActiviyRMBSSpendData> InitStaticActivityRMBSSpendData()
    {
        // Parses the whole RMB spend table before copying out a fixed key range.
        Dictionary<int, StaticActiviyRMBSSpendData> p = FieldParser.Parse<int, StaticActiviyRMBSSpendData>(GetStaticTXTData("ActivityRMBSpend"));
        List<StaticActiviyRMBSSpendData> list=new List<StaticActiviyRMBSSpendData>();
        // Keys 201 to 206 inclusive give six list entries; a missing key throws
        // KeyNotFoundException and aborts construction.
        for (int i = 201; i <= 206; i++)
        {
            list.Add(p[i]);
        }
        DicStaticActivityRMBSpendData =list;
        return p;
    }

    /// <summary>
    /// 音效初始化
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticAudioData> InitStaticAudioData()
    {
        byte[] textFile = GetStaticTXTData("AudioResource");
        return FieldParser.Parse<int, StaticAudioData>(textFile);
    }
    /// <summary>
    /// 检查是否包含当前searchID的数据
    /// </summary>
    /// <param name="id">查找ID</param>
    /// <returns>旧的方法<指定id的音频是否存在></returns>
    public bool CheckAudio(int id)
    {
        // Used by GetAudioByID as its guard, so a lookup costs one ContainsKey and one indexer
        // access.
        return this.m_dicStaticAudioData.ContainsKey(id);
    }
    /// <summary>
    /// 获取指定id的音频
    /// </summary>
    /// <param name="id">查找ID</param>
    /// <returns>StaticAudioData</returns>
    public StaticAudioData GetAudioByID(int id)
    {
        // On a miss, logs the id and returns null, so callers must null-check the result.
        if (this.CheckAudio(id))
        {
            return this.m_dicStaticAudioData[id];
        }
        Debug.Log(string.Format("Cant find is Audio : {0}", id));
        return null;
    }

    /// <summary>
    /// 加载指定id的音频资源
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public AudioClip GetResourcesAudioById(int id)
    {
        // Whatever this assertion does on failure, the indexer on the next line throws
        // KeyNotFoundException for a missing id, so this method never returns null for an unknown
        // id.
        UnityAssert.Assert(this.m_dicStaticAudioData.ContainsKey(id), string.Format("找不到这个资源'{0}'，策划干毛线呢！", id));
        // The clip path is "Audio/" plus the row's audioName; Resources.Load returns null when no
        // clip exists at that path.
        return Resources.Load<AudioClip>("Audio/" + m_dicStaticAudioData[id].audioName);
    }

    #endregion

    #region 主场景战斗相关

    private Dictionary<int, StaticBattleRewardData> InitStaticBattleReward()
    {
        // Keys come from the parsed table; m_dicStaticBattleRewardGroupData is derived from this
        // dictionary afterwards.
        return FieldParser.Parse<int, StaticBattleRewardData>(GetStaticTXTData("BattleReward"));
    }

    /// <summary>
    /// 处理奖励数据并分组
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, List<StaticBattleRewardData>> returnGroupBattleReward()
    {
        // Builds a map from groupId to all reward rows in that group; for example rows 10 and 11
        // with groupId 3 end up as the list [row 10, row 11] under key 3.
        Dictionary<int, List<StaticBattleRewardData>> dit = new Dictionary<int, List<StaticBattleRewardData>>();

        foreach (KeyValuePair<int, StaticBattleRewardData> kv in m_dicStaticBattleRewardData)
        {
            // The first row seen for a group creates its list and later rows append to it, so list
            // order follows the reward dictionary's enumeration order.
            if (dit.ContainsKey(kv.Value.groupId))
            {
                dit[kv.Value.groupId].Add(kv.Value);
            }
            else
            {
                List<StaticBattleRewardData> _list = new List<StaticBattleRewardData>();
                _list.Add(kv.Value);
                dit.Add(kv.Value.groupId, _list);
            }
        }
        // Groups with no rows never appear as keys, so callers should check ContainsKey before
        // indexing.
        return dit;
    }

    /// <summary>
    /// 检查是否存在 奖励关卡数据
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    private bool CheckBattleReward(int _id)
    {
        return this.m_dicStaticBattleRewardData.ContainsKey(_id);
    }
    /// <summary>
    /// 根据id获取 奖励关卡数据
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public StaticBattleRewardData GetBattleRewardById(int _id)
    {
        // Logs and returns null when the id is absent instead of throwing.
        if (this.CheckBattleReward(_id))
        {
            return this.m_dicStaticBattleRewardData[_id];
        }
        Debug.Log(string.Format("Cant find is battle reward : {0}", _id));
        return null;
    }
    /// <summary>
    /// 战斗地图路线
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticBattleRoadMap> InitStaticBattleSceneRoad()
    {
        // Each DataTable row becomes one StaticBattleRoadMap keyed by that object's own Id.
        DataTable dt = GetStaticMultiRowTable("BattleRoadMap");

        Dictionary<int, StaticBattleRoadMap> dic = new Dictionary<int, StaticBattleRoadMap>();

        for (int i = 0; i < dt.Count; i++)
        {
            StaticBattleRoadMap _map = new StaticBattleRoadMap(dt[i]);
            // Dictionary.Add throws ArgumentException if two rows share an Id, which aborts
            // construction of the manager.
            dic.Add(_map.Id, _map);
        }
        return dic;
    }

    /// <summary>
    /// 检查路线
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private bool CheckRoad(int id)
    {
        return this.m_dicStaticBattleSceneRoad.ContainsKey(id);
    }
    /// <summary>
    /// 根据id 获取路线
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public StaticBattleRoadMap GetBattleRoadByID(int id)
    {
        // Logs and returns null for an unknown road id.
        if (this.CheckRoad(id))
        {
            return this.m_dicStaticBattleSceneRoad[id];
        }
        Debug.Log(string.Format("Cant find is battle road : {0}", id));
        return null;
    }
    /// <summary>
    /// 战斗怪物数据
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticBattleRoadMonster> InitStaticBattleSceneMonster()
    {
        // Each row becomes one StaticBattleRoadMonster keyed by its Id.
        DataTable dt = GetStaticMultiRowTable("BattleRoadMonster");

        Dictionary<int, StaticBattleRoadMonster> dic = new Dictionary<int, StaticBattleRoadMonster>();

        for (int i = 0; i < dt.Count; i++)
        {
            StaticBattleRoadMonster _monster = new StaticBattleRoadMonster(dt[i]);
            // A duplicate Id throws ArgumentException here and stops the manager from being built.
            dic.Add(_monster.Id, _monster);
        }
        return dic;
    }

    /// <summary>
    /// 检查怪物数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private bool CheckBattleMonster(int id)
    {
        return this.m_dicStaticBattleSceneMonster.ContainsKey(id);
    }
    /// <summary>
    /// 通过id获取怪物数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public StaticBattleRoadMonster GetBattleMonsterByID(int id)
    {
        // Logs and returns null for an unknown monster id.
        if (this.CheckBattleMonster(id))
        {
            return this.m_dicStaticBattleSceneMonster[id];
        }
        Debug.Log(string.Format("Cant find is battle monster : {0}", id));
        return null;
    }

    /// <summary>
    /// 战斗场次数据
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticBattleSceneData> InitStaticBattleSceneData(out List<StaticBattleSceneData> _normal, out List<StaticBattleSceneData> _endless, out List<StaticBattleSceneData> _guidance)
    {
        // All three out lists are created before parsing, so each is non-null even when the table
        // has no matching rows.
        _normal = new List<StaticBattleSceneData>();
        _endless = new List<StaticBattleSceneData>();
        _guidance = new List<StaticBattleSceneData>();

        // The full scene table is returned unchanged; the lists below only hold references to the
        // same row objects.
        Dictionary<int, StaticBattleSceneData> d = FieldParser.Parse<int, StaticBattleSceneData>(GetStaticTXTData("BattleScene"));

        // Each scene's integer type is tested against all three battle types independently; a
        // scene matching none of them stays only in the returned dictionary.
        foreach (StaticBattleSceneData sbsd in d.Values)
        {
            if (sbsd.type == (int)eBattleType.NormalBattle)
            {
                _normal.Add(sbsd);
            }
            if (sbsd.type == (int)eBattleType.EndlessBattle)
            {
                _endless.Add(sbsd);
            }
            if (sbsd.type == (int)eBattleType.GuidanceBattle)
            {
                _guidance.Add(sbsd);
            }
        }

        // The caller keeps this dictionary and the three lists side by side, so looking a scene up
        // by id or by type yields the same object.
        return d;
    }

    /// <summary>
    /// 检查战斗数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private bool CheckBattle(int id)
    {
        // Guard for GetBattleByID, which logs and returns null on a miss.
        return this.m_dicStaticBattleSceneData.ContainsKey(id);
    }
    /// <summary>
    /// 通过id获取
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public StaticBattleSceneData GetBattleByID(int id)
    {
        if (this.CheckBattle(id))
        {
            return this.m_dicStaticBattleSceneData[id];
        }
        Debug.Log(string.Format("Cant find is battle : {0}", id));
        return null;
    }
    #endregion

    #region 常量数据
    /// <summary>
    /// 常量初始化
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticConstantData> InitStaticConstantData()
    {
        // Parsed as a plain id-to-row dictionary; no lookup helper reads it here, so consumers
        // index the field directly.
        return FieldParser.Parse<int, StaticConstantData>(GetStaticTXTData("ConstantData"));
    }
    #endregion

    #region 描述数据

    /// <summary>
    /// 描述初始化
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticDescriptionData> InitStaticDescriptionData()
    {
        // Description rows keyed by the id parsed from the table.
        byte[] textFile = GetStaticTXTData("Description");
        return FieldParser.Parse<int, StaticDescriptionData>(textFile);
    }
    /// <summary>
    /// 检查是否包含描述填表数据
    /// </summary>
    /// <param name="id">ID筛选条件</param>
    /// <returns>旧的方法<该id是否存在></returns>
    public bool CheckDescription(int id)
    {
        return this.m_dicStaticDescriptionData.ContainsKey(id);
    }

    /// <summary>
    /// 返回指定id的具体填表数据描述
    /// </summary>
    /// <param name="id">筛选条件</param>
    /// <returns>StaticDescriptionData</returns>
    public StaticDescriptionData GetDescriptionByID(int id)
    {
        // Logs and returns null when the description id is absent.
        if (this.CheckDescription(id))
        {
            return this.m_dicStaticDescriptionData[id];
        }
        Debug.Log(string.Format("Cant find is description : {0}", id));
        return null;
    }
    #endregion

    #region 掉落数据

    /// <summary>
    /// Builds and returns a fresh dictionary on every call without touching m_dicStaticDropData,
    /// which only the constructor assigns.
    /// </summary>
    public Dictionary<int, StaticDropGroupData> InitStaticDropData()
    {
        Dictionary<int, StaticDropGroupData> d = new Dictionary<int, StaticDropGroupData>();

        DataTable dt = GetStaticMultiRowTable("DropGroup");

        for (int i = 0; i < dt.Count; i++)
        {
            StaticDropGroupData _sdgd = new StaticDropGroupData(dt[i]);
            // Keyed by each parsed row's id; a repeated id throws ArgumentException.
            d.Add(_sdgd.id, _sdgd);
        }
        return d;
    }

    /// <summary>
    /// 检索是否存在 掉落组填表数据
    /// </summary>
    /// <returns>旧方法<是否存在指定掉落组ID的数据></returns>
    public bool CheckDrop(int id)
    {
        return this.m_dicStaticDropData.ContainsKey(id);
    }

    /// <summary>
    /// 检索ID的信息
    /// </summary>
    /// <param name="id">ID的值</param>
    /// <returns>StaticDropGroupData ID对应的掉落组数据-旧方法</returns>
    public StaticDropGroupData GetDropDataByID(int id)
    {
        // Logs and returns null for an unknown drop group id.
        if (this.CheckDrop(id))
        {
            return this.m_dicStaticDropData[id];
        }
        Debug.Log(string.Format("Cant find is drop : {0}", id));
        return null;
    }
    #endregion

    #region 错误数据
    /// <summary>
    /// 错误码静态表初始化
    /// </summary>
    /// <returns></returns>
    private Dictionary<UInt16, StaticErrorData> InitStaticErrorData()
    {
        // Error codes use UInt16 keys, so callers must pass a ushort value for the lookup to
        // match.
        return FieldParser.Parse<UInt16, StaticErrorData>(GetStaticTXTData("ErrorInfo"));
    }
    /// <summary>
    /// 检查是否包含指定id：searchID 的填表数据
    /// </summary>
    /// <param name="id">查找ID</param>
    /// <returns>指定id的数据是否包含</returns>
    public bool CheckErrorData(UInt16 id)
    {
        return this.m_dicStaticErrorData.ContainsKey(id);
    }
    /// <summary>
    /// 获取指定id错误码数据对应的文本数据
    /// </summary>
    /// <param name="id">查找ID</param>
    /// <returns>对应StaticErrorData.text</returns>
    public string GetErrorTextById(UInt16 id)
    {
        // A hit returns that row's text field directly.
        if (CheckErrorData(id))
        {
            return this.m_dicStaticErrorData[id].text;
        }
        // 用于调试取到的错误码文本，如果没取到也不必整个报文都取消异常
        Debug.Log(string.Format("Cant find is error text : {0}", id));

        // On a miss, a fixed fallback message is returned instead of null, so callers can display
        // the result without a null check.
        return "网络异常";
    }
    #endregion

    #region   道具数据
    /// <summary>
    /// 道具填表数据初始化
    /// </summary>
    /// <returns>旧方法<每一行的数据>采用StaticItemData[i].Item[各个字段]方式索引</returns>
    private Dictionary<int, StaticItemData> InitStaticItemData()
    {
        // Item rows keyed by the id parsed from the ItemInfo table.
        return FieldParser.Parse<int, StaticItemData>(GetStaticTXTData("ItemInfo"));
    }
    /// <summary>
    /// 判断是否包含指定id的道具
    /// </summary>
    /// <param name="id">id对应道具填表数据id字段</param>
    /// <returns>是否存在指定道具填表数据</returns>
    public bool CheckItem(int id)
    {
        return this.m_dicStaticItemData.ContainsKey(id);
    }
    /// <summary>
    /// 根据id获取道具填表数据
    /// </summary>
    /// <param name="id">查找条件</param>
    /// <returns>StaticItemData</returns>
    public StaticItemData GetItemByID(int id)
    {
        // Logs and returns null for an unknown item id.
        if (this.CheckItem(id))
        {
            return this.m_dicStaticItemData[id];
        }
        Debug.Log(string.Format("Cant find is item : {0}", id));
        return null;
    }
    #endregion

    #region 商城数据
    /// <summary>
    /// 商城填表数据初始化
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticMallData> InitStaticMallData()
    {
        byte[] text = GetStaticTXTData("mallInfo");
        // Mall rows keyed by the id parsed from the table.
        return FieldParser.Parse<int, StaticMallData>(text);
    }
    /// <summary>
    /// 检查是否包含指定id的数据
    /// </summary>
    /// <param name="id">筛选条件</param>
    /// <returns>是否包含指定id的数据</returns>
    public bool CheckMall(int id)
    {
        return this.m_dicStaticMallData.ContainsKey(id);
    }
    /// <summary>
    /// 返回指定id的填表数据
    /// </summary>
    /// <param name="id">填表数据id</param>
    /// <returns>StaticMallData</returns>
    public StaticMallData GetMallInfoByID(int id)
    {
        // Logs and returns null for an unknown mall id.
        if (this.CheckMall(id))
        {
            return this.m_dicStaticMallData[id];
        }
        Debug.Log(string.Format("Cant find is mall : {0}", id));
        return null;
    }
    #endregion

    #region 需要材料数据
    /// <summary>
    /// 需要材料数据初始化
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticNeedMaterials> InitStaticNeedMatieralData()
    {
        // One dictionary serves both level and star material lookups below; the only difference is
        // how the key is derived.
        return FieldParser.Parse<int, StaticNeedMaterials>(GetStaticTXTData("NeedMaterials"));
    }
    /// <summary>
    /// 检查指定级别提升需要的材料数据
    /// </summary>
    /// <param name="id">指定级别</param>
    /// <returns></returns>
    public bool CheckMatieralLevel(int id)
    {
        // Checks the raw key only; GetLevelMatieralByID shifts its argument before calling this.
        return m_dicStaticNeedMatieralData.ContainsKey(id);
    }
    /// <summary>
    /// 获取指定级别提升需要的 充魔材料数据
    /// </summary>
    /// <param name="id">指定级别</param>
    /// <returns></returns>
    public StaticNeedMaterials GetLevelMatieralByID(int level)
    {
        // The table is keyed one below the requested level: asking for level 5 looks up key 4, and
        // level 0 looks up key -1.
        int _level = level - 1;
        if (this.CheckMatieralLevel(_level))
        {
            return this.m_dicStaticNeedMatieralData[_level];
        }
        // The logged number is the shifted key, not the level passed in.
        Debug.Log(string.Format("Cant find is Matieral level : {0}", _level));
        return null;
    }

    /// <summary>
    /// 获取指定星级提升需要的 充魔材料数据
    /// </summary>
    /// <param name="id">指定星级</param>
    /// <returns></returns>
    public StaticNeedMaterials GetStarMatieralByID(int id)
    {
        // Star lookups use the id as is, with no shift, against the same dictionary as the level
        // lookups.
        if (this.CheckMatieralLevel(id))
        {
            return this.m_dicStaticNeedMatieralData[id];
        }
        Debug.Log(string.Format("Cant find is Matieral star : {0}", id));
        return null;
    }
    #endregion

    #region  NPC 静态数据（NPC填表数据）
    /// <summary>
    /// 初始化NPC表数据
    /// </summary>
    /// <returns>NPC填表所有数据:c#泛型语法</returns>
    private Dictionary<int, StaticNpcData> InitStaticNpcData()
    {
        // NPC rows keyed by the id parsed from the NpcInfo table.
        return FieldParser.Parse<int, StaticNpcData>(GetStaticTXTData("NpcInfo"));
    }
    /// <summary>
    /// 判定是否按指定id索引包含静态数据
    /// </summary>
    /// <param name="id">筛选条件</param>
    /// <returns>数据是否包含</returns>
    public bool CheckNpc(int id)
    {
        return this.m_dicStaticNpcData.ContainsKey(id);
    }
    /// <summary>
    /// 获取指定取值id的Npc静态数据一行
    /// </summary>
    /// <param name="id">筛选条件</param>
    /// <returns>StaticNpcData[i] 对应NPC填表数据的一行</returns>
    public StaticNpcData GetNpcByID(int id)
    {
        // Logs and returns null for an unknown NPC id.
        if (this.CheckNpc(id))
        {
            return this.m_dicStaticNpcData[id];
        }
        Debug.Log(string.Format("Cant find is npc : {0}", id));
        return null;
    }
    #endregion

    #region 道具静态数据(道具填表数据)

    /// <summary>
    /// 初始化道具表数据
    /// </summary>
    /// <returns>C#泛型语法</returns>

    private Dictionary<int, StaticPropData> InitStaticPropData()
    {
        // Prop rows keyed by the id parsed from the PropInfo table.
        return FieldParser.Parse<int, StaticPropData>(GetStaticTXTData("PropInfo"));
    }
    /// <summary>
    /// 检查是否包含静态数据
    /// </summary>
    /// <param name="id">检索条件</param>
    /// <returns>旧方法<指定id的道具数据是否包含></returns>
    public bool CheckProp(int id)
    {
        return this.m_dicStaticPropData.ContainsKey(id);
    }
    /// <summary>
    /// 获取指定id的道具填表数据
    /// </summary>
    /// <param name="id">筛选条件</param>
    /// <returns>StaticPropData</returns>
    public StaticPropData GetPropByID(int id)
    {
        // Logs and returns null for an unknown prop id.
        if (this.CheckProp(id))
        {
            return this.m_dicStaticPropData[id];
        }
        Debug.Log(string.Format("Cant find is prop : {0}", id));
        return null;
    }
    #endregion

    #region 资源静态数据
    /// <summary>
    /// 初始化资源填表数据
    /// </summary>
    /// <returns></returns>
    private Dictionary<UInt32, StaticResourceData> InitStaticResourceData()
    {
        // Resource rows use UInt32 keys, which is why both overloads below end up querying with a
        // uint.
        return FieldParser.Parse<UInt32, StaticResourceData>(GetStaticTXTData("Resource"));
    }
    /// <summary>
    /// 判定是否存在指定id的资源填表数据
    /// </summary>
    /// <param name="id">，id值即resource数据表的id字段</param>
    /// <returns>旧方法<指定id的资源数据是否包含></returns>
    public bool CheckResource(UInt32 id)
    {
        return this.m_dicStaticResourceData.ContainsKey(id);
    }

    /// <summary>
    /// The uint overload looks the id up directly, logging and returning null on a miss.
    /// </summary>
    public StaticResourceData GetResourceById(UInt32 id)
    {
        if (this.CheckResource(id))
        {
            return this.m_dicStaticResourceData[id];
        }
        Debug.Log(string.Format("Cant find is resource : {0}", id));
        return null;
    }

    /// <summary>
    /// The int overload converts the id to uint before the lookup.
    /// </summary>
    public StaticResourceData GetResourceById(int _id)
    {
        // The cast is unchecked by default, so a negative id wraps around: -1 becomes 4294967295
        // and will normally find no row.
        UInt32 id = (UInt32)_id;
        if (this.CheckResource(id))
        {
            return this.m_dicStaticResourceData[id];
        }
        Debug.Log(string.Format("Cant find is resource : {0}", id));
        return null;
    }
    #endregion

    #region 比例
    /// <summary>
    /// 比例表初始化
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticRewardRatioData> InitStaticRewardRatioData()
    {
        // Ratio rows keyed by the id parsed from the table; no lookup helper reads this field
        // here.
        return FieldParser.Parse<int, StaticRewardRatioData>(GetStaticTXTData("RewardRatio"));
    }
    #endregion

    #region  地图数据

    /// <summary>
    /// 初始化 节点数据表
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticRoadData> InitStaticRoadData(out List<StaticRoadData> _monsterDic, out List<StaticRoadData> _itemDic, out List<StaticRoadData> _bossDic, out StaticRoadData _emptyData, out List<StaticRoadData> _reward, out List<StaticRoadData> _battleMonster)
    {
        // One pass over the road segment table builds the full dictionary and sorts rows into
        // per-type collections.
        DataTable dtRoadTable = GetStaticMultiRowTable("RoadSegment");

        Dictionary<int, StaticRoadData> dic = new Dictionary<int, StaticRoadData>();
        _monsterDic = new List<StaticRoadData>();
        _itemDic = new List<StaticRoadData>();
        _bossDic = new List<StaticRoadData>();
        // The Empty slot starts as a new default StaticRoadData, so it is non-null even when no
        // row has the Empty type.
        _emptyData = new StaticRoadData();
        _reward = new List<StaticRoadData>();
        _battleMonster = new List<StaticRoadData>();

        for (int i = 0; i < dtRoadTable.Count; i++)
        {
            StaticRoadData _sdg = new StaticRoadData(dtRoadTable[i]);
            // Keyed by n_RoadID; a repeated id throws ArgumentException and aborts construction.
            dic.Add(_sdg.n_RoadID,_sdg);
            // The type checks are independent, so a row goes into every collection whose type it
            // matches and into none if its type is not listed.
            if (_sdg.roadType == eRoadType.EndlessMonster)
            {
                _monsterDic.Add(_sdg);
            }
            if (_sdg.roadType == eRoadType.Item)
            {
                _itemDic.Add(_sdg);
            }
            if (_sdg.roadType == eRoadType.Boss)
            {
                _bossDic.Add(_sdg);
            }
            if (_sdg.roadType == eRoadType.Empty)
            {
                // Only one Empty row is kept: if several rows have this type, the last one read
                // replaces the earlier ones.
                _emptyData=_sdg;
            }
            if(_sdg.roadType==eRoadType.Reward)
            {
                _reward.Add(_sdg);
            }
            if (_sdg.roadType == eRoadType.BattleMonster)
            {
                _battleMonster.Add(_sdg);
            }
        }
        // The list-typed out parameters hold the same objects as the dictionary, so reading a row
        // through either gives the same instance.
        return dic;
    }


    /// <summary>
    /// 检查地图数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private bool CheckRoadData(int id)
    {
        return this.m_dicStaticRoadData.ContainsKey(id);
    }
    /// <summary>
    /// 通过ID获取 地图数据
    /// </summary>
    /// <param name="id">查找ID</param>
    /// <returns>旧方法<指定id的道路数据></returns>
    public StaticRoadData GetRoadDataByID(int id)
    {
        // Logs and returns null for an unknown road segment id.
        if (this.CheckRoadData(id))
        {
            return this.m_dicStaticRoadData[id];
        }
        Debug.Log(string.Format("Cant find is road segment : {0}", id));
        return null;
    }

    #endregion

    #region 角色数据
    /// <summary>
    /// 角色静态数据初始化
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticRoleData> InitRoleStaticData()
    {
        // Role rows keyed by the id parsed from the RoleInfo table.
        return FieldParser.Parse<int, StaticRoleData>(GetStaticTXTData("RoleInfo"));
    }
    /// <summary>
    /// 检查是否存在角色信息
    /// </summary>
    /// <param name="id">id查询条件</param>
    /// <returns>指定id的角色数据</returns>
    public bool CheckRole(int id)
    {
        return this.m_dicStaticRole.ContainsKey(id);
    }
    /// <summary>
    /// 获取指定查询条件角色填表数据一行
    /// </summary>
    /// <param name="id">查询条件id</param>
    /// <returns>StaticRoleData</returns>
    public StaticRoleData GetRoleByID(int id)
    {
        // Logs and returns null for an unknown role id.
        if (this.CheckRole(id))
        {
            return this.m_dicStaticRole[id];
        }
        Debug.Log(string.Format("Cant find is role : {0}", id));
        return null;
    }
    #endregion

    #region 角色商店数据
    /// <summary>
    /// 角色商店初始化
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticRoleStoreData> InitStaticRoleStoreData()
    {
        // Role store rows keyed by the id parsed from the table; no lookup helper reads this field
        // here.
        return FieldParser.Parse<int, StaticRoleStoreData>(GetStaticTXTData("RoleStore"));
    }
    #endregion

    #region 签到加倍消耗
    /// <summary>
    /// 签到加倍随机奖励静态表初始化
    /// </summary>
    /// <returns></returns>
    /// 
    private Dictionary<UInt16, StaticSignAddCost> InitStaticSignAddCost()
    {
        // Unlike every other table, this asset is loaded from the root of Resources rather than
        // the "Form/" folder, and it uses UInt16 keys.
        return FieldParser.Parse<UInt16, StaticSignAddCost>(Resources.Load<TextAsset>("SigninAddCost").bytes);
    }
    /// <summary>
    /// 检查是否存在
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool CheckSignAddCost(UInt16 id)
    {
        return this.m_dicStaticSignAddCost.ContainsKey(id);
    }
    /// <summary>
    /// 获取 静态表数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public StaticSignAddCost GetSignAddCostById(UInt16 id)
    {
        // Logs and returns null when the UInt16 id is absent.
        if (this.CheckSignAddCost(id))
        {
            return this.m_dicStaticSignAddCost[id];
        }
        Debug.Log("can not find SignAddCost is: {0} " + id);
        return null;
    }
    #endregion

    #region 签到数据
    /// <summary>
    /// 签到填表数据初始化
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticSignInData> InitStaticSignInData()
    {
        // Only rows that start in the current year and month are copied into this dictionary; the
        // parsed table is discarded after the loop.
        Dictionary<int, StaticSignInData> monthSigninModel = new Dictionary<int, StaticSignInData>();

        Dictionary<int, StaticSignInData> SigninModel = FieldParser.Parse<int, StaticSignInData>(GetStaticTXTData("SignInReward"));

        foreach (var item in SigninModel.Values)
        {
            string _date = item.startDate;

            // startDate is split on '-', taking the first part as the year and the second as the
            // month; a value without a '-' throws IndexOutOfRangeException and a non-numeric part
            // throws FormatException at the int.Parse below.
            string _date_year = _date.Split('-')[0];
            string _date_month = _date.Split('-')[1];

            // DateTime.Now is read at construction, so the kept rows are the ones for the local
            // month in which the singleton was first built.
            if (int.Parse(_date_year) == DateTime.Now.Year)
            {
                if (int.Parse(_date_month) == DateTime.Now.Month)
                {
                    // The kept rows are keyed by their day field, not by their table id, so two
                    // rows for the same day in the same month throw ArgumentException.
                    monthSigninModel.Add(item.day, item); 
                }
            }
        }
        return monthSigninModel;
    }
    /// <summary>
    /// 检查是否包含指定id的签到数据
    /// </summary>
    /// <param name="id">指定ID</param>
    /// <returns>旧方式<指定id的签到填表数据></returns>
    public bool CheckSignIn(int id)
    {
        return this.m_dicStaticSignInData.ContainsKey(id);
    }

    /// <summary>
    /// 获取指定id的签到数据
    /// </summary>
    /// <param name="id">筛选条件</param>
    /// <returns>StaticSignInData数据类（表数据一行）可以包含静态签到数据</returns>
    public StaticSignInData GetSignInByID(int id)
    {
        // The id here is the day key from the filtered dictionary; an unknown day logs and returns
        // null.
        if (this.CheckSignIn(id))
        {
            return this.m_dicStaticSignInData[id];
        }
        Debug.Log(string.Format("Cant find is signin : {0}", id));
        return null;
    }
    #endregion

    #region 技能数据
    /// <summary>
    /// 技能表数据初始化
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticSkillData> InitStaticSkillData()
    {
        // Skill rows are read through DataTable and keyed by each row's n_skillID.
        DataTable dt = GetStaticMultiRowTable("Skill");

        Dictionary<int, StaticSkillData> dic = new Dictionary<int, StaticSkillData>();

        for (int i = 0; i < dt.Count; i++)
        {
            StaticSkillData _sskd = new StaticSkillData(dt[i]);
            // A repeated n_skillID throws ArgumentException and stops construction.
            dic.Add(_sskd.n_skillID, _sskd);
        }
        return dic;
    }
    /// <summary>
    /// 检查是否包含指定id的技能数据
    /// </summary>
    /// <param name="id">指定skill的constData字段</param>
    /// <returns>旧方法<指定id的技能是否包含></returns>
    public bool CheckSkill(int id)
    {
        return this.m_dicStaticSkillData.ContainsKey(id);
    }
    /// <summary>
    /// 获取指定id的技能数据
    /// </summary>
    /// <param name="id">筛选条件</param>
    /// <returns>StaticSkillData:skill</returns>
    public StaticSkillData GetSkillInfoByID(int id)
    {
        if (this.CheckSkill(id))
        {
            return this.m_dicStaticSkillData[id];
        }
        // A missing skill is logged at warning level, unlike the other lookups, before null is
        // returned.
        Debug.LogWarning(string.Format("Cant find is skill : {0}", id));

        return null;
    }
    #endregion

    #region 奖励数据表
    /// <summary>
    /// 初始化星级奖励表
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticStarRewardData> InitStaticStarReward(out List<StaticStarRewardData> _starReward, out List<StaticStarRewardData> _noviceReward)
    {
        // The full star reward table is returned; the two out lists partition its rows by star
        // count.
        Dictionary<int, StaticStarRewardData> d = FieldParser.Parse<int, StaticStarRewardData>(GetStaticTXTData("BattleStarReward"));
        _starReward = new List<StaticStarRewardData>();
        _noviceReward = new List<StaticStarRewardData>();

        foreach (var item in d.Values)
        {
            // A starNumber of 0 marks a novice reward; any other value, including a negative one,
            // goes to the star list.
            if (item.starNumber == 0)
            {
                _noviceReward.Add(item);
            }
            else
            {
                _starReward.Add(item);
            }
        }

        return d;
    }
    /// <summary>
    /// 检查是否存在奖励数据
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    private bool CheckStarReward(int _id)
    {
        // Guard for GetStarRewardById, checked against the full dictionary rather than either
        // list.
        return this.m_dicStaticStarRewardData.ContainsKey(_id);
    }
    /// <summary>
    /// 根据id 获取奖励类数据
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public StaticStarRewardData GetStarRewardById(int _id)
    {
        // Logs and returns null for an unknown star reward id.
        if (this.CheckStarReward(_id))
        {
            return this.m_dicStaticStarRewardData[_id];
        }
        Debug.Log(string.Format("Cant find is star reward : {0}", _id));
        return null;
    }
    #endregion

    #region 任务表数据
    /// <summary>
    /// 初始化任务表数据
    /// </summary>
    /// <returns></returns>
    private void InitStaticTaskData(out Dictionary<int, StaticTaskData> dic_Task, out Dictionary<int, StaticTaskData> dic_Achievemen, out Dictionary<int, StaticTaskData> dic_Recruit)
    {
        // All three dictionaries are created up front, so each is non-null even when no task has
        // its type.
        dic_Task = new Dictionary<int, StaticTaskData>();
        dic_Achievemen = new Dictionary<int, StaticTaskData>();
        dic_Recruit = new Dictionary<int, StaticTaskData>();

        foreach (var item in m_dicAllStaticTaskData.Values)
        {
            // The continue after each match skips the remaining checks; a row whose type is 1, 2
            // or 3 goes into exactly one subset.
            if (item.taskType == 1)//TaskInfo表中taskType字段1表示任务数据
            {
                // Keyed by taskId; two type 1 rows with the same taskId throw ArgumentException.
                dic_Task.Add(item.taskId,item); continue;
            }
            if (item.taskType == 2)//通过2表示成就
            {
                dic_Achievemen.Add(item.taskId, item); continue;
            }
            if (item.taskType == 3)//通过3表示招募条件
            {
                dic_Recruit.Add(item.taskId, item); continue;
            }
        }
    }
    public bool CheckTaskData(int id)
    {
        // Checks the full task table, so ids of tasks, achievements, recruit conditions and any
        // other type all count as present.
        return this.m_dicAllStaticTaskData.ContainsKey(id);
    }
    public StaticTaskData GetTaskDataById(int id)
    {
        // Returns rows of any task type; logs and returns null when the id is not in the full
        // table.
        if (this.CheckTaskData(id))
        {
            return this.m_dicAllStaticTaskData[id];
        }
        Debug.Log(string.Format("Cant find is error task data : {0}", id));
        return null;
    }
    #endregion

    #region vip静态数据
    /// <summary>
    /// vip表初始化
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, StaticVipData> InitStaticVIPData()
    {
        // VIP rows keyed by the id parsed from the vipInfo table; no lookup helper reads this
        // field here.
        return FieldParser.Parse<int, StaticVipData>(GetStaticTXTData("vipInfo"));
    }
    #endregion
}
