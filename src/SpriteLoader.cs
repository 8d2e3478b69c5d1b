/*
 * At Start, puts one sprite from an image TextAsset on this object's SpriteRenderer through
 * ImageLoader. The sprite is either the whole image or the frame rect cached under spriteName.
 */
using UnityEngine;

public class SpriteLoader : MonoBehaviour
{
    public TextAsset spriteSheet;
    //If we aren't using the whole sheet then this is the name of the sprite
    public string spriteName;
    public Rect frame;
    public bool useWholeSheet;
    public float ppu = 100;
    public Vector4 border = Vector4.zero; 

    SpriteRenderer sRenderer;

    protected virtual void Start()
    {
        this.sRenderer = this.GetComponent<SpriteRenderer>();
        ImageLoader iLoader = new ImageLoader();
        if (useWholeSheet)
        {
            // The whole-image path does not pass the border, so it builds the sprite with no
            // 9-slice border.
            this.sRenderer.sprite = iLoader.SpriteFromTextAsset(this.spriteSheet, ppu);
        }
        else
        {
            // The sprite name is ImageLoader's cache key, so an empty one falls back to the
            // object's name.
            if (spriteName == string.Empty)
            {
                spriteName = gameObject.name;
            }
            this.sRenderer.sprite = iLoader.SpriteFromTextAsset(this.spriteSheet, this.spriteName, this.frame, ppu, border);
        }
    }
}
