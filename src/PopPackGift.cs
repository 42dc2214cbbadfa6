/*
 * Shows a single gift pack as a pop-up. ShowUp remembers the mall id and an optional close
 * callback, then fills the panel through PackGift.ShowPack. The buy button sends the remembered id
 * to PackGift.Buy. Hide, reached from the close button or BuySuccess, runs the callback.
 */
using UnityEngine;

/// <summary>
/// 弹出的礼包推荐：一个商品，人民币购买，关闭时执行回调
/// </summary>
public class PopPackGift {

	public bool IsInThisView;//标记是否进入了此页

	private GameObject m_ThisObj;
	private UIItemManager m_uiItemManager;
	private int m_mallId;
	private System.Action m_onClose;//关闭后回调

	public PopPackGift(){
		m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UI/Mainscene/PopPackGift"));
		m_uiItemManager = m_ThisObj.GetComponent<UIItemManager>();
		m_uiItemManager["Btn_Buy"] = new EventDelegate(() => {
			PackGift.Buy(m_mallId);
		});
		m_uiItemManager["Btn_Close"] = new EventDelegate(() => {
			Hide();
		});
	}

	public void ShowUp(int _mallId, System.Action _onClose = null){
		m_mallId = _mallId;
		m_onClose = _onClose;
		IsInThisView = true;
		UIAnimationManager.Instance.Effect_ViewTwScale(m_ThisObj);
		PackGift.ShowPack(m_uiItemManager, _mallId);
	}

	public void Hide(){
		IsInThisView = false;
		m_ThisObj.SetActive(false);
		// The callback is cleared before it runs, so a second Hide, even one started from inside
		// the callback, does not call it again.
		System.Action _onClose = m_onClose;
		m_onClose = null;
		if(_onClose != null) _onClose();
	}

	//购买成功后关闭
	public void BuySuccess(){
		Hide();
	}
}
