/*
 * Sets wing grounded on touching objects named Ramp or Ground. After leaving one, it switches wing
 * to flight a second later unless a new contact cancels that.
 */
using UnityEngine;

public class Groundcheck : MonoBehaviour {

	public wing _wing;
	// Use this for initialization
	void Start () 
	{
	
	}
	void OnTriggerEnter (Collider col)
	{
		Debug.Log("Col "+col.transform.name);
		if(col.transform.name=="Ramp" || col.transform.name=="Ground")
		{
			CancelInvoke("Checkflyposition");
			if(!_wing.Isground)
			{
				_wing.Isground=true;
				_wing.Groundposition();
			}
		}
	}
	void OnTriggerExit (Collider col)
	{
		Debug.Log("Col1 "+col.transform.name);
		if(col.transform.name=="Ramp" || col.transform.name=="Ground")
		{
			if(_wing.Isground)
			{
				CancelInvoke("Checkflyposition");
				// Restarting the delay leaves only one pending check after repeated exits.
				Invoke("Checkflyposition",1f);
			}
		}
	}
	void Checkflyposition()
	{
		_wing.Isground=false;
		_wing.Flyposition();
	}

}
