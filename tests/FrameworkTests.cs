using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GooglePlayGames;
using GoogleMobileAds.Api;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Answers = Fabric.Answers.Answers;

public class FrameworkTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test begins from a freshly created
	/// "Menu" scene.
	/// </summary>
	public FrameworkTests() => Scene.Fresh("Menu");

	static int Coins => PlayerPrefs.GetInt(Menupage.Totalcashavailable);
	static int Levels => PlayerPrefs.GetInt(Menupage.Totallevelsunlocked);
	/// <summary>
	/// Reads as "true" once ads have been removed; while the key is unset it reads as "", which the
	/// purchase test relies on.
	/// </summary>
	static string NoAds => PlayerPrefs.GetString(GameConfigs2018.NoAdsDone);
	static GameConfigs2018 Config => GameConfigs2018.mee;

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Host.Step();
	}

	/// <summary>
	/// The caller's changes to GameConfigs2018 are applied before SetActive, so they are already in
	/// place for the frames the manager then runs (five unless told otherwise).
	/// </summary>
	static GameObject Boot(Action<GameConfigs2018> set = null, int frames = 5)
	{
		GameObject m = StartScene.Manager();
		set?.Invoke(m.GetComponent<GameConfigs2018>());
		m.SetActive(true);
		Frames(frames);
		return m;
	}

	/// <summary>
	/// With pay set, the store first records a payment for the product at that index of
	/// inappIds_All. With pay false, BUY runs without one, which shows what an unpaid purchase
	/// gives. The three frames let the purchase result come back.
	/// </summary>
	static void Buy(int index, bool pay = true)
	{
		if (pay) GoogleIAB.PayFor(Config.inappIds_All[index]);
		Zenritro_IABManager.mee.BUY(index);
		Frames(3);
	}

	/// <summary>
	/// The exit dialog is created and activated before Boot, so the config already points at it
	/// through exitUI, with exitImages as its entries. Entries are separated by ';' and each holds
	/// "name,image URL,link".
	/// </summary>
	static ExitNewUI BootExit(string images)
	{
		var exit = Scene.Fill(Scene.Root("ExitUI").AddComponent<ExitNewUI>());
		exit.gameObject.SetActive(true);
		Boot(c => { c.exitImages = images; c.exitUI = exit; });
		return exit;
	}

	/// <summary>
	/// Writes a 24-byte file made of a fixed 16-byte header, with w in byte 19 and h in byte 23,
	/// and returns its file URI. Sizes are cast to byte, so only values below 256 survive; the exit
	/// tests read them back as texture width and height.
	/// </summary>
	static string Png(int w, int h)
	{
		var b = new byte[24];
		new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 }.CopyTo(b, 0);
		b[19] = (byte)w;
		b[23] = (byte)h;
		string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "a.png");
		File.WriteAllBytes(path, b);
		return new Uri(path).AbsoluteUri;
	}

	static GameObject Part(ExitNewUI exit, string name) => exit.transform.Find(name).gameObject;

	[Fact]
	public void QuickToolsMenuPageShowsAdmobInterstitial_LevelCompleteFallsBackToUnityVideo()
	{
		Boot();
		var menu = Scene.Root("Menu").AddComponent<Zenritro_QuickTools>();
		var lc = Scene.Root("Levelcomplete").AddComponent<Zenritro_QuickTools>();
		lc.thisPageType = AdsPageType.lc;
		menu.gameObject.SetActive(true);
		lc.gameObject.SetActive(true);
		// One step runs both pages' start code. Only the menu page is expected to produce an
		// interstitial event, and no Unity ad is shown yet.
		Host.Step();
		Assert.Contains("ContentView name=AI type=menu id=opened_ai", Answers.Events);
		Assert.Empty(Advertisement.Shown);
		// The level-complete click is expected to go to the Unity "video" placement, stamp
		// adshowenAt with the current Time.time and set dummyLevelNumber to 1.
		lc.onClickThis();
		Assert.Equal(new[] { "video" }, Advertisement.Shown);
		Assert.Equal(Time.time, GameConfigs2018.adshowenAt);
		Assert.Equal(1, Zenritro_QuickTools.dummyLevelNumber);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void VideoButton_UnityVideoWatched_AddsCoinsAndShowsPopup()
	{
		Boot();
		var pop = new GameObject("WatchVideoPop").AddComponent<WatchVideoPop>();
		// Hiding the popup first means the later activeSelf check proves the reward reopened it.
		pop.CloseMe();
		Config.showVideoForReward((int)GTARewardType.videoRewardCoins);
		Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
		Assert.Equal(500, Coins);
		Assert.True(pop.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CoinPackPaid_CoinsAddedPackConsumedAdsRemoved()
	{
		Boot();
		// Paying for index 0 is expected to credit 1000 coins, consume "coins_1000" so it is no
		// longer owned, and also turn ads off.
		Buy(0);
		Assert.Equal(1000, Coins);
		Assert.False(GoogleIAB.IsOwned("coins_1000"));
		Assert.Equal("true", NoAds);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SignedInAtStart_LevelAchievement_Score_Leaderboard()
	{
		GameObject m = Boot();
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("playerstats sessions=1", Host.Logs);
		// Slot 2 is given level 5, so checking level 5 should unlock only the third achievement
		// id, at 100. The sessions=1 log comes from the sign-in at boot.
		m.GetComponent<Zenritro_GPGManager>().unlockAchievementsInThisLevel[2] = 5;
		Zenritro_GPGManager.checkAchievementUnlock(5);
		Zenritro_GPGManager.submitScoreToLeaderBoard(700);
		Zenritro_GPGManager.showLeaderBoard();
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_3" }, PlayGamesPlatform.Achievements.Keys);
		Assert.Equal(100, PlayGamesPlatform.Achievements["YOUR_ACHIEVEMENT_ID_3"]);
		Assert.Contains("Leaderboard UI (default YOUR_LEADERBOARD_ID): YOUR_LEADERBOARD_ID=700", Host.Logs);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AppActivated_LevelStartEndAndAdImpressionEvents()
	{
		Boot();
		// Level 3 in game logs LevelStart; level 3 on the fail page logs LevelEnd with success
		// False plus an interstitial view. Level 4 on the complete page logs success True plus a
		// finished Unity rewarded view, in exactly that order.
		Config.showRotationAds(3, AdsPageType.ingame);
		Config.showRotationAds(3, AdsPageType.lf);
		Config.showRotationAds(4, AdsPageType.lc);
		Assert.Contains("FB.ActivateApp", Host.Logs);
		Assert.Equal(new[] {
			"LevelStart level=lv3",
			"LevelEnd level=lv3 score=1 success=False", "ContentView name=AI type=lf id=opened_ai",
			"LevelEnd level=lv4 score=1 success=True", "ContentView name=UR type=lc id=finished" }, Answers.Events);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PendingNotificationCoinsAdded_ThreeNotificationsScheduled()
	{
		// The pending notification's text carries 250, which boot should credit and toast. The old
		// scheduled entry should be replaced by three, at 1, 2 and 3 days: 86400000 ms = 24 × 60 ×
		// 60 × 1000.
		AndroidDevice.PendingNotification = "Your 250 free coins are waiting";
		AndroidDevice.Scheduled.Add(("old", "old", 5));
		Boot();
		Assert.Equal(250, Coins);
		Assert.Contains("Coins added... 250", AndroidDevice.Toasts);
		Assert.Equal(new long[] { 86400000, 172800000, 259200000 }, AndroidDevice.Scheduled.Select(s => s.ms));
		Assert.All(AndroidDevice.Scheduled, s => Assert.EndsWith(Zenritro_Utils2018.gameName, s.message));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BackKeyOpensQuitDialogWithConfigImages_ImageOpensLink_YesQuits()
	{
		// Png(3, 2) is the first entry and Png(5, 4) the second, so img3 shows the first (width 3)
		// and img4 the second (height 4). OnClickImg2 should open the second link.
		ExitNewUI exit = BootExit("a," + Png(3, 2) + ",http://a.test;b," + Png(5, 4) + ",http://b.test");
		Assert.False(Part(exit, "portrateImg").activeSelf);
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.True(exit.landscape.gameObject.activeSelf);
		Assert.Equal("Do you want to Quit?", exit.transform.Find("headLineL").GetComponent<Text>().text);
		Assert.Equal(3, exit.img3.sprite.texture.width);
		Assert.Equal(4, exit.img4.sprite.texture.height);
		exit.OnClickImg2();
		Assert.Equal(new[] { "http://b.test" }, Host.OpenedUrls);
		exit.OnYesClick();
		Assert.True(Host.QuitCalled);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void RotationAds_NoneOnceNoAdsOwned_NorOnIngameOrNonePages()
	{
		Boot();
		// With the no-ads flag set, the fail page shows nothing. After it is cleared, the ingame
		// and none pages still show nothing, so the interstitial stays loaded and adshowenAt stays
		// 0 until the prelf page uses it.
		PlayerPrefs.SetString(GameConfigs2018.NoAdsDone, "true");
		Config.showRotationAds(1, AdsPageType.lf);
		PlayerPrefs.DeleteKey(GameConfigs2018.NoAdsDone);
		Config.showRotationAds(1, AdsPageType.ingame);
		Config.showRotationAds(1, AdsPageType.none);
		Assert.True(Zenritro_AdmobManager.isAdmobFullScreenLoaded());
		Assert.Empty(Advertisement.Shown);
		Assert.Equal(0, GameConfigs2018.adshowenAt);
		Config.showRotationAds(1, AdsPageType.prelf);
		Assert.False(Zenritro_AdmobManager.isAdmobFullScreenLoaded());
		Assert.Equal(Time.time, GameConfigs2018.adshowenAt);
	}

	[Fact]
	public void AutoInterstitial_ShownForLevelSelectionOnceItLoads_NotAgainAfterALoadedOneShows()
	{
		Boot();
		// The next load fails with "No fill", so the menu request has nothing to show. The request
		// made with false must not show at once; the step after a reload should show it and reset
		// needAutoInterstitial to none.
		AdNetwork.NextLoadError = "No fill";
		Config.showRotationAds(1, AdsPageType.menu);
		Host.Step();
		Zenritro_AdmobManager.needAutoInterstitial = AdsPageType.upgradeOrLevelSelection;
		Config.showRotationAds(2, AdsPageType.upgradeOrLevelSelection, false);
		const string shown = "ContentView name=AI type=upgradeOrLevelSelection id=opened_ai";
		Assert.DoesNotContain(shown, Answers.Events);
		Host.Step();
		Assert.Contains(shown, Answers.Events);
		Assert.Equal(AdsPageType.none, Zenritro_AdmobManager.needAutoInterstitial);
		Assert.Empty(Advertisement.Shown);
		Host.Step();
		// A second request made the same way is expected to add exactly one more view event, two
		// in total.
		Zenritro_AdmobManager.needAutoInterstitial = AdsPageType.upgradeOrLevelSelection;
		Config.showRotationAds(2, AdsPageType.upgradeOrLevelSelection, false);
		Frames(2);
		Assert.Equal(2, Answers.Events.Count(e => e == shown));
	}

	[Fact]
	public void RewardedVideo_AdmobLoadedOnDemandWhileUnityNotReady_ThenUnityFirst_SkippedIsFalse()
	{
		// Collects each result the rewarded-video callback reports. Only the manager is created
		// and stepped here, without Boot.
		var got = new List<bool>();
		Scene.Manager();
		Host.Step();
		var loading = new GameObject("Loading");
		Zenritro_AdmobManager.AdmobRewardedLoadingObj = loading;
		Assert.False(loading.activeSelf);
		// Unity video is not ready yet, so no result arrives and the loading object is shown.
		// After two frames the Admob rewarded video is expected to report true and hide it again.
		Config.showURewardedVideoHere(got.Add);
		Assert.Empty(got);
		Assert.True(loading.activeSelf);
		Frames(2);
		Assert.Equal(new[] { true }, got);
		Assert.False(loading.activeSelf);
		Assert.Contains("ContentView name=AR type=none id=opened_ar", Answers.Events);
		Config.showURewardedVideoHere(got.Add);
		// NextResult is set between the two calls, so the first Unity video reports true and only
		// the second, skipped, reports false.
		Advertisement.NextResult = ShowResult.Skipped;
		Config.showURewardedVideoHere(got.Add);
		Assert.Equal(new[] { true, true, false }, got);
		Assert.Equal(new[] { "rewardedVideo", "rewardedVideo" }, Advertisement.Shown);
	}

	[Fact]
	public void VideoRewards_DoubleAddsTwiceAndClosesPopup_SkippedGivesNothing_FullHealthResumes()
	{
		Boot();
		var pop = new GameObject("WatchVideoPop").AddComponent<WatchVideoPop>();
		// The double reward adds the 500 from a single reward twice, giving 1000, and closes the
		// popup. The skipped video that follows must leave 1000 unchanged.
		Config.showVideoForReward((int)GTARewardType.videoRewardCoinsDouble);
		Assert.Equal(1000, Coins);
		Assert.False(pop.gameObject.activeSelf);
		Advertisement.NextResult = ShowResult.Skipped;
		Config.showVideoForReward((int)GTARewardType.videoRewardCoins);
		Assert.Equal(1000, Coins);
		GameObject level = Scene.Root("Ingame");
		Scene.Fill(Scene.Add<UIcontrol>(level, "UI"));
		Scene.Fill(Scene.Add<wing>(level, "Player"));
		var resume = Scene.Fill(Scene.Add<Watchvideotoresume>(level, "Resume"));
		level.SetActive(true);
		// The full-health resume needs the Ingame root with its UI, Player and Resume children,
		// and is expected to set timeScale back from 0 to 1 and hide the resume panel.
		Time.timeScale = 0;
		Config.showVideoForReward((int)GTARewardType.fullhealthresume);
		Assert.Equal(1, Time.timeScale);
		Assert.False(resume.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Purchases_UnpaidGivesNothing_GameUnlockWithoutPurchase_EachProductReward_CancelledSuitsRetriedAsDiscount()
	{
		Boot();
		Buy(1, false);
		Assert.Equal(0, Coins);
		// Game-side index 0 grants no coins, while index 6 unlocks all 15 levels, stores
		// "all_levelsgiven" and leaves ads untouched.
		Zenritro_IABManager.AlreadyBoughtFromGame(0);
		Assert.Equal(0, Coins);
		Zenritro_IABManager.AlreadyBoughtFromGame(6);
		Assert.Equal(15, Levels);
		Assert.True(PlayerPrefs.HasKey("all_levelsgiven"));
		Assert.Equal("", NoAds);
		Buy(7);
		Assert.Equal("true", NoAds);
		// Unlike the coin pack, "no_ads" stays owned after delivery.
		Assert.True(GoogleIAB.IsOwned("no_ads"));
		Buy(8);
		Assert.Equal("true", PlayerPrefs.GetString("freeResumesPurchased"));
		// Index 5 gets no payment of its own, only extraPaymentID. It is still expected to unlock
		// all ten upgrade slots and consume that extra product.
		GoogleIAB.PayFor(Zenritro_IABManager.extraPaymentID);
		Buy(5, false);
		Assert.Equal("1111111111", PlayerPrefs.GetString(Menupage.Totalupgradeunlocked));
		Assert.False(GoogleIAB.IsOwned(Zenritro_IABManager.extraPaymentID));
	}

	[Fact]
	public void Inventory_CachesPrices_RestoresOneTimeOnce_DeliversLeftoverConsumable_LocksOwnedAndBoughtButtons()
	{
		GoogleIAB.SetPrice("coins_1000", "$0.99", "USD", 990000);
		GoogleIAB.Own("all_levels");
		GoogleIAB.Own("coins_5000");
		// Creates an active button carrying an InappButtonLocker for the given product id.
		Button Locker(string id)
		{
			var b = Scene.Root(id).AddComponent<Button>();
			b.gameObject.AddComponent<InappButtonLocker>().productId = id;
			b.gameObject.SetActive(true);
			return b;
		}
		Button owned = Locker("all_levels"), other = Locker("no_ads");
		Boot();
		// Boot caches each product's price under its id, its currency under id + "currency" and
		// its amount under id + "amount".
		Assert.Equal("$0.99", PlayerPrefs.GetString("coins_1000"));
		Assert.Equal("USD", PlayerPrefs.GetString("coins_1000currency"));
		Assert.Equal("990000", PlayerPrefs.GetString("coins_1000amount"));
		// Owned "all_levels" is restored as 15 levels, and owned "coins_5000" is delivered as 5000
		// coins and consumed. A locker created after boot must still come up locked.
		Assert.Equal(15, Levels);
		Assert.Equal(5000, Coins);
		Assert.False(GoogleIAB.IsOwned("coins_5000"));
		Assert.False(owned.interactable);
		Assert.True(other.interactable);
		Assert.False(Locker("all_levels").interactable);
		Buy(7);
		Assert.False(other.interactable);
		// After levels are lowered to 2, a new inventory query must neither restore the one-time
		// purchase again nor deliver the consumable twice.
		PlayerPrefs.SetInt(Menupage.Totallevelsunlocked, 2);
		Zenritro_IABManager.mee.queryInventory();
		Frames(2);
		Assert.Equal(2, Levels);
		Assert.Equal(5000, Coins);
	}

	[Fact]
	public void Gpg_SignedOutReportsNothing_UiSignsInAgain_StatsReachCallbacks()
	{
		Boot();
		// While signed out, achievement and score calls must record nothing. Opening the
		// achievements UI signs in again, and a later auto sign-in logs the second session.
		Zenritro_GPGManager.signOut();
		Zenritro_GPGManager.checkAchievementUnlock(0);
		Zenritro_GPGManager.submitScoreToLeaderBoard(50);
		Assert.Empty(PlayGamesPlatform.Achievements);
		Assert.Empty(PlayGamesPlatform.Scores);
		Zenritro_GPGManager.showAchievements();
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("Achievements UI: ", Host.Logs);
		Zenritro_GPGManager.AutoGoogleSignIn();
		Assert.Contains("playerstats sessions=2", Host.Logs);
	}

	[Fact]
	public void Utils_TesterOnlyToasts_InstalledGame_PromoCode_JniThread()
	{
		Boot();
		// With true, the toast is expected only once isTester is set.
		Zenritro_Utils2018.jarToast("tester", true);
		Assert.DoesNotContain("tester", AndroidDevice.Toasts);
		GameConfigs2018.isTester = true;
		Zenritro_Utils2018.jarToast("tester", true);
		Assert.Contains("tester", AndroidDevice.Toasts);
		AndroidDevice.InstalledPackages.Add("com.other.game");
		Assert.True(Zenritro_Utils2018.isGameInstalled("com.other.game"));
		Assert.False(Zenritro_Utils2018.isGameInstalled("com.missing.game"));
		Zenritro_Utils2018.usePromoCode("Enter code");
		Assert.Contains("Promo code: Enter code, xyzzyx", Host.Logs);
		// The log is written from another thread, so the test polls for up to 2000 ms instead of
		// checking at once.
		Zenritro_Utils2018.StartBelowWithTread();
		Assert.True(SpinWait.SpinUntil(() => Host.Logs.Contains("1473490364"), 2000));
	}

	[Fact]
	public void Exit_BackKeyCloses_NoCloses_MoreGamesHidesYesNo_UnloadableImageSkipped()
	{
		// The second entry's image file does not exist and the third has only two fields, so only
		// the first entry is expected to remain.
		ExitNewUI exit = BootExit("a," + Png(3, 2) + ",http://a.test;bad,file:///missing/x.png,http://x.test;short,only");
		Assert.Single(exit.allExitImagesAndlinks);
		GameObject panel = exit.landscape.gameObject;
		// The first Escape opens the dialog and the second closes it.
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.False(panel.activeSelf);
		// true switches to "More games" mode, which hides Yes and No and shows the close button.
		// Calling it without an argument returns to the quit layout.
		exit.ONorOff(true);
		Assert.True(panel.activeSelf);
		Assert.False(Part(exit, "btnYL").activeSelf || Part(exit, "btnNL").activeSelf);
		Assert.True(Part(exit, "mgCloseL").activeSelf);
		Assert.Equal("More games", Part(exit, "headLineL").GetComponent<Text>().text);
		exit.OnNoClick();
		Assert.False(panel.activeSelf);
		exit.ONorOff();
		Assert.True(Part(exit, "btnYL").activeSelf && Part(exit, "btnNL").activeSelf);
		Assert.False(Part(exit, "mgCloseL").activeSelf);
		// With one entry left, goto2 is expected to open nothing, leaving goto1's link as the only
		// opened URL.
		exit.goto2();
		exit.goto1();
		Assert.Equal(new[] { "http://a.test" }, Host.OpenedUrls);
	}
}
