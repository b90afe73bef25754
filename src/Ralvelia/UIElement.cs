/*
 * Each UIElement is one menu screen, in-game HUD or popup. A Create overload sets its position,
 * type and strings, then Initialize resets its animation state and starts a fade-in. Each frame
 * Update moves alpha toward 1 or 0, runs the countdown timers of popup types, and retires an
 * element once FadeAndDie has set it fading and alpha has reached zero. Draw then sends a visible
 * element to the drawing routine for its type. Those routines lay out quads and text from the
 * screen size, the palette and the game state, and the SelectAndDraw helpers both hit-test the
 * pointer and highlight the entry whose id equals game.menu_selection. Popups share
 * game.popup_slot with the game: CreatePopup claims an entry, and FadeAndDie or Update frees it.
 */
using UnityEngine;

namespace Ralvelia{
	public class UIElement{
		/// <summary>
		/// Owning game object; every draw call, palette colour, popup slot and selection id goes
		/// through it.
		/// </summary>
		private RGame game;
	    public int element_num;
	    public UIElementType type;
	    public int sort;
	    /// <summary>
	    /// Set true by Initialize; set false only by Update, once a FadeAndDie'd element has faded
	    /// to zero alpha.
	    /// </summary>
	    public bool alive;
		public bool menu;
	
		/// <summary>
		/// Anchor for all drawing. Menus offset their rows from it, while some popups and HUD parts
		/// override x or y with screen-edge values.
		/// </summary>
		public Vector2 position;
	    public float rotation;
	    public float alpha;
		/// <summary>
		/// fade_in picks the direction Update moves alpha in. fade_die marks the element for
		/// retirement once it reaches zero. fade_speed is alpha per unit of RGame.FRAMETIME_ACTUAL,
		/// so the default of 4 fades fully in or out over 0.25 units of frame time.
		/// </summary>
		public bool fade_in;
		public bool fade_die;
		public float fade_speed;
		
		/// <summary>
		/// Per-type scratch value. It is the flash level in combo and small popups, the step timer
		/// in DrawBombTransfer, the danger flicker in DrawGameUI, the title cycle in DrawMainMenu
		/// and the tutorial phase in DrawGridControl.
		/// </summary>
		public float anim_state;
		/// <summary>
		/// Popups use it as elapsed time, which drives their slow drift. DrawGameUI uses it as the
		/// second danger-level flicker.
		/// </summary>
		public float anim_state2;
		/// <summary>
		/// Sine phase kept in 0..2π by Update; DrawPopupTutorial uses it to pulse its text colour.
		/// </summary>
		public float anim_state3;
		public float anim_state4;
		/// <summary>
		/// Incremented each draw by DrawGameUI and DrawGameOver, and read by the button routines to
		/// spawn swirl particles only on every 3rd or 4th frame. DrawBombTransfer uses it instead
		/// as the count of completed transfer steps, with 4 meaning finished.
		/// </summary>
		public int anim_frame;
		public string display_string;
		public string display_string2;
		public string display_string3;
		public string display_string4;
		/// <summary>
		/// -1 means no countdown. A value of zero or more counts down in Update, and the element
		/// calls FadeAndDie when it reaches 0.
		/// </summary>
		public float death_timer;
		public Color C1 = new Color(0.485f, 0.132f, 1f);
		public Color C2 = new Color(0.088f, 0.245f, 1f);
		public Color C3 = new Color(0.012f, 0f, 0.36f);


		public bool flash;
		/// <summary>
		/// Index into game.popup_slot held by this popup, or -1 when it holds none.
		/// </summary>
		public int slot_idx;
		/// <summary>
		/// One-shot latch: set the first frame a combo or small popup is fully opaque, so its
		/// arrival flash and optional blast happen once.
		/// </summary>
		public bool special1;
		/// <summary>
		/// Set from the ctr argument of the popup creators; a value of 1 makes a combo or small
		/// popup fire game.CreateUIPopupBlast when it first becomes fully opaque.
		/// </summary>
		public int counter1;

		/// <summary>
		/// Selection id shared by the back and main-menu buttons of several screens, so the game
		/// can treat them alike.
		/// </summary>
		public const int MENU_BACK = 9;

		/// <summary>
		/// Indexed by the IAP button idx: iap_icons2 gives the button icon and iap_icons1 the
		/// flickering overlay drawn over it.
		/// </summary>
		public int[] iap_icons1 = new int[]{85, 83, 81, 79};
		public int[] iap_icons2 = new int[]{84, 82, 80, 78};

		/// <summary>
		/// Read by DrawGem for "plus" totals: true prints a leading "-" instead of "+".
		/// SelectAndDrawSuperBombButton sets it only around its own DrawGem call.
		/// </summary>
		public bool gem_negative;
		
		/// <summary>
		/// Static, so the value is shared by every element. DrawGridControl eases it toward 0.12,
		/// the fixed point of d = 0.012 + 0.9·d, while the grid is ready and unpaused, and shrinks
		/// it by 20% per draw otherwise. Every pivot is sized from it.
		/// </summary>
		public static float diamond_size = 0;
		/// <summary>
		/// current_highlight is cleared at the start of each DrawGridControl and set by
		/// SelectAndDrawPivot when a pivot is selected. previous_highlight keeps the last frame's
		/// value, which DrawPivot reads to decide whether idle pivots may spawn swirls.
		/// </summary>
		public static bool current_highlight;
		public static bool previous_highlight;
		/// <summary>
		/// Screen position of the pivot highlighted in the last DrawPivot call. DrawGridControl
		/// reads it after its loop to place the rotation indicator.
		/// </summary>
		public static Vector2 pivot_pos;
		/// <summary>
		/// Strength of the tutorial glow around pivots. During the MATCH tutorial it eases toward 1
		/// by 5% per draw while nothing is highlighted and decays by 5% while a pivot is
		/// highlighted.
		/// </summary>
		public static float tut_highlight;
		/// <summary>
		/// Scale applied to pivots that are not highlighted. It eases toward 0 while one pivot is
		/// highlighted and back toward 1 otherwise, so the other pivots shrink away.
		/// </summary>
		private float pivot_off_scl = 1.0f;
		/// <summary>
		/// When true, the button routines spawn no swirl particles. The menus with modal dialogs
		/// set it while the dialog is open, and most of them clear it again at the end of their
		/// draw.
		/// </summary>
		public bool disable_particles;


		/// <summary>
		/// GRID_SZ is the size of one grid cell, and button sizes are multiples of it; GRID_SZH is
		/// half a cell and is used as the pivot hit-box half size.
		/// </summary>
		public const float GRID_SZ = 72;
		public const float GRID_SZH = 36;
		/// <summary>
		/// LARGE_STRING and SMALL_STRING are the base text heights multiplied by each string's
		/// scale. STRING_OFFSET is the matching vertical nudge, and SHADOW_ALPHA is the opacity of
		/// shadow text relative to the main text.
		/// </summary>
		public const float LARGE_STRING = 40.0f;
		public const float SMALL_STRING = 20;
		public const float STRING_OFFSET = 3.0f;
		public const float SHADOW_ALPHA = 0.5f;
		/// <summary>
		/// Four diagonal unit offsets. DrawColorButton multiplies them by a block size to lay out
		/// its 2×2 palette preview.
		/// </summary>
		public Vector2[] block_offset = new Vector2[]{new Vector2(-1f, -1f), new Vector2(1f, -1f), new Vector2(-1f, 1f), new Vector2(1f, 1f)};
		public float shdw_offset = 1.0f;

		/// <summary>
		/// A new element is not alive until one of the Create methods runs.
		/// </summary>
		public UIElement(RGame g){
			game = g;
			alive = false;
		}

