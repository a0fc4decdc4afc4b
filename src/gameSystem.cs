/*
 * Declares only static fields of gameSystem, with no methods. They are fixed-size work buffers for
 * effects, key and touch input and analytics, bit-mask and index tables for keys and controller
 * codes, and many text tables for skills, items, monsters, help pages, options, maps, characters
 * and credits. Because every field is static, one copy is shared by all code that uses gameSystem.
 * An array sized from a variable keeps that length even if the variable is reassigned later.
 * Initializers run once, top to bottom, when the type is first used, so a field that reads a field
 * declared above it sees the finished value, as analytics_option_mem does with
 * opt_chg_chk_tbl.Length. Most text tables come in pairs, an unprefixed Japanese one and an
 * e_-prefixed English one, and every pair checked here lines up entry for entry; the eng_-prefixed
 * tables hold Japanese text with contents of their own.
 */
using System;
using UnityEngine;

public partial class gameSystem {
	/// <summary>
	/// Copied from _KEY_DIR_0 once, when the static initializers run. As a non-const long it can be
	/// reassigned at run time. It has the same 64-bit width as the key masks in key_idx_flg_tbl and
	/// sc_key_tbl, so it can be combined with them without narrowing.
	/// </summary>
	public static long BFIXED = _KEY_DIR_0; 
	/// <summary>
	/// Read by the initializers of sys_touch_on_buff, sys_touch_off_buff and key_reset_buff further
	/// down, so each of those arrays gets 150 slots in its touch dimension. It is not const:
	/// assigning a new value later resizes nothing. A loop bounded by a larger new value would
	/// index past the 150 slots and throw IndexOutOfRangeException.
	/// </summary>
	public static int SYS_TOUCH_MAX = 150;
	/// <summary>
	/// A mutable float that starts at exactly 1.0. Because it is static, every reader sees whatever
	/// value was last assigned to it.
	/// </summary>
	public static float APL_SIZE_PAR = 1;
/// <summary>
/// First of eleven effect work arrays declared together, each with 100 entries. The matching
/// lengths let one slot index from 0 to 99 address all of them at once. The element types set the
/// ranges: the sbyte arrays hold -128 to 127 and the short arrays -32768 to 32767. In the default
/// unchecked context, casting 128 to sbyte stores -128, so a counter kept in an sbyte slot wraps
/// unless it is clamped.
/// </summary>
public static short[] efe_buff_data_efe_file_no = new short[100];
/// <summary>
/// sbyte per slot, so at most 127. All 100 slots start at 0.
/// </summary>
public static sbyte[] efe_buff_data_wait_cnt = new sbyte[100];
/// <summary>
/// sbyte per slot, starting at 0 for every slot.
/// </summary>
public static sbyte[] efe_buff_data_end_flg = new sbyte[100];
public static sbyte[] efe_buff_data_efe_ani_end_idx = new sbyte[100];
public static sbyte[] efe_buff_data_mode = new sbyte[100];
/// <summary>
/// One of the two short arrays among the eleven; per-slot values up to 32767 fit here where the
/// sbyte arrays would overflow.
/// </summary>
public static short[] efe_buff_data_mk_wait = new short[100];
/// <summary>
/// Float per slot, and every slot starts at 0.0 rather than 1.0. A slot read before it is written
/// yields zero.
/// </summary>
public static float[] efe_buff_data_size = new float[100];
/// <summary>
/// Same length of 100 as the efe_buff_data_ arrays, though it carries a different prefix. The
/// shared length keeps one slot index valid across all of them.
/// </summary>
public static short[] all_efe_time = new short[100];
/// <summary>
/// sbyte per slot, one of the 100-entry arrays that share the effect slot index.
/// </summary>
public static sbyte[] efe_ply_mode = new sbyte[100];
/// <summary>
/// Jagged array: the 100 outer rows all start as null. efe_ani_cnt[n][i] throws
/// NullReferenceException until row n has been given its own sbyte array, and each row may have a
/// different length.
/// </summary>
public static sbyte[][] efe_ani_cnt = new sbyte[100][];
/// <summary>
/// Jagged like efe_ani_cnt, with its own 100 null rows. Allocating a row in one of the two arrays
/// does not allocate the matching row in the other; each needs its own assignment.
/// </summary>
public static sbyte[][] efe_ani_idx = new sbyte[100][];
/// <summary>
/// Static int starting at 0; it keeps its value between uses for as long as the type stays loaded.
/// </summary>
public static int code_analytics_value = 0;
/// <summary>
/// Static int starting at 0. Its name ties it to the two analytics_item_req_ arrays below, which
/// share one length, so a count kept here can stay within that length.
/// </summary>
public static int analytics_item_cnt = 0;
/// <summary>
/// Sized by USER_KEY_BUTTON_MAX when the type initializes, exactly like analytics_item_req_val
/// below. Both therefore share one length, and index i in one pairs with index i in the other. A
/// negative size would make the array creation throw OverflowException during type initialization,
/// which surfaces as a TypeInitializationException.
/// </summary>
public static int[] analytics_item_req_idx = new int[USER_KEY_BUTTON_MAX];
/// <summary>
/// Paired slot for slot with analytics_item_req_idx above; both start with every entry 0.
/// </summary>
public static int[] analytics_item_req_val = new int[USER_KEY_BUTTON_MAX];
/// <summary>
/// 64 rows of three strings, indexed 0 to 63. Rows are grouped by their shared first string. The
/// second string is a verb-like value such as "clear", "buy" or "tap_NewGameMode", and the third is
/// a label. Rows 0–5 share "clear", and rows 6–28 share "buy": 22 item labels at 6–27 plus
/// "Restart" at 28. Row 36 is the only row whose third string is string.Empty. Rows 40–63 are
/// option choices, for example row 52 "Boost_1" through row 56 "Boost_MAX".
/// </summary>
public static string[][] analytics_send_str = new string[][]{
			new string[]{"alphaG2_progress","clear","PlayStart"},
			new string[]{"alphaG2_progress","clear","Chapter_1"},
			new string[]{"alphaG2_progress","clear","Chapter_2"},
			new string[]{"alphaG2_progress","clear","Chapter_3"},
			new string[]{"alphaG2_progress","clear","NomalEnd"},
			new string[]{"alphaG2_progress","clear","TrueEnd"},
			new string[]{"alphaG2_kakin","buy","item_HpRing2"},
			new string[]{"alphaG2_kakin","buy","item_EpRing2"},
			new string[]{"alphaG2_kakin","buy","item_StrRing2"},
			new string[]{"alphaG2_kakin","buy","item_VitRing2"},
			new string[]{"alphaG2_kakin","buy","item_MndRing2"},
			new string[]{"alphaG2_kakin","buy","item_SpdRing2"},
			new string[]{"alphaG2_kakin","buy","item_ThiefGlove"},
			new string[]{"alphaG2_kakin","buy","item_HealMatter"},
			new string[]{"alphaG2_kakin","buy","item_EnergiMatter"},
			new string[]{"alphaG2_kakin","buy","item_EtherMatter"},
			new string[]{"alphaG2_kakin","buy","item_HeroPotion"},
			new string[]{"alphaG2_kakin","buy","item_MegaElixir"},
			new string[]{"alphaG2_kakin","buy","item_ComandCharge"},
			new string[]{"alphaG2_kakin","buy","item_StrSeed"},
			new string[]{"alphaG2_kakin","buy","item_VitSeed"},
			new string[]{"alphaG2_kakin","buy","item_MndSeed"},
			new string[]{"alphaG2_kakin","buy","item_SpdSeed"},
			new string[]{"alphaG2_kakin","buy","item_HpSeed"},
			new string[]{"alphaG2_kakin","buy","item_EpSeed"},
			new string[]{"alphaG2_kakin","buy","item_Diamond"},
			new string[]{"alphaG2_kakin","buy","item_FullSeed"},
			new string[]{"alphaG2_kakin","buy","item_FullFruit"},
			new string[]{"alphaG2_kakin","buy","Restart"},
			new string[]{"alphaG2_review","show_reviewGuideScreen","title_review_button"},
			new string[]{"alphaG2_review","tap_reviewButton","title_review_button"},
			new string[]{"alphaG2_review","show_reviewGuideScreen","InGame_review_button"},
			new string[]{"alphaG2_review","tap_reviewButton","InGame_review_button"},
			new string[]{"alphaG2_facebook","show_facebookGuideScreen","campaign_button"},
			new string[]{"alphaG2_facebook","tap_facebookpageButton","facebookpage_button"},
			new string[]{"alphaG2_kakin","show_shopScreen","menu"},
			new string[]{"alphaG2_version","send_versionName",string.Empty},
			new string[]{"alphaG2_newgame","tap_NewGameMode","Easy"},
			new string[]{"alphaG2_newgame","tap_NewGameMode","Nomal"},
			new string[]{"alphaG2_newgame","tap_NewGameMode","Hard"},
			new string[]{"alphaG2_option","select_Vpad","On"},
			new string[]{"alphaG2_option","select_Encount","Change"},
			new string[]{"alphaG2_option","select_Battle","Shortcut_On"},
			new string[]{"alphaG2_option","select_Menu","Move"},
			new string[]{"alphaG2_option","select_Encount","Display_On"},
			new string[]{"alphaG2_option","select_Encount","Display_Off"},
			new string[]{"alphaG2_option","select_Battle","Menu_Right"},
			new string[]{"alphaG2_option","select_Battle","Menu_Left"},
			new string[]{"alphaG2_option","select_Battle","MenuMemory_On"},
			new string[]{"alphaG2_option","select_Battle","MenuMemory_Off"},
			new string[]{"alphaG2_option","select_Battle","Effect_On"},
			new string[]{"alphaG2_option","select_Battle","Effect_Off"},
			new string[]{"alphaG2_option","select_Battle","Boost_1"},
			new string[]{"alphaG2_option","select_Battle","Boost_2"},
			new string[]{"alphaG2_option","select_Battle","Boost_3"},
			new string[]{"alphaG2_option","select_Battle","Boost_4"},
			new string[]{"alphaG2_option","select_Battle","Boost_MAX"},
			new string[]{"alphaG2_option","select_Menu","Transmit_On"},
			new string[]{"alphaG2_option","select_Menu","Transmit_Off"},
			new string[]{"alphaG2_option","select_KeyControl","Pad_Nomal"},
			new string[]{"alphaG2_option","select_KeyControl","Pad_Large"},
			new string[]{"alphaG2_option","select_KeyControl","Touch_Nomal"},
			new string[]{"alphaG2_option","select_KeyControl","Touch_Simple"},
			new string[]{"alphaG2_option","select_Sound","Voice_0"},
			};

/// <summary>
/// Rows of three ints. The first 22 rows repeat, in the same order, the pairs held in columns 2 and
/// 3 of kakin_item_para: 218,1 then 219,1, up to KEY_DIR_19,KEY_DIR_3. An edit to a pair in one
/// table has to be made in the other to keep them matching. The third column begins 6 to 11, the
/// same numbers as the positions of the first six "buy" rows in analytics_send_str. The last row,
/// {-1,1,-1}, is the only row with a negative first value, so a scan that stops at -1 reads exactly
/// the 22 rows before it.
/// </summary>
public static int[][] analytics_item_send_idx_tbl = new int[][]{

			new int[]{218,1,6},
			new int[]{219,1,7},
			new int[]{220,1,8},
			new int[]{221,1,9},
			new int[]{222,1,10},
			new int[]{223,1,11},
			new int[]{230,1,KEY_DIR_0},
			new int[]{4,KEY_DIR_3,KEY_DIR_1},
			new int[]{9,KEY_DIR_3,14},
			new int[]{KEY_DIR_1,10,KEY_DIR_3},
			new int[]{KEY_DIR_5,5,KEY_DIR_4},
			new int[]{14,1,KEY_DIR_5},
			new int[]{KEY_DIR_9,10,KEY_DIR_6},
			new int[]{KEY_DIR_10,10,KEY_DIR_7},
			new int[]{KEY_DIR_11,10,KEY_DIR_8},
			new int[]{KEY_DIR_12,10,KEY_DIR_9},
			new int[]{KEY_DIR_13,10,KEY_DIR_10},
			new int[]{KEY_DIR_14,10,KEY_DIR_11},
			new int[]{KEY_DIR_15,10,KEY_DIR_12},
			new int[]{KEY_DIR_17,10,KEY_DIR_13},
			new int[]{KEY_DIR_18,KEY_DIR_3,KEY_DIR_14},
			new int[]{KEY_DIR_19,KEY_DIR_3,KEY_DIR_15},
			new int[]{-1,1,-1}
		};

/// <summary>
/// Four ints per row: three data rows, then a row of all -1. A walk that stops at -1 in column 0
/// therefore visits exactly three rows. Row 2 is the only one with literals in both of its first
/// two columns (57 and 59); the other two have -1 in column 1. Column 2 holds 0, 1, 0. The Length,
/// 4 with the -1 row counted, is read by analytics_option_mem below, so adding or removing a row
/// here resizes that array too.
/// </summary>
public static int[][] opt_chg_chk_tbl = new int[][]{

			new int[]{KEY_SENSOR_INIT,-1, 0,KEY_DIR_29},
			new int[]{KEY_DIR_SC_DN,-1, 1,KEY_DIR_30},
			new int[]{57, 59, 0,KEY_DIR_31},
			new int[]{-1,-1,-1,-1}
		};

/// <summary>
/// Gets one outer slot per row of opt_chg_chk_tbl, including its -1 row, so 4 slots today. This
/// works only because opt_chg_chk_tbl is declared above it in the same file. If this line moved
/// above it, the initializer would read a null field and type initialization would fail. Each inner
/// sbyte array starts null and has to be allocated before it is indexed.
/// </summary>
public static sbyte[][] analytics_option_mem = new sbyte[opt_chg_chk_tbl.Length][];

/// <summary>
/// 13 strings, index-aligned with nor_ama_key below, which also holds 13. ama_key[i] pairs with
/// nor_ama_key[i]: for example index 4 "AButton" goes with "A", and index 12 "HomeButton" with "H".
/// The first four entries begin with an underscore and spell the four directions.
/// </summary>
public static string[] ama_key = new string[]{"_ButtonUp","_ButtonDown","_ButtonRight","_ButtonLeft","AButton","BButton","XButton","YButton","RBButton","LBButton","LTButton","RTButton","HomeButton"};
/// <summary>
/// Indices 0–3, the direction entries of ama_key, map to string.Empty, so any label built from them
/// comes out empty. Indices 4–12 give one letter each, and the letter does not always echo the
/// ama_key name: index 10 "LTButton" maps to "P" and index 11 "RTButton" to "S". Lookups must use
/// the shared index, never a guess from the first letter.
/// </summary>
public static string[] nor_ama_key = new string[]{string.Empty,string.Empty,string.Empty,string.Empty,"A","B","X","Y","R","L","P","S","H"};
/// <summary>
/// 26 ints. Positions 0–11 hold their own index, and position 14 holds the literal 14. The rest are
/// KEY_DIR_0, KEY_DIR_1 and KEY_DIR_3 to KEY_DIR_13 in order. The run KEY_DIR_0, KEY_DIR_1, 14,
/// KEY_DIR_3 also appears in icade_key_code_tbl and in the third column of
/// analytics_item_send_idx_tbl, so all three read the same value at that spot.
/// </summary>
public static int[] iphone_key_tbl = new int[]{	0,1,2,3,4,5,6,7,8,9,10,11,
							KEY_DIR_0,KEY_DIR_1,14,KEY_DIR_3,KEY_DIR_4,KEY_DIR_5,KEY_DIR_6,KEY_DIR_7,KEY_DIR_8,KEY_DIR_9,KEY_DIR_10,KEY_DIR_11,KEY_DIR_12,KEY_DIR_13};

/// <summary>
/// Plain static int starting at 0.
/// </summary>
public static int first_ms_chk = 0;
/// <summary>
/// Plain static int starting at 0; it keeps its value between frames because it is static.
/// </summary>
public static int sys_key_clr_time = 0;

/// <summary>
/// 64-bit value with the same width as the masks in key_idx_flg_tbl. It starts with no bits set, so
/// it can be combined with those masks by bitwise OR and AND without narrowing.
/// </summary>
public static long l2r2_flg = 0;
/// <summary>
/// 59 masks, indexed 0 to 58. Entries 0–7 are literals: 1, 8, 64 and 128 alone, plus their sums 65
/// = 64|1, 129 = 128|1, 72 = 64|8 and 136 = 128|8. Entry 9 is 512. Entries 12–43 are exactly the 32
/// values of sc_key_tbl in the same order, so sc_key_tbl[i] equals key_idx_flg_tbl[i + 12]; edit
/// both together. Among them, 0x400000 to 0x2000000 are the single bits 1&lt;&lt;22 to 1&lt;&lt;25,
/// and 0x040000000000 is 1&lt;&lt;42, which needs long. Entries 55–58 are 0, and ANDing any key
/// state with 0 gives 0.
/// </summary>
public static long[] key_idx_flg_tbl = new long[]
			{
				 	1L,65L,129L,
					8L,72L,136L,
					64L,128L,_KEY_DIR_SOFT1,
					512L,_KEY_DIR_SELECT,_KEY_DIR_CANCEL,
					_KEY_DIR_0,_KEY_DIR_1,_KEY_DIR_2,_KEY_DIR_3,_KEY_DIR_4,
					_KEY_DIR_5,_KEY_DIR_6,_KEY_DIR_7,_KEY_DIR_8,_KEY_DIR_9,
					0x400000L,0x800000L,0x1000000L,0x2000000L,
					_KEY_DIR_14,_KEY_DIR_15,_KEY_DIR_16,_KEY_DIR_17,_KEY_DIR_18,
					_KEY_DIR_19,_KEY_DIR_20,_KEY_DIR_21,_KEY_DIR_22,_KEY_DIR_23,
					_KEY_DIR_24,_KEY_DIR_25,_KEY_DIR_26,_KEY_DIR_27,_KEY_DIR_28,
					_KEY_DIR_29,0x040000000000L,_KEY_DIR_31,_KEY_DIR_SC_UP,_KEY_DIR_SC_DN,
					_KEY_DIR_MENU,_KEY_DIR_ASTER,_KEY_DIR_SHARP,_KEY_DIR_MOVE,_KEY_DIR_ANA_ALL,
					_KEY_DIR_ANA_ALL2,_KEY_DIR_ANA_ALL3,_KEY_DIR_ANA_ALL4,
					_KEY_SENSOR_INIT,
					0,
					0,
					0,
					0,
			};

/// <summary>
/// Static bool with no initializer, so it starts false.
/// </summary>
public static bool analytics_first;
/// <summary>
/// Two pairs of hex ints, J_ and E_, each with a 4DIR and an 8DIR value. They are plain statics,
/// not constants, so they can be reassigned at run time, and any code reading them gets the current
/// value.
/// </summary>
public static int J_DIR_4DIR = 0x236;
public static int J_DIR_8DIR = 0x1ca;
public static int E_DIR_4DIR = 0x25f;
public static int E_DIR_8DIR = 0x1a1;
/// <summary>
/// Rows of five shorts, 45 rows in all. Row 0 is new short[5], all zeros. Rows 1–11 are {n,0,n,0,0}
/// for n = 1 to 11. Twelve rows follow with column 1 set to 1 and column 2 running 0 to 11. Then
/// come KEY_DIR_12 to 15 once with 0,·,0,1 and once with 1,·,1,1, and KEY_DIR_16 to 21 twice each.
/// Whenever column 4 is 1, column 3 equals column 1. The last row starts with -1, so a scan
/// stopping there never reads past it. Named values must stay short-range constants.
/// </summary>
public static short[][] icade_key_code_tbl = new short[][]{
			new short[5],

			new short[]{ 1,0,  1,    0,0},
			new short[]{ 2,0,  2,    0,0},
			new short[]{ 3,0,  3,    0,0},
			new short[]{ 4,0,  4,    0,0},
			new short[]{ 5,0,  5,    0,0},

			new short[]{ 6,0,  6,    0,0},
			new short[]{ 7,0,  7,    0,0},
			new short[]{ 8,0,  8,    0,0},
			new short[]{ 9,0,  9,    0,0},
			new short[]{10,0, 10,    0,0},

			new short[]{11,0, 11,    0,0},
			new short[]{KEY_DIR_0,1,  0,    0,0},
			new short[]{KEY_DIR_1,1,  1,    0,0},
			new short[]{14,1,  2,    0,0},
			new short[]{KEY_DIR_3,1,  3,    0,0},

			new short[]{KEY_DIR_4,1,  4,    0,0},
			new short[]{KEY_DIR_5,1,  5,    0,0},
			new short[]{KEY_DIR_6,1,  6,    0,0},
			new short[]{KEY_DIR_7,1,  7,    0,0},
			new short[]{KEY_DIR_8,1,  8,    0,0},

			new short[]{KEY_DIR_9,1,  9,    0,0},
			new short[]{KEY_DIR_10,1, 10,    0,0},
			new short[]{KEY_DIR_11,1, 11,    0,0},
			new short[]{KEY_DIR_12,0,  0,    0,1},
			new short[]{KEY_DIR_13,0,  1,    0,1},

			new short[]{KEY_DIR_14,0,  2,    0,1},
			new short[]{KEY_DIR_15,0,  3,    0,1},
			new short[]{KEY_DIR_12,1,  0,    1,1},
			new short[]{KEY_DIR_13,1,  1,    1,1},
			new short[]{KEY_DIR_14,1,  2,    1,1},

			new short[]{KEY_DIR_15,1,  3,    1,1},
			new short[]{KEY_DIR_16,0, 4198,    0,1},
			new short[]{KEY_DIR_16,1, 4198,    1,1},
			new short[]{KEY_DIR_17,0, 4201,    0,1},
			new short[]{KEY_DIR_17,1, 4201,    1,1},

			new short[]{KEY_DIR_18,0, 4202,    0,1},
			new short[]{KEY_DIR_18,1, 4202,    1,1},
			new short[]{KEY_DIR_19,0, 4199,    0,1},
			new short[]{KEY_DIR_19,1, 4199,    1,1},
			new short[]{KEY_DIR_20,0, 4204,    0,1},

			new short[]{KEY_DIR_20,1, 4204,    1,1},
			new short[]{KEY_DIR_21,0, 4203,    0,1},
			new short[]{KEY_DIR_21,1, 4203,    1,1},
			new short[]{-1,0,  0,    0,0},

};
/// <summary>
/// Static int starting at 0. As a static it persists across frames until reset.
/// </summary>
public static int key_timer;
/// <summary>
/// Static bool, false until set.
/// </summary>
public static bool BKEY;
/// <summary>
/// Static bool, false until set.
/// </summary>
public static bool down_key_flg;
/// <summary>
/// Sets the first dimension of touch_posi_work, read once at type initialization. It is not tied to
/// key_newx, key_newy, key_newidx or key_flgp: those are sized with a literal 3, so changing this
/// value alone leaves those four arrays at length 3.
/// </summary>
public static int TOUCH_CTRL_MAX = 3;
/// <summary>
/// 3 by 5 longs, 15 values in all, with both bounds fixed at initialization. Valid indices are
/// [0..2, 0..4]. Reassigning TOUCH_CTRL_MAX later does not grow this array.
/// </summary>
public static long[,] touch_posi_work = new long[TOUCH_CTRL_MAX, 5];
/// <summary>
/// Static bool that starts true and can be reassigned at run time.
/// </summary>
public static bool japan = true;
/// <summary>
/// Long starting at 0, the same width as the 64-bit key masks, so it can hold any combination of
/// them without loss.
/// </summary>
public static long old_key = 0L;
/// <summary>
/// Constructed once during type initialization and shared through this static field. Replacing it
/// with a new GameWork changes what every later reader sees.
/// </summary>
public static gameSystem.GameWork gameWork = new gameSystem.GameWork();
/// <summary>
/// Gets its own instance at type initialization, separate from the two KATAMUKI fields below, which
/// are of a different type.
/// </summary>
public static gameSystem.KATAMUKI_KEY _katamuki_key_work = new gameSystem.KATAMUKI_KEY();
/// <summary>
/// A separate instance from _sys_now_katamuki even though both are KATAMUKI. Each field has its own
/// new expression, so writes through one never show up in the other.
/// </summary>
public static gameSystem.KATAMUKI _sys_katamuki = new gameSystem.KATAMUKI();
/// <summary>
/// Second, independent KATAMUKI instance. Copying values between it and _sys_katamuki has to be
/// done explicitly.
/// </summary>
public static gameSystem.KATAMUKI _sys_now_katamuki = new gameSystem.KATAMUKI();
/// <summary>
/// 2 by SYS_TOUCH_MAX by 3 ints, so 2 × 150 × 3 = 900 entries. It shares its first bound of 2 with
/// sys_touch_on_cnt, so one index 0 or 1 selects a buffer and its count together.
/// </summary>
public static int[,,] sys_touch_on_buff = new int[2, SYS_TOUCH_MAX, 3];
/// <summary>
/// Same 2 × 150 × 3 shape as sys_touch_on_buff, paired with sys_touch_off_cnt through the first
/// index.
/// </summary>
public static int[,,] sys_touch_off_buff = new int[2, SYS_TOUCH_MAX, 3];
/// <summary>
/// Two counters, one per first-dimension buffer of sys_touch_on_buff. A count kept here must stay
/// below 150 to remain a valid second index into that buffer.
/// </summary>
public static int[] sys_touch_on_cnt = new int[2];
/// <summary>
/// Two counters matching the two buffers of sys_touch_off_buff, with the same limit of 150.
/// </summary>
public static int[] sys_touch_off_cnt = new int[2];
/// <summary>
/// 150 ints, one per touch slot, sized from SYS_TOUCH_MAX at initialization.
/// </summary>
public static int[] key_reset_buff = new int[SYS_TOUCH_MAX];
/// <summary>
/// Two 64-bit key masks. This and the three long arrays below all share the leading size of 2 used
/// by the touch buffers, so the same index 0 or 1 selects matching entries across all of them.
/// </summary>
public static long[] sys_on_key_buff = new long[2];
/// <summary>
/// Two long masks, paired with sys_on_key_buff by index.
/// </summary>
public static long[] sys_off_key_buff = new long[2];
/// <summary>
/// Two long masks with the same indexing as the on and off key buffers.
/// </summary>
public static long[] last_sys_key_buff = new long[2];
/// <summary>
/// Two long masks, the last of the four 2-slot key arrays.
/// </summary>
public static long[] up_sys_key_buff = new long[2];
/// <summary>
/// First of eight arrays whose first dimension is KEY_ALL_WORK_IDX, so one index addresses the same
/// slot in all of them. Here the second bound is KEY_DIR_3, evaluated once at initialization.
/// Either bound being negative would throw OverflowException while the type initializes.
/// </summary>
public static long[,] sys_button_key = new long[KEY_ALL_WORK_IDX, KEY_DIR_3];
/// <summary>
/// One long per KEY_ALL_WORK_IDX slot, matching sys_button_key's first index.
/// </summary>
public static long[] sys_req_release_req = new long[KEY_ALL_WORK_IDX];
/// <summary>
/// Two ints per slot; valid second indices are 0 and 1.
/// </summary>
public static int[,] sys_key_ana = new int[KEY_ALL_WORK_IDX, 2];
/// <summary>
/// One int per slot, starting at 0.
/// </summary>
public static int[] sys_button_set_idx = new int[KEY_ALL_WORK_IDX];
/// <summary>
/// Three by two ints per slot, giving 6 values per slot. Valid inner indices are [0..2, 0..1].
/// </summary>
public static int[,,] sys_button_set_move = new int[KEY_ALL_WORK_IDX, 3, 2];
/// <summary>
/// Three ints per slot; valid second indices are 0 to 2.
/// </summary>
public static int[,] sys_buton_old_posi = new int[KEY_ALL_WORK_IDX, 3];
/// <summary>
/// One int per slot, all starting at 0.
/// </summary>
public static int[] sys_key_proc = new int[KEY_ALL_WORK_IDX];
/// <summary>
/// One int per slot, paired with sys_key_proc by the shared first index.
/// </summary>
public static int[] sys_key_draw_proc = new int[KEY_ALL_WORK_IDX];
/// <summary>
/// Long starting at 0, wide enough for a 64-bit time or tick count.
/// </summary>
public static long old_ev_time = 0L;
/// <summary>
/// Fixed at 3 entries by a literal, the same count as TOUCH_CTRL_MAX but not linked to it. This and
/// the three arrays below line up index for index.
/// </summary>
public static int[] key_newx = new int[3];
/// <summary>
/// 3 ints, paired with key_newx.
/// </summary>
public static int[] key_newy = new int[3];
/// <summary>
/// 3 ints, paired with key_newx and key_newy.
/// </summary>
public static int[] key_newidx = new int[3];
/// <summary>
/// 3 ints, the fourth of the parallel size-3 arrays.
/// </summary>
public static int[] key_flgp = new int[3];
/// <summary>
/// Long starting at 0.
/// </summary>
public static long sys_key_old_cnt = 0L;
/// <summary>
/// Long starting at 0, kept beside sys_key_old_cnt.
/// </summary>
public static long sys_key_old_cnt_w = 0L;
/// <summary>
/// Int starting at 0.
/// </summary>
public static int key_up_down_flg = 0;
/// <summary>
/// Int with no initializer, so it starts at 0.
/// </summary>
public static int vib_time_work;
/// <summary>
/// Field of type global with no initializer, so it holds that type's default value until assigned.
/// </summary>
public static global tkc_net_info;
/// <summary>
/// Bool starting false.
/// </summary>
public static bool next_network_chk_ok;
/// <summary>
/// Int starting at 0.
/// </summary>
public static int arank_go_skip_num;
/// <summary>
/// Bool starting false until something assigns it.
/// </summary>
public static bool kakin_test_mode;
/// <summary>
/// UnityEngine.Color is a struct, so this and the five Color fields below start as default(Color):
/// r, g, b and a all 0, the same value as Color.clear. Drawn with that value, an item is fully
/// transparent until a color is assigned.
/// </summary>
public static Color now_col;
/// <summary>
/// Starts as (0,0,0,0), transparent black.
/// </summary>
public static Color old_col;
/// <summary>
/// Starts as (0,0,0,0), transparent black.
/// </summary>
public static Color pict_col;
/// <summary>
/// Starts as (0,0,0,0), transparent black.
/// </summary>
public static Color old_pict_col;
/// <summary>
/// Starts as (0,0,0,0), transparent black.
/// </summary>
public static Color set_col;
/// <summary>
/// Starts as (0,0,0,0), transparent black.
/// </summary>
public static Color col;
/// <summary>
/// Bool starting false.
/// </summary>
public static bool first_camera_move_flg;
/// <summary>
/// Vector3 is a struct, so this starts at (0,0,0), equal to Vector3.zero.
/// </summary>
public static Vector3 field_posi_work;
/// <summary>
/// Int starting at 0.
/// </summary>
public static int night_load_chk;
/// <summary>
/// Int starting at 0.
/// </summary>
public static int coinlocker_chk_timer;
/// <summary>
/// Int starting at 0.
/// </summary>
public static int coinlocker_num;
/// <summary>
/// Int starting at 0.
/// </summary>
public static int ring_setsumei_main_idx;
/// <summary>
/// Int starting at 0.
/// </summary>
public static int start_tutorial_num;

/// <summary>
/// Bool starting false.
/// </summary>
public static bool old_record_flg;
/// <summary>
/// Int starting at 0.
/// </summary>
public static int jyunni;
/// <summary>
/// Int starting at 0.
/// </summary>
public static int top_300_max;
/// <summary>
/// Bool starting false.
/// </summary>
public static bool top_300_cnt_end_flg;
/// <summary>
/// Int starting at 0.
/// </summary>
public static int top_300_conut;
/// <summary>
/// Eight ints where index i holds 10 to the power i for i from 1 to 7; for example num_keta_tbl[3]
/// = 1000 and num_keta_tbl[7] = 10,000,000. Index 0 holds 0, not 10⁰ = 1, so n / num_keta_tbl[0]
/// throws DivideByZeroException and n % num_keta_tbl[0] does too. Index 8 and above is out of
/// range. The largest value fits easily in an int.
/// </summary>
public static int[] num_keta_tbl = new int[]{
			0,	10,100,	1000,10000,	100000,1000000,10000000
		};
/// <summary>
/// 261 names, indexed 0 to 260, aligned one for one with e_skill_name_tbl, which also holds 261.
/// Names repeat: パワースラスト appears at 0 and 174, and 分裂 twice in a row at 140 and 141. A search by
/// name therefore returns only the first index and cannot recover the others. Indices 247–260 all
/// read "DUMMY".
/// </summary>
public static string[] skill_name_tbl = new string[]{
		"パワースラスト","バーンアップ","ショックウェーブ","ヘイスト","ミナ・バーン","スーパースラスト","ヒート","クロスブレイド",
		"カウンター","ゼノアスラッシュ","ヒートアップ","ダイナマイト","ミナ・ヘイスト",
		"デストキャノン","ミナ・ヒート","ファイナルヘブン","ヒエラ","ライトブレット","リフレ","ア･ヒエラ","シャインブレット",
		"ミナ･ヒエラ","ライフラ","ミナ・キュアーラ","サンブレット","ア・リフレ","ジ・ヒエラ","ミナ･ライフラ","ヒエリア",
		"ホーリーブレット","ミナ・ヒエリア","アストラルホーリー","ファイアボム","スフィア","スロウ","ベータディア",
		"ポイズン","フレイムボム","スリープ","ライフドレイン","アルファディア","エナジブロック","セブンズコメット",
		"スモールスモッグ","フレアボム","リセットフラッシュ","オメガディア","メテオ","クイックスラスト","ガード",
		"ヒーラ","クエイクバスター","プロテクト","シャインフラッシュ","ア・ヒーラ","スピンブレイド","ディフェンス",
		"アースバスター","サンフラッシュ","ジ・ヒーラ","ミナ・プロテクト","ギロチンカッター","パーティーガード",
		"ナイトブレスター","ガンマスラッシュ","キュアリア","ベータノヴァ","シャインウェポン","マイティガード","フレイムレイズ",
		"プリズムミラージュ","リフレクト","ソニックスラスト","サンライトサレナ","ミナ･ヒエラド","エナジディア",
		"アルファバスター","ホワイトウェポン","カタストロフィ","オメガフィーニス","ダークブースト","倍カウンター",
		"オーラ","百倍返し","シフトチェンジ","癒やしの姫歌","コマンドヒエラ","ラストエンジェル","エナジーホール",
		"オーバーエナジ","ダミー0","ダミー1","インビン","ミナ・インビン","ダミー2","ダミー3","ネバネバ粘液","ハイパーネバネバ",
		"ファイナルネバネバ","引っかく","突進","ちょこっとくちばし","ダイナマイトくちばし","パニッシュネイル","スクランブルラッシュ",
		"視線","２段撃","３段撃","ポイズンアタック","ポイズンブレス","コンフュズアタック","コンフュズウェーブ","スリープショック",
		"スリープウィンド","甘い息","スウィートストーム","ぶったたく","奇妙な泣き声","エナジスラッシュ","エナジックブレード",
		"エナジーラッシュ","エナジボム","シャドーブレード","バトルローア","バーサーク","アルティメットバーサーク","フレイムウォール",
		"アイスウォール","ウィンドブレス","ストームブレス","ヒートブレス","アイスブレス","ドラゴンブレス","フレアブレス",
		"スケイルシュート","突き飛ばし","グレートホーン","グレーテストホーン","仲間を呼ぶ","デルタフォーメーション","分裂","分裂",
		"治癒","治療","コントラディクション","コントラクディクトウェーブ","マインドブラスト","ブラスターベイン","スクランブルエッジ",
		"バスタースクランブル","ＨＰ吸収","ＥＰ吸収","ＳＴＲ吸収","ＭＮＤ吸収","捕食","ハードタックル","コントラクトガード","シャドーヴェール",
		"ミラージュシールド","バッドコンシダレーション","カウントダウン","オールカウントダウン","インフェルノ","ダークインフェルノ","ハイインフェルノ",
		"カースインフェルノ","ラストインフェルノ","ロックオン","奴を狙え！","ソニックエッジ","押しつぶし","グラビディア","巨大化","大爆発",
		"パワースラスト","スーパースラスト","クロスブレイド","ヒエラ","ライトブレット","ア･ヒエラ","シャインブレット","ファイアボム","スフィア","フレイムボム",
		"クイックスラスト","シャインフラッシュ","スピンブレイド","スラッシュ",
		"エリアルダスト","フィフスデバイド","グロリアゲシュテルン","ブレイクレンジ","スティグマイザー","デッドシンフォニー","壱ノ閃","弐ノ閃","参ノ閃",
		"奥義・零ノ閃","コンヒュージア","ヴォーパルエッジ","エナジブレイカー","エナジバースト","アトミックフレア","サンドストーム","コールドバイパー",
		"シャイングリント","エンシェントエナジ","フォーリングスター","様子を見ている","ぷるぷるしている","ぴよぴよしている","激しく怒っている",
		"力をためている","大きく息を吸い込んだ","今にも爆発しそうだ","はたく","シャインオーバーレイ","パララタッチ","奇妙な鳴き声","渾身の一刺し","チッコクーナル",
		"合体吸収","オメガディア","アストラルホーリー","スピリットチャージ","バーチカルスレイヴ","クロスブリッツ･エンド","極太ですよ",
		"癒しのビームが炸裂ですよ","おおきなチャクラム","すいとる","エナジ開放","ライトニングティアーズ","フラッシュインパルス","パーフェクトスティンガー",
		"クランブルスラッシュ","雪月花","爆裂地斬","カオシックエナジ","ゴッドハンド","フルオロリフレ","ジェミナルホーリー","フェニルスティンガー",
		"オルトエナジ","サンライトサレナ","チェンジレリック","オーバードレリック",
		"DUMMY","DUMMY","DUMMY","DUMMY","DUMMY","DUMMY","DUMMY","DUMMY","DUMMY","DUMMY",
		"DUMMY","DUMMY","DUMMY","DUMMY"
};

/// <summary>
/// English counterparts of skill_name_tbl with the same 261 entries. Checked in the middle, index
/// 92 is "Invincible" in both orders of reading. Indices 208–214 differ in form: they begin with a
/// space and are sentence fragments such as " is enraged.", so they read correctly only after
/// another string. Their Japanese counterparts have no leading space. Repeats such as "Heal" at 16
/// and 144 mean a name does not identify one index.
/// </summary>
public static string[] e_skill_name_tbl = new string[]{
		"Power Thrust","Burn Up","Shockwave","Haste","Burn All","Super Thrust","Heat","Cross Blade",
		"Counter","Xeno Tempest","Heat Up","Dynamite","Haste All",
		"Blade Storm","Heat All","Final Heaven","Heal","Light Blast","Invigorate","Heal 2","Shine Blast",
		"Restore","Revive","Cure All","Sun Blast","Invigorate 2","Heal 3","Revive All","Heal 4",
		"Holy Blast","Restore 2","Astral Holy","Fire Bomb","Sphere","Slow","Betadia",
		"Poison","Flame Bomb","Sleep","Life Drain","Alphadia","Energi Blocker","Meteorite Shower",
		"Smog Shrinker","Flare Bomb","Dispel","Omegadia","Meteor","Quick Thrust","Guard",
		"Treatment","Quick Buster","Protect","Shine Flash","Treatment 2","Blade Spin","Defense",
		"Earth Buster","Sun Flash","Treatment 3","Protect All","Guillotine Cutter","Party Guard",
		"Angelic Blitz","Gamma Slash","Immunize","Betanova","Shine Weapon","Mighty Guard","Flame Raise",
		"Prism Mirage","Reflect","Sonic Thrust","Fortify","Restore 3","Energidia",
		"Alpha Buster","White Weapon","Catastrophe","Omega Finisher","Dark Boost","Double Counter",
		"Aura","Payback","Spur","Healing Song","Hi-Booster","Last Angel","Energi Vortex",
		"Over Energi","Dummy 0","Dummy 1","Invincible","Invincible All","Dummy 2","Dummy 3","Gooey Goo","Hyper Goo",
		"Final Goo","Scratch","Charge","Peck","Dynamite Peck","Punishing Nails","Scramble Rush",
		"Line of Sight","Double Strike","Triple Strike","Poison Attack","Poison Breath","Confusion Attack","Confusion Wave","Sleep Shock",
		"Sleep Wind","Sweet Breath","Sweet Storm","Hard Slap","Strange Sob","Energi Slash","Energic Blade",
		"Energi Rush","Energi Bomb","Shadow Blade","Battle Roar","Berserk","Ultimate Berserk","Flame Wall",
		"Ice Wall","Wind Breath","Storm Breath","Heat Breath","Ice Breath","Dragon Breath","Flare Breath",
		"Scale Shot","Ram","Great Horn","Greatest Horn","Reinforcements","Delta Formation","Fission","Fission",
		"Heal","Treatment","Contradictor","Contra Wave","Mind Blast","Blaster Bane","Scramble Edge",
		"Buster Scramble","HP Absorb","EP Absorb","STR Absorb","MND Absorb","Prey On","Hard Tackle","Contra Guard","Shadow Veil",
		"Mirage Shield","Bad Consideration","Count Down","All Count Down","Inferno","Dark Inferno","Hi-Inferno",
		"Curse Inferno","Last Inferno","Lock-On","Target","Sonic Edge","Smoosh","Gravidia","Grow","Explode",
		"Power Thrust","Super Thrust","Cross Blade","Heal","Light Blast","Heal 2","Shine Blast","Fire Bomb","Sphere","Flame Bomb",
		"Quick Thrust","Shine Flash","Blade Spin","Slash",
		"Aerial Dust","Fifth Divide","Glory to Gestahl","Break Range","Stigmatizer","Dead Symphony","First Flash","Second Flash","Third Flash",
		"Zero Flash","Confuser","Vorpal Edge","Energi Breaker","Energi Burst","Atomic Flare","Sandstorm","Cold Viper",
		"Glinting Shine","Ancient Energi","Falling Star"," is focused on the situation."," is jiggling in place."," is peeping with a high-pitched voice."," is enraged.",
		" is focusing their strength."," let out a heavy sigh."," is running on a short-fuse.","Swat","Hyper Ray","Paralysis Touch","Strange Wail","Mighty Stab","Slow",
		"Merge","Omegadia","Astral Holy","Spirit Charge","Vertical Slave","Crossblitz Ender","How's this for size?",
		"This healing beam is explosive!","Large Chakram","Vacuum","Energi Release","Lightning Tears","Flash Impulse","Perfect Stinger",
		"Crumble Slash","Seasons","Explosive Slash","Chaotic Energi","Godhand","Fluoro Reflect","Gemini Holy","Phenyl Stinger",
		"Ortho Energi","Fortify","Change Relic","Over Relic",
		"DUMMY","DUMMY","DUMMY","DUMMY","DUMMY","DUMMY","DUMMY","DUMMY","DUMMY","DUMMY",
		"DUMMY","DUMMY","DUMMY","DUMMY"
};

/// <summary>
/// Three strings per skill, with skill k at positions 3k, 3k+1 and 3k+2; unused lines are empty
/// strings. Read that way, the 318 strings cover skills 0–105. Skill 16 sits at 48–50 and describes
/// a single-ally heal, and skill 92 at 276–278 describes self damage nullification, matching its
/// name. A skill index of 106 or more yields a position of at least 318, past the end.
/// Percent-delimited markers such as %3%, %25% and %100% stay in the text as written.
/// </summary>
public static string[] skill_setumei_tbl = new string[]{
		"単体に対し、体当たり攻撃します。その際、","一定確率で対象のドロップアイテムを奪取します。","",
		"味方１人の攻撃力を２５％アップします。","（%3%回目の行動ターンまで有効）","",
		"敵全体に対し、４つの衝撃波で攻撃します。","","",
		"味方１人のＳＰＤを２５％アップします。","（%3%回目の行動ターンまで有効）","",
		"味方全員の攻撃力を２５％アップします。","（%3%回目の行動ターンまで有効）","",
		"単体に対し、体当たり攻撃します。","対象の攻撃力を３０％ダウンさせます。","（%3%回目の行動ターンまで有効）",
		"自分に対し、攻撃力を５０％アップ、","防御力を２５％ダウンさせます。","（%3%回目の行動ターンまで有効）",
		"単体に対し、十文字斬りします。","","",
		"自分に対し、通常攻撃を受けた場合","通常攻撃x５倍で反撃します。","（%3%回目の行動ターンまで有効）",
		"敵全体に対し、竜巻でランダム４～６回","攻撃します。","",
		"味方１人の攻撃力を５０％アップします。","（%3%回目の行動ターンまで有効）","",
		"単体に対し、豪快に体当たり攻撃します。","対象の攻撃力を３０％ダウンさせます。","（%3%回目の行動ターンまで有効）",
		"味方全員のＳＰＤを２５％アップします。","（%3%回目の行動ターンまで有効）","",
		"敵全体に対し、刃の雨でランダム６～８回","攻撃します。","",
		"味方全員の攻撃力を５０％アップします。","（%3%回目の行動ターンまで有効）","",
		"単体に対し、５回攻撃します。","","",
		"味方１人のＨＰを%100%～","%500%回復します。","",
		"単体に対し、聖なる力で小魔法攻撃し混乱状態に","させます。（%3%回目の行動ターンまで有効）","",
		"味方１人をターンごとにＨＰを１０％回復します。","（%3%回目の行動ターンまで有効）","",
		"味方１人のＨＰを%400%～","%2000%回復します。","",
		"単体に対し、聖なる力で中魔法攻撃し麻痺させます。","（%3%回目の行動ターンまで有効）","",
		"味方全員のＨＰを%400%～","%2000%回復します。","",
		"味方１人をＨＰ%25%％状態で戦闘不能を","回復します。","",
		"味方全員の状態異常を%1%つ治療します。","ミニマム・麻痺・眠り・毒・混乱・呪いの順で","治療します。",
		"単体に対し、聖なる力で大魔法攻撃し麻痺させます。","（%3%回目の行動ターンまで有効）","",
		"味方１人をターンごとにＨＰを２５％回復します。","（%3%回目の行動ターンまで有効）","",
		"味方１人のＨＰ%1000%～","%5000%回復します。","",
		"味方全員の戦闘不能状態をＨＰ%25%％で","回復します。","",
		"味方１人のＨＰを%1500%～","%7500%回復します。","",
		"単体に対し、聖なる力で強大魔法攻撃し麻痺させます。","（%3%回目の行動ターンまで有効）","",
		"味方全員のＨＰを%1500%～","%7500%回復します。","",
		"単体に対し、聖なる力で特大魔法攻撃し麻痺させます。","（%3%回目の行動ターンまで有効）","",
		"単体に対し、小さな炎で魔法攻撃をします。","","",
		"単体に対し、エナジを吸い取る魔法攻撃をします。","与えたダメージ分、自分のＥＰを回復します。","",
		"単体に対し、ＳＰＤを２５％ダウンさせます。","（%3%回目の行動ターンまで有効）","",
		"敵全体に対し、爆発を起こし魔法攻撃します。","","",
		"単体に対し、毒の霧で魔法攻撃します。","（%3%回目の行動ターンまで有効）","",
		"単体に対し、大きい炎で魔法攻撃をします。","","",
		"単体に対し、睡眠ガスで魔法攻撃をします。","（%3%回目の行動ターンまで有効）","",
		"単体に対し、光の弾を放ち魔法攻撃します。","与えたダメージ数値の３０％分、自分のＨＰを","回復します。",
		"敵全体に対し、大爆発を起こし魔法攻撃します。","さらに、対象に毒を付与します。","（%3%回目の行動ターンまで有効）",
		"単体に対し、エナジスキルを使えなくさせます。","（%3%回目の行動ターンまで有効）","",
		"敵全体に対し、小さな隕石を７つ降らせて","魔法攻撃します。","",
		"単体に対し、謎の煙で魔法攻撃し体を小さく","します。（%3%回目の行動ターンまで有効）","",
		"単体に対し、とても大きい炎で魔法攻撃をします。","","",
		"単体に対し、ステータスアップ効果を%1%つ","消去します。","",
		"敵全体に対し、超爆発を起こし魔法攻撃します。","","",
		"単体に対し、巨大な隕石を頭上から落とし","魔法攻撃します。","",
		"単体に対し、重い一撃で攻撃します。","","",
		"選択した味方への単体物理攻撃を自分に向けます。","その際ブーストスロットが２回復します。","（%3%回目の行動ターンまで有効）",
		"味方１人のＨＰを%160%～","%800%回復します。","",
		"敵全体に対し、強力な一撃でランダム４～６回","攻撃します。","",
		"味方１人の防御力を２５％アップします。","（%3%回目の行動ターンまで有効）","",
		"単体に対し、聖なる力で魔法攻撃し、","ＭＮＤを２５％ダウンさせます。","（%3%回目の行動ターンまで有効）",
		"味方１人のＨＰを%720%～","%3600%回復します。","",
		"単体に対し、回転斬りで４回攻撃します。","","",
		"自分に対し、防御力を５０％アップします。","（%3%回目の行動ターンまで有効）","",
		"敵全体に対し、激しい一撃でランダム４～６回","攻撃します。","",
		"単体に対し、聖なる力で大魔法攻撃し、","ＭＮＤを２５％ダウンさせます。","（%3%回目の行動ターンまで有効）",
		"味方１人のＨＰを%1200%～","%6000%回復します。","",
		"味方全員の防御力を５０％アップします。","（%3%回目の行動ターンまで有効）","",
		"単体に対し、鋭い回転斬りで４回攻撃します。","","",
		"味方への単体物理攻撃を全て自分に向けます。","その際ブーストスロットが１回復します。","（%3%回目の行動ターンまで有効）",
		"単体に対し、強烈な斬撃波を飛ばし斬り刻みます。","","",
		"単体に対し、鋭い一撃で攻撃し、","対象の行動順番を遅らせます。","",
		"単体に対し、状態異常効果を受けなくさせます。","（%3%回目の行動ターンまで有効）","",
		"単体に対し、鋭い一撃で攻撃します。","自身のＨＰが多いほど、威力がアップします。","",
		"単体に対し、聖なる力で攻撃します。","攻撃力、防御力を２５％ダウンさせます。","（%3%回目の行動ターンまで有効）",
		"味方への単体対象攻撃を全て自分に向けます。","その際ブーストスロットが１回復します。","（%3%回目の行動ターンまで有効）",
		"単体に対し、爆発を起こし魔法攻撃します。","ＭＮＤ、ＳＰＤを２５％ダウンさせます。","（%3%回目の行動ターンまで有効）",
		"単体に対し、輝く魔法攻撃します。","対象の向きをかえます。","",
		"自身に対し、魔法タイプのエナジスキルを","跳ね返す効果を付与します。","（%3%回目の行動ターンまで有効）",
		"単体に対し、素早く４回攻撃します。","","",
		"自身に対し、全ステータスをアップします。","ＨＰが低いほど効果が増加します。","（%3%回目の行動ターンまで有効）",
		"味方全員のＨＰを%2000%～","%9999%回復します。","",
		"敵全体に対し、極大爆発を起こし魔法攻撃します。","","",
		"単体に対し、収束した衝撃波で攻撃します。","味方全員のＨＰが低いと大きく威力がアップします。","",
		"単体に対し、収束したエナジで魔法攻撃します。","味方全員のＨＰが多いと威力がアップします。","",
		"全体に対し、自身の全てを犠牲にして","魔法攻撃をします。自分のＨＰが低いと大きく","威力がアップします。",
		"全体に対し、極大爆発を起こし攻撃します。","","",
		"味方１人に対し、与えるすべての攻撃ダメージが２倍に","なります。ただし、同種効果とは重複出来ません。","（３回目の行動ターンまで有効）",
		"自分に対し、敵から受けた全てのダメージを倍にして","相手にも与えます。（５回目の行動ターンまで有効）","",
		"味方１人に対し、与えるすべての攻撃ダメージが３倍に","なります。ただし、同種効果とは重複出来ません。","（３回目の行動ターンまで有効）",
		"自分が、通常攻撃を受けた際、自分通常攻撃の１００倍の","カウンターをします。（３回目の行動ターンまで有効）","",
		"味方１人に対して、すぐに行動可能な状態にし、","ブーストスロットを全回復させます。ただし、自分自身を","対象とする事はできません。",
		"味方全員のＨＰを５０％回復させ、さらに毎ターンＨＰを","２５％回復します。（３回目の行動ターンまで有効）","",
		"味方全員のブーストスロットが全回復します。","","",
		"自分は戦闘不能となりますが、味方全員のＨＰとＥＰを","１００％状態で戦闘不能を回復します。","",
		"自分に対し、発動後ＥＰが全回復します。","さらに次のターンは、ＥＰを消費しない状態になります。","",
		"味方全員のＥＰを全回復し、さらに魔法タイプのスキルの","ダメージを２倍にしますが、同種効果とは重複出来ません。","（３回目の行動ターンまで有効）",
		"予備","","",
		"予備","","",
		"自分に対し、あらゆるダメージを無効化します。","（３回目の行動ターンまで有効）","",
		"味方全員に対し、あらゆるダメージを無効化する効果を","付与します。（２回目の行動ターンまで有効）","",
		"予備","","",
		"予備","","",
		"予備","","",
		"予備","","",
		"予備","","",
		"予備","","",
		"予備","","",
		"予備","","",
		"予備","","",
		"予備","","",
		"予備","","",
		"予備","",""
};

/// <summary>
/// English counterpart of skill_setumei_tbl. It uses the same percent-delimited markers at the
/// matching places, for example "%100%-%500%" where the Japanese has "%100%～%500%". It abbreviates
/// targets with prefixes such as "1A:", "AA:", "AE:", "Single:" and "Self:".
/// </summary>
public static string[] e_skill_setumei_tbl = new string[]{
		"Single: Attacks by ramming into the enemy. Drop items","are stolen at a certain rate.","",
		"1A: ATK 25％ up.","(Effective for %3% turns.)","",
		"AE: Attacks with 4 shockwaves.","","",
		"1A: SPD 25％ up.","(Effective for %3% turns.)","",
		"AA: ATK 25％ up.","(Effective for %3% turns.)","",
		"Single: Attacks by ramming into the enemy.","Target ATK 30％ down.","(Effective for %3% turns.)",
		"Self: ATK 50％ up, but DEF 25％ down.","(Effective for %3% turns.)","",
		"Single: Slashes in a cross formation.","","",
		"Self: Counter attacks for 5x the damage received from","a normal attack.","(Effective for %3% turns.)",
		"AE: Attacks randomly 4-6 times with a tornadoes.","","",
		"1A: Attack power 50％ up.","(Effective for %3% turns.)","",
		"Single: Attacks by ramming hard into the enemy.","Target ATK 30％ down.","(Effective for %3% turns.)",
		"AA: SPD 25％ up.","(Effective for %3% turns.)","",
		"AE: Attacks randomly 6-8 times with cutting rain.","","",
		"AA: ATK 50％ up.","(Effective for %3% turns.)","",
		"Single: Attacks 5 times.","","",
		"1A: Restores %100%-%500% HP.","","",
		"Single: Attacks using faint holy energi and causes","confusion. (Effective for %3% turns.)","",
		"1A: 10％ of HP is restored each turn.","(Effective for %3% turns.)","",
		"1A: Restores %400%-%2000% HP.","","",
		"Single: Attacks using powerful holy energi and causes","paralysis. (Effective for %3% turns.)","",
		"AA: Restores %400%-%2000% HP.","","",
		"1A: Revives swoon with %25%％ HP.","","",
		"AA: Cures %1% abnormal status effect in the following","order: gnome, paralysis, sleep, poison, confusion &","curse.",
		"Single: Attacks using powerful holy energi and causes","paralysis. (Effective for %3% turns.)","",
		"1A: 25％ of HP is restored each turn.","(Effective for %3% turns.)","",
		"1A: Restores %1000%-%5000% HP.","","",
		"AA: Revives swoon with %25%％ HP.","","",
		"1A: Restores %1500%-%7500% HP.","","",
		"Single: Attacks using fierce holy energi and causes","paralysis. (Effective for %3% turns.)","",
		"AA: Restores %1500%-%7500% HP.","","",
		"Single: Attacks using fierce holy energi and causes","paralysis. (Effective for %3% turns.)","",
		"Single: Attacks with a small flame.","","",
		"Single: Attacks in a way to siphon even energi.","Damage dealt is restored as EP.","",
		"Single: SPD 25％ down.","(Effective for %3% turns.)","",
		"AE: Attacks with an explosion.","","",
		"Single: An energi attack that creates a poison mist.","(Effective for %3% turns.)","",
		"Single: Attacks with a large flame.","","",
		"Single: An energi attack that unleashes sleeping gas.","(Effective for %3% turns.)","",
		"Single: Unleashes a light projectile.","30％ of damage dealt is restored as HP.","",
		"AE: Attacks with an massive explosion and causes","poison.","(Effective for %3% turns.)",
		"Single: Prevents energi from being used.","(Effective for %3% turns.)","",
		"AE: Causes 7 meteorites to rain down.","","",
		"Single: Damages and shrinks the size of a target with","an energi-laden smoke. (Effective for %3% turns.)","",
		"Single: Attacks with a huge flame.","","",
		"Single: Dispels %1% parameter enhancing effect.","","",
		"AE: Attacks with an ultra-powerful explosion.","","",
		"Single: Causes meteors to crash down from above.","","",
		"Single: Attacks with a heavy blow.","","",
		"Causes physical attacks aimed at a character to be","directed at self. Boost slot recovery also increases","to 2. (Effective for %3% turns.)",
		"1A: Restores %160%-%800% HP.","","",
		"AE: Attacks randomly 4-6 times with powerful blows.","","",
		"1A: DEF 25％ up.","(Effective for %3% turns.)","",
		"Single: Attacks using holy energi.","MND 25％ down.","(Effective for %3% turns.)",
		"1A: Restores %720%-%3600% HP.","","",
		"Single: Cuts in a spinning motion 4 times.","","",
		"Self: DEF 50％ up.","(Effective for %3% turns.)","",
		"AE: Attacks randomly 4-6 times with fierce blows.","","",
		"Single: Attacks using powerful holy energi.","MND 25％ down.","(Effective for %3% turns.)",
		"1A: Restores %1200%-%6000% HP.","","",
		"AA: DEF 50％ up.","(Effective for %3% turns.)","",
		"Single: Cuts in a sharp spinning motion 4 times.","","",
		"Causes physical attacks aimed at a character to be","directed at self. Boost slot recovery remains at 1.","(Effective for %3% turns.)",
		"Single: Slashes with a fierce cutting wave.","","",
		"Single: Attacks with a sharp blow and delays target","action speed.","",
		"Single: Prevents all abnormal status.","(Effective for %3% turns.)","",
		"Single: Attacks with a sharp blow.","The greater the user HP, the greater the strength.","",
		"Single: Attacks using holy energi.","ATK & DEF power 25％ down.","(Effective for %3% turns.)",
		"Causes physical attacks aimed at a character to be","directed at self. Boost slot recovery remains at 1.","(Effective for %3% turns.)",
		"Single: Attacks with an explosion.","MND & SPD 25％ down.","(Effective for %3% turns.)",
		"Single: Attacks with a brilliant burst and causes the","target to face the rear.","",
		"Self: Reflects energi.","(Effective for %3% turns.)","",
		"Single: Attacks swiftly 4 times.","","",
		"Self: All parameters up.","The less the user HP, the greater the effects.","(Effective for %3% turns.)",
		"AA: Restores %2000%-%9999% HP.","","",
		"AE: Attacks with a massive explosion.","","",
		"Single: Attacks with a converging shockwave.","AA: The less the HP, the greater the strength.","",
		"Single: Attacks with converging energi.","AA: The more the HP, the greater the strength.","",
		"AE: An energi attack that sacrifices everything.","The less the users HP, the greater the strength.","",
		"AE: Attacks with a massive explosion.","","",
		"1A: All attack damage is doubled.","(Multiple use: X)","(Effective for 3 turns.)",
		"Self: All damage received from the enemy is returned","two-fold.(Effective for 5 turns.)","",
		"1A: All attack damage x3.","(Multiple use: X)","(Effective for 3 turns.)",
		"Counters 100x when normal attack damage received.","(Effective for 3 turns.)","",
		"Instantly moves a character to the head of the battle order","and restores all boost slots. However, this ability cannot be","used on the user.",
		"AA: Restores 50％ HP & 25％ HP each turn.","(Effective for 3 turns.)","",
		"AA: Restores all boost slots.","","",
		"Self: Swoon. AA: Revives with HP & EP 100％","","",
		"Self: Restores EP 100％ after unleashed.","The next turn EP is not consumed.","",
		"AA: Restores EP 100％ & energi damage x2.","(Multiple use: X)","(Effective for 3 turns.)",
		"Unused","","","Unused","","",
		"Self: All damage is nullified.","(Effective for 3 turns.)","",
		"AA: All damage is nullified.","(Effective for 2 turns.)","",
		"Unused","","",
		"Unused","","",
		"Unused","","",
		"Unused","","",
		"Unused","","",
		"Unused","","",
		"Unused","","",
		"Unused","","",
		"Unused","","",
		"Unused","","",
		"Unused","","",
		"Unused","","",
		"","",
		"Unused","","",
		"Unused","",""
};

/// <summary>
/// A one-element string array, so Length is 1 and index 0 is its only valid entry.
/// </summary>
public static string [] prologue_str = new string[]{
		""
};

/// <summary>
/// Declared without an access modifier, so it is private to gameSystem, as is e_prologue2_str. Each
/// row is a pair: a code string, always "0", "4" or "9", and the text to show. Every "0" row
/// carries a single full-width space, so it displays as an empty line. The codes are strings, not
/// ints, and must be compared as strings or parsed.
/// </summary>
static string [][] prologue2_str = new string[][]{

			new string[]{"4","アルファディア ジェネシス２"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― キャスト ―"},new string[]{"0","　"},
			new string[]{"4","ディオン"},new string[]{"0","　"},
			new string[]{"9","相田 一"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","シフォン / アウラ"},new string[]{"0","　"},
			new string[]{"9","青木 花"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","エリーゼ / エナ / マルク"},new string[]{"0","　"},
			new string[]{"9","石井 舞"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","フォルカー / ヘルマン将軍"},new string[]{"0","　"},
			new string[]{"9","上野 拓"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","ユリウス皇子"},new string[]{"0","　"},
			new string[]{"9","江口 悠"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","フリートヘルム帝 / ナレーション"},new string[]{"0","　"},
			new string[]{"9","遠藤 剛"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","テオドール教皇"},new string[]{"0","　"},
			new string[]{"9","小野 実"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","カミル副将軍"},new string[]{"0","　"},
			new string[]{"9","加藤 陸"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","シモーヌ"},new string[]{"0","　"},
			new string[]{"9","川村 澪"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","リズ / 男の子"},new string[]{"0","　"},
			new string[]{"9","菊池 凛"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","ポワソン村長 / フーゴ / 帝国軍兵士"},new string[]{"0","　"},
			new string[]{"9","工藤 昇"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","アルノー / ドニ / ロラン / ゲール町長 / 帝国軍兵士Ｂ"},new string[]{"0","　"},
			new string[]{"9","小松 蓮"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","エドモン / ジャック / シャーンブル町長 / アルブル村長"},new string[]{"0","　"},
			new string[]{"9","斉藤 湊"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― 製作スタッフ ―"},new string[]{"0","　"},
			new string[]{"4","BRADEZO"},new string[]{"0","　"},
			new string[]{"4","― ディレクター ―"},new string[]{"0","　"},
			new string[]{"9","坂本 修"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― メインプログラム ―"},new string[]{"0","　"},
			new string[]{"9","佐野 亮"},
			new string[]{"9","島田 聡"},new string[]{"0","　"},
			new string[]{"0","　"},
			new string[]{"4","― シナリオ ―"},new string[]{"0","　"},
			new string[]{"9","杉山 智"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― キャラクター ―"},new string[]{"0","　"},
			new string[]{"9","ひの なつ"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― タイトルデザイン ―"},new string[]{"0","　"},
			new string[]{"9","高橋 結"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― システムデザイン ―"},new string[]{"0","　"},
			new string[]{"9","坂本 修"},
			new string[]{"9","千葉 早苗"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― メインスクリプト ―"},new string[]{"0","　"},
			new string[]{"9","土屋 茜"},
			new string[]{"9","内藤 静"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― サブスクリプト ―"},new string[]{"0","　"},
			new string[]{"9","中野 瞳"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― バトル構成 ―"},new string[]{"0","　"},
			new string[]{"9","西田 翼"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― チップデザイン ―"},new string[]{"0","　"},
			new string[]{"9","野口 薫"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― ３Ｄデザイン ―"},
			new string[]{"4","― エフェクト ―"},new string[]{"0","　"},
			new string[]{"9","橋本 勇　　千葉 早苗"},
			new string[]{"9","内藤 静　　野口 薫"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― ＱＡ ―"},new string[]{"0","　"},
			new string[]{"9","内藤 静　　土屋 茜"},
			new string[]{"9","千葉 早苗　　西田 翼"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― サウンド制作 ―"},new string[]{"0","　"},
			new string[]{"4","TONEWAVE WORKS"},new string[]{"0","　"},
			new string[]{"9","平野 恵子"},
			new string[]{"9","福田 豊"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― 音声制作 ―"},new string[]{"0","　"},
			new string[]{"4","― 音響プロデューサー ―"},new string[]{"0","　"},
			new string[]{"9","藤井 学"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― アドバイザー ―"},new string[]{"0","　"},
			new string[]{"9","堀 正"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― 録音演出 ―"},new string[]{"0","　"},
			new string[]{"9","前田 進"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― 編集エンジニア ―"},new string[]{"0","　"},
			new string[]{"9","松井 航"},
			new string[]{"9","松本 哲"},
			new string[]{"9","三浦 仁"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― 収録スタジオ ―"},new string[]{"0","　"},
			new string[]{"9","リーフホール録音"},
			new string[]{"9","ブルーベルルームズ"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― 音響制作 ―"},new string[]{"0","　"},
			new string[]{"9","有限会社サウンドピア"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― プロデュース ―"},new string[]{"0","　"},
			new string[]{"4","PRIRITEC"},new string[]{"0","　"},
			new string[]{"4","― エグゼクティブプロデューサー ―"},new string[]{"0","　"},
			new string[]{"9","村田 勝"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― オープニングムービー ―"},new string[]{"0","　"},
			new string[]{"9","宮本 隆"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― アプリアイコンデザイン ―"},new string[]{"0","　"},
			new string[]{"9","矢野 明"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― ＷＥＢデザイン ―"},new string[]{"0","　"},
			new string[]{"9","山下 陽子"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― プロモーション ―"},new string[]{"0","　"},
			new string[]{"9","横山 恵美"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― プロモーションムービー ―"},new string[]{"0","　"},
			new string[]{"9","和田 由紀"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― 海外プロモーション ―"},new string[]{"0","　"},
			new string[]{"9","Luca Ferri"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― ＱＡ ―"},new string[]{"0","　"},
			new string[]{"9","新井 康　　今井 愛"},
			new string[]{"9","岡田 直樹　　片山 清"},
			new string[]{"9","北原 節子"},
			new string[]{"9","PRIRITEC HIGASHIHIROSHIMA STUDIO"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― スペシャルサンクス ―"},new string[]{"0","　"},
			new string[]{"9","栗田 守"},
			new string[]{"9","小林 輝"},
			new string[]{"9","近藤 透"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― シナリオアシスタント ―"},new string[]{"0","　"},
			new string[]{"9","酒井 大樹"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― アシスタントディレクター ―"},new string[]{"0","　"},
			new string[]{"9","杉本 卓"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― ディレクター ―"},new string[]{"0","　"},
			new string[]{"9","関 洋平"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― 制作 ―"},new string[]{"0","　"},
			new string[]{"9","BRADEZO"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― 販売 ―"},new string[]{"0","　"},
			new string[]{"9","PRIRITEC"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― 著作 ―"},
			new string[]{"9","(C)2014 PRIRITEC/BRADEZO"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"}

};

/// <summary>
/// Same pair layout and the same "0", "4" and "9" codes as prologue2_str, but not row-aligned with
/// it. It contains rows, and one whole section, that the Japanese table lacks. An index into one
/// table therefore does not select the corresponding line of the other, and each table has to be
/// walked on its own up to its own Length.
/// </summary>
static string [][] e_prologue2_str = new string[][]{
			new string[]{"4","Alphadia Genesis 2"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Cast ―"},new string[]{"0","　"},
			new string[]{"4","Dion"},new string[]{"0","　"},
			new string[]{"9","Hajime Aida"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","Chiffon / Aurra"},new string[]{"0","　"},
			new string[]{"9","Hana Aoki"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","Elize/ Enah/ Mark"},new string[]{"0","　"},
			new string[]{"9","Mai Ishii"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","Faulkner / General Herman"},new string[]{"0","　"},
			new string[]{"9","Taku Ueno"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","Prince Julius"},new string[]{"0","　"},
			new string[]{"9","Yu Eguchi"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","Emperor Freidhelm / Narrator"},new string[]{"0","　"},
			new string[]{"9","Tsuyoshi Endo"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","Former Emperor, Theodore"},new string[]{"0","　"},
			new string[]{"9","Minoru Ono"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","Major Kamil"},new string[]{"0","　"},
			new string[]{"9","Riku Kato"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","Simone"},new string[]{"0","　"},
			new string[]{"9","Mio Kawamura"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","Liz / Boy"},new string[]{"0","　"},
			new string[]{"9","Rin Kikuchi"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","Mayor Pohasson / Hugo / Imperial Soldier"},new string[]{"0","　"},
			new string[]{"9","Noboru Kudo"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","Arnold / Donny / Roland / Mayor Gaille / Imperial Soldier B"},new string[]{"0","　"},
			new string[]{"9","Ren Komatsu"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","Edmund / Jack / Mayor Chambre / Mayor Arbell"},new string[]{"0","　"},
			new string[]{"9","Minato Saito"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Production Staff ―"},new string[]{"0","　"},
			new string[]{"4","BRADEZO"},new string[]{"0","　"},
			new string[]{"4","― Director ―"},new string[]{"0","　"},
			new string[]{"9","Osamu Sakamoto"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Main Program ―"},new string[]{"0","　"},
			new string[]{"9","Ryo Sano"},
			new string[]{"9","Satoshi Shimada"},new string[]{"0","　"},
			new string[]{"0","　"},
			new string[]{"4","― Scenario ―"},new string[]{"0","　"},
			new string[]{"9","Tomo Sugiyama"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Character Design ―"},new string[]{"0","　"},
			new string[]{"9","Natsu Hino"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Title Design ―"},new string[]{"0","　"},
			new string[]{"9","Yui Takahashi"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― System Design ―"},new string[]{"0","　"},
			new string[]{"9","Osamu Sakamoto"},
			new string[]{"9","Sanae Chiba"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Main Script ―"},new string[]{"0","　"},
			new string[]{"9","Akane Tsuchiya"},
			new string[]{"9","Shizuka Naito"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Subscript ―"},new string[]{"0","　"},
			new string[]{"9","Hitomi Nakano"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Battle Structure ―"},new string[]{"0","　"},
			new string[]{"9","Tsubasa Nishida"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Chip Design ―"},new string[]{"0","　"},
			new string[]{"9","Kaoru Noguchi"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― 3D Design ―"},
			new string[]{"4","― Effects ―"},new string[]{"0","　"},
			new string[]{"9","Isamu Hashimoto　　Sanae Chiba"},
			new string[]{"9","Shizuka Naito　　Kaoru Noguchi"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Quality Assurance ―"},new string[]{"0","　"},
			new string[]{"9","Shizuka Naito　　Akane Tsuchiya"},
			new string[]{"9","Sanae Chiba　　Tsubasa Nishida"},new string[]{"0","　"},
			new string[]{"9","Peter Lowell　　Chen Li Wei"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Sound Production ―"},new string[]{"0","　"},
			new string[]{"4","TONEWAVE WORKS"},new string[]{"0","　"},
			new string[]{"9","Keiko Hirano"},
			new string[]{"9","Yutaka Fukuda"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Voice Production ―"},new string[]{"0","　"},
			new string[]{"4","― Sound Effect Producer ―"},new string[]{"0","　"},
			new string[]{"9","Manabu Fujii"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Advisor ―"},new string[]{"0","　"},
			new string[]{"9","Tadashi Hori"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Recording Director ―"},new string[]{"0","　"},
			new string[]{"9","Susumu Maeda"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Editing Engineer ―"},new string[]{"0","　"},
			new string[]{"9","Wataru Matsui"},
			new string[]{"9","Tetsu Matsumoto"},
			new string[]{"9","Jin Miura"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Recording Studio ―"},new string[]{"0","　"},
			new string[]{"9","Leafhall Recording"},
			new string[]{"9","Bluebell Rooms"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Sound Effect Production ―"},new string[]{"0","　"},
			new string[]{"9","Soundpier Ltd."},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Translation ―"},new string[]{"0","　"},
			new string[]{"9","Owen Hartley"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Produced by ―"},new string[]{"0","　"},
			new string[]{"4","PRIRITEC"},new string[]{"0","　"},
			new string[]{"4","― Executive Producer ―"},new string[]{"0","　"},
			new string[]{"9","Masaru Murata"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Opening Movie ―"},new string[]{"0","　"},
			new string[]{"9","Takeshi Miyamoto"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Application Icon Design ―"},new string[]{"0","　"},
			new string[]{"9","Akio Yano"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Web Design ―"},new string[]{"0","　"},
			new string[]{"9","Yoko Yamashita"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Promotion ―"},new string[]{"0","　"},
			new string[]{"9","Emi Yokoyama"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Promotion Movie ―"},new string[]{"0","　"},
			new string[]{"9","Yuki Wada"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Overseas Promotion ―"},new string[]{"0","　"},
			new string[]{"9","Luca Ferri"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Quality Assurance ―"},new string[]{"0","　"},
			new string[]{"9","Ko Arai　　Ai Imai"},
			new string[]{"9","Naoki Okada　　Kiyoshi Katayama"},
			new string[]{"9","Setsuko Kitahara"},
			new string[]{"9","PRIRITEC HIGASHIHIROSHIMA STUDIO"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Special Thanks ―"},new string[]{"0","　"},
			new string[]{"9","Mamoru Kurita"},
			new string[]{"9","Hikaru Kobayashi"},
			new string[]{"9","Toru Kondo"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Scenario Assistant ―"},new string[]{"0","　"},
			new string[]{"9","Daiki Sakai"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Assistant Director ―"},new string[]{"0","　"},
			new string[]{"9","Suguru Sugimoto"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Director ―"},new string[]{"0","　"},
			new string[]{"9","Yohei Seki"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Production ―"},new string[]{"0","　"},
			new string[]{"9","BRADEZO"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Marketing ―"},new string[]{"0","　"},
			new string[]{"9","PRIRITEC"},new string[]{"0","　"},new string[]{"0","　"},
			new string[]{"4","― Copyright ―"},
			new string[]{"9","(C)2014 PRIRITEC/BRADEZO"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"},new string[]{"0","　"}

};

/// <summary>
/// Eight formation names, indices 0–7, aligned with e_jinkei_name_tbl and with both formation
/// description tables, each of which also holds eight entries.
/// </summary>
public static string[] jinkei_name_tbl = new string[]{
		"ノーマル","ダイヤ","ウイング","ブレイド","イージス","スピード","ボックス","ジグザグ"
};
	
/// <summary>
/// Eight English names, same indices as jinkei_name_tbl; for example index 4 is "Aegis" in English
/// and イージス in Japanese.
/// </summary>
public static string[] e_jinkei_name_tbl = new string[]{
		"Normal","Diamond","Wing","Blade","Aegis","Speed","Box","Zigzag"
};

/// <summary>
/// One description per formation, eight in all, aligned with jinkei_name_tbl. Index 0 describes an
/// experience bonus at the end of battle, while indices 1–7 describe stat boosts at the start of
/// battle.
/// </summary>
public static string[] jinkei_setumei_tbl = new string[]{
		"戦闘終了時、経験値の１０％をボーナスに加算","戦闘開始時、パーティ全員の防御力とＳＰＤ１０％アップ","戦闘開始時、パーティ全員の攻撃力とＭＮＤ１０％アップ","戦闘開始時、パーティ全員の攻撃力２０％アップ",
		"戦闘開始時、パーティ全員の防御力２０％アップ","戦闘開始時、パーティ全員のＳＰＤ２０％アップ","戦闘開始時、パーティ全員のＭＮＤとＳＰＤ１０％アップ",
		"戦闘開始時、パーティ全員の攻撃力と防御力とＭＮＤとＳＰＤ１０％アップ"
};
	
/// <summary>
/// English descriptions, eight entries, index-aligned with jinkei_setumei_tbl; for example index 3
/// gives "Party ATK 20％ up".
/// </summary>
public static string[] e_jinkei_setumei_tbl = new string[]{
		"10％ experience bonus added at end of battle.","Party DEF & SPD 10％ up at start of battle.","Party ATK & MND 10％ up at start of battle.","Party ATK 20％ up at start of battle.",
		"Party DEF 20％ up at start of battle.","Party SPD 20％ up at start of battle.","Party MND & SPD 10％ up at start of battle.",
		"Party ATK, DEF, MND & SPD 10％ up at start of battle."
};

/// <summary>
/// Monster names, index-aligned with e_monster_name_tbl. That was checked through index 29, which
/// is 未設定 here and "Unused" there. Names repeat: ユリウス fills indices 2, 3 and 4, and ヘルマン将軍 fills 5
/// and 6. Separate indices can share a display name, and a name cannot be turned back into one
/// index.
/// </summary>
public static string[] monster_name_tbl = new string[]{
		"ゴッドフリートヘルム","フリートヘルム","ユリウス","ユリウス","ユリウス","ヘルマン将軍","ヘルマン将軍","カミル副将軍",
		"カミル副将軍","冥","フレイ","アウラ","エナ","コロネ","ウォルター","グランド","シガー","ニルス","ペンタッターＺＺ","プップリャ",
		"プッチンプリャ","りっかーさん","ハっちんα","ハっちんβ","ゴルドサージェント","シルバキャプテン",
		"燃え続ける獣","テーンニメッシー","カーリトール","未設定","ジェルルン","ポイズンジェルルン",
		"グリーンムース","ゴールドジェルルン","メタルジェルルン","エナジックエイジ","ストライプビィー","スマイルビィー",
		"マッドビィー","キラービィー","クリスタルビィー","ファイナルビィー","フェアリー","シルフ","ピクシー","スプライト","バルキリー","ダークフォース",
		"ワーウルフ","ソニックビート","ワイルドビースト","アバンチュールネイル","クライミングロアー","ウ・ウォーン","とびうお","とびだせ魚","シーストック",
		"マリンアタッカー","アルビオン","ギョッカイン","ペングーン","ブルーペングーン","ファイターペングーン","メイジペングーン",
		"ナイトペングーン","キングペングーン","牙狼団帝国軍兵士","禿鷹団帝国軍兵士","赤獅子団帝国軍兵士","モーリス軍兵士","白虎団帝国軍兵士",
		"青龍団帝国軍兵士","牙狼団帝国軍騎士","禿鷹団帝国軍騎士","赤獅子団帝国軍騎士","モーリス軍騎士","白虎団帝国軍騎士","青龍団帝国軍騎士",
		"牙狼団帝国軍治癒士","禿鷹団帝国軍治癒士","赤獅子団帝国軍治癒士","モーリス軍治癒士","白虎団帝国軍治癒士",
		"青龍団帝国軍治癒士","牙狼団帝国軍魔道士","禿鷹団帝国軍魔道士","赤獅子団帝国軍魔道士","モーリス軍魔道士","白虎団帝国軍魔道士",
		"青龍団帝国軍魔道士","盗賊","山賊","ダークレイダー","ピレジャー","プランダラー","レッドアサシン","マンイーター","グリーンプラント","ポイズンフラワー",
		"サーラセニア","デンドロビウム","タベマッスーキミ","ヴァルチャー","エアフォース","スナイパーホーク","エナジウィング","ストームロード",
		"シトメナイザー","ゴーレム","アイアンゴーレム","ミスリルゴーレム","クリスタルゴーレム","ゴールデンゴーレム","ウデブンナーグル","ゴーストトリック",
		"シャドーガイスト","ブレインギャザー","ダークヘイズ","デスモービット","ヘルイザナーウ","サラマンダー","スモールドラグーン",
		"ウィンドブルム","ウィングマージ","ダークドラグーン","ソニックビースト","ドスタウルス","キングドスタウルス","ダークドスタウルス",
		"ライオネットラージ","水晶獣","ファイナルバスター","リザード","ブルーリザード","グリーンリザード","レッドリザード","ホワイトリザード",
		"ダークネスリザード","さまよう木箱","立派な木箱","オキザリングハコ","玉手木箱","フローラルボックス","愛・そして希望","臆病なリッカー","迷子のリッカー",
		"活発なリッカー","泣き虫リッカー","フサフサリッカー","とあるリッカー","ウルフマン","帝国軍兵士ホルガー","ワイバーン","帝国軍兵士ゲオルク","帝国軍兵士",
		"ベヒーモス","ドラゴン","ペングリオン","白の魔道士オイゲン","白の魔道士フーゴ","サーチゴーレム","帝国軍兵士","あやしい男","帝国軍兵士",
		"古代竜","バトルウルフ","ロードウルフ","帝国騎士アヒム","帝国騎士コンラート","白の魔道士ハイモ","白の魔道士ロータル","ガーディアン",
		"ドラゴンメナス","レギオラドラゴン","ドラゴンスター","バリアントドラゴン","メシノウラミー","プクプーク","古代竜エアラッハ","古代竜エスターテ","古代竜オーシェニ","古代竜イヴェール"
};
	
/// <summary>
/// English monster names with the same indices as monster_name_tbl; "Julius" likewise fills 2–4,
/// mirroring the Japanese repeats.
/// </summary>
public static string[] e_monster_name_tbl = new string[]{
		"Divine Freidhelm","Freidhelm","Julius","Julius","Julius","General Herman","General Herman","Major Kamil",
		"Major Kamil","Hades","Fray","Aurra","Enah","Corone","Walter","Grande","Seiger","Nils","Penguin ZZ","Azure Mousse","Mega Mousse","Big Bird","Swarmer α","Swarmer β","Gold Sergeant","Silver Captain",
		"Flaming Beast","Plum Mousse","Lich King","Unused","Gelatin","Poison Gelatin","Green Mousse","Golden Gelatin",
		"Metal Gelatin","Energic Jelly","Striped Bee","Smiling Bee","Angry Bee","Killer Bee","Crystal Bee","Final Bee",
		"Fairy","Sylph","Pixie","Sprite","Valkyrie","Dark Force","War Wolf","Sonic Lupus","Wild Beast","Lycanthrope","Climbing Roar",
		"Howler","Flying Fish","Leaping Fish","Sea Stalker","Marine Attacker","Albion","Piranha","Penguin","Blue Penguin","Fighter Penguin",
		"Energi Penguin","Knight Penguin","King Penguin","Wolf Corps Soldier","Condor Corps Soldier","Lion Corps Soldier","Militia Soldier",
		"Tiger Corps Soldier","Dragon Corps Soldier","Wolf Corps Knight","Condor Corps Knight","Lion Corps Knight","Militia Knight","Tiger Corps Knight",
		"Dragon Corps Knight","Wolf Corps Healer","Condor Corps Healer","Lion Corps Healer","Militia Healer","Tiger Corps Healer","Dragon Corps Healer",
		"Wolf Corps Energist","Condor Corps Energist","Lion Corps Energist","Militia Energist","Tiger Corps Energist","Dragon Corps Energist",
		"Thief","Brigand","Dark Raider","Pillager","Plunderer","Red Assassin","Maneater","Green Plant","Poison Flower",
		"Sarracenia","Dendrobium","Scavenger","Vulture","Air Force","Sniper Hawk","Energi Wing","Storm Lord","Golden Head",
		"Golem","Iron Golem","Mithril Golem","Crystal Golem","Golden Golem","Bone Crusher","Ghost Trick","Shadow Geist","Mind Reaper","Dark Haze",
		"Death Morbid","Scythe Bearer","Salamander","Small Dragon","Windblum","Winged Drake","Dark Dragon","Sonic Beast","Giant Tarus",
		"King Tarus","Dark Tarus","Carnage Eater","Crystal Beast","Final Buster","Lizard","Blue Lizard","Green Lizard","Red Lizard","White Lizard",
		"Dark Lizard","Wandering Crate","Fine Crate","Crate Left Behind","Jeweled Crate","Floral Box","Love and Hope","Cowardly Licker","Wandering Licker",
		"Hyper Licker","Weeping Licker","Tufted Licker","That One Licker","Wolf Man","Imperial Soldier, Holger","Wyvern","Imperial Soldier, George","Imperial Soldier",
		"Behemoth","Dragon","Penglion","White Energist, Eugen","White Energist, Hugo","All-Seeing Golem","Imperial Soldier","Suspicious Man","Imperial Soldier",
		"Ancient Dragon","Battle Wolf","Wolf Lord","Imperial Knight, Andrew","Imperial Knight, Conrad","White Energist, Jessie","White Energist, Luther","Guardian",
		"Dragon Menace","Legion Dragon","Dragon Star","Variant Dragon","Muncher","Bubbler","Tetrarch, Indigar","Tetrarch, Viridi","Tetrarch, Byzan","Tetrarch, Rubis"
};
public static string [][] help = new string[][]{

		new string[] {
		" "
		,"@0*■■■ 「タッチ操作」での移動 ■■■"," "
		,"#000 ","#001$10$ フィールドをタッチすると"
		,"#002$10$ マーカーが表示され、移動します。"
		,"#003$10$ ","#004 ","#005 ","#006 ","#007 ","#008 ","#009 "

		," ","#030 ","#031$10$ 人や物、宝箱などにタッチすると、"
		,"#032$10$ 会話や調べることができます。"
		,"#033 "
		,"#034$10$ 各ショップではテーブルを "
		,"#035$10$ タッチしてください。"
		,"#036 ","#037 ","#038 ","#039 "

		," ","@1*----------------------------------------------------------"," "

		,"@0*■■■ 各種ボタンについて ■■■"," "
		,"#010$10$@3 ①ＭＥＮＵ"
		,"#011$33$ メニュー画面を開きます。"
		,"#012 ","#013$10$@3 ②ＨＰ回復ボタン"
		,"#014$33$ ＥＰを消費してＨＰを回復します。"
		,"#015$33$（回復スキルを使用できる場合のみ） "
		,"#016 "
		,"#017$10$@3 ③方向キー（パッド操作設定時）"
		,"#018$33$ キャラクターが移動します。"
		,"#019 ","$10$@3 ④ＳＡＶＥボタン","$33$ 現在の状態をセーブします。"
		," ","$-256$@3 ⑤世界地図ボタン","$-234$ 世界地図を開きます。"

		," ","$-256$@3 ⑥決定ボタン（パッド操作設定時）"
		,"$-234$ 人や物に対して会話や調べることができます。"
		," ","$-256$@3 ⑦操作方法の切り替え"
		,"$-234$ タッチ操作とパッド操作の切り替えをします。"
		," "," "
	},
		new string[] {
		" "
		,"@0*■■■ ステータス画面について ■■■"," "
		,"#000 ","#001$10$@3 ①レベル"
		,"#002$33$ 現在のレベル（成長度）です。"
		,"#003$33$ ゲージが溜まると上がります。"
		,"#004 ","#005$10$@3 ②ＨＰ：生命力"
		,"#006$33$ ０になると戦闘に参加できません。"
		,"#007 ","#008$10$@3 ③ＥＰ：エナジ力 "
		,"#009$33$ エナジスキル使用時に消費します。"
		," ","$-256$@3 ④各種ステータス"
		,"$-234$ ＳＴＲ：腕力（通常攻撃、物理エナジスキルの効果に影響）"
		,"$-234$ ＶＩＴ：頑強度（物理攻撃に対する防御に影響）"
		,"$-234$ ＭＮＤ：精神力（魔法エナジ攻撃・防御の効果に影響）"
		,"$-234$ ＳＰＤ：素早さ（戦闘中の行動順に影響）"
		," ","$-256$@3 ⑤攻撃力と防御力"
		,"$-234$ 攻撃力：物理攻撃力の総合値"
		,"$-234$ 防御力：物理防御力の総合値"
		," ","$-256$@3 ⑥ページ切り替え"
		,"$-234$ スワイプ操作で習得しているスペシャルスキルの"
		,"$-234$ 一覧を確認したり、ジョブエナジのスキルランクを"
		,"$-234$ 確認できます。"
		," "," "
	},
		new string[] {
		" "
		,"@0*■■■ エナジ ■■■"," "
		,"#040$10$ ＥＰを使用する事で強力な攻撃を"
		,"#041$10$ くり出すのがエナジスキルです。","#042 "
		,"#043$10$ エナジにはファイター・ヒーラー"
		,"#044$10$ メイジ・ナイトのジョブがあり、"
		,"#045$10$ エナジランクが上がるにつれ"
		,"#046$10$ 新しい技を習得していきます。"
		,"#047$10$ ジョブエナジは、アクセサリに"
		,"#048$10$ それぞれのオーブを装備すると"
		,"#049$10$ 変更できます。"
		," ","$-256$@3 ▼ジョブエナジの特徴"
		,"$-256$　　ファイター：直接攻撃・攻撃補助系"
		,"$-256$　　　　　　　　エナジランク１ＵＰにつき ＳＴＲ＋１"
		,"$-256$　　ヒーラー　：体力回復・回復補助系"
		,"$-256$　　　　　　　　エナジランク１ＵＰにつき ＳＰＤ＋１"
		,"$-256$　　メイジ　　：エナジ攻撃・弱体補助系"
		,"$-256$　　　　　　　　エナジランク１ＵＰにつき ＭＮＤ＋１"
		,"$-256$　　ナイト　　：エナジ防御・回復補助系"
		,"$-256$　　　　　　　　エナジランク１ＵＰにつき ＶＩＴ＋１"
		," "
		,"$-256$　　ヒーロー　：４つのジョブを９９にすると"
		,"$-256$　　　　　　　　習得するオールマイティなジョブ。"
		,"$-256$　　　　　　　　オーブの力を必要としないため"
		,"$-256$　　　　　　　　全てのオーブをはずすと"
		,"$-256$　　　　　　　　技が使えるようになる"
		," "
		,"$-256$ エナジスキルの効果はステータス数値に比例して変化します。"
		," "
		,"$-256$ 敵が使う技の中には、発動するための詠唱時間が"
		,"$-256$ かかるものもあります。",""
		,"$-256$ 持続時間のあるエナジスキルは、同じ威力以上の効果を持つ"
		,"$-256$ エナジスキルを重ねがけする事で、持続時間が増加します。",""
		,"@2*イベント戦闘に登場する敵には、状態異常攻撃が効かなかったり"
		,"@2*通常より効果が低い場合があります。"
		," "," "
	},
		new string[] {
		" "
		,"@0*■■■ ブーストスロット ■■■"," "
		,"#000$10$ ５つあるブーストスロットを多く"
		,"#001$10$ 使うことで通常攻撃やエナジ攻撃を"
		,"#002$10$ 強力にすることができます。"
		,"#003$10$ アイテムはスロットを使いません。","#004 "
		,"#005$10$ スロットの回復は"
		,"#006$10$ 　①毎ターン １スロット回復"
		,"#007$10$ 　②戦闘開始時に全スロット回復"
		,"#008$10$ 　③防御すると１スロット回復","#009 "
		," "
		,"$-256$@3 ▼スペシャルスキル "
		,"$-256$ 　　キャラ固有の特別なスキルで、"
		,"$-256$ 　　ブーストスロットを破壊し、戦局を"
		,"$-256$ 　　大きく変えるほどの強大な技を"
		,"$-256$ 　　発動します。"
		," "
		,"$-256$ 　　破壊されたゲージは、破壊されていない"
		,"$-256$ 　　ゲージが満タンの時に、行動ターンが"
		,"$-256$ 　　まわってくると、１つ回復します。"
		,"$-256$ 　　その他、宿屋で寝泊りすることでも"
		,"$-256$ 　　回復します。"
		," "
		,"$-256$@2 　　（破壊されるスロットは最大４つ）"
		," "
	},
		new string[] {
		" "
		,"@0*■■■ 戦闘画面の説明 ■■■"," "
		,"#000$10$ ①行動順リスト（上から順に行動）"
		,"#001$10$ ②簡易ステータス"
		,"#002$10$ ③ブーストスロット"
		,"#003$10$ ④コマンドウィンドウ"
		,"#004$33$ ・通常攻撃","#005$33$ ・エナジスキル"
		,"#006$33$ ・スペシャル（スペシャルスキル）"
		,"#007$33$ ・オート","#008$33$ 　（オート戦闘を実行）"
		,"#009$33$ ・逃走"
		,"$33$ 　戦闘から１００％回避できます"
		,"$33$ 　（一部の戦闘は逃走できません。）"
		,"$33$ ・防御","$33$ ・アイテム"
		," ","#010$10$ ①敵のＨＰ・状態変化ゲージの表示。"
		,"#011$10$ "
		,"#012$10$ ②行動対象の名前が表示されます。"
		,"#013$10$   攻撃やアイテムを使用したい"
		,"#014$10$   相手を、選択してください。","#015 "
		,"#016$10$ ③行動順リストは、選択中の対象や"
		,"#017$10$   スキル発動時間が確認できます。"
		,"#018$10$ （赤色矢印で表示）","#019 "
		,"$10$ ④対象を選択する時、前方に敵が"
		,"$10$   いる後列の敵は選択できません。"
		,"$10$ （選択できない敵は色が黒くなります）"
		," "," "
		,"@1*----------------------------------------------------------"," "
		,"@0*■■■ 特殊モンスター ■■■"," "
		,"$-256$@3▼箱モンスター"
		,"$-256$　他の敵にくらべ、レアなアイテムを持っています。"
		,"$-256$　まれに、モンスターが出てきます。"
		,"$-256$　攻撃をしないまま放置しても、戦闘は終了します。"
		," "
		,"$-256$@3▼デカモンスター"
		,"$-256$　通常よりも巨大なモンスター。"
		," "
		,"$-256$@3▼ミニモンスター"
		,"$-256$　通常よりもすごく小さいモンスター。"
		," "," "
	},
		new string[] {
		" "
		,"@0*■■■ キャラクターの状態 ■■■"," "
		,"#050 ","#051$5$  混　乱 ：対象が敵味方ランダム"
		,"#052$5$  　毒　 ：暫くの間ＨＰにダメージ"
		,"#053$5$  睡　眠 ：行動ができなくなる"
		,"#054$5$  呪　い ：暫くの間ＥＰにダメージ"
		,"#055$5$  麻　痺 ：時々行動できなくなる"
		,"#056$5$ ミニマム：キャラが小さくなり、"
		,"#057$5$　　　　　 与えるダメージが半減、"
		,"#058$5$　　　　　 受けるダメージが倍、"
		,"#059$5$　　　　　 スキルが使えなくなる"," "
		,"@3* 上記の状態は戦闘中に時間が経過することでも治ります。","@3* 睡眠・混乱はダメージを受ける事でも治ります。"
		,"@3* ただし、毒等のターン毎に受けるダメージでは治りません。"," "
		,"@3* 状態異常やステータスダウン効果は一部の強敵に対して、"
		,"@3* 付与確率が下がったり、効果が弱体してかかります。"," "
		,"@1*----------------------------------------------------------"
		," "
		,"$-270$@2▼戦闘不能"
		,"$-270$　味方全員が戦闘不能になるとゲームオーバーとなります。"," "
		,"@1*----------------------------------------------------------"," "
		,"$-270$@2▼オーバーキル（ＯＶＥＲ ＫＩＬＬ）"
		,"$-270$　敵にＨＰが無い状態で攻撃を与えることができると"
		,"$-270$　オーバーキルが発生し､発生回数ごとに獲得するＥＸＰと"
		,"$-270$　ＧＯＬＤが増えます。また、ＥＰが少し回復します。"," "
		,"@1*----------------------------------------------------------"," "
		,"$-270$@2▼レジスト（ＲＥＳＩＳＴ）"
		,"$-270$　状態異常を付与する攻撃をかけた敵が"
		,"$-270$　その効果に耐性があり、かからない場合に"
		,"$-270$　レジストと表示されます。"," "
		,"@1*----------------------------------------------------------"," "
		,"$-270$@2▼先制攻撃"
		,"$-270$　敵が背を向けた状態で戦闘が始まります。"
		,"$-270$　その際、敵を背後から攻撃すると"
		,"$-270$　与えるダメージが増えます。"," "
		,"@1*----------------------------------------------------------"," "
		,"$-270$@2▼不意打ち"
		,"$-270$　先制攻撃とは反対に､味方が背を向けた状態から"
		,"$-270$　戦闘が始まります。"," "
		,"@1*----------------------------------------------------------"
		," "
		,"@0*■■■ 陣形 ■■■"," ","#030 "
		,"#031$10$ スワイプ操作で多様な陣形に変更が "
		,"#032$10$ でき、それぞれ追加効果があります。 ","#033 "
		,"#034$10$ また、陣形効果以外にも、敵との"
		,"#035$10$ 距離が遠いほど受けるダメージと"
		,"#036$10$ 与えるダメージが減少します。"
		,"#037 ","#038 ","#039 "," "," "
		,"@1*----------------------------------------------------------"," "
		,"@0*■■■ 作戦 ■■■"," ","#040 "
		,"#041$10$ あらかじめ戦術を設定していると、"
		,"#042$10$ オート戦闘時に戦術に沿った"
		,"#043$10$ 行動をします。","#044 "
		,"#045$10$ オートモード時に画面をタップすると"
		,"#046$10$ オートモードを解除できます。","#047 ","#048 ","#049 "," "," "
	},
		new string[] {
		" "
		,"@0*■■■ 戦闘結果 ■■■"," "
		,"#020$10$ ①ＥＸＰ　：獲得した経験値"
		,"#021$10$ ②ＧＯＬＤ：獲得した金額"
		,"#022$10$ ③ランク　：戦闘に対する評価"
		,"#023$33$ 敵から攻撃を受けずに勝利、"
		,"#024$33$ 最少手数で敵を殲滅した、"
		,"#025$33$ より強い敵を倒したなどの"
		,"#026$33$ 勝利結果によってランクが決まり"
		,"#027$33$ ボーナスが得られます。","#028 ","#029 "," "," "
	},
		new string[] {
		" "
		,"@0*■■■ クエスト ■■■"," "
		,"#020$10$ 人の頭上に目印の吹き出しが"
		,"#021$10$ 表示されている場合があります。"
		,"#022$10$ その人物から依頼を受けるのが"
		,"#023$10$ クエストです。","#024 "
		,"#025$10$ クエストを受注すると、メニューの"
		,"#026$10$ 戦略内にある「クエスト」に"
		,"#027$10$ 受けた内容の詳細が記されます。","#028 "
		,"#029$10$ クエストの報酬アイテムを"
		,"$10$ 既に上限数まで所持していると、"
		,"$10$ 報酬を受け取れずにクエストを"
		,"$10$ クリアするので注意して下さい。"," "
		,"@1*----------------------------------------------------------"," "
		,"@0*■■■ ガイドについて ■■■"," "
		,"#010$-15$ ダンジョンのスタート地点から"
		,"#011$-15$ ゴール地点までの方向を示しています。","#012 "
		,"#013$-15$ 光が動く方向に進むことで"
		,"#014$-15$ 迷わずにゴール地点にたどり着けます。"
		,"#015$-15$ （左の画像では 左に進みます）","#016 "
		,"#017$-15$ 難易度を「簡単」「通常」にすると"
		,"#018$-15$ 表示されます。","#019 "
		," "
		,"@1*----------------------------------------------------------"," "
		,"@0*■■■ 船の基本操作 ■■■"," "
		,"#000$-35$@2 ▼乗船時","#001$-20$ 船の近くで表示される「のる」ボタンを","#002$-20$ タップすると船に乗ります。","#003 "
		,"#004 "
		,"#005$-35$@2 ▼下船時","#006$-20$ 陸地に隣接すると表示される「おりる」"
		,"#007$-20$ ボタンをタップすると船から降ります。","#008 "
		,"#009 "," "
		,"@1*----------------------------------------------------------"," ","@0*■■■ リッカーの基本操作 ■■■"," "
		,"#040@2 ▼乗る時","#041$5$ リッカーに重なると表示される","#042$5$ 「のる」ボタンをタッチすると","#043$5$ 乗ります。","#044 "
		,"#045@2 ▼降りる時","#046$5$ 「おりる」ボタンをタッチすると","#047$5$ リッカーから降ります。"
		,"#048$5$ 山・森・海の上には降りられません。 ","#049 "," ","#030 "
		,"#031$10$ リッカーは高い山を通過することが"
		,"#032$10$ できませんが、シナリオを進め"
		,"#033$10$ 大人へと成長すると"
		,"#034$10$ 通れるようになります。","#035 ","#036 ","#037 ","#038 ","#039 "
		," "
		,"@1*----------------------------------------------------------"," "
		,"@0*■■■ その他の移動手段 ■■■"," "
		,"$-270$@2▼ゲッタウェー"
		,"$-270$　ダンジョン内のどこにいても自分が"
		,"$-270$　入ってきた入口まで戻ることができる転移機能。"
		,"$-270$　（一部、使えない場合があります）"
		," "
		,"$-270$@2▼テレポーナ"
		,"$-270$　ワールドマップ上で今までに訪れたことのある"
		,"$-270$　町や村まで自由に行き来することができる転移機能。"
		,"$-270$　（一部、使えない場合があります）"
		," ","#050$10$@2▼転送の魔法陣","#051$10$ 魔法陣の上に乗るとダンジョン内の"
		,"#052$10$ 対となっている魔法陣へ移動する","#053$10$ ことができます。","#054 "
		,"#055$10$ 難易度を「簡単」にして発動させると","#056$10$ ＨＰ・ＥＰが回復します。","#057 ","#058 ","#059 "
		," "
		,"@1*----------------------------------------------------------"," "
		,"@0*■■■ アルファディアジェネシス２ポイント（ＡＧ２Ｐ） ■■■"
		," "
		,"$-256$ ＡＧ２Ｐは貴重なアイテムを購入する時に使用します。"
		,"$-256$ ＡＧ２Ｐは全てのセーブファイルで共有されますが、"
		,"$-256$ 購入したアイテムはセーブファイル間では"
		,"$-256$ 共有されません。"
		," "
		,"$-256$ ＡＧ２Ｐを入手するには、課金購入する方法と"
		,"$-256$ ゲーム内で入手する方法があります。"
		," "
		,"$-256$@2 ▼課金購入する方法"
		,"$-234$ メニュー中の「課金ショップ」より購入できます。"
		,"$-234$ 購入時は通信を行いますので、通信状況を"
		,"$-234$ ご確認下さい。"
		," "
		,"$-256$@2 ▼ゲーム内で入手する方法"
		,"$-234$ 戦闘結果がＡランク以上になると、"
		,"$-234$ ＡＧ２Ｐを１ポイント以上獲得できます。"
		," "
		,"$-234$ また、課金ショップのアイテムを購入しなくても"
		,"$-234$ 最後までプレイ可能です。"
		," "
		,"$-256$@2 ▼課金ショップでしか入手出来ないアイテム"
		,"$-234$ 宝箱や敵からのドロップアイテムは除きます。"
		," "
		,"* 巨人の指輪ＩＩ"
		,"* 魔人の指輪ＩＩ"
		,"* 鬼人の指輪ＩＩ"
		,"* 城壁の指輪ＩＩ"
		,"* 博学の指輪ＩＩ"
		,"* 音速の指輪ＩＩ"
		," "
		,"@3* アイテムの性能は、課金ショップ内で確認できます。"
		," "," "
	}
};
/// <summary>
/// English help pages, eight of them, in the order of e_help_head, using the same markers as help.
/// The lines are not aligned with the Japanese pages: each page has its own length and line breaks,
/// so a line index is valid only within one language. Marker numbers such as #000 to #059 appear on
/// both sides.
/// </summary>
public static string [][] e_help = new string [][]{

		new string[] {
		" "
		,"@0*■■■ Tap Controls ■■■"," "
		,"#000 ","#001$10$ Tapping on the screen causes a mark"
		,"#002$10$ to appear, and to which the player"
		,"#003$10$ character will move."
		,"#004 ","#005 ","#006 ","#007 ","#008 ","#009 "
		," ","#030 ","#031$10$ NPCs can be talked to as well as"
		,"#032$10$ places of interest searched simply"
		,"#033$10$ by tapping on them. Shopkeepers","#034$10$ can be spoken to by tapping on"
		,"#035$10$ the tables in front of them."
		,"#036 ","#037 ","#038 ","#039 "
		," ","@1*----------------------------------------------------------"," "
		,"@0*■■■ On-Screen Buttons ■■■"," "
		,"#010$10$@3 ① Menu Button"
		,"#011$33$ Opens the menu screen.","#012 "
		,"#013$10$@3 ② HP Restore Button"
		,"#014$33$ Uses EP to restore HP."
		,"#015$33$ (Only when restorative skills can"
		,"#016$33$ be used.)","#017 "
		,"#018$10$@3 ③ D-Pad (when using gamepad)"
		,"#019$33$ Moves the player character."
		," ","$-256$@3 ④ Save Button","$-234$ Saves the current game data."
		," ","$-256$@3 ⑤ Map Button","$-234$ Opens the world map."
		," ","$-256$@3 ⑥ Confirm Button (when using gamepad)"
		,"$-234$ Engages NPCs and checks areas of interest."
		," ","$-256$@3 ⑦ Controls Button"
		,"$-234$ Swaps between tap controls and the gamepad."
		," "
	},
		new string[] {
		" "
		,"@0*■■■ Status Screen ■■■"," ","#000 ","#001$10$@3 ① Lv: Level"
		,"#002$33$ Shows the level of growth for a","#003$33$ character and levels up when full.","#004 "
		,"#005$10$@3 ② HP: Hit Points"
		,"#006$33$ A character is swoon when this"
		,"#007$33$ reaches 0.","#008 ","#009$10$@3 ③ EP: Energi Points"
		,"#010$33$ This is consumed when energi is"
		,"#011$33$ used."
		," ","$-256$@3 ④ Parameters"
		,"$-234$ STR: Strength (affects physical attacks and skills)"
		,"$-234$ VIT: Vitality (affects physical defense)"
		,"$-234$ MND: Mind (affects energi attacks and defense)"
		,"$-234$ SPD: Speed (affects battle order)"
		," ","$-256$@3 ⑤ ATK & DEF"
		,"$-234$ ATK: Total physical attack power"
		,"$-234$ DEF: Total physical defense"
		," ","$-256$@3 ⑥ Changing Pages"
		,"$-234$ By swiping the screen, special skill and job energi"
		,"$-234$ ranks can be viewed.","$-234$ "
	},
		new string[] {
		" "
		,"@0*■■■ Energi ■■■"," "
		,"#040$10$ Energi are powerful attacks that"
		,"#041$10$ can be unleashed by using EP.","#042 "
		,"#043$10$ Regarding energi, there are various"
		,"#044$10$ job classes that include fighter,"
		,"#045$10$ healer, energist, and knight. As"
		,"#046$10$ the rank for these particular jobs"
		,"#047$10$ increases, new skills are learned."
		,"#048$10$ Job energi itself can be changed by"
		,"#049$10$ equipping various orbs."," ","$-256$@3 ▼Job Energi Characteristics"
		,"$-256$　　Fighter: Normal Attacks"
		,"$-256$　　　　　　　　STR+1 for every energi rank up."," "
		,"$-256$　　Healer: Recovery & Curing"
		,"$-256$　　　　　　　　SPD+1 for every energi rank up."," "
		,"$-256$　　Energist: Energi & Parameter Degradation"
		,"$-256$　　　　　　　　MND+1 for every energi rank up."," "
		,"$-256$　　Knight: Defense & Recovery"
		,"$-256$　　　　　　　　VIT+1 for every energi rank up."," "
		,"$-256$　　Hero: When all four of the above job energi ranks have"
		,"$-256$　　　　　reached 99, this almighty job becomes available."
		,"$-256$　　　　　Since it requires no orbs, skills can be used"
		,"$-256$　　　　  without one equipped."," "
		,"$-256$ Energi effects are proportionate to character parameters."," "
		,"$-256$ Among skills used by the enemy are some that"
		,"$-256$ require time to unleash.",""
		,"$-256$ When energi with durations are doubled with the same"
		,"$-256$ or more powerful ones, their duration is extended.",""
		,"@2*Enemies that appear in event battles are, for the most part,"
		,"@2*unsusceptible to abnormal status."
	},
				new string[] {
		" "
		,"@0*■■■ Boost Slots ■■■"," "
		,"#000$10$ The more boost slots of the five"
		,"#001$10$ available used the more powerful"
		,"#002$10$ attacks and energi become."
		,"#003$10$ Items do not use boost slots.","#004 "
		,"#005$10$ Boost Slots Are Restored:"
		,"#006$10$ 　① 1 each turn."
		,"#007$10$ 　② All at the start of a battle."
		,"#008$10$ 　③ +1 by defending in battle.","#009 "
		," ","$-256$@3 ▼Special Skill"
		,"$-256$ 　　When a special skill is used it will break"
		,"$-256$ 　　boost slots, but can easily turn the tide"
		,"$-256$ 　　of battle."
		," "
		,"$-256$ 　　As for the broken gauge, when it becomes full,"
		,"$-256$ 　　and a character's turn comes around, 1 slot"
		,"$-256$ 　　will be restored. These can also be restored by"
		,"$-256$ 　　sleeping at the inn."
		," "
		,"$-256$@2 　　 (A maximum of 4 slots can be broken.)"," "," "," "
	},
		new string[] {
		" "
		,"@0*■■■ Battle Screen ■■■"," ","#000$10$ ① Battle Order (Top goes first)"
		,"#001$10$ ② Status window","#002$10$ ③ Boost Slots"
		,"#003$10$ ④ Command Window","#004$33$ ・Attack"
		,"#005$33$ ・Energi","#006$33$ ・Special Skill"
		,"#007$33$ ・Auto","#008$33$  (Activates auto-battle)"
		,"#009$33$ ・Flee"
		,"$33$ 　Battles can be avoided"
		,"$33$ 　(except certain event battles)."
		,"$33$ ・Defend","$33$ ・Item",
		" ","#010$10$ ① Displays enemy HP/status.","#011$10$ "
		,"#012$10$ ② Target names appear here."
		,"#013$10$   At this time a target can be"
		,"#014$10$   selected.","#015 "
		,"#016$10$ ③The battle order is used to see"
		,"#017$10$ the target and charge time for"
		,"#018$10$ skills (indicated by a red arrow).","#019 "
		,"$10$ ④ When an enemy is in the vanguard,"
		,"$10$  an enemy in the rearguard cannot"
		,"$10$  be selected. (Unselectable enemies"
		,"$10$  appear in black.)"
		," "
		,"@1*----------------------------------------------------------"," "
		,"@0*■■■ Special Monsters ■■■"," "
		,"$-256$@3▼Crate Monsters"
		,"$-256$　These carry more rare items in comparison to other"
		,"$-256$　monsters. Occasionally, a monster will pop out of them."
		,"$-256$　Battles will also even if they are not defeated."
		," "
		,"$-256$@3▼Giant Monsters"
		,"$-256$　These are much larger than normal monsters."," "
		,"$-256$@3▼Tiny Monsters"
		,"$-256$　These are much smaller than normal monsters."," "," "
	},
		new string[] {
		" "
		,"@0*■■■ Abnormal Status ■■■"," ","#050 ","#051$5$  Confusion: Attack target is random."
		,"#052$5$  Poison: Incremental HP damage."
		,"#053$5$  Sleep: Slumber overtakes character."
		,"#054$5$  Curse: Incremental EP damage."
		,"#055$5$  Paralysis: Sometimes unable to move."
		,"#056$5$  Gnome: Physical damage dealt is"
		,"#057$5$　　　　halved for several turns,","#058$5$　　　　damage received is doubled,"
		,"#059$5$　　　　and energi cannot be used."," "
		,"@3* A character will recover from abnormal status in battle"
		,"@3* after a certain number of turns. Sleep and confusion will"
		,"@3* recover when damage is received, but poison will not."," "
		,"@3* Be aware certain powerful foes may be strong or"
		,"@3* immune to abnormal status or parameter reducing effects."," "
		,"@1*----------------------------------------------------------"
		," "
		,"$-270$@2▼Swoon"
		,"$-270$　If the party is defeated, the game will be over."," "
		,"@1*----------------------------------------------------------"," "
		,"$-270$@2▼Overkills"
		,"$-270$　When using a skill that deals damage multiple times, if"
		,"$-270$　enemy HP is exhausted before it finishes, it will result"
		,"$-270$　in an overkill, and increase EXP, gold, and restore some EP."," "
		,"@1*----------------------------------------------------------"," "
		,"$-270$@2▼Resistance"
		,"$-270$　Enemies have varying resistances to abnormal status and"
		,"$-270$　when an attempt by a character to cause one fails, the"
		,"$-270$　word ”Resist” will be displayed."," "
		,"@1*----------------------------------------------------------"," "
		,"$-270$@2▼Preemptive Strike"
		,"$-270$　In a preemptive strike, the battle begins with the party"
		,"$-270$　facing the enemy from the rear. Attacking from behind will"
		,"$-270$　increase the damage and cause an enemy to face the party."," "
		,"@1*----------------------------------------------------------"," "
		,"$-270$@2▼Caught Off Guard"
		,"$-270$　This is the opposite of a preemptive strike. The battle"
		,"$-270$　begins with the enemy facing the party's rear and the"
		,"$-270$　formation lines switched.","@1*----------------------------------------------------------"
		," ","@0*■■■ Formations ■■■"," ","#030 "
		,"#031$10$ By swiping the screen, formations"
		,"#032$10$ can be changed, each with varying"
		,"#033$10$ effects.","#034 "
		,"#035$10$ Aside from formations, the distance"
		,"#036$10$ from enemies changes the amount of"
		,"#037$10$ damage dealt and received.","#038 "
		,"#039 "
		," "," ","@1*----------------------------------------------------------"
		," ","@0*■■■ Strategy ■■■"," ","#040 "
		,"#041$10$ When a strategy has been preset, it"
		,"#042$10$ will be used automatically during"
		,"#043$10$ battle.","#044 "
		,"#045$10$ Tapping the screen when in auto"
		,"#046$10$ mode will disable it.","#047 ","#048 ","#049 "," "," "
	},
		new string[] {
		" "
		,"@0*■■■ Battle Results ■■■"," ","#020$10$ ① EXP: Experience earned."
		,"#021$10$ ② Gold: Gold earned."
		,"#022$10$ ③ Rank: The battle rating.","#023$33$ Gaining victory without taking"
		,"#024$33$ damage, eliminating the enemies"
		,"#025$33$ with the least work, and defeating"
		,"#026$33$ stronger enemies all factor in to"
		,"#027$33$ the battle results. Bonuses are","#028$33$ received based on this rank.","#029 "," "," "
	},
		new string[] {
		" "
		,"@0*■■■ Quests ■■■"," ","#020$10$ At times, the player will encounter"
		,"#021$10$ NPCS with an animated mark of"
		,"#022$10$ frustration above their heads."
		,"#023$10$ Accepting their requests are quests.","#024 "
		,"#025$10$ After accepting a quest, details"
		,"#026$10$ can be viewed under the ”Quest”"
		,"#027$10$ section of the menu.","#028 "
		,"#029$10$ Clearing quests will net the player","$10$ rewards, if the party is carrying"
		,"$10$ too much of an item, they cannot","$10$ claim it as a reward from a client."," "
		,"@1*----------------------------------------------------------"," "
		,"@0*■■■ Guides ■■■"," ","#010$-15$ These unobtrusive lights show the way"
		,"#011$-15$ from the start to end of a dungeon."
		,"#012 ","#013$-15$ Following them in the direction they"
		,"#014$-15$ move will lead the player to the goal."
		,"#015$-15$ (The example shows the player to go"
		,"#016$-15$ left.)","#017 "
		,"#018$-15$ Guides can be seen in both easy and"
		,"#019$-15$ normal modes."," "
		,"@1*----------------------------------------------------------"," "
		,"@0*■■■ Ship Controls ■■■"," "
		,"#000$-35$@2 ▼Boarding"
		,"#001$-20$ The ship can be boarded by tapping on"
		,"#002$-20$ the Ride button that appears when"
		,"#003$-20$ standing adjacent to it.","#004 "
		,"#005$-35$@2 ▼Deboarding"
		,"#006$-20$ Tapping the Get Off button in places"
		,"#007$-20$ where it appears, will allow the party"
		,"#008$-20$ to deboard.","#009 "
		," "
		,"@1*----------------------------------------------------------"," "
		,"@0*■■■ Licker Controls ■■■"," "
		,"#040@2 ▼Riding"
		,"#041$5$ The Licker can be ridden by tapping"
		,"#042$5$ on the Ride button that appears when"
		,"#043$5$ approached.","#044 "
		,"#045@2 ▼Dismounting"
		,"#046$5$ Tapping the Get Off button in places"
		,"#047$5$ it appears will allow the party to"
		,"#048$5$ dismount. This cannot be done over"
		,"#049$5$ mountains, forests, or ocean."," "
		,"#030$10$ The Licker cannot fly over high"
		,"#031$10$ mountains at first, but as the"
		,"#032$10$ story progresses, and it matures,"
		,"#033$10$ it will be able to do so."
		,"#034$10$ ","#035 ","#036 ","#037 ","#038 ","#039 "
		," "
		,"@1*----------------------------------------------------------"," "
		,"@0*■■■ Warping ■■■"," "
		,"$-270$@2▼When in Dungeons"
		,"$-270$　This warps the party to the entrance of a"
		,"$-270$　dungeon they entered by."
		,"$-270$　(This cannot be used in certain instances.)"
		," "
		,"$-270$@2▼When Outside"
		,"$-270$　This warps the party to a previously visited"
		,"$-270$　settlement from the world map."
		,"$-270$　(This cannot be used in certain instances.)"
		," ","#050$10$@2▼Pentacles","#051$10$ Stepping on a pentacle in a dungeon"
		,"#052$10$ allows the party to warp to its"
		,"#053$10$ connecting point(s).","#054 "
		,"#055$10$ In easy mode, these same pentacles","#056$10$ also restore HP & EP.","#057 ","#058 ","#059 "
		," "
		,"@1*----------------------------------------------------------"," "
		,"@0*■■■ Alphadia Genesis 2 Points (AG2P) ■■■"," "
		,"$-256$ AG2P is used to purchase rare items from the online shop."
		,"$-256$ While these points are shared between save files, the items"
		,"$-256$ purchased using them are not."
		,"$-256$ "," "
		,"$-256$ There are two ways to obtain them: purchasing them"
		,"$-256$ through the online shop and by earning them."
		," "
		,"$-256$@2 ▼In-Game Transactions"
		,"$-234$ This is when points are purchased over the network."
		,"$-234$ Selecting ”Shop” in the menu will connect to this. Be"
		,"$-234$ sure to check the reception when attempting to do this."
		," "
		,"$-256$@2 ▼Earning AG2P"
		,"$-234$ For every A rank or better in battle, the party will"
		,"$-234$ earn 1+ AG2P."
		," "
		,"$-234$ The game itself, however, can be played in its entirety"
		,"$-234$ without the need for online shop purchases."
		," "
		,"$-256$@2 ▼Online Shop Specific Items"
		,"$-234$ With the exception of chest and drop items:"
		," "
		,"* Giant Ring ＩＩ"
		,"* Fiend Ring ＩＩ"
		,"* Demon Ring ＩＩ"
		,"* Bastion Ring ＩＩ"
		,"* Erudite Ring ＩＩ"
		,"* Sonic Ring ＩＩ"
		," "
		,"@3* Item details can be viewed in the online shop." ," "," "
	}
};
/// <summary>
/// Two entries, aligned with e_mzoku_name_tbl.
/// </summary>
public static string[] mzoku_name_tbl = new string[]{
	"マジック","武器技"
};
/// <summary>
/// Two English entries: index 0 "Energi" and index 1 "Weapon Skills".
/// </summary>
public static string[] e_mzoku_name_tbl = new string[]{
	"Energi","Weapon Skills"
};
/// <summary>
/// 36 entries: 26 place names at 0–25, then 10 empty strings. ブレンネン山脈 appears at both 13 and 14, so
/// this table is offset from map_str. フォルス村 is at 0 here and 1 in map_str, yet シュラーク洞窟 is at 15 in
/// both. Use each table's own index rather than converting between them.
/// </summary>
public static string[] mini_map_str = new string[]{
			"フォルス村",
			"アルブル村",
			"クルゥール村",
			"ポワソンの町",
			"シャーンブルの町",
			"ソルダートの町",
			"フリューゲル村",
			"ゲールの町",
			"帝都シュトラール",
			"リスペルンの森・西",
			"フォルス村の抜け道",
			"リスペルンの森・東",
			"モールの森・深部",
			"ブレンネン山脈",
			"ブレンネン山脈",
			"シュラーク洞窟",
			"ユーベルの森",
			"ボヌゥール食料庫",
			"ツァオベラーの塔",
			"ハイルング研究所",
			"ソルダート要塞",
			"アオスブルフ火山",
			"グラール砦",
			"シュトラール城",
			"シュトラール墓所",
			"ゲールの町・地下要塞",
			"","","","","","","","","",""
};
/// <summary>
/// English counterpart of mini_map_str with the same 36 entries. "Brennen Pass" fills both 13 and
/// 14, the same repeat as the Japanese table.
/// </summary>
public static string[] e_mini_map_str = new string[]{
			"Village of Pholus",
			"Village of Arbell",
			"Village of Kluere",
			"Town of Pohasson",
			"Town of Chambre",
			"Town of Sordauht",
			"Village of Flugel",
			"Town of Gaille",
			"Imperial City",
			"West Lispern Woods",
			"Escape Tunnel",
			"East Lispern Woods",
			"Mohl Woods",
			"Brennen Pass",
			"Brennen Pass",
			"Schlag Cave",
			"Yewbell Forest",
			"Bonuwel Mine",
			"Zauberah Tower",
			"Heilung Laboratory",
			"Sordauht Fortress",
			"Ausbruch Volcano",
			"Goulart Stronghold",
			"Imperial Palace",
			"Strahl Mausoleum",
			"Gaille Bunker",
			"","","","","","","","","",""
};
/// <summary>
/// Four URL strings. The first two are identical. The first three end with "?", so a query string
/// can be appended directly; the fourth names a page and has no "?".
/// </summary>
public static string[] cgi_tbl = new string[]{
			"http://www.game-site.example/cgi/au_af_download_chk.cgi?"
			,"http://www.game-site.example/cgi/au_af_download_chk.cgi?"
			,"http://www.game-site.example/cgi/Soap/soap_kakin.php?"
			,"http://www.game-site.example/au/au_hermit_kakinkiyaku.htm"
		};

/// <summary>
/// Two shorts ending in -1, so a walk that stops at -1 reads a single value, 0.
/// </summary>
public static short[] rendou_tbl_L = new short[]{
			0,	-1
		};
/// <summary>
/// Six shorts ending in -1; a walk that stops at -1 reads 5, 6, 7, 8, 4 in that order. The values
/// are not sorted, so a search has to scan rather than binary-search.
/// </summary>
public static short[] rendou_tbl_R = new short[]{
			5,6,7,8,4,-1
		};
/// <summary>
/// 22 rows of six shorts. It is a rectangular short[,], so every row must keep exactly six values
/// or it will not compile. Columns 1 and 5 are -1 in every row. Column 0 is 150 for rows 0–5, 100
/// for row 6, then named values. Columns 2–3 repeat, row for row, the first two columns of
/// analytics_item_send_idx_tbl. Column 4 is 8 for rows 0–5, 4 for row 6, then 85 to 99. Named
/// entries must stay short-range constants or be short.
/// </summary>
public static short[,] kakin_item_para = new short[,]{
			{ 150, -1
			,	218,1,8	,	-1 }
			,{ 150, -1
			,	219,1,8	,	-1 }
			,{ 150, -1
			,	220,1,8	,	-1 }
			,{ 150, -1
			,	221,1,8	,	-1 }
			,{ 150, -1
			,	222,1,8	,	-1 }
			,{ 150, -1
			,	223,1,8	,	-1 }
			,{ 100, -1
			,	230,1,4	,	-1 }

			,{ KEY_DIR_8, -1
			,	4	,KEY_DIR_3,85,	-1 }
			,{ KEY_DIR_8, -1
			,	9	,KEY_DIR_3,85,	-1 }
			,{ KEY_DIR_8, -1
			,	KEY_DIR_1,	10,90,	-1 }
			,{ KEY_DIR_8, -1
			,	KEY_DIR_5,	5,95,	-1 }
			,{ KEY_DIR_18, -1
			,	14,1,99	,	-1 }
			,{ KEY_DIR_18, -1
			,	KEY_DIR_9	,10,90,	-1 }

			,{ KEY_DIR_ANA_ALL, -1
			,	KEY_DIR_10,	10,90,	-1 }
			,{ KEY_DIR_ANA_ALL, -1
			,	KEY_DIR_11,	10,90,	-1 }
			,{ KEY_DIR_ANA_ALL, -1
			,	KEY_DIR_12,	10,90,	-1 }
			,{ KEY_DIR_ANA_ALL, -1
			,	KEY_DIR_13,	10,90,	-1 }
			,{ KEY_DIR_ANA_ALL, -1
			,	KEY_DIR_14,	10,90,	-1 }
			,{ KEY_DIR_ANA_ALL, -1
			,	KEY_DIR_15,	10,90,	-1 }
			,{ KEY_DIR_ANA_ALL, -1
			,	KEY_DIR_17,	10,90,	-1 }

			,{ KEY_DIR_18, -1
			,	KEY_DIR_18	,KEY_DIR_3,85,	-1 }
			,{ KEY_DIR_18, -1
			,	KEY_DIR_19	,KEY_DIR_3,85,	-1 }
};

/// <summary>
/// 29 rows, index-aligned with e_opt_dat_str, and each row's inner array has the same length in
/// both. Rows 0–2 hold one empty string each. A choice index selects the same setting in either
/// language only if choices are listed in the same order. Most two-way rows put off at 0, but row
/// 24 lists 透過する first and row 27 lists サインインする first, with English "On" and "Sign in" at index 0
/// to match.
/// </summary>
public static string[][] opt_dat_str = new string[][]{

			new string[]{""}
			,new string[]{""}
			,new string[]{""}

			,new string[]{	"ボリュームの初期化"	}
			,new string[]{	"タッチ操作(通常)","タッチ操作(シンプル)","パッド操作","パッド操作(大)"}
			,new string[]{	"設定する"	}
			,new string[]{  "表示しない","表示する" 	}
			,new string[]{	"ピンチ操作","パッド操作"}
			,new string[]{	"使用しない","使用する"	}
			,new string[]{	"１～５ページの設定を初期化"	}
			,new string[]{	"日本語","ENGLISH"	}
			,new string[]{	"簡  単","普  通","難しい"}
			,new string[]{	"安定重視","高速化１","高速化２","高速化３","高速化４"}
			,new string[]{	"表示しない","表示する"}
			,new string[]{	"使用しない","使用する"}
			,new string[]{	"表示しない","表示する"}
			,new string[]{	"使用しない","使用する"}
			,new string[]{	"許可しない","許可する"}
			,new string[]{	"設定する"}
			,new string[]{"右","左"}
			,new string[]{	"エンカウントしない","通常の半分","通常","通常の２倍","１歩ごと"	}
			,new string[]{	"表示しない","表示する"}
			,new string[]{	"表示しない","表示する"}
			,new string[]{	"表示しない","表示する"}
			,new string[]{	"透過する","透過しない"}
			,new string[]{	"記憶しない","記憶する"}
			,new string[]{	"１","２","３","４","常に最大"}
			,new string[]{	"サインインする","サインインしない"}
			,new string[]{	"設定する"}

		};
/// <summary>
/// English labels for the same option rows. Row 11 pads "Easy" and "Hard" with two trailing spaces
/// each, to six characters, the length of "Normal", so the three labels are equal in length;
/// trimming them changes that. Row 10 lists "Japanese" before "English", and row 25 lists "Default"
/// before "Memory", in step with the Japanese order.
/// </summary>
public static string[][] e_opt_dat_str = new string [][]{

			new string[]{""}
			,new string[]{""}
			,new string[]{""}

			,new string[]{	"Resets volume settings."	}
			,new string[]{	"Tap Controls (Normal)","Tap Controls (Simple)","Pad Controls","Pad Controls (Large)"}
			,new string[]{	"Set"	}
			,new string[]{  "Off","On" 	}
			,new string[]{	"Pinch Controls","Pad Controls"}
			,new string[]{	"Off","On"	}
			,new string[]{	"Reset settings for pages 1-5"	}
			,new string[]{	"Japanese","English"	}
			,new string[]{	"Easy  ","Normal","Hard  "}
			,new string[]{	"Stabilize","Accelerate 1","Accelerate 2","Accelerate 3","Accelerate 4"}
			,new string[]{	"Off","On"}
			,new string[]{	"Off","On"}
			,new string[]{	"Off","On"}
			,new string[]{	"Off","On"}
			,new string[]{	"Do not allow","Allow"}
			,new string[]{	"Set"}
			,new string[]{"Right","Left"}
			,new string[]{	"No encounters","Half","Normal","Double","Every step"	}
			,new string[]{	"Off","On"}
			,new string[]{	"Off","On"}
			,new string[]{	"Off","On"}
			,new string[]{	"On","Off"}
			,new string[]{	"Default","Memory"}
			,new string[]{	"1","2","3","4","Always maximum"}
			,new string[]{	"Sign in","Do not sign in"}
			,new string[]{	"Set"}

		};


/// <summary>
/// 42 labels, indices 0–41, aligned with e_sftKeyTbl, which also holds 42. Index 0 is an empty
/// string. Several labels repeat at different indices: 戻る at 3 and 9, 一覧 at 29 and 33, and 購入 at 30
/// and 40. A label does not identify one index. Many entries use half-width katakana.
/// </summary>
public static string[] sftKeyTbl = new string[]{
			"","終了","ﾒﾆｭｰ","戻る","やめる","ﾏｯﾌﾟ","ｵｰﾄ","新着","接続","戻る","決定","1P飛","限界使用","単独使用","入替","整頓","解除","ｽｷｯﾌﾟ","次へ","未解決"
			,"ｾｰﾌﾞ","最強","捨てる","戦術","削除","全員","ｶｰｴﾙﾛｳ","全回復","ｽｷﾙ","一覧","購入","下へ","売却","一覧","ｻﾌﾞ","使用","発動","時支配","初期値","入会","購入","履歴"
		};
/// <summary>
/// English counterpart of sftKeyTbl, 42 entries at the same indices. Two entries stay in Japanese
/// script: index 26 "ｶｰｴﾙﾛｳ" and index 37 "時支配". Index 41 is "History", a slot that eng_sftKeyTbl,
/// with only 41 entries, does not have.
/// </summary>
public static string[] e_sftKeyTbl = new string[]{
			"","End","Menu","Return","Leave","Map","Auto","Message","Connect","Return","Confirm","Page down","Maximum use","Single use","Swap","Organize","Stop","Skip","Next","Unresolved"
			,"Save","Strongest","Discard","Tactics","Delete","All","ｶｰｴﾙﾛｳ","Restore all","Skill","List","Buy","Down","Sell","List","Subquest","Use","Unleash","時支配","Default","Join","Buy","History"
		};

/// <summary>
/// "No" at index 0 and "Yes" at index 1, the reverse of ask_str2. A choice index read against this
/// table means the opposite of the same index read against ask_str2.
/// </summary>
public static string[] ask_str = new string[]{
	"いいえ", "は　い"
};
/// <summary>
/// "Yes" at index 0 and "No" at index 1, the same order as e_ask_str2 and eng_ask_str.
/// </summary>
public static string[] ask_str2 = new string[]{
	"は　い", "いいえ"
};

/// <summary>
/// Index 0 declines and index 1 accepts, the same order as ask_str; it aligns with e_esc_ask_str.
/// </summary>
public static string[] esc_ask_str = new string[]{
		"離脱しない","離脱する"
};

/// <summary>
/// English pair in the same order as ask_str: 0 is "No", 1 is "Yes".
/// </summary>
public static string[] e_ask_str = new string[]{
	"No", "Yes"
};
/// <summary>
/// English pair in the same order as ask_str2: 0 is "Yes", 1 is "No".
/// </summary>
public static string[] e_ask_str2 = new string[]{
	 "Yes","No"
};

/// <summary>
/// English pair aligned with esc_ask_str: 0 "Stay", 1 "Leave".
/// </summary>
public static string[] e_esc_ask_str = new string[]{
		"Stay", "Leave"
};

/// <summary>
/// 40 entries: index 0 is the world map, 1–25 are place names, 26–37 are empty, 38 is a separator
/// of full-width dashes, and 39 is empty. Unlike mini_map_str, ブレンネン山脈 appears only once, at 14, so
/// from 15 onward both tables give the same place the same index.
/// </summary>
public static string[] map_str = new string[]{
			"ワールドマップ",
			"フォルス村",
			"アルブル村",
			"クルゥール村",
			"ポワソンの町",
			"シャーンブルの町",
			"ソルダートの町",
			"フリューゲル村",
			"ゲールの町",
			"帝都シュトラール",
			"リスペルンの森・西",
			"フォルス村の抜け道",
			"リスペルンの森・東",
			"モールの森・深部",
			"ブレンネン山脈",
			"シュラーク洞窟",
			"ユーベルの森",
			"ボヌゥール食料庫",
			"ツァオベラーの塔",
			"ハイルング研究所",
			"ソルダート要塞",
			"アオスブルフ火山",
			"グラール砦",
			"シュトラール城",
			"シュトラール墓所",
			"ゲールの町・地下要塞",
			"","","","","","","","","","","","","－－－－－－－－－",""
};
/// <summary>
/// English counterpart of map_str with the same 40 entries. It keeps the separator at 38, written
/// in full-width dashes like the Japanese one.
/// </summary>
public static string[] e_map_str = new string[]{
			"World Map",
			"Village of Pholus",
			"Village of Arbell",
			"Village of Kluere",
			"Town of Pohasson",
			"Town of Chambre",
			"Town of Sordauht",
			"Village of Flugel",
			"Town of Gaille",
			"Imperial City",
			"West Lispern Woods",
			"Escape Tunnel",
			"East Lispern Woods",
			"Mohl Woods",
			"Brennen Pass",
			"Schlag Cave",
			"Yewbell Forest",
			"Bonuwel Mine",
			"Zauberah Tower",
			"Heilung Laboratory",
			"Sordauht Fortress",
			"Ausbruch Volcano",
			"Goulart Stronghold",
			"Imperial Palace",
			"Strahl Mausoleum",
			"Gaille Bunker",
			"","","","","","","","","","","","","－－－－－－－－－",""
		};

/// <summary>
/// Character names, aligned with e_chr_name_tbl, checked through index 51. Names repeat, for
/// example 気高き女戦士 at 20 and 22, and 帝国軍兵士 at 32. A name does not identify one index. The table ends
/// with four empty strings.
/// </summary>
public static string[] chr_name_tbl = new string[]{
			"ディオン",
			"シフォン",
			"エリーゼ",
			"フォルカー",
			"エナ",
			"テオドール教皇",
			"フリートヘルム帝",
			"ユリウス皇子",
			"ヘルマン将軍",
			"カミル副将軍",
			"アウラ",
			"シモーヌ",
			"マルク",
			"モーリス",
			"宿屋",
			"武具屋",
			"道具屋",
			"？？？",
			"ドニ",
			"放浪の騎士","気高き女戦士","異装の少女","気高き女戦士","生意気な少年",
		"臆病な男","気の荒い男","とらわれの少女","謎の少女","帝国の指揮官",
			"帝国軍兵士ホルガー","帝国軍兵士ゲオルク","帝国軍兵士ハンス","帝国軍兵士",
			"帝国軍兵士１","帝国軍兵士２","黒の魔道士","黒の魔道士リズ","黒の魔道士ロラン","白の魔道士","白の魔道士オイゲン",
			"白の魔道士フーゴ","ジャック","エドモン","コリンナ","ダニエル","フィーネ","アルノー","アルブル村長","クルゥール村長",
			"ポワソン町長","シャーンブル町長","フリューゲル村長","ゲール町長","村長","山の見張りエリク","山の見張りベノワ","村の見張りダミアン",
			"村の見張りクロード","おじいさん","おばあさん","おじさん","おばさん","お兄さん","お姉さん","男の子","女の子","リッカー",
			"魔獣","氷魔獣ペングリオン","狼","ワイバーン","ワイバーン２","ベヒーモス","ドラゴン","あやしい男","ポルカ","雑貨屋の娘アンヌ",
			"力自慢のアロイス","ゴーレム","黒のエナジ戦士","サラ","古代竜","ワーウルフ","帝国騎士アヒム","帝国騎士コンラート","白の魔道士ハイモ","白の魔道士ロータル","ユリウス帝","リコ","トット",
			"ピコ","モロ","ロル","酔いどれのブリス","看板娘ジゼル","竜の巣亭イザボー","鋼の魔道士アダン","陽気な男ジル","戦乙女亭グレース",
			"武器職人ノエル","妖艶な女性レリア","銀の馬亭ジョゼフ","発明家ルイ","商売上手のイネス","黒の翼亭クラリス","武器調達係ギー",
			"道具調達係ポール","回復魔道士ノエ","武具博士ザハール","店番リッカー","リッカー亭エルマ","天才鍛治士バジル","内気な娘デジレ",
			"雅亭主人レイカ","シリル","ベルトラン","コレット","トリスタン","シモン","ジュリー","アリス","ヤニック",
			"レイモン","ガスパール","ヘレック","エマ","イレーヌ","リーズ","ナタン","ソフィ","テバサキ","アネ",
			"古代竜エアラッハ","古代竜エスターテ","古代竜オーシェニ","古代竜イヴェール","","","",""
};


/// <summary>
/// English character names at the same indices as chr_name_tbl. For example, 51 is the mayor entry
/// whose Japanese form ends in 村長, and 20 and 22 both read "Noble Warrioress", mirroring the
/// Japanese repeat.
/// </summary>
public static string[] e_chr_name_tbl = new string[]{
			"Dion",
			"Chiffon",
			"Elize",
			"Faulkner",
			"Enah",
			"Former Emperor, Theodore",
			"Emperor Freidhelm",
			"Prince Julius",
			"General Herman",
			"Major Kamil",
			"Aurra",
			"Simone",
			"Mark",
			"Maurice",
			"Inn",
			"Equipment Shop",
			"Item Shop",
			"???",
			"Donny",
			"Wandering Knight","Noble Warrioress","Strangely Dressed Girl","Noble Warrioress","Impudent Boy","Cowardly Man",
			"Hot-Tempered Man","Captive Girl","Mysterious Girl","Imperial Commander","Imperial Soldier, Holger","Imperial Soldier, George","Imperial Soldier, Hans","Imperial Soldier",
			"Imperial Soldier 1","Imperial Soldier 2","Black Energist","Black Energist, Liz","Black Energist, Roland","White Energist","White Energist, Eugen",
			"White Energist, Hugo","Jack","Edmund","Colleen","Daniel","Feena","Arnold","Mayor Arbell","Mayor Kluere",
			"Mayor Pohasson","Mayor Chambre","Mayor Flugel","Mayor Gaille","Mayor","Watchman, Eric","Watchman, Benjamin","Village Guard, Damien",
			"Village Guard, Claude","Old Man","Old Woman","Man","Woman","Guy","Lady","Boy","Girl","Licker",
			"Monster","Penglion","Wolf","Wyvern","Wyvern 2","Behemoth","Dragon","Suspicious Man","Polka","Shop Worker, Anna",
			"Buff Guy, Alex","Golem","Atramian Fighter","Sara","Ancient Dragon","War Wolf","Imperial Knight, Andrew","Imperial Knight, Conrad","White Energist, Jesse","White Energist, Luther","Emperor Julius","Rita","Timmy",
			"Patty","Marvin","Laurel","Equipment Dealer, Brice","Item Seller, Giselle","Innkeeper, Isabelle","Equipment Dealer, Adam",
			"Item Seller, Jil","Innkeeper, Grant","Equipment Dealer, Noel","Item Seller, Laelia","Innkeeper, Joseph",
			"Equipment Dealer, Louis","Item Seller, Agnes","Innkeeper, Clarice","Equipment Dealer, Jared","Item Seller, Paul","Healer, Noah","Equipment Dealer, Zane","Item Seller, Licker","Innkeeper, Elmyra",
			"Equipment Dealer, Virgil","Item Seller, Desiree","Innkeeper, Reika","Cyril","Bertrand","Colette","Tristan","Simon","Julie","Alice",
			"Vann","Raymond","Gaspard","Harold","Emma","Elaine","Leeds","Nathan","Sophie","Chicken Little","Anne","Tetrarch, Indigar","Tetrarch, Viridi","Tetrarch, Byzan","Tetrarch, Rubis","","","",""
};

/// <summary>
/// Item names grouped by kind: consumables at 0–32, then numbered spare entries at 33–49, then
/// weapons starting at 50, followed by armor, orbs, rings, accessories and story items, with two
/// point-amount entries at the end. It is aligned with e_item_nam_tbl at least through index 50,
/// which is the first sword in both.
/// </summary>
public static string[] item_nam_tbl = new string[]{

			"ヒールドロップ",
			"ヒールハーブ",
			"ヒールエリクサー",
			"ヒールマテリア",
			"ヒールマター",
			"エナジドロップ",
			"エナジハーブ",
			"エナジエリクサー",
			"エナジマテリア",
			"エナジマター",
			"エーテルヒール",
			"エーテルエナジ",
			"エーテルマテリア",
			"エーテルマター",
			"ヒーローポーション",
			"エリクサー",
			"ハイエリクサー",
			"メガエリクサー",
			"ケーア",
			"ステタケーア",
			"ラッキードリンク",
			"コマンドチャージ",
			"ＳＴＲマキナ",
			"ＶＩＴマキナ",
			"ＭＮＤマキナ",
			"ＳＰＤマキナ",
			"ＨＰマキナ",
			"ＥＰマキナ",
			"エメラルド",
			"ダイヤモンド",
			"満腹の種",
			"満腹の実",
			"タカラアイズ",
			"予備01（消費アイテム）",
			"予備02（消費アイテム）",
			"予備03（消費アイテム）",
			"予備04（消費アイテム）",
			"予備05（消費アイテム）",
			"予備06（消費アイテム）",
			"予備07（消費アイテム）",
			"予備08（消費アイテム）",
			"予備09（消費アイテム）",
			"予備10（消費アイテム）",
			"予備11（消費アイテム）",
			"予備12（消費アイテム）",
			"予備13（消費アイテム）",
			"予備14（消費アイテム）",
			"予備15（消費アイテム）",
			"予備16（消費アイテム）",
			"予備17（消費アイテム）",
			"ブロンズソード",
			"ショートソード",
			"ブラッドソード",
			"ファルシオン",
			"アイアンソード",
			"シミター",
			"バトルソード",
			"クリスタルソード",
			"メタルソード",
			"ミスリルソード",
			"モリブソード",
			"シルバーソード",
			"ガイアソード",
			"ジャッジソード",
			"ルーンソード",
			"デュランダル",
			"エクスカリバー",
			"メタルソード改",
			"予備1",
			"予備2",
			"薙刀","鉱石刃の薙刀","猛毒の薙刀","大薙刀",
			"鉄の薙刀","ダブルグレイブ","戦場の薙刀",
			"水晶の薙刀","メタル薙刀","魔鋼薙刀","モリブグレイブ",
			"銀の薙刀","大地の薙刀","審判の薙刀","月の薙刀",
			"流星の薙刀","フェアリーグレイブ","メタル薙刀改",
			"予備1","予備2",
			"予備1（武器・レイピア）",
			"予備2（武器・レイピア）",
			"予備3（武器・レイピア）",
			"フルーレ","アイアンレイピア","デーゲン","バトルレイピア",
			"クリスタルエペ","メタルフルーレ","ミスリルレイピア",
			"モリブエペ","シルバーレイピア","ガイアフルーレ",
			"ジャッジレイピア","ルーンエペ","シルフィード",
			"クルタナ","メタルフルーレ改",
			"予備4（武器・レイピア）",
			"予備5（武器・レイピア）",
			"予備（武器・大剣）",
			"予備（武器・大剣）",
			"予備（武器・大剣）",
			"予備（武器・大剣）","アイアンブレード","クレイモア",
			"バトルブレード","水晶の大剣","メタルブランド",
			"ミスリルブレード","モリブクレイモア","シルバーブレード",
			"ガイアブランド","ジャッジブレード","ルーンクレイモア",
			"バルムンク","ラグナロク","メタルブランド改",
			"予備（武器・大剣）","予備（武器・大剣）",
			"ウォームハーネス","ウォームアーマー","ウォームドレス","派手な旅衣装",
			"レザーハーネス","レザーアーマー","レザードレス","熱血鉢巻き",
			"ライトハーネス","ウールドレス","バスターハーネス","バスターメイル",
			"バスターローブ","エナジックシャツ","アイアンハーネス","アイアンメイル","アイアンドレス",
			"白帯道着","グレートハーネス","グレートメイル",
			"グレートローブ","闇色の寝巻","ソリッドハーネス",
			"ソリッドアーマー","フローラルドレス","スリットドレス","クリスタルハーネス",
			"クリスタルコート","エナジハーネス","エナジチュニック",
			"ミスリルハーネス","ミスリルアーマー","ミスリルクローク","茶帯道着",
			"ハードスケイル","ハードプレート","ハードドレス","白銀の兎耳",
			"シルバーハーネス","シルバーメイル","シルバーローブ","銀色の寝巻",
			"ガイアドレス","常勝鉢巻き","ジャッジハーネス","ジャッジプレート",
			"ジャッジドレス","審判の服","ゴールドハーネス","ゴールドメイル",
			"ゴールドローブ","黒帯道着","フォースハーネス","ブレイブアーマー",
			"賢者のローブ","ヒーローハーネス","ヒーローアーマー",
			"ヒロインドレス","エンドハーネス","エンドオブドレス",
			"ファイターオーブ","ヒーラーオーブ","メイジオーブ","ナイトオーブ",
			"予備1（装飾オーブ）",
			"予備2（装飾オーブ）",
			"予備3（装飾オーブ）",
			"予備4（装飾オーブ）",
			"予備5（装飾オーブ）",
			"予備6（装飾オーブ）",
			"体力の指輪","エナジの指輪","力の指輪","防御の指輪","知識の指輪","素早さの指輪",
			"体力の指輪ＩＩ","エナジの指輪ＩＩ","力の指輪ＩＩ","防御の指輪ＩＩ","知識の指輪ＩＩ","素早さの指輪ＩＩ",
			"巨人の指輪","魔人の指輪","鬼人の指輪","城壁の指輪","博学の指輪","音速の指輪",
			"巨人の指輪ＩＩ","魔人の指輪ＩＩ","鬼人の指輪ＩＩ","城壁の指輪ＩＩ","博学の指輪ＩＩ","音速の指輪ＩＩ",
			"サイコロバンド","道具使いの本",
			"ガードバングル",
			"ドゥームリング",
			"バーサクピアス",
			"スピードブーツ",
			"盗賊の手袋",
			"予備01（装飾品）",

			"トリクの実",
			"アルブル村長の手紙",
			"シュラーク洞窟の鍵",
			"古びたペンダント",
			"クルゥール村長の手紙",
			"ドラゴンのウロコ",
			"ポワソン町長の手紙",
			"テオドール文書",
			"古代竜の心臓",
			"紅玉のカギ","蒼玉のカギ",
			"ウェールの実",
			"バルサミナの種",
			"バルサミナの根",
			"ライゼシェル",
			"魚の肝",
			"白い羽根",
			"ぬいぐるみ",
			"刺繍入りハンカチ",
			"リッカーブローチ",
			"高級レーション",
			"虹色の尾羽",
			"リッカーの置き物",
			"クローロンスター",
			"古い木箱",
			"するどい牙",
			"セゾン家の指輪",
			"ぼろぼろの木箱",

			"予備","予備","予備","予備","予備","予備","予備",
			"予備","予備","予備",
			"１ＡＧ２Ｐ",
		"４ＡＧ２Ｐ"

};

/// <summary>
/// English item names with the indices of item_nam_tbl. For example, index 29 is "Diamond" against
/// ダイヤモンド, and indices 33–49 read "Unused 01 (Item)" through "Unused 17 (Item)".
/// </summary>
public static string[] e_item_nam_tbl = new string[]{


			"Heal Drop",
			"Heal Herb",
			"Heal Elixir",
			"Heal Materia",
			"Heal Matter",
			"Energi Drop",
			"Energi Herb",
			"Energi Elixir",
			"Energi Materia",
			"Energi Matter",
			"Ether Heal",
			"Ether Energi",
			"Ether Materia",
			"Ether Matter",
			"Hero Potion",
			"Elixir",
			"Hi-Elixir",
			"Mega Elixir",
			"Care",
			"Status Care",
			"Luck Drink",
			"Command Charge",
			"STR Seed",
			"VIT Seed",
			"MND Seed",
			"SPD Seed",
			"HP Seed",
			"EP Seed",
			"Emerald",
			"Diamond",
			"Hearty Seed",
			"Hearty Fruit",
			"Treasure Searcher",
			"Unused 01 (Item)",
			"Unused 02 (Item)",
			"Unused 03 (Item)",
			"Unused 04 (Item)",
			"Unused 05 (Item)",
			"Unused 06 (Item)",
			"Unused 07 (Item)",
			"Unused 08 (Item)",
			"Unused 09 (Item)",
			"Unused 10 (Item)",
			"Unused 11 (Item)",
			"Unused 12 (Item)",
			"Unused 13 (Item)",
			"Unused 14 (Item)",
			"Unused 15 (Item)",
			"Unused 16 (Item)",
			"Unused 17 (Item)",
			"Bronze Saber",
			"Shortsword",
			"Blood Sword",
			"Falchion",
			"Iron Saber",
			"Scimitar",
			"Battle Saber",
			"Crystal Sword",
			"Metal Sword",
			"Mithril Saber",
			"Morib Sword",
			"Silver Cutlass",
			"Gaia Sword",
			"Judgment Saber",
			"Rune Cutlass",
			"Durandal",
			"Excalibur",
			"Metal Sword Ex",
			"Unused 1",
			"Unused 2",
			"Naginata","Oreblade Naginata",
			"Bane Partisan","Great Naginata","Iron Naginata","Double Glaive",
			"Battle Naginata","Crystal Glaive",
			"Metal Naginata","Steel Partisan",
			"Morib Glaive","Silver Partisan","Terra Naginata",
			"Sentencer","Lunar Glaive","Shooting Star",
			"Fairy Glaive","Metal Naginata EX",
			"Unused 1","Unused 2","Unused 1 (Rapier)","Unused 2 (Rapier)","Unused 3 (Rapier)",
			"Foil","Iron Rapier","Degen",
			"Battle Rapier","Crystal Epee","Metal Foil","Mithril Rapier",
			"Morib Epee","Silver Rapier","Gaia Foil","Judgment Rapier",
			"Rune Epee","Sylphide","Curtana",
			"Metal Foil Ex","Unused 4 (Rapier)",
			"Unused 5 (Rapier)",
			"Unused  (Two-Handed Sword)",
			"Unused  (Two-Handed Sword)",
			"Unused  (Two-Handed Sword)",
			"Unused  (Two-Handed Sword)",
			"Iron Spatha","Claymore","Battle Spatha",
			"Crystal Gladius","Metal Brand","Mithril Spatha",
			"Morib Claymore","Silver Gladius","Gaia Brand","Judgment Spatha",
			"Rune Claymore","Balmung","Ragnarok","Metal Brand Ex",
			"Unused  (Two-Handed Sword)",
			"Unused  (Two-Handed Sword)",
			"Warm Vest","Warm Armor","Warm Dress","Gaudy Traveler Clothes","Leather Vest","Leather Armor",
			"Leather Dress","Zealot Headband","Light Vest","Wool Dress","Buster Vest","Buster Mail",
			"Buster Robe","Energic Shirt","Iron Vest","Iron Mail","Iron Dress","White Belt","Great Vest",
			"Great Mail","Great Robe","Black Pajamas","Solid Vest","Solid Armor","Floral Dress",
			"Slit Dress","Crystal Vest","Crystal Coat","Energi Vest","Energi Tunic","Mithril Vest",
			"Mithril Armor","Mithril Cloak","Brown Belt","Scale Vest","Scale Armor","Scale Dress","Platinum Rabbit Ears",
			"Silver Vest","Silver Mail","Silver Robe","Twilight Pajamas",
			"Gaia Dress","Victor Headband","Judgment Vest","Judgment Plate","Judgment Dress","Judgment Garb",
			"Gold Vest","Gold Mail","Gold Robe","Black Belt","Force Vest","Brave Armor",
			"Sage Robe","Hero Vest","Hero Armor","Heroine Dress","Ender Vest",
			"Ender Dress","Fighter Orb","Healer Orb","Energist Orb","Knight Orb",
			"Unused 1 (Orb)",
			"Unused 2 (Orb)",
			"Unused 3 (Orb)",
			"Unused 4 (Orb)",
			"Unused 5 (Orb)",
			"Unused 6 (Orb)",
			"Strength Ring","Energi Ring","Power Ring","Defense Ring","Intelligence Ring",
			"Agility Ring","Strength Ring ＩＩ","Energi Ring ＩＩ","Power Ring ＩＩ","Defense Ring ＩＩ","Intelligence Ring ＩＩ",
			"Agility Ring ＩＩ","Giant Ring","Fiend Ring","Demon Ring","Bastion Ring","Erudite Ring","Sonic Ring","Giant Ring ＩＩ","Fiend Ring ＩＩ","Demon Ring ＩＩ","Bastion Ring ＩＩ",
			"Erudite Ring ＩＩ","Sonic Ring ＩＩ","Psycho Band",
			"How-To Manual","Guard Bangle",
			"Doom Ring","Berserk Earring","Speed Boots",
			"Thief Glove","Unused 01 (Accessory)",

			"Torik Fig",
			"Mayor Arbell's Letter",
			"Schlag Cave Key",
			"Old Locket",
			"Mayor Kluere's Letter",
			"Dragon Scales",
			"Mayor Pohasson's Letter",
			"Theodore's Research",
			"Ancient Dragon Heart",
			"Ruby Key",
			"Sapphire Key",
			"Weil Peach",
			"Balsamina Seed",
			"Balsamina Root",
			"Raize Snail",
			"Fish Liver",
			"White Feather",
			"Stuffed Animal",
			"Embroidered Handkerchief",
			"Licker Brooch",
			"Expensive Ration",
			"Harlequin Plume",
			"Licker Figurine",
			"Krolon Star",
			"Old Box",
			"Sharp Fang",
			"Ring of Sezon",
			"Half-Digested Box",

			"Unused",
			"Unused",
			"Unused",
			"Unused",
			"Unused",
			"Unused",
			"Unused",
			"Unused",
			"Unused",
			"Unused",

			"1 AG2P","4 AG2P"
};

/// <summary>
/// Two strings per item, with item k at positions 2k and 2k+1; the second is empty when the text
/// needs one line. For example, item 0 is at 0–1 ("ＨＰを２００回復"), item 14, which fills both lines, is
/// at 28–29, and item 29 (ダイヤモンド) is at 58–59. Adding or removing a single string shifts every
/// later item by one line.
/// </summary>
public static string[] item_setumei_tbl = new string[]{
            "味方１人のＨＰを２００回復します。","","味方１人のＨＰを７００回復します。",""
            ,"味方１人のＨＰを２０００回復します。","","味方１人のＨＰを４０００回復します。",""
            ,"味方１人のＨＰを８０００回復します。",""
            
            ,"味方１人のＥＰを５０回復します。","","味方１人のＥＰを１００回復します。",""
            ,"味方１人のＥＰを２００回復します。","","味方１人のＥＰを４００回復します。",""
            ,"味方１人のＥＰを８００回復します。",""
            
            ,"味方１人のＨＰを３０００、ＥＰを３００回復します。",""
            ,"味方１人のＨＰを５０００、ＥＰを５００回復します。",""
            ,"味方１人のＨＰを７０００、ＥＰを７００回復します。",""
            ,"味方１人のＨＰを９５００、ＥＰを９５０回復します。",""
            
            ,"味方１人のＨＰ・ＥＰを一時的に最大９９９９にします。"
            ,"効果は、戦闘終了または、戦闘不能までです。"
            
            ,"味方１人の戦闘不能を回復します。復活後はＨＰが２５％回復します。",""
            ,"味方１人の戦闘不能を回復します。復活後はＨＰが５０％回復します。",""
            ,"味方１人の戦闘不能を回復します。復活後はＨＰが全快します。",""
            
            ,"味方１人の「状態異常」効果を１つ治療します。","優先順番はミニマム・麻痺・眠り・毒・混乱・呪いです。"
            ,"味方１人の状態異常を一度にすべて治療します。",""

            ,"アイテムのドロップ率を２５％アップします。複数使用でさらに効果アップ。","使用後、初めて倒した敵のみ効果があります。"

            ,"味方１人のブーストスロットを全回復します。",""
            
            ,"味方１人のＳＴＲを１～３加算します。",""
            ,"味方１人のＶＩＴを１～３加算します。",""
            ,"味方１人のＭＮＤを１～３加算します。",""
            ,"味方１人のＳＰＤを１～３加算します。",""
            
            ,"味方１人の最大ＨＰを１０～１４加算します。",""
            ,"味方１人の最大ＥＰを５～８加算します。",""
            
            ,"価値のある宝石です。お店に売るとお金に交換できます。",""
            ,"価値のある宝石です。お店に売るとかなりのお金に交換できます。",""
            ,"戦闘終了時に獲得する基本ＧＯＬＤ分をボーナスに加算します。","複数消費しても、効果は増加しません。"
            ,"戦闘終了時に獲得する基本経験値分をボーナスに加算します。","複数消費しても、効果は増加しません。"
            ,"今いるダンジョンの、開けていない宝箱を検索します。",""
            
             ,"予備01","","予備02","","予備03","","予備04","","予備05",""	,"予備06",""
			,"予備07","","予備08","","予備09","","予備10","","予備11","","予備12",""
			,"予備13","","予備14","","予備15","","予備16","","予備17",""
	            
            ,"青銅製の短めの剣。","","強度に難があるが扱いやすい剣。",""
            ,"赤黒く光る妖しい剣。"	,"通常攻撃時、与えたダメージの３０％分ＨＰ吸収する。"
            ,"慣れが必要だが切れ味の良い剣。","","鉄製の頑丈な剣。",""
            ,"一部の部族が愛用する曲剣。","","戦闘用に鍛えられた剣。",""
            ,"輝く結晶で作られた剣。","ＥＰの消費が半分になる。"
            ,"通常攻撃時、メタル系の魔獣に有効な不思議な剣。","","特殊な金属で加工された剣。","","非常に堅い金属で作られた剣。",""
            ,"銀で作られた剣。","","不思議な力が宿る剣。","状態異常にならなくなる。"
            ,"審判者が愛用するといわれる剣。","","煌びやかな装飾が施された豪華な剣。","","旧帝国時代のある貴族が愛用した名剣。",""
            ,"伝説の剣と呼ばれる名剣。","","通常攻撃時、メタル系の魔獣にとても有効な不思議な剣。",""
            ,"予備","","予備",""
            
            ,"銅製の刃がついた薙刀。","","鋭い鉱石の刃がついた薙刀。","","刃から毒がしみ出る薙刀。","通常攻撃で「毒」の効果をあたえる。"
			,"刃が大きく扱いにくいが攻撃力が増した薙刀。","","鉄製の頑丈な薙刀。","","ノコギリ状の刃のついた矛。",""
			,"戦闘用に鍛えられた薙刀。","","輝く結晶で作られた薙刀。","ＥＰの消費が半分になる。"
			,"通常攻撃時、メタル系の魔獣に有効な不思議な薙刀。","","特殊な金属で加工された薙刀。","","非常に堅い金属で作られた矛。",""
			,"銀で作られた薙刀。","","不思議な力が宿る薙刀。","状態異常にならなくなる。"
			,"審判者が愛用するといわれる薙刀。","","煌びやかな装飾が施された豪華な薙刀。","","流れ星のかけらを刃とした薙刀。",""
			,"紙より軽くダイヤより堅い刃をもつ伝説の薙刀。","","通常攻撃時、メタル系の魔獣にとても有効な不思議な薙刀。",""
			,"予備","","予備",""
	
            ,"予備","","予備","","予備",""
            ,"刃が細く素早く動けるレイピア。","","鉄製の頑丈なレイピア。",""
            ,"攻撃能力を高めたレイピア。","","戦闘用に鍛えられたレイピア。",""
            ,"輝く結晶で作られたレイピア。","ＥＰの消費が半分になる。"
            ,"通常攻撃時、メタル系の魔獣に有効な不思議なレイピア。","","特殊な金属で加工されたレイピア。","","非常に堅い金属で作られたレイピア。",""
            ,"銀で作られたレイピア。","","不思議な力が宿るレイピア。","状態異常にならなくなる。"
            ,"審判者が愛用するといわれるレイピア。","","煌びやかな装飾が施された豪華なレイピア。","","風の妖精が愛用したといわれるレイピア。",""
            ,"伝説のレイピアと呼ばれる細身の剣。","","通常攻撃時、メタル系の魔獣にとても有効な不思議なレイピア。",""
            ,"予備","","予備","","予備","","予備","","予備","","予備",""

            ,"鉄製の頑丈な大剣。","","攻撃能力を高めた大剣。","","戦闘用に鍛えられた大剣。",""
            ,"輝く結晶で作られた大剣。","ＥＰの消費が半分になる。"
            ,"通常攻撃時、メタル系の魔獣に有効な不思議な大剣。","","特殊な金属で加工された大剣。","","非常に堅い金属で作られた大剣。",""
            ,"銀で作られた大剣。","","不思議な力が宿る大剣。","状態異常にならなくなる。"
            ,"審判者が愛用するといわれる大剣。","","煌びやかな装飾が施された豪華な大剣。","","勇者が手にしたといわれる大剣。",""
            ,"星を砕くといわれる伝説の大剣。","","通常攻撃時、メタル系の魔獣にとても有効な不思議な大剣。",""
            ,"予備","","予備",""
            
            ,"初めて旅をする人にも手軽に装備できる軽鎧。","（シフォン以外装備可）"
            ,"身軽だが防御に特化した重鎧。","ＳＰＤ －５（男性専用）"
            ,"初めて旅をする女性にも人気のドレス。","（女性専用）","かなりハデな衣装。","ＳＰＤ ＋５　ＭＮＤ －１０"
            ,"革で出来た軽鎧。","（シフォン以外装備可）"
			,"革で出来た重鎧。","ＳＰＤ －１０（男性専用）","皮製だが品性豊かなデザインのドレス。","（女性専用）"
			,"とても勇気が出そうな熱血の鉢巻き。","戦闘時、クリティカル発生率が２倍。","厚めの生地で作られた軽い鎧。","（シフォン以外装備可）"
			,"ウール１００％の素敵なドレス。","（女性専用）","戦闘重視で作られた軽鎧。","（シフォン以外装備可）"
			,"戦闘重視で作られた重鎧。","ＳＰＤ －２０（男性専用）"
			,"戦闘重視で作られた動きやすいローブ。","（女性専用）"
			,"青白く光る素材で作られた服。","ＳＴＲ －２０　ＭＮＤ ＋２５"
			,"鉄製の軽鎧。","（シフォン以外装備可）","鉄製の重鎧。","ＳＰＤ －２５（男性専用）"
			,"鉄製のドレス。","（女性専用）"
			,"武道を目指す上着。","戦闘時、クリティカル発生率が２倍。"
			,"より防御面が強化された丈夫な軽鎧。","（シフォン以外装備可）"
			,"より防御面が強化された丈夫な重鎧。","ＳＰＤ －３０（男性専用）","より防御面が強化された丈夫なローブ。","（女性専用）"
			,"シックな色合いの寝巻。","ＭＮＤ ＋４０"
			,"戦地へ赴く漢のための軽鎧。","（シフォン以外装備可）"
			,"戦地へ赴く漢のための重鎧。","ＳＰＤ －３５（男性専用）","清楚で香しいドレス。","（女性専用）"
			,"深くスリットが入ったドレス。","ＳＰＤ ＋３０（女性専用）"
			,"水晶が施された軽鎧。","（シフォン以外装備可）"
			,"とても不思議な力が宿るコート。",""
			,"人工的にエナジで鍛えられた軽鎧。","（シフォン以外装備可）"
			,"人工的にエナジで精製された","糸で編まれたフード付きのローブ。（女性専用）"
			,"ミスリル金属が施された軽鎧。","（シフォン以外装備可）"
			,"ミスリル金属が施された重鎧。","ＳＰＤ －４０（男性専用）"
			,"ミスリル金属が施された可憐なフード付きのローブ。","（女性専用）"
			,"武道を目指す上着。茶色の帯が力を感じさせる。","戦闘時、クリティカル発生率が２倍。"
			,"かなりハードな軽い鎧。","（シフォン以外装備可）"
			,"かなりハードな重鎧。","ＳＰＤ －４５（男性専用）"
			,"かなりハードなデザインのドレス。","（女性専用）"
			,"可愛い兎耳のカチューシャ。","ＳＰＤ ＋４５"
			,"より防御面が強化された丈夫な軽鎧。","（シフォン以外装備可）"
			,"より防御面が強化された丈夫な重鎧。","ＳＰＤ －５０（男性専用）"
			,"より防御面が強化された丈夫なローブ。","（女性専用）"
			,"キラキラきらめく寝巻。","ＭＮＤ ＋６０"
			,"大地の暖かさを感じるドレス。","（女性専用）"
			,"常勝の願掛け鉢巻き。","戦闘時、クリティカル発生率が２倍。"
			,"威厳のある軽鎧。","（シフォン以外装備可）"
			,"威厳のある重鎧。","ＳＰＤ －５５（男性専用）"
			,"威厳のあるドレス。","（女性専用）"
			,"黒ずくめのかしこまった礼服。","ＳＰＤ ＋６０"
			,"金色に輝く軽鎧。","（シフォン以外装備可）","金色に輝く重鎧。"
			,"ＳＰＤ －６０（男性専用）","金色の装飾が美しいローブ。","（女性専用）"
			,"武道を極めた上着。","戦闘時、クリティカル発生率が２倍。"
			,"力強い勇者が愛用した軽鎧。","ＥＰの消費が半分になる。（シフォン以外装備可）"
			,"勇敢な武王が愛用した重鎧。","ＥＰの消費が半分になる。（男性専用）"
			,"知能王が愛用したローブ。","ＥＰの消費が半分になる。（女性専用）"
			,"ある伝説の剣士の軽鎧。（シフォン以外装備可）","ＳＴＲ＋４０ ＭＮＤ＋３０ ＳＰＤ＋５０"
			,"ある伝説の騎士の重鎧。（男性専用）","ＳＴＲ＋５０ ＭＮＤ＋４０ ＳＰＤ＋３０"
			,"ある伝説の少女のドレス。（女性専用）","ＳＴＲ＋３０ ＭＮＤ＋５０ ＳＰＤ＋４０"
			,"異世界の未知の金属の軽鎧。（シフォン以外装備可）","ブーストスロットの自動回復量を＋１する"
			,"異世界の未知の生地のドレス。（女性専用）","ブーストスロットの自動回復量を＋１する"
			,"ファイターエナジを習得できるようになり、使用できます。",""
			,"ヒーラーエナジを習得できるようになり、使用できます。",""
			,"メイジエナジを習得できるようになり、使用できます。",""
			,"ナイトエナジを習得できるようになり、使用できます。",""
			,"予備","","予備",""
			,"予備","","予備","","予備","","予備",""
			,"ＭＡＸＨＰが４００アップ。","","ＭＡＸＥＰが２００アップ。",""
			,"ＳＴＲが５０アップ。","","ＶＩＴが５０アップ。",""
			,"ＭＮＤが５０アップ。","","ＳＰＤが５０アップ。",""
			,"ＭＡＸＨＰが８００アップ。","","ＭＡＸＥＰが４００アップ。",""
			,"ＳＴＲが１００アップ。","","ＶＩＴが１００アップ。",""
			,"ＭＮＤが１００アップ。","","ＳＰＤが１００アップ。",""
			,"ＭＡＸＨＰが１２００アップ。","","ＭＡＸＥＰが６００アップ。",""
			,"ＳＴＲが１５０アップ。","","ＶＩＴが１５０アップ。",""
			,"ＭＮＤが１５０アップ。","","ＳＰＤが１５０アップ。",""
			,"ＭＡＸＨＰが１６００アップ。","","ＭＡＸＥＰが８００アップ。",""
			,"ＳＴＲが２００アップ。","","ＶＩＴが２００アップ。",""
			,"ＭＮＤが２００アップ。","","ＳＰＤが２００アップ。",""
			,"戦闘中、通常攻撃時の与えるダメージが","２倍か半分のランダムになります。（複数装備×）"
			,"戦闘中、アイテムによるＨＰ・ＥＰ回復効果が１００％アップ。","（複数装備×）"
			,"戦闘中、防御すると通常攻撃ダメージが１になる。","（複数装備×）"
			,"戦闘不能へのカウントダウンを受けた場合、ＳＰＤが５０％アップ。","（複数装備×）"
			,"戦闘中、ＭＮＤの数値が攻撃力に加算されます。","但しＭＮＤは１になります。（複数装備×）"
			,"戦闘中、次のターンの行動開始までの時間が早くなる。","（複数装備×）"
			,"アイテムのドロップ確率が１０％アップ。","装備数や人数が増えると１０％ずつアップ。"

            ,"予備","","光り輝く木の実。甘くておいしい。",""
            ,"アルブル村長の署名と協力を求める内容が書かれた手紙。","","シュラーク洞窟の鍵。",""
            ,"古い写真が収められたロケット型のペンダント。",""
            ,"クルゥール村長の署名と協力を求める内容が書かれた手紙。",""
            ,"硬いウロコ。その頑丈さを利用して船の修理材料に使われる。",""
            ,"ポワソン町長の署名と協力を求める内容が書かれた手紙。",""
            ,"テオドール教皇の刻印が押された帝国の超機密文書。",""
            ,"どんな病も治す力があるといわれ、万能薬の材料となる。","",
            "シュトラール城の扉を開けるための鍵。紅い宝石がついている。","",
            "シュトラール城の扉を開けるための鍵。蒼い宝石がついている。",""
            ,"モールの森でしか採れない果実。食べられる部分は少ないが、","甘酸っぱくておいしい。"
            ,"バルサミナという花の種。","スナイパーホークの体に、よく付着している。"
            ,"バルサミナという花の根。最近まで分布地が知られていなかった。",""
            ,"シーストックに付着して海を移動する貝。",""
            ,"アルビオンの肝。",""
            ,"とても珍しい、白いリッカーの羽根。","","とても可愛らしい、リッカーのぬいぐるみ。",""
            ,"リッカーの刺繍が施されたハンカチ。",""
            ,"リッカーの形をしたブローチ。",""
            ,"携帯食。選び抜かれた高級食材で作られた、こだわりの逸品。",""
            ,"リッカーの虹色の尾羽。かなりレアなものらしい。",""
            ,"ある匠が作った、リッカーの置き物。題名は、飛翔するリッカー。","「かわいい」と「かっこいい」を兼ねそろえた逸品。"
            ,"緑色の星型をした貝がら。ある海岸にのみ流れ着くらしい。","この貝に祈りを捧げ続ければ、願いが叶うとされている。"
            ,"年季を感じさせる、古びた木箱。","中に何か入っているようだが、とても軽い。"
            ,"アバンチュールネイルの牙。",""
            ,"セゾン家に古くから伝わる指輪。","４匹の古代竜と交わした、約束の証であると言い伝えられている。"
            ,"年季を感じさせる、ぼろぼろになった木箱。","中に何か入っているようだが、重さを感じない。",
			"","","","","","","","","","","","","","","","","","","","",
			"１ＡＧ２Ｐ","","４ＡＧ２Ｐ",""
		
};
	
	
/// <summary>
/// English counterpart of item_setumei_tbl with the same two-strings-per-item layout. It uses
/// string.Empty where the Japanese uses "", which is the same value. Item 29's text is again at
/// 58–59.
/// </summary>
public static string[] e_item_setumei_tbl = new string[]{
            "1A: Restores 200 HP.",			string.Empty			,"1A: Restores 700 HP.",			string.Empty			
            ,"1A: Restores 2000 HP.",		string.Empty 			,"1A: Restores 4000 HP.",			string.Empty
            ,"1A: Restores 8000 HP.",		string.Empty			
            
            ,"1A: Restores 50 EP.",			string.Empty			,"1A: Restores 100 EP.",			string.Empty
            ,"1A: Restores 200 EP.",		string.Empty			,"1A: Restores 400 EP.",			string.Empty
            ,"1A: Restores 800 EP.",		string.Empty			
            
            ,"1A: Restores 3000 HP & 300 EP.",		string.Empty		
            ,"1A: Restores 5000 HP & 500 EP.",		string.Empty		
            ,"1A: Restores 7000 HP & 700 EP.",		string.Empty		
            ,"1A: Restores 9500 HP & 950 EP.",		string.Empty		
            
            ,"1A: Temporarily increases HP & EP to 9999.",
            "Effect lasts until the end of battle or swoon."
            
            ,"1A: Revives with 25％ HP.",	string.Empty		
            ,"1A: Revives with 50％ HP.",	string.Empty			
            ,"1A: Revives with full HP.",	string.Empty			
            
            ,"1A: Cures 1 abnormal status effect in the below order:","gnome, paralysis, sleep, poison, confusion & curse."
            ,"1A: Cures all abnormal status.",	string.Empty			
            
            ,"Item drop rate 25％ up. Multiple-use: OK","Works for the first enemy defeated after use."
            
            ,"1A: Restores all boost slots.",	string.Empty			
            ,"1A:  Increases STR by 1-3.",	string.Empty			
            ,"1A:  Increases VIT by 1-3.",	string.Empty			
            ,"1A:  Increases MND by 1-3.",	string.Empty			
            ,"1A:  Increases SPD by 1-3.",	string.Empty			
            
            ,"1A:  Increases Max HP by 10-14.",		string.Empty		
            ,"1A:  Increases Max EP by 5-8.",		string.Empty		
            
            ,"A sellable precious stone worth a lot.",		string.Empty		
            ,"A sellable precious stone worth a bundle.",	string.Empty			
            ,"Increases gold by 50％ at the end of battle.","Multiple use: X"			
            ,"Increases experience by 50％ at the end of battle.","Multiple use: X"			
            ,"Searches the dungeon the party is in for unopened",	"treasure chests."
         
            ,"Unused 01",	string.Empty
            ,"Unused 02",	string.Empty
            ,"Unused 03",	string.Empty
            ,"Unused 04",	string.Empty
            ,"Unused 05",	string.Empty
            ,"Unused 06",	string.Empty
            ,"Unused 07",	string.Empty
            ,"Unused 08",	string.Empty
            ,"Unused 09",	string.Empty
            ,"Unused 10",	string.Empty
            ,"Unused 11",	string.Empty
            ,"Unused 12",	string.Empty
            ,"Unused 13",	string.Empty
            ,"Unused 14",	string.Empty
            ,"Unused 15",	string.Empty
            ,"Unused 16",	string.Empty
            ,"Unused 17",	string.Empty
            
            	
            ,"A sword cast in bronze with a short blade.",	string.Empty			
            ,"An easy-to-wield blade, but lacking in strength.", string.Empty			
            ,"A questionable sword that glows in a deep, dark red.",
            "30% of damage dealt by normal attacks absorbed as HP." 
            ,"A single-edged sword that takes some getting used to.",	string.Empty			
            ,"A sword made of tempered iron.",	string.Empty			
            ,"A sword with a curved blade and beloved by those tribes",
            "of the arid regions."
            ,"A sword forged strictly for battle.",	string.Empty			
            ,"A saber crafted of shining, polished crystal.",
            "EP consumption is halved." 
            ,"A weapon of curious workmanship. It is effective against",
            "metal-class monsters when using normal attacks."
			,"A sword with a blade made of mystic metal.",	string.Empty			
			,"A sword made of the hardest metal known to man.",	string.Empty			
			,"Cast of purified silver and adorned with fine engravings,",
            "this is truly a weapon to behold."
			,"Endowed with mysterious powers, it draws strength from",
            "the planet. Prevents abnormal status."
			,"A sword used to smite the wicked to the dust.",	string.Empty			
			,"An elaborate sword bearing the graphemes of a bygone",
            "race of people."
			,"A famous blade carried by those in the old imperial",
            "aristocracy."
			,"A sword heralded as the legendary blade.",	string.Empty			
			,"A weapon of curious workmanship. It is highly effective",
            "against metal-class monsters when using normal attacks."
            ,"Unused",	string.Empty			
            ,"Unused",string.Empty
            
			,"A polearm with dual bronze blades.",	string.Empty		
			,"A polearm with twin blades made of sharpened ore.", string.Empty 
			,"A dual-bladed polearm that drips poison from the tips.",
            "Normal attacks cause poison."
			,"A polearm of increased strength, but difficult to handle",
            "due to the unbalanced weight of its blades."
			,"Forged of durable iron, this dual-bladed polearm can",
            "withstand heavy use."
			,"A halberd with a saw-like blades on each end.",	string.Empty		
			,"A polearm with war-class blades attached to each end.",
            string.Empty		
			,"A polearm crafted of brilliant crystal.",
            "EP consumption is halved."
			,"A mystic, dual-bladed polearm that is effective against",
            "metal-class monsters when using normal attacks."
			,"A twin-bladed polearm crafted of specially refined metal."
            ,string.Empty		
			,"A halberd forged of the hardest metal known to man",
            "with blades mounted on each end."
			,"A polearm covered with lavish engravings and crowned",
            "with twin silver blades."
			,"A dual-bladed polearm imbued with holy power.",
            "Prevents abnormal status."
			,"A naginata said to execute judgment upon the wicked."
            ,string.Empty		
			,"A beautifully crafted polearm adorned with opulent",
            "ornaments showing the different phases of the moon."
			,"A naginata with a dual blades made from a meteorite."
            ,string.Empty		
			,"Lighter than paper and stronger than diamond, this",
            "naginata is truly a weapon of legend."
			,
            "A mystic, dual-bladed polearm that is highly effective",
            "against metal-class monsters when using normal attacks."
            ,"Unused"	,string.Empty	
            ,"Unused"	,string.Empty	
            
            ,"Unused"	,string.Empty	,"Unused"	,string.Empty	,"Unused"	,string.Empty	
            ,"A rapier with a slender, agile cutting blade.",	string.Empty			
			,"A thin-bladed, dueling sword created of rigid iron.",string.Empty			
			,"A rapier with increased attack capabilities.",	string.Empty			
			,"A dueling sword custom-made for fighting on the war front.",	string.Empty			
			,"A rapier made of most wondrous crystal.",
            "EP consumption is halved."
			,"A rapier with a mysterious design that is effective against",
            "metal-class monsters when using normal attacks."
			,"A slender sword crafted of fabled metal."
			,string.Empty			
			,"A rapier forged from ultra-hard steel.",string.Empty	
			,"A dueling sword with a flexible silver blade.",string.Empty	
			,"A rapier endued with divine protection.",
            "Prevents abnormal status."
			,"A fencing blade that executes swift judgment against evil."
            ,string.Empty	
			,"A rapier fit for the hand of ancient royalty.",string.Empty	
			,"A rapier said to have been used by the wind spirit.",string.Empty	
			,"A thin, yet grandiose rapier spoken of only in legend.",string.Empty	
			,"A rapier with a mysterious design that is highly effective",
            "against metal-class monsters when using normal attacks."
			,"Unused"	,string.Empty	,"Unused"	,string.Empty	,"Unused"	,string.Empty	
			,"Unused"	,string.Empty	,"Unused"	,string.Empty	,"Unused"	,string.Empty	
			,"A broadsword forged of hard iron.",	string.Empty			
			,"A broadsword made for dealing heavy damage.",string.Empty			
			,"The weapon of choice for those on the front lines.",string.Empty			
			,"A brand with a showy crystal blade.",
            "EP consumption is halved."
			,"A broadsword of excellent make that is effective against",
            "metal-class monsters when using normal attacks."
			,"A dual-edged broadsword crafted of mythic metal."
			,string.Empty			
			,"A broadsword made of nearly indestructible steel.",string.Empty	
			,"A great sword with a silver blade, pommel, and handguard.",string.Empty	
			,"Flowing with the power of the planet, this broadsword",
            "protects the wielder. Prevents abnormal status."
			,"A broadsword that severs evil from the good.",string.Empty	
			,"A broadsword with peculiar writing covering its entirety.",string.Empty	
			,"A weapon once wielded by the great hero of yore.",string.Empty	
			,"The legendary brand said to bring the end of the world.",string.Empty	
			,"A broadsword of excellent make that is highly effective",
            "against metal-class monsters when using normal attacks."
			,"Unused"	,string.Empty	,"Unused"	,string.Empty	
            
            ,"Easy-to-wear, light armor for even new travelers.","(Equippable to all except Chiffon.)"
            ,"Fairly light, but padded plate mail." 	,	"SPD-5 (Males only)"
            ,"A popular dress among first-time female travelers."	,	"(Females only)"	,	"Over the top, fancy clothing."	,	
            "SPD+5 & MND-10","Protective outerwear made of leather."	,	
            "(Equippable to all except Chiffon.)"
            ,"Protective armor made of leather plates."	,"SPD-10 (Males only)"	,	"A leather dress, but with a refined sense of design."	,	"(Females only)"
            ,"A headband that drives one to be courageous.",
            "Critical rate x2 during battle."
            ,"Light armor made of thick material."	,
            "(Equippable to all except Chiffon.)"	,	"A modest dress made of genuine wool.",	"(Females only)"
            ,"Light armor for those who regularly find themselves in battle.",
            "(Equippable to all except Chiffon.)"
            ,"Plate mail made for moderate fighting.","SPD-20 (Males only)",
            "An easy-to-move-in robe able to absorb a decent",
            "amount of battle damage. (Females only)"
            ,"Overclothing made with special fabric that glows.",
            "STR-20 & MND+25"	
            ,"Light, but sturdy armor.","(Equippable to all except Chiffon.)",
            "A tad weighty, but reliable armor."
            ,"SPD-25 (Males only)",
            "A dress with iron plates integrated into the design.",
            "(Females only)"
            ,"A sash worn by those involved in the martial arts.",
            "Critical rate x2 during battle."
            ,"Light armor that offers better than normal protection.",
            "(Equippable to all except Chiffon.)"
            ,"Heavy armor with increased defensive capabilities.",
            "SPD-30 (Males only)"
            ,"A robe one step up in terms of keeping the wearer safe.",
            "(Females only)"
            ,"Sleepwear made with darkly dyed material.","MND+40"
			,"Light armor for those heading to the battlefield.",
            "(Equippable to all except Chiffon.)"
			,"Heavy, reliable armor for the war-bound.",
            "SPD-35 (Males only)"
			,"A clean yet wistfully fragrant dress.","(Females only)"
			,"A dress with a deep, narrow cut in the side.",	"SPD+30 (Females only)"
			,"Light armor with modern crystal accents.",
            "(Equippable to all except Chiffon.)"
			,"An ornamental coat that flows with mysterious power."
            ,string.Empty	
			,"Light armor crafted using special energi techniques.",
            "(Equippable to all except Chiffon.)"
			,"A emblazoned overshirt knitted with energi-charged thread.",
            "(Females only)"
			,"Light armor created using this legendary metal.",
            "(Equippable to all except Chiffon.)"
			,"Strengthened with this rare metal, this heavy armor offers",
            "superb protection. SPD-40 (Males only)"
			,"A lovely, hooded-robe reinforced with mithril.",
            "(Females only)"
			,"A sash worn by those involved in the martial arts and",
            "one that invokes strength. Critical rate x2 during battle."
			,"Tough, light armor in the design of dragon hide.",
            "(Equippable to all except Chiffon.)"
			,"Seemingly impenetrable heavy armor.","SPD-45 (Males only)"
			,"A dress with interspersed adamantine plates in its design.",
            "(Females only)"
			,"A headband with the most adorable bunny ears.",	"SPD+45"
			,"Light armor that has been strengthened and then burnished",
            "to a pristine shine. (Equippable to all except Chiffon.)"
			,"Heavy armor reinforced with brilliant, argent plates.",
            "SPD-50 (Males only)"
			,"A long, loose garment with metal thread woven throughout.",
            "(Females only)"
			,"Sleepwear that twinkles like the starry night sky.",	"MND+60"
			,"A dress warmed by the inner earth.",	"(Females only)"
			,"A headband that wishes for perpetual victory.",
            "Critical rate x2 during battle."
			,"Light armor with a dignified appearance.",
            "(Equippable to all except Chiffon.)"
			,"Heavy armor bearing the semblance of majesty.",
            "SPD-55 (Males only)"
			,"A dress with exceedingly prominent features.","(Females only)"
			,"Formal, black ceremonial clothing.",	"SPD+60"
			,"A luxurious piece of light armor with a deep, yellow hue.",
            "(Equippable to all except Chiffon.)"
			,"Heavy armor rich with golden accents and trim.","SPD-60 (Males only)"
			,"A beautiful robe with sparkling gold decorations.",
            "(Females only)"
			,"A sash for those grand masters of the martial arts.",
            "Critical rate x2 during battle."
			,"A regular favorite among the strong and valorous.",
            "EP consumption is halved. (Equippable to all except Chiffon.)"
			,"Heavy armor worn by the great kings throughout history.",
            "EP consumption is halved. (Males only)"
			,"A lengthy garment worn by a great man of wisdom.",
            "EP consumption is halved. (Females only)"
			,"Armor once belonging to the grand chevalier.",
            "STR+40, MND+30 & SPD+50 (Equippable to all except Chiffon.) "
			,"Armor once donned by a fabled knight.",
            "STR+50, MND+40 & SPD+30 (Males only)"
			,"A mythic dress once belonging to legendary queen.",
            "STR+30, MND+50 & SPD+40 (Females only)"
			,"Light armor created of an unearthly metal.",
            "Boost slot recovery +1. (Equippable to all except Chiffon.)"
			,"A dress made of unworldly cloth.",
            "Boost slot recovery +1. (Females only)"
			,"Enables the user to learn and use fighter-class energi."
            ,string.Empty	,
            "Enables the user to learn and use healer-class energi."
            ,string.Empty	,
            "Enables the user to learn and use energist-class energi."
            ,string.Empty	,
            "Enables the user to learn and use knight-class energi."
            ,string.Empty	
			,"Unused"	,string.Empty	
			,"Unused"	,string.Empty	
			,"Unused"	,string.Empty	
			,"Unused"	,string.Empty	
			,"Unused"	,string.Empty	
			,"Unused"	,string.Empty	
			,"Max HP 400 up."	,string.Empty	
			,"Max EP 200 up."	,string.Empty	
			,"STR 50 up."	,string.Empty	
			,"VIT 50 up."	,string.Empty	
			,"MND 50 up."	,string.Empty	
			,"SPD 50 up."	,string.Empty	
			,"Max HP 800 up."	,string.Empty	
			,"Max EP 400 up."	,string.Empty	
			,"STR 100 up."	,string.Empty	
			,"VIT 100 up."	,string.Empty	
			,"MND 100 up."	,string.Empty	
			,"SPD 100 up."	,string.Empty	
			,"Max HP 1200 up."	,string.Empty	
			,"Max EP 600 up."	,string.Empty	
			,"STR 150 up."	,string.Empty	
			,"VIT 150 up."	,string.Empty	
			,"MND 150 up."	,string.Empty	
			,"SPD 150 up."	,string.Empty	
			,"Max HP 1600 up."	,string.Empty	
			,"Max EP 800 up."	,string.Empty	
			,"STR 200 up."	,string.Empty	
			,"VIT 200 up."	,string.Empty	
			,"MND 200 up."	,string.Empty	
			,"SPD 200 up."	,string.Empty	
			,"Normal attacks randomly do 2x or 1/2 the damage.",
			"(Multiple use: X)"
			,"HP & EP recovery effects x2 for items in battle.",
			"(Multiple use: X)"
			,"Normal attack damage received becomes 1 when defending.",
			"(Multiple use: X)"
			,"SPD 50％ up when countdown received.",		"(Multiple use: X)"
			,"MND value is added to ATK in battle. However, MND",
			"becomes 1. (Multiple use: X)"
			,"Wait time until next turn in battle decreases.",
			"(Multiple use: X)"
			,"Item drop rate 10％ up.","Multiple use: OK"
		
			,"Unused"	,string.Empty	
            
            ,"A sweet, delicious fruit with a glowing outer peel."	
            ,string.Empty	
            ,"A letter with Mayor Arbell's signature."	,	
            string.Empty
            ,"A key to Schlag Cave.",		string.Empty	
            
            ,"A pendant with an old photograph inside.",		string.Empty	
            ,"A letter with Mayor Kluere's signature.",		string.Empty	
            ,"A collection of steely reptilian hide able to be used in","repairing damage to the hull of a ship."
            ,"A letter with Mayor Pohasson's signature.",		string.Empty	
            
            ,"A large scroll with Pope Theodore's seal pressed on it.",		string.Empty	
            ,"A beast organ said to cure any sickness and used as"
            ,"an ingredient for panaceas."
            ,"A key with a dazzling red jewel mounted in the head.",
            "It is used to open a door in Imperial Palace."
            ,"A key with a dazzling blue jewel mounted in the head.",
            "It is used to open a door in Imperial Palace."
            ,"A fruit that can only be found in Mohl Woods. The edible",
            "flesh is small, but its taste leaves nothing to be desired."
            ,"The seed of a Balsamina Flower. They tend to stick to",
            "the feathers of Spy Hawks and other fowl."
            ,"The root of a Balsamina Flower. Until recently, it was",
            "unknown where these grew."
            ,"These mollusks migrate in the ocean by attaching",
            "themselves to the bodies of Sea Stalkers."
            ,"The liver of an Albion."		,	string.Empty	
            ,"An ivory-colored and extremely rare Licker feather."
            ,string.Empty	
            ,"An absolutely adorable stuffed Licker."	,	string.Empty	
            ,"A square cloth with the image of a Licker stitched into it."
            ,string.Empty			
            ,"A brooch in the shape of a Licker.",		string.Empty	
            
            
            ,"Food for those on the go. A five-star treat made with the"
            ,"finest of ingredients."
            ,"A rainbow-colored quill belonging to a Licker. They are",
            "extremely rare to say the least."
            ,"A carving of a Licker by a master woodworker titled ”Take"
            ,"Flight.” It has both ”cool” and ”cute” characteristics."
            ,"A green, star-shaped seashell. They are said to wash up"
            ,"only on certain shores and even grant wishes."		
            ,"A chipped, wooden box that evokes the feeling of antiquity."
            ,"There seems to be something inside, but it weighs little."
            ,"A razor-sharp tooth belonging to a Lycanthrope."
            ,string.Empty	
            ,"A ring passed down for generations in the house of Sezon."
            ,"It is said to be a symbol of a promise with the tetrarchs."
            ,"A wooden box in poor condition after being eaten. There"
            ,"sounds to be something very light inside when shaken." 

            ,string.Empty	,string.Empty	,string.Empty	,string.Empty	,string.Empty
            ,string.Empty	,string.Empty	,string.Empty	,string.Empty	,string.Empty
            ,string.Empty	,string.Empty	,string.Empty	,string.Empty	,string.Empty
            ,string.Empty	,string.Empty	,string.Empty	,string.Empty	,string.Empty
            
            ,"1 AG2P"	,	string.Empty	,"4 AG2P"	,	string.Empty
};

/// <summary>
/// Eight page headings in the order of the eight pages of help, so help_head[i] titles help[i].
/// </summary>
public static string[] help_head = new string[]{
			"基本操作",		"ステータス",		"エナジ",		"ブーストスロット",		"戦闘説明 １",		"戦闘説明 ２",		"戦闘結果",		"その他"
		};
/// <summary>
/// Eight English headings in the order of e_help; e_help_head[i] titles e_help[i].
/// </summary>
public static string[] e_help_head = new string[]{
			"Controls",		"Status",		"Energi",			"Boost Slots","Battle 1","Battle 2","Battle Results","Other"
		};

/// <summary>
/// Three labels; an index picks the same setting as in e_icade_opt_str.
/// </summary>
public static string[] icade_opt_str = new string[]{
			"iCade 使用"	,	"決定/攻撃"	,	"戻る/メニュー"
		};
/// <summary>
/// Eight button labels, A through H, at indices 0–7, aligned with e_icade_opt_btn_str.
/// </summary>
public static string[] icade_opt_btn_str = new string[]{
			"ボタンＡ"	,	"ボタンＢ"	,	"ボタンＣ"	,	"ボタンＤ"	,
			"ボタンＥ"	,	"ボタンＦ"	,	"ボタンＧ"	,	"ボタンＨ"
		};
/// <summary>
/// English counterpart of icade_opt_str, three entries at the same indices.
/// </summary>
public static string[] e_icade_opt_str = new string[]{
			"Use iCade"	,	"Conform/Attack"	,	"Return/Menu"
		};
/// <summary>
/// English button labels "Button A" to "Button H", eight entries, same order as icade_opt_btn_str.
/// </summary>
public static string[] e_icade_opt_btn_str = new string[]{
			"Button A"	,	"Button B"	,	"Button C"	,	"Button D"	,
			"Button E"	,	"Button F"	,	"Button G"	,	"Button H"
		};

/// <summary>
/// Seven rows of choices that do not line up with opt_dat_str. Row 0 has 11 choices: choice 0 is
/// "OFF", and choice i for i ≥ 1 reads i × 10 percent, so choice 7 is "70％" and choice 10 is
/// "100％". Rows 1 and 5 put "OFF" at 0, but row 4 puts "ON" at 0. The same choice index therefore
/// means opposite states across those rows.
/// </summary>
public static string[][] eng_opt_dat_str = new string[][]{
			new string[]{	"OFF","10％","20％","30％","40％","50％","60％","70％","80％","90％","100％"}
			,new string[]{	"OFF","ON"}
			,new string[]{	"遅い","普通","瞬間"}
			,new string[]{	"普通","速い"}
			,new string[]{	"ON","OFF"}
			,new string[]{	"OFF","ON"}
			,new string[]{	"易しい","普通"}
		};
/// <summary>
/// 41 labels, one fewer than sftKeyTbl, which has a further entry at 41. Index 41 is valid only in
/// sftKeyTbl. The labels also differ at several shared indices: here 9 is ﾀｲﾄﾙ, 12 is 習得覧, 13 is
/// ｽﾃｰﾀｽ and 22 is 消す. A label index shared between the two tables does not select the same text.
/// </summary>
public static string[] eng_sftKeyTbl = new string[]{

			"","終了","ﾒﾆｭｰ","戻る","やめる","ﾏｯﾌﾟ","ｵｰﾄ","新着","接続",
			"ﾀｲﾄﾙ","決定","1P飛","習得覧","ｽﾃｰﾀｽ","入替","整頓","解除","ｽｷｯﾌﾟ","次へ","未解決"
			,"ｾｰﾌﾞ","最強","消す","戦術","削除","全員","ｶｰｴﾙﾛｳ","全回復","ｽｷﾙ","一覧","購入","下へ","売却","一覧","ｻﾌﾞ","使用",
			"発動","時支配","初期値","入会","購入"
		};
/// <summary>
/// "Yes" at 0 and "No" at 1, the same order as ask_str2, not ask_str.
/// </summary>
public static string[] eng_ask_str = new string[]{
			"は　い", "いいえ"
		};
/// <summary>
/// Same 40-entry layout as map_str, with the same place names at the same indices. Only the
/// separator at 38 differs: it uses ASCII hyphens instead of full-width dashes, so the two strings
/// are not equal.
/// </summary>
public static string[] eng_map_str = new string[]{
			"ワールドマップ",
			"フォルス村",
			"アルブル村",
			"クルゥール村",
			"ポワソンの町",
			"シャーンブルの町",
			"ソルダートの町",
			"フリューゲル村",
			"ゲールの町",
			"帝都シュトラール",
			"リスペルンの森・西",
			"フォルス村の抜け道",
			"リスペルンの森・東",
			"モールの森・深部",
			"ブレンネン山脈",
			"シュラーク洞窟",
			"ユーベルの森",
			"ボヌゥール食料庫",
			"ツァオベラーの塔",
			"ハイルング研究所",
			"ソルダート要塞",
			"アオスブルフ火山",
			"グラール砦",
			"シュトラール城",
			"シュトラール墓所",
			"ゲールの町・地下要塞",
			"","","","","","","","","","","","","--------------",""
		};
/// <summary>
/// 99 entries: the first 74 (0–73) follow chr_name_tbl's order except at index 51, which here holds
/// リッカー町長. The last 25 are empty strings. Indices 74 and up therefore give an empty name here,
/// while chr_name_tbl still has names there.
/// </summary>
public static string[] eng_chr_name_tbl = new string[]{
			"ディオン",
			"シフォン",
			"エリーゼ",
			"フォルカー",
			"エナ",
			"テオドール教皇",
			"フリートヘルム帝",
			"ユリウス皇子",
			"ヘルマン将軍",
			"カミル副将軍",
			"アウラ",
			"シモーヌ",
			"マルク",
			"モーリス",
			"宿屋",
			"武具屋",
			"道具屋",
			"？？？",
			"ドニ",
			"放浪の騎士","気高き女戦士","異装の少女","気高き女戦士","生意気な少年",
			"臆病な男","気の荒い男","とらわれの少女","謎の少女","帝国の指揮官",
			"帝国軍兵士ホルガー","帝国軍兵士ゲオルク","帝国軍兵士ハンス","帝国軍兵士",
			"帝国軍兵士１","帝国軍兵士２","黒の魔道士","黒の魔道士リズ","黒の魔道士ロラン","白の魔道士","白の魔道士オイゲン",
			"白の魔道士フーゴ","ジャック","エドモン","コリンナ","ダニエル","フィーネ","アルノー","アルブル村長","クルゥール村長",
			"ポワソン町長","シャーンブル町長","リッカー町長","ゲール町長","村長","山の見張りエリク","山の見張りベノワ","村の見張りダミアン",
			"村の見張りクロード","おじいさん","おばあさん","おじさん","おばさん","お兄さん","お姉さん","男の子","女の子","リッカー",
			"魔獣","氷魔獣ペングリオン","狼","ワイバーン","ワイバーン２","ベヒーモス","ドラゴン",
			"","","","","","","","","","","","","","","","","","","","","","","","",""
};
/// <summary>
/// Japanese item names whose list differs from item_nam_tbl from index 0 onward; it contains
/// knives, claws, crossbows and axes that item_nam_tbl lacks. An index into item_nam_tbl does not
/// name the same item here. The table ends with 61 empty strings, three rows of 20 and a final one.
/// </summary>
public static string[] eng_item_nam_tbl = new string[]{

			"ハーフポーション","ポーション","ハイポーション","スーパーポーション","メガポーション"
			,"ハーフエーテル","エーテル","ハイエーテル","スーパーエーテル","メガエーテル"
			,"マター","ハイマター","スーパーマター","メガマター","エリクサー"
			,"ハイエリクサー","メガエリクサー"
			,"フルケアー"
			,"スモールボム","スモールフレイム","ミドルボム","ミドルフレイム"
			,"ビックボム","ビックフレイム","メガフレイム"
			,"アタックシード","ディフェンスシード","スピードシード","イントシード","バリアシード","ラッキーシード"
			,"帰還の指輪","脱出の指輪"
			,"安らぎの芳香"
			,"ＳＴＲマテリア","ＶＩＴマテリア","ＩＮＴマテリア","ＳＰＤマテリア","ＨＰマテリア","ＥＰマテリア"
			,"旧ドレイク銀貨","旧シャマン金貨","英雄の香水","勇者の香水","女神の香水",
		"予備1(消費)","予備2(消費)","予備3(消費)","予備4(消費)","予備5(消費)","ツインナイフ"
		,"ブロンズダガー","アーチャーナイフ","軍兵用ナイフ","メルトンダガー","ピーラーナイフ","ディバインナイフ"
		,"ブラオドルヒ","祭典正式短剣","キーラキーラ","プラチナナイフ","オーラナイフ"
		,"ソウルナイフ","一庵正宗","メタルプギオ","カオスダガー","マローダー"
		,"予備1(武器_ナイフ)","予備2(武器_ナイフ)","予備3(武器_ナイフ)",
		"ラムクロー","ブロンズナックル","ポイズクロー","アイアンファング","ドリルナックル"
		,"スチールクロー","ドラゴンタスク","カースクロー","武勇格闘家正式爪"
		,"クリスタルナックル","プラチナクロー","フレイムナックル","ソウルクロー","阿修羅の爪","ダンピルタスク","ヴァールナックル",
		"ヴィシュヌクロー","予備1(武器_爪)","予備2(武器_爪)","予備3(武器_爪)"
		,"ハーフクロスボウ","バンディットボウ","パワーボウガン","アーバレスト","ビークロスボウ"
		,"スチールボウガン","イーグルボウ","スリープボウガン","グランドクロスボウ","インドラの弓銃"
		,"プラチナボウ",
		"アスピックガン","ソウルクロスボウ","アヴァロンボウ","デストクロスボウ","シャイニングスター",
		"ガストラフェテス","予備1(武器_弓)","予備2(武器_弓)","予備3(武器_弓)"
		,"ショートソード","ブロンズセイバー","サイフォス","シミター","カイザーセイバー","バトルソード","ディバインソード",
		"イージスソード","神殿騎士正式剣"
		,"クリムゾンブレード","プラチナソード","デュランダル","ソウルセイバー","カリバーン","ブラッディーソード",
		"ヘルムダルソード","ドラグバンディル","予備1(武器_剣)","予備2(武器_剣)","予備3(武器_剣)"
		,"ランク１(武器_斧)","ランク２(武器_斧)","ランク３(武器_斧)","ロングアクス","ヘヴィハンマー","ウォーアクス"
		,"ライオンヴォウジェ","メタルチョッパー","ギガントハンマー","フェザーアクス","プラチナアクス","アトラスプージ"
		,"ソウルアクス","メテオアクス","スカイトマホーク","バーサーカ","ダイダロスアクス","予備1(武器_斧)","予備2(武器_斧)","予備3(武器_斧)"
		,"コットンウェア","コットンメイル","コットンドレス"
		,"レザーガウン","レザーメイル","レザードレス"
		,"ライトベスト","ライトキュイラス","ウールクローク"
		,"アイアンアクトン","アイアンプレート","アイアンドレス"
		,"トラッカーベスト","トラッカーアーマー","トラッカードレス"
		,"フォースウエア","フォースメイル","フォースコート"
		,"シルバーアクトン","シルバーアーマー","シルバードレス"
		,"アースジャケット","アースメイル","アースドレス"
		,"ダークスケイル","ダークキュイラス","ブラックドレス"
		,"ホーリーベスト","ホーリーメイル","ホーリードレス"
		,"ヒーロージャケット","ヒーローアーマー","ヒロインドレス"
		,"ソウルベスト","ソウルメイル","ソウルドレス"
		,"メナスジャケット","メナスキュイラス","メナスドレス"
		,"デビルウェア","デビルスケイル","デビルドレス"
		,"オーティンベスト","オーディンアーマー","オーティンドレス"
		,"トワイライトウェア","トワイライトメイル","トワイライトドレス"
		,"予備1(防具)","予備2(防具)"
		,"ホワイトスター","シャインスター","ホーリースター","ブラックスター","ナイトスター","ダークスター",
		"ダブルアタック","トリプルアタック","クアッドアタック","カウンター","パワーカウンター",
		"ホワイトバリア","ブラックバリア"
		,"ライフリジェネ","ライフリジェネ２"
		,"マジックリジェネ","マジックリジェネ２"
		,"ファイターソル","シールドソル","マジックソル","スーパーソル","ハイパーソル"
		,"クイックマジック","アクセル","チェインプール","チェインブースト"
		,"エンジェルフェザー","ケースバイ","スキルキャンセル","ウツセミ"
		,"サーチアイ"
		,"予備1(防具_ジェム)","予備2(防具_ジェム)","オールリジェネ","オールリジェネ２"
		,"ファイターマント","プロテクトバングル","ソーサラーリング","ウイングネックレス",
		"バトラーマント","シールドバングル","ワーロードリング","スピードネックレス",
		"バーサーカーマント","ウォールバングル","スペラーリング","マッハネックレス",
		"ムキムキリング",
		"マジシャンピアス","マッスルリング","ウィザードピアス",
		"マントラリング","ゼウスピアス",
		"エコマナケープ","エコエコマナマント",
		"ヒーラーピアス","ホーリーピアス",
		"スニークブーツ","ピコピコブーツ",
		"予備1（防具・装飾）","予備2（防具・装飾）","予備3（防具・装飾）","予備4（防具・装飾）","予備5（防具・装飾）",
		"アマルの地図","赤い宝石の指輪","シクラ石の原石","鉱石の採掘道具","魔蒼岩",
		"鍵の束Ａ","鍵の束Ｂ","鍵の束Ｃ","牢獄島の鍵","タフジール石の髪飾り",
		"過去の政策の資料","古い文献",
		"ハルモニア・リヤン","ハルモニア・ノワル","ハルモニア・ブラン",
		"レオパード族のお守り",
		"","","","","","","","","","","","","","","","","","","","",
		"","","","","","","","","","","","","","","","","","","","",
		"","","","","","","","","","","","","","","","","","","","",
		"",
};
/// <summary>
/// Two strings per item, like item_setumei_tbl, but for the item list of eng_item_nam_tbl, so its
/// index k maps to positions 2k and 2k+1 of that list. It refers to ＭＰ and ＩＮＴ, which do not appear
/// in item_setumei_tbl, and ends in rows of empty strings.
/// </summary>
public static string[] eng_item_setumei_tbl = new string[]{
			"パーティメンバー１人のＨＰを２００回復します。","","パーティメンバー１人のＨＰを７００回復します。",""
            ,"パーティメンバー１人のＨＰを２０００回復します。","","パーティメンバー１人のＨＰを４０００回復します。",""
            ,"パーティメンバー１人のＨＰを８０００回復します。",""
            
            ,"パーティメンバー１人のＥＰを５０回復します。","","パーティメンバー１人のＥＰを１００回復します。",""
            ,"パーティメンバー１人のＥＰを２００回復します。","","パーティメンバー１人のＥＰを４００回復します。",""
            ,"パーティメンバー１人のＥＰを８００回復します。",""
            
            ,"パーティメンバー１人のＨＰを３０００、ＥＰを３００回復します。",""
            ,"パーティメンバー１人のＨＰを５０００、ＥＰを５００回復します。",""
            ,"パーティメンバー１人のＨＰを７０００、ＥＰを７００回復します。",""
            ,"パーティメンバー１人のＨＰを９５００、ＥＰを９５０回復します。",""
            
            ,"パーティメンバー１人の戦闘不能を回復します。復活後はＨＰが２５％回復します。",""
            ,"パーティメンバー１人の戦闘不能を回復します。復活後はＨＰが５０％回復します。",""
            ,"パーティメンバー１人の戦闘不能を回復します。復活後はＨＰが全快します。",""
            
            ,"パーティメンバー１人の状態異常を完全に治します。","（戦闘不能を除く）"
            
            ,"単体の敵に対し、爆弾で攻撃します。","","敵全体に対し、爆弾で攻撃します。",""
            ,"単体の敵に対し、爆弾で攻撃します。","","敵全体に対し、爆弾で攻撃します。",""
            ,"単体の敵に対し、爆弾で攻撃します。","","敵全体に対し、爆弾で攻撃します。",""
            ,"敵全体に対し、爆弾で攻撃します。",""
            
            ,"戦闘メンバー１人のＡＴＫを１ランクアップさせます。","２ランクまでアップ可能。"
            ,"戦闘メンバー１人のＤＥＦを１ランクアップさせます。","２ランクまでアップ可能。"
            ,"戦闘メンバー１人のＳＰＤを１ランクアップさせます。","２ランクまでアップ可能。"
            ,"戦闘メンバー１人のＩＮＴを１ランクアップさせます。","２ランクまでアップ可能。"
            ,"バトルメンバー１人を対象に数ターンマジック攻撃を無効化させます。",""
            
            ,"アイテムのドロップ率が２５％アップします。複数使うと更にアップします。","ただし、敵を倒すと効果が切れます。"
            ,"今までに寄ったことのある町村へワープできます。","※条件によって、出来ない場合があります。"
            ,"入ってきたダンジョンの入口付近にワープする。","※条件によって、出来ない場合があります。"
            ,"暫くの間、エンカウント戦闘が発生しなくなります。",""
            
            ,"パーティメンバー１人のＳＴＲを１～３加算します。",""
            ,"パーティメンバー１人のＶＩＴを１～３加算します。",""
            ,"パーティメンバー１人のＭＮＤを１～３加算します。",""
            ,"パーティメンバー１人のＳＰＤを１～３加算します。",""
            
            ,"パーティメンバー１人の最大ＨＰを１０～１４加算します。",""
            ,"パーティメンバー１人の最大ＭＰを５～８加算します。",""
            
            ,"骨董価値のあるコインです。お店に売るとお金に交換できます。",""
            ,"骨董価値のあるコインです。お店に売るとかなりのお金に交換できます。",""
            ,"戦闘終了時に獲得するＳＰが２倍にアップします。","※複数消費しても効果は増加しません。"
            ,"戦闘終了時に獲得するＧＯＬＤが２倍アップします。","※複数消費しても効果は増加しません。"
            ,"戦闘終了時に獲得するＥＸＰが２倍アップします。","※複数消費しても効果は増加しません。"
            ,"予備1","","予備2","","予備3","","予備4","","予備5",""
            
            ,"使い慣れた短剣。"	,	string.Empty
			,"青銅製の短剣。"	,	string.Empty
			,"鉄製で扱いやすい短剣。"	,	"通常攻撃成功時、希にクリティカルになる。"
			,"上級兵に与えられる特別製の短剣。"	,	string.Empty
			,"動きを遅くすると言われる短剣。"	,	"通常攻撃成功時、ＳＰＤを１ランクダウン。"
			,"軽く扱いやすい短剣。"	,	string.Empty
			,"聖水で清められた細身の短剣。"	,	"ゴースト系の敵には与えるダメージ５０％アップ。"
			,"青い刃を持つ短剣。"	,	"通常攻撃時、稀に３倍のダメージなる。"
			,"祭典に用いられる特別製の短剣。"	,	string.Empty
			,"鉄製で扱いやすい短剣。"	,	"通常攻撃成功時、よくクリティカルになる。"
			,"白金で鍛えられた高価な短剣。"	,	string.Empty
			,"オーラを纏った短剣。","通常攻撃時に攻撃範囲が「横１列の敵」になる。"
			,"魔力を吹き込み最高の硬度を誇るといわれる短剣。"	,	string.Empty
			,"異世界から来たと言われる短剣。","装備中、装備者のＳＰＤが常に３０％アップ。"
			,"銀色に輝く短剣","メタル系の敵にも普通にダメージを与える事ができる。"
			,"生々しい目玉のある短剣。"	,	"通常攻撃成功時、ＳＰＤを１ランクダウン。"
			,"伝説の盗賊が愛用したと言われる短剣。"	,	"通常攻撃成功時、アイテムドロップ率アップ。"
			,"予備1"	,	string.Empty	,"予備2"	,	string.Empty
			,"予備3"	,	string.Empty,"羊の角を加工した武器。"	,string.Empty
			,"青銅製の爪武器。"	,	string.Empty
			,"爪に毒が塗られた武器。"	,	"通常攻撃成功時、希に毒の効果。"
			,"鉄製の爪武器。"	,string.Empty
			,"ドリル状の爪を持つ武器。"	,	"通常攻撃成功時、希に2倍のダメージになる。"
			,"激しい戦闘用に鍛えられた爪武器。"	,	string.Empty
			,"ドラゴンの牙を加工した武器"	,	string.Empty
			,"呪いがかけられた爪武器。"	,	"通常攻撃成功時、与えたダメージの１０％分、自分のHPが回復。"
			,"有名な格闘家の武器を忠実に再現した武器。"	,	string.Empty
			,"水晶を加工した武器。"	,	"ゴースト系の敵には与えるダメージ５０％アップ。"
			,"白金で加工された爪武器。"	,	string.Empty
			,"淡く熱を持つ爪武器。","装備中、装備者のＳＰＤが常に２０％アップ。"
			,"魔力を吹き込み最高の硬度を誇るといわれる爪武器"	,	string.Empty
			,"国を素手で滅ぼしたといわれる阿修羅の爪。","通常攻撃時に攻撃範囲が「横１列の敵」になる。"
			,"吸血鬼の牙を使ったと伝わる武器。"	,	"通常攻撃成功時、希に３倍のダメージもしくはミス。"
			,"金色に輝く艶やかな爪武器。"	,	"メタル系の敵にも普通にダメージを与える事ができる。"
			,"大地を引き裂くと言われた伝説の爪武器。"	,	"装備中、装備者のHPを常に２０００アップ。"
			,"予備1"	,	string.Empty	,"予備2"	,	string.Empty
			,"予備3"	,	string.Empty,"檜で作られた小さい射撃武器。"	,	
			string.Empty
			,"一部に金属を用いた射撃武器。"	,	string.Empty
			,"反発性の高い素材を使った射撃武器。"	,	"通常攻撃成功時、希にクリティカルの効果。"
			,"大型の射撃武器。"	,	string.Empty
			,"毒を矢先につけ飛ばす射撃武器。"	,	"通常攻撃時、希に毒の効果。"
			,"戦闘用に強化された射撃武器。"	,	string.Empty
			,"必ず獲物を狩ると言われる射撃武器。"	,	string.Empty
			,"撃たれた者は眠りにつくと言われる射撃武器。"	,	"通常攻撃成功時、希に睡眠の効果。"
			,"重量級の射撃武器。"	,	string.Empty
			,"光の速度で矢を打ち出すと言われる射撃武器。"	,	"通常攻撃時に攻撃範囲が「縦１列の敵」になる。"
			,"白金で装飾された美しい射撃武器。"	,	string.Empty
			,"魔力を奪う不思議な射撃銃。"	,	"通常攻撃成功時、希に与えたダメージの３％分ＭＰが回復。"
			,"魔力を吹き込まれた非常に威力のある射撃銃。"	,	string.Empty
			,"伝説の地で作られた射撃武器。"	,	"装備中、装備者のＩＮＴが常に３０％アップ。"
			,"撃たれた者は理想郷を垣間見るという射撃武器。"	,	"通常攻撃成功時、希に即死（イベント戦闘は無効）"
			,"星屑のような光がこぼれ落ちる射撃銃。"	,	"ゴースト系の敵には与えるダメージ５０％アップ。"
			,"次元の壁をも打ち抜くと言われる射撃武器。"	,	"通常攻撃時に攻撃範囲が「縦１列の敵」になる。"
			,"予備1"	,	string.Empty	,"予備2"	,	string.Empty
			,"予備3"	,	string.Empty,"使い慣れたなじみの剣。"	,string.Empty
			,"青銅製の剣。"	,	string.Empty
			,"鉄製の短めの剣。"	,	string.Empty
			,"鉄製の曲剣。"	,	string.Empty
			,"ＨＰを吸収する力を持つ剣。"	,	"通常攻撃成功時、与えたダメージの１０％分、自分のＨＰが回復。"
			,"戦闘用に強化された重い剣。"	,	string.Empty
			,"聖水で清められた長身の剣。"	,	"ゴースト系の敵には与えるダメージ５０％アップ。"
			,"大きな刃をもつ防御に適した剣。"	,	"装備中、ＤＥＦが常に２０％アップ。"
			,"神殿騎士用の剣。"	,	string.Empty
			,"淡く光を放つ不思議な剣。"	,	"通常攻撃時、稀に２倍のダメージなる。"
			,"白金で鍛えられた高価な剣。"	,	string.Empty
			,"赤い刃を持つ剣。","通常攻撃時に攻撃範囲が「縦１列の敵」になる。"
			,"魔力を吹き込み最高の硬度を誇るといわれる剣。"	,	string.Empty
			,"遙か古の英雄王が手にした剣。","装備中、装備者のＩＮＴが常に２０％アップ。"
			,"血塗られた剣。"	,	"通常攻撃成功時、装備者の最大ＨＰの１５％ＨＰを消費。"
			,"漆黒の艶やかな剣。"	,	"メタル系の敵にも普通にダメージを与える事ができる。"
			,"勇者に受け継がれし名剣。"	,	"装備中、装備者のＳＰＤが常に３０％アップ。"
			,"予備1"	,	string.Empty	,"予備2"	,	string.Empty
			,"予備3"	,	string.Empty,"予備1"	,	string.Empty	,"予備2"	,	string.Empty
			,"予備3"	,	string.Empty,"金属製の重たい斧。"	,	string.Empty
			,"切ると言うよりたたきつける斧。"	,	"通常攻撃成功時、希にクリティカルの効果。"
			,"戦闘に長けた斧。"	,	string.Empty
			,"獅子の紋様の入った斧。"	,	string.Empty
			,"見た目は普通の斧。"	,	"メタル系の敵に少しダメージを与えられる。"
			,"巨人が愛用すると言われる斧。"	,	"通常攻撃成功時、希にクリティカルの効果。"
			,"羽根のように軽い斧。"	,	"装備中、装備者のＳＰＤが常に２０％アップ。"
			,"白金で作られた斧。"	,	string.Empty
			,"とてつもなく攻撃力が高いが呪われた斧。"	,	"戦闘中、行動順番が訪れる度に、装備者の最大ＨＰの３３％を消費。"
			,"魔力を吹き込まれ軽いが丈夫な斧。"	,	string.Empty
			,"地上に存在しない素材で作られている斧。"	,	"通常攻撃時、攻撃範囲が「前列の敵」になる。"
			,"振りかざすと衝撃波が発生する斧。"	,	"通常攻撃時に攻撃範囲が「縦１列の敵」になる。"
			,"心を奪われる呪われし斧。"	,	"装備中、装備者の操作できなくなるがＳＰＤが５０％アップ。"
			,"鬼神ダイダロスが愛用したという斧。"	,	"通常攻撃時に攻撃範囲が「横１列の敵」になる。"
			,"予備1"	,	string.Empty	,"予備2"	,	string.Empty
			,"予備3"	,	string.Empty,"旅をするのに適した服。"	,	string.Empty
			,"布をかためて形成した安価な鎧。"	,	string.Empty
			,"旅をする女性に人気なドレス。"	,	string.Empty
			,"厚手の皮を使用した丈夫な服。"	,	string.Empty
			,"肉厚の革を使った鎧。"	,	string.Empty,"皮をうまく使ったデザインドレス。"	,	string.Empty
			,"厚めの生地で作られた頑丈な服。"	,	string.Empty
			,"防御力を高めた鎧。"	,	string.Empty
			,"ウール１００％の可愛いフード付きドレス。"	,	string.Empty
			,"一部に鉄が使われた服。"	,	string.Empty
			,"鉄製のかなり重い鎧。"	,	string.Empty
			,"鉄の装飾が施されたドレス。"	,	string.Empty
			,"とても軽い素材で作られた服。","装備中、装備者のＳＰＤが常に５％アップします。"
			,"とても軽い素材で作られた鎧。","装備中、装備者のＳＰＤが常に５％アップします。"
			,"とても軽い素材で作られたドレス。","装備中、装備者のＳＰＤが常に５％アップします。"
			,"鉄糸を特別な編み方で作った丈夫な服。"	,	string.Empty
			,"幾重にも鉄を重ね作りあげた鎧。"	,	string.Empty
			,"鉄糸で丈夫に作り上げた女性向けの可愛いコート。"	,	string.Empty
			,"銀製のパーツで作られた服。"	,	string.Empty
			,"銀製の重鎧。"	,	string.Empty
			,"銀製の装飾が美しいドレス。"	,	string.Empty
			,"魔力の影響で鉄よりも丈夫な服。"	,	string.Empty
			,"魔力の影響で鉄よりも丈夫な鎧。"	,	string.Empty
			,"魔力の影響で鉄よりも丈夫なドレス。"	,	string.Empty
			,"特殊金属製の黒色の軽い鎧。"	,	string.Empty
			,"特殊金属で作られた黒色の重鎧。"	,	string.Empty
			,"特殊金属糸で作られた黒色のドレス。"	,	string.Empty
			,"清められた服。","ゴースト系の敵からの攻撃を全て軽減する。"
			,"清められた鎧。","ゴースト系の敵からの攻撃を全て軽減する。"
			,"清められたドレス。","ゴースト系の敵からの攻撃を全て軽減する。"
			,"ヒーローが身につける服。","装備中、装備者のＳＰＤが常に１０％アップします。"
			,"ヒーローが着こなす鎧。","装備中、装備者のＳＰＤが常に１０％アップします。"
			,"ヒロインが着こなす可愛いドレス。","装備中、装備者のＳＰＤが常に１０％アップします。"
			,"魔力を吹き込まれ軽いが丈夫な服。"	,	string.Empty
			,"魔力を吹き込まれ軽いが丈夫な鎧。"	,	string.Empty
			,"魔力を吹き込まれ軽いが丈夫なドレス。"	,	string.Empty
			,"うっすらと淡く光る謎の服。","チェインゲージの消費量が半分になります。"
			,"うっすらと淡く光る謎の重鎧。","戦闘中、希に受けるダメージを半分にする。"
			,"うっすらと淡く光る謎のドレス。","戦闘中、希にＭＰを消費しない。"
			,"禍々しいオーラを出す服","戦闘中、ＭＡＸＨＰの３０％以上のダメージを受けると戦闘不能になる。"
			,"禍々しいオーラを出す鎧","戦闘中、ＭＡＸＨＰの３０％以上のダメージを受けると戦闘不能になる。"
			,"禍々しいオーラを出すドレス。","戦闘中、ＭＡＸＨＰの３０％以上のダメージを受けると戦闘不能になる。"
			,"艶やかな黒色の軽鎧。"	,	"通常攻撃成功時、よくクリティカルになる。"
			,"艶やかな黒色の重鎧。"	,	"通常攻撃成功時、希に即死（イベント戦闘は無効）"
			,"艶やかな黒色のドレス。戦闘開始時に、装備者のＡＴＫ・ＤＥＦ・ＭＮＤ・ＳＰＤが"
			,"２ランクアップ。しかし、戦闘中はファントムスキルを使用出来ない。"
			,"未知の素材で作られた服。戦闘中、受けるダメージの数値が半減。"
			,"しかし、常に戦闘不能へのカウントダウン３～５が付与。"
			,"未知の素材で作られた鎧。戦闘中、ＳＰＤが５０％アップ。"
			,"しかし、常に戦闘不能へのカウントダウン３～５が付与。"
			,"未知の素材で作られたドレス。装備中、装備者のＳＴＲ・ＩＮＴが５０％アップ。","しかし、常に戦闘不能へのカウントダウン３～５が付与。"
			,"予備1"	,	string.Empty	,"予備2"	,	string.Empty

			,"ホワイトマジックを使用できＲａｎｋ２５までのマジックを習得できます。"
			,"同系ジェムセット時、戦闘終了時に得るポイント＋１。"
			,"ホワイトマジックを使用できＲａｎｋ５０までのマジックを習得できます。"
			,"同系ジェムセット時、戦闘終了時に得るポイント＋１。"
			,"ホワイトマジックを使用できＲａｎｋ９９までのマジックを習得できます。"
			,"同系ジェムセット時、戦闘終了時に得るポイント＋１。"
			,"ブラックマジックを使用できＲａｎｋ２５までのマジックを習得できます。"
			,"同系ジェムセット時、戦闘終了時に得るポイント＋１。"
			,"ブラックマジックを使用できＲａｎｋ５０までのマジックを習得できます。"
			,"同系ジェムセット時、戦闘終了時に得るポイント＋１。"
			,"ブラックマジックを使用できＲａｎｋ９９までのマジックを習得できます。"
			,"同系ジェムセット時、戦闘終了時に得るポイント＋１。"
			,"通常攻撃が２回攻撃になる。","同系ジェムセット不可。"
			,"通常攻撃が３回攻撃になる。","同系ジェムセット不可。"
			,"通常攻撃が４回攻撃になる。","同系ジェムセット不可。"
			,"通常物理攻撃を受ける時、かわして反撃する。","同系ジェムセット不可。"
			,"通常物理攻撃を受ける時、かわさず倍撃で反撃する。","同系ジェムセット不可。"
			,"攻撃系マジックを受けた時、ホワイト系はダメージが半減。"
			,"ブラック系は２５％アップ。　同系ジェムセット不可。"
			,"攻撃系マジックを受けた時、ブラック系はダメージが半減。"
			,"ホワイト系は２５％アップ。同系ジェムセット不可。"
			,"戦闘中、行動順番が訪れる度にＭＡＸＨＰの５％分、ＨＰ回復。","同系ジェムの重複セット可能。"
			,"戦闘中、行動順番が訪れる度にＭＡＸＨＰの１０％分、ＨＰ回復。","同系ジェムの重複セット可能。"
			,"戦闘中、行動順番が訪れる度にＭＡＸＭＰの５％分、ＭＰ回復。","同系ジェムの重複セット可能。"
			,"戦闘中、行動順番が訪れる度にＭＡＸＭＰの１０％分、ＭＰ回復。","同系ジェムの重複セット可能。"
			,"戦闘中、行動順番が訪れる度にＭＡＸＨＰ・ＭＰの５％分、ＨＰ・ＭＰ回復。","同系ジェムの重複セット可能。"
			,"戦闘中、行動順番が訪れる度にＭＡＸＨＰ・ＭＰの１０％分、ＨＰ・ＭＰ回復。","同系ジェムの重複セット可能。"
			,"戦闘中、装備者のＡＴＫ・ＳＰＤが１ランクアップ。","同系ジェムの重複セット可能。"
			,"戦闘中、装備者のＤＥＦ・ＳＰＤが１ランクアップ。","同系ジェムの重複セット可能。"
			,"戦闘中、装備者のＤＥＦ・ＩＮＴが１ランクアップ。","同系ジェムの重複セット可能。"
			,"戦闘中、装備者のＡＴＫ・ＤＥＦ・ＩＮＴ・ＳＰＤが１ランクアップ。"
			,"同系ジェムセット不可。"
			,"戦闘中、装備者のＡＴＫ・ＤＥＦ・ＩＮＴ・ＳＰＤが２ランクアップ。"
			,"同系ジェムセット不可。"
			,"戦闘中、マジックの発動、硬直時間が無くなる。","同系ジェムセット不可。"
			,"戦闘中、５０％の確率でダメージを回避か、倍ダメージになる。"
			,"同系ジェムセット不可。"
			,"チェインスキル使用時、ゲージを５０％残る。","同系ジェムセット不可。"
			,"チェインスキル参加時、与えるダメージが５０％アップ。","同系ジェムセット不可。"
			,"戦闘中、戦闘不能時に全回復で復活できる。","同系ジェムセット不可。"
			,"戦闘中、通常攻撃時の与えるダメージが"
			,"戦闘開始時の敵数の倍率になる。同系ジェムセット不可。"
			,"戦闘中、敵が使用攻撃系スキルを全て無効。"
			,"ただし、通常攻撃を受けると、ＨＰが１になる。同系ジェムセット不可。"
			,"戦闘中、どんな攻撃でも最初の１つをかわします。"	,	string.Empty
			,"戦闘開始時、先制攻撃率が上がり、","不意打ちされなくなります。同系ジェムセット不可。"
			,"予備1"	,	string.Empty	,"予備2"	,	string.Empty
			,"ＳＴＲが少し上昇する戦士のマント。"	,	string.Empty
			,"ＶＩＴが少し上昇する防御好きのためのバングル。"	,	string.Empty
			,"ＩＮＴが少し上昇する魔法使い用のリング。"	,	string.Empty
			,"ＳＰＤが少し上昇するネックレス。"	,	string.Empty
			,"ＳＴＲが上昇する戦士のマント。"	,	string.Empty
			,"ＶＩＴが上昇する防御好きのためのバングル。"	,	string.Empty
			,"ＩＮＴが上昇する魔法使い用のリング。"	,	string.Empty
			,"ＳＰＤが上昇するネックレス。"	,	string.Empty
			,"ＳＴＲがかなり上昇する戦士のマント。"	,	string.Empty
			,"ＶＩＴがかなり上昇する防御好きのためのバングル。"	,	string.Empty
			,"ＩＮＴがかなり上昇する魔法使い用のリング。"	,	string.Empty
			,"ＳＰＤがかなり上昇するネックレス。"	,	string.Empty
			,"ＨＰが少し上昇するリング。"	,	string.Empty,"ＭＰが少し上昇するリング。"	,	string.Empty
			,"ＨＰが上昇するリング。"	,	string.Empty
			,"ＭＰが上昇するリング。"	,	string.Empty
			,"ＨＰがかなり上昇するリング。"	,	string.Empty
			,"ＭＰがかなり上昇するリング。"	,	string.Empty
			,"消費ＭＰを２５％カットできるケープ。"	,	string.Empty
			,"消費MPを５０％カットできるケープ。"	,	string.Empty
			,"HP回復マジック使用時、回復量が２０％アップするピアス。"	,	string.Empty
			,"HP回復マジック使用時、回復量が4０％アップするピアス。"	,	string.Empty
			,"エンカウントしなくなるブーツ。"	,	string.Empty
			,"歩くとピコピコなり敵をおびき寄せるブーツ。","一歩毎にエンカウントしてしまう。"
			,"予備1"	,	string.Empty	,"予備2"	,	string.Empty
			,"予備3"	,	string.Empty	,"予備4"	,	string.Empty	,"予備5"	,	string.Empty
			,"アマルの剣が封じられている場所を","示すと噂されている地図。"
			,"綺麗な赤い宝石が嵌まった指輪。"	,	string.Empty
			,"フリージア国で稀に採れる宝石の原石。"	,	string.Empty
			,"ミュゲの洞窟でのみ採れる鉱石を採掘する際に使う専用の道具。","使い捨てで、鉱石を採ると壊れる。"
			,"ミュゲの洞窟でのみ採れる希少な鉱石。","振動を与えると青色に発光する。"
			,"牢獄島の牢の鍵が束ねられた物。","Ａと書かれたタグが付いている。"
			,"牢獄島の牢の鍵が束ねられた物。","Ｂと書かれたタグが付いている。"
			,"牢獄島の牢の鍵が束ねられた物。","Ｃと書かれたタグが付いている。"
			,"牢獄島の出入口にある扉の鍵。"	,	string.Empty
			,"希少なタフジール石を使った高価な髪飾り。タフジール石は別名","爆発石とも呼ばれており衝撃を与えると････"
			,"ガルデニア王とフリージア王が政策について話し合った際に使用","された資料。２人の署名が入れられている。"
			,"ガルデニア王の別邸に厳重に保管されていた物。封がされている為","何について書かれた物かは不明。"
			,"賢者エルピスが作り出した聖珠ハルモニアの内の１つ。","赤色の珠がはめられている。"
			,"賢者エルピスが作り出した聖珠ハルモニアの内の１つ。","青色の珠がはめられている。"
			,"賢者エルピスが作り出した聖珠ハルモニアの内の１つ。","緑色の珠がはめられている。"
			,"アルピコッコの里のレオパード達が作ってくれたお守り。"	,	string.Empty
			,"古代文字でメモ書きされた羊皮紙。下半分がない","『王の棺の足元へ眼を向けよ。』と明記されている"	
			,"古代文字でメモ書きされた羊皮紙。上半分がない","『２つの導きの光は王の棺と共に。』と明記されている"
			,"","","","","","","","","","","","","","","","","","","","",
			"","","","","","","","","","","","","","","","","","","","",
			"","","","","","","","","","","","","","","","","","","","",
			"","","","","","","","","","","","","","","","","","","","",
			"","","","","","","","","","","","","","","","","","","","",
			"","","","","","","","","","","","","","","","",""
};
	
   
/// <summary>
/// Eight Japanese headings, the same count as help_head. Pages 2, 3 and 6 carry different titles
/// from help_head, so the two tables cannot stand in for each other.
/// </summary>
public static string[] eng_help_head = new string[]{
	 "基本操作",		"ステータス",		"マジックとファントムスキル",		"ＲＵＮＥ　ＧＥＭ",		
	"戦闘説明 １",		"戦闘説明 ２",		"移動手段",		"その他"
};

/// <summary>
/// Same three strings, in the same order, as icade_opt_str.
/// </summary>
public static string[] eng_icade_opt_str = new string[]{
			"iCade 使用"	,	"決定/攻撃"	,	"戻る/メニュー"
};
/// <summary>
/// Same eight button labels, in the same order, as icade_opt_btn_str.
/// </summary>
public static string[] eng_icade_opt_btn_str = new string[]{
			"ボタンＡ"	,	"ボタンＢ"	,	"ボタンＣ"	,	"ボタンＤ",
			"ボタンＥ"	,	"ボタンＦ"	,	"ボタンＧ"	,	"ボタンＨ"
};	

/// <summary>
/// 32 masks, exactly key_idx_flg_tbl[12] to key_idx_flg_tbl[43] in order, so sc_key_tbl[i] ==
/// key_idx_flg_tbl[i + 12]. For example, sc_key_tbl[0] is _KEY_DIR_0, and sc_key_tbl[30] is the
/// literal 0x040000000000, bit 42. Positions 10–13 are the literal single bits 1&lt;&lt;22 to
/// 1&lt;&lt;25 rather than named values. An edit to any mask must be made in both tables to keep
/// them equal.
/// </summary>
public static long[] sc_key_tbl = new long[]{
				_KEY_DIR_0,_KEY_DIR_1,_KEY_DIR_2,_KEY_DIR_3,_KEY_DIR_4,
				_KEY_DIR_5,_KEY_DIR_6,_KEY_DIR_7,_KEY_DIR_8,_KEY_DIR_9,
				0x400000L,0x800000L,0x1000000L,0x2000000L,
				_KEY_DIR_14,_KEY_DIR_15,_KEY_DIR_16,_KEY_DIR_17,_KEY_DIR_18,
				_KEY_DIR_19,_KEY_DIR_20,_KEY_DIR_21,_KEY_DIR_22,_KEY_DIR_23,
				_KEY_DIR_24,_KEY_DIR_25,_KEY_DIR_26,_KEY_DIR_27,_KEY_DIR_28,
				_KEY_DIR_29,0x040000000000L,_KEY_DIR_31
			};
}
