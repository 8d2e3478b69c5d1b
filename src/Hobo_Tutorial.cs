/*
 * A tutorial hobo whose single loot drop is always whiskey.
 */
using UnityEngine;

public class Hobo_Tutorial : Hobo
{
	protected override void DropLootAction ()
	{
		if (beingRobbed && hasLoot) {
			hasLoot = false;
			PoolManager.instance.GetWhiskey (transform.position, transform.rotation).SetActive (true);
		}
	}
}
