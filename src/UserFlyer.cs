/*
 * Owned flyer record: id and upgrade levels round-trip through JSON, and UpdateParams applies
 * those levels to the matching DataStorage model.
 */
using LitJson;
using utils;

class UserFlyer
{
	public string Id;
	public int[] Ups;
	public FlyerModel Params;

	public static UserFlyer FromJson(JSONNode data)
	{
		var flyr = new UserFlyer();
		if (data != null)
		{
			flyr.Id = data.GetKey("id");
			flyr.Ups = data.GetIntArray("ups", 0, 5);
		}
		return flyr;
	}

	public static JSONNode ToJson(UserFlyer val)
	{
		var data = new JSONClass();
		data.Add("id", val.Id);
		data.Add("ups", val.Ups);
		return data;
	}

	/// <summary>
	/// Adds step times level for each upgrade, e.g. step 5 at level 2 adds 10, writing into the
	/// model returned by DataStorage.Bugs.
	/// </summary>
	public void UpdateParams()
	{
		Params = DataStorage.Bugs[Id];
		for (int i = 0; i < Ups.Length; i++)
		{
			var param = Params.ups[i].param;
			Params.SetParamVal(param, Params.GetParamVal(param) + Params.ups[i].step * Ups[i]);
		}
	}
}
