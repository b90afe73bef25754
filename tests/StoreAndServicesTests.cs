/*
 * Exercises the store, the score table, the social screens, the options pages, achievements and
 * saving, all through a GameRun harness that starts on the main menu. Each test drives the game
 * with screen taps and frames, then checks RGame fields and the harness log. Button positions are
 * fixed coordinates, and several are measured from UnityCamera.WIDTH so they follow the screen
 * edge. The last three tests call Restart to check what a new start loads back.
 */
using Ralvelia;
using UnityEngine;
using Xunit;

public class StoreAndServicesTests
{
	/// <summary>
	/// GET_MORE and OPTIONS sit at mirrored x offsets of WIDTH minus 60, at the same height.
	/// </summary>
	static readonly Vector2 GET_MORE = new Vector2(UnityCamera.WIDTH - 60f, 340f);
	static readonly Vector2 OPTIONS = new Vector2(-(UnityCamera.WIDTH - 60f), 340f);
	static readonly Vector2 LEADERBOARD = new Vector2(-(UnityCamera.WIDTH - 60f), 240f);
	/// <summary>
	/// RIGHT_CORNER is reused on both the leaderboard and more-info screens.
	/// </summary>
	static readonly Vector2 RIGHT_CORNER = new Vector2(UnityCamera.WIDTH - 50f, 350f);

	/// <summary>The store's packs on the get-more screen, under its watch button.</summary>
	static Vector2 Pack(int idx) { return new Vector2(0f, -145f + 105f * idx); }

	[Fact]
	public void PacksGoToTheStoreWhichAnswersUnpaidAndAPaidOneIsGrantedOnce()
	{
		using (GameRun run = GameRun.OnMenu())
		{
			RGame g = run.game;
			run.Tap(GET_MORE, 60);
			int gems = g.game_gems, bombs = g.helper_bomb_total;
			// Packs 1 to 3 sit at y -40, 65 and 170. Each one is logged as unpaid and shows
			// CANCELLED, and gems and bombs stay unchanged.
			for (int i = 1; i < 4; i++)
			{
				run.Tap(Pack(i), 10);
				Assert.Contains("[Store] purchase of " + IAPManager.iap_ids[i] + ": unpaid", run.Log);
				Assert.True(run.Shows("CANCELLED"));
				Assert.Equal(gems, g.game_gems);
				Assert.Equal(bombs, g.helper_bomb_total);
			}

			// What the store would report for pack 2 while the screen waits on it.
			g.iap_selection = 2;
			// Sub state 4 together with a SUCCEEDED status makes the menu finish pack 2 as paid,
			// adding that pack's gems and bombs.
			g.menu_sub_state = 4;
			g.iap_status = IAPStatus.SUCCEEDED;
			run.Frames(30);
			Assert.True(run.Shows("SUCCESS!"));
			Assert.Equal(gems + g.iap_gems[2], g.game_gems);
			Assert.Equal(bombs + g.iap_bombs[2], g.helper_bomb_total);

			// The tap at y -160 adds WATCH_GEMS and one bomb on top of the pack's grant, and the
			// totals show the pack was still counted only once.
			run.Tap(new Vector2(0f, -160f), 10);
			Assert.Equal(gems + g.iap_gems[2] + RGame.WATCH_GEMS, g.game_gems);
			Assert.Equal(bombs + g.iap_bombs[2] + 1, g.helper_bomb_total);
		}
	}

	[Fact]
	public void TheScoreTableKeepsTheTwelveBestHighestFirst()
	{
		using (GameRun run = GameRun.OnMenu())
		{
			RGame g = run.game;
			// Fifteen scores go into twelve slots, so 10, 5 and 0 drop out, both 300s stay, and
			// the table reads highest first.
			int[] played = { 50, 0, 700, 300, 300, 10, 900, 20, 60, 80, 40, 30, 90, 5, 100 };
			foreach (int score in played) g.AddNewScore(score);
			int[] table = new int[RGame.MAX_SCORES];
			for (int i = 0; i < table.Length; i++) table[i] = g.scores[i].score;
			Assert.Equal(new[] { 900, 700, 300, 300, 100, 90, 80, 60, 50, 40, 30, 20 }, table);
		}
	}

	[Fact]
	public void TheLeaderboardScreenOpensTheServicesScreens()
	{
		using (GameRun run = GameRun.OnMenu())
		{
			run.Tap(LEADERBOARD, 40);
			Assert.True(run.game.ui_manager[1].TypeExists(UIElementType.LEADERBOARD_MENU));
			run.Tap(RIGHT_CORNER, 10);
			Assert.Contains("[Social] leaderboard screen", run.Log);
			// The achievements button sits 80 units left of the leaderboard button.
			run.Tap(RIGHT_CORNER - Vector2.right * 80f, 10);
			Assert.Contains("[Social] achievements screen", run.Log);
		}
	}

