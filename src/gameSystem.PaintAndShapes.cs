/*
 * Provides 2D drawing helpers built on lower-level line, triangle and rectangle primitives and the
 * fixed-point cos_get/sin_get, plus game-wide initialization and the per-frame paint entry.
 * Ellipse arcs are drawn as chords or filled wedges between angle steps. The rounded rectangle is
 * built from three rectangles and four quarter fans. Gradations merge rows or columns of equal
 * colour into larger rectangles. alphag2Canvas sets _init_flg, which paint needs before it draws a
 * normal frame unless an error code is pending. paint then handles resume timing, the end dialog,
 * pause recovery, the normal or error frame, and border masking.
 */
using UnityEngine;
using Encoding = System.Text.Encoding;

public partial class gameSystem
{
	/// <summary>
	/// Outlines an ellipse arc as straight chords, stepping KEY_DIR_6 angle units at a time.
	/// cos_get/sin_get return fixed-point values that the division by _KEY_DIR_4 scales back to the
	/// radii rx/ry. Each chord runs from angle to angle+KEY_DIR_6, so the last one can reach up to
	/// one step past angle_max.
	/// </summary>
	void drawCirclePoly(int rx, int ry, int cen_x, int cen_y, int z, int color, int fast_angle, int angle_max, int flg) {
		for(int angle = fast_angle; angle <= angle_max; angle += KEY_DIR_6) {
			int angle2 = angle + KEY_DIR_6;
			int x1 = (int)(cos_get(angle) * rx / _KEY_DIR_4);
			int y1 = (int)(sin_get(angle) * ry / _KEY_DIR_4);
			int x2 = (int)(cos_get(angle2) * rx/_KEY_DIR_4);
			int y2 = (int)(sin_get(angle2) * ry/_KEY_DIR_4);
			drawLinePoly(x1 + cen_x, y1 + cen_y, x2 + cen_x, y2 + cen_y, z, color, flg);
		}
	}
	
	/// <summary>
	/// Chooses the polygon flag from shared_data.alpha_mode: 0 gives 1, 1 gives 2, and any other
	/// value gives 3. It then fills the arc with that flag.
	/// </summary>
	void fillCircleHalf(gameSystem.GameLib app, int rx, int ry, int cen_x, int cen_y, int z, int color, int fast_angle, int angle_max) {
		if (shared_data.alpha_mode == 0) {
			fillCirclePoly(rx, ry, cen_x, cen_y, z, color, fast_angle, angle_max, 1);
		} else if(shared_data.alpha_mode == 1) {
			fillCirclePoly(rx, ry, cen_x, cen_y, z, color, fast_angle, angle_max, 2);
		} else {
			fillCirclePoly(rx, ry, cen_x, cen_y, z, color, fast_angle, angle_max, 3);
		}
	}
	
	/// <summary>
	/// Same stepping as drawCirclePoly, but each step fills a triangle whose third corner is the
	/// centre, so the arc becomes a pie-shaped fan.
	/// </summary>
	void fillCirclePoly(int rx, int ry, int cen_x, int cen_y, int z, int color, int fast_angle, int angle_max, int flg) {
		for(int angle = fast_angle; angle <= angle_max; angle += KEY_DIR_6) {
			int angle2 = angle + KEY_DIR_6;
			int x1 = (int)(cos_get(angle) * rx/_KEY_DIR_4);
			int y1 = (int)(sin_get(angle) * ry/_KEY_DIR_4);
			int x2 = (int)(cos_get(angle2) * rx/_KEY_DIR_4);
			int y2 = (int)(sin_get(angle2) * ry/_KEY_DIR_4);
			fillTrianglePoly(x1 + cen_x, y1 + cen_y, x2 + cen_x, y2 + cen_y, cen_x, cen_y, z, color, flg);
		}
	}

