/// <summary>
/// In-battle HUD: builds its prefab under the UI root, binds the pause, skill and shield buttons,
/// and exposes update methods for score, chest count, player and boss hp, cooldowns, combo, hit
/// flash and relive. ShowUp must run before UpdateGrades or UpdateChestCount, because it creates
/// the number-change effects they drive, and its Init resets counters and bars. Player hp drops
/// animate in the HpReduceEff coroutine, which shares currHpValue, isInHpEff and isHpAdd with
/// UpdateHp so a heal can cut it short. Pause and relive set Time.timeScale directly, and the
/// relive flow waits for ReliceSucced or a five-second countdown that ends the game through GiveUp.
/// </summary>
public class MainGameUI
{
    private UnityEngine.GameObject m_thisObj;

    private UIItemManager m_uiItemManager;

    /// <summary>
    /// Score last shown; UpdateGrades uses it as the start of the count-up and to skip unchanged
    /// values.
    /// </summary>
    private int m_points;

    private int m_chestCount;

    private NumberChangeEff m_pointNumEff;
    private NumberChangeEff m_chestNumEff;

    public UnityEngine.GameObject ShieldBtnObj;
    public UnityEngine.GameObject SkillBtnObj;
    public UnityEngine.GameObject ReliveBtnObj;
    /// <summary>
    /// Hp fraction of the last change, compared with each new fraction to tell a rise from a drop.
    /// </summary>
    private float lastHpValue;
    private float currHpValue;
    /// <summary>
    /// True while HpReduceEff runs, so a further drop does not start a second coroutine.
    /// </summary>
    private bool isInHpEff;
    /// <summary>
    /// Set by UpdateHp on a rise; HpReduceEff checks it every frame and snaps both bars to
    /// currHpValue.
    /// </summary>
    private bool isHpAdd;

    /// <summary>
    /// Last raw hp passed to UpdateHp, used to skip calls with an unchanged value.
    /// </summary>
    private float hp;

    public MainGameUI()
    {
        m_thisObj = NGUITools.AddChild(UnityEngine.GameObject.Find("UI Root"), UnityEngine.Resources.Load<UnityEngine.GameObject>("UI/MainGame/MainGameUI"));
        m_uiItemManager = m_thisObj.GetComponent<UIItemManager>();
        ShieldBtnObj= m_uiItemManager["Obj_ShieldBtn"] as UnityEngine.GameObject;
        SkillBtnObj = m_uiItemManager["Obj_SkillBtn"] as UnityEngine.GameObject;
        ReliveBtnObj = m_uiItemManager["Obj_ReliveBtn"] as UnityEngine.GameObject;

        m_uiItemManager["Btn_Pause"] = new EventDelegate(() =>
        {
            GamePause();
        });

        m_uiItemManager["Btn_PasueView_Close"] = new EventDelegate(() =>
        {
            GameContinue();
        });

        m_uiItemManager["Btn_PasueView_Back"] = new EventDelegate(() =>
        {
            Back2Main();
        });
  
        m_uiItemManager["Btn_PasueView_Continue"] = new EventDelegate(() =>
        {
            GameContinue();
        });

        m_uiItemManager["Btn_Skill"] = new EventDelegate(() =>
        {
            UseSkill();
        });

        m_uiItemManager["Btn_Shield"] = new EventDelegate(() =>
        {
            UseShield();
        });
    }
	public void ShowUp()
    {
        // The shield button is shown only in endless and guidance battles.
        if (CoreDataManager.Instance.BattleData.type==(int)eBattleType.EndlessBattle || CoreDataManager.Instance.BattleData.type==(int)eBattleType.GuidanceBattle)
        {
            ShieldBtnObj.SetActive(true);
        }
        else
        {
            ShieldBtnObj.SetActive(false);
        }
        m_thisObj.SetActive(true);  
        if(Guidance.instance.IsInGuidance)
        {
            Guidance.instance.GuideanceEnter(6);
        }
        // The effects are created here, so the count-up methods rely on ShowUp having run first.
        m_pointNumEff = new NumberChangeEff(m_uiItemManager, "Label_Grades");
        m_chestNumEff = new NumberChangeEff(m_uiItemManager, "Label_ChestCount");
        Init();
    }

