/*
 * Pooled host for a monster. InitMonster stops old coroutines, resets the rotation and the
 * collider, creates a fresh Monster and registers it. Update drives the monster each frame, and
 * only bullets from roles trigger hits.
 */
using UnityEngine;

public class MonsterCtrl : MonoBehaviour
{
    public Monster monster;
    public Collider selfCollider;
    public Transform[] skillParents;

    public void InitMonster(int _npcId)
    {
        StopAllCoroutines();
        transform.eulerAngles = new Vector3(0, 180, 0);
        selfCollider.enabled = true;
        monster = new Monster(_npcId, this);
        Map.instance.monsterGroup.Add(monster);
    }

    void Update()
    {
        if (monster != null) monster.CherckType();
    }

    //角色子弹打到怪物
    void OnTriggerEnter(Collider other)
    {
        BullteCtrl bullte = other.GetComponent<BullteCtrl>();
        if (monster != null && bullte != null && bullte.bullte != null && bullte.bullte.bullteFrom == BullteFrom.Role)
            TriggerEvent.instance.TiggerEnter(bullte, monster);
    }
}
