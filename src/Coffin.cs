/*
 * A pooled coffin that appears at a random x between two sibling marker points, at the height it
 * had at load. On touching a layer 8 collider it stops, plays its sound and animation state 1, and
 * reports where it landed to its Undertaker_Master. Hiding and disabling it is left to
 * DeactivateMyself, which a caller must run as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class Coffin : MonoBehaviour, IDamageSource {

    public Undertaker_Master master;
    public AudioClip audioClip;
    Animator anim;
    Collider2D c2D;
    Rigidbody2D rb2d;
    private SpriteRenderer sRenderer;
    float leftLimit, rightLimit, height;
	
    void Awake()
    {
        anim = GetComponent<Animator>();
        c2D = GetComponent<Collider2D>();
        rb2d = GetComponent<Rigidbody2D>();
        sRenderer = GetComponent<SpriteRenderer>();
        // Limits and height are local, so placement follows the parent's position.
        leftLimit = transform.parent.FindChild("LeftLimit").localPosition.x;
        rightLimit = transform.parent.FindChild("RightLimit").localPosition.x;
        height = transform.localPosition.y;
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        anim.SetInteger("AnimState", 0);
        transform.localPosition = new Vector3(Random.Range(leftLimit, rightLimit), height);
        sRenderer.enabled = true;
        c2D.enabled = true;
    }

    void OnDisable()
    {
        rb2d.gravityScale = 1;
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        if(target.tag == "Player")
        {
            target.GetComponentInParent<IDamageable>().TakeDamage(1, this, "Undertaker_Coffin");
        }
        if(target.gameObject.layer == 8 )
        {
            // Zeroed gravity keeps it where it landed; OnDisable restores gravity 1 for the next
            // use.
            rb2d.velocity = new Vector2(0, 0);
            rb2d.gravityScale = 0;
            AudioController.instance.PlayFX(audioClip);
            anim.SetInteger("AnimState", 1);
            master.BurstOutOfCoffin(transform.position);
        }
    }
    /// <summary>
    /// Empty, so damaging the player does not remove the coffin.
    /// </summary>
    public void DeactivationCallback()
    {

    }

    public IEnumerator DeactivateMyself()
    {
        sRenderer.enabled = false;
        c2D.enabled = false;
        yield return new WaitForSeconds(2);
        gameObject.SetActive(false);
    }
    
}
