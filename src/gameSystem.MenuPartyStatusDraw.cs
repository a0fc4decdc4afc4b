/*
 * Helpers for the menu and battle screens that move list cursors, build and search quest lists,
 * adjust party HP and the trans gauge, and draw status gauges and party status panels. All state
 * lives on the GameLib passed in: party slots are scr_hensu[269+slot], per-character values sit at
 * fixed offsets from there, and cursors are app fields. The cursor wrappers copy a cursor and the
 * first visible index into a two-element array, set item_csr_mode and call item_csr_move_sub, then
 * write the results back. party_stat_draw and ply_stat_one_draw_sub loop over the party slots and
 * call ply_stat_one_draw for each one, which draws through stat_gage_draw2 and
 * chr_trans_gauge_draw.
 */
using UnityEngine;

/**
	ゲームシステム
*/

public partial class gameSystem
{
	/// <summary>
	/// Returns the wep_str_tbl entry for item numbers from KEY_DIR_ANA_ALL up to 129, indexed from
	/// KEY_DIR_ANA_ALL, and the amr_def_tbl entry for 130 to 189, indexed from 130, so item 135
	/// reads amr_def_tbl[5]. Any other number returns 0.
	/// </summary>
	private int get_soubi_dat(GameLib app, int item_no)
	{
		int		par = 0;
	
		if(item_no>=KEY_DIR_ANA_ALL && item_no<130)
		{
			par = wep_str_tbl[item_no - KEY_DIR_ANA_ALL];
		}
		else if(item_no>=130 && item_no<190)
		{
			par = amr_def_tbl[item_no - 130];
		}
		return par;
	}

	/// <summary>
	/// Moves the option cursor in coordinates relative to selOptSta, with a start of 0, as a
	/// one-column wrapping list. The change the move makes to the start is then added back onto
	/// selOptSta. For example, selOpt 5 and selOptSta 3 pass {2, 0}.
	/// </summary>
	private void opt_csr_ctrl(GameLib app, int dsp_max, int max)
	{
		int[] tmp = new int[]{app.selOpt-app.selOptSta,app.selOptSta-app.selOptSta};
		app.item_csr_mode = 0;
		item_csr_move_sub(app, tmp, dsp_max, max, 1);
		app.selOpt = tmp[0] + app.selOptSta;
		app.selOptSta = tmp[1] + app.selOptSta;
	}
	
	/// <summary>
	/// retu is the number of items per row. A single column uses mode 0, where the cursor wraps to
	/// the other end. More columns use mode 1, where wrapping keeps the column and page keys move
	/// within the row.
	/// </summary>
	private void item_csr_ctrl(GameLib app, int dsp_max, int max, int retu)
	{
		int[] tmp = new int[] { app.itemIdx, app.itemIdxSta };
		
		if (retu == 1) {
			app.item_csr_mode = 0;
		}else{
			app.item_csr_mode = 1;
		}
	
		item_csr_move_sub(app, tmp, dsp_max, max, retu);
		app.itemIdx = tmp[0];
		app.itemIdxSta = tmp[1];
	}

	/// <summary>
	/// Same as item_csr_ctrl, except that multi-column lists use mode 2. In mode 2, up and down
	/// stop at the edges of the visible window, and page keys cross to the neighbouring page.
	/// </summary>
	private void item_csr_ctrl2(GameLib app, int dsp_max, int max, int retu)
	{
		int[] tmp = new int[] { app.itemIdx, app.itemIdxSta };

		if (retu == 1) {
			app.item_csr_mode = 0;
		}else{
			app.item_csr_mode = 2;
		}

		item_csr_move_sub(app, tmp, dsp_max, max, retu);
		app.itemIdx = tmp[0];
		app.itemIdxSta = tmp[1];
	}

	/// <summary>
	/// The move is committed only if it leaves the first visible index unchanged. A page change is
	/// turned into a horizontal slide instead: menu_pos_spd_x is set, itemIdx is nudged by one and
	/// itemIdxSta is kept.
	/// </summary>
	private void item_csr_ctrl3(GameLib app, int dsp_max, int max, int retu)
	{
		int[] tmp = new int[] { app.itemIdx, app.itemIdxSta };
		
		if (retu == 1) {
			app.item_csr_mode = 0;
		}else{
			app.item_csr_mode = 2;
		}

		item_csr_move_sub(app, tmp, dsp_max, max, retu);
			
		if (app.itemIdxSta != tmp[1]) {
			// The page number is itemIdxSta/(dsp_max*retu). With dsp_max 4 and retu 2 a page holds
			// 8 items, so a start of 8 is page 1 and PgUp is allowed. With max 20, the last page
			// is (20-1)/8 = 2.
			if (app.itemIdxSta/(dsp_max*retu) > 0 && (app.joyCnt & 0x080) != 0)	//	 PgUp
			{
			 //	 +2 スライド
				app.menu_pos_add_x = 0;
				app.menu_pos_spd_x = 1;
				app.itemIdx++;
			}
			else 
			if (app.itemIdxSta/(dsp_max*retu) < (max-1)/(dsp_max*retu) && (app.joyCnt & 0x040) != 0)	//	 PgDN
			{
			 //	 +2 スライド
				app.menu_pos_add_x = 0;
				app.menu_pos_spd_x = -1;
				app.itemIdx--;
			}
		}else{
			app.itemIdx = tmp[0];
			app.itemIdxSta = tmp[1];
		}
	}

