// Achievement ids, each paired by index with the count that unlocks it.
public static class Achievements {
	/// <summary>
	/// Pairs by index with DragonRequired below, so the two arrays need the same length and order:
	/// the third id, achievement_dragon_100, goes with 100.
	/// </summary>
	public static string[] ForDragon = { "achievement_dragon_1", "achievement_dragon_10", "achievement_dragon_100" };
	public static int[] DragonRequired = { 1, 10, 100 };

	public static string[] ForArtifact = { "achievement_artifact_10", "achievement_artifact_15", "achievement_artifact_20" };
	public static int[] ArtifactRequired = { 10, 15, 20 };

	public static string[] ForOption = { "achievement_option_1", "achievement_option_10", "achievement_option_50" };
	public static int[] OptionRequired = { 1, 10, 50 };

	public static string[] ForMagic = { "achievement_magic_10", "achievement_magic_100", "achievement_magic_1000" };
	public static int[] MagicRequired = { 10, 100, 1000 };

	public static string[] ForAir = { "achievement_air_5", "achievement_air_10", "achievement_air_20" };
	public static int[] AirRequired = { 5, 10, 20 };

	public static string[] ForKill = { "achievement_kill_5", "achievement_kill_10", "achievement_kill_20" };
	public static int[] KillRequired = { 5, 10, 20 };

	/// <summary>
	/// AchievementsManager reports angel progress as touches within one flight, reset by
	/// InitTouchAngel, so these counts of 3, 5 and 10 are not kept across runs.
	/// </summary>
	public static string[] ForAngel = { "achievement_angel_3", "achievement_angel_5", "achievement_angel_10" };
	public static int[] AngelRequired = { 3, 5, 10 };

	/// <summary>
	/// Candle progress comes from AchievementsManager.AddDangerHeal, whose stored count is kept
	/// across runs.
	/// </summary>
	public static string[] ForCandle = { "achievement_candle_1", "achievement_candle_10", "achievement_candle_50" };
	public static int[] CandleRequired = { 1, 10, 50 };
}
