/// <summary>
/// [MessageHandler] 用的消息号（数值同 CustomMessageType / 服务器 MessageType）
/// </summary>
public enum MessageIDs : ushort
{
    /// <summary>
    /// The values are sparse, so casting a number with no member here, such as 1008, gives an
    /// unnamed value rather than an error.
    /// </summary>
    PlayerErrorInfo = 99,
    SCPlayerCreateNickName = 1000,
    SCPlayerInitInfo = 1001,
    SCIRoleLevelUpSucceed = 1004,
    SCIRoleLevelUpFaild = 1005,
    SCIRoleStarLevelUpSucceed = 1006,
    SCRoleStarLevelUpFaild = 1007,
    SCPlayerSignInSucceed = 1014,
    SCPlayerSignIn = 1015,
    SCPlayerSignInInfo = 1018,
    /// <summary>
    /// The enum is stored as ushort, so every value must fit between 0 and 65535.
    /// </summary>
    SCPlayerUpdateInfo = 1498,
    ScPLayerUpdateRoleInfo = 1499,
    SCPlayerSignInData = 1501,
    SCRoleUpdateLevel = 1502,
    SCRoleBuySucceed = 1601,
    SCVIPGetInfo = 1602,
    SCVIPGetPackage = 1603,
    TaskInfoInit = 1604,
    TaskReceiveResult = 1605,
    ScPLayerInit = 1606,
    SCItemBack = 1607,
    SCRoleBag = 1608,
    SCGetRankInfo = 1700,
    GetPlayerRankInfo = 1701,
    SCVipActInfo = 1707,
}
