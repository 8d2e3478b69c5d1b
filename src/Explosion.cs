using UnityEngine;
using System.Collections;

/// <summary>
/// A blast that hurts and throws the player once, then goes out and hands its bomb (if any) back
/// to the pool. Its object is tagged Explosion, which sets off bombs it touches.
/// </summary>
public class Explosion : MonoBehaviour, IDamageSource {

    public Bomb master;
    public int dmgAmt = 1;
    public float explosiveForce = 250.0f;
    // Bill's own blast when he is hit sets no name; bombs and safes set theirs.
    public string sourceName = "Bill";
    bool hitPlayer;

    void OnEnable()
    {
        hitPlayer = false;
        StartCoroutine(BurnOut());
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player" && !hitPlayer)
        {
            hitPlayer = true;
            // Thrown away from the centre of the blast and upward.
            float side = target.transform.position.x < transform.position.x ? -1 : 1;
            target.GetComponentInParent<PlayerController>().BouncePlayer(new Vector3(side * explosiveForce, explosiveForce, 0), sourceName);
            target.GetComponentInParent<IDamageable>().TakeDamage(dmgAmt, this, sourceName);
        }
    }

    public void DeactivationCallback()
    {
    }

    IEnumerator BurnOut()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
        if (master != null)
        {
            master.DeactivateBomb();
        }
    }
}
