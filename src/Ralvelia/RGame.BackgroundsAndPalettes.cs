/*
 * Builds the shared background look: six methods each emit one burst of background particles into
 * particle_bg1, and three methods load, decode and apply colour palettes. LoadPalettes parses the
 * "palettes" text resource into the palettes array. SetPalette copies one entry into cp, derives
 * the cached camera, block and UI colours from it, and swaps materials and screen settings. The
 * particle methods read cp's background hues, saturation and bg_fx_bri on every call. So
 * LoadPalettes must run before SetPalette, and a palette must be set before any particle method
 * runs. ParseColor is a standalone helper that turns comma-separated 0–255 integers into a Color.
 */
using UnityEngine;
using System.IO;
using System.Globalization;

namespace Ralvelia
{
	public partial class RGame
	{

		/// <summary>
		/// Emits a BOX-shaped, BILINEAR burst at the origin with the GRADIENT_UP texture, tinted
		/// from the active palette's two background hues.
		/// </summary>
		public void CreateBackgroundParticle2()
		{
			RPEmitter emitter = new RPEmitter();

			// Each colour gets its own brightness jitter of 0 to 0.1 above bg_fx_bri, so with
			// bg_fx_bri 0.3 the two colours land anywhere from 0.3 to 0.4 independently.
			emitter.color1 = HSBColor.ConvertToColor(cp.bg_hue1,cp.bg_sat,cp.bg_fx_bri + UnityEngine.Random.Range(0f,0.1f));
			emitter.color2 = HSBColor.ConvertToColor(cp.bg_hue2,cp.bg_sat,cp.bg_fx_bri + UnityEngine.Random.Range(0f,0.1f));
			emitter.color_fade_speed = 0;
			
			emitter.color_randomize = false;
			
			emitter.emit_angle = 180;
			// Low-power mode trims the burst from 3 particles to 2.
			emitter.emit_count = (game_manager.low_power)?2:3;
			
			emitter.emit_shape = ParticleEmitShape.BOX;
			emitter.emit_pattern = ParticleEmitPattern.BILINEAR;
			emitter.shape_scale = new Vector2(290,350);
			emitter.alpha1 = 0;
			emitter.alpha2 = 0.05f;
			emitter.decay1 = -0.4f;
			emitter.decay2 = -0.3f;
			
			emitter.dual_fade = -1f;
			
			emitter.start_scale1 = new Vector2(25,50);
			emitter.start_scale2 = new Vector2(30,60);
			
			emitter.growth1 = new Vector2(-0.14f,-0.01f);
			emitter.growth2 = new Vector2(-0.17f,-0.01f);
			
			emitter.start_speed1 = 0.5f;
			emitter.start_speed2 = 1.5f;
			emitter.rot_offset1 = 180f;
			emitter.rot_offset2 = 180f;
			emitter.rot_speed1 = 0;
			emitter.rot_speed2 = 0;
			
			// Friction is drawn once per call, so every particle emitted by this call shares the
			// same value in the 0.005–0.02 range.
			emitter.friction = UnityEngine.Random.Range(0.005f,0.02f);
			
			emitter.tex = AtlasIndex0.GRADIENT_UP;
			particle_bg1.EmitParticles(Vector2.zero,emitter);
		}

