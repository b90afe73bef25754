/*
 * Builds the particle bursts for a wiper step, a wiper hit, a bomb hit and one ambient background
 * particle. Each block effect first derives two start colours and two darker end colours from the
 * caller's hue and the palette values in cp. It then creates a single RPEmitter, rewrites its
 * fields before each EmitParticles call on the particle_bg2 or particle_fg layer, and emits again.
 * Because the same emitter object is reused, any field a pass leaves unset keeps the value from
 * the pass before it. Several particle counts drop when game_manager.low_power is set.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization.Formatters.Binary;
using Ralvelia;

namespace Ralvelia {
public partial class RGame {

	// Create wiper step effects
	public void CreateWiperStep(Vector2 pos, float base_hue, int step) {
		// Hue is shifted by block_flash*0.2 each way for the start colours and by block_flash*0.4
		// each way for the end colours. The % 1.0f brings shifts above one back into range:
		// base_hue 0.95 with block_flash 0.5 gives 0.95 + 0.1 = 1.05, which becomes 0.05. The C#
		// remainder keeps the sign of its left side, so a shift below zero stays negative, for
		// example 0.05 - 0.1 = -0.05.
		Color cl1, cl2, cl1b, cl2b;
		// The start colours use 1.1 times block_sat, so a saturation of 0.8 becomes 0.88, at full
		// block_bri.
		cl1 = HSBColor.ConvertToColor((base_hue - cp.block_flash*0.2f) % 1.0f, cp.block_sat*1.1f, cp.block_bri);
		cl2 = HSBColor.ConvertToColor((base_hue + cp.block_flash*0.2f) % 1.0f, cp.block_sat*1.1f, cp.block_bri);
		// The end colours keep the plain saturation and scale brightness by (1 - block_flash):
		// block_bri 0.8 with block_flash 0.25 gives 0.6. A block_flash of 1 takes both end colours
		// to zero brightness.
		cl1b = HSBColor.ConvertToColor((base_hue - cp.block_flash*0.4f) % 1.0f, cp.block_sat, cp.block_bri*(1.0f - cp.block_flash));
		cl2b = HSBColor.ConvertToColor((base_hue + cp.block_flash*0.4f) % 1.0f, cp.block_sat, cp.block_bri*(1.0f - cp.block_flash));
		RPEmitter rp;

		// First pass is one outline on the background layer particle_bg2, running from cl1/cl2
		// toward the darker cl1b/cl2b.
		rp = new RPEmitter();
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1b;
		rp.color2_end = cl2b;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		rp.emit_count = 1;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.LINEAR;
		rp.shape_scale = new Vector2(2,2);
		rp.alpha1 = 1.5f;
		rp.alpha2 = 2.0f;
		rp.decay1 = 3.0f;
		rp.decay2 = 4.0f;
		rp.dual_fade = -1;
		{
			// The outline size grows with the step index: step 0 gives 35, and step 4 gives 35 +
			// 4*1.5 = 41.
			float tmp_scale = 35.0f + step*1.5f;
			rp.start_scale1 = new Vector2(tmp_scale, tmp_scale);
			rp.start_scale2 = new Vector2(tmp_scale, tmp_scale);
		}
		rp.growth1 = new Vector2(-0.1f, -0.1f);
		rp.growth2 = new Vector2(0.1f, 0.1f);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 0;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0;
		rp.tex = AtlasIndex0.BLOCK_OUTLINE2B;
		particle_bg2.EmitParticles(pos, rp);

		// stronger fg center
		cl1.r += 0.1f;
		cl1.g += 0.1f;
		cl1.b += 0.1f;
		cl2.r += 0.1f;
		cl2.g += 0.1f;
		cl2.b += 0.1f;
		// Color is a struct, so adding 0.1 to each channel changed only the locals; the emitter
		// picks up the brighter values through these assignments. Nothing clamps the channels
		// here, so a channel at 0.95 becomes 1.05. The end colours get the same brighter values,
		// so this pass and the beam use no darker end colour.
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1;
		rp.color2_end = cl2;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		rp.emit_count = 1;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.LINEAR;
		rp.shape_scale = new Vector2(2,2);
		rp.alpha1 = 1.2f;
		rp.alpha2 = 1.7f;
		rp.decay1 = 4.0f;
		rp.decay2 = 6.0f;
		rp.dual_fade = -1;
		{
			// The flare grows five times faster per step than the outline: 60 + step*5, so step 4
			// gives 80. Both growth bounds below are negative, 0.25*8 = 2 and 0.25*4 = 1 taken
			// negative.
			float tmp_scale = 60.0f + step*5.0f;
			rp.start_scale1 = new Vector2(tmp_scale, tmp_scale);
			rp.start_scale2 = new Vector2(tmp_scale, tmp_scale);
		}
		rp.growth1 = new Vector2(-0.25f*8, -0.25f*8);
		rp.growth2 = new Vector2(-0.25f*4, -0.25f*4);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 360;
		rp.rot_speed1 = -20;
		rp.rot_speed2 = 20;
		rp.friction = 0;
		rp.tex = AtlasIndex0.FLARE6;
		particle_fg.EmitParticles(pos, rp);

		// beam
		rp.color1 = cl1;
		// The beam reuses the brightened cl1/cl2 from the flare pass, on the same foreground
		// layer.
		rp.color2 = cl2;
		rp.color1_end = cl1;
		rp.color2_end = cl2;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		// Two beams are emitted normally and one under low_power.
		rp.emit_count = game_manager.low_power ? 1 : 2;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.LINEAR;
		rp.shape_scale = new Vector2(0,0);
		rp.alpha1 = 2.0f;
		rp.alpha2 = 2.5f;
		rp.decay1 = 4.0f;
		rp.decay2 = 6.0f;
		rp.dual_fade = -1;
		// The beams start long and thin, 150x4 up to 200x6. Only growth2 has a non-zero term,
		// 0.25*8 = 2 on x.
		rp.start_scale1 = new Vector2(150, 4);
		rp.start_scale2 = new Vector2(200, 6);
		rp.growth1 = new Vector2(0.25f*0, 0.25f*0);
		rp.growth2 = new Vector2(0.25f*8, 0.25f*0);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 360;
		rp.rot_speed1 = -10;
		rp.rot_speed2 = 10;
		rp.friction = 0;
		rp.tex = AtlasIndex0.GLOW5;
		particle_fg.EmitParticles(pos, rp);
	}
		
	// Create hit effects
	public void CreateWiperDestroy(Vector2 pos, float base_hue) {
		// This is the same colour recipe as CreateWiperStep and CreateBombDestroy, written out
		// inline. Changing it here leaves the other two methods unchanged.
		Color cl1, cl2, cl1b, cl2b;
		cl1 = HSBColor.ConvertToColor((base_hue - cp.block_flash*0.2f) % 1.0f, cp.block_sat*1.1f, cp.block_bri);
		cl2 = HSBColor.ConvertToColor((base_hue + cp.block_flash*0.2f) % 1.0f, cp.block_sat*1.1f, cp.block_bri);
		cl1b = HSBColor.ConvertToColor((base_hue - cp.block_flash*0.4f) % 1.0f, cp.block_sat, cp.block_bri*(1.0f - cp.block_flash));
		cl2b = HSBColor.ConvertToColor((base_hue + cp.block_flash*0.4f) % 1.0f, cp.block_sat, cp.block_bri*(1.0f - cp.block_flash));
		RPEmitter rp;

		// square flash
		rp = new RPEmitter();
		// This method makes twelve EmitParticles calls in the order below. Two of them, the big
		// square and the huge flash, go to particle_bg2, and the other ten go to particle_fg.
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1b;
		rp.color2_end = cl2b;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		rp.emit_count = 1;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.LINEAR;
		rp.shape_scale = new Vector2(0,0);
		rp.alpha1 = 2.0f;
		rp.alpha2 = 2.5f;
		rp.decay1 = 2.5f;
		rp.decay2 = 3.0f;
		rp.dual_fade = -1;
		rp.start_scale1 = new Vector2(36, 36);
		rp.start_scale2 = new Vector2(38, 38);
		// The growth bounds work out to -0.25*0.40 = -0.1 and +0.1.
		rp.growth1 = new Vector2(-0.25f*0.40f, -0.25f*0.40f);
		rp.growth2 = new Vector2(0.25f*0.40f, 0.25f*0.40f);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 0;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0;
		rp.tex = AtlasIndex0.BLOCK_OUTLINE2B;
		particle_fg.EmitParticles(pos, rp);

		// big square flash
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1;
		rp.color2_end = cl2;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		rp.emit_count = 1;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.LINEAR;
		rp.shape_scale = new Vector2(0,0);
		rp.alpha1 = 2.0f;
		rp.alpha2 = 2.5f;
		rp.decay1 = 2.0f;
		rp.decay2 = 2.5f;
		rp.dual_fade = -1;
		rp.start_scale1 = new Vector2(50, 50);
		rp.start_scale2 = new Vector2(50, 50);
		rp.growth1 = new Vector2(0.40f, 0.40f);
		rp.growth2 = new Vector2(0.50f, 0.50f);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 0;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0;
		rp.tex = AtlasIndex0.BLOCK_OUTLINE2D;
		particle_bg2.EmitParticles(pos, rp);

		// Huge flash
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1;
		rp.color2_end = cl2;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		rp.emit_count = 1;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.LINEAR;
		rp.shape_scale = new Vector2(0,0);
		rp.alpha1 = 1.0f;
		rp.alpha2 = 1.2f;
		rp.decay1 = 3.0f;
		rp.decay2 = 4.0f;
		rp.dual_fade = -1;
		// The huge flash is the largest pass, 300 to 360 across, and has the lowest alpha in this
		// method, 1.0 to 1.2.
		rp.start_scale1 = new Vector2(300, 300);
		rp.start_scale2 = new Vector2(360, 360);
		rp.growth1 = new Vector2(0.25f*2, 0.25f*2);
		rp.growth2 = new Vector2(0.25f*4, 0.25f*4);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 0;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0;
		rp.tex = AtlasIndex0.GLOW6;
		particle_bg2.EmitParticles(pos, rp);

		// corner burst
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1b;
		rp.color2_end = cl2b;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		rp.emit_count = 1;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.LINEAR;
		rp.shape_scale = new Vector2(0,0);
		rp.alpha1 = 2.0f;
		rp.alpha2 = 3.0f;
		rp.decay1 = 4.0f;
		rp.decay2 = 5.0f;
		rp.dual_fade = -1;
		// The corner size is 15 + 19 = 34, just under the 36 to 38 of the square flash, with both
		// growth bounds at -0.1.
		rp.start_scale1 = new Vector2(15 + 19, 15 + 19);
		rp.start_scale2 = new Vector2(15 + 19, 15 + 19);
		rp.growth1 = new Vector2(-0.1f, -0.1f);
		rp.growth2 = new Vector2(-0.1f, -0.1f);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 0;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0;
		rp.tex = AtlasIndex0.BOX_CORNER2;
		particle_fg.EmitParticles(pos, rp);

		// match diamond
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1;
		rp.color2_end = cl2;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		// This pass emits three flares with the BILINEAR pattern. Growth runs from 0.25*4*2 = 2 up
		// to 0.25*4*5 = 5, and friction is 0.01.
		rp.emit_count = 3;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.BILINEAR;
		rp.shape_scale = new Vector2(1,1);
		rp.alpha1 = 1.2f;
		rp.alpha2 = 1.5f;
		rp.decay1 = 4.0f;
		rp.decay2 = 6.0f;
		rp.dual_fade = -1;
		rp.start_scale1 = new Vector2(60,60);
		rp.start_scale2 = new Vector2(80,80);
		rp.growth1 = new Vector2(0.25f*4*2,0.25f*4*2);
		rp.growth2 = new Vector2(0.25f*4*5,0.25f*4*5);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 0;
		rp.rot_speed1 = -30;
		rp.rot_speed2 = 30;
		rp.friction = 0.01f;
		rp.tex = AtlasIndex0.FLARE7;
		particle_fg.EmitParticles(pos, rp);

		// splodie ball
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1b;
		rp.color2_end = cl2b;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		// In low-power mode the count is 40 instead of 60.
		rp.emit_count = game_manager.low_power ? 40 : 60;
		// The streaks start from a CIRCLE shape of scale 30 with the RADIAL pattern. Their start
		// speed is 4 to 8, and both rotation offsets are 180.
		rp.emit_shape = ParticleEmitShape.CIRCLE;
		rp.emit_pattern = ParticleEmitPattern.RADIAL;
		rp.shape_scale = new Vector2(30,30);
		rp.alpha1 = 1.5f;
		rp.alpha2 = 2.0f;
		rp.decay1 = 1.5f;
		rp.decay2 = 3.0f;
		rp.dual_fade = -1;
		rp.start_scale1 = new Vector2(2.5f, 10);
		rp.start_scale2 = new Vector2(3.0f, 15);
		rp.growth1 = new Vector2(0.25f*0, 0.05f);
		rp.growth2 = new Vector2(0.25f*0, 0.1f);
		rp.start_speed1 = 4;
		rp.start_speed2 = 8;
		rp.rot_offset1 = 180;
		rp.rot_offset2 = 180;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0.01f;
		rp.tex = AtlasIndex0.STREAK1;
		particle_fg.EmitParticles(pos, rp);

		// stronger fg center
		cl1.r += 0.1f;
		// From here on cl1 and cl2 are 0.1 brighter per channel. The match beams and diagonal big
		// beam set them directly, and the sparkles and streaks inherit them through rp.
		cl1.g += 0.1f;
		cl1.b += 0.1f;
		cl2.r += 0.1f;
		cl2.g += 0.1f;
		cl2.b += 0.1f;
		// match beams
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1;
		rp.color2_end = cl2;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		// Four beams are emitted, or two under low_power; the diagonal big beam uses the same
		// counts. Both growth bounds are zero, so only the 200x10 to 300x12 start size sets their
		// shape.
		rp.emit_count = game_manager.low_power ? 2 : 4;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.LINEAR;
		rp.shape_scale = new Vector2(0,0);
		rp.alpha1 = 2.0f;
		rp.alpha2 = 2.5f;
		rp.decay1 = 4.0f;
		rp.decay2 = 5.0f;
		rp.dual_fade = -1;
		rp.start_scale1 = new Vector2(200, 10);
		rp.start_scale2 = new Vector2(300, 12);
		rp.growth1 = new Vector2(0.25f*0, 0.25f*0);
		rp.growth2 = new Vector2(0.25f*0, 0.25f*0);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 360;
		rp.rot_speed1 = -30;
		rp.rot_speed2 = 30;
		rp.friction = 0;
		rp.tex = AtlasIndex0.GLOW5;
		particle_fg.EmitParticles(pos, rp);

		// diagonal big beam
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1;
		rp.color2_end = cl2;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		rp.emit_count = game_manager.low_power ? 2 : 4;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.LINEAR;
		rp.shape_scale = new Vector2(0,0);
		rp.alpha1 = 2.0f;
		rp.alpha2 = 2.5f;
		rp.decay1 = 4.0f;
		rp.decay2 = 6.0f;
		rp.dual_fade = -1;
		rp.start_scale1 = new Vector2(250, 5);
		rp.start_scale2 = new Vector2(350, 8);
		// Only the x growth is non-zero here, from 0.25*8 = 2 up to 0.25*20 = 5. The start size of
		// 250x5 to 350x8 is larger than the match beams'.
		rp.growth1 = new Vector2(0.25f*8, 0.25f*0);
		rp.growth2 = new Vector2(0.25f*20, 0.25f*0);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 360;
		rp.rot_speed1 = -10;
		rp.rot_speed2 = 10;
		rp.friction = 0;
		rp.tex = AtlasIndex0.GLOW5;
		particle_fg.EmitParticles(pos, rp);

		// Extra sparkles in center
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 45;
		rp.emit_count = 6;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.BILINEAR;
		rp.shape_scale = new Vector2(20, 20);
		rp.alpha1 = 2.0f;
		rp.alpha2 = 2.5f;
		rp.decay1 = 2.0f;
		rp.decay2 = 3.0f;
		rp.start_scale1 = new Vector2(5,25);
		rp.start_scale2 = new Vector2(5,30);
		rp.growth1 = new Vector2(0, 2);
		rp.growth2 = new Vector2(0, 3);
		rp.start_speed1 = 3;
		rp.start_speed2 = 5;
		rp.rot_offset1 = 180;
		rp.rot_offset2 = 180;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0.01f;
		rp.tex = AtlasIndex0.GLOW6;
		particle_fg.EmitParticles(pos, rp);
		// The second emit changes only emit_angle, from 45 to 135, giving 6 + 6 = 12 sparkles over
		// the two angles.
		rp.emit_angle = 135;
		particle_fg.EmitParticles(pos, rp);

		// diagonal streaks
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 45;
		rp.emit_count = 12;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.BILINEAR;
		rp.shape_scale = new Vector2(30, 30);
		rp.alpha1 = 2.0f;
		rp.alpha2 = 2.5f;
		rp.decay1 = 2.0f;
		rp.decay2 = 4.0f;
		rp.start_scale1 = new Vector2(4, 15);
		rp.start_scale2 = new Vector2(4, 20);
		rp.growth1 = new Vector2(0, 2);
		rp.growth2 = new Vector2(0, 5);
		rp.start_speed1 = 5;
		rp.start_speed2 = 8;
		rp.rot_offset1 = 180;
		rp.rot_offset2 = 180;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0.01f;
		rp.tex = AtlasIndex0.STREAK1;
		// This is the same two-pass pattern as the sparkles, one pass per diagonal. Each pass
		// emits 12, so the total is 24.
		particle_fg.EmitParticles(pos, rp);
		rp.emit_angle = 135;
		particle_fg.EmitParticles(pos, rp);
	}


	// Create bomb destroy
	public void CreateBombDestroy(Vector2 pos, float base_hue) {
		// These are the same four colours, from the same formula, as the two wiper methods.
		Color cl1, cl2, cl1b, cl2b;
		cl1 = HSBColor.ConvertToColor((base_hue - cp.block_flash*0.2f) % 1.0f, cp.block_sat*1.1f, cp.block_bri);
		cl2 = HSBColor.ConvertToColor((base_hue + cp.block_flash*0.2f) % 1.0f, cp.block_sat*1.1f, cp.block_bri);
		cl1b = HSBColor.ConvertToColor((base_hue - cp.block_flash*0.4f) % 1.0f, cp.block_sat, cp.block_bri*(1.0f - cp.block_flash));
		cl2b = HSBColor.ConvertToColor((base_hue + cp.block_flash*0.4f) % 1.0f, cp.block_sat, cp.block_bri*(1.0f - cp.block_flash));
		RPEmitter rp;

		// square flash
		rp = new RPEmitter();
		// The first four passes match CreateWiperDestroy with two exceptions. The huge flash
		// decays at 4 to 5 instead of 3 to 4, and the corner burst at 5 to 7 instead of 4 to 5.
		// This method has no beam, sparkle or streak passes and never brightens cl1/cl2.
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1b;
		rp.color2_end = cl2b;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		rp.emit_count = 1;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.LINEAR;
		rp.shape_scale = new Vector2(0,0);
		rp.alpha1 = 2.0f;
		rp.alpha2 = 2.5f;
		rp.decay1 = 2.5f;
		rp.decay2 = 3.0f;
		rp.dual_fade = -1;
		rp.start_scale1 = new Vector2(36, 36);
		rp.start_scale2 = new Vector2(38, 38);
		rp.growth1 = new Vector2(-0.25f*0.40f, -0.25f*0.40f);
		rp.growth2 = new Vector2(0.25f*0.40f, 0.25f*0.40f);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 0;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0;
		rp.tex = AtlasIndex0.BLOCK_OUTLINE2B;
		particle_fg.EmitParticles(pos, rp);

		// big square flash
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1;
		rp.color2_end = cl2;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		rp.emit_count = 1;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.LINEAR;
		rp.shape_scale = new Vector2(0,0);
		rp.alpha1 = 2.0f;
		rp.alpha2 = 2.5f;
		rp.decay1 = 2.0f;
		rp.decay2 = 2.5f;
		rp.dual_fade = -1;
		rp.start_scale1 = new Vector2(50, 50);
		rp.start_scale2 = new Vector2(50, 50);
		rp.growth1 = new Vector2(0.40f, 0.40f);
		rp.growth2 = new Vector2(0.50f, 0.50f);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 0;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0;
		rp.tex = AtlasIndex0.BLOCK_OUTLINE2D;
		particle_bg2.EmitParticles(pos, rp);

		// Huge circle flash
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1;
		rp.color2_end = cl2;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		rp.emit_count = 1;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.LINEAR;
		rp.shape_scale = new Vector2(0,0);
		rp.alpha1 = 1.0f;
		rp.alpha2 = 1.2f;
		rp.decay1 = 4.0f;
		rp.decay2 = 5.0f;
		rp.dual_fade = -1;
		rp.start_scale1 = new Vector2(300, 300);
		rp.start_scale2 = new Vector2(360, 360);
		rp.growth1 = new Vector2(0.25f*2, 0.25f*2);
		rp.growth2 = new Vector2(0.25f*4, 0.25f*4);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 0;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0;
		rp.tex = AtlasIndex0.GLOW6;
		particle_bg2.EmitParticles(pos, rp);

		// corner burst
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1b;
		rp.color2_end = cl2b;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		rp.emit_count = 1;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.LINEAR;
		rp.shape_scale = new Vector2(0,0);
		rp.alpha1 = 2.0f;
		rp.alpha2 = 3.0f;
		rp.decay1 = 5.0f;
		rp.decay2 = 7.0f;
		rp.dual_fade = -1;
		rp.start_scale1 = new Vector2(15 + 19, 15 + 19);
		rp.start_scale2 = new Vector2(15 + 19, 15 + 19);
		rp.growth1 = new Vector2(-0.1f, -0.1f);
		rp.growth2 = new Vector2(-0.1f, -0.1f);
		rp.start_speed1 = 0;
		rp.start_speed2 = 0;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 0;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0;
		rp.tex = AtlasIndex0.BOX_CORNER2;
		particle_fg.EmitParticles(pos, rp);

		// match diamond
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1;
		rp.color2_end = cl2;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		// This pass uses soft rings on particle_bg2 instead of flares on the foreground: 5 rings,
		// or 3 under low_power. Their alpha, 0.6 to 0.7, and decay, 1.0 to 1.2, are both lower
		// than the wiper diamond's.
		rp.emit_count = game_manager.low_power ? 3 : 5;
		rp.emit_shape = ParticleEmitShape.BOX;
		rp.emit_pattern = ParticleEmitPattern.BILINEAR;
		rp.shape_scale = new Vector2(1,1);
		rp.alpha1 = 0.6f;
		rp.alpha2 = 0.7f;
		rp.decay1 = 1.0f;
		rp.decay2 = 1.2f;
		rp.dual_fade = -1;
		rp.start_scale1 = new Vector2(35,35);
		rp.start_scale2 = new Vector2(39,39);
		rp.growth1 = new Vector2(0.25f*4*1,0.25f*4*1);
		rp.growth2 = new Vector2(0.25f*4*3,0.25f*4*3);
		rp.start_speed1 = 0;
		// Only the upper speed bound is non-zero, giving a range of 0 to 0.5.
		rp.start_speed2 = 0.5f;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 0;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0.01f;
		rp.tex = AtlasIndex0.RING_SOFT1;
		particle_bg2.EmitParticles(pos, rp);

		// splodie ball
		rp.color1 = cl1;
		rp.color2 = cl2;
		rp.color1_end = cl1b;
		rp.color2_end = cl2b;
		rp.color_fade_speed = 0;
		rp.color_randomize = true;
		rp.emit_angle = 0;
		// In low-power mode the count is 50 instead of 80. CIRCLE_EDGE spawns the
		// particles on the rim of a radius-20 circle rather than filling it.
		rp.emit_count = game_manager.low_power ? 50 : 80;
		rp.emit_shape = ParticleEmitShape.CIRCLE_EDGE;
		rp.emit_pattern = ParticleEmitPattern.RADIAL;
		rp.shape_scale = new Vector2(20,20);
		rp.alpha1 = 1.5f;
		rp.alpha2 = 2.0f;
		rp.decay1 = 4.0f;
		rp.decay2 = 6.0f;
		rp.dual_fade = -1;
		rp.start_scale1 = new Vector2(4, 4);
		rp.start_scale2 = new Vector2(5, 5);
		rp.growth1 = new Vector2(0.25f*0, 0.25f*0);
		rp.growth2 = new Vector2(0.01f, 0.01f);
		rp.start_speed1 = 4;
		rp.start_speed2 = 5;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 0;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		// Friction 0.05 is five times the 0.01 used by every other pass in this file that sets a
		// non-zero friction.
		rp.friction = 0.05f;
		rp.tex = AtlasIndex0.GLOW4;
		particle_fg.EmitParticles(pos, rp);

	}

	// Background particles
	public void CreateBackgroundParticle1() {
		// This emits one ambient particle on particle_bg1. Its colours come from the background
		// palette fields in cp rather than from a caller hue, and it takes no position argument.
		RPEmitter rp;
		rp = new RPEmitter();
		// Each colour draws its own brightness offset. Random.Range(-0.0f, 0.15f) spans 0 to 0.15
		// because -0.0 equals 0, so bg_fx_bri 0.3 yields 0.3 to 0.45. The two colours can
		// therefore differ in brightness as well as hue.
		rp.color1 = HSBColor.ConvertToColor(cp.bg_hue1, cp.bg_sat, cp.bg_fx_bri +UnityEngine.Random.Range(-0.0f, 0.15f));
		rp.color2 = HSBColor.ConvertToColor(cp.bg_hue2, cp.bg_sat, cp.bg_fx_bri +UnityEngine.Random.Range(-0.0f, 0.15f));
		rp.color_fade_speed = 0;
		// color_randomize is false here, and no end colours are set. color1_end and color2_end
		// keep whatever a new RPEmitter starts with.
		rp.color_randomize = false;
		rp.emit_angle = 0;
		rp.emit_count = 1;
		rp.emit_shape = ParticleEmitShape.CIRCLE;
		rp.emit_pattern = ParticleEmitPattern.RADIAL;
		rp.shape_scale = new Vector2(100,100);
		rp.alpha1 = 0.7f;
		rp.alpha2 = 0.8f;
		// The decay bounds are negative, -0.5 and -0.45, and dual_fade is 0.7 instead of the -1
		// used by every block effect in this file.
		rp.decay1 = -0.25f*2;
		rp.decay2 = -0.25f*1.8f;
		rp.dual_fade = 0.7f;
		// The start size is 4x20 up to 4x30, with growth only on y, at 2 to 3.
		rp.start_scale1 = new Vector2(2*2, 10*2);
		rp.start_scale2 = new Vector2(2*2, 15*2);
		rp.growth1 = new Vector2(0.25f*0, 2);
		rp.growth2 = new Vector2(0.25f*0, 3);
		rp.start_speed1 = 3;
		rp.start_speed2 = 4;
		rp.rot_offset1 = 0;
		rp.rot_offset2 = 0;
		rp.rot_speed1 = 0;
		rp.rot_speed2 = 0;
		rp.friction = 0.01f;
		rp.tex = AtlasIndex0.GLOW6;
		// The particle is always emitted at (0,0). Any spread in where it starts is left to the
		// CIRCLE shape with shape_scale 100.
		particle_bg1.EmitParticles(new Vector2(0,0), rp);
	}

}
}