    public void Hide()
    {
        m_thisObj.SetActive(false);
    }

    private void Init()
    {
        (m_uiItemManager["Obj_PauseView"] as UnityEngine.GameObject).SetActive(false);
        (m_uiItemManager["Obj_BossHp"] as UnityEngine.GameObject).SetActive(false);
        (m_uiItemManager["Obj_ReliveView"] as UnityEngine.GameObject).SetActive(false);
        (m_uiItemManager["Obj_HitView"] as UnityEngine.GameObject).SetActive(false);
        // Both hp bars start full, matching lastHpValue = 1 set below.
        m_uiItemManager["FillAmt_Hp"] = 1f;
        m_uiItemManager["FillAmt_HpBuffer"] = 1f;
        m_uiItemManager["FillAmt_SkillCD"] = 1f;
        m_uiItemManager["Sprite_SkillIcon"] = CoreDataManager.SelectedRoleData.inGameSkillIcon;
        m_uiItemManager["Sprite_Icon"] = CoreDataManager.SelectedRoleData.roleIcon;
        ShowWarnning(false);
        HideCombo();
        m_points = 0;
        m_chestCount = 0;
        lastHpValue = 1f;
        isInHpEff = false;
        isHpAdd = false;
        m_uiItemManager["Label_ChestCount"] = m_chestCount;
        m_uiItemManager["Label_Grades"] = m_points;
        m_uiItemManager["Label_ShieldCount"] = CoreDataManager.ShieldBuffCount;
        // Shields left equal the owned count minus uses this battle; with 2 owned and 2 used, 0
        // remain, so the mask covers the button and the cooldown fill is full.
        if(CoreDataManager.ShieldBuffCount-GameManager.gameBase.UseShieldCount>0)
        {
            (m_uiItemManager["Obj_ShieldMask"] as UnityEngine.GameObject).SetActive(false);
            m_uiItemManager["FillAmt_ShieldCD"] = 0f;
        }
        else
        {
            m_uiItemManager["FillAmt_ShieldCD"] = 1f;
            (m_uiItemManager["Obj_ShieldMask"] as UnityEngine.GameObject).SetActive(true);
        }
        // During guidance one shield is always offered, overriding the check above.
        if(Guidance.instance.IsInGuidance)
        {
            (m_uiItemManager["Obj_ShieldMask"] as UnityEngine.GameObject).SetActive(false);
            m_uiItemManager["FillAmt_ShieldCD"] = 0f;
            m_uiItemManager["Label_ShieldCount"] = "1";


        }
    }

    public void UpdateChestCount(uint _count)
    {
        // While the HUD is inactive the call is dropped without storing the new count.
        if (m_chestCount == _count || !m_thisObj.activeSelf)
            return;
        m_chestNumEff.orginNum = m_chestCount;
        m_chestNumEff.tarNum = (int)_count;
        // The coroutine runs on the UIItemManager component, since this class has no base type
        // that can start coroutines.
        m_uiItemManager.StartCoroutine(NumberChangeEff.UIEffect_NumChange(m_chestNumEff));
        m_chestCount = (int)_count;
    }

    public void UpdateGrades(int _points)
    {
        if (_points == m_points || !m_thisObj.activeSelf)
            return;
        m_pointNumEff.orginNum = m_points;
        m_pointNumEff.tarNum = _points;
        m_uiItemManager.StartCoroutine(NumberChangeEff.UIEffect_NumChange(m_pointNumEff));
        m_points = _points;

    }

