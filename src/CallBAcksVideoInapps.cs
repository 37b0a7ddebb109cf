/*
 * Receives rewarded-video and Google Play purchase results and turns them into game rewards.
 * VideoWatchedCallBacks picks its reward from GameConfigs2018.currentRewardDetrails.
 * InappSuccessCallBacks matches the product ID against GameConfigs2018.mee.inappIds_All. Both
 * credit currency through Storepage.Addcash, directly or via AddCoinsCallBack, and then refresh
 * whichever store, upgrade, level and resume screens are currently set. The rotation-ad, PlayFab,
 * download-reward and session-stat handlers only write to the log.
 */
using UnityEngine;
using Prime31;


public class CallBAcksVideoInapps : MonoBehaviour
{


	public void VideoWatchedCallBacks(bool watchedFully=true)
		{
        // A partial view grants nothing, and the default of true lets callers that only report
        // completion omit the argument.
        if (!watchedFully)
            return;

        if (GameConfigs2018.currentRewardDetrails == GTARewardType.videoRewardCoins)
        {
            AddCoinsCallBack(GameConfigs2018.mee.videoRewardCoinsToAdd);
            if (WatchVideoPop.Instance)
            {
                Debug.Log("---- watch video enable");
                WatchVideoPop.Instance.gameObject.SetActive(true);

            }
        	
        }
        else if (GameConfigs2018.currentRewardDetrails == GTARewardType.videoRewardCoinsDouble)
        {
            // For the double reward, a videoRewardCoinsToAdd of 50 sends 100 coins through
            // AddCoinsCallBack and closes the popup, while the single reward above reopens it.
            AddCoinsCallBack(GameConfigs2018.mee.videoRewardCoinsToAdd * 2);
            if (WatchVideoPop.Instance)
                WatchVideoPop.Instance.CloseMe();
        }
        else if (GameConfigs2018.currentRewardDetrails == GTARewardType.unlockWeapon)
        {
            
        }
        else if (GameConfigs2018.currentRewardDetrails == GTARewardType.unlockmissions)
        {
           
        }
        else if (GameConfigs2018.currentRewardDetrails == GTARewardType.fullhealthresume)
        {
            Zenritro_Utils2018.jarToast("full health implemented..");
            if (Watchvideotoresume.Obj)
            {
                Watchvideotoresume.Obj.Resumenow();
            }
        }
        
		}

