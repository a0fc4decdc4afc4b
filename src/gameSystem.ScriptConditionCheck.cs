using System;
using System.Text;
using UnityEngine;

public partial class gameSystem {

	/*** WORLDMAP POINT DRAW ***/
	void time_gold_draw(GameLib app,int x,int y){

		// Draws two stacked counters, each as a number followed by a label in colour 0xffb000 at
		// x+KEY_DIR_12. The value from kakin_hensu goes on the lower row at y+KEY_DIR_18, and
		// scr_hensu slot 308 goes on the upper row at y. The shadow colour is set to 0 once and
		// covers both rows.
		__setColor(app,0xffffff);
		setShadowColor(app,0);
		// In battle the shown figure adds btl_shouhi_agp_num to the stored amount. Only the
		// display changes here; the stored value is left as it is.
		if(app.battle_flg == false){
			draw_kazu_str_sub(app,sint_get(app,app.kakin_hensu,0),
						 1,x,y+KEY_DIR_18,1,8,KEY_DIR_7);
		}
		else{
			draw_kazu_str_sub(app,sint_get(app,app.kakin_hensu,0)+app.btl_shouhi_agp_num,
						 1,x,y+KEY_DIR_18,1,8,KEY_DIR_7);
		}
		__setColor(app,0xffb000);
		// The japan switch only picks a full-width label or a one-letter label; both are drawn at
		// the same position.
		if(japan){
			drawString_sub(app,"ＡＧ２Ｐ",x+KEY_DIR_12,y+KEY_DIR_18,8);
		}
		else{
			drawString_sub(app, "P", x + KEY_DIR_12, y + KEY_DIR_18,8);
		}
		__setColor(app,0xffffff);
		draw_kazu_str_sub(app,sint_get(app,app.scr_hensu,308),
						 1,x ,y,1,8,KEY_DIR_7);
		__setColor(app,0xffb000);
		if(japan){
			drawString_sub(app,"ＧＯＬＤ",x+KEY_DIR_12,y,8);
		}
		else{
			drawString_sub(app, "G", x + KEY_DIR_12, y,8);
		}
	}

	/*** ソウビチェック ***/
	void ijyou_soubi_chk(GameLib app){
		// Each of the 6 entries has three slots, and each slot has its own valid id range. Slot
		// 514+a takes ids from KEY_DIR_ANA_ALL up to 129, slot 522+a takes 130..189, and slot
		// 530+a takes 190..231. Negative values mean an empty slot and are left alone.
		for(int a = 0;a < 6;a ++){
			if(app.scr_hensu[514 + a] >= 0){
				// An out-of-range id is replaced by the copy saved by chr_soubi_keep if that copy
				// is in range, otherwise the slot is cleared to -1. Example: slot 522 holds 200
				// and keep_amr_tbl holds 140, so the slot is restored to 140; if the copy held
				// 100, the slot would become -1.
				if(app.scr_hensu[514 + a] < KEY_DIR_ANA_ALL || app.scr_hensu[514 + a] >= 130){
					if(app.keep_wep_tbl[a] < KEY_DIR_ANA_ALL || app.keep_wep_tbl[a] >= 130){
						app.scr_hensu[514 + a] = -1;
					}
					else{
						app.scr_hensu[514 + a] = app.keep_wep_tbl[a];
					}
				}
			}
			if(app.scr_hensu[522 + a] >= 0){
				if(app.scr_hensu[522 + a] < 130 || app.scr_hensu[522 + a] >= 190){
					if(app.keep_amr_tbl[a] < 130 || app.keep_amr_tbl[a] >= 190){
						app.scr_hensu[522 + a] = -1;
					}
					else{
						app.scr_hensu[522 + a] = app.keep_amr_tbl[a];
					}
				}
			}
			if(app.scr_hensu[530 + a] >= 0){
				if(app.scr_hensu[530 + a] < 190 || app.scr_hensu[530 + a] >= 232){
					if(app.keep_ace_tbl[a] < 190 || app.keep_ace_tbl[a] >= 232){
						app.scr_hensu[530 + a] = -1;
					}
					else{
						app.scr_hensu[530 + a] = app.keep_ace_tbl[a];
					}
				}
			}
		}
	}
	/// <summary>
	/// Snapshots all three slot groups for the 6 entries. Only values captured here can later be
	/// restored by ijyou_soubi_chk.
	/// </summary>
	void chr_soubi_keep(GameLib app){
		for(int a = 0;a < 6;a ++){
			app.keep_wep_tbl[a] = app.scr_hensu[514 + a];
			app.keep_amr_tbl[a] = app.scr_hensu[522 + a];
			app.keep_ace_tbl[a] = app.scr_hensu[530 + a];
		}
	}

