/*
 * Draws the scrolling extra map layer and one or two split views, wraps image loading and pattern
 * drawing, and packs counters into short arrays. A pattern number p uses four entries of
 * app.all_ptn starting at p*4 (source x, y, width, height). app.all_idx[p] names the image slot,
 * and img_type_tbl for that slot picks the draw path: type 1 goes through SprReqSub or
 * IdrawImageNumCut, type 2 through drawTex3D_img. For each view, v2_ctrl_draw loads the saved
 * per-view scroll state into the live scr_* fields, draws, then stores it back. The counter
 * helpers split int and long values into 16-bit words.
 */
using UnityEngine;

public partial class gameSystem{
	/// <summary>
	/// Draws the map_ex_data layer for the visible cells, one column at a time and top to bottom
	/// within each column. All tiles go into one batch on a single texture, opened by tex_req_start
	/// and closed by tex_req_end.
	/// </summary>
	private void map_write_ex(GameLib app)
	{
		// First visible cell column and row come from the scroll position in pixels. For example,
		// scr_x 100 with 32-pixel cells gives column 3.
		int num = app.scr_x / app.map_cel_size;
		int num2 = app.scr_y / app.map_cel_size;
		int num3 = app.scr_put_size_x;
		int num4 = app.scr_put_size_y;
		int num5 = 0;
		int num6 = 0;
		// Effect 7, while its timer is above 1, picks a shake offset from the frames elapsed since
		// the effect started, mod 6. Otherwise back_shake uses the system timer mod 6. Either way
		// shake_pos_tbl needs six rows of x,y pairs.
		if (app.efe_draw_flg == 7 && app.efe_draw_time > 1)
		{
			int num7 = (int)(app.efe_draw_st_time - app.efe_draw_time) % 6;
			num5 = (int)this.shake_pos_tbl[num7][0];
			num6 = (int)this.shake_pos_tbl[num7][1];
		}
		else if (this.shared_data.back_shake != 0)
		{
			int num8 = app.sysTim % 6;
			num5 = (int)this.shake_pos_tbl[num8][0];
			num6 = (int)this.shake_pos_tbl[num8][1];
		}
		// An empty map (width 0) returns before any texture state is touched, so nothing here
		// needs undoing.
		if (app.map_size_x == 0)
		{
			return;
		}
		// Draws one extra column or row while the view is not at the far edge of the map, so the
		// partly visible cell at the trailing edge is covered.
		if (num < (int)(app.map_size_x - app.scr_put_size_x))
		{
			num3++;
		}
		if (num2 < (int)(app.map_size_y - app.scr_put_size_y))
		{
			num4++;
		}
		int num9 = num + num3;
		int num10 = num2 + num4;
		// Pixel x of the first column is the view offset, minus the part of a cell already
		// scrolled past, plus the write and centring offsets, minus screen_ofx. With scr_x 100,
		// 32-pixel cells and zero offsets this gives -4, so column 3 starts 4 pixels left of the
		// view.
		int num11 = (int)app.scr_ofs_x - app.scr_x % app.map_cel_size + (int)app.map_write_ofx + (int)app.map_stop_err_ofx - this.screen_ofx;
		int num12 = (int)app.scr_ofs_y - app.scr_y % app.map_cel_size + (int)app.map_write_ofy - this.screen_ofy;
		// Keeps the top y so each new column restarts at the first row.
		int num13 = num12;
		// Entries 4030 and 4031 are the width and height of pattern 1007, the first pattern of the
		// extra tile set (1007*4 = 4028).
		int num14 = (int)(app.all_ptn[4030] & 65535);
		int num15 = (int)(app.all_ptn[4031] & 65535);
		// The texture handle is kept to 15 bits. The font request passes the same handle with the
		// 32768 bit added.
		this.shared_data.map_write_texture = (int)(this.shared_data.all_img[(int)gameSystem.KEY_DIR_17] & 32767);
		this.spr_req_font_set((int)(this.shared_data.map_write_texture | 32768));		
		// A half-texel offset is set for the map batch and reset to 0 at the end. The two calls
		// must stay paired or later sprites inherit the offset.
		this.set_tex_pofs(0.5f);
		this.tex_req_start(this.shared_data.map_write_texture);
		for (int i = num; i < num9; i++)
		{
			num12 = num13;
			int num16 = num14;
			if (num11 - (int)app.scr_ofs_x + num14 > (int)app.scr_put_dot_size_x)
			{
				num16 = (int)app.scr_put_dot_size_x - (num11 - (int)app.scr_ofs_x);
			}
			for (int j = num2; j < num10; j++)
			{
				if ((int)(app.map_ex_data[i][j] & 63) != 255)
				{
					// Tile number t (low 6 bits of the cell) maps to pattern 1007+t, whose source
					// rectangle starts at all_ptn[(1007+t)*4]. For example, tile 5 gives pattern
					// 1012 and entries 4048 to 4051.
					int num17 = 1007 + (int)(app.map_ex_data[i][j] & 63);
					int num18 = num17 * 4;
					// Draws the tile only when its pattern's image index is below 57.
					if ((int)app.all_idx[num17] < 57)
					{
						this.drawAtPointMapBuff_Write(this.shared_data.map_write_texture, num11 + num5, num12 + num6, (int)(app.all_ptn[num18] & 65535), (int)(app.all_ptn[num18 + 1] & 65535), (int)(app.all_ptn[num18 + 2] & 65535), (int)(app.all_ptn[num18 + 3] & 65535), 1);
					}
				}
				// Steps down one cell per row. The column step on x follows after the inner loop.
				num12 += app.map_cel_size;
			}
			num11 += app.map_cel_size;
		}
		this.tex_req_end();
		this.set_tex_pofs(0f);
	}
	/// <summary>
	/// Draws each active view, from the highest index in scr_hensu[290] down to 0. Each pass loads
	/// that view's state, draws, and stores the state back, so scrolling done during drawing stays
	/// with the view. With two views, a divider line is drawn last.
	/// </summary>
	private void v2_ctrl_draw(GameLib app)
	{
		for (int num = (int)app.scr_hensu[290]; num >= 0; num--)
		{
			app.v2_scr_idx = num;
			app.v2_scr_chr = (int)app.scr_hensu[291 + num];
			this.gctrl_v2_scr_push(app, num);
			// The full visible width is saved because a stop error narrows it to
			// map_stop_err_sizex cells while this view draws. It is restored before the state is
			// popped, so the stored view keeps the full width.
			short map_put_size_x = app.map_put_size_x;
			if (app.map_stop_err_flg != 0)
			{
				app.map_put_size_x = app.map_stop_err_sizex;
				app.scr_put_size_x = app.map_stop_err_sizex;
				app.scr_put_dot_size_x = app.map_stop_err_sizex * app.map_cel_size;
			}
			int scr_x = app.scr_x;
			// When a rewrite is requested, the map scrolls to follow this view's character unless
			// scr_tobi_flg is set. A value of 2 is cleared so that the next rewrite follows again.
			if (app.map_rewrite_flg != 0)
			{
				if (app.scr_tobi_flg == 0)
				{
					this.gctrl_scroll_map(app, (int)app.gchr_x[app.v2_scr_chr], (int)app.gchr_y[app.v2_scr_chr], 0, 0, this.screen_width, this.screen_height, 0);
				}
				else if (app.scr_tobi_flg == 2)
				{
					app.scr_tobi_flg = 0;
				}
			}
			// The map is written in two layers, 0 below the characters and 1 above them, and
			// speech balloons go on top. Changing this order changes what covers what.
			this.gctrl_scr_map_write(app, (int)app.v2_scr_ofs_x[num], (int)app.v2_scr_ofs_y[num], 0);
			this.char_disp(app);
			this.gctrl_scr_map_write(app, (int)app.v2_scr_ofs_x[num], (int)app.v2_scr_ofs_y[num], 1);
			this.fukidasi_draw(app);
			// While scr_hensu[299] and scr_stop_cnt are both positive, areas outside the map are
			// filled in color 0. The part right of the map is filled when the view is at its
			// maximum scroll, and the part left of it when at its minimum. Fixed extents of 960 by
			// 640 are used.
			if (app.scr_hensu[299] > 0 && app.scr_stop_cnt > 0)
			{
				this.__setColor(app, 0);
				int num2;
				int num3;
				if (app.scr_x + (int)app.scr_put_dot_size_x >= app.scr_max_x)
				{
					// Right fill starts just past the visible map, at the same origin used by
					// map_write_ex (without screen_ofx) plus the visible width in pixels.
					num2 = (int)app.scr_ofs_x - app.scr_x % app.map_cel_size + (int)app.map_write_ofx + (int)app.map_stop_err_ofx + (int)app.scr_put_dot_size_x;
					num3 = (int)app.scr_ofs_y - app.scr_y % app.map_cel_size + (int)app.map_write_ofy;
					this._fillRect(num2, num3, 960 - num2, 640);
				}
				if (app.scr_x <= app.scr_min_x)
				{
					num2 = (int)app.scr_ofs_x - app.scr_x % app.map_cel_size + (int)app.map_write_ofx + (int)app.map_stop_err_ofx;
					num3 = (int)app.scr_ofs_y - app.scr_y % app.map_cel_size + (int)app.map_write_ofy;
					// The left fill is drawn only when the map starts right of x 0, which avoids a
					// zero or negative width.
					if (num2 > 0)
					{
						this._fillRect(0, num3, num2, 640);
					}
				}
			}
			if (app.map_stop_err_flg == 1)
			{
				this.__setColor(app, 0);
			}
			else if (app.map_stop_err_flg == 2)
			{
				this.__setColor(app, 0);
			}
			if (app.map_stop_err_flg != 0)
			{
				app.map_put_size_x = map_put_size_x;
				app.scr_put_size_x = (int)map_put_size_x;
				app.scr_put_dot_size_x = (int)map_put_size_x * app.map_cel_size;
			}
			this.gctrl_v2_scr_pop(app, num);
		}
		// With two views, draws a 2-pixel-wide line in color 16777215, centred on view 1's left
		// edge and as tall as view 1.
		if (app.scr_hensu[290] != 0)
		{
			this.__setColor(app, 16777215);
			this._fillRect(app.v2_scr_ofs_x[1] - 1, (int)app.v2_scr_ofs_y[1], 2, (int)app.v2_scr_put_dot_size_y[1]);
		}
	}
	private void v2_scr_cnt_set(GameLib app, int cnt)
	{
		// Keeps only bit 0, so the stored highest view index is 0 or 1. For example, cnt 2 stores
		// 0 (one view) and cnt 3 stores 1.
		app.scr_hensu[290] = (short)(cnt & 1);
	}
	/// <summary>
	/// Copies saved state for view idx into the live scroll fields and the mini-map fields.
	/// v2_scr_pop below copies the same fields back in the opposite direction.
	/// </summary>
	private void v2_scr_push(GameLib app, int idx)
	{
		app.scr_x = (int)app.v2_scr_x[idx];
		app.scr_y = (int)app.v2_scr_y[idx];
		app.scr_min_x = (int)app.v2_scr_min_x[idx];
		app.scr_min_y = (int)app.v2_scr_min_y[idx];
		app.scr_max_x = (int)app.v2_scr_max_x[idx];
		app.scr_max_y = (int)app.v2_scr_max_y[idx];
		app.scr_put_size_x = (int)app.v2_scr_put_size_x[idx];
		app.scr_put_size_y = (int)app.v2_scr_put_size_y[idx];
		app.scr_put_dot_size_x = (int)app.v2_scr_put_dot_size_x[idx];
		app.scr_put_dot_size_y = (int)app.v2_scr_put_dot_size_y[idx];
		app.scr_ofs_x = (int)app.v2_scr_ofs_x[idx];
		app.scr_ofs_y = (int)app.v2_scr_ofs_y[idx];
		app.mini_scr_x = (int)app.v2_mini_scr_x[idx];
		app.mini_scr_y = (int)app.v2_mini_scr_y[idx];
		app.mini_scr_put_size_x = (int)app.v2_mini_scr_put_size_x[idx];
		app.mini_scr_put_size_y = (int)app.v2_mini_scr_put_size_y[idx];
		app.mini_scr_put_dot_size_x = (int)app.v2_mini_scr_put_dot_size_x[idx];
		app.mini_scr_put_dot_size_y = (int)app.v2_mini_scr_put_dot_size_y[idx];
	}
	private void v2_scr_pop(GameLib app, int idx)
	{
		app.v2_scr_x[idx] = app.scr_x;
		app.v2_scr_y[idx] = app.scr_y;
		app.v2_scr_min_x[idx] = app.scr_min_x;
		app.v2_scr_min_y[idx] = app.scr_min_y;
		app.v2_scr_max_x[idx] = app.scr_max_x;
		app.v2_scr_max_y[idx] = app.scr_max_y;
		app.v2_scr_put_size_x[idx] = app.scr_put_size_x;
		app.v2_scr_put_size_y[idx] = app.scr_put_size_y;
		app.v2_scr_put_dot_size_x[idx] = app.scr_put_dot_size_x;
		app.v2_scr_put_dot_size_y[idx] = app.scr_put_dot_size_y;
		app.v2_scr_ofs_x[idx] = app.scr_ofs_x;
		app.v2_scr_ofs_y[idx] = app.scr_ofs_y;
		app.v2_mini_scr_x[idx] = app.mini_scr_x;
		app.v2_mini_scr_y[idx] = app.mini_scr_y;
		app.v2_mini_scr_put_size_x[idx] = app.mini_scr_put_size_x;
		app.v2_mini_scr_put_size_y[idx] = app.mini_scr_put_size_y;
		app.v2_mini_scr_put_dot_size_x[idx] = app.mini_scr_put_dot_size_x;
		app.v2_mini_scr_put_dot_size_y[idx] = app.mini_scr_put_dot_size_y;
	}
	/// <summary>
	/// Sets the scroll limits for view idx. When a limit is given and the allowed x range is
	/// narrower than the visible width in pixels, the map is drawn narrower and centred. For
	/// example, 15 cells of 32 pixels gives 480, and a range of 0..400 is 80 short, so the offset
	/// is 40. The narrowed width is screen_width/60 rounded up, so 960 gives 16. Flag 1 marks a
	/// non-zero left limit and flag 2 a zero one. These stop fields are shared by all views.
	/// </summary>
	private void v2_scr_stop_set(GameLib app, int idx, int min_x, int min_y, int max_x, int max_y)
	{
		app.map_stop_err_flg = 0;
		app.map_stop_err_ofx = 0;
		// When all four limits are zero, the stop fields stay cleared and the zeros are still
		// stored as limits.
		if (min_x != 0 || max_x != 0 || min_y != 0 || max_y != 0)
		{
			if (max_x - min_x < (int)app.map_put_size_x * app.map_cel_size)
			{
				app.map_stop_err_flg = 2;
				int num = (this.screen_width + 59) / 60;
				app.map_stop_err_sizex = (short)num;
				app.map_stop_err_ofx = (short)((int)((int)app.map_put_size_x * app.map_cel_size - (max_x - min_x)) / 2);
				if (min_x != 0)
				{
					app.map_stop_err_flg = 1;
				}
			}
		}
		app.v2_scr_min_x[idx] = min_x;
		app.v2_scr_min_y[idx] = min_y;
		app.v2_scr_max_x[idx] = max_x;
		app.v2_scr_max_y[idx] = max_y;
	}
	/// <summary>
	/// Attaches view idx to character chr and starts its scroll at the character's position. Pixel
	/// sizes are the cell counts times the cell size. Limits are not touched here; v2_scr_stop_set
	/// sets them.
	/// </summary>
	private void v2_scr_data_set(GameLib app, int idx, int chr, int ofs_x, int ofs_y, int put_x, int put_y)
	{
		app.scr_hensu[291 + idx] = (short)chr;
		app.v2_scr_x[idx] = app.gchr_x[chr];
		app.v2_scr_y[idx] = app.gchr_y[chr];
		app.v2_scr_put_size_x[idx] = put_x;
		app.v2_scr_put_size_y[idx] = put_y;
		app.v2_scr_put_dot_size_x[idx] = put_x * app.map_cel_size;
		app.v2_scr_put_dot_size_y[idx] = put_y * app.map_cel_size;
		app.v2_scr_ofs_x[idx] = ofs_x;
		app.v2_scr_ofs_y[idx] = ofs_y;
		app.v2_mini_scr_x[idx] = app.v2_scr_x[idx];
		app.v2_mini_scr_y[idx] = app.v2_scr_y[idx];
		app.v2_mini_scr_put_size_x[idx] = app.mini_map_put_size_x;
		app.v2_mini_scr_put_size_y[idx] = app.mini_map_put_size_y;
		app.v2_mini_scr_put_dot_size_x[idx] = (int)app.mini_map_put_size_x * app.map_cel_size;
		app.v2_mini_scr_put_dot_size_y[idx] = (int)app.mini_map_put_size_y * app.map_cel_size;
	}
	/// <summary>
	/// Returns the first view whose area overlaps the character's box, or -1 if none does. Each
	/// area is widened by one cell up and to the left. View 0 is tested first, so it wins when both
	/// views overlap. For example, a character at x 90 and 20 wide overlaps a view at x 100, since
	/// 110 &gt; 68.
	/// </summary>
	private int v2_chr_view_idx_area_get(GameLib app, int chr)
	{
		int num = app.gchr_x[chr];
		int num2 = app.gchr_y[chr];
		int num3 = app.gchr_atr_size_x[chr];
		int num4 = app.gchr_atr_size_y[chr];
		for (int i = 0; i <= (int)app.scr_hensu[290]; i++)
		{
			if (num + num3 > (int)app.v2_scr_x[i] - app.map_cel_size && num < (int)app.v2_scr_x[i] + (int)app.v2_scr_put_dot_size_x[i] && num2 + num4 > (int)app.v2_scr_y[i] - app.map_cel_size && num2 < (int)app.v2_scr_y[i] + (int)app.v2_scr_put_dot_size_y[i])
			{
				return i;
			}
		}
		return -1;
	}
	private void char_view_change(GameLib app, int num)
	{
		this.gctrl_char_view_change(app, num);
	}
	/// <summary>
	/// Returns the view that follows chr: 0, then 1 but only when two views are active, otherwise
	/// -1.
	/// </summary>
	private int v2_chr_view_chk(GameLib app, int chr)
	{
		if ((int)app.scr_hensu[291] == chr)
		{
			return 0;
		}
		if (app.scr_hensu[290] == 1 && (int)app.scr_hensu[292] == chr)
		{
			return 1;
		}
		return -1;
	}
	private void image_ptn_set(GameLib app, int name, int imgIdx, short[] ptnTbl, int ptnIdx, int num, int pal)
	{
		this.java_image_ptn_set_sub(app, name, imgIdx, ptnTbl, ptnIdx, num, pal, -1, 0);
	}
	private void image_ptn_set_name(GameLib app, string name, int imgIdx, short[] ptnTbl, int ptnIdx, int num, int pal)
	{
		// Builds the file name as name, underscore, and num padded to three digits. For example,
		// "map" and 7 give "map_007". The slot is marked type 1 whatever the load result.
		string name2 = string.Format("{0}_{1:D3}", name, num);
		if (app.cut_cen_data_flg)
		{
			this.java_image_ptn_set_file(app, name2, imgIdx, ptnTbl, ptnIdx, pal, 1);
		}
		else
		{
			this.java_image_ptn_set_file(app, name2, imgIdx, ptnTbl, ptnIdx, pal, 0);
		}
		app.img_type_tbl[imgIdx] = 1;
	}
	private void image_ptn_set_name_png(GameLib app, string name, int imgIdx, short[] ptnTbl, int ptnIdx, int num, int pal)
	{
		string name2 = string.Format("{0}_{1:D3}", name, num);
		// Outside the Japanese build, the listed numbers of "set1" and "set" load a name with an
		// "e" prefix. For example, "set" and 4 give "eset_004". Other numbers keep the plain name.
		if (!gameSystem.japan)
		{
			if (name.Equals("set1"))
			{
				switch (num)
				{
				case 31:
				case 32:
				case 34:
				case 35:
				case 36:
				case 38:
				case 39:
				case 40:
				case 41:
				case 42:
					name2 = string.Format("e{0}_{1:D3}", name, num);
					break;
				}
			}
			else if (name.Equals("set"))
			{
				switch (num)
				{
				case 0:
				case 4:
				case 6:
				case 12:
				case 13:
				case 14:
				case 22:
					name2 = string.Format("e{0}_{1:D3}", name, num);
					break;
				}
			}
		}
		if (app.cut_cen_data_flg)
		{
			this.java_image_ptn_set_file_png(app, name2, imgIdx, ptnTbl, ptnIdx, pal, 1);
		}
		else
		{
			this.java_image_ptn_set_file_png(app, name2, imgIdx, ptnTbl, ptnIdx, pal, 0);
		}
		app.img_type_tbl[imgIdx] = 1;
	}
	private int image_set(GameLib app, sbyte[] buf, int imgIdx, int size)
	{
		int result = this.java_image_set(buf, imgIdx, size);
		// Marks the slot as a type 1 image only when loading did not return -1.
		if (result != -1)
		{
			app.img_type_tbl[imgIdx] = 1;
		}
		return result;
	}
	private int image_set_png(GameLib app, string name, int imgIdx)
	{
		this.java_image_ptn_set_file_png(app, name, imgIdx, null, 0, 0, 1);
		// The load result is read back from all_img. A value of -1 means no image, and then the
		// slot type is left unchanged.
		if ((int)this.shared_data.all_img[imgIdx] != -1)
		{
			app.img_type_tbl[imgIdx] = 1;
		}
		return (int)this.shared_data.all_img[imgIdx];
	}
	private void image_delete(GameLib app, int imgIdx)
	{
		this.Iimage_free(imgIdx);
		// Clearing the type makes the draw_ptn* methods skip this slot, since they draw only types
		// 1 and 2.
		app.img_type_tbl[imgIdx] = 0;
	}
	private int get_image_size(GameLib app, int imgIdx, int get_size_flg)
	{
		int result;
		// get_size_flg 0 returns the width. Any other value returns the height.
		if (get_size_flg == 0)
		{
			result = this.Iget_image_width((int)this.shared_data.all_img[imgIdx]);
		}
		else
		{
			result = this.Iget_image_height((int)this.shared_data.all_img[imgIdx]);
		}
		return result;
	}
	private int chk_use_image(GameLib app, int imgIdx)
	{
		int result = 0;
		if ((int)this.shared_data.all_img[imgIdx] != -1)
		{
			result = 1;
		}
		return result;
	}
	private int tex_image_set(GameLib app, sbyte[] buff, int texIdx, int size)
	{
		return 0;
	}
	/// <summary>
	/// Draws a pattern from an explicitly given slot with the same zoom on both axes. A slot
	/// holding -1 is skipped.
	/// </summary>
	private void draw_ptn_sub_old(GameLib app, int ptn, int x, int y, int img, int zoom)
	{
		if ((int)this.shared_data.all_img[img] != -1)
		{
			int num = ptn * 4;
			int sx = (int)app.all_ptn[num];
			int sy = (int)app.all_ptn[num + 1];
			int sw = (int)app.all_ptn[num + 2];
			int sh = (int)app.all_ptn[num + 3];
			this.SprReq((int)this.shared_data.all_img[img], x, y, sx, sy, sw, sh, 0, 0, zoom, zoom, 0, -1, 0);
		}
	}
	private void draw_ptn(GameLib app, int ptn, int x, int y)
	{
		// A scale of 100 on both axes means no scaling.
		this.draw_ptn_sub(app, ptn, x, y, 100, 100, 0);
	}
	/// <summary>
	/// Draws pattern ptn through the path chosen by its slot type; other types draw nothing. For
	/// type 1, trans_mode 1 to 3 rotate by 90, 180 or 270 degrees, and modes 4 to 7 also set the
	/// mirror flag. alpha_flg 1 halves opacity, 2 and 4 pass the rgbAlpha codes 4096 and 8192, and
	/// 5 uses draw_req_alpha.
	/// </summary>
	private void draw_ptn_sub(GameLib app, int ptn, int x, int y, int scalex, int scaley, int alpha_flg)
	{
		int num = 0;
		int alpha = 100;
		if ((int)app.img_type_tbl[(int)app.all_idx[ptn]] == 1)
		{
			int num2 = ptn * 4;
			num = 0;
			switch (app.trans_mode)
			{
			case 1:
				num = 90;
				break;
			case 2:
				num = 180;
				break;
			case 3:
				num = 270;
				break;
			case 4:
				this.shared_data.sprite_hanten_flg = 1;
				break;
			case 5:
				this.shared_data.sprite_hanten_flg = 1;
				num = 90;
				break;
			case 6:
				this.shared_data.sprite_hanten_flg = 1;
				num = 180;
				break;
			case 7:
				this.shared_data.sprite_hanten_flg = 1;
				num = 270;
				break;
			default:
				num = 0;
				break;
			}
			int rgbAlpha;
			if (alpha_flg == 2)
			{
				rgbAlpha = 4096;
			}
			else if (alpha_flg == 1)
			{
				alpha = 50;
				rgbAlpha = 0;
			}
			else if (alpha_flg == 4)
			{
				rgbAlpha = 8192;
			}
			else if (alpha_flg == 5)
			{
				alpha = (int)app.draw_req_alpha;
				rgbAlpha = 0;
			}
			else
			{
				rgbAlpha = 0;
			}
			this.SprReqSub((int)this.shared_data.all_img[(int)app.all_idx[ptn]], x, y, (int)app.all_ptn[num2], (int)app.all_ptn[num2 + 1], (int)app.all_ptn[num2 + 2], (int)app.all_ptn[num2 + 3], 0, 0, scalex, scaley, num, -1, rgbAlpha, alpha, 100);
			// The mirror flag is shared sprite state, so it is cleared right after the request to
			// keep it off later sprites.
			this.shared_data.sprite_hanten_flg = 0;
		}
		else if ((int)app.img_type_tbl[(int)app.all_idx[ptn]] == 2)
		{
			this.drawTex3D_img(app, (int)app.all_idx[ptn], ptn, x, y, 0, alpha_flg, 100);
		}
	}
	/// <summary>
	/// Narrows the clip rectangle to the pattern's own box at x,y, then shifts the source rectangle
	/// by the same amount. For example, x 10, cx 4 and cwh 30 become cx 10 and cwh 24. A pattern 20
	/// wide then trims cwh to 20.
	/// </summary>
	private void draw_ptn_clip(GameLib app, int ptn, int x, int y, int cx, int cy, int cwh, int cht)
	{
		int num = ptn * 4;
		if (cx < x)
		{
			cwh -= x - cx;
			cx = x;
		}
		if (cy < y)
		{
			cht -= y - cy;
			cy = y;
		}
		if (cx + cwh > x + (int)(app.all_ptn[num + 2] & 65535))
		{
			cwh -= cx + cwh - (x + (int)(app.all_ptn[num + 2] & 65535));
		}
		if (cy + cht > y + (int)(app.all_ptn[num + 3] & 65535))
		{
			cht -= cy + cht - (y + (int)(app.all_ptn[num + 3] & 65535));
		}
		if ((int)app.img_type_tbl[(int)app.all_idx[ptn]] == 2)
		{
			this.drawTex3D_img_sub(app, (int)app.all_idx[ptn], ptn, x, y, 0, 0, 100, cx, cy, cwh, cht);
		}
		else
		{
			this.IdrawImageNumCut(app.all_idx[ptn], cx, cy, (int)app.all_ptn[num] + (cx - x), (int)app.all_ptn[num + 1] + (cy - y), cwh, cht);
		}
	}
	private void draw_ptn_center(GameLib app, int ptn, int x, int y, int scalex, int scaley, int alpha, int rgb_alpha)
	{
		int num = ptn * 4;
		// Centres only horizontally, by subtracting half the scaled width. For example, width 64
		// at scale 50 moves x left by 16. y is used as given.
		x -= (int)(app.all_ptn[num + 2] & 65535) * scalex / 100 / 2;
		this.draw_ptn_sub2(app, ptn, x, y, scalex, scaley, 0, alpha, rgb_alpha, 0, 0, 0, 0, 0, 0);
	}
	private void draw_ptn_trans(GameLib app, int ptn, int x, int y, int flg, int alpha)
	{
		// A type 1 slot draws the plain pattern rectangle. flg and alpha are used only on the type
		// 2 path.
		if ((int)app.img_type_tbl[(int)app.all_idx[ptn]] == 1)
		{
			int num = ptn * 4;
			this.IdrawImageNumCut(app.all_idx[ptn], x, y, (int)app.all_ptn[num], (int)app.all_ptn[num + 1], (int)app.all_ptn[num + 2], (int)app.all_ptn[num + 3]);
		}
		else if ((int)app.img_type_tbl[(int)app.all_idx[ptn]] == 2)
		{
			// Each single-bit flg value from 1 to 64 selects trans_mode 1 to 7 for this draw only.
			// Other values select 0, and the mode is reset to 0 afterwards.
			switch (flg)
			{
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
			this.drawTex3D_img(app, (int)app.all_idx[ptn], ptn, x, y, 0, alpha, 100);
			app.trans_mode = 0;
		}
	}
	/// <summary>
	/// Same as draw_ptn, but the image slot is given directly instead of being looked up in
	/// all_idx[ptn].
	/// </summary>
	private void draw_ptn_img(GameLib app, int ptn, int x, int y, int img)
	{
		if ((int)app.img_type_tbl[img] == 1)
		{
			int num = ptn * 4;
			this.IdrawImageNumCut(img, x, y, (int)app.all_ptn[num], (int)app.all_ptn[num + 1], (int)app.all_ptn[num + 2], (int)app.all_ptn[num + 3]);
		}
		else if ((int)app.img_type_tbl[img] == 2)
		{
			this.drawTex3D_img(app, img, ptn, x, y, 0, 0, 100);
		}
	}
	/// <summary>
	/// Draws with the same scale on both axes, using the rotation and mirror handling of
	/// draw_ptn_sub at full opacity. flg 2 and 4 select the 4096 and 8192 blend codes. Type 2
	/// passes flg and scale through unchanged.
	/// </summary>
	private void draw_ptn_img_scale(GameLib app, int ptn, int x, int y, int img, int scale, int flg)
	{
		int num = 0;
		if ((int)app.img_type_tbl[img] == 1)
		{
			int num2 = ptn * 4;
			num = 0;
			switch (app.trans_mode)
			{
			case 1:
				num = 90;
				break;
			case 2:
				num = 180;
				break;
			case 3:
				num = 270;
				break;
			case 4:
				this.shared_data.sprite_hanten_flg = 1;
				break;
			case 5:
				this.shared_data.sprite_hanten_flg = 1;
				num = 90;
				break;
			case 6:
				this.shared_data.sprite_hanten_flg = 1;
				num = 180;
				break;
			case 7:
				this.shared_data.sprite_hanten_flg = 1;
				num = 270;
				break;
			default:
				num = 0;
				break;
			}
			int rgbAlpha;
			if (flg == 2)
			{
				rgbAlpha = 4096;
			}
			else if (flg == 4)
			{
				rgbAlpha = 8192;
			}
			else
			{
				rgbAlpha = 0;
			}
			this.SprReqSub((int)this.shared_data.all_img[img], x, y, (int)app.all_ptn[num2], (int)app.all_ptn[num2 + 1], (int)app.all_ptn[num2 + 2], (int)app.all_ptn[num2 + 3], 0, 0, scale, scale, num, -1, rgbAlpha, 100, 100);
			this.shared_data.sprite_hanten_flg = 0;
		}
		else if ((int)app.img_type_tbl[img] == 2)
		{
			this.drawTex3D_img(app, img, ptn, x, y, 0, flg, scale);
		}
	}
	private void draw_kazu(GameLib app, long data, int zketa, int psX, int psY)
	{
		this.draw_kazu_img(app, data, zketa, psX, psY, 0, 0);
	}
	/// <summary>
	/// Draws the digits of data from right to left, starting at psX, least significant first. Digit
	/// d uses pattern ptn_top_tbl[col] + d. The loop runs while digits remain or zketa is not yet
	/// used up, so zketa pads with zeros: 7 with zketa 3 shows 007. At least one digit is always
	/// drawn, so 0 shows 0.
	/// </summary>
	private void draw_kazu_img_sub(GameLib app, long data, int zketa, int psX, int psY, int scalex, int scaley, int col, int img_no, int w_size)
	{
		int num = 0;
		// Any draw_req_alpha other than 100 switches the digits to alpha mode 5, which reads that
		// value.
		if (app.draw_req_alpha != 100)
		{
			num = 5;
		}
		int num2 = 0;
		bool flag = false;
		if (data < 0L)
		{
			flag = true;
			data = -data;
		}
		do
		{
			int num3 = (int)(data % 10L);
			data /= 10L;
			// With w_size 0, the scale of both axes comes from num_size_tbl[img_no, 0] and the
			// step comes from column 1. Otherwise the given scales and w_size are used.
			if (w_size == 0)
			{
				this.draw_ptn_sub(app, this.ptn_top_tbl[col] + num3, psX, psY, this.num_size_tbl[img_no, 0], this.num_size_tbl[img_no, 0], num);
				psX -= this.num_size_tbl[img_no, 1];
			}
			else
			{
				this.draw_ptn_sub(app, this.ptn_top_tbl[col] + num3, psX, psY, scalex, scaley, 0);
				psX -= w_size;
			}
			if (zketa != 0)
			{
				zketa--;
			}
		}
		while (data != 0L || zketa != 0);
	}
	private void draw_kazu_img(GameLib app, long data, int zketa, int psX, int psY, int col, int img_no)
	{
		this.draw_kazu_img_sub(app, data, zketa, psX, psY, 100, 100, col, img_no, 0);
	}
	/// <summary>
	/// Text version of the digit drawer. Each digit steps left by the width of "1", and a minus
	/// sign goes just left of the last digit drawn.
	/// </summary>
	private void draw_kazu_str(GameLib app, int data, int zketa, int psX, int psY)
	{
		bool flag = false;
		if (data < 0)
		{
			flag = true;
			data = -data;
		}
		int num = this.get_str_width("1");
		do
		{
			int num2 = data % 10;
			data /= 10;
			this._drawString(string.Empty + num2, psX, psY);
			psX -= num;
			if (zketa != 0)
			{
				zketa--;
			}
		}
		while (data != 0 || zketa != 0);
		if (flag)
		{
			this._drawString("-", psX, psY);
		}
	}
	/// <summary>
	/// mode 0 draws plain digits and "-". mode 1 draws strings from num_str_large and the wide
	/// minus. mode also indexes the two-entry sign array, so only 0 and 1 fit. Each step moves left
	/// by ofs pixels.
	/// </summary>
	private void draw_kazu_str_sub(GameLib app, long data, int zketa, int psX, int psY, int mode, int type, int ofs)
	{
		string[] array = new string[]
		{
			"-",
			"－"
		};
		int num = 0;
		bool flag = false;
		if (data < 0L)
		{
			flag = true;
			data = -data;
		}
		do
		{
			int num2 = (int)(data % 10L);
			data /= 10L;
			if (mode == 0)
			{
				this.drawString_sub(app, string.Empty + num2, psX, psY, type);
			}
			else
			{
				this.drawString_sub(app, string.Empty + this.num_str_large[num2], psX, psY, type);
			}
			psX -= ofs;
			if (zketa != 0)
			{
				zketa--;
			}
		}
		while (data != 0L || zketa != 0);
		if (flag)
		{
			this.drawString_sub(app, array[mode], psX, psY, type);
		}
	}
	/// <summary>
	/// Play time is kept as four 16-bit words in scr_hensu[280..283], lowest first. Each word is
	/// masked so a negative short does not spread sign bits.
	/// </summary>
	private long get_game_time(GameLib app)
	{
		short[] array = new short[4];
		for (int i = 0; i < 4; i++)
		{
			array[i] = app.scr_hensu[280 + i];
		}
		return (((long)array[0] & 65535L) & 65535L | ((long)array[1] & 65535L) << KEY_DIR_4 | ((long)array[2] & 65535L) << KEY_DIR_20 | ((long)array[3] & 65535L) << KEY_DIR_SHARP);
	}
	/// <summary>
	/// Adds the milliseconds elapsed since startGameTime to the stored time. The result is capped
	/// at 3599999 seconds in milliseconds (999 h 59 min 59 s), which fits in 32 bits, so the mask
	/// does not change it.
	/// </summary>
	private long now_get_game_time(GameLib app)
	{
		long num = this.get_game_time(app);
		num += this.currentTimeMillis() - app.startGameTime;
		long num2 = 3599999L;
		num2 *= 1000L;
		num2 &= 4294967295L;
		if (num >= num2)
		{
			num = num2;
		}
		return num;
	}
	/// <summary>
	/// bit counts from 0 and len is the number of bytes, so bit 11 sets bit 3 of sdat[idx+1]. A bit
	/// beyond len bytes is ignored.
	/// </summary>
	private void byte_bit_set(GameLib app, sbyte[] sdat, int idx, int len, int bit, int set)
	{
		len--;
		int num = bit / 8;
		bit %= 8;
		if (len < num)
		{
			return;
		}
		if (set == 0)
		{
			sdat[idx + num] = (sbyte)((int)sdat[idx + num] & ~(1 << bit));
		}
		else
		{
			sdat[idx + num] = (sbyte)((int)sdat[idx + num] | 1 << bit);
		}
	}
	/// <summary>
	/// Reads with the same numbering as byte_bit_set. A bit out of range reads as 0.
	/// </summary>
	private int byte_bit_get(GameLib app, sbyte[] sdat, int idx, int len, int bit)
	{
		len--;
		int num = bit / 8;
		bit %= 8;
		if (len < num)
		{
			return 0;
		}
		if ((sdat[idx + num] & 1 << bit) != 0)
		{
			return 1;
		}
		return 0;
	}
	/// <summary>
	/// Here bit counts from 1, so bit 1 is the lowest bit of sdat[idx]. The word and
	/// bit-within-word split uses gameSystem.KEY_DIR_4, and len is the number of shorts. A bit out
	/// of range is ignored.
	/// </summary>
	private void sint_bit_set(GameLib app, short[] sdat, int idx, int len, int bit, int set)
	{
		bit--;
		len--;
		int num = bit / gameSystem.KEY_DIR_4;
		bit %= gameSystem.KEY_DIR_4;
		if (len < num)
		{
			return;
		}
		if (set == 0)
		{
			sdat[idx + num] = (short)((int)sdat[idx + num] & ~(1 << bit));
		}
		else
		{
			sdat[idx + num] = (short)((int)sdat[idx + num] | 1 << bit);
		}
	}
	/// <summary>
	/// Reads with the same one-based numbering as sint_bit_set. A bit out of range reads as 0.
	/// </summary>
	private int sint_bit_get(GameLib app, short[] sdat, int idx, int len, int bit)
	{
		bit--;
		len--;
		int num = bit / gameSystem.KEY_DIR_4;
		bit %= gameSystem.KEY_DIR_4;
		if (len < num)
		{
			return 0;
		}
		if ((sdat[idx + num] & 1 << bit) != 0)
		{
			return 1;
		}
		return 0;
	}
	private int sint_get(GameLib app, short[] sdat, int idx)
	{
		// The low word is read unsigned and the high word signed, so the pair rebuilds a signed
		// 32-bit value. For example, low -1 and high 0 give 65535.
		int num = (int)(sdat[idx] & 65535) + (int)sdat[idx + 1] * 65536;
		return num;
	}
	private void sint_set(GameLib app, short[] sdat, int idx, int dat)
	{
		// Inverse of sint_get: the low 16 bits go to sdat[idx] and the bits above the KEY_DIR_4
		// shift go to sdat[idx+1].
		sdat[idx] = (short)(dat & 65535);
		sdat[idx + 1] = (short)(dat >> gameSystem.KEY_DIR_4 & 65535);
	}
	private void sint_add(GameLib app, short[] sdat, int idx, int add)
	{
		// Read, add, and write back. Any carry moves into the high word, and the int sum wraps on
		// overflow.
		int num = (int)(sdat[idx] & 65535) + (int)sdat[idx + 1] * 65536;
		num += add;
		sdat[idx] = (short)(num & 65535);
		sdat[idx + 1] = (short)(num >> gameSystem.KEY_DIR_4 & 65535);
	}
	private int sint_cmp(GameLib app, short[] sdat, int idx, int chk)
	{
		// Returns the stored value minus chk, so the sign gives the order.
		int num = (int)(sdat[idx] & 65535) + (int)sdat[idx + 1] * 65536;
		num -= chk;
		return num;
	}
	private long sint_get2(GameLib app, short[] sdat, int idx, int idx2, int idx3, int idx4)
	{
		// Joins four words at any indices, lowest first, each masked to 16 bits, into one long.
		long num = (long)(sdat[idx] & 65535) | ((long)sdat[idx2] & 65535L) << gameSystem.KEY_DIR_4 | ((long)sdat[idx3] & 65535L) << gameSystem.KEY_DIR_20 | ((long)sdat[idx4] & 65535L) << (int)gameSystem.KEY_DIR_SHARP;
		return num;
	}
	private long sint_get2(GameLib app, short[] sdat, int idx, int idx2, int idx3)
	{
		long num = (long)(sdat[idx] & 65535) | ((long)sdat[idx2] & 65535L) << gameSystem.KEY_DIR_4 | ((long)sdat[idx3] & 65535L) << gameSystem.KEY_DIR_20;
		return num;
	}
	private int sint_get2(GameLib app, short[] sdat, int idx, int idx2)
	{
		// Two-word form that returns an int. It matches sint_get when idx2 is idx+1, except that
		// the high word here is masked.
		int num = (int)(sdat[idx] & 65535) | (int)((sdat[idx2] & 65535) << gameSystem.KEY_DIR_4);
		return num;
	}
	private void sint_set2(GameLib app, short[] sdat, int idx, int idx2, int idx3, int idx4, long dat)
	{
		// Inverse of the four-word sint_get2: writes the long back word by word, lowest to idx.
		sdat[idx] = (short)(dat & 65535L);
		sdat[idx2] = (short)(dat >> gameSystem.KEY_DIR_4 & 65535L);
		sdat[idx3] = (short)(dat >> gameSystem.KEY_DIR_20 & 65535L);
		sdat[idx4] = (short)(dat >> (int)gameSystem.KEY_DIR_SHARP & 65535L);
	}
	private void sint_set2(GameLib app, short[] sdat, int idx, int idx2, int idx3, long dat)
	{
		sdat[idx] = (short)(dat & 65535L);
		sdat[idx2] = (short)(dat >> gameSystem.KEY_DIR_4 & 65535L);
		sdat[idx3] = (short)(dat >> gameSystem.KEY_DIR_20 & 65535L);
	}
	private void sint_set2(GameLib app, short[] sdat, int idx, int idx2, int dat)
	{
		sdat[idx] = (short)(dat & 65535);
		sdat[idx2] = (short)(dat >> gameSystem.KEY_DIR_4 & 65535);
	}
	private void sint_add2(GameLib app, short[] sdat, int idx, int idx2, int idx3, int idx4, int add)
	{
		// Adds in long arithmetic, so carries cross all four words before the value is split back.
		long num = (long)(sdat[idx] & 65535) | ((long)sdat[idx2] & 65535L) << gameSystem.KEY_DIR_4 | ((long)sdat[idx3] & 65535L) << gameSystem.KEY_DIR_20 | ((long)sdat[idx4] & 65535L) << (int)gameSystem.KEY_DIR_SHARP;
		num += (long)add;
		sdat[idx] = (short)(num & 65535L);
		sdat[idx2] = (short)(num >> gameSystem.KEY_DIR_4 & 65535L);
		sdat[idx3] = (short)(num >> gameSystem.KEY_DIR_20 & 65535L);
		sdat[idx4] = (short)(num >> (int)gameSystem.KEY_DIR_SHARP & 65535L);
	}
	private void sint_add2(GameLib app, short[] sdat, int idx, int idx2, int idx3, int add)
	{
		long num = (long)(sdat[idx] & 65535) | ((long)sdat[idx2] & 65535L) << gameSystem.KEY_DIR_4 | ((long)sdat[idx3] & 65535L) << gameSystem.KEY_DIR_20;
		num += (long)add;
		sdat[idx] = (short)(num & 65535L);
		sdat[idx2] = (short)(num >> gameSystem.KEY_DIR_4 & 65535L);
		sdat[idx3] = (short)(num >> gameSystem.KEY_DIR_20 & 65535L);
	}
	private void sint_add2(GameLib app, short[] sdat, int idx, int idx2, int add)
	{
		// Two-word form. The sum is stored back in its low 32 bits, so carry out of the high word
		// is dropped.
		long num = (long)(sdat[idx] & 65535) | (long)((int)(sdat[idx2] & 65535) << gameSystem.KEY_DIR_4);
		num += (long)add;
		sdat[idx] = (short)(num & 65535L);
		sdat[idx2] = (short)(num >> gameSystem.KEY_DIR_4 & 65535L);
	}
	private long sint_cmp2(GameLib app, short[] sdat, int idx, int idx2, int idx3, int idx4, long chk)
	{
		// Returns the four-word stored value minus chk, so the sign gives the order.
		long num = (long)(sdat[idx] & 65535) | ((long)sdat[idx2] & 65535L) << gameSystem.KEY_DIR_4 | ((long)sdat[idx3] & 65535L) << gameSystem.KEY_DIR_20 | ((long)sdat[idx4] & 65535L) << (int)gameSystem.KEY_DIR_SHARP;
		num -= chk;
		return num;
	}
}
