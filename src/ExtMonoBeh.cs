using UnityEngine;

/// <summary>
/// Base behaviour with shortcuts for visibility and named child lookup. It keeps no state and
/// declares no Awake/Start/Update, so subclasses are free to declare their own.
/// </summary>
class ExtMonoBeh : MonoBehaviour
{
    public bool Visible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    /// <summary>
    /// The first T, inactive ones included, on this object or below whose object is named name;
    /// null when there is none.
    /// </summary>
    public T GetChild<T>(string name) where T : Component
    {
        return Helper.GetChild<T>(gameObject, name);
    }
}
