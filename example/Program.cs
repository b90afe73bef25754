// The start: plays Unity's part for the game on commands read from stdin, one a line (see README).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		UnityPlayer player = new UnityPlayer(args.Length > 0 ? args[0] : ".");
		string line;
		while (!player.ended && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			switch (w[0])
			{
				case "seed": UnityEngine.Random.InitState(int.Parse(w[1], CultureInfo.InvariantCulture)); break;
				case "frames": player.Frames(int.Parse(w[1], CultureInfo.InvariantCulture)); break;
				case "touch": player.Touch(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)); break;
				case "release": player.Release(); break;
				case "key": player.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
				case "pause": player.Pause(true); break;
				case "resume": player.Pause(false); break;
				case "quit": player.Quit(); break;
				default: Console.Error.WriteLine("unknown command: " + line); return 2;
			}
		}
		player.Quit();
		return 0;
	}
}
