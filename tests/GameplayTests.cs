/*
 * Plays turns on boards laid out with GameRun.SetBoard and checks matches, scores, blocks dropped,
 * level ups, special blocks, the tutorial, the popup pool, the bomb button, the pause menu and a
 * game resumed after a restart. Many tests set spawns_til_gray to 100 so no void block comes, and
 * its fall from 100 then counts the blocks dropped.
 */
using System.Linq;
using System.Threading.Tasks;
using Ralvelia;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	/// <summary>
	/// Turning pivot (1, 0) one quarter joins six blocks of colour 0 along the bottom. The cell
	/// at (3, 0) is marked x so that a variant can put a special block there.
	/// </summary>
	static string[] MatchBoard(char x = '0')
	{
		// Rows go top first, so the last string is row 0. Around pivot (1, 0) sit 0, 1, 0, 0; any
		// quarter turn moves the 1 out of (2, 0) and puts a 0 there, which links the 0 at (3, 0)
		// to the five others.
		return new string[] { ".....", ".....", ".....", ".....", "12312", "31231", "23123", "00031", "001" + x + "2" };
	}

	[Fact]
	public void TutorialStepsFromTheFirstMatchToTheFirstVoidBlock()
	{
		using (GameRun run = new GameRun())
		{
			run.Frames(100);
			RGame g = run.game;
			run.Turn(0, 1, 1);
			Assert.Equal(TutorialState.DROP_3_COLORS1, g.tutorial_state);
			Assert.True(run.Shows("BLOCK DROPS ACTIVATED"));
			run.Turn(0, 0, 1);
			Assert.Equal(TutorialState.DROP_3_COLORS2, g.tutorial_state);
			run.Turn(0, 0, 1);
			Assert.Equal(TutorialState.DROP_3_COLORS3, g.tutorial_state);
			run.Turn(0, 0, 1);
			Assert.Equal(TutorialState.GRAY_BLOCKS, g.tutorial_state);
			Assert.DoesNotContain('3', run.Board());

			// Set to 1 so the next drop brings a void block, which the test expects to end the
			// tutorial.
			g.grid.spawns_til_gray = 1;
			run.Turn(0, 0, 1);
			Assert.Equal(TutorialState.DONE, g.tutorial_state);
			Assert.True(run.Shows("VOID BLOCKS HAVE NO COLOR"));
			// Colour 3 comes back after the tutorial; up to four more turns are tried, stopping
			// once it is seen.
			for (int i = 0; i < 4 && !run.Board().Contains('3'); i++)
			{
				run.Turn(0, 0, 1);
			}
			Assert.Contains('3', run.Board());
		}
	}

	[Fact]
	public void ATurnRotatesMatchesScoresAndDropsNewBlocks()
	{
		using (GameRun run = GameRun.InGame())
		{
			RGame g = run.game;
			run.SetBoard(MatchBoard());
			g.grid.spawns_til_gray = 100;
			run.Turn(1, 0, 1);
			string[] rows = run.Board().Split('\n');
			// The six blocks of colour 0 are gone and the columns above them have fallen.
			Assert.Equal("23132", rows[8]);
			Assert.Equal("31121", rows[7]);
			Assert.Equal(6 + g.BonusScore(6), g.game_score);
			Assert.True(run.Shows("CONNECT 6"));
			// Each dropped block lowers spawns_til_gray by one, so its fall from 100 equals the
			// blocks dropped in the turn.
			Assert.Equal(g.SPAWN_COUNT, 100 - g.grid.spawns_til_gray);
		}
	}

	[Fact]
	public void DraggingRightOrTwiceAsFarTurnsTheOtherWayOrHalfRound()
	{
		using (GameRun run = GameRun.InGame())
		{
			// Only the bottom-left 2 by 2 is filled, 31 over 02. A right turn gives 03 over 21,
			// and a half turn of that gives 12 over 30.
			string[] board = { ".....", ".....", ".....", ".....", ".....", ".....", ".....", "31...", "02..." };
			run.SetBoard(board);
			run.game.grid.spawns_til_gray = 100;
			run.game.SPAWN_COUNT = 0;
			run.Turn(0, 0, -1);
			Assert.Equal("03 21", BottomLeft(run));
			run.Turn(0, 0, 2);
			Assert.Equal("12 30", BottomLeft(run));
		}
	}

	/// <summary>
	/// Rows 7 and 8 of Board are grid rows 1 and 0; returns their first two cells, upper pair
	/// first.
	/// </summary>
	static string BottomLeft(GameRun run)
	{
		string[] rows = run.Board().Split('\n');
		return rows[7].Substring(0, 2) + " " + rows[8].Substring(0, 2);
	}

	[Fact]
	public void ScoreLevelUpsRaiseTheBlocksDroppedATurn()
	{
		using (GameRun run = GameRun.InGame())
		{
			RGame g = run.game;
			int[] levels = { 100, 500, 1000 };
			for (int i = 0; i < levels.Length; i++)
			{
				g.game_score = levels[i] - 1;
				run.Frames(1);
				Assert.Equal(6 + i, g.SPAWN_COUNT);
				g.game_score = levels[i];
				run.Frames(1);
				Assert.Equal(7 + i, g.SPAWN_COUNT);
			}
			Assert.True(run.Shows("MAX LEVEL!!!"));
		}
	}

	[Fact]
	public void BigGroupsScoreMoreThanSmallerOnes()
	{
		using (GameRun run = GameRun.InGame())
		{
			for (int cells = 7; cells <= 20; cells++)
			{
				Assert.True(run.game.BonusScore(cells) > run.game.BonusScore(cells - 1), "group of " + cells);
			}
		}
	}

	[Fact]
	public void AGroupOfTenShowsBothLayersOfTheUltraComboBlastAndDropsADestroyer()
	{
		using (GameRun run = GameRun.InGame())
		{
			RGame g = run.game;
			// Ten blocks of colour 0: four in row 0, five in row 1 and one at (4, 2); the turn
			// moves the 1 at (2, 0) into row 0 or row 1 and all ten join.
			run.SetBoard(".....", ".....", ".....", ".....", "12312", "31231", "23120", "00000", "00100");
			g.grid.spawns_til_gray = 100;
			g.SPAWN_COUNT = 0;
			run.Drag(1, 0, 1);
			// Drag does not wait for the board, so 20 frames in, the popup and both particle
			// layers are still alive; Settle then lets the destroyer, 'w', land.
			run.Frames(20);
			Assert.True(run.Shows("ULTRA-COMBO!!!"));
			foreach (AtlasIndex0 layer in new[] { AtlasIndex0.GRADIENT_UD, AtlasIndex0.GRADIENT_EFFECT3 })
			{
				Assert.Contains(g.particle_ui.particle, p => p.alive && p.tex_index == (int)layer);
			}
			run.Settle();
			Assert.Contains('w', run.Board());
		}
	}

	[Fact]
	public void PopupsFreedAfterThePoolWasFullLeaveRoomForNewOnes()
	{
		using (GameRun run = GameRun.InGame())
		{
			UIManager ui = run.game.ui_manager[1];
			// Fills the pool until CreateUIElement returns a negative index; after 60 frames a new
			// popup must find a slot again.
			while (ui.CreateUIElement(RGame.SCREEN_CENTER, 8000, UIElementType.POPUP_SMALL, "FULL", string.Empty, 0.1f) >= 0) { }
			run.Frames(60);
			Assert.True(ui.CreateUIElement(RGame.SCREEN_CENTER, 8000, UIElementType.POPUP_SMALL, "AGAIN", string.Empty, 1f) >= 0);
			Assert.True(run.Shows("AGAIN"));
		}
	}

	[Theory]
	[InlineData('b', 3, "BLASTER", 10)]
	[InlineData('w', 6, "DESTROYER", 11)]
	[InlineData('v', 9, "VOID", 5)]
	public void SpecialBlocksDestroyWhatTheyReachAndGiveGems(char special, int gems, string label, int destroyed)
	{
		using (GameRun run = GameRun.InGame())
		{
			RGame g = run.game;
			string[] board = MatchBoard(special);
			// A far block of colour 0 that only the wiper reaches.
			board[4] = "12310";
			run.SetBoard(board);
			g.grid.spawns_til_gray = 100;
			g.SPAWN_COUNT = 0;
			int before = g.game_gems;
			run.Turn(1, 0, 1);
			int spawned = 100 - g.grid.spawns_til_gray;
			Assert.Equal(25 - destroyed + spawned, run.Board().Count(c => c != '.' && c != '\n'));
			Assert.Equal(before + gems, g.game_gems);
			Assert.True(run.Shows("+" + gems));
			Assert.True(run.Shows(label));
		}
	}
}

