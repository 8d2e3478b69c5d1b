/*
 * Runs a boss that readies pickaxe throws while the player is engaged. After each hit or taunt he
 * hops up and, on landing, spins in a timed tornado that moves him, knocks the player back on
 * contact and may throw one pickaxe halfway through. Ground state is only sampled on the frame
 * after one in which the body moved downward, and Celebrate and TakeDamage clear grounded, so the
 * hop must come down before the tornado starts. Health reaching 0 only clears alive; Death runs
 * once he is grounded afterward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Moody_Master : Boss {

    public ObjectPool pickaxes;
    public float nadoForceX = 20f, nadoForceY = 250f;

    Transform pickSpawn;
    bool nadoing, celebrating, needsGroundCheck, hitByPlayer, dying, canThrowPickaxe = true;
    int nadoThrowChance;

    protected override void Start()
    {
        base.Start();
        statUpdate = PermanentStatTracker.DefeatedMoody;
        facingRight = false;
        pickSpawn = transform.Find("PickSpawn");

        // Runs after base.Start has set health, so Hard (5 health) adds 25.
        ScoreManager.Instance.levelClearTime += 5 * health;
    }

    protected override void BeginBattle()
    {
        base.BeginBattle();
        ReadyPickaxe();
    }

    void Update()
    {
        if (dying) { return; }

        if (needsGroundCheck)
        {
            needsGroundCheck = false;
            grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
        }

        if (rb2d.velocity.y < 0)
        {
            needsGroundCheck = true;
        }


        if (!alive || !targetAcquired)
        {
            if (!alive && grounded && !dying)
            {
                dying = true; //needed so we don't run the method over and over
                Death();
                grounded = false; //needed to ensure he doesn't try to do Moody Nado afterwards.
            }
            return;
        }

        // canThrowPickaxe starts true and is set again only at the end of each tornado, so one
        // throw is readied per cycle, and none while a hit is pending.
        if (canThrowPickaxe)
        {
            ReadyPickaxe();
        }


        if (celebrating || hitByPlayer)
        {
            if (grounded)
            {
                celebrating = false;
                hitByPlayer = false;
                MoodyNado();
            }
        }

        if (nadoing)
        {
            Move();
        }
    }

    public void MoodyNado()
    {
        nadoing = true;
        invincible = true;
        StartCoroutine(NadoTime());
        // Integer Range(0, 2) yields 0 or 1, so the mid-tornado throw happens about half the time.
        nadoThrowChance = Random.Range(0, 2);
    }

    void ReadyPickaxe()
    {
        if (!hitByPlayer)
        {
            canThrowPickaxe = false;
            SetAnimState(2);
        }
    }
    public void ThrowPickaxe()
    {
        GameObject myPick = pickaxes.GetPooledObject();
        myPick.transform.position = pickSpawn.position;
        myPick.transform.rotation = transform.rotation;

        Pickaxe pickScript = myPick.GetComponent<Pickaxe>();
        if (!facingRight)
        {
            pickScript.TurnAround();
        }
        // The pickaxe draws at sorting order 1 during a tornado and -1 otherwise.
        if (nadoing)
        {
            myPick.GetComponent<Renderer>().sortingOrder = 1;
        }
        else
        {
            myPick.GetComponent<Renderer>().sortingOrder = -1;
        }
        myPick.SetActive(true);
    }

    protected override void Celebrate()
    {
        PlayVox(celebrationSounds[0]);
        if (!nadoing && !hitByPlayer)
        {
            invincible = true;
            celebrating = true;
            grounded = false;
            SetAnimState(3);
            rb2d.AddForce(new Vector2(0, 200));
        }
    }

    protected override void OnTriggerEnter2D(Collider2D target)
    {
        base.OnTriggerEnter2D(target);
        // Touching the player mid-tornado bounces them, with the x force reversed when he faces
        // right.
        if (target.tag == "Player" && nadoing)
        {
            Vector3 explodeNado = new Vector3(); //we have to make a new one to avoid changing the serialized value of nadoForceX
            explodeNado.x = facingRight ? -nadoForceX : nadoForceX;
            explodeNado.y = nadoForceY;
            player.BouncePlayer(explodeNado, "Moody");
        }
    }
    public override void TakeDamage(int amt, IDamageSource dmgSrc, string sourceName)
    {
        if (invincible)
        {
            return;
        }
        dmgSrc.DeactivationCallback();
        ScoreManager.Instance.shotsHit++;
        health--;
        if (AdRewardsManager.bulletsDoExtraDamage) { health--; }
        hitByPlayer = true;
        grounded = false;
        rb2d.AddForce(new Vector2(0, 200));
        HurtByPlayer();
        // Death is deferred to Update, which runs it once he is grounded.
        if (health <= 0)
        {
            alive = false;
        }
    }

    IEnumerator NadoTime()
    {
        // A 2 s spin, for example, waits 1 s, may throw, then waits 1 s more.
        float seconds = Random.Range(1.5f, 3.0f);
        yield return new WaitForSeconds(seconds / 2);
        if (nadoThrowChance == 0)
        {
            ThrowPickaxe();
        }
        yield return new WaitForSeconds(seconds / 2);
        Idle();
        nadoing = false;
        canThrowPickaxe = true;
        invincible = false;
        // Range(1, 3) yields 1 or 2, so he turns around about half the time.
        if (Random.Range(1, 3) == 1)
        {
            TurnAround();
        }
    }
}
