/*
 * Moves the whole party rig forward each frame, reads lane changes from keys or a horizontal
 * swipe, and snaps the rig around curves. Awake records each stand point's local offset. A lane
 * change shifts every point from that offset by lane × laneWidth and gives the points to the game
 * so each role walks to its own. In a non-endless battle the game ends once the first pooled road
 * piece is named scene_pass_01. manualSetPos stops both forward motion and lane changes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 角色整体移动：向前跑、换道、转弯
/// </summary>
public class RoleMoveCtrl : MonoBehaviour
{
    public static RoleMoveCtrl instance;
    public Transform thisT;
    //角色站位点（0 主角，之后援军）
    public Transform[] playerPoint;
    public bool manualSetPos;
    public float speed = 10f;
    public float laneWidth = 2f;
    //当前道：-1 左，0 中，1 右
    public int lane;
    private Vector3[] m_pointOffset;
    private float m_dragX;
    private bool m_swiped;

    void Awake()
    {
        // The last RoleMoveCtrl to wake becomes the shared instance.
        instance = this;
        thisT = transform;
        m_pointOffset = new Vector3[playerPoint.Length];
        // Offsets are captured once, so a lane shift is always applied to the original layout and
        // never stacked on the previous shift.
        for (int i = 0; i < playerPoint.Length; i++) m_pointOffset[i] = playerPoint[i].localPosition;
    }

    void Update()
    {
        MainGameBase gameBase = GameManager.gameBase;
        if (gameBase == null || MainGameBase.GameOver || Time.timeScale == 0) return;
        //关卡模式到达终点
        if (CoreDataManager.Instance.BattleData.type != (int)eBattleType.EndlessBattle && Map.instance.GameBegin && Map.instance.mapPool[0].name == "scene_pass_01")
        {
            gameBase.OverGame();
            return;
        }
        if (gameBase.CanForwardMove && !manualSetPos)
        {
            thisT.position += thisT.forward * speed * Time.deltaTime;
            Turn();
        }
        int dir = ReadInput();
        // A change applies only if the new lane stays within -1..1. From lane 1, a right input
        // (1+1=2) is ignored, while a left one moves to 0.
        if (dir != 0 && gameBase.bCanHorizontalMove && !manualSetPos && Mathf.Abs(lane + dir) <= 1)
        {
            lane += dir;
            SetPoints();
            gameBase.RoleHorizontalMove(playerPoint);
        }
    }

    //键盘左右键/AD，或手指横向滑动
    private int ReadInput()
    {
        // Keys are checked before touch and win in the same frame.
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) return -1;
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)) return 1;
        if (Input.touchCount == 0) return 0;
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began) { m_dragX = 0; m_swiped = false; }
        m_dragX += touch.deltaPosition.x;
        int dir = 0;
        // A swipe fires once per touch after 30 pixels of accumulated horizontal drag. Further
        // drag in that touch is ignored until it ends or a new touch begins.
        if (!m_swiped && Mathf.Abs(m_dragX) >= 30f)
        {
            m_swiped = true;
            dir = m_dragX > 0 ? 1 : -1;
        }
        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) { m_dragX = 0; m_swiped = false; }
        return dir;
    }

    private void SetPoints()
    {
        for (int i = 0; i < playerPoint.Length; i++)
            playerPoint[i].localPosition = m_pointOffset[i] + Vector3.right * lane * laneWidth;
    }

    //到达弯道起点时转向
    private void Turn()
    {
        Map map = Map.instance;
        // Turns only when a curve is next and the rig has reached or passed curveStarPos, meaning
        // that point no longer lies ahead along forward.
        if (!map.GameBegin || !map.isNextRoadCurve || Vector3.Dot(map.curveStarPos - thisT.position, thisT.forward) > 0) return;
        Vector3 r = map.mapPool[1].nextRotation;
        // The position jumps straight to the curve end instead of following an arc.
        thisT.position = map.curveEndPos;
        // Yaw is z × 180 when x is 0, otherwise x × 90. For example, x = -1 gives -90, and x = 0
        // with z = 1 gives 180.
        thisT.rotation = Quaternion.Euler(0, r.x == 0 ? r.z * 180 : r.x * 90, 0);
        map.isCurveEff = true;
    }

    /// <summary>
    /// 回到中间道
    /// </summary>
    public void ResetPos()
    {
        lane = 0;
        SetPoints();
        // Roles are teleported to their points; the loop stops at the shorter of the roster and
        // the point list.
        for (int i = 0; i < GameManager.gameBase.GameRoles().Count && i < playerPoint.Length; i++)
            GameManager.gameBase.GetRole(i).thisT.position = playerPoint[i].position;
    }

    /// <summary>
    /// 特写镜头的角色目标点放到释放技能的角色处
    /// </summary>
    public IEnumerator SetCloseupTargetPoint(int _roleIndex)
    {
        Transform target = GameManager.instance.mainCamera.playerTarget[0];
        Transform roleT = GameManager.gameBase.GetRole(_roleIndex).thisT;
        target.position = roleT.position;
        target.localScale = roleT.localScale;
        yield return null;
    }
}
