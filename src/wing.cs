/*
 * Flies the player from spawn to crash or finish: the body stays kinematic at the spawn until
 * Update sees the animator's "Jump" bool, and from then on FixedUpdate rebuilds the rotation from
 * Yaw, Pitch and Roll and sets the velocity directly on each physics step. FixedUpdate runs one
 * branch per step, in this order: a scripted ramp jump that moves the transform, ground sliding, a
 * stop, the parachute descent, or normal flight steered by UIcontrol's joystick. The booster and
 * the stunt offer drain UIcontrol's fill images in Update. Crashnow hands the body to the ragdoll.
 * Savepointreset restores the ragdoll poses recorded in Awake and resumes flight, so Awake must
 * run before any crash.
 */
using UnityEngine;

/// <summary>
/// The player's flight controller, on the player prefab's root. It waits at the spawn until the
/// intro camera sets the animator's "Jump" bool, then flies forward, steered by the joystick.
/// </summary>
public class wing : MonoBehaviour
{
	/// <summary>
	/// Set to the instance that woke last.
	/// </summary>
	public static wing obj;
	// The camera's turn rate: 2.5 while diving, 1.5 otherwise.
	public static float _camdownvalue = 1.5f;

	public Ingamesoundmanger _Ingamsoundmanger;
	public UIcontrol _UIcontrolobj;
	public Camfollow _camfollow;
	public GameObject Camobj;

	public GameObject Headpospobj, _pelvisobj, _lookobj, _camobj, _fpscamview;
	public Animator _charanim;
	public Rigidbody thisobj;
	public Rigidbody[] Ragdolls = new Rigidbody[0];
	// Trigger children with a Collider and a Checkcrash; [0] is used by UIcontrol.
	public GameObject[] Checkcrashobjs = new GameObject[0];
	// Two per suit, as on the suit page.
	public GameObject[] _wingobjs = new GameObject[0];
	public GameObject _Parachuteobj;

	/// <summary>
	/// Isstop halts steering and any new jump, booster or stunt; Isground switches FixedUpdate to
	/// slowing down only.
	/// </summary>
	public bool Isground, Isstop, Iscrashed, Isstuntnow, Isbooster;
	// 1 flying, 0 parachute open.
	public int Flycount = 1;
	// The live speed: a dive takes it toward Divespeed, otherwise it eases back to where it started.
	public float Assignspeed = 3000f, Boostervalue = 1f, Divespeed = 6000f;
	/// <summary>
	/// Turnspeed is degrees of yaw per second at full sideways deflection, Glidepitch the resting
	/// pitch, and Pitchrange the pitch added per unit of vertical deflection.
	/// </summary>
	public float Turnspeed = 60f, Glidepitch = 15f, Pitchrange = 30f, Bankangle = 30f, Groundslow = 2f;
	/// <summary>
	/// A jump rises Rampheight times Jumpfactor and takes Jumpseconds.
	/// </summary>
	public float Jumpfactor = 2f, Jumpseconds = 1f;
	/// <summary>
	/// Boosterseconds is how long a full fill of 1 lasts, and Stuntseconds how long Isstuntnow
	/// stays set.
	/// </summary>
	public float Boosterseconds = 10f, Stuntoffertime = 5f, Stuntseconds = 2f;
	public int Stuntanimcount = 3;
	/// <summary>
	/// Counts up to Stuntoffertime; while it is below that, the offer is running.
	/// </summary>
	public float Stunticontime;
	/// <summary>
	/// Set straight as the velocity under the parachute: forward along the heading and down.
	/// </summary>
	public float Parachutespeed = 5f, Parachutefall = 3f;
	public Vector3 Stuntcamoffset = new Vector3(3f, 1.5f, 5f);
	public Vector3 _Stuntcampos;

	bool Isstarted, Isjump;
	/// <summary>
	/// Every physics step turns these angles into the rotation, so other code's rotations are
	/// overwritten; Startspeed is the cruise speed a dive eases back to.
	/// </summary>
	float Yaw, Pitch, Roll, Jumpclock, Jumpheight, Jumpdistance, Startspeed;
	int Stuntnumber;
	Vector3 Jumpstart, Jumpdir, Spawnrot;
	/// <summary>
	/// Awake records these local poses, parallel to Ragdolls, and Savepointreset restores them.
	/// </summary>
	Vector3[] Ragdollpos;
	Quaternion[] Ragdollrot;

