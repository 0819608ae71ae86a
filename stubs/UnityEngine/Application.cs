// Stand-in for the Unity engine (UnityEngine): Application, Time, Input, Screen, Debug and the Android bridge.
// Settings that point at this machine:
//   GAME_PERSISTENT_DATA_PATH  Application.persistentDataPath (default: a folder under the temp folder);
//   GAME_INTERNET              "none" makes Application.internetReachability NotReachable (default: reachable).
// Both can also be set from code. Application.Quit sends OnApplicationQuit and sets Application.QuitRequested; OpenURL prints
// "OpenURL <url>" and keeps it in Application.LastOpenedURL. Input.SimulateKeyDown makes GetKeyDown true
// during the next frame; Input.SimulateTouch makes one touch on the screen begin during the next frame: touchCount
// is 1 and, as Unity turns a touch into the mouse's (Input.simulateMouseWithTouches), GetMouseButtonDown(0) true.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
	public enum KeyCode { Escape = 27 }

	public static class Application
	{
		static string dataPath = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-persistent-data");

		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}
		public static NetworkReachability internetReachability { get; set; } =
			Environment.GetEnvironmentVariable("GAME_INTERNET") == "none" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string identifier { get { return "com.example.runner"; } }
		public static int targetFrameRate { get; set; }
		public static bool QuitRequested { get; private set; }
		public static string LastOpenedURL { get; private set; }

		public static void Quit()
		{
			QuitRequested = true;
			Engine.ApplicationQuit();
		}
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
			LastOpenedURL = url;
		}
		internal static void Reset()
		{
			QuitRequested = false;
			LastOpenedURL = null;
		}
	}

	public static class Time
	{
		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledDeltaTime { get; private set; }

		internal static void Advance(float step)
		{
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
		internal static void Reset() { timeScale = 1; deltaTime = time = unscaledDeltaTime = 0; }
	}

	public static class Input
	{
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
		static int touches, nextTouches;
		public static void SimulateKeyDown(KeyCode key) { next.Add(key); }
		public static void SimulateTouch() { nextTouches++; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && touches > 0; }
		public static int touchCount { get { return touches; } }
		internal static void NextFrame()
		{
			down = next;
			next = new HashSet<KeyCode>();
			touches = nextTouches;
			nextTouches = 0;
		}
		internal static void Reset()
		{
			down.Clear();
			next.Clear();
			touches = nextTouches = 0;
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	// The Android bridge answers java.util.Locale from the machine's culture.
	public class AndroidJavaObject
	{
		readonly CultureInfo culture = CultureInfo.CurrentCulture;

		public T Call<T>(string methodName, params object[] args)
		{
			string name = culture.Name;
			if (methodName == "getLanguage") return (T)(object)culture.TwoLetterISOLanguageName;
			if (methodName == "getCountry") return (T)(object)(name.Contains('-') ? name.Substring(name.LastIndexOf('-') + 1) : "");
			throw new NotSupportedException(methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == "java.util.Locale" && methodName == "getDefault") return (T)(object)new AndroidJavaObject();
			throw new NotSupportedException(className + "." + methodName);
		}
	}
}
