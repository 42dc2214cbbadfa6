/*
 * Builds and runs an NGUI activity panel with three fixed entries: a top-up activity, a
 * time-window reward, and a spending activity. The constructor instantiates the panel prefab,
 * wires the Back and Bag buttons, records two button positions and clones the three item prefabs.
 * ShowUp activates the panel and calls Init, which refills every item from CoreStaticDataManager
 * configuration and CoreDataManager claim state, and starts the entrance effects once per showing.
 * Hide deactivates the panel, and ResetUI clears the effect flag and effect objects so the next
 * ShowUp plays them again. Claim buttons send requests through MallMessageHandler, and GetSucced
 * reruns Init to redraw the claim states.
 */
using UnityEngine;

/// <summary>
/// 活动面板
/// </summary>
public class ActivityUI {

    /// <summary>
    /// Sets the size of ItemObj and isOpen and the loop bound in ActivityItemInit. ActivityItemInit
    /// only has branches for indexes 0, 1 and 2, so a larger value would clone items that are never
    /// filled.
    /// </summary>
    private const int ACTIVITY_COUNT = 3;
    /// <summary>
    /// Set to true by the first Init after each ShowUp and cleared by ResetUI on Hide. Because of
    /// this, an Init reached through GetSucced refreshes the item data without restarting the
    /// entrance effects.
    /// </summary>
    private bool isCloseUIEff;
    private GameObject m_thisObj;            //当前活动界面
    /// <summary>
    /// Name-keyed access to the panel's parts. The code reads GameObjects through this indexer with
    /// as-casts and writes strings, bools, floats and EventDelegates through the same indexer.
    /// </summary>
    private UIItemManager m_uiItemManager;   //GameObjectManager
    private GameObject MainViewObj;          //活动列表界面
    private GameObject TableObj;             //活动列表
    private GameObject MainPageEffPa;        //主界面特效容器
    private GameObject BackBtnObj;           //返回上级Window按钮
    private GameObject BtnLObj;              //背包按钮
    private GameObject GearEffPa;            //齿轮容器
    private UIWrapContent WrapContent;       //循环列表
    private GameObject[] ItemObj;            //活动项
    /// <summary>
    /// Expanded state of each item, toggled by the item click delegates. Hide doesn't reset it, so
    /// an item that was open when the panel was hidden is still recorded as open on the next
    /// ShowUp.
    /// </summary>
    private bool[] isOpen;                   //活动详细信息开启状态
    private Vector3 BtnLObjPos;              //背包按钮原始位置
    private Vector3 BackBtnObjPos;           //返回按钮原始位置


    /// <summary>
    /// Must run before ShowUp, because CloneItem creates the ItemObj and isOpen arrays that
    /// ActivityItemInit indexes. The panel prefab is parented under the object named "UI Root", and
    /// each named part is looked up only once, here.
    /// </summary>
    public ActivityUI()
    {
        //开启当前活动界面
        m_thisObj = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UI/Mainscene/ActivityUI"));
        m_uiItemManager = m_thisObj.GetComponent<UIItemManager>();
        //获取各个对象
        MainViewObj = m_uiItemManager["Obj_MainView"]as GameObject;
        TableObj = m_uiItemManager["Obj_Table"]as GameObject;
        WrapContent = TableObj.GetComponent<UIWrapContent>();
        MainPageEffPa = m_uiItemManager["Obj_MainPageEffPa"]as GameObject;
        BackBtnObj = m_uiItemManager["Obj_BackBtn"]as GameObject;
        BtnLObj = m_uiItemManager["Obj_BtnL"]as GameObject;
        GearEffPa = m_uiItemManager["Obj_GearEffPa"]as GameObject;
        //返回按钮
        m_uiItemManager["Btn_Back"] = new EventDelegate(
            () =>
            {
                // Both buttons call Hide first, which also runs ResetUI, and then show the target
                // UI that UIManager returns.
                Hide();
                UIManager.GetUI<MainSceneBottomUI>().ShowUp();
            }
            );
        //背包按钮
        m_uiItemManager["Btn_Bag"] = new EventDelegate(
            () =>
            {
                Hide();
                UIManager.GetUI<BagUI>().ShowUp();
            }
            );
        //获取相应初始位置
        BtnLObjPos = BtnLObj.transform.localPosition;
        // The positions are read at construction, before any Init, and are later passed to
        // UIEffect_001 together with the fixed targets (-700,-850,0) and (700,-850,0).
        BackBtnObjPos = BackBtnObj.transform.localPosition;
        //克隆（3个）活动子项
        CloneItem();
    }

