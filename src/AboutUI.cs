/// <summary>
/// Builds the About panel under the UI root from a prefab and wires both the close and confirm
/// buttons to hide it. Each ShowUp plays the scale effect on the panel and refills the content
/// label.
/// </summary>
public class AboutUI
{

    private UIItemManager m_uiItemManager;

    private UnityEngine.GameObject m_thisObj;
	public AboutUI()
	{
        m_thisObj = NGUITools.AddChild(UnityEngine.GameObject.Find("UI Root"), UnityEngine.Resources.Load<UnityEngine.GameObject>("UI/Mainscene/AboutUI"));
        m_uiItemManager = m_thisObj.GetComponent<UIItemManager>();

        m_uiItemManager["Btn_Close"] = new EventDelegate(() =>
        {
            Hide();
        });

        m_uiItemManager["Btn_Sure"] = new EventDelegate(() =>
        {
            Hide();
        });
    }

    #region 显示与隐藏

    public void ShowUp()
    {
        UIAnimationManager.Instance.Effect_ViewTwScale(m_thisObj);
        Init();
    }

    public void Hide()
    {
        // The panel is only deactivated, not destroyed, so the same instance and its button
        // bindings are reused on the next ShowUp.
        m_thisObj.SetActive(false);    
    }

    #endregion

    #region Private

    private void Init()
    {
        m_uiItemManager["Label_Content"] = CONST_DATA.AboutLabel;
    }

    #endregion
}
