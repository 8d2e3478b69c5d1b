using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public abstract class Enemy : Mob, IDamageable
{
	// Name passed along with the bullets this enemy fires
	public string myName;

	public int health = 1;
	public AudioClip deathVox;

	// Used in all subclasses
	protected float nextShot = 0;
	protected int animState;
	protected bool targetAcquired = false;
	// Part of the OnTriggerEnter/Exit stuff, need to wait so they don't pop off too fast at the player
	protected float acquisitionDelay;

	// Number of badges dropped when killed, rolled by difficulty
	protected int badges = 0;

	protected SpriteRenderer sRenderer;
	protected Rigidbody2D rb2d;
	protected Collider2D col2d;
	protected Collider2D losCollider;
	protected bool alive = true;
	protected bool invincible;
	protected List<GameObject> sightedWalls = new List<GameObject> ();

	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();
		sRenderer = GetComponent<SpriteRenderer> ();
		rb2d = GetComponent<Rigidbody2D> ();
		col2d = GetComponent<Collider2D> ();
		losCollider = transform.FindChild ("LOSCollider").GetComponent<Collider2D> ();

		SetDifficulty ();

		ScoreManager.Instance.numberOfEnemies++;
	}

	protected virtual void SetDifficulty ()
	{
		switch (ScoreManager.Instance.Difficulty) {
		case Difficulty.Easy:
			acquisitionDelay = 0.2f;
			// Range(0,100) is 0-99, so <= 10 gives 11 chances in 100.
			if (Random.Range (0, 100) <= 10) {
				badges = 1;
			}
			if (SceneManager.GetActiveScene ().name == "Tutorial") {
				badges = 0;
			}
			break;
		case Difficulty.Normal:
			acquisitionDelay = 0.1f;
			if (Random.Range (0, 100) <= 13) {
				badges = Random.Range (1, 3);
			}
			break;
		case Difficulty.Hard:
			if (Random.Range (0, 100) <= 15) {
				// Int range leaves out the top: 1 to 3 badges.
				badges = Random.Range (1, 4);
			}
			break;
		case Difficulty.Insane:
			if (Random.Range (0, 100) <= 19) {
				badges = Random.Range (2, 4);
			}
			break;
		default:
			print ("Unknown difficulty level: " + ScoreManager.Instance.Difficulty);
			break;
		}
	}

	protected virtual void OnTriggerEnter2D (Collider2D target)
	{
		// Only acquire the player if no sighted wall stands between us
		if (target.tag == "Player") {
			// With no walls known, the player is in sight straight away.
			if (sightedWalls.Count == 0) {
				// Started by name so OnTriggerExit2D can stop it with StopCoroutine(string).
				StartCoroutine ("AcquireTarget");
			} else {
				bool canSee = true;
				foreach (GameObject wall in sightedWalls) {
					// A wall blocks only if it lies between this enemy and the player on the side
					// being faced.
					if (facingRight) {
						if (transform.position.x < wall.transform.position.x) {
							if (wall.transform.position.x < target.transform.position.x) {
								canSee = false;
							}
						}
					} else {
						if (transform.position.x > wall.transform.position.x) {
							if (wall.transform.position.x > target.transform.position.x) {
								canSee = false;
							}
						}
					}
				}
				if (canSee) {
					StartCoroutine ("AcquireTarget");
				}
			}
		}
		// Bullets get here faster than the LOS does, so let him see first and if still necessary when the los trigger takes effect, he'll shoot
		if (target.tag == "Bullet") {
			BulletScript bulletScript = target.GetComponent<BulletScript> ();
			// If the player fired the bullet AND is standing behind me, then I am now becoming alerted and turning around to shoot
			if (bulletScript.whoFired == "Player") {
				if ((bulletScript.origin.x < transform.position.x && facingRight) || (bulletScript.origin.x > transform.position.x && !facingRight)) {
					TurnAround ();
				}
			}
		}
		// Add or remove walls from list for LOS checks before shooting
		if (target.tag == "Obstacle") {
			sightedWalls.Add (target.gameObject);
		}
	}

	protected virtual IEnumerator AcquireTarget ()
	{
		yield return new WaitForSeconds (acquisitionDelay);
		targetAcquired = true;
	}

	protected virtual void OnTriggerExit2D (Collider2D target)
	{
		if (target.tag == "Player") {
			StopCoroutine ("AcquireTarget");
			targetAcquired = false;
		}
		if (target.tag == "Obstacle") {
			sightedWalls.Remove (target.gameObject);
		}
	}

	// Called by script on bullets, tosses, and dynamite
	public virtual void TakeDamage (int amt, IDamageSource dmgSrc, string srcName)
	{
		if (invincible) {
			return;
		}
		// Let the damage source know it hit something
		dmgSrc.DeactivationCallback ();

		ScoreManager.Instance.shotsHit++;

		health -= amt;
		if (health <= 0) {
			Death ();
		} else {
			StartCoroutine (Flash ());
		}
	}

	protected virtual void Death ()
	{
		// Stops Flash and any pending acquisition so nothing runs after death.
		StopAllCoroutines ();

		ScoreManager.Instance.enemiesShot++;
		PermanentStatTracker.KilledEnemy ();
		alive = false;
		SetAnimState (6);
		AudioController.instance.PlayCharacterVox (deathVox);

		col2d.enabled = false;
		losCollider.enabled = false;
		rb2d.gravityScale = 0;
		rb2d.velocity = Vector3.zero;
		rb2d.angularVelocity = 0;

		if (badges != 0) {
			DropBadges ();
		}

		StartCoroutine (RemoveCharacter ());
	}

	protected IEnumerator Flash ()
	{
		// Invincible during the flash: 8 steps of 0.025 s is about 0.2 s before the next hit
		// counts.
		invincible = true;
		bool flash = true;
		for (int i = 0; i < 8; ++i) {
			yield return new WaitForSeconds (0.025f);
			if (flash) {
				sRenderer.color = Color.red;
			} else {
				sRenderer.color = Color.white;
			}
			flash = !flash;
		}
		sRenderer.color = Color.white;
		invincible = false;
	}

	protected void DropBadges ()
	{
		float offset = 40f;
		// Centers the spread of sideways force: 2 badges get -20 and +20; 3 badges get -40, 0 and
		// +40.
		float posOffset = ((badges % 2 == 0 ? offset / 2 : 0) * -1);
		if (badges > 2) {
			posOffset -= offset * (badges / 2);
		}
		for (int i = 0; i < badges; ++i) {
			GameObject badge = PoolManager.instance.GetBadge (transform.position, Quaternion.identity);
			badge.SetActive (true);
			Rigidbody2D badgeRb = badge.GetComponent<Rigidbody2D> ();
			badgeRb.velocity = Vector2.zero;
			badgeRb.AddForce (new Vector2 (posOffset + (offset * i), 50));
		}
	}

	protected IEnumerator RemoveCharacter ()
	{
		yield return new WaitForSeconds (2);
		gameObject.SetActive (false);
	}
}
