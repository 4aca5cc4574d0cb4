/*
 * Palette for the Graphic on this object. Awake picks a random entry, and callers can set an entry
 * by index either instantly or through a TweenColor blend.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

class ColorStorage:ExtMonoBeh
{
    [SerializeField] Color[] _colors;
    Graphic _img;

    void Awake()
    {
        _img = GetComponent<Graphic>();
        if (_img != null)
        {
            // An empty palette leaves the Graphic's color unchanged.
            if (_colors.Length > 0)
            {
                _img.color = _colors [UnityEngine.Random.Range (0, _colors.Length)];
            }
        }
    }

    public Color GetColor (int idx)
    {
        return _colors [idx];
    }

    public void SetColorForce (int idx)
    {
        if (_colors.Length == 0) {
            return;
        }

        // Indices at or past the end fall back to 0; for example, idx 5 with 3 colors uses color
        // 0.
        if (idx >= _colors.Length) {
            idx = 0;
        }        
        if(_img != null){
			_img.color = _colors[idx];
		}
    }

    public void SetColorBlend (int idx, float speed = 1.5f)
    {
        if (_colors.Length == 0) {
            return;
        }

        // Same fallback as SetColorForce; speed is passed to TweenColor as its first argument.
        if (idx >= _colors.Length) {
            idx = 0;
        }        
		if(_img != null){
			new TweenColor(speed, _img, _colors[idx]).DoAlive();
		}
    }
}
