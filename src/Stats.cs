/*
 * Numbers the tracked statistics from zero, ending with four TimesPlayerDefeated counters;
 * reordering changes every later value.
 */
using UnityEngine;

public enum Stats
{
	Deaths = 0,
	TrainsRobbed,
	PeopleRobbed,
	AllTimeLoot,
	ShotsFired,
	WhiskeyDrunk,
	FirewaterDrunk,
	EnemiesKilled,
	SafesBlownUp,
	LocksPicked,
	LampsShot,
    TimesPlayerDefeated_Don,
    TimesPlayerDefeated_Moody,
    TimesPlayerDefeated_Bill,
    TimesPlayerDefeated_Undertaker
};
