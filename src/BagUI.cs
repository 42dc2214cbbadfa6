/*
 * Builds the bag screen from its NGUI prefab and lays out the player's inventory entries as a grid
 * of icons, with a detail panel and a sell panel on top. The constructor loads the prefab, looks
 * up child objects through UIItemManager and binds the fixed buttons. ShowUp activates the root,
 * closes both panels and calls Init, which rebuilds the grid from CoreDataManager.ItemBack.
 * Clicking an icon fills the detail panel, and its sell button opens the sell panel. There the
 * plus and minus buttons move a count that the Sell button sends with currItemId through
 * ItemBagMessageHandler. Hide deactivates the root and tears down the entrance effects so the next
 * ShowUp replays them.
 */
using UnityEngine;
using System.Collections.Generic;

public class BagUI{
	/// <summary>
	/// Columns per grid row; Init uses it as both the modulus and the divisor when placing icons.
	/// </summary>
	private const int MaxCountSingleLine=4;

	private bool isCloseUIEff=false;//是否开启UI关闭动画

	private GameObject m_ThisObj;//UI本体

	private UIItemManager m_uiItemManager;

	private GameObject ItemsPa;//道具item父对象
	/// <summary>
	/// Indices bound into the grid and panel buttons refer to positions in this list as it stood
	/// when Init last ran.
	/// </summary>
	List<S2C_ItempackInfo> Items;

	private GameObject ItemDetailInfoObj;//道具详情界面

	private GameObject ItemSellViewObj;//d道具拍卖界面

	private GameObject BtnLObj;//右侧按钮集合

	private GameObject BackBtnObj;//返回按钮对象

	private GameObject MainPageEffPa;//主界面动效父类对象

	private GameObject GearEffPa;//齿轮动画父类对象

	private	int currItemId;//当前选中的道具Id

	/// <summary>
	/// Count sent by the Sell button; ShowSellView resets it to 1, and the plus and minus handlers
	/// copy sellView_CurrCout into it after each press.
	/// </summary>
	private int CurrItemCount;//道具动画时 当前示数

	/// <summary>
	/// Read once in the constructor and passed to UIEffect_001 on every entrance, so each animation
	/// gets the prefab's layout positions.
	/// </summary>
	private Vector3 BtnLObjPos;
	private Vector3 BackBtnObjPos;

	private int sellView_CurrCout;//拍卖界面 当前拍卖数量
	private int sellView_MaxCount;//拍卖界面 最大数量

