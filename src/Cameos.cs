/*
 * Plays random idle actions on an Animator. Every 5 to 10 seconds it picks an action from 1 to 3
 * and writes it to AnimState for a single frame, then puts AnimState back to 0 until the next
 * pick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cameos : MonoBehaviour
{
	Animator anim;
	int whatToDo;
	bool busy = true;
	int[] priorDecisions = new int[2];

	void Start()
	{
		anim = GetComponent<Animator>();

		StartCoroutine(ResetBusy());
	}

	void Update()
	{
		if (!busy)
		{
			busy = true;
			whatToDo = GetNextDecision();

			anim.SetInteger("AnimState", whatToDo);

			StartCoroutine(ResetBusy());
		}
		else
			anim.SetInteger("AnimState", 0);
	}

	int GetNextDecision()
	{
		int tempWhatToDo = Random.Range(1, 4);

		int repeats = 0;
		for (int i = 0; i < priorDecisions.Length; i++)
		{
			if (priorDecisions[i] == tempWhatToDo)
				repeats++;
		}

		// If both stored prior picks equal the new one (for example 2, 2 and then 2), it moves to
		// the next value and wraps 3 to 1. The array starts as zeros, so the first two picks never
		// count as repeats.
		if (repeats >= 2)
		{
			tempWhatToDo++;

			if (tempWhatToDo > 3)
				tempWhatToDo = 1;
		}

		priorDecisions[0] = priorDecisions[1];
		priorDecisions[1] = tempWhatToDo;

		return tempWhatToDo;
	}

	IEnumerator ResetBusy()
	{
		// The integer overload of Random.Range excludes the upper bound, so the wait is 5 to 10
		// whole seconds.
		yield return new WaitForSeconds(Random.Range(5, 11));

		busy = false;
	}
}