	    /// <summary>
	    /// The base Create clears all four strings, so s1 must be assigned after it, as here.
	    /// </summary>
	    public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1){
			Create(pos, e_num, s, ut, o);
	        display_string = s1;
	    }
	    /// <summary>
	    /// Claims the first free entry of game.popup_slot and stacks the popup 100 units further
	    /// per slot index. If every slot is taken, slot stays 0, so the popup sits at slot 0's
	    /// height and records slot 0 as its own.
	    /// </summary>
	    public void CreatePopup(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1, string s2, float timer, int ctr = 0){
			int slot = 0;
			for(int i = 0; i < game.popup_slot.Length; i++){
				if(!game.popup_slot[i]){
					slot = i;
					game.popup_slot[i] = true;
					break;
				}
			}
			// Example: slot 2 gives pos.y = original y + POPUP_OFFSET + 200.
			pos.y += RGame.POPUP_OFFSET + slot * 100;
			// Create resets slot_idx to -1, and Initialize resets counter1 to 0 and death_timer to
			// -1. The following assignments must therefore come after this call, or they would be
			// lost.
			Create(pos, e_num, s, ut, o);
			slot_idx = slot;
	        display_string = s1;
	        display_string2 = s2;
	        death_timer = timer;
			counter1 = ctr;
	    }
	    /// <summary>
	    /// Ignores the incoming position. It pins x near the left edge and steps y down 30 units
	    /// per score popup, using game.score_slot as a running counter. Example: score_slot 2 gives
	    /// y = HEIGHT - 130. It takes no popup_slot entry, so slot_idx stays -1.
	    /// </summary>
	    public void CreateScorePopup(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1, string s2, float timer, int ctr = 0){
			int i = game.score_slot;
			game.score_slot ++;
			pos.x = -(UnityCamera.WIDTH - 20);
			pos.y = UnityCamera.HEIGHT - 70 - i * 30;
			Create(pos, e_num, s, ut, o);
			display_string = s1;
			display_string2 = s2;
			death_timer = timer;
			counter1 = ctr;
		}
	    /// <summary>
	    /// Only a string and a countdown are set; any type whose Update branch checks death_timer
	    /// will fade out when the countdown ends.
	    /// </summary>
	    public void CreateTimer(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1, float timer){
			Create(pos, e_num, s, ut, o);
			display_string = s1;
			death_timer = timer;
		}
	    public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1, string s2, string s3){
			Create(pos, e_num, s, ut, o);
	        display_string = s1;
	        display_string2 = s2;
	        display_string3 = s3;
	    }
	    /// <summary>
	    /// Base overload that every other Create variant calls first. It stores the identity
	    /// fields, clears the strings and slot, then calls Initialize, which depends on type
	    /// already being set for its switch.
	    /// </summary>
	    public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o){
	        position = pos;
	        type = ut;
	        element_num = e_num;
	        sort = s;
	        display_string = string.Empty;
	        display_string2 = string.Empty;
	        display_string3 = string.Empty;
	        display_string4 = string.Empty;
			slot_idx = -1;
	        Initialize();
	    }

		/// <summary>
		/// Resets everything an element could have left over from earlier use. alpha 0 with fade_in
		/// true starts a fade-in, and death_timer -1 disables the countdown.
		/// </summary>
		public void Initialize(){
			alive = true;
			menu = false;
			alpha = 0.0f;
			fade_in = true;
			fade_die = false;
			flash = false;
			special1 = false;
			counter1 = 0;
			fade_speed = 4.0f;
			anim_frame = 0;
			anim_state = 0.0f;
			anim_state2 = 0.0f;
			anim_state3 = 0.0f;
			anim_state4 = 0.0f;
			rotation = 0.0f;
			death_timer = -1;
			switch(type){
				case UIElementType.BOMB_TRANSFER:
					// A BOMB_TRANSFER element starts at -1 so that anim_state must climb through 2
					// units, not 1, before the first transfer step. This delays the first bomb.
					anim_state = -1.0f;
					break;
			}
		}
		/// <summary>
		/// Fades alpha by fade_speed in whichever direction is set. An element is retired only when
		/// it is fading out, has reached zero alpha and was marked by FadeAndDie, which has already
		/// freed its popup slot.
		/// </summary>
		public void Update(){
			// While fading in, alpha is clamped at 1. A later FadeAndDie flips fade_in to false
			// and the next branch then runs.
			if(fade_in){
				if(alpha < 1.0f){
					alpha = Mathf.Min(1.0f, alpha + fade_speed * RGame.FRAMETIME_ACTUAL);
				}
			}
			else if(alpha > 0){
				alpha = Mathf.Max(0.0f, alpha - fade_speed * RGame.FRAMETIME_ACTUAL);
			}
			else if(fade_die && alive){
				alive = false;
				// FadeAndDie frees the slot only for POPUP_COMBO and POPUP_SMALL; for any other
				// type that holds a slot, it is released here.
				if(slot_idx > -1){
					game.popup_slot[slot_idx] = false;
					slot_idx = -1;
				}
			}

			switch(type){
				case UIElementType.POPUP_GEMS:
				case UIElementType.POPUP_TUTORIAL:
				case UIElementType.POPUP_TUTORIAL2:
				case UIElementType.POPUP_SCORE:
				case UIElementType.POPUP_SCORE2:
					// Advances 2 radians per unit of frame time and wraps at 2π, so the sine
					// colour pulse in DrawPopupTutorial never loses float precision.
					anim_state3 = (anim_state3 + RGame.FRAMETIME_ACTUAL * 2.0f) % (2.0f * Mathf.PI);
					// After the timer hits 0 it stays clamped there, so FadeAndDie is called again
					// on every later frame. That is harmless because of the fade_die guard inside
					// it.
					if(death_timer > -1){
						anim_state2 += RGame.FRAMETIME_ACTUAL;
						death_timer = Mathf.Max(0.0f, death_timer - RGame.FRAMETIME_ACTUAL);
						if(death_timer <= 0){	//timer up
							FadeAndDie();
						}
					}
					break;
				case UIElementType.POPUP_COMBO:
				case UIElementType.POPUP_SMALL:
					if(death_timer > -1){
						death_timer = Mathf.Max(0.0f, death_timer - RGame.FRAMETIME_ACTUAL);
						if(death_timer <= 0){	//timer up
							FadeAndDie();
						}
						else if(slot_idx > -1){
							// While the timer runs, the popup marks its slot taken again each
							// frame, so the slot stays reserved even if another path cleared it.
							game.popup_slot[slot_idx] = true;
						}
						anim_state2 += RGame.FRAMETIME_ACTUAL;
						// anim_state decays linearly from the 1 set on arrival down to 0. Draw
						// methods brighten colours by (1 + anim_state²), giving a flash that fades
						// over one unit of frame time.
						if(anim_state > 0){
							anim_state = Mathf.Max(0.0f, anim_state - RGame.FRAMETIME_ACTUAL);
						}
						// Fires once, the first frame the popup is fully faded in. A ctr of 1 also
						// spawns a blast at the popup's unshifted position.
						if(alpha >= 1.0f && !special1){
							if(counter1 == 1){
								game.CreateUIPopupBlast(position, -15.0f);
							}
							special1 = true;
							anim_state = 1.0f;
						}
					}
					break;
			}
		}
		/// <summary>
		/// Safe to call repeatedly, because only the first call frees the slot. For POPUP_COMBO and
		/// POPUP_SMALL the slot is freed at once, so a new popup can take it while this one slides
		/// out. These two types index popup_slot with slot_idx unchecked, so they are expected to
		/// come from CreatePopup.
		/// </summary>
		public void FadeAndDie(){
			if(!fade_die){
				if(type == UIElementType.POPUP_COMBO || type == UIElementType.POPUP_SMALL){
					game.popup_slot[slot_idx] = false;
					slot_idx = -1;
				}
			}
			fade_die = true;
			fade_in = false;
		}

		/// <summary>
		/// Nothing draws at zero alpha. Draw methods with side effects, such as the bomb transfer
		/// steps or frame counters, therefore run only while the element is visible.
		/// </summary>
		public void Draw(){
			if(alpha > 0){
				switch(type){
					case UIElementType.MAIN_MENU:
						DrawMainMenu();
						break;
					case UIElementType.GAME_UI:
						DrawGameUI();
						break;
					case UIElementType.GETMORE_MENU:
						DrawGetMoreMenu();
						break;
					case UIElementType.PAUSE_MENU:
						DrawPauseMenu();
						break;
					case UIElementType.LEADERBOARD_MENU:
						DrawLeaderboardMenu();
						break;
					case UIElementType.MOREINFO_MENU:
						DrawMoreInfoMenu();
						break;
					case UIElementType.GAME_OVER:
						DrawGameOver();
						break;
					case UIElementType.BOMB_TRANSFER:
						DrawBombTransfer();
						break;
					case UIElementType.BACKGROUND_MENU:
						DrawBackgroundMenu();
						break;
					case UIElementType.COLOR_MENU:
						DrawColorMenu();
						break;
					case UIElementType.GRID_CONTROL:
						DrawGridControl();
						break;
					case UIElementType.POPUP_COMBO:
						DrawPopupCombo();
						break;
					case UIElementType.POPUP_SMALL:
						DrawPopupSmall();
						break;
					case UIElementType.POPUP_SCORE:
						DrawPopupScore();
						break;
					case UIElementType.POPUP_SCORE2:
						DrawPopupScore2();
						break;
					case UIElementType.POPUP_GEMS:
						DrawPopupGems();
						break;
					case UIElementType.POPUP_TUTORIAL:
					case UIElementType.POPUP_TUTORIAL2:
						DrawPopupTutorial(type == UIElementType.POPUP_TUTORIAL2);
						break;
				}
			}
		}


		/// <summary>
		/// Moves bombs from total to usable one step at a time, for at most three steps. While a
		/// transfer is pending, anim_state gains two frame times per draw, so a step takes half a
		/// unit of frame time. Each step plays two cues whose pitch rises with the usable count.
		/// Example: total 5 and usable 3 gives two steps; the else branch then waits until
		/// anim_state passes 1 again and fades out.
		/// </summary>
		public void DrawBombTransfer(){
			anim_state += RGame.FRAMETIME_ACTUAL;
			if(anim_frame < 3 && game.helper_bomb_total - game.helper_bomb_usable > 0){
				anim_state += RGame.FRAMETIME_ACTUAL;
				if(anim_state > 1.0f){
					anim_frame ++;
					game.helper_bomb_usable ++;
					game.helper_bomb_flash = 1.0f;
					anim_state = 0.0f;
					game.audio.PlayCue((int)SoundEffect.swype1, 0.5f, 0.5f + game.helper_bomb_usable * 0.1f);
					game.audio.PlayCue((int)SoundEffect.spawn4, 0.4f, game.helper_bomb_usable * 0.2f);
				}
			}
			else if(anim_frame <= 3 && anim_state > 1.0f){
				FadeAndDie();
				// Setting 4 fails the `anim_frame <= 3` test, so FadeAndDie is not triggered again
				// on later frames.
				anim_frame = 4;//= done
			}
			Vector2 pos = position;
			// ramp is 1 when invisible and 0 when fully opaque. Squaring alpha makes the 200-unit
			// slide ease out: at alpha 0.5, ramp is 0.75 and the counter sits 150 units off its
			// rest position.
			float ramp = 1.0f - alpha * alpha;
			// Tall screens slide the counter in horizontally; other screens slide it in
			// vertically.
			if(UnityCamera.TALL){
				pos.y = -(UnityCamera.HEIGHT - 95);
				pos.x = -(UnityCamera.WIDTH - 70);
				pos.x -= ramp * 200.0f;
			}
			else{
				pos.y = -(UnityCamera.HEIGHT - LARGE_STRING);
				pos.x = -(UnityCamera.WIDTH - 150);
				pos.y -= ramp * 200.0f;
			}
			// Shows how many bombs are still waiting to move across, so the number counts down as
			// steps happen.
			DrawHelperBomb(pos, 1.0f, true, game.helper_bomb_total - game.helper_bomb_usable);
		}

		#region draw popups
		public void DrawPopupCombo(){
			// The quad index is captured before drawing, so PreviousQuadsRotate later tilts only
			// the quads this method adds.
			int idx = game.quadIndex;
			Vector2 pos = position;
			float ramp = 1.0f - alpha * alpha;
			// Enters from 1200 units left and leaves 800 units right, with a 5-unit drift per unit
			// of elapsed time. Example: fading in at alpha 0.5 gives ramp 0.75 and an x offset of
			// -900 before the drift.
			pos.x += ramp * (fade_in? -1200 : 800) + anim_state2 * 5 - 5;

			Color c = HSBColor.ConvertToColor(game.cp.ui_hue_center, game.cp.ui_sat_hi, game.cp.ui_bri_hi - 0.1f);
			Color c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);

			// The backing glow's opacity combines the arrival flash with the current fade.
			game.DrawQuadUI(pos, 1200, 60, c2 * 1.3f, anim_state * 0.5f + 0.5f * alpha, 16);

			game.DrawQuadUI(pos, 600, 35 - ramp * 10, c, 1.0f, 28);
			game.DrawQuadUI(pos, 600, 30 - ramp * 10, c2 * (1.0f + anim_state * anim_state), 1.0f, 28);
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue2, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
			game.DrawQuadUI(pos, 600, 30, c2, anim_state * 0.5f + 0.2f, 20);
			float scale = UnityCamera.TALL? 0.5f : 0.6f;
			DrawStringLarge(display_string, pos + Vector2.one * 2.0f, scale, StringOffset.CENTER, c, 0.5f);
			DrawStringLarge(display_string, pos, scale, StringOffset.CENTER, c2 * (1.0f + anim_state * anim_state * 0.5f));
			// Create sets display_string2 to an empty string rather than null, so this block runs
			// for every popup created through Create.
			if(display_string2 != null){
				pos.y += 45;
				
				c = HSBColor.ConvertToColor(game.cp.bg_hue2, game.cp.bg_sat, game.cp.bg_bri2);
				DrawStringLarge(display_string2, pos + Vector2.one * 2.0f, scale * 0.5f, StringOffset.CENTER, c, 0.6f);
				c2 = HSBColor.ConvertToColor(game.cp.ui_hue_center, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
				DrawStringLarge(display_string2, pos, scale * 0.5f, StringOffset.CENTER, c2 * (1.0f + anim_state * anim_state * 0.5f));
			}

			// The whole banner is tilted 15° around its unshifted position.
			game.PreviousQuadsRotate(idx, position, RGame.DEGREES_15);
		}
		public void DrawPopupSmall(){
			// Lighter version of the combo banner: the same slide, drift, flash and 15° tilt, but
			// smaller text. The second line and its strip appear only when display_string2 has
			// text.
			int idx = game.quadIndex;
			Vector2 pos = position;
			float ramp = 1.0f - alpha * alpha;
			pos.x += ramp * (fade_in? -1200 : 800) + anim_state2 * 5 - 5;
			Color c = HSBColor.ConvertToColor(game.cp.ui_hue_center, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
			Color c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_hi, game.cp.ui_bri_hi + 0.1f);
			
			game.DrawQuadUI(pos, 600, 25 - ramp * 10, c, 1.0f, 28);
			game.DrawQuadUI(pos, 600, 20 - ramp * 10, c2 * (1.0f + anim_state * anim_state), 1.0f, 28);
			float scale = UnityCamera.TALL? 0.38f : 0.45f;
			DrawStringLarge(display_string, pos + Vector2.one * 2.0f, scale, StringOffset.CENTER, game.C_ui_bg0, 0.5f);
			DrawStringLarge(display_string, pos, scale, StringOffset.CENTER, game.C_ui_fg2 * (1.0f + anim_state * anim_state * 0.5f));
			if(!string.IsNullOrEmpty(display_string2)){
				pos.y += 35;
				game.DrawQuadUI(pos, 600, 11, game.C_ui_bg0a, 1.0f, 28);
				DrawStringLarge(display_string2, pos, scale * 0.66f, StringOffset.CENTER, game.C_ui_fg2a * (1.0f + anim_state * anim_state * 0.5f));
			}
			game.PreviousQuadsRotate(idx, position, RGame.DEGREES_15);
		}
		/// <summary>
		/// Slides in 225 units from the left with no tilt. The label is right-aligned 25 units past
		/// position, and the optional second string is left-aligned 10 units further on, so both
		/// meet at one point.
		/// </summary>
		public void DrawPopupScore(){
			Vector2 pos = position;
			float ramp = 1.0f - alpha * alpha;
			pos.x += ramp * -225;
			
			Color c2 = game.C_ui_bg1a;
			Color c = game.C_ui_bg0;

			game.DrawQuadUI(pos + Vector2.right * 90, 150, 13, c2, 1.0f, 27);
			game.DrawQuadUI(pos + Vector2.right * 90, 150, 10, c * (1.0f + anim_state * anim_state), 1.0f, 27);
			float scale = 0.2f;
			pos.x += 25;
			DrawStringLarge(display_string, pos + Vector2.one * 2.0f, scale, StringOffset.RIGHT, game.C_ui_bg0, 0.5f);
			DrawStringLarge(display_string, pos, scale, StringOffset.RIGHT, game.C_ui_fg2 * (1.0f + anim_state * anim_state * 0.5f));
			if(!string.IsNullOrEmpty(display_string2)){
				pos.x += 10;
				DrawStringLarge(display_string2, pos, scale * 0.8f, StringOffset.LEFT, game.C_ui_fg3a * (1.0f + anim_state * anim_state * 0.5f));
			}
		}
		/// <summary>
		/// Ignores position and always draws at the top-left corner, sliding in 200 units from the
		/// left.
		/// </summary>
		public void DrawPopupScore2(){
			Vector2 pos = position;
			pos.x = -(UnityCamera.WIDTH - 10);
			pos.y = UnityCamera.HEIGHT - 30;
			float ramp = 1.0f - alpha * alpha;
			pos.x += ramp * -200;
			
			Color c2 = game.C_ui_bg1a;
			Color c = game.C_ui_fg3;
			
			game.DrawQuadUI(pos + Vector2.right * 70, 100, 15, c2, 1.0f, 27);
			game.DrawQuadUI(pos + Vector2.right * 70, 100, 12, c * (1.0f + anim_state * anim_state), 1.0f, 27);
			float scale = 0.25f;
			DrawStringLarge(display_string, pos, scale, StringOffset.LEFT, game.C_ui_bg0 * (1.0f + anim_state * anim_state * 0.5f));
		}
		/// <summary>
		/// strong_bg selects a two-layer, 0.9-opacity backing instead of a single faint strip. The
		/// text colour swings between two palette colours as 0.5 + 0.5·sin(anim_state3), so it
		/// completes one cycle every π units of frame time.
		/// </summary>
		public void DrawPopupTutorial(bool strong_bg){
			int idx = game.quadIndex;
			Vector2 pos = position;
			float ramp = 1.0f - alpha * alpha;
			pos.x += ramp * (fade_in? -800 : 600);
			if(strong_bg){
				game.DrawQuadUI(pos, 550, 18, game.C_ui_bg1, 0.9f, 28);
				game.DrawQuadUI(pos, 550, 15, game.C_ui_bg0a, 0.9f, 28);
			}
			else{
				game.DrawQuadUI(pos, 500, 15, game.C_ui_bg0a, 0.5f, 28);
			}
			float scale = UnityCamera.TALL? 0.2f : 0.25f;
			Color c2 = Color.Lerp(game.C_ui_fg1a, game.C_ui_fg3, 0.5f + Mathf.Sin(anim_state3) * 0.5f);
			DrawStringLarge(display_string, pos, scale, StringOffset.CENTER, c2);
			game.PreviousQuadsRotate(idx, position, RGame.DEGREES_15);
		}
		/// <summary>
		/// Rises 5 units per unit of elapsed time and draws no slide. The hue and brightness are
		/// re-randomised within game.cp.gray_flash on every draw, which makes the gem flicker.
		/// </summary>
		public void DrawPopupGems(){
			Vector2 pos = position;
			pos.y -= anim_state2 * 5;
			Color c2 = HSBColor.ConvertToColor(game.cp.ui_hue1a + Random.Range(0, game.cp.gray_flash), game.cp.ui_sat_hi, game.cp.ui_bri_lo + Random.Range(0, game.cp.gray_flash * 0.5f));
			
			game.DrawQuadUI(pos, 30, 30, game.C_ui_bg1a, alpha * 0.5f, 5);
			game.DrawQuadUI(pos, 22, 22, c2, alpha * 0.5f, 2);
			pos.x += 5;
			DrawStringLarge(display_string, pos + Vector2.one, 0.2f, StringOffset.RIGHT, game.C_ui_bg0, alpha * 0.5f);
			DrawStringLarge(display_string, pos, 0.2f, StringOffset.RIGHT, c2, alpha);

			pos.x += 7;
			float scl = 0.06f;
			game.DrawSpriteUI(pos, scl, scl, game.C_ui_bg0a, alpha, 70);
			game.DrawSpriteUI(pos, scl, scl, c2, alpha, 71);
		}
		#endregion

		#region draw menus
		/// <summary>
		/// The HUD slides in from the screen edges by a cubic ramp: (1-alpha)³·200, so at alpha 0.5
		/// it is 25 units away.
		/// </summary>
		public void DrawGameUI(){
			anim_frame ++;
			Vector2 pos = position;
			float ramp = (1.0f - alpha) * (1.0f - alpha) * (1.0f - alpha) * 200;
			pos.y = position.y - (UnityCamera.HEIGHT - (UnityCamera.TALL? 90 : LARGE_STRING) + ramp);
			pos.x = position.x;

			Color c, c2, c3;
			// Each draw moves anim_state 10% toward 1 while any danger is active, and anim_state2
			// 15% toward 1 only when danger_level is above 1. Both decay geometrically once the
			// danger ends, so the warning bars shrink away instead of vanishing.
			if(game.danger_level > 0){
				//flicker in
				anim_state = anim_state * 0.9f + 0.1f;
				if(game.danger_level > 1){
					anim_state2 = anim_state2 * 0.85f + 0.15f;
				}
				else{
					anim_state2 = anim_state2 * 0.85f;
				}
			}
			else{
				//flicker out
				anim_state = anim_state * 0.9f;
				anim_state2 = anim_state2 * 0.85f;
			}
			
			// Bar heights are scaled by the flicker levels, and the hue jitters by ±0.02 every
			// draw. The banner strength therefore follows the danger level smoothly.
			if(anim_state > 0){
				c = HSBColor.ConvertToColor(Random.Range(game.cp.ui_hue1a - 0.02f, game.cp.ui_hue1a + 0.02f), game.cp.ui_sat_hi, game.cp.ui_bri_lo);
				c2 = HSBColor.ConvertToColor(Random.Range(game.cp.ui_hue2a - 0.02f, game.cp.ui_hue2a + 0.02f), game.cp.ui_sat_hi, game.cp.ui_bri_lo);
				game.DrawQuadUI(pos, 330, 30 * anim_state, c, 0.8f, 30);
				if(anim_state2 > 0){
					c3 = HSBColor.ConvertToColor(Random.Range(game.cp.ui_hue2 - 0.01f, game.cp.ui_hue2 + 0.01f), game.cp.ui_sat_hi, game.cp.ui_bri_hi);
					game.DrawQuadUI(pos, 330, 17 * anim_state2, c3, 0.8f, 7);
				}
				game.DrawQuadUI2Color(pos, 330, 15 * anim_state, c, c2, 0.8f, 7);
				
				c2 = HSBColor.ConvertToColor(Random.Range(0.09f, 0.11f), 1.0f, 1.0f);
				game.DrawQuadUI(pos, 600, 25, c2, anim_state * Random.Range(0.3f, 0.35f) + anim_state2 * Random.Range(0.2f, 0.25f), 20);
				DrawStringLarge("DANGER!", pos, 0.35f + anim_state2 * Random.Range(0, 0.01f), StringOffset.CENTER, c2, anim_state);
			}
			
			pos.y = position.y - (UnityCamera.HEIGHT - LARGE_STRING + ramp);
			pos.x = position.x - (UnityCamera.WIDTH - LARGE_STRING);
			// The bomb button greys out and ignores taps until bombs are usable and the tutorial
			// has reached DONE.
			SelectAndDrawIconButton(pos, 63, 0, game.helper_bomb_usable <= 0 || game.tutorial_state < TutorialState.DONE, 0.45f);//bomb icon
			
			// The bomb count is drawn with a lit, flickering backing only when there are bombs and
			// the tutorial is done; otherwise it is drawn dim at half opacity.
			// game.helper_bomb_flash swells the digit.
			if(game.helper_bomb_total > 0 && game.tutorial_state >= TutorialState.DONE){
				c = HSBColor.ConvertToColor(Random.Range(game.cp.ui_hue2 - 0.01f, game.cp.ui_hue2 + 0.01f), game.cp.ui_sat_hi, game.cp.ui_bri_hi);
				game.DrawQuadUI(pos, LARGE_STRING, LARGE_STRING, c, Random.Range(0.55f, 0.55f + game.cp.ui_flicker * 0.5f), 21);
				DrawStringLarge(game.helper_bomb_usable.ToString(), pos, 0.3f + game.helper_bomb_flash * 0.1f, StringOffset.CENTER, c * (1f + game.helper_bomb_flash * 0.5f));
			}
			else{
				c = HSBColor.ConvertToColor(game.cp.ui_hue2, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
				DrawStringLarge(game.helper_bomb_usable.ToString(), pos, 0.3f + game.helper_bomb_flash * 0.1f, StringOffset.CENTER, c * (1f + game.helper_bomb_flash * 0.5f), 0.5f);
			}
			
			pos.y = position.y - (UnityCamera.HEIGHT - LARGE_STRING + ramp);
			pos.x = position.x + (UnityCamera.WIDTH - LARGE_STRING);
			// The pause button accepts no input until the tutorial reaches DONE.
			SelectAndDrawIconButton(pos, 74, 1, game.tutorial_state < TutorialState.DONE, 0.45f);//pause icon
			
			pos.x = position.x;
			float s_flash = game.score_flash;
			pos.x = position.x;
			// The score panel sits at the opposite vertical edge from the buttons, and the same
			// ramp slides it in.
			pos.y = position.y + (UnityCamera.HEIGHT - 30) + ramp;
			
			c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
			game.DrawQuadUI(pos, 600, 45, c * (1.5f + s_flash * 0.5f), 0.5f, 17);
			game.DrawQuadUI2Color(pos, 330, 25, c, c2, 1.0f, 7);
			c = HSBColor.ConvertToColor(game.cp.ui_hue1a + 0.05f, game.cp.ui_sat_hi, game.cp.ui_bri_lo + s_flash * 0.2f);
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a - 0.05f, game.cp.ui_sat_hi, game.cp.ui_bri_lo + s_flash * 0.5f);
			game.DrawQuadUI2Color(pos, 330, SMALL_STRING, c, c2, 1.0f, 7);
			
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue2 - Random.Range(-0.03f, 0.03f) * s_flash, game.cp.ui_sat_hi - s_flash * 0.1f, game.cp.ui_bri_hi);
			// The extra wide flash bar is drawn only while game.score_flash is positive; the text
			// scale also grows by up to 10% with the flash.
			if(s_flash > 0){
				game.DrawQuadUI(pos, 800, LARGE_STRING, c2, s_flash * 0.75f, 21);
			}
			
			DrawStringLarge(RUtility.ConvertToScore(game.game_score), pos + Vector2.one * 2.0f, 0.5f + s_flash * 0.1f, StringOffset.CENTER, c, 0.4f);
			DrawStringLarge(RUtility.ConvertToScore(game.game_score), pos, 0.5f + s_flash * 0.1f, StringOffset.CENTER, c2);

			// The spawn counter appears only after the tutorial has passed the MATCH step.
			if(game.tutorial_state > TutorialState.MATCH){
				c = game.C_ui_bg1;
				pos.x = position.x - (UnityCamera.WIDTH - 30);
				game.DrawQuadUI(pos, 15, 15, c, 0.3f, 55);
				c = game.C_ui_fg1a;
				DrawStringLarge(game.SPAWN_COUNT.ToString(), pos, 0.2f, StringOffset.CENTER, c, 0.8f);
			}

			pos.x = position.x + (UnityCamera.WIDTH - LARGE_STRING);
			c = HSBColor.ConvertToColor(game.cp.ui_hue1a + 0.05f, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
			game.DrawQuadUI(pos + Vector2.right * 15, 80, 15, c, 1, 29);
			pos.x -= 5;
			DrawGem(pos + Vector2.right * 18, 0.9f, false, true);
		}
		

		/// <summary>
		/// While revivals remain (game.revivals below revival_cost.Length), the screen offers a
		/// continue: the current score, the best score, an ad option on the first revival only, and
		/// a gem-priced super bomb. Otherwise it shows the final score. The corner buttons use ids
		/// MENU_BACK, 3 for share (faded until game.share_score_state reaches 2) and 2 for
		/// get-more.
		/// </summary>
		public void DrawGameOver(){
			anim_frame ++;
			Vector2 pos = position;
			float ramp = (1.0f - alpha) * (1.0f - alpha) * (1.0f - alpha) * 200;
			float s_flash = anim_state;
			pos.x = position.x;
			pos.y = position.y - (UnityCamera.HEIGHT - (UnityCamera.TALL? 100 : 50)) - ramp;
			Color c, c2;
			
			c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
			game.DrawQuadUI(pos, 400, LARGE_STRING, c * 1.2f, 0.5f, 30);
			game.DrawQuadUI2Color(pos, 400, 25, c, c2, 1.0f, 7);
			c = HSBColor.ConvertToColor(game.cp.ui_hue1a + 0.05f, game.cp.ui_sat_hi, game.cp.ui_bri_lo + s_flash * 0.2f);
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a - 0.05f, game.cp.ui_sat_hi, game.cp.ui_bri_lo + s_flash * 0.5f);
			game.DrawQuadUI2Color(pos, 400, SMALL_STRING, c, c2, 1.0f, 7);
			
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue2 - Random.Range(-0.03f, 0.03f) * s_flash, game.cp.ui_sat_hi - s_flash * 0.1f, game.cp.ui_bri_hi);
			if(s_flash > 0){
				game.DrawQuadUI(pos, 800, LARGE_STRING, c2, s_flash * 0.75f, 21);
			}
			
			
			string s = (game.revivals >= game.revival_cost.Length)? "GAME OVER!" : "GAME OVER?";
			DrawStringLarge(s, pos + Vector2.one * 2.0f, 0.5f, StringOffset.CENTER, c, 0.4f);
			DrawStringLarge(s, pos, 0.5f, StringOffset.CENTER, c2);
			
			if(game.revivals >= game.revival_cost.Length){
				pos.x = ramp * 2.0f;
				pos.y = -75;
				
				//final score
				game.DrawQuadUI(pos, 300, SMALL_STRING, game.C_ui_bg0 * 0.9f, 0.8f, 28);
				game.DrawQuadUI(pos, 300, 15, game.C_ui_bg0a, 0.8f, 28);
				DrawStringLarge("FINAL SCORE", pos, 0.3f, StringOffset.CENTER, game.C_ui_fg2);
				pos.y += 75;
				// Records a vertical position in game state, apparently for use elsewhere with the
				// share option; nothing in this class reads it.
				game.share_score_posy = pos.y + 17;
				DrawLargeHeader(pos, RUtility.ConvertToScore(game.game_score));
				pos.y += 50;
				DrawPersonalBest(pos, false);
			}
			else{
				pos.y += 50;
				
				//current score
				game.share_score_posy = pos.y + 10;
				game.DrawQuadUI(pos, 400, SMALL_STRING, game.C_ui_bg0 * 0.9f, 0.8f, 28);
				game.DrawQuadUI(pos, 400, 15, game.C_ui_bg0a, 0.8f, 28);
				DrawStringLarge(RUtility.ConvertToScore(game.game_score), pos, 0.3f, StringOffset.CENTER, game.C_ui_fg2);
				
				//personal best score
				pos.y += 35;
				DrawPersonalBest(pos, true);
				
				//buy sub
				pos.x = ramp * 2.0f;
				pos.y = -75;
				
				game.DrawQuadUI(pos, 400, SMALL_STRING, game.C_ui_bg0 * 0.9f, 0.8f, 28);
				game.DrawQuadUI(pos, 400, 15, game.C_ui_bg0a, 0.8f, 28);
				DrawStringLarge("CONTINUE?", pos, 0.3f, StringOffset.CENTER, game.C_ui_fg2);
				pos.y += 90;
				
				DrawSeparator(pos - Vector2.up * 60);
				
				//watch ad to revive
				if(game.revivals == 0){
					// At or above AD_LIMIT ad bonuses, the button fades just as it does when no ad
					// is ready.
					SelectAndDrawWatchButton(pos, 1, true, !game.AreAdsReady() || game.ad_bonuses >= RGame.AD_LIMIT);
					pos.y += 100;
				}
				
				//superbomb
				SelectAndDrawSuperBombButton(pos, 0);
				
				DrawSeparator(pos + Vector2.up * 60);
				pos.y += 85;
				DrawMicroHeader(pos, "CHOOSE EITHER OPTION TO CONTINUE");
			}
			
			//go to main menu
			pos.y = position.y + (UnityCamera.HEIGHT - 60 + ramp);
			pos.x = position.x - (UnityCamera.WIDTH - 60);
			SelectAndDrawIconButton(pos, 62, MENU_BACK, false, 0.45f);//main menu	
			
			//share
			pos.x += 100;
			SelectAndDrawIconButton(pos, 88, 3, game.share_score_state < 2, 0.45f);//share
			
			//get gems/bombs
			pos.x = position.x + (UnityCamera.WIDTH - 60);
			DrawGetMoreButton(pos, 2);
		}

		public void DrawSeparator(Vector2 pos){
			game.DrawQuadUI(pos, 600, 10, game.C_ui_bg1, alpha, 20);
			game.DrawQuadUI(pos, 500, 4, game.C_ui_fg1a, alpha, 20);
		}
		/// <summary>
		/// A score equal to the best also counts as a new best, because the test is &gt;=.
		/// </summary>
		public void DrawPersonalBest(Vector2 pos, bool small){
			game.DrawQuadUI(pos, 400, small? 12 : 15, game.C_ui_bg1a, 0.8f, 28);
			if(game.game_score >= game.best_score){
				Color c = HSBColor.ConvertToColor(game.cp.ui_hue1a + Random.Range(0f, game.cp.gray_flash), game.cp.ui_sat_hi, game.cp.ui_bri_lo + Random.Range(0f, game.cp.gray_flash * 0.5f));
				DrawStringLargeShadow("NEW BEST SCORE!", pos, small? 0.25f : 0.35f, StringOffset.CENTER, c, game.C_ui_bg0, 1.0f);
			}
			else{
				DrawStringLargeShadow("BEST SCORE: " + RUtility.ConvertToScore(game.best_score), pos, small? 0.25f : 0.35f, StringOffset.CENTER, game.C_ui_fg2a, game.C_ui_bg0, 1.0f);
			}
		}
		/// <summary>
		/// Draws the gem icon as three sprites at -7.5, +7.5 and 0 times the scale, with an
		/// optional count to its left. A negative gems argument means game.game_gems. plus prefixes
		/// "+" or "-" (from gem_negative) and turns off the gem_flash pulse, so only the live total
		/// pulses.
		/// </summary>
		public void DrawGem(Vector2 pos, float scl, bool gradient_back, bool draw_total, int gems = -1, bool plus = false){
			float base_scl = scl;
			Vector2 ipos = pos;
			Color c = game.cp.invert_clock? game.C_ui_bg1a : game.C_ui_bg0;
			if(gradient_back){
				game.DrawQuadUI(pos - Vector2.right * (LARGE_STRING * scl), LARGE_STRING * scl, 16 * scl, c, 0.7f, 29);
			}
			game.DrawQuadUI(pos, 16 * scl, 16 * scl, c, 1.0f, 49);
			float size = 15 * scl;
			game.DrawQuadUI(pos, size, size, game.C_ui_bg2a, 1.0f, 41);
			c = HSBColor.ConvertToColor(game.cp.ui_hue1a + Random.Range(0f, game.cp.gray_flash), game.cp.ui_sat_hi, game.cp.ui_bri_lo + Random.Range(0f, game.cp.gray_flash * 0.5f));
			scl *= 0.075f;
			float g_flash = plus? 0.0f : game.gem_flash;
			pos.x -= 7.5f * base_scl;
			game.DrawSpriteUI(pos, scl, scl, game.C_ui_fg1, 1.0f, 72);
			game.DrawSpriteUI(pos, scl, scl, c, 0.8f, 73);
			pos.x += 15 * base_scl;
			game.DrawSpriteUI(pos, scl, scl, game.C_ui_fg1, 1.0f, 72);
			game.DrawSpriteUI(pos, scl, scl, c, 0.8f, 73);
			pos.x -= 7.5f * base_scl;
			game.DrawSpriteUI(pos, scl, scl, game.C_ui_fg1, 1.0f, 70);
			game.DrawSpriteUI(pos, scl, scl, c, 0.8f, 71);
			if(draw_total){
				if(gems < 0){
					gems = game.game_gems;
				}
				pos.x = ipos.x;
				pos.x -= SMALL_STRING * base_scl;
				string s = (plus? (gem_negative? "-" : "+") : string.Empty) + RUtility.ConvertToScore(gems);
				DrawStringLarge(s, pos + Vector2.one, 0.2222f * base_scl * (1.0f + g_flash * 0.2f), StringOffset.RIGHT, game.C_ui_bg1, 0.4f);
				c = plus? HSBColor.ConvertToColor(game.cp.ui_hue1a + Random.Range(0f, game.cp.gray_flash), game.cp.ui_sat_hi - 0.1f, game.cp.ui_bri_lo + Random.Range(0f, game.cp.gray_flash * 0.5f) + 0.2f) : game.C_ui_fg3a;
				DrawStringLarge(s, pos, 0.2222f * base_scl * (1.0f + g_flash * 0.2f), StringOffset.RIGHT, c * (1.0f + g_flash * 0.5f));
			}
		}
		/// <summary>
		/// Bomb counterpart of DrawGem. The count is always passed in, and plus adds "+" and
		/// disables the helper_bomb_flash pulse.
		/// </summary>
		public void DrawHelperBomb(Vector2 pos, float scl, bool gradient_back, int bombs, bool plus = false){
			Color c = game.cp.invert_clock? game.C_ui_bg1a : game.C_ui_bg0;
			if(gradient_back){
				game.DrawQuadUI(pos - Vector2.right * (LARGE_STRING * scl), LARGE_STRING * scl, 16 * scl, c, 0.7f, 29);
			}
			game.DrawQuadUI(pos, 16 * scl, 16 * scl, c, 1.0f, 49);
			float size = 15 * scl;
			game.DrawQuadUI(pos, size, size, game.C_ui_bg2a, 1.0f, 41);
			size = 12 * scl;
			game.DrawQuadUI(pos + Vector2.one, size, size, game.C_ui_bg1, 1.0f, 63);
			game.DrawQuadUI(pos, size, size, game.C_ui_fg3, 1.0f, 63);
			pos.x -= SMALL_STRING * scl;
			string s = (plus? "+" : string.Empty) + bombs.ToString();
			float b_flash = plus? 0.0f : game.helper_bomb_flash;
			DrawStringLarge(s, pos + Vector2.one, 0.2222f * scl * (1.0f + b_flash * 0.2f), StringOffset.RIGHT, game.C_ui_bg1, 0.4f);
			DrawStringLarge(s, pos, 0.2222f * scl * (1.0f + b_flash * 0.2f), StringOffset.RIGHT, game.C_ui_fg3a * (1.0f + b_flash * 0.5f));
		}
		/// <summary>
		/// Super bomb badge with a fixed "ACTIVATE!" label in place of a count.
		/// </summary>
		public void DrawSuperBomb(Vector2 pos, float scl){
			Color c = game.cp.invert_clock? game.C_ui_bg1a : game.C_ui_bg0;
			game.DrawQuadUI(pos - Vector2.right * (LARGE_STRING * scl), LARGE_STRING * scl, 16 * scl, c, 0.7f, 29);
			game.DrawQuadUI(pos, 16 * scl, 16 * scl, c, 1.0f, 49);
			float size = 15 * scl;
			game.DrawQuadUI(pos, size, size, game.C_ui_bg2a, 1.0f, 41);
			size = 12 * scl;
			game.DrawQuadUI(pos + Vector2.one * 2.0f, size, size, game.C_ui_bg1, 1.0f, 60);
			game.DrawQuadUI(pos, size, size, game.C_ui_fg3, 1.0f, 60);
			pos.x -= SMALL_STRING * scl;
			string s = "ACTIVATE!";
			DrawStringLarge(s, pos + Vector2.one, 0.2f, StringOffset.RIGHT, game.C_ui_bg1, 0.4f);
			DrawStringLarge(s, pos, 0.2f, StringOffset.RIGHT, game.C_ui_fg3a);
		}

		/// <summary>
		/// Store screen. Ids: 5 for the ad offer, 1 to 3 for the purchase rows, 19 for back. When
		/// menu_sub_state is 3 or more, particles stop, the back button fades and a dark overlay
		/// covers the screen.
		/// </summary>
		public void DrawGetMoreMenu(){
			Vector2 pos = position;
			float ramp = (1.0f - alpha) * (1.0f - alpha) * (1.0f - alpha) * 200;
			bool special = (game.menu_sub_state >= 3);
			disable_particles = special;

			pos.y = position.y - (UnityCamera.HEIGHT - (UnityCamera.TALL? 90 : LARGE_STRING) + ramp);
			pos.x = position.x;
			
			DrawHeader(pos, "GEMS AND BOMBS");
			
			pos.y += 45;
			pos.x += (UnityCamera.WIDTH - LARGE_STRING);
			DrawGem(pos, 1, true, true, game.game_gems);
			pos.y += 37;
			DrawHelperBomb(pos, 1, true, game.helper_bomb_total);
			
			pos.y = position.y - (LARGE_STRING * 4);
			pos.x = position.x + ramp * 2.0f;
			SelectAndDrawWatchButton(pos, 5, false, !game.AreAdsReady() || game.ad_bonuses >= RGame.AD_LIMIT);//ads
			
			pos.y += 10;
			DrawSeparator(pos + Vector2.up * LARGE_STRING * 1.25f);
			
			pos.y += 5;
			// Purchase rows for idx 1, 2 and 3, each 105 units below the last.
			for(int i = 1; i < 4; i ++){
				pos.y += 105;
				SelectAndDrawIAPButton(pos, i);//iaps
			}

			DrawSeparator(pos + Vector2.up * 60);

			pos.y = position.y + (UnityCamera.HEIGHT - 50 + ramp);
			pos.x = position.x - (UnityCamera.WIDTH - 50);
			SelectAndDrawIconButton(pos, 77, 19, special, 0.45f);//back
			if(special){
				game.DrawQuadUI(position, 320, 480, game.C_ui_bg0, 0.8f, 7);
			}
		}

		//method: super bomb button
		public void SelectAndDrawSuperBombButton(Vector2 pos, int idx){
			TestMouseInRect(pos, 187, 37, idx);
			game.DrawQuadBarUI(pos, 37, 300, game.cp.invert_clock? game.C_ui_bg2a : game.C_ui_bg1, 0.9f, 48);
			if(game.menu_selection == idx){
				game.DrawQuadBarUI(pos, 35, 300, game.C_ui_fg2, 1.0f, 43);
			}
			DrawStringLargeShadow("USE GEMS", pos - Vector2.right * LARGE_STRING * 2.5f, 0.2f, StringOffset.LEFT, game.C_ui_fg2, game.C_ui_bg0, 1.0f);
			pos.x += LARGE_STRING * 3.75f;
			gem_negative = true;
			DrawGem(pos, 1.5f, true, true, game.revival_cost[game.revivals], true);
			gem_negative = false;
			pos.x -= LARGE_STRING * 7.5f;
			SelectAndDrawIconButton(pos, 60, idx, false, 0.5f);//super bomb icon
		}
		/// <summary>
		/// A faded button skips hit-testing, so it cannot become selected by pointer. It is still
		/// drawn, and still highlighted if game.menu_selection already equals idx. With super_bomb
		/// the reward shown is the super bomb badge; otherwise it is WATCH_GEMS gems plus one bomb.
		/// </summary>
		public void SelectAndDrawWatchButton(Vector2 pos, int idx, bool super_bomb = false, bool fade = false){
			if(!fade){
				TestMouseInRect(pos, 187, 37, idx);
			}
			game.DrawQuadBarUI(pos, 37, 300, game.cp.invert_clock? game.C_ui_bg2a : game.C_ui_bg1, fade? 0.7f : 0.9f, 48);
			if(game.menu_selection == idx){
				game.DrawQuadBarUI(pos, 35, 300, game.C_ui_fg2, 1.0f, 43);
			}
			if(super_bomb){
				DrawSuperBomb(pos + Vector2.right * LARGE_STRING * 3.75f, 1.5f);
				DrawStringLargeShadow("WATCH AD", pos - Vector2.right * LARGE_STRING * 2.5f, 0.2f, StringOffset.LEFT, game.C_ui_fg2, game.C_ui_bg0, 1.0f);
			}
			else{
				DrawGem(pos + Vector2.right * LARGE_STRING * 3.75f + Vector2.up * -17, 1.0f, true, true, RGame.WATCH_GEMS, true);
				DrawHelperBomb(pos + Vector2.right * LARGE_STRING * 3.75f + Vector2.up * 17, 1.0f, true, 1, true);
				DrawStringLargeShadow("WATCH AD", pos - Vector2.right * LARGE_STRING * 2.5f, 0.2f, StringOffset.LEFT, game.C_ui_fg2, game.C_ui_bg0, 1.0f);
			}
			SelectAndDrawIconButton(pos - Vector2.right * LARGE_STRING * 3.75f, 59, idx, fade, 0.5f);//ads icon
		}
		public void SelectAndDrawIAPButton(Vector2 pos, int idx){
			// Above 80000 gems the purchase rows stop taking pointer input and draw dimmed.
			bool maxed = game.game_gems > 80000;
			if(!maxed){
				TestMouseInRect(pos, 187, 37, idx);
			}
			game.DrawQuadBarUI(pos, 37, 300, game.cp.invert_clock? game.C_ui_bg2a : game.C_ui_bg1, maxed? 0.7f : 0.9f, 48);
			if(game.menu_selection == idx){
				game.DrawQuadBarUI(pos, 35, 300, game.C_ui_fg2, 1.0f, 43);
			}

			// Packs with bombs show gems and bombs stacked 17 units above and below the row
			// centre. Gem-only packs show one centred gem total. Row 2 also gets a small caption.
			if(game.iap_bombs[idx] > 0){
				DrawGem(pos + Vector2.right * LARGE_STRING * 3.75f + Vector2.up * -17, 1.0f, true, true, game.iap_gems[idx], true);
				DrawHelperBomb(pos + Vector2.right * LARGE_STRING * 3.75f + Vector2.up * 17, 1.0f, true, game.iap_bombs[idx], true);

				if(idx == 2){
					DrawStringLarge("MOST POPULAR!", pos - Vector2.right * LARGE_STRING * 2.5f - Vector2.up * 25, 0.15f, StringOffset.LEFT, game.C_ui_bg2);
				}
			}
			else{
				DrawGem(pos + Vector2.right * LARGE_STRING * 3.75f, 1.0f, true, true, game.iap_gems[idx], true);
			}
			DrawStringLargeShadow(game.game_manager.iap_manager.GetIAPCost(idx), pos - Vector2.right * LARGE_STRING * 2.5f, 0.3f, StringOffset.LEFT, game.C_ui_fg2, game.C_ui_bg0, 1.0f);
			SelectAndDrawIconButton(pos - Vector2.right * LARGE_STRING * 3.75f, iap_icons2[idx], idx, maxed, 0.5f);
			Color c = HSBColor.ConvertToColor(game.cp.ui_hue1a + Random.Range(0f, game.cp.gray_flash), game.cp.ui_sat_hi, game.cp.ui_bri_lo + Random.Range(0f, game.cp.gray_flash * 0.5f));
			game.DrawQuadUI(pos - Vector2.right * LARGE_STRING * 3.75f, LARGE_STRING * 0.72f, LARGE_STRING * 0.72f, c, Random.Range(0.6f, 0.7f), iap_icons1[idx]);
		}

		/// <summary>
		/// Options screen. Ids: 2 and 3 for the volume icons, 7 for turning style, 4 for colours, 5
		/// for background, 6 for info. game.options_menu decides whether the back button is
		/// MENU_BACK alone, or 0 (back to the game) plus a MENU_BACK button at the right.
		/// </summary>
		public void DrawPauseMenu(){
			Vector2 pos = position;
			float ramp = (1.0f - alpha) * (1.0f - alpha) * (1.0f - alpha) * 200;
			
			pos.y = position.y - (UnityCamera.HEIGHT - (UnityCamera.TALL? 90 : LARGE_STRING) + ramp);
			pos.x = position.x;
			
			DrawHeader(pos, "OPTIONS");
			
			pos.y = position.y - (LARGE_STRING * 5);
			pos.x = position.x + ramp * 2.0f;
			DrawSeparator(pos - Vector2.up * 60);

			SelectAndDrawVolumeButton(pos, true);
			pos.y += LARGE_STRING * 2.5f;
			SelectAndDrawVolumeButton(pos, false);
			pos.y += LARGE_STRING * 2.5f;
			SelectAndDrawTextButton(pos, game.turn_type.ToString(), 8, 7, false);
			
			// The "TURNING STYLE" caption box recolours when the turn-type button (id 7) is
			// selected, with separate colour pairs for palettes that set invert_clock.
			Color c = game.C_ui_bg1;
			Color c2 = game.C_ui_bg2a;
			if(game.cp.invert_clock){
				if(game.menu_selection == 7){
					c = HSBColor.ConvertToColor(game.cp.ui_hue2 + Random.Range(-0.01f, 0.01f), game.cp.ui_sat_hi, game.cp.ui_bri_hi);
					c2 = game.C_ui_bg2;
				}
				else{
					c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
					c2 = game.C_ui_bg2a;
				}
			}
			else{
				if(game.menu_selection == 7){
					c = game.C_ui_fg3;
					c2 = game.C_ui_bg1;
				}
			}
			DrawWideBox(pos - Vector2.up * LARGE_STRING * 0.6f, 60, 8, c, 1.0f, 48);
			DrawStringLarge("TURNING STYLE", pos - Vector2.up * LARGE_STRING * 0.6f, 0.15f, StringOffset.CENTER, c2);
			pos.y += LARGE_STRING * 2.5f;
			SelectAndDrawTextButton(pos, "COLORS", 8, 4, false);
			pos.y += LARGE_STRING * 2.5f;
			SelectAndDrawTextButton(pos, "BACKGROUND", 8, 5, false);
			
			DrawSeparator(pos + Vector2.up * 60);
			pos.y += LARGE_STRING * 2.75f;
			SelectAndDrawTextButton(pos, "INFO", 6, 6, false, 0.25f);
			
			pos.y = position.y + (UnityCamera.HEIGHT - 50 + ramp);
			pos.x = position.x - (UnityCamera.WIDTH - 50);
			if(game.options_menu){
				SelectAndDrawIconButton(pos, 77, MENU_BACK, false, 0.45f);//back
			}
			else{
				SelectAndDrawIconButton(pos, 77, 0, false, 0.45f);//back to game
				pos.x = position.x + (UnityCamera.WIDTH - 50);
				SelectAndDrawIconButton(pos, 62, MENU_BACK, false, 0.45f);
			}
		}

		/// <summary>
		/// Static credit and title text, two link buttons with ids 0 and 1, back as MENU_BACK, and
		/// an extra icon button with id 2 in the right corner.
		/// </summary>
		public void DrawMoreInfoMenu(){
			Vector2 pos = position;
			float ramp = (1.0f - alpha) * (1.0f - alpha) * (1.0f - alpha) * 200;
			
			pos.y = position.y - (UnityCamera.HEIGHT - (UnityCamera.TALL? 90 : LARGE_STRING) + ramp);
			pos.x = position.x;
			
			DrawHeader(pos, "INFO");
			
			pos.y = position.y - (LARGE_STRING * 5);
			pos.x = position.x + ramp * 2.0f;

			DrawMicroHeader(pos, "RALVELIA");
			pos.y += LARGE_STRING;
			DrawMiniHeader(pos, "PIVOTOL", true);
			pos.y += 50;

			DrawMicroHeader(pos, "DEVELOPED BY");
			pos.y += LARGE_STRING;
			DrawMiniHeader(pos, "JORDAN BLAKE", true);
			pos.y += 130;
			
			SelectAndDrawTextButton(pos, "RATE PIVOTOL", 10, 0, false);
			pos.y += LARGE_STRING * 2.5f;
			SelectAndDrawTextButton(pos, "MORE GAMES", 10, 1, false);
			
			pos.y = position.y + (UnityCamera.HEIGHT - 50 + ramp);
			pos.x = position.x - (UnityCamera.WIDTH - 50);
			SelectAndDrawIconButton(pos, 77, MENU_BACK, false, 0.45f);//back
			
			pos.x = position.x + (UnityCamera.WIDTH - 50);
			SelectAndDrawIconButton(pos, 93, 2, false, 0.45f);//privacy
		}

		/// <summary>
		/// Lists up to RGame.MAX_SCORES entries, each 35 units apart. Only the first entry is
		/// checked to decide the list is empty. Later entries with score 0 are skipped but still
		/// use their 35 units, so row positions never shift. Buttons 0 and 1 fade while game
		/// services are inactive.
		/// </summary>
		public void DrawLeaderboardMenu(){
			Vector2 pos = position;
			float ramp = (1.0f - alpha) * (1.0f - alpha) * (1.0f - alpha) * 200;
			
			pos.y = position.y - (UnityCamera.HEIGHT - (UnityCamera.TALL? 90 : LARGE_STRING) + ramp);
			pos.x = position.x;
			
			DrawHeader(pos, "HIGH SCORES");
			
			pos.y = position.y - (LARGE_STRING * 6.25f);
			pos.x = position.x + ramp * 2.0f;
			DrawSeparator(pos + Vector2.up * 35);

			DrawMicroHeader(pos, string.Empty);
			float score_width = -LARGE_STRING * 4.25f;
			float date_width = LARGE_STRING * 4.25f;
			DrawStringLargeShadow("SCORE", pos + Vector2.right * score_width, 0.2f, StringOffset.LEFT, game.C_ui_fg2a, game.C_ui_bg0, 1.0f);
			DrawStringLargeShadow("DATE (Y/M/D)", pos + Vector2.right * date_width, 0.2f, StringOffset.RIGHT, game.C_ui_fg2a, game.C_ui_bg0, 1.0f);
			
			pos.y += STRING_OFFSET * 25;
			if(game.scores[0].score <= 0){
				pos.y += LARGE_STRING * 4.375f;
				DrawMiniHeader(pos, "NO SCORES YET", false);
			}
			else{
				for(int i = 0; i < RGame.MAX_SCORES; i ++){
					if(game.scores[i].score > 0){
						game.DrawQuadUI(pos, 300, 13, game.C_ui_bg0, 0.8f * alpha, 28);
						DrawStringLargeShadow(RUtility.ConvertToScore(game.scores[i].score), pos + Vector2.right * score_width, 0.25f, StringOffset.LEFT, game.C_ui_fg3, game.C_ui_bg0, 1.0f);
						string s = game.scores[i].date_year.ToString() + "/" + game.scores[i].date_month.ToString() + "/" + game.scores[i].date_day.ToString();
						DrawStringLarge(s, pos + Vector2.right * date_width, 0.2f, StringOffset.RIGHT, game.cp.invert_clock? game.C_ui_bg2a : game.C_ui_fg2a);
					}
					pos.y += 35;
				}
			}
			
			pos.y = position.y + (UnityCamera.HEIGHT - 50 + ramp);
			pos.x = position.x - (UnityCamera.WIDTH - 50);
			SelectAndDrawIconButton(pos, 77, MENU_BACK, false, 0.45f);//back
			
			pos.x = position.x + (UnityCamera.WIDTH - 50);
			SelectAndDrawIconButton(pos, 76, 0, !game.GameServicesActive(), 0.45f);//sign in/view only
			pos.x -= 80;
			SelectAndDrawIconButton(pos, 60, 1, !game.GameServicesActive(), 0.45f);//refresh
		}

		/// <summary>
		/// Palette screen. Id 22 toggles colour blind mode, 0 to 8 are the palette buttons in a 3×3
		/// grid, 19 is back and 21 is get-more. When menu_sub_state is 3 or more, an unlock dialog
		/// with CONFIRM (30) and CANCEL (31) covers the grid, and the palette buttons stop taking
		/// pointer input.
		/// </summary>
		public void DrawColorMenu(){
			Vector2 pos = position;
			float ramp = (1.0f - alpha) * (1.0f - alpha) * (1.0f - alpha) * 200;
			bool special = (game.menu_sub_state >= 3);
			disable_particles = special;
			
			pos.y = position.y - (UnityCamera.HEIGHT - (UnityCamera.TALL? 90 : LARGE_STRING) + ramp);
			pos.x = position.x;
			
			DrawHeader(pos, "COLORS");
			
			pos.y += 45;

			Color c = game.cp.invert_clock? game.C_ui_bg1a : game.C_ui_bg0;
			Vector2 pos2 = pos - Vector2.right * (UnityCamera.WIDTH - LARGE_STRING);
			SelectAndDrawIconButton(pos2, 67, 22, false, 0.25f);
			if(game.color_blind){
				float size = 15.0f;
				game.DrawQuadUI(pos2, size, size, game.C_ui_fg3, 1.0f, 66);
			}
			pos2.x += 22;
			DrawStringLargeShadow("COLOR BLIND", pos2, 0.2f, StringOffset.LEFT, game.menu_selection == 22? game.C_ui_fg3 : game.C_ui_fg2a, game.C_ui_bg0, 1.0f);
			
			pos.x += (UnityCamera.WIDTH - LARGE_STRING);
			game.DrawQuadUI(pos - Vector2.right * 60, 200, 16, c, 0.7f, 29);
			// The next unlock's price is cp_cost[cp_unlocks], read only while cp_unlocks is below
			// the unlock array's length, which keeps the index in range.
			if(game.cp_unlocks < game.cp_unlocked.Length){
				DrawStringLargeShadow("NEXT UNLOCK COST", pos + Vector2.right * SMALL_STRING, 0.2f, StringOffset.RIGHT, game.C_ui_fg2, game.C_ui_bg0, 1.0f);
				pos.y += 37;
				DrawGem(pos, 1f, true, true, game.cp_cost[game.cp_unlocks]);
			}
			else{
				DrawStringLargeShadow("ALL UNLOCKED", pos + Vector2.right * SMALL_STRING, 0.2f, StringOffset.RIGHT, game.C_ui_fg2, game.C_ui_bg0, 1.0f);
			}
			
			pos.y = position.y - 150;
			pos.x = position.x + ramp * 2.0f;
			for(int j = 0; j < 3; j ++){
				pos2 = pos;
				pos2.x -= UnityCamera.TALL? 140 : 150;
				for(int i = 0; i < 3; i ++){
					// Row-major index: row j = 1, column i = 2 gives palette 5.
					int blind_idx = j * 3 + i;
					SelectAndDrawColorButton(pos2, blind_idx, special);
					pos2.x += UnityCamera.TALL? 140 : 150;
				}
				pos.y += 175;
			}
						
			pos.y = position.y + (UnityCamera.HEIGHT - 50 + ramp);
			pos.x = position.x - (UnityCamera.WIDTH - 50);
			SelectAndDrawIconButton(pos, 77, 19, false, 0.45f);//back	
			pos.x = position.x + (UnityCamera.WIDTH - 50);
			DrawGetMoreButton(pos, 21, false);

			if(special && game.cp_unlocks < game.cp_unlocked.Length){
				pos.y = position.y;
				pos.x = position.x;
				// f eases out cubically over a quarter unit of state_timer. At state_timer 0.125,
				// f = 0.5 before the curve and 1 - 0.5³ = 0.875 after it. The darkening quad is
				// drawn twice, so the two layers stack, and PreviousQuadsScaleXY then stretches
				// the dialog vertically by f, opening it from a line.
				float f = Mathf.Clamp01(game.state_timer * 4);
				f = (1.0f - (1.0f - f) * (1.0f - f) * (1.0f - f));
				game.DrawQuadUI(pos, 400, 500, game.C_ui_bg0, f, 30);
				game.DrawQuadUI(pos, 400, 500, game.C_ui_bg0, f, 30);
				int idx = game.quadIndex;
				game.DrawQuadUI(pos, 400, 150, game.C_ui_bg1a, 1.0f, 7);
				game.DrawQuadUI(pos, 400, 145, (!game.cp.invert_clock? game.C_ui_bg0 : game.C_ui_bg0a) * 0.9f, 1.0f, 7);
				pos.y -= 100;
				string s = game.palettes[game.unlock_selection].name;
				DrawMiniHeader(pos, "UNLOCK " + s + "?", false);
				pos.y += 65;
				DrawGem(pos + Vector2.right * 50, 1.5f, true, true, game.cp_cost[game.cp_unlocks]);
				pos.y += 65;
				SelectAndDrawTextButton(pos, "CONFIRM", 8, 30, false);
				pos.y += 65;
				SelectAndDrawTextButton(pos, "CANCEL", 8, 31, false);
				game.PreviousQuadsScaleXY(idx, position, 1.0f, f);
			}
			
			disable_particles = false;
		}
		
		/// <summary>
		/// Same structure as the colour menu, but with six background rows (ids 0 to 5) named from
		/// BGType, and unlock prices read from bg_cost[bg_unlocks] under the same range guard.
		/// </summary>
		public void DrawBackgroundMenu(){
			Vector2 pos = position;
			float ramp = (1.0f - alpha) * (1.0f - alpha) * (1.0f - alpha) * 200;
			bool special = (game.menu_sub_state >= 3);
			disable_particles = special;
			
			pos.y = position.y - (UnityCamera.HEIGHT - (UnityCamera.TALL? 90 : LARGE_STRING) + ramp);
			pos.x = position.x;
			
			DrawHeader(pos, "BACKGROUNDS");
			
			pos.y += 45;
			pos.x += (UnityCamera.WIDTH - LARGE_STRING);
			Color c = game.cp.invert_clock? game.C_ui_bg1a : game.C_ui_bg0;
			game.DrawQuadUI(pos - Vector2.right * 60, 200, 16, c, 0.7f, 29);
			if(game.bg_unlocks < game.bg_unlocked.Length){
				DrawStringLargeShadow("NEXT UNLOCK COST", pos + Vector2.right * SMALL_STRING, 0.2f, StringOffset.RIGHT, game.C_ui_fg2, game.C_ui_bg0, 1.0f);
				pos.y += 37;
				DrawGem(pos, 1f, true, true, game.bg_cost[game.bg_unlocks]);
			}
			else{
				DrawStringLargeShadow("ALL UNLOCKED", pos + Vector2.right * SMALL_STRING, 0.2f, StringOffset.RIGHT, game.C_ui_fg2, game.C_ui_bg0, 1.0f);
			}
			
			pos.y = position.y - 187.5f;
			pos.x = position.x + ramp * 2.0f;
			for(int j = 0; j < 6; j ++){
				SelectAndDrawBGButton(pos, j, special);
				pos.y += 75;
			}
			
			pos.y = position.y + (UnityCamera.HEIGHT - 50 + ramp);
			pos.x = position.x - (UnityCamera.WIDTH - 50);
			SelectAndDrawIconButton(pos, 77, 19, special, 0.45f);//back
			pos.x = position.x + (UnityCamera.WIDTH - 50);
			DrawGetMoreButton(pos, 21, special);
			
			if(special && game.bg_unlocks < game.bg_unlocked.Length){
				pos.y = position.y;
				pos.x = position.x;
				float f = Mathf.Clamp01(game.state_timer * 4);
				f = (1.0f - (1.0f - f) * (1.0f - f) * (1.0f - f));
				game.DrawQuadUI(pos, 400, 500, game.C_ui_bg0, f, 30);
				game.DrawQuadUI(pos, 400, 500, game.C_ui_bg0, f, 30);
				int idx = game.quadIndex;
				game.DrawQuadUI(pos, 400, 150, game.C_ui_bg1a, 1.0f, 7);
				game.DrawQuadUI(pos, 400, 145, (!game.cp.invert_clock? game.C_ui_bg0 : game.C_ui_bg0a) * 0.9f, 1.0f, 7);
				pos.y -= 100;
				string s = ((BGType)game.unlock_selection).ToString();
				DrawMiniHeader(pos, "UNLOCK " + s + "?", false);
				pos.y += 65;
				DrawGem(pos + Vector2.right * 50, 1.5f, true, true, game.bg_cost[game.bg_unlocks]);
				pos.y += 65;
				SelectAndDrawTextButton(pos, "CONFIRM", 8, 30, false);
				pos.y += 65;
				SelectAndDrawTextButton(pos, "CANCEL", 8, 31, false);
				game.PreviousQuadsScaleXY(idx, position, 1.0f, f);
			}

			disable_particles = false;
		}

		/// <summary>
		/// Hit box half-extents are GRID_SZ·0.35·11 = 277.2 wide and 25.2 tall before padding, so
		/// the whole bar is clickable. The label is the BGType name of idx.
		/// </summary>
		public void SelectAndDrawBGButton(Vector2 pos, int idx, bool ignore_mouse = false){
			float scl = 0.35f;
			float width = 10.0f;
			if(!ignore_mouse){
				TestMouseInRect(pos, GRID_SZ * scl * (width + 1.0f), GRID_SZ * scl, idx);
			}
			bool highlight = (game.menu_selection == idx);
			string s = ((BGType)idx).ToString();
			DrawBGButton(pos, s, idx, width, highlight, scl);
		}
		/// <summary>
		/// The current background gets an extra outline bar. A locked entry shows a gem at the left
		/// end, and the active one a second icon layer. Swirl particles spawn every 4th frame when
		/// idle and every 3rd frame when highlighted, only once the menu is fully opaque.
		/// </summary>
		public void DrawBGButton(Vector2 pos, string s, int idx, float w, bool highlight, float scl){
			Color c, c2;
			if(!highlight){
				if((int)game.bg_type == idx){
					game.DrawQuadBarUI(pos, GRID_SZ * scl * 1.1f, GRID_SZ * scl * w, game.C_ui_fg1, 1.0f, 43);
				}
				c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_lo, game.cp.ui_bri_lo * 0.9f);
				game.DrawQuadBarUI(pos, GRID_SZ * scl * 1.4f, GRID_SZ * scl * w, c, 0.4f, 15);
				c2 = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
				game.DrawQuadBarUI(pos, GRID_SZ * scl, GRID_SZ * scl * w, c2, 1.0f, 49);
				c = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
				game.DrawQuadBarUI(pos, GRID_SZ * scl, GRID_SZ * scl * w, c, 1.0f, 21);
				// Moves from the bar centre to 1.5 cells inside the left end for the label, then
				// another 1.5 cells left for the icon. Example: w 10 and scl 0.35 give 25.2·3.5 =
				// 88.2 units, then 37.8 more.
				pos.x -= scl * GRID_SZ * (w * 0.5f - 1.5f);
				DrawStringLarge(s, pos + Vector2.one * 2.0f, scl, StringOffset.LEFT, c2, 0.7f);
				c = HSBColor.ConvertToColor(game.cp.ui_hue2, game.cp.ui_sat_lo, game.cp.ui_bri_hi);
				DrawStringLarge(s, pos, scl, StringOffset.LEFT, c);
				pos.x -= scl * GRID_SZ * 1.5f;

				if(anim_frame % 4 == 0 && alpha >= 1.0f && !disable_particles){
					game.CreateUIButtonSwirl(pos, scl * 0.9f, false);
				}
			}
			else{
				if((int)game.bg_type == idx){
					game.DrawQuadBarUI(pos, GRID_SZ * scl * 1.1f, GRID_SZ * scl * w, game.C_ui_fg1, 1.0f, 43);
				}
				c = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
				game.DrawQuadBarUI(pos, GRID_SZ * scl * 1.5f, GRID_SZ * scl * w, c, 0.7f, 22);
				c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_lo, game.cp.ui_bri_lo * 1.1f);
				game.DrawQuadBarUI(pos, GRID_SZ * scl, GRID_SZ * scl * w, c2, 1.0f, 49);
				c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_hi, 1.0f);
				game.DrawQuadBarUI(pos, GRID_SZ * scl * 1.6f, GRID_SZ * scl * w, c, 1.0f, 21);
				c = HSBColor.ConvertToColor(game.cp.ui_hue2 + Random.Range(-0.01f, 0.01f), game.cp.ui_sat_hi, game.cp.ui_bri_hi);
				game.DrawQuadBarUI(pos, GRID_SZ * scl, GRID_SZ * scl * w, c, 1.0f, 43);
				pos.x -= scl * GRID_SZ * (w * 0.5f - 1.5f);
				DrawStringLarge(s, pos + Vector2.one * 2.0f, scl, StringOffset.LEFT, c2, 0.5f);
				DrawStringLarge(s, pos, scl, StringOffset.LEFT, c);
				pos.x -= scl * GRID_SZ * 1.5f;

				if(anim_frame % 3 == 0 && alpha >= 1.0f && !disable_particles){
					game.CreateUIButtonSwirl(pos, scl * 0.9f, true);
				}
			}
			float x = 55 * scl;
			game.DrawQuadUI(pos + Vector2.one * 2.0f, x, x, c2, 1.0f, 67);
			game.DrawQuadUI(pos, x, x, c, 1.0f, 67);
			if(!game.bg_unlocked[idx]){
				DrawGem(pos, scl * 2.5f, false, false);
			}
			else if((int)game.bg_type == idx){
				game.DrawQuadUI(pos + Vector2.one * 2.0f, x, x, c2, 1.0f, 66);
				game.DrawQuadUI(pos, x, x, c, 1.0f, 66);
			}
		}

		/// <summary>
		/// Square hit box with a half size of GRID_SZ·0.35·3 = 75.6 per side before padding.
		/// </summary>
		public void SelectAndDrawColorButton(Vector2 pos, int idx, bool ignore_mouse = false){
			float scl = 0.35f;
			float width = 3.0f;
			if(!ignore_mouse){
				TestMouseInRect(pos, GRID_SZ * scl * width, GRID_SZ * scl * width, idx);
			}
			bool highlight = (game.menu_selection == idx);
			string s = game.palettes[idx].name;
			DrawColorButton(pos, s, idx, width, highlight, scl);
		}
		/// <summary>
		/// Previews palette idx with its own colours from game.palettes, not the current palette. A
		/// tab sits mov = 25.2·2.5 = 63 units above the centre and carries the lock gem or active
		/// mark. The current palette gets an outer frame.
		/// </summary>
		public void DrawColorButton(Vector2 pos, string s, int idx, float w, bool highlight, float scl){
			if(game.cur_palette_idx == idx){
				game.DrawFrame(pos, GRID_SZ * scl * 1.15f, GRID_SZ * scl * w, GRID_SZ * scl * w, game.C_ui_fg1, 44);
			}
			Color c, c2;
			float mov = GRID_SZ * scl * (w * 0.5f + 1.0f);

			c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_lo, game.cp.ui_bri_lo * (highlight? 1.5f : 0.9f));
			c.a = 0.4f;
			game.DrawFrame(pos, GRID_SZ * scl * (highlight? 1.6f : 1.4f), GRID_SZ * scl * w, GRID_SZ * scl * w, c, 15);

			c2 = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_lo, game.cp.ui_bri_lo * (highlight? 1.2f : 1.0f));
			if(highlight){
				game.DrawFrame(pos, GRID_SZ * scl * 1.06f, GRID_SZ * scl * w, GRID_SZ * scl * w, game.C_ui_fg3, 49);
			}
			// The tab square is drawn 63 units up, then pos is restored so the preview is centred
			// again.
			pos.y -= mov;
			if(highlight){
				game.DrawQuadUI(pos, scl * GRID_SZ * 1.06f, scl * GRID_SZ * 1.06f, game.C_ui_fg3, 1.0f, 49);
			}
			game.DrawQuadUI(pos, scl * GRID_SZ, scl * GRID_SZ, c2, 1.0f, 49);
			pos.y += mov;

			game.DrawFrame(pos, GRID_SZ * scl, GRID_SZ * scl * w, GRID_SZ * scl * w, c2, 49);

			game.DrawQuadUI(pos, GRID_SZ * scl * (w * 0.6f), GRID_SZ * scl * (w * 0.6f), c2, 1.0f, 7);
			
			c = HSBColor.ConvertToColor(game.palettes[idx].bg_hue1, game.palettes[idx].bg_sat, game.palettes[idx].bg_bri1);
			game.DrawQuadUI(pos, GRID_SZ * scl * 3.0f, GRID_SZ * scl * 3.0f, c, 1.0f, 6);
			c = HSBColor.ConvertToColor(game.palettes[idx].ui_hue_center, game.palettes[idx].ui_sat_hi, game.palettes[idx].ui_bri_hi);
			game.DrawFrame(pos, 45 * scl, 65 * scl * w, 65 * scl * w, c, 42);
			
			float size = GRID_SZ * scl * 0.9f;
			// Four blocks at diagonal offsets of one block size (22.68 units) from the centre form
			// the 2×2 preview, each drawn in two layers.
			for(int i = 0; i < 4; i ++){
				c = HSBColor.ConvertToColor(game.palettes[idx].block_hue[i], game.palettes[idx].block_sat, game.palettes[idx].block_bri * game.palettes[idx].block_bri_mod[i]);
				game.DrawQuadUI(pos + block_offset[i] * size, size * 1.0f, size * 1.0f, c * 0.95f, 1.0f, 56);
				game.DrawQuadUI(pos + block_offset[i] * size, size * 1.0f, size * 1.0f, c * 1.1f, 1.0f, 51);
			}

			c = HSBColor.ConvertToColor(game.palettes[idx].ui_hue1, game.palettes[idx].ui_sat_lo, game.palettes[idx].ui_bri_lo);
			game.DrawQuadUI(pos, GRID_SZ * w * scl * 0.68f, scl * 22, c, 0.4f, 8);
			game.DrawQuadUI(pos, GRID_SZ * w * scl * 0.7f, scl * 22, c, 1.0f, 28);

			c = HSBColor.ConvertToColor(game.palettes[idx].ui_hue2, game.palettes[idx].ui_sat_hi, game.palettes[idx].ui_bri_hi);
			DrawStringLarge(s, pos, scl * 0.6f, StringOffset.CENTER, c);
			
			// Moves back up to the tab for the highlight square, the swirl particles and the lock
			// or active icon.
			pos.y -= mov;
			game.DrawQuadUI(pos, scl * GRID_SZ, scl * GRID_SZ, (highlight? game.C_ui_fg3 : game.C_ui_fg2a), 0.7f, 21);
			if(!highlight){
				if(anim_frame % 4 == 0 && alpha >= 1.0f && !disable_particles){
					game.CreateUIButtonSwirl(pos, scl * 0.9f, false);
				}
			}
			else if(anim_frame % 3 == 0 && alpha >= 1.0f && !disable_particles){
				game.CreateUIButtonSwirl(pos, scl * 0.9f, true);
			}

			float x = 55 * scl;
			game.DrawQuadUI(pos + Vector2.one * 2.0f, x, x, c2, 1.0f, 67);
			game.DrawQuadUI(pos, x, x, game.C_ui_fg3, 1.0f, 67);
			if(!game.cp_unlocked[idx]){
				DrawGem(pos, scl * 2.5f, false, false);
			}
			else if(game.cur_palette_idx == idx){
				game.DrawQuadUI(pos + Vector2.one * 2.0f, x, x, c2, 1.0f, 66);
				game.DrawQuadUI(pos, x, x, game.C_ui_fg3, 1.0f, 66);
			}
		}
		
		/// <summary>
		/// Four pips 40 units apart, starting 20 units left of the bar centre. Pips with index
		/// below vol are lit and flicker. Example: vol 2 lights the first two, and vol 0 lights
		/// none.
		/// </summary>
		public void SelectAndDrawVolumeButton(Vector2 pos, bool sfx){
			int vol = sfx? game.option_volume_sfx : game.option_volume_music;
			Color c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
			game.DrawQuadBarUI(pos, 25, 200, c, 0.95f, 49);
			pos.x -= 100;
			Color c2;
			if(sfx){
				SelectAndDrawIconButton(pos, 69, 2, false, 0.45f);//volume icon
			}
			else{
				SelectAndDrawIconButton(pos, 68, 3, false, 0.45f);//volume icon
			}
			
			c = HSBColor.ConvertToColor(game.cp.ui_hue_center, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue2, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
			pos.x += 80;
			for(int i = 0; i < 4; i ++){
				if(vol > i){
					game.DrawQuadUI(pos, 17, 17, c, 0.9f, 49);
					game.DrawQuadUI(pos, 15	, 15, c2, 1.0f, 67);
					float x = Random.Range(18.0f, 20.0f);
					game.DrawQuadUI(pos, x, x, c2 * Random.Range(1.2f, 1.4f), 1.0f, 21);
				}
				else{
					game.DrawQuadUI(pos, 17, 17, c, 0.7f, 49);
					game.DrawQuadUI(pos, 15	, 15, c2, 0.8f, 67);
				}
				pos.x += 40;
			}
		}
		#endregion

		#region draw other ui bits
		/// <summary>
		/// Large title bar with layered gradient quads. With invert_clock palettes only the
		/// brightness flickers; otherwise saturation and brightness both flicker.
		/// </summary>
		public void DrawLargeHeader(Vector2 pos, string s){
			Color c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
			Color c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
			game.DrawQuadUI(pos, 330, 40, c, 0.5f, 30);
			game.DrawQuadUI2Color(pos, 330, 30, c, c2, 1.0f, 7);
			c = HSBColor.ConvertToColor(game.cp.ui_hue1 + 0.05f, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue_center - 0.05f, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
			game.DrawQuadUI2Color(pos, 330, 25, c, c2, 1.0f, 7);
			if(game.cp.invert_clock){
				c2 = HSBColor.ConvertToColor(game.cp.ui_hue2, game.cp.ui_sat_hi, game.cp.ui_bri_hi * Random.Range(0.9f, 1.0f));	
			}
			else{
				c2 = HSBColor.ConvertToColor(game.cp.ui_hue2, game.cp.ui_sat_hi * Random.Range(0.9f, 1.0f), game.cp.ui_bri_hi * Random.Range(1.05f, 1.1f));	
			}
			DrawStringLarge(s, pos + Vector2.one * 2.0f, 0.7f, StringOffset.CENTER, c, 0.4f);
			DrawStringLarge(s, pos, 0.7f, StringOffset.CENTER, c2, Random.Range(0.9f, 1.0f));
		}
		public void DrawHeader(Vector2 pos, string s){
			Color c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
			Color c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
			game.DrawQuadUI(pos, 330, 35, c, 0.5f, 30);
			game.DrawQuadUI2Color(pos, 330, 25, c, c2, 1.0f, 7);
			c = HSBColor.ConvertToColor(game.cp.ui_hue1 + 0.05f, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue_center - 0.05f, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
			game.DrawQuadUI2Color(pos, 330, 20, c, c2, 1.0f, 7);
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_hi, game.cp.ui_bri_hi * 1.05f);
			DrawStringLarge(s, pos + Vector2.one * 2.0f, 0.35f, StringOffset.CENTER, c, 0.4f);
			DrawStringLarge(s, pos, 0.35f, StringOffset.CENTER, c2);
		}
		public void DrawMiniHeader(Vector2 pos, string s, bool bright = false){
			game.DrawQuadBarUI(pos, 30, 350, game.C_ui_bg0a, 0.4f, 16);
			game.DrawQuadBarUI(pos, 20, 350, game.C_ui_bg2, 1.0f, 48);
			DrawStringLarge(s, pos + Vector2.one * 2.0f, 0.3f, StringOffset.CENTER, game.C_ui_bg0, 0.4f);
			DrawStringLarge(s, pos, 0.3f, StringOffset.CENTER, (bright? game.C_ui_fg2 : game.C_ui_fg2a));
		}
		public void DrawMicroHeader(Vector2 pos, string s){
			game.DrawQuadUI(pos, 350, 14, game.C_ui_bg0, 0.9f, 28);
			game.DrawQuadUI(pos, 350, 12, game.C_ui_bg2a, 0.9f, 28);
			DrawStringLarge(s, pos + Vector2.one * 2.0f, 0.2f, StringOffset.CENTER, game.C_ui_bg0, 0.4f);
			DrawStringLarge(s, pos, 0.2f, StringOffset.CENTER, game.C_ui_fg2a);
		}


		/// <summary>
		/// Title screen. Ids: 0 play, 1 options, 2 leaderboard, 3 get-more, 4 the small ad offer,
		/// and 5 and 6 only in the editor. When menu_sub_state is 5 or more and mini_watch is off,
		/// a dialog covers the screen: a quit prompt from sub-state 10 upward, otherwise a daily
		/// reward with COLLECT (30) and DOUBLE (31).
		/// </summary>
		public void DrawMainMenu(){
			Vector2 pos = position;
			float ramp = (1.0f - alpha) * (1.0f - alpha) * (1.0f - alpha) * 200;
			bool special = (game.menu_sub_state >= 5 && !game.mini_watch);
			disable_particles = special;

			pos.y = position.y;
			pos.x = position.x + ramp * 2.0f;
			SelectAndDrawIconButton(pos, 61, 0, false, 0.75f);//play
			if(alpha >= 1.0f){
				game.CreatePivotSwirlUI(pos, Random.Range(60.0f, 180.0f) * Random.Range(0.5f, 1.5f), AtlasIndex0.RING_ARC7);
			}

			pos.y = position.y - (UnityCamera.HEIGHT - (UnityCamera.TALL? 150 : 100) + ramp);
			pos.x = position.x;
			
			int idx = game.quadIndex;
			// Cycles 0 to 1 over four units of frame time. The two glow quads grow from 20 to 120
			// units tall and fade out as it rises, then snap back.
			anim_state = (anim_state + RGame.FRAMETIME_ACTUAL * 0.25f) % (1.0f);
			float s_flash = anim_state;
			
			Color c, c2;
			c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
			game.DrawQuadUI(pos - Vector2.up * (10 + s_flash * 100), 500, 20 + s_flash * 100, c * 1.4f, (1.0f - s_flash) * 0.75f, 30);
			game.DrawQuadUIRotated(pos + Vector2.up * (10 + s_flash * 100), 500, 20 + s_flash * 100, Mathf.PI, c * 1.4f, (1.0f - s_flash) * 0.75f, 30);
			game.DrawQuadUI(pos, 400, Random.Range(48.0f, 50.0f), c * 1.5f, Random.Range(0.5f, 0.55f), 30);
			game.DrawQuadUI2Color(pos, 400, 30, c, c2, 1.0f, 7);
			c = HSBColor.ConvertToColor(game.cp.ui_hue1a + 0.05f, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a - 0.05f, game.cp.ui_sat_hi, game.cp.ui_bri_lo);
			game.DrawQuadUI2Color(pos, 400, 25, c, c2, 1.0f, 7);
			
			c2 = HSBColor.ConvertToColor(game.cp.ui_hue2, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
			DrawStringLarge("PIVOTOL", pos + Vector2.one * 2.0f, 0.6f, StringOffset.CENTER, c, 0.4f);
			DrawStringLarge("PIVOTOL", pos, 0.6f, StringOffset.CENTER, c2);
			// Tilts only the title quads drawn since idx was captured, pivoting on the title
			// position.
			game.PreviousQuadsRotate(idx, pos, RGame.DEGREES_15);

			if(Application.isEditor){
				pos.y -= 60;
				pos.x -= 100;
				SelectAndDrawIconButton(pos, 67, 5, false, 0.3f);//credits icon
				pos.x += 200;
				SelectAndDrawIconButton(pos, 63, 6, false, 0.3f);//influences icon
			}

			pos.y = UnityCamera.HEIGHT - 60 + ramp;
			pos.x = position.x - (UnityCamera.WIDTH - 60);
			SelectAndDrawIconButton(pos, 74, 1, false, 0.45f);//options icon
			
			pos.y -= 100;
			SelectAndDrawIconButton(pos, 75, 2, false, 0.45f);//leaderboard icon
			
			pos.y = UnityCamera.HEIGHT - 60 + ramp;
			pos.x = position.x + (UnityCamera.WIDTH - 60);
			DrawGetMoreButton(pos, 3, false);//gems/bombs

			pos.y -= 100;
			DrawMiniWatchButton(pos, 4, !game.AreAdsReady() || game.ad_bonuses >= RGame.AD_LIMIT);//ads
			
			if(special){
				pos.y = position.y;
				pos.x = position.x;
				float f = Mathf.Clamp01(game.state_timer * 4);
				f = (1.0f - (1.0f - f) * (1.0f - f) * (1.0f - f));
				game.DrawQuadUI(pos, 400, 500, game.C_ui_bg0, f, 30);
				game.DrawQuadUI(pos, 400, 500, game.C_ui_bg0, f, 30);
				int idx2 = game.quadIndex;
				game.DrawQuadUI(pos, 400, 150, game.C_ui_bg1a, 1.0f, 7);
				game.DrawQuadUI(pos, 400, 145, (!game.cp.invert_clock? game.C_ui_bg0 : game.C_ui_bg0a) * 0.9f, 1.0f, 7);
				if(game.menu_sub_state >= 10){
					pos.y -= 80;
					DrawMiniHeader(pos, "QUIT PIVOTOL?", false);
					pos.y += 80;
					SelectAndDrawTextButton(pos, "QUIT", 10, 30, false);
					pos.y += 80;
					SelectAndDrawTextButton(pos, "CANCEL", 10, 31, false);
				}
				else{
					pos.y -= 100;
					string s = "DAILY REWARD!";
					DrawMiniHeader(pos, s, false);
					pos.y += 65;
					DrawGem(pos - Vector2.right * SMALL_STRING, 1.5f, true, true, RGame.DAILY_REWARD_GEMS, true);
					DrawHelperBomb(pos + Vector2.right * LARGE_STRING * 3.0f, 1.5f, true, 1, true);
					pos.y += 65;
					SelectAndDrawTextButton(pos, "COLLECT", 10, 30, false);
					pos.y += 65;
					// DOUBLE is faded, and so skips hit-testing, when no ad is ready; the icon
					// beside it brightens when id 31 is selected.
					SelectAndDrawTextButton(pos, "DOUBLE", 10, 31, !game.AreAdsReady());
					pos.x -= LARGE_STRING * 3.15f;
					float x = LARGE_STRING * 0.45f;
					game.DrawQuadUI(pos + Vector2.one * 2.0f, x, x, game.C_ui_bg0, 0.5f, 59);
					game.DrawQuadUI(pos, x, x, (game.menu_selection == 31? game.C_ui_fg3 : game.C_ui_fg2), 1.0f, 59);
					game.PreviousQuadsScaleXY(idx2, position, 1.0f, f);
				}
			}

			disable_particles = false;
		}
		/// <summary>
		/// The faded backing bar reaches left from the icon. The gem total and bomb total sit 16
		/// units above and below, and the selectable icon is drawn last at the original position,
		/// so it lies on top.
		/// </summary>
		public void DrawGetMoreButton(Vector2 pos, int idx, bool fade = false){
			Vector2 ipos;
			ipos = pos;
			pos.x -= LARGE_STRING * 1.875f;
			if(game.cp.invert_clock){
				game.DrawQuadBarFaded(pos, 35, 35, LARGE_STRING * 3.75f, game.C_ui_bg2a, 49, 0.0f, 0.8f);
			}
			else{
				game.DrawQuadBarFaded(pos, 35, 35, LARGE_STRING * 3.75f, game.C_ui_bg1, 49, 0.0f, 0.8f);
			}
			pos.x += LARGE_STRING * 0.5f;
			pos.y -= 16;
			DrawGem(pos, 0.9f, true, true);
			pos.y += 32;
			DrawHelperBomb(pos, 0.9f, true, game.helper_bomb_total);
			pos = ipos;
			SelectAndDrawIconButton(pos, 87, idx, fade, 0.45f);//money icon
		}
		/// <summary>
		/// Same layout as DrawGetMoreButton, but shows the ad reward (WATCH_GEMS gems and one bomb)
		/// as "+" amounts.
		/// </summary>
		public void DrawMiniWatchButton(Vector2 pos, int idx, bool fade = false){
			Vector2 ipos;
			ipos = pos;
			pos.x -= LARGE_STRING * 1.875f;
			if(game.cp.invert_clock){
				game.DrawQuadBarFaded(pos, 35, 35, LARGE_STRING * 3.75f, game.C_ui_bg2a, 49, 0.0f, 0.8f);
			}
			else{
				game.DrawQuadBarFaded(pos, 35, 35, LARGE_STRING * 3.75f, game.C_ui_bg1, 49, 0.0f, 0.8f);
			}
			pos.x += LARGE_STRING * 0.5f;
			pos.y -= 16;
			DrawGem(pos, 0.9f, true, true, RGame.WATCH_GEMS, true);
			pos.y += 32;
			DrawHelperBomb(pos, 0.9f, true, 1, true);
			pos = ipos;
			SelectAndDrawIconButton(pos, 59, idx, fade, 0.45f);//ads icon
		}
		/// <summary>
		/// The alpha argument replaces the colour's own alpha, and w is treated as a half width.
		/// </summary>
		public void DrawWideBox(Vector2 pos, float w, float h, Color c, float a, int tex, bool flip = false){
			c.a = a;
			game.DrawQuadBarHorizontal(pos, h, h, w * 2, c, tex, flip);
		}


		/// <summary>
		/// Hit-testing is skipped while the element fades out or when fade is set, so leaving
		/// screens and disabled buttons cannot take the selection. The highlight still follows
		/// game.menu_selection. Example: scl 0.45 gives a half size of 32.4, and 42.4 after
		/// padding.
		/// </summary>
		public void SelectAndDrawIconButton(Vector2 pos, int tex, int sel, bool fade, float scl = 0.45f){
			if(!fade_die && !fade){
				TestMouseInRect(pos, GRID_SZ * scl, GRID_SZ * scl, sel);
			}
			bool highlight = (game.menu_selection == sel);
			DrawIconButton(pos, tex, highlight, fade, scl);
		}
		/// <summary>
		/// Idle and highlighted buttons use different layer stacks and colours. The icon texture is
		/// drawn at 80% of the frame size with a 2-unit shadow, and fade lowers only the icon's
		/// opacity.
		/// </summary>
		public void DrawIconButton(Vector2 pos, int tex, bool highlight, bool fade, float scl = 1.0f){	//necessary for menu and leaderboard buttons
			Color c, c2;
			if(!highlight){
				c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_lo, game.cp.ui_bri_lo * 0.9f);
				game.DrawQuadUI(pos, GRID_SZ * scl * 1.4f, GRID_SZ * scl * 1.4f, c, 0.5f, 15);
				c2 = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
				game.DrawQuadUI(pos, GRID_SZ * scl * 1.0f, GRID_SZ * scl * 1.0f, c2, 1.0f, 49);
				c = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
				game.DrawQuadUI(pos, GRID_SZ * scl * 1.0f, GRID_SZ * scl * 1.0f, c, 1.0f, 21);
				scl *= 0.8f;
				game.DrawQuadUI(pos + Vector2.one * 2.0f, GRID_SZ * scl * 1.0f, GRID_SZ * scl * 1.0f, c2, (fade? 0.4f : 0.7f), tex);
				c = HSBColor.ConvertToColor(game.cp.ui_hue2, game.cp.ui_sat_lo, game.cp.ui_bri_hi);
				game.DrawQuadUI(pos, GRID_SZ * scl * 1.0f, GRID_SZ * scl * 1.0f, c, (fade? 0.3f : 1.0f), tex);
				if(anim_frame % 4 == 0 && !fade && alpha >= 1.0f && !disable_particles){
					game.CreateUIButtonSwirl(pos, scl, false);
				}
			}
			else{
				c = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
				game.DrawQuadUI(pos, GRID_SZ * scl * 1.5f, GRID_SZ * scl * 1.5f, c, 1.0f, 22);
				c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_lo, game.cp.ui_bri_lo * 1.1f);
				game.DrawQuadUI(pos, GRID_SZ * scl * 1.0f, GRID_SZ * scl * 1.0f, c2, 1.0f, 49);
				c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_hi, 1.0f);
				game.DrawQuadUI(pos, GRID_SZ * scl * 1.7f, GRID_SZ * scl * 1.7f, c, 1.0f, 21);
				c = HSBColor.ConvertToColor(game.cp.ui_hue2 + Random.Range(-0.01f, 0.01f), game.cp.ui_sat_hi, game.cp.ui_bri_hi);
				game.DrawQuadUI(pos, GRID_SZ * scl * 1.0f, GRID_SZ * scl * 1.0f, c, 1.0f, 43);
				scl *= 0.8f;
				game.DrawQuadUI(pos + Vector2.one * 2.0f, GRID_SZ * scl * 1.0f, GRID_SZ * scl * 1.0f, c2, 0.5f, tex);
				game.DrawQuadUI(pos, GRID_SZ * scl * 1.0f, GRID_SZ * scl * 1.0f, c, 1.0f, tex);
				if(anim_frame % 3 == 0 && alpha >= 1.0f && !disable_particles){
					game.CreateUIButtonSwirl(pos, scl, true);
				}
			}
		}
		/// <summary>
		/// Half width GRID_SZ·scl·(w/2 + 1): with w 8 and scl 0.35 that is 25.2·5 = 126, and 136
		/// after padding.
		/// </summary>
		public void SelectAndDrawTextButton(Vector2 pos, string s, float w, int sel, bool fade, float scl = 0.35f){
			if(!fade_die && !fade){
				TestMouseInRect(pos, GRID_SZ * scl * (w * 0.5f + 1.0f), GRID_SZ * scl, sel);
			}
			bool highlight = (game.menu_selection == sel);
			DrawTextButton(pos, s, w, highlight, fade, scl);
		}
		public void DrawTextButton(Vector2 pos, string s, float w, bool highlight, bool fade, float scl){	//necessary for menu
			Color c, c2;
			if(!highlight){
				c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_lo, game.cp.ui_bri_lo * 0.9f);
				game.DrawQuadBarUI(pos, GRID_SZ * scl * 1.4f, GRID_SZ * scl * w, c, 0.4f, 15);
				c2 = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
				game.DrawQuadBarUI(pos, GRID_SZ * scl * 1.0f, GRID_SZ * scl * w, c2, 1.0f, 49);
				c = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
				game.DrawQuadBarUI(pos, GRID_SZ * scl * 1.0f, GRID_SZ * scl * w, c, 1.0f, 21);
				DrawStringLarge(s, pos + Vector2.one * 2.0f, scl, StringOffset.CENTER, c2, (fade? 0.3f : 0.7f));
				c = HSBColor.ConvertToColor(game.cp.ui_hue2, game.cp.ui_sat_lo, game.cp.ui_bri_hi);
				DrawStringLarge(s, pos, scl, StringOffset.CENTER, c, (fade? 0.3f : 1.0f));
				if(anim_frame % 4 == 0 && !fade && alpha >= 1.0f && !disable_particles){
					// Swirl particles start at the left end of the bar, slightly smaller than the
					// button scale.
					pos.x -= GRID_SZ * scl * w * 0.5f;
					scl *= 0.9f;
					game.CreateUIButtonSwirl(pos, scl, false);
				}
			}
			else{
				c = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
				game.DrawQuadBarUI(pos, GRID_SZ * scl * 1.5f, GRID_SZ * scl * w, c, 0.7f, 22);
				c2 = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_lo, game.cp.ui_bri_lo * 1.1f);
				game.DrawQuadBarUI(pos, GRID_SZ * scl * 1.0f, GRID_SZ * scl * w, c2, 1.0f, 49);
				c = HSBColor.ConvertToColor(game.cp.ui_hue1a, game.cp.ui_sat_hi, 1.0f);
				game.DrawQuadBarUI(pos, GRID_SZ * scl * 1.6f, GRID_SZ * scl * w, c, 1.0f, 21);
				c = HSBColor.ConvertToColor(game.cp.ui_hue2 + Random.Range(-0.01f, 0.01f), game.cp.ui_sat_hi, game.cp.ui_bri_hi);
				game.DrawQuadBarUI(pos, GRID_SZ * scl * 1.0f, GRID_SZ * scl * w, c, 1.0f, 43);
				DrawStringLarge(s, pos + Vector2.one * 2.0f, scl, StringOffset.CENTER, c2, 0.5f);
				DrawStringLarge(s, pos, scl, StringOffset.CENTER, c, 1.0f);
				if(anim_frame % 3 == 0 && alpha >= 1.0f && !disable_particles){
					pos.x -= GRID_SZ * scl * w * 0.5f;
					scl *= 0.9f;
					game.CreateUIButtonSwirl(pos, scl, true);
				}
			}
		}

		//method: grid control
		public void DrawGridControl(){
			if(game.grid.grid_state != GridState.READY || game.paused){
				diamond_size *= 0.8f;
			}
			else{
				diamond_size = 0.012f + diamond_size * 0.9f;
			}
			if(game.tutorial_state == TutorialState.MATCH){
				anim_state = (anim_state + RGame.FRAMETIME_ACTUAL * 2.0f) % (2.0f * Mathf.PI);
				if(current_highlight){
					tut_highlight *= 0.95f;
				}
				else{
					tut_highlight = tut_highlight * 0.95f + 0.05f;
				}
			}
			// Must be cleared before the loop so that SelectAndDrawPivot can set it for this frame
			// only.
			current_highlight = false;

			Color c;
			Vector2 off = Vector2.right * -GRID_SZ * 1.5f + Vector2.up * GRID_SZ * 3.5f;
			Vector2 p;
			for(int i = 0; i < 4; i ++){
				for(int j = 0; j < 8; j ++){
					if(game.grid.HasAnyBlocksCorner(i, j)){
						p.x = GRID_SZ * i;
						p.y = GRID_SZ * (j * -1);
						SelectAndDrawPivot(off + p, i, j);
						if(tut_highlight > 0.001f){
							// The tutorial glow pulses by ±10% with a phase that varies by cell,
							// and its size is scaled by diamond_size.
							float size = tut_highlight * diamond_size * 200 * (1 + Mathf.Sin(anim_state + i * 9 * 0.2f + j * 0.2f) * 0.1f);
							c = HSBColor.ConvertToColor(game.cp.ui_hue1a + Random.Range(0f, game.cp.gray_flash), game.cp.ui_sat_hi, game.cp.ui_bri_lo + Random.Range(0f, game.cp.gray_flash * 0.5f));
							game.DrawQuadUI(off + p, size, size, c, Random.Range(0.7f, 0.8f), 42);
						}
					}
				}
			}
			if(current_highlight){
				pivot_off_scl = pivot_off_scl * 0.9f + 0;
				float size = GRID_SZ * (diamond_size * 2.0f);
				// This local alpha hides the element's alpha field inside this block. It is
				// clamp(d²·100 - 0.4), so at the settled size 0.12 it is 1, and at 0.08 it is
				// 0.24: the indicator shows only once the pivots have grown.
				float alpha = Mathf.Clamp01(diamond_size * diamond_size * 100.0f - 0.4f);
				Vector2 p2 = pivot_pos;
				
				
				//tutorial fade
				if(game.tutorial_turns < 15){
					c = game.C_ui_fg2;
					float off2  = 90 + game.pulse2 * SMALL_STRING;
					// The hint arrows stay at full strength for the first 10 tutorial turns, then
					// fade by 0.2 per turn and are gone at 15. Example: 12 turns gives 0.6.
					float ramp = (game.tutorial_turns < 10? 1.0f : (15 - game.tutorial_turns) * 0.2f);
					game.DrawQuadUIRotated(p2 + Vector2.right * off2, 22, 25, 0, c, alpha * Mathf.Abs(1.0f - game.pulse_out2 * 2.0f) * ramp, 61);
					game.DrawQuadUIRotated(p2 - Vector2.right * off2, 22, 25, Mathf.PI,  c, alpha * Mathf.Abs(1.0f - game.pulse_out2 * 2.0f) * ramp, 61);
				}
				// The rotation indicator sits two cells from the highlighted pivot, and its inner
				// layer counter-rotates by game.prev_skewed_angle.
				p2.y -= GRID_SZ * 2;


				size *= 1.05f;
				if(game.cp.invert_clock){
					c = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_hi, game.cp.ui_bri_hi * 0.9f);
					game.DrawQuadUI(p2, size, size, c, alpha * 0.75f, 48);
					c = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
					game.DrawQuadUI(p2, size / 1.05f, size / 1.05f, c, alpha * 0.9f, 64);
					c = HSBColor.ConvertToColor(game.cp.ui_hue_center, game.cp.ui_sat_lo, game.cp.ui_bri_lo * 1.05f);
					game.DrawQuadUIRotated(p2, size / 1.05f, size / 1.05f, -game.prev_skewed_angle, c, alpha * 0.95f, 65);
				}
				else{
					c = HSBColor.ConvertToColor(game.cp.ui_hue1, game.cp.ui_sat_lo, game.cp.ui_bri_lo * 0.9f);
					game.DrawQuadUI(p2, size, size, c, alpha * 0.75f, 48);
					c = HSBColor.ConvertToColor(game.cp.ui_hue_center, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
					game.DrawQuadUI(p2, size / 1.05f, size / 1.05f, c, alpha * 0.9f, 64);
					c = HSBColor.ConvertToColor(game.cp.ui_hue2, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
					game.DrawQuadUIRotated(p2, size / 1.05f, size / 1.05f, -game.prev_skewed_angle, c, alpha * 0.95f, 65);
				}
			}
			else{
				pivot_off_scl = pivot_off_scl * 0.9f + 0.1f;
			}
			previous_highlight = current_highlight;
		}
		/// <summary>
		/// Selection id col·9 + row + 100. Rows stay below 9, so ids are unique and start at 100,
		/// clear of menu ids. Example: col 2, row 5 gives 123. The hit box is 46 units half size,
		/// shifted 3 units.
		/// </summary>
		public void SelectAndDrawPivot(Vector2 pos, int col, int row){
			int sel = col * 9 + row + 100;
			if(!fade_die){
				TestMouseInRect(pos + Vector2.up * 3, GRID_SZH, GRID_SZH, sel);
			}
			bool highlight = (game.menu_selection == sel);
			DrawPivot(pos, highlight);
			if(highlight){
				current_highlight = true;
			}
		}
		/// <summary>
		/// Idle pivots shrink through pivot_off_scl and spawn a swirl with 25% chance only if no
		/// pivot was highlighted last frame. A highlighted pivot draws larger, spawns its swirls
		/// only while the grid is READY, and stores pivot_pos for DrawGridControl.
		/// </summary>
		public void DrawPivot(Vector2 pos, bool highlight){	//necessary for menu and leaderboard buttons
			float mod = diamond_size;
			if(!highlight){
				mod *= pivot_off_scl;
				if(game.cp.additive){
					mod *= Random.Range(0.8f, 1.0f);
					float hue = Random.Range(game.cp.ui_hue_center - game.cp.ui_flicker, game.cp.ui_hue_center + game.cp.ui_flicker) % 1.0f;
					Color c = HSBColor.ConvertToColor(hue, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
					game.DrawQuadUI(pos, GRID_SZ * mod, GRID_SZ * mod, c, 1.0f, 18);
				}
				else{
					mod *= 0.9f;
					Color c = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
					game.DrawQuadUI(pos, GRID_SZ * mod, GRID_SZ * mod, c, 0.5f, 39);
					c = HSBColor.ConvertToColor(game.cp.ui_hue_center, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
					mod *= 1.2f;
					game.DrawQuadUI(pos, GRID_SZ * mod, GRID_SZ * mod, c, 1.0f, 22);
				}
				//swirl
				mod *= GRID_SZ;
				if(!previous_highlight && Random.value > 0.75f){
					game.CreatePivotSwirl(pos, Random.Range(mod * 0.9f, mod * 1.4f), AtlasIndex0.RING_ARC5, false);
				}
			}
			else{
				Color c;
				if(game.cp.additive){
					mod *= Random.Range(1.2f, 1.5f);
					float hue = Random.Range(game.cp.ui_hue_center - game.cp.ui_flicker, game.cp.ui_hue_center + game.cp.ui_flicker) % 1.0f;
					c = HSBColor.ConvertToColor(hue, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
					game.DrawQuadUI(pos, GRID_SZ * mod, GRID_SZ * mod, c, 1.0f, 18);
					mod *= Random.Range(1.5f, 2.0f);
					c = HSBColor.ConvertToColor(hue, game.cp.ui_sat_lo, game.cp.ui_bri_hi);
					game.DrawQuadUI(pos, GRID_SZ * mod, GRID_SZ * mod, c, 0.5f, 20);
				}
				else{
					mod *= 1.3f;
					c = HSBColor.ConvertToColor(game.cp.ui_hue2a, game.cp.ui_sat_lo, game.cp.ui_bri_lo);
					game.DrawQuadUI(pos, GRID_SZ * mod, GRID_SZ * mod, c, 1.0f, 39);
					mod *= 1.2f;
					c = HSBColor.ConvertToColor(game.cp.ui_hue_center, game.cp.ui_sat_hi, game.cp.ui_bri_hi);
					game.DrawQuadUI(pos, GRID_SZ * mod, GRID_SZ * mod, c, 1.0f, 22);
				}
				if(game.grid.grid_state == GridState.READY){
					mod *= GRID_SZ;
					game.CreatePivotSwirl(pos, Random.Range(mod * 0.25f, mod * 1.2f), AtlasIndex0.RING_ARC5, true);
					mod = GRID_SZ * 1.5f;
					game.CreatePivotConstantSwirl(pos, Random.Range(mod * 0.95f, mod * 1.05f));
					if(Random.value > 0.75f){
						game.CreatePivotSwirl(pos, Random.Range(mod * 0.95f, mod * 1.05f), AtlasIndex0.RING_ARC7, false);
						game.CreatePivotLargeSwirl(pos, Random.Range(mod * 0.95f, mod * 1.05f), AtlasIndex0.RING_ARC5);
					}
				}
				pivot_pos = pos;
			}
		}
		#endregion

		#region menu utilities
		/// <summary>
		/// x and y are half-extents, each padded by 10 units. When the pointer is inside, the
		/// selection id is written to game.mouse_menu_selection and nothing here clears it, so the
		/// last matching call in a frame wins. Under game.rot_180 the test point is mirrored in x
		/// if |x| is above 7.2000003 and in y otherwise. Under game.rot_90, points with |x| below
		/// that value have y pinned to ±324, the overshoot moved into x, and the extents swapped.
		/// Example: (0, 400) becomes (-76, 324).
		/// </summary>
		public void TestMouseInRect(Vector2 pos, float x, float y, int selection){
			if(game.rot_180){
				if(Mathf.Abs(pos.x) > 7.2000003f){
					pos.x *= -1.0f;
				}
				else{
					pos.y *= -1.0f;
				}
			}
			if(game.rot_90 && Mathf.Abs(pos.x) < 7.2000003f){
				float y_diff;
				if(pos.y < 0.0f){
					y_diff = pos.y + 324;
					pos.y = -324;
					pos.x -= y_diff;
				}
				else{
					y_diff = pos.y - 324;
					pos.y = 324;
					pos.x -= y_diff;
				}
				y_diff = x;
				x = y;
				y = y_diff;
			}
			x += 10;
			y += 10;
			if(new Rect(pos.x - x, pos.y - y, x * 2, y * 2).Contains(game.mouse_position)){
				game.mouse_menu_selection = selection;
			}
		}
		/// <summary>
		/// Same padded test without any rotation handling, for positions already in pointer space.
		/// </summary>
		public void TestMouseInRectPure(Vector2 pos, float x, float y, int selection){
			x += 10;
			y += 10;
			if(new Rect(pos.x - x, pos.y - y, x * 2, y * 2).Contains(game.mouse_position)){
				game.mouse_menu_selection = selection;
			}
		}

		/// <summary>
		/// Colour alphas come only from alpha_mod, so any alpha already in c1 or c2 is ignored. The
		/// text is nudged by 6·scale and sized LARGE_STRING·scale: at scale 0.5 that is a 3-unit
		/// nudge and a 20-unit height. The shadow is drawn first, offset 2 units, so it lies under
		/// the text.
		/// </summary>
		public void DrawStringLargeShadow(string s, Vector2 pos, float scale, StringOffset so, Color c1, Color c2, float alpha_mod){
			c1.a = alpha_mod;
			c2.a = alpha_mod * SHADOW_ALPHA;
			pos.y += STRING_OFFSET * 2 * scale;
			switch(so){
				case StringOffset.CENTER:
					game.DrawStringAlignCenter(s, pos + Vector2.one * 2.0f, LARGE_STRING * scale, c2);
					game.DrawStringAlignCenter(s, pos, LARGE_STRING * scale, c1);
					break;
				case StringOffset.RIGHT:
					game.DrawStringAlignRight(s, pos + Vector2.one * 2.0f, LARGE_STRING * scale, c2);
					game.DrawStringAlignRight(s, pos, LARGE_STRING * scale, c1);
					break;
				case StringOffset.LEFT:
					game.DrawStringAlignLeft(s, pos + Vector2.one * 2.0f, LARGE_STRING * scale, c2);
					game.DrawStringAlignLeft(s, pos, LARGE_STRING * scale, c1);
					break;
			}
		}
		/// <summary>
		/// Single-layer version: callers wanting a shadow draw a second call themselves, offset and
		/// dimmer.
		/// </summary>
		public void DrawStringLarge(string s, Vector2 pos, float scale, StringOffset so, Color c1, float alpha_mod = 1.0f){
			c1.a = alpha_mod;
			pos.y += STRING_OFFSET * 2 * scale;
			switch(so){
				case StringOffset.CENTER:
					game.DrawStringAlignCenter(s, pos, LARGE_STRING * scale, c1);
					break;
				case StringOffset.RIGHT:
					game.DrawStringAlignRight(s, pos, LARGE_STRING * scale, c1);
					break;
				case StringOffset.LEFT:
					game.DrawStringAlignLeft(s, pos, LARGE_STRING * scale, c1);
					break;
			}
		}
		/// <summary>
		/// Small-text variant: the height is SMALL_STRING·scale and the nudge only
		/// STRING_OFFSET·scale, half the large-text nudge.
		/// </summary>
		public void DrawStringSmallShadow(string s, Vector2 pos, float scale, StringOffset so, Color c1, Color c2, float alpha_mod = 1.0f){
			c1.a = alpha_mod;
			c2.a = alpha_mod * SHADOW_ALPHA;
			pos.y += STRING_OFFSET * scale;
			switch(so){
				case StringOffset.CENTER:
					game.DrawStringAlignCenter(s, pos + Vector2.one * 2.0f, SMALL_STRING * scale, c2);
					game.DrawStringAlignCenter(s, pos, SMALL_STRING * scale, c1);
					break;
				case StringOffset.RIGHT:
					game.DrawStringAlignRight(s, pos + Vector2.one * 2.0f, SMALL_STRING * scale, c2);
					game.DrawStringAlignRight(s, pos, SMALL_STRING * scale, c1);
					break;
				case StringOffset.LEFT:
					game.DrawStringAlignLeft(s, pos + Vector2.one * 2.0f, SMALL_STRING * scale, c2);
					game.DrawStringAlignLeft(s, pos, SMALL_STRING * scale, c1);
					break;
			}
		}
		/// <summary>
		/// Unshadowed small text, with alpha set from alpha_mod as in the other helpers.
		/// </summary>
		public void DrawStringSmall(string s, Vector2 pos, float scale, StringOffset so, Color c1, float alpha_mod = 1.0f){
			c1.a = alpha_mod;
			pos.y += STRING_OFFSET * scale;
			switch(so){
				case StringOffset.CENTER:
					game.DrawStringAlignCenter(s, pos, SMALL_STRING * scale, c1);
					break;
				case StringOffset.RIGHT:
					game.DrawStringAlignRight(s, pos, SMALL_STRING * scale, c1);
					break;
				case StringOffset.LEFT:
					game.DrawStringAlignLeft(s, pos, SMALL_STRING * scale, c1);
					break;
			}
		}
		#endregion
	}
}