    public void UpdateHp(float _currHp,int _maxHp)
    {  
        if (!m_thisObj.activeSelf)
            return;
        if (_currHp == hp)
            return;
        hp = _currHp;
        // Fraction of max hp, e.g. 30 of 120 gives 0.25.
        currHpValue = _currHp / _maxHp;       
        // A rise is applied at once unless a drop animation is running, in which case isHpAdd
        // makes that coroutine snap both bars to the new value.
        if (currHpValue>lastHpValue)
        {
            isHpAdd = true;
            if (!isInHpEff)
            {
                m_uiItemManager["FillAmt_Hp"] = currHpValue;
            }
            lastHpValue = currHpValue;
        }

        // A drop starts the animation from the previous fraction; while it runs, later drops only
        // move currHpValue, which the coroutine reads each frame, so the bar slides toward the
        // newest value.
        if (currHpValue<lastHpValue)
        {
            isHpAdd = false;
            if (!isInHpEff)
            {
                m_uiItemManager.StartCoroutine(HpReduceEff(lastHpValue));              
            }      
               lastHpValue = currHpValue;
        }

    }

    /// <summary>
    /// Two phases: over 0.2 s the main bar eases linearly from _startValue to currHpValue, then
    /// over 0.3 s the buffer bar follows the same way, leaving a trailing strip for the lost hp.
    /// From 0.8 to 0.5, halfway through the first phase the bar shows 0.5 + 0.5 × 0.3 = 0.65.
    /// </summary>
    System.Collections.IEnumerator HpReduceEff(float _startValue)
    {
        isInHpEff = true;
        float  maxTime = 0.2f;
        float time = maxTime;
        while (time>0)
        {
            // A heal during either phase ends the effect with both bars at the current value and
            // both flags cleared.
            if (isHpAdd)
            {
                isInHpEff = false;
                isHpAdd = false;
                m_uiItemManager["FillAmt_Hp"] = currHpValue;
                m_uiItemManager["FillAmt_HpBuffer"] = currHpValue;
                yield break;

            }
            // Scaled deltaTime is 0 while timeScale is 0, so this animation stands still during
            // pause or relive.
            time -= UnityEngine.Time.deltaTime;
            m_uiItemManager["FillAmt_Hp"]=currHpValue+(time/maxTime)*(_startValue-currHpValue);
            yield return 0;
        }
        

        float bufferMaxTime = 0.3f;
        float bufferTime = bufferMaxTime;
        while (bufferTime > 0)
        {
            if (isHpAdd)
            {
                isInHpEff = false;
                isHpAdd = false;
                m_uiItemManager["FillAmt_Hp"] = currHpValue;
                m_uiItemManager["FillAmt_HpBuffer"] = currHpValue;
                yield break;

            }
            bufferTime -= UnityEngine.Time.deltaTime;
            m_uiItemManager["FillAmt_HpBuffer"] = currHpValue + (bufferTime / bufferMaxTime) * (_startValue - currHpValue);
            yield return 0;
        }

        isInHpEff = false;
    }

    /// <summary>
    /// Intro for the boss bar: it fills from 0 to 1 over about one second of scaled time; the
    /// caller must start it as a coroutine.
    /// </summary>
    public System.Collections.IEnumerator BossHPEff()
    {
        (m_uiItemManager["Obj_BossHp"] as UnityEngine.GameObject).SetActive(true);
        float time = 0;
        while (time<1)
        {
            time += UnityEngine.Time.deltaTime;
            m_uiItemManager["FillAmt_BossHp"] = time;
            yield return 0;
        }
    }

    public void HideBossHp()
    {
        (m_uiItemManager["Obj_BossHp"] as UnityEngine.GameObject).SetActive(false);
    }

    public void UpdateBossHp(float _value)
    {
        m_uiItemManager["FillAmt_BossHp"]=_value;
    }

