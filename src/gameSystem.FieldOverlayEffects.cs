using System;
using System.IO;

public partial class gameSystem {

	
	// 雲っぽいものを生成する処理
	private void map_top_obj_draw(GameLib app) {
		int j,k,half_cnt2;
		int make_x,make_y,ref_pos_x,hugo,work,idx,wind;
		// X jitter for falling leaves in fixed point: -32767/65535 and 32767/65535 are about minus
		// and plus half a pixel.
		int[] make_sa_tbl = new int[]{-32767,0,32*1024-1};
		int[] ptn_work = new int[3];
		
		make_x = make_y = 0;
		ref_pos_x = 0;
		idx = -1;
		// Positions and speeds are fixed point with 65535 units per pixel, so a wind of 2 adds
		// 131070 units, two pixels per frame.
		wind = app.map_top_obj_wind * 65535;
		if(app.map_top_obj_on != 0 && app.scr_flg[139] == 0) {
			if(app.rireki_disp_flg == 0) {
				// 新規生成
				app.map_top_obj_make_time++;
				if(app.map_top_obj_type == 0 || app.map_top_obj_type == 3) {
					if((app.map_top_obj_make_time % 600) == 0) {
						// たま〜に通過書き込み演出
						if(app.map_top_obj_type == 3 && app.map_top_obj_mode == 0 && (srnd(app) % 100) < KEY_DIR_18 && 
							!Scr_lock_chk(app) && app.scr_msg_wait == 0) {
							app.map_top_obj_mode = 1;
						}
						// In type 3, ordinary clouds are only spawned while the pass-through
						// effect is idle.
						if(app.map_top_obj_type == 0 || app.map_top_obj_mode == 0) {
							ref_pos_x = srnd(app) & 7;
							idx = top_obj_make_tbl[ref_pos_x, 1] + (srnd(app) % 3);
							if(layer_zoom[1] != 1 || zoom_normal_flg != 0) {
								make_x = app.scr_x - (screen_width / 2) + (top_obj_make_tbl[ref_pos_x, 0] * 2) + (srnd(app) % 120) - 60;
								make_y = app.scr_y - 320 - (get_ptn_height(app,idx) * 2);
							}
							else {
								make_x = app.scr_x + (top_obj_make_tbl[ref_pos_x, 0]) + (srnd(app) % 120) - 60;
								make_y = app.scr_y - (get_ptn_height(app,idx) * 2);
							}
							map_top_obj_make(app,0,make_x * 65535,make_y * 65535,idx,
									top_obj_make_tbl[ref_pos_x, 2],top_obj_make_tbl[ref_pos_x, 3]);
						}
					}
					// 通行書き込み風
					if(app.map_top_obj_type == 3 && app.map_top_obj_mode >= 1) {
						if(app.map_top_obj_mode == 3) {
							app.map_top_obj_sub_time++;
							if(app.map_top_obj_sub_time >= KEY_DIR_8) {
								app.map_top_obj_mode = 0;
								app.map_top_obj_sub_time = 0;
							}
						}
						else if(app.map_top_obj_mode == 1) {
							app.map_top_obj_sub_time++;
							if(app.map_top_obj_sub_time >= 10) {
								app.map_top_obj_mode = 2;
								app.map_top_obj_sub_time = 0;
							}
						}
						else if(app.map_top_obj_mode == 2) {
							// A script lock or message wait ends the hold at once so the effect
							// never covers a message.
							if(Scr_lock_chk(app) || app.scr_msg_wait != 0) {
								app.map_top_obj_mode = 3;
								app.map_top_obj_sub_time = 0;
							}
							else if((app.map_top_obj_make_time % 300) == 0 && (srnd(app) % 100) < KEY_DIR_28) {
								app.map_top_obj_mode = 3;
								app.map_top_obj_sub_time = 0;
							}
							// 雲発生
							if(app.map_top_obj_make_time % 5 == 0) {
								// Cycles 0 to 9 and shifts each row left by a tenth of the spacing
								// per step, so successive rows do not line up.
								ref_pos_x = app.map_top_obj_make_time % 10;
								half_cnt2 = KEY_DIR_12;
								j = 0;
								while(j < half_cnt2) {
									make_x = (-screen_ofx) - (screen_width/2) + (((screen_width+(screen_width/2)) / half_cnt2) * j) +
											 (srnd(app) % KEY_DIR_8) - 10 - (((screen_width+(screen_width/2)) / half_cnt2 / 10) * ref_pos_x);
									make_y = (-screen_ofy) - 50 + (srnd(app) % KEY_DIR_18);
									idx = map_top_obj_make(app,3,make_x * 65535,make_y * 65535,-1,
											(KEY_DIR_8 - ((srnd(app) % KEY_DIR_8) - 10)) * 65535,
											(KEY_DIR_28 - ((srnd(app) % KEY_DIR_8) - 10)) * 65535);
									if(idx >= 0) {
										app.map_top_obj_work[idx] = 330;
									}
									j++;
								}
							}
						}
					}
				}
				else if(app.map_top_obj_type == 1) {
					// 葉っぱっぽいもの
				}
				else if(app.map_top_obj_type == 4) {
					// 葉っぱっぽいもの　自由落下するもの
					if(app.map_top_obj_make_time % KEY_DIR_8 == 0) {
						if(layer_zoom[1] != 1f || zoom_normal_flg != 0) {
							half_cnt2 = KEY_DIR_12;
							if(screen_width >= 1136) {
								half_cnt2 += 4;
							}
							else if(screen_width >= 1067) {
								half_cnt2 += 2;
							}
							for(j = 0; j < half_cnt2; j++) {
								map_top_obj_make(app,1,(((j + 1) * 80) - (srnd(app) % 70) - (screen_width/2) - screen_ofx) * 65535,
										((0-40) + (srnd(app) % KEY_DIR_18) - 320 - screen_ofy) * 65535,
										256 + (srnd(app) % 3),0,((srnd(app) % 3) + 2) * 65535);
							}
						}
						else {
							half_cnt2 = KEY_DIR_0;
							if(screen_width >= 1136) {
								half_cnt2 += 2;
							}
							else if(screen_width >= 1067) {
								half_cnt2 += 1;
							}
							for(j = 0; j < half_cnt2; j++) {
								map_top_obj_make(app,1,(((j + 1) * 80) - (srnd(app) % 70) - screen_ofx) * 65535,((0-40) + (srnd(app) % KEY_DIR_18) - screen_ofy) * 65535,
										256 + (srnd(app) % 3),0,((srnd(app) % 3) + 2) * 65535);
							}
						}
					}
				}
				else if(app.map_top_obj_type == 2) {
					// パタパタ雲っぽい物
					if((app.map_top_obj_make_time % 600) == 0) {
						ref_pos_x = (srnd(app) & 7) + 8;
						// The low 24 bits hold the pattern number and a random variant 0 to 7 is
						// packed above it; the variant is read back at draw time to choose the
						// kumo2_ctrl_tbl row.
						idx = top_obj_make_tbl[ref_pos_x, 1] | ((srnd(app) & 7) << KEY_DIR_12);
						if(layer_zoom[1] != 1 || zoom_normal_flg != 0) {
							make_x = app.scr_x - (screen_width / 2) + (top_obj_make_tbl[ref_pos_x, 0] * 2) + (srnd(app) % 120) - 60;
							make_y = app.scr_y - 320 - (get_ptn_height(app,idx & 16777215));
						}
						else {
							make_x = app.scr_x + (top_obj_make_tbl[ref_pos_x, 0]) + (srnd(app) % 120) - 60;
							make_y = app.scr_y - (get_ptn_height(app,idx & 16777215));
						}
						map_top_obj_make(app,2,make_x * 65535,make_y * 65535,idx,
								top_obj_make_tbl[ref_pos_x, 2],top_obj_make_tbl[ref_pos_x, 3]);
					}
				}
			}
			// 雲更新
			clip_enable_flg = false;
			// Slots with use -1 are free. Types 0 and 2 are in map coordinates and are offset by
			// the scroll; types 1 and 3 are in screen coordinates.
			for(j = 0; j < 400; j++) {
				if(app.map_top_obj_use[j] >= 0) {
					if(app.map_top_obj_use[j] == 0) {
						app.map_top_obj_x[j] += app.map_top_obj_spdx[j];
						app.map_top_obj_y[j] += app.map_top_obj_spdy[j];
						make_x = app.map_top_obj_x[j] / 65535 - app.scr_x;
						make_y = app.map_top_obj_y[j] / 65535 - app.scr_y;
						// While the pass-through effect runs, ordinary clouds lose 10 alpha per
						// frame and are freed once alpha reaches 0.
						if(app.map_top_obj_mode >= 1) {
							app.map_top_obj_alpha[j] -= 10;
							if(app.map_top_obj_alpha[j] <= 0) {
								app.map_top_obj_alpha[j] = 0;
							}
						}
					}
					else if(app.map_top_obj_use[j] == 1) {
						// With the history display open, leaves and type 2 clouds stay frozen but
						// are still drawn.
						if(app.rireki_disp_flg == 0) {
							app.map_top_obj_x[j] += make_sa_tbl[srnd(app) % 3];
							app.map_top_obj_y[j] += ((srnd(app) % 3) * 65535) + app.map_top_obj_spdy[j];
							// Wind only pushes leaves inside the 960-wide view plus its side
							// margins.
							if(app.map_top_obj_x[j] / 65535 >= -screen_ofx && app.map_top_obj_x[j] / 65535 < 960 + screen_ofx) {
								app.map_top_obj_x[j] += wind;
							}
						}
						make_x = app.map_top_obj_x[j] / 65535;
						make_y = app.map_top_obj_y[j] / 65535;
						// 向きは考慮しない
						if(app.map_top_obj_wind != 0) {
							// Only a leaf that has just crossed an edge, by fewer than 10 pixels,
							// wraps to the other side; one further out keeps going and is freed
							// when it falls off the bottom.
							if(app.map_top_obj_x[j] / 65535 >= 960 + screen_ofx && app.map_top_obj_x[j] / 65535 < 960 + screen_ofx + 10) {
								app.map_top_obj_x[j] = -screen_ofx * 65535;
							}
							else if(app.map_top_obj_x[j] / 65535 < -screen_ofx && app.map_top_obj_x[j] / 65535 > -screen_ofx - 10) {
								app.map_top_obj_x[j] = (960 + screen_ofx - 1) * 65535;
							}
						}
					}
					else if(app.map_top_obj_use[j] == 2) {
						if(app.rireki_disp_flg == 0) {
							app.map_top_obj_x[j] += app.map_top_obj_spdx[j];
							app.map_top_obj_y[j] += app.map_top_obj_spdy[j];
						}
						make_x = app.map_top_obj_x[j] / 65535 - app.scr_x;
						make_y = app.map_top_obj_y[j] / 65535 - app.scr_y;
					}
					else if(app.map_top_obj_use[j] == 3) {
						app.map_top_obj_x[j] += app.map_top_obj_spdx[j];
						app.map_top_obj_y[j] += app.map_top_obj_spdy[j];
						make_x = app.map_top_obj_x[j] / 65535;
						make_y = app.map_top_obj_y[j] / 65535;
					}
					if(app.rireki_disp_flg == 0) {
						app.map_top_obj_time[j]++;
					}
					// A slot is freed below 1.5 times the screen height, when a type 3 object
					// leaves right or bottom, or at zero alpha.
					if((app.map_top_obj_use[j] == 3 && (make_y >= 640 + screen_ofy || make_x >= 960 + screen_ofx)) || make_y >= (screen_height + (screen_height/2)) || app.map_top_obj_alpha[j] == 0) {
						app.map_top_obj_use[j] = -1;
					}
					else if(app.map_top_obj_ptn[j] >= 0) {
						if(app.map_top_obj_use[j] == 2) {
							hugo = (app.map_top_obj_ptn[j] >> KEY_DIR_12) & 255;
							idx = app.map_top_obj_ptn[j] & 16777215;
							// Each of the three values runs a triangle wave from column 0 to
							// column 1 and back over a period of column 2 frames. With 100, 120
							// and a period of 40, frame 10 gives 110, frame 20 gives 120 and frame
							// 30 gives 110 again. A period below 2 divides by zero.
							for(k = 0; k < 3; k++) {
								work = app.map_top_obj_time[j] % kumo2_ctrl_tbl[hugo,k,2];
								half_cnt2 = kumo2_ctrl_tbl[hugo,k,2];
								if(work < (half_cnt2 / 2)) {
									ptn_work[k] = kumo2_ctrl_tbl[hugo,k,0] + ((kumo2_ctrl_tbl[hugo,k,1]-kumo2_ctrl_tbl[hugo,k,0]) * work/(half_cnt2 / 2));
								}
								else {
									work -= (half_cnt2 / 2);
									ptn_work[k] = kumo2_ctrl_tbl[hugo,k,1] + ((kumo2_ctrl_tbl[hugo,k,0]-kumo2_ctrl_tbl[hugo,k,1]) * work/(half_cnt2 / 2));
								}
							}
							hugo = app.all_idx[idx];
							ref_pos_x = idx * 4;
							
							// Needs scr_hensu[299] of at least 1, since it indexes from 0.
							work = kumo2_col_tbl[app.scr_hensu[299] - 1];
							// The scaled size is subtracted halfway, so the sprite stays centred
							// as it pulses; ptn_work[2] and [1] are x and y scale in percent.
							SprReqSubRGB(shared_data.all_img[hugo],
										make_x - ((app.all_ptn[ref_pos_x + 2] * ptn_work[2]) / 100 / 2),
										make_y - ((app.all_ptn[ref_pos_x + 3] * ptn_work[1]) / 100 / 2),
										app.all_ptn[ref_pos_x],
										app.all_ptn[ref_pos_x + 1],
										app.all_ptn[ref_pos_x + 2],
										app.all_ptn[ref_pos_x + 3],
										0, 0,
										ptn_work[2] / 100f,
										ptn_work[1] / 100f,
										0, 0, 0,
										ptn_work[0], work);

							
						}
						else if(app.map_top_obj_use[j] == 0) {
							draw_ptn_sub2(app,app.map_top_obj_ptn[j],make_x,make_y,200,200,
										0,app.map_top_obj_alpha[j],100,0,0,0,0,0,0);
						}
						else {
							draw_ptn(app,app.map_top_obj_ptn[j],make_x,make_y);
						}
					}
				}
			}
			clip_enable_flg = true;
		}
	}

