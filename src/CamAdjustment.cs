using UnityEngine;

public class CamAdjustment : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Height over width times 5: a 1920x1080 screen gives a size of 2.8125.
		float ratio = (float)Screen.height/(float)Screen.width; //inverted ratio
		float newSize = ratio*5f;
		Camera.main.orthographicSize = newSize;
	}
}