	/// <summary>
	/// csr[0] is the cursor index and csr[1] the first visible index, and both are updated in
	/// place. The window holds dsp_max rows of retu items. A sound request is made only if the
	/// cursor index changed.
	/// </summary>
	private void item_csr_move_sub(GameLib app, int[] csr, int dsp_max, int max, int retu)
	{
		int	tmp;
		int	cur = csr[0];
		long kst;
		int cnt_max;
		
		
		// With an empty list nothing moves and no sound is made.
		if (max <= 0) {
			return;
		}
		
		// cnt_max rounds max up to a whole number of rows: max 7 with retu 3 gives (7+2)/3*3 = 9.
		// A single column reads page keys from joyTrg, and more columns read them from joyCnt. Up
		// and down always read joyCnt.
		if (retu == 1) {
			cnt_max = max;
			kst = app.joyTrg;
		}else{
			cnt_max = (max+(retu-1))/retu*retu;
			kst = app.joyCnt;
		}
			
		if ((app.joyCnt & 0x001) != 0)	//	 十字キー上
		{
			// Mode 2 only steps within the visible rows: a move above the window start is undone
			// instead of scrolling.
			if (app.item_csr_mode == 2) 
			{
				csr[0] -= retu;
				if (csr[0] < csr[1])
				{
					csr[0] += retu;
				}
			}else{
				csr[0] -= retu;
				if (csr[0] < csr[1])
				{
					csr[1] -= retu;
					// Going above the top wraps the window to the last page, or to 0 when
					// everything fits. Mode 0 jumps to the last item. Other modes keep the column
					// by adding cnt_max and step back a row if that goes past the end. Example
					// with retu 3, max 7 and dsp_max 2: cursor 1 becomes -2 then 7, which is not
					// less than 7, so 4, and the start becomes 9-6 = 3.
					if (csr[1] < 0)
					{
						if (max <= dsp_max*retu) {
							csr[1] = 0;
						}else{
							csr[1] = cnt_max-dsp_max*retu;
						}
						if (app.item_csr_mode == 0) {
							csr[0] = max-1;
						}else{
							csr[0] += cnt_max;
							if(csr[0] >= max)
								csr[0] -= retu;
						}
					}
				}
			}
		}
		else 
		if ((app.joyCnt & 0x008) != 0)	//	 十字キー下
		{
			csr[0] += retu;
			// The cursor left the bottom of the window. Mode 2 undoes the move. When the whole
			// list fits, the cursor wraps to the top: item 0 in mode 0, or the same column (csr[0]
			// % retu) otherwise.
			if (csr[0] >= csr[1] + dsp_max*retu)
			{
				if (app.item_csr_mode == 2)
				{
					csr[0] -= retu;
				}else if (max <= dsp_max*retu) {
					if (csr[0] >= max) {
						if (app.item_csr_mode == 0) {
							csr[0] = 0;
						}else{
							csr[0] = csr[0] % retu;
						}
					}
					else {
						csr[0] = csr[0] % max;
					}
				}
				else
				{
					// Otherwise the window scrolls by one row. It wraps to the first page once the
					// start passes the last page start or the cursor runs past max.
					csr[1] += retu;	//	 一つスクロール
					if (csr[1] > cnt_max - dsp_max*retu || csr[0] >= max)	//	 折り返し
					{
						csr[1] = 0;
						if (app.item_csr_mode == 0) {
							csr[0] = 0;
						}else{
							csr[0] = csr[0] % retu;
						}
					}
				}
			}
			else
			{
				// Still inside the window but past the end of a short last row: mode 2 steps back
				// a row, and the other modes wrap to the first row and reset the start.
				if (app.item_csr_mode == 2) 
				{
					if (csr[0] >= max) {
						csr[0] -= retu;
					}
				}else if (csr[0] >= max) {
					if (app.item_csr_mode == 0) {
						csr[0] = 0;
					}else{
						csr[0] = csr[0] % retu;
					}
					csr[1] = 0;
				}
				else {
					csr[0] = csr[0] % max;
				}
			}
		}
		else if ((kst & 0x080) != 0)	//	 PgUp
		{
			// Single column: the window moves up a page, clamped at 0. The cursor jumps to the new
			// window top only if the window really moved. For example, dsp_max 5 and start 3 give
			// start 0 and cursor 0.
			if (retu == 1) {		 //　 一行しかない
				if (max > dsp_max)
				{
					tmp = csr[1];
					csr[1] -= dsp_max;
					if (csr[1] < 0)
						csr[1] = 0;
					if (tmp != csr[1])
						csr[0] = csr[1];
				}
			}else{
				if (app.item_csr_mode == 0) {
					// Mode 0 steps back one item rather than one row, scrolling and wrapping as
					// the up key does.
					csr[0]--;			//	 +2 PgUpの時にカーソルが迷子にならないように修正
					if (csr[0] < csr[1])
					{
						csr[1] = csr[1] - retu;	//	 一つスクロール
						if (csr[1] < 0)			//	 折り返し
						{
							if (cnt_max <= dsp_max*retu) {
								csr[1] = 0;
							}else{
								csr[1] = cnt_max-dsp_max*retu;
							}
							csr[0] = max-1;
						}
					}
				}else if (app.item_csr_mode == 1) {
					// Mode 1 moves left within the row. Leaving the row's first column wraps to
					// its last column, and the loop pulls the cursor back inside a short last row.
					// Example with retu 3, cursor 3 and max 5: 3 becomes 2, then 5, then 4.
					tmp = csr[0]/retu;
					csr[0]--;
					if (csr[0] < 0 || csr[0]/retu != tmp)
					{
						csr[0] += retu;
						while (csr[0] >= max)
							csr[0]--;
					}
				}
				else {
					// Mode 2 leaving a row's first column goes to the last column of the same row
					// on the previous page.
					tmp = csr[0]/retu;
					csr[0]--;
					if (csr[0] < 0 || csr[0]/retu != tmp)
					{
						csr[0]++;
						// If everything fits on one page, the cursor stays on the same row and
						// goes to its last column.
						if (max <= dsp_max*retu) {
							csr[0]+=(retu-1);
							if (csr[0] >= max)
								csr[0] = max-1;
						}else if (csr[1]-dsp_max*retu < 0) {
							// On the first page the window wraps to the last page start: max is
							// floored to a page multiple, minus one page when max is an exact
							// multiple. With a page of 8 and max 20, the start becomes 16 and
							// cursor 0 becomes 16+1 = 17 with retu 2.
							csr[1] = max/(dsp_max*retu)*(dsp_max*retu);
							if (csr[1] == max) {
								csr[1] = max-dsp_max*retu;
								csr[0] += (max- dsp_max*retu)/(dsp_max*retu)*(dsp_max*retu);
							}else{
								csr[0] += (max/(dsp_max*retu)*(dsp_max*retu));
							}
							csr[0]+=(retu-1);
							if (csr[0] >= max)
								csr[0] = max-1;
						}else{
							csr[1] -= dsp_max*retu;
							csr[0] -= dsp_max*retu;
							csr[0]+=(retu-1);
						}
					}
				}
			}
		}
		else if ((kst & 0x040) != 0)	//	 PgDN
		{
			if (retu == 1) {		 //　 一行しかない
				if (max > dsp_max)
				{
					// Single column: the window advances a page and is pulled back so it ends at
					// max. Example with max 12, dsp_max 5 and start 5: the start goes to 10 and is
					// then pulled back to 7, and the cursor becomes 7.
					tmp = csr[1];
					csr[1] += dsp_max;
					if (csr[1] + dsp_max > max)
						csr[1] -= (csr[1] + dsp_max - max);
					if (tmp != csr[1])
						csr[0] = csr[1];
				}
			}else{
				if (app.item_csr_mode == 0) {
					// Mode 0 steps forward one item, scrolling and wrapping as the down key does.
					csr[0]++;			//	 +2 PgDNの時にカーソルが迷子にならないように修正
					if ( csr[0] >= csr[1] + dsp_max*retu)
					{
						if (max < dsp_max*retu) {
							csr[0] = csr[0] % max;
						}else{
							csr[1] = csr[1] + retu;	//	 一つスクロール
							if (csr[1] > cnt_max-dsp_max*retu)	//	 折り返し
							{
								csr[1] = 0;
								csr[0] = 0;
							}
						}
					}
					else if (csr[0] == max)
					{
						csr[0] = 0;
						csr[1] = 0;
					}
					else{
						csr[0] = csr[0] % max;
					}
				}else if (app.item_csr_mode == 1) {
					// Mode 1 moves right within the row. Leaving the row's last column wraps to
					// its first column, and so does passing the end of a short last row.
					tmp = csr[0]/retu;
					csr[0]++;
					if (csr[0]/retu != tmp)
						csr[0]-=retu;
					else if (csr[0] >= max)
						csr[0] = (tmp)*retu;
				}
				else {
					// Mode 2 leaving a row's last column goes to the first column of the same row
					// on the next page. The last page wraps to the first page.
					tmp = csr[0]/retu;
					csr[0]++;
					if (csr[0]/retu != tmp)
					{
						csr[0]--;
						if (max <= dsp_max*retu) {
							csr[0]-=(retu-1);
							if (csr[0] >= max)
								csr[0] = max-1;
						}else if (csr[1]+dsp_max*retu >= max) {
							csr[1] = 0;
							csr[0] = csr[0] % (dsp_max*retu);
							csr[0]-=(retu-1);
						}else{
							csr[1] += dsp_max*retu;
							csr[0] += dsp_max*retu;
							csr[0]-=(retu-1);
							// If the matching row on the next page does not exist, the cursor
							// lands at the start of the last row.
							if (csr[0] >= max)
								csr[0] = (max-1)/retu*retu;
						}
					}else if (csr[0] >= max) {
						// Past the end of a short row, the cursor returns to the row start. When
						// the list spans pages, the window also returns to the first page, at the
						// same row offset within the page.
						if (max <= dsp_max*retu){
							csr[0] = tmp*retu;
						}else{
							csr[1] = 0;
							csr[0] = tmp*retu;
							csr[0] = csr[0] % (dsp_max*retu);
						}
					}
				}
			}
		}
	
		if (cur != csr[0]) {
			snd_req_sub(app, KEY_DIR_3, 1);
		}
	}
	
