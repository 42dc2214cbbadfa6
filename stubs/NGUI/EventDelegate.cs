// Stand-in for NGUI (Tasharen) EventDelegate and PropertyReference, written for this project from its callers (UIItemManager, the screens).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }

    public void Execute() { if (mCallback != null) mCallback(); }

    // 按触发时的列表快照执行：回调里清空或加入的委托本次不受影响
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        // Each delegate runs and stays in the list; NGUI's own Execute also removes one-shot
        // delegates after they run, which this stub has no notion of.
        foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
    }
}

[Serializable]
public class PropertyReference
{
    public Component target;
    public string name;

    public PropertyReference() { }
    public PropertyReference(Component target, string name) { this.target = target; this.name = name; }

    MemberInfo Member()
    {
        if (target == null || string.IsNullOrEmpty(name)) return null;
        Type t = target.GetType();
        return (MemberInfo)t.GetField(name, BindingFlags.Instance | BindingFlags.Public) ?? t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
    }

    public object Get()
    {
        MemberInfo m = Member();
        if (m is FieldInfo) return ((FieldInfo)m).GetValue(target);
        if (m is PropertyInfo && ((PropertyInfo)m).CanRead) return ((PropertyInfo)m).GetValue(target, null);
        return null;
    }

    public bool Set(object value)
    {
        MemberInfo m = Member();
        FieldInfo f = m as FieldInfo;
        PropertyInfo p = m as PropertyInfo;
        if (f == null && (p == null || !p.CanWrite)) { Debug.LogWarning("PropertyReference: can't set " + this); return false; }
        Type to = f != null ? f.FieldType : p.PropertyType;
        if (value == null) { if (to.IsValueType) return false; }
        else if (!to.IsInstanceOfType(value))
        {
            if (to == typeof(string)) value = value.ToString();
            else
            {
                try { value = Convert.ChangeType(value, to, CultureInfo.InvariantCulture); }
                catch (Exception) { Debug.LogWarning("PropertyReference: can't convert " + value.GetType() + " to " + to + " for " + this); return false; }
            }
        }
        if (f != null) f.SetValue(target, value); else p.SetValue(target, value, null);
        return true;
    }

    public override string ToString() { return (target != null ? target.GetType().Name : "null") + "." + name; }
}
