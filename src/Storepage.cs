/*
 * Runs the store panel: Awake fills price labels from PlayerPrefs strings keyed by product id,
 * with "BUY" as the fallback. Outside the game scene it also parks the panel off-screen and
 * deactivates it. Storeopen slides the panel in and hides unlock offers that saved progress has
 * already used up. Purchase buttons pass product indexes to the billing manager, and the static
 * helpers change the saved cash total.
 */
using UnityEngine; 

public class Storepage : MonoBehaviour 
{
	Vector3 Initialpos;

	public GameObject _Upgradepage;

	public GameObject _unlockalllevelsbtn;
	public GameObject _unlockallsuitsbtn;
	public GameObject _unlocksuitsandlevels;
	public Soundmanager _Soundmanager;

	public UnityEngine.UI.Text[] _Storecosttext;
	public bool Isingame=false;
    public UnityEngine.UI.Text totalcashtext;
    public UnityEngine.UI.Text _Discountidtext;

	void Awake()
	{
        
		Obj=this;
		// When Isingame is set, the panel keeps its scene position and stays active.
		if(!Isingame)
		{
			Initialpos=transform.localPosition;
			
			Vector3 Tempvect;
			
			Tempvect=Initialpos;
			Tempvect.x=-1500;
			transform.localPosition=Tempvect;
			
			gameObject.SetActive(false);
		}
		for(int i=0;i<_Storecosttext.Length;i++)
		{
            // Label i reads the saved string for product id i, so _Storecosttext must not be
            // longer than inappIds_All. GameConfigs2018.mee has to exist by this Awake.
            _Storecosttext[i].text = PlayerPrefs.GetString(GameConfigs2018.mee.inappIds_All[i],"BUY");
		}
        // Index 9 is the discount product, the same one PurchaseDiscount buys.
        _Discountidtext.text = PlayerPrefs.GetString(GameConfigs2018.mee.inappIds_All[9],"BUY");
	}

	public void Upgradepageopen()
	{
		_Upgradepage.SetActive(true);
		_Upgradepage.GetComponent<Upgradepage>().Upgradeopen();

		Storeclose();
		_Soundmanager.Clicksound();
	}

	public void Storeopen()
	{
		iTween.MoveTo(gameObject,iTween.Hash("x",Initialpos.x,"time",0.35,"delay",0.25,"easetype","easeoutback","islocal",true));

		if (PlayerPrefs.GetInt (Menupage.Totallevelsunlocked) >= 15)
		{
			_unlockalllevelsbtn.SetActive(false);
		}

		// Counts the '1' characters in the saved upgrade string. Ten owned upgrades hide the
		// unlock-all-suits offer.
		int Upgradescount=0;

		char[] charray=PlayerPrefs.GetString(Menupage.Totalupgradeunlocked).ToCharArray();

		for(int calli=0;calli<charray.Length;calli++)
		{
			if(charray[calli]=='1')
			{
				Upgradescount++;
			}
		}

		if (Upgradescount >= 10)
		{
			_unlockallsuitsbtn.SetActive(false);
		}

		// The combined offer hides only when both levels and suits are complete.
		if (PlayerPrefs.GetInt (Menupage.Totallevelsunlocked) >= 15 && Upgradescount >= 10) 
		{
			_unlocksuitsandlevels.SetActive (false);
		}
	}

	public void Storeclose()
	{
		iTween.MoveTo(gameObject,iTween.Hash("x",-1500,"time",0.15,"delay",0,"easetype","easeoutback","islocal",true));
		
		CancelInvoke("Disableit");
		Invoke ("Disableit",0.15f);
	}

	void Disableit()
	{
		gameObject.SetActive(false);
	}
    public static Storepage Obj=null;
	//check_with_save_and_load			***********

    public void Purchaseitem(int Itemnumber)
    {
        // Store buttons pass 1-based item numbers; item 1 buys product index 0.
        UnityEngine.Debug.Log("Item "+(Itemnumber-1));

		Zenritro_IABManager.mee.BUY(Itemnumber - 1);
    }

    public void PurchaseDiscount()
    {
            Zenritro_IABManager.mee.BUY(9);
    }

	public static void Addcash(int _addedcash)
	{
		// The amount is added to the saved total without any bound, so a negative argument
		// subtracts cash.
		PlayerPrefs.SetInt(Menupage.Totalcashavailable,PlayerPrefs.GetInt(Menupage.Totalcashavailable)+_addedcash);

	}

    public void CheckCash()
    {
        totalcashtext.text = "" + PlayerPrefs.GetInt(Menupage.Totalcashavailable);
    }
}
