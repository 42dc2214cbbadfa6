/// <summary>
/// Builds a display model for one role by combining a server bag record with the static role,
/// skill, resource and description tables read through CoreStaticDataManager.instance. The record
/// constructor fills all public fields once, in an order where staticData and star come first
/// because the max-stat walks, names and icons read them. The id-only constructor fills just
/// staticData, level, roleId and name. Atk, HP and the fight-force properties are recomputed from
/// level and star on each read, while maxAtk, maxHP and maxFightForce are stored when the object is
/// built.
/// </summary>
public class RoleData {

	public int id;
	public int roleId;
	public string name;
	public string detail;
	public int level;
	public int star;
	public string skillName;
	public string skillIconName;
	public string inGameSkillIcon;
	public string skillDescription;
	public string roleIcon;
	public string Description01;
	public string Description02;
	public int maxAtk;
	public int maxHP;
	public ePriceType priceType;
	public int price;
	public int maxFightForce;
	public bool isGet;  // 是否已经招募
	public string UnlockConditionLabel;
	public StaticRoleData staticData;
	
	
	/// <summary>
	/// Set only by the record constructor; the id-only constructor leaves it and _roleStore null.
	/// </summary>
	private S2C_RoleBagData roleData;
	public  readonly S2C_RoleStore _roleStore;

	public RoleData(S2C_RoleBagData _data)
	{
		roleData = _data;
		_roleStore = _data.roleStore;
		id = _data.id;
		roleId = _data.roleId;
		
		level = _data.level;

		// The static lookup must come first, because name, star, the max stats and all icon and
		// skill text below read from staticData.
		staticData = CoreStaticDataManager.instance.GetRoleByID (roleId);

		name = staticData.name;
		detail = staticData.description;
		// star comes from the static table, not from _data.star, and GetMaxAtk and GetMaxHP start
		// their walk from it.
		star = staticData.star;


		maxAtk = GetMaxAtk ();
		maxHP = GetMaxHP ();
		// Only the first price pair of the store entry is used here.
		priceType = (ePriceType)_data.roleStore.priceType1;
		price = _data.roleStore.price1;
		isGet = ReturnIsGet (_data);
		UnlockConditionLabel = ReturnUnlockCondition (_roleStore);
		skillIconName = ReturnIconName ();
		skillDescription = ReturnSkillDescription ();
		inGameSkillIcon = RuturnInGameSkillIcon ();
		roleIcon = ReturnRoleIcon ();
		skillName = RetunSkillName ();
		// Must run after maxHP and maxAtk are set, because GetMaxFightForce reads both fields.
		maxFightForce = GetMaxFightForce ();
		Description01 = ReturnDescription (staticData.descriptionId01);
		Description02 = ReturnDescription (staticData.descriptionId02);
	}
	/// <summary>
	/// 商店页面标题用。
	/// </summary>
	/// <param name="_roleId">_role identifier.</param>
	public RoleData(int _roleId)
	{
		staticData = CoreStaticDataManager.instance.GetRoleByID (_roleId);

		// With no selected role, level falls back to CONST_DATA.MAX_ROLE_LEVEL; star, the max
		// stats and maxFightForce keep their default of zero.
		if( CoreDataManager.SelectedRoleData == null ) {
			level = CONST_DATA.MAX_ROLE_LEVEL;
		}
		else {
			level = CoreDataManager.SelectedRoleData.level;
		}
		roleId = _roleId;
		name = staticData.name;
	}

	/// <summary>
	/// Recomputed on every read, so a change to level changes Atk, HP and fightForce.
	/// </summary>
	public int Atk {
		get {
			return GetAtk (level);
		}
	}

	public int HP {
		get {
			return GetHP (level);
		}
	}

	public int fightForce {
		get {
			return GetFightForce ();
		}
	}
	public int nextLevelFightForce {
		get{
			return GetNextLevelFF ();
		}
	}
	public int nextFightForce{
		get{
			return GetNextStarFightForce ();
		}
	}

