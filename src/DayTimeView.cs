/*
 * Triggers a time-of-day change when this marker's world z reaches 0 or less. It starts a
 * TweenDayTime toward _time over _duration, applies the clock and hides itself.
 */
using UnityEngine;

class DayTimeView : ExtMonoBeh
    {
        [SerializeField]
        private int _time;
        [SerializeField]
        private float _duration = 5;

        private Transform _self;

        private void Awake()
        {
            _self = transform;
        }

        private void Update()
        {
            if (_self.position.z <= 0)
            {
                new TweenDayTime(_duration, _time).DoAlive();
                DayTimeSettings.ApplyClock(_time);
                Visible = false;
            }
        }
    }
