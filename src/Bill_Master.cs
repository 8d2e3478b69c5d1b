/*
 * Drives a boss that, once the player is in range, alternates bomb throws with rolls that drop a
 * bomb every 2 units of travel, or else just flips in place once a second as a dance. Whenever
 * busy is clear, Update starts the next attack with animation state 1 and drops invincibility,
 * which ThrowBomb sets again; busy clears 0.25 s after a throw or the end of a roll. A hit bumps
 * him upward, and his hurt animation or death is chosen only when he lands again, since TakeDamage
 * here never calls Death itself.
 */
using UnityEngine;
using System.Collections;

public class Bill_Master : Boss {

    public bool danceParty;
    public float hitForce = 300.0f, throwForce = 150.0f;
    public ObjectPool bombPool;
    public GameObject explosion;
    public AudioClip bombDropSound;

    bool hitByPlayer;
    bool rolling;
    bool busy;
    float rollStart;
    Transform bombSpawn;
    Collider2D rollCollider;
    GameObject myExplosion;

    protected override void Start()
    {
        base.Start();
        // Death in Boss invokes this delegate, so it must be set before any death can happen.
        statUpdate = PermanentStatTracker.DefeatedBill;
        bombSpawn = transform.FindChild("BombSpawn");
        rollCollider = transform.FindChild("RollCollider").GetComponent<Collider2D>();
        myExplosion = Instantiate(explosion);
        myExplosion.SetActive(false);

        // Runs after base.Start has set health by difficulty, so Hard (5 health) adds 50.
        ScoreManager.Instance.levelClearTime += 10 * health;
        TurnAround();

        if (danceParty)
        {
            SetAnimState(99);
            StartCoroutine(Dance());
        }
    }

    void Update()
    {
        if (!alive || danceParty)
        {
            return;
        }
        
        
        grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
        
        // Any downward motion, not only a fall caused by a hit, arms the landing check below.
        if (rb2d.velocity.y < 0)
        {
            hitByPlayer = true;
        }

        // Landing decides the outcome: with health at 0 or below Death runs, otherwise animation
        // state 4 plays.
        if (hitByPlayer && grounded)
        {
            hitByPlayer = false;
            if (health > 0)
            {
                SetAnimState(4);
            }

            else
            {
                Death();
            }
        }

        if (targetAcquired && !busy)
        {
            SetAnimState(1);
            invincible = false;
            busy = true;
        }

        if (rolling)
        {
            Move();
            // A bomb drops each time he is 2 units from rollStart, and DropBombWhileRolling then
            // resets rollStart, so from x = 5 bombs fall at 7, 9 and so on.
            if (Mathf.Abs(transform.position.x - rollStart) >= 2.0f)
            {
                DropBombWhileRolling();
            }
        }
    }

    protected override void OnTriggerEnter2D(Collider2D target)
    {
        base.OnTriggerEnter2D(target);
        if (target.tag == "Barrier" && rolling)
        {
            StopRolling();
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
        // Health is not checked here; a hit that takes it to 0 is resolved when he next lands in
        // Update.
        if (AdRewardsManager.bulletsDoExtraDamage) { health--; }
        HurtByPlayer();
    }

    protected override void HurtByPlayer()
    {
        base.HurtByPlayer();
        rb2d.AddForce(new Vector2(0, hitForce));
        myExplosion.transform.position = transform.position;
        myExplosion.transform.rotation = transform.rotation;
        myExplosion.SetActive(true);
    }

    IEnumerator Dance()
    {
        yield return new WaitForSeconds(1);
        transform.localScale = new Vector3(transform.localScale.x * -1, 1, 1);
        StartCoroutine(Dance());
    }

    public void StartRolling()
    {
        rolling = true;
        rollStart = transform.position.x;
        rollCollider.enabled = true;
        // With mass 1000 the same AddForce, such as the hitForce bump, moves him a thousandth as
        // much while rolling; StopRolling sets it back to 1.
        rb2d.mass = 1000;
    }

    void DropBombWhileRolling()
    {
        PlayVox(bombDropSound);
        GameObject myBomb = bombPool.GetPooledObjectAtPosition(transform.position, transform.rotation);
        myBomb.SetActive(true);
        rollStart = transform.position.x;
    }

    void StopRolling()
    {
        rolling = false;
        TurnAround();
        Idle();
        StartCoroutine(StallForNextBomb());
        rollCollider.enabled = false;
        rb2d.mass = 1;
    }

    IEnumerator StallForNextBomb()
    {
        yield return new WaitForSeconds(0.25f);
        busy = false;
    }

    public void ThrowBomb()
    {
        invincible = true;
        // Scales both force parts alike, so a 1.5 multiplier with throwForce 150 gives (±225,
        // 225).
        float multiplier = Random.Range(0.75f, 2.0f);
        Vector2 myForce = new Vector2((facingRight ? 1 : -1) * throwForce * multiplier, throwForce * multiplier);
        GameObject myBomb = bombPool.GetPooledObjectAtPosition(bombSpawn.position, transform.rotation);
        myBomb.SetActive(true);
        myBomb.GetComponent<Rigidbody2D>().AddForce(myForce);
        SetAnimState(2);
        StartCoroutine(StallForNextBomb());
    }

    protected override void Celebrate()
    {
        if (!invincible)
        {
            PlayVox(celebrationSounds[Random.Range(0, celebrationSounds.Length)]);
        }
    }
}
