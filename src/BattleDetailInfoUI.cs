/*
 * Shows one battle's detail popup with its icon, name, three star goal texts, up to three reward
 * icons and the stars already earned, and starts the battle on request. ShowUp stores the
 * StaticBattleSceneData, fills every widget from it in Init, then activates the popup. The Start
 * button records that data on CoreDataManager and sends a game start request. StarGmaeSucced is
 * the separate step that hides all UI and calls GameManager.GameStart.
 */
using UnityEngine;

public class BattleDetailInfoUI {
	private GameObject m_thisObj;
	
	private UIItemManager m_uiItemManager;
	
	public StaticBattleSceneData BattleData;

	public BattleDetailInfoUI(){
		GameObject obj = Resources.Load<GameObject>("UI/Mainscene/BattleDetailInfoUI");
		GameObject uiRoot = GameObject.Find("UI Root");
		m_thisObj = NGUITools.AddChild(uiRoot, obj);
		m_uiItemManager = m_thisObj.GetComponent<UIItemManager>();
		
		m_uiItemManager["Btn_Close"]=new EventDelegate(()=>{
			Close();
		});
		
		m_uiItemManager["Btn_Start"]=new EventDelegate(()=>{
			StarGame();
		});
	}
	
	public void ShowUp(StaticBattleSceneData _data){
		this.BattleData=_data;
		Init();
		m_thisObj.SetActive(true);
	}
	
	public void Hide(){
		m_thisObj.SetActive(false);
	}
	
	void Init(){
		m_uiItemManager["Sprite_Icon"]=CoreStaticDataManager.instance.GetResourceById(BattleData.battlInfoIcon).str_ResourceName;
		m_uiItemManager["Label_Name"]=BattleData.name;
		m_uiItemManager["Label_Star01"]=CoreStaticDataManager.instance.GetDescriptionByID(BattleData.oneStarDescription).description;
		m_uiItemManager["Label_Star02"]=CoreStaticDataManager.instance.GetDescriptionByID(BattleData.twoStarDescription).description;
		m_uiItemManager["Label_Star03"]=CoreStaticDataManager.instance.GetDescriptionByID(BattleData.threeStarDescription).description;
		// A reward icon id of 0 marks an empty slot, so its object is hidden; all three slots
		// follow the same rule.
		if(BattleData.rewardIcon01!=0)
		{
			Debug.Log(" BattleData.rewardIcon01 : "+BattleData.rewardIcon01);
			(m_uiItemManager["Obj_Reward01"] as GameObject).SetActive(true);
			m_uiItemManager["Sprite_Reward01"]=CoreStaticDataManager.instance.GetResourceById(BattleData.rewardIcon01).str_ResourceName;
		}else{
			(m_uiItemManager["Obj_Reward01"] as GameObject).SetActive(false);
		}
		
		if(BattleData.rewardIcon02!=0)
		{
			Debug.Log(" BattleData.rewardIcon02 : "+BattleData.rewardIcon02);
			(m_uiItemManager["Obj_Reward02"] as GameObject).SetActive(true);
			m_uiItemManager["Sprite_Reward02"]=CoreStaticDataManager.instance.GetResourceById(BattleData.rewardIcon02).str_ResourceName;
		}else{
			(m_uiItemManager["Obj_Reward02"] as GameObject).SetActive(false);
		}
		
		if(BattleData.rewardIcon03!=0)
		{
			Debug.Log(" BattleData.rewardIcon03 : "+BattleData.rewardIcon03);
			(m_uiItemManager["Obj_Reward03"] as GameObject).SetActive(true);
			m_uiItemManager["Sprite_Reward03"]=CoreStaticDataManager.instance.GetResourceById(BattleData.rewardIcon03).str_ResourceName;
		}else{
			(m_uiItemManager["Obj_Reward03"] as GameObject).SetActive(false);
		}
		
		// Earned stars come from BattleMapUI; star objects 1 to _star are shown and the rest
		// hidden. For example, 2 earned out of 3 shows Obj_Star01 and Obj_Star02 only.
		for(int i=0;i<CONST_DATA.MAX_BATTLE_STAR;i++)
		{
			int _star=UIManager.GetUI<BattleMapUI>().ReturnBattleStar(BattleData.id);
			
			if(i<_star)
			{
				(m_uiItemManager["Obj_Star0"+(i+1)] as GameObject).SetActive(true);
			}else{
				(m_uiItemManager["Obj_Star0"+(i+1)] as GameObject).SetActive(false);
			}
		}
	}
	
	void Close(){
		Hide();
	}
	
	void StarGame()
	{
		// Stored on CoreDataManager before the start request is sent.
		CoreDataManager.Instance.BattleData = this.BattleData;
		GameMessageHandler.SendGameStart(BattleData.id);
	}
	
	public void StarGmaeSucced(){
		// The role model effect is destroyed only when UIManager already holds a
		// MainSceneBottomUI.
		if(UIManager.isContian<MainSceneBottomUI>())
		UIAnimationManager.Instance.DestoryEffObj(UIManager.GetUI<MainSceneBottomUI>().RoleModPa);
		UIManager.HideAllUI();

		GameManager.instance.GameStart();
	}
}
