// The start: does the engine's part for the game's first scene and no more. It builds the two objects the
// start scene holds (Premenu, and the framework's manager object kept across scenes), activates them, steps
// frames until the engine has loaded "Menu", and prints what happened.
using System;
using UnityEngine;

public static class StartScene
{
	/// <summary>The manager object: GameConfigs2018 first (the others read it in Awake), then the managers
	/// that SendMessage to each other.</summary>
	public static GameObject Manager()
	{
		var manager = new GameObject("GameConfigs2018");
		manager.SetActive(false);
		manager.AddComponent<GameConfigs2018>();
		manager.AddComponent<CallBAcksVideoInapps>();
		manager.AddComponent<Zenritro_AdmobManager>();
		manager.AddComponent<Zenritro_UnityAdsManager>();
		manager.AddComponent<Zenritro_IABManager>();
		manager.AddComponent<Zenritro_GPGManager>();
		manager.AddComponent<Zenritro_FbManager>();
		manager.AddComponent<Zenritro_Utils2018>();
		manager.AddComponent<DontDestroyOnLoad>();
		return manager;
	}

	public static GameObject Premenu()
	{
		var start = new GameObject("Premenu");
		start.SetActive(false);
		start.AddComponent<Premenu>();
		return start;
	}

	public static void Main()
	{
		Host.Echo = true;
		GameObject manager = Manager(), start = Premenu();
		manager.SetActive(true);
		start.SetActive(true);
		while (Application.loadedLevelName != "Menu" && Time.time < 10) Host.Step();
		Console.WriteLine("Scene \"" + Application.loadedLevelName + "\" loaded at " + Time.time.ToString("0.00") + " s; manager kept: " + (bool)manager);
		Console.WriteLine("Screen.sleepTimeout = " + Screen.sleepTimeout);
		foreach (string key in new[] { Menupage.Totallevelsunlocked, Menupage.Totalcashavailable, Menupage.Charcount_2, Menupage.Charcount_3, Menupage.Charcount_4 })
			Console.WriteLine(key + " = " + PlayerPrefs.GetInt(key));
		foreach (string key in new[] { Menupage.Totalupgradeunlocked, Menupage.Israted, Menupage.Isshared, Menupage.Upgradesextended })
			Console.WriteLine(key + " = " + PlayerPrefs.GetString(key));
	}
}
