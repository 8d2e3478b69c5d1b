using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

// We inherit from boss because I don't really care about shooting enemies here... don't want this effecting score manager's data
public class Undertaker_Master : Boss
{
	public GameObject coffin;
	public ObjectPool smokePool;
	public AudioClip imBackSound;

	// Are we waiting for the transform to hit something before flipping ground check value??
	private bool needGroundCheck;
	// Are we going to hit a wall, or is there a ledge infront of us??
	private bool forwardClear = false;

	private bool jumpingRight;

	private bool jumping;
	private bool walking = false;
	private bool floating = false;
	private bool crouching = false;
	private bool teleporting = false;
	private bool waiting = false;

	private bool falling;
	private bool introIsOver = false;

	private float nextShot;
	public int attackMode = 0;

	private Transform playerTransform;
	private Transform forwardCheck;

	private Transform revolverStanding;
	private Transform revolverCrouching;

	private Transform centerPoint;
	private Transform leftLimit;
	private Transform rightLimit;

	private Collider2D standingCollider;
	private Collider2D crouchingCollider;

	public int lives = 3;
	public float rateOfFire = 0.3f;
	public float jumpForce = 300f;

	private bool changeAttackMode = true;

	private int rnd2Health = 5;
	private int rnd3Health = 7;

	private int round = 1;

	protected override void Start ()
	{
		base.Start ();

		// Start calls Death through this delegate only after the last life is gone, so the stat is
		// recorded once per boss fight.
		statUpdate = PermanentStatTracker.DefeatedUndertaker;

		forwardCheck = transform.FindChild ("ForwardCheck");

		revolverStanding = transform.FindChild ("Revolver_Standing");
		revolverCrouching = transform.FindChild ("Revolver_Crouching");

		standingCollider = transform.FindChild ("StandingCollider").GetComponent<Collider2D> ();
		crouchingCollider = transform.FindChild ("CrouchingCollider").GetComponent<Collider2D> ();

		centerPoint = transform.parent.transform.FindChild ("CenterPoint");
		leftLimit = transform.parent.transform.FindChild ("LeftLimit");
		rightLimit = transform.parent.transform.FindChild ("RightLimit");

		// Time to defeat + 4 for each life for revolver shot + 3 for the health of each life
		ScoreManager.Instance.levelClearTime += 10 + 4 * (lives - 1) + 3 * (health + rnd2Health + rnd3Health);

		// Stays invincible while floating in; EndIntro clears this once he has landed and turned.
		invincible = true;

		// Starts the fight facing the other way; EndIntro turns him to face the player only when
		// the player is to his right.
		TurnAround ();
	}

	/// <summary>
	/// Hard and Insane set every round's health. Easy and Normal keep rnd3Health at 7, but with two
	/// lives round 3 is never reached.
	/// </summary>
	protected override void SetDifficulty ()
	{
		switch (ScoreManager.Instance.Difficulty) {
		case Difficulty.Easy:
			lives = 2;
			health = 2;
			rnd2Health = 3;
			break;
		case Difficulty.Normal:
			lives = 2;
			health = 3;
			rnd2Health = 5;
			break;
		case Difficulty.Hard:
			lives = 3;
			health = 3;
			rnd2Health = 3;
			rnd3Health = 5;
			break;
		case Difficulty.Insane:
			lives = 3;
			health = 3;
			rnd2Health = 5;
			rnd3Health = 5;
			break;
		}
	}

