using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

// 用玩家程序（player）跑一段命令，读它的标准输出；默认每次一个新存档目录（新玩家）
public static class Play
{
    public const string Login = "wait 3\ntap Btn_Login\ntype Label_NickName Tester\ntap Btn_Creat\nwait 4\n";
    /// <summary>A returning player logs in.</summary>
    public const string Again = "wait 3\ntap Btn_Login\nwait 4\n";

    /// <summary>Standard error of the last run: the game's log lines.</summary>
    public static string Log;

    public static string NewSave()
    {
        // A GUID per folder keeps every run on its own save.
        string dir = Path.Combine(Path.GetTempPath(), "parkour-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>A save folder whose new player has logged in once, the tutorial taken as done (rookie 11).</summary>
    public static string NewPlayer(string tz = null)
    {
        string save = NewSave();
        Run(Login, save, tz);
        // The plain text replace relies on the save writing "rookie":N without spaces. The value
        // 11 makes the client treat the tutorial as done.
        File.WriteAllText(SaveFile(save), Regex.Replace(File.ReadAllText(SaveFile(save)), "\"rookie\":\\d+", "\"rookie\":11"));
        return save;
    }

    /// <summary>In this process, for state that show doesn't print: the engine anew, the game started on that save and the
    /// returning player logged in; the player's show goes to shown.</summary>
    public static Commands LoggedInHere(string save, TextWriter shown)
    {
        // The engine is reset before the data path is set, so the save is read by a fresh engine.
        UnityEngine.EngineLoop.Reset();
        UnityEngine.Application.SetPersistentDataPath(save);
        CoreDataManager.LoginSucces = false;
        var player = new Commands(shown);
        Scenes.Start("MediaController");
        Lines(player, Again);
        return player;
    }

    /// <summary>Commands, one a line, to a player in this process.</summary>
    public static void Lines(Commands player, string commands) { foreach (string line in commands.Split('\n')) player.Run(line); }

    /// <summary>The offline server's save file in that folder.</summary>
    public static string SaveFile(string save) => Path.Combine(save, "player.json");

    /// <summary>tz: the player's time zone (its TZ), e.g. Etc/GMT-8.</summary>
    public static string Run(string commands, string save = null, string tz = null)
    {
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "player.dll") + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
        };
        // With no save given, each run gets a new folder and so a new player.
        start.Environment["PARKOUR_DATA"] = save ?? NewSave();
        if (tz != null) start.Environment["TZ"] = tz;
        using (Process p = Process.Start(start))
        {
            // Carriage returns are stripped so Windows line endings do not end up inside a
            // command.
            p.StandardInput.Write(commands.Replace("\r", ""));
            // Closing standard input ends the command stream, which lets the player exit.
            p.StandardInput.Close();
            // Standard error is read concurrently. Reading both pipes one after the other can hang
            // once the unread pipe fills its buffer.
            var log = p.StandardError.ReadToEndAsync();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Log = log.Result;
            return output;
        }
    }
}
