/*
 * Mirrors the shared equipment slots as icons, using one "boost" child per slot index. Each icon
 * is enabled only while its slot holds something other than Equip.None.
 */
using UnityEngine;
using UnityEngine.UI;

class EquipsPanel : ExtMonoBeh
{
    private readonly Image[] _equips = new Image[GameData.Equips.Length];

    void Awake()
    {
        for (var i = 0; i < _equips.Length; i++)
        {
            _equips[i] = GetChild<Image>("boost" + i);
        }
    }

    void Update()
    {
        for (var i = 0; i < _equips.Length; i++)
        {
            // The first missing child ends the loop, so later slots are not drawn even if their
            // children exist.
            if(_equips[i] == null) break;

            _equips[i].enabled = GameData.Equips[i] != Equip.None;

            if (_equips[i].enabled)
            {
                var source = ResStorage.GetSprite("icons/boost/support_" + GameData.Equips[i]);
                // The sprite is assigned only when it differs from the current one.
                if (_equips[i].sprite != source)
                {
                    _equips[i].sprite = source;
                }
            }
        }
    }
}
