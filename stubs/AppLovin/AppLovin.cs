// AppLovin 広告SDKの代役: リワード動画は準備できず、再生もされない
public class AppLovin
{
	public static void InitializeSdk()
	{
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
	}

	public static void LoadRewardedInterstitial()
	{
	}

	/// <summary>
	/// Always false; the SDK returns true once a rewarded ad loads.
	/// </summary>
	public static bool IsIncentInterstitialReady()
	{
		return false;
	}

	public static bool IsPreloadedInterstitialVideo()
	{
		return false;
	}

	public static void ShowRewardedInterstitial()
	{
	}
}
