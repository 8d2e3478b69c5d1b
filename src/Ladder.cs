using UnityEngine;

/// <summary>
/// What climbing needs from a ladder object: its x and the points where the player steps off at
/// the top (UpperClimbOutPoint) and at the bottom (LowerClimbOutPoint).
/// </summary>
public class Ladder
{
	public float x;
	public Vector3 top;
	public Vector3 bottom;

	public Ladder(GameObject ladderObj)
	{
		x = ladderObj.transform.position.x;
		top = ladderObj.transform.FindChild("UpperClimbOutPoint").position;
		bottom = ladderObj.transform.FindChild("LowerClimbOutPoint").position;
	}
}
