/*
 * Keeps a cloud hidden below the scene and animates it in and out. Awake records the authored
 * local y as the working height, drops the cloud to y -30 and turns its particle lightings off.
 * Rise moves it up over RiseTime and then turns the lightings on. Fall turns them off first and
 * then sinks the cloud back to -30. TimersManager runs both sequences.
 */
using UnityEngine;


class CloudView : ExtMonoBeh
    {
        public float RiseTime = 2f;

        private Transform _self;
        private float _workPos;

        private ParticleSystem[] _lightings;

        private void Awake()
        {
            _self = transform;
            _workPos = _self.localPosition.y;
            _self.localPosition = new Vector3(_self.localPosition.x, -30, _self.localPosition.z);
            _lightings = GetComponentsInChildren<ParticleSystem>();
            TurnOffLightings(null);
        }

        public void Rise()
        {
            Visible = true;
            // The target's x and z are read at call time, so only the height changes.
            var act = new TweenSequence().Add(new TweenMoveTo(RiseTime, _self, new Vector3(_self.localPosition.x, _workPos, _self.localPosition.z)))
                                         .Add(new TweenWait(0, TurnOnLightings));
            TimersManager.Add(act);
        }

        private void TurnOnLightings(GameObject arg0)
        {
            for (int i = 0; i < _lightings.Length; ++i)
                _lightings[i].gameObject.SetActive(true);
        }

        private void TurnOffLightings(GameObject arg0)
        {
            for (int i = 0; i < _lightings.Length; ++i)
                _lightings[i].gameObject.SetActive(false);
        }

        public void Fall()
        {
            // The zero-length wait runs first, so the lightings turn off before the cloud starts
            // to sink.
            var act = new TweenSequence().Add(new TweenWait(0, TurnOffLightings))
                                            .Add(new TweenMoveTo(RiseTime, _self, new Vector3(_self.localPosition.x, -30, _self.localPosition.z)));
            TimersManager.Add(act);
        }
    }