public class BombPauseAndResumeTests
{
	/// <summary>
	/// Both buttons sit 40 units in from the side edges at y -360.
	/// </summary>
	static readonly Vector2 BOMB_BUTTON = new Vector2(-(UnityCamera.WIDTH - 40f), -360f);
	static readonly Vector2 PAUSE_BUTTON = new Vector2(UnityCamera.WIDTH - 40f, -360f);

	static int Blocks(GameRun run) { return run.Board().Count(c => c != '.' && c != '\n'); }

	[Fact]
	public void TheBombButtonClearsCellsAndUsesOneBombOnlyWhileOneIsUsable()
	{
		using (GameRun run = GameRun.InGame())
		{
			RGame g = run.game;
			Assert.Equal(2, g.helper_bomb_usable);
			g.grid.spawns_til_gray = 100;
			int before = Blocks(run);
			run.Tap(BOMB_BUTTON);
			Assert.True(run.Shows("BOMB ACTIVATED"));
			run.Settle();
			Assert.Equal(1, g.helper_bomb_usable);
			Assert.Equal(1, g.helper_bomb_total);
			Assert.True(Blocks(run) < before + (100 - g.grid.spawns_til_gray));

			// With no usable bomb the button does nothing: total and board stay the same.
			g.helper_bomb_usable = 0;
			string board = run.Board();
			run.Tap(BOMB_BUTTON);
			run.Settle();
			Assert.Equal(1, g.helper_bomb_total);
			Assert.Equal(board, run.Board());
		}
	}

