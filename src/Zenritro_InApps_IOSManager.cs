/*
 * Stores the scene's instance in mee when Start runs.
 */
using UnityEngine;

public class Zenritro_InApps_IOSManager : MonoBehaviour
{

	#region static fields
	public static Zenritro_InApps_IOSManager mee;

	#endregion

	#region StartEvents

	void Start ()
	{
		mee = this;
	}
	#endregion



}