	// 書き込み演出script内書き込み演出系モードの場合に
	// 通常気泡の後に描画をさせるもの
	private void map_top_obj_draw2(GameLib app) {
		int j;
		int make_x,make_y;
		
		make_x = make_y = 0;
		if(app.map_top_obj_on != 0 && app.scr_flg[139] == 0) {
			if(app.map_top_obj_mode == 1) {
				j = app.map_top_obj_sub_time / 2;
				// Alpha rises 10 percent every 2 frames while darkening; with the 10-frame limit,
				// frame 9 reaches 40 percent, an alpha of 102.
				fillRectRGB(-screen_ofx,-screen_ofy,screen_width,screen_height,0 | (((j * 10) * 255 / 100)  << KEY_DIR_12),0,1);
			}
			else if(app.map_top_obj_mode == 3) {
				j = 0;
				if(app.map_top_obj_sub_time >= 10) {
					j = (app.map_top_obj_sub_time - 10) / 2;
				}
				// Holds 50 percent for the first 10 frames of the fade, then drops 10 percent
				// every 2 frames, reaching 0 at frame 20.
				fillRectRGB(-screen_ofx,-screen_ofy,screen_width,screen_height,0 | ((50 - (j * 10)) * 255 / 100)  << KEY_DIR_12,0,1);
			}
			else if(app.map_top_obj_mode == 2) {
				fillRectRGB(-screen_ofx,-screen_ofy,screen_width,screen_height,0 | (50 * 255 / 100) << KEY_DIR_12,0,1);
			}
			clip_enable_flg = false;
			for(j = 0; j < 400; j++) {
				if(app.map_top_obj_use[j] >= 0) {
					if(app.map_top_obj_use[j] == 3) {
						make_x = app.map_top_obj_x[j] / 65535;
						make_y = app.map_top_obj_y[j] / 65535;
					}
				}
			}
			clip_enable_flg = true;
		}
	}
	
