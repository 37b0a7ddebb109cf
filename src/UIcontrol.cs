/*
 * Runs the in-level HUD. On Start it reads the selected level's checkpoint, stunt, score and time
 * targets from per-level arrays, using the level number minus one as the index. Each Update then
 * counts the time target down, and at zero it plays the finish animation and schedules the
 * level-fail screen through the first crash checker. Button handlers forward boost, parachute,
 * stunt and camera changes to the wing object, and pause or resume through Time.timeScale. Static
 * counters and save-point vectors are shared with other scripts and outlive scene reloads, so
 * Start clears the counters whenever a level scene begins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;

public class UIcontrol : MonoBehaviour {
		
	public GameObject[] Controls;
	/// <summary>
	/// Static, so save-point values persist across scene loads; Resetlevl clears Savepos before
	/// reloading.
	/// </summary>
	public static Vector3 Savepos;
	public static Vector3 Saverot;
	public static Vector3 Savecampos;
	public static Vector3 Savecamrot;
	public static int Targetcirclecount;
	public static int Targetstutncount;
	public static int Collectedcirclecount;
	public static int Collectedstuntcount;
	public static int _Scoretoassign;
	/// <summary>
	/// One-based suit number set by the upgrade page before a level loads; it stays 4 if nothing
	/// sets it.
	/// </summary>
	public static int Playernumber = 4;


	public wing _wingobj;
	public Text Showstunttarget;
	public Text Showcheckpointtarget;
	
	public Text Assigntargetcheckpoints,Assigntargetstuts;
	/// <summary>
	/// Per-level tables indexed by Levelnumber minus 1, so level 3 reads index 2 and each table
	/// needs an entry for every level.
	/// </summary>
	public int[] Assigncirclecount;
	public int[] Assignstuntcount;
	public int[] Assigntimervalues;
	public int[] Assignscorevalues;
	
	public int Levelnumber = 1;
	
	public Image Boosterfillimg,Stuntfillimg;
	public GameObject Stuntfillset,Goggleset,Levelcompleteset,Levelfailset;
	public GameObject _Pauseset,_Controlset,_Loadingset,_Exitset;
	
	public GameObject _Storegroup;
	
	public GameObject _watchvideoset;
	
	public GameObject _Targetboard,_Savepointreachedboard,_Checkpointparticle,_Stuntcircle;
	
	public static UIcontrol obj;
	
	public Virtualjoystick _virtualjoystickobj;
	
	void Awake()
	{        
		// The last instance to wake wins; the resume popup reads and resets timer state through
		// this reference.
		obj = this;
	}	
	
	public static bool Islevelcomplete;
    /// <summary>
    /// Set only when the countdown ends; the resume popup uses it to choose between a full-health
    /// and an extra-time resume.
    /// </summary>
    public bool isTimerFinished = false;
	void Start()
	{
		
		// The counters are static and survive a reload, so they are zeroed before the level's
		// targets are read.
		Targetcirclecount = Targetstutncount =  0;
		Collectedcirclecount = Collectedstuntcount =0;
		
		Levelnumber = Menupage.Levelselected;
		

		Targetcirclecount = Assigncirclecount[Levelnumber-1];
		Targetstutncount = Assignstuntcount[Levelnumber-1];
		
		_Scoretoassign = Assignscorevalues[(Levelnumber-1)];
		
		Showcheckpointtarget.text = "0/"+Targetcirclecount;
		Showstunttarget.text = "0/"+Targetstutncount;
		
		
		targetseconds = Timeseconds = 0;
		_Timervalue = _Finishedtime = 0;
		// targetseconds is the live countdown; Timeseconds keeps the level's starting value.
		Timeseconds = Assigntimervalues[(Levelnumber-1)];
		
		targetseconds = Timeseconds;

		Levelcompleteset.SetActive(false);
		Levelfailset.SetActive(false);
		_Loadingset.SetActive(false);
		_Targetboard.SetActive(false);
		_Savepointreachedboard.SetActive(false);
		
		_Timervalue = Timeseconds;
	
		Assigntargetcheckpoints.text = "CHECKPOINTS : "+Targetcirclecount;
		Assigntargetstuts.text = "STUNTS : "+Targetstutncount; 
        if (GameConfigs2018.mee)
        {

            GameConfigs2018.mee.showRotationAds(Levelnumber, AdsPageType.ingame);
        }
		// Invoke uses scaled time, so pausing delays the board, which appears after 10 seconds and
		// hides 2 seconds later.
		Invoke("EnableTargetboard",10);
		
		CheckallStorebuttons();
	}
	
	#region targetboard
	void EnableTargetboard()
	{
		_Targetboard.SetActive(true);
		// Cancelling first restarts the 2-second hide, so an earlier pending hide cannot cut a new
		// showing short.
		CancelInvoke("DisableTargetboardd");
		Invoke("DisableTargetboardd",2);
	}
	void DisableTargetboardd()
	{
		_Targetboard.SetActive(false);
	}
	public void EnabledSavepointboard()
	{
		_Savepointreachedboard.SetActive(true);
		CancelInvoke("Disablesavepointboard");
		Invoke("Disablesavepointboard",2);
	}
	void Disablesavepointboard()
	{
		_Savepointreachedboard.SetActive(false);
	}
	#endregion
	
	#region Controls
	public void Disablecontrols()
	{
		_Controlset.SetActive(false);
	}
	
	public void Enablecontrols()
	{
		_Controlset.SetActive(true);
	}
	
	public void Resetlevl()
	{
		// timeScale is global and persists across scene loads, so a reset from the paused menu
		// must restore it.
		Time.timeScale = 1;
		// Statics outlive the reload, so the old save position is cleared before the scene starts
		// again.
		Savepos = Vector3.zero;	
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	public void Showtagettext()
	{
		Showcheckpointtarget.text = Collectedcirclecount+"/"+Targetcirclecount;
		Showstunttarget.text = Collectedstuntcount+"/"+Targetstutncount;
	}

	public void Boostnow()
	{
		_wingobj.Enableboosternow();
		// Tutorial step: on level 1, the first boost moves help from step 1 to 2 and restores
		// normal time before the next hint.
		if (Helpscript.obj && Helpscript.obj.Helpcount == 1 && Helpscript.obj.Levelnumber == 1) {
			Helpscript.obj.Helpcount = 2;
			Time.timeScale=1;
			Helpscript.obj.Showlevel1help(Helpscript.obj.Helpcount);
		}
    }
                    
	public void Parachutenow()
	{
		// With Flycount at zero the parachute is closed and Flycount set to 1, so a later press
		// opens it unless the wing changes Flycount in between.
		if(_wingobj.Flycount!=0)
		{
			_wingobj.Enableparachutenow();
		}
		else
		{
			_wingobj.Disableparachute();
			_wingobj.Flycount = 1;
		}
	}
	
	public void Performstuntnow()
	{
		// The stunt counts toward the target before the wing performs it.
		Collectedstuntcount++;
		Showtagettext();
		_wingobj.Stuntnow();
		Stuntfillset.SetActive(false);
		_Stuntcircle.SetActive(true);
		if (Helpscript.obj && Helpscript.obj.Helpcount == 1 && Helpscript.obj.Levelnumber == 2) {
			Helpscript.obj.Helpcount = 2;
			Helpscript.obj.Showlevel2help(Helpscript.obj.Helpcount);
		}
    }
	
	public void Changecamview()
	{
		// Toggles between view 1 (camera detached, offset 1.5 up, goggle overlay hidden) and view
		// 2 (camera parented to the first-person anchor, turned 270 degrees on x, overlay shown);
		// any value other than 1 switches to view 1.
		if(_wingobj._camfollow.Camviewvalue != 1)
		{
			_wingobj._camfollow.transform.parent = null;
			_wingobj._camfollow.Playercamobj.transform.localPosition = new Vector3(0,1.5f,0);
			_wingobj._camfollow.Camviewvalue = 1;
			Goggleset.gameObject.SetActive(false);
		}
		else
		{
			_wingobj._camfollow.transform.parent = _wingobj._fpscamview.transform;
			_wingobj._camfollow.Playercamobj.transform.localPosition = new Vector3(0,0,0);
			_wingobj._camfollow.transform.localEulerAngles = new Vector3(270,0,0);
			_wingobj._camfollow.Camviewvalue = 2;
			Goggleset.gameObject.SetActive(true);
		}
	}
	
	public void Gotohome()
	{
		Time.timeScale = 1;
		_Loadingset.SetActive(true);
		Collectedcirclecount = Collectedstuntcount = 0;
		Application.LoadLevel("Menu");
	}
	
	public void Pausehomeclicked()
	{
		_Exitset.SetActive(true);
	}
	
	public void Exitclosenow()
	{
		_Exitset.SetActive(false);
	}
	
	public void Exitclicked()
	{
		// Time must run before the crash, because Invoke uses scaled time and the delayed fail
		// screen would never fire while timeScale is 0.
		Time.timeScale = 1;
		_Pauseset.SetActive(false);
		_Exitset.SetActive(false);
		_wingobj.thisobj.velocity = Vector3.zero;
		_wingobj.thisobj.angularVelocity = Vector3.zero;
		_wingobj.Crashnow();
		_wingobj.Checkcrashobjs[0].GetComponent<Checkcrash>().Invoke("Showlevelfail", 2f);
	}
	
	public void Pausenow()
	{
		// With timeScale 0, Time.deltaTime is 0, so the countdown in Update and any pending
		// Invokes also freeze.
		Time.timeScale = 0;
		_Pauseset.SetActive(true);
		_Controlset.SetActive(false);
	}
	
	public void Resumenow()
	{
		Time.timeScale = 1;
		_Pauseset.SetActive(false);
		_Controlset.SetActive(true);
	}
	
	public void Showmoregames()
	{
		if(ExitNewUI.mee) ExitNewUI.mee.ONorOff(true);
    }
	
	public void Changesoundtrack()
	{
      if(_wingobj._Ingamsoundmanger)
		{
			_wingobj._Ingamsoundmanger.Checktracksound();
		}
	}
	#endregion
	
	
	#region Timercoding
	/// <summary>
	/// Static; _Finishedtime adds up the seconds that pass while the countdown runs, and Start
	/// resets both to 0.
	/// </summary>
	public static float _Timervalue,_Finishedtime;
	
	
	
	/// <summary>
	/// Set when the countdown ends; the resume popup clears it to restart counting.
	/// </summary>
	public bool Stoptimer = false;

	public Text _Timertext;
	
	public int Timeseconds = 240;
	
	public float targetseconds = 240;
	float startTime;
	float restSeconds;
	int roundedRestSeconds;
	int displaySeconds;
	int displayMinutes;
	float countDownSeconds;
	string text;
	

	void Update () 
	{
		
		
		if(!Stoptimer)
		{
		targetseconds -=Time.deltaTime;
		
		restSeconds = targetseconds;

		// Rounding up keeps a second on screen until it has fully elapsed: 125.3 seconds left
		// gives 126, shown as 02:06. The zero case fires for any remaining time above -1 up to 0.
		roundedRestSeconds = Mathf.CeilToInt(restSeconds);

		if(roundedRestSeconds == 0)
		{
			
			Debug.Log("Stoptimer");
			// Stoptimer halts later frames, but this frame still formats the text and adds to
			// _Finishedtime; the fail screen is scheduled only if the first crash object carries a
			// Checkcrash.
			Stoptimer = true;
			Islevelcomplete = false;
			if(_wingobj.Checkcrashobjs[0].GetComponent<Checkcrash>())
			{
				isTimerFinished = true;
				_wingobj.Checkcrashobjs[0].GetComponent<Checkcrash>().Showfinishanim();
				_wingobj.Checkcrashobjs[0].GetComponent<Checkcrash>().Invoke("Showlevelfail", 2f);
			}
		}
		
		displaySeconds = Math.Abs( roundedRestSeconds%60) ;
		
		displayMinutes =Math.Abs( roundedRestSeconds/60);

		// Below zero the text keeps its last value; Math.Abs guards the modulo and division
		// against negative inputs.
		if ( targetseconds >= 0 )
		{
			text = string.Format("{0:00}:{1:00}", displayMinutes, displaySeconds);
								
		}

		_Timertext.text = string.Empty + text;
		
		_Finishedtime +=Time.deltaTime;
		}
	}
	#endregion
	
	#region Shaderset
	public GameObject _Unlockalllevlesbtn,_unlockallsuitsbtn;
	
	public Text _unlockalllevelstext,_unlockallsuitstext;
	
	#endregion
	
	#region purchasestorecoding
	public void ShowStorepage()
	{
		_Storegroup.SetActive(true);
	}
	
	public void HideStorepage()
	{
		_Storegroup.SetActive(false);
	}
	
	/// <summary>
	/// Each store button passes a fixed product number to the purchase manager; nothing in this
	/// class reacts to the result.
	/// </summary>
	public void purchaseNoads() {
     Zenritro_IABManager.mee.BUY(7);
    }
	
	public void UnlockallSuits() {
		Zenritro_IABManager.mee.BUY(5);
	}
	public void UnlockallLevels() {
     Zenritro_IABManager.mee.BUY(6);
    }
	
	/// <summary>
	/// Counts '1' characters in the saved suit string, one per unlocked suit; at 10 or more the
	/// unlock-all-suits button hides, and at 15 or more unlocked levels the unlock-all-levels
	/// button hides.
	/// </summary>
	public void CheckallStorebuttons()
	{
			     int Suitcount = 0;
			    char[] _validchecker = PlayerPrefs.GetString(Menupage.Totalupgradeunlocked).ToCharArray();
			    for(int i=0; i<_validchecker.Length; i++) {
				    if(_validchecker[i] == '1') {
					    Suitcount++;
				    }
			    }
			    if(Suitcount >= 10) {
				    _unlockallsuitsbtn.SetActive(false);
			    }
			    if(PlayerPrefs.GetInt(Menupage.Totallevelsunlocked) >= 15) {
					_Unlockalllevlesbtn.SetActive(false);
			    }
	}
	#endregion
}
