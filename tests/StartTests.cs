/*
 * Checks the program's first start and its start on saved data: the tutorial and its popups, the
 * saved prefs file, colours read under a comma-decimal culture, the menu with the daily reward,
 * and the layer meshes filled each frame.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Ralvelia;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartPlaysTheTutorialAndQuitSavesThePrefs()
	{
		using (GameRun run = new GameRun())
		{
			run.Frames(60);
			Assert.Contains("Starting Game", run.Log);
			Assert.Equal(GameState.GS_GAMEPLAY, run.game.game_state);
			Assert.Equal(TutorialState.MATCH, run.game.tutorial_state);
			int popups = 0;
			foreach (UIElement e in run.game.ui_manager[1].ui_element)
			{
				if (e.alive && e.type == UIElementType.POPUP_TUTORIAL) popups++;
			}
			// The first tutorial step shows three tutorial popups.
			Assert.Equal(3, popups);

			run.player.Quit();
			Assert.True(File.Exists(Path.Combine(run.data_path, "PlayerPrefs.txt")));
		}
	}

	[Fact]
	public void TheColoursReadTheSameOnADeviceThatWritesDecimalsWithAComma()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// In de-DE, 0.75 is written 0,75; the game must still read swirl_hue1 as 0.75. The finally
		// restores the culture for the other tests.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			using (GameRun run = new GameRun())
			{
				run.Frames(1);
				Assert.Equal("NEON", run.game.cp.name);
				Assert.Equal(0.75f, run.game.cp.swirl_hue1);
			}
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void SavedDataWithTutorialDoneOpensTheMenuWithTheDailyReward()
	{
		using (GameRun run = GameRun.TutorialDone())
		{
			Assert.Equal(GameState.GS_MAIN_MENU, run.game.game_state);
			Assert.Equal(5, run.game.menu_sub_state);
		}
	}

	[Fact]
	public void EachFrameTheLayersMeshesGetWhatTheGameDrew()
	{
		using (GameRun run = new GameRun())
		{
			run.Frames(60);
			Vector3[] before = run.player.manager.render_layer_script[1].mesh.vertices;
			run.Frames(1);
			foreach (UnityRenderLayer layer in run.player.manager.render_layer_script)
			{
				Mesh mesh = layer.mesh;
				// Each quad has four vertices and six triangle indices, so only the first
				// quadIndex * 4 entries are compared.
				int drawn = layer.quadIndex * 4;
				Assert.True(drawn > 0, layer.layer_name + " drew nothing");
				Assert.Equal(layer.MXvertices.Take(drawn), mesh.vertices.Take(drawn));
				Assert.Equal(layer.MXUVs.Take(drawn), mesh.uv.Take(drawn));
				Assert.Equal(layer.MXcolors.Take(drawn), mesh.colors.Take(drawn));
				Assert.Equal(mesh.vertices.Length / 4 * 6, mesh.triangles.Length);
			}
			// The vertices read a frame earlier differ, so the mesh is refilled each frame.
			Assert.NotEqual(before, run.player.manager.render_layer_script[1].mesh.vertices);
		}
	}
}
