using UnityEngine;

public class Instaneplayer : MonoBehaviour
{
	public GameObject Playerprefab;

	public static Vector3 _Playerpos;

	/// <summary>
	/// Runs in Awake so _Playerpos is set before any Start reads it. The marker renderer is hidden.
	/// </summary>
	private void Awake()
	{
		_Playerpos = base.transform.position;
		GameObject gameObject = Object.Instantiate(Playerprefab, base.transform.position, base.transform.rotation);
		if (GetComponent<Renderer>())
		{
			GetComponent<Renderer>().enabled = false;
		}
	}
}
