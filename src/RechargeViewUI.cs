/*
 * Builds a recharge shop screen: a VIP progress header and a pooled list of purchasable entries
 * taken from CoreDataManager.PowerMallInfo. ShowUp activates the prefab and runs Init, which
 * redraws the VIP header, resets scrolling, sets the row range from count and plays the entry
 * effects once per showing; Hide deactivates it and ResetUI clears the flag and effects. An
 * entry's get button stores that row's manager, shows a mask view and starts a payment through
 * IAPController. RechargeSucced and BuyMonthCardSucced then redraw the VIP header, and
 * BuyMonthCardSucced also the stored row's remaining-days label.
 */
using UnityEngine; //导入UnityEngine命名空间  
using System.Collections;//导入集合命名空间

public class RechargeViewUI {

	/// <summary>
	/// Public flag, true from the first Init of a showing until ResetUI; it keeps the entry effects
	/// from replaying while the screen stays open.
	/// </summary>
	public bool IsInThisView;//标记是否进入了此页

	private const int maxVIp = 5;//最大VIP等级

	private GameObject m_ThisObj;//打开关闭UI
	private UIItemManager  m_UIItemManager;//获取UI管理
	private GameObject GridObj;//充值Grid
	private GameObject TitleRechargeItemObj;//标题
	private GameObject RechargeItemsViewObj;//充值物品栏

	private UIWrapContent WrapContent;//WrapContent池代码获取
	private GameObject[] RechargeItemObjs;//充值项物体

	//下面是UI特效
	private GameObject MainPageEffPa;//主界面特效父物体
	private GameObject BackBtnObj;//返回按钮
	private GameObject BtnLObj;//主页左侧按钮面板

	private GameObject GearEffPa;//齿轮特效镶嵌

	private Vector3 BtnLObjPos;
	private Vector3 BackBtnObjPos;

	/// <summary>
	/// Entry count read once in the constructor; MaxIndex and the row bounds check both use it, so
	/// it must match PowerMallInfo.Length from that point on.
	/// </summary>
	private int count;

	public RechargeViewUI()
	{
		GameObject _uiObj = UnityEngine.Resources.Load<GameObject>("UI/Mainscene/RechargeViewUI");
		//加载自身实例
		m_ThisObj = NGUITools.AddChild(UnityEngine.GameObject.Find("UI Root"), _uiObj);
		m_UIItemManager = m_ThisObj.GetComponent<UIItemManager>();

		RechargeItemsViewObj = m_UIItemManager["Obj_RechargeItemsView"] as GameObject;
		GridObj = m_UIItemManager["Obj_RechargeGrid"] as GameObject;

		MainPageEffPa = m_UIItemManager["Obj_MainPageEffPa"] as GameObject;
		BackBtnObj = m_UIItemManager["Obj_BackBtn"] as GameObject;
		BtnLObj = m_UIItemManager["Obj_BtnL"] as GameObject;
		
		GearEffPa = m_UIItemManager["Obj_GearEffPa"] as GameObject;

		//绑定回调
		WrapContent = GridObj.GetComponent<UIWrapContent>();
	
		m_UIItemManager["Btn_Back"] = new EventDelegate(() =>
		                                                {
			Hide();
			//打开上个界面
			UIManager.GetUI<MainStoreUI>().ShowUp();
			
		});
		m_UIItemManager["Btn_Bag"] = new EventDelegate(() =>
		                                               {
			Hide();
			//打开背包界面
			UIManager.GetUI<BagUI>().ShowUp();
		});

		// The privilege button hides this screen and opens the VIP view.
		m_UIItemManager["Btn_Privilege"] = new EventDelegate(() =>
	                                                    	{
		                                            			Privilege();

		                                            		});

		//充值项物品数量
		count = CoreDataManager.PowerMallInfo.Length;

		BtnLObjPos = BtnLObj.transform.localPosition;
		BackBtnObjPos = BackBtnObj.transform.localPosition;
	}
	

	
	public void ShowUp()
	{
		//打开界面
		m_ThisObj.SetActive(true);
		//初始化界面反馈属性
		Init();
	}
	//关闭界面
	public void Hide()
	{
		//关闭界面
		m_ThisObj.SetActive(false);
		//恢复界面反馈属性
		ResetUI();
	}
	