	// マップスクロールの度に雲の座標も移動してあげる必要がある
	// 擬制戦闘中だろうが知った事では無い
	private void map_top_obj_ofs_add(GameLib app, int ofx, int ofy) {
		int j;
		
		// Only ordinary type 0 clouds follow the scroll, and only on maps where scr_hensu[299] is
		// 0.
		if(app.scr_hensu[299] == 0 && app.map_top_obj_on != 0 && app.scr_flg[139] == 0) {
			for(j = 0; j < 400; j++) {
				if(app.map_top_obj_use[j] >= 0) {
					if(app.map_top_obj_use[j] == 0) {
						app.map_top_obj_x[j] += ofx * 65535;
						app.map_top_obj_y[j] += ofy * 65535;
					}
				}
			}
		}
	}


	// ヘッド上に描画される物
	// ビリジアンの雲等
	private void top_half_draw(GameLib app) {
		int i,j,area_idx;
		
		area_idx = map_stop_area_chk(app,app.gchr_x[app.plyIdx],app.gchr_y[app.plyIdx]);
		// Row layout: flag index or negative for none, map number, colour, alpha percent, alpha
		// mode, then the area indices it covers. The first matching row wins.
		for(i = 0; i < top_half_area_tbl.Length; i++) {
			if(top_half_area_tbl[i][1] != app.scr_hensu[299]) {
				continue;
			}
			if(top_half_area_tbl[i][0] >= 0 && app.scr_flg[top_half_area_tbl[i][0]] == 0) {
				continue;
			}
			j = 5;
			while(j < top_half_area_tbl[i].Length) {
				if(top_half_area_tbl[i][j] == area_idx) {
					break;
				}
				j++;
			}
			if(j < top_half_area_tbl[i].Length) {
				shared_data.alpha_mode = (sbyte)top_half_area_tbl[i][4];
				fillRectRGB(-screen_ofx,-screen_ofy,screen_width,screen_height,
							(top_half_area_tbl[i][2] |
							((top_half_area_tbl[i][3] * 255 / 100)  << KEY_DIR_12)),0,1);
				// alpha_mode is shared, so it is put back to 0 for later draws.
				shared_data.alpha_mode = 0;
				break;
			}
		}
	}
	
