/*
 * Runs a resume popup that can give way to the level-fail screen. When enabled, it picks its
 * buttons from a saved purchase flag and words the offer by whether the countdown or a crash ended
 * play. Resumenow restarts time and returns the player to the save point, and after a timeout it
 * also grants 60 more seconds and restarts UIcontrol's countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Watchvideotoresume : MonoBehaviour {
		
	public GameObject Levelfailset;
	public GameObject Watchvideobtn,Unlimitelivesbtn,Resumenowbtn;
	
	public static Watchvideotoresume Obj;
	
	void Awake()
	{        
		Obj = this;  
	}
        
	void OnEnable()
	{
		CheckPurchaseNow();
        if (!UIcontrol.obj.isTimerFinished)
        {
            _Popuptext.text = "WATCH VIDEO TO RESUME \nWITH FULL HEALTH";
        } else
        {
            _Popuptext.text = "WATCH VIDEO TO RESUME \nWITH EXTRA TIME";
        }

        if (GameConfigs2018.mee)
        {

            GameConfigs2018.mee.showRotationAds(Menupage.Levelselected, AdsPageType.prelf);
        }
    }

    public Text _Popuptext;
    public void ShowLevelfailset()
	{
		gameObject.SetActive(false);
		Levelfailset.SetActive(true);
	}
	
	public void Watchvideonow()
	{
		if(GameConfigs2018.mee)
			GameConfigs2018.mee.showVideoForReward((int)GTARewardType.fullhealthresume);
	}
	
	public void PurchaseUnlimitedlives()
	{
		Zenritro_IABManager.mee.BUY(8);
	}
	
	public void Resumenow()
	{
		Time.timeScale = 1;
		if(wing.obj!=null)
		{
            if (!UIcontrol.obj.isTimerFinished)
            {
                wing.obj.Savepointreset();
            } else
            {

                wing.obj.Flycount = 1;
                wing.obj.Savepointreset();
                wing.obj.Disableparachute();
                // Clearing both flags lets UIcontrol's Update count the new 60 seconds down and
                // end the level again at zero.
                UIcontrol.obj.targetseconds = 60;
                UIcontrol.obj.isTimerFinished = false;
                UIcontrol.obj.Stoptimer = false;

            }

			gameObject.SetActive(false);
            if (GameConfigs2018.mee)
            {
                GameConfigs2018.mee.showRotationAds(Menupage.Levelselected, AdsPageType.ingame);
            }
		}
	}
	
	public void CheckPurchaseNow()
	{
		Watchvideobtn.SetActive(false);
		Unlimitelivesbtn.SetActive(false);
		Resumenowbtn.SetActive(true);
		// Unless the saved flag equals "true", the video and unlimited-lives buttons show in place
		// of the direct resume button.
		if(PlayerPrefs.GetString("freeResumesPurchased") != "true")
		{
			Watchvideobtn.SetActive(true);
			Unlimitelivesbtn.SetActive(true);
			Resumenowbtn.SetActive(false);
		}
	}
}
