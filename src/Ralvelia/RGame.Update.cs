/*
 * Runs the game's per-frame loop and the menu screens it dispatches to. Update copies
 * next_game_state into game_state, clamps the frame time, updates audio and input, then calls the
 * handler for the current GameState. Each menu handler steps through its own menu_sub_state
 * stages, using state_timer to time fades. Requests to change screen write next_game_state, so
 * they take effect at the start of the following frame. UpdateInput turns mouse or touch into
 * frame counters and one-frame release flags, which MouseSelectUpdate and InputPressComplete read
 * to pick and confirm menu items.
 */
using UnityEngine;
using PreviewLabs;
using UnityEngine.Advertisements;
using System;
using UnityEngine.SocialPlatforms;
using System.Linq;
using System.Security.Cryptography;
using Stores;

namespace Ralvelia  {
public partial class RGame {

    /// <summary>
    /// When a different track is requested while music is still audible (fade above 0), the track
    /// is queued and a fade-out starts; MaybePlayNextTrack later starts it once the fade reaches 0.
    /// Otherwise the track plays at once at full fade. That includes asking again for the current
    /// track, and any request made after a fade has reached 0.
    /// </summary>
    public void PlayMusicTrack(int track) {
        Debug.Log("PLAY MUSIC TRACK " + (MusicClip)track);
        if ( music_cur_track != track && music_fade_amt > 0){
            music_next_track = track;
            music_fade_out = true;
        } else {

            music_cur_track = track;
            music_next_track = -1;
            music_fade_amt = 1f;
            music_fade_out = false;
            audio.PlayMusic(track, false);
        }
    }

    /// <summary>
    /// Expects scores to be sorted from highest to lowest and inserts at the first slot holding a
    /// strictly lower score. A score that ties an entry lands below it. A score no higher than
    /// every entry is dropped, and a score of 0 or less is ignored.
    /// </summary>
    public void AddNewScore(int scr) {
        if (scr <= 0)
            return;
        for (int i = 0; i < MAX_SCORES; i++) {
            if (scr > scores[i].score) {
                InsertScore(i, scr);
                return;
            }
        }
    }

    /// <summary>
    /// Walks from the last slot up to index (the test i &gt; index-1 means i &gt;= index). Each
    /// slot takes its upper neighbour's entry, so the lowest entry falls off the end, and the new
    /// score and today's local date go into index. Example with 5 slots and index 2: slot 4 takes
    /// 3, slot 3 takes 2, and slot 2 gets the new score.
    /// </summary>
    void InsertScore(int index, int scr) {
        DateTime date = System.DateTime.Now;
        int yr = date.Year;
        int mo = date.Month;
        int dy = date.Day;
        for (int i = MAX_SCORES - 1; i > index-1; i--) {
            if (index != i) {
                scores[i].score = scores[i - 1].score;
                scores[i].date_year = scores[i - 1].date_year;
                scores[i].date_month = scores[i - 1].date_month;
                scores[i].date_day = scores[i - 1].date_day;
            } else {
                scores[i].score = scr;
                scores[i].date_year = yr;
                scores[i].date_month = mo;
                scores[i].date_day = dy;
            }
        }
    }

	/// <summary>
	/// Thresholds are tested from highest to lowest and the first match wins. For example, combo 47
	/// fails every test down to 45 and returns AMAZING. Anything below 15, including negative
	/// values, returns NICE.
	/// </summary>
	public string GetGoodString(int combo) {
		if ( combo >= 100 )
			return "IMPOSSIBLE";
		if ( combo >= 90 )
			return "UNBELIEVABLE";
		if ( combo >= 80 )
			return "SPECTACULAR";
		if ( combo >= 70 )
			return "SENSATIONAL";
		if ( combo >= 60 )
			return "INCREDIBLE";
		if ( combo >= 50 )
			return "MAGNIFICIENT";
		if ( combo >= 45 )
			return "AMAZING";
		if ( combo >= 40 )
			return "OUTSTANDING";
		if ( combo >= 35 )
			return "FANTASTIC";
		if ( combo >= 30 )
			return "WONDERFUL";
		if ( combo >= 25 )
			return "IMPRESSIVE";
		if ( combo >= 20 )
			return "EXCELLENT";
		if ( combo >= 15 )
			return "SUPERB";
		else
		 	return "NICE";
	}

    /// <summary>
    /// Reading this has a side effect. The first call on a new day of the year stores today's
    /// day-of-year, adds one to the PLAYED_DAYS achievement and returns false. Every later call
    /// that day returns true.
    /// </summary>
    public bool HasPlayedToday() {
        if (last_played_doy == System.DateTime.Today.Date.DayOfYear) {
            Debug.Log("Today's DOY: " + last_played_doy);
            return true;
        } else {
            last_played_doy = System.DateTime.Today.DayOfYear;
            achievements.AchieveAdd((int)AchieveType.PLAYED_DAYS);
            return false;
        }
    }

