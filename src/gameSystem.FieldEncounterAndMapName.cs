public partial class gameSystem {
	/// <summary>
	/// Runs one encounter check for the field. It first sets a per-step amount, add_pha: a base of
	/// 4, plus the value from the first world_ptn_enc_tbl row whose range holds the tile under the
	/// player, then halved or doubled by the sensor setting. When the player is standing still with
	/// no message showing, each step moved lowers scr_hensu[1092] by add_pha, and encounter_init
	/// runs once it reaches zero. A monster group member is then chosen for the cell, and the walk
	/// counter and the scr_hensu[1094] countdown are updated by the steps counted.
	/// </summary>
	private void encounter_chk(GameLib app) {
		int 	p1, p2, p3;
		int 	flg = 0;
		int		player_x, player_z;
		int		efe_idx;
		int		ene_div;
		int		efe_cnt = 0;
		int		efe_cnt_flg = 0;
		int		enc_flg = 0;
		// Kept as a 0/1 copy so the no-enemy branch below can skip cells without enemy data while
		// scr_flg[37] is 1; the sea group is then used instead.
		int		captain_battle = app.scr_flg[37] == 1 ? 1 : 0;
		int		add_cnt = 1;
		int		add_pha = 4;	//生成カウントパラメータ
		int		diff_x, diff_y;
		
		
		// *180
		if (app.scr_hensu[299] == 0) {
			//プレイヤーの座標から、その足もとのパターンNOを求める
			player_x = app.gchr_x[app.plyIdx] / 60;
			// Pixel position divided by 60 gives the tile column and row, and the low 16 bits of
			// map_data_put hold the pattern number looked up in world_ptn_enc_tbl.
			player_z = app.gchr_y[app.plyIdx] / 60;
			efe_idx = app.map_data_put[player_x][player_z] & 0xffff;
			// 地形パターン別のカウント変更値追加
			for(p1 = 0;p1<world_ptn_enc_tbl.GetLength(0);p1++){
				// Each row is {low, high, bonus}, and the break means only the first matching row
				// counts. For example, pattern 5 against a row {3, 8, 2} turns add_pha from 4 into
				// 6.
				if(efe_idx >= world_ptn_enc_tbl[p1,0] && efe_idx <= world_ptn_enc_tbl[p1,1]){
					add_pha += world_ptn_enc_tbl[p1,2];
					break;
				}
			}
		}
		// *240
		p1 = 0;
		// Integer arithmetic, so setting 1 turns 4 into 2 and 5 into 2, while setting 3 doubles
		// the value.
		if(app.sys_save[KEY_SENSOR_INIT] == 1)	add_pha /= 2;	//慎重
		else if(app.sys_save[KEY_SENSOR_INIT] == 3)	add_pha *= 2;	//大胆

		// flg = 1 skips the whole step-counting block below, but the walk counter at the end still
		// gets its default add_cnt of 1.
		if (app.scr_flg[93] == 1 || app.sys_save[KEY_SENSOR_INIT] == 0 || (app.scr_hensu[299] == 20 && app.scr_hensu[22] >= 235)) flg = 1;
		// ダンジョン探索に戻る処理か
		if (efe_cnt == 9999) {
			efe_cnt = 1;
		} else {
			efe_cnt = 0;
		}
		// 移動中でないなら(*260)
		if (flg == 0 && app.scr_msg_wait == 0 && app.chr_mov_flg == 0 && app.map_emy_flg != 0 && app.scr_flg[37] != 2 && efe_cnt == 0) {
			// Both coordinates must differ from the old position, so movement along a single axis
			// leaves efe_cnt_flg at 0 and counts as one step.
			if (app.ply_old_x != app.gchr_x[app.plyIdx] && app.ply_old_y != app.gchr_y[app.plyIdx]) {
				efe_cnt_flg = 1;
			}

			app.enco_chk_flg = 1;
			// 同じ絵の上にいないかどうか調べる(*270)
			p1 = gctrl_chr_idx_search(app, app.plyIdx, app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx], 4);
			// A non-negative search result sets p2 = 1, which skips every later test in this
			// block.
			if (p1 >= 0) p2 = 1;
			else p2 = 0;
			
			// プレイヤーの視界までの判定(*300)
			if (p2 == 0) {
				// The cell is found with map_cel_size here, not with the fixed 60 used for the
				// terrain tile above.
				p1 = app.gchr_x[app.plyIdx] / app.map_cel_size;
				p3 = app.gchr_y[app.plyIdx] / app.map_cel_size;
				
				// 敵データの有無(*310)
				if (app.map_emy_data[p1][p3] < 0 && captain_battle == 0) {
					// p2 = 2 marks a cell with no enemy data, which keeps the encounter branch
					// that tests p2 == 0 from running.
					p2 = 2;
					efe_cnt = 1;
					if (efe_cnt_flg != 0) {
						// The pixel change is divided by the pixels per move step, made positive,
						// and raised from 0 to 1. For example, if cel_move_cnt were 4 the divisor
						// is 15, so dx 30 and dy 0 give 2 + 1 = 3 steps.
						diff_x = (app.gchr_x[app.plyIdx] - app.ply_old_x) / (60 / cel_move_cnt);
						if (diff_x < 0) {
							diff_x *= -1;
						} else if (diff_x == 0) {
							diff_x = 1;
						}
						diff_y = (app.gchr_y[app.plyIdx] - app.ply_old_y) / (60 / cel_move_cnt);
						if (diff_y < 0) {
							diff_y *= -1;
						} else if (diff_y == 0) {
							diff_y = 1;
						}
						efe_cnt = diff_x + diff_y;
					}
					// 敵がいない場所だった処理(*320)
					if (app.scr_flg[28] < 16) {
						// The test against 16 is made once, before the loop, so scr_flg[28] can
						// pass 16 (15 plus 3 steps gives 18). Either way add_cnt ends up equal to
						// efe_cnt.
						add_cnt = 0;
						for (p1 = 0; p1 < efe_cnt; p1++) {
							app.scr_flg[28]++;
							add_cnt++;
						}
					} else {
						add_cnt = efe_cnt;
					}
					
				}
				// 
				if (p2 == 0) {
					// Standing on a cell with enemy data clears the no-enemy step count kept in
					// scr_flg[28].
					app.scr_flg[28] = 0;
					// With sensor setting 4, scr_hensu[1092] is reset to 0 on every check. As long
					// as add_pha is positive, the first step of the loop below therefore drives it
					// to zero or below and calls encounter_init.
					if(app.sys_save[KEY_SENSOR_INIT] == 4){
						app.scr_hensu[310] = 0;
						app.scr_hensu[1106] = 0;	//回りながらカウントをリセット
						app.scr_hensu[1092] = 0;	
					}
					// 投擲カウントの処理とあいあいで投擲カウンタ減算
					if (app.scr_hensu[310] > 0) {
						// While scr_hensu[310] is positive, this check only counts it down: one
						// per check, or two when efe_cnt_flg is set and one is still left. Random
						// encounters wait until it reaches 0.
						app.scr_hensu[310]--;
						if (efe_cnt_flg != 0 && app.scr_hensu[310] > 0) app.scr_hensu[310]--;
					// デバッグ戦闘が無効な場合	*390
					} else if (app.debBtlFlg == 0) {
						p1 = 0;
						p2 = 0;
						int efe_num = 1;
						if (efe_cnt_flg != 0) {
							// The same step count as in the no-enemy branch: each axis is at least
							// 1, so a diagonal move counts at least 2 steps.
							diff_x = (app.gchr_x[app.plyIdx] - app.ply_old_x) / (60 / cel_move_cnt);
							if (diff_x < 0) {
								diff_x *= -1;
							} else if (diff_x == 0) {
								diff_x = 1;
							}
							diff_y = (app.gchr_y[app.plyIdx] - app.ply_old_y) / (60 / cel_move_cnt);
							if (diff_y < 0) {
								diff_y *= -1;
							} else if (diff_y == 0) {
								diff_y = 1;
							}
							efe_num = diff_x + diff_y;
						}
						
						add_cnt = 0;
						// 歩く処理の長さ分回す(*400)
						for (p1 = 0; p1 < efe_num; p1++) {
							// Steps are counted one by one so the loop can stop at the exact step
							// where scr_hensu[1092] runs out.
							add_cnt++;
							// スナップハンドを持って歩いていないとき
							if(app.scr_hensu[1106] == 0){
								// このあと敵がエンカウントする判定
								p2 = 1;
							}
							// スナップハンドを持って歩いているとき
							// カウントをゼロにする（持って歩くだけではカウントを増やしてもエンカウントしない）
							if(app.scr_hensu[1106] >= 0){
								// scr_hensu[1106] is lowered by add_pha and held at 0. On the
								// first step that finds it at 0, it is set to -1, and that same
								// step sets p2 = 1. For example, 6 with add_pha 4 gives 2, then 0,
								// and the third step sets p2. Negative values are left untouched
								// here.
								if(app.scr_hensu[1106] == 0){
									app.scr_hensu[1106] = -1;
								}else{
									app.scr_hensu[1106] -= (short)add_pha;
									if(app.scr_hensu[1106] < 0)	app.scr_hensu[1106] = 0;
								}
							}
							
							// This countdown is lowered on every step, whatever happens to
							// scr_hensu[1106]. encounter_init is expected to refill it, and the
							// break stops counting the remaining steps.
							app.scr_hensu[1092] -= (short)add_pha;
							// 敵エンカウント(*430)
							if (app.scr_hensu[1092] <= 0) {
								encounter_init(app);
								break;
							}
						}
						// 敵とエンカウント判定の時(*440)
						if (p2 != 0) {
							// 足もとに敵データがあるか
							// つまり足もとの足跡に敵がいるかどうか
							p1 = app.gchr_x[app.plyIdx] / app.map_cel_size;
							// p2 is reused as the row index from here on, so its earlier meaning
							// as the encounter flag is gone.
							p2 = app.gchr_y[app.plyIdx] / app.map_cel_size;
							// -1 means no enemy was picked. A group number is taken from
							// sea_monster_group_get or from the cell's own data, and srnd modulo
							// the row length picks one entry of that map_monster_group_tbl row.
							app.scr_hensu[317] = -1;
							if (app.scr_flg[37] == 1) {
								app.scr_hensu[1107] = 0;
								ene_div = sea_monster_group_get(app, p1, p2);
								p3 = srnd(app) % map_monster_group_tbl[ene_div].Length;
								app.scr_hensu[317] = map_monster_group_tbl[ene_div][p3];
							}else if (app.map_emy_data[p1][p2] >= 0) {
								app.scr_hensu[1107] = 0;
								ene_div = app.map_emy_data[p1][p2];
								p3 = srnd(app) % map_monster_group_tbl[ene_div].Length;
								app.scr_hensu[317] = map_monster_group_tbl[ene_div][p3];
							}
							
							//強敵の出現(*450)
							if(app.scr_hensu[1094] != 0 && monster_lv_chk(app,app.map_emy_data[p1][p2]) == 0){
								app.scr_hensu[317] = -1;
							}
							
							//敵がセットされていたら敵を出現させる(*460)
							if (app.scr_hensu[317] >= 0) {
								// エフェクト登録
								efe_set(app, 22, 12, 0, 0, 0);
								// enc_flg keeps the scr_hensu[1094] countdown at the end from
								// running in the same check that started a battle.
								app.map_effect_mode = 1;
								snd_req_sub(app, 18, 1);
								enc_flg = 1;
								ply_next_pos_init(app);
							}
						}
					}
				}
			}

		}
		//*470
		if (app.scr_msg_wait == 0 && app.chr_mov_flg == 0) {

			// This runs even when the encounter block was skipped. add_cnt is then still 1, so
			// every still frame adds one to the walk counter.
			Update_Counter(app, 1097, add_cnt);


			//強敵の遭遇終了(*480)
			if (app.scr_hensu[1094] > 0 && enc_flg == 0) {
				// The countdown uses the same step count. On reaching zero it is held at 0 and
				// encounter_init is called.
				app.scr_hensu[1094] -= (short)add_cnt;
				if (app.scr_hensu[1094] <= 0) {
					app.scr_hensu[1094] = 0;
					encounter_init(app);
				}

			}
		}
	}
	/// <summary>
	/// Starts the map-name banner when idx differs from the shown one and no cancel is pending.
	/// Width is measured at font size 30 plus 68 pixels of frame, then the font goes back to 24. A
	/// repeated idx, idx 0 or less, or a pending cancel hides the banner instead, and the cancel
	/// flag is used up by that one call.
	/// </summary>
	private void map_name_chk(GameLib app, int idx) {
		if (app.map_name_idx != idx && app.map_name_cancel == 0) {
			app.map_name_idx = (short)idx;
			if (idx > 0) {
				//セットアップ
				app.map_name_pos_x = 480;
				app.map_name_pos_x2 = 0;
				app.map_disp_col = 0;
				app.map_disp_col_time = 0;
				app.map_name_x = 240;
				app.map_name_x2 = 420;
				app.map_name_y = 200;
				app.map_name_pha = 1;
				app.map_name_cnt = 50;
				app.map_name_alpha = 0;
				setFont(0, 30);
				if (japan == true) {
					app.map_name_width = (short)(get_str_width(map_str[idx]) + 68);
				} else {
					app.map_name_width = (short)(get_str_width(e_map_str[idx]) + 68);
				}
				setFont(0, 24);
			} else {
				app.map_name_pha = 0;
			}

		} else {
			app.map_name_pha = 0;
			app.map_name_idx = (short)idx;
			app.map_name_cancel = 0;
		}
	}
	/// <summary>
	/// Advances the banner once per call, while scr_flg[71] is counted down first as a delay.
	/// Starting from count 50, phase 1 counts down to 47, phase 2 counts to 13, and phase 3 counts
	/// to -1 before the banner hides. Drawing is requested in phase 1 too, but map_name_draw shows
	/// nothing until phase 2.
	/// </summary>
	private void map_name_ctrl(GameLib app) {
		if (app.map_name_pha != 0 && (app.eveChrCnt > 0)) {
			if (app.scr_flg[71] > 0) {
				app.scr_flg[71]--;
			} else {
				// *320
				if (app.map_name_pha == 1) {
					if (app.map_name_cnt < 48) {
						app.map_name_pha = 2;
					} else {
						app.map_name_cnt--;

					}

				} else if (app.map_name_pha == 2) {
					if (app.map_name_cnt < 14) {
						app.map_name_pha = 3;
					} else {
						app.map_name_cnt--;

					}
				} else if (app.map_name_pha == 3) {
					if (app.map_name_cnt < 0) {
						app.map_name_pha = 0;
					} else {
						app.map_name_cnt--;

					}

				}
				if (app.map_name_pha != 0) {
					// The stored x is offset by 240 here, so map_name_x 240 centres the banner at
					// 480.
					map_name_draw(app, app.map_name_idx, app.map_name_x + 240, app.map_name_x2, app.map_name_y);
					app.map_rewrite_flg = 1;
				}


			}
		}
	}
	/// <summary>
	/// Draws the banner as a scroll whose shape follows map_name_cnt. It is closed at 44 or more
	/// and at 4 or less, half open at 40–43 and 5–8, and fully open from 9 to 39, so during phases
	/// 2 and 3 it unrolls and then rolls back up. Each shape ends with the same bottom rod, drawn
	/// at the y_pos its branch leaves.
	/// </summary>
	private void map_name_draw(GameLib app, int idx, int x, int x2, int y) {
		//画像配置
		int i, j;
		int x_w, x_pos, y_pos;
		// 浮遊している場所
		setFont(0, 30);
		// Nothing is drawn in phase 1 or once the count drops below 1, but the font is still reset
		// to 24 at the end.
		if (app.map_name_cnt >= 1 && app.map_name_pha > 1) {
			x_w = app.map_name_width;
			x_pos = x - x_w / 2 - 18;
			y_pos = y;
			// Closed shape: the two end caps and a 14-pixel striped bar across the text width,
			// with the bottom rod just below it.
			if (app.map_name_cnt >= 44 || app.map_name_cnt <= 4) {
				draw_ptn(app, 128, x_pos, y_pos);
				draw_ptn(app, 129, x_pos + 18 + x_w, y_pos);
				x_pos = x - x_w / 2;
				y_pos = y + 2;
				__setColor(app, 5386500);
				_fillRect(x_pos, y_pos, x_w, 14);
				__setColor(app, 10256961);
				_fillRect(x_pos + 2, y_pos + 2, x_w - 4, 2);
				_fillRect(x_pos + 2, y_pos + 10, x_w - 4, 2);
				__setColor(app, 12889969);
				_fillRect(x_pos + 2, y_pos + 4, x_w - 4, 2);
				_fillRect(x_pos + 2, y_pos + 8, x_w - 4, 2);
				__setColor(app, 16247224);
				_fillRect(x_pos + 2, y_pos + 6, x_w - 4, 2);
				x_pos = x - x_w / 2 - 6;
				y_pos = y + 16;

			} else if (app.map_name_cnt >= 40 || app.map_name_cnt <= 8) {
				// Half-open shape: one row of parchment tiles, with the text clipped to the opened
				// area.
				draw_ptn(app, 130, x_pos, y_pos);
				draw_ptn(app, 131, x_pos + 18 + x_w, y_pos);
				set_tex_pofs(0.5f);
				draw_ptn(app, 133, x_pos + 20, y_pos + 16);
				// The middle is filled with 22-pixel tiles of pattern 134, and the remainder is
				// drawn clipped. For example, x_w 100 gives 76 / 22 = 3 full tiles and a 10-pixel
				// piece.
				for (i = 0; i < (x_w - 24) / 22; i++) {
					draw_ptn(app, 134, x_pos + 30 + i * 22, y_pos + 16);
				}
				if ((x_w - 24) % 22 != 0) {
					draw_ptn_clip(app, 134, x_pos + 30 + i * 22, y_pos + 16, x_pos + 30 + i * 22, y_pos + 16, (x_w - 24) % 22, 22);
				}
				draw_ptn(app, 135, x_pos + 20 + x_w - 14, y_pos + 16);
				set_tex_pofs(0);
				x_pos = x;
				y_pos = y + 6 - 6;
				__setColor(app, 16777215);
				setShadowColor(app, 0);
				// The clip is pushed and popped so the 60-pixel window only limits the map name.
				setClipPush();
				setClip(x - x_w / 2, y + 4, x_w, 60);
				if (japan == true) {
					drawString_sub(app, map_str[idx], x_pos, y_pos, 9);
				} else {
					drawString_sub(app, e_map_str[idx], x_pos, y_pos, 9);
				}
				setClipPop();
				str_canvas_flush();	//文字の表示順が前後するため、文字列本体を画像に変換しておく
				x_pos = x - x_w / 2;
				y_pos = y + 4;
				__setColor(app, 5386500);
				_fillRect(x_pos, y_pos, x_w, 12);
				__setColor(app, 10256961);
				_fillRect(x_pos + 2, y_pos + 8, x_w - 4, 2);
				__setColor(app, 12889969);
				_fillRect(x_pos + 2, y_pos + 2, x_w - 4, 2);
				_fillRect(x_pos + 2, y_pos + 6, x_w - 4, 2);
				__setColor(app, 16247224);
				_fillRect(x_pos + 2, y_pos + 4, x_w - 4, 2);
				x_pos = x - x_w / 2 - 6;
				y_pos = y + 38;
			} else {
				// Fully open shape: two tile rows, the top bar, and unclipped text.
				draw_ptn(app, 128, x_pos, y_pos);
				draw_ptn(app, 129, x_pos + 18 + x_w, y_pos);
				set_tex_pofs(0.5f);
				for (j = 0; j < 2; j++) {
					for (i = 0; i < (x_w - 24) / 22; i++) {
						draw_ptn(app, 134, x_pos + 30 + i * 22, y_pos + 16 + j * 22);
					}
					if ((x_w - 24) % 22 != 0) {
						draw_ptn_clip(app, 134, x_pos + 30 + i * 22, y_pos + 16 + j * 22, x_pos + 30 + i * 22, y_pos + 16 + j * 22, (x_w - 24) % 22, 22);
					}
					draw_ptn(app, 133, x_pos + 20, y_pos + 16 + j * 22);
					draw_ptn(app, 135, x_pos + 20 + x_w - 14, y_pos + 16 + j * 22);
				}
				set_tex_pofs(0);
				x_pos = x - x_w / 2;
				y_pos = y + 6;
				__setColor(app, 5386500);
				_fillRect(x_pos, y_pos, x_w, 10);
				__setColor(app, 12889969);
				_fillRect(x_pos + 2, y_pos + 2, x_w - 4, 2);
				_fillRect(x_pos + 2, y_pos + 6, x_w - 4, 2);
				__setColor(app, 16247224);
				_fillRect(x_pos + 2, y_pos + 4, x_w - 4, 2);
				x_pos = x;
				y_pos = y + 26 - 6;
				__setColor(app, 16777215);
				setShadowColor(app, 0);
				if (japan == true) {
					drawString_sub(app, map_str[idx], x_pos, y_pos, 9);
				} else {
					drawString_sub(app, e_map_str[idx], x_pos, y_pos, 9);
				}
				x_pos = x - x_w / 2 - 6;
				y_pos = y + 30 + 28;

			}
			__setColor(app, 2108463);
			_fillRect(x_pos, y_pos, x_w + 12, 8);
			__setColor(app, 9908748);
			_fillRect(x_pos + 10, y_pos, x_w - 8, 2);
			_fillRect(x_pos + 2, y_pos + 4, x_w + 8, 2);
			__setColor(app, 14246474);
			_fillRect(x_pos + 2, y_pos + 2, x_w + 8, 2);

			// Pattern 132 is centred on the rod, whose width is x_w + 12.
			draw_ptn(app, 132, x_pos + (x_w + 12) / 2 - 14, y_pos);
		}
		setFont(0, 24);
	}
	/// <summary>
	/// Releases the image slots used for the map's characters: slot 0, and 12 to 16 as a range.
	/// </summary>
	private void map_chr_img_free(GameLib app) {
		image_delete(app, 0);
		image_delete(app, 12);
		image_delete(app, 13);
		image_delete(app, 14);
		image_delete(app, 15);
		image_delete(app, 16);
	}
	/// <summary>
	/// Assigns enemy images to slots like map_chr_img_set, but without loading the object images
	/// into slots 0 and 12. Each table row holds triples {image, placement value, palette} for up
	/// to 6 entries, ending at a -1 image. Equal image and palette pairs share one of three slots,
	/// 14 to 16. The loop stops at the first entry that finds no free or matching slot, leaving
	/// later entries at 9999.
	/// </summary>
	private void map_chr_img_set2(GameLib app, int map_num) {
		int i, j, k, l, flg;
		int img_div;
		for (i = 0; i < 6; i++) {
			app.map_mon_put_dat[i][0] = 9999;
		}
		for (i = 0; i < 3; i++) {
			app.map_mon_use_img[i] = 9999;
		}
		for (i = 0; i / 3 < 6; i += 3) {
			if (map_mon_png_tbl[map_num][i] == -1) break;
			j = 9999 + map_mon_png_tbl[map_num][i];
			k = map_mon_png_tbl[map_num][i + 2];
			// l is 0 for palette 120 and palette + 1 otherwise. Packed as image | l << 8, it is
			// the key that tells slots apart: image 5 with palette 2 gives 5 | 3 << 8 = 773.
			if (k == 120) {
				l = 0;
			} else {
				l = k + 1;
			}
			flg = 0;
			for (img_div = 0; img_div < 3; img_div++) {
				if (app.map_mon_use_img[img_div] == 9999 || app.map_mon_use_img[img_div] == (map_mon_png_tbl[map_num][i] | (l << 8))) {
					flg = 1;
					break;
				}
			}
            if (flg == 1)
            {
				//敵毎に色指定が違うのでこの処理
				if(k != 120){
					// Images below 21 use palette image + palette × 16, so image 5 with palette 2
					// gives 37. Images 21 to 28 ask bos_pal_num_get and fall back to 120 on -1,
					// and later images always use 120.
					if(map_mon_png_tbl[map_num][i] < 21){
						k = 0 + (j - 9999) + (k * 16);
					}else if(map_mon_png_tbl[map_num][i] < 29){
						k = bos_pal_num_get(app, map_mon_png_tbl[map_num][i]-21,k);
						if(k == -1){
							k = 120;
						}
					}else{
						k = 120;
					}
				}
				// The image is loaded only the first time its key takes a slot. Later entries with
				// the same key just point at that slot.
				if (app.map_mon_use_img[img_div] == 9999) {
					image_ptn_set_name(app, "set", 14 + img_div, null, -1, j, k);
					app.map_mon_use_img[img_div] = (short)(map_mon_png_tbl[map_num][i] | l << 8);
				}
				
				// Entry i / 3 records which slot (14 + img_div) to draw with and the placement
				// value from the table. The slot's pattern row gets zero offsets and the two
				// get_mon_image_size values.
				app.map_mon_put_dat[i / 3][0] = (short)(14 + img_div);
                app.map_mon_put_dat[i / 3][1] = (short)map_mon_png_tbl[map_num][i + 1];
                app.map_mon_pat_tbl[img_div][0] = 0;
                app.map_mon_pat_tbl[img_div][1] = 0;
                app.map_mon_pat_tbl[img_div][2] = (short)get_mon_image_size(j - 9999, 0);
                app.map_mon_pat_tbl[img_div][3] = (short)get_mon_image_size(j - 9999, 1);
                app.map_mon_pat_tbl[img_div][4] = 0;
                app.map_mon_pat_tbl[img_div][5] = 0;
			} else {
				break;
			}
		}
	}
	/// <summary>
	/// Loads the shared object images into slots 0 and 12, then maps the map's enemy entries onto
	/// slots 14 to 16 with the same table rules as map_chr_img_set2.
	/// </summary>
	private void map_chr_img_set(GameLib app, int map_num) {
		int i, j,k, l, img_div;
		//OBJ
		image_ptn_set_name_png(app, "set", 0, null, -1, 2, 120);
		image_ptn_set_name_png(app, "set1", 12, null, -1, 20, 120);
		for(i = 0;i<6;i++){
			app.map_mon_put_dat[i][0] = 9999;
		}
		for(i = 0;i<3;i++){
			app.map_mon_use_img[i] = 9999;
		}
		for (i = 0; (i / 3) < 6; i += 3) {
			// マップごとに設定された敵画像
			if (map_mon_png_tbl[map_num][i] == -1) break;
			j = 9999 + map_mon_png_tbl[map_num][i];
			k = map_mon_png_tbl[map_num][i + 2];
			if (k == 120) {
				l = 0;
			} else {
				l = k + 1;
			}
			//そのマップで利用されている敵png種別チェック
			for (img_div = 0; img_div < 3; img_div++) {
				// 空き配列生成
				if (app.map_mon_use_img[img_div] == 9999 || app.map_mon_use_img[img_div] == (map_mon_png_tbl[map_num][i] | (l << 8))) {
					break;
				}
			}
            // A slot index below 3 means the search found a free slot or one already holding this
            // image and palette key.
            if (img_div < 3)	//空き配列
            {
				if(k != 120){
					if(map_mon_png_tbl[map_num][i] < 21){
						k = 0 + (j - 9999) + (k * 16);
					}else if(map_mon_png_tbl[map_num][i] < 29){
						k = bos_pal_num_get(app, map_mon_png_tbl[map_num][i]-21,k);
						if(k == -1){
							k = 120;
						}
					}else{
						k = 120;
					}
				}
				if (app.map_mon_use_img[img_div] == 9999) {
					image_ptn_set_name(app, "set", 14 + img_div, null, -1, j, k);
					app.map_mon_use_img[img_div] = (short)(map_mon_png_tbl[map_num][i] | (l << 8));
				}
                
                app.map_mon_put_dat[i / 3][0] = (short)(14 + img_div);
                app.map_mon_put_dat[i / 3][1] = (short)map_mon_png_tbl[map_num][i + 1];
                app.map_mon_pat_tbl[img_div][0] = 0;
                app.map_mon_pat_tbl[img_div][1] = 0;
                app.map_mon_pat_tbl[img_div][2] = (short)get_mon_image_size(j - 9999, 0);
                app.map_mon_pat_tbl[img_div][3] = (short)get_mon_image_size(j - 9999, 1);
                app.map_mon_pat_tbl[img_div][4] = 0;
                app.map_mon_pat_tbl[img_div][5] = 0;
			} else {
				break;
			}
		}
	}
	/// <summary>
	/// Rebuilds the owned-item list from scratch. scr_hensu[1157] holds the count and entries start
	/// at scr_hensu[1158]. Equipment 0 to 231 is listed when its flag is set and its item_dat_tbl
	/// kind bits match 0xB0, then tools 0 to 39 are stored as 232 plus their number.
	/// </summary>
	private void have_item_list_init(GameLib app) {
		int i, j;

		app.scr_hensu[1157] = 0;
		j = 0;
		// 所持している装備品をカウント
		for (i = 0; i < 232; i++) {
			if ((app.scr_flg[660 + i] != 0) && ((item_dat_tbl[i][0] & 0xB0) != 0)) {
				app.scr_hensu[1158 + j] = (short)i;
				app.scr_hensu[1157]++;
				j++;
			}
		}
		// 所持している道具品をカウント
		for (i = 0; i < 40; i++) {
			if ((app.scr_flg[600 + i]) != 0) {
				app.scr_hensu[1158 + j] = (short)(i + 232);
				app.scr_hensu[1157]++;
				j++;
			}

		}

	}
	/// <summary>
	/// Linear search of the list built above; returns 1 if item_no is present and 0 otherwise.
	/// </summary>
	private int have_item_list_chk(GameLib app, int item_no) {
		int i, k;

		k = 0;
		for (i = 0; i < app.scr_hensu[1157]; i++) {
			if (app.scr_hensu[1158 + i] == item_no) {
				k = 1;
				break;
			}
		}

		return k;
	}
	/// <summary>
	/// Appends without checking for duplicates. Once 450 entries are stored, further items are
	/// dropped.
	/// </summary>
	private void have_item_list_add(GameLib app, int item_no) {
		int i;

		if (app.scr_hensu[1157] < 450) {
			i = app.scr_hensu[1157];
			app.scr_hensu[1158 + i] = (short)item_no;
			app.scr_hensu[1157]++;
		}
	}
	private void have_item_list_reset(GameLib app) {
		int i, j, k;
		// The buffer holds the current count, which is enough because compaction can only keep or
		// shrink the list.
		short[] d = new short[app.scr_hensu[1157]];

		j = 0;
		// 所持している道具品をカウント
		for (i = 0; i < app.scr_hensu[1157]; i++) {
			// Numbers below 232 are equipment flags, and the rest map back to tool flags by
			// subtracting 232. Unowned entries are squeezed out in order.
			if (app.scr_hensu[1158 + i] < 232) {
				k = app.scr_flg[660 + app.scr_hensu[1158 + i]];
			} else {
				k = app.scr_flg[600 + (app.scr_hensu[1158 + i] - 232)];
			}
			if (k > 0) {
				d[j] = app.scr_hensu[1158 + i];
				j++;
			}

		}
		for (i = 0; i < j; i++) {
			app.scr_hensu[1158 + i] = d[i];
		}
		// After the copy, entries beyond j are left as they were but fall outside the new count.
		app.scr_hensu[1157] = (short)j;

	}
	/// <summary>
	/// Fills have_item_list for a menu group. Group 0 lists equipment 0 to 49 plus all tools, group
	/// 4 lists tools only, group 3 lists equipment 190 to 231, and other groups list
	/// item_base_tbl[grp] up to the start of the next group. Tools are stored as 232 plus their
	/// number.
	/// </summary>
	private void item_list_make(GameLib app, int item_grp) {
		int i, j, k;

		app.have_item_list_max = 0;
		if (item_grp == 0) {
			for (i = 0; i < 50; i++) {
				if (app.scr_flg[660 + i] > 0) {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
			for (i = 0; i < 40; i++) {
				if (app.scr_flg[600 + i] != 0) {
					app.have_item_list[app.have_item_list_max++] = (short)(i + 232);
				}
			}
		} else if (item_grp == 4) {
			for (i = 0; i < 40; i++) {
				if (app.scr_flg[600 + i] != 0) {
					app.have_item_list[(app.have_item_list_max)++] = (short)(i + 232);
				}
			}
		} else if (item_grp == 3) {
			for (i = 190; i < 232; i++) {
				if (app.scr_flg[660 + i] > 0) {
					app.have_item_list[(app.have_item_list_max)++] = (short)i;
				}
			}
		} else {
			j = item_base_tbl[item_grp];
			k = item_base_tbl[item_grp + 1];
			for (i = j; i < k; i++) {
				if (app.scr_flg[660 + i] != 0) {
					app.have_item_list[app.have_item_list_max] = (short)i;
					app.have_item_list_max++;
				}
			}
		}
		// shop_price_list is parallel to have_item_list, and an entry is 1 where byte_bit_get
		// returns 0 for that item.
		for (i = 0; i < app.have_item_list_max; i++) {
			app.shop_price_list[i] = 0;
			if (byte_bit_get(app, app.scr_flg, 1152, 58, app.have_item_list[i]) == 0) {
				app.shop_price_list[i] = 1;
			}
		}


	}
	/// <summary>
	/// Updates one statistic chosen by its scr_hensu index, then always calls trophy_data_chk with
	/// that index, even for an index not handled here.
	/// </summary>
	private void Update_Counter(GameLib app, int idx, int data) {
		switch (idx) {

			//何処で歩いたかしかカウントできないので移動ヘンスウに格納した数をコードで加算する必要がある
			case 1097:
				// Additive counters go through sint_add, sint_get and sint_set and are capped at
				// 99999999.
				sint_add(app, app.scr_hensu, 1097, data);
				int count = sint_get(app, app.scr_hensu, 1097);
				if(count >= 99999999)	{
					sint_set(app, app.scr_hensu, 1097, 99999999);
				}
				break;
			//バトル回数をカウント
			case 1099:
				sint_add(app, app.scr_hensu, 1099, data);
				count = sint_get(app, app.scr_hensu, 1099);
				if(count >= 99999999)	{
					sint_set(app, app.scr_hensu, 1099, 99999999);
				}
				break;
			//宝を回収カウント
			case 1101:
				sint_add(app, app.scr_hensu, 1101, data);
				count = sint_get(app, app.scr_hensu, 1101);
				if(count >= 99999999)	{
					sint_set(app, app.scr_hensu, 1101, 99999999);
				}
				break;
				
			//コレクター編1
			//スロット当てた回数
			case 1003:
				// This case overwrites the value with data instead of adding to it.
				sint_set(app, app.scr_hensu, 1003, data);
				count = sint_get(app, app.scr_hensu, 1003);
				if(count >= 99999999)	{
					sint_set(app, app.scr_hensu, 1003, 99999999);
				}
				break;
			//地下街99階の数
			case 1007:
				sint_add(app, app.scr_hensu, 1007, data);
				count = sint_get(app, app.scr_hensu, 1007);
				if(count >= 99999999)	{
					sint_set(app, app.scr_hensu, 1007, 99999999);
				}
				break;
			//抹消回数カウント
			case 1012:
				// Keeps only the highest value seen, stored as a short and capped at 9999, so data
				// 12000 is stored as 9999.
				if (data > app.scr_hensu[1012]) {
					app.scr_hensu[1012] = (short)data;
					if (app.scr_hensu[1012] >= 9999)	app.scr_hensu[1012] = 9999;
				}
				break;
			//大金持ち編3
			//最高所持金sint
			case 1009:
				if (data > app.scr_hensu[1009]) {
					app.scr_hensu[1009] = (short)data;
					if (app.scr_hensu[1009] >= 9999)	app.scr_hensu[1009] = 9999;
				}
				break;
			//使ったお金の総数カウント
			case 1085:
				sint_add(app, app.scr_hensu, 1085, data);
				count = sint_get(app, app.scr_hensu, 1085);
				if(count >= 99999999)	{
					sint_set(app, app.scr_hensu, 1085, 99999999);
				}
				break;


			//攻略具合編1
			//達成率最高値
			case 1103:
				// Data is capped at 999999 before the comparison, and the stored value is replaced
				// only when the new one is larger.
				if(data > 999999)	data = 999999;
				count = sint_get(app, app.scr_hensu, 1103);
				if(data > count){
					sint_set(app, app.scr_hensu, 1103, data);
				}
				break;
			//黒い塔4Fに到着した日数(H:M:S)
			case 1010:
				if(data > 999999)	data = 999999;
				if(data > sint_get(app, app.scr_hensu, 1010)){
					sint_set(app, app.scr_hensu, 1010, data);
				}
				break;

			//ナマモノ系編1
			//回答済み問題数カウント
			case 1105:
				// Added directly as a short and capped at 9999, without the sint helpers.
				app.scr_hensu[1105]+=(short)data;
				if(app.scr_hensu[1105] >= 9999)	app.scr_hensu[1105] = 9999;
				break;
				

		}
		trophy_data_chk(app, idx);
	}
}
