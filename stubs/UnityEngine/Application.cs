// Stand-in for Unity's engine: Application, Debug, Handheld, Input and Time, for a console.
// The phone is not there: the system language comes from SYSTEM_LANGUAGE (default English),
// the network is reachable only with NETWORK=on, OpenURL and Vibrate print a line instead of
// acting, Quit only tells PlayerLoop to stop, Debug writes to stderr, the back key is
// PlayerLoop.PressBack() and time is PlayerLoop's simulated time.
using System;
using System.Reflection;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		English = 10,
		Japanese = 22,
		Korean = 23,
		Unknown = 42
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE");
				if (string.IsNullOrEmpty(env)) return SystemLanguage.English;
				SystemLanguage lang;
				return Enum.TryParse(env, true, out lang) ? lang : SystemLanguage.Unknown;
			}
		}

		public static NetworkReachability internetReachability
		{
			get
			{
				return Environment.GetEnvironmentVariable("NETWORK") == "on"
					? NetworkReachability.ReachableViaLocalAreaNetwork
					: NetworkReachability.NotReachable;
			}
		}

		// the program's version, as the player's bundle version
		public static string version
		{
			get
			{
				Assembly entry = Assembly.GetEntryAssembly();
				Version v = entry == null ? null : entry.GetName().Version;
				// Without an entry assembly version this is 1.0.0; Unity reads the bundle version.
				return v == null ? "1.0.0" : v.ToString(3);
			}
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("[OpenURL] " + url);
		}

		public static void Quit()
		{
			PlayerLoop.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("Exception: " + exception);
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			Console.WriteLine("[Vibrate]");
		}
	}

	public static class Input
	{
		internal static bool s_EscapeDown;

		public static bool GetKeyDown(KeyCode key)
		{
			// Every key but Escape reads false, where Unity reports any key.
			return key == KeyCode.Escape && s_EscapeDown;
		}
	}

	public static class Time
	{
		internal static double s_Time;
		internal static float s_DeltaTime;

		public static float deltaTime
		{
			get { return s_DeltaTime; }
		}
	}
}
