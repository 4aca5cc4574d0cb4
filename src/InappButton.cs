using UnityEngine;
using UnityEngine.UI;

class InappButton:ExtMonoBeh{
    [SerializeField] Inapps _sku;

    /// <summary>
    /// Needs a Button on the same object; a click buys the product from the store.
    /// </summary>
    void Awake()
    {
        var btn = GetComponent<Button>();
        btn.onClick.AddListener(OnBuyClick);
    }

    void OnBuyClick()
    {
        DataLoader.Purchase(_sku.ToString(), null);
    }
}
