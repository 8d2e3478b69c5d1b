/*
 * Declares a single parameterless callback that a damage source implements.
 */
using UnityEngine;

public interface IDamageSource
{
	void DeactivationCallback();
}
