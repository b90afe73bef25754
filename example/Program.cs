// The start: plays Unity's part for the game on commands read from stdin, one a line (see README).
using System;
using System.Globalization;
using Ralvelia;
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
				case "frames": player.Frames(int.Parse(w[1], CultureInfo.InvariantCulture)); Console.WriteLine(Status(player)); break;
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

	/// <summary>
	/// What the screen shows after a run of frames, read from the game as Unity's inspector
	/// would: the state, the counters, the board (rows from the bottom) and the popups' texts.
	/// </summary>
	static string Status(UnityPlayer player)
	{
		RGame g = player.game;
		string board = string.Empty;
		for (int r = 0; r < Grid.MAX_ROWS; r++)
		{
			board += r > 0 ? "/" : string.Empty;
			for (int c = 0; c < Grid.MAX_COLUMNS; c++)
			{
				Cell cell = g.grid.cells[c, r];
				board += cell.type == CellType.EMPTY ? "." : cell.type == CellType.NORMAL ? cell.c_idx.ToString() : cell.type.ToString().Substring(0, 1);
			}
		}
		string shown = string.Empty;
		foreach (UIElement e in g.ui_manager[1].ui_element)
		{
			if (e.alive && !e.fade_die && e.type >= UIElementType.POPUP_COMBO && e.type <= UIElementType.POPUP_SCORE2)
			{
				shown += " | " + (e.display_string + " " + e.display_string2).Trim();
			}
		}
		int sub = g.game_state == GameState.GS_GAMEPLAY ? g.game_sub_state : g.menu_sub_state;
		BGType bg = g.bg_temp_timer > 0f && g.bg_temp_type < BGType.NUM ? g.bg_temp_type : g.bg_type;
		return "[frame " + Time.frameCount + "] " + g.game_state + " " + sub + (g.paused ? " paused" : string.Empty) + " score " + g.game_score
			+ " gems " + g.game_gems + " bombs " + g.helper_bomb_total + "/" + g.helper_bomb_usable + " palette " + g.cp.name + " bg " + bg
			+ " board " + board + shown;
	}
}
