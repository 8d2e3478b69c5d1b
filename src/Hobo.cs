/*
 * A hobo is a civilian who idles when robbed and drops one random item instead of cash. His
 * robbery ends as soon as the player leaves.
 */
using UnityEngine;

public class Hobo : Civilian
{
	protected override void StartRobbery ()
	{
		Idle ();
	}

	protected override void DropLootAction ()
	{
		if (beingRobbed && hasLoot) {
			hasLoot = false;
			GameObject item;

			// A roll from 0 to 99 gives: 0 to 4 for TNT, or whiskey when tntCount is 9 or
			// safeCrackerKit is 3; 5 to 9 for fire water; 10 to 14 for super health; anything else
			// for whiskey.
			int random = Random.Range (0, 100);
			if (random < 5) {
				if (ItemsInventory.instance.tntCount == 9 || ItemsInventory.instance.safeCrackerKit == 3) {
					item = PoolManager.instance.GetWhiskey (transform.position, transform.rotation);
				} else {
                    item = PoolManager.instance.GetTNT (transform.position, transform.rotation);
                }
			} else if (random < 10)
				item = PoolManager.instance.GetFireWater (transform.position, transform.rotation);
			else if (random < 15)
				item = PoolManager.instance.GetSuperHealth (transform.position, transform.rotation);
			else
				item = PoolManager.instance.GetWhiskey (transform.position, transform.rotation);

			item.SetActive (true);
		}
	}

	protected override void EndRobbery ()
	{
		// This clears the flag directly, so wandering resumes without RobberyHasEnded.
		beingRobbed = false;
	}
}
