public partial class gameSystem
{
	// ShaderLab pieces joined by makeMaterial. Indexes used: properties 0, zwrite 0 opaque / 1 translucent,
	// blend 0 alpha / 1 additive (draw flag bits 4..7), cull 1, lighting 0, bind 0 colour only / 1 textured,
	// combine 0 texture times colour / 1 font (alpha from the texture).
	private string[] properties_tbl = { "" };
	/// <summary>
	/// Index 0 lets each drawn quad write depth and index 1 leaves the depth buffer untouched, so
	/// quads drawn later behind a translucent one still pass the depth test. This table and every
	/// other one in this group are plain C# arrays, so an index past the last entry throws
	/// IndexOutOfRangeException.
	/// </summary>
	private string[] zwrite_tbl = { "ZWrite On", "ZWrite Off" };
	/// <summary>
	/// Entry 0 blends as src * srcAlpha + dst * (1 - srcAlpha). Entry 1 blends as src * srcAlpha +
	/// dst. For a red channel of 1.0 at alpha 0.5 over a background of 0.4, entry 0 gives 0.5 + 0.2
	/// = 0.7 and entry 1 gives 0.5 + 0.4 = 0.9. Additive output can only brighten, and it clamps at
	/// 1.
	/// </summary>
	private string[] blend_tbl = { "Blend SrcAlpha OneMinusSrcAlpha", "Blend SrcAlpha One" };
	/// <summary>
	/// Cull Off draws triangles whatever their winding. A quad whose winding is reversed, as
	/// happens when it is mirrored with a negative scale, therefore still renders. Cull Back would
	/// drop such a quad entirely.
	/// </summary>
	private string[] cull_tbl = { "Cull Back", "Cull Off" };
	/// <summary>
	/// Only index 0 exists here. With lighting off, the fixed-function pass takes the primary
	/// colour as given instead of computing it from scene lights, so the tint set for a draw
	/// reaches the combine stage unchanged.
	/// </summary>
	private string[] lighting_tbl = { "Lighting Off" };
	/// <summary>
	/// Entry 1 routes the mesh's texture coordinates into the texcoord channel that a texture term
	/// in the combine stage samples from. Entry 0 adds no binding line, so it pairs with the
	/// colour-only case.
	/// </summary>
	private string[] bind_tbl = { "", "Bind \"TexCoord\", texcoord" };
	/// <summary>
	/// Entry 0 multiplies every channel. A texel of (1, 1, 1, 0.5) tinted (1, 0, 0, 1) gives (1, 0,
	/// 0, 0.5). Entry 1 takes RGB from the primary colour alone and alpha from texture alpha times
	/// primary alpha. A glyph texel with alpha 0.8 tinted (0, 1, 0, 0.5) gives (0, 1, 0, 0.4), so
	/// only the glyph shape comes from the texture.
	/// </summary>
	private string[] combine_tbl = { "Combine texture * primary", "Combine primary, texture * primary" };

	// System textures of image_set_tbl (slots 57 + idx): select button, pressed, pad and its four directions,
	// sign-in button, achievements button, notice icon; entry 10 is the start background (loaded as "sys_bg1").
	private static string[] texture_tbl = {
		"sys_btn_0", "sys_btn_1", "sys_pad_0", "sys_pad_1", "sys_pad_2", "sys_pad_3", "sys_pad_4",
		"sys_signin", "sys_trophy", "sys_notice", "sys_bg"
	};
	// Width and height of each texture_tbl image.
	private static int[] image_file_size = {
		180, 150, 180, 150, 240, 240, 240, 240, 240, 240, 240, 240, 240, 240, 230, 64, 90, 64, 64, 64, 1136, 768
	};

	// Loading steps per get_res_mode (1 start, 2 map load): 1 start gauge, 2/7/9 gauge, 3 fonts and system
	// sheets, 8 wait for the map coroutine, 4 end.
	private static int[][] get_res_mode_tbl = {
		new int[]{ 1, 2, 3, 7, 9, 4 },
		new int[]{ 1, 2, 8, 3, 7, 9, 4 }
	};

	// One logo (set_001), shown for 3 seconds, then the title.
	private static int[] logo_cnt_tim = { 90 };
	/// <summary>
	/// Holds one value, just as logo_cnt_tim holds one. Both are indexed per logo, so adding a logo
	/// means adding an entry to each array. Otherwise the shorter array runs out first.
	/// </summary>
	private static int[] logo_pha_chg = { 5 };

	// Downloaded files data00..data19 (each with dataNN_hs.bin, none split): 00 BGM, 01..11 the bundles
	// of data_in_bundle_tbl, 12..17 event voices, 18 battle voices, 19 the movie.
	private static int[] sub_download_file_tbl = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
	/// <summary>
	/// Twenty extensions, one per downloaded file, matching the twenty entries of
	/// sub_download_file_tbl. Index n pairs with file dataNN, so index 7 is data07. Every entry is
	/// "bin", and adding a file means appending to both arrays in the same position.
	/// </summary>
	private static string[] download_file_ext_tbl = {
		"bin", "bin", "bin", "bin", "bin", "bin", "bin", "bin", "bin", "bin",
		"bin", "bin", "bin", "bin", "bin", "bin", "bin", "bin", "bin", "bin"
	};
	// Images kept in data01.., row by row ("@" = any name containing the rest); images not listed load
	// from Resources. data05..data11 hold nothing.
	private static string[][] data_in_bundle_tbl = {
		new string[]{ "@mon/" },
		new string[]{ "@sinbg_" },
		new string[]{ "set1_000", "set1_001", "set1_002", "set1_003", "set1_004", "set1_005", "set1_006", "set1_007", "set1_008", "set1_009", "set1_010", "set1_011" },
		new string[]{ "set_004", "set_012", "set_013", "set_014", "set_022", "eset_004", "eset_012", "eset_013", "eset_014", "eset_022" }
	};

	// Shortcut key masks of list rows, one per key slot from KEY_DIR_0.
	private static long[] key_def_tbl = {
		_KEY_DIR_0, _KEY_DIR_1, _KEY_DIR_2, _KEY_DIR_3, _KEY_DIR_4, _KEY_DIR_5, _KEY_DIR_6, _KEY_DIR_7, _KEY_DIR_8, _KEY_DIR_9
	};

	// iCade buttons 0..3 (up, right, down, left), then the functions of sys_save[102..108] (confirm, back,
	// menu, and four screen buttons); column 1 is the action of type 1. -2 is back, -3 is menu.
	private static long[][] icade_joy_tbl = {
		new long[]{ 1L, 1L }, new long[]{ 64L, 64L }, new long[]{ 8L, 8L }, new long[]{ 128L, 128L },
		new long[]{ _KEY_DIR_SELECT, _KEY_DIR_SELECT }, new long[]{ -2L, -2L }, new long[]{ -3L, -3L },
		new long[]{ 512L, 512L }, new long[]{ 16384L, 512L }, new long[]{ 512L, 512L }, new long[]{ _KEY_DIR_SOFT1, _KEY_DIR_SOFT1 }
	};
	// iCade settings rows: use iCade (off/on), confirm button, back button.
	private sbyte[] icade_opt_idx_cnt = { 2, 1, 1 };
	/// <summary>
	/// Row n of the settings list keeps its choice in sys_save at the index stored here. Row 0 uses
	/// 101. Rows 1 and 2 use 102 and 103, the first two of the 102..108 slots whose functions fill
	/// icade_joy_tbl rows 4 onward.
	/// </summary>
	private sbyte[] icade_opt_syssave_idx = { 101, 102, 103, 0 };
	/// <summary>
	/// Type 0 marks the plain on/off row, which has 2 choices in icade_opt_idx_cnt. Type 1 marks
	/// the button rows, which read column 1 of icade_joy_tbl. The columns differ only in row 8,
	/// which yields 16384 from column 0 but 512 from column 1.
	/// </summary>
	private sbyte[] icade_opt_typ_tbl = { 0, 1, 1 };

