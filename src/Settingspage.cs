/*
 * Runs the settings panel, which starts parked off-screen and inactive and slides in when
 * Settingsopen is called. Mutefunction flips the shared static mute flag, asks the sound manager
 * to apply it and updates the button icon. Openmenu brings the main menu back and slides this
 * panel out, and the panel deactivates after 0.15 s.
 */
using UnityEngine;

public class Settingspage : MonoBehaviour 
{
	Vector3 Initialpos;

	public GameObject _Menuobj;

	public Sprite _Mutetex;
	public Sprite _Unmutetex;
	public UnityEngine.UI.Image  _Mutebutton;
	
	void Awake()
	{
		Initialpos=transform.localPosition;
			
			Vector3 Tempvect;
			
			Tempvect=transform.localPosition;
			Tempvect.x=-1500;
			transform.localPosition=Tempvect;

		gameObject.SetActive(false);
	}

	public Soundmanager _Soundmanager;

	public void Mutefunction()
	{
		if(Soundmanager.Ismute==true)
		{
			// The click sound plays only after unmuting, when it can be heard.
			Soundmanager.Ismute=false;
			_Soundmanager.Clicksound();
		}else
		{
			Soundmanager.Ismute=true;
		}

		_Soundmanager.Checksoundsnow();

		Checkmutetexture();
	}

	void Checkmutetexture()
	{
		if(Soundmanager.Ismute==true)
		{
			// While muted, the button shows the unmute sprite, which is the action it will take
			// next.
			_Mutebutton.sprite =_Unmutetex;
		}else
		{
			_Mutebutton.sprite=_Mutetex;
		}
	}

	public void Openmenu()
	{
		_Menuobj.SetActive(true);
		_Menuobj.GetComponent<Menupage>().Menuup();

		Settingsclose();
		_Soundmanager.Clicksound();
	}

	public void Settingsopen()
	{
		
		iTween.MoveTo(gameObject,iTween.Hash("x",Initialpos.x,"time",0.35,"delay",0.25,"easetype","easeoutback","islocal",true));

		Checkmutetexture();
	}

	public void Moregamesopen()
	{
		Debug.Log ("Moregames");
		if(ExitNewUI.mee) ExitNewUI.mee.ONorOff(true);
	}

	public void Settingsclose()
	{
		iTween.MoveTo(gameObject,iTween.Hash("x",-1500,"time",0.15,"delay",0,"easetype","easeoutback","islocal",true));

		CancelInvoke("Disableit");
		Invoke ("Disableit",0.15f);
	}

	void Disableit()
	{
		gameObject.SetActive(false);
	}

}
