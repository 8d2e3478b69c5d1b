/*
 * Keeps lifetime gameplay counters, high scores and cause-of-death tallies in static collections,
 * saves them with BinaryFormatter to PermanentStatTracker.dat under
 * Application.persistentDataPath, and turns them into achievement reports through
 * AchievementsAndLeaderboardPlugin. The static constructor loads the file and batches every
 * achievement the loaded totals already earn, so loading happens on first use of the tracker.
 * Gameplay events go through RecordStat. Milestone hits are reported immediately, most of them
 * with a save at once, while fractional progress is added to a batch that EndLevel fills,
 * processes and then saves. A file that fails to read as the current class is reread as the older
 * flat class and converted, and if that also fails, empty data is used. The counters also decide
 * when to prompt for an app rating.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

//Basically generic SaveFile, but can't modify it as it directly corresponds to SP and is unserialized 
//this is serialized and will be ok with a player updatimg the app. Any variables you add to this must have a default value
//in the dictionaries or bools or ints, so that is they are missing from the loaded save file they will load as that default value
[Serializable]
class PermanentStatTrackerData {
	/// <summary>
	/// Filled by Save from the tracker's static dictionary and copied back by Load; a stat that was
	/// never recorded has no key and reads as 0 through GetStat.
	/// </summary>
	public Dictionary<Stats, int> stats = new Dictionary<Stats, int>();
	public Dictionary<string, int> highscores = new Dictionary<string, int>();
	public Dictionary<string, int> causeOfDeath = new Dictionary<string, int>();
	public List<string> recentCODs = new List<string>();
	/// <summary>
	/// Load copies this value unconditionally, so when both deserialization attempts fail and a
	/// fresh instance is used, the tracker's threshold becomes 0 instead of its initializer of 25.
	/// </summary>
	public int nextPromptForRating = 0;
	public bool doNotPromptForRating = false;

	/// <summary>
	/// Used by Save and as the last fallback in DeserializeDataObject, leaving every collection
	/// empty.
	/// </summary>
	public PermanentStatTrackerData() {
	}

	//converts a save in the old format into the current one
	public PermanentStatTrackerData(PermanentStatTrackerData_1 data) {
		// Add is called on a freshly created, empty dictionary, so each key appears once; the old
		// format has no high scores, causes of death, recent causes or LampsShot, which therefore
		// stay empty or absent.
		stats.Add(Stats.PeopleRobbed, data.peopleRobbed);
		stats.Add(Stats.ShotsFired, data.shotsFired);
		stats.Add(Stats.EnemiesKilled, data.enemiesKilled);
		// The cast truncates toward zero, so a saved loot of 1234.9 becomes 1234.
		stats.Add(Stats.AllTimeLoot, (int)data.loot);
		stats.Add(Stats.Deaths, data.deaths);
		stats.Add(Stats.TrainsRobbed, data.trainsRobbed);
		stats.Add(Stats.TimesPlayerDefeated_Don, data.timesPlayerDefeatedDon);
		stats.Add(Stats.TimesPlayerDefeated_Moody, data.timesPlayerDefeatedMoody);
		stats.Add(Stats.TimesPlayerDefeated_Bill, data.timesPlayerDefeatedBill);
		stats.Add(Stats.TimesPlayerDefeated_Undertaker, data.timesPlayerDefeatedUndertaker);
		stats.Add(Stats.FirewaterDrunk, data.firewaterDrunk);
		stats.Add(Stats.WhiskeyDrunk, data.whiskeyDrunk);
		stats.Add(Stats.SafesBlownUp, data.safesBlownUp);
		stats.Add(Stats.LocksPicked, data.locksPicked);
		nextPromptForRating = data.nextPromptForRating;
		doNotPromptForRating = data.doNotPromptForRating;
	}
}

//needed to convert the saves over to new version of serialization
[Serializable]
class PermanentStatTrackerData_1 {
	/// <summary>
	/// BinaryFormatter stores fields by name, so these names and types describe what older save
	/// files contain; DeserializeDataObject reads such a file into this class and then converts it.
	/// </summary>
	public int peopleRobbed = 0;
	public int shotsFired = 0;
	public int enemiesKilled = 0;
	public float loot = 0;
	public int deaths = 0;
	public int trainsRobbed = 0;
	public int timesPlayerDefeatedDon = 0;
	public int timesPlayerDefeatedMoody = 0;
	public int timesPlayerDefeatedBill = 0;
	public int timesPlayerDefeatedUndertaker = 0;
    public int firewaterDrunk = 0;
    public int whiskeyDrunk = 0;
    public int safesBlownUp = 0;
    public int locksPicked = 0;
    public int nextPromptForRating = 0;
    public bool doNotPromptForRating = false;
}
/// <summary>
/// All state is static and shared by every caller; the static constructor runs once, before the
/// first access to any member.
/// </summary>
public static class PermanentStatTracker {
	//dictionary of tracked stats
	static Dictionary<Stats, int> stats = new Dictionary<Stats, int>();

	/// <summary>
	/// Looked up by name in GetHighScore, where a missing name reads as 0; Save and Load round-trip
	/// it.
	/// </summary>
	static Dictionary<string, int> highscores = new Dictionary<string, int>();
	
	/// <summary>
	/// Lifetime count per cause string, incremented by ReportDeath and scanned by
	/// GetAllTimeCommmonCOD.
	/// </summary>
	static Dictionary<string, int> causeOfDeath = new Dictionary<string, int>();
	/// <summary>
	/// Once ten are stored, ReportDeath removes index 0, the oldest entry, before appending, so the
	/// list stays in arrival order with at most ten entries.
	/// </summary>
	static List<string> recentCODs = new List<string>(); //stores the 10 most recent causes of Death for better tracking

    //keeps track of when to prompt the user for an app review.
    static int nextPromptForRating = 25;
    /// <summary>
    /// Once true, ShouldUserBePromptedForAppRating returns false whatever the stats are.
    /// </summary>
    static bool doNotPromptForRating = false;

    static int don_NumberOfDefeats;
    static int moody_NumberOfDefeats;
    static int bill_NumberOfDefeats;
    static int undertaker_NumberOfDefeats;

    /// <summary>
    /// Load must run first because CheckForAllAchievements reads the loaded stats; the achievements
    /// it adds to the batch are sent when EndLevel calls ProcessBatch.
    /// </summary>
    static PermanentStatTracker() {
        Load();
        CheckForAllAchievements();
	}

	//File path for the serialized object is stored at Application.persistentDataPath/PermanentStatTracker.dat
	static void Save() {
		BinaryFormatter bf = new BinaryFormatter();
		// File.Create replaces any existing save, so every call writes the full current state
		// rather than appending.
		FileStream file = File.Create(Application.persistentDataPath + "/PermanentStatTracker.dat");

		// The static collections are copied entry by entry into a new data object, which is the
		// only thing serialized.
		PermanentStatTrackerData data = new PermanentStatTrackerData();
		if (stats.Count != 0) {
			foreach (KeyValuePair<Stats, int> stat in stats) {
				data.stats.Add(stat.Key, stat.Value);
			}
		}

		if (highscores.Count != 0) {
			foreach (KeyValuePair<string, int> highscore in highscores) {
				data.highscores.Add(highscore.Key, highscore.Value);
			}
		}

		if (causeOfDeath.Count != 0) {
			foreach (KeyValuePair<string, int> reason in causeOfDeath) {
				data.causeOfDeath.Add(reason.Key, reason.Value);
			}
		}

		if (recentCODs.Count != 0) {
			for (int i = 0; i < recentCODs.Count; i++) {
				data.recentCODs.Add(recentCODs[i]);
			}
		}

        data.nextPromptForRating = nextPromptForRating;
        data.doNotPromptForRating = doNotPromptForRating;


        bf.Serialize(file, data);
		file.Close();

	}

	/// <summary>
	/// Add throws on a duplicate key, so this relies on Load running once against empty
	/// collections, as it does from the static constructor.
	/// </summary>
	static void Load () {
		// Without a save file nothing changes: the collections stay empty and nextPromptForRating
		// keeps its initializer of 25.
		if (File.Exists(Application.persistentDataPath + "/PermanentStatTracker.dat")) {
			//get data from the file
			PermanentStatTrackerData data = DeserializeDataObject();

			//store the data where the game can use it
			if (data.stats.Count != 0) {
				foreach (KeyValuePair<Stats, int> stat in data.stats) {
					stats.Add(stat.Key, stat.Value);
				}
			}

			if (data.highscores.Count != 0) {
				foreach (KeyValuePair<string, int> highscore in data.highscores) {
					highscores.Add(highscore.Key, highscore.Value);
				}
			}

			if (data.causeOfDeath.Count != 0) {
				foreach (KeyValuePair<string, int> reason in data.causeOfDeath) {
					causeOfDeath.Add(reason.Key, reason.Value);
				}
			}

			for (int i = 0; i < data.recentCODs.Count; i++) {
				recentCODs.Add(data.recentCODs[i]);
			}

            nextPromptForRating = data.nextPromptForRating;
            doNotPromptForRating = data.doNotPromptForRating;
		}
	}

	/// <summary>
	/// Returns an object on every path past File.Open: one read in the current format, an
	/// old-format file converted, or an empty instance.
	/// </summary>
	static PermanentStatTrackerData DeserializeDataObject() {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Open(Application.persistentDataPath + "/PermanentStatTracker.dat", FileMode.Open);
		PermanentStatTrackerData data;

		try {
			// If the file holds a different type, such as PermanentStatTrackerData_1, the cast
			// throws and control moves to the catch.
			data = (PermanentStatTrackerData)bf.Deserialize(file);
		}
		catch (Exception e) {
			Debug.Log(e);

			//may be from updated version of the file that the BinaryFormatter wasn't prepared for
			//try deserializing as the old file type.

			try {
				// The failed attempt has already consumed bytes, so the stream is rewound before
				// reading again.
				file.Seek(0, SeekOrigin.Begin);
				// The as cast yields null for any other type; the converting constructor then
				// throws on the null, and the inner catch turns that into empty data.
				PermanentStatTrackerData_1 update = bf.Deserialize(file) as PermanentStatTrackerData_1;
				data = new PermanentStatTrackerData(update);
			}
			catch (Exception j) {
				Debug.Log(e);
				Debug.Log(j);
				data = new PermanentStatTrackerData();
			}
		}
		finally {
			// Runs on every path, including both fallbacks, so the file handle is released before
			// returning.
			file.Close();
		}

		return data;
	}

	/// <summary>
	/// The body is empty: calling it is enough to trigger the static constructor, so callers can
	/// force loading at a chosen moment.
	/// </summary>
	public static void Initialize() {
	}

	/// <summary>
	/// TrainsRobbed grows by one on every call whether or not the player died, so it counts ended
	/// levels; achievements are checked and the batch processed before Save writes the new totals.
	/// </summary>
	public static void EndLevel(bool playerDied) {
		if (playerDied) {
			RecordStat(Stats.Deaths, 1);
		}

		RecordStat(Stats.TrainsRobbed, 1);

		CheckForAchievements();
		AchievementsAndLeaderboardPlugin.ProcessBatch();
		Save();
	}

	/// <summary>
	/// Adds progress only toward the next unreached tier, as a fraction of that tier: 250 people
	/// robbed adds PeopleRobbed_1000 at 0.25, and at 10000 or more nothing is added.
	/// </summary>
	static void CheckForAchievements() {
		if (stats.ContainsKey(Stats.PeopleRobbed)) {
			if (stats[Stats.PeopleRobbed] < 100)
				AchievementsAndLeaderboardPlugin.AddAchievementToBatch("PeopleRobbed_100", stats[Stats.PeopleRobbed] / 100f);
			else if (stats[Stats.PeopleRobbed] < 1000)
				AchievementsAndLeaderboardPlugin.AddAchievementToBatch("PeopleRobbed_1000", stats[Stats.PeopleRobbed] / 1000f);
			else if (stats[Stats.PeopleRobbed] < 10000)
				AchievementsAndLeaderboardPlugin.AddAchievementToBatch("PeopleRobbed_10000", stats[Stats.PeopleRobbed] / 10000f);

		}

		if (stats.ContainsKey(Stats.EnemiesKilled)) {
			if (stats[Stats.EnemiesKilled] < 100)
				AchievementsAndLeaderboardPlugin.AddAchievementToBatch("EnemiesKilled_100", stats[Stats.EnemiesKilled] / 100f);
			else if (stats[Stats.EnemiesKilled] < 1000)
				AchievementsAndLeaderboardPlugin.AddAchievementToBatch("EnemiesKilled_1000", stats[Stats.EnemiesKilled] / 1000f);
			else if (stats[Stats.EnemiesKilled] < 10000)
				AchievementsAndLeaderboardPlugin.AddAchievementToBatch("EnemiesKilled_10000", stats[Stats.EnemiesKilled] / 10000f);

		}

		// Only one loot tier here; 250000 adds StoleMoney_1M at 0.25, and at 1000000 or more
		// nothing is added.
		if (stats.ContainsKey(Stats.AllTimeLoot)) {
			if (stats[Stats.AllTimeLoot] < 1000000)
				AchievementsAndLeaderboardPlugin.AddAchievementToBatch("StoleMoney_1M", stats[Stats.AllTimeLoot] / 1000000f);
		}
    }

    //called in initialization, if a player has enough of a stat to get an achievement, award that achievement
    static void CheckForAllAchievements() {
        string achieve;
        int stat;

        // Tier ids are built by appending zeros, EnemiesKilled_100 then EnemiesKilled_1000 then
        // EnemiesKilled_10000, and the nested checks add every tier reached, so 1500 kills adds
        // the first two at 100.
        achieve = "EnemiesKilled_100";
        if (stats.ContainsKey(Stats.EnemiesKilled)) {
            stat = stats[Stats.EnemiesKilled];
            if (stat >= 100) {
                AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve, 100);
                if (stat >= 1000) {
                    AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "0", 100);
                    if (stat >= 10000) {
                        AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "00", 100);
                    }

                }

            }
        }


        if (stats.ContainsKey(Stats.PeopleRobbed)) {
            stat = stats[Stats.PeopleRobbed];
            achieve = "PeopleRobbed_100";
            if (stat >= 100) {
                AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve, 100);
                if (stat >= 1000) {
                    AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "0", 100);
                    if (stat >= 10000) {
                        AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "00", 100);
                    }

                }

            }
        }

        // Defeat counts use tiers 1, 10 and 100, so appending zeros to BeatDon_1 yields BeatDon_10
        // and BeatDon_100; the next three blocks follow the same pattern.
        if (stats.ContainsKey(Stats.TimesPlayerDefeated_Don)) {
            stat = stats[Stats.TimesPlayerDefeated_Don];
            achieve = "BeatDon_1";
            if (stat >= 1) {
                AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve, 100);
                if (stat >= 10) {
                    AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "0", 100);
                    if (stat >= 100) {
                        AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "00", 100);
                    }

                }

            }
        }

        if (stats.ContainsKey(Stats.TimesPlayerDefeated_Moody)) {
            stat = stats[Stats.TimesPlayerDefeated_Moody];
            achieve = "BeatMoody_1";
            if (stat >= 1) {
                AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve, 100);
                if (stat >= 10) {
                    AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "0", 100);
                    if (stat >= 100) {
                        AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "00", 100);
                    }

                }

            }
        }

        if (stats.ContainsKey(Stats.TimesPlayerDefeated_Bill)) {
            stat = stats[Stats.TimesPlayerDefeated_Bill];
            achieve = "BeatBill_1";
            if (stat >= 1) {
                AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve, 100);
                if (stat >= 10) {
                    AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "0", 100);
                    if (stat >= 100) {
                        AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "00", 100);
                    }

                }

            }
        }

        if (stats.ContainsKey(Stats.TimesPlayerDefeated_Undertaker)) {
            stat = stats[Stats.TimesPlayerDefeated_Undertaker];
            achieve = "BeatUndertaker_1";
            if (stat >= 1) {
                AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve, 100);
                if (stat >= 10) {
                    AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "0", 100);
                    if (stat >= 100) {
                        AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "00", 100);
                    }

                }

            }
        }

        // Lock tiers start at 10, giving PickedLocks_10, PickedLocks_100 and PickedLocks_1000.
        if (stats.ContainsKey(Stats.LocksPicked)) {
            stat =stats[Stats.LocksPicked];
            achieve = "PickedLocks_10";
            if (stat >= 10) {
                AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve, 100);
                if (stat >= 100) {
                    AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "0", 100);
                    if (stat >= 1000) {
                        AchievementsAndLeaderboardPlugin.AddAchievementToBatch(achieve + "00", 100);
                    }

                }

            }
        }

        // These achievements have a single tier; the ContainsKey checks keep the indexer from
        // throwing for stats never recorded.
        if (stats.ContainsKey(Stats.LampsShot) && stats[Stats.LampsShot] >= 200) {
            AchievementsAndLeaderboardPlugin.AddAchievementToBatch("ShotLamps_200", 100);
        }

        if (stats.ContainsKey(Stats.AllTimeLoot) && stats[Stats.AllTimeLoot] >= 1000000) {
            AchievementsAndLeaderboardPlugin.AddAchievementToBatch("StoleMoney_1M", 100);
        }
    }

	/// <summary>
	/// First use of a stat creates its key with amount; later calls add to it, so amount may be any
	/// int, including a large loot value.
	/// </summary>
	static void RecordStat(Stats stat, int amount) {
		if (stats.ContainsKey(stat))
			stats[stat] += amount;
		else
			stats.Add(stat, amount);
	}

	/// <summary>
	/// Missing stats read as 0, so callers need no key check.
	/// </summary>
	public static int GetStat(Stats stat) {
		if (stats.ContainsKey(stat))
			return stats[stat];
		return 0;
	}

	public static int GetCauseOfDeath(string cod) {
		if (causeOfDeath.ContainsKey(cod))
			return causeOfDeath[cod];
		return 0;
	}

	/// <summary>
	/// Uses &gt;= so on a tie the last tied key in the dictionary's enumeration order wins; with no
	/// recorded causes the result is None.
	/// </summary>
	public static string GetAllTimeCommmonCOD() {
		int maxDeaths = 0;
		string mostCommon = "None";
		if (causeOfDeath.Count != 0) {
			foreach (string reason in causeOfDeath.Keys) {
				if (causeOfDeath[reason] >= maxDeaths) {
					mostCommon = reason;
					maxDeaths = causeOfDeath[reason];
				}
			}
		}
		return mostCommon;
	}

	/// <summary>
	/// Counts each distinct cause once, on its first appearance in the recent list; with &gt;= a
	/// tie goes to the cause first seen later, so Fall, Bill_Thrown, Fall, Bill_Thrown gives 2 each
	/// and returns Bill_Thrown. An empty list returns None.
	/// </summary>
	public static string GetRecentCommonCOD() {
		List<string> codsReported = new List<string>();
		string mostFrequentCOD = "None";
		int codReportedMost = 0;
		foreach (string cod in recentCODs) {
			if (!codsReported.Contains(cod)) {
				codsReported.Add(cod);

				int mySum = 0;
				foreach (string c in recentCODs) {
					if (c == cod) {
						mySum++;
					}
				}
				if (mySum >= codReportedMost) {
					mostFrequentCOD = cod;
					codReportedMost = mySum;
				}
			}
		}

		return mostFrequentCOD;

	}

	public static int GetHighScore(string highscore) {
		if (highscores.ContainsKey(highscore))
			return highscores[highscore];
		return 0;
	}

	/// <summary>
	/// The switch matches exact totals, so the immediate report and save happen only on the
	/// increment that lands on 100, 1000 or 10000; progress between tiers is batched later by
	/// CheckForAchievements in EndLevel.
	/// </summary>
	public static void RobbedSomeone() {
		RecordStat(Stats.PeopleRobbed, 1);

		switch (stats[Stats.PeopleRobbed]) {
			case 100:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("PeopleRobbed_100", 100);
				Save();
				break;

			case 1000:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("PeopleRobbed_1000", 100);
				Save();
				break;

			case 10000:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("PeopleRobbed_10000", 100);
				Save();
				break;

		}
	}

	/// <summary>
	/// Same exact-total pattern as RobbedSomeone, for kills at 100, 1000 and 10000.
	/// </summary>
	public static void KilledEnemy() {
		RecordStat(Stats.EnemiesKilled, 1);

		switch (stats[Stats.EnemiesKilled]) {
			case 100:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("EnemiesKilled_100", 100);
				Save();
				break;

			case 1000:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("EnemiesKilled_1000", 100);
				Save();
				break;

			case 10000:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("EnemiesKilled_10000", 100);
				Save();
				break;
		}
	}

	public static void Shot() {
		RecordStat(Stats.ShotsFired, 1);
	}

	/// <summary>
	/// Amounts vary, so an equality test could miss the milestone; this fires only on the call that
	/// crosses it: 999000 plus 5000 gives 1004000 with a prior total of 999000, while later calls
	/// see a prior total already at or above 1000000.
	/// </summary>
	public static void StoleLoot(int amount) {
		RecordStat(Stats.AllTimeLoot, amount);
		if (stats[Stats.AllTimeLoot] >= 1000000 && stats[Stats.AllTimeLoot] - amount < 1000000) {
			AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("StoleMoney_1M", 100);
			Save();
		}
	}

	/// <summary>
	/// Reports each tier on the exact defeat that reaches it and saves, then batches progress
	/// toward the next tier: 4 defeats adds BeatDon_10 at 0.4, 10 adds BeatDon_100 at 0.1, and from
	/// 100 on nothing is batched.
	/// </summary>
	public static void DefeatedDon() {
		RecordStat(Stats.TimesPlayerDefeated_Don, 1);

		switch (stats[Stats.TimesPlayerDefeated_Don]) {
			case 1:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("BeatDon_1", 100);
				Save();
				break;

			case 10:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("BeatDon_10", 100);
				Save();
				break;

			case 100:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("BeatDon_100", 100);
				Save();
				break;
		}

		if (stats[Stats.TimesPlayerDefeated_Don] < 10)
			AchievementsAndLeaderboardPlugin.AddAchievementToBatch("BeatDon_10", stats[Stats.TimesPlayerDefeated_Don] / 10f);
		else if (stats[Stats.TimesPlayerDefeated_Don] < 100)
			AchievementsAndLeaderboardPlugin.AddAchievementToBatch("BeatDon_100", stats[Stats.TimesPlayerDefeated_Don] / 100f);
	}

	/// <summary>
	/// Same pattern as DefeatedDon, for the BeatMoody tiers.
	/// </summary>
	public static void DefeatedMoody() {
		RecordStat(Stats.TimesPlayerDefeated_Moody, 1);

		switch (stats[Stats.TimesPlayerDefeated_Moody]) {
			case 1:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("BeatMoody_1", 100);
				Save();
				break;

			case 10:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("BeatMoody_10", 100);
				Save();
				break;

			case 100:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("BeatMoody_100", 100);
				Save();
				break;
		}

		if (stats[Stats.TimesPlayerDefeated_Moody] < 10)
			AchievementsAndLeaderboardPlugin.AddAchievementToBatch("BeatMoody_10", stats[Stats.TimesPlayerDefeated_Moody] / 10f);
		else if (stats[Stats.TimesPlayerDefeated_Moody] < 100)
			AchievementsAndLeaderboardPlugin.AddAchievementToBatch("BeatMoody_100", stats[Stats.TimesPlayerDefeated_Moody] / 100f);
	}

	/// <summary>
	/// Same pattern as DefeatedDon, for the BeatBill tiers.
	/// </summary>
	public static void DefeatedBill() {
		RecordStat(Stats.TimesPlayerDefeated_Bill, 1);

		switch (stats[Stats.TimesPlayerDefeated_Bill]) {
			case 1:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("BeatBill_1", 100);
				Save();
				break;
			case 10:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("BeatBill_10", 100);
				Save();
				break;
			case 100:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("BeatBill_100", 100);
				Save();
				break;
		}

		if (stats[Stats.TimesPlayerDefeated_Bill] < 10)
			AchievementsAndLeaderboardPlugin.AddAchievementToBatch("BeatBill_10", stats[Stats.TimesPlayerDefeated_Bill] / 10f);
		else if (stats[Stats.TimesPlayerDefeated_Bill] < 100)
			AchievementsAndLeaderboardPlugin.AddAchievementToBatch("BeatBill_100", stats[Stats.TimesPlayerDefeated_Bill] / 100f);
	}

	/// <summary>
	/// Same pattern as DefeatedDon, for the BeatUndertaker tiers.
	/// </summary>
	public static void DefeatedUndertaker() {
		RecordStat(Stats.TimesPlayerDefeated_Undertaker, 1);

		switch (stats[Stats.TimesPlayerDefeated_Undertaker]) {
			case 1:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("BeatUndertaker_1", 100);
				Save();
				break;
			case 10:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("BeatUndertaker_10", 100);
				Save();
				break;
			case 100:
				AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("BeatUndertaker_100", 100);
				Save();
				break;
		}

		if (stats[Stats.TimesPlayerDefeated_Undertaker] < 10)
			AchievementsAndLeaderboardPlugin.AddAchievementToBatch("BeatUndertaker_10", stats[Stats.TimesPlayerDefeated_Undertaker] / 10f);
		else if (stats[Stats.TimesPlayerDefeated_Undertaker] < 100)
			AchievementsAndLeaderboardPlugin.AddAchievementToBatch("BeatUndertaker_100", stats[Stats.TimesPlayerDefeated_Undertaker] / 100f);
	}

	public static void DrankFirewater() {
		RecordStat(Stats.FirewaterDrunk, 1);
	}

	public static void DrankWhiskey() {
		RecordStat(Stats.WhiskeyDrunk, 1);
	}

	public static void BlewUpSafe() {
		RecordStat(Stats.SafesBlownUp, 1);
	}

	/// <summary>
	/// Tiers at 10, 100 and 1000 are reported on the exact count, then progress goes to the next
	/// tier: 42 locks adds PickedLocks_100 at 0.42.
	/// </summary>
	public static void PickedLock() {
		RecordStat(Stats.LocksPicked, 1);

		//single milestone achieved
		if (stats[Stats.LocksPicked] == 10)
			AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("PickedLocks_10", 100);
		if (stats[Stats.LocksPicked] == 100)
			AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("PickedLocks_100", 100);
		if (stats[Stats.LocksPicked] == 1000)
			AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("PickedLocks_1000", 100);

		//batch achievements
		if (stats[Stats.LocksPicked] < 10)
			AchievementsAndLeaderboardPlugin.AddAchievementToBatch("PickedLocks_10", stats[Stats.LocksPicked] / 10f);
		else if (stats[Stats.LocksPicked] < 100)
			AchievementsAndLeaderboardPlugin.AddAchievementToBatch("PickedLocks_100", stats[Stats.LocksPicked] / 100f);
		else if (stats[Stats.LocksPicked] < 1000)
			AchievementsAndLeaderboardPlugin.AddAchievementToBatch("PickedLocks_1000", stats[Stats.LocksPicked] / 1000f);
	}

	/// <summary>
	/// Only the 200th lamp reports; no progress is batched here, and CheckForAllAchievements adds
	/// it again at startup for 200 or more.
	/// </summary>
	public static void ShotLamp() {
		RecordStat(Stats.LampsShot, 1);

		if (stats[Stats.LampsShot] == 200) 
			AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("ShotLamps_200", 100);
	}

	/// <summary>
	/// Cause strings are matched exactly; each death updates the lifetime count and the recent list
	/// before the named causes report their achievements.
	/// </summary>
	public static void ReportDeath(string cause) {
		Debug.Log("Cause of death reported: " + cause);

		if (causeOfDeath.ContainsKey(cause))
			causeOfDeath[cause]++;
		else
			causeOfDeath.Add(cause, 1);

		// Trimming before appending keeps the list at ten: the eleventh death drops the first one
		// recorded.
		if (recentCODs.Count == 10)
			recentCODs.RemoveAt(0);

		recentCODs.Add(cause);

		if (cause == "Don_Knife")
			AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("KilledByKnife", 100);

		if (cause == "Undertaker_Coffin")
			AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("KilledByCoffin", 100);

		if (cause == "Explosion_Safe")
			AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("KilledBySafeExplosion", 100);

		if (cause == "Moody_Thrown")
			AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("ThrownOffTrainByMoody", 100);

		if (cause == "Bill_Thrown")
			AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("ThrownOffTrainByBill", 100);

		// The key exists here because it was just added or incremented above; the report fires
		// only on exactly the 100th fall.
		if (cause == "Fall" && causeOfDeath["Fall"] == 100)
			AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("FellOffTrain_100", 100);


	}

    //called before prompting the user about whether they'd like to review the app, uses the nextPromptForRating to see if at an appropriate time to prompt
    public static bool ShouldUserBePromptedForAppRating() {
        // Expects TrainsRobbed to exist, which the first EndLevel ensures; with the default
        // threshold of 25 this turns true after 25 ended levels.
        if(stats[Stats.TrainsRobbed] >= nextPromptForRating && !doNotPromptForRating ) {
            return true;
        }

        return false;
    }

    //called from the prompt for app review, the answer decides when to prompt again
    public static void UserRespondedToRatingPrompt(string remindUserLater) {
        // Only the exact string true asks for a later reminder, pushing the threshold by 15, so 25
        // becomes 40; any other value turns prompting off. Neither branch saves, so the change
        // persists at the next Save.
        bool tag = false;
        if (remindUserLater == "true")
            tag = true;

        if (tag) {
            nextPromptForRating += 15;
        }
        else {
            doNotPromptForRating = true;
        }
    }

}