	/// <summary>
	/// mode picks which scr_hensu columns to read for entry chr. The columns of each group sit 8
	/// indexes apart (394, 402, 410, 418). Modes 6 and 8 read each value through sint_get2 from a
	/// pair of slots and are capped at 99999. Every other mode is capped at 9999, and a mode
	/// outside 0..9 returns 0.
	/// </summary>
	int chr_para_get(GameLib app, int chr, int mode){
		int num = 0;

		if(mode == 6){
			num = sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr);
		}
		else if(mode == 8){
			num = sint_get2(app, app.scr_hensu, 402 + chr, 1123 + chr) +
				  sint_get2(app, app.scr_hensu, 546 + chr, 1131 + chr) +
				  sint_get2(app, app.scr_hensu, 722 + chr, 1139 + chr);
		}
		else if(mode == 7){
			num = app.scr_hensu[410 + chr];
		}
		else if(mode == 9){
			num = app.scr_hensu[418 + chr] +
				  app.scr_hensu[554 + chr] +
				  app.scr_hensu[730 + chr];
		}
		else if(mode == 0 || mode == 2){
			num = app.scr_hensu[474 + chr] +
				  app.scr_hensu[562 + chr] +
				  app.scr_hensu[936 + chr];
			// Only mode 0 adds the table bonus, and only when the slot holds a value of at least
			// KEY_DIR_ANA_ALL, so an empty slot (-1) adds nothing. Example: base columns 100+20+5
			// with slot 514 holding KEY_DIR_ANA_ALL+3 gives 125 + wep_str_tbl[3]. Mode 2 returns
			// the same sum without the bonus.
			if(mode == 0 && app.scr_hensu[514 + chr] >= KEY_DIR_ANA_ALL){
				num += wep_str_tbl[app.scr_hensu[514 + chr] - KEY_DIR_ANA_ALL];
			}
		}
		else if(mode == 1 || mode == 3){
			num = app.scr_hensu[490 + chr] +
				  app.scr_hensu[570 + chr] +
				  app.scr_hensu[944 + chr];
			// Same pattern as mode 0: the amr_def_tbl bonus applies only in mode 1, indexed by the
			// slot value minus 130.
			if(mode == 1 && app.scr_hensu[522 + chr] >= 130){
				num += amr_def_tbl[app.scr_hensu[522 + chr] - 130];
			}
		}
		else if(mode == 4){
			num = app.scr_hensu[498 + chr] +
				  app.scr_hensu[586 + chr] +
				  app.scr_hensu[960 + chr];
		}
		else if(mode == 5){
			num = app.scr_hensu[506 + chr] +
				  app.scr_hensu[578 + chr] +
				  app.scr_hensu[952 + chr];
		}

