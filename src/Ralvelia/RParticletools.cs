/*
 * Spawns, animates and retires 2D particles. An RPEmitter holds paired settings, and each new
 * particle draws its values from the range between the pair. A ParticleManager owns a fixed-size
 * array of ParticleStruct values and uses it as a ring buffer. EmitParticles picks a shape
 * routine, which writes a start position into the slot at next_particle and then calls
 * CreateParticlesShared. That method fills in the remaining fields and advances the cursor. Update
 * then fades, moves, spins and grows every live slot once per call, and kills a slot when its
 * alpha or either scale axis drops below zero. Palette and MSParticle are plain data holders.
 */
using UnityEngine;
using System;

namespace Ralvelia{
[Serializable]
public class RPEmitter {
	public Vector2 start_scale1;
	public Vector2 start_scale2;
	public Vector2 growth1;
	public Vector2 growth2;
	public ParticleEmitShape emit_shape;
	public ParticleEmitPattern emit_pattern;
	public Vector2 shape_scale;
	public int emit_count;
	public float emit_angle;
	public Color color1;
	public Color color2;
	public bool color_randomize;
	public Color color1_end;
	public Color color2_end;
	public float color_fade_speed;
	public AtlasIndex0 tex;
	public float rot_offset1;
	public float rot_offset2;
	public float rot_speed1;
	public float rot_speed2;
	public float alpha1;
	public float alpha2;
	public float decay1;
	public float decay2;
	public float dual_fade;
	public float start_speed1;
	public float start_speed2;
	public float friction;
	
	public RPEmitter() {
	}
	
	/// <summary>
	/// Builds C# statements that assign every setting to an emitter taken from rpe_data, so current
	/// values can be pasted into code. For example, idx 3 produces a first line targeting
	/// RPEData.CLIPBOARD3. Each statement ends in a newline, and one blank line closes the block.
	/// </summary>
	public string GenerateCodeString(int idx) {
		string str = string.Empty;
		
		str += string.Format("			rpe = rpe_data[(int)RPEData.CLIPBOARD{0}];\n", idx); 
		// Only r, g and b are written, so the alpha of each color is not carried into the
		// generated code.
		str += string.Format("			rpe.color1 = new Color({0}f, {1}f, {2}f);\n", color1.r, color1.g, color1.b);  
		str += string.Format("			rpe.color2 = new Color({0}f, {1}f, {2}f);\n", color2.r, color2.g, color2.b);  
		str += string.Format("			rpe.color1_end = new Color({0}f, {1}f, {2}f);\n", color1_end.r, color1_end.g, color1_end.b);  
		str += string.Format("			rpe.color2_end = new Color({0}f, {1}f, {2}f);\n", color2_end.r, color2_end.g, color2_end.b);  
		str += string.Format("			rpe.color_fade_speed = {0}f;\n", color_fade_speed);	
		// bool.ToString gives "True" or "False", so it is lowercased to form a valid C# literal.
		str += string.Format("			rpe.color_randomize = {0};\n", color_randomize.ToString().ToLower());	
		str += string.Format("			rpe.emit_angle = {0}f;\n", emit_angle);	
		str += string.Format("			rpe.emit_count = {0};\n", emit_count);
		// Enum values print as their member names, which makes the qualified name a valid
		// expression.
		str += string.Format("			rpe.emit_shape = ParticleEmitShape.{0};\n", emit_shape);
		str += string.Format("			rpe.emit_pattern = ParticleEmitPattern.{0};\n", emit_pattern);
		str += string.Format("			rpe.shape_scale = new Vector2({0}f, {1}f);\n", shape_scale.x, shape_scale.y);
		
		str += string.Format("			rpe.alpha1 = {0}f;\n", alpha1);
		str += string.Format("			rpe.alpha2 = {0}f;\n", alpha2);
		str += string.Format("			rpe.decay1 = {0}f;\n", decay1);
		str += string.Format("			rpe.decay2 = {0}f;\n", decay2);
		str += string.Format("			rpe.dual_fade = {0}f;\n", dual_fade);
		
		str += string.Format("			rpe.start_scale1 = new Vector2({0}f, {1}f);\n", start_scale1.x, start_scale1.y);
		str += string.Format("			rpe.start_scale2 = new Vector2({0}f, {1}f);\n", start_scale2.x, start_scale2.y);
		
		str += string.Format("			rpe.growth1 = new Vector2({0}f, {1}f);\n", growth1.x, growth1.y);
		str += string.Format("			rpe.growth2 = new Vector2({0}f, {1}f);\n", growth2.x, growth2.y);
		str += string.Format("			rpe.start_speed1 = {0}f;\n", start_speed1);
		str += string.Format("			rpe.start_speed2 = {0}f;\n", start_speed2);
		
		str += string.Format("			rpe.rot_offset1 = {0}f;\n", rot_offset1);
		str += string.Format("			rpe.rot_offset2 = {0}f;\n", rot_offset2);
		str += string.Format("			rpe.rot_speed1 = {0}f;\n", rot_speed1);
		str += string.Format("			rpe.rot_speed2 = {0}f;\n", rot_speed2);
		
		str += string.Format("			rpe.friction = {0}f;\n", friction);
		str += string.Format("			rpe.tex = AtlasIndex0.{0};\n", tex);

		str += "\n";
		
		return str;
	}
	