	// Achievements 0..18 of game_center_save (id 0, bit n); the -1 row ends the table.
	private int[][] trophy_tbl = {
		new int[]{ 0, 0 }, new int[]{ 0, 1 }, new int[]{ 0, 2 }, new int[]{ 0, 3 }, new int[]{ 0, 4 }, new int[]{ 0, 5 }, new int[]{ 0, 6 },
		new int[]{ 0, 7 }, new int[]{ 0, 8 }, new int[]{ 0, 9 }, new int[]{ 0, 10 }, new int[]{ 0, 11 }, new int[]{ 0, 12 }, new int[]{ 0, 13 },
		new int[]{ 0, 14 }, new int[]{ 0, 15 }, new int[]{ 0, 16 }, new int[]{ 0, 17 }, new int[]{ 0, 18 }, new int[]{ -1, -1 }
	};
	/// <summary>
	/// Nineteen ids, "achievement_00" to "achievement_18", one for each trophy_tbl row before the
	/// -1 terminator. Entry n matches trophy_tbl row n, which is bit n of game_center_save id 0. A
	/// new achievement needs a row inserted before the terminator there and an entry appended here
	/// and in notify_achievement_tbl.
	/// </summary>
	private string[] achievement_id_tbl = {
		"achievement_00", "achievement_01", "achievement_02", "achievement_03", "achievement_04", "achievement_05", "achievement_06",
		"achievement_07", "achievement_08", "achievement_09", "achievement_10", "achievement_11", "achievement_12", "achievement_13",
		"achievement_14", "achievement_15", "achievement_16", "achievement_17", "achievement_18"
	};
	/// <summary>
	/// Nineteen rows in the same order as achievement_id_tbl, each a heading line and a title line.
	/// The heading is identical in every row. Rows 4..8 carry descriptive titles. The other rows
	/// are titled with the same word followed by the full-width number n + 1, so row 9 reads
	/// "実績１０".
	/// </summary>
	private string[][] notify_achievement_tbl = {
		new string[]{ "実績を獲得しました", "実績１" }, new string[]{ "実績を獲得しました", "実績２" },
		new string[]{ "実績を獲得しました", "実績３" }, new string[]{ "実績を獲得しました", "実績４" },
		new string[]{ "実績を獲得しました", "ノーマルエンドを見た" }, new string[]{ "実績を獲得しました", "トゥルーエンドを見た" },
		new string[]{ "実績を獲得しました", "すべての依頼を達成した" }, new string[]{ "実績を獲得しました", "戦闘でランクＡを獲得した" },
		new string[]{ "実績を獲得しました", "戦闘でランクＳを獲得した" }, new string[]{ "実績を獲得しました", "実績１０" },
		new string[]{ "実績を獲得しました", "実績１１" }, new string[]{ "実績を獲得しました", "実績１２" },
		new string[]{ "実績を獲得しました", "実績１３" }, new string[]{ "実績を獲得しました", "実績１４" },
		new string[]{ "実績を獲得しました", "実績１５" }, new string[]{ "実績を獲得しました", "実績１６" },
		new string[]{ "実績を獲得しました", "実績１７" }, new string[]{ "実績を獲得しました", "実績１８" },
		new string[]{ "実績を獲得しました", "実績１９" }
	};

	// Choice buttons in an 860-wide window, by button count 2..5: left offset, width, step.
	private int[,] sel_btn_pos_tbl = { { 90, 300, 380 }, { 40, 240, 270 }, { 27, 190, 205 }, { 25, 150, 165 } };

	// Window fill colours by colour number: two top/bottom pairs (the second for highlighted modes).
	private int[][] win_col_tbl = {
		new int[]{ 0x3050a0, 0x102050, 0x5070c0, 0x203070 },
		new int[]{ 0x804020, 0x402010, 0xa06040, 0x603020 },
		new int[]{ 0x306030, 0x103010, 0x508050, 0x205020 },
		new int[]{ 0x202040, 0x202040, 0x404080, 0x404080 },
		new int[]{ 0x28170d, 0x28170d, 0x50301a, 0x50301a },
		new int[]{ 0x101830, 0x101830, 0x203060, 0x203060 },
		new int[]{ 0x000000, 0x000000, 0x303030, 0x303030 },
		new int[]{ 0x402040, 0x402040, 0x804080, 0x804080 }
	};
	// Text and flash colours by number (script colour codes, 15 for voiced lines).
	private static int[] col_tbl = {
		0xffffff, 0x000000, 0xff4040, 0x40ff40, 0x4080ff, 0xffff00, 0x00ffff, 0xff80ff,
		0x808080, 0xff8000, 0xc0c0c0, 0x80ff80, 0xff8080, 0xffc080, 0x8080ff, 0x80c0ff
	};
	/// <summary>
	/// Holds the same sixteen values as col_tbl, element for element. It is a separate array, so
	/// editing a colour in one does not change the other. Each value packs 0xRRGGBB, so entry 2,
	/// 0xff4040, is red 255, green 64 and blue 64.
	/// </summary>
	private static int[] top_msg_col_tbl = {
		0xffffff, 0x000000, 0xff4040, 0x40ff40, 0x4080ff, 0xffff00, 0x00ffff, 0xff80ff,
		0x808080, 0xff8000, 0xc0c0c0, 0x80ff80, 0xff8080, 0xffc080, 0x8080ff, 0x80c0ff
	};
	// Name plate colours for characters 0..9; 10 is everyone else.
	private static int[] chr_name_col = {
		0x80c0ff, 0xff80c0, 0xffff80, 0x80ff80, 0xffc080, 0xc0a0ff, 0x80ffff, 0xff8080, 0xc0ffc0, 0xffc0c0, 0xffffff
	};
	// Battle rank colours, ranks 0..4.
	private static int[] result_rank_col = { 0xc0c0c0, 0xffffff, 0x80ff80, 0xffff00, 0xff8000 };

	// Treasure mark fade by sysTim / 4 % 10 (percent taken off).
	private int[] mark_alpha_tbl = { 0, 10, 20, 30, 40, 50, 40, 30, 20, 10 };
	// Screen shake offsets, cycled by time % 6.
	private int[][] shake_pos_tbl = {
		new int[]{ 0, 0 }, new int[]{ 4, 2 }, new int[]{ -4, -2 }, new int[]{ 2, -4 }, new int[]{ -2, 4 }, new int[]{ 0, 0 }
	};

	// Number images: scale and step per size (only size 0 is used), first digit pattern per colour.
	private int[,] num_size_tbl = { { 100, 24 } };
	/// <summary>
	/// Same single row as num_size_tbl, kept as a separate static array, so a change to one does
	/// not reach the other. A step of 24 equals the width of the 24 x 32 digit patterns 0..39 in
	/// sys00_ptn, so digits at scale 100 sit edge to edge. A three-digit number spans 72 pixels.
	/// </summary>
	private static int[,] num_size_tbl2 = { { 100, 24 } };
	/// <summary>
	/// The digit d in colour c is pattern ptn_top_tbl[c] + d. Colour 2 with digit 7 gives pattern
	/// 27, which sys00_ptn places at x 27 * 24 = 648, y 0, size 24 x 32. Four colours of ten digits
	/// fill patterns 0..39 exactly. The last digit ends at x 960, where pattern 40 starts.
	/// </summary>
	private int[] ptn_top_tbl = { 0, 10, 20, 30 };

	// Patterns in set_006: battle ranks 0..4, enemy letters by area 4..9, breakable hit flashes,
	// world map point kinds 0..7, damage text offsets for the 7 positions (x, y).
	private int[] rank_img_tbl = { 158, 159, 160, 161, 162 };
	/// <summary>
	/// Index is area - 4, so area 7 reads 146. The last entry, for area 9, is 153 rather than 148.
	/// Every listed pattern is an 80 x 80 cell in sys00_ptn. For example, 143 is at (898, 206) and
	/// 153 is at (560, 286).
	/// </summary>
	private static int[] emy_ico_ptn_tbl = { 143, 144, 145, 146, 147, 153 };
	/// <summary>
	/// Four entries, two pattern numbers apart. Each listed pattern is a 60 x 60 cell, and so is
	/// the pattern right after it. Pattern 164 is at (288, 366) and 165 is at (348, 366); 170 is at
	/// (648, 366).
	/// </summary>
	private static int[] dam_ptn_tbl = { 164, 166, 168, 170 };
	/// <summary>
	/// Point kind k maps to pattern 116 + k. In sys00_ptn these eight patterns are 48 x 48 cells in
	/// one row at y 158, starting at x 612 and stepping 48. Kind 3 is therefore pattern 119 at
	/// (756, 158).
	/// </summary>
	private static int[] point_col_tb = { 116, 117, 118, 119, 120, 121, 122, 123 };
	/// <summary>
	/// Fourteen values forming seven (x, y) pairs; position k reads indexes 2k and 2k + 1. The
	/// pairs are (0, 0), (40, -20), (-40, -20), (80, -40), (-80, -40), (40, 20) and (-40, 20).
	/// Position 3 therefore shifts its text 80 right and 40 up. Rectangles in sys00_ptn lie eight
	/// per source row, so pattern n is in data row n / 8, slot n % 8. There are 36 full rows plus 3
	/// patterns, for 291 in all.
	/// </summary>
	private static int[] multi_dam_pos = { 0, 0, 40, -20, -40, -20, 80, -40, -80, -40, 40, 20, -40, 20 };