	void Awake ()
	{
		obj = this;
		// Falls back to the object's own Rigidbody and its child Animator when these are left
		// unset.
		if(!thisobj) thisobj = GetComponent<Rigidbody>();
		if(!_charanim) _charanim = GetComponentInChildren<Animator>();
		Ragdollpos = new Vector3[Ragdolls.Length];
		Ragdollrot = new Quaternion[Ragdolls.Length];
		for(int i=0;i<Ragdolls.Length;i++)
		{
			Ragdollpos[i] = Ragdolls[i].transform.localPosition;
			Ragdollrot[i] = Ragdolls[i].transform.localRotation;
		}
	}

	void Start ()
	{
		_UIcontrolobj = UIcontrol.obj;
		if(_UIcontrolobj) _UIcontrolobj._wingobj = this;
		_Ingamsoundmanger = Ingamesoundmanger.obj;
		// Playernumber 1 keeps wings 0 and 1 active, 3 keeps 4 and 5; a number with no pair leaves
		// every wing off.
		int suit = (UIcontrol.Playernumber-1)*2;
		for(int i=0;i<_wingobjs.Length;i++)
			_wingobjs[i].SetActive(i==suit || i==suit+1);
		if(_Parachuteobj) _Parachuteobj.SetActive(false);
		Spawnrot = transform.eulerAngles;
		Startspeed = Assignspeed;
		Stunticontime = Stuntoffertime;
		// Holds the player at the spawn until the intro sets "Jump".
		thisobj.isKinematic = true;
	}

	void Update ()
	{
		// Isstarted is never cleared, so the release happens only once, even across resumes.
		if(!Isstarted && _charanim && _charanim.GetBool("Jump"))
		{
			Isstarted = true;
			thisobj.isKinematic = false;
			Pitch = Glidepitch;
			Flyposition();
			if(_camfollow) _camfollow.Isintro = false;
		}
		if(Isbooster && _UIcontrolobj)
		{
			// The fuel drains over Boosterseconds, then the boost ends.
			float fuel = Mathf.Max(0f, _UIcontrolobj.Boosterfillimg.fillAmount - Time.deltaTime/Boosterseconds);
			_UIcontrolobj.Boosterfillimg.fillAmount = fuel;
			// With Boosterseconds 10 the fill drops 0.1 per second, so a full bar runs 10 s and a
			// half bar 5 s.
			if(fuel <= 0f)
				Stopbooster(true);
		}
		// The stunt offer runs out: the fill falls, then the set hides.
		if(Stunticontime < Stuntoffertime)
		{
			Stunticontime += Time.deltaTime;
			if(_UIcontrolobj)
			{
				// Two seconds into a 5 s offer the fill is 1 - 2/5 = 0.6.
				_UIcontrolobj.Stuntfillimg.fillAmount = Mathf.Max(0f, 1f - Stunticontime/Stuntoffertime);
				if(Stunticontime >= Stuntoffertime)
					_UIcontrolobj.Stuntfillset.SetActive(false);
			}
		}
		if(Isstuntnow)
			Setstuntcampos();
	}

	void Setstuntcampos ()
	{
		_Stuntcampos = _pelvisobj.transform.position + transform.TransformDirection(Stuntcamoffset);
	}

