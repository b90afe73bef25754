// Stand-in for SleekRender, the camera's post-processing (bloom and colour): it holds the
// settings it is given and renders nothing.
using UnityEngine;

namespace SleekRender
{
	public class SleekRenderSettings : Object
	{
	}

	public class SleekRenderPostProcess : MonoBehaviour
	{
		public SleekRenderSettings settings;
	}
}
