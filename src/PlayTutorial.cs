/*
 * Sets the tutorial flag, starts an Easy game and opens the new-game panel, which then loads the
 * Loading scene.
 */
using UnityEngine;

public class PlayTutorial : MonoBehaviour
{
	public MainMenu mainMenu;

	public void LoadTutorial()
	{
		Options.instance.PlayTutorial = true;

		ScoreManager.Instance.StartNewGame(Difficulty.Easy);

		mainMenu.OpenNewGamePanel();
	}
}
