/*
 * Controls the main menu and owns the PlayerPrefs key names that the other pages use for saved
 * progress, cash, upgrades and flags. Awake seeds any missing save data and parks the two menu
 * panels off-screen. Start then either slides the menu in or, right after a completed level, jumps
 * straight to level select. Menuup and Menudown animate the panels and are called when switching
 * to and from the level, settings and upgrade pages. Menudown deactivates the menu once the
 * slide-out finishes.
 */
using UnityEngine; 
using UnityEngine.UI;

public class Menupage : MonoBehaviour 
 {
	public GameObject _Levelsobj;
	public GameObject _Settingsobj;
	public GameObject _Upgradeobj;

	public GameObject _set1;
	public GameObject _set2;
	public GameObject _Frame1;
	public GameObject _Frame2;

	public GameObject _Ratebtn;

	public GameObject _Playerchar;
	public GameObject _Upgradepos;

	Vector3 Initialpos;

	public Soundmanager _Soundmanager;

	public static string Totalupgradeunlocked="Totalupgradeunlocked";
	public static string Totallevelsunlocked="Totallevelsunlocked";
	public static string Totalcashavailable="Totalcashavailable";
	public static string Charcount_2="Charcount_2";
	public static string Charcount_3="Charcount_3";
	public static string Charcount_4="Charcount_4";
	public static string Israted="Israted";
	public static string Isshared="Isshared";
	public static string Upgradesextended="Upgradesextended";


	/// <summary>
	/// Static, so another scene can set it before loading the menu. Start reads it and clears it.
	/// </summary>
	public static bool Islevelcomplete=false;

	public static int Levelselected=0+1;

	//Single_Tone		*****
	public static Menupage Obj=null;

	void Awake()
	{
		// Restores normal time, since both Invoke delays and the tweens depend on it.
		Time.timeScale=1;
		Obj=this;
		Initializedatanow();
		Debug.Log("str " + PlayerPrefs.GetInt(Menupage.Totallevelsunlocked));

		Initialpos=transform.localPosition;
		
		Vector3 Tempvect;
		
		// The two panels start 1000 units below and above their resting y. Menuup brings them back
		// to 0.
		Tempvect=_set1.transform.localPosition;
		Tempvect.y=-1000;
		_set1.transform.localPosition=Tempvect;
		
		Tempvect=_set2.transform.localPosition;
		Tempvect.y=1000;
		_set2.transform.localPosition=Tempvect;
	}

	// Use this for initialization
	void Start()
	{
		// The selected level begins as the highest unlocked level, not the last one played.
		Levelselected = PlayerPrefs.GetInt(Totallevelsunlocked);
		if(Islevelcomplete==true)
		{
			Islevelcomplete=false;
			// After a completed level, level select opens after 0.5 s and the frames move at the
			// same delay. Otherwise the menu rises after 1.75 s and the frames follow at 2 s.
			Invoke("Levelsopen",0.5f);
			iTween.MoveTo(_Frame1.gameObject,iTween.Hash("y",-325,"time",0.25,"delay",0.5,"easetype","Linear","islocal",true));
			iTween.MoveTo(_Frame2.gameObject,iTween.Hash("y",325,"time",0.25,"delay",0.5,"easetype","Linear","islocal",true));
		}else
		{
			Invoke("Menuup",1.75f);
			iTween.MoveTo(_Frame1.gameObject,iTween.Hash("y",-325,"time",0.25,"delay",2,"easetype","Linear","islocal",true));
			iTween.MoveTo(_Frame2.gameObject,iTween.Hash("y",325,"time",0.25,"delay",2,"easetype","Linear","islocal",true));
		}

		if (GameConfigs2018.mee)
        { 
         GameConfigs2018.mee.showRotationAds(1, AdsPageType.menu, false); 
        }
	}

	void Showupgradenow()
	{
		_Upgradeobj.SetActive(true);
		_Upgradeobj.GetComponent<Upgradepage>().Upgradeopen();

		if(Menucamfollow.Obj)
		{
			Menucamfollow.Obj.Moveupgradepos();
		}

		gameObject.SetActive(false);
		_Soundmanager.Clicksound();
	}

	public void Levelsopen()
	{
		Menudown();
		_Levelsobj.SetActive(true);
		_Levelsobj.GetComponent<Levelselection>().Levelsopen();

		_Soundmanager.Clicksound();
		_Soundmanager.Fadeinsound();
	}

	public void Moregamesopen()
	{
		if(ExitNewUI.mee) ExitNewUI.mee.ONorOff(true);
	}

	public void Settingsopen()
	{
		_Settingsobj.SetActive(true);
		_Settingsobj.GetComponent<Settingspage>().Settingsopen();

		Menudown();
		_Soundmanager.Clicksound();
	}
	//    Other_Functions					******
	    public void Showleaderboards()
	    {
			Zenritro_GPGManager.showLeaderBoard();
	    }

	    public void Showachievements()
	    {
			Zenritro_GPGManager.showAchievements();
	    }

    /// <summary>
    /// Writes each default only when its key is missing, so existing progress is never overwritten.
    /// It is static so the preloader can call it before this page exists.
    /// </summary>
    public static void Initializedatanow()
    {
        if (!PlayerPrefs.HasKey(Totallevelsunlocked))
        {
            PlayerPrefs.SetInt(Totallevelsunlocked, 1);
        }

        if(!PlayerPrefs.HasKey(Totalcashavailable))
        {
            PlayerPrefs.SetInt(Totalcashavailable, 1000);
        }

        if (!PlayerPrefs.HasKey(Totalupgradeunlocked))
        {
            // Upgrade ownership is saved as a string with one character per upgrade; '1' marks an
            // owned upgrade, so only the first is owned at the start.
            PlayerPrefs.SetString(Totalupgradeunlocked, "10000");
        }

        if(!PlayerPrefs.HasKey(Israted))
        {
            PlayerPrefs.SetString(Israted, "false");
        }

        if(!PlayerPrefs.HasKey(Isshared))
        {
            PlayerPrefs.SetString(Isshared, "false");
        }

		if(!PlayerPrefs.HasKey(Charcount_2))
		{
			PlayerPrefs.SetInt(Charcount_2,5);
		}
		
		if(!PlayerPrefs.HasKey(Charcount_3))
		{
			PlayerPrefs.SetInt(Charcount_3,7);
		}

		if(!PlayerPrefs.HasKey(Charcount_4))
		{
			PlayerPrefs.SetInt(Charcount_4,9);
		}

		if(!PlayerPrefs.HasKey(Upgradesextended))
		{
			PlayerPrefs.SetString(Upgradesextended,"true");
			// Runs once, guarded by the Upgradesextended key. It adds five more slots: "10000"
			// becomes "1000000000", ten characters with only the first owned.
			PlayerPrefs.SetString(Totalupgradeunlocked,PlayerPrefs.GetString(Totalupgradeunlocked)+"00000");
		}
	}
	//    Other_Functions					******
	
	//UI_Animations			*******

	public void Menuup()
	{
		iTween.MoveTo(_set1.gameObject,iTween.Hash("y",0,"time",0.35,"delay",0.25,"easetype","easeoutback","islocal",true));
		iTween.MoveTo(_set2.gameObject,iTween.Hash("y",0,"time",0.35,"delay",0.25,"easetype","easeoutback","islocal",true));

		_Soundmanager.Fadeoutsound();

		// Hidden once rated: GameConfigs2018.checkDynamicRating sets Israted to "true".
		if(PlayerPrefs.GetString (Israted) == "true")
		{
			_Ratebtn.SetActive(false);
		}
	}

	public void Menudown()
	{
		iTween.MoveTo(_set1.gameObject,iTween.Hash("y",-1000,"time",0.15,"delay",0,"easetype","easeoutback","islocal",true));
		iTween.MoveTo(_set2.gameObject,iTween.Hash("y",1000,"time",0.15,"delay",0,"easetype","easeoutback","islocal",true));

		CancelInvoke("Disableit");
		// Deactivation is timed to the 0.15 s slide-out. Cancelling first stops several Disableit
		// calls from piling up.
		Invoke ("Disableit",0.15f);
	}

	void Disableit()
	{
		gameObject.SetActive(false);
	}

	//UI_Animations			*******
}
