/*
 * Keeps one timed bonus item per BonusType, indexed by the enum's integer value; an item that is
 * visible means its bonus is active. TakeBonus starts an item's timer, and DoUpdate ticks active
 * items and raises OnFinishBonus when one expires. RemoveBonus ends a bonus early and raises the
 * same event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

internal class BonusController
{
	private readonly List<BonusItem> _pool = new List<BonusItem>();

	public void Setup(BonusItem sample)
	{
		Helper.ResizePool(_pool, sample, 9);

		for (int i = 0; i < _pool.Count; i++)
		{
			BonusType type = (BonusType)i;

			// The Coin, Undefined and Star slots are never given a type, only hidden.
			if (type != BonusType.Coin && type != BonusType.Undefined && type != BonusType.Star)
			{
				_pool[i].Setup(type);
			}

			_pool[i].Visible = false;
		}
	}

	public void TakeBonus(BonusType bonus)
	{
		if (bonus != BonusType.Coin && bonus != BonusType.Undefined)
			_pool[(int)bonus].Take(DataStorage.Params.GetBonus(bonus).Duration);
	}

	public UnityAction<BonusType> OnFinishBonus = delegate (BonusType a) { };

	public void DoUpdate(float dt)
	{
		for (int i = 0; i < _pool.Count; i++)
		{
			if (_pool[i].Visible)
			{
				if (_pool[i].DoUpdate(dt))
				{
					_pool[i].Visible = false; 
					OnFinishBonus.Invoke((BonusType)i);
				}
			}
		}
	}

	public void RemoveBonus(BonusType bonus)
	{
		if (_pool[(int)bonus].Visible)
		{
			_pool[(int)bonus].Visible = false;
			OnFinishBonus.Invoke(bonus);
		}
	}

	public bool IsActive(BonusType bonus)
	{
		return _pool[(int)bonus].Visible;
	}

	public void Clear()
	{
		for (int i = 0; i < _pool.Count; i++)
			_pool[i].Visible = false;
	}
}
