/*
 * Drives the game camera. On Start it links to the shared wing instance and glides along the child
 * positions of Introcamset, then it follows the player. FixedUpdate handles the grounded, stopped
 * and normal flight views, and LateUpdate handles the intro look-at and the stunt chase. Isintro,
 * Isfollow and the wing's state flags decide which branch runs each frame.
 */
using UnityEngine;

public class Camfollow : MonoBehaviour
{
	
	public GameObject Playerobj;
	public GameObject Introcamset;
	public GameObject Playercamobj;
	public GameObject Headpos;
	public ParticleEmitter _Aireffect;
	public wing _wing;

	private Vector3 rot;
	private Vector3 Newdir;
	
	void Awake ()
	{
	}
	
	/// <summary>
	/// Links both ways: the camera takes the player object and head anchor from wing.obj, and wing
	/// gets references back to this camera. Nothing happens when wing.obj is null.
	/// </summary>
	void Getnow()
	{
		if(wing.obj)
		{
			_wing=wing.obj;
			Playerobj=_wing.gameObject;
			Headpos=_wing.Headpospobj;
			_wing.Camobj=this.gameObject;
			_wing._camfollow=this;
		}
	}
	
	void Start ()
	{
		Time.timeScale = 1f;
		Getnow();
		UIcontrol.Savepos=Vector3.zero;
		// There is one path point per child of Introcamset, in child order, and the camera starts
		// on the first one, so Introcamset needs at least one child.
		Campos=new Vector3[Introcamset.transform.childCount];
		for(int a=0;a<Campos.Length;a++)
		{
			Campos[a]=Introcamset.transform.GetChild(a).transform.position;
		}
		transform.position=Campos[0];
		if(UIcontrol.Savepos==Vector3.zero)
		{
			Isintro=true;
			// iTween moves the camera along the points in 4 seconds, ignoring time scale, and
			// Makestuntnow is timed to run as the path ends.
			iTween.MoveTo(this.gameObject, iTween.Hash("Path", Campos,
		                                           "time",4, "easetype", "Linear","ignoretimescale",true));
		      Invoke("Makestuntnow",4f);
		}
				Isfollow=true;
		_Aireffect.gameObject.SetActive(false);
	}

	
	public bool Isintro;
	public bool Isfollow;

	/// <summary>
	/// Sets the character animator's Jump flag if it is not already set, and records the player's
	/// position.
	/// </summary>
	void Makestuntnow ()
	{
		Isintro=true;
		if(!_wing._charanim.GetBool("Jump"))
		{
			_wing._charanim.SetBool ("Jump",true);
		}
		pos=Playerobj.transform.position;
	}


	public Vector3[] Campos;
	public Vector3[] Camanimpos;
	public int Camviewvalue=1;

	public float Offsetvalue;
	
	Vector3 pos;
	float Playercamzval=7f;
	
	public float val=5f;
	public float Newval=1.5f;
	Vector3 posnew;

	void FixedUpdate ()
	{
		// Smooth following is skipped during the intro and stunts, or when following is off.
		if(Isintro ||_wing.Isstuntnow || !Isfollow)
			return;
		if(_wing.Isground) 
		{
			rot = Playerobj.transform.position - transform.position;
			Newdir = Quaternion.LookRotation(rot).eulerAngles;
			transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(Newdir),5*Time.deltaTime);
		}
		else if (_wing.Isstop && Camviewvalue==1) 
		{
			// Eases toward a point 5 units above and 5 units along z from the pelvis, turning to
			// face it at rate 15.
			Vector3 _temp=_wing._pelvisobj.transform.position;
		
				transform.position = Vector3.Lerp (transform.position, 
				                                   new Vector3(_temp.x, _temp.y + 5, _temp.z + 5 ), val * Time.deltaTime);

			rot = _wing._pelvisobj.transform.position - transform.position;
			Newdir = Quaternion.LookRotation(rot).eulerAngles;
			transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(Newdir),15*Time.deltaTime);
		}
		else
		{
		switch(Camviewvalue)
		{
			case 1:
				Camviewone();
			break;
			
			case 2:
				Camviewsecond();
			break;
		}
	}
		
	}

	void Lookobj (GameObject obj)
	{
		rot =obj.transform.position - transform.position;
		Newdir = Quaternion.LookRotation(rot).eulerAngles;
		transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(Newdir),1.5f*Time.deltaTime);
	}
	
	void LateUpdate ()
	{
		if(!Isfollow)
			return;
		if(Isintro)
		{
		rot =Headpos.transform.position - transform.position;
		Newdir = Quaternion.LookRotation(rot).eulerAngles;
		transform.rotation = Quaternion.Euler(Newdir);
		}
		else if (_wing.Isstuntnow && Camviewvalue==1) 
		{
			// A rate of 3 instead of 1.5 catches the stunt position faster, and resetting val
			// makes Camviewone ramp up from 1 again afterward.
			if(_wing.Boostervalue!=1)
				Newval=3f;
			else	
				Newval=1.5f;
			
			transform.position = Vector3.Lerp (transform.position, _wing._Stuntcampos, Newval * Time.deltaTime);
			val=1;
			rot = _wing._pelvisobj.transform.position - transform.position;
			Newdir = Quaternion.LookRotation (rot).eulerAngles;
			transform.rotation = Quaternion.Euler (Newdir);
		}
	}

	/// <summary>
	/// Toggles the air particles and sets their upward local velocity.
	/// </summary>
	public void Showaireffect(bool status,float speedofemmission)
	{
		_Aireffect.gameObject.SetActive(status);
		_Aireffect.localVelocity=new Vector3(0,speedofemmission,0);
	}
	
	
	void Camviewone ()
	{
		// val grows per second by 2 up to about 15 with the booster, or by 7 up to about 30
		// without it. Starting from 1 at 7 per second, it tops out after roughly 4.1 seconds.
		if(_wing.Isbooster)
		{	
			if(val<15)
				val+=2*Time.deltaTime;
		}
		else
		{
			if(val<30)
				val+=7*Time.deltaTime;
		}
		Vector3 camobjpos;
		// Both branches set the same target, and only the forward limit for Playercamobj differs:
		// 1 or 2.5.
		if(wing._camdownvalue == 2.5f)
		{
			rot =_wing._lookobj.transform.position - transform.position;
			camobjpos=_wing._camobj.transform.position;
			Playercamzval=1;
		}
		else
		{
			rot =_wing._lookobj.transform.position - transform.position;
			camobjpos=_wing._camobj.transform.position;
			Playercamzval=2.5f;
		}
		// Above speed 5000, Playercamobj slides forward 1 unit per second on its local z, clamped
		// between -5 and the limit.
		if(_wing.Assignspeed>5000)
		{
			Vector3 tpos=Playercamobj.transform.localPosition;
			tpos.z+=1*Time.deltaTime;
			tpos.z=Mathf.Clamp(tpos.z,-5f,Playercamzval);
			Playercamobj.transform.localPosition=tpos;
		}
		// With val at 30 and a 0.02-second step, the camera closes 60% of the gap each step.
		transform.position=Vector3.Lerp(transform.position,camobjpos,val*Time.deltaTime);
		Newdir = Quaternion.LookRotation(rot).eulerAngles;
		transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(Newdir),wing._camdownvalue*Time.deltaTime);
	}
	/// <summary>
	/// The second view snaps to the first-person anchor with no smoothing and no rotation change.
	/// </summary>
	void Camviewsecond ()
	{
		transform.position=_wing._fpscamview.transform.position;
	}
}
