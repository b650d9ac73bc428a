/*
 * Reads and writes the player's progress as PlayerPrefs integers, one key per value; each getter
 * supplies a default when its key is missing.
 */
using UnityEngine;

/// <summary>
/// The player's saved progress, kept in PlayerPrefs.
/// </summary>
public static class PreferenceManager {

	/// <summary>
	/// Survival kill counts default to 0.
	/// </summary>
	public static int getSurvLast() { return PlayerPrefs.GetInt("SurvLast", 0); }
	public static void setSurvLast(int kills) { PlayerPrefs.SetInt("SurvLast", kills); }

	public static int getSurvivalMax() { return PlayerPrefs.GetInt("SurvivalMax", 0); }
	public static void setSurvivalMax(int kills) { PlayerPrefs.SetInt("SurvivalMax", kills); }

	public static int getPlayerCash() { return PlayerPrefs.GetInt("PlayerCash", 0); }
	public static void setPlayerCash(int cash) { PlayerPrefs.SetInt("PlayerCash", cash); }

	public static int getXP() { return PlayerPrefs.GetInt("XP", 0); }
	public static void setXP(int xp) { PlayerPrefs.SetInt("XP", xp); }

	// A new XP level every 100 XP, starting at 1.
	public static int getXP_LEVEL() { return 1 + getXP() / 100; }

	/// <summary>
	/// Escape and riot levels default to 1 rather than 0, so a new player begins on level 1.
	/// </summary>
	public static int getEscapeLevel() { return PlayerPrefs.GetInt("EscapeLevel", 1); }
	public static void setEscapeLevel(int level) { PlayerPrefs.SetInt("EscapeLevel", level); }

	public static int getRiotLevel() { return PlayerPrefs.GetInt("RiotLevel", 1); }
	public static void setRiotLevel(int level) { PlayerPrefs.SetInt("RiotLevel", level); }

	/// <summary>
	/// The key is built per level by appending its number, so level 3 uses LevelStars3.
	/// </summary>
	public static void setLevelStars(int level, int stars) { PlayerPrefs.SetInt("LevelStars" + level, stars); }

	/// <summary>
	/// The bool is stored as 1 or 0; any other stored value reads as false.
	/// </summary>
	public static bool HasRatedUs {
		get { return PlayerPrefs.GetInt("HasRatedUs", 0) == 1; }
		set { PlayerPrefs.SetInt("HasRatedUs", value ? 1 : 0); }
	}
}
