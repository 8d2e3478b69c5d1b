/*
 * Sits under the player and reports ladder triggers: entering one marks a ladder as available and
 * stores it, while leaving one clears both that flag and the climb permission.
 */
using UnityEngine;

public class LadderDetector : MonoBehaviour {


	private PlayerController player;
	
	void Start(){
		player = GetComponentInParent<PlayerController>();
	}
	
	void OnTriggerEnter2D(Collider2D other){

		if(other.tag == "Ladder"){
			player.ladderAvailable = true;
			player.ladder = new Ladder(other.gameObject);
			
			// Climbing is allowed only from at or below the ladder's UpperClimbOutPoint child.
			if(player.transform.position.y <= other.transform.FindChild("UpperClimbOutPoint").position.y){
				InputController.inputController.ladderCanBeClimbed = true;
			}
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if(other.tag == "Ladder"){
			player.ladderAvailable = false;
			InputController.inputController.ladderCanBeClimbed = false;
		}
	}

}
