/*
 * Packs and unpacks multi-word numbers and bit flags in the script arrays, picks the map music,
 * resets and spawns field characters from their setup values, and draws character sprites.
 * gchr_init clears character state and calls the other init routines, and gchr_Chara fills one of
 * 180 slots. For the player, gchr_Chara both reads and writes scr_hensu entries for position and
 * direction, so a later continue restores the saved point. top_draw_chr_req queues up to two
 * sprites, each with the trans_mode current at request time, and top_draw_chr_disp draws them
 * later and then resets trans_mode to 0. The draw methods set the shared sprite flip flag before
 * drawing and clear it afterwards.
 */
using UnityEngine;

public partial class gameSystem  {
	/// <summary>
	/// Joins three 16-bit words into a 48-bit value, with idx as the low word and idx3 as the high
	/// word, and returns it minus chk, so the sign gives the comparison. The &amp; 65535 masks stop
	/// a negative short from sign-extending: short -1 counts as 65535. Example: words 1, 0, 0 with
	/// chk 2 give -1.
	/// </summary>
	private long sint_cmp2(GameLib app, short[] sdat, 
		int idx, 
		int idx2, 
		int idx3, 
		long chk)
	{
		long a;
		a = (long)((sdat[idx]) & 65535) | (((long)((sdat[idx2]) & 65535)) << 16) | (((long)((sdat[idx3]) & 65535)) << 32);
		a -= chk;
		return a;
	}
	/// <summary>
	/// Two-word form, with idx as the low word and idx2 as the high word. If the high word has its
	/// top bit set, the int is already negative before chk is subtracted, and the subtraction can
	/// wrap.
	/// </summary>
	private int sint_cmp2(GameLib app, short[] sdat,
		int idx,
		int idx2,
		int chk)
	{
		int a;
		a = ((sdat[idx]) & 0xffff) | (((sdat[idx2]) & 0xffff) << 16);
		a -= chk;
		return a;
	}
	/// <summary>
	/// Reads siz bytes little-endian from idx. The loop starts at the highest byte and shifts left
	/// 8 bits each step. Example: bytes 0x34, 0x12 with siz 2 give 0x1234. A siz of 0 returns 0,
	/// and a siz above 4 shifts the earliest bytes out of the int.
	/// </summary>
	private int bdat_get(GameLib app, sbyte[] bdat, int idx, int siz)
	{
		int a;
		int nRet;
		nRet = 0;
		for (a = siz - 1; a >= 0; a--) {
			nRet <<= 8;
			nRet |= bdat[idx + a] & 255;
		}
		return nRet;
	}
	/// <summary>
	/// Inverse of bdat_get: writes the low byte first. dat &gt;&gt;= 8 is an arithmetic shift, so a
	/// negative dat fills the upper bytes with 0xFF. Example: 0x1234 with siz 2 writes 0x34, 0x12.
	/// </summary>
	private void bdat_set(GameLib app, sbyte[] bdat, int idx, int dat, int siz)
	{
		for (int a = 0; a < siz; a++) {
			bdat[idx] = (sbyte)(dat & 255);
			idx++;
			dat >>= 8;
		}
	}
	/// <summary>
	/// Bit num is counted from scr_flg[idx]. The byte is num / 8 and the bit is num % 8. Example:
	/// num 10 goes to byte idx + 1 with mask 4. A nonzero bit sets the flag and zero clears it.
	/// </summary>
	private void bflg_set(GameLib app, int idx, int num, int bit)
	{
		int a = num / 8;
		num %= 8;
		if (bit != 0) {
			app.scr_flg[idx + a] |= (sbyte)(1 << num);
		} else {
			app.scr_flg[idx + a] &= (sbyte)~(1 << num);
		}
	}
	/// <summary>
	/// Same bit addressing as bflg_set; returns 1 if the bit is set, else 0.
	/// </summary>
	private int bflg_chk(GameLib app, int idx, int num)
	{
		int a = num / 8;
		num %= 8;
		if ( (app.scr_flg[idx + a] & (1 << num) ) != 0) {
			return 1;
		}
		return 0;
	}
	/// <summary>
	/// Same 48-bit join as sint_cmp2, over three consecutive words from idx. Using + instead of |
	/// gives the same result because the masked fields do not overlap.
	/// </summary>
	private long slong_get(GameLib app, short[] sdat, int idx)
	{
		long c;
		long[] a = new long[ 3 ];
		a[0] = sdat[idx];
		a[1] = sdat[idx + 1];
		a[2] = sdat[idx + 2];
		c = ((a[0] & 65535L) + ((a[1] & 65535L) << 16) + ((a[2] & 65535L) << 32));
		return c;
	}
	/// <summary>
	/// Stores only the low 48 bits; anything above bit 47 is dropped.
	/// </summary>
	private void slong_set(GameLib app, short[] sdat, int idx, long dat)
	{
		sdat[idx] = (short)(dat & 65535L);
		sdat[idx + 1] = (short)((dat >> 16) & 65535L);
		sdat[idx + 2] = (short)((dat >> 32) & 65535L);
	}
	/// <summary>
	/// Reads, adds and writes back the 48-bit value. Carries past 48 bits are lost, and negative
	/// results wrap. Example: 0 plus -1 stores 0xFFFF in all three words, which reads back as 2^48
	/// - 1.
	/// </summary>
	private void slong_add(GameLib app, short[] sdat, int idx, int add)
	{
		long c;
		long[] a = new long[ 3 ];
		a[0] = sdat[idx];
		a[1] = sdat[idx + 1];
		a[2] = sdat[idx + 2];
		c = ((a[0] & 65535L) + ((a[1] & 65535L) << 16) + ((a[2] & 65535L) << 32));
		c += add;
		sdat[idx] = (short)(c & 65535L);
		sdat[idx + 1] = (short)((c >> 16) & 65535L);
		sdat[idx + 2] = (short)((c >> 32) & 65535L);
	}
	private void vib_time_set(GameLib app, int time)
	{
		// Vibration happens only when sys_save[3] is nonzero and time is not 99; the time value is
		// otherwise not used here.
		if (app.sys_save[3] != 0) {
			if (time != 99) {
				vib_set();
			}
		}
	}
	private int warp_use_chk(GameLib app, int chr)
	{
		int use = 0;
		return use;
	}
	private int all_warp_use_chk(GameLib app)
	{
		int use = 0;
		return use;
	}
	/// <summary>
	/// scr_hensu[88] is a one-shot request. A negative value means none, so the track comes from
	/// map state. 99 stops the music, and any other value is requested as a track. The value is
	/// then set back to -1 so the request is used once.
	/// </summary>
	private void map_bgm_req_set(GameLib app)
	{
		if (app.scr_hensu[88] < 0) {
			
			// Order of priority: scr_flg[75], then map 6 with flag 494 equal to 1, then map 0
			// (choosing by air_ship_ofy), then the table.
			if (app.scr_flg[75] != 0) {
				bgm_req(app, 1);
			} else if (app.scr_hensu[299] == 6 && app.scr_flg[494] == 1) {
				bgm_req(app, 1);
			} else if (app.scr_hensu[299] == 0) {
				if (app.air_ship_ofy > 0) {
					bgm_req(app, 9);
				} else {
					bgm_req(app, 0);
				}
			} else {
				// The table is indexed by map number minus 1, so map 1 reads entry 0. Map 0 is
				// handled above.
				bgm_req(app, map_bgm_tbl[app.scr_hensu[299] - 1]);
			}
		} else {
			if (app.scr_hensu[88] == 99) {
				bgm_stop(app);
			} else {
				bgm_req(app, app.scr_hensu[88]);
			}
			app.scr_hensu[88] = -1;
		}
	}
	private void gchr_init(GameLib app)
	{
		int a;
		int up;
		int uv;
		sbyte b;
		app.mag_atk_cnt = 0;
		app.ply_atr_now_eve = -1;
		app.quick_save_flg = 0;
		app.movKey = app.magTrg = b = 0;
		app.scr_flg[KEY_DIR_3] = 0;
		app.iniMesFlg = 0;
		app.selSys = app.selMnu = app.selItm = 0;
		app.cptDrw = 0;
		app.mnuFlg = 0;
		// 180 is the same slot count that gchr_Chara rejects at and above.
		for (a = 0; a < 180; a++) {
			app.gchr_flg[a] = 0;
			app.gchr_flg2[a] = 0;
		}
		for (a = 0; a < 4; a++) {
			app.map_item_max_keep_tbl[a][0] = 0;
			app.map_item_max_keep_tbl[a][1] = 0;
		}
		for (a = 0; a < KEY_DIR_20; a++) {
			app.tbox_map_idx_tbl[a] = 0;
		}
		app.pshChr = -1;
		app.player_walk_end_flg = 0;
		app.eveChrCnt = 0;
		app.tboxIdx = app.map_tbox_idx = -1;
		app.mov_vec = app.mov_joy_old = 0;
		move_chr_init(app);
		for (a = 0; a < KEY_ALL_WORK_IDX; a++) {
			app.worp_flg[a] = 0;
		}
		app.worp_chr_idx = -1;
		app.worp_snd_flg = 0;
		// 180 is one past the last slot. gchr_Chara lowers these only when it finds a smaller
		// matching slot, so after spawning they hold the lowest such slot, or 180 if there is
		// none.
		app.mst_chr_idx = app.obj_chr_idx = 180;
		app.scr_hensu[84] = -1;
		fukidasi_ctrl( app, -1 );
		for (a = 0;a < 8;a++) {
			app.mimic_idx_tbl[a] = -1;
		}
		kakoi_init(app);
		kotei_flo_init(app);
		ship_btn_ctrl_init(app);
		app.jidou_muki = -1;
		app.heal_auto_pha = 0;
		eat_data_init(app);
		app.tbox_wep_param[0] = 0;
		app.ply_next_move_not_cnt = 0;
		app.efe_end_next_pha = 0;
	}
	/// <summary>
	/// Builds slot num from its map setup values. Later branches then override the generic setup
	/// for the player, fixed slots, chests, warp/marker types, NPCs and some move types.
	/// </summary>
	private void gchr_Chara(GameLib app,
		int num,
		short x,
		short y,
		sbyte image_num,
		sbyte muki,
		sbyte char_type,
		sbyte move_type,
		short char_hp,
		short char_str,
		short char_def1,
		short char_def2,
		short char_spd,
		sbyte char_think,
		sbyte char_dam,
		sbyte char_alp,
		short char_eve,
		sbyte char_ang)
	{
		int up, uv, a, uaa, b, c;
		int[] e = new int[]{5, 3, 3};
		short d, f, uab;
		int uac, uad;
		// Rows are picked by char_think - 1 and OR'd into gchr_flg and gchr_flg2. Example:
		// char_think 4 adds 128 and 8. A char_think of 0 adds nothing.
		int[][] g = new int[][]{
			//  FLG1, FLG2
			new int[]{USER_KEY_BUTTON_MAX, 0}, // CHR_THINK_NC
			new int[]{SYS_KEY_BUTTON_ON, 0}, // CHR_THINK_UD
			new int[]{128, 0}, // CHR_THINK_LR
			new int[]{128, 8}, // CHR_THINK_RD
			new int[]{192, 8}, // CHR_THINK_LD
			new int[]{2097152, 0}, // CHR_THINK_DAM_PLY
			new int[]{4194304, 0}  // CHR_THINK_DAM_CHR
		};
		// Slots outside the array range are ignored.
		if (num >= 180) {
			return;
		}
		// Coordinates are scaled by 60 inside a short, so 3 becomes 180. Large inputs overflow the
		// short.
		x *= 60;
		y *= 60;
		// For a player with a pending warp, the map position is saved to scr_hensu 1111/1112 and
		// the direction to 316. The warp position replaces them when worpPosX >= 0. worpFlg is
		// cleared so the warp is applied once.
		if (num == app.plyIdx && app.worpFlg != 0) {
			app.scr_hensu[1111] = x;
			app.scr_hensu[1112] = y;
			app.scr_hensu[316] = muki;
			if (app.worpPosX >= 0) {
				x = (short)app.worpPosX;
				y = (short)app.worpPosY;
				muki = (sbyte)app.worpMuki;
			}
			if (app.worpFlg == 2) {
				app.worpWalk = 0;
				app.quick_save_flg = 2;
			}
			app.worpFlg = 0;
		}
		app.gchr_spc[num] = -1;
		// Type 5 stores move_type in gchr_spc; every other slot gets -1. Move types 5 and 6 become
		// type 4 with move 1, so they later take the NPC branch.
		if (char_type == 5) {
			app.gchr_spc[num] = move_type;
			switch (move_type) {
				case 5:
				case 6:
				char_type = 4;
				move_type = 1;
				break;
			}
		}
		app.gchr_eve[num] = (sbyte)char_eve;
		app.gchr_flg[num] = app.gchr_flg[num] | 1;
		app.gchr_image_num[num] = image_num;
		app.gchr_ofs_x[num] = 0;
		app.gchr_ofs_y[num] = 0;
		// char_def2 and char_spd have two uses. Above 100, they become a stored offset of value -
		// 100; otherwise they are added to the position. Example: 105 gives ofs 5, while 20 gives
		// x + 20.
		if (char_def2 > 100) {
			app.gchr_ofs_x[num] = (sbyte)(char_def2 - 100);
		} else {
			x = (short)(x + char_def2);
		}
		if (char_spd > 100) {
			app.gchr_ofs_y[num] = (sbyte)(char_spd - 100);
		} else {
			y = (short)(y + char_spd);
		}
		// d and f keep the spawn point, because the player branch may replace it before it is
		// written back.
		app.gchr_make_x[num] = d = x;
		app.gchr_make_y[num] = f = y;
		int h;
		sbyte i;
		app.gchr_move_muki[num] = app.gchr_muki[num] = app.gchr_make_muki[num] = i = muki;
		app.gchr_move_type[num] = move_type;
		app.gchr_ang[num] = app.gchr_make_ang[num] = i = char_ang;
		app.gchr_ptn_cnt[num] = 0;
		app.gchr_think_cnt[num] = 0;
		app.gchr_act_cnt[num] = app.gchr_stp_cnt[num] = app.gchr_muki_chg[num] = i = 0;
		app.gchr_old_x[num] = app.gchr_object_x[num] = app.gchr_x[num] = x;
		app.gchr_old_y[num] = app.gchr_object_y[num] = app.gchr_y[num] = y;
		app.gchr_char_type[num] = char_type;
		app.gchr_atr_type[num] = 1;
		app.gchr_atr_size_x[num] = char_str * 60;
		app.gchr_atr_size_y[num] = char_def1 * 60;
		if (char_think != 0) {
			app.gchr_flg[num] = app.gchr_flg[num] | g[char_think - 1][0];
			app.gchr_flg2[num] = (short)(app.gchr_flg2[num] | g[char_think - 1][1]);
		}
		// The alpha byte is read unsigned. Above 100 sets flag 1073741824 and subtracts 100. Then
		// values of 0 or less, or above 100, become 100, and 1 becomes 0. Example: 101 becomes 1,
		// then 0, with the flag set.
		if (char_alp != 0) {
			h = char_alp & 255;
			if ( (h) > 100) {
				char_alp = (sbyte)(h - 100);
				app.gchr_flg[num] = app.gchr_flg[num] | 1073741824;
			}
		}
		if ( (char_alp <= 0) || (char_alp > 100) ) {
			char_alp = 100;
		} else if (char_alp == 1) {
			char_alp = 0;
		}
		app.gchr_alpha[num] = (sbyte)char_alp;
		// HP is scaled by 10; the player is overridden to 1 below.
		app.gchr_hp[num] = app.gchr_hp_max[num] = (short)(char_hp * 10);
		app.gchr_spd[num] = KEY_DIR_0;
		app.gchr_bas_spd[num] = 8;
		app.gchr_make_z[num] = app.gchr_old_z[num] = app.gchr_object_z[num] = app.gchr_z[num] = app.gchr_bef_z[num] = 0;
		app.gchr_add_pru[num] = 0;
		app.gchr_rot_add[num] = app.gchr_add_pru_cnt[num] = app.gchr_rot_add_frame[num] = i = 0;
		app.gchr_talk_flg[num] = -1;
		app.gchr_ang_idx[num] = 0;
		app.gchr_blend_add_cnt[num] = 0;
		if (num == app.plyIdx) {
			app.con_mst_flg = 0;
			// On continue, position comes from scr_hensu 294/295, the spawn point from 296/297,
			// and the direction from 1110. The angle is cleared and the continue flag is consumed.
			if (app.continue_flg != 0) {
				app.gchr_old_x[num] = app.gchr_object_x[num] = app.gchr_x[num] = x = app.scr_hensu[294];
				app.gchr_old_y[num] = app.gchr_object_y[num] = app.gchr_y[num] = y = app.scr_hensu[295];
				d = app.scr_hensu[296];
				f = app.scr_hensu[297];
				app.gchr_make_muki[num] = app.gchr_muki[num] = app.gchr_move_muki[num] = muki = (sbyte)app.scr_hensu[1110];
				app.gchr_make_ang[num] = app.gchr_ang[num] = char_ang = 0;
				app.con_mst_flg = 1;
				app.continue_flg = 0;
				app.quick_save_cansel = 0;
				app.ply_old_x = x;
				app.ply_old_y = y;
			} else if (app.worpWalk != 0) {
				// An even muki moves along x by (muki - 1) steps; an odd muki moves along y by (2
				// - muki) steps. Each step is worpWalk / 4 * 60. Example: muki 2 with worpWalk 8
				// gives x + 120, and muki 3 gives y - 120. A worpWalk below 4 gives no shift.
				if ((muki & 1) == 0) {
					x = (short)(x + (short)( (muki - 1) * (app.worpWalk / 4) * 60));
					app.gchr_old_x[num] = app.gchr_object_x[num] = app.gchr_x[num] = x;
				} else {
					y = (short)(y + ( (2 - muki) * (app.worpWalk / 4) * 60));
					app.gchr_old_y[num] = app.gchr_object_y[num] = app.gchr_y[num] = y;
				}
			}
			if (app.scr_hensu[299] == 0) {
				app.scr_hensu[251] = app.gchr_x[app.plyIdx];
				app.scr_hensu[252] = app.gchr_y[app.plyIdx];
			}
			app.gchr_hp[num] = app.gchr_hp_max[num] = 1;
			// Writes the final position, spawn point and direction back, so a later continue
			// restores them.
			app.scr_hensu[294] = x;
			app.scr_hensu[295] = y;
			app.scr_hensu[296] = app.gchr_make_x[app.plyIdx] = d;
			app.scr_hensu[297] = app.gchr_make_y[app.plyIdx] = f;
			app.scr_hensu[1110] = muki;
			chara_worp(app, app.gchr_object_x[app.plyIdx], 
				app.gchr_object_y[app.plyIdx], 
				app.gchr_muki[app.plyIdx]);
			app.gchr_flg[num] = app.gchr_flg[num] | 24576;
			app.gchr_atr_type[num] = 1;
			app.scr_hensu[92] = app.gchr_muki[app.plyIdx];
			gctrl_play_make(app, num);
		} else if ( (num == 1) && (image_num == 108) ) {
			app.gchr_make_x[num] = app.gchr_old_x[num] = app.gchr_object_x[num] = app.gchr_x[num] = d = app.scr_hensu[253];
			app.gchr_make_y[num] = app.gchr_old_y[num] = app.gchr_object_y[num] = app.gchr_y[num] = f = app.scr_hensu[254];
			app.gchr_make_muki[num] = app.gchr_muki[num] = app.gchr_move_muki[num] = muki = app.scr_flg[KEY_DIR_27];
			app.gchr_make_ang[num] = app.gchr_ang[num] = char_ang = 0;
			app.gchr_flg[num] = app.gchr_flg[num] | USER_KEY_BUTTON_MAX;
		} else if ( (num == 2) && (image_num == 109) ) {
			app.gchr_make_x[num] = app.gchr_old_x[num] = app.gchr_object_x[num] = app.gchr_x[num] = d = app.scr_hensu[93];
			app.gchr_make_y[num] = app.gchr_old_y[num] = app.gchr_object_y[num] = app.gchr_y[num] = f = app.scr_hensu[94];
			app.gchr_make_muki[num] = app.gchr_muki[num] = app.gchr_move_muki[num] = muki = app.scr_flg[KEY_DIR_28];
			app.gchr_make_ang[num] = app.gchr_ang[num] = char_ang = 0;
		} else if ( (image_num == KEY_DIR_MAX) || (image_num == 58) ) {	//chr "TREASURE CHEST 1(closed) / 2(closed)
			// The first chest spawned sets tboxIdx. A chest's number is its slot offset from that
			// chest plus get_map_item_num. Example: first chest slot 40, num 42 and a = 5 give b =
			// 7, which checks bit 8 of the map's two-word field. An opened chest gets mini-map
			// mark -1, a closed one gets 3.
			if (app.tboxIdx == -1) {
				app.tboxIdx = num;
			}
			a = get_map_item_num(app, app.scr_hensu[299], app.scr_hensu[300]);
			b = num - app.tboxIdx + a;
			c = get_map_item_cnt(app, app.scr_hensu[299], app.scr_hensu[300]);
			if ( (b < KEY_DIR_20) && ( (num - app.tboxIdx) < c) &&
				sint_bit_get(app, app.scr_hensu, 319 + (app.scr_hensu[299] * 2), 2, b + 1) != 0) {
				tbx_open_set(app, num);
				mini_map_point_set(app, x, y, app.gchr_atr_size_x[num], app.gchr_atr_size_y[num], -1);
			} else {
				mini_map_point_set(app, x, y, app.gchr_atr_size_x[num], app.gchr_atr_size_y[num], 3);
			}
			map_item_max_add(app, char_dam - 1, b);
		} else if (char_type == 12) {
			mini_map_point_set(app, app.gchr_x[num], app.gchr_y[num], 
				app.gchr_atr_size_x[num], app.gchr_atr_size_y[num], 2);
		} else if (char_type == 13) {
			// Move 0 records the warp slot. Moves 1 and 2 track the lowest slot. Moves 0–2 turn
			// into type 2 with move 1 and flag 16. Move 3 keeps only gchr_flg2 = 2.
			app.gchr_flg2[num] = 2;
			switch (move_type) {
			case 0:
				app.worp_chr_idx = num;
				app.gchr_flg[num] = app.gchr_flg[num] | 16;
				app.gchr_char_type[num] = 2;
				app.gchr_move_type[num] = 1;
				break;
			case 1:
				if (app.mst_chr_idx > num) {
					app.mst_chr_idx = num;
				}
				app.gchr_flg[num] = app.gchr_flg[num] | 16;
				app.gchr_char_type[num] = 2;
				app.gchr_move_type[num] = 1;
				break;
			case 2:
				if (app.obj_chr_idx > num) {
					app.obj_chr_idx = num;
				}
				app.gchr_flg[num] = app.gchr_flg[num] | 16;
				app.gchr_char_type[num] = 2;
				app.gchr_move_type[num] = 1;
				break;
			case 3:
				break;
			}
		} else if (char_type == 4) {	//NPC
			sp_chr_req(app, num);
		} else if (move_type == 5) {
			mov_flor_init(app, num);
		} else if ( (move_type >= 10) && (move_type <= 13) ) {
			app.gchr_hp[num] = 1;
			app.gchr_bas_spd[num] = app.gchr_spd[num] = (short)(KEY_DIR_3 - 9);
		}
		// Runs for every accepted slot, at its final position.
		gchr_hig_get(app, num, app.gchr_x[num], app.gchr_y[num]);
	}
	/// <summary>
	/// The table pairs closed and open images and ends at -1. An image not in the table leaves c at
	/// 0, so the image becomes 0. Flag 536870912 is set either way.
	/// </summary>
	private void tbx_open_set(GameLib app, int num)
	{
		sbyte[][] a = new sbyte[][]{ new sbyte[]{KEY_DIR_MAX, 57}, new sbyte[]{58, 59}, new sbyte[]{-1, 0}};
		int b = 0;
		sbyte c = 0;
		for (;a[b][0] != -1; b++) {
			if (app.gchr_image_num[num] == a[b][0]) {
				c = a[b][1];
				break;
			}
		}
		app.gchr_image_num[num] = c;
		app.gchr_flg[num] = app.gchr_flg[num] | 536870912;
	}
	/// <summary>
	/// Joins scr_hensu[319 + map*2] (low) and the word after it (high) into 32 bits. Example:
	/// 0x0003 and 0x0001 give 0x00010003.
	/// </summary>
	private int tbx_bit_data_get(GameLib app, int mapNum)
	{
		int idx;
		int tmp;
		tmp = 0;
		for (idx = 1; idx >= 0; idx--) {
			tmp <<= 16;
			tmp |= ((app.scr_hensu[319 + idx + (mapNum * 2)]) & 65535);
		}
		return tmp;
	}
	private bool gchr_chk_life(GameLib app, int num)
	{
		if ( (app.gchr_flg[num] & KEY_DIR_5) == 1) {
			return true;
		}
		return false;
	}
	private void gchr_Reset(GameLib app, int num)
	{
		// set_hit_atr is called with false for the current object rectangle before the position
		// returns to its spawn values.
		set_hit_atr(app, app.gchr_object_x[num], app.gchr_object_y[num], app.gchr_atr_size_x[num], app.gchr_atr_size_y[num], false);
		app.gchr_old_x[num] = app.gchr_object_x[num] = app.gchr_x[num] = app.gchr_make_x[num];
		app.gchr_old_y[num] = app.gchr_object_y[num] = app.gchr_y[num] = app.gchr_make_y[num];
		app.gchr_muki[num] = app.gchr_move_muki[num] = app.gchr_make_muki[num];
		app.gchr_ang[num] = app.gchr_make_ang[num];
	}
	private void top_draw_chr_init(GameLib app)
	{
		// Must run before new requests, because top_draw_chr_req stops accepting entries at a
		// count of 2.
		app.top_draw_cnt = 0;
	}
	private void top_draw_chr_req(GameLib app,
	int idx,
	int x,
	int y,
	short pat,
	int alpha,
	int rgb_alpha,
	int kage,
	int img_mode)
	{
		int a;
		// Requests beyond two are dropped. trans_mode is captured now and restored at display
		// time.
		if (app.top_draw_cnt < 2) {
			a = app.top_draw_cnt;
			app.top_draw_idx[a] = idx;
			app.top_draw_x[a] = x;
			app.top_draw_y[a] = y;
			app.top_draw_pat[a] = pat;
			app.top_draw_alpha[a] = alpha;
			app.top_draw_rgb_alpha[a] = rgb_alpha;
			app.top_draw_kage[a] = kage;
			app.top_draw_mode[a] = app.trans_mode;
			app.top_draw_img_mode[a] = (short)img_mode;
			app.top_draw_cnt++;
		}
	}
	private void top_draw_chr_disp(GameLib app)
	{
		int a;
		// Entries with both alphas at 100 and image mode 0 use draw_chr; other mode-0 entries use
		// draw_chr_alpha. Both calls are wrapped in the half-scale flag. A nonzero image mode uses
		// draw_ptn_sub2 in both branches. The count is not cleared here.
		for (a = 0; a < app.top_draw_cnt; a++) {
			app.trans_mode = app.top_draw_mode[a];
			if ( (app.top_draw_alpha[a] == 100) && 
				(app.top_draw_rgb_alpha[a] == 100) ) {
				if (app.top_draw_img_mode[a] == 0) {
					chr_draw_scale_half_flg = 1;
					draw_chr(app, app.top_draw_idx[a], 
						app.top_draw_x[a], 
						app.top_draw_y[a], 
						app.top_draw_pat[a], 
						app.top_draw_kage[a], 
						0);
					chr_draw_scale_half_flg = 0;
				} else {
					draw_ptn_sub2(app, app.top_draw_pat[a], 
						app.top_draw_x[a], 
						app.top_draw_y[a], 
						100, 100, 0, 
						app.top_draw_alpha[a], app.top_draw_rgb_alpha[a], 
						0, 0, 0, 0, 0, 0);
				}
			} else {
				if (app.top_draw_img_mode[a] == 0) {
					chr_draw_scale_half_flg = 1;
					draw_chr_alpha(app, app.top_draw_idx[a], 
						app.top_draw_x[a], 
						app.top_draw_y[a], 
						app.top_draw_pat[a], 
						app.top_draw_alpha[a], app.top_draw_rgb_alpha[a], 
						app.top_draw_kage[a], 
						0);
					chr_draw_scale_half_flg = 0;
				} else {
					draw_ptn_sub2(app, app.top_draw_pat[a], 
						app.top_draw_x[a], 
						app.top_draw_y[a], 
						100, 100, 0, 
						app.top_draw_alpha[a], app.top_draw_rgb_alpha[a], 
						0, 0, 0, 0, 0, 0);
				}
			}
		}
		app.trans_mode = 0;
	}
	private void draw_chr_alpha(GameLib app,
	 int idx,
	 int x,
	 int y,
	 short pat,
	 int alpha,
	 int rgb_alpha,
	 int kage,
	 int kage_ofy)
	{
		int a, b, c, d;
		int[] rt = new int[ 4 ];
		int up, uv, uaa, uab;
		int rx, ry, rw, rh;
		int sc = 100;
		// chr_ptn holds 6 shorts per pattern. Entries 0–3 are passed to the drawer (2 is width, 3
		// is height), and entries 4 and 5 are subtracted from x and y.
		pat = (short)(pat * 6);
		b = chr_ptn[pat + 3];
		c = chr_ptn[pat + 4];
		d = chr_ptn[pat + 5];
		a = chr_ptn[pat + 2];
		rx = -screen_ofx;
		rw = app.scr_put_dot_size_x;
		// The horizontal visible range widens by half a screen on each side when zoom is active.
		if ( (layer_zoom[1] != 1) || (zoom_normal_flg != 0) ) {
			rx = -screen_ofx - (screen_width / 2);
			rw = app.scr_put_dot_size_x + (screen_width / 2);
		}
		// Culling uses coordinates before scr_ofs is added. A right edge beyond rw shrinks a, and
		// the method returns if nothing is left. A right edge at or left of rx returns.
		if ((x - c + a) > rw) {
			a = rw - (x - c);
			if (a <= 0) {
				return;
			}
		} else if ( (x - c + a) <= rx ) {
			return;
		}
		x += app.scr_ofs_x;
		y += app.scr_ofs_y;
		if (kage != 0) {
			// The shadow uses 70% of alpha, so alpha 50 gives 35.
			int al = (70 * alpha) / 100;
			draw_ptn_sub2(app, 115, x - c, y + KEY_DIR_17 + kage_ofy, 
				100, 100, 0, 
				al, 100, 
				0, 0, 0, 0, 0, 0);
		}
		if (app.trans_mode == 4) {
			shared_data.sprite_hanten_flg = 1;
		}
		int px = 0, py = 0;
		// The low two bits of trans_mode give a rotation of p * 90 around the half width and
		// height. Mode 4 has zero low bits, so it flips without rotating.
		int p = app.trans_mode & 3;
		if (p != 0) {
			a = chr_ptn[pat + 2];	//INDEX_W
			p = p * 90;
			px = a / 2;
			py = b / 2;
		}
		int r = 0;
		if (shared_data.alpha_mode == 1) {
			r = 4096;
		}
		if (chr_draw_scale_half_flg != 0) {
			// Scale is 100 unless the half-scale flag is set.
			sc = KEY_DIR_ANA_ALL;
		}
		SprReqSub(shared_data.all_img[idx],
			x - c, y - d,
		 	chr_ptn[pat],
		 	chr_ptn[pat + 1],
		 	chr_ptn[pat + 2],
		 	b,
		 	px,
		 	py,
		 	sc,sc,
		 	p, -1, r, alpha, rgb_alpha);
		// Cleared so the flip does not carry into the next draw.
		shared_data.sprite_hanten_flg = 0;
	}
	/// <summary>
	/// Uses the same culling as draw_chr_alpha, with a fixed shadow alpha of 70. Image type 1 uses
	/// IdrawImageNumCut and type 2 uses drawTex_cut. Other types draw only the shadow.
	/// </summary>
	private void draw_chr(GameLib app, int idx, int x, int y, short pat, int kage, int kage_ofy)
	{
		int a,b,c,d;
		int[] rt = new int[ 4 ];
		int f, g, h, i;
		int rx, ry, rw, rh;
		pat = (short)(pat * 6);
		b = chr_ptn[(int)(pat + 3)]; 
		c = chr_ptn[(int)(pat + 4)];
		d = chr_ptn[(int)(pat + 5)];
		a = chr_ptn[(int)(pat + 2)];
		rx = -screen_ofx;
		rw = app.scr_put_dot_size_x;
		if ( (layer_zoom[1] != 1) || (zoom_normal_flg != 0) ) {
			rx = -screen_ofx - (screen_width / 2);
			rw = app.scr_put_dot_size_x + (screen_width / 2);
		}
		if ((x - c + a) > rw) {
			a = rw - (x - c);
			if (a <= 0) {
				return;
			}
		} else if ( (x - c + a) <= rx ) {
			return;
		}
		x += app.scr_ofs_x;
		y += app.scr_ofs_y;
		if (kage != 0) {
			draw_ptn_sub2(app, 115, x - c, y + KEY_DIR_17 + kage_ofy, 
				100, 100, 0, 
				70, 100, 
				0, 0, 0, 0, 0, 0);
		}
		if (app.trans_mode == 4) {
			shared_data.sprite_hanten_flg = 1;
		}
		if (app.img_type_tbl[idx] == 1) {
			IdrawImageNumCut(idx, x - c, y - d,
				chr_ptn[(int)pat],
				chr_ptn[(int)(pat + 1)],
				chr_ptn[(int)(pat + 2)],
				b);
		} else if (app.img_type_tbl[idx] == 2) {
			f = x - c;
			g = y - d;
			rt[0] = chr_ptn[(int)pat];
			rt[1] = chr_ptn[(int)(pat + 1)];
			h = a;
			i = b;
			// h and i shrink by how far the top-left corner lies left of or above 0. Drawing
			// happens only when both stay positive. Example: f = -50 with width 40 gives h = -10,
			// so nothing is drawn.
			if (f < 0) {
				h += f;
				f = 0;
			}
			if (g < 0) {
				i += g;
				g = 0;
			}
			if (h > 0) {
				if (i > 0) {
					rt[2] = chr_ptn[(int)(pat + 2)];
					rt[3] = chr_ptn[(int)(pat + 3)];
					drawTex_cut(app, idx, x - c, y - d,
						0,
						0, 1, rt);
				}
			}
		}
		shared_data.sprite_hanten_flg = 0;
	}
	/// <summary>
	/// tbl has the same 6-entry layout as a chr_ptn row. Single-bit flg values map to trans_mode
	/// 1–7 and others map to 0. flg 8 also sets the flip flag for either image type.
	/// </summary>
	private void draw_chr_trans(GameLib app,
	 int idx,
	 int x,
	 int y,
	 short[] tbl,
	 int flg,
	 int alpha)
	{
		int a, b, c;
		int[] rt = new int[ 4 ];
		int rx, ry, rw, rh;
		a = tbl[3];
		b = tbl[4];
		c = tbl[5];
		if (flg == 8) {
			shared_data.sprite_hanten_flg = 1;
		}
		if (app.img_type_tbl[idx] == 1) {
			IdrawImageNumCut(idx, x - b, y - c,
				tbl[0],
				tbl[1],
				tbl[2],
				a);
		} else if (app.img_type_tbl[idx] == 2) {
			switch (flg) {
				case 1:
					app.trans_mode = 1;
					break;
				case 2:
					app.trans_mode = 2;
					break;
				case 4:
					app.trans_mode = 3;
					break;
				case 8:
					app.trans_mode = 4;
					break;
				case 16:
					app.trans_mode = 5;
					break;
				case 32:
					app.trans_mode = 6;
					break;
				case 64:
					app.trans_mode = 7;
					break;
				default:
					app.trans_mode = 0;
					break;
			}
			int e, f;
			int g = x - b;
			int h = y - c;
			rt[0] = tbl[0];
			rt[1] = tbl[1];
			int i = rt[2] = tbl[2];
			e = i;
			i = rt[3] = tbl[3];
			f = i;
			if (g < 0) {
				e += g;
				g = 0;
			}
			if (h < 0) {
				f += h;
				h = 0;
			}
			// Odd modes swap the clipped width and height before the visibility test. Example: a
			// 40×20 rectangle is tested as 20×40.
			if ( (app.trans_mode == 1) || (app.trans_mode == 3) || (app.trans_mode == 5) || (app.trans_mode == 7) ) {
				rt[2] = e;
				e = f;
				f = rt[2];
			}
			if (e > 0) {
				if (f > 0) {
					drawTex_cut(app, idx, x - b, y - c,
						alpha,
						0, 1, rt);
					// trans_mode goes back to 0 only when something was drawn; otherwise the
					// mapped value stays.
					app.trans_mode = 0;
				}
			}
		}
		shared_data.sprite_hanten_flg = 0;
	}
	/// <summary>
	/// Same as draw_chr_trans without flip, mode or alpha; types 1 and 2 are checked independently.
	/// </summary>
	private void draw_chr_tbl(GameLib app,
	 int idx,
	 int x,
	 int y,
	 short[] tbl)
	{
		int a, b, c;
		int[] rt = new int[ 4 ];
		int rx, ry, rw, rh;
		a = tbl[3];
		b = tbl[4];
		c = tbl[5];
		if (app.img_type_tbl[idx] == 1) {
			IdrawImageNumCut(idx, x - b, y - c,
				tbl[0],
				tbl[1],
				tbl[2],
				a);
		}
		if (app.img_type_tbl[idx] == 2) {
			int e, f;
			int g = x - b;
			int h = y - c;
			rt[0] = tbl[0];
			rt[1] = tbl[1];
			int i = rt[2] = tbl[2];
			e = i;
			i = rt[3] = tbl[3];
			f = i;
			if (g < 0) {
				e += g;
				g = 0;
			}
			if (h < 0) {
				f += h;
				h = 0;
			}
			if (e > 0) {
				if (f > 0) {
					drawTex_cut(app, idx, x - b, y - c,
						0,
						0, 1, rt);
				}
			}
		}
	}
}
