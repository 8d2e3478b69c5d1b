/*
 * Drives a SpriteRenderer from an array of frames that ImageLoader cuts from image bytes held in a
 * TextAsset. Start gets the renderer, loads the frames and shows frame 0. After that, Update shows
 * whichever frame currentFrame points at, and currentFrame is set by other code.
 */
using UnityEngine;

public class AnimationReceiver : MonoBehaviour
{
    public TextAsset spriteSheet;
    public Vector2 frameSize;
    public string animationName;
    public Vector2 startingFramePosition;
    public int numberOfFrames;
    public float ppu = 100;
    public bool useWholeSheet = true;

    /// <summary>
    /// Other code writes this value, and its index is truncated toward zero, so 2.7 shows frame 2.
    /// </summary>
    [HideInInspector]
    public float currentFrame;
    //what are the border layers for 9sliced sprites? Takes the form Left Bottom Right Top
    //	default is zero
    public Vector4 border = Vector4.zero; 
    
    protected Sprite[] sprites;
    protected SpriteRenderer sRenderer;
    protected int previousFrame;

    protected virtual void Start()
    {
        this.sRenderer = this.GetComponent<SpriteRenderer>();
        this.LoadSprites();
        this.sRenderer.sprite = this.sprites[0];
    }

    protected virtual void Update()
    {
        // previousFrame holds the last index shown, so the sprite is only reassigned when the
        // frame changes.
        if (currentFrame != previousFrame)
        {
            sRenderer.sprite = this.sprites[(int)currentFrame];
            previousFrame = (int)currentFrame;
        }
    }

    protected virtual void LoadSprites()
    {
        ImageLoader iLoader = new ImageLoader();
        if (useWholeSheet)
        {
            this.sprites = iLoader.AnimationFramesFromTextAsset(this.spriteSheet, this.frameSize);
        }
        else
        {
            // The animation name is ImageLoader's cache key, so an empty one falls back to the
            // object's name.
            if (animationName == string.Empty)
            {
                animationName = gameObject.name;
            }
            this.sprites = iLoader.AnimationFramesFromTextAsset(
                this.spriteSheet,
                this.animationName,
                this.frameSize,
                ppu,
                this.startingFramePosition,
                this.numberOfFrames,
                this.border);
        }
        
    }
}
