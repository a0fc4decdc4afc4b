// Stand-in for the Unity engine, written for this project's scripts: application, device and handheld calls.
//
// Host-facing API:
//   Application.platform (settable, default RuntimePlatform.Android)
//   Application.OpenedUrls      every URL passed to OpenURL, in order (nothing is opened)
//   Application.isQuitRequested true once Application.Quit() was called
//   Handheld.LastMoviePath, Handheld.MovieCount, Handheld.VibrateCount record the calls (nothing plays)
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool isQuitRequested { get; private set; }

		public static void OpenURL(string url) { OpenedUrls.Add(url); }

		/// <summary>Marks the quit for the host and sends OnApplicationQuit to the live behaviours.</summary>
		public static void Quit()
		{
			isQuitRequested = true;
			PlayerLoop.SendQuit();
		}

		internal static void Reset()
		{
			OpenedUrls.Clear();
			isQuitRequested = false;
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		/// <summary>What the engine reports when it runs without a graphics device.</summary>
		public static string graphicsDeviceName { get { return "Null Device"; } }
	}

	public static class Handheld
	{
		public static string LastMoviePath { get; private set; }
		public static int MovieCount { get; private set; }
		public static int VibrateCount { get; private set; }

		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			LastMoviePath = path;
			MovieCount++;
		}

		public static void Vibrate() { VibrateCount++; }

		internal static void Reset()
		{
			LastMoviePath = null;
			MovieCount = 0;
			VibrateCount = 0;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden
	}

	public enum FullScreenMovieScalingMode
	{
		None,
		AspectFit,
		AspectFill,
		Fill
	}
}
