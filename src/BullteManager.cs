/*
 * Creates and removes projectiles. InstanceBullte clones the "Bullte" skill resource, attaches a
 * new Bullte, adds a trigger collider shaped by the skill's range type, parents the effect under
 * it and records which side fired it. Monster shots are also tracked in monsterBulltes. The
 * destroy methods clear isFire, drop the shot from that list and destroy its GameObject, and
 * DestroyBullte also detaches and destroys the effect.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BullteManager
{

    /// <summary>
    /// Only monster-fired shots are added here, and DestroyAllBullte empties the list.
    /// </summary>
    public static List<Bullte> monsterBulltes = new List<Bullte>();

    public static BullteCtrl InstanceBullte(int _effectID, CharacterBase _fromCharacter, Vector3 _instancePos, StaticSkillProperty _skillProperty)
    {
        BullteCtrl bullte = UnityEngine.Object.Instantiate(ResourcesManager.GetResoure<BullteCtrl>(ResourcesType.Skill, "Bullte"), _instancePos, Quaternion.identity);
        bullte.bullte = new Bullte();
        bullte.bullte.skillProperty = _skillProperty;
        bullte.bullte.fromCharacter = _fromCharacter;
        bullte.bullte.bullteCtrl = bullte;
        #region 初始化碰撞区域
        // Rectangle maps parameter1 to x, parameter3 to y and parameter2 to z, and hitWidth is the
        // x size. Parameters 2, 6, 1 give a 2×1×6 box.
        if (_skillProperty.e_rangeType == RangeType.Rectangle)
        {
            bullte.selfCollider = bullte.gameObject.AddComponent<BoxCollider>();
            // The collider stays off until Fire enables it.
            bullte.selfCollider.enabled = false;
            bullte.bullte.hitWidth = _skillProperty.n_rangeParameter1;
            (bullte.selfCollider as BoxCollider).size = new Vector3(_skillProperty.n_rangeParameter1, _skillProperty.n_rangeParameter3, _skillProperty.n_rangeParameter2);
        }
        else if (_skillProperty.e_rangeType == RangeType.Circle)
        {
            // Circle treats parameter1 as the radius, so hitWidth is the diameter: a radius of 1.5
            // gives 3. Other range types add no collider here.
            bullte.selfCollider = bullte.gameObject.AddComponent<SphereCollider>();
            bullte.selfCollider.enabled = false;
            bullte.bullte.hitWidth = _skillProperty.n_rangeParameter1 * 2;
            (bullte.selfCollider as SphereCollider).radius = _skillProperty.n_rangeParameter1;
        }

        if (bullte.selfCollider != null)
        {
            // As a trigger, the collider reports hits through OnTriggerEnter instead of physical
            // contact.
            bullte.selfCollider.isTrigger = true;
        }        
        #endregion

        // An effect ID of 0 leaves the shot without an effect, and BullteCtrl.Update never
        // advances such a shot.
        bullte.gameObject.name = _effectID.ToString();
        if (_effectID != 0)
        {
            EffectCtrl effect = EffectManager.instance.GetEffect(_effectID);
            bullte.bullte.effect = effect;
            // The effect sits at the bullet's origin so it travels with it, and it keeps a back
            // reference to the controller.
            effect.thisT.parent = bullte.thisT;
            effect.thisT.localPosition = Vector3.zero;
            effect.bullteCtrl = bullte;
        }
        // A shooter that is neither Role nor Monster keeps the default bullteFrom and is not
        // tracked.
        if (_fromCharacter is Role)
        {
            bullte.bullte.bullteFrom = BullteFrom.Role;
        }
        else if (_fromCharacter is Monster)
        {
            bullte.bullte.bullteFrom = BullteFrom.Monster;
            monsterBulltes.Add(bullte.bullte);
        }

        return bullte;
    }

    public static BullteCtrl InstanceBullte(int _effectID, CharacterBase _fromCharacter, Vector3 _instancePos, StaticSkillProperty _skillProperty, Transform parent)
    {
        BullteCtrl bullte = InstanceBullte(_effectID, _fromCharacter, _instancePos, _skillProperty);

        // Reparents the shot under the given transform, then sets its world position to the spawn
        // point.
        bullte.thisT.parent = parent;
        bullte.thisT.position = _instancePos;

        return bullte;
    }

    /// <summary>
    /// Returns quietly on null. The effect is detached before the GameObject is destroyed, so it is
    /// not removed along with it and its own DestroySelf handles it.
    /// </summary>
    public static void DestroyBullte(BullteCtrl _bullteCtrl)
    {
        if (_bullteCtrl == null)
        {
            return;
        }
        _bullteCtrl.bullte.isFire = false;
        if (_bullteCtrl.bullte.effect != null)
        {
            _bullteCtrl.bullte.effect.thisT.parent = null;
            _bullteCtrl.bullte.effect.DestroySelf();
        }
        if (monsterBulltes.Contains(_bullteCtrl.bullte))
        {
            monsterBulltes.Remove(_bullteCtrl.bullte);
        }
        UnityEngine.Object.Destroy(_bullteCtrl.thisT.gameObject);
    }

    /// <summary>
    /// Unlike DestroyBullte, this leaves the effect untouched and does not check for null.
    /// </summary>
    public static void DestroyOnlyBullte(BullteCtrl _bullteCtrl)
    {
        _bullteCtrl.bullte.isFire = false;
        if (monsterBulltes.Contains(_bullteCtrl.bullte))
        {
            monsterBulltes.Remove(_bullteCtrl.bullte);
        }
        UnityEngine.Object.Destroy(_bullteCtrl.thisT.gameObject);
    }

    public static void DestroyAllBullte()
    {
        // Searches the scene for live controllers and destroys only monster shots. Clearing
        // afterwards also drops list entries whose objects were not found.
        BullteCtrl[] bulltes = UnityEngine.Object.FindObjectsOfType<BullteCtrl>();
        for (int i = 0; i < bulltes.Length; i++)
        {
            if (bulltes[i].bullte.bullteFrom == BullteFrom.Monster)
            {
                DestroyBullte(bulltes[i]);
            }
        }
        monsterBulltes.Clear();
    }


}