	private short get_ply_ptn(GameLib app,int chr) {
		short type;
		
		type = (short)(KEY_DIR_ANA_ALL3 + chr);
		return type;
	}
	
	private int item_icon_ptn_get(GameLib app,int item_no) {
		int sa;
		
		sa = get_item_icon(item_no);
		return sa;
	}
	
	private void draw_title(GameLib app) {
		int a,target_x,work,work2,work5,work6,work7,top_y,ddd1;
		int ptn_x;
		int half_width = 2048;	// アンドロイドのＶＲＡＭ制限対策 当時の人達もこんな気持ちだったのだろうか?
		
		work2 = -1;
		top_y = 10;
		work6 = 0;

		// 背景描画 まずは計算
		app.title_bg_cnt += (app.title_bg_add * app.title_bg_add_hugo);
		app.title_bg_cnt2 += ((app.title_bg_add * 2) * app.title_bg_add_hugo);
		// title_bg_cnt is fixed point at 65535 per pixel; the second layer scrolls twice as fast
		// and is drawn twice, half_width apart, to cover the view.
		target_x = 480 - (half_width / 2) + (app.title_bg_cnt / 65535);
		work2 = 480 - (half_width) + (app.title_bg_cnt2 / 65535);

		ddd1 = -screen_ofx - 1;
		// Speed eases near either scroll limit: about 0.25 pixel per frame in the middle, falling
		// to about 0.0125 when within a pixel of an edge.
		if(target_x > ddd1) {
			app.title_bg_add = 32768 / 40;
		}
		else if(target_x > (-screen_ofx - 4)) {
			app.title_bg_add = 32768 / 20;
		}
		else if(target_x > (-screen_ofx - 8)) {
			app.title_bg_add = 32768 / 15;
		}
		else if(target_x > (-screen_ofx - 16)) {
			app.title_bg_add = 32768 / 10;
		}
		else if(target_x > (-screen_ofx - 32)) {
			app.title_bg_add = 32768 / 5;
		}
		else if(target_x < (960 + screen_ofx - half_width + 1)) {
			app.title_bg_add = 32768 / 40;
		}
		else if(target_x < (960 + screen_ofx - half_width + 4)) {
			app.title_bg_add = 32768 / 20;
		}
		else if(target_x < (960 + screen_ofx - half_width + 8)) {
			app.title_bg_add = 32768 / 15;
		}
		else if(target_x < (960 + screen_ofx - half_width + 16)) {
			app.title_bg_add = 32768 / 10;
		}
		else if(target_x < (960 + screen_ofx - half_width + 32)) {
			app.title_bg_add = 32768 / 5;
		}
		else {
			app.title_bg_add = 32767 / 2;
		}
		
		// Reversing the sign here makes the background bounce between the two limits instead of
		// leaving the view.
		if(target_x > -screen_ofx) {
			app.title_bg_add_hugo *= -1;
			target_x = -screen_ofx;
		}
		else if((target_x + half_width) < 960 + screen_ofx) {
			app.title_bg_add_hugo *= -1;
			target_x = 960 + screen_ofx - half_width;
		}

		clip_enable_flg = false;
		SprReq(shared_data.all_img[2],
					(int)(target_x), (int)(-screen_ofy), -1, -1,-1, -1,
					0, 0, 200, 200, 0, -1, 0);
		SprReq(shared_data.all_img[9],
					(int)(work2), (int)(-screen_ofy), -1, -1,-1, -1,
					0, 0, 200, 200, 0, -1, 0);
		SprReq(shared_data.all_img[9],
					(int)(work2 + half_width), (int)(-screen_ofy), -1, -1,-1, -1,
					0, 0, 200, 200, 0, -1, 0);
		clip_enable_flg = true;
		// logo描画
		if(app.logo_cnt != -1) {
			ptn_x = 1164;
			app.logo_cnt++;
			work6 = 0;
			work7 = (app.all_ptn[ptn_x + 2] + 9) / 10;
			// The logo is drawn in 10-pixel columns; column a starts at frame a+1 and gains 2
			// percent alpha per frame, so it is opaque after 50 frames. A 300-wide logo has 30
			// columns and finishes at frame 80.
			for(a = 0; a < work7; a++) {
				if(app.logo_cnt > a) {
					work = (app.logo_cnt - a) * 2;
					if(work > 100) {
						work6 = a + 1;
						if((work6 * 10) >= app.all_ptn[ptn_x + 2]) {
							app.logo_cnt = -1;
						}
					}
					else {
						work5 = 10;
						// Trims the last column when the width is not a multiple of 10; a width of
						// 305 leaves 5 pixels.
						if((a * 10) + 10 > app.all_ptn[ptn_x + 2]) {
							work5 = app.all_ptn[ptn_x + 2] - (a * 10);
						}
						SprReqSub(shared_data.all_img[app.all_idx[292 - 1]],
										480 - app.all_ptn[ptn_x + 2] / 2 + a * 10, -screen_ofy + top_y,
										app.all_ptn[ptn_x] + a * 10, app.all_ptn[ptn_x + 1],
										work5, app.all_ptn[ptn_x + 3],
										0, 0, 100, 100, 0, -1, 0,
										work, 100);
					}
				}
			}
			// Opaque leading columns are drawn as one strip of work6 * 10 pixels instead of column
			// by column.
			if(work6 > 0) {
				SprReqSub(shared_data.all_img[app.all_idx[292 - 1]], 480 - app.all_ptn[ptn_x + 2] / 2, -screen_ofy + top_y,
							app.all_ptn[ptn_x], app.all_ptn[ptn_x + 1],
							work6 * 10, app.all_ptn[ptn_x + 3],
							0, 0, 100, 100, 0, -1, 0,
							100, 100);
			}
		}
		else {
		draw_ptn(app,292 - 1,480 - get_ptn_width(app,292 - 1) / 2,-screen_ofy + top_y);
		}
		// あそんでねボタン描画
		_drawImageNum(app, 3,480 - (Iget_image_width(3) / 2),610 + screen_ofy);
	}
	
