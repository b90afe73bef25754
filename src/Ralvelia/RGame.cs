/*
 * Holds the shared state of one part of the game object and the code that builds its subsystems,
 * drives the animated background and sets up drawing. The constructor stores the manager and its
 * audio layer, runs the init routines, then creates the particle managers, the MSParticle pool,
 * the camera, the grid and one UIManager per UI layer type, in that order. LoadBG and LoadBGTemp
 * map a BGType to a background pattern and can pre-run the background particles. UpdateBG counts
 * down the temporary background and palette overrides and spawns one step of particles for
 * whichever background is active. InitAtlas0 fills the sprite rectangle table of a 2048 by 2048
 * atlas, and InitDrawing configures one render layer per RenderLayers entry from the manager's
 * layer scripts.
 */
using System.Collections.Generic;
using UnityEngine;
using UEColor = UnityEngine.Color;

namespace Ralvelia
{
    public partial class RGame
    {
        /// <summary>
        /// The chosen background. LoadBG builds the look from it, and UpdateBG spawns its particles
        /// whenever no temporary override is running.
        /// </summary>
        public BGType bg_type;
        /// <summary>
        /// Seconds left on a temporary background override. LoadBGTemp sets it to 7 and UpdateBG
        /// subtracts FRAMETIME_ACTUAL from it; when it reaches zero or below, bg_type's look is
        /// restored.
        /// </summary>
        public float bg_temp_timer;
        /// <summary>
        /// One render layer per RenderLayers entry, indexed by the enum value. It is filled by
        /// InitDrawing from the manager's render_layer_script array.
        /// </summary>
        public UnityRenderLayer[] url;
        public float bg_flash;
        public bool rot_90;
        public bool rot_180;
        public UEColor C_bg_image;
        public UEColor C_bg_cam;
        public float xp_fade;
        public const float GRID_SZ = 72f;
        public const float GRID_SZD = 32f;
        public float frame_hue;
        public float frame_alpha;
        public float overlay_anim_state;
        public float overlay_anim_strength;
        public float prev_skewed_angle;
        public float prev_snap_angle;
        public FontInfo[] font;
        public FontInfo cur_font;
        private const int NUM_FONTS = 1;
        public GameAtlas[] atlas;
        public GameAtlas cur_atlas;
        private const int NUM_ATLASES = 1;
        public Vector3[] vertices;
        public Vector2[] UVs;
        public UEColor[] colors;
        public int numTotalQuads;
        public int quadIndex;
        public float z_offset;
        private UnityRenderLayer url_drawing;
        private const float STRING_OFFSETX = -0.79f;
        private const float STRING_OFFSETY = 1.05f;
        public const int RINGx0_SEGMENTS = 32;
        /// <summary>
        /// 1/60 and 1/30 of a second respectively.
        /// </summary>
        public const float FRAMETIME_MIN = 0.016666668f;
        public const float FRAMETIME_MAX = 0.033333335f;
        /// <summary>
        /// Despite the names, these constants are in radians: DEGREES_360 is 2π, DEGREES_90 is π/2,
        /// and DEGREES_1 is π/180.
        /// </summary>
        public const float DEGREES_360 = 6.2831855f;
        public const float DEGREES_270 = 4.712389f;
        public const float DEGREES_180 = 3.1415927f;
        public const float DEGREES_135 = 2.3561945f;
        public const float DEGREES_120 = 2.0943952f;
        public const float DEGREES_90 = 1.5707964f;
        public const float DEGREES_60 = 1.0471976f;
        public const float DEGREES_45 = 0.7853982f;
        public const float DEGREES_30 = 0.5235988f;
        public const float DEGREES_15 = 0.2617994f;
        public const float DEGREES_1 = 0.017453292f;
        public const float DEGREES_0 = 0f;
        public float pulse;
        public float pulse_out;
        public float pulse2;
        public float pulse_out2;
        public Achievements achievements;
        public bool paused;
        public int option_volume_music;
        public int option_volume_sfx;
        public bool played_today;
        public Vector2 mouse_position;
        public RaycastHit raycast_hit;
        public int sound_destroy;
        public float music_fade_amt;
        public bool music_fade_out;
        /// <summary>
        /// Sets the length of the scores array below.
        /// </summary>
        public const int MAX_SCORES = 12;
        public float destroy_pitch;
        public float spawn_pitch;
        public float achieve_timer;
        public Vector2 mouse_pos;
        public int mouse_frames;
        public bool mouse_up;
        public bool mouse_pressed;
        public Vector2 raw_touch_pos;
        public int touch_frames;
        public bool touch_up;
        public int count_select;
        public bool select_up;
        public Vector2 screen_size;
        public GameCamera camera;
        public UIManager[] ui_manager;
        public ParticleManager particle_bg1;
        public ParticleManager particle_bg2;
        public ParticleManager particle_fg;
        public ParticleManager particle_ui;
        public Grid grid;
        public GameState next_game_state;
        public GameState game_state;
        public GameState back_state;
        public int menu_sub_state;
        public int game_sub_state;
        public int old_sub_state;
        public float state_timer;
        public float old_state_timer;
        public UnityAudioLayer audio;
        public UnityManager game_manager;
        public float game_over_filter;
        public float grid_fade;
        public const float FADE_TIME = 0.25f;
        public bool mini_watch;
        public const int AD_LIMIT = 999999;
        public const int MENU_BACK = 9;
        public const int DAILY_REWARD_GEMS = 100;
        public int unlock_selection;
        public bool color_blind;
        public int iap_selection;
        public int pause_state;
        public float pause_timer;
        public bool options_menu;
        public int pick_col;
        public int pick_row;
        public bool game_lost;
        public TutorialState tutorial_state;
        public bool helper_bomb_tutorial;
        public bool opened_newsletter;
        public bool first_share;
        public int tutorial_turns;
        public int ad_bonuses;
        public float game_time;
        public int game_score;
        public int best_score;
        public int prev_score;
        public float score_flash;
        public float gem_flash;
        public int helper_bomb_usable;
        public bool helper_bomb_used;
        public float helper_bomb_flash;
        public TurnType turn_type;
        public int gs_x;
        public int gs_y;
        public float gs_angle;
        public int combo_bonus;
        public int danger_level;
        public bool watching_complete;
        public bool watching_skipped;
        public IAPStatus iap_status;
        public const float POPUP_OFFSET = -240f;
        public int score_slot;
        public int revivals;
        public const int WATCH_GEMS = 50;
        public float share_score_posy;
        public int share_score_state;
        public const float GS_MOVE = 40f;
        public int save_version;
        public GridSave grid_save_main;
        /// <summary>
        /// Sets the size of the msp pool that the constructor fills with MSParticle objects.
        /// </summary>
        public const int MAX_MSP = 40;
        public RPEmitter[] rpe_data;
        public UEColor C_ui_bg0;
        public UEColor C_ui_bg1;
        public UEColor C_ui_bg2;
        public UEColor C_ui_bg0a;
        public UEColor C_ui_bg1a;
        public UEColor C_ui_bg2a;
        public UEColor C_ui_fg1;
        public UEColor C_ui_fg2;
        public UEColor C_ui_fg3;
        public UEColor C_ui_fg1a;
        public UEColor C_ui_fg2a;
        public UEColor C_ui_fg3a;
        public Palette cp;
        public int cur_palette_idx;
        public int num_palettes;
        public Palette[] palettes;
        public float cp_temp_timer;
        public Texture2D ss_tex;
        public RGame.GamePlatform platform;
        public bool game_services_active;
        private static Dictionary<string, int> th;
        /// <summary>
        /// NUM acts as a "no override" marker. UpdateBG only switches to bg_temp_type when it is
        /// below BGType.NUM, so this starting value can never select particles even if the timer is
        /// running.
        /// </summary>
        public BGType bg_temp_type = BGType.NUM;
        public float pause_fade = 1f;
        public bool debug_draw = true;
        /// <summary>
        /// The four corners of a square centred on the origin with a half-size of 14.4, listed so
        /// that each corner follows the previous one around the square rather than across it.
        /// </summary>
        public Vector2[] box_pos = new Vector2[]
        {
            new Vector2(14.4f, 14.4f),
            new Vector2(14.4f, -14.4f),
            new Vector2(-14.4f, -14.4f),
            new Vector2(-14.4f, 14.4f)
        };
        public Vector2 last_center = Vector2.zero;
        public string debug_text1 = string.Empty;
        public string debug_text2 = string.Empty;
        public string debug_text3 = string.Empty;
        /// <summary>
        /// HSB inputs are hue, saturation and brightness. For white and black the saturation is 0,
        /// so their hue argument has no effect; black also has brightness 0.
        /// </summary>
        public UEColor C_red = HSBColor.ConvertToColor(0.005f, 1f, 1f);
        public UEColor C_white = HSBColor.ConvertToColor(0.70f, 0f, 1f);
        public UEColor C_black = HSBColor.ConvertToColor(0.70f, 0f, 0f);
        /// <summary>
        /// Starts at -1, which no stored value has reached yet.
        /// </summary>
        public int last_played_doy = -1;
        public bool mouse_controls = true;
        /// <summary>
        /// Both selections start at -1, outside any array index, so nothing is selected at start.
        /// </summary>
        public int menu_selection = -1;
        public int mouse_menu_selection = -1;
        /// <summary>
        /// Both tracks start at -1, outside any track index.
        /// </summary>
        public int music_cur_track = -1;
        public int music_next_track = -1;
        /// <summary>
        /// The array holds MAX_SCORES slots. This initializer only allocates it; nothing here fills
        /// the slots.
        /// </summary>
        public Score[] scores = new Score[MAX_SCORES];
        /// <summary>
        /// Seven entries; indices 0 to 3 add no offset, and only indices 4 to 6 raise the pitch.
        /// </summary>
        public float[] pitch_offsets = new float[]
        {
            0f,
            0f,
            0f,
            0f,
            0.05945f,
            0.1224f,
            0.1892f
        };
        public float[] pitch_inverts = new float[]
        {
            0f,
            0.05611998f,
            0.109099984f,
            0.1591f
        };
        /// <summary>
        /// Five volume levels from 0 (silent) upward; the top sfx level is 1.05, so it exceeds the
        /// top music level of 1.
        /// </summary>
        public float[] volumes_sfx = new float[]
        {
            0f,
            0.2f,
            0.5f,
            0.8f,
            1.05f
        };
        public float[] volumes_music = new float[]
        {
            0f,
            0.2f,
            0.45f,
            0.75f,
            1f
        };
        public bool alternate_frame = true;
        public int[] ui_tut_idx = new int[3];
        public int game_gems = 100;
        public int helper_bomb_total = 1;
        public int gs_row = -1;
        public int gs_col = -1;
        public Vector2 gs_down = Vector2.zero;
        public bool[] popup_slot = new bool[4];
        /// <summary>
        /// Counts unlocked backgrounds; the starting value of 1 matches the single true entry in
        /// bg_unlocked.
        /// </summary>
        public int bg_unlocks = 1;
        /// <summary>
        /// Six prices, as many as the background types LoadBG handles. Entry 0 is free, matching
        /// bg_unlocked[0], which starts true.
        /// </summary>
        public int[] bg_cost = new int[]
        {
            0,
            250,
            500,
            500,
            750,
            1000
        };
        public bool[] bg_unlocked = new bool[]
        {
            true,
            false,
            false,
            false,
            false,
            false
        };
        /// <summary>
        /// Counts unlocked palettes; the starting value of 1 matches cp_unlocked[0], the only entry
        /// that starts true.
        /// </summary>
        public int cp_unlocks = 1;
        /// <summary>
        /// Nine palette prices. From index 1 each price is 500 more than the last, so index 4 costs
        /// 2000 and index 8 costs 4000.
        /// </summary>
        public int[] cp_cost = new int[]
        {
            0,
            500,
            1000,
            1500,
            2000,
            2500,
            3000,
            3500,
            4000
        };
        /// <summary>
        /// Must stay the same length as cp_cost, nine entries, so each price has a matching
        /// unlocked flag.
        /// </summary>
        public bool[] cp_unlocked = new bool[]
        {
            true,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false
        };
        public int[] revival_cost = new int[]
        {
            500
        };
        /// <summary>
        /// iap_gems, iap_bombs and iap_cost are four-entry tables of equal length. Entry 2 of each
        /// holds 14000, 24 and 5.
        /// </summary>
        public int[] iap_gems = new int[]
        {
            2000,
            7000,
            14000,
            30000
        };
        public int[] iap_bombs = new int[]
        {
            3,
            12,
            24,
            50
        };
        public int[] iap_cost = new int[]
        {
            1,
            3,
            5,
            10
        };
        public int SPAWN_COUNT = 6;
        /// <summary>
        /// This initializer leaves all MAX_MSP slots null; the constructor replaces the array with
        /// one whose slots are filled.
        /// </summary>
        public MSParticle[] msp = new MSParticle[MAX_MSP];
        public UEColor[] C_block = new UEColor[5];
        public int cp_temp_idx = -1;
        public string google_lb = "LEADERBOARD_ID_PLACEHOLDER";
        public string[] google_achieve = new string[]
        {
            "ACHIEVEMENT_ID_01_PLACEHOLDER",
            "ACHIEVEMENT_ID_02_PLACEHOLDER",
            "ACHIEVEMENT_ID_03_PLACEHOLDER",
            "ACHIEVEMENT_ID_04_PLACEHOLDER",
            "ACHIEVEMENT_ID_05_PLACEHOLDER",
            "ACHIEVEMENT_ID_06_PLACEHOLDER",
            "ACHIEVEMENT_ID_07_PLACEHOLDER",
            "ACHIEVEMENT_ID_08_PLACEHOLDER",
            "ACHIEVEMENT_ID_09_PLACEHOLDER",
            "ACHIEVEMENT_ID_10_PLACEHOLDER",
            "ACHIEVEMENT_ID_11_PLACEHOLDER",
            "ACHIEVEMENT_ID_12_PLACEHOLDER"
        };
        /// <summary>
        /// Order matters here. game_manager and audio are set first, then the Init routines run
        /// while the particle managers, camera, grid and UI managers are still null, so those
        /// routines must not touch them. The UI managers come last, once camera and grid exist.
        /// </summary>
        public RGame(UnityManager gm)
        {
            game_manager = gm;
            // gm must not be null. Its audio_layer_script is read here, and a null gm throws at
            // this line.
            audio = game_manager.audio_layer_script;
            // Debug.isDebugBuild is true in the editor and in development builds, so release
            // builds skip the log.
            if (UnityEngine.Debug.isDebugBuild)
            {
                UnityEngine.Debug.Log("Starting Game");
            }
            InitGameServices();
            InitInput();
            InitializeGlobals();
            InitRPEData();
            // The four particle managers get separate size arguments: 1200 and 800 for the two
            // background layers, 2000 for the foreground and 1000 for the UI.
            particle_bg1 = new ParticleManager(this, 1200);
            particle_bg2 = new ParticleManager(this, 800);
            particle_fg = new ParticleManager(this, 2000);
            particle_ui = new ParticleManager(this, 1000);
            // Replaces the array made by the field initializer so that every one of the MAX_MSP
            // slots holds a live MSParticle; the initializer alone leaves them all null.
            msp = new MSParticle[MAX_MSP];
            for (int i = 0; i < MAX_MSP; i++)
            {
                msp[i] = new MSParticle();
            }
            camera = new GameCamera(this);
            grid = new Grid(this);
            // One manager per UILayerTypes value, so ui_manager can be indexed by the layer type
            // cast to int.
            ui_manager = new UIManager[(int)UILayerTypes.NUM_LAYER_TYPES];
            for (int j = 0; j < (int)UILayerTypes.NUM_LAYER_TYPES; j++)
            {
                ui_manager[j] = new UIManager(this);
            }
            // Initialize runs in a second pass, so by the time Initialize(k) runs for any layer,
            // every slot of ui_manager already holds an object.
            for (int k = 0; k < (int)UILayerTypes.NUM_LAYER_TYPES; k++)
            {
                ui_manager[k].Initialize(k);
            }
        }
        /// <summary>
        /// Builds the background look from bg_type. A type with no case, such as NUM, leaves the
        /// current pattern unchanged. UpdateBG calls this with false when an override expires, so
        /// it does not start a nested 200-step fast-forward from inside itself.
        /// </summary>
        public void LoadBG(bool ff_particles = true)
        {
            switch (bg_type)
            {
            case BGType.WARP:
                SetBGPattern(BGImage.vignette2);
                break;
            case BGType.GRADIENTS:
                SetBGPattern(BGImage.vignette1);
                break;
            case BGType.BUBBLES:
                SetBGPattern(BGImage.fade_down1);
                break;
            case BGType.SNOWFALL:
                SetBGPattern(BGImage.fade_up1);
                break;
            case BGType.FILAMENT:
                SetBGPattern(BGImage.fade_side1);
                break;
            case BGType.RAINY:
                SetBGPattern(BGImage.fade_diagonal2);
                break;
            }
            if (ff_particles)
            {
                FastForwardBGParticles();
            }
        }
        /// <summary>
        /// Shows temp_type for 7 seconds without changing bg_type, so UpdateBG can return to
        /// bg_type afterwards. The type-to-pattern mapping must match LoadBG's, or the temporary
        /// and restored looks of the same type will differ.
        /// </summary>
        public void LoadBGTemp(BGType temp_type)
        {
            bg_temp_type = temp_type;
            // UpdateBG counts this down. The FastForwardBGParticles call at the end already uses
            // up part of it, because each of its steps runs UpdateBG.
            bg_temp_timer = 7f;
            switch (temp_type)
            {
            case BGType.WARP:
                SetBGPattern(BGImage.vignette2);
                break;
            case BGType.GRADIENTS:
                SetBGPattern(BGImage.vignette1);
                break;
            case BGType.BUBBLES:
                SetBGPattern(BGImage.fade_down1);
                break;
            case BGType.SNOWFALL:
                SetBGPattern(BGImage.fade_up1);
                break;
            case BGType.FILAMENT:
                SetBGPattern(BGImage.fade_side1);
                break;
            case BGType.RAINY:
                SetBGPattern(BGImage.fade_diagonal2);
                break;
            }
            // Unlike LoadBG, this always pre-runs the particles, so the temporary background
            // appears already populated.
            FastForwardBGParticles();
        }
        /// <summary>
        /// Runs 200 background steps at once so a new background starts populated instead of empty.
        /// Only particle_bg1 is advanced. Each step also subtracts FRAMETIME_ACTUAL from any
        /// running temp timers; if that value were 1/60 s, 200 steps would take about 3.3 s off
        /// them.
        /// </summary>
        public void FastForwardBGParticles()
        {
            for (int i = 0; i < 200; i++)
            {
                UpdateBG();
                particle_bg1.Update();
            }
        }
        /// <summary>
        /// The local bGType starts as bg_type and switches to the override only while the override
        /// timer is still positive after this step's decrement. On the step where the timer crosses
        /// zero, bg_type's look is restored and its particles spawn that same step.
        /// </summary>
        public void UpdateBG()
        {
            BGType bGType = bg_type;
            if (bg_temp_timer > 0f)
            {
                // Once the timer is at or below zero, this block is skipped. bg_temp_type keeps
                // its old value but is ignored until LoadBGTemp sets the timer again.
                bg_temp_timer -= FRAMETIME_ACTUAL;
                if (bg_temp_timer <= 0f)
                {
                    LoadBG(false);
                    // The override ending is marked with a shake of strength 1 and a 0.8 flash,
                    // stronger than the 0.5 and 0.6 used when a palette override ends below.
                    camera.PlayShake(CameraShakeType.QUICK_EXPLOSION, 1f, false);
                    AddBGFlash(0.8f);
                }
                else if (bg_temp_type < BGType.NUM)
                {
                    bGType = bg_temp_type;
                }
            }
            // Counts down a temporary palette override. When it runs out, SetPalette reapplies
            // cur_palette_idx, so the chosen palette returns. cp_temp_timer is only read and
            // decremented here.
            if (cp_temp_timer > 0f)
            {
                cp_temp_timer -= FRAMETIME_ACTUAL;
                if (cp_temp_timer <= 0f)
                {
                    SetPalette(cur_palette_idx, false);
                    camera.PlayShake(CameraShakeType.QUICK_EXPLOSION, 0.5f, false);
                    AddBGFlash(0.6f);
                }
            }
            // Each background type has exactly one particle creator, called once per update. A
            // type with no case, such as NUM, spawns nothing.
            switch (bGType)
            {
            case BGType.WARP:
                CreateBackgroundParticle1();
                break;
            case BGType.GRADIENTS:
                CreateBackgroundParticle2();
                break;
            case BGType.BUBBLES:
                CreateBackgroundParticle3();
                break;
            case BGType.SNOWFALL:
                CreateBackgroundParticle4();
                break;
            case BGType.FILAMENT:
                CreateBackgroundParticle5();
                break;
            case BGType.RAINY:
                CreateBackgroundParticle7();
                break;
            }
        }
        /// <summary>
        /// Fills 94 sprite rectangles, given as left, top, width and height in pixels, within a
        /// 2048 by 2048 texture. Entries are addressed by index, so inserting one shifts the
        /// meaning of every later index. Fields are written straight onto elements of the new array
        /// with no per-element construction.
        /// </summary>
        public void InitAtlas0(GameAtlas atlas)
        {
            atlas.width = 2048;
            atlas.height = 2048;
            atlas.coordinates = new AtlasCoord[94];
            // Entry 0 is the largest at 800 by 800, starting 1 pixel in from the corner.
            // Neighbouring rectangles leave a 2-pixel gap; for example, entry 35 starts at left
            // 803, two pixels past entry 0's right edge at 801.
            atlas.coordinates[0].left = 1;
            atlas.coordinates[0].top = 1;
            atlas.coordinates[0].width = 800;
            atlas.coordinates[0].height = 800;
            atlas.coordinates[1].left = 336;
            atlas.coordinates[1].top = 1388;
            atlas.coordinates[1].width = 163;
            atlas.coordinates[1].height = 163;
            atlas.coordinates[2].left = 1835;
            atlas.coordinates[2].top = 607;
            atlas.coordinates[2].width = 165;
            atlas.coordinates[2].height = 165;
            atlas.coordinates[3].left = 996;
            atlas.coordinates[3].top = 1551;
            atlas.coordinates[3].width = 161;
            atlas.coordinates[3].height = 161;
            atlas.coordinates[4].left = 1835;
            atlas.coordinates[4].top = 206;
            atlas.coordinates[4].width = 200;
            atlas.coordinates[4].height = 200;
            // Any new rectangle must satisfy left plus width at most 2048. This one reaches 1824 +
            // 221 = 2045, close to the right edge.
            atlas.coordinates[5].left = 1824;
            atlas.coordinates[5].top = 775;
            atlas.coordinates[5].width = 221;
            atlas.coordinates[5].height = 221;
            atlas.coordinates[6].left = 1;
            atlas.coordinates[6].top = 803;
            atlas.coordinates[6].width = 243;
            atlas.coordinates[6].height = 243;
            atlas.coordinates[7].left = 831;
            atlas.coordinates[7].top = 1551;
            atlas.coordinates[7].width = 163;
            atlas.coordinates[7].height = 163;
            atlas.coordinates[8].left = 501;
            atlas.coordinates[8].top = 1551;
            atlas.coordinates[8].width = 163;
            atlas.coordinates[8].height = 163;
            atlas.coordinates[9].left = 1882;
            atlas.coordinates[9].top = 1386;
            atlas.coordinates[9].width = 163;
            atlas.coordinates[9].height = 163;
            atlas.coordinates[10].left = 1061;
            atlas.coordinates[10].top = 775;
            atlas.coordinates[10].width = 256;
            atlas.coordinates[10].height = 256;
            atlas.coordinates[11].left = 1452;
            atlas.coordinates[11].top = 1556;
            atlas.coordinates[11].width = 128;
            atlas.coordinates[11].height = 128;
            atlas.coordinates[12].left = 296;
            atlas.coordinates[12].top = 1553;
            atlas.coordinates[12].width = 128;
            atlas.coordinates[12].height = 128;
            atlas.coordinates[13].left = 1319;
            atlas.coordinates[13].top = 775;
            atlas.coordinates[13].width = 256;
            atlas.coordinates[13].height = 256;
            atlas.coordinates[14].left = 1577;
            atlas.coordinates[14].top = 1;
            atlas.coordinates[14].width = 256;
            atlas.coordinates[14].height = 256;
            atlas.coordinates[15].left = 166;
            atlas.coordinates[15].top = 1553;
            atlas.coordinates[15].width = 128;
            atlas.coordinates[15].height = 128;
            atlas.coordinates[16].left = 1712;
            atlas.coordinates[16].top = 1686;
            atlas.coordinates[16].width = 128;
            atlas.coordinates[16].height = 128;
            atlas.coordinates[17].left = 261;
            atlas.coordinates[17].top = 1813;
            atlas.coordinates[17].width = 128;
            atlas.coordinates[17].height = 128;
            atlas.coordinates[18].left = 651;
            atlas.coordinates[18].top = 1716;
            atlas.coordinates[18].width = 128;
            atlas.coordinates[18].height = 128;
            atlas.coordinates[19].left = 1582;
            atlas.coordinates[19].top = 1686;
            atlas.coordinates[19].width = 128;
            atlas.coordinates[19].height = 128;
            atlas.coordinates[20].left = 1582;
            atlas.coordinates[20].top = 1556;
            atlas.coordinates[20].width = 128;
            atlas.coordinates[20].height = 128;
            atlas.coordinates[21].left = 391;
            atlas.coordinates[21].top = 1716;
            atlas.coordinates[21].width = 128;
            atlas.coordinates[21].height = 128;
            atlas.coordinates[22].left = 996;
            atlas.coordinates[22].top = 1714;
            atlas.coordinates[22].width = 128;
            atlas.coordinates[22].height = 128;
            atlas.coordinates[23].left = 1;
            atlas.coordinates[23].top = 1691;
            atlas.coordinates[23].width = 128;
            atlas.coordinates[23].height = 128;
            atlas.coordinates[24].left = 131;
            atlas.coordinates[24].top = 1813;
            atlas.coordinates[24].width = 128;
            atlas.coordinates[24].height = 128;
            atlas.coordinates[25].left = 1;
            atlas.coordinates[25].top = 1561;
            atlas.coordinates[25].width = 128;
            atlas.coordinates[25].height = 128;
            atlas.coordinates[26].left = 261;
            atlas.coordinates[26].top = 1683;
            atlas.coordinates[26].width = 128;
            atlas.coordinates[26].height = 128;
            atlas.coordinates[27].left = 131;
            atlas.coordinates[27].top = 1683;
            atlas.coordinates[27].width = 128;
            atlas.coordinates[27].height = 128;
            atlas.coordinates[28].left = 1852;
            atlas.coordinates[28].top = 1683;
            atlas.coordinates[28].width = 128;
            atlas.coordinates[28].height = 128;
            atlas.coordinates[29].left = 1452;
            atlas.coordinates[29].top = 1686;
            atlas.coordinates[29].width = 128;
            atlas.coordinates[29].height = 128;
            atlas.coordinates[30].left = 1322;
            atlas.coordinates[30].top = 1686;
            atlas.coordinates[30].width = 128;
            atlas.coordinates[30].height = 128;
            atlas.coordinates[31].left = 1322;
            atlas.coordinates[31].top = 1556;
            atlas.coordinates[31].width = 128;
            atlas.coordinates[31].height = 128;
            atlas.coordinates[32].left = 803;
            atlas.coordinates[32].top = 259;
            atlas.coordinates[32].width = 256;
            atlas.coordinates[32].height = 256;
            atlas.coordinates[33].left = 1061;
            atlas.coordinates[33].top = 259;
            atlas.coordinates[33].width = 256;
            atlas.coordinates[33].height = 256;
            atlas.coordinates[34].left = 1126;
            atlas.coordinates[34].top = 1714;
            atlas.coordinates[34].width = 128;
            atlas.coordinates[34].height = 128;
            atlas.coordinates[35].left = 803;
            atlas.coordinates[35].top = 1;
            atlas.coordinates[35].width = 256;
            atlas.coordinates[35].height = 256;
            atlas.coordinates[36].left = 1061;
            atlas.coordinates[36].top = 1;
            atlas.coordinates[36].width = 256;
            atlas.coordinates[36].height = 256;
            atlas.coordinates[37].left = 1319;
            atlas.coordinates[37].top = 1;
            atlas.coordinates[37].width = 256;
            atlas.coordinates[37].height = 256;
            atlas.coordinates[38].left = 1319;
            atlas.coordinates[38].top = 259;
            atlas.coordinates[38].width = 256;
            atlas.coordinates[38].height = 256;
            atlas.coordinates[39].left = 1319;
            atlas.coordinates[39].top = 517;
            atlas.coordinates[39].width = 256;
            atlas.coordinates[39].height = 256;
            atlas.coordinates[40].left = 1577;
            atlas.coordinates[40].top = 517;
            atlas.coordinates[40].width = 256;
            atlas.coordinates[40].height = 256;
            atlas.coordinates[41].left = 803;
            atlas.coordinates[41].top = 775;
            atlas.coordinates[41].width = 256;
            atlas.coordinates[41].height = 256;
            atlas.coordinates[42].left = 1577;
            atlas.coordinates[42].top = 259;
            atlas.coordinates[42].width = 256;
            atlas.coordinates[42].height = 256;
            atlas.coordinates[43].left = 1852;
            atlas.coordinates[43].top = 1551;
            atlas.coordinates[43].width = 130;
            atlas.coordinates[43].height = 130;
            atlas.coordinates[44].left = 521;
            atlas.coordinates[44].top = 1716;
            atlas.coordinates[44].width = 128;
            atlas.coordinates[44].height = 128;
            atlas.coordinates[45].left = 781;
            atlas.coordinates[45].top = 1716;
            atlas.coordinates[45].width = 128;
            atlas.coordinates[45].height = 128;
            atlas.coordinates[46].left = 803;
            atlas.coordinates[46].top = 517;
            atlas.coordinates[46].width = 256;
            atlas.coordinates[46].height = 256;
            atlas.coordinates[47].left = 1061;
            atlas.coordinates[47].top = 517;
            atlas.coordinates[47].width = 256;
            atlas.coordinates[47].height = 256;
            atlas.coordinates[48].left = 1577;
            atlas.coordinates[48].top = 1022;
            atlas.coordinates[48].width = 192;
            atlas.coordinates[48].height = 192;
            atlas.coordinates[49].left = 472;
            atlas.coordinates[49].top = 1024;
            atlas.coordinates[49].width = 192;
            atlas.coordinates[49].height = 192;
            atlas.coordinates[50].left = 246;
            atlas.coordinates[50].top = 1029;
            atlas.coordinates[50].width = 179;
            atlas.coordinates[50].height = 179;
            atlas.coordinates[51].left = 1835;
            atlas.coordinates[51].top = 408;
            atlas.coordinates[51].width = 197;
            atlas.coordinates[51].height = 197;
            atlas.coordinates[52].left = 1577;
            atlas.coordinates[52].top = 775;
            atlas.coordinates[52].width = 245;
            atlas.coordinates[52].height = 245;
            atlas.coordinates[53].left = 472;
            atlas.coordinates[53].top = 803;
            atlas.coordinates[53].width = 219;
            atlas.coordinates[53].height = 219;
            atlas.coordinates[54].left = 1159;
            atlas.coordinates[54].top = 1551;
            atlas.coordinates[54].width = 161;
            atlas.coordinates[54].height = 161;
            atlas.coordinates[55].left = 1835;
            atlas.coordinates[55].top = 1;
            atlas.coordinates[55].width = 203;
            atlas.coordinates[55].height = 203;
            atlas.coordinates[56].left = 1256;
            atlas.coordinates[56].top = 1816;
            atlas.coordinates[56].width = 108;
            atlas.coordinates[56].height = 108;
            atlas.coordinates[57].left = 1842;
            atlas.coordinates[57].top = 1813;
            atlas.coordinates[57].width = 115;
            atlas.coordinates[57].height = 115;
            atlas.coordinates[58].left = 1366;
            atlas.coordinates[58].top = 1816;
            atlas.coordinates[58].width = 99;
            atlas.coordinates[58].height = 99;
            // Most entries are square, but this one is 213 wide and 208 tall, so code using it
            // cannot assume equal width and height.
            atlas.coordinates[59].left = 1824;
            atlas.coordinates[59].top = 998;
            atlas.coordinates[59].width = 213;
            atlas.coordinates[59].height = 208;
            atlas.coordinates[60].left = 527;
            atlas.coordinates[60].top = 1381;
            atlas.coordinates[60].width = 168;
            atlas.coordinates[60].height = 168;
            atlas.coordinates[61].left = 666;
            atlas.coordinates[61].top = 1211;
            atlas.coordinates[61].width = 169;
            atlas.coordinates[61].height = 168;
            atlas.coordinates[62].left = 837;
            atlas.coordinates[62].top = 1211;
            atlas.coordinates[62].width = 168;
            atlas.coordinates[62].height = 168;
            atlas.coordinates[63].left = 1347;
            atlas.coordinates[63].top = 1211;
            atlas.coordinates[63].width = 168;
            atlas.coordinates[63].height = 168;
            atlas.coordinates[64].left = 1717;
            atlas.coordinates[64].top = 1551;
            atlas.coordinates[64].width = 133;
            atlas.coordinates[64].height = 133;
            atlas.coordinates[65].left = 527;
            atlas.coordinates[65].top = 1218;
            atlas.coordinates[65].width = 133;
            atlas.coordinates[65].height = 133;
            atlas.coordinates[66].left = 1177;
            atlas.coordinates[66].top = 1211;
            atlas.coordinates[66].width = 168;
            atlas.coordinates[66].height = 168;
            atlas.coordinates[67].left = 1007;
            atlas.coordinates[67].top = 1211;
            atlas.coordinates[67].width = 168;
            atlas.coordinates[67].height = 168;
            atlas.coordinates[68].left = 1517;
            atlas.coordinates[68].top = 1216;
            atlas.coordinates[68].width = 168;
            atlas.coordinates[68].height = 168;
            atlas.coordinates[69].left = 357;
            atlas.coordinates[69].top = 1218;
            atlas.coordinates[69].width = 168;
            atlas.coordinates[69].height = 168;
            // Entries 70 to 73 are tall, narrow rectangles: 96 by 176, 83 by 163, 64 by 112 and 51
            // by 99.
            atlas.coordinates[70].left = 693;
            atlas.coordinates[70].top = 803;
            atlas.coordinates[70].width = 96;
            atlas.coordinates[70].height = 176;
            atlas.coordinates[71].left = 1949;
            atlas.coordinates[71].top = 1208;
            atlas.coordinates[71].width = 83;
            atlas.coordinates[71].height = 163;
            atlas.coordinates[72].left = 179;
            atlas.coordinates[72].top = 1048;
            atlas.coordinates[72].width = 64;
            atlas.coordinates[72].height = 112;
            atlas.coordinates[73].left = 1771;
            atlas.coordinates[73].top = 1022;
            atlas.coordinates[73].width = 51;
            atlas.coordinates[73].height = 99;
            atlas.coordinates[74].left = 1;
            atlas.coordinates[74].top = 1226;
            atlas.coordinates[74].width = 168;
            atlas.coordinates[74].height = 168;
            atlas.coordinates[75].left = 1547;
            atlas.coordinates[75].top = 1386;
            atlas.coordinates[75].width = 168;
            atlas.coordinates[75].height = 168;
            atlas.coordinates[76].left = 697;
            atlas.coordinates[76].top = 1381;
            atlas.coordinates[76].width = 168;
            atlas.coordinates[76].height = 168;
            atlas.coordinates[77].left = 1037;
            atlas.coordinates[77].top = 1381;
            atlas.coordinates[77].width = 168;
            atlas.coordinates[77].height = 168;
            atlas.coordinates[78].left = 1022;
            atlas.coordinates[78].top = 1033;
            atlas.coordinates[78].width = 176;
            atlas.coordinates[78].height = 176;
            atlas.coordinates[79].left = 1200;
            atlas.coordinates[79].top = 1033;
            atlas.coordinates[79].width = 176;
            atlas.coordinates[79].height = 176;
            atlas.coordinates[80].left = 666;
            atlas.coordinates[80].top = 1033;
            atlas.coordinates[80].width = 176;
            atlas.coordinates[80].height = 176;
            atlas.coordinates[81].left = 844;
            atlas.coordinates[81].top = 1033;
            atlas.coordinates[81].width = 176;
            atlas.coordinates[81].height = 176;
            atlas.coordinates[82].left = 1378;
            atlas.coordinates[82].top = 1033;
            atlas.coordinates[82].width = 176;
            atlas.coordinates[82].height = 176;
            atlas.coordinates[83].left = 179;
            atlas.coordinates[83].top = 1210;
            atlas.coordinates[83].width = 176;
            atlas.coordinates[83].height = 176;
            atlas.coordinates[84].left = 1771;
            atlas.coordinates[84].top = 1208;
            atlas.coordinates[84].width = 176;
            atlas.coordinates[84].height = 176;
            atlas.coordinates[85].left = 1;
            atlas.coordinates[85].top = 1048;
            atlas.coordinates[85].width = 176;
            atlas.coordinates[85].height = 176;
            atlas.coordinates[86].left = 867;
            atlas.coordinates[86].top = 1381;
            atlas.coordinates[86].width = 168;
            atlas.coordinates[86].height = 168;
            atlas.coordinates[87].left = 1377;
            atlas.coordinates[87].top = 1386;
            atlas.coordinates[87].width = 168;
            atlas.coordinates[87].height = 168;
            atlas.coordinates[88].left = 246;
            atlas.coordinates[88].top = 803;
            atlas.coordinates[88].width = 224;
            atlas.coordinates[88].height = 224;
            atlas.coordinates[89].left = 171;
            atlas.coordinates[89].top = 1388;
            atlas.coordinates[89].width = 163;
            atlas.coordinates[89].height = 163;
            atlas.coordinates[90].left = 1717;
            atlas.coordinates[90].top = 1386;
            atlas.coordinates[90].width = 163;
            atlas.coordinates[90].height = 163;
            atlas.coordinates[91].left = 666;
            atlas.coordinates[91].top = 1551;
            atlas.coordinates[91].width = 163;
            atlas.coordinates[91].height = 163;
            atlas.coordinates[92].left = 1;
            atlas.coordinates[92].top = 1396;
            atlas.coordinates[92].width = 163;
            atlas.coordinates[92].height = 163;
            // Index 93 is the last slot of the 94-entry array; adding an entry requires raising
            // the array size above as well.
            atlas.coordinates[93].left = 1207;
            atlas.coordinates[93].top = 1381;
            atlas.coordinates[93].width = 168;
            atlas.coordinates[93].height = 168;
        }
        /// <summary>
        /// Takes each render layer from the manager's render_layer_script, which needs at least
        /// NUM_RENDER_LAYERS entries. Each layer first gets base_material, quad minimum and step of
        /// 256 and 8 steps, then its per-layer overrides, and only then InitRenderLayer, so
        /// initialization sees the final settings.
        /// </summary>
        public void InitDrawing()
        {
            url = new UnityRenderLayer[(int)RenderLayers.NUM_RENDER_LAYERS];
            for (int i = 0; i < (int)RenderLayers.NUM_RENDER_LAYERS; i++)
            {
                url[i] = game_manager.render_layer_script[i];
                url[i].material = game_manager.base_material;
                url[i].X_QUADS_MIN = 256;
                url[i].X_QUADS_STEP = 256;
                url[i].X_STEPS = 8;
                switch (i)
                {
                // The BG layer is the smallest: 1 step of 4 quads, drawn with bg_material.
                case (int)RenderLayers.BG:
                    url[i].X_STEPS = 1;
                    // The chained assignment sets X_QUADS_STEP to 4 first and then copies that
                    // value into X_QUADS_MIN.
                    url[i].X_QUADS_MIN = (url[i].X_QUADS_STEP = 4);
                    url[i].material = game_manager.bg_material;
                    break;
                case (int)RenderLayers.BASE:
                    // Matches the default of 8. Layers without a case, such as any not named here,
                    // also keep 8 steps and base_material.
                    url[i].X_STEPS = 8;
                    break;
                // BASE_ADD is the only layer using add_material, with 6 steps.
                case (int)RenderLayers.BASE_ADD:
                    url[i].X_STEPS = 6;
                    url[i].material = game_manager.add_material;
                    break;
                // UI gets the most steps, 10, on base_material.
                case (int)RenderLayers.UI:
                    url[i].X_STEPS = 10;
                    break;
                }
                url[i].InitRenderLayer(i);
            }
        }
    }
}
