/*
 * Stores fog and sky colours plus two callbacks for animation events to invoke; OnAnimComplete
 * runs its callback and then destroys the whole GameObject.
 */
using System;
using UnityEngine;

/// <summary>
/// 动画结束后，自行删除，
/// </summary>
public class AnimationParameter : MonoBehaviour
{

    public Color fogColor;
    public Color skyColor;

    public Action _onAnimComplete;
    public Action _onAnimDelay;

    public void OnAnimComplete()
    {
        if (_onAnimComplete != null)
        {
            _onAnimComplete();
        }

        Destroy(gameObject);
    }

    public void OnAnimDelay()
    {
        if (_onAnimDelay != null)
        {
            _onAnimDelay();
        }
    }
}
