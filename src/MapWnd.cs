/*
 * Scrolls a row of set pictures with mouse or touch drags, shifting three background layers at
 * different rates. Pictures sit one spacing apart, and each picture's Position runs from 1 when
 * centred to 0 when a full spacing or more away. While no drag is active, Update eases the most
 * centred picture back to the middle and stores its index, and OnShow rebuilds the row around that
 * index. A click that ends a drag is ignored.
 */
using System.Collections.Generic;
using UnityEngine;

class MapWnd : GuiScreen
{
	private readonly List<MapPicContainer> _mapPics = new List<MapPicContainer>();
	private float _itemsDist = 500;
	private SetItem[] _sets;

	bool _drag = false;
	bool _wasDrag = false;
	Vector3 _lastMousePos;

	private Transform _near;
	private Transform _middle;
    private Transform _far;

    private int _selSet = 0;

	protected override void OnStart()
	{
		base.OnStart();

		var node = GetChild<MapPicContainer>("action");
		if (node != null)
			_mapPics.Add(node);

		node = GetChild<MapPicContainer>("task");
		if (node != null)
			_mapPics.Add(node);

		// After the optional action and task pictures, map0, map1 and so on are added until the
		// first missing index, so a gap ends the list.
		var ind = 0;
		node = GetChild<MapPicContainer>("map" + ind);
		while (node != null) {
			_mapPics.Add(node);
			ind++;
			node = GetChild<MapPicContainer>("map" + ind);
		}
		
		_sets = GetComponentsInChildren<SetItem>();
		
		_near = GetNode("node_near").transform;
		_middle = GetNode("node_middle").transform;
		_far = GetNode("node_far").transform;
	}
	
	protected override void OnShow()
	{
		base.OnShow();

		ShowNodes();

		for (var i = 0; i < _mapPics.Count; i++) {
			_mapPics[i].Position = i == _selSet ? 1 : 0;
			var pos = _mapPics[i].transform.localPosition;
			pos.x = _itemsDist * (i - _selSet);
			_mapPics[i].transform.localPosition = pos;
		}

		for (var i = 0; i < _sets.Length; i++)
			_sets[i].Setup();
    }

	protected override void OnBtnClick (string btn, ClickAction action)
	{
		if (_wasDrag) {
			_wasDrag = false;
			return;
		}

		if (btn == "btn_play0") {
			GameData.Set = 0;
			SwitchScreen("checkpoints");
			return;
		} else if (btn == "btn_survival0") {
			GameData.Set = -1;
			GameData.Level = -1;
			GameData.IsSurvive = true;
			InterimContext.LoadScene("runner");
			return;
		}

		base.OnBtnClick (btn, action);
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0)) {
			_drag = true;
			_lastMousePos = Input.mousePosition;
		}

		if (_drag) {
			if (Input.GetMouseButton(0)) {
				var offset = _lastMousePos - Input.mousePosition;
				// A press becomes a drag only after moving more than 5% of the screen width; from
				// then on, a full-width swipe moves the row 2.5 spacings.
				if (!_wasDrag && Mathf.Abs(offset.x) > 0.05f * Screen.width)
					_wasDrag = true;

				if (_wasDrag) {
					Move(2.5f * offset.x / Screen.width);
					_lastMousePos = Input.mousePosition;
				}
			} else {
				_drag = false;
				// _wasDrag is cleared only by this queued wait, not at release, so OnBtnClick
				// still sees it and drops the click that ends a drag.
				TimersManager.Add(new TweenWait(0.1f, delegate {
					_wasDrag = false;
				}));
			}
		} else {
			var set = 0;
			for (var i = 1; i < _mapPics.Count; i++)
				if (_mapPics[i].Position > _mapPics[set].Position)
					set = i;

			var dist = Mathf.Abs(_mapPics[set].transform.localPosition.x);
			if (dist > 15) {
				// Lerp clamps deltaTime to 0..1, so this is sign(x) * deltaTime spacings; at 60
				// fps a picture at x 100 moves about 8 units per frame until it is within 15 of
				// the centre.
				var move = Mathf.Lerp(0, 1 * Mathf.Sign(_mapPics[set].transform.localPosition.x), Time.deltaTime);
				Move(move);
			}

			_selSet = set;
		}
	}

	private void Move(float dist)
	{
		Vector3 near = _near.localPosition;
		near.x -= dist * 100;
		_near.localPosition = near;

		Vector3 middle = _middle.localPosition;
		middle.x -= dist * 50.5f;
		_middle.localPosition = middle;

		Vector3 far = _far.localPosition;
		far.x -= dist * 20.2f;
		_far.localPosition = far;

		for (var i = 0; i < _mapPics.Count; i++) {
			var pos = _mapPics[i].transform.localPosition;
			pos.x -= dist * _itemsDist;
			_mapPics[i].transform.localPosition = pos;

			// A picture 250 units from the centre gets Position 0.5; at 500 or more it gets 0.
			float p = Mathf.Abs(Mathf.RoundToInt(pos.x) / _itemsDist);
			p = Mathf.Clamp(p, 0f, 1f);

			_mapPics[i].Position = 1 - p;
		}
	}
}
