// AdMob(GoogleMobileAds.Api.AdRequest)の代役
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
