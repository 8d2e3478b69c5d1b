using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class DetailDisplay
{
	/// <summary>
	/// The six scores appear waitTime apart, then the stamp of each earned bonus and penalty, then
	/// the buttons.
	/// </summary>
	private IEnumerator DisplayOnScreen()
	{
		Text[] texts = { this.baseScoreText, this.bonusTotalText, this.penaltyTotalText, this.streakMultiplierText, this.difficultyMultiplierText, this.levelScoreText };
		foreach (Text text in texts)
		{
			yield return new WaitForSeconds(this.waitTime);
			text.enabled = true;
		}
		foreach (GameObject stamp in this.EarnedStamps())
		{
			yield return new WaitForSeconds(this.waitTime);
			stamp.SetActive(true);
		}
		yield return new WaitForSeconds(this.waitTime);
		this.buttons.SetActive(true);
	}

	// A stamp is named after the bonus or penalty it stands for.
	private List<GameObject> EarnedStamps()
	{
		List<GameObject> earned = new List<GameObject>();
		foreach (GameObject stamp in this.bonusStamps)
		{
			if (this.score.Bonuses.Exists(b => b.name == stamp.name))
			{
				earned.Add(stamp);
			}
		}
		foreach (GameObject stamp in this.penaltyStamps)
		{
			if (this.score.Penalties.Exists(p => p.name == stamp.name))
			{
				earned.Add(stamp);
			}
		}
		return earned;
	}
}
