/*
 * Runs skills for players, monsters and items. Entry points gate on game state and cooldown
 * through CanUseSkill, start SkillCDTimer on the character's MonoBehaviour, play the skill
 * animation with an optional effect object, and call ReleaseSkill. ReleaseSkill invokes the
 * reflected methods in Skill.SkillsBase for each skill property whose trigger condition passes.
 * UseCloseupSkill also holds off the other roles and the monster AI through GameManager flags
 * while a camera closeup plays, and restores them in the camera callback.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;

public class SkillManager
{
    public static bool isUseSkill = false;
    /// <summary>
    /// Holds the reflection table from base ids to methods that ReleaseSkill invokes on this same
    /// object.
    /// </summary>
    private Skill m_skill;

    public SkillManager()
    {
        m_skill = new Skill();
    }

    private static SkillManager m_Instance = null;
    public static SkillManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new SkillManager();
            }
            return m_Instance;
        }
        // The setter lets callers replace or clear the singleton; after it is set to null, the
        // next get builds a new one.
        set
        {
            m_Instance = value;
        }
    }

    /// <summary>
    /// Passive skills skip CanUseSkill and cooldown; only passiveSkillCanUse filters them, and each
    /// releases with animation index 0.
    /// </summary>
    public void CheckPassiveSkill(CharacterBase _character)
    {
        foreach(SkillInfo info in _character.characterInfo.passiveSkills)
        {
            if (!info.passiveSkillCanUse) continue;
            ReleaseSkill(_character,info,0);
        }
    }

    public void ItemUseSkill(CharacterBase _characterBase, SkillInfo _skillInfo)
    {
        // Random.Range with int bounds excludes the maximum, so this picks 0 or 1 with equal odds
        // when a second animation exists.
        int animIndex;
        if (_skillInfo.skillBase.n_skillAnimID2 == 0)
            animIndex = 0;
        else
            animIndex = Random.Range(0, 2);

        ReleaseSkill(_characterBase, _skillInfo, animIndex);
    }

    public bool CanUseSkill(CharacterBase _character, SkillInfo _skillInfo)
    {
        if (!MainGameBase.GameStart)
        {
            Debug.LogWarning("wait game start....");
            return false;
        }
        if (MainGameBase.GamePause)
        {
            Debug.LogWarning("game pause....");
            return false;
        }
        if (MainGameBase.GameOver)
        {
            Debug.LogWarning("game over....");
            return false;
        }
        // A skill still cooling down is allowed only while Guidance.instance.IsInGuidance is true.
        if (_skillInfo.currentCD > 0)
        {
            if (Guidance.instance.IsInGuidance)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    public void PlayerUseSkill(CharacterBase _character, SkillInfo _skillInfo)
    {
        if (!CanUseSkill(_character, _skillInfo)) return;

        // The character is marked UseSkill before the animation starts; the completion callback
        // returns it to Run with lastType OverBusy.
        _character.type = CharacterType.UseSkill;
        _skillInfo.currentCD = _skillInfo.skillCD;
        _character.mono.StartCoroutine(SkillCDTimer(_character, _skillInfo));

        PlayerSkillAnim(_character, _skillInfo, () => 
        {
            _character.lastType = CharacterType.OverBusy;
            _character.type = CharacterType.Run;
        });
        // Effects are released at once, not when the animation ends.
        ReleaseSkill(_character, _skillInfo, 0);
    }

    public void MonsterUseSkill(CharacterBase _character, SkillInfo _skillInfo)
    {
        if (!CanUseSkill(_character, _skillInfo)) return;

        _skillInfo.currentCD = _skillInfo.skillCD;
        _character.mono.StartCoroutine(SkillCDTimer(_character, _skillInfo));

        // Index 1 is chosen only when the second animation id is nonzero, so a zero id is never
        // played.
        int[] animIDs = new int[2] {_skillInfo.skillBase.n_skillAnimID1,_skillInfo.skillBase.n_skillAnimID2};
        int animIndex;
        if (_skillInfo.skillBase.n_skillAnimID2 == 0)
            animIndex = 0;
        else
            animIndex = Random.Range(0, 2);

        int animEffectID1 = _skillInfo.skillBase.n_animEffect1;
        GameObject animEffect = null;
        // The effect is parented to the character at its origin so it follows the character, and
        // it is destroyed when the animation completes.
        if (animEffectID1 != 0)
        {
            animEffect = GameObject.Instantiate(ResourcesManager.GetResoure<GameObject>(ResourcesType.Effect, animEffectID1));
            animEffect.transform.parent = _character.thisT;
            animEffect.transform.localPosition = Vector3.zero;
        }
        // A zero skillReleaseOpportunity releases at animation start; any other value is passed to
        // AnimPlayOnce along with a callback that releases the skill then.
        if (_skillInfo.skillReleaseOpportunity == 0)
        {
            ReleaseSkill(_character, _skillInfo, animIndex);
            _character.animation.AnimPlayOnce(animIDs[animIndex], () => 
            {
                Object.Destroy(animEffect);
                // While UseCloseupSkill has bCloseMonsterAI set, the monster is put back into its
                // looping run animation.
                if (GameManager.gameBase.bCloseMonsterAI)
                {
                    _character.animation.AnimPlay(((MonsterInfo)_character.characterInfo).monsterData.n_run_actID, 1f, WrapMode.Loop);
                    _character.lastType = CharacterType.OverBusy;
                }
                else
                {
                    // A dead monster returns early, leaving lastType unchanged.
                    if (_character.type == CharacterType.Dead) return;
                    _character.lastType = CharacterType.OverBusy;
                }
            });
        }
        else
        {
            _character.animation.AnimPlayOnce(animIDs[animIndex], _skillInfo.skillReleaseOpportunity,
            () => { ReleaseSkill(_character, _skillInfo, animIndex); }, () =>
            {
                Object.Destroy(animEffect);
                if (GameManager.gameBase.bCloseMonsterAI)
                {
                    _character.animation.AnimPlay(((MonsterInfo)_character.characterInfo).monsterData.n_run_actID, 1f, WrapMode.Loop);
                    _character.lastType = CharacterType.OverBusy;
                }
                else
                {
                    if (_character.type == CharacterType.Dead) return;
                    _character.lastType = CharacterType.OverBusy;
                }
            });
        }
    }

    public IEnumerator UseCloseupSkill(CharacterBase _character, SkillInfo _skillInfo, int _skillCmeraAnimID)
    {
        if (!CanUseSkill(_character, _skillInfo)) yield break;

        // A skill already in progress only logs a warning; the closeup still goes ahead and the
        // flag is set again.
        if (isUseSkill == true)
        {
            Debug.LogWarning("Have role useing skill....");
        }
        isUseSkill = true;

        GameManager.gameBase.bCloseMonsterAI = true;
        GameManager.gameBase.bCanHorizontalMove = false;

        // Every living role stops attacking and gets isHit set until the camera callback below
        // restores them.
        if (_character is Role)
        {
            foreach (Role role in GameManager.gameBase.GameRoles())
            {
                if (role.type != CharacterType.Dead && role.lastType != CharacterType.Dead)
                {
                    role.canAttack = false;
                    role.isHit = true;
                }
            }
        }

        _character.type = CharacterType.UseSkill;
        // The cooldown is set by SkillCDTimer itself, which assigns skillCD before its first wait.
        _character.mono.StartCoroutine(SkillCDTimer(_character, _skillInfo));

        // The character must be a Role here, because the as-cast result is dereferenced; the skill
        // waits until the move to the closeup point finishes.
        yield return _character.mono.StartCoroutine(RoleMoveCtrl.instance.SetCloseupTargetPoint((_character as Role).roleIndex));

        BullteManager.DestroyAllBullte();

        PlayerSkillAnim(_character, _skillInfo, null);
        ReleaseSkill(_character, _skillInfo, 0);

        string cameraAnimName = CoreStaticDataManager.instance.GetResourceById(_skillCmeraAnimID).str_ResourceName;
        // The camera callback undoes every flag set above: monster AI, horizontal movement and
        // isUseSkill, plus each living role's attack and hit state, which also returns to Idle.
        _character.mono.StartCoroutine(GameManager.instance.mainCamera.CloseupAnimPlay(cameraAnimName, _character, () =>
        {
            _character.type = CharacterType.Run;
            _character.lastType = CharacterType.OverBusy;
            isUseSkill = false;
            GameManager.gameBase.bCloseMonsterAI = false;
            if (_character is Role)
            {
                foreach (Role role2 in GameManager.gameBase.GameRoles())
                {
                    if (role2.type != CharacterType.Dead && role2.lastType != CharacterType.Dead)
                    {
                        role2.canAttack = true;
                        role2.isHit = false;
                        role2.type = CharacterType.Idle;
                    }
                }
                GameManager.gameBase.bCanHorizontalMove = true;
            }
        }));
    }

    private void PlayerSkillAnim(CharacterBase _character, SkillInfo _skillInfo, System.Action _onComplete)
    {
        int[] animIDs = new int[2] { _skillInfo.skillBase.n_skillAnimID1, _skillInfo.skillBase.n_skillAnimID2 };
        // With a second animation the index alternates 0, 1, 0, ... on each use; without one it
        // keeps its current value.
        if (_skillInfo.skillBase.n_skillAnimID2 != 0)
            _skillInfo.animIndex = _skillInfo.animIndex + 1 > 1 ? 0 : 1;

        int[] animEffectIDs = new int[2] { _skillInfo.skillBase.n_animEffect1, 0 };
        GameObject animEffect = null;
        if (animEffectIDs[0] != 0)
        {
            animEffect = GameObject.Instantiate(ResourcesManager.GetResoure<GameObject>(ResourcesType.Effect, animEffectIDs[0]));
            animEffect.transform.parent = _character.thisT;
            animEffect.transform.localPosition = Vector3.zero;
        }

        (_character as Role).type = CharacterType.UseSkill;

        SoundManager.instance.PlaySound(_skillInfo.skillBase.n_skillAudioID);

        // The effect object is destroyed and _onComplete runs only when the animation finishes,
        // which plays at skillReleaseSpeed.
        _character.animation.AnimPlayOnce(animIDs[_skillInfo.animIndex], () =>
        {
            Object.Destroy(animEffect);
            if (_onComplete != null) _onComplete();
        }, _skillInfo.skillReleaseSpeed);

    }

    private void ReleaseSkill(CharacterBase _obj, SkillInfo _skillInfo, int _animIndex)
    {
        for (int i = 0; i < _skillInfo.skillBase.skillBasePropertys.Length; i++)
        {
            // Each property has its own trigger; a failing condition skips that property but not
            // the rest.
            if (_obj.skillCondition.CanRelease(_skillInfo.skillBase.skillBasePropertys[i].e_tigerType))
            {
                // Base ids with no entry in SkillsBase are skipped silently.
                if (m_skill.SkillsBase.ContainsKey(_skillInfo.skillBase.skillBasePropertys[i].n_baseID))
                {
                    MethodInfo info = m_skill.SkillsBase[_skillInfo.skillBase.skillBasePropertys[i].n_baseID];
                    // The reflected method must take a character, a property and an int animation
                    // index, in that order.
                    info.Invoke(m_skill, new object[] { _obj, _skillInfo.skillBase.skillBasePropertys[i], _animIndex });
                }
            }
        }
    }

    public IEnumerator SkillCDTimer(CharacterBase _charater, SkillInfo _skillInfo)
    {
        // Example: a skillCD of 0.25 counts 0.15, 0.05, -0.05 over three 0.1-second waits, then is
        // clamped to 0.
        _skillInfo.currentCD = _skillInfo.skillCD;
        while (_skillInfo.currentCD > 0)
        {
            yield return new WaitForSeconds(0.1f);
            _skillInfo.currentCD -= 0.1f;
        }
        _skillInfo.currentCD = 0;
    }
}