		//パラメ`タの上限判定
		if(mode == 2 || mode == 3 || mode == 4 || mode == 5){
			// Modes 2-5 and the final else branch share the same 9999 cap; only modes 6 and 8
			// allow up to 99999.
			if(num > 9999){
				num = 9999;
			}
		}
		else if(mode == 6 || mode == 8){
			if(num > 99999){
				num = 99999;
			}
		}
		else{
			if(num > 9999){
				num = 9999;
			}

		}
		return num;
	}

	/*** ウェイトアイコン表示 ***/
	int sys_stat_ico_draw(GameLib app,int x,int y,int stat){
		// Always passes 0 and 100 as the two extra arguments to the sub routine.
		return sys_stat_ico_draw_sub(app,x,y,stat,0,100);
	}

	/*** MAPアイテム取得KレZ出鞠冗理 ***/
	void map_item_max_add(GameLib app,int tbox_pla_no,int tbox_idx){
		// -1 means "use the current value of scr_hensu[260]" as the id.
		if(tbox_pla_no == -1){
			tbox_pla_no = app.scr_hensu[260];
		}
		// map_item_max_keep_tbl holds up to 4 rows of [id, count]. The first row whose id matches,
		// or whose id is 0 (unused), gets the count increment and claims that id. If all four rows
		// hold other ids, nothing is recorded and tbox_map_idx_tbl is left unchanged. Example:
		// rows [5,2],[0,0] with id 7 makes row 1 become [7,1].
		for(int a = 0;a < 4;a ++){
			if(app.map_item_max_keep_tbl[a][0] == 0 ||
			   app.map_item_max_keep_tbl[a][0] == tbox_pla_no){
				app.tbox_map_idx_tbl[tbox_idx] = (sbyte)tbox_pla_no;
				app.map_item_max_keep_tbl[a][0] = (sbyte)tbox_pla_no;
				app.map_item_max_keep_tbl[a][1]++;
				break;
			}
		}
	}

	/// <summary>
	/// Returns the count from the row holding sav_pla_no, or 0 when no row holds it.
	/// </summary>
	int map_item_max_get(GameLib app,int sav_pla_no){
		int a;
		int num = 0;

		for(a = 0;a < 4;a ++){
			if(app.map_item_max_keep_tbl[a][0] == sav_pla_no){
				num = app.map_item_max_keep_tbl[a][1];
				break;
			}
		}
		return num;
	}

	//ゲ`ムワ`」の金（AGP）加v理
	void hen_gold_add(GameLib app,int gold){
		int num;

		// The balance is read and written through sint_get/sint_set, and the total is capped at
		// 99999999 before the sign of gold is looked at.
		num = sint_get(app,app.scr_hensu,308);
		num += gold;

		//所持金の上限チェック
		if(num >= 99999999){
			num = 99999999;
		}

		// For a negative gold, only the amount actually removed is added to counter 1005, which is
		// also capped at 99999999. Example: balance 300 and gold -500 gives num -200, which is
		// clamped to 0; gold becomes -300, so 1005 grows by 300. A positive gold never touches
		// 1005 or the trophy check.
		if(gold < 0){
			if(num <= 0){
				num = 0;
				gold = sint_get(app,app.scr_hensu,308) * -1;
			}
			sint_add(app,app.scr_hensu,1005,gold * -1);
			if(sint_get(app,app.scr_hensu,1005) > 99999999){
				sint_set(app,app.scr_hensu,1005,99999999);
			}

			//チロフィ`「金ジャラ」
			trophy_data_chk(app,1005);
		}

		sint_set(app,app.scr_hensu,308,num);
	}

	/*** clear_saveq ***/
	void q_save(GameLib app,int x,int y,int muki){
		int a = 0;

		// Copies the first 2000 flags and the first 3000 variables into the _q buffers.
		for(a = 0;a < 2000;a ++){
			app.mem_flg_q[a] = app.scr_flg[a];
		}
		for(a = 0;a < 3000;a ++){
			app.mem_hensu_q[a] = app.scr_hensu[a];
		}
		// Only the copy gets the given x, y and muki in slots 294, 295 and 1110; the live
		// scr_hensu is unchanged.
		app.mem_hensu_q[294] = (short)x;
		app.mem_hensu_q[295] = (short)y;
		app.mem_hensu_q[1110] = (short)muki;
	}

	/* tテムの存セチェック */
	void narabi_chk(GameLib app){
		int num = 0;

		// Counts the leading non-negative entries in slots 269..272 and stops at the first
		// negative one, so num ends up between 0 and 4.
		for(; num < 4; num ++){
			if(app.scr_hensu[269 + num] < 0){
				break;
			}
		}

		// Each listed value is used as an offset from 538, and any value of 3 or more there is
		// lowered to 2. Example: 269=0, 270=2, 271=-1 gives num=2, so slots 538 and 540 are
		// checked.
		for(int a = 0; a < num; a ++){
			if(app.scr_hensu[538 + app.scr_hensu[269 + a]] >= 3){
				app.scr_hensu[538 + app.scr_hensu[269 + a]] = 2;
			}
		}
	}

	/*** スクリプトI理初期化 ***/
	void scr_init(GameLib app,int datIdx,int scr_size){
		int a, b, c;
		int num = 0;
		
		// scr_msg_clr runs first and indexes its tables by scr_hensu[7], so it still sees the
		// value from before scr_hensu[7] is reset to 0 further down.
		scr_msg_clr(app);

		app.uin_sindo = app.sel_idx = 
		app.uin_cnt = app.uin_cnt_max = app.uin_cnt_copy = 0;
		app.scr_idx						= -1;
		app.scr_msg_idx_mem				= -1;
		app.scr_msg_idx					= -1;
		app.scr_msg_wait_cnt			= 0;
		app.scr_msg_wait				= app.old_scr_msg_wait = 0;
		app.scr_msg_spd					= 0;
		app.mes_fuki_bit				= 0;
		app.mes_fuki_cnt				= 0;
		app.mes_flg_bit = app.mes_hen_bit = app.mes_befe_cnt =
		app.item_set_cnt =app.item_clr_cnt = app.top_msg_set_cnt =
		app.tefe_set_cnt =0;
		app.mes_flg_cnt = app.mes_hen_cnt = app.mes_befe_bit =
		app.item_set_flg = app.item_clr_flg = app.top_msg_set_flg =
		app.tefe_set_flg = 0;
		app.mes_flg_hen_rnd_bit = app.mes_flg_hen_rnd_cnt = 0;
		app.mes_medal_flg = app.mes_vib_flg = app.mes_gold_flg = 0;
		app.scr_voice_req_flg = 0;
		app.scr_snd_req_flg = app.scr_bgm_req_flg = 0;
		app.mes_clear_save_flg = 0;
		app.mes_kakin_point_flg = 0;
		// -1 marks the 100 lock entries as unused.
		for(a = 0;a < 100;a ++){
			app.tefe_lock_tbl[a] = -1;
		}
		app.tefe_lock_cnt = 0;
		for(a = 0;a < KEY_DIR_18;a ++){
			app.top_msg_tbl[a][0] = 9999;
			app.top_msg[a] = "";
		}
		app.top_msg_tbl_cnt = 0;
		app.top_msg_flg = 0;
		app.top_msg_id = 0;
		app.mes_worp_flg = 0;
		app.msg_null_flg = 1;
		app.mini_map_wait = 0;
		// Called after the wait and speed fields have been zeroed.
		txt_spd_chg(app);

		/*** ラベルo理 ***/
		num = scr_size;
		// scr_label holds the script offset for each label number; 0 means no label found.
		for(a = 0;a < 200;a ++){
			app.scr_label[a] = 0;
		}
		for(a = 0;a < 4;a ++){
			app.now_scr_msg[a]		= "";
			app.save_now_scr_msg[a]	= "";
			app.scr_keep_msg_line[a]= 0;
		}
		app.scr_keep_msg_idx2		= 0;
		// Scans the script for the 3-byte marker 0xff, 0xfc, n and stores the offset just past it
		// as label n. The first marker found also sets scr_idx and scr_idxw. The loop ends at
		// num-3 so that a+2 stays inside the data. Example: bytes ff fc 05 at offset 10 set
		// scr_label[5] = 13.
		for(a = b = 0;a < num - 3;a ++){
			if((app.scr_data[a] & 0xff) == 0xff && (app.scr_data[a + 1] & 0xff) == 0xfc){
				c = (app.scr_data[a + 1] & 3) * 256 + (app.scr_data[a + 2] & 0xff);
				app.scr_label[c] = a + 3;
				if(app.scr_idx == -1){
					app.scr_idxw = app.scr_idx = a + 3;
				}
				// Together with the loop increment, this skips the rest of the marker so its bytes
				// are not scanned again.
				a += 2;
			}
		}

		app.chrMakChk			= false;
		app.mov_next_chk		= false;
		app.mov_next_flg		= false;
		app.bup_not_clr			= false;
		app.ret_cnt				= 0;
		app.scr_flg[36] = app.scr_flg[0] = app.scr_flg[13] = app.scr_flg[16] = app.scr_flg[17] = 0;
		// Flags 6..9 are used as bit sets by scr_action_chk_sub, so they are cleared as a group
		// here.
		for(a = 6;a <= 9;a ++){
			app.scr_flg[a]		= 0;
		}

		app.scr_hensu[0]		= 0;
		app.scr_hensu[6]		= 0;
		app.scr_hensu[7]		= 0;
		app.scr_hensu[278]		= 9999;
		app.makParCnt			= 0;
		app.set_par_flg			= 0;
		app.name_win_cod		= 999;
		app.yad_plate_flg		= 0;

		app.scr_msg_disp_up_flg = 0;
		app.scr_msg_win_put_flg = 0;
		app.msg_jmp_flg			= 0;
		app.msg_if_jyoken		= -1;
		app.msg_jmp_x			= app.msg_jmp_y = app.msg_jmp_muki = -1;

		app.ply_atr_now_eve_set_flg = true;
		app.scr_msg_fuki_cancel_flg = 0;
		app.scr_msg_fuki_pos_x = 0;
		app.scr_hensu[250] = 0;
		app.scr_unprotect_flg = 0;
		app.scr_work32 = 0;
		//『Fアイテム取§った』をOFFにする
		app.scr_hensu[318] = 0;
		//アルファ指定のhalf表示wait初期化
		app.data_FlgHalfDrawAlphaWait = 0;
		app.rireki_disp_flg = 0;
	}

	/// <summary>
	/// Writes num as two little-endian bytes into the script data itself. Example: 0x1234 stores
	/// 0x34 at idx and 0x12 at idx+1.
	/// </summary>
	void set_scr_work(GameLib app, int idx, int num){
		app.scr_data[idx] = (sbyte)(num & 0xff);
		app.scr_data[idx + 1] = (sbyte)((num >> 8) & 0xff);
	}

	/// <summary>
	/// A first byte from 0xfc to 0xfe is a label reference: its low 2 bits and the next byte form
	/// the label number. The results are also left in get_w, get_w2 and get_lidx for callers.
	/// Example: bytes fd 03 give get_lidx = (1&lt;&lt;8)+3 = 259.
	/// </summary>
	int get_scr_code(GameLib app,int idx,int mode){
		app.get_w = app.scr_data[idx] & 0xff;
		app.get_w2 = app.scr_data[idx + 1] & 0xff;

		// Mode 0 returns 0xff at a label marker. Otherwise it returns the single byte, or, for a
		// reference, the byte found at the label's target.
		if(mode == 0){
			if(app.get_w == 0xff && app.get_w2 == 0xfc){
				return 0xff;
			}
			if(app.get_w != 0xff && app.get_w >= 0xfc){
				app.get_lidx = ((app.get_w & 0x03) << 8) + app.get_w2;
				app.get_w = app.scr_data[app.scr_label[app.get_lidx]] & 0xff;
			}
		}
		else{
			// Nonzero modes read a 16-bit little-endian value, taken from the label target when
			// the bytes are a reference. Mode 2 instead returns only the target offset, or -1 when
			// the bytes are not a reference. Example: bytes 34 12 in mode 1 give 0x1234.
			if(app.get_w != 0xff && app.get_w >= 0xfc){
				app.get_lidx = ((app.get_w & 0x03) << 8) + app.get_w2;
				if(mode == 2){
					return app.scr_label[app.get_lidx];
				}
				app.get_w = app.scr_data[app.scr_label[app.get_lidx]] & 0xff;
				app.get_w += (app.scr_data[app.scr_label[app.get_lidx] + 1] & 0xff) << 8;
				app.get_w &= 0xffff;
			}
			else{
				if(mode == 2){
					return -1;
				}
				app.get_w += app.get_w2 << 8;
				app.get_w &= 0xffff;
			}
		}
		return app.get_w;
	}
	int get_byte_code(GameLib app,int idx){
		int num = -1;
		// Masking turns the signed byte into 0..255, so values of 0x80 and above compare correctly
		// against opcodes such as 0xfe.
		num = app.scr_data[idx] & 0xff;
		return num;
	}

	/*** メッセ`ジ表示初期化 ***/
	void scr_msg_clr(GameLib app){
		int a;
		// Both two-entry tables are indexed by scr_hensu[7], so that value has to be 0 or 1 when
		// this runs.
		int[] msg_width = new int[]{ USER_KEY_BUTTON_MAX,76 };
		int[] msg_height = new int[] { 186,191 };
		short[] msgData = new short[]{ 1544, 1072 };

		app.bk_scr_msg_up_flg		= 0;
		app.bk_scr_msg_user_x		= -1;
		app.bk_scr_msg_user_y		= -1;
		msg_skip_wait = 5;
		msg_show_flg = 0;
		app.scr_msg_draw_cnt_old	= 0;
		app.scr_msg_draw_cnt		= 0;
		app.scr_msg_record			= 0;
		app.scr_msg_draw_chk		= 0;
		app.scr_msg_draw_flg_cnt	= 0;
		app.scr_msg_draw_flg_cnt_max= 0;
		for(a = 0;a < 4;a ++){
			app.now_scr_msg[a]		= "";
			app.save_now_scr_msg[a]	= "";
			app.scr_keep_msg_line[a]= 0;
			app.scr_msg_draw_flg[a] = 0;
		}
		// Before the three lines are cleared, each non-null line is copied into the bk_ arrays.
		// The bk_ position fields end up holding the values taken at the last non-null line.
		for(a = 0;a < 3;a ++){
			app.bk_scr_msg[a]		= "";
			app.bk_a_msg[a]			= "";
			if(app.scr_msg[a] != null){
				app.bk_scr_msg[a]	= app.scr_msg[a];
				app.bk_a_msg[a]		= app.a_msg[a].ToString();
				app.bk_scr_msg_up_flg= app.scr_msg_up_flg;
				app.bk_scr_msg_user_x= app.scr_msg_user_x;
				app.bk_scr_msg_user_y= app.scr_msg_user_y;
			}
			app.scr_msg[a]			= "";
			app.scr_msg_cnt[a]		= 0;
		}

		fukidasi_ctrl(app,254);
		app.scr_msg_put_cnt			= 0;
		app.scr_msg_cnt_max			= 0;

		app.rnd_line_sta			= 0x0a;
		app.rnd_line_end			= 0;
		app.rnd_idx					= -1;
		app.can_idx					= -1;
		app.kaiwa_sel_flg			= 0;
		app.sel_cnt					= 0;

		app.uin_posi[0][2] = 0;
		app.sel_idx = app.uin_cnt = app.uin_cnt_max = 0;
		app.scr_msg_wait_cnt		= 0;
		app.scr_msg_wait			= 0;
		app.scr_msg_line			= 0;
		app.scr_msg_x				= msg_width[app.scr_hensu[7]];
		app.scr_msg_y				= msg_height[app.scr_hensu[7]];
		app.msgFlg					= msgData[app.scr_hensu[7]];
		app.cur_center_flg			= 0;
		app.cur_msg_len				= 0;
		app.msg_null_flg			= 1;
		app.scr_msg_up_flg			= 0;
		app.a_msg[0].Length			= 0;
		app.a_msg[1].Length			= 0;
		app.a_msg[2].Length			= 0;
		app.sync_time				= 90;
		app.scr_yad_flg				= 0;
		app.scr_tp_add_flg			= 0;
		app.scr_font_size			= -1;
		app.scr_msg_user_x			= -1;
		app.scr_work32				= 0;
		app.scr_msg_sel_wait		= 0;

		app.tbox_wep_param[0] = 0;//デバッグ表示プレ`ト用
		app.bup_all_clr_flg			= 0;
	}

	/// <summary>
	/// Normally returns the variable's value. For variable 91 it works as a membership test
	/// instead: it returns num if num appears in slots 269..274, and -1 otherwise. Example: slots
	/// 3, 1, -1 and num=1 give 1, so an equality test passes.
	/// </summary>
	int hensu_chk_data_get(GameLib app,int hensu_no,int num){
		int ret;
		int col;
		int a;

		ret = app.scr_hensu[hensu_no];
		col = hensu_no;
		if( col == 91 ){
			ret = -1;
			for(a = 0;a < 6;a ++){
				if(app.scr_hensu[269 + a] == num){
					ret = num;
					break;
				}
			}	 
		}
		return ret;
	}

	/// <summary>
	/// The mode bytes 0xfb..0xf6 mean &gt;=, &lt;=, &gt;, &lt;, == and != between the variable and
	/// num; any other mode yields 0. These are the same bytes as opcodes 246-251 in
	/// scr_action_chk_sub.
	/// </summary>
	int chk_hensu(GameLib app,int hensu_no,int num,int mode){
		int x;
		x = hensu_chk_data_get(app,hensu_no,num);

		switch(mode){
			case 0xfb:
				if(x >= num){
					return 1;
				}
				break;
			case 0xfa:
				if(x <= num){
					return 1;
				}
				break;
			case 0xf9:
				if(x > num){
					return 1;
				}
				break;
			case 0xf8:
				if(x < num){
					return 1;
				}
				break;
			case 0xf7:
				if(x == num){
					return 1;
				}
				break;
			case 0xf6:
				if(x != num){
					return 1;
				}
				break;
		}
		return 0;
	}
 
	int chk_data(GameLib app,int chk_code,int param,int cnt){
		int num = 0;
		// item_chk_cnt has to be set before item_chk runs in mode 2; the check passes when
		// item_chk's result equals param.
		app.item_chk_cnt = cnt;
		if(item_chk(app,chk_code,2) == param){
			num = 1;
		}
		return num;
	}

	int chk_flg(GameLib app,int flg_no,int num,int mode){
		int x;
		x = app.scr_flg[flg_no];
		// The same six comparisons as chk_hensu, applied to scr_flg and coded 0xf5..0xf0.
		switch(mode){
			case 0xf5:
				if(x >= num){
					return 1;
				}
				break;
			case 0xf4:
				if(x <= num){
					return 1;
				}
				break;
			case 0xf3:
				if(x > num){
					return 1;
				}
				break;
			case 0xf2:
				if(x < num){
					return 1;
				}
				break;
			case 0xf1:
				if(x == num){
					return 1;
				}
				break;
			case 0xf0:
				if(x != num){
					return 1;
				}
				break;
		}
		return 0;
	}

	int scr_action_chk(GameLib app,int start_idx,int base_size,int makFlg){
		// chk_mode 0 lets the action opcodes write data; other chk_mode values only evaluate
		// conditions.
		return scr_action_chk_sub(app,start_idx,base_size,makFlg,0);
	}
	int scr_action_chk_sub(GameLib app, int start_idx, int base_size,
						   int makFlg, int chk_mode){
		int chk = 0, num = 0, length;
		bool if_flg;
		int a = 0, c,d,e,f,g,h,i;
		int workFlg;
		int workCnt2;
		int wx;
		int workChk = 0;
		int chrChk = 0;

		// A block starts with a header byte (0xff, 0xfe or 0xe6) at d, followed by base_size
		// header bytes and then a run of opcodes. Operand bytes are below 0xe6, and the next
		// header byte ends the block. workFlg starts at 1 and any failing condition clears it.
		// With makFlg 0, the result is the d of the first block that passes; a block ending at
		// 0xfe returns -1 instead of moving on.
		start_idx &= 0xffff;

		app.set_par_flg = 0;
		app.makFlgCnt =	(short)(app.makWorpCnt = app.makObjCnt = app.makMstCnt = app.makMedalCnt = 0);

		// makFlg 2 resumes at the position saved in scr_hensu[2] and stores the stop position back
		// there. When scr_hensu[11] is neither plyIdx nor 200, a block with no opcode 238 and no
		// opcode 232 of kind 0 is counted as failing.
		if(makFlg == 2){
			start_idx = app.scr_hensu[2] & 0xffff;
			app.scr_hensu[3] = 0;

			//キャラじゃない場合はチェック省略
			if(app.scr_hensu[11] != app.plyIdx && app.scr_hensu[11] != 200){
				chrChk = 1;
			}

		}

		d					= start_idx;
		a					= get_byte_code(app,start_idx);
		if(makFlg == 2 && a == 0xfe){
			app.scr_hensu[2] = 0;
			return -1;
		}

		workFlg				= 1;
		workCnt2			= 0;
		//「2向き以外の実行でも、2向きで起动するaいオブジェ
		//クトに、gOフラグが{Iでパラメ`タチェックを通る」
		//e射を防ぐ
		if(get_byte_code(app,start_idx + 1) == KEY_DIR_1 &&
		   app.scr_flg[2] != 0){
			// With workChk set, the block's conditions are still evaluated but its writing opcodes
			// (235, 234, 233 and 232) are skipped.
			workChk = 1;
		}
		start_idx			+= base_size;

		while(true){
			num = get_byte_code(app,start_idx);
			if(num == 0xff || num == 0xfe || num == 0xe6){
				if(workFlg == 1 && chrChk == 1 && workCnt2 == 0){
					workFlg = 0;
				}
				workCnt2 = 0;
				if(makFlg == 1 || (workFlg == 0 && num != 0xfe)){
					if(makFlg == 1){
						// In makFlg 1 every block is recorded, with its offset stored if it passed
						// and 0 if it failed. For 0xe6 headers, the high nibble of the byte at d+3
						// picks the list. Example: 0xd2 >> 4 = 13 goes to makWorpIdx. Other
						// headers go to makFlgIdx, up to 180 entries.
						if(a == 0xe6){
							wx = get_byte_code(app,d + 3);
							wx >>= 4;
							{
								switch(wx){
									case 13:
										app.makWorpIdx[app.makWorpCnt] = 
											(workFlg == 1 ? d : 0);
										app.makWorpCnt ++;
										break;
									case 1:
										app.makMstIdx[app.makMstCnt] = 
											(workFlg == 1 ? d : 0);
										app.makMstCnt ++;
										break;
									case 14:
										app.makMedalIdx[app.makMedalCnt] = 
											(workFlg == 1 ? d : 0);
										app.makMedalCnt ++;
										break;
									default:
										app.makObjIdx[app.makObjCnt] = 
											(workFlg == 1 ? d : 0);
										app.makObjCnt ++;
										break;
								}
							}
						}
						else{
							if(app.makFlgCnt < 180){
								app.makFlgIdx[app.makFlgCnt ++] = 
											(workFlg == 1 ? d : 0);
							}
						}

						if(num == 0xfe){
							return 0;
						}

					}

					workFlg			= 1;
					workChk			= 0;
					//「2向き以外の実行でも、2向きで起动するaいオブジェ
					//クトに、gOフラグが{Iでパラメ`タチェックを通る」
					//e射を防ぐ
					if(get_byte_code(app,start_idx + 1) == KEY_DIR_1 && app.scr_flg[2] != 0){
						workChk = 1;
					}
					d				= start_idx;
					start_idx		+= base_size;
					a				= num;
				}
				else{
					if(makFlg == 2){
						app.scr_hensu[2] = (short) start_idx;
					} 
					if(workFlg != 0){
						return d;
					}
					return -1;
				}
			}
			else{
				length = 0;
				chk	= 0;
				switch(num){
					/*** 2バイト ***/
					case 253:
					case 252:{
						if(num == 253){
							length		= 1;
						}

						// Reads the flag numbers that follow until an opcode byte appears; each
						// number is checked in the next pass of the loop, so the last one is
						// checked too. 252 requires each flag to equal 0. 253 requires each flag
						// to equal 1, except flags 6..9, where bit scr_flg[10] has to be set.
						// Example: fd 05 07 checks flag 5 and flag 7, and chk ends at 3.
						g				= -1;
						chk				= 1;
						do{
							if(g != -1){
								if(length != 0){
									if(g >= 6 && g <= 9){
										length		= app.scr_flg[g] | 1 << app.scr_flg[10];
									} 
									else{
										length		= 1;
									}
								}
								if(app.scr_flg[g] != length){
									workFlg = 0;
								}
							}

							num		= get_byte_code(app,start_idx + chk);
							if(num < 0xe6){
								g	= get_byte_code(app,start_idx + chk);
								chk	++;
							}
						}while(num < 0xe6);
						break;
					}
					/*** 3バイト ***/
					case 240:case 241:case 242:case 243:case 244:case 245:{
						// The opcode itself is the comparison mode. Example: f1 0c 03 requires
						// scr_flg[12] == 3.
						h				= num;
						num				= get_byte_code(app,start_idx + 1);
						length			= get_byte_code(app,start_idx + 2);

						if(chk_flg(app,num,length,h) == 0){
							workFlg		= 0;
						}
						chk				= 3;
						break;
					}
					case 246:case 247:case 248:case 249:case 250:case 251:{
						if_flg = true;
						h				= num;
						num				= get_byte_code(app,start_idx + 1);
						length			= get_byte_code(app,start_idx + 2);


						if(num == 307 && h == 247){
							if(app.scr_flg[230 + length] == 0){
								app.scr_hensu[307] = (short) chk_event(app,4,app.scr_hensu[299]);
							}
							else{
								app.scr_hensu[307] = 9999;
							}
						}

						if(if_flg){
							if(chk_hensu(app,num,length,h) == 0){
								workFlg = 0;
							}
						}

						chk				= 3;
						break;
					}
					/*** アイテム ***/
					case 239:{
						// The operands are the table index, the offset, the expected result and,
						// optionally, a count byte. The count defaults to 1 when the next byte is
						// an opcode. Example: ef 02 05 01 03 checks item_base_tbl[2]+5 with count
						// 3, and chk becomes 5.
						i				= 1;
						g				= get_byte_code(app,start_idx + 1);
						num				= get_byte_code(app,start_idx + 2);
						h				= get_byte_code(app,start_idx + 3);
						chk				= 4;
						c				= get_byte_code(app,start_idx + 4);
						if(c < 0xe6){
							i			= c;
							chk			= 5;
						}
						if(chk_data(app,item_base_tbl[g] + num,h,i) == 0){
							workFlg		= 0;
						}
						break;
					}
					/*** 2バイト×アイテムる ***/
					case 238:
					case 237:{
						if(num == 238){
							workCnt2	= 1;
						}
						// 237 compares scr_hensu[10] and 238 compares scr_hensu[11] against each
						// listed id, and the test passes if any of them match. chkChrHit gets the
						// 0-based list position of the last match. This test can only lower
						// workFlg, never restore it.
						e = num - 237;
						chk = 1;
						num = 0;
						app.chkChrHit	= -1;
						while(true){
							h			= get_byte_code(app,start_idx + chk);
							if(h < 0xe6){
								if(app.scr_hensu[10 + e] == (short) h){
									num = 1;
									app.chkChrHit = chk - 1;

								}
							}
							else{
								if(workFlg != 0){
									workFlg = num;
								}
								break;
							}
							chk++;
						}
						break;
					}
					/*** キャラ座 ***/
					case 231:{
						num				= get_byte_code(app,start_idx + 1);
						if_flg			= false;
						chk				= 4;
						// Both coordinates are byte values times 60. A low nibble of 1 tests an
						// inclusive box whose size comes from two more bytes; otherwise slots 294
						// and 295 have to match exactly. Example: e7 01 02 03 01 01 accepts x from
						// 120 to 180 and y from 180 to 240.
						e				= get_byte_code(app,start_idx + 2) * 60;
						f				= get_byte_code(app,start_idx + 3) * 60;

						if((num & 0x0f) == 1){
							chk			= 6;
							g			= get_byte_code(app,start_idx + 4) * 60;
							i			= get_byte_code(app,start_idx + 5) * 60;

							if(app.scr_hensu[294] >= e && app.scr_hensu[294] <= e + g &&
							   app.scr_hensu[295] >= f && app.scr_hensu[295] <= f + i){
								if_flg	= true;
							}
						}
						else{
							if(app.scr_hensu[294] == e && app.scr_hensu[295] == f){
								if_flg	= true;
							}
						}
						if(if_flg == false){
							workFlg		= 0;
						}
						break;
					}
					/*** しかくサ`チ ***/
					case 236:{
						// The operand bytes are copied into makParDat only while the block is
						// still passing and chk_mode is 0; the following bytes are skipped either
						// way.
						if(workFlg != 0){
							app.makParCnt = 0;
							app.set_par_flg = 1;
						}
						chk				= 1;
						while(true){
							num			= get_byte_code(app,start_idx + chk);
							if(num < 0xe6){
								if(chk_mode == 0 && workFlg != 0){
									app.makParDat[app.makParCnt ++] = (sbyte)num;
								}
							}
							else{
								break;
							}
							chk			++;
						}
						break;
					}
					/*** 1バイト ***/
					case 235:{
						if(chk_mode == 0 && workFlg != 0 && workChk == 0){
							num			= get_byte_code(app,start_idx + 1);
							length		= get_byte_code(app,start_idx + 2);

							// For flags 6..9 the value sets or clears only bit scr_flg[10] instead
							// of overwriting the flag. Example: with scr_flg[10]=2 and value 1,
							// flag 7 gets bit 4 set.
							if( num >= 6 && num <= 9 ){
								if(length != 0){
								length		= app.scr_flg[num] | 1 << app.scr_flg[10];
								}
								else{
								length		= app.scr_flg[num] & ~(1 << app.scr_flg[10]);
								}
							} 
							app.scr_flg[num] = (sbyte )length;
							app.chrMakChk	= true;
						}
						chk				= 3;
						break;
					}
					case 234:{
						if(chk_mode == 0 && workFlg != 0 && workChk == 0){
							num			= get_byte_code(app,start_idx + 1);
							length		= get_byte_code(app,start_idx + 2);
							app.scr_hensu[num] =(short)length;
							app.chrMakChk = true;
						}
						chk				= 3;
						break;
					}
					case 233:{
						if(chk_mode == 0 && workFlg != 0 && workChk == 0){
							num			= get_byte_code(app,start_idx + 1);
							length		= get_byte_code(app,start_idx + 2);
							item_chk(app,num,length);
						}
						chk				= 3;
						break;
					}
					case 232:{
						// h picks the operation applied to every listed id. 0 clears bit 0x10,
						// resets the entry, searches for it again and requests a map redraw. 1
						// sets bits 0xc2, and 2 clears them.
						h				= get_byte_code(app,start_idx + 1);
						chk				= 2;
						while(true){
							num			= get_byte_code(app,start_idx + chk);
							if(num < 0xe6){
								if(chk_mode == 0 && workFlg != 0 && workChk == 0){
									if(h == 0){
										app.gchr_flg[num] &= ~0x10;
										gchr_Reset(app,num);
										length = chr_idx_search(app,num,app.gchr_x[num],app.gchr_y[num],1);
										app.map_rewrite_flg = 1;
										workCnt2 = 1;
									}
									else if(h == 1){
										app.gchr_flg[num] |= 0xc2;
									}
									else if(h == 2){
										app.gchr_flg[num] &= ~0xc2;
									}
								}
								chk		+= 1;
							}
							else{
								break;
							}
						}
						break;
					}
				}
				// Skips past the opcode and its operands to the next opcode or header byte.
				start_idx				+= chk;
			}
		}
	}

	/*** フラグ指定を探す ***/
	int chk_scr_dat(GameLib app,int start_idx,int chk_dat){
		int num,chk;

		// Scans byte by byte for the low 8 bits of chk_dat and returns -1 on reaching a label
		// marker, so the search stays inside the current label's section. Label references resolve
		// through get_scr_code, so a match can come from a label target.
		chk					= chk_dat & 0xff;
		while(true){
			if((num = get_scr_code(app,start_idx,0)) == 0xff && 
				(app.scr_data[start_idx + 1] & 0xff) == 0xfc){
				return	-1;
			}
			if(num == chk){
				return start_idx;
			}
			start_idx		++;
		}
	}

	/*** メッセ`ジ指定のメッセ`ジナンバ`をり出す ***/
	int chk_scr_msg(GameLib app,int start,int chknum){
		int i,j,num;
		int ret = -1,work;
		StringBuilder s = new StringBuilder("");

		app.scr_now_chk_msg	= -1;

		// A negative start is masked to its low 16 bits, matching how offsets are masked in
		// scr_action_chk_sub.
		if(start < 0){
			start &= 0xffff;
		}
		do{
			// Looks for a 0x5c byte followed by decimal digits and then a byte that reads as 0. If
			// the number equals chknum or 9999, it returns the offset after that 0 and stores the
			// number in scr_now_chk_msg. Example: 5c '1' '2' 00 at offset 100 with chknum 12
			// returns 104. With no digits the parse fails and the number counts as 0.
			start = chk_scr_dat(app,start,0x5c);
			if(start >= 0){
				i = 1;
				j = 0;
				s.Length = 0;
				do{
					num = get_scr_code(app,start + i,0);
					if(num >= 0x30 && num <= 0x39){
						s.Append((char)num);
						i ++;
					}
					else{
						j = 1;
					}
				}while(j == 0);
				if(num == 0){
					try {
						work = int.Parse(s.ToString());
					}
					catch(System.Exception) {
                       	work = 0;
                	}
					s.Length = 0;
					if(work == chknum || work == 9999){
						ret = start + i + 1;
						app.scr_now_chk_msg=work;
					}
				}
				start ++;
			}
		}while(ret == -1 && start >= 0);
		return ret;
	}

}
