/*
 * Runs a character info screen. It instantiates a UI prefab under the UI root, looks up its child
 * objects by key through a UIItemManager, and wires its button and drag events to handlers. ShowUp
 * calls Init, which reloads the role at roleIndex from the role bag, spawns its model and shows
 * one of three panels: unlock/buy for an unowned role, level-up, or star-up once the level reaches
 * the cap for the current star count. One action button dispatches on btnType to send a buy,
 * level-up or star-up request, and the success callbacks refresh the view. isSameRole decides
 * whether panels replay their entry animations or just update values in place.
 */
using UnityEngine;
using System.Collections;
public class RoleInfoUI
{
    /// <summary>
    /// Number of star slots; each star array is filled from the first MaxStar entries of its object
    /// list.
    /// </summary>
    private const int MaxStar = 5;
    /// <summary>
    /// Number of material slots in the star-up panel; StarUpView fills one slot for each non-zero
    /// MaterialCount01..05.
    /// </summary>
    private const int MaxMaterial=5;
    /// <summary>
    /// Set true once the bottom buttons and their effects have played their entry animations;
    /// ResetUI clears it so the next ShowUp plays them again.
    /// </summary>
    public bool IsInThisView = false;
    private RoleData CurrRole;
    /// <summary>
    /// Set true by Btn and cleared by Hide, NextCharacter and LastCharacter. While true, the views
    /// write new values directly instead of restarting entry animations.
    /// </summary>
    private bool isSameRole = false;
    /// <summary>
    /// Chosen by Init, LevelUpView and LevelUpBtn. It is read by Btn for dispatch and by
    /// RoleInfoView for the fight-force delta label.
    /// </summary>
    private eBtnType btnType;
    /// <summary>
    /// Index into CoreDataManager.RoleBack.rolesBack. Hide does not reset it, so the screen reopens
    /// on the last viewed role. Next and Last keep it within 0..Length-1.
    /// </summary>
    private int roleIndex=0;
    /// <summary>
    /// Evaluated when the object is created, before the constructor body runs. The bottom UI's
    /// container is reused as the parent of every spawned role model.
    /// </summary>
    public GameObject RoleModPa = UIManager.GetUI<MainSceneBottomUI>().RoleModPa;
    /// <summary>
    /// Set by ShowRoleMod. StarUpSuccess and LevelUpSuccess play effects and animations on it, so a
    /// model must have been spawned through ShowUp first.
    /// </summary>
    RoleCtrl currRoleCtrl;
    //UIItemManager
    private GameObject m_ThisObj;
    private UIItemManager m_uiItemManager;

    //引用
    private GameObject UnlockViewObj;
    private GameObject LevelViewObj;
    private GameObject StarViewObj;

    /// <summary>
    /// Screen x of the drag anchor and of the latest drag point. The anchor moves to the current
    /// point after each role switch.
    /// </summary>
    private float StartPos_X, OverPos_X;
    private GameObject[] CurrStarObjs;
    /// <summary>
    /// StarsObj holds the lit stars and StarBgObjs holds their backgrounds; both are indexed
    /// 0..MaxStar-1.
    /// </summary>
    private GameObject[] StarBgObjs;
    private GameObject[] StarsObj;
    /// <summary>
    /// MaterialObjsPa holds the slot parents. MaterialObjs holds the MaterialItem instances created
    /// once under them and then reused by StarUpView.
    /// </summary>
    private GameObject[] MaterialObjsPa;
    private GameObject[] MaterialObjs;
    private GameObject UnlockViewObj_BG;
    private GameObject LevelViewObj_BG;
    private GameObject StarViewObj_BG;
    private GameObject StarObj;
    private GameObject UnlockViewObj_InfoValue;
    private GameObject UnlockViewObj_InfoBar;
    private GameObject MaterialsoObj;
    private GameObject MaxObj;


