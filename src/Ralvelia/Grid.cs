/*
 * Runs a 5-column, 9-row falling-block board through a per-frame state machine driven by Update.
 * Row 0 is the bottom row and blocks spawn at row 8. Each turn finds same-coloured groups in
 * DESTROY, then chains bomb, wiper and void effects through DELAYED_DESTROY and waits in
 * DESTROY_ANIM. Blocks then settle one row per step in FALLING and queued blocks are added one at
 * a time in SPAWNING, with each spawn followed by another fall. READY closes the turn with score
 * popups, the danger level and a save. Player moves (slide, rotate, swap) copy contents between
 * the existing Cell objects and never replace them, and the counters on this class and on game
 * carry state between frames.
 */
using UnityEngine;

namespace Ralvelia {
	public class Grid {		
		public static Vector2 GRID_CENTER = Vector2.zero;
		public RGame game;
		
		public bool[] cell_incoming = new bool[MAX_COLUMNS];
		public const int MAX_COLUMNS = 5;
		public const int MAX_ROWS = 9;
		/// <summary>
		/// Indexed [column, row]. The constructor creates every Cell once; from then on falling,
		/// rotating and swapping all move contents with Cell.Copy, so references to a Cell object
		/// stay valid.
		/// </summary>
		public Cell [,] cells = new Cell[MAX_COLUMNS, MAX_ROWS];
		/// <summary>
		/// Starting in DESTROY means the first Update looks for matches on whatever the board holds
		/// before anything falls or spawns.
		/// </summary>
		public GridState grid_state = GridState.DESTROY;
		public GridState next_state = GridState.FALLING;
		/// <summary>
		/// Number of blocks still to add. SPAWNING takes one off per block, the low-board boost
		/// adds one, and DestroyCellsTouching raises it so every queued bomb and wiper has a spawn
		/// to land on.
		/// </summary>
		public int spawn_count = 0;
		
		/// <summary>
		/// Blocks destroyed since the last READY. Update folds destroy_count into it at the start
		/// of each frame, READY reports it and then zeroes it.
		/// </summary>
		public int last_ready_destroy_count = 0;
		public int prev_score = 0;
		public float falling_speed = 0;
		public float falling_amt = 0;
		/// <summary>
		/// Starting fall speed used after each spawn; it grows by 0.03 per spawn and READY resets
		/// it to 0, so the third spawn in a turn falls from 0.06.
		/// </summary>
		public float next_fall_speed_start = 0;
		/// <summary>
		/// The READY branch does its work only while this is true and then clears it; Start and
		/// StartTutorial set it.
		/// </summary>
		public bool first_ready_frame;
		public bool ignore_destroy_count;
		/// <summary>
		/// Counted down by RGame.FRAMETIME_RATIO per Update; DESTROY and SPAWNING wait while it is
		/// above 0, and each non-last-gasp spawn sets it to 10.
		/// </summary>
		public float spawn_delay = 0;
		/// <summary>
		/// Countdown for the DELAYED_DESTROY and DESTROY_ANIM states, sized from how many cells
		/// were just destroyed.
		/// </summary>
		public float destroy_frames;
		/// <summary>
		/// Set when a spawn finds every column full. The next destroy pass is then the last chance
		/// to clear room, and a second full-board spawn sets game.game_lost.
		/// </summary>
		public bool last_gasp = false;
		/// <summary>
		/// Highest destroy total that has already advanced the tutorial, so the panic step fires
		/// again only for a larger total.
		/// </summary>
		public int lrdc_tutorial_short = 0;
		public int tallest_combined = 0;
		public const float RENDER_SIZE = 72;
		
		// Temp Values
		public int live_cells;
		/// <summary>
		/// Both are zeroed at the top of every Update; destroy_offset staggers destruction by 4
		/// frames per cell and destroy_count feeds the next frame's last_ready_destroy_count.
		/// </summary>
		public int destroy_offset;
		public int destroy_count;
		/// <summary>
		/// Spawns left before the next block comes in as GRAY; refilled by SetSpawnsTilGray.
		/// </summary>
		public int spawns_til_gray = 0;
		/// <summary>
		/// Queued special blocks: groups of 8 or 9 add a bomb and groups of 10 or more add a wiper,
		/// and AddNewBlock spends them on later spawns.
		/// </summary>
		public int bomb_count = 0;
		public int wiper_count = 0;
		/// <summary>
		/// Groups of 6 or more found this turn; READY zeroes it.
		/// </summary>
		public int combo_count = 0;
		/// <summary>
		/// streak_active records a match during the turn; READY turns it into streak_count, which
		/// counts consecutive turns with a match and drops to 0 after a turn without one.
		/// </summary>
		public int streak_count = 0;
		public bool streak_active = false;
		/// <summary>
		/// Group size while CountConnectedCells runs; DestroyCellsTouching resets it before each
		/// flood fill.
		/// </summary>
		public int touch_count;
		public int[] tallest_cell = new int[MAX_COLUMNS];
		
		public Grid(RGame g) {
			game = g;
			for(int x = 0; x < MAX_COLUMNS; x++) 
				for(int y = 0; y < MAX_ROWS; y++)
					cells[x, y] = new Cell(game);
		}
		
		/// <summary>
		/// Unflags incoming columns and calls Destroy(false, false) on all 45 cells; the Cell
		/// objects themselves stay in place.
		/// </summary>
		public void Clear() {
			for(int col = 0; col < MAX_COLUMNS; col++)
				cell_incoming[col] = false;
			for(int x = 0; x < MAX_COLUMNS; x++) 
				for(int y = 0; y < MAX_ROWS; y++) 
					cells[x, y].Destroy(false, false);
		}
		
		/// <summary>
		/// Prepares a new game: the first gray countdown uses the current game_score, and 17 blocks
		/// are queued to spawn.
		/// </summary>
		public void Start() {
			SetSpawnsTilGray();
			spawn_count = 17;
			next_fall_speed_start = 0f;
			first_ready_frame = true;
			last_gasp = false;
		}
		
		/// <summary>
		/// Lays out a fixed three-row board for the tutorial instead of spawning at random, placing
		/// each cell directly at its screen position.
		/// </summary>
		public void StartTutorial() {
			float cell_size = RENDER_SIZE;
			// With RENDER_SIZE 72 this is (-144, 288), so columns sit at x = -144, -72, 0, 72, 144
			// and rows 0 to 2 at y = 288, 216, 144.
			Vector2 new_pos = Vector2.right * cell_size * 4 * -0.5F + Vector2.up * cell_size * 4 * 2 * 0.5F;
			SetSpawnsTilGray();
	        for(int x = 0; x < MAX_COLUMNS; x++) {
	        	for(int y = 0; y < 3; y++) {
	                Vector2 temp_pos;
	                cells[x, y].type = CellType.NORMAL;
	                // Rows 1 and 2 alternate c_idx 0 and 1 by column parity; the bottom row reads
	                // 2, 0, 0, 0, 2.
	                if(y != 0)
	                	cells[x, y].c_idx = x % 2;
	                else {
	                	switch(x) {
	                	case 0: cells[x, y].c_idx = 2; break;
	                	case 1: cells[x, y].c_idx = 0; break;
	                	case 2: cells[x, y].c_idx = 0; break;
	                	case 3: cells[x, y].c_idx = 0; break;
	                	case 4: cells[x, y].c_idx = 2; break;
	                	}
	                }
	                temp_pos.x = new_pos.x + cell_size * x;
	                temp_pos.y = new_pos.y - cell_size * y;
	                cells[x, y].pos = temp_pos;
	                cells[x, y].PlaySpawnEffect();
	                cells[x, y].anim_amt1 = 0;
	                cells[x, y].anim_amt2 = 0;
	            }
	        }
			next_fall_speed_start = 0f;
			first_ready_frame = true;
		}
		
		/// <summary>
		/// Plays a DELAYED_DESTROY effect on every non-empty cell flagged delayed_destroy whose
		/// destroy_frames has run out, so cells already counting down get no second effect.
		/// </summary>
		public void DelayedDestroyEffect() {
			int count = 0;
			for(int x = 0; x < MAX_COLUMNS; x++) 
				for(int y = 0; y < MAX_ROWS; y++)
					if(cells[x, y].delayed_destroy && cells[x, y].type != CellType.EMPTY && cells[x, y].destroy_frames <= 0) {
						float hue = game.cp.block_hue[cells[x, y].c_idx];
						game.CreateMSP(MSPType.DELAYED_DESTROY, cells[x, y].pos, hue);
						count++;
					}
		}
		
