/*
 * One tutorial step built from JSON config: it shows a message with an optional arrow on the
 * talking-head screen. Completion is a static Finished flag shared by every step, reset when a
 * step starts.
 */
using LitJson;
using UnityEngine;
using utils;

class TutorAction
{
	readonly bool _left;
	readonly string _msg;
	readonly string _arrow;
	readonly string _arrowSide;
	readonly int _dist;
	TalkingHeadWnd _head;
	readonly Tutor _markFinish;

	public static bool Finished;
	public TutorAction(JSONNode cfg)
	{
		_left = cfg.GetKey("side") == "left";
		_msg = Lang.Get(cfg.GetKey("msg"));
		_arrow = cfg.GetKey("arrow");
		_arrowSide = cfg.GetKey("arrowSide");
		_dist = cfg.GetInt("arrow_dist");
		_markFinish = cfg.GetEnum("finish", Tutor.First);
	}

	public virtual bool IsFinished()
	{
		return Finished;
	}

	public virtual void DoStart()
	{
		Finished = false;
		// Reuses the talking-head screen if current, otherwise switches to it; if none appears the
		// step stays unfinished.
		_head = GameContext.Instance.CurScreen as TalkingHeadWnd;
		if (_head == null)
		{
			GameContext.Instance.SwitchScreen("talking_head");
			_head = GameContext.Instance.CurScreen as TalkingHeadWnd;
		}

		if (_head == null)
		{
			return;
		}

		// An empty message ends the step at once, records the configured tutor as done when above
		// zero, and returns to the previous screen.
		if (string.IsNullOrEmpty(_msg))
		{
			Finished = true;
			if (_markFinish > 0)
			{
				TutorManager.Instance.SetFinished(_markFinish);
			}
			GameContext.Instance.MoveScreenBack();
			return;
		}

		_head.Setup(_left, _msg, _arrow, _dist, _arrowSide);
	}

	public virtual void DoUpdate()
	{
	}
}
