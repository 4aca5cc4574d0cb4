/*
 * Drives the player flyer each frame. Setup picks the flyer's parameter record, and loads its view
 * only when the flyer id differs from the last one. GameStart copies speeds and handling from that
 * record and resets the shared Break and Nitro flags. DoUpdate turns joystick input, rain state
 * and those flags into forces and a velocity. Picked-up bonuses reach OnTakeBonus through the
 * view's event and are forwarded to the game controller. OnFinishBonus undoes their visuals when
 * the bonus pool reports them expired. Setup must come before GameStart, and both before DoUpdate,
 * since they read _params and _view.
 */
using UnityEngine;
using UnityEngine.Events;

internal class BeeController
{
	private BeeView _view;
	private FlyerModel _params;

	private float _velocity;
	private string _prefab;

	private float _startSpeed;
	private float _maxSpeed;
	private float _minSpeed;
	private float _acc;
	private float _break;
	private float _nitro;
	private float _turbulent;

	private float _rainHandling;
	private float _umbrellaHandlig;
	private float _handling;

	/// <summary>
	/// Static, so one flag is shared by every instance; GameStart clears it, and so does the runner
	/// when its brake meter empties.
	/// </summary>
	public static bool Break;
	public static bool Nitro;

	private bool _rain;

	public void Setup(string flyer)
	{
		_params = DataStorage.Bugs[flyer];

		// The view is loaded and the bonus handler attached only when the flyer id changes, so
		// repeated Setup calls with the same id keep a single subscription.
		if (_prefab != flyer)
		{
			_prefab = flyer;
			PlayerLoader.Loader.Load(_prefab);
			_view = PlayerLoader.Loader.View;

			_view.OnTakeBonus += OnTakeBonus;
		}
	}

	public bool Visible
	{
		get { return _view.Visible; }
		set { _view.Visible = value; }
	}

	public void ShowIDDQD(float add = 0f)
	{
		_view.SetGodMode(2.5f + add);
	}

	public void DoUpdate(float dt)
	{
		if (!_rain && GameContext.Instance.RainFx.activeSelf)
		{
			_rain = true;
			// An equipped umbrella opens as rain starts and is spent.
			if (GameData.Use(Equip.Umbrella))
			{
				_view.UmbrellaVis = true;
			}
		}

		if (_rain && !GameContext.Instance.RainFx.activeSelf)
		{
			_rain = false;
			_view.UmbrellaVis = false;
		}

		// One of three factors applies: dry handling, rain handling, or umbrella handling while it
		// rains with the umbrella shown.
		float handling = _view.UmbrellaVis ? _umbrellaHandlig : _rainHandling;
		float weather = GameContext.Instance.RainFx.activeSelf ? handling : _handling;
		_view.SetHorForce(Joystick.AxeX * weather);
		_view.SetVertForce(Joystick.AxeY * weather);

		if (Break)
		{
			_velocity -= _break * dt;
			_velocity = Mathf.Clamp(_velocity, _minSpeed, _maxSpeed);
		}
		else
		{
			if (Nitro)
			{
				// Unlike the other branches, nitro adds speed without clamping, so velocity can
				// rise above _maxSpeed while it is on.
				_velocity += _nitro * dt;
			}
			else
			{
				_velocity += _acc * dt;
				_velocity = Mathf.Clamp(_velocity, _minSpeed, _maxSpeed);
			}
		}

		GameContext.Controller.Achiev.SetVelocity(_velocity);

		_view.DoUpdate(dt);

		if (Break)
		{
			GameContext.Controller.Achiev.DoBreak(dt);
		}

		if (Nitro)
		{
			GameContext.Controller.Achiev.UseNitro(dt);
		}
	}

	public void GameOver()
	{
		_view.Die();
	}

	public void GameStart()
	{
		Break = false;
		Nitro = false;

		_startSpeed = _params.start_speed;
		_maxSpeed = _params.max_speed;
		_minSpeed = _params.min_speed;

		_acc = _params.acc;
		_break = _params.acc_break;
		_nitro = _params.nitro;
		_rainHandling = _params.rain_handling;
		// Umbrella and dry handling are scaled by 1.2 and rain handling is not, e.g. a handling of
		// 5 becomes 6.
		_umbrellaHandlig = _params.umbrella_handling * 1.2f;
		_handling = _params.handling * 1.2f;
		_turbulent = _params.turbulent;

		_velocity = _startSpeed;

		_view.StartLive(_turbulent);
	}

	public float CurVel
	{
		get { return _velocity; }
	}

	public PlayerSounds Sounds
	{
		get { return _view.Sounds; }
	}

	public void SetStartSpeed()
	{
		_velocity = _startSpeed;
	}

	public float CurVelNormalized
	{
		// Not clamped, so with nitro above max speed this exceeds 1, e.g. 24 / 20 = 1.2.
		get { return _velocity / _maxSpeed; }
	}

	public float GetDodgeScore()
	{
		return _params.dodge_score;
	}

	public float Pos
	{
		get { return _view.Pos; }
	}

	public Vector3 Position
	{
		get { return _view.Position; }
	}

	private void OnTakeBonus(BonusType bonus)
	{
		if (bonus != BonusType.Helmet)
		{
			if (bonus != BonusType.Umbrella)
			{
				if (bonus != BonusType.X2)
				{
					if (bonus != BonusType.Magnet)
					{
						if (bonus != BonusType.Coin)
						{
							if (bonus != BonusType.Star)
							{
								if (bonus != BonusType.Nitro)
								{
									if (bonus != BonusType.Break)
										return;
									else
										GameContext.Controller.TakeBreak(); // brake
								}
								else
									GameContext.Controller.TakeNitro(); // turbo
							}
							else
								GameContext.Controller.TakeStar(); // take star
						}
						else
							GameContext.Controller.TakeCoin(); // coin
					}
					else
						GameContext.Controller.Bonuses.TakeBonus(bonus); // magnet
				}
				else
					GameContext.Controller.Bonuses.TakeBonus(bonus); // 2x
			}
			else
			{
				GameContext.Controller.Bonuses.TakeBonus(bonus); // umbrella
				_view.UmbrellaVis = true;
			}
		}
		else
		{
			GameContext.Controller.Bonuses.TakeBonus(bonus); // take helmet
			_view.SetHelmetVisible(true);
		}
	}

	public void OnFinishBonus(BonusType bonus)
	{
		// An equipped helmet stays on when a picked-up one runs out.
		if (bonus == BonusType.Helmet)
		{
			_view.SetHelmetVisible(GameData.Equiped(Equip.Helmet));
		}

		if (bonus == BonusType.Umbrella)
		{
			_view.UmbrellaVis = false;
		}
	}
}
