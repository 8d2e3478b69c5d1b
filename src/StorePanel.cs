/*
 * Names five store panels, with Outfits at zero and the rest in order.
 */
using UnityEngine;

public enum StorePanel
{
	Outfits = 0,
	Upgrades,
	Options,
	Detail,
	Casino
};
