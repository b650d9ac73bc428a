// Stand-in for the Unity engine (UnityEngine): touch input, the platform, level loading and PlayerPrefs.
// The host sets the touches of a frame and the platform; LoadLevel and OpenURL record and log what was asked.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		/// <summary>Set by the host for one frame; the engine clears it at the frame's end.</summary>
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName;
		public static string openedURL;

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Debug.Log("LoadLevel: " + name);
		}

		public static void OpenURL(string url)
		{
			openedURL = url;
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}
}
