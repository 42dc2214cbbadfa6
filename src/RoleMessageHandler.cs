/*
 * Sends role level-up, star-up and purchase requests and turns the replies into UI updates and
 * cached role data. Each send records its message in HttpManager.lastMessageBase before starting
 * the request; PlayerMessageHandler.ErrorMsg later passes that message to the payment call for
 * certain error codes. Success replies call into RoleInfoUI, failure replies show the error text
 * for their code, and the two update messages write role data into CoreDataManager.
 */
using UnityEngine;
public class RoleMessageHandler : MessageHandlerController
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public RoleMessageHandler()
        : base()
    { }
    /// <summary>
    /// 处理类销毁回调
    /// </summary>
    public override void DeInitialize()
    { }
    /// <summary>
    /// 处理类初始化回调
    /// </summary>
    public override void Initialize()
    { }
    /// <summary>
    /// 发送武将等级提升
    /// </summary>
    /// <param name="roleId"></param>
    public static void SendLevelUp(int roleId)
    {
       C2S_RoleLevelUp _levelUp = new C2S_RoleLevelUp(roleId);
        // Recorded before the request starts, so it is in place when a reply arrives; each later
        // send overwrites it.
        HttpManager.lastMessageBase = _levelUp;
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(_levelUp));
    }
    /// <summary>
    /// 发送武将升星
    /// </summary>
    /// <param name="roleId"></param>
    public static void SendStarUp(int roleId)
    {
        C2S_RoleStarUp starUp = new C2S_RoleStarUp(roleId);
        HttpManager.lastMessageBase = starUp;
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(starUp));
    }

    /// <summary>
    /// 武将购买
    /// </summary>
    /// <param name="_id">武将Id</param>
    public static void SendRoleBuy(int _id)
    {
        C2S_RoleBuy _roleBack = new C2S_RoleBuy(_id);
        HttpManager.lastMessageBase = _roleBack;
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(_roleBack));
    }
    #region 武将招募\升级之类

    /// <summary>
    /// 武将等级升级成功
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.SCIRoleLevelUpSucceed)]
    public void RoleLevelUpSucceed(CustomMessageBase msg)
    {
        // The payload is not read; the UI call alone reacts to the success.
        UIManager.GetUI<RoleInfoUI>().LevelUpSuccess();
    }

    /// <summary>
    /// 武将升星成功
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.SCIRoleStarLevelUpSucceed)]
    public void RoleStarLevelUpSucceed(CustomMessageBase msg)
    {
        UIManager.GetUI<RoleInfoUI>().StarUpSuccess();
    }
    /// <summary>
    /// 武将等级升级失败
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.SCIRoleLevelUpFaild)]
    public void RoleLevelUpFail(CustomMessageBase msg)
    {
        S2C_ErrorInfo _curMsg = msg.DeSerialize<S2C_ErrorInfo>();
        // The error code is cast to ushort and looked up in the same error-text table that
        // ErrorMsg uses.
        UIManager.GetUI<WarnManager>().ShowUp(CoreStaticDataManager.instance.GetErrorTextById((ushort)_curMsg.errorCode));
    }
    /// <summary>
    /// 武将升星失败
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.SCRoleStarLevelUpFaild)]
    public void RoleStarUpFail(CustomMessageBase msg)
    {
        S2C_ErrorInfo _curMsg = msg.DeSerialize<S2C_ErrorInfo>();
        UIManager.GetUI<WarnManager>().ShowUp(CoreStaticDataManager.instance.GetErrorTextById((ushort)_curMsg.errorCode));
    }
    #endregion
    /// <summary>
    /// 武将招募
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.SCRoleBuySucceed)]
    public void RecruitRole(CustomMessageBase msg)
    {
        S2C_RoleRecruit _curMsg = msg.DeSerialize<S2C_RoleRecruit>();
        // 1000 shows success with a delegate that calls BuySucced, 1001 shows failure, and any
        // other code shows nothing.
        switch (_curMsg.resultCode)
        {
            case 1001:
                UIManager.GetUI<WarnManager>().ShowUp("招募失败", new EventDelegate(() =>
                {

                }));
                break;
            case 1000:
                UIManager.GetUI<WarnManager>().ShowUp("招募成功", new EventDelegate(() =>
                {
                    UIManager.GetUI<RoleInfoUI>().BuySucced();
                }));
                break;
            default:
                break;
        }
    }
    [MessageHandler((ushort)MessageIDs.ScPLayerUpdateRoleInfo)]
    public void UpdateRoleInfo(CustomMessageBase msg)
    {
        S2C_RoleUpdate _curMsg = msg.DeSerialize<S2C_RoleUpdate>();
        CoreDataManager.Instance.UpdateRoleUpdate(_curMsg);
    }
    [MessageHandler((ushort)MessageIDs.SCRoleUpdateLevel)]
    public void UpdateRoleAfterStarUp(CustomMessageBase msg)
    {
        S2C_RoleUpdateById _curMsg = msg.DeSerialize<S2C_RoleUpdateById>();
        // The payload carries role data by ID and is applied through UpdateRoleById.
        CoreDataManager.Instance.UpdateRoleById(_curMsg);
    }

}
