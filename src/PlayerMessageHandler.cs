/*
 * Sends player requests (login, nickname, sign-in, guidance step) and handles the server replies
 * routed by the MessageHandler attribute IDs. Every send builds a C2S message and runs
 * HttpManager.ConnectUrl as a coroutine on MessageHandlerManager, so it returns at once and
 * replies arrive later through the handlers. Handlers deserialize a typed S2C message, then store
 * it in CoreDataManager or drive the UI through UIManager. ErrorMsg turns a set of error codes
 * into a payment flow for HttpManager.lastMessageBase, the request a sender recorded before
 * sending.
 */
using System;
using UnityEngine;

public class PlayerMessageHandler : MessageHandlerController
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public PlayerMessageHandler()
        : base()
    {

    }
    /// <summary>
    /// 处理类销毁回调
    /// </summary>
    public override void DeInitialize()
    {

    }
    /// <summary>
    /// 处理类初始化回调
    /// </summary>
    public override void Initialize()
    {

    }
    /// <summary>
    /// 登陆请求
    /// </summary>
    /// <param name="account"></param>
    /// <param name="password"></param>
    public static void SendLogin(string account, string password)
    {
        C2S_LoginInfo _loginInfo = new C2S_LoginInfo(account, password);
        // Nothing is returned to the caller; the reply comes back through the attributed handlers
        // below.
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(_loginInfo));
    }
    /// <summary>
    /// 发送自选昵称
    /// </summary>
    public static void SendNickName(string nickName)
    {
        C2S_CraetNickName c2SCraetNickName = new C2S_CraetNickName(nickName);
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(c2SCraetNickName));
    }
    /// <summary>
    /// 发送签到累计信息
    /// </summary>
    public static void SendSignInTotalDays()
    {
        C2S_SignInTotleDays _msg = new C2S_SignInTotleDays();
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(_msg));
    }
    /// <summary>
    /// 发送签到
    /// </summary>
    public static void SendSignIn()
    {
        C2S_SignIn _msg = new C2S_SignIn();
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(_msg));
    }
    /// <summary>
    /// 发送签到累加
    /// </summary>
    public static void SendSignInAdd()
    {
        C2S_SignInAdd _msg = new C2S_SignInAdd();
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(_msg));
    }
    /// <summary>
    /// 发送新手引导
    /// </summary>
    public static void SendGuidanceIndex(int _index)
    {
        C2S_GuidanceIndex _msg = new C2S_GuidanceIndex(_index);
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(_msg));
    }
    /// <summary>
    /// 此接口弃用
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.SCPlayerInitInfo)]
    public void ReceivePlayerInitInfo(CustomMessageBase msg)
    {
        Debug.Log("qqqqqqqqqqqqqqqqqqqqqqqqqqqqqqqqq");
    }
    [MessageHandler((ushort)MessageIDs.SCPlayerCreateNickName)]
    public void ReceivePlayerInitInfoFail(CustomMessageBase msg)
    {
        // The reply's resultCode is stored as the UDID, then the login UI switches to the nickname
        // entry view.
        S2C_ResultCode _curMsg = msg.DeSerialize<S2C_ResultCode>();
        CoreDataManager.Instance.SetUDID(_curMsg.resultCode);

        UIManager.GetUI<LoginViewUI>().NickNameView();
    }
    /// <summary>
    /// 刷新玩家信息
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.SCPlayerUpdateInfo)]
    public void UpdatePlayerInfo(CustomMessageBase msg)
    {
        S2C_PlayerSimpleInfo _curMsg = msg.DeSerialize<S2C_PlayerSimpleInfo>();
        CoreDataManager.Instance.UpdatePlayerInfo(_curMsg);
    }
    [MessageHandler((ushort)MessageIDs.ScPLayerInit)]
    public void InitPlayerInfo(CustomMessageBase msg)
    {
        S2C_PlayerInfoData _curMsg = msg.DeSerialize<S2C_PlayerInfoData>();
       
        // Player data is stored before MainScene.GetInitInfo runs, so that call can read it.
        CoreDataManager.Instance.InitPlayerInfo(_curMsg);
        MainScene.GetInitInfo();

    }
    /// <summary>
    /// 刷新道具背包信息
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.SCItemBack)]
    public void InitItemBack(CustomMessageBase msg)
    {
        S2C_ItemBack _curMsg = msg.DeSerialize<S2C_ItemBack>();
        CoreDataManager.Instance.InitItemBack(_curMsg);
    }
    /// <summary>
    /// 刷新拥有武将信息
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.SCRoleBag)]
    public void InitRoleBack(CustomMessageBase msg)
    {
        S2C_RoleBack _curMsg = msg.DeSerialize<S2C_RoleBack>();
        CoreDataManager.Instance.InitRoleBack(_curMsg);
    }


    [MessageHandler((ushort)MessageIDs.SCPlayerSignInInfo)]
    public void GetSignInInfo(CustomMessageBase msg)
    {
        S2C_ResultCode _curMsg = msg.DeSerialize<S2C_ResultCode>();
    }
    [MessageHandler((ushort)MessageIDs.SCPlayerSignInData)]
    public void GetSignInData(CustomMessageBase msg)
    {
        S2C_SignData _curMsg = msg.DeSerialize<S2C_SignData>();
        CoreDataManager.Instance.InitSignInDta(_curMsg);
        
        // LoginSuccess runs only while CoreDataManager.LoginSucces is false; once the flag is set,
        // later sign-in data updates just refresh the stored data.
        if (!CoreDataManager.LoginSucces)
        {
            MainScene.LoginSuccess();
        }
    }
    [MessageHandler((ushort)MessageIDs.SCPlayerSignInSucceed)]
    public void GetSignInSucced(CustomMessageBase msg)
    {
        S2C_ResultCode _curMsg = msg.DeSerialize<S2C_ResultCode>();
        
        // Sign-in data is updated and the mask hidden before the popup; SignInUI.SignSucced is
        // passed to the popup as its delegate rather than called here.
        CoreDataManager.Instance.UpdateSignInInfo();
        UIManager.GetUI<MaskViewManager>().Hide();
        UIManager.GetUI<WarnManager>().ShowUp("签到成功", new EventDelegate(()=>
        {
            UIManager.GetUI<SignInUI>().SignSucced();
        }));
    }
    [MessageHandler((ushort)MessageIDs.SCPlayerSignIn)]
    public void GetSignIn(CustomMessageBase msg)
    {
        UIManager.GetUI<MaskViewManager>().Hide();
        S2C_ResultCode _curMsg = msg.DeSerialize<S2C_ResultCode>();
        // Any code other than 5600 and 5602 falls to the default branch and is shown with the raw
        // number appended.
        switch (_curMsg.resultCode)
        {
            //当前已签到
            case 5600:
                UIManager.GetUI<WarnManager>().ShowUp("已签到", new EventDelegate(() =>
                {
                }));
                break;
            //签到失败
            case 5602:
                UIManager.GetUI<WarnManager>().ShowUp("签到失败", new EventDelegate(() =>
                {
                }));
                break;
            default:
                UIManager.GetUI<WarnManager>().ShowUp("签到失败,未知返回码" + _curMsg.resultCode, new EventDelegate(() =>
                {
                }));
                break;



        }
    }


    [MessageHandler((ushort)MessageIDs.PlayerErrorInfo)]
    public void ErrorMsg(CustomMessageBase msg)
    {
        // The mask is hidden first, so it is cleared even on the silent 7803 return.
        UIManager.GetUI<MaskViewManager>().Hide();
        S2C_ErrorInfo _curMsg = msg.DeSerialize<S2C_ErrorInfo>();

        //无角色
        if (_curMsg.errorCode == 7803)
        {
            return;
        }
        
        else if (_curMsg.errorCode == 7054 || _curMsg.errorCode == 5500|| _curMsg.errorCode == 2|| _curMsg.errorCode == 5)
        {

            if (SDKSwitch.Instance.ConfirmationWindowStyle == 1)

            {
                if (SDKSwitch.Instance.PopMoneyAmount ==1)
                {
                    // Scaled time is paused before the dialog opens. Cancel sets timeScale back to
                    // 1; confirm keeps it at 0 and pays. The stored request is then cleared, so a
                    // later payment cannot pass the same one.
                    Time.timeScale = 0;
                    UIManager.GetUI<WarnManager>().ShowUp(CoreStaticDataManager.instance.GetDescriptionByID(1201).description, "取消", "确定", new EventDelegate(() =>
                    {
                        Time.timeScale = 1;
                    }), new EventDelegate(() =>
                    {
                        Time.timeScale = 0;

                        IAPController.instance.Pay(10004, HttpManager.lastMessageBase);
                        HttpManager.lastMessageBase = null;
                    }));
                }

                else if (SDKSwitch.Instance.PopMoneyAmount == 2)
                {
                    Time.timeScale = 0;
                    UIManager.GetUI<WarnManager>().ShowUp(CoreStaticDataManager.instance.GetDescriptionByID(1202).description, "取消", "确定", new EventDelegate(() =>
                    {
                        Time.timeScale = 1;
                    }), new EventDelegate(() =>
                    {
                        Time.timeScale = 0;

                        IAPController.instance.Pay(10002, HttpManager.lastMessageBase);
                        HttpManager.lastMessageBase = null;
                    }));
                }

                else if (SDKSwitch.Instance.PopMoneyAmount == 3)
                {
                    Time.timeScale = 0;
                    UIManager.GetUI<WarnManager>().ShowUp(CoreStaticDataManager.instance.GetDescriptionByID(1203).description, "取消", "确定", new EventDelegate(() =>
                    {
                        Time.timeScale = 1;
                    }), new EventDelegate(() =>
                    {
                        Time.timeScale = 0;

                        IAPController.instance.Pay(10005, HttpManager.lastMessageBase);
                        HttpManager.lastMessageBase = null;
                    }));
                }
            }
            else if (SDKSwitch.Instance.ConfirmationWindowStyle == 2)
            {
                if(SDKSwitch.Instance.PopMoneyAmount == 1)
                {
                    Time.timeScale = 0;
                    // Single-delegate variant: its delegate keeps timeScale at 0 and pays with the
                    // stored request, which is then cleared.
                    UIManager.GetUI<WarnManager>().ShowUp(CoreStaticDataManager.instance.GetDescriptionByID(1201).description, new EventDelegate(() =>
                    {
                        Time.timeScale = 0;
                        IAPController.instance.Pay(10004, HttpManager.lastMessageBase);
                        HttpManager.lastMessageBase = null;
                    }), "btn_cm_close");
                }

                else if (SDKSwitch.Instance.PopMoneyAmount==2)
                {
                    Time.timeScale = 0;
                    UIManager.GetUI<WarnManager>().ShowUp(CoreStaticDataManager.instance.GetDescriptionByID(1202).description, new EventDelegate(() =>
                    {
                        Time.timeScale = 0;
                        IAPController.instance.Pay(10002, HttpManager.lastMessageBase);
                        HttpManager.lastMessageBase = null;
                    }), "btn_cm_close");
                }

                else if (SDKSwitch.Instance.PopMoneyAmount == 3)
                {
                    Time.timeScale = 0;
                    UIManager.GetUI<WarnManager>().ShowUp(CoreStaticDataManager.instance.GetDescriptionByID(1203).description, new EventDelegate(() =>
                    {
                        Time.timeScale = 0;

                        IAPController.instance.Pay(10005, HttpManager.lastMessageBase);
                        HttpManager.lastMessageBase = null;
                    }), "btn_cm_close");
                }
            }
            else if (SDKSwitch.Instance.ConfirmationWindowStyle == 3)
            {
                if (SDKSwitch.Instance.PopMoneyAmount == 1)
                {
                    // Style 3 pays right away with no dialog; timeScale is set to 0 as in the
                    // other styles.
                    Time.timeScale = 0;
                    IAPController.instance.Pay(10004, HttpManager.lastMessageBase);
                    HttpManager.lastMessageBase = null;
                }

                else if (SDKSwitch.Instance.PopMoneyAmount == 2)
                {
                    Time.timeScale = 0;
                    IAPController.instance.Pay(10002, HttpManager.lastMessageBase);
                    HttpManager.lastMessageBase = null;
                }

                else if (SDKSwitch.Instance.PopMoneyAmount == 3)
                {
                    Time.timeScale = 0;
                    IAPController.instance.Pay(10005, HttpManager.lastMessageBase);
                    HttpManager.lastMessageBase = null;
                }
            }
            else
            {
                // An unrecognised window style falls back to showing the error text for the code.
                UIManager.GetUI<WarnManager>().ShowUp(CoreStaticDataManager.instance.GetErrorTextById((UInt16)_curMsg.errorCode));
            }
        }
        else
        {
            // The code is cast to UInt16 for the lookup, so values above 65535 wrap: 70000 becomes
            // 4464.
            UIManager.GetUI<WarnManager>().ShowUp(CoreStaticDataManager.instance.GetErrorTextById((UInt16)_curMsg.errorCode));
        }
    }
}
