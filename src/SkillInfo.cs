/*
 * Wraps one skill's static data, found by id, with cooldown and speed converted to seconds and
 * ratios, plus the trigger types copied from its base properties.
 */
using UnityEngine;

public class SkillInfo  
{
    public readonly StaticSkillData skillBase;
    public SkillTiggerType[] skillTiggerTypes;
    public bool passiveSkillCanUse;
    //技能当前CD时间
    private float m_currentCD;

    public readonly float skillCD;
    public readonly float skillReleaseSpeed;
    public readonly float skillReleaseOpportunity;

    public int animIndex;

    public SkillInfo(int skillID)
    {
        skillBase = CoreStaticDataManager.instance.GetSkillInfoByID(skillID);
	
		// On a failed lookup every other field keeps its default: triggers null, CDs 0 and
		// `passiveSkillCanUse` false.
		if(null == skillBase)
			return;

        passiveSkillCanUse = true;

        // Cooldowns are read as milliseconds; a value from 1 to 9 is taken as a shorthand, logged
        // as an error and multiplied by 100, so 5 becomes 500, or 0.5 seconds.
        if (skillBase.s_skillCD < 10 && skillBase.s_skillCD != 0)
        {
            UnityEngine.Debug.LogError("呆逼策划！！毫秒！毫秒！！！你麻痹哟~~~~" + skillBase.n_skillID);
            skillBase.s_skillCD *= 100;
        }

        skillCD = skillBase.s_skillCD / 1000.0f;
        // Starts at the full cooldown, so the skill is not ready at once; AI code casts only at
        // exactly 0.
        currentCD = skillCD;
        skillReleaseSpeed = skillBase.n_skillReleaseSpeed / 10000.0f;
        skillReleaseOpportunity = skillBase.n_skillReleaseOpportunity;
        animIndex = 0;


        // Copies the trigger type from the first `s_skillBaseCount` base properties, which must
        // exist.
        skillTiggerTypes = new SkillTiggerType[skillBase.s_skillBaseCount];
        for (int forCount = 0; forCount < skillTiggerTypes.Length; forCount++)
            skillTiggerTypes[forCount] = skillBase.skillBasePropertys[forCount].e_tigerType;
    }

    public float currentCD
    {
        get { return m_currentCD; }
        set { m_currentCD = value; }
    }
}
