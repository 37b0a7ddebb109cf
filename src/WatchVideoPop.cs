using UnityEngine;

/// <summary>
/// Coins-for-video popup. Its buttons call GameConfigs2018.showVideoForReward with the coin rewards.
/// </summary>
public class WatchVideoPop : MonoBehaviour
{

	#region static fields
	public static WatchVideoPop Instance;
	#endregion


	#region Awake
	void Awake ()
	{
		Instance = this;
	}
	#endregion


	public void CloseMe ()
	{
		gameObject.SetActive (false);
	}
}
