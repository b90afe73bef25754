/*
 * Builds short particle effects for block events by filling in an RPEmitter and passing it to the
 * particle_fg and particle_bg2 layers. Each method creates one emitter and reuses it for several
 * emissions, reassigning most fields before each EmitParticles call, so a field that is not
 * reassigned carries over from the previous layer. Colors come either from a color the caller
 * passes in or from HSB values built from the shared cp settings, with hue wrapped by % 1.
 * game_manager.low_power lowers some particle counts. The two step methods scale size, opacity or
 * length with an integer step, so a larger step draws a larger effect.
 */
using UnityEngine;

namespace Ralvelia {
	public partial class RGame {
		///////////////////////////////
		// FEATURE EFFECTS
		///////////////////////////////
		public void CreateSpawnEffect(Vector2 pos, Color clr) {
			// One emitter serves three layers. Because Color is a struct, the chained assignment
			// gives color1 and color2 separate copies, so later per-channel nudges to one of them
			// leave the other unchanged.
			RPEmitter e = new RPEmitter();
			e.color1 = e.color2 = clr;
			// The end color is clr scaled by 1 - 2 * ui_flicker, and Color * float scales alpha as
			// well. For example, ui_flicker 0.1 gives 0.8 times every channel of clr.
			e.color1_end = e.color2_end = clr * (1f - cp.ui_flicker * 2);
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			e.emit_count = 1;
			e.emit_shape = ParticleEmitShape.BOX;
			e.emit_pattern = ParticleEmitPattern.LINEAR;
			e.shape_scale = new Vector2(0, 0);
			e.alpha1 = 1f;
			e.alpha2 = 1.2f;
			e.decay1 = 2;
			e.decay2 = 2.5f;
			e.dual_fade = -1;
			e.start_scale1 = new Vector2(34, 34);
			e.start_scale2 = new Vector2(35, 35);
			e.growth1 = new Vector2(0.1f, 0.1f);
			e.growth2 = new Vector2(0.2f, 0.2f);
			e.start_speed1 = 0;
			e.start_speed2 = 0;
			e.rot_offset1 = 0;
			e.rot_offset2 = 0;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0;
			e.tex = AtlasIndex0.BOX_CORNER2;
			// First layer: a single corner sprite placed exactly at pos (shape_scale is zero) on
			// the background layer, with fixed start and end colors.
			particle_bg2.EmitParticles(pos, e);
			// Adds 0 to 0.1 to each RGB channel of color2 only, so the outline layer's two colors
			// differ slightly. These increments stay on the emitter and are still present for the
			// third layer.
			e.color2.r += Random.Range(0, 0.1f);
			e.color2.g += Random.Range(0, 0.1f);
			e.color2.b += Random.Range(0, 0.1f);
			e.color2_end.r += Random.Range(0, 0.1f);
			e.color2_end.g += Random.Range(0, 0.1f);
			e.color2_end.b += Random.Range(0, 0.1f);
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			// The outline layer emits 7 sprites, or 4 in low-power mode, spread bilinearly over a
			// unit box. Growth runs from -1.5 to 0, so they shrink or hold their size from 37 to
			// 40.
			e.emit_count = game_manager.low_power ? 4 : 7;
			e.emit_shape = ParticleEmitShape.BOX;
			e.emit_pattern = ParticleEmitPattern.BILINEAR;
			e.shape_scale = new Vector2(1, 1);
			e.alpha1 = 0.8f;
			e.alpha2 = 0.9f;
			e.decay1 = 1f;
			e.decay2 = 1.2f;
			e.dual_fade = -1;
			e.start_scale1 = new Vector2(37, 37);
			e.start_scale2 = new Vector2(40, 40);
			e.growth1 = new Vector2(-1.5f, -1.5f);
			e.growth2 = new Vector2(0, 0);
			e.start_speed1 = 0;
			e.start_speed2 = 0;
			e.rot_offset1 = 0;
			e.rot_offset2 = 0;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0;
			e.tex = AtlasIndex0.BLOCK_OUTLINE2B;
			particle_fg.EmitParticles(pos, e);
			// Now color1 gets its own nudge, so in the glow layer each of the two colors carries
			// exactly one random offset.
			e.color1.r += Random.Range(0, 0.1f);
			e.color1.g += Random.Range(0, 0.1f);
			e.color1.b += Random.Range(0, 0.1f);
			e.color1_end.r += Random.Range(0, 0.1f);
			e.color1_end.g += Random.Range(0, 0.1f);
			e.color1_end.b += Random.Range(0, 0.1f);
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			e.emit_count = game_manager.low_power ? 1 : 2;
			e.emit_shape = ParticleEmitShape.BOX;
			e.emit_pattern = ParticleEmitPattern.BILINEAR;
			e.shape_scale = new Vector2(0, 0);
			e.alpha1 = 0.8f;
			e.alpha2 = 0.9f;
			e.decay1 = 1.5f;
			e.decay2 = 2.5f;
			e.dual_fade = -1;
			e.start_scale1 = new Vector2(60, 60);
			e.start_scale2 = new Vector2(65, 65);
			e.growth1 = new Vector2(4, 4);
			e.growth2 = new Vector2(5, 5);
			e.start_speed1 = 0;
			e.start_speed2 = 0;
			e.rot_offset1 = 0;
			e.rot_offset2 = 0;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0;
			// Last layer: one or two large glows, 60 to 65, that grow by 4 to 5 on the background
			// layer.
			e.tex = AtlasIndex0.GLOW6;
			particle_bg2.EmitParticles(pos, e);
		}
		/// <summary>
		/// Draws two swirling layers on the edge of a circle scaled by scl: thin streaks in front,
		/// then softer glows behind at a slightly smaller scale. Both layers start at a lower count
		/// in low-power mode.
		/// </summary>
		public void CreatePivotConstantSwirl(Vector2 pos, float scl) {
			RPEmitter e = new RPEmitter();
			// The hue is drawn between ui_hue1a and ui_hue2a and then wrapped by % 1, so 1.15
			// becomes 0.15. Start and end hues are drawn separately, so a particle can shift hue
			// over its life.
			e.color1 = e.color2 = HSBColor.ConvertToColor(Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1, cp.ui_sat_hi, cp.ui_bri_hi);
			e.color1_end = e.color2_end = HSBColor.ConvertToColor(Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1, cp.ui_sat_lo, cp.ui_bri_lo);
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			e.emit_count = game_manager.low_power ? 1 : 2;
			e.emit_shape = ParticleEmitShape.CIRCLE_EDGE;
			e.emit_pattern = ParticleEmitPattern.SWIRL;
			e.shape_scale = new Vector2(scl, scl);
			e.alpha1 = 1.8f;
			e.alpha2 = 2f;
			e.decay1 = 1.2f;
			e.decay2 = 1.5f;
			// Width stays narrow (4) while height ranges from 8 to 12, which makes each particle a
			// streak rather than a dot.
			e.start_scale1 = new Vector2(4, 8);
			e.start_scale2 = new Vector2(4, 12);
			e.growth1 = new Vector2(0, 0);
			e.growth2 = new Vector2(0, 0.1f);
			e.start_speed1 = 1;
			e.start_speed2 = 2;
			// The rotation offset is near 180 degrees, from 175 to 185, with no spin.
			e.rot_offset1 = 175;
			e.rot_offset2 = 185;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0.005f;
			e.tex = AtlasIndex0.STREAK1;
			particle_fg.EmitParticles(pos, e);
			// dual_fade is never assigned in this method, so both layers use the emitter's own
			// initial value.
			e.color1 = e.color2 = HSBColor.ConvertToColor(Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1, cp.ui_sat_hi, cp.ui_bri_hi);
			// The end color keeps ui_bri_hi here, where the streak layer used ui_bri_lo, so the
			// glows lose saturation but not brightness.
			e.color1_end = e.color2_end = HSBColor.ConvertToColor(Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1, cp.ui_sat_lo, cp.ui_bri_hi);
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			e.emit_count = game_manager.low_power ? 1 : 2;
			e.emit_shape = ParticleEmitShape.CIRCLE_EDGE;
			e.emit_pattern = ParticleEmitPattern.SWIRL;
			// 95% of the streak ring. For example, scl 40 gives 38.
			e.shape_scale = new Vector2(scl * .95f, scl * .95f);
			e.alpha1 = 1.8f;
			e.alpha2 = 2f;
			e.decay1 = 2f;
			e.decay2 = 2.5f;
			e.start_scale1 = new Vector2(3, 20);
			e.start_scale2 = new Vector2(4, 30);
			e.growth1 = new Vector2(0, 0.05f);
			e.growth2 = new Vector2(0, 0.1f);
			e.start_speed1 = 2;
			e.start_speed2 = 3;
			e.rot_offset1 = 0;
			e.rot_offset2 = 0;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0.01f;
			e.tex = AtlasIndex0.GLOW4;
			particle_bg2.EmitParticles(pos, e);
		}
		/// <summary>
		/// Stacks seven layers at pos for a block break. There are two outline passes, a larger
		/// outline, a wide glow, a corner sprite, a box glow and a burst of sparks. All colors
		/// derive from base_hue and the cp block settings.
		/// </summary>
		public void CreateDefaultBlockDestroy(Vector2 pos, float base_hue) {
			// c1 and c2 shift the hue by ±0.2 × block_flash. With base_hue 0.95 and block_flash
			// 0.5, c1 uses hue 0.85 and c2 uses (0.95 + 0.1) % 1 = 0.05.
			Color c1 = HSBColor.ConvertToColor((base_hue - cp.block_flash * .2f) % 1, cp.block_sat * 1.1f, cp.block_bri);
			Color c2 = HSBColor.ConvertToColor((base_hue + cp.block_flash * .2f) % 1, cp.block_sat * 1.1f, cp.block_bri);
			// c3 and c4 shift the hue twice as far and are dimmed by 1 - block_flash. They serve
			// as darker end colors.
			Color c3 = HSBColor.ConvertToColor((base_hue - cp.block_flash * .4f) % 1, cp.block_sat, cp.block_bri * (1f - cp.block_flash));
			Color c4 = HSBColor.ConvertToColor((base_hue + cp.block_flash * .4f) % 1, cp.block_sat, cp.block_bri * (1f - cp.block_flash));
			// Without additive blending, the inner colors use the fixed cp.inner_bri brightness
			// instead of the flash-dimmed one.
			if(!cp.additive) {
				c3 = HSBColor.ConvertToColor((base_hue - cp.block_flash * .4f) % 1, cp.block_sat, cp.inner_bri);
				c4 = HSBColor.ConvertToColor((base_hue + cp.block_flash * .4f) % 1, cp.block_sat, cp.inner_bri);
			}
			RPEmitter e = new RPEmitter();
			if(cp.additive) {
				e.color1 = c1;
				e.color2 = c2;
				e.color1_end = c1;
				e.color2_end = c2;
			} else {
				e.color1 = c3 * 1.5f;
				e.color2 = c4 * 1.5f;
				e.color1_end = c3 * 2f;
				e.color2_end = c4 * 2f;
			}
			e.color1 = c1;
			e.color2 = c2;
			e.color1_end = c1;
			e.color2_end = c2;
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			// First layer: one or two outlines on the background layer, sized 37 to 39, holding
			// c1/c2 from start to end.
			e.emit_count = game_manager.low_power ? 1 : 2;
			e.emit_shape = ParticleEmitShape.BOX;
			e.emit_pattern = ParticleEmitPattern.LINEAR;
			e.shape_scale = new Vector2(1, 1);
			e.alpha1 = 2f;
			e.alpha2 = 2.2f;
			e.decay1 = 1.8f;
			e.decay2 = 2f;
			e.dual_fade = -1;
			e.start_scale1 = new Vector2(37, 37);
			e.start_scale2 = new Vector2(39, 39);
			e.growth1 = new Vector2(-.1f, -.1f);
			e.growth2 = new Vector2(.1f, .1f);
			e.start_speed1 = 0;
			e.start_speed2 = 0;
			e.rot_offset1 = 0;
			e.rot_offset2 = 0;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0;
			e.tex = AtlasIndex0.BLOCK_OUTLINE2B;
			particle_bg2.EmitParticles(pos, e);
			// Second layer: a single front outline that fades toward c3/c4. In non-additive mode
			// it starts from c3/c4 × 1.5. Unity colors are not clamped by the multiply, and alpha
			// is scaled too.
			if(cp.additive) {
				e.color1 = c1;
				e.color2 = c2;
			} else {
				e.color1 = c3 * 1.5f;
				e.color2 = c4 * 1.5f;
			}
			e.color1_end = c3;
			e.color2_end = c4;
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			e.emit_count = 1;
			e.emit_shape = ParticleEmitShape.BOX;
			e.emit_pattern = ParticleEmitPattern.LINEAR;
			e.shape_scale = new Vector2(0, 0);
			e.alpha1 = 2f;
			e.alpha2 = 2.5f;
			e.decay1 = 2.5f;
			e.decay2 = 3f;
			e.dual_fade = -1;
			e.start_scale1 = new Vector2(36, 36);
			e.start_scale2 = new Vector2(38, 38);
			e.growth1 = new Vector2(-.1f, -.1f);
			e.growth2 = new Vector2(.1f, .1f);
			e.start_speed1 = 0;
			e.start_speed2 = 0;
			e.rot_offset1 = 0;
			e.rot_offset2 = 0;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0;
			e.tex = AtlasIndex0.BLOCK_OUTLINE2B;
			particle_fg.EmitParticles(pos, e);
			// Third layer: a larger outline, starting at 50 and growing by 0.4 to 0.5.
			// Non-additive mode starts it from the inner colors doubled and lets it end at c1/c2.
			if(cp.additive) {
				e.color1 = c1;
				e.color2 = c2;
			} else {
				e.color1 = c3 * 2;
				e.color2 = c4 * 2;
			}
			e.color1_end = c1;
			e.color2_end = c2;
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			e.emit_count = 1;
			e.emit_shape = ParticleEmitShape.BOX;
			e.emit_pattern = ParticleEmitPattern.LINEAR;
			e.shape_scale = new Vector2(0, 0);
			e.alpha1 = 2f;
			e.alpha2 = 2.5f;
			e.decay1 = 2f;
			e.decay2 = 2.5f;
			e.dual_fade = -1;
			e.start_scale1 = new Vector2(50, 50);
			e.start_scale2 = new Vector2(50, 50);
			e.growth1 = new Vector2(0.4f, 0.4f);
			e.growth2 = new Vector2(0.5f, 0.5f);
			e.start_speed1 = 0;
			e.start_speed2 = 0;
			e.rot_offset1 = 0;
			e.rot_offset2 = 0;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0;
			e.tex = AtlasIndex0.BLOCK_OUTLINE2D;
			particle_bg2.EmitParticles(pos, e);
			e.color1 = c1;
			e.color2 = c2;
			e.color1_end = c1;
			e.color2_end = c2;
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			e.emit_count = 1;
			e.emit_shape = ParticleEmitShape.BOX;
			e.emit_pattern = ParticleEmitPattern.LINEAR;
			e.shape_scale = new Vector2(0, 0);
			e.alpha1 = 1f;
			e.alpha2 = 1.2f;
			e.decay1 = 4f;
			e.decay2 = 5f;
			e.dual_fade = -1;
			// A wide glow, 200 to 260, with the slowest growth relative to its size.
			e.start_scale1 = new Vector2(200, 200);
			e.start_scale2 = new Vector2(260, 260);
			e.growth1 = new Vector2(0.5f, 0.5f);
			e.growth2 = new Vector2(1, 1);
			e.start_speed1 = 0;
			e.start_speed2 = 0;
			e.rot_offset1 = 0;
			e.rot_offset2 = 0;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0;
			e.tex = AtlasIndex0.GLOW6;
			particle_bg2.EmitParticles(pos, e);
			e.color1 = c1;
			e.color2 = c2;
			e.color1_end = c3;
			e.color2_end = c4;
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			e.emit_count = 1;
			e.emit_shape = ParticleEmitShape.BOX;
			e.emit_pattern = ParticleEmitPattern.LINEAR;
			e.shape_scale = new Vector2(0, 0);
			e.alpha1 = 2f;
			e.alpha2 = 3f;
			// This corner sprite has the highest decay pair (5 to 7) and shrinks by 0.1.
			e.decay1 = 5;
			e.decay2 = 7;
			e.dual_fade = -1;
			e.start_scale1 = new Vector2(34, 34);
			e.start_scale2 = new Vector2(34, 34);
			e.growth1 = new Vector2(-.1f, -.1f);
			e.growth2 = new Vector2(-.1f, -.1f);
			e.start_speed1 = 0;
			e.start_speed2 = 0;
			e.rot_offset1 = 0;
			e.rot_offset2 = 0;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0;
			e.tex = AtlasIndex0.BOX_CORNER2;
			particle_fg.EmitParticles(pos, e);
			e.color1 = c1;
			e.color2 = c2;
			e.color1_end = c1;
			e.color2_end = c2;
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			e.emit_count = 1;
			e.emit_shape = ParticleEmitShape.BOX;
			// Box glow spread bilinearly over a unit box. start_speed up to 0.5 with friction 0.01
			// lets some of them drift and slow.
			e.emit_pattern = ParticleEmitPattern.BILINEAR;
			e.shape_scale = new Vector2(1, 1);
			e.alpha1 = 0.6f;
			e.alpha2 = 0.7f;
			e.decay1 = 1f;
			e.decay2 = 1.2f;
			e.dual_fade = -1;
			e.start_scale1 = new Vector2(35, 35);
			e.start_scale2 = new Vector2(39, 39);
			e.growth1 = new Vector2(0, 0);
			e.growth2 = new Vector2(0.05f, 0.05f);
			e.start_speed1 = 0;
			e.start_speed2 = 0.5f;
			e.rot_offset1 = 0;
			e.rot_offset2 = 0;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0.01f;
			e.tex = AtlasIndex0.BOX_GLOW2;
			particle_bg2.EmitParticles(pos, e);
			e.color1 = c1;
			e.color2 = c2;
			// The spark end colors take the flash dimming a second time on top of c3/c4's own,
			// including the alpha channel.
			e.color1_end = c3 * (1f - cp.block_flash);
			e.color2_end = c4 * (1f - cp.block_flash);
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			// The integer overload of Random.Range excludes its upper bound, so this gives 20 to
			// 29 sparks.
			e.emit_count = Random.Range(20, 30);
			e.emit_shape = ParticleEmitShape.BOX;
			// Sparks leave radially from a 25 × 25 box at speeds from 0.1 to 0.3, and friction
			// 0.05 slows them.
			e.emit_pattern = ParticleEmitPattern.RADIAL;
			e.shape_scale = new Vector2(25, 25);
			e.alpha1 = 1.5f;
			e.alpha2 = 2f;
			e.decay1 = 4f;
			e.decay2 = 6f;
			e.dual_fade = -1;
			e.start_scale1 = new Vector2(4, 4);
			e.start_scale2 = new Vector2(5, 5);
			e.growth1 = new Vector2(0, 0);
			e.growth2 = new Vector2(.01f, .01f);
			e.start_speed1 = 0.1f;
			e.start_speed2 = 0.3f;
			e.rot_offset1 = 0;
			e.rot_offset2 = 0;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0.05f;
			e.tex = AtlasIndex0.GLOW4;
			particle_fg.EmitParticles(pos, e);
		}
		/// <summary>
		/// Draws one stage of an expanding bomb blast: a ring of glows on the edge of a circle,
		/// plus rotating arc sprites on the background layer. Both grow by 12 units for each step.
		/// </summary>
		public void CreateBombStep(Vector2 pos, float base_hue, int step) {
			Color c1 = HSBColor.ConvertToColor((base_hue - cp.block_flash * .2f) % 1, cp.block_sat * 1.1f, cp.block_bri);
			Color c2 = HSBColor.ConvertToColor((base_hue + cp.block_flash * .2f) % 1, cp.block_sat * 1.1f, cp.block_bri);
			Color c3 = HSBColor.ConvertToColor((base_hue - cp.block_flash * .4f) % 1, cp.block_sat, cp.block_bri * (1f - cp.block_flash));
			Color c4 = HSBColor.ConvertToColor((base_hue + cp.block_flash * .4f) % 1, cp.block_sat, cp.block_bri * (1f - cp.block_flash));

			// outline
			RPEmitter e = new RPEmitter();
			e.color1 = c1;
			e.color2 = c2;
			e.color1_end = c3;
			e.color2_end = c4;
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			e.emit_count = game_manager.low_power ? 15 : 20;
			e.emit_shape = ParticleEmitShape.CIRCLE_EDGE;
			e.emit_pattern = ParticleEmitPattern.LINEAR;
			// For example, step 3 gives a circle scale of 15 + 36 = 51.
			e.shape_scale = new Vector2(15 + step * 12, 15 + step * 12);
			e.alpha1 = 1.2f;
			e.alpha2 = 1.5f;
			e.decay1 = 2.5f;
			e.decay2 = 4f;
			e.dual_fade = -1;
			e.start_scale1 = new Vector2(10, 10);
			e.start_scale2 = new Vector2(15, 15);
			e.growth1 = new Vector2(0.1f, 0.1f);
			e.growth2 = new Vector2(0.3f, 0.3f);
			e.start_speed1 = 0;
			e.start_speed2 = 0;
			e.rot_offset1 = 0;
			e.rot_offset2 = 0;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0;
			e.tex = AtlasIndex0.GLOW4;
			particle_fg.EmitParticles(pos, e);

			// linear
			e.color1 = c1;
			e.color2 = c2;
			e.color1_end = c3;
			e.color2_end = c4;
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			e.emit_count = 2;
			e.emit_shape = ParticleEmitShape.BOX;
			e.emit_pattern = ParticleEmitPattern.LINEAR;
			e.shape_scale = new Vector2(10, 10);
			e.alpha1 = 1.2f;
			e.alpha2 = 1.5f;
			e.decay1 = 2;
			e.decay2 = 3;
			e.dual_fade = -1;
			// For example, step 3 gives arc sizes from 46 to 66. The upper size is always 20 above
			// the lower.
			float size = 10 + step * 12;
			e.start_scale1 = new Vector2(size, size);
			size += 20;
			e.start_scale2 = new Vector2(size, size);
			e.growth1 = new Vector2(0.6f, 0.6f);
			e.growth2 = new Vector2(1.2f, 1.2f);
			e.start_speed1	= 0;
			e.start_speed2	= 0;
			e.rot_offset1	= 0;
			// Each arc starts at a random angle over a full turn and spins at up to 130 in either
			// direction.
			e.rot_offset2	= 360;
			e.rot_speed1 = -130;
			e.rot_speed2 = 130;
			e.friction = 0;
			e.tex = AtlasIndex0.RING_ARC7;
			particle_bg2.EmitParticles(pos, e);
		}
		/// <summary>
		/// Draws one stage of a delayed block countdown: a center outline, a glow that grows with
		/// the countdown and, when helper_bomb_used is set, a tall thin streak.
		/// </summary>
		public void CreateDelayedStep(Vector2 pos, float base_hue, int step) {
			// delay goes from 0 to 1.5 seconds, or 75 steps. aka .02 per step
			Color c1 = HSBColor.ConvertToColor((base_hue - cp.block_flash * .2f) % 1, cp.block_sat * 1.1f, cp.block_bri);
			Color c2 = HSBColor.ConvertToColor((base_hue + cp.block_flash * .2f) % 1, cp.block_sat * 1.1f, cp.block_bri);
			Color c3 = HSBColor.ConvertToColor((base_hue - cp.block_flash * .4f) % 1, cp.block_sat, cp.block_bri * (1f - cp.block_flash));
			Color c4 = HSBColor.ConvertToColor((base_hue + cp.block_flash * .4f) % 1, cp.block_sat, cp.block_bri * (1f - cp.block_flash));
			// With 0.02 per step, step 50 gives ratio 1.0 and step 75 gives 1.5.
			float ratio = step * .02f;

			// center
			RPEmitter e = new RPEmitter();
			e.color1 = c1;
			e.color2 = c2;
			e.color1_end = c3;
			e.color2_end = c4;
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			e.emit_count = 1;
			e.emit_shape = ParticleEmitShape.BOX;
			e.emit_pattern = ParticleEmitPattern.LINEAR;
			e.shape_scale = new Vector2(5, 5);
			// Opacity rises with the countdown. At step 75, alpha1 is 1.75 and alpha2 is 2.1.
			e.alpha1 = 1 + ratio * .5f;
			e.alpha2 = 1.2f + ratio * .6f;
			e.decay1 = 3f;
			e.decay2 = 4f;
			e.dual_fade = -1;
			e.start_scale1 = new Vector2(20, 20);
			e.start_scale2 = new Vector2(40, 40);
			e.growth1 = new Vector2(-0.1f, -0.1f);
			e.growth2 = new Vector2(0.2f, 0.2f);
			e.start_speed1 = 0;
			e.start_speed2 = 0;
			// A small random tilt of ±2 and spin of ±5 make the center outline wobble.
			e.rot_offset1 = -2;
			e.rot_offset2 = 2;
			e.rot_speed1 = -5;
			e.rot_speed2 = 5;
			e.friction = 0;
			e.tex = AtlasIndex0.BLOCK_OUTLINE2C;
			particle_fg.EmitParticles(pos, e);

			// outline
			e.color1 = c1;
			e.color2 = c2;
			e.color1_end = c3;
			e.color2_end = c4;
			e.color_fade_speed = 0;
			e.color_randomize = true;
			e.emit_angle = 0;
			e.emit_count = 1;
			e.emit_shape = ParticleEmitShape.BOX;
			e.emit_pattern = ParticleEmitPattern.RANDOM;
			e.shape_scale = new Vector2(25, 25);
			e.alpha1 = 1;
			e.alpha2 = 1.3f;
			e.decay1 = 5f;
			e.decay2 = 8f;
			e.dual_fade = -1;
			// ratio is reused here as the glow size. It starts at 20 and grows with the countdown,
			// by 40 a unit. The upper size is 1.25 times the lower.
			ratio = 20 + ratio * 40;
			// For example, step 75 gives a lower size of 20 + 60 = 80 and an upper size of 100.
			e.start_scale1 = new Vector2(ratio, ratio);
			ratio *= 1.25f;
			e.start_scale2 = new Vector2(ratio, ratio);
			e.growth1 = new Vector2(0f, 0f);
			e.growth2 = new Vector2(0.01f, 0.01f);
			e.start_speed1 = 0;
			e.start_speed2 = 0.5f;
			e.rot_offset1 = 0;
			e.rot_offset2 = 0;
			e.rot_speed1 = 0;
			e.rot_speed2 = 0;
			e.friction = 0.03f;
			e.tex = AtlasIndex0.GLOW6;
			particle_fg.EmitParticles(pos, e);

			// linear
			if(helper_bomb_used) {
				e.color1 = c1;
				e.color2 = c2;
				e.color1_end = c3;
				e.color2_end = c4;
				e.color_fade_speed = 0;
				e.color_randomize = true;
				e.emit_angle = 0;
				e.emit_count = 1;
				e.emit_shape = ParticleEmitShape.BOX;
				e.emit_pattern = ParticleEmitPattern.LINEAR;
				e.shape_scale = new Vector2(35, 25);
				e.alpha1 = 1.5f;
				e.alpha2 = 2;
				e.decay1 = 4;
				e.decay2 = 5;
				e.dual_fade = -1;
				// ratio is reused a third time, now as streak height: a random 400 to 600 plus 3
				// per step. At step 50 the lower height is 550 to 750, and the upper height is
				// 1.25 times the drawn value.
				ratio = Random.Range(400f, 600f) + step * 3;
				// Width 3 to 5 against a height of several hundred keeps the streak a thin
				// vertical line.
				e.start_scale1 = new Vector2(3, ratio);
				ratio *= 1.25f;
				e.start_scale2 = new Vector2(5, ratio);
				e.growth1 = new Vector2(0f, 0f);
				e.growth2 = new Vector2(0f, 0f);
				e.start_speed1 = 0;
				e.start_speed2 = 0.5f;
				e.rot_offset1 = 0;
				e.rot_offset2 = 0;
				e.rot_speed1 = 0;
				e.rot_speed2 = 0;
				e.friction = 0.03f;
				e.tex = AtlasIndex0.GLOW5;
				particle_fg.EmitParticles(pos, e);
			}
		}
	}
}
