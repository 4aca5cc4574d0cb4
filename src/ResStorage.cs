/*
 * Sprites and prefabs come from Resources through one generic lookup, with a separate cache per
 * asset type, so the same path may be cached once as a sprite and once as a prefab.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Resources loads cached by path; a missing asset is looked up again next time.
/// </summary>
static class ResStorage
{
    private static readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();
    private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

    public static Sprite GetSprite(string path)
    {
        return Get(_sprites, path);
    }

    public static GameObject GetPrefab(string path)
    {
        return Get(_prefabs, path);
    }

    /// <summary>
    /// Object here is UnityEngine.Object, which lets Resources.Load&lt;T&gt; take T and the null
    /// test use Unity's equality.
    /// </summary>
    private static T Get<T>(Dictionary<string, T> cache, string path) where T : Object
    {
        T res;
        if (!cache.TryGetValue(path, out res))
        {
            res = Resources.Load<T>(path);
            if (res != null) cache[path] = res;
        }
        return res;
    }
}
