using UnityEngine;

/// <summary>
/// A sack of cash dropped by a robbed passenger.
/// </summary>
public class Loot : Pickup
{
	public int value = 250;

	void OnEnable ()
	{
		StartCoroutine (Vanish ());
	}

	protected override void Collect (GameObject player)
	{
		ScoreManager.Instance.lootScored += value;
		PermanentStatTracker.StoleLoot (value);
		UIController.instance.DisplayElement (MainLevelUI.Loot);
	}
}
