/*
 * Deactivates its GameObject timetodisable seconds after each enable; re-enabling restarts the
 * countdown.
 */
using UnityEngine;

public class Disableit : MonoBehaviour
{
	public float timetodisable = 0.5f;

	private void OnEnable()
	{
		CancelInvoke("DisableitNow");
		Invoke("DisableitNow", timetodisable);
	}

	private void DisableitNow()
	{
		gameObject.SetActive(false);
	}
}
