/*
 * Builds the energy shop panel once and fills a recycling scroll list from
 * CoreDataManager.EnergyMallInfo each time the panel is shown. The constructor instantiates the
 * prefab under UI Root and looks up child objects through the UIItemManager indexer. It also binds
 * the back and bag buttons and records the resting button positions. ShowUp activates the panel
 * and runs Init, which resets the scroll, sizes the wrap list and plays the entry effects; Hide
 * deactivates it and clears those effects. ManualInitialize fills each visible slot on demand, and
 * a slot's purchase button sends that item's id through MallMessageHandler.
 */
using UnityEngine;

/// <summary>
/// 体力商城界面
/// </summary>
public class EnergyViewUI
{
    //--------------私有属性-----------------
    private bool isCloseUIEff=false ;
    /// <summary>
    /// The initial 7 is replaced in the constructor by the length of EnergyMallInfo, and the value
    /// bounds both MaxIndex and the slot range check in ManualInitialize.
    /// </summary>
    private int count = 7;
    GameObject m_ThisObj;
    UIItemManager m_UIItemManager;
    GameObject MainViewObj;
    GameObject GridObj;
    GameObject[] CoinItemObj;
    UIWrapContent WrapContent;
    GameObject MainPageEffPa;
    GameObject BackBtnObj;
    GameObject BtnLObj;
    GameObject GearEffPa;
    Vector3 BtnLObjPos;
    Vector3 BackBtnObjPos;

