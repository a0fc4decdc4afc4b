
public partial class gameSystem
{
	// Monster stats by monster number, read by monster_set: the number, then the 20 columns of
	// monster_dat_tbl (image | colour<<8, size type, size %, level, HP, EP, STR, DEF, MND, MDEF,
	// AGL, element, EXP, GOLD, three drop items, think type, skill row + 1, flags). Numbers below 30
	// keep HP and EP in hundreds.
	private short[][] monster_para_tbl = {
		new short[] { 30, 0, 0, 125, 1, 40, 0, 18, 8, 10, 6, 8, 0, 12, 10, -1, -1, -1, 0, 1, 0 },
		new short[] { 31, 256, 0, 125, 2, 50, 4, 20, 9, 12, 7, 9, 0, 15, 12, -1, -1, -1, 1, 1, 0 },
		new short[] { 32, 512, 0, 125, 2, 55, 0, 22, 10, 8, 8, 10, 0, 16, 14, -1, -1, -1, 0, 0, 0 },
		new short[] { 26, 22, 0, 150, 5, 2, 1, 13, 8, 28, 12, 12, 0, 300, 200, -1, -1, -1, 2, 2, 2 },
	};

	// Encounter groups by scr_hensu[317]. Below 60: four kinds drawn 40/26/24/10 %, count from
	// column 4 to 5, monster column 6 at most column 7 times. From 60: the monsters as listed.
	private short[][] monster_group_tbl = {
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 31, 32, 30, 32, 2, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 30, 31, 32, 1, 3, -1, -1 }, new short[] { 30, 30, 31, 32, 1, 3, -1, -1 },
		new short[] { 30, 31 }, new short[] { 26 },
	};

	// Five skills per monster skill row; -120 is an empty entry.
	private short[][] monster_skill_tbl = {
		new short[] { 99, -120, -120, -120, -120 },
		new short[] { 100, 99, -120, -120, -120 },
	};

	// Monsters that leave without the defeat effect.
	private short[] non_jaaku_mon_tbl = { 144, 145, 146, 147, 148, 149 };

	// Think type (monster column 17): row of btl_mon_tag_thk_tbl, then the skill chance in %.
	private int[][] btl_mon_thk_tbl = {
		new int[] { 0, 0 }, new int[] { 0, 30 }, new int[] { 1, 50 },
	};

	// Pairs of chance % and target rule (0 any member, 1 the most hurt member); the last chance is
	// 100.
	private int[][] btl_mon_tag_thk_tbl = {
		new int[] { 100, 0 },
		new int[] { 50, 1, 100, 0 },
	};

	// Per monster image: model size class, tap area offsets, attack effect and its extra wait.
	private int[] btl_mon_model_size = new int[23];
	/// <summary>
	/// Twenty-three rows of five offsets each, one row per monster image, the same count as
	/// btl_mon_model_size; every offset starts at zero. The image index is the low byte of
	/// monster_para_tbl column 1 (image | colour&lt;&lt;8). Monster 31 stores 256, which is image 0
	/// with colour 1. Monster 26 stores 22, the last row here, so any new image number needs a row
	/// added to this table, to btl_mon_model_size and to btl_mon_atk_efe_dat.
	/// </summary>
	private int[][] btl_mon_tap_aera_ofs_tbl = {
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
	};
	/// <summary>
	/// A flat list of pairs, attack effect then extra wait, two entries per monster image, so image
	/// n reads entries 2n and 2n + 1. The 46 values make 23 pairs, one for each of the 23 images
	/// above. Every pair is currently effect 88 with no extra wait, the same effect number that
	/// fills buki_effect_no_tbl and ran_efe_draw_tbl.
	/// </summary>
	private short[] btl_mon_atk_efe_dat = {
		88, 0, 88, 0, 88, 0, 88, 0, 88, 0, 88, 0, 88, 0, 88, 0, 88, 0, 88, 0, 88, 0, 88, 0,
		88, 0, 88, 0, 88, 0, 88, 0, 88, 0, 88, 0, 88, 0, 88, 0, 88, 0, 88, 0, 88, 0,
	};
	// Weapon hit effect, five entries per weapon type (one per hit count).
	private short[] buki_effect_no_tbl = {
		88, 88, 88, 88, 88, 88, 88, 88, 88, 88, 88, 88, 88, 88, 88, 88, 88, 88, 88, 88,
	};

	// Skills, index-aligned with skill_name_tbl: EP cost, -, kind (0 magic, 3 physical, 9 heal, 11
	// field only), target type, charge (10 none), -, learn rank (-1 never), power %, effect codes 8
	// and 9, -, hits (heal cap for kind 9), %, -. Row 0 also serves the normal attack and an item
	// (skillIdxSta 0), so it is not of kind 1, the item-attack kind of btl_item_use_dat_set.
	private short[][] skill_data_tbl = {
		new short[] { 3, 0, 3, 0, 10, 0, 0, 150, 0, 0, 0, 1, 0, 0 }, // 0
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 4, 0, 9, 0, 10, 0, 0, 100, 0, 0, 0, 300, 0, 0 }, // 16
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 4, 0, 0, 0, 10, 0, 0, 150, 0, 0, 0, 1, 0, 0 }, // 32
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, 0, 120, 0, 0, 0, 2, 0, 0 }, // 48
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 6, 0, 3, KEY_DIR_1, 10, 0, 0, 80, 0, 0, 0, 1, 0, 0 }, // 64
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 }, new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		new short[] { 3, 0, 3, 0, 10, 0, -1, 100, 0, 0, 0, 1, 0, 0 },
		// 80-95: specials, paid with boost slots.
		new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 }, new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 },
		new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 }, new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 },
		new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 }, new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 },
		new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 }, new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 },
		new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 }, new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 },
		new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 }, new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 },
		new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 }, new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 },
		new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 }, new short[] { 1, 0, 3, 0, 10, 0, 99, 300, 0, 0, 0, 1, 0, 0 },
		// 96-260: monster skills.
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 }, new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
		new short[] { 2, 0, 3, 0, 10, 0, -1, 120, 0, 0, 0, 1, 0, 0 },
	};

	// Per party character (0-3): motion end wait and fade, attack hit times in seconds (-1 no second
	// hit), materials, turn toward each enemy area.
	private int[] act_fade_frame = { 5, 5, 5, 5 };
	/// <summary>
	/// One float per party character 0-3, held beside the frame count of act_fade_frame for the
	/// same slot. All four characters use 0.05 here, so they fade alike.
	/// </summary>
	private float[] act_fade_time = { 0.05f, 0.05f, 0.05f, 0.05f };
	/// <summary>
	/// Indexed [character, hit]. Column 0 is the first hit time, 0.3 seconds for each of the four
	/// characters. Column 1 is -1 in every row, so no character has a second hit.
	/// </summary>
	private float[,] btl_atk_snd_req_tbl = { { 0.3f, -1f }, { 0.3f, -1f }, { 0.3f, -1f }, { 0.3f, -1f } };
	/// <summary>
	/// Three entries per party character, so character c reads entries 3c to 3c + 2. The first two
	/// are 2c and 2c + 1, and the third is 8, shared by all four characters. For example, character
	/// 2 reads 4, 5 and 8.
	/// </summary>
	private int[] btl_chr_mat_idx = { 0, 1, 8, 2, 3, 8, 4, 5, 8, 6, 7, 8 };
	/// <summary>
	/// Four rows, one per party character, by six columns, one per enemy area. Every angle starts
	/// at zero.
	/// </summary>
	private float[,] btl_chr_tag_rot_dat = new float[4, 6];
	// Brain row within each tactic, per character.
	private int[] chr_brain_idx_tbl = { 0, 1, 2, 0, 1, 2, 0, 1 };
	/// <summary>
	/// Four entries for each step of KEY_DIR_27. The array is zero-filled at creation.
	/// </summary>
	private int[] anime_layer_tbl = new int[KEY_DIR_27 * 4];
	/// <summary>
	/// KEY_DIR_ASTER entries, zero-filled at creation, kept apart from the party's anime_layer_tbl.
	/// </summary>
	private int[] emy_anime_layer_tbl = new int[KEY_DIR_ASTER];
	// Target arrow per turn-order slot.
	private int[] act_yaji_idx = { 0, 0, 0, 1, 1, 2, 2, 3, 3, 3, 3, 3 };
	// Linked effects from number 430: (effect, wait) pairs ended by -1.
	private int[][] anime_link_tbl = { new int[] { -1 } };
	// Boss monster number, then its voice column pair in btl_voi_start_tbl.
	private int[] boss_voi_tbl_idx = { 26, 4 };
	// Voice rows (0 entry, 1 attack, 2 item, 6 damage, 7 defeat, 8 item on self): first voice and
	// count per character, then per boss.
	private int[,] btl_voi_start_tbl = {
		{ 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1 },
		{ 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1 },
		{ 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1 },
		{ 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1 },
		{ 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1 },
		{ 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1 },
		{ 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1 },
		{ 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1 },
		{ 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1 },
	};
	// Encounter group with its own battle music.
	private int[,] btl_bgm_bos_tbl = { { 61, 2 } };

	// Per battle backdrop (keep_btl_field 0-7).
	private bool[][] btbg_layer_cast_shadows_tbl = {
		new bool[1], new bool[1], new bool[1], new bool[1], new bool[1], new bool[1], new bool[1], new bool[1],
	};
	/// <summary>
	/// Eight rows, one per keep_btl_field, each holding one layer flag as
	/// btbg_layer_cast_shadows_tbl does. Every layer here receives shadows, while the matching cast
	/// flags are all false. Each row should keep the same length as its counterpart in the cast
	/// table.
	/// </summary>
	private bool[][] btbg_layer_receive_shadows_tbl = {
		new bool[] { true }, new bool[] { true }, new bool[] { true }, new bool[] { true },
		new bool[] { true }, new bool[] { true }, new bool[] { true }, new bool[] { true },
	};
	/// <summary>
	/// Three rotation values per backdrop, eight backdrops in all, each starting at zero. The
	/// backdrops are therefore placed unrotated.
	/// </summary>
	private float[][] btbg_rotate_tbl = {
		new float[3], new float[3], new float[3], new float[3], new float[3], new float[3], new float[3], new float[3],
	};
	/// <summary>
	/// Three light rotation values for each of the eight backdrops. Every backdrop currently uses
	/// 50, -30 and 0, so lighting is the same whatever keep_btl_field holds.
	/// </summary>
	private float[][] btl_light_rotate_tbl = {
		new float[] { 50f, -30f, 0f }, new float[] { 50f, -30f, 0f }, new float[] { 50f, -30f, 0f }, new float[] { 50f, -30f, 0f },
		new float[] { 50f, -30f, 0f }, new float[] { 50f, -30f, 0f }, new float[] { 50f, -30f, 0f }, new float[] { 50f, -30f, 0f },
	};
	// Per dungeon map (scr_hensu[299] - 1): its backdrop, and backdrops by scroll rect (-1 none).
	private int[] btl_btbg_tbl = { 4, 4, 4, 4, 4, 4, 4, 4 };
	/// <summary>
	/// One row per dungeon map, indexed by scr_hensu[299] - 1, the same index as btl_btbg_tbl. Each
	/// row holds only -1, so no scroll rect switches the backdrop. Every map therefore keeps
	/// backdrop 4 from btl_btbg_tbl. For example, scr_hensu[299] = 1 reads row 0 of both tables and
	/// gets backdrop 4 with no change.
	/// </summary>
	private int[][] btl_btbg_chg_tbl = {
		new int[] { -1 }, new int[] { -1 }, new int[] { -1 }, new int[] { -1 },
		new int[] { -1 }, new int[] { -1 }, new int[] { -1 }, new int[] { -1 },
	};

	// Battle cameras: position, rotation, field of view.
	private float[,] btl_cam_dat = {
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
		{ 0f, 3f, -8f, 15f, 0f, 0f, 45f },
	};

	// Battle help charts: flag, value that shows the chart, image.
	private int[][] chart_chk_tbl = { new int[] { 1999, 0, 18 } };
	// Support skills tried by auto battle, with the sort order, the flag word and bit they give.
	private int[] sup_skill_tbl = { 52 };
	/// <summary>
	/// Index-aligned with sup_skill_tbl: entry k is the sort order for support skill k. With a
	/// single entry, skill 52 sorts in mode 1.
	/// </summary>
	private int[] sort_mode_tbl = { 1 };
	/// <summary>
	/// Also index-aligned with sup_skill_tbl. Skill 52 gives flag word 2.
	/// </summary>
	private int[] chk_flg_tbl = { 2 };
	/// <summary>
	/// The bit that goes with chk_flg_tbl's word, again one per support skill. Skill 52 gives bit 4
	/// of word 2. The four parallel tables must keep the same length and order.
	/// </summary>
	private int[] sup_chk_para_tbl = { 4 };

	// Model animation start, end and stop per object slot.
	private int[] cobj_ani_st = new int[50];
	/// <summary>
	/// End frame per object slot, aligned with cobj_ani_st over the same 50 slots, all zero at
	/// start.
	/// </summary>
	private int[] cobj_ani_ed = new int[50];
	/// <summary>
	/// Stop setting per object slot, the third of the 50-slot arrays beside cobj_ani_st and
	/// cobj_ani_ed, all zero at start.
	/// </summary>
	private int[] cobj_ani_stop = new int[50];

	// Field damage flash centre per attribute.
	private int[][] dam_cen_tbl = {
		new int[2], new int[2], new int[2], new int[2], new int[2], new int[2],
	};
	/// <summary>
	/// A single step, 100.
	/// </summary>
	private int[] dam_dankai_tbl = { 100 };
	// Damage number rise per frame.
	private int[] dam_move = { 0, 6, 10, 12, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
	/// <summary>
	/// A signed-byte copy of dam_move, entry for entry, over 15 frames. The rise climbs 6, 10, 12,
	/// peaks on frame 3, falls back through 10 and 6, and is 0 from frame 6 onward. Every value
	/// fits the sbyte range, and both tables must stay equal in length and contents.
	/// </summary>
	private sbyte[] dam_move2 = { 0, 6, 10, 12, 10, 6, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
	// First damage digit pattern per colour (0 damage, 1 heal, 2 focus, 3 EP, 4 spirit) of the ten
	// per colour in set_006.
	private int[] ptn_top_tbl2 = { 0, 10, 20, 30, 20 };
	// Formation depth per formation type.
	private int[] jinkei_y_max = { 4, 4, 4, 4, 4, 4, 4, 4 };
	// Chance % that a crate (monsters 138-143) holds anything.
	private int[] kara_percent = { 70, 70, 70, 70, 70, 70 };
	// Skill power per star.
	private int[] skl_iryoku_tbl = { 100, 150, 200, 300, 400 };
	/// <summary>
	/// Magic power per star, aligned with skl_iryoku_tbl over the same five stars. At each star it
	/// sits below the skill value, for example 150 against 200 at star index 2, and 300 against 400
	/// at the top.
	/// </summary>
	private int[] mag_iryoku_tbl = { 50, 100, 150, 200, 300 };
	/// <summary>
	/// An empty jagged array with no rows.
	/// </summary>
	private int[][] mov_efe_tbl = { };
	// Damage % by hit count: normal attacks, skills.
	private int[] nor_skill_link_dam_tbl = { 100, 100, 100, 100, 100 };
	/// <summary>
	/// Skill damage rises 20 points per extra hit, from 100 to 180 across the five entries.
	/// nor_skill_link_dam_tbl stays at 100 for all five, so only skills gain from longer chains.
	/// </summary>
	private int[] skill_link_dam_tbl = { 100, 120, 140, 160, 180 };
	// Skill hit effects: skill, effect for hits 1-2, 3-4, 5-6, wait, mode; end effects; waits.
	private int[][] ran_efe_draw_tbl = {
		new int[] { 0, 88, 88, 88, 0, 1 }, new int[] { 32, 88, 88, 88, 0, 1 },
		new int[] { 48, 88, 88, 88, 0, 1 }, new int[] { 64, 88, 88, 88, 0, 1 },
	};
	/// <summary>
	/// No end-effect rows are listed. ran_efe_draw_tbl covers skills 0, 32, 48 and 64, the
	/// skill_data_tbl rows with learn rank 0 apart from the heal skill 16.
	/// </summary>
	private int[][] ran_end_efe_draw_tbl = { };
	/// <summary>
	/// An empty list of hit-draw waits, with no rows.
	/// </summary>
	private int[][] ran_dam_draw_wait = { };

	// Battle rank 0-4: point thresholds, reward %, AG2P given, damage thresholds and their points.
	private int[] rank_pt_tbl = { 5, 10, 15, 20 };
	/// <summary>
	/// One reward percentage for each of the five ranks. The four thresholds of rank_pt_tbl split
	/// points into those five ranks. Rank 2 sits at 100, rank 0 is the lowest at 80 and rank 4 the
	/// highest at 120.
	/// </summary>
	private int[] rank_bonus_tbl = { 80, 90, 100, 110, 120 };
	/// <summary>
	/// One value per rank, five in all, every one 0, so no rank gives any.
	/// </summary>
	private int[] rank_get_agp2_tbl = { 0, 0, 0, 0, 0 };
	/// <summary>
	/// Three damage thresholds, 100, 300 and 600, split damage into four bands. The four bands
	/// match the four entries of rank_dam_pt.
	/// </summary>
	private int[] rank_dam_tbl = { 100, 300, 600 };
	/// <summary>
	/// Points for each damage band, 0 to 3 from the lowest band to the highest. This array must
	/// stay one longer than rank_dam_tbl.
	/// </summary>
	private sbyte[] rank_dam_pt = { 0, 1, 2, 3 };

	// sin of 0-90 degrees, times 65536.
	private int[] sin90_tbl = {
		0, 1144, 2287, 3430, 4572, 5712, 6850, 7987, 9121, 10252,
		11380, 12505, 13626, 14742, 15855, 16962, 18064, 19161, 20252, 21336,
		22415, 23486, 24550, 25607, 26656, 27697, 28729, 29753, 30767, 31772,
		32768, 33754, 34729, 35693, 36647, 37590, 38521, 39441, 40348, 41243,
		42126, 42995, 43852, 44695, 45525, 46341, 47143, 47930, 48703, 49461,
		50203, 50931, 51643, 52339, 53020, 53684, 54332, 54963, 55578, 56175,
		56756, 57319, 57865, 58393, 58903, 59396, 59870, 60326, 60764, 61183,
		61584, 61966, 62328, 62672, 62997, 63303, 63589, 63856, 64104, 64332,
		64540, 64729, 64898, 65048, 65177, 65287, 65376, 65446, 65496, 65526,
		65536,
	};

	/// <summary>
	/// Its 96 entries match skill_data_tbl rows 0-95: the five 16-row job ranges of skl_st_end
	/// (0-79) plus the specials (80-95). The count stops where monster skills begin at 96. Every
	/// entry starts at zero.
	/// </summary>
	private int[] skl_hatudou_motion_type = new int[96];
	// Skill range per job.
	private int[][] skl_st_end = {
		new int[] { 0, 16 }, new int[] { 16, 32 }, new int[] { 32, 48 }, new int[] { 48, 64 }, new int[] { 64, 80 },
	};
	// Stat raised by a job rank up (6 raises stats 2-5).
	private int[] zoku_up_para_tbl = { 2, 4, 4, 3, 6 };
}
