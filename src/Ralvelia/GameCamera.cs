using UnityEngine;

namespace Ralvelia {
  // Camera shake structure.
  public class GameCamera {
    public RGame game;

    // Cyclic buffer for shaking.
    public const int MAX_ACTIVE_SHAKES = 10;
    /// <summary>
    /// Next slot to write; it wraps at MAX_ACTIVE_SHAKES, so the eleventh shake overwrites the
    /// oldest slot whether or not that shake has finished.
    /// </summary>
    public int next_shake;
    public CameraShakeType[] shake_type;
    public float[] shake_time;
    public float[] shake_strength;
    public bool[] shake_active;
    public Vector2 shake;

    // List of camera shake events.  (times in seconds, frames to handle bad units)
    public float[,] camera_shake = {
      {0.0f, 2.0f, 0.15f, 0.25f, 0.3f, 0f, -1f, 0f, -1f}, // STANDARD DROP
      {0.0f, 2.0f, 0.2f, 0.5f, 0.4f, 0.1f, 0.8f, 0f, -1f}, // GRAY EXPLOSION
      {0.0f, 2.0f, 0.15f, 0.5f, 0.3f, 0.1f, 0.7f, 0f, -1f}, // BOMB EXPLOSION
      {0.0f, 2.0f, 0.2f, 0.6f, 0.45f, 0.15f, 1f, 0f, -1f}, // WIPER EXPLOSION
      {0.0f, 1.5f, 0.15f, 0.25f, 0.3f, 0f, -1f, 0f, -1f}, // QUICK EXPLOSION
    };

    // Other camera properties.
    public Vector2 screen_center;
    public float scale;

    // Constructor
    public GameCamera(RGame g) {
      game = g;
      shake_type = new CameraShakeType[MAX_ACTIVE_SHAKES];
      shake_strength = new float[MAX_ACTIVE_SHAKES];
      shake_time = new float[MAX_ACTIVE_SHAKES];
      shake_active = new bool[MAX_ACTIVE_SHAKES];
      next_shake = 0;
    }

    // Start at scratch physical location.
    public void InitializeCamera(Vector2 sc, float s) {
      // Set the screen center in world coordinates.
      screen_center = sc;
    }

    // Do a physics step.
    public void Update() {
      // Shakes are summed before the camera update so this frame's offset is used at once.
      CalculateShakes();
      
      // Update cameras in all game managers.
      game.game_manager.main_camera.UpdateCamera(screen_center, shake);
    }

    // Play a bump.
    public void PlayShake(CameraShakeType cst, float s, bool replace) {
      // With replace, a running shake of the same type restarts at time 0 with the new strength
      // and no new slot is taken.
      if(replace) {
        for(int i = 0; i < MAX_ACTIVE_SHAKES; i++) {
          if(cst == shake_type[i] && shake_active[i]) {
            shake_time[i] = 0;
            shake_strength[i] = s;
            return;
          }
        }
      }

      shake_type[next_shake] = cst;
      shake_time[next_shake] = 0;
      shake_strength[next_shake] = s;
      shake_active[next_shake] = true;
      // Example: with next_shake at 9, the write goes to slot 9 and next_shake wraps to 0.
      next_shake = (next_shake + 1) % MAX_ACTIVE_SHAKES;
    }

    // Grab and transform our coordinates.
    public void CalculateShakes() {
      // Reset every frame; the offset is rebuilt from all active shakes, not built up over frames.
      shake = Vector2.zero;
      for(int i = 0; i < MAX_ACTIVE_SHAKES; i++) {
        if(shake_active[i]) {
          int st = (int)shake_type[i];
          float t = shake_time[i];
          float current_strength = GetCameraShakeStrength(st, t);
          current_strength *= shake_strength[i];

          // Add to the global shake vector.
          shake += ProcessShake(shake_type[i], t, current_strength);

          // Update this time.
          shake_time[i] += RGame.FRAMETIME_ACTUAL;
        }
      }
    }

    // Get the lerped point
    public float GetCameraShakeStrength(int st, float t) {
      bool done = false;
      int i = 0;
      while(!done) {
        // If we're exactly a point, return it.
        if(t == camera_shake[st,i]) {
          // An exact match at i returns the strength at i+1 with no interpolation.
          return camera_shake[st,i+1];
        } else if(t < camera_shake[st,i]) {
          // Otherwise we're between points.
          return RUtility.MapRange(camera_shake[st,i-2], camera_shake[st,i], t, camera_shake[st,i-1], camera_shake[st,i+1]);
        }
        
        // End of list for this shake.
        if(camera_shake[st,i] < 0) {
          return 0;
        }
        i += 2;
      }
      
      return 0;
    }