    public void MaybePlayNextTrack() {
        if (music_fade_out) {
            // At 2 per second of clamped frame time, a fade starting at 1 reaches 0 after about
            // 0.5 s. The Max keeps it from going negative.
            music_fade_amt -= FRAMETIME_ACTUAL*2f;
            music_fade_amt = Mathf.Max(0, music_fade_amt);
        }
        // The fade is reset to 1 when the queued track starts, so volume returns to full with the
        // new track, and the queue is cleared so a later MusicFadeOut stays silent.
        if ( music_fade_amt <= 0 && music_next_track != -1) {
            music_fade_out = false;
            music_fade_amt = 1f;
            music_cur_track = music_next_track;
            music_next_track = -1;
            audio.PlayMusic(music_cur_track, false);
        }
    }

    /// <summary>
    /// Starts a fade without queueing a track, so the volume falls to 0 and stays there. A later
    /// PlayMusicTrack then takes its immediate-play branch, because the fade is no longer above 0.
    /// </summary>
    public void MusicFadeOut() {
        music_fade_out = true;
    }

    public void ResetSoundCounts() {
        sound_destroy = 0;
    }
    /// <summary>
    /// The order matters. Score objects and default volumes are set up before LoadFromDevice, so
    /// anything it loads replaces them. ResetSound runs after loading, so it applies whichever
    /// volume options are in effect at that point.
    /// </summary>
    public void InitializeGlobals() {
        achievements = new Achievements(this);
        for (int i = 0; i < MAX_SCORES; i++) {
            scores[i] = new Score();
        }

        option_volume_music = 3;
        option_volume_sfx = 4;

        // starting bg and color!
        InitGridSaveData();

        LoadFromDevice();

        LoadPalettes();

        ResetSound();

        ForcePreviousAchievements();
    }

    public void ResetSound() {
        // Option level 0 switches the channel off entirely. Any other level also picks an entry
        // from the matching volume table, so the option values must stay within volumes_sfx and
        // volumes_music.
        audio.volume_fx = option_volume_sfx > 0 ? 1f : 0f;
        audio.music_enabled = option_volume_music > 0 ? true : false;

        UnityAudioLayer.SOUND_VOLUME_MODIFIER = volumes_sfx[option_volume_sfx];
        UnityAudioLayer.MUSIC_VOLUME_MODIFIER = volumes_music[option_volume_music];

        audio.InitVolumeLevels();
        audio.InitMusicVolume();
    }

    public void AddGems ( int gems ) {

        // Gems are capped at 99999. Each call adds 1.5 to the flash, up to 3. The achievement
        // receives the full requested amount even when the cap clips it.
        game_gems = Mathf.Min ( 99999, game_gems+ gems );
        gem_flash = Mathf.Min ( 3f, gem_flash + 1.5f );
        achievements.AchieveAddValue((int)AchieveType.GEMS_TOTAL, gems);
        
    }

    public void UseGems ( int gems ) {
        // Spending floors the balance at 0 and updates no achievement.
        game_gems = Mathf.Max ( 0, game_gems- gems );
        gem_flash = Mathf.Min ( 3f, gem_flash + 1.5f );
        
    }

    public void AddBombs ( int bombs ) {

        // Bombs are capped at 999. The first time the total reaches 3 or more, a one-time set of
        // three tutorial lines is shown. Their death timers are set to 10, 11 and 12, so each
        // line's timer is one second longer than the one before.
        helper_bomb_total = Mathf.Min ( 999, helper_bomb_total + bombs );
        helper_bomb_flash = Mathf.Min ( 3f, helper_bomb_flash + 1.5f );

        if ( !helper_bomb_tutorial && helper_bomb_total >= 3 ) {
            helper_bomb_tutorial = true;
            int q0 = ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElementDelayed ( Vector2.up * -270f, UIManager.SORT_HIGH3, UIElementType.POPUP_TUTORIAL2, "LIMIT OF 3 BOMBS PER GAME", -0.5f);
            int q1 = ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElementDelayed ( Vector2.up * -230f, UIManager.SORT_HIGH3, UIElementType.POPUP_TUTORIAL2, "ONLY ARMED AT START OF GAME", -1.5f);
            int q2 = ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElementDelayed ( Vector2.up * -190f, UIManager.SORT_HIGH3, UIElementType.POPUP_TUTORIAL2, "EXTRAS SAVED FOR FUTURE GAMES", -2.5f);
            ui_manager[(int)UILayerTypes.OVERLAY].ui_element[q0].death_timer = 10f;
            ui_manager[(int)UILayerTypes.OVERLAY].ui_element[q1].death_timer = 11f;
            ui_manager[(int)UILayerTypes.OVERLAY].ui_element[q2].death_timer = 12f;
        }
    }

