/*
 * Runs a timed tutorial for level 1 or level 2, showing one popup at a time and enabling controls
 * step by step. Steps are chained with Invoke and paused with Time.timeScale = 0; because Invoke
 * runs on scaled time, a paused step only moves on when outside code calls Showlevel1help or
 * Showlevel2help with the next count. The static obj holds the instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Helpscript : MonoBehaviour
{
	public static Helpscript obj;

	public int Levelnumber = 1;

	public int Helpcount;

	public Image _Virtualjoystickimg;

	public Button _boostimg;

	public Button _stuntbtn;

	public Button Pausebtn;

	public GameObject Level1set;

	public GameObject Level2set;

	public GameObject[] Level1popups;

	public GameObject[] Level2popups;

	private void Awake()
	{
		obj = this;
	}

	private void Start()
	{
		// Level 1 starts with joystick and boost disabled; after 8 s the joystick is re-enabled,
		// popup 0 shown and the game paused.
		if (Levelnumber == 1)
		{
			Level1set.SetActive(true);
			Hideall();
			Showlevel1help(0);
			Invoke("Enablejoystick", 8f);
		}
		else
		{
			Debug.Log("Exists... 222");
			Level2set.SetActive(true);
			Hideall();
			Showlevel2help(0);
		}
		Pausebtn.enabled = false;
	}

	private void Enablejoystick()
	{
		if (_Virtualjoystickimg.GetComponent<Virtualjoystick>())
		{
			_Virtualjoystickimg.GetComponent<Virtualjoystick>().enabled = true;
		}
		Showsetpopups(0);
		Time.timeScale = 0f;
	}

	private void Enableboostnow()
	{
		Time.timeScale = 0f;
		_boostimg.interactable = true;
		Showsetpopups(1);
	}

	private void Enablecheckpointnow()
	{
		Showsetpopups(2);
		Invoke("Hideall", 2f);
		Invoke("Enableroute", 3f);
	}

	private void Enableroute()
	{
		Showsetpopups(3);
		Invoke("Hideall", 2f);
	}

	public void Showlevel1help(int count)
	{
		if (count == 0)
		{
			if (_Virtualjoystickimg.GetComponent<Virtualjoystick>())
			{
				_Virtualjoystickimg.GetComponent<Virtualjoystick>().enabled = false;
			}
			_boostimg.interactable = false;
		}
		// Step 1 resumes time, then after 2 s pauses again with boost enabled and popup 1; step 2
		// shows popup 2 for 2 s, then popup 3 at 3 s for 2 s.
		if (count == 1)
		{
			Hideall();
			Time.timeScale = 1f;
			_boostimg.interactable = false;
			Invoke("Enableboostnow", 2f);
		}
		if (count == 2)
		{
			Hideall();
			Invoke("Enablecheckpointnow", 2f);
		}
	}

	public void Showlevel2help(int count)
	{
		if (count == 0)
		{
			_stuntbtn.interactable = false;
			Hideall();
			Invoke("Showstunttext", 7f);
		}
		if (count == 1)
		{
			Time.timeScale = 0f;
			_stuntbtn.interactable = true;
			Hideall();
			Showsetpopups(1);
		}
		if (count == 2)
		{
			Time.timeScale = 1f;
			Hideall();
		}
	}

	private void Showstunttext()
	{
		Showsetpopups(0);
		Invoke("Disablestunttext", 4f);
	}

	private void Disablestunttext()
	{
		Hideall();
	}

	/// <summary>
	/// Hides every popup of the current level's set and shows only the one at index; an
	/// out-of-range index leaves all hidden, and a Levelnumber other than 1 or 2 changes nothing.
	/// </summary>
	public void Showsetpopups(int index)
	{
		if (Levelnumber == 1)
		{
			for (int i = 0; i < Level1popups.Length; i++)
			{
				Level1popups[i].SetActive(false);
				if (i == index)
				{
					Level1popups[i].SetActive(true);
				}
			}
		}
		if (Levelnumber != 2)
		{
			return;
		}
		for (int j = 0; j < Level2popups.Length; j++)
		{
			Level2popups[j].SetActive(false);
			if (j == index)
			{
				Level2popups[j].SetActive(true);
			}
		}
	}

	public void Hideall()
	{
		if (Levelnumber == 1)
		{
			for (int i = 0; i < Level1popups.Length; i++)
			{
				Level1popups[i].SetActive(false);
			}
		}
		if (Levelnumber != 2)
		{
			return;
		}
		for (int j = 0; j < Level2popups.Length; j++)
		{
			Level2popups[j].SetActive(false);
		}
	}
}
