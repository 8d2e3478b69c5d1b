/*
 * Names five upgrade kinds, numbered from zero in declaration order.
 */
using UnityEngine;

public enum Upgrades
{
	Ammo = 0,
	ExtraLife,
	Health,
	SafeCrackingKit,
    TNT
};
