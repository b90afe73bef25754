// Stand-in for the parts of EasyMobile that src/EasyMobile lacks: the runtime start, the store's
// rating dialog and the phone's share sheet. The screenshot is a blank texture of the asked size;
// the rating request and the share are printed.
using System;
using UnityEngine;

namespace EasyMobile
{
	public static class RuntimeManager
	{
		/// <summary>Starts the plug-in's services; the stand-ins need no start.</summary>
		public static void Init() { }
	}

	public static class StoreReview
	{
		public static void RequestRating() { Console.WriteLine("[StoreReview] rating requested"); }
	}

	public static class Sharing
	{
		public static Texture2D CaptureScreenshot(float startX, float startY, float width, float height)
		{
			return new Texture2D((int)width, (int)height) { name = "screenshot" };
		}

		public static void ShareTexture2D(Texture2D texture, string filename, string message, string subject = "")
		{
			string image = texture == null ? "no image" : texture.width + "x" + texture.height + " image";
			Console.WriteLine("[Sharing] " + filename + " (" + image + "): " + message);
		}
	}
}