	/// <summary>
	/// Counts growth steps within a band of 20 levels. Star 2 at level 25 gives 25 % 20 = 5, and 25
	/// / 20 = 1 is below 2, so the result is basicAtk + 5 * AtkGrowth. Star 2 at level 40 gives 0,
	/// which is raised to 20. Star 1 at level 7 gives 6, and at level 20 it gives 19.
	/// </summary>
	private int GetAtk (int _lv)
	{
		int lv_c = _lv % 20;
		if (star == 1 && lv_c != 0) {
			lv_c--;
		}
		// Once the band number reaches star, the step count is fixed at 20, or at 19 for one-star
		// roles.
		if (_lv / 20 >= star) {
			if (star > 1) {
				lv_c = 20;
			} else {
				lv_c = 19;
			}

		}
		return staticData.basicAtk + lv_c * staticData.AtkGrowth;
	}

	/// <summary>
	/// Same band rules as GetAtk, applied to basicHP and HPGrowth.
	/// </summary>
	private int GetHP (int _lv)
	{
		int lv_c = _lv % 20;
		if (star == 1 && lv_c != 0) {
			lv_c--;
		}
		if (_lv / 20 >= star) {
            
			if (star > 1) {
				lv_c = 20;
			} else {
				lv_c = 19;
			}
		}

		return staticData.basicHP + lv_c * staticData.HPGrowth;
	}

	/// <summary>
	/// Follows nextStar_RoleId up to the five-star entry and returns its HP at 19 growth steps. For
	/// star 3 it makes two lookups, 3 to 4 and 4 to 5. A star above 5 skips the loop and returns 0.
	/// </summary>
	private int GetMaxHP ()
	{
		StaticRoleData _data = staticData;
		int max = 0;
		for (int i = star; i <= 5; i++) {
			if (i == 5) {
				max = _data.basicHP + 19 * _data.HPGrowth;
				break;
			} else {
				_data = CoreStaticDataManager.instance.GetRoleByID (_data.nextStar_RoleId);
			}
		}
		return max;
	}

	/// <summary>
	/// Same walk as GetMaxHP, applied to the attack fields.
	/// </summary>
	private int GetMaxAtk ()
	{
		StaticRoleData _data = staticData;
		int max = 0;
		for (int i = star; i <= 5; i++)
		{
			if (i == 5)
			{
				max = _data.basicAtk + 19 * _data.AtkGrowth;
				break;
			}
			else
			{
				_data = CoreStaticDataManager.instance.GetRoleByID(_data.nextStar_RoleId);
			}
		}
		return max;
	}

	private int GetFightForce()
	{
		// Each half is truncated separately: HP 101 and Atk 33 give 50 + 49 = 99.
		return (int)(HP * 0.5) + (int)(Atk * 1.5);
	}

	/// <summary>
	/// At five stars there is no next entry, so the stored maximum is returned. Otherwise the
	/// next-star role's base stats are used.
	/// </summary>
	private int GetNextStarFightForce()
	{
		if (star == 5)
		{
			return maxFightForce;
		}
		StaticRoleData nextStarRole = CoreStaticDataManager.instance.GetRoleByID(staticData.nextStar_RoleId);
		return (int)(nextStarRole.basicHP * 0.5) + (int)(nextStarRole.basicAtk * 1.5);
	}

	private int GetNextLevelFF()
	{
		// Only an exact match with the maximum level returns maxFightForce; any other level adds
		// one growth step to the current HP and Atk.
		if (level == CONST_DATA.MAX_ROLE_LEVEL)
		{
			return maxFightForce;
		}
		return (int)((HP + staticData.HPGrowth) * 0.5) + (int)((Atk + staticData.AtkGrowth) * 1.5);
	}

	private int GetMaxFightForce()
	{
		return (int)(maxHP * 0.5) + (int)(maxAtk * 1.5);
	}

