/*
 * Builds short-lived particle effects at a given position by filling one RPEmitter descriptor per
 * method and passing it to EmitParticles on one of the particle_bg2, particle_fg or particle_ui
 * systems. Methods that draw several layers keep mutating the same descriptor between calls, so
 * every field a later layer does not reassign keeps the value an earlier layer left. Colours come
 * from the palette in cp, mostly as a random hue within a palette range wrapped by % 1.0f, with
 * saturation and brightness taken from the same palette. Sizes in the UI effects scale with
 * GRID_SZ, and CreateGrayDestroy reads game_manager.low_power to lower some particle counts. No
 * method depends on another having run first.
 */
using UnityEngine;
using System;

namespace Ralvelia
{
  public partial class RGame
  {
    /// <summary>
    /// Emits two layers on particle_bg2, both driven by rot_spd: a ring of STREAK1 particles around
    /// pos whose count, alpha and speed grow with rot_spd, then one RING_ARC5 sprite whose spin
    /// direction cc selects. scl only sizes the first layer's emit shape, because the second layer
    /// resets shape_scale to zero.
    /// </summary>
    public void CreatePivotSubtle(Vector2 pos, float scl, float rot_spd, bool cc)
    {
      // Create particle emitter descriptor
      RPEmitter rpe = new RPEmitter();
      // Each of the four colours draws its own hue from the swirl range; the % 1.0f wraps a hue
      // above 1, so 1.1 becomes about 0.1. The two end colours use 80% of swirl_bri.
      rpe.color1 = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.swirl_hue1, cp.swirl_hue2) % 1.0f, cp.swirl_sat, cp.swirl_bri);
      rpe.color2 = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.swirl_hue1, cp.swirl_hue2) % 1.0f, cp.swirl_sat, cp.swirl_bri);
      rpe.color1_end = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.swirl_hue1, cp.swirl_hue2) % 1.0f, cp.swirl_sat, cp.swirl_bri * 0.8f);
      rpe.color2_end = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.swirl_hue1, cp.swirl_hue2) % 1.0f, cp.swirl_sat, cp.swirl_bri * 0.8f);
      rpe.color_fade_speed = 0;
      rpe.color_randomize = true;
      rpe.emit_angle = 0;
      // The cast truncates the sum before it is used as a count. With rot_spd 0.2 the sum lies
      // between 2.5 and 4, giving 2 or 3 particles (4 only at the upper end); from rot_spd 1.5
      // upward it is at least 9, so the Min caps it at 8.
      rpe.emit_count = (int)Mathf.Min(8, UnityEngine.Random.Range(1.5f, 3) + rot_spd * 5);
      rpe.emit_shape = ParticleEmitShape.CIRCLE_EDGE;
      rpe.emit_pattern = cc ? ParticleEmitPattern.SWIRL_CC : ParticleEmitPattern.SWIRL;
      rpe.shape_scale = new Vector2(scl, scl);
      // Both alphas rise by 0.3 per unit of rot_spd until capped. At rot_spd 1 they are 1.0 and
      // 1.1; alpha1 reaches its 1.2 cap near rot_spd 1.67 and alpha2 reaches 1.5 near 2.33.
      rpe.alpha1 = Mathf.Min(1.2f, 0.7f + rot_spd * 0.3f);
      rpe.alpha2 = Mathf.Min(1.5f, 0.8f + rot_spd * 0.3f);
      rpe.decay1 = 0.5f; 
      rpe.decay2 = 0.7f; 
      rpe.start_scale1 = new Vector2(3, 6);
      rpe.start_scale2 = new Vector2(3.5f, 7);
      rpe.growth1 = new Vector2(0, 0.01f);
      rpe.growth2 = new Vector2(0, 0.02f);
      // The speeds stop growing at rot_spd 4 for the first value (0.5 + 2 = 2.5) and at 2.5 for
      // the second (1 + 2.5 = 3.5).
      rpe.start_speed1 = Mathf.Min(2.5f, 0.5f + rot_spd * 0.5f);
      rpe.start_speed2 = Mathf.Min(3.5f, 1.0f + rot_spd * 1.0f);
      rpe.rot_offset1 = 175;
      rpe.rot_offset2 = 185;
      rpe.rot_speed1 = 0;
      rpe.rot_speed2 = 0;
      rpe.friction = 0.015f;
      rpe.tex = AtlasIndex0.STREAK1;
      particle_bg2.EmitParticles(pos, rpe);

      // The four colours from the first layer are not reassigned, so the ring sprite uses the same
      // hues. With shape_scale zero and start speeds zero, it sits at pos and only rotates.
      rpe.color_fade_speed = 1.0f;
      rpe.color_randomize = false;
      rpe.emit_angle = 0;
      rpe.emit_count = 1;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.LINEAR;
      rpe.shape_scale = new Vector2(0, 0);
      rpe.alpha1 = 1.8f;
      rpe.alpha2 = 2; 
      rpe.decay1 = -2f;
      rpe.decay2 = -2.5f; 
      // dual_fade grows one-for-one with rot_spd up to 1.1; for example rot_spd 0.3 gives 0.7. The
      // first layer never sets this field.
      rpe.dual_fade = Mathf.Min(1.1f, 0.4f + rot_spd);
      rpe.start_scale1 = new Vector2(35,35);
      rpe.start_scale2 = new Vector2(75,75);
      rpe.growth1 = new Vector2(0, 0);
      rpe.growth2 = new Vector2(0.02f, 0.02f);
      rpe.start_speed1 = 0;
      rpe.start_speed2 = 0;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 360;
      // cc only flips the sign. With rot_spd 1, cc false gives 80 and 115, and cc true gives -80
      // and -115.
      rpe.rot_speed1 = !cc ? (rot_spd * 50 + 30) : (rot_spd * -50 - 30);
      rpe.rot_speed2 = !cc ? (rot_spd * 75 + 40) : (rot_spd * -75 - 40);
      rpe.friction = 0.0f;
      rpe.tex = AtlasIndex0.RING_ARC5;
      particle_bg2.EmitParticles(pos, rpe);
    }

    /// <summary>
    /// Emits seven layers at pos, four on particle_fg and three on particle_bg2, using the UI
    /// palette throughout. up_down swaps every emit_angle between 0 and 90. low_power lowers the
    /// counts of the first four layers, while the last three keep fixed counts.
    /// </summary>
    public void CreateGrayDestroy(Vector2 pos, bool up_down = false)
    {
      // Create particle emitter descriptor
      RPEmitter rpe = new RPEmitter();
      rpe.color1 = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1.0f, cp.ui_sat_hi, cp.ui_bri_hi);
      rpe.color2 = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1.0f, cp.ui_sat_hi, cp.ui_bri_lo);
      rpe.color1_end = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1.0f, cp.ui_sat_hi, cp.ui_bri_hi);
      rpe.color2_end = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1.0f, cp.ui_sat_hi, cp.ui_bri_lo);
      rpe.color_fade_speed = 0;
      rpe.color_randomize = true;
      // The block layers use this angle, and the two streak layers use the opposite choice, so the
      // streaks always run at 90 degrees to the blocks.
      rpe.emit_angle = up_down ? 90 : 0;
      rpe.emit_count = game_manager.low_power ? 4 : 6;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.LINEAR;
      rpe.shape_scale = new Vector2(0, 0);
      rpe.alpha1 = 1.5f;
      rpe.alpha2 = 2; 
      rpe.decay1 = 3f;
      rpe.decay2 = 4; 
      rpe.dual_fade = -1f;
      rpe.start_scale1 = new Vector2(35,35);
      rpe.start_scale2 = new Vector2(65,35);
      rpe.growth1 = new Vector2(-0.05f, -0.1f);
      rpe.growth2 = new Vector2(2f, 0.10f);
      rpe.start_speed1 = 0;
      rpe.start_speed2 = 0;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 0;
      rpe.rot_speed1 = 0;
      rpe.rot_speed2 = 0;
      rpe.friction = 0.0f;
      rpe.tex = AtlasIndex0.BLOCK_OUTLINE2;
      particle_fg.EmitParticles(pos, rpe);

      rpe.color_fade_speed = 1f;
      rpe.color_randomize = false;
      rpe.emit_angle = up_down ? 0 : 90;
      // In low-power mode this is the largest saving, at 30 particles instead of 40.
      rpe.emit_count = game_manager.low_power ? 30 : 40;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.BILINEAR;
      rpe.shape_scale = new Vector2(25f,35);
      rpe.alpha1 = 2.0f;
      rpe.alpha2 = 3.5f; 
      rpe.decay1 = 5f;
      rpe.decay2 = 8; 
      rpe.start_scale1 = new Vector2(1.2f, 8);
      rpe.start_scale2 = new Vector2(1.5f, 10);
      rpe.growth1 = new Vector2(0, 2f);
      rpe.growth2 = new Vector2(0, 5f);
      rpe.start_speed1 = 1;
      rpe.start_speed2 = 4;
      rpe.rot_offset1 = 180;
      rpe.rot_offset2 = 180;
      rpe.rot_speed1 = 0;
      rpe.rot_speed2 = 0;
      rpe.friction = 0.005f;
      rpe.tex = AtlasIndex0.BOX_GLOW1;
      particle_bg2.EmitParticles(pos, rpe);

      // dual_fade is set again to -1, the value it already holds, so this layer and the ones after
      // it start from -1 regardless of the layers above.
      rpe.color_fade_speed = 0;
      rpe.color_randomize = true;
      rpe.emit_angle = up_down ? 90 : 0;
      rpe.emit_count = game_manager.low_power ? 5 : 8;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.LINEAR;
      rpe.shape_scale = new Vector2(100, 0);
      rpe.alpha1 = 1.0f;
      rpe.alpha2 = 1.2f; 
      rpe.decay1 = 3f;
      rpe.decay2 = 5; 
      rpe.dual_fade = -1;
      rpe.start_scale1 = new Vector2(150,120);
      rpe.start_scale2 = new Vector2(200,150);
      rpe.growth1 = new Vector2(2f, 0.5f);
      rpe.growth2 = new Vector2(3f, 0.25f);
      rpe.start_speed1 = 0;
      rpe.start_speed2 = 0;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 0;
      rpe.rot_speed1 = 0;
      rpe.rot_speed2 = 0;
      rpe.friction = 0.0f;
      rpe.tex = AtlasIndex0.GLOW6;
      particle_bg2.EmitParticles(pos, rpe);

      // Fresh hues are drawn before the wide GLOW4 layer, so it can differ in colour from the
      // first three layers. The two single outlines that follow reuse these colours.
      rpe.color1 = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1.0f, cp.ui_sat_hi, cp.ui_bri_hi);
      rpe.color2 = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1.0f, cp.ui_sat_hi, cp.ui_bri_lo);
      rpe.color1_end = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1.0f, cp.ui_sat_hi, cp.ui_bri_hi);
      rpe.color2_end = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1.0f, cp.ui_sat_hi, cp.ui_bri_lo);
      rpe.color_fade_speed = 0;
      rpe.color_randomize = true;
      rpe.emit_angle = up_down ? 90 : 0;
      rpe.emit_count = game_manager.low_power ? 1 : 2;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.LINEAR;
      rpe.shape_scale = new Vector2(50, 0);
      rpe.alpha1 = 1.2f;
      rpe.alpha2 = 1.5f; 
      rpe.decay1 = 4f;
      rpe.decay2 = 6f; 
      rpe.dual_fade = -1;
      rpe.start_scale1 = new Vector2(200,40);
      rpe.start_scale2 = new Vector2(300,50);
      rpe.growth1 = new Vector2(2f, 0.2f);
      rpe.growth2 = new Vector2(3f, 0.1f);
      rpe.start_speed1 = 0;
      rpe.start_speed2 = 0;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 0;
      rpe.rot_speed1 = 0;
      rpe.rot_speed2 = 0;
      rpe.friction = 0.0f;
      rpe.tex = AtlasIndex0.GLOW4;
      particle_fg.EmitParticles(pos, rpe);

      // Two single square layers follow with sizes 36 and 34, one on particle_fg and one on
      // particle_bg2. Both shrink by 0.1 on each axis and are emitted with zero speed at pos.
      rpe.color_fade_speed = 0;
      rpe.color_randomize = true;
      rpe.emit_angle = up_down ? 90 : 0;
      rpe.emit_count = 1;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.LINEAR;
      rpe.shape_scale = new Vector2(0, 0);
      rpe.alpha1 = 2.0f;
      rpe.alpha2 = 3;
      rpe.decay1 = 5f;
      rpe.decay2 = 7; 
      rpe.dual_fade = -1;
      rpe.start_scale1 = new Vector2(36, 36);
      rpe.start_scale2 = new Vector2(36, 36);
      rpe.growth1 = new Vector2(-0.1f, -0.1f);
      rpe.growth2 = new Vector2(-0.1f, -0.1f);
      rpe.start_speed1 = 0;
      rpe.start_speed2 = 0;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 0;
      rpe.rot_speed1 = 0;
      rpe.rot_speed2 = 0;
      rpe.friction = 0.0f;
      rpe.tex = AtlasIndex0.BLOCK_OUTLINE2C;
      particle_fg.EmitParticles(pos, rpe);

      rpe.color_fade_speed = 0;
      rpe.color_randomize = true;
      rpe.emit_angle = up_down ? 90 : 0;
      rpe.emit_count = 1;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.LINEAR;
      rpe.shape_scale = new Vector2(0, 0);
      rpe.alpha1 = 2.0f;
      rpe.alpha2 = 3; 
      rpe.decay1 = 5f;
      rpe.decay2 = 7; 
      rpe.dual_fade = -1;
      rpe.start_scale1 = new Vector2(34, 34);
      rpe.start_scale2 = new Vector2(34, 34);
      rpe.growth1 = new Vector2(-0.1f, -0.1f);
      rpe.growth2 = new Vector2(-0.1f, -0.1f);
      rpe.start_speed1 = 0;
      rpe.start_speed2 = 0;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 0;
      rpe.rot_speed1 = 0;
      rpe.rot_speed2 = 0;
      rpe.friction = 0.0f;
      rpe.tex = AtlasIndex0.BLOCK_GRADIENT2;
      particle_bg2.EmitParticles(pos, rpe);

      rpe.color1 = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1.0f, cp.ui_sat_hi, cp.ui_bri_hi);
      rpe.color2 = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1.0f, cp.ui_sat_hi, cp.ui_bri_lo);
      rpe.color1_end = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1.0f, cp.ui_sat_hi, cp.ui_bri_hi);
      rpe.color2_end = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1.0f, cp.ui_sat_hi, cp.ui_bri_lo);
      rpe.color_fade_speed = 0;
      rpe.color_randomize = true;
      rpe.emit_angle = up_down ? 0 : 90;
      rpe.emit_count = 10;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.BILINEAR;
      rpe.shape_scale = new Vector2(35,30);
      rpe.alpha1 = 2.0f;
      rpe.alpha2 = 2.5f; 
      rpe.decay1 = 3f;
      rpe.decay2 = 4; 
      rpe.start_scale1 = new Vector2(4, 15);
      rpe.start_scale2 = new Vector2(4, 20);
      rpe.growth1 = new Vector2(0, 2f);
      rpe.growth2 = new Vector2(0, 5f);
      rpe.start_speed1 = 3;
      rpe.start_speed2 = 8;
      rpe.rot_offset1 = 180;
      rpe.rot_offset2 = 180;
      rpe.rot_speed1 = 0;
      rpe.rot_speed2 = 0;
      rpe.friction = 0.02f;
      rpe.tex = AtlasIndex0.STREAK1;
      particle_fg.EmitParticles(pos, rpe);
    }
    
    /// <summary>
    /// Draws two stacked 400-wide bars on particle_ui, both aligned to rot. The colours are the two
    /// fixed ends of the ui_hue1a to ui_hue2a range rather than a random hue.
    /// </summary>
    public void CreateUIPopupBlast(Vector2 pos, float rot)
    {

      // Create particle emitter descriptor
      RPEmitter rpe = new RPEmitter();
      rpe.color1 = HSBColor.ConvertToColor(cp.ui_hue1a, cp.ui_sat_hi, cp.ui_bri_hi);
      rpe.color2 = HSBColor.ConvertToColor(cp.ui_hue2a, cp.ui_sat_hi, cp.ui_bri_hi);
      rpe.color_fade_speed = 0;
      rpe.color_randomize = false;
      rpe.emit_angle = rot;
      rpe.emit_count = 1;
      rpe.emit_shape = ParticleEmitShape.LINE;
      rpe.emit_pattern = ParticleEmitPattern.LINEAR;
      rpe.shape_scale = new Vector2(0, 0);
      rpe.alpha1 = 1.5f;
      rpe.alpha2 = 2; 
      rpe.decay1 = 1.5f;
      rpe.decay2 = 2; 
      rpe.dual_fade = -1;
      // The chained assignment gives both size values the same 400 by 60, so only growth varies
      // between particles. The second layer narrows this to 400 by 50.
      rpe.start_scale1 = rpe.start_scale2 = new Vector2(400,60);
      rpe.growth1 = new Vector2(0, 2);
      rpe.growth2 = new Vector2(0, 5);
      rpe.start_speed1 = 0.01f;
      rpe.start_speed2 = 0.01f;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 0;
      rpe.rot_speed1 = 0;
      rpe.rot_speed2 = 0;
      rpe.friction = 0;
      rpe.tex = AtlasIndex0.GRADIENT_UD;
      particle_ui.EmitParticles(pos, rpe);

      // The second layer reuses the descriptor, so the colours set above carry into it.
      rpe.color_fade_speed = 0;
      rpe.color_randomize = false;
      rpe.emit_angle = rot;
      rpe.emit_count = 1;
      rpe.emit_shape = ParticleEmitShape.LINE;
      rpe.emit_pattern = ParticleEmitPattern.LINEAR;
      rpe.shape_scale = new Vector2(0, 0);
      rpe.alpha1 = 1.5f;
      rpe.alpha2 = 2; 
      rpe.decay1 = 1.5f;
      rpe.decay2 = 2; 
      rpe.dual_fade = -1;
      rpe.start_scale1 = rpe.start_scale2 = new Vector2(400,50);
      rpe.growth1 = new Vector2(0, 1);
      rpe.growth2 = new Vector2(0, 1.5f);
      rpe.start_speed1 = 0.01f;
      rpe.start_speed2 = 0.01f;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 0;
      rpe.rot_speed1 = 0;
      rpe.rot_speed2 = 0;
      rpe.friction = 0;
      rpe.tex = AtlasIndex0.GRADIENT_EFFECT3;
      particle_ui.EmitParticles(pos, rpe);
    }

    /// <summary>
    /// Emits one spinning RING_ARC5 on particle_ui around a button. highlight raises the
    /// brightness, widens the size factor and speeds up the rotation.
    /// </summary>
    public void CreateUIButtonSwirl(Vector2 pos, float scl, bool highlight)
    {

      // Create particle emitter descriptor
      RPEmitter rpe = new RPEmitter();
      // A single hue is drawn once and assigned to both colours, so the ring has one colour per
      // call.
      rpe.color1 = rpe.color2 = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1.0f, cp.ui_sat_hi, highlight ? cp.ui_bri_hi : cp.ui_bri_lo);
      rpe.color_fade_speed = 0;
      rpe.color_randomize = false;
      rpe.emit_angle = 0;
      rpe.emit_count = 1;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.SWIRL;
      rpe.shape_scale = new Vector2(0, 0);
      rpe.alpha1 = 0;
      rpe.alpha2 = 0; 
      rpe.decay1 = -2;
      rpe.decay2 = -1.5f; 
      rpe.dual_fade = 1.1f;

      // scl arrives as a multiplier and leaves as a size in GRID_SZ units. For example, scl 1 with
      // highlight gives GRID_SZ times a value from 1.3 to 1.8, or 1.3 to 1.6 without highlight.
      scl *= (GRID_SZ * (highlight ? UnityEngine.Random.Range(1.3f, 1.8f) : UnityEngine.Random.Range(1.3f, 1.6f)));
      rpe.start_scale1 = rpe.start_scale2 = new Vector2(scl,scl);
      rpe.growth1 = new Vector2(0, 0);
      rpe.growth2 = new Vector2(-0.005f, -0.005f);
      rpe.start_speed1 = 0;
      rpe.start_speed2 = 0;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 360;
      // The rotation values move from 200 and 300 up to 250 and 400 when highlight is set.
      rpe.rot_speed1 = highlight ? 250 : 200;
      rpe.rot_speed2 = highlight ? 400 : 300;
      rpe.friction = 0.0f;
      rpe.tex = AtlasIndex0.RING_ARC5;
      particle_ui.EmitParticles(pos, rpe);
    }

    /// <summary>
    /// Emits 15 RING_ARC2 rings on particle_ui with fixed UI hues. The sizes are fractions of
    /// GRID_SZ and the rotation values range from 100 to 300.
    /// </summary>
    public void CreateUIHelperActivate(Vector2 pos)
    {
      // Create particle emitter descriptor
      RPEmitter rpe = new RPEmitter();
      rpe.color1 = HSBColor.ConvertToColor(cp.ui_hue1, cp.ui_sat_hi, cp.ui_bri_hi);
      rpe.color2 = HSBColor.ConvertToColor(cp.ui_hue2, cp.ui_sat_hi, cp.ui_bri_hi);
      rpe.color_fade_speed = 0;
      rpe.color_randomize = false;
      rpe.emit_angle = 0;
      rpe.emit_count = 15;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.LINEAR;
      rpe.shape_scale = new Vector2(0, 0);
      rpe.alpha1 = 1.2f;
      rpe.alpha2 = 1.5f; 
      rpe.decay1 = 1.5f;
      rpe.decay2 = 3f; 
      rpe.dual_fade = -1f;
      // The base size is 0.6 grid cells, and the second size value is 1.3 times that, about 0.78
      // cells.
      float scl = GRID_SZ * 0.60f * 1f;
      rpe.start_scale1 = new Vector2(scl,scl);
      rpe.start_scale2 = new Vector2(scl*1.3f,scl*1.3f);
      rpe.growth1 = new Vector2(1f, 1f);
      rpe.growth2 = new Vector2(3f, 3f);
      rpe.start_speed1 = 0;
      rpe.start_speed2 = 0;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 360;
      rpe.rot_speed1 = 100;
      rpe.rot_speed2 = 300;
      rpe.friction = 0;
      rpe.tex = AtlasIndex0.RING_ARC2;
      particle_ui.EmitParticles(pos, rpe);
    }

    /// <summary>
    /// Emits one swirl on particle_ui using the background palette instead of the swirl palette. It
    /// rotates far more slowly (30 to 90) than CreatePivotSwirl, and the sprite defaults to
    /// RING_ARC8.
    /// </summary>
    public void CreatePivotSwirlUI(Vector2 pos, float scl, AtlasIndex0 at_idx = AtlasIndex0.RING_ARC8)
    {
      // Create particle emitter descriptor
      RPEmitter rpe = new RPEmitter();
      // Each brightness gets its own random offset of -0.1 to 0.2; for example, bg_bri1 of 0.5
      // gives 0.4 to 0.7.
      rpe.color1 = HSBColor.ConvertToColor(cp.bg_hue1, cp.bg_sat, cp.bg_bri1 + UnityEngine.Random.Range(-0.1f,0.2f));
      rpe.color2 = HSBColor.ConvertToColor(cp.bg_hue2, cp.bg_sat, cp.bg_bri2 + UnityEngine.Random.Range(-0.1f,0.2f));
      rpe.color_fade_speed = 0;
      rpe.color_randomize = false;
      rpe.emit_angle = 0;
      rpe.emit_count = 1;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.SWIRL;
      rpe.shape_scale = new Vector2(0, 0);
      rpe.alpha1 = 0;
      rpe.alpha2 = 0; 
      rpe.decay1 = -0.5f;
      rpe.decay2 = -0.4f; 
      rpe.dual_fade = 0.4f;
      rpe.start_scale1 = rpe.start_scale2 = new Vector2(scl,scl);
      rpe.growth1 = new Vector2(0, 0);
      rpe.growth2 = new Vector2(-0.005f, -0.005f);
      rpe.start_speed1 = 0;
      rpe.start_speed2 = 0;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 360;
      rpe.rot_speed1 = 30;
      rpe.rot_speed2 = 90;
      rpe.friction = 0.0f;
      rpe.tex = at_idx;
      particle_ui.EmitParticles(pos, rpe);
    }

    /// <summary>
    /// Emits one swirl on particle_fg with hues from the swirl range. The turbo branch below
    /// overrides decay and, half the time, the spin direction before the single emit.
    /// </summary>
    public void CreatePivotSwirl(Vector2 pos, float scl, AtlasIndex0 at_idx = AtlasIndex0.RING_ARC8, bool turbo = false)
    {
      // Create particle emitter descriptor
      RPEmitter rpe = new RPEmitter();
      rpe.color1 = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.swirl_hue1, cp.swirl_hue2) % 1.0f, cp.swirl_sat, cp.swirl_bri);
      rpe.color2 = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.swirl_hue1, cp.swirl_hue2) % 1.0f, cp.swirl_sat, cp.swirl_bri);
      rpe.color_fade_speed = 0;
      rpe.color_randomize = false;
      rpe.emit_angle = 0;
      rpe.emit_count = 1;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.SWIRL;
      rpe.shape_scale = new Vector2(0, 0);
      rpe.alpha1 = 0;
      rpe.alpha2 = 0; 
      rpe.decay1 = -2.5f;
      rpe.decay2 = -2f; 
      rpe.dual_fade = 1.1f;
      rpe.start_scale1 = rpe.start_scale2 = new Vector2(scl,scl);
      rpe.growth1 = new Vector2(0, 0);
      rpe.growth2 = new Vector2(-0.005f, -0.005f);
      rpe.start_speed1 = 0;
      rpe.start_speed2 = 0;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 360;
      rpe.rot_speed1 = 180;
      rpe.rot_speed2 = 360;
      rpe.friction = 0.0f;
      rpe.tex = at_idx;
      // With turbo, the decay values grow in magnitude from -2.5 and -2 to -4 and -3.5. When
      // Random.value is above 0.5, the rotation values become -360 and -180, mirroring the default
      // 180 and 360.
      if(turbo)
      {
        rpe.decay1 = -4;
        rpe.decay2 = -3.5f;
        if(UnityEngine.Random.value > 0.5f)
        {
          rpe.rot_speed1 = -360;
          rpe.rot_speed2 = -180;
        }
      }
      particle_fg.EmitParticles(pos, rpe);
    }

    /// <summary>
    /// Emits one swirl on particle_bg2. Unlike CreatePivotSwirl, it sets end colours at 80%
    /// brightness with color_fade_speed 1, and growth runs from -0.02 to 0.02 instead of zero or
    /// shrinking.
    /// </summary>
    public void CreatePivotLargeSwirl(Vector2 pos, float scl, AtlasIndex0 at_idx = AtlasIndex0.RING_ARC8)
    {
      // Create particle emitter descriptor
      RPEmitter rpe = new RPEmitter();
      rpe.color1 = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.swirl_hue1, cp.swirl_hue2) % 1.0f, cp.swirl_sat, cp.swirl_bri);
      rpe.color2 = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.swirl_hue1, cp.swirl_hue2) % 1.0f, cp.swirl_sat, cp.swirl_bri);
      rpe.color1_end = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.swirl_hue1, cp.swirl_hue2) % 1.0f, cp.swirl_sat, cp.swirl_bri * 0.8f);
      rpe.color2_end = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.swirl_hue1, cp.swirl_hue2) % 1.0f, cp.swirl_sat, cp.swirl_bri * 0.8f);
      rpe.color_fade_speed = 1.0f;
      rpe.color_randomize = false;
      rpe.emit_angle = 0;
      rpe.emit_count = 1;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.SWIRL;
      rpe.shape_scale = new Vector2(0, 0);
      rpe.alpha1 = 0;
      rpe.alpha2 = 0; 
      rpe.decay1 = -2.5f;
      rpe.decay2 = -2f; 
      rpe.dual_fade = 1.1f;
      rpe.start_scale1 = rpe.start_scale2 = new Vector2(scl, scl);
      rpe.growth1 = new Vector2(-0.02f, -0.02f);
      rpe.growth2 = new Vector2(0.02f, 0.02f);
      rpe.start_speed1 = 0;
      rpe.start_speed2 = 0;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 360;
      rpe.rot_speed1 = 180;
      rpe.rot_speed2 = 360;
      rpe.friction = 0.0f;
      rpe.tex = at_idx;
      particle_bg2.EmitParticles(pos, rpe);
    }

    /// <summary>
    /// Emits two layers on particle_fg in the caller's colour: a gradient block and a slightly
    /// larger glow box. Both are emitted at pos with no rotation.
    /// </summary>
    public void CreateFinalizeRotate(Vector2 pos, Color clr)
    {

      // Create particle emitter descriptor
      RPEmitter rpe = new RPEmitter();
      rpe.color1 = rpe.color2 = clr;
      // Unity's Color times float scales all four channels, alpha included. For example, a
      // ui_flicker of 0.1 makes the end colour clr times 0.8.
      rpe.color1_end = rpe.color2_end = clr * (1 - cp.ui_flicker * 2);
      rpe.color_fade_speed = 0;
      rpe.color_randomize = true;
      rpe.emit_angle = 0;
      rpe.emit_count = 1;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.LINEAR;
      rpe.shape_scale = new Vector2(0, 0);
      rpe.alpha1 = 2.0f;
      rpe.alpha2 = 2.5f; 
      rpe.decay1 = 4f;
      rpe.decay2 = 5f; 
      rpe.dual_fade = -1f;
      rpe.start_scale1 = new Vector2(34,34);
      rpe.start_scale2 = new Vector2(35,35);
      rpe.growth1 = new Vector2(0.5f, 0.5f);
      rpe.growth2 = new Vector2(0.6f, 0.6f);
      rpe.start_speed1 = 0;
      rpe.start_speed2 = 0;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 0;
      rpe.rot_speed1 = 0;
      rpe.rot_speed2 = 0;
      rpe.friction = 0;
      rpe.tex = AtlasIndex0.BLOCK_GRADIENT1A;
      particle_fg.EmitParticles(pos, rpe);

      // The glow box keeps clr and the darker end colour from the first layer. It differs mainly
      // in size (37 to 39), growth, a start speed of up to 0.5, and friction 0.01.
      rpe.color_fade_speed = 0;
      rpe.color_randomize = true;
      rpe.emit_angle = 0;
      rpe.emit_count = 1;
      rpe.emit_shape = ParticleEmitShape.BOX;
      rpe.emit_pattern = ParticleEmitPattern.BILINEAR;
      rpe.shape_scale = new Vector2(1,1);
      rpe.alpha1 = 0.8f;
      rpe.alpha2 = 0.9f; 
      rpe.decay1 = 1f;
      rpe.decay2 = 1.2f; 
      rpe.dual_fade = -1f;
      rpe.start_scale1 = new Vector2(37,37);
      rpe.start_scale2 = new Vector2(39,39);
      rpe.growth1 = new Vector2(1, 1);
      rpe.growth2 = new Vector2(1.5f, 1.5f);
      rpe.start_speed1 = 0;
      rpe.start_speed2 = 0.5f;
      rpe.rot_offset1 = 0;
      rpe.rot_offset2 = 0;
      rpe.rot_speed1 = 0;
      rpe.rot_speed2 = 0;
      rpe.friction = 0.01f;
      rpe.tex = AtlasIndex0.BOX_GLOW2;
      particle_fg.EmitParticles(pos, rpe);
    }
  }
}
