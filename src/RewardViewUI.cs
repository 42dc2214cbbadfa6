/*
 * Reward popup built from a prefab under "UI Root". It shows up to three reward slots, each with a
 * sprite and a count, and one of two button layouts. The ShowUp overloads and ShowUpUnabel play a
 * scale effect and show the single action button; the list versions fill slots by the number of
 * sprites, and the single version fills one. ShowOneByOne instead shows one slot and a stack of up
 * to five buttons: each press moves the slot to the next reward, and the last press hides the
 * popup and can run a caller event. Hide only deactivates the object.
 */
using UnityEngine; //导入UnityEngine命名空间  
using System.Collections;//导入集合命名空间
using System.Collections.Generic;

public class RewardViewUI {
	
	private GameObject m_thisObj;//打开关闭UI
	private UIItemManager m_uiItemManager;//获取UI管理

	/// <summary>
	/// The five buttons of the Obj_Btns group, fetched once in the constructor; ShowOneByOne can
	/// step through at most this many rewards.
	/// </summary>
	private List<GameObject> btnObjs; 

	public RewardViewUI()
	{
		m_thisObj = NGUITools.AddChild(UnityEngine.GameObject.Find("UI Root"), UnityEngine.Resources.Load<GameObject>("UI/Mainscene/RewardViewUI"));
		m_uiItemManager = m_thisObj.GetComponent<UIItemManager>();

		btnObjs = new List<GameObject>();
		// Reads indexes 0 to 4 of GetObjects("Obj_Btns"), so that group must hold at least five
		// objects.
		for(int i = 0; i < 5; i++)
		{
			btnObjs.Add(m_uiItemManager.GetObjects("Obj_Btns")[i] as GameObject);
		}

		// The close button only hides the popup.
		m_uiItemManager["Btn_Close"] = new EventDelegate(() =>
		                                                 {
			Hide();
		});
	}

