using UnityEngine;
using System.Collections;

/// <summary>
/// A safe in a car. A safe cracker kit of at least kitLevel picks it for all its loot; otherwise
/// a stick of TNT blows it open after a short fuse for half the loot.
/// </summary>
public class Safe : MonoBehaviour
{
	public int kitLevel = 1;
	public int loot = 2000;
	public float fuseTime = 2f;
	public GameObject explosion;

	bool playerIsNear;
	bool empty;

	void Update ()
	{
		if (!playerIsNear || empty) {
			return;
		}
		InputController input = InputController.inputController;
		if (input.openSafe || input.explodeSafe) {
			empty = true;
			ClearFlags ();
			if (input.openSafe) {
				PermanentStatTracker.PickedLock ();
				PayOut (loot);
			} else {
				ItemsInventory.instance.SubtractTNT (1);
				StartCoroutine (BlowUp ());
			}
			// The press is used up: a button still held does not open the next safe.
			input.openSafe = input.explodeSafe = false;
		}
	}

	void OnTriggerEnter2D (Collider2D target)
	{
		if (target.tag == "Player" && !empty) {
			playerIsNear = true;
			InputController input = InputController.inputController;
			input.safeCanBeOpened = ItemsInventory.instance.safeCrackerKit >= kitLevel;
			input.safeCanBeExploded = !input.safeCanBeOpened && ItemsInventory.instance.tntCount > 0;
			// Keeps the TNT count on screen for as long as the player stands at the safe.
			UIController.instance.safeIsNearby = true;
			UIController.instance.DisplayElement (MainLevelUI.TNT);
		}
	}

	void OnTriggerExit2D (Collider2D target)
	{
		if (target.tag == "Player") {
			playerIsNear = false;
			ClearFlags ();
		}
	}

	void ClearFlags ()
	{
		InputController.inputController.safeCanBeOpened = false;
		InputController.inputController.safeCanBeExploded = false;
		UIController.instance.safeIsNearby = false;
	}

	void PayOut (int amount)
	{
		ScoreManager.Instance.lootScored += amount;
		PermanentStatTracker.StoleLoot (amount);
		UIController.instance.DisplayElement (MainLevelUI.Loot);
	}

	IEnumerator BlowUp ()
	{
		yield return new WaitForSeconds (fuseTime);
		Explosion blast = Instantiate (explosion, transform.position, Quaternion.identity).GetComponent<Explosion> ();
		blast.sourceName = "Explosion_Safe";
		PermanentStatTracker.BlewUpSafe ();
		PayOut (loot / 2);
	}
}
