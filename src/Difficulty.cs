/*
 * Orders four difficulty levels from Easy at zero; spawners branch on them.
 */
using UnityEngine;

public enum Difficulty
{
	Easy = 0,
	Normal,
	Hard,
	Insane
};
