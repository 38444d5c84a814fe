// Global Manager file
using System;

//globals for the scene

public enum GameState{
	None,
	GameStart,
	GamePlaying,
	PrepareStart,
	GamePaused,
	GameOver,
	CubeJumping,
	OnMoving
}
public enum SdkType{
	AnySDK
}
public class GlobalManager {
	
	//how much time is permitted
	public static float needTime = 20f;

	/// <summary>
	/// Shared static game state, read and written from many scripts: Main resets it to None at
	/// startup and OutScreenTrigger sets GameOver.
	/// </summary>
	public static GameState GlobalCurrentGameState;
	public static int GloCurrentScore;
	public static int GloBestScore;
	public static int RoadjumpedCounter;
	//是否在游戏中
	public static bool IsPlaying;
	//当前渠道
	public static SdkType GloCurrentSdkType;
	//第一次进的游戏screen跳了多少个方块
	public static int GloFirstGameJumpedCubeRoadCounter;
	//当前角色ID，用于进游戏主场景前
	public static int OnClickRoleID;

	/// <summary>
	/// Scene name consumed by Loading, which sets it to "Main" just before starting the
	/// asynchronous load.
	/// </summary>
	public static string ToLoadSceneName = string.Empty;
	
	public static long GetTimestamp()
	{
		// Whole seconds since the Unix epoch in UTC. Convert.ToInt64 rounds the fractional seconds
		// to the nearest integer rather than truncating. GiftBagManager subtracts a stored value
		// of this from the current one to measure elapsed time.
		return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
	}
}

/// <summary>
/// Within Achievements the id arrays and required-value arrays are index-aligned, six entries each.
/// Entry 3 of mAcm pairs with 50 in mAcmRequired, and entry 3 of mCrystalAcm pairs with 500 in
/// mCrystalAcmRequired.
/// </summary>
public static class GameIds
{

	// Achievements
	public class Achievements
	{
		// Ids for achievements unlocked by the best score
		public static readonly string[] mAcm =
		{
			"ACHIEVEMENT_ID_1",
			"ACHIEVEMENT_ID_2",
			"ACHIEVEMENT_ID_3",
			"ACHIEVEMENT_ID_4",
			"ACHIEVEMENT_ID_5",
			"ACHIEVEMENT_ID_6",
		};

		// Ids for achievements unlocked by the crystal count
		public static readonly string[] mCrystalAcm =
		{
			"ACHIEVEMENT_ID_7",
			"ACHIEVEMENT_ID_8",
			"ACHIEVEMENT_ID_9",
			"ACHIEVEMENT_ID_10",
			"ACHIEVEMENT_ID_11",
			"ACHIEVEMENT_ID_12",
		};
		
		// the best score each achievement needs
		public static readonly int[] mAcmRequired =
		{
			10, 20, 30, 50, 100, 150,
		};
		
		// the crystal count each achievement needs
		public static readonly int[] mCrystalAcmRequired =
		{
			100, 200, 300, 500, 800, 1000,
		};
		
		// the id for the leaderboard
		public static readonly string LeaderboardId = "LEADERBOARD_ID";
	}
}
