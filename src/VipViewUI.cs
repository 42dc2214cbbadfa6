/*
 * Builds the VIP privilege screen from a prefab under UI Root when constructed, and wires its
 * buttons. ShowUp opens at the player's own level, and the arrow buttons page one level at a time.
 * ShowLevel clamps each page to 1 through VIPInfo.Count - 1 and stores it in m_level, which the
 * get button sends. The Got mark reads bit m_level of VipPackageInfo.
 */
using UnityEngine;

/// <summary>
/// VIP特权：逐级查看各VIP等级的特权与礼包，领取礼包
/// </summary>
public class VipViewUI {

	private GameObject m_ThisObj;
	private UIItemManager m_UIItemManager;
	private int m_level;//当前查看的VIP等级

	public VipViewUI()
	{
		m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UI/Mainscene/VipViewUI"));
		m_UIItemManager = m_ThisObj.GetComponent<UIItemManager>();

		m_UIItemManager["Btn_Back"] = new EventDelegate(() =>
		{
			Hide();
			UIManager.GetUI<RechargeViewUI>().ShowUp();
		});
		m_UIItemManager["Btn_Left"] = new EventDelegate(() =>
		{
			ShowLevel(m_level - 1);
		});
		m_UIItemManager["Btn_Right"] = new EventDelegate(() =>
		{
			ShowLevel(m_level + 1);
		});
		//等级不足或已领取由服务器拒绝
		m_UIItemManager["Btn_Get"] = new EventDelegate(() =>
		{
			VIPMessageHandler.SendGetVipPackage(m_level);
		});
	}

	public void ShowUp()
	{
		m_ThisObj.SetActive(true);
		m_UIItemManager["Label_VipLevel"] = "VIP " + CoreDataManager.PlayerInfoData.vipLevel;
		ShowLevel(CoreDataManager.PlayerInfoData.vipLevel);
	}

	public void Hide()
	{
		m_ThisObj.SetActive(false);
	}

	//VIP0没有礼包，从VIP1开始
	private void ShowLevel(int _level)
	{
		// With ten entries, pressing left at VIP 1 stays at 1 and pressing right at VIP 9 stays at
		// 9.
		m_level = Mathf.Clamp(_level, 1, CoreDataManager.VIPInfo.Count - 1);
		VipInfoData _data = new VipInfoData(CoreDataManager.VIPInfo[m_level]);
		m_UIItemManager["Label_Level"] = "VIP " + m_level;
		m_UIItemManager["Label_Privilege"] = _data.privilegeLabel;
		PackGift.ShowIcons(m_UIItemManager["Obj_IconsPa"] as GameObject, _data.rolesAndItemDic.Values);
		(m_UIItemManager["Obj_Got"] as GameObject).SetActive((CoreDataManager.Instance.VipPackageInfo & 1 << m_level) != 0);
	}

	//领取成功：刷新已领取标记
	public void GetVipPackageSucces()
	{
		ShowLevel(m_level);
	}
}
