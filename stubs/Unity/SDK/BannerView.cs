// Stand-in for the Google Mobile Ads SDK's BannerView: no banner is shown (the SDK is not available here).
namespace GoogleMobileAds.Api
{
	public class BannerView
	{
	}
}