	//Init
	public BagUI(){
		Items=CoreDataManager.ItemBack.itemBack;
		GameObject res_ui = Resources.Load<GameObject>("UI/Mainscene/BagUI");
		m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), res_ui);
		m_uiItemManager = m_ThisObj.GetComponent<UIItemManager>();
		
		ItemsPa=m_uiItemManager["Obj_ItemsPa"] as GameObject;
		
		ItemDetailInfoObj=m_uiItemManager["Obj_ItemDetailInfo"] as GameObject;
		
		ItemSellViewObj=m_uiItemManager["Obj_ItemSell"] as GameObject;
		
		MainPageEffPa=m_uiItemManager["Obj_MainPageEffPa"] as GameObject;
		
		BtnLObj=m_uiItemManager["Obj_BtnL"] as GameObject;
		
		BackBtnObj=m_uiItemManager["Obj_Back"] as GameObject;
		
		GearEffPa = m_uiItemManager["Obj_GearEffPa"] as GameObject;
		
		m_uiItemManager["Btn_Back"]=new EventDelegate(()=>{
			UIManager.GetUI<MainSceneBottomUI>().ShowUp();
			Hide();
		});
		
		m_uiItemManager["Btn_Hero"]=new EventDelegate(()=>{
			Hide();
			UIManager.GetUI<RoleInfoUI>().ShowUp();
		});
		
		m_uiItemManager["Btn_ItemInfo_Close"]=new EventDelegate(()=>{
			ItemDetailInfoObj.SetActive(false);
		});
		
		m_uiItemManager["Btn_ItemSell_Close"]=new EventDelegate(()=>{
			ItemSellViewObj.SetActive(false);
		});
		
		// Sends currItemId from the last opened detail panel and CurrItemCount from the sell
		// panel, whatever those held when the panel was opened or last adjusted.
		m_uiItemManager["Btn_ItemSell_Sell"]=new EventDelegate(()=>{
			SellItem(currItemId,CurrItemCount);
		});
		
		BtnLObjPos=BtnLObj.transform.localPosition;
		BackBtnObjPos=BackBtnObj.transform.localPosition;
	}
	
	public void ShowUp(){
		m_ThisObj.SetActive(true);
		ItemDetailInfoObj.SetActive(false);
		ItemSellViewObj.SetActive(false);
		Init();
	}
	
	public void Hide(){
		m_ThisObj.SetActive(false);
		ResetUI();
	}
	
	public void Init(){
		// Clears the previous grid; DetachChildren removes the old icons from ItemsPa's hierarchy
		// at once, so only the new ones remain under it.
		NGUITools.DestroyChildren(ItemsPa.transform);ItemsPa.transform.DetachChildren();
		Items=CoreDataManager.ItemBack.itemBack;
		// Entries with a count of zero are dropped before layout, so no empty slot is drawn.
		if(Items!=null)Items.RemoveAll(item=>item.number==0);
		if(Items!=null&&Items.Count!=0){
			for(int i=0;i<Items.Count;i++){				
				GameObject obj = NGUITools.AddChild(ItemsPa, Resources.Load<GameObject>("UI/Items/ItemViewItem"));	
				// Row-major placement 200 units apart: for i = 5, x = (5 % 4) * 200 = 200 and y =
				// (5 / 4) * -200 - 50 = -250, which is the second column of the second row.
				float _x=(i%MaxCountSingleLine)*200;
				float _y=(i/MaxCountSingleLine)*-200-50;
				obj.transform.localPosition=new Vector3(_x,_y,0);
				StaticItemData _itemData=CoreStaticDataManager.instance.GetItemByID(Items[i].itemId);
				UIItemManager _uiitemManager = obj.GetComponent<UIItemManager>();
				_uiitemManager["Label_Count"]=Items[i].number;
				_uiitemManager["Sprite_Icon"] = CoreStaticDataManager.instance.GetResourceById(_itemData.iconID).str_ResourceName;
				// A copy made on each pass, since a lambda that captured i itself would see the
				// loop's final value.
				int index = i;
				_uiitemManager["Btn_Item"] = new EventDelegate(() =>{
					ShowItemDetaiInfo(index);
				});
			}
		}

		// Entrance effects run only once per showing. ResetUI in Hide clears the flag, so calling
		// Init again while the screen is open rebuilds the grid without replaying them.
		if(!isCloseUIEff){
			isCloseUIEff=true;
			UIAnimationManager.Instance.UIEffect_001(BtnLObj,BackBtnObj,BtnLObjPos,BackBtnObjPos,new Vector3(
				-700,-850,0),new Vector3(700,-850,0),0);
			UIAnimationManager.Instance.UIEffect_004(MainPageEffPa,"img_bag_title_bag");
			UIAnimationManager.Instance.UIEffect_005(GearEffPa,new Vector3(0,-1000,0),0.2f);
		}
	}
	
	private void ResetUI(){
		isCloseUIEff=false;
		UIAnimationManager.Instance.DestoryEffObj(MainPageEffPa);
		UIAnimationManager.Instance.DestoryEffObj(GearEffPa);
	}
	
	private void Back(){
		this.Hide();
		UIManager.GetUI<MainSceneBottomUI>().ShowUp();
	}
	
	private void ShowItemDetaiInfo(int _index)//显示物品详情
	{
		StaticItemData _itemData=CoreStaticDataManager.instance.GetItemByID(Items[_index].itemId);

		// Stored for the Sell button bound in the constructor.
		currItemId=Items[_index].itemId;

		ItemDetailInfoObj.SetActive(true);

		m_uiItemManager["Sprite_ItemIcon"] =CoreStaticDataManager.instance.GetResourceById(_itemData.iconID).str_ResourceName;
		m_uiItemManager["Label_ItemName"] = _itemData.name;
		m_uiItemManager["Label_ItemCount"] = Items[_index].number;
		m_uiItemManager["Label_ItemDescription"] = _itemData.description;

		GameObject _sell=m_uiItemManager["Obj_ItemDetail_Sell"] as GameObject;
		_sell.GetComponent<UIEventTrigger>().onClick.Clear();//清除绑定事件 避免重复绑定
		m_uiItemManager["Btn_ItemSell"]=new EventDelegate(()=>{
			ShowSellView(_index);
		});
	}

	private void ShowSellView(int _index){//显示出售界面
		StaticItemData _itemData=CoreStaticDataManager.instance.GetItemByID(Items[_index].itemId);

		// Starts at 1, so selling without touching plus or minus sends one unit.
		CurrItemCount=1;

		ItemSellViewObj.SetActive(true);

		// The owned count is the upper bound that ChangeSellCount enforces.
		sellView_MaxCount=Items[_index].number;
		sellView_CurrCout=1;

		m_uiItemManager["Sprite_ItemSell_Icon"] =CoreStaticDataManager.instance.GetResourceById(_itemData.iconID).str_ResourceName;
		m_uiItemManager["Label_ItemSell_Name"] = _itemData.name;
		m_uiItemManager["Label_ItemSell_Count"] = sellView_MaxCount;
		m_uiItemManager["Label_ItemSell_CurrCount"] = sellView_CurrCout;
		m_uiItemManager["Label_ItemSell_Price"] = _itemData.price;
		m_uiItemManager["Label_ItemSell_Return"] = sellView_CurrCout*_itemData.price;

		GameObject _reduce=m_uiItemManager["Obj_ItemSell_Reduce"] as GameObject;
		GameObject _add=m_uiItemManager["Obj_ItemSell_Add"] as GameObject;
		_reduce.GetComponent<UIEventTrigger>().onClick.Clear();
		_add.GetComponent<UIEventTrigger>().onClick.Clear();
		m_uiItemManager["Btn_ItemSell_Reduce"]=new EventDelegate(()=>{
			ChangeSellCount(false,_itemData.price);
			CurrItemCount=sellView_CurrCout;
		});
		m_uiItemManager["Btn_ItemSell_Add"]=new EventDelegate(()=>{
			ChangeSellCount(true,_itemData.price);
			CurrItemCount=sellView_CurrCout;
		});
	}

	/// <summary>
	/// Keeps sellView_CurrCout between 1 and sellView_MaxCount; a press at either bound returns
	/// before the labels change. With a max of 3 and a price of 50, plus from 2 gives 3 and a
	/// return of 150, and a further plus does nothing.
	/// </summary>
	private void ChangeSellCount(bool isAdd, int _price)//增减 拍卖数量
	{
		if (isAdd)
		{
			if(sellView_CurrCout==sellView_MaxCount)
				return;
			sellView_CurrCout++;
		}else{
			if(sellView_CurrCout==1)
				return;
			sellView_CurrCout--;
		}
		m_uiItemManager["Label_ItemSell_CurrCount"] = sellView_CurrCout;
		m_uiItemManager["Label_ItemSell_Return"] = sellView_CurrCout*_price;
	}

	private void SellItem(int _id, int _Count)//NetWork
	{
		// Only sends the request; nothing in this method refreshes the grid.
		ItemBagMessageHandler.SendItemSell(_id,_Count);
	}
}
