/*
 * Offsets a reel Image's frame by a random amount. LateUpdate reads the number after the last
 * underscore in the current sprite's name, adds startFrame, and wraps it. With 8 frames and
 * startFrame 5, "reel_4" becomes frames[1].
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotMachine_Reel : MonoBehaviour
{
    public Sprite[] frames;

    Image myImage;
    int startFrame;

    // Use this for initialization
    void Start()
    {
        myImage = GetComponent<Image>();
        startFrame = Random.Range(0, frames.Length);
    }

    void LateUpdate()
    {
        int imgNum;
        // A sprite name without a numeric suffix is left alone.
        if (int.TryParse(myImage.sprite.name.Substring(myImage.sprite.name.LastIndexOf("_") + 1), out imgNum))
        {
            imgNum += startFrame;
            if (imgNum >= frames.Length) { imgNum -= frames.Length; }
            myImage.sprite = frames[imgNum];
        }
        
    }
}