	// Pattern rectangles (x, y, w, h) of the system sheet set_006 (1024 x 984): patterns 0..290.
	private short[] sys00_ptn = {
		0, 0, 24, 32, 24, 0, 24, 32, 48, 0, 24, 32, 72, 0, 24, 32, 96, 0, 24, 32, 120, 0, 24, 32, 144, 0, 24, 32, 168, 0, 24, 32,
		192, 0, 24, 32, 216, 0, 24, 32, 240, 0, 24, 32, 264, 0, 24, 32, 288, 0, 24, 32, 312, 0, 24, 32, 336, 0, 24, 32, 360, 0, 24, 32,
		384, 0, 24, 32, 408, 0, 24, 32, 432, 0, 24, 32, 456, 0, 24, 32, 480, 0, 24, 32, 504, 0, 24, 32, 528, 0, 24, 32, 552, 0, 24, 32,
		576, 0, 24, 32, 600, 0, 24, 32, 624, 0, 24, 32, 648, 0, 24, 32, 672, 0, 24, 32, 696, 0, 24, 32, 720, 0, 24, 32, 744, 0, 24, 32,
		768, 0, 24, 32, 792, 0, 24, 32, 816, 0, 24, 32, 840, 0, 24, 32, 864, 0, 24, 32, 888, 0, 24, 32, 912, 0, 24, 32, 936, 0, 24, 32,
		960, 0, 42, 42, 0, 42, 42, 42, 42, 42, 42, 42, 84, 42, 42, 42, 126, 42, 4, 42, 130, 42, 42, 4, 172, 42, 4, 42, 176, 42, 42, 4,
		218, 42, 2, 2, 220, 42, 48, 48, 268, 42, 48, 48, 316, 42, 240, 48, 556, 42, 28, 28, 584, 42, 28, 28, 612, 42, 28, 28, 640, 42, 28, 28,
		668, 42, 4, 28, 672, 42, 28, 4, 700, 42, 4, 28, 704, 42, 28, 4, 732, 42, 28, 28, 760, 42, 28, 28, 788, 42, 28, 28, 816, 42, 28, 28,
		844, 42, 4, 28, 848, 42, 28, 4, 876, 42, 4, 28, 880, 42, 28, 4, 908, 42, 42, 42, 950, 42, 42, 42, 0, 90, 42, 42, 42, 90, 42, 42,
		84, 90, 4, 42, 88, 90, 42, 4, 130, 90, 4, 42, 134, 90, 42, 4, 176, 90, 7, 7, 183, 90, 7, 7, 190, 90, 7, 7, 197, 90, 7, 7,
		204, 90, 3, 7, 207, 90, 7, 3, 214, 90, 3, 7, 217, 90, 7, 3, 224, 90, 48, 48, 272, 90, 48, 48, 320, 90, 48, 48, 368, 90, 48, 48,
		416, 90, 48, 48, 464, 90, 48, 48, 512, 90, 40, 68, 552, 90, 28, 68, 580, 90, 5, 64, 585, 90, 48, 48, 633, 90, 40, 40, 673, 90, 48, 48,
		721, 90, 48, 48, 769, 90, 48, 48, 817, 90, 48, 48, 865, 90, 48, 48, 913, 90, 48, 48, 961, 90, 48, 48, 0, 158, 48, 48, 48, 158, 48, 48,
		96, 158, 48, 48, 144, 158, 48, 48, 192, 158, 48, 48, 240, 158, 48, 48, 288, 158, 48, 48, 336, 158, 48, 48, 384, 158, 48, 48, 432, 158, 24, 24,
		456, 158, 24, 24, 480, 158, 24, 24, 504, 158, 48, 48, 552, 158, 60, 20, 612, 158, 48, 48, 660, 158, 48, 48, 708, 158, 48, 48, 756, 158, 48, 48,
		804, 158, 48, 48, 852, 158, 48, 48, 900, 158, 48, 48, 948, 158, 48, 48, 0, 206, 48, 48, 48, 206, 48, 48, 96, 206, 48, 48, 144, 206, 48, 48,
		192, 206, 18, 18, 210, 206, 18, 18, 228, 206, 18, 40, 246, 206, 18, 40, 264, 206, 28, 18, 292, 206, 10, 22, 302, 206, 22, 22, 324, 206, 14, 22,
		338, 206, 80, 80, 418, 206, 80, 80, 498, 206, 80, 80, 578, 206, 80, 80, 658, 206, 80, 80, 738, 206, 80, 80, 818, 206, 80, 80, 898, 206, 80, 80,
		0, 286, 80, 80, 80, 286, 80, 80, 160, 286, 80, 80, 240, 286, 80, 80, 320, 286, 48, 48, 368, 286, 48, 48, 416, 286, 48, 48, 464, 286, 48, 48,
		512, 286, 48, 48, 560, 286, 80, 80, 640, 286, 48, 48, 688, 286, 48, 48, 736, 286, 48, 48, 784, 286, 48, 48, 832, 286, 80, 40, 912, 286, 80, 40,
		0, 366, 80, 40, 80, 366, 80, 40, 160, 366, 80, 40, 240, 366, 48, 48, 288, 366, 60, 60, 348, 366, 60, 60, 408, 366, 60, 60, 468, 366, 60, 60,
		528, 366, 60, 60, 588, 366, 60, 60, 648, 366, 60, 60, 708, 366, 60, 60, 768, 366, 48, 48, 816, 366, 48, 48, 864, 366, 48, 48, 912, 366, 48, 48,
		960, 366, 48, 48, 0, 426, 48, 48, 48, 426, 48, 48, 96, 426, 48, 48, 144, 426, 48, 48, 192, 426, 48, 48, 240, 426, 48, 48, 288, 426, 48, 48,
		336, 426, 48, 48, 384, 426, 48, 48, 432, 426, 48, 48, 480, 426, 48, 48, 528, 426, 48, 48, 576, 426, 48, 48, 624, 426, 48, 48, 672, 426, 48, 48,
		720, 426, 48, 48, 768, 426, 48, 48, 816, 426, 48, 48, 864, 426, 48, 48, 912, 426, 48, 48, 960, 426, 48, 48, 0, 474, 48, 48, 48, 474, 48, 48,
		96, 474, 48, 48, 144, 474, 48, 48, 192, 474, 48, 48, 240, 474, 48, 48, 288, 474, 48, 48, 336, 474, 48, 48, 384, 474, 48, 48, 432, 474, 48, 48,
		480, 474, 48, 48, 528, 474, 48, 48, 576, 474, 48, 48, 624, 474, 48, 48, 672, 474, 48, 48, 720, 474, 48, 48, 768, 474, 48, 48, 816, 474, 48, 48,
		864, 474, 48, 48, 912, 474, 48, 48, 960, 474, 48, 48, 0, 522, 80, 80, 80, 522, 48, 48, 128, 522, 48, 48, 176, 522, 72, 28, 0, 602, 920, 4,
		920, 602, 60, 60, 0, 662, 48, 48, 48, 662, 48, 48, 96, 662, 48, 48, 144, 662, 48, 48, 192, 662, 48, 48, 240, 662, 48, 48, 288, 662, 48, 48,
		336, 662, 48, 48, 384, 662, 56, 14, 440, 662, 56, 14, 496, 662, 56, 14, 552, 662, 200, 14, 752, 662, 70, 70, 822, 662, 70, 70, 892, 662, 70, 70,
		0, 732, 70, 70, 70, 732, 48, 48, 118, 732, 120, 100, 238, 732, 120, 100, 358, 732, 48, 48, 406, 732, 48, 48, 454, 732, 28, 28, 482, 732, 28, 28,
		510, 732, 28, 28, 538, 732, 28, 28, 566, 732, 4, 28, 570, 732, 4, 28, 574, 732, 28, 4, 602, 732, 28, 4, 630, 732, 52, 52, 682, 732, 70, 70,
		752, 732, 48, 48, 800, 732, 48, 48, 848, 732, 48, 48, 896, 732, 48, 48, 944, 732, 48, 48, 0, 832, 48, 48, 48, 832, 28, 28, 76, 832, 28, 28,
		104, 832, 28, 28, 132, 832, 28, 28, 160, 832, 4, 28, 164, 832, 4, 28, 168, 832, 28, 4, 196, 832, 28, 4, 224, 832, 52, 52, 276, 832, 48, 48,
		324, 832, 48, 48, 372, 832, 48, 48, 420, 832, 48, 48, 468, 832, 48, 48, 516, 832, 48, 48, 564, 832, 48, 48, 612, 832, 48, 48, 660, 832, 48, 48,
		708, 832, 48, 48, 756, 832, 48, 48, 804, 832, 48, 48, 852, 832, 48, 48, 900, 832, 48, 48, 948, 832, 48, 48, 0, 884, 48, 48, 48, 884, 48, 48,
		96, 884, 100, 100, 196, 884, 48, 48, 244, 884, 48, 48
	};
	// Title logo in set_000 (pattern 291).
	private static short[] title_new_ptn = { 0, 0, 600, 200 };

