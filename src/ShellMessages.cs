// 旧 socket 协议（GameNet.LocalHero）的消息，只声明 Shell 文件用到的成员
public enum eACTIVITY_TYPE : uint
{
    /// <summary>
    /// Values match the uint type of CGActivitySyn.ActivityID.
    /// </summary>
    AT_LINQUTILI = 1,
    AT_ZHAOCAIJINGBAO = 2,
    AT_QIFUJIANGHUN = 3,
    AT_JITIANFANLI = 4,
    AT_LIANDENGSONGLI = 5,
    AT_CHONGJIYOULI = 6,
}

public class CGAchievementInitSyn { }
public class CGAchievementGiveAchievementPrizeSyn { public uint ID; }

/// <summary>
/// Subclasses add no fields and differ only by type.
/// </summary>
public class CGActivitySyn { public uint ActivityID; }
public class CGActivityGivePrizeSyn : CGActivitySyn { }
public class CGActivityJiTianFanLiSyn : CGActivitySyn { }
public class CGActivityLiandengsongliSyn : CGActivitySyn { }
public class CGActivityChongjiyouliSyn : CGActivitySyn { }
public class CGActivityIsLinquTiliSyn : CGActivitySyn { }
public class CGActivityZhaocaijingbaoSyn : CGActivitySyn { }
public class CGActivityQifujianghunSyn : CGActivitySyn { }
public class CGActivityCDKeyLibaoSyn : CGActivitySyn { }

public class YejianghuSignShell
{
    //登录时同步签到次数与CDKey礼包
    public static void Login_IndexSignCountCDkeyLibao()
    {
        // ActivityID is never set, so the message carries the default 0.
        GameNet.LocalHero.SendMsg(new CGActivityCDKeyLibaoSyn());
    }
}
