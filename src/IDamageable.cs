/*
 * Takes damage by amount, with the source object and its name.
 */
using UnityEngine;

public interface IDamageable
{
	void TakeDamage(int amt, IDamageSource dmgSrc, string srcName);
}
