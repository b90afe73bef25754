/*
 * Runs the per-frame state machine for a grid puzzle round and stores the player's progress with
 * the PreviewLabs PlayerPrefs wrapper. GameplayUpdate reads game_sub_state each frame and moves
 * through spawn, intro, play, loss, game-over menu, revival and return-to-menu states, driven by
 * state_timer and by shared fields such as paused, game_lost and menu_selection. The disk methods
 * move a GridSave snapshot and player settings to and from string-keyed prefs; the grid snapshot
 * is copied to and from the live grid by SaveGridSaveData and LoadGridSaveData. LoadFromDevice
 * must run after InitGridSaveData, since it fills grid_save_main in place. A small pool of
 * multi-stage particles counts frames down and fires a step effect on every other frame.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using PreviewLabs;

namespace Ralvelia
{
    public partial class RGame
    {
        #region Game
        /// <summary>
        /// Main grid game update.
        /// </summary>
        public void GameplayUpdate()
        {
            // Score gains are found by comparing with last frame's score, so a change from any
            // source (matches, loading) is seen here once.
            if (prev_score != game_score)
            {
                // A negative change is possible too, and it lowers score_flash by the same rule.
                int score_change = game_score - prev_score;
                // Each point adds a tenth to the flash: a gain of 30 adds 3.0.
                score_flash += score_change * 0.1f;
                // The else-if chain and the exact SPAWN_COUNT checks allow at most one level-up
                // per score change. If the score jumps from 50 to 600 in one frame only the step
                // to 7 happens; the step to 8 waits for the next change in score, since this block
                // is skipped while the score stays put.
                if (game_score >= 100 && SPAWN_COUNT == 6)
                {
                    SPAWN_COUNT = 7;
                    AnalyticsEvent1("difficulty", "count", SPAWN_COUNT);
                    ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_HIGH2, UIElementType.POPUP_SMALL, "LEVEL UP!", "7 BLOCK DROPS", 2.5f);
                    audio.PlayCue((int)SoundEffect.difficulty2, 0.5f, 0.2f);
                }
                else if (game_score >= 500 && SPAWN_COUNT == 7)
                {
                    SPAWN_COUNT = 8;
                    AnalyticsEvent1("difficulty", "count", SPAWN_COUNT);
                    ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_HIGH2, UIElementType.POPUP_SMALL, "LEVEL UP!", "8 BLOCK DROPS", 2.5f);
                    audio.PlayCue((int)SoundEffect.difficulty2, 0.6f, 0.3f);
                }
                else if (game_score >= 1000 && SPAWN_COUNT == 8)
                {
                    SPAWN_COUNT = 9;
                    AnalyticsEvent1("difficulty", "count", SPAWN_COUNT);
                    ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_HIGH2, UIElementType.POPUP_SMALL, "MAX LEVEL!!!", "9 BLOCK DROPS", 2.5f);
                    audio.PlayCue((int)SoundEffect.difficulty2, 0.7f, 0.4f);
                }
            }
            // Updated every frame, paused or not, so a score change is counted only once.
            prev_score = game_score;

            // Only sub-states below FINISHED are held by pause; FINISHED sets paused to true
            // itself and the game over states that follow still need to run their menu.
            if (paused && game_sub_state < (int)GameSubState.FINISHED)
            {
                // Skip the update if it's paused...
                PauseMenu();
            }
            else
            {
                // state_timer is the clock for every sub-state below; each case compares it with a
                // threshold and most reset it to 0 when they move on.
                state_timer += FRAMETIME_ACTUAL;

                switch (game_sub_state)
                {
                    // Runs for one frame: both branches leave for INTRO at once.
                    case (int)GameSubState.SPAWN:
                        // Clears input left over from the menu so a press there does not count as
                        // a move or button here.
                        ResetInput();

                        // The grid control and game UI are made only if none exist, so entering
                        // SPAWN again does not stack a second copy.
                        if (!ui_manager[(int)UILayerTypes.OVERLAY].TypeExists(UIElementType.GRID_CONTROL))
                        {
                            ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(Vector2.zero, UIManager.SORT_LOW1, UIElementType.GRID_CONTROL);
                            ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_MEDIUM1, UIElementType.GAME_UI);
                        }

                        // Load the current game if you have one...
                        if (grid_save_main.is_valid && tutorial_state >= TutorialState.DONE)
                        {
                            // A restore needs both a valid autosave and a finished tutorial;
                            // otherwise the autosave is ignored and a fresh game starts.
                            AddBGFlash(1.0f);
                            grid.Start();
                            LoadGridSaveData(grid_save_main);
                            // READY rather than SPAWNING, with the new game's drops unqueued, so the
                            // restored board is not filled with new blocks and judged lost.
                            grid.spawn_count = 0;
                            // The game mode counters (revivals, SPAWN_COUNT, danger_level) come
                            // from the save through LoadGridSaveData rather than being reset
                            // below.
                            grid.grid_state = GridState.READY; // Prevent immediate Game Over
                            // The loaded score is not a gain.
                            prev_score = game_score;
                            ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_HIGH2, UIElementType.POPUP_SMALL, "LOADING GRID!", "LET'S CONTINUE!", 2.5f);
                            game_lost = false;
                            game_sub_state = (int)GameSubState.INTRO;
                        }
                        else
                        {
                            // A fresh game restores the base of six drops per turn and clears the
                            // per-game counters that LoadGridSaveData would otherwise have set.
                            revivals = 0;
                            SPAWN_COUNT = 6;

                            state_timer = 0;
                            game_sub_state = (int)GameSubState.INTRO;
                            game_lost = false;

                            // Setting prev_score along with game_score stops the reset from
                            // counting as a score change next frame.
                            prev_score = game_score = 0;

                            game_time = 0;
                            danger_level = 0;
                            score_flash = 0;

                            if (tutorial_state >= TutorialState.DONE)
                            {
                                // Logs how many bombs and gems the player brings into the new
                                // game.
                                AnalyticsEvent2("new_game", "bombs", helper_bomb_total, "gems", game_gems);

                                // SPAWNING lets the grid fill itself with the opening blocks.
                                grid.Start();
                                grid.grid_state = GridState.SPAWNING;
                                // The subtitle is shown only with three or more bombs; below that
                                // it is an empty string.
                                ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_HIGH2, UIElementType.POPUP_SMALL, "GOOD LUCK!", helper_bomb_total >= 3 ? "ARMING MAX BOMBS" : string.Empty, 2.5f);

                                ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.BOMB_TRANSFER);
                            }
                            else
                            {
                                // During the tutorial the grid is set up by StartTutorial and put
                                // straight into READY, so no opening spawn runs.
                                grid.StartTutorial();
                                grid.grid_state = GridState.READY; // Prevent immediate Game Over
                                ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_HIGH2, UIElementType.POPUP_SMALL, "WELCOME", "LET'S PLAY PIVOTOL!", 2.5f);
                            }
                        }

                        // Just watch the transitions...
                        break;

                    // Waits one second of state_timer before play starts; the SPAWN step leaves
                    // state_timer as it was on the restore path and sets it to 0 on the new-game
                    // path.
                    case (int)GameSubState.INTRO://fade in
                        if (state_timer >= 1.0f)
                        {
                            state_timer = 0;
                            game_sub_state = (int)GameSubState.GAMEPLAY;
                        }

                        break;

                    case (int)GameSubState.GAMEPLAY:
                        // The grid updates every frame of play, whether or not input is taken, so
                        // falls and destroys run on their own.
                        grid.Update();

                        if (!game_lost)
                        {
                            // Input is taken only while the grid is READY. Falls, spawns and
                            // destroys finish before the next move.
                            if (grid.grid_state == GridState.READY)
                            {
                                // Not rotating...
                                if (gs_row < 0)
                                {
                                    // MouseSelectUpdate sets menu_selection: 0, 1 and 2 pick the
                                    // buttons below, and 100 or more names a grid cell.
                                    MouseSelectUpdate();

                                    // Buttons act only on a completed press with index 1 while a
                                    // button is selected.
                                    if (InputPressComplete(1) && menu_selection > -1)
                                    {
                                        if (menu_selection == 0)
                                        {
                                            // The bomb path needs helper_bomb_usable; this logs
                                            // the count before UseBomb changes it.
                                            AnalyticsEvent2("use_bomb", "bombs", helper_bomb_usable, "score", game_score);
                                            ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "BOMB ACTIVATED", string.Empty, 2.5f);
                                            
                                            helper_bomb_used = true;
                                            // Two random columns are marked for a delayed destroy
                                            // and the grid is put in DELAYED_DESTROY, which also
                                            // blocks input until it returns to READY.
                                            grid.DelayedDestroyRandomColumnCells(2);
                                            grid.DelayedDestroyEffect();
                                            grid.destroy_frames = 10;
                                            grid.grid_state = GridState.DELAYED_DESTROY;

                                            // Restarts the fall speed and flags the next READY
                                            // frame as a first one, like a normal move.
                                            grid.next_fall_speed_start = 0;
                                            grid.first_ready_frame = true;

                                            UseBomb();
                                            menu_selection = -1;
                                            camera.PlayShake(CameraShakeType.BOMB_EXPLOSION, 1.25f, false);
                                            AddBGFlash(1.0f);

                                            // The activation effect is placed 40 units in from the
                                            // bottom-left corner of the camera's extent.
                                            CreateUIHelperActivate(new Vector2(-UnityCamera.WIDTH + 40, -UnityCamera.HEIGHT + 40));
                                            // Danger drops to zero since the bomb has just cleared
                                            // space.
                                            danger_level = 0;

                                            audio.PlayCue((int)SoundEffect.total1a, 1, 0.1f);
                                            audio.PlayCue((int)SoundEffect.sweep3, 1, 0.5f);
                                            audio.PlayCue((int)SoundEffect.sweep3, 1, 0.0f);
                                        }
                                        else if (menu_selection == 2)
                                        {
                                            // Steps to the next palette and wraps: with 4
                                            // palettes, index 3 goes to 0.
                                            cur_palette_idx = (cur_palette_idx + 1) % palettes.Length;
                                            SetPalette(cur_palette_idx);
                                        }
                                        else if (menu_selection == 1)
                                        {
                                            // Pausing clears the overlay and fades UI particles;
                                            // the paused check at the top then sends the next
                                            // frames to PauseMenu.
                                            ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                                            paused = true;
                                            pause_state = 0;
                                            pause_timer = 0;
                                            PlayUIHit();
                                            particle_ui.FadeAllFast();
                                        }
                                    }
                                    else if (menu_selection >= 100)
                                    {
                                        // A cell press is coded as 100 + column * 9 + row. For
                                        // 123: sely is 23, gs_col is 23 / 9 = 2 and gs_row is 23 -
                                        // 18 = 5.
                                        int sely = menu_selection - 100;
                                        gs_col = sely / 9;
                                        gs_row = sely - gs_col * 9;
                                        // The press position is kept as the origin that later
                                        // drags are measured from.
                                        gs_down = mouse_position;
                                        gs_angle = 0;
                                    }
                                }
                                else if (InputPressComplete(-1))
                                {


                                    // A release ends the drag; the horizontal drag is turned into
                                    // a whole number of quarter-turn steps.
                                    Vector2 md = mouse_position - gs_down;
                                    // Dragging left gives a positive step count and dragging right
                                    // a negative one.
                                    float sx = -md.x / GS_MOVE;
                                    // Adding or subtracting 0.5 before the int cast rounds half
                                    // away from zero: a drag of 1.6 GS_MOVE to the left gives 2.1
                                    // and then 2; a drag of 0.4 GS_MOVE to the right gives -0.9
                                    // and then 0.
                                    if (sx > 0.0f)
                                        sx += 0.5f;
                                    else
                                        sx -= 0.5f;
                                    // gs_y is passed as set during the drag below, which is always
                                    // 0.
                                    gs_x = (int)(sx);

                                    // Finalize the rotation and assume it went OK...
                                    if (grid.FinalizeRotate(gs_col, gs_row, gs_x, gs_y))
                                    {
                                        // Blocks drop once the tutorial is past MATCH ("BLOCK
                                        // DROPS ACTIVATED"), so only the first turns add no cells.
                                        if (tutorial_state > TutorialState.MATCH)
                                        {
                                            // A successful move queues SPAWN_COUNT new blocks for
                                            // the grid to drop after the fall.
                                            grid.spawn_count = SPAWN_COUNT;
                                        }
                                        else
                                        {
                                            grid.spawn_count = 0;
                                        }

                                        // FALLING takes the grid out of READY, so no new move is
                                        // read until falls and spawns finish.
                                        grid.grid_state = GridState.FALLING;

                                        // tutorial_turns counts every successful move and is saved
                                        // to disk, where LoadFromDevice raises it from best_score.
                                        tutorial_turns++;
                                        // The fall starts at full distance with zero speed, so
                                        // blocks accelerate from rest.
                                        grid.falling_amt = 1.0f;
                                        grid.falling_speed = 0;

                                        grid.first_ready_frame = true;
                                    }

                                    // Clearing the selected cell ends the rotation whether or not
                                    // FinalizeRotate accepted it.
                                    gs_row = -1;
                                    gs_col = -1;
                                }
                                else
                                {
                                    // On the grid, update the rotating clocks...
                                    Vector2 md = mouse_position - gs_down;
                                    // While dragging, the step count is truncated rather than
                                    // rounded, and the angle follows the drag smoothly.
                                    gs_y = 0;
                                    // Truncation gives 0 until a full GS_MOVE is dragged: a drag
                                    // of 0.9 GS_MOVE to the left is still 0.
                                    gs_x = (int)(-md.x / GS_MOVE);
                                    // One GS_MOVE of drag is one DEGREES_90 of turn; dragging
                                    // right by half a GS_MOVE gives minus half of DEGREES_90.
                                    gs_angle = -(md.x / GS_MOVE) * DEGREES_90;
                                    // Marks the cells around the selected one as rotating, every
                                    // frame while the drag lasts.
                                    grid.MarkCellsRotating(gs_col, gs_row, true);
                                }
                            }
                        }
                        else
                        {
                            // The lost branch runs on the first frame game_lost is seen; the move
                            // to FINISHED keeps it from running twice.
                            AnalyticsEvent2("overflow", "bombs", helper_bomb_total, "score", game_score);

                            ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                            particle_ui.FadeAllFast();
                            ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_HIGH2, UIElementType.POPUP_SMALL, "OVERFLOW!", "NOWHERE LEFT TO SPAWN!", 1.5f);
                            // FINISHED waits 1.5 seconds of state_timer before scoring, counting
                            // from this reset.
                            game_sub_state = (int)GameSubState.FINISHED;
                            state_timer = 0;

                            audio.PlayCue((int)SoundEffect.total1, 0.7f, -0.2f);
                            audio.PlayCue((int)SoundEffect.gameover2, 0.8f, -0.2f);
                            audio.PlayCue((int)SoundEffect.destroy_special4, 0.7f, 0.2f);



                            // The top row is highlighted to show where the overflow happened.
                            grid.HighlightTopRow();
                            bg_flash = 1.5f;


                            // A strong shake of 2.0 marks the loss.
                            camera.PlayShake(CameraShakeType.WIPER_EXPLOSION, 2.0f, false);

                            // You're done with the autosave file for now...
                            grid_save_main.is_valid = false;
                        }

                        break;

                    // Live cells keep animating while the loss effects play, but no input is read.
                    case (int)GameSubState.FINISHED:
                        // End game stuff/sound effects...
                        grid.UpdateLiveCells();

                        if (state_timer > 1.5f)
                        {
                            // A best score of 0 or less is treated as the player's first finished
                            // game.
                            if (best_score <= 0)
                            {
                                AnalyticsEvent1("first_game_score", "score", game_score);
                            }
                            else if (best_score < game_score)
                            {
                                AnalyticsEvent2("best_score", "score", game_score, "previous", best_score);
                            }

                            // AddNewScore runs before best_score is raised, so best_score still
                            // holds the previous best here.
                            AddNewScore(game_score);
                            // best_score only grows: with a best of 400 and a game of 350 it stays
                            // 400.
                            best_score = Mathf.Max(best_score, game_score);

                            SendGSLeaderboards();

                            // paused goes true here; game over states are not below FINISHED in
                            // the check at the top, so they keep updating.
                            paused = true;
                            bg_flash = 0.5f;

                            state_timer = 0;
                            // share_score_state counts the screenshot steps of the menu from 0
                            // again for each game over.
                            share_score_state = 0;
                            ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(Vector2.zero, UIManager.SORT_MEDIUM1, UIElementType.GAME_OVER);
                            game_sub_state = (int)GameSubState.GAMEOVER_MENU;
                        }
                        break;

                    case (int)GameSubState.GAMEOVER_MENU:
                        grid.UpdateLiveCells();

                        MouseSelectUpdate();

                        // The screenshot is taken once, half a second in, and the state goes to 2
                        // a quarter second later; the else-if lets only one step run per frame.
                        if (state_timer > 0.5f && share_score_state == 0)
                        {
                            share_score_state = 1;
                            // Captures a band 50 units high across the full width at
                            // share_score_posy, for the share option below.
                            ScreenshotForSharing(0, share_score_posy, UnityCamera.WIDTH, 50);
                        }
                        else if (state_timer > 0.75f && share_score_state == 1)
                        {
                            share_score_state = 2;
                        }

                        // The game over buttons use the back index MENU_BACK, which is separate
                        // from the in-play index 1.
                        if (InputPressComplete(MENU_BACK))
                        {
                            // Back to menu or replay?
                            switch (menu_selection)
                            {
                                // revivals picks the cost from revival_cost. With 3 costs, the
                                // fourth revival is refused whatever the gem count, since revivals
                                // would be 3.
                                case 0://GEM CONTINUE
                                    if ((revivals < revival_cost.Length) && (game_gems >= revival_cost[revivals]))
                                    {
                                        AnalyticsEvent1("revival", "ad", false);
                                        AnalyticsEvent1("gem_revival", "gems", revival_cost[revivals]);

                                        paused = false;
                                        // Gems are spent before the move to RESTART_DELAY, which
                                        // does the revival itself after half a second.
                                        UseGems(revival_cost[revivals]);
                                        game_sub_state = (int)GameSubState.RESTART_DELAY;
                                        state_timer = 0;
                                        ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                                        particle_ui.FadeAllFast();
                                        danger_level = 0;
                                        PlayUIHit();
                                        // The grid control and game UI are made again because
                                        // DestroyAll above removed them.
                                        ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(Vector2.zero, UIManager.SORT_LOW1, UIElementType.GRID_CONTROL);
                                        ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_MEDIUM1, UIElementType.GAME_UI);

                                    }
                                    else
                                    {
                                        // A refusal keeps the player on the game over menu.
                                        PlayUINegative();
                                        camera.PlayShake(CameraShakeType.QUICK_EXPLOSION, 0.5f, false);
                                        ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_HIGH2, UIElementType.POPUP_SMALL, "NOT ENOUGH GEMS", "GET MORE GEMS TO CONTINUE", 2.5f);
                                    }
                                    break;

                                // The ad path sets no revival now; WATCH_DELAY polls the two watch
                                // flags, cleared here first so a result from an earlier ad does
                                // not count.
                                case 1: //AD CONTINUE
                                    AnalyticsEvent0("ad_revival_start");
                                    AnalyticsEvent0("ad_start");

                                    watching_complete = false;
                                    watching_skipped = false;
                                    game_sub_state = (int)GameSubState.WATCH_DELAY;
                                    ShowAd();
                                    PlayUIHit();
                                    break;

                                // Replay goes to MENU_DELAY, which waits FADE_TIME and then
                                // returns to the main menu with SPAWN set for the next game.
                                case MENU_BACK://REPLAY

                                    game_sub_state = (int)GameSubState.MENU_DELAY;
                                    paused = false;
                                    state_timer = 0;
                                    ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                                    particle_ui.FadeAllFast();
                                    // The grid is cleared and the usable bomb count zeroed, so
                                    // nothing of this game carries into the next one.
                                    grid.Clear();
                                    helper_bomb_flash = 0.5f;

                                    helper_bomb_usable = 0;
                                    PlayUIHit();
                                    MusicFadeOut();

                                    // Saves now, while the autosave has already been marked
                                    // invalid by the loss.
                                    SaveToDevice();

                                    break;
                                // Leaves for the gem screen with back_state set so it can return
                                // to the game over screen.
                                case 2: //GET GEMS!
                                    menu_sub_state = 0;
                                    // state_timer starts at -0.25 rather than 0.
                                    state_timer = -0.25f;
                                    back_state = GameState.GS_GP_GAMEOVER;
                                    next_game_state = GameState.GS_GETMORE;

                                    ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                                    particle_ui.FadeAllFast();

                                    PlayUIHit();
                                    break;

                                case 3://SHARE
                                    // Builds the share text with the formatted score and passes no
                                    // image path as the second argument.
                                    ShareScreenshotAndMessage("I scored " + RUtility.ConvertToScore(game_score) + " in #Pivotol, " +
                                        "the infinite block puzzle game with a twist from @ralvelia.  Get it for iOS at " +
                                        "http://ralvelia.example/pivotol/", string.Empty);

                                    PlayUIToggle();

                                    // first_share is saved to disk, so the bonus bomb is given
                                    // once per player, not once per session.
                                    if (!first_share)
                                    {
                                        first_share = true;
                                        AddBGFlash(0.75f);
                                        AddBombs(1);
                                        ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "FIRST SHARE!", "HERE'S A BONUS BOMB", 2.5f);

                                    }
                                    else
                                    {
                                        AddBGFlash(0.5f);
                                    }

                                    break;
                            }
                        }
                        break;

                    // Waits here until the ad marks itself complete or skipped; if neither flag is
                    // set the state holds.
                    case (int)GameSubState.WATCH_DELAY: //watching the ad revive...
                        if (watching_complete)
                        {
                            ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "THANKS!", "BOMBS AND GEMS ADDED", 2.5f);

                            // ad_bonuses counts finished ads; the equality check logs the limit
                            // event once, on the ad that reaches AD_LIMIT.
                            ad_bonuses++;
                            if (ad_bonuses == AD_LIMIT)
                            {
                                AnalyticsEvent0("ad_limit_reached");
                            }

                            AnalyticsEvent1("ad_finish", "finish", true);

                            AnalyticsEvent1("revival", "ad", true);

                            // A finished ad revives in the same way as a gem revival: unpause,
                            // RESTART_DELAY, and new grid UI.
                            paused = false;
                            game_sub_state = (int)GameSubState.RESTART_DELAY;
                            state_timer = 0;
                            ui_manager[(int)UILayerTypes.OVERLAY].DestroyAll();
                            particle_ui.FadeAllFast();
                            ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(Vector2.zero, UIManager.SORT_LOW1, UIElementType.GRID_CONTROL);
                            ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(SCREEN_CENTER, UIManager.SORT_MEDIUM1, UIElementType.GAME_UI);


                        }
                        else if (watching_skipped)
                        {
                            // A skipped ad gives no revival and returns to the menu with paused
                            // still set.
                            AnalyticsEvent1("ad_finish", "finish", false);
                            // Go back to the game over...
                            game_sub_state = (int)GameSubState.GAMEOVER_MENU;
                        }
                        break;

                    // Half a second after a revival begins, the grid is cleared in part and play
                    // resumes.
                    case (int)GameSubState.RESTART_DELAY:// Revive from back screen...
                        grid.UpdateLiveCells();

                        if (state_timer > 0.5f)
                        {
                            danger_level = 0;
                            // Safety check, in case you are still on the game over screen
                            game_lost = false;
                            // A revival destroys four random columns, twice the two of a normal
                            // bomb.
                            grid.DelayedDestroyRandomColumnCells(4);
                            grid.DelayedDestroyEffect();
                            grid.destroy_frames = 10;
                            grid.grid_state = GridState.DELAYED_DESTROY;

                            grid.next_fall_speed_start = 0;
                            grid.first_ready_frame = true;

                            menu_selection = -1;
                            camera.PlayShake(CameraShakeType.BOMB_EXPLOSION, 2.0f, false);
                            AddBGFlash(1.2f);

                            // ignore_destroy_count is set true for this destroy only from here.
                            grid.ignore_destroy_count = true;

                            // revivals counts up so the next gem revival reads the next entry of
                            // revival_cost.
                            revivals++;
                            achievements.AchieveAdd((int)AchieveType.REVIVAL_TOTAL);

                            ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(
                                SCREEN_CENTER, UIManager.SORT_HIGH2,
                                UIElementType.POPUP_SMALL,
                                "REVIVAL!", "SUPER BOMB ACTIVATED!",
                                2.5f);

                            audio.PlayCue((int)SoundEffect.total1a, 1, -0.2f);
                            audio.PlayCue((int)SoundEffect.sweep3, 0.8f, 0.5f);
                            audio.PlayCue((int)SoundEffect.sweep3, 0.8f, -0.5f);
                            audio.PlayCue((int)SoundEffect.total2, 1, -0.5f);

                            // The grid stays in DELAYED_DESTROY, so input waits until it returns
                            // to READY.
                            game_sub_state = (int)GameSubState.GAMEPLAY;
                        }
                        break;

                    case (int)GameSubState.MENU_DELAY://Going back to main menu (from the actual game over)
                        // Waits FADE_TIME, then hands over to the main menu and leaves the
                        // sub-state at SPAWN, so the next entry to play starts a new round.
                        if (state_timer > FADE_TIME)
                        {
                            menu_sub_state = 0;
                            state_timer = 0;
                            next_game_state = GameState.GS_MAIN_MENU;
                            game_sub_state = (int)GameSubState.SPAWN;

                        }
                        break;
                }

                // Fade/move text elements
                ui_manager[(int)UILayerTypes.OVERLAY].Update(true);
            }
        }

        public void ParticlesFGUpdate()
        {
            // Updates the second background and foreground particle layers, then the multi-stage
            // particles.
            particle_bg2.Update();
            particle_fg.Update();

            UpdateMultiStageParticles();
        }

        /// <summary>
        /// This is the bonus for a given number of cells. 6 gives 1, 7 gives 3, 8 gives 6 and 9
        /// gives 10. Any bigger count uses 15 + (cells - 10) * 5, so 10 gives 15 and 11 gives 20.
        /// </summary>
        public int BonusScore(int cells)
        {
            switch (cells)
            {
                case 6:
                    return 1;
                case 7:
                    return 3;
                case 8:
                    return 6;
                case 9:
                    return 10;
                default:
                    // Counts below 6 also land here: 5 gives 15 - 25 = -10.
                    return 15 + ((cells - 10) * 5);
            }
        }
        #endregion

        public void InitGridSaveData()
        {
            // Replaces the grid snapshot; this must run before LoadFromDevice, which reads into
            // grid_save_main in place.
            grid_save_main = new GridSave();
        }

        #region Disk saving/loading
        public void LoadFromDevice()
        {
            // Prefs are read from disk first so the HasKey checks below see the stored keys.
            PreviewLabs.PlayerPrefs.ReadPrefs();
            // The autosave grid uses the "GSM" key prefix, the same one SaveToDevice writes.
            DiskLoadGridData(grid_save_main, "GSM");

            // Every read passes the current field as its default, so on a first run with no keys
            // the fields keep their starting values.
            save_version = LocalGetInt("PSV", save_version);
            option_volume_music = LocalGetInt("OVM", option_volume_music);
            option_volume_sfx = LocalGetInt("OVS", option_volume_sfx);
            color_blind = LocalGetBool("OCB", color_blind);


            // Force-measure the tutorial state based on the best score
            // (so you don't have to replay the tutorial when you add new tutorials!)
            best_score = LocalGetInt("BS", best_score);
            // The turn count is read before it is raised from the best score.
            tutorial_turns = LocalGetInt("TTRNS", tutorial_turns);
            // tutorial_turns is at least best_score / 100 by integer division. A
            // player with a high best score counts as having played enough turns.
            tutorial_turns = Mathf.Max(tutorial_turns, best_score / 100);

            game_gems = LocalGetInt("GG", game_gems);
            helper_bomb_total = LocalGetInt("HPC", helper_bomb_total);
            last_played_doy = LocalGetInt("LPDOY", last_played_doy);
            // Enums are stored as their int values and cast back here.
            tutorial_state = (TutorialState)LocalGetInt("TS", (int)tutorial_state);
            helper_bomb_tutorial = LocalGetBool("HBT", helper_bomb_tutorial);
            opened_newsletter = LocalGetBool("OPN", opened_newsletter);
            first_share = LocalGetBool("FS", first_share);

            turn_type = (TurnType)LocalGetInt("TT", (int)turn_type);

            // Background unlocks
            bg_unlocks = LocalGetInt("BGUN", bg_unlocks);
            bg_type = (BGType)LocalGetInt("BGT", (int)bg_type);

            // Counts the unlocked flags to check the stored count against them.
            int bg_check_unlocks = 0;
            for (int i = 0; i < bg_unlocked.Length; i++)
            {
                // Each background flag has its own key, "BGU" plus its index.
                bg_unlocked[i] = LocalGetBool("BGU" + i, bg_unlocked[i]);
                bg_check_unlocks += (bg_unlocked[i] ? 1 : 0);
            }

            // The flags win over the stored count: a stored count of 3 with 2 true flags becomes
            // 2.
            if (bg_unlocks != bg_check_unlocks)
            {
                Debug.LogError("ERROR: Number of BG unlocks is inconsistent! " +
                    bg_unlocks + " vs. " + bg_check_unlocks);
                bg_unlocks = bg_check_unlocks;
            }

            // Safety check to make sure you don't have a locked BG unlocked
            if (!bg_unlocked[(int)bg_type])
            {
                // The chosen background must be one of the unlocked ones; otherwise WARP is used.
                Debug.Log("WARNING: Had an invalid BG active: " + bg_type);
                bg_type = BGType.WARP;
            }

            // Palette unlocks
            bg_check_unlocks = 0;
            // The palette check reuses the same counter, reset to 0 above.
            cp_unlocks = LocalGetInt("CPUC", cp_unlocks);
            cur_palette_idx = LocalGetInt("CPI", cur_palette_idx);
            for (int i = 0; i < cp_unlocked.Length; i++)
            {
                cp_unlocked[i] = LocalGetBool("CPU" + i, cp_unlocked[i]);
                bg_check_unlocks += (cp_unlocked[i] ? 1 : 0);
            }

            if (cp_unlocks != bg_check_unlocks)
            {
                Debug.LogError("ERROR: Number of Color unlocks is inconsistent! " +
                    cp_unlocks + " vs. " + bg_check_unlocks);
                cp_unlocks = bg_check_unlocks;
            }

            // A palette index that is not unlocked falls back to palette 0.
            if (!cp_unlocked[cur_palette_idx])
            {
                Debug.Log("WARNING: Had an invalid Color active: " + cur_palette_idx);
                cur_palette_idx = 0;
            }

            // Other scores
            for (int i = 0; i < MAX_SCORES; i++)
            {
                // Each score slot stores its value and its year, month and day under keys with its
                // index, such as "SS0".
                scores[i].score = LocalGetInt("SS" + i, scores[i].score);
                scores[i].date_year = LocalGetInt("SY" + i, scores[i].date_year);
                scores[i].date_month = LocalGetInt("SM" + i, scores[i].date_month);
                scores[i].date_day = LocalGetInt("SD" + i, scores[i].date_day);
            }

            // Achievements
            for (int i = 0; i < (int)AchieveType.NUM_ACHIEVEMENTS; i++)
            {
                // Achievement values are stored as ints, so any fraction is cut on save and load.
                achievements.achieve_complete[i] = LocalGetBool("AC" + i, achievements.achieve_complete[i]);
                achievements.achieve_value[i] = LocalGetInt("AV" + i, (int)achievements.achieve_value[i]);
            }
        }

        /// <summary>
        /// Saves all game information to disk.
        /// BE CAREFUL WITH NAMES!!!!!!!
        /// Makes sure you don't accidentally do it twice
        /// with mixed up strings
        /// </summary>
        public void SaveToDevice()
        {
            // Writes the autosave grid first, then every setting, under the same keys
            // LoadFromDevice reads.
            DiskSaveGridData(grid_save_main, "GSM");

            // The save version key is always written as 0.
            LocalSetInt("PSV", 0); // Preview Labs Version NOT game version
            LocalSetInt("OVM", option_volume_music);
            LocalSetInt("OVS", option_volume_sfx);
            LocalSetBool("OCB", color_blind);
            LocalSetInt("BS", best_score);
            LocalSetInt("TTRNS", tutorial_turns);
            LocalSetInt("GG", game_gems);
            LocalSetInt("HPC", helper_bomb_total);
            LocalSetInt("LPDOY", last_played_doy);
            LocalSetInt("TS", (int)tutorial_state);
            LocalSetBool("HBT", helper_bomb_tutorial);
            LocalSetBool("OPN", opened_newsletter);
            LocalSetBool("FS", first_share);

            LocalSetInt("TT", (int)turn_type);

            // Background unlocks
            LocalSetInt("BGUN", bg_unlocks);
            LocalSetInt("BGT", (int)bg_type);
            // One bool per background, matching the "BGU" keys read on load.
            for (int i = 0; i < bg_unlocked.Length; i++) {
                LocalSetBool("BGU" + i, bg_unlocked[i]);
            }

            // Palette unlocks
            LocalSetInt("CPUC", cp_unlocks);
            LocalSetInt("CPI", cur_palette_idx);
            for (int i = 0; i < cp_unlocked.Length; i++) {
                LocalSetBool("CPU" + i, cp_unlocked[i]);
            }

            // Other scores
            for (int i = 0; i < MAX_SCORES; i++)
            {
                LocalSetInt("SS" + i, scores[i].score);
                LocalSetInt("SY" + i, scores[i].date_year);
                LocalSetInt("SM" + i, scores[i].date_month);
                LocalSetInt("SD" + i, scores[i].date_day);
            }

            // Achievements
            for (int i = 0; i < (int)AchieveType.NUM_ACHIEVEMENTS; i++) {
                LocalSetBool("AC" + i, achievements.achieve_complete[i]);
                LocalSetInt("AV" + i, (int)achievements.achieve_value[i]);
            }

            // The set calls above only change the prefs in memory; the flush writes them to disk.
            LocalFlush();
        }

        public void DiskSaveGridData(GridSave gs, string prefix)
        {
            // The valid flag is always written; the grid and counters only when it is true, so an
            // invalid snapshot leaves older keys on disk unread.
            LocalSetBool(prefix + "IV", gs.is_valid);
            if (gs.is_valid)
            {
                for (int i = 0; i < GridSave.COLS; i++)
                {
                    for (int j = 0; j < GridSave.ROWS; j++)
                    {
                        // Cell keys are prefix, column and row joined with no separator, then "CC"
                        // for the colour index or "CT" for the type; column 3, row 4 with "GSM"
                        // gives "GSM34CC".
                        string s = prefix + i + j;
                        LocalSetInt(s + "CC", gs.cells[i, j].c_idx);
                        LocalSetInt(s + "CT", (int)gs.cells[i, j].type);
                    }
                }

                LocalSetInt(prefix + "STG", gs.spawns_til_gray);
                LocalSetInt(prefix + "TBD", gs.bomb_count);
                LocalSetInt(prefix + "DDS", gs.wiper_count);

                LocalSetInt(prefix + "GGS", gs.game_score);
                LocalSetInt(prefix + "SC", gs.SPAWN_COUNT);

                LocalSetInt(prefix + "HBU", gs.helper_bomb_usable);
                LocalSetInt(prefix + "RV", gs.revivals);
                LocalSetInt(prefix + "DL", gs.danger_level);
            }
        }

        public void DiskLoadGridData(GridSave gs, string prefix)
        {
            // The valid flag is read first and gates the rest, the same way as on save.
            gs.is_valid = LocalGetBool(prefix + "IV", gs.is_valid);
            if (gs.is_valid)
            {
                for (int i = 0; i < GridSave.COLS; i++)
                {
                    for (int j = 0; j < GridSave.ROWS; j++)
                    {
                        string s = prefix + i + j;
                        // Keys missing from disk leave the snapshot's cell as it was.
                        gs.cells[i, j].c_idx = LocalGetInt(s + "CC", gs.cells[i, j].c_idx);
                        gs.cells[i, j].type = (CellType)LocalGetInt(s + "CT", (int)gs.cells[i, j].type);
                    }
                }

                gs.spawns_til_gray = LocalGetInt(prefix + "STG", gs.spawns_til_gray);
                gs.bomb_count = LocalGetInt(prefix + "TBD", gs.bomb_count);
                gs.wiper_count = LocalGetInt(prefix + "DDS", gs.wiper_count);

                gs.game_score = LocalGetInt(prefix + "GGS", gs.game_score);
                gs.SPAWN_COUNT = LocalGetInt(prefix + "SC", gs.SPAWN_COUNT);

                gs.helper_bomb_usable = LocalGetInt(prefix + "HBU", gs.helper_bomb_usable);
                gs.revivals = LocalGetInt(prefix + "RV", gs.revivals);
                gs.danger_level = LocalGetInt(prefix + "DL", gs.danger_level);
            }
        }

        /// <summary>
        /// Copies the live grid and the per-game counters into the snapshot and marks it valid, so
        /// the next SPAWN can restore from it.
        /// </summary>
        public void SaveGridSaveData(GridSave gs)
        {
            gs.is_valid = true;

            for (int i = 0; i < GridSave.COLS; i++)
            {
                for (int j = 0; j < GridSave.ROWS; j++)
                {
                    gs.cells[i, j].c_idx = grid.cells[i, j].c_idx;
                    gs.cells[i, j].type = grid.cells[i, j].type;
                }
            }

            gs.spawns_til_gray = grid.spawns_til_gray;
            gs.bomb_count = grid.bomb_count;
            gs.wiper_count = grid.wiper_count;

            gs.game_score = game_score;
            gs.SPAWN_COUNT = SPAWN_COUNT;

            gs.helper_bomb_usable = helper_bomb_usable;
            gs.revivals = revivals;
            gs.danger_level = danger_level;
        }

        /// <summary>
        /// Copies the snapshot back into the live grid and the per-game counters; it does not check
        /// is_valid, so the caller must.
        /// </summary>
        public void LoadGridSaveData(GridSave gs)
        {
            for (int i = 0; i < GridSave.COLS; i++)
            {
                for (int j = 0; j < GridSave.ROWS; j++)
                {
                    grid.cells[i, j].c_idx = gs.cells[i, j].c_idx;
                    grid.cells[i, j].type = gs.cells[i, j].type;
                    // Each cell is reset after its colour and type are set, so its state starts
                    // from the loaded values.
                    grid.cells[i, j].CellReset();
                }
            }

            grid.spawns_til_gray = gs.spawns_til_gray;
            grid.bomb_count = gs.bomb_count;
            grid.wiper_count = gs.wiper_count;

            // game_score changes here; the SPAWN restore path sets prev_score right after so the
            // loaded score is not counted as a gain.
            game_score = gs.game_score;
            SPAWN_COUNT = gs.SPAWN_COUNT;

            helper_bomb_usable = gs.helper_bomb_usable;
            revivals = gs.revivals;
            danger_level = gs.danger_level;
        }

        public void LocalFlush()
        {
            // Writes all pending set calls to disk in one step.
            PreviewLabs.PlayerPrefs.Flush();
        }

        /// <summary>
        /// PlayerPrefs
        /// </summary>
        public long LocalGetLong(string s, long default_value)
        {
            // Returns the stored value only if the key exists, else the caller's default.
            if (PreviewLabs.PlayerPrefs.HasKey(s))
            {
                return PreviewLabs.PlayerPrefs.GetLong(s);
            }

            return default_value;
        }

        /// <summary>
        /// PlayerPrefs
        /// </summary>
        public int LocalGetInt(string s, int default_value)
        {
            if (PreviewLabs.PlayerPrefs.HasKey(s))
            {
                return PreviewLabs.PlayerPrefs.GetInt(s);
            }

            return default_value;
        }

        /// <summary>
        /// PlayerPrefs
        /// </summary>
        public float LocalGetFloat(string s, float default_value)
        {
            if (PreviewLabs.PlayerPrefs.HasKey(s))
            {
                return PreviewLabs.PlayerPrefs.GetFloat(s);

            }

            return default_value;
        }

        /// <summary>
        /// PlayerPrefs
        /// </summary>
        public string LocalGetString(string s, string default_value)
        {
            // Unlike the other getters, this one relies on the wrapper's own default argument
            // instead of a HasKey check.
            return PreviewLabs.PlayerPrefs.GetString(s, default_value);
        }

        /// <summary>
        /// PlayerPrefs
        /// </summary>
        public bool LocalGetBool(string s, bool default_value)
        {
            if (PreviewLabs.PlayerPrefs.HasKey(s))
            {
                return PreviewLabs.PlayerPrefs.GetBool(s);
            }

            return default_value;
        }

        /// <summary>
        /// PlayerPrefs
        /// </summary>
        public void LocalSetLong(string s, long new_value)
        {
            PreviewLabs.PlayerPrefs.SetLong(s, new_value);

        }

        /// <summary>
        /// PlayerPrefs
        /// </summary>
        public void LocalSetInt(string s, int new_value)
        {
            PreviewLabs.PlayerPrefs.SetInt(s, new_value);

        }

        /// <summary>
        /// PlayerPrefs
        /// </summary>
        public void LocalSetFloat(string s, float new_value)
        {
            PreviewLabs.PlayerPrefs.SetFloat(s, new_value);

        }

        /// <summary>
        /// PlayerPrefs
        /// </summary>
        public void LocalSetString(string s, string new_value)
        {
            PreviewLabs.PlayerPrefs.SetString(s, new_value);

        }

        /// <summary>
        /// PlayerPrefs
        /// </summary>
        public void LocalSetBool(string s, bool new_value)
        {
            PreviewLabs.PlayerPrefs.SetBool(s, new_value);
        }
        #endregion

        #region Multi-stage particles
        public void UpdateMultiStageParticles()
        {
            // Each active particle is processed and then counted down, so one made with 16 frames
            // is processed with frames 16 down to 1.
            for (int i = 0; i < MAX_MSP; i++)
            {
                if (msp[i].frame > 0)
                {
                    ProcessMSP(msp[i]);
                    msp[i].frame--;
                }
            }
        }

        public void CreateMSP(MSPType type, Vector2 pos, float hue = -1, bool extended = false)
        {
            // Takes the first slot with no frames left.
            int idx = 0;
            for (; idx < MAX_MSP; idx++)
            {
                if (msp[idx].frame <= 0)
                {
                    break;
                }
            }

            // With every slot busy, slot 0 is overwritten.
            if (idx == MAX_MSP)
            {
                idx = 0;
            }

            msp[idx].type = type;
            msp[idx].pos = pos;
            // The hue defaults to -1 when not given.
            msp[idx].hue = hue;
            // A type with no case here keeps the slot's old frame value.
            switch (type)
            {
                case MSPType.BOMB_DESTROY:
                    msp[idx].frame = 16;
                    break;
                case MSPType.GRAY_DESTROY:
                    msp[idx].frame = 20;
                    break;
                case MSPType.WIPER_DESTROY:
                    // The extended flag lengthens the wiper effect from 20 to 30 frames.
                    msp[idx].frame = extended ? 30 : 20;
                    break;
                case MSPType.DELAYED_DESTROY:
                    msp[idx].frame = 25;
                    break;
            }
        }

        public void ProcessMSP(MSParticle mp)
        {
            switch (mp.type)
            {
                case MSPType.BOMB_DESTROY:
                    // Bomb steps fire on even frames 16, 14 down to 2, giving steps (16 - frame) /
                    // 2 from 0 to 7.
                    if (mp.frame % 2 == 0)
                    {
                        CreateBombStep(mp.pos, mp.hue, (16 - mp.frame) / 2);
                    }
                    break;
                case MSPType.GRAY_DESTROY:

                    break;
                case MSPType.WIPER_DESTROY:
                    // Wiper steps pass the frame itself, so an effect of 20 frames gives 20, 18
                    // down to 2.
                    if (mp.frame % 2 == 0)
                    {
                        CreateWiperStep(mp.pos, mp.hue, (mp.frame));
                    }
                    break;
                case MSPType.DELAYED_DESTROY:
                    // The delayed effect starts on odd frame 25, so the first step is on frame 24;
                    // steps run 1, 3 up to 23.
                    if (mp.frame % 2 == 0)
                    {
                        CreateDelayedStep(mp.pos, mp.hue, (25 - mp.frame));
                    }
                    break;
            }

        }

        #endregion

        #region RPEmitter
        public void InitRPEData()
        {
            // The array holds one emitter per RPEData entry, each created before SetRPEData fills
            // them in.
            rpe_data = new RPEmitter[(int)RPEData.NUM];
            for (int i = 0; i < (int)RPEData.NUM; i++)
            {
                rpe_data[i] = new RPEmitter();
            }

            SetRPEData();
        }

        public void SetRPEData()
        {
        }
        #endregion
    }
}
