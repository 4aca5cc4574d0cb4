/*
 * Holds an obstacle's car and feeds it movement each frame. For a car type other than Default,
 * Awake removes the placeholder "Cube" child and clones a random car prefab of that type.
 * Otherwise it uses a CarView already among its children. DoUpdate passes the forward and sideways
 * speeds and the target lane to the car.
 */
using UnityEngine;

class ObstacleView : ExtMonoBeh
    {
        [SerializeField]
        private CarType _carType;

        [Space(5)]
        [SerializeField]
        private float _accDist;
        [SerializeField]
        private float _acc;

        [Space(5)]
        [SerializeField]
        private float _sideDist;
        [SerializeField]
        private float _sideVel;
        [SerializeField]
        private float _sidePos;

        private CarView _car;

        private void Awake()
        {
            if (_carType != CarType.Default)
            {
                var cube = this.GetChild<Renderer>("Cube");
                if (cube != null)
                    DestroyImmediate(cube.gameObject);

                var model = CarStorage.GetRandom(_carType);
                var prefab = ResStorage.GetPrefab("cars/" + model.Prefab);

                // Keeps drawing random models until one whose path under "cars/" yields a prefab.
                while (prefab == null)
                {
                    model = CarStorage.GetRandom(_carType);
                    prefab = ResStorage.GetPrefab("cars/" + model.Prefab);
                }

                _car = Helper.Clone<CarView>(prefab, transform);
                _car.Visible = true;
                _car.Setup(model);
            }
            else
                _car = GetComponentInChildren<CarView>();
        }

        public void DoUpdate(float dt)
        {
            if(_car != null)
                _car.DoUpdate(dt, _car.Pos < _accDist ? _acc : 0, _car.Pos < _sideDist ? _sideVel : 0, _sidePos);
        }

        public CarType CarType { get { return _carType; } }

        public void CarsSoundPause(bool pause)
        {
            if (_car != null)
                _car.SetSoundPause(pause);
        }
    }
