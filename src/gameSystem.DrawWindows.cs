/*
 * Draws the game's screen parts and handles a few related jobs, all through the shared GameLib
 * state passed in as app. Characters are drawn only after chk_scr_area finds them inside a visible
 * scroll view. Boxed windows are built by window_draw from filled rectangles plus corner and
 * stretched edge patterns, and the choice window reuses it once for its body and once per button.
 * A player warp can be held back while an effect wait phase runs. cock_disp runs the per-frame
 * overlay pass, and char_font_set reloads image sets selected by flag bits.
 */
using UnityEngine;

public partial class gameSystem
{
	private void char_disp_sub(gameSystem.GameLib app)
	{
		// Walks the event characters from the last index down to 0, so index 0 is drawn last; only
		// image 103 characters, or the player when scr_flg[KEY_DIR_25] is 2, are candidates.
		for (int i = app.eveChrCnt - 1; i >= 0; i--)
		{
			if (app.gchr_image_num[i] == 103 || (i == app.plyIdx && app.scr_flg[gameSystem.KEY_DIR_25] == 2))
			{
				// Dead characters and those outside every view (zero extra margin) are skipped.
				if (this.gchr_chk_life(app, i) && this.chk_scr_area(app, i, (int)app.gchr_x[i], (int)app.gchr_y[i], 0))
				{
					this.gchr_disp(app, i);
				}
			}
		}
	}

	private void chara_worp(gameSystem.GameLib app, short chipx, short chipy, sbyte muki)
	{
		// The quick-save flag is set before the phase check, so a deferred warp sets it too.
		if (app.scr_hensu[261] == 0)
		{
			app.q_save_flg = true;
		}
		// During effect wait phase 1 the target is only stored in efe_wait_worp_*, and the move
		// happens later, elsewhere.
		if (app.efe_wait_pha == 1)
		{
			app.efe_wait_worp_x = (short)chipx;
			app.efe_wait_worp_y = (short)chipy;
			app.efe_wait_worp_muki = (sbyte)muki;
			return;
		}
		// Moves the player first, then resets its next-position data from the new spot, then sets
		// the scroll flag.
		this.gctrl_chara_worp(app, app.plyIdx, chipx, chipy, muki);
		this.ply_next_pos_init(app);
		app.scr_flg[gameSystem.KEY_DIR_16] = gameSystem.KEY_DIR_4;
	}

	private void worp_pos_para_set(gameSystem.GameLib app)
	{
		// Writes the player's spawn x, y and facing as three parameters, with the count set to
		// match.
		app.makParCnt = 3;
		app.makParDat[0] = app.gchr_make_x[app.plyIdx];
		app.makParDat[1] = app.gchr_make_y[app.plyIdx];
		app.makParDat[2] = (int)app.gchr_make_muki[app.plyIdx];
	}

