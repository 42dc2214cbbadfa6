/*
 * Base for fighting characters: stats with their health and damage rules, plus the shared state
 * and scene handles that AI and skill code read and set. `type` is the current action state, and
 * `lastType` is the flag the movement coroutines set to OverBusy when they finish. Rates and
 * multipliers are stored in ten-thousandths.
 */
using UnityEngine;

public abstract class CharacterBase : ObjectBase
{
    public abstract class CharacterInfo : ObjectInfo
    {
        public int ID;
        public float _hp;
        public int max_hp;
        public int _attack;
        public int max_Attack;
        public uint recoverPower;
        public int max_RecoverPower;
        public int _critRate;
        public int max_CritRate;
        public int _critlDamage = CONST_DATA.MIN_CRITICAL_VALUE;
        public int max_CritDamage;
        public int _dodge;
        public int max_Dodge;
        public bool IsShield;
        public float block;

        /// <summary>
        /// Adds `value`, which may be negative, and caps the result at `max_hp`. Returns false once
        /// hp is zero or below, without clamping it up to 0. For example, hp 50 with max 100 plus
        /// 80 gives 100 and true.
        /// </summary>
        public virtual bool UpdateHP(int value)
        {
            _hp += value;
            if (_hp <= 0)
            {
                return false;
            }
            else if (_hp > max_hp)
            {
                _hp = max_hp;
            }

            return true;
        }

        public virtual bool isCritical()
        {
            // The int overload gives 0 to 9999, so `_critRate` 2500 means a 25% chance.
            int roll = Random.Range(0, 10000);
            if (roll < _critRate)
            {           //暴击率计算
                return true;
            }
            return false;
        }

        public virtual int GetAttack(out NumericalType type, StaticSkillProperty _skillProperty)
        {
            int value = 0;
            value = _attack;
            if (_skillProperty.e_baseValueType == SkillBaseValueType.FixedValue)
            {            //普攻技能有可能设置了固定值的攻击
                value += _skillProperty.n_baseValue;
            }
            else if (_skillProperty.e_baseValueType == SkillBaseValueType.Percentage)
            {
                // A percentage base in ten-thousandths raises the attack: attack 100 with a base
                // of 5000 becomes 150.
                value += (int)((_skillProperty.n_baseValue / 10000.0f) * value);
            }

            if (isCritical())
            {
                type = NumericalType.Critical;
                // Critical damage is also in ten-thousandths: 150 with `_critlDamage` 15000
                // becomes 225.
                value = (int)(value * (_critlDamage / 10000.0f));
            }
            else
                type = NumericalType.Attack;

            return value;
        }
    }

    public CharacterInfo characterInfo;
    public CharacterType type = CharacterType.OverBusy;
    public CharacterType lastType = CharacterType.OverBusy;
    public AnimationCtrl animation;
    public Collider collider;

	//技能释放父节点位置
	public Transform[] skillTParents;

 
    //用来标记动画是否被忽略
    public bool animIgorneTime;
	public MonoBehaviour mono;
    public float shieldTime;

    public CharacterBase()
    {
        lastType = CharacterType.OverBusy;
        type = CharacterType.OverBusy;
    }

    public virtual void UpdateType()
    {
    }

    public virtual void CharacterPause()
    { }
    public virtual void Hit(int effectID, int value, NumericalType nt)
    {
    }
}