	/// <summary>
	/// Mode 0 covers quest_narabi_tbl entries 0 to 109, and any other mode covers 110 to the end.
	/// The first loop finds the last entry whose flag at scr_flg[400+id] is nonzero. The second
	/// collects the flagged ids up to it, in table order, into have_item_list. If nothing is
	/// flagged, the list is left empty.
	/// </summary>
	private void set_quest_list(GameLib app, int mode)
	{
		int	i;
		int st, max;
		int quest_num = 0;

		st = 0;
		max = 110;
		
		if (mode != 0) {
			st = 110;
			max = quest_narabi_tbl.Length;
		}

		for (i = st; i < max; i++)
		{
			if (app.scr_flg[400+quest_narabi_tbl[i]] != 0)
				quest_num = i;
		}

		app.have_item_list_max = 0;

		for (i = st; i < quest_num+1; i++)
		{
			if (app.scr_flg[400+quest_narabi_tbl[i]] != 0)
				app.have_item_list[app.have_item_list_max++] = quest_narabi_tbl[i];
		}
	}

	/// <summary>
	/// flg 0 counts the quests in the range whose flag equals 2. Any other flg counts those whose
	/// flag is nonzero.
	/// </summary>
	private short get_quest_num(GameLib app, int flg, int mode)
	{
		int	i;
		short have_quest = 0;
		
		int st, max;

		st = 0;
		max = 110;
		
		if (mode != 0) {
			st = 110;
			max = quest_narabi_tbl.Length;
		}
		
		for (i = st; i < max; i++)
		{
			if (flg == 0) {
				if (app.scr_flg[400+quest_narabi_tbl[i]] == 2) {
					have_quest++;
				}
			}else{
				if (app.scr_flg[400+quest_narabi_tbl[i]] != 0) {
					have_quest++;
				}
			}
		}

		return have_quest;
	}

