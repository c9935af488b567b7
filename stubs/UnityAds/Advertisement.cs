// Unity Ads(UnityEngine.Advertisements.Advertisement)の代役: 初期化はできるが広告は準備できず、表示はFailedを返す
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isSupported
		{
			get { return true; }
		}

		public static bool allowPrecache { get; set; }

		public static bool isInitialized { get; private set; }

		public static void Initialize(string appId, bool testMode)
		{
			isInitialized = true;
		}

		/// <summary>
		/// Always false; Unity Ads reports true once an ad is loaded.
		/// </summary>
		public static bool isReady()
		{
			return false;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(ShowResult.Failed);
			}
		}
	}
}
