/*
 * Confirmation dialog for quitting the game. The constructor instantiates it under UI Root, binds
 * close and cancel to Hide, and binds confirm to Exit. ShowUp only activates the dialog, since
 * Init is empty.
 */
using UnityEngine;

/// <summary>
/// 退出界面
/// </summary>
public class ExitViewUI
{

    
    //--------------私有属性-----------------
    GameObject m_ThisObj;
    UIItemManager m_uiItemManager;

    //--------------构造函数-----------------
    public ExitViewUI()
    {
        GameObject main = Resources.Load<GameObject>("UI/Other/ExitViewUI");
        m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), main);
        m_uiItemManager = m_ThisObj.GetComponent<UIItemManager>();

        m_uiItemManager["Btn_Close"] = new EventDelegate(delegate()
        {
            Hide();
        });
        m_uiItemManager["Btn_Sure"] = new EventDelegate(delegate()
        {
            Exit();
        });

        m_uiItemManager["Btn_Cancel"] = new EventDelegate(delegate()
        {
            Hide();
        });
    }
    //--------------私有方法-----------------

    /// <summary>
    /// 开启
    /// </summary>
    public void ShowUp()
    {

        m_ThisObj.SetActive(true);
        Init();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void Hide()
    {
        m_ThisObj.SetActive(false);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
    }


    private void Exit()
    {
        // Quitting is handed to IAPController.instance.Exit with a null argument rather than done
        // in this class.
        IAPController.instance.Exit(null);
    }
}
