/*
 * Runs right at runSpeed every frame until x reaches jumpPoint, then sends the player to the
 * train, points the camera at the player, shows health and lives, and deactivates itself two
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class Harley : MonoBehaviour {

	public PlayerController rob;
	public CameraScript camScript;
	public float runSpeed = 4.0f;
	
	public float jumpPoint = -1.0f;

	bool robOnBoard = true;


	void Update () {
			
		transform.Translate(Vector2.right * runSpeed * Time.deltaTime);
		
		// The robOnBoard check makes the handoff happen once while Update keeps running until
		// deactivation.
		if(transform.position.x >= jumpPoint && robOnBoard){
			robOnBoard = false;

			rob.JumpToTrain();
			camScript.TargetPlayer();
			UIController.instance.DisplayHealthAndLives();
			
			StartCoroutine(DestroyMyself());
		}
	}
	
	IEnumerator DestroyMyself(){
		yield return new WaitForSeconds(2.0f);
		this.gameObject.SetActive(false);
	}
}