	/// <summary>
	/// Copies every field of src into this instance, tex included, so the two emitters match in
	/// full.
	/// </summary>
	public void CopyFrom(RPEmitter src) {
		// Vector2 and Color are Unity structs, so these assignments copy values and share no state
		// with src afterwards.
		color1 = src.color1;
		color2 = src.color2;
		color1_end = src.color1_end;
		color2_end = src.color2_end;
		color_fade_speed = src.color_fade_speed;
		color_randomize = src.color_randomize;
		emit_angle = src.emit_angle;
		emit_count = src.emit_count;
		emit_shape = src.emit_shape;
		emit_pattern = src.emit_pattern;
		shape_scale = src.shape_scale;
		
		alpha1 = src.alpha1;
		alpha2 = src.alpha2;
		decay1 = src.decay1;
		decay2 = src.decay2;
		dual_fade = src.dual_fade;
		
		start_scale1 = src.start_scale1;
		start_scale2 = src.start_scale2;
		growth1 = src.growth1;
		growth2 = src.growth2;
		start_speed1 = src.start_speed1;
		start_speed2 = src.start_speed2;
		
		rot_speed1 = src.rot_speed1;
		rot_speed2 = src.rot_speed2;
		rot_offset1 = src.rot_offset1;
		rot_offset2 = src.rot_offset2;
		friction = src.friction;
		tex = src.tex;
	}
}
	
public class ParticleManager {
	/// <summary>
	/// The constructor overwrites this value, and it is also used as the array length and the wrap
	/// modulus for next_particle.
	/// </summary>
	public int MAX_PARTICLES = 2000;
	
	/// <summary>
	/// The slot the next spawn writes into. It wraps to 0 after the last slot, so once the array is
	/// full, new particles overwrite slots whether or not they are still alive.
	/// </summary>
	public int next_particle;
	public ParticleStruct[] particle;
	public RGame game;
	
	public ParticleManager(RGame g, int max_particles = 2000) {
		game = g;
		MAX_PARTICLES = max_particles;
		particle = new ParticleStruct[MAX_PARTICLES];
		for(int i = 0 ; i < MAX_PARTICLES ; ++i) {
			// Every slot starts with alive false, so Update skips it until a creator fills it.
			particle[i].Initialize();
		}
	}
	
	/// <summary>
	/// Multiplies decay on live particles, so spd 4 turns a decay of 0.5 into 2 and shortens their
	/// remaining life. A particle still fading in has negative decay, so its alpha rises faster
	/// instead, and one with zero decay is unaffected.
	/// </summary>
	public void FadeAllFast(float spd = 4) {
		for(int i = 0 ; i < MAX_PARTICLES ; i++) {
			if( particle[i].alive ) {
				particle[i].decay *= spd; 
			}
		}
	}
	
