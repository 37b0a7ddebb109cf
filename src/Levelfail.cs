/*
 * On enable, silences music and the player sound, plays the fail cue, stops the timer and shows
 * level-fail rotation ads, all only when GameConfigs2018.mee exists.
 */
using UnityEngine;

public class Levelfail : MonoBehaviour
{
	private void OnEnable()
	{
		Levelfailup();
	}

	private void Levelfailup()
	{
		if (GameConfigs2018.mee)
		{
			if (wing.obj)
			{
				wing.obj._Ingamsoundmanger.Stopbgsound();
				wing.obj._Ingamsoundmanger.Stopplayersound();
				wing.obj._Ingamsoundmanger.Failsound();
				if (UIcontrol.obj)
				{
					UIcontrol.obj.Stoptimer = true;
				}
			}
			GameConfigs2018.mee.showRotationAds(Menupage.Levelselected, AdsPageType.lf, false);
		}
	}

	private void Showad()
	{
	}
}