		/// <summary>
		/// Emits a small GLOW4 burst from just above the origin, with a nearly upward emit angle
		/// and per-call colour jitter.
		/// </summary>
		public void CreateBackgroundParticle3()
		{
			RPEmitter emitter = new RPEmitter();

			emitter.color1 = HSBColor.ConvertToColor(cp.bg_hue1,cp.bg_sat,cp.bg_fx_bri + UnityEngine.Random.Range(0f,0.1f));
			emitter.color2 = HSBColor.ConvertToColor(cp.bg_hue2,cp.bg_sat,cp.bg_fx_bri + UnityEngine.Random.Range(0f,0.1f));
			// The end colours use the unjittered bg_fx_bri, so a start colour jittered up to 0.1
			// brighter ends at the plain palette brightness.
			emitter.color1_end = HSBColor.ConvertToColor(cp.bg_hue1,cp.bg_sat,cp.bg_fx_bri);
			emitter.color2_end = HSBColor.ConvertToColor(cp.bg_hue2,cp.bg_sat,cp.bg_fx_bri);
			emitter.color_fade_speed = 0;
			
			emitter.color_randomize = true;
			
			// The angle varies by up to 5 either side of 0 on each call.
			emitter.emit_angle = UnityEngine.Random.Range(-5f,5f);
			emitter.emit_count = (game_manager.low_power)?2:3;
			
			emitter.emit_shape = ParticleEmitShape.BOX;
			emitter.emit_pattern = ParticleEmitPattern.LINEAR;
			emitter.shape_scale = new Vector2(300,400);
			emitter.alpha1 = 0;
			emitter.alpha2 = 0;
			emitter.decay1 = -0.35f;
			emitter.decay2 = -0.3f;
			
			emitter.dual_fade = 0.9f;
			
			emitter.start_scale1 = new Vector2(8,8);
			emitter.start_scale2 = new Vector2(12,12);
			
			emitter.growth1 = new Vector2(0,0);
			emitter.growth2 = new Vector2(0,0);
			
			emitter.start_speed1 = 0.2f;
			emitter.start_speed2 = 1.2f;
			emitter.rot_offset1 = 0;
			emitter.rot_offset2 = 0;
			emitter.rot_speed1 = 0;
			emitter.rot_speed2 = 0;
			
			emitter.friction = 0.0f;
			
			emitter.tex = AtlasIndex0.GLOW4;
			
			// Vector2.up*50 is (0,50), so this burst starts 50 units above the centre used by
			// CreateBackgroundParticle2.
			particle_bg1.EmitParticles(Vector2.up*50,emitter);
		}

		/// <summary>
		/// Emits a GLOW8 burst slightly below the origin whose end colours are brighter than its
		/// start colours.
		/// </summary>
		public void CreateBackgroundParticle4()
		{
			RPEmitter emitter = new RPEmitter();

			emitter.color1 = HSBColor.ConvertToColor(cp.bg_hue1,cp.bg_sat,cp.bg_fx_bri);
			emitter.color2 = HSBColor.ConvertToColor(cp.bg_hue2,cp.bg_sat,cp.bg_fx_bri);
			// End brightness is bg_fx_bri plus 0.15, so a palette with bg_fx_bri 0.3 runs from 0.3
			// up to 0.45.
			emitter.color1_end = HSBColor.ConvertToColor(cp.bg_hue1,cp.bg_sat,cp.bg_fx_bri + 0.15f);
			emitter.color2_end = HSBColor.ConvertToColor(cp.bg_hue2,cp.bg_sat,cp.bg_fx_bri + 0.15f);
			emitter.color_fade_speed = 0;
			
			emitter.color_randomize = true;
			
			// The count is fixed at 2 and ignores game_manager.low_power.
			emitter.emit_count = 2;
			emitter.emit_angle = UnityEngine.Random.Range(170f,190f);
			
			emitter.emit_shape = ParticleEmitShape.BOX;
			emitter.emit_pattern = ParticleEmitPattern.LINEAR;
			emitter.shape_scale = new Vector2(300,420);
			emitter.alpha1 = 0;
			emitter.alpha2 = 0;
			emitter.decay1 = -0.25f;
			emitter.decay2 = -0.2f;
			
			emitter.dual_fade = 0.8f;
			
			emitter.start_scale1 = new Vector2(4,4);
			emitter.start_scale2 = new Vector2(5,5);
			
			emitter.growth1 = new Vector2(0,0);
			emitter.growth2 = new Vector2(0,0);
			
			
			emitter.start_speed1 = 0.2f;
			emitter.start_speed2 = 1.0f;
			emitter.rot_offset1 = 0;
			emitter.rot_offset2 = 0;
			emitter.rot_speed1 = 0;
			emitter.rot_speed2 = 0;
			
			emitter.friction = 0.005f;
			
			emitter.tex = AtlasIndex0.GLOW8;
			
			// Vector2.up*-20 is (0,-20).
			particle_bg1.EmitParticles(Vector2.up*-20,emitter);
		}


