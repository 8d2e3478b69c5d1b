using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// SpriteLoader for a UI Image; others can load the same sprite through LoadSprite.
/// </summary>
public class UISpriteLoader : SpriteLoader
{
    protected override void Start()
    {
        GetComponent<Image>().sprite = LoadSprite();
    }

    public Sprite LoadSprite()
    {
        ImageLoader iLoader = new ImageLoader();
        if (useWholeSheet)
            return iLoader.SpriteFromTextAsset(spriteSheet, ppu);
        if (spriteName == string.Empty)
            spriteName = gameObject.name;
        return iLoader.SpriteFromTextAsset(spriteSheet, spriteName, frame, ppu, border);
    }
}
