/*
 * Wraps the Google Mobile Ads rewarded-video singleton and one interstitial behind static methods
 * that act on the instance stored in mee. Awake stores that instance and attaches the rewarded
 * handlers. A rewarded request made when no ad is ready sets loadingRewardedVideoProgressively and
 * shows the loading object. The loaded handler then shows the ad at once and clears the flag, and
 * the failure handler also clears it. Rewards go to GameConfigs2018.mee.onVideoRewarded. When an
 * interstitial loads outside the in-game page while needAutoInterstitial is set, it triggers one
 * showRotationAds call and then clears the request.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class Zenritro_AdmobManager : MonoBehaviour
{
	/// <summary>
	/// Ad unit id used by both rewarded load paths, so it must be set before either one runs.
	/// </summary>
	public static string Admob_Reward_Video_ID = string.Empty;
	private RewardBasedVideoAd rewardBasedVideo;
	public static Zenritro_AdmobManager mee;
	public static string adMobID = string.Empty;


	static GameObject admobRewardedLoadingObj;
	/// <summary>
	/// Static flag that lets loadGoogleVideoForFirstTime send its preload request only once per
	/// run.
	/// </summary>
	static bool loadedFirstTimeReward;
	/// <summary>
	/// True from the moment ShowGoogleRewardedAd finds no ready ad until the load or failure
	/// callback arrives; while it is true, a loaded ad is shown automatically.
	/// </summary>
	public static bool loadingRewardedVideoProgressively;



	#region Getset Admob rewarded Loading Obj
	/// <summary>
	/// Assigning the object also syncs its visibility with the pending-load flag, so an object
	/// assigned while a load is pending appears at once.
	/// </summary>
	public static GameObject AdmobRewardedLoadingObj {
		get {
			return admobRewardedLoadingObj;
		}
		set {
			admobRewardedLoadingObj = value;



			if (loadingRewardedVideoProgressively) {
				admobRewardedLoadingObj.SetActive (true);
			} else {
				admobRewardedLoadingObj.SetActive (false);
			}
		}
	}
	#endregion



	private InterstitialAd interstitial;
	/// <summary>
	/// Page for which an interstitial should show as soon as one loads; none means nothing is
	/// pending.
	/// </summary>
	public static AdsPageType needAutoInterstitial;



	#region StartEvents
	void Awake ()
	{
		// mee is set before initAdmob, so its null check passes and the static helpers have an
		// instance to use.
		mee = this;  
		initAdmob ();
	}
	#endregion


	void initAdmob ()
	{
		if (mee == null) {
			Zenritro_Utils2018.jarToast ("Admob Not Implemented.!"); 
			return;
		}


		// The handlers attach to the shared rewarded-video instance, so they receive the events of
		// loads started by both static load methods.
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed; 


	}


	public void HandleRewardBasedVideoRewarded (object sender, Reward args)
	{
		GameConfigs2018.mee.onVideoRewarded (true);
	}

	public void HandleRewardBasedVideoLoaded (object sender, EventArgs args)
	{
		MonoBehaviour.print ("HandleRewardBasedVideoLoaded event received");

		// Only a load started by ShowGoogleRewardedAd shows itself; the preload from
		// loadGoogleVideoForFirstTime stays ready until the next ShowGoogleRewardedAd call.
		if(loadingRewardedVideoProgressively)
		{
			if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded ()) {
				rewardBasedVideo.Show ();
				loadingRewardedVideoProgressively = false;
				if (admobRewardedLoadingObj != null) {
					admobRewardedLoadingObj.SetActive (false); 
				}
			}	
				
		}
	}

	public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		// Clearing the flag lets the next ShowGoogleRewardedAd call send a new request instead of
		// waiting on one that has failed.
		loadingRewardedVideoProgressively = false;
		if (admobRewardedLoadingObj != null) {
			admobRewardedLoadingObj.SetActive (false); 
		}
		MonoBehaviour.print ("HandleRewardBasedVideoFailedToLoad event received with message: "
		+ args.Message);
		Zenritro_Utils2018.jarToast ("G Video Err=" + args.Message, true);
	}

	public void HandleRewardBasedVideoOpened (object sender, EventArgs args)
	{
		MonoBehaviour.print ("HandleRewardBasedVideoOpened event received");
		Zenritro_FbManager.LogImpressions ("AR", GameConfigs2018.currentPageType.ToString (), "opened_ar");

	}

	public void HandleRewardBasedVideoStarted (object sender, EventArgs args)
	{
		MonoBehaviour.print ("HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed (object sender, EventArgs args)
	{
		MonoBehaviour.print ("HandleRewardBasedVideoClosed event received");
	}

	public void HandleRewardBasedVideoLeftApplication (object sender, EventArgs args)
	{
		MonoBehaviour.print ("HandleRewardBasedVideoLeftApplication event received");
	}





	public static void loadGoogleVideoForFirstTime ()
	{
		if (mee == null) {
			Zenritro_Utils2018.jarToast ("Admob Not Implemented.!"); 
			return;
		}

		if (!loadedFirstTimeReward) {
			mee.rewardBasedVideo.LoadAd (new AdRequest.Builder ().Build (),
				Admob_Reward_Video_ID);
			loadedFirstTimeReward = true;
		}
	}

	/// <summary>
	/// Returns true only when a ready ad was shown by this call. It returns false when it starts a
	/// load, and that ad then shows itself from HandleRewardBasedVideoLoaded.
	/// </summary>
	public static bool ShowGoogleRewardedAd ()
	{
		#region rewarded
		if (mee == null) {
			Zenritro_Utils2018.jarToast ("Admob Not Implemented.!"); 
			return false;
		}

		if (mee.rewardBasedVideo != null && mee.rewardBasedVideo.IsLoaded ()) {
			#region loaded before
			mee.rewardBasedVideo.Show ();
			Zenritro_Utils2018.jarToast ("Reward Video From Google", true);
			return true;

			#endregion

		} else {
			#region request new


			// While a load is pending, repeated calls add no extra requests and return false.
			if (!loadingRewardedVideoProgressively) {
				loadingRewardedVideoProgressively = true;
				if (admobRewardedLoadingObj != null) {
					admobRewardedLoadingObj.SetActive (true); 
				}


				mee.rewardBasedVideo.LoadAd (new AdRequest.Builder ().Build (),
					Admob_Reward_Video_ID);
			}
	


			#endregion
		}
		#endregion
		return false;
	}


	/**  FullScreen purpose */
	public static void LoadFullScreenAd ()
	{

		// Initialize an InterstitialAd.
		if (mee.interstitial != null)
			UnityEngine.Debug.Log ("loadFullScreen BeforeAd=" + mee.interstitial.IsLoaded ());
		 
		 // A new InterstitialAd is built when none exists or the current one is not loaded; a
		 // loaded one is kept so it can still be shown.
		 if ( mee.interstitial == null || ( mee.interstitial != null && !mee.interstitial.IsLoaded ()))
		{
			if (mee.interstitial != null)
				mee.interstitial.Destroy ();
			mee.interstitial = new InterstitialAd (adMobID);
			mee.interstitial.LoadAd (new AdRequest.Builder ().Build ());
			mee.interstitial.OnAdOpening += HandleOnAdOpened;
			mee.interstitial.OnAdLoaded += Interstitial_OnAdLoaded;
			Zenritro_Utils2018.jarToast ("admob requested.", true);
		} else {
			Zenritro_Utils2018.jarToast ("No admob requested.already..?", true);
		}
	}



	private static void Interstitial_OnAdLoaded (System.Object sender, EventArgs e)
	{
		// On the in-game page, needAutoInterstitial stays set and waits for a later load that
		// happens on another page.
		if (GameConfigs2018.currentPageType != AdsPageType.ingame) {
			if (needAutoInterstitial!=AdsPageType.none) {
				Debug.Log ("Auto Interstital balutm..!");
				GameConfigs2018.mee.showRotationAds (GameConfigs2018.currentLevel, needAutoInterstitial);
				// Reset so that one request gives only one automatic show.
				needAutoInterstitial = AdsPageType.none;
			}
		}
	}


	//Admob/Fb Interstials on screen.
	static void HandleOnAdOpened (System.Object sender, EventArgs args)
	{
		Zenritro_FbManager.LogImpressions ("AI", GameConfigs2018.currentPageType.ToString (), "opened_ai");
	}

	public static bool ShowAdmobIfYouCan ()
	{
		if (mee == null) {
			Zenritro_Utils2018.jarToast ("Admob Not Implemented.!"); 
			return false;
		}
		// An interstitial is shown only if it has already loaded; this method never starts a load.
		if (mee.interstitial != null && mee.interstitial.IsLoaded ()) {
			mee.interstitial.Show ();
			return true;
		} else
			return false;
	}

	public static bool isAdmobFullScreenLoaded ()
	{
		if (mee == null) {
			Zenritro_Utils2018.jarToast ("Admob Not Implemented.!"); 
			return false;
		}
		if (mee.interstitial == null)
			return false;

		return mee.interstitial.IsLoaded ();
	}

}
