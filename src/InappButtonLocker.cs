using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Put on a store button; the button stops taking taps once its one-time product is owned.
/// </summary>
public class InappButtonLocker : MonoBehaviour
{

	#region static fields
	static List<InappButtonLocker> allLockers = new List<InappButtonLocker> ();
	#endregion

	public string productId;


	#region StartEvents
	void Awake ()
	{
		allLockers.Add (this);
	}

	void OnEnable ()
	{
		if (PlayerPrefs.HasKey (productId + "given")) {
			GetComponent<Button> ().interactable = false;
		}
	}

	void OnDestroy ()
	{
		allLockers.Remove (this);
	}
	#endregion


	/// <summary>
	/// Locks the buttons selling id, and those whose product is already given.
	/// </summary>
	public static void lockMyButton (string id)
	{
		foreach (InappButtonLocker locker in allLockers) {
			if (locker.productId == id || PlayerPrefs.HasKey (locker.productId + "given")) {
				locker.GetComponent<Button> ().interactable = false;
			}
		}
	}
}
