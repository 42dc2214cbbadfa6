/*
 * Schedules effects to fire partway through animation clips: PlayEffect starts a coroutine for
 * every entry whose clip name matches, and each coroutine waits a share of that clip's length
 * before playing the entry's effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationEffect : MonoBehaviour
{
    [System.Serializable]
    public class AnimationEffctInfo
    {
        public AnimationClip animClip;
        public float delay;
        public EffectCtrl effect;
    }

    public List<AnimationEffctInfo> info;


    public void PlayEffect(string name)
    {
        foreach (AnimationEffctInfo item in info)
        {
            if (item.animClip.name == name)
            {
                StartCoroutine(AnimEffectPlay(item));
            }
        }
    }

    IEnumerator AnimEffectPlay(AnimationEffctInfo _info)
    {
        // delay is a fraction of the clip length. A 2-second clip with delay 0.5 waits 1 second.
        float time = _info.animClip.length * _info.delay;
        yield return new WaitForSeconds(time);
        _info.effect.PlayEffect();
    }
}
