/*
 * Decides whether a skill property's trigger type lets it fire for the object given at
 * construction; None, Coin, Score and GameStart always pass, and unlisted types fail.
 */
using UnityEngine;

public class SkillTiggerCondition
{
    private ObjectBase m_Obj;

    public SkillTiggerCondition(ObjectBase obj)
    {
        m_Obj = obj;
    }

    public bool CanRelease(SkillTiggerType _type)
    {
        switch (_type)
        {
            case SkillTiggerType.None:
                return true;
            case SkillTiggerType.Hit30:
                return Hit30();
            case SkillTiggerType.HP30:
                return OneHP30();
            case SkillTiggerType.Attack5:
                return Attack5();
            case SkillTiggerType.GameStart:
                return GameStart();
            case SkillTiggerType.Dead:
                return Dead();
            case SkillTiggerType.Coin:
                return true;
            case SkillTiggerType.Score:
                return true;
            default:
                return false;
        }
    }

    private bool Hit30()
    {
        // Random.Range with int bounds yields 0 to 99, so values below 30 give a 30 percent
        // chance, and only while the character is in its Hit state.
        if ((m_Obj as CharacterBase).type == CharacterType.Hit)
            return Random.Range(0, 100) < 30;
        return false;
    }

    private bool OneHP30()
    {
        // This checks every role in the game, not the owning object, and passes when any one is
        // below 30 percent of its max hp, e.g. 29 of 100.
        foreach(Role role in GameManager.gameBase.GameRoles())
        {
            if (role.characterInfo._hp < role.characterInfo.max_hp * 0.3f)
            {
                return true;
            }
        }
        return false;
    }

    private bool Dead()
    {
        if ((m_Obj as CharacterBase).type == CharacterType.Dead)
            return true;
        return false;
    }

    private bool Attack5()
    {
        if ((m_Obj as CharacterBase).type == CharacterType.Attack)
            return Random.Range(0, 100) < 5;
        return false;
    }

    private bool GameStart()
    {
        return true;
    }
}