		/// <summary>
		/// Plays a wiper effect, tinted with the given hue, on each flagged non-empty cell of
		/// colour c_idx except the wipers themselves.
		/// </summary>
		public void CreateWiperMSPs(int c_idx, float hue) {
			int count = 0;
			for(int x = 0; x < MAX_COLUMNS; x++) 
				for(int y = 0; y < MAX_ROWS; y++)
					if(cells[x, y].delayed_destroy && cells[x, y].type != CellType.EMPTY && cells[x, y].type != CellType.WIPER && cells[x, y].c_idx == c_idx) {
						game.CreateMSP(MSPType.WIPER_DESTROY, cells[x, y].pos, hue);
						count++;
					}
		}
		
		/// <summary>
		/// Called once per frame. It advances game_time, applies wobble and pending destruction
		/// through UpdateLiveCells, then runs one step of the grid state machine.
		/// </summary>
		public void Update() {
			game.game_time += RGame.FRAMETIME_ACTUAL;
			// destroy_count from the previous frame is folded in here before being zeroed, so a
			// destroy pass is counted one frame later.
			last_ready_destroy_count += destroy_count;
			destroy_offset = 0;
			destroy_count = 0;
			UpdateLiveCells();
			// Advances the tutorial one step when more than 20 blocks have been destroyed in one
			// turn during the early tutorial states.
			if(last_ready_destroy_count > 20 && game.tutorial_state <= TutorialState.GRAY_BLOCKS && last_ready_destroy_count > lrdc_tutorial_short) {
				lrdc_tutorial_short = last_ready_destroy_count;
				game.AnalyticsEvent1("tutorial_panic", "step", game.tutorial_state.ToString());
				game.tutorial_state++;
			}
			switch(grid_state) {
			// Blocks fall one row per column each time falling_amt reaches 1. With
			// RGame.FRAMETIME_RATIO at 1, speed grows by 0.015 per frame up to 0.5, and at 0.5 a
			// drop happens every second frame.
			case GridState.FALLING:
				bool did_fall = false;
				// INCREASE/DECREASE SPAWN DELAY here:
				spawn_delay -= 1 * RGame.FRAMETIME_RATIO;
				falling_speed += 0.015F * RGame.FRAMETIME_RATIO;
				falling_speed = Mathf.Min(0.5F, falling_speed);
				falling_amt += falling_speed * RGame.FRAMETIME_RATIO;
				if(falling_amt >= 1) {
					for(int col = 0; col < MAX_COLUMNS; col++) {
						if(DropBlocks(col))
							did_fall = true;
					}
					// Subtracting 1 instead of zeroing keeps the leftover fraction for the next
					// drop.
					falling_amt--;
					if(!did_fall) {
						// Did not fall, so queue up a spawn or change states
						int min_height = GetMinHeight();
						int total_count = GetTotalCount();
						// When nothing is queued, one extra spawn is added if some column holds
						// fewer than 2 blocks or the board holds fewer than 15.
						if(spawn_count <= 0) {
							if(min_height < 2 || (total_count < 15)) // Boost spawns for low height or low total count
								spawn_count++;
						}
						// A queue exactly equal to game.SPAWN_COUNT goes to DESTROY first rather
						// than straight to SPAWNING.
						if(spawn_count > 0 && spawn_count != game.SPAWN_COUNT)
							grid_state = GridState.SPAWNING;
						else
							grid_state = GridState.DESTROY;
						// falling_amt of 1 makes the first frame of the next fall drop at once.
						falling_amt = 1;
						falling_speed = next_fall_speed_start;
						ResetDropping();
					}
					else {
						if(spawn_count > 0 && falling_amt == 1) {
							Debug.Log ("Didn't drop anything even though we still have stuff to spawn");
						}
					}
				}
				break;
			// A match found here moves to DELAYED_DESTROY. Otherwise, once spawn_delay runs out,
			// the state becomes SPAWNING if blocks are queued or READY if not.
			case GridState.DESTROY:
				if(DestroyCellsTouching()) {
					spawn_delay -= 1 * RGame.FRAMETIME_RATIO;
					grid_state = GridState.DELAYED_DESTROY;
					// Longer for bigger clears: 3 destroyed cells give 10 + 12 = 22 frames at a
					// ratio of 1.
					destroy_frames = 10 + destroy_count * 4;
					DelayedDestroyEffect();
					// Any match after a full-board spawn clears last_gasp and shows the save
					// popup.
					if(last_gasp) {
						game.audio.PlayCue((int)SoundEffect.sweep4, 0.5F, 0.5F);
						game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(RGame.SCREEN_CENTER, UIManager.SORT_HIGH3, UIElementType.POPUP_SMALL, "SAVED!", "THAT WAS CLOSE", 2, 0);
						last_gasp = false;
					}
				}
				else {
					if(spawn_delay > 0) {
						spawn_delay -= 1 * RGame.FRAMETIME_RATIO;
					}
					else {
						int min_height = GetMinHeight();
						int total_count = GetTotalCount();
						if(spawn_count <= 0) {
							if(min_height < 2 || (total_count < 15))  // Boost spawns for low height or low total count
								spawn_count++;
						}
						if(spawn_count > 0)
							grid_state = GridState.SPAWNING;
						else
							grid_state = GridState.READY;
					}
				}
				break;
			// Waits out destroy_frames, then starts a fresh fall from speed 0 with falling_amt 1
			// so the first drop happens at once.
			case GridState.DESTROY_ANIM:
				destroy_frames -= 1 * RGame.FRAMETIME_RATIO;
				if(destroy_frames <= 0)	{
					grid_state = GridState.FALLING;
					falling_amt = 1;
					falling_speed = 0;
				}
				ResetDropping(); // because the first drop gets cleared when destroying
				break;
			// After each countdown, cells flagged by bombs, wipers and voids are destroyed. Any
			// that are destroyed can flag more, so the state repeats with a new wait until a pass
			// destroys nothing.
			case GridState.DELAYED_DESTROY:
				destroy_frames -= 1 * RGame.FRAMETIME_RATIO;
				if(destroy_frames <= 0)	{
					game.helper_bomb_used = false;
					if(DestroyDelayedCells()) {
						grid_state = GridState.DELAYED_DESTROY;
						// Added to the leftover (zero or negative) countdown, so 2 cells give 5 +
						// 8 = 13 more frames minus any overshoot.
						destroy_frames += 5 + destroy_count * 4;
						DelayedDestroyEffect();
					}
					else {
						destroy_frames += 10;
						grid_state = GridState.DESTROY_ANIM;
					}
				}
				break;
			// Adds one queued block per visit and then returns to FALLING so it settles before the
			// next spawn.
			case GridState.SPAWNING:
				if(spawn_delay > 0) {
					spawn_delay -= 1 * RGame.FRAMETIME_RATIO;					
				}
				else {
					if(spawn_count > 0) {
						// INCREASE NEXT SPAWN DELAY here:
						spawn_count--;
						// When every column is full this sets last_gasp (or game_lost) and changes
						// grid_state, which is why the fall setup and the FALLING state below are
						// skipped while last_gasp is set.
						SpawnInLowestColumn();
						if(!last_gasp) {
							falling_amt = 1;
							falling_speed = next_fall_speed_start;
							next_fall_speed_start += 0.03F;
							spawn_delay = 10;
						}
					}				
					if(!last_gasp)
						grid_state = GridState.FALLING;
				}
				break;
			// End of turn. Everything inside runs once per first_ready_frame.
			case GridState.READY:
				if(first_ready_frame) {
					if(last_ready_destroy_count > 0) {
						game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIScore(Vector2.zero, UIManager.SORT_HIGH3, UIElementType.POPUP_SCORE, "+" + last_ready_destroy_count, " BLOCKS", 3);
						if(!ignore_destroy_count) {
							// Score gained since the previous READY, which prev_score records
							// below.
							int amt = game.game_score - prev_score;
							game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(Vector2.zero, UIManager.SORT_HIGH3, UIElementType.POPUP_SCORE2, "+" + amt.ToString() + " TOTAL", 3.5F);
						}
					}
					game.score_slot = 0;
					prev_score = game.game_score;
					// Clears of 15 or more raise the sound pitch by 0.01 per block and show a
					// larger popup that stays 0.02 seconds longer per block.
					if(last_ready_destroy_count >= 15 && !ignore_destroy_count) {
						game.audio.PlayCue((int)SoundEffect.swype1, 0.3F + last_ready_destroy_count * 0.01F, 0.2F);
						game.achievements.AchieveMax((int)AchieveType.BIG_DROP, last_ready_destroy_count);
						game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(RGame.SCREEN_CENTER, UIManager.SORT_HIGH2, UIElementType.POPUP_SMALL, game.GetGoodString(last_ready_destroy_count) + "!", last_ready_destroy_count + " BLOCKS DESTROYED", 2 + last_ready_destroy_count * 0.02F, 0);
					}
					// The first clear in the MATCH tutorial step moves on to the drop tutorial and
					// shows three hints.
					if(game.tutorial_state == TutorialState.MATCH && last_ready_destroy_count > 0) {
						game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(RGame.SCREEN_CENTER, UIManager.SORT_HIGH2, UIElementType.POPUP_SMALL, "NICE JOB!", "BLOCK DROPS ACTIVATED", 3, 0);
						game.tutorial_state = TutorialState.DROP_3_COLORS1;
						game.AnalyticsEvent1("tutorial_play", "step", 1);
						game.ui_tut_idx[0] = game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElementDelayed(Vector2.up * -170, UIManager.SORT_HIGH3, UIElementType.POPUP_TUTORIAL, "JUST REMEMBER:", -3);
						game.ui_tut_idx[1] = game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElementDelayed(Vector2.up * -130, UIManager.SORT_HIGH3, UIElementType.POPUP_TUTORIAL, "SWIPE LEFT/RIGHT (NOT UP/DOWN)", -4);
						game.ui_tut_idx[2] = game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElementDelayed(Vector2.up * -90, UIManager.SORT_HIGH3, UIElementType.POPUP_TUTORIAL, "CONNECT 6 OR MORE BLOCKS", -5);
						game.ui_manager[(int)UILayerTypes.OVERLAY].ui_element[game.ui_tut_idx[0]].death_timer = 20;
						game.ui_manager[(int)UILayerTypes.OVERLAY].ui_element[game.ui_tut_idx[1]].death_timer = 21;
						game.ui_manager[(int)UILayerTypes.OVERLAY].ui_element[game.ui_tut_idx[2]].death_timer = 22;
					}
					// Per-turn values reset so the next turn starts at base pitch, speed, combo
					// bonus and combo count.
					game.spawn_pitch = 0f;
					game.destroy_pitch = 0f;
					ignore_destroy_count = false;
					last_ready_destroy_count = 0;
					first_ready_frame = false;
					falling_speed = 0;
					game.achievements.AchieveMax((int)AchieveType.HIGH_SCORE, game.game_score);
					next_fall_speed_start = 0;
					falling_speed = next_fall_speed_start;
					combo_count = 0;
					game.helper_bomb_used = false;
					game.combo_bonus = 0;
					// The number of empty cells: 45 minus the blocks present. With SPAWN_COUNT 8,
					// 1 empty cell gives danger level 2 and 5 empty cells give level 1.
					int empty_count = (MAX_COLUMNS * MAX_ROWS) - GetTotalCount();
					// Level 2 fires at 0, at most 1 and at most 2 empty cells for counts 7, 8 and
					// 9, count 6 never reaches level 2, and any other count leaves danger_level
					// unchanged.
					switch(game.SPAWN_COUNT) {
					case 6:
						if(empty_count < game.SPAWN_COUNT) {
							// PlayDangerSound compares against the old game.danger_level, so it
							// must run before the new level is stored.
							PlayDangerSound(1);
							game.danger_level = 1;
						}
						else
							game.danger_level = 0;
						break;
					case 7:
						if(empty_count == 0) {
							PlayDangerSound(2);
							game.danger_level = 2;
						}
						else if(empty_count < game.SPAWN_COUNT) {
							PlayDangerSound(1);
							game.danger_level = 1;
						}
						else
							game.danger_level = 0;
						break;
					case 8:
						if(empty_count <= 1) {
							PlayDangerSound(2);
							game.danger_level = 2;
						}
						else if(empty_count < game.SPAWN_COUNT) {
							PlayDangerSound(1);
							game.danger_level = 1;
						}
						else
							game.danger_level = 0;
						break;
					case 9:
						if(empty_count <= 2) {
							PlayDangerSound(2);
							game.danger_level = 2;
						}
						else if(empty_count < game.SPAWN_COUNT) {
							PlayDangerSound(1);
							game.danger_level = 1;
						}
						else
							game.danger_level = 0;
						break;
					}
					// A turn with a match extends the streak and a turn without one resets it;
					// streak_active is cleared here for the next turn.
					if(streak_active) {
						streak_active = false;
						streak_count++;
					}
					else
						streak_count = 0;
					// Saved only at READY, when no falling or destruction is in progress.
					game.SaveGridSaveData(game.grid_save_main);
				}
				break;
			}
		}
		
