/*
 * Plays sound effects through a pool of AudioSource objects, and plays music through one looping
 * source with a low-pass filter. InitAudio must run first: it creates the pool, sets up music, and
 * loads every SoundEffect clip with its volume. A play call fills a_open, the cached free source,
 * then rescans for the next free one. It returns the source index, which StopSound accepts.
 * UpdateAudio counts down per-effect cooldowns each frame. AdjustMusicFilter moves one value that
 * sets the music's pitch, cutoff frequency and resonance together.
 */
using UnityEngine;

using Ralvelia;

public class UnityAudioLayer : MonoBehaviour{

	
	public static float SOUND_VOLUME_MODIFIER = 0.75f;
	public static float MUSIC_VOLUME_MODIFIER = 0.75f;
	
	public bool debug_sounds = false;
	
	/// <summary>
	/// Each pooled source sits on its own GameObject so that a cue can be placed in space.
	/// </summary>
	const int MAX_SOURCES = 50;
	
	/// <summary>
	/// Every per-effect array is indexed by SoundEffect and sized by SoundEffect.num.
	/// </summary>
	AudioClip[] sound_effects = new AudioClip[(int)SoundEffect.num];
	string[] sound_effect_names = new string[(int)SoundEffect.num];
	float[] sound_effects_volume = new float[(int)SoundEffect.num];
	float[] sound_effects_pitch_amt = new float[(int)SoundEffect.num];
	
	float[] sound_effects_cooldown = new float[(int)SoundEffect.num];
	int[] sound_effects_variants = new int[(int)SoundEffect.num];
	
	
	AudioSource[] a_source = new AudioSource[MAX_SOURCES];
	GameObject[] a_object = new GameObject[MAX_SOURCES];
	/// <summary>
	/// Holds a source that was not playing at the last scan, or -1 when all sources were busy.
	/// </summary>
	int a_open;
	
	public RGame game;
	
	public Vector3 camera_pos;

	public void InitSoundFX()
	{
	}

	public AudioClip GetClip(int idx)
	{
		return sound_effects[idx];
	}


	
	public void InitAudio()
	{
		for (int n=0; n<MAX_SOURCES; n++)
		{
			a_object[n] = new GameObject("ZZ_AUDIO"+n);
			a_source[n] = a_object[n].AddComponent<AudioSource>();
		}
		InitMusic();
		InitVolumeLevels();
		
		UpdateCamera(Vector2.zero);
	}

	public void UpdateCamera(Vector2 v)
	{
		if (float.IsNaN(camera_pos.x) || float.IsNaN(camera_pos.y) )
		{
			return;
		}
		camera_pos.x = v.x;
		// The y value is negated, as in PlayCuePos, so cues at the camera and cues at a position
		// use the same frame.
		camera_pos.y = -v.y;
	}
	
	public void InitVolumeLevels()
	{
		for (int n=0; n<(int)SoundEffect.num; n++)
		{
			sound_effect_names[n] = ((SoundEffect)n).ToString().ToLower();
			
			// Clips load from Resources/SoundFX using the lower-cased enum name, so each
			// SoundEffect member needs an asset with that name.
			sound_effects[n] =  (AudioClip)Resources.Load("SoundFX/"+sound_effect_names[n]);
			
			sound_effects_volume[n] =0.8f;
			
			sound_effects_pitch_amt[n] = 0f;
			sound_effects_cooldown[n] = 0f;
			sound_effects_variants[n] = 0;
		}
		
		InitSoundFX();
		
		for (int n=0; n<(int)SoundEffect.num; n++)
		{
			// With the defaults, the base volume is 0.8 × 0.75 = 0.6. PlayCue then multiplies it
			// by vol and volume_fx.
			sound_effects_volume[n] *= SOUND_VOLUME_MODIFIER;
		}
		
	}

	public void UpdateAudio()
	{
		for (int n=0; n<(int)SoundEffect.num; n++)
		{
			if (sound_effects_cooldown[n] > 0f)
			{
				// A cooldown of 0.1 with a frame time of 1/60 lasts about 6 calls before
				// CanPlaySoundWithCooldown returns true again.
				sound_effects_cooldown[n] -= RGame.FRAMETIME_ACTUAL;
			}
		}
		FindNextOpenAudioSlot();
	}

	public void FindNextOpenAudioSlot()
	{
		a_open = -1;
		for (int n=0; n<MAX_SOURCES; n++)
		{
			if (!a_source[n].isPlaying)
			{
				a_open = n;
				break;
			}
		}
	}

	public bool CanPlaySoundWithCooldown(int effect, float cooldown)
	{
		// An expired cooldown is re-armed and play is allowed; otherwise the call is refused
		// without changing the cooldown.
		if(sound_effects_cooldown[effect] <= 0f)
		{
			sound_effects_cooldown[effect] = cooldown;
			return true;
		}
		return false;
	}

	public void KillAllSounds()
	{
		for (int n=0; n<MAX_SOURCES; n++)
		{
			
			if (a_source[n].isPlaying)
			{
				a_source[n].Stop();
			}
		}
	}


	public void StopSound(int idx)
	{
		if (idx > -1)
		{
			if(a_source[idx].isPlaying)
			{
				a_source[idx].Stop();
			}
		}
	}

