using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the pooled pick-ups that robbed people and shot enemies drop: the player touching one
/// collects it and it goes back to the pool.
/// </summary>
public abstract class Pickup : MonoBehaviour
{
	void OnTriggerEnter2D (Collider2D target)
	{
		if (target.tag == "Player") {
			Collect (target.transform.parent.gameObject);
			gameObject.SetActive (false);
		}
	}

	protected abstract void Collect (GameObject player);

	/// <summary>
	/// For the pick-ups that don't wait for the player: started from their OnEnable.
	/// </summary>
	protected IEnumerator Vanish ()
	{
		yield return new WaitForSeconds (5f);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Both health drinks count as whiskey drunk.
	/// </summary>
	protected static void Heal (GameObject player, int amount)
	{
		PlayerHealth health = player.GetComponent<PlayerHealth> ();
		health.currentHealth = Mathf.Min (health.currentHealth + amount, ItemsInventory.instance.maxHealth);
		PermanentStatTracker.DrankWhiskey ();
	}
}
