/// <summary>
/// 计费 SDK 的接入：弹支付窗口、退出、更多游戏；SDK 的结果按计费点交回 IIAPInvoke.BuyProductN
/// </summary>
public class PayAnalysis : IIAPAnalysis
{
    private IIAPInvoke m_iapInvoke;

    public void Init(IIAPInvoke iapInvoke)
    {
        m_iapInvoke = iapInvoke;
        // The invoke target is stored before the SDK gets the callback, because Analysis calls
        // methods on it.
        PaySDK.Payment.Init(Analysis);
    }

    //结果："状态|计费点|订单号"
    public void Analysis(string result)
    {
        // The handler is picked by the second '|' field. A result like "s|3|o" calls BuyProduct3
        // with the whole string. A missing field or an unknown point throws here.
        typeof(IIAPInvoke).GetMethod("BuyProduct" + result.Split('|')[1]).Invoke(m_iapInvoke, new object[] { result });
    }

    public void ShowPayWindow(string productId, string productName, string cporderId)
    {
        PaySDK.Payment.ShowPayWindow(productId, productName, cporderId);
    }

    public void Exit()
    {
        PaySDK.Payment.Exit();
    }

    public void ShowMoreGame()
    {
        PaySDK.Payment.ShowMoreGame();
    }
}