	// Update is called once per frame
	private void Update ()
	{
		if (targetAcquired && alive) {
			// A downward velocity means he walked off a ledge or is past the top of a jump, so
			// grounded must be looked up again.
			if (!floating && rb2d.velocity.y < 0) {
				needGroundCheck = true;
			}

			if (needGroundCheck || floating) {
				// Ground is only checked while it could change, so grounded stays false through
				// the rising part of a jump set in Jump.
				grounded = Physics2D.Linecast (transform.position, groundCheck.position, 1 << LayerMask.NameToLayer ("Ground"));

				if (grounded) {
					needGroundCheck = false;
				}
			}

			// True while ground lies under the forward probe; false means a ledge ahead, which
			// makes walking mode turn and jump.
			forwardClear = Physics2D.Linecast (transform.position, forwardCheck.position, 1 << LayerMask.NameToLayer ("Ground"));

			facingRight = transform.localScale.x > 0;

			// Moving down rapidly until he lands
			if (!grounded && floating) {
				transform.Translate (0, -0.75f * Time.deltaTime, 0);
			}
			// Just landed, kick off intro stuff
			else if (grounded && floating) {
				floating = false;
				StartCoroutine (EndIntro ());
			}
			else if (introIsOver) {
				if (teleporting) {
					// Hidden and moving between spots, so no attack or movement logic runs until
					// Teleport finishes.
					return;
				}
				// A new mode is picked at most every 7 seconds, or straight after a teleport or a
				// coffin return, and only on the ground.
				if (changeAttackMode && grounded && !waiting) {
					changeAttackMode = false;
					switch (attackMode) {
					// First pick, anything goes
					case 0:
						attackMode = Random.Range (1, 4);
						break;
					// Walking can't persist
					case 1:
						attackMode = Random.Range (2, 4);
						break;
					// Jump fire can't persist
					case 2:
						// From mode 2 this gives 3 or 1, never 2 again.
						attackMode = 2 + (Random.Range (0, 2) == 1 ? 1 : -1);
						break;
					// Standing can't persist
					case 3:
						attackMode = Random.Range (1, 3);
						break;
					}
					StopCoroutine ("ResetAttackMode");
					StartCoroutine ("ResetAttackMode");
					// Every mode starts standing; only mode 3 switches back to the crouching
					// collider below.
					crouchingCollider.enabled = false;
					standingCollider.enabled = true;
					walking = false;
					crouching = false;

					Idle ();

					switch (attackMode) {
					// Walk forward and shoot
					case 1:
						rateOfFire = 0.3f;
						break;
					// Jump in place and shoot at the player
					case 2:
						rateOfFire = 0.15f;
						break;
					// Crouch and shoot at the player, slower than usual
					case 3:
						rateOfFire = 1f;
						SetAnimState (5);
						standingCollider.enabled = false;
						crouchingCollider.enabled = true;
						crouching = true;
						break;
					}

				}

				// Walk his face off
				if (attackMode == 1) {
					if (grounded && !jumping && !walking) {
						walking = true;
						anim.SetInteger ("AnimState", 1);
					}

					// A ledge ahead: he turns back and hops, and the airborne branch below keeps
					// his jump direction.
					if (grounded && !forwardClear) {
						TurnAround ();
						Jump ();
					}

					if (Time.time > nextShot) {
						Shoot ();
					}

					if (grounded) {
						SetAnimState (1);
						Move ();
					} else {
						// In the air he keeps the direction he had on takeoff, even if TurnAround
						// flipped him since.
						transform.Translate ((jumpingRight ? moveSpeed : -moveSpeed) * Time.deltaTime, 0, 0);
					}
				}
				// Jump and shoot at the player
				else if (attackMode == 2) {
					if (Time.time > nextShot) {
						Shoot ();
					}

					if (!jumping && grounded) {
						Jump ();
					}

					if (playerTransform.position.x < transform.position.x && facingRight) {
						TurnAround ();
					} else if (playerTransform.position.x > transform.position.x && !facingRight) {
						TurnAround ();
					}
				}
				// Stand and shoot
				else if (attackMode == 3) {
					if (Time.time > nextShot) {
						Shoot ();
					}

					// Face the player
					if (playerTransform.position.x < transform.position.x && facingRight) {
						TurnAround ();
					} else if (playerTransform.position.x > transform.position.x && !facingRight) {
						TurnAround ();
					}
				}

				// Falling, play the falling animation
				if (!grounded) {
					// The else branch clears falling on the very next frame, so the fall animation
					// is set again every other frame.
					if (GetComponent<Rigidbody2D> ().velocity.y < 0 && !falling) {
						falling = true;
						SetAnimState (3);
					} else {
						falling = false;
					}
				}
			}
		}
	}

	protected override void Move ()
	{
		transform.Translate ((facingRight ? moveSpeed : -moveSpeed) * Time.deltaTime, 0, 0);
	}

	private IEnumerator ResetAttackMode ()
	{
		yield return new WaitForSeconds (7f);
		changeAttackMode = true;
	}

	private void Jump ()
	{
		if (!jumping) {
			// Clears current speed so every jump gets the same height from jumpForce.
			rb2d.velocity = Vector3.zero;
			jumping = true;
			grounded = false;
			jumpingRight = facingRight;
			walking = false;
			SetAnimState (2);
			rb2d.AddForce (new Vector2 (0, jumpForce));
			// Jumping only blocks a second jump for 0.05 s; after that the grounded checks keep
			// him from jumping again in the air.
			StartCoroutine (ResetJump ());
		}
	}

	private IEnumerator ResetJump ()
	{
		yield return new WaitForSeconds (0.05f);
		jumping = false;
	}

	private void Shoot ()
	{
		nextShot = Time.time + rateOfFire;
		// The bullet leaves from the crouching revolver in mode 3 and from the standing one
		// otherwise.
		GameObject bullet = crouching ? PoolManager.instance.GetBullet (revolverCrouching.position, revolverCrouching.rotation) : PoolManager.instance.GetBullet (revolverStanding.position, revolverStanding.rotation);
		bullet.SetActive (true);
		BulletScript bs = bullet.GetComponent<BulletScript> ();
		if (!facingRight) {
			bs.TurnAround ();
		}
		// Tags the bullet so hits can be told apart from the player's own shots.
		bs.whoFired = "Undertaker";
	}

	protected override void Celebrate ()
	{
		PlayVox (celebrationSounds [0]);
	}

