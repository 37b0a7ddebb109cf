/*
 * Turns the player's trigger contacts into level events by tag: finish, checkpoint, savepoint and
 * stunt each get their own handling, and any other tag counts as a crash. Finish and crash both
 * schedule an outcome screen two seconds later through Invoke, and once the wing's Isstop is set
 * every contact is ignored. Progress is kept in UIcontrol's static fields.
 */
using UnityEngine;

public class Checkcrash : MonoBehaviour
{
	public wing _wingref;

	private bool Iscrashed;

	public UIcontrol _UIcontrolref;

	private void Start()
	{
		// Layer 8 objects pass through each other while layers 8 and 9 still collide; this changes
		// the global physics collision matrix for the whole scene.
		Physics.IgnoreLayerCollision(8, 8, true);
		Physics.IgnoreLayerCollision(8, 9, false);
		if (UIcontrol.obj)
		{
			_UIcontrolref = UIcontrol.obj;
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		if (_wingref.Isstop)
		{
			return;
		}
		if (col.transform.tag == "Finishpoint" && !_wingref.Isstop)
		{
			Showfinishanim();
			// Success needs both targets met; for example 5 of 5 circles but 1 of 2 stunts still
			// takes the fail branch.
			if (UIcontrol.Collectedcirclecount >= UIcontrol.Targetcirclecount && UIcontrol.Collectedstuntcount >= UIcontrol.Targetstutncount)
			{
				Invoke("Showlevelcomplete", 2f);
				_wingref._Ingamsoundmanger.Stopbgsound();
				_wingref._Ingamsoundmanger.Stopplayersound();
				_wingref._Ingamsoundmanger.Completesound();
			}
			else
			{
				_wingref._Ingamsoundmanger.Stopbgsound();
				_wingref._Ingamsoundmanger.Stopplayersound();
				_wingref._Ingamsoundmanger.Failsound();
				Invoke("Showlevelfail", 2f);
			}
		}
		else if (col.transform.tag == "Checkpoint")
		{
			UIcontrol.Collectedcirclecount++;
			_wingref._UIcontrolobj.Showtagettext();
			col.gameObject.SetActive(false);
			_wingref._Ingamsoundmanger.Checkpointsound();
			_UIcontrolref._Checkpointparticle.SetActive(true);
		}
		else if (col.transform.tag == "Savepoint")
		{
			// Records the savepoint's pose together with the camera's current pose in static
			// UIcontrol fields.
			UIcontrol.Savepos = col.transform.position;
			UIcontrol.Saverot = col.transform.eulerAngles;
			UIcontrol.Savecampos = _wingref._camfollow.transform.position;
			UIcontrol.Savecamrot = _wingref._camfollow.transform.eulerAngles;
			_UIcontrolref.EnabledSavepointboard();
			col.gameObject.SetActive(false);
		}
		else if (col.transform.tag == "Stunts")
		{
			col.gameObject.SetActive(false);
			_wingref._UIcontrolobj.Stuntfillset.gameObject.SetActive(true);
			_wingref.Stunticontime = 0f;
			_wingref._UIcontrolobj.Stuntfillimg.fillAmount = 1f;
			// On level 2 the first stunt pickup moves the tutorial from step 0 to step 1.
			if (Helpscript.obj && Helpscript.obj.Helpcount == 0 && Helpscript.obj.Levelnumber == 2)
			{
				Helpscript.obj.Helpcount = 1;
				Helpscript.obj.Showlevel2help(Helpscript.obj.Helpcount);
			}
		}
		else
		{
			if (_wingref.thisobj)
			{
				_wingref.thisobj.velocity = Vector3.zero;
				_wingref.thisobj.angularVelocity = Vector3.zero;
			}
			_wingref.Crashnow();
			_wingref.Iscrashed = true;
			Invoke("Showlevelfail", 2f);
		}
	}

	public void Showfinishanim()
	{
		_wingref.Enableparachutenow();
		_wingref.Disablecrashobjs();
		_wingref._UIcontrolobj.Disablecontrols();
		_wingref._camfollow.Camviewvalue = 1;
		_wingref._camfollow.transform.parent = null;
		_wingref._UIcontrolobj.Goggleset.SetActive(false);
		_wingref._camfollow.Showaireffect(true, 1f);
		_wingref._UIcontrolobj.Stoptimer = true;
	}

	public void Showlevelcomplete()
	{
		UIcontrol.Islevelcomplete = true;
		_wingref._UIcontrolobj.Levelcompleteset.SetActive(true);
		_wingref.thisobj.isKinematic = true;
	}

	public void Showlevelfail()
	{
		UIcontrol.Islevelcomplete = false;
		// Failing without a crash and before the timer runs out shows the plain fail screen; a
		// crash or an expired timer shows the watch-video screen instead.
		if (!_wingref.Iscrashed && !_UIcontrolref.isTimerFinished)
		{
			_wingref._UIcontrolobj.Levelfailset.SetActive(true);
		}
		else
		{
			_wingref._UIcontrolobj._watchvideoset.SetActive(true);
		}
		_wingref.thisobj.isKinematic = true;
		for (int i = 0; i < _wingref.Ragdolls.Length; i++)
		{
			_wingref.Ragdolls[i].isKinematic = true;
		}
	}
}
