/*
 * Per-frame updates for the palette shop, the background shop, the gem screen and the pause menu,
 * plus a per-frame refresh of background effects. Each menu is a small state machine: an integer
 * sub-state and a timer that the menus share, or pause_state and pause_timer for the pause menu.
 * Mouse and press input leaves the picked button index in menu_selection, which the current
 * sub-state turns into gem spending or granting, overlay UI changes, or a fade that ends by
 * setting next_game_state. Each exit resets the sub-state to 0 so the next screen builds its UI
 * before reading input, and back_state records which screen the gem menu should return to.
 */
using UnityEngine;

namespace Ralvelia
{
   public partial class RGame
   {
      ///////////////////////////////////////////////////////////////////////////////
      ///
      /// ColorsUpdate
      /// The color selection menu
      ///    
      ///////////////////////////////////////////////////////////////////////////////
      public void ColorsUpdate()
      {
         // Mouse selection is polled only in sub-state 1 (browsing) and sub-state 3 (purchase
         // confirm), so clicks are ignored during setup, the fade out and the countdown after a
         // confirm.
         if( menu_sub_state == 1 || menu_sub_state == 3 )
         {
            MouseSelectUpdate();
         }
         // Sub-state 4 runs the timer backwards. Entering it sets state_timer to FADE_TIME, and
         // case 4 goes back to browsing once the timer drops below zero, so the pause lasts about
         // FADE_TIME. Every other sub-state counts up from zero.
         if( menu_sub_state != 4 )
         {
            state_timer += FRAMETIME_ACTUAL;
         }
         else
         {
            state_timer -= FRAMETIME_ACTUAL;
         }
         
         // Sub-states: 0 builds the menu, 1 browses, 2 fades out and leaves, 3 waits on the
         // buy-or-decline dialog, and 4 counts down back to 1.
         switch( menu_sub_state )
         {
         
            /////////////////////
            // Reset-up and initialization
            case 0:
               ResetInput();
               // The color menu element is made on the overlay layer at SORT_HIGH1. Every exit path
               // calls DestroyAll on that layer, so a later setup does not stack a second copy.
               ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( Vector2.zero, UIManager.SORT_HIGH1, UIElementType.COLOR_MENU );
               menu_sub_state = 1;
               state_timer = 0.0f;
               // A selection of -1 means nothing is picked yet; if a press completes with it, the
               // default branch's range check rejects it and nothing happens.
               menu_selection = -1;
               break;
            
            /////////////////////
            // Choose an option
            case 1: 
               // Check selected
               if( InputPressComplete( 19 ) )
               {
                  // Palette indices fall through to the default branch, while 19, 21 and 22 are
                  // the back, free gems and blind mode buttons named by the case comments.
                  switch( menu_selection )
                  {
                  
                     // Selected a palette
                     default:
                        // The range check guards the cp_unlocked index: with a table of length N,
                        // only 0 to N-1 pass, so -1 or any other button index outside the cases
                        // below does nothing.
                        if( ( menu_selection >= 0 ) && ( menu_selection < cp_unlocked.Length ) )
                        {
                           if( cp_unlocked[ menu_selection ] ) //unlocked
                           {
                              // Zeroing the temporary timer and index before SetPalette(...,
                              // false) applies the chosen palette as a normal selection rather
                              // than a sample.
                              cp_temp_timer = 0.0f;
                              cp_temp_idx = -1;
                              SetPalette( menu_selection, false );
                              camera.PlayShake( CameraShakeType.QUICK_EXPLOSION, 0.5f, false );
                              AddBGFlash( 0.6f );
                              PlayUIToggle ();
                              audio.PlayCue((int)SoundEffect.sweep3, 0.7f, 0.3f);
                           }
                           else if( cp_cost[ cp_unlocks ] <= game_gems ) //locked
                           {
                              // The price comes from cp_cost indexed by cp_unlocks, the number of
                              // palettes already bought, not by which palette was picked. For
                              // example, after two unlocks every locked palette costs cp_cost[2].
                              AnalyticsEvent1( "unlock_cp", "cp", menu_selection );
                              menu_sub_state = 3;
                              state_timer = 0.0f;
                              unlock_selection = menu_selection;
                              // unlock_selection keeps the palette being bought because
                              // menu_selection is overwritten by the dialog buttons (30 and 31) in
                              // sub-state 3; SetPalette with true shows it as a sample while the
                              // dialog is up.
                              SetPalette( unlock_selection, true );
                              PlayUIToggle();
                           }
                           else //not enough gems
                           {
                              // With too few gems the player still sees the palette through
                              // SetPalette(..., true) with a negative sound, and stays in
                              // sub-state 1 so they can keep browsing.
                              ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "NOT ENOUGH GEMS", "HERE'S A QUICK SAMPLE", 3.0f, 0 );
                              camera.PlayShake( CameraShakeType.QUICK_EXPLOSION, 0.5f, false );
                              AddBGFlash( 0.6f );
                              SetPalette( menu_selection, true );
                              PlayUINegative(); 
                           }
                        }
                        break;
                     
                     // Clicked back button
                     case 19:
                        // The overlay is destroyed now, and sub-state 2 waits FADE_TIME before
                        // choosing where to go, so the fade plays out before the game state
                        // changes.
                        menu_sub_state = 2;
                        state_timer = 0.0f;
                        ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                        particle_ui.FadeAllFast( 4.0f );
                        PlayUIHit();
                        break;
                        
                     // Clicked request free gems
                     case 21:
                        // back_state lets GetMoreUpdate's default branch return to this screen.
                        // The negative state_timer is shared with GetMoreUpdate, whose case 0
                        // waits until it climbs back to zero, so the gem menu is built about
                        // FADE_TIME later.
                        next_game_state = GameState.GS_GETMORE;
                        back_state = GameState.GS_COLORS;
                        state_timer = -FADE_TIME;
                        menu_sub_state = 0;
                        ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                        particle_ui.FadeAllFast( 4.0f );
                        PlayUIHit();
                        break;
                        
                     // Clicked on blind mode
                     case 22:
                        // Only the flag is flipped here; nothing else in this method reads
                        // color_blind.
                        color_blind = !color_blind;
                        PlayUIToggle();
                        AddBGFlash( 0.2f );
                        break;
                  }
               }
               break;
               
            ///////////////////
            /// Generic fade out to options or gameplay
            case 2:
               // options_menu decides where the fade ends: the options screen when it is true,
               // gameplay otherwise. PauseMenu opens this screen without setting it.
               if( state_timer >= FADE_TIME )
               {
                  // Resetting to 0 makes the next visit to this screen rebuild its UI element from
                  // scratch.
                  menu_sub_state = 0;
                  state_timer = 0.0f;
                  if( options_menu )
                  {
                     next_game_state = GameState.GS_OPTIONS;
                  }
                  else
                  {
                     next_game_state = GameState.GS_GAMEPLAY;
                  }
               }
               break;
            
            /////////////////////
            /// If they're buying it, do some special transitions
            case 3:
               // The temporary palette timer is set to 0.2 on every frame the confirm dialog is
               // open, so it cannot run down while the player decides.
               cp_temp_timer = 0.2f;
               if( InputPressComplete( 31 ) )
               {
                  // 30 buys and 31 declines; any other selection leaves the dialog open.
                  switch( menu_selection )
                  {
                     // Proceed
                     case 30:
                        // The cost is read before cp_unlocks is incremented, so this purchase pays
                        // the current table entry and the next one pays the following entry. For
                        // example, cp_unlocks 2 pays cp_cost[2] and becomes 3.
                        UseGems( cp_cost[ cp_unlocks ] );
                        cp_unlocks++;
                        cp_unlocked[ unlock_selection ] = true;
                        SetPalette( unlock_selection, false );
                        ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "NEW COLOR PALETTE!", cp.name + " UNLOCKED!", 3.5f, 0 );
                        camera.PlayShake( CameraShakeType.QUICK_EXPLOSION, 0.5f, false );
                        AddBGFlash( 0.6f );
                        // Both answers enter sub-state 4 with state_timer at FADE_TIME, so the
                        // menu pauses for that long before accepting input again.
                        menu_sub_state = 4;
                        state_timer = FADE_TIME;
                        achievements.AchieveMax( (int)AchieveType.COLOR_UNLOCKED, cp_unlocks );
                        PlayUIHit();
                        audio.PlayCue((int)SoundEffect.sweep3, 0.7f, 0.3f);
                        break;
                     
                     // No thanks
                     case 31:
                        // Declining spends no gems and leaves cp_unlocked unchanged.
                        menu_sub_state = 4;
                        state_timer = FADE_TIME;
                        PlayUIHit();
                        break;
                  }
               }
               break;
               
