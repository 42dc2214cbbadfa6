/*
 * Turns one server Vipinfo row into UI data: multi-line privilege text and a numbered dictionary
 * of reward icons. VipInfoData builds both once in its constructor and looks up role and item
 * names through CoreStaticDataManager.instance. UIIconData describes one icon by ID, count and
 * eIconType, and resolves its sprite name from the static tables unless a name has been set
 * directly.
 */
using System.Collections.Generic;

public class Vipinfo
{
	public int level;
	public int experience;

	public int powerLimitAdd;

	public int reliveCost;

	public int pointsPercent;
	public int goldPercent;
	public int roleId;
	public int energyBottle;
	public int gold;
	public int materialId1;
	public int materialNum1;
	public int materialId2;
	public int materialNum2;
	public int materialId3;
	public int materialNum3;	
}


public class VipInfoData
{
	public string privilegeLabel;

	public Vipinfo vipInfo;

	/// <summary>
	/// This empty starting dictionary is replaced by the constructor's result.
	/// </summary>
	public Dictionary<int, UIIconData> rolesAndItemDic = new Dictionary<int, UIIconData>();

	public VipInfoData(Vipinfo _data)
	{
		vipInfo = _data;
		privilegeLabel = ReturnPrivilegeLabel(vipInfo);
		rolesAndItemDic = ReturnRolesAndItems(vipInfo);
	}
	private string ReturnPrivilegeLabel(Vipinfo _data)
	{
		string _label = string.Empty;
		// Each optional line is added only for a nonzero value and ends with a newline; the relive
		// cost line is added unconditionally.
		_label += (_data.powerLimitAdd == 0) ? string.Empty : "体力上限增加" + _data.powerLimitAdd + "\n";
		
		_label += "复活所需能量罐变为" + _data.reliveCost + "\n";
		// Integer division by 100 turns 1550 into 15 and 99 into 0.
		_label += (_data.pointsPercent == 0) ? string.Empty : "无尽模式首胜增加积分" + _data.pointsPercent/100 + "%" + "\n";
		_label += (_data.goldPercent == 0) ? string.Empty : "无尽模式首胜增加金币" + _data.goldPercent/100 + "%" + "\n";
		_label += (_data.roleId == 0) ? string.Empty : "赠送角色 : " + CoreStaticDataManager.instance.GetRoleByID(_data.roleId).name + "\n";
		_label += (_data.energyBottle == 0) ? string.Empty : "礼包赠送能量瓶" + _data.energyBottle + "\n";
		_label += (_data.gold == 0) ? string.Empty : "礼包赠送金币" + _data.gold + "\n";
		_label += (_data.materialId1 == 0) ? string.Empty : "礼包赠送" + CoreStaticDataManager.instance.GetItemByID(_data.materialId1).name + _data.materialNum1 + "个" + "\n";
		_label += (_data.materialId2 == 0) ? string.Empty : "礼包赠送" + CoreStaticDataManager.instance.GetItemByID(_data.materialId2).name + _data.materialNum2 + "个" + "\n";
		// This last line has no trailing newline.
		_label += (_data.materialId3 == 0) ? string.Empty : "礼包赠送" + CoreStaticDataManager.instance.GetItemByID(_data.materialId3).name + _data.materialNum3 + "个";

		return _label;
	}

	private Dictionary<int, UIIconData> ReturnRolesAndItems(Vipinfo _data)
	{
		Dictionary<int, UIIconData> uiIconDic = new Dictionary<int, UIIconData>();
		if (_data.roleId != 0)
		{
			// Keys come from the current Count, so they run 0, 1, 2 in insertion order. For
			// example, roleId 0, gold 500, energyBottle 0 and materialId1 7 give {0: coin, 1: item
			// 7}.
			uiIconDic.Add(uiIconDic.Count, new UIIconData(_data.roleId, 1, eIconType.Role));
		}
		if (_data.gold > 0)
		{
			// Gold and energy use their amount as both ID and count, and they need a positive
			// value, while roles and materials need only a nonzero id.
			uiIconDic.Add(uiIconDic.Count, new UIIconData(_data.gold, _data.gold, eIconType.Coin));
		}
		if (_data.energyBottle > 0)
		{
			uiIconDic.Add(uiIconDic.Count, new UIIconData(_data.energyBottle, _data.energyBottle, eIconType.EnergyCan));
		}
		if (_data.materialId1 != 0)
		{
			uiIconDic.Add(uiIconDic.Count, new UIIconData(_data.materialId1, _data.materialNum1, eIconType.Item));
		}
		if (_data.materialId2 != 0)
		{
			uiIconDic.Add(uiIconDic.Count, new UIIconData(_data.materialId2, _data.materialNum2, eIconType.Item));
		}
		if (_data.materialId3 != 0)
		{
			uiIconDic.Add(uiIconDic.Count, new UIIconData(_data.materialId3, _data.materialNum3, eIconType.Item));
		}

		return uiIconDic;
	}
}

public class UIIconData
{
	public int ID;
	public int count;
	public eIconType iconType;
	public UIIconData(int _icon, int _count, eIconType _type)
	{
		ID = _icon;
		count = _count;
		iconType = _type;
	}

	public UIIconData(){}

	private string m_iconName;

	public string IconName
	{
		get
		{
			// A name set through the setter wins; otherwise the name is looked up again on every
			// read and is not stored.
			if (m_iconName != null)
			{
				return m_iconName;
			}
			// Fallback for Materials, None and any unlisted type.
			string iconName = "img_common_frame03";
			
			switch (iconType)
			{
			case eIconType.Item:
				iconName = CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetItemByID(ID).iconID).str_ResourceName;
				break;
			case eIconType.Role:
				iconName = CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetRoleByID(ID).iconId).str_ResourceName;
				break;
			case eIconType.Materials:
                break;
			case eIconType.None:
                break;
			case eIconType.Coin:
				iconName = "icon_common_gold";
				break;
			case eIconType.EnergyCan:
				iconName = "icon_common_power";
				break;
			default:
				break;
			}
			return iconName;
		}
		set { m_iconName = value; }
	}

	/// <summary>
	/// Depends only on its arguments, not on this icon's fields. Item ids resolve through the item
	/// and resource tables, and any unlisted mall type keeps img_common_frame01.
	/// </summary>
	public string IconSpriteName(int _id, eMallType _mallType)
	{
		string iconName = "img_common_frame01";
		switch (_mallType)
		{
		case eMallType.Item:
			iconName = CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetItemByID(_id).iconID).str_ResourceName;
			break;
		case eMallType.Coin:
			iconName = "icon_common_gold";
			break;
		case eMallType.Power:
			iconName = "icon_common_power";
			break;
		case eMallType.Energy:
			iconName = "icon_common_strength";
			break;
		default:
			break;
		}
		return iconName;
	}
}
