using UnityEngine;
using Facebook.Unity;
using Answers = Fabric.Answers.Answers;

public class Zenritro_FbManager : MonoBehaviour
{


	#region Awake

	void Awake ()
	{  
		// ActivateApp needs an initialized SDK, so on first start it runs from the Init callback.
		if (FB.IsInitialized) {
			FB.ActivateApp ();
		} else {
			//Handle FB.Init
			FB.Init (() => {
				FB.ActivateApp ();
				Zenritro_Utils2018.jarToast ("2Fb activated..", true);
			});
		}  
	}

	/// <summary>
	/// pauseStatus is false on resume, so activation is logged again each time the app returns to
	/// the foreground.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{

		// Check the pauseStatus to see if we are in the foreground or background
		if (!pauseStatus) {
			//app resume
			if (FB.IsInitialized) {
				FB.ActivateApp ();
			}
		}
	}
	#endregion



	public static void LogLCEvent (int level, float valToSum)
	{  

		// The score is always reported as 1, whatever valToSum holds.
		Answers.LogLevelEnd (
			"lv" + level,
			1.0000,// Score is a supported numeric type
			true,
			null);

		Debug.Log ("LevelComplete.currentScore=" + 1);
	}


	public static void LogInGame (int level, float valToSum)
	{

		Answers.LogLevelStart ("lv" + level);

	}


	public static void LogLFEvent (int level, float valToSum)
	{  

		Answers.LogLevelEnd (
			"lv" + level,
			1.0000,// Score is a supported numeric type
			false,
			null);

	}


	//ar ai ur
	public static void LogImpressions (string adSdk, string inpage, string status)
	{  

		Answers.LogContentView (adSdk,
			inpage, status, null);

	}
}
