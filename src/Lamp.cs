using UnityEngine;

/// <summary>
/// A hanging lamp in a car that goes out of the scene when the player shoots it.
/// </summary>
public class Lamp : MonoBehaviour
{
	void OnTriggerEnter2D (Collider2D target)
	{
		if (target.tag == "Bullet" && target.GetComponent<BulletScript> ().whoFired == "Player") {
			PermanentStatTracker.ShotLamp ();
			gameObject.SetActive (false);
		}
	}
}
