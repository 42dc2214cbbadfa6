/*
 * Spawns the monsters and props for one segment of a road piece as a coroutine, one table entry
 * per frame. Endless battles get the road id from the map, and other battles take the current
 * round's entry from the battle's monster group. An entry is skipped when it is empty or harder
 * than the game's difficulty. Otherwise it is placed through Map.GetObjPos and created as an item
 * or a monster, while obstacles create nothing.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 一块路（100米，10段，每段10行×7列）
/// </summary>
public class RoadCtrl : MonoBehaviour
{
    public Transform startPos;
    public Transform endPos;
    //不为0表示弯道，之后的路转向
    public Vector3 nextRotation;
    public Vector3 selfRotation = Vector3.forward;
    public uint thisRoadCount;

    /// <summary>
    /// 生成这块路第_segIndex段的怪物和道具
    /// </summary>
    public IEnumerator GenerateOneRoad(uint _segIndex)
    {
        StaticBattleSceneData battle = CoreDataManager.Instance.BattleData;
        int roadId;
        if (battle.type == (int)eBattleType.EndlessBattle)
        {
            roadId = Map.instance.ReturnEndlessLevelRoadId();
        }
        else
        {
            //关卡：怪物组里的路段依次出现
            int[] ids = CoreStaticDataManager.instance.GetBattleMonsterByID(battle.monsterGroup).MonsterId;
            // Rounds count from 1, so round 1 reads ids[0]. Once the round passes the array
            // length, nothing spawns.
            if (CoreDataManager.CurrentRountCount > ids.Length) yield break;
            roadId = ids[CoreDataManager.CurrentRountCount - 1];
        }
        StaticRoadData road = CoreStaticDataManager.instance.GetRoadDataByID(roadId);
        if (road == null) yield break;
        foreach (StaticGenerateInfo info in road.generateGroups)
        {
            //中途返回主界面，游戏数据已释放
            if (GameManager.gameBase == null) yield break;
            if (info.e_type == GenerateObjType.None || info.u_diffcuty > GameManager.gameBase.DegreeofDifficulty) continue;
            Vector3 pos = Map.instance.GetObjPos(startPos.position, selfRotation, _segIndex, info.n_matrixIndex);
            if (info.e_type == GenerateObjType.Prop)
            {
                Map.instance.CreateItem(info.n_generateObjID, pos);
            }
            else if (info.e_type != GenerateObjType.Obstacle)
            {
                Map.instance.CreateMonster(info.n_generateObjID, pos);
                //boss出现后不再显示新的怪物和道具
                if (info.e_type == GenerateObjType.Boss) Map.instance.isBossExit = true;
            }
            // Yielding after each entry spreads object creation across frames.
            yield return null;
        }
    }
}
