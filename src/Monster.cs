/*
 * Runs one monster's behaviour each frame, called from MonsterCtrl.Update. CherckType recycles
 * monsters left behind and starts the boss fight when a boss enters alert range. Otherwise it
 * picks an action by distance and runs it as a coroutine while lastType is Busy, so no second
 * action starts. Hit lowers HP and updates the boss bar. Dead scores the kill, ends any boss fight
 * and returns the object to the pool after the death animation.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 怪物：按距离执行入场/警戒/攻击行为
/// </summary>
public class Monster : CharacterBase
{
    public MonsterInfo monsterInfo;
    public MonsterCtrl monsterCtrl;
    private AIBase m_ai = new AIBase();
    private float m_fightStart;

    public Monster(int _npcId, MonsterCtrl _ctrl)
    {
        monsterInfo = new MonsterInfo(_npcId, GameManager.gameBase.DegreeofDifficulty);
        characterInfo = monsterInfo;
        monsterCtrl = _ctrl;
        mono = _ctrl;
        thisT = _ctrl.transform;
        collider = _ctrl.selfCollider;
        skillTParents = _ctrl.skillParents;
        animation = _ctrl.GetComponentInChildren<AnimationCtrl>(true);
        m_ai.character = this;
        type = CharacterType.Idle;
        if (monsterInfo.isBoss) GameManager.instance.ShowBossWarnning(true);
    }

    public void CherckType()
    {
        MainGameBase gameBase = GameManager.gameBase;
        // Nothing happens while paused (timeScale 0), before the start, after game over, or while
        // monster AI is switched off.
        if (gameBase == null || type == CharacterType.Dead || !MainGameBase.GameStart || MainGameBase.GameOver || gameBase.bCloseMonsterAI || Time.timeScale == 0) return;
        Map map = Map.instance;
        StaticNpcData data = monsterInfo.monsterData;
        //被角色甩在身后，回收
        if (map.IsOverAlertRangeByPos(this, -10f))
        {
            type = CharacterType.Dead;
            map.monsterGroup.Remove(this);
            map.CycleMonsterPoolAdd(monsterCtrl);
            return;
        }
        //boss进入警戒范围，停下战斗
        if (monsterInfo.isBoss && !gameBase.isBoss && map.IsInAlertRangeByPos(this, data.b_alertRange))
        {
            gameBase.isBoss = true;
            gameBase.CanForwardMove = false;
            m_fightStart = gameBase.LiveTime;
            GameManager.instance.ShowBossWarnning(false);
            GameManager.instance.ShowBossHp(true);
        }
        // The recycle and boss checks above still run while an action is busy; only the choice of
        // a new action waits.
        if (lastType == CharacterType.Busy) return;
        if (type == CharacterType.OutMap)
        {
            lastType = CharacterType.Busy;
            mono.StartCoroutine(m_ai.MonsterOutMap());
            return;
        }
        ushort behaviour;
        // The nearest range wins: attack range is checked before alert, and alert before
        // admission; outside all three the monster does nothing.
        if (map.IsInAlertRangeByPos(this, data.b_atkRange)) behaviour = (ushort)NpcBehaviour.Attack;
        else if (map.IsInAlertRangeByPos(this, data.b_alertRange)) behaviour = data.npcBehaviour_alert;
        else if (map.IsInAlertRangeByPos(this, data.b_admissionRange)) behaviour = data.npcBehaviour_admission;
        else return;
        type = CharacterType.Alert;
        lastType = CharacterType.Busy;
        mono.StartCoroutine(Behaviour((NpcBehaviour)behaviour));
    }

    private IEnumerator Behaviour(NpcBehaviour _behaviour)
    {
        // Positions are read once, so the move target is fixed when the action starts and does not
        // follow the player afterwards.
        Vector3 pos = thisT.position;
        Vector3 player = GameManager.instance.playerParent.position;
        switch (_behaviour)
        {
            case NpcBehaviour.Attack: return m_ai.Attack();
            case NpcBehaviour.Walk:
            // Walk shares this case: the monster keeps its x and moves to the player's z.
            case NpcBehaviour.Move2charater: return m_ai.Move(this, new Vector3(pos.x, pos.y, player.z), 0.05f);
            case NpcBehaviour.Move2charaterFast: return m_ai.Move(this, new Vector3(player.x, pos.y, player.z), 0.15f);
            case NpcBehaviour.Move_Z: return m_ai.MoveZLine(this, pos, 0.1f);
            case NpcBehaviour.Move_back: return m_ai.Move(this, pos + Vector3.forward * 10, 0.1f);
            case NpcBehaviour.Move2center: return m_ai.Move2Center(this, new Vector3(0, pos.y, pos.z), 0.1f);
            case NpcBehaviour.Move_Atk_Back: return m_ai.AtkMove(this, pos + Vector3.forward * 20, 0.1f);
            default: return m_ai.Idle();
        }
    }

    public override void Hit(int effectID, int value, NumericalType nt)
    {
        if (type == CharacterType.Dead) return;
        bool alive = characterInfo.UpdateHP(-value);
        if (monsterInfo.isBoss) UIManager.GetUI<MainGameUI>().UpdateBossHp(Mathf.Max(characterInfo._hp, 0) / characterInfo.max_hp);
        if (!alive) Dead();
    }

    private void Dead()
    {
        MainGameBase gameBase = GameManager.gameBase;
        type = lastType = CharacterType.Dead;
        // Disabling the collider stops further bullet hits during the death animation.
        monsterCtrl.selfCollider.enabled = false;
        Map.instance.monsterGroup.Remove(this);
        gameBase.AddEnermyKill(monsterInfo.monsterData.n_NpcID);
        gameBase.Score += monsterInfo.monsterData.n_killScore;
        if (monsterInfo.isBoss)
        {
            gameBase.KillBossCount++;
            // Fight time is added only if the fight had started; for example, a start at 30 and a
            // death at 42 adds 12.
            if (gameBase.isBoss) gameBase.BossFightTime += gameBase.LiveTime - m_fightStart;
            gameBase.isBoss = false;
            gameBase.CanForwardMove = true;
            GameManager.instance.ShowBossHp(false);
            GameManager.instance.ShowBossWarnning(false);
            Map.instance.isBossExit = false;
            Map.instance.ShowObj();
        }
        // If the death animation cannot play, the monster goes back to the pool at once instead of
        // in the animation callback.
        if (!animation.AnimPlayOnce(monsterInfo.monsterData.n_dead_actID_0, () => { Map.instance.CycleMonsterPoolAdd(monsterCtrl); }))
            Map.instance.CycleMonsterPoolAdd(monsterCtrl);
    }
}
