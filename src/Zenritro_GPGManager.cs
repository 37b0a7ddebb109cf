/*
 * Connects the game to Google Play Games. Start configures and activates the platform and fills
 * allAchievements with ten ids. The static helpers sign in when needed, open the achievement and
 * leaderboard screens, report achievements and scores, and read player stats.
 * unlockAchievementsInThisLevel on mee pairs each level number with the achievement at the same
 * index. getStats forwards the session count as a playerstats message to mee's GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Zenritro_GPGManager : MonoBehaviour
{

	public static Zenritro_GPGManager mee;
	/// <summary>
	/// Filled by Start; entry i is the achievement reported when the level stored in
	/// unlockAchievementsInThisLevel[i] is reached.
	/// </summary>
	public static string[] allAchievements = new string[10];
	/// <summary>
	/// Level numbers by achievement index: if element 2 holds 15, then checkAchievementUnlock(15)
	/// reports allAchievements[2].
	/// </summary>
	public int[] unlockAchievementsInThisLevel = new int[10];


	#region Awake

	void Awake ()
	{
		mee = this;

	}
	#endregion


	// Use this for initialization


	void Start ()
	{

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ().Build ();
		// The platform is initialized and activated before the Social calls below, so those calls
		// go to Play Games.
		PlayGamesPlatform.InitializeInstance (config);
		// recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = false;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate ();
		(Social.Active as GooglePlayGames.PlayGamesPlatform).SetDefaultLeaderboardForUI ("YOUR_LEADERBOARD_ID");


		allAchievements [0] = "YOUR_ACHIEVEMENT_ID_1";
		allAchievements [1] = "YOUR_ACHIEVEMENT_ID_2";
		allAchievements [2] = "YOUR_ACHIEVEMENT_ID_3";
		allAchievements [3] = "YOUR_ACHIEVEMENT_ID_4";
		allAchievements [4] = "YOUR_ACHIEVEMENT_ID_5";
		allAchievements [5] = "YOUR_ACHIEVEMENT_ID_6";
		allAchievements [6] = "YOUR_ACHIEVEMENT_ID_7";
		allAchievements [7] = "YOUR_ACHIEVEMENT_ID_8";
		allAchievements [8] = "YOUR_ACHIEVEMENT_ID_9";
		allAchievements [9] = "YOUR_ACHIEVEMENT_ID_10";

	}

	#region login



	/// <summary>
	/// Autos the startup login check.
	/// </summary>
	public static void AutoGoogleSignIn ()
	{
		// A user who is already signed in skips the sign-in prompt and has stats read at once.
		if (Social.localUser != null && Social.localUser.authenticated) {
			getStats ();
		} else {
			Social.localUser.Authenticate ((bool success) => {
				Debug.Log ("Google Play Success=" + success);
				if (success) {
					getStats ();
				}
			});
		}
	}
	#endregion



	#region Show Achievements
	/// <summary>
	/// Shows the achievements.
	/// </summary>
	public static void showAchievements ()
	{
		if (mee == null) {
			Zenritro_Utils2018.jarToast ("GooglePlayManager.cs not added...");
		}

		if (Social.localUser.authenticated) {
			Debug.Log ("Opening ShowAchievementsUI");
			Social.ShowAchievementsUI ();
		} else {
			// The achievements screen opens only after sign-in succeeds; a failure is only logged.
			Social.localUser.Authenticate ((bool success) => {
				Debug.Log ("Google Play Success=" + success);
				if (success) {
					Debug.Log ("Opening ShowAchievementsUI");
					Social.ShowAchievementsUI ();
				}
			});
		}
	}
	#endregion

	#region ShowLeaderBoard
	/// <summary>
	/// Shows the leaderboard.
	/// </summary>
	public static void showLeaderBoard ()
	{
		if (mee == null) {
			Zenritro_Utils2018.jarToast ("GooglePlayManager.cs not added...");
		}

		if (Social.localUser.authenticated) {
			Debug.Log ("Opening ShowLeaderboardUI");
			Social.ShowLeaderboardUI ();
		} else {
			Social.localUser.Authenticate ((bool success) => {
				Debug.Log ("Google Play Success=" + success);
				if (success) {
					Debug.Log ("Opening ShowLeaderboardUI");
					Social.ShowLeaderboardUI ();
				}
			});
		}
	}


	#endregion

	/// <summary>
	/// Checks the achievement unlock.
	/// </summary>
	/// <param name="currentLevel">Current level.</param>
	public static void checkAchievementUnlock (int currentLevel)
	{

		if (mee == null || mee.unlockAchievementsInThisLevel.Length < allAchievements.Length) {
			Zenritro_Utils2018.jarToast ("Achievements are not defined in unlockAchievementsInThisLevel \n or GooglePlayManager.cs not added..");

		}

		try {
			// IndexOf returns the first match, so a level listed twice unlocks only the lower
			// index, and -1 means this level unlocks nothing.
			int achievementIndex = Array.IndexOf (mee.unlockAchievementsInThisLevel, currentLevel);
			if (achievementIndex != -1) {
				// Progress is reported only while signed in; otherwise a toast names the index and
				// nothing is queued.
				if (Social.localUser.authenticated) {
					// Progress of 100 reports the achievement as fully unlocked.
					Social.ReportProgress (allAchievements [achievementIndex], 100.0f, (bool success) => {
						Zenritro_Utils2018.jarToast ("Acheivement Unlocked=" + success + " id=" + allAchievements [achievementIndex], true);
					});
				} else {
					Zenritro_Utils2018.jarToast ("Google Play Not signed in Ach=" + achievementIndex, true);
				}
			}
		} catch (Exception ex) {
			Debug.LogError ("Acheivement error" + ex.Message);

		}
	}

	/// <summary>
	/// Uns the lock this ach.
	/// </summary>
	/// <param name="achNo">Ach no.</param>
	public static void UnLockThisAch (int achNo)
	{
		// achNo indexes allAchievements directly and must be between 0 and 9; unlike
		// checkAchievementUnlock, no sign-in check happens here.
		Social.ReportProgress (allAchievements [achNo], 100.0f, (bool success) => {
			Zenritro_Utils2018.jarToast ("Acheivement Unlocked=" + success + " id=" + allAchievements [achNo], true);
		});
	}

	/// <summary>
	/// Submits the score to leader board.
	/// </summary>
	/// <param name="scoree">Scoree.</param>
	public static void submitScoreToLeaderBoard (int scoree)
	{

		if (Social.localUser.authenticated) {

			// Scores go to the same leaderboard id that Start sets as the default for the
			// leaderboard screen.
			Social.ReportScore (scoree, "YOUR_LEADERBOARD_ID", (bool success) => {
				Zenritro_Utils2018.jarToast ("Google Play Leader Score submitted=" + scoree, true);
			});
		} else {
			Zenritro_Utils2018.jarToast ("Google Play Not signed in Ach=" + scoree, true); 
		} 
	}



	/// <summary>
	/// Signs the out.
	/// </summary>
	public static void signOut ()
	{
		(Social.Active as GooglePlayGames.PlayGamesPlatform).SignOut ();
		Debug.Log ("Signed Out");
	}




	/// <summary>
	/// Gets the stats.
	/// </summary>
	public static void getStats ()
	{
		(Social.localUser as GooglePlayGames.PlayGamesLocalUser).GetStats ((rc, stats) => {

			if (rc <= CommonStatusCodes.Success) {
				Debug.Log (stats.NumberOfSessions); // read stats 

				// SendMessage reaches any component on mee's GameObject that has a playerstats
				// method, passing the session count.
				mee.gameObject.SendMessage ("playerstats", stats.NumberOfSessions);  

			}

		}); 
	}


}