	/// <summary>
	/// Fills an arc with about 20 wedges whose colour moves from col toward col2 by wedge index.
	/// Red is taken at the KEY_DIR_4 shift and repacked the same way.
	/// </summary>
	void fillCirclePoly2(int rx, int ry, int cen_x, int cen_y, int z, int col, int col2, float fast_angle, float angle_max, int flg) {
		float angle, angle2, step;
		int x1, y1, x2, y2;

		int r = (col >> KEY_DIR_4) & 0xFF;
		int g = (col >> 8) & 0xFF;
		int b = col & 0xFF;
		int r2 = (col2 >> KEY_DIR_4) & 0xFF;
		int g2 = (col2 >> 8) & 0xFF;
		int b2 = col2 & 0xFF;

		// Both angles are moved back by 90, so angle 0 passed in maps to 90 units earlier in
		// cos_get/sin_get's frame.
		fast_angle -= 90;
		angle_max -= 90;
		
		// Splits the span into 20 equal float steps. For example, 0..360 becomes -90..270 with a
		// step of 18. An empty or reversed span returns before anything is drawn.
		step = (angle_max - fast_angle) / 20;
		if (step <= 0) {
			return;
		}
		
		int r3, g3, b3;
		int cnt = 0;
		for(angle = fast_angle; angle <= angle_max; angle += step) {
			angle2 = angle + step;
			// Clamps the last wedge to angle_max. If angle lands exactly on angle_max, angle2
			// equals angle and that wedge has zero width.
			if (angle2 > angle_max) {
				 angle2 = angle_max;
			}
			
			// The blend is cnt / KEY_DIR_8 of the way from the first colour to the second. Each
			// channel is integer-divided, so it truncates toward zero.
			r3 = r + ((r2 - r) * cnt) / KEY_DIR_8;
			g3 = g + ((g2 - g) * cnt) / KEY_DIR_8;
			b3 = b + ((b2 - b) * cnt) / KEY_DIR_8;
			
			x1 = (int)(cos_get((int)angle) * rx / _KEY_DIR_4);
			y1 = (int)(sin_get((int)angle) * ry / _KEY_DIR_4);
			x2 = (int)(cos_get((int)angle2) * rx/_KEY_DIR_4);
			y2 = (int)(sin_get((int)angle2) * ry/_KEY_DIR_4);
			fillTrianglePoly(x1 + cen_x, y1 + cen_y, x2 + cen_x, y2 + cen_y, cen_x, cen_y, z, (r3 << KEY_DIR_4) + (g3 << 8) + b3, flg);
			cnt++;
		}
	}

	/// <summary>
	/// Corner ellipse sizes are clamped to the rectangle. Example: w=100, h=60, rw=rh=20 gives
	/// rx=ry=10. The strips are a top band at x+10 (80 wide, 10 high), a middle band 100 wide and
	/// 40 high, and a bottom band at y+50. Quarter fans centred 10 pixels in fill the four corners.
	/// </summary>
	void fillRoundRectPoly(gameSystem.GameLib app, int w, int h, int rw, int rh, int x, int y, int z, int color, int flg) {
	    if(rw > w) rw = w;
	    if(rh > h) rh = h;
	    
	    int rx = rw/2;
	    int ry = rh/2;
	    fillRectPoly(x + rx, y, z, w - rw, ry, color, flg);
	    fillRectPoly(x, y + ry, z, w, h - rh, color, flg);
	    fillRectPoly(x + rx, y + h - ry, z, w - rw, ry, color, flg);
	
		// Corner order is top-left (180..269), top-right (270..359), bottom-right (0..89),
		// bottom-left (90..179). The bottom centres sit one pixel higher (-1).
		fillCirclePoly(rx, ry, x + rx, y + ry, z, color, 180, 269, flg);
		fillCirclePoly(rx, ry, x + w - rx, y + ry, z, color, 270, 359, flg);
		fillCirclePoly(rx, ry, x + w - rx, y + h - ry - 1, z, color, 0, 89, flg);
		fillCirclePoly(rx, ry, x + rx, y + h - ry - 1, z, color, 90, 179, flg);
	}

	void i3d_flush(gameSystem.GameLib app) {
	} 
	
	/// <summary>
	/// Keeps shared_data.now_col in step with the colour handed to _setColor, so other code reading
	/// now_col sees the active drawing colour.
	/// </summary>
	void __setColor(gameSystem.GameLib app, int col) {
		_setColor(col);
		shared_data.now_col = col;
	}
	
