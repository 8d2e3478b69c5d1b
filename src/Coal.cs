using UnityEngine;

/// <summary>
/// A lump of Sheamus' pooled coal: hurts the player it hits and is gone when it lands.
/// </summary>
public class Coal : MonoBehaviour, IDamageSource {

	void OnTriggerEnter2D (Collider2D target) {
		if (target.tag == "Player") {
			target.GetComponentInParent<IDamageable> ().TakeDamage (1, this, "Sheamus");
		}
		if (target.gameObject.layer == 8 || target.tag == "FloorDestroyer") {
			gameObject.SetActive (false);
		}
	}

	public void DeactivationCallback () {
		gameObject.SetActive (false);
	}
}
