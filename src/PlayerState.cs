/*
 * Names eleven player movement and action states, with Standing at zero.
 */
using UnityEngine;

public enum PlayerState
{
	Standing = 0,
	Running,
	Jumping,
	JumpingToTrain,
	Falling,
	Ducking,
	Climbing,
	ExitingLadder,
	Lockpicking,
	RidingHorse,
	Waiting
};