	/// <summary>
	/// A shape that matches no case emits nothing.
	/// </summary>
	public void EmitParticles(Vector2 pos, RPEmitter rpe) {
		switch(rpe.emit_shape) {
		case ParticleEmitShape.BOX:
			CreateParticlesBox(pos, rpe);
			break;
		case ParticleEmitShape.CIRCLE:
			CreateParticlesCircle(pos, rpe);
			break;
		case ParticleEmitShape.CIRCLE_EDGE:
			CreateParticlesCircleEdge(pos, rpe);
			break;
		case ParticleEmitShape.CONE:
			CreateParticlesCone(pos, rpe);
			break;
		case ParticleEmitShape.LINE:
			CreateParticlesLine(pos, rpe);
			break;
		}
	}
	
	/// <summary>
	/// Each shape routine must set position on particle[next_particle] before calling
	/// CreateParticlesShared, because that call advances the cursor. Here offsets fall uniformly in
	/// a rectangle: shape_scale (2, 1) gives x in [-2, 2] and y in [-1, 1].
	/// </summary>
	public void CreateParticlesBox(Vector2 pos, RPEmitter rpe) {
		Vector2 offset;
		for(int i = 0 ; i < rpe.emit_count ; i++) {
			offset.x = UnityEngine.Random.Range(-rpe.shape_scale.x, rpe.shape_scale.x);
			offset.y = UnityEngine.Random.Range(-rpe.shape_scale.y, rpe.shape_scale.y);
			particle[next_particle].position.x = pos.x + offset.x;
			particle[next_particle].position.y = pos.y + offset.y;
			CreateParticlesShared(offset, rpe);
		}
	}
	
	public void CreateParticlesCircle(Vector2 pos, RPEmitter rpe) {
		Vector2 offset;
		float mag;
		for(int i = 0 ; i < rpe.emit_count ; i++) {
			offset = RUtility.RandomUnitVector();
			// The magnitude is uniform in [0, 1] instead of its square root, so points cluster
			// toward the center. Per-axis scaling stretches the circle into an ellipse.
			mag = UnityEngine.Random.value;
			offset.x = offset.x * mag * rpe.shape_scale.x;
			offset.y = offset.y * mag * rpe.shape_scale.y;
			particle[next_particle].position.x = pos.x + offset.x;
			particle[next_particle].position.y = pos.y + offset.y;
			CreateParticlesShared(offset, rpe);
		}
	}
	
	/// <summary>
	/// Places every particle on the outline of the ellipse with radii shape_scale.x and
	/// shape_scale.y.
	/// </summary>
	public void CreateParticlesCircleEdge(Vector2 pos, RPEmitter rpe) {
		Vector2 offset;
		
		for(int i = 0 ; i < rpe.emit_count ; i++) {
			offset = RUtility.RandomUnitVector();
			offset.x = offset.x * rpe.shape_scale.x;
			offset.y = offset.y * rpe.shape_scale.y;
			particle[next_particle].position.x = pos.x + offset.x;
			particle[next_particle].position.y = pos.y + offset.y;
			CreateParticlesShared(offset, rpe);
		}
	}
	
	/// <summary>
	/// shape_scale.y is the cone's center angle in degrees, shape_scale.x is the maximum distance,
	/// and emit_angle is the half-spread. For example, shape_scale (5, 90) with emit_angle 30 gives
	/// angles from 60° to 120° at distances from 0 to 5.
	/// </summary>
	public void CreateParticlesCone(Vector2 pos, RPEmitter rpe, bool degrees = true) {
		float base_angle = rpe.shape_scale.y * Mathf.Deg2Rad;
		float theta = rpe.emit_angle * Mathf.Deg2Rad;
		
		Vector2 offset;

		for(int i = 0 ; i < rpe.emit_count ; i++) {
			float an = base_angle + UnityEngine.Random.Range(-theta, theta);
			float sn = Mathf.Sin(an);
			float cn = Mathf.Cos(an);
			
			offset.x = UnityEngine.Random.Range(0f, rpe.shape_scale.x);
			offset.y = offset.x * sn;
			offset.x = offset.x * cn;
			particle[next_particle].position.x = pos.x + offset.x;
			particle[next_particle].position.y = pos.y + offset.y;
			CreateParticlesShared(offset, rpe);
		}
	}
	
