/*
 * Battle and menu helpers: they build the per-character list of active status labels, draw and
 * retire the queue of top-of-screen messages, draw the skill menu with its description box, and
 * compute heal amounts and the numbers inside skill descriptions. All state lives in the GameLib
 * passed in. Much of it sits in the scr_hensu array, where scr_hensu[269+slot] turns a party slot
 * into a character number. That number then indexes per-character blocks such as equipment (466+,
 * 530+), cursor position (768+), link count (800+) and semi-auto settings (984+, 992+).
 */
using System;
using UnityEngine;

// システム処理クラス -----------------------------
public partial class gameSystem {

	// 状態異常を表示
	private void btl_stat_msg_set(GameLib app, int idx)
	{
		int stat;
		int i;
		
		// Clears the previous list before rebuilding, so a character whose effects have ended
		// shows nothing. Entries are appended in the order of the checks below, which is also
		// their display order.
		app.btl_stat_draw_max[idx] = 0;
		for (i = 0; i < KEY_DIR_8; i++) {
			app.btl_stat_draw_str[idx,i] = "";
			app.btl_stat_draw_cnt[idx,i] = 0;
		}
		
		stat = app.btl_chr_stat[idx];
		// Stat buffs and debuffs share one flag each. A positive value is shown as "up" and
		// anything else is negated and shown as "down", so a value of zero is shown as "0％ down".
		if(((stat)&(KEY_DIR_5))!=0
		   ) {
			if(japan) {
				if(app.btl_chr_add_agl[idx]>0)
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "ＳＰＤ"+get_str_large_num(app,app.btl_chr_add_agl[idx],1)+"％アップ";
				else
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "ＳＰＤ"+get_str_large_num(app,app.btl_chr_add_agl[idx]*-1,1)+"％ダウン";
			}
			else if(app.btl_chr_add_agl[idx]>0)
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "SPD "+get_str_large_num(app,app.btl_chr_add_agl[idx],1)+"％ up!";
			else
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "SPD "+get_str_large_num(app,app.btl_chr_add_agl[idx]*-1,1)+"％ down!";
			// Each entry pairs its label with turns left, taken as the start count minus the
			// counter for this effect's slot (10 for speed). The post-increment on
			// btl_stat_draw_max both uses the current slot and advances the list.
			app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][10]-app.btl_chr_stat_counter[idx][10]);
		}
		if(((stat)&(KEY_DIR_22))!=0
		   ) {
			if(japan) {
				if(app.btl_chr_add_str[idx]>0)
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "攻撃力"+get_str_large_num(app,app.btl_chr_add_str[idx],1)+"％アップ";
				else
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "攻撃力"+get_str_large_num(app,app.btl_chr_add_str[idx]*-1,1)+"％ダウン";
			}
			else if(app.btl_chr_add_str[idx]>0)
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "ATK "+get_str_large_num(app,app.btl_chr_add_str[idx],1)+"％ up!";
			else
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "ATK "+get_str_large_num(app,app.btl_chr_add_str[idx]*-1,1)+"％ down!";
			app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][8]-app.btl_chr_stat_counter[idx][8]);
		}
		// Either of two stat bits shows the same DEF line. The same holds for MND below.
		if(((stat)&((0x1<<2)|(0x1<<6)))!=0
		   ) {
			if(japan) {
				if(app.btl_chr_add_def[idx]>0)
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "防御力"+get_str_large_num(app,app.btl_chr_add_def[idx],1)+"％アップ";
				else
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "防御力"+get_str_large_num(app,app.btl_chr_add_def[idx]*-1,1)+"％ダウン";
			}
			else if(app.btl_chr_add_def[idx]>0)
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "DEF "+get_str_large_num(app,app.btl_chr_add_def[idx],1)+"％ up!";
			else
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "DEF "+get_str_large_num(app,app.btl_chr_add_def[idx]*-1,1)+"％ down!";
			app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][9]-app.btl_chr_stat_counter[idx][9]);
		}
		if(((stat)&((0x1<<3)|(0x1<<7)))!=0
		   ) {
			if(japan) {
				if(app.btl_chr_add_mnd[idx]>0)
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "ＭＮＤ"+get_str_large_num(app,app.btl_chr_add_mnd[idx],1)+"％アップ";
				else
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "ＭＮＤ"+get_str_large_num(app,app.btl_chr_add_mnd[idx]*-1,1)+"％ダウン";
			}
			else if(app.btl_chr_add_mnd[idx]>0)
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "MND "+get_str_large_num(app,app.btl_chr_add_mnd[idx],1)+"％ up!";
			else
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "MND "+get_str_large_num(app,app.btl_chr_add_mnd[idx]*-1,1)+"％ down!";
			app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][11]-app.btl_chr_stat_counter[idx][11]);
		}
		
		// Table-driven effects: stat_darw_list holds the bit for each effect, stat_draw_name and
		// e_stat_draw_name hold its labels, and stat_darw_cnt_tbl picks its counter slot.
		int draw_list_max = stat_darw_list.Length;
		for (i = 0; i < draw_list_max; i++) {
			if(((stat)&(stat_darw_list[i]))!=0
			   ) {
				if(japan)
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = stat_draw_name[i];
				else
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = e_stat_draw_name[i];
				app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][(int)stat_darw_cnt_tbl[i]]-app.btl_chr_stat_counter[idx][(int)stat_darw_cnt_tbl[i]]);
			}
		}
		// The effects from here on are read from btl_chr_flg, btl_chr_flg2 and btl_chr_flg3 rather
		// than from stat.
		if(((app.btl_chr_flg[idx])&((0x1<<21)|(0x1<<29)))!=0) {
			if(japan)
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "ガード";
			else
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "Guard!";
			app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][22]-app.btl_chr_stat_counter[idx][22]);
		}
		if(((app.btl_chr_flg2[idx])&(0x1<<25))!=0) {
			if(japan)
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "ミニマム";
			else
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "Minimum!";
			app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][27]-app.btl_chr_stat_counter[idx][27]);
		}
		if(((app.btl_chr_flg3[idx])&(0x1<<9))!=0) {
			if(japan)
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "スキル封じ";
			else
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "Seal!";
			app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][13]-app.btl_chr_stat_counter[idx][13]);
		}
		if(((app.btl_chr_flg3[idx])&((0x1<<12)|(0x1<<13)|(0x1<<14))
		   ) != 0
		   ) {
			if(japan)
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "ダメージブースト";
			else
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "Damage boost!";
			app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][20]-app.btl_chr_stat_counter[idx][20]);
		}
		if(((app.btl_chr_flg3[idx])&((0x1<<10)|(0x1<<11))
		   ) != 0
		   ) {
			if(japan)
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "定期回復効果";
			else
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "Regenerate!";
			app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][12]-app.btl_chr_stat_counter[idx][12]);
		}
		if(((app.btl_chr_flg3[idx])&(USER_KEY_BUTTON_MAX)) != 0
		   ) {
			if(japan)
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "状態異常無効化";
			else
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "Ineffective!";
			app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][28]-app.btl_chr_stat_counter[idx][28]);
		}
		// Four separate flag bits, spread over two words, all show a single "Counter" entry.
		if(((app.btl_chr_flg[idx])&((0x1<<11)|(0x1<<20)))!=0 || ((app.btl_chr_flg3[idx])&(0x100|0x20))!=0) {
			if(japan)
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "カウンター";
			else
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "Counter!";
			app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][24]-app.btl_chr_stat_counter[idx][24]);
		}
		if(((app.btl_chr_flg[idx])&(0x1<<26))!=0) {
			if(japan)
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "戦闘不能カウント";
			else
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "Countdown!";
			// Unlike the other entries, this countdown subtracts from btl_stat_chk_max_cnt rather
			// than from the start count.
			app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_max_cnt[idx][16]-app.btl_chr_stat_counter[idx][16]);
		}
		// Both bits share counter slot 18. Bit 14 wins when both are set, so only one line is
		// added.
		if(((app.btl_chr_flg[idx])&((0x1<<14)|(0x1<<22)))!=0) {
			if(((app.btl_chr_flg[idx])&(1<<14))!=0
			   ) {
				if(japan)
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "魔法無効化";
				else
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "Ineffective!";
				app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][18]-app.btl_chr_stat_counter[idx][18]);
			}
			else {
				if(japan)
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "ダメージ無効化";
				else
					app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "Ineffective!";
				app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][18]-app.btl_chr_stat_counter[idx][18]);
			}
		}
		if(((app.btl_chr_flg[idx])&(0x1<<13))!=0) {
			if(japan)
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "魔法反射";
			else
				app.btl_stat_draw_str[idx,app.btl_stat_draw_max[idx]] = "Reflect!";
			app.btl_stat_draw_cnt[idx,app.btl_stat_draw_max[idx]++] = (sbyte) (app.btl_stat_chk_start_cnt[idx][7]-app.btl_chr_stat_counter[idx][7]);
		}

		// ijyou_fuyo_flg is only set here, never cleared, so it stays true once any character has
		// had a non-empty list.
		if(app.btl_stat_draw_max[idx]!=0)
			app.ijyou_fuyo_flg = true;
	}
	
	// アイコン描画
	private void stat_icon_draw(GameLib app, int idx, int stat, int x, int y)
	{
	}


	// アイテムが何番目に格納されているか
    private int have_item_list_idx_get(GameLib app, int item_idx, int mode)
    {
    	int i, j;
    	// A return of -1 means item_idx is not in the first have_item_list_max entries. On
    	// duplicates the first match wins.
    	int ret = -1;

		j = app.have_item_list_max;
		
    	for (i = 0; i < j; i++) {
    		if(app.have_item_list[i]==item_idx) {
    			ret = i;
    			break;
    		}
    	}

    	return ret;
    }

    // 全キャラクターの装備チェック
    private int all_chr_soubi_chk(GameLib app, int item_no, int mode)
    {
    	int idx_max;
    	int i;
    	int sum = 0;

		// Mode 0 counts characters across all six party slots via player_num_get. Any other mode
		// uses only the battle participants. Each index from 0 up to that count is passed to
		// chr_soubi_chk and the results are summed.
		if(mode==0) {
			idx_max = player_num_get(app);
		}
		else {
			idx_max = app.btl_ply_max;
		}
		for(i=0;i<idx_max;i++) {
			sum += chr_soubi_chk(app,i,item_no);
		}
		return sum;
	}

	// 装備チェック
    private int ace_soubi_chk(GameLib app, int idx, int item_no)
    {
    	int shokugyou_no;
    	short [] item_dat_tbl;
    	int i;
    	int ret = 0;
    	
    	// In battle, slots at or past btl_ply_max always yield 0.
    	if(!app.battle_flg || idx<app.btl_ply_max) {
    	
			// The slot is mapped to a character number, which is then compared against two
			// equipment entries. So the result is 0, 1 or 2 depending on how many of them hold
			// item_no.
			if(app.scr_hensu[530+app.scr_hensu[269+idx]]==item_no) {
				ret ++;
			}
			if(app.scr_hensu[466+app.scr_hensu[269+idx]]==item_no) {
				ret ++;
			}
    	
    	}

    	return ret;
	}

	// 画面上部のメッセージを描画
    private void top_msg_draw(GameLib app)
    {
		int i;
		int j, r, g, b;
		int rof;

		// Reset on every call. It is raised to 300 below only on a frame when a message expires.
		app.not_key_zero_cnt_time = 3;
		app.key_zero_cnt_time = 0;
		
		app.scr_msg_draw_cnt_old = app.scr_msg_draw_cnt = 0;

		// Each of the KEY_DIR_18 slots is a row of top_msg_tbl: [0] x (9999 marks a free slot),
		// [1] y, [2] text index, [3] colour index, [4] style bits, [5] delay, [6] frames left, [7]
		// total frames.
		for(i=0;i<KEY_DIR_18;i++) {
			if(app.top_msg_tbl[i][0]!=9999) {
				if(app.top_msg_tbl[i][5]>0) {
					// The delay and the display counter both stop while the message history is
					// open, so messages don't expire unseen.
					if(app.rireki_disp_flg==0)
						app.top_msg_tbl[i][5]--;
				}
				else {
					if(app.top_msg_tbl[i][6]>0) {
						j = 4;
						setHutiColor(app,0);
						// Style bit 1 clears the default draw flag 4 to 0. Style bit 0 then ORs in
						// flag 1.
						if((app.top_msg_tbl[i][4]&(1<<1))!=0) {
							j = 0;
						}
						if((app.top_msg_tbl[i][4]&(1<<0))==1) {
							j|=(1<<0);
							setHutiColor(app, 0);
						}
						rof = 96;
						// Fade in and out, using frames elapsed ([7]-[6]) and frames left ([6]).
						// Elapsed 0–2 or left ≤3 draws at 33% brightness. Elapsed 3–5 or left ≤6
						// draws at 66%. Otherwise full colour is used. For 0xFF8040 at 33%,
						// r=255*33/100=84, g=128*33/100=42, b=64*33/100=21.
						if((app.top_msg_tbl[i][7]-app.top_msg_tbl[i][6])/3==0 || app.top_msg_tbl[i][6]<=3) {
							r = (top_msg_col_tbl[app.top_msg_tbl[i][3]]>>16&0xff)*33/100;
							g = (top_msg_col_tbl[app.top_msg_tbl[i][3]]>>8&0xff)*33/100;
							b = (top_msg_col_tbl[app.top_msg_tbl[i][3]]&0xff)*33/100;
							__setColor(app, r<<16|g<<8|b);
							rof = 31;
						}
						else if((app.top_msg_tbl[i][7]-app.top_msg_tbl[i][6])/3==1 || app.top_msg_tbl[i][6]<=6) {
							r = (top_msg_col_tbl[app.top_msg_tbl[i][3]]>>16&0xff)*66/100;
							g = (top_msg_col_tbl[app.top_msg_tbl[i][3]]>>8&0xff)*66/100;
							b = (top_msg_col_tbl[app.top_msg_tbl[i][3]]&0xff)*66/100;
							__setColor(app, r<<16|g<<8|b);
							rof = 63;
						}
						else {
							__setColor(app, top_msg_col_tbl[app.top_msg_tbl[i][3]]);
						}
						// With scr_flg[179] set, a dark band is drawn behind the text. Its alpha
						// follows the fade (31, 63, then 96). It spans the 960-wide screen, or is
						// shifted left by screen_ofx and widened to screen_width when an offset is
						// set.
						if(app.scr_flg[179]==1) {
							r = 0;
							g = 960;
							if(screen_ofx!=0) {
								r = -screen_ofx;
								g = screen_width;
							}
							fillRectRGB(r,app.top_msg_tbl[i][1]-4, g, KEY_DIR_SC_UP, (rof&0xff)<<24, 0, 1);
						}
						setFont(0,KEY_DIR_20);
						drawString_sub(app,get_pname_chg(app,app.top_msg[app.top_msg_tbl[i][2]]),app.top_msg_tbl[i][0],app.top_msg_tbl[i][1],j);
						setFont(0,KEY_DIR_12);
						if(app.rireki_disp_flg==0)
							app.top_msg_tbl[i][6]--;
					}
					
					// A message whose frame count has reached zero is copied into the history,
					// gets a longer key timer, and frees its slot. A slot that reaches this point
					// with [6] already 0 is retired without ever being drawn.
					if(app.top_msg_tbl[i][6]==0) {
						app.keep_scr_name = "";
						app.save_now_scr_msg[0] = "";
						app.save_now_scr_msg[1] = get_pname_chg(app,app.top_msg[i]);
						app.save_now_scr_msg[2] = "";
						app.save_now_scr_msg[3] = "";
						msg_rireki_set(app);		

						app.not_key_zero_cnt_time = 300;
						app.key_zero_cnt_time = 0;
												
						app.top_msg_tbl[i][0] = 9999;
						app.top_msg[i] = "";
						app.top_msg_tbl_cnt--;
					}
				}
			}
		}

	}


	// バトルパーティーのインデックス
    private int btl_narabi_idx_get(GameLib app, int chr)
    {
    	int i;
    	// Returns 0 when chr is not in the first four party slots, which looks the same as a match
    	// in slot 0. Use btl_narabi_idx_get2 when the caller must tell them apart.
    	int idx = 0;

    	for (i = 0; i < 4; i++) {
    		if(app.scr_hensu[269+i]==chr) {
    			idx = i;
    			break;
    		}
    	}
    	
    	return idx;
    }
    
    // バトルパーティーのインデックス
    private int btl_narabi_idx_get2(gameSystem.GameLib app, int chr)
    {
    	int i;
    	// Same search, but -1 signals that chr is not in the first four slots.
    	int idx = -1;

    	for (i = 0; i < 4; i++) {
    		if(app.scr_hensu[269+i]==chr) {
    			idx = i;
    			break;
    		}
    	}
    	
    	return idx;
    }

	// 個人用戦闘用設定セット
    private void semi_auto_dat_set(GameLib app, int idx, int koudou, int dat)
    {
    	// Writes nothing while time_stop_flg is non-zero. Both values are cast to short for
    	// storage in scr_hensu.
    	if(app.time_stop_flg==0) {
			app.scr_hensu[984+(app.scr_hensu[269+idx])] = (short) koudou;
			app.scr_hensu[992+(app.scr_hensu[269+idx])] = (short) dat;
		}
    }

	// アイテム位置をセット
	private void skl_pos_dat_set(GameLib app, int idx, int itemidx)
    {
		// skl_pos_dat_set and skl_pos_dat_get take a party slot and map it to a character. The
		// reset below takes the character number directly.
		app.scr_hensu[768+(app.scr_hensu[269+idx])] = (short) itemidx;
	}
	
	// アイテム位置をリセット
	private void chr_skl_pos_dat_reset(GameLib app, int chr)
    {
		app.scr_hensu[768+chr] = 0;
	}

	// アイテム位置を取得
    private int skl_pos_dat_get(GameLib app, int idx)
    {
    	return app.scr_hensu[768+(app.scr_hensu[269+idx])];
	}
	
	// アイテムページ開始位置取得
	private int bitem_idx_start_get(GameLib app, int mode)
	{
		int page_size;
		int ret = 0;
		
		// Rounds itemIdx down to the first index of its 8-entry page, e.g. itemIdx 19 gives 16.
		// Any index below 8 gives 0.
		page_size = 8;
		if(app.itemIdx>=page_size) {
			ret = (app.itemIdx/page_size)*page_size;
		}

		return ret;
	}


	// ヒールのダメージ取得
	private int heel_hp_damage_get(GameLib app, int use_chr_mnd, int skl_no, int idx)
	{
		int ret;
		
		// Column 7 is the base amount and column 11 the cap, with a floor of one fifth of the cap.
		// All three are scaled by skill_link_dam_tbl as a percentage. In battle the entry used is
		// nor_atk_num-1, and otherwise entry 0.
		int def_dam = skill_data_tbl[skl_no][7];
		int max_dam = skill_data_tbl[skl_no][11];
		int min_dam = max_dam/5;

		if(app.battle_flg && app.nor_atk_num>=1) {
			def_dam = (def_dam * skill_link_dam_tbl[app.nor_atk_num-1])/100;
			max_dam = (max_dam * skill_link_dam_tbl[app.nor_atk_num-1])/100;
			min_dam = (min_dam * skill_link_dam_tbl[app.nor_atk_num-1])/100;
		}
		else {
			def_dam = (def_dam * skill_link_dam_tbl[0])/100;
			max_dam = (max_dam * skill_link_dam_tbl[0])/100;
			min_dam = (min_dam * skill_link_dam_tbl[0])/100;
		}
		
		// With base 50, cap 200 and scale 100, mnd 30 gives 50*30/100=15. That is raised to the
		// floor of 40.
		ret = (def_dam*use_chr_mnd)/100;
		
		// A cap of -1 turns off both the floor and the cap, so the raw product is returned.
		if(skill_data_tbl[skl_no][11]!=-1) {
			if(ret<min_dam)
				ret = min_dam;
				
			if(ret>max_dam)
				ret = max_dam;
		}
		return ret;
	}
	
	// スキルの説明中の「%**%」を判定
	private string skl_setumei_chk(GameLib app, string str, int skl_no, int gyou)
	{
		int i, j, k, n, v;
		
		string sch_sign = "%";
		
		string ret = "";
		
		// v is the link multiplier. It is 1 outside the battle skill-select phase KEY_DIR_11. In
		// that phase the menu position n is derived from itemIdxSta+2, wrapped once by mnuMax.
		// From n≥2 on, v is the acting character's count at scr_hensu[800+chr] minus (n-2), with a
		// minimum of 1.
		v = 1;
		if(app.battle_flg && app.btl_pha==KEY_DIR_11) {
			n = app.itemIdxSta+2;
			if(n>=app.mnuMax)
				n -= app.mnuMax;
			if(n>=2)
				v = app.scr_hensu[800+(app.scr_hensu[269+app.btl_act_que_tbl[0]])]-(n-2);
			if(v<=0)
				v = 1;
		}
		
		int len = str.Length;
		int len2 = sch_sign.Length;
		
		// An empty line has no tokens, but it can still receive the link bonus suffix when it is
		// the third line (gyou 2).
		if(len==0) {
			if(app.battle_flg && app.btl_pha==KEY_DIR_11 && gyou+1==3 && v>=1 && skill_link_dam_tbl[v-1]-skill_link_dam_tbl[0]!=0) {
				if(skill_data_tbl[skl_no][2]==0x3 || skill_data_tbl[skl_no][2]==0x1 || skill_data_tbl[skl_no][2]==0x0) {
					if(japan)
						ret += "威力＋"+get_str_large_num(app,skill_link_dam_tbl[v-1]-skill_link_dam_tbl[0],1)+"％";
					else
						ret += "ATK+"+get_str_large_num(app,skill_link_dam_tbl[v-1]-skill_link_dam_tbl[0],1)+"％";
				}
			}
			return ret;
		}
		
		int lenc = 0;
		for (i=0; i<len; i++) {
			// Each %number% token is replaced by that number scaled by v. The text between the
			// signs must parse as an integer, or Int32.Parse throws. An unclosed sign takes the
			// rest of the line as the number.
			if (str[i] == '%') {
			
				if (i != 0) {
					ret += str.Substring(lenc, i - lenc);
				}
				n = 1;
				for (; i+n<len && str[i+n] != '%'; n++) {
				}
				
				k = Int32.Parse(str.Substring(i+1, n-1));
				
				if(v>=1) {
					// Skills of type 9 or with column 8 equal to 20 scale by the link percentage.
					// All others multiply by v, so "%30%" with v=2 becomes 60.
					if(skill_data_tbl[skl_no][2]==9 || skill_data_tbl[skl_no][8]==20)
						k = (k * skill_link_dam_tbl[v-1])/100;
					else
						k *= v;
				}

				ret += get_str_large_num(app,k,1);
				
				i = i + n;
				lenc = i + 1;
			}
		}
		if(lenc < len)
			ret += str.Substring(lenc);

		// Only on the third line, and only for skill types 0, 1 and 3, the extra power over the
		// base link entry is appended. This happens when that difference is non-zero.
		if(app.battle_flg && app.btl_pha==KEY_DIR_11 && gyou+1==3 && v>=1 && skill_link_dam_tbl[v-1]-skill_link_dam_tbl[0]!=0) {
			if(skill_data_tbl[skl_no][2]==0x3 || skill_data_tbl[skl_no][2]==0x1 || skill_data_tbl[skl_no][2]==0x0) {
				if(japan)
					ret += "威力＋"+get_str_large_num(app,skill_link_dam_tbl[v-1]-skill_link_dam_tbl[0],1)+"％";
				else
					ret += "STR +"+get_str_large_num(app,skill_link_dam_tbl[v-1]-skill_link_dam_tbl[0],1)+"％";
			}
		}

		return ret;
	}

	// スキル表示
    private void chr_skill_draw(GameLib app, int m_mode)
    {
    	int i, j;
    	int r, g, b;
    	int ix, iy;
    	int bs = 0;

    	int nums;
		int n;
		int draw_w;
		int width = 0;
		int height = 0;
        int idxSta = app.itemIdxSta;
        int disp_item_max_num = 102;
		int[] list = new int[3];

		int sel_mode = 0;
		int cols_num = 1;
		
		int scroll_msg_idx;
		int scroll_act = 0;
		int m_max_cnt_ = 8;

		int ange_idx = app.scr_hensu[269+app.show_chr];
		int old_idx = app.show_chr;
		int old_n = app.itemIdxSta;
		
		// m_max_cnt_ is the page size, 8 by default. In the battle skill list (m_mode 1 with
		// selBtl 5) it shrinks to 4 when the acting character number is 0 or 1, and to 2 for
		// anyone else. m_mode 4 lays the list out in 3 columns.
		if(m_mode==0 || m_mode==1) {
		
			sel_mode = 1;
			
			// Menu flag bit 13 switches to the non-selecting list mode. That mode is passed on as
			// draw mode 2 further down.
			if(m_mode==0 && (app.mnuFlg & (0x1 << 13))!=0) {
				sel_mode = 0;
			}
			else if(m_mode==1) {
				scroll_act = 1;
				if(app.selBtl==5) {
					if(app.scr_hensu[269+app.btl_act_que_tbl[0]]==0 || app.scr_hensu[269+app.btl_act_que_tbl[0]]==1) {
						m_max_cnt_ = 4;
					}
					else {
						m_max_cnt_ = 2;
					}
				}
			}
		}
		else if(m_mode==4) {
			m_max_cnt_ = 8;
			cols_num = 3;
			sel_mode = 1;
			if((app.mnuFlg & (0x1 << 13))!=0) {
				sel_mode = 0;
			}
		}

		menu_title_draw(app,333,7);
		if(m_mode!=1 || app.selBtl!=5) {
			// The page count rounds up, e.g. 17 skills at 8 per page gives (17+7)/8=3 pages. The
			// battle variant draws no page indicator.
			page_window_draw(app,480,75,38,50,(app.have_item_list_max+m_max_cnt_-1)/m_max_cnt_,app.itemIdxSta/m_max_cnt_,app.menu_pos_add_x,960);
		}
		window_draw(app,24,440,916,100,0x1<<6,11,100);

		drag_area_set(0,0,108,960,80*(m_max_cnt_/2),0,0,0,0,0,0,0,0);

		int have_num = app.have_item_list_max;
		
		// The description box is skipped when the list is empty, since itemIdx would not index a
		// real skill. It is also skipped while the menu is sliding horizontally.
		if(have_num>0 && app.menu_pos_spd_x==0) {

			__setColor(app, 0xffffff);
			setShadowColor(app,0);

			for(j=0;j<3;j++) {
				if(japan)
					drawString_sub(app,skl_setumei_chk(app,skill_setumei_tbl[app.have_item_list[app.itemIdx]*3+j],app.have_item_list[app.itemIdx],j),480,448+j*30,9);
				else
					drawString_sub(app,skl_setumei_chk(app,e_skill_setumei_tbl[app.have_item_list[app.itemIdx]*3+j],app.have_item_list[app.itemIdx],j),480,448+j*30,9);
			}

			// Skills 80–95 label their cost as slot break instead of EP. After the loop j is 3, so
			// the cost sits on the row of the third description line.
			if(app.have_item_list[app.itemIdx]>=80 && app.have_item_list[app.itemIdx]<96) {
				if(japan)
					drawString_sub(app,"スロット破壊　"+get_str_large_num(app,ace_shouhi_sp_get(app,app.show_chr,skill_data_tbl[(app.have_item_list[app.itemIdx])][0],app.have_item_list[app.itemIdx]),1),680,448+(j-1)*30,8);
				else
					drawString_sub(app,"Slot break:"+get_str_large_num(app,ace_shouhi_sp_get(app,app.show_chr,skill_data_tbl[(app.have_item_list[app.itemIdx])][0],app.have_item_list[app.itemIdx]),1),680,448+(j-1)*30,8);
			}
			else {
				if(japan)
					drawString_sub(app,"消費ＥＰ　"+get_str_large_num(app,ace_shouhi_sp_get(app,app.show_chr,skill_data_tbl[(app.have_item_list[app.itemIdx])][0],app.have_item_list[app.itemIdx]),1),680,448+(j-1)*30,8);
				else
					drawString_sub(app,"EP consumed:"+get_str_large_num(app,ace_shouhi_sp_get(app,app.show_chr,skill_data_tbl[(app.have_item_list[app.itemIdx])][0],app.have_item_list[app.itemIdx]),1),680,448+(j-1)*30,8);
			}
		}

		j = 0;
		if(sel_mode==0)
			j = 2;
		
		if(m_mode!=1 || app.selBtl!=5) {
			if(japan) {
				item_list_draw2(app,65,108,400,70,420,80,app.have_item_list,skill_name_tbl,app.itemIdxSta,m_max_cnt_,app.have_item_list_max,2,app.itemIdx,j,cols_num,scroll_act,12);
			}
			else {
				item_list_draw2(app,65,108,400,70,420,80,app.have_item_list,e_skill_name_tbl,app.itemIdxSta,m_max_cnt_,app.have_item_list_max,2,app.itemIdx,j,cols_num,scroll_act,12);
			}
		}
		else {
			// The battle variant draws the list at a different position and width and passes 1
			// instead of 2 as the draw mode.
			if(japan) {
				item_list_draw2(app,655-420,108,460,70,480,80,app.have_item_list,skill_name_tbl,app.itemIdxSta,m_max_cnt_,app.have_item_list_max,1,app.itemIdx,j,cols_num,scroll_act,12);
			}
			else {
				item_list_draw2(app,655-420,108,460,70,480,80,app.have_item_list,e_skill_name_tbl,app.itemIdxSta,m_max_cnt_,app.have_item_list_max,1,app.itemIdx,j,cols_num,scroll_act,12);
			}
		}
		
		// With menu flag bit 20 set, the world map is drawn after the menu, with its effects when
		// efe_draw_flg is set.
		if((app.mnuFlg & (0x1 << 20))!=0) {
			world_map_show(app);
			if(app.efe_draw_flg!=0)
				efe_draw(app);
		}

	}

	// 現在のパーティー数
	private int player_num_get(GameLib app)
	{
		int i;
		int num = 0;
		
		// Counts all six party slots holding a non-negative character number, without requiring
		// the filled slots to be contiguous.
		for (i = 0; i < 6; i++) {
			if(app.scr_hensu[269+i]>=0)
				num++;
		}
		
		return num;
	}
}
