using System;
using System.IO;
using System.Reflection;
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

	public RGame game
	{
		get { return (RGame)typeof(UnityManager).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player.manager); }
	}

	public string Log { get { return log.ToString(); } }

	public void Frames(int n) { player.Frames(n); }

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
