using UnityEngine;

/// <summary>
/// A badge dropped by a shot enemy; badges are spent on the slot machine.
/// </summary>
public class Badge : Pickup
{
	protected override void Collect (GameObject player)
	{
		ItemsInventory.instance.badges++;
		UIController.instance.DisplayElement (MainLevelUI.Badges);
	}
}
