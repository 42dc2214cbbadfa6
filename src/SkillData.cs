/// <summary>
/// 技能数据（多行表Skill，每行后接s_skillBaseCount组技能属性）
/// </summary>
public class StaticSkillData
{
    /// <summary>
    /// Base fields are filled in the order of the constructor's Pull calls.
    /// </summary>
    public int n_skillID;
    public string str_skillName;
    public string str_skillIntroduce;
    public int n_skillIcon;
    public int s_skillCD;
    public int n_skillReleaseSpeed;
    public float n_skillReleaseOpportunity;
    public int n_skillAnimID1;
    public int n_skillAnimID2;
    public int n_animEffect1;
    public int n_skillAudioID;
    public int Lv1_skillid;
    public int Lv2_skillid;
    public int Lv3_skillid;
    public int Lv4_skillid;
    /// <summary>
    /// Gives the number of property groups that follow the base fields in the same row.
    /// </summary>
    public int s_skillBaseCount;
    public StaticSkillProperty[] skillBasePropertys;

    /// <summary>
    /// The row is read in the order of these calls. Each StaticSkillProperty then reads its group
    /// from the same row, so moving a line changes which column each field receives. Each call
    /// passes the field while it still holds its default value.
    /// </summary>
    public StaticSkillData(DataRow _data)
    {
        n_skillID = _data.Pull(n_skillID);
        str_skillName = _data.Pull();
        str_skillIntroduce = _data.Pull();
        n_skillIcon = _data.Pull(n_skillIcon);
        s_skillCD = _data.Pull(s_skillCD);
        n_skillReleaseSpeed = _data.Pull(n_skillReleaseSpeed);
        n_skillReleaseOpportunity = _data.Pull(n_skillReleaseOpportunity);
        n_skillAnimID1 = _data.Pull(n_skillAnimID1);
        n_skillAnimID2 = _data.Pull(n_skillAnimID2);
        n_animEffect1 = _data.Pull(n_animEffect1);
        n_skillAudioID = _data.Pull(n_skillAudioID);
        Lv1_skillid = _data.Pull(Lv1_skillid);
        Lv2_skillid = _data.Pull(Lv2_skillid);
        Lv3_skillid = _data.Pull(Lv3_skillid);
        Lv4_skillid = _data.Pull(Lv4_skillid);
        s_skillBaseCount = _data.Pull(s_skillBaseCount);
        // The count sizes both the array and the loop: 2 reads two property groups, and 0 leaves
        // an empty array.
        skillBasePropertys = new StaticSkillProperty[s_skillBaseCount];
        for (int i = 0; i < s_skillBaseCount; i++)
        {
            // Each group is read straight after the previous one from the shared row.
            skillBasePropertys[i] = new StaticSkillProperty(_data);
        }
    }
}

/// <summary>
/// 技能属性：n_baseID对应Skill.SkillBase_xxxx
/// </summary>
public class StaticSkillProperty
{
    public SkillTiggerType e_tigerType;
    public SkillBaseValueType e_baseValueType;
    public RangeType e_rangeType;
    public int n_baseID;
    public int n_baseValue;
    public float n_parameter1;
    public float n_parameter2;
    public float n_parameter3;
    public float n_parameter4;
    public float n_parameter5;
    public float n_parameter6;
    public int n_attackEffectID1;
    public int n_attackEffectID2;
    public int n_baseAudioID;
    public int n_baseHitEffectID;
    public int n_parentIndex;
    public float n_rangeParameter1;
    public float n_rangeParameter2;
    public float n_rangeParameter3;

    /// <summary>
    /// Fields are read from the row in the order listed.
    /// </summary>
    public StaticSkillProperty(DataRow _data)
    {
        // Enum fields are pulled with their current default value and then cast back to their enum
        // type.
        e_tigerType = (SkillTiggerType)_data.Pull(e_tigerType);
        e_baseValueType = (SkillBaseValueType)_data.Pull(e_baseValueType);
        e_rangeType = (RangeType)_data.Pull(e_rangeType);
        n_baseID = _data.Pull(n_baseID);
        n_baseValue = _data.Pull(n_baseValue);
        n_parameter1 = _data.Pull(n_parameter1);
        n_parameter2 = _data.Pull(n_parameter2);
        n_parameter3 = _data.Pull(n_parameter3);
        n_parameter4 = _data.Pull(n_parameter4);
        n_parameter5 = _data.Pull(n_parameter5);
        n_parameter6 = _data.Pull(n_parameter6);
        n_attackEffectID1 = _data.Pull(n_attackEffectID1);
        n_attackEffectID2 = _data.Pull(n_attackEffectID2);
        n_baseAudioID = _data.Pull(n_baseAudioID);
        n_baseHitEffectID = _data.Pull(n_baseHitEffectID);
        n_parentIndex = _data.Pull(n_parentIndex);
        n_rangeParameter1 = _data.Pull(n_rangeParameter1);
        n_rangeParameter2 = _data.Pull(n_rangeParameter2);
        n_rangeParameter3 = _data.Pull(n_rangeParameter3);
    }
}
