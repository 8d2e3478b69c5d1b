/*
 * Holds one ObjectPool per kind of spawned object and hands out pooled GameObjects placed at a
 * requested position and rotation, through a single static instance set in Awake.
 */
using UnityEngine;

public class PoolManager : MonoBehaviour {

	//it's a singleton
	public static PoolManager instance;

	//for each pooled object, have one pool
	public ObjectPool bulletPool;
	
	public ObjectPool lootPool;
	
	public ObjectPool leafPool;
	
	public ObjectPool whiskeyPool;

	public ObjectPool superHealthPool;

	public ObjectPool tntPool;

	public ObjectPool fireWaterPool;

	public ObjectPool coalPool;

	public ObjectPool barrelPool;

	public ObjectPool badgePool;

	// Use this for initialization
	void Awake () {
		// Each instance overwrites this as it wakes, so PoolManager.instance refers to the last
		// PoolManager to run Awake.
		instance = this;
	}

	/// <summary>
	/// Shared by every getter: it takes whatever the pool returns and sets only its transform,
	/// leaving activation to the pool or the caller.
	/// </summary>
	GameObject GetPooledObject(ObjectPool pool, Vector3 position, Quaternion rotation){
		GameObject gObj = pool.GetPooledObject();
		gObj.transform.position = position;
		gObj.transform.rotation = rotation;
		return gObj;
	}

	public GameObject GetBullet(Vector3 position, Quaternion rotation){
		return GetPooledObject(bulletPool, position, rotation);
	}

	/// <summary>
	/// Configures the BulletScript before returning: origin is the spawn position, and TurnAround
	/// runs when facingRight is false.
	/// </summary>
	public GameObject GetBullet (Vector3 position, Quaternion rotation, bool facingRight, string tag, int dmgAmt) {
		GameObject b = GetPooledObject(bulletPool, position, rotation);
		BulletScript bS = b.GetComponent<BulletScript>();
		bS.whoFired =  tag;
		bS.dmgAmt = dmgAmt;
		bS.origin = position;
		if(!facingRight)
			bS.TurnAround ();
		return b;
	}

	public GameObject GetLoot(Vector3 position, Quaternion rotation){
		return GetPooledObject(lootPool, position, rotation);
	}

	public GameObject GetLeaf(Vector3 position, Quaternion rotation){
		return GetPooledObject(leafPool, position, rotation);
	}

	public GameObject GetWhiskey(Vector3 position, Quaternion rotation){
		return GetPooledObject(whiskeyPool, position, rotation);
	}

	public GameObject GetSuperHealth(Vector3 position, Quaternion rotation){
		return GetPooledObject(superHealthPool, position, rotation);
	}

	public GameObject GetTNT(Vector3 position, Quaternion rotation){
		return GetPooledObject(tntPool, position, rotation);
	}

	public GameObject GetFireWater(Vector3 position, Quaternion rotation){
		return GetPooledObject(fireWaterPool, position, rotation);
	}

	public GameObject GetCoal(Vector3 position, Quaternion rotation){
		return GetPooledObject(coalPool, position, rotation);
	}

	public GameObject GetBarrel(Vector3 position, Quaternion rotation, float speed){
		GameObject barrel = GetPooledObject(barrelPool, position, rotation);
		barrel.GetComponent<Barrel>().speed = speed;
		// The speed is set before activation, and this getter is the one here that activates its
		// object itself.
		barrel.SetActive(true);
		return barrel;
	}

	public GameObject GetBadge(Vector3 position, Quaternion rotation){
		return GetPooledObject(badgePool, position, rotation);
	}



}
