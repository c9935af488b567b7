// AdMob(GoogleMobileAds.Api.BannerView)の代役: バナーは読み込まれず表示もされない
namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		/// <summary>
		/// Requests nothing, unlike the SDK's ad fetch.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
		}

		public void Show()
		{
		}

		public void Hide()
		{
		}
	}
}
