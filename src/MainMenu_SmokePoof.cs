/*
 * Animates one smoke puff. On each enable it resets to opaque white and starts drifting up by
 * deltaY while fading toward transparent. It deactivates itself after 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenu_SmokePoof : MonoBehaviour
{
	public float deltaY = 0.5f;

	SpriteRenderer sRenderer;
	Vector3 lerpTarget;


	void Awake()
	{
		sRenderer = GetComponent<SpriteRenderer>();
	}

	void OnEnable()
	{
		lerpTarget = new Vector3(transform.position.x, transform.position.y + deltaY, transform.position.z);
		sRenderer.color = Color.white;

		StartCoroutine(RemoveMyself());
	}

	void Update()
	{
		// Lerping from the current value by Time.deltaTime each frame eases out, so the puff never
		// fully reaches the target height or full transparency within the 2 seconds.
		transform.position = Vector3.Lerp(transform.position, lerpTarget, Time.deltaTime);

		sRenderer.color = Color.Lerp(sRenderer.color, Color.clear, Time.deltaTime);
	}

	IEnumerator RemoveMyself()
	{
		yield return new WaitForSeconds(2f);

		gameObject.SetActive(false);
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}
}