	/// <summary>
	/// Searches have_item_list, as filled by set_quest_list, for an entry whose flag equals 1. vec
	/// 0 searches backward from now_csr-1 and then from the end, and any other vec searches forward
	/// from now_csr+1 and then from 0. It returns -1 if no entry has the flag. The second pass
	/// covers the whole list, now_csr included.
	/// </summary>
	private short get_quest_no_end_num(GameLib app, int flg, int now_csr, int vec)
	{
		short	ret = -1;
		int		i;

		if (vec == 0) {
			for (i = now_csr-1; i >= 0; i--) {
				if (app.scr_flg[400+app.have_item_list[i]] == 1) {
					ret = (short)i;
					break;
				}
			}
			// i is negative only when the first loop ended without a match, because a break leaves
			// i at the found index.
			if (i < 0) {
				for (i = app.have_item_list_max-1; i >= 0; i--) {
					if (app.scr_flg[400+app.have_item_list[i]] == 1) {
						ret = (short)i;
						break;
					}
				}
			}
		}else{
			for (i = now_csr+1; i < app.have_item_list_max; i++) {
				if (app.scr_flg[400+app.have_item_list[i]] == 1) {
					ret = (short)i;
					break;
				}
			}
			if (i >= app.have_item_list_max) {
				for (i = 0; i < app.have_item_list_max; i++) {
					if (app.scr_flg[400+app.have_item_list[i]] == 1) {
						ret = (short)i;
						break;
					}
				}
			}
		}

		return ret;
	}
// マップ置きアイテム数
	
	private int get_map_item_num(GameLib app, int map, int pla)
	{
		int	i;
		int	sum = 0;
		
		for (i = 0; i < pla; i++)
		{
			sum += map_item_max_tbl[map][i];
		}
		return sum;
	}

	private int get_map_item_cnt(GameLib app, int map, int pla)
	{
		int	sum = map_item_max_tbl[map][pla];
		return sum;
	}
	
	
// ダメージ(状態で数値変更用) idx:対象キャラ
	private int party_dmg(GameLib app, int idx, int dmg)
	{
		int	i;
		int	n;
		int	d;
		int	cnt = 0;
		
		
		for (i = 0; i < 6; i++)
		{
			n = app.scr_hensu[269+i];
			if (n >= 0)
			{
				if (idx != n && idx >= 0)
					continue;
					
				if ((app.scr_hensu[864+n] & 0x8000) != 0)
					continue; 
	
				// Damage is dmg percent of parameter 8, which ply_stat_one_draw uses as maximum
				// HP. It is at least 1: 10% of 250 is 25, and 10% of 5 is 0, raised to 1.
				d = chr_para_get(app, n, 8);
				d = d*dmg/100;
				if (d == 0)
					d = 1;
							
				sint_add2(app, app.scr_hensu, 394+n, 1115+n, d*-1);
				// HP is stored across the two scr_hensu slots read by sint_get2, and it is held at
				// 1, so this damage never reduces a member below 1 HP.
				if (sint_get2(app, app.scr_hensu, 394+n, 1115+n) <= 0)
				{
					sint_set2(app, app.scr_hensu, 394+n, 1115+n, 1);
				}
				cnt++;
			}
		}
		return cnt;
	}

// トランス