	// Bust sheets set1_000..011 (30 patterns from 587 + 30 * n): 2 bodies, eye strips (2..14), mouths (15..29).
	private short[] bup00_ptn = {
		0, 0, 400, 600, 400, 0, 400, 600, 800, 0, 120, 40, 800, 40, 120, 40, 800, 80, 120, 40, 800, 120, 120, 40, 800, 160, 120, 40, 800, 200, 120, 40,
		800, 240, 120, 40, 800, 280, 120, 40, 800, 320, 120, 40, 800, 360, 120, 40, 800, 400, 120, 40, 800, 440, 120, 40, 800, 480, 120, 40, 0, 610, 60, 30,
		60, 610, 60, 30, 120, 610, 60, 30, 180, 610, 60, 30, 240, 610, 60, 30, 300, 610, 60, 30, 360, 610, 60, 30, 420, 610, 60, 30, 480, 610, 60, 30,
		540, 610, 60, 30, 600, 610, 60, 30, 660, 610, 60, 30, 720, 610, 60, 30, 780, 610, 60, 30, 840, 610, 60, 30
	};
	/// <summary>
	/// Holds the same 120 values as bup00_ptn: 30 rectangles of four numbers each. bup_num_tbl row
	/// 1 starts at 617, so this bust covers 617..646. Body 0 is 617, the eye strips run 619..631
	/// and the mouths run 632..646.
	/// </summary>
	private short[] bup01_ptn = {
		0, 0, 400, 600, 400, 0, 400, 600, 800, 0, 120, 40, 800, 40, 120, 40, 800, 80, 120, 40, 800, 120, 120, 40, 800, 160, 120, 40, 800, 200, 120, 40,
		800, 240, 120, 40, 800, 280, 120, 40, 800, 320, 120, 40, 800, 360, 120, 40, 800, 400, 120, 40, 800, 440, 120, 40, 800, 480, 120, 40, 0, 610, 60, 30,
		60, 610, 60, 30, 120, 610, 60, 30, 180, 610, 60, 30, 240, 610, 60, 30, 300, 610, 60, 30, 360, 610, 60, 30, 420, 610, 60, 30, 480, 610, 60, 30,
		540, 610, 60, 30, 600, 610, 60, 30, 660, 610, 60, 30, 720, 610, 60, 30, 780, 610, 60, 30, 840, 610, 60, 30
	};
	/// <summary>
	/// Same layout again, here for bup_num_tbl row 2, patterns 647..676. Eye strip k sits at x 800,
	/// y 40 * (k - 2), so strip 14 starts at y 480 and ends at 520. Mouth m sits at x 60 * (m -
	/// 15), y 610.
	/// </summary>
	private short[] bup02_ptn = {
		0, 0, 400, 600, 400, 0, 400, 600, 800, 0, 120, 40, 800, 40, 120, 40, 800, 80, 120, 40, 800, 120, 120, 40, 800, 160, 120, 40, 800, 200, 120, 40,
		800, 240, 120, 40, 800, 280, 120, 40, 800, 320, 120, 40, 800, 360, 120, 40, 800, 400, 120, 40, 800, 440, 120, 40, 800, 480, 120, 40, 0, 610, 60, 30,
		60, 610, 60, 30, 120, 610, 60, 30, 180, 610, 60, 30, 240, 610, 60, 30, 300, 610, 60, 30, 360, 610, 60, 30, 420, 610, 60, 30, 480, 610, 60, 30,
		540, 610, 60, 30, 600, 610, 60, 30, 660, 610, 60, 30, 720, 610, 60, 30, 780, 610, 60, 30, 840, 610, 60, 30
	};
	/// <summary>
	/// Same layout, for bup_num_tbl row 3, patterns 677..706. The eye strips end at x 920 and the
	/// mouths end at y 640, so each bust sheet must be at least 920 x 640 for every rectangle to
	/// fall inside it.
	/// </summary>
	private short[] bup03_ptn = {
		0, 0, 400, 600, 400, 0, 400, 600, 800, 0, 120, 40, 800, 40, 120, 40, 800, 80, 120, 40, 800, 120, 120, 40, 800, 160, 120, 40, 800, 200, 120, 40,
		800, 240, 120, 40, 800, 280, 120, 40, 800, 320, 120, 40, 800, 360, 120, 40, 800, 400, 120, 40, 800, 440, 120, 40, 800, 480, 120, 40, 0, 610, 60, 30,
		60, 610, 60, 30, 120, 610, 60, 30, 180, 610, 60, 30, 240, 610, 60, 30, 300, 610, 60, 30, 360, 610, 60, 30, 420, 610, 60, 30, 480, 610, 60, 30,
		540, 610, 60, 30, 600, 610, 60, 30, 660, 610, 60, 30, 720, 610, 60, 30, 780, 610, 60, 30, 840, 610, 60, 30
	};
	/// <summary>
	/// Same layout, for bup_num_tbl row 4, patterns 707..736. The two 400 x 600 bodies sit side by
	/// side and cover x 0..800. The eye column begins exactly at x 800, where they end.
	/// </summary>
	private short[] bup04_ptn = {
		0, 0, 400, 600, 400, 0, 400, 600, 800, 0, 120, 40, 800, 40, 120, 40, 800, 80, 120, 40, 800, 120, 120, 40, 800, 160, 120, 40, 800, 200, 120, 40,
		800, 240, 120, 40, 800, 280, 120, 40, 800, 320, 120, 40, 800, 360, 120, 40, 800, 400, 120, 40, 800, 440, 120, 40, 800, 480, 120, 40, 0, 610, 60, 30,
		60, 610, 60, 30, 120, 610, 60, 30, 180, 610, 60, 30, 240, 610, 60, 30, 300, 610, 60, 30, 360, 610, 60, 30, 420, 610, 60, 30, 480, 610, 60, 30,
		540, 610, 60, 30, 600, 610, 60, 30, 660, 610, 60, 30, 720, 610, 60, 30, 780, 610, 60, 30, 840, 610, 60, 30
	};
	/// <summary>
	/// Same layout, for bup_num_tbl row 5, patterns 737..766. Mouth 20 of this bust is pattern 737
	/// + 20 = 757, with rectangle (60 * 5, 610, 60, 30) = (300, 610, 60, 30).
	/// </summary>
	private short[] bup05_ptn = {
		0, 0, 400, 600, 400, 0, 400, 600, 800, 0, 120, 40, 800, 40, 120, 40, 800, 80, 120, 40, 800, 120, 120, 40, 800, 160, 120, 40, 800, 200, 120, 40,
		800, 240, 120, 40, 800, 280, 120, 40, 800, 320, 120, 40, 800, 360, 120, 40, 800, 400, 120, 40, 800, 440, 120, 40, 800, 480, 120, 40, 0, 610, 60, 30,
		60, 610, 60, 30, 120, 610, 60, 30, 180, 610, 60, 30, 240, 610, 60, 30, 300, 610, 60, 30, 360, 610, 60, 30, 420, 610, 60, 30, 480, 610, 60, 30,
		540, 610, 60, 30, 600, 610, 60, 30, 660, 610, 60, 30, 720, 610, 60, 30, 780, 610, 60, 30, 840, 610, 60, 30
	};
	/// <summary>
	/// Same layout, for bup_num_tbl row 6, patterns 767..796. With face_pos_tbl offsets (140, 120)
	/// and (170, 200), a 120-wide eye strip covers x 140..260 and a 60-wide mouth covers x
	/// 170..230. Both lie inside the 400-wide body.
	/// </summary>
	private short[] bup06_ptn = {
		0, 0, 400, 600, 400, 0, 400, 600, 800, 0, 120, 40, 800, 40, 120, 40, 800, 80, 120, 40, 800, 120, 120, 40, 800, 160, 120, 40, 800, 200, 120, 40,
		800, 240, 120, 40, 800, 280, 120, 40, 800, 320, 120, 40, 800, 360, 120, 40, 800, 400, 120, 40, 800, 440, 120, 40, 800, 480, 120, 40, 0, 610, 60, 30,
		60, 610, 60, 30, 120, 610, 60, 30, 180, 610, 60, 30, 240, 610, 60, 30, 300, 610, 60, 30, 360, 610, 60, 30, 420, 610, 60, 30, 480, 610, 60, 30,
		540, 610, 60, 30, 600, 610, 60, 30, 660, 610, 60, 30, 720, 610, 60, 30, 780, 610, 60, 30, 840, 610, 60, 30
	};
	/// <summary>
	/// Same layout, for bup_num_tbl row 7, patterns 797..826. Each sheet holds 30 patterns, so each
	/// bup_num_tbl row starts 30 after the one before: 797 + 30 = 827 for row 8.
	/// </summary>
	private short[] bup07_ptn = {
		0, 0, 400, 600, 400, 0, 400, 600, 800, 0, 120, 40, 800, 40, 120, 40, 800, 80, 120, 40, 800, 120, 120, 40, 800, 160, 120, 40, 800, 200, 120, 40,
		800, 240, 120, 40, 800, 280, 120, 40, 800, 320, 120, 40, 800, 360, 120, 40, 800, 400, 120, 40, 800, 440, 120, 40, 800, 480, 120, 40, 0, 610, 60, 30,
		60, 610, 60, 30, 120, 610, 60, 30, 180, 610, 60, 30, 240, 610, 60, 30, 300, 610, 60, 30, 360, 610, 60, 30, 420, 610, 60, 30, 480, 610, 60, 30,
		540, 610, 60, 30, 600, 610, 60, 30, 660, 610, 60, 30, 720, 610, 60, 30, 780, 610, 60, 30, 840, 610, 60, 30
	};
	/// <summary>
	/// Same layout, for bup_num_tbl row 8, patterns 827..856. Because the rectangle tables are
	/// identical, changing a rectangle in one of them changes that bust alone. Every bust sheet
	/// keeps the same layout only while all twelve arrays are edited alike.
	/// </summary>
	private short[] bup08_ptn = {
		0, 0, 400, 600, 400, 0, 400, 600, 800, 0, 120, 40, 800, 40, 120, 40, 800, 80, 120, 40, 800, 120, 120, 40, 800, 160, 120, 40, 800, 200, 120, 40,
		800, 240, 120, 40, 800, 280, 120, 40, 800, 320, 120, 40, 800, 360, 120, 40, 800, 400, 120, 40, 800, 440, 120, 40, 800, 480, 120, 40, 0, 610, 60, 30,
		60, 610, 60, 30, 120, 610, 60, 30, 180, 610, 60, 30, 240, 610, 60, 30, 300, 610, 60, 30, 360, 610, 60, 30, 420, 610, 60, 30, 480, 610, 60, 30,
		540, 610, 60, 30, 600, 610, 60, 30, 660, 610, 60, 30, 720, 610, 60, 30, 780, 610, 60, 30, 840, 610, 60, 30
	};
	/// <summary>
	/// Same layout, for bup_num_tbl row 9, patterns 857..886. Eye strip 8 of this bust is pattern
	/// 865, with rectangle (800, 40 * 6, 120, 40) = (800, 240, 120, 40).
	/// </summary>
	private short[] bup09_ptn = {
		0, 0, 400, 600, 400, 0, 400, 600, 800, 0, 120, 40, 800, 40, 120, 40, 800, 80, 120, 40, 800, 120, 120, 40, 800, 160, 120, 40, 800, 200, 120, 40,
		800, 240, 120, 40, 800, 280, 120, 40, 800, 320, 120, 40, 800, 360, 120, 40, 800, 400, 120, 40, 800, 440, 120, 40, 800, 480, 120, 40, 0, 610, 60, 30,
		60, 610, 60, 30, 120, 610, 60, 30, 180, 610, 60, 30, 240, 610, 60, 30, 300, 610, 60, 30, 360, 610, 60, 30, 420, 610, 60, 30, 480, 610, 60, 30,
		540, 610, 60, 30, 600, 610, 60, 30, 660, 610, 60, 30, 720, 610, 60, 30, 780, 610, 60, 30, 840, 610, 60, 30
	};
	/// <summary>
	/// Same layout, for bup_num_tbl row 10, patterns 887..916. Its bust row also names character 10
	/// in column 2, the same index that chr_name_col gives the default name colour.
	/// </summary>
	private short[] bup10_ptn = {
		0, 0, 400, 600, 400, 0, 400, 600, 800, 0, 120, 40, 800, 40, 120, 40, 800, 80, 120, 40, 800, 120, 120, 40, 800, 160, 120, 40, 800, 200, 120, 40,
		800, 240, 120, 40, 800, 280, 120, 40, 800, 320, 120, 40, 800, 360, 120, 40, 800, 400, 120, 40, 800, 440, 120, 40, 800, 480, 120, 40, 0, 610, 60, 30,
		60, 610, 60, 30, 120, 610, 60, 30, 180, 610, 60, 30, 240, 610, 60, 30, 300, 610, 60, 30, 360, 610, 60, 30, 420, 610, 60, 30, 480, 610, 60, 30,
		540, 610, 60, 30, 600, 610, 60, 30, 660, 610, 60, 30, 720, 610, 60, 30, 780, 610, 60, 30, 840, 610, 60, 30
	};
	/// <summary>
	/// Same layout, for bup_num_tbl row 11, patterns 917..946. Pattern 946 is right before 947, the
	/// first pattern of help_ptn_tbl, so the twelve busts fill 587..946 with no gap or overlap.
	/// bup_num_tbl row 12 instead starts at pattern 1.
	/// </summary>
	private short[] bup11_ptn = {
		0, 0, 400, 600, 400, 0, 400, 600, 800, 0, 120, 40, 800, 40, 120, 40, 800, 80, 120, 40, 800, 120, 120, 40, 800, 160, 120, 40, 800, 200, 120, 40,
		800, 240, 120, 40, 800, 280, 120, 40, 800, 320, 120, 40, 800, 360, 120, 40, 800, 400, 120, 40, 800, 440, 120, 40, 800, 480, 120, 40, 0, 610, 60, 30,
		60, 610, 60, 30, 120, 610, 60, 30, 180, 610, 60, 30, 240, 610, 60, 30, 300, 610, 60, 30, 360, 610, 60, 30, 420, 610, 60, 30, 480, 610, 60, 30,
		540, 610, 60, 30, 600, 610, 60, 30, 660, 610, 60, 30, 720, 610, 60, 30, 780, 610, 60, 30, 840, 610, 60, 30
	};
	// Bust codes 1..12 (row code - 1) and the picture codes (row 12): first pattern, unused, character, x shift.
	private short[][] bup_num_tbl = {
		new short[]{ 587, 0, 0, 0 }, new short[]{ 617, 0, 1, 0 }, new short[]{ 647, 0, 2, 0 }, new short[]{ 677, 0, 3, 0 },
		new short[]{ 707, 0, 4, 0 }, new short[]{ 737, 0, 5, 0 }, new short[]{ 767, 0, 6, 0 }, new short[]{ 797, 0, 7, 0 },
		new short[]{ 827, 0, 8, 0 }, new short[]{ 857, 0, 9, 0 }, new short[]{ 887, 0, 10, 0 }, new short[]{ 917, 0, 11, 0 },
		new short[]{ 1, 0, 0, 0 }
	};
	// Bust centres: middle, left (drawn mirrored), right.
	private int[] bup_pos_tbl = { 480, 220, 740 };
	// Eye and mouth offsets (x, y, x, y) in each character's bust.
	private static int[][] face_pos_tbl = {
		new int[]{ 140, 120, 170, 200 }, new int[]{ 140, 120, 170, 200 }, new int[]{ 140, 120, 170, 200 }, new int[]{ 140, 120, 170, 200 },
		new int[]{ 140, 120, 170, 200 }, new int[]{ 140, 120, 170, 200 }, new int[]{ 140, 120, 170, 200 }, new int[]{ 140, 120, 170, 200 },
		new int[]{ 140, 120, 170, 200 }, new int[]{ 140, 120, 170, 200 }, new int[]{ 140, 120, 170, 200 }, new int[]{ 140, 120, 170, 200 }
	};