		/// <summary>
		/// Emits a GLOW1 burst at the origin from a narrow box 50 wide and 400 tall, with an emit
		/// angle and rotation offset of 90.
		/// </summary>
		public void CreateBackgroundParticle5()
		{
			RPEmitter emitter = new RPEmitter();

			emitter.color1 = HSBColor.ConvertToColor(cp.bg_hue1,cp.bg_sat,cp.bg_fx_bri + UnityEngine.Random.Range(0f,0.1f));
			emitter.color2 = HSBColor.ConvertToColor(cp.bg_hue2,cp.bg_sat,cp.bg_fx_bri + UnityEngine.Random.Range(0f,0.1f));
			emitter.color_fade_speed = 0;
			
			emitter.color_randomize = false;
			
			// Fixed at 2 particles regardless of low_power.
			emitter.emit_count = 2;
			emitter.emit_angle = 90;
			
			emitter.emit_shape = ParticleEmitShape.BOX;
			emitter.emit_pattern = ParticleEmitPattern.BILINEAR;
			
			emitter.shape_scale = new Vector2(50,400);
			emitter.alpha1 = 0;
			emitter.alpha2 = 0;
			emitter.decay1 = -0.45f;
			emitter.decay2 = -0.4f;
			
			emitter.dual_fade = 0.6f;
			
			// The x scale is far larger than the y scale, and growth1/growth2 below only add to x.
			emitter.start_scale1 = new Vector2(120,1.5f);
			emitter.start_scale2 = new Vector2(150,2.5f);
			
			emitter.growth1 = new Vector2(1,0);
			emitter.growth2 = new Vector2(2,0);
			
			emitter.start_speed1 = 0.5f;
			emitter.start_speed2 = 2;
			emitter.rot_offset1 = 90;
			emitter.rot_offset2 = 90;
			emitter.rot_speed1 = 0;
			emitter.rot_speed2 = 0;
			
			emitter.friction = 0.02f;
			
			emitter.tex = AtlasIndex0.GLOW1;
			particle_bg1.EmitParticles(Vector2.zero,emitter);
		}

		/// <summary>
		/// Emits a GLOW7 burst at the origin with higher start speeds than the earlier methods.
		/// </summary>
		public void CreateBackgroundParticle6()
		{
			RPEmitter emitter = new RPEmitter();

			emitter.color1 = HSBColor.ConvertToColor(cp.bg_hue1,cp.bg_sat,cp.bg_fx_bri + UnityEngine.Random.Range(0f,0.1f));
			emitter.color2 = HSBColor.ConvertToColor(cp.bg_hue2,cp.bg_sat,cp.bg_fx_bri + UnityEngine.Random.Range(0f,0.1f));
			emitter.color_fade_speed = 0;
			
			emitter.color_randomize = false;
			
			// 5 particles normally, 4 in low-power mode.
			emitter.emit_count = (game_manager.low_power)?4:5;
			// The angle is drawn per call between 43 and 47.
			emitter.emit_angle = UnityEngine.Random.Range(43f,47f);
			
			emitter.emit_shape = ParticleEmitShape.BOX;
			emitter.emit_pattern = ParticleEmitPattern.BILINEAR;
			
			emitter.shape_scale = new Vector2(150,400);
			emitter.alpha1 = 0;
			emitter.alpha2 = 0;
			emitter.decay1 = -0.65f;
			emitter.decay2 = -0.6f;
			
			emitter.dual_fade = 0.8f;
			
			emitter.start_scale1 = new Vector2(70,3);
			emitter.start_scale2 = new Vector2(100,4);
			
			emitter.growth1 = new Vector2(0.5f,0);
			emitter.growth2 = new Vector2(1,0);
			
			emitter.start_speed1 = 5;
			emitter.start_speed2 = 8;
			emitter.rot_offset1 = 90;
			emitter.rot_offset2 = 90;
			emitter.rot_speed1 = 0;
			emitter.rot_speed2 = 0;
			
			emitter.friction = 0.01f;
			
			emitter.tex = AtlasIndex0.GLOW7;
			particle_bg1.EmitParticles(Vector2.zero,emitter);
		}

