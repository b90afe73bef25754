/*
 * Fills shared vertex, color and UV buffers with textured quads, one four-vertex slot per quad.
 * Each call writes its quad at quadIndex*4 and then advances quadIndex, so calls add to one batch
 * in call order; nothing here resets the counter or submits the buffers. Positions arrive with y
 * growing downward and are negated for the mesh. Sizes are half-extents around the given centre,
 * and depth comes from z_offset. Sprites take their texture rectangle from cur_atlas by tex_index,
 * and text takes glyph metrics from cur_font. Once numTotalQuads slots are used, further quads are
 * silently dropped.
 */
using UnityEngine;

namespace Ralvelia
{
	///<summary> Also functions as the rendering engine for Unity. </summary>
	public partial class RGame
	{	
		/// <summary>
		/// Draws s centred horizontally on position, one glyph quad per drawable character, in two
		/// passes over the string: the first measures the string and the second emits the glyphs. A
		/// null s throws at s.Length, and an empty string emits nothing.
		/// </summary>
		public void DrawStringAlignCenter(string s, Vector2 position, float scale, Color c)
		{
			// Holds each char as an int so it can index the font tables directly. Only codes below
			// 256 are ever used as an index.
			int string_character = 0;
			
			//Offset the y position by the alignment offset
			position.y -= (RGame.STRING_OFFSETY + game_manager.debug_value[1])  * scale;
			// Both alignment offsets grow with scale, and the debug_value entries are added before
			// scaling. With STRING_OFFSETX 1, debug_value[0] 0 and scale 2, x moves right by 2.
			position.x += (RGame.STRING_OFFSETX + game_manager.debug_value[0]) * scale;
			
			
			//LOOP THROUGH THE STRING AND FIND THE END STARTING POSITION
			for(int i = 0; i < s.Length; ++i)
			{
				//FIND THE END POSITION OF THE STRING FIRST
				string_character = s[i];
				
				//find the new draw position to center align the string
				if(string_character < 256)
					position.x -= cur_font.text_advance[string_character] * scale * 0.5f;
			}
			
			
			//START DRAWING THE STRING
			for(int i = 0; i < s.Length; ++i)
			{
				// Second pass starts from the left edge found by the first pass. Spaces get no
				// quad but still advance by their text_advance below; codes of 256 and above
				// neither draw nor advance.
				string_character = s[i];
			
				//skip spaces
				if(s[i] == ' ' || string_character >= 256)
				{
				}
				else if(this.quadIndex < numTotalQuads)
				{
					// Vertex order inside a slot, in the mesh's y-up space: 0 lower-left, 1
					// upper-left, 2 upper-right, 3 lower-right. Every method in this class writes
					// that order.
					int index = this.quadIndex * 4;
					// Glyph left edge is the pen position plus the scaled text_offset; the right
					// edge adds the scaled glyph width.
					vertices[index].x = position.x + cur_font.text_offset[string_character].x * scale;
					vertices[index +1].x = vertices[index].x;
					vertices[index +2].x = position.x + cur_font.text_offset[string_character].x * scale + cur_font.text_width_height[string_character].x * scale;
					vertices[index +3].x = vertices[index +2].x;
					
					// Glyph top sits text_offset.y below the pen in the caller's y-down space, so
					// it becomes -(y + offset) in the mesh. Vertex 0 is the width-height.y further
					// down.
					vertices[index].y =  -(position.y + cur_font.text_offset[string_character].y * scale) - cur_font.text_width_height[string_character].y * scale;
					vertices[index +1].y = -(position.y + cur_font.text_offset[string_character].y * scale);
					vertices[index +2].y = vertices[index +1].y;
					vertices[index +3].y = vertices[index].y;
					
					// All four vertices share one depth, so the glyph stays flat at z_offset.
					vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

					colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;

					// UVs follow the vertex order: left vertices take left_top.x, right vertices
					// right_bottom.x; upper vertices (1, 2) take left_top.y, lower vertices (0, 3)
					// right_bottom.y.
					UVs[index].x = cur_font.text_left_top[string_character].x;
					UVs[index+1].x = cur_font.text_left_top[string_character].x;
					UVs[index+2].x = cur_font.text_right_bottom[string_character].x;
					UVs[index+3].x = cur_font.text_right_bottom[string_character].x;
					
					UVs[index + 2].y = cur_font.text_left_top[string_character].y;
					UVs[index + 3].y = cur_font.text_right_bottom[string_character].y;
					UVs[index].y = cur_font.text_right_bottom[string_character].y;
					UVs[index+1].y = cur_font.text_left_top[string_character].y;

					
					// Only advances when a quad was written. When the buffer is full the glyph is
					// dropped, but the pen below still moves, so the string's layout stays
					// unchanged.
					this.quadIndex++;
					
				}

				//find the new draw position to center align the string
				if(string_character < 256)
					position.x += cur_font.text_advance[string_character] * scale;
			}
		}
		
