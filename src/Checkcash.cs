/*
 * Shows the saved cash total in a label on each enable, and Obj exposes the latest instance for
 * refreshes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Checkcash : MonoBehaviour {
	
	public static Checkcash Obj;
	public Text _Cashtext;
	
	void Awake (){
		Obj = this;
	}
	
	void OnEnable()
	{
		CheckCashNow();
	}
	public void CheckCashNow()
	{
		_Cashtext.text =string.Empty + PlayerPrefs.GetInt(Menupage.Totalcashavailable);
	}
}
