/*
 * Plays a sound each time it is enabled and disables itself on request.
 */
using UnityEngine;

public class SmokePoof : MonoBehaviour {

    public AudioClip poofClip;

    void OnEnable()
    {
        AudioController.instance.PlayFX(poofClip);
    }
    public void DeactivateMyself()
    {
        gameObject.SetActive(false);
    }
}