	void setHutiColor(gameSystem.GameLib app, int col) {
		app.huti_col = col;
	}
	
	void setShadowColor(gameSystem.GameLib app, int col)	// 文字の影
	{
		app.shadow_col = col;
	}
	
	/// <summary>
	/// Vertical gradient from col (top row) to col2 (bottom row), interpolated per row over h-1
	/// steps.
	/// </summary>
	void gradation(gameSystem.GameLib app, int x, int y, int w, int h, int col, int col2) {
		int r = (col >> KEY_DIR_4) & 0xFF;
		int g = (col >> 8) & 0xFF;
		int b = col & 0xFF;
		int r2 = (col2 >> KEY_DIR_4) & 0xFF;
		int g2 = (col2 >> 8) & 0xFF;
		int b2 = col2 & 0xFF;
		
		int i, j, rr = 0, gg = 0, bb = 0;
		int bak = -1;
		int pos = 0, cnt = 0;
		int cnt2 = 0;
		for(i = 0;i < h;i++) {
			rr = r + ((r2 - r) * i) / (h - 1);
			gg = g + ((g2 - g) * i) / (h - 1);
			bb = b + ((b2 - b) * i) / (h - 1);
			cnt++;
			// A flush happens only when a colour change finds cnt2 at least 1. cnt2 resets after
			// each flush, so rectangles are emitted on every second change. Each one spans rows
			// pos through the current row in the last recorded colour bak.
			if (bak != (rr << KEY_DIR_4) + (gg << 8) + bb) {
				if (cnt2 >=1) {
					if (bak != -1) {
						__setColor(app, bak);
						_fillRect(x, y + pos, w, cnt);
					} else {
						__setColor(app, (rr << KEY_DIR_4) + (gg << 8) + bb);
						_drawLine(x, y, x + w - 1, y);
					}
					
					pos = i + 1;
					cnt = 0;
					cnt2 = 0;
				}
				else {
					cnt2++;
				}
				bak = (rr << KEY_DIR_4) + (gg << 8) + bb;
			}
		}
		
		// Fills whatever rows remain after the last flush, using the final row's colour.
		if (cnt != 0) {
			__setColor(app, (rr << KEY_DIR_4) + (gg << 8) + bb);
			_fillRect(x, y + pos, w, cnt);
		}
	}
	
	/// <summary>
	/// Horizontal counterpart of gradation: columns instead of rows, interpolated over w-1 steps,
	/// with the same merging of columns into rectangles.
	/// </summary>
	void gradationV(gameSystem.GameLib app, int x, int y, int w, int h, int col, int col2) {
		int r = (col >> KEY_DIR_4) & 0xFF;
		int g = (col >> 8) & 0xFF;
		int b = col & 0xFF;
		int r2 = (col2 >> KEY_DIR_4) & 0xFF;
		int g2 = (col2 >> 8) & 0xFF;
		int b2 = col2 & 0xFF;
		
		int i, j, rr = 0, gg = 0, bb = 0;
		int bak = -1;
		int pos = 0, cnt = 0;
		int cnt2 = 0;
		for(i = 0;i < w;i++) {
			rr = r + ((r2 - r) * i) / (w - 1);
			gg = g + ((g2 - g) * i) / (w - 1);
			bb = b + ((b2 - b) * i) / (w - 1);
			cnt++;
			if (bak != (rr << KEY_DIR_4) + (gg << 8) + bb) {
				if (cnt2 >=1) {
					if (bak != -1) {
						__setColor(app, bak);
						_fillRect(x + pos, y, cnt, h);
					} else {
						__setColor(app, (rr << KEY_DIR_4) + (gg << 8) + bb);
						_drawLine(x, y, x, y + h - 1);
					}
					
					pos = i + 1;
					cnt = 0;
					cnt2 = 0;
				}
				else {
					cnt2++;
				}
				bak = (rr << KEY_DIR_4) + (gg << 8) + bb;
			}
		}
		
		if (cnt != 0) {
			__setColor(app, (rr << KEY_DIR_4) + (gg << 8) + bb);
			_fillRect(x + pos, y, cnt, h);
		}
	}
	
