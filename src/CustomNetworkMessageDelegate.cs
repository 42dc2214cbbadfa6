/// <summary>
/// Signature for a handler that receives one CustomMessageBase network message.
/// </summary>
public delegate void CustomNetworkMessageDelegate(CustomMessageBase netMsg);
