/*
 * Collects the world positions of parentobj's children in hierarchy order, hides their renderers,
 * and moves _obj along that path once over 5 seconds at constant speed.
 */
using UnityEngine;

public class Createmeshpath : MonoBehaviour
{
	public GameObject parentobj;

	public GameObject[] Points;

	public Vector3[] pos;

	public GameObject _obj;

	private int count;

	public Vector3[] posnew;

	private int countnew;

	private void Start()
	{
		pos = new Vector3[parentobj.transform.childCount];
		foreach (Transform item in parentobj.transform)
		{
			if (item.GetComponent<Renderer>())
			{
				item.GetComponent<Renderer>().enabled = false;
			}
			// count ends equal to childCount, the number of filled entries.
			pos[count] = item.transform.position;
			count++;
		}
		iTween.MoveTo(_obj.gameObject, iTween.Hash("Path", pos, "time", 5, "easetype", "Linear"));
	}

	private void Repeat()
	{
		_obj.transform.position = Points[count].transform.position;
		if (count < Points.Length)
		{
			count++;
		}
		Invoke("Repeat", 0.1f);
	}

	private void OnDrawGizmosSelected()
	{
	}
}
