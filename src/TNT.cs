using UnityEngine;

/// <summary>
/// One stick of TNT for blowing open safes.
/// </summary>
public class TNT : Pickup
{
	protected override void Collect (GameObject player)
	{
		ItemsInventory.instance.AddTNT (1);
		UIController.instance.DisplayElement (MainLevelUI.TNT);
	}
}
