/*
 * Fills the Text on this object with the translation of Key. It refills it whenever Lang's current
 * language differs from the one last applied.
 */
using UnityEngine;
using UnityEngine.UI;

class Localized:MonoBehaviour
{
	public string Key;
    /// <summary>
    /// Stays -1 until a language is applied, so a Lang that appears after Awake still triggers a
    /// refresh.
    /// </summary>
    public int _curLang = -1;

    void Awake()
    {
        OnLangChanged();
    }

    void Update()
    {
        if (Lang.Instance != null && _curLang != (int)Lang.Instance.CurLang)
        {
            OnLangChanged();
        }
    }

    void OnLangChanged()
    {
        if (Lang.Instance == null)
        {
            return;
        }

        _curLang = (int)Lang.Instance.CurLang;
        Text txt = gameObject.GetComponent<Text>();
        if(txt != null)
        {
            txt.text = Lang.Get(Key);
        }
    }
}