	/// <summary>
	/// Spreads particles along a segment of half-length shape_scale.x, rotated by shape_scale.y
	/// degrees. At 0° the segment is horizontal, and at 90° the x offset is near zero.
	/// </summary>
	public void CreateParticlesLine(Vector2 pos, RPEmitter rpe, bool degrees = true) {
		float base_angle = rpe.shape_scale.y * Mathf.Deg2Rad;
		
		float sn = Mathf.Sin(base_angle);
		float cn = Mathf.Cos(base_angle);
		Vector2 offset;
		
		for(int i = 0 ; i < rpe.emit_count ; i++) {
			offset.x = UnityEngine.Random.Range(-rpe.shape_scale.x, rpe.shape_scale.x);
			offset.y = offset.x * sn;
			offset.x = offset.x * cn;
			particle[next_particle].position.x = pos.x + offset.x;
			particle[next_particle].position.y = pos.y + offset.y;
			CreateParticlesShared(offset, rpe);
		}
	}

	/// <summary>
	/// Sets everything except position on the slot at next_particle, then advances the cursor.
	/// Every pattern branch assigns dir, and a pattern value without its own case falls into RANDOM
	/// through the default label.
	/// </summary>
	public void CreateParticlesShared(Vector2 offset, RPEmitter rpe) {
		Vector2 dir;
		switch(rpe.emit_pattern) {
		case ParticleEmitPattern.LINEAR:
			dir = RUtility.AngleToVector(rpe.emit_angle * Mathf.Deg2Rad);
			particle[next_particle].rotation = RUtility.VectorToAngle(dir);
			break;
		case ParticleEmitPattern.BILINEAR:
			dir = RUtility.AngleToVector(rpe.emit_angle * Mathf.Deg2Rad);
			if( UnityEngine.Random.value > 0.5f ) {
				dir.x *= -1f;
				dir.y *= -1f;
			}
			particle[next_particle].rotation = RUtility.VectorToAngle(dir);
			break;
		case ParticleEmitPattern.RADIAL:
			// The direction points away from the emitter center. A zero offset normalizes to a
			// zero vector, which leaves the particle with no velocity.
			dir = offset.normalized;
			particle[next_particle].rotation = RUtility.VectorToAngle(dir);
			break;
		case ParticleEmitPattern.RADIAL_IN:
			dir = -offset.normalized;
			particle[next_particle].rotation = RUtility.VectorToAngle(dir);
			break;
		default:
		case ParticleEmitPattern.RANDOM:
			dir = RUtility.RandomUnitVector();
			particle[next_particle].rotation = RUtility.VectorToAngle(dir);
			break;
		case ParticleEmitPattern.SWIRL:
			offset.Normalize();
			// Turns the offset a quarter turn counterclockwise: offset (1, 0) gives dir (0, 1).
			// SWIRL_CC below uses (y, -x) and turns it the other way.
			dir.x = -offset.y;
			dir.y = offset.x;
			particle[next_particle].rotation = RUtility.VectorToAngle(dir);
			break;
		case ParticleEmitPattern.SWIRL_CC:
			offset.Normalize();
			dir.x = offset.y;
			dir.y = -offset.x;
			particle[next_particle].rotation = RUtility.VectorToAngle(dir);
			break;
		}
		particle[next_particle].direction.x = dir.x;
		particle[next_particle].direction.y = dir.y;
		// The random rotation offset and spin speed are given in degrees and stored in radians.
		particle[next_particle].rotation += UnityEngine.Random.Range(rpe.rot_offset1, rpe.rot_offset2) * Mathf.Deg2Rad;
		particle[next_particle].rot_speed = UnityEngine.Random.Range(rpe.rot_speed1, rpe.rot_speed2) * Mathf.Deg2Rad;		
	
		particle[next_particle].speed = UnityEngine.Random.Range(rpe.start_speed1, rpe.start_speed2);
		particle[next_particle].friction = rpe.friction;
		particle[next_particle].alpha = UnityEngine.Random.Range(rpe.alpha1, rpe.alpha2);
		particle[next_particle].decay = UnityEngine.Random.Range(rpe.decay1, rpe.decay2);
		
		// Velocity is fixed here from speed and direction. Afterwards Update changes only
		// velocity, through gravity and friction, not speed or direction.
		particle[next_particle].velocity.x = particle[next_particle].speed * particle[next_particle].direction.x;
		particle[next_particle].velocity.y = particle[next_particle].speed * particle[next_particle].direction.y;

		// One weight drives both axes, so x and y scale are not sampled independently. growth uses
		// its own single weight below.
		float weight = UnityEngine.Random.value;
		particle[next_particle].scale.x = RUtility.WeightedAverage(rpe.start_scale1.x, rpe.start_scale2.x, weight);
		particle[next_particle].scale.y = RUtility.WeightedAverage(rpe.start_scale1.y, rpe.start_scale2.y, weight);

		float weight2 = UnityEngine.Random.value;
		particle[next_particle].growth.x = RUtility.WeightedAverage(rpe.growth1.x, rpe.growth2.x, weight2);
		particle[next_particle].growth.y = RUtility.WeightedAverage(rpe.growth1.y, rpe.growth2.y, weight2);
		
		// color_start keeps the sampled start color, because color is overwritten each frame when
		// the color is randomized or fading.
		particle[next_particle].color = particle[next_particle].color_start = Color.Lerp(rpe.color1, rpe.color2, UnityEngine.Random.value);
		particle[next_particle].color_end = Color.Lerp(rpe.color1_end, rpe.color2_end, UnityEngine.Random.value);
		particle[next_particle].color_randomize = rpe.color_randomize;
		particle[next_particle].color_fade_speed = rpe.color_fade_speed;
		particle[next_particle].color_fade = 0;
		
		particle[next_particle].alive = true;
		particle[next_particle].tex_index = (int)rpe.tex;
		
		particle[next_particle].dual_fade = rpe.dual_fade;
		// When dual_fade is set, alpha starts at 0 and rises only if decay is negative. Once alpha
		// passes dual_fade, Update flips decay and clears dual_fade.
		if( rpe.dual_fade > 0 ) {
			particle[next_particle].alpha = 0;
		}
		// Alpha may exceed 1. Update changes color.a only while alpha is below 1, so for example
		// alpha 2 keeps the particle fully opaque until alpha decays under 1.
		particle[next_particle].color.a = Mathf.Min(1, particle[next_particle].alpha);
		
		next_particle = (next_particle + 1) % MAX_PARTICLES;
	}
	
