/*
 * Builds the gift-pack shop window. The constructor puts the panel under the UI root and wires the
 * close button, and ShowUp plays the open effect and rebuilds the list. Init adds one row for each
 * gift-type mall entry and fills it through ShowPack, which gathers up to six reward icons with
 * AddPackIcon and lays them out with ShowIcons. A limited pack shows as sold when its id is
 * missing from the player's PackgeIdRandomLst. The static ShowPack, ShowIcons and Buy are also
 * used by the pop-up pack window.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 礼包商店：商城表里的礼包及其内容，人民币购买
/// </summary>
public class PackGift {

	/// <summary>
	/// ShowUp sets this and Hide clears it.
	/// </summary>
	public bool IsInThisView;//标记是否进入了此页

	private GameObject m_ThisObj;
	private UIItemManager m_uiItemManager;
	private GameObject PacksPa;//礼包item父对象

	public PackGift(){
		m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UI/Mainscene/PackGift"));
		m_uiItemManager = m_ThisObj.GetComponent<UIItemManager>();
		PacksPa = m_uiItemManager["Obj_PacksPa"] as GameObject;
		m_uiItemManager["Btn_Close"] = new EventDelegate(() => {
			Hide();
		});
	}

	public void ShowUp(){
		IsInThisView = true;
		UIAnimationManager.Instance.Effect_ViewTwScale(m_ThisObj);
		Init();
	}

	public void Hide(){
		IsInThisView = false;
		m_ThisObj.SetActive(false);
	}

	private void Init(){
		// Old rows are destroyed and also detached, so the rows added below are not mixed with old
		// ones that are still waiting to be destroyed this frame.
		NGUITools.DestroyChildren(PacksPa.transform);PacksPa.transform.DetachChildren();
		int i = 0;
		foreach(StaticMallData _mall in CoreStaticDataManager.instance.m_dicStaticMallData.Values){
			if(_mall.itemType != (int)eMallViewType.Gift) continue;
			GameObject obj = NGUITools.AddChild(PacksPa, Resources.Load<GameObject>("UI/Items/PackGiftItem"));
			obj.name = _mall.id.ToString();
			// Rows stack downward 220 units apart: 0, -220, -440. Because i only counts gift
			// entries, skipped entries leave no gap.
			obj.transform.localPosition = new Vector3(0, -220 * i++, 0);
			UIItemManager _manager = obj.GetComponent<UIItemManager>();
			ShowPack(_manager, _mall.id);
			//限购的礼包买过后不在可购买列表中
			bool _sold = (_mall.daliyLimit > 0 || _mall.persistenceLimit > 0) && !CoreDataManager.Instance.PackgeIdRandomLst.Contains(_mall.id);
			(_manager["Obj_Sold"] as GameObject).SetActive(_sold);
			(_manager["Obj_Buy"] as GameObject).SetActive(!_sold);
			// Each row's delegate keeps the id of its own row through this local.
			int _id = _mall.id;
			_manager["Btn_Buy"] = new EventDelegate(() => {
				Buy(_id);
			});
		}
	}

	//人民币购买：付款成功后由IAPController通知服务器发货
	public static void Buy(int _mallId){
		// The mask goes up before the payment request, and nothing in this class hides it again.
		UIManager.GetUI<MaskViewManager>().ShowUp();
		// No callbacks are passed, so the purchase result does not come back through this call.
		IAPController.instance.Pay(_mallId, null, null);
	}

	//礼包标题、描述、价格、图标和内容
	public static void ShowPack(UIItemManager _manager, int _mallId){
		StaticMallData _mall = CoreStaticDataManager.instance.GetMallInfoByID(_mallId);
		_manager["Label_Title"] = CoreDataManager.Instance.ReturnMallTitle(_mallId);
		_manager["Label_Description"] = CoreDataManager.Instance.ReturnMallDescriptiong(_mallId);
		// The stored price is divided by 10 for display, so a stored 60 shows as 6元.
		_manager["Label_Price"] = _mall.price / 10 + "元";
		_manager["Sprite_Icon"] = CoreStaticDataManager.instance.GetResourceById(_mall.iconId).str_ResourceName;
		List<UIIconData> _icons = new List<UIIconData>();
		// Six type/count/id slots are read in fixed order. A slot whose type AddPackIcon does not
		// handle adds nothing, so the icon count equals the number of slots it recognizes.
		AddPackIcon(_icons, _mall.objectType1, _mall.parameter1, _mall.parameterA);
		AddPackIcon(_icons, _mall.objectType2, _mall.parameter2, _mall.parameterB);
		AddPackIcon(_icons, _mall.objectType3, _mall.parameter3, _mall.parameterC);
		AddPackIcon(_icons, _mall.objectType4, _mall.parameter4, _mall.parameterD);
		AddPackIcon(_icons, _mall.objectType5, _mall.parameter5, _mall.parameterE);
		AddPackIcon(_icons, _mall.objectType6, _mall.parameter6, _mall.parameterF);
		ShowIcons(_manager["Obj_IconsPa"] as GameObject, _icons);
	}

	//物品类型：1金币 2能量罐 4道具(参数为数量，参数a-f为道具ID) 10英雄(参数a-f为英雄ID)
	private static void AddPackIcon(List<UIIconData> _icons, int _type, int _num, int _id){
		// Any other type, including 0, adds no icon. Coin and energy-can entries pass the count as
		// both id and count, while items and roles use the id slot plus the count.
		switch(_type){
		case 1: _icons.Add(new UIIconData(_num, _num, eIconType.Coin)); break;
		case 2: _icons.Add(new UIIconData(_num, _num, eIconType.EnergyCan)); break;
		case 4: _icons.Add(new UIIconData(_id, _num, eIconType.Item)); break;
		case 10: _icons.Add(new UIIconData(_id, _num, eIconType.Role)); break;
		}
	}

	//在父对象下排开奖励图标
	public static void ShowIcons(GameObject _pa, IEnumerable<UIIconData> _icons){
		// Detaching clears the parent right away, so the new icons start from an empty child list.
		NGUITools.DestroyChildren(_pa.transform);_pa.transform.DetachChildren();
		int i = 0;
		foreach(UIIconData _icon in _icons){
			GameObject obj = NGUITools.AddChild(_pa, Resources.Load<GameObject>("UI/Items/GiftIconItem"));
			// Icons run rightward 150 units apart: 0, 150, 300.
			obj.transform.localPosition = new Vector3(150 * i++, 0, 0);
			UIItemManager _manager = obj.GetComponent<UIItemManager>();
			_manager["Sprite_Icon"] = _icon.IconName;
			_manager["Label_Count"] = _icon.count;
		}
	}

	//购买成功：刷新限购状态
	public void BuyFGiftSucced(){
		// Rebuilding every row checks each sold flag again against the current purchase list.
		Init();
	}
}
