/*
 * Builds the MaskViewUI prefab under UI Root once and starts it hidden; ShowUp and Hide only
 * toggle that object's active state.
 */
using UnityEngine;

/// <summary>
/// 等待服务器回复时挡住点击的遮罩
/// </summary>
public class MaskViewManager
{
    private GameObject m_ThisObj;

    public MaskViewManager()
    {
        m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UI/Other/MaskViewUI"));
        Hide();
    }

    public void ShowUp()
    {
        m_ThisObj.SetActive(true);
    }

    public void Hide()
    {
        m_ThisObj.SetActive(false);
    }
}
