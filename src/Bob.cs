/*
 * Bob is a shooter enemy who wanders until he acquires the player, then stops and fires. Each shot
 * starts a wait of hideWaitTime seconds. After that he hides in a barrel for 3 to 5 seconds, or on
 * Easy he stays standing. While hiding he is invincible, tagged "Invincible" and uses the barrel
 * collider. The flags busy, waitingForHide and hiding decide whether Update wanders, shoots or
 * does nothing.
 */
using UnityEngine;
using System.Collections;

public class Bob : Enemy_Shooter
{
	public Collider2D standingCollider;
	public Collider2D barrelCollider;

	private PlayerController player;

	// How long does he pause after shooting before hiding
	private float hideWaitTime;

	private bool busy;
	private bool waitingForHide;
	private bool hiding;
	private bool walking;

	// Update is called once per frame
	void Update ()
	{
		if(!alive){
			return;
		}

		// A new random behaviour is only picked when the previous 1 to 3 second BusyLoop has ended
		// and he is neither engaged nor hiding.
		if (!busy && !targetAcquired && !hiding && !waitingForHide) {
			busy = true;
			int randomBusy = Random.Range (0, 2);
			if (randomBusy == 0) {
				Idle ();
			} else if (randomBusy == 1) {
				walking = true;
				if (Random.Range(0,2)==0){
					TurnAround();
				}
			}
			StartCoroutine (BusyLoop ());
		}

		if (walking) {
			Move ();
		}

		// player is only set while the player's trigger is inside, so a climbing player is dropped
		// as a target.
		if (player && targetAcquired && player.state == PlayerState.Climbing) {
			player = null;
			targetAcquired = false;
		}

		// Can't shoot if hiding or waiting for entering the barrel
		if (targetAcquired && !waitingForHide && !hiding) {
			Idle ();
			Shoot ();
		}
	}

	protected override void Idle ()
	{
		base.Idle();
		walking = false;
	}

	protected override void Shoot ()
	{
		// This is set before firing, so Update stops calling Shoot until WaitToHide ends. The wait
		// still starts when the base cooldown blocks the bullet.
		waitingForHide = true;
		base.Shoot ();
		StartCoroutine (WaitToHide ());
	}

	private IEnumerator WaitToHide ()
	{
		yield return new WaitForSeconds (hideWaitTime);
		if(ScoreManager.Instance.Difficulty != Difficulty.Easy){
			HideInBarrel();
		}
		// On easy he doesn't hide
		else{
			// On Easy this clears busy and the invincibility, so he goes back to wandering without
			// ever hiding.
			EmergeFromBarrel();
		}
		waitingForHide = false;
	}

	private void HideInBarrel ()
	{
		barrelCollider.enabled = true;
		standingCollider.enabled = false;
		invincible = true;
		// busy stays true so Update's wandering cannot start until EmergeFromBarrel clears it.
		busy = true;
		hiding = true;
		walking = false;
		SetAnimState (2);
		transform.tag = "Invincible";

		rb2d.mass = 1000;

		StartCoroutine (Hiding ());
	}

	private void EmergeFromBarrel ()
	{
		invincible = false;
		busy = false;
		hiding = false;
		Idle ();
		transform.tag = "Enemy";

		rb2d.mass = 1;

		barrelCollider.enabled = false;
		standingCollider.enabled = true;
	}

	private IEnumerator Hiding ()
	{
		// Ensure he hides long enough to take a shot
		yield return new WaitForSeconds (Random.Range (3f, 5f));
		EmergeFromBarrel ();
	}

	protected override void OnTriggerEnter2D (Collider2D target)
	{
		if (target.tag == "Player") {
			// The trigger collider is a child of the player, so the controller is read from its
			// parent.
			player = target.transform.parent.GetComponent<PlayerController> ();
		}
		base.OnTriggerEnter2D (target);
	}

	protected override void OnTriggerExit2D (Collider2D target)
	{
		if (target.tag == "Player") {
			player = null;
		}
		base.OnTriggerExit2D (target);
	}

	protected override void SetDifficulty ()
	{
		base.SetDifficulty ();
		switch (ScoreManager.Instance.Difficulty) {
		case Difficulty.Easy:
			// For example, on Normal he pauses 1.5 s after a shot before he hides.
			hideWaitTime = 2f;
			break;
		case Difficulty.Normal:
			hideWaitTime = 1.5f;
			break;
		case Difficulty.Hard:
			hideWaitTime = 1f;
			break;
		case Difficulty.Insane:
			hideWaitTime = 0.5f;
			break;
		default:
			print ("Unknown difficulty level: " + ScoreManager.Instance.Difficulty);
			break;
		}
	}

	private IEnumerator BusyLoop ()
	{
		yield return new WaitForSeconds (Random.Range (1f, 3f));
		busy = false;
	}

	protected override void Death ()
	{
		// The base Death only disables col2d and the line-of-sight collider, so both of Bob's
		// extra colliders are switched off here.
		standingCollider.enabled = false;
		barrelCollider.enabled = false;
		base.Death ();
	}
}
