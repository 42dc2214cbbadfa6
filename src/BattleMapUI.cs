/*
 * Drives the level map screen, with one map item per normal battle in the static data and a star
 * reward button. Each item shows its number, icon, earned stars and a click handler. The
 * constructor collects the map item objects from the prefab's MapItems list, hands them to the
 * scene's SelectLevel component and routes drag events to it. Each ShowUp resets the scale and
 * calls Init, which restyles every item from the player's starGet records, picks which items show
 * their real icon and updates the reward notice. Init also plays the entrance effects once per
 * showing and lets SelectLevel reset the map. Star rewards are claimed in threshold order through
 * RewardViewUI and GameMessageHandler, and GetStarRewardSucced refreshes the view afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BattleMapUI{
	
	private GameObject m_thisObj;
	
	private UIItemManager m_uiItemManager;

	private bool isInThisView=false;//是否进入界面

	private GameObject[] mapItemObjs;

	SelectLevel selectMap;//地图选择器
	/// <summary>
	/// Init walks this many entries of the static battle list and of mapItemObjs.
	/// </summary>
	private int battleCount=0;

	private GameObject rewardBtnObj;
	private GameObject trialBtnObj;
	private GameObject RewardEffpa;
	private GameObject backBtnObj;
	private Vector3 rewardBtnObjPos;
	private Vector3 trialBtnObjPos;
	private Vector3 backBtnObjPos;

	//Init
	public BattleMapUI(){
		GameObject obj = Resources.Load<GameObject>("UI/Mainscene/BattleMapUI");
		GameObject uiRoot = GameObject.Find("UI Root");
		m_thisObj = NGUITools.AddChild(uiRoot, obj);
		m_uiItemManager = m_thisObj.GetComponent<UIItemManager>();

		rewardBtnObj=m_uiItemManager["Obj_GetRewardBtn"] as GameObject;
		trialBtnObj=m_uiItemManager["Obj_TrialBtn"] as GameObject;
		backBtnObj=m_uiItemManager["Obj_BackBtn"] as GameObject;
		RewardEffpa=m_uiItemManager["Obj_GetRewardPa"] as GameObject;

		rewardBtnObjPos=rewardBtnObj.transform.localPosition;
		trialBtnObjPos=trialBtnObj.transform.localPosition;
		backBtnObjPos=backBtnObj.transform.localPosition;

		m_uiItemManager["Btn_Back"]=new EventDelegate(()=>{
			Back();
		});

		m_uiItemManager["Btn_GetReward"]=new EventDelegate(()=>{
			ShowStarReward();
		});

		//根据静态数据表中，关卡的数目初始化关卡地图
		battleCount=CoreStaticDataManager.instance.m_dicStaticNormalBattleData.Count;

		mapItemObjs=new GameObject[battleCount];
		for(int i=0;i<battleCount;i++)
		{
			// Takes the first battleCount entries of MapItems, so the prefab must hold at least
			// that many.
			mapItemObjs[i]=m_uiItemManager.GetObjects("MapItems")[i] as GameObject;
		}
		
		// SelectLevel is found by name in the scene, so that object must exist when this
		// constructor runs.
		selectMap=GameObject.Find("SelectLevel").GetComponent<SelectLevel>();
		selectMap.mapItemObjs=mapItemObjs;
		
		
		(m_uiItemManager["Obj_Drag"] as GameObject).GetComponent<UIEventListener>().onDrag=selectMap.DragMap;
	}
	
	public void ShowUp(){
		m_thisObj.transform.localScale=new Vector3(1,1,1);
		m_thisObj.SetActive(true);
		Init();
	}
	
	public void Hide(){
		m_thisObj.SetActive(false);
		LeaveThisView();
	}
	
	void Init(){
		(m_uiItemManager["Obj_NoticeStars"] as GameObject).SetActive(false);

		// Counts how many items, from the start of the map, get their real battle icon: one, plus
		// one per battle with stars, capped at the number of battles.
		int MaxMapItemCount=1;
		List<StaticBattleSceneData> _battleSceneData=CoreStaticDataManager.instance.m_dicStaticNormalBattleData;
		for(int i=0;i<battleCount;i++) {
			// Every item starts each Init at zero scale.
			mapItemObjs[i].transform.localScale=Vector3.zero;
			StaticBattleSceneData _battleData = _battleSceneData [i];
			UIItemManager _uiitemManager = mapItemObjs [i].GetComponent<UIItemManager> ();
			if(_battleData.battleSceneTyoe==(int)eBattleSceneType.Normal)//如果是普通 打开数字图片
			{

			// Element 0 of the returned list is drawn rightmost. With two elements, Num01 at x =
			// -25 shows element 1 and Num02 at x = 25 shows element 0. Three elements use red
			// sprites at x = -50, 0 and 50, fewer use blue, and four or more leave the number
			// objects as they were.
			List<int> _num=UIAnimationManager.Instance.ReturnNumBit(_battleData.id);
				switch(_num.Count)
				{

				case 1:
					(_uiitemManager["Obj_Num01"] as GameObject).SetActive(true);
					(_uiitemManager["Obj_Num01"] as GameObject).transform.localPosition=new Vector3(0,30,0);
					_uiitemManager["Sprite_Num01"]="img_game_batter_number_"+_num[0]+"_blue";
					
					(_uiitemManager["Obj_Num02"] as GameObject).SetActive(false);
					
					(_uiitemManager["Obj_Num03"] as GameObject).SetActive(false);
					break;
				case 2:
					(_uiitemManager["Obj_Num01"] as GameObject).SetActive(true);
					(_uiitemManager["Obj_Num01"] as GameObject).transform.localPosition=new Vector3(-25,30,0);
					_uiitemManager["Sprite_Num01"]="img_game_batter_number_"+_num[1]+"_blue";
					
					(_uiitemManager["Obj_Num02"] as GameObject).SetActive(true);
					(_uiitemManager["Obj_Num02"] as GameObject).transform.localPosition=new Vector3(25,30,0);
					_uiitemManager["Sprite_Num02"]="img_game_batter_number_"+_num[0]+"_blue";
					
					(_uiitemManager["Obj_Num03"] as GameObject).SetActive(false);
					break;
				case 3:
					(_uiitemManager["Obj_Num01"] as GameObject).SetActive(true);
					(_uiitemManager["Obj_Num01"] as GameObject).transform.localPosition=new Vector3(-50,30,0);
					_uiitemManager["Sprite_Num01"]="img_game_batter_number_"+_num[2]+"_red";
					
					(_uiitemManager["Obj_Num02"] as GameObject).SetActive(true);
					(_uiitemManager["Obj_Num02"] as GameObject).transform.localPosition=new Vector3(0,30,0);
					_uiitemManager["Sprite_Num02"]="img_game_batter_number_"+_num[1]+"_red";
					
					(_uiitemManager["Obj_Num03"] as GameObject).SetActive(true);
					(_uiitemManager["Obj_Num03"] as GameObject).transform.localPosition=new Vector3(50,30,0);
					_uiitemManager["Sprite_Num03"]="img_game_batter_number_"+_num[0]+"_red";
					break;
				default:
					break;
				}
			}else{
				(_uiitemManager["Obj_Num01"] as GameObject).SetActive(false);
				
				(_uiitemManager["Obj_Num02"] as GameObject).SetActive(false);
				
				(_uiitemManager["Obj_Num03"] as GameObject).SetActive(false);
			}

			int _star=ReturnBattleStar(_battleData.id);//是否有该关卡的数据 获取到该关卡的星级

			if(_star>0){
				// The cap keeps MaxMapItemCount at or below the list size: with 3 battles all
				// starred it goes 1, 2, 3 and then stays at 3.
				MaxMapItemCount+=MaxMapItemCount+1>_battleSceneData.Count?0:1;
				_uiitemManager ["Sprite_Main"] = CoreStaticDataManager.instance.GetResourceById (_battleData.battleIcon).str_ResourceName;
			}else{
				// Unstarred boss battles still show their own icon; other unstarred battles get
				// the placeholder sprite.
				if(_battleData.battleSceneTyoe==(int)eBattleSceneType.Boss){
					_uiitemManager ["Sprite_Main"] = CoreStaticDataManager.instance.GetResourceById (_battleData.battleIcon).str_ResourceName;
				}else{
					_uiitemManager["Sprite_Main"]="img_round_mark_02";
				}
			}
			
			for(int j=0;j<CONST_DATA.MAX_BATTLE_STAR;j++)
			{
				if(j<_star)
				{
					(_uiitemManager["Obj_Star0"+(j+1)] as GameObject).SetActive(true);
				}else{
					(_uiitemManager["Obj_Star0"+(j+1)] as GameObject).SetActive(false);
				}
			}

			(_uiitemManager["Obj_Main"] as GameObject).GetComponent<UISprite>().MakePixelPerfect();

			// _battleData is declared inside the loop body, so each handler keeps its own battle.
			_uiitemManager ["Btn_Select"] = new EventDelegate (() => {
				ShowBattleDetailInfo (_battleData);
			});
		}
		
		// Gives the first MaxMapItemCount items, by position, their real icon. For example, 3
		// starred battles out of 10 gives the first 4 items real icons, one item past the starred
		// count.
		for(int k=0; k<MaxMapItemCount; k++){
			mapItemObjs[k].GetComponent<UIItemManager>()["Sprite_Main"]=CoreStaticDataManager.instance.GetResourceById(_battleSceneData[k].battleIcon).str_ResourceName;
		}

		// The notice shows when the next unclaimed reward's threshold is within the player's total
		// stars.
		if(ReturnStarRewardData()!=null&&ReturnStarRewardData().starNumber<=ReturnCurrStar()){
			(m_uiItemManager["Obj_NoticeStars"] as GameObject).SetActive(true);
		}else{
			(m_uiItemManager["Obj_NoticeStars"] as GameObject).SetActive(false);
		}

		// Entrance effects play once per showing; LeaveThisView in Hide re-arms them.
		if(!isInThisView)
		{
			isInThisView=true;
			UIAnimationManager.Instance.UIEffect_001(trialBtnObj,backBtnObj,trialBtnObjPos,backBtnObjPos,new Vector3(
				-700,-850,0),new Vector3(700,-850,0),0);
			UIAnimationManager.Instance.UIEffect_002(rewardBtnObj,rewardBtnObjPos,RewardEffpa,new Vector3(0,-1000,0),0);
		}

		// The map camera is moved to SelectLevel's target pose before InitSeletMap runs.
		selectMap.mapCamera.transform.position=selectMap.cameraTargetPos.position;
		selectMap.mapCamera.transform.localEulerAngles=selectMap.cameraTargetPos.localEulerAngles;

		selectMap.InitSeletMap();
	}
	
	private void LeaveThisView(){
		isInThisView=false;
	}
	
	private void Back(){
		GameManager.instance.mainCamera.ResetMainSenceCamera();
		this.Hide();
		UIManager.GetUI<MainSceneBottomUI>().ShowUp();
		UIManager.GetUI<MainSceneTopUI>().ShowUp();
	}
	
	/// <summary>
	/// Searches starGet linearly by sceneId. A null list or no matching record gives 0, so unplayed
	/// battles show no stars.
	/// </summary>
	public int ReturnBattleStar(int _id){
		if(CoreDataManager.PlayerInfoData.starGet==null){
			return 0;
		}
		for(int i=0;i<CoreDataManager.PlayerInfoData.starGet.Count;i++){
			if(CoreDataManager.PlayerInfoData.starGet[i].sceneId==_id)
			{
				return CoreDataManager.PlayerInfoData.starGet[i].star;
			}
		}
		return 0;
	}
	
	private void ShowBattleDetailInfo(StaticBattleSceneData _data){
		// With no star records, only battle ids up to 1 open; otherwise ids up to starGet.Count +
		// 1 open, so 3 records allow ids 1 to 4. Any other click does nothing.
		if(CoreDataManager.PlayerInfoData.starGet==null&&_data.id>1){
			return;
		}
		if(CoreDataManager.PlayerInfoData.starGet!=null&&_data.id>CoreDataManager.PlayerInfoData.starGet.Count+1){
			return;
		}
		UIManager.GetUI<BattleDetailInfoUI>().ShowUp(_data);
	}


	private StaticStarRewardData ReturnStarRewardData(){//返回未领取的星级奖励数据

		int _starCount=ReturnCurrStar();
		List<StaticStarRewardData> _lstData=CoreStaticDataManager.instance.m_lstStaticStarRewardData;
		// Returns the first entry, in list order, whose starNumber exceeds
		// PlayerInfoData.starRewardGet, or null when none does.
		for(int i=0;i<_lstData.Count;i++){
			if(_lstData[i].starNumber>CoreDataManager.PlayerInfoData.starRewardGet){
				return _lstData[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Sums all positive star values across starGet and returns 0 when the list is null.
	/// </summary>
	private int ReturnCurrStar(){
		int _star=0;
		if(CoreDataManager.PlayerInfoData.starGet==null){
			return _star;
		}
		for(int i=0;i<CoreDataManager.PlayerInfoData.starGet.Count;i++){
			if(CoreDataManager.PlayerInfoData.starGet[i].star>0){
				_star+=CoreDataManager.PlayerInfoData.starGet[i].star;
			}
		}

		return _star;
	}

	private void ShowStarReward(){

		StaticStarRewardData _data=ReturnStarRewardData();
		if(_data==null){
			return;
		}
		List<string> _spriteNames=new List<string>();
		List<int> _count=new List<int>();
		// A reward type of 0 marks an unused slot. Each filled slot adds a sprite and a count at
		// matching positions in the two lists.
		if(_data.reward1Type!=0)
		{
			_spriteNames.Add(new UIIconData().IconSpriteName(_data.reward1Id,(eMallType)_data.reward1Type));
			_count.Add(_data.reward1Number);
		}
		if(_data.reward2Type!=0)
		{
			_spriteNames.Add(new UIIconData().IconSpriteName(_data.reward2Id,(eMallType)_data.reward2Type));
			_count.Add(_data.reward2Number);
		}
		if(_data.reward3Type!=0)
		{
			_spriteNames.Add(new UIIconData().IconSpriteName(_data.reward3Id,(eMallType)_data.reward3Type));
			_count.Add(_data.reward3Number);
		}
		
		// Progress is appended as (current/needed); 7 stars toward a 10-star reward gives
		// "(7/10)".
		string _description=CoreStaticDataManager.instance.GetDescriptionByID(_data.description).description+"("+ReturnCurrStar()+"/"+_data.starNumber+")";
		// Only a reached threshold gets the claim delegate; otherwise the same content is shown
		// through ShowUpUnabel.
		if(ReturnStarRewardData()!=null&&ReturnStarRewardData().starNumber<=ReturnCurrStar()){
			UIManager.GetUI<RewardViewUI>().ShowUp(_description,"领取",new EventDelegate(()=>{
				GetStarReward();
			}),_spriteNames,_count);
		}else{
			UIManager.GetUI<RewardViewUI>().ShowUpUnabel(_description,"领取",_spriteNames,_count);
		}
	}

	private void GetStarReward(){
		// Rechecks the threshold at click time before sending the claim request.
		if(ReturnStarRewardData()!=null&&ReturnStarRewardData().starNumber<=ReturnCurrStar()){
			//领取请求
			GameMessageHandler.SendGetStarReward(ReturnStarRewardData().id);
		}else{
			UIManager.GetUI<WarnManager>().ShowUp("累积星星不足",null);
		}
	}

	/// <summary>
	/// Both ShowStarReward and the notice read starRewardGet through ReturnStarRewardData, so they
	/// move to the next threshold only once that value reflects the claim.
	/// </summary>
	public void GetStarRewardSucced(){
		ShowStarReward();
		if(ReturnStarRewardData()!=null&&ReturnStarRewardData().starNumber<=ReturnCurrStar()){
			(m_uiItemManager["Obj_NoticeStars"] as GameObject).SetActive(true);
		}else{
			(m_uiItemManager["Obj_NoticeStars"] as GameObject).SetActive(false);
		}
	}
}
