/*
 * Builds a role's battle stats and skill lists from its RoleData and static data. A reinforcement
 * gets only its assist skill. Other roles get the basic skill and its distinct level skills, the
 * active skill, a fixed shield skill and every nonzero passive skill.
 */
using UnityEngine;
using System.Reflection;
public class RoleInfo : CharacterBase.CharacterInfo
{
    /// <summary>
    /// 是否使用吸金状态
    /// </summary>
    public bool magnet;
    /// <summary>
    /// This is set only for non-reinforcement roles and stays null otherwise.
    /// </summary>
    public SkillInfo shieldSkill;
    public readonly StaticRoleData roleStaticData;
    public int skillLevel = 1;
    public TimerControl skill_Lv4_Time = new TimerControl(5, 0);

    public RoleInfo(RoleData _roleData, bool isReinforcements)
    {
        roleStaticData = CoreStaticDataManager.instance.GetRoleByID(_roleData.roleId);
        ID = _roleData.roleId;
        max_hp = _roleData.HP;
        // During guidance, max HP is raised to 1,000,000.
        if (Guidance.instance.IsInGuidance)
        {
            max_hp = 1000000;
        }
        _hp = max_hp;
        max_Attack = _roleData.Atk;
        _attack = max_Attack;
        _critRate = roleStaticData.critRate;
        if (isReinforcements)
        {
            attackLevelSkills.Add(new SkillInfo(roleStaticData.assistBattleSkill));
            // The first attack skill starts with no cooldown, so it is ready at once.
            attackLevelSkills[0].currentCD = 0;
        }
        else
        {
            attackLevelSkills.Add(new SkillInfo(roleStaticData.basicSkill));
            attackLevelSkills[0].currentCD = 0;
            // Reads Lv1_skillid through Lv4_skillid from the basic skill's data by reflection.
            // Each value that is nonzero and differs from the basic skill is added. Repeats among
            // levels are not filtered, so Lv3 = Lv4 = X adds X twice.
            for (int i = 1; i < 5; i++)
            {
                FieldInfo info = attackLevelSkills[0].skillBase.GetType().GetField(string.Format("Lv{0}_skillid", i.ToString()));
                if ((int)(info.GetValue(attackLevelSkills[0].skillBase)) != 0 && (int)(info.GetValue(attackLevelSkills[0].skillBase)) != roleStaticData.basicSkill)
                {
                    attackLevelSkills.Add(new SkillInfo((int)(info.GetValue(attackLevelSkills[0].skillBase))));
                }
            }


            skills.Add(new SkillInfo(roleStaticData.activeSkill));

            shieldSkill = new SkillInfo(80009);
            shieldSkill.currentCD = 0;

            if (roleStaticData.mulSkill01 != 0) passiveSkills.Add(new SkillInfo(roleStaticData.mulSkill01));
            if (roleStaticData.mulSkill02 != 0) passiveSkills.Add(new SkillInfo(roleStaticData.mulSkill02));
            if (roleStaticData.mulSkill03 != 0) passiveSkills.Add(new SkillInfo(roleStaticData.mulSkill03));

        }
    }
}
