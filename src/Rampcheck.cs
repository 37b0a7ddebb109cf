/*
 * On touching an object named Ramp, makes wing jump scaled by the ramp's y scale and sets its
 * rigidbody kinematic.
 */
using UnityEngine;

public class Rampcheck : MonoBehaviour 
{
	public wing _wing;

	void OnTriggerEnter (Collider col)
	{
		if(col.transform.name == "Ramp")
		{
			_wing.Jump(col.transform.localScale.y);
			_wing.GetComponent<Rigidbody>().isKinematic=true;
		}
	}

	// Use this for initialization
	void Start () {
	
	}

}
