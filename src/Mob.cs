/*
 * Base class for animated walkers: subclasses call Move or Idle, which translate along the facing
 * direction and set the Animator's "AnimState" integer, skipping the call when the state is
 * unchanged.
 */
using UnityEngine;

public abstract class Mob : MonoBehaviour {

	public int anim_IdleState = 0;

	public float moveSpeed = 1.0f;
	public int anim_MoveState = 1;
	[HideInInspector]
	public bool facingRight = true;

	protected Animator anim;
	private int lastAnimState;

	protected virtual void Start () {
		anim = GetComponent<Animator>();
	}
	
	protected virtual void Move () {
		transform.Translate ((facingRight ? Vector2.right : -Vector2.right) * moveSpeed * Time.deltaTime);
		SetAnimState (anim_MoveState);
	}

	protected virtual void Idle () {
		SetAnimState (anim_IdleState);
	}

	public virtual void TurnAround () {
		// Negating the x scale mirrors the sprite, while y and z are forced to 1.
		transform.localScale = new Vector3(-transform.localScale.x, 1.0f, 1.0f);
		facingRight = !facingRight;
	}

	protected void SetAnimState(int newAnimState) {
		if (lastAnimState != newAnimState) {
			anim.SetInteger ("AnimState", newAnimState);
			lastAnimState = newAnimState;
		}
	}
}
