/*
 * Spawns the player prefab at this marker's pose in Awake, records that position for
 * Ingamesoundmanger, and hides the marker.
 */
using UnityEngine;

public class Instaneplayer : MonoBehaviour
{
	public GameObject Playerprefab;

	public static Vector3 _Playerpos;

	private void Awake()
	{
		_Playerpos = transform.position;
		Object.Instantiate(Playerprefab, transform.position, transform.rotation);
		if (GetComponent<Renderer>())
		{
			GetComponent<Renderer>().enabled = false;
		}
	}
}
