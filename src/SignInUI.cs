/*
 * Shows a monthly sign-in calendar and sends normal or make-up sign-in requests. The constructor
 * instantiates the prefab, binds the sign-in and close buttons, and adds one SignInItem cell under
 * each "Day" slot. Each ShowUp goes through Init, which takes a fresh SignInData from
 * CoreDataManager.SignData and redraws the title, the button sprite and every day cell. ToSignIn
 * shows a mask and sends a request, and SignSucced redraws by calling Init again. Hide can open a
 * random gift package on first login, deactivates the panel and destroys the title effect so the
 * next show recreates it.
 */
using UnityEngine;
using System.Timers;

public class SignInUI {

    GameObject m_ThisObj;
    UIItemManager m_uiItemManager;
    GameObject[] DayObjs;
    public GameObject SignBtn;
    public GameObject CloseBtn;

    SignInData m_signData;

    public SignInUI()
    {
        m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UI/Mainscene/SignInUI"));
        m_uiItemManager = m_ThisObj.GetComponent<UIItemManager>();
        m_uiItemManager["Btn_SignIn"] = new EventDelegate(() =>
        {
            ToSignIn();
        });
        m_uiItemManager["Btn_Close"] = new EventDelegate(() =>
        {
            Hide();
        });
        SignBtn = m_uiItemManager["Obj_SignBtn"] as GameObject;
        CloseBtn = m_uiItemManager["Obj_CloseBtn"] as GameObject;
        // Each slot named "Day" gets its own SignInItem child, so the number of cells equals the
        // number of slots in the prefab. The number of days that have data can be smaller.
        DayObjs = new GameObject[m_uiItemManager.GetObjects("Day").Length];
        for(int i = 0; i < m_uiItemManager.GetObjects("Day").Length;i++)
        {
            DayObjs[i] = NGUITools.AddChild(m_uiItemManager.GetObjects("Day")[i] as GameObject,Resources.Load<GameObject>("UI/Items/SignInItem"));
        }
    }
    /// <summary>
    /// Returns the number of make-up sign-ins still usable. This is the smaller of the VIP make-up
    /// count left and the sign days left, or 0 if either is 0 or less. Example: MaxVipSignAdd 3 and
    /// VipSignTimes 1 leave 2; MaxSignTimes 30 and HaveSignInDays 29 leave 1; the result is 1.
    /// </summary>
    int VipSignDay
    {
        get
        {
            if (m_signData.MaxVipSignAdd - m_signData.VipSignTimes <= 0)
                return 0;
            if (m_signData.MaxSignTimes - m_signData.HaveSignInDays <= 0)
                return 0;
            return m_signData.MaxVipSignAdd - m_signData.VipSignTimes < m_signData.MaxSignTimes - m_signData.HaveSignInDays ? m_signData.MaxVipSignAdd - m_signData.VipSignTimes : m_signData.MaxSignTimes - m_signData.HaveSignInDays;
        }
    }