    //--------------构造函数-----------------
    public EnergyViewUI()
    {
        GameObject main = Resources.Load<GameObject>("UI/Mainscene/ManualViewUI");
        m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), main);
        m_UIItemManager = m_ThisObj.GetComponent<UIItemManager>();

        MainViewObj = m_UIItemManager["Obj_MainView"] as GameObject;
        GridObj = m_UIItemManager["Obj_Grid"] as GameObject;
        MainPageEffPa = m_UIItemManager["Obj_MainPageEffPa"] as GameObject;
        BackBtnObj = m_UIItemManager["Obj_BackBtn"] as GameObject;
        BtnLObj = m_UIItemManager["Obj_BtnL"] as GameObject;
        GearEffPa = m_UIItemManager["Obj_GearEffPa"] as GameObject;

        WrapContent = GridObj.GetComponent<UIWrapContent>();


        //注册按钮事件
        //退出界面
        m_UIItemManager["Btn_Back"] = new EventDelegate(delegate()
        {
            Hide();
            UIManager.GetUI<MainStoreUI>().ShowUp();
        });
        //进入背包界面
        m_UIItemManager["Btn_Bag"] = new EventDelegate(delegate()
        {
            Hide();
            UIManager.GetUI<BagUI>().ShowUp();
        });

        //商品数量
        count = CoreDataManager.EnergyMallInfo.Length;


        //特效原始位置
        BtnLObjPos = BtnLObj.transform.localPosition;
        // Both button positions are captured once in the constructor, so every Init passes
        // UIEffect_001 the prefab's layout positions.
        BackBtnObjPos = BackBtnObj.transform.localPosition;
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
        ResetUI();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        SpringPanel.Begin(MainViewObj, new Vector3(0, 0f), 8f);//初始化滚动条位置
        WrapContent.SortBasedOnScrollMovement();//排序，防止重叠
        // With 7 entries MaxIndex is 6, so realIndex runs 0 to 6; an empty list gives -1.
        WrapContent.MaxIndex = count - 1;
        // The handler is subscribed only on the first show. Later shows re-run WrapContent
        // instead, so ManualInitialize is not added twice and every slot is refilled with current
        // data.
        if (WrapContent.onInitializeItem == null)
        {
            WrapContent.mFirstTime = true;
            WrapContent.onInitializeItem += ManualInitialize;
        }
        else
        {
            WrapContent.mFirstTime = true;
            WrapContent.WrapContent();
        }

        // The flag is set once the effects have played and is cleared only in ResetUI, so the
        // effects play once per show.
        if (isCloseUIEff == false)
        {
            //特效
            UIAnimationManager.Instance.UIEffect_001(BtnLObj, BackBtnObj, BtnLObjPos, BackBtnObjPos,
                new Vector3(-700, -850, 0), new Vector3(700, -850, 0), 0);
            UIAnimationManager.Instance.UIEffect_004(MainPageEffPa, "img_shop_title_strength");
            UIAnimationManager.Instance.UIEffect_005(GearEffPa, new Vector3(0, -1000, 0), 0);
            isCloseUIEff = true;
        }

    }

    /// <summary>
    /// 清空缓存的UI信息
    /// </summary>
    private void ResetUI()
    {
        isCloseUIEff = false;
        UIAnimationManager.Instance.DestoryEffObj(GearEffPa);
        UIAnimationManager.Instance.DestoryEffObj(MainPageEffPa);
    }


    /// <summary>
    /// 滚动列表初始化
    /// </summary>
    /// <param name="obj">wrapContent的GameObject</param>
    /// <param name="wrapIndx">显示Wrap的下标</param>
    /// <param name="realIndex">实际的下标</param>
    private void ManualInitialize(GameObject obj, int wrapIndx, int realIndex)
    {
        // Slots that the wrap list places outside 0..count-1 are hidden instead of filled.
        if (realIndex < 0 || realIndex >= count)
        {
            obj.SetActive(false);
            return;
        }
        obj.SetActive(true);
        UIItemManager itemMan = obj.GetComponent<UIItemManager>();

        //道具图标
        itemMan["Sprite_Icon"] = CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetMallInfoByID(CoreDataManager.EnergyMallInfo[realIndex].id).iconId).str_ResourceName;
        //道具描述
        itemMan["Label_Description"] = CoreDataManager.Instance.ReturnMallDescriptiong(CoreDataManager.EnergyMallInfo[realIndex].id);

        itemMan["Label_Title"] = CoreDataManager.Instance.ReturnMallTitle(CoreDataManager.EnergyMallInfo[realIndex].id);

        // The title is fetched again here. An empty title moves the description up to y 10 to fill
        // the gap; otherwise the description sits at y -15 below the title.
        if (CoreDataManager.Instance.ReturnMallTitle(CoreDataManager.EnergyMallInfo[realIndex].id) == string.Empty)
        {
            (itemMan["Obj_Description"] as GameObject).transform.localPosition = new Vector3(-250, 10, 0);
        }
        else
        {
            (itemMan["Obj_Description"] as GameObject).transform.localPosition = new Vector3(-250, -15, 0);
        }
        //道具价格
        itemMan["Label_Price"] = CoreDataManager.EnergyMallInfo[realIndex].price;
        //购买按钮
        (itemMan["Obj_Get"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
        // Wrap slots are reused for different realIndex values, so the click handlers on Obj_Get's
        // trigger are cleared above before this call's Btn_Get delegate is assigned. The lambda
        // captures _index for this call.
        int _index = realIndex;
        itemMan["Btn_Get"] = new EventDelegate(delegate()
        {
            GetManual(_index);
        });
        //价格类型
        if (CoreDataManager.EnergyMallInfo[realIndex].priceType == 1)
        {
            // Price type 1 shows the gold icon and 2 the power icon. Any other type leaves
            // Icon_Price unchanged, which on a reused slot means the previous item's icon.
            itemMan["Icon_Price"] = "icon_common_gold";
        }
        if (CoreDataManager.EnergyMallInfo[realIndex].priceType == 2)
        {
            itemMan["Icon_Price"] = "icon_common_power";
        }
    }

    /// <summary>
    /// 购买道具
    /// </summary>
    /// <param name="_index">道具的下标</param>
    private void GetManual(int _index)
    {
        // Only the chosen entry's mall id is sent; price and currency are not passed.
        MallMessageHandler.SendBuyItem(CoreDataManager.EnergyMallInfo[_index].id);
    }
}
