/*
 * Declares enumerations for UI elements, achievements, menu and gameplay states, grid phases,
 * sounds, particle emission, cell kinds and render layers. Values are implicit and start at zero,
 * so each member's number is its position in the list. Several enums end with a NUM, num or NUM_
 * member whose value equals the count of members before it.
 */
using UnityEngine;

namespace Ralvelia{
	public enum UIElementType{
		GRID_CONTROL,
		GAME_UI,
		POPUP_COMBO,
		POPUP_SMALL,
		POPUP_GEMS,
		POPUP_TUTORIAL,
		POPUP_TUTORIAL2,
		BOMB_TRANSFER,
		POPUP_SCORE,
		POPUP_SCORE2,
		PAUSE_MENU,
		MAIN_MENU,
		OPTIONS_MENU,
		MOREINFO_MENU,
		GETMORE_MENU,
		COLOR_MENU,
		BACKGROUND_MENU,
		LEADERBOARD_MENU,
		GAME_OVER,
		MORE_GAMES,
		/// <summary>
		/// Value 20, one past MORE_GAMES at 19.
		/// </summary>
		NUM_UIELEMENT_TYPES
	}
	
	public enum AchieveType{
		GEMS_TOTAL,
		BOMBS_TOTAL,
		REVIVAL_TOTAL,
		GRAY_DESTROYED,
		SUPER_COMBOS,
		ULTRA_COMBOS,
		COLOR_UNLOCKED,
		BG_UNLOCKED,
		PLAYED_DAYS,
		HIGH_SCORE,
		BLOCKS_DESTROYED,
		BIG_DROP,
		/// <summary>
		/// Value 12, one past BIG_DROP at 11.
		/// </summary>
		NUM_ACHIEVEMENTS,
	}
	
	public enum TurnType{
		SMOOTH,
		HYBRID,
		SNAP,
		NUM
	}
	
	public enum BGImage{
		none,
		fade_side1,
		fade_down1,
		fade_up1,
		fade_diagonal2,
		vignette1,
		vignette2,
		/// <summary>
		/// Value 7, and it counts none as a member.
		/// </summary>
		num,
	}
	
	public enum BGType{
		WARP,
		BUBBLES,
		SNOWFALL,
		FILAMENT,
		RAINY,
		GRADIENTS,
		NUM
	}
	
	/// <summary>
	/// Has no trailing count member; DESATURATE, the last member, is 5.
	/// </summary>
	public enum PowerType{
		SCRAMBLE,
		SLOW,
		CHOPPER,
		DESOLO,
		COLOR_BLAST,
		DESATURATE,
	}
	
	/// <summary>
	/// GS_INIT is 0, so it is the default value of an unset GameState.
	/// </summary>
	public enum GameState{
		GS_INIT,
		GS_MAIN_MENU,
		GS_GAMEPLAY,
		GS_GETMORE,
		GS_BACKGROUNDS,
		GS_COLORS,
		GS_OPTIONS,
		GS_TUTORIAL,
		GS_MOREINFO,
		GS_LEADERBOARD,
		GS_GP_GAMEOVER,
		GS_GP_PAUSE
	}
	
	public enum GameSubState{
		SPAWN,
		INTRO,	
		GAMEPLAY,
		FINISHED,
		GAMEOVER_MENU,
		WATCH_DELAY,
		RESTART_DELAY,
		MENU_DELAY
	}
	
	/// <summary>
	/// READY is 0, so a default GridState is ready for input.
	/// </summary>
	public enum GridState{
		READY,			// Ready to recieve input
		FALLING,		// Currently handling some falling cells
		DESTROY,		// Currently evaluating matches, could also result in Game Over
		DESTROY_ANIM,
		DELAYED_DESTROY,
		SPAWNING,
		NUM
	}
	
	public enum TutorialState{
		MATCH,
		DROP_3_COLORS1,
		DROP_3_COLORS2,
		DROP_3_COLORS3,
		GRAY_BLOCKS,
		DONE,
	}
	
	public enum StringOffset{
		LEFT,
		CENTER,
		RIGHT,
		NUM_STRING_OFFSTYPES
	}
	
	/// <summary>
	/// The member none is 0, so a default-initialized SoundEffect is none.
	/// </summary>
	public enum SoundEffect{
		none,
		achievement3,
		destroy1,
		destroy10,
		destroy12,
		destroy13,
		destroy2,
		destroy3,
		destroy3a,
		destroy4,
		destroy5,
		destroy6,
		destroy6a,
		destroy_special1a,
		destroy_special2a,
		destroy_special4,
		destroy_special5,
		difficulty2,
		gameover2,
		spawn2,
		spawn3,
		spawn4,
		spawn5,
		ss_raw12,
		sweep1,
		sweep2,
		sweep3,
		sweep4,
		swype1,
		swype2,
		swype3,
		swype_hit1,
		tmpb667,
		total1,
		total1a,
		total2,
		ui_hit1,
		ui_hit2,
		ui_hit3,
		ui_toggle1,
		ui_toggle2,
		ui_toggle3,
		ui_touch,
		ui_touch1,
		ui_touch2,
		/// <summary>
		/// Value 45, counting none. The other names run in ordinal string order, so destroy10 comes
		/// before destroy2, and inserting a name mid-list renumbers every later member.
		/// </summary>
		num		
	}
	
	public enum IAPStatus{
		NONE,
		ATTEMPT_TO_BUY,
		FAILED,
		SUCCEEDED
	}
	
	public enum MSPType{
		BOMB_DESTROY,
		WIPER_DESTROY,
		DELAYED_DESTROY,
		GRAY_DESTROY,
		NUM
	}
	
	public enum RenderLayers{
		BG,
		BASE,
		BASE_ADD,
		UI,
		NUM_RENDER_LAYERS,
	}
	
	public enum ParticleEmitPattern{
		LINEAR,
		BILINEAR,
		RADIAL,
		RANDOM,
		SWIRL,
		SWIRL_CC,
		RADIAL_IN
	}

	public enum ParticleEmitShape{
		BOX,
		CIRCLE,
		CIRCLE_EDGE,
		LINE,
		CONE,
		NUM
	}
	
	public enum UILayerTypes{
		BACK,
		OVERLAY,
		NUM_LAYER_TYPES
	}
	
	/// <summary>
	/// EMPTY is 0, so a default CellType is EMPTY.
	/// </summary>
	public enum CellType{
		EMPTY,
		NORMAL,

		BOMB,
		WIPER,
		GRAY
	}
	
	public enum RPEData{
		BOX_1,
		FLARE_1,
		SWIRL_1,
		SWIRL_2,
		SWIRL_3,
		PIVOT_1,
		NUM,
	};
}
