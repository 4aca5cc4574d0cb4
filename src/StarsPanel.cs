/*
 * Shows arcade mission star progress: Setup clears the bar and toggles, and Update refreshes them
 * whenever GameData.TakedStars changes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class StarsPanel : ExtMonoBeh
{
	private ExToggle[] _stars = new ExToggle[3];

	private Image _progress;

	private int _curStars;

	private void Awake()
	{
		this._progress = base.GetChild<Image>("pb_progress");
		for (int i = 0; i < this._stars.Length; i++)
		{
			this._stars[i] = base.GetChild<ExToggle>("star" + i);
		}
	}

	public void Setup()
	{
		this._progress.fillAmount = 0f;
		for (int i = 0; i < this._stars.Length; i++)
		{
			this._stars[i].IsOn = false;
		}
		this._curStars = 0;
	}

	private void Update()
	{
		// With Star1 5, Star2 10, Star3 20 and 12 stars taken, the bar fills to 0.6 and the first
		// two toggles turn on; GameData.ArcadeMission must be set here.
		if (this._curStars != GameData.TakedStars)
		{
			this._curStars = GameData.TakedStars;
			this._progress.fillAmount = (float)this._curStars / GameData.ArcadeMission.Star3;
			this._stars[0].IsOn = (this._curStars >= GameData.ArcadeMission.Star1);
			this._stars[1].IsOn = (this._curStars >= GameData.ArcadeMission.Star2);
			this._stars[2].IsOn = (this._curStars >= GameData.ArcadeMission.Star3);
		}
	}
}