    /// <summary>
    /// Takes one bomb from both the per-game usable count and the stored total, neither going below
    /// 0.
    /// </summary>
    public void UseBomb ( ) {
        helper_bomb_usable = Mathf.Max ( 0, helper_bomb_usable - 1 );
        helper_bomb_total = Mathf.Max ( 0, helper_bomb_total- 1 );
        helper_bomb_flash = Mathf.Min ( 3f, helper_bomb_flash + 1.5f );
        achievements.AchieveAdd((int)AchieveType.BOMBS_TOTAL);
    }

    public void NewAchievement(int id) {

        SendGSAchievement(id);

        Debug.Log("ACHIEVEMENT COMPLETE: " + (AchieveType)id);
    }

    /// <summary>
    /// Returns the number of true entries as text; an empty array gives "0".
    /// </summary>
    public string BoolCount(bool[] b) {
        int count = 0;
        for (int i = 0; i < b.Length; i++) {
            if ( b[i] ) {
                count++;
            }
        }
     
        return count.ToString();
    }

    public void InitInput() {
        // Taken once here; UpdateInput does not refresh it.
        screen_size = new Vector2(Screen.width, Screen.height);
    }
    /// <summary>
    /// Only Application.isEditor is tested, so every player build, desktop included, reads the
    /// first touch. In both branches the frame counter counts consecutive held frames. The up flag
    /// is true only on the single frame after release. A screen point is turned into a world
    /// position by raycasting against game_manager.box, with y negated.
    /// </summary>
    public void UpdateInput() {

        bool is_editor = Application.isEditor;

        if ( is_editor ) {

            // Unity editor and desktop platforms
            mouse_up = false;
            if ( Input.GetMouseButton(0) ) {
                mouse_frames++;
                mouse_pressed = true;
            } else {
                if ( mouse_frames > 0 ) {
                    mouse_up = true;
                }
                else {
                    // Idle with no press or release: the position is parked off screen at y 1000.
                    // In the editor, the raycast below still runs every frame, so hovering over
                    // the box overwrites this position.
                    mouse_position = Vector2.up * 1000f;
                }
                mouse_frames = 0;
                mouse_pressed = false;
            }
            if ( game_manager.box.Raycast( game_manager.main_camera.camera.ScreenPointToRay(Input.mousePosition), out raycast_hit, Mathf.Infinity )){
                mouse_position.x = raycast_hit.point.x;
                mouse_position.y = -raycast_hit.point.y;
            }

            // The press starts on the first held frame; that position is kept as gs_down.
            if ( mouse_frames == 1 ) {
                gs_down = mouse_position;
            }
        } else {
             touch_up= false;

            if ( Input.touchCount > 0) {

                Touch touch = Input.GetTouch(0);
                touch_frames++;
                raw_touch_pos = touch.position;
            }
            else {
                if ( touch_frames > 0 ) {
                    touch_up = true;
                } else { // far offscreen
                    mouse_position = Vector2.up * 1000f;
                }

                touch_frames = 0;
                // With no touch, raw_touch_pos is moved off screen and the raycast below is
                // skipped, leaving mouse_position as it was.
                raw_touch_pos = Vector2.up * -1000f;
            }


            if ( touch_frames > 0 && game_manager.box.Raycast( Camera.main.ScreenPointToRay(raw_touch_pos), out raycast_hit, Mathf.Infinity )){
                mouse_position.x = raycast_hit.point.x;
                mouse_position.y = -raycast_hit.point.y;
            }

            if ( touch_frames == 1 ) {
                gs_down = mouse_position;
            }
        }

    }

    /// <summary>
    /// Zeroing the counters makes a press that is still held look like a new press on the next
    /// frame. mouse_up and touch_up are not cleared here.
    /// </summary>
    public void ResetInput() {
        mouse_frames = 0;
        touch_frames = 0;
        mouse_position = Vector2.up*1000f; // far offscreen
        mouse_menu_selection = -1;
        menu_selection = -1;
    }

    /// <summary>
    /// On iOS and Android, highlights show only while a finger is down; on every other platform
    /// they always show.
    /// </summary>
    public bool ShouldHighlight() {

        if ( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android ) {
            return InputPressing();
        } else {
            return true;
        }
    }

