/*
 * Logs message as an error when condition is false; execution always continues.
 */
using UnityEngine;

/// <summary>
/// 断言：条件不成立时输出错误日志
/// </summary>
public static class UnityAssert
{
    public static void Assert(bool condition, string message)
    {
        if (!condition)
        {
            Debug.LogError(message);
        }
    }
}
