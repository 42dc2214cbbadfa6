// Stand-in for NGUI (Tasharen) tweens and SpringPanel, written for this project from its callers: a tween advances in Update on unscaled time and runs onFinished at its end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor, mDelayLeft;
    int mDir = 1;
    bool mStarted;

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mDir = 1;
        comp.style = Style.Once;
        comp.enabled = true;
        // This stub does not clear onFinished here, so callbacks added by an earlier Begin on the
        // same tween run again at its next finish. NGUI's Begin clears the list.
        return comp;
    }

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted) { mStarted = true; mDelayLeft = delay; }
        if (mDelayLeft > 0f) { mDelayLeft -= dt; if (mDelayLeft > 0f) return; dt = -mDelayLeft; mDelayLeft = 0f; }
        mFactor += mDir * (duration > 0f ? dt / duration : 1f);
        if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f)) { mFactor = mFactor > 1f ? 2f - mFactor : -mFactor; mDir = -mDir; }
        bool done = style == Style.Once && (mFactor >= 1f || mFactor <= 0f);
        Sample(mFactor, done);
        if (done)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        mFactor = Mathf.Clamp01(factor);
        // This stub passes the clamped factor straight to OnUpdate, so every tween is linear. NGUI
        // first maps the factor through the tween's easing method and animation curve.
        OnUpdate(mFactor, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play(bool forward) { mDir = forward ? 1 : -1; enabled = true; }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }


    public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }
    public void AddOnFinished(EventDelegate.Callback del) { onFinished.Add(new EventDelegate(del)); }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = Quaternion.Euler(from * (1f - f) + to * f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    // 作用于本物体的 UIWidget 或 UIPanel，都没有时取子物体的 UIWidget
    public float value
    {
        get { UIWidget w = Widget(); UIPanel p = GetComponent<UIPanel>(); return w != null ? w.alpha : p != null ? p.alpha : 1f; }
        set { UIWidget w = Widget(); UIPanel p = GetComponent<UIPanel>(); if (w != null) w.alpha = value; else if (p != null) p.alpha = value; }
    }

    UIWidget Widget() { return GetComponent<UIWidget>() ?? (GetComponent<UIPanel>() == null ? GetComponentInChildren<UIWidget>() : null); }

    protected override void OnUpdate(float f, bool isFinished) { value = Mathf.Lerp(from, to, f); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    public Color value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
    }

    protected override void OnUpdate(float f, bool isFinished) { value = Color.Lerp(from, to, f); }
}

// 把滚动面板弹到目标位置，同时移动裁剪偏移
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    void Update()
    {
        UIPanel panel = GetComponent<UIPanel>();
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * Time.unscaledDeltaTime));
        if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; }
        transform.localPosition = after;
        Vector3 offset = after - before;
        if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - offset.x, panel.clipOffset.y - offset.y);
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
