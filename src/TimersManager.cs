using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ticks the registered items with Time.deltaTime every frame and drops the finished ones. It has
/// its own hidden driver, because scene managers and screens declare their own Update.
/// </summary>
static class TimersManager
{
    private static readonly List<IHaveUpdate> _items = new List<IHaveUpdate>();
    private static TimersDriver _driver;

    /// <summary>
    /// An item already registered is ignored, so it never runs twice a frame.
    /// </summary>
    public static void Add(IHaveUpdate item)
    {
        // The driver is made again if something destroyed it.
        if (_driver == null)
        {
            var go = new GameObject("TimersManager");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _driver = go.AddComponent<TimersDriver>();
        }
        if (!_items.Contains(item))
        {
            _items.Add(item);
        }
    }

    public static void Remove(IHaveUpdate item)
    {
        _items.Remove(item);
    }

    public static void RemoveAll()
    {
        _items.Clear();
    }

    public static void RemoveAllByType(Type type)
    {
        _items.RemoveAll(x => x.GetType() == type);
    }

    private static void Tick(float dt)
    {
        // Runs over a copy, so callbacks may add or remove items: added ones start next frame,
        // removed ones are skipped.
        foreach (var item in _items.ToArray())
        {
            if (_items.Contains(item))
            {
                item.DoUpdate(dt);
            }
        }
        _items.RemoveAll(x => x.IsDone);
    }

    private class TimersDriver : MonoBehaviour
    {
        void Update()
        {
            Tick(Time.deltaTime);
        }
    }
}
