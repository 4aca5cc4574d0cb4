/*
 * Drives one car: lights by time of day, turn blinkers, sound mute and pause, and per-frame
 * movement. Awake caches the child renderers named "light", the "left" and "right" blinkers and
 * the "fx_lighting" effect, and hides the blinkers and the special object. ObstacleView calls
 * DoUpdate each frame with forward and sideways speeds and a target lane x. After FlyToPlayer, the
 * car instead homes in on the player's transform until Setup(Vector3) clears the target.
 */
using System.Collections.Generic;
using UnityEngine;

class CarView : ExtMonoBeh
    {
        [SerializeField]
        private CarType _carType;
        [Space(5)]
        [SerializeField]
        private GameObject _special;

        public float BlinkTime = 1f;

        /// <summary>
        /// Lights are found by the exact object name "light" among the child MeshRenderers.
        /// </summary>
        private readonly List<GameObject> _lights = new List<GameObject>();

        private CarModel _model;

        private Transform _self;

        private GameObject _left;
        private GameObject _right;
        private GameObject _lectricity;

        private Transform _player;

        private void Awake()
        {
            _self = transform;
            var all = GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < all.Length; ++i)
            {
                if(all[i].name == "light")
                    _lights.Add(all[i].gameObject);
            }

            var blink = this.GetChild<LightBlinker>("left");
            if (blink != null)
            {
                _left = blink.gameObject;
                _left.SetActive(false);
            }
            blink = this.GetChild<LightBlinker>("right");
            if (blink != null)
            {
                _right = blink.gameObject;
                _right.SetActive(false);
            }

            var lect = this.GetChild<ParticleSystem>("fx_lighting");
            if (lect != null)
                _lectricity = lect.gameObject;

            if (_special != null)
                _special.SetActive(false);

            // Applies the sound option at spawn; UpdateSound must be called again if the option
            // changes later.
            UpdateSound();
        }

        public void Setup(CarModel model)
        {
            _model = model;
        }

        public void UpdateSound()
        {
            var src = GetComponent<AudioSource>();
            if(src != null)
                src.mute = !Options.Instance.SoundsOn;
        }

        public void SetSoundPause(bool val)
        {
            var src = GetComponent<AudioSource>();
            // Skipped while sounds are off, because the source is then muted by UpdateSound.
            if (src != null && Options.Instance.SoundsOn)
            {
                if (val)
                    src.Pause();
                else
                    src.UnPause();
            }
        }

        public void DoUpdate(float dt, float velZ, float velX, float line)
        {
              // Lights show when CurDayTime is above 18 or below 6, e.g. 20 or 3, and are hidden
              // from 6 through 18.
              SetLightsVis(DayTimeSettings.CurDayTime > 18 || DayTimeSettings.CurDayTime < 6);

             Vector3 temp = _self.position;
             if (_player != null)
             {
                 // Lerp with t = 5 * dt closes part of the gap each frame (10% at dt 0.02), aiming
                 // 0.2 below the player's z; lane steering is ignored while flying.
                 temp = Vector3.Lerp(temp, _player.position - Vector3.forward * 0.2f, 5f * dt);
             }
             else
             {
                 // Forward speed lowers z, so a positive velZ moves the car toward smaller z.
                 temp.z -= velZ * dt;
                 if (!Helper.IsEqual(velX, 0f))
                 {
                     bool dir = velX > 0;
                     temp.x += velX * dt;
                     // Stops exactly at the lane without overshoot: x 1.0, velX 5, dt 0.1 gives
                     // 1.5, which is clamped to a line of 1.2.
                     if ((dir && temp.x > line) || (!dir && temp.x < line))
                         temp.x = line;
                 }
             }
             _self.position = temp;

            if (_left != null && _right != null)
            {
                // The left blinker shows while moving toward positive x and not yet at the lane,
                // the right one while moving toward negative x; neither is driven unless both
                // exist.
                _left.SetActive(!Helper.IsEqual(velX, 0f) && velX > 0 && !Helper.IsEqual(temp.x, line));
                _right.SetActive(!Helper.IsEqual(velX, 0f) && velX < 0 && !Helper.IsEqual(temp.x, line));
            }

            // Shows the special object once the car has forward speed; nothing here hides it
            // again.
            if (!Helper.IsEqual(velZ, 0f))
            {
                RunSpecial();
            }
        }

        public float Pos { get { return _self.position.z; } }
        public Vector3 Position { get { return _self.position; } }

        public void SetLightsVis(bool vis)
        {
            for (int i = 0; i < _lights.Count; ++i)
                _lights[i].SetActive(vis);
        }

        public void SetupLectricity()
        {
            _lectricity.SetActive(true);
        }

        public bool IsLectricity()
        {
            return _lectricity != null && _lectricity.activeSelf;
        }

        /// <summary>
        /// Comes from the model passed to Setup(CarModel), or Default if none was given; Type below
        /// returns the serialized field instead.
        /// </summary>
        public CarType CarType { get { return _model == null ? CarType.Default : _model.Type; } }

        private void RunSpecial()
        {
            if (_special != null)
                _special.SetActive(true);
        }

        public void Setup(Vector3 pos)
        {
            _self.position = pos;
            // Placing the car also cancels any flight toward the player.
            _player = null;
        }

        public bool IsFly { get { return _player != null; } }

        public void FlyToPlayer(Transform player)
        {
            // Only the first target is kept; later calls are ignored until Setup(Vector3) clears
            // it.
            if (_player == null)
                _player = player;
        }

        public CarType Type { get { return _carType; } }
    }
