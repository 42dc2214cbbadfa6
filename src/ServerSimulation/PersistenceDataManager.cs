/*
 * Keeps one local player record as JSON in player.json under the persistent data path. Player
 * loads it on first use, and again whenever the computed path differs from the loaded one.
 * GetPlayerData ignores its key and returns that same record. Refresh resets the daily counters on
 * a new calendar day and adds offline stamina recovery to power and the recovery timestamp. Save
 * writes the whole record back. POPlayerData's energyCan and money setters add spending and
 * top-ups to daily counters only for the record held in player.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using PersistenceData;
using ServerSimulation;
using UnityEngine;

/// <summary>
/// 单机存档：本地唯一玩家，保存在 persistentDataPath 下的 JSON 文件
/// </summary>
public static class PersistenceDataManager
{
    public const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
    internal static POPlayerData player;
    private static string loadedFile;
    /// <summary>
    /// New player ids count up from 10001 within one run. The counter is not part of the record, so
    /// it starts over after a relaunch.
    /// </summary>
    private static int lastId = 10000;

    private static string SaveFile
    {
        get { return Path.Combine(Application.persistentDataPath, "player.json"); }
    }

    public static POPlayerData Player
    {
        get
        {
            if (player == null || loadedFile != SaveFile)
            {
                Load();
            }
            return player;
        }
    }

    public static POPlayerData GetPlayerData(string key)
    {
        return Player;
    }

    //读存档，没有存档则创建新玩家
    public static void Load()
    {
        loadedFile = SaveFile;
        // When no file exists, a new player is created in memory only; nothing is written until
        // Save.
        player = File.Exists(loadedFile) ? JsonMapper.ToObject<POPlayerData>(File.ReadAllText(loadedFile)) : NewPlayer();
    }

    public static void Save()
    {
        // Writes to the path recorded by the last Load, so Player or Load must have run first.
        Directory.CreateDirectory(Path.GetDirectoryName(loadedFile));
        File.WriteAllText(loadedFile, JsonMapper.ToJson(player));
    }

    //每次请求前：新的一天重置每日数据，离线恢复的体力记入存档
    public static void Refresh()
    {
        POPlayerData p = Player;
        DateTime now = DateTime.Now;
        string today = now.ToString("yyyy-MM-dd");
        // Compares local-time date strings. A new day replaces all 16 daily counters with zeros.
        if (p.dailyDate != today)
        {
            p.dailyData = new int[16];
            p.dailyDate = today;
        }
        DateTime last = DateTime.Parse(p.recoveryTime);
        int power = ParkourManager.getPlayerManager().calculateRecoveryPower(p.power, p.maxPower, last);
        if (power >= p.maxPower)
        {//体力满时不计时
            p.recoveryTime = now.ToString(TIME_FORMAT);
        }
        else if (power > p.power)
        {
            // When stamina grew but is not full, the timestamp moves forward by whole intervals
            // only, so partial progress is kept. If the interval were 300 s, gaining 2 points
            // would move recoveryTime 600 s past its old value.
            p.recoveryTime = last.AddSeconds(CONST_DATA.TIME_ENARGY_INTERVAL * (power - p.power)).ToString(TIME_FORMAT);
        }
        // Power is never lowered here.
        p.power = Math.Max(p.power, power);
    }

    private static POPlayerData NewPlayer()
    {
        CoreStaticDataManager data = CoreStaticDataManager.instance;
        StaticVipData vip = data.m_dicStaticVIPData[0];
        POPlayerData p = new POPlayerData();
        p.id = ++lastId;
        // The cap is 50 plus the level-0 VIP bonus, and a new player starts with full stamina.
        p.maxPower = 50 + vip.getPowerLimitAdd();
        p.power = p.maxPower;
        p.recoveryTime = DateTime.Now.ToString(TIME_FORMAT);
        p.firstLogin = 1;
        p.rookie = 1;
        p.SignIn.VIPSignAdd = vip.getAddNumber();
        p.roles.Add(new RoleBack(1, data.m_dicStaticRoleStoreData.Values.First().roleId, 1, 1, null));
        p.battleScene = data.m_dicStaticNormalBattleData[0].id;
        // Adds one zero-star record and one 0 scene entry for each normal battle, in table order,
        // so starGet and scene line up index by index.
        foreach (StaticBattleSceneData scene in data.m_dicStaticNormalBattleData)
        {
            p.starGet.Add(new SceneStar(scene.id, 0));
            p.scene.Add(0);
        }
        return p;
    }
}

public class POPlayerData
{
    public int id;
    public string nickName;
    public int coins;
    public int power;
    public int maxPower;
    public int vipLevel;
    public string recoveryTime;
    public int firstLogin;
    public int rookie;
    public List<ItemBack> items = new List<ItemBack>();
    public List<RoleBack> roles = new List<RoleBack>();
    public List<Buff> Buffs = new List<Buff>();
    public Buff RandomBuff;
    public List<int> buffList;
    public string dailyDate;
    public int[] dailyData = new int[16];
    public int[] persistenceData = new int[31];
    public SignIn SignIn = new SignIn();
    public string monthCardDate;
    public int monthCardLeftDays;
    public RewardCard[] cardTemp;
    public RewardCard[] cardList;
    public int LastHighScore;
    public List<SceneStar> starGet = new List<SceneStar>();
    public List<int> scene = new List<int>();
    public int battleScene;
    public int starRewardGet;
    public List<POTaskData> taskDatas = new List<POTaskData>();
    private int m_energyCan;
    private int m_money;

    //花掉的能量罐计入当日能量消耗活动
    public int energyCan
    {
        get { return m_energyCan; }
        set
        {
            // Only decreases are counted, and only on the loaded record: going from 30 to 25 adds
            // 5. During JSON loading the new object is not yet player, so restored values are not
            // counted.
            if (value < m_energyCan && this == PersistenceDataManager.player)
            {
                dailyData[DailyDataKeyConstant.EC_SPEND_REWARD] += m_energyCan - value;
            }
            m_energyCan = value;
        }
    }

    //充值金额计入当日人民币消费活动
    public int money
    {
        get { return m_money; }
        set
        {
            // Only increases on the loaded record count: going from 100 to 160 adds 60.
            if (value > m_money && this == PersistenceDataManager.player)
            {
                dailyData[DailyDataKeyConstant.RMB_SPEND_REWARD] += value - m_money;
            }
            m_money = value;
        }
    }

    public RoleBack getRole(int id)
    {
        // Returns null when no role has that id.
        return roles.Find(r => r.id == id);
    }
}

public class POTaskData
{
    public int taskId;
    public int progress;
    public bool isReward;
    public int targetProgress;
}

public class POFirstCharge
{
    public int itemId;
    public int fistCharge;

    public void setItemId(int itemId)
    {
        this.itemId = itemId;
    }

    public void setFistCharge(int fistCharge)
    {
        this.fistCharge = fistCharge;
    }
}
