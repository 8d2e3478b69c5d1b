/*
 * Builds Textures and Sprites from image bytes stored in TextAssets. It memoizes them in static
 * dictionaries shared by every instance, so creating new instances is cheap. Every public overload
 * calls LoadTexture and then GetSpriteFromTexture, either directly or through
 * GetAnimationFramesFromTexture, which slices a grid of frames. Textures are keyed by asset name,
 * sprites by sprite name and animations by animation name. A later request with the same key
 * returns the cached object and ignores its other arguments.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections.Generic;
/// <summary>
/// This class will load a sprite from the byte data put into the text
/// file.
/// </summary>
public class ImageLoader
{
    /// <summary>
    /// Nothing here removes entries, so cached objects persist for the rest of the run.
    /// </summary>
    private static Dictionary<string, Sprite[]> animations = new Dictionary<string, Sprite[]>();
    private static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    private static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

    public Sprite SpriteFromTextAsset(TextAsset txt)
    {
        return SpriteFromTextAsset(txt, 100, Vector4.zero);
    }

    public Sprite SpriteFromTextAsset(TextAsset txt, float ppu)
    {
        return SpriteFromTextAsset(txt, ppu, Vector4.zero);
    }

    public Sprite SpriteFromTextAsset(TextAsset txt, float ppu, Vector4 border)
    {
        Texture2D text = LoadTexture(txt);
        Rect rect = new Rect(0, 0, text.width, text.height);

        return GetSpriteFromTexture(text, rect, ppu, txt.name, border);
    }

    public Sprite SpriteFromTextAsset(TextAsset txt, string spriteName, Rect rect)
    {
        return SpriteFromTextAsset(txt, spriteName, rect, 100, Vector4.zero);
    }

    public Sprite SpriteFromTextAsset(TextAsset txt, string spriteName, Rect rect, float ppu)
    {
        return SpriteFromTextAsset(txt, spriteName, rect, ppu, Vector4.zero);
    }

    public Sprite SpriteFromTextAsset(TextAsset txt, string spriteName, Rect rect, float ppu, Vector4 border)
    {
        Texture2D text = LoadTexture(txt);
        return GetSpriteFromTexture(text, rect, ppu, spriteName, border);
    }

    public Sprite[] AnimationFramesFromTextAsset(TextAsset txt, Vector2 frameSize)
    {
        return AnimationFramesFromTextAsset(txt, frameSize, 100);
    }

    public Sprite[] AnimationFramesFromTextAsset(TextAsset txt,Vector2 frameSize, float ppu)
    {
        Texture2D text = LoadTexture(txt);
        // Example: a 256x128 sheet with 64x64 frames gives 2 rows and 4 columns, so 8 frames. The
        // start point is (0, 64), which is the top-left frame, because texture y counts up from
        // the bottom.
        int rows = (int)(text.height / frameSize.y);
        int columns = (int)(text.width / frameSize.x);
        Vector2 startPos = new Vector2(0, text.height - frameSize.y);

        return GetAnimationFramesFromTexture(text, frameSize, ppu, startPos, rows * columns, txt.name, Vector4.zero);
    }
    public Sprite[] AnimationFramesFromTextAsset(TextAsset txt, string animationName, Vector2 frameSize, float ppu, Vector2 startPosition, int length)
    {
        Texture2D text = LoadTexture(txt);
        return GetAnimationFramesFromTexture(text, frameSize, ppu, startPosition, length, animationName, Vector4.zero);
    }

    public Sprite[] AnimationFramesFromTextAsset(TextAsset txt, string animationName, Vector2 frameSize, float ppu, Vector2 startPosition, int length, Vector4 border)
    {
        Texture2D text = LoadTexture(txt);
        return GetAnimationFramesFromTexture(text, frameSize, ppu, startPosition, length, animationName, border);
    }

    //Making this method private makes sure that the clients can't pass bad data in causing us to
    //Possibly request a framer that doesn't exist
    Sprite[] GetAnimationFramesFromTexture(Texture2D texture, Vector2 frameSize, float ppu, Vector2 startPosition, int length, string animationName, Vector4 border)
    {
        //check to see if we made this animation before, that way we don't have to do it again.
        if (animations.ContainsKey(animationName))
        {
            return animations[animationName];
        }
        Sprite[] framer = new Sprite[length];
        Vector2 rectPos = startPosition;

        // The loop steps right one frame at a time. When the next frame would run past the
        // texture's width, it drops a row and returns to x = 0. With width 256 and frame width 64,
        // x goes 0, 64, 128, 192, and then wraps.
        for (int i = 0; i < length; ++i)
        {
            Rect rect = new Rect(rectPos, frameSize);
            string name = animationName + "_" + i;
            // Each frame is also cached under its own name, animationName_index, so a sprite of
            // that name made earlier is reused.
            framer[i] = GetSpriteFromTexture(texture, rect, ppu, name, border);
            framer[i].name = name;
            rectPos.x += frameSize.x;
            if (rectPos.x + frameSize.x > texture.width)
            {
                rectPos.y -= frameSize.y;
                rectPos.x = 0;
            }
        }

        animations.Add(animationName, framer);

        return framer;
    }

    Sprite GetSpriteFromTexture(Texture2D texture, Rect rect, float ppu, string spriteName, Vector4 border)
    {
        //check to see if we made this sprite before, if we did, return rather than making a copy.
        if (sprites.ContainsKey(spriteName))
        {
            return sprites[spriteName];
        }

        // Uses a centered pivot, no extrusion and a tight mesh, and passes the border for
        // 9-slicing.
        Sprite sprite = Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f), ppu, 0, SpriteMeshType.Tight, border);
        sprite.name = spriteName;
        sprites.Add(spriteName, sprite);
        return sprite;
    }

    Texture2D LoadTexture(TextAsset txt)
    {
        //check to see if this texture was already made before, otherwise make it.
        if (textures.ContainsKey(txt.name))
        {
            return textures[txt.name];
        }
        // LoadImage replaces the 0x0 size with the decoded image's dimensions. Point filtering
        // keeps the pixels sharp.
        Texture2D texture = new Texture2D(0, 0);
        texture.LoadImage(txt.bytes);
        texture.filterMode = FilterMode.Point;
        texture.name = txt.name;
        textures.Add(txt.name, texture);
        return texture;
    }
}
