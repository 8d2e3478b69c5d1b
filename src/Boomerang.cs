/*
 * A projectile that starts inactive and, on each activation, flies horizontally until it passes a
 * turn point range units ahead, then flies back. Touching a "Boss"-tagged collider while returning
 * notifies master and deactivates it. Touching the player deals 1 damage at most once per 0.1
 * seconds. A looping sound starts on enable and stops after 3.2 seconds or on disable.
 */
using UnityEngine;
using System.Collections;

public class Boomerang : MonoBehaviour, IDamageSource {

	public float range;
	public float speed;
	public Don_Master master;
	public AudioClip audioClip;

	private float turnPosition;
	private bool returning;
	private bool hitPlayer;
	[HideInInspector]
	public bool facingRight = true;

	private void Awake() {
		gameObject.SetActive(false);
	}

	private void OnEnable() {
		// The turn point is measured from the launch x, e.g. x=2, range=5 facing right gives 7.
		// TurnAround must be called before activation, since OnDisable resets facingRight to true.
		turnPosition = transform.position.x + (facingRight ? range : -range);
		StartCoroutine(DeactivateAudio());
		AudioController.instance.PlayFXLoop (audioClip);
	}

	private void OnDisable() {
		if (AudioController.instance != null) 
			AudioController.instance.StopFXLoop();

		StopAllCoroutines();

		facingRight = true;
		returning = false;
		hitPlayer = false;
	}

	private void Update() {
		if (!returning) {
			if (facingRight) {
				if (transform.position.x >= turnPosition) {
					returning = true;
				}
			}

			else {
				if (transform.position.x <= turnPosition) {
					returning = true;
				}
			}
		}
		
		// The outbound flight moves toward the facing side, and the returning flight moves toward
		// the opposite side.
		if ((facingRight && !returning) || (!facingRight && returning)) {
			transform.Translate (new Vector3(speed * Time.deltaTime, 0, 0));
		}

		else {
			transform.Translate (new Vector3(-speed * Time.deltaTime, 0, 0));
		}
	}

	private void OnTriggerEnter2D (Collider2D target) {
		if (target.tag == "Boss" && returning) {
			master.BoomerangHasReturned();
			gameObject.SetActive(false);
		}

		if (target.tag == "Player" && !hitPlayer) {
			target.GetComponentInParent<IDamageable>().TakeDamage(1, this, "Don_Boomerang");
			hitPlayer = true;
			StartCoroutine(ResetHitPlayer());
		}
	}

	public void DeactivationCallback() {
	}

	public void TurnAround () {
		facingRight = !facingRight;
		transform.localScale = new Vector3(-transform.localScale.x, 1.0f, 1.0f);
	}

	private IEnumerator ResetHitPlayer() {
		yield return new WaitForSeconds(0.1f);
		hitPlayer = false;
	}

	private IEnumerator DeactivateAudio() {
		yield return new WaitForSeconds(3.2f);
		AudioController.instance.StopFXLoop();
	}

}