	private bool chk_scr_area(gameSystem.GameLib app, int num, int x, int y, int ofs)
	{
		// Uses the character's attribute size; a width of 0 or less replaces both width and height
		// with 60, even if the height was set.
		int num2 = (int)app.gchr_atr_size_x[num];
		int num3 = (int)app.gchr_atr_size_y[num];
		if (num2 <= 0)
		{
			num2 = (num3 = 60);
		}
		// Checks views 0 through scr_hensu[290] inclusive and returns true on the first one that
		// overlaps.
		for (int i = 0; i <= app.scr_hensu[290]; i++)
		{
			int num4 = (int)app.v2_scr_x[i];
			int num5 = (int)app.v2_scr_y[i];
			int num6 = (int)app.v2_scr_put_dot_size_x[i];
			int num7 = (int)app.v2_scr_put_dot_size_y[i];
			// When layer 1 is zoomed or zoom_normal_flg is set, the view rectangle is enlarged
			// (half a screen width to the left, 380 up, a screen width and 640 added to the size)
			// and then clamped to the scroll limits.
			if (this.layer_zoom[1] != 1f || (int)this.zoom_normal_flg != 0)
			{
				num4 = (int)app.v2_scr_x[i] - this.screen_width / 2;
				num5 = (int)app.v2_scr_y[i] - 380;
				num6 = (int)app.v2_scr_put_dot_size_x[i] + this.screen_width;
				num7 = (int)app.v2_scr_put_dot_size_y[i] + 640;
				if (num4 < (int)app.scr_min_x)
				{
					num4 = (int)app.scr_min_x;
				}
				if (num5 < (int)app.scr_min_y)
				{
					num5 = (int)app.scr_min_y;
				}
				if (num4 + num6 > (int)app.scr_max_x)
				{
					num6 = (int)app.scr_max_x - num4;
				}
				if (num5 + num7 > (int)app.scr_max_y)
				{
					num7 = (int)app.scr_max_y - num5;
				}
			}
			// Overlap test with a margin of ofs + 60 on every side. Example with ofs 0, view x
			// 1000 and width 960: a 60-wide character passes horizontally when x > 880 and x <
			// 2020.
			if (x + num2 > num4 - ofs - 60 && x < num4 + ofs + num6 + 60 && y + num3 > num5 - ofs - 60 && y < num5 + ofs + num7 + 60)
			{
				return true;
			}
		}
		// If no view matched, the main scroll rectangle is tried with the same margin, but only
		// when scr_flg[KEY_DIR_1] is nonzero.
		return app.scr_flg[gameSystem.KEY_DIR_1] != 0 && x + num2 > app.scr_x - ofs - 60 && x < app.scr_x + ofs + app.scr_put_dot_size_x + 60 && y + num3 > app.scr_y - ofs - 60 && y < app.scr_y + ofs + app.scr_put_dot_size_y + 60;
	}

	private void bonus_status_up(gameSystem.GameLib app, int up_no, int idx)
	{
		// Maps up_no 0 to 5 onto a stat_add_set call; cases 3 and 5 pass 2 as the fourth argument
		// and the others pass 1, and any other up_no does nothing.
		switch (up_no)
		{
		case 0:
			this.stat_add_set(app, idx, 2, 1, 1);
			return;
		case 1:
			this.stat_add_set(app, idx, 3, 1, 1);
			return;
		case 2:
			this.stat_add_set(app, idx, 5, 1, 1);
			return;
		case 3:
			this.stat_add_set(app, idx, 0, 2, 1);
			return;
		case 4:
			this.stat_add_set(app, idx, 4, 1, 1);
			return;
		case 5:
			this.stat_add_set(app, idx, 1, 2, 1);
			return;
		default:
			return;
		}
	}

