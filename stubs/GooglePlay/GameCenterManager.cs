// Game Center(GameCenterManager)の代役: 未接続なのでスコア・実績の送信と表示は行わない
public static class GameCenterManager
{
	public static void init()
	{
	}

	public static void showAchievements()
	{
	}

	/// <summary>
	/// Sends nothing; the plugin submits the score to Game Center.
	/// </summary>
	public static void reportScore(long score, string leaderboardId)
	{
	}

	public static void registerAchievement(string achievementId)
	{
	}
}