	[Fact]
	public void MoreInfoRatesOpensThePagesAndTheFirstNewsletterVisitGivesABomb()
	{
		using (GameRun run = GameRun.OnMenu())
		{
			RGame g = run.game;
			run.Tap(OPTIONS, 40);
			// From options, the entry at y 310 leads to the more-info state, where y 60 requests a
			// rating and y 160 opens the developer page.
			run.Tap(new Vector2(0f, 310f), 40);
			Assert.Equal(GameState.GS_MOREINFO, g.game_state);
			run.Tap(new Vector2(0f, 60f), 10);
			Assert.Contains("[StoreReview] rating requested", run.Log);
			run.Tap(new Vector2(0f, 160f), 10);
			Assert.Contains("[Application.OpenURL] http://play.google.com/store/apps/developer?id=ExampleStudio", run.Log);

			// The newsletter link gives a bomb on the first visit only, so a second tap leaves the
			// total unchanged.
			int bombs = g.helper_bomb_total;
			run.Tap(RIGHT_CORNER, 10);
			Assert.Contains("[Application.OpenURL] http://examplestudio.example/newsletter/", run.Log);
			Assert.Equal(bombs + 1, g.helper_bomb_total);
			run.Tap(RIGHT_CORNER, 10);
			Assert.Equal(bombs + 1, g.helper_bomb_total);
		}
	}

	[Fact]
	public void AnAchievementCompletesOnceIsReportedAndKept()
	{
		using (GameRun run = GameRun.OnMenu())
		{
			RGame g = run.game;
			int bg = (int)AchieveType.BG_UNLOCKED;
			run.Tap(OPTIONS, 40);
			run.Tap(new Vector2(0f, 200f), 40);
			// The gems are set before the two rows at y -112.5 and -37.5 are tapped, each followed
			// by y 30.
			g.game_gems = 2000;
			for (int i = 1; i <= 2; i++)
			{
				run.Tap(new Vector2(0f, -187.5f + 75f * i), 20);
				run.Tap(new Vector2(0f, 30f), 40);
			}
			Assert.Equal(3, g.achievements.achieve_value[bg]);
			Assert.True(g.achievements.achieve_complete[bg]);
			Assert.Equal(100.0, Social.progress[g.google_achieve[bg]]);
			// The completion is logged exactly once, and Social progress for its mapped id reads
			// 100.
			Assert.Single(run.Log.Split('\n'), l => l.StartsWith("ACHIEVEMENT COMPLETE: BG_UNLOCKED"));

			run.Restart();
			run.Frames(40);
			Assert.True(run.game.achievements.achieve_complete[bg]);
			Assert.Equal(3, run.game.achievements.achieve_value[bg]);
		}
	}

	[Fact]
	public void ProgressSurvivesAQuitAndANewStart()
	{
		using (GameRun run = GameRun.OnMenu())
		{
			RGame g = run.game;
			g.game_gems = 1234;
			g.helper_bomb_total = 7;
			g.option_volume_sfx = 2;
			g.option_volume_music = 1;
			g.cp_unlocked[3] = true;
			g.cp_unlocks = 2;
			g.cur_palette_idx = 3;
			g.bg_unlocked[2] = true;
			g.bg_unlocks = 2;
			g.bg_type = BGType.SNOWFALL;
			g.AddNewScore(321);
			g.achievements.AchieveAdd((int)AchieveType.SUPER_COMBOS);

			// Restart replaces run.game, so g is read again before the saved values are checked.
			run.Restart();
			run.Frames(40);
			g = run.game;
			Assert.Equal(1234, g.game_gems);
			Assert.Equal(7, g.helper_bomb_total);
			Assert.Equal(2, g.option_volume_sfx);
			Assert.Equal(1, g.option_volume_music);
			Assert.True(g.cp_unlocked[3]);
			Assert.Equal(2, g.cp_unlocks);
			Assert.Equal(3, g.cur_palette_idx);
			// cp must be the very palette object at index 3, not only a matching index.
			Assert.Same(g.palettes[3], g.cp);
			Assert.True(g.bg_unlocked[2]);
			Assert.Equal(BGType.SNOWFALL, g.bg_type);
			Assert.Equal(321, g.scores[0].score);
			Assert.Equal(1, g.achievements.achieve_value[(int)AchieveType.SUPER_COMBOS]);
			Assert.Equal(TutorialState.DONE, g.tutorial_state);
			Assert.Equal(GameState.GS_MAIN_MENU, g.game_state);
		}
	}

	[Fact]
	public void UnlockCountsThatDisagreeWithTheFlagsAreCorrectedOnLoad()
	{
		using (GameRun run = GameRun.OnMenu())
		{
			// On load the counts are rebuilt from the flags: a color count of 5 becomes 1, with
			// both numbers in the error, and the background count becomes 2.
			run.game.cp_unlocks = 5;
			run.game.bg_unlocks = 4;
			run.game.bg_unlocked[1] = true;
			run.Restart();
			run.Frames(5);
			Assert.Equal(1, run.game.cp_unlocks);
			Assert.Equal(2, run.game.bg_unlocks);
			Assert.Contains("ERROR: Number of Color unlocks is inconsistent! 5 vs. 1", run.Log);
		}
	}
}
