/*
 * Plays the selected role's scene-entry animation once on the given character, then waits frame by
 * frame until its completion callback sets done before the coroutine ends.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 开场：角色播放入场动作，播完才开始游戏
/// </summary>
public class OpeningAmin : MonoBehaviour
{
    public IEnumerator StartAnim(Transform roleT)
    {
        bool done = false;
        AnimationCtrl animCtrl = roleT.GetComponentInChildren<AnimationCtrl>();
        int animID = CoreStaticDataManager.instance.GetRoleByID(CoreDataManager.SelectedRoleData.roleId).sceneIntoACTID;
        // With no AnimationCtrl, or when AnimPlayOnce reports false, the coroutine ends at once
        // instead of waiting on done.
        if (animCtrl == null || !animCtrl.AnimPlayOnce(animID, () => { done = true; })) yield break;
        while (!done) yield return null;
    }
}
