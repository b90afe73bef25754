/*
 * Wraps the scene's "Main Camera" and works out the static HEIGHT and WIDTH from its orthographic
 * size and the given aspect ratio. Init must run before UpdateCamera.
 */
using UnityEngine;
using Ralvelia;
using SleekRender;

public class UnityCamera{
	
	
	public GameObject camera_object;
	public Camera camera;
	public Vector3 cam_position;
	public Vector3 cam_focus;
	public Quaternion cam_rotation;
	public SleekRenderPostProcess srpp;
	
	public static float WIDTH;
	public static float HEIGHT = 400f;
	
	public static bool TALL;
	
	public const float DEFAULT_RATIO = 0.6666667f;
	public float default_fov;
	public float default_ratio;
	public float fov_ratio;
	
	public void Init(float ratio)
	{
		camera_object = GameObject.Find("Main Camera");
		camera = camera_object.GetComponent<Camera>();
		srpp = camera_object.GetComponent<SleekRenderPostProcess>();
		cam_position = camera.transform.position;
		cam_rotation = camera.transform.rotation;
		// The orthographicSize value is half the view height, so HEIGHT and WIDTH are
		// half-extents.
		HEIGHT = camera.orthographicSize;
		
		
		fov_ratio = ((float)Screen.width / (float)Screen.height);
		// Screens narrower than 0.55 width to height, such as 1080×2340 at about 0.46, get a fixed
		// size of 450.
		TALL = (fov_ratio < 0.55f);
		if (TALL)
		{
			camera.orthographicSize = 450f;
			HEIGHT = camera.orthographicSize;
			fov_ratio = ((float)Screen.width / (float)Screen.height);
		}
		
		
		// For example, a HEIGHT of 400 and a ratio of 0.5625 give a WIDTH of 225.
		WIDTH = HEIGHT*ratio;
		
		Debug.Log ("Width = "+WIDTH+" Height = "+HEIGHT + " Ratio: "+fov_ratio);
	}

	public void SetSRSettings(SleekRenderSettings srs)
	{
		if (srpp != null)
		{
			srpp.settings = srs;
		}
	}
	

	public void UpdateCamera(Vector2 position, Vector2 shake)
	{
		cam_position = camera.transform.position;
		// Only shake sets x and y, while z is kept from the transform.
		cam_position.x = shake.x;
		cam_position.y = shake.y;
		camera.transform.position = cam_position;
		
	}
}
