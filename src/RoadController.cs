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
	/// <summary>
	/// Road laid past the last block: the rest of that block's level.
	/// </summary>
	private float _roadTail;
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

		// A survival run has no level; its road is laid wave by wave.
		if (Level == null)
		{
			GenerateNextWave();
			return;
		}

		AddBlocks(Level);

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

		// Survival lays the next wave once the bee reaches the road's last block.
		if (Level == null && _blocks[_blocks.Count - 1].transform.position.z <= Bee.Pos)
		{
			GenerateNextWave();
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
		// A wave lays its easy blocks first, then its normal and hard ones.
		AddBlocks(Difficulty.Easy, wave.EasyCount);
		AddBlocks(Difficulty.Normal, wave.NormalCount);
		AddBlocks(Difficulty.Hard, wave.HardCount);
	}

	private void AddBlocks(Difficulty difficulty, int count)
	{
		for (int i = 0; i < count; i++)
		{
			AddBlocks(LevelStorage.GetDiffBlock((int)difficulty));
		}
	}

	/// <summary>
	/// Lays the level's blocks where the laid road ends: at 0 on an empty road, else past the last
	/// block by the rest of its level.
	/// </summary>
	private void AddBlocks(LevelModel level)
	{
		float start = _blocks.Count > 0 ? _blocks[_blocks.Count - 1].transform.position.z + _roadTail : 0f;
		for (int i = 0; i < level.Blocks.Count; i++)
		{
			BlockView blockView = Helper.Clone<BlockView>(ResStorage.GetPrefab("blocks/" + level.Blocks[i].prefab));
			blockView.Visible = true;
			blockView.transform.position = new Vector3(0, 0, start + level.Blocks[i].dist);

			_blocks.Add(blockView);
		}

		_roadTail = level.Dist - (level.Blocks.Count > 0 ? level.Blocks[level.Blocks.Count - 1].dist : 0f);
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
