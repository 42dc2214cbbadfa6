/*
 * Builds the store menu from a prefab under the UI root and routes its buttons to the bag, the
 * recharge, power and coin views, or back to the bottom bar. ShowUp activates it and plays the
 * entrance effects once per opening, guarded by isCloseUIEff. Hide deactivates it, and ResetUI
 * clears the flag and the spawned effect children so the next ShowUp plays them again.
 */
using UnityEngine;

public class MainStoreUI
{
    bool isCloseUIEff = false;
    GameObject m_ThisObj;
    UIItemManager m_uiItemManager;
    GameObject BackBtnObj;
    GameObject BtnLObj;
    GameObject MainPageEffPa;
    GameObject GearEffPa;
    Vector3 BtnLObjPos;
    Vector3 BackBtnObjPos;

    public MainStoreUI()
    {
        GameObject _prefab = Resources.Load<GameObject>("UI/Mainscene/MainStoreUI");
        m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), _prefab);
        m_uiItemManager = m_ThisObj.GetComponent<UIItemManager>();

        BackBtnObj = m_uiItemManager["Obj_BackBtn"] as GameObject;
        BtnLObj = m_uiItemManager["Obj_LBtn"] as GameObject;
        MainPageEffPa = m_uiItemManager["Obj_MainPageEffPa"] as GameObject;
        GearEffPa = m_uiItemManager["Obj_GearEffPa"] as GameObject;

        m_uiItemManager["Btn_Back"] = new EventDelegate(() =>
        {
            Hide();
            UIManager.GetUI<MainSceneBottomUI>().ShowUp();
        });
        m_uiItemManager["Btn_Bag"] = new EventDelegate(() =>
        {
            UIManager.GetUI<BagUI>().ShowUp();
            Hide();
        });
        m_uiItemManager["Btn_Recharge"] = new EventDelegate(() =>
        {
            RechargeView();
        });
        m_uiItemManager["Btn_Manual"] = new EventDelegate(() =>
        {
            ManualView();
        });
        m_uiItemManager["Btn_Coin"] = new EventDelegate(() =>
        {
            CoinView();
        });

        // Resting positions are captured once, before any animation moves the buttons, and are
        // passed to UIEffect_001 as the targets each time the store opens.
        BtnLObjPos = BtnLObj.transform.localPosition;
        BackBtnObjPos = BackBtnObj.transform.localPosition;
    }

    public void ShowUp()
    {
        m_ThisObj.SetActive(true);
        Init();
    }

    public void Hide()
    {
        m_ThisObj.SetActive(false);
        ResetUI();
    }

    private void Init()
    {
        // The flag stops a second Init from stacking effects until Hide has run ResetUI.
        if (!isCloseUIEff)
        {
            isCloseUIEff = true;
            UIAnimationManager.Instance.UIEffect_001(BtnLObj, BackBtnObj, BtnLObjPos, BackBtnObjPos, new Vector3(-700, -850, 0), new Vector3(700, -850, 0), 0);
            UIAnimationManager.Instance.UIEffect_004(MainPageEffPa, "img_shop_title_shop");
            UIAnimationManager.Instance.UIEffect_005(GearEffPa, new Vector3(0, -1000, 0), 0.2f);
        }
    }

    private void ResetUI()
    {
        isCloseUIEff = false;
        // Detaching after DestroyChildren leaves the effect parents empty at once, even if the
        // destruction itself finishes later, so the next opening's effects start from a bare
        // parent.
        NGUITools.DestroyChildren(MainPageEffPa.transform);
        MainPageEffPa.transform.DetachChildren();
        NGUITools.DestroyChildren(GearEffPa.transform);
        GearEffPa.transform.DetachChildren();
    }

    private void RechargeView()
    {
        // Each navigation hides the store first, which also resets its effects.
        Hide();
        UIManager.GetUI<RechargeViewUI>().ShowUp();
    }

    private void ManualView()
    {
        Hide();
        UIManager.GetUI<EnergyViewUI>().ShowUp();
    }

    private void CoinView()
    {
        Hide();
        UIManager.GetUI<CoinViewUI>().ShowUp();
    }
}
