using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the engine's statics, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example level as the example program does: a new run, then lines of keys.</summary>
static class Game
{
	public static StringWriter Output;

	/// <summary>A new run; change, if given, alters the level as it is built.</summary>
	public static void Start(string micWav = null, Action change = null)
	{
		Environment.SetEnvironmentVariable("MIC_WAV", micWav);
		Output = new StringWriter();
		Console.SetOut(Output);
		Engine.Start(() => { Level.Build(); if (change != null) change(); });
	}

	public static void Keys(params string[] lines)
	{
		foreach (string line in lines)
			Program.Step(line);
		// A script that throws is logged and skipped, as in Unity; none should.
		Assert.DoesNotContain("Exception", Text);
	}

	/// <summary>Credits, title, description, then the game.</summary>
	public static void ToGame()
	{
		Keys("2", "2 Space", "60", "2 Space", "60", "2 Space", "60");
	}

	/// <summary>To the game, past the camera's first visit of the points to show.</summary>
	public static void Play()
	{
		ToGame();
		Keys("210");
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static Vector3 At(string name) { return Find(name).transform.position; }

	/// <summary>Walks the player straight to the point, one frame at a time.</summary>
	public static void WalkTo(float x, float z, string also = "")
	{
		for (int i = 0; i < 2000; i++)
		{
			Vector3 d = new Vector3(x, 0, z) - PlayerController.Instance.PlayerPosition;
			if (Math.Abs(d.x) < 0.06f && Math.Abs(d.z) < 0.06f)
				return;
			string keys = (d.x > 0.06f ? " RightArrow" : d.x < -0.06f ? " LeftArrow" : "") + (d.z > 0.06f ? " UpArrow" : d.z < -0.06f ? " DownArrow" : "");
			Keys("1" + keys + " " + also);
		}
	}

	public static string Text { get { return Output.ToString(); } }

	/// <summary>How many times the text has been printed so far.</summary>
	public static int Count(string text) { return Text.Split(text).Length - 1; }
}
