// i-mobile 広告SDK(IMobileSdkAdsUnityPlugin)の代役: 広告は何も表示せず、ネイティブ広告も届かない
using System;

public class IMobileSdkAdsUnityPlugin
{
	public enum AdType
	{
		AdTypeInline,
		AdTypeIcon,
	}

	public enum AdAlignPosition
	{
		AdAlignPositionCenter,
	}

	public enum AdValignPosition
	{
		AdValignPositionBottom,
	}

	//表示したビューの番号
	private static int sViewId;

	public static void register(string publisherId, string mediaId, string spotId)
	{
	}

	public static void registerInline(string publisherId, string mediaId, string spotId)
	{
	}

	public static void registerFullScreen(string publisherId, string mediaId, string spotId)
	{
	}

	public static void start(string spotId)
	{
	}

	public static void stop(string spotId)
	{
	}

	public static void addObserver(string gameObjectName)
	{
	}

	public static void show(string spotId)
	{
	}

	/// <summary>
	/// Counts ids up from 1 across both overloads, but no ad view exists behind them.
	/// </summary>
	public static int show(string spotId, AdType adType, AdAlignPosition alignPosition, AdValignPosition valignPosition, bool sizeAdjust)
	{
		return ++sViewId;
	}

	public static int show(string spotId, AdType adType, float left, float top, float width, float height, IMobileIconParams iconParams)
	{
		return ++sViewId;
	}

	public static void setVisibility(int adViewId, bool visible)
	{
	}

	//広告が無いのでコールバックは呼ばれない
	public static void getNativeAdData(string spotId, IMobileNativeAdParams nativeAdParams, Action<IMobileNativeAdObject[]> callback)
	{
	}
}
