using UnityEngine;
using System.Collections;

//Walks around a platform until it sees the player. 
public class Jeho : Enemy_Shooter {
	

	Transform groundCheck;
	bool grounded = true;
	
	bool requestJump = false;
	bool busy = false;
	bool justSawPlayer = false;

	bool dying = false;
	PlayerController player;
	


	
	protected override void Start () {
		
		base.Start ();
		
		groundCheck = transform.FindChild ("GroundCheck");
		
	}
	
	void Update () {

		if(alive){
			if(grounded){
				if(targetAcquired && !requestJump){
					if(player){
						// A climbing player is dropped as a target instead of being jumped at.
						if(player.state != PlayerState.Climbing){
							requestJump = true;
						}
						else {
							targetAcquired = false;
							justSawPlayer = false;
							
							player = null;


							Idle();
						}
					}
					
				}
				else {
					Idle();
					
					if(justSawPlayer){ //no need for a timer anymore, since when he hits the ground, he checks for a player's presence.
						justSawPlayer = false;
					}
				}
			}
			else {

				if(rb2d.velocity.y < 0){ //if falling
					SetAnimState(2);
				}
			}
			
			
			// justSawPlayer stays true through the jump that Move starts, so he keeps firing in
			// the air until he lands.
			if(targetAcquired || justSawPlayer){ //shoot mid-air for a little bit just after seeing the player as well
				Shoot();
			}
			


			
			
			// Turning is gated by busy, so it happens at most once per random 1.5–3 s wait. Right
			// after seeing the player he does not turn, and that flag is cleared on landing.
			if(!busy){
				busy = true;
				if(!justSawPlayer){
					
					TurnAround ();
				}
				else if(grounded){
					justSawPlayer = false;
				}
				StartCoroutine(BusyLoop());
			}
		}
		
		
	}
	void FixedUpdate(){
		//this should be in the Update function, but causes problems in there because if you're grounded when you TurnAround(), 
		//the Physics2D.Linecast will return false since grounded wont be updated until the FixedUpdate
		grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground")); 
		
		if(dying){
			// Once the body lands, gravity, velocity and both colliders are switched off so it
			// stays where it fell.
			if(grounded){ //stops excess sliding
				rb2d.gravityScale = 0.0f; 
				rb2d.velocity = new Vector2(0.0f, 0.0f);
				col2d.enabled = false;
				transform.FindChild("LOSCollider").GetComponent<Collider2D>().enabled = false;
				StartCoroutine(RemoveCharacter());
				dying = false; // the removal starts once
			}	
		}
		
		
		
		if(alive){
			// The jump is an AddForce, so it is applied here in the physics step rather than in
			// Update.
			if(requestJump){
				Move ();
			}
		}
	}
	
	IEnumerator BusyLoop(){


		yield return new WaitForSeconds(Random.Range(1.5f, 3.0f));
		busy = false;
	}
	override protected void OnTriggerEnter2D(Collider2D target){
		if(target.tag == "Player"){
			// With no walls in sight the player is always acquired. Otherwise a wall between him
			// and the player, on the side he faces, blocks the sighting.
			if(sightedWalls.Count == 0){
				StartCoroutine("AcquireTarget");
			}
			else{
				bool canSee = true;
				foreach(GameObject wall in sightedWalls){
					
					if(!facingRight){ //facing left
						if(transform.position.x > wall.transform.position.x){ //wall transform is to the left
							if(wall.transform.position.x > target.transform.position.x){
								
								canSee = false;
							}
						}
					}else{//facing right
						if(transform.position.x < wall.transform.position.x){//wall transform is to the right
							if(wall.transform.position.x < target.transform.position.x){
								
								canSee = false;
							}
						}
					}
				}
				
				if(canSee){
					
					StartCoroutine("AcquireTarget");
				}
			}
			
			// Stored even when the view is blocked, so Update can check the climbing state.
			player = target.transform.parent.GetComponent<PlayerController>();
		}
		
		if(target.tag == "Bullet"){
			BulletScript bullBullScript = target.GetComponent<BulletScript>();
			if(bullBullScript.whoFired == "Player"){
				if(!targetAcquired && !justSawPlayer){
					// A player bullet fired from behind turns him around, but only while he is not
					// already engaging.
					if((bullBullScript.origin.x < transform.position.x && facingRight) || (bullBullScript.origin.x > transform.position.x && !facingRight)){
						TurnAround ();
					}
				}
			}
		}
		if(target.tag == "Obstacle"){
			
			sightedWalls.Add(target.gameObject);
			
		}
	}
	protected override void OnTriggerExit2D(Collider2D target) {

		if(target.tag == "Player"){
			
			// The string overload is needed here because AcquireTarget was started by name.
			StopCoroutine("AcquireTarget"); 
			player = null;
			
		}
		
		base.OnTriggerExit2D(target);
	}
	
	protected override void Move(){
		
		rb2d.AddForce(Vector2.up * moveSpeed);
		SetAnimState(anim_MoveState);

		requestJump = false;
		// Cleared at once so Update does not request another jump before the next ground linecast.
		grounded = false;

		justSawPlayer = true;
	}
	protected override void SetDifficulty(){
		base.SetDifficulty ();
		
		
		switch(ScoreManager.Instance.Difficulty){

		case Difficulty.Easy: rateOfFire = 0.75f; break;

		case Difficulty.Normal: rateOfFire = 0.5f; break;

		case Difficulty.Hard: rateOfFire = 0.3f; break;
			
		case Difficulty.Insane: rateOfFire = 0.2f; break;
			
		default: print ("Unknown difficulty level: " + ScoreManager.Instance.Difficulty.ToString()); break;

		}
	}
	
	protected override void Death() {
		ScoreManager.Instance.enemiesShot++;
		PermanentStatTracker.KilledEnemy ();
		AudioController.instance.PlayCharacterVox (deathVox);
		alive = false;
		rb2d.velocity = new Vector2 (0.0f, 0.0f);
		col2d.enabled = false;
		dying = true;
		
		if(badges != 0){
			DropBadges ();
		}
		
		SetAnimState(6);
		
	}
}
