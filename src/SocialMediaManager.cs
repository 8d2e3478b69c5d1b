using UnityEngine;

/// <summary>
/// Posts the end-of-level picture through the social plugin.
/// </summary>
public class SocialMediaManager : MonoBehaviour
{
    public static SocialMediaManager instance;

    static string ImagePath { get { return Application.persistentDataPath + "/Screenshot.png"; } }

    void Awake()
    {
        instance = this;
    }

    public void PostToTwitter()
    {
        SocialPlugin.PostToTwitter(ImagePath);
    }

    public void PostToFacebook()
    {
        SocialPlugin.PostToFacebook(ImagePath);
    }
}
