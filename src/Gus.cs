/*
 * Gus shoots and idles while alive with a target acquired, and otherwise moves and resets the
 * burst count. Shoot fires one pooled bullet per rateOfFire interval until shotLimit is reached,
 * then DoneShooting drops the target and turns him around.
 */
using UnityEngine;
using System.Collections;

//Shoots in a straight line. Walks around a platform until they see the player.
public class Gus : Enemy_Shooter {


	private int shotLimit;
	private int shotCount = 0;

	void Update () {

		if(alive){
			if(targetAcquired){
				Shoot ();
				Idle();
			}
			else{

				Move ();
				// Resetting here means every new sighting starts a full burst.
				shotCount = 0;
			}
		}

	}
	protected override void Shoot(){
		
		if(Time.time >= nextShot){
			
			GameObject shotObj = PoolManager.instance.GetBullet(revolver.position, revolver.rotation, facingRight, myName, 1);
			
			shotObj.SetActive(true);
			
			nextShot = Time.time + rateOfFire;

			shotCount ++;
			if(shotCount >= shotLimit){

				// This pushes the next shot far out so that no extra bullets fire during the
				// half-second before DoneShooting clears it.
				nextShot = Time.time + 10.0f;
				StartCoroutine(DoneShooting()); 
			}
			
		}
	}
	IEnumerator DoneShooting(){
		
		yield return new WaitForSeconds(0.5f);

		nextShot = Time.time;
		targetAcquired = false;
		if (alive) {
			TurnAround ();
		}

	}
	protected override void SetDifficulty(){
		
		base.SetDifficulty ();
		
		switch(ScoreManager.Instance.Difficulty){

		case Difficulty.Easy: shotLimit = 2; break;

		case Difficulty.Normal: shotLimit = 3; break;

		case Difficulty.Hard: shotLimit = 5; break;

		// For example, a rateOfFire of 0.3 becomes 0.2.
		case Difficulty.Insane: rateOfFire *= 0.66666666666f; shotLimit = 10; break;

		default: print ("Unknown difficulty level: " + ScoreManager.Instance.Difficulty.ToString()); break;

		}
		
	}
}
