/*
 * Names four option settings, with Music at zero and the rest in order.
 */
using UnityEngine;

public enum OptionVals
{
	Music = 0,
	SFX,
	Vibration,
	Tutorial
};
