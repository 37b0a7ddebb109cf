/*
 * Acts as a preloader: it seeds default save data, stops the screen from sleeping and loads the
 * Menu scene asynchronously after 1.5 seconds.
 */
using UnityEngine; 
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Premenu : MonoBehaviour {

    void Awake()
    {
        Menupage.Initializedatanow();

        // -1 equals SleepTimeout.NeverSleep.
        Screen.sleepTimeout=-1; 

        CancelInvoke("Loadlevlnow");
        Invoke("Loadlevlnow",1.5f);
    }

	void Start () 
	{
	
	}

    void Loadlevlnow()
    {
				SceneManager.LoadSceneAsync("Menu");
    }


}
