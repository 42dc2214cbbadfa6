/*
 * Plays NGUI entrance tweens for UI screens. Each effect uses MoveIn or ScaleIn, which snap an
 * object to its start position or scale, start a tween towards the target (ScaleIn always to unit
 * scale), set the delay and clear finish callbacks so callers can add their own. The IEnumerator
 * effects do nothing until the calling screen runs them as coroutines. Titles, gears and pipes are
 * new children made by AddChild under an effect parent, and DestoryEffObj removes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面的进场特效（NGUI 缓动）；协程由调用的界面自己启动
/// </summary>
public class UIAnimationManager
{
    /// <summary>
    /// Created once when the class loads and keeps no per-call state, so every screen shares it.
    /// </summary>
    public static UIAnimationManager Instance = new UIAnimationManager();

    public enum PipeType { _01, _02, _03 }

    /// <summary>
    /// Duration of every MoveIn tween and of the line and fill animations; pops use their own
    /// shorter times.
    /// </summary>
    const float TIME = 0.3f;

    // 左下、右下两组按钮从屏幕外滑回原位
    public void UIEffect_001(GameObject _leftBtns, GameObject _backBtn, Vector3 _leftPos, Vector3 _backPos, Vector3 _leftFrom, Vector3 _backFrom, float _delay = 0)
    {
        MoveIn(_leftBtns, _leftFrom, _leftPos, _delay);
        MoveIn(_backBtn, _backFrom, _backPos, _delay);
    }

    // 按钮从下方升起，落定后才显示它的特效挂点
    public void UIEffect_002(GameObject _btn, Vector3 _pos, GameObject _effPa, Vector3 _from, float _delay = 0)
    {
        _effPa.SetActive(false);
        // MoveIn has already cleared onFinished, so only this callback fires, even when the
        // button's tween component is reused from an earlier effect.
        MoveIn(_btn, _from, _pos, _delay).AddOnFinished(() => _effPa.SetActive(true));
    }

    public void UIEffect_003(GameObject _btn, Vector3 _pos, GameObject _effPa, Vector3 _from, float _delay)
    {
        UIEffect_002(_btn, _pos, _effPa, _from, _delay);
    }

    // 页面标题：挂点下加一个标题（自带 UIItemManager，键 Sprite_Title），弹出
    public void UIEffect_004(GameObject _titleEffPa, string _titleSprite)
    {
        ScaleIn(AddTitle(_titleEffPa, _titleSprite), Vector3.zero, TIME, 0);
    }

    // 齿轮装饰从 _from 移入
    public void UIEffect_005(GameObject _gearEffPa, Vector3 _from, float _delay)
    {
        MoveIn(AddChild(_gearEffPa, "Gear"), _from, Vector3.zero, _delay);
    }

    /// <summary>
    /// With no start points given, each pipe starts where it ends, so the pipes appear in place
    /// without moving.
    /// </summary>
    public IEnumerator UIEffect_006(GameObject _pa, Vector3 _left, Vector3 _right, PipeType _type, float _delay)
    {
        return UIEffect_006(_pa, _left, _right, _left, _right, _type, _delay);
    }

    // 等 _delay 秒后在挂点下从左到右排 _count 节管道
    public IEnumerator UIEffect_006(GameObject _pa, Vector3 _left, Vector3 _right, PipeType _type, int _count, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        for (int i = 0; i < _count; i++)
        {
            // For _count 3 the fractions are 0, 0.5 and 1, giving left, midpoint and right. For
            // _count 1 the divisor is Max(1, 0) = 1 and the single pipe sits at _left. For _count
            // 0 the method only waits.
            Vector3 pos = Vector3.Lerp(_left, _right, i / (float)Mathf.Max(1, _count - 1));
            MoveIn(AddChild(_pa, "Pipe" + _type), pos, pos, 0);
        }
    }

    // 等 _delay 秒后左右两节管道从 _leftFrom/_rightFrom 移到 _left/_right
    public IEnumerator UIEffect_006(GameObject _pa, Vector3 _left, Vector3 _right, Vector3 _leftFrom, Vector3 _rightFrom, PipeType _type, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        MoveIn(AddChild(_pa, "Pipe" + _type), _leftFrom, _left, 0);
        MoveIn(AddChild(_pa, "Pipe" + _type), _rightFrom, _right, 0);
    }

    // 页签按钮组从 _from 回到原位
    public void UIEffect_007(GameObject _btnFlag, GameObject _effPa, Vector3 _from)
    {
        // The target is the flag's localPosition at call time, read before MoveIn moves it to
        // _from; if this is called mid-tween, that mid-tween spot becomes the resting place.
        UIEffect_002(_btnFlag, _btnFlag.transform.localPosition, _effPa, _from);
    }

    // 弹窗标题从上方落下
    public void UIEffect_008(GameObject _effPa, string _titleSprite)
    {
        MoveIn(AddTitle(_effPa, _titleSprite), new Vector3(0, 300, 0), Vector3.zero, 0);
    }

    // 连击：Label_Combo 写连击数，数字放大后弹回
    public void UIEffect_Combo(UIItemManager _comboView, int _num)
    {
        _comboView["Label_Combo"] = _num;
        ScaleIn(_comboView.gameObject, Vector3.one * 1.5f, 0.15f, 0);
    }

    // 打开弹窗：激活并从小放大
    public void Effect_ViewTwScale(GameObject _view)
    {
        Effect_GetViewTwScale(_view);
    }

    public TweenScale Effect_GetViewTwScale(GameObject _view)
    {
        _view.SetActive(true);
        return ScaleIn(_view, Vector3.one * 0.3f, 0.2f, 0);
    }

    // 清掉特效挂点下的东西（立即脱离，同一帧可再挂新的）
    public void DestoryEffObj(GameObject _effPa)
    {
        NGUITools.DestroyChildren(_effPa.transform);
        _effPa.transform.DetachChildren();
    }

    // 信息面板：面板展开，分割线拉开，标题滑到 _titlePos
    public void Effect_RoleInfo(GameObject _view, GameObject _line, GameObject _title, Vector3 _titlePos)
    {
        ScaleIn(_view, new Vector3(1, 0, 1), 0.2f, 0);
        ScaleIn(_line, new Vector3(0, 1, 1), TIME, 0);
        MoveIn(_title, _titlePos + new Vector3(-200, 0, 0), _titlePos, 0);
    }

    // 前 _count 个物体逐个出现（_isPop 时弹出），其余隐藏
    public IEnumerator Effect_ObjIn(GameObject[] _objs, int _count, bool _isPop, float _delay)
    {
        // Objects beyond _count stay hidden, and a _count larger than the array throws once the
        // loop reaches the missing index. With _delay 0.5 and _count 3 the objects show at 0.5,
        // 0.6 and 0.7 seconds.
        foreach (GameObject obj in _objs) obj.SetActive(false);
        yield return new WaitForSeconds(_delay);
        for (int i = 0; i < _count; i++)
        {
            _objs[i].SetActive(true);
            if (_isPop) ScaleIn(_objs[i], Vector3.zero, 0.2f, 0);
            yield return new WaitForSeconds(0.1f);
        }
    }

    // 属性条：底板展开、标题滑入，_delay 秒后进度从 0 涨到 _target
    public IEnumerator Effect_Ability(GameObject _bg, UIItemManager _mgr, string _fillKey, float _target, GameObject _title, Vector3 _titlePos, float _delay)
    {
        _mgr[_fillKey] = 0f;
        ScaleIn(_bg, new Vector3(0, 1, 1), 0.2f, 0);
        MoveIn(_title, _titlePos + new Vector3(-200, 0, 0), _titlePos, 0);
        yield return new WaitForSeconds(_delay);
        // The fill rises linearly frame by frame: with _target 0.8 it reads 0.4 at t 0.15. The
        // loop stops before t reaches TIME, so the line after it sets the exact target.
        for (float t = 0; t < TIME; t += Time.deltaTime)
        {
            _mgr[_fillKey] = _target * t / TIME;
            yield return null;
        }
        _mgr[_fillKey] = _target;
    }

    // 描述：_delay 秒后分割线拉开，文字弹出
    public IEnumerator Effect_RoleDescription(GameObject _line, GameObject _obj, float _delay)
    {
        _obj.SetActive(false);
        yield return new WaitForSeconds(_delay);
        ScaleIn(_line, new Vector3(0, 1, 1), TIME, 0);
        _obj.SetActive(true);
        ScaleIn(_obj, Vector3.zero, 0.2f, 0.2f);
    }

    // 复活面板：面板弹出，分割线拉开，文字和阴影弹出，结束后执行 _onDone
    public void Eff_ReliveBiew(GameObject _view, GameObject _label, GameObject _shadow, GameObject _line, Action _onDone)
    {
        Effect_ViewTwScale(_view);
        ScaleIn(_line, new Vector3(0, 1, 1), TIME, 0);
        ScaleIn(_label, Vector3.zero, 0.2f, 0.2f);
        // Only the shadow tween carries the callback. It ends at 0.4 seconds (0.2 delay plus 0.2),
        // together with the label and after the 0.2-second panel and the 0.3-second line, so
        // _onDone runs once everything has finished.
        ScaleIn(_shadow, Vector3.zero, 0.2f, 0.2f).AddOnFinished(() => _onDone());
    }

    // 十进制各位数字，个位在前
    public List<int> ReturnNumBit(int _num)
    {
        List<int> bits = new List<int>();
        // The do-while gives [0] for 0 rather than an empty list, and 123 gives [3, 2, 1]. A
        // negative number such as -45 gives [-5], because -45 / 10 is -4 and the loop stops.
        do
        {
            bits.Add(_num % 10);
            _num /= 10;
        } while (_num > 0);
        return bits;
    }

    TweenPosition MoveIn(GameObject _obj, Vector3 _from, Vector3 _to, float _delay)
    {
        // The object jumps to _from at once, so it sits there during any delay before the tween
        // starts.
        _obj.transform.localPosition = _from;
        TweenPosition tw = TweenPosition.Begin(_obj, TIME, _to);
        tw.delay = _delay;
        tw.onFinished.Clear();
        return tw;
    }

    TweenScale ScaleIn(GameObject _obj, Vector3 _from, float _time, float _delay)
    {
        _obj.transform.localScale = _from;
        TweenScale tw = TweenScale.Begin(_obj, _time, Vector3.one);
        tw.delay = _delay;
        tw.onFinished.Clear();
        return tw;
    }

    GameObject AddChild(GameObject _parent, string _name)
    {
        GameObject obj = new GameObject(_name);
        obj.layer = _parent.layer;
        // Setting parent keeps the world transform, so local position and scale are reset
        // afterwards to put the child at the parent's origin at unit scale.
        obj.transform.parent = _parent.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        return obj;
    }

    GameObject AddTitle(GameObject _parent, string _titleSprite)
    {
        GameObject title = AddChild(_parent, "Title");
        UIItemManager mgr = title.AddComponent<UIItemManager>();
        // The key must be registered before the write below, which sets the sprite name through
        // it.
        mgr.onSceneItems.Add(new UIItemManager.MyDictionay("Sprite_Title", new PropertyReference(title.AddComponent<UISprite>(), "spriteName")));
        mgr["Sprite_Title"] = _titleSprite;
        return title;
    }
}
