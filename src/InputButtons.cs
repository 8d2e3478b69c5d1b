/*
 * Names seven input buttons, numbered from zero in declaration order.
 */
using UnityEngine;

public enum InputButtons
{
	Up = 0,
	Down,
	Left,
	Right,
	OpenSafe,
	Shoot,
	Jump
};