		/// <summary>
		/// Emits a STREAK1 burst from an offset corner point, angled between 223 and 227, with
		/// colours that move toward a brighter end colour.
		/// </summary>
		public void CreateBackgroundParticle7()
		{
			RPEmitter emitter = new RPEmitter();

			emitter.color1 = HSBColor.ConvertToColor(cp.bg_hue1,cp.bg_sat,cp.bg_fx_bri + UnityEngine.Random.Range(0f,0.1f));
			emitter.color2 = HSBColor.ConvertToColor(cp.bg_hue2,cp.bg_sat,cp.bg_fx_bri + UnityEngine.Random.Range(0f,0.1f));
			// End brightness is bg_fx_bri scaled by 1.1 rather than offset, so 0.3 becomes 0.33
			// and 0.5 becomes 0.55.
			emitter.color1_end = HSBColor.ConvertToColor(cp.bg_hue1,cp.bg_sat,cp.bg_fx_bri*1.1f);
			emitter.color2_end = HSBColor.ConvertToColor(cp.bg_hue2,cp.bg_sat,cp.bg_fx_bri*1.1f);
			// Of the six emitter methods, this is the only one with a nonzero color_fade_speed.
			emitter.color_fade_speed = 0.5f;
			
			emitter.color_randomize = false;
			
			emitter.emit_count = (game_manager.low_power)?4:5;
			emitter.emit_angle = UnityEngine.Random.Range(223f,227f);
			
			emitter.emit_shape = ParticleEmitShape.BOX;
			emitter.emit_pattern = ParticleEmitPattern.LINEAR;
			emitter.shape_scale = new Vector2(280,420);
			
			emitter.alpha1 = 0;
			emitter.alpha2 = 0;
			emitter.decay1 = -0.55f;
			emitter.decay2 = -0.4f;
			
			emitter.dual_fade = 0.55f;
			
			emitter.start_scale1 = new Vector2(8,60);
			emitter.start_scale2 = new Vector2(12,80);
			
			emitter.growth1 = new Vector2(0,0.5f);
			emitter.growth2 = new Vector2(0,1);
			
			emitter.start_speed1 = 5;
			emitter.start_speed2 = 8;
			emitter.rot_offset1 = 178;
			emitter.rot_offset2 = 182;
			emitter.rot_speed1 = 0;
			emitter.rot_speed2 = 0;
			
			emitter.friction = 0.01f;
			
			emitter.tex = AtlasIndex0.STREAK1;
			// The origin is (220,-220), offset both right and down from the centre.
			particle_bg1.EmitParticles(Vector2.up*-220+Vector2.right*220,emitter);
		}
		/// <summary>
		/// Reads the palette text resource into palettes and returns true on success, or false with
		/// a log line if the asset is missing, the header lacks PALETTE_ID, or any exception is
		/// thrown while parsing. The expected layout is an ID line, then a count line, then for
		/// each palette a run of key;value lines ending with a line equal to PALETTE_END.
		/// </summary>
		public bool
		LoadPalettes()
		{
			string path = "palettes";
			// Resources.Load takes a path relative to a Resources folder, without the file
			// extension.
			var info = Resources.Load(path, typeof(TextAsset)) as TextAsset;

			if (info == null)
			{
				Debug.Log("PALETTE DATA NOT FOUND");
				return false;
			}

			var reader = new StringReader(info.text);


			if (reader == null)
			{
				Debug.Log("PALETTE DATA NOT READABLE");
				return false;
			}
			var id_line = reader.ReadLine();
			// The ID only has to appear somewhere in the first line, not match it exactly.
			if(!id_line.Contains(PALETTE_ID))
			{
				Debug.Log("PALETTE ID NOT PRESENT:");
				return false;
			}
			
			string s;

			//reused for all palette config entries
			string[] entry;

			
			try
			{
				

				var line = reader.ReadLine();

				// num_palettes and palettes are replaced before any palette is parsed, so a
				// failure later leaves the new array with null slots from the failing index on.
				num_palettes = int.Parse(line);

				palettes = new Palette[num_palettes];

			
				for(int i =0;i<num_palettes;++i)
				{
					Palette p = new Palette();


			
					// The end marker must match the whole line exactly. If the text runs out
					// first, ReadLine returns null, the Split below throws, and the catch returns
					// false.
					while((s=reader.ReadLine()) != PALETTE_END)
					{
						// entry[0] is the key and entry[1] the value. A line with no ';' throws
						// IndexOutOfRangeException, which aborts the load, and any fields after
						// the second are ignored.
						entry = s.Split(new char[]{';'});
						
						// Keys not listed here fall through and are ignored. A repeated key
						// overwrites the earlier value.
						switch(entry[0])
						{
							// Palette header lines are accepted and do nothing.
							case "PALETTE":
							break;
							
							
							case "name":
								p.name = entry[1];
							break;
							case "preview":
								p.preview_idx = int.Parse(entry[1]);
							break;

							case "invert_clock":
								// The value is lowercased first, so "True" and "TRUE" also count.
								// Any other text gives false.
								p.invert_clock = RUtility.StringStartsWith(entry[1].ToLower(), "true");
							break;

							case "additive":
								p.additive = RUtility.StringStartsWith(entry[1].ToLower(), "true");
							break;

							case "swirl_hue1":
								// The file's decimals use '.', so they are read in the invariant
								// culture whatever the device's; a throw here aborts the whole load.
								p.swirl_hue1 = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "swirl_hue2":
								p.swirl_hue2 = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "swirl_sat":
								p.swirl_sat = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "swirl_bri":
								p.swirl_bri = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "ui_hue1":
								p.ui_hue1 = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;
							case "ui_hue1a":
								p.ui_hue1a = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;


							case "ui_hue_center":
								p.ui_hue_center = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "ui_hue2a":
								p.ui_hue2a = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;
							case "ui_hue2":
								p.ui_hue2 = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;
							
							case "ui_sat_hi":
								p.ui_sat_hi = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "ui_sat_lo":
								p.ui_sat_lo = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;
							
							
							case "ui_bri_hi":
								p.ui_bri_hi = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;
							case "ui_bri_lo":
								p.ui_bri_lo = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;
							case "ui_flicker":
								p.ui_flicker = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;



							case "bg_bri1":
								p.bg_bri1 = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;
							case "bg_bri2":
								p.bg_bri2 = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "bg_hue1":
								p.bg_hue1 = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;
							case "bg_hue2":
								p.bg_hue2 = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;
							case "bg_sat":
								p.bg_sat = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "bg_fx_bri":
								p.bg_fx_bri = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							// File keys block_hue1–4 fill indices 0–3 and block_bri1–5 fill
							// indices 0–4. SetPalette sets block_hue[4] from ui_hue_center.
							case "block_hue1":
								p.block_hue[0] = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "block_hue2":
								p.block_hue[1] = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "block_hue3":
								p.block_hue[2] = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "block_hue4":
								p.block_hue[3] = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "block_bri1":
								p.block_bri_mod[0] = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "block_bri2":
								p.block_bri_mod[1] = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "block_bri3":
								p.block_bri_mod[2] = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "block_bri4":
								p.block_bri_mod[3] = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;
							

							case "block_bri5":
								p.block_bri_mod[4] = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "block_sat":
								p.block_sat = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "block_bri":
								p.block_bri = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "block_alpha":
								p.block_alpha = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "block_flash":
								p.block_flash = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "inner_bri":
								p.inner_bri = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;
							case "inner_sat":
								p.inner_sat = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "gray_bri":
								p.gray_bri = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "gray_flash":
								p.gray_flash = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "bomb_bri":
								p.bomb_bri = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;

							case "blind_bri":
								p.blind_bri = float.Parse(entry[1], CultureInfo.InvariantCulture);
							break;
							


							case "tex_inner":
								// Index 0 selects BOX_CORNER2 and leaves inner_sz at whatever the
								// new Palette holds. Indices 1–4 set both the texture and
								// inner_sz. Any other number keeps the parsed index but leaves
								// tex_inner unchanged.
								p.tex_inner_idx = int.Parse(entry[1]);
								switch(p.tex_inner_idx)
								{
									case 0:
										p.tex_inner = AtlasIndex0.BOX_CORNER2;
									break;

									case 1:
										p.tex_inner = AtlasIndex0.BLOCK_GRADIENT1;
										p.inner_sz = 0.8f;
									break;
									case 2:
										p.tex_inner = AtlasIndex0.BLOCK_OUTLINE2A;
										p.inner_sz = 0.8f;
									break;

									case 3:
										p.tex_inner = AtlasIndex0.BOX_GLOW2;
										p.inner_sz = 0.95f;
									break;
									case 4:
										p.tex_inner = AtlasIndex0.BOX_OUTERGLOW1;
										p.inner_sz = 0.95f;
									break;
								}
							break;
							


						}
					}


					// A palette is stored only after its end marker is read, so the slot of a
					// palette whose parsing fails stays null.
					palettes[i] = p;
				}

				Debug.Log("FINISHED LOADING PALETTES: "+num_palettes);
				return true;
			}
			catch
			{
				// The bare catch takes every exception from the try, including parse and
				// null-reference failures, and reports them all with one message.
				Debug.Log("EXCEPTION ERROR LOADING PALETTES");
				return false;
			}

		}
		/// <summary>
		/// Converts "r,g,b" or "r,g,b,a" integer text into a Color by dividing each channel by 255.
		/// For example, "255,128,0" gives (1, about 0.502, 0, 1).
		/// </summary>
		public Color ParseColor(string color_string)
		{
			var elements = color_string.Split(new char[]{','});
			if(elements.Length<3)
			{
				Debug.Log("COLOR PARSING ERROR: "+color_string);
				
				// With fewer than three fields the method logs and returns cyan instead of
				// throwing.
				return Color.cyan;
			}

			Color C = new Color();

			// A field that is not an integer makes int.Parse throw out of this method, because
			// nothing here catches it. Values above 255 produce channels above 1.
			C.r = int.Parse(elements[0])/255f;
			C.g = int.Parse(elements[1])/255f;
			C.b = int.Parse(elements[2])/255f;
			// Alpha is optional and defaults to fully opaque. A fifth or later field is ignored.
			if(elements.Length >3)
			{
				C.a = int.Parse(elements[3])/255f;
			}
			else
			{
				C.a = 1.0f;
			}
			return C;
		}

