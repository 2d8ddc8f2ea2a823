/*
 * Holds the shared constants of the game: the fixed virtual screen size and values derived from
 * it, a global alpha, file extensions, transition durations, and many groups of byte codes for
 * screens, modes, element types, font alignment, button effects, directions, upgrades, enemies,
 * tower slots, bullets and in-game commands. Other classes read these codes from layout data or
 * compare values against them; Obraria.LoadSingleObraria, for one, switches on the element type
 * codes, and Obraria.LoadTextureAtlas uses the atlas info extension. Only ALPHA is mutable, so it
 * is the single piece of run-time state that every reader of this class shares.
 */
using OpenTK.Graphics.ES11;
namespace WormTD
{
	static public class Common
	{
		/// <summary>
		/// Virtual screen size in pixels, 854 by 480. The four derived constants below are computed
		/// from these two as constant expressions, so changing either one updates them as well.
		/// </summary>
		public const int 	WIDTH    = 854;
		public const int 	HEIGHT   = 480;
		/// <summary>
		/// Half sizes: 854 / 2 = 427.0 and 480 / 2 = 240.0, which is the centre point of the
		/// virtual screen.
		/// </summary>
		public const float 	WIDTH_DIV_2 = Common.WIDTH / 2.0f;
		public const float 	HEIGHT_DIV_2 = Common.HEIGHT / 2.0f;
		/// <summary>
		/// Reciprocal scales: 2 / 854 ≈ 0.002342 and 2 / 480 ≈ 0.004167. Multiplying the full width
		/// or the full height by its own factor gives exactly 2.
		/// </summary>
		public const float 	TWO_DIV_WIDTH  = 2.0f / Common.WIDTH;
		public const float 	TWO_DIV_HEIGHT = 2.0f / Common.HEIGHT;
		/// <summary>
		/// Static rather than const, so it can change at run time and every reader sees the current
		/// value. It starts at 1.0.
		/// </summary>
		public static float 	ALPHA  = 1.0f;
		
		public const string 	EXT_SCREEN		= ".scr";
		/// <summary>
		/// File extension for atlas info files. Obraria.LoadTextureAtlas appends it to the texture
		/// base name to choose which info asset to open.
		/// </summary>
		public const string 	EXT_ATL_INFO	= ".inf";
		
		/// <summary>
		/// Durations of the screen transitions. The slide lasts twice as long as the zoom, 0.4
		/// against 0.2.
		/// </summary>
		public const float SCR_TRANS_DUR_ZOOM	= 0.2f;
		public const float SCR_TRANS_DUR_SLIDE	= 0.4f;
		
		/// <summary>
		/// Screen ids, numbered densely from 0 to 3. SCR_STATE_NONE below belongs to a separate
		/// code set that also starts at 0.
		/// </summary>
		public const byte 	SCR_LOGO		= 	0;
		public const byte 	SCR_MAIN_MENU	= 	1;
		public const byte 	SCR_MAP_MENU	= 	2;
		public const byte 	SCR_LEVEL_01	= 	3;
		
		public const byte 	SCR_STATE_NONE	=	0;
		
		public const byte 	GAME_MODE_EASY		= 	0;
		public const byte 	GAME_MODE_NORMAL	=	1;
		public const byte 	GAME_MODE_SURVIVAL	=	2;
		
		public const byte MOVE_TYPE_PINGPONG 	= 0;
		public const byte MOVE_TYPE_LOOP		= 1;
		
		/// <summary>
		/// Element type codes read from layout files. LoadSingleObraria switches on these values to
		/// pick the class to create.
		/// </summary>
		public const byte 	IMV_TYPE_STILL			= 	0;
		public const byte 	IMV_TYPE_MOVE			=	1;
		public const byte 	IMV_TYPE_ANIM			=	2;
		public const byte 	IMV_TYPE_MOVE_ANIM		= 	3;
		
		public const byte 	IMV_TYPE_BUTTON			=	4;
		public const byte 	IMV_TYPE_MSG_BOX		=	5;
		
		public const byte 	IMV_TYPE_TEXT			=	6;
		
		public const byte 	IMV_TYPE_SCRIPT_TEXT		=	7;
		public const byte 	IMV_TYPE_SCRIPT_BUTTON		=	8;
		public const byte 	IMV_TYPE_TEMPLATE_PARENT	=	9;
		public const byte 	IMV_TYPE_TEMPLATE_CHILD		=	10;
		public const byte 	IMV_TYPE_SCRIPT_STILL		=	11;
		public const byte 	IMV_TYPE_LINE				=	12;

