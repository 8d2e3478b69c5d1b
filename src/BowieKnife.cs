/*
 * A pooled knife that slides along its own downward axis, hurts the player once, and disables
 * itself 2 s after hitting the player or a layer 8 collider, staying hidden meanwhile.
 */
using UnityEngine;
using System.Collections;

public class BowieKnife : MonoBehaviour, IDamageSource {

    public float speed;
    public AudioClip hitPlayerSound, hitGroundSound;
    bool hasNotHitAnything = true;
    SpriteRenderer sRenderer;

    void Awake()
    {
        sRenderer = GetComponent<SpriteRenderer>();
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        hasNotHitAnything = true;
        sRenderer.enabled = true;
    }
	
	void Update () {
        transform.Translate(0, -speed * Time.deltaTime, 0);
	}

    void OnTriggerEnter2D(Collider2D target)
    {
        // Boss-tagged colliders are passed through without effect.
        if (target.tag == "Boss")
        {
            return;
        }
        else if (target.tag == "Player" && hasNotHitAnything)
        {
            target.GetComponentInParent<IDamageable>().TakeDamage(1, this, "Don_Knife");
        }
        // hasNotHitAnything turns false on the first stop, so later contacts neither replay the
        // sound nor start another timer.
        if (target.gameObject.layer == 8 && hasNotHitAnything)
        {
            hasNotHitAnything = false;
            AudioController.instance.PlayFX(hitGroundSound);
            sRenderer.enabled = false;
            StartCoroutine(DeactivateMyself());
        }
    }

    public void DeactivationCallback()
    {
        AudioController.instance.PlayFX(hitPlayerSound);
        // Also keeps the trigger handler from damaging or stopping again while the knife waits to
        // be disabled.
        hasNotHitAnything = false;
        sRenderer.enabled = false;
        StartCoroutine(DeactivateMyself());
    }

    IEnumerator DeactivateMyself()
    {
        yield return new WaitForSeconds(2);
        gameObject.SetActive(false);
    }
}
