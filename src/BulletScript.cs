/*
 * Moves a reusable projectile sideways, damages targets it touches according to the shooter's
 * faction, and deactivates itself 0.6 seconds after each enable. OnDisable stops the timer and
 * restores direction, scale, damage, owner and visibility for the next enable.
 */
using UnityEngine;
using System.Collections;

public class BulletScript : MonoBehaviour, IDamageSource
{

	[HideInInspector] public string whoFired;
	[HideInInspector] public Vector3 origin;

	public float speed = 5f;
	[HideInInspector] public int dmgAmt = 1;

	private bool facingRight = true;

	private void Awake()
	{
		// Starts inactive, so the gunshot and timer run only on a later activation.
		gameObject.SetActive( false );
	}

	private void OnEnable()
	{
		AudioController.instance.PlayGunshot();
		StartCoroutine( SelfDestruct() );
	}

	private void OnDisable()
	{
		StopAllCoroutines();
		facingRight = true;
		transform.localScale = Vector3.one;
		dmgAmt = 1;
		whoFired = string.Empty;
		GetComponent<Renderer>().enabled = true;
		GetComponent<Collider2D>().enabled = true;
	}

	private void Update()
	{
		transform.Translate( ( facingRight ? Vector2.right : -Vector2.right ) * speed * Time.deltaTime );
	}

	public void TurnAround()
	{
		facingRight = !facingRight;
		transform.localScale = new Vector3( facingRight ? 1.0f : -1.0f, 1.0f, 1.0f );
	}

	private void OnTriggerEnter2D( Collider2D target )
	{
		if( target.gameObject.layer == 8 || target.gameObject.layer == 9 )
		{
			// Zeroes dmgAmt, so any damage dealt below in this call is 0.
			DeactivateBullet();
		}

		string tag = target.tag;
		IDamageable damageable = target.GetComponent<IDamageable>();

		if( damageable == null && target.transform.parent != null )
		{
			// Falls back to a parent IDamageable, taking the direct parent's tag.
			damageable = target.GetComponentInParent<IDamageable>();
			tag = target.transform.parent.tag;
		}

		if( damageable != null )
		{
			// Player shots hurt only Enemy or Boss; other shooters hurt only PlayerObj.
			if( tag == "Enemy" || tag == "Boss" )
			{
				if( whoFired == "Player" )
				{
					damageable.TakeDamage( dmgAmt, this, whoFired );
				}
			}
			else if( tag == "PlayerObj" )
			{
				if( whoFired != "Player" )
				{
					damageable.TakeDamage( dmgAmt, this, whoFired );
				}
			}
		}
	}

	public void DeactivationCallback()
	{
		DeactivateBullet();
	}

	public void DeactivateBullet()
	{
		// The object stays active, so SelfDestruct still deactivates it later.
		dmgAmt = 0;
		GetComponent<Renderer>().enabled = false;
		GetComponent<Collider2D>().enabled = false;
	}

	private IEnumerator SelfDestruct()
	{
		yield return new WaitForSeconds( 0.6f );
		gameObject.SetActive( false );
	}

}
