/// <summary>
/// Something whose state Saver keeps in the save under WanterName.
/// </summary>
public abstract class IWantSave
{
	public string WanterName;

	public abstract void Load(utils.JSONNode data);

	public abstract void Save(utils.JSONNode data);
}
