/*
 * Plays clips on a legacy Animation component by clip name or by a resource ID, which
 * CoreStaticDataManager turns into a clip name. Callers can add an optional mid-clip callback and
 * a completion callback. Every public play method funnels into the private AnimPlay. It sets wrap
 * mode and speed, restarts the clip and triggers an AnimationEffect on the same object if there is
 * one. It then arms the delayed action that Update counts down and starts a coroutine that waits
 * for the clip to end. Each AnimPlay call cancels the previous pending delay action and any
 * coroutine on this behaviour. IgnoreTimeScalePlay is a separate coroutine the caller starts; it
 * advances the clip by real time, not scaled time.
 */
using System;
using System.Collections;
using UnityEngine;
/// <summary>
/// animation通用状态播放控制器
/// </summary>
public class AnimationCtrl : MonoBehaviour
{
    /// <summary>
    /// Taken from the same GameObject in Awake when not assigned in the inspector.
    /// </summary>
    public Animation anim;

    /// <summary>
    /// Delayed-action state: Update adds scaled time to m_delayActionTimeDelta and fires
    /// m_delayAction once it passes m_delayActionTime; AnimPlay clears or re-arms all three.
    /// </summary>
    private float m_delayActionTime;
    private float m_delayActionTimeDelta;
    private Action m_delayAction;

    /// <summary>
    /// May be null; AnimPlay calls it only when present.
    /// </summary>
    private AnimationEffect animEffect;

    public void Awake()
    {
        if (anim == null)
        {
            anim = gameObject.GetComponent<Animation>();
        }

        animEffect = GetComponent<AnimationEffect>();

    }


    /// <summary>
    /// 获取动画长度
    /// </summary>
    /// <param name="_animID"> </param>
    public float GetAnimTime(int _animID)
    {
        // Resource ID to clip name; if no state has that name the indexer gives null and reading
        // length throws.
        string animName = CoreStaticDataManager.instance.GetResourceById(_animID).str_ResourceName;
        return anim[animName].length;
    }


    /// <summary>
    /// 动画播放通用
    /// </summary>
    /// <param name="_animID"> </param>
    /// <param name="_speed"> </param>
    /// <param name="_type"> </param>
    public bool AnimPlay(int _animID, float _speed, WrapMode _type)
    {
        //动画状态不能为0
        if (_animID == 0)
        {
            // ID 0 means no animation; current playback is left untouched.
            return false;
        }
        //获取动画名字
        string animName = CoreStaticDataManager.instance.GetResourceById(_animID).str_ResourceName;

        // Plays without any callbacks, but still goes through AnimPlay, so pending callbacks from
        // an earlier play are dropped.
        return AnimPlay(animName, _speed, 0, null, null, _type);
    }

    //动画播放一次后立刻回调
    public bool AnimPlayOnce(string _animName, Action _onComplete)
    {
        return AnimPlay(_animName, 1, 0, null, _onComplete, WrapMode.Once);
    }

    //动画延时播放
    //动画播放完后回调
    //WrapMode.once
    public bool AnimPlayOnce(int _animID, float _delayPercent, Action _delayAction, Action _onComplete)
    {
        string _animName = CoreStaticDataManager.instance.GetResourceById(_animID).str_ResourceName;
        if (_animName == null)
        {
            return false;
        }

        // _delayPercent is a fraction of clip length: 0.5 on a 2 s clip fires _delayAction after
        // about 1 s of scaled time.
        return AnimPlay(_animName, 1, _delayPercent, _delayAction, _onComplete, WrapMode.Once);
    }

    //动画播放一次后立即回调
    public bool AnimPlayOnce(int _animID, Action _onComplete)
    {
        //动画状态不能为0
        if (_animID == 0)
        {
            return false;
        }
        //获取动画名字
        string _animName = CoreStaticDataManager.instance.GetResourceById(_animID).str_ResourceName;

        return AnimPlay(_animName, 1, 0, null, _onComplete, WrapMode.Once);
    }

    public bool AnimPlayOnce(int _animID, Action _onComplete, float _speed)
    {
        //动画状态不能为0
        if (_animID == 0)
        {
            return false;
        }
        //获取动画名字
        string _animName = CoreStaticDataManager.instance.GetResourceById(_animID).str_ResourceName;

        return AnimPlay(_animName, _speed, 0, null, _onComplete, WrapMode.Once);
    }

