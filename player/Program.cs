/*
 * Starts the intro scene, then passes each input line to Commands until input ends or Run returns
 * false; the exit code is always 0.
 */
using System;
using System.IO;

// 启动：先是开场场景（MediaController），再是 MainScene；命令一行一条，来自标准输入或参数指定的文件
public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        var player = new Commands(Console.Out);
        Scenes.Start("MediaController");
        string line;
        while ((line = input.ReadLine()) != null && player.Run(line)) { }
        return 0;
    }
}
