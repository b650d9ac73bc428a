/// <summary>
/// Tags, the selected game mode and level, and the flags the scripts share during a level.
/// </summary>
public static class Constants {

	public const string TANK3D_TAG_PLAYER = "Player";
	public const string TANK3D_TAG_ENEMY = "EnemyTank";
	public const string TANK3D_TAG_AVATAR_PLAYER = "AvatarPlayer";
	public const string TANK3D_TAG_ESCAPE_CHECKPOINT = "EscapeCheckPoint";

	// The store page that rate-us opens.
	public const string ANDROID_GAME_LINK = "market://details?id=YOUR_PACKAGE_NAME";

	public enum GAME_MODE { ESCAPE, SURVIVAL, RIOT }
	public static GAME_MODE SelectedGameMode = GAME_MODE.ESCAPE;

	public static int Selected_Level = 1;
	// The player's XP level as last shown, starting at the saved one.
	public static int level = PreferenceManager.getXP_LEVEL();
	public static int StarsEarned;
	public static int FileCutRemains;
	public static int cashcollected;
	public static int lastSurvKilled;

	public static bool isAttackStart;
	public static bool PullButtonPressed, PushButtonPressed;
	public static bool InDoorCollider;
	public static bool firsttimedoorunlocked;
	public static bool IsGamePause, isGameOver;
	public static bool retryWithPromoTank, hasPlayedWithPromo;
	public static bool OnNextPressed;
	public static bool GuardKeyLevel, KeyEquipped;
	// True so that the guiding arrow takes its starting distance on its first frame.
	public static bool ColorChangedVariable = true;
}
