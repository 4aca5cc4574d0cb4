using System.Collections.Generic;
using UnityEngine;
using VacuumShaders.CurvedWorld;

/// <summary>
/// Runner that builds the level's road blocks and scatters coins, helmets and umbrellas over them.
/// </summary>
internal class RoadController : RunnerController
{
	private int _wave;
	private readonly List<BlockView> _blocks = new List<BlockView>();
	private readonly Queue<KeyValuePair<float, CarType>> _dodges = new Queue<KeyValuePair<float, CarType>>();

	public RoadController(CurvedWorld_Controller curve)
		: base(curve)
	{
		EnvSpeed = 6f;
	}

	protected override void OnSetup()
	{
		base.OnSetup();

		// -1 so the first GenerateNextWave call starts at wave 0.
		_wave = -1;
		_dodges.Clear();

		for (int i = 0; i < _blocks.Count; i++)
		{
			// Blocks from the previous run are destroyed at once so they cannot be found again
			// while the new blocks are built.
			Object.DestroyImmediate(_blocks[i].gameObject);
		}

		_blocks.Clear();

		for (int i = 0; i < Level.Blocks.Count; i++)
		{
			BlockView blockView = Helper.Clone<BlockView>(ResStorage.GetPrefab("blocks/" + Level.Blocks[i].prefab));
			blockView.Visible = true;
			blockView.transform.position = new Vector3(0, 0, Level.Blocks[i].dist);

			_blocks.Add(blockView);
		}

		RandomizeBonus(CarType.Coin, Level.CoinsCount);
		RandomizeBonus(CarType.Helmet, Level.HelmetCount);
		RandomizeBonus(CarType.Umbrella, Level.UmbrellaCount);
	}

	public void RandomizeBonus(CarType bonus, int count)
	{
		List<ObstacleView> obs = new List<ObstacleView>();
		for (int i = 0; i < _blocks.Count; i++)
		{
			_blocks[i].GetObstacles(bonus, obs);
		}

		// Capped at the number of slots, so the probe loop below always finds a hidden slot and
		// ends.
		count = System.Math.Min(count, obs.Count);
		for (; count > 0; count--)
		{
			int r = Random.Range(0, obs.Count);
			// Linear probing from a random start to the next free slot.
			while (obs[r].Visible)
			{
				r = (r + 1) % obs.Count;
			}
			obs[r].Visible = true;
		}
	}

	protected override void OnUpdateCurves(float dt, float vel)
	{
		base.OnUpdateCurves(dt, vel);

		for (int i = 0; i < _blocks.Count; i++)
		{
			_blocks[i].DoUpdate(dt, vel);
		}
	}

	public override float TakeDodge(float val, CarType car)
	{
		// Each dodge adds 15% of its value to the nitro gauge; DoUpdate clamps it later.
		CurNitro += 0.15f * val;

		// Queued so GetDodge can return dodges in order.
		_dodges.Enqueue(new KeyValuePair<float, CarType>(val, car));

		return GetDodgeScores() * val;
	}

	public override KeyValuePair<float, CarType> GetDodge()
	{
		return _dodges.Count > 0 ? _dodges.Dequeue() : base.GetDodge();
	}

	private void GenerateNextWave()
	{
		_wave++;
		// After the last wave, the last wave repeats.
		if (_wave >= DataStorage.Params.Waves.Count)
		{
			_wave = DataStorage.Params.Waves.Count - 1;
		}

		WaveModel wave = DataStorage.Params.Waves[_wave];
	}

	public override void CarsSoundPause(bool pause)
	{
		base.CarsSoundPause(pause);

		for (int i = 0; i < _blocks.Count; i++)
		{
			_blocks[i].CarsSoundPause(pause);
		}
	}
}
