/// <summary>
/// Contract for a payment module: initialisation, result handling, pay window, exit and more-games.
/// </summary>
public interface IIAPAnalysis
{
    void Init(IIAPInvoke iapInvoke);
    void Analysis(string result);
    void ShowPayWindow(string productId, string productName, string cporderId);
    void Exit();
    void ShowMoreGame();
}
