/// <summary>
/// 碰撞事件：伤害、击杀、连击
/// </summary>
public class TriggerEvent
{
    private static TriggerEvent m_instance;
    public static TriggerEvent instance
    {
        get
        {
            // The first read of instance creates the object, and every later read returns that
            // same one; the class holds no other state.
            if (m_instance == null) m_instance = new TriggerEvent();
            return m_instance;
        }
    }

    //怪物撞到角色
    public void TiggerEnter(MonsterCtrl _monsterCtrl, Role _role)
    {
        Monster monster = _monsterCtrl.monster;
        if (monster == null || monster.type == CharacterType.Dead) return;
        // Contact damage takes the monster's raw _attack and is always typed NumericalType.Attack,
        // while bullet hits get both value and type from GetAttack with the skill property.
        HurtRole(_role, monster.characterInfo._attack, NumericalType.Attack);
    }

    //怪物子弹打到角色
    public void TiggerEnter(BullteCtrl _bullteCtrl, Role _role)
    {
        Bullte bullte = _bullteCtrl.bullte;
        if (bullte.fromCharacter == null || _role == null || _role.type == CharacterType.Dead) return;
        NumericalType nt;
        int value = bullte.fromCharacter.characterInfo.GetAttack(out nt, bullte.skillProperty);
        // The bullet below is destroyed even when HurtRole drops the damage, for example while the
        // role's shield is up.
        HurtRole(_role, value, nt);
        //非穿透子弹命中后消失
        if (!bullte.isThroughAttack) BullteManager.DestroyBullte(_bullteCtrl);
    }

    //角色子弹打到怪物
    public void TiggerEnter(BullteCtrl _bullteCtrl, Monster _monster)
    {
        Bullte bullte = _bullteCtrl.bullte;
        if (bullte.fromCharacter == null || _monster.type == CharacterType.Dead || MainGameBase.GameOver) return;
        NumericalType nt;
        int value = bullte.fromCharacter.characterInfo.GetAttack(out nt, bullte.skillProperty);
        MainGameBase gameBase = GameManager.gameBase;
        // Each landed player bullet raises the hit and combo counters and stamps LiveTimeMark with
        // LiveTime before ShowCombo reads the new count; the monster is hit only after the bullet
        // is removed.
        gameBase.HitEnermy++;
        gameBase.comboNum++;
        gameBase.LiveTimeMark = gameBase.LiveTime;
        UIManager.GetUI<MainGameUI>().ShowCombo(gameBase.comboNum);
        if (!bullte.isThroughAttack) BullteManager.DestroyBullte(_bullteCtrl);
        _monster.Hit(bullte.skillProperty.n_baseHitEffectID, value, nt);
    }

    private void HurtRole(Role _role, int _value, NumericalType _nt)
    {
        if (_role == null || _role.type == CharacterType.Dead || _role.isHit || MainGameBase.GameOver || !MainGameBase.GameStart) return;
        //护盾抵挡伤害
        if (_role.characterInfo.IsShield) return;
        GameManager.gameBase.GetHitCount++;
        _role.Hit(0, _value, _nt);
    }
}
