/*
 * Keeps a popup's close button hidden for the first 3 seconds of every time the popup is enabled.
 */
using UnityEngine;

public class Unlockset : MonoBehaviour {
	
	public GameObject Closebtn;
	void OnEnable()
	{
		Closebtn.SetActive(false);
		CancelInvoke("Enablebutton");
		Invoke("Enablebutton",3);
	}
	
	void Enablebutton()
	{
		Closebtn.SetActive(true);
	}
	
	public void Closepopup()
	{
		gameObject.SetActive(false);
	}
}
