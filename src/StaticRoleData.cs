/// <summary>
/// 角色数据
/// </summary>
public class StaticRoleData
{
    /// <summary>
    /// Keyed by CharacterID; name and description are the only strings, and the rest are numeric
    /// IDs and stats.
    /// </summary>
    [ColumnMataching("CharacterID"), ColumnKeyMataching]
    public int roleId;

    [ColumnMataching("Character名称")]
    public string name;
    
    [ColumnMataching("角色说明")]
    public string description;

    [ColumnMataching("模型资源ID")]
    public int modId;
    
    [ColumnMataching("头像iconID")]
    public int iconId;
    
    /// <summary>
    /// star is a ushort; nextStar_RoleId names the role reached at the next star level.
    /// </summary>
    [ColumnMataching("角色星级")]
    public ushort star;

    [ColumnMataching("下一星级角色ID")]
    public int nextStar_RoleId;

    /// <summary>
    /// HP and attack each come as a base value plus a separate growth column.
    /// </summary>
    [ColumnMataching("基础生命值")]
    public int basicHP;

    [ColumnMataching("生命值成长")]
    public int HPGrowth;

    [ColumnMataching("基础能量恢复")]
    public int basicMPRecover;

    [ColumnMataching("基础攻击力")]
    public int basicAtk;

    [ColumnMataching("攻击力成长")]
    public int AtkGrowth;
    
    [ColumnMataching("基础暴击率")]
    public int critRate;
    
    [ColumnMataching("闪避")]
    public int dodgeRate;

    [ColumnMataching("基础技能")]
    public int basicSkill;

    [ColumnMataching("主动技能")]
    public int activeSkill;

    [ColumnMataching("援护技能")]
    public int assistBattleSkill;

    /// <summary>
    /// passiveSkillCount sits before five unlock-level and skill pairs, and nothing in this class
    /// ties the count to how many pairs are filled.
    /// </summary>
    [ColumnMataching("被动技能数量")]
    public ushort passiveSkillCount;

    [ColumnMataching("被动1开启等级")]
    public int passiveSkill_UnlockLevel_01;
    
    [ColumnMataching("被动技能1")]
    public int passiveSkill01;

    [ColumnMataching("被动2开启等级")]
    public int passiveSkill_UnlockLevel_02;
    
    [ColumnMataching("被动技能2")]
    public int passiveSkill02;

    [ColumnMataching("被动3开启等级")]
    public int passiveSkill_UnlockLevel_03;
    
    [ColumnMataching("被动技能3")]
    public int passiveSkill03;

    [ColumnMataching("被动4开启等级")]
    public int passiveSkill_UnlockLevel_04;
    
    [ColumnMataching("被动技能4")]
    public int passiveSkill04;

    [ColumnMataching("被动5开启等级")]
    public int passiveSkill_UnlockLevel_05;

    [ColumnMataching("被动技能5")]
    public int passiveSkill05;

    /// <summary>
    /// Three 连携 (combo) skill columns follow the passives.
    /// </summary>
    [ColumnMataching("连携技能1")]
    public int mulSkill01;

    [ColumnMataching("连携技能2")]
    public int mulSkill02;

    [ColumnMataching("连携技能3")]
    public int mulSkill03;

    /// <summary>
    /// The revive effect and the active-skill camera are also int IDs.
    /// </summary>
    [ColumnMataching("角色复活特效")]
    public int reliveEffId;

    [ColumnMataching("角色主动技能镜头id")]
    public int activeSkillCameraId;

    /// <summary>
    /// Eight action IDs follow: idle, hit, walk, run, death, victory, entry and click.
    /// </summary>
    [ColumnMataching("待机动作ID")]
    public int idleActId;

    [ColumnMataching("受击动作ID")]
    public int gethitActId;

    [ColumnMataching("行走动作ID")]
    public int walkActId;

    [ColumnMataching("奔跑动作ID")]
    public int runActId;

    [ColumnMataching("死亡动作ID")]
    public int deadId;

    [ColumnMataching("胜利动作ID")]
    public int winActID;

    [ColumnMataching("入场动作ID")]
    public int sceneIntoACTID;

    [ColumnMataching("点击动作ID")]
    public int clickACTID;

    /// <summary>
    /// The level-up cost coefficient is stored as an int, not a float.
    /// </summary>
    [ColumnMataching("升级消耗加成系数")]
    public int levelUpCoeff;

    /// <summary>
    /// Two audio IDs: one for entering the stage and one for entering as a reinforcement.
    /// </summary>
    [ColumnMataching("登场音效ID")]
    public int intoAudioID;

    [ColumnMataching("援军入场音效ID")]
    public int reinforcementsIntoAudioID;

    /// <summary>
    /// descriptionId01 and descriptionId02 are int IDs, while description above is a string.
    /// </summary>
    [ColumnMataching("描述1")]
    public int descriptionId01;

    [ColumnMataching("描述2")]
    public int descriptionId02;
	
}
