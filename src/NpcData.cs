//角色静态表
public class StaticNpcData
{
    /// <summary>
    /// The NPCid column is the key, and str_name is the only string field.
    /// </summary>
    [ColumnMataching("NPCid"), ColumnKeyMataching]
    public int n_NpcID;
    
    [ColumnMataching("NPC名称")]
    public string str_name;
    
    [ColumnMataching("图片ID")]
    public int n_PicID;

    [ColumnMataching("模型资源ID")]
    public int n_mondelID;

    [ColumnMataching("怪物类型")]
    public ushort npcType;

    /// <summary>
    /// n_hp_0 to n_hp_4 take the five headers 血量0 to 血量4 in matching order.
    /// </summary>
    [ColumnMataching("血量0")]
    public int n_hp_0;

    [ColumnMataching("血量1")]
    public int n_hp_1;

    [ColumnMataching("血量2")]
    public int n_hp_2;

    [ColumnMataching("血量3")]
    public int n_hp_3;

    [ColumnMataching("血量4")]
    public int n_hp_4;



    [ColumnMataching("攻击力")]
    public int n_atk;

    /// <summary>
    /// The three range fields are bytes, so each holds 0 to 255; the entry and alert ranges are
    /// each followed by a ushort behaviour.
    /// </summary>
    [ColumnMataching("入场范围")]
    public byte b_admissionRange;

    [ColumnMataching("入场行为")]
    public ushort npcBehaviour_admission;

    [ColumnMataching("警戒范围")]
    public byte b_alertRange;

    [ColumnMataching("警戒行为")]
    public ushort npcBehaviour_alert;

    [ColumnMataching("怪物攻击范围")]
    public byte b_atkRange;

    [ColumnMataching("击杀得分")]
    public int n_killScore;

    [ColumnMataching("掉落")]
    public int n_Drop_id;

    /// <summary>
    /// Headers count skills from 1 (技能1) while field suffixes count from 0, so 技能6 lands in
    /// n_skill_5.
    /// </summary>
    [ColumnMataching("技能1")]
    public int n_skill_0;

    [ColumnMataching("技能2")]
    public int n_skill_1;

    [ColumnMataching("技能3")]
    public int n_skill_2;

    [ColumnMataching("技能4")]
    public int n_skill_3;

    [ColumnMataching("技能5")]
    public int n_skill_4;

    [ColumnMataching("技能6")]
    public int n_skill_5;

    
    /// <summary>
    /// The second column in this run is 死亡特效1, a death effect, and the action headers continue with
    /// 死亡动作3.
    /// </summary>
    [ColumnMataching("死亡动作1")]
    public int n_dead_actID_0;

    [ColumnMataching("死亡特效1")]
    public int n_dead_EffectID_1;

    [ColumnMataching("死亡动作3")]
    public int n_dead_actID_2;

    [ColumnMataching("死亡动作4")]
    public int n_dead_actID_3;

    [ColumnMataching("死亡动作5")]
    public int n_dead_actID_4;

    [ColumnMataching("死亡动作6")]
    public int n_dead_actID_5;

    [ColumnMataching("死亡动作7")]
    public int n_dead_actID_6;


    [ColumnMataching("待机动作ID")]
    public int n_idel_actID;

    [ColumnMataching("受击动作ID")]
    public int n_hit_actID;

    [ColumnMataching("行走动作ID")]
    public int n_walk_actID;

    [ColumnMataching("奔跑动作ID")]
    public int n_run_actID;

    [ColumnMataching("参数1")]
    public int n_Param01;

    [ColumnMataching("参数2")]
    public int n_Param02;

    /// <summary>
    /// The two coefficients are floats, unlike the int hp and attack values above.
    /// </summary>
    [ColumnMataching("血量系数")]
    public float hp_Coefficient;

    [ColumnMataching("攻击系数")]
    public float atk_Coefficient;
}
