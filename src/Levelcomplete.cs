/*
 * Drives the level-complete screen: on enable it rates the finish time with 1 to 3 stars and shows
 * a popup offering to double the score through a rewarded video. Whether the player watches fully,
 * stops early or skips, the flow ends in Levelcompleteup, which saves unlock and cash progress and
 * fills the result texts, followed by an ad call. Scores and times come from UIcontrol's static
 * fields.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Levelcomplete : MonoBehaviour
{
	public int starcount = 1;

	public Text _Assigntime;

	public Text _Assingscore;

	public Text _Ratetext;

	public Text _fbsharetext;

	public GameObject[] _TotalStars;

	public GameObject _Levelcompleteset;

	public GameObject _Rateset;

	public GameObject _Shareset;

	public UIcontrol _UIcontrol;

	public bool Showratenow;

	public bool Showsharenow;

	public string Fbtext = string.Empty;

	public GameObject preLCScoreDoublePopup;

	public Text doubleCoinsTxt;

	public Text timee;

	private WaitForEndOfFrame wtend = new WaitForEndOfFrame();

	private int animatingScore;

	private bool isSkippedDouble;

	private void OnEnable()
	{
		// Stars depend on the time left: with _Timervalue 120, finishing at 50 leaves 70 > 60 for
		// 3 stars, at 70 leaves 50 > 40 for 2, and at 90 gives 1.
		if (UIcontrol._Timervalue - UIcontrol._Finishedtime > UIcontrol._Timervalue / 2f)
		{
			Debug.Log("3" + UIcontrol._Finishedtime);
			starcount = 3;
		}
		else if (UIcontrol._Timervalue - UIcontrol._Finishedtime > UIcontrol._Timervalue / 3f)
		{
			Debug.Log("2");
			starcount = 2;
		}
		else
		{
			Debug.Log("1");
			starcount = 1;
		}
		showPreLCScoreDouble();
		_Rateset.SetActive(false);
		_Shareset.SetActive(false);
		Showratenow = false;
		Showsharenow = false;
	}

	private void Levelcompleteup()
	{
		preLCScoreDoublePopup.SetActive(false);
		Menupage.Islevelcomplete = true;
		// Unlocks the next level only when the selected level is at or beyond the stored unlocked
		// count, so replaying an earlier level adds nothing.
		if (Menupage.Levelselected >= PlayerPrefs.GetInt(Menupage.Totallevelsunlocked))
		{
			PlayerPrefs.SetInt(Menupage.Totallevelsunlocked, PlayerPrefs.GetInt(Menupage.Totallevelsunlocked) + 1);
		}
		// Formats seconds as mm:ss, for example 125 gives 02:05.
		_Assigntime.text = $"{Mathf.FloorToInt(UIcontrol._Finishedtime / 60f):00}:{Mathf.FloorToInt(Mathf.Abs(UIcontrol._Finishedtime % 60f)):00}";
		_Assingscore.text = string.Empty + UIcontrol._Scoretoassign;
		for (int i = 0; i < _TotalStars.Length; i++)
		{
			_TotalStars[i].SetActive(false);
			if (i <= starcount - 1)
			{
				_TotalStars[i].SetActive(true);
			}
			iTween.RotateAdd(_TotalStars[i], iTween.Hash("z", -360, "time", 0.25, "delay", 0.15, "easetype", "Linear"));
		}
		// Adds the final score, doubled if the video was watched, to the saved cash total before
		// that total is submitted to the leaderboard.
		PlayerPrefs.SetInt(Menupage.Totalcashavailable, PlayerPrefs.GetInt(Menupage.Totalcashavailable) + UIcontrol._Scoretoassign);
		if (GameConfigs2018.mee)
		{
			Zenritro_GPGManager.submitScoreToLeaderBoard(PlayerPrefs.GetInt(Menupage.Totalcashavailable));
			Zenritro_GPGManager.checkAchievementUnlock(Menupage.Levelselected);
		}
	}

	private void Showad()
	{
	}

	private void Showratepopup()
	{
		_Rateset.SetActive(true);
	}

	private void showPreLCScoreDouble()
	{
		timee.text = $"{Mathf.FloorToInt(UIcontrol._Finishedtime / 60f):00}:{Mathf.FloorToInt(Mathf.Abs(UIcontrol._Finishedtime % 60f)):00}";
		doubleCoinsTxt.text = " " + UIcontrol._Scoretoassign.ToString();
		preLCScoreDoublePopup.SetActive(true);
	}

	public void doubleMyScoreWithVideo()
	{
		GameConfigs2018.mee.showURewardedVideoHere(delegate(bool result)
		{
			if (result)
			{
				Debug.Log("double watched fully..!");
				animatingScore = UIcontrol._Scoretoassign;
				// Keeps the old score in animatingScore so the counter can count up from it to the
				// doubled value.
				UIcontrol._Scoretoassign *= 2;
				StartCoroutine(ScoreDoubleAnim());
			}
			else
			{
				Debug.Log("Not Watched Video No double.....");
				// A video not watched to the end completes the level with the undoubled score and
				// is treated like a skip for the ad choice.
				Invoke("delayHide", 0.1f);
				Levelcompleteup();
				isSkippedDouble = true;
				Invoke("ShowUR_Admob", 0.6f);
			}
		});
	}

	private IEnumerator ScoreDoubleAnim()
	{
		while (true)
		{
			yield return wtend;
			animatingScore += 50;
			doubleCoinsTxt.text = animatingScore.ToString();
			// Counts up 50 per frame, for example 200 doubled to 400 ends after 4 frames, then
			// shows the exact doubled value and completes the level.
			if (animatingScore >= UIcontrol._Scoretoassign && !Menupage.Islevelcomplete)
			{
				Debug.Log("Exists in this condition ...." + animatingScore + " _" + UIcontrol._Scoretoassign);
				doubleCoinsTxt.text = string.Empty + UIcontrol._Scoretoassign;
				StopCoroutine("ScoreDoubleAnim");
				Invoke("delayHide", 0.1f);
				Levelcompleteup();
				Invoke("ShowUR_Admob", 0.6f);
				yield break;
			}
		}
	}

	private void delayHide()
	{
		preLCScoreDoublePopup.SetActive(false);
	}

	public void doubleMyScore_Skip()
	{
		preLCScoreDoublePopup.SetActive(false);
		Levelcompleteup();
		isSkippedDouble = true;
		Invoke("ShowUR_Admob", 0.5f);
	}

	/// <summary>
	/// After a skip, tries the Unity rewarded ad unless no-ads is owned, and falls back to rotation
	/// ads if it isn't shown. Without a skip, only rotation ads run.
	/// </summary>
	private void ShowUR_Admob()
	{
		if (isSkippedDouble)
		{
			Debug.Log("zenritro ads Video skipped..!");
			if (PlayerPrefs.GetString(GameConfigs2018.NoAdsDone) == "true" || !Zenritro_UnityAdsManager.ShowUnityRewardedAd("video"))
			{
				if (GameConfigs2018.mee)
				{
					GameConfigs2018.mee.showRotationAds(Menupage.Levelselected, AdsPageType.lc, false);
				}
			}
			else
			{
				// Reached only when the Unity ad call returns true; logs the level-complete event
				// and runs the rating check.
				Zenritro_FbManager.LogLCEvent(Menupage.Levelselected, 1f);
				GameConfigs2018.mee.checkDynamicRating();
			}
		}
		else
		{
			Debug.Log("zenritro ads Video not skipped..!");
			if (GameConfigs2018.mee)
			{
				GameConfigs2018.mee.showRotationAds(Menupage.Levelselected, AdsPageType.lc, false);
			}
		}
	}

	public void Nextbtnclicked()
	{
		// The rate popup comes first, then share, then home; both flags are reset to false on each
		// enable.
		if (Showratenow)
		{
			Showratepopup();
			Showratenow = false;
		}
		else if (Showsharenow)
		{
			Checkfbsharenow();
			Showsharenow = false;
		}
		else
		{
			_UIcontrol.Gotohome();
			Showratenow = false;
		}
	}

	public void Ratenow()
	{
	}

	public void Fbsharenow()
	{
	}

	public void Fbsharebuttonfunc()
	{
	}

	private void Checkfbsharenow()
	{
	}

	private void Gohomenowfunc()
	{
		_UIcontrol.Gotohome();
	}
}
