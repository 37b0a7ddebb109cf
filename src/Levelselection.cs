/*
 * Drives the level-select panel: Awake builds parallel arrays from the children of Parentobj, and
 * the Checkalllevels and Checklevelsnow passes map the saved unlock count from PlayerPrefs onto
 * lock icons and buttons. The menu opens the panel through Levelsopen, which slides it in, fades a
 * backdrop and refreshes the locks. Choosing a level either hands over to the upgrade page or
 * starts a purchase. Levelsclose slides the panel out and deactivates it once the slide finishes.
 * The static Obj, levelselectioncount and Purchasealllevels are shared with other scripts.
 */
using UnityEngine; 
using UnityEngine.UI;

public class Levelselection : MonoBehaviour 
{
	public GameObject _Menuobj;
	public GameObject Parentobj;
	public GameObject _Upgradeobj;
	public GameObject _Unlockalllevelsbtn;
	public GameObject _unlockalllevelset;
	/// <summary>
	/// The five arrays below are filled in Awake and run in parallel: index i in each refers to the
	/// i-th child of Parentobj, which is level i + 1.
	/// </summary>
	public GameObject[] Alllevels;
	public GameObject[] Alllocks;

    public GameObject[] Allselectbtns;
    public Text[] Allleveltexts;

    public Image[] Alllevelimgs;

    Vector3 Initialpos;

	/// <summary>
	/// Counts how many times the panel has been opened. It is static, so the count carries over
	/// between scene loads, and Checkalllevels resets it.
	/// </summary>
	int counterForAdCheck;
	bool need1stlevelVideo;

	public Image Levelscreenobj;

	public Soundmanager _Soundmanager;

	public static Levelselection Obj=null;

	public static int levelselectioncount;
	public int Levelsunlocked=15;
	public Scrollbar _Scrollbarobj;

    public Text firlstLevelUnlockerWithVideo;
//All_Components				*****

		//Startup_Functions					*****
		void Awake()
		{
			

			Obj=this;

			// Every array is sized from the child count before the loop, so an entry stays null
			// when its child lacks the matching sub-object.
			Alllevels=new GameObject[Parentobj.transform.childCount];
			Alllocks=new GameObject[Alllevels.Length];
            Allleveltexts=new Text[Alllevels.Length];
            Allselectbtns=new GameObject[Alllevels.Length];
            Alllevelimgs=new Image[Alllevels.Length];

			int callnumber=0;
			foreach(Transform child in Parentobj.transform)
			{
				Alllevels[callnumber]=child.gameObject;
				if(Alllevels[callnumber].transform.FindChild("Lock"))
				{
					Alllocks[callnumber]=Alllevels[callnumber].transform.FindChild("Lock").gameObject;
					
				}
				if(Alllevels[callnumber].transform.FindChild("Selectbtn"))
				{
					Allselectbtns[callnumber]=Alllevels[callnumber].transform.FindChild("Selectbtn").gameObject;
				}
                if(Alllevels[callnumber].transform.FindChild("Levelimg"))
                {
                    Alllevelimgs[callnumber]=Alllevels[callnumber].transform.FindChild("Levelimg").GetComponent<Image>();
                }
				if(Alllevels[callnumber].transform.FindChild("Leveltext"))
				{
					Allleveltexts[callnumber]=Alllevels[callnumber].transform.FindChild("Leveltext").GetComponent<Text>();
					// Labels are 1-based: the child at index 0 shows "LEVEL 1".
					Allleveltexts[callnumber].text="LEVEL " + (callnumber + 1);
				}
				callnumber++;

			}

			Levelsunlocked=PlayerPrefs.GetInt(Menupage.Totallevelsunlocked);

			Checklevelsnow();
			//check_with_save_and_load			***********
			_Unlockalllevelsbtn.SetActive (true);
			// At this point levelselectioncount may already be 4 or more and show the unlock-all
			// set, but Start runs after Awake and hides that set again.
			Checkalllevels();
			//check_with_save_and_load			***********

			Initialpos=transform.localPosition;

			Vector3 initialpos=transform.localPosition;
			initialpos.x=-1500;
			transform.localPosition=initialpos;
		}

		public void Checkalllevels ()
		{
			// Levelsopen increments the counter before calling this method, so the unlock-all
			// offer appears on every fourth opening and then the count starts again from zero.
			if (levelselectioncount >= 4) {
				levelselectioncount = 0;
				_unlockalllevelset.SetActive (true);
			}
			// Once all 15 levels are saved as unlocked, both unlock-all prompts stay hidden, even
			// if the block above just showed one.
			if (PlayerPrefs.GetInt (Menupage.Totallevelsunlocked) >= 15) {
				_Unlockalllevelsbtn.SetActive (false);
				_unlockalllevelset.SetActive (false);
			}

			Levelsunlocked=PlayerPrefs.GetInt(Menupage.Totallevelsunlocked);
					Checklevelsnow();
		}
		void Start () 
		{
			// The backdrop keeps its own RGB and starts fully transparent. Callback later changes
			// only this copy's alpha.
			Alpha=Levelscreenobj.color;
			Alpha.a=0;
			Levelscreenobj.color=Alpha;
			_unlockalllevelset.SetActive(false);
            // The panel starts inactive. Menupage activates it before calling Levelsopen.
            gameObject.SetActive(false);
		}

		
	//Startup_Functions					*****	

