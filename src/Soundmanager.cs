/*
 * Plays menu audio: source 0 loops the background clip, source 1 plays click cues, and source 2
 * loops Clips[3]. The static Ismute flag, also read by Ingamesoundmanger, decides muting at Start
 * and in Checksoundsnow.
 */
using UnityEngine;

public class Soundmanager : MonoBehaviour
{
	public static Soundmanager Obj = null;

	public AudioClip[] Clips;

	public AudioSource[] _thissource;

	public static bool Ismute;

	private void Awake()
	{
		Obj = this;
	}

	private void Start()
	{
		if (Ismute)
		{
			Mutesounds(true);
		}
		Playbg();
		Playersounds();
	}

	public void Fadeinsound()
	{
		// Fadeinsound lowers the background to half volume and Fadeoutsound sets it back to full.
		_thissource[0].volume = 0.5f;
	}

	public void Fadeoutsound()
	{
		_thissource[0].volume = 1f;
	}

	public void Playbg()
	{
		if (Clips[0])
		{
			_thissource[0].clip = Clips[0];
			_thissource[0].loop = true;
			_thissource[0].Play();
		}
	}

	public void Clicksound()
	{
		if (Clips[1])
		{
			_thissource[1].clip = Clips[1];
			_thissource[1].loop = false;
			_thissource[1].Play();
		}
	}

	public void LevelClicksound()
	{
		// Shares source 1 with Clicksound, so either click cuts off the other.
		if (Clips[2])
		{
			_thissource[1].clip = Clips[2];
			_thissource[1].loop = false;
			_thissource[1].Play();
		}
	}

	public void Mutesounds(bool Mutenow)
	{
		for (int i = 0; i < _thissource.Length; i++)
		{
			if (Mutenow)
			{
				_thissource[i].mute = Mutenow;
			}
			else
			{
				_thissource[i].mute = Mutenow;
			}
		}
	}

	public void Playersounds()
	{
		if (_thissource[2])
		{
			_thissource[2].clip = Clips[3];
			_thissource[2].loop = true;
			_thissource[2].Play();
		}
	}

	public void Checksoundsnow()
	{
		if (Ismute)
		{
			for (int i = 0; i < _thissource.Length; i++)
			{
				_thissource[i].mute = Ismute;
			}
			return;
		}
		for (int j = 0; j < _thissource.Length; j++)
		{
			_thissource[j].mute = Ismute;
		}
	}
}
