/*
 * Holds one callback, onAnimEvent, which ClearEvent resets to null so no handler remains.
 */
using UnityEngine;

/// <summary>
/// 镜头动画事件
/// </summary>
public class CameraAnimationEvent : MonoBehaviour
{
    public System.Action onAnimEvent;

    public void ClearEvent()
    {
        onAnimEvent = null;
    }
}
