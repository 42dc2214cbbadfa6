// Stand-in for NGUI (Tasharen) scroll views, grids, UIWrapContent (with this project's additions), NGUITools and NGUIMath, written for this project from its callers.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }
    public Movement movement = Movement.Vertical;

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - relative.x, panel.clipOffset.y - relative.y);
    }

    // 拖动面板即沿滚动方向移动内容
    void OnDrag(Vector2 delta) { MoveRelative(movement == Movement.Vertical ? new Vector3(0f, delta.y) : new Vector3(delta.x, 0f)); }
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
        return list;
    }

}

public class UITable : MonoBehaviour
{
    public Vector2 padding = Vector2.zero;

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
        return list;
    }

    // 按子物体控件的大小逐行排列
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);
    public OnInitializeItem onInitializeItem;
    public int itemSize = 100;
    // 项目扩展：最大的数据下标（realIndex 取 0..MaxIndex）
    public int MaxIndex;
    public bool mFirstTime = true;

    UIPanel mPanel;
    bool mHorizontal;
    List<Transform> mChildren = new List<Transform>();

    void Start()
    {
        SortBasedOnScrollMovement();
        WrapContent();
        if (mPanel != null) mPanel.onClipMove = p => WrapContent();
    }

    // 首次绑定 onInitializeItem 后（mFirstTime 置位）填充列表
    void Update() { if (mFirstTime && onInitializeItem != null) WrapContent(); }

    bool CacheScrollView()
    {
        mPanel = GetComponentInParent<UIPanel>();
        UIScrollView scroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
        mHorizontal = scroll != null && scroll.movement == UIScrollView.Movement.Horizontal;
        return mPanel != null;
    }

    public void SortBasedOnScrollMovement()
    {
        CacheScrollView();
        mChildren.Clear();
        for (int i = 0; i < transform.childCount; i++) mChildren.Add(transform.GetChild(i));
        if (mHorizontal) mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        for (int i = 0; i < mChildren.Count; i++)
        {
            Vector3 p = mChildren[i].localPosition;
            mChildren[i].localPosition = mHorizontal ? new Vector3(i * itemSize, p.y, p.z) : new Vector3(p.x, -i * itemSize, p.z);
        }
    }

    int RealIndex(Transform t) { return Mathf.RoundToInt(mHorizontal ? t.localPosition.x / itemSize : -t.localPosition.y / itemSize); }

    // 超出面板可视范围的子项移到另一端并按新的 realIndex 初始化
    public void WrapContent()
    {
        mChildren.RemoveAll(t => t == null);
        float extents = itemSize * mChildren.Count * 0.5f;
        Vector2 center = Vector2.zero;
        if (mPanel != null || CacheScrollView())
        {
            Vector3 own = transform.localPosition;
            center = new Vector2(mPanel.baseClipRegion.x + mPanel.clipOffset.x - own.x, mPanel.baseClipRegion.y + mPanel.clipOffset.y - own.y);
        }
        for (int i = 0; i < mChildren.Count; i++)
        {
            Transform t = mChildren[i];
            Vector3 p = t.localPosition;
            float distance = mHorizontal ? p.x - center.x : p.y - center.y;
            float shift = distance < -extents ? extents * 2f : distance > extents ? -extents * 2f : 0f;
            if (shift != 0f)
            {
                Vector3 np = mHorizontal ? new Vector3(p.x + shift, p.y, p.z) : new Vector3(p.x, p.y + shift, p.z);
                int real = Mathf.RoundToInt(mHorizontal ? np.x / itemSize : -np.y / itemSize);
                if (real >= 0 && real <= MaxIndex) { t.localPosition = np; UpdateItem(t, i); }
            }
            else if (mFirstTime) UpdateItem(t, i);
        }
        mFirstTime = false;
    }

    void UpdateItem(Transform t, int index) { if (onInitializeItem != null) onInitializeItem(t.gameObject, index, RealIndex(t)); }

    // 项目扩展：用另一个回调重新处理当前显示中的子项
    public void ReInitDelegate(OnInitializeItem del)
    {
        for (int i = 0; i < mChildren.Count; i++)
        {
            Transform t = mChildren[i];
            if (t == null || !t.gameObject.activeSelf) continue;
            int real = RealIndex(t);
            if (real >= 0 && real <= MaxIndex) del(t.gameObject, i, real);
        }
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.name = prefab.name;
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        // This stub always switches the copy on, even when the prefab was saved inactive. NGUI's
        // AddChild does not call SetActive, so the copy keeps whatever active state Instantiate
        // gave it.
        go.SetActive(true);
        return go;
    }

    public static void DestroyChildren(Transform t)
    {
        // This stub only calls Destroy on each child and leaves it parented. While playing, NGUI's
        // DestroyChildren first sets each child's parent to null, so t.childCount drops to zero at
        // once.
        for (int i = t.childCount - 1; i >= 0; i--) Object.Destroy(t.GetChild(i).gameObject);
    }
}

public static class NGUIMath
{
    public static int RepeatIndex(int val, int max)
    {
        if (max < 1) return 0;
        while (val < 0) val += max;
        while (val >= max) val -= max;
        return val;
    }

    // 子物体中所有控件（按中心对齐的宽高）相对 t 的包围盒
    public static Bounds CalculateRelativeWidgetBounds(Transform t)
    {
        bool any = false;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
        {
            Vector3 p = Vector3.zero;
            // This stub only sums local positions and treats each widget as centred at its raw
            // width and height, so parent scale, rotation and widget pivot are ignored. NGUI's
            // version builds the box from each widget's world corners, transformed into t's space.
            for (Transform c = w.transform; c != null && c != t; c = c.parent) p += c.localPosition;
            Bounds wb = new Bounds(p, new Vector3(w.width, w.height));
            if (any) b.Encapsulate(wb); else { b = wb; any = true; }
        }
        return b;
    }
}
