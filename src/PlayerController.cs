using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Moves the player from the InputController's flags: run, duck, jump, shoot and climb ladders.
/// The Animator's AnimState follows state.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public PlayerState state = PlayerState.RidingHorse;
	public float runSpeed = 2.0f;
	public float jumpForce = 300f;
	public float climbSpeed = 1.5f;
	public float rateOfFire = 0.3f;
	public Vector2 trainJumpForce = new Vector2(100f, 300f);
	public float deathDelay = 2.0f;
	public Transform gun;
	public CameraScript camScript;

	[HideInInspector]
	public bool alive = true;
	[HideInInspector]
	public bool facingRight = true;
	[HideInInspector]
	public bool ladderAvailable;
	[HideInInspector]
	public Ladder ladder;

	Rigidbody2D rb2d;
	Animator anim;
	Transform groundCheck;
	InputController input;
	float gravity;
	float nextShot;
	// Source of the last bounce until the player lands; a fall meanwhile is blamed on it when the
	// stats know that throw (Moody's or Bill's), else it is a plain fall.
	string thrownBy;
	Vector3 safePosition;

	void Start()
	{
		rb2d = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
		groundCheck = transform.FindChild("GroundCheck");
		input = InputController.inputController;
		gravity = rb2d.gravityScale;
		// Carried by Harley until JumpToTrain.
		if (state == PlayerState.RidingHorse)
		{
			rb2d.gravityScale = 0;
		}
		safePosition = transform.position;
	}

	void Update()
	{
		if (!alive || state == PlayerState.RidingHorse)
		{
			return;
		}
		bool grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));

		if (state == PlayerState.Climbing)
		{
			Climb();
		}
		else if (grounded && rb2d.velocity.y <= 0)
		{
			thrownBy = null;
			safePosition = transform.position;
			OnGround();
		}
		else if (state != PlayerState.JumpingToTrain)
		{
			state = rb2d.velocity.y > 0 ? PlayerState.Jumping : PlayerState.Falling;
			// A thrown player flies where the blow sends him until he lands.
			if (thrownBy == null)
			{
				Run();
			}
		}

		if (input.shoot && Time.time >= nextShot && state != PlayerState.Climbing)
		{
			Shoot();
		}
		anim.SetInteger("AnimState", (int)state);
	}

	void OnGround()
	{
		if (input.up && input.ladderCanBeClimbed && ladderAvailable)
		{
			StartClimbing();
		}
		else if (input.down && ladderAvailable && transform.position.y > (ladder.top.y + ladder.bottom.y) / 2)
		{
			// Standing on the hatch at the top.
			StartClimbing();
		}
		else if (input.down)
		{
			state = PlayerState.Ducking;
			rb2d.velocity = Vector2.zero;
		}
		else if (input.jump)
		{
			state = PlayerState.Jumping;
			rb2d.AddForce(Vector2.up * jumpForce);
			Run();
		}
		else
		{
			state = Run() ? PlayerState.Running : PlayerState.Standing;
		}
	}

	// Sets the horizontal speed from left/right; true while moving.
	bool Run()
	{
		float dir = input.right ? 1 : input.left ? -1 : 0;
		if (dir > 0 && !facingRight || dir < 0 && facingRight)
		{
			facingRight = !facingRight;
			transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		}
		rb2d.velocity = new Vector2(dir * runSpeed, rb2d.velocity.y);
		return dir != 0;
	}

	void StartClimbing()
	{
		state = PlayerState.Climbing;
		rb2d.gravityScale = 0;
		rb2d.velocity = Vector2.zero;
		transform.position = new Vector3(ladder.x, transform.position.y, transform.position.z);
		// Once on the ladder the player may climb either way.
		input.ladderCanBeClimbed = true;
	}

	void Climb()
	{
		float dir = input.up ? 1 : input.down ? -1 : 0;
		rb2d.velocity = new Vector2(0, dir * climbSpeed);
		if (dir > 0 && transform.position.y >= ladder.top.y)
		{
			LeaveLadder(ladder.top, false);
		}
		else if (dir < 0 && transform.position.y <= ladder.bottom.y)
		{
			LeaveLadder(ladder.bottom, true);
		}
	}

	void LeaveLadder(Vector3 exitPoint, bool downstairs)
	{
		state = PlayerState.ExitingLadder;
		transform.position = new Vector3(exitPoint.x, exitPoint.y, transform.position.z);
		rb2d.velocity = Vector2.zero;
		rb2d.gravityScale = gravity;
		camScript.playerIsDownstairs = downstairs;
		// Up is offered only from below the top.
		input.ladderCanBeClimbed = downstairs;
	}

	void Shoot()
	{
		nextShot = Time.time + rateOfFire;
		GameObject bullet = PoolManager.instance.GetBullet(gun.position, gun.rotation, facingRight, "Player", ItemsInventory.instance.bulletDmg);
		bullet.SetActive(true);
		ScoreManager.Instance.shotsFired++;
		PermanentStatTracker.Shot();
	}

	/// <summary>
	/// Harley's handoff: the player leaps off the horse onto the train.
	/// </summary>
	public void JumpToTrain()
	{
		transform.SetParent(null);
		state = PlayerState.JumpingToTrain;
		rb2d.gravityScale = gravity;
		rb2d.velocity = Vector2.zero;
		rb2d.AddForce(trainJumpForce);
	}

	public void BouncePlayer(Vector3 force, string source)
	{
		if (!alive)
		{
			return;
		}
		thrownBy = source;
		state = PlayerState.Jumping;
		rb2d.gravityScale = gravity;
		rb2d.velocity = Vector2.zero;
		rb2d.AddForce(force);
	}

	public void ReturnToSafety()
	{
		transform.position = safePosition;
		rb2d.velocity = Vector2.zero;
		thrownBy = null;
	}

	public void KillPlayer(string cause)
	{
		if (!alive)
		{
			return;
		}
		alive = false;
		input.InputIsLocked = true;
		if (cause == "Fall" && (thrownBy == "Moody" || thrownBy == "Bill"))
		{
			cause = thrownBy + "_Thrown";
		}
		PermanentStatTracker.ReportDeath(cause);

		ScoreManager score = ScoreManager.Instance;
		score.playerDied = true;
		score.AddLives(-1);
		score.gameOver = score.Lives <= 0;
		StartCoroutine(LeaveLevel(score.gameOver ? "GameOver" : "EndLevel"));
	}

	IEnumerator LeaveLevel(string scene)
	{
		yield return new WaitForSeconds(deathDelay);
		SceneManager.LoadScene(scene);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "BossStart")
		{
			camScript.ChangeTarget(other.gameObject);
		}
	}
}
