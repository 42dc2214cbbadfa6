/*
 * Requests leaderboard data and stores the replies in CoreDataManager. The request runs through
 * HttpManager.ConnectUrl on MessageHandlerManager's coroutine runner, and the list and the
 * player's own rank come back as two separate message IDs, each handled on its own.
 */
using UnityEngine;

public class RankingMessageHandler : MessageHandlerController
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public RankingMessageHandler()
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
    /// 发送排行榜请求
    /// </summary>
    public static void SendRankInfo()
    {
        C2S_RankInfo rankInfo = new C2S_RankInfo();
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(rankInfo));
    }
    /// <summary>
    /// 获取排行信息
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.SCGetRankInfo)]
    public void GetRankInfo(CustomMessageBase msg)
    {
        S2C_RankInfo _curMsg = msg.DeSerialize<S2C_RankInfo>();
        CoreDataManager.Instance.InitRankInfo(_curMsg);
    }
    /// <summary>
    /// The player's own rank arrives apart from the list and is stored through its own
    /// CoreDataManager call.
    /// </summary>
    [MessageHandler((ushort)MessageIDs.GetPlayerRankInfo)]
    public void GetPlayerRankInfo(CustomMessageBase msg)
    {
        S2C_PlayerRankInfo _curMsg = msg.DeSerialize<S2C_PlayerRankInfo>();
        CoreDataManager.Instance.InitPlayerRankInfo(_curMsg);
    }
}
