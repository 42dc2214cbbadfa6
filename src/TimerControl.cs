/*
 * Frame-based countdown run as a coroutine: it fires a delayed action once, an update action every
 * frame after the delay, and a completion action at the end. Callers create a `TimerControl` for
 * the timing and pass it to `Timer`, and can end it early by setting `stop` (no completion) or
 * `overTimer` (with completion).
 */
using System;
using System.Collections;
    
public class TimerControl
{
    public bool overTimer;
    public bool IgnoreTimeScale;
    public float AllTime;
    public float DelayPercent;//延时比率(0~1)
    private float DelayTime;
    public float elapsedTime;
    public bool stop = false;

    public TimerControl(bool _ignoreTimeScale, float _allTime, float _delayPercent)
    {
        IgnoreTimeScale = _ignoreTimeScale;
        AllTime = _allTime;
        DelayPercent = _delayPercent;
        // The delay is a fraction of the total: 2 seconds with 0.25 gives 0.5 seconds.
        DelayTime = AllTime * DelayPercent;
        elapsedTime = 0;
        overTimer = false;
    }
    public TimerControl(float _allTime, float _delayTime)
    {
        IgnoreTimeScale = false;
        AllTime = _allTime;
        DelayTime = _delayTime;
        elapsedTime = 0;
        overTimer = false;
    }

    /// <summary>
    /// Time is added after each end-of-frame wait, and the comparisons are strict, so with a delay
    /// of 0 both actions first run on the second pass. `stop` exits without calling `_onComplete`,
    /// while `overTimer` or reaching `AllTime` calls it.
    /// </summary>
    public static IEnumerator Timer(TimerControl timerControl, Action _delayAction, Action _updateAction, Action _onComplete)
    {
        while (timerControl.elapsedTime < timerControl.AllTime && !timerControl.overTimer)
        {
            if (timerControl.stop)
                yield break;

            if (_updateAction != null && timerControl.elapsedTime > timerControl.DelayTime)
            {
                _updateAction();
            }
            if (timerControl.elapsedTime > timerControl.DelayTime && _delayAction != null)
            {
                _delayAction();
                // Nulled so the delayed action fires only once.
                _delayAction = null;
            }

            yield return new UnityEngine.WaitForEndOfFrame();
            timerControl.elapsedTime += timerControl.IgnoreTimeScale ? UnityEngine.Time.unscaledDeltaTime : UnityEngine.Time.deltaTime;
        }
        if (_onComplete != null)
        {
            _onComplete();
        }
    }
}