    public bool InputPressing() {
        if ( mouse_frames > 0 || touch_frames > 0 ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only on the first frame of a press, when the counter equals 1.
    /// </summary>
    public bool InputPressed() {
        if ( mouse_frames == 1 || touch_frames == 1) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Escape forces menu_selection to back_index, so each menu decides what Escape means.
    /// Otherwise this reports true on the release frame, leaving menu_selection as
    /// MouseSelectUpdate set it. With the default of -1, Escape confirms with no selection.
    /// </summary>
    public bool InputPressComplete(int back_index = -1) {

        if ( Input.GetKeyDown(KeyCode.Escape) ) {
            menu_selection = back_index;
            return true;
        }
        if ( mouse_up || touch_up) {
            return true;
        }

        return false;
    }

    public bool PressingShift() {
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) {
            return true;
        }
        return false;
    }

    public bool PressingControl() {
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
            return true;
        }
        return false;
    }

    public bool PressingAlt() {
        if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) {
            return true;
        }
        return false;
    }

    public bool PressingEnter() {
        if (Input.GetKey(KeyCode.Return)) {
            return true;
        }
        return false;
    }

    public bool PressingSpace() {
        if (Input.GetKey(KeyCode.Space)) {
            return true;
        }
        return false;
    }

    public bool PressingEscape() {
        if (Input.GetKey(KeyCode.Escape)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only the six keys tested by the methods above count.
    /// </summary>
    public bool PressingNothing() {
        if (!PressingShift() && !PressingAlt() && !PressingControl() && !PressingSpace() && !PressingEscape() && !PressingEnter()) {
            return true;
        }
        return false;
    }

	public void Initialize () {

		camera.InitializeCamera ( SCREEN_CENTER, 1f );

        paused = false;

		// Both fields are set, so the copy at the top of Update does not switch away from GS_INIT.
		next_game_state = game_state = GameState.GS_INIT;

		state_timer = 0f;
		menu_sub_state = 0;

	}

    /// <summary>
    /// Called from GS_INIT after 0.5 s. A finished tutorial (compared as TutorialState.DONE or
    /// later) goes straight to the main menu. Otherwise the tutorial starts inside gameplay with
    /// three prompts, and every stored bomb is armed.
    /// </summary>
    public void FinishInit() {

        if ( tutorial_state >= TutorialState.DONE ) {
            AnalyticsEvent1 ("start", "days", achievements.achieve_value[(int)AchieveType.PLAYED_DAYS] );
            next_game_state = game_state = GameState.GS_MAIN_MENU;
            state_timer = 0f;
            menu_sub_state = 0;
        } else {
            AnalyticsEvent0("tutorial");

            PlayGameplayMusic();

            ui_tut_idx[0] = ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElementDelayed ( Vector2.up * -170f, UIManager.SORT_HIGH3, UIElementType.POPUP_TUTORIAL, "PRESS AND SWIPE ON PIVOTS", -2f);
            ui_tut_idx[1] = ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElementDelayed ( Vector2.up * -130f, UIManager.SORT_HIGH3, UIElementType.POPUP_TUTORIAL, "ROTATE SURROUNDING BLOCKS", -3f);
            ui_tut_idx[2] = ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElementDelayed ( Vector2.up * -90f, UIManager.SORT_HIGH3, UIElementType.POPUP_TUTORIAL, "CONNECT 6 OR MORE BLOCKS", -4f);
            next_game_state = game_state = GameState.GS_GAMEPLAY;
            tutorial_state = TutorialState.MATCH;
            helper_bomb_usable = helper_bomb_total;
            state_timer = 0f;
            menu_sub_state = 0;
            game_sub_state = (int)GameSubState.SPAWN;
        }
    }

    public void FadeTutorials1() {
        // An index of -1 means that prompt has no element. The others get death timers of 0.5, 1.5
        // and 2.5 s, staggered in index order.
        for ( int i = 0; i < 3; i ++ ) {
            if ( ui_tut_idx[i] > -1 ) {
                ui_manager[(int)UILayerTypes.OVERLAY].ui_element[ui_tut_idx[i]].death_timer = 0.5f + i;
            }
        }
    }

	public void Update () {

		// Screen changes requested last frame through next_game_state take effect here, before any
		// handler runs.
		game_state = next_game_state;
        FRAMETIME_ACTUAL = Time.deltaTime;
        FRAMETIME_ACTUAL = Mathf.Clamp ( FRAMETIME_ACTUAL, FRAMETIME_MIN, FRAMETIME_MAX );
        // The ratio is at least 1 because the frame time is clamped to at least FRAMETIME_MIN. For
        // example, a frame twice the minimum gives 2.
        FRAMETIME_RATIO = FRAMETIME_ACTUAL/FRAMETIME_MIN;

        audio.UpdateAudio ();

        UpdateInput ();

        achieve_timer = Mathf.Max ( 0, achieve_timer - FRAMETIME_ACTUAL );


        // The game-over overlay rises at 1 per second while gameplay is in sub-state 3 or 4, and
        // falls at 2 per second otherwise, kept between 0 and 1.
        if ( game_state == GameState.GS_GAMEPLAY && (menu_sub_state == 4 || menu_sub_state == 3) ) {
            game_over_filter = Mathf.Min ( 1f, game_over_filter + FRAMETIME_ACTUAL * 1f );
        } else {
            game_over_filter = Mathf.Max ( 0, game_over_filter - FRAMETIME_ACTUAL * 2f );
        }
        switch ( game_state ) {

            // initialize
            case GameState.GS_INIT:

                state_timer += FRAMETIME_ACTUAL;
                // pause_fade reaches 1 at 0.5 s, the same moment FinishInit fires.
                pause_fade = state_timer * 2f;
                if ( state_timer >= 0.5f ) {
                    FinishInit();
                }

                break;

            // main menu
            case GameState.GS_MAIN_MENU:
                grid_fade = Mathf.Max ( 0, grid_fade - FRAMETIME_ACTUAL * 2f );

                MainMenuUpdate();
                break;

            // pause menu
            case GameState.GS_OPTIONS:
                PauseMenu();
                break;

            case GameState.GS_GETMORE:
                GetMoreUpdate();
                break;

            case GameState.GS_BACKGROUNDS:
                BackgroundsUpdate();
                break;

            case GameState.GS_COLORS:
                ColorsUpdate();
                break;
                
            case GameState.GS_LEADERBOARD:
                LeaderboardUpdate();
                break;
            case GameState.GS_MOREINFO:
                MoreInfoUpdate();
                break;

            // update game stuff
            case GameState.GS_GAMEPLAY:
                grid_fade = Mathf.Min ( 1f, grid_fade + FRAMETIME_ACTUAL * 1f );
                GameplayUpdate();
                break;
        }


        // A purchase that succeeds outside the get-more screen is awarded here. Indexes 0 to 3
        // select entries in iap_gems and iap_bombs and reset the status. Any other index leaves
        // iap_status as SUCCEEDED, so the lookup and its log repeat on every following frame.
        if ( game_state != GameState.GS_GETMORE && iap_status == IAPStatus.SUCCEEDED ) {

            Debug.Log("We are not trying to get more stuff, but received a completed purchase.  Attempting to deal with it");
            int len = game_manager.iap_manager.GetPurchaseIdx();
            switch (len) {

                default:
                    Debug.Log("Couldn't resolve the Purchase type, aborting");
                break;


            case 0:
            case 1:
            case 2:
            case 3:
                Debug.Log("Purchase found and awarding stuff, ID was: " + len);
                iap_status = IAPStatus.NONE;
                AddGems(iap_gems[len]);
                AddBombs(iap_bombs[len]);      
                AddBGFlash ( 0.5f );
                break;
            }
        }

   
		BackgroundUpdate();
        UpdateBG();

        particle_bg1.Update();
        particle_ui.Update();

        ParticlesFGUpdate();

        // DEV ONLY
		if ( Application.isEditor ) {
			if ( Input.GetKeyDown ( KeyCode.A ) ) {
				game_gems += 1000;
                helper_bomb_total += 1;

			}
			if ( Input.GetKeyDown ( KeyCode.Space ) ) {
                Application.CaptureScreenshot("Screenshots/PIVOTOL_" + Time.frameCount + ".png", 3);
			}
            if ( Input.GetKeyDown( KeyCode.P)) {
                LoadPalettes();
                SetPalette(cur_palette_idx);
            }
            if ( Input.GetKeyDown( KeyCode.Q)) {
                ScreenshotForSharing(0f,0f,200f,200f);
            }

            if ( Input.GetKeyDown( KeyCode.O)) {
                cur_palette_idx = (cur_palette_idx+1) % palettes.Length;
                SetPalette(cur_palette_idx);
                FastForwardBGParticles();
                Debug.Log("Changed palette to: " + cp.name + " Index: " + cur_palette_idx);
            }
            if ( Input.GetKeyDown( KeyCode.I)) {
                bg_type = (BGType)(((int)bg_type + 1) % (int)BGType.NUM);
                LoadBG(true);
            }
		}
	}

    /// <summary>
    /// Each UI sound layers two cues; the three methods differ only in cue choice and arguments.
    /// </summary>
    public void PlayUIHit() {
		audio.PlayCue ( (int)SoundEffect.ui_hit1, 0.9f, -0.1f );
        audio.PlayCue ( (int)SoundEffect.destroy4, 0.4f, -0.1f );
    }

    public void PlayUIToggle() {
        audio.PlayCue ( (int)SoundEffect.ui_toggle1, 0.8f, 0f );
        audio.PlayCue ( (int)SoundEffect.ui_hit1, 0.3f, 0.1f );
    }

    public void PlayUINegative() {
        audio.PlayCue ( (int)SoundEffect.ui_hit1, 0.5f, -0.2f );
        audio.PlayCue ( (int)SoundEffect.ui_touch2, 0.25f, -0.2f );
    }

    /// <summary>
    /// While pressing, and on the release frame, the item under the pointer (mouse_menu_selection)
    /// becomes menu_selection. mouse_menu_selection is then reset to -1, so it must be set again
    /// each frame to persist. On release, menu_selection still holds the item under the pointer for
    /// InputPressComplete to act on. Returns true, with a touch sound, only when the selection
    /// changes to a real item.
    /// </summary>
    public bool MouseSelectUpdate() {

        if ( InputPressing() || touch_up || mouse_up) {
            int start_menu_selection = menu_selection;
            menu_selection = mouse_menu_selection;
            mouse_menu_selection = -1;
            if ( start_menu_selection != menu_selection && menu_selection != -1 ){
                // Selections of 100 and above during unpaused gameplay get a different, layered
                // touch sound.
                if ( game_state == GameState.GS_GAMEPLAY && !paused && menu_selection >= 100 ) {
                    audio.PlayCue ( (int)SoundEffect.ui_touch, 1f, 0.1f );
                    audio.PlayCue ( (int)SoundEffect.ui_touch1, 0.15f, 0.2f );
                } else {
                    audio.PlayCue ( (int)SoundEffect.ui_touch, 1f );
                }
                return true;
            }
        } else {
            // With no press and no release, both selections are cleared so nothing stays
            // highlighted.
            menu_selection = -1;
            mouse_menu_selection = -1;
        }
        return false;
    }
	/// <summary>
	/// Main menu stages: 0 builds the menu, 1 waits for input, 2 and 3 fade out to a new game or to
	/// options, 5 offers the daily reward, 6 counts down after collecting, 7 waits on an ad, and 10
	/// asks to quit. Pointer selection runs only in the stages that take input.
	/// </summary>
	public void MainMenuUpdate() {

        if ( menu_sub_state == 1 || menu_sub_state == 5 || menu_sub_state == 10) {
            MouseSelectUpdate ();
        }

        Vector2 string_center = SCREEN_CENTER ;

        if ( menu_sub_state!= 6) {
            state_timer += FRAMETIME_ACTUAL;
        } else {
            // Stage 6 counts down from FADE_TIME to 0 instead of up.
            state_timer -= FRAMETIME_ACTUAL;
        }

        switch ( menu_sub_state ) {

        // IN
		case 0:
            DelayedGoogleSignIn();
            AnalyticsEvent0 ( "main_menu_enter");

            ResetInput();
            ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement ( string_center, UIManager.SORT_MEDIUM1, UIElementType.MAIN_MENU);
            // Because HasPlayedToday records the day, only the first main-menu entry of a day
            // opens the daily reward stage.
            menu_sub_state = HasPlayedToday() ? 1 : 5;
            state_timer = 0;
            menu_selection = -1;
            PlayMusicTrack((int)MusicClip.MENU);
            mini_watch = false;
			break;
        // WAIT
        case 1:
            

            // Escape maps to MENU_BACK, which opens the quit confirm.
            if ( InputPressComplete(MENU_BACK)) {
                switch ( menu_selection ) {


                case 0:
                    AnalyticsEvent1 ("main_menu", "button", menu_selection);
                    menu_sub_state = 2;
                    state_timer = 0f;
                    ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                    particle_ui.FadeAllFast(4f);
                    PlayUIHit();
                break;


                case 1:
                    AnalyticsEvent1 ("main_menu", "button", menu_selection);
                    menu_sub_state = 3;
                    state_timer = 0f;
                    ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                    particle_ui.FadeAllFast(4f);
                    PlayUIHit();
                break;

                // Switches screen at once without a fade stage; LeaderboardUpdate's first stage
                // waits FADE_TIME before building its screen.
                case 2:
                    ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                    menu_sub_state = 0;
                    state_timer = 0f;
                    next_game_state = GameState.GS_LEADERBOARD;
                    particle_ui.FadeAllFast(4f);
                    AnalyticsEvent1 ("main_menu", "button", menu_selection);
                    PlayUIHit();

                break;
                case 3:
                    AnalyticsEvent1 ("main_menu", "button", menu_selection);
                    menu_sub_state = 0;
                    // The shared timer starts at -0.25 rather than 0 for the next screen.
                    // back_state records where that screen returns.
                    state_timer = -0.25f;
                    back_state = GameState.GS_MAIN_MENU;
                    next_game_state = GameState.GS_GETMORE;
                    ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                    particle_ui.FadeAllFast(4f);
                    PlayUIHit();
                    break;
                case 4:
                    mini_watch = true;
                    AnalyticsEvent0 ("ad_mini_start" );
                    AnalyticsEvent0 ("ad_start" );
                    PlayUIHit();
                    menu_sub_state = 7;
                    ShowAd();
                    break;
                case 5:
                    // Deletes every key stored through PreviewLabs.PlayerPrefs.
                    PreviewLabs.PlayerPrefs.DeleteAll();
                    break;
                case 6:
                    game_gems += 2000;
                    helper_bomb_total += 2;
                    break;
                case MENU_BACK:
                    menu_sub_state = 10;
                    PlayUIHit();
                    break;
                }
            }
    		break;

        // OUT - NEW GAME
        case 2:
            // The new-game screen is built only after the fade; the grid control and game UI are
            // created in the same frame that gameplay is requested.
            if ( state_timer > FADE_TIME) {
                menu_sub_state = 0;
                state_timer = 0f;
                next_game_state = GameState.GS_GAMEPLAY;
                PlayGameplayMusic();
                ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement ( Vector2.zero, UIManager.SORT_LOW1, UIElementType.GRID_CONTROL);
                ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement ( SCREEN_CENTER, UIManager.SORT_MEDIUM1, UIElementType.GAME_UI );
            }
            break;

        // OUT - OPTIONS
        case 3:
            if ( state_timer > FADE_TIME) {
                // options_menu is set so that MoreInfoUpdate, when left, returns to options
                // instead of gameplay.
                options_menu = true;
                menu_sub_state = 0;
                state_timer = 0f;
                next_game_state = GameState.GS_OPTIONS;
            }
            break;

        case 5:
            // Escape maps to 30 here, so backing out of the daily prompt collects the reward the
            // same way as the collect item.
            if ( InputPressComplete(30)) {
                switch ( menu_selection ) {
                case 30:
                    ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement ( SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "COLLECTED!", achievements.achieve_value[(int)AchieveType.PLAYED_DAYS] > 1 ? "WELCOME BACK TO PIVOTOL" : string.Empty, 2.5f );
                    AnalyticsEvent0 ( "daily_collect");
                    AddGems ( DAILY_REWARD_GEMS );
                    AddBombs ( 1);
                    AddBGFlash ( 0.5f );
                    PlayUIHit();
                    
                    menu_sub_state = 6;
                    // Starting at FADE_TIME with stage 6 counting down keeps input blocked for
                    // FADE_TIME before returning to stage 1.
                    state_timer = FADE_TIME;
                    break;
                case 31:
                    AnalyticsEvent0 ( "ad_daily_start" );
                    AnalyticsEvent0 ( "ad_start" );
                    PlayUIHit();
                    menu_sub_state = 7;
                    ShowAd();
                    break;
                }
            }
        break;
        case 6:
            if ( state_timer < 0) {
                menu_sub_state = 1;
                state_timer = 0f;
            }
        break;
        case 7:
            // Stays in stage 7 until one of the watch flags is set. A completed mini watch gives 1
            // bomb and WATCH_GEMS; a completed daily watch gives 2 bombs and 200 gems. The limit
            // event fires only when ad_bonuses equals AD_LIMIT exactly.
            if ( watching_complete ) {
                ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement ( SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "THANKS!", "BOMBS AND GEMS ADDED", 2.5f );
                ad_bonuses++;
                if ( ad_bonuses == AD_LIMIT) {
                    AnalyticsEvent0 ( "ad_limit_reached");
                }
                AnalyticsEvent1 ( "ad_finish", "finish", true);
                if ( mini_watch ) {
                    AnalyticsEvent0 ("ad_mini_finish" );
                    AddBombs ( 1);
                    AddGems ( WATCH_GEMS );
                    mini_watch = false;
                } else {
                    AnalyticsEvent0 ("ad_daily_finish" );
                    AddBombs ( 2);
                    AddGems ( 200 );
                }
                menu_sub_state = 1;
                state_timer = 0;
                AddBGFlash ( 0.5f );
            } else if ( watching_skipped ) {
                AnalyticsEvent1 ( "ad_finish", "finish", false);
                if ( mini_watch ) {
                    menu_sub_state = 1;
                    mini_watch = false;
                } else {
                    // A skipped daily ad returns to the reward prompt so the player can still
                    // collect; a skipped mini watch goes back to the menu.
                    menu_sub_state = 5;
                }
                state_timer = 0;
            }
        break;
    
        case 10:
            // Escape maps to 30, the quit item, so pressing Escape on the main menu and again on
            // this prompt quits.
            if ( InputPressComplete(30)) {
                switch ( menu_selection ) {
                case 30:
                    Application.Quit();
                    break;
                case 31:
                    menu_sub_state = 1;
                    PlayUIHit();
                    break;
                }
            }
            break;

        }
        // Runs in every stage, after the stage logic.
        MenuUpdate();
    }

    /// <summary>
    /// Stage 0 builds the screen at once with no fade-in wait, stage 1 handles the buttons, and
    /// stage 2 fades out. The exit goes to options or to gameplay depending on options_menu.
    /// </summary>
    public void MoreInfoUpdate() {
        if ( menu_sub_state == 1 ) {
            MouseSelectUpdate ();
        }

        Vector2 string_center = SCREEN_CENTER ;

        state_timer += FRAMETIME_ACTUAL;

        switch ( menu_sub_state ) {

        // IN
            case 0:
            ResetInput();
            ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement ( string_center, UIManager.SORT_MEDIUM1, UIElementType.MOREINFO_MENU);
            menu_sub_state = 1;
            state_timer = 0;
            menu_selection = -1;
            break;
        // WAIT
            case 1:


            if ( InputPressComplete(MENU_BACK)) {
                switch ( menu_selection ) {
                case 0:
                    AnalyticsEvent1 ( "info", "button", menu_selection);
                    RateTheGame();
                    PlayUIHit();
                    AddBGFlash ( 0.25f );
                    break;
                case 1:
                    AnalyticsEvent1 ( "info", "button", menu_selection);
                    OpenDeveloperList();
                    PlayUIHit();
                    AddBGFlash ( 0.25f );

                    break;
                case 2:
                    AnalyticsEvent1 ( "info", "button", menu_selection);
                    OpenNewsletter();
                    PlayUIHit();
                    // opened_newsletter makes the bonus bomb a one-time reward; later opens only
                    // flash the background.
                    if ( !opened_newsletter) {
                        opened_newsletter = true;
                        AddBGFlash ( 0.75f );
                        AddBombs ( 1 );
                        ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement ( SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "NEWSLETTER!", "HERE'S A BONUS BOMB", 2.5f );
                    } else {
                        AddBGFlash ( 0.5f );
                    }

                    break;
                case MENU_BACK:
                    menu_sub_state = 2;
                    state_timer = 0f;
                    ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                    PlayUIHit();
                    particle_ui.FadeAllFast(4f);
                    break;
                }
            }
            break;

            // OUT - 
            case 2:
            if ( state_timer > FADE_TIME) {
                if ( options_menu ) {
                    next_game_state = GameState.GS_OPTIONS;
                } else {
                    next_game_state = GameState.GS_GAMEPLAY;
                }
                menu_sub_state = 0;
                state_timer = 0;
            }
            break;
        }
        MenuUpdate();
    }

    /// <summary>
    /// Stage 0 waits FADE_TIME before building the screen, because the main menu switches here
    /// without fading out itself. Stage 2 returns to the main menu after another FADE_TIME.
    /// </summary>
    public void LeaderboardUpdate() {
        if ( menu_sub_state == 1 ) {
            MouseSelectUpdate ();
        }

        Vector2 string_center = SCREEN_CENTER;

        state_timer += FRAMETIME_ACTUAL;

        switch ( menu_sub_state ) {

            // IN
            case 0:
            if ( state_timer > FADE_TIME) {
                ResetInput();
                ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement ( string_center, UIManager.SORT_MEDIUM1, UIElementType.LEADERBOARD_MENU );
                menu_sub_state = 1;
                state_timer = 0;
            }
            break;
            // WAIT
            case 1:


            if ( InputPressComplete(MENU_BACK)) {
                switch ( menu_selection ) {
                case 0:
                    ShowGSLeaderboard();
                    PlayUIHit();
                    break;
                case 1:
                    ShowGSAchievements();
                    PlayUIHit();
                    break;
                case MENU_BACK:
                    menu_sub_state = 2;
                    state_timer = 0f;
                    ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                    PlayUIHit();
                    particle_ui.FadeAllFast(4f);
                    break;
                }
            }
            break;

            // OUT - 
            case 2:
            if ( state_timer > FADE_TIME) {
                next_game_state = GameState.GS_MAIN_MENU;
                menu_sub_state = 0;
                state_timer = 0;
            }
            break;
        }
        MenuUpdate();
    }


}



}
