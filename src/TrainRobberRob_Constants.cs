/// <summary>
/// Gathers the game's achievement and leaderboard identifiers as compile-time string constants: one
/// per achievement, plus four leaderboard entries for the easy, normal, hard and insane
/// difficulties. The class holds no logic and no lookup; code reaches an identifier by its constant
/// name, so renaming a constant breaks every reference, while changing a value does not. Because
/// const values are copied into calling code at compile time, other assemblies that use them keep
/// the old string until they are rebuilt. Entries are not grouped, so the leaderboard names sit
/// among the achievement names.
/// </summary>
public static class TrainRobberRob_Constants
{
	public const string achievement_thats_a_knife = "YOUR_ACHIEVEMENT_ID_THATS_A_KNIFE";
	public const string achievement_shopaholic = "YOUR_ACHIEVEMENT_ID_SHOPAHOLIC";
	public const string achievement_robbin_hood = "YOUR_ACHIEVEMENT_ID_ROBBIN_HOOD";
	public const string achievement_grim_reaper = "YOUR_ACHIEVEMENT_ID_GRIM_REAPER";
	public const string achievement_gun_slinger = "YOUR_ACHIEVEMENT_ID_GUN_SLINGER";
	public const string achievement_locksmith = "YOUR_ACHIEVEMENT_ID_LOCKSMITH";
	public const string achievement_out_of_the_woods = "YOUR_ACHIEVEMENT_ID_OUT_OF_THE_WOODS";
	public const string achievement_edisons_foe = "YOUR_ACHIEVEMENT_ID_EDISONS_FOE";
	public const string achievement_bomb_squad = "YOUR_ACHIEVEMENT_ID_BOMB_SQUAD";
	public const string leaderboard_most_wanted__hard = "YOUR_LEADERBOARD_ID_MOST_WANTED_HARD";
	public const string achievement_home_on_the_range = "YOUR_ACHIEVEMENT_ID_HOME_ON_THE_RANGE";
	public const string achievement_safe_cracker = "YOUR_ACHIEVEMENT_ID_SAFE_CRACKER";
	public const string achievement_tornado_trouncer = "YOUR_ACHIEVEMENT_ID_TORNADO_TROUNCER";
	public const string achievement_clumsy = "YOUR_ACHIEVEMENT_ID_CLUMSY";
	public const string leaderboard_most_wanted__insane = "YOUR_LEADERBOARD_ID_MOST_WANTED_INSANE";
	public const string achievement_kangaroo_king = "YOUR_ACHIEVEMENT_ID_KANGAROO_KING";
	public const string achievement_my_side_of_the_mountain = "YOUR_ACHIEVEMENT_ID_MY_SIDE_OF_THE_MOUNTAIN";
	public const string achievement_defuser = "YOUR_ACHIEVEMENT_ID_DEFUSER";
	public const string achievement_greenhorn = "YOUR_ACHIEVEMENT_ID_GREENHORN";
	public const string achievement_moody_massacre = "YOUR_ACHIEVEMENT_ID_MOODY_MASSACRE";
	public const string achievement_safe_whisperer = "YOUR_ACHIEVEMENT_ID_SAFE_WHISPERER";
	public const string achievement_boom = "YOUR_ACHIEVEMENT_ID_BOOM";
	public const string achievement_living_large = "YOUR_ACHIEVEMENT_ID_LIVING_LARGE";
	public const string leaderboard_most_wanted__easy = "YOUR_LEADERBOARD_ID_MOST_WANTED_EASY";
	public const string achievement_pickaxe_plunderer = "YOUR_ACHIEVEMENT_ID_PICKAXE_PLUNDERER";
	public const string achievement_charity_case = "YOUR_ACHIEVEMENT_ID_CHARITY_CASE";
	public const string achievement_pacifist = "YOUR_ACHIEVEMENT_ID_PACIFIST";
	public const string achievement_last_man_standing = "YOUR_ACHIEVEMENT_ID_LAST_MAN_STANDING";
	public const string leaderboard_most_wanted__normal = "YOUR_LEADERBOARD_ID_MOST_WANTED_NORMAL";
	public const string achievement_were_not_in_kansas = "YOUR_ACHIEVEMENT_ID_WERE_NOT_IN_KANSAS";
	public const string achievement_desert_rose = "YOUR_ACHIEVEMENT_ID_DESERT_ROSE";
	public const string achievement_ya_blew_it = "YOUR_ACHIEVEMENT_ID_YA_BLEW_IT";
	public const string achievement_fastest_gun_in_the_west = "YOUR_ACHIEVEMENT_ID_FASTEST_GUN_IN_THE_WEST";
	public const string achievement_outback_outlaw = "YOUR_ACHIEVEMENT_ID_OUTBACK_OUTLAW";
	public const string achievement_angel_of_death = "YOUR_ACHIEVEMENT_ID_ANGEL_OF_DEATH";
	public const string achievement_wallaby_walloper = "YOUR_ACHIEVEMENT_ID_WALLABY_WALLOPER";
	public const string achievement_rip = "YOUR_ACHIEVEMENT_ID_RIP";
	public const string achievement_kleptomaniac = "YOUR_ACHIEVEMENT_ID_KLEPTOMANIAC";
	public const string achievement_dont_blow_it = "YOUR_ACHIEVEMENT_ID_DONT_BLOW_IT";
	public const string achievement_death_from_above = "YOUR_ACHIEVEMENT_ID_DEATH_FROM_ABOVE";
}
