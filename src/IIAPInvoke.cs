/// <summary>
/// Twelve numbered purchase callbacks. Each receives a result string, and all share the same
/// signature.
/// </summary>
public interface IIAPInvoke
{
    void BuyProduct1(string result);
    void BuyProduct2(string result);
    void BuyProduct3(string result);
    void BuyProduct4(string result);
    void BuyProduct5(string result);
    void BuyProduct6(string result);
    void BuyProduct7(string result);
    void BuyProduct8(string result);
    void BuyProduct9(string result);
    void BuyProduct10(string result);
    void BuyProduct11(string result);
    void BuyProduct12(string result);
}