	private void chr_trans_gauge_add(GameLib app, int chr, int num)
	{
		// The gauge at 800+chr is clamped in this order: first to the cap at 792+chr, then to 5,
		// then up to 0.
		app.scr_hensu[800+chr] += (short)num;
		
		if (app.scr_hensu[800+chr] > app.scr_hensu[792+chr])
		{
			app.scr_hensu[800+chr] = app.scr_hensu[792+chr];
		}
		else if (app.scr_hensu[800+chr] > 5)
		{
			app.scr_hensu[800+chr] = 5;
		}
		else if (app.scr_hensu[800+chr] < 0)
		{
			app.scr_hensu[800+chr] = 0;
		}
	}
	
	
	private void chr_trans_waku_add(GameLib app, int chr, int num)
	{
		// The cap changes only if there is room in that direction within 1 to 5. A gauge above the
		// new cap is lowered to it. Otherwise, when the cap grows, the gauge gains one too: cap 3
		// and gauge 3 with +1 give 4 and 4.
		if ((app.scr_hensu[792+chr] < 5 && num > 0) || (app.scr_hensu[792+chr] > 1 && num < 0))
		{
			app.scr_hensu[792+chr] += (short)num;
	
			if (app.scr_hensu[792+chr] > 5)
			{
				app.scr_hensu[792+chr] = 5;
			}else if (app.scr_hensu[792+chr] < 1) {
				app.scr_hensu[792+chr] = 1;
			}
			
			if (app.scr_hensu[800+chr] > app.scr_hensu[792+chr]) {
				app.scr_hensu[800+chr] = app.scr_hensu[792+chr];
			}else if(num > 0) {
				app.scr_hensu[800+chr]++;
			}
		}
	}
		
	private void chr_trans_gauge_draw(GameLib app, int chr, int x, int y)
	{
		int	i;
		int	num = app.scr_hensu[800+chr];
		int	waku = app.scr_hensu[792+chr];
		
		draw_ptn(app, 277,x-2,y-2);
		// Draws five cells bottom to top, 14 pixels apart. Cells below the gauge use pattern 233,
		// cells below the cap use 234, and the rest use 235.
		for (i = 0; i < 5; i++)
		{
			if (i < num)
			{
				draw_ptn_sub(app, 233,x,y+56-i*14,100,100,0);
			}else if (i < waku)
			{
				draw_ptn_sub(app, 234,x,y+56-i*14,100,100,0);
			}else{
				draw_ptn_sub(app, 235,x,y+56-i*14,100,100,0);
			}
		}
	}
	
	
	private void stat_gage_draw2(GameLib app, int num, int num_max, int x, int y, int col)
	{
		int[] gaz = new int[]{ 122, 124, 122};
		int[] yaz = new int[]{ 123, 125, 123};
		int	par;
		
		// The fill width is a percentage. Nonzero values under 2% are drawn at 2 so they stay
		// visible: 3 of 200 gives 1 and is drawn at 2. An exact maximum is forced to 100.
		par = num*100/num_max;
		if (num>0 && par<=1)
			par = 2;
		else if (num_max==num)
			par = 100;
		draw_ptn_sub(app, gaz[col], x, y, 100, 100, 0);
		draw_ptn_sub(app, yaz[col], x+2, y, par, 100, 0);
	}
	
	/// <summary>
	/// Same percentage rule as stat_gage_draw2. The frame is always drawn, and the fill is drawn
	/// only when num_max is positive.
	/// </summary>
	private void stat_gage_draw(GameLib app, int num, int num_max, int x, int y, int col)
	{
		int[,] yaz = new int[,] { {118, 119}, {120, 121}, {116, 117} };
		int		par;
	
		draw_ptn(app, yaz[col,0],x,y);
			
		if (num_max > 0) {
			par = num*100/num_max;
			if (num > 0 && par <= 1) {
				par = 2;
			}else if (num_max == num) {
				par = 100;
			}
			draw_ptn_sub(app, yaz[col,1], x+2, y, par, 100, 0);
		}
	}


	/// <summary>
	/// Draws a white frame and a black inner box, then a fill whose width is found in 16.16 fixed
	/// point and a marker pattern centred near the fill's end. Example with wid 200 (198 after the
	/// border), num_max 10 and num 5: 198*65536/10 = 1297612, times 5 divided by 65536 is 99.
	/// </summary>
	private void vol_gage_draw(GameLib app, int num, int num_max, int x, int y, int wid)
	{
		int par;
		int	n;
		int[] col = new int[]{0xffffb7,0xfdc102,0xfb6c02,0x90000a};

		__setColor(app, 0xffffff);
		_fillRect(x+1,y+1,wid,42);
		
		__setColor(app, 0x000000);
		_fillRect(x+2+1,y+2+1,wid-4,38);
		
		wid -= 2;
		x++;
		y++;
		
		if (num_max > 0) {
			par = wid*65536/num_max;
			par = par*num/65536;
			if (num > 0 && par == 0) {
				par = 2;
			}else if (num_max == num) {
				par = wid;
			}
			
			if (num != 0)
			{
				n = 472*2;
				// Uses the source rectangle of all_ptn entry 472 with its width replaced by par,
				// so the fill is cropped to the value.
				SprReq(shared_data.all_img[app.all_idx[236]],x,y,app.all_ptn[n],app.all_ptn[n+1],par,app.all_ptn[n+3],0,0,100,100,0,-1,0);
			}
			
			draw_ptn(app, 222, x+par-36,y-14);
		}
	}

