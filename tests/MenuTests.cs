/*
 * Drives the menu scene's pages as a player would and checks the saved PlayerPrefs, which objects
 * are active and the texts shown. xUnit builds a new MenuTests for each test, so the constructor
 * gives every test a freshly reset host with the start manager. Build then wires the canvas by
 * hand before activating it. Tests move time forward with Host.Run or Host.Step. Several finish by
 * asserting that Host.Exceptions is empty.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	Menupage menu;
	Levelselection levels;
	Upgradepage suits;
	Storepage store;
	Settingspage settings;
	Soundmanager sounds;
	string[] ids;

	public MenuTests()
	{
		Scene.Fresh("Menu");
		Scene.Manager();
		// The in-app id list that the store and purchase tests pair with payments, for example
		// ids[1] with store item 2 and ids[9] with the bundle.
		ids = GameConfigs2018.mee.inappIds_All;
	}

	// The menu scene, after the manager ran a moment (billing started, ads ready).
	void Build()
	{
		Host.Run(0.1f);
		GameObject ui = Scene.Root("Canvas");
		sounds = Scene.Sounds(ui);
		menu = Scene.Add<Menupage>(ui, "Menu");
		levels = Scene.Add<Levelselection>(ui, "Levels");
		suits = Scene.Add<Upgradepage>(ui, "Suits");
		store = Scene.Add<Storepage>(ui, "Store");
		settings = Scene.Add<Settingspage>(ui, "Settings");
		menu._Levelsobj = levels.gameObject;
		menu._Settingsobj = settings.gameObject;
		menu._Upgradeobj = suits.gameObject;
		menu._Frame1 = Scene.Child(ui, "Frame1");
		menu._Frame2 = Scene.Child(ui, "Frame2");
		levels.Parentobj = Scene.Child(levels.gameObject, "List");
		// Builds the fifteen level buttons that the level texts and locks are read from later; the
		// tests expect "LEVEL 1" through "LEVEL 15".
		for (int i = 0; i < 15; i++)
		{
			GameObject l = Scene.Child(levels.Parentobj, "Level" + i);
			l.AddComponent<Button>();
			Scene.Child(l, "Lock");
			Scene.Child(l, "Selectbtn");
			Scene.Add<Text>(l, "Leveltext");
			Scene.Add<Image>(l, "Levelimg");
		}
		levels._Menuobj = settings._Menuobj = menu.gameObject;
		levels._Upgradeobj = store._Upgradepage = suits.gameObject;
		suits._Levelobj = levels.gameObject;
		suits._Storeobj = store.gameObject;
		suits.Totalupgradeimgs = Enumerable.Range(0, 10).Select(i => Scene.Sprite()).ToArray();
		// Suit costs are i*300, so suit 2 costs 600 and suit 4 costs 1200, which is more than the
		// starting 1000 coins.
		suits.Totalcosttexts = Enumerable.Range(0, 10).Select(i => i * 300).ToArray();
		suits._wingobjs = Scene.Objects(suits.gameObject, "wing", 20);
		// The chained assignment makes all four texture fields share one array of ten null
		// entries.
		suits.Bagtextures = suits.Charactertexture1 = suits.Chartexture2 = suits.Helmettextures = new Texture[10];
		suits.tryFreeButton = Scene.Add<Button>(suits.gameObject, "TryFree").gameObject;
		store._Storecosttext = Scene.Many<Text>(store.gameObject, "cost", 9);
		menu._Soundmanager = levels._Soundmanager = suits._Soundmanager = store._Soundmanager = settings._Soundmanager = sounds;
		// Fill runs after the explicit wiring because it skips any object reference that is
		// already set and any existing array; it only supplies defaults for what is still unset.
		foreach (Component c in new Component[] { menu, levels, suits, store, settings }) Scene.Fill(c);
		// The canvas is activated only after all fields are set, so the components start up with
		// the complete wiring.
		ui.SetActive(true);
		Host.Step();
	}

	void OpenSuits(int next = 0)
	{
		levels.Selectnow(1);
		Host.Run(0.7f);
		// Nextclick advances the suit page's current index, so next = 2 leaves the page showing
		// suit 2.
		for (int i = 0; i < next; i++) suits.Nextclick();
	}

	/// <summary>
	/// The saved suit-unlock string has one character per suit, with '1' meaning unlocked.
	/// </summary>
	static string Flags => PlayerPrefs.GetString(Menupage.Totalupgradeunlocked);
	static int Cash => PlayerPrefs.GetInt(Menupage.Totalcashavailable);
	/// <summary>
	/// A level counts as locked while its lock object is active.
	/// </summary>
	bool Locked(int i) => levels.Alllocks[i].activeSelf;
	static void Near(Vector3 a, Vector3 b) => Assert.True(Vector3.Distance(a, b) < 0.01f, a + " != " + b);

	[Fact]
	public void MainMenu_SlidesIn_FramesArrive_OpensLevelsSettingsAndSuits()
	{
		Build();
		// The two menu sets start off-screen at -1000 and 1000 and are expected at 0 after 2.5
		// seconds, with the frames at -325 and 325.
		Assert.Equal(-1000, menu._set1.transform.localPosition.y);
		Assert.Equal(1000, menu._set2.transform.localPosition.y);
		Host.Run(2.5f);
		Assert.Equal(0, menu._set1.transform.localPosition.y, 3);
		Assert.Equal(0, menu._set2.transform.localPosition.y, 3);
		Assert.Equal(-325, menu._Frame1.transform.localPosition.y, 3);
		Assert.Equal(325, menu._Frame2.transform.localPosition.y, 3);
		menu.Levelsopen();
		Host.Run(0.2f);
		Assert.False(menu.gameObject.activeSelf);
		Assert.True(levels.gameObject.activeSelf);
		levels.Showmenupage();
		Host.Run(0.7f);
		Assert.False(levels.gameObject.activeSelf);
		menu.Settingsopen();
		Host.Run(0.2f);
		Assert.True(settings.gameObject.activeSelf);
		Assert.False(menu.gameObject.activeSelf);
		settings.Openmenu();
		Host.Run(0.7f);
		// SendMessage calls the method by name synchronously, so the suit page is already active
		// when the next assert runs, with no time step needed.
		menu.SendMessage("Showupgradenow");
		Assert.True(suits.gameObject.activeSelf);
		Assert.False(menu.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Settings_OpensMutesEverySourceAndGoesBack()
	{
		Build();
		Host.Run(2.5f);
		menu.Settingsopen();
		Host.Run(0.7f);
		Assert.Equal(0, settings.transform.localPosition.x, 2);
		Assert.Same(settings._Mutetex, settings._Mutebutton.sprite);
		settings.Mutefunction();
		Assert.All(sounds._thissource, s => Assert.True(s.mute));
		Assert.Same(settings._Unmutetex, settings._Mutebutton.sprite);
		settings.Mutefunction();
		Assert.All(sounds._thissource, s => Assert.False(s.mute));
		Assert.Same(settings._Mutetex, settings._Mutebutton.sprite);
		settings.Openmenu();
		Host.Run(0.2f);
		Assert.False(settings.gameObject.activeSelf);
		Assert.True(menu.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LevelSelection_LabelsLocksAndOpensTheSuitPage()
	{
		Build();
		// The count is set before opening, so with 3 unlocked levels, indices 0 to 2 are open and
		// index 3 is locked.
		PlayerPrefs.SetInt(Menupage.Totallevelsunlocked, 3);
		menu.Levelsopen();
		Host.Run(0.7f);
		Assert.Equal("LEVEL 1", levels.Allleveltexts[0].text);
		Assert.Equal("LEVEL 15", levels.Allleveltexts[14].text);
		Assert.False(Locked(2));
		Assert.True(Locked(3));
		levels.Selectnow(2);
		Host.Run(0.2f);
		Assert.Equal(2, Menupage.Levelselected);
		Assert.False(levels.gameObject.activeSelf);
		Assert.True(suits.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SuitPage_BrowsesBuysWithCoinsAndPlays()
	{
		Build();
		OpenSuits(2);
		Assert.Equal(2, suits._count);
		Assert.Same(suits.Totalupgradeimgs[2], suits._Upgradecharimg.sprite);
		Assert.Equal("600", suits._costtext.text);
		// Buying suit 2 for 600 leaves 1000 - 600 = 400 coins and sets the character at index 2 of
		// the flags.
		suits.Puchasecharnow();
		Assert.Equal(400, Cash);
		Assert.Equal("1010000000", Flags);
		Assert.False(suits.Buybtn.activeSelf);
		suits.Prevclick();
		// Suit 1 is the one that sharing unlocks, so its Facebook button shows while it is still
		// locked.
		Assert.True(suits._FBbtn.activeSelf);
		suits.Nextclick();
		suits.Gogolevelnow();
		Host.Step();
		Assert.Equal("Level1_1", Application.loadedLevelName);
		// Going back to suit 2 and playing is expected to load Level1_1 with player number 3.
		Assert.Equal(3, UIcontrol.Playernumber);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Store_ShowsCachedPrices_BuysItemsAndTheBundle()
	{
		// The price for ids[0] is set before Build, so it is available when the store opens;
		// ids[1] has no price and shows "BUY".
		GoogleIAB.SetPrice(ids[0], "$0.99", "USD", 990000);
		Build();
		OpenSuits();
		suits.Showstorepage();
		Host.Run(0.7f);
		Assert.True(store.gameObject.activeSelf);
		Assert.False(suits.gameObject.activeSelf);
		Assert.Equal("$0.99", store._Storecosttext[0].text);
		Assert.Equal("BUY", store._Storecosttext[1].text);
		// The payment is prepared before the purchase call, and the short run lets its result
		// arrive; it is expected to raise the coins from 1000 to 6000.
		GoogleIAB.PayFor(ids[1]);
		store.Purchaseitem(2);
		Host.Run(0.1f);
		Assert.Equal(6000, Cash);
		Assert.Equal("6000", store.totalcashtext.text);
		// The bundle is expected to unlock all 15 levels and all ten suits.
		GoogleIAB.PayFor(ids[9]);
		store.PurchaseDiscount();
		Host.Run(0.1f);
		Assert.Equal(15, PlayerPrefs.GetInt(Menupage.Totallevelsunlocked));
		Assert.Equal("1111111111", Flags);
		store.Upgradepageopen();
		Host.Run(0.2f);
		Assert.False(store.gameObject.activeSelf);
		Assert.True(suits.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CoinsShown_OnEnable_AfterACoinVideo_AndInTheStore()
	{
		Build();
		OpenSuits();
		GameObject g = Scene.Root("Coins");
		Checkcash coins = Scene.Fill(g.AddComponent<Checkcash>());
		g.SetActive(true);
		Assert.Equal("1000", coins._Cashtext.text);
		// A rewarded coin video adds 500 (1000 to 1500), and the suit page shows the new total
		// with a trailing " +".
		GameConfigs2018.mee.showVideoForReward((int)GTARewardType.videoRewardCoins);
		Assert.Equal("1500", coins._Cashtext.text);
		Assert.Equal("1500 +", suits._Availablecosttext.text);
		store.CheckCash();
		Assert.Equal("1500", store.totalcashtext.text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void MenuCamera_FliesWaypoints_MovesCharacter_TurnsSkybox()
	{
		GameObject rig = Scene.Root("Campath"), world = Scene.Root("World");
		Vector3[] points = { new Vector3(0, 10, -20), new Vector3(5, 5, -10), new Vector3(0, 2, -5) };
		// Three waypoints are placed under the rig; after the flight the camera should rest on the
		// last one.
		foreach (Vector3 p in points) Scene.Child(rig, "P").transform.position = p;
		Renderer marker = rig.transform.GetChild(0).gameObject.AddComponent<Renderer>();
		Menucamfollow cam = rig.AddComponent<Menucamfollow>();
		cam.Camobj = Scene.Child(world, "Cam");
		cam.Lookobj = Scene.Child(world, "Look");
		cam._playerpos = Scene.Child(world, "Idle");
		cam._playerpos.transform.position = new Vector3(0, 0, 3);
		cam._Upgradepos = Scene.Child(world, "Suitspot");
		cam._Upgradepos.transform.position = new Vector3(2, 0, 0);
		cam._charanim = Scene.Add<Animator>(world, "Player");
		world.SetActive(true);
		rig.SetActive(true);
		Host.Run(3.1f);
		Near(points[2], cam.Camobj.transform.position);
		Near(new Vector3(0, 0, 3), cam._charanim.transform.position);
		// The first waypoint's renderer is expected to be hidden and the skybox rotation to equal
		// twice Time.time.
		Assert.False(marker.enabled);
		Assert.True(cam._charanim.GetBool("Flynow"));
		Assert.Equal(Time.time * 2, RenderSettings.skybox.GetFloat("_Rotation"), 3);
		cam.Moveupgradepos();
		Host.Run(1.1f);
		Near(new Vector3(2, 0, 0), cam._charanim.transform.position);
		cam.Movenormalpos();
		Host.Run(1.1f);
		Near(new Vector3(0, 0, 3), cam._charanim.transform.position);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LevelPicker_ShowsLoadingAndLoadsTheLevel()
	{
		GameObject g = Scene.Root("Dummy");
		Dummymenu d = Scene.Fill(g.AddComponent<Dummymenu>());
		g.SetActive(true);
		Host.Step();
		Assert.False(d.Loadingset.activeSelf);
		// The loading set appears at once, and the level named "Level3_1" loads on the following
		// step.
		d.Selectedlevel(3);
		Assert.True(d.Loadingset.activeSelf);
		Host.Step();
		Assert.Equal("Level3_1", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AfterAFinishedLevel_TheMenuOpensTheLevelListDirectly()
	{
		// The static flag is set before the scene is built; the menu is expected to clear it and
		// open the level list directly, with the frame already in place.
		Menupage.Islevelcomplete = true;
		Build();
		Host.Run(1f);
		Assert.False(Menupage.Islevelcomplete);
		Assert.True(levels.gameObject.activeSelf);
		Assert.False(menu.gameObject.activeSelf);
		Assert.Equal(-325, menu._Frame1.transform.localPosition.y, 3);
	}

	[Fact]
	public void Levels_LockAboveTheSavedCount_LockAgainWhenLowered_LockedOneBuysAllLevels()
	{
		Build();
		PlayerPrefs.SetInt(Menupage.Totallevelsunlocked, 9);
		menu.Levelsopen();
		Assert.False(Locked(8));
		Assert.True(Locked(9));
		// With 9 levels unlocked, the scrollbar is expected at 0.6.
		Assert.Equal(0.6f, levels._Scrollbarobj.value, 3);
		PlayerPrefs.SetInt(Menupage.Totallevelsunlocked, 2);
		// Reopening after lowering the count to 2 must lock levels again, not only unlock them.
		levels.Levelsopen();
		Assert.False(Locked(1));
		Assert.True(Locked(2));
		// Selecting a locked level (5) with a payment ready is expected to buy all levels instead
		// of opening the suit page.
		GoogleIAB.PayFor(ids[6]);
		levels.Selectnow(5);
		Host.Run(0.1f);
		Assert.False(suits.gameObject.activeSelf);
		Assert.Equal(15, PlayerPrefs.GetInt(Menupage.Totallevelsunlocked));
		Assert.False(Locked(14));
		Assert.False(levels._Unlockalllevelsbtn.activeSelf);
	}

	[Fact]
	public void UnlockAllOffers_ShowEveryFourthOpening_AndHideOnceAllOwned()
	{
		Build();
		// The unlock-all panels are expected only on the fourth opening of the loop. After
		// everything is owned, four more openings must leave them hidden.
		for (int i = 1; i <= 4; i++)
		{
			levels.Levelsopen();
			suits.Upgradeopen();
			suits.Checkcharnow();
			Assert.Equal(i == 4, levels._unlockalllevelset.activeSelf);
			Assert.Equal(i == 4, suits._Unlockallsuitset.activeSelf);
		}
		PlayerPrefs.SetInt(Menupage.Totallevelsunlocked, 15);
		Upgradepage.Purchaseallsuits();
		for (int i = 1; i <= 4; i++)
		{
			levels.Levelsopen();
			suits.Upgradeopen();
			suits.Checkcharnow();
		}
		Assert.False(levels._unlockalllevelset.activeSelf);
		Assert.False(levels._Unlockalllevelsbtn.activeSelf);
		Assert.False(suits._Unlockallsuitset.activeSelf);
		Assert.False(suits._Unlockallcharbtn.activeSelf);
	}

	[Fact]
	public void StoreOffers_HiddenOnceOwned_TheBundleOnlyWhenBothAre()
	{
		Build();
		GameObject lv = store._unlockalllevelsbtn, su = store._unlockallsuitsbtn, both = store._unlocksuitsandlevels;
		PlayerPrefs.SetInt(Menupage.Totallevelsunlocked, 15);
		store.Storeopen();
		Assert.Equal(new[] { false, true, true }, new[] { lv.activeSelf, su.activeSelf, both.activeSelf });
		lv.SetActive(true);
		PlayerPrefs.SetInt(Menupage.Totallevelsunlocked, 14);
		PlayerPrefs.SetString(Menupage.Totalupgradeunlocked, "1111101111111");
		store.Storeopen();
		Assert.Equal(new[] { true, false, true }, new[] { lv.activeSelf, su.activeSelf, both.activeSelf });
		PlayerPrefs.SetInt(Menupage.Totallevelsunlocked, 15);
		store.Storeopen();
		// Once both levels and suits are owned, all three store offers are hidden.
		Assert.Equal(new[] { false, false, false }, new[] { lv.activeSelf, su.activeSelf, both.activeSelf });
	}

	[Fact]
	public void SuitFlags_ArePaddedToTenOnce_KeepingAnOldSave()
	{
		// Calling it twice checks that padding happens only once: a fresh save becomes ten
		// characters, and an old five-character save keeps its '1's and its 50 coins.
		Menupage.Initializedatanow();
		Menupage.Initializedatanow();
		Assert.Equal("1000000000", Flags);
		Scene.Fresh("Menu");
		PlayerPrefs.SetString(Menupage.Totalupgradeunlocked, "11000");
		PlayerPrefs.SetInt(Menupage.Totalcashavailable, 50);
		Menupage.Initializedatanow();
		Menupage.Initializedatanow();
		Assert.Equal("1100000000", Flags);
		Assert.Equal(50, Cash);
	}

	[Fact]
	public void BuyWithTooFewCoins_SpendsNothing_AndStartsTheAllSuitsPurchase()
	{
		Build();
		OpenSuits(4);
		suits.Puchasecharnow();
		Host.Run(0.1f);
		// Suit 4 costs 1200 against 1000 coins, so nothing is spent and the log shows a purchase
		// of ids[5] being started instead.
		Assert.Equal(1000, Cash);
		Assert.Equal("1000000000", Flags);
		Assert.Contains(Host.Logs, l => l.StartsWith("tempBuingThis=" + ids[5] + " "));
	}

	[Fact]
	public void Share_UnlocksTheSharedSuitThreeSecondsAfterTheLastTap_NotTheOneShownThen()
	{
		Build();
		OpenSuits(1);
		Assert.True(suits._FBbtn.activeSelf);
		suits.Fbshare();
		Host.Run(2f);
		// The second tap restarts the wait; four seconds after the first tap, suit 1 is still
		// locked.
		suits.Fbshare();
		Host.Run(2f);
		Assert.Equal('0', Flags[1]);
		suits.Nextclick();
		// Here 1.1 s more makes 3.1 s since the last tap, which unlocks suit 1 even though suit 2
		// is now shown.
		Host.Run(1.1f);
		Assert.Equal("1100000000", Flags);
		suits.Prevclick();
		Assert.False(suits._FBbtn.activeSelf);
	}

	[Fact]
	public void WatchVideo_UnlocksOnAWatchedVideo_NotOnASkippedOne()
	{
		Build();
		OpenSuits(2);
		// The skipped result applies to only one video; the second watch counts as watched and
		// unlocks suit 2.
		Advertisement.NextResult = ShowResult.Skipped;
		suits.watchvideonow();
		Assert.Equal('0', Flags[2]);
		Assert.True(suits._Watchvideobtn.activeSelf);
		suits.watchvideonow();
		Assert.Equal('1', Flags[2]);
		Assert.False(suits._Watchvideobtn.activeSelf);
		Assert.True(suits.Playbtn.activeSelf);
		// The test expects Flags[6], which means the page keeps index 2 and four more Nextclick
		// calls reach suit 6.
		OpenSuits(4);
		suits.watchvideonow();
		Assert.Equal('1', Flags[6]);
	}

	[Fact]
	public void TryFree_AfterAWatchedVideo_PlaysThatSuit_AndGreysOutTryFreeForIt()
	{
		Build();
		OpenSuits(2);
		Button tryFree = suits.tryFreeButton.GetComponent<Button>();
		Assert.True(tryFree.interactable);
		// Try-free greys out only for the suit it was used on; the flag stays '0' because the suit
		// is played, not unlocked.
		suits.TryFreeClick();
		suits.Nextclick();
		Assert.True(tryFree.interactable);
		suits.Prevclick();
		Assert.False(tryFree.interactable);
		Host.Step();
		Assert.Equal("Level1_1", Application.loadedLevelName);
		Assert.Equal(3, UIcontrol.Playernumber);
		Assert.Equal('0', Flags[2]);
	}

	[Fact]
	public void LeaderboardAndAchievements_OpenFromTheMenu_SigningInAgainIfNeeded()
	{
		Build();
		menu.Showleaderboards();
		Assert.Contains(Host.Logs, l => l.StartsWith("Leaderboard UI"));
		// After signing out, opening achievements is expected to sign in again before the UI
		// opens.
		Zenritro_GPGManager.signOut();
		menu.Showachievements();
		Assert.True(Social.localUser.authenticated);
		Assert.Contains(Host.Logs, l => l.StartsWith("Achievements UI"));
	}

	[Fact]
	public void MoreGames_OpensTheExitPanelInMoreGamesMode_AndTogglesClosed()
	{
		Build();
		GameObject g = Scene.Root("Exit");
		ExitNewUI exit = Scene.Fill(g.AddComponent<ExitNewUI>());
		g.SetActive(true);
		Host.Step();
		menu.Moregamesopen();
		Assert.True(exit.landscape.gameObject.activeSelf);
		Assert.Equal("More games", g.transform.Find("headLineL").GetComponent<Text>().text);
		Assert.False(g.transform.Find("btnYL").gameObject.activeSelf);
		Assert.True(g.transform.Find("mgCloseL").gameObject.activeSelf);
		// A second call toggles the exit panel closed.
		menu.Moregamesopen();
		Assert.False(exit.landscape.gameObject.activeSelf);
	}

	[Fact]
	public void RateButton_HiddenOnceRated_AndTheMarketOpensOnce()
	{
		Build();
		Host.Run(2.5f);
		Assert.True(menu._Ratebtn.activeSelf);
		GameConfigs2018.mee.checkDynamicRating();
		// Two rating checks must open the market URL exactly once, and the rate button is hidden
		// when the menu is shown again.
		GameConfigs2018.mee.checkDynamicRating();
		Assert.Equal(new[] { "market://details?id=" + Application.identifier }, Host.OpenedUrls);
		menu.Settingsopen();
		Host.Run(0.2f);
		settings.Openmenu();
		Host.Run(0.7f);
		Assert.False(menu._Ratebtn.activeSelf);
	}
}
