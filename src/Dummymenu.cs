/*
 * Shows a loading panel and loads scene Level<level>_1, so level 3 loads Level3_1.
 */
using UnityEngine;

public class Dummymenu : MonoBehaviour {
	public GameObject Loadingset;
	void Start()
	{
		Loadingset.SetActive(false);
	}
	
	public void Selectedlevel(int level)
	{
		Loadingset.SetActive(true);
		Application.LoadLevel("Level"+level+"_1");
	}
}
