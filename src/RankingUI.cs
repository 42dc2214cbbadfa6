/*
 * Builds the ranking screen from a prefab under "UI Root". It shows the player's own rank and
 * fills a pooled list of rows from CoreDataManager.RankInfo through a UIWrapContent callback.
 * ShowUp activates the object and runs Init, which takes a fresh snapshot of the rank data, resets
 * scrolling, sets the row range and plays the entry effects. Hide deactivates the object, and
 * ResetUI clears the effect flag and effect objects so the next ShowUp plays the effects again.
 */
using UnityEngine; //导入UnityEngine命名空间  
using System.Collections;//导入集合命名空间

public class RankingUI {

	/// <summary>
	/// Set true once Init has played the entry effects and cleared in ResetUI, so the effects play
	/// once per showing.
	/// </summary>
	private bool isCloseUIEff = false;//特效是否关闭,为了切换场景时使用

	private GameObject m_ThisObj;//打开关闭UI
	private UIItemManager  m_UIItemManager;//获取UI管理
	private GameObject MainViewObj;//移动视图
	private GameObject GridObj;//排行榜Grid
	private GameObject SelfRankingObj;//个人排行Obj
	private GameObject[] CoinItemObj;//金币DropLabel获取
	private UIWrapContent WrapContent;//WrapContent池代码获取
	
	//下面是UI特效
	private GameObject MainPageEffPa;//主界面特效父物体
	private GameObject BackBtnObj;//返回按钮
	private GameObject BtnLObj;//主页左侧按钮面板

	private GameObject GearEffPa;//齿轮特效镶嵌

	/// <summary>
	/// Resting positions captured once in the constructor and handed to UIEffect_001 as target
	/// positions on every showing.
	/// </summary>
	private Vector3 BtnLObjPos;
	private Vector3 BackBtnObjPos;

	/// <summary>
	/// Set at the start of Init; RankingInitialize reads rows from it, so it must be assigned
	/// before the wrap content asks for rows.
	/// </summary>
	private S2C_RankInfo m_rankInfo;
	public RankingUI()
	{
		//加载自身实例
		m_ThisObj = NGUITools.AddChild(UnityEngine.GameObject.Find("UI Root"), UnityEngine.Resources.Load<GameObject>("UI/Mainscene/RankingUI"));
		m_UIItemManager = m_ThisObj.GetComponent<UIItemManager>();
		//获取UI组件
		SelfRankingObj = m_UIItemManager["Obj_SelfRanking"] as GameObject;
		MainViewObj = m_UIItemManager["Obj_MainView"] as GameObject;
		GridObj = m_UIItemManager["Obj_Grid"] as GameObject;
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
			UIManager.GetUI<MainSceneBottomUI>().ShowUp();
		});
	
		m_UIItemManager["Btn_Bag"] = new EventDelegate(() =>
		                                               {
			Hide();
			//打开背包界面
			UIManager.GetUI<BagUI>().ShowUp();
		});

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
		m_rankInfo = CoreDataManager.RankInfo;

		Debug.Log (" rank lst count :" + m_rankInfo.rankList.Length);

		InitSelfRanking ();
		
		//移动视图到滚动视图
		SpringPanel.Begin(MainViewObj, new Vector3(0f, 210f), 8);
		
		//重生刷新WarpContent
		WrapContent.SortBasedOnScrollMovement();
		// Highest valid row index: 20 entries give 19, and an empty list gives -1.
		WrapContent.MaxIndex = m_rankInfo.rankList.Length - 1;
		
		// The row callback is attached only on the first Init, so it is never subscribed twice;
		// later calls call WrapContent() directly to redraw the pooled rows with the new snapshot.
		if (WrapContent.onInitializeItem == null)
		{
			WrapContent.mFirstTime = true;
			WrapContent.onInitializeItem += RankingInitialize;
		}
		else
		{
			WrapContent.mFirstTime = true;
			WrapContent.WrapContent();
		}
		
		//UI特效
		if (!isCloseUIEff)
		{

			UIAnimationManager.Instance.UIEffect_001(BtnLObj,BackBtnObj,
			                                         BtnLObjPos,
			                                         BackBtnObjPos,
			                                         new Vector3(-700f,-850f,0f),
			                                         new Vector3(700f,-850f,0f),0.0f);
			UIAnimationManager.Instance.UIEffect_004(MainPageEffPa,"img_rank_title_rank");
			UIAnimationManager.Instance.UIEffect_005(GearEffPa,new Vector3(0f,-1000f,0f),0.0f);
			
			isCloseUIEff = true;
		}

	}

	private void ResetUI()
	{
		isCloseUIEff = false;

		UIAnimationManager.Instance.DestoryEffObj(GearEffPa);
		UIAnimationManager.Instance.DestoryEffObj(MainPageEffPa);
		
	}


	//重构界面(PoolInit)
	private void RankingInitialize(GameObject obj, int wrapIndx, int realIndex)
	{
		//如果索引越界则隐藏此子物体
		if (realIndex < 0 || realIndex >= m_rankInfo.rankList.Length)
		{
			// Called by the wrap content for each pooled row; an index outside the rank list hides
			// the row instead of reading past the array.
			if(obj.activeSelf)
				obj.SetActive(false);
		}
		else
		{
			if(!obj.activeSelf)
				obj.SetActive(true);

			UIItemManager manager = obj.GetComponent<UIItemManager>();

			// realIndex is zero-based, so index 0 is displayed as rank 1 together with its score.
			manager["Label_Description"] = "第" + (realIndex + 1) + "名" + "得分 : " +m_rankInfo.rankList[realIndex].score;
			manager["Label_NickName"] = m_rankInfo.rankList[realIndex].nickName;

			// Indexes 0 to 2 use a number sprite, so realIndex 1 gets suffix 2; other rows show
			// the number as a label, so realIndex 9 shows 10. Both branches set both objects
			// because rows are reused.
			if(realIndex <= 2)
			{
				(manager["Obj_NumPic"] as GameObject).SetActive(true);
				(manager["Obj_NumLabel"] as GameObject).SetActive(false);

				manager["Sprite_Num"] = "img_rank_number_" + (realIndex + 1);
			}
			else
			{
				(manager["Obj_NumPic"] as GameObject).SetActive(false);
				(manager["Obj_NumLabel"] as GameObject).SetActive(true);
				
				manager["Label_Num"] = realIndex + 1;
			}
		}
	
	}


	//初始化自己排行榜
	private void InitSelfRanking()
	{
		// Runs on each Init, refreshing the rank text from PlayerRankInfo.lastRank and binding the
		// chest button to GetChest again.
		UIItemManager manager = SelfRankingObj.GetComponent<UIItemManager>();

		manager["Label_Description"] = "当前排名 : " + CoreDataManager.PlayerRankInfo.lastRank;
		manager["Btn_Chest"] = new EventDelegate(() =>
		                                         {
			GetChest();
		});
	}



	//零点奖励
	private void GetChest()
	{
	}

}