    private void UseSkill()
    {
        // Button presses before MainGameBase.GameStart is set are ignored.
        if (!MainGameBase.GameStart)
        {
            return;
        }     
        GameManager.gameBase.GetRole(0).ReleaseMainSkill();

    }
    private void UseShield()
    {
 
        if (!MainGameBase.GameStart)
            return;
        // The guidance path skips the count and CanUseSkill checks and then shows the shield as
        // spent.
        if (Guidance.instance.IsInGuidance)
        {
            GameManager.gameBase.GetRole(0).ReleaseShieldSkill();
            (m_uiItemManager["Obj_ShieldMask"] as UnityEngine.GameObject).SetActive(true);
            m_uiItemManager["FillAmt_ShieldCD"] = 1f;
            m_uiItemManager["Label_ShieldCount"] = "0";
            return;


        } 
        // Needs a shield left and SkillManager allowing the role's shieldSkill; the use count is
        // raised before the release, and the label shows the remainder.
        if (CoreDataManager.ShieldBuffCount - GameManager.gameBase.UseShieldCount>0 && SkillManager.instance.CanUseSkill(GameManager.gameBase.GetRole(0), (GameManager.gameBase.GetRole(0).characterInfo as RoleInfo).shieldSkill))
        {
            GameManager.gameBase.UseShieldCount++;
            GameManager.gameBase.GetRole(0).ReleaseShieldSkill();
            m_uiItemManager["Label_ShieldCount"] = CoreDataManager.ShieldBuffCount - GameManager.gameBase.UseShieldCount;
            if(CoreDataManager.ShieldBuffCount - GameManager.gameBase.UseShieldCount>0)
            {
                (m_uiItemManager["Obj_ShieldMask"] as UnityEngine.GameObject).SetActive(false);
            }
            else
            {
                (m_uiItemManager["Obj_ShieldMask"] as UnityEngine.GameObject).SetActive(true);
            }
            
        }  

    }  

    private bool overSkillCD=false;
    private bool overShieldCD=false;
    public void SkillCD(float _currTime, float _maxTime)
    {
        // The cast truncates, so anything under one second counts as done: 0.7 gives 0 and clears
        // the label and fill, while 2.6 shows label 2 and fill 2.6 / _maxTime. overSkillCD stops
        // the clearing from repeating on every call until a new cooldown starts.
        if ((int)_currTime <= 0)
        {
            if (overSkillCD)
                return;
            (m_uiItemManager["Obj_SkillCDLabel"] as UnityEngine.GameObject).SetActive(false);
            m_uiItemManager["FillAmt_SkillCD"] = 0f;
            overSkillCD = true;
            return;
        }
        overSkillCD = false;
        if (!(m_uiItemManager["Obj_SkillCDLabel"] as UnityEngine.GameObject).activeSelf)
            (m_uiItemManager["Obj_SkillCDLabel"] as UnityEngine.GameObject).SetActive(true);
        m_uiItemManager["Label_SkillCD"] = (int)_currTime;       
        m_uiItemManager["FillAmt_SkillCD"] = _currTime / _maxTime;
    }


    /// <summary>
    /// Same pattern as SkillCD for the shield button, with overShieldCD as its run-once guard.
    /// </summary>
    public void ShieldCD(float _currTime, float _maxTime)
    {
        if ((int)_currTime <= 0)
        {
            if (overShieldCD)
                return;
            if ((m_uiItemManager["Obj_ShieldCDLabel"] as UnityEngine.GameObject).activeSelf)
                (m_uiItemManager["Obj_ShieldCDLabel"] as UnityEngine.GameObject).SetActive(false);
            m_uiItemManager["FillAmt_ShieldCD"] = 0f;
            overShieldCD = true;
            return;
        }
        overShieldCD = false;
        if (!(m_uiItemManager["Obj_ShieldCDLabel"] as UnityEngine.GameObject).activeSelf)
            (m_uiItemManager["Obj_ShieldCDLabel"] as UnityEngine.GameObject).SetActive(true);
        m_uiItemManager["Label_ShieldCD"] = (int)_currTime;
        m_uiItemManager["FillAmt_ShieldCD"] = _currTime / _maxTime;
    }