    //动画播放一次后立刻回调不受场景速度影响
    public IEnumerator IgnoreTimeScalePlay(
        AnimationName _animNameType,
        float _speed,
        Action _onComplete,
        float _delay,
        Action _onDelayAction)
    {
        // The enum member's ToString is used as the clip name, so member names must match clip
        // names exactly.
        AnimationState _currState = GetComponent<Animation>()[_animNameType.ToString()];

        //当前动画进度
        if (_currState == null)
        {
            Debug.LogWarning(anim.gameObject.name + " cont find the animation:" + _animNameType);
            yield break;
        }

        bool isPlaying = true;
        float _progressTime = 0.0f;
        float _timeAtLastFrame = 0.0f;
        float _timeAtCurrentFrame = 0.0f;
        float deltaTime = 0.0f;

        anim.Play(_animNameType.ToString());

        _timeAtLastFrame = Time.realtimeSinceStartup;
        while (isPlaying)
        {
            _timeAtCurrentFrame = Time.realtimeSinceStartup;
            deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
            _timeAtLastFrame = _timeAtCurrentFrame;

            // Progress is advanced by hand from real elapsed time times speed, then written to
            // normalizedTime and applied with Sample, so the clip moves even at Time.timeScale 0.
            // Example: speed 2, a 0.016 s frame, length 1 s adds 0.032 to progress and sets
            // normalizedTime to 0.032.
            _progressTime += deltaTime * _speed;
            _currState.normalizedTime = _progressTime / _currState.length;
            anim.Sample();

            // _delay is compared with normalizedTime, so it is a 0..1 fraction; the action fires
            // once and is then nulled.
            if (_currState.normalizedTime > _delay && _onDelayAction != null)
            {
                _onDelayAction();
                _onDelayAction = null;
            }

            // A non-looping clip ends here; a Loop clip resets progress and never leaves the loop,
            // so _onComplete only runs for non-looping clips.
            if (_progressTime >= _currState.length)
            {
                if (_currState.wrapMode != WrapMode.Loop)
                {
                    isPlaying = false;
                }
                else
                {
                    _progressTime = 0.0f;
                }
            }
            yield return new WaitForEndOfFrame();
        }

        if (_onComplete != null)
        {
            _onComplete();
        }
    }

    private void Update()
    {
        if (m_delayAction != null)
        {
            m_delayActionTimeDelta += Time.deltaTime;
            // Uses scaled deltaTime, so the delay stops counting while timeScale is 0; with a 1.0
            // s delay it fires on the first frame where the total exceeds 1.0.
            if (m_delayActionTime < m_delayActionTimeDelta)
            {
                m_delayAction();
                m_delayAction = null;
            }
        }
    }

    private bool AnimPlay(string _animName, float _speed, float _delayPercent, Action _delayAction, Action _onComplete, WrapMode _type)
    {
        AnimationState _currState = anim[_animName];
        if (_currState == null)
        {
            Debug.LogWarning(anim.gameObject.name + " con't find the animation:" + _animName);
            return false;
        }

        // Clearing the old delay action and stopping coroutines keeps callbacks from the previous
        // clip from firing after the new one starts; this also stops any IgnoreTimeScalePlay
        // running on this component.
        m_delayAction = null;
        StopAllCoroutines();
        //设置动画类型
        _currState.wrapMode = _type;
        //设置播放速度
        _currState.speed = _speed;

        //停止动画
        anim.Stop();

        //强制播放动画
        anim.Play(_animName);

        if (animEffect != null)
        {
            animEffect.PlayEffect(_animName);
        }

        //延时播放
        if (_delayAction != null)
        {
            m_delayActionTimeDelta = 0;
            // Delay is percent times clip length; with 0 it fires on the first Update where time
            // has advanced.
            m_delayActionTime = _currState.length * _delayPercent;
            m_delayAction = _delayAction;
        }

        //播放结束后回调
        if (_onComplete != null)
        {
            StartCoroutine(WaitAinmComplete(_currState, _onComplete));
        }

        return true;
    }

    //根据动画播放情况回调
    private IEnumerator WaitAinmComplete(AnimationState _animState, Action _action)
    {
        // Waits until normalizedTime reaches 1 or the clip is no longer playing, then runs the
        // action either way. A Loop clip passes 1 after its first cycle, so the callback fires
        // then.
        while (_animState.normalizedTime < 1.0f && anim.IsPlaying(_animState.name))
        {
            yield return new WaitForEndOfFrame();
        }

        _action();
    }
}
