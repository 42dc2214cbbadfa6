/*
 * Maps integer skill IDs to the public instance methods of this class whose names start with
 * "SkillBase", and exposes that table through SkillsBase so a skill can be found by its numeric
 * ID. Every such method takes the acting character, a StaticSkillProperty record and an index, and
 * reads its tuning from the record's numbered parameters. Bullet skills spawn bullets through
 * BullteManager at one of the character's skillTParents anchors and fire them. Many of them defer
 * or sequence their work with TimerControl.Timer coroutines started on the character's mono. Boss
 * skills tie a bullet's life to a pooled effect, and item and shop skills change HP, coin, score,
 * shield, weapon level, reinforcements or magnet state on the character, its info or
 * GameManager.gameBase.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

/// <summary>
/// 技能
/// </summary>
public class Skill
{
    //  单例
    private static Skill m_instance;
    //  方法表
    private Dictionary<int, MethodInfo> m_SkillsBase;
    #region init
    /// <summary>
    /// Builds the method table once per instance by reflecting over public instance methods.
    /// Private helpers such as GetPropEffect are never registered. Two methods with the same number
    /// would make Dictionary.Add throw an ArgumentException. A name starting with "SkillBase" that
    /// has no integer after its first underscore would throw from the index or from Convert.
    /// </summary>
    public Skill()
    {
        //  获取类函数数组
        MethodInfo[] methodInfos = this.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance);
        //  初始化技能方法表
        m_SkillsBase = new Dictionary<int, MethodInfo>();
        //  循环添加技能方法
        for (int i = 0; i < methodInfos.Length; i++)
        {
            // The prefix check keeps object's inherited methods and the SkillsBase getter out of
            // the table.
            if (methodInfos[i].Name.StartsWith("SkillBase"))
            {
                // Split('_')[1] takes the text after the first underscore, so "SkillBase_1502"
                // becomes key 1502.
                m_SkillsBase.Add(Convert.ToInt32(methodInfos[i].Name.Split('_')[1]), methodInfos[i]);
            }
        }
    }
    /// <summary>
    /// 单例
    /// </summary>
    public static Skill instance
    {
        get
        {
            // Lazy creation on first read means the reflection scan runs only when the first
            // caller asks for the instance. Every later read returns the same object and therefore
            // the same table.
            if (m_instance == null)
            {
                m_instance = new Skill();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// Hands out the live dictionary rather than a copy, so anything added or removed through it
    /// changes lookups for every caller.
    /// </summary>
    public Dictionary<int, MethodInfo> SkillsBase
    {
        get
        {
            return m_SkillsBase;
        }
    }
    #endregion

    #region 子弹
    /// <summary>
    /// 单次直线发射--默认
    /// </summary>
    /// <param name="_index">对应 n_attackEffectID1、n_attackEffectID2</param>
    public void SkillBase_1001(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        BullteCtrl bullte;
        // An index of 0 selects n_attackEffectID1; any other value, not only 1, selects
        // n_attackEffectID2.
        if (_index == 0)
        {
            bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, _character.skillTParents[0].position, _skillProperty, _character.thisT);
        }
        else
        {
            bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID2, _character, _character.skillTParents[0].position, _skillProperty, _character.thisT);
        }
        // BullteManager.InstanceBullte can return null here, and the skill then quietly does
        // nothing.
        if (bullte == null)
        {
            return;
        }
        bullte.bullte.NormalFire(_skillProperty.n_parameter1);
    }
    /// <summary>
    /// 多次直线发射
    /// </summary>
    public void SkillBase_1002(CharacterBase _character, StaticSkillProperty _skillProperty, int index)
    {
        int count = (int)_skillProperty.n_parameter2;
        BullteCtrl bullte;
        Vector3 angle = Vector3.zero;
        // The spread is a fixed 25 degrees shared by count bullets. With count 0 the loop body
        // never runs.
        float angleSpace = 25f / count;
        for (int i = 0; i < count; i++)
        {
            // Centres the fan on zero. With count 4 the step is 6.25 and the angles are -9.375,
            // -3.125, 3.125 and 9.375. With count 5 the odd branch gives a step of 5 and the
            // angles -10, -5, 0, 5 and 10.
            if (count % 2 == 0)
            {
                angle = new Vector3(0, -angleSpace * count / 2 + angleSpace * i + angleSpace / 2);
            }
            else
            {
                angle = new Vector3(0, -angleSpace * (count - 1) / 2 + angleSpace * i);
            }
            // Every bullet in the fan starts at skillTParents[0] and differs from the others only
            // in the yaw passed to NormalFire.
            bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, _character.skillTParents[0].position, _skillProperty, _character.thisT);
            bullte.bullte.NormalFire(_skillProperty.n_parameter1, angle);
        }
    }
    /// <summary>
    /// EnemyZC-B直线穿透全屏--
    /// </summary>
    /// <param name="_index">对应 n_attackEffectID1、n_attackEffectID2</param>
    public void SkillBase_1003(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        BullteCtrl bullte;
        // The spawn sits in the last delegate passed to TimerControl.Timer. The boss skills use
        // that same slot for cleanup after the timer ends, so here the shot is delayed by the
        // timer built from n_parameter4.
        TimerControl tCtrl = new TimerControl(_skillProperty.n_parameter4, 0);
        _character.mono.StartCoroutine(TimerControl.Timer(tCtrl, null, null, delegate ()
        {
            if (_index == 0)
            {
                // The anchor position is read inside the delegate, so the bullet starts wherever
                // skillTParents[n_parentIndex] is when the timer fires, not where it was at the
                // call.
                bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, _character.skillTParents[_skillProperty.n_parentIndex].position, _skillProperty, _character.thisT);
            }
            else
            {
                bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID2, _character, _character.skillTParents[_skillProperty.n_parentIndex].position, _skillProperty, _character.thisT);
            }
            bullte.bullte.ThroughAttackFire(_skillProperty.n_parameter1);
        })
        );
    }
    public void SkillBase_1004(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        {
            int count = (int)_skillProperty.n_parameter2;
            Vector3 pos;
            BullteCtrl bullte;
            for (int i = 0; i < count; i++)
            {
                // Lays bullets along x and keeps only the anchor's z. With count 3 the spacing is
                // 7/3+1≈3.33 and x is -3.33, 0 and 3.33. With count 4 the spacing is 2.75 and x is
                // -2.75, 0, 2.75 and 5.5.
                pos = new Vector3((7f / count + 1) * (i - 1), 0, _character.skillTParents[0].position.z);
                bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, pos, _skillProperty, _character.thisT);
                // This skill passes n_parameter3, not n_parameter1, to ThroughAttackFire.
                bullte.bullte.ThroughAttackFire(_skillProperty.n_parameter3);
            }
        }
    }
    /// <summary>
    /// 单次直线发射穿透0.2秒dot0.5%
    /// </summary>
    /// <param name="_index">对应 n_attackEffectID1、n_attackEffectID2</param>
    public void SkillBase_1005(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        BullteCtrl bullte;
        if (_index == 0)
        {
            // Unlike SkillBase_1001, it uses the anchor chosen by n_parentIndex and calls the
            // InstanceBullte overload without the character transform argument.
            bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, _character.skillTParents[_skillProperty.n_parentIndex].position, _skillProperty);
        }
        else
        {
            bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID2, _character, _character.skillTParents[_skillProperty.n_parentIndex].position, _skillProperty);
        }
        if (bullte == null)
        {
            return;
        }
        bullte.bullte.NormalFire(_skillProperty.n_parameter1);
    }
    /// <summary>
    /// 扇形角度范围内均匀发射子弹
    /// </summary>
    public void SkillBase_1006(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        int count = (int)_skillProperty.n_parameter2;
        Vector3 angle;
        // The total fan width comes from n_parameter4 instead of the fixed 25 used by
        // SkillBase_1002. The width is split into count equal cells and each bullet sits at a cell
        // centre.
        float angleSpace = _skillProperty.n_parameter4 / count;
        for (int i = 0; i < count; i++)
        {
            if (count % 2 == 0)
            {
                // Example: with count 3 and n_parameter4 60, the step is 20 and the odd branch
                // gives -20, 0 and 20. The even branch shifts by half a step so that no bullet
                // points straight ahead.
                angle = new Vector3(0, -angleSpace * count / 2 + angleSpace * i + angleSpace / 2);
            }
            else
            {
                angle = new Vector3(0, -angleSpace * (count - 1) / 2 + angleSpace * i);
            }
            BullteCtrl bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, _character.skillTParents[_skillProperty.n_parentIndex].position, _skillProperty);
            bullte.bullte.NormalFire(_skillProperty.n_parameter1, angle);
        }
    }
    /// <summary>
    /// 直线穿透子弹
    /// </summary>
    public void SkillBase_1007(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        BullteCtrl bullte;
        if (_index == 0)
        {
            bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, _character.skillTParents[_skillProperty.n_parentIndex].position, _skillProperty);
        }
        else
        {
            bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID2, _character, _character.skillTParents[_skillProperty.n_parentIndex].position, _skillProperty);
        }
        if (bullte == null)
        {
            return;
        }
        bullte.bullte.ThroughAttackFire(_skillProperty.n_parameter1);
    }
    /// <summary>
    /// 直线发射，角度不同，攻击
    /// </summary>
    public void SkillBase_1008(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        int count = (int)_skillProperty.n_parameter2;
        Vector3 angle;
        // Uses the same cell-centred fan as SkillBase_1006 but fires each bullet with
        // ThroughAttackFire instead of NormalFire.
        float angleSpace = _skillProperty.n_parameter4 / count;
        for (int i = 0; i < count; i++)
        {
            if (count % 2 == 0)
            {
                angle = new Vector3(0, -angleSpace * count / 2 + angleSpace * i + angleSpace / 2);
            }
            else
            {
                angle = new Vector3(0, -angleSpace * (count - 1) / 2 + angleSpace * i);
            }
            BullteCtrl bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, _character.skillTParents[_skillProperty.n_parentIndex].position, _skillProperty);
            bullte.bullte.ThroughAttackFire(_skillProperty.n_parameter1, angle);
        }
    }
    /// <summary>
    /// 追踪
    /// </summary>
    /// <param name="_index">对应 n_attackEffectID1、n_attackEffectID2</param>
    public void SkillBase_1009(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    { }
    /// <summary>
    /// 追踪（测试用）
    /// </summary>
    public void SkillBase_1010(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        BullteCtrl bullte;
        if (_index == 0)
        {
            bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, _character.skillTParents[_skillProperty.n_parentIndex].position, _skillProperty);
        }
        else
        {
            bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID2, _character, _character.skillTParents[_skillProperty.n_parentIndex].position, _skillProperty);
        }
        if (bullte == null)
        {
            return;
        }
        // Identical to SkillBase_1007 except that it fires with TraceFire.
        bullte.bullte.TraceFire(_skillProperty.n_parameter1);
    }
    /// <summary>
    /// 左上/左下发射子弹（测试用）
    /// </summary>
    public void SkillBase_1011(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        BullteCtrl bullte;
        if (_index == 0)
            bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, _character.skillTParents[_skillProperty.n_parentIndex].position, _skillProperty);
        else
            bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID2, _character, _character.skillTParents[_skillProperty.n_parentIndex].position, _skillProperty);
        if (bullte == null)
        {
            return;
        }
        // Same path as SkillBase_1010 but fires with NormalFire.
        bullte.bullte.NormalFire(_skillProperty.n_parameter1);
    }
    /// <summary>
    /// 直线发射子弹扇开
    /// </summary>
    /// <param name="_index">对应 n_attackEffectID1、n_attackEffectID2</param>
    public void SkillBase_1012(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        int count = (int)_skillProperty.n_parameter2;
        // Unlike the cell-centred fans, the edge bullets sit exactly at ±n_parameter4/2. With
        // count 5 and width 60 the offset is 15 and the angles are -30, -15, 0, 15 and 30. Count 1
        // avoids the divide by zero and fires one bullet straight ahead.
        float offset = count > 1 ? _skillProperty.n_parameter4 / (count - 1) : 0;
        float angle = count > 1 ? -_skillProperty.n_parameter4 / 2 : 0;
        // The whole volley waits for the timer built from n_parameter5 and is spawned at once in
        // its final delegate.
        TimerControl tCtrl = new TimerControl(_skillProperty.n_parameter5, 0);
        _character.mono.StartCoroutine(TimerControl.Timer(tCtrl, null, null, delegate ()
        {
            for (int i = 0; i < count; i++)
            {
                Vector3 angleV3 = new Vector3(0, angle + i * offset);
                BullteCtrl bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, _character.skillTParents[_skillProperty.n_parentIndex].position, _skillProperty);
                bullte.bullte.NormalFire(_skillProperty.n_parameter1, angleV3);
            }
        })
        );
    }
    /// <summary>
    /// 直线发射子弹扇开，然后暂停，然后继续
    /// </summary>
    /// <param name="_index">对应 n_attackEffectID1、n_attackEffectID2</param>
    public void SkillBase_1013(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        int count = (int)_skillProperty.n_parameter2;
        float offset = count > 1 ? _skillProperty.n_parameter4 / (count - 1) : 0;
        float angle = count > 1 ? -_skillProperty.n_parameter4 / 2 : 0;
        // Each bullet is kept in an array so the timer callbacks can later toggle all of them
        // together.
        BullteCtrl[] bullteList = new BullteCtrl[count];
        for (int i = 0; i < count; i++)
        {
            Vector3 angleV3 = new Vector3(0, angle + i * offset);
            // This skill always spawns at skillTParents[0] and ignores n_parentIndex.
            bullteList[i] = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, _character.skillTParents[0].position, _skillProperty);
            bullteList[i].bullte.NormalFire(_skillProperty.n_parameter1, angleV3);
        }
        // The first delegate sets isFire to false on each bullet and the final one sets it back to
        // true, which produces the pause between the two TimerControl values.
        TimerControl tCtrl = new TimerControl(1f, .5f);
        _character.mono.StartCoroutine(TimerControl.Timer(
            tCtrl,
            delegate ()
            {
                for (int i = 0; i < bullteList.Length; i++)
                {
                    bullteList[i].bullte.isFire = false;
                }
            },
            null,
            delegate ()
            {
                for (int i = 0; i < bullteList.Length; i++)
                {
                    bullteList[i].bullte.isFire = true;
                }
            }));
    }
    /// <summary>
    /// 瞬移
    /// </summary>
    /// <param name="_index">对应 n_attackEffectID1、n_attackEffectID2</param>
    public void SkillBase_1014(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        // The target is the position of role 0, captured once. The marker, the strike and the hit
        // effect all land there even if that role moves away.
        Vector3 targetPos = GameManager.gameBase.GetRole(0).thisT.position;
        // The marker effect ID comes from n_parameter4 cast to int, not from an effect ID field.
        EffectCtrl effect = EffectManager.instance.GetEffect((int)_skillProperty.n_parameter4);
        effect.transform.position = targetPos;
        BullteCtrl bullte = null;
        // Treats n_parameter2 as milliseconds. For 1500 the timer gets 1.6 and 1.5, so the strike
        // step and the final cleanup run 0.1 apart.
        TimerControl tCtrl = new TimerControl(_skillProperty.n_parameter2 / 1000 + 0.1f, _skillProperty.n_parameter2 / 1000);
        _character.mono.StartCoroutine(
            TimerControl.Timer(
                tCtrl,
                delegate ()
                {
                    effect.DestroySelf();
                    // The first delegate replaces the marker with a bullet of ID 0 and sends it at
                    // the captured target with TargetAttackFire.
                    bullte = BullteManager.InstanceBullte(0, _character, targetPos, _skillProperty);
                    bullte.bullte.TargetAttackFire(targetPos);
                },
                null,
                delegate ()
                {
                    // Reassigns the captured effect variable to the hit effect from
                    // n_attackEffectID1, then destroys the bullet that the first delegate stored
                    // in the shared local.
                    effect = EffectManager.instance.GetEffect(_skillProperty.n_attackEffectID1);
                    effect.transform.position = targetPos;
                    BullteManager.DestroyBullte(bullte);
                }));
    }

    /// <summary>
    /// 向两侧（包括本身）的均匀发射子弹，时间间隔为等值
    /// </summary>
    public void SkillBase_1015(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        int count = (int)_skillProperty.n_parameter2;
        // Uses the same edge-inclusive spread as SkillBase_1012. Count 1 fires a single bullet at
        // angle 0.
        float offset = count > 1 ? _skillProperty.n_parameter4 / (count - 1) : 0;
        float startPos = count > 1 ? -_skillProperty.n_parameter4 / 2 : 0;
        for (int i = 0; i < count; i++)
        {
            // The angle is declared inside the loop, so each closure captures its own value rather
            // than the last one.
            Vector3 angle = new Vector3(0, startPos + i * offset);
            // Staggers the shots by n_parameter3 each. With 0.1 and count 3 the delays are 0, 0.1
            // and 0.2.
            TimerControl tCtrl = new TimerControl(_skillProperty.n_parameter3 * i, 0);
            _character.mono.StartCoroutine(TimerControl.Timer(
                tCtrl,
                null,
                null,
                delegate ()
                {
                    // The anchor is read when each delayed delegate runs, so later bullets start
                    // from wherever skillTParents[0] is at that moment.
                    BullteCtrl bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, _character.skillTParents[0].position, _skillProperty);
                    bullte.bullte.NormalFire(_skillProperty.n_parameter1, angle);
                }));
        }
    }
    #endregion
    #region 其他
    /// <summary>
    /// 测试用，敌人开始时自动攻击
    /// </summary>
    public void SkillBase_1016(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        //  怪物一开始攻击
        _character.characterInfo.block = 1;
    }
    /// <summary>
    /// 范围影响（范围DOT）
    /// </summary>
    public void SkillBase_1017(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        Debug.LogWarning("范围DOT");
    }

    public void SkillBase_1018(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        // Fires one bullet like SkillBase_1001 with effect ID1, but without the null check.
        BullteCtrl bullte = BullteManager.InstanceBullte(_skillProperty.n_attackEffectID1, _character, _character.skillTParents[0].position, _skillProperty, _character.thisT);
        bullte.bullte.NormalFire(_skillProperty.n_parameter1);
        // After firing, the caster calls Hit on itself with this fixed value.
        _character.Hit(0, 10000000, NumericalType.Attack);
    }
    #endregion
    #region BOSS
    /// <summary>
    /// BOSS射线
    /// </summary>
    public void SkillBase_1501(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        // The effect comes from a pool via EffectManager and is placed and played at the boss
        // before the bullet is created.
        EffectCtrl effect = EffectManager.instance.GetEffect(_skillProperty.n_attackEffectID1);
        effect.transform.position = _character.thisT.position;
        effect.PlayEffect();
        // "TargetTr" is looked up as a child of the effect, and its position is what the bullet
        // follows on each tick.
        Transform targetT = effect.transform.FindChild("TargetTr");
        // Bullet ID 0 is created at the boss and started with ThroughAttackFire(0). From then on
        // its position is driven by the tick delegate below.
        BullteCtrl bullte = BullteManager.InstanceBullte(0, _character, _character.thisT.position, _skillProperty);
        bullte.bullte.ThroughAttackFire(0);
        TimerControl timeCtrl = new TimerControl(false, 10, 0.2f);
        // The name only labels the bullet's GameObject in the scene hierarchy.
        bullte.gameObject.name = "超能射线";
        // The tick delegate keeps the bullet on the effect's target while effect.isUse is true.
        // Once the effect stops being in use it sets overTimer, and the final delegate destroys
        // the bullet, so the bullet never outlives the effect's use.
        _character.mono.StartCoroutine(TimerControl.Timer(timeCtrl, null, delegate ()
        {
            if (effect.isUse)
            {
                bullte.thisT.position = targetT.position;
            }
            else
            {
                timeCtrl.overTimer = true;
            }
        }, delegate ()
        {
            BullteManager.DestroyBullte(bullte);
        }));
    }
    /// <summary>
    /// BOSS扫射
    /// </summary>
    public void SkillBase_1502(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        //  特效
        EffectCtrl effect = EffectManager.instance.GetEffect(100014);
        // Uses a fixed effect ID instead of the property's effect fields, which differs from
        // SkillBase_1501 and SkillBase_1503.
        effect.transform.position = _character.thisT.position;
        effect.PlayEffect();
        //子弹
        BullteCtrl bullte = BullteManager.InstanceBullte(0, _character, _character.thisT.position, _skillProperty);
        bullte.bullte.ThroughAttackFire(0);
        TimerControl timeCtrl = new TimerControl(false, 10, 0f);
        _character.mono.StartCoroutine(TimerControl.Timer(timeCtrl, null, delegate ()
        {
            if (effect.isUse)
            {
                // On each tick the effect is pinned to x 0 and y 0 at the boss's current z, and
                // the bullet follows the effect's movePos child.
                effect.transform.position = new Vector3(0f, 0f, _character.thisT.position.z);
                bullte.thisT.position = effect.movePos.position;
            }
            else
            {
                timeCtrl.overTimer = true;
            }
        }, delegate ()
        {
            BullteManager.DestroyBullte(bullte);
        }));

    }
    /// <summary>
    /// BOSS超能红光
    /// </summary>
    public void SkillBase_1503(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        EffectCtrl effect = EffectManager.instance.GetEffect(_skillProperty.n_attackEffectID1);
        effect.transform.position = _character.thisT.position;
        effect.PlayEffect();
        BullteCtrl bullte = BullteManager.InstanceBullte(0, _character, _character.thisT.position, _skillProperty);
        bullte.bullte.ThroughAttackFire(0);
        TimerControl timeCtrl = new TimerControl(false, 10, 0f);
        _character.mono.StartCoroutine(TimerControl.Timer(timeCtrl, null, delegate ()
        {
            if (effect.isUse)
            {
                // Here the bullet itself is pinned to x 0 and y 0 at the boss's z. The effect is
                // not moved after its first placement.
                bullte.thisT.position = new Vector3(0f, 0f, _character.thisT.position.z);
            }
            else
            {
                timeCtrl.overTimer = true;
            }
        }, delegate ()
        {
            BullteManager.DestroyBullte(bullte);
        }));
    }
    /// <summary>
    /// BOSS超能蓝光
    /// </summary>
    public void SkillBase_1504(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        EffectCtrl effect = EffectManager.instance.GetEffect(_skillProperty.n_attackEffectID1);
        effect.transform.position = _character.thisT.position;
        effect.PlayEffect();
        BullteCtrl bullte = BullteManager.InstanceBullte(0, _character, _character.thisT.position, _skillProperty);
        bullte.bullte.ThroughAttackFire(0);
        TimerControl timeCtrl = new TimerControl(false, 10, 0f);
        _character.mono.StartCoroutine(TimerControl.Timer(timeCtrl, null, delegate ()
        {
            if (effect.isUse)
            {
                // Follows effect.movePos like SkillBase_1502 but leaves the effect where it was
                // first placed.
                bullte.thisT.position = effect.movePos.position;
            }
            else
            {
                timeCtrl.overTimer = true;
            }
        }, delegate ()
        {
            BullteManager.DestroyBullte(bullte);
        }));
    }
    #endregion

    #region 道具
    /// <summary>
    /// 道具:生命道具
    /// </summary>
    public void SkillBase_2001(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        //  主角
        Role role = _character as Role;
        // Only the FixedValue and Percentage types heal. Any other type skips healing but still
        // plays the effects below.
        switch (_skillProperty.e_baseValueType)
        {
            case SkillBaseValueType.FixedValue:
                _character.characterInfo.UpdateHP(_skillProperty.n_baseValue);
                break;
            case SkillBaseValueType.Percentage:
                // Percentage is in units of 1/10000. With max_hp 2000 and n_baseValue 2500 the
                // factor is 0.25 and the heal is 500.
                int hp = (int)(_character.characterInfo.max_hp * (_skillProperty.n_baseValue / 10000f));
                _character.characterInfo.UpdateHP(hp);
                break;
            default:
                break;
        }
        //  吃到道具的播放的特效的路径1
        if (_skillProperty.n_attackEffectID1 != 0)
        {
            // The effect branches dereference role, so they expect _character to be a Role.
            ParticleSystem effectParticleSystem = GameObject.Instantiate(
                ResourcesManager.GetResoure<ParticleSystem>(ResourcesType.Effect, _skillProperty.n_attackEffectID1),
                role.thisT.position, Quaternion.identity);
            effectParticleSystem.transform.parent = role.thisT;
            GameObject.Destroy(effectParticleSystem.gameObject, effectParticleSystem.duration);
        }
        //  吃到道具的播放的特效的路径2
        if (_skillProperty.n_attackEffectID2 != 0)
        {
            ParticleSystem effectParticleSystem2 = GameObject.Instantiate(
                ResourcesManager.GetResoure<ParticleSystem>(ResourcesType.Effect, _skillProperty.n_attackEffectID2),
                role.thisT.position, Quaternion.identity);
            effectParticleSystem2.transform.parent = role.thisT;
            GameObject.Destroy(effectParticleSystem2.gameObject, effectParticleSystem2.duration);
            // n_parameter4 is taken as milliseconds for how long to wait before the hit effect.
            float time = _skillProperty.n_parameter4 / 1000f;
            float _delTime = 0;
            TimerControl timeCtrl = new TimerControl(false, time, 0);
            role.mono.StartCoroutine(TimerControl.Timer(timeCtrl, null, delegate ()
            {
                // If the role dies during the wait, overTimer ends the timer early. The final
                // delegate, including the hit effect, still follows the same completion path.
                if (role.type == CharacterType.Dead)
                {
                    timeCtrl.overTimer = true;
                }
                _delTime += Time.deltaTime;
            }, delegate ()
            {
                //  命中特效
                if (_skillProperty.n_baseHitEffectID != 0)
                {
                    ParticleSystem ps = GameObject.Instantiate(
                    ResourcesManager.GetResoure<ParticleSystem>(ResourcesType.Effect, _skillProperty.n_baseHitEffectID),
                    role.thisT.position, Quaternion.identity);
                    ps.transform.parent = role.thisT;
                    GameObject.Destroy(ps.gameObject, ps.duration);
                }
            }));
        }
    }
    /// <summary>
    /// 道具:金钱道具
    /// </summary>
    public void SkillBase_2002(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        GameManager.gameBase.coin += (uint)_skillProperty.n_baseValue;
        GetPropEffect(_skillProperty, _character as Role);
    }
    /// <summary>
    /// 道具:得分道具
    /// </summary>
    public void SkillBase_2003(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        GameManager.gameBase.Score += _skillProperty.n_baseValue;
        GetPropEffect(_skillProperty, _character as Role);
    }
    /// <summary>
    /// 道具:护盾道具
    /// </summary>
    public void SkillBase_2004(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        // A shieldTime of 0 means no shield is active, so the first branch starts a new one. A
        // non-zero value means a shield is running, and the else branch only refreshes it.
        if (_character.shieldTime == 0)
        {
            // n_parameter4 is milliseconds, so 5000 gives a 5 second shield.
            _character.shieldTime = _skillProperty.n_parameter4 / 1000f;
            _character.characterInfo.IsShield = true;
            if (_skillProperty.n_attackEffectID1 != 0)
            {
                ParticleSystem effectParticleSystem = GameObject.Instantiate(
                    ResourcesManager.GetResoure<ParticleSystem>(ResourcesType.Effect, _skillProperty.n_attackEffectID1),
                    (_character as Role).thisT.position, Quaternion.identity);
                effectParticleSystem.transform.parent = (_character as Role).thisT;
                GameObject.Destroy(effectParticleSystem.gameObject, effectParticleSystem.duration);
            }
            if (_skillProperty.n_attackEffectID2 != 0)
            {
                ParticleSystem effectParticleSystem2 = GameObject.Instantiate(
                ResourcesManager.GetResoure<ParticleSystem>(ResourcesType.Effect, _skillProperty.n_attackEffectID2),
                (_character as Role).thisT.position, Quaternion.identity);
                effectParticleSystem2.transform.parent = (_character as Role).thisT;
                // The countdown and the cleanup that clears the shield are created only when
                // n_attackEffectID2 is non-zero.
                TimerControl timeCtrl = new TimerControl(false, _character.shieldTime, 0f);
                _character.mono.StartCoroutine(TimerControl.Timer(timeCtrl, null, delegate ()
                {
                    if (_character.type == CharacterType.Dead)
                    {
                        timeCtrl.overTimer = true;
                    }
                    // GetNewShield is raised by the else branch on a repeat pickup. Zeroing
                    // elapsedTime restarts the running countdown, so the shield lasts a full
                    // duration from the latest pickup.
                    if ((_character as Role).GetNewShield)
                    {
                        timeCtrl.elapsedTime = 0f;
                        GetPropEffect(_skillProperty, _character as Role);
                        (_character as Role).GetNewShield = false;
                    }
                }, delegate ()
                {
                    //  命中特效
                    if (_skillProperty.n_baseHitEffectID != 0)
                    {
                        ParticleSystem ps = GameObject.Instantiate(
                        ResourcesManager.GetResoure<ParticleSystem>(ResourcesType.Effect, _skillProperty.n_baseHitEffectID),
                        (_character as Role).thisT.position, Quaternion.identity);
                        ps.transform.parent = (_character as Role).thisT;
                        GameObject.Destroy(ps.gameObject, ps.duration);
                    }
                    // Resetting shieldTime to 0 lets the next pickup take the start branch again.
                    // The looping effect is destroyed here because it had no timed destroy.
                    _character.shieldTime = 0;
                    _character.characterInfo.IsShield = false;
                    GameObject.Destroy(effectParticleSystem2.gameObject);
                }));
            }
        }
        else
        {
            // The running timer's tick picks up the refresh through GetNewShield. This branch does
            // not start a second timer.
            _character.shieldTime = _skillProperty.n_parameter4 / 1000f;
            (_character as Role).GetNewShield = true;
        }

    }
    /// <summary>
    /// 道具:武器碰撞道具
    /// </summary>
    public void SkillBase_2005(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        GetPropEffect(_skillProperty, _character as Role);
        // Besides the pickup effect, the only change is one more on GameManager.gameBase.chest.
        GameManager.gameBase.chest++;
    }
    /// <summary>
    /// 道具：武器属性道具
    /// </summary>
    public void SkillBase_2006(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        // Levels 1 to 3 step up by one. At 4 the level stays capped and a decay countdown on
        // skill_Lv4_Time is either started or restarted.
        if (((RoleInfo)_character.characterInfo).skillLevel < 4)
            ((RoleInfo)_character.characterInfo).skillLevel++;
        else
        {
            ((RoleInfo)_character.characterInfo).skillLevel = 4;
            // An elapsedTime of 0 is taken to mean no decay countdown is running. So the first
            // pickup while already at level 4 starts one, and going from 3 to 4 does not.
            if (((RoleInfo)_character.characterInfo).skill_Lv4_Time.elapsedTime == 0)
            {
                _character.mono.StartCoroutine(TimerControl.Timer(((RoleInfo)_character.characterInfo).skill_Lv4_Time, null, null, delegate ()
                {
                    // When the countdown ends, the level drops by one but never below 1.
                    // elapsedTime is cleared so a later pickup at level 4 starts a fresh
                    // countdown.
                    if (((RoleInfo)_character.characterInfo).skillLevel > 1)
                    {
                        ((RoleInfo)_character.characterInfo).skillLevel--;
                    }
                    ((RoleInfo)_character.characterInfo).skill_Lv4_Time.elapsedTime = 0f;
                }));
            }
            else
            {
                ((RoleInfo)_character.characterInfo).skill_Lv4_Time.elapsedTime = 0f;
            }
        }
        // Every branch ends with the shared pickup effect.
        GetPropEffect(_skillProperty, _character as Role);
    }
    /// <summary>
    /// 道具：援军
    /// </summary>
    public void SkillBase_2007(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        GetPropEffect(_skillProperty, _character as Role);
        // A reinforcement is only added while exactly one role is in the game, so a second pickup
        // during an active reinforcement only plays the effect.
        if (GameManager.gameBase.GameRoles().Count > 1)
        {
            return;
        }
        List<int> roleIDList = new List<int>();
        roleIDList.Add((int)_skillProperty.n_parameter2);
        roleIDList.Add((int)_skillProperty.n_parameter3);
        roleIDList.Add((int)_skillProperty.n_parameter4);
        roleIDList.Add((int)_skillProperty.n_parameter5);
        // Walks backward, removing candidates equal to the picker's ID or in the same ID/100
        // group. Otherwise it removes one 0 per pass. For ID 1203 and [1201, 1305, 0, 0] the
        // result is [1305].
        for (int i = roleIDList.Count - 1; i >= 0; i--)
        {
            if (roleIDList[i] == _character.characterInfo.ID || roleIDList[i] / 100 == _character.characterInfo.ID / 100)
            {
                roleIDList.Remove(roleIDList[i]);
            }
            else if (roleIDList.Contains(0))
            {
                roleIDList.Remove(0);
            }
        }
        if (roleIDList.Count == 0)
        {
            return;
        }
        // Random.Range with int bounds excludes the upper bound, so every remaining candidate can
        // be picked.
        int ID = roleIDList[UnityEngine.Random.Range(0, roleIDList.Count)];
        // The role is registered with MainGameBase before its prefab is loaded, which is why a
        // missing prefab returns with the role already added.
        Role role = new Role(new RoleData(ID), true);
        role.roleIndex = GameManager.gameBase.GameRoles().Count - 1;
        MainGameBase.AddRole(role);
        RoleCtrl playerC = ResourcesManager.GetResoure<RoleCtrl>(ResourcesType.Role, ((RoleInfo)role.characterInfo).roleStaticData.modId);
        if (playerC == null)
        {
            return;
        }
        // The arrival sound comes from the role's static data, and n_baseAudioID is played after
        // the object is placed.
        SoundManager.instance.PlaySound(CoreStaticDataManager.instance.GetRoleByID(ID).reinforcementsIntoAudioID);
        playerC = GameObject.Instantiate(playerC);
        playerC.gameObject.name = GameManager.gameBase.GameRoles().Count.ToString();
        playerC.Init(role);
        // The reinforcement sits 10 units behind RoleMoveCtrl along z and is parented to it so it
        // moves with the formation. Its capsule collider is turned off.
        playerC.transform.position = RoleMoveCtrl.instance.thisT.position - new Vector3(0, 0, 10);
        playerC.transform.parent = RoleMoveCtrl.instance.thisT;
        playerC.GetComponent<CapsuleCollider>().enabled = false;
        SoundManager.instance.PlaySound(_skillProperty.n_baseAudioID);
        //  延迟移除援军
        TimerControl tCtrl = new TimerControl(_skillProperty.n_parameter1 / 1000, 0);
        role.mono.StartCoroutine(TimerControl.Timer(tCtrl, null, null, delegate ()
        {
            role.canAttack = false;
            role.thisT.parent = null;
            MainGameBase.RemoveRole(role);
            role = null;
            GameObject.Destroy(playerC.gameObject);
        }));
    }
    /// <summary>
    /// 道具：拾取自动化
    /// </summary>
    public void SkillBase_2008(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        // The cast expects a RoleInfo. The flag is captured by the closure so the same info object
        // is cleared later.
        RoleInfo info = _character.characterInfo as RoleInfo;
        //  表现吸收
        info.magnet = true;
        // n_parameter1 is passed to the timer as it stands here, while other skills divide their
        // millisecond fields by 1000.
        TimerControl tCtrl = new TimerControl(_skillProperty.n_parameter1, 0);
        _character.mono.StartCoroutine(
        TimerControl.Timer(
        tCtrl, null, null, delegate ()
        {
            info.magnet = false;
        }));
    }
    #endregion

    #region 商店
    /// <summary>
    /// 商店：攻击BUFF
    /// </summary>
    public void SkillBase_3001(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        Debug.LogWarning("（商店）攻击BUFF");
        // n_baseValue is in units of 1/10000, so max_Attack 200 with 1500 gives 200 + 30 = 230.
        // Each call compounds on the new maximum, and current attack is reset to it.
        _character.characterInfo.max_Attack = _character.characterInfo.max_Attack + (int)(_character.characterInfo.max_Attack * (_skillProperty.n_baseValue * 0.0001));
        _character.characterInfo._attack = _character.characterInfo.max_Attack;
    }
    /// <summary>
    /// 商店：生命上限值改变
    /// </summary>
    public void SkillBase_3002(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        Debug.LogWarning("商店）生命上限变动");
        // Uses the same 1/10000 scaling as the attack buff, and current HP is refilled to the new
        // maximum.
        _character.characterInfo.max_hp = _character.characterInfo.max_hp + (int)(_character.characterInfo.max_hp * (_skillProperty.n_baseValue * 0.0001));
        _character.characterInfo._hp = _character.characterInfo.max_hp;
    }
    /// <summary>
    /// 商店：金币
    /// </summary>
    public void SkillBase_3003(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        Debug.LogWarning("（商店）金钱变动");
    }
    /// <summary>
    /// 商店：得分
    /// </summary>
    public void SkillBase_3004(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        Debug.LogWarning("（商店）得分变动");
    }
    /// <summary>
    /// 商店：护盾道具
    /// </summary>
    public void SkillBase_3005(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        Debug.LogWarning("（商店）护盾道具");
    }
    /// <summary>
    /// 商店：武器改变道具
    /// </summary>
    public void SkillBase_3006(CharacterBase _character, StaticSkillProperty _skillProperty, int _index)
    {
        Debug.LogWarning("（商店）攻击道具");
        // Reuses the weapon level logic of SkillBase_2006, including the level 4 decay countdown
        // and the pickup effect.
        SkillBase_2006(_character, _skillProperty, _index);
    }
    #endregion
    /// <summary>
    /// Plays n_attackEffectID1 attached to the role's transform when it is non-zero. A zero ID does
    /// nothing, and a non-zero ID needs a non-null Role.
    /// </summary>
    private void GetPropEffect(StaticSkillProperty _skill, Role _role)
    {
        if (_skill.n_attackEffectID1 != 0)
        {
            EffectManager.instance.GetEffect(_skill.n_attackEffectID1, _role.thisT);
        }
    }
}