	// セーブ
	private int game_save(GameLib app,long timew,int save_no) {
		int j,ret,err;
		// Maps save_no 0 to 4 onto data indices 2, 3, 4, 5 and 7; other values overrun the table.
		int[] tbl = new int[]{0,1,2,3,5};
		
		ret = -1;
		err = 1;

		app.startGameTime = currentTimeMillis();
		// The 64-bit time is split into four 16-bit words, lowest first.
		app.scr_hensu[281 - 1] = (short)(timew & 65535);
		app.scr_hensu[282 - 1] = (short)((timew >> 16) & 65535);
		app.scr_hensu[283 - 1] = (short)((timew >> 32) & 65535);
		app.scr_hensu[284 - 1] = (short)((timew >> 48) & 65535);
		
		// Milliseconds become whole hours plus leftover seconds; 7,384,000 ms stores 2 hours and
		// 184 seconds.
		timew /= 1000;
		app.scr_hensu[285 - 1] = (short)(timew / (60*60));
		timew %= (60*60);
		app.scr_hensu[286 - 1] = (short)(timew);
		sp_chr_save(app,app.scr_hensu[300 - 1],app.scr_hensu[301 - 1]);
		if(app.yuka_dam_ptn != -1) {
			app.scr_hensu[1084 - 1] = app.yuka_dam_posx;
			app.scr_hensu[1085 - 1] = app.yuka_dam_posy;
			app.scr_hensu[1083 - 1] = app.yuka_dam_ptn;
		}
		if(save_no != 3) {
			app.scr_hensu[766 - 1] = get_now_quest(app,app.scr_flg,0);
		}
		
		for(j = 0; j < 2000; j++) {
			app.mem_flg[j] = app.scr_flg[j];
		}
		for(j = 0; j < 3000; j++) {
			app.mem_hensu[j] = app.scr_hensu[j];
		}
		// The mirror copy is taken first, so the position is written into both arrays at once.
		if(save_no == 3) {
			if(app.clr_save_flg == 0) {
				app.mem_hensu[295 - 1] = app.scr_hensu[295 - 1] = app.gchr_object_x[app.plyIdx];
				app.mem_hensu[296 - 1] = app.scr_hensu[296 - 1] = app.gchr_object_y[app.plyIdx];
				app.mem_hensu[1111 - 1] = app.scr_hensu[1111 - 1] = app.gchr_muki[app.plyIdx];
			}
		}
		else {
			q_save(app,app.scr_hensu[295 - 1],app.scr_hensu[296 - 1],app.scr_hensu[1111 - 1]);
		}
		// Buffer layout: 2000 flag bytes, then 3000 shorts as 6000 bytes, 8000 bytes in all.
		data_move_byte2byte(app.any_buff,app.scr_flg,0,0,2000);
		data_move_short2byte(app.any_buff,app.scr_hensu,2000,0,3000);
		ret = data_idx_save(app,app.any_buff,2 + tbl[save_no],0,(2000 + (3000 * 2)));
		if(save_no < 3) {
			app.sys_save[4] = (sbyte)save_no;
			data_idx_save(app,app.sys_save,0,0,256);
			data_idx_save_short(app,app.kakin_hensu,6,0,app.kakin_hensu.Length);
			if(kakin_point_henkou == true) {
				kakin_point_henkou = false;
				kakin_point_update(app);
			}
		}
		else if(save_no == 3) {
			// sys_save[17] is only set when the slot write reported success.
			if(ret > 0) {
				app.sys_save[17] = 1;
				data_idx_save(app,app.sys_save,0,0,256);
			}
		}
		if(ret < 0 || err < 0) {
			ret = -1;
		}
		return ret;
	}
	