		/// <summary>
		/// Writes one atlas sprite centred on position, with half-extents scale, turned by rotation
		/// radians about its centre.
		/// </summary>
		public void DrawQuadRotated(Vector2 position, Vector2 scale, float rotation, Color color, int tex_index)
		{

			if(this.quadIndex < numTotalQuads)
			{
					//DO MATH IN 32 BIT FLOAT 
				float sin = Mathf.Sin(rotation);
				// Both values feed all eight corner terms, so each is computed once.
				float cos = Mathf.Cos(rotation);
				
				int index = this.quadIndex * 4;
				// Each corner offset (±scale.x, ±scale.y) is rotated by -rotation in the mesh's
				// y-up space. With rotation 0 this matches DrawQuad. With rotation π/2, vertex 0
				// lands at x = position.x - scale.y, y = -position.y + scale.x.
				vertices[index].x =  position.x - cos * scale.x - sin * scale.y;
				vertices[index+1].x = position.x - cos * scale.x + sin * scale.y;
				vertices[index+2].x =  position.x + cos * scale.x + sin * scale.y;
				vertices[index+3].x =  position.x + cos * scale.x - sin * scale.y;
				
				// Same rotation for the y terms, centred on the negated position.y.
				vertices[index].y =  -position.y - cos * scale.y + sin * scale.x;
				vertices[index+1].y = -position.y + cos * scale.y + sin * scale.x;
				vertices[index+2].y =  -position.y + cos * scale.y - sin * scale.x;
				vertices[index+3].y =  -position.y - cos * scale.y - sin * scale.x;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = color;

				// Same UV mapping as every unflipped quad here, so the sprite turns with the quad.
				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				UVs[index + 2].y = cur_atlas.left_top[tex_index].y;
				UVs[index + 3].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				
				// Quads that do not fit are dropped without a counter change, so later calls stay
				// dropped until quadIndex is lowered elsewhere.
				quadIndex++;
			}
		}
		
		/// <summary>
		/// Same rotated sprite as DrawQuadRotated, with one edge made fully transparent. The colour
		/// interpolates across the quad, so alpha ramps from color.a down to zero.
		/// </summary>
		public void DrawQuadRotatedFadedLR(Vector2 position, Vector2 scale, float rotation, Color color, int tex_index, bool fade_left)
		{

			if(this.quadIndex < numTotalQuads)
			{
					//DO MATH IN 32 BIT FLOAT 
				float sin = Mathf.Sin(rotation);
				float cos = Mathf.Cos(rotation);
				
				int index = this.quadIndex * 4;
				vertices[index].x =  position.x - cos * scale.x - sin * scale.y;
				vertices[index+1].x = position.x - cos * scale.x + sin * scale.y;
				vertices[index+2].x =  position.x + cos * scale.x + sin * scale.y;
				vertices[index+3].x =  position.x + cos * scale.x - sin * scale.y;
				
				vertices[index].y =  -position.y - cos * scale.y + sin * scale.x;
				vertices[index+1].y = -position.y + cos * scale.y + sin * scale.x;
				vertices[index+2].y =  -position.y + cos * scale.y - sin * scale.x;
				vertices[index+3].y =  -position.y - cos * scale.y - sin * scale.x;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = color;
				
				// fade_left zeroes alpha on vertices 0 and 1, the left edge before rotation.
				// Otherwise it zeroes vertices 2 and 3, the right edge. The caller's color keeps
				// its own alpha because Color is a struct copied into each slot.
				if(fade_left)
				{
					colors[index].a = 0.0f;
					colors[index + 1].a = 0.0f;
				}
				else
				{
					colors[index+2].a = 0.0f;
					colors[index+3].a = 0.0f;
				}
				
				
				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				UVs[index + 2].y = cur_atlas.left_top[tex_index].y;
				UVs[index + 3].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
			}
		}
		