		public const byte 	FNT_ALIGN_LEFT 			= 	0;
		public const byte 	FNT_ALIGN_CENTER		=	1;
		public const byte 	FNT_ALIGN_RIGHT			=	2;
		
		/// <summary>
		/// Button effect codes run densely from 0 to 14, and BTN_EFCT_LIMIT at 99 sits well above
		/// all of them.
		/// </summary>
		public const byte 	BTN_EFCT_NONE					=	0;
		public const byte 	BTN_EFCT_CHANGE_SCR_NEXT		=	1;
		public const byte 	BTN_EFCT_CHANGE_SCR_BACK		=	2;
		public const byte 	BTN_EFCT_EXIT_GAME				=	3;
		public const byte 	BTN_EFCT_CHANGE_SCR				=	4;
		public const byte 	BTN_EFCT_DELETE_PROFILE			=	5;
		public const byte 	BTN_EFCT_CHANGE_SCR_EQUAL		=	6;
		public const byte 	BTN_EFCT_SET_UPG_SLCT_IDX		=	7;
		public const byte 	BTN_EFCT_SET_DCT_SLCT_IDX		=	8;
		public const byte 	BTN_EFCT_SET_AWD_SLCT_IDX		=	9;
		public const byte 	BTN_EFCT_UPGRADE_SELECTED_UPG	=	10;
		public const byte 	BTN_EFCT_RESTART_LEVEL			=	11;
		public const byte 	BTN_EFCT_PAUSED					=	12;
		public const byte 	BTN_EFCT_PASS_TO_BACK_BUTTON	=	13;
		public const byte 	BTN_EFCT_KEYBOARD				=	14;
		
		public const byte 	BTN_EFCT_LIMIT		=	99;
		
		public const byte 	IMG_DIRECTION_W	=		0;
		public const byte 	IMG_DIRECTION_S	=		1;
		public const byte 	IMG_DIRECTION_N	=		2;
		public const byte 	IMG_DIRECTION_SW	=	3;
		public const byte 	IMG_DIRECTION_NW	=	4;
		
		/// <summary>
		/// Upgrade codes: 23 of them, from 0 to 22 with no gaps, so they can index an array of 23
		/// entries.
		/// </summary>
		public const byte 	UPG_ARROW_PWR	 		=	0;
		public const byte 	UPG_ARROW_SPD	 		=	1;
		public const byte 	UPG_CANNON_PWR	 		=	2;
		public const byte 	UPG_CANNON_RNG	 		=	3;
		public const byte 	UPG_GLUE_PWR	 		=	4;
		public const byte 	UPG_GLUE_RNG	 		=	5;
		public const byte 	UPG_ARROW_UPG	 		=	6;
		public const byte 	UPG_CANNON_UPG	 		=	7;
		public const byte 	UPG_GLUE_UPG	 		=	8;
		public const byte 	UPG_COST		 		=	9;
		public const byte 	UPG_STEAL_EXP	 		=	10;
		public const byte 	UPG_FIRE_PWR	 		=	11;
		public const byte 	UPG_FIRE_RNG	 		=	12;
		public const byte 	UPG_COIN_SPEED 			=	13;
		public const byte 	UPG_MANA_SPEED 			=	14;
		public const byte 	UPG_FROZEN_PWR  		=	15;
		public const byte 	UPG_FROZEN_RNG  		=	16;
		public const byte 	UPG_SLOT		  		=	17;
		public const byte 	UPG_COIN_START		  	=	18;
		public const byte 	UPG_MANA_START		  	=	19;
		public const byte 	UPG_SHIELD			  	=	20;
		public const byte 	UPG_STEAL_COIN		  	=	21;
		public const byte 	UPG_STEAL_MANA		  	=	22;
		
