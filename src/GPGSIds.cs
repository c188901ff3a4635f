#if UNITY_ANDROID && UNITY_2017
using GooglePlayGames.BasicApi;
using GooglePlayGames;
#endif


public static class GPGSIds
{
	public const string leaderboard_score = "YOUR_LEADERBOARD_ID";
}
