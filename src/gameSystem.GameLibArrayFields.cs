/*
 * Sets up the working storage of a GameLib instance: several hundred public, fixed-length arrays
 * and a few strings, all created by field initializers each time a GameLib is constructed. Nothing
 * here holds logic, and every field is public, so any code holding the instance can index,
 * overwrite or replace these arrays directly; each array's length is the hard upper bound on the
 * index it accepts. Many fields come in groups of one shared length (12, 6, 180, 120, 16, 20,
 * 450), so one index is in range for every array of its group. Jagged arrays get only their outer
 * level here, and every inner array stays null until it is assigned.
 */
using UnityEngine;
using System.Text;

public partial class gameSystem {
	public partial class GameLib {
		/// <summary>
		/// Holds 1024 sbyte values, each limited to -128..127; an unchecked cast of a byte value
		/// above 127 comes out negative here, for example 200 becomes -56.
		/// </summary>
		public sbyte[] local_buff = new sbyte[1024];
		/// <summary>
		/// Starts as an empty string rather than null, so string methods can be called on it before
		/// anything assigns it.
		/// </summary>
		public string menu_title = string.Empty;
		/// <summary>
		/// Both entries start null, unlike menu_title; calling Length or other members on an entry
		/// before it is assigned throws NullReferenceException.
		/// </summary>
		public string[] soft_label = new string[2];
		/// <summary>
		/// menu_return, menu_end and c_menu_return all have two sbyte slots, so only indexes 0 and
		/// 1 are valid for any of them.
		/// </summary>
		public sbyte[] menu_return = new sbyte[2];
		public sbyte[] menu_end = new sbyte[2];
		public sbyte[] c_menu_return = new sbyte[2];
		/// <summary>
		/// Six 64-bit slots that all start at zero; values wider than int fit here without
		/// truncation.
		/// </summary>
		public long[] _joyCnterOld = new long[6];
		/// <summary>
		/// All 200 flags start false; any index from 200 up throws IndexOutOfRangeException.
		/// </summary>
		public bool[] texture_load_flg = new bool[200];
		/// <summary>
		/// Unlike the null-filled string arrays below, all five entries are preset to the empty
		/// string, so Length, Equals or concatenation work on any of them before anything else
		/// writes to it.
		/// </summary>
		public string[] dia_sub_str = new string[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
		/// <summary>
		/// now_scr_msg, save_now_scr_msg, scr_keep_msg_line and scr_msg_draw_flg all have four
		/// slots, so a full Array.Copy from now_scr_msg into save_now_scr_msg fits exactly; both
		/// string arrays start with null entries.
		/// </summary>
		public string[] now_scr_msg = new string[4];
		public string[] save_now_scr_msg = new string[4];
		/// <summary>
		/// scr_keep_msg and scr_keep_name_idx both have 50 slots, so one index 0..49 is valid in
		/// each.
		/// </summary>
		public string[] scr_keep_msg = new string[50];
		public int[] scr_keep_msg_line = new int[4];
		public short[] scr_keep_name_idx = new short[50];
		public int[] scr_msg_draw_flg = new int[4];
		/// <summary>
		/// 256 sbyte slots, all zero at construction.
		/// </summary>
		public sbyte[] sys_save = new sbyte[256];
		/// <summary>
		/// This array and every btl_chr_ array that follows has 12 slots (0..11), while the
		/// btl_emy_, btl_mst_ and other six-slot battle arrays accept only 0..5; a loop running to
		/// 12 must not index the six-slot arrays past 5.
		/// </summary>
		public short[] btl_act_que_tbl = new short[12];
		public short[] btl_chr_pos = new short[12];
		public short[] btl_chr_area = new short[12];
		public short[] btl_chr_down_x = new short[12];
		public short[] btl_chr_down_y = new short[12];
		public short[] btl_chr_top_y = new short[12];
		public short[] btl_chr_cen_x = new short[12];
		public short[] btl_chr_cen_y = new short[12];
		/// <summary>
		/// Only the 256 outer slots exist: map_emy_data[r][c] throws NullReferenceException until
		/// row r is assigned, and rows assigned separately may have different lengths. The same
		/// holds for map_ex_data, map_ex2_data and map_ex_data_hit.
		/// </summary>
		public sbyte[][] map_emy_data = new sbyte[256][];
		public sbyte[][] map_ex_data = new sbyte[256][];
		public sbyte[][] map_ex2_data = new sbyte[256][];
		public short[][] map_ex_data_hit = new short[256][];
		/// <summary>
		/// Each v2_ array here has two slots, so only indexes 0 and 1 are valid; all start at zero.
		/// </summary>
		public int[] v2_scr_x = new int[2];
		public int[] v2_scr_y = new int[2];
		public int[] v2_scr_min_x = new int[2];
		public int[] v2_scr_min_y = new int[2];
		public int[] v2_scr_max_x = new int[2];
		public int[] v2_scr_max_y = new int[2];
		public int[] v2_scr_put_size_x = new int[2];
		public int[] v2_scr_put_size_y = new int[2];
		public int[] v2_scr_ofs_x = new int[2];
		public int[] v2_scr_ofs_y = new int[2];
		public int[] v2_scr_put_dot_size_x = new int[2];
		public int[] v2_scr_put_dot_size_y = new int[2];
		public int[] v2_mini_scr_x = new int[2];
		public int[] v2_mini_scr_y = new int[2];
		public int[] v2_mini_scr_put_size_x = new int[2];
		public int[] v2_mini_scr_put_size_y = new int[2];
		public int[] v2_mini_scr_put_dot_size_x = new int[2];
		public int[] v2_mini_scr_put_dot_size_y = new int[2];
		/// <summary>
		/// 50 outer slots whose inner short arrays are null until assigned.
		/// </summary>
		public short[][] scr_stop = new short[50][];
		public string[] any_str = new string[4];
		public string diaStr = string.Empty;
		public string diaSubStr = string.Empty;
		/// <summary>
		/// 4288 is exactly 4 × 1072, so all_ptn has four slots for every slot of all_idx.
		/// </summary>
		public short[] all_ptn = new short[4288];
		public short[] all_idx = new short[1072];
		public sbyte[] img_type_tbl = new sbyte[57];
		/// <summary>
		/// 1200 sbyte slots, all zero at construction.
		/// </summary>
		public sbyte[] resDat = new sbyte[1200];
		/// <summary>
		/// efe_draw_slide_x and efe_draw_slide_spd both have 32 slots.
		/// </summary>
		public short[] efe_draw_slide_x = new short[32];
		public short[] efe_draw_slide_spd = new short[32];
		public short[] mov_yuka_x = new short[2];
		public short[] mov_yuka_y = new short[2];
		public short[] mov_yuka_chk_chr = new short[2];
		/// <summary>
		/// Two sbyte slots; the neighbouring mov_yuka_ arrays also have two, as short.
		/// </summary>
		public sbyte[] trwWlk = new sbyte[2];
		/// <summary>
		/// 524288 sbytes is 512 × 1024, so every GameLib allocates 512 KiB for this array alone,
		/// the largest single allocation here; together with scr_data (129950 bytes, about 127 KiB)
		/// one instance costs well over 600 KiB.
		/// </summary>
		public sbyte[] any_buff = new sbyte[524288];
		/// <summary>
		/// The three shop_ lists and have_item_list all have 450 slots; item numbers stored as
		/// short must fit in -32768..32767, prices as int up to 2147483647, and counts in
		/// shop_buy_num_list as sbyte only up to 127.
		/// </summary>
		public short[] shop_item_list = new short[450];
		public int[] shop_price_list = new int[450];
		public sbyte[] shop_buy_num_list = new sbyte[450];
		/// <summary>
		/// A rectangular sbyte array of 39 × 3 = 117 cells in one block, indexed as [i, k];
		/// GetLength(0) is 39 and GetLength(1) is 3. Its 39 rows match obj_ani_end_req_dat,
		/// obj_ani_end_req_name and btl_obj_ani_req.
		/// </summary>
		public sbyte[,] chr_ani_end_req = new sbyte[39, 3];
		public int[,] obj_ani_end_req_dat = new int[39, 2];
		public string[] obj_ani_end_req_name = new string[39];
		/// <summary>
		/// The 39 elements hold the default value of gameSystem.ObjAniReq until assigned.
		/// </summary>
		public gameSystem.ObjAniReq[] btl_obj_ani_req = new gameSystem.ObjAniReq[39];
		public short[] have_item_list = new short[450];
		/// <summary>
		/// 102 outer slots with inner arrays null until assigned.
		/// </summary>
		public sbyte[][] map_worp = new sbyte[102][];
		public short[] tmp_hensu = new short[420];
		/// <summary>
		/// sav_tmp_dat and sav_tmp_dat_name both have four outer slots with null inner arrays, so
		/// neither can be indexed twice before its rows are created.
		/// </summary>
		public short[][] sav_tmp_dat = new short[4][];
		public string[][] sav_tmp_dat_name = new string[4][];
		public short[] bh_item_list = new short[96];
		public sbyte[] auto_brain_hosei_chk = new sbyte[4];
		public sbyte[] brain_action_time = new sbyte[4];
		public string[] ply_name_tbl = new string[8];
		/// <summary>
		/// A rectangular table of 6 × 14 = 84 sbyte cells, indexed [row, column]; all start at
		/// zero.
		/// </summary>
		public sbyte[,] job_brain_tbl = new sbyte[6, 14];
		public sbyte[] sort_chr_tbl = new sbyte[4];
		public short[] input_name = new short[5];
		public sbyte[][] map_item_max_keep_tbl = new sbyte[4][];
		public sbyte[] tbox_map_idx_tbl = new sbyte[32];
		/// <summary>
		/// map_mon_put_dat has six outer slots and map_mon_pat_tbl three, each with null inner
		/// arrays until assigned.
		/// </summary>
		public short[][] map_mon_put_dat = new short[6][];
		public short[] map_mon_use_img = new short[3];
		public short[][] map_mon_pat_tbl = new short[3][];
		public short[] btl_emy_lv = new short[6];
		/// <summary>
		/// Six outer slots with null inner int arrays; monster_dat_tbl_uni is a separate flat array
		/// of 20.
		/// </summary>
		public int[][] monster_dat_tbl = new int[6][];
		public int[] monster_dat_tbl_uni = new int[20];
		public short[] now_monster_group_tbl = new short[6];
		public int[] efe_para_fix = new int[4];
		public int[] e_pos = new int[2];
		/// <summary>
		/// 300 outer slots whose inner short arrays are null until assigned.
		/// </summary>
		public short[][] _tex_size = new short[300][];
		/// <summary>
		/// 256 slots, one for each value a byte can take, so any index built from a byte or masked
		/// with 0xFF is in range; the long element type leaves room for values wider than 32 bits.
		/// </summary>
		public long[] crc_table = new long[256];
		/// <summary>
		/// getItem, getItemEmyLv and getWepSetIdx all have 13 slots.
		/// </summary>
		public short[] getItem = new short[13];
		public short[] getItemEmyLv = new short[13];
		public sbyte[] getWepSetIdx = new sbyte[13];
		public short[] image_ptn = new short[110];
		public short[] keep_wep_tbl = new short[6];
		public short[] keep_amr_tbl = new short[6];
		public short[] keep_ace_tbl = new short[6];
		/// <summary>
		/// Five int slots, all zero initially.
		/// </summary>
		public int[] ret_btl_pha = new int[5];
		/// <summary>
		/// Ten outer slots with inner int arrays null until assigned.
		/// </summary>
		public int[][] draw_2d_req_efe_tbl = new int[10][];
		/// <summary>
		/// 12 outer slots, so one battle index 0..11 selects a row, but each row is null until
		/// assigned; the same holds for btl_stat_chk_start_cnt and btl_stat_chk_max_cnt.
		/// </summary>
		public sbyte[][] btl_chr_stat_counter = new sbyte[12][];
		public short[] steal_item_no = new short[6];
		public sbyte[] btl_chr_skill_tag = new sbyte[12];
		public sbyte[] btl_chr_skill_num = new sbyte[12];
		public short[] btl_emy_no = new short[6];
		public short[][] btl_get_skill = new short[4][];
		public short[] get_mon_img_idx = new short[2];
		public sbyte[][] btl_stat_chk_start_cnt = new sbyte[12][];
		public short[] mon_set_area_tbl = new short[6];
		public sbyte[] req_sound = new sbyte[2];
		/// <summary>
		/// lvup_cnt and lvup_ani each have four outer slots with null rows.
		/// </summary>
		public sbyte[][] lvup_cnt = new sbyte[4][];
		public sbyte[][] lvup_ani = new sbyte[4][];
		public sbyte[] get_skill_tbl_idx = new sbyte[4];
		public sbyte[] kabaware_chr_idx = new sbyte[4];
		public sbyte[][] btl_mon_ev_cnt = new sbyte[6][];
		/// <summary>
		/// A three-level jagged array: only the 180 outer slots exist, so both inner levels must be
		/// allocated before any btl_dam_moji[i][j][k] access succeeds.
		/// </summary>
		public sbyte[][][] btl_dam_moji = new sbyte[180][][];
		public sbyte[] eishou_efe_buf_keep = new sbyte[4];
		public sbyte[] btl_emy_atk_tag = new sbyte[6];
		public sbyte[] keep_chr_narabi = new sbyte[4];
		public sbyte[] stat_icon_draw_time = new sbyte[6];
		public sbyte[] btl_chr_lv = new sbyte[12];
		public short[] mst_img_tbl = new short[6];
		public int[] btl_chr_ptn = new int[12];
		/// <summary>
		/// btl_chr_hp, btl_chr_hp_write and btl_chr_hp_max are int arrays of equal length 12, as
		/// are the three sp arrays; the stat arrays that follow are short, so any value stored
		/// there must stay within -32768..32767.
		/// </summary>
		public int[] btl_chr_hp = new int[12];
		public int[] btl_chr_hp_write = new int[12];
		public int[] btl_chr_hp_max = new int[12];
		public int[] btl_chr_sp = new int[12];
		public int[] btl_chr_sp_max = new int[12];
		public int[] btl_chr_sp_write = new int[12];
		public int[] btl_chr_flg = new int[12];
		public int[] btl_chr_flg2 = new int[12];
		public int[] btl_chr_flg3 = new int[12];
		public int[] dam_keep_tbl = new int[12];
		public short[] btl_chr_str = new short[12];
		public short[] btl_chr_str2 = new short[12];
		public short[] btl_chr_atk2 = new short[12];
		public short[] btl_chr_def = new short[12];
		public short[] btl_chr_def2 = new short[12];
		public short[] btl_chr_vit = new short[12];
		public short[] btl_chr_mnd = new short[12];
		public short[] btl_chr_mnd2 = new short[12];
		public short[] btl_chr_mdef = new short[12];
		public short[] btl_chr_mdef2 = new short[12];
		public short[] btl_chr_agl = new short[12];
		public short[] btl_chr_agl2 = new short[12];
		public int[] btl_chr_stat = new int[12];
		public short[] btl_chr_size = new short[12];
		public short[] btl_chr_turn = new short[12];
		public short[] btl_chr_skill = new short[12];
		public short[] btl_chr_img_no = new short[12];
		public short[] btl_chr_col_no = new short[12];
		public short[] btl_chr_img_idx = new short[12];
		public short[] btl_chr_add_str = new short[12];
		public short[] btl_chr_add_def = new short[12];
		public short[] btl_chr_add_agl = new short[12];
		public short[] btl_chr_add_mnd = new short[12];
		public short[] btl_chr_add_mdef = new short[12];
		public short[] btl_chr_add_str2 = new short[12];
		public short[] btl_chr_add_def2 = new short[12];
		public short[] btl_chr_add_agl2 = new short[12];
		public short[] btl_chr_add_mnd2 = new short[12];
		public short[] btl_chr_add_mdef2 = new short[12];
		public short[] btl_chr_str_keep = new short[12];
		public short[] btl_chr_def_keep = new short[12];
		public short[] btl_chr_mnd_keep = new short[12];
		public short[] btl_chr_mdef_keep = new short[12];
		public short[] btl_chr_agl_keep = new short[12];
		public short[] btl_chr_width = new short[12];
		public short[] btl_chr_height = new short[12];
		/// <summary>
		/// float arrays here start at 0.0f; btl_chr_alpha is short while btl_chr_alpha_now is
		/// float, so moving a value between them needs a cast.
		/// </summary>
		public float[] btl_chr_pos_ofsz = new float[12];
		public short[] btl_chr_alpha = new short[12];
		public float[] btl_chr_alpha_now = new float[12];
		/// <summary>
		/// btl_chr_col, btl_chr_scale and btl_chr_scale_kp each hold three floats per battle index
		/// as [i, 0..2]; all start at zero, so any value multiplied by an unset scale entry gives
		/// zero.
		/// </summary>
		public float[,] btl_chr_col = new float[12, 3];
		public float[,] btl_chr_scale = new float[12, 3];
		public float[,] btl_chr_scale_kp = new float[12, 3];
		public short[] btl_chr_ptn_chg = new short[12];
		public short[] btl_dram_draw_idx = new short[12];
		public sbyte[] btl_mst_tag_thk = new sbyte[6];
		public sbyte[] btl_mst_zoku = new sbyte[6];
		public sbyte[] btl_mst_skl_tbl_no = new sbyte[6];
		public sbyte[] btl_ref_draw_time = new sbyte[12];
		public sbyte[] skill_fore_use_flg = new sbyte[6];
		public sbyte[] btl_chr_vector = new sbyte[12];
		public sbyte[] over_kill_num = new sbyte[12];
		public sbyte[] btl_chr_ptn_chg_req = new sbyte[12];
		public sbyte[] renkei_atk_chr_idx = new sbyte[12];
		public sbyte[] skl_count = new sbyte[12];
		/// <summary>
		/// These four bool arrays start all false, one slot per battle index.
		/// </summary>
		public bool[] nor_atk_hit_flg = new bool[12];
		public bool[] nor_atk_cri_flg = new bool[12];
		public bool[] renkei_atk_hit_flg = new bool[12];
		public bool[] renkei_atk_clr_flg = new bool[12];
		/// <summary>
		/// Twelve string slots, null until assigned.
		/// </summary>
		public string[] btl_dram_draw_name = new string[12];
		public sbyte[] btl_stat_draw_idx = new sbyte[12];
		public sbyte[] btl_stat_draw_max = new sbyte[12];
		/// <summary>
		/// btl_stat_draw_cnt and btl_stat_draw_str are both 12 × 20 rectangular arrays, 240 cells
		/// each, so one [i, k] pair is in range for both.
		/// </summary>
		public sbyte[,] btl_stat_draw_cnt = new sbyte[12, 20];
		public short[] use_zoku_tbl = new short[7];
		public short[] toki_btl_act_ring_ico = new short[12];
		public short[] toki_btl_skl_use_select = new short[12];
		public int[] btl_que_chr_pos_ini = new int[12];
		/// <summary>
		/// This array and every gchr_ and mst_ array down to gchr_blend_add_num has 180 slots
		/// (0..179). Coordinates differ in width: x and y arrays are short, z arrays are int.
		/// </summary>
		public int[] gchr_atr_size_x = new int[180];
		public int[] gchr_atr_size_y = new int[180];
		public int[] gchr_flg = new int[180];
		public int[] gchr_flg2 = new int[180];
		public short[] gchr_x = new short[180];
		public short[] gchr_y = new short[180];
		public int[] gchr_z = new int[180];
		public short[] gchr_old_x = new short[180];
		public short[] gchr_old_y = new short[180];
		public int[] gchr_old_z = new int[180];
		public short[] gchr_object_x = new short[180];
		public short[] gchr_object_y = new short[180];
		public int[] gchr_object_z = new int[180];
		public short[] gchr_bef_x = new short[180];
		public short[] gchr_bef_y = new short[180];
		public int[] gchr_bef_z = new int[180];
		public short[] gchr_add_pru = new short[180];
		/// <summary>
		/// Counters stored as sbyte wrap under the default unchecked arithmetic: applying ++ to an
		/// element holding 127 leaves -128.
		/// </summary>
		public sbyte[] gchr_add_pru_cnt = new sbyte[180];
		public sbyte[] gchr_rot_add = new sbyte[180];
		public sbyte[] gchr_rot_muki = new sbyte[180];
		public sbyte[] gchr_image_num = new sbyte[180];
		public sbyte[] gchr_char_type = new sbyte[180];
		public sbyte[] gchr_muki = new sbyte[180];
		public sbyte[] gchr_move_muki = new sbyte[180];
		public sbyte[] gchr_move_type = new sbyte[180];
		public sbyte[] gchr_atr_type = new sbyte[180];
		public sbyte[] gchr_ofs_x = new sbyte[180];
		public sbyte[] gchr_ofs_y = new sbyte[180];
		public short[] gchr_make_x = new short[180];
		public short[] gchr_make_y = new short[180];
		public int[] gchr_make_z = new int[180];
		public short[] gchr_spd = new short[180];
		public sbyte[] gchr_ptn_cnt = new sbyte[180];
		public sbyte[] gchr_make_muki = new sbyte[180];
		public sbyte[] gchr_old_move = new sbyte[180];
		public sbyte[] gchr_think_cnt = new sbyte[180];
		public sbyte[] gchr_act_cnt = new sbyte[180];
		public sbyte[] gchr_muki_chg = new sbyte[180];
		public sbyte[] gchr_eve = new sbyte[180];
		public sbyte[] gchr_fuk = new sbyte[180];
		public sbyte[] gchr_fuk_mode = new sbyte[180];
		public sbyte[] gchr_fuk_move_cnt = new sbyte[180];
		public sbyte[] gchr_ang_cnt = new sbyte[180];
		public sbyte[] gchr_ang_idx = new sbyte[180];
		public sbyte[] gchr_ang = new sbyte[180];
		public sbyte[] gchr_make_ang = new sbyte[180];
		public short[] gchr_hp_max = new short[180];
		public short[] gchr_bas_spd = new short[180];
		public sbyte[] gchr_rot_add_frame = new sbyte[180];
		public sbyte[] gchr_rot_add_frame_add = new sbyte[180];
		public int[] gchr_add_z = new int[180];
		public int[] gchr_add_zspd = new int[180];
		public sbyte[] gchr_stp_cnt = new sbyte[180];
		public int[] gchr_spd_x = new int[180];
		public int[] gchr_spd_y = new int[180];
		public short[] gchr_stat_idx = new short[180];
		public short[] gchr_dmg = new short[180];
		public short[] gchr_dam_acm = new short[180];
		public short[] gchr_str = new short[180];
		public short[] gchr_def = new short[180];
		public short[] gchr_change = new short[180];
		public short[] gchr_wait_cnt = new short[180];
		public short[] mst_mov_par1 = new short[180];
		public short[] mst_mov_par2 = new short[180];
		public short[] gchr_think_val = new short[180];
		public sbyte[] gchr_bur_chr = new sbyte[180];
		public sbyte[] gchr_talk_flg = new sbyte[180];
		public sbyte[] gchr_spc = new sbyte[180];
		public sbyte[] gchr_alpha = new sbyte[180];
		public sbyte[] gchr_think_dat = new sbyte[180];
		public sbyte[] gchr_dam_cnt = new sbyte[180];
		public sbyte[] gchr_mtk_cnt = new sbyte[180];
		public sbyte[] gchr_atk_cnt = new sbyte[180];
		public sbyte[] gchr_out_cnt = new sbyte[180];
		public sbyte[] gchr_dam_sub = new sbyte[180];
		public sbyte[] gchr_weight = new sbyte[180];
		public sbyte[] gchr_dam_atb = new sbyte[180];
		public sbyte[] mst_nxt_stp = new sbyte[180];
		public sbyte[] mst_mov_typ = new sbyte[180];
		public sbyte[] mst_mov_tim = new sbyte[180];
		public sbyte[] gchr_rot_cnt = new sbyte[180];
		/// <summary>
		/// 180 outer slots whose inner sbyte arrays are null until assigned.
		/// </summary>
		public sbyte[][] gchr_height = new sbyte[180][];
		public short[] gchr_hp = new short[180];
		public sbyte[] gchr_blend_add_cnt = new sbyte[180];
		public sbyte[] gchr_blend_add_num = new sbyte[180];
		/// <summary>
		/// The ply_fmov_ arrays each have two slots, so only indexes 0 and 1 are valid.
		/// </summary>
		public int[] ply_fmov_x = new int[2];
		public int[] ply_fmov_y = new int[2];
		public int[] ply_fmov_spd = new int[2];
		public int[] ply_fmov_spd_x = new int[2];
		public int[] ply_fmov_spd_y = new int[2];
		public sbyte[] ply_fmov_muki = new sbyte[2];
		/// <summary>
		/// suberi_key and chr_ptn_lock hold two 64-bit values each, all zero initially.
		/// </summary>
		public long[] suberi_key = new long[2];
		public long[] chr_ptn_lock = new long[2];
		public short[] chr_ptn_lock_wait = new short[2];
		public short[] ply_spd_chg = new short[2];
		public short[] ply_dam = new short[2];
		/// <summary>
		/// The bup arrays and the face, mouth and tere arrays below all have three slots.
		/// </summary>
		public short[] bupNum = new short[3];
		public short[] bupPosX = new short[3];
		public short[] bupPosY = new short[3];
		public sbyte[] bupOldNum = new sbyte[3];
		public sbyte[] bupImg = new sbyte[3];
		public short[] bupCnt = new short[3];
		public short[] bupChr = new short[3];
		public sbyte[] face_type = new sbyte[3];
		public sbyte[] mouth_type = new sbyte[3];
		public sbyte[] face_sub_type = new sbyte[3];
		public sbyte[] mouth_sub_type = new sbyte[3];
		public sbyte[] tere_type = new sbyte[3];
		public short[] mimic_idx_tbl = new short[8];
		/// <summary>
		/// Each v2_ array here has two slots, matching the earlier v2_ group.
		/// </summary>
		public int[] v2_scr_now_x = new int[2];
		public int[] v2_scr_now_y = new int[2];
		public int[] v2_add_scr_x = new int[2];
		public int[] v2_add_scr_y = new int[2];
		public int[] v2_old_scr_x = new int[2];
		public int[] v2_old_scr_y = new int[2];
		/// <summary>
		/// Every worp_ array has 120 slots, matching makWorpIdx, while map_worp has 102 outer
		/// slots.
		/// </summary>
		public sbyte[] worp_flg = new sbyte[120];
		public short[] worp_x = new short[120];
		public short[] worp_y = new short[120];
		public int[] worp_atr_size_x = new int[120];
		public int[] worp_atr_size_y = new int[120];
		public int[] worp_x_ofs = new int[120];
		public int[] worp_y_ofs = new int[120];
		public sbyte[] worp_image_num = new sbyte[120];
		public sbyte[] worp_muki = new sbyte[120];
		public sbyte[] worp_height = new sbyte[120];
		public sbyte[] worp_para_cnt = new sbyte[120];
		/// <summary>
		/// 120 outer slots with inner int arrays null until assigned.
		/// </summary>
		public int[][] worp_para = new int[120][];
		public sbyte[] worp_map_name = new sbyte[120];
		public sbyte[] worp_bit_num = new sbyte[120];
		public sbyte[] btl_req_wait_time = new sbyte[12];
		public sbyte[] stan_chk_flg = new sbyte[12];
		public int[] disp_pri_tbl = new int[12];
		public bool[] btl_req_wait_time_chk = new bool[12];
		/// <summary>
		/// lift_chr_num and lift_chr_flg both have ten slots.
		/// </summary>
		public int[] lift_chr_num = new int[10];
		public int[] lift_chr_flg = new int[10];
		/// <summary>
		/// The seven gchr_up_disp_ arrays each have eight short slots.
		/// </summary>
		public short[] gchr_up_disp_img = new short[8];
		public short[] gchr_up_disp_pat = new short[8];
		public short[] gchr_up_disp_x = new short[8];
		public short[] gchr_up_disp_y = new short[8];
		public short[] gchr_up_disp_pri = new short[8];
		public short[] gchr_up_disp_alp = new short[8];
		public short[] gchr_up_disp_zom = new short[8];
		public short[] bom_act_mov_pos = new short[2];
		public short[] bom_act_mov_sub = new short[2];
		public short[] throw_chk_pos = new short[2];
		public short[] ply_efe_zan_x = new short[2];
		public short[] ply_efe_zan_y = new short[2];
		public sbyte[] ply_efe_zan_vec = new sbyte[2];
		public short[] ply_rec_hp = new short[2];
		public short[] ply_rec_mp = new short[2];
		public short[] ply_rec_hpDec = new short[2];
		public short[] ply_rec_mpDec = new short[2];
		public sbyte[] ply_rec_hpCnt = new sbyte[2];
		public sbyte[] ply_rec_mpCnt = new sbyte[2];
		public sbyte[] ply_fsh_hpCnt = new sbyte[2];
		public sbyte[] ply_fsh_mpCnt = new sbyte[2];
		public short[] chr_eve_pos_fall_x = new short[2];
		public short[] chr_eve_pos_fall_y = new short[2];
		/// <summary>
		/// ply_act_mov_pos and ply_act_mov_sub have six slots, unlike the two-slot ply_ arrays
		/// around them.
		/// </summary>
		public short[] ply_act_mov_pos = new short[6];
		public short[] ply_act_mov_sub = new short[6];
		public int[] oldMapX = new int[2];
		public int[] oldMapY = new int[2];
		/// <summary>
		/// mst_eve_thk, mst_eve_num and mst_eve_pat share 20 slots; the brk_ arrays that follow
		/// share ten.
		/// </summary>
		public sbyte[] mst_eve_thk = new sbyte[20];
		public int[] mst_eve_num = new int[20];
		public int[] mst_eve_pat = new int[20];
		public sbyte[] brk_hit_atr = new sbyte[10];
		public sbyte[] brk_hit_cnt = new sbyte[10];
		public short[] brk_chr_x = new short[10];
		public short[] brk_chr_y = new short[10];
		public sbyte[] ply_slw_efe_cnt = new sbyte[2];
		public int[] ply_slw_cnt = new int[2];
		public short[] ply_rep_pos_flg = new short[2];
		public sbyte[] sikake_num = new sbyte[2];
		public short[] sikake_chk_y = new short[2];
		/// <summary>
		/// Two outer slots with null inner arrays.
		/// </summary>
		public sbyte[][] hako_nose_chr = new sbyte[2][];
		/// <summary>
		/// Every itemDsp array has eight slots.
		/// </summary>
		public sbyte[] itemDspTch = new sbyte[8];
		public short[] itemDspCnt = new short[8];
		public short[] itemDspEfe = new short[8];
		public short[] itemDspIdx = new short[8];
		public int[] itemDspPosX = new int[8];
		public int[] itemDspPosY = new int[8];
		public int[] itemDspBseX = new int[8];
		public int[] itemDspBseY = new int[8];
		public short[] itemDspSpdX = new short[8];
		public short[] itemDspSpdY = new short[8];
		/// <summary>
		/// atrWlk, atrWlkCnt and chgWlk have 600 short slots each.
		/// </summary>
		public short[] atrWlk = new short[600];
		public short[] atrWlkCnt = new short[600];
		public short[] chgWlk = new short[600];
		public int[] draw_chr_line_fall = new int[2];
		public int[] draw_chr_zoom_fall = new int[2];
		public int[] draw_chr_zoom_idx_fall = new int[2];
		public int[] draw_fall_line_fall = new int[2];
		/// <summary>
		/// Every tama_ array from here on has length 1, so index 0 is the only valid one and any
		/// other index throws IndexOutOfRangeException.
		/// </summary>
		public int[] tama_sch = new int[1];
		public int[] tama_ofs_chr = new int[1];
		public int[] tama_flg = new int[1];
		public int[] tama_x = new int[1];
		public int[] tama_y = new int[1];
		public int[] tama_spd = new int[1];
		public int[] tama_spd_x = new int[1];
		public int[] tama_spd_y = new int[1];
		public int[] tama_spd_add = new int[1];
		public int[] tama_han = new int[1];
		public int[] tama_han_add = new int[1];
		public int[] tama_zan_x = new int[1];
		public int[] tama_zan_y = new int[1];
		public int[] tama_zan2_x = new int[1];
		public int[] tama_zan2_y = new int[1];
		public int[] tama_bef_zan_x = new int[1];
		public int[] tama_bef_zan_y = new int[1];
		public int[] tama_bef_zan2_x = new int[1];
		public int[] tama_bef_zan2_y = new int[1];
		public short[] tama_zof_x = new short[1];
		public short[] tama_zof_y = new short[1];
		public short[] tama_size_x = new short[1];
		public short[] tama_size_y = new short[1];
		public short[] tama_str = new short[1];
		public short[] tama_tim = new short[1];
		public short[] tama_deg = new short[1];
		public short[] tama_deg_add = new short[1];
		public short[] tama_near_search_deg = new short[1];
		public short[] tama_img = new short[1];
		public short[] tama_img_pat = new short[1];
		public short[] tama_img_pat_base = new short[1];
		public short[] tama_zan_pat = new short[1];
		public short[] tama_zan_pat2 = new short[1];
		public short[] tama_next_spd = new short[1];
		public short[] tama_next_deg = new short[1];
		public short[] tama_wait = new short[1];
		public short[] tama_life_cnt = new short[1];
		public short[] tama_make_chr = new short[1];
		public short[] tama_alpha = new short[1];
		public short[] tama_zoom = new short[1];
		public short[] tama_search_wait = new short[1];
		public short[] tama_search_dis = new short[1];
		public short[] tama_think_wait = new short[1];
		public short[] tama_data = new short[1];
		public sbyte[] tama_map_not_hit_cnt = new sbyte[1];
		public sbyte[] tama_cnt = new sbyte[1];
		public sbyte[] tama_near_search_cnt = new sbyte[1];
		public sbyte[] tama_lv = new sbyte[1];
		public sbyte[] tama_efe = new sbyte[1];
		public sbyte[] tama_blink = new sbyte[1];
		public sbyte[] tama_height = new sbyte[1];
		public sbyte[] tama_ani_cnt = new sbyte[1];
		public sbyte[] tama_next = new sbyte[1];
		public sbyte[] tama_next_cnt = new sbyte[1];
		public sbyte[] tama_next_fre = new sbyte[1];
		/// <summary>
		/// A 6 × 6 rectangular float array of 36 cells, all 0.0f at construction.
		/// </summary>
		public float[,] btl_chr_pos_dat = new float[6, 6];
		/// <summary>
		/// Vector3 is a struct, so all twelve entries start as (0, 0, 0) rather than null.
		/// </summary>
		public Vector3[] btl_chr_obj_size = new Vector3[12];
		/// <summary>
		/// Eight outer slots with null inner short arrays.
		/// </summary>
		public short[][] time_stop_data = new short[8][];
		/// <summary>
		/// GameObject is a reference type, so every slot of this and the next three arrays starts
		/// null until assigned.
		/// </summary>
		public GameObject[] btl_efe_obj_id = new GameObject[8];
		public GameObject[] btl_efe_obj_id_emy = new GameObject[6];
		public GameObject[] btl_efe_obj_id_tag = new GameObject[10];
		public GameObject[] btl_efe_obj_id_ijou = new GameObject[8];
		/// <summary>
		/// 36 short slots, all zero.
		/// </summary>
		public short[] tag_cur_pos = new short[36];
		public short[] turn_command_set_chr = new short[4];
		/// <summary>
		/// The btl_chr_*_req arrays all have 30 rows, but their column counts differ (5, 7, 6, 4,
		/// 6), so a column index valid for one is not valid for all.
		/// </summary>
		public short[,] btl_chr_alpha_req = new short[30, 5];
		public short[,] btl_chr_color_req = new short[30, 7];
		public short[,] btl_chr_trans_req = new short[30, 6];
		/// <summary>
		/// Two Vector3 values per row, each starting as (0, 0, 0).
		/// </summary>
		public Vector3[,] btl_chr_trans_reqf = new Vector3[30, 2];
		public short[,] btl_chr_rotate_req = new short[30, 4];
		/// <summary>
		/// Quaternion is a struct whose default is (0, 0, 0, 0), not Quaternion.identity (0, 0, 0,
		/// 1); an entry read before it is set is not a unit rotation.
		/// </summary>
		public Quaternion[,] btl_chr_rotate_reqf = new Quaternion[30, 2];
		public short[,] btl_chr_scale_req = new short[30, 6];
		public short[] btl_wep_trans = new short[30];
		public short[] btl_chr_senjyutu_set = new short[4];
		public short[] btl_chr_ofs_y = new short[4];
		public short[] btl_chr_ofs_x = new short[4];
		/// <summary>
		/// 180 outer slots with null inner arrays, alongside req_dam_tbl_num and btl_tag_set_tbl,
		/// which also have 180 slots.
		/// </summary>
		public short[][] req_dam_tbl = new short[180][];
		public int[] req_dam_tbl_num = new int[180];
		public short[] btl_tag_set_tbl = new short[180];
		/// <summary>
		/// Six outer slots with null inner short arrays.
		/// </summary>
		public short[][] btl_emy_skill = new short[6][];
		public sbyte[] btl_chr_death_turn = new sbyte[6];
		public string[] btl_mon_name = new string[6];
		public int[] btl_chr_drain_damage = new int[12];
		public short[] btl_chr_ptn_cancel_cnt = new short[4];
		public short[] btl_chr_stat_chg_flg = new short[12];
		public sbyte[] btl_chr_rijene_per = new sbyte[12];
		public sbyte[] btl_chr_mrijene_per = new sbyte[12];
		public sbyte[] btl_chr_nor_atk_plus = new sbyte[12];
		public short[] btl_mst_thk = new short[6];
		public sbyte[][] btl_stat_chk_max_cnt = new sbyte[12][];
		public int[] btl_act_que_time_cnt = new int[12];
		/// <summary>
		/// A 12 × 2 rectangular table; btl_act_que_tbl_back has the same 12 slots as
		/// btl_act_que_tbl, so a full Array.Copy between the two fits.
		/// </summary>
		public short[,] keep_act_que_tbl = new short[12, 2];
		public short[] btl_act_que_tbl_back = new short[12];
		public bool[] kp_small_emy_flg = new bool[6];
		/// <summary>
		/// steal_end_chk and btl_mon_ev_chk each have six outer slots with null inner bool arrays.
		/// </summary>
		public bool[][] steal_end_chk = new bool[6][];
		public bool[][] btl_mon_ev_chk = new bool[6][];
		public bool[] death_dam_req_flg = new bool[4];
		public bool[] action_two_flg = new bool[12];
		public bool[] buki_kouka_chk_flg = new bool[12];
		public bool[] dam_bar_write_flg = new bool[6];
		public bool[] dam_tenmetu_flg = new bool[6];
		public sbyte[] tag_lock_idx = new sbyte[6];
		public string[] steal_msg = new string[6];
		public sbyte[] steal_wep_set_idx = new sbyte[6];
		/// <summary>
		/// Every flat move_ array from here has 16 slots, and the jagged move_ arrays have 16 outer
		/// slots whose inner arrays are null until assigned.
		/// </summary>
		public int[] MoveChr = new int[16];
		public int[] move_pos_idx = new int[16];
		public int[] move_pos_cnt = new int[16];
		public int[] move_lop_flg = new int[16];
		public int[] move_wait_time = new int[16];
		public short[] move_chr_spd_mem = new short[16];
		public short[][] move_pos_x = new short[16][];
		public short[][] move_pos_y = new short[16][];
		public short[][] move_spd = new short[16][];
		public short[][] move_wait = new short[16][];
		public sbyte[][] move_muki = new sbyte[16][];
		public sbyte[][] move_jmp = new sbyte[16][];
		public sbyte[][] move_pyon_cnt = new sbyte[16][];
		public int[][] move_flg_set = new int[16][];
		public int[][] move_flg_clr = new int[16][];
		public sbyte[][] move_pyon_rot = new sbyte[16][];
		public sbyte[][] move_ang = new sbyte[16][];
		public sbyte[][] move_ang_cnt = new sbyte[16][];
		public sbyte[][] move_alpha = new sbyte[16][];
		public sbyte[][] move_alpha_time = new sbyte[16][];
		public sbyte[][] move_pyon_rot_frame = new sbyte[16][];
		public sbyte[][] move_draw_ofx = new sbyte[16][];
		public sbyte[][] move_draw_ofy = new sbyte[16][];
		public sbyte[][] move_blend_add = new sbyte[16][];
		public sbyte[][] move_blend_add_cnt = new sbyte[16][];
		public sbyte[][] move_blend_add_time = new sbyte[16][];
		public int[][] move_pos_z = new int[16][];
		public int[][] move_zspd = new int[16][];
		public int[] move_alpha_obj = new int[16];
		public int[] move_alpha_now = new int[16];
		public int[] move_alpha_spd = new int[16];
		public sbyte[] move_blend_add_base = new sbyte[16];
		public int[] move_blend_add_cnt_max = new int[16];
		public int[] move_blend_add_cnt_now = new int[16];
		public int[] move_blend_add_spd = new int[16];
		/// <summary>
		/// The wk_move_ arrays are flat and most have 20 slots, so they are indexed directly rather
		/// than through a row.
		/// </summary>
		public short[] wk_move_pos_x = new short[20];
		public short[] wk_move_pos_y = new short[20];
		public short[] wk_move_spd = new short[20];
		public short[] wk_move_wait = new short[20];
		public sbyte[] wk_move_muki = new sbyte[20];
		public sbyte[] wk_move_jmp = new sbyte[20];
		public sbyte[] wk_move_pyon_cnt = new sbyte[20];
		public int[] wk_move_flg_set = new int[20];
		public int[] wk_move_flg_clr = new int[20];
		public sbyte[] wk_move_pyon_rot = new sbyte[20];
		public sbyte[][] move_pru_cnt = new sbyte[16][];
		public sbyte[] wk_move_pru_cnt = new sbyte[20];
		public sbyte[] wk_move_ang = new sbyte[20];
		public sbyte[] wk_move_ang_cnt = new sbyte[20];
		public sbyte[] wk_move_alpha = new sbyte[20];
		public sbyte[] wk_move_alpha_time = new sbyte[20];
		public sbyte[] wk_move_pyon_rot_frame = new sbyte[20];
		public sbyte[] wk_move_draw_ofx = new sbyte[20];
		public sbyte[] wk_move_draw_ofy = new sbyte[20];
		public sbyte[] wk_move_blend_add = new sbyte[20];
		public sbyte[] wk_move_blend_add_cnt = new sbyte[16];
		public sbyte[] wk_move_blend_add_time = new sbyte[16];
		public int[] wk_move_pos_z = new int[20];
		public int[] wk_move_zspd = new int[20];
		/// <summary>
		/// A three-level jagged array with 16 outer slots; each deeper level is null until built.
		/// </summary>
		public sbyte[][][] move_efe_para = new sbyte[16][][];
		public sbyte[][] wk_move_efe_para = new sbyte[20][];
		public sbyte[][][] move_snd_para = new sbyte[16][][];
		public sbyte[][] wk_move_snd_para = new sbyte[20][];
		/// <summary>
		/// move_fset_para, move_hset_para and move_cmd_para are four levels deep, so three nested
		/// levels must be allocated before an element can be read; their wk_move_ counterparts are
		/// one level shallower with 20 outer slots.
		/// </summary>
		public short[][][][] move_fset_para = new short[16][][][];
		public short[][][] wk_move_fset_para = new short[20][][];
		public short[][][][] move_hset_para = new short[16][][][];
		public short[][][] wk_move_hset_para = new short[20][][];
		public short[][][][] move_cmd_para = new short[16][][][];
		public short[][][] wk_move_cmd_para = new short[20][][];
		public short[][] move_ptn_num = new short[16][];
		public short[] wk_move_ptn_num = new short[20];
		/// <summary>
		/// The four scr_btl_wait arrays have four slots each.
		/// </summary>
		public short[] scr_btl_wait = new short[4];
		public short[] scr_btl_wait_chr = new short[4];
		public int[] scr_btl_wait_dat = new int[4];
		public int[] scr_btl_wait_label = new int[4];
		/// <summary>
		/// 450 string slots, all null until assigned.
		/// </summary>
		public string[] menu_one_page_data = new string[450];
		public string[,] btl_stat_draw_str = new string[12, 20];
		/// <summary>
		/// kakoi_num has five slots and menu_move_time nine.
		/// </summary>
		public int[] kakoi_num = new int[5];
		public int[] menu_move_time = new int[9];
		public sbyte[] area_emy_idx_tbl = new sbyte[6];
		/// <summary>
		/// makFlgIdx has 180 slots and makWorpIdx 120, matching the gchr_ and worp_ groups;
		/// makMstIdx has ten, makObjIdx 60, makMedalIdx one and makParDat 64.
		/// </summary>
		public int[] makFlgIdx = new int[180];
		public int[] makWorpIdx = new int[120];
		public int[] makMstIdx = new int[10];
		public int[] makObjIdx = new int[60];
		public int[] makMedalIdx = new int[1];
		public int[] makParDat = new int[64];
		/// <summary>
		/// 129950 sbyte slots, the second largest allocation after any_buff.
		/// </summary>
		public sbyte[] scr_data = new sbyte[129950];
		public int[] scr_label = new int[200];
		/// <summary>
		/// scr_hensu, mem_hensu, mem_hensu_q and mem_hensu_btl all hold 3000 shorts, and the four
		/// flag arrays all hold 2000 sbytes, so a full-length Array.Copy between two arrays of the
		/// same kind fits exactly.
		/// </summary>
		public short[] scr_hensu = new short[3000];
		public short[] mem_hensu = new short[3000];
		public sbyte[] scr_flg = new sbyte[2000];
		public sbyte[] mem_flg = new sbyte[2000];
		public short[] mem_hensu_q = new short[3000];
		public sbyte[] mem_flg_q = new sbyte[2000];
		public short[] mem_hensu_btl = new short[3000];
		public sbyte[] mem_flg_btl = new sbyte[2000];
		/// <summary>
		/// scr_msg, bk_scr_msg and bk_a_msg have three slots, matching the three entries of a_msg;
		/// their entries start null.
		/// </summary>
		public string[] scr_msg = new string[3];
		public string[] bk_scr_msg = new string[3];
		public string[] bk_a_msg = new string[3];
		public int[] ret_idx = new int[8];
		/// <summary>
		/// Four outer slots with null inner short arrays.
		/// </summary>
		public short[][] uin_posi = new short[4][];
		public string[] rnd_msg_tmp = new string[4];
		/// <summary>
		/// Three distinct, empty StringBuilder objects are created, so Append works on each entry
		/// at once, and the array length is fixed at three by this initializer list.
		/// </summary>
		public StringBuilder[] a_msg = new StringBuilder[]
		{
			new StringBuilder(),
			new StringBuilder(),
			new StringBuilder()
		};
		public short[] tokkou_exec_idx = new short[6];
		public sbyte[] opt_sound_chg_flg = new sbyte[3];
		/// <summary>
		/// Every map_top_obj_ array has 400 slots.
		/// </summary>
		public sbyte[] map_top_obj_use = new sbyte[400];
		public int[] map_top_obj_x = new int[400];
		public int[] map_top_obj_y = new int[400];
		public int[] map_top_obj_ptn = new int[400];
		public int[] map_top_obj_spdx = new int[400];
		public int[] map_top_obj_spdy = new int[400];
		public int[] map_top_obj_time = new int[400];
		public short[] map_top_obj_alpha = new short[400];
		public short[] map_top_obj_work = new short[400];
		/// <summary>
		/// The kotei_flo_ arrays share 16 slots.
		/// </summary>
		public short[] kotei_flo_num = new short[16];
		public short[] kotei_flo_x = new short[16];
		public short[] kotei_flo_y = new short[16];
		public short[] kotei_flo_sx = new short[16];
		public short[] kotei_flo_sy = new short[16];
		/// <summary>
		/// The top_draw_ arrays each have two slots.
		/// </summary>
		public int[] top_draw_idx = new int[2];
		public int[] top_draw_x = new int[2];
		public int[] top_draw_y = new int[2];
		public short[] top_draw_pat = new short[2];
		public int[] top_draw_alpha = new int[2];
		public int[] top_draw_rgb_alpha = new int[2];
		public int[] top_draw_kage = new int[2];
		public short[] top_draw_mode = new short[2];
		public short[] top_draw_img_mode = new short[2];
		/// <summary>
		/// 20 short slots, all zero initially.
		/// </summary>
		public short[] kakin_hensu = new short[20];
		public short[] keep_msg_game = new short[3];
		/// <summary>
		/// A 6 × 2 rectangular int table.
		/// </summary>
		public int[,] eat_keep_data = new int[6, 2];
		public short[] tbox_wep_param = new short[8];
		public int[] efe_pos = new int[3];
		public short[] mst_no_keep_tbl = new short[6];
		public int[] sel_window_enable_tbl = new int[5];
		/// <summary>
		/// map_data, map_data_put, map_atr_cnt and map_dat_height all have 256 outer slots whose
		/// rows are null until assigned.
		/// </summary>
		public int[][] map_data = new int[256][];
		public int[][] map_data_put = new int[256][];
		public sbyte[][] map_atr_cnt = new sbyte[256][];
		public sbyte[][] map_dat_height = new sbyte[256][];
		/// <summary>
		/// ply_pos_buf and bk_ply_pos_buf each have 12 outer slots; an Array.Copy of one outer
		/// array into the other copies only row references, so both would then share the same rows.
		/// </summary>
		public short[][] ply_pos_buf = new short[12][];
		public short[][] bk_ply_pos_buf = new short[12][];
		public short[] ply_sub_jmp_pos = new short[6];

		/// <summary>
		/// Unlike the sbyte arrays, byte is unsigned, so each of the 20 slots holds 0..255; a value
		/// such as 200 fits here but not in an sbyte slot.
		/// </summary>
		public byte[] boost_num_tbl = new byte[20];
		/// <summary>
		/// Every efe_buff_ array has 100 slots; the two Vector3 arrays start with (0, 0, 0)
		/// entries.
		/// </summary>
		public short[] efe_buff_data_efe_no = new short[100];
		public short[] efe_buff_data_efe_file_no = new short[100];
		public sbyte[] efe_buff_data_wait_cnt = new sbyte[100];
		public sbyte[] efe_buff_data_end_flg = new sbyte[100];
		public sbyte[] efe_buff_data_efe_ani_end_idx = new sbyte[100];
		public sbyte[] efe_buff_data_mode = new sbyte[100];
		public short[] efe_buff_data_mk_wait = new short[100];
		public Vector3[] efe_buff_hatudou_pos = new Vector3[100];
		public Vector3[] efe_buff_target_pos = new Vector3[100];

		/// <summary>
		/// 100 short slots, all zero.
		/// </summary>
		public short[] tefe_lock_tbl = new short[100];

		/// <summary>
		/// 30 outer slots with null inner arrays; top_msg below also has 30 slots, with null
		/// strings.
		/// </summary>
		public short[][] top_msg_tbl = new short[30][];

		public string[] top_msg = new string[30];

		/// <summary>
		/// Ten int slots, all zero initially.
		/// </summary>
		public int[] msg_num = new int[10];

		/// <summary>
		/// The msg_if_jmp_ arrays each have two slots; msg_if_jmp_lavel_adr is short while the
		/// others are int.
		/// </summary>
		public int[] msg_if_jmp_map = new int[2];

		public int[] msg_if_jmp_lavel = new int[2];

		public int[] msg_if_jmp_x = new int[2];

		public int[] msg_if_jmp_y = new int[2];

		public int[] msg_if_jmp_muki = new int[2];

		public short[] msg_if_jmp_lavel_adr = new short[2];

		/// <summary>
		/// Three slots, matching scr_msg.
		/// </summary>
		public int[] scr_msg_cnt = new int[3];

		/// <summary>
		/// code_put_work and code_put_work_str both have ten slots; the string entries start null.
		/// </summary>
		public int[] code_put_work = new int[10];

		public string[] code_put_work_str = new string[10];

		/// <summary>
		/// Four flags, all false.
		/// </summary>
		public bool[] tenparasansa_flg = new bool[4];
		/// <summary>
		/// The body is empty: the field initializers above have already run when it executes. C#
		/// runs initializers in textual order within one part, but leaves their order across the
		/// parts of a partial class unspecified, so no initializer here should read fields from
		/// another part.
		/// </summary>
		public GameLib() {
		}
	}
}
