/*
 * Page indicator for a ScrollRect. Each frame it derives the page count from the content size over
 * the viewport size and keeps that many dots, cloned from a hidden "spot" template. It scales up
 * the dot for the current scroll position and raises OnChangeCurrent when that dot changes.
 * Horizontal and vertical scrollers are handled the same way.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

class Pager:ExtMonoBeh
{
    readonly List<Image> _spots = new List<Image>();
    GameObject _sample;
    float _pageSize = -1f;
    int _highlight = -1;

    public ScrollRect Scroller;

    public Action OnChangeCurrent;

    void Awake()
    {
        if(_sample != null)
        {
            return;
        }
        _sample = GetChild<Image>("spot").gameObject;
        _sample.SetActive(false);
    }

    void Setup(int count)
    {
        // The template is active only while clones are made, then hidden. Surplus dots are
        // deactivated rather than destroyed and are reused when the count grows again.
        _sample.SetActive(true);
        int m = Math.Max(_spots.Count, count);
        for(int i = 0; i < m; ++i)
        {
            if(i >= _spots.Count)
            {
                var img = Helper.Clone<Image>(_sample);
                _spots.Add(img);
            }
            _spots[i].gameObject.SetActive(i < count);
        }
        _sample.SetActive(false);
    }

    public void Highlight(int idx)
    {
        // Clamped to the dot range; with no dots, idx becomes -1 and then 0.
        if(idx > _spots.Count - 1)
        {
            idx = _spots.Count - 1;
        }
        if(idx < 0)
        {
            idx = 0;
        }
        // Repeated calls for the same page return here, so OnChangeCurrent fires only on a change.
        if(_highlight == idx)
        {
            return;
        }

        _highlight = idx;

        for(int i = 0; i < _spots.Count; ++i)
        {
            _spots[i].transform.localScale = Vector3.one * (i == idx ? 1f : 0.6f);
        }

        if(OnChangeCurrent != null)
        {
            OnChangeCurrent();
        }
    }

    public int Current
    {
        get{ return _highlight; }
    }

    void Update()
    {
        if(Scroller != null)
        {
            if(Scroller.horizontal)
            {
                // The viewport size is read once and cached; later viewport resizes are not picked
                // up.
                if(_pageSize < 0f)
                {
                    _pageSize = Scroller.GetComponent<RectTransform>().rect.width;
                }
                // Adding 0.9 before truncation rounds up unless less than a tenth of a page
                // overflows. For example, content 2500 over page 1000 gives 3 dots, while 2050
                // gives 2.
                int count = (int)(0.9f + Scroller.content.sizeDelta.x / _pageSize);
                if(count != _spots.Count)
                {
                    Setup(count);
                }
                float pageNorm = _pageSize / Scroller.content.sizeDelta.x;
                // One page's share of the content divides the scroll position. With page 1000 and
                // content 3000, position 0.5 gives 0.5/0.333 = 1, and position 1 gives 3, which
                // Highlight clamps to 2.
                Highlight((int)(Scroller.normalizedPosition.x / pageNorm));
            }
            else
            {
                if(_pageSize < 0f)
                {
                    _pageSize = Scroller.GetComponent<RectTransform>().rect.height;
                }

                int count = (int)(0.9f + Scroller.content.sizeDelta.y / _pageSize);
                if(count != _spots.Count)
                {
                    Setup(count);
                }
                float pageNorm = _pageSize / Scroller.content.sizeDelta.y;
                // Normalized y is 1 at the top, so index 0 marks the bottom page.
                Highlight((int)(Scroller.normalizedPosition.y / pageNorm));
            }
        }
    }
}