    /// <summary>
    /// 打开
    /// </summary>
    public void ShowUp()
    {
        m_thisObj.SetActive(true);
        // Init runs on every ShowUp, so the items are rebuilt from the current data each time the
        // panel opens.
        Init();
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        m_thisObj.SetActive(false);
        // ResetUI clears isCloseUIEff so that the next ShowUp starts the entrance effects again,
        // and it passes both effect containers to DestoryEffObj.
        ResetUI();
    }

    #region 活动界面初始化

    /// <summary>
    /// 活动界面初始化
    /// </summary>
    private void Init()
    {
        //活动子项初始化
        ActivityItemInit();
        //背包、当前界面消失动画
        if (!isCloseUIEff)
        {
            // The flag is set before the effects start, so only the first Init of a showing starts
            // these three effects. Later Init calls from GetSucced skip them until Hide resets the
            // flag.
            isCloseUIEff = true;
            UIAnimationManager.Instance.UIEffect_001(BtnLObj, BackBtnObj, BtnLObjPos, BackBtnObjPos, new Vector3(-700, -850, 0), new Vector3(700, -850, 0), 0);
            UIAnimationManager.Instance.UIEffect_004(MainPageEffPa, "img_activity_title_activity");
            UIAnimationManager.Instance.UIEffect_005(GearEffPa, new Vector3(0, -1000, 0), 0);
        }
    }

