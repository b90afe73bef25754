using UnityEngine;
using System;
using Ralvelia;

public class UnityRenderLayer : MonoBehaviour
{	
	
	// UnityRenderLayer
	
	// This is intended to be a UnityRenderLayer, anything Rendering on a mesh should derive from this.
	// This class is intended to be intentionally dumb.
	
	// ** NOTE **
	// This class uses extremely custom shaders that are intended for affine texture rendering with post effects.
	// When importing/exporting new shaders, they must *immediately be modified* to match the grayscale intensity
	// multiply to original colors, rather than linear interpolate.
	
	// Failure to do so will cause the point lighting System to fail, since it relies on original color multiply rather than overwrite for color intensity.
	// Read the shader inside the Unity engine to figure out what's going on.
	
	public Material material; // has the color effect affine shader of choice
	protected MeshFilter meshFilter;
	protected MeshRenderer meshRenderer;
	public Mesh mesh;
	public string layer_name;
	public int render_queue;
	
	public int low_power_cutoff = 1;
	
	
	public void InitRenderLayer(int queue)
	{
		gameObject.AddComponent<MeshFilter>();
		gameObject.AddComponent<MeshRenderer>();
		
		
		meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		meshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
		
		//set material
		meshRenderer.GetComponent<Renderer>().material = material;
		// The material must have a main texture, or this throws.
		meshRenderer.GetComponent<Renderer>().material.mainTexture.mipMapBias = MIP_BIAS;
		
		render_queue = queue;
		//set render queue
		meshRenderer.GetComponent<Renderer>().material.renderQueue = queue;
		mesh = meshFilter.mesh;
		
		// Queue values are expected to match RenderLayers enum values.
		layer_name = ((RenderLayers)queue).ToString();
		
		InitXArrays2();
		
		InitializeMeshArrays();
	}
	public const float MIP_BIAS = -0.25f;
	
	public void SetMaterial(Material new_material)
	{
		material = new_material;
		meshRenderer.GetComponent<Renderer>().material = new_material;
		meshRenderer.GetComponent<Renderer>().material.renderQueue = render_queue;
	}
	
	public void SetTexture(Texture new_texture)
	{
		meshRenderer.GetComponent<Renderer>().material.mainTexture = new_texture;
		meshRenderer.GetComponent<Renderer>().material.mainTexture.mipMapBias = MIP_BIAS;
	}
	
	// Configure arrays
	public Vector3[] b_vertices;
	public Vector2[] b_UVs;
	public Color[] b_colors;
	public int[] b_triIndices;
	
	public int numTotalQuads; //num quads this frame
	public int quadIndex; //just here as a global, used in multiple places
	
	
	// more complex routine that doubles the vertices count
	// reserved for the time when this is the only way to achieve the affine tri look.
	public int X_QUADS_MIN = 256;
	public int	X_QUADS_STEP = 128;
	public int X_STEPS = 10;
	
	public int prevXSteps = 0;	//keeps track of how many x steps previously was used vs. now

	
	public bool meshReset;
	
	int[] XnumQuads;
	Vector3[][] Xvertices;
	Vector2[][] XUVs;
	Color[][] Xcolors;
	int[][] XtriIndices;
	
	//these are used for all render layers
	public int MXnumQuads;
	public Vector3[] MXvertices;
	public Vector2[] MXUVs;
	public Color[] MXcolors;
	
	int AXnumQuads;
	Vector3[] AXvertices;
	Vector2[] AXUVs;
	Color[] AXcolors;
	int[] AXtriIndices;



	/// <summary>
	/// Staging arrays MX hold the largest size: 256 + 9*128 = 1408 quads. The AX upload arrays
	/// start at 256 quads.
	/// </summary>
	public void InitXArrays2()
	{
		
		//initialize the world arrays, which represent the full array of all quads.
		MXnumQuads = (X_QUADS_MIN+((X_STEPS-1)*X_QUADS_STEP));
		
		MXvertices = new Vector3[MXnumQuads*4];
		MXUVs = new Vector2[MXnumQuads*4];
		MXcolors = new Color[MXnumQuads*4];
		
		ResetAXArrays(0);
		
		prevXSteps = 0;
		meshReset = true;
		
		b_vertices = AXvertices;
		b_UVs = AXUVs;
		b_colors = AXcolors;
		b_triIndices = AXtriIndices;
	}

