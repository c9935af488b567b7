// AdMob(GoogleMobileAds.Api.AdPosition)の代役
namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		/// <summary>
		/// Only Bottom; the SDK also has Top, the corners and Center.
		/// </summary>
		Bottom,
	}
}
