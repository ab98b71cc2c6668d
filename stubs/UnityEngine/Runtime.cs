// Stand-in for the Unity engine (UnityEngine): time, logging, the application, the screen, input and the camera.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
	/// <summary>Game time; the player loop advances it by a fixed step per frame.</summary>
	public static class Time
	{
		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float seconds)
		{
			unscaledDeltaTime = seconds;
			deltaTime = seconds * timeScale;
			unscaledTime += seconds;
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			timeScale = 1;
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
			frameCount = 0;
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	/// <summary>Logging: every message goes to <see cref="Application.logMessageReceived"/> and to standard error.</summary>
	public static class Debug
	{
		/// <summary>Whether this is a development build: the host sets it from its --debug option.</summary>
		public static bool isDebugBuild { get; set; }

		public static void Log(object message) => Application.Write(message?.ToString(), Environment.StackTrace, LogType.Log);
		public static void LogWarning(object message) => Application.Write(message?.ToString(), Environment.StackTrace, LogType.Warning);
		public static void LogError(object message) => Application.Write(message?.ToString(), Environment.StackTrace, LogType.Error);
		public static void LogException(Exception exception) => Application.Write($"{exception.GetType().Name}: {exception.Message}", exception.StackTrace, LogType.Exception);
	}

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		/// <summary>The stand-in runs as a desktop player: no app store, no game service.</summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string productName => "DotRike";

		/// <summary>The game's data folder; its Resources folder holds what <see cref="Resources"/> loads (set by the host).</summary>
		public static string dataPath { get; internal set; }

		/// <summary>The folder for saved data (set by the host).</summary>
		public static string persistentDataPath { get; internal set; }
		public static string version => "1.0.0";

		/// <summary>The last URL the game asked to open (no browser is started).</summary>
		public static string lastOpenedUrl { get; private set; }

		public static void OpenURL(string url) => lastOpenedUrl = url;

		public static void Quit() => PlayerLoop.QuitRequested = true;

		/// <summary>A new player starts with no one listening to the log.</summary>
		internal static void ClearLogListeners() => logMessageReceived = null;

		internal static void Write(string condition, string stackTrace, LogType type)
		{
			Console.Error.WriteLine($"[{type}] {condition}");
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public static class SystemInfo
	{
		public static string deviceModel => "DotRike stand-in";
		public static string operatingSystem => Environment.OSVersion.ToString();
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase { get; set; }
	}

	/// <summary>Buttons, axes and a game pad as the host feeds them (<see cref="UnityStandIn.HostInput"/>); no touch screen.</summary>
	public static class Input
	{
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static string joystickName;
		static readonly HashSet<string> _down = new HashSet<string>();
		static readonly HashSet<string> _up = new HashSet<string>();
		static readonly HashSet<string> _releaseNext = new HashSet<string>();

		public static bool GetButton(string buttonName) => _down.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => _down.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => _up.Contains(buttonName);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
		public static float GetAxisRaw(string axisName) => Math.Sign(GetAxis(axisName));
		public static string[] GetJoystickNames() => joystickName == null ? new string[0] : new[] { joystickName };
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");

		/// <summary>A tapped button is down in the next frame and up in the frame after.</summary>
		internal static void BeginFrame()
		{
			_down.Clear();
			_up.Clear();
			_up.UnionWith(_releaseNext);
			_releaseNext.Clear();
			_down.UnionWith(pressed);
			_releaseNext.UnionWith(pressed);
			pressed.Clear();
		}
	}

	/// <summary>A camera; <see cref="main"/> is one object of the scene, made on first use.</summary>
	public class Camera : Behaviour
	{
		static Camera _main;

		public float orthographicSize { get; set; } = 5;

		public static Camera main
		{
			get
			{
				if (_main == null)
					_main = new GameObject("Main Camera").AddComponent<Camera>();
				return _main;
			}
		}
	}
}