		/// <summary>
		/// Rotated sprite like DrawQuadRotated, with its z offset by depth.
		/// </summary>
		public void DrawQuadRotatedDepth(Vector2 position,  float depth, Vector2 scale, float rotation, Color color, int tex_index)
		{
			if(this.quadIndex < numTotalQuads)
			{
					//DO MATH IN 32 BIT FLOAT 
				float sin = Mathf.Sin(rotation);
				float cos = Mathf.Cos(rotation);
				
				int index = this.quadIndex * 4;
				vertices[index].x =  position.x - cos * scale.x - sin * scale.y;
				vertices[index+1].x = position.x - cos * scale.x + sin * scale.y;
				vertices[index+2].x =  position.x + cos * scale.x + sin * scale.y;
				vertices[index+3].x =  position.x + cos * scale.x - sin * scale.y;
				
				vertices[index].y =  -position.y - cos * scale.y + sin * scale.x;
				vertices[index+1].y = -position.y + cos * scale.y + sin * scale.x;
				vertices[index+2].y =  -position.y + cos * scale.y - sin * scale.x;
				vertices[index+3].y =  -position.y - cos * scale.y - sin * scale.x;
				
				// depth adds to z_offset rather than replacing it, so depth 1 with z_offset 5
				// gives z 6.
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = depth + this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = color;

				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				UVs[index + 2].y = cur_atlas.left_top[tex_index].y;
				UVs[index + 3].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
			}
		}

		
		/// <summary>
		/// Unrotated sprite spanning position ± scale. With position (10, 5) and scale (2, 1), x
		/// covers 8 to 12 and mesh y covers -6 to -4.
		/// </summary>
		public void DrawQuad(Vector2 position, Vector2 scale, Color color, int tex_index)
		{
			if(this.quadIndex < numTotalQuads)
			{
				
				int index = this.quadIndex * 4;
				// Left vertices share x - scale.x and right vertices x + scale.x, so the full
				// width is twice scale.x.
				vertices[index].x =  position.x - scale.x;
				vertices[index+1].x =  position.x - scale.x;
				vertices[index+2].x =  position.x + scale.x;
				vertices[index+3].x =  position.x + scale.x;
				
				vertices[index].y =  -position.y - scale.y;
				vertices[index+1].y = -position.y + scale.y;
				vertices[index+2].y =  -position.y + scale.y;
				vertices[index+3].y =  -position.y - scale.y;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = color;

				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				UVs[index + 2].y = cur_atlas.left_top[tex_index].y;
				UVs[index + 3].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
			}
		}
		
		
		/// <summary>
		/// UI sprite whose half-extents are w and h multiples of the sprite's own atlas size, and
		/// whose alpha is forced to a.
		/// </summary>
		public void DrawSpriteUI(Vector2 position, float w, float h, Color c, float a, int tex_index)
		{
			// Turns the multipliers into half-extents. A sprite_size of (16, 8) with w = h = 0.5
			// gives half-extents 8 and 4, a 16 by 8 quad. The lookup runs before the capacity
			// check, so tex_index must be valid even when the quad is dropped.
			w  *= cur_atlas.sprite_size[tex_index].x;
			h *= cur_atlas.sprite_size[tex_index].y;
			if(this.quadIndex < numTotalQuads)
			{				
				// a replaces whatever alpha c carried. Only the local copy changes.
				c.a = a;
				
				int index = this.quadIndex * 4;
				vertices[index].x =  position.x - w;
				vertices[index+1].x =  position.x - w;
				vertices[index+2].x =  position.x + w;
				vertices[index+3].x =  position.x + w;
				
				vertices[index].y =  -position.y - h;
				vertices[index+1].y = -position.y + h;
				vertices[index+2].y =  -position.y + h;
				vertices[index+3].y =  -position.y - h;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;

				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				UVs[index + 2].y = cur_atlas.left_top[tex_index].y;
				UVs[index + 3].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				
			
				
				quadIndex++;
			}
		}
		
