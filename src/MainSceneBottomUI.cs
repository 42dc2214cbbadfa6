/*
 * Bottom bar of the main scene, with store, battle, heroes and market buttons and a 3D preview of
 * the selected role. It keeps a list of owned roles (bag entries with a nonzero id) and an index
 * into that list. The left and right buttons or a horizontal swipe move the index, and each change
 * runs Init, which rebuilds the preview and writes the choice to CoreDataManager.SelectedRoleData.
 * ShowUp may pop a random gift pack, requests card and pack info, activates the panel and runs
 * Init. Entry effects play only while isInThisView is false, and Hide resets that flag. Clicking
 * the model plays its click animation.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 主场景下方按钮界面
/// </summary>
public class MainSceneBottomUI
{
    /// <summary>
    /// Swipe threshold in pixels: a twelfth of the screen width at construction, using integer
    /// division, so a 1920-pixel-wide screen gives 160.
    /// </summary>
    private float m_Distance = Screen.width / 12;
    /// <summary>
    /// 该页面是否被开启过
    /// </summary>
    public bool isInThisView = false;

    /// <summary>
    /// 当前选中的角色
    /// </summary>
    RoleData CurrRole;

    /// <summary>
    /// 当前用于显示的角色模型
    /// </summary>
    RoleCtrl CurrRoleCtrl;

    //--------------私有属性-----------------
    GameObject m_ThisObj;
    UIItemManager m_UIItemManager;

    GameObject StoreBtnObj;
    GameObject heroBtnObj;
    GameObject StartBtnObj;
    GameObject BattleBtnObj;
    GameObject BattleBtnEffPa;
    GameObject StartBtnEffPa;
    AudioSource audioSource;

    /// <summary>
    /// Position of CurrRole within OwnedRoles. NextCharacter and LastCharacter keep it within
    /// 0..Count-1 and never wrap around.
    /// </summary>
    private int roleIndex = 0;

    /// <summary>
    /// Pointer x recorded at drag start and moved forward each time a swipe fires.
    /// </summary>
    private float StartPos_X = 0;
    private float OverPos_X = 0;

    /// <summary>
    /// Rebuilt from the role bag by ReturnOwnedRole in the constructor and on every Init, so roles
    /// gained in the meantime appear.
    /// </summary>
    List<S2C_RoleBagData> OwnedRoles;

    public GameObject RoleModPa;
    Vector3 StoreBtnObjPos;
    Vector3 heroBtnObjPos;
    Vector3 BattleBtnObjPos;
    Vector3 StartBtnObjPos;


    public GameObject StartBtn;

    /// <summary>
    /// Set once a drag has switched roles, so a single drag changes the role at most once until
    /// StartDrag clears the flag.
    /// </summary>
    bool isSlide;

    //--------------构造函数-----------------
    public MainSceneBottomUI()
    {
        // With no stored selection the first owned role is chosen, and the result is stored back
        // into SelectedRoleData below.
        OwnedRoles = ReturnOwnedRole();
        if (CoreDataManager.SelectedRoleData == null)
        {
            CurrRole = new RoleData(OwnedRoles[0]);
        }
        else
        {
            CurrRole = CoreDataManager.SelectedRoleData;
        }
        // ReturnIndex matches by roleId, whereas Init later matches by id.
        roleIndex = ReturnIndex();

        CoreDataManager.SelectedRoleData = CurrRole;

        // RoleModPa is found by name in the scene, so that object must exist when this panel is
        // built.
        RoleModPa = GameObject.Find("RoleModPa");

        GameObject main = Resources.Load<GameObject>("UI/Mainscene/MainSceneBottomUI");
        m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), main);
        m_UIItemManager = m_ThisObj.GetComponent<UIItemManager>();
        StoreBtnObj = m_UIItemManager["Obj_StoreBtn"] as GameObject;
        heroBtnObj = m_UIItemManager["Obj_HeroBtn"] as GameObject;
        StartBtnObj = m_UIItemManager["Obj_StartBtn"] as GameObject;
        BattleBtnObj = m_UIItemManager["Obj_BattleBtn"] as GameObject;
        BattleBtnEffPa = m_UIItemManager["Obj_BattlePa"] as GameObject;
        StartBtnEffPa = m_UIItemManager["Obj_StartPa"] as GameObject;
        StartBtn = m_UIItemManager["Obj_Start"] as GameObject;
        m_UIItemManager["Btn_Store"] = new EventDelegate(delegate()
        {
            Store();
        });

        m_UIItemManager["Btn_Battle"] = new EventDelegate(delegate()
        {
            // Stopping the main camera's coroutines before opening the battle map halts any camera
            // animation still running, such as the one LoginSuccess starts.
            GameManager.instance.mainCamera.StopAllCoroutines();
            Battle();
        });

        m_UIItemManager["Btn_Heros"] = new EventDelegate(delegate()
        {
            Heros();
        });
        m_UIItemManager["Btn_Start"] = new EventDelegate(delegate()
        {
            Start();
        });
        // Drag start and drag updates feed the swipe detection in StartDrag and OverDrag.
        m_UIItemManager["StartDrag"] = new EventDelegate(delegate()
        {
            StartDrag();
        });

        m_UIItemManager["OnDrag"] = new EventDelegate(delegate()
        {
            OverDrag();
        });

        m_UIItemManager["Btn_ClickHero"] = new EventDelegate(delegate()
        {
            ClickRole();
        });

        m_UIItemManager["Btn_Left"] = new EventDelegate(delegate()
        {
            LastCharacter();
        });

        m_UIItemManager["Btn_Right"] = new EventDelegate(delegate()
        {
            NextCharacter();
        });


        // A separate GameObject holds the AudioSource that ShowRoleMod uses for each role's entry
        // sound.
        GameObject soundEffect = new GameObject("Sound_" + "Hero");
        audioSource = soundEffect.AddComponent<AudioSource>();

        //特效原件位置
        StoreBtnObjPos = StoreBtnObj.transform.localPosition;
        heroBtnObjPos = heroBtnObj.transform.localPosition;
        BattleBtnObjPos = BattleBtnObj.transform.localPosition;
        StartBtnObjPos = StartBtnObj.transform.localPosition;
    }
    //--------------私有方法-----------------

    /// <summary>
    /// 开启
    /// </summary>
    public void ShowUp()
    {
        // If the panel is already open, returning here keeps the pack popup and the info requests
        // from repeating.
        if (isInThisView)
        {
            return;
        }
        // A gift pack is offered only when the play count exceeds the count at the last offer,
        // IsFirstLogin is 1 and the pack list is not empty. Style 2 needs at least 5 plays and
        // style 3 at least 2. An offer records the current play count, so the next one waits for
        // another play. For example, style 3 with 2 plays and 0 recorded gives an offer and
        // records 2.
        if (CoreDataManager.Instance.PopPackShowCount < CoreDataManager.Instance.GamePlayTimes
            && CoreDataManager.Instance.IsFirstLogin==1
          && CoreDataManager.Instance.PackgeIdRandomLst.Count > 0)
        {
            if (SDKSwitch.Instance.GiftPackgePopStyle == 2)
            {
                if (CoreDataManager.Instance.GamePlayTimes >= 5)
                {
                    CoreDataManager.Instance.PopPackShowCount = CoreDataManager.Instance.GamePlayTimes;
                    // Random.Range with int arguments excludes the maximum, so index is always a
                    // valid list position.
                    int index = UnityEngine.Random.Range(0, CoreDataManager.Instance.PackgeIdRandomLst.Count);
                    UIManager.GetUI<PopPackGift>().ShowUp(CoreDataManager.Instance.PackgeIdRandomLst[index]);
                }
            }
            else if (SDKSwitch.Instance.GiftPackgePopStyle == 3)
            {
                if (CoreDataManager.Instance.GamePlayTimes >= 2)
                {
                    CoreDataManager.Instance.PopPackShowCount = CoreDataManager.Instance.GamePlayTimes;
                  
                        int index = UnityEngine.Random.Range(0, CoreDataManager.Instance.PackgeIdRandomLst.Count);
                        UIManager.GetUI<PopPackGift>().ShowUp(CoreDataManager.Instance.PackgeIdRandomLst[index]);
               
                }
            }
         
        }
        //获取月卡信息
        MallMessageHandler.GetMonthCardInfo();
        //获取体力包信息
        MallMessageHandler.GetPowerACInfo();
        //获取钻石包信息
        MallMessageHandler.GetRMBACInfo();
        MallMessageHandler.GetECACInfo();

        m_ThisObj.SetActive(true);
        UIManager.GetUI<MainSceneTopUI>().CtrlFloatBtsShow(true);
        Init();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void Hide()
    {
        UIManager.GetUI<MainSceneTopUI>().CtrlFloatBtsShow(false);
        m_ThisObj.SetActive(false);
        ReSetUI();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        
        OwnedRoles = ReturnOwnedRole();
        // Finds CurrRole by id in the fresh list and rebuilds CurrRole from that entry, so the
        // preview reflects current bag data.
        roleIndex = OwnedRoles.FindIndex(x => x.id == CurrRole.id);
        CurrRole = new RoleData(OwnedRoles[roleIndex]);
        ShowRoleMod();
        UIManager.GetUI<MainSceneTopUI>().ReInitLabel();
        // Role switches also call Init, so this guard keeps them from replaying the entry effects.
        if (!isInThisView)
        {
            isInThisView = true;
            //特效
            UIAnimationManager.Instance.UIEffect_001(StoreBtnObj, heroBtnObj, StoreBtnObjPos, heroBtnObjPos,
                  new Vector3(-700, -850, 0), new Vector3(700, -850, 0), 0);
            UIAnimationManager.Instance.UIEffect_002(BattleBtnObj, BattleBtnObjPos, BattleBtnEffPa, new Vector3(0, -1000, 0), 0);
            UIAnimationManager.Instance.UIEffect_003(StartBtnObj, StartBtnObjPos, StartBtnEffPa, new Vector3(0, -1000, 0), 0.2f);
            m_UIItemManager.StartCoroutine(UIAnimationManager.Instance.UIEffect_006(BattleBtnEffPa, new Vector3(-220, -60, 0), new Vector3(220, -60, 0), UIAnimationManager.PipeType._01, 10, 0.4f));
            m_UIItemManager.StartCoroutine(UIAnimationManager.Instance.UIEffect_006(StartBtnEffPa, new Vector3(-270, -130, 0), new Vector3(270, -130, 0), UIAnimationManager.PipeType._03, 0.7f));
            m_UIItemManager.StartCoroutine(UIAnimationManager.Instance.UIEffect_006(StartBtnEffPa, new Vector3(-300, -140, 0), new Vector3(300, -140, 0), UIAnimationManager.PipeType._02, 0.8f));
        }
        
    }

    /// <summary>
    /// 清空缓存的UI信息
    /// </summary>
    public void ReSetUI()
    {
        // Clearing the flag lets the next ShowUp run in full and replay the entry effects.
        isInThisView = false;
    
        UIAnimationManager.Instance.DestoryEffObj(BattleBtnEffPa);
        UIAnimationManager.Instance.DestoryEffObj(StartBtnEffPa);
    }

    /// <summary>
    /// 进入采矿界面
    /// </summary>
    public void Store()
    {
        Hide();
        UIManager.GetUI<MainStoreUI>().ShowUp();
    }
    /// <summary>
    /// 战斗
    /// </summary>
    public void Battle()
    {
        // Battle hides every UI through UIManager, not only this panel.
        UIManager.HideAllUI();
        UIManager.GetUI<BattleMapUI>().ShowUp();
    }
    /// <summary>
    /// 英雄界面
    /// </summary>
    public void Heros()
    {

        Hide();
        UIManager.GetUI<RoleInfoUI>().ShowUp();


    }

    public void Start()
    {
        Hide();
        UIManager.GetUI<MarketViewUI>().ShowUp();

    }

    /// <summary>
    /// 返回当前英雄的index
    /// </summary>
    private int ReturnIndex()
    {
        int Index = 0;
        // Without a match Index stays 0; with several matches the last one wins.
        for (int i = 0; i < OwnedRoles.Count; i++)
        {
            if (CurrRole.roleId == OwnedRoles[i].roleId)
            {
                Index = i;
            }
        }
        return Index;
    }

    private void StartDrag()
    {
        StartPos_X = UICamera.lastEventPosition.x;
        isSlide = false;
    }

    private void OverDrag()
    {
        if (isSlide)
        {
            return;
        }
        OverPos_X = UICamera.lastEventPosition.x;
        // A rightward swipe of at least m_Distance selects the previous role, and a leftward one
        // the next. With m_Distance 160, moving from x 500 to 680 selects the previous role.
        if (OverPos_X - StartPos_X >= m_Distance)
        {
            isSlide = true;
            StartPos_X = OverPos_X;
            LastCharacter();
        }
        else if (StartPos_X - OverPos_X >= m_Distance)
        {
            isSlide = true;
            StartPos_X = OverPos_X;
            NextCharacter();
        }
    }

    private void NextCharacter()
    {
        // Stops at either end instead of wrapping, and with a single role nothing changes.
        if (OwnedRoles.Count == 1)
        {
            return;
        }
        if (roleIndex == OwnedRoles.Count - 1)
            return;
        roleIndex++;
        CurrRole = new RoleData(OwnedRoles[roleIndex]);
        Init();
    }

    private void LastCharacter()
    {
        if (OwnedRoles.Count == 1)
        {
            return;
        }
        if (roleIndex == 0)
            return;
        roleIndex--;
        CurrRole = new RoleData(OwnedRoles[roleIndex]);
        Init();
    }

    private void ShowRoleMod()
    {
        // Clears effect objects under RoleModPa and resets its position before the new model is
        // added.
        UIAnimationManager.Instance.DestoryEffObj(RoleModPa);
        RoleModPa.transform.position = new Vector3(0, 0, -13);
        // Each preview change records the selection globally, so other screens read the role shown
        // here.
        CoreDataManager.SelectedRoleData = CurrRole;

        RoleModPa.SetActive(true);

        string modeName = CoreStaticDataManager.instance.GetResourceById(CurrRole.staticData.modId).str_ResourceName;
        // Only one model exists at a time, because the previous one is destroyed before the new
        // one is added as a child.
        if (CurrRoleCtrl != null)
        {
            GameObject.Destroy(CurrRoleCtrl.gameObject);
        }

        CurrRoleCtrl = NGUITools.AddChild(RoleModPa, ResourcesManager.GetResoure<RoleCtrl>(ResourcesType.Role, modeName).gameObject).
                            GetComponent<RoleCtrl>();

        CurrRoleCtrl.dustEffect.Stop();
        SoundManager.instance.PlaySound(CoreStaticDataManager.instance.GetRoleByID(CurrRole.roleId).intoAudioID, audioSource);
        // Plays the entry animation once, then loops the idle animation from its completion
        // callback.
        CurrRoleCtrl.animCtrl.AnimPlayOnce(CoreStaticDataManager.instance.GetRoleByID(CurrRole.roleId).sceneIntoACTID, delegate()
        {
            CurrRoleCtrl.animCtrl.AnimPlay(CoreStaticDataManager.instance.GetRoleByID(CurrRole.roleId).idleActId, 1, WrapMode.Loop);
        });

    }

    private void ClickRole()
    {
        RaycastHit hit;
        // Casts a ray from the main camera through the last pointer position; only hits on
        // RoleModPa's layer count.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(UICamera.lastEventPosition.x, UICamera.lastEventPosition.y, 20)), out hit))
        {
            if (hit.collider.gameObject.layer != RoleModPa.layer)
            {
                return;
            }
            // Stops the animation coroutines so an entry or earlier click animation is cut off
            // before the click animation plays, which then returns to idle.
            CurrRoleCtrl.animCtrl.StopAllCoroutines();
            CurrRoleCtrl.animCtrl.AnimPlayOnce(CoreStaticDataManager.instance.GetRoleByID(CurrRole.roleId).clickACTID, delegate()
            {
                CurrRoleCtrl.animCtrl.AnimPlay(CoreStaticDataManager.instance.GetRoleByID(CurrRole.roleId).idleActId, 1, WrapMode.Loop);
            });
        }
    }



    private List<S2C_RoleBagData> ReturnOwnedRole()
    {
        // Bag entries with id 0 count as not owned and are left out; the order follows rolesBack.
        List<S2C_RoleBagData> OwnedRolesList = new List<S2C_RoleBagData>();
        foreach (S2C_RoleBagData roleData in CoreDataManager.RoleBack.rolesBack)
        {
            if (roleData.id != 0)
            {
                OwnedRolesList.Add(roleData);
            }
        }
        return OwnedRolesList;
    }
}
