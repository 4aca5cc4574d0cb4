using UnityEngine;
using UnityEngine.UI;

class InappButton:ExtMonoBeh{
    [SerializeField] Inapps _sku;

    /// <summary>
    /// Needs a Button on the same object; the click handler does nothing.
    /// </summary>
    void Awake()
    {
        var btn = GetComponent<Button>();
        btn.onClick.AddListener(OnBuyClick);
    }

    void OnBuyClick()
    {
    }
}
