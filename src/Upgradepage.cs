/*
 * Drives the menu's suit selection page, where _count is the previewed suit index and Checkcharnow
 * rebuilds the buttons, cost, preview image, wing models and textures for that index. Unlock state
 * lives in PlayerPrefs as a string with one character per suit, where '1' means unlocked;
 * Getindexvalue reads it and Unlockcharnow writes it. A suit can be unlocked with saved cash, a
 * share, a rewarded video or a purchase, and a rewarded video can also grant a single try-free
 * run. Gogolevelnow loads the selected level and passes the one-based suit number to
 * UIcontrol.Playernumber. The page slides in and out horizontally with iTween and starts hidden
 * off screen.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Upgradepage : MonoBehaviour {
	
	public Image _Upgradecharimg;
	public Sprite[] Totalupgradeimgs;
	/// <summary>
	/// Cost per suit index, shown as text and charged by Puchasecharnow; it must cover every index
	/// the preview can reach.
	/// </summary>
	public int[] Totalcosttexts;
	public Text _costtext;
	public Text _Watchcounttext;
	public Text _Availablecosttext;
	public int _count;
	
	public GameObject _Storeobj,_Levelobj,Playbtn,Buybtn,_Loadingset;
	public GameObject _Unlockallcharbtn,_Watchvideobtn,_FBbtn,_Costbar,_Unlockallsuitset;
	/// <summary>
	/// Two objects per suit: suit n uses indices 2n and 2n+1.
	/// </summary>
	public GameObject[] _wingobjs;
	public Animator _Charanim;
	Vector3 Initialpos;
	
	public Soundmanager _Soundmanager;
	
	public Material Body1,Body2,Bagmat,Helmetmat;
	public Texture[] Bagtextures,Charactertexture1,Chartexture2,Helmettextures;
	
	/// <summary>
	/// Last unlocked suit seen by Checkcharnow; used to reset the preview and to set the player
	/// number.
	/// </summary>
	int Unlockedcharnumber;
	public static string Checkvideoreward="Unlockreward";
	
	public static Upgradepage Obj;
	
	void Awake()
	{        
		Obj = this;  
	}
	void Start () {
		
		_count = 0;
		Checkcharnow();
		// The laid-out position is kept as the slide-in target, and the page then waits inactive
		// off screen at x = -1500 until it is opened.
		Initialpos = transform.localPosition;
		Vector3 Localpos = transform.localPosition;
		Localpos.x = -1500;
		transform.localPosition = Localpos;
		
		_Unlockallsuitset.SetActive(false);
		
		gameObject.SetActive(false);
		
        Zenritro_AdmobManager.AdmobRewardedLoadingObj = rewardedLoadingImg;
	}
	
	
	public void showlevlselectionpage()
	{
		_Levelobj.SetActive(true);
		_Levelobj.GetComponent<Levelselection>().Levelsopen();
				
		if(Menucamfollow.Obj)
		Menucamfollow.Obj.Movenormalpos();
		Upgradeclose();
		
		// Leaving for level selection snaps the preview back to the last unlocked suit, so Play
		// starts with a suit the player owns.
		_count = Unlockedcharnumber;
		Disablewings(true);
		Checkcharnow();
		_Soundmanager.Clicksound();
	}
	
	public void Showstorepage()
	{
		_Storeobj.SetActive(true);
		_Storeobj.GetComponent<Storepage>().Storeopen();
		Upgradeclose();
		_Soundmanager.Clicksound();
	}
	
	public void Prevclick()
	{
		// Prev and Next stop at 0 and at the last preview image index.
		if(_count > 0)
		{
			_count--;
			Checkcharnow();
			_Charanim.SetTrigger("Stunt2");
			_Soundmanager.Clicksound();
		}
	}
	public void Nextclick()
	{
		if(_count < Totalupgradeimgs.Length-1)
		{
		_count++;
		Checkcharnow();
		_Charanim.SetTrigger("Stunt2");
		_Soundmanager.Clicksound();
		}
	}
	// purchase all suits
	public void Purchasesuits() {
		Zenritro_IABManager.mee.BUY(5);
	}
	// fb share to unlock character
	public void Fbshare()
	{
		// Pressing again within 3 seconds restarts the delay and replaces the suit to unlock.
		Sharecharnumber = _count;
		CancelInvoke("Unlockcharacterforshare");
		Invoke("Unlockcharacterforshare",3);
	}
	int Sharecharnumber;
	void Unlockcharacterforshare()
	{
		// Unlocks the suit that was shown when share was last tapped, even if another is
		// previewed when the delay ends.
		Unlockcharnow(Sharecharnumber);
		Checkcharnow();
	}
	public void Checkcharnow()
	{
		// Every option is hidden first, and then only the buttons that fit the suit's state are
		// turned on.
		Buybtn.SetActive(false);
		_Watchvideobtn.SetActive(false);
		_FBbtn.SetActive(false);
		_Costbar.SetActive(true);
		tryfreePlayerNumber = _count;
		if(Getindexvalue(_count) == 1)
		{
			Playbtn.SetActive(true);
			_costtext.text = string.Empty;
			Unlockedcharnumber = _count;
			_Costbar.SetActive(false);
            tryFreeButton.SetActive(false);

        }
		else
		{
			Buybtn.SetActive(true);
            tryFreeButton.SetActive(true);
            // tryFreeLevels holds one-based numbers, so index 2 is stored as 3; a suit already
            // tried this session keeps its button, but the button is disabled.
            if (tryFreeLevels.Contains(_count + 1))
            {
                tryFreeButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                tryFreeButton.GetComponent<Button>().interactable = true;
            }
                // Indices 1, 3 and 5 replace Buy with a share button, and index 1 also hides the
                // cost bar; 2, 4 and 6 to 9 add a video button next to Buy; index 0 keeps Buy
                // alone.
                switch(_count)
			{
				case 1:
							Buybtn.SetActive(false);
							_FBbtn.SetActive(true);
							_Costbar.SetActive(false);
							break;
				case 2:
							Buybtn.SetActive(true);
							_Watchvideobtn.SetActive(true);
							break;
				case 3:
							Buybtn.SetActive(false);
							_FBbtn.SetActive(true);
							break;
				case 4:
							Buybtn.SetActive(true);
							_Watchvideobtn.SetActive(true);
							break;
				case 5:
							Buybtn.SetActive(false);
							_FBbtn.SetActive(true);
							break;
				case 6:
							Buybtn.SetActive(true);
							_Watchvideobtn.SetActive(true);
							break;
				case 7:
							Buybtn.SetActive(true);
							_Watchvideobtn.SetActive(true);
							break;
	
				case 8:
							Buybtn.SetActive(true);
							_Watchvideobtn.SetActive(true);
							break;
							
				case 9:
							Buybtn.SetActive(true);
							_Watchvideobtn.SetActive(true);
							break;
			}
			_costtext.text = string.Empty + Totalcosttexts[_count];
		}
		_Upgradecharimg.sprite = Totalupgradeimgs[_count];
		Checkallcharunlock();
		Disablewings(true);
		Showavailabletext();
	}
	// get current index value for character
	int Getindexvalue(int _Upgradenumber)
	{
		// Parses the single digit at the given index, so a '1' there returns 1 and any other digit
		// returns that digit.
		char[] _validchecker = PlayerPrefs.GetString(Menupage.Totalupgradeunlocked).ToCharArray();
		return int.Parse(_validchecker[_Upgradenumber].ToString());
	}
	
	//Unlock character
	public void Unlockcharnow(int Numebertounlock)
	{
		// Rewrites the whole saved string with one character changed, so the other suits keep
		// their state.
		char[] _validchecker = PlayerPrefs.GetString(Menupage.Totalupgradeunlocked).ToCharArray();
		_validchecker[Numebertounlock] = '1';
		
		string _unlocked = new string(_validchecker);
		PlayerPrefs.SetString(Menupage.Totalupgradeunlocked,_unlocked);
	}
	
	// purchase character
	public void Puchasecharnow()
	{
		Debug.Log("Avalilable "+Totalcosttexts[_count]+" stored"+PlayerPrefs.GetInt(Menupage.Totalcashavailable));
		// Example: a cost of 500 with 800 saved leaves 300 and unlocks the suit; with less cash
		// than the cost the suit purchase flow opens instead.
		if(Totalcosttexts[_count]<=PlayerPrefs.GetInt(Menupage.Totalcashavailable))
		{
			PlayerPrefs.SetInt(Menupage.Totalcashavailable,PlayerPrefs.GetInt(Menupage.Totalcashavailable)-Totalcosttexts[_count]);
			Unlockcharnow(_count);
			Checkcharnow();
		}
		else
		{
			Purchasesuits();
		}
		_Soundmanager.Clicksound();
	}

    int tryfreePlayerNumber = 0; // this character'll try free
    public GameObject rewardedLoadingImg;
    public GameObject tryFreeButton;
    public void TryFreeClick()
    {
        if (GameConfigs2018.mee)
        {
            // The try-free run starts only after a watched video; without the shared config
            // instance it is granted with no video.
            GameConfigs2018.mee.showURewardedVideoHere((result)=>
            {
                if(result)
                {
                    tryFreeLevels.Add(tryfreePlayerNumber + 1);

                    Debug.Log("watched Video Try Free Go...");
                    Gogolevelnow(true);
                }
                else
                {
                    Debug.Log("Not Watched Video No TryFreeClick.....");
                }
            } );
        } else
        {
            tryFreeLevels.Add(tryfreePlayerNumber + 1);

            Debug.Log("watched Video Try Free Go..." + (tryfreePlayerNumber + 1));
            Gogolevelnow(true);
        }
    }
    
    #region changes

    // go to level now  
    public void Gogolevelnow(bool tryFree = false)
	{
		// A try-free run skips the unlock check and uses the previewed suit; a normal run uses the
		// last unlocked suit, which Checkcharnow sets to the previewed one when that suit is
		// unlocked.
		if(Getindexvalue(_count) == 1 || tryFree) {
            _Loadingset.SetActive(true);
			Application.LoadLevel("Level"+Menupage.Levelselected+"_1");
            if (!tryFree)
            {
                UIcontrol.Playernumber = Unlockedcharnumber + 1;
            }
            else
            {
                UIcontrol.Playernumber = tryfreePlayerNumber + 1;
            }

        } else {
			Debug.Log("Purchase suits now");
			Purchasesuits();
		}
		_Soundmanager.Clicksound();
	}
    #endregion

	
	// check all chatacters are unlocked
	public void Checkallcharunlock()
	{
		_Unlockallcharbtn.SetActive(true);
		// Each Upgradeopen raises Upgradesetcount; at 4 or more the unlock-all offer shows and the
		// count restarts, unless 10 or more suits are unlocked, which hides it again below.
		if(Upgradesetcount >= 4)
		{
			_Unlockallsuitset.SetActive(true);
			Upgradesetcount = 0;
		}
		int Suitcount = 0;
		char[] _validchecker = PlayerPrefs.GetString(Menupage.Totalupgradeunlocked).ToCharArray();
		for(int i=0; i<_validchecker.Length; i++)
		{
			if(_validchecker[i] == '1')
			{
				Suitcount++;
			}
		}
		if(Suitcount >= 10)
		{
			_Unlockallcharbtn.SetActive(false);
			_Unlockallsuitset.SetActive(false);
			Buybtn.SetActive(false);
		}
	}
	
	// watch video to unlock character
	public void watchvideonow()
	{
		Checkvideoreward = "Unlockreward";
		// Indices 2, 3, 4 and 6 to 9 request a rewarded video; a watched one unlocks the previewed
		// suit in Videorewarded. Any other index just refreshes the page.
		switch(_count)
		{
			case 2: if(GameConfigs2018.mee)
					GameConfigs2018.mee.showURewardedVideoHere(Videorewarded);
					break;
			case 3: if(GameConfigs2018.mee)
				GameConfigs2018.mee.showURewardedVideoHere(Videorewarded);
					break;
			case 4: case 6: case 7: case 8: case 9: if (GameConfigs2018.mee)
					GameConfigs2018.mee.showURewardedVideoHere(Videorewarded);
				break;
		}
		Checkcharnow();
		_Soundmanager.Clicksound();
	}
	/// <summary>
	/// Unlocks whichever suit is previewed when the result arrives.
	/// </summary>
	void Videorewarded(bool result)
	{
		if(result)
		{
			Unlockcharnow(_count);
			Checkcharnow();
		}
	}
	// enable suggested wing objs
	void Disablewings(bool status)
	{
		// Every wing object takes !status, then the previewed suit's pair takes status; with true
		// and suit 3, only indices 6 and 7 stay visible.
		for(int i=0;i<_wingobjs.Length;i++)
		{
			_wingobjs[i].SetActive(!status);
		}
		_wingobjs[_count*2].SetActive(status);
		_wingobjs[(_count*2)+1].SetActive(status);
		
		Body1.mainTexture = Charactertexture1[_count];
		Body2.mainTexture = Chartexture2[_count];
		Bagmat.mainTexture = Bagtextures[_count];
		Helmetmat.mainTexture = Helmettextures[_count];
	}
	
	// show available cost text
	public void Showavailabletext()
	{
		_Availablecosttext.text = string.Empty +PlayerPrefs.GetInt(Menupage.Totalcashavailable) +" +";
	}
	
	public static void Purchaseallsuits()
	{
		// Ten '1' characters mark suits 0 to 9 as unlocked, which reaches the count of 10 that
		// hides the unlock-all buttons.
		PlayerPrefs.SetString(Menupage.Totalupgradeunlocked,"1111111111");
	}
	
	public static int Upgradesetcount;
	public void Upgradeopen()
	{
		// Slides back to the saved x after a 0.25 second delay and counts the opening toward the
		// unlock-all offer.
		iTween.MoveTo(gameObject,iTween.Hash("x",Initialpos.x,"time",.35,"delay",.25,"easetype","easeoutback","islocal",true));
		Upgradesetcount++;
	}
	public void Upgradeclose()
	{
		iTween.MoveTo(gameObject,iTween.Hash("x",-1500,"time",.15,"easetype","easeinback","islocal",true));
		CancelInvoke("Disableit");
		// Deactivates once the 0.15 second slide-out ends; cancelling first leaves only one
		// pending call.
		Invoke("Disableit",.15f);
	}
	void Disableit()
	{
		gameObject.SetActive(false);
	}
    /// <summary>
    /// Static, so try-free use is remembered across scene loads for the rest of the session, but it
    /// is never saved.
    /// </summary>
    private static List<int> tryFreeLevels = new List<int>();
}