	private void party_stat_draw(GameLib app, int cur, int _lock, int mode, int mnu_sel, int ofs_x)
	{
		int		i,n;
		int		x,y;
		int		a,par;
		int		form;
		int		cnt;
		int		add_y = 0;
		
		
		// Nothing is drawn when no character selection is shown and certain menu flags are set
		// while selMnu is 0 or 1.
		if (app.show_chr_sel == 0) {
			if ((app.mnuFlg & (16 | 8192 | 524288)) != 0) {
				if (app.selMnu == 1 || app.selMnu == 0)
					return;
			}
		}
		
		if (app.battle_flg && app.mnuFlg == 0) {
			add_y = screen_ofy;
		}
		
		// Four slots are laid out 210 pixels apart at y 550, shifted by screen_ofy in battle when
		// no menu is open.
		cnt = 4;
		
		for (i = 0; i < cnt; i++)
		{
			n = app.scr_hensu[269+i];
			x = 90+i*210;
			y = 550+add_y;
			
			if (mode == 0) {
				if (n >= 0) {
					form = 0;
					a = 100;
					// In mode 0, the locked slot, the cursor slot, or every slot when cur is 99,
					// is drawn with form 1.
					if (i == _lock)
					{
						form = 1;
						a = icade_col_par_get();
					}else if (cur >= 0)
					{
						if (i == cur || cur == 99)
						{
							form = 1;
							a = icade_col_par_get();
						}
					}
					ply_stat_one_draw(app, x, y, i, 5, form);	//	 ステータス参照
				}
			}else if (mode == 1) {
				form = 0;
				if (n >= 0)
					ply_stat_one_draw(app, x, y, i, 5, form);	//	 ステータス参照
			}else{
				form = 0;
				ply_stat_one_draw(app, x, y, i, 5, form);	//	 ステータス参照
			}
		}
	}

	private void ply_stat_one_draw_sub(GameLib app, int xx, int yy, int mode)
	{
		int		i;
		int		x,y;
		int		par;
		int		prt_no;
		int		flp;
		int	form;


		// In mode 1 the highlighted slot is the head of btl_act_que_tbl. It is -1, meaning none,
		// while the two battle scroll offsets differ or when the head is not a player index.
		if (mode == 1)
		{
			prt_no = app.btl_act_que_tbl[0];
			
			if ((shared_data.btl_scr_ofs_x != shared_data.btl_scr_ofs_x_sub) || app.btl_act_que_tbl[0] >= app.btl_ply_max)
				prt_no = -1;
			form = 4;
		}else{
			prt_no = app.selCurPos;
			form = 4;
		}
		
		if (mode != 1) {
			for (i = 0; i < form; i++)
			{
				flp = 0;
				int	n;
				n = (int)app.scr_hensu[269+i];
	
				// Mode 7 lays the slots out horizontally 210 apart, mode 2 draws them at the
				// origin, and other modes stack them 144 apart. Modes 7 and 8 never highlight.
				if (mode == 7)
				{
					x = xx+i*210;
					y = yy;
				}else if (mode == 2)
				{
					x = y = 0;
				}else{
					x = xx;
					y = yy + i*144;
				}
				
				if (n >= 0) {
					par = 0;
					if (i == prt_no && mode != 7 && mode != 8)
					{
						flp = 1;
					}
				}
				
				if (n >= 0)
					ply_stat_one_draw(app, x, y, i, mode, flp);
			}
		}else{
			// In battle the slots are drawn in two passes: first mode 1 for portraits and gauges,
			// then mode 12 for labels, numbers and status text. The text is therefore drawn after
			// every portrait.
			for (i = 0; i < form; i++)
			{
				flp = 0;
				x = xx+i*210;
				y = yy;
				
				bool dead_flg = false;
				// In target selection (btl_pha 6) a slot is highlighted when target_set_chk
				// returns nonzero. Otherwise the acting player slot is highlighted while
				// act_chr_flg is set.
				if (app.btl_pha == 6)	//	対象選択
				{
					if (0 != target_set_chk(app, i)) {
						dead_flg = true;
					}
				}else if (i == prt_no && i < app.btl_ply_max && app.act_chr_flg)
				{
					dead_flg = true;
				}
				
				if (dead_flg)
				{
					flp = 1;
					par = 0;
				}else{
					par = 100;
				}
				
				if (app.scr_hensu[269+i] >= 0)
					ply_stat_one_draw(app, x, y, i, 1, flp);
			}
			
			for (i = 0; i < form; i++)
			{
				flp = 0;
				x = xx+i*210;
				y = yy;
				
				if (app.scr_hensu[269+i] >= 0) {
					bool	flg = false;
					
					if (app.btl_pha == 6)	//	対象選択
					{
						if (0 != target_set_chk(app, i)) {
							flg = true;
						}
					}else if (i == prt_no && i < app.btl_ply_max && app.act_chr_flg)
					{
						flg = true;
					}
					
					if (flg)
					{
						flp = 1;
						par = 0;
					}else{
						par = 100;
					}
					
					ply_stat_one_draw(app, x, y, i, 12, flp);
				}
			}
		}
		// ply_stat_draw_flg counts down once per call, but only while not_flip_cnt is 0.
		if (app.ply_stat_draw_flg > 0 && app.not_flip_cnt == 0)
		{
			app.ply_stat_draw_flg--;
		}
	}

