/// <summary>
/// 渠道/SDK 的开关（付费弹窗方式等），默认都不开
/// </summary>
public class SDKSwitch
{
    /// <summary>
    /// One shared instance. Every setting starts at zero except PopPointRate, which starts at -1.
    /// </summary>
    public static SDKSwitch Instance = new SDKSwitch();

    //资源不足时：1 确认框，2 单按钮框，3 直接支付，其它 只提示错误
    public int ConfirmationWindowStyle;
    //资源不足时支付的档位：1 商品10004，2 商品10002，3 商品10005
    public int PopMoneyAmount;
    //主界面自动弹礼包：2 玩满5局，3 玩满2局
    public int GiftPackgePopStyle;
    //关闭签到时弹礼包：2 弹
    public int InGamePop;
    //结算界面价格：2 隐藏，其它 显示
    public int IsShowDiamonds;
    //结算界面自动弹VIP购买的概率（0~100，-1 不弹）
    public int PopPointRate = -1;
}