		/// <summary>
		/// Rotated counterpart of DrawSpriteUI: the size comes from sprite_size multipliers, alpha
		/// from a, and the corners use the same rotation formula as DrawQuadRotated.
		/// </summary>
		public void DrawSpriteUIRotated(Vector2 position, float w, float h, float rotation, Color color, float a, int tex_index)
		{
			w  *= cur_atlas.sprite_size[tex_index].x;
			h *= cur_atlas.sprite_size[tex_index].y;
			if(this.quadIndex < numTotalQuads)
			{
					//DO MATH IN 32 BIT FLOAT 
				float sin = Mathf.Sin(rotation);
				float cos = Mathf.Cos(rotation);
				
				color.a = a;
				
				int index = this.quadIndex * 4;
				vertices[index].x =  position.x - cos * w - sin * h;
				vertices[index+1].x = position.x - cos * w + sin * h;
				vertices[index+2].x =  position.x + cos * w + sin * h;
				vertices[index+3].x =  position.x + cos * w - sin * h;
				
				vertices[index].y =  -position.y - cos * h + sin * w;
				vertices[index+1].y = -position.y + cos * h + sin * w;
				vertices[index+2].y =  -position.y + cos * h - sin * w;
				vertices[index+3].y =  -position.y - cos * h - sin * w;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = color;

				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				UVs[index + 2].y = cur_atlas.left_top[tex_index].y;
				UVs[index + 3].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				
			
				
				quadIndex++;
			}
		}
		
		/// <summary>
		/// UI quad with half-extents w and h taken directly rather than from sprite_size, and alpha
		/// forced to a.
		/// </summary>
		public void DrawQuadUI(Vector2 position, float w, float h, Color color, float a, int tex_index, bool flip = false)
		{
			if(this.quadIndex < numTotalQuads)
			{
				color.a = a;
				
				int index = this.quadIndex * 4;
				vertices[index].x =  position.x - w;
				vertices[index+1].x =  position.x - w;
				vertices[index+2].x =  position.x + w;
				vertices[index+3].x =  position.x + w;
				
				vertices[index].y =  -position.y - h;
				vertices[index+1].y = -position.y + h;
				vertices[index+2].y =  -position.y + h;
				vertices[index+3].y =  -position.y - h;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = color;

				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				// flip swaps the V coordinates of upper and lower vertices, mirroring the sprite
				// vertically; U stays as in the unflipped case.
				if(flip)
				{
					//HAVE TO REVERSE MANUALLY IN UV
					UVs[index].y = cur_atlas.left_top[tex_index].y;
					UVs[index+1].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index+2].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index+3].y = cur_atlas.left_top[tex_index].y;
				}
				else
				{
					UVs[index + 2].y = cur_atlas.left_top[tex_index].y;
					UVs[index + 3].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index+1].y = cur_atlas.left_top[tex_index].y;
					
				}
				
