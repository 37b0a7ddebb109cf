using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings and ads rotation of the framework. Lives on the manager object with CallBAcksVideoInapps
/// and the Zenritro_* managers, and must wake before them.
/// </summary>
public class GameConfigs2018 : MonoBehaviour
{

	#region static fields
	public static GameConfigs2018 mee;

	public static bool isLandScapeGame = true;
	public static bool allVideo = false;
	public static bool isTester = false;
	public static string NoAdsDone = "NoAdsDone";
	public static string discountID = "bundle_discount";

	public static Dictionary<string, string> finalDataDictionary = new Dictionary<string, string> ();
	public static string[] SetsSeps = new string[] { ";" };
	public static string[] Seps = new string[] { "," };

	public static AdsPageType currentPageType = AdsPageType.none;
	public static int currentLevel;
	public static float adshowenAt;
	public static GTARewardType currentRewardDetrails;
	public static bool fromPromo;
	#endregion


	#region settings
	// 0-4 coin packs of 1000 / 5000 / 12500 / 30000 / 75000, 5 all suits, 6 all levels, 7 no ads,
	// 8 unlimited resumes, 9 the discount bundle.
	public string[] inappIds_All = new string[] {
		"coins_1000", "coins_5000", "coins_12500", "coins_30000", "coins_75000",
		"all_suits", "all_levels", "no_ads", "unlimited_resumes", discountID
	};
	public string[] inappIds_Buy_OneTimeOnly = new string[] {
		"all_suits", "all_levels", "no_ads", "unlimited_resumes", discountID
	};
	public int videoRewardCoinsToAdd = 500;
	// "false", or sets of name,imageURL,link separated by ";"
	public string exitImages = "false";
	public ExitNewUI exitUI;
	#endregion

	Action<bool> videoCallback;


	#region StartEvents
	void Awake ()
	{
		mee = this;
		finalDataDictionary ["exitimages"] = exitImages;
	}

	void Start ()
	{
		StartCoroutine (startManagers ());
	}

	// one frame later, so the managers' own Start has run
	IEnumerator startManagers ()
	{
		yield return null;
		Zenritro_UnityAdsManager.loadUnityads ();
		Zenritro_AdmobManager.loadGoogleVideoForFirstTime ();
		Zenritro_AdmobManager.LoadFullScreenAd ();
		Zenritro_GPGManager.AutoGoogleSignIn ();
		Zenritro_Utils2018.localNotifList = new string[] {
			"Your free coins are waiting in ",
			"New skies to fly in ",
			"Come back for a flight in "
		};
		Zenritro_Utils2018.StartLocalNotifications ();
		if (exitUI) {
			exitUI.loadAllExitImages ();
		}
	}
	#endregion


	#region rotation ads
	public void showRotationAds (int level, AdsPageType pageType, bool showUnityVideo = true)
	{
		currentPageType = pageType;
		currentLevel = level;
		SendMessage ("showRotationAds_Start");

		if (pageType == AdsPageType.ingame) {
			Zenritro_FbManager.LogInGame (level, 1);
		} else if (pageType == AdsPageType.lf) {
			Zenritro_FbManager.LogLFEvent (level, 1);
		} else if (pageType == AdsPageType.lc) {
			Zenritro_FbManager.LogLCEvent (level, 1);
		}

		if (PlayerPrefs.GetString (NoAdsDone) != "true" && pageType != AdsPageType.ingame && pageType != AdsPageType.none) {
			if (Zenritro_AdmobManager.ShowAdmobIfYouCan () || (showUnityVideo && Zenritro_UnityAdsManager.ShowUnityRewardedAd ("video"))) {
				adshowenAt = Time.time;
				Zenritro_AdmobManager.needAutoInterstitial = AdsPageType.none;
			}
		}
		Zenritro_AdmobManager.LoadFullScreenAd ();

		SendMessage ("showRotationAds_End");
	}
	#endregion


	#region rewarded video
	/// <summary>
	/// Shows a rewarded video, Unity's first, else Admob's; the callback gets the result once.
	/// </summary>
	public void showURewardedVideoHere (Action<bool> callback)
	{
		videoCallback = callback;
		if (!Zenritro_UnityAdsManager.ShowUnityRewardedAd () && !Zenritro_AdmobManager.ShowGoogleRewardedAd ()
		    && !Zenritro_AdmobManager.loadingRewardedVideoProgressively) {
			onVideoRewarded (false);
		}
	}

	/// <summary>
	/// Video buttons: rewardType is a GTARewardType as int; the reward goes to CallBAcksVideoInapps.
	/// </summary>
	public void showVideoForReward (int rewardType)
	{
		currentRewardDetrails = (GTARewardType)rewardType;
		showURewardedVideoHere (null);
	}

	public void onVideoRewarded (bool watched)
	{
		Action<bool> callback = videoCallback;
		videoCallback = null;
		if (callback != null) {
			callback (watched);
		} else {
			SendMessage ("VideoWatchedCallBacks", watched);
		}
	}
	#endregion


	#region rating
	public void checkDynamicRating ()
	{
		if (PlayerPrefs.GetString (Menupage.Israted) != "true") {
			Application.OpenURL ("market://details?id=" + Application.identifier);
			PlayerPrefs.SetString (Menupage.Israted, "true");
		}
	}
	#endregion
}