            /////////////////////
            /// Return to menu from a confirm
            case 4:
               // The timer reaches below zero about FADE_TIME after the dialog answer, because it
               // counts down from FADE_TIME in this sub-state.
               if( state_timer < 0.0f )
               {
                  menu_sub_state = 1;
                  state_timer = 0.0f;
               }
               break;
         }
         MenuUpdate();
      }
      
      ///////////////////////////////////////////////////////////////////////////////
      ///
      /// BackgroundsUpdate
      /// The background selection menu
      ///    
      ///////////////////////////////////////////////////////////////////////////////
      public void BackgroundsUpdate()
      {
         // Uses the same sub-state machine as ColorsUpdate, but a background is previewed with
         // LoadBGTemp and committed by setting bg_type and calling LoadBG.
         if( menu_sub_state == 1 || menu_sub_state == 3 )
         {
            MouseSelectUpdate();
         }
         if( menu_sub_state != 4 )
         {
            state_timer += FRAMETIME_ACTUAL;
         }
         else
         {
            state_timer -= FRAMETIME_ACTUAL;
         }
         
         switch( menu_sub_state )
         {
            /////////////////////
            // Reset-up and initialization
            case 0:
               ResetInput();
               ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( Vector2.zero, UIManager.SORT_HIGH1, UIElementType.BACKGROUND_MENU );
               menu_sub_state = 1;
               state_timer = 0.0f;
               menu_selection = -1;
               break;
            
            /////////////////////
            // Choose an option
            case 1: 
               // Check selected
               if( InputPressComplete( 19 ) )
               {
                  switch( menu_selection )
                  {
                     // Selected a background
                     default:
                        // Indices are checked against bg_unlocked.Length before use, so -1 and
                        // button indices past the table do nothing.
                        if( ( menu_selection >= 0 ) && ( menu_selection < bg_unlocked.Length ) )
                        {
                           if( bg_unlocked[ menu_selection ] ) //unlocked
                           {
                              // The cast ties menu positions to enum order: menu index i selects
                              // the i-th BGType value.
                              bg_type = (BGType)menu_selection;
                              bg_temp_timer = 0.0f;
                              bg_temp_type = BGType.NUM; // none
                              LoadBG( true );
                              camera.PlayShake( CameraShakeType.QUICK_EXPLOSION, 0.5f, false );
                              AddBGFlash( 0.6f );
                              audio.PlayCue((int)SoundEffect.sweep3, 0.7f, 0.3f);
                              PlayUIToggle();
                           }
                           else if( bg_cost[ bg_unlocks ] <= game_gems ) //locked
                           {
                              // As with palettes, the price depends on bg_unlocks, the count
                              // bought so far, not on the background picked.
                              AnalyticsEvent1( "unlock_bg", "bg", menu_selection );
                              menu_sub_state = 3;
                              state_timer = 0.0f;
                              unlock_selection = menu_selection;
                              // unlock_selection holds the background being bought because
                              // menu_selection changes to 30 or 31 in the confirm dialog.
                              LoadBGTemp( (BGType)menu_selection );
                              PlayUIToggle();
                              audio.PlayCue((int)SoundEffect.sweep3, 0.7f, 0.3f);
                           }
                           else //not enough gems
                           {
                              ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "NOT ENOUGH GEMS", "HERE'S A QUICK SAMPLE", 3.0f, 0 );
                              camera.PlayShake( CameraShakeType.QUICK_EXPLOSION, 0.5f, false );
                              AddBGFlash( 0.6f );
                              // A player without enough gems gets the same LoadBGTemp preview as a
                              // buyer, but stays in sub-state 1.
                              LoadBGTemp( (BGType)menu_selection );
                              PlayUINegative(); 
                           }
                        }
                        break;
                     
                     // Clicked back button
                     case 19:
                        menu_sub_state = 2;
                        state_timer = 0.0f;
                        ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                        particle_ui.FadeAllFast( 4.0f );
                        PlayUIHit();
                        break;
                        
                     // Clicked request free gems
                     case 21:
                        next_game_state = GameState.GS_GETMORE;
                        back_state = GameState.GS_BACKGROUNDS;
                        state_timer = -FADE_TIME;
                        menu_sub_state = 0;
                        ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                        particle_ui.FadeAllFast( 4.0f );
                        PlayUIHit();
                        break;
                  }
               }
               break;
               
            ///////////////////
            /// Generic fade out to options or gameplay
            case 2:
               if( state_timer >= FADE_TIME )
               {
                  menu_sub_state = 0;
                  state_timer = 0.0f;
                  if( options_menu )
                  {
                     next_game_state = GameState.GS_OPTIONS;
                  }
                  else
                  {
                     next_game_state = GameState.GS_GAMEPLAY;
                  }
               }
               break;
            
            /////////////////////
            /// If they're buying it, do some special transitions
            case 3:
               // bg_temp_timer is held at 0.2 on every frame the confirm dialog is open.
               bg_temp_timer = 0.2f;
               if( InputPressComplete( 31 ) )
               {
                  switch( menu_selection )
                  {
                     // Proceed
                     case 30:
                        // The cost is taken before bg_unlocks is incremented, so the player pays
                        // bg_cost at the old count; for example, bg_unlocks 0 pays bg_cost[0] and
                        // becomes 1.
                        UseGems( bg_cost[ bg_unlocks ] );
                        bg_unlocks++;
                        bg_unlocked[ unlock_selection ] = true;
                        // Set background to newly created background
                        bg_type = (BGType)unlock_selection;
                        bg_temp_timer = 0.01f;
                        bg_temp_type = BGType.NUM; // none
                        LoadBG( true );
                        // The enum's ToString supplies the member name shown in the popup.
                        ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "NEW BACKGROUND!", ((BGType)unlock_selection).ToString() + " UNLOCKED!", 3.5f, 0 );
                        camera.PlayShake( CameraShakeType.QUICK_EXPLOSION, 0.5f, false );
                        AddBGFlash( 0.6f );
                        menu_sub_state = 4;
                        state_timer = FADE_TIME;
                        achievements.AchieveMax( (int)AchieveType.BG_UNLOCKED, bg_unlocks );
                        PlayUIHit();
                        audio.PlayCue((int)SoundEffect.sweep3, 0.7f, 0.3f);
                        break;
                     
                     // No thanks
                     case 31:
                        // Declining leaves bg_unlocked unchanged and spends nothing.
                        menu_sub_state = 4;
                        state_timer = FADE_TIME;
                        PlayUIHit();
                        break;
                  }
               }
               break;
               
            /////////////////////
            /// Return to menu from a confirm
            case 4:
               if( state_timer < 0.0f )
               {
                  menu_sub_state = 1;
                  state_timer = 0.0f;
               }
               break;
         }
         MenuUpdate();
      }
      
      
      ///////////////////////////////////////////////////////////////////////////////
      ///
      /// GetMoreUpdate
      /// Get money menu
      ///    
      ///////////////////////////////////////////////////////////////////////////////
      public void GetMoreUpdate()
      {
         // Only sub-state 1 polls the mouse. Unlike the shop menus, the timer here always counts
         // up, which case 0 relies on to wait out a negative start value.
         if( menu_sub_state == 1 )
         {
            MouseSelectUpdate();
         }
         state_timer += FRAMETIME_ACTUAL;
         
         switch( menu_sub_state )
         {
            /////////////////////
            // Reset-up and initialization
            case 0:
               // Callers that set state_timer to -FADE_TIME delay setup by about FADE_TIME; a
               // caller that leaves it at 0 gets setup on the first frame.
               if( state_timer >= 0.0f )
               {
                  AnalyticsEvent2( "get_more_start", "bombs", helper_bomb_total, "gems", game_gems );
                  ResetInput();
                  ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( Vector2.zero, UIManager.SORT_HIGH1, UIElementType.GETMORE_MENU );
                  menu_sub_state = 1;
                  state_timer = 0.0f;
                  menu_selection = -1;
               }
               break;
            
            /////////////////////
            // Choose an option
            case 1: 
               // Check selected
               if( InputPressComplete( 19 ) )
               {
                  // 5 is the ad button, 0 to 3 are purchase options, and 19 is back. Other indices
                  // are ignored.
                  switch( menu_selection )
                  {
                     // Clicked ad reward
                     case 5:
                        AnalyticsEvent0( "ad_get_more_start" );
                        AnalyticsEvent0( "ad_start" );
                        // Sub-state 3 then waits on watching_complete or watching_skipped, which
                        // are not set anywhere in this method.
                        menu_sub_state = 3;
                        state_timer = 0.0f;
                        PlayUIHit();
                        ShowAd();
                        break;
                        
                     // Clicked IAP reward
                     case 0: case 1: case 2: case 3:
                        // iap_status is set to ATTEMPT_TO_BUY before InitiatePurchase, so
                        // sub-state 4 keeps waiting until the status changes. iap_selection is
                        // kept to index iap_gems and iap_bombs on success.
                        AnalyticsEvent1( "iap_initiate", "selection", menu_selection );
                        menu_sub_state = 4;
                        state_timer = 0.0f;
                        iap_selection = menu_selection;
                        iap_status = IAPStatus.ATTEMPT_TO_BUY;
                        game_manager.iap_manager.InitiatePurchase( iap_selection );
                        PlayUIToggle();
                        break;
                        
                     // Clicked back button
                     case 19:
                        menu_sub_state = 2;
                        state_timer = 0.0f;
                        ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                        particle_ui.FadeAllFast( 4.0f );
                        PlayUIHit();
                        break;
                  }
               }
               break;
               
            ///////////////////////
            // Get more is ok
            case 2:
               if( state_timer > FADE_TIME )
               {
                  menu_sub_state = 0;
                  state_timer = 0.0f;
                  // back_state is set by the screen that opened this menu. GS_GP_GAMEOVER rebuilds
                  // the game over UI and goes to gameplay, GS_GP_PAUSE goes to gameplay, and
                  // anything else is entered directly. For example, GS_COLORS restarts
                  // ColorsUpdate at sub-state 0 because menu_sub_state was reset above.
                  switch( back_state )
                  {
                     // Probably shouldn't really happen
                     case GameState.GS_GP_GAMEOVER:
                        ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( Vector2.zero, UIManager.SORT_MEDIUM1, UIElementType.GAME_OVER );
                        next_game_state = GameState.GS_GAMEPLAY;
                        break;
                     // Reset the gameplay
                     case GameState.GS_GP_PAUSE:
                        next_game_state = GameState.GS_GAMEPLAY;
                        break;
                     // Return to regular menu
                     default:
                        next_game_state = back_state;
                        break;
                  }
               }
               break;
               
            //////////////////////
            // Waiting to see if they watched!
            case 3:
               // watching_complete is tested first, so if both flags are set the reward branch
               // runs.
               if( watching_complete )
               {
                  ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "THANKS!", "BOMBS AND GEMS ADDED", 2.5f, 0 );
                  ad_bonuses++;
                  // The equality test logs the event only on the bonus that brings ad_bonuses
                  // exactly to AD_LIMIT; later bonuses keep counting without logging it again.
                  if( ad_bonuses == AD_LIMIT )
                  {
                     AnalyticsEvent0( "ad_limit_reached" );
                  }
                  AnalyticsEvent1( "ad_finish", "finish", true );
                  AnalyticsEvent0( "ad_getmore_finish" );
                  AddBombs( 1 );
                  AddGems( WATCH_GEMS );
                  menu_sub_state = 1;
                  state_timer = 0.0f;
                  AddBGFlash( 0.5f );
               }
               else if( watching_skipped )
               {
                  AnalyticsEvent1( "ad_finish", "finish", false );
                  // No message for the player if they didn't watch the whole thing :-P
                  menu_sub_state = 1;
                  state_timer = 0.0f;
               }
               break;
            
            /////////////////////
            //IAP
            case 4:
               // The purchase result is polled once per frame. NONE and FAILED are both treated as
               // a cancel, and either result returns to browsing.
               switch( iap_status )
               {
                  case IAPStatus.ATTEMPT_TO_BUY:
                     //waiting
                     break;
                  case IAPStatus.NONE:
                  case IAPStatus.FAILED:
                     //cancelled
                     ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "CANCELLED", string.Empty, 1.5f, 0 );
                     AnalyticsEvent1( "iap_fail", "selection", iap_selection );
                     // The status is put back to NONE so a stale result is not read on the next
                     // purchase attempt.
                     iap_status = IAPStatus.NONE;
                     menu_sub_state = 1;
                     state_timer = 0.0f;
                     break;
                  case IAPStatus.SUCCEEDED:
                     //success
                     ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "SUCCESS!", "BOMBS AND GEMS ADDED", 2.5f, 0 );
                     AnalyticsEvent1( "iap_succeed", "selection", iap_selection );
                     iap_status = IAPStatus.NONE;
                     // iap_gems and iap_bombs are parallel tables indexed by the same selection 0
                     // to 3 that was passed to InitiatePurchase.
                     AddGems( iap_gems[ iap_selection ] );
                     AddBombs( iap_bombs[ iap_selection ] );
                     AddBGFlash( 0.5f );
                     menu_sub_state = 1;
                     state_timer = 0.0f;
                     break;
               }
               break;
         }
         MenuUpdate();
      }
      
      /// <summary>
      /// Called at the end of each menu update in this file, so the camera and the overlay layer
      /// advance once per frame after that frame's state changes.
      /// </summary>
      public void MenuUpdate()
      {
         camera.Update();
         ui_manager[(int)UILayerTypes.OVERLAY].Update( true );
      }
      
      ///////////////////////////////////////////////////////////////////////////////
      public void DestroyAllUI()
      {
         ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
      }

      ///////////////////////////////////////////////////////////////////////////////
      public void PlayGameplayMusic()
      {
         PlayMusicTrack( (int)MusicClip.GAMEPLAY1 );
      }
      
      ///////////////////////////////////////////////////////////////////////////////
      ///
      /// PauseMenu
      /// Logic for the inside pause menu and fiddling with settings
      ///    
      ///////////////////////////////////////////////////////////////////////////////
      public void PauseMenu()
      {
         // pause_state and pause_timer replace menu_sub_state and state_timer here, so the shop
         // and gem menus' shared state stays untouched while paused. The timer only counts up.
         if( pause_state == 1 )
         {
            MouseSelectUpdate();
         }
         Vector2 center = SCREEN_CENTER;
         pause_timer += FRAMETIME_ACTUAL;
         switch( pause_state )
         {
            ///////////////
            // Set up
            case 0:
               // The TypeExists check stops a second pause panel from being created when one is
               // already on the overlay.
               if( !ui_manager[(int)UILayerTypes.OVERLAY].TypeExists( UIElementType.PAUSE_MENU ) )
               {
                  ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( center, UIManager.SORT_HIGH1, UIElementType.PAUSE_MENU );
               }
               pause_state = 1;
               pause_timer = 0.0f;
               menu_selection = -1;
               break;
            
            ///////////////
            // Choice 
            case 1: 
               // Check selected
               if( InputPressComplete( MENU_BACK ) )
               {
                  // Choice 0 resumes, MENU_BACK goes to the title screen, 2, 3 and 7 change
                  // settings in place, and 4 to 6 fade into sub-menus.
                  switch( menu_selection )
                  {
                     // Back to gameplay
                     case 0:
                        pause_state = 2;
                        pause_timer = 0.0f;
                        ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                        PlayUIHit();
                        particle_ui.FadeAllFast( 4.0f );
                        break;
                          
                     // Back to title screen
                     case MENU_BACK:
                        pause_state = 3;
                        pause_timer = 0.0f;
                        ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                        PlayUIHit();
                        MusicFadeOut();
                        particle_ui.FadeAllFast( 4.0f );
                        break;
                        
                     // Sound effects volume
                     case 2:
                        // Volume steps through 0 to 4 and wraps, so 4 becomes (4+1)%5 = 0.
                        option_volume_sfx = (option_volume_sfx+1)%5;
                        ResetSound();
                        PlayUIToggle();
                        break;
                     
                     // Music volume
                     case 3:
                        option_volume_music = (option_volume_music+1)%5;
                        ResetSound();
                        // The current track is played again after the music level changes.
                        audio.PlayCurrentTrack();
                        PlayUIToggle();
                        break;
                     
                     // Turn types
                     case 7:
                        // The turn type cycles through three values through its int value; for
                        // example, 2 becomes (2+1)%3 = 0.
                        turn_type = (TurnType)(((int)turn_type+1)%3);
                        PlayUIToggle();
                        break;
                      
                     /////////////
                     // Options menu items
                     case 4:
                        // Cases 4 to 6 differ only in the pause_state they set. Each destroys the
                        // overlay and starts a fade, and the matching case below chooses the
                        // screen after FADE_TIME.
                        pause_state = 4;
                        pause_timer = 0.0f;
                        ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                        PlayUIHit();
                        particle_ui.FadeAllFast( 4.0f );
                        break;
                     case 5:
                        pause_state = 5;
                        pause_timer = 0.0f;
                        ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                        PlayUIHit();
                        particle_ui.FadeAllFast( 4.0f );
                        break;
                     case 6:
                        pause_state = 6;
                        pause_timer = 0.0f;
                        ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                        PlayUIHit();
                        particle_ui.FadeAllFast( 4.0f );
                        break;
                  }
               }
               break;
               
            ///////////////
            // Fade back to gameplay
            case 2:
               if( pause_timer > FADE_TIME )
               {
                  pause_state = 0;
                  paused = false;
                  // Resuming rebuilds the grid control and game UI when the game UI is missing,
                  // since choosing to resume destroyed every overlay element.
                  if( !ui_manager[(int)UILayerTypes.OVERLAY].TypeExists( UIElementType.GAME_UI ) )
                  {
                     ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( center, UIManager.SORT_LOW1, UIElementType.GRID_CONTROL );
                     ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement( center, UIManager.SORT_MEDIUM1, UIElementType.GAME_UI );
                  }
               }
               break;
            
            //////////////
            // Return to title screen
            case 3:
               // Clears paused and options_menu and resets menu_sub_state, so the main menu starts
               // from its setup step.
               if( pause_timer > FADE_TIME ) 
               {
                  paused = false;
                  pause_state = 0;
                  menu_sub_state = 0;
                  state_timer = 0.0f;
                  next_game_state = GameState.GS_MAIN_MENU;
                  options_menu = false;
               }
               break;
               
            /////////////
            // Sub menus, lets do a quick fade-out
            case 4: //colors
               // menu_sub_state is reset so ColorsUpdate builds its UI on entry. options_menu is
               // not changed here, so that menu's back button returns to gameplay unless
               // options_menu was already true.
               if( pause_timer > FADE_TIME ) 
               {
                  pause_state = 0;
                  menu_sub_state = 0;
                  state_timer = 0.0f;
                  // Prepare next state
                  next_game_state = GameState.GS_COLORS;
               }
               break;
            case 5: //backgrounds
               // As with colors, BackgroundsUpdate starts at sub-state 0 and its back button
               // follows options_menu.
               if( pause_timer > FADE_TIME ) 
               {
                  pause_state = 0;
                  menu_sub_state = 0;
                  state_timer = 0.0f;
                  // Prepare next state
                  next_game_state = GameState.GS_BACKGROUNDS;
               }
               break;
            case 6: //how to play!
               if( pause_timer > FADE_TIME ) 
               {
                  // The how-to-play screen is entered at sub-state 0 with a zeroed timer, like the
                  // shop menus.
                  pause_state = 0;
                  menu_sub_state = 0;
                  state_timer = 0.0f;
                  // Prepare next state
                  next_game_state = GameState.GS_MOREINFO;
               }
               break;
         }
         MenuUpdate();
      }

      ///////////////////////////////////////////////////////////////////////////////
      public void AddBGFlash( float amt )
      {
         // Adds only while bg_flash is below twice the amount, which caps how far repeated calls
         // can stack. With amt 0.6, a flash of 1.1 rises to 1.7, while a flash of 1.2 or more gets
         // nothing, so it stays under 1.8.
         if( bg_flash < ( amt * 2.0f ) )
         {
            bg_flash += ( amt );
         }
      }
      
      ///////////////////////////////////////////////////////////////////////////////
      ///
      /// BackgroundUpdate
      /// Updates things regarding the background.  Perhaps this should be in a
      /// seperate class...?
      ///    
      ///////////////////////////////////////////////////////////////////////////////
      public void BackgroundUpdate()
      {
         MaybePlayNextTrack();
         // Music volume is music_fade_amt times the smaller of a pause term and a danger term.
         // pause_fade 0 gives 0.5 and 1 gives 1.0; danger_level 2 gives 0.75. So pause_fade 1 with
         // danger 2 plays at 0.75 of music_fade_amt.
         audio.AdjustMusicVolume( ( music_fade_amt * Mathf.Min( pause_fade * 0.5f + 0.5f, 1.0f - danger_level * 0.125f ) ) );
         ResetSoundCounts();
         camera.Update();
         // bg_flash falls by FRAMETIME_ACTUAL each call and is clamped at zero, so the decay is
         // linear and the flash never goes negative.
         bg_flash = Mathf.Max( 0.0f, bg_flash - FRAMETIME_ACTUAL );
         // These flashes decay by a fixed factor per call rather than per unit of time:
         // score_flash keeps 96% and the gem and bomb flashes keep 97.5%. After 60 calls,
         // score_flash is about 0.96^60 ≈ 0.086 of its start.
         score_flash *= 0.96f;
         gem_flash *= 0.975f;
         helper_bomb_flash *= 0.975f;
         // alternate_frame flips on every call, so it is true on every second frame.
         alternate_frame = !alternate_frame;
         
         //Two seperate pulses, one used for background flash, one for everything else important
         pulse2 = ( pulse2 + ( FRAMETIME_ACTUAL * 3.0f ) ) % DEGREES_360;
         pulse_out2 = 0.5f + 0.5f * Mathf.Sin( pulse2 + DEGREES_180 );
         if( !paused )
         {
            // pulse advances a fixed 0.1 per call times danger_level and only while not paused. At
            // danger 0 it stops, leaving pulse_out at its last value.
            pulse = ( pulse + ( 0.1f * danger_level ) ) % DEGREES_360;
            pulse_out = 0.5f + 0.5f * Mathf.Sin( pulse );
         }
      }
   }
}
