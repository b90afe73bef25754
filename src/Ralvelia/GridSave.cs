using UnityEngine;

namespace Ralvelia {
  public class GridSave {
    // Cells themselves.
    public const int COLS = 5;
    public const int ROWS = 9;
    public Cell[,] cells = new Cell[COLS, ROWS];
    
    // These params are stored only so the AI can retrieve local states.
    public bool is_valid;
    public int spawns_til_gray;
	  public int bomb_count;
    public int wiper_count;
    public int game_score;
	  public int SPAWN_COUNT;
    public int helper_bomb_usable;
	  public int revivals;
    public int danger_level;
    
    // Constructor initializes sub-classes.
    public GridSave() {
      for(int x = 0; x < COLS; x++) {
        for(int y = 0; y < ROWS; y++) {
          // Cells made here have no game, so SetNewColor, Destroy with effects and the Play*Effect
          // methods must not be called on them.
          cells[x,y] = new Cell(null);
        }
      }
    }
  }

  // holds anything we'd want the AI to save.
  public class Cell {
    // What type this block is.
    public CellType type;
    
    // Which static color we should be (for shader maniulation).
    public int c_idx;
    public Color color;
    public float hue;
    
    // Simple LFO variable (counter)
    public float anim_amt1;
    public float anim_amt2;
    public int anim_frames;

    // Our current location.
    public Vector2 pos;

    // Used during block dispersal.
    public int c_r;
    
    // Used to mark removal.
    public bool matched;
    public bool delayed_destroy;
    public float destroy_frames;
    public bool dropping;

    // Past state.
    public float wobble;
    public float delayed_wobble;
    public bool rotating;
    
    public int count;
    public bool touched;
    public bool up_down;
    
    private RGame game;
    
    // Constructor
    public Cell(RGame g) {
      game = g;
      type = CellType.EMPTY;
      c_idx = 0;
      anim_amt1 = 0;
      anim_amt2 = 0;
      anim_frames = 0;
      wobble = 0;
      delayed_wobble = 0;
      c_r = 0;
      matched = false;
      dropping = false;
      rotating = false;
      destroy_frames = 0;
    }

    // Reset all temporary and pre-physics variables.
    public void CellReset() {
      anim_amt1 = 0;
      anim_amt2 = 0;
      anim_frames = 0;
      wobble = 0;
      delayed_wobble = 0;
      c_r = 0;
      matched = false;
      dropping = false;
      rotating = false;
      destroy_frames = 0;
    }

    // Create a random color.
    public void SetNewColor() {
      // Give us a new random block color.
      if(type != CellType.EMPTY) {
        if(type != CellType.GRAY) {
          // Until the tutorial is finished only three colors (0 to 2) are used; after that, four.
          // Index 4 is only for gray.
          if(game.tutorial_state < TutorialState.DONE) {
            c_idx = UnityEngine.Random.Range(0,3);
          } else {
            c_idx = UnityEngine.Random.Range(0,4);
          }
        } else {
          game.audio.PlayCue((int)SoundEffect.spawn3,0.7f,-0.25f);
          game.audio.PlayCue((int)SoundEffect.spawn3,0.6f,0.25f);
          c_idx = 4;
        }

        color = game.C_white;
      }
    }

    // Copy all information
    public void Copy(Cell clone) {
      color = clone.color;
      c_idx = clone.c_idx;
      type = clone.type;

      anim_amt1 = clone.anim_amt1;
      anim_amt2 = clone.anim_amt2;
      anim_frames = clone.anim_frames;
    }

    // Sets us to delay destruction.
    public void DestroyInXFrames(int count) {
      // A count of 0 or less destroys the cell now with effects; destroy_frames is still set to
      // count afterward.
      if(count <= 0) {
        Destroy(true);
      }
      destroy_frames = count;
    }

