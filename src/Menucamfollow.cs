/*
 * Runs the menu camera intro: Start collects this object's child positions as a path, hides their
 * renderers and tweens the camera along that path while the character moves to its menu spot.
 * LateUpdate then keeps the camera aimed at Lookobj each frame and turns the skybox over time.
 * Other pages call Moveupgradepos and Movenormalpos through the static Obj to move the character
 * between the upgrade pose and the normal pose.
 */
using UnityEngine;

public class Menucamfollow : MonoBehaviour 
{
	public GameObject Camobj;
	public GameObject Lookobj;
	public GameObject _playerpos;
	public GameObject _Upgradepos;
	public Vector3[] Path;

	public Animator _charanim;

	public static Menucamfollow Obj;

	void Awake()
	{
		Obj=this;
	}

	// Use this for initialization
	void Start () 
	{
		// The children act only as path markers. At least one child is required, because the
		// camera is placed on Path[0].
		Path=new Vector3[transform.childCount];
		int calli=0;
		foreach(Transform child in transform)
		{
			Path[calli]=child.transform.position;
			calli++;
			if(child.GetComponent<Renderer>())
			{
				child.GetComponent<Renderer>().enabled=false;
			}
		}
		
		Camobj.transform.position=Path[0];
		// A normal entry plays a 3 s fly-in. A return after a completed level uses 0.5 s for the
		// camera and 1 s for the character.
		if(!Menupage.Islevelcomplete){
			iTween.MoveTo(Camobj,iTween.Hash("Path",Path,"time",3,"delay",0,"easetype","Linear"));
			iTween.MoveTo(_charanim.gameObject,iTween.Hash("position",_playerpos.transform.position,"time",3,"easetype","easeoutsine"));
		}else{
			iTween.MoveTo(Camobj,iTween.Hash("Path",Path,"time",0.5f,"delay",0,"easetype","Linear"));
			iTween.MoveTo(_charanim.gameObject,iTween.Hash("position",_playerpos.transform.position,"time",1,"easetype","easeoutsine"));
		}

		Invoke("Flynow",0);
		Invoke("Stuntnow",10);
	}

	void Stuntnow()
	{
		Invoke("Stuntnow",10);
	}

	void Flynow()
	{
		_charanim.SetTrigger("Flynow");
	}


	void LateUpdate()
	{
		// Aiming in LateUpdate happens after the frame's tween movement, so the camera ends each
		// frame pointed at the target.
		Camobj.transform.LookAt(Lookobj.transform);
		// The skybox rotation grows by 2 degrees per second of game time; for example, it reaches
		// 20 at 10 s.
		RenderSettings.skybox.SetFloat("_Rotation",Time.time*2.0f);
	}

	public void Moveupgradepos()
	{
		iTween.MoveTo(_charanim.gameObject,iTween.Hash("position",_Upgradepos.transform.position,"time",1,"easetype","Linear"));
		iTween.RotateTo(_charanim.gameObject,iTween.Hash("rotation",_Upgradepos.transform.rotation,"time",1,"easetype","Linear"));
	}

	public void Movenormalpos()
	{
		iTween.MoveTo(_charanim.gameObject,iTween.Hash("position",_playerpos.transform.position,"time",1,"easetype","Linear"));
		iTween.RotateTo(_charanim.gameObject,iTween.Hash("rotation",_playerpos.transform.rotation,"time",1,"easetype","Linear"));
	}
}
