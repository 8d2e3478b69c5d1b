using UnityEngine;

public class Sheamus : Enemy_Tosser {
	
	public float throwForce = 150.0f;
	
	protected override void Attack(){
		
		// A dead thrower launches nothing.
		if(!alive){ return; }
		
		float forceMod = Random.Range (1.8f, 2.0f);

		// The throw always goes up and to the left. With a forceMod of 1.9, the force is (-285,
		// 285).
		Vector2 forceDir = new Vector2(-1*throwForce*forceMod, throwForce*forceMod);

		GameObject coal = PoolManager.instance.GetCoal(projectileSpawn.position, projectileSpawn.rotation);
			coal.SetActive (true);
		coal.GetComponent<Rigidbody2D>().AddForce (forceDir);
	}
	
	
	
}