	protected override void OnTriggerEnter2D (Collider2D target)
	{
		if (target.tag == "Player") {
			if (!targetAcquired) {
				targetAcquired = true;
				losCollider.enabled = false;
				// The player's trigger sits on a child, so the parent is tracked for position.
				playerTransform = target.transform.parent.transform;
				PlayerHealth ph = target.transform.GetComponentInParent<PlayerHealth> ();
				ph.engagedWithBoss = true;
				ph.BossCelebration = Celebrate;

				StartIntro ();
			}
		}
		// Fell off the bottom of the world
		if (target.name == "FloorDestroyer" && alive) {
			// Falling out of the arena counts as losing a life, the same as being shot down; each of
			// his colliders meets the trigger, so only a living Undertaker dies of it.
			Death ();
		}
	}

	protected override void HurtByPlayer ()
	{
		base.HurtByPlayer ();
		// Sets teleporting so Update stops until Teleport clears it; the smoke is shown and he is
		// hidden at once.
		teleporting = true;

		// Smoke effect
		GameObject smokeCloud = smokePool.GetPooledObjectAtPosition (transform.position, transform.rotation);
		smokeCloud.SetActive (true);

		sRender.enabled = false;

		StartCoroutine (Teleport ());
	}

	// Fade and teleport
	private IEnumerator Teleport ()
	{
		yield return new WaitForSeconds (1f);

		// New location
		float xAdj = Random.Range (3f, 6f);
		if (Random.Range (0, 2) == 1) {
			xAdj *= -1;
		}
		float newXPos = transform.position.x + xAdj;

		// If the position is too close to the player, move farther away
		if (newXPos < playerTransform.position.x + 1 && newXPos > playerTransform.position.x - 1) {
			if (newXPos > playerTransform.position.x) {
				newXPos += 1;
			} else {
				newXPos -= 1;
			}
		}

		// Keep within the arena limits
		if (newXPos < leftLimit.position.x) {
			newXPos = leftLimit.position.x;
		} else if (newXPos > rightLimit.position.x) {
			newXPos = rightLimit.position.x;
		}

		transform.position = new Vector3 (newXPos, transform.position.y, transform.position.z);

		// Smoke effect
		GameObject smokeCloud = smokePool.GetPooledObjectAtPosition (transform.position, transform.rotation);
		smokeCloud.SetActive (true);
		Idle ();

		sRender.enabled = true;

		// go vulnerable
		yield return new WaitForSeconds (0.2f);
		teleporting = false;
		invincible = false;
		// Forces a new attack mode right after reappearing.
		changeAttackMode = true;
	}

	public void BurstOutOfCoffin (Vector3 position)
	{
		transform.position = position;
		// Turns to face the arena's center from the coffin position.
		if (transform.position.x < centerPoint.position.x && !facingRight) {
			TurnAround ();
		} else if (transform.position.x > centerPoint.position.x && facingRight) {
			TurnAround ();
		}
		// New round, more health
		if (round == 2) {
			health = rnd2Health;
		} else if (round == 3) {
			health = rnd3Health;
		}

		sRender.enabled = true;
		PlayVox (imBackSound);
		// Jumps out of the coffin; with alive set again, Update resumes.
		Jump ();
		changeAttackMode = true;
		invincible = false;
		alive = true;
	}

	protected override void Death ()
	{
		// Round goes up before RemoveBoss so BurstOutOfCoffin picks the next round's health.
		++round;
		alive = false;
		invincible = true;
		PlayVox (deathSound);
		SetAnimState (6);
		jumping = false;
		walking = false;
		crouching = false;
		rb2d.velocity = new Vector2 (0, 0);
		StartCoroutine (RemoveBoss ());
	}

	protected override IEnumerator RemoveBoss ()
	{
		// Ten 0.2 s toggles make a 2 second flicker.
		for (int i = 0; i < 10; ++i) {
			yield return new WaitForSeconds (0.2f);
			GetComponent<Renderer> ().enabled = !GetComponent<Renderer> ().enabled;
		}
		GetComponent<Renderer> ().enabled = false;

		Idle ();
		// Counts lives down; only the last death awards a life and loads the end scene, any other
		// shows the coffin.
		if (--lives == 0) {
			ScoreManager.Instance.AddLives (1);
			UIController.instance.GetOneUp ();
			yield return new WaitForSeconds (2);
			PermanentStatTracker.DefeatedUndertaker ();
			SceneManager.LoadScene ("EndLevel");
		} else {
			yield return new WaitForSeconds (1.5f);
			coffin.SetActive (true);
		}
	}

	private void StartIntro ()
	{
		MainLevelMusic.music.PlaySpecificTrack ("UndertakerTheme");
		SetAnimState (4);
		floating = true;
	}

	private IEnumerator EndIntro ()
	{
		// Gravity is turned on only at landing; while floating he drops only by the Translate in
		// Update.
		rb2d.gravityScale = 1;
		yield return new WaitForSeconds (1);
		Idle ();
		yield return new WaitForSeconds (0.2f);
		// Face the player this one last time
		if (playerTransform.position.x > transform.position.x) {
			TurnAround ();
		}
		invincible = false;
		introIsOver = true;
	}
}
