/*
 * Requests VIP info and claims VIP level packages. The VIP list and the package status come as
 * separate messages, each stored in CoreDataManager. The claim-success reply is not read; it only
 * shows a popup whose delegate tells VipViewUI the claim went through.
 */
using UnityEngine;
public class VIPMessageHandler : MessageHandlerController
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public VIPMessageHandler()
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
    /// 发送Vip列表请求
    /// </summary>
    public static void SendGetVipInfo()
    {
        // Same route-only empty message used for the task list, with a different route.
        C2S_EmpytMessage vipInfo = new C2S_EmpytMessage("vip/getInfos");
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(vipInfo));
    }
    /// <summary>
    /// 发送领取Vip礼包请求
    /// </summary>
    public static void SendGetVipPackage(int _level)
    {
        // The level picks which VIP package is claimed.
        C2S_VipGet c2SVipGet = new C2S_VipGet(_level);
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(c2SVipGet));
    }

    /// <summary>
    /// 接受Vip信息
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.SCVIPGetInfo)]
    public void GetVipInfo(CustomMessageBase msg)
    {
        S2C_VipInfo _curMsg = msg.DeSerialize<S2C_VipInfo>();
        CoreDataManager.Instance.InitVipInfo(_curMsg.vipinfos);
    }
    /// <summary>
    /// 领取vip礼包成功
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.SCVIPGetPackage)]
    public void GetVipSucces(CustomMessageBase msg)
    {
        UIManager.GetUI<WarnManager>().ShowUp("领取礼包成功", new EventDelegate(() =>
        {
            UIManager.GetUI<VipViewUI>().GetVipPackageSucces();
        }));
       
    }
    [MessageHandler((ushort)MessageIDs.SCVipActInfo)]
    public void GetVipPackageInfo(CustomMessageBase msg)
    {
        // Package status comes from resultVIP and is stored apart from the vipinfos list handled
        // in GetVipInfo.
        S2C_VipPackage _curMsg = msg.DeSerialize<S2C_VipPackage>();
        CoreDataManager.Instance.UpdateVipPackageInfo(_curMsg.resultVIP);
    }
}
