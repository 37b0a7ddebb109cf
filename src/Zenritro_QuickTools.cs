using UnityEngine;

/// <summary>
/// Zenritro quick tools. Just add this to any page object it will open up a new ads showing page to confirm everything before uploading to Play ! 
/// Important : Just drag and drop this component to a page object for return page. 
/// </summary>
public class Zenritro_QuickTools : MonoBehaviour
{
	public static int dummyLevelNumber = 0;
	public AdsPageType thisPageType = AdsPageType.menu;
	// Use this for initialization
	void Start ()
	{
		// Menu pages show their ads as soon as they start. Other page types wait for onClickThis.
		if (thisPageType == AdsPageType.menu) {
			onClickThis ();
		}

	}

	public void onClickThis ()
	{

		GameConfigs2018.mee.showRotationAds (dummyLevelNumber, thisPageType);
		// dummyLevelNumber is static and shared by all instances. Each lc click moves it on by
		// one, so the rotation sees successive levels.
		if (thisPageType == AdsPageType.lc) {
			dummyLevelNumber++;
		}
	}
}
