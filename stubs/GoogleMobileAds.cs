// Stand-in for the Google Mobile Ads (AdMob) plugin, not the real library: an ad service whose loads complete on a
// later frame, as a network answer would, and whose Show plays the whole ad at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder { public AdRequest Build() { return new AdRequest(); } }
	}

	public class Reward : EventArgs { }

	public class AdFailedToLoadEventArgs : EventArgs { public string Message; }

	/// <summary>Test-facing knobs of the stand-in ad network, and the hidden component that answers loads.</summary>
	public class AdNetwork : MonoBehaviour
	{
		/// <summary>When set, the next load (of either ad kind) fails with this message.</summary>
		public static string NextLoadError;

		static AdNetwork host;
		static List<KeyValuePair<int, Action>> answers = new List<KeyValuePair<int, Action>>();

		// Runs a load's answer: success (true) unless NextLoadError was set, on a later frame.
		internal static void Load(Action<string> answer)
		{
			string error = NextLoadError;
			NextLoadError = null;
			if (host == null)
			{
				var go = new GameObject("AdNetwork");
				DontDestroyOnLoad(go);
				host = go.AddComponent<AdNetwork>();
			}
			answers.Add(new KeyValuePair<int, Action>(Time.frameCount, () => answer(error)));
		}

		void Update()
		{
			int now = Time.frameCount;
			var due = answers.FindAll(a => a.Key < now);
			answers.RemoveAll(a => a.Key < now);
			foreach (var a in due) a.Value();
		}
	}

	/// <summary>What both ad kinds share: a load answered on a later frame, and Show of a loaded ad.</summary>
	public abstract class AdBase
	{
		bool loaded;
		protected bool destroyed;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		protected void Load()
		{
			AdNetwork.Load(error =>
			{
				if (destroyed) return;
				loaded = error == null;
				if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
				else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error });
			});
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			Play();
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void Play() { }
	}

	public class RewardBasedVideoAd : AdBase
	{
		static RewardBasedVideoAd instance;
		public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

#pragma warning disable 67
		public event EventHandler<EventArgs> OnAdStarted;
#pragma warning restore 67
		public event EventHandler<Reward> OnAdRewarded;

		public void LoadAd(AdRequest request, string adUnitId) { Load(); }

		protected override void Play()
		{
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward());
		}
	}

	public class InterstitialAd : AdBase
	{
		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { Load(); }

		/// <summary>Releases the ad: a load still under way is never answered.</summary>
		public void Destroy() { destroyed = true; }
	}
}