	void FixedUpdate ()
	{
		// Inside FixedUpdate this equals the fixed step.
		float dt = Time.deltaTime;
		if(Isjump)
		{
			// Rises to the ramp's height along the heading, then flies on.
			Jumpclock += dt;
			float t = Mathf.Clamp01(Jumpclock/Jumpseconds);
			// Ground is covered linearly, while height eases by sine: with Rampheight 10 and
			// Jumpfactor 2, the player is 14.1 up at t = 0.5 and 20 up at the end.
			transform.position = Jumpstart + Jumpdir*Jumpdistance*t + Vector3.up*Jumpheight*Mathf.Sin(t*Mathf.PI*0.5f);
			if(t >= 1f)
			{
				Isjump = false;
				Isground = false;
				thisobj.isKinematic = false;
				Flyposition();
			}
			return;
		}
		// No flight before the intro release, or while the body is kinematic, as after a crash.
		if(!Isstarted || thisobj.isKinematic)
			return;
		if(Isground)
		{
			// On the ground there is no steering; the body only slows, losing about Groundslow*dt
			// of its speed each step.
			thisobj.velocity = Vector3.Lerp(thisobj.velocity, Vector3.zero, Groundslow*dt);
			return;
		}
		// After a stop the body is left alone, except that an open parachute keeps descending,
		// with the input zeroed.
		if(Isstop && Flycount != 0)
			return;
		Vector2 dir = Vector2.zero;
		// With the joystick off or missing, dir stays zero and the heading holds.
		if(!Isstop && _UIcontrolobj && _UIcontrolobj._virtualjoystickobj && _UIcontrolobj._virtualjoystickobj.enabled)
			dir = _UIcontrolobj._virtualjoystickobj.Direction;
		// Full right deflection at Turnspeed 60 turns the heading 60 degrees per second.
		Yaw += dir.x*Turnspeed*dt;
		if(Flycount == 0)
		{
			_camdownvalue = 1.5f;
			Pitch = Mathf.Lerp(Pitch, 0f, 2f*dt);
			Roll = Mathf.Lerp(Roll, 0f, 3f*dt);
			transform.rotation = Quaternion.Euler(Pitch, Yaw, Roll);
			// The heading has no pitch here: with speed 5 and fall 3 the velocity is 5 forward and
			// 3 down.
			thisobj.velocity = Quaternion.Euler(0f, Yaw, 0f)*Vector3.forward*Parachutespeed + Vector3.down*Parachutefall;
			return;
		}
		// Pushing up dives (nose down), pulling down climbs.
		_camdownvalue = dir.y > 0.5f ? 2.5f : 1.5f;
		// Speed moves about dt of the way to its target each step: from 3000 toward 6000 at a 0.02
		// s step, the first step adds 60.
		Assignspeed = Mathf.Lerp(Assignspeed, dir.y > 0.5f ? Divespeed : Startspeed, dt);
		// The target pitch is 15 at rest, 45 at full push (nose down) and -15 at full pull.
		Pitch = Mathf.Lerp(Pitch, Glidepitch + dir.y*Pitchrange, 2f*dt);
		// Steering right rolls to -Bankangle, so -30 at full deflection.
		Roll = Mathf.Lerp(Roll, -dir.x*Bankangle, 3f*dt);
		transform.rotation = Quaternion.Euler(Pitch, Yaw, Roll);
		// 3000 * 1 * 0.02 gives 60 units per second, and the booster doubles it to 120; the speed
		// scales with the physics step.
		thisobj.velocity = transform.forward*Assignspeed*Boostervalue*Time.fixedDeltaTime;
	}

	public void Groundposition ()
	{
		_charanim.SetBool("Fly", false);
		_charanim.SetBool("Ground", true);
		Pitch = Roll = 0f;
		Yaw = transform.eulerAngles.y;
		// Keeps only the heading, because the ground branch of FixedUpdate does not set the
		// rotation.
		transform.rotation = Quaternion.Euler(0f, Yaw, 0f);
	}

	public void Flyposition ()
	{
		_charanim.SetBool("Ground", false);
		_charanim.SetBool("Fly", true);
		// Steering resumes from the current heading, not from the old Yaw.
		Yaw = transform.eulerAngles.y;
	}

	// Rampcheck makes the body kinematic after this, so FixedUpdate moves the transform.
	public void Jump (float Rampheight)
	{
		// A second ramp hit during a jump does not restart it.
		if(Isstop || Isjump)
			return;
		Isjump = true;
		Jumpclock = 0f;
		Jumpstart = transform.position;
		Jumpheight = Rampheight*Jumpfactor;
		Jumpdir = Quaternion.Euler(0f, transform.eulerAngles.y, 0f)*Vector3.forward;
		// The distance the current speed covers in Jumpseconds: 3000 * 1 * 0.02 * 1 = 60 units.
		Jumpdistance = Assignspeed*Boostervalue*Time.fixedDeltaTime*Jumpseconds;
		thisobj.velocity = Vector3.zero;
		_charanim.SetBool("Ground", false);
	}

	public void Enableboosternow ()
	{
		// Needs fuel left; taps while boosting are ignored.
		if(Isbooster || Isstop || !_UIcontrolobj || _UIcontrolobj.Boosterfillimg.fillAmount <= 0f)
			return;
		Isbooster = true;
		Boostervalue = 2f;
		if(_Ingamsoundmanger) _Ingamsoundmanger.Playersound(1);
		if(_camfollow) _camfollow.Showaireffect(true, 2f);
	}

	void Stopbooster (bool sound)
	{
		if(!Isbooster)
			return;
		Isbooster = false;
		Boostervalue = 1f;
		if(sound && _Ingamsoundmanger) _Ingamsoundmanger.Playersound(0);
		if(_camfollow) _camfollow.Showaireffect(false, 0f);
	}