	// ロード
	private void game_load(GameLib app,int load_no) {
		int j;
		
		for(j = 0; j < 2000; j++) {
			app.mem_flg[j] = app.scr_flg[j] = 0;
		}
		for(j = 0; j < 3000; j++) {
			app.mem_hensu[j] = app.scr_hensu[j] = 0;
		}
		data_idx_load(app,app.any_buff,2 + new int[]{0,1,2,3,5}[load_no],(2000 + (3000 * 2)));
		data_move_byte2byte(app.scr_flg,app.any_buff,0,0,2000);
		data_move_byte2short(app.scr_hensu,app.any_buff,0,2000,3000);

		get_kakin_event_flg(app);
		// These flags come from the current system state and override whatever the slot held.
		if(shared_data.crack_flg == 0) {
			app.scr_flg[30 - 1] = 0;
		}
		else {
			app.scr_flg[30 - 1] = 1;
		}
		app.scr_hensu[59] = 0;
		app.scr_flg[185] = 0;
		if(shared_data.crack_flg != 0) {
			app.scr_flg[185] = 2;
		}
		else if(app.sys_save[32] != 0) {
			app.scr_flg[185] = 1;
		}
		// Slot 3 and above, except 4, also fill the mirror arrays before load_set gets true.
		if(load_no < 3 || load_no == 4) {
			load_set(app,false);
		}
		else {
			for(j = 0; j < 2000; j++) {
				app.mem_flg[j] = app.scr_flg[j];
			}
			for(j = 0; j < 3000; j++) {
				app.mem_hensu[j] = app.scr_hensu[j];
			}
			load_set(app,true);
		}
		game_q_save_flg = 1;
		app.bk_layer_zoom = 0;
		app.game_load_flg = 1;
		trophy_data_chk(app,-1);
	}

