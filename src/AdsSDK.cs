/*
 * Keeps one ad manager alive across scenes that loads an AdMob interstitial and optional banner,
 * shows Unity Ads videos and opens store links. Start makes the first instance the singleton and
 * destroys later copies. It then sets consent metadata, initializes Unity Ads and AdMob, and
 * requests ads, and the show and hide methods depend on those requests.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsSDK : MonoBehaviour {

    [Header ("Ads SDK Version 1.0")]
	[Header("Android Ads IDs")]
	public bool testingAds;
	public bool banner;
	public AdPosition bannerPosition;
	public string androidBundleID;
	public string androidMoreGamesLink;
	public string androidGameID;
	public string androidBannerID;
	public string androidInterestitialID;
	public string androidRewardedID;
	public string androidUnityID;

	[Header("IOS Ads IDs")]
	public string iOSGameLink; 
	public string iOSMoreGamesLink;
	public string iOSGameID;
	public string iOSBannerID;
	public string iOSInterestitialID;
	public string iOSRewardedID;
	public string iOSUnityID;
	
	/// <summary>
	/// Assigned only in Start, so until then it is null and calls through it throw.
	/// </summary>
	public static AdsSDK instance;

	/// <summary>
	/// Chooses which AdSize RequestBanner uses.
	/// </summary>
	public BannerSize bannerSize = BannerSize.SmartBanner;
	private InterstitialAd interstitial;
	private BannerView bannerView; 

	// for unity ads
	string placementIdRewarded = "rewardedVideo";
	string placementIdUnity = "video"; 
	void Start () {
		
		// A second AdsSDK, such as one in a reloaded scene, finds instance set and destroys its
		// own object before initializing again.
		if (!instance){
			instance = gameObject.GetComponent<AdsSDK>();
		}else{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		GDPR_Compliance_Unity();
		Initialize_UnityAds();
		Initialize_admob();
		// Creates the interstitial that ShowAdmobInterestitial reads, which is null until this
		// runs.
		RequestInterstitial();
		if(banner){RequestBanner(); }		
	}
	private void Initialize_admob(){
	string appId = androidGameID;	
 
	
	MobileAds.Initialize(appId);
	}

  public void ShowBanner() {		
    // The flag check is needed because bannerView is created only when banner was true in Start.
    if(banner){bannerView.Show(); }
  }

   public void HideBanner() {		
    if(banner){bannerView.Hide(); }
  }

    private void RequestBanner()
  {		
    string adUnitId = androidBannerID;	   
    // Each case maps the BannerSize value to the AdSize of the same name, placed at
    // bannerPosition.
    switch (bannerSize) {		
			case BannerSize.Banner:
				bannerView = new BannerView(adUnitId, AdSize.Banner, bannerPosition);
			break;
			case BannerSize.IABBanner:
				bannerView = new BannerView(adUnitId, AdSize.IABBanner, bannerPosition);
				break;
			case BannerSize.Leaderboard:
				bannerView = new BannerView(adUnitId, AdSize.Leaderboard, bannerPosition);
				break;
			case BannerSize.MediumRectangle:
				bannerView = new BannerView(adUnitId, AdSize.MediumRectangle, bannerPosition);
				break;
			case BannerSize.SmartBanner:
				bannerView = new BannerView(adUnitId, AdSize.SmartBanner, bannerPosition);
				break;
		}	
    // Create an empty ad request.
    AdRequest request = new AdRequest.Builder().Build();
	
    // Load the banner with the request.
    bannerView.LoadAd(request);
		
  }


	public void ShowAdmobInterestitial() { 
    // Does nothing if the interstitial has not finished loading, so calling early shows nothing.
    if (interstitial.IsLoaded()) {
        interstitial.Show();
    }
  }
	
  private void RequestInterstitial()
  {
	string adUnitId = androidInterestitialID;
	// Initialize an InterstitialAd.
    interstitial = new InterstitialAd(adUnitId);

    // Create an empty ad request.
    AdRequest request = new AdRequest.Builder().Build();
	
    // Load the interstitial with the request.
    interstitial.LoadAd(request);
  }

// unity ads

private void GDPR_Compliance_Unity(){
	MetaData gdprMetaData = new MetaData("gdpr");
	// Consent is set before Initialize_UnityAds runs, so the value is in place when the SDK
	// starts.
	gdprMetaData.Set("consent", "true");
	Advertisement.SetMetaData(gdprMetaData);
}

private void Initialize_UnityAds(){
	if (Advertisement.isSupported) {
        Advertisement.Initialize (androidUnityID, false);
		Debug.Log("Advertiesment Supported");
    } else {
		Debug.Log("Advertiesment NOT Supported");
	}
}

// unity rewarded ads 
public void ShowUnityRewardedAd () {
   
        // HandleShowResult receives the outcome after the video ends, is skipped or fails.
        var options = new ShowOptions { resultCallback = HandleShowResult };

        // If the placement is not ready, the call returns quietly and no callback fires.
        if (Advertisement.IsReady (placementIdRewarded)) {
            Advertisement.Show (placementIdRewarded, options);
        } 
    
}

public void ShowUnityAd () {

        var options = new ShowOptions { resultCallback = HandleShowResult };

        if (Advertisement.IsReady (placementIdUnity)) {
            Advertisement.Show (placementIdUnity, options);
        } 
}


/// <summary>
/// Both video placements use this handler. It only logs, so no reward is granted here for any
/// result.
/// </summary>
void HandleShowResult (ShowResult result) {
   
        if (result == ShowResult.Finished) {
            Debug.Log ("Video completed - Offer a reward to the player");
    
        } else if (result == ShowResult.Skipped) {
            Debug.LogWarning ("Video was skipped - Do NOT reward the player");
    
        } else if (result == ShowResult.Failed) {
            Debug.LogError ("Video failed to show");
    
        }
    }

public void MoreGamesLink(){
		Application.OpenURL(androidMoreGamesLink);
	}

	public void RatGameLink(){	
	// Builds the store page address by appending androidBundleID as the id value.
	Application.OpenURL("https://play.google.com/store/apps/details?id="+androidBundleID);
	}
}
