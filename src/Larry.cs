using UnityEngine;
using System.Collections;

//Basic melee enemy.
public class Larry : Enemy_Melee {
	public LookForward lookForward; //Activated after landing - prevents an enemy from walking off cliffs


	protected override void Start () {
		
		base.Start ();
		
		// Held off for 3 s so the ledge check cannot turn him while he is still falling onto the
		// platform.
		lookForward.enabled = false; //disable lookforward - stops him from walking off the cliff before he hits the ground.
		
		// He always starts facing left.
		if (facingRight) {
			TurnAround ();
		}
		
		StartCoroutine (ActivateLookForwardAfterLanding ());
	}
	
	IEnumerator ActivateLookForwardAfterLanding(){
		yield return new WaitForSeconds(3.0f);
		
		lookForward.enabled = true;
	}
}
