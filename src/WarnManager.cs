/*
 * Manages one warning popup, created from a prefab under the scene's UI Root and addressed by
 * string keys through the prefab's UIItemManager. The constructor builds and hides it and wires
 * the close button to set Time.timeScale back to 1 before hiding. Each ShowUp variant clears the
 * relevant click handlers, picks the one-button view (Obj_View01) or the two-button view
 * (Obj_View02), plays the scale animation, writes the text, and then hands the button delegates to
 * the item manager.
 */
using UnityEngine;

/// <summary>
/// 提示弹窗管理
/// </summary>
public class WarnManager
{
    private GameObject m_ThisObj;
    private UIItemManager m_uiItemManager;

    //确定按钮，暂放的位置，方便引导的直接操作
    public GameObject SuerBtn;

    public WarnManager()
    {
        // The prefab path is relative to a Resources folder, and the popup is parented to whatever
        // GameObject.Find returns for UI Root.
        GameObject Obj = Resources.Load<GameObject>("UI/Other/WarnPageUI");
        m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), Obj);
        m_uiItemManager = m_ThisObj.GetComponent<UIItemManager>();

        // This is the same object whose click handlers each one-button ShowUp clears.
        SuerBtn = m_uiItemManager["Obj_ToDo"] as GameObject;
        m_uiItemManager["Btn_Close"] = new EventDelegate(() => 
        {
            // Resets game speed to normal whatever it was, then hides the popup.
            Time.timeScale = 1f;
            Hide();
        });

        Hide();
    }

    /// <summary>
    /// 弹出警告窗口 没有关闭按钮（只有新手引导要用）
    /// </summary>
    public void ShowUpNoClose(string _Description, EventDelegate _event)
    {
        //没有关闭按钮
        (m_uiItemManager["Obj_CloseBtn"] as GameObject).SetActive(false);
        (m_uiItemManager["Obj_ToDo"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
        (m_uiItemManager["Obj_View01"] as GameObject).SetActive(true);
        (m_uiItemManager["Obj_View02"] as GameObject).SetActive(false);
        // The close sprite is reset to the default because the three-argument ShowUp may have
        // replaced it.
        m_uiItemManager["Sprite_CloseBtn"] = "btn_common_close";
        //转换动画效果
        UIAnimationManager.Instance.Effect_ViewTwScale(m_ThisObj);
        m_uiItemManager["Label_Description"] = _Description;
        // When the caller gives a delegate, the indexer receives it first and the hide delegate
        // second; what it does with the pair is decided by UIItemManager.
        if (_event != null)
        {
            m_uiItemManager["Btn_ToDo"] = _event;
        }
        m_uiItemManager["Btn_ToDo"] = new EventDelegate(() =>
        {
            Hide();
        });
    }
    /// <summary>
    /// 弹出警告窗口  根据情况 如果在新手引导中则可隐藏关闭按钮（不可关闭，只能点击确定）
    /// </summary>    
    public void ShowUp(string _Description, EventDelegate _event = null)
    {
        // Guidance overrides this variant: the same arguments go to ShowUpNoClose, which turns the
        // close button off.
        if (Guidance.instance.IsInGuidance)
        {
            ShowUpNoClose(_Description, _event);
            return;
        }
        //有关闭按钮
        (m_uiItemManager["Obj_CloseBtn"] as GameObject).SetActive(true);
        (m_uiItemManager["Obj_ToDo"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();       
        (m_uiItemManager["Obj_View01"] as GameObject).SetActive(true);
        (m_uiItemManager["Obj_View02"] as GameObject).SetActive(false);
        m_uiItemManager["Sprite_CloseBtn"] = "btn_common_close";
        //转换动画效果
        UIAnimationManager.Instance.Effect_ViewTwScale(m_ThisObj);
        m_uiItemManager["Label_Description"] = _Description;
        if (_event != null)
        {
            m_uiItemManager["Btn_ToDo"] = _event;
        }
        m_uiItemManager["Btn_ToDo"] = new EventDelegate(() =>
        {
            Hide();
        });
    }
    /// <summary>
    /// Unlike the two-argument ShowUp, this one ignores guidance and always turns the close button
    /// on.
    /// </summary>
    public void ShowUp(string _Description, EventDelegate _event, string _closeBtn)
    {
        (m_uiItemManager["Obj_CloseBtn"] as GameObject).SetActive(true);
        (m_uiItemManager["Obj_ToDo"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
        (m_uiItemManager["Obj_View01"] as GameObject).SetActive(true);
        (m_uiItemManager["Obj_View02"] as GameObject).SetActive(false);
        // The caller chooses the close sprite here, and the other variants put the default back.
        m_uiItemManager["Sprite_CloseBtn"] = _closeBtn;
        //转换动画效果
        UIAnimationManager.Instance.Effect_ViewTwScale(m_ThisObj);
        m_uiItemManager["Label_Description"] = _Description;
        if (_event != null)
        {
            m_uiItemManager["Btn_ToDo"] = _event;
        }
        m_uiItemManager["Btn_ToDo"] = new EventDelegate(() =>
        {
            Hide();
        });
    }
    /// <summary>
    /// This two-button variant clears both buttons' click handlers, shows Obj_View02 instead of
    /// Obj_View01, and labels each button. A null event leaves only the hide delegate for that
    /// button.
    /// </summary>
    public void ShowUp(string _Description, string _label01, string _label02, EventDelegate _event01, EventDelegate _event02)
    {
        (m_uiItemManager["Obj_CloseBtn"] as GameObject).SetActive(true);
        (m_uiItemManager["Obj_Btn01"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
        (m_uiItemManager["Obj_Btn02"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
        (m_uiItemManager["Obj_View01"] as GameObject).SetActive(false);
        (m_uiItemManager["Obj_View02"] as GameObject).SetActive(true);
        m_uiItemManager["Sprite_CloseBtn"] = "btn_common_close";
        //转换动画效果
        UIAnimationManager.Instance.Effect_ViewTwScale(m_ThisObj);
        m_uiItemManager["Label_Description"] = _Description;
        m_uiItemManager["Label_Btn01"] = _label01;
        m_uiItemManager["Label_Btn02"] = _label02;

        if (_event01 != null)
        {
            m_uiItemManager["Btn_01"] = _event01;
        }
        if (_event02 != null)
        {
            m_uiItemManager["Btn_02"] = _event02;
        }
        m_uiItemManager["Btn_01"] = new EventDelegate(() =>
        {
            Hide();
        });
        m_uiItemManager["Btn_02"] = new EventDelegate(() => 
        {
            Hide();
        });
    }

    public void Hide()
    {
        // Only deactivates the popup, keeping the object for the next ShowUp call.
        m_ThisObj.SetActive(false);
    }

    void Init()
    {

    }
}
