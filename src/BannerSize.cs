/// <summary>
/// The banner sizes AdsSDK offers; RequestBanner maps each to the AdSize of the same name.
/// </summary>
public enum BannerSize
{
	Banner,
	IABBanner,
	Leaderboard,
	MediumRectangle,
	SmartBanner
}
