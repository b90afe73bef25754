using System;
using System.IO;
using Ralvelia;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as Unity's single scene does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through the example's UnityPlayer, in a folder of its own for saved data, and
/// touches the screen at the pixel under a point of the game's layout (x right, y down, origin at
/// the centre, as UIElement places its buttons).
/// </summary>
public sealed class GameRun : IDisposable
{
	public readonly string data_path;
	public UnityPlayer player;
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	public GameRun(int seed = 1, string data_path = null)
	{
		this.data_path = data_path ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(this.data_path);
		Console.SetOut(log);
		UnityEngine.Random.InitState(seed);
		player = new UnityPlayer(this.data_path);
	}

	public RGame game { get { return player.game; } }

	public string Log { get { return log.ToString(); } }

	public void Frames(int n) { player.Frames(n); }

	/// <summary>Runs frames until the blocks have stopped falling, spawning and breaking.</summary>
	public void Settle()
	{
		for (int i = 0; i < 3600 && (game.grid.grid_state != GridState.READY || game.grid.first_ready_frame); i++)
		{
			Frames(1);
		}
		Assert.Equal(GridState.READY, game.grid.grid_state);
		Frames(2);
	}

	/// <summary>Screen pixel (origin bottom-left) under a layout point.</summary>
	public static Vector2 Screen(Vector2 layout)
	{
		float scale = UnityPlayer.SCREEN_HEIGHT / (2f * UnityPlayer.ORTHOGRAPHIC_SIZE);
		return new Vector2((layout.x + UnityCamera.WIDTH) * scale, (UnityCamera.HEIGHT - layout.y) * scale);
	}

	public void Touch(Vector2 layout)
	{
		Vector2 p = Screen(layout);
		player.Touch(p.x, p.y);
	}

	/// <summary>Presses at a layout point for a few frames and lifts.</summary>
	public void Tap(Vector2 layout, int after = 5)
	{
		Touch(layout);
		Frames(3);
		player.Release();
		Frames(after);
	}

	/// <summary>Layout point of the pivot between cells (col, row) and (col + 1, row + 1); row 0 is the bottom.</summary>
	public static Vector2 Pivot(int col, int row)
	{
		return new Vector2(-108f + 72f * col, 252f - 72f * row);
	}

	/// <summary>
	/// Presses a pivot, drags left by the given number of quarter turns (right when negative)
	/// and lifts, as a player turns the blocks around it.
	/// </summary>
	public void Turn(int col, int row, int quarters)
	{
		Drag(col, row, quarters);
		Settle();
	}

	/// <summary>The touches of a turn, without waiting for the blocks.</summary>
	public void Drag(int col, int row, int quarters)
	{
		Vector2 p = Pivot(col, row);
		Touch(p);
		Frames(3);
		Touch(p - Vector2.right * (RGame.GS_MOVE * quarters));
		Frames(3);
		player.Release();
		Frames(2);
	}

	/// <summary>
	/// Fills the board with no two touching blocks of a colour, turns, and waits for the game
	/// over screen: the next block has nowhere to go.
	/// </summary>
	public void Overflow()
	{
		string[] rows = new string[Grid.MAX_ROWS];
		for (int r = 0; r < Grid.MAX_ROWS; r++)
		{
			rows[Grid.MAX_ROWS - 1 - r] = string.Empty;
			for (int c = 0; c < Grid.MAX_COLUMNS; c++)
			{
				rows[Grid.MAX_ROWS - 1 - r] += (char)('0' + (c + 2 * r) % 4);
			}
		}
		SetBoard(rows);
		Drag(0, 0, 1);
		for (int i = 0; i < 600 && game.game_sub_state != 4; i++)
		{
			Frames(1);
		}
		Assert.Equal(4, game.game_sub_state);
		Frames(60);
	}

	/// <summary>
	/// A player who has done the tutorial: the program starts on saved data, the daily reward is
	/// collected and play is pressed; the first board has settled.
	/// </summary>
	public static GameRun InGame(int seed = 1)
	{
		GameRun run = OnMenu(seed);
		run.Tap(Vector2.zero, 60);
		Assert.Equal(GameState.GS_GAMEPLAY, run.game.game_state);
		run.Settle();
		return run;
	}

	/// <summary>The main menu of a player who has done the tutorial, the daily reward collected.</summary>
	public static GameRun OnMenu(int seed = 1)
	{
		GameRun run = TutorialDone(seed);
		run.Tap(new Vector2(0f, 30f), 40);
		Assert.Equal(1, run.game.menu_sub_state);
		return run;
	}

	/// <summary>The program started again on the saved data of a player who has done the tutorial.</summary>
	public static GameRun TutorialDone(int seed = 1)
	{
		GameRun run = new GameRun(seed);
		run.Frames(40);
		run.game.tutorial_state = TutorialState.DONE;
		run.game.grid_save_main.is_valid = false;
		run.Restart(seed);
		run.Frames(40);
		return run;
	}

	/// <summary>
	/// Lays out the board, top row first: '.' empty, '0'-'3' a block of that colour, 'b' a bomb
	/// and 'w' a wiper of colour 0, 'v' a void block.
	/// </summary>
	public void SetBoard(params string[] rows)
	{
		for (int r = 0; r < rows.Length; r++)
		{
			for (int c = 0; c < Grid.MAX_COLUMNS; c++)
			{
				Cell cell = game.grid.cells[c, rows.Length - 1 - r];
				char ch = rows[r][c];
				cell.type = ch == '.' ? CellType.EMPTY : ch == 'b' ? CellType.BOMB : ch == 'w' ? CellType.WIPER : ch == 'v' ? CellType.GRAY : CellType.NORMAL;
				cell.c_idx = ch == 'v' ? 4 : char.IsDigit(ch) ? ch - '0' : 0;
				cell.CellReset();
			}
		}
	}

	/// <summary>The board in SetBoard's notation, one line a row, top first.</summary>
	public string Board()
	{
		string s = string.Empty;
		for (int r = Grid.MAX_ROWS - 1; r >= 0; r--)
		{
			for (int c = 0; c < Grid.MAX_COLUMNS; c++)
			{
				Cell cell = game.grid.cells[c, r];
				s += cell.type == CellType.EMPTY ? '.' : cell.type == CellType.BOMB ? 'b' : cell.type == CellType.WIPER ? 'w' : cell.type == CellType.GRAY ? 'v' : (char)('0' + cell.c_idx);
			}
			s += "\n";
		}
		return s;
	}

	/// <summary>True while a live UI element shows the text.</summary>
	public bool Shows(string text)
	{
		foreach (UIElement e in game.ui_manager[1].ui_element)
		{
			if (e.alive && (e.display_string == text || e.display_string2 == text)) return true;
		}
		return false;
	}

	public void Key(KeyCode key, int after = 5)
	{
		player.Key(key);
		Frames(after);
	}

	/// <summary>Quits as the phone would and starts the program again on the same saved data.</summary>
	public void Restart(int seed = 1)
	{
		player.Quit();
		UnityEngine.Random.InitState(seed);
		player = new UnityPlayer(data_path);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		try { Directory.Delete(data_path, true); } catch (IOException) { }
	}
}
