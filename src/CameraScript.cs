/*
 * Moves an orthographic camera after a target object. Until TargetPlayer assigns the player
 * component, Update snaps straight to the target and clamps y between the bounds. After that, it
 * eases toward a point ahead of the way the player faces. When the player dies, it snaps once and
 * locks. ChangeTarget switches to boss mode, which eases position and zoom toward the new target
 * and skips all other logic.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour 
{
    public GameObject target;
    public GameObject player;
    public float camSpeed = 0.05f;
    public float xOffset = 0.8f;
    public float yOffset;
    public float upperBound = 5.5f;
    public float lowerBound = 2.5f;
    public float upstairsY = 5.4f;
    public float downstairsY = 2.4f;
    public bool yLock;
    [HideInInspector]
    public bool playerIsDownstairs;

    PlayerController thePlayer;

	Transform _t;
    float posX;
    float posY;
	[SerializeField] bool lockCamera;

    bool bossMode;

    float aspectRatio;
	
	void Start()
	{
		_t = target.transform;
        aspectRatio = (float)Screen.width / (float)Screen.height; //normal ratio

        // This is an exact float match, so only sizes whose width divided by height gives exactly
        // 1.5 take this branch. For example, 960x640 does.
        if (aspectRatio == 1.5f) // 3:2 aspect ratio like iPad
        {
            this.GetComponent<Camera>().orthographicSize = 2.4f;
            lowerBound = -2.5f;
        }

        else if (aspectRatio >= 1.31f && aspectRatio <= 1.35f) //  4:3 aspect ratio
        {
            this.GetComponent<Camera>().orthographicSize = 2.6f;
            lowerBound = -2.3f;
        }

        // This keeps the downstairs lock height from falling below the clamp floor. With the
        // default values, lowerBound 2.5 is above 2.4, so downstairsY becomes 2.5.
        if (lowerBound > downstairsY)
        {
            downstairsY = lowerBound;
        }
    }
	
    void Update()
    {
        // Once set, either on player death or in the Inspector, nothing here clears it, so the
        // camera stays put.
        if (lockCamera) return;

        if (bossMode)
        {
            Vector3 bossModeLocation = new Vector3(_t.position.x, _t.position.y, this.transform.position.z);
            if (aspectRatio >= 1.31f && aspectRatio <= 1.35f) //for iPad type aspect ratios
                bossModeLocation = new Vector3(_t.position.x, _t.position.y + 0.25f, this.transform.position.z);
            // Lerp with t = 0.05 * 1.8 = 0.09 covers 9% of the remaining gap each frame, so the
            // speed depends on frame rate.
            this.transform.position = Vector3.Lerp(this.transform.position, bossModeLocation, camSpeed * 1.8f);
            float bossZoom = 3.28f;
            if (aspectRatio >= 1.31f && aspectRatio <= 1.35f) //for iPad type aspect ratios
                bossZoom = 3.7f;
            this.GetComponent<Camera>().orthographicSize = Mathf.Lerp(this.GetComponent<Camera>().orthographicSize, bossZoom, camSpeed * 1.8f);
            return;
        }

        // Targets not tagged PlayerObj are followed with no easing.
        if (target.gameObject.tag != "PlayerObj")
        {
			posX = _t.position.x;
			posY = Mathf.Clamp(_t.position.y + yOffset, lowerBound, upperBound);
            this.transform.position = new Vector3(posX, posY, this.transform.position.z);
        }

        // thePlayer is only assigned in TargetPlayer, so before that call only the snap above can
        // run.
        if (thePlayer)
        {
            if (thePlayer.alive)
            {
                if (thePlayer.facingRight)
                {
                    posX = _t.position.x + xOffset;
                }
                else
                {
                    posX = _t.position.x - xOffset;
                }

                // With yLock set, the camera holds one of two fixed heights, chosen by
                // playerIsDownstairs, which other code sets.
                if (yLock)
                {
                    if (playerIsDownstairs)
                    {
                        posY = downstairsY;
                    }
                    else
                    {
                        posY = upstairsY;
                    }
                }
                else
                {
                    posY = Mathf.Clamp(_t.position.y + yOffset, lowerBound, upperBound);
                }

                // With camSpeed 0.05, each frame covers 5% of the distance to the offset point.
                this.transform.position = Vector3.Lerp(this.transform.position, new Vector3(posX, posY, this.transform.position.z), camSpeed);
            }
            else
            {
                posX = _t.position.x;
                posY = Mathf.Clamp(_t.position.y + yOffset, lowerBound, upperBound);
                this.transform.position = new Vector3(posX, posY, this.transform.position.z);
                // The camera takes one final snap onto the dead player, then stops updating.
                lockCamera = true;
            }
        }

        
    }

	public void TargetPlayer()
	{
		target = player;
		_t = target.transform;
        thePlayer = target.GetComponent<PlayerController>();
	}

    public void ChangeTarget(GameObject newTarget)
    {
        // Boss mode returns early in Update, so the player-follow logic no longer runs.
        bossMode = true;
        target = newTarget;
        _t = target.transform;
    }
}
