/*
 * Saveable completion flags, one per Tutor value from Attack up to Count, stored under the enum
 * names; Load overwrites every entry using GetBool with no explicit default.
 */
using System.Collections.Generic;
using LitJson;
using utils;

class TutorParams : IWantSave
{
	public Dictionary<Tutor, bool> Tutors = new Dictionary<Tutor, bool>();
	public TutorParams()
	{
		WanterName = "tutor";
		for (Tutor i = Tutor.Attack; i < Tutor.Count; i++)
		{
			Tutors.Add(i, false);
		}
	}

	public override void Load(JSONNode data)
	{
		for (Tutor i = Tutor.Attack; i < Tutor.Count; i++)
		{
			Tutors[i] = data.GetBool(i.ToString());
		}
	}

	public override void Save(JSONNode data)
	{
		for (Tutor i = Tutor.Attack; i < Tutor.Count; i++)
		{
			data.Add(i.ToString(), Tutors[i]);
		}
	}
}