    // Eliminate the contained blocked.  If not external, we were complete by a match.
    public void Destroy(bool play_effect, bool game_over = false) {
      if(play_effect) {
        if(type != CellType.EMPTY && !game_over) {
          // sound_destroy caps this sound and the BLOCKS_DESTROYED progress at once per reset of
          // that counter; each play raises the shared pitch by about 0.067.
          if(game.sound_destroy < 1) {
            game.achievements.AchieveAdd((int)AchieveType.BLOCKS_DESTROYED);
            game.sound_destroy++;
            game.audio.PlayCue((int)SoundEffect.destroy3, 0.8f, game.destroy_pitch);
            game.destroy_pitch += (0.1f/1.5f);
          }
        }
        // Generate a couple effects.
        if(type == CellType.NORMAL) {
          // On game over the cell is cleared quietly: no particles, sounds, shakes or gems.
          if(!game_over) {
            float hue = game.cp.block_hue[c_idx];
            game.audio.PlayCue((int)SoundEffect.destroy1, 0.8f, -0.2f + game.destroy_pitch * 0.7f);
            game.CreateDefaultBlockDestroy(pos, hue);
          }
        } else if(type == CellType.BOMB) {
          if(!game_over) {
            float hue = game.cp.block_hue[c_idx];
            game.CreateBombDestroy(pos, hue);
            game.CreateMSP(MSPType.BOMB_DESTROY, pos, hue, false);
            game.camera.PlayShake(CameraShakeType.BOMB_EXPLOSION, 0.8f, false);
            game.AddBGFlash(0.4f);
            // Gem rewards climb by type: bomb 3, wiper 6, gray 9, each with a matching popup
            // label.
            game.AddGems(3);
            game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(pos, UIManager.SORT_HIGH3, UIElementType.POPUP_GEMS, "+3", 2.0f);
            game.audio.PlayCue((int)SoundEffect.destroy_special1a, 0.9f, 0.3f);
            game.audio.PlayCue((int)SoundEffect.destroy_special2a, 0.5f, 0.2f);
          }
        } else if(type == CellType.WIPER) {
          if(!game_over) {
            float hue = game.cp.block_hue[c_idx];
            game.CreateWiperDestroy(pos, hue);
            game.CreateMSP(MSPType.WIPER_DESTROY, pos, hue, true);
            game.grid.CreateWiperMSPs(c_idx, hue);
            game.camera.PlayShake(CameraShakeType.WIPER_EXPLOSION, 1.0f, false);
            game.AddGems(6);
            game.AddBGFlash(0.6f);
            game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(pos, UIManager.SORT_HIGH3, UIElementType.POPUP_GEMS, "+6", 2.0f);
            game.audio.PlayCue((int)SoundEffect.destroy_special4, 1.0f, 0.1f);
            game.audio.PlayCue((int)SoundEffect.destroy1, 1.0f, -0.5f);
            game.audio.PlayCue((int)SoundEffect.destroy_special2a, 1.0f, 0.5f);
            game.audio.PlayCue((int)SoundEffect.destroy_special2a, 1.0f, 0.0f);
          }
        } else if(type == CellType.GRAY) {
          if(!game_over) {
            game.CreateGrayDestroy(pos, up_down);
            game.camera.PlayShake(CameraShakeType.GRAY_EXPLOSION, 1.0f, false);
            game.AddGems(9);
            game.AddBGFlash(0.4f);
            game.achievements.AchieveAdd((int)AchieveType.GRAY_DESTROYED);
            game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(pos, UIManager.SORT_HIGH3, UIElementType.POPUP_GEMS, "+9", 2.0f);
            game.audio.PlayCue((int)SoundEffect.destroy_special5, 0.6f, 0.2f);
            game.audio.PlayCue((int)SoundEffect.spawn2, 0.6f, -0.2f);
          }
        }
      }
      // The cell is always emptied at the end, whether or not effects played.
      type = CellType.EMPTY;
      delayed_destroy = false;
      matched = false;
    }
    
    // Finalization burst
    public void PlayFinalizeEffect() {
      if(type != CellType.EMPTY) {
        Color blast_color = game.C_block[c_idx] * 1.2f;                    
        game.particle_fg.CreateSimple(pos, 50, new Vector2(38.4f, 38.4f), 0.05f, blast_color, 3.0f, 2.0f);
        game.CreateFinalizeRotate(pos, blast_color);
      }
    }

    // End of fall burst
    public void PlayEndDropEffect() {
      Color blast_color = game.C_block[c_idx] * 1.2f;                    
      game.particle_bg2.CreateSimple(pos, 50, new Vector2(36.8f, 36.8f), 0.06f + game.grid.falling_speed * 0.02f, blast_color, 0.5f, 0.6f + game.grid.falling_speed * 0.8f);

      // The cooldown keys on swype_hit1, so when many blocks land at once only one pair of landing
      // sounds plays.
      if(game.audio.CanPlaySoundWithCooldown((int)SoundEffect.swype_hit1, 0.01f)) {
        game.audio.PlayCue((int)SoundEffect.destroy3, 0.1f + game.grid.falling_speed * 1.0f, 0.0f);
        game.audio.PlayCue((int)SoundEffect.swype_hit1, 0.2f + game.grid.falling_speed * 0.8f, UnityEngine.Random.Range(0.0f, 0.02f) + game.grid.falling_speed * 0.2f); 
      }
    }

    // Opening burst
    public void PlaySpawnEffect() {
      Color blast_color = game.C_block[c_idx];
      game.CreateSpawnEffect(pos, blast_color);
      game.audio.PlayCue((int)SoundEffect.sweep1, 0.1f, -0.1f + game.spawn_pitch);
      // Spawn pitch keeps rising by 0.01 each spawn until some other code resets it.
      game.spawn_pitch += 0.01f;
    }
  }
}
