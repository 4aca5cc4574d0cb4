/*
 * Every frame, also in the editor, sizes this RectTransform to the text's size plus margin, but no
 * smaller than the minimum size on either axis.
 */
using UnityEngine;

[ExecuteInEditMode]
class BkgResizer:ExtMonoBeh
{
	[SerializeField] RectTransform _text;
	[SerializeField] Vector2 _margin;
	[SerializeField] Vector2 _minSize;
	RectTransform _self;

	void Awake()
	{
		_self = GetComponent<RectTransform>();
	}
	
	void Update ()
	{
		if(_text != null)
		{
			var sz = _text.sizeDelta + _margin;
			sz.x = Mathf.Max(_minSize.x, sz.x);
			sz.y = Mathf.Max(_minSize.y, sz.y);
			_self.sizeDelta = sz;
		}
	}
}
