/*
 * Turns pixel rectangles of sprites packed in one texture into normalized corner coordinates and
 * pixel sizes. InitAtlasInfo must run after coordinates, width and height are set and before any
 * lookup. GetAtlasIndexFromName returns -1 when no name matches.
 */
using UnityEngine;

namespace Ralvelia
{
	public class GameAtlas
	{
		public int width, height;
		public AtlasCoord[] coordinates;

		public int num_entries;

		public Vector2[] left_top;
		public Vector2[] right_bottom;
		public Vector2[] sprite_size;
		public string[] names;

		public const float SPRITE_BUFFER = 1.0f;

		public void InitAtlasInfo()
		{
			num_entries = coordinates.Length;
			
			left_top = new Vector2[num_entries];
			right_bottom = new Vector2[num_entries];
			sprite_size = new Vector2[num_entries];
			names = new string[num_entries];

			for(int i = 0; i < num_entries; i++)
			{
				// Every sprite after index 0 is inset by SPRITE_BUFFER on its left and top edges,
				// and its size shrinks by the same amount.
				float border;

				//The first sprite has no border
				if (i == 0)
				{
					border = 0.0f;
				}
				else
				{
					border = SPRITE_BUFFER;
				}

				left_top[i].x = (coordinates[i].left + border) / width;
				// The vertical coordinate is flipped so it counts from the bottom, e.g. top 10,
				// border 1, height 512 gives 1 - 11/512.
				left_top[i].y = 1.0f - (coordinates[i].top + border) / height;
				
				sprite_size[i].x = coordinates[i].width - border;
				sprite_size[i].y = coordinates[i].height - border;
				
				// The right edge is left plus the shrunk width, so left 64, width 32, border 1
				// ends at pixel 95.
				right_bottom[i].x = (sprite_size[i].x + coordinates[i].left) / width;
				right_bottom[i].y = 1.0f - (sprite_size[i].y + coordinates[i].top) / height;
			}
		}

		public int GetAtlasIndexFromName(string s)
		{
			int index = -1;

			for(int i = 0; i < num_entries; i++)
			{
				if(s == names[i])
				{
					index = i;
					break;
				}
			}

			return index;
		}
	}

}
