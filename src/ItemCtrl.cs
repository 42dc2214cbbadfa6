/*
 * Per-frame driver for a pickup. Once the game has started and a role exists, it destroys itself
 * when the pickup falls behind the -20 range. While role 0 has magnet on and is within
 * magnetRange, it moves toward that role at 20 units per second, and a trigger from a live role
 * uses the item.
 */
using UnityEngine;

public class ItemCtrl : MonoBehaviour
{
    public int itemId;
    public Item item;
    //磁铁吸附范围
    public float magnetRange = 10f;

    void Update()
    {
        MainGameBase gameBase = GameManager.gameBase;
        if (item == null || gameBase == null || !MainGameBase.GameStart || gameBase.GameRoles().Count == 0) return;
        //被甩在身后的道具移除
        if (Map.instance.IsOverAlertRangeByPos(item, -20f)) { Destroy(gameObject); return; }
        Role role = gameBase.GetRole(0);
        if ((role.characterInfo as RoleInfo).magnet && Vector3.Distance(transform.position, role.thisT.position) < magnetRange)
            transform.position = Vector3.MoveTowards(transform.position, role.thisT.position, 20f * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        RoleCtrl roleCtrl = other.GetComponent<RoleCtrl>();
        if (item == null || roleCtrl == null || roleCtrl.m_Role == null || roleCtrl.m_Role.type == CharacterType.Dead || MainGameBase.GameOver) return;
        item.Use(roleCtrl.m_Role);
    }
}
