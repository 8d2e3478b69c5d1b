using System.Collections;
using UnityEngine;

// A class that will be inherited from to make throwers
public abstract class Enemy_Tosser : Enemy
{
	public Transform projectileSpawn;
	protected bool attacking;
	protected float attackDelay = 0.5f;

	// Counts the player triggers currently inside the line of sight
	protected int playerActiveTriggerCount = 0;

	protected override void Start ()
	{
		base.Start ();
	}

	// To be called by subclass
	protected virtual void Update ()
	{
		// Don't do a thing unless we're targeting someone
		if (targetAcquired && !attacking) {
			attacking = true;
			anim.SetTrigger ("Attack");
		}
	}

	public void PerformAttack ()
	{
		Attack ();
		// Called from the attack animation, so the throw lines up with the animation frame.
		StartCoroutine (WaitForNextAttack ());
	}

	protected abstract void Attack ();

	protected virtual IEnumerator WaitForNextAttack ()
	{
		yield return new WaitForSeconds (attackDelay);
		// Loops attacks while the target is held; once it drops, attacking clears so Update can
		// start again.
		if (targetAcquired) {
			anim.SetTrigger ("Attack");
		} else {
			attacking = false;
		}
	}

	protected override void SetDifficulty ()
	{
		base.SetDifficulty ();
		switch (ScoreManager.Instance.Difficulty) {
		case Difficulty.Easy:
			// Scales the 0.5 s default: Easy gives 1 s, Insane gives 0.375 s.
			attackDelay *= 2f;
			break;
		case Difficulty.Normal:
			attackDelay *= 1.5f;
			break;
		case Difficulty.Hard:
			attackDelay *= 1f;
			break;
		case Difficulty.Insane:
			attackDelay *= .75f;
			break;
		default:
			print ("Unknown difficulty level: " + ScoreManager.Instance.Difficulty);
			break;
		}
	}

	protected override void OnTriggerEnter2D (Collider2D target)
	{
		if (target.tag == "Player") {
			playerActiveTriggerCount += 1;
			StartCoroutine ("AcquireTarget");
		}
	}

	protected override void OnTriggerExit2D (Collider2D target)
	{
		if (target.tag == "Player") {
			// Targeting drops only when the last player trigger has left.
			if ((playerActiveTriggerCount -= 1) == 0) {
				targetAcquired = false;
			}
		}
	}
}