	private void char_font_set(gameSystem.GameLib app, int flg)
	{
		// Each bit of flg selects one load step, and the steps run in the order written here.
		if ((flg & 1) != 0)
		{
			this.image_ptn_set_name_png(app, "set", gameSystem.KEY_DIR_ANA_ALL3, this.sys00_ptn, 0, 6, gameSystem.KEY_ALL_WORK_IDX);
			this.image_ptn_set_name_png(app, "set1", gameSystem.KEY_DIR_27, null, -1, gameSystem.KEY_DIR_13, gameSystem.KEY_ALL_WORK_IDX);
		}
		if ((flg & 128) != 0)
		{
			// Tile counts round up: (960 + 59) / 60 gives 16, while a width of 1000 gives 17, so a
			// partial tile at the edge still gets a cell.
			app.map_put_size_x = (short)((this.screen_width + 59) / 60);
			app.map_put_size_y = (short)((this.screen_height + 59) / 60);
			app.map_cel_size = 60;
			app.map_cel_line_x = (short)((this.screen_width + 59) / 60);
			this.mov_yuka_chk_init(app);
			this.app_image_load();
			this.menu_bup_img_set(app);
		}
		if ((flg & gameSystem.KEY_DIR_4) != 0)
		{
			// cut_cen_data_flg stays true only around the model load below and is cleared right
			// after it.
			this.shared_data.cut_cen_idx = 0;
			app.cut_cen_data_flg = true;
			// Load mode 2 is chosen when the slot value is not -1 and is at least
			// sys_save[KEY_DIR_31]; otherwise mode 1 is used.
			if (app.scr_hensu[269 + app.ply_fbx_load_idx] != -1 && app.scr_hensu[269 + app.ply_fbx_load_idx] >= (int)app.sys_save[gameSystem.KEY_DIR_31])
			{
				this.btl_chr_fbx_road_idx(app, 0, app.ply_fbx_load_idx, 2);
			}
			else
			{
				this.btl_chr_fbx_road_idx(app, 0, app.ply_fbx_load_idx, 1);
			}
			app.cut_cen_data_flg = false;
		}
		if ((flg & 2) != 0)
		{
			int num = this.chr_ptn_idx_tbl.Length;
			// Copies the first column of chr_ptn_idx_tbl into image_ptn from index 1 up, leaving
			// image_ptn[0] as is; entry 1 is then overwritten.
			for (int i = 1; i < num; i++)
			{
				app.image_ptn[i] = (short)this.chr_ptn_idx_tbl[i][0];
			}
			app.image_ptn[1] = gameSystem.KEY_DIR_ANA_ALL3;
		}
		if ((flg & gameSystem.KEY_DIR_20) != 0)
		{
			this.image_ptn_set_name_png(app, "set1", 11, null, -1, gameSystem.KEY_DIR_9, gameSystem.KEY_ALL_WORK_IDX);
			this.image_ptn_set_name_png(app, "set1", gameSystem.KEY_DIR_MOVE, this.kumo01_ptn, 292, gameSystem.KEY_DIR_12, gameSystem.KEY_ALL_WORK_IDX);
			// When map_op_del_flg is set, the shared set is loaded again and the menu images are
			// reset and reloaded after the new set.
			if (app.map_op_del_flg)
			{
				this.image_ptn_set_name_png(app, "set1", gameSystem.KEY_DIR_27, null, -1, gameSystem.KEY_DIR_13, gameSystem.KEY_ALL_WORK_IDX);
				this.menu_bup_img_reset(app);
				this.app_image_load();
			}
		}
		if ((flg & gameSystem.USER_KEY_BUTTON_MAX) != 0)
		{
			this.image_ptn_set_name_png(app, "set1", 11, null, -1, gameSystem.KEY_DIR_7, gameSystem.KEY_ALL_WORK_IDX);
			// scr_hensu[299] is used as a 1-based row, so it must be at least 1.
			if ((int)this.top_obj_make_area_tbl[(int)app.scr_hensu[299] - 1][0] == 2)
			{
				this.image_ptn_set_name_png(app, "set1", gameSystem.KEY_DIR_MOVE, this.kumo02_ptn, 295, gameSystem.KEY_DIR_14, gameSystem.KEY_ALL_WORK_IDX);
			}
			else
			{
				this.image_ptn_set_name_png(app, "set1", gameSystem.KEY_DIR_MOVE, this.kumo00_ptn, 292, gameSystem.KEY_DIR_11, gameSystem.KEY_ALL_WORK_IDX);
			}
			if (app.map_op_del_flg)
			{
				this.image_ptn_set_name_png(app, "set1", gameSystem.KEY_DIR_27, null, -1, gameSystem.KEY_DIR_13, gameSystem.KEY_ALL_WORK_IDX);
				this.menu_bup_img_reset(app);
				this.app_image_load();
			}
		}
	}

