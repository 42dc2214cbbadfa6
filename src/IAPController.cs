/*
 * Runs a paid purchase. StartPay stores the caller's callbacks and a time-based order id, then
 * opens the payment window for the product's position in PRODUCTS. The payment SDK answers through
 * BuyProductN, and PayResult checks the answer against the pending order id before asking the
 * server to deliver; it then resends a saved request or runs the success callback. Only one
 * purchase is tracked at a time, so a new Pay overwrites the previous callbacks and order id.
 */
using System;
using UnityEngine;

/// <summary>
/// 支付：商品交给计费 SDK，付款成功后才让服务器发货
/// </summary>
public class IAPController : IIAPInvoke
{
    public static IAPController instance = new IAPController();

    //计费点 N（BuyProductN）对应的商品ID
    private static readonly int[] PRODUCTS = { 10001, 10002, 10003, 10004, 10005, 10006, 50001, 50002, 50003, 50004, 60001 };

    private IIAPAnalysis m_iapAnalysis = new PayAnalysis();
    private string m_orderId;
    private Action m_onSuccess;
    private Action m_onFail;
    private C2SMessageBase m_retry;

    private IAPController()
    {
        // Passes this instance to the payment layer once, when the singleton is created.
        m_iapAnalysis.Init(this);
    }

    public void Pay(int _mallId)
    {
        StartPay(_mallId, null, null, null);
    }

    /// <summary>
    /// 付款成功后重发 _retry（因资源不足失败的请求）
    /// </summary>
    public void Pay(int _mallId, C2SMessageBase _retry)
    {
        StartPay(_mallId, null, null, _retry);
    }

    public void Pay(int _mallId, Action _onSuccess, Action _onFail)
    {
        StartPay(_mallId, _onSuccess, _onFail, null);
    }

    private void StartPay(int _mallId, Action _onSuccess, Action _onFail, C2SMessageBase _retry)
    {
        m_onSuccess = _onSuccess;
        m_onFail = _onFail;
        m_retry = _retry;
        m_orderId = DateTime.Now.ToString("yyyyMMddHHmmssfff");
        // Product codes are 1-based: mallId 10003 sits at index 2 and is sent as "3", while an id
        // absent from PRODUCTS gives "0".
        m_iapAnalysis.ShowPayWindow((Array.IndexOf(PRODUCTS, _mallId) + 1).ToString(), CoreDataManager.Instance.ReturnMallTitle(_mallId), m_orderId);
    }

    /// <summary>
    /// 用能量罐复活（不经计费，服务器扣能量罐）
    /// </summary>
    public void BuyReborn(Action _onSend)
    {
        GameMessageHandler.BuyRelive(CONST_DATA.RELIVE_ID);
        // The callback runs right after the request is sent, without waiting for the server's
        // reply.
        if (_onSend != null) _onSend();
    }

    /// <summary>
    /// 退出游戏（计费 SDK 的退出）
    /// </summary>
    public void Exit(Action _onExit)
    {
        if (_onExit != null) _onExit();
        m_iapAnalysis.Exit();
    }

    public void ShowMoreGame()
    {
        m_iapAnalysis.ShowMoreGame();
    }

    public string GetAbout()
    {
        return "跑酷\n版本 1.0\n单机游戏，付费内容经计费SDK购买";
    }

    //计费 SDK 的结果："success|计费点|订单号" 才算付款成功
    private void PayResult(int _product, string _result)
    {
        string[] result = _result.Split('|');
        // Results with fewer than three parts or with another order id are ignored, and clearing
        // the id afterwards makes a repeated result for the same order ignored too.
        if (result.Length < 3 || result[2] != m_orderId) return;
        m_orderId = null;
        if (result[0] != "success")
        {
            UIManager.GetUI<MaskViewManager>().Hide();
            if (m_onFail != null) m_onFail();
            UIManager.GetUI<WarnManager>().ShowUp("支付失败", new EventDelegate(() => Time.timeScale = 1));
            return;
        }
        // Maps the product code back to the mall id; for example, code 3 gives PRODUCTS[2], which
        // is 10003.
        int mallId = PRODUCTS[_product - 1];
        if (mallId == CONST_DATA.MONTH_CARD_ID) MallMessageHandler.BuyMounthCard(mallId);
        else if (mallId == CONST_DATA.RELIVE_ID) GameMessageHandler.BuyRelive(mallId);
        else if (CoreStaticDataManager.instance.GetMallInfoByID(mallId).itemType == (int)eMallViewType.Gift) MallMessageHandler.BuyGiftRMB(mallId);
        else MallMessageHandler.SendRecharge(mallId);
        // When a retry request was given, the success callback is not run.
        if (m_retry != null) MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(m_retry));
        else if (m_onSuccess != null) m_onSuccess();
    }

    public void BuyProduct1(string result) { PayResult(1, result); }
    public void BuyProduct2(string result) { PayResult(2, result); }
    public void BuyProduct3(string result) { PayResult(3, result); }
    public void BuyProduct4(string result) { PayResult(4, result); }
    public void BuyProduct5(string result) { PayResult(5, result); }
    public void BuyProduct6(string result) { PayResult(6, result); }
    public void BuyProduct7(string result) { PayResult(7, result); }
    public void BuyProduct8(string result) { PayResult(8, result); }
    public void BuyProduct9(string result) { PayResult(9, result); }
    public void BuyProduct10(string result) { PayResult(10, result); }
    public void BuyProduct11(string result) { PayResult(11, result); }
    public void BuyProduct12(string result) { PayResult(12, result); }
}
