using UnityEngine;

//Detects a wall at the given distance, and turns the attached object around. If you want a detector that looks for ground
//use one of these and check the opposite condition (no collision).
//Uses a line, because the object will check less collisions in a very thin Line shape, than a regular box shape, which 
//is like double the width of the line, or more, if the box is offset, so it will have 3-4 times more checks.
//Also, use this for enemies in place of Wallcheck/Groundcheck, because they dont need to turn around when ON the platform.

public class LookForward : MonoBehaviour {

		
	public Transform checkStart;
	public Transform checkEnd;
	
	bool collision = false;
	
	Mob mob;

	int layerMask;
	
	public bool needsCollision = true;

	void Start () {
		mob = GetComponent<Mob>();
		CreateLayerMask();
	}
	void CreateLayerMask(){
		
		int solid = 1 << LayerMask.NameToLayer("Solid");
		int ground = 1 << LayerMask.NameToLayer("Ground");
		int barrier = 1 << LayerMask.NameToLayer("Barrier");
		
		// Solid, Ground and Barrier all count as hits for the line check.
		layerMask = solid | ground | barrier;
	}
	
	// Update is called once per frame
	void Update () {
		
		collision = Physics2D.Linecast(checkStart.position, checkEnd.position, layerMask);
		
		Debug.DrawLine(checkStart.position, checkEnd.position, Color.green);
		
		// With needsCollision true he turns when the line hits a wall. With false he turns when it
		// finds no ground, which catches ledges.
		if(collision == needsCollision){
			mob.TurnAround();
		}
		
	}
}
