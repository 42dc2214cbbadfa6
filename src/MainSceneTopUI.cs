/*
 * Builds and drives the main scene's top bar. It puts a prefab under the UI root, routes each
 * button through the UIItemManager indexer to a handler, and shows the player's name, fighting
 * force, power, max power, coins and energy from CoreDataManager. ShowUp flags the bar as in view
 * and calls Init, which writes the labels and then copies the same values into private fields
 * through InitData. ReInitLabel later compares those copies with current data and rolls each
 * changed label from the old to the new number. EnergyFlyEff is a coroutine that plays a short arc
 * animation and then starts a battle.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A plain class rather than a MonoBehaviour, so every coroutine it needs is started on a
/// UIItemManager component, either its own or, for EnergyFlyEff, the caller's.
/// </summary>
public class MainSceneTopUI
{
    #region var
	/// <summary>
	/// The item manager.
	/// </summary>
	public UIItemManager ItemManager;

	/// <summary>
	/// The is in this view.
	/// </summary>
	public bool IsInThisView = false;

	/// <summary>
	/// The m this object.
	/// </summary>
	private GameObject m_ThisObj;
	
	/// <summary>
	/// The m_UIItemManager.
	/// </summary>
	private UIItemManager m_UIItemManager;

	/// <summary>
	/// The m folat btns.
	/// </summary>
	private GameObject m_folatBtns;
	
	/// <summary>
	/// The m_coin number eff.
	/// </summary>
	private NumberChangeEff m_coinNumEff;
	
	/// <summary>
	/// The m_power number eff.
	/// </summary>
	private NumberChangeEff m_powerNumEff;
	
	/// <summary>
	/// The m_max power number eff.
	/// </summary>
	private NumberChangeEff m_maxPowerNumEff;
	
	/// <summary>
	/// The m_energy can number eff.
	/// </summary>
	private NumberChangeEff m_energyCanNumEff;
	
	/// <summary>
	/// The m_fight force number eff.
	/// </summary>
	private NumberChangeEff m_fightForceNumEff;

	/// <summary>
	/// The click eff pa.
	/// </summary>
	public GameObject ClickEffPa;
	
	/// <summary>
	/// The m_level.
	/// </summary>
	private int m_Level;
	
	/// <summary>
	/// The m_ fighting force.
	/// </summary>
	private int m_FightingForce;
	
	/// <summary>
	/// The m_manual.
	/// </summary>
	private int m_Manual;
	
	/// <summary>
	/// The m_ max manual.
	/// </summary>
	private int m_MaxManual;
	
	/// <summary>
	/// The m_coin.
	/// </summary>
	private int m_Coin;
	
	/// <summary>
	/// The m_energy.
	/// </summary>
	private int m_Energy;
    #endregion
    /// <summary>
    /// Initializes a new instance of the <see cref="MainSceneTopUI"/> class.
    /// </summary>
    public MainSceneTopUI()
    {
        // The prefab is loaded and placed at construction time, so creating this object needs the
        // prefab under the Resources UI/Mainscene path and a scene object named "UI Root".
        GameObject _prefab = Resources.Load<GameObject>("UI/Mainscene/MainSceneTopUI");
        m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), _prefab);
        m_UIItemManager = m_ThisObj.GetComponent<UIItemManager>();
        // ItemManager is the same component as m_UIItemManager, exposed so other classes can reach
        // the bar's items.
        ItemManager = m_UIItemManager;
        // Items are looked up by string key and cast with as, so a key that does not hold a
        // GameObject yields null rather than throwing.
        m_folatBtns = m_UIItemManager["Obj_FloatBtns"] as GameObject;
        ClickEffPa = m_UIItemManager["Obj_ClickEffPa"] as GameObject;

        // Assigning an EventDelegate to a Btn_ key registers that button's click handler; each
        // lambda forwards to a handler method below.
        m_UIItemManager["Btn_ManualRecharge"] = new EventDelegate(() =>
        {
            RechargeManual();
        });
        m_UIItemManager["Btn_CoinRecharge"] = new EventDelegate(() =>
        {
            RechargeCoin();
        });
        m_UIItemManager["Btn_EnergyRecharge"] = new EventDelegate(() =>
        {
            RechargeEnergy();
        });
        m_UIItemManager["Btn_SignIn"] = new EventDelegate(() =>
        {
            BtnSignIn();
        });
        m_UIItemManager["Btn_Gift"] = new EventDelegate(() =>
        {
            BtnGift();
        });
        m_UIItemManager["Btn_Task"] = new EventDelegate(() =>
        {
            // The task-info request is sent first, then BtnTask opens the task view and hides the
            // bottom bar; the view is opened without waiting for any reply.
            TaskMessageHandler.SendGetTaskInfo();
            BtnTask();
        });
        m_UIItemManager["Btn_Activity"] = new EventDelegate(() =>
        {
            BtnActivity();
        });
        m_UIItemManager["Btn_Setting"] = new EventDelegate(() =>
        {
            BtnSetting();
        });
        m_UIItemManager["Btn_MoreGame"] = new EventDelegate(() =>
        {
            IAPController.instance.ShowMoreGame();
            Debug.Log("More game...");
        });
        m_UIItemManager["Btn_Bag"] = new EventDelegate(() =>
        {
            BtnBag();
        });

        // Each NumberChangeEff is tied to one label key; ReInitLabel later fills its orginNum and
        // tarNum and runs UIEffect_NumChange to roll that label between them.
        m_coinNumEff = new NumberChangeEff(m_UIItemManager, "Label_Coin");
        m_powerNumEff = new NumberChangeEff(m_UIItemManager, "Label_Manual");
        m_maxPowerNumEff = new NumberChangeEff(m_UIItemManager, "Label_MaxManual");
        m_energyCanNumEff = new NumberChangeEff(m_UIItemManager, "Label_Energy");
        m_fightForceNumEff = new NumberChangeEff(m_UIItemManager, "Label_FightingForce");
    }

    /// <summary>
    /// Shows up.
    /// </summary>
    public void ShowUp()
    {   
		// ReInitLabel and RecoveryEnergy check both this flag and activeSelf, and Init runs after
		// activation, so the labels are rewritten from current data every time the bar appears.
		IsInThisView = true;
        m_ThisObj.SetActive(true);
        Init();
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>
    public void Hide()
    {
		// With the flag cleared, ReInitLabel and RecoveryEnergy leave the labels alone until the
		// next ShowUp.
		IsInThisView = false;
        m_ThisObj.SetActive(false);
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    public void Init()
    {
        // Values are written straight to the labels with no animation; the level is always written
        // as 0 and the experience fill as 0.8f.
        m_UIItemManager["Label_Level"] = 0;
        m_UIItemManager["Label_Name"] = CoreDataManager.PlayerInfoData.nickName;
        m_UIItemManager["Label_FightingForce"] = CoreDataManager.SelectedRoleData.fightForce;
        m_UIItemManager["Label_Manual"] = CoreDataManager.PlayerInfoData.power;
        m_UIItemManager["Label_MaxManual"] = CoreDataManager.PlayerInfoData.maxPower;
        m_UIItemManager["Label_Coin"] = CoreDataManager.PlayerInfoData.coins;
        m_UIItemManager["Label_Energy"] = CoreDataManager.PlayerInfoData.energyCan;
        m_UIItemManager["FillAmt_Exp"] = 0.8f;
        // The copy must come after the label writes so it matches what is on screen; ReInitLabel
        // animates from these copies.
        InitData();
    }

    /// <summary>
    /// Inits the data.
    /// </summary>
    private void InitData()
    {
        // Mirrors exactly the values written by Init; these fields are the starting points for
        // ReInitLabel's counters.
        m_Level = 0;
        m_FightingForce = CoreDataManager.SelectedRoleData.fightForce;
        m_Manual = CoreDataManager.PlayerInfoData.power;
        m_MaxManual = CoreDataManager.PlayerInfoData.maxPower;
        m_Coin = CoreDataManager.PlayerInfoData.coins;
        m_Energy = CoreDataManager.PlayerInfoData.energyCan;
    }

    /// <summary>
    /// Recharges the manual.
    /// </summary>
    private void RechargeManual()
    {
        // Only this bar is hidden, by passing its runtime type, before another view opens. The
        // Manual button opens EnergyViewUI, the Coin button opens CoinViewUI and the Energy button
        // opens RechargeViewUI.
        UIManager.HideSomeUI(new[] { this.GetType() });
        UIManager.GetUI<EnergyViewUI>().ShowUp();
    }

    /// <summary>
    /// Recharges the coin.
    /// </summary>
    private void RechargeCoin()
    {
        UIManager.HideSomeUI(new[] { this.GetType() });
        UIManager.GetUI<CoinViewUI>().ShowUp();
    }

    /// <summary>
    /// Recharges the energy.
    /// </summary>
    private void RechargeEnergy()
    {
        UIManager.HideSomeUI(new[] { this.GetType() });
        UIManager.GetUI<RechargeViewUI>().ShowUp();
    }

    /// <summary>
    /// Starts the game.
    /// </summary>
    public IEnumerator EnergyFlyEff()
    {
        (m_UIItemManager["Obj_EnergyObj"] as GameObject).transform.localPosition = new Vector3(-344, 765, 0);
        (m_UIItemManager["Obj_EnergyObj"] as GameObject).SetActive(true);
        // The object starts at (-344, 765). Over maxTime of 0.6 s, x moves linearly by 300 to
        // about -44, while y is the start plus MainScene's aniCurve at the elapsed time, so the
        // curve's shape between 0 and 0.6 sets the arc.
        float time = 0;
        float maxTime = 0.6f;
        Vector3 startPos = (m_UIItemManager["Obj_EnergyObj"] as GameObject).transform.localPosition;
        float y = startPos.y;
        float x = startPos.x;
        while (time < maxTime)
        {
            // Time is advanced before it is used, so the last step can pass 0.6: with 0.25 s
            // steps, time goes 0.25, 0.5, 0.75 and x ends at -344 + 1.25 * 300 = 31.
            time += Time.deltaTime;
            x = startPos.x + (time / maxTime) * 300;
            y = startPos.y + MainScene.instance.aniCurve.Evaluate(time);
            (m_UIItemManager["Obj_EnergyObj"] as GameObject).transform.localPosition = new Vector3(x, y, 0);
            // The loop resumes after the next fixed update and ends once the accumulated time
            // reaches maxTime.
            yield return new WaitForFixedUpdate();
        }
        (m_UIItemManager["Obj_EnergyObj"] as GameObject).SetActive(false);
        // After the arc, the effect objects under the bottom bar's RoleModPa are destroyed and
        // every UI is hidden before battle data is chosen.
        UIAnimationManager.Instance.DestoryEffObj(UIManager.GetUI<MainSceneBottomUI>().RoleModPa);
        UIManager.HideAllUI();
        // Battle data comes from entry 0 of either the guidance table or the endless table,
        // depending on whether guidance is running, and is set before GameStart is called.
        if (Guidance.instance.IsInGuidance)
        {
            CoreDataManager.Instance.BattleData = CoreStaticDataManager.instance.m_dicStaticGuidanceBattleData[0];
        }
        else
        {
            CoreDataManager.Instance.BattleData = CoreStaticDataManager.instance.m_dicStaticEndlessBattleData[0];
        }
        GameManager.instance.GameStart();
        // After the game starts, the mask view is shown during guidance and hidden otherwise.
        if (Guidance.instance.IsInGuidance)
        {
            UIManager.GetUI<MaskViewManager>().ShowUp();
        }
        else
        {
            UIManager.GetUI<MaskViewManager>().Hide();
        }
    }

    /// <summary>
    /// Res the init label.
    /// </summary>
    public void ReInitLabel()
    {
		// Each block animates one value only when the bar is flagged in view, its object is active
		// and the stored copy differs from current data. For example, with m_Coin at 100 and coins
		// now 150, the coin label rolls from 100 to 150.
		if (IsInThisView && m_Manual != CoreDataManager.PlayerInfoData.power && m_ThisObj.activeSelf)
        {
            m_powerNumEff.orginNum = m_Manual;
            m_powerNumEff.tarNum = CoreDataManager.PlayerInfoData.power;
            // The counter coroutine runs on the UIItemManager MonoBehaviour, since this class
            // cannot run coroutines itself.
            m_UIItemManager.StopCoroutine(NumberChangeEff.UIEffect_NumChange(m_powerNumEff));
            m_UIItemManager.StartCoroutine(NumberChangeEff.UIEffect_NumChange(m_powerNumEff));
        }
		if (IsInThisView && m_MaxManual != CoreDataManager.PlayerInfoData.maxPower && m_ThisObj.activeSelf)
        {
            m_maxPowerNumEff.orginNum = m_MaxManual;
            m_maxPowerNumEff.tarNum = CoreDataManager.PlayerInfoData.maxPower;
            m_UIItemManager.StopCoroutine(NumberChangeEff.UIEffect_NumChange(m_maxPowerNumEff));
            m_UIItemManager.StartCoroutine(NumberChangeEff.UIEffect_NumChange(m_maxPowerNumEff));
        }
		if (IsInThisView && m_Coin != CoreDataManager.PlayerInfoData.coins && m_ThisObj.activeSelf)
        {
            m_coinNumEff.orginNum = m_Coin;
            m_coinNumEff.tarNum = CoreDataManager.PlayerInfoData.coins;
            m_UIItemManager.StopCoroutine(NumberChangeEff.UIEffect_NumChange(m_coinNumEff));
            m_UIItemManager.StartCoroutine(NumberChangeEff.UIEffect_NumChange(m_coinNumEff));
        }
		if (IsInThisView && m_Energy != CoreDataManager.PlayerInfoData.energyCan && m_ThisObj.activeSelf)
        {
            m_energyCanNumEff.orginNum = m_Energy;
            m_energyCanNumEff.tarNum = CoreDataManager.PlayerInfoData.energyCan;
            m_UIItemManager.StopCoroutine(NumberChangeEff.UIEffect_NumChange(m_energyCanNumEff));
            m_UIItemManager.StartCoroutine(NumberChangeEff.UIEffect_NumChange(m_energyCanNumEff));
        }
		if (IsInThisView && m_FightingForce != CoreDataManager.SelectedRoleData.fightForce && m_ThisObj.activeSelf)
        {
            m_fightForceNumEff.orginNum = m_FightingForce;
            m_fightForceNumEff.tarNum = CoreDataManager.SelectedRoleData.fightForce;
            m_UIItemManager.StopCoroutine(NumberChangeEff.UIEffect_NumChange(m_fightForceNumEff));
            m_UIItemManager.StartCoroutine(NumberChangeEff.UIEffect_NumChange(m_fightForceNumEff));
        }
        // The copies are refreshed even when nothing animated or the bar is hidden, so changes
        // made while hidden are not animated later; the next ShowUp writes them directly through
        // Init.
        InitData();
    }

    /// <summary>
    /// Btns the gift.
    /// </summary>
    private void BtnGift()
    {
        // Gift, sign-in and setting open over the bar without hiding anything. Task, activity and
        // bag also hide the bottom bar.
        UIManager.GetUI<PackGift>().ShowUp();
    }

    /// <summary>
    /// Btns the sign in.
    /// </summary>
    private void BtnSignIn()
    {
        UIManager.GetUI<SignInUI>().ShowUp();
    }

    /// <summary>
    /// Btns the task.
    /// </summary>
    private void BtnTask()
    {
        UIManager.GetUI<TaskAndAchievementUI>().ShowUp();
        UIManager.GetUI<MainSceneBottomUI>().Hide();
    }

    /// <summary>
    /// Btns the activity.
    /// </summary>
    private void BtnActivity()
    {
        UIManager.GetUI<ActivityUI>().ShowUp();
        UIManager.GetUI<MainSceneBottomUI>().Hide();
    }

    /// <summary>
    /// Btns the setting.
    /// </summary>
    private void BtnSetting()
    {
        UIManager.GetUI<SettingUI>().ShowUp();
    }

    /// <summary>
    /// Btns the bag.
    /// </summary>
    private void BtnBag()
    {
        UIManager.GetUI<BagUI>().ShowUp();
        UIManager.GetUI<MainSceneBottomUI>().Hide();
    }

    /// <summary>
    /// Controlalls the float bts show.
    /// </summary>
    /// <param name="_flag">If set to <c>true</c> _flag.</param>
    public void CtrlFloatBtsShow(bool _flag)
    {
        // Shows or hides the whole floating-buttons group found in the constructor.
        m_folatBtns.SetActive(_flag);
    }

    /// <summary>
    /// Recoverys the energy.
    /// </summary>
    /// <param name="_num">Number.</param>
    public void RecoveryEnergy(int _num)
    {
		// The power label is set directly, without animation and without updating m_Manual, so the
		// next ReInitLabel still compares against the older copy.
		if (IsInThisView && m_ThisObj.activeSelf)
        {
            m_UIItemManager["Label_Manual"] = _num;
        }
    }
}
