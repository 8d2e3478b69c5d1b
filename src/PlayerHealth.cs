using UnityEngine;
using System.Collections;

public class PlayerHealth : MonoBehaviour, IDamageable
{
	public float invincibleTime = 1.5f;

	[HideInInspector]
	public int currentHealth;
	[HideInInspector]
	public bool engagedWithBoss;
	/// <summary>
	/// Set by the boss the player is fighting; called whenever the player is hurt during the fight.
	/// </summary>
	public System.Action BossCelebration;

	PlayerController player;
	SpriteRenderer sRender;
	bool invincible;

	void Start()
	{
		player = GetComponent<PlayerController>();
		sRender = GetComponent<SpriteRenderer>();
		currentHealth = ItemsInventory.instance.maxHealth;
	}

	public void TakeDamage(int amt, IDamageSource dmgSrc, string srcName)
	{
		if (invincible || !player.alive)
		{
			return;
		}
		dmgSrc.DeactivationCallback();
		currentHealth -= amt;

		if (Options.instance != null && Options.instance.VibrationIsEnabled)
		{
			Handheld.Vibrate();
		}
		if (engagedWithBoss && BossCelebration != null)
		{
			BossCelebration();
		}

		if (currentHealth <= 0)
		{
			currentHealth = 0;
			player.KillPlayer(srcName);
		}
		else
		{
			MakeInvincible(invincibleTime);
		}
	}

	/// <summary>
	/// Hits are ignored, and the player blinks, for that many seconds (after a hit, fire water).
	/// </summary>
	public void MakeInvincible(float seconds)
	{
		StopAllCoroutines();
		StartCoroutine(Invincibility(seconds));
	}

	/// <summary>
	/// Tutorial only: puts a falling player back where they last stood and explains why.
	/// </summary>
	public void SavePlayerFromFalling()
	{
		player.ReturnToSafety();
		Tutorial.instance.ShowPlayerSavedMessage();
	}

	IEnumerator Invincibility(float seconds)
	{
		invincible = true;
		for (float t = 0; t < seconds; t += 0.1f)
		{
			sRender.enabled = !sRender.enabled;
			yield return new WaitForSeconds(0.1f);
		}
		sRender.enabled = true;
		invincible = false;
	}
}
