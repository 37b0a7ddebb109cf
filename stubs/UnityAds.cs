// Stand-in for Unity Ads, not the real library: always supported, ready once initialized, and Show answers at once
// with ShowResult.Finished unless a test set Advertisement.NextResult.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>Test-facing: the result of the next Show (then back to Finished).</summary>
		public static ShowResult NextResult = ShowResult.Finished;
		/// <summary>Test-facing: the placements shown, in order.</summary>
		public static List<string> Shown = new List<string>();

		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId)
		{
			isInitialized = true;
			Debug.Log("Advertisement.Initialize " + gameId);
		}

		public static bool IsReady(string placementId) { return isInitialized; }

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = isInitialized ? NextResult : ShowResult.Failed;
			NextResult = ShowResult.Finished;
			if (isInitialized) Shown.Add(placementId);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
