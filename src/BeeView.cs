using UnityEngine;
using System;
using UnityEngine.Events;
#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using System.Collections.Generic;
using UnityEngine.UI;

class BeeView: ExtMonoBeh
{
    public bool FollowCamera { get; set; }
    public float CameraElastic { get; set; }

    [SerializeField]
    protected GameObject Helmet;
    [SerializeField]
    protected GameObject Umbrella;
    [SerializeField]
    protected GameObject Suit;

    private Transform _self;
    private Transform _bee;

    private PlayerFxes _fxes;
    private PlayerSounds _sounds;

    private Vector3 _acc;
    private Vector3 _force;
    private Vector3 _velocity;

    private float _mass = 1f;
    private float _turbulentTime = -1f;
    private float _turbulentParam;

    private float _beeSize;
    private float _maxSize;
    private float _cameraY;

    private readonly Dictionary<Collider, GameObject> _dodgesFx = new Dictionary<Collider, GameObject>();
    private readonly List<GameObject> _collizions = new List<GameObject>();
    private MeshRenderer _shadow;

    public UnityAction<BonusType> OnTakeBonus; 
    private Image _whop;

    void Awake()
    {
        _self = this.transform;
        _bee = this.GetChild<Animation>("bee").transform;

        Helmet.SetActive(false);
        Umbrella.SetActive(false);
        Suit.SetActive(false);

        var bc = this.GetChild<BeeCollider>("dead_box");
        if (bc != null)
        {
            _beeSize = bc.GetComponent<Collider>().bounds.extents.x;
            bc.OnCollide += OnCollide;
        }

        bc = this.GetChild<BeeCollider>("max_box");
        if (bc != null)
        {
            _maxSize = bc.GetComponent<Collider>().bounds.extents.x;
            bc.OnCollide += OnCollide;
            bc.OnExit += OnExit;
        }

        var go = Helper.GetRootGameObject("Over");
        if (go != null)
        {
            _whop = Helper.GetChild<Image>(go, "whop");
            _whop.CrossFadeAlpha(0f, 0f, false);
            _whop.enabled = false;
        }

        _shadow = this.GetChild<MeshRenderer>("Quad");
        if (_shadow != null)
        {
            _shadow.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        _cameraY = Camera.main.transform.position.y - _self.position.y;
    }

    public void StartLive(float turbulent)
    {
        Visible = true;
        _velocity = Vector2.zero;
        _force = Vector2.zero;
        _acc = Vector2.zero;
        var v = _self.localPosition;
        v.x = 0;
        _self.localPosition = v;
        Helmet.SetActive(GameData.Equiped(Equip.Helmet));
        if (_shadow != null)
        {
            _shadow.gameObject.SetActive(true);
        }

        _turbulentParam = turbulent;
        if (_fxes == null)
        {
            _fxes = Helper.Clone<PlayerFxes>(ResStorage.GetPrefab("player_fx"), _self);
        }
        _fxes.HideAll();
        if (_sounds == null)
        {
            _sounds = Helper.Clone<PlayerSounds>(ResStorage.GetPrefab("player_sounds"), _self);
        }
        _sounds.Setup();
    }

    public void Die()
    {
        Visible = false;
    }

    public void SetHorForce(float val)
    {
        _force.x = val * 9;
    }

    public void SetVertForce(float val)
    {
        _force.y = val * 9;
    }

    private Vector2 _roadHorLimit;
    private Vector2 _roadVertLimit;

    public void SetRoadLimit(Vector2 hor, Vector2 vert)
    {
        _roadHorLimit = hor;
        _roadVertLimit = vert;
    }

    public void DoUpdate(float dt, float addY = 0f)
    {
        if (_turbulentTime > -0.5f)
        {
            _force = Vector2.zero;
            _turbulentTime -= dt;
            if (_turbulentTime < 0)
            {
                _turbulentTime = -1f;
            }
        }
        _acc = _force / _mass;
        if (Math.Sign(_velocity.x) != Math.Sign(_acc.x))
        {
            _velocity.x += 2 * _acc.x * dt;
        }
        else
        {
            _velocity.x += _acc.x * dt;
        }
        if (Math.Sign(_velocity.y) != Math.Sign(_acc.y))
        {
            _velocity.y += 2 * _acc.y * dt;
        }
        else
        {
            _velocity.y += _acc.y * dt;
        }
        _velocity.x = Mathf.Clamp(_velocity.x, -10f, 10f);
        _velocity.y = Mathf.Clamp(_velocity.y, -10f, 10f);
        var pos = _self.localPosition;
        pos += _velocity * dt;
        if (pos.magnitude > _roadHorLimit.y)
        {
            pos = pos.normalized * _roadHorLimit.y;
        }
        if (pos.x < _roadHorLimit.x)
        {
            pos.x = Mathf.Lerp(pos.x, _roadHorLimit.x, Mathf.Abs(_velocity.x * dt));
        }
        if (pos.x > _roadHorLimit.y)
        {
            pos.x = Mathf.Lerp(pos.x, _roadHorLimit.y, Mathf.Abs(_velocity.x * dt));
        }
        if (pos.y < _roadVertLimit.x)
        {
            pos.y = Mathf.Lerp(pos.y, _roadVertLimit.x, Mathf.Abs(_velocity.y * dt));
        }
        if (pos.y > _roadVertLimit.y)
        {
            pos.y = Mathf.Lerp(pos.y, _roadVertLimit.y, Mathf.Abs(_velocity.y * dt));
        }
        _self.localPosition = pos;

        pos = _self.position;
        var t = Camera.main.transform;
        var p = t.position;
        if (FollowCamera)
        {
            p.x = Mathf.Lerp(p.x, pos.x, CameraElastic * dt);
            p.y = Mathf.Lerp(p.y, pos.y + _cameraY, CameraElastic * dt);
        }
        else
        {
            p.x = Mathf.Lerp(p.x, 0, CameraElastic * dt);
            p.y = Mathf.Lerp(p.y, 0 + _cameraY, CameraElastic * dt);
        }

        t.position = p;

        if (Helper.IsEqual(_force.sqrMagnitude, 0f))
        {
            _velocity -= 2 * _mass * _velocity * dt;
        }

        var rot = _bee.localRotation;
        if (_turbulentTime < 0)
        {
            rot.z = -Mathf.PI/180*2f*_velocity.x;
        }
        rot.x = BeeController.Break ? Mathf.Lerp(rot.x, -Mathf.PI/180f * 25, 2 * dt) : Mathf.Lerp(rot.x, 0, 2 * dt);
        _bee.localRotation = rot;

        if (_turbulentTime < 0)
        {
            var camRot = Camera.main.transform.rotation;
            if (FollowCamera)
            {
                camRot.z = Mathf.Lerp(camRot.z, 0.5f * rot.z, 5 * dt);
            }
            else
            {
                camRot.z = Mathf.Lerp(camRot.z, 0f, 5 * dt);
            }

            Camera.main.transform.rotation = camRot;
        }
    }

    private CarView GetCar(Collider col)
    {
        return col.GetComponentInParent<CarView>();
    }

    private void OnCollide(BeeColliderType fromType, Collider col)
    {
        if (col.gameObject.name == "max_box" || col.gameObject.name == "dead_box")
        {
            return;
        }
        
        bool alreadyHere = _collizions.Contains(col.gameObject);
        if (!alreadyHere)
        {
            _collizions.Add(col.gameObject);
        }

        bool isCar = col.name != "coin" && col.name != "finish" && col.name != "helmet" && col.name != "umbrella" && col.name != "honey" && col.name != "muha" &&
        col.name != "magnite" && col.name != "x2" && col.name != "nitro" && col.name != "break" && col.name != "star";

        if (fromType == BeeColliderType.Dead)
        {
            if (isCar)
            {
                if (!_fxes.Iddqd.activeSelf)
                {
                    if (Helmet.activeSelf)
                    {
                        if (GetCar(col) != null)
                        {
                            GameContext.Controller.Achiev.UseHelmet(GetCar(col).CarType);
                        }
                        // A picked-up helmet takes the hit first; without one, an equipped helmet
                        // is spent.
                        if (!GameContext.Controller.Bonuses.IsActive(BonusType.Helmet))
                        {
                            GameData.Use(Equip.Helmet);
                        }
                        GameContext.Controller.Bonuses.RemoveBonus(BonusType.Helmet);
                        SetHelmetVisible(GameData.Equiped(Equip.Helmet));
                        _whop.enabled = true;
                        TimersManager.Add(
                            new TweenSequence()
                                .Add(new TweenFade(0.1f, _whop, 1f))
                                .Add(new TweenWait(0.2f))
                                .Add(new TweenFade(0.1f, _whop, 0f))
                                .Add(new TweenWait(0, x =>
                        {
                            _whop.enabled = false;
                        })));
                        SetGodMode(0.5f);
                    }
                    else
                    {
                        Visible = false;
                        GameContext.Instance.LoseGame();
                    }
                }
            }
            else
            {
                Helper.Log(fromType + ":" + col.gameObject.name);
                _fxes.Play(col.name);
                _sounds.Play(col.name);

                if (col.name == "coin")
                {
                    OnTakeBonus(BonusType.Coin);
                    HideColliderView(col);
                }
                else if (col.name == "finish")
                {
                    GameContext.Instance.GameFinish();
                }
                else if (col.name == "helmet")
                {
                    OnTakeBonus(BonusType.Helmet);
                    HideColliderView(col);
                }
                else if (col.name == "nitro")
                {
                    OnTakeBonus(BonusType.Nitro);
                    HideColliderView(col);
                }
                else if (col.name == "break")
                {
                    OnTakeBonus(BonusType.Break);
                    HideColliderView(col);
                }
                else if (col.name == "umbrella")
                {
                    OnTakeBonus(BonusType.Umbrella);
                    HideColliderView(col);
                }
                else if (col.name == "x2")
                {
                    OnTakeBonus(BonusType.X2);
                    HideColliderView(col);
                }
                else if (col.name == "magnite")
                {
                    OnTakeBonus(BonusType.Magnet);
                    HideColliderView(col);
                }
                else if (col.name == "muha")
                {
                    GameContext.Controller.Achiev.Turbulent();
                    _turbulentTime = _turbulentParam;
                    new TweenRotate(_turbulentTime, _bee, 360 * 4).DoAlive();
                }
                else if (col.name == "star")
                {
                    OnTakeBonus(BonusType.Star);
                    HideColliderView(col);
                }
            }
        }
        else if (fromType == BeeColliderType.Max && !alreadyHere)  
        {
            float dist = Math.Abs(col.bounds.center.x - _self.position.x) - col.bounds.extents.x;

            float val = 1f - (dist - _beeSize)/(_maxSize - _beeSize);

            if (isCar)
            {
                var car = GetCar(col);
                if (car != null)
                {
                    GameContext.Controller.Achiev.DodgeCar(car.CarType,
                        Mathf.RoundToInt(GameContext.Controller.TakeDodge(val, car.CarType)));

                    if (val > 0.85)
                    {
                        _dodgesFx[col] = _fxes.DodgeHard;
                    }
                    else if (val > 0.4)
                    {
                        _dodgesFx[col] = _fxes.DodgeNormal;
                    }
                    else
                    {
                        _dodgesFx[col] = _fxes.DodgeEasy;
                    }

                    if (_dodgesFx[col] != null)
                    {
                        _dodgesFx[col].SetActive(true);
                    }

                    if (car.IsLectricity())
                    {
                        GameContext.Controller.Achiev.Electricity(val);
                    }
                }
            }
            else
            {
                if (col.name == "muha" && val > 0.2f)
                {
                    GameContext.Controller.Achiev.Turbulent();
                    _turbulentTime = val;
                    new TweenRotate(_turbulentTime, _bee, 360 + Mathf.RoundToInt(val * 3) * 360).DoAlive();
                }
            }
        }
    }

    private void HideColliderView(Collider col)
    {
        var car = col.GetComponentInParent<CarView>();
        if (car != null)
        {
            car.Visible = false;
            _collizions.Remove(col.gameObject);
        }
    }

    private void OnExit(BeeColliderType fromType, Collider col)
    {
        if (_collizions.Contains(col.gameObject))
        {
            _collizions.Remove(col.gameObject);
        }
        if (_dodgesFx.ContainsKey(col))
        {
            if (_dodgesFx[col] != null)
            {
                _dodgesFx[col].SetActive(false);
            }
            _dodgesFx.Remove(col);
        }
    }

    public void SetHelmetVisible(bool val)
    {
        Helmet.SetActive(val);
    }

    public bool UmbrellaVis
    {
        get { return Umbrella.activeSelf; }
        set
        {
            if (value)
            {
                GameContext.Controller.Achiev.UseUmbrella();
            }

            Umbrella.SetActive(value);
        }
    }

    public void SetGodMode(float tm)
    {
        _fxes.Iddqd.SetActive(true);
        new TweenWait(tm, x => _fxes.Iddqd.SetActive(false)).DoAlive();
    }

    #region props

    public float Pos
    {
        get { return _self.position.z; }
    }

    public Vector3 Position
    {
        get { return _self.position; }
    }

    public PlayerSounds Sounds
    {
        get { return _sounds; }
    }

    #endregion
}
