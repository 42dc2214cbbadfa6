/*
 * Shows the pre-battle buff shop: a UIWrapContent list with one row per BuffMallInfo entry, a
 * label for the current random buff, and a confirm button that starts the game. MarketInitialize
 * fills rows as the wrap content lays them out. Purchases send requests through
 * MallMessageHandler, and BuyBuffSucced or BuyRandomBuffSucced then refresh only the owned-count
 * marks through SetItemCount. During guidance, buying and starting skip the server calls and run
 * the success paths directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarketViewUI
{
    bool isCloseUIEff = false;

    GameObject m_ThisObj;

    UIItemManager m_UIItemManager;
    GameObject MainViewObj;
    GameObject GridObj;
    UIWrapContent WrapContent;
    GameObject MainPageEffPa;
    GameObject BackBtnObj;
    GameObject BtnLObj;
    GameObject SureBtnObj;
    GameObject SureBtnEffPa;
    int count;
    List<string> BuffLst = new List<string>();

    public GameObject RandomBufObj;
    public GameObject SureObj;
    public bool IsInGuidance = false;

    Vector3 BtnLObjPos;
    Vector3 BackBtnObjPos;
    Vector3 SureBtnObjPos;
    Vector3 RandomObjPos;

    public MarketViewUI()
    {
        GameObject _prefab = Resources.Load<GameObject>("UI/Mainscene/MarketViewUI");
        m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), _prefab);
        m_UIItemManager = m_ThisObj.GetComponent<UIItemManager>();

        MainViewObj = m_UIItemManager["Obj_MainView"] as GameObject;
        GridObj = m_UIItemManager["Obj_Grid"] as GameObject;
        MainPageEffPa = m_UIItemManager["Obj_MainPageEff"] as GameObject;
        BackBtnObj = m_UIItemManager["Obj_BackBtn"] as GameObject;
        BtnLObj = m_UIItemManager["Obj_BtnL"] as GameObject;
        SureBtnObj = m_UIItemManager["Obj_SureBtn"] as GameObject;
        SureBtnEffPa = m_UIItemManager["Obj_SureBtnEffPa"] as GameObject;
        SureObj = m_UIItemManager["Obj_Sure"] as GameObject;
        WrapContent = GridObj.GetComponent<UIWrapContent>();

        m_UIItemManager["Btn_Back"] = new EventDelegate(() =>
        {
            Back();
        });

        m_UIItemManager["Btn_Bag"] = new EventDelegate(() =>
        {
            UIManager.GetUI<BagUI>().ShowUp();
            Hide();
        });

        m_UIItemManager["Btn_Sure"] = new EventDelegate(() =>
        {
            StartGame();
        });
        // The row count is read once here and never re-read; Init bounds the list with it and
        // MarketInitialize destroys rows past it.
        count = CoreDataManager.BuffMallInfo.Length;
        BtnLObjPos = BtnLObj.transform.localPosition;
        BackBtnObjPos = BackBtnObj.transform.localPosition;
        SureBtnObjPos = SureBtnObj.transform.localPosition;
    }

    public void ShowUp()
    {
        // Returns early while isCloseUIEff is still set, that is after an Init with no Hide since,
        // so a second ShowUp without Hide does nothing.
        if (isCloseUIEff)
        {
            return;
        }
        m_ThisObj.SetActive(true);
        // The left button is hidden while guidance runs.
        BtnLObj.SetActive(!Guidance.instance.IsInGuidance);
        Init();
    }

    public void Hide()
    {
        m_ThisObj.SetActive(false);
        ResetUI();
    }

    private void Init()
    {
        BuffLst = new List<string>();
        // Shows an empty label when no random buff is held, otherwise that buff's skill
        // description.
        m_UIItemManager["Label_Random"] = CoreDataManager.RandomBuff == null ? string.Empty : CoreStaticDataManager.instance.GetSkillInfoByID(CoreDataManager.RandomBuff.buffId).str_skillIntroduce;
        WrapContent.SortBasedOnScrollMovement();
        // Row indexes run from 0 to count - 1; with count 5 that is 0 to 4.
        WrapContent.MaxIndex = count - 1;
        // The row callback is subscribed only on the first Init; later Inits just re-run
        // WrapContent to refill the rows, so MarketInitialize is never added twice.
        if (WrapContent.onInitializeItem == null)
        {
            WrapContent.mFirstTime = true;
            WrapContent.onInitializeItem += MarketInitialize;
        }
        else
        {
            WrapContent.mFirstTime = true;
            WrapContent.WrapContent();
        }

        if (!isCloseUIEff)
        {
            isCloseUIEff = true;
            // Springs the main view back to its origin with strength 8 as part of the
            // once-per-opening entrance.
            SpringPanel.Begin(MainViewObj, new Vector3(0, 0), 8);
            UIAnimationManager.Instance.UIEffect_001(BtnLObj, BackBtnObj, BtnLObjPos, BackBtnObjPos, new Vector3(-700, -850, 0), new Vector3(700, -850, 0), 0);
            UIAnimationManager.Instance.UIEffect_004(MainPageEffPa, "img_shop_title_shop_prewar");
            UIAnimationManager.Instance.UIEffect_003(SureBtnObj, SureBtnObjPos, SureBtnEffPa, new Vector3(0, -1000, 0), 0);
            m_UIItemManager.StartCoroutine(UIAnimationManager.Instance.UIEffect_006(SureBtnEffPa, new Vector3(-160, -190, 0), new Vector3(160, -190, 0), new Vector3(-160, -1000, 0), new Vector3(160, -1000, 0), UIAnimationManager.PipeType._01, 0.3f));
        }
    }

    private void ResetUI()
    {
        isCloseUIEff = false;
        UIAnimationManager.Instance.DestoryEffObj(MainPageEffPa);
        UIAnimationManager.Instance.DestoryEffObj(SureBtnEffPa);
    }

    private void MarketInitialize(GameObject obj, int wrapIndx, int realIndex)
    {
        // A realIndex past the last entry marks a surplus row, which is destroyed rather than
        // hidden; with count 3, realIndex 3 or more removes the row.
        if (realIndex > count - 1)
        {
            Object.Destroy(obj);
            return;
        }
        obj.SetActive(true);
        UIItemManager itemManager = obj.GetComponent<UIItemManager>();
        // The icon goes through two lookups: the mall id gives the static mall record's iconId,
        // which maps to a resource name used as the sprite.
        itemManager["Sprite_Icon"] = CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetMallInfoByID(CoreDataManager.BuffMallInfo[realIndex].id).iconId).str_ResourceName;
        itemManager["Label_Description"] = CoreDataManager.Instance.ReturnMallDescriptiong(CoreDataManager.BuffMallInfo[realIndex].id);
        itemManager["Label_Title"] = CoreDataManager.Instance.ReturnMallTitle(CoreDataManager.BuffMallInfo[realIndex].id);
        // The mall record's parameter1 is used as a buff id and looked up among owned buffs. A
        // positive count shows the mark with that number, and zero hides it.
        if (ReturnBufCount(CoreStaticDataManager.instance.GetMallInfoByID(CoreDataManager.BuffMallInfo[realIndex].id).parameter1) > 0)
        {
            (itemManager["Obj_Mark"] as GameObject).SetActive(true);
            itemManager["Label_Count"] = ReturnBufCount(CoreStaticDataManager.instance.GetMallInfoByID(CoreDataManager.BuffMallInfo[realIndex].id).parameter1);
        }
        else
        {
            (itemManager["Obj_Mark"] as GameObject).SetActive(false);
        }
        // The description sits at y 10 when the title is empty and at y -15 otherwise.
        if (CoreDataManager.Instance.ReturnMallTitle(CoreDataManager.BuffMallInfo[realIndex].id) == string.Empty)
        {
            (itemManager["Obj_Description"] as GameObject).transform.localPosition = new Vector3(-250, 10, 0);
        }
        else
        {
            (itemManager["Obj_Description"] as GameObject).transform.localPosition = new Vector3(-250, -15, 0);
        }
        itemManager["Label_Price"] = CoreDataManager.BuffMallInfo[realIndex].price;
        // Price type 1 shows the gold icon and 2 the power icon; any other value leaves whatever
        // icon the row already had.
        if (CoreDataManager.BuffMallInfo[realIndex].priceType == 1)
        {
            itemManager["Icon_Price"] = "icon_common_gold";
        }
        if (CoreDataManager.BuffMallInfo[realIndex].priceType == 2)
        {
            itemManager["Icon_Price"] = "icon_common_power";
        }
        int mallId = CoreDataManager.BuffMallInfo[realIndex].id;
        // For the random-buff entry, the Get object is kept in RandomBufObj. Its existing click
        // list is left once when IsInGuidance is set, and the flag is then cleared; otherwise the
        // list is cleared. Every other row's list is always cleared.
        if (mallId == CONST_DATA.RANDOM_BUFF_ITEM_ID)
        {
            RandomBufObj = (itemManager["Obj_Get"] as GameObject);
            if (IsInGuidance)
            {
                IsInGuidance = false;
            }
            else
            {
                (itemManager["Obj_Get"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
            }
        }
        else
        {
            (itemManager["Obj_Get"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
        }
        // Bound after the clear, capturing this row's object and mall id, so a recycled row is
        // rebound to its new entry on each refill.
        itemManager["Btn_Get"] = new EventDelegate(() =>
        {
            GetBuff(obj, mallId);
        });
    }

    private void Back()
    {
        Hide();
        UIManager.GetUI<MainSceneBottomUI>().ShowUp();
    }

    public void GetBuff(GameObject obj, int _id)
    {
        // During guidance, the Get position is recorded and the random-buff success path runs at
        // once with no request sent, whatever the id.
        if (Guidance.instance.IsInGuidance)
        {
            RandomObjPos = (obj.GetComponent<UIItemManager>()["Obj_Get"] as GameObject).transform.position;
            BuyRandomBuffSucced();
            return;
        }
        UIItemManager itemManager = obj.GetComponent<UIItemManager>();
        // Only the random buff records the Get object's world position, which BuyRandomBuffSucced
        // uses as the start point of its fly effect.
        if (_id == CONST_DATA.RANDOM_BUFF_ITEM_ID)
        {
            RandomObjPos = (itemManager["Obj_Get"] as GameObject).transform.position;
            MallMessageHandler.SendBuyRandomBuff(_id);
        }
        else
        {
            MallMessageHandler.SendBuyBuff(_id);
        }
    }

    public void StartGame()
    {
        // During guidance, the mask and the start request are skipped and the fly animation runs
        // directly.
        if (Guidance.instance.IsInGuidance)
        {
            StartGameSucces();
            return;
        }
        UIManager.GetUI<MaskViewManager>().ShowUp();
        // The owned buffs are copied into a new array sized to the list's current count, so
        // InGameBufLst does not grow or shrink with later changes to that list.
        CoreDataManager.InGameBufLst = new BuffInfo[CoreDataManager.BuffLst.buffs.Count];
        CoreDataManager.BuffLst.buffs.CopyTo(CoreDataManager.InGameBufLst);
        GameMessageHandler.SendGameStart(10000);
    }

    public void StartGameSucces()
    {
        // MainSceneTopUI cannot run coroutines itself, so its EnergyFlyEff runs on this view's
        // UIItemManager.
        m_UIItemManager.StartCoroutine(UIManager.GetUI<MainSceneTopUI>().EnergyFlyEff());
    }

    private int ReturnBufCount(int _id)
    {
        // Returns 0 for a null list or no match; otherwise returns the number from the first entry
        // whose buffId matches.
        if (CoreDataManager.BuffLst.buffs == null)
        {
            return 0;
        }
        for (int i = 0; i < CoreDataManager.BuffLst.buffs.Count; i++)
        {
            if (_id == CoreDataManager.BuffLst.buffs[i].buffId)
            {
                return CoreDataManager.BuffLst.buffs[i].number;
            }
        }
        return 0;
    }

    public void BuyBuffSucced()
    {
        // SetItemCount only touches each row's count mark and leaves icons, prices and buttons as
        // they are.
        WrapContent.ReInitDelegate(SetItemCount);
    }

    public void SetItemCount(GameObject obj, int wrapIndx, int realIndex)
    {
        UIItemManager itemManager = obj.GetComponent<UIItemManager>();
        // Uses the same parameter1 lookup as MarketInitialize, so marks stay consistent with the
        // initial fill.
        if (ReturnBufCount(CoreStaticDataManager.instance.GetMallInfoByID(CoreDataManager.BuffMallInfo[realIndex].id).parameter1) > 0)
        {
            (itemManager["Obj_Mark"] as GameObject).SetActive(true);
            itemManager["Label_Count"] = ReturnBufCount(CoreStaticDataManager.instance.GetMallInfoByID(CoreDataManager.BuffMallInfo[realIndex].id).parameter1);
        }
        else
        {
            (itemManager["Obj_Mark"] as GameObject).SetActive(false);
        }
    }

    public void BuyRandomBuffSucced()
    {
        // Both branches fly effect 59006 from RandomObjPos to Obj_Random over 0.35 s, then play
        // 59007 there, show Obj_RandomBg and set the label. The guidance branch shows the fixed
        // skill 90001 and returns without refreshing the counts.
        if (Guidance.instance.IsInGuidance)
        {
            EffectCtrl flyEffect = EffectManager.instance.GetEffect(59006).gameObject.GetComponent<EffectCtrl>();
            flyEffect.transform.parent = GameObject.Find("UI Root").transform;
            flyEffect.transform.position = RandomObjPos;
            flyEffect.PlayEffect();
            m_UIItemManager.StartCoroutine(Map.instance.UIGameobjectCurveMove(flyEffect.gameObject, (m_UIItemManager["Obj_Random"] as GameObject).transform.position, 0.35f, () =>
            {
                flyEffect.DestroySelf();
                EffectCtrl effect = EffectManager.instance.GetEffect(59007).gameObject.GetComponent<EffectCtrl>();
                effect.transform.parent = GameObject.Find("UI Root").transform;
                effect.transform.localPosition = (m_UIItemManager["Obj_Random"] as GameObject).transform.localPosition;
                effect.PlayEffect();
                (m_UIItemManager["Obj_RandomBg"] as GameObject).SetActive(true);
                m_UIItemManager["Label_Random"] = CoreStaticDataManager.instance.GetSkillInfoByID(90001).str_skillIntroduce;
            }));
            return;
        }
        else
        {
            EffectCtrl flyEffect = EffectManager.instance.GetEffect(59006).gameObject.GetComponent<EffectCtrl>();
            flyEffect.transform.parent = GameObject.Find("UI Root").transform;
            flyEffect.transform.position = RandomObjPos;
            flyEffect.PlayEffect();
            m_UIItemManager.StartCoroutine(Map.instance.UIGameobjectCurveMove(flyEffect.gameObject, (m_UIItemManager["Obj_Random"] as GameObject).transform.position, 0.35f, () =>
            {
                flyEffect.DestroySelf();
                EffectCtrl effect = EffectManager.instance.GetEffect(59007).gameObject.GetComponent<EffectCtrl>();
                effect.transform.parent = GameObject.Find("UI Root").transform;
                effect.transform.localPosition = (m_UIItemManager["Obj_Random"] as GameObject).transform.localPosition;
                effect.PlayEffect();
                (m_UIItemManager["Obj_RandomBg"] as GameObject).SetActive(true);
                // Outside guidance, the label shows the random buff held when the flight ends, or
                // is empty if there is none.
                m_UIItemManager["Label_Random"] = CoreDataManager.RandomBuff == null ? string.Empty : CoreStaticDataManager.instance.GetSkillInfoByID(CoreDataManager.RandomBuff.buffId).str_skillIntroduce;
            }));
        }
        // The counts are refreshed as soon as the flight starts, before its callback runs.
        WrapContent.ReInitDelegate(SetItemCount);
    }
}
