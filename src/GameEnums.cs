/// <summary>
/// Declares enumerations for animations, bullets, characters, NPC behaviours, numbers, props,
/// ranges, resources, skills and battles. Every member has an explicit integer value, so casts to
/// and from int go by these numbers. Changing a number changes what any stored or received integer
/// means.
/// </summary>
public enum AnimationName
{
    /// <summary>
    /// ToString returns these lowercase member names exactly as written.
    /// </summary>
    run = 0,
    atk1 = 1,
    atk2 = 2,
    conjure = 3,
    shotkill = 4,
    passive = 5,
    stand = 6,
    gethit = 7,
    gethit2 = 8,
    die = 9,
    admission = 10,
    win = 11,
    levelup = 12,
    fly = 13,
    getflyprop = 14,
    ride = 15,
    getrideprop = 16,
    start = 17,
    start01 = 18,
    start02 = 19,
}

public enum BullteFrom
{
    Monster = 0,
    Role = 1,
    Item = 2,
}

public enum BullteObjectType
{
    Normal = 0,
    Anim = 1,
}

public enum CharacterType
{
    Idle = 0,
    Run = 1,
    Alert = 2,
    Attack = 3,
    UseSkill = 4,
    Hit = 5,
    Dead = 6,
    Busy = 7,
    OverBusy = 8,
    OutMap = 9,
    InMap = 10,
}

public enum Fragment
{
    /// <summary>
    /// Fragment01 is the only member, and its value 0 is also default(Fragment).
    /// </summary>
    Fragment01 = 0,
}

public enum GenerateObjType
{
    None = 0,
    Monster = 1,
    Prop = 2,
    Boss = 3,
    Obstacle = 4,
}

public enum NpcBehaviour
{
    Stand = 0,
    Walk = 1,
    Attack = 2,
    PlayAdmissionAni = 3,
    /// <summary>
    /// No member has a value from 4 to 9, so casting those integers to NpcBehaviour gives unnamed
    /// values.
    /// </summary>
    Move2charater = 10,
    Move2charaterFast = 11,
    Move_Z = 12,
    Move_back = 13,
    Move2center = 14,
    Move_Atk_Back = 15,
}

public enum NumericalType
{
    Attack = 0,
    Critical = 1,
    Skill = 2,
    Recovery = 3,
    Hurt = 4,
    Combo = 5,
    Settle_Score = 6,
    Settle_Coin = 7,
}

public enum PropType
{
    Coin = 0,
    HP = 1,
    MP = 2,
    Fly = 3,
    Ride = 4,
    Score = 5,
    Shield = 6,
    Chest = 7,
}

public enum RangeType
{
    None = 0,
    Rectangle = 1,
    Circle = 2,
    Sector = 3,
    All = 4,
    Self = 5,
    SelfRandom = 6,
    EnemyRandom = 7,
}

public enum ResourcesType
{
    Role = 0,
    Effect = 1,
    Skill = 2,
    Monster = 3,
    Map = 4,
    Sound = 5,
    UI = 6,
    Item = 7,
}

public enum SkillBaseValueType
{
    None = 0,
    FixedValue = 1,
    Percentage = 2,
}

public enum SkillTiggerType
{
    None = 0,
    Coin = 1,
    EnergyCan = 2,
    Hit30 = 3,
    HP30 = 4,
    Dead = 5,
    Attack5 = 6,
    GameStart = 7,
    /// <summary>
    /// No member has the value 8.
    /// </summary>
    Score = 9,
}

public enum eBattleSceneType
{
    None = 0,
    Normal = 1,
    Boss = 2,
}

public enum eBattleType
{
    None = 0,
    NormalBattle = 1,
    EndlessBattle = 2,
    ActivityBattle = 3,
    GuidanceBattle = 4,
    /// <summary>
    /// Max is one above GuidanceBattle, the highest real battle type.
    /// </summary>
    Max = 5,
}