		/// <summary>
		/// Enemy type codes: 24 of them, from 0 to 23 with no gaps.
		/// </summary>
		public const byte 	ENEMY_TYPE_NORMAL		= 	0;
		public const byte 	ENEMY_TYPE_SCUTER		=	1;
		public const byte 	ENEMY_TYPE_KNIGHT		=	2;
		public const byte 	ENEMY_TYPE_FLIER		=	3;
		public const byte 	ENEMY_TYPE_UMBRELLA		=	4;
		public const byte 	ENEMY_TYPE_MEDIC		=	5;
		public const byte 	ENEMY_TYPE_DRUM			=	6;
		public const byte 	ENEMY_TYPE_RACER		=	7;
		public const byte 	ENEMY_TYPE_GOLD_KNIGHT	=	8;
		public const byte 	ENEMY_TYPE_FIREWORKS	=	9;
		public const byte 	ENEMY_TYPE_RAINCOAT		=	10;
		public const byte 	ENEMY_TYPE_STEALTH		=	11;
		public const byte 	ENEMY_TYPE_TRIBE		=	12;
		public const byte 	ENEMY_TYPE_SMALL		=	13;
		public const byte 	ENEMY_TYPE_SPECIAL		=	14;
		public const byte 	ENEMY_TYPE_CLONE		=	15;
		public const byte 	ENEMY_TYPE_ICE			=	16;
		public const byte 	ENEMY_TYPE_LARGE		=	17;
		public const byte 	ENEMY_TYPE_TWINHEAD		=	18;
		public const byte 	ENEMY_TYPE_TROJAN		=	19;
		public const byte 	ENEMY_TYPE_BUTTERFLY1	=	20;
		public const byte 	ENEMY_TYPE_BUTTERFLY2	=	21;
		public const byte 	ENEMY_TYPE_CYCLOPS		=	22;
		public const byte 	ENEMY_TYPE_GHOST		=	23;
		
		public const byte 	ENEMY_AREA_EFFECT_NONE	=	0;
		public const byte 	ENEMY_AREA_EFFECT_PROTECT	=	1;
		public const byte 	ENEMY_AREA_EFFECT_HEAL		=	2;
		
		/// <summary>
		/// Slot codes 0 and 1 are the locked and empty states. Codes 2 to 8 are the base tower
		/// kinds.
		/// </summary>
		public const byte 	SLOT_TYPE_LOCKED	=	0;
		public const byte 	SLOT_TYPE_EMPTY		=	1;
		public const byte 	SLOT_TYPE_ARROW		=	2;
		public const byte 	SLOT_TYPE_CANNON	=	3;
		public const byte 	SLOT_TYPE_GLUE		=	4;
		public const byte 	SLOT_TYPE_GOLD_MINE	=	5;
		public const byte 	SLOT_TYPE_ALCHEMIST	=	6;
		public const byte	SLOT_TYPE_FIRE		=	7;
		public const byte	SLOT_TYPE_FROST		=	8;
		
		/// <summary>
		/// From here on the codes come in runs of three, in arrow, cannon, glue order. A code minus
		/// the first code of its run therefore gives the same offset in every run: CANNON_2 13 −
		/// ARROW_2 12 = 1, and CANNON_3b 19 − ARROW_3b 18 = 1.
		/// </summary>
		public const byte 	SLOT_TYPE_FIRE_ARROW	=	9;
		public const byte 	SLOT_TYPE_EXPL_CANNON	=	10;
		public const byte 	SLOT_TYPE_POISON_GLUE	=	11;
		
		public const byte 	SLOT_TYPE_ARROW_2		=	12;
		public const byte 	SLOT_TYPE_CANNON_2		=	13;
		public const byte 	SLOT_TYPE_GLUE_2		=	14;
		
		public const byte 	SLOT_TYPE_ARROW_3a		=	15;
		public const byte 	SLOT_TYPE_CANNON_3a		=	16;
		public const byte 	SLOT_TYPE_GLUE_3a		=	17;

		public const byte 	SLOT_TYPE_ARROW_3b		=	18;
		public const byte 	SLOT_TYPE_CANNON_3b		=	19;
		public const byte 	SLOT_TYPE_GLUE_3b		=	20;

		
		/// <summary>
		/// Bullet codes 0 to 2 follow the same arrow, cannon, glue order as the slot runs.
		/// </summary>
		public const byte 	BLT_TYPE_ARROW	=	0;
		public const byte 	BLT_TYPE_CANNON	=	1;
		public const byte 	BLT_TYPE_GLUE	=	2;

		/// <summary>
		/// Command codes start at 100, so they cannot collide with the button effect codes 0 to 14
		/// or with BTN_EFCT_LIMIT at 99.
		/// </summary>
		public const byte 	WTD_CREATE_TOWER	= 100;
		public const byte 	WTD_SELECT_TOWER	= 101;
		public const byte 	WTD_SELL_TOWER		= 102;
		public const byte 	WTD_UPG_TOWER		= 103;
		public const byte 	WTD_NEXT_WAVE		= 104;
		public const byte 	WTD_START_LEVEL		= 105;
		public const byte 	WTD_UPG_DISABLED	= 106;
		
		public const byte 	WTD_TWR_STATE_NONE		= 0;
		public const byte 	WTD_TWR_STATE_SELECT	= 1;
		
		public const byte	WTD_WORM_FRAME_COUNT = 4;
	}
}
