/*
 * Loads and frees the images for the field-map stage, reads a place's map data into the shared
 * GameLib state, draws map tiles and positions the scroll view; it also runs the iCade settings
 * screen. map_img_set handles one loading stage per call, chosen by map_img_set_cnt, and
 * map_img_free releases the same slots by phase. For one map and place, gctrl_map_png_set rebuilds
 * the chgWlk/atrWlk attribute tables and loads the tile sheets. gctrl_map_ptn_tbl_get then turns
 * raw tile numbers into map_data through chgWlk, so chgWlk must already hold the current map's
 * table. The stop, warp and height readers locate their sections through gctrl_map_idx_get and
 * decode them from app.any_buff.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
public partial class gameSystem
{
	/// <summary>
	/// Frees the map-stage image slots, then the two font assets, then forces garbage collection
	/// and unloads unused Unity assets.
	/// </summary>
	public void map_img_free (gameSystem.GameLib app)
	{
		this.image_delete (app, gameSystem.GameDefine.KEY_DIR_27);
		this.image_delete (app, gameSystem.GameDefine.KEY_DIR_SC_DN);
		this.image_delete (app, gameSystem.GameDefine.KEY_DIR_ANA_ALL3);
		this.image_delete (app, gameSystem.GameDefine.KEY_DIR_ANA_ALL4);
		// App images are freed only in phase KEY_DIR_1, the same phase in which map_img_set loads
		// them with app_image_load.
		if (app.gamPha == gameSystem.GameDefine.KEY_DIR_1) {
			this.app_image_delate (app);
		}
		this.image_delete (app, gameSystem.GameDefine.KEY_DIR_23);
		this.image_delete (app, gameSystem.GameDefine.KEY_DIR_24);
		this.image_delete (app, gameSystem.GameDefine.KEY_DIR_MENU);
		this.image_delete (app, gameSystem.GameDefine.KEY_DIR_ASTER);
		this.image_delete (app, gameSystem.GameDefine.KEY_SENSOR_INIT);
		this.image_delete (app, gameSystem.GameDefine.KEY_DIR_ALL);
		this.image_delete (app, gameSystem.GameDefine.KEY_DIR_MAX);
		// These slots are freed only in phases KEY_DIR_1 and KEY_DIR_29, where map_img_set's third
		// stage loads the map images. Slots 1 and 2 are freed only in KEY_DIR_29, matching the two
		// extra "set" sheets loaded in that phase.
		if (app.gamPha == gameSystem.GameDefine.KEY_DIR_1 || app.gamPha == gameSystem.GameDefine.KEY_DIR_29) {
			this.image_delete (app, 0);
			this.image_delete (app, gameSystem.GameDefine.KEY_DIR_0);
			this.image_delete (app, 11);
			this.image_delete (app, gameSystem.GameDefine.KEY_DIR_MOVE);
			this.image_delete (app, gameSystem.GameDefine.KEY_DIR_ANA_ALL2);
			this.image_delete (app, gameSystem.GameDefine.KEY_DIR_ANA_ALL);
			if (app.gamPha == gameSystem.GameDefine.KEY_DIR_29) {
				this.image_delete (app, 1);
				this.image_delete (app, 2);
			}
		}
		// Clears both the font references and texture table entries 198 and 199, which map_img_set
		// pointed at the fonts' material textures, so the table keeps no reference to an unloaded
		// texture.
		for (int k = 0; k < 2; k++) {
			Resources.UnloadAsset (this.tex_font_res [k]);
			this.tex_font_res [k] = null;
			this.tex_tbl [198 + k] = null;
		}
		// Collecting twice around WaitForPendingFinalizers also reclaims objects released by
		// finalizers. UnloadUnusedAssets can then drop the Unity assets that nothing references
		// any more.
		GC.Collect ();
		GC.WaitForPendingFinalizers ();
		GC.Collect ();
		Resources.UnloadUnusedAssets ();
	}
	/// <summary>
	/// Runs one loading stage, chosen by map_img_set_cnt, and returns 1 when a stage matched.
	/// Otherwise it returns 0 and counts the miss in app.reset_cnt.
	/// </summary>
	public int map_img_set (gameSystem.GameLib app)
	{
		int num = 0;
		// Loads "font/ume-tgc5_0" and "font/ume-tgc5_1" and stores their material textures at
		// tex_tbl[198] and [199]. If a resource is missing or is not a Font, the "as" cast yields
		// null and the .material access throws.
		if (this.map_img_set_cnt == Glb.Def.IMG_MAP_SET_FONT) {
			for (int i = 0; i < 2; i++) {
				this.tex_font_res [i] = (Resources.Load("font/ume-tgc5_" + i) as Font);
				this.tex_tbl [198 + i] = (Texture2D)this.tex_font_res [i].material.mainTexture;
			}
			num = 1;
		} else if (this.map_img_set_cnt == Glb.Def.IMG_MAP_SET_JYOU) {
			// Loads the two "set" sheets into slots KEY_DIR_ANA_ALL3 and KEY_DIR_27; only the
			// first gets the sys00_ptn pattern table. It then loads the app images (phase
			// KEY_DIR_1 only) and the menu images.
			this.image_ptn_set_name_png (app, "set", gameSystem.GameDefine.KEY_DIR_ANA_ALL3, this.sys00_ptn, 0, 6, gameSystem.GameDefine.KEY_ALL_WORK_IDX);
			this.image_ptn_set_name_png (app, "set1", gameSystem.GameDefine.KEY_DIR_27, null, -1, gameSystem.GameDefine.KEY_DIR_13, gameSystem.GameDefine.KEY_ALL_WORK_IDX);
			if (app.gamPha == gameSystem.GameDefine.KEY_DIR_1) {
				this.app_image_load ();
			}
			this.menu_bup_img_set (app);
			num = 1;
		} else if (this.map_img_set_cnt == Glb.Def.IMG_MAP_SET_HIJYOU) {
			// The map number comes from scr_hensu[299] and the place from scr_hensu[300]. Map 0
			// picks char font KEY_DIR_20; any other map picks USER_KEY_BUTTON_MAX.
			if (app.gamPha == gameSystem.GameDefine.KEY_DIR_1 || app.gamPha == gameSystem.GameDefine.KEY_DIR_29) {
				this.map_chr_img_set (app, app.scr_hensu [299]);
				if (app.scr_hensu [299] == 0) {
					this.char_font_set (app, gameSystem.GameDefine.KEY_DIR_20);
				} else {
					this.char_font_set (app, gameSystem.GameDefine.USER_KEY_BUTTON_MAX);
				}
				this.gctrl_map_png_set (app, app.scr_hensu [299], app.scr_hensu [300]);
				if (app.gamPha == gameSystem.GameDefine.KEY_DIR_29) {
					this.image_ptn_set_name_png (app, "set", 1, null, -1, 11, gameSystem.GameDefine.KEY_ALL_WORK_IDX);
					this.image_ptn_set_name_png (app, "set", 2, null, -1, 8, gameSystem.GameDefine.KEY_ALL_WORK_IDX);
				}
			}
			num = 1;
		}
		// Cleanup runs after every call, including calls where no stage matched.
		GC.Collect ();
		GC.WaitForPendingFinalizers ();
		GC.Collect ();
		Resources.UnloadUnusedAssets ();
		// A hit resets the miss counter. Misses accumulate, and the tenth consecutive miss returns
		// 1 with the counter back at 0; for example, reset_cnt 9 plus a miss gives 10, which
		// resets to 0 and yields 1.
		if (num == 0) {
			app.reset_cnt++;
			if (app.reset_cnt >= 10) {
				app.reset_cnt = 0;
				num = 1;
			}
		} else {
			app.reset_cnt = 0;
		}
		return num;
	}
	private int check_free_size (gameSystem.GameLib app, int size)
	{
		return 1;
	}
	private void clip_display (gameSystem.GameLib app, int x, int y, int wh, int ht)
	{
		return;
	}
	private void reset_clip_display (gameSystem.GameLib app)
	{
		return;
	}
	private int file_free_size (gameSystem.GameLib app)
	{
		return 1;
	}
	private void _paint_err (gameSystem.GameLib app)
	{
	}
	/// <summary>
	/// Prepares the iCade screen. Setting _selNum to -1 tells the first icade_config_ctrl frame to
	/// take the cursor from selOption and snap it to the saved values.
	/// </summary>
	private void icade_config_init (gameSystem.GameLib app)
	{
		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;
		app.selOption = 0;
		shared_data._selNum = -1;
		icade_active = true;
	}
	/// <summary>
	/// Draws one frame of the iCade settings screen and handles its input. The title and labels are
	/// in Japanese or English depending on japan. Moving the cursor on an OFF/ON row changes and
	/// saves that setting, and the SOFT1 key leaves to phase KEY_DIR_5.
	/// </summary>
	private void icade_config_ctrl (gameSystem.GameLib app)
	{
		shared_data.key_spr_not_draw = 0;
		this.__setColor (app, 16777215);
		if(japan){
			this.drawString_sub (app, "iCade 設定", this.screen_width / 2, gameSystem.GameDefine.KEY_DIR_12, 1);
		}
		else{
			this.drawString_sub (app, "iCade Setting", this.screen_width / 2, gameSystem.GameDefine.KEY_DIR_12, 1);
		}
		int num = 176;
		int num2 = 80;
		int num3 = 608;
		int num4 = 240;
		this.window_draw3 (app, num, num2, num3, num4, 8);
		if (shared_data.menu_select_flg != 0) {
			shared_data.menu_select_flg = 0;
		}
		int num5 = 0;
		// num5 records the frame's state: 1 on the first frame, 2 when the cursor moved this
		// frame, and 0 otherwise.
		if (shared_data._selNum == -1) {
			shared_data._selNum = app.selOption;
			num5 = 1;
			this.check_dem_key_csr_pos_set (shared_data._selNum, -1);
		}
		if (num5 == 0) {
			// icade_opt_chk can move shared_data._selNum. A value that then differs from selOption
			// counts as a cursor move and plays a sound.
			this.icade_opt_chk (this.icade_opt_idx_cnt, this.icade_opt_syssave_idx, this.icade_opt_typ_tbl);
			if (app.selOption != shared_data._selNum) {
				num5 = 2;
				this.snd_req_sub (app, gameSystem.GameDefine.KEY_DIR_3, 1);
			}
		}
		app.selOption = shared_data._selNum;
		// 101 is the sys_save base for these options. selOpt_selOptNum_set turns the flat cursor
		// into a row (selOptIdx), that row's sys_save offset from 101 (selOpt) and a column
		// (selOptNum).
		int idx = 101;
		this.selOpt_selOptNum_set (app, app.selOption, idx, this.icade_opt_idx_cnt, this.icade_opt_syssave_idx);
		int num6;
		if (num5 != 0) {
			int num7 = (int)this.icade_opt_typ_tbl [(int)app.selOptIdx];
			// On the first frame, a type 0 row moves the cursor onto the column matching the saved
			// value. For example, selOption 0 with sys_save[101+selOpt] equal to 1 becomes 1,
			// landing on "ON", and the row and column are then recomputed.
			if (num5 == 1) {
				if (num7 == 0) {
					app.selOption += app.sys_save [idx + (int)app.selOpt];
				}
				shared_data._selNum = app.selOption;
				this.selOpt_selOptNum_set (app, app.selOption, idx, this.icade_opt_idx_cnt, this.icade_opt_syssave_idx);
			} else {
				// After a move, a type 0 row writes the new column number as the setting itself,
				// so moving between OFF and ON changes the value. data_idx_save then stores
				// sys_save.
				if (num7 == 0) {
					app.sys_save [idx + (int)app.selOpt] = (sbyte)app.selOptNum;
				}
				this.data_idx_save (app, app.sys_save, 0, 0, gameSystem.GameDefine.SYS_KEY_BUTTON_ON);
			}
			this.check_dem_key_csr_pos_set (shared_data._selNum, -1);
		}
		int num9 = 0;
		int num10 = 0;
		int num11 = 208;
		int num12 = 112;
		int num13 = 60;
		// Draws three rows 60 pixels apart, starting at y 112. Each row has icade_opt_idx_cnt[i]
		// cells, and every cell registers a touch key numbered KEY_DIR_0 + num10, counting on
		// across rows.
		for (int i = 0; i < 3; i++) {
			num6 = (int)app.sys_save [(int)this.icade_opt_syssave_idx [i]];
			this.__setColor (app, 16580352);
			if(japan){
				this.drawString (icade_opt_str [i], num11, num12, -1, 1);
			}
			else{
				this.drawString (e_icade_opt_str [i], num11, num12, -1, 1);
			}
			for (int j = 0; j < (int)this.icade_opt_idx_cnt [i]; j++) {
				int num14 = 100;
				int num15 = (int)this.icade_opt_typ_tbl [i];
				if (num15 != 0) {
					// A type 1 row has one 228x60 box 300 pixels right of the label. It shows a
					// button name only for saved values 4 to 11, which map to entries 0 to 7 of
					// the name table.
					if (num15 == 1) {
						num = num11 + 300;
						num2 = num12 - gameSystem.GameDefine.KEY_DIR_4;
						num3 = 228;
						num4 = 60;
						int num16 = num + num3 / 2;
						num9 = gameSystem.GameDefine.KEY_DIR_0;
						this.__setColor (app, 16777215);
						if (this.check_dim_key_csr_x == j && this.check_dim_key_csr_y == i) {
							this.__setColor (app, this.icade_fnt_col_get ());
						}
						if (num6 >= 4 && num6 <= 11) {
							if(japan){
								this.drawString_sub (app, icade_opt_btn_str [num6 - 4], num16, num12, 1);
							}
							else{
								this.drawString_sub (app, e_icade_opt_btn_str [num6 - 4], num16, num12, 1);
							}
						}
					}
				} else {
					// In a type 0 row, cells are 100 wide and 128 apart; column 0 reads "OFF" and
					// column 1 reads "ON". The cell that differs from the saved value is drawn in
					// colour 8421504, and the cursor cell uses icade_fnt_col_get's colour.
					num = num11 + 300 + 128 * j;
					num2 = num12 - gameSystem.GameDefine.KEY_DIR_4;
					num3 = 100;
					num4 = 60;
					int num16 = num + num3 / 2;
					num9 = 11;
					this.__setColor (app, 16777215);
					if (this.check_dim_key_csr_x == j && this.check_dim_key_csr_y == i) {
						num14 = this.icade_col_par_get ();
						this.__setColor (app, this.icade_fnt_col_get ());
					}
					int num17 = 0;
					if (j == 0) {
						if (num6 != 0) {
							num17 = 1;
							this.__setColor (app, 8421504);
						}
						this.drawString_sub (app, "OFF", num16, num12, 1);
					} else {
						if (num6 == 0) {
							num17 = 1;
							this.__setColor (app, 8421504);
						}
						this.drawString_sub (app, "ON", num16, num12, 1);
					}
				}
				this.sys_key_req_num_tag (num10, num9);
				this.sys_key_req (gameSystem.GameDefine.KEY_DIR_0 + num10, num, num2, num3, num4, 1, 1);
				num10++;
			}
			num12 += num13;
		}
		this.menu_ckpt_item_draw (app, 0, 8, gameSystem.GameDefine.KEY_DIR_6, 2, 0, 8);
		// Leaving resets the selection and switches to phase KEY_DIR_5. icade_active is set to
		// whether sys_save[101] is nonzero.
		if ((app.joyTrg & gameSystem.GameDefine._KEY_DIR_SOFT1) != 0L) {
			this.snd_req_sub (app, gameSystem.GameDefine.KEY_DIR_5, 1);
			app.selOpt = 0;
			app.selOption = 0;
			app.gamPha = gameSystem.GameDefine.KEY_DIR_5;
            if (app.sys_save[101] != 0) //icade
            {
                icade_active = true;
            }
            else
            {
                icade_active = false;
            }
		}
	}
	/// <summary>
	/// Walks idx_cnt_tbl, subtracting each row's cell count, until the flat index falls inside a
	/// row. For example, counts {2,1,1} and selOption 2 give row 1, column 0. selOption must be
	/// below the sum of the counts for the walk to stop inside the table.
	/// </summary>
	private void selOpt_selOptNum_set (gameSystem.GameLib app, int selOption, int bseidx, sbyte[] idx_cnt_tbl, sbyte[] syssave_idx_tbl)
	{
		int num = 0;
		int num2 = 0;
		for (;;) {
			int num3 = (int)idx_cnt_tbl [num];
			if (selOption < num2 + num3) {
				break;
			}
			num2 += num3;
			num++;
		}
		int num4 = (int)syssave_idx_tbl [num];
		app.selOptIdx = num;
		app.selOpt = num4 - bseidx;
		app.selOptNum = selOption - num2;
	}
	private bool isCracked ()
	{
		return false;
	}
	/// <summary>
	/// Draws one 60x60-based tile from the KEY_DIR_ANA_ALL sheet. The source cell is column idx %
	/// map_haba and row idx / map_haba; with map_haba 5, idx 7 reads from (120, 60) plus ofsx/ofsy.
	/// </summary>
	private void drawImageMap (gameSystem.GameLib app, int idx, int x, int y, int ofsx, int ofsy, int szx, int szy)
	{
		int num = -this.screen_ofx;
		int num2 = -this.screen_ofy;
		int num3 = (int)app.scr_put_dot_size_y;
		// When layer 1 is zoomed or zoom_normal_flg is set, the culling bounds widen by half a
		// screen on the left, top and bottom, so tiles shown by the zoom are not skipped.
		if (this.layer_zoom [1] != 1f || this.zoom_normal_flg != 0) {
			num = -this.screen_ofx - this.screen_width / 2;
			num2 = -this.screen_ofy - this.screen_height / 2;
			num3 = (int)app.scr_put_dot_size_y + this.screen_height / 2;
		}
		// Skips negative tile numbers and tiles entirely left of, above or below the view; there
		// is no right-edge test.
		if (idx < 0 || x + szx < num || y + szy < num2 || y >= num3) {
			return;
		}
		int num4;
		int num5;
		num4 = (num5 = 0);
		int map_haba = (int)app.map_haba;
		int num7 = idx;
		int num8 = gameSystem.GameDefine.KEY_DIR_ANA_ALL;
		int num9 = num4 + num7 % map_haba * 60;
		int num10 = num5 + num7 / map_haba * 60;
		// Draws only when the sheet slot is loaded (not -1). The low 15 bits are the texture id,
		// and bit 15 is added for spr_req_font_set.
		if (this.shared_data.all_img [num8] != -1) {
			this.shared_data.map_write_texture = (this.shared_data.all_img [num8] & 32767);
			spr_req_font_set (shared_data.map_write_texture | 32768);
			drawAtPointMapBuff_Write (shared_data.map_write_texture, x, y, num9 + ofsx, num10 + ofsy, szx, szy,1);
		}
	}
	/// <summary>
	/// Mini-map version of drawImageMap. It applies no zoom widening and does not check that the
	/// sheet is loaded. The destination size is the source size divided by mini_map_zoom, so a
	/// 60-pixel tile at zoom 4 draws 15 pixels.
	/// </summary>
	private void drawImageMapSml (gameSystem.GameLib app, int idx, int x, int y, int ofsx, int ofsy, int szx, int szy)
	{
		if (idx < 0 || x + szx < -this.screen_ofx || y + szy < -this.screen_ofy || y >= (int)app.scr_put_dot_size_y) {
			return;
		}
		int map_haba = (int)app.map_haba;
		int num = idx;
		int num2;
		int num3;
		num2 = (num3 = 0);
		int num11 = gameSystem.GameDefine.KEY_DIR_ANA_ALL;
		int num12 = num2 + num % map_haba * 60;
		int num13 = num3 + num / map_haba * 60;
		this.shared_data.map_write_texture = (this.shared_data.all_img [num11] & 32767);
		spr_req_font_set (shared_data.map_write_texture | 32768);
		drawAtPointMapBuff_WriteScale (shared_data.map_write_texture, x, y, num12 + ofsx, num13 + ofsy, szx, szy, szx / app.mini_map_zoom, szy / app.mini_map_zoom,1);
	}
	/// <summary>
	/// Same culling and cell addressing as drawImageMap, but it draws from the KEY_DIR_ANA_ALL2
	/// sheet through SprReq at 100/100 scale and passes y again as a later argument.
	/// </summary>
	private void drawImageMapUP (gameSystem.GameLib app, int idx, int x, int y, int ofsx, int ofsy, int szx, int szy)
	{
		int num = -this.screen_ofx;
		int num2 = -this.screen_ofy;
		int num3 = (int)app.scr_put_dot_size_y;
		if (this.layer_zoom [1] != 1f || this.zoom_normal_flg != 0) {
			num = -this.screen_ofx - this.screen_width / 2;
			num2 = -this.screen_ofy - this.screen_height / 2;
			num3 = (int)app.scr_put_dot_size_y + this.screen_height / 2;
		}
		if (idx < 0 || x + szx < num || y + szy < num2 || y >= num3) {
			return;
		}
		int num4;
		int num5;
		num5 = (num4 = 0);
		int map_haba = (int)app.map_haba;
		int num6 = idx;
		int num7 = gameSystem.GameDefine.KEY_DIR_ANA_ALL2;
		int num8 = num5 + num6 % map_haba * 60;
		int num9 = num4 + num6 / map_haba * 60;
		this.SprReq (this.shared_data.all_img [num7], x, y, num8 + ofsx, num9 + ofsy, szx, szy, 0, 0, 100, 100, 0, y, 0);
	}
	private void draw_ptn_zoom (gameSystem.GameLib app, int ptn, int x, int y, int zoom)
	{
		this.draw_ptn_sub (app, ptn, x, y, (int)app.all_idx [ptn], zoom);
	}
	/// <summary>
	/// all_ptn holds four values per pattern, starting at ptn*4, and each is divided by zoom/100 in
	/// integer arithmetic. Zoom 200 halves them, zoom 150 leaves them unchanged, and a zoom below
	/// 100 gives a zero divisor.
	/// </summary>
	private void draw_ptn_sub (gameSystem.GameLib app, int ptn, int x, int y, int img, int zoom)
	{
		if (this.shared_data.all_img [img] != -1) {
			int num = ptn * 4;
			int num5;
			int num4;
			int num3;
			int num2;
			int num7 = zoom / 100;
			num5 = (int)(app.all_ptn [num]) / num7;
			num4 = (int)(app.all_ptn [num + 1]) / num7;
			num3 = (int)(app.all_ptn [num + 2]) / num7;
			num2 = (int)(app.all_ptn [num + 3]) / num7;
			this.SprReq (this.shared_data.all_img [img], x, y, num5, num4, num3, num2, 0, 0, zoom, zoom, 0, -1, 0);
		}
	}
	/// <summary>
	/// chr_ptn stores four bytes per pattern. The unsigned byte at +2 (width) or +3 (height) is
	/// doubled, so 30 gives 60.
	/// </summary>
	private int get_chr_ptn_width (gameSystem.GameLib app, int pat)
	{
		int num = pat * 4;
		int num2 = ((int)this.chr_ptn [num + 2] & 255) * 2;
		return num2;
	}
	private int get_chr_ptn_height (gameSystem.GameLib app, int pat)
	{
		int num = pat * 4;
		int num2 = ((int)this.chr_ptn [num + 3] & 255) * 2;
		return num2;
	}
	/// <summary>
	/// Flat index of a place across all maps: the place counts of the preceding maps, counting at
	/// most KEY_DIR_20 maps, plus pla_no. With counts {3,2}, map 2 place 1 gives 6.
	/// </summary>
	private int gctrl_map_idx_get (gameSystem.GameLib app, int map_no, int pla_no)
	{
		int num = 0;
		for (int i = 0; i < map_no && i < gameSystem.GameDefine.KEY_DIR_20; i++) {
			num += this.map_pla_cnt_tbl [i];
		}
		return num += pla_no;
	}
	/// <summary>
	/// Section 3 starts with a rectangle count, followed by four 2-byte values per rectangle. Each
	/// value is multiplied by 60 to get pixels. Rectangles are read only when the count is at most
	/// KEY_DIR_ANA_ALL; otherwise the count stays set but no rectangles are refreshed.
	/// </summary>
	private void gctrl_map_stop_get (gameSystem.GameLib app, int map_no, int pla_no)
	{
		int idx_no = this.gctrl_map_idx_get (app, map_no, pla_no);
		int num = this.map_data_read (app, 3, idx_no, app.any_buff);
		app.map_stop_no = (sbyte)pla_no;
		app.scr_stop_cnt = 0;
		if (num > 0) {
			app.scr_stop_cnt = (sbyte)app.any_buff [0];
			if ((int)app.scr_stop_cnt <= gameSystem.GameDefine.KEY_DIR_ANA_ALL) {
				int num2 = 1;
				for (int i = 0; i < (int)app.scr_stop_cnt; i++) {
					for (int j = 0; j < 4; j++) {
						app.scr_stop [i] [j] = (short)this.bdat_get (app, app.any_buff, num2, 2);
						app.scr_stop [i] [j] = (short)((int)app.scr_stop [i] [j] * 60);
						num2 += 2;
					}
				}
			}
		}
		// -1 means no rectangle has been chosen yet; gctrl_map_stop_set or gctrl_map_stop_set_sub
		// picks one from a position.
		app.scr_stop_idx = -1;
	}
	/// <summary>
	/// Picks the first rectangle whose [0],[1] corner is inclusive and [2],[3] corner is exclusive.
	/// If none matches, it leaves 0, the same value as a match on the first rectangle.
	/// </summary>
	private void gctrl_map_stop_set_sub (gameSystem.GameLib app, short x, short y)
	{
		app.scr_stop_idx = 0;
		for (int i = 0; i < (int)app.scr_stop_cnt; i++) {
			if (x >= app.scr_stop [i] [0] && x < app.scr_stop [i] [2] && y >= app.scr_stop [i] [1] && y < app.scr_stop [i] [3]) {
				app.scr_stop_idx = (short)i;
				break;
			}
		}
	}
	/// <summary>
	/// Like gctrl_map_stop_set_sub, but it also copies the matching rectangle into the scroll
	/// limits. With no match, the limits cover the whole map, map_size times 60 pixels.
	/// </summary>
	private void gctrl_map_stop_set (gameSystem.GameLib app, short x, short y)
	{
		app.scr_stop_idx = 0;
		int i;
		for (i = 0; i < (int)app.scr_stop_cnt; i++) {
			if (x >= app.scr_stop [i] [0] && x < app.scr_stop [i] [2] && y >= app.scr_stop [i] [1] && y < app.scr_stop [i] [3]) {
				app.scr_stop_idx = (short)i;
				app.scr_min_x = app.scr_stop [i] [0];
				app.scr_min_y = app.scr_stop [i] [1];
				app.scr_max_x = app.scr_stop [i] [2];
				app.scr_max_y = app.scr_stop [i] [3];
				break;
			}
		}
		if (i >= (int)app.scr_stop_cnt) {
			app.scr_min_x = (app.scr_min_y = 0);
			app.scr_max_x = (int)app.map_size_x * 60;
			app.scr_max_y = (int)app.map_size_y * 60;
		}
	}
	/// <summary>
	/// Warp records are 11 bytes each. worp_data_get_tbl gives the map_worp field for each byte
	/// position, and a negative entry skips that byte. Records are read only when the count is at
	/// most 102.
	/// </summary>
	private void gctrl_map_worp_get (gameSystem.GameLib app, int map_no, int pla_no)
	{
		int idx_no = this.gctrl_map_idx_get (app, map_no, pla_no);
		int num = this.map_data_read (app, 4, idx_no, app.any_buff);
		app.map_worp_make_flg = 0;
		app.map_worp_cnt = 0;
		if (num > 0) {
			app.map_worp_cnt = (sbyte)app.any_buff [0];
			if ((int)app.map_worp_cnt <= 102) {
				int num2 = 1;
				for (int i = 0; i < (int)app.map_worp_cnt; i++) {
					for (int j = 0; j < 11; j++) {
						int num3 = (int)this.worp_data_get_tbl [j];
						if ((int)num3 >= 0) {
							app.map_worp [i] [num3] = (sbyte)((int)app.any_buff [num2]);
							num3++;
						}
						num2 ++;
					}
				}
			}
		}
	}
	private void gctrl_map_height_get (gameSystem.GameLib app, int map_no, int pla_no)
	{
		int num = 0;
		int num2 = 0;
		int num4 = 0;
		int num5 = 0;
		// Retries the same section-6 read up to KEY_DIR_ANA_ALL times. If every read fails, width
		// and height stay 0 and no heights are written.
		while (num == 0 && num2 < gameSystem.GameDefine.KEY_DIR_ANA_ALL) {
			int idx_no = this.gctrl_map_idx_get (app, map_no, pla_no);
			num = this.map_data_read (app, 6, idx_no, app.any_buff);
			if (num > 0) {
				num4 = (short)((int)app.any_buff [0] & 255);
				num5 = (short)((int)app.any_buff [1] & 255);
			} else {
				num2++;
			}
		}
		// Heights are packed two per byte: even cell counts use the high nibble, and odd ones use
		// the same byte masked with KEY_DIR_3. The counter is not reset per row, so packing runs
		// on across row ends. A stored 0 becomes 14.
		int num6 = 0;
		int num7 = 2;
		int num8 = 0;
		for (int i = 0; i < num5; i++) {
			for (int j = 0; j < num4; j++) {
				int num9;
				if ((num8 & 1) == 0) {
					num6 = ((int)app.any_buff [num7++] & 255);
					num9 = num6 >> 4;
				} else {
					num9 = (num6 & gameSystem.GameDefine.KEY_DIR_3);
				}
				num8++;
				if (num9 == 0) {
					num9 = 14;
				}
				app.map_dat_height [j] [i] = (sbyte)num9;
			}
		}
	}
	private void gctrl_map_ptn_tbl_get (gameSystem.GameLib app, int map_no, int pla_no)
	{
		int num = 0;
		int num2 = 0;
		// Section 0 gives the width in byte 0 and the height in byte 2, with the same retry as the
		// height read. The cells start at byte 4.
		while (num == 0 && num2 < gameSystem.GameDefine.KEY_DIR_ANA_ALL) {
			int idx_no = this.gctrl_map_idx_get (app, map_no, pla_no);
			num = this.map_data_read (app, 0, idx_no, app.any_buff);
			if (num > 0) {
				app.map_size_x = (short)((int)app.any_buff [0] & 255);
				app.map_size_y = (short)((int)app.any_buff [2] & 255);
			} else {
				num2++;
			}
		}
		int num4 = 4;
		for (int i = 0; i < (int)app.map_size_y; i++) {
			for (int j = 0; j < (int)app.map_size_x; j++) {
				// Each cell is a little-endian 16-bit tile number; bytes 0x05,0x01 give 261. The
				// tile number then indexes chgWlk, and 65535 uses chgWlk[599].
				app.map_data_put [j] [i] = ((int)app.any_buff [num4 + 1] & 255) << 8 | ((int)app.any_buff [num4] & 255);
				if (app.map_data_put [j] [i] == 65535) {
					app.map_data [j] [i] = app.chgWlk [599];
				} else {
					app.map_data [j] [i] = app.chgWlk [(int)app.map_data_put [j] [i]];
				}
				num4 += 2;
			}
		}
	}
	/// <summary>
	/// Looks up map_no&lt;&lt;2 | pla_no, so map 3 place 1 gives key 13, in a table ended by -1 in
	/// column 0. A matching row replaces the file index; with no match, map_no itself is used.
	/// </summary>
	private int map_file_tbl_idx_get (gameSystem.GameLib app, int map_no, int pla_no)
	{
		int result = map_no;
		int num = map_no << 2 | pla_no;
		for (int i = 0; this.map_file_chg_tbl [i] [0] != -1; i++) {
			if (num == (int)this.map_file_chg_tbl [i] [0]) {
				result = (int)this.map_file_chg_tbl [i] [1];
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// Rebuilds the attribute tables for a map and place and loads its two tile sheets. Map 0 turns
	/// on scroll looping. sys_flag_3gs is cleared and sys_spc_col_flg set to 2 during the load;
	/// both are restored at the end.
	/// </summary>
	private void gctrl_map_png_set (gameSystem.GameLib app, int map_no, int pla_no)
	{
		this.GSYS.route_ctrl_init (1);
		this.game_q_save_wait = 3L;
		app.scr_loop_flg = 0;
		if (map_no == 0) {
			app.scr_loop_flg = 1;
		}
		int num = this.shared_data.sys_flag_3gs;
		this.shared_data.sys_flag_3gs = 0;
		this.shared_data.sys_spc_col_flg = 2;
		this.kumo_stop = (app.mini_map_wait = 0);
		int num2 = this.map_file_tbl_idx_get (app, map_no, pla_no);
		int num3;
		app.map_png_num = (sbyte)num2;
		this.Iimage_free (gameSystem.GameDefine.KEY_DIR_ANA_ALL);
		// Attribute codes in the order they are renumbered, ended by -1. This order decides which
		// range of new numbers each code's patterns receive.
		int[] tbl = new int[]{
			gameSystem.GameDefine.KEY_DIR_11,
			0,
			2,
			gameSystem.GameDefine.KEY_DIR_9,
			3,
			4,
			5,
			6,
			7,
			1,
			gameSystem.GameDefine.KEY_DIR_8,
			gameSystem.GameDefine.KEY_DIR_10,
			8,
			9,
			10,
			11,
			gameSystem.GameDefine.KEY_DIR_0,
			gameSystem.GameDefine.KEY_DIR_1,
			14,
			gameSystem.GameDefine.KEY_DIR_3,
			gameSystem.GameDefine.KEY_DIR_4,
			gameSystem.GameDefine.KEY_DIR_5,
			gameSystem.GameDefine.KEY_DIR_6,
			gameSystem.GameDefine.KEY_DIR_7,
			-1
		};
		int num4 = 0;
		num3 = 0;
		// Entry [0] of the map's file row is the attribute file. If file_cash_set returns -1,
		// every chgWlk entry stays -1.
		int num5 = this.file_cash_set (this.map_atr_file_table [num2] [num3]);
		sbyte[] array = null;
		if (num5 != -1) {
			num4 = this.file_cash_size_get (num5);
			array = this.file_cash_buff_get (num5);
		}
		app.chgWlkCnt = 0;
		for (int i = 0; i < 600; i++) {
			app.atrWlk [i] = 0;
			app.atrWlkCnt [i] = 0;
			app.chgWlk [i] = -1;
			// Skips a 123-byte header: chgWlk[i] is file byte i+123 for each i below size-123. A
			// 200-byte file therefore fills 77 entries.
			if (num5 != -1 && i < num4 - 123) {
				app.chgWlk [(int)app.chgWlkCnt] = (short)((int)array [i + 123] & 255);
				app.chgWlkCnt++;
			}
		}
		int num6 = 0;
		// For each code in tbl, every pattern whose attribute equals the code or the code plus
		// KEY_DIR_22 gets the next sequential number, so each code's patterns form one contiguous
		// block. Bit 0x8000 makes the stored short negative so it can never match a later code,
		// and 0x4000 marks the plus-KEY_DIR_22 variant.
		for (int i = 0; tbl[i] != -1; i++) {
			int num7 = (int)tbl [i];
			int num8 = num7 + gameSystem.GameDefine.KEY_DIR_22;
			int num9 = 0;
			int num10 = -1;
			int j;
			app.atrWlk [num7] = 0;
			app.atrWlkCnt [num7] = 0;
			for (j = 0; j < 600; j++) {
				if ((int)app.chgWlk [j] == num7 || (int)app.chgWlk [j] == num8) {
					// While handling code KEY_DIR_8, atrWlk[1] takes the current number if it is
					// still 0 and numbers have already been handed out.
					if (num7 == gameSystem.GameDefine.KEY_DIR_8 && app.atrWlk [1] == 0 && num6 > 0) {
						app.atrWlk [1] = (short)num6;
					}
					if (num10 == -1) {
						num10 = num6;
					}
					if ((int)app.chgWlk [j] == num8) {
						app.chgWlk [j] = (short)(num6 | 0x8000 | 0x4000);
					} else {
						app.chgWlk [j] = (short)(num6 | 0x8000);
					}
					num6++;
					num9++;
				}
			}
			// Each matched code records its last assigned number in atrWlk and its pattern count
			// in atrWlkCnt. Code 23 instead stores its first number in atrWlkStiStart and one past
			// its last number in atrWlk.
			if (num9 > 0) {
				switch (num7) {
				case 23:
					app.atrWlkStiStart = (short)num10;
					app.atrWlk [num7] = (short)num6;
					break;
				case 22:
					app.atrWlk [num7] = (short)(num6 - 1);
					break;
				case 20:
				case 21:
				case 1:
					app.atrWlk [num7] = (short)(num6 - 1);
					break;
				case 8:
				case 9:
				case 10:
				case 11:
					app.atrWlk [num7] = (short)(num6 - 1);
					break;
				default:
					app.atrWlk [num7] = (short)(num6 - 1);
					break;
				}
				app.atrWlkCnt [num7] = (short)num9;
			} else if (num7 == gameSystem.GameDefine.KEY_DIR_10) {
				if (num10 != -1) {
					app.atrWlk [num7] = (short)num10;
				} else {
					app.atrWlk [num7] = (short)num6;
				}
			}
		}
		// Fills a missing KEY_DIR_9 entry from atrWlk[3]-1, then from atrWlk[7], and finally uses
		// 599.
		if (app.atrWlk [gameSystem.GameDefine.KEY_DIR_9] == 0) {
			app.atrWlk [gameSystem.GameDefine.KEY_DIR_9] = (short)((int)app.atrWlk [3] - 1);
			if ((int)app.atrWlk [gameSystem.GameDefine.KEY_DIR_9] <= 0) {
				app.atrWlk [gameSystem.GameDefine.KEY_DIR_9] = app.atrWlk [7];
				if (app.atrWlk [gameSystem.GameDefine.KEY_DIR_9] == 0) {
					app.atrWlk [gameSystem.GameDefine.KEY_DIR_9] = 599;
				}
			}
		}
		if (app.atrWlk [gameSystem.GameDefine.KEY_DIR_8] == 0) {
			app.atrWlk [gameSystem.GameDefine.KEY_DIR_8] = app.atrWlk [7];
			if (app.atrWlk [gameSystem.GameDefine.KEY_DIR_8] == 0) {
				app.atrWlk [gameSystem.GameDefine.KEY_DIR_8] = app.atrWlk [gameSystem.GameDefine.KEY_DIR_9];
			}
		}
		if (app.atrWlk [1] == 0) {
			app.atrWlk [1] = app.atrWlk [gameSystem.GameDefine.KEY_DIR_8];
			if (app.atrWlk [1] == 599) {
				app.atrWlk [1] = app.atrWlk [0];
			}
		}
		if (app.atrWlk [2] == 0) {
			app.atrWlk [2] = app.atrWlk [1];
		}
		// Clears bit 15 on renumbered entries, keeping the number and the 0x4000 flag. Unused
		// entries stay -1.
		for (int i = 0; i < 600; i++) {
			if (app.chgWlk [i] != -1 && ((int)app.chgWlk [i] & 32768) != 0) {
				app.chgWlk [i] = (short)((int)app.chgWlk [i] & 32767);
			}
		}
		// If atrWlk[KEY_DIR_0] exceeds atrWlk[KEY_DIR_3], every zero entry in that range is set to
		// the range's largest value.
		if ((int)app.atrWlk [gameSystem.GameDefine.KEY_DIR_0] > (int)app.atrWlk [gameSystem.GameDefine.KEY_DIR_3]) {
			short num12 = -1;
			short num13;
			for (num13 = gameSystem.GameDefine.KEY_DIR_0; num13 <= gameSystem.GameDefine.KEY_DIR_3; num13 += 1) {
				if ((int)num12 < (int)app.atrWlk [(int)num13]) {
					num12 = app.atrWlk [(int)num13];
				}
			}
			for (num13 = gameSystem.GameDefine.KEY_DIR_0; num13 <= gameSystem.GameDefine.KEY_DIR_3; num13 += 1) {
				if ((int)app.atrWlk [(int)num13] == 0) {
					app.atrWlk [(int)num13] = num12;
				}
			}
		}
		// Walking up from index 8, a zero entry copies the last nonzero one, and zeros before the
		// first nonzero copy atrWlk[KEY_DIR_10]+1. For example, 40 then entries 0,45,0 become
		// 41,45,45.
		short num14 = (short)((int)app.atrWlk [gameSystem.GameDefine.KEY_DIR_10] + 1);
		short num15;
		for (num15 = 8; num15 <= gameSystem.GameDefine.KEY_DIR_7; num15 += 1) {
			if (app.atrWlk [(int)num15] == 0) {
				app.atrWlk [(int)num15] = num14;
			} else {
				num14 = app.atrWlk [(int)num15];
			}
		}
		// Sums the pattern counts of the codes in each of three four-code groups.
		app.atrCnt_hedge_hit = (short)((int)app.atrWlkCnt [8] + (int)app.atrWlkCnt [9] + (int)app.atrWlkCnt [10] + (int)app.atrWlkCnt [11]);
		app.atrCnt_L_hit = (short)((int)app.atrWlkCnt [gameSystem.GameDefine.KEY_DIR_0] + (int)app.atrWlkCnt [gameSystem.GameDefine.KEY_DIR_1] + (int)app.atrWlkCnt [14] + (int)app.atrWlkCnt [gameSystem.GameDefine.KEY_DIR_3]);
		app.atrCnt_blk_hit = (short)((int)app.atrWlkCnt [gameSystem.GameDefine.KEY_DIR_4] + (int)app.atrWlkCnt [gameSystem.GameDefine.KEY_DIR_5] + (int)app.atrWlkCnt [gameSystem.GameDefine.KEY_DIR_6] + (int)app.atrWlkCnt [gameSystem.GameDefine.KEY_DIR_7]);
		this.Iimage_free (gameSystem.GameDefine.KEY_DIR_ANA_ALL2);
		// Entry [2] of the file row goes to the KEY_DIR_ANA_ALL2 sheet drawn by drawImageMapUP,
		// and entry [1] goes to the KEY_DIR_ANA_ALL sheet drawn by drawImageMap.
		this.image_set_png (app, this.map_atr_file_table [num2] [2 + num3], gameSystem.GameDefine.KEY_DIR_ANA_ALL2);
		this.image_set_png (app, this.map_atr_file_table [num2] [1 + num3], gameSystem.GameDefine.KEY_DIR_ANA_ALL);
		app.map_haba = (sbyte)(gameSystem.GameDefine.KEY_DIR_5);
		this.shared_data.sys_flag_3gs = num;
		this.shared_data.sys_spc_col_flg = 0;
	}
	/// <summary>
	/// Sets scr_now_x/y. In mode 0 with scr_flg[KEY_DIR_1] set, it follows view_x/y. Otherwise it
	/// centres on xpos/ypos and handles looping maps. It then centres maps smaller than the view,
	/// resets the scroll deltas and requests a redraw.
	/// </summary>
	private void gctrl_scroll_map (gameSystem.GameLib app, int xpos, int ypos, int sofsx, int sofsy, int ssizex, int ssizey, int mode)
	{
		int scr_now_x;
		if (mode == 0 && app.scr_flg [gameSystem.GameDefine.KEY_DIR_1] != 0) {
			scr_now_x = app.scr_now_x;
			int num = app.view_x - app.scr_now_x;
			// The view is clamped only on the side it moved toward, and only while scr_flg[63] is
			// 0.
			if (num > 0) {
				app.scr_now_x = app.view_x;
				if (app.scr_flg [63] == 0 && app.scr_now_x > app.scr_max_x - app.scr_put_dot_size_x) {
					app.scr_now_x = app.scr_max_x - app.scr_put_dot_size_x;
				}
			} else if (num < 0) {
				app.scr_now_x = app.view_x;
				if (app.scr_flg [63] == 0 && app.scr_now_x < app.scr_min_x) {
					app.scr_now_x = app.scr_min_x;
				}
			}
			num = app.view_y - app.scr_now_y;
			if (num > 0) {
				app.scr_now_y = app.view_y;
				if (app.scr_flg [63] == 0 && app.scr_now_y > app.scr_max_y - app.scr_put_dot_size_y) {
					app.scr_now_y = app.scr_max_y - app.scr_put_dot_size_y;
				}
			} else if (num < 0) {
				app.scr_now_y = app.view_y;
				if (app.scr_flg [63] == 0 && app.scr_now_y < app.scr_min_y) {
					app.scr_now_y = app.scr_min_y;
				}
			}
		}
		else {
			scr_now_x = app.scr_now_x;
			// Centres on the position, shifted by KEY_DIR_18 on both axes.
			app.scr_now_x = xpos - app.scr_put_dot_size_x / 2 + gameSystem.GameDefine.KEY_DIR_18;
			app.scr_now_y = ypos - app.scr_put_dot_size_y / 2 + gameSystem.GameDefine.KEY_DIR_18;

			int num3 = 0;
			int num11 = 600;
			int num4 = (int)app.gchr_x [(int)app.plyIdx];
			int num5 = (int)app.gchr_y [(int)app.plyIdx];
            if (app.scr_loop_flg != 0)
            {
                // On a looping map, a player within 600 pixels of an edge is mirrored to the same
                // depth from the other edge. With min 0 and max 6000, x 500 becomes 6000-600-100 =
                // 5300. Bits 1 and 4 mark x wraps; 2 and 8 mark y wraps.
                if (num4 < app.scr_min_x + num11)
                {
                    int num6 = app.scr_min_x + num11 - num4;
                    num4 = app.scr_max_x - num11 - num6;
                    num3 |= 1;
                }
                else if (num4 > app.scr_max_x - num11)
                {
                    int num7 = num4 - (app.scr_max_x - num11);
                    num4 = app.scr_min_x + num11 + num7;
                    num3 |= 4;
                }
            }
            else if (app.scr_flg[63] == 0)
            {
                if (app.scr_now_x < app.scr_min_x)
                {
                    app.scr_now_x = app.scr_min_x;
                }
                else if (app.scr_now_x + app.scr_put_dot_size_x >= app.scr_max_x)
                {
                    app.scr_now_x = app.scr_max_x - app.scr_put_dot_size_x;
                }
            }
            if (app.scr_loop_flg != 0)
            {
                if (num5 < app.scr_min_y + num11)
                {
                    int num8 = app.scr_min_y + num11 - num5;
                    num5 = app.scr_max_y - num11 - num8;
                    num3 |= 2;
                }
                else if (num5 > app.scr_max_y - num11)
                {
                    int num9 = num5 - (app.scr_max_y - num11);
                    num5 = app.scr_min_y + num11 + num9;
                    num3 |= 8;
                }
            }
            else if (app.scr_flg[63] == 0)
            {
                if (app.scr_now_y < app.scr_min_y)
                {
                    app.scr_now_y = app.scr_min_y;
                }
                else if (app.scr_now_y + app.scr_put_dot_size_y >= app.scr_max_y)
                {
                    app.scr_now_y = app.scr_max_y - app.scr_put_dot_size_y;
                }
            }
            // After a wrap, the same shift is applied to the top map objects and to any pending
            // next position (when sys_save[KEY_DIR_16] is 1), and the player is warped. Route
            // searching redoes its loop handling only when sys_save[KEY_DIR_16] is 0.
            if (num3 != 0)
            {
                int num12;
                int num13;
                num13 = (num12 = 0);
                if ((num3 & 5) != 0)
                {
                    num12 = num4 - (int)app.gchr_x[(int)app.plyIdx];
                }
                if ((num3 & 10) != 0)
                {
                    num13 = num5 - (int)app.gchr_y[(int)app.plyIdx];
                }
                this.map_top_obj_ofs_add(app, num12, num13);
                if (app.sys_save[gameSystem.GameDefine.KEY_DIR_16] == 1)
                {
                    if (app.ply_next_pos_x != -1 || app.ply_next_pos_y != -1)
                    {
                        this.ply_next_pos_add(app, num12, num13);
                    }
                }
                this.gctrl_chara_worp(app, (int)app.plyIdx, (short)num4, (short)num5, (short)app.gchr_muki[(int)app.plyIdx]);
                if (app.sys_save[gameSystem.GameDefine.KEY_DIR_16] == 0)
                {
                    this.route_search_loop(app, num3, num11);
                }
            }
		}
		// When the limits span no more than the view, the view is centred: scr_now = min +
		// (span-size)/2, which is zero or negative. A 480-pixel span with a 600-pixel view gives
		// min-60.
		int num14 = (int)(app.scr_max_x - app.scr_min_x - ssizex);
		int num15 = (int)(app.scr_max_y - app.scr_min_y - ssizey);
		if (num14 <= 0) {
			num14 /= 2;
			app.scr_now_x = (int)app.scr_min_x + num14;
		}
		if (num15 <= 0) {
			num15 /= 2;
			app.scr_now_y = (int)app.scr_min_y + num15;
		}
		// The top-object wind effect is reapplied only when the horizontal position changed.
		if (app.map_top_obj_wind_flg != 0 && scr_now_x != (int)app.scr_now_x) {
			this.map_top_obj_wind_set (app, app.map_top_obj_wind_flg - 1);
		}
		app.add_scr_x_work = 0;
		app.add_scr_y_work = 0;
		// Scroll deltas are cleared when next_sroll_init is positive and always in a nonzero mode,
		// so the next frame starts from the new position.
		if (app.next_sroll_init > 0) {
			app.add_scr_x = (app.add_scr_y = 0);
		}
		this.mini_map_posi = -1;
		if (mode != 0) {
			app.add_scr_x_work = 0;
			app.add_scr_y_work = 0;
			app.add_scr_x = 0;
			app.add_scr_y = 0;
		}
		app.map_rewrite_flg = 1;
	}
}