		/// <summary>
		/// Volume is 0.7 × 0.7 = 0.49 when the level holds or drops and 0.7 when it rises; level 2
		/// adds a third cue.
		/// </summary>
		public void PlayDangerSound(int new_level) {
			float danger_vol = 0.7F;
			if(new_level > game.danger_level)
				danger_vol = 1F;
			game.audio.PlayCue((int)SoundEffect.ui_toggle1, 0.7F * danger_vol, 0.1F);
			game.audio.PlayCue((int)SoundEffect.ui_hit2, 0.7F * danger_vol, 0.1F);
			if(new_level == 2)
				game.audio.PlayCue((int)SoundEffect.swype_hit1, 0.7F * danger_vol, 0.1F);
		}
		                      
		/// <summary>
		/// Uses block counts rather than top positions; an empty column gives 0 and a full board
		/// gives 9.
		/// </summary>
		public int GetMinHeight() {
			int min_height = Grid.MAX_ROWS;
			for(int column = 0; column < Grid.MAX_COLUMNS; column++)
				min_height = Mathf.Min(min_height, GetColumnCount(column));
			return min_height;
		}

		public int GetTotalCount() {
			int total_count = 0;
			for(int column = 0; column < Grid.MAX_COLUMNS; column++) 
				total_count += GetColumnCount(column);
			return total_count;
		}
		
		/// <summary>
		/// Tests whether any cell of the 2×2 block with (col, row) at its lower left is filled; col
		/// must be at most 3 and row at most 7, or the col + 1 and row + 1 reads go out of range.
		/// </summary>
		public bool HasAnyBlocksCorner(int col, int row) {
			if(cells[col, row].type != CellType.EMPTY)
				return true;
			else if(cells[col + 1, row].type != CellType.EMPTY)
				return true;
			else if(cells[col, row + 1].type != CellType.EMPTY)
				return true;
			else if(cells[col + 1, row + 1].type != CellType.EMPTY)
				return true;
			return false;
		}
		
		/// <summary>
		/// Each call refills the lowest column, so on a level board 5 calls put one block in every
		/// column.
		/// </summary>
		public void SpawnARow(int spawn_count = 5) {
			for(int col = 0; col < spawn_count; col++)
				SpawnInLowestColumn();
		}
		
		/// <summary>
		/// Clears the dropping flag on every cell so no landing effect plays from an earlier fall.
		/// </summary>
		public void ResetDropping() {
                for(int col = 0; col < MAX_COLUMNS; col++) 
                    for(int row = 0; row < MAX_ROWS; row++) 
                        if(cells[col, row].dropping)
                            cells[col, row].dropping	= false;
		}
		