	private void window_draw(gameSystem.GameLib app, int x, int y, int wh, int ht, int mode, int col_num, int alpha)
	{
		// num is a brightness percentage applied to the fill colours, with 100 meaning unchanged.
		int num = 100;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		if ((mode & 1048576) != 0)
		{
			// Alternates between one and two times KEY_DIR_ANA_ALL, switching every two sysTim
			// ticks.
			num = gameSystem.KEY_DIR_ANA_ALL + (app.sysTim / 2 & 1) * gameSystem.KEY_DIR_ANA_ALL;
		}
		else if ((mode & 16384) != 0)
		{
			num = this.icade_col_par_get();
			// Draws a white outline rectangle 2 pixels larger on each side, with its alpha set
			// from the pulsing percentage.
			this.fillRectRGB(x - 2, y - 2, wh + 4, ht + 4, (int)((255 * num / 100 & 255) << gameSystem.KEY_DIR_12 | 16777215), 0, 1);
		}
		if ((mode & 32768) != 0)
		{
			// This bit overrides any brightness set just above.
			num = gameSystem.KEY_DIR_18;
		}
		// The masks are checked in order, so a mode matching 797 never reaches the 160 or
		// USER_KEY_BUTTON_MAX branches.
		if ((mode & 797) != 0)
		{
			num4 = 0;
			// num4 selects the second colour pair in the win_col_tbl row.
			if ((mode & 532) != 0)
			{
				num4 = 2;
			}
			// Colour 11 skips the fill and leaves only the frame.
			if (col_num != 11)
			{
				if (col_num >= 8)
				{
					col_num -= 8;
					num2 = (int)this.win_col_tbl[col_num][num4];
					num3 = (int)this.win_col_tbl[col_num][num4 + 1];
					if (num != 100)
					{
						// Scales each 8-bit channel by num/100; with num 50, a channel of 200
						// becomes 100.
						num2 = ((num2 & 255) * num / 100 | (num2 >> 8 & 255) * num / 100 << 8 | (num2 >> gameSystem.KEY_DIR_4 & 255) * num / 100 << gameSystem.KEY_DIR_4);
						num3 = ((num3 & 255) * num / 100 | (num3 >> 8 & 255) * num / 100 << 8 | (num3 >> gameSystem.KEY_DIR_4 & 255) * num / 100 << gameSystem.KEY_DIR_4);
					}
					// Colours 8 and up reuse rows 0 onward of the table, drawn as a gradient at
					// 80% of alpha.
					this.fillRectGradationRGB(x + 1, y + 1, wh - 2, ht - 2, num2, num3, 80 * alpha / 100, 80 * alpha / 100, 0);
				}
				else if (col_num < 3)
				{
					num2 = (int)this.win_col_tbl[col_num][num4];
					num3 = (int)this.win_col_tbl[col_num][num4 + 1];
					if (num != 100)
					{
						num2 = ((num2 & 255) * num / 100 | (num2 >> 8 & 255) * num / 100 << 8 | (num2 >> gameSystem.KEY_DIR_4 & 255) * num / 100 << gameSystem.KEY_DIR_4);
						num3 = ((num3 & 255) * num / 100 | (num3 >> 8 & 255) * num / 100 << 8 | (num3 >> gameSystem.KEY_DIR_4 & 255) * num / 100 << gameSystem.KEY_DIR_4);
					}
					this.fillRectGradationRGB(x + 1, y + 1, wh - 2, ht - 2, num2, num3, alpha, alpha, 0);
				}
				else
				{
					num2 = (int)this.win_col_tbl[col_num][num4];
					if (num != 100)
					{
						num2 = ((num2 & 255) * num / 100 | (num2 >> 8 & 255) * num / 100 << 8 | (num2 >> gameSystem.KEY_DIR_4 & 255) * num / 100 << gameSystem.KEY_DIR_4);
					}
					// Colours 3 and 4 are solid at full alpha, and higher solid colours at 80%;
					// alpha is turned from a percentage into 0 to 255.
					if (col_num <= 4)
					{
						this.fillRectRGB(x + 1, y + 1, wh - 2, ht - 2, (int)((255 * alpha / 100 & 255) << gameSystem.KEY_DIR_12 | num2), 0, 1);
					}
					else
					{
						this.fillRectRGB(x + 1, y + 1, wh - 2, ht - 2, (int)((255 * (80 * alpha / 100) / 100 & 255) << gameSystem.KEY_DIR_12 | num2), 0, 1);
					}
				}
			}
			int num6 = (wh - gameSystem.KEY_DIR_8) * 65535 / 4;
			int num7 = (ht - gameSystem.KEY_DIR_8) * 65535 / 4;
			// Edge stretch percentages come from fixed point, where 58982 adds about 0.9 before
			// the division truncates.
			int num8 = (num6 * 100 + 58982) / 65535;
			int num9 = (num7 * 100 + 58982) / 65535;
			// Corners are drawn at 100% and the four edges are stretched between them; each mode
			// bit picks its own piece set and corner size.
			if ((mode & gameSystem.KEY_DIR_12) != 0)
			{
				this.draw_ptn_sub2(app, 72, x + 10, y, num8, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 74, x + 10, y + ht - gameSystem.KEY_DIR_30, num8, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 73, x + wh - gameSystem.KEY_DIR_30, y + 10, 100, num9, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 75, x, y + 10, 100, num9, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 68, x, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 69, x + wh - gameSystem.KEY_DIR_30, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 71, x + wh - gameSystem.KEY_DIR_30, y + ht - gameSystem.KEY_DIR_30, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 70, x, y + ht - gameSystem.KEY_DIR_30, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
			}
			else if ((mode & gameSystem.SYS_KEY_BUTTON_OFF) != 0)
			{
				this.draw_ptn_sub2(app, gameSystem.KEY_DIR_MAX, x + 10, y, num8, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 58, x + 10, y + ht - gameSystem.KEY_DIR_16, num8, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 57, x + wh - gameSystem.KEY_DIR_16, y + 10, 100, num9, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 59, x, y + 10, 100, num9, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, gameSystem.KEY_DIR_ANA_ALL3, x, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, gameSystem.KEY_DIR_ANA_ALL4, x + wh - gameSystem.KEY_DIR_16, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, gameSystem.KEY_SENSOR_INIT, x + wh - gameSystem.KEY_DIR_16, y + ht - gameSystem.KEY_DIR_16, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, gameSystem.KEY_DIR_ALL, x, y + ht - gameSystem.KEY_DIR_16, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
			}
			else
			{
				int num10 = 0;
				if ((mode & 4) != 0)
				{
					// Mode bit 4 moves to the pattern set 8 further on, which sel_window_draw_sub
					// uses for disabled buttons.
					num10 = 8;
				}
				this.draw_ptn_sub2(app, gameSystem.KEY_DIR_MAX + num10, x + 10, y, num8, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 58 + num10, x + 10, y + ht - gameSystem.KEY_DIR_16, num8, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 57 + num10, x + wh - gameSystem.KEY_DIR_16, y + 10, 100, num9, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 59 + num10, x, y + 10, 100, num9, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, gameSystem.KEY_DIR_ANA_ALL3 + num10, x, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, gameSystem.KEY_DIR_ANA_ALL4 + num10, x + wh - gameSystem.KEY_DIR_16, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, gameSystem.KEY_SENSOR_INIT + num10, x + wh - gameSystem.KEY_DIR_16, y + ht - gameSystem.KEY_DIR_16, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, gameSystem.KEY_DIR_ALL + num10, x, y + ht - gameSystem.KEY_DIR_16, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				if ((mode & gameSystem.SYS_KEY_BUTTON_ON) != 0)
				{
					// num is reused here as a pulsing percentage for the four corner markers; the
					// fill has already been drawn.
					num = this.icade_col_par_get_sub(2, app.sysTim);
					this.draw_ptn_sub2(app, 255, x + 6, y + 6, gameSystem.KEY_DIR_28, gameSystem.KEY_DIR_28, 0, alpha, num, 0, 0, 0, 0, 0, 0);
					this.draw_ptn_sub2(app, 255, x + wh - gameSystem.KEY_DIR_5, y + 6, gameSystem.KEY_DIR_28, gameSystem.KEY_DIR_28, 0, alpha, num, 0, 0, 0, 0, 0, 0);
					this.draw_ptn_sub2(app, 255, x + wh - gameSystem.KEY_DIR_5, y + ht - gameSystem.KEY_DIR_5, gameSystem.KEY_DIR_28, gameSystem.KEY_DIR_28, 0, alpha, num, 0, 0, 0, 0, 0, 0);
					this.draw_ptn_sub2(app, 255, x + 6, y + ht - gameSystem.KEY_DIR_5, gameSystem.KEY_DIR_28, gameSystem.KEY_DIR_28, 0, alpha, num, 0, 0, 0, 0, 0, 0);
				}
			}
		}
		else if ((mode & 160) != 0)
		{
			if ((mode & 128) != 0 || col_num != 11)
			{
				// This branch uses a fixed two-colour gradient, which bit 128 forces even for
				// colour 11.
				this.fillRectGradationRGB(x + 1, y + 1, wh - 2, ht - 2, 9379102, 5312529, alpha, alpha, 0);
			}
			if ((mode & gameSystem.KEY_DIR_20) != 0)
			{
				// Example: wh 100 gives (90 * 65535 / 3 * 100 + 58982) / 65535 = 3000, so the edge
				// is stretched to 3000%.
				int num6 = (wh - 10) * 65535 / 3;
				int num7 = (ht - 10) * 65535 / 3;
				int num8 = (num6 * 100 + 58982) / 65535;
				int num9 = (num7 * 100 + 58982) / 65535;
				this.draw_ptn_sub2(app, 80, x + 5, y, num8, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 82, x + 5, y + ht - 7, num8, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 81, x + wh - 7, y + 5, 100, num9, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 83, x, y + 5, 100, num9, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 76, x, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 77, x + wh - 7, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 78, x + wh - 7, y + ht - 7, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				this.draw_ptn_sub2(app, 79, x, y + ht - 7, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
			}
		}
		else if ((mode & gameSystem.USER_KEY_BUTTON_MAX) != 0)
		{
			// The bar is scaled against a 920-pixel width: wh 920 gives 100%, and the bar is drawn
			// at the top and 4 pixels above the bottom.
			int num11 = wh * 65535 / 920;
			int num12 = (num11 * 100 + 58982) / 65535;
			this.fillRectRGB(x, y, wh, ht, 2130710113, 0, 1);
			this.draw_ptn_sub(app, 223, x, y, num12, 100, 0);
			this.draw_ptn_sub(app, 223, x, y + ht - 4, num12, 100, 0);
		}
	}

	private void name_window_draw(gameSystem.GameLib app, int x, int y, int wh, int ht)
	{
		// Draws only the single name plate pattern at x, y.
		this.draw_ptn(app, gameSystem.KEY_DIR_ANA_ALL2, x, y);
	}

	private void msg_window_draw(gameSystem.GameLib app, int x, int y, int mode)
	{
		// The window is a fixed 938 by 168; the same rounding formula turns these fixed-point
		// constants into edge stretch percentages.
		int num = 13991722;
		int num2 = (num * 100 + 58982) / 65535;
		int num3 = 1376235;
		int num4 = (num3 * 100 + 58982) / 65535;
		this.draw_ptn_sub(app, gameSystem.KEY_DIR_SC_UP, x + gameSystem.KEY_DIR_30, y, num2, 100, 0);
		this.draw_ptn_sub(app, gameSystem.KEY_DIR_SC_DN, x + 938 - gameSystem.KEY_DIR_30, y + gameSystem.KEY_DIR_30, 100, num4, 0);
		this.draw_ptn_sub(app, gameSystem.KEY_DIR_MENU, x + gameSystem.KEY_DIR_30, y + 168 - gameSystem.KEY_DIR_30, num2, 100, 0);
		this.draw_ptn_sub(app, gameSystem.KEY_DIR_ASTER, x, y + gameSystem.KEY_DIR_30, 100, num4, 0);
		num = 1748565;
		// The centre piece uses a 4095-based fixed point, with 3686 as its rounding term.
		num2 = (num * 100 + 3686) / 4095;
		num3 = 171990;
		num4 = (num3 * 100 + 3686) / 4095;
		this.draw_ptn_sub(app, gameSystem.KEY_DIR_SHARP, x + gameSystem.KEY_DIR_30, y + gameSystem.KEY_DIR_30, num2, num4, 0);
		this.draw_ptn_sub(app, gameSystem.KEY_DIR_28, x, y, 100, 100, 0);
		this.draw_ptn_sub(app, gameSystem.KEY_DIR_29, x + 938 - gameSystem.KEY_DIR_30, y, 100, 100, 0);
		this.draw_ptn_sub(app, gameSystem.KEY_DIR_30, x + 938 - gameSystem.KEY_DIR_30, y + 168 - gameSystem.KEY_DIR_30, 100, 100, 0);
		this.draw_ptn_sub(app, gameSystem.KEY_DIR_31, x, y + 168 - gameSystem.KEY_DIR_30, 100, 100, 0);
		// A bust-up portrait is drawn 104 pixels above the window at the x taken from bup_pos_tbl;
		// position 2 uses a different pattern.
		if (app.bup_active_pos != -1)
		{
			int num5 = gameSystem.KEY_DIR_MOVE;
			if (app.bup_active_pos == 2)
			{
				num5 = gameSystem.KEY_DIR_ANA_ALL;
			}
			this.draw_ptn(app, num5, (int)this.bup_pos_tbl[(int)app.bup_active_pos], y - 104);
		}
	}

	private void sel_window_draw(gameSystem.GameLib app, int x, int y, string[] str_tbl, string[] btn_str_tbl, int sel_max, int sel, int key_start, int key_add)
	{
		// Same as the sub version but with no disabled buttons.
		this.sel_window_draw_sub(app, x, y, str_tbl, btn_str_tbl, null, sel_max, sel, key_start, key_add);
	}

	private void sel_window_draw_sub(gameSystem.GameLib app, int x, int y, string[] str_tbl, string[] btn_str_tbl, int[] btn_enable_tbl, int sel_max, int sel, int key_start, int key_add)
	{
		// sel_max picks the layout row n = sel_max - 2, so at least two buttons are expected.
		int n = sel_max - 2;
		string[] array = new string[5];
		// A first label of "%P" swaps the labels for party member names from scr_hensu[269]
		// onward.
		if (btn_str_tbl[0] == "%P")
		{
			int num = this.player_num_get(app);
			// With two members or fewer, a return button comes first and the names follow; with
			// more, only the names are shown.
			if (num <= 2)
			{
				if (gameSystem.japan)
				{
					array[0] = "戻る";
				}
				else
				{
					array[0] = "Return";
				}
				for (int i = 0; i < num; i++)
				{
					array[i + 1] = this.get_chr_name(app, app.scr_hensu[269 + i]);
				}
			}
			else
			{
				for (int i = 0; i < num; i++)
				{
					array[i] = this.get_chr_name(app, app.scr_hensu[269 + i]);
				}
			}
			btn_str_tbl = array;
		}
		this.window_draw(app, x, y, 860, 230, gameSystem.SYS_KEY_BUTTON_ON, 6, 100);
		this.__setColor(app, 16777215);
		this.setShadowColor(app, 0);
		for (int j = 0; j < str_tbl.Length; j++)
		{
			// Prompt lines are drawn at a fixed x of 480, not relative to x.
			this.drawString_sub(app, str_tbl[j], 480, y + gameSystem.KEY_DIR_12 + j * gameSystem.KEY_DIR_18, 9);
		}
		for (int i = 0; i < sel_max; i++)
		{
			this.__setColor(app, 16777215);
			int num2 = 2;
			int num3 = 1;
			// The highlight (colour 0, pulsing outline, yellow text) shows only while
			// sys_save[KEY_DIR_19] is nonzero.
			if (i == sel && (int)app.sys_save[gameSystem.KEY_DIR_19] != 0)
			{
				num2 = 0;
				num3 |= 16384;
				this.__setColor(app, 16776960);
			}
			if (btn_enable_tbl != null && (int)btn_enable_tbl[i] != 0)
			{
				// A disabled button keeps any highlight outline bit but switches to the greyed
				// frame and grey text.
				num3 = (4 | (num3 & 16384));
				this.__setColor(app, 9737364);
			}
			// Button i sits at x + column 0 + i * column 2, with the width from column 1 and a
			// height of 70; the label is centred in it.
			this.window_draw(app, x + (int)this.sel_btn_pos_tbl[n, 0] + i * (int)this.sel_btn_pos_tbl[n, 2], y + 100, (int)this.sel_btn_pos_tbl[n, 1], 70, num3, num2, 100);
			this.drawString_sub(app, btn_str_tbl[i], x + (int)this.sel_btn_pos_tbl[n, 0] + i * (int)this.sel_btn_pos_tbl[n, 2] + (int)this.sel_btn_pos_tbl[n, 1] / 2, y + 100 + gameSystem.KEY_DIR_11, 9);
			// Only enabled buttons get a touch region; the key id counts up from key_start, or
			// down when key_add is nonzero.
			if (key_start != -1 && (btn_enable_tbl == null || (int)btn_enable_tbl[i] == 0))
			{
				if (key_add == 0)
				{
					this.sys_key_req(key_start + i, x + (int)this.sel_btn_pos_tbl[n, 0] + i * (int)this.sel_btn_pos_tbl[n, 2], y + 100, (int)this.sel_btn_pos_tbl[n, 1], 70, 1, 2);
				}
				else
				{
					this.sys_key_req(key_start - i, x + (int)this.sel_btn_pos_tbl[n, 0] + i * (int)this.sel_btn_pos_tbl[n, 2], y + 100, (int)this.sel_btn_pos_tbl[n, 1], 70, 1, 2);
				}
			}
		}
	}

	private void cock_disp(gameSystem.GameLib app)
	{
		if ((int)app.map_rewrite_flg != 0)
		{
			app.map_rewrite_flg = 0;
		}
		// Takes the pending draw bits and clears them before cock_wrt runs; bits the call does not
		// return are merged back. Example: pending 0b0110 and returned 0b0100 leave 0b0010 for the
		// next pass.
		int cptDrw = app.cptDrw;
		app.cptDrw = 0;
		int num = this.cock_wrt(app, cptDrw);
		app.cptDrw |= (cptDrw & ~num);
		if (app.scr_flg[59] != 0)
		{
			this.__setColor(app, 0);
			// Values 1 and 5 fill black and 3 and 6 fill white; 5 and 6 stop at height 472 +
			// screen_ofy, and other nonzero values only set the colour.
			if (app.scr_flg[59] == 1 || app.scr_flg[59] == 5)
			{
				if (app.scr_flg[59] == 5)
				{
					this._fillRect(0, 0, 960, 472 + this.screen_ofy);
				}
				else
				{
					this._fillRect(0, 0, 960, 640);
				}
			}
			else if (app.scr_flg[59] == 3 || app.scr_flg[59] == 6)
			{
				this.__setColor(app, 16777215);
				if (app.scr_flg[59] == 6)
				{
					this._fillRect(0, 0, 960, 472 + this.screen_ofy);
				}
				else
				{
					this._fillRect(0, 0, 960, 640);
				}
			}
		}
		if ((int)app.btl_pha == gameSystem.KEY_DIR_5)
		{
			this.str_canvas_flush();
		}
		// Effects are drawn only while bit 128 of efe_draw_flg is clear.
		if (app.efe_draw_flg != 0 && (app.efe_draw_flg & 128) == 0)
		{
			this.efe_draw(app);
		}
		// The frame is skipped in game phase KEY_DIR_22 and while the history is shown.
		if (app.gamPha != gameSystem.KEY_DIR_22 && (int)app.rireki_disp_flg == 0)
		{
			this.cock_waku_draw(app, 0);
		}
		this.map_name_ctrl(app);
		if (app.top_msg_tbl_cnt > 0)
		{
			this.top_msg_draw(app);
		}
		// The history is drawn last, so it covers everything drawn before it.
		if ((int)app.rireki_disp_flg != 0)
		{
			this.rireki_draw(app);
		}
	}
}