	// Help pictures: "#nnn" tag n draws slice n % 10 of picture n / 10 (patterns 947 + n) at x 40 on its line.
	private static int[][] help_ptn_tbl = {
		new int[]{ 947, 40, 0 }, new int[]{ 948, 40, 0 }, new int[]{ 949, 40, 0 }, new int[]{ 950, 40, 0 }, new int[]{ 951, 40, 0 },
		new int[]{ 952, 40, 0 }, new int[]{ 953, 40, 0 }, new int[]{ 954, 40, 0 }, new int[]{ 955, 40, 0 }, new int[]{ 956, 40, 0 },
		new int[]{ 957, 40, 0 }, new int[]{ 958, 40, 0 }, new int[]{ 959, 40, 0 }, new int[]{ 960, 40, 0 }, new int[]{ 961, 40, 0 },
		new int[]{ 962, 40, 0 }, new int[]{ 963, 40, 0 }, new int[]{ 964, 40, 0 }, new int[]{ 965, 40, 0 }, new int[]{ 966, 40, 0 },
		new int[]{ 967, 40, 0 }, new int[]{ 968, 40, 0 }, new int[]{ 969, 40, 0 }, new int[]{ 970, 40, 0 }, new int[]{ 971, 40, 0 },
		new int[]{ 972, 40, 0 }, new int[]{ 973, 40, 0 }, new int[]{ 974, 40, 0 }, new int[]{ 975, 40, 0 }, new int[]{ 976, 40, 0 },
		new int[]{ 977, 40, 0 }, new int[]{ 978, 40, 0 }, new int[]{ 979, 40, 0 }, new int[]{ 980, 40, 0 }, new int[]{ 981, 40, 0 },
		new int[]{ 982, 40, 0 }, new int[]{ 983, 40, 0 }, new int[]{ 984, 40, 0 }, new int[]{ 985, 40, 0 }, new int[]{ 986, 40, 0 },
		new int[]{ 987, 40, 0 }, new int[]{ 988, 40, 0 }, new int[]{ 989, 40, 0 }, new int[]{ 990, 40, 0 }, new int[]{ 991, 40, 0 },
		new int[]{ 992, 40, 0 }, new int[]{ 993, 40, 0 }, new int[]{ 994, 40, 0 }, new int[]{ 995, 40, 0 }, new int[]{ 996, 40, 0 },
		new int[]{ 997, 40, 0 }, new int[]{ 998, 40, 0 }, new int[]{ 999, 40, 0 }, new int[]{ 1000, 40, 0 }, new int[]{ 1001, 40, 0 },
		new int[]{ 1002, 40, 0 }, new int[]{ 1003, 40, 0 }, new int[]{ 1004, 40, 0 }, new int[]{ 1005, 40, 0 }, new int[]{ 1006, 40, 0 }
	};
	/// <summary>
	/// Sixty 420 x 30 slices, one for each of the 60 help_ptn_tbl rows (947..1006). Picture p slice
	/// s lies at x 420 * (p % 2), y 300 * (p / 2) + 30 * s. Tag #37 is picture 3 slice 7: x 420, y
	/// 300 + 210 = 510, pattern 984. The slices fill an 840 x 900 area.
	/// </summary>
	private static short[] help03_ptn = {
		0, 0, 420, 30, 0, 30, 420, 30, 0, 60, 420, 30, 0, 90, 420, 30, 0, 120, 420, 30, 0, 150, 420, 30, 0, 180, 420, 30, 0, 210, 420, 30,
		0, 240, 420, 30, 0, 270, 420, 30, 420, 0, 420, 30, 420, 30, 420, 30, 420, 60, 420, 30, 420, 90, 420, 30, 420, 120, 420, 30, 420, 150, 420, 30,
		420, 180, 420, 30, 420, 210, 420, 30, 420, 240, 420, 30, 420, 270, 420, 30, 0, 300, 420, 30, 0, 330, 420, 30, 0, 360, 420, 30, 0, 390, 420, 30,
		0, 420, 420, 30, 0, 450, 420, 30, 0, 480, 420, 30, 0, 510, 420, 30, 0, 540, 420, 30, 0, 570, 420, 30, 420, 300, 420, 30, 420, 330, 420, 30,
		420, 360, 420, 30, 420, 390, 420, 30, 420, 420, 420, 30, 420, 450, 420, 30, 420, 480, 420, 30, 420, 510, 420, 30, 420, 540, 420, 30, 420, 570, 420, 30,
		0, 600, 420, 30, 0, 630, 420, 30, 0, 660, 420, 30, 0, 690, 420, 30, 0, 720, 420, 30, 0, 750, 420, 30, 0, 780, 420, 30, 0, 810, 420, 30,
		0, 840, 420, 30, 0, 870, 420, 30, 420, 600, 420, 30, 420, 630, 420, 30, 420, 660, 420, 30, 420, 690, 420, 30, 420, 720, 420, 30, 420, 750, 420, 30,
		420, 780, 420, 30, 420, 810, 420, 30, 420, 840, 420, 30, 420, 870, 420, 30
	};

