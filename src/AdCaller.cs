/*
 * Forwards each public method to a matching ad action on the static AdsSDK.instance, which must
 * already be set by AdsSDK.Start before any call.
 */
using UnityEngine;

public class AdCaller : MonoBehaviour {

	 void Start () {
		
	}

void Update () {
		
	}

	public void ShowInterestitialAd(){
		AdsSDK.instance.ShowAdmobInterestitial();
	}	
    	
	public void ShowBanner(){
		AdsSDK.instance.ShowBanner();
	}

	public void HideBanner(){
		AdsSDK.instance.HideBanner();
	}
	public void ShowUnityRewarded(){
		AdsSDK.instance.ShowUnityRewardedAd();
	}
	public void ShowUnityAd(){
		AdsSDK.instance.ShowUnityAd();
	}
	public void MoreGames(){
		AdsSDK.instance.MoreGamesLink();
	}
	 
} 
