/*
 * Button hook that resets achievements through AchievementsAndLeaderboardPlugin.
 */
using UnityEngine;

public class ResetAchievementsButton : MonoBehaviour
{
	public void ResetAchievements()
	{
		AchievementsAndLeaderboardPlugin.ResetAchievements();
	}
}
