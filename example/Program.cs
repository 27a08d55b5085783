// The host's part: runs the example level's frames on keys from standard input.
// A line is "[frames] [KeyCode ...]": those keys held for that many frames (one when no number is
// given; an empty line is one frame with no key). "show" prints the screen.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Run(Console.In);
	}

	public static void Run(TextReader input)
	{
		Engine.Start(Level.Build);
		string line;
		while (!Engine.HasQuit && (line = input.ReadLine()) != null)
			Step(line);
	}

	public static void Step(string line)
	{
		if (line.Trim() == "show")
		{
			Engine.Show();
			return;
		}
		int frames = 1, number;
		List<KeyCode> keys = new List<KeyCode>();
		foreach (string word in line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
		{
			KeyCode key;
			if (int.TryParse(word, out number))
				frames = number;
			else if (Enum.TryParse(word, true, out key))
				keys.Add(key);
			else
				Console.WriteLine("Not a key: " + word);
		}
		for (int i = 0; i < frames && !Engine.HasQuit; i++)
			Engine.Frame(keys);
	}
}
