/*
 * Runs a boss that, while grounded and idle, starts a boomerang throw with animation state 1;
 * ThrowBoomerang launches it and makes the boss hittable until BoomerangHasReturned makes it
 * invincible again. A hit makes it jump across the arena, dropping knives from the pool at set
 * points, and when it lands it turns around and the next jump uses the other knife pattern. The
 * flags hitByPlayer, waitingForBoomerang, throwingBoomerang, startingJump, jumping and landing
 * keep one action at a time; StartJump only plays animation state 2, and the upward force comes
 * when Jump is called.
 */
using UnityEngine;

public class Don_Master : Boss {

    public GameObject boomerang;
    public ObjectPool knifePool;
    public AudioClip jumpClip;
    public float jumpForce = 100;
    Transform boomerangSpawn;
    Boomerang boomScript;

    

    bool hitByPlayer, waitingForBoomerang, throwingBoomerang, startingJump, jumping, landing, knifeReady = true;
    bool knifePat1 = true, useLaugh1 = true;
    int knifeCount;
    float knifePoint;
    
    protected override void Start()
    {
        base.Start();
        statUpdate = PermanentStatTracker.DefeatedDon;
        TurnAround();
        boomerangSpawn = transform.FindChild("BoomerangSpawn");
        boomScript = boomerang.GetComponent<Boomerang>();
        ScoreManager.Instance.levelClearTime += 10 * health;
    }

    void Update()
    {
        if (!targetAcquired)
        {
            return;
        }
        // Facing is read from the sign of the x scale each frame, so it follows whatever flips the
        // sprite.
        facingRight = transform.localScale.x > 0f ? true : false;
        grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
        if (grounded && landing)
        {
            knifeCount = 0;
            knifePat1 = !knifePat1;
            landing = false;
            jumping = false;
            Idle();
            TurnAround();
        }
        else
        {
            if (hitByPlayer && !waitingForBoomerang && !jumping && !startingJump)
            {
                StartJump();
            }
            if (jumping)
            {
                transform.Translate(new Vector3((facingRight ? moveSpeed : -moveSpeed) * Time.deltaTime, 0, 0));
                // Compares distances from x = -10, so for positions above -10 this fires when x is
                // within 0.1 of knifePoint; x 3.45 against knifePoint 3.5 gives 13.45 and 13.5, a
                // gap of 0.05.
                if (Mathf.Abs(Mathf.Abs(transform.position.x + 10.0f) - Mathf.Abs(knifePoint + 10.0f)) < 0.1f && knifeReady)
                {
                    knifeReady = false;
                    ThrowKnife();
                }
                // Falling marks the landing; the next grounded frame resets the knife count and
                // swaps the pattern.
                if (GetComponent<Rigidbody2D>().velocity.y < 0)
                {
                    landing = true;
                    hitByPlayer = false;
                    anim.SetInteger("AnimState", 3);
                }
            }
            if (grounded && !waitingForBoomerang && !hitByPlayer && !throwingBoomerang)
            {
                StartThrowingBoomerang();
            }
        }
    }

    void StartJump()
    {
        startingJump = true;
        SetAnimState(2);
    }
    public void Jump()
    {
        startingJump = false;
        jumping = true;
        rb2d.AddForce(new Vector2(0, jumpForce));
        PlayVox(jumpClip);
    }

    void StartThrowingBoomerang()
    {
        throwingBoomerang = true;
        SetAnimState(1);
    }
    void ThrowBoomerang()
    {
        invincible = false;
        waitingForBoomerang = true;
        throwingBoomerang = false;
        boomerang.transform.position = boomerangSpawn.position;
        boomerang.transform.rotation = boomerangSpawn.rotation;
        if(!facingRight)
        {
            boomScript.TurnAround();
        }
        Idle();
        boomerang.SetActive(true);
    }
    public void BoomerangHasReturned()
    {
        invincible = true;
        waitingForBoomerang = false;
    }
    void ThrowKnife()
    {
        bool lastThrow = false;
        // Pattern 1 spawns knives on counts 0 to 2 and none at 3, so three knives; pattern 2
        // spawns four.
        if (knifePat1)
        {
            if (knifeCount == 3) { lastThrow = true; }
        }
        else
        {
            if (knifeCount == 4) { lastThrow = true; }
        }
        // Each throw moves the next throw point 2 units ahead in the facing direction.
        if (facingRight)
        {
            knifePoint = transform.position.x + 2.0f;
        }
        else
        {
            knifePoint = transform.position.x - 2.0f;
        }
        knifeCount++;
        if (!lastThrow)
        {
            GameObject myKnife = knifePool.GetPooledObject();
            myKnife.transform.position = transform.position;
            myKnife.transform.rotation = transform.rotation;
            myKnife.SetActive(true);
        }
        knifeReady = true;

    }

    protected override void HurtByPlayer()
    {
        base.HurtByPlayer();
        hitByPlayer = true;
        // Sets the first throw point ahead of the boss, 2.5 units for pattern 1 and 1.5 for
        // pattern 2.
        if (knifePat1)
        {
            if (facingRight)
            {
                knifePoint = transform.position.x + 2.5f;
            }
            else
            {
                knifePoint = transform.position.x - 2.5f;
            }
        }
        else
        {
            if (facingRight)
            {
                knifePoint = transform.position.x + 1.5f;
            }
            else
            {
                knifePoint = transform.position.x - 1.5f;
            }
        }
    }

    protected override void Death()
    {
        // Disabled before base.Death, so the body's collider stops taking contacts during the
        // death sequence.
        GetComponent<Collider2D>().enabled = false;
        base.Death();
    }

    protected override void Celebrate()
    {
        if (!alive)
        {
            return;
        }
        // Alternates between the first two celebration clips on each call.
        int i = useLaugh1 ? 0 : 1;
        PlayVox(celebrationSounds[i]);
        useLaugh1 = !useLaugh1;
    }
}
