using UnityEngine;

public class BGCam : MonoBehaviour
{
	private float ySeperation;
	private Camera cam;
	// Use this for initialization
	void Start () 
	{
		// The +1000 on both sides cancels out; this is just the vertical offset from the main
		// camera.
		ySeperation = transform.position.y+1000 - (Camera.main.transform.position.y+1000);
		cam = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.position = new Vector3(transform.position.x, Camera.main.transform.position.y + ySeperation, transform.position.z);
		// Matches the main camera's zoom so the background framing follows it.
		cam.orthographicSize = Camera.main.orthographicSize;
	}
}
