/*
 * Ten seconds after this object starts, loads the EndLevel scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameOver : MonoBehaviour 
{
	void Start()
	{
		StartCoroutine(ReloadLevel());
	}

	IEnumerator ReloadLevel()
	{
		yield return new WaitForSeconds(10f);
		SceneManager.LoadScene("EndLevel");
	}
}
