/*
 * Handles whatever falls into this trigger. In the Tutorial scene the player is rescued.
 * Elsewhere, this object's FollowPlayer stops tracking and the player is killed with cause "Fall".
 * Enemies are deactivated.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FloorDestroyer : MonoBehaviour 
{
	FollowPlayer follow;

	// Use this for initialization
	void Start () 
	{
		follow = gameObject.GetComponent<FollowPlayer>();
	}

	void OnTriggerEnter2D(Collider2D target)
	{
		if(target.tag == "Player")
		{
            if(SceneManager.GetActiveScene().name == "Tutorial")
            {
                // The player's health and controller components sit on the collider's parent.
                target.transform.parent.GetComponent<PlayerHealth>().SavePlayerFromFalling();
            }
            else
            {
                follow.trackWithPlayer = false;
                target.transform.parent.GetComponent<PlayerController>().KillPlayer("Fall");
            }
		}

        if (target.tag == "Enemy")
            target.gameObject.SetActive(false);
	}
}