	/// <summary>
	/// Spawns a stationary particle with fixed color. It does not set color_start, which is
	/// harmless because color_randomize is false and color_fade_speed is 0, so Update never reads
	/// color_start. dual_fade -1 disables fade-in.
	/// </summary>
	public void CreateSimple(Vector2 pos, int tx, Vector2 scl, float grw, Color clr1, float dcy, float alpha, bool randomize_rot = false) {
		particle[next_particle].position.x = pos.x;
		particle[next_particle].position.y = pos.y;
		particle[next_particle].direction.x = 0;
		particle[next_particle].direction.y = 0;
		particle[next_particle].speed = 0;
		particle[next_particle].decay = dcy;
		particle[next_particle].scale.x = scl.x;
		particle[next_particle].scale.y = scl.y;
		particle[next_particle].growth.x = grw;
		particle[next_particle].growth.y = grw;
		particle[next_particle].color = clr1;
		particle[next_particle].alpha = alpha;
		particle[next_particle].alive = true;
		particle[next_particle].tex_index = tx;
		particle[next_particle].dual_fade = -1f;
		
		particle[next_particle].velocity.x = 0;
		particle[next_particle].velocity.y = 0;
		particle[next_particle].color_end = clr1;
		particle[next_particle].color_randomize = false;
		particle[next_particle].color_fade_speed = 0;
		particle[next_particle].friction = 0;
		// When randomized, rotation is a full turn in radians, from 0 to 2π.
		particle[next_particle].rotation = randomize_rot ? UnityEngine.Random.Range(0f, Mathf.PI * 2f) : 0f;
		particle[next_particle].rot_speed = 0;
		
		next_particle = (next_particle + 1) % MAX_PARTICLES;
	}
	
