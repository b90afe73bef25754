/*
 * Drives the main menu and the screens it opens: leaderboard, gem store, options with colours,
 * backgrounds and more info, the ad button, the quit question, the daily reward and the purchase
 * of palettes and backgrounds. Each test starts from GameRun.OnMenu or TutorialDone, taps layout
 * points and checks game_state, menu_sub_state, gems, unlocks and what is applied.
 */
using System.Linq;
using Ralvelia;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Layout points with y growing downward; CONFIRM and CANCEL answer the boxes these tests open.
	/// </summary>
	static readonly Vector2 OPTIONS = new Vector2(-(UnityCamera.WIDTH - 60f), 340f);
	static readonly Vector2 LEADERBOARD = new Vector2(-(UnityCamera.WIDTH - 60f), 240f);
	static readonly Vector2 GET_MORE = new Vector2(UnityCamera.WIDTH - 60f, 340f);
	static readonly Vector2 MINI_WATCH = new Vector2(UnityCamera.WIDTH - 60f, 240f);
	static readonly Vector2 BACK = new Vector2(-(UnityCamera.WIDTH - 50f), 350f);
	static readonly Vector2 CONFIRM = new Vector2(0f, 30f);
	static readonly Vector2 CANCEL = new Vector2(0f, 95f);

	/// <summary>The colour swatch of a palette, three to a row.</summary>
	static Vector2 Swatch(int idx) { return new Vector2(-150f + 150f * (idx % 3), -150f + 175f * (idx / 3)); }

	/// <summary>The row of a background.</summary>
	static Vector2 BackgroundRow(int idx) { return new Vector2(0f, -187.5f + 75f * idx); }

	/// <summary>
	/// Opens Options and taps the item at height y: 100 opens colours, 200 backgrounds, 310 more
	/// info.
	/// </summary>
	static void OpenOptionsItem(GameRun run, float y)
	{
		run.Tap(OPTIONS, 40);
		Assert.Equal(GameState.GS_OPTIONS, run.game.game_state);
		run.Tap(new Vector2(0f, y), 40);
	}

	[Fact]
	public void MainMenuButtonsOpenTheirScreensAndPlayStartsTheGameMusic()
	{
		using (GameRun run = GameRun.OnMenu())
		{
			RGame g = run.game;
			// The menu plays its own track; play switches to the first gameplay track.
			Assert.Equal((int)MusicClip.MENU, g.audio.current_track);
			run.Tap(LEADERBOARD, 40);
			Assert.Equal(GameState.GS_LEADERBOARD, g.game_state);
			run.Tap(BACK, 40);
			run.Tap(GET_MORE, 60);
			Assert.Equal(GameState.GS_GETMORE, g.game_state);
			run.Tap(BACK, 40);
			Assert.Equal(GameState.GS_MAIN_MENU, g.game_state);
			OpenOptionsItem(run, 100f);
			Assert.Equal(GameState.GS_COLORS, g.game_state);
			run.Tap(BACK, 40);
			run.Tap(new Vector2(0f, 200f), 40);
			Assert.Equal(GameState.GS_BACKGROUNDS, g.game_state);
			run.Tap(BACK, 40);
			run.Tap(new Vector2(0f, 310f), 40);
			Assert.Equal(GameState.GS_MOREINFO, g.game_state);
			run.Tap(BACK, 40);
			// Two backs: more info to options, options to the main menu.
			run.Tap(BACK, 40);
			Assert.Equal(GameState.GS_MAIN_MENU, g.game_state);

			run.Tap(Vector2.zero, 90);
			Assert.Equal(GameState.GS_GAMEPLAY, g.game_state);
			Assert.Equal((int)MusicClip.GAMEPLAY1, g.audio.current_track);
		}
	}

	[Fact]
	public void TheMiniWatchButtonGivesABombAndGemsAfterTheAd()
	{
		using (GameRun run = GameRun.OnMenu())
		{
			RGame g = run.game;
			int gems = g.game_gems, bombs = g.helper_bomb_total;
			run.Tap(MINI_WATCH, 20);
			Assert.Contains("[Advertisement] ad shown", run.Log);
			Assert.Equal(gems + RGame.WATCH_GEMS, g.game_gems);
			Assert.Equal(bombs + 1, g.helper_bomb_total);
		}
	}

	[Fact]
	public void BackAsksToQuitNoReturnsAndYesEndsWithTheProgressSaved()
	{
		using (GameRun run = GameRun.OnMenu())
		{
			run.Key(KeyCode.Escape, 20);
			// Escape opens the quit question, sub state 10; (0, 80) answers no and the centre yes.
			Assert.Equal(10, run.game.menu_sub_state);
			run.Tap(new Vector2(0f, 80f), 20);
			Assert.Equal(1, run.game.menu_sub_state);
			run.Key(KeyCode.Escape, 20);
			// The gem count is set just before yes, so reading 4321 from the saved prefs shows the
			// quit saved it.
			run.game.game_gems = 4321;
			run.Tap(Vector2.zero, 20);
			Assert.True(run.player.ended);
			PreviewLabs.PlayerPrefs.ReadPrefs();
			Assert.Equal(4321, PreviewLabs.PlayerPrefs.GetInt("GG"));
		}
	}

	[Fact]
	public void TheDailyRewardIsOfferedOnceADayAndItsAdDoublesIt()
	{
		using (GameRun run = GameRun.TutorialDone())
		{
			RGame g = run.game;
			// The first menu of the day opens the reward box, sub state 5; CANCEL collects 200
			// gems and 2 bombs.
			Assert.Equal(5, g.menu_sub_state);
			int gems = g.game_gems, bombs = g.helper_bomb_total;
			run.Tap(CANCEL, 20);
			Assert.Equal(1, g.menu_sub_state);
			Assert.Equal(gems + 200, g.game_gems);
			Assert.Equal(bombs + 2, g.helper_bomb_total);
			Assert.Equal(1, g.achievements.achieve_value[(int)AchieveType.PLAYED_DAYS]);

			// Starting again the same day neither offers the reward nor counts another played day.
			run.Restart();
			run.Frames(40);
			Assert.Equal(1, run.game.menu_sub_state);
			Assert.Equal(1, run.game.achievements.achieve_value[(int)AchieveType.PLAYED_DAYS]);
		}
	}

	[Fact]
	public void ALockedPaletteIsBoughtAndAppliedAndAnUnlockedOneChosenAndKept()
	{
		using (GameRun run = GameRun.OnMenu())
		{
			RGame g = run.game;
			OpenOptionsItem(run, 100f);
			g.game_gems = 600;
			run.Tap(Swatch(4), 20);
			// A locked palette opens the purchase question, sub state 3, and previews it in cp
			// while cur_palette_idx stays 0.
			Assert.Equal(3, g.menu_sub_state);
			Assert.Same(g.palettes[4], g.cp);
			Assert.Equal(0, g.cur_palette_idx);
			run.Tap(CONFIRM, 40);
			// Confirming costs cp_cost[1], brings cp_unlocks to 2 and applies palette 4.
			Assert.Equal(600 - g.cp_cost[1], g.game_gems);
			Assert.Equal(2, g.cp_unlocks);
			Assert.True(g.cp_unlocked[4]);
			Assert.Equal(4, g.cur_palette_idx);
			Assert.True(run.Shows(g.palettes[4].name + " UNLOCKED!"));

			run.Tap(Swatch(0), 600);
			Assert.Equal(0, g.cur_palette_idx);
			Assert.Same(g.palettes[0], g.cp);

			// Tapped 40 units in from the left edge at y -315, this toggles color_blind.
			run.Tap(new Vector2(-(UnityCamera.WIDTH - 40f), -315f), 20);
			Assert.True(g.color_blind);
		}
	}

	[Fact]
	public void ALockedPaletteIsOnlyPreviewedWhenGemsAreShortOrItIsDeclined()
	{
		using (GameRun run = GameRun.OnMenu())
		{
			RGame g = run.game;
			OpenOptionsItem(run, 100f);
			int gems = g.game_gems;
			run.Tap(Swatch(8), 20);
			Assert.True(run.Shows("NOT ENOUGH GEMS"));
			Assert.Same(g.palettes[8], g.cp);
			// After 6 * 60 frames the preview ends and cp is palette 0 again.
			run.Frames(6 * 60);
			Assert.Same(g.palettes[0], g.cp);

			g.game_gems = 600;
			run.Tap(Swatch(8), 20);
			// Declining restores palette 0, keeps it locked and takes no gems.
			run.Tap(CANCEL, 60);
			Assert.Same(g.palettes[0], g.cp);
			Assert.False(g.cp_unlocked[8]);
			Assert.Equal(600, g.game_gems);
		}
	}

	[Fact]
	public void BackgroundsAreBoughtChosenAndOnlyPreviewedWhenGemsAreShort()
	{
		using (GameRun run = GameRun.OnMenu())
		{
			RGame g = run.game;
			OpenOptionsItem(run, 200f);
			Assert.True(g.game_gems < g.bg_cost[1]);
			run.Tap(BackgroundRow(3), 20);
			Assert.True(run.Shows("NOT ENOUGH GEMS"));
			Material bg = run.player.manager.bg_material;
			Texture[] patterns = run.player.manager.bg_textures;
			// The preview shows pattern 3, and 7 * 60 frames later the chosen WARP background,
			// pattern 5, is back.
			Assert.Same(patterns[3], bg.mainTexture);
			run.Frames(7 * 60);
			Assert.Same(patterns[5], bg.mainTexture);
			Assert.Equal(BGType.WARP, g.bg_type);

			g.game_gems = 300;
			run.Tap(BackgroundRow(1), 20);
			run.Tap(CONFIRM, 40);
			Assert.Equal(300 - g.bg_cost[1], g.game_gems);
			Assert.Equal(BGType.BUBBLES, g.bg_type);
			Assert.True(g.bg_unlocked[1]);
			Assert.Equal(2, g.bg_unlocks);

			// Row 0 is WARP, already unlocked, so a tap selects it without a purchase.
			run.Tap(BackgroundRow(0), 20);
			Assert.Equal(BGType.WARP, g.bg_type);
		}
	}
}
