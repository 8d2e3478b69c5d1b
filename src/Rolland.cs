/*
 * Rolls pooled barrels from projectileSpawn at rollSpeed. SetDifficulty changes only Hard and
 * Insane, so other levels keep the defaults.
 */
using UnityEngine;

public class Rolland : Enemy_Tosser {
	
	protected float rollSpeed = 2.0f;
	
	protected override void Attack(){
		
		PoolManager.instance.GetBarrel (projectileSpawn.position, projectileSpawn.rotation, rollSpeed);
	}
	
	protected override void SetDifficulty(){
		
		switch(ScoreManager.Instance.Difficulty){
			
		case Difficulty.Hard: attackDelay = 1.8f; rollSpeed = 2f;
			// The integer Random.Range(0, 100) returns 0–99, so <= 10 gives an 11-in-100 chance of
			// carrying 1–3 badges.
			if(Random.Range(0, 100) <= 10){ badges = Random.Range(1,4); }   break;
			
		case Difficulty.Insane: attackDelay = 1.4f; rollSpeed = 3f;
			if(Random.Range(0, 100) <= 15){ badges = Random.Range(2,4); }  break;
			
		}
	}
	
}
