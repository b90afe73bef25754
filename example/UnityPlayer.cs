// Plays Unity's part for the game: builds what the scene would hold, sends the engine's messages to
// UnityManager and runs frames at 60 per second, with the touches and keys it is given.
using System;
using System.Reflection;
using Ralvelia;
using SleekRender;
using UnityEngine;

public class UnityPlayer
{
	public const int SCREEN_WIDTH = 600;
	public const int SCREEN_HEIGHT = 900;
	public const float ORTHOGRAPHIC_SIZE = 400f;
	const int BG_TEXTURES = 8;
	const int PALETTES = 9;

	public readonly GameObject manager_object;
	public readonly UnityManager manager;
	public bool ended;

	/// <summary>Builds the scene with its saved data in data_path, then sends Awake.</summary>
	public UnityPlayer(string data_path)
	{
		Screen.width = SCREEN_WIDTH;
		Screen.height = SCREEN_HEIGHT;
		Time.deltaTime = 1f / 60f;
		Time.frameCount = 0;
		Application.persistentDataPath = data_path;
		Application.quitRequested = false;
		Input.touch = null;
		Input.keysDown.Clear();

		GameObject camera_object = new GameObject("Main Camera");
		Camera camera = camera_object.AddComponent<Camera>();
		camera.orthographicSize = ORTHOGRAPHIC_SIZE;
		camera_object.transform.position = new Vector3(0f, 0f, -10f);
		camera_object.AddComponent<SleekRenderPostProcess>();

		new GameObject("AudioLayer").AddComponent<UnityAudioLayer>();

		manager_object = new GameObject("UnityManager");
		BoxCollider box = manager_object.AddComponent<BoxCollider>();
		box.size = new Vector3(2f * ORTHOGRAPHIC_SIZE * SCREEN_WIDTH / SCREEN_HEIGHT, 2f * ORTHOGRAPHIC_SIZE, 1f);
		manager = manager_object.AddComponent<UnityManager>();
		manager.base_material = BlankMaterial("base");
		manager.add_material = BlankMaterial("add");
		manager.bg_material = BlankMaterial("bg");
		manager.bg_textures = new Texture[BG_TEXTURES];
		for (int i = 0; i < BG_TEXTURES; i++)
		{
			manager.bg_textures[i] = new Texture2D(1, 1) { name = "bg" + i };
		}
		manager.sr_settings = new SleekRenderSettings[PALETTES];
		for (int i = 0; i < PALETTES; i++)
		{
			manager.sr_settings[i] = new SleekRenderSettings { name = "palette" + i };
		}

		manager_object.SendMessage("Awake");
	}

	/// <summary>The game the manager runs, read from its private field as Unity's inspector would.</summary>
	public RGame game
	{
		get { return (RGame)typeof(UnityManager).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager); }
	}

	static Material BlankMaterial(string name)
	{
		return new Material { name = name, mainTexture = new Texture2D(1, 1) { name = name } };
	}

	/// <summary>Runs n frames; a key given is down for the first of them only.</summary>
	public void Frames(int n)
	{
		for (int i = 0; i < n && !ended; i++)
		{
			Time.frameCount++;
			manager_object.SendMessage("Update");
			manager_object.SendMessage("LateUpdate");
			Input.keysDown.Clear();
			if (Application.quitRequested)
			{
				Quit();
			}
		}
	}

	/// <summary>A finger down, or moving, at screen pixel x, y from the bottom-left.</summary>
	public void Touch(float x, float y) { Input.touch = new Vector2(x, y); }

	public void Release() { Input.touch = null; }

	public void Key(KeyCode key) { Input.keysDown.Add(key); }

	public void Pause(bool pause) { manager_object.SendMessage("OnApplicationPause", pause); }

	public void Quit()
	{
		if (ended) return;
		manager_object.SendMessage("OnApplicationQuit");
		ended = true;
	}
}
