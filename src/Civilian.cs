/*
 * Civilians add themselves to the score's civilian count and wander, idling or walking in random 1
 * to 3 second spells. When the player's trigger enters, a civilian stops wandering, turns to face
 * the player and screams once. One second later it drops its loot once, and the robbery is counted
 * once if it is still under way. Subclasses change the robbery reaction through StartRobbery,
 * DropLootAction and EndRobbery.
 */
using UnityEngine;
using System.Collections;

public class Civilian : Mob
{	
	public AudioClip[] startledSounds;
	public bool canBeRobbed = true;

	protected bool hasLoot = true;
	protected bool beingRobbed;
	protected bool robberyCounts = true;

	private bool canScream = true;
	private bool busy;
	private bool walking;
	private int whatToDo;

	protected override void Start ()
	{
		base.Start ();
		ScoreManager.Instance.numberOfCivs++;
	}

	protected virtual void Update ()
	{
		if (!beingRobbed) {
			if (!busy) {
				// Random.Range with ints excludes the upper bound, so whatToDo is 1 (idle) or 2
				// (walk).
				whatToDo = Random.Range (1, 3);
				busy = true;
				if (whatToDo == 1) {
					walking = false;
				} else if (whatToDo == 2) {
					walking = true;
				}
				StartCoroutine (ResetBusy ());
			}

			if (walking) {
				Move ();
			} else {
				Idle ();
			}
		}
	}

	private void OnTriggerEnter2D (Collider2D target)
	{
		if (target.tag == "Player") {
			beingRobbed = true;
			if (hasLoot) {
				if (canScream) {
					canScream = false;
					AudioController.instance.PlayCharacterVox (startledSounds [Random.Range (0, startledSounds.Length)]);
				}
				StartCoroutine (DropLoot ());
			}
			// The civilian turns only when facing away from the player, so it ends up facing the
			// robber.
			if (target.transform.position.x < transform.position.x && facingRight) {
				TurnAround ();
			} else if (target.transform.position.x > transform.position.x && !facingRight) {
				TurnAround ();
			}
			StartRobbery ();
		}   
	}

	private void OnTriggerExit2D (Collider2D target)
	{
		if (target.tag == "Player") {
			EndRobbery ();
		}
	}

	private IEnumerator ResetBusy ()
	{
		yield return new WaitForSeconds (Random.Range (1f, 3f));
		busy = false;
		walking = false;
	}

	protected virtual void StartRobbery ()
	{
		SetAnimState (2);
	}

	private IEnumerator DropLoot ()
	{
		yield return new WaitForSeconds (1f);
		DropLootAction ();
		// robberyCounts makes each civilian add to peopleRobbed at most once, and only if it is
		// still being robbed after the one second delay.
		if (beingRobbed && robberyCounts) {
			robberyCounts = false;
			ScoreManager.Instance.peopleRobbed++;
			PermanentStatTracker.RobbedSomeone ();
		}
	}

	protected virtual void DropLootAction ()
	{
		if (beingRobbed && hasLoot) {
			GameObject cashSack = PoolManager.instance.GetLoot (transform.position, transform.rotation);
			cashSack.SetActive (true);
			hasLoot = false;
		}
	}

	protected virtual void EndRobbery ()
	{
		SetAnimState (3);
	}
	
	public void RobberyHasEnded ()
	{
		// In this class, nothing else clears beingRobbed, so wandering in Update stays stopped
		// until this is called.
		beingRobbed = false;
	}
}
