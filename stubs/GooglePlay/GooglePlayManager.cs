// Google Play リーダーボード(GooglePlayManager)の代役: 未接続なので送信・表示は行わない
public class GooglePlayManager
{
	public void showLeaderBoardById(string leaderboardId)
	{
	}

	/// <summary>
	/// Submits nothing, unlike the plugin.
	/// </summary>
	public void submitScoreById(string leaderboardId, long score)
	{
	}
}
