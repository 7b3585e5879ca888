using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// List池
/// </summary>
/// <typeparam name="T"></typeparam>
static internal class ListPool<T>
{
    // Object pool to avoid allocations.
    private static readonly ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());

    /// <summary>
    /// 获取List
    /// </summary>
    /// <returns></returns>
    public static List<T> Get()
    {
        return s_ListPool.Get();
    }

    /// <summary>
    /// 释放List
    /// </summary>
    /// <param name="toRelease"></param>
    public static void Release(List<T> toRelease)
    {
        // Lists are cleared through the pool's callback. Keep no reference after Release, because
        // a later Get can hand out the same instance.
        s_ListPool.Release(toRelease);
    }
}
