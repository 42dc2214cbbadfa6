/// <summary>
/// 怪物数据：血量按难度，技能一开始就可以用
/// </summary>
public class MonsterInfo : CharacterBase.CharacterInfo
{
    public StaticNpcData monsterData;
    public bool isBoss;

    public MonsterInfo(int _npcId, int _difficulty)
    {
        monsterData = CoreStaticDataManager.instance.GetNpcByID(_npcId);
        ID = _npcId;
        // Only an npcType equal to Boss sets isBoss.
        isBoss = monsterData.npcType == (ushort)GenerateObjType.Boss;
        int[] hps = { monsterData.n_hp_0, monsterData.n_hp_1, monsterData.n_hp_2, monsterData.n_hp_3, monsterData.n_hp_4 };
        // Difficulty is clamped to 0–4 before the HP column is picked; for example, difficulty 7
        // uses n_hp_4, and 500 times a coefficient of 1.2 gives 600.
        max_hp = (int)(hps[UnityEngine.Mathf.Clamp(_difficulty, 0, 4)] * monsterData.hp_Coefficient);
        _hp = max_hp;
        max_Attack = _attack = (int)(monsterData.n_atk * monsterData.atk_Coefficient);
        foreach (int id in new[] { monsterData.n_skill_0, monsterData.n_skill_1, monsterData.n_skill_2, monsterData.n_skill_3, monsterData.n_skill_4, monsterData.n_skill_5 })
        {
            // Skill slots holding 0 are empty and are skipped.
            if (id == 0) continue;
            SkillInfo skill = new SkillInfo(id);
            skill.currentCD = 0;
            skills.Add(skill);
        }
    }
}
