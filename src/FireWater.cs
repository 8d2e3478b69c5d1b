using UnityEngine;

/// <summary>
/// Makes the player invincible for a while.
/// </summary>
public class FireWater : Pickup
{
	public float duration = 8f;

	void OnEnable ()
	{
		StartCoroutine (Vanish ());
	}

	protected override void Collect (GameObject player)
	{
		player.GetComponent<PlayerHealth> ().MakeInvincible (duration);
		PermanentStatTracker.DrankFirewater ();
	}
}
