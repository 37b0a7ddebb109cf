/*
 * Moves this object back and forth along the positions of Pointscontainer's children, in hierarchy
 * order, after hiding those markers. Speed is the iTween duration in seconds per pass, so larger
 * values move slower.
 */
using UnityEngine;

public class Parachutemove : MonoBehaviour
{
	public GameObject Pointscontainer;

	public Vector3[] Path;

	public int Speed = 50;

	private void Start()
	{
		Path = new Vector3[Pointscontainer.transform.childCount];
		int index = 0;
		foreach (Transform item in Pointscontainer.transform)
		{
			Path[index] = item.transform.position;
			index++;
			if (item.GetComponent<Renderer>())
			{
				item.GetComponent<Renderer>().enabled = false;
			}
		}
		transform.position = Path[0];
		iTween.MoveTo(gameObject, iTween.Hash("path", Path, "time", Speed, "easetype", "Linear", "Looptype", iTween.LoopType.pingPong, "islocal", false));
	}
}
