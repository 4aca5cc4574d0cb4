/*
 * Runs a tutorial loaded from a Resources JSON file as a chain of steps, each naming its successor
 * under "next", advancing in DoUpdate when the current TutorAction finishes. It registers its
 * saveable completion flags with Saver on construction.
 */
using UnityEngine;
using LitJson;
using utils;

class TutorManager
{
	public static TutorManager Instance { get; private set; }

	private JSONNode _curTutor;
	private JSONNode _curStep;
	private TutorAction _curAction;

	private readonly TutorParams _params = new TutorParams();

	public TutorManager()
	{
		Instance = this;
		Saver.Instance.AddWanter(_params);
	}

	public void Load(string name)
	{
		_curStep = null;
		_curTutor = null;
		var file = Resources.Load<TextAsset>("tutorial/" + name);
		if (file == null)
		{
			return;
		}

		_curTutor = JSONNode.Parse(file.text);
		_curStep = _curTutor[_curTutor.GetKey("Start")];
		_curAction = new TutorAction(_curStep);
		_curAction.DoStart();
	}

	public void DoUpdate()
	{
		if ((_curTutor == null) || (_curStep == null) || (_curAction == null))
		{
			return;
		}

		if (_curAction.IsFinished())
		{
			_curStep = _curTutor[_curStep.GetKey("next")];
			if (_curStep == null)
			{
				_curTutor = null;
				_curAction = null;
			}
			else
			{
				_curAction = new TutorAction(_curStep);
				_curAction.DoStart();
			}
			// Recursing lets a step that finishes inside DoStart be passed in the same call; the
			// chain ends when "next" resolves to no node.
			DoUpdate();
			return;
		}
		_curAction.DoUpdate();
	}

	public bool IsBusy
	{
		get { return _curStep != null; }
	}

	public bool IsTutorComplete(Tutor tutor)
	{
		return _params.Tutors[tutor];
	}

	public void SetFinished(Tutor tutor)
	{
		_params.Tutors[tutor] = true;
		Saver.DoSave();
	}
}
