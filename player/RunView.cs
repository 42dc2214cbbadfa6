/*
 * Prints the run state for the show command: one summary line for role 0, then monsters and items
 * from 2 m behind the player to 30 m ahead, each with its lateral offset. It prints nothing when
 * there is no game or no role 0.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// show 命令在跑酷中显示的内容：赛道、血量、分数，以及前方 30 米内的怪物和道具
public static class RunView
{
    const float Near = 30f;

    public static void Show(TextWriter output)
    {
        MainGameBase game = GameManager.gameBase;
        if (game == null || game.GetRole(0) == null) return;
        Role role = game.GetRole(0);
        Vector3 at = RoleMoveCtrl.instance.thisT.position;
        output.WriteLine("run: lane " + RoleMoveCtrl.instance.lane + ", HP " + (int)role.characterInfo._hp + "/" + role.characterInfo.max_hp
            + ", score " + game.Score + ", coins " + game.coin + ", chests " + game.chest + ", combo " + game.comboNum
            + (MainGameBase.GameOver ? ", over" : "") + (Time.timeScale == 0 ? ", paused" : ""));
        foreach (Monster monster in Map.instance.monsterGroup.Where(m => m.thisT != null && m.thisT.gameObject.activeInHierarchy))
            Line(output, "monster " + monster.monsterInfo.monsterData.str_name + (monster.monsterInfo.isBoss ? " (boss)" : "")
                + " HP " + (int)monster.characterInfo._hp, monster.thisT.position, at);
        foreach (ItemCtrl item in Object.FindObjectsOfType<ItemCtrl>().Where(i => i.item != null))
            Line(output, "item " + item.item.propData.str_PropName, item.transform.position, at);
    }

    static void Line(TextWriter output, string what, Vector3 pos, Vector3 at)
    {
        float ahead = pos.z - at.z;
        // E.g. with the player at z 100, a monster at z 112 prints "at 12 m", one at z 99 prints
        // "at -1 m", and one at z 97 is skipped.
        if (ahead < -2f || ahead > Near) return;
        output.WriteLine("  " + what + " at " + ahead.ToString("0", CultureInfo.InvariantCulture) + " m, x "
            + (pos.x - at.x).ToString("0.#", CultureInfo.InvariantCulture));
    }
}
