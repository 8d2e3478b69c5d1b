using UnityEngine;

/// <summary>
/// Restores one point of health.
/// </summary>
public class Whiskey : Pickup
{
	protected override void Collect (GameObject player)
	{
		Heal (player, 1);
	}
}