	public void InitXArrays()
	{
		//this is the full amount of vertices needed per level
		XnumQuads = new int[X_STEPS];
		
		Xvertices = new Vector3[X_STEPS][];
		XUVs = new Vector2[X_STEPS][];
		Xcolors = new Color[X_STEPS][];
		XtriIndices = new int[X_STEPS][];
		
		for (int n=0; n<X_STEPS; n++)
		{
			int quads = (X_QUADS_MIN+n*X_QUADS_STEP);
			
			XnumQuads[n] = quads;
			
			Xvertices[n] = new Vector3[quads*4];
			XUVs[n] = new Vector2[quads*4];
			Xcolors[n] = new Color[quads*4];
			XtriIndices[n] = new int[quads*6];
			
			
			
			for (int i=0; i<quads; i++)
			{
				XtriIndices[n][i*6] = 0+i*4;
				XtriIndices[n][i*6+1] = 1+i*4;
				XtriIndices[n][i*6+2] = 3+i*4;
				
				XtriIndices[n][i*6+3] = 3+i*4;
				XtriIndices[n][i*6+4] = 1+i*4;
				XtriIndices[n][i*6+5] = 2+i*4;
				
			}
		}
		
		//initialize the world arrays, which represent the full array of all quads.
		MXnumQuads = (X_QUADS_MIN+((X_STEPS-1)*X_QUADS_STEP));
		
		MXvertices = new Vector3[MXnumQuads*4];
		MXUVs = new Vector2[MXnumQuads*4];
		MXcolors = new Color[MXnumQuads*4];
		
		prevXSteps = 0;
		meshReset = true;
		
		b_vertices = Xvertices[0];
		b_UVs = XUVs[0];
		b_colors = Xcolors[0];
		b_triIndices = XtriIndices[0];
		
	}
	
	public void EndDrawing(int qI)
	{
		quadIndex = qI;
		int xsteps = 0;
		
		//brute force to find out how many x steps we need
		if (quadIndex > X_QUADS_MIN)
		{
			// Rounds up to whole steps: 300 quads gives (300-256+127)/128 = 1 step, so 384 quads
			// are uploaded.
			xsteps = (quadIndex-X_QUADS_MIN+(X_QUADS_STEP-1))/X_QUADS_STEP;
			
			
			if (xsteps >= X_STEPS)
			{
				// Capped at 1408 quads; any quads past that are not uploaded.
				xsteps = X_STEPS-1;
			}
		}

		numTotalQuads  = X_QUADS_MIN + xsteps*X_QUADS_STEP;
		
		// Unused quads in the uploaded range are collapsed to the origin so they draw nothing.
		ZeroOutQuads();
		
		if (prevXSteps != xsteps)
		{
			meshReset = true;
			// New AX arrays are made only when the size step changes; DrawFinal then clears the
			// mesh and uploads new triangles.
			ResetAXArrays(xsteps);
		}
		else
		{
			meshReset = false;
		}
		prevXSteps = xsteps;


		
		System.Array.Copy(MXvertices, AXvertices, numTotalQuads*4);
		System.Array.Copy(MXUVs, AXUVs, numTotalQuads*4);
		System.Array.Copy(MXcolors, AXcolors, numTotalQuads*4);
		
		b_vertices = AXvertices;
		b_UVs = AXUVs;
		b_colors = AXcolors;
		b_triIndices = AXtriIndices;
	}
	
	public void ResetAXArrays(int quad_steps)
	{
		
		quad_steps = Mathf.Min(quad_steps, X_STEPS-1);
		
		AXnumQuads = (X_QUADS_MIN+quad_steps*X_QUADS_STEP);
		
		AXvertices = new Vector3[AXnumQuads*4];
		AXUVs = new Vector2[AXnumQuads*4];
		AXcolors = new Color[AXnumQuads*4];
		
		AXtriIndices = new int[AXnumQuads*6];
		
		for (int i=0; i<AXnumQuads; i++)
		{
			// Two triangles per quad, 0-1-3 and 3-1-2, over four vertices per quad.
			AXtriIndices[i*6] = 0+i*4;
			AXtriIndices[i*6+1] = 1+i*4;
			AXtriIndices[i*6+2] = 3+i*4;
			
			AXtriIndices[i*6+3] = 3+i*4;
			AXtriIndices[i*6+4] = 1+i*4;
			AXtriIndices[i*6+5] = 2+i*4;
			
		}
	}
	
	public void ZeroOutQuads()
	{
		int vi;
		for (int n=quadIndex; n<numTotalQuads; n++) 
		{
			vi = n*4;
			
			MXvertices[vi+0].x = 0;
			MXvertices[vi+1].x = 0;
			MXvertices[vi+2].x = 0;
			MXvertices[vi+3].x = 0;
			
			MXvertices[vi+0].y = 0;
			MXvertices[vi+1].y = 0;
			MXvertices[vi+2].y = 0;
			MXvertices[vi+3].y = 0;
		}
	}
	
	public void DrawFinal()
	{
		// Clear is needed before the vertex count changes, or the old triangles would point past
		// the new vertex array.
		if (meshReset)
		{
			mesh.Clear();
		}
		mesh.vertices = b_vertices;
		mesh.uv = b_UVs;
		mesh.colors = b_colors;
		if (meshReset)
		{
			mesh.triangles = b_triIndices;
		}
		
	}
	
	public void InitializeMeshArrays()
	{
		mesh.vertices = b_vertices;
		mesh.uv = b_UVs;
		mesh.colors = b_colors;
		mesh.triangles = b_triIndices;
	}
}