		/// <summary>
		/// Spawns into a random column among those holding the fewest blocks. Returns true when a
		/// block was placed and false when every column is full.
		/// </summary>
		public bool SpawnInLowestColumn() {
			bool[] available_col;
			int min_height = MAX_ROWS;
			available_col = new bool[MAX_COLUMNS];
			for(int col = 0; col < MAX_COLUMNS; col++) {
				int height = GetColumnCount(col);
				if(height < min_height)
					min_height = height;
			}
			// min_height below MAX_ROWS means at least one column has room.
			if(min_height < MAX_ROWS) {
				int available_col_count = 0;
				for(int col = 0; col < MAX_COLUMNS; col++) {
					int height = GetColumnCount(col);
					if(height == min_height) {
						available_col_count++;
						available_col[col] = true;
					}
				}
				// Random.Range with ints excludes the upper bound, giving 0 to count − 1. With the
				// lowest columns at 1 and 3 and a roll of 1, column 1 takes it to 0 and column 3
				// takes it to −1, so column 3 gets the block.
				int randomized_col_remainder = Random.Range(0, available_col_count);
				for(int col = 0; col < MAX_COLUMNS; col++) {
					int height = GetColumnCount(col);
					if(height == min_height) {
						randomized_col_remainder--;
						if(randomized_col_remainder < 0) {
							SpawnABlock(col);
							return true;
						}
					}
				}
				// This shouldn't happen
				return false;
			}
			else {
				// A second full-board spawn in a row ends the game.
				if(last_gasp) {
					spawn_count = 0;
					grid_state = GridState.DELAYED_DESTROY;
					game.game_lost = true;
					last_gasp = false;
					Debug.Log("Nowhere left to spawn: Game Over");
				}
				else {					
					// Gives back the spawn SPAWNING already took off and sends the board to
					// DESTROY for one more chance to clear room.
					spawn_count++;
					last_gasp = true;
					grid_state = GridState.DESTROY;
					Debug.Log("Nowhere left to spawn: Try to save it with X spawns remaining: " + spawn_count);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Queues wobble on rows 4 to 8 that grows toward the top, from 100 at row 4 to 500 at row
		/// 8.
		/// </summary>
		public void HighlightTopRow() {
			for(int col = 0; col < MAX_COLUMNS; col++) {
				cells[col, 8].delayed_wobble += 500;
				cells[col, 7].delayed_wobble += 400;
				cells[col, 6].delayed_wobble += 300;
				cells[col, 5].delayed_wobble += 200;
				cells[col, 4].delayed_wobble += 100;
			}
		}
		
		/// <summary>
		/// Index of the first empty row among rows 0 to 7; when those eight are all filled it
		/// returns MAX_ROWS without looking at row 8.
		/// </summary>
		public int GetColumnHeight(int col) {
			for(int row = 0; row < 8; row++) {
				if(cells[col, row].type == CellType.EMPTY)
					return row;
			}			
			return MAX_ROWS;
		}
		
		public int GetColumnCount(int col) {
			int count = 0;
			for(int row = 0; row < MAX_ROWS; row++) {
				if(cells[col, row].type != CellType.EMPTY)
					count++;
			}
			return count;
		}
		
		/// <summary>
		/// New blocks always appear in the top row, 8.
		/// </summary>
		public void SpawnABlock(int col) {
			AddNewBlock(col, 8);
		}
		
		/// <summary>
		/// Scans bottom-up and moves each block with an empty cell below it down one row. A block
		/// moved into a row is not moved again in the same call, so every gap closes by one row per
		/// call.
		/// </summary>
		public bool DropBlocks(int col) {
			bool did_fall = false;
			for(int row = 0; row < 8; row++) {
				if(cells[col, row].type == CellType.EMPTY)	{
					// The moved block is flagged dropping so its landing can play effects later.
					if(cells[col, row + 1].type != CellType.EMPTY) {
						cells[col, row].Copy(cells[col, row + 1]);
						cells[col, row + 1].Destroy(false, false);
						cells[col, row].dropping = true;
						did_fall = true;
					}
					else {
						MaybeStopDropping(col, row);
					}
				}
				else {
					MaybeStopDropping(col, row);
				}
			}
			return did_fall;
		}
		
		/// <summary>
		/// Plays landing effects only when a dropping cell has come to rest on the floor or on a
		/// filled cell, then clears its dropping flag either way.
		/// </summary>
		public void MaybeStopDropping(int col, int row) {
			if(cells[col, row].dropping) { // Stop dropping plus play any effects needed with the drop bounce
				if(row == 0 || (cells[col, row - 1].type != CellType.EMPTY && cells[col, row].type != CellType.EMPTY)) {
					// Shake strength is the speed squared: 0.25 at the 0.5 cap and 0.01 at 0.1.
					game.camera.PlayShake(CameraShakeType.STANDARD_DROP, falling_speed * falling_speed * 1, false);
					// Wobble scales with speed but is capped near 12 to 13: speed 0.1 gives 4 to
					// 5, while speed 0.5 would give 20 to 25 and is held to the cap.
					float str = Mathf.Min(Random.Range(12f, 13f), falling_speed * Random.Range(40f, 50f)); // min wobble, max wobble based on speed
					cells[col, row].wobble = str;
					WobbleWave(col, row, str * 0.5F);
					cells[col, row].PlayEndDropEffect();
				}
				cells[col, row].dropping = false;
			}
		}
		
		/// <summary>
		/// Queues wobble on the cell below at about full strength and on the left and right
		/// neighbours at 20 to 25 %. UpdateLiveCells applies it and passes half on, so the wave
		/// fades with each hop.
		/// </summary>
		public void WobbleWave(int col, int row, float str) {
			float t_str;
			if(row > 0) {	
				t_str = str * Random.Range(0.9F, 1.1F);
				cells[col, row - 1].delayed_wobble += t_str;
			}
			if(col > 0) {
				t_str = str * Random.Range(0.2F, 0.25F);
				cells[col - 1, row].delayed_wobble += t_str;					
			}
			if(col < MAX_COLUMNS - 1) {
				t_str = str * Random.Range(0.2F, 0.25F);
				cells[col + 1, row].delayed_wobble += t_str;					
			}
		}
		
		/// <summary>
		/// True only when every row of the column is filled.
		/// </summary>
		public bool CannotDrop(int col) {
			for(int row = 0; row < MAX_ROWS; row++) {
				if(cells[col, row].type == CellType.EMPTY)
					return false;
			}
			return true;
		}
		
		/// <summary>
		/// Chooses the type of a newly spawned block and plays its arrival. row must be at least 1,
		/// because the cell below is read to decide whether it landed on something.
		/// </summary>
		public void AddNewBlock(int col, int row) {
			spawns_til_gray--;
			// A due gray outranks a queued wiper, which outranks a queued bomb, and only one is
			// used per spawn.
			if(spawns_til_gray <= 0) {
				cells[col, row].type = CellType.GRAY;
				SetSpawnsTilGray();
				if(game.tutorial_state == TutorialState.GRAY_BLOCKS) {
					game.tutorial_state = TutorialState.DONE;
					game.ui_tut_idx[0] = game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElementDelayed(Vector2.up * -270, UIManager.SORT_HIGH3, UIElementType.POPUP_TUTORIAL, "VOID BLOCKS HAVE NO COLOR", -1);
					game.ui_tut_idx[1] = game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElementDelayed(Vector2.up * -230, UIManager.SORT_HIGH3, UIElementType.POPUP_TUTORIAL, "DESTROYED WHEN 2 CONNECT", -2);
					game.ui_tut_idx[2] = game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElementDelayed(Vector2.up * -190, UIManager.SORT_HIGH3, UIElementType.POPUP_TUTORIAL, "OR REACH BOTTOM ROW", -3);
					game.ui_manager[(int)UILayerTypes.OVERLAY].ui_element[game.ui_tut_idx[0]].death_timer = 12;
					game.ui_manager[(int)UILayerTypes.OVERLAY].ui_element[game.ui_tut_idx[1]].death_timer = 13;
					game.ui_manager[(int)UILayerTypes.OVERLAY].ui_element[game.ui_tut_idx[2]].death_timer = 14;
					game.AnalyticsEvent1("tutorial_play", "step", 5);
				}
			}
			else if(wiper_count > 0) {
				cells[col, row].type = CellType.WIPER;
				wiper_count--;
			}
			else if(bomb_count > 0) {
				cells[col, row].type = CellType.BOMB;
				bomb_count--;
			}
			else
				cells[col, row].type = CellType.NORMAL;
			// Colour is set after the type, so a gray or special block still gets a c_idx that
			// later matching compares.
			cells[col, row].SetNewColor();
			cells[col, row].PlaySpawnEffect();
			cells[col, row].anim_amt1 = 0;
			cells[col, row].anim_amt2 = 0;
			// Spawning onto a filled cell plays the same bounce as a landing drop.
			if(cells[col, row - 1].type != CellType.EMPTY) {
				cells[col, row].wobble = 12f;
				WobbleWave(col, row, 6F);
				cells[col, row].PlayEndDropEffect();
			}
		}
		
		/// <summary>
		/// Higher scores bring grays sooner: a score of 250 gives 60 to 64 spawns (the integer
		/// upper bound is excluded) and 1000 or more gives 40 to 44.
		/// </summary>
		public void SetSpawnsTilGray() {
			int score = game.game_score;
			if(score < 200)
				spawns_til_gray = Random.Range(65, 70);
			else if(score < 400)
				spawns_til_gray = Random.Range(60, 65);
			else if(score < 600)
				spawns_til_gray = Random.Range(55, 60);
			else if(score < 800)
				spawns_til_gray = Random.Range(50, 55);
			else if(score < 1000)
				spawns_til_gray = Random.Range(45, 50);
			else
				spawns_til_gray = Random.Range(40, 45);
		}
		
		public void PickCell(Vector2 pos) {

		}

		/// <summary>
		/// Slides rows row2 and row2 + 1 together by x places; only x and row2 affect the result.
		/// Returns false when the slide wraps to no change.
		/// </summary>
		public bool FinalizeSlide(int col2, int row2, int x, int y) {
			// Adding 15 keeps the modulo non-negative for a negative x, so x of -3 gives 2.
			int total_spots = (x + 15) % MAX_COLUMNS;
			if(total_spots != 0) {
				// Both rows get the same shift, so the 2-row band moves as a unit.
				RotateRow(row2, total_spots);
				RotateRow(row2 + 1, total_spots);
				return true;
			}
			return false;
		}

		/// <summary>
		/// All five cells are copied out before any is written, so a shifted cell never reads a
		/// value already overwritten in this call.
		/// </summary>
		public void RotateRow(int row, int spots) {
			Cell c, c1, c2, c3, c4;
			Cell t;
			t = new Cell(game);
			t.Copy(cells[0, row]);
			Cell t1 = new Cell(game);
			t1.Copy(cells[1, row]);
			Cell t2 = new Cell(game);
			t2.Copy(cells[2, row]);
			Cell t3 = new Cell(game);
			t3.Copy(cells[3, row]);
			Cell t4 = new Cell(game);
			t4.Copy(cells[4, row]);
			// The old contents of column i land in column (i + spots) % 5; with spots 2, column 0
			// goes to column 2 and column 4 goes to column 1.
			c = cells[(spots + 0) % MAX_COLUMNS, row];
			c1 = cells[(spots + 1) % MAX_COLUMNS, row];
			c2 = cells[(spots + 2) % MAX_COLUMNS, row];
			c3 = cells[(spots + 3) % MAX_COLUMNS, row];
			c4 = cells[(spots + 4) % MAX_COLUMNS, row];
			c.Copy(t);
			c1.Copy(t1);
			c2.Copy(t2);
			c3.Copy(t3);
			c4.Copy(t4);
		}
		
		/// <summary>
		/// Flags or unflags the 2×2 block at (col, row); UpdateLiveCells clears rotating on every
		/// filled cell each frame, so the flag lasts until the next Update.
		/// </summary>
		public void MarkCellsRotating(int col, int row, bool rot) {
			Cell c = cells[col, row];
			Cell c1 = cells[col + 1, row];
			Cell c2 = cells[col + 1, row + 1];
			Cell c3 = cells[col, row + 1];
			c.rotating = c1.rotating = c2.rotating = c3.rotating = rot;
		}
						
		/// <summary>
		/// Turns the 2×2 block with (col2, row2) at its lower left by x quarter steps. On success
		/// it advances the drop tutorial and plays effects; otherwise it only wobbles the block.
		/// </summary>
		public bool FinalizeRotate(int col2, int row2, int x, int y) {
			Cell c;
			Cell c1;
			Cell c2;
			Cell c3;
			Cell t;
			// Adding 16 keeps the modulo non-negative: x of −1 gives 3, x of 4 gives 0 (no turn).
			int spots = (x + 16) % 4;
			if(spots != 0) {
				t = new Cell(game);
				c = cells[col2, row2];
				c1 = cells[col2 + 1, row2];
				c2 = cells[col2 + 1, row2 + 1];
				c3 = cells[col2, row2 + 1];
				c.delayed_wobble += 20;
				c1.delayed_wobble += 20;
				c2.delayed_wobble += 20;
				c3.delayed_wobble += 20;
				switch(spots) {
				// Corners run c, c1, c2, c3 around the block; one step moves each content to the
				// next corner, so c's content goes to c1 and c3's to c.
				case 1: {
					t.Copy(c3);
					c3.Copy(c2);
					c2.Copy(c1);
					c1.Copy(c);
					c.Copy(t);
					break;
				}
				// Half turn: c swaps with c2 and c1 swaps with c3, reusing the one temp cell.
				case 2: {
					t.Copy(c3);
					c3.Copy(c1);
					c1.Copy(t);
					t.Copy(c2);
					c2.Copy(c);
					c.Copy(t);
					break;
				}
				// The reverse of one step: c1's content goes to c and c's goes to c3.
				case 3: {
					t.Copy(c);
					c.Copy(c1);
					c1.Copy(c2);
					c2.Copy(c3);
					c3.Copy(t);
					break;
				}
				}
				c.PlayFinalizeEffect();
				c1.PlayFinalizeEffect();
				c2.PlayFinalizeEffect();
				c3.PlayFinalizeEffect();
				// The burst is drawn at game.last_center in a random hue between the palette's two
				// UI hues.
				Color ball_color = HSBColor.ConvertToColor(Random.Range(game.cp.ui_hue1a, game.cp.ui_hue2a), game.cp.ui_sat_hi, game.cp.ui_bri_hi);
				game.particle_fg.CreateSimple(game.last_center, 39, new Vector2(102.4F, 102.4F), 2F, ball_color, 2.5F, 1.5F);
				
				// Each successful rotate advances the three drop-tutorial steps in turn and then
				// reaches GRAY_BLOCKS.
				switch(game.tutorial_state) {
				case TutorialState.DROP_3_COLORS1:
					game.AnalyticsEvent1("tutorial_play", "step", 2);
					game.tutorial_state = TutorialState.DROP_3_COLORS2;
					break;
				case TutorialState.DROP_3_COLORS2:
					game.AnalyticsEvent1("tutorial_play", "step", 3);
					game.tutorial_state = TutorialState.DROP_3_COLORS3;
					break;
				case TutorialState.DROP_3_COLORS3:
					game.AnalyticsEvent1("tutorial_play", "step", 4);
					game.tutorial_state = TutorialState.GRAY_BLOCKS;
					break;
				}

				game.audio.PlayCue((int)SoundEffect.swype_hit1, 0.5F, 0.2F);
				game.audio.PlayCue((int)SoundEffect.swype_hit1, 0.5F, -0.4F);
				game.audio.PlayCue((int)SoundEffect.ui_touch1, 0.6F, -0.4F);
				game.audio.PlayCue((int)SoundEffect.ui_touch1, 0.6F, 0.2F);
				game.audio.PlayCue((int)SoundEffect.swype3, 0.8F, 0.2F);
				return true;
			}
			else {
				// No turn: the block still wobbles and a softer cue confirms the touch.
				c = cells[col2, row2];
				c1 = cells[col2 + 1, row2];
				c2 = cells[col2 + 1, row2 + 1];
				c3 = cells[col2, row2 + 1];
				c.delayed_wobble += 20;
				c1.delayed_wobble += 20;
				c2.delayed_wobble += 20;
				c3.delayed_wobble += 20;
				// No rotate
				game.audio.PlayCue((int)SoundEffect.ui_touch2, 0.5F, 0);
			}
			return false;
		}
		
		/// <summary>
		/// Moves cells within the 2-wide or 2-tall band at (col2, row2): x of 0 means a vertical
		/// move of y, y of 0 means a horizontal move of x. It returns true whenever x is 0,
		/// whatever y is.
		/// </summary>
		public bool FinalizeSwap(int col2, int row2, int x, int y) {
			// No X touch swapping anymore
			if(x == 0) { // x == 0
				// Vertical
				if(y == 2) { // Swipe UP
					// Swipe of 2 up: rows row2 and row2 + 2 swap, as do row2 + 1 and row2 + 3;
					// row2 must be at most 5.
					SwapDoubleCells(cells[col2, row2], cells[col2, row2 + 1], cells[col2, row2 + 2], cells[col2, row2 + 3]);
					SwapDoubleCells(cells[col2 + 1, row2], cells[col2 + 1, row2 + 1], cells[col2 + 1, row2 + 2], cells[col2 + 1, row2 + 3]);
				}
				else if(y == 1) { // Swipe UP
					// Swipe of 1 up over three rows: each moves up one and the top content wraps
					// to row2.
					SwapTripleCell(cells[col2, row2], cells[col2, row2 + 1], cells[col2, row2 + 2]);
					SwapTripleCell(cells[col2 + 1, row2], cells[col2 + 1, row2 + 1], cells[col2 + 1, row2 + 2]);
				}
				else if(y == -1) { // Swipe DOWN
					// Mirror of the swipe up over rows row2 + 1 down to row2 − 1, so row2 must be
					// at least 1.
					SwapTripleCell(cells[col2, row2 + 1], cells[col2, row2 + 0], cells[col2, row2 - 1]);
					SwapTripleCell(cells[col2 + 1, row2 + 1], cells[col2 + 1, row2 + 0], cells[col2 + 1, row2 - 1]);
				}
				else if(y == -2) { // Swipe DOWN
					SwapDoubleCells(cells[col2, row2 + 1], cells[col2, row2 + 0], cells[col2, row2 - 1], cells[col2, row2 - 2]);
					SwapDoubleCells(cells[col2 + 1, row2 + 1], cells[col2 + 1, row2 + 0], cells[col2 + 1, row2 - 1], cells[col2 + 1, row2 - 2]);
				}
				Debug.Log("VERTICAL SWAP: " + y);
				return true;
			}
			else if(y == 0) {
				// Horizontal
				if(x == -2) { // Swipe LEFT
					// Same swaps as the vertical case, across columns col2 to col2 + 3, for both
					// rows of the band.
					SwapDoubleCells(cells[col2, row2], cells[col2 + 1, row2], cells[col2 + 2, row2], cells[col2 + 3, row2]);
					SwapDoubleCells(cells[col2, row2 + 1], cells[col2 + 1, row2 + 1], cells[col2 + 2, row2 + 1], cells[col2 + 3, row2 + 1]);
				}
				else if(x == -1) { // Swipe LEFT
					SwapTripleCell(cells[col2, row2], cells[col2 + 1, row2], cells[col2 + 2, row2]);
					SwapTripleCell(cells[col2, row2 + 1], cells[col2 + 1, row2 + 1], cells[col2 + 2, row2 + 1]);
				}
				else if(x == 1) { // Swipe RIGHT
					// Runs from col2 + 1 down to col2 − 1, so col2 must be at least 1.
					SwapTripleCell(cells[col2 + 1, row2], cells[col2 + 0, row2], cells[col2 - 1, row2]);
					SwapTripleCell(cells[col2 + 1, row2 + 1], cells[col2 + 0, row2 + 1], cells[col2 - 1, row2 + 1]);
				}
				else if(x == 2) { // Swipe RIGHT
					SwapDoubleCells(cells[col2 + 1, row2], cells[col2 + 0, row2], cells[col2 - 1, row2], cells[col2 - 2, row2]);
					SwapDoubleCells(cells[col2 + 1, row2 + 1], cells[col2 + 0, row2 + 1], cells[col2 - 1, row2 + 1], cells[col2 - 2, row2 + 1]);
				}
				Debug.Log("HORIZONTAL SWAP: " + x);
				return true;
			}
			Debug.Log ("NO SWAPPING");
			return false;
		}
		
		// Swaps c1 with c3 and c2 with c4
		public void SwapDoubleCells(Cell c1, Cell c2, Cell c3, Cell c4) {
			// One temp cell serves both swaps, since each pair is finished before the temp is
			// reused.
			Cell t = new Cell(game);
			t.Copy(c1);
			c1.Copy(c3);
			c3.Copy(t);
			
			t.Copy(c2);
			c2.Copy(c4);
			c4.Copy(t);
		}
		
		// Cycles three cells for a single step swipe
		public void SwapTripleCell(Cell c1, Cell c2, Cell c3) {
			// c1's content moves to c2, c2's to c3, and c3's wraps to c1.
			Cell t = new Cell(game);
			t.Copy(c3);
			
			c3.Copy(c2);
			
			c2.Copy(c1);
			
			c1.Copy(t);
		}
		
		/// <summary>
		/// Compares colour index only; a cell's type, including EMPTY, is not checked.
		/// </summary>
		public bool CellsMatch(Cell c1, Cell c2) {
			if(c1.c_idx == c2.c_idx)
				return true;
			return false;
		}

		/// <summary>
		/// Applies queued wobble, runs down per-cell destroy timers and recounts the filled cells.
		/// Update calls it before the state step so timers advance every frame.
		/// </summary>
		public void UpdateLiveCells() {
			live_cells = 0;
			for(int col = 0; col < Grid.MAX_COLUMNS; col++) {
				for(int row = 0; row < MAX_ROWS; row++) {
					// Dropping cells keep their queued wobble until they land.
					if(cells[col, row].type != CellType.EMPTY && cells[col, row].dropping == false && cells[col, row].delayed_wobble > 0) {
						cells[col, row].wobble += cells[col, row].delayed_wobble;
						// Only pending amounts above 0.5 spread further, which stops the wave;
						// wobble that passes 12 is capped near 13 to 14.
						if(cells[col, row].delayed_wobble > 0.5F) {
							WobbleWave(col, row, cells[col, row].delayed_wobble * 0.5F);	
							if(cells[col, row].wobble > 12)
								cells[col, row].wobble = Mathf.Min(Random.Range(13f, 14f), cells[col, row].wobble);
						}
						cells[col, row].delayed_wobble = 0;
					}
				}
			}
			for(int col = 0; col < Grid.MAX_COLUMNS; col++) {
				for(int row = 0; row < MAX_ROWS; row++) {
					if(cells[col, row].type != CellType.EMPTY) {
						// Any rotating flag lasts only until this pass.
						cells[col, row].rotating = false;
						// Timers set by DestroyInXFrames run down here, and the cell is destroyed
						// when one reaches 0.
						if(cells[col, row].destroy_frames > 0) {
							cells[col, row].destroy_frames -= 1 * RGame.FRAMETIME_RATIO;
							if(cells[col, row].destroy_frames <= 0) {
								cells[col, row].Destroy(true, false);
							}
						}
						live_cells++;
						// Wobble fades by 20 × RGame.FRAMETIME_ACTUAL per frame; dropping cells
						// have it zeroed.
						if(cells[col, row].dropping == false && cells[col, row].wobble > 0) {
							cells[col, row].wobble -= RGame.FRAMETIME_ACTUAL * 20;
						}
						else
							cells[col, row].wobble = 0;
					}
				}
			}
		}
		
		public void MarkAllCellsNotMatched() {
			for(int col = 0; col < MAX_COLUMNS; col++) 
				for(int row = 0; row < MAX_ROWS; row++) 
					cells[col, row].matched = false;
		}
		
		/// <summary>
		/// Scores and destroys each matched cell, giving delays of 0, 4, 8 frames and so on in scan
		/// order; destroy_offset carries over to later calls in the same frame.
		/// </summary>
		public void DestroyAllMatchedCells() {
			for(int col = 0; col < MAX_COLUMNS; col++) {
				for(int row = 0; row < MAX_ROWS; row++) {
					if(cells[col, row].matched == true) {	
						MaybeDelayedDestroy(col, row);
						cells[col, row].DestroyInXFrames(destroy_offset);
						destroy_offset += 4;
						destroy_count++;
					}
				}
			}
		}
		
		/// <summary>
		/// Destroys flagged cells that were not matched and are not empty, with the same 4-frame
		/// stagger. Returns whether any were found so DELAYED_DESTROY knows to repeat.
		/// </summary>
		public bool DestroyDelayedCells() {
			bool was_destroyed = false;
			for(int col = 0; col < MAX_COLUMNS; col++) {
				for(int row = 0; row < MAX_ROWS; row++) {
					if(cells[col, row].delayed_destroy && !cells[col, row].matched && cells[col, row].type != CellType.EMPTY) {
						was_destroyed = true;
						MaybeDelayedDestroy(col, row);
						cells[col, row].DestroyInXFrames(destroy_offset);
						destroy_offset += 4;
						destroy_count++;
					}
				}
			}
			return was_destroyed;
		}
		
		/// <summary>
		/// Scores one destroyed cell by type and flags the cells its effect reaches: +1 normal, +3
		/// bomb, +6 wiper, +11 void.
		/// </summary>
		public void MaybeDelayedDestroy(int c, int r) {
			switch(cells[c, r].type) {
			case CellType.NORMAL:
				game.game_score += 1;
				break;
			case CellType.BOMB:
				// Flags the 3×3 area around the bomb, the bomb included.
				DelayedDestroyAdjacentCells(c, r);
				game.game_score += 3;
				game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIScore(Vector2.zero, UIManager.SORT_HIGH3, UIElementType.POPUP_SCORE, "+2", "BLASTER", 3);
				break;
			case CellType.WIPER:
				// Flags every cell of the wiper's colour plus all four diagonals out to the edges.
				DelayedDestroyColorCells(cells[c, r].c_idx);
				DelayedDestroyDiagonalCells(c, r);
				game.game_score += 6;
				game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIScore(Vector2.zero, UIManager.SORT_HIGH3, UIElementType.POPUP_SCORE, "+5", "DESTROYER", 3);
				break;
			case CellType.GRAY:
				// A void clears its column when a left or right neighbour has c_idx 4, and its row
				// otherwise.
				cells[c, r].up_down = false;
				if(c + 1 < MAX_COLUMNS && cells[c + 1, r].c_idx == 4)
					cells[c, r].up_down = true;
				else if(c - 1 >= 0 && cells[c - 1, r].c_idx == 4)
					cells[c, r].up_down = true;
				if(cells[c, r].up_down)
					DelayedDestroyColumn(c);
				else
					DelayedDestroyRow(r);
				game.game_score += 11;
				game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIScore(Vector2.zero, UIManager.SORT_HIGH3, UIElementType.POPUP_SCORE, "+10", "VOID", 3);
				break;
			}
		}
		
		public void DelayedDestroyAdjacentCells(int col, int row) {
			if(col > 0) {
				if(row > 0) 
					DelayedDestroy(cells[col - 1, row - 1]);
				if(row + 1 < MAX_ROWS)
					DelayedDestroy(cells[col - 1, row + 1]);
				DelayedDestroy(cells[col - 1, row]);
			}
			if(col + 1 < MAX_COLUMNS) {
				if(row > 0) 
					DelayedDestroy(cells[col + 1, row - 1]);
				if(row + 1 < MAX_ROWS)
					DelayedDestroy(cells[col + 1, row + 1]);
				DelayedDestroy(cells[col + 1, row]);
			}
			if(row > 0) 
				DelayedDestroy(cells[col, row - 1]);
			if(row + 1 < MAX_ROWS)
				DelayedDestroy(cells[col, row + 1]);
			DelayedDestroy(cells[col, row]);
		}
		
		/// <summary>
		/// dir −1 starts all four diagonal rays; each recursive call keeps its own direction out to
		/// the edge. From (2, 4) it flags (1, 3), (0, 2), (1, 5), (0, 6), (3, 3), (4, 2), (3, 5)
		/// and (4, 6).
		/// </summary>
		public void DelayedDestroyDiagonalCells(int col, int row, int dir = -1) {
			if(col > 0 && row > 0 && (dir < 0 || dir == 0)) {
				DelayedDestroy(cells[col - 1, row - 1]);
				DelayedDestroyDiagonalCells(col - 1, row - 1, 0);
			}
			if(col > 0 && row + 1 < MAX_ROWS && (dir < 0 || dir == 1)) {
				DelayedDestroy(cells[col - 1, row + 1]);
				DelayedDestroyDiagonalCells(col - 1, row + 1, 1);
			}
			if(col + 1 < MAX_COLUMNS && row > 0 && (dir < 0 || dir == 2)) {
				DelayedDestroy(cells[col + 1, row - 1]);
				DelayedDestroyDiagonalCells(col + 1, row - 1, 2);
			}
			if(col + 1 < MAX_COLUMNS && row + 1 < MAX_ROWS && (dir < 0 || dir == 3)) {
				DelayedDestroy(cells[col + 1, row + 1]);
				DelayedDestroyDiagonalCells(col + 1, row + 1, 3);
			}
		}
		
		/// <summary>
		/// Flags every cell whose c_idx matches; DelayedDestroy skips empty ones.
		/// </summary>
		public void DelayedDestroyColorCells(int c_idx) {
			for(int col = 0; col < MAX_COLUMNS; col++) 
				for(int row = 0; row < MAX_ROWS; row++) 
					if(cells[col, row].c_idx == c_idx)
						DelayedDestroy(cells[col, row]);
		}
		
		public void DelayedDestroyRow(int row) {
			for(int col = 0; col < MAX_COLUMNS; col++)
				DelayedDestroy(cells[col, row]);
		}
		
		public void DelayedDestroyColumn(int col) {
			for(int row = 0; row < MAX_ROWS; row++) 
				DelayedDestroy(cells[col, row]);
		}
		
		/// <summary>
		/// Flags up to count_per_column unflagged filled cells per column. A random row is tried,
		/// then the next two rows with wrap-around, and the attempt repeats if all three fail.
		/// </summary>
		public void DelayedDestroyRandomColumnCells(int count_per_column) {
			for(int col = 0; col < MAX_COLUMNS; col++) {
				int total_count = 0;
				for(int row = 0; row < MAX_ROWS; row++) 
					if(cells[col, row].type != CellType.EMPTY && !cells[col, row].delayed_destroy)
						total_count++;
				// Capping at the column's available cells lets the retry loop end, since that many
				// cells can always be found.
				int real_amt = Mathf.Min(total_count, count_per_column);
				for(int i = 0; i < real_amt; i++) {
					int rand = Random.Range(0, MAX_ROWS);
					bool destroyed = false;
					if(cells[col, rand].type != CellType.EMPTY && !cells[col, rand].delayed_destroy) {
						destroyed = true;
						DelayedDestroy(cells[col, rand]);
					}
					else {
						rand = (rand + 1) % MAX_ROWS;
						if(cells[col, rand].type != CellType.EMPTY && !cells[col, rand].delayed_destroy) {
							destroyed = true;
							DelayedDestroy(cells[col, rand]);
						}
						else {
							rand = (rand + 1) % MAX_ROWS;
							if(cells[col, rand].type != CellType.EMPTY && !cells[col, rand].delayed_destroy) {
								destroyed = true;
								DelayedDestroy(cells[col, rand]);
							}
						}
					}
					if(!destroyed)
						i--;
				}
			}
		}
		
		/// <summary>
		/// Flags a filled cell for destruction unless it is already flagged or its count is 6 or
		/// more, which leaves cells in a large group to the matching pass.
		/// </summary>
		public void DelayedDestroy(Cell c) {
			if(c.type == CellType.EMPTY)
				return;
			if(!c.delayed_destroy && c.count < 6) 
				c.delayed_destroy = true;
		}

		// Quad Matching Destruction
		// XO
		// OO
		public void DestroyMatchedCellsQuad() {
			// Marks every 2×2 block of one colour as matched and does not destroy it; starting
			// columns stop at 3 and rows at 7 so the +1 reads stay on the board.
			MarkAllCellsNotMatched();
			for(int col = 0; col < 4; col++) { // Ignore last column
				for(int row = 0; row < 8; row++) { // Ignore last row
					if(cells[col, row].type != CellType.EMPTY) {
						int matches = 0;
						if(cells[col + 1, row].type != CellType.EMPTY && cells[col + 1, row].c_idx == cells[col, row].c_idx)
							matches++;
						if(cells[col + 1, row + 1].type != CellType.EMPTY && cells[col + 1, row + 1].c_idx == cells[col, row].c_idx)
							matches++;
						if(cells[col, row + 1].type != CellType.EMPTY && cells[col, row + 1].c_idx == cells[col, row].c_idx)
							matches++;
						if(matches == 3) {
							cells[col, row].matched = true;
							cells[col + 1, row].matched = true;
							cells[col + 1, row + 1].matched = true;
							cells[col, row + 1].matched = true;
						}
					}
				}
			}
		}
		
		public void DestroyMatchedCellsStraight() { // Destroy matches of 4 that haven't been marked as matched yet (from forming with a quad shape)
			for(int col = 0; col < 2; col++) { // Ignore last 3 columns
				for(int row = 0; row < MAX_ROWS; row++) {
					if(cells[col, row].type != CellType.EMPTY)
						Match4Across(col, row); // Only left most numbers are checked, may need to match the rest of a horiz/vert line
				}
			}
			for(int col = 0; col < MAX_COLUMNS; col++) { // Don't ignore any columns since we are going vertically
				for(int row = 0; row < MAX_ROWS - 3; row++) { // Ignore last 3 rows
					if(cells[col, row].type != CellType.EMPTY)
						Match4UpDown(col, row); // Only bottom most numbers are checked, may need to match the rest of a horiz/vert line
				}
			}
			DestroyAllMatchedCells();
		}
		
		/// <summary>
		/// Marks four in a row starting at (col, row); col must be at most 1 for col + 3 to fit.
		/// </summary>
		public void Match4Across(int col, int row) {
			int matches = 0;
			int c_idx = cells[col, row].c_idx;
			if(cells[col + 1, row].c_idx == c_idx && cells[col + 1, row].type != CellType.EMPTY)
				matches++;
			if(cells[col + 2, row].c_idx == c_idx && cells[col + 2, row].type != CellType.EMPTY)
				matches++;
			if(cells[col + 3, row].c_idx == c_idx && cells[col + 3, row].type != CellType.EMPTY)
				matches++;
			if(matches == 3) {
				cells[col, row].matched = true;
				cells[col + 1, row].matched = true;
				cells[col + 2, row].matched = true;
				cells[col + 3, row].matched = true;
			}
		}
		
		/// <summary>
		/// Marks four in a column starting at (col, row); row must be at most 5.
		/// </summary>
		public void Match4UpDown(int col, int row) {
			int matches = 0;
			int c_idx = cells[col, row].c_idx;
			if(cells[col, row + 1].c_idx == c_idx && cells[col, row + 1].type != CellType.EMPTY)
				matches++;
			if(cells[col, row + 2].c_idx == c_idx && cells[col, row + 2].type != CellType.EMPTY)
				matches++;
			if(cells[col, row + 3].c_idx == c_idx && cells[col, row + 3].type != CellType.EMPTY)
				matches++;
			if(matches == 3) {
				cells[col, row].matched = true;
				cells[col, row + 1].matched = true;
				cells[col, row + 2].matched = true;
				cells[col, row + 3].matched = true;
			}
		}
		
		// Dig into and count all surrounding cells with the same color value and mark as matched
		public bool DestroyCellsTouching(int goal = 6) {
			// Resets per-cell counters, then flood-fills each untouched filled cell to size its
			// group. Groups of 6 or more score and may queue specials, qualifying cells are
			// marked, and all marked cells are destroyed. Returns whether anything matched.
			for(int c = 0; c < MAX_COLUMNS; c++) {
				for(int r = 0; r < MAX_ROWS; r++) {
					cells[c, r].count = 0;
					cells[c, r].touched = false;
					cells[c, r].matched = false;				
				}			
			}
			for(int c = 0; c < MAX_COLUMNS; c++) {
				for(int r = 0; r < MAX_ROWS; r++) {
					if(cells[c, r].type != CellType.EMPTY && !cells[c, r].touched) {
						touch_count = 0;
						CountConnectedCells(cells[c, r], c, r);
						// Stamps touch_count only on cells whose count is still 0, so earlier
						// groups keep their own sizes.
						MarkConnectedCells();
						// Scoring and specials use a fixed 6, while marking below uses goal.
						if(touch_count >= 6) {
							combo_count++;
							// 10 or more queues a wiper and 8 or 9 queue a bomb.
							if(touch_count >= 10) {
								wiper_count++;
								game.audio.PlayCue((int)SoundEffect.ui_toggle2, 0.6F, 0.2F);
								game.audio.PlayCue((int)SoundEffect.destroy_special1a, 0.6F, 0.25F);
								game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(RGame.SCREEN_CENTER, UIManager.SORT_HIGH1, UIElementType.POPUP_COMBO, "ULTRA-COMBO!!!", "DESTROYER INCOMING", 2, 1);
								game.achievements.AchieveAdd((int)AchieveType.ULTRA_COMBOS);
							}
							else if(touch_count >= 8) {
								bomb_count++;
								game.audio.PlayCue((int)SoundEffect.ui_toggle2, 0.4F, 0.1F);
								game.audio.PlayCue((int)SoundEffect.destroy_special4, 0.55F, 0);
								game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIElement(RGame.SCREEN_CENTER, UIManager.SORT_HIGH1, UIElementType.POPUP_COMBO, "SUPER-COMBO!", "BLASTER INCOMING", 1.5F, 0);
								game.achievements.AchieveAdd((int)AchieveType.SUPER_COMBOS);
							}
							int bonus_score = game.BonusScore(touch_count);
							game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIScore(Vector2.zero, UIManager.SORT_HIGH3, UIElementType.POPUP_SCORE, "+" + bonus_score, "CONNECT " + touch_count, 3);
							game.game_score += bonus_score;
							if(game.combo_bonus > 0)
								game.ui_manager[(int)UILayerTypes.OVERLAY].CreateUIScore(Vector2.zero, UIManager.SORT_HIGH3, UIElementType.POPUP_SCORE, "+" + game.combo_bonus, "COMBO BONUS", 3);
							// The bonus adds 0, 3, 6 and so on for successive groups in a turn;
							// READY resets it.
							game.game_score += game.combo_bonus;
							game.combo_bonus += 3;
						}
					}					
				}
			}
			bool found_match = false;
			for(int c = 0; c < MAX_COLUMNS; c++) {
				for(int r = 0; r < MAX_ROWS; r++) {
					if(cells[c, r].count >= goal) {
						cells[c, r].matched = true;
						found_match = true;
					}
					else if(cells[c, r].type == CellType.GRAY && cells[c, r].count > 1) {
						cells[c, r].matched = true;
						found_match = true;
					}
				}
			}
			for(int c = 0; c < MAX_COLUMNS; c++) {
				// A gray in the bottom row is always cleared.
				if(cells[c, 0].type == CellType.GRAY) {
					cells[c, 0].matched = true;
					found_match = true; // Make sure we really use bottom destroyed void blocks
				}
			}
			streak_active = streak_active || found_match;
			if(found_match) {
				if(game.tutorial_state == TutorialState.MATCH)
					game.FadeTutorials1();
				// Raises the spawn queue to cover every queued special.
				if(wiper_count + bomb_count > spawn_count)
					spawn_count = wiper_count + bomb_count;
			}			
			DestroyAllMatchedCells();
			return found_match;
		}
		
		public void AutoMatchBottomRow() {
			for(int col = 0; col < Grid.MAX_COLUMNS; col++) {
				cells[col, 0].matched = true;
			}			
		}
		
		/// <summary>
		/// Writes the size of the group just filled into its cells; called right after each
		/// CountConnectedCells.
		/// </summary>
		public void MarkConnectedCells() {
			for(int col = 0; col < Grid.MAX_COLUMNS; col++) {
				for(int row = 0; row < MAX_ROWS; row++) {
					if(cells[col, row].touched == true && cells[col, row].count == 0)
						cells[col, row].count = touch_count;
					}
			}
		}
		
		/// <summary>
		/// Depth-first fill over left, right, up and down neighbours with the same c_idx that are
		/// not empty. Each cell is counted once thanks to touched; touch_count must be zeroed
		/// first, and recursion can go as deep as 45.
		/// </summary>
		public void CountConnectedCells(Cell c, int col, int row) {
			if(c.touched == false) {
				c.touched = true;
				touch_count++;
				// LEFT
				int new_col;
				int new_row;
				if(col > 0) {
					new_col = col - 1;
					new_row = row;
					if(cells[new_col, new_row].c_idx == c.c_idx) {
						if(cells[new_col, new_row].type != CellType.EMPTY) {
							CountConnectedCells(cells[new_col, new_row], new_col, new_row);
						}
					}
				}
				// RIGHT
				if(col < 4) {
					new_col = col + 1;
					new_row = row;
					if(cells[new_col, new_row].c_idx == c.c_idx) {
						if(cells[new_col, new_row].type != CellType.EMPTY) {
							CountConnectedCells(cells[new_col, new_row], new_col, new_row);
						}
					}
				}
				// UP
				if(row > 0) {
					new_col = col;
					new_row = row - 1;
					if(cells[new_col, new_row].c_idx == c.c_idx) {
						if(cells[new_col, new_row].type != CellType.EMPTY) {
							CountConnectedCells(cells[new_col, new_row], new_col, new_row);
						}
					}
				}
				// DOWN
				if(row < 8) {
					new_col = col;
					new_row = row + 1;
					if(cells[new_col, new_row].c_idx == c.c_idx) {
						if(cells[new_col, new_row].type != CellType.EMPTY) {
							CountConnectedCells(cells[new_col, new_row], new_col, new_row);
						}
					}
				}
			}
		}
	}
}
