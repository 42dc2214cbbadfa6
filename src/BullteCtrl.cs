/*
 * Advances a Bullte each frame. It adds to flight time, destroys monster shots that fall 5 units
 * behind the player and role shots more than 50 units ahead (when persist is 0), destroys shots
 * that outlive persist, and otherwise runs the move event unless time is stopped or a close-up is
 * active.
 */
using UnityEngine;
public class BullteCtrl : MonoBehaviour
{
    public Bullte bullte;
    public Transform thisT;
    public Collider selfCollider;

    /// <summary>
    /// The collider starts disabled so nothing is hit before Fire enables it.
    /// </summary>
    void Awake()
    {
        if (selfCollider != null)
        {
            selfCollider.enabled = false;
        }
    }

    void Start()
    {
        if (bullte == null) { return; }
    }


    void Update()
    {
        if (!MainGameBase.GameStart) { return; }

        // Shots without an effect are never moved or culled here.
        if (bullte == null || bullte.isFire == false || bullte.effect == null) { return; }
        if (bullte.fromCharacter == null) { return; }

        bullte.flyTime += Time.deltaTime;
        
        if (bullte.bullteFrom == BullteFrom.Monster)
        {
            if (transform.position.z < GameManager.instance.playerParent.position.z - 5)
            {
                BullteManager.DestroyBullte(this);
            }
        }
        else if (bullte.bullteFrom == BullteFrom.Role)
        {
            if (thisT.position.z - RoleMoveCtrl.instance.thisT.position.z > 50 && bullte.persist == 0)
            {
                BullteManager.DestroyBullte(this);
            }
        }

        if (bullte.persist != 0 && bullte.flyTime > bullte.persist)
        {
            BullteManager.DestroyBullte(this);
        }
        // DestroyBullte clears isFire, so a shot destroyed earlier in this frame stops here and
        // does not move.
        if (bullte == null || !bullte.isFire) { return; }
        if (Time.timeScale == 0 || CameraCtrl.isCloseUp) { return; }
        if (bullte.bullteMoveEvent != null)
        {
            bullte.bullteMoveEvent();
        }
    }
}