    /// <summary>
    /// 活动子项初始化
    /// </summary>
    private void ActivityItemInit()
    {
        // Each index has its own branch that ends in continue: 0 is the top-up activity (first RMB
        // spend entry), 1 is the time-window reward (power data), and 2 is the spending activity
        // (first EC spend entry). All three set the same header fields, the hot/new marker, the
        // light effect, the claim view and the expand toggle.
        for (int i = 0; i < ACTIVITY_COUNT; i++)
        {
            //充值活动
            if (i == 0)
            {
                //充值活动配置数据(第一条数据)
                StaticActiviyRMBSSpendData activityData = CoreStaticDataManager.instance.DicStaticActivityRMBSpendData[0];
                //显示充值活动
                ItemObj[i].SetActive(true);
                UIItemManager manager = ItemObj[i].GetComponent<UIItemManager>();
                //活动类型图标
                manager["Sprite_Type"] = CoreStaticDataManager.instance.GetResourceById(activityData.titleIcon).str_ResourceName;

                //活动名称
                manager["Label_Name"] = CoreStaticDataManager.instance.GetDescriptionByID(activityData.actName).description;
                //活动内容描述
                manager["Label_Content"] = CoreStaticDataManager.instance.GetDescriptionByID(activityData.actDescription).description;
                //活动有效期
                manager["Label_Time"] = "永久有效";
                //活动图标
                manager["Sprite_Icon"] = CoreStaticDataManager.instance.GetResourceById(activityData.iconId).str_ResourceName;
                //活动标记
                if (activityData.acHot == 0)//热门
                {
                    (manager["Obj_New"] as GameObject).SetActive(false);
                    (manager["Obj_Hot"] as GameObject).SetActive(true);
                }
                else//最新
                {
                    (manager["Obj_New"] as GameObject).SetActive(true);
                    (manager["Obj_Hot"] as GameObject).SetActive(false);
                }
                //活动背景的光效
                NGUITools.DestroyChildren((manager["Obj_Light"] as GameObject).transform);
                (manager["Obj_Light"] as GameObject).transform.DetachChildren();
                // Only the four iconBack1 values below pick a colour. If none of them matches,
                // lightName stays empty and the prefab path becomes "UI/AnimationItem/Light_". The
                // old light children are destroyed and detached first, so repeated Init calls
                // don't pile up effects.
                string lightName = string.Empty;
                //绿、蓝、紫、橙
                if (activityData.iconBack1 == 24001)
                    lightName = "Green";
                if (activityData.iconBack1 == 24101)
                    lightName = "Blue";
                if (activityData.iconBack1 == 24201)
                    lightName = "Purple";
                if (activityData.iconBack1 == 24301)
                    lightName = "Orange";
                //添加光效
                NGUITools.AddChild((manager["Obj_Light"] as GameObject), Resources.Load<GameObject>("UI/AnimationItem/Light_" + lightName));
                //领取样式,类型为0（可单独领取的样式）
                if (activityData.downType == 0)
                {
                    (manager["Obj_View01"] as GameObject).SetActive(true); //类型1样式
                    (manager["Obj_View02"] as GameObject).SetActive(false);//类型2样式
                    // A detailLabel of 0 means no extra text. The label is set to empty and no
                    // description lookup is made.
                    manager["Label_View01"] = (activityData.detailLabel == 0) ? string.Empty : CoreStaticDataManager.instance.GetDescriptionByID(activityData.detailLabel).description;//补充内容                   
                    //领取按钮
                    (manager["Btn_Get"] as System.Collections.IList).Clear();
                    // The Btn_Get list is emptied before the new delegate is set, because this
                    // method reruns on every ShowUp and GetSucced. The delegate captures this
                    // first entry's id.
                    manager["Btn_Get"] = new EventDelegate(() =>
                    {
                        //发送领取信息
                        GetRMBAC(activityData.id);
                    });
                }
                else//类型为1（不能单独领取，固定内容类型）
                {
                    (manager["Obj_View01"] as GameObject).SetActive(false);//类型1样式
                    (manager["Obj_View02"] as GameObject).SetActive(true);//类型2样式
                    // In the grid style, every RMB spend entry becomes one row. Old rows are
                    // destroyed and also detached, so the fresh rows are the only children of
                    // Obj_View02_Grid.
                    manager["Label_View02"] = (activityData.detailLabel == 0) ? string.Empty : CoreStaticDataManager.instance.GetDescriptionByID(activityData.detailLabel).description;//描述内容
                    //生成
                    //清除所有子对象
                    NGUITools.DestroyChildren((manager["Obj_View02_Grid"] as GameObject).transform);
                    (manager["Obj_View02_Grid"] as GameObject).transform.DetachChildren();
                    //设置相应的背景尺寸
                    manager["Heigh_View02_Bg"] = 400f + (CoreStaticDataManager.instance.DicStaticActivityRMBSpendData.Count - 1) * 200f;
                    //生成子项
                    for (int j = 0; j < CoreStaticDataManager.instance.DicStaticActivityRMBSpendData.Count; j++)
                    {
                        // Row j sits at y = -200*j, which matches the background height set just
                        // above of 400 + (Count-1)*200. With 3 entries, the rows sit at 0, -200
                        // and -400 and the background height is 800. The loop reads entries 0
                        // through Count-1, so the data needs an entry for each of those keys.
                        GameObject tempObj = NGUITools.AddChild((manager["Obj_View02_Grid"] as GameObject), Resources.Load<GameObject>("UI/Items/ACDetaikViewItem"));
                        tempObj.transform.localPosition = new Vector3(0, -200 * j, 0);
                        UIItemManager detailItem = tempObj.GetComponent<UIItemManager>();
                        // Each row's text comes from that entry's entryDescription id, looked up
                        // the same way as the header texts.
                        detailItem["Label_Decsription"] = CoreStaticDataManager.instance.GetDescriptionByID(CoreStaticDataManager.instance.DicStaticActivityRMBSpendData[j].entryDescription).description; //描述内容
                        // A rewardType1 of 0 means the row has no first reward and its slot is
                        // hidden. Any other value is cast to eMallType and, together with
                        // rewardId1, chooses the sprite name.
                        if (CoreStaticDataManager.instance.DicStaticActivityRMBSpendData[j].rewardType1 != 0)//奖励1是否为空显示
                        {
                            (detailItem["Obj_Item01"] as GameObject).SetActive(true);
                            //获取物品图片
                            string iconName = new UIIconData().IconSpriteName(CoreStaticDataManager.instance.DicStaticActivityRMBSpendData[j].rewardId1, (eMallType)CoreStaticDataManager.instance.DicStaticActivityRMBSpendData[j].rewardType1);
                            detailItem["Sprite_Item01"] = iconName;//图标
                            detailItem["Label_Item01"] = CoreStaticDataManager.instance.DicStaticActivityRMBSpendData[j].rewardNum1;//数量
                        }
                        else
                        {
                            (detailItem["Obj_Item01"] as GameObject).SetActive(false);//奖励1清空
                            detailItem["Label_Item01"] = string.Empty;//数量
                        }
                        // The second reward slot follows the same rule, driven by rewardType2 and
                        // rewardId2.
                        if (CoreStaticDataManager.instance.DicStaticActivityRMBSpendData[j].rewardType2 != 0)//奖励2
                        {
                            (detailItem["Obj_Item02"] as GameObject).SetActive(true);
                            //获取物品图片
                            string iconName = new UIIconData().IconSpriteName(CoreStaticDataManager.instance.DicStaticActivityRMBSpendData[j].rewardId2, (eMallType)CoreStaticDataManager.instance.DicStaticActivityRMBSpendData[j].rewardType2);
                            detailItem["Sprite_Item02"] = iconName;//图标
                            detailItem["Label_Item02"] = CoreStaticDataManager.instance.DicStaticActivityRMBSpendData[j].rewardNum2;//数量
                        }
                        else
                        {
                            (detailItem["Obj_Item02"] as GameObject).SetActive(false);
                            detailItem["Label_Item02"] = string.Empty;
                        }

                        //领取按钮显示
                        //获取服务器返回的领取详细位信息
                        int mallId = CoreStaticDataManager.instance.DicStaticActivityRMBSpendData[j].id;
                        // Bit j of CoreDataManager.RMBActivityInfo decides whether row j can be
                        // claimed. For example, info 5 with 3 rows gives true, false, true, so
                        // rows 0 and 2 get the green button and row 1 gets the grey one.
                        if(GetBitArray(CoreDataManager.RMBActivityInfo, CoreStaticDataManager.instance.DicStaticActivityRMBSpendData.Count)[j])
                        {
                            //领取
                            detailItem["Collider_Btn_Get"] = true;
                            // mallId is declared inside the loop body, so each row's delegate
                            // keeps its own entry's id instead of the last one.
                            detailItem["Sprite_Get"] = "btn_common_list_green_s";
                            //领取按钮
                            detailItem["Btn_Get"] = new EventDelegate(() =>
                            {
                                //发送领取信息
                                GetRMBAC(mallId);
                            });
                        }
                        else
                        {
                            //屏蔽领取
                            detailItem["Collider_Btn_Get"] = false;
                            // Rows that can't be claimed get no Btn_Get delegate here. Only the
                            // collider flag and the grey sprite are set.
                            detailItem["Sprite_Get"] = "btn_common_list_grey_m";
                        }
                    }               
                }
                //子项左键事件
                (manager["Obj_ThisBtn"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
                // The loop variable is copied because a C# for loop shares one i across
                // iterations. Without the copy, every item's delegate would read the value i has
                // after the loop ends.
                int _index = i;
                manager["Btn_ThieItem"] = new EventDelegate(() =>
                {
                    // Each click reverses the state. An open item plays its TweenScale backward
                    // and is marked closed, and a closed item plays it forward and is marked open.
                    if (isOpen[_index])
                    {
                        (manager["Obj_Tween"] as GameObject).GetComponent<TweenScale>().PlayReverse();
                        isOpen[_index] = false;
                    }
                    else
                    {
                        (manager["Obj_Tween"] as GameObject).GetComponent<TweenScale>().PlayForward();
                        isOpen[_index] = true;
                    }
                });
                continue;
            }
            //在线领取
            if (i == 1)
            {
                //在线领取配置数据
                StaticActiviyPowerData activityData = CoreStaticDataManager.instance.DicStaticActivityPowerData;
                //显示在线领取
                ItemObj[i].SetActive(true);
                UIItemManager manager = ItemObj[i].GetComponent<UIItemManager>();
                //活动类型图标
                manager["Sprite_Type"] = CoreStaticDataManager.instance.GetResourceById(activityData.titleIcon).str_ResourceName;
                //活动名称
                manager["Label_Name"] = CoreStaticDataManager.instance.GetDescriptionByID(activityData.actName).description;
                //活动内容描述
                manager["Label_Content"] = CoreStaticDataManager.instance.GetDescriptionByID(activityData.actDescription).description;
                //活动有效期
                manager["Label_Time"] = "永久有效";
                //活动图标
                manager["Sprite_Icon"] = CoreStaticDataManager.instance.GetResourceById(activityData.iconId).str_ResourceName;
                //活动标记
                if (activityData.acHot == 0)//热门
                {
                    (manager["Obj_New"] as GameObject).SetActive(false);
                    (manager["Obj_Hot"] as GameObject).SetActive(true);
                }
                else//最新
                {
                    (manager["Obj_New"] as GameObject).SetActive(true);
                    (manager["Obj_Hot"] as GameObject).SetActive(false);
                }
                //活动背景的光效
                NGUITools.DestroyChildren((manager["Obj_Light"] as GameObject).transform);
                (manager["Obj_Light"] as GameObject).transform.DetachChildren();
                string lightName = string.Empty;
                //绿、蓝、紫、橙
                if (activityData.iconBack1 == 24001)
                    lightName = "Green";
                if (activityData.iconBack1 == 24101)
                    lightName = "Blue";
                if (activityData.iconBack1 == 24201)
                    lightName = "Purple";
                if (activityData.iconBack1 == 24301)
                    lightName = "Orange";
                //添加光效
                NGUITools.AddChild((manager["Obj_Light"] as GameObject), Resources.Load<GameObject>("UI/AnimationItem/Light_" + lightName));
                //领取样式,类型为0（可单独领取的样式）
                if (activityData.downType == 0)
                {
                    (manager["Obj_View01"] as GameObject).SetActive(true); //类型1样式
                    (manager["Obj_View02"] as GameObject).SetActive(false);//类型2样式
                    manager["Label_View01"] = (activityData.detailLabel == 0) ? string.Empty : CoreStaticDataManager.instance.GetDescriptionByID(activityData.detailLabel).description;//补充内容    
                    //领取控制
                    StaticActiviyPowerData powerData = CoreStaticDataManager.instance.m_dicStaticActivityPowerData[activityData.id];
                    // The record is fetched again by id from m_dicStaticActivityPowerData, and
                    // both windows are parsed from it. Later, compareTime uses only the hour and
                    // minute of these values, so their date part and seconds have no effect.
                    System.DateTime start1 = System.Convert.ToDateTime(powerData.startTime1);
                    System.DateTime end1 = System.Convert.ToDateTime(powerData.endTime1);
                    System.DateTime start2 = System.Convert.ToDateTime(powerData.startTime2);
                    System.DateTime end2 = System.Convert.ToDateTime(powerData.endTime2);
                    // DateTime.Now is local device time, so the windows are checked against the
                    // device clock.
                    System.DateTime time = System.DateTime.Now;

                    bool inWindow1 = compareTime(time, start1, end1);
                    bool inWindow2 = compareTime(time,start2,end2);
                    // Inside the first window, the button can be claimed only while
                    // CoreDataManager.PowerActivityInfo is 0. Any other value gives the grey,
                    // disabled button.
                    if (inWindow1)
                    {
                        if (CoreDataManager.PowerActivityInfo == 0)
                        {
                            //领取
                            manager["Collider_BtnGet"] = true;
                            manager["Sprite_BtnGet"] = "btn_common_list_green_s";
                        }
                        else
                        {
                            //禁止领取
                            manager["Collider_BtnGet"] = false;
                            manager["Sprite_BtnGet"] = "btn_common_list_grey_m";
                        }
                    }

                    // Inside the second window, the button can be claimed while PowerActivityInfo
                    // is below 2, so values 0 and 1 enable it. This check runs after the
                    // first-window check, so if both windows contain the current time, this result
                    // is the one that stays.
                    if (inWindow2)
                    {
                        if (CoreDataManager.PowerActivityInfo < 2)
                        {
                            //领取
                            manager["Collider_BtnGet"] = true;
                            manager["Sprite_BtnGet"] = "btn_common_list_green_s";
                        }
                        else
                        {
                            //禁止领取
                            manager["Collider_BtnGet"] = false;
                            manager["Sprite_BtnGet"] = "btn_common_list_grey_m";
                        }
                    }

                    // Outside both windows, the button is greyed and its collider is turned off,
                    // whatever PowerActivityInfo holds.
                    if (!inWindow1 && !inWindow2)
                    {
                        //禁止领取
                        manager["Collider_BtnGet"] = false;
                        manager["Sprite_BtnGet"] = "btn_common_list_grey_m";
                    }
                    
                    //领取按钮
                    (manager["Btn_Get"] as System.Collections.IList).Clear();
                    // The claim delegate is attached in every window state. Only Collider_BtnGet
                    // and the sprite change with the state set above.
                    manager["Btn_Get"] = new EventDelegate(() =>
                    {
                        //发送领取信息
                        MallMessageHandler.GetPowerReward(activityData.id);
                    });                    
                }
                else//类型为1（不能单独领取，固定内容类型）
                {
                    (manager["Obj_View01"] as GameObject).SetActive(false);//类型1样式
                    (manager["Obj_View02"] as GameObject).SetActive(true);//类型2样式
                    // For this activity, the fixed-content style shows only the description text
                    // and builds no grid rows.
                    manager["Label_View02"] = (activityData.detailLabel == 0) ? string.Empty : CoreStaticDataManager.instance.GetDescriptionByID(activityData.detailLabel).description;//描述内容
                }
                //子项左键事件
                (manager["Obj_ThisBtn"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
                int _index = i;
                manager["Btn_ThieItem"] = new EventDelegate(() =>
                {
                    if (isOpen[_index])
                    {
                        (manager["Obj_Tween"] as GameObject).GetComponent<TweenScale>().PlayReverse();
                        isOpen[_index] = false;
                    }
                    else
                    {
                        (manager["Obj_Tween"] as GameObject).GetComponent<TweenScale>().PlayForward();
                        isOpen[_index] = true;
                    }
                });
                continue;
            }
            //消费活动
            if (i == 2)
            {
                //消费活动配置数据(第一条数据)
                StaticActiviyECSpendData activityData = CoreStaticDataManager.instance.DicStaticActivityECSpendData[0];
                //显示消费活动
                ItemObj[i].SetActive(true);
                UIItemManager manager = ItemObj[i].GetComponent<UIItemManager>();
                //活动类型图标
                manager["Sprite_Type"] = CoreStaticDataManager.instance.GetResourceById(activityData.titleIcon).str_ResourceName;
                //活动名称
                manager["Label_Name"] = CoreStaticDataManager.instance.GetDescriptionByID(activityData.actName).description;
                //活动内容描述
                manager["Label_Content"] = CoreStaticDataManager.instance.GetDescriptionByID(activityData.actDescription).description;
                //活动有效期
                manager["Label_Time"] = "永久有效";
                //活动图标
                manager["Sprite_Icon"] = CoreStaticDataManager.instance.GetResourceById(activityData.iconId).str_ResourceName;
                //活动标记
                if (activityData.acHot == 0)//热门
                {
                    (manager["Obj_New"] as GameObject).SetActive(false);
                    (manager["Obj_Hot"] as GameObject).SetActive(true);
                }
                else//最新
                {
                    (manager["Obj_New"] as GameObject).SetActive(true);
                    (manager["Obj_Hot"] as GameObject).SetActive(false);
                }
                //活动背景的光效
                NGUITools.DestroyChildren((manager["Obj_Light"] as GameObject).transform);
                (manager["Obj_Light"] as GameObject).transform.DetachChildren();
                string lightName = string.Empty;
                //绿、蓝、紫、橙
                if (activityData.iconBack1 == 24001)
                    lightName = "Green";
                if (activityData.iconBack1 == 24101)
                    lightName = "Blue";
                if (activityData.iconBack1 == 24201)
                    lightName = "Purple";
                if (activityData.iconBack1 == 24301)
                    lightName = "Orange";
                //添加光效
                NGUITools.AddChild((manager["Obj_Light"] as GameObject), Resources.Load<GameObject>("UI/AnimationItem/Light_" + lightName));
                //领取样式,类型为0（可单独领取的样式）
                if (activityData.downType == 0)
                {
                    (manager["Obj_View01"] as GameObject).SetActive(true); //类型1样式
                    (manager["Obj_View02"] as GameObject).SetActive(false);//类型2样式
                    manager["Label_View01"] = (activityData.detailLabel == 0) ? string.Empty : CoreStaticDataManager.instance.GetDescriptionByID(activityData.detailLabel).description;//补充内容                   
                    //领取按钮
                    (manager["Btn_Get"] as System.Collections.IList).Clear();
                    manager["Btn_Get"] = new EventDelegate(() =>
                    {
                        //发送领取信息
                        GetECAC(activityData.id);
                    });
                }
                else//类型为1（不能单独领取，固定内容类型）
                {
                    (manager["Obj_View01"] as GameObject).SetActive(false);//类型1样式
                    (manager["Obj_View02"] as GameObject).SetActive(true);//类型2样式
                    // The spending activity's grid style mirrors the top-up one, but it is driven
                    // by DicStaticActivityECSpendData.
                    manager["Label_View02"] = (activityData.detailLabel == 0) ? string.Empty : CoreStaticDataManager.instance.GetDescriptionByID(activityData.detailLabel).description;//描述内容
                    //生成
                    //清除所有子对象
                    NGUITools.DestroyChildren((manager["Obj_View02_Grid"] as GameObject).transform);
                    (manager["Obj_View02_Grid"] as GameObject).transform.DetachChildren();
                    //设置相应的背景尺寸
                    manager["Heigh_View02_Bg"] = 400f + (CoreStaticDataManager.instance.DicStaticActivityECSpendData.Count - 1) * 200f;
                    //生成子项
                    for (int j = 0; j < CoreStaticDataManager.instance.DicStaticActivityECSpendData.Count; j++)
                    {
                        // The rows use the same 200-unit spacing and the same row prefab as the
                        // top-up list, so the background height follows the same 400 +
                        // (Count-1)*200 formula.
                        GameObject tempObj = NGUITools.AddChild((manager["Obj_View02_Grid"] as GameObject), Resources.Load<GameObject>("UI/Items/ACDetaikViewItem"));
                        tempObj.transform.localPosition = new Vector3(0, -200 * j, 0);
                        UIItemManager detailItem = tempObj.GetComponent<UIItemManager>();
                        detailItem["Label_Decsription"] = CoreStaticDataManager.instance.GetDescriptionByID(CoreStaticDataManager.instance.DicStaticActivityECSpendData[j].entryDescription).description; //描述内容
                        if (CoreStaticDataManager.instance.DicStaticActivityECSpendData[j].rewardType1 != 0)//奖励1是否为空显示
                        {
                            (detailItem["Obj_Item01"] as GameObject).SetActive(true);
                            //获取物品图片
                            string iconName = new UIIconData().IconSpriteName(CoreStaticDataManager.instance.DicStaticActivityECSpendData[j].rewardId1, (eMallType)CoreStaticDataManager.instance.DicStaticActivityECSpendData[j].rewardType1);
                            detailItem["Sprite_Item01"] = iconName;//图标
                            detailItem["Label_Item01"] = CoreStaticDataManager.instance.DicStaticActivityECSpendData[j].rewardNum1;//数量
                        }
                        else
                        {
                            (detailItem["Obj_Item01"] as GameObject).SetActive(false);//奖励1清空
                            detailItem["Label_Item01"] = string.Empty;//数量
                        }
                        if (CoreStaticDataManager.instance.DicStaticActivityECSpendData[j].rewardType2 != 0)//奖励2
                        {
                            (detailItem["Obj_Item02"] as GameObject).SetActive(true);
                            //获取物品图片
                            string iconName = new UIIconData().IconSpriteName(CoreStaticDataManager.instance.DicStaticActivityECSpendData[j].rewardId2, (eMallType)CoreStaticDataManager.instance.DicStaticActivityECSpendData[j].rewardType2);
                            detailItem["Sprite_Item02"] = iconName;//图标
                            detailItem["Label_Item02"] = CoreStaticDataManager.instance.DicStaticActivityECSpendData[j].rewardNum2;//数量
                        }
                        else
                        {
                            (detailItem["Obj_Item02"] as GameObject).SetActive(false);
                            detailItem["Label_Item02"] = string.Empty;
                        }

                        //领取按钮显示
                        //获取服务器返回的领取详细位信息
                        int mallId = CoreStaticDataManager.instance.DicStaticActivityECSpendData[j].id;
                        // The claim bits for this list come from CoreDataManager.ECActivityInfo,
                        // with bit j matching row j.
                        if (GetBitArray(CoreDataManager.ECActivityInfo, CoreStaticDataManager.instance.DicStaticActivityECSpendData.Count)[j])
                        {
                            //领取
                            detailItem["Collider_Btn_Get"] = true;
                            detailItem["Sprite_Get"] = "btn_common_list_green_s";
                            //领取按钮
                            detailItem["Btn_Get"] = new EventDelegate(() =>
                            {
                                //发送领取信息
                                GetECAC(mallId);
                            });
                        }
                        else
                        {
                            //屏蔽领取
                            detailItem["Collider_Btn_Get"] = false;
                            detailItem["Sprite_Get"] = "btn_common_list_grey_m";
                        }                        
                    }
                }
                //子项左键事件
                (manager["Obj_ThisBtn"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
                // This is the same per-item copy and expand toggle as in the other two branches,
                // tied to index 2.
                int _index = i;
                manager["Btn_ThieItem"] = new EventDelegate(() =>
                {
                    if (isOpen[_index])
                    {
                        (manager["Obj_Tween"] as GameObject).GetComponent<TweenScale>().PlayReverse();
                        isOpen[_index] = false;
                    }
                    else
                    {
                        (manager["Obj_Tween"] as GameObject).GetComponent<TweenScale>().PlayForward();
                        isOpen[_index] = true;
                    }
                });
                continue;
            }
        }
    }
    #endregion

    /// <summary>
    /// int转换为bool数组
    /// </summary>
    /// <param name="num">详细位信息</param>
    /// <param name="len">长度</param>
    /// <returns>转换后的数组</returns>
    public static bool[] GetBitArray(int num, int len)
    {
        // result[i] is bit i of num, with the least significant bit first. For example, num 6 with
        // len 3 gives false, true, true. A len of 0 returns an empty array, and bits at positions
        // of len or above are not read.
        bool[] result = new bool[len];//len长度
        for (int i = 0; i < len; i++)
            result[i] = (num & (1 << i)) == (1 << i);
        return result;
    }

    /// <summary>
    /// 点击子项
    /// </summary>
    /// <param name="_manager">子项对象</param>
    /// <param name="_index">子项索引</param>
    private void ClickItem(UIItemManager _manager, int _index)
    {
        // Same toggle as the inline item delegates in ActivityItemInit. It plays the item's
        // Obj_Tween TweenScale backward or forward and flips isOpen at _index to match.
        if (isOpen[_index])
        {
            (_manager["Obj_Tween"] as GameObject).GetComponent<TweenScale>().PlayReverse();
            isOpen[_index] = false;
        }
        else
        {
            (_manager["Obj_Tween"] as GameObject).GetComponent<TweenScale>().PlayForward();
            isOpen[_index] = true;
        }
    }
    /// <summary>
    /// 领取充值活动奖励
    /// </summary>
    /// <param name="_id">Mall编号</param>
    private void GetRMBAC(int _id)
    {
        //发送领取信息
        MallMessageHandler.GetRMBACRward(_id);
    }
    /// <summary>
    /// 领取消费活动奖励
    /// </summary>
    /// <param name="_id">Mall编号</param>
    private void GetECAC(int _id)
    {
        //发送领取信息
        MallMessageHandler.GetECACReward(_id);
    }
    /// <summary>
    /// 重置UI相关
    /// </summary>
    private void ResetUI()
    {
        // Clearing the flag makes the next Init start the entrance effects again. Both effect
        // containers are handed to DestoryEffObj so the next showing creates fresh ones.
        isCloseUIEff = false;
        UIAnimationManager.Instance.DestoryEffObj(GearEffPa);
        UIAnimationManager.Instance.DestoryEffObj(MainPageEffPa);
    }

    /// <summary>
    /// Called only from the constructor, so the three item instances are created once and reused by
    /// every later Init. The new isOpen flags all start false, meaning every item begins collapsed.
    /// </summary>
    private void CloneItem()
    {
        isOpen = new bool[ACTIVITY_COUNT];
        ItemObj = new GameObject[ACTIVITY_COUNT];
        for (int i = 0; i < ACTIVITY_COUNT; i++)
        {
            // Each item is added under TableObj in index order, and ActivityItemInit relies on
            // that order.
            ItemObj[i] = NGUITools.AddChild(TableObj, Resources.Load<GameObject>("UI/Items/ActivityItem"));
        }
    }

    /// <summary>
    /// Reports whether the hour and minute of time lie strictly after start and strictly before end
    /// within a single day, ignoring date and seconds. With start 11:30, end 13:45 and now 13:22,
    /// the end-hour branch finds 22 &lt; 45 and returns true. With now 11:30, the start-hour branch
    /// finds 30 &gt; 30 false and returns false.
    /// </summary>
    bool compareTime(System.DateTime time,System.DateTime start,System.DateTime end)
    {
        bool flag = false;

        //取得时间中的时
        int now = time.Hour;
        int start_time = start.Hour;
        int end_time = end.Hour; 

        //取得时间中的分
        int now_minute = time.Minute;
        int start_minute = start.Minute;
        int end_minute = end.Minute;
        
        //设置了开始的时间为     11点30分
        //设置了结束的时间为     13点45分
        //设置当前的时间为          13点22分
        //首先：检查时是否被包含在内
        if(now>start_time && now < end_time)
        {
            flag = true;
        }else if(now == start_time)//假如值相等的话，比较分      这两台种情况，由于 设置内时间  时分秒都存在
        {
            // When now shares the start hour, the minute must be past the start minute. If end is
            // also in that hour, it must also be before the end minute; for example, with
            // 12:10–12:50, a time of 12:30 is inside and 12:55 is not.
            if(now_minute > start_minute && (now < end_time || now_minute < end_minute))//假如目前的分大于初始值分的话（同一小时结束时还要小于结束的分），时间处于内部
            {
                flag = true;
            }
        }else if(now == end_time)//假如值相等的话，比较分
        {
            // When now shares only the end hour, any minute before the end minute counts as
            // inside, and the end minute itself is outside.
            if (now_minute < end_minute)//假如目前的分小于目标时间的分的话，时间处于内部
            {
                flag = true;
            }
        }

        return flag;
    }

    /// <summary>
    /// Reruns Init so all three items are rebuilt from the current claim bits and
    /// PowerActivityInfo. While the panel stays shown, isCloseUIEff is still true, so no entrance
    /// effects start.
    /// </summary>
    public void GetSucced() 
    {        
        Init();
    }
}
