// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service that is not here:
// it reaches no network, and prints what it would load and show.
using System;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId)
		{
			Console.WriteLine("Mobile Ads: started for " + appId);
		}
	}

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

	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize("Banner"), IABBanner = new AdSize("IABBanner"),
			Leaderboard = new AdSize("Leaderboard"), MediumRectangle = new AdSize("MediumRectangle"),
			SmartBanner = new AdSize("SmartBanner");
		readonly string name;

		AdSize(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class BannerView
	{
		readonly string banner;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			banner = adSize + " banner " + adUnitId + " at " + position;
		}

		public void LoadAd(AdRequest request) { Console.WriteLine("Mobile Ads: loaded and shown " + banner); }
		public void Show() { Console.WriteLine("Mobile Ads: shown " + banner); }
		public void Hide() { Console.WriteLine("Mobile Ads: hidden " + banner); }
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			// Loading completes at once, so IsLoaded is true right after LoadAd; with the Google
			// SDK the request goes over the network and IsLoaded stays false until the ad arrives.
			loaded = true;
			Console.WriteLine("Mobile Ads: loaded interstitial " + adUnitId);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			Console.WriteLine("Mobile Ads: shown interstitial " + adUnitId);
		}
	}
}
