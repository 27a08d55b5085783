// Stand-in for the Unity engine: time, keyboard input, the log, the screen, the application and
// the inspector's attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Every frame is 0.02 s, fixed step included; time is the frames' time, not the clock's.</summary>
	public static class Time
	{
		public static int frameCount { get; internal set; }
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float unscaledDeltaTime { get { return 0.02f; } }
		public static float time { get { return frameCount * 0.02f; } }
		public static float realtimeSinceStartup { get { return time; } }
	}

	public enum KeyCode
	{
		None, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	/// <summary>The keys the host holds this frame; axes are -1, 0 or 1.</summary>
	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }

		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }

		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal":
					return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical":
					return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
				case "Jump":
					return Axis(KeyCode.Space, KeyCode.Space);
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		static float Axis(KeyCode key, KeyCode other) { return GetKey(key) || GetKey(other) ? 1 : 0; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("Log: " + message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;

		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	/// <summary>A 1920x1080 display; the window's size is what SetResolution last made it.</summary>
	public static class Screen
	{
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }

		public static Resolution[] resolutions
		{
			get
			{
				return new[] {
					new Resolution { width = 1280, height = 720, refreshRate = 60 },
					new Resolution { width = 1600, height = 900, refreshRate = 60 },
					currentResolution };
			}
		}

		public static int width { get; internal set; }
		public static int height { get; internal set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			Console.WriteLine("Window: " + width + "x" + height + (fullscreen ? " full screen" : ""));
		}
	}

	public static class Application
	{
		public static int loadedLevel { get { return 0; } }

		/// <summary>At the end of the frame all but the kept objects go, and the level is built again.</summary>
		public static void LoadLevel(int index) { Engine.loadRequested = true; }

		public static void Quit()
		{
			Console.WriteLine("Quit");
			Engine.quit = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