    public void ShowUp()
    {
        UIAnimationManager.Instance.Effect_ViewTwScale(m_ThisObj);
        Init();
    }
    public void Hide()
    {
        // The pop-up only happens when IsFirstLogin is 0 and InGamePop is 2. Random.Range with int
        // bounds excludes the maximum, so the index runs from 0 to Count-1. When InGamePop is 1,
        // nothing is shown.
        if (CoreDataManager.Instance.IsFirstLogin == 0)
        {
            if (SDKSwitch.Instance.InGamePop == 1)
            {

            }
            else if (SDKSwitch.Instance.InGamePop == 2)
            {
                int idx = UnityEngine.Random.Range(0, CoreDataManager.Instance.PackgeIdRandomLst.Count);
                UIManager.GetUI<PopPackGift>().ShowUp(CoreDataManager.Instance.PackgeIdRandomLst[idx], null);
            }
        }
        m_ThisObj.SetActive(false);
        ResetUI();
    }
    /// <summary>
    /// Makes sure the title effect is created only once per show. ResetUI clears it when the panel
    /// hides, so the next Init plays the effect again.
    /// </summary>
    bool isCloseUIEff = false;
    void ResetUI()
    {
        UIAnimationManager.Instance.DestoryEffObj(m_uiItemManager["Obj_MainEffPa"] as GameObject);

        isCloseUIEff = false;
    }
    void Init()
    {
        // Takes a new SignInData on every Init, so VipSignDay and the cells reflect the latest
        // CoreDataManager.SignData, for example after SignSucced.
        m_signData = new SignInData(CoreDataManager.SignData);

        // The title joins HaveSignInDays and VipSignDay into the text.
        m_uiItemManager["Label_Title"] = "本月已签到" + m_signData.HaveSignInDays + "天," + "还可以补签" + VipSignDay + "天";
        m_uiItemManager["Sprite_SignInBtn"] = m_signData.IsSigned ? "btn_signin_green_word_fill" : "btn_signin_green_word_signin";
        // Cells past the end of StaticSignInDataLst are hidden. With 28 entries and 31 cells, for
        // example, the last three cells are hidden.
        for (int i = 0; i < DayObjs.Length; i++)
        {
            if(i < m_signData.StaticSignInDataLst.Count)
            {
                DayObjs[i].SetActive(true);
                UIItemManager uiItemManager = DayObjs[i].GetComponent<UIItemManager>();
                uiItemManager["Sprite_Icon"] = ReturnSignIcon(m_signData.StaticSignInDataLst[i]);
                uiItemManager["Label_Day"] = "第" + (i + 1) + "天";
                // When the player's vipLevel is at least the day's vipLevel, the count is
                // multiplied by vipMultipe and the double marker is shown. For example, count 100,
                // vipMultipe 2, day vip 3 and player vip 4 show 200. Cells with index below
                // HaveSignInDays are marked as signed, so 5 signed days mark cells 0 to 4.
                uiItemManager["Label_Count"] = m_signData.StaticSignInDataLst[i].vipLevel <= CoreDataManager.PlayerInfoData.vipLevel ? m_signData.StaticSignInDataLst[i].count * m_signData.StaticSignInDataLst[i].vipMultipe : m_signData.StaticSignInDataLst[i].count;
                (uiItemManager["Obj_Double"] as GameObject).SetActive(m_signData.StaticSignInDataLst[i].vipLevel <= CoreDataManager.PlayerInfoData.vipLevel ? true : false);
                (uiItemManager["Obj_Signed"] as GameObject).SetActive(m_signData.HaveSignInDays > i ? true : false);
            }
            else
            {
                DayObjs[i].SetActive(false); 
            }
        }
        if(!isCloseUIEff)
        {
            UIAnimationManager.Instance.UIEffect_008(m_uiItemManager["Obj_MainEffPa"] as GameObject, "img_signin_title_signin");
            isCloseUIEff = true;
        }
    }
    void ToSignIn()
    {
        // If today is already signed and no make-up is left, only a warning is shown and no
        // request or mask is issued. Otherwise, a signed day sends a make-up request and an
        // unsigned day sends a normal one.
        if (m_signData.IsSigned && VipSignDay == 0)
        {
            UIManager.GetUI<WarnManager>().ShowUp("没有可用补签次数哟", null);
            return;
        }
            
        UIManager.GetUI<MaskViewManager>().ShowUp();
        if (m_signData.IsSigned && VipSignDay > 0)
        {
            PlayerMessageHandler.SendSignInAdd();
        }
        else
        {
            PlayerMessageHandler.SendSignIn();
        }
            
    }
    /// <summary>
    /// Redraws the panel by calling Init again, which reloads the sign data.
    /// </summary>
    public void SignSucced()
    {
        Init();
    }
    /// <summary>
    /// Maps a reward type to a sprite name. An item reward looks up the item's iconID and then that
    /// resource's name. Any other type returns an empty string.
    /// </summary>
    string ReturnSignIcon(StaticSignInData _data)
    {
        string icon = string.Empty;
        if (_data.type == (int)eMallType.Coin)
            icon = "icon_common_gold";
        else if (_data.type == (int)eMallType.Power)
            icon = "icon_common_power";
        else if (_data.type == (int)eMallType.Energy)
            icon = "icon_common_strength";
        else if (_data.type == (int)eMallType.Item)
            icon = CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetItemByID(_data.itemId).iconID).str_ResourceName;
        return icon;
    }
}