	/// <summary>
	/// Same as CreateSimple, except growth is set per axis and rotation is always 0.
	/// </summary>
	public void CreateSimple2(Vector2 pos, int tx, Vector2 scl, float grwx, float grwy, Color clr1, float dcy, float alpha) {
		particle[next_particle].position.x = pos.x;
		particle[next_particle].position.y = pos.y;
		particle[next_particle].direction.x = 0;
		particle[next_particle].direction.y = 0;
		particle[next_particle].speed = 0;
		particle[next_particle].decay = dcy;
		particle[next_particle].scale.x = scl.x;
		particle[next_particle].scale.y = scl.y;
		particle[next_particle].growth.x = grwx;
		particle[next_particle].growth.y = grwy;
		particle[next_particle].color = clr1;
		particle[next_particle].alpha = alpha;
		particle[next_particle].alive = true;
		particle[next_particle].tex_index = tx;
		particle[next_particle].dual_fade = -1f;
		
		particle[next_particle].velocity.x = 0;
		particle[next_particle].velocity.y = 0;
		particle[next_particle].color_end = clr1;
		particle[next_particle].color_randomize = false;
		particle[next_particle].color_fade_speed = 0;
		particle[next_particle].friction = 0;
		particle[next_particle].rotation = 0;
		particle[next_particle].rot_speed = 0;
		
		next_particle = (next_particle + 1) % MAX_PARTICLES;
	}
	
	/// <summary>
	/// Color fade, motion and growth scale by RGame.FRAMETIME_RATIO, while alpha and spin scale by
	/// RGame.FRAMETIME_ACTUAL.
	/// </summary>
	public void Update() {
		for(int i = 0 ; i < MAX_PARTICLES ; i++) {
			if( particle[i].alive ) {
				if( particle[i].color_randomize ) {
					particle[i].color = Color.Lerp(particle[i].color_start, particle[i].color_end, UnityEngine.Random.value);
				}
				else if( particle[i].color_fade_speed > 0 ) {
					// color_fade grows without bound, but Unity's Color.Lerp clamps t to [0, 1],
					// so the color holds at color_end once color_fade reaches 1.
					particle[i].color_fade += particle[i].color_fade_speed * RGame.FRAMETIME_RATIO;
					particle[i].color = Color.Lerp(particle[i].color_start, particle[i].color_end, particle[i].color_fade);
				}
				if( particle[i].decay != 0 ) {
					particle[i].alpha -= RGame.FRAMETIME_ACTUAL * particle[i].decay;
					// Because dual_fade is set to -1, this flip happens at most once per particle.
					if( particle[i].dual_fade > 0 && particle[i].alpha > particle[i].dual_fade ) {
						particle[i].decay *= -1f;
						particle[i].dual_fade = -1f;
					}
					if( particle[i].alpha < 1 ) {
						// The expression reduces to alpha squared, so alpha 0.5 gives an opacity
						// of 0.25.
						particle[i].color.a = Mathf.Min(1f, 1f - (1f - particle[i].alpha * particle[i].alpha));
					}
				}
				particle[i].rotation += particle[i].rot_speed * RGame.FRAMETIME_ACTUAL;
				// Gravity and friction apply per call and are not scaled by frame time. For
				// example, friction 0.1 keeps 90% of the velocity on each call.
				particle[i].velocity.y -= particle[i].gravity;
				particle[i].velocity.x *= 1f-particle[i].friction;
				particle[i].velocity.y *= 1f-particle[i].friction;
				particle[i].position.x += particle[i].velocity.x * RGame.FRAMETIME_RATIO;
				particle[i].position.y += particle[i].velocity.y * RGame.FRAMETIME_RATIO;
				particle[i].scale.x += particle[i].growth.x * RGame.FRAMETIME_RATIO;
				particle[i].scale.y += particle[i].growth.y * RGame.FRAMETIME_RATIO;
				// A particle dies when alpha or either scale axis goes negative, so shrinking
				// particles end without fading.
				if( particle[i].alpha < 0 || particle[i].scale.x < 0 || particle[i].scale.y < 0 ) {
					particle[i].alive = false;
				}
			}
		}
	}
}

/// <summary>
/// Particle state kept as a mutable struct. ParticleManager writes through particle[i] directly,
/// which changes the array element in place; a copy held in a local variable would not.
/// </summary>
public struct ParticleStruct {
	public Vector2 position;
	public Vector2 direction;
	public float speed;
	public float gravity;
	public float friction;
	public float alpha;
	public float decay;
	public float dual_fade;
	public Color color;
	public Color color_start;
	public Color color_end;
	public float color_fade_speed;
	public bool color_randomize;
	public Vector2 scale;
	public Vector2 growth;
	public float rotation;
	public float rot_speed;
	public int tex_index;
	
