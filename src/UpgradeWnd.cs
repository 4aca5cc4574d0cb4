/*
 * Shows five upgrade rows for the flyer browsed in the shop, falling back to Player.Flyer when
 * curFlyer is negative. An upgrade is charged in jems after a confirmation message, then saved,
 * and OnShow runs again to redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

class UpgradeWnd : GuiScreen
{
    private readonly UpgradeItem[] _items = new UpgradeItem[5];

    private int _flyer = -1;

    protected override void OnStart()
    {
        base.OnStart();

        for (int i = 0; i < _items.Length; i++)
        {
            _items[i] = GetChild<UpgradeItem>("item" + i);
            _items[i].OnUpgrade += OnUpgrade;
        }
    }

    void OnUpgrade(UpgradeItem item)
    {
        if (item.Price > DataStorage.Player.Jems)
        {
            Manager.SwitchScreen("not_enough jem " + (item.Price - DataStorage.Player.Jems));
            return;
        }

        Manager.SwitchScreen("message txt_shop_askupgrade");
        ((MsgWnd)Manager.CurScreen).SetCallbacks(() =>
        {
            // The row's position in _items is the upgrade slot passed to BuyUpgrade.
            int idx = System.Array.IndexOf(_items, item);

            var p = DataStorage.Bugs[DataStorage.Flyers[_flyer]];
            DataStorage.Player.BuyUpgrade(p.id, idx);
            DataStorage.Player.Pay(ResType.Jem, item.Price, ResPlace.Upgrade, p.id);

            Saver.DoSave();
            OnShow();
        }, null);
    }

    protected override void OnShow()
    {
        base.OnShow();

        if (DataStorage.Player.curFlyer < 0)
        {
            _flyer = DataStorage.Player.Flyer;
        }
        else
        {
            _flyer = DataStorage.Player.curFlyer;
        }

        var param = DataStorage.Bugs[DataStorage.Flyers[_flyer]];
        var userFlyer = DataStorage.Player.Bugs
            .FirstOrDefault(x => x.Id == param.id);

        var ups = param.ups;

        for (int i = 0; i < _items.Length; i++)
        {
            // Each row gets the stat name, the owned level (or 0 for an unowned flyer) and the
            // count from the catalogue; ups must hold at least five entries.
            _items[i].Setup("param_" + ups[i].param, userFlyer != null ? userFlyer.Ups[i] : 0, ups[i].count);
        }
    }
}
