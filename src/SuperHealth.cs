using UnityEngine;

/// <summary>
/// Restores the player to full health.
/// </summary>
public class SuperHealth : Pickup
{
	protected override void Collect (GameObject player)
	{
		Heal (player, ItemsInventory.instance.maxHealth);
	}
}
