/*
 * Renders news entries from the latest stored server reply. OnServerResponse saves the reply in a
 * static field, and OnShow fills reused clones of a hidden template, one per array element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using utils;

class BannersWnd : GuiScreen
{
	public static JSONNode Answer;

	private readonly List<NewsItem> _items = new List<NewsItem>();

	private NewsItem _sample;

	protected override void OnStart()
	{
		base.OnStart();
		_sample = GetChild<NewsItem>("item0");
		_sample.Visible = false;
	}

	protected override void OnShow()
	{
		base.OnShow();

		if (Answer != null)
		{
			_sample.Visible = true;
			var array = Answer.AsArray;

			for (var i = 0; i < array.Count; i++)
			{
				// A clone is made only when this reply is longer than any earlier one; otherwise
				// existing clones are reused.
				if (_items.Count <= i)
				{
					var item = _sample.Clone<NewsItem>();
					_items.Add(item);
				}

				_items[i].Visible = true;
				_items[i].Setup(array[i]);
			}
			// Entries left over from a longer reply are hidden.
			Helper.ResizePool(_items, _sample, array.Count);

			_sample.Visible = false;
		}
	}

	public static void OnServerResponse(JSONNode data)
	{
		Answer = data;
	}
}