	//打开界面
	public void ShowUp(string _description
	                   ,string _btnLabel
	                   ,EventDelegate _event
	                   ,List<string> _sprites
	                   ,List<int> _counts)
	{
		//缩放动画反馈
		UIAnimationManager.Instance.Effect_ViewTwScale(m_thisObj);
		//按钮界面显示隐藏
		(m_uiItemManager["Obj_Btn"] as GameObject).SetActive(true);

		(m_uiItemManager["Obj_CloseBtn"] as GameObject).SetActive(false);
		(m_uiItemManager["Obj_Btns"] as GameObject).SetActive(false);

		//描述
		m_uiItemManager["Label_Description"] = _description;
		//按钮显示
		m_uiItemManager["Sprite_BtnLaebl"] = "btn_cm_green_xl_word_receive";
		(m_uiItemManager["Obj_Btn"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
		(m_uiItemManager["Obj_Btn"] as GameObject).GetComponent<Collider2D>().enabled = true;
		//按钮特效
		m_uiItemManager["Sprite_Btn"] = "btn_cm_green_xl";

		//基础按钮关闭界面
		m_uiItemManager["Btn_ToDo"] = new EventDelegate(() =>
                                                        {
			// Hide is bound to Btn_ToDo as the default action; a non-null _event is then assigned
			// to the same key afterwards.
			Hide();
		});
		if(_event != null)
		{
			m_uiItemManager["Btn_ToDo"] = _event;
		}
	
		// Only sprite counts 1, 2 and 3 are handled; any other count leaves the slots as the
		// previous showing left them. _counts needs at least as many entries as _sprites, since
		// both are indexed alike.
		switch(_sprites.Count)
		{
			// Slots use fixed positions x -300, -100 and 100 at y -170, filled from the left, so a
			// single reward sits at the leftmost position.
			case 1:
				
				(m_uiItemManager["Obj_Item01"] as GameObject).SetActive(true);
				(m_uiItemManager["Obj_Item02"] as GameObject).SetActive(false);
				(m_uiItemManager["Obj_Item03"] as GameObject).SetActive(false);

				(m_uiItemManager["Obj_Item01"] as GameObject).transform.localPosition = new Vector3(-300f,-170f,0f);
				
				// Each slot carries its own UIItemManager, addressed with the same Sprite_Material
				// and Label_Count keys.
				UIItemManager itemManager1 = (m_uiItemManager["Obj_Item01"] as GameObject).GetComponent<UIItemManager>();
				itemManager1["Sprite_Material"] = _sprites[0];
				itemManager1["Label_Count"] = _counts[0];
				break;
			// Two rewards fill slots one and two at x -300 and -100 and hide the third.
			case 2:
				
				(m_uiItemManager["Obj_Item01"] as GameObject).SetActive(true);
				(m_uiItemManager["Obj_Item02"] as GameObject).SetActive(true);
				(m_uiItemManager["Obj_Item03"] as GameObject).SetActive(false);
				
				(m_uiItemManager["Obj_Item01"] as GameObject).transform.localPosition = new Vector3(-300f,-170f,0f);
				(m_uiItemManager["Obj_Item02"] as GameObject).transform.localPosition = new Vector3(-100f,-170f,0f);
			
				UIItemManager itemManager2 = (m_uiItemManager["Obj_Item01"] as GameObject).GetComponent<UIItemManager>();
				itemManager2["Sprite_Material"] = _sprites[0];
				itemManager2["Label_Count"] = _counts[0];


				UIItemManager itemManager3 = (m_uiItemManager["Obj_Item02"] as GameObject).GetComponent<UIItemManager>();
				itemManager3["Sprite_Material"] = _sprites[1];
				itemManager3["Label_Count"] = _counts[1];
				break;
			// Three rewards fill all slots at x -300, -100 and 100.
			case 3:
				
				(m_uiItemManager["Obj_Item01"] as GameObject).SetActive(true);
				(m_uiItemManager["Obj_Item02"] as GameObject).SetActive(true);
				(m_uiItemManager["Obj_Item03"] as GameObject).SetActive(true);
				
				(m_uiItemManager["Obj_Item01"] as GameObject).transform.localPosition = new Vector3(-300f,-170f,0f);
				(m_uiItemManager["Obj_Item02"] as GameObject).transform.localPosition = new Vector3(-100f,-170f,0f);
				(m_uiItemManager["Obj_Item03"] as GameObject).transform.localPosition = new Vector3(100f,-170f,0f);
				
				UIItemManager itemManager4 = (m_uiItemManager["Obj_Item01"] as GameObject).GetComponent<UIItemManager>();
				itemManager4["Sprite_Material"] = _sprites[0];
				itemManager4["Label_Count"] = _counts[0];
				
				UIItemManager itemManager5 = (m_uiItemManager["Obj_Item02"] as GameObject).GetComponent<UIItemManager>();
				itemManager5["Sprite_Material"] = _sprites[1];
				itemManager5["Label_Count"] = _counts[1];
				
				UIItemManager itemManager6 = (m_uiItemManager["Obj_Item03"] as GameObject).GetComponent<UIItemManager>();
				itemManager6["Sprite_Material"] = _sprites[2];
				itemManager6["Label_Count"] = _counts[2];
				break;
		}
	
	}





	//打开界面
	public void ShowUpUnabel(string _description
	                         ,string _btnLabel
	                         ,List<string> _sprites
	                         ,List<int> _counts)
	{
		//缩放动画反馈
		UIAnimationManager.Instance.Effect_ViewTwScale(m_thisObj);
		//按钮界面显示隐藏
		(m_uiItemManager["Obj_Btn"] as GameObject).SetActive(true);
		(m_uiItemManager["Obj_Btns"] as GameObject).SetActive(false);
		(m_uiItemManager["Obj_CloseBtn"] as GameObject).SetActive(false);

		//描述
		m_uiItemManager["Label_Description"] = _description;
		//按钮显示
		m_uiItemManager["Sprite_BtnLaebl"] = "btn_cm_red_xl_word_back";
		(m_uiItemManager["Obj_Btn"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
		//按钮特效
		m_uiItemManager["Sprite_Btn"] = "btn_cm_green_xl";
		
		//基础按钮关闭界面
		m_uiItemManager["Btn_ToDo"] = new EventDelegate(() =>
		                                                {
			// Unlike ShowUp, this variant takes no caller event: the action button always just
			// hides the popup, and the collider is not re-enabled here.
			Hide();
		});
	
		// Same slot handling as ShowUp: counts 1 to 3 are laid out, and other counts leave the
		// slots untouched.
		switch(_sprites.Count)
		{
			case 1:
				
				(m_uiItemManager["Obj_Item01"] as GameObject).SetActive(true);
				(m_uiItemManager["Obj_Item02"] as GameObject).SetActive(false);
				(m_uiItemManager["Obj_Item03"] as GameObject).SetActive(false);
				
				(m_uiItemManager["Obj_Item01"] as GameObject).transform.localPosition = new Vector3(-300f,-170f,0f);
				
				// One reward: slot one at x -300, with the other two hidden above.
				UIItemManager itemManager1 = (m_uiItemManager["Obj_Item01"] as GameObject).GetComponent<UIItemManager>();
				itemManager1["Sprite_Material"] = _sprites[0];
				itemManager1["Label_Count"] = _counts[0];
				break;
			case 2:
				
				(m_uiItemManager["Obj_Item01"] as GameObject).SetActive(true);
				(m_uiItemManager["Obj_Item02"] as GameObject).SetActive(true);
				(m_uiItemManager["Obj_Item03"] as GameObject).SetActive(false);
				
				(m_uiItemManager["Obj_Item01"] as GameObject).transform.localPosition = new Vector3(-300f,-170f,0f);
				(m_uiItemManager["Obj_Item02"] as GameObject).transform.localPosition = new Vector3(-100f,-170f,0f);
				
				UIItemManager itemManager2 = (m_uiItemManager["Obj_Item01"] as GameObject).GetComponent<UIItemManager>();
				itemManager2["Sprite_Material"] = _sprites[0];
				itemManager2["Label_Count"] = _counts[0];
				
				
				// The second slot reads index 1 of both lists.
				UIItemManager itemManager3 = (m_uiItemManager["Obj_Item02"] as GameObject).GetComponent<UIItemManager>();
				itemManager3["Sprite_Material"] = _sprites[1];
				itemManager3["Label_Count"] = _counts[1];
				break;
			case 3:
				
				(m_uiItemManager["Obj_Item01"] as GameObject).SetActive(true);
				(m_uiItemManager["Obj_Item02"] as GameObject).SetActive(true);
				(m_uiItemManager["Obj_Item03"] as GameObject).SetActive(true);
				
				(m_uiItemManager["Obj_Item01"] as GameObject).transform.localPosition = new Vector3(-300f,-170f,0f);
				(m_uiItemManager["Obj_Item02"] as GameObject).transform.localPosition = new Vector3(-100f,-170f,0f);
				(m_uiItemManager["Obj_Item03"] as GameObject).transform.localPosition = new Vector3(100f,-170f,0f);
				
				UIItemManager itemManager4 = (m_uiItemManager["Obj_Item01"] as GameObject).GetComponent<UIItemManager>();
				itemManager4["Sprite_Material"] = _sprites[0];
				itemManager4["Label_Count"] = _counts[0];
				
				
				UIItemManager itemManager5 = (m_uiItemManager["Obj_Item02"] as GameObject).GetComponent<UIItemManager>();
				itemManager5["Sprite_Material"] = _sprites[1];
				itemManager5["Label_Count"] = _counts[1];
				
				
				UIItemManager itemManager6 = (m_uiItemManager["Obj_Item03"] as GameObject).GetComponent<UIItemManager>();
				itemManager6["Sprite_Material"] = _sprites[2];
				itemManager6["Label_Count"] = _counts[2];
				break;
		}

	}
	//打开界面
	public void ShowUp(string _description
	                   ,string _btnLabel
	                   ,EventDelegate _event
	                   ,string _sprite
	                   ,int _count)
	{
		//缩放动画反馈
		UIAnimationManager.Instance.Effect_ViewTwScale(m_thisObj);
		//按钮界面显示隐藏
		(m_uiItemManager["Obj_Btn"] as GameObject).SetActive(true);
		(m_uiItemManager["Obj_Btns"] as GameObject).SetActive(false);
		(m_uiItemManager["Obj_CloseBtn"] as GameObject).SetActive(false);

		//描述
		m_uiItemManager["Label_Description"] = _description;
		//按钮显示
		m_uiItemManager["Sprite_BtnLaebl"] = "btn_cm_green_xl_word_receive";
		// Single-reward variant: the same button setup as the list overload, then always one slot
		// at x -300.
		m_uiItemManager["Sprite_Btn"] = "btn_cm_green_xl";
		(m_uiItemManager["Obj_Btn"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();


		//基础按钮关闭界面
		m_uiItemManager["Btn_ToDo"] = new EventDelegate(() =>
		                                                {
			Hide();
		});
		// As in the list overload, a non-null _event is assigned to Btn_ToDo after the default
		// Hide handler.
		if(_event != null)
		{
			m_uiItemManager["Btn_ToDo"] = _event;
		}

	
		(m_uiItemManager["Obj_Item01"] as GameObject).SetActive(true);
		(m_uiItemManager["Obj_Item02"] as GameObject).SetActive(false);
		(m_uiItemManager["Obj_Item03"] as GameObject).SetActive(false);
		
		(m_uiItemManager["Obj_Item01"] as GameObject).transform.localPosition = new Vector3(-300f,-170f,0f);
		
		// Only the first slot is filled; slots two and three were hidden above.
		UIItemManager itemManager1 = (m_uiItemManager["Obj_Item01"] as GameObject).GetComponent<UIItemManager>();
		itemManager1["Sprite_Material"] = _sprite;
		itemManager1["Label_Count"] = _count;

	}
	



	//逐个打开界面
	public void ShowOneByOne(string _description
	                         ,List<string> _sprites
	                         ,List<int> _counts
	                         ,EventDelegate _event = null)
	{
		//缩放动画反馈
		UIAnimationManager.Instance.Effect_ViewTwScale(m_thisObj);
		//描述
		m_uiItemManager["Label_Description"] = _description;
		(m_uiItemManager["Obj_Item01"] as GameObject).SetActive(true);
		(m_uiItemManager["Obj_Item02"] as GameObject).SetActive(false);
		(m_uiItemManager["Obj_Item03"] as GameObject).SetActive(false);
		
		(m_uiItemManager["Obj_Item01"] as GameObject).transform.localPosition = new Vector3(-300f,-170f,0f);
		
		// The visible slot starts with the first reward, and later rewards are written into this
		// same slot by the stacked buttons, so _sprites and _counts need at least one entry.
		UIItemManager itemManager1 = (m_uiItemManager["Obj_Item01"] as GameObject).GetComponent<UIItemManager>();
		itemManager1["Sprite_Material"] = _sprites[0];
		itemManager1["Label_Count"] = _counts[0];
		//按钮界面显示隐藏
		(m_uiItemManager["Obj_Btn"] as GameObject).SetActive(false);
		(m_uiItemManager["Obj_Btns"] as GameObject).SetActive(true);
		(m_uiItemManager["Obj_CloseBtn"] as GameObject).SetActive(false);

		int _spriteCount = _sprites.Count;

		// Each of the five buttons is reset on every call. Depth btnObjs.Count - i gives 5, 4, 3,
		// 2, 1, so button 0 has the highest NGUI depth and draws above the rest.
		for(int i = 0; i < btnObjs.Count; i++)
		{
			// A per-iteration copy is needed because a C# for-loop variable is shared across
			// iterations, so lambdas capturing i would all see its final value.
			int _index = i;
			btnObjs[_index].GetComponent<UIEventTrigger>().onClick.Clear();
			btnObjs[_index].GetComponent<UISprite>().depth = btnObjs.Count - i;

			// With 3 rewards, buttons 0 and 1 advance, button 2 closes, and buttons 3 and 4 are
			// hidden.
			if(_index < _spriteCount)
			{
				btnObjs[_index].SetActive(true);

				if(i < _spriteCount - 1)
				{
					// Pressing button k writes reward k+1 into the shared slot and hides button k,
					// leaving button k+1 with the next lower depth. With 3 rewards, the first
					// press shows reward 1 and the second shows reward 2.
					btnObjs[_index].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
				                                                             {
						//界面吻合
						itemManager1["Sprite_Material"] = _sprites[_index + 1];
						itemManager1["Label_Count"] = _counts[_index + 1];
						btnObjs[_index].SetActive(false);
					}));
				}
				else
				{
					// The last shown button hides the popup; a non-null _event is added after Hide
					// in the same click list, so it runs on that press as well.
					btnObjs[_index].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
					                                                                             {
						Hide();
					}));


					if(_event != null)
					{
						btnObjs[_index].GetComponent<UIEventTrigger>().onClick.Add(_event);
					}
				}
			}
			else
			{
				// Buttons beyond the reward count stay hidden, so no press can index past the
				// lists.
				btnObjs[_index].SetActive(false);
			}
		}
		
	}





	//隐藏界面
	public void Hide()
	{
		//关闭界面
		m_thisObj.SetActive(false);

	}
	
}
