using UnityEngine;

/// <summary>
/// This is a base class for any enemy that attacks by touching or by directly approaching the player.
/// Specifically, this class will make 
/// 1) any enemy inheriting from this class approach a target when they see the player.
/// 2) this class defines a melee attack usable by derrived classes.
/// </summary>
public abstract class Enemy_Melee : Enemy, IDamageSource
{
	//global variables to be read in by inheriting classes
	public int dmgAmt = 1;						//how much damage this damage will do to the player

	//in-editor assigned variables
	public Transform maxAttackRangeX;			//how far in the horizontal direction the enemy will attack
	public Transform maxAttackRangeY;			//how far in the vertical direction the enemy will attack
	public Transform minAttackRangeY;
	public AudioClip sawPlayerClip;				//sound to play when the enemy notices the player

	//variables specific to this class
	protected bool attacking = false;			//if the enemy is chasing after the player
	protected GameObject player;				//used to store the player reference
	protected IDamageable target;				//used to store the player's reference, in particular the IDamageable class
	protected bool screamedAtTarget = false;	//if this enemy screamed at a target already -> to prevent it from screaming more than once

	#region OVERWRITES
	/// <summary>
	/// Override base start.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		TurnAround ();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	protected virtual void Update()
	{
		//if this enemy has died, leave the loop
		if(!alive)
		{
			return;
		}

		//check if the enemy has a target
		if(targetAcquired && !attacking)
		{
			// attacking is never cleared here, so once a target is acquired the enemy keeps moving
			// and attacking.
			attacking = true;
		}
		
		//attack if attacking
		if(attacking)
		{
			Move ();
			Attack();
		}
	} //end Update()
	
	protected override void OnTriggerEnter2D (Collider2D other) 
	{
		if(other.tag == "Player")
		{
			// Started by name so the base OnTriggerExit2D can stop it.
			StartCoroutine ("AcquireTarget");
			// The player's tagged collider is a child, so the parent object is taken as the player
			// and as the damage target.
			player = other.transform.parent.gameObject;
			target = player.GetComponent<IDamageable>();
			if(!screamedAtTarget)
			{
				screamedAtTarget = true;
				AudioController.instance.PlayCharacterVox(sawPlayerClip);
			}
		}
		
		if(other.tag == "Bullet")
		{
			if(other.GetComponent<BulletScript>().whoFired == "Player")
			{
				
				// A player shot whose origin is behind the enemy's facing turns it toward the
				// shooter; shots from the front change nothing.
				if(((other.GetComponent<BulletScript>().origin.x < transform.position.x)&&(facingRight))||
				   ((other.GetComponent<BulletScript>().origin.x > transform.position.x)&&(!facingRight)))
				{
					TurnAround (); //turn around
				}
			}
		}
	}
	#endregion //end OVERWRITES
	/// <summary>
	/// Does any attacking this instance has at its disposal. Override this method if you want a custom attack.
	/// </summary>
	public virtual void Attack()
	{
		bool canAttackInX = false;
		// Reach is a box between world points of child transforms, not a distance, so moving those
		// transforms in the editor changes the range; the player must lie between minAttackRangeY
		// and maxAttackRangeY.
		bool canAttackInY = ((player.transform.position.y <= maxAttackRangeY.position.y) && (player.transform.position.y >= minAttackRangeY.position.y));
		if(facingRight)
		{
			canAttackInX = (player.transform.position.x >= transform.position.x)&&(player.transform.position.x <= maxAttackRangeX.position.x);
		}
		else
		{
			// Facing left, maxAttackRangeX is expected to sit left of the enemy, so the test runs
			// from it to the enemy's own x.
			canAttackInX = (player.transform.position.x >= maxAttackRangeX.position.x)&&(player.transform.position.x <= transform.position.x);;
		}
		
		if((canAttackInX)&&(canAttackInY))
		{
			// Damage lands on every frame the player is in reach, since Update calls Attack every
			// frame once attacking is set and nothing here spaces the hits.
			target.TakeDamage(dmgAmt, this, myName);
		}
	} //end Attack()
	
	public virtual void DeactivationCallback()
	{
	}
}