		/// <summary>
		/// Makes palette idx active and recomputes every cached colour from it. A temp switch
		/// records the index and a timer but keeps cur_palette_idx, while a normal switch sets
		/// cur_palette_idx and clears any temp state.
		/// </summary>
		public void SetPalette(int idx, bool temp = false)
		{
			// Needs palettes loaded. An out-of-range index only logs and changes nothing.
			if(idx >=0 && idx<palettes.Length)
			{
				
				
				if(temp)
				{
					// The timer is set to 6 alongside the temporary index.
					cp_temp_timer = 6;
					cp_temp_idx = idx;
				}
				else
				{
					cur_palette_idx = idx;
					cp_temp_timer = 0;
					cp_temp_idx = -1;
				}
				// The background particle methods read cp from here on.
				cp = palettes[idx];


				//background
				C_bg_cam = HSBColor.ConvertToColor(cp.bg_hue1,cp.bg_sat,cp.bg_bri1);
				// The camera clears to the first background hue at bg_bri1, while the background
				// image colour below uses the second hue at bg_bri2.
				game_manager.main_camera.camera.backgroundColor = C_bg_cam;

				//color for background image
				C_bg_image = HSBColor.ConvertToColor(cp.bg_hue2,cp.bg_sat,cp.bg_bri2);


				
				// Each block colour's brightness is block_bri scaled by its own modifier, so
				// block_bri 0.8 with a modifier of 1.1 gives 0.88.
				C_block[0] = HSBColor.ConvertToColor(cp.block_hue[0],cp.block_sat,cp.block_bri*cp.block_bri_mod[0]);
				C_block[1] = HSBColor.ConvertToColor(cp.block_hue[1],cp.block_sat,cp.block_bri*cp.block_bri_mod[1]);
				C_block[2] = HSBColor.ConvertToColor(cp.block_hue[2],cp.block_sat,cp.block_bri*cp.block_bri_mod[2]);
				C_block[3] = HSBColor.ConvertToColor(cp.block_hue[3],cp.block_sat,cp.block_bri*cp.block_bri_mod[3]);
				
				// The fifth block hue is not read from the file. It is copied from ui_hue_center
				// into the palette's block_hue array here.
				cp.block_hue[4] = cp.ui_hue_center;

				// The fifth block colour uses a fixed saturation of 0.2 and gray_bri instead of
				// block_bri. With gray_bri 0.5 and a modifier of 1.2 its brightness is 0.6.
				C_block[4] = HSBColor.ConvertToColor(cp.block_hue[4],0.2f,cp.gray_bri*cp.block_bri_mod[4]);
				
				// invert_clock swaps which sat/bri pair feeds the foreground and background
				// colours. Inverted, the foregrounds use the lo values and the backgrounds use the
				// hi values, and otherwise the reverse.
				if(cp.invert_clock)
				{
					C_ui_fg1  = HSBColor.ConvertToColor(cp.ui_hue2,cp.ui_sat_lo,cp.ui_bri_lo-0.05f);
					C_ui_fg2  = HSBColor.ConvertToColor(cp.ui_hue2,cp.ui_sat_lo,cp.ui_bri_lo+0.05f);
					C_ui_fg3  = HSBColor.ConvertToColor(cp.ui_hue2,cp.ui_sat_lo-0.05f,cp.ui_bri_lo+0.15f);

					C_ui_fg1a = HSBColor.ConvertToColor(cp.ui_hue2a,cp.ui_sat_lo,cp.ui_bri_lo-0.05f);
					C_ui_fg2a = HSBColor.ConvertToColor(cp.ui_hue2a,cp.ui_sat_lo,cp.ui_bri_lo+0.05f);
					C_ui_fg3a = HSBColor.ConvertToColor(cp.ui_hue2a,cp.ui_sat_lo-0.05f,cp.ui_bri_lo+0.15f);

					C_ui_bg0 = HSBColor.ConvertToColor(cp.ui_hue1a,cp.ui_sat_hi,cp.ui_bri_hi-0.2f);
					C_ui_bg1 = HSBColor.ConvertToColor(cp.ui_hue1a,cp.ui_sat_hi,cp.ui_bri_hi-0.1f);
					C_ui_bg2 = HSBColor.ConvertToColor(cp.ui_hue1a,cp.ui_sat_hi,cp.ui_bri_hi);
					
					C_ui_bg0a = HSBColor.ConvertToColor(cp.ui_hue2a,cp.ui_sat_hi,cp.ui_bri_hi-0.2f);
					C_ui_bg1a = HSBColor.ConvertToColor(cp.ui_hue2a,cp.ui_sat_hi,cp.ui_bri_hi-0.1f);
					C_ui_bg2a = HSBColor.ConvertToColor(cp.ui_hue2a,cp.ui_sat_hi,cp.ui_bri_hi);
					
					
					
					
					
					
				}
				else
				{
					
					
					// The foreground steps are -0.05, +0.05 and +0.15 brightness, with fg3 also
					// 0.05 less saturated. ui_bri_hi 0.8 gives 0.75, 0.85 and 0.95.
					C_ui_fg1  = HSBColor.ConvertToColor(cp.ui_hue2,cp.ui_sat_hi,cp.ui_bri_hi-0.05f);
					C_ui_fg2  = HSBColor.ConvertToColor(cp.ui_hue2,cp.ui_sat_hi,cp.ui_bri_hi+0.05f);
					C_ui_fg3  = HSBColor.ConvertToColor(cp.ui_hue2,cp.ui_sat_hi-0.05f,cp.ui_bri_hi+0.15f);
					
					C_ui_fg1a = HSBColor.ConvertToColor(cp.ui_hue2a,cp.ui_sat_hi,cp.ui_bri_hi-0.05f);
					C_ui_fg2a = HSBColor.ConvertToColor(cp.ui_hue2a,cp.ui_sat_hi,cp.ui_bri_hi+0.05f);
					C_ui_fg3a = HSBColor.ConvertToColor(cp.ui_hue2a,cp.ui_sat_hi-0.05f,cp.ui_bri_hi+0.15f);
					
					// The background steps are -0.2, -0.1 and 0 brightness, so ui_bri_lo 0.4 gives
					// 0.2, 0.3 and 0.4.
					C_ui_bg0 = HSBColor.ConvertToColor(cp.ui_hue1a,cp.ui_sat_lo,cp.ui_bri_lo-0.2f);
					C_ui_bg1 = HSBColor.ConvertToColor(cp.ui_hue1a,cp.ui_sat_lo,cp.ui_bri_lo-0.1f);
					C_ui_bg2 = HSBColor.ConvertToColor(cp.ui_hue1a,cp.ui_sat_lo,cp.ui_bri_lo);
					
					C_ui_bg0a = HSBColor.ConvertToColor(cp.ui_hue2a,cp.ui_sat_lo,cp.ui_bri_lo-0.2f);
					C_ui_bg1a = HSBColor.ConvertToColor(cp.ui_hue2a,cp.ui_sat_lo,cp.ui_bri_lo-0.1f);
					C_ui_bg2a = HSBColor.ConvertToColor(cp.ui_hue2a,cp.ui_sat_lo,cp.ui_bri_lo);
					
					
					
					
					
					
				}

				// Only the BASE_ADD render layer switches material, between the additive and the
				// base material.
				if(cp.additive)
				{
					url[(int)RenderLayers.BASE_ADD].SetMaterial(game_manager.add_material);
				}
				else
				{
					url[(int)RenderLayers.BASE_ADD].SetMaterial(game_manager.base_material);
				}
				
				// sr_settings is indexed by palette index, so it needs at least as many entries as
				// palettes. Only palettes.Length is checked above.
				game_manager.main_camera.SetSRSettings(game_manager.sr_settings[idx]);
			}
			else
			{
				Debug.Log("TRIED TO SET ILLEGAL PATTERN: "+idx);
			}
		}


		/// <summary>
		/// Points the BG render layer at one of game_manager.bg_textures, chosen by the image
		/// value.
		/// </summary>
		public void SetBGPattern(BGImage bg_image)
		{
			// Values without a case leave the current background texture in place. The mapping is
			// not in index order, for example fade_up1 uses index 7.
			switch(bg_image)
			{
				case BGImage.fade_diagonal2:
					url[(int)RenderLayers.BG].SetTexture(game_manager.bg_textures[1]);
				break;

				case BGImage.fade_down1:
					url[(int)RenderLayers.BG].SetTexture(game_manager.bg_textures[2]);
				break;

				case BGImage.fade_side1:
					url[(int)RenderLayers.BG].SetTexture(game_manager.bg_textures[3]);
				break;


				
				case BGImage.fade_up1:
					url[(int)RenderLayers.BG].SetTexture(game_manager.bg_textures[7]);
				break;

				case BGImage.vignette1:
					url[(int)RenderLayers.BG].SetTexture(game_manager.bg_textures[4]);
				break;

				case BGImage.vignette2:
					url[(int)RenderLayers.BG].SetTexture(game_manager.bg_textures[5]);
				break;


			

			}
		}
		
		
	}
	
}
