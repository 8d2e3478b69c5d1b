/*
 * Lets an object flip direction and report whether it faces right.
 */
using UnityEngine;

public interface ITurnable
{
	void TurnAround();

	bool FacingRight();
}
