using UnityEngine;

/// <summary>
/// Copies land beside the source, under the same parent (a prefab without one lands at the scene
/// root), and keep the source's active state.
/// </summary>
static class CloneExtensions
{
    public static T Clone<T>(this T src) where T : Component
    {
        return src.gameObject.Clone<T>();
    }

    public static T Clone<T>(this GameObject src) where T : Component
    {
        return src.Clone().GetComponent<T>();
    }

    public static GameObject Clone(this GameObject src)
    {
        return Helper.Clone(src, src.transform.parent);
    }
}
