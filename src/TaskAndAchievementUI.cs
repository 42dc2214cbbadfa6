/*
 * Shows the task and achievement lists as two tabs. Entries in CoreDataManager.TaskInfo are split
 * by taskType, with 1 going to tasks and 2 to achievements. Each list is an NGUI UIWrapContent
 * that recycles its cells and calls TaskInitialize or AchievementInitialize with the realIndex
 * into the matching list. ShowUp activates the panel and calls Init, which rebuilds both lists,
 * plays the entrance effects once per show, shows the view selected by ViewType and fills the wrap
 * content. The tab buttons change ViewType and call Init again. Hide deactivates the panel and,
 * through ResetUI, destroys the effects and clears the flag that stops them from replaying.
 * ViewType is not reset on hide, so the last tab is still selected on the next show.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Timers;

public class TaskAndAchievementUI{

    GameObject m_ThisObj;
    UIItemManager m_UIItemManager;

    GameObject TaskViewObj;
    GameObject AchieveViewObj;

    GameObject[] CoinItemObj;

    /// <summary>
    /// Recycling lists; their onInitializeItem callbacks are attached by InitTaskView and
    /// InitAchievementView the first time each view is shown.
    /// </summary>
    UIWrapContent TaskWrapContent;
    UIWrapContent AchieveWrapContent;

    GameObject MainPageEffPa;
    GameObject BackBtnObj;
    GameObject BtnLObj;
    GameObject BtnFlagObj;
    GameObject BtnFlagEffPa;
    /// <summary>
    /// First child of MainPageEffPa, read right after UIEffect_004 in Init. Both view initializers
    /// set its Sprite_Title, so it must have been read before they run.
    /// </summary>
    GameObject EffTitleObj;

    /// <summary>
    /// Static task rows, kept in TaskInfo enumeration order. The index into each list is the
    /// realIndex passed by the wrap content.
    /// </summary>
    List<StaticTaskData> taskData;
    List<StaticTaskData> achievementData;

    /// <summary>
    /// Button positions saved in the constructor, before any effect has moved the buttons. They are
    /// passed to UIEffect_001 each time the entrance effects play.
    /// </summary>
    Vector3 BtnLObjPos;
    Vector3 BackBtnObjPos;

    /// <summary>
    /// realIndex of the most recent task cell that TaskInitialize filled.
    /// </summary>
    int lastRealIndex;

    enum eViewType
    {
        Task,
        Achievement,
    }

    /// <summary>
    /// Starts on the Task tab. Only TaskBtn and AchieveBtn change it, so it keeps its value across
    /// Hide and ShowUp.
    /// </summary>
    eViewType ViewType = eViewType.Task;

    public TaskAndAchievementUI()
    {
        m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UI/Mainscene/TaskAndAchievementUI"));
        m_UIItemManager = m_ThisObj.GetComponent<UIItemManager>();

        TaskViewObj = m_UIItemManager["Obj_TaskView"] as GameObject;
        AchieveViewObj = m_UIItemManager["Obj_AchieveView"] as GameObject;

        MainPageEffPa = m_UIItemManager["Obj_MainPageEffPa"] as GameObject;
        BackBtnObj = m_UIItemManager["Obj_BackBtn"] as GameObject;
        BtnLObj = m_UIItemManager["Obj_BtnL"] as GameObject;
        BtnFlagObj = m_UIItemManager["Obj_BtnFlag"] as GameObject;
        BtnFlagEffPa = m_UIItemManager["Obj_BtnFlagEffPa"] as GameObject;

        TaskWrapContent = (m_UIItemManager["Obj_TaskGrid"] as GameObject).GetComponent<UIWrapContent>();
        AchieveWrapContent = (m_UIItemManager["Obj_AchieveGrid"] as GameObject).GetComponent<UIWrapContent>();

        // Back and Bag both hide this panel before showing the next one, so ResetUI runs and the
        // effects play again on the next ShowUp.
        m_UIItemManager["Btn_Back"] = new EventDelegate(() =>
        {
            Hide();
            UIManager.GetUI<MainSceneBottomUI>().ShowUp();
        });
        m_UIItemManager["Btn_Bag"] = new EventDelegate(() =>
        {
            Hide();
            UIManager.GetUI<BagUI>().ShowUp();
        });
        m_UIItemManager["Btn_Task"] = new EventDelegate(() =>
        {
            TaskBtn();
        });
        m_UIItemManager["Btn_Achievement"] = new EventDelegate(() =>
        {
            AchieveBtn();
        });
        taskData = new List<StaticTaskData>();
        achievementData = new List<StaticTaskData>();
        // Splits TaskInfo by taskType: 1 goes to tasks and 2 to achievements. Any other type is
        // left out of both lists. Init repeats this split on every show.
        foreach (var task in CoreDataManager.TaskInfo)
        {
            StaticTaskData sData = CoreStaticDataManager.instance.GetTaskDataById(task.Key);
            if (sData.taskType == 1)
                taskData.Add(sData);
            else if (sData.taskType == 2)
                achievementData.Add(sData);
        }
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
    void Init()
    {
        taskData = new List<StaticTaskData>();
        achievementData = new List<StaticTaskData>();
        foreach (var task in CoreDataManager.TaskInfo)
        {
            StaticTaskData sData = CoreStaticDataManager.instance.GetTaskDataById(task.Key);
            if (sData.taskType == 1)
                taskData.Add(sData);
            else if (sData.taskType == 2)
                achievementData.Add(sData);
        }
        string TitleName = ViewType == eViewType.Task ? "img_mission_title_mission" : "img_mission_title_achievement";
        // Only the first Init after a show plays the entrance effects. Tab switches call Init
        // again while the flag is true, so they only swap the view and the title sprite.
        if(!isCloseUIEff)
        {
            isCloseUIEff = true;
            UIAnimationManager.Instance.UIEffect_001(BtnLObj, BackBtnObj, BtnLObjPos, BackBtnObjPos, new Vector3(-700, -850, 0), new Vector3(700, -850, 0));
            UIAnimationManager.Instance.UIEffect_004(MainPageEffPa, TitleName);
            UIAnimationManager.Instance.UIEffect_007(BtnFlagObj, BtnFlagEffPa, new Vector3(0, -1000, 0));
            EffTitleObj = MainPageEffPa.transform.GetChild(0).gameObject;
        }
        // Exactly one of the two views is active at a time, and only the visible list is refilled.
        switch (ViewType)
        {
            case eViewType.Task:
                TaskViewObj.SetActive(true);
                AchieveViewObj.SetActive(false);
                InitTaskView();
                break;
            case eViewType.Achievement:
                TaskViewObj.SetActive(false);
                AchieveViewObj.SetActive(true);
                InitAchievementView();
                break;
        }
    }
    bool isCloseUIEff = false;
    void ResetUI()
    {
        isCloseUIEff = false;
        UIAnimationManager.Instance.DestoryEffObj(MainPageEffPa);
        UIAnimationManager.Instance.DestoryEffObj(BtnFlagEffPa);
    }

    void TaskBtn()
    {
        // Tapping the tab that is already active returns early, so the list is not refilled and
        // its scroll is not reset.
        if (ViewType == eViewType.Task)
            return;
        ViewType = eViewType.Task;
        Init();
        
    }
    void AchieveBtn()
    {
        if (ViewType == eViewType.Achievement)
            return;
        ViewType = eViewType.Achievement;
        Init();
       
    }

    //任务
    void InitTaskView()
    {
        // Springs the view back to local position (0,210) with strength 8, so switching tabs or
        // reopening the panel starts from that position.
        SpringPanel.Begin(TaskViewObj, new Vector3(0, 210), 8);
        EffTitleObj.GetComponent<UIItemManager>()["Sprite_Title"] = "img_mission_title_mission";
        TaskWrapContent.SortBasedOnScrollMovement();
        // MaxIndex is the last valid realIndex; an empty list gives -1.
        TaskWrapContent.MaxIndex = taskData.Count - 1;
        // The callback is added only once. Later calls call WrapContent directly so the visible
        // cells are filled again from the rebuilt taskData, instead of adding TaskInitialize a
        // second time. mFirstTime is set to true on both paths.
        if (TaskWrapContent.onInitializeItem == null)
        {
            TaskWrapContent.mFirstTime = true;
            TaskWrapContent.onInitializeItem += TaskInitialize;
        }
        else
        {
            TaskWrapContent.mFirstTime = true;
            TaskWrapContent.WrapContent();
        }
    }
    void TaskInitialize(GameObject obj, int wrapIndx, int realIndex)
    {
        // The wrap content can hold more cells than there are rows, so any cell whose realIndex is
        // past the end of taskData is hidden.
        if (realIndex > taskData.Count - 1)
        {
            obj.SetActive(false);
            return;
        }
        obj.SetActive(true);
        UIItemManager uiItemManager = obj.GetComponent<UIItemManager>();
        // The first five rows slide in from x=1000 to their laid-out position over 0.3s, each
        // delayed by realIndex×0.1s. For example, row 3 starts after 0.3s. The target position is
        // saved before the cell is moved.
        if(realIndex < 5)
        {
            Vector3 pos = uiItemManager.transform.localPosition;
            uiItemManager.transform.localPosition = new Vector3(1000, uiItemManager.transform.localPosition.y, uiItemManager.transform.localPosition.z);
            TweenPosition tweenPosition = UITweener.Begin<TweenPosition>(uiItemManager.gameObject, 0.3f);
            tweenPosition.from = new Vector3(1000, uiItemManager.transform.localPosition.y, uiItemManager.transform.localPosition.z);
            tweenPosition.to = pos;
            tweenPosition.delay = realIndex * 0.1f;
        }
        StaticTaskData sTaskData = taskData[realIndex];
        uiItemManager["Label_Title"] = sTaskData.taskName;
        uiItemManager["Label_Description"] = sTaskData.description;
        uiItemManager["Label_BtnLabel"] = "领取";
        // The progress bar fill is progress divided by targetProgress, both read from the live
        // TaskInfo entry for this task.
        uiItemManager["FillAmt_Progress"] =CoreDataManager.TaskInfo[sTaskData.taskId].progress / CoreDataManager.TaskInfo[sTaskData.taskId].targetProgress;
        // The claim button's click listeners are cleared before a new handler may be added,
        // because recycled cells would otherwise keep the handler of a row they showed earlier.
        GameObject getBtn = uiItemManager["Obj_GetBtn"] as GameObject;
        (uiItemManager["Obj_GetBtn"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
        // The claim button is enabled only when progress equals targetProgress. In every other
        // case it is greyed out and its collider is turned off, so it cannot be clicked.
        if (CoreDataManager.TaskInfo[sTaskData.taskId].progress != CoreDataManager.TaskInfo[sTaskData.taskId].targetProgress)
        {
            getBtn.GetComponent<UISprite>().color = Color.gray;
            getBtn.GetComponentInChildren<UILabel>().color = Color.gray;
            getBtn.GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            getBtn.GetComponent<UISprite>().color = Color.white;
            getBtn.GetComponentInChildren<UILabel>().color = Color.white;
            getBtn.GetComponent<BoxCollider2D>().enabled = true;
            // The lambda captures this row's sTaskData, so a click sends the reward request for
            // the taskId shown in this cell.
            uiItemManager["Btn_Get"] = new EventDelegate(() =>
            {
                TaskMessageHandler.SendGetReward(sTaskData.taskId);
            });
        }
        GameObject obj_item;
        UIItemManager itemManager;
        // Reward slot 0 is shown only when rewardType1 is nonzero. It uses the same type-to-sprite
        // mapping as the sign-in panel, and any type not matched leaves the sprite name empty.
        if (sTaskData.rewardType1 != 0)
        {
            obj_item = uiItemManager["ItemObj_0"] as GameObject;
            obj_item.SetActive(true);
            itemManager = obj_item.GetComponent<UIItemManager>();
            string icon = string.Empty;
            if (sTaskData.rewardType1 == (int)eMallType.Coin)
                icon = "icon_common_gold";
            else if (sTaskData.rewardType1 == (int)eMallType.Power)
                icon = "icon_common_power";
            else if (sTaskData.rewardType1 == (int)eMallType.Energy)
                icon = "icon_common_strength";
            else if (sTaskData.rewardType1 == (int)eMallType.Item)
                icon = CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetItemByID(sTaskData.rewardId1).iconID).str_ResourceName;
            itemManager["Sprite_Icon"] = icon;
            itemManager["Label_Count"] = sTaskData.rewardNum1;
        }
        else
        {
            obj_item = uiItemManager["ItemObj_0"] as GameObject;
            obj_item.SetActive(false);
        }
        // Reward slot 1 follows the same rule using rewardType2, rewardId2 and rewardNum2.
        if (sTaskData.rewardType2 != 0)
        {
            obj_item = uiItemManager["ItemObj_1"] as GameObject;
            obj_item.SetActive(true);
            itemManager = obj_item.GetComponent<UIItemManager>();
            string icon = string.Empty;
            if (sTaskData.rewardType2 == (int)eMallType.Coin)
                icon = "icon_common_gold";
            else if (sTaskData.rewardType2 == (int)eMallType.Power)
                icon = "icon_common_power";
            else if (sTaskData.rewardType2 == (int)eMallType.Energy)
                icon = "icon_common_strength";
            else if (sTaskData.rewardType2 == (int)eMallType.Item)
                icon = CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetItemByID(sTaskData.rewardId2).iconID).str_ResourceName;
            itemManager["Sprite_Icon"] = icon;
            itemManager["Label_Count"] = sTaskData.rewardNum2;
        }
        else
        {
            obj_item = uiItemManager["ItemObj_1"] as GameObject;
            obj_item.SetActive(false);
        }

        lastRealIndex = realIndex;
    }

    //成就
    void InitAchievementView()
    {
        // Matches InitTaskView, but uses the achievement view, its title sprite,
        // AchieveWrapContent and achievementData.
        SpringPanel.Begin(AchieveViewObj, new Vector3(0, 210), 8);
        EffTitleObj.GetComponent<UIItemManager>()["Sprite_Title"] = "img_mission_title_achievement";
        AchieveWrapContent.SortBasedOnScrollMovement();
        AchieveWrapContent.MaxIndex = achievementData.Count - 1;
        if (AchieveWrapContent.onInitializeItem == null)
        {
            AchieveWrapContent.mFirstTime = true;
            AchieveWrapContent.onInitializeItem += AchievementInitialize;
        }
        else
        {
            AchieveWrapContent.mFirstTime = true;
            AchieveWrapContent.WrapContent();
        }
    }
    void AchievementInitialize(GameObject obj, int wrapIndx, int realIndex)
    {
        // A realIndex of achievementData.Count or more hides the cell; this is the same bound as
        // the task check.
        if (realIndex >= achievementData.Count)
        {
            obj.SetActive(false);
            return;
        }
        obj.SetActive(true);
        UIItemManager uiItemManager = obj.GetComponent<UIItemManager>();
        // Plays the same staggered slide-in from x=1000 for the first five achievement rows.
        if (realIndex < 5)
        {
            Vector3 pos = uiItemManager.transform.localPosition;
            uiItemManager.transform.localPosition = new Vector3(1000, uiItemManager.transform.localPosition.y, uiItemManager.transform.localPosition.z);
            TweenPosition tweenPosition = UITweener.Begin<TweenPosition>(uiItemManager.gameObject, 0.3f);
            tweenPosition.from = new Vector3(1000, uiItemManager.transform.localPosition.y, uiItemManager.transform.localPosition.z);
            tweenPosition.to = pos;
            tweenPosition.delay = realIndex * 0.1f;
        }
        StaticTaskData sAchievementData = achievementData[realIndex];
        uiItemManager["Label_Title"] = sAchievementData.taskName;
        uiItemManager["Label_Description"] = sAchievementData.description;
        uiItemManager["Label_BtnLabel"] = "领取";
        // The fill uses the live TaskInfo entry. The next line clears the recycled button's old
        // listeners before the claim state is applied.
        uiItemManager["FillAmt_Progress"] = CoreDataManager.TaskInfo[sAchievementData.taskId].progress / CoreDataManager.TaskInfo[sAchievementData.taskId].targetProgress;
        (uiItemManager["Obj_GetBtn"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
        GameObject getBtn = uiItemManager["Obj_GetBtn"] as GameObject;
        // The claim button is enabled, with a handler for this achievement's taskId, only when
        // progress equals targetProgress.
        if (CoreDataManager.TaskInfo[sAchievementData.taskId].progress != CoreDataManager.TaskInfo[sAchievementData.taskId].targetProgress)
        {
            getBtn.GetComponent<UISprite>().color = Color.gray;
            getBtn.GetComponentInChildren<UILabel>().color = Color.gray;
            getBtn.GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            getBtn.GetComponent<UISprite>().color = Color.white;
            getBtn.GetComponentInChildren<UILabel>().color = Color.white;
            getBtn.GetComponent<BoxCollider2D>().enabled = true;
            uiItemManager["Btn_Get"] = new EventDelegate(() =>
            {
                TaskMessageHandler.SendGetReward(sAchievementData.taskId);
            });
        }
        GameObject obj_item;
        UIItemManager itemManager;
        // Shows or hides the two reward slots by rewardType1 and rewardType2, just as
        // TaskInitialize does.
        if (sAchievementData.rewardType1 != 0)
        {
            obj_item = uiItemManager["ItemObj_0"] as GameObject;
            obj_item.SetActive(true);
            itemManager = obj_item.GetComponent<UIItemManager>();
            string icon = string.Empty;
            if (sAchievementData.rewardType1 == (int)eMallType.Coin)
                icon = "icon_common_gold";
            else if (sAchievementData.rewardType1 == (int)eMallType.Power)
                icon = "icon_common_power";
            else if (sAchievementData.rewardType1 == (int)eMallType.Energy)
                icon = "icon_common_strength";
            else if (sAchievementData.rewardType1 == (int)eMallType.Item)
                icon =  CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetItemByID(sAchievementData.rewardId1).iconID).str_ResourceName;
            itemManager["Sprite_Icon"] = icon;
            itemManager["Label_Count"] = sAchievementData.rewardNum1;
        }
        else
        {
            obj_item = uiItemManager["ItemObj_0"] as GameObject;
            obj_item.SetActive(false);
        }
        if (sAchievementData.rewardType2 != 0)
        {
            obj_item = uiItemManager["ItemObj_1"] as GameObject;
            obj_item.SetActive(true);
            itemManager = obj_item.GetComponent<UIItemManager>();
            string icon = string.Empty;
            if (sAchievementData.rewardType2 == (int)eMallType.Coin)
                icon = "icon_common_gold";
            else if (sAchievementData.rewardType2 == (int)eMallType.Power)
                icon = "icon_common_power";
            else if (sAchievementData.rewardType2 == (int)eMallType.Energy)
                icon = "icon_common_strength";
            else if (sAchievementData.rewardType2 == (int)eMallType.Item)
                icon = CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetItemByID(sAchievementData.rewardId2).iconID).str_ResourceName;
            itemManager["Sprite_Icon"] = icon;
            itemManager["Label_Count"] = sAchievementData.rewardNum2;
        }
        else
        {
            obj_item = uiItemManager["ItemObj_1"] as GameObject;
            obj_item.SetActive(false);
        }
    }
    
}