	// クイックセーブがあるかどうかチェックする
	// クイックセーブは１つしか作れないので、有る無しで判定する
	private int quick_save_chk(GameLib app) {
		int ret,j;
		String file_name;
		
		ret = 0;
		j = 5;
		file_name = mem_path + string.Format("savedata{0}",j);
		if(System.IO.File.Exists(file_name)) {
			ret = 1;
		}
		return ret;
	}
	
	// ***
	// cockピョコンまでの待ち時間管理
	// 疑似戦闘中や電話中は入力扱いにならない
	// パッドがあっても入力扱いにならない
	// ***
	private void cock_half_wait_init(GameLib app) {
		// Any direction input means no wait; otherwise the wait restarts at 40 frames at full
		// alpha.
		if(shared_data.key_deg != -1 || icade_move_key_on() == true) {
			app.cock_half_wait = 0;
		}
		else {
			app.cock_half_wait = 40;
			app.cock_draw_alpha = 100;
		}
		return;
	}

	private int map_data_read(GameLib app,int type,int idx,sbyte[] data) {
		int ret;
		
		ret = -1;
		// An empty file name counts as success (1) without reading; otherwise at most 524288 bytes
		// are read.
		if(map_ptn_file_tbl[idx][type].Length > 0) {
			ret = file_read(map_ptn_file_tbl[idx][type],data,0,524288);
		}
		else {
			ret = 1;
		}
		return ret;
	}

