using UnityEngine;

/// <summary>
/// Rolland's pooled barrel: rolls along at speed until it hits the player, a wall or falls off.
/// </summary>
public class Barrel : MonoBehaviour, IDamageSource {

	[HideInInspector]
	public float speed;

	void Update () {
		transform.Translate (-Vector2.right * speed * Time.deltaTime);
	}

	void OnTriggerEnter2D (Collider2D target) {
		if (target.tag == "Player") {
			target.GetComponentInParent<IDamageable> ().TakeDamage (1, this, "Rolland");
		}
		if (target.gameObject.layer == 9 || target.tag == "FloorDestroyer") {
			gameObject.SetActive (false);
		}
	}

	public void DeactivationCallback () {
		gameObject.SetActive (false);
	}
}
