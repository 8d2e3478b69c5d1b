/*
 * Keeps this object under the player on x, holding its own y and z, while trackWithPlayer is set.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour 
{
	public Transform player;
	public bool trackWithPlayer = true;

	void Update () 
	{
		if(trackWithPlayer)
			transform.position = new Vector3(player.position.x, transform.position.y, transform.position.z);
	}
}
