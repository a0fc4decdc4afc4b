public partial class gameSystem
{
	/**
	 * 一つの装備品で出来るパラメータ差分表示
	 */
	private void soubi_para_draw(GameLib app, int chr, int i_idx, int x, int y, int mode)
	{
		int line;
		int val;
		int old_atk;
		int old_def;
		int old_mnd;
		int old_spd;
		int old_item;

		// Text is drawn in white with a black shadow; only the stat-change rows below switch
		// colour, per row.
		__setColor(app, 16777215);
		setShadowColor(app, 0);
		// If the candidate is the item already in this character's slot for the current mode, only
		// a label is shown and no stat comparison is made.
		if (i_idx == app.scr_hensu[soubi_idx_tbl[mode] + chr])
		{
			if (japan)
			{
				drawString_sub(app, "装備中", x + 94, y + 27, 8);
			}
			else
			{
				drawString_sub(app, "Equip", x + 94, y + 27, 8);
			}
		}
		else if ((item_dat_tbl[i_idx][3] & 1 << chr) == 0)
		{
			// Reached when bit chr of column 3 in the item's data row is clear; a pattern is drawn
			// and the item is never trial-equipped.
			draw_ptn(app, 101, x + 96, y + 5);
		}
		else
		{
			setFont(0, 18);
			int init = 0;
			old_spd = init;
			old_mnd = init;
			old_def = init;
			old_atk = init;
			// The current stats are captured before the trial equip on the next call, because the
			// same scr_hensu sums are read again afterwards and compared with these values.
			old_atk = get_equ_wep_atk(app, chr, 0);
			// Defence is the sum of four per-character bands, plus an amr_def_tbl entry when the
			// value in band 522 is at least 130 (for example 133 reads entry 3).
			old_def = app.scr_hensu[490 + chr] + app.scr_hensu[570 + chr] + app.scr_hensu[944 + chr] + app.scr_hensu[976 + chr];
			if (app.scr_hensu[522 + chr] >= 130)
			{
				old_def += amr_def_tbl[app.scr_hensu[522 + chr] - 130];
			}
			old_spd = app.scr_hensu[506 + chr] + app.scr_hensu[578 + chr] + app.scr_hensu[952 + chr];
			old_mnd = app.scr_hensu[498 + chr] + app.scr_hensu[586 + chr] + app.scr_hensu[960 + chr];
			old_item = app.scr_hensu[soubi_idx_tbl[mode] + chr];
			// The candidate is equipped for real so that the sums can be recomputed; the previous
			// item is put back once all four stats have been read, so this pairing must stay
			// intact.
			item_soubi_sub(app, mode, i_idx, chr, -1, 1, 1);
			line = 0;
			val = get_equ_wep_atk(app, chr, 0);
			// The attack row is forced even when it is unchanged if this mode's slot base is 514,
			// just as the defence row is forced for base 522.
			if (val - old_atk != 0 || soubi_idx_tbl[mode] == 514)
			{
				if (val < old_atk)
				{
					// A drop is drawn as a red minus (0xFF0000), and a gain as a plus in 0x00FFFF.
					__setColor(app, 16711680);
					drawString_sub(app, "－", x + 77 + 108 - 39, y + 3, 8);
				}
				else
				{
					__setColor(app, 65535);
					drawString_sub(app, "＋", x + 77 + 108 - 39, y + 3, 8);
				}
				// Only the magnitude is printed next to the sign; for example, old 40 and new 35
				// gives a red minus and 5.
				val -= old_atk;
				if (val < 0)
				{
					val *= -1;
				}
				draw_kazu_str_sub(app, val, 1, x + 77 + 108, y + 3, 1, 8, 13);
				// The label set depends on whether the item index is below 190.
				if (i_idx < 190)
				{
					if (japan)
					{
						drawString_sub(app, "攻撃力", x + 77, y + 3, 8);
					}
					else
					{
						drawString_sub(app, "ATK", x + 77, y + 3, 8);
					}
				}
				else if (japan)
				{
					drawString_sub(app, "ＳＴＲ", x + 77, y + 3, 8);
				}
				else
				{
					drawString_sub(app, "STR ", x + 77, y + 3, 8);
				}
				// line counts the rows already drawn, so each later stat moves 20 pixels down;
				// with attack and defence both shown, speed lands at y + 43.
				line++;
			}
			// The defence sum is the same formula as old_def, now evaluated with the candidate
			// equipped.
			val = app.scr_hensu[490 + chr] + app.scr_hensu[570 + chr] + app.scr_hensu[944 + chr] + app.scr_hensu[976 + chr];
			if (app.scr_hensu[522 + chr] >= 130)
			{
				val += amr_def_tbl[app.scr_hensu[522 + chr] - 130];
			}
			if (val - old_def != 0 || soubi_idx_tbl[mode] == 522)
			{
				if (val < old_def)
				{
					__setColor(app, 16711680);
					drawString_sub(app, "－", x + 77 + 108 - 39, y + 3 + line * 20, 8);
				}
				else
				{
					__setColor(app, 65535);
					drawString_sub(app, "＋", x + 77 + 108 - 39, y + 3 + line * 20, 8);
				}
				val -= old_def;
				if (val < 0)
				{
					val *= -1;
				}
				draw_kazu_str_sub(app, val, 1, x + 77 + 108, y + 3 + line * 20, 1, 8, 13);
				if (i_idx < 190)
				{
					if (japan)
					{
						drawString_sub(app, "防御力", x + 77, y + 3 + line * 20, 8);
					}
					else
					{
						drawString_sub(app, "DEF", x + 77, y + 3 + line * 20, 8);
					}
				}
				else if (japan)
				{
					drawString_sub(app, "ＶＩＴ", x + 77, y + 3 + line * 20, 8);
				}
				else
				{
					drawString_sub(app, "VIT", x + 77, y + 3 + line * 20, 8);
				}
				line++;
			}
			val = app.scr_hensu[506 + chr] + app.scr_hensu[578 + chr] + app.scr_hensu[952 + chr];
			if (val - old_spd != 0)
			{
				if (val < old_spd)
				{
					__setColor(app, 16711680);
					drawString_sub(app, "－", x + 77 + 108 - 39, y + 3 + line * 20, 8);
				}
				else
				{
					__setColor(app, 65535);
					drawString_sub(app, "＋", x + 77 + 108 - 39, y + 3 + line * 20, 8);
				}
				val -= old_spd;
				if (val < 0)
				{
					val *= -1;
				}
				draw_kazu_str_sub(app, val, 1, x + 77 + 108, y + 3 + line * 20, 1, 8, 13);
				if (japan)
				{
					drawString_sub(app, "ＳＰＤ", x + 77, y + 3 + line * 20, 8);
				}
				else
				{
					drawString_sub(app, "SPD", x + 77, y + 3 + line * 20, 8);
				}
				line++;
			}
			// Mind is the last row, so line is not advanced after it.
			val = app.scr_hensu[498 + chr] + app.scr_hensu[586 + chr] + app.scr_hensu[960 + chr];
			if (val - old_mnd != 0)
			{
				if (val < old_mnd)
				{
					__setColor(app, 16711680);
					drawString_sub(app, "－", x + 77 + 108 - 39, y + 3 + line * 20, 8);
				}
				else
				{
					__setColor(app, 65535);
					drawString_sub(app, "＋", x + 77 + 108 - 39, y + 3 + line * 20, 8);
				}
				val -= old_mnd;
				if (val < 0)
				{
					val *= -1;
				}
				draw_kazu_str_sub(app, val, 1, x + 77 + 108, y + 3 + line * 20, 1, 8, 13);
				if (japan)
				{
					drawString_sub(app, "ＭＮＤ", x + 77, y + 3 + line * 20, 8);
				}
				else
				{
					drawString_sub(app, "MND", x + 77, y + 3 + line * 20, 8);
				}
			}
			// This restores the font size changed to 18 at the start of this branch.
			setFont(0, 24);
			// The previous item is re-equipped; a negative slot value is restored as 9999, the
			// same value the list code treats as an empty entry.
			if (old_item >= 0)
			{
				item_soubi_sub(app, mode, old_item, chr, -1, 1, 1);
			}
			else
			{
				item_soubi_sub(app, mode, 9999, chr, -1, 1, 1);
			}
		}
	}

	/**
	 * キャラ装備の最強を設定する
	 */
	private void saikyou_soubi_set(GameLib app, int chr, int mode)
	{
		// For each slot, the owned list is rebuilt and the item with the highest get_soubi_dat
		// score is equipped, but only when that score strictly beats the score of the item already
		// worn.
		int slot;
		int idx;
		int best;
		int val;
		int best_val;
		// A nonzero mode limits the pass to slot 0.
		int slot_max = 2;
		if (mode != 0)
		{
			slot_max--;
		}
		for (slot = 0; slot < slot_max; slot++)
		{
			soubi_list_set_sub(app, chr, slot);
			if (app.have_item_list_max > 0)
			{
				// Seeding best_val with the worn item's score means ties never replace it, and
				// among equal candidates the earliest in the list wins.
				best_val = get_soubi_dat(app, app.scr_hensu[soubi_idx_tbl[slot] + chr]);
				best = -1;
				idx = 0;
				for (; idx < app.have_item_list_max;)
				{
					// Entries of 9999 are skipped as empty.
					if (app.have_item_list[idx] != 9999)
					{
						val = get_soubi_dat(app, app.have_item_list[idx]);
						if (val > best_val)
						{
							best = idx;
							best_val = val;
						}
					}
					idx++;
					continue;
				}
				if (best >= 0)
				{
					idx = app.have_item_list[best];
					// soubi_type_tbl2 converts the slot number into the type argument that
					// item_soubi expects.
					item_soubi(app, soubi_type_tbl2[slot], idx, chr, -1, 0);
				}
			}
		}
	}

	/// <summary>
	/// Draws the main menu layers: a selection window or field view depending on state, then the
	/// bottom party-status panel unless mode or the cancel flag suppresses it.
	/// </summary>
	private void menu_main_draw(GameLib app, int mode, int flg)
	{
		int sel_chr;
		int stat_chr;
		// 532496 is 0x82010, so this branch runs when none of bits 0x10, 0x2000 and 0x80000 are
		// set; the else-if below handles bit 0x10.
		if ((flg & 532496) == 0)
		{
			if (app.genCnt != 0)
			{
				if (japan)
				{
					sel_window_draw(app, 50, 205, menu_sel_str_tbl[4], menu_sel_ans_str_tbl[4], 2, app.selAsk, 12, 0);
				}
				else
				{
					sel_window_draw(app, 50, 205, e_menu_sel_str_tbl[4], e_menu_sel_ans_str_tbl[4], 2, app.selAsk, 12, 0);
				}
			}
			else if (app.show_chr_sel == 0)
			{
				// The roll position is read as two 2-byte values at offsets 57 and 59 of the
				// system save, and the short casts keep negative positions.
				int roll_x = (short)bdat_get(app, app.sys_save, 57, 2);
				int roll_y = (short)bdat_get(app, app.sys_save, 59, 2);
				dram_area_set(1, roll_x, roll_y, roll_x - 50, roll_y - 50, 400, 362);
				dram_roll_item_draw(app, 1, roll_x, roll_y, ref app.itemIdxSta, 0, 2);
				window_draw(app, 650 + screen_ofx, 0, 290, 70, 1, 3, 100);
				time_gold_draw(app, 800 + screen_ofx, 10);
			}
			else if (japan)
			{
				// The count passed is player_max + 1 when there are at most two players (2 gives
				// 3) and player_max otherwise (4 gives 4).
				sel_window_draw_sub(app, 50, 205, menu_sel_str_tbl[app.selMnu], menu_sel_ans_str_tbl[app.selMnu], app.sel_window_enable_tbl, (app.player_max <= 2) ? (app.player_max + 1) : app.player_max, app.show_chr, 12, 0);
			}
			else
			{
				sel_window_draw_sub(app, 50, 205, e_menu_sel_str_tbl[app.selMnu], e_menu_sel_ans_str_tbl[app.selMnu], app.sel_window_enable_tbl, (app.player_max <= 2) ? (app.player_max + 1) : app.player_max, app.show_chr, 12, 0);
			}
		}
		else if ((flg & 16) != 0)
		{
			// The full-screen backdrop is skipped for menus 4 and 5, and for menus 2 and 8 when
			// selSys is 0.
			if ((app.selMnu != 2 && app.selMnu != 8) || app.selSys != 0)
			{
				if (app.selMnu != 5 && app.selMnu != 4)
				{
					window_draw(app, 0, 0, 960, 640, 8, 5, 100);
				}
			}
		}
		// -1 means no character is highlighted; a status character is set only in menu 3 with
		// mnuFlg bit 16.
		stat_chr = (sel_chr = -1);
		if (app.show_chr_sel != 0)
		{
			sel_chr = app.show_chr;
			if (app.selMnu == 3 && (app.mnuFlg & 16) != 0)
			{
				stat_chr = sel_chr;
			}
		}
		// A nonzero mode or the cancel flag stops here, before the bottom panel.
		if (mode != 0 || app.sub_cock_draw_cancel_flg != 0)
		{
			return;
		}
		if ((flg & 16) != 0 && app.selMnu == 2 && app.selSys != 0)
		{
			time_gold_draw(app, 800, 10);
		}
		if ((flg & 16) == 0 || (app.selSys == 0 && app.selMnu == 2))
		{
			// The panel spans y 540 to 640: a 10-pixel gradient, an 80-pixel body with 0xCC000000
			// ORed into its colour, and a 10-pixel gradient back out.
			fillRectGradationRGB(80, 540, 810, 10, win_col_tbl[5][0], win_col_tbl[5][0], 0, 80, 0);
			fillRectRGB(80, 550, 810, 80, (int)win_col_tbl[5][0] | -872415232, 0, 1);
			fillRectGradationRGB(80, 630, 810, 10, win_col_tbl[5][0], win_col_tbl[5][0], 80, 0, 0);
			party_stat_draw(app, sel_chr, stat_chr, 0, app.selMnu, 0);
		}
		else
		{
			if ((app.mnuFlg & 8320) != 0 && app.dialogFlg == 0)
			{
				if (app.item_use_mode == 6 || app.item_use_mode == 2)
				{
					sel_chr = 99;
				}
				else
				{
					sel_chr = app.selUse;
				}
			}
			if ((app.mnuFlg & 8320) == 0)
			{
				if (app.selMnu == 5 || app.selMnu == 4)
				{
					fillRectGradationRGB(80, 540, 810, 10, win_col_tbl[5][0], win_col_tbl[5][0], 0, 80, 0);
					fillRectRGB(80, 550, 810, 80, (int)win_col_tbl[5][0] | -872415232, 0, 1);
					fillRectGradationRGB(80, 630, 810, 10, win_col_tbl[5][0], win_col_tbl[5][0], 80, 0, 0);
				}
				party_stat_draw(app, sel_chr, stat_chr, 0, app.selMnu, 0);
			}
		}
	}

	/// <summary>
	/// Returns the position in have_item_list, not the quest number, of the first entry whose flag
	/// is 1; failing that, flag 3; failing that, flag 2. It returns -1 when none match.
	/// </summary>
	private short get_top_quest_no(GameLib app)
	{
		int i;
		short result = -1;
		for (i = 0; i < app.have_item_list_max; i++)
		{
			if (app.scr_flg[400 + app.have_item_list[i]] == 1)
			{
				result = (short)i;
				break;
			}
		}
		if (result == -1)
		{
			for (i = 0; i < app.have_item_list_max; i++)
			{
				if (app.scr_flg[400 + app.have_item_list[i]] == 3)
				{
					result = (short)i;
					break;
				}
			}
			if (result == -1)
			{
				for (i = 0; i < app.have_item_list_max; i++)
				{
					if (app.scr_flg[400 + app.have_item_list[i]] == 2)
					{
						result = (short)i;
						break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Mode 0 scans the first 110 entries of quest_narabi_tbl and any other mode scans the rest. It
	/// returns the table value of the first entry whose flag in the given array is 1, or -1.
	/// </summary>
	private short get_now_quest(GameLib app, sbyte[] flg, int mode)
	{
		int start = 0;
		int end = 110;
		if (mode != 0)
		{
			start = 110;
			end = quest_narabi_tbl.Length;
		}
		int i;
		short result = -1;
		for (i = start; i < end; i++)
		{
			if (flg[400 + quest_narabi_tbl[i]] == 1)
			{
				result = quest_narabi_tbl[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// The two tracking slots are cleared to 200, the free marker, and slot 0 is then claimed for
	/// the player character.
	/// </summary>
	private void mov_yuka_chk_init(GameLib app)
	{
		int i;
		for (i = 0; i < 2;)
		{
			app.mov_yuka_x[i] = 0;
			app.mov_yuka_y[i] = 0;
			app.mov_yuka_chk_chr[i] = 200;
			i++;
		}
		app.mov_yuka_chk_chr[0] = (short)app.plyIdx;
	}

	/// <summary>
	/// Returns the slot tracking cidx, or -1 when neither slot holds it.
	/// </summary>
	private int mov_yuka_ctrl_idx_get(GameLib app, int cidx)
	{
		int i=0;
		while (i < 2)
		{
			if (app.mov_yuka_chk_chr[i] == cidx)
			{
				return i;
			}
			i++;
		}
		return -1;
	}

	/// <summary>
	/// An existing slot for cidx wins over a free one: with slots [200, 5] and cidx 5, slot 0 is
	/// noted first but slot 1 is returned. The result is -1 when both slots hold other characters.
	/// </summary>
	private int mov_yuka_ctrl_chr_set(GameLib app, int cidx)
	{
		int i;
		int slot = -1;
		for (i = 0; i < 2;)
		{
			if (app.mov_yuka_chk_chr[i] == 200)
			{
				if (slot == -1)
				{
					slot = i;
				}
			}
			else if (app.mov_yuka_chk_chr[i] == cidx)
			{
				slot = i;
				break;
			}
			i++;
		}
		if (slot != -1)
		{
			app.mov_yuka_chk_chr[slot] = (short)cidx;
		}
		return slot;
	}

	/// <summary>
	/// Freeing a slot also zeroes its pending movement so that a later occupant does not inherit
	/// it.
	/// </summary>
	private int mov_yuka_ctrl_chr_clr(GameLib app, int cidx)
	{
		int i=0;
		while (i < 2)
		{
			if (app.mov_yuka_chk_chr[i] == cidx)
			{
				app.mov_yuka_chk_chr[i] = 200;
				app.mov_yuka_x[i] = 0;
				app.mov_yuka_y[i] = 0;
				return i;
			}
			i++;
		}
		return -1;
	}

	/// <summary>
	/// The player is assumed to be in slot 0 without a lookup, and any other untracked character
	/// reports 0.
	/// </summary>
	private int mov_yuka_chk(GameLib app, int cidx)
	{
		int i;
		int result;
		int cell;
		int midx = 0;
		if (cidx != app.plyIdx)
		{
			midx = mov_yuka_ctrl_idx_get(app, cidx);
			if (midx == -1)
			{
				return 0;
			}
		}
		result = 0;
		// Nothing is checked unless scr_hensu[299] is set; for the player, scr_hensu[304] and
		// [1109] must also be zero.
		if (app.scr_hensu[299] != 0 && (cidx != app.plyIdx || (app.scr_hensu[304] == 0 && app.scr_hensu[1109] == 0)))
		{
			int map_idx = gctrl_map_png_idx_get(app);
			// The tile is found by floor division of the pixel position by 60, unlike the
			// sub-routines below, which add 30 and round to the nearest tile.
			cell = app.map_data_put[app.gchr_x[cidx] / 60][app.gchr_y[cidx] / 60] & 65535;
			
			if ((MyukaTbl[map_idx][0] != -1 && cell >= MyukaTbl[map_idx][0] && cell <= MyukaTbl[map_idx][1]) || app.mov_yuka_x[midx] != 0 || app.mov_yuka_y[midx] != 0)
			{
				if (app.gchr_x[cidx] % 60 == 0 && app.gchr_y[cidx] % 60 == 0)
				{
					i = 0;
					// Only the first four codes from the map's conveyor base count here, even
					// though the range test above uses both table columns.
					while (i < 4)
					{
						if (cell == MyukaTbl[map_idx][0] + i)
						{
							result = 1;
							break;
						}
						i++;
					}
					if (result != 0)
					{
						return result;
					}
				}
			}
			if (KyukaTbl[map_idx] != -1 || app.mov_yuka_x[midx] != 0 || app.mov_yuka_y[midx] != 0)
			{
				if (app.gchr_x[cidx] % 60 == 0 && app.gchr_y[cidx] % 60 == 0 && cell == KyukaTbl[map_idx])
				{
					result = 1;
				}
			}
			// Any pending slide, or a target that differs from the current position, also counts
			// as being on a moving floor.
			if (result == 0 && (app.mov_yuka_x[midx] != 0 || app.mov_yuka_y[midx] != 0 || app.gchr_object_x[cidx] != app.gchr_x[cidx] || app.gchr_object_y[cidx] != app.gchr_y[cidx]))
			{
				result = 1;
			}
		}
		return result;
	}

	/// <summary>
	/// For each tracked character that has reached its target tile, the conveyor step is run to
	/// decide the next one.
	/// </summary>
	private void jidou_yuka_mov_chk(GameLib app)
	{
		int i;
		int chr;
		if (app.scr_hensu[299] == 0)
		{
			return;
		}
		for (i = 0; i < 2;)
		{
			chr = app.mov_yuka_chk_chr[i];
			if (chr != 200)
			{
				if (app.gchr_object_x[chr] == app.gchr_x[chr] && app.gchr_object_y[chr] == app.gchr_y[chr])
				{
					jidou_yuka_mov_chk_sub(app, chr, i);
				}
			}
			i++;
		}
	}

	private void jidou_yuka_mov_chk_sub(GameLib app, int cidx, int midx)
	{
		int cell;
		int map_idx;
		int ready;
		int cel_size;
		sbyte force = 0;
		cel_size = 60;
		map_idx = gctrl_map_png_idx_get(app);
		// The tile is taken at the nearest cell centre, so a character up to 29 pixels past a
		// boundary still reads the earlier tile.
		cell = app.map_data_put[(app.gchr_x[cidx] + cel_size / 2) / cel_size][(app.gchr_y[cidx] + cel_size / 2) / cel_size] & 65535;
		if ((MyukaTbl[map_idx][0] != -1 && cell >= MyukaTbl[map_idx][0] && cell <= MyukaTbl[map_idx][1]) || app.mov_yuka_x[midx] != 0 || app.mov_yuka_y[midx] != 0)
		{
			// Route and next-position state are reset whenever the character stands on a conveyor
			// or is already sliding.
			GSYS.route_ctrl_init(1);
			ply_next_pos_init(app);
			ready = 0;
			if (app.mov_yuka_x[midx] == 0 && app.mov_yuka_y[midx] == 0)
			{
				// Before a slide starts, the target coordinate across the belt is snapped: codes
				// base and base+2 snap y, and codes base+1 and base+3 snap x.
				if (cell == MyukaTbl[map_idx][0] || cell == MyukaTbl[map_idx][0] + 2)
				{
					app.gchr_object_y[cidx] = (short)((app.gchr_y[cidx] + cel_size / 2) / cel_size * cel_size);
				}
				else if (cell == MyukaTbl[map_idx][0] + 1 || cell == MyukaTbl[map_idx][0] + 3)
				{
					app.gchr_object_x[cidx] = (short)((app.gchr_x[cidx] + cel_size / 2) / cel_size * cel_size);
				}
				// The slide starts only once the character is aligned on the axis just snapped; a
				// slide already in progress is always ready.
				if ((cell == MyukaTbl[map_idx][0] + 1 || cell == MyukaTbl[map_idx][0] + 3) && app.gchr_x[cidx] % cel_size == 0 || (cell == MyukaTbl[map_idx][0] || cell == MyukaTbl[map_idx][0] + 2) && app.gchr_y[cidx] % cel_size == 0)
				{
					ready = 1;
				}
			}
			else
			{
				ready = 1;
			}
			if (ready != 0)
			{
				// The code offset sets the direction: +0 is +60 x, +1 is -60 y, +2 is -60 x and +3
				// is +60 y, with facing 0 to 3 to match.
				if (cell == MyukaTbl[map_idx][0])
				{
					app.mov_yuka_x[midx] = 60;
					app.mov_yuka_y[midx] = 0;
					app.gchr_move_muki[cidx] = 0;
					if ((app.gchr_flg[cidx] & 2048) != 0)
					{
						force = 1;
					}
				}
				else if (cell == MyukaTbl[map_idx][0] + 1)
				{
					app.mov_yuka_x[midx] = 0;
					app.mov_yuka_y[midx] = -60;
					app.gchr_move_muki[cidx] = 1;
					if ((app.gchr_flg[cidx] & 2048) != 0)
					{
						force = 1;
					}
				}
				else if (cell == MyukaTbl[map_idx][0] + 2)
				{
					app.mov_yuka_x[midx] = -60;
					app.mov_yuka_y[midx] = 0;
					app.gchr_move_muki[cidx] = 2;
					if ((app.gchr_flg[cidx] & 2048) != 0)
					{
						force = 1;
					}
				}
				else if (cell == MyukaTbl[map_idx][0] + 3)
				{
					app.mov_yuka_x[midx] = 0;
					app.mov_yuka_y[midx] = 60;
					app.gchr_move_muki[cidx] = 3;
					if ((app.gchr_flg[cidx] & 2048) != 0)
					{
						force = 1;
					}
				}
				else if ((app.gchr_flg[cidx] & 1024) != 0)
				{
					app.mov_yuka_x[midx] = 0;
					app.mov_yuka_y[midx] = 0;
					// -1089 is the complement of 1088, so this clears flag bits 1024 and 64 when
					// the character leaves the belt.
					app.gchr_flg[cidx] &= -1089;
				}
			}
		}
		// While ice flag 2048 is set, the belt moves the character only if it stands on one of the
		// four direction codes.
		if ((app.gchr_flg[cidx] & 2048) != 0 && (int)force != 1)
		{
			return;
		}
		if (app.mov_yuka_x[midx] != 0 || app.mov_yuka_y[midx] != 0)
		{
			app.gchr_object_x[cidx] += app.mov_yuka_x[midx];
			app.gchr_object_y[cidx] += app.mov_yuka_y[midx];
			// The target is advanced one tile and snapped to the 60-pixel grid.
			app.gchr_object_x[cidx] = (short)((app.gchr_object_x[cidx] + cel_size / 2) / cel_size * cel_size);
			app.gchr_object_y[cidx] = (short)((app.gchr_object_y[cidx] + cel_size / 2) / cel_size * cel_size);
			// Speed is twice the per-step distance; if cel_move_cnt were 6, this gives 60 / 6 * 2
			// = 20.
			app.gchr_spd[cidx] = (short)(60 / (int)cel_move_cnt * 2);
			app.gchr_flg[cidx] |= 1088;
			if (cidx == app.plyIdx)
			{
				app.sftKeyChg = 0;
				app.sftKeyChg2 = 0;
				app.jidou_muki = -1;
			}
		}
	}

	/// <summary>
	/// Same loop as the conveyor check, but the player is skipped while scr_hensu[304] or [1109] is
	/// set.
	/// </summary>
	private void ice_yuka_mov_chk(GameLib app)
	{
		int i;
		int chr;
		if (app.scr_hensu[299] == 0)
		{
			return;
		}
		for (i = 0; i < 2;)
		{
			chr = app.mov_yuka_chk_chr[i];
			if (chr != 200)
			{
				if (chr != app.plyIdx || (app.scr_hensu[304] == 0 && app.scr_hensu[1109] == 0))
				{
					if (app.gchr_object_x[chr] == app.gchr_x[chr] && app.gchr_object_y[chr] == app.gchr_y[chr])
					{
						ice_yuka_mov_chk_sub(app, chr, i);
					}
				}
			}
			i++;
		}
	}

	private void ice_yuka_mov_chk_sub(GameLib app, int cidx, int midx)
	{
		// Ice movement is frozen while mnuFlg bit 32 is set.
		if ((app.mnuFlg & 32) != 0)
		{
			return;
		}
		int cell;
		int dx;
		int dy;
		int hit;
		int i;
		int step_x;
		int step_y;
		int muki_y;
		int muki_x;
		int cel_size = 60;
		if (app.scr_hensu[299] == 0)
		{
			return;
		}
		int map_idx = gctrl_map_png_idx_get(app);
		cell = app.map_data_put[(app.gchr_x[cidx] + cel_size / 2) / cel_size][(app.gchr_y[cidx] + cel_size / 2) / cel_size] & 65535;
		if (KyukaTbl[map_idx] != -1 || app.mov_yuka_x[midx] != 0 || app.mov_yuka_y[midx] != 0)
		{
			if (cell == KyukaTbl[map_idx])
			{
				dx = (dy = 0);
				GSYS.route_ctrl_init(1);
				ply_next_pos_init(app);
				// The facing maps to a one-tile vector: 0 right, 1 up, 2 left, 3 down, 4 up-right,
				// 5 up-left, 6 down-left, 7 down-right; any other facing leaves it at zero.
				if (app.gchr_move_muki[cidx] == 0)
				{
					dx = 60;
					dy = 0;
				}
				else if (app.gchr_move_muki[cidx] == 1)
				{
					dx = 0;
					dy = -60;
				}
				else if (app.gchr_move_muki[cidx] == 2)
				{
					dx = -60;
					dy = 0;
				}
				else if (app.gchr_move_muki[cidx] == 3)
				{
					dx = 0;
					dy = 60;
				}
				else if (app.gchr_move_muki[cidx] == 4)
				{
					dx = 60;
					dy = -60;
				}
				else if (app.gchr_move_muki[cidx] == 7)
				{
					dx = 60;
					dy = 60;
				}
				else if (app.gchr_move_muki[cidx] == 5)
				{
					dx = -60;
					dy = -60;
				}
				else if (app.gchr_move_muki[cidx] == 6)
				{
					dx = -60;
					dy = 60;
				}
				hit = 0;
				// A blocked target has each nonzero component shortened by 60 / cel_move_cnt and
				// is probed again; with a value of 4, dx goes 60, 45, 30, 15. If every probe is
				// blocked, hit stays 1.
				for (i = 0; i < (int)cel_move_cnt; i++)
				{
					hit = mov_hit_chk(app, cidx, (short)(app.gchr_x[cidx] + dx), (short)(app.gchr_y[cidx] + dy), app.gchr_move_muki[cidx], 0);
					// A probe counts as blocked when its result is at least atrWlk[1] or has bit
					// 8192 set.
					if (hit >= app.atrWlk[1] || (hit & 8192) != 0)
					{
						hit = 1;
					}
					else
					{
						hit = 0;
						break;
					}
					if (hit != 0)
					{
						if (dx != 0)
						{
							if (dx > 0)
							{
								dx -= 60 / (int)cel_move_cnt;
							}
							else
							{
								dx += 60 / (int)cel_move_cnt;
							}
						}
						if (dy != 0)
						{
							if (dy > 0)
							{
								dy -= 60 / (int)cel_move_cnt;
							}
							else
							{
								dy += 60 / (int)cel_move_cnt;
							}
						}
					}
				}
				// When a diagonal is fully blocked, the code tries to slide along one axis: first
				// the x step alone, then the y step alone, turning to the matching cardinal facing
				// and dropping the other component.
				if (hit != 0 && app.gchr_move_muki[cidx] >= 4 && app.gchr_move_muki[cidx] <= 7)
				{
					hit = 0;
					if (app.gchr_move_muki[cidx] == 4)
					{
						dx = 60;
						dy = -60;
						step_x = 60 / (int)cel_move_cnt;
						step_y = -(60 / (int)cel_move_cnt);
						muki_y = 1;
						muki_x = 0;
					}
					else if (app.gchr_move_muki[cidx] == 7)
					{
						dx = 60;
						dy = 60;
						step_x = 60 / (int)cel_move_cnt;
						step_y = 60 / (int)cel_move_cnt;
						muki_y = 3;
						muki_x = 0;
					}
					else if (app.gchr_move_muki[cidx] == 5)
					{
						dx = -60;
						dy = -60;
						step_x = -(60 / (int)cel_move_cnt);
						step_y = -(60 / (int)cel_move_cnt);
						muki_y = 1;
						muki_x = 2;
					}
					else
					{
						dx = -60;
						dy = 60;
						step_x = -(60 / (int)cel_move_cnt);
						step_y = 60 / (int)cel_move_cnt;
						muki_y = 3;
						muki_x = 2;
					}
					hit = mov_hit_chk(app, cidx, (short)(app.gchr_x[cidx] + step_x), (short)app.gchr_y[cidx], app.gchr_move_muki[cidx], 0);
					if (hit >= app.atrWlk[1] || (hit & 8192) != 0)
					{
						hit = mov_hit_chk(app, cidx, (short)app.gchr_x[cidx], (short)(app.gchr_y[cidx] + step_y), app.gchr_move_muki[cidx], 0);
						if (hit >= app.atrWlk[1] || (hit & 8192) != 0)
						{
							hit = 1;
						}
						else
						{
							hit = 0;
							app.gchr_move_muki[cidx] = (sbyte)muki_y;
							dx = 0;
						}
					}
					else
					{
						hit = 0;
						app.gchr_move_muki[cidx] = (sbyte)muki_x;
						dy = 0;
					}
					// The single-axis vector then goes through the same shortening probe.
					if (hit == 0)
					{
						i = 0;
						for (; i < (int)cel_move_cnt;)
						{
							hit = mov_hit_chk(app, cidx, (short)(app.gchr_x[cidx] + dx), (short)(app.gchr_y[cidx] + dy), app.gchr_move_muki[cidx], 0);
							if (hit >= app.atrWlk[1] || (hit & 8192) != 0)
							{
								hit = 1;
							}
							else
							{
								hit = 0;
								break;
							}
							if (hit != 0)
							{
								if (dx != 0)
								{
									if (dx > 0)
									{
										dx -= 60 / (int)cel_move_cnt;
									}
									else
									{
										dx += 60 / (int)cel_move_cnt;
									}
								}
								if (dy != 0)
								{
									if (dy > 0)
									{
										dy -= 60 / (int)cel_move_cnt;
									}
									else
									{
										dy += 60 / (int)cel_move_cnt;
									}
								}
							}
							i++;
						}
					}
				}
				if (hit == 0)
				{
					app.mov_yuka_x[midx] = (short)dx;
					app.mov_yuka_y[midx] = (short)dy;
				}
				else
				{
					// -2113 is the complement of 2112, so a blocked slide clears flag bits 2048
					// and 64 along with the vector.
					app.mov_yuka_x[midx] = 0;
					app.mov_yuka_y[midx] = 0;
					app.gchr_flg[cidx] &= -2113;
				}
			}
			else if ((app.gchr_flg[cidx] & 2048) != 0)
			{
				app.mov_yuka_x[midx] = 0;
				app.mov_yuka_y[midx] = 0;
				app.gchr_flg[cidx] &= -2113;
				app.ply_old_x = app.gchr_object_x[cidx];
				app.ply_old_y = app.gchr_object_y[cidx];
			}
		}
		// The ice vector is applied only when the conveyor bit 1024 is clear; only cardinal
		// directions are snapped to the grid, and diagonals are not.
		if ((app.gchr_flg[cidx] & 1024) == 0 && (app.mov_yuka_x[midx] != 0 || app.mov_yuka_y[midx] != 0))
		{
			app.gchr_object_x[cidx] += app.mov_yuka_x[midx];
			app.gchr_object_y[cidx] += app.mov_yuka_y[midx];
			if (app.gchr_move_muki[cidx] == 0 || app.gchr_move_muki[cidx] == 2)
			{
				app.gchr_object_x[cidx] = (short)((app.gchr_object_x[cidx] + cel_size / 2) / cel_size * cel_size);
			}
			else if (app.gchr_move_muki[cidx] == 1 || app.gchr_move_muki[cidx] == 3)
			{
				app.gchr_object_y[cidx] = (short)((app.gchr_object_y[cidx] + cel_size / 2) / cel_size * cel_size);
			}
			app.gchr_flg[cidx] |= 2112;
			app.sftKeyChg = 0;
			app.sftKeyChg2 = 0;
		}
	}

	/// <summary>
	/// An sp of -1 means the base cost is looked up: the battle array is used in battle, and
	/// otherwise a save variable indexed through scr_hensu[269 + idx].
	/// </summary>
	private int ace_shouhi_sp_get(GameLib app, int idx, int sp, int skl_idx)
	{
		if (sp == -1)
		{
			if (app.battle_flg)
			{
				sp = app.btl_chr_sp_write[idx];
			}
			else
			{
				sp = app.scr_hensu[410 + app.scr_hensu[269 + idx]];
			}
		}
		// Skill indexes of 80 and above return the base cost unchanged.
		if (skl_idx < 80)
		{
			// Wearing any of the seven listed items halves the cost with a floor of 1; an input of
			// 0 also becomes 1.
			if (chr_soubi_chk(app, idx, 57) != 0 || chr_soubi_chk(app, idx, 77) != 0 || chr_soubi_chk(app, idx, 97) != 0 || chr_soubi_chk(app, idx, 117) != 0 || chr_soubi_chk(app, idx, 182) != 0 || chr_soubi_chk(app, idx, 183) != 0 || chr_soubi_chk(app, idx, 184) != 0)
			{
				sp >>= 1;
				if (sp <= 0)
				{
					sp = 1;
				}
			}
			// In battle, flag2 bit 0x10000000 halves the cost again, so 5 becomes 2 and then 1.
			// Bit 4096 is checked last and forces 0.
			if (app.battle_flg)
			{
				if ((app.btl_chr_flg2[idx] & 268435456L) != 0)
				{
					sp >>= 1;
					if (sp <= 0)
					{
						sp = 1;
					}
				}
				if ((app.btl_chr_flg2[idx] & 4096) != 0)
				{
					sp = 0;
				}
			}
		}
		return sp;
	}

	/// <summary>
	/// Returns column 0 of the character's weapon-type row.
	/// </summary>
	private int get_wep_type(GameLib app, int chr, int mode)
	{
		return (int)chr_soubi_wep_tbl[chr][0];
	}

	/// <summary>
	/// type -1 resolves to column 0, so it returns 0. Otherwise the result is the column among 0 to
	/// 2 that matches type, or 0 when none does.
	/// </summary>
	private int get_wep_type_tbl_idx(GameLib app, int chr, int type)
	{
		int i = -1;
		if (type == -1)
		{
			type = get_wep_type(app, chr, 0);
		}
		for (i = 0; i < 3; i++)
		{
			if ((int)chr_soubi_wep_tbl[chr][i] == type)
			{
				break;
			}
		}
		if (i == 3)
		{
			i = 0;
		}
		return i;
	}

	/// <summary>
	/// x is the right edge of the seconds field; with 19 pixels per glyph, hours sit at x - 114,
	/// colons at x - 95 and x - 38, and minutes at x - 57.
	/// </summary>
	private void time_draw(GameLib app, int x, int y, int hour, int minute, int second)
	{
		int i;
		// An hour of -1 draws dashes in place of all three fields and ignores minute and second;
		// the hour dashes run leftward from x - 114.
		if (hour == -1)
		{
			for (i = 0; i < 3; i++)
			{
				drawString_sub(app, "－", x - 114 - i * 19, y, 8);
			}
		}
		else
		{
			draw_kazu_str_sub(app, hour, 1, x - 114, y, 1, 8, 19);
		}
		drawString_sub(app, "：", x - 95, y, 8);
		if (hour == -1)
		{
			for (i = 0; i < 2; i++)
			{
				drawString_sub(app, "－", x - 57 - i * 19, y, 8);
			}
		}
		else
		{
			// Minutes and seconds pass 2 where hours pass 1 as the second argument of
			// draw_kazu_str_sub.
			draw_kazu_str_sub(app, minute, 2, x - 57, y, 1, 8, 19);
		}
		drawString_sub(app, "：", x - 38, y, 8);
		if (hour == -1)
		{
			for (i = 0; i < 2; i++)
			{
				drawString_sub(app, "－", x - i * 19, y, 8);
			}
		}
		else
		{
			draw_kazu_str_sub(app, second, 2, x, y, 1, 8, 19);
		}
	}
}
