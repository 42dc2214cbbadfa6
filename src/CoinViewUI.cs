/*
 * Shows the coin shop as a recycled scrolling list of CoreDataManager.CoinMallInfo entries, each
 * with an icon, title, description, price and buy button. ShowUp activates the root and calls
 * Init, which springs the scroll panel back to the origin and sets UIWrapContent's index range
 * from the entry count. Init then either subscribes CoinInitialize once or re-runs the wrap so the
 * visible cells refill. CoinInitialize fills one cell for a given realIndex, and that cell's buy
 * button sends the entry's id through MallMessageHandler. Hide deactivates the root and destroys
 * the entrance effects so the next showing replays them.
 */
using UnityEngine;

public class CoinViewUI {

	private bool isCloseUIEff=false;//是否开启UI关闭动画

	private GameObject m_ThisObj;
	private UIItemManager m_UIItemManager;
	
	private GameObject MainViewObj;
	
	private GameObject GridObj;
	private UIWrapContent WrapContent;

	private GameObject MainPageEffPa;//主界面动效父类对象

	private GameObject BackBtnObj;//返回按钮对象

	private GameObject BtnLObj;//右侧按钮集合

	private GameObject GearEffPa;//齿轮动画父类对象

	private int count=0;

	private Vector3 BtnLObjPos;
	private Vector3 BackBtnObjPos;

	//Init
	public CoinViewUI () {
		
		GameObject res_ui = Resources.Load<GameObject>("UI/Mainscene/CoinViewUI");
		m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), res_ui);
		m_UIItemManager = m_ThisObj.GetComponent<UIItemManager>();
		
		MainViewObj=m_UIItemManager["Obj_MainView"] as GameObject;
		
		GridObj=m_UIItemManager["Obj_Grid"] as GameObject;

		MainPageEffPa=m_UIItemManager["Obj_MainPageEffPa"] as GameObject;
		
		BackBtnObj=m_UIItemManager["Obj_BackBtn"] as GameObject;
		
		BtnLObj=m_UIItemManager["Obj_BtnL"] as GameObject;

		GearEffPa = m_UIItemManager["Obj_GearEffPa"] as GameObject;
		
		WrapContent=GridObj.GetComponent<UIWrapContent>();

		m_UIItemManager["Btn_Back"]=new EventDelegate(()=>{
			this.Hide();
			UIManager.GetUI<MainStoreUI>().ShowUp();
		});
		
		m_UIItemManager["Btn_Bag"]=new EventDelegate(()=>{
			UIManager.GetUI<BagUI>().ShowUp();
			Hide();
		});

		BtnLObjPos=BtnLObj.transform.localPosition;
		BackBtnObjPos=BackBtnObj.transform.localPosition;

	}
	
	public void ShowUp(){
		m_ThisObj.SetActive(true);
		Init();
	}
	
	public void Hide(){
		m_ThisObj.SetActive(false);
		ResetUI();
	}
	
	private void Init(){
		// Springs the list panel back to the origin at strength 8, so each showing starts at the
		// first entries.
		SpringPanel.Begin(MainViewObj,new Vector3(0,0),8);

		count=CoreDataManager.CoinMallInfo.Length;
		
		WrapContent.SortBasedOnScrollMovement();
		// Highest real index the wrap will request: 5 entries give 4, while 0 or 1 entry give 1,
		// and CoinInitialize hides any cell past the last entry.
		WrapContent.MaxIndex=(count<=1?1:count-1);
		// The handler is attached only the first time so it is never subscribed twice; later
		// showings re-run WrapContent so the cells pick up current data.
		if(WrapContent.onInitializeItem==null)
		{
			WrapContent.mFirstTime=true;
			WrapContent.onInitializeItem+=CoinInitialize;
		}else{
			WrapContent.mFirstTime=true;
			WrapContent.WrapContent();
		}

		if(!isCloseUIEff)
		{
			isCloseUIEff=true;
			UIAnimationManager.Instance.UIEffect_001(BtnLObj,BackBtnObj,BtnLObjPos,BackBtnObjPos,new Vector3(
				-700,-850,0),new Vector3(700,-850,0),0);
			UIAnimationManager.Instance.UIEffect_004(MainPageEffPa,"img_shop_title_gold");
			UIAnimationManager.Instance.UIEffect_005(GearEffPa,new Vector3(0,-1000,0),0);
		}
	}
	
	private void ResetUI(){
		isCloseUIEff=false;

		UIAnimationManager.Instance.DestoryEffObj(GearEffPa);
		UIAnimationManager.Instance.DestoryEffObj(MainPageEffPa);
	}
	
	private void CoinInitialize(GameObject obj,int wrapIndx, int realIndex){
		// Cells past the last entry are hidden, which covers the MaxIndex floor of 1.
		if(realIndex>count-1)
		{
			obj.SetActive(false);
			return;
		}
		obj.SetActive(true);
		UIItemManager _uiItemManager=obj.GetComponent<UIItemManager>();
		_uiItemManager["Sprite_Icon"]= CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetMallInfoByID(CoreDataManager.CoinMallInfo[realIndex].id).iconId).str_ResourceName;

		_uiItemManager["Label_Description"]=CoreDataManager.Instance.ReturnMallDescriptiong(CoreDataManager.CoinMallInfo[realIndex].id);
		_uiItemManager["Label_Title"]=CoreDataManager.Instance.ReturnMallTitle(CoreDataManager.CoinMallInfo[realIndex].id);
		
		// Without a title the description sits higher, at y = 10 instead of -15.
		if(CoreDataManager.Instance.ReturnMallTitle(CoreDataManager.CoinMallInfo[realIndex].id)==string.Empty)
		{
			(_uiItemManager["Obj_Description"] as GameObject).transform.localPosition=new Vector3(-250,10,0);
		}else{
			(_uiItemManager["Obj_Description"] as GameObject).transform.localPosition=new Vector3(-250,-15,0);
		}
		
		(_uiItemManager["Obj_Get"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();//清除绑定事件 避免重复绑定
		
		int _index = realIndex;
		_uiItemManager["Btn_Get"]=new EventDelegate(()=>{
			GetCoin(_index);
		});
		
		_uiItemManager["Label_Price"]=(CoreDataManager.CoinMallInfo[realIndex].price);
		
		// priceType 1 or 2 picks the price icon; any other value leaves whatever sprite the cell
		// already had.
		if(CoreDataManager.CoinMallInfo[realIndex].priceType==1)
		{
			
			_uiItemManager["Icon_Price"]="icon_common_gold";
		}
		if(CoreDataManager.CoinMallInfo[realIndex].priceType==2)
		{
			_uiItemManager["Icon_Price"]="icon_common_power";
		}
	}
	
	void GetCoin(int _index){
		MallMessageHandler.SendBuyItem(CoreDataManager.CoinMallInfo[_index].id);
	}
}
