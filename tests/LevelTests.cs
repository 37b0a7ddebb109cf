/*
 * Drives a flying level end to end. Each test builds the scene by hand with the Scene and Host
 * helpers, wiring a player, camera, HUD, result panels, sound and trigger boxes. It then advances
 * simulated time with Host.Run or Host.Step and checks the game's objects, static fields and saved
 * preferences. Build is the shared setup and Hit fires a trigger on the player. Most tests end
 * with Host.Exceptions being empty, so an exception raised anywhere in the run also fails them.
 */
using System.Linq;
using GooglePlayGames;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// w first points at the prefab's component so it can be wired, then Build reassigns it to
	/// wing.obj, the player that is live once the level is active.
	/// </summary>
	wing w;
	UIcontrol ui;
	Camfollow cam;
	Ingamesoundmanger snd;
	Levelcomplete lc;
	Watchvideotoresume wv;
	/// <summary>
	/// Scenery the tests move onto or next to the player to set off its triggers or to give it
	/// something solid to land on.
	/// </summary>
	GameObject spawn, ring, save, stunt, ground, ramp, finish, rock;
	/// <summary>
	/// The spawn marker's position; a fresh spawn and a resume without a save point must both put
	/// the player here.
	/// </summary>
	static Vector3 Spawn = new Vector3(0, 500, 0);

	/// <summary>
	/// xUnit builds a new instance for every fact, so each test starts from a freshly loaded
	/// "Level1_1".
	/// </summary>
	public LevelTests() => Scene.Fresh("Level1_1");

	/// <summary>
	/// Trigger boxes default to 4 units on a side, which is large enough for Hit's overlap to
	/// register; the ground and ramp pass trigger false and are scaled afterwards.
	/// </summary>
	static GameObject Box(GameObject parent, string name, float size = 4, Vector3 at = default, bool trigger = true)
	{
		GameObject g = Scene.Child(parent, name);
		g.tag = name;
		g.transform.localPosition = at;
		var b = g.AddComponent<BoxCollider>();
		b.isTrigger = trigger;
		b.size = Vector3.one * size;
		return g;
	}

	// Level 1 and 2: rings 1/1, stunts 0/1, 120/90 s, 300/400 coins; help > 0 adds that level's tutorial.
	void Build(int level = 1, int help = 0)
	{
		Scene.Manager();
		Host.Run(0.1f);
		Menupage.Levelselected = level;
		GameObject p = Host.Prefab("Player"), s = Scene.Root("Level");
		w = p.AddComponent<wing>();
		w.thisobj = p.AddComponent<Rigidbody>();
		p.AddComponent<BoxCollider>();
		w._charanim = p.AddComponent<Animator>();
		// The two ragdoll bones start kinematic. The crash test expects them all to go
		// non-kinematic, and a resume turns them back.
		w.Ragdolls = Scene.Many<Rigidbody>(p, "Bone", 2);
		foreach (var r in w.Ragdolls) r.isKinematic = true;
		// Twenty suit objects; with Playernumber 2 the flight test expects exactly indices 2 and 3
		// to be active.
		w._wingobjs = Scene.Objects(p, "Suit", 20);
		GameObject crash = Box(p, "Crash", 1);
		// Layer 8 is shared with the ground and ramp set below.
		crash.layer = 8;
		crash.AddComponent<Checkcrash>()._wingref = w;
		w.Checkcrashobjs = new[] { crash };
		// The feet probe sits 0.4 below the body centre and the front probe one unit ahead, so
		// landing and ramp contact are sensed separately.
		Box(p, "Feet", 1, Vector3.down * 0.4f).AddComponent<Groundcheck>()._wing = w;
		Box(p, "Front", 1, Vector3.forward).AddComponent<Rampcheck>()._wing = w;
		Scene.Fill(w);
		// Fill has created _camobj and _lookobj by this point. The camera anchor goes 2 up and 6
		// behind the player, and the look target 10 ahead.
		w._camobj.transform.localPosition = new Vector3(0, 2, -6);
		w._lookobj.transform.localPosition = Vector3.forward * 10;
		spawn = Scene.Child(s, "Spawn");
		spawn.transform.position = Spawn;
		// A yaw of 90 is what the spawn and resume tests expect the player to face.
		spawn.transform.eulerAngles = new Vector3(0, 90, 0);
		// The spawn test expects this renderer to be disabled once the player appears, so the
		// marker is hidden in play.
		spawn.AddComponent<Renderer>();
		spawn.AddComponent<Instaneplayer>().Playerprefab = p;
		cam = Scene.Add<Camfollow>(s, "Camera");
		cam.Introcamset = Scene.Child(s, "Intro");
		// Three intro points at x -20, 0 and 20, all at height 510 and z -20. The camera test
		// expects to be near the middle one at 1.98 s.
		foreach (int x in new[] { -20, 0, 20 }) Scene.Child(cam.Introcamset, "Point").transform.position = new Vector3(x, 510, -20);
		Scene.Fill(cam);
		ui = Scene.Add<UIcontrol>(s, "HUD");
		ui.Assigncirclecount = new[] { 1, 1 };
		ui.Assignstuntcount = new[] { 0, 1 };
		ui.Assigntimervalues = new[] { 120, 90 };
		ui.Assignscorevalues = new[] { 300, 400 };
		// The joystick is a Virtualjoystick on an Image. Tests drive it with OnPointerDown,
		// OnPointerUp and OnDrag at screen offsets such as (0,100) for forward and (±100,0) for
		// turning.
		ui._virtualjoystickobj = Scene.Add<Image>(ui.gameObject, "Joystick").gameObject.AddComponent<Virtualjoystick>();
		lc = Scene.Add<Levelcomplete>(ui.gameObject, "Complete");
		lc._UIcontrol = ui;
		lc._TotalStars = Scene.Objects(lc.gameObject, "Star", 3);
		ui.Levelcompleteset = lc.gameObject;
		ui.Levelfailset = Scene.Add<Levelfail>(ui.gameObject, "Fail").gameObject;
		wv = Scene.Add<Watchvideotoresume>(ui.gameObject, "Video");
		wv.Levelfailset = ui.Levelfailset;
		ui._watchvideoset = wv.gameObject;
		// All three panels are filled, but only the HUD stays active; the completion and video
		// panels start hidden.
		foreach (Component c in new Component[] { ui, lc, wv }) Scene.Fill(c).gameObject.SetActive(c == ui);
		ui.Levelfailset.SetActive(false);
		if (help > 0)
		{
			// Four level-1 tips and two level-2 tips are built, and Levelnumber picks which set
			// runs.
			var h = Scene.Add<Helpscript>(ui.gameObject, "Help");
			h.Levelnumber = help;
			h._Virtualjoystickimg = ui._virtualjoystickobj.GetComponent<Image>();
			h.Level1popups = Scene.Objects(h.gameObject, "Tip", 4);
			h.Level2popups = Scene.Objects(h.gameObject, "Tip2", 2);
			Scene.Fill(h);
		}
		snd = Scene.Add<Ingamesoundmanger>(s, "Sound");
		// Clip i is Scene.Clip(i + 1), and tests identify which clip a source plays by reference,
		// for example snd._clips[6] on source 5 five seconds in.
		snd._clips = Enumerable.Range(0, 15).Select(i => Scene.Clip(i + 1)).ToArray();
		snd._thissource = Scene.Many<AudioSource>(snd.gameObject, "Source", 10);
		ring = Box(s, "Checkpoint");
		save = Box(s, "Savepoint");
		stunt = Box(s, "Stunts");
		finish = Box(s, "Finishpoint");
		rock = Box(s, "Rock");
		// A one-unit box centred at -0.5 has its top face at y = 0. Scaling it to 1000 by 1000
		// makes a floor far below the 500 spawn height until a test moves it.
		ground = Box(s, "Ground", 1, Vector3.down * 0.5f, false);
		ground.transform.localScale = new Vector3(1000, 1, 1000);
		// The ramp is a solid 10 by 3 by 10 block centred on its position.
		ramp = Box(s, "Ramp", 1, default, false);
		ramp.transform.localScale = new Vector3(10, 3, 10);
		ground.layer = ramp.layer = 8;
		// Activating the level root is what starts all of the components above, so any field they
		// read must be set before this line.
		s.SetActive(true);
		w = wing.obj;
		Host.Step();
	}

	/// <summary>
	/// Moves the trigger onto the player and steps one frame so the overlap is detected in that
	/// frame.
	/// </summary>
	void Hit(GameObject g)
	{
		g.transform.position = w.transform.position;
		Host.Step();
	}

	/// <summary>
	/// Its outcome follows Advertisement.NextResult, which some tests set to Skipped first.
	/// </summary>
	void Video() => wv.Watchvideonow();

	/// <summary>
	/// Tests treat 60 as cruise speed and 120 as boosted speed.
	/// </summary>
	float Speed => w.thisobj.velocity.magnitude;
	/// <summary>
	/// Returns null while the source has no clip, which is how the spawn test checks that source 5
	/// has not started yet.
	/// </summary>
	AudioClip Playing(int source) => snd._thissource[source].clip;
	static int Cash => PlayerPrefs.GetInt(Menupage.Totalcashavailable);
	static int Levels => PlayerPrefs.GetInt(Menupage.Totallevelsunlocked);
	static void Near(Vector3 a, Vector3 b, float d = 0.2f) => Assert.True(Vector3.Distance(a, b) < d, a + " != " + b);

	/// <summary>
	/// Source 5 stays empty at 4.8 s and holds clip 6 by 5.1 s, so that loop starts about five
	/// seconds after the level begins.
	/// </summary>
	[Fact]
	public void Spawn_PlayerAtMarker_SoundsStart_PlayerLoopAfterFiveSeconds()
	{
		Build();
		Near(Spawn, w.transform.position);
		Assert.Equal(90, w.transform.eulerAngles.y, 1);
		Assert.False(spawn.GetComponent<Renderer>().enabled);
		Assert.Same(snd._clips[0], Playing(0));
		Assert.True(snd._thissource[0].isPlaying && snd._thissource[0].loop);
		Near(Spawn, snd._thissource[0].transform.position);
		Assert.Same(snd._clips[1], Playing(1));
		Assert.Same(snd._clips[3], Playing(2));
		Host.Run(4.8f);
		Assert.Null(Playing(5));
		Host.Run(0.3f);
		Assert.Same(snd._clips[6], Playing(5));
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// The intro ends between 1.98 s and 4.18 s. Holding forward pushes Assignspeed above 5000
	/// within 2 s, and releasing drops it below 3100 within 4 s. Reaching the finish undoes
	/// first-person view: view 1, no parent, goggles off.
	/// </summary>
	[Fact]
	public void Cameras_IntroPath_ThenFollows_FirstPersonToggle_FinishView()
	{
		Build();
		Host.Run(1.98f);
		Assert.True(cam.Isintro);
		Near(new Vector3(0, 510, -20), cam.transform.position, 0.5f);
		Host.Run(2.2f);
		Assert.False(cam.Isintro);
		Host.Run(1.5f);
		Assert.True(Vector3.Distance(cam.transform.position, w._camobj.transform.position) < 5);
		ui._virtualjoystickobj.OnPointerDown(new PointerEventData { position = new Vector2(0, 100) });
		Host.Run(2);
		Assert.True(w.Assignspeed > 5000 && cam.Playercamobj.transform.localPosition.z > 0.5f);
		ui._virtualjoystickobj.OnPointerUp(null);
		Host.Run(4);
		Assert.True(w.Assignspeed < 3100);
		ui.Changecamview();
		Host.Step();
		Assert.Equal(2, cam.Camviewvalue);
		Assert.True(ui.Goggleset.activeSelf);
		Assert.Same(w._fpscamview.transform, cam.transform.parent);
		Near(w._fpscamview.transform.position, cam.transform.position);
		Hit(finish);
		Assert.Equal(1, cam.Camviewvalue);
		Assert.Null(cam.transform.parent);
		Assert.False(ui.Goggleset.activeSelf);
		Assert.True(cam._Aireffect.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Playernumber is static and set before Build, so suit selection reads it when the level
	/// starts.
	/// </summary>
	[Fact]
	public void Flight_LeavesAfterIntro_Lands_JumpsOffRamp_Steers_WearsSuit()
	{
		UIcontrol.Playernumber = 2;
		Build();
		Assert.Equal(new[] { 2, 3 }, Enumerable.Range(0, 20).Where(i => w._wingobjs[i].activeSelf));
		// The player holds still at spawn until about 4 s, then flies along +x while losing
		// height.
		Host.Run(3.9f);
		Near(Spawn, w.transform.position);
		Host.Run(0.3f);
		Assert.True(w._charanim.GetBool("Fly"));
		Assert.True(w.transform.position.x > 5 && w.transform.position.y < 500);
		Vector3 p = w.transform.position;
		// Ground placed 2 below the player. A second later the player stands on it with y equal to
		// p.y - 1, which rests the 1-unit body on the ground's top face.
		ground.transform.position = p + Vector3.down * 2;
		Host.Run(1);
		Assert.True(w._charanim.GetBool("Ground") && !w._charanim.GetBool("Fly"));
		Assert.Equal(p.y - 1, w.transform.position.y, 1);
		// After the ground drops away the player stays grounded through 0.9 s and is flying again
		// by 1.1 s.
		ground.transform.position += Vector3.down * 1000;
		Host.Run(0.9f);
		Assert.True(w._charanim.GetBool("Ground"));
		Host.Run(0.2f);
		Assert.True(w._charanim.GetBool("Fly"));
		p = w.transform.position;
		// A ramp 6.4 ahead lifts the player more than 3 units in 0.5 s. Then more than 59 units of
		// x are covered by 1.1 s, roughly the 60-per-second cruise.
		ramp.transform.position = p + Vector3.right * 6.4f;
		Host.Run(0.5f);
		Assert.True(w.transform.position.y > p.y + 3);
		Host.Run(0.6f);
		Assert.True(w.transform.position.x > p.x + 59);
		ui._virtualjoystickobj.OnPointerDown(new PointerEventData { position = new Vector2(100, 0) });
		Host.Run(1);
		ui._virtualjoystickobj.OnPointerUp(null);
		// Steering right for one second turns yaw from 90 to 150, about 60 degrees a second. At
		// yaw 150 the heading is (0.5, 0, -0.87), so at cruise speed the z velocity is about -52,
		// well below -20.
		Assert.Equal(150, w.transform.eulerAngles.y, 0);
		Assert.True(w.thisobj.velocity.z < -20);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Fuel reads half at 5 s and empty at about 10 s, when speed falls back to 60. Pressing boost
	/// with empty fuel leaves the speed at 60.
	/// </summary>
	[Fact]
	public void Boost_DoubleSpeedWhileFuelLasts()
	{
		Build();
		Host.Run(4.1f);
		ui.Boostnow();
		Host.Step();
		Assert.Equal(120, Speed, 0);
		Assert.True(cam._Aireffect.gameObject.activeSelf);
		Assert.Same(snd._clips[7], Playing(5));
		Host.Run(5);
		Assert.Equal(0.5, ui.Boosterfillimg.fillAmount, 1);
		Host.Run(5.1f);
		Assert.Equal(0, ui.Boosterfillimg.fillAmount);
		Assert.Equal(60, Speed, 0);
		Assert.False(cam._Aireffect.gameObject.activeSelf);
		ui.Boostnow();
		Host.Step();
		Assert.Equal(60, Speed, 0);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// With the parachute open, horizontal speed is 5 and the fall is 3.2 per second; a second
	/// press closes it and restores the 60 cruise.
	/// </summary>
	[Fact]
	public void Parachute_OpensThenClosesOnNextPress()
	{
		Build();
		Host.Run(4.1f);
		ui.Parachutenow();
		Host.Step();
		Assert.True(w._Parachuteobj.activeSelf && w._charanim.GetBool("Parachute"));
		Vector3 v = w.thisobj.velocity;
		Assert.Equal(5, new Vector3(v.x, 0, v.z).magnitude, 1);
		Assert.Equal(-3.2, v.y, 1);
		ui.Parachutenow();
		Host.Step();
		Assert.False(w._Parachuteobj.activeSelf || w._charanim.GetBool("Parachute"));
		Assert.Equal(60, Speed, 0);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// The offer bar is half-empty after 2.5 s, so an offer lasts 5 s. The second entry confirms
	/// this: the bar is still shown at 4.9 s and gone at 5.1 s. The stunt itself is over by 2.1 s.
	/// </summary>
	[Fact]
	public void Stunts_ZoneOffersStunt_PerformCountsAndPlays_OfferRunsOut()
	{
		Build();
		Host.Run(4.1f);
		Hit(stunt);
		Assert.True(!stunt.activeSelf && ui.Stuntfillset.activeSelf);
		Host.Run(2.5f);
		Assert.Equal(0.5, ui.Stuntfillimg.fillAmount, 1);
		ui.Performstuntnow();
		// Level 1's stunt target is 0, so one performed stunt reads "1/0".
		Assert.Equal("1/0", ui.Showstunttarget.text);
		Assert.True(w.Isstuntnow && w._charanim.GetBool("Stunt1"));
		Assert.True(!ui.Stuntfillset.activeSelf && ui._Stuntcircle.activeSelf);
		Assert.Same(snd._clips[14], Playing(9));
		Assert.Same(snd._clips[10], Playing(4));
		Host.Run(2.1f);
		Assert.False(w.Isstuntnow);
		stunt.SetActive(true);
		Hit(stunt);
		Host.Run(4.9f);
		Assert.True(ui.Stuntfillset.activeSelf);
		Host.Run(0.2f);
		Assert.False(ui.Stuntfillset.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// The ring count reads 1/1 at once, but the static Collectedcirclecount is checked after a
	/// further second.
	/// </summary>
	[Fact]
	public void RingCountedOnce_SavePointStoresRespawnPoseAndShowsBoard()
	{
		Build();
		Host.Run(4.1f);
		Hit(ring);
		Assert.Equal("1/1", ui.Showcheckpointtarget.text);
		Assert.False(ring.activeSelf);
		Assert.True(ui._Checkpointparticle.activeSelf);
		Assert.Same(snd._clips[9], Playing(3));
		Host.Run(1);
		Assert.Equal(1, UIcontrol.Collectedcirclecount);
		// A save point stores its own position, its 30 degree yaw and the camera's position at
		// that moment; its board hides again within about 2 s.
		save.transform.eulerAngles = new Vector3(0, 30, 0);
		Hit(save);
		Assert.Equal(save.transform.position, UIcontrol.Savepos);
		Assert.Equal(30, UIcontrol.Saverot.y, 1);
		Assert.Equal(cam.transform.position, UIcontrol.Savecampos);
		Assert.True(!save.activeSelf && ui._Savepointreachedboard.activeSelf);
		Host.Run(2.1f);
		Assert.False(ui._Savepointreachedboard.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Reaching the finish with the targets met resets Flycount, opens the parachute, disables the
	/// crash probe, hides the controls and silences source 2. The completion panel follows between
	/// 1.9 and 2.1 s, and the timer text stays frozen.
	/// </summary>
	[Fact]
	public void Finish_TargetsMet_ParachuteThenLevelCompleteAfterTwoSeconds()
	{
		Build();
		Host.Run(4.1f);
		Hit(ring);
		Hit(finish);
		string time = ui._Timertext.text;
		Assert.Equal(0, w.Flycount);
		Assert.True(w._Parachuteobj.activeSelf);
		Assert.False(w.Checkcrashobjs[0].GetComponent<Collider>().enabled);
		Assert.False(ui._Controlset.activeSelf);
		Assert.Same(snd._clips[11], Playing(6));
		Assert.Equal(0, snd._thissource[2].volume);
		Host.Run(1.9f);
		Assert.False(lc.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.True(lc.gameObject.activeSelf && UIcontrol.Islevelcomplete);
		Assert.Equal(time, ui._Timertext.text);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// A crash stops the player and ragdolls it. About 2 s later the resume panel offers full
	/// health and the camera sits 5 above and 5 ahead in z of the pelvis.
	/// </summary>
	[Fact]
	public void Crash_RagdollAndHitSound_WatchVideoPanelAfterTwoSeconds()
	{
		Build();
		Host.Run(4.1f);
		Hit(rock);
		Assert.True(w.Iscrashed && w.Isstop);
		Assert.False(ui._Controlset.activeSelf || w._charanim.enabled);
		Assert.All(w.Ragdolls, r => Assert.False(r.isKinematic));
		Assert.Same(snd._clips[13], Playing(8));
		Host.Run(1.9f);
		Assert.False(wv.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.True(wv.gameObject.activeSelf && !ui.Levelfailset.activeSelf);
		Assert.Equal("WATCH VIDEO TO RESUME \nWITH FULL HEALTH", wv._Popuptext.text);
		Assert.Same(snd._clips[12], Playing(7));
		Near(w._pelvisobj.transform.position + new Vector3(0, 5, 5), cam.transform.position, 0.5f);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// The first reading is 120 s, shown as 02:00. Setting targetseconds to 0.5 runs the clock out
	/// within 0.52 s; that is treated like a finish and then the extra-time offer.
	/// </summary>
	[Fact]
	public void Timer_CountsDownMinutesSeconds_AtZeroFinishAndWatchVideo()
	{
		Build();
		Assert.Equal("02:00", ui._Timertext.text);
		Host.Run(1);
		Assert.Equal("01:59", ui._Timertext.text);
		ui.targetseconds = 0.5f;
		Host.Run(0.52f);
		Assert.True(ui.Stoptimer && ui.isTimerFinished);
		Assert.True(w._Parachuteobj.activeSelf);
		Assert.False(ui._Controlset.activeSelf);
		Host.Run(2.1f);
		Assert.True(wv.gameObject.activeSelf && !ui.Levelfailset.activeSelf);
		Assert.Equal("WATCH VIDEO TO RESUME \nWITH EXTRA TIME", wv._Popuptext.text);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// While paused, neither the player nor the timer moves. After resuming, the player covers more
	/// than 60 units in 1.1 s.
	/// </summary>
	[Fact]
	public void PauseResumeExitRestart()
	{
		Build();
		Host.Run(4.1f);
		Hit(save);
		ui.Pausenow();
		Vector3 p = w.transform.position;
		string time = ui._Timertext.text;
		Host.Run(1.5f);
		Assert.Equal(p, w.transform.position);
		Assert.Equal(time, ui._Timertext.text);
		Assert.True(ui._Pauseset.activeSelf);
		Assert.False(ui._Controlset.activeSelf);
		ui.Resumenow();
		Host.Run(1.1f);
		Assert.True(w.transform.position.x > p.x + 60);
		Assert.NotEqual(time, ui._Timertext.text);
		Assert.False(ui._Pauseset.activeSelf);
		Assert.True(ui._Controlset.activeSelf);
		ui.Pausenow();
		ui.Pausehomeclicked();
		Assert.True(ui._Exitset.activeSelf);
		ui.Exitclosenow();
		Assert.False(ui._Exitset.activeSelf);
		ui.Pausehomeclicked();
		// Exiting from the pause menu restores timeScale 1, stops the player and shows the plain
		// fail panel rather than the video offer.
		ui.Exitclicked();
		Assert.Equal(1, Time.timeScale);
		Assert.False(ui._Pauseset.activeSelf || ui._Exitset.activeSelf);
		Assert.True(w.Isstop);
		Host.Run(2.1f);
		Assert.True(ui.Levelfailset.activeSelf);
		Assert.False(wv.gameObject.activeSelf);
		ui.Pausenow();
		// A reset clears the static save position and reloads "Level1_1". After one step the old
		// player is destroyed, so Unity's null check on w is false.
		ui.Resetlevl();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(Vector3.zero, UIcontrol.Savepos);
		Host.Step();
		Assert.Contains("Loaded scene Level1_1", Host.Logs);
		Assert.False(w);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Starting from 1 level and 1000 coins, doubling level 1's 300 coins gives 600. Cash becomes
	/// 1000 + 600 = 1600, the same total posted to the leaderboard, and level 2 is unlocked.
	/// </summary>
	[Fact]
	public void LevelComplete_DoubledByVideo_UnlocksNext_Leaderboard_NextGoesHome()
	{
		PlayerPrefs.SetInt(Menupage.Totallevelsunlocked, 1);
		PlayerPrefs.SetInt(Menupage.Totalcashavailable, 1000);
		Build();
		Host.Run(4.1f);
		Hit(ring);
		Hit(finish);
		Host.Run(2.1f);
		Assert.True(lc.preLCScoreDoublePopup.activeSelf);
		// The popup shows the undoubled score with a leading space and the run time of about 4 s
		// as 00:04.
		Assert.Equal(" 300", lc.doubleCoinsTxt.text);
		Assert.Equal("00:04", lc.timee.text);
		lc.doubleMyScoreWithVideo();
		Host.Run(0.3f);
		Assert.Equal("600", lc.doubleCoinsTxt.text);
		Assert.False(lc.preLCScoreDoublePopup.activeSelf);
		Assert.Equal("600", lc._Assingscore.text);
		Assert.Equal(3, lc._TotalStars.Count(s => s.activeSelf));
		Assert.Equal(2, Levels);
		Assert.Equal(1600, Cash);
		Assert.Equal(1600, PlayGamesPlatform.Scores["YOUR_LEADERBOARD_ID"]);
		lc.Nextbtnclicked();
		Host.Step();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// After a crash the timer keeps running until the player gives up. ShowLevelfailset stops it,
	/// swaps the video panel for the fail panel and logs a failed LevelEnd event for lv1.
	/// </summary>
	[Fact]
	public void LevelFail_GivingUpStopsSoundsAndTimer_FailPageAds()
	{
		Build();
		Host.Run(4.1f);
		Hit(rock);
		Host.Run(2.1f);
		Assert.False(ui.Stoptimer);
		wv.ShowLevelfailset();
		Assert.False(wv.gameObject.activeSelf);
		Assert.True(ui.Levelfailset.activeSelf);
		Assert.True(ui.Stoptimer);
		string time = ui._Timertext.text;
		Host.Run(1.1f);
		Assert.Equal(time, ui._Timertext.text);
		Assert.Same(snd._clips[12], Playing(7));
		Assert.Contains("LevelEnd level=lv1 score=1 success=False", Fabric.Answers.Answers.Events);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Before unlimited resumes are bought, only the watch-video and unlimited buttons show.
	/// </summary>
	[Fact]
	public void WatchVideoToResume_AtSavePoint_SkippedStays_UnlimitedLives()
	{
		Build();
		Host.Run(4.1f);
		Hit(save);
		Vector3 at = save.transform.position;
		Host.Run(1);
		Hit(rock);
		Host.Run(2.1f);
		Assert.True(wv.Watchvideobtn.activeSelf && wv.Unlimitelivesbtn.activeSelf);
		Assert.False(wv.Resumenowbtn.activeSelf);
		Advertisement.NextResult = ShowResult.Skipped;
		// The skipped video leaves the panel open, and the following call resumes at the save
		// point with the saved camera position; the player is flying again within 0.5 s.
		Video();
		Assert.True(wv.gameObject.activeSelf);
		Video();
		Assert.False(wv.gameObject.activeSelf);
		Near(at, w.transform.position);
		Assert.False(w.Isstop || w.Iscrashed);
		Assert.True(w._charanim.enabled && ui._Controlset.activeSelf);
		Assert.Equal(UIcontrol.Savecampos, cam.transform.position);
		Host.Run(0.5f);
		Assert.True(Vector3.Distance(at, w.transform.position) > 20);
		Hit(rock);
		Host.Run(2.1f);
		// Once unlimited resumes are paid for, the panel offers only Resumenow, which also returns
		// the player to the save point.
		GoogleIAB.PayFor("unlimited_resumes");
		wv.PurchaseUnlimitedlives();
		Host.Run(0.1f);
		Assert.True(wv.Resumenowbtn.activeSelf);
		Assert.False(wv.Watchvideobtn.activeSelf || wv.Unlimitelivesbtn.activeSelf);
		wv.Resumenow();
		Assert.False(wv.gameObject.activeSelf);
		Near(at, w.transform.position);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// The level-2 tutorial disables the stunt and pause buttons at start. Tip 0 shows from about 7
	/// s and is gone 4 s later.
	/// </summary>
	[Fact]
	public void Tutorial_Level2_StuntTip_StuntZoneStopsTime_StuntButtonResumes()
	{
		Build(2, 2);
		var h = Helpscript.obj;
		Assert.True(h.Level2set.activeSelf);
		Assert.False(h._stuntbtn.interactable);
		Assert.False(h.Pausebtn.enabled);
		Host.Run(7.1f);
		Assert.True(h.Level2popups[0].activeSelf);
		Host.Run(4);
		Assert.False(h.Level2popups[0].activeSelf);
		// Entering the stunt zone sets timeScale to 0, so position and stunt fill stay frozen
		// until the stunt button resumes time and counts the stunt against level 2's target of 1.
		Hit(stunt);
		Assert.Equal(0, Time.timeScale);
		Assert.True(h._stuntbtn.interactable);
		Assert.True(h.Level2popups[1].activeSelf);
		Vector3 p = w.transform.position;
		float fill = ui.Stuntfillimg.fillAmount;
		Host.Run(2);
		Assert.Equal(p, w.transform.position);
		Assert.Equal(fill, ui.Stuntfillimg.fillAmount);
		ui.Performstuntnow();
		Assert.Equal(1, Time.timeScale);
		Assert.False(h.Level2popups[1].activeSelf);
		Assert.Equal("1/1", ui.Showstunttarget.text);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Each purchase is paid for through GoogleIAB first and then claimed. Buying all suits hides
	/// only the suits button; the levels button stays until its own purchase.
	/// </summary>
	[Fact]
	public void InGameStore_OpensCloses_PurchasesHideOwnedButtons()
	{
		Build();
		ui.ShowStorepage();
		Assert.True(ui._Storegroup.activeSelf);
		GoogleIAB.PayFor("no_ads");
		ui.purchaseNoads();
		GoogleIAB.PayFor("all_suits");
		ui.UnlockallSuits();
		Host.Run(0.1f);
		Assert.Equal("true", PlayerPrefs.GetString(GameConfigs2018.NoAdsDone));
		Assert.False(ui._unlockallsuitsbtn.activeSelf);
		Assert.True(ui._Unlockalllevlesbtn.activeSelf);
		GoogleIAB.PayFor("all_levels");
		ui.UnlockallLevels();
		Host.Run(0.1f);
		Assert.False(ui._Unlockalllevlesbtn.activeSelf);
		ui.HideStorepage();
		Assert.False(ui._Storegroup.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Runs without Build. Two parachute points (P0 at (0,4,0), P1 at the origin) and three path
	/// points (origin, (0,0,10), (10,0,10)) have their renderers hidden on the first step.
	/// </summary>
	[Fact]
	public void MovingScenery_PathsAndScrollingTextures()
	{
		GameObject s = Scene.Root("Scenery");
		var rope = Scene.Add<Ropemove>(s, "Rope");
		rope.Positions = Scene.Objects(s, "Rp", 2);
		rope.Positions[0].transform.position = Vector3.up * 2;
		rope.Positions[1].transform.position = new Vector3(10, 2, 0);
		rope.speed = 2;
		var para = Scene.Add<Parachutemove>(s, "Para");
		para.Pointscontainer = Scene.Child(s, "Pp");
		para.Speed = 2;
		var path = Scene.Add<Createmeshpath>(s, "Path");
		path.parentobj = Scene.Child(s, "Mp");
		Renderer[] marks = Scene.Many<Renderer>(para.Pointscontainer, "P", 2).Concat(Scene.Many<Renderer>(path.parentobj, "M", 3)).ToArray();
		marks[0].transform.position = Vector3.up * 4;
		marks[3].transform.position = Vector3.forward * 10;
		marks[4].transform.position = new Vector3(10, 0, 10);
		var mover = Scene.Add<Renderer>(s, "Water").gameObject.AddComponent<MaterialMover>();
		var arrow = Scene.Add<Renderer>(s, "Arrow").gameObject.AddComponent<ArrowPanelAnimation>();
		arrow.front = arrow.backward = true;
		arrow.AnimationSpeed = 2;
		foreach (Component c in new Component[] { rope, para, path }) Scene.Fill(c);
		s.SetActive(true);
		Host.Step();
		Assert.All(marks, m => Assert.False(m.enabled));
		// About 1.5 s in, the path object is 6 along z, the water offset is 10.5 on x and the
		// arrow offset is -3 on y. The rope is still at its start point.
		Host.Run(1.48f);
		Near(Vector3.forward * 6, path._obj.transform.position);
		Near(new Vector2(10.5f, 0), mover.GetComponent<Renderer>().material.GetTextureOffset("_MainTex"));
		Assert.Equal(-3, arrow.GetComponent<Renderer>().material.mainTextureOffset.y, 1);
		Near(Vector3.up * 2, rope.Ropeobj.transform.position);
		Host.Run(0.5f);
		// The parachute mover reaches the origin at about 2 s and (0,4,0) at about 4 s: 4 units in
		// 2 s, matching Speed 2.
		Near(Vector3.zero, para.transform.position);
		Host.Run(2);
		Near(Vector3.up * 4, para.transform.position);
		// The rope is back at (0,2,0) at about 10 s and halfway to (10,2,0) one second later.
		Host.Run(6);
		Near(Vector3.up * 2, rope.Ropeobj.transform.position);
		Host.Run(1);
		Near(new Vector3(5, 2, 0), rope.Ropeobj.transform.position);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SmallHelpers_KeptOnLoad_DisablesItself_CloseAfterThreeSeconds()
	{
		GameObject kept = Scene.Root("Kept"), gone = Scene.Root("Gone");
		kept.AddComponent<DontDestroyOnLoad>();
		var flash = Scene.Root("Flash").AddComponent<Disableit>();
		flash.timetodisable = 1;
		var popup = Scene.Fill(Scene.Root("Unlock").AddComponent<Unlockset>());
		foreach (GameObject g in new[] { kept, gone, flash.gameObject, popup.gameObject }) g.SetActive(true);
		// Deactivating and reactivating at 0.5 s restarts the 1-second countdown, so Disableit is
		// still active 0.9 s later and off by 1.1 s.
		Host.Run(0.5f);
		flash.gameObject.SetActive(false);
		flash.gameObject.SetActive(true);
		Host.Run(0.9f);
		Assert.True(flash.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.False(flash.gameObject.activeSelf);
		// The unlock popup's close button is still hidden at 1.6 s and shown by 3.1 s.
		Assert.False(popup.Closebtn.activeSelf);
		Host.Run(1.5f);
		Assert.True(popup.Closebtn.activeSelf);
		popup.Closepopup();
		Assert.False(popup.gameObject.activeSelf);
		// After loading "Menu", the object with DontDestroyOnLoad survives and the other root is
		// destroyed.
		Application.LoadLevel("Menu");
		Host.Step();
		Assert.True(kept);
		Assert.False(gone);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Mute is read from the menu's static Soundmanager.Ismute, and the track number carries over
	/// statically. With track 2 the soundtrack source starts on clip 5, and one change wraps it to
	/// clip 2.
	/// </summary>
	[Fact]
	public void Sound_TrackContinuesFromLastLevel_Wraps_RearmsByClipLength_MuteCarriesOver()
	{
		Soundmanager.Ismute = true;
		Ingamesoundmanger._Trackclipnumber = 2;
		Build();
		Assert.All(snd._thissource, s => Assert.True(s.mute));
		Assert.Same(snd._clips[5], Playing(2));
		ui.Changesoundtrack();
		Assert.Same(snd._clips[2], Playing(2));
		// The next track is timed by the current clip's length: clip 2 switches to clip 3 between
		// 2.9 and 3.1 s, and clip 3 is still playing 3.3 s after that.
		Host.Run(2.9f);
		Assert.Same(snd._clips[2], Playing(2));
		Host.Run(0.2f);
		Assert.Same(snd._clips[3], Playing(2));
		Host.Run(3.3f);
		Assert.Same(snd._clips[3], Playing(2));
	}

	[Fact]
	public void Stars_ByTimeLeft_MoreThanHalfThree_MoreThanThirdTwo_ElseOne_TimeShownInWholeSeconds()
	{
		Build();
		UIcontrol._Timervalue = 120;
		// Stars come from time left out of 120 s. 59.9 spent leaves 60.1, over half, for three
		// stars; 60 spent leaves exactly half, for two. 79.9 spent leaves 40.1, over a third, for
		// two; 80 spent leaves exactly a third, for one.
		foreach (var (spent, stars) in new[] { (59.9f, 3), (60f, 2), (79.9f, 2), (80f, 1) })
		{
			UIcontrol._Finishedtime = spent;
			lc.gameObject.SetActive(true);
			lc.doubleMyScore_Skip();
			Assert.Equal(stars, lc._TotalStars.Count(s => s.activeSelf));
			lc.gameObject.SetActive(false);
		}
		// 59.7 s is shown as 00:59, with the fraction dropped.
		UIcontrol._Finishedtime = 59.7f;
		lc.gameObject.SetActive(true);
		Assert.Equal("00:59", lc.timee.text);
	}

	[Fact]
	public void Unlock_OnlyWhenHighestLevelPlayed_OnceAfterDoubling_SkipAddsPlainCoinsAndAchievement_NoAdOnceNoAdsOwned()
	{
		// Playing level 3 with 3 unlocked raises the count to 4 and adds 600 coins after doubling.
		// Replaying level 2 unlocks nothing.
		PlayerPrefs.SetInt(Menupage.Totallevelsunlocked, 3);
		Build();
		Menupage.Levelselected = 3;
		lc.gameObject.SetActive(true);
		lc.doubleMyScoreWithVideo();
		Host.Run(1);
		Assert.Equal(4, Levels);
		Assert.Equal(600, Cash);
		lc.gameObject.SetActive(false);
		Menupage.Levelselected = 2;
		Zenritro_GPGManager.mee.unlockAchievementsInThisLevel[1] = 2;
		lc.gameObject.SetActive(true);
		// A skipped doubling video still adds 600 coins (600 to 1200) and unlocks the achievement
		// set at index 1.
		Advertisement.NextResult = ShowResult.Skipped;
		lc.doubleMyScoreWithVideo();
		Host.Run(1);
		Assert.Equal(4, Levels);
		Assert.Equal(1200, Cash);
		Assert.Equal(3, lc._TotalStars.Count(s => s.activeSelf));
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_2" }, PlayGamesPlatform.Achievements.Keys);
		Assert.Equal("video", Advertisement.Shown.Last());
		// With NoAdsDone set, skipping shows no further ad, so "video" appears only once in
		// Advertisement.Shown.
		PlayerPrefs.SetString(GameConfigs2018.NoAdsDone, "true");
		lc.doubleMyScore_Skip();
		Host.Run(1);
		Assert.Single(Advertisement.Shown, "video");
	}

	[Fact]
	public void Timer_RoundsUp_ResumeAfterTimeOutGivesSixtySecondsAndFlies()
	{
		Build();
		Host.Run(4.1f);
		// The display rounds up: 60.5 shows 01:01, 60.01 shows 01:00 and 0.3 shows 00:01.
		foreach (var (left, text) in new[] { (60.5f, "01:01"), (60.01f, "01:00"), (0.3f, "00:01") })
		{
			ui.targetseconds = left;
			Host.Step();
			Assert.Equal(text, ui._Timertext.text);
		}
		Host.Run(2.5f);
		Assert.True(wv.gameObject.activeSelf);
		// Resuming after the clock ran out grants 60 s. Flycount goes to 1, the parachute closes
		// and the crash probe is back on; 1.1 s later the clock reads 00:59 at cruise speed.
		Video();
		Assert.False(wv.gameObject.activeSelf);
		Assert.False(ui.Stoptimer || ui.isTimerFinished);
		Assert.Equal(1, w.Flycount);
		Assert.False(w._Parachuteobj.activeSelf);
		Assert.True(w.Checkcrashobjs[0].GetComponent<Collider>().enabled);
		Host.Run(1.1f);
		Assert.Equal("00:59", ui._Timertext.text);
		Assert.Equal(60, Speed, 0);
	}

	/// <summary>
	/// Steering left before the crash does not carry over. Without a save point, a resume restores
	/// the spawn position and 90 degree yaw and snaps the camera to _camobj.
	/// </summary>
	[Fact]
	public void Resume_WithoutSavePoint_BackAtSpawnPose_CameraBehindPlayer()
	{
		Build();
		Host.Run(4.1f);
		ui._virtualjoystickobj.OnPointerDown(new PointerEventData { position = new Vector2(-100, 0) });
		Host.Run(1);
		Hit(rock);
		Host.Run(2.1f);
		wv.Resumenow();
		Near(Spawn, w.transform.position);
		Assert.Equal(90, w.transform.eulerAngles.y, 1);
		Assert.Equal(w._camobj.transform.position, cam.transform.position);
		Assert.All(w.Ragdolls, r => Assert.True(r.isKinematic));
		Assert.False(w.thisobj.isKinematic);
	}

	/// <summary>
	/// Level 2's stunt target of 1 is unmet here, so reaching the finish gives the plain fail panel
	/// with no completion and no video offer.
	/// </summary>
	[Fact]
	public void Finish_StuntTargetUnmet_PlainFailPanel()
	{
		Build(2);
		Host.Run(4.1f);
		Hit(ring);
		Hit(finish);
		Host.Run(2.1f);
		Assert.True(ui.Levelfailset.activeSelf);
		Assert.False(lc.gameObject.activeSelf || wv.gameObject.activeSelf);
		Assert.False(UIcontrol.Islevelcomplete);
	}

	/// <summary>
	/// The level-1 tutorial starts with the joystick and boost disabled. At about 8 s it enables
	/// the joystick, shows tip 0 and sets timeScale to 0.
	/// </summary>
	[Fact]
	public void Tutorial_Level1_JoystickBoostCheckpointRoute_WaitingWhileTimeIsStopped()
	{
		Build(1, 1);
		var h = Helpscript.obj;
		Assert.True(h.Level1set.activeSelf);
		Assert.False(ui._virtualjoystickobj.enabled || h._boostimg.interactable);
		Host.Run(8.1f);
		Assert.True(ui._virtualjoystickobj.enabled);
		Assert.True(h.Level1popups[0].activeSelf);
		Assert.Equal(0, Time.timeScale);
		Vector3 p = w.transform.position;
		Host.Run(5);
		Assert.Equal(p, w.transform.position);
		Assert.False(ui._Targetboard.activeSelf);
		// Dragging the joystick resumes time. About 2 s later time stops again for the boost tip,
		// and pressing boost resumes it.
		ui._virtualjoystickobj.OnDrag(new PointerEventData { position = new Vector2(50, 0) });
		Assert.Equal(1, Time.timeScale);
		Assert.False(h.Level1popups[0].activeSelf);
		Host.Run(2.1f);
		Assert.Equal(0, Time.timeScale);
		Assert.True(h._boostimg.interactable && h.Level1popups[1].activeSelf);
		ui.Boostnow();
		Assert.Equal(1, Time.timeScale);
		Host.Run(2.1f);
		// Tip 2 follows about 2 s after the boost and tip 3 about 3 s later. All tips are hidden
		// about 2 s after that.
		Assert.True(h.Level1popups[2].activeSelf);
		Host.Run(3);
		Assert.True(h.Level1popups[3].activeSelf);
		Host.Run(2.1f);
		Assert.All(h.Level1popups, t => Assert.False(t.activeSelf));
	}

	/// <summary>
	/// The suits button hides only when all ten characters of the upgrade string are '1'. The
	/// levels button hides once 15 levels are unlocked, and CheckallStorebuttons re-reads both
	/// prefs.
	/// </summary>
	[Fact]
	public void StoreButtons_SuitsHiddenAtTen_LevelsHiddenAtFifteen()
	{
		PlayerPrefs.SetInt(Menupage.Totallevelsunlocked, 14);
		PlayerPrefs.SetString(Menupage.Totalupgradeunlocked, "1111111110");
		Build();
		Assert.True(ui._unlockallsuitsbtn.activeSelf && ui._Unlockalllevlesbtn.activeSelf);
		PlayerPrefs.SetInt(Menupage.Totallevelsunlocked, 15);
		ui.CheckallStorebuttons();
		Assert.True(ui._unlockallsuitsbtn.activeSelf);
		Assert.False(ui._Unlockalllevlesbtn.activeSelf);
		PlayerPrefs.SetString(Menupage.Totalupgradeunlocked, "1111111111");
		ui.CheckallStorebuttons();
		Assert.False(ui._unlockallsuitsbtn.activeSelf);
	}
}
