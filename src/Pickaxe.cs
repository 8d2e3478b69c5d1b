/*
 * A pooled pickaxe thrown on enable with force (±forceX, forceY) and a mirrored sprite when facing
 * right, which disables itself after 2 s, on a layer 8 contact or through DeactivationCallback.
 * Facing must be set with TurnAround before the object is enabled, since OnEnable reads it once.
 */
using UnityEngine;
using System.Collections;

public class Pickaxe : MonoBehaviour, IDamageSource {

    public AudioClip ping;
    public float forceX=300.0f, forceY=50.0f;
    Rigidbody2D rb2d;
    SpriteRenderer sRenderer;
    bool facingRight = true;

    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
        sRenderer = GetComponent<SpriteRenderer>();
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        if(facingRight)
        {
            transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
        }
        Vector2 myForce;
        myForce.x= facingRight ? forceX : -forceX;
        myForce.y = forceY;
        rb2d.AddForce(myForce);
        StartCoroutine(DeactivateMyself());
        sRenderer.enabled = true;
    }
    void OnDisable()
    {
        // Stops the 2 second timer from an earlier use and resets the direction and the sprite for
        // the next one.
        StopAllCoroutines();
        facingRight = true;
        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), 1, 1);
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        // Colliders with these tags are passed through without effect.
        if(target.tag == "Boss" || target.tag == "Barrier" || target.tag == "PlayerObj" || target.tag=="BossStart" || target.tag == "BulletsPassThrough")
        {
            return;
        }
        else if(target.tag == "Bullet")
        {
            // A bullet stops its motion and plays a ping but leaves it active.
            rb2d.velocity = new Vector2(0, 0);
            AudioController.instance.PlayFX(ping);
            return;
        }
        else if(target.tag=="Player")
        {
            target.GetComponentInParent<IDamageable>().TakeDamage(1, this, "Moody_Pickaxe");
        }
        // A Player contact also reaches this check, so it disables only if that collider is on
        // layer 8.
        if (target.gameObject.layer == 8)
        {
            gameObject.SetActive(false);
        }
    }
    public void DeactivationCallback()
    {
        gameObject.SetActive(false);
    }

    public void TurnAround()
    {
        facingRight = !facingRight;
    }
    IEnumerator DeactivateMyself()
    {
        yield return new WaitForSeconds(2);
        gameObject.SetActive(false);
    }
}
