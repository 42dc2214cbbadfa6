/*
 * Holds one level's session state: run statistics, reward tallies, combo counts and game flags,
 * plus the static role list that every instance shares. `Init` spawns the selected main role under
 * the `RoleMoveCtrl` transform and registers it. The remaining methods act on the registered
 * roles: starting auto attack, switching state, reordering, and moving sideways. `OverGame` and
 * `Relive` set `GameOver`, then use `TimerControl` to settle the level or offer revival after a
 * delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainGameBase 
{
    public List<EnermyReward> EnermyLst = new List<EnermyReward>();
    public List<ItemReward> ItemLst = new List<ItemReward>();
    public List<Monster> monsters = new List<Monster>();
    private static bool m_GameStart = false;        //游戏是否开始
    private static bool m_GamePause = false;        //游戏是否暂停
    private static bool m_GameOver = false;         //游戏是否结束
    /// <summary>
    /// Static, so roles persist across instances until `ClearRole` is called.
    /// </summary>
    private static List<Role> m_Roles = new List<Role>();
    private int m_levelID;
    public bool isBoss = false;
	public bool showBossHP = false;
    private int m_MaxComboNum = 0; //最大连击<用于记录用户最大连击数>
    private int m_ComboNum = 0;//当前连击数
    public int DegreeofDifficulty = 1;//游戏的当前难度
    public int Score = 0;
	
	public uint coin = 0;
	public uint chest = 0;

    //关闭怪物AI
    public bool bCloseMonsterAI = false;
    //角色是否全部死亡
    public bool bIsCharacterAllDead = false;

    public int HitEnermy = 0;//记录打中敌人的次数
    public float LiveTime = 0;
    public float LiveTimeMark = 0;
    public int UseShieldCount = 0;
    public int KillBossCount = 0;
    public int GetHitCount = 0;
    public float BossFightTime = 0;
    public int ReliveCount = 0;
    //顶层UI
    public UIItemManager mainGameUI;
    //视点方向
    public Vector3 sightDirection;
    protected bool m_bPressed = false;
    //是否可以向前移动
    private bool m_CanForwardMove = false;
    //是否可以水平移动
    public bool bCanHorizontalMove = false;

    /// <summary>
    /// The combo count goes through the property, which cannot lower the stored max.
    /// </summary>
    public MainGameBase(int _levelID)
    {
        m_levelID = _levelID;
        comboNum = 0;
		coin = 0;
        chest = 0;
        isBoss = false;
        RoleMoveCtrl.instance.thisT.position = Vector3.zero;
        Debug.Log("Game data finsih...");
    }
    public static bool GameStart
    {
        get { return m_GameStart; }
        set
        {
            m_GameStart = value;
        }
    }
    public static bool GamePause
    {
        get { return m_GamePause; }
        set
        {
            m_GamePause = value;
        }
    }
    public static bool GameOver
    {
        get { return m_GameOver; }
        set
        {
            m_GameOver = value;
        }
    }
    public int LevelID
    {
        get { return m_levelID; }
    }

    public int MaxComboNum
    {
        get { return m_MaxComboNum; }
    }
    /// <summary>
    /// 当前连击数
    /// </summary>
    public int comboNum
    {
        get { return m_ComboNum; }
        // Raising the count past the recorded max updates the max. Lowering it, such as resetting
        // to 0 after a miss, keeps the max.
        set
        {
            m_ComboNum = value;
            if (m_MaxComboNum < m_ComboNum)
                m_MaxComboNum = m_ComboNum;
        }
    }

    public List<Role> GameRoles()
    {
        return m_Roles;
    }

    /// <summary>
    /// Returns null with a warning for an out-of-range index, so callers must handle null.
    /// </summary>
    public Role GetRole(int index)
    {
        if (index >= 0 && m_Roles.Count > index)
        {
            return m_Roles[index];
        }
        else
        {
            Debug.LogWarning("cont find role....");
            return null;
        }
    }
    
    /// <summary>
    /// Keeps one entry per enemy id with a running count; the first kill adds an entry with number
    /// 1.
    /// </summary>
    public void AddEnermyKill(int _id)
    {
         
        for (int i = 0; i < EnermyLst.Count; i++)
        {
            if (EnermyLst[i].enermyId == _id)
            {
                EnermyLst[i].number++;
                return;
            }
        }

        EnermyReward pEnermyReward = new EnermyReward();
        pEnermyReward.enermyId = _id;
        pEnermyReward.number = 1;
        EnermyLst.Add(pEnermyReward);

    }

    public void AddItemGet(int _id)
    {

        for (int i = 0; i < ItemLst.Count; i++)
        {
            if (ItemLst[i].itemId == _id)
            {
                ItemLst[i].number++;
                return;
            }
        }

        ItemReward pItemReward = new ItemReward();
        pItemReward.itemId = _id;
        pItemReward.number = 1;
        ItemLst.Add(pItemReward);

    }

    /// <summary>
    /// Only the main role is created here, always at slot 0, placed at the first player point and
    /// parented to the move controller so it follows the player group.
    /// </summary>
    public virtual void Init()
    {
        Role mainRole = new Role(CoreDataManager.SelectedRoleData);
        RoleCtrl rolePrefab = ResourcesManager.GetResoure<RoleCtrl>(ResourcesType.Role, ((RoleInfo)(mainRole.characterInfo)).roleStaticData.modId);
        RoleCtrl roleCtrl = MonoBehaviour.Instantiate(rolePrefab);
        roleCtrl.Init(mainRole);
        roleCtrl.transform.position = RoleMoveCtrl.instance.playerPoint[0].position;
        roleCtrl.transform.parent = RoleMoveCtrl.instance.thisT;
        mainRole.roleIndex = 0;
        AddRole(mainRole);
	}

    /// <summary>
    /// 是否可以向前走
    /// </summary>
    public bool CanForwardMove
    {
        get { return m_CanForwardMove; }
        // Setting true switches every role to Run; setting false leaves their current states
        // untouched.
        set
        {
            m_CanForwardMove = value;
            m_Roles.ForEach(obj =>
            {
                if (m_CanForwardMove)
                    obj.type = CharacterType.Run;
            });
        }
    }

    public virtual void StartGame()
    {

    }

    /// <summary>
    /// Stops movement, resets position, plays the game-over camera clip and flags the end, then
    /// sends the settle message 0.5 seconds later.
    /// </summary>
    public virtual void OverGame()
    {
        CanForwardMove = false;
        RoleMoveCtrl.instance.ResetPos();
        GameManager.instance.mainCamera.ClseupAnimPlay("Camera_GameOver",null);
        GameOver = true;
        Map.instance.GameBegin = false;
        GameManager.instance.StartCoroutine(TimerControl.Timer(new TimerControl(false, 0.5f, 0), null, null, () =>
        {
            GameMessageHandler.SendGameSettle(LevelID);
        }));
    }

    public virtual void Relive()
    {
        GameOver = true;
        GameManager.instance.StartCoroutine(TimerControl.Timer(new TimerControl(false,3.0f,0), null,null,() =>
        {
            // After a 3 second wait, shows the revive view, whose confirm callback starts the
            // revival of the role at slot 0.
            UIManager.GetUI<MainGameUI>().ReliveView(() => { GetRole(0).ResurgenceTimer(); });
        }));
    }

    private void InitRole()
    {
    }

    /// <summary>
    /// 清除角色列表
    /// </summary>
    public static void ClearRole()
    {
        if (m_Roles.Count > 0)
        {
            m_Roles.Clear();
        }
    }

    /// <summary>
    /// 记录攻击角色
    /// </summary>
    /// <param name="_player"></param>
    public static void AddRole(Role _player)
    {
        m_Roles.Add(_player);
    }

    public static void RemoveRole(Role _role)
    {
        m_Roles.Remove(_role);
    }

    public void StartAutoAttack(bool canAttack)
    {
        m_Roles.ForEach(delegate(Role role){
            // Skips roles being hit, and when `canAttack` is true also skips roles already
            // attacking. Every other role gets `canAttack` set to true, and nothing here sets it
            // back to false.
            if ((canAttack && role.type == CharacterType.Attack) || role.type == CharacterType.Hit)
                return;
            role.canAttack = true;
        });
    }

    /// <summary>
    /// Moves the role to the back of the order: index 0 turns [A,B,C] into [B,C,A], and index 1
    /// turns it into [A,C,B]. Index 0 or 1 needs at least three roles. No other index changes
    /// anything, and the roles' `roleIndex` values are not updated.
    /// </summary>
    public void ChangeRoleIndex(Role _role)
    {
        Role tempRole = m_Roles[_role.roleIndex];
        Debug.Log(_role.roleIndex);
        if (_role.roleIndex == 0)
        {
            m_Roles[0] = m_Roles[1];
            m_Roles[1] = m_Roles[2];
            m_Roles[2] = tempRole;
        }
        else if (_role.roleIndex == 1)
        {
            m_Roles[1] = m_Roles[2];
            m_Roles[2] = tempRole;
        }
    }
	
	public void StartPassivSkill()
    {
		Debug.Log("启动的被动技能或者连携技能......");
		foreach (Role p in GameRoles())
		{
			SkillManager.instance.CheckPassiveSkill(p);

			//遍历被动技能
			foreach (SkillInfo info in p.characterInfo.passiveSkills)
			{
				//遍历技能的触发条件
				for (int forCount = 0; forCount < info.skillTiggerTypes.Length; forCount++)
				{
                    // Passive skills triggered by game start, coins or score are disabled here,
                    // after `CheckPassiveSkill` has run for that role.
                    if (info.skillTiggerTypes[forCount] == SkillTiggerType.GameStart || info.skillTiggerTypes[forCount] == SkillTiggerType.Coin || info.skillTiggerTypes[forCount] == SkillTiggerType.Score)
                    {
                        info.passiveSkillCanUse = false;
                    }
                } 
			}
		}
	}

    /// <summary>
    /// `targetPoint` needs an entry for every role; role i goes to `targetPoint[i]`.
    /// </summary>
    public virtual void RoleHorizontalMove(Transform[] targetPoint)
    {
        for (int i = 0; i < GameManager.gameBase.GameRoles().Count; i++)
            GameManager.gameBase.GetRole(i).HorizontalMove(targetPoint[i]);
    }
}
