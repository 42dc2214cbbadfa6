/*
 * Recycles a fixed set of NGUI list cells so a scroll panel can show a longer list of data. The
 * first Init(int) call gathers the cells of the panel's first child table or grid and hooks the
 * panel's clip-move event. After that, each scroll runs Caculate. When a gap wider than the
 * padding opens, Caculate moves a whole row from one end to the other and reports through
 * OnCellChange which cell now shows which data index. m_iRowIndex, m_iRealIndexOffest and
 * m_iMaxIndex are the shared state linking cell slots to data indexes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfinityScroolView : MonoBehaviour
{
    private UITable m_uiTable;
    private UIGrid m_uiGrid;
    private UIPanel m_uiPanel;
    private List<Transform> m_lstChildren = new List<Transform>();
    private Transform m_transCached;
    /// <summary>
    /// Virtual item index of the first row; its cell slot is this index wrapped by the child count,
    /// and its data index is this plus m_iRealIndexOffest.
    /// </summary>
    private int m_iRowIndex;
    private int m_iChildCount;
    private int m_iRealIndexOffest = 0;
    private int m_iMinIndex = 0;
    public delegate void SDelegate(int arrIndex, int realIndex);
    public SDelegate OnCellChange;
    private bool m_bFirstInit = true;
    private int m_iMaxIndex = 15;
    /// <summary>
    /// Items per row; every recycle moves this many children and steps m_iRowIndex by it.
    /// </summary>
    public int m_iRowLimit = 1;

    public List<Transform> ChildrenList
    {
        get
        {
            return m_lstChildren;
        }
    }

    void Start()
    {
    }

    public void Init(int maxCount)
    {
        m_iMaxIndex = maxCount - 1;
		if( m_bFirstInit )
        {
            m_bFirstInit = false;
            Init();
        }
        else
        {
            // Later calls keep the current scroll and only re-base the data mapping. Example with
            // 10 cells, one per row, m_iRowIndex 15 and offset 0: iLastIndex is 24, and Init(20)
            // gives iRestItem 19 - 24 = -5, so the offset becomes -5 and the last row maps to data
            // 19.
            int iLastIndex = m_iRowIndex + m_iChildCount - m_iRowLimit;

            int iRestItem = m_iMaxIndex*m_iRowLimit - iLastIndex - m_iRealIndexOffest;

            if( m_iMaxIndex >= m_iChildCount/m_iRowLimit )
            {  
                if( iRestItem  < 0  )
                {//表示新的count
                    m_iRealIndexOffest += iRestItem;
                }
            }
            else
            {//如果小于child index 那么重置
                // With fewer items than cells, the offset makes the current first row map to data
                // 0.
                m_iRealIndexOffest = -m_iRowIndex;
            }
          
            // In that case the panel is also scrolled so the first row's top lines up with the
            // panel's top.
            if(m_iMaxIndex < m_iChildCount/m_iRowLimit )
            {
                int iStartChildIndex = NGUIMath.RepeatIndex(m_iRowIndex, m_iChildCount);
                Bounds boundsChild = GetChildBound(iStartChildIndex);
                Bounds boundsPanel = GetPanelBound();

                float fOffest = boundsPanel.max.y - boundsChild.max.y;
                UIScrollView view = transform.GetComponent<UIScrollView>();
                view.MoveRelative(new Vector3(0f, fOffest));
            }
        }

        // Every cell is told its data index, walking from the first row's slot to the end of the
        // list and then wrapping to slot 0, so data indexes rise in on-screen order.
        if (OnCellChange != null)
        {
            int iTempIndex = 0;
            int iStartChildIndex = NGUIMath.RepeatIndex(m_iRowIndex, m_iChildCount);
            for( int i = iStartChildIndex; i < m_iChildCount; i++ )
            {
                OnCellChange(i, m_iRowIndex + m_iRealIndexOffest + iTempIndex++ );
            }

            for( int i = 0; i < iStartChildIndex; i++ )
            {
                OnCellChange(i, m_iRowIndex + m_iRealIndexOffest + iTempIndex++);
            }
        }
	}

    /// <summary>
    /// Must run before any other method, since Caculate and the bound helpers read the cached
    /// container, panel and child list; throws without a UITable or UIGrid on the first child or a
    /// UIPanel on this object.
    /// </summary>
    private void Init()
    {
        m_transCached = transform;
        m_uiTable = m_transCached.GetChild(0).GetComponent<UITable>();
        m_uiGrid = m_transCached.GetChild(0).GetComponent<UIGrid>();

        if( !m_uiTable && !m_uiGrid)
        {
            throw new Exception("Cant find any UITable or UIGrid in children.");
        }

        m_uiPanel = gameObject.GetComponent<UIPanel>();
        if( !m_uiPanel)
        {
            throw new Exception("Cant find UIPanel!");
        }

        if( m_uiTable )
        {
            m_lstChildren = m_uiTable.GetChildList();
        }
        else
        {
            m_lstChildren = m_uiGrid.GetChildList();
        }

        m_iChildCount = m_lstChildren.Count;

        // From here on, each scroll of the panel runs Caculate.
        m_uiPanel.onClipMove = OnMove;
    }

    void OnMove(UIPanel panel)
    {
        Caculate();
    }

	// Update is called once per frame
	void Update () {
	
	}

    //检测是否需要交换element
    private void Caculate()
    {
        Bounds boundsPanel = GetPanelBound();

        // Virtual index of the last row's first item. With 10 cells, one per row and m_iRowIndex
        // 0, iLastIndex is 9, so iFirst is slot 0 and iLast is slot 9.
        int iLastIndex = m_iRowIndex + m_iChildCount - m_iRowLimit;

        int iFirst = NGUIMath.RepeatIndex(m_iRowIndex, m_iChildCount);
        int iLast = NGUIMath.RepeatIndex(iLastIndex, m_iChildCount);
        Bounds boundsChild = GetChildBound(iFirst);
        Bounds boundsChildLast = GetChildBound(iLast);

        float fPaddingY = GetPaddingY();

        // Toward the end: if data remains past the last row and its bottom sits above the panel's
        // bottom by more than the padding, the first row moves just below the last with a
        // double-padding gap. After Init(20), 9 < 19, so slot 0 moves down and shows data 10.
        if (iLastIndex + m_iRealIndexOffest < m_iMaxIndex*m_iRowLimit)
        {
		    if( boundsChildLast.min.y - boundsPanel.min.y > fPaddingY *1)
            {
                float fDistance = boundsChildLast.min.y - fPaddingY * 2f - boundsChild.max.y;
                for( int i = 0; i < m_iRowLimit; i++ )
                {
                    m_lstChildren[iFirst + i].localPosition += new Vector3(0f, fDistance);
                    if(OnCellChange != null)
                        OnCellChange(iFirst+i, iLastIndex + m_iRowLimit + i + m_iRealIndexOffest);
                }
                
                m_iRowIndex += m_iRowLimit;
                // One call moves at most one row; further clip moves continue the recycling.
                return;
            }
        }

		// Toward the start: while the first row is past data 0 and a gap opens above it, the last
		// row moves just above the first and takes the data index one row earlier.
		if( m_iRowIndex + m_iRealIndexOffest > m_iMinIndex)
        {
            if( boundsPanel.max.y - boundsChild.max.y > fPaddingY *1)
            {
                float fDistance = boundsChild.max.y + fPaddingY * 2f - boundsChildLast.min.y;
                for( int i = 0; i < m_iRowLimit; i++ )
                {
                    m_lstChildren[iLast+ i].localPosition += new Vector3(0f, fDistance);
                  
                    if (OnCellChange != null)
                        OnCellChange(iLast + i, m_iRowIndex - m_iRowLimit + i + m_iRealIndexOffest);
                }
                m_iRowIndex -= m_iRowLimit;
            }
        }
    }

    private float GetPaddingY()
    {
        // For a grid, padding is half the spare space in a cell, measured on child 0: a cellHeight
        // of 100 with an 80-high child gives 10.
        Bounds boundsChild = GetChildBound(0);
        if(m_uiTable)
            return m_uiTable.padding.y;
        else
            return ( m_uiGrid.cellHeight - boundsChild.extents.y * 2  ) *0.5f;
    }

    private Bounds GetPanelBound()
    {
        // Bounds in the panel's parent space: the centre is shifted by the clip offset, and the
        // size comes from corners 0 (bottom-left), 1 (top-left) and 2 (top-right).
        Vector3 vecCenter = m_uiPanel.cachedTransform.localPosition + new Vector3(m_uiPanel.clipOffset.x, m_uiPanel.clipOffset.y);
        Vector3 vecSize = new Vector3(m_uiPanel.localCorners[2].x-m_uiPanel.localCorners[1].x, 
            m_uiPanel.localCorners[1].y - m_uiPanel.localCorners[0].y );
        return new Bounds(vecCenter, vecSize);
    }

    private Bounds GetChildBound(int index)
    {
        Vector3 vecCenter = Vector3.zero;
        if( m_uiTable )
        {
            vecCenter = m_uiTable.transform.localPosition;
        }
        else
        {
            vecCenter = m_uiGrid.transform.localPosition;
        }

        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_lstChildren[index]);

        // The widget bounds are shifted by the child, container and panel local positions so they
        // share GetPanelBound's space.
        Vector3  vecBoundsCenter = bounds.center + m_lstChildren[index].localPosition + vecCenter + m_uiPanel.cachedTransform.localPosition;
        return new Bounds(vecBoundsCenter, bounds.extents *2);
    }
}