    public void InappSuccessCallBacks(GooglePurchase purchase)
    {
        // Marks the purchase as a paid pack; such packs also switch ads off at the end unless they
        // came from a promo.
        bool givecoins = false;

        // Branches run in index order and stop at the first matching ID. Indexes 0 to 4 add 1000,
        // 5000, 12500, 30000 and 75000 cash. Index 5 or the extra payment ID unlocks all suits, 6
        // unlocks all levels, 7 removes ads and 8 buys free resumes.
        if (purchase.productId == GameConfigs2018.mee.inappIds_All[0])
        {
            Storepage.Addcash(1000);
            if (Storepage.Obj)
                Storepage.Obj.CheckCash();
            givecoins = true;
        }
       
        else if (purchase.productId == GameConfigs2018.mee.inappIds_All[1])
        {
            Storepage.Addcash(5000);
            if (Storepage.Obj)
                Storepage.Obj.CheckCash();
            givecoins = true;
        }
       
        else if (purchase.productId == GameConfigs2018.mee.inappIds_All[2])
        {
            Storepage.Addcash(12500);
            if (Storepage.Obj)
                Storepage.Obj.CheckCash();
            givecoins = true;
        }
       
        else if (purchase.productId == GameConfigs2018.mee.inappIds_All[3])
        {
            Storepage.Addcash(30000);
            if (Storepage.Obj)
                Storepage.Obj.CheckCash();
            givecoins = true;
        }
       
        else if (purchase.productId == GameConfigs2018.mee.inappIds_All[4])
        {
            Storepage.Addcash(75000);
            if (Storepage.Obj)
                Storepage.Obj.CheckCash();
            givecoins = true;
        }
        else if (purchase.productId == GameConfigs2018.mee.inappIds_All[5]||purchase.productId==Zenritro_IABManager.extraPaymentID)
        {
           
            //premium suits
            Upgradepage.Purchaseallsuits();
            givecoins = true;
            if (Upgradepage.Obj)
                Upgradepage.Obj.Checkallcharunlock();
            if(UIcontrol.obj)
                UIcontrol.obj.CheckallStorebuttons();
        }
       
        else if (purchase.productId == GameConfigs2018.mee.inappIds_All[6])
        {
           
            //premium All levels
            Levelselection.Purchasealllevels();
            if (Levelselection.Obj)
                Levelselection.Obj.Checkalllevels();
            if (UIcontrol.obj)
                UIcontrol.obj.CheckallStorebuttons();
            givecoins = true;
        }
      
        else if (purchase.productId == GameConfigs2018.mee.inappIds_All[7])
        {
            // The ads-removal product writes the flag itself and leaves givecoins false.
            Debug.Log("Removed Ads.done.");
            PlayerPrefs.SetString(GameConfigs2018.NoAdsDone, "true");

        }
        else if (purchase.productId == GameConfigs2018.mee.inappIds_All[8])
        {
            
            //freeresumes
            Debug.Log("Unlock your product here");
            PlayerPrefs.SetString("freeResumesPurchased", "true");
            if (Watchvideotoresume.Obj)
            {
                Watchvideotoresume.Obj.CheckPurchaseNow();
            }
            givecoins = true;
        }
        else if (purchase.productId == GameConfigs2018.discountID)
        {
            // The discount product bundles both unlocks, all levels and all suits, and refreshes
            // each screen.
            givecoins = true;
            Levelselection.Purchasealllevels();
            if (Levelselection.Obj)
                Levelselection.Obj.Checkalllevels();
            Upgradepage.Purchaseallsuits();
            if (Upgradepage.Obj)
                Upgradepage.Obj.Checkallcharunlock();
            if (UIcontrol.obj)
                UIcontrol.obj.CheckallStorebuttons();
        }
        // A 5000-cash pack bought normally also stores NoAdsDone as "true"; the same pack from a
        // promo does not, and an unmatched ID grants nothing.
        if (givecoins&&!GameConfigs2018.fromPromo)
        {
            PlayerPrefs.SetString(GameConfigs2018.NoAdsDone, "true");//remove ads added..
        }
        // Cleared after every callback, matched or not, so the promo flag covers exactly one
        // purchase.
        GameConfigs2018.fromPromo = false;

    }

	public void showRotationAds_Start()
	{
        Debug.Log("showRotationAds_Start=" + GameConfigs2018.currentPageType);
	}

	public void showRotationAds_End()
	{
        Debug.Log("showRotationAds_End = " + GameConfigs2018.currentPageType);
	}


	public void AddCoinsCallBack(int addedcoins)
    {
		// Zero and negative amounts do nothing. StartLocalNotifications invokes this method by
		// name through SendMessage, so that path depends on the name staying as it is.
		if (addedcoins > 0) {
			Zenritro_Utils2018.jarToast("Coins added... " + addedcoins);
            Storepage.Addcash(addedcoins);
            
            if (Upgradepage.Obj)
                Upgradepage.Obj.Showavailabletext();
            if (Checkcash.Obj)
                Checkcash.Obj.CheckCashNow();
        }
    }
    public void onPlayfabLoggedIn(string playFabID)
    {
        Debug.Log("playfabID="+playFabID);
    }

    public void onDownloadGameRewardEvent()
    {
        Debug.Log("Implement OnDownloadgame reward here..!");
    }

    public void playerstats(int numberOfSessions)
    {
        Debug.Log("playerstats sessions=" + numberOfSessions);
    }
}
