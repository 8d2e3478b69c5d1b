/*
 * Runs the scripted tutorial level by showing message batches as the player crosses trigger zones.
 * OnTriggerEnter2D passes the zone object's name to PickMessage, which loads a batch once per
 * zone, resets msgIndex and calls ShowMessage; that freezes time and locks input until
 * CloseMessage has stepped through every message in the batch. The seven per-zone flags decide
 * whether reaching the Congrats zone shows a reminder or finishes the tutorial, and EndTutorial
 * then resets the scores and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other scripts can reach this component; a later Awake replaces it.
	/// </summary>
	public static Tutorial instance;
	public GameObject msgPanel;
	public Text msgText;
	public GameObject enemy;
	/// <summary>
	/// The current batch and the position within it; PickMessage and ShowPlayerSavedMessage replace
	/// the batch and restart msgIndex at 0.
	/// </summary>
	private string[] messages;
	private int msgIndex;
	private bool messageShouldBeShown = false;

	/// <summary>
	/// Each flag is set the first time its zone is entered, so each zone's messages show once per
	/// scene load.
	/// </summary>
	private bool welcomeMessageHasDisplayed = false;
	private bool succesfulJumpMessageHasDisplayed = false;
	private bool climbingMessageHasDisplayed = false;
	private bool robbingMessageHasDispalyed = false;
	private bool fightingMessageHasDisplayed = false;
	private bool healingMessageHasDisplayed = false;
	private bool safeMessageHasDisplayed = false;

	private bool congratsMessageHasDisplayed = false;
	/// <summary>
	/// Set only when Congrats is reached after all seven zones, so the next time the final message
	/// closes, the tutorial ends.
	/// </summary>
	private bool tutorialIsFinished;

	private void Awake()
	{
		instance = this;
	}

	private void ShowMessage(string message)
	{
		//locking the input allows the message to be dismissed without actually pressing any buttons
		InputController.inputController.InputIsLocked = true;
		msgPanel.SetActive(true);
		msgText.text = message;
		// A time scale of 0 stops time-scaled movement and physics while the panel is up.
		Time.timeScale = 0;
	}

	public void CloseMessage()
	{
		// The pre-increment moves past the message just read; for a batch of three, closing index
		// 2 makes it 3, which ends the batch.
		if (++msgIndex >= messages.Length)
		{
			if (tutorialIsFinished)
			{
				EndTutorial();
			}
			else
			{
				// If the last missing zone has now been seen, the Congrats flag is cleared, so
				// reaching that zone again shows the finishing message instead of nothing.
				if (AllMessagesHaveDisplayed())
				{
					congratsMessageHasDisplayed = false;
				}

				msgPanel.SetActive(false);
				Time.timeScale = 1;
			}

			// Input unlocks only after the whole batch, never between messages.
			InputController.inputController.InputIsLocked = false;
		}
		else
		{
			ShowMessage(messages[msgIndex]);
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// The zone's GameObject name selects the batch; unknown names and already-shown zones show
		// nothing.
		PickMessage(other.gameObject.name);
	}

	private void PickMessage(string messageTitle)
	{
		switch (messageTitle)
		{
			case "Welcome":
				if (!welcomeMessageHasDisplayed)
				{
                    messageShouldBeShown = true;
					welcomeMessageHasDisplayed = true;
					messages = new string[]
					{
						"Welcome to Train Robber Rob!\n\nThis level will teach you about the game.",
						"Touch the buttons on the bottom of the screen to move, duck, jump, and shoot.",
						"Jump from the caboose to that passenger car."
					};
				}
				break;
			case "SuccesfulJump":
				if (!succesfulJumpMessageHasDisplayed)
				{
					messageShouldBeShown = true;
					succesfulJumpMessageHasDisplayed = true;
					messages = new string[] { "Good job!  Keep going and jump to the next car." };
				}
				break;
			case "Climbing":
				if (!climbingMessageHasDisplayed)
				{
					messageShouldBeShown = true;
					climbingMessageHasDisplayed = true;
					messages = new string[] { "You can climb down into some cars.  Look for hatches on the roof to see where you can climb.  Press down when you are standing on a hatch to climb down." };
				}
				break;
			case "Robbing":
				if (!robbingMessageHasDispalyed)
				{
					messageShouldBeShown = true;
					robbingMessageHasDispalyed = true;
					messages = new string[] { "You can rob the people on the train to get more money.  Just walk up to them and wait for them to drop their loot." };
				}
				break;
			case "Fighting":
				if (!fightingMessageHasDisplayed)
				{
					messageShouldBeShown = true;
					fightingMessageHasDisplayed = true;
					messages = new string[]
					{
						"The next car has a guard on it.",
						"Trains are guarded pretty heavily.  You'll have to shoot your way past guards to keep going.",
						"This first one is pretty easy.  Make sure to duck under his shots and return fire when he turns around."
					};
					// The guard is enabled only once this zone is reached.
					enemy.SetActive(true);
				}
				break;
			case "Healing":
				if (!healingMessageHasDisplayed)
				{
					messageShouldBeShown = true;
					healingMessageHasDisplayed = true;
					messages = new string[]
					{
						"Good job!  Not all enemies are that easy.  Don't forget you can also jump over shots.",
						"Keep an eye on your health in the upper left corner of the screen.  If you take damage you can regain health by picking up whiskey.",
						"Climb down this ladder and rob the hobo inside the box car.  He'll drop whiskey for you.",
						"Hobos sometimes drop tnt or firewater.  They never carry loot, but they can be really helpful."
					};
				}
				break;
			case "Safes":
				if (!safeMessageHasDisplayed)
				{
					messageShouldBeShown = true;
					safeMessageHasDisplayed = true;
					// One TNT is granted here, once, along with the safe messages.
					ItemsInventory.instance.AddTNT(1);
					messages = new string[]
					{
                        "Sometimes you'll come across safes.  Safes contain a lot of loot.",
						"Right now you can only use tnt to blow open safes.  Blowing up a safe only gives you half the loot inside.",
						"You can buy safe cracker kits at the general store.  This will allow you to collect more loot from safes.",
						"Make sure you always have some tnt though.  You don't want to have to leave a safe behind.",
						"You can buy tnt in the general store or get it from hobos.  We'll give you this first one for free.  Stay clear of the blast!"
					};
				}
				break;
			case "Congrats":
				if (!congratsMessageHasDisplayed)
				{
					messageShouldBeShown = true;
					congratsMessageHasDisplayed = true;

					// Reaching this zone early shows a reminder and leaves tutorialIsFinished
					// false; CloseMessage can later re-arm the zone.
					if (!AllMessagesHaveDisplayed())
					{
						messages = new string[] { "You missed part of the tutorial!  Remember to climb down in all the cars you can." };
					}
					else
					{
						tutorialIsFinished = true;
						messages = new string[] { "Congratulations!  You have finished the tutorial.  If you want to replay this tutorial, go to options and select Play Tutorial.  Good luck!" };
					}
				}
				break;
		}

		if (messageShouldBeShown)
		{
			messageShouldBeShown = false;

			// Restarts at the first message; any batch still open is replaced.
			msgIndex = 0;
			ShowMessage(messages[0]);
		}
	}

	private bool AllMessagesHaveDisplayed()
	{
		// Checks only the seven zone flags; Congrats is excluded.
		return welcomeMessageHasDisplayed &&
            succesfulJumpMessageHasDisplayed &&
            climbingMessageHasDisplayed &&
            robbingMessageHasDispalyed &&
            fightingMessageHasDisplayed &&
            healingMessageHasDisplayed &&
            safeMessageHasDisplayed;
	}

	/// <summary>
	/// Shows one message without touching the zone flags; closing it goes through CloseMessage like
	/// any other batch.
	/// </summary>
	public void ShowPlayerSavedMessage()
	{
		messages = new string[] { "Since this is the tutorial we won't let you die here.  Normally you would have just lost a life and have to restart the level." };
		msgIndex = 0;
		ShowMessage(messages[0]);
	}

	private void EndTutorial()
	{
		ScoreManager.Instance.gameOver = true;
		ScoreManager.Instance.ResetScores();
		Options.instance.PlayTutorial = false;
		Options.instance.TutorialHasBeenCompleted = true;
		AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("Completed_Tutorial", 100f);
		// Time scale is global and persists across scene loads, so it is restored to 1 before the
		// main menu loads.
		Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
	}
}
