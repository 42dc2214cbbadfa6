// Stand-in for NGUI (Tasharen) widgets and input, written for this project from its callers: widgets hold their values, nothing renders; clicks arrive as OnClick/OnPress/OnDrag... messages.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;

    public float alpha { get { return color.a; } set { color.a = value; } }

    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UIPanel : MonoBehaviour
{
    public delegate void OnClippingMoved(UIPanel panel);
    public OnClippingMoved onClipMove;
    public float alpha = 1f;
    // 裁剪区域 (中心x, 中心y, 宽, 高)
    public Vector4 baseClipRegion = new Vector4(0, 0, 1280, 720);
    [SerializeField] Vector2 mClipOffset;

    public Transform cachedTransform { get { return transform; } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    public Vector3[] localCorners
    {
        get
        {
            float x0 = mClipOffset.x + baseClipRegion.x - baseClipRegion.z * 0.5f, x1 = x0 + baseClipRegion.z;
            float y0 = mClipOffset.y + baseClipRegion.y - baseClipRegion.w * 0.5f, y1 = y0 + baseClipRegion.w;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// In this stub isEnabled is only the component's enabled flag. In NGUI it also requires an
    /// enabled collider on the button, and setting it toggles that collider and the button's
    /// disabled state.
    /// </summary>
    public bool isEnabled { get { return enabled; } set { enabled = value; } }

    void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onDragStart = new List<EventDelegate>();
    public List<EventDelegate> onDrag = new List<EventDelegate>();
    public List<EventDelegate> onDragEnd = new List<EventDelegate>();

    void OnPress(bool pressed) { EventDelegate.Execute(pressed ? onPress : onRelease); }
    void OnClick() { EventDelegate.Execute(onClick); }
    void OnDragStart() { EventDelegate.Execute(onDragStart); }
    void OnDrag(Vector2 delta) { EventDelegate.Execute(onDrag); }
    void OnDragEnd() { EventDelegate.Execute(onDragEnd); }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick, onDragStart, onDragEnd;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.GetComponent<UIEventListener>();
        return l != null ? l : go.AddComponent<UIEventListener>();
    }

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool pressed) { if (onPress != null) onPress(gameObject, pressed); }
    void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    [SerializeField] string mValue = "";

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; if (label != null) label.text = mValue; }
    }
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();
    public int manualWidth = 1280;
    public int manualHeight = 720;

    /// <summary>
    /// This stub always returns manualHeight. NGUI derives activeHeight from the root's scaling
    /// style and the screen height, and uses manualHeight only in some modes.
    /// </summary>
    public int activeHeight { get { return manualHeight; } }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }
}

public class UICamera : MonoBehaviour
{
    // 最近一次触摸/点击的屏幕坐标，由输入方（播放器）设置
    public static Vector2 lastEventPosition;

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