    //Level_Functions						*****
        public void Checklevelsnow()
        {
			// Every level with a Button is first reset to locked. The loop then unlocks the first
			// Levelsunlocked entries; with Levelsunlocked = 3, indexes 0, 1 and 2 unlock. A child
			// with a Button must also have Lock and Selectbtn children, because their slots are
			// used here.
			for(int calli=0;calli<Alllevels.Length;calli++)
            {
                if(Alllevels[calli].GetComponent<Button>())
                {
					Alllocks[calli].SetActive(true);
					Allselectbtns[calli].SetActive(false);
                }
			
				if(calli+1<=Levelsunlocked)
				{
                    if (Alllevels[calli].GetComponent<Button>())
                    {
                        Alllevels[calli].GetComponent<Button>().enabled = true;
                        Alllocks[calli].SetActive(false);
                    }

                    // The saved key is built from the 1-based level number, for example "ad1r1"
                    // for index 0.
                    if(PlayerPrefs.HasKey("ad1r"+(calli+1)))
                    {
                        firlstLevelUnlockerWithVideo.gameObject.SetActive(false);
                    }else  if (GameConfigs2018.allVideo || calli == 0)
                    {
                        firlstLevelUnlockerWithVideo.gameObject.SetActive(false);
						firlstLevelUnlockerWithVideo.gameObject.transform.SetParent (Alllevels [calli].transform, false);
                    }
                }
            }
        }

        /// <summary>
        /// Levelnumber is 1-based and is compared with the unlocked count, so level 3 is playable
        /// when Levelsunlocked is 3 or more.
        /// </summary>
        public void Selectnow(int Levelnumber)
        {
            if (Levelnumber <= Levelsunlocked) {
				Menupage.Levelselected=Levelnumber;
				Levelsclose();

				_Upgradeobj.SetActive(true);
				_Upgradeobj.GetComponent<Upgradepage>().Upgradeopen();

				if(Menucamfollow.Obj)
				{
					Menucamfollow.Obj.Moveupgradepos();
				}
			}else
			{
				// A locked level opens the purchase flow for product index 6 instead of loading.
				Purchaselevels();
			}

			_Soundmanager.LevelClicksound();
			Debug.Log("Level select is : "+Levelnumber);
        }

		public void Showmenupage()
		{

			_Menuobj.SetActive(true);
			_Menuobj.GetComponent<Menupage>().Menuup();
			Levelsclose();



			_Soundmanager.Clicksound();
		}

		//check_with_save_and_load			***********
		public void Purchaselevels()
		{
            Debug.Log("Purchase levels");
			Zenritro_IABManager.mee.BUY(6);

		}

		public void Levelsopen()
		{
			iTween.MoveTo(gameObject,iTween.Hash("x",Initialpos.x,"time",0.35,"delay",0.25,"easetype","easeoutback","islocal",true));
			
			// The backdrop alpha tweens from 0 to 0.4. iTween calls Callback on this object with
			// each interpolated value.
			iTween.ValueTo(Levelscreenobj.gameObject,iTween.Hash("from",0,"to",0.4f,"time",0.15,"onupdate","Callback","onupdatetarget",gameObject));

			levelselectioncount++;
			Levelsunlocked=PlayerPrefs.GetInt(Menupage.Totallevelsunlocked);
			if (Levelsunlocked > 3)
			{
				// The scrollbar is set to the unlocked share of 15 levels; 6 unlocked gives 0.4.
				// With three or fewer unlocked, the current value is kept.
				_Scrollbarobj.value = Levelsunlocked / 15f;
			}
			
			Checkalllevels();
			Checklevelsnow();
			Zenritro_AdmobManager.needAutoInterstitial=AdsPageType.upgradeOrLevelSelection;
			GameConfigs2018.mee.showRotationAds(Menupage.Levelselected,AdsPageType.upgradeOrLevelSelection,false);
		}


		public void Levelsclose()
		{
			iTween.MoveTo(gameObject,iTween.Hash("x",-1500,"time",0.15,"easetype","easeinback","islocal",true));
			
			Alpha.a=0;
			Levelscreenobj.color=Alpha;

			// Cancelling first means only one deactivation is pending. It fires 0.15 s later, when
			// the 0.15 s slide-out ends.
			CancelInvoke("Disableit");
			Invoke ("Disableit",0.15f);
		}

		void Disableit()
		{
			gameObject.SetActive(false);
		}
		
		Color Alpha;

		void Callback(float val)
		{
			Alpha.a=val;
			Levelscreenobj.color=Alpha;
		}
    //Level_Functions						*****

		public static void Purchasealllevels()
		{
			// This writes the full count of 15 straight to PlayerPrefs. An open panel shows the
			// change on its next Checkalllevels or Levelsopen.
			PlayerPrefs.SetInt(Menupage.Totallevelsunlocked,15);

			Debug.Log("Levels ....");
		}
}