	// 上に通る物や身体が半分以上埋もれて表示される物の場合
	// ズームさえさせてはならぬ
	private int map_zoom_limit_chk(GameLib app) {
		int j,area_idx;
		int ay;
		
		// 10 is the default; the table holds area and limit pairs for each map numbered from 1.
		ay = 10;
		if(app.scr_hensu[299] != 0) {
			area_idx = map_stop_area_chk(app,app.gchr_x[app.plyIdx],app.gchr_y[app.plyIdx]);
			for(j = 0; j < map_zoom_limit_tbl[app.scr_hensu[299] - 1].Length; j += 2) {
				if(map_zoom_limit_tbl[app.scr_hensu[299] - 1][j] == area_idx) {
					ay = map_zoom_limit_tbl[app.scr_hensu[299] - 1][j + 1];
					break;
				}
			}
		}
		return ay;
	}
	
	private void pad_chg_draw(GameLib app,int alpha) {
		if(app.key_pad_chg_draw != 0) {
			// During the cooldown the pressed image is drawn and no touch area is registered, so
			// the button cannot fire again.
			if(app.pad_chg_wait > 0) {
				draw_ptn_sub2(app,239,890 + screen_ofx,
								580 + screen_ofy,
								50,50,
								0,alpha,100,
								0,0,0,0,0,0);
			}
			else {
				draw_ptn_sub2(app,238,890 + screen_ofx,
								580 + screen_ofy,
								50,50,
								0,alpha,100,
								0,0,0,0,0,0);
				sys_key_req(KEY_DIR_21,
							890 + screen_ofx,
							580 + screen_ofy,
							get_ptn_width(app,238) / 2, get_ptn_height(app,238) / 2,
							1,2);
			}
		}
	}
	
	private void pad_chg_chk(GameLib app) {
		// Ignored while a move target is still pending.
		if(app.key_pad_chg_draw != 0 && (app.joyTrg & _KEY_DIR_21) != 0 && app.pad_chg_wait == 0 &&
			app.ply_next_pos_x == -1 && app.ply_next_pos_y == -1) {
			snd_req_sub(app,16,1);
			ply_next_pos_init(app);
			GSYS.route_ctrl_init(1);
			zoom_tx = zoom_ty = -1;
			if(app.sys_save[28] <= 1) {
				app.sys_save[28] = (sbyte)(app.sys_save[42] + 2);
			}
			else {
				app.sys_save[28] = app.sys_save[62];
			}
			// Cooldown of 5 frames before the button accepts input again.
			app.pad_chg_wait = 5;
			analytics_send_idx(app,KEY_DIR_28,1);
		}
	}
}
