/// <summary>
/// 成就相关的包发送
/// </summary>
public class AchievementShellManager 
{
    //初始化成就
    public static void SendMsgAchievementInit()
    {
        // The init request is sent with no fields set.
        CGAchievementInitSyn msg = new CGAchievementInitSyn();
        GameNet.LocalHero.SendMsg(msg);
    }
    //领取成就奖励
    public static void SendMsgGetAchievementReward(uint ID)
    {
        CGAchievementGiveAchievementPrizeSyn msg = new CGAchievementGiveAchievementPrizeSyn();
        // The reward ID is copied into the request unchanged.
        msg.ID = ID;
        GameNet.LocalHero.SendMsg(msg);
    }
}
