/// <summary>
/// 活动相关的包发送
/// </summary>
public class ActivityShellManager 
{
    /// <summary>
    /// 不经过战斗领取奖励
    /// </summary>
    /// <param name="ID">活动ID</param>
    public static void SendMsgGetReward(uint ID)
    {        
        CGActivityGivePrizeSyn msg = new CGActivityGivePrizeSyn();
        // Only the activity ID is sent; no battle data goes with it.
        msg.ActivityID = ID;
        GameNet.LocalHero.SendMsg(msg);
    }
}