	//key入力の画像描画（判定付き boss戦専用）
	void draw_ptn_key2(gameSystem.GameLib app, string str, int x, int y, int key, int idx, int csr, int sel) {
		draw_ptn_key_sub(app, str, x, y, 248, 78, key, idx, csr, sel);
	}
	
	//key入力の画像描画（判定付き）
	void draw_ptn_key(gameSystem.GameLib app, string str, int x, int y, int key, int idx, int csr) {
		draw_ptn_key_sub(app, str, x, y, 248, 78, key, idx, csr, 0);
	}
	
	/// <summary>
	/// Draws a labelled button window and registers its hit area. Cursor highlight applies when csr
	/// equals idx and sys_save[KEY_DIR_19] is nonzero: flag 16384, ext 0, yellow. A nonzero sel
	/// adds 32768 and grey, overriding the yellow since it is set later.
	/// </summary>
	void draw_ptn_key_sub(gameSystem.GameLib app, string str, int x, int y, int w, int h, int key, int idx, int csr, int sel) {
		int col;
		
		int borderSize = 100;
		//ウィンドウ描画
		__setColor(app, 0xffffff);
		setShadowColor(app, 0x000000);
		if (icade_active && csr == idx && app.sys_save[KEY_DIR_19] != 0) {
			borderSize = icade_col_par_get();
		}
		col = 1;
		int ext = 2;
		if (csr == idx && app.sys_save[KEY_DIR_19] != 0) {
			col |= 16384;
			ext = 0;
			__setColor(app, 0xffff00);
		}
		if (sel != 0) {
			col |= 32768;
			__setColor(app, 0xB4B4B4);
		}
		window_draw(app, x, y, w, h, col, ext, 100);
		
		// The label is centred at x+w/2 in font size KEY_DIR_20, and the font is then restored to
		// 24 for later text.
		setFont(0, KEY_DIR_20);
		drawString_sub(app, str, x + (w / 2), y + KEY_DIR_4 + 2 + 4, 9);
		setFont(0, 24);
	
		// Tags the next key request with idx, then registers key over the same x,y,w,h rectangle
		// as the window.
		sys_key_req_num_tag(idx, 1);
		sys_key_req(key, x, y, w, h, 1, 2);
	}
		

