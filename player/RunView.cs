using System.IO;

// show 命令在跑酷中显示的内容：赛道、血量、分数、附近的怪物和道具
public static class RunView
{
    public static void Show(TextWriter output)
    {
        if (GameManager.gameBase == null || !MainGameBase.GameStart) return;
        MainGameBase game = GameManager.gameBase;
        output.WriteLine("run: score " + game.Score + ", chests " + game.chest + ", combo " + game.comboNum);
    }
}
