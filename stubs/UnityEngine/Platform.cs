// Stand-in for the Unity engine's platform state: Input, Screen, Time and Application. The host
// program that plays Unity's part sets them each frame; the game only reads them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Return,
		Escape,
		Space,
		A,
		I,
		O,
		P,
		Q,
		RightShift,
		LeftShift,
		RightControl,
		LeftControl,
		RightAlt,
		LeftAlt
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		/// <summary>Set by the host: the finger down this frame, in screen pixels from the bottom-left, or null.</summary>
		public static Vector2? touch;

		/// <summary>Set by the host: the keys that went down this frame; it clears them after the frame.</summary>
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return touch.HasValue ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
			return new Touch { position = touch.Value };
		}

		/// <summary>The mouse follows the finger.</summary>
		public static Vector3 mousePosition { get { return touch ?? Vector2.zero; } }

		public static bool GetMouseButton(int button) { return button == 0 && touch.HasValue; }

		public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class Screen
	{
		public static int width = 600;
		public static int height = 900;
	}

	public static class Time
	{
		public static float deltaTime = 1f / 60f;
		public static int frameCount;
	}

	public enum RuntimePlatform
	{
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor = false;
		public static string identifier = "com.example.game";
		public static int targetFrameRate = -1;

		/// <summary>Set by the host: the folder for saved data.</summary>
		public static string persistentDataPath = ".";

		/// <summary>Read by the host: true once the game has asked to end.</summary>
		public static bool quitRequested;

		public static void Quit() { quitRequested = true; }

		public static void OpenURL(string url) { Console.WriteLine("[Application.OpenURL] " + url); }

		public static void CaptureScreenshot(string filename, int superSize) { Console.WriteLine("[Application.CaptureScreenshot] " + filename); }
	}
}
