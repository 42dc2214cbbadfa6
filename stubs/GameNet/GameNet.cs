// Stand-in for the old socket game server client (GameNet.LocalHero), written for this project from its callers: sends nowhere, only logs.
public static class GameNet
{
    public static class LocalHero
    {
        public static void SendMsg(object msg) { UnityEngine.Debug.Log("GameNet: no socket server, not sent: " + msg); }
    }
}