	// Field characters: chip patterns (x, y, w, h at half scale) on the chip sheets.
	private int[] chr_ptn = {
		0, 0, 30, 45, 30, 0, 30, 45, 60, 0, 30, 45, 90, 0, 30, 45, 0, 45, 30, 45, 30, 45, 30, 45, 60, 45, 30, 45, 90, 45, 30, 45,
		0, 90, 30, 45, 30, 90, 30, 45, 60, 90, 30, 45, 90, 90, 30, 45, 0, 135, 30, 45, 30, 135, 30, 45, 60, 135, 30, 45, 90, 135, 30, 45,
		0, 180, 30, 30, 30, 180, 30, 30, 60, 180, 30, 30, 90, 180, 30, 30, 120, 180, 30, 30, 150, 180, 30, 30, 180, 180, 30, 30, 210, 180, 30, 30,
		240, 180, 30, 30, 270, 180, 30, 30, 300, 180, 30, 30, 330, 180, 30, 30, 360, 180, 30, 30, 390, 180, 30, 30, 420, 180, 30, 30, 450, 180, 30, 30,
		480, 180, 30, 30, 510, 180, 30, 30, 540, 180, 30, 30, 570, 180, 30, 30, 600, 180, 30, 30, 630, 180, 30, 30, 660, 180, 30, 30, 690, 180, 30, 30,
		720, 180, 30, 30, 750, 180, 30, 30, 780, 180, 30, 30, 810, 180, 30, 30, 840, 180, 30, 30, 870, 180, 30, 30, 900, 180, 30, 30, 930, 180, 30, 30,
		0, 210, 30, 30, 30, 210, 30, 30, 60, 210, 30, 30, 90, 210, 30, 30, 120, 210, 30, 30, 150, 210, 30, 30, 180, 210, 30, 30, 210, 210, 30, 30,
		240, 210, 30, 30, 270, 210, 30, 30, 300, 210, 30, 30, 330, 210, 30, 30, 360, 210, 30, 30, 390, 210, 30, 30, 420, 210, 30, 30, 450, 210, 30, 30,
		480, 210, 30, 30, 510, 210, 30, 30, 540, 210, 30, 30, 570, 210, 30, 30, 600, 210, 30, 30, 630, 210, 30, 30, 660, 210, 30, 30, 690, 210, 30, 30,
		720, 210, 30, 30, 750, 210, 30, 30, 780, 210, 30, 30, 810, 210, 30, 30, 840, 210, 30, 30, 870, 210, 30, 30, 900, 210, 30, 30, 930, 210, 30, 30,
		0, 240, 30, 30, 30, 240, 30, 30, 60, 240, 30, 30, 90, 240, 30, 30, 120, 240, 30, 30, 150, 240, 30, 30, 180, 240, 30, 30, 210, 240, 30, 30,
		240, 240, 30, 30, 270, 240, 30, 30, 300, 240, 30, 30, 330, 240, 30, 30, 360, 240, 30, 30, 390, 240, 30, 30, 420, 240, 30, 30, 450, 240, 30, 30,
		480, 240, 30, 30, 510, 240, 30, 30, 540, 240, 30, 30, 570, 240, 30, 30, 600, 240, 30, 30, 630, 240, 30, 30, 660, 240, 30, 30, 690, 240, 30, 30,
		720, 240, 30, 30
	};
	// Walking frames by facing * 4 + step; every row (image_ptn values, 52 + character for the party) walks alike.
	private static int[] chr_walk_ptn = { 0, 1, 2, 1, 4, 5, 6, 5, 8, 9, 10, 9, 12, 13, 14, 13 };
	/// <summary>
	/// Eighty rows, all referring to the single chr_walk_ptn array. Writing through any row changes
	/// every row. Frame index is facing * 4 + step with steps cycling 0, 1, 2, 1, so facing 2 at
	/// step 3 reads entry 11, which is 9. The frames reached are among chr_ptn patterns 0..15, the
	/// 30 x 45 cells laid out four per row.
	/// </summary>
	private static int[][] chr_ptn_tbl = {
		chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn,
		chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn,
		chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn,
		chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn,
		chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn,
		chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn,
		chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn,
		chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn, chr_walk_ptn
	};
	// Images 0..109: animation row (or 0x8000 | fixed pattern) and image slot; characters 0..55 walk on the
	// chip sheet in slot 0 (set_002), 56..109 are single chips in slot 12 (set1_020).
	private int[][] chr_ptn_idx_tbl = {
		new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 },
		new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 },
		new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 },
		new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 },
		new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 },
		new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 },
		new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 }, new int[]{ 0, 0 },
		new int[]{ 0x8000 | 16, 12 }, new int[]{ 0x8000 | 17, 12 }, new int[]{ 0x8000 | 18, 12 }, new int[]{ 0x8000 | 19, 12 }, new int[]{ 0x8000 | 20, 12 }, new int[]{ 0x8000 | 21, 12 }, new int[]{ 0x8000 | 22, 12 }, new int[]{ 0x8000 | 23, 12 },
		new int[]{ 0x8000 | 24, 12 }, new int[]{ 0x8000 | 25, 12 }, new int[]{ 0x8000 | 26, 12 }, new int[]{ 0x8000 | 27, 12 }, new int[]{ 0x8000 | 28, 12 }, new int[]{ 0x8000 | 29, 12 }, new int[]{ 0x8000 | 30, 12 }, new int[]{ 0x8000 | 31, 12 },
		new int[]{ 0x8000 | 32, 12 }, new int[]{ 0x8000 | 33, 12 }, new int[]{ 0x8000 | 34, 12 }, new int[]{ 0x8000 | 35, 12 }, new int[]{ 0x8000 | 36, 12 }, new int[]{ 0x8000 | 37, 12 }, new int[]{ 0x8000 | 38, 12 }, new int[]{ 0x8000 | 39, 12 },
		new int[]{ 0x8000 | 40, 12 }, new int[]{ 0x8000 | 41, 12 }, new int[]{ 0x8000 | 42, 12 }, new int[]{ 0x8000 | 43, 12 }, new int[]{ 0x8000 | 44, 12 }, new int[]{ 0x8000 | 45, 12 }, new int[]{ 0x8000 | 46, 12 }, new int[]{ 0x8000 | 47, 12 },
		new int[]{ 0x8000 | 48, 12 }, new int[]{ 0x8000 | 49, 12 }, new int[]{ 0x8000 | 50, 12 }, new int[]{ 0x8000 | 51, 12 }, new int[]{ 0x8000 | 52, 12 }, new int[]{ 0x8000 | 53, 12 }, new int[]{ 0x8000 | 54, 12 }, new int[]{ 0x8000 | 55, 12 },
		new int[]{ 0x8000 | 56, 12 }, new int[]{ 0x8000 | 57, 12 }, new int[]{ 0x8000 | 58, 12 }, new int[]{ 0x8000 | 59, 12 }, new int[]{ 0x8000 | 60, 12 }, new int[]{ 0x8000 | 61, 12 }, new int[]{ 0x8000 | 62, 12 }, new int[]{ 0x8000 | 63, 12 },
		new int[]{ 0x8000 | 64, 12 }, new int[]{ 0x8000 | 65, 12 }, new int[]{ 0x8000 | 66, 12 }, new int[]{ 0x8000 | 67, 12 }, new int[]{ 0x8000 | 68, 12 }, new int[]{ 0x8000 | 69, 12 }
	};
	// Pushed dice (characters of kind 5 and 6, images 112..117): the face after a push.
	private sbyte[][] saikoro_ptn_chg_tbl = {
		new sbyte[]{ 113, 114, 115, 116, 117, 112 },
		new sbyte[]{ 117, 112, 113, 114, 115, 116 }
	};
	// Only entry 0 is looked at; num -1 means no pattern animation runs.
	private GCHR_PTN_CTRL[] gchr_ptn_ctrl_work = { new GCHR_PTN_CTRL { num = -1 } };
	// Shuffled choice orders: rows 0..1 for two lines, rows 0..7 for more (only the first three move).
	private static int[][] rnd_sel_tbl = {
		new int[]{ 0, 1, 2, 3, 4 }, new int[]{ 1, 0, 2, 3, 4 }, new int[]{ 0, 2, 1, 3, 4 }, new int[]{ 1, 2, 0, 3, 4 },
		new int[]{ 2, 0, 1, 3, 4 }, new int[]{ 2, 1, 0, 3, 4 }, new int[]{ 1, 0, 2, 3, 4 }, new int[]{ 0, 2, 1, 3, 4 }
	};
	// Width and height of the map monster images 0..47 (set_{9999 + n}).
	private static int[] monster_image_size = {
		120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120,
		120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120,
		120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120,
		120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120
	};
	// Ailment bits of btl_chr_stat listed in battle (names in stat_draw_name) and their turn counters.
	private static int[] stat_darw_list = { 256, 512, 1024, 2048, 4096, 8192, 16384 };
	/// <summary>
	/// Entry i pairs with stat_darw_list[i], the bit 1 &lt;&lt; (8 + i). Bit 2048 (i = 3) therefore
	/// goes with 4. The seven values are 0..6, each used once.
	/// </summary>
	private static int[] stat_darw_cnt_tbl = { 3, 1, 2, 4, 6, 5, 0 };
	// Turn order portraits: y and scale by queue position (the acting one first).
	private static int[] act_face_ofs_y = { 4, 106, 152, 198, 244, 290, 336, 382, 428, 474, 520, 566 };
	/// <summary>
	/// Twelve entries, one per act_face_ofs_y position. Position 0 is drawn at 100 and all later
	/// positions at 60. The y offsets grow by 46 from position 1 onward (106, 152 … 566), with a
	/// gap of 102 between positions 0 and 1. Position 5 is at y 290, scale 60.
	/// </summary>
	private static int[] act_face_scale = { 100, 60, 60, 60, 60, 60, 60, 60, 60, 60, 60, 60 };

	// Animation clip names of the party models (idle 1, its variant 2) and of the monster models (9 per boss form).
	private static string[] anime_name_tbl = {
		"ani_00", "ani_01", "ani_02", "ani_03", "ani_04", "ani_05", "ani_06", "ani_07", "ani_08", "ani_09",
		"ani_10", "ani_11", "ani_12", "ani_13", "ani_14", "ani_15", "ani_16", "ani_17", "ani_18", "ani_19",
		"ani_20", "ani_21", "ani_22", "ani_23", "ani_24", "ani_25", "ani_26", "ani_27", "ani_28", "ani_29",
		"ani_30", "ani_31", "ani_32", "ani_33", "ani_34", "ani_35", "ani_36", "ani_37", "ani_38"
	};
	/// <summary>
	/// Forty-seven names, "emy_ani_" followed by the two-digit index, so index n names clip
	/// emy_ani_NN and the last is emy_ani_46. The order matters: entries are picked by number, so
	/// inserting a name shifts every later clip.
	/// </summary>
	private static string[] emy_anime_name_tbl = {
		"emy_ani_00", "emy_ani_01", "emy_ani_02", "emy_ani_03", "emy_ani_04", "emy_ani_05", "emy_ani_06", "emy_ani_07", "emy_ani_08", "emy_ani_09",
		"emy_ani_10", "emy_ani_11", "emy_ani_12", "emy_ani_13", "emy_ani_14", "emy_ani_15", "emy_ani_16", "emy_ani_17", "emy_ani_18", "emy_ani_19",
		"emy_ani_20", "emy_ani_21", "emy_ani_22", "emy_ani_23", "emy_ani_24", "emy_ani_25", "emy_ani_26", "emy_ani_27", "emy_ani_28", "emy_ani_29",
		"emy_ani_30", "emy_ani_31", "emy_ani_32", "emy_ani_33", "emy_ani_34", "emy_ani_35", "emy_ani_36", "emy_ani_37", "emy_ani_38", "emy_ani_39",
		"emy_ani_40", "emy_ani_41", "emy_ani_42", "emy_ani_43", "emy_ani_44", "emy_ani_45", "emy_ani_46"
	};
	/// <summary>
	/// Both names also appear in anime_name_tbl at indexes 1 and 2. Renaming either clip means
	/// changing it in both arrays, or the two lookups would name different clips.
	/// </summary>
	private static string[] c_ani_name = { "ani_01", "ani_02" };
	// Looping clips that are stopped when another loop takes over.
	private static int[] chk_ani_name_tbl_idx_list = { 1, 12 };
	// Materials of the party models (cha/Materials): two per character, then the shared one.
	private static string[] btl_chr_mat_name = { "cha00_0", "cha00_1", "cha01_0", "cha01_1", "cha02_0", "cha02_1", "cha03_0", "cha03_1", "cha_common" };

	// Per battle field 0..7: ambient colour of the stage and of the models, shadow strength, skill dimming step.
	private static float[][] btl_amb_light_col_tbl = {
		new float[]{ 1f, 1f, 1f, 1f }, new float[]{ 1f, 1f, 1f, 1f }, new float[]{ 1f, 1f, 1f, 1f }, new float[]{ 1f, 1f, 1f, 1f },
		new float[]{ 1f, 1f, 1f, 1f }, new float[]{ 1f, 1f, 1f, 1f }, new float[]{ 1f, 1f, 1f, 1f }, new float[]{ 1f, 1f, 1f, 1f }
	};
	/// <summary>
	/// Eight rows, one per battle field as in btl_amb_light_col_tbl, each holding r, g, b, a. Every
	/// value is 1, so a colour multiplied by any row comes out unchanged.
	/// </summary>
	private static float[][] btl_chr_amb_light_col_tbl = {
		new float[]{ 1f, 1f, 1f, 1f }, new float[]{ 1f, 1f, 1f, 1f }, new float[]{ 1f, 1f, 1f, 1f }, new float[]{ 1f, 1f, 1f, 1f },
		new float[]{ 1f, 1f, 1f, 1f }, new float[]{ 1f, 1f, 1f, 1f }, new float[]{ 1f, 1f, 1f, 1f }, new float[]{ 1f, 1f, 1f, 1f }
	};
	/// <summary>
	/// One value per battle field 0..7, all 0.5. Changing one field's value touches only its own
	/// index. The array must keep eight entries for fields 0..7 to be valid.
	/// </summary>
	private static float[] btl_light_strength_tbl = { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f };
	/// <summary>
	/// One step per battle field 0..7, all 0.05. Ten steps of 0.05 add up to 0.5.
	/// </summary>
	private static float[] skl_light_strength_tbl = { 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f };

	// Screen centres of the battlers: party slots 0..3, monster areas 4..9 (10, 17 and 24 hold a lone monster
	// in the middle), shifted by 10 for size 1/7, 37 for size 2/4/6 and 55 for size 8 monsters.
	private static short[][] btl_chr_cen_pos_tbl = {
		new short[]{ 196, 430 }, new short[]{ 406, 430 }, new short[]{ 616, 430 }, new short[]{ 826, 430 }, new short[]{ 300, 300 }, new short[]{ 480, 300 },
		new short[]{ 660, 300 }, new short[]{ 300, 220 }, new short[]{ 480, 220 }, new short[]{ 660, 220 }, new short[]{ 480, 260 }, new short[]{ 480, 260 },
		new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 300, 300 }, new short[]{ 480, 300 }, new short[]{ 660, 300 }, new short[]{ 300, 220 },
		new short[]{ 480, 220 }, new short[]{ 660, 220 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 },
		new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 },
		new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 },
		new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 300, 300 },
		new short[]{ 480, 300 }, new short[]{ 660, 300 }, new short[]{ 300, 220 }, new short[]{ 480, 220 }, new short[]{ 660, 220 }, new short[]{ 480, 260 },
		new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 },
		new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 300, 300 },
		new short[]{ 480, 300 }, new short[]{ 660, 300 }, new short[]{ 300, 220 }, new short[]{ 480, 220 }, new short[]{ 660, 220 }, new short[]{ 480, 260 },
		new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 },
		new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 }, new short[]{ 480, 260 },
		new short[]{ 480, 260 }, new short[]{ 480, 260 }
	};
	// Monster model placement (x, y, z, rotation x, y, z): areas 4..9 (rows 0..5), the middle (6), rows
	// 7..13 for sizes 4/6/7 and 14..20 for size 2.
	private static float[,] btl_mon_pos_dat = {
		{ -2.5f, 0f, 3f, 0f, 180f, 0f }, { 0f, 0f, 3f, 0f, 180f, 0f }, { 2.5f, 0f, 3f, 0f, 180f, 0f },
		{ -2.5f, 0f, 6f, 0f, 180f, 0f }, { 0f, 0f, 6f, 0f, 180f, 0f }, { 2.5f, 0f, 6f, 0f, 180f, 0f },
		{ 0f, 0f, 4f, 0f, 180f, 0f },
		{ -3f, 0f, 6f, 0f, 180f, 0f }, { 0f, 0f, 6f, 0f, 180f, 0f }, { 3f, 0f, 6f, 0f, 180f, 0f },
		{ -3f, 0f, 6f, 0f, 180f, 0f }, { 0f, 0f, 6f, 0f, 180f, 0f }, { 3f, 0f, 6f, 0f, 180f, 0f },
		{ 0f, 0f, 6f, 0f, 180f, 0f },
		{ -3f, 0f, 7f, 0f, 180f, 0f }, { 0f, 0f, 7f, 0f, 180f, 0f }, { 3f, 0f, 7f, 0f, 180f, 0f },
		{ -3f, 0f, 7f, 0f, 180f, 0f }, { 0f, 0f, 7f, 0f, 180f, 0f }, { 3f, 0f, 7f, 0f, 180f, 0f },
		{ 0f, 0f, 7f, 0f, 180f, 0f }
	};
	// Per monster model 0..22: correction of x, y, z.
	private static float[][] monster_pos_hosei = {
		new float[3], new float[3], new float[3], new float[3], new float[3], new float[3], new float[3], new float[3],
		new float[3], new float[3], new float[3], new float[3], new float[3], new float[3], new float[3], new float[3],
		new float[3], new float[3], new float[3], new float[3], new float[3], new float[3], new float[3]
	};
	// Party placement by party size (or formation depth) and slot: x, y, z, rotation x, y, z.
	private float[][][] btl_chr_pos_dat_sub = {
		new float[][]{ new float[]{ 0f, 0f, -3f, 0f, 0f, 0f }, new float[]{ 1.5f, 0f, -3f, 0f, 0f, 0f }, new float[]{ 3f, 0f, -3f, 0f, 0f, 0f }, new float[]{ 4.5f, 0f, -3f, 0f, 0f, 0f } },
		new float[][]{ new float[]{ -0.75f, 0f, -3f, 0f, 0f, 0f }, new float[]{ 0.75f, 0f, -3f, 0f, 0f, 0f }, new float[]{ 2.25f, 0f, -3f, 0f, 0f, 0f }, new float[]{ 3.75f, 0f, -3f, 0f, 0f, 0f } },
		new float[][]{ new float[]{ -1.5f, 0f, -3f, 0f, 0f, 0f }, new float[]{ 0f, 0f, -3f, 0f, 0f, 0f }, new float[]{ 1.5f, 0f, -3f, 0f, 0f, 0f }, new float[]{ 3f, 0f, -3f, 0f, 0f, 0f } },
		new float[][]{ new float[]{ -2.25f, 0f, -3f, 0f, 0f, 0f }, new float[]{ -0.75f, 0f, -3f, 0f, 0f, 0f }, new float[]{ 0.75f, 0f, -3f, 0f, 0f, 0f }, new float[]{ 2.25f, 0f, -3f, 0f, 0f, 0f } }
	};
	// Where the acting character steps to for its attack.
	private static float[,] btl_chr_pos_dat_sub2 = { { 0f, 0f, 1f } };
	// Result screen placement: a lone member (row 0), members 1..4.
	private float[,] btl_result_pos_tbl = {
		{ 0f, 0f, 0f, 0f, 180f, 0f },
		{ -2.25f, 0f, 0f, 0f, 180f, 0f }, { -0.75f, 0f, 0f, 0f, 180f, 0f }, { 0.75f, 0f, 0f, 0f, 180f, 0f }, { 2.25f, 0f, 0f, 0f, 180f, 0f }
	};
	// First battle pattern of characters 0..3.
	private static int[] btl_ptn_start = { 0, 0, 0, 0 };

	// Formations 0..7 (jinkei_name_tbl order): grid column and row of slots 0..3; the row also picks the
	// battle place. Extra y shift of each formation's grid.
	private static short[][][] jinkei_pos_tbl = {
		new short[][]{ new short[]{ 1, 0 }, new short[]{ 1, 1 }, new short[]{ 1, 2 }, new short[]{ 1, 3 } },
		new short[][]{ new short[]{ 1, 0 }, new short[]{ 0, 1 }, new short[]{ 2, 2 }, new short[]{ 1, 3 } },
		new short[][]{ new short[]{ 0, 0 }, new short[]{ 2, 1 }, new short[]{ 0, 2 }, new short[]{ 2, 3 } },
		new short[][]{ new short[]{ 1, 0 }, new short[]{ 0, 1 }, new short[]{ 1, 2 }, new short[]{ 2, 3 } },
		new short[][]{ new short[]{ 0, 0 }, new short[]{ 1, 1 }, new short[]{ 2, 2 }, new short[]{ 1, 3 } },
		new short[][]{ new short[]{ 2, 0 }, new short[]{ 1, 1 }, new short[]{ 0, 2 }, new short[]{ 1, 3 } },
		new short[][]{ new short[]{ 0, 0 }, new short[]{ 2, 1 }, new short[]{ 2, 2 }, new short[]{ 0, 3 } },
		new short[][]{ new short[]{ 0, 0 }, new short[]{ 2, 1 }, new short[]{ 1, 2 }, new short[]{ 0, 3 } }
	};
	/// <summary>
	/// One shift per formation, in the same order as jinkei_pos_tbl's eight formations; all are 0,
	/// so each grid sits where its column and row alone put it. In every formation, slot n has row
	/// n, and only the column (0..2) differs.
	/// </summary>
	private static int[] jinkei_posy_add_tbl = { 0, 0, 0, 0, 0, 0, 0, 0 };

	// Auto battle brains: 11 tactics x 3 brain types, seven (weight, action) pairs each (0 attack, 2 skill,
	// 6 wait); entry 1 is the preferred action.
	private static sbyte[,] job_brain_tbl_sub = {
		{ 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 },
		{ 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 },
		{ 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 },
		{ 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 },
		{ 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 },
		{ 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 },
		{ 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 },
		{ 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 },
		{ 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 },
		{ 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 },
		{ 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, { 60, 0, 30, 2, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0 }
	};
}