	private void Init()
	{
		InitVipInfo ();

		//移动视图到滚动视图
		SpringPanel.Begin(RechargeItemsViewObj, new Vector3(0f, 0f), 8);
		
		//重生刷新WarpContent
		WrapContent.SortBasedOnScrollMovement();
		// With 6 entries MaxIndex is 5; 0 entries give -1.
		WrapContent.MaxIndex = count -1;
		
		// The callback is attached only on the first Init; later calls redraw the existing rows
		// with WrapContent() instead of subscribing again.
		if (WrapContent.onInitializeItem == null)
		{
			WrapContent.mFirstTime = true;
			WrapContent.onInitializeItem += RechargeInitialize;
		}
		else
		{
			WrapContent.mFirstTime = true;
			WrapContent.WrapContent();
		}
		
		//UI特效
		if (!IsInThisView)
		{
			IsInThisView = true;
			UIAnimationManager.Instance.UIEffect_001(BtnLObj,BackBtnObj,
			                                         BtnLObjPos,
			                                         BackBtnObjPos,
			                                         new Vector3(-700f,-850f,0f),
			                                         new Vector3(700f,-850f,0f),
			                                         0.0f);
			UIAnimationManager.Instance.UIEffect_004(MainPageEffPa,"img_shop_title_power");
			UIAnimationManager.Instance.UIEffect_005(GearEffPa,new Vector3(0f,-1000f,0f),0.0f);
		}
		
	}
	
	private void ResetUI()
	{
		IsInThisView = false;
		UIAnimationManager.Instance.DestoryEffObj(GearEffPa);
		UIAnimationManager.Instance.DestoryEffObj(MainPageEffPa);
		
	}



