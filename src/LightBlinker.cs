/*
 * Toggles the Light object every BlinkPeriod seconds by counting down frame time; because _tm
 * starts at 0, the first toggle happens on the first frame.
 */
using UnityEngine;

class LightBlinker : ExtMonoBeh
    {
        public float BlinkPeriod = 0.3f;

        public GameObject Light;

        private float _tm;

        public void Update()
        {
            _tm -= Time.deltaTime;

            if (_tm < 0)
            {
                _tm = BlinkPeriod;
                if (Light != null)
                    Light.SetActive(!Light.activeSelf);
            }
        }
    }
