/*
 * Holds the runtime state of one party character, either the leader or a reinforcement. Init binds
 * it to its scene controller and must run before the other methods, which use mono, thisT and
 * animation. CherckType is the state machine: it restores the run loop and fires the current
 * attack-level skill when that skill's cooldown is zero. Hit lowers HP, and on death it stops
 * forward movement and calls Relive. ResurgenceTimer restores full HP and keeps isHit set for
 * three seconds. HorizontalMove uses a single restartable coroutine to move the body toward a
 * point.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 角色（主角或援军）
/// </summary>
public class Role : CharacterBase
{
    public RoleCtrl roleCtrl;
    public int roleIndex;
    public bool canAttack;
    //技能或复活中不受伤害
    public bool isHit;
    public bool GetNewShield;
    private bool m_isReinforcements;
    private Coroutine m_moveCo;

    /// <summary>
    /// Both constructors create a RoleInfo, so this cast succeeds.
    /// </summary>
    private RoleInfo info { get { return characterInfo as RoleInfo; } }

    /// <summary>
    /// Defaults to the leader, not a reinforcement.
    /// </summary>
    public Role(RoleData _data) : this(_data, false) { }

    public Role(RoleData _data, bool _isReinforcements)
    {
        m_isReinforcements = _isReinforcements;
        characterInfo = new RoleInfo(_data, _isReinforcements);
    }

    public void Init(RoleCtrl _ctrl)
    {
        roleCtrl = _ctrl;
        mono = _ctrl;
        thisT = _ctrl.transform;
        collider = _ctrl.thisCollider;
        skillTParents = _ctrl.skillParents;
        animation = _ctrl.GetComponentInChildren<AnimationCtrl>();
        canAttack = true;
        type = CharacterType.Run;
        //各级普攻一开始都可以用
        foreach (SkillInfo skill in info.attackLevelSkills) skill.currentCD = 0;
        //援军跑到自己的位置
        if (m_isReinforcements)
        {
            Transform[] points = RoleMoveCtrl.instance.playerPoint;
            // The point index is the roster count minus one, capped at the last point. With 3
            // roles and 5 points it picks point 2; with 7 roles it picks point 4.
            HorizontalMove(points[Mathf.Min(GameManager.gameBase.GameRoles().Count - 1, points.Length - 1)]);
        }
    }

    /// <summary>
    /// 状态机：跑动、自动攻击
    /// </summary>
    public void CherckType()
    {
        // Does nothing while dead, after game over, or while time is paused.
        if (type == CharacterType.Dead || MainGameBase.GameOver || Time.timeScale == 0) return;
        // Entering Run or Idle from another state restarts the looping run animation once.
        // lastType then matches, so the animation is not replayed each call, and Idle becomes Run.
        if (type != lastType && (type == CharacterType.Run || type == CharacterType.Idle))
        {
            animation.AnimPlay(info.roleStaticData.runActId, 1, WrapMode.Loop);
            type = lastType = CharacterType.Run;
        }
        if (canAttack && type == CharacterType.Run && !CameraCtrl.isCloseUp)
        {
            // skillLevel is 1-based and capped at the list size. Level 2 with four skills picks
            // index 1; level 6 picks index 3.
            SkillInfo skill = info.attackLevelSkills[Mathf.Min(info.skillLevel, info.attackLevelSkills.Count) - 1];
            if (skill.currentCD <= 0)
            {
                SkillManager.instance.PlayerUseSkill(this, skill);
            }
        }
    }

    public void BeginsSkillCD()
    {
        foreach (SkillInfo skill in characterInfo.skills)
        {
            mono.StartCoroutine(SkillManager.instance.SkillCDTimer(this, skill));
        }
    }

    public void ReleaseMainSkill()
    {
        // Only the first skill is used as the close-up skill. The call is ignored while dead,
        // while any skill is in use, or when the role has no skills.
        if (type == CharacterType.Dead || SkillManager.isUseSkill || characterInfo.skills.Count == 0) return;
        mono.StartCoroutine(SkillManager.instance.UseCloseupSkill(this, characterInfo.skills[0], info.roleStaticData.activeSkillCameraId));
    }

    public void ReleaseShieldSkill()
    {
        if (type == CharacterType.Dead) return;
        SkillManager.instance.PlayerUseSkill(this, info.shieldSkill);
        //护盾没有动作，直接回到跑动
        type = CharacterType.Run;
    }

    /// <summary>
    /// 换道：移动到目标点
    /// </summary>
    public void HorizontalMove(Transform _target)
    {
        // Stopping the previous move first keeps two coroutines from pulling the role toward
        // different points.
        if (m_moveCo != null) mono.StopCoroutine(m_moveCo);
        m_moveCo = mono.StartCoroutine(MoveTo(_target));
    }

    private IEnumerator MoveTo(Transform _target)
    {
        // Moves at 15 units per second and stops within 0.01 units (squared 0.0001), or once the
        // target is destroyed.
        while (_target != null && (thisT.position - _target.position).sqrMagnitude > 0.0001f)
        {
            thisT.position = Vector3.MoveTowards(thisT.position, _target.position, 15f * Time.deltaTime);
            yield return null;
        }
    }

    public override void Hit(int effectID, int value, NumericalType nt)
    {
        if (type == CharacterType.Dead) return;
        // Only role index 0 triggers the screen hit effect.
        if (roleIndex == 0) UIManager.GetUI<MainGameUI>().GetHitEff();
        // A false result from UpdateHP is treated as death, and HP is then held at 0.
        if (!characterInfo.UpdateHP(-value))
        {
            characterInfo._hp = 0;
            type = lastType = CharacterType.Dead;
            canAttack = false;
            animation.AnimPlay(info.roleStaticData.deadId, 1, WrapMode.Once);
            GameManager.gameBase.CanForwardMove = false;
            GameManager.gameBase.Relive();
        }
    }

    /// <summary>
    /// 复活，短时间无敌
    /// </summary>
    public void ResurgenceTimer()
    {
        MainGameBase gameBase = GameManager.gameBase;
        gameBase.ReliveCount++;
        characterInfo._hp = characterInfo.max_hp;
        type = CharacterType.Run;
        // lastType is set to something other than Run, so the next CherckType sees a change and
        // replaces the death pose with the run loop.
        lastType = CharacterType.OverBusy;
        canAttack = true;
        isHit = true;
        MainGameBase.GameOver = false;
        // Forward movement resumes only when isBoss is not set.
        gameBase.CanForwardMove = !gameBase.isBoss;
        BullteManager.DestroyAllBullte();
        EffectManager.instance.GetEffect(info.roleStaticData.reliveEffId, thisT);
        // isHit clears when the 3-second timer finishes.
        mono.StartCoroutine(TimerControl.Timer(new TimerControl(3f, 0), null, null, () => { isHit = false; }));
    }
}