    public void ShowCombo(int _num)
    {
        if (!(m_uiItemManager["Obj_ComboView"] as UnityEngine.GameObject).activeSelf)
            (m_uiItemManager["Obj_ComboView"] as UnityEngine.GameObject).SetActive(true);
        // The combo view carries its own UIItemManager, which the animation manager receives with
        // the count.
        UIAnimationManager.Instance.UIEffect_Combo((m_uiItemManager["Obj_ComboView"] as UnityEngine.GameObject).GetComponent<UIItemManager>(), _num);
    }
    public void HideCombo()
    {
        if ((m_uiItemManager["Obj_ComboView"] as UnityEngine.GameObject).activeSelf)
            (m_uiItemManager["Obj_ComboView"] as UnityEngine.GameObject).SetActive(false);
    }
    public void ShowWarnning(bool _isShow)
    {
        (m_uiItemManager["Obj_WarnningView"] as UnityEngine.GameObject).SetActive(_isShow);
    }

    public void ShowCombo(uint _count)
    {
    }

    /// <summary>
    /// Stretches the overlay sprite to the root's manual width and active height so it covers the
    /// screen, tweens alpha to 1 over 0.2 s, then hides it.
    /// </summary>
    public void GetHitEff()
    {
        (m_uiItemManager["Obj_HitView"] as UnityEngine.GameObject).SetActive(true);
        (m_uiItemManager["Obj_HitView"] as UnityEngine.GameObject).GetComponentInChildren<UISprite>().width = UIRoot.list[0].manualWidth;
        (m_uiItemManager["Obj_HitView"] as UnityEngine.GameObject).GetComponentInChildren<UISprite>().height = UIRoot.list[0].activeHeight;
        TweenAlpha tA=TweenAlpha.Begin(m_uiItemManager["Obj_HitView"] as UnityEngine.GameObject, 0.2f,1);
        // TweenAlpha.Begin reuses the tween on the object, so earlier finish handlers are cleared
        // before adding one, and repeated hits do not stack callbacks.
        tA.onFinished.Clear();
        tA.AddOnFinished(() =>
        { 
            (m_uiItemManager["Obj_HitView"] as UnityEngine.GameObject).SetActive(false);
        });
    }
    #region 游戏暂停
    /// <summary>
    /// 游戏暂停
    /// </summary>
    public void GamePause()
    {
        // Freezing scaled time also halts the hp and relive coroutines, which advance by
        // deltaTime.
        UnityEngine.Time.timeScale = 0;
        (m_uiItemManager["Obj_PauseView"] as UnityEngine.GameObject).SetActive(true);
        UIAnimationManager.Instance.Effect_ViewTwScale(m_uiItemManager["Obj_PauseView"] as UnityEngine.GameObject);
    }
    /// <summary>
    /// 继续游戏
    /// </summary>
    private void GameContinue()
    {
        (m_uiItemManager["Obj_PauseView"] as UnityEngine.GameObject).SetActive(false);
        UnityEngine.Time.timeScale = 1;

    }
    /// <summary>
    /// 返回到主界面
    /// </summary>
    private void Back2Main()
    {
        // Leaving mid-battle is reported to analytics as a failed level for the battle id. Time
        // scale is restored before the battle data is released and the main scene loads.
        Umeng.GA.FailLevel(CoreDataManager.Instance.BattleData.id.ToString());
        UnityEngine.Time.timeScale = 1;
        (m_uiItemManager["Obj_PauseView"] as UnityEngine.GameObject).SetActive(false);
        GameManager.instance.ReleaseGameData();
        UnityEngine.Application.LoadLevel("MainScene");
    }
    #endregion

