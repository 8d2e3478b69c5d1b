/*
 * Button hook that starts a new game at its configured difficulty through mainMenu.
 */
using UnityEngine;

public class NewGameButton : MonoBehaviour
{
	public Difficulty difficulty;
	public MainMenu mainMenu;

	public void OnButtonPressed()
	{
		mainMenu.StartNewGame(difficulty);
	}
}