	/// <summary>
	/// Resets the whole GameLib state. The two mem_init calls run first, and the fields below then
	/// overwrite their defaults.
	/// </summary>
	public void alphag2Canvas(gameSystem.GameLib app) {

		app.init_flg = 0;

		app_mem_init(app);
		gctrl_mem_init(app);

		app.offWidth = app._offwidth;
		app.offHeight = app._offheight;

		app.sftKeyChg = -1;
		app.sftKeyNum = 0;
		_setSoftLabel(app, 0, string.Empty);
		app.sftKeyChg2 = -1;
		app.sftKeyNum2 = 0;
		_setSoftLabel(app, 1, string.Empty);
		app.joy = app.joyTrg = app.joyOld = app.joyCnt = app.joy_wait = app.joy_mem = 0;
		app.key_stat = 0;
		
		// The four srnd words get fixed values, so whatever draws from them starts from the same
		// state on every init.
		app.srnd_num = 13;
		app.srnd_x = 123456789;
		app.srnd_y = 362436069;
		app.srnd_z = 521288629;
		app.srnd_w = 88675123;
		app.sysTim = 0;
		app.gamPha = 0;
		app.gamMod = 0;
		app.errNum = 0;
		app.datIni = 0;
		app.fonty = 0;
		app.fontHeight = KEY_DIR_3;				//フォントデフォルトサイズ

		app.get_res_mode = 0;
		app.get_res_mode_idx = 0;

		setHutiColor(app, 0x000000);
		setFont(0, KEY_DIR_12);

		app.scrn_width = app.width;
		app.scrn_height = app.height;

		app.trans_mode = 0x00000000;
		app.nearest_mode = 0;

		app.color_kye_mode = 1;
		app.sync_time = 90;

		app.cut_cancel_flg = 0;
		
		for (int cnt = 0; cnt < 57; cnt++) {
			app.img_type_tbl[cnt] = 0;
		}

		app.intFlg = app._intEve = false;
		// Clears the first SYS_KEY_BUTTON_ON sys_save entries before the defaults below are
		// written. Any entry not listed stays 0.
		for (int cnt = 0; cnt < SYS_KEY_BUTTON_ON; cnt++) {
			app.sys_save[cnt] = 0;
		}
		app.sys_save[2] = KEY_DIR_ANA_ALL;
		app.sys_save[KEY_DIR_14] = KEY_DIR_ANA_ALL;
		app.sys_save[KEY_DIR_15] = 75;
		app.sys_save[4] = 0;
		app.sys_save[3] = 1;
		app.sys_save[6] = 1;
		app.sys_save[KEY_DIR_7] = 0;
		app.sys_save[KEY_DIR_8] = 0;
		app.sys_save[KEY_DIR_9] = 1;
		app.sys_save[KEY_DIR_10] = 1;
		app.sys_save[KEY_DIR_11] = 0;
		app.sys_save[KEY_DIR_12] = 0;
		app.sys_save[KEY_DIR_13] = 1;
		app.sys_save[KEY_DIR_17] = 1;
		app.sys_save[KEY_DIR_SC_UP] = 100;
		app.sys_save[KEY_DIR_MENU] = 1;
		app.sys_save[KEY_DIR_25] = 1;
		app.sys_save[KEY_DIR_ANA_ALL4] = 0;
		app.sys_save[KEY_SENSOR_INIT] = 2;
		app.sys_save[KEY_DIR_ALL] = 1;
		app.sys_save[KEY_DIR_MAX] = 1;
		app.sys_save[61] = 1;
		app.sys_save[65] = 2;
		// bdat_set stores 330 at offset 57 and 200 at offset 59 of sys_save, each with width
		// argument 2.
		bdat_set(app, app.sys_save, 57, 330, 2);
		bdat_set(app, app.sys_save, 59, 200, 2);

		icade_btn_data_init();

		// paint only draws normal frames once this flag is nonzero.
		app._init_flg = 1;
		app.item_chk_cnt = 1;
		app.map_reload_flg = 0;
		app.draw_tex_scale = 100;
		app.enco_chk_flg = 0;
		app.keep_data_chk_start = 0;
		app.gage_disp_flg = 0;
		app.map_op_del_flg = false;
		app.gamPhaMem = 0;
		app.btl_voi_road_idx = 0;
		app.draw_req_alpha = 100;
		kakin_point_henkou = false;
		
		for (int num = 0; num < SYS_KEY_BUTTON_ON;num++) {
			shared_data.all_img[num] = -1;
			img_load_type[num] = 0;
		}
		font_init();
		
		app.shadow_use_flg = true;
		app.light_obj = GameObject.Find("Directional light");
		app.d_light = app.light_obj.GetComponent<Light>();
		
		// シャドウコントロール
		if (hard_shadow_chk(0) == 0) {
		    app.d_light.shadows = LightShadows.None;
		    app.d_light.intensity = 0;
		    app.shadow_use_flg = false;
		}

		app.efe_end_next_pha = 0;
		
		// Copies seven player names from the Japanese or the English table, depending on japan.
		if (japan) {
			for (int i = 0; i < 7; i++) {
				app.ply_name_tbl[i] = chr_name_tbl[i];
			}
		} else {
			for (int i = 0; i < 7; i++) {
				app.ply_name_tbl[i] = e_chr_name_tbl[i];
			}
		}
		
		
		movie_loop_cnt = 0;
		back_draw_cnt = 0;
		menu_stat_img_set_flg = 0;

		// The plugin is opened only long enough to read the storage paths and package name, then
		// closed.
		Binding.exe_plugin_init();
		sdcard_path = Binding.sdcard_path;
		mem_path = Binding.mem_path;
		pack_name = Binding.package_name;
		Binding.exe_plugin_end();

		g2d_init(screen_width, screen_height);
		
		//ios 固有フラグ
		ios_flg = 0;
		otoiawase_wait = 0;

		news_window_init();

		game_center_ctrl_init(app);
		
		analytics_init();
	}

	
	public void paint( gameSystem.GameLib app) {
		// On the first frame after a suspend, startGameTime moves forward by the pause length, so
		// time spent paused is not counted. Example: start 1000, suspend at 5000, now 8000 gives a
		// pause of 3000 and a new start of 4000. now-start is then 4000, the same as before the
		// suspend. Negative results fall back to the old start, or to the current time.
		if (app.startGameTime != 0 && app.suspendTime != 0) {
			//ポーズから戻った時にタイマー合わせ
			//なぜか、戻る時間が少し未来の時刻で戻ってくることがあるためここで対策する
			long time = currentTimeMillis();
			time -= app.suspendTime;
			if (time < 0) {
				time = 0;
			}
			time += app.startGameTime;
			if (time < 0) {
				time = app.startGameTime;
				if (time < 0) {
					time = currentTimeMillis();
				}
			}
			app.startGameTime = time;

			app.suspendTime = 0;

			key_buf_clear();
			app.joy = app.joyTrg = app.joyOld = app.joyCnt = app.joy_wait = app.joy_mem = 0;
		}
		
		//ゲーム終了用の
		if (app.game_end_flg > 1) {
			__setColor(app, 0x000000);
			_fillRect(0, 0, 960, 640);
			req_flush(1);
			g2d_req_init(layer_zoom[cam_layer]);
			draw_end_dialog(app);
			return;
		}
		
        // The first frame after a pause only resets input, schedules a map redraw and sets
        // vibration timing. With a title return, gauge or dialog pending, it returns without
        // drawing, and ret_title is moved to 2. Otherwise it paints black and returns.
        if ((shared_data.err_code == 0) && (app.Pause_flg != 0)) {
        	app.map_rewrite_flg = 1;
            app.joy_wait = 5;	//復帰用にジョイパッドを　一旦リセットする
            app.Pause_flg = 0;
            if (app.gamPha == 10) {
    			app.pause_bgm_flg = 1;
    		}
			vib_time_set(app, 99);
            
            if ((app.ret_title != 0) || (app.draw_gage_flg != 0) || (app.dialogFlg != 0)) {

            	if (app.ret_title != 0)
                	app.ret_title = 2;
                
                return;
            }
            
            __setColor(app, 0x000000);
            _fillRect(0, 0, 960, 640);
            
            return;
        }
        
		// Continues only when an error code is pending or alphag2Canvas has set _init_flg.
		if ((shared_data.err_code != 0) || (app._init_flg != 0)) {
		} else {
			return;
		}

		if (shared_data.err_code == 0) {
			int dialogFlg = app.dialogFlg;
			if ((app.dialogFlg != 0) || (app.draw_gage_flg == 0)) {
				// paint_sub_flg guards against paint_sub being entered again while it is still
				// running.
				if (app.paint_sub_flg == 0) {
					app.paint_sub_flg = 1;
					paint_sub(app);
					app.paint_sub_flg = 0;
				}
			} else {
				draw_gage(app, app.draw_gage_len);
			}
		} else {
			app.not_flip_cnt = 0;
			_paint_err(app);
		}
		
		// Paints a full-screen rectangle with fillRectRGB and moves game_end_flg to 2, so later
		// frames take the end-dialog branch above.
		if (app.game_end_flg == 1) {
			fillRectRGB(0, 0, 960, 640, -2147483648, 0, 1);
			app.game_end_flg = 2;
		}

		//画面外は必ず塗りつぶす
		clip_enable_flg = false;
		__setColor(app, 0x000000);
		_fillRect(-screen_ofx - 10, -screen_ofy - 10, screen_width + 20, 10);
		_fillRect(-screen_ofx - 10, 640 + screen_ofy, screen_width + 20, 10);
		_fillRect(-screen_ofx - 10, -screen_ofy, 11, screen_height);
		_fillRect(960 + screen_ofx, -screen_ofy, 10, screen_height);
		clip_enable_flg = true;
		
	}
}