    // Interpolate time and shake strength for various animation types.
    public Vector2 ProcessShake(CameraShakeType st, float time, float current_strength) {
      Vector2 offset = Vector2.zero;
      
      // Decay from current position in a random direction.
      switch(st) {
        case CameraShakeType.STANDARD_DROP:
          offset = RUtility.RandomUnitVector() * (current_strength * 5.0f);
          // Drops shake mostly up and down: the x part is cut to 10 percent.
          offset.x *= 0.1f;

          return offset;
        case CameraShakeType.GRAY_EXPLOSION:
          offset = RUtility.RandomUnitVector() * (current_strength * 5.0f);
          // Gray explosions shake mostly sideways, with extra random x jitter up to
          // current_strength.
          offset.y *= 0.2f;
          offset.x += UnityEngine.Random.Range(-1.0f, 1.0f) * current_strength;

          return offset;
        case CameraShakeType.BOMB_EXPLOSION:
        case CameraShakeType.WIPER_EXPLOSION:
        case CameraShakeType.QUICK_EXPLOSION:
          // Two random unit vectors with weights 3 and 2 give a length from 1 to 5 times the
          // strength, not a fixed radius.
          offset = RUtility.RandomUnitVector() * (current_strength * 3.0f) + RUtility.RandomUnitVector() * (current_strength * 2.0f);
          
          return offset;

        default:
          return Vector2.zero;
      }
    }
  }

  // Convenience class (holds info for UV coords) for a font type.
  public class FontInfo {
    public const int NUM_TEXT_CHARS = 256;
    public CharacterInfo[] char_infos = new CharacterInfo[NUM_TEXT_CHARS];

    // UV coordinates of text (for each character).
    public Vector2[] text_left_top;
    public Vector2[] text_right_bottom;
    public Vector2[] text_width_height;
    public Vector2[] text_offset;
    public float[] text_advance;

    // Resolution of whole texture map.
    public int char_res_w;
    public int char_res_h;

    // For adjusting tex coords up/down.
    public int char_height;
    public int char_base;
    
    // For buffering between characters.
    public const float CHAR_BUFFER = 2.0f;
    
    // Constructor
    public FontInfo() {
      
    }

    // Setup UV coordinates, which do not include the char_buffer.
    // We will want to make sure we didn't clip any letters...
    public void InitTextUVs(GameAtlas atl, int tex_index) {
      // Make the arrays we would need to store information for characters.
      text_left_top = new Vector2[NUM_TEXT_CHARS];
      text_right_bottom = new Vector2[NUM_TEXT_CHARS];
      text_width_height = new Vector2[NUM_TEXT_CHARS];
      text_offset = new Vector2[NUM_TEXT_CHARS];
      text_advance = new float[NUM_TEXT_CHARS];
      
      // UV coords are upside down compared to pixels, so we need to use 1.0f - what's in the atlas + resolution.
      // Provide +2 pixels to be sure not to cut off any characters, hopefully...
      int x = atl.coordinates[tex_index].left;
      int y = atl.coordinates[tex_index].top;
      for(int i = 0; i < NUM_TEXT_CHARS; i++) {
        // The CHAR_BUFFER pixels are trimmed off each side; V is flipped because atlas pixels
        // count down from the top while UV counts up.
        text_left_top[i].x = (x + char_infos[i].x + CHAR_BUFFER) / atl.width;
        text_left_top[i].y = 1.0f - (y + char_infos[i].y + CHAR_BUFFER) / atl.height;

        text_right_bottom[i].x = (x + char_infos[i].x + char_infos[i].width - CHAR_BUFFER) / atl.width;
        text_right_bottom[i].y = 1.0f - (y + char_infos[i].y + char_infos[i].height - CHAR_BUFFER) / atl.height;

        // Sizes are scaled to char_base, so a glyph as tall as char_base plus the buffer maps to
        // 2.0 units; char_base must not be 0.
        text_width_height[i].x = 2.0f * (char_infos[i].width - CHAR_BUFFER) / char_base;
        text_width_height[i].y = 2.0f * (char_infos[i].height - CHAR_BUFFER) / char_base;

        text_offset[i].x = 2.0f * char_infos[i].xoffset / char_base;
        text_offset[i].y = 2.0f * char_infos[i].yoffset / char_base;

        text_advance[i] = 2.0f * char_infos[i].xadvance / char_base;
      }
    }
  }

  // Score and associated date.
  public class Score {
    public int score;
    public int date_year;
    public int date_month;
    public int date_day;

    // Constructor
    public Score() {
      score = 0;
    }
  }
}