	[Fact]
	public async Task TheBlastFindsBlocksAboveOnesAlreadyMarked()
	{
		using (GameRun run = GameRun.InGame())
		{
			Grid grid = run.game.grid;
			run.SetBoard(".....", ".....", ".....", ".....", ".....", "0....", "1....", "2....", "3....");
			// Rows 0 and 1 of column 0 are already marked; asking for two more must mark rows 2
			// and 3. A five-second limit makes a search that never ends fail the test instead of
			// stopping the run.
			grid.cells[0, 0].delayed_destroy = grid.cells[0, 1].delayed_destroy = true;
			Task blast = Task.Run(() => grid.DelayedDestroyRandomColumnCells(2));
			Assert.Same(blast, await Task.WhenAny(blast, Task.Delay(5000)));
			Assert.True(grid.cells[0, 2].delayed_destroy && grid.cells[0, 3].delayed_destroy);
		}
	}

	[Fact]
	public void PauseMenuSetsOptionsAndResumesTheSameBoard()
	{
		using (GameRun run = GameRun.InGame())
		{
			RGame g = run.game;
			AudioSource music = GameObject.Find("AudioLayer").GetComponent<AudioSource>();
			string board = run.Board();
			run.Tap(PAUSE_BUTTON, 20);
			Assert.True(g.paused);
			Assert.True(g.ui_manager[1].TypeExists(UIElementType.PAUSE_MENU));

			// The same button steps through values: effects volume goes to 0 then 1, and the music
			// option to 4 then back to 0.
			run.Tap(new Vector2(-100f, -200f));
			Assert.Equal(0, g.option_volume_sfx);
			Assert.Equal(0f, g.audio.volume_fx);
			run.Tap(new Vector2(-100f, -200f));
			Assert.Equal(1, g.option_volume_sfx);
			Assert.Equal(1f, g.audio.volume_fx);
			Assert.Equal(g.volumes_sfx[1], UnityAudioLayer.SOUND_VOLUME_MODIFIER);

			float volume = music.volume;
			run.Tap(new Vector2(-100f, -100f));
			Assert.Equal(4, g.option_volume_music);
			Assert.True(music.volume > volume);
			run.Tap(new Vector2(-100f, -100f));
			Assert.Equal(0, g.option_volume_music);
			Assert.Equal(0f, music.volume);

			run.Tap(Vector2.zero);
			Assert.Equal(TurnType.HYBRID, g.turn_type);

			run.Tap(new Vector2(-(UnityCamera.WIDTH - 50f), 350f), 30);
			Assert.False(g.paused);
			Assert.Equal(GameState.GS_GAMEPLAY, g.game_state);
			Assert.Equal(board, run.Board());
		}
	}

	[Fact]
	public void QuittingFromPauseReturnsToTheMainMenu()
	{
		using (GameRun run = GameRun.InGame())
		{
			run.Tap(PAUSE_BUTTON, 20);
			run.Tap(new Vector2(UnityCamera.WIDTH - 50f, 350f), 30);
			Assert.Equal(GameState.GS_MAIN_MENU, run.game.game_state);
		}
	}

	[Fact]
	public void AGameInProgressComesBackAfterTheProgramStartsAgain()
	{
		using (GameRun run = GameRun.InGame())
		{
			RGame g = run.game;
			// A score of 150 passes the first threshold, so after a frame SPAWN_COUNT is 7.
			g.game_score = 150;
			run.Frames(1);
			run.Turn(0, 0, 1);
			string board = run.Board();
			int score = g.game_score;
			int spawn = g.SPAWN_COUNT;
			Assert.Equal(7, spawn);

			run.Restart();
			run.Frames(40);
			run.Tap(Vector2.zero, 120);
			g = run.game;
			Assert.True(run.Shows("LOADING GRID!"));
			Assert.Equal(board, run.Board());
			Assert.Equal(score, g.game_score);
			Assert.Equal(spawn, g.SPAWN_COUNT);
			Assert.Equal(0f, g.score_flash);

			// The first bomb drops none of a new game's blocks on the restored board.
			int before = Blocks(run);
			run.Tap(BOMB_BUTTON);
			run.Settle();
			Assert.True(Blocks(run) <= before);
		}
	}
}
