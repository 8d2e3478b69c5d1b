/*
 * Base for boss enemies: it sets health from difficulty, starts the fight the first time a
 * Player-tagged collider enters its trigger, applies damage and runs a single death sequence that
 * ends by loading the EndLevel scene. Subclasses must assign statUpdate in their own Start and
 * supply Celebrate, and may override the hooks for battle start, damage, hurt and death. On
 * engagement the player's health component is handed Celebrate as its BossCelebration callback.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;

public abstract class Boss : Mob, IDamageable {

    public int anim_HurtState;
    public AudioClip startSound, deathSound;
    public AudioClip[] celebrationSounds, hurtSounds;

    protected PermanentStatTrackerUpdate statUpdate;
    protected Collider2D losCollider;
    protected SpriteRenderer sRender;
    protected Transform groundCheck;
    protected Rigidbody2D rb2d;
    protected PlayerController player;
    protected bool grounded, invincible, targetAcquired;
    protected abstract void Celebrate();

    protected bool alive = true;
    bool deathStarted;
    protected int health = 5;

    protected delegate void PermanentStatTrackerUpdate();

    protected override void Start()
    {
        base.Start();
        losCollider = transform.FindChild("LOSCollider").GetComponent<Collider2D>();
        groundCheck = transform.FindChild("GroundCheck");
        sRender = GetComponent<SpriteRenderer>();
        rb2d = GetComponent<Rigidbody2D>();
        // Runs after the child lookups, so a subclass reading health after base.Start sees the
        // difficulty value.
        SetDifficulty();
    }
    protected virtual void SetDifficulty()
    {
        switch (ScoreManager.Instance.Difficulty)
        {
            case Difficulty.Easy:
                health = 3;
                break;
            case Difficulty.Normal:
                health = 4;
                break;
            case Difficulty.Hard:
                health = 5;
                break;
            case Difficulty.Insane:
                health = 7;
                break;
            // An unlisted difficulty keeps the field default of 5.
            default:
                break;
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        // targetAcquired makes this setup run only once per boss.
        if (other.tag == "Player" && !targetAcquired)
        {
            targetAcquired = true;
            // PlayerHealth is read from the parent of the collider that entered, PlayerController
            // from any of its ancestors.
            PlayerHealth health = other.transform.parent.GetComponent<PlayerHealth>();
            health.engagedWithBoss = true;
            health.BossCelebration = Celebrate;
            player = other.gameObject.GetComponentInParent<PlayerController>();
            losCollider.enabled = false;
            BeginBattle();
        }

        if (other.tag == "FloorDestroyer")
        {
            Death();
        }
    }
    protected virtual void BeginBattle()
    {
        PlayVox(startSound);
    }

    /// <summary>
    /// amt is ignored: each hit removes 1 health, or 2 with the ad reward flag, so 4 health drops
    /// to 2.
    /// </summary>
    public virtual void TakeDamage(int amt, IDamageSource dmgSrc, string sourceName)
    {
        if (invincible)
        {
            return;
        }
        ScoreManager.Instance.shotsHit++;
        health--;
        if (AdRewardsManager.bulletsDoExtraDamage) { health--; }
        dmgSrc.DeactivationCallback();
        if (health <= 0)
        {
            Death();
        }
        else
        {
            HurtByPlayer();
        }
    }
    
    protected virtual void HurtByPlayer()
    {
        PlayVox(hurtSounds[UnityEngine.Random.Range(0, hurtSounds.Length)]);
        SetAnimState(anim_HurtState);
        // Boss itself never clears invincible; each subclass does so in its own attack cycle.
        invincible = true;
    }
    protected virtual void Death()
    {
        // A shot or a fall can reach a boss that is already dying; its death runs once.
        if (deathStarted) { return; }
        deathStarted = true;
        alive = false;
        statUpdate();
        SetAnimState(6);
        PlayVox(deathSound);
        StartCoroutine(RemoveBoss());
    }

    protected void PlayVox(AudioClip vox)
    {
        AudioController.instance.PlayBossVox(vox);
    }
    protected virtual IEnumerator RemoveBoss()
    {
        // Ten toggles 0.2 s apart flicker the sprite for 2 s; it is then hidden and the scene
        // loads 2 s later.
        for (int i = 0; i < 10; i++)
        {
            sRender.enabled = !sRender.enabled;
            yield return new WaitForSeconds(0.2f);
        }
        sRender.enabled = false;
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("EndLevel");
    }
}
