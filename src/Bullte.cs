/*
 * Holds the per-shot state of one projectile and picks how it moves. Each fire method runs the
 * shared Fire step or repeats it (effect, collider, isFire), then sets bullteMoveEvent, which
 * BullteCtrl calls every frame while the shot is live. Speeds are divided by 10000 to give a
 * per-frame translation step.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class Bullte
{
    public BullteCtrl bullteCtrl;
    public BullteFrom bullteFrom;
    public CharacterBase fromCharacter;
    public StaticSkillProperty skillProperty;
    public EffectCtrl effect;
    public bool isFire;
    public float durationHitTime;
    public bool isThroughAttack;
    public float hitWidth;
    public float flyTime;
    /// <summary>
    /// When nonzero, BullteCtrl destroys the shot once flyTime passes this many seconds and skips
    /// its distance cull for role shots.
    /// </summary>
    public int persist;

    /// <summary>
    /// targetDic is the per-frame local step used by LineMove, and targetPos is the destination
    /// used by TargetMove.
    /// </summary>
    public Vector3 targetDic = Vector3.zero;
    public Vector3 targetPos = Vector3.zero;

    public BullteMoveEvent bullteMoveEvent;
    public delegate void BullteMoveEvent();

    public void TargetAttackFire(Vector3 _targetPos)
    {
        targetPos = _targetPos;
        // Within 1 unit the target counts as reached, so the shot fires with no move event and
        // stays where it is.
        if (Vector3.Distance(bullteCtrl.transform.position, targetPos) < 1)
        {
            isFire = true;
            Fire();
            return;
        }
        bullteMoveEvent = TargetMove;
        Fire();
        isFire = true;
    }

    public void ThroughAttackFire(float _speed)
    {
        isThroughAttack = true;
        Fire();
        // Role shots step along local +z and monster shots along local -z. A speed of 500 gives a
        // step of 0.05 per frame.
        targetDic = bullteFrom == BullteFrom.Role ? Vector3.forward : -Vector3.forward;
        targetDic = targetDic * _speed / 10000.0f;
        // With zero local rotation, LineMove's Space.Self step runs along the parent's axes.
        bullteCtrl.transform.localEulerAngles = Vector3.zero;
        // A speed of zero sets no move event, so the shot stays where it spawned.
        if (targetDic != Vector3.zero)
        {
            bullteMoveEvent = LineMove;
        }
    }

    public void ThroughAttackFire(float _speed, Vector3 angle)
    {
        isThroughAttack = true;
        Fire();
        targetDic = bullteFrom == BullteFrom.Role ? Vector3.forward : -Vector3.forward;
        targetDic = targetDic * _speed / 10000.0f;
        // Monster shots get an extra 180 degrees of yaw on top of the given angle.
        if (fromCharacter is Monster)
        {
            angle += new Vector3(0, 180, 0);
        }
        bullteCtrl.transform.localEulerAngles = angle;
        if (targetDic != Vector3.zero)
        {
            bullteMoveEvent = LineMove;
        }
    }

    /// <summary>
    /// This method does not call Fire, so it plays the effect and enables the collider but plays no
    /// sound. It sets isFire itself.
    /// </summary>
    public void TraceFire(float _speed)
    {
        if (effect != null)
        {
            effect.PlayEffect();
        }
        if (bullteCtrl.selfCollider != null)
        {
            bullteCtrl.selfCollider.enabled = true;
        }

        // With no shooter, the direction, isFire and move event are all left unchanged.
        if (fromCharacter == null) { return; }
        if (fromCharacter is Role)
        {
            // A role shot aims at the first monster returned for range 50, normalised before speed
            // scaling. With no monster it flies straight forward.
            List<Monster> monsters = Map.instance.GetTheMonsterInRange(50);
            if (monsters.Count > 0)
            {
                targetDic = Vector3.Normalize(monsters[0].thisT.position - fromCharacter.thisT.position);
            }
            else
            {
                targetDic = Vector3.forward;
            }
        }
        else if (fromCharacter is Monster)
        {
            // A monster shot turns to face role 0 and then steps along its own forward axis.
            bullteCtrl.transform.LookAt(GameManager.gameBase.GetRole(0).thisT);
            targetDic = Vector3.forward;
        }

        targetDic = targetDic * _speed / 10000.0f;
        isFire = true;
        bullteMoveEvent = LineMove;
    }

    public void NormalFire(float _speed, Vector3 angle)
    {
        if (fromCharacter is Monster)
        {
            angle += new Vector3(0, 180, 0);
        }
        bullteCtrl.transform.localEulerAngles = angle;
        NormalFire(_speed);
    }
    public void NormalFire(float _speed)
    {
        Fire();
        // This keeps monster shots heading toward lower world z. With yaw 180, forward.z is
        // negative and a +z step already points down. If forward.z is positive, the step is
        // flipped.
        targetDic = fromCharacter is Monster && bullteCtrl.transform.forward.z > 0 ? -Vector3.forward : Vector3.forward;
        targetDic = targetDic * _speed / 10000.0f;
        if (targetDic != Vector3.zero)
        {
            bullteMoveEvent = LineMove;
        }
    }

    void Fire()
    {
        if (effect != null)
        {
            effect.PlayEffect();
        }
        if (bullteCtrl.selfCollider != null)
        {
            bullteCtrl.selfCollider.enabled = true;
        }
        // Every shot fired through Fire plays the skill's base audio.
        SoundManager.instance.PlaySound(skillProperty.n_baseAudioID);
        isFire = true;
    }

    void TargetMove()
    {
        // The Lerp factor deltaTime*10 covers a fixed share of the remaining gap each frame, so
        // the shot slows as it nears the target. At 60 fps that share is about a sixth. The shot
        // is destroyed once it is within 1 unit.
        bullteCtrl.transform.position = Vector3.Lerp(bullteCtrl.transform.position, targetPos, Time.deltaTime * 10);
        if (Vector3.Distance(bullteCtrl.transform.position, targetPos) < 1)
        {
            BullteManager.DestroyBullte(bullteCtrl);
        }
    }

    void LineMove()
    {
        // The step is applied in the shot's own rotated axes, so the rotation set by the fire
        // methods steers it.
        bullteCtrl.transform.Translate(targetDic, Space.Self);
    }

}