	public Vector2 velocity;
	public float color_fade;
	public bool alive;
	
	public void Initialize() {
		alive = false;
		position = Vector2.zero;
		direction = Vector2.zero;
		growth = Vector2.zero;
		scale = Vector2.zero;
	}
	
	/// <summary>
	/// Sets position, motion, look and texture, and marks the slot alive. It leaves velocity,
	/// rotation, friction and color fade fields unchanged.
	/// </summary>
	public void Create(Vector2 pos, Vector2 dir, float spd, float dcy, Vector2 scl, Vector2 grw, Color clr, float a, int tx)
	{
		if(alive) {
			alive = true;
		}
		position = pos;
		alpha = a;
		color = clr;
		decay = dcy;
		speed = spd;
		direction = dir;
		scale.x = scl.x;
		scale.y = scl.y;
		growth = grw;
		alive = true;
		tex_index = tx;
	}
	
	public void Destroy() {
		alive = false;
	}
	
	/// <summary>
	/// A simpler step than ParticleManager.Update. It moves by direction times speed and grows by
	/// growth on every call, without frame-time scaling. Opacity follows 1 - (1 - alpha)³, so alpha
	/// 0.5 gives 0.875.
	/// </summary>
	public void Update() {
		if(decay != 0)
		{
			alpha -= RGame.FRAMETIME_ACTUAL * decay;
			if( alpha < 1 ) {
				color.a = Mathf.Min(1f, 1f - (1f - alpha) * (1f-alpha) * (1f-alpha));
			}
		}
		
		position.x += direction.x * speed;
		position.y += direction.y * speed;
		
		scale.x += growth.x;
		scale.y += growth.y;	
		
		if(alpha < 0 || scale.x < 0 || scale.y < 0) {
			Destroy();
			return;
		}
	}
}

/// <summary>
/// Plain data with a type, a frame, a position and a hue.
/// </summary>
public class MSParticle {
	public MSPType type;
	public int frame;
	public Vector2 pos;
	public float hue;
		
	public MSParticle() {}
}

public class Palette {
	public string name;
	public int preview_idx;
	public bool additive;
	
	public float swirl_hue1;
	public float swirl_hue2;
	public float swirl_sat;
	public float swirl_bri;
	
	public float ui_hue1;
	public float ui_hue1a;
	public float ui_hue_center;
	public float ui_hue2a;
	public float ui_hue2;
	public float ui_flicker;
	public float ui_sat_lo;
	public float ui_sat_hi;
	public float ui_bri_lo;
	public float ui_bri_hi;
		
	public float bg_bri1;
	public float bg_bri2;
	public float bg_hue1;
	public float bg_hue2;
	public float bg_sat;
	public float bg_fx_bri;
	
	public float [] block_hue;
	public float [] block_bri_mod;
	public float block_sat;
	public float block_bri;
	public float block_alpha;
	public float block_flash;
	
	public float gray_bri;
	public float gray_flash;
	
	public float inner_sat;
	public float inner_bri;
	
	public float bomb_bri;
	public float blind_bri;
	
	public bool invert_clock;
	
	public int tex_inner_idx;
	public AtlasIndex0 tex_inner;
	public float inner_sz;
	
	/// <summary>
	/// Starts with five block entries. Each block_bri_mod value starts at 1 and each block_hue
	/// value at 0.
	/// </summary>
	public Palette() {
		name = "EMPTY";
		preview_idx = 0;
		invert_clock = false;
		tex_inner = AtlasIndex0.BOX_CORNER2;
		inner_sz = 0.8f;
		blind_bri = 1f;
		
		block_hue = new float[5];
		block_bri_mod = new float[5];
		for(int i = 0 ; i < block_bri_mod.Length ; ++i ) block_bri_mod[i] = 1f;
	}
}
 
}
