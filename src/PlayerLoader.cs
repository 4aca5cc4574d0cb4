using UnityEngine;

/// <summary>
/// Scene singleton that shows the chosen flyer's model under itself.
/// </summary>
class PlayerLoader : MonoBehaviour
{
    public static PlayerLoader Loader { get; private set; }

    /// <summary>
    /// The loaded model; null when the flyer's prefab is missing.
    /// </summary>
    public BeeView View { get; private set; }

    /// <summary>
    /// The road's bounds, scene data handed to each loaded view: left and right edge, lowest and
    /// highest height.
    /// </summary>
    [SerializeField]
    private Vector2 _roadHorLimit;
    [SerializeField]
    private Vector2 _roadVertLimit;

    private string _flyer;

    void Awake()
    {
        Loader = this;
    }

    /// <summary>
    /// Replaces the shown model with the prefab "flyers/" + the flyer's prefab field. Loading the
    /// flyer already shown keeps its model.
    /// </summary>
    public void Load(string flyerId)
    {
        if (_flyer == flyerId)
        {
            return;
        }
        _flyer = flyerId;
        if (View != null)
        {
            Destroy(View.gameObject);
        }
        var prefab = ResStorage.GetPrefab("flyers/" + DataStorage.Bugs[flyerId].prefab);
        View = prefab != null ? Helper.Clone<BeeView>(prefab, transform) : null;
        if (View != null)
        {
            View.SetRoadLimit(_roadHorLimit, _roadVertLimit);
        }
    }
}