	int PlaySound(int effect, Vector3 pos3d, float vol, float pitch)
	{
		// The cached slot may be stale, so one rescan is tried before the cue is dropped with -1.
		if (a_open < 0)
		{
			FindNextOpenAudioSlot();
			if (a_open < 0)
			{
				if (debug_sounds)
				{
				}
				return -1;
			}
		}
		
		int idx = a_open;
		a_object[idx].transform.position = pos3d;
		a_source[idx].clip = sound_effects[effect];
		a_source[idx].volume = vol;
		a_source[idx].loop = false;
		// The pitch value is an offset from normal speed: 0 plays at 1 and 0.2 plays at 1.2.
		a_source[idx].pitch = 1f + pitch;
		a_source[idx].Play();
		FindNextOpenAudioSlot();
		return idx;
	}
	
	public int PlayCuePos(int effect, Vector2 pos, float vol=1f, float pitch=0f)
	{
		if (debug_sounds)
		{
		}
		
		Vector3 pos3d = Vector2.right*pos.x + Vector2.up*(-pos.y);
		pitch+=sound_effects_pitch_amt[effect];
		return PlaySound(effect, pos3d, sound_effects_volume[effect]*vol*volume_fx, pitch);
	}
	
	public int PlayCue(int effect, float vol=1f, float pitch=0f)
	{
		if (debug_sounds)
		{
		}
		pitch+=sound_effects_pitch_amt[effect];
		
		return PlaySound(effect, camera_pos, sound_effects_volume[effect]*vol*volume_fx, pitch);
	}
	
	/// <summary>
	/// The argument order differs from PlayCue, since pitch comes before volume here.
	/// </summary>
	public int PlayCuePitchedVolume(int effect, float pitch, float volume)
	{
		return PlayCue(effect, volume, pitch);
	}
	
	// Music
	public float volume_fx = 1f;
	public bool music_enabled = true;
	
	
	
	
	public AudioClip[] music_clips = new AudioClip[(int)MusicClip.NUM_MUSIC_CLIPS];
	/// <summary>
	/// Indexed by MusicClip.
	/// </summary>
	float[] music_clips_volume = new float[(int)MusicClip.NUM_MUSIC_CLIPS];
	
	AudioSource music_source;
	AudioLowPassFilter music_filter;
	
	public int current_track;
	public float current_filter = 0f;
	public float current_filter2 = 0f;
	
	public void InitMusic()
	{
		music_source = gameObject.AddComponent<AudioSource>();
		music_filter = gameObject.AddComponent<AudioLowPassFilter>();
		
		
		music_source.priority = 0;
		current_track = -1;
		InitMusicVolume();
	}

	public bool MusicPlaying()
	{
		return music_source.isPlaying;
	}

	public void InitMusicVolume()
	{
		// Only these two tracks get a volume; all other entries stay 0. After the modifier, both
		// become 0.35 × 0.75 = 0.2625.
		music_clips_volume[(int)MusicClip.MENU] = 0.35f;
		music_clips_volume[(int)MusicClip.GAMEPLAY1] = 0.35f;

		for (int n=0; n<(int)MusicClip.NUM_MUSIC_CLIPS; n++)
		{
			music_clips_volume[n] *= MUSIC_VOLUME_MODIFIER;
		}
	}
	
	public void PlayCurrentTrack()
	{
		if (music_enabled)
		{
			
			// The current_track value must already be a valid MusicClip index, because the -1 it
			// starts with would fail here.
			music_source.clip = music_clips[current_track];
			music_source.volume = music_clips_volume[current_track];
			music_source.loop = true;
			//not necessary
			if (!music_source.isPlaying)
			{
				music_source.Play();
			}
			AdjustMusicFilter(current_filter, false);
		}
		else
		{
			if (music_source.isPlaying)
			{
				music_source.Stop();
			}
		}
	}
	
	public void StopMusic()
	{
		if (music_source.isPlaying)
		{
			music_source.Stop();
		}
	}

	public void AdjustMusicVolume(float volume)
	{
		if (current_track > -1)
		{
			music_source.volume = music_clips_volume[current_track]*volume;
		}
	}
	
	public void AdjustMusicFilter(float filter, bool instant=false)
	{
		if (instant)
		{
			current_filter = filter;
		}
		else
		{
			// The filter falls by 5 × FRAMETIME_ACTUAL per call and rises by 10 ×; at 1/60, a rise
			// from 0 to 1 takes 6 calls.
			if (filter < current_filter)
			{
				current_filter = Mathf.Max(current_filter-RGame.FRAMETIME_ACTUAL*5f, filter);
				
				current_filter = Mathf.Max(0,current_filter);
			}
			else
			{
				current_filter = Mathf.Min(current_filter+RGame.FRAMETIME_ACTUAL*10f, filter);
			}
		}
		
		// With a filter of 0.5, pitch is 0.5, cutoff is 22000 − 0.75 × 20000 = 7000 and Q is 1.1.
		// With a filter of 0, pitch is 1 and cutoff is 22000.
		float unit = (1f-current_filter);
		music_source.pitch = unit;
		music_filter.cutoffFrequency = 22000f-(1f-unit*unit)*20000f;
		music_filter.lowpassResonanceQ = 1f+current_filter*0.2f;

	}

	public void PauseMusic()
	{
		if (music_source != null)
		{
			music_source.Pause();
		}
	}
	
	public void UnPauseMusic()
	{
		if (music_source != null && !music_source.isPlaying)
		{
			music_source.Play();
		}
	}
	
	public void PlayMusic(int track, bool reset_filter=false)
	{
		// Requesting the track already set does nothing, so repeated calls do not restart it.
		if (track != current_track)
		{
			if (reset_filter)
			{
				AdjustMusicFilter(0f, true);
			}
			current_track = track;
			PlayCurrentTrack();
		}
	}
}
