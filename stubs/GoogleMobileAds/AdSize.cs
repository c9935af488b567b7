// AdMob(GoogleMobileAds.Api.AdSize)の代役
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		/// <summary>
		/// Carries no size; the SDK's Banner is 320 by 50.
		/// </summary>
		public static readonly AdSize Banner = new AdSize();
	}
}
