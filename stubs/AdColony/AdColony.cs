// AdColony 動画広告SDKの代役: 動画は一度も用意できず(OnAdAvailabilityChange は呼ばれない)、再生もされない
public static class AdColony
{
	public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);
	public delegate void V4VCResultDelegate(bool success, string currencyName, int currencyAwarded);

	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;
	public static V4VCResultDelegate OnV4VCResult;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
	}

	/// <summary>
	/// Always false; the SDK returns true once the zone has a video.
	/// </summary>
	public static bool IsVideoAvailable(string zoneId)
	{
		return false;
	}

	public static bool ShowV4VC(bool popup, string zoneId)
	{
		return false;
	}
}
