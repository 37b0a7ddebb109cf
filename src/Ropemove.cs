/*
 * Moves Ropeobj back and forth along the Positions markers after a 10 s delay; speed is the
 * duration in seconds of one pass.
 */
using UnityEngine;

public class Ropemove : MonoBehaviour
{
	public GameObject Ropeobj;

	public GameObject[] Positions;

	public Vector3[] Path;

	public float speed = 10f;

	private void Start()
	{
		Path = new Vector3[Positions.Length];
		for (int i = 0; i < Positions.Length; i++)
		{
			Path[i] = Positions[i].transform.position;
		}
		Ropeobj.transform.position = Path[0];
		iTween.MoveTo(Ropeobj, iTween.Hash("Path", Path, "time", speed, "delay", 10, "easetype", "Linear", "islocal", false, "Looptype", iTween.LoopType.pingPong));
	}
}
