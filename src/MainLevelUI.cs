/*
 * Names five main level UI elements, numbered from zero in order.
 */
using UnityEngine;

public enum MainLevelUI
{
	TNT = 0,
	Lives,
	Loot,
	Badges,
	Health
};
