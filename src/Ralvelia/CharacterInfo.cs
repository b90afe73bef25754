using UnityEngine;

namespace Ralvelia{
	/// <summary>
	/// Within Ralvelia this hides UnityEngine.CharacterInfo, because the namespace's own types win
	/// over using directives.
	/// </summary>
	public struct CharacterInfo{
		public int x;
		public int y;
		public int width;
		public int height;

		public int xoffset;
		public int yoffset;
		public int xadvance;
	}
	
}