				quadIndex++;
			}
		}
		
		/// <summary>
		/// UI quad with a horizontal colour gradient: color on the left edge, color2 on the right,
		/// both with alpha a.
		/// </summary>
		public void DrawQuadUI2Color(Vector2 position, float w, float h, Color color, Color color2, float a, int tex_index)
		{

			if(this.quadIndex < numTotalQuads)
			{
				color.a = a;
				color2.a = a;
				
				int index = this.quadIndex * 4;
				vertices[index].x =  position.x - w;
				vertices[index+1].x =  position.x - w;
				vertices[index+2].x =  position.x + w;
				vertices[index+3].x =  position.x + w;
				
				vertices[index].y =  -position.y - h;
				vertices[index+1].y = -position.y + h;
				vertices[index+2].y =  -position.y + h;
				vertices[index+3].y =  -position.y - h;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				// Vertices 0 and 1 form the left edge and 2 and 3 the right, so the interpolation
				// runs left to right before any rotation.
				colors[index] = colors[index+1] = color;
				colors[index + 2] = colors[index + 3] = color2;

				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				UVs[index + 2].y = cur_atlas.left_top[tex_index].y;
				UVs[index + 3].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
			}
		}
		
		/// <summary>
		/// Rotated UI quad taking half-extents directly, with alpha a and the unflipped UV mapping.
		/// </summary>
		public void DrawQuadUIRotated(Vector2 position, float w, float h, float rotation, Color color, float a, int tex_index)
		{
			if(this.quadIndex < numTotalQuads)
			{
					//DO MATH IN 32 BIT FLOAT 
				float sin = Mathf.Sin(rotation);
				float cos = Mathf.Cos(rotation);
				
				color.a = a;
				
				int index = this.quadIndex * 4;
				vertices[index].x =  position.x - cos * w - sin * h;
				vertices[index+1].x = position.x - cos * w + sin * h;
				vertices[index+2].x =  position.x + cos * w + sin * h;
				vertices[index+3].x =  position.x + cos * w - sin * h;
				
				vertices[index].y =  -position.y - cos * h + sin * w;
				vertices[index+1].y = -position.y + cos * h + sin * w;
				vertices[index+2].y =  -position.y + cos * h - sin * w;
				vertices[index+3].y =  -position.y - cos * h - sin * w;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = color;

				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
					UVs[index + 2].y = cur_atlas.left_top[tex_index].y;
					UVs[index + 3].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
			}
		}
		
		/// <summary>
		/// Same geometry as DrawQuadUIRotated, but with the flipped V mapping of DrawQuadUI's flip
		/// branch.
		/// </summary>
		public void DrawQuadUIRotatedFlip(Vector2 position, float w, float h, float rotation, Color color, float a, int tex_index)
		{
			if(this.quadIndex < numTotalQuads)
			{
					//DO MATH IN 32 BIT FLOAT 
				float sin = Mathf.Sin(rotation);
				float cos = Mathf.Cos(rotation);
				
				color.a = a;
				
				int index = this.quadIndex * 4;
				vertices[index].x =  position.x - cos * w - sin * h;
				vertices[index+1].x = position.x - cos * w + sin * h;
				vertices[index+2].x =  position.x + cos * w + sin * h;
				vertices[index+3].x =  position.x + cos * w - sin * h;
				
				vertices[index].y =  -position.y - cos * h + sin * w;
				vertices[index+1].y = -position.y + cos * h + sin * w;
				vertices[index+2].y =  -position.y + cos * h - sin * w;
				vertices[index+3].y =  -position.y - cos * h - sin * w;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = color;

				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
					// Upper and lower V values are swapped against the unflipped mapping, turning
					// the sprite upside down within the rotated quad.
					UVs[index].y = cur_atlas.left_top[tex_index].y;
					UVs[index+1].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index+2].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index+3].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
			}
		}
		
		/// <summary>
		/// Draws a bar from three quads: two w-wide caps of depth h at either end of a middle
		/// section height long. The sprite is cut at its V midpoint so stretching height does not
		/// distort the caps.
		/// </summary>
		public void DrawQuadBarVertical(Vector2 position, float w, float h, float height, Color c, int tex_index)
		{
			// Shifts by half the middle length so the middle section is centred on the original
			// position. With position.y 0 and height 10, the middle covers caller y -5 to 5.
			position.y += height * 0.5f;
			
			Vector2 scale = new Vector2(w,h);
		
			
			//draw 3 quads to make a system
			if(this.quadIndex < numTotalQuads - 2)
			{					
				//FIRST TOP QUAD
				int index = this.quadIndex * 4;
				// All three pieces span position.x ± w, so the bar is 2w wide and height + 2h long
				// overall.
				vertices[index].x =  position.x - scale.x;
				vertices[index+1].x = position.x - scale.x;
				vertices[index+2].x =  position.x + scale.x;
				vertices[index+3].x =  position.x + scale.x;
				
				// First piece spans mesh y from -position.y - h to -position.y. It lies at the
				// larger caller y end of the middle section, just beyond it.
				vertices[index].y =  -position.y - scale.y;
				vertices[index+1].y = -position.y + 0;
				vertices[index+2].y =  -position.y + 0;
				vertices[index+3].y =  -position.y - scale.y;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;

				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				// This cap maps the half of the sprite between right_bottom.y and the V midpoint.
				// Vertices 0 and 3 touch right_bottom.y, while 1 and 2 touch the midpoint next to
				// the middle section.
				UVs[index + 2].y = (cur_atlas.left_top[tex_index].y +  cur_atlas.right_bottom[tex_index].y) *0.5f;
				UVs[index + 3].y =  cur_atlas.right_bottom[tex_index].y;
				UVs[index].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+1].y = UVs[index+2].y;
				
				quadIndex++;
				
				
				//SECOND MIDDLE QUAD
				index = this.quadIndex * 4;
				vertices[index].x =  position.x - scale.x;
				vertices[index+1].x = position.x - scale.x;
				vertices[index+2].x =  position.x + scale.x;
				vertices[index+3].x =  position.x + scale.x;
				
				//0 TO HEIGHT instead of -height
				vertices[index].y =  -position.y;
				// Middle piece covers mesh y from -position.y up to -position.y + height, joining
				// the first cap's edge without a gap.
				vertices[index+1].y = -position.y + height;
				vertices[index+2].y =  -position.y + height;
				vertices[index+3].y =  -position.y;

				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;

				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				
				// Every vertex samples the same midpoint V, so one texel row is stretched over the
				// whole middle length.
				UVs[index + 2].y = (cur_atlas.left_top[tex_index].y +  cur_atlas.right_bottom[tex_index].y) *0.5f;
				UVs[index + 3].y = UVs[index + 2].y;
				UVs[index].y =  UVs[index + 2].y;
				UVs[index+1].y = UVs[index + 2].y;
				quadIndex++;
				
				//third BOTTOM QUAD
				
				index = this.quadIndex * 4;
				vertices[index].x =  position.x - scale.x;
				vertices[index+1].x = position.x - scale.x;
				vertices[index+2].x =  position.x + scale.x;
				vertices[index+3].x =  position.x + scale.x;
				
				// Last piece starts where the middle ends and extends h further, on the opposite
				// end from the first cap.
				vertices[index].y =  -position.y + height;
				vertices[index+1].y = -position.y + height + scale.y;
				vertices[index+2].y =  -position.y + height + scale.y;
				vertices[index+3].y =  -position.y + height;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;

				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				// Maps the other sprite half, from the midpoint to left_top.y. Together with the
				// first cap this covers the whole sprite once.
				UVs[index + 2].y = cur_atlas.left_top[tex_index].y;
				UVs[index + 3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) *0.5f;
				UVs[index].y = UVs[index + 3].y;
				UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
			
			}
			

		}
		
		/// <summary>
		/// Horizontal bar for UI: alpha a replaces c's own, and the caps are as wide as the
		/// half-height h. width is the stretched middle length.
		/// </summary>
		public void DrawQuadBarUI(Vector2 position, float h, float width, Color c, float a, int tex_index)
		{
			c.a = a;
			// Passing h for both w and h gives square-proportioned cap pieces, each h wide and 2h
			// tall.
			this.DrawQuadBarHorizontal(position, h, h, width, c, tex_index);
		}
		
		/// <summary>
		/// Horizontal counterpart of DrawQuadBarVertical: a w-wide left cap, a middle section
		/// middle long, and a w-wide right cap, all 2h tall. The sprite is cut at its U midpoint.
		/// </summary>
		public void DrawQuadBarHorizontal(Vector2 position, float w, float h, float middle, Color c, int tex_index, bool flip = false)
		{
			// Centres the middle section on position.x. With position.x 0, middle 20 and w 4, the
			// pieces cover -14 to -10, -10 to 10 and 10 to 14.
			position.x = position.x - middle * 0.5f;
			//draw 3 quads to make a system
			if(this.quadIndex < numTotalQuads - 2)
			{					
				//FIRST LEFT QUAD
				int index = this.quadIndex * 4;
				// Left cap ends exactly where the middle begins, at the shifted position.x.
				vertices[index].x =  position.x - w;
				vertices[index+1].x =  position.x - w;
				vertices[index+2].x =  position.x + 0;
				vertices[index+3].x =  position.x + 0;
				
				vertices[index].y =  -position.y - h;
				vertices[index+1].y = -position.y + h;
				vertices[index+2].y =  -position.y + h;
				vertices[index+3].y =  -position.y - h;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;

				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				// Left cap samples the left half of the sprite, from left_top.x to the U midpoint.
				UVs[index+2].x = UVs[index+3].x = (cur_atlas.left_top[tex_index].x +  cur_atlas.right_bottom[tex_index].x) *0.5f;
				
				if(flip)
				{
					//flip the uvs coordinates.
					UVs[index].y = cur_atlas.left_top[tex_index].y;
					UVs[index+1].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index+2].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index+3].y = cur_atlas.left_top[tex_index].y;
				}
				else
				{
					UVs[index + 2].y = cur_atlas.left_top[tex_index].y;
					UVs[index + 3].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index].y =  cur_atlas.right_bottom[tex_index].y;
					UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				}
				
				quadIndex++;
				
				
				//SECOND MIDDLE QUAD
				index = this.quadIndex * 4;
				// Middle piece spans from the shifted position.x to that plus middle.
				vertices[index].x =  position.x + 0;
				vertices[index+1].x = position.x + 0;
				vertices[index+2].x =  position.x + middle;
				vertices[index+3].x =  position.x + middle;
				
				vertices[index].y =  -position.y - h;
				vertices[index+1].y = -position.y + h;
				vertices[index+2].y =  -position.y + h;
				vertices[index+3].y =  -position.y - h;

				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;

				// All four U values sit at the midpoint, so one texel column is stretched across
				// the middle. The V values still follow flip.
				UVs[index+3].x = UVs[index+2].x = UVs[index+1].x = UVs[index].x = (cur_atlas.left_top[tex_index].x +  cur_atlas.right_bottom[tex_index].x) *0.5f;
				
				if(flip)
				{
					//flip the uvs coordinates.
					UVs[index].y = cur_atlas.left_top[tex_index].y;
					UVs[index+1].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index+2].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index+3].y = cur_atlas.left_top[tex_index].y;
				}
				else
				{
					UVs[index + 2].y = cur_atlas.left_top[tex_index].y;
					UVs[index + 3].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index].y =  cur_atlas.right_bottom[tex_index].y;
					UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				}
				
				quadIndex++;
				
				//THIRD RIGHT QUAD
				index = this.quadIndex * 4;
				// Right cap begins where the middle ends and extends w further.
				vertices[index].x =  position.x+middle;
				vertices[index+1].x = position.x+middle;
				vertices[index+2].x =  position.x + middle + w;
				vertices[index+3].x =  position.x + middle + w;
				
				vertices[index].y =  -position.y - h;
				vertices[index+1].y = -position.y + h;
				vertices[index+2].y =  -position.y + h;
				vertices[index+3].y =  -position.y - h;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = this.z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;

				// Right cap samples the right half of the sprite, from the U midpoint to
				// right_bottom.x.
				UVs[index].x = UVs[index+1].x = (cur_atlas.left_top[tex_index].x +  cur_atlas.right_bottom[tex_index].x) *0.5f;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				if(flip)
				{
					//flip the uvs coordinates.
					UVs[index].y = cur_atlas.left_top[tex_index].y;
					UVs[index+1].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index+2].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index+3].y = cur_atlas.left_top[tex_index].y;
				}
				else
				{
					UVs[index + 2].y = cur_atlas.left_top[tex_index].y;
					UVs[index + 3].y = cur_atlas.right_bottom[tex_index].y;
					UVs[index].y =  cur_atlas.right_bottom[tex_index].y;
					UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				}
				
				// Three slots are consumed together, matching the numTotalQuads - 2 check, so a
				// bar is drawn either whole or not at all.
				quadIndex++;
			
			}
			

		}

	}
	
}
