/*
 * A pooled bomb that explodes after its fuse or when touched by an explosion, handing the blast to
 * one reusable explosion object it creates in Awake. BlowUp hides and freezes the bomb rather than
 * disabling it, and OnDisable restores those settings so the pooled object starts fresh on its
 * next use.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour {

    public GameObject explosion;
    public int bombDmg = 1;
    public float expForce = 250.0f, fuseTime = 3.0f;
    Animator anim;
    SpriteRenderer sRenderer;
    Rigidbody2D rb2d;
    Collider2D c2d;
    Explosion expScript;
    GameObject myExplosion;

    /// <summary>
    /// Cleared by BlowUp, so a fuse still running cannot set off a second blast.
    /// </summary>
    bool canExplode = true;

    void Awake()
    {
        anim = GetComponent<Animator>();
        sRenderer = GetComponent<SpriteRenderer>();
        rb2d = GetComponent<Rigidbody2D>();
        c2d = GetComponent<Collider2D>();
        myExplosion = Instantiate(explosion);
        expScript = myExplosion.GetComponent<Explosion>();
        expScript.master = this;
        myExplosion.SetActive(false);
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        StartCoroutine(BurnTheFuse());
    }
    void OnDisable()
    {
        canExplode = true;
        sRenderer.enabled = true;
        c2d.enabled = true;
        rb2d.gravityScale = 1;
    }

    IEnumerator BurnTheFuse()
    {
        // With the default fuseTime of 3 s the blast comes 3.2 s after activation, the last 0.2 s
        // showing animation state 1.
        yield return new WaitForSeconds(fuseTime);
        anim.SetInteger("AnimState", 1);
        yield return new WaitForSeconds(0.2f);
        if(canExplode)
        {
            BlowUp();
        }
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Explosion")
        {
            StopCoroutine(BurnTheFuse());
            BlowUp();
        }
    }

    public void BlowUp()
    {
        canExplode = false;
        myExplosion.transform.position = transform.position;
        myExplosion.transform.rotation = Quaternion.identity;
        expScript.dmgAmt = bombDmg;
        expScript.explosiveForce = expForce;
        expScript.sourceName = "Bill";
        myExplosion.SetActive(true);
        sRenderer.enabled = false;
        rb2d.gravityScale = 0;
        c2d.enabled = false;
    }
    public void DeactivateBomb()
    {
        gameObject.SetActive(false);
    }
}
