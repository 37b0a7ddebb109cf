// Stand-in for Fabric Answers, not the real library: an analytics sink that prints (Debug.Log) each event and keeps
// it in Answers.Events for tests to read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Answers
{
	public static class Answers
	{
		/// <summary>Test-facing: every event logged, as printed.</summary>
		public static List<string> Events = new List<string>();

		public static void LogLevelStart(string level, Dictionary<string, object> customAttributes = null)
		{
			Log("LevelStart level=" + level, customAttributes);
		}

		public static void LogLevelEnd(string level, double? score, bool? success, Dictionary<string, object> customAttributes = null)
		{
			Log("LevelEnd level=" + level + " score=" + score + " success=" + success, customAttributes);
		}

		public static void LogContentView(string contentName, string contentType, string contentId, Dictionary<string, object> customAttributes = null)
		{
			Log("ContentView name=" + contentName + " type=" + contentType + " id=" + contentId, customAttributes);
		}

		static void Log(string e, Dictionary<string, object> attributes)
		{
			if (attributes != null)
				foreach (var kv in attributes) e += " " + kv.Key + "=" + kv.Value;
			Events.Add(e);
			Debug.Log("Answers " + e);
		}
	}
}