    private GameObject StarUpObj;
    private GameObject PriceObj;
    private GameObject LevelUpObj;
    private GameObject StoreBtnEffPa;
    private GameObject StoreBtnObj;
    private GameObject BuyBtnEffPa;
    private GameObject BuyBtnObj;
    private GameObject BackBtnObj;
    private GameObject BtnLObj;
    /// <summary>
    /// Local positions recorded once in the constructor. They are passed, together with their
    /// objects, to the animation helpers.
    /// </summary>
    private Vector3 BtnLObjPos, BackBtnObjPos, StoreBtnObjPos, BuyBtnObjPos;
    private Vector3 RoleInfoView_LinePos,
        HP_TitlePos,
        FF_TitlePos,
        Atk_TitlePos,
        LvUp_TitlePos,
        StarUp_TitlePos,
        BuyView_TitlePos;
    /// <summary>
    /// Handles of running coroutines. Each is stopped before a new animation of the same kind is
    /// started on the same objects.
    /// </summary>
    IEnumerator hpAnim, atkAnim, ffAnim,starsAnim,starBgsAnim,materialsAnim;
    /// <summary>
    /// Latched after a drag switches roles, so one gesture switches at most one role until the next
    /// DragStart.
    /// </summary>
    bool isSlide;
    /// <summary>
    /// Minimum horizontal drag in pixels that switches roles. Integer division applies, so a
    /// 1920-pixel-wide screen gives 160.
    /// </summary>
    float m_Distance = Screen.width /12;
    /// <summary>
    /// Starts on the role at index 0 of rolesBack, so the bag must hold at least one role. It
    /// instantiates the prefab, caches references by key, registers the event handlers and creates
    /// one MaterialItem per material slot.
    /// </summary>
    public RoleInfoUI()
    {
        CurrRole = new RoleData(CoreDataManager.RoleBack.rolesBack[0]);
        GameObject obj = Resources.Load<GameObject>("UI/Mainscene/RoleInfoUI");

        m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), obj);
        m_uiItemManager = m_ThisObj.GetComponent<UIItemManager>();
        MaxObj = m_uiItemManager["Obj_MAX"] as GameObject;
        StarUpObj = m_uiItemManager["Obj_StarUp"] as GameObject;
        LevelUpObj = m_uiItemManager["Obj_LevelUp"] as GameObject;
        UnlockViewObj = m_uiItemManager["Obj_UnlockView"] as GameObject;
        LevelViewObj = m_uiItemManager["Obj_LevelUpView"] as GameObject;
        StarViewObj = m_uiItemManager["Obj_StarUpView"] as GameObject;
        StoreBtnEffPa = m_uiItemManager["Obj_StoreBtnEffPa"] as GameObject;
        StoreBtnObj = m_uiItemManager["Obj_StoreBtn"] as GameObject;
        BuyBtnObj = m_uiItemManager["Obj_BuyBtn"] as GameObject;
        BuyBtnEffPa = m_uiItemManager["Obj_BuyBtnEffPa"] as GameObject;
        BackBtnObj = m_uiItemManager["Obj_BackBtn"] as GameObject;
        BtnLObj = m_uiItemManager["Obj_BtnL"] as GameObject;

        UnlockViewObj_BG = m_uiItemManager["Obj_UnlockView_BG"] as GameObject;
        LevelViewObj_BG = m_uiItemManager["Obj_LevelUpView_BG"] as GameObject;
        StarViewObj_BG = m_uiItemManager["Obj_StarUpView_BG"] as GameObject;
        StarObj = m_uiItemManager["Obj_Star"] as GameObject;
        MaterialsoObj=m_uiItemManager["Obj_Materials"] as GameObject;
        UnlockViewObj_InfoValue = m_uiItemManager["Obj_InfoView_InfoValue"] as GameObject;
        UnlockViewObj_InfoBar = m_uiItemManager["Obj_InfoView_InfoBar"] as GameObject;

        // Back, Bag and Store each show another UI and then call Hide, which clears isSameRole and
        // the button effects.
        m_uiItemManager["Btn_Back01"] = new EventDelegate(delegate ()
        {
            UIManager.GetUI<MainSceneBottomUI>().ShowUp();
            Hide();
        });
        m_uiItemManager["Btn_Bag"] = new EventDelegate(delegate ()
        {
            UIManager.GetUI<BagUI>().ShowUp();
            Hide();
        });
        m_uiItemManager["Btn_Left"] = new EventDelegate(delegate ()
        {
            LastCharacter();
        });
        m_uiItemManager["Btn_Right"] = new EventDelegate(delegate ()
        {
            NextCharacter();
        });
        m_uiItemManager["Btn_Buy"] = new EventDelegate(delegate ()
        {
            Btn();
        });
        m_uiItemManager["Btn_Store"] = new EventDelegate(delegate ()
        {
            UIManager.GetUI<MainStoreUI>().ShowUp();
           Hide();
        });
        m_uiItemManager["DragStart"] = new EventDelegate(delegate ()
        {
            StartDrag();
        });
        m_uiItemManager["OnDrag"] = new EventDelegate(delegate ()
        {
            OverDrag();
        });

        // Each named object list ("CurrStar", "StarBg", "Stars", "Materials") must hold at least
        // MaxStar or MaxMaterial entries for these loops.
        CurrStarObjs = new GameObject[MaxStar];
        StarBgObjs = new GameObject[MaxStar];
        StarsObj = new GameObject[MaxStar];
        MaterialObjsPa = new GameObject[MaxMaterial];
        MaterialObjs = new GameObject[MaxMaterial];
        for (int i = 0; i < MaxStar; i++)
        {
            CurrStarObjs[i] = m_uiItemManager.GetObjects("CurrStar").GetValue(i) as GameObject;
            StarBgObjs[i] = m_uiItemManager.GetObjects("StarBg").GetValue(i) as GameObject;
            StarsObj[i] = m_uiItemManager.GetObjects("Stars").GetValue(i) as GameObject;
            
        }

        for (int i = 0; i < MaxMaterial; i++)
        {
            MaterialObjsPa[i] = m_uiItemManager.GetObjects("Materials").GetValue(i) as GameObject;
            MaterialObjs[i] = NGUITools.AddChild(MaterialObjsPa[i], Resources.Load<GameObject>("UI/Items/MaterialItem"));
        }

        // Capture the layout positions before any animation moves these objects.
        BtnLObjPos = BtnLObj.transform.localPosition;
        BackBtnObjPos = BackBtnObj.transform.localPosition;
        StoreBtnObjPos = StoreBtnObj.transform.localPosition;
        BuyBtnObjPos = BuyBtnObj.transform.localPosition;
        RoleInfoView_LinePos = (m_uiItemManager["Obj_RoleInfoView_Title"] as GameObject).transform.localPosition;
        HP_TitlePos = (m_uiItemManager["Obj_HP_Title"] as GameObject).transform.localPosition;
        Atk_TitlePos = (m_uiItemManager["Obj_Atk_Title"] as GameObject).transform.localPosition;
        FF_TitlePos = (m_uiItemManager["Obj_FF_Title"] as GameObject).transform.localPosition;
        LvUp_TitlePos = (m_uiItemManager["Obj_LvUpView_Title"] as GameObject).transform.localPosition;
        StarUp_TitlePos = (m_uiItemManager["Obj_StarUpView_Title"] as GameObject).transform.localPosition;
        BuyView_TitlePos = (m_uiItemManager["Obj_BuyView_Title"] as GameObject).transform.localPosition;
        
    }
    /// <summary>
    /// Activates the prefab before Init so coroutines can start on m_uiItemManager.
    /// </summary>
    public void ShowUp()
    {
        m_ThisObj.SetActive(true);
        Init();
    }
    /// <summary>
    /// Clearing isSameRole makes the next ShowUp replay the panel animations. ResetUI makes it
    /// replay the bottom-button animations.
    /// </summary>
    public void Hide()
    {
        m_ThisObj.SetActive(false);
        isSameRole = false;
        ResetUI();
    }
    /// <summary>
    /// Removes the effect objects under both button effect parents, and clears IsInThisView so Init
    /// plays the bottom-button entry effects again.
    /// </summary>
    private void ResetUI()
    {
        IsInThisView = false;
        UIAnimationManager.Instance.DestoryEffObj(StoreBtnEffPa);
        UIAnimationManager.Instance.DestoryEffObj(BuyBtnEffPa);
    }
    /// <summary>
    /// Reloads CurrRole from rolesBack[roleIndex] on every call, then updates the model, the panel,
    /// the stars and the stat bars. The star coroutines are stopped first so an unfinished
    /// animation from the previous role cannot keep toggling stars.
    /// </summary>
    private void Init()
    {
        CurrRole = new RoleData(CoreDataManager.RoleBack.rolesBack[roleIndex]);
        if (starsAnim != null)m_uiItemManager.StopCoroutine(starsAnim);
        if (starBgsAnim != null) m_uiItemManager.StopCoroutine(starBgsAnim);
        ShowRoleMod();
        // Unowned role: shows the buy panel, hides all stars and takes the price and currency from
        // the role itself.
        if (!CurrRole.isGet)
        {
            UnlockViewObj.SetActive(true);
            LevelViewObj.SetActive(false);
            StarViewObj.SetActive(false);
            StarUpObj.SetActive(false);
            LevelUpObj.SetActive(true);
            MaxObj.SetActive(false);
            foreach (GameObject obj in StarsObj)
            {
                obj.SetActive(false);
            }
            foreach (GameObject obj in StarBgObjs)
            {
                obj.SetActive(false);
            }
            m_uiItemManager["Sprite_CurrencyIcon"]=new UIIconData().IconSpriteName(0,(eMallType)CurrRole.priceType);
            m_uiItemManager["Sprite_InfoView_Title"] = "img_charactor_word_unlock";
            m_uiItemManager["Label_Price"] = CurrRole.price;
                    m_uiItemManager["Label_UnlockContent"] = CurrRole.UnlockConditionLabel;
                 
            btnType = eBtnType.Buy;
            // Returning here exits Init entirely, so on a repeat refresh of an unowned role
            // RoleInfoView and the bottom-button effects are skipped.
            if (isSameRole) return;
            UIAnimationManager.Instance.Effect_RoleInfo(UnlockViewObj, m_uiItemManager["Obj_BuyView_Line"] as GameObject,
            m_uiItemManager["Obj_BuyView_Title"] as GameObject, BuyView_TitlePos);
        }
        else
        {
            // Owned role: starts on the level panel. LevelUpView may switch it to the star-up
            // panel and sets btnType.
            UnlockViewObj.SetActive(false);
            LevelViewObj.SetActive(true);
            StarViewObj.SetActive(false);
            LevelUpView();
            // In-place refresh: all backgrounds on, first CurrRole.star stars lit. With star 3,
            // slots 0-2 are lit and 3-4 are off. The early return skips the bottom-button effects.
            if (isSameRole)
            {
                for (int i = 0; i < MaxStar; i++)
                {
                    StarBgObjs[i].SetActive(true);
                    if (i < CurrRole.star)
                    {
                        StarsObj[i].SetActive(true);
                    }
                    else
                    {
                        StarsObj[i].SetActive(false);
                    }
                }
            RoleInfoView();
            return;
            }
            // New role: replays the star entry animations, with CurrRole.star lit stars and all
            // MaxStar backgrounds.
            if (starsAnim != null) m_uiItemManager.StopCoroutine(starsAnim);
            if (starBgsAnim != null) m_uiItemManager.StopCoroutine(starBgsAnim);
            starsAnim = UIAnimationManager.Instance.Effect_ObjIn(StarsObj, CurrRole.star, true, 0.9f);
            starBgsAnim = UIAnimationManager.Instance.Effect_ObjIn(StarBgObjs, MaxStar, false, 0.2f);
            m_uiItemManager.StartCoroutine(starsAnim);
            m_uiItemManager.StartCoroutine(starBgsAnim);
        }
        RoleInfoView();
        // Played only on the first Init after ShowUp, because IsInThisView stays true until Hide.
        if (!IsInThisView)
        {
            UIAnimationManager.Instance.UIEffect_001(BtnLObj, BackBtnObj, BtnLObjPos, BackBtnObjPos, new Vector3(-700, -850, 0), new Vector3(700, -850, 0));
            UIAnimationManager.Instance.UIEffect_002(StoreBtnObj, StoreBtnObjPos, StoreBtnEffPa, new Vector3(0, -1000, 0));
            UIAnimationManager.Instance.UIEffect_003(BuyBtnObj, BuyBtnObjPos, BuyBtnEffPa, new Vector3(0, -1000, 0), 0.2f);
            IsInThisView = true;
            m_uiItemManager.StartCoroutine(UIAnimationManager.Instance.UIEffect_006(BuyBtnEffPa,new Vector3(-270,-130,0),new Vector3(270,-130,0),UIAnimationManager.PipeType._03,0.7f));
            m_uiItemManager.StartCoroutine(UIAnimationManager.Instance.UIEffect_006(BuyBtnEffPa, new Vector3(-300, -140, 0), new Vector3(300, -140, 0),UIAnimationManager.PipeType._02, 0.8f));
            m_uiItemManager.StartCoroutine(UIAnimationManager.Instance.UIEffect_006(StoreBtnEffPa, new Vector3(-220, -60, 0), new Vector3(220, -60, 0), UIAnimationManager.PipeType._01,10, 0.4f));
        }
        
    }
    /// <summary>
    /// Fills the name, fight force, attack, HP and level labels and the three bars. Each bar is the
    /// current value over its maximum, e.g. HP 300 of 1200 gives 0.25.
    /// </summary>
    private void RoleInfoView()
    {
        m_uiItemManager["Label_InfoView_CharacterName"] = CurrRole.name;
        m_uiItemManager["Label_InfoView_FightingForceValue"] =  CurrRole.fightForce;
        m_uiItemManager["Label_InfoView_AtkValue"] = CurrRole.Atk + "/" + CurrRole.maxAtk;
        m_uiItemManager["Label_InfoView_HPValue"] = CurrRole.HP + "/" + CurrRole.maxHP;
        m_uiItemManager["Label_InfoView_LV"] =  CurrRole.level;
        // Empty for Buy. For StarUp it shows nextFightForce minus fightForce. For LvUp and None it
        // shows nextLevelFightForce minus fightForce, e.g. 1500 and 1620 give "+120".
        m_uiItemManager["Label_FFAddValue"] = btnType == eBtnType.Buy ? string.Empty : btnType == eBtnType.StarUp ?"+"+ (CurrRole.nextFightForce - CurrRole.fightForce) : "+"+(CurrRole.nextLevelFightForce - CurrRole.fightForce);
        // Same role: the bars jump to their new fill. Otherwise the three bar animations and the
        // panel effect are restarted.
        if (isSameRole)
        {
            m_uiItemManager["FillAmt_Hp"] = (float)CurrRole.HP / (float)CurrRole.maxHP;
            m_uiItemManager["FillAmt_Atk"] = (float)CurrRole.Atk / (float)CurrRole.maxAtk;
            m_uiItemManager["FillAmt_FF"] = (float)CurrRole.fightForce / (float)CurrRole.maxFightForce;
            return;
        }
        if (hpAnim != null) m_uiItemManager.StopCoroutine(hpAnim);
        if (atkAnim != null) m_uiItemManager.StopCoroutine(atkAnim);
        if (ffAnim != null) m_uiItemManager.StopCoroutine(ffAnim);
        hpAnim = UIAnimationManager.Instance.Effect_Ability(m_uiItemManager["Obj_HP_BG"] as GameObject, m_uiItemManager, "FillAmt_Hp", (float)CurrRole.HP / (float)CurrRole.maxHP, m_uiItemManager["Obj_HP_Title"] as GameObject, HP_TitlePos, .8f);
        atkAnim = UIAnimationManager.Instance.Effect_Ability(m_uiItemManager["Obj_Atk_BG"] as GameObject, m_uiItemManager, "FillAmt_Atk", (float)CurrRole.Atk / (float)CurrRole.maxAtk, m_uiItemManager["Obj_Atk_Title"] as GameObject, Atk_TitlePos, .8f);
        ffAnim = UIAnimationManager.Instance.Effect_Ability(m_uiItemManager["Obj_FF_BG"] as GameObject, m_uiItemManager, "FillAmt_FF", (float)CurrRole.fightForce / (float)CurrRole.maxFightForce, m_uiItemManager["Obj_FF_Title"] as GameObject, FF_TitlePos, .8f);
        UIAnimationManager.Instance.Effect_RoleInfo(m_uiItemManager["Obj_RoleInfoView"] as GameObject, m_uiItemManager["Obj_RoleInfoView_Line"] as GameObject,
            m_uiItemManager["Obj_RoleInfoView_Title"] as GameObject, RoleInfoView_LinePos);
        m_uiItemManager.StartCoroutine(hpAnim);
        m_uiItemManager.StartCoroutine(atkAnim);
        m_uiItemManager.StartCoroutine(ffAnim);
    }
    /// <summary>
    /// Sets isSameRole before dispatching, so the refreshes triggered by the server replies update
    /// in place. None, used at max level, does nothing.
    /// </summary>
    private void Btn()
    {
        isSameRole = true;
        if (btnType == eBtnType.Buy)
        {
            BuyBtn();
        }
        else if (btnType == eBtnType.LvUp)
        {
            LevelUpBtn();
            
        }
        else if (btnType == eBtnType.StarUp)
        {
            StarUpBtn();
        }
    }
    private void LevelUpBtn()
    {
        // At the star's level cap the button switches locally to the star-up panel instead of
        // sending a request. If MAX_LEVEL_OF_STAR were 10, a 2-star role at level 20 would switch,
        // while level 15, or a 3-star role at level 20, would send a level-up.
        if (CurrRole.level % CONST_DATA.MAX_LEVEL_OF_STAR == 0 && (CurrRole.level / CONST_DATA.MAX_LEVEL_OF_STAR) == CurrRole.star)
        {
            UnlockViewObj.SetActive(false);
            LevelViewObj.SetActive(false);
            StarViewObj.SetActive(true);
            btnType = eBtnType.StarUp;
            StarUpObj.SetActive(true);
            LevelUpObj.SetActive(false);
            MaxObj.SetActive(false);
            StarUpView();
            return;
        }
        // The level only changes when LevelUpSuccess is called.
        RoleMessageHandler.SendLevelUp(CurrRole.id);
    }
    private void StarUpBtn()
    {
        // Uses the role instance id. BuyBtn instead uses the id of the role's store entry.
        RoleMessageHandler.SendStarUp(CurrRole.id);
    }
    private void BuyBtn()
    {
        RoleMessageHandler.SendRoleBuy(CurrRole._roleStore.id);
    }
    /// <summary>
    /// Shows the star-up panel at the star's level cap, unless the role is already at
    /// MAX_ROLE_LEVEL. At MAX_ROLE_LEVEL it shows the Max marker and sets btnType to None.
    /// Otherwise it shows the level-up cost.
    /// </summary>
    private void LevelUpView()
    {
        if (CurrRole.level%CONST_DATA.MAX_LEVEL_OF_STAR==0 && (CurrRole.level / CONST_DATA.MAX_LEVEL_OF_STAR) == CurrRole.star && CurrRole.level<CONST_DATA.MAX_ROLE_LEVEL)
        {
            UnlockViewObj.SetActive(false);
            LevelViewObj.SetActive(false);
            StarViewObj.SetActive(true);
            btnType = eBtnType.StarUp;
            StarUpObj.SetActive(true);
            LevelUpObj.SetActive(false);
            MaxObj.SetActive(false);
            StarUpView();
            return;
        }
        m_uiItemManager["Sprite_InfoView_Title"] = "img_charactor_word_up";
        m_uiItemManager["Sprite_LevelView_SkillIcon"] = CurrRole.skillIconName;
        m_uiItemManager["Label_LevelView_SkillName"] = CurrRole.skillName;
        m_uiItemManager["Label_LevelView_SkillLabel"] = CurrRole.skillDescription;
        if (CurrRole.level == CONST_DATA.MAX_ROLE_LEVEL)
        {
            LevelUpObj.SetActive(false);
            MaxObj.SetActive(true);
            StarUpObj.SetActive(false);
            btnType = eBtnType.None;
            return;
        }
        
        btnType = eBtnType.LvUp;
        LevelUpObj.SetActive(true);
        MaxObj.SetActive(false);
        StarUpObj.SetActive(false);
        // The cost is the first material of the level-material entry keyed by the current level.
        m_uiItemManager["Sprite_CurrencyIcon"]= new UIIconData().IconSpriteName(0, (eMallType)CoreStaticDataManager.instance.GetLevelMatieralByID(CurrRole.level).Material01);
        m_uiItemManager["Label_Price"] = CoreStaticDataManager.instance.GetLevelMatieralByID(CurrRole.level).MaterialCount01;
     
        if (isSameRole)
        {
            return;
        }
        UIAnimationManager.Instance.Effect_RoleInfo(LevelViewObj, m_uiItemManager["Obj_LvUpView_Line"] as GameObject, m_uiItemManager["Obj_LvUpView_Title"] as GameObject,LvUp_TitlePos);
    }


    private bool canStarUp = true;
    /// <summary>
    /// Looks up the material needs of the role the current one becomes at the next star. Filled
    /// slots are packed from slot 0, so if only counts 01 and 03 are non-zero they use slots 0 and
    /// 1.
    /// </summary>
    private void StarUpView()
    {
        m_uiItemManager["Sprite_InfoView_Title"] = "img_charactor_word_rise";
        StaticRoleData CurrStaticRoleData = CoreStaticDataManager.instance.GetRoleByID(CurrRole.roleId);
        StaticNeedMaterials CurrMaterials = CoreStaticDataManager.instance.GetStarMatieralByID(CurrStaticRoleData.nextStar_RoleId);
        canStarUp = true;
        int currIndex = 0;
        if (CurrMaterials.MaterialCount01 != 0)
        {
            MaterialObjs[currIndex].SetActive(true);
            UIItemManager item = MaterialObjs[currIndex].GetComponent<UIItemManager>();
            
            // Coin cost uses separate held and needed labels. Any other currency uses the power
            // icon and a "held/needed" label.
            if (CurrMaterials.Material01==(int)eMallType.Coin)//钱
            {
                item["Sprite_Icon"] = "icon_common_gold";
                item["Label_CurrCount"] = CoreDataManager.PlayerInfoData.coins;
                item["Label_NeedCount"] = CurrMaterials.MaterialCount01;
                
            }
            else
            {
                item["Sprite_Icon"] = "icon_common_power";
                item["Label_CurrCount"] = CoreDataManager.PlayerInfoData.energyCan+"/"+CurrMaterials.MaterialCount01;
                
            }
            (item["Obj_Icon"] as GameObject).GetComponent<UISprite>().MakePixelPerfect();
            currIndex++;
        }

        if (CurrMaterials.MaterialCount02 != 0)
        {
            // Item materials show the icon resource of the item and "owned/needed".
            StaticItemData staticItemData = CoreStaticDataManager.instance.GetItemByID(CurrMaterials.Material02);
            MaterialObjs[currIndex].SetActive(true);
            UIItemManager item = MaterialObjs[currIndex].GetComponent<UIItemManager>();
            item["Sprite_Icon"] = CoreStaticDataManager.instance.GetResourceById(staticItemData.iconID).str_ResourceName;
            item["Label_CurrCount"] = CoreDataManager.Instance.GetItemCount(CurrMaterials.Material02) + "/" + CurrMaterials.MaterialCount02;

            currIndex++;
        }

        if (CurrMaterials.MaterialCount03 != 0)
        {
            StaticItemData staticItemData = CoreStaticDataManager.instance.GetItemByID(CurrMaterials.Material03);
            MaterialObjs[currIndex].SetActive(true);
            UIItemManager item = MaterialObjs[currIndex].GetComponent<UIItemManager>();
            item["Sprite_Icon"] = CoreStaticDataManager.instance.GetResourceById(staticItemData.iconID).str_ResourceName;
            item["Label_CurrCount"] = CoreDataManager.Instance.GetItemCount(CurrMaterials.Material03) + "/" + CurrMaterials.MaterialCount03;

            currIndex++;
        }

        if (CurrMaterials.MaterialCount04 != 0)
        {
            StaticItemData staticItemData = CoreStaticDataManager.instance.GetItemByID(CurrMaterials.Material04);
            MaterialObjs[currIndex].SetActive(true);
            UIItemManager item = MaterialObjs[currIndex].GetComponent<UIItemManager>();
            item["Sprite_Icon"] = CoreStaticDataManager.instance.GetResourceById(staticItemData.iconID).str_ResourceName;
            item["Label_CurrCount"] = CoreDataManager.Instance.GetItemCount(CurrMaterials.Material04) + "/" + CurrMaterials.MaterialCount04;

            currIndex++;
        }


        if (CurrMaterials.MaterialCount05 != 0)
        {
            StaticItemData staticItemData = CoreStaticDataManager.instance.GetItemByID(CurrMaterials.Material05);
            MaterialObjs[currIndex].SetActive(true);
            UIItemManager item = MaterialObjs[currIndex].GetComponent<UIItemManager>();
            item["Sprite_Icon"] = CoreStaticDataManager.instance.GetResourceById(staticItemData.iconID).str_ResourceName;
            item["Label_CurrCount"] = CoreDataManager.Instance.GetItemCount(CurrMaterials.Material05) + "/" + CurrMaterials.MaterialCount05;

            currIndex++;
        }

        // On a refresh the slots past the filled ones are hidden directly. On a fresh view
        // currIndex is passed to the entry animation instead.
        if (isSameRole)
        {
            for (int i=currIndex;i<MaxMaterial;i++)
            {
                MaterialObjs[i].SetActive(false);
            }
            return;
        }

        if(materialsAnim != null) m_uiItemManager.StopCoroutine(materialsAnim);
        UIAnimationManager.Instance.Effect_RoleInfo(StarViewObj,m_uiItemManager["Obj_StarUpView_Line"] as GameObject,m_uiItemManager["Obj_StarUpView_Title"] as GameObject,StarUp_TitlePos);
        materialsAnim =UIAnimationManager.Instance.Effect_ObjIn(MaterialObjs, currIndex, true, .7f)  ;
        m_uiItemManager.StartCoroutine(materialsAnim);
    }
    /// <summary>
    /// Reloads CurrRole from the bag entry with the same instance id and resets the panel objects
    /// to the level view. It then runs Init, which with isSameRole set by Btn updates in place. If
    /// this role is the selected one, the selected data and top labels are updated. Effect 59004
    /// plays on the model, followed by its win action and then its looping idle.
    /// </summary>
    public void StarUpSuccess()
    {
        S2C_RoleUpdateById s2C=new S2C_RoleUpdateById();
        s2C.id = CurrRole.id;
        s2C.roleid = CurrRole.staticData.nextStar_RoleId;
        for (int i=0;i< CoreDataManager.RoleBack.rolesBack.Length; i++)
        {
            if (CurrRole.id== CoreDataManager.RoleBack.rolesBack[i].id) 
            {
                CurrRole = new RoleData(CoreDataManager.RoleBack.rolesBack[i]);
            }
        }
       
        LevelUpObj.SetActive(true);
        MaxObj.SetActive(false);
        StarUpObj.SetActive(false);
        UnlockViewObj.SetActive(false);
        LevelViewObj.SetActive(true);
        StarViewObj.SetActive(false);
        Init();
        RoleInfoView();
        if (CurrRole.id== CoreDataManager.SelectedRoleData.id)
        {
            CoreDataManager.SelectedRoleData = CurrRole;
            UIManager.GetUI<MainSceneTopUI>().ReInitLabel();
        }
        EffectManager.instance.GetEffect(59004, currRoleCtrl.transform).PlayEffect();
        currRoleCtrl.animCtrl.AnimPlayOnce(CurrRole.staticData.winActID, () => { currRoleCtrl.animCtrl.AnimPlay(CurrRole.staticData.idleActId, 1, WrapMode.Loop); });
    }
    /// <summary>
    /// Raises the level locally and writes it into the core bag. LevelUpView may then switch to the
    /// star-up panel when the new level hits the star cap. This handler matches the selected role
    /// by static roleId, while StarUpSuccess matches by instance id.
    /// </summary>
    public void LevelUpSuccess()
    {
        CurrRole.level++;
        CoreDataManager.Instance.UpdateCoreRoleBag(CurrRole.id, CurrRole.level);
        EffectManager.instance.GetEffect(59003, currRoleCtrl.transform).PlayEffect();
        LevelUpView();
        RoleInfoView();
        if (CurrRole.roleId == CoreDataManager.SelectedRoleData.roleId)
        {
            CoreDataManager.SelectedRoleData = CurrRole;
            UIManager.GetUI<MainSceneTopUI>().ReInitLabel();
        }
    }
    /// <summary>
    /// No wrap-around: at the last role it does nothing. Clearing isSameRole makes Init replay the
    /// animations for the new role.
    /// </summary>
    private void NextCharacter()
    {
        if (CoreDataManager.RoleBack.rolesBack.Length == 1) return;
        if (roleIndex == CoreDataManager.RoleBack.rolesBack.Length-1) return;
        roleIndex++;
        CurrRole = new RoleData(CoreDataManager.RoleBack.rolesBack[roleIndex]);
        isSameRole = false;
        Init();
    }
    /// <summary>
    /// No wrap-around: at index 0 it does nothing.
    /// </summary>
    private void LastCharacter()
    {
        if (CoreDataManager.RoleBack.rolesBack.Length == 1) return;
        if (roleIndex == 0) return;
        roleIndex--;
        CurrRole = new RoleData(CoreDataManager.RoleBack.rolesBack[roleIndex]);
        isSameRole = false;
        Init();
    }
    /// <summary>
    /// Reloads the now-owned role from the bag, so Init takes the owned branch and LevelUpView
    /// picks the level or star-up panel.
    /// </summary>
    public void BuySucced()
    {
        
        CurrRole.isGet = true;
        CurrRole = new RoleData(CoreDataManager.RoleBack.rolesBack[roleIndex]);
        LevelUpView();
        Init();
    }

    /// <summary>
    /// Records the press position and re-arms the slide latch.
    /// </summary>
    private void StartDrag()
    {
        StartPos_X = UICamera.lastEventPosition.x;
        isSlide = false;
    }
    /// <summary>
    /// Dragging right by m_Distance shows the previous role, and dragging left shows the next one.
    /// With m_Distance 160, a start of 500 and a current point of 680 give 180, so LastCharacter
    /// runs.
    /// </summary>
    private void OverDrag()
    {
        if (isSlide)
        {
            return;
        }
        OverPos_X = UICamera.lastEventPosition.x;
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

    /// <summary>
    /// Re-runs Init so the price and currency labels reflect the recharge.
    /// </summary>
    public void RechargeSucced()
    {
        Init();
    }
    IEnumerator description01Anim,description02Anim;
    /// <summary>
    /// Clears effects under the model container, resets its position and replays the two
    /// description animations. It then replaces the displayed model with the one for the role's
    /// modId, stops its dust effect and loops its idle action.
    /// </summary>
    private void ShowRoleMod()
    {
        UIAnimationManager.Instance.DestoryEffObj(RoleModPa);
        RoleModPa.transform.position = new UnityEngine.Vector3(-.7f, 0, -13);
        m_uiItemManager["Label_Description01"] = CurrRole.Description01;
        m_uiItemManager["Label_Description02"] = CurrRole.Description02;
        if(description01Anim!=null) m_uiItemManager.StopCoroutine(description01Anim);
        if (description02Anim != null) m_uiItemManager.StopCoroutine(description02Anim);
        description01Anim = UIAnimationManager.Instance.Effect_RoleDescription(m_uiItemManager["Obj_Description01_Line"] as GameObject, m_uiItemManager["Obj_Description01"] as GameObject, .5f);
        description02Anim = UIAnimationManager.Instance.Effect_RoleDescription(m_uiItemManager["Obj_Description02_Line"] as GameObject, m_uiItemManager["Obj_Description02"] as GameObject, 1.3f);
        m_uiItemManager.StartCoroutine(description01Anim);
        m_uiItemManager.StartCoroutine(description02Anim);
        RoleModPa.SetActive(true);
        NGUITools.DestroyChildren(RoleModPa.transform);
        // Unparents anything still under RoleModPa so only the new model is added below it.
        RoleModPa.transform.DetachChildren();
        string resName= CoreStaticDataManager.instance.GetResourceById(CurrRole.staticData.modId).str_ResourceName;
        currRoleCtrl = NGUITools.AddChild(RoleModPa, ResourcesManager.GetResoure<RoleCtrl>(ResourcesType.Role, resName).gameObject).GetComponent<RoleCtrl>();
        currRoleCtrl.dustEffect.Stop();
        currRoleCtrl.animCtrl.AnimPlay(CurrRole.staticData.idleActId, 1, WrapMode.Loop);
    }

    /// <summary>
    /// None marks the max-level state, in which the action button does nothing.
    /// </summary>
    private enum eBtnType
    {
        None,
        Buy,
        LvUp,
        StarUp,
    }
}
