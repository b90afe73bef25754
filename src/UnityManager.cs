using UnityEngine;
using Ralvelia;
using SleekRender;

public class UnityManager : MonoBehaviour
{

	// ********* INIT
	// This is the central script which acts as the intermediary between the Unity calls and the Unity-Independent RGame.
		
	RGame game;
		
	//Render Layers
	public GameObject[] render_layer;
	public UnityRenderLayer[] render_layer_script;
	public int num_render_layers;
	public GameObject audio_layer;
	public UnityAudioLayer audio_layer_script;
	
	//Materials
	public Material base_material;
	public Material add_material;
	public Material bg_material;
	
	//Textures
	public Texture[] bg_textures;
	
	//render settings
	public SleekRenderSettings[] sr_settings;
	
	//temporary texture - for initial testing of correct palettes
	public Texture2D tex_2d;

	public UnityCamera main_camera;
	public IAPManager iap_manager;
	
	public bool low_power = false;
	
	
	public BoxCollider box;
	public string resolution;
		
	// Use this for initialization
	void Awake ()
	{
		// Frame time below is fixed at 1/60 s to match this target, so game speed follows frame
		// rate.
		Application.targetFrameRate = 60;
		StartGame();
	
	}

	void StartGame()
	{
		EasyMobile.RuntimeManager.Init();
		
		float unity_ratio = ((float)Screen.width / (float)Screen.height);
		
		
		box = GetComponent<BoxCollider>();
		
		
		audio_layer = GameObject.Find("AudioLayer");
		audio_layer_script = audio_layer.GetComponent<UnityAudioLayer>();
		// Audio is set up before the camera and RGame, so sounds can be played while the game
		// initializes.
		audio_layer_script.InitAudio();
		
		main_camera = new UnityCamera();
		main_camera.Init(unity_ratio);
		


		game = new RGame(this);
		game.Initialize();
		// set up layers for unity render - this can be arbitrary but need the numbers anyway to know how many are in use!
        
		game.InitAtlasUVs();

		iap_manager = new IAPManager(game);


		num_render_layers = (int)RenderLayers.NUM_RENDER_LAYERS;
		render_layer = new GameObject[num_render_layers];
		render_layer_script = new UnityRenderLayer[num_render_layers];
		for (int n=0; n<num_render_layers; n++)
		{
			render_layer[n] = new GameObject("RenderLayer"+n);
			render_layer[n].transform.parent = transform;
			render_layer_script[n] = render_layer[n].AddComponent<UnityRenderLayer>();
		
		}

		

		// Runs after the render layer components exist; it connects them and calls
		// InitRenderLayer on each.
		game.InitDrawing();
		

		
		
		RGame.FRAMETIME_ACTUAL = RGame.FRAMETIME_MIN;
		RGame.FRAMETIME_RATIO = 1f;
		
		
		//This is fullbright, so it may wash out the starting background.
		game.SetPalette(game.cur_palette_idx, false);
		game.LoadBG(true);

	}
	
	public float[] debug_value = new float[5];

	public RPEmitter[] particle_test;

	public void OnApplicationQuit()
	{
		game.SaveToDevice();
	}

	/// <summary>
	/// Saves on pause too, because mobile apps may be killed while paused without OnApplicationQuit
	/// running.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		game.SaveToDevice();
	}
	

	// Update is called once per frame
	void Update ()
	{
		game.Update();
	}
	
	void LateUpdate()
	{
		// Draw must be in Late Update because we wait until all the objects have moved before updating their render position
		game.Draw();
		
		// The last render layer is the one that is shared to the pulse.  It's always offscreen, so the mesh bounds just need to be within the camera's vicinity
		// The other layers don't sleekrender (they're the UI on top of the screen) so we don't need to worry about it.
		
		for (int n=0; n<num_render_layers-1; n++)
		{
			// Fixed bounds of 1000 units around the camera stop these layers from being culled
			// whatever their vertices are.
			render_layer_script[n].mesh.bounds = new Bounds(main_camera.cam_position, Vector3.one*1000f);
		}
		// DrawFinal just copies anything you did this frame into meshes that will be applied to the GPU.
		
		
		
		// *** NOTE - this method REQUIRES that all quads on the entire render layer have valid vertex, uv, and color information.
		// If this isn't complete and valid, you'll get a Bounds error since the mesh calculates Bounds when vertex changes happen.
		// This most commonly occurs when you exit a level with render layer still allocated.
		
		for (int n=0; n<num_render_layers; n++)
		{
			render_layer_script[n].DrawFinal();


		}
		
	}

}
