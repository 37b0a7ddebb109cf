/*
 * Shows Unity Ads placements and turns their results into reward callbacks and impression logs.
 * loadUnityads initializes with UnityAdsID only on supported platforms. ShowUnityRewardedAd sets
 * isUnityrewardednow from the placement key and shows the placement only if it is ready.
 * HandleShowResultOfUnityAd pays a reward only for a finished "rewardedVideo" placement, and a
 * skipped or failed show reports onVideoRewarded(false).
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Zenritro_UnityAdsManager : MonoBehaviour
{

	public static string UnityAdsID = string.Empty;
	public static Zenritro_UnityAdsManager mee;

	#region Awake

	void Awake ()
	{
		mee=this;
	}
	#endregion
 
	public static void loadUnityads ()
	{
		if (Advertisement.isSupported) {
			Advertisement.Initialize (UnityAdsID);
		}
	}


	/// <summary>
	/// Is the unity rewarded now.
	/// </summary>
	private static bool isUnityrewardednow = false;

	static void HandleShowResultOfUnityAd (ShowResult result)
	{

		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("UnityAd successfully shown.");

			// The flag is cleared before the reward, so one finished show pays once; a finished
			// non-rewarded placement is only logged.
			if (isUnityrewardednow) {
				isUnityrewardednow = false;
				GameConfigs2018.mee.onVideoRewarded (true);
			}
			Zenritro_FbManager.LogImpressions ("UR", GameConfigs2018.currentPageType.ToString (), "finished");
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			GameConfigs2018.mee.onVideoRewarded (false);
			Zenritro_FbManager.LogImpressions ("UR", GameConfigs2018.currentPageType.ToString (), "skipped");
			break;
		case ShowResult.Failed:
			GameConfigs2018.mee.onVideoRewarded (false);
			Debug.LogError ("The ad failed to be shown.");
			Zenritro_FbManager.LogImpressions ("UR", GameConfigs2018.currentPageType.ToString (), "failed");
			break;
		}
	}



	/// <summary>
	/// Shows the unity rewarded ad.
	/// </summary>
	/// <returns><c>true</c>, if unity rewarded ad was shown, <c>false</c> otherwise.</returns>
	public static bool ShowUnityRewardedAd (string locationkey="rewardedVideo")
	{
		if (mee == null) {
			Zenritro_Utils2018.jarToast ("Unity Ads Not implemented..!");
			return false;
		}
		 
		// The flag is set even if the placement is not ready; the next call overwrites it.
		if (locationkey == "rewardedVideo") {
			isUnityrewardednow = true;
		} else {
			isUnityrewardednow = false; }

		// Returns false without showing anything when the placement is not ready.
		if (Advertisement.IsReady (locationkey)) {
			
			ShowOptions options = new ShowOptions {
				resultCallback = HandleShowResultOfUnityAd
            
			};	
	
			Advertisement.Show (locationkey, options);
			// Only placements other than "rewarded" and "rewardedVideo" record their show time in
			// adshowenAt.
			if (locationkey != "rewarded" && locationkey != "rewardedVideo")
				GameConfigs2018.adshowenAt = Time.time;
			
			return true;
           
		} else { 
			return false;
		}
	}
}
