/// <summary>
/// Each static method builds one activity request, stamps it with the matching eACTIVITY_TYPE value
/// cast to uint, and sends it through GameNet.LocalHero. The calls share no state and depend on
/// nothing in this class. Login_YearSignIn only forwards to YejianghuSignShell.
/// </summary>
public class BalanceShell
{
    public static void LoginJitianfanli()
    {
        CGActivityJiTianFanLiSyn msg = new CGActivityJiTianFanLiSyn();
        msg.ActivityID = (uint)eACTIVITY_TYPE.AT_JITIANFANLI;
        GameNet.LocalHero.SendMsg(msg);
    }

    public static void LoginLiandengsongli()
    {
        CGActivityLiandengsongliSyn msg = new CGActivityLiandengsongliSyn();
        msg.ActivityID = (uint)eACTIVITY_TYPE.AT_LIANDENGSONGLI;
        GameNet.LocalHero.SendMsg(msg);
    }

    public static void LoginChongjiyouli()
    {
        CGActivityChongjiyouliSyn msg = new CGActivityChongjiyouliSyn();
        msg.ActivityID = (uint)eACTIVITY_TYPE.AT_CHONGJIYOULI;
        GameNet.LocalHero.SendMsg(msg);        
    }

    public static void LoginLinquTili()
    {
        CGActivityIsLinquTiliSyn msg = new CGActivityIsLinquTiliSyn();
        msg.ActivityID = (uint)eACTIVITY_TYPE.AT_LINQUTILI;
        GameNet.LocalHero.SendMsg(msg);        
    }

    public static void LoginZhaoCaiJingBao()
    {
        CGActivityZhaocaijingbaoSyn cmd = new CGActivityZhaocaijingbaoSyn();
        cmd.ActivityID = (uint)eACTIVITY_TYPE.AT_ZHAOCAIJINGBAO;
        GameNet.LocalHero.SendMsg(cmd);
    }

    public static void LoginQifujianghun()
    {
        CGActivityQifujianghunSyn msg = new CGActivityQifujianghunSyn();
        msg.ActivityID = (uint)eACTIVITY_TYPE.AT_QIFUJIANGHUN;
        GameNet.LocalHero.SendMsg(msg);  
    }
    /// <summary>
    /// Unlike the other methods this one is an instance method, so it needs a BalanceShell object,
    /// although it reads no instance state.
    /// </summary>
    public void Login_YearSignIn()
    {
        YejianghuSignShell.Login_IndexSignCountCDkeyLibao ();
    }
}