	//重构界面(PoolInit)
	private void RechargeInitialize(GameObject obj, int wrapIndx, int realIndex)
	{
		if (realIndex < 0 || realIndex >= count)
		{
			if(obj.activeSelf)
				obj.SetActive(false);
		}
		else
		{
			if(!obj.activeSelf)
				obj.SetActive(true);
			
			UIItemManager _manager = obj.GetComponent<UIItemManager>();
		
			//金币描述
			_manager["Label_Description"] = CoreDataManager.Instance.ReturnMallDescriptiong(CoreDataManager.PowerMallInfo[realIndex].id);
			_manager["Label_Title"] = CoreDataManager.Instance.ReturnMallTitle(CoreDataManager.PowerMallInfo[realIndex].id);

			// The description block moves to y 10 when the entry has an empty title and sits at y
			// -15 below a title otherwise.
			if(CoreDataManager.Instance.ReturnMallTitle(CoreDataManager.PowerMallInfo[realIndex].id) == string.Empty)
			{
				(_manager["Obj_Description"] as GameObject).transform.localPosition = new Vector3(-250f,10f,0f);
			}
			else
			{
				(_manager["Obj_Description"] as GameObject).transform.localPosition = new Vector3(-250f,-15f,0f);
			}


			//金币剩余天数
			_manager["Label_Days"] = string.Empty;
			// The days label is cleared first because rows are reused; only the entry with id
			// 10001 gets remaining-days text, and only while DailyMonthCardGet is non-null.
			if(CoreDataManager.PowerMallInfo[realIndex].id == 10001)
			{
				_manager["Label_Days"] = (CoreDataManager.DailyMonthCardGet == null ? string.Empty
				                        : "剩余:" + CoreDataManager.DailyMonthCardGet.leftDay + "天");
			}


			// Integer division by 10: a price of 60 shows 6, and 65 also shows 6.
			_manager["Label_Price"] = CoreDataManager.PowerMallInfo[realIndex].price / 10 + "元";
			// Two static lookups: the mall info for the entry id gives an icon id, which maps to a
			// resource name used as the sprite.
			_manager["Sprite_Icon"] = CoreStaticDataManager.instance.GetResourceById(
				CoreStaticDataManager.instance.GetMallInfoByID(CoreDataManager.PowerMallInfo[realIndex].id).iconId).str_ResourceName;
			
			//热击发获取按钮
			(_manager["Obj_Get"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
			// The lambda captures these locals, so the button later buys the entry at this row's
			// index and records this row's manager.
			int _index = realIndex;
			UIItemManager manager = _manager;
			_manager["Btn_Get"] = new EventDelegate(() =>
			                                        {
				GetRecharge(_index,manager);
			});

		}
	}

	//特权图标
	private void Privilege()
	{
		//打开VIP视图
		
		Hide();
		
		UIManager.GetUI<VipViewUI>().ShowUp();
		
	}
	



	//购买充值
	private void GetRecharge(int _index,UIItemManager _manager)
	{
		//引导充值
		monthCardManager = _manager;

		// Before this, the row's manager is kept in monthCardManager for BuyMonthCardSucced; the
		// mask view is shown, then the entry id is passed to Pay with null for both remaining
		// arguments.
		UIManager.GetUI<MaskViewManager>().ShowUp();


		IAPController.instance.Pay (CoreDataManager.PowerMallInfo[_index].id,null,null);

	}

	//月卡
	UIItemManager monthCardManager;

	//初始化VIP情况
	private void InitVipInfo()
	{
		//当前Vip等级
		int vip = CoreDataManager.PlayerInfoData.vipLevel;

		//离升级还剩下多少钱数
		int restMoney = CoreDataManager.PlayerInfoData.vipLevel == 5 ? 0 : CoreDataManager.VIPInfo[vip + 1].experience/10 - CoreDataManager.PlayerInfoData.money/10;

	
		//充值信息
		string vipDes = vip == CoreDataManager.VIPInfo.Count - 1 ? "vip已满级！再也无法升级了!" : "再充值" + (restMoney < 0 ? 0 : restMoney) + "元\n即可升级vip等级至vip " + (vip + 1);

		//充值进度
		float vipPro = vip == CoreDataManager.VIPInfo.Count - 1 ? 1.0f : (float)(CoreDataManager.PlayerInfoData.money - CoreDataManager.VIPInfo[vip].experience) / 
			(float)(CoreDataManager.VIPInfo[vip + 1].experience - CoreDataManager.VIPInfo[vip].experience);
		
		
		//下面2行控件嵌套，错开可以正常显示
		m_UIItemManager["Label_VipDescription"] = vipDes;
		// Below the top level, progress is (money - VIPInfo[vip].experience) /
		// (VIPInfo[vip+1].experience - VIPInfo[vip].experience): money 150 with thresholds 100 and
		// 300 gives 0.25, and the text asks for 300/10 - 150/10 = 15 more, clamped at 0. At the
		// last index, progress is 1.
		m_UIItemManager["FillAmt_VipProgres"] = vipPro;
	
		// Below the top level, the labels show progress within the current level divided by 10,
		// which gives 5 of 20 for the example above; at the last level both show that level's
		// threshold divided by 10.
		if(CoreDataManager.PlayerInfoData.vipLevel < CoreDataManager.VIPInfo.Count - 1)
		{
			//当前进度
			m_UIItemManager["Label_VipProgres"] = (CoreDataManager.PlayerInfoData.money - CoreDataManager.VIPInfo[vip].experience)/10;

			//下个等级最多能到达多少进度
			m_UIItemManager["Label_VipMax"] = (CoreDataManager.VIPInfo[vip + 1].experience - CoreDataManager.VIPInfo[vip].experience )/ 10;
		}
		else
		{
			//当前进度
			m_UIItemManager["Label_VipProgres"] = CoreDataManager.VIPInfo[vip].experience/10;
			
			//下个等级最多能到达多少进度
			m_UIItemManager["Label_VipMax"] = CoreDataManager.VIPInfo[vip].experience / 10;
		}

	}

	//充值成功
	public void RechargeSucced()
	{
		//重新初始化VIP等级与进度
		InitVipInfo();
		
	}

	/// <summary>
	/// Redraws the VIP header, then rewrites the days label on the row stored by the last
	/// GetRecharge call.
	/// </summary>
	public void BuyMonthCardSucced()
	{
		InitVipInfo();

		monthCardManager["Label_Days"] = (CoreDataManager.DailyMonthCardGet == null ? string.Empty
		                                  : "剩余:" + CoreDataManager.DailyMonthCardGet.leftDay + "天");
	}

}