	private void ply_stat_one_draw(GameLib app, int x, int y, int party_idx, int mode, int act_flg)
	{
		int	i, n, a, par, hp, hp_max, sp, sp_max, s, j, s2, k;
		int no;
		int	jstat;
		string	s1;
		string	s3 = string.Empty;

		// Mode 10 takes party_idx as a character number and reads a saved snapshot,
		// sav_tmp_dat[menu_csr], for save_item_chr_idx. Other modes map the slot to a character
		// through scr_hensu.
		if (mode == 10) {	//	 アイテム置く
			no = party_idx;
		}else{
			no = app.scr_hensu[269+party_idx];
		}

		k = no;
				
		j = 0;
		
		if (no >= 0)
		{
			if (mode == 10)
			{
				i = app.save_item_chr_idx;
				hp = sint_get2(app, app.sav_tmp_dat[app.menu_csr], KEY_DIR_12+i, 89+i);
				sp = app.sav_tmp_dat[app.menu_csr][KEY_DIR_20+i];
				hp_max = sint_get2(app, app.sav_tmp_dat[app.menu_csr], KEY_DIR_SHARP+i, 97+i);
				sp_max = app.sav_tmp_dat[app.menu_csr][KEY_DIR_MAX+i];
				jstat = app.sav_tmp_dat[app.menu_csr][KEY_DIR_28+i];
				s = app.sav_tmp_dat[app.menu_csr][KEY_DIR_4+i]+1;
				a = 588+no*6;
				n = 0;
			}
			else if (mode != 1 && mode != 12 && !app.battle_flg)
			{
				// Outside battle, live values are used: HP from the paired slots, maximum HP from
				// parameter 8, and maximum EP as the sum of three fields.
				hp = sint_get2(app, app.scr_hensu, 394+no, 1115+no);
				sp = app.scr_hensu[410+no];
				hp_max = chr_para_get(app, no, 8);
				sp_max = app.scr_hensu[418+no] + app.scr_hensu[554+no] + app.scr_hensu[730+no];
				jstat = app.scr_hensu[864+no];
				s = app.scr_hensu[738+no]+1;
				a = 588+no*6;
				n = 0;
			}else{
				// Battle modes 1 and 12, or any draw while battle_flg is set, read the per-slot
				// btl_chr arrays.
				hp = app.btl_chr_hp_write[party_idx];
				sp = app.btl_chr_sp_write[party_idx];
				hp_max = app.btl_chr_hp_max[party_idx];
				sp_max = app.btl_chr_sp_max[party_idx];

				jstat = app.btl_chr_stat[party_idx];
				s = app.scr_hensu[738+no] + 1;
				n = 0;
			}
			s1 = get_chr_name(app, no);

			if (mode == 6)	//	アイテムのステータス強調表示用
			{
				menu_bup_draw_sub(app, x, y, k, 0,0,0,0);
				
				__setColor(app, 0xffffff);
				setShadowColor(app, 0);

				// When menu flag 128 is set and the item's field 2 is from 29 to 34, only the one
				// stat chosen by that field is shown, with its label. Otherwise the HP and EP
				// gauges are drawn.
				if ((app.mnuFlg & 128) != 0 && item_dat_tbl[app.use_item_num][2] >= 29 && item_dat_tbl[app.use_item_num][2] < 35)
				{
					setFont(0, 18);

					n = 0;		
					switch (item_dat_tbl[app.use_item_num][2])
					{
					case 29:	n = chr_para_get(app, no, 8);		if (japan) {s3 = "ＨＰ";}else{s3 = "HP"; } break;
					case 30:	n = app.scr_hensu[418+no] + app.scr_hensu[554+no] + app.scr_hensu[730+no];				if (japan) {s3 = "ＥＰ";}else{s3 = "EP"; } break;
					case 31:	n = app.scr_hensu[474+no] + app.scr_hensu[562+no] + app.scr_hensu[936+no];				if (japan) {s3 = "ＳＴＲ";}else{s3 = "STR "; } break;
					case 32:	n = app.scr_hensu[490+no] + app.scr_hensu[570+no] + app.scr_hensu[944+no];				if (japan) {s3 = "ＶＩＴ";}else{s3 = "VIT"; } break;
					case 33:	n = app.scr_hensu[498+no] + app.scr_hensu[586+no] + app.scr_hensu[960+no];				if (japan) {s3 = "ＭＮＤ";}else{s3 = "MND"; } break;
					case 34:	n = app.scr_hensu[506+no] + app.scr_hensu[578+no] + app.scr_hensu[952+no];				if (japan) {s3 = "ＳＰＤ";}else{s3 = "SPD"; } break;
					}
					drawString_sub(app, s3, x+77, y+3, 8);
					
					draw_kazu_str_sub(app, n, 1, x+77+100, y+3, 1, 8, 15);
				}else{
					setFont(0, 20);
					
					if (japan)
					{
						drawString_sub(app, "Ｈ", x + 60, y + 8, 8);
						drawString_sub(app, "Ｐ", x + 60 + 15, y + 8, 8);
						drawString_sub(app, "Ｅ", x + 60, y + 8 + 35, 8);
						drawString_sub(app, "Ｐ", x + 60 + 15, y + 8 + 35, 8);
					}else{
						drawString_sub(app, "H", x + 60, y + 8, 8);
						drawString_sub(app, "P", x + 60 + 15, y + 8, 8);
						drawString_sub(app, "E", x + 60, y + 8 + 35, 8);
						drawString_sub(app, "P", x + 60 + 15, y + 8 + 35, 8);
					}
					
					stat_gage_draw2(app, hp, hp_max, x+66, y+28, 0);
					stat_gage_draw2(app, sp, sp_max, x+66, y+28+35, 1);
					
					// The HP colour is grey at 0 or below, red below a fifth of the maximum, and
					// green when full: with a maximum of 100, 19 is red and 20 is white. EP turns
					// green when full unless the HP colour is grey.
					i = 0xffffff;
					if (hp <= 0)
					{
						i = 0x949494;
					}else if (hp_max/5 > hp)
					{
						i = 0xff0000;
					}else if (hp == hp_max)
					{
						i = 0x66ff66;
					}
						
					__setColor(app, i);
					draw_kazu_str_sub(app, hp, 1, x + 142, y + 8, 1, 8, 14);
		
					if (i != 0x949494) {
						if (sp == sp_max) {
							i = 0x66ff66;
						}else{
							i = 0xffffff;
						}
					}
					
					__setColor(app, i);
					draw_kazu_str_sub(app, sp, 1, x + 142, y + 8 + 35, 1, 8, 14);
					
				}
				
				setFont(0, 24);
				
			}else if (mode != 2) {
				if (mode != 1 && mode != 12 && mode != 7 && mode != 8)
				{
					menu_bup_draw_sub(app, x, y, k, 0, 0, 0, 0);
					
					setFont(0, 20);	
					__setColor(app, 0xffffff);
					setShadowColor(app, 0);

					if (japan)
					{
						drawString_sub(app, "Ｈ", x + 60, y + 8, 8);
						drawString_sub(app, "Ｐ", x + 60 + 15, y + 8, 8);
						
						drawString_sub(app, "Ｅ", x + 60, y + 8 + 35, 8);
						drawString_sub(app, "Ｐ", x + 60 + 15, y + 8 + 35, 8);
					}else{
						drawString_sub(app, "H", x + 60, y + 8, 8);
						drawString_sub(app, "P", x + 60 + 15, y + 8, 8);
						
						drawString_sub(app, "E", x + 60, y + 8 + 35, 8);
						drawString_sub(app, "P", x + 60 + 15, y + 8 + 35, 8);
					}
					
					stat_gage_draw2(app, hp, hp_max, x+66, y+28, 0);
					stat_gage_draw2(app, sp, sp_max, x+66, y+28+35, 1);
					
					
					i = 0xffffff;
					if (hp <= 0)
					{
						i = 0x949494;
					}else if (hp_max/5 > hp)
					{
						i = 0xff0000;
					}else if (hp == hp_max)
					{
						i = 0x66ff66;
					}
						
					__setColor(app, i);
					draw_kazu_str_sub(app, hp, 1, x + 142, y + 8, 1, 8, 14);
		
		
					if (i != 0x949494) {
						if (sp == sp_max) {
							i = 0x66ff66;
						}else{
							i = 0xffffff;
						}
					}
					
					__setColor(app, i);
					draw_kazu_str_sub(app, sp, 1, x + 142, y + 8 + 35, 1, 8, 14);
					
					setFont(0, 24);
					
				}else if (mode != 7) {
					// Nothing is drawn while bit 19 of btl_chr_flg is set. Bit 21 of btl_chr_flg2
					// makes the display show 0 HP.
					if ((app.btl_chr_flg[party_idx] & (1<<19)) == 0)	//	 昏睡
					{
						if ((app.btl_chr_flg2[party_idx] & (1<<21)) != 0)	//	 エンデュア
						{
							hp = 0;
						}
					
						if (mode == 1)
						{
							// The portrait is drawn with different arguments when the battle HP is
							// 0 or below. The trans gauge is drawn to the right of the gauges.
							if (app.btl_chr_hp[party_idx] <= 0)
							{
								menu_bup_draw_sub(app, x, y, k, 0, 3, 1, 0);
							}else{
								menu_bup_draw_sub(app, x, y, k, 0, 0, 0, 0);
							}
							stat_gage_draw2(app, hp, hp_max, x + 66, y + 28, 0);
							stat_gage_draw2(app, sp, sp_max, x + 66, y + 28 + 35, 1);
							chr_trans_gauge_draw(app, k, x + 30 + 134, y + 8);
						}
		
		
						if (mode == 12)
						{
							setFont(0, 20);	
							__setColor(app, 0xffffff);
							setShadowColor(app, 0);

							if (japan)
							{
								drawString_sub(app, "Ｈ", x + 63, y + 8, 8);
								drawString_sub(app, "Ｐ", x + 63 + 16, y + 8, 8);
								
								drawString_sub(app, "Ｅ", x + 63, y + 8 + 36, 8);
								drawString_sub(app, "Ｐ", x + 63 + 16, y + 8 + 36, 8);
							}else{
								drawString_sub(app, "H", x + 63, y + 8, 8);
								drawString_sub(app, "P", x + 63 + 16, y + 8, 8);
								
								drawString_sub(app, "E", x + 63, y + 8 + 36, 8);
								drawString_sub(app, "P", x + 63 + 16, y + 8 + 36, 8);
							}

							i = 0xffffff;
							if (hp <= 0)
							{
								i = 0x949494;
							}else if (hp_max/5 > hp)
							{
								i = 0xff0000;
							}else if (hp == hp_max)
							{
								i = 0x66ff66;
							}

							__setColor(app, i);
							draw_kazu_str_sub(app, hp, 1, x + 142, y + 8, 1, 8, 12);
			
							// Here the EP full check comes first, so a full EP value is green even
							// when the HP colour is grey.
							if (sp == sp_max) {
								i = 0x66ff66;
							}else if (i != 0x949494) {
								i = 0xffffff;
							}
							
							__setColor(app, i);
							draw_kazu_str_sub(app, sp, 1, x + 142, y + 8 + 35, 1, 8, 12);

							btl_stat_msg_draw(app, party_idx, x , y + 80);
							
							setFont(0, 24);
						}
					}
				}else{
					// Mode 7 draws only the portrait.
					menu_bup_draw_sub(app, x, y, no, 0, 0, 0, 0);
				}
			}
		}
	}
}
