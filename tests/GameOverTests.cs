/*
 * Checks the game over screen and its buttons: the score table and leaderboard report, continuing
 * for gems or after an ad, the gem store, sharing and going back to the menu. Lost starts a game
 * with a chosen score and calls GameRun.Overflow, which fills the board so the next block has
 * nowhere to go and leaves game_sub_state at 4. Each test taps layout points and reads the game's
 * fields, live popups and captured console log.
 */
using Ralvelia;
using UnityEngine;
using Xunit;

public class GameOverTests
{
	/// <summary>
	/// Layout points from the screen centre; -(UnityCamera.WIDTH - 60) lies 60 units in from the
	/// left edge, WIDTH - 60 as far in from the right.
	/// </summary>
	static readonly Vector2 WATCH_BUTTON = new Vector2(0f, 15f);
	static readonly Vector2 GEMS_BUTTON = new Vector2(0f, 115f);
	static readonly Vector2 MENU_BUTTON = new Vector2(-(UnityCamera.WIDTH - 60f), 340f);
	static readonly Vector2 SHARE_BUTTON = new Vector2(-(UnityCamera.WIDTH - 160f), 340f);
	static readonly Vector2 GET_MORE_BUTTON = new Vector2(UnityCamera.WIDTH - 60f, 340f);

	static GameRun Lost(int score)
	{
		GameRun run = GameRun.InGame();
		run.game.game_score = run.game.prev_score = score;
		run.Overflow();
		return run;
	}

	[Fact]
	public void TheScoreGoesIntoTheTableInOrderAndToTheGameServices()
	{
		using (GameRun run = GameRun.InGame())
		{
			RGame g = run.game;
			int[] table = { 300, 200, 100 };
			for (int i = 0; i < table.Length; i++) g.scores[i].score = table[i];
			g.best_score = 240;
			g.game_score = g.prev_score = 250;
			run.Overflow();
			// 250 goes between 300 and 200, pushing 200 and 100 down a slot: 300, 250, 200, 100,
			// 0.
			Assert.Equal(new[] { 300, 250, 200, 100, 0 }, new[] { g.scores[0].score, g.scores[1].score, g.scores[2].score, g.scores[3].score, g.scores[4].score });
			Assert.Equal(System.DateTime.Now.Year, g.scores[1].date_year);
			Assert.Equal(250, g.best_score);
			Assert.Contains(250L, Social.scores[g.google_lb]);
			Assert.True(g.ui_manager[1].TypeExists(UIElementType.GAME_OVER));
		}
	}

	[Fact]
	public void ContinuingForGemsIsRefusedWhenShortAndRevivesWhenPaid()
	{
		using (GameRun run = Lost(10))
		{
			RGame g = run.game;
			Assert.True(g.game_gems < 500);
			run.Tap(GEMS_BUTTON);
			Assert.True(run.Shows("NOT ENOUGH GEMS"));
			// A refused continue leaves the game over state, 4, in place.
			Assert.Equal(4, g.game_sub_state);

			g.game_gems = 600;
			run.Tap(GEMS_BUTTON, 60);
			// Paying takes 500 gems, 600 down to 100, and returns to play, state 2.
			Assert.Equal(100, g.game_gems);
			Assert.Equal(2, g.game_sub_state);
			Assert.Equal(1, g.revivals);
			Assert.True(run.Shows("REVIVAL!"));
		}
	}

	[Fact]
	public void ContinuingAfterAnAdRevives()
	{
		using (GameRun run = Lost(10))
		{
			run.Tap(WATCH_BUTTON, 60);
			Assert.True(run.Shows("REVIVAL!"));
			Assert.Equal(2, run.game.game_sub_state);
			Assert.Equal(1, run.game.revivals);
		}
	}

	[Fact]
	public void GetGemsOpensTheStoreAndComesBackToTheGameOver()
	{
		using (GameRun run = Lost(10))
		{
			run.Tap(GET_MORE_BUTTON, 60);
			Assert.Equal(GameState.GS_GETMORE, run.game.game_state);
			run.Tap(new Vector2(-(UnityCamera.WIDTH - 50f), 350f), 60);
			Assert.Equal(GameState.GS_GAMEPLAY, run.game.game_state);
			Assert.True(run.game.ui_manager[1].TypeExists(UIElementType.GAME_OVER));
		}
	}

	[Fact]
	public void SharingSendsTheScreenshotAndMessageAndTheFirstShareGivesABomb()
	{
		using (GameRun run = Lost(1234))
		{
			RGame g = run.game;
			int bombs = g.helper_bomb_total;
			run.Tap(SHARE_BUTTON);
			// The screenshot is the score's band across the screen.
			Assert.Contains("_ss (600x112 image)", run.Log);
			// A score of 1234 shows the thousands separator in the shared message.
			Assert.Contains("I scored 1,234 in #", run.Log);
			Assert.True(run.Shows("FIRST SHARE!"));
			Assert.Equal(bombs + 1, g.helper_bomb_total);
			// A second share gives no further bomb.
			run.Tap(SHARE_BUTTON);
			Assert.Equal(bombs + 1, g.helper_bomb_total);
		}
	}

	[Fact]
	public void ReplaySavesAndReturnsToTheMainMenu()
	{
		using (GameRun run = Lost(10))
		{
			run.Tap(MENU_BUTTON, 60);
			Assert.Equal(GameState.GS_MAIN_MENU, run.game.game_state);
			PreviewLabs.PlayerPrefs.ReadPrefs();
			Assert.Equal(10, PreviewLabs.PlayerPrefs.GetInt("SS0"));
			Assert.False(PreviewLabs.PlayerPrefs.GetBool("GSMIV"));
		}
	}
}
