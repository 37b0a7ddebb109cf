/*
 * Plays in-game audio through a fixed mapping of AudioSource slots to clip slots: sources 0 to 2
 * loop the helicopter, ambience and a rotating music track, and later sources play one-shot cues
 * or the looping player sound. Start applies Soundmanager.Ismute and starts the loops, with the
 * player sound 5 s later. The stop methods set volume to 0 rather than stopping playback.
 */
using UnityEngine;

public class Ingamesoundmanger : MonoBehaviour
{
	public static Ingamesoundmanger obj = null;

	public AudioClip[] _clips;

	public AudioSource[] _thissource;

	public static int _Trackclipnumber;

	public int _Playersoundindex;

	public int _Prevsoundindex;

	private void Awake()
	{
		obj = this;
		// Detaching from the parent keeps the object at its world position regardless of what its
		// former parent does.
		transform.parent = null;
	}

	private void Start()
	{
		_thissource[0].transform.position = Instaneplayer._Playerpos;
		if (Soundmanager.Ismute)
		{
			for (int i = 0; i < _thissource.Length; i++)
			{
				_thissource[i].mute = Soundmanager.Ismute;
			}
		}
		Helicoptersound();
		Playambiencesound();
		Checktracksound();
		Invoke("Playplayersoundnow", 5f);
	}

	private void Playplayersoundnow()
	{
		Playersound(0);
	}

	private void Helicoptersound()
	{
		if (_thissource[0])
		{
			_thissource[0].clip = _clips[0];
			_thissource[0].loop = true;
			_thissource[0].Play();
		}
	}

	private void Playambiencesound()
	{
		if (_thissource[1])
		{
			_thissource[1].clip = _clips[1];
			_thissource[1].loop = true;
			_thissource[1].Play();
		}
	}

	public void Checktracksound()
	{
		// Cycles _Trackclipnumber 0, 1, 2, 3, 0 and plays _clips[n+2], so clips 2 to 5 rotate;
		// being static, the position carries over between scenes. The method reschedules itself
		// after the clip's length, for example n = 3 wraps to 0 and plays _clips[2].
		if (_Trackclipnumber < 3)
		{
			_Trackclipnumber++;
		}
		else
		{
			_Trackclipnumber = 0;
		}
		if (_thissource[2])
		{
			_thissource[2].clip = _clips[_Trackclipnumber + 2];
			_thissource[2].loop = true;
			_thissource[2].Play();
		}
		CancelInvoke("Checktracksound");
		Invoke("Checktracksound", _clips[_Trackclipnumber + 2].length);
	}

	public void Checkpointsound()
	{
		if (_thissource[3])
		{
			_thissource[3].clip = _clips[9];
			_thissource[3].loop = false;
			_thissource[3].Play();
		}
	}

	public void Stuntsound()
	{
		if (_thissource[4])
		{
			_thissource[4].clip = _clips[10];
			_thissource[4].loop = false;
			_thissource[4].Play();
		}
	}

	public void Playersound(int Number)
	{
		if (_thissource[5])
		{
			_Prevsoundindex = Number;
			// When Number differs from _Playersoundindex, running tweens on source 5 are stopped
			// and its volume fades to 0 over 0.5 s and back to 1 over the next 0.5 s, which can
			// also restore volume after Stopplayersound.
			if (_Playersoundindex != _Prevsoundindex)
			{
				_Prevsoundindex = _Playersoundindex;
				iTween.Stop(_thissource[5].gameObject);
				iTween.AudioTo(_thissource[5].gameObject, iTween.Hash("volume", 0, "time", 0.5));
				iTween.AudioTo(_thissource[5].gameObject, iTween.Hash("volume", 1, "time", 0.5, "delay", 0.5));
			}
			_thissource[5].clip = _clips[Number + 6];
			_thissource[5].loop = true;
			_thissource[5].Play();
		}
	}

	public void Completesound()
	{
		if (_thissource[6])
		{
			_thissource[6].clip = _clips[11];
			_thissource[6].loop = false;
			_thissource[6].Play();
		}
	}

	public void Failsound()
	{
		if (_thissource[7])
		{
			_thissource[7].clip = _clips[12];
			_thissource[7].loop = false;
			_thissource[7].Play();
		}
	}

	public void Playerhitsound()
	{
		if (_thissource[8])
		{
			_thissource[8].clip = _clips[13];
			_thissource[8].loop = false;
			_thissource[8].Play();
		}
		Stopbgsound();
		Stopplayersound();
		Invoke("Failsound", 2f);
	}

	public void Stopplayersound()
	{
		if (_thissource[5])
		{
			_thissource[5].volume = 0f;
		}
	}

	public void Stopbgsound()
	{
		if (_thissource[1])
		{
			_thissource[1].volume = 0f;
		}
		if (_thissource[2])
		{
			_thissource[2].volume = 0f;
		}
	}

	public void Playerstuntsound()
	{
		if (_thissource[9])
		{
			_thissource[9].clip = _clips[14];
			_thissource[9].loop = false;
			_thissource[9].Play();
		}
	}
}