	private bool ReturnIsGet(S2C_RoleBagData _data)
	{
		// A bag id of 0 marks a role that is not yet held.
		if (_data.id == 0)
		{
			return false;
		}
		return true;
	}

	private string ReturnUnlockCondition(S2C_RoleStore _data)
	{
		// Joins the descriptions of the nonzero preTaskIds with newlines. If only preTaskId2 is
		// set, the text starts with a newline.
		string unlockCondition = string.Empty;
		if (_data.preTaskId1 != 0)
		{
			unlockCondition += CoreStaticDataManager.instance.m_dicStaticRecruitCondition[_data.preTaskId1].description;
		}
		if (_data.preTaskId2 != 0)
		{
			unlockCondition += "\n" + CoreStaticDataManager.instance.m_dicStaticRecruitCondition[_data.preTaskId2].description;
		}
		if (_data.preTaskId3 != 0)
		{
			unlockCondition += "\n" + CoreStaticDataManager.instance.m_dicStaticRecruitCondition[_data.preTaskId3].description;
		}

		return unlockCondition;
	}

	/// <summary>
	/// Rturns the name of the icon.
	/// </summary>
	/// <returns>The icon name.</returns>
	private string ReturnIconName ()
	{
		// Keeps the frame sprite unless there is an active skill and its n_skillIcon resource has
		// a name.
		string iconName = "img_common_frame_03";
		if (staticData.activeSkill != 0 && CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetSkillInfoByID(staticData.activeSkill).n_skillIcon).str_ResourceName != null)
		{
			iconName = CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetSkillInfoByID(staticData.activeSkill).n_skillIcon).str_ResourceName;
		}
		return iconName;
	}

	private string ReturnSkillDescription()
	{
		// Fallback text with the skill id, used when activeSkill is 0 or has no skill entry.
		string _description = "技能描述不存在，技能id ： " + staticData.activeSkill;
		if (staticData.activeSkill != 0 && CoreStaticDataManager.instance.GetSkillInfoByID(staticData.activeSkill) != null)
		{
			_description = CoreStaticDataManager.instance.GetSkillInfoByID(staticData.activeSkill).str_skillIntroduce;
		}
		return _description;
	}

	private string RuturnInGameSkillIcon()
	{
		// Uses the skill's Lv4_skillid as the resource id, and gives an empty string when there is
		// no active skill or no name.
		string iconName = string.Empty;
		if (staticData.activeSkill != 0 && CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetSkillInfoByID(staticData.activeSkill).Lv4_skillid).str_ResourceName != null)
		{
			iconName = CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetSkillInfoByID(staticData.activeSkill).Lv4_skillid).str_ResourceName;
		}
		return iconName;
	}

	/// <summary>
	/// 职业（角色）头像
	/// </summary>
	/// <returns>The role icon.</returns>
	private string ReturnRoleIcon()
	{
		// An iconId of 0, or a resource without a name, gives an empty string.
		string iconName = string.Empty;
		if (staticData.iconId != 0 && CoreStaticDataManager.instance.GetResourceById(staticData.iconId).str_ResourceName != null)
		{
			iconName = CoreStaticDataManager.instance.GetResourceById(staticData.iconId).str_ResourceName;
		}
		return iconName;
	}

	private string RetunSkillName()
	{
		// Fallback name with the skill id, used when activeSkill is 0 or has no skill entry.
		string _name = "技能名称，技能id ： " + staticData.activeSkill;
		if (staticData.activeSkill != 0 && CoreStaticDataManager.instance.GetSkillInfoByID(staticData.activeSkill) != null)
		{
			_name = CoreStaticDataManager.instance.GetSkillInfoByID(staticData.activeSkill).str_skillName;
		}
		return _name;
	}

	private string ReturnDescription(int _id)
	{
		// An id of 0 keeps this fallback text, and any other id is looked up in the description
		// table.
		string _description = "读取不到描述，id：" + _id;
		if (_id != 0)
		{
			_description = CoreStaticDataManager.instance.GetDescriptionByID(_id).description;
		}
		return _description;
	}
}
