// Stand-in for the game's Android Java plugin, reached through AndroidJavaClass.CallStatic.
// Billing answers unpaid: a payment request is recorded and completes nothing. The answer to the
// rating prompt comes only from a caller's AnswerRatingPrompt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[AndroidJavaStandIn]
public static class JavaPluginStandIn
{
	public static readonly List<string> Payments = new List<string>();
	public static readonly List<string> Log = new List<string>();
	public static int RatingPrompts;
	public static int Shares;

	static Dictionary<string, string> catalogue;

	public static string getProductInformation(string productID)
	{
		if (catalogue == null)
			catalogue = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "JavaPlugin", "catalogue.txt"))
				.Where(line => line.Length > 0 && !line.StartsWith("#"))
				.ToDictionary(line => line.Split('|')[0]);
		string info;
		return catalogue.TryGetValue(productID, out info) ? info : "#ERROR|#ERROR|#ERROR|#ERROR";
	}

	public static void initiatePaymentRequest(string productID)
	{
		Payments.Add(productID);
	}

	public static void log(string message)
	{
		Log.Add(message);
		Console.WriteLine(message);
	}

	public static void promptUserForRating()
	{
		RatingPrompts++;
	}

	// The player's answer to the rating prompt (a test's call stands for the tap), sent back as the
	// plugin does: a message to the object that holds the game's RatingPromptPlugin.
	public static void AnswerRatingPrompt(bool remindLater)
	{
		GameObject.Find("RatingPromptPlugin")?.SendMessage("UserRespondedToRatingPrompt", remindLater ? "true" : "false");
	}

	public static void share()
	{
		Shares++;
	}

	public static void Reset()
	{
		Payments.Clear();
		Log.Clear();
		RatingPrompts = 0;
		Shares = 0;
	}
}
