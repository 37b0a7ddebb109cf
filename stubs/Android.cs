// Stand-in for the Android side of the game (the Java bridge and the device), not the real library: the game's own
// Java class "com.example.passmsg.MainActivity" and java.lang.String's hashCode, answered by AndroidDevice's state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Test-facing: the stand-in device's state.</summary>
	public static class AndroidDevice
	{
		public static List<string> InstalledPackages = new List<string>();
		/// <summary>The text of the notification the game was opened from ("" when none).</summary>
		public static string PendingNotification = "";
		public static List<string> Toasts = new List<string>();
		public static List<(string message, string title, long ms)> Scheduled = new List<(string message, string title, long ms)>();

		internal static object Call(string className, string method, object[] args)
		{
			if (className == "com.example.passmsg.MainActivity")
			{
				switch (method)
				{
					case "showUnityMsg": Toasts.Add(Arg(args, 0)); Debug.Log("Toast: " + Arg(args, 0)); return null;
					case "isInstalled": return InstalledPackages.Contains(Arg(args, 0)) ? "true" : "false";
					case "getLocalNotifValues": return PendingNotification ?? "";
					case "createLocalNotification":
						Scheduled.Add((Arg(args, 0), Arg(args, 1), args.Length > 2 ? Convert.ToInt64(args[2]) : 0L));
						return null;
					case "CancleAllLocalNotifs": Scheduled.Clear(); return null;
					case "showPromoCode": Debug.Log("Promo code: " + string.Join(", ", args)); return null;
				}
			}
			Debug.LogError("Android stand-in: unknown " + className + "." + method);
			return null;
		}

		static string Arg(object[] args, int i) { return args != null && args.Length > i && args[i] != null ? args[i].ToString() : null; }

		internal static T As<T>(object result) { return result is T t ? t : default(T); }
	}

	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		readonly object[] ctorArgs;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; ctorArgs = args; }

		/// <summary>The device holds no reference for the stand-in, so there is nothing to release.</summary>
		public void Dispose() { }

		public T Call<T>(string method, params object[] args)
		{
			if (className == "java.lang.String" && method == "hashCode" && ctorArgs.Length > 0 && ctorArgs[0] is string s)
			{
				int h = 0;
				unchecked { foreach (char c in s) h = 31 * h + c; }
				return AndroidDevice.As<T>(h);
			}
			return AndroidDevice.As<T>(AndroidDevice.Call(className, method, args));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public void CallStatic(string method, params object[] args) { AndroidDevice.Call(className, method, args); }

		public T CallStatic<T>(string method, params object[] args) { return AndroidDevice.As<T>(AndroidDevice.Call(className, method, args)); }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
		public static int DetachCurrentThread() { return 0; }
	}
}
