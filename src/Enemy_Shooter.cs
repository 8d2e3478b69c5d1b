using UnityEngine;

// Base for enemies that shoot; enemies that toss inherit from a different class
public abstract class Enemy_Shooter : Enemy
{
	// Used by everyone
	protected Transform revolver;

	/// <summary>
	/// The rate of firing, the lower the number the less time inbetween shots.
	/// </summary>
	public float rateOfFire = 0.3f;

	protected override void Start ()
	{
		base.Start ();
		revolver = transform.FindChild ("Revolver");
	}

	protected virtual void Shoot ()
	{
		if (Time.time >= nextShot) {
			// Shoot may be called every frame; this time check is what holds shots to rateOfFire.
			GameObject bullet = PoolManager.instance.GetBullet (revolver.position, revolver.rotation, facingRight, myName, 1);
			bullet.SetActive (true);
			nextShot = Time.time + rateOfFire;
		}
	}
}