    #region 复活
    /// <summary>
    /// 显示
    /// </summary>
    public void ReliveView(System.Action reliveEvent)
    {
        // False lets the countdown run; ReliceSucced and GiveUp set it true to stop it.
        isRelive = false;   
        m_uiItemManager["FillAmt_ReliveCD"] = 1f;
        // The label depends on ReliveCount: at zero a fixed payment text, otherwise the relive
        // cost for the player's VIP level.
        m_uiItemManager["Label_ReliveView"] = CoreDataManager.Instance.ReliveCount == 0 ? "0.1元信息费(每日首次复活)" : CoreDataManager.VIPInfo[CoreDataManager.PlayerInfoData.vipLevel].reliveCost + "能量罐";
        (m_uiItemManager["Obj_ReliveView"] as UnityEngine.GameObject).SetActive(true);
        // The countdown starts only when the view animation calls StartReliveCountDown back.
        UIAnimationManager.Instance.Eff_ReliveBiew(m_uiItemManager["Obj_ReliveView"] as UnityEngine.GameObject,
            m_uiItemManager["Obj_ReliveLabel"] as UnityEngine.GameObject, 
            m_uiItemManager["Obj_ReliveShadow"] as UnityEngine.GameObject, 
            m_uiItemManager["Obj_ReliveLine"] as UnityEngine.GameObject,
            StartReliveCountDown);
        // Removes click handlers left from an earlier relive view before the new delegate is
        // bound.
        ReliveBtnObj.GetComponent<UIEventTrigger>().onClick.Clear();
        m_uiItemManager["Btn_ReliveView_Relive"] = new EventDelegate(() =>
        {
            UIManager.GetUI<MaskViewManager>().ShowUp();
            // Time is frozen while the purchase runs, and reliveEvent is kept for ReliceSucced to
            // invoke.
            UnityEngine.Time.timeScale = 0;
            reliveAction = reliveEvent;
            if (CoreDataManager.Instance.ReliveCount == 0)
            {
                IAPController.instance.Pay(60001,()=>
                {
                    UnityEngine.Time.timeScale = 1;
                }, null);
            }
            else
            {
                IAPController.instance.BuyReborn(null);
            }
            
        });
    }
    private void StartReliveCountDown()
    {       
        m_uiItemManager.StartCoroutine(ReliveTime());
    }

    private System.Action reliveAction;
    private bool isRelive;
    public void ReliceSucced()
    {
        // Setting the flag first makes the ReliveTime loop exit without calling GiveUp; then the
        // stored action runs and Relive restores time and closes the view.
        isRelive = true;
        reliveAction();
        Relive();

    }

    private System.Collections.IEnumerator ReliveTime()
    {
        // Five seconds of scaled time; because the relive button sets timeScale to 0, the
        // countdown stops while a purchase is pending.
        float time = 5;
        m_uiItemManager["FillAmt_ReliveCD"] = 1f;
        while (time>0 && !isRelive)
        {
            time -= UnityEngine.Time.deltaTime;
            yield return 0;
            // Updated after the yield; with 2.5 s left the fill is 0.5.
            m_uiItemManager["FillAmt_ReliveCD"] = time / 5;
        }
        if (!isRelive)
        {
             GiveUp();
        }
    }
    private void Relive()
    {
        UnityEngine.Time.timeScale = 1;
        (m_uiItemManager["Obj_ReliveView"] as UnityEngine.GameObject).SetActive(false);
    }
    public void GiveUp()
    {
        // Stops every coroutine on the manager, including hp, count-up and boss bar effects, not
        // only the countdown.
        m_uiItemManager.StopAllCoroutines();
        isRelive = true;
        UnityEngine.Time.timeScale = 1;
        (m_uiItemManager["Obj_ReliveView"] as UnityEngine.GameObject).SetActive(false);
        GameManager.gameBase.OverGame();
    }
    #endregion
}