	public void Stuntnow ()
	{
		if(Isstop || Isstuntnow)
			return;
		Isstuntnow = true;
		Stunticontime = Stuntoffertime;
		// Cycles the triggers: with 3 stunts, 0 becomes 1, then 2, 3, and back to 1.
		Stuntnumber = Stuntnumber % Stuntanimcount + 1;
		_charanim.SetTrigger("Stunt" + Stuntnumber);
		Setstuntcampos();
		if(_Ingamsoundmanger)
		{
			_Ingamsoundmanger.Playerstuntsound();
			_Ingamsoundmanger.Stuntsound();
		}
		// Crashnow and Savepointreset cancel this timer.
		Invoke("Endstunt", Stuntseconds);
	}

	void Endstunt ()
	{
		Isstuntnow = false;
	}

	public void Enableparachutenow ()
	{
		Stopbooster(true);
		// Switches FixedUpdate to the parachute branch.
		Flycount = 0;
		if(_Parachuteobj) _Parachuteobj.SetActive(true);
		_charanim.SetBool("Parachute", true);
	}

	public void Disableparachute ()
	{
		Flycount = 1;
		if(_Parachuteobj) _Parachuteobj.SetActive(false);
		_charanim.SetBool("Parachute", false);
		Flyposition();
	}

	public void Crashnow ()
	{
		Isstop = true;
		CancelInvoke("Endstunt");
		Isstuntnow = Isjump = false;
		// No stop sound here, because the hit sound plays instead.
		Stopbooster(false);
		thisobj.velocity = Vector3.zero;
		// The root stays frozen while the ragdoll bodies fall loose with the animator off.
		thisobj.isKinematic = true;
		_charanim.enabled = false;
		for(int i=0;i<Ragdolls.Length;i++)
			Ragdolls[i].isKinematic = false;
		if(_UIcontrolobj) _UIcontrolobj.Disablecontrols();
		if(_Ingamsoundmanger) _Ingamsoundmanger.Playerhitsound();
	}

	// The finish: crash triggers stop reacting (their Checkcrash stays alive) and the wing stops.
	public void Disablecrashobjs ()
	{
		Isstop = true;
		Setcrashobjs(false);
	}

	void Setcrashobjs (bool status)
	{
		for(int i=0;i<Checkcrashobjs.Length;i++)
			if(Checkcrashobjs[i].GetComponent<Collider>())
				Checkcrashobjs[i].GetComponent<Collider>().enabled = status;
	}

	// Both resumes: back at the save point (or the spawn), flying.
	public void Savepointreset ()
	{
		// A zero Savepos means no save point, so the spawn position and rotation are used.
		bool saved = UIcontrol.Savepos != Vector3.zero;
		transform.position = saved ? UIcontrol.Savepos : Instaneplayer._Playerpos;
		transform.eulerAngles = saved ? UIcontrol.Saverot : Spawnrot;
		Isstop = Iscrashed = Isstuntnow = Isjump = Isground = false;
		CancelInvoke("Endstunt");
		Stopbooster(false);
		for(int i=0;i<Ragdolls.Length;i++)
		{
			// Bones are frozen and put back in their Awake poses before the animator is turned
			// back on.
			Ragdolls[i].isKinematic = true;
			Ragdolls[i].transform.localPosition = Ragdollpos[i];
			Ragdolls[i].transform.localRotation = Ragdollrot[i];
		}
		_charanim.enabled = true;
		thisobj.isKinematic = false;
		thisobj.velocity = Vector3.zero;
		Setcrashobjs(true);
		Flycount = 1;
		if(_Parachuteobj) _Parachuteobj.SetActive(false);
		_charanim.SetBool("Parachute", false);
		Pitch = Glidepitch;
		Roll = 0f;
		Flyposition();
		// The camera is only moved when Camviewvalue is 1.
		if(_camfollow && _camfollow.Camviewvalue == 1)
		{
			_camfollow.transform.position = saved ? UIcontrol.Savecampos : _camobj.transform.position;
			_camfollow.transform.eulerAngles = saved ? UIcontrol.Savecamrot : transform.eulerAngles;
		}
		if(_UIcontrolobj) _UIcontrolobj.Enablecontrols();
		if(_Ingamsoundmanger)
		{
			// The player loop, ambience and music were silenced by the hit.
			foreach(int s in new int[] {1, 2, 5})
				if(s < _Ingamsoundmanger._thissource.Length && _Ingamsoundmanger._thissource[s])
					_Ingamsoundmanger._thissource[s].volume = 1f;
			_Ingamsoundmanger.Playersound(0);
		}
	}
}
