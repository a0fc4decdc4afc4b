public partial class gameSystem {

	/// <summary>
	/// Maps a character image number to a frame: looks up that image's pattern entry in image_ptn,
	/// then resolves it with the facing and animation counter.
	/// </summary>
	int chr_pat_get(GameLib app, int chr, int muki, int cnt) {
		int pat;
		pat = app.image_ptn[chr];
		pat = chr_pat_get_sub(app, pat, muki, cnt);
		return pat;
	}

	int chr_pat_get_sub(GameLib app, int pat, int muki, int cnt) {
		// Bit 0x8000 marks a fixed pattern. When it is clear, the value is a row of chr_ptn_tbl
		// with four frame slots per facing. When it is set, the low 15 bits are the frame itself,
		// and facing and counter are ignored.
		if ((pat & 0x8000) == 0) {
			// The column is muki*4 + cnt/6, so the counter advances one slot every six ticks. For
			// example, muki 2 with cnt 13 gives column 8 + 2 = 10.
			pat = chr_ptn_tbl[pat][muki * 4 + cnt / 2 / 3];
		} else {
			pat &= 0x7fff;
		}
		return pat;
	}

	/// <summary>
	/// The plain draw path is used only when both opacities are 100 and alpha_mode is not 1. Mode 1
	/// is set by the additive passes in gchr_disp, so those passes always go through draw_chr_alpha
	/// even at full values.
	/// </summary>
	void gchr_draw_chr(GameLib app, int idx, int x, int y, short pat, int alpha, int rgb_alpha, int kage, int kage_ofy) {
		// 高速描画用のコード
		if (alpha == 100 && rgb_alpha == 100 && shared_data.alpha_mode != 1) {
			draw_chr(app, idx, x, y, pat, kage, kage_ofy);
		} else {
			draw_chr_alpha(app, idx, x, y, pat, alpha, rgb_alpha, kage, kage_ofy);
		}
	}

	/// <summary>
	/// Draws one field object in one of three ways, chosen by its image number: chips at or above
	/// KEY_DIR_MAX, map monster slots at or above KEY_DIR_ANA_ALL3, and characters below that.
	/// trans_mode, chr_draw_scale_half_flg and alpha_mode are shared drawing state. They are set
	/// just before a draw and reset afterward, so the next object starts from the defaults.
	/// </summary>
	void gchr_disp(GameLib app, int num) {

		// 変数の宣言部分

		int j;
		int m, n, c;
		int idx, cnt, ofs_x, ofs_y;
		int alpha, rgb;
		// Set when the airship has been queued through top_draw_chr_req, so that the normal chip
		// draw further down is skipped.
		int top_flg = 0;
		int chr_num = app.gchr_image_num[num];

		// ----------------------------------
		// ここからが実処理
		// ----------------------------------

		if ((app.gchr_flg[num] & KEY_DIR_20) != 0 || chr_num == 0) {	// 非表示状態
			return;
		}

		// An object at exactly (0,0) is treated as not placed and is not drawn.
		if (app.gchr_x[num] == 0 && app.gchr_y[num] == 0) {
			return;
		}
		// With this flag set, the object is drawn only on odd sysTim ticks, so it blinks every
		// other frame.
		if ((app.gchr_flg[num] & SYS_KEY_BUTTON_ON) != 0 && (app.sysTim & 1) == 0) {
			return;
		}

		alpha = app.gchr_alpha[num] & 0xff;
		rgb = 100;	// 明暗度
		// Converts world to screen coordinates. gchr_z is height in 4096-per-pixel fixed point and
		// raises the sprite; for example, z 8192 lifts it by 2 pixels.
		m = app.gchr_x[num] - app.scr_x + app.map_write_ofx + app.map_stop_err_ofx - screen_ofx;
		n = app.gchr_y[num] - app.scr_y + app.map_write_ofy - screen_ofy;
		n -= (int)(app.gchr_z[num] / 4096f);
		ofs_x = app.gchr_ofs_x[num];
		ofs_y = app.gchr_ofs_y[num];
		m += ofs_x;
		n += ofs_y;
		// c keeps the integer height separately. It is passed as the height for the character
		// shadow and added to the airship shadow's y.
		c = (int)(app.gchr_z[num] / 4096f); //Fixed.toInt()の代わり

		// gchr_add_pru shifts the object horizontally only while its counter is nonzero.
		if (app.gchr_add_pru_cnt[num] != 0) {
			m += app.gchr_add_pru[num];
		}

		// オンラインワールド
		if ((app.gchr_flg[num] & 0x400000) != 0) {
			// These objects start at alpha 10 and fade in with the layer zoom. For example, zoom
			// 1.3 gives 10 + 60 = 70, and zoom 1.45 or more reaches the 100 cap. Below 1.05 the
			// alpha stays at 10.
			alpha = 10;
			float per_zoom = layer_zoom[1];
			if (per_zoom >= 1.05f) {
				alpha += (int)((per_zoom - 1.0f) * 200);
				if (alpha > 100) {
					alpha = 100;
				}
			}
		}

		if (chr_num >= KEY_DIR_MAX) {	// チップ
			idx = chr_ptn_idx_tbl[chr_num][1];
			cnt = chr_pat_get(app, chr_num, app.gchr_muki[num], app.gchr_ptn_cnt[num]);
			// Images 110 and 111 tile one frame over the attribute area in 60-pixel steps. For
			// example, a 120 by 60 area draws two copies; a zero size draws none.
			if (chr_num >= 110 && chr_num <= 111) {	// 影の表示
				for (int x = 0; x < app.gchr_atr_size_x[num]; x += 60) {
					for (int y = 0; y < app.gchr_atr_size_y[num]; y += 60) {
						gchr_draw_chr(app, idx, m + x, n + y, (short)cnt, alpha, rgb, 0, 0);
					}
				}
			} else {
				app.trans_mode = 0;
				if (app.gchr_ang[num] != 0) {
					app.trans_mode = app.gchr_ang[num];
				}
				// For these three images, the resolved pattern only selects the brightness (302
				// gives 70, 303 gives 40). The frame itself is then replaced by a fixed one per
				// image.
				if (chr_num == 74 || chr_num == 76 || chr_num == 78) {
					rgb = 100;
					if (cnt == 302) {			// 桟橋の影の特殊処理
						rgb = 70;
					} else if (cnt == 303) {	// 桟橋の影の特殊処理
						rgb = 40;
					}
					if (chr_num == 76) {
						cnt = 219;
					} else if (chr_num == 74) {
						cnt = 218;
					} else if (chr_num == 78) {
						cnt = 220;
					}
				} else if (chr_num == 109) {	// キャラが飛行船だった時の影と座標のずれの処理
					// The airship shadow switches from image 115 to 261 once the height exceeds 36
					// pixels. Facing 0 uses transform 4, plus any angle.
					int kage_img = 115;
					// Fixed.toInt()の代わり
					if (app.gchr_z[num] / 4096f > 36f) {
						kage_img = 261;
					}
					if (app.gchr_muki[num] == 0) {
						app.trans_mode = 4;
						if (app.gchr_ang[num] != 0) {
							app.trans_mode = (short)(app.gchr_ang[num] + 4);
						}
					}
					int x = m;
					int y = n + 29/*KEY_DIR_17*/ + c;
					// When the object stands exactly on its target, the pattern entry is shifted
					// by 16 to pick the alternate frame set.
					if (app.gchr_x[num] == app.gchr_object_x[num] && app.gchr_y[num] == app.gchr_object_y[num]) {
						if (app.gchr_image_num[num] != 1 || app.mini_map_wait == 0) {
							cnt = chr_pat_get_sub(app, app.image_ptn[chr_num] + 16/*KEY_DIR_4*/, app.gchr_muki[num], app.gchr_ptn_cnt[num]);
						}
					}

					// If scr_hensu[299] is zero and airship_top_chk passes, the shadow (at 70) and
					// the ship are queued and top_flg suppresses the normal draw. Otherwise only
					// the shadow is drawn here, and the ship falls through to the normal draw at
					// half scale.
					if (app.scr_hensu[299] == 0 && airship_top_chk(app, num)) {
						// 関数ポインタ版
						top_draw_chr_req(app, 53/*KEY_DIR_ANA_ALL4*/, x, y, (short)kage_img, 70, 100, 0, 1);
						top_draw_chr_req(app, idx, x, n, (short)cnt, 100, 100, 0, 0);
						top_flg = 1;
					} else {
						// 通常版
						draw_ptn_sub2(app, kage_img, x, y, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
					}
					chr_draw_scale_half_flg = 1; // 描画倍率半分
				} else if (chr_num == 108 || chr_num == 107) {	// 飛行船のゲート由来用
					if (app.gchr_muki[num] == 0) {
						app.trans_mode = 4;
						if (app.gchr_ang[num] != 0) {
							app.trans_mode = (short)(app.gchr_ang[num] + 4);
						}
					}
				}

				if (top_flg == 0) {
					gchr_draw_chr(app, idx, m, n, (short)cnt, alpha, rgb, 0, 0);
					chr_draw_scale_half_flg = 0; // 描画倍率半分OFF
				}
				// The reset runs after every chip draw, including the queued airship case where
				// the draw above was skipped, so the transform and half scale never carry over to
				// the next object.
				app.trans_mode = 0;
				chr_draw_scale_half_flg = 0; // 描画倍率半分OFF
			}

			// 透過draw(加算)
			if (app.gchr_blend_add_cnt[num] != 0) {
				// Redraws the same frame gchr_blend_add_cnt times in the additive mode. Each pass
				// uses alpha scaled by gchr_blend_add_num percent; for example, alpha 80 with 50
				// gives 40 per pass.
				shared_data.alpha_mode = 1;
				app.trans_mode = 0;
				if (app.gchr_ang[num] != 0) {
					app.trans_mode = app.gchr_ang[num];
				}
				for (int i = 0; i < app.gchr_blend_add_cnt[num]; i++) {
					gchr_draw_chr(app, idx, m, n, (short)cnt, app.gchr_blend_add_num[num] * alpha / 100, rgb, 0, 0);
				}
				app.trans_mode = 0;
				shared_data.alpha_mode = 0;
			}
		} else if (chr_num >= KEY_DIR_ANA_ALL3) {	// チップ39,40,41用
			j = chr_num - KEY_DIR_ANA_ALL3;
			// A first value of 9999 marks an empty slot, which draws nothing.
			if (app.map_mon_put_dat[j][0] != 9999) {
				int chip_no, ptn_ofs_x, ptn_tr_flg;

				chip_no = app.map_mon_put_dat[j][0];
				// The second word packs an x shift in its low byte and a flag in its high byte. A
				// zero shift draws the table directly; otherwise draw_chr_trans receives 8 and the
				// flag reduced to 0 or 1.
				ptn_ofs_x = app.map_mon_put_dat[j][1] & 0xff;	// 下位 8bit が x 座標のズレ
				ptn_tr_flg = app.map_mon_put_dat[j][1] & 0xff00;	// 上位 8bit が透過フラグ

				// chip_no is rebased by 14 to index map_mon_pat_tbl.
				short[] tbl = app.map_mon_pat_tbl[chip_no - 14/*TIP_NO_CHIP_BEGIN*/]; // 最初の絵だけ参照しておく

				if (ptn_ofs_x == 0) {
					draw_chr_tbl(app, chip_no, m, n, tbl);
				} else {
					if (ptn_tr_flg == 0) {
						draw_chr_trans(app, chip_no, m, n, tbl, 8, 0);
					} else {
						draw_chr_trans(app, chip_no, m, n, tbl, 8, 1);
					}
				}
			}

		} else {	// キャラクタ
			int img, tmp_cnt;

			idx = chr_ptn_idx_tbl[chr_num][1];
			img = app.gchr_muki[num];
			tmp_cnt = 0;
			// A talk direction other than -1 overrides the facing, both for the frame lookup and
			// for the up-image checks below.
			if (app.gchr_talk_flg[num] != -1) {
				img = app.gchr_talk_flg[num];
			}
			cnt = chr_pat_get(app, chr_num, img, app.gchr_ptn_cnt[num]);

			// The player is drawn as a vehicle instead of a character here. Value 1 uses image 108
			// on index 11 with no alpha, and value 2 draws the ship with its shadow, raised by
			// air_ship_ofy. Any other nonzero value draws nothing for the player.
			if (num == app.plyIdx && app.scr_flg[37/*KEY_DIR_25*/] != 0 && app.scr_hensu[299] == 0) {
				app.trans_mode = 0;
				if (img == 0) {
					app.trans_mode = 4;
				}

				if (app.scr_flg[37/*KEY_DIR_25*/] == 1) {	// 二人乗り影
					int img2 = 108; // アガとペリペリの座標の調整用
					idx = 11;
					cnt = chr_pat_get(app, img2, img, app.gchr_ptn_cnt[num]);
					draw_chr(app, idx, m, n, (short)cnt, 0, 0);
				} else if (app.scr_flg[37/*KEY_DIR_25*/] == 2) {	// 飛行船に乗ってるとき
					int img2 = 115;
					if (app.air_ship_ofy > 36/*KEY_DIR_24*/) {
						img2 = 261;
					}
					int ship_img = KEY_DIR_18;
					idx = KEY_DIR_0;
					cnt = chr_pat_get(app, ship_img, img, app.gchr_ptn_cnt[num]);
					// Same split between queued and immediate drawing as for the airship object;
					// scr_hensu[299] has already been checked above.
					if (airship_top_chk(app, num)) {
						int x = m;
						int y = n + 29/*KEY_DIR_17*/;
						top_draw_chr_req(app, 53/*KEY_DIR_ANA_ALL4*/, x, y, (short)img2, 70, 100, 0, 1);
						top_draw_chr_req(app, idx, x, n - app.air_ship_ofy, (short)cnt, 100, 100, 0, 0);
					} else {
						// 通常
						draw_ptn_sub2(app, img2, m, n + 29/*KEY_DIR_17*/, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						chr_draw_scale_half_flg = 1; // 描画倍率半分
						draw_chr(app, idx, m, n - app.air_ship_ofy, (short)cnt, 0, 0);
						chr_draw_scale_half_flg = 0; // 描画倍率半分OFF
					}
				}
				app.trans_mode = 0;
			} else {
				app.trans_mode = 0;
				if (app.gchr_ang[num] != 0) {
					app.trans_mode = app.gchr_ang[num];
				}

				// up画像
				if (img == 0) {
					// Upward-facing frames for images 1 to KEY_DIR_18 and the airship use
					// transform 4, offset by any angle.
					if ((chr_num >= 1 && chr_num <= KEY_DIR_18) || chr_num == 109/*飛行船*/) {
						app.trans_mode = 4;
						if (app.gchr_ang[num] != 0) {
							// 右向きに回転した時は下下向きに
							// 180回転した時は上向き
							app.trans_mode = (short)(app.gchr_ang[num] + 4);
						}
					}
				}

				if (chr_num <= KEY_DIR_18 && app.gchr_x[num] == app.gchr_object_x[num] && app.gchr_y[num] == app.gchr_object_y[num]) {
					if (app.gchr_image_num[num] != 1 || app.mini_map_wait == 0) {
						cnt = chr_pat_get_sub(app, app.image_ptn[chr_num] + 16/*KEY_DIR_4*/, img, app.gchr_ptn_cnt[num]);
					}
				}

				// キュピ渡しの時、片足が動かないように専用ビットが経っていなければ描画座標をずらせる
				if (chr_num >= 1 && chr_num <= KEY_DIR_22 && (app.gchr_flg[num] & 0x40000000) == 0) {
					tmp_cnt = 1;
				}

				chr_draw_scale_half_flg = 1; // 描画倍率半分
				gchr_draw_chr(app, idx, m, n, (short)cnt, alpha, rgb, tmp_cnt, c);

				if (app.gchr_blend_add_cnt[num] != 0) {
					// 透過draw（加算）
					shared_data.alpha_mode = 1;
					for (int i = 0; i < app.gchr_blend_add_cnt[num]; i++) {
						gchr_draw_chr(app, idx, m, n, (short)cnt, app.gchr_blend_add_num[num] * alpha / 100, rgb, 0, 0);
					}
					shared_data.alpha_mode = 0;
				}
				app.trans_mode = 0;
				chr_draw_scale_half_flg = 0; // 描画倍率半分OFF
			}
		}
	}


	void gchr_cnt_ctrl(GameLib app, int num) {

		// キャラクターが非表示状態でない場合のみ、アニメーションを行う
		if ((app.gchr_flg[num] & KEY_DIR_20) == 0) {
			// Advances the animation by one step each call, but only while the object is not
			// hidden.
			gchr_ptn_add(app, num, 1);
		}
	}

	void gchr_ptn_add(GameLib app, int num, int add) {

		int work = app.image_ptn[(int)(app.gchr_image_num[num])];

		// タイル属性でない かつ 特殊なビットが立っていない時のみ、アニメーションを行う
		// フラグに指定されたキャラの速度UPの場合のみ、倍数でアニメーション速度を上げてる
		if ((work & 0x8000) == 0 && (app.gchr_flg[num] & USER_KEY_BUTTON_MAX) == 0) {
			if ((app.gchr_flg[num] & 0x1000000) != 0) {
				// 倍速
				add *= 2;
			}

			app.gchr_ptn_cnt[num] = (sbyte)((app.gchr_ptn_cnt[num] + add) % KEY_DIR_12);

			// A -1 slot ends a shorter cycle. For example, a facing with two frames fills slots 0
			// and 1 (cnt 0 to 11), so at cnt 12 the counter restarts at 0.
			if (chr_ptn_tbl[(int)(app.image_ptn[(int)(app.gchr_image_num[num])])][app.gchr_muki[num] * 4 + app.gchr_ptn_cnt[num] / 2 / 3] == -1) {
				app.gchr_ptn_cnt[num] = 0;
			}
		}
	}

	void fukidasi_ctrl(GameLib app, int mode) {

		// 吹き出しコントロール
		// ①mode == -1の場合、吹き出しは全て消える
		// ②mode >= 0, <= 99 の場合、吹き出しタイプ(255は固定)が一致するもののみ消える
		// ③mode == 100 の場合、吹き出し動作(255はスクリプト音符のみ)が実行される
		//    動作させるものとしていないものの差分は
		//    吹き出し値が255以外。吹き出したタイプが255以外。

		// 先ずはキャラ番の数分ループさせる
		for (int i = 0; i < 180; i++) {

			// 管理している吹き出しのオーダとコントロールタイプが一致するかどうか
			if (app.gchr_fuk_mode[i] == (sbyte)mode || (int)mode == -1) {
				app.gchr_fuk[i] = -1;
				app.gchr_fuk_move_cnt[i] = 0;

				// 吹き出しコントロールが動作回数指定の場合は、
				// スクリプト管理の吹き出し(オーダ8)以外を消す
				// (ボール投げの吹き出し回避用)
			} else if ((int)mode == 100 && app.gchr_fuk[i] != -1 && app.gchr_fuk_mode[i] < 100) {

				// Low-byte modes 254 and 253 never count down. Other modes lose one per call and
				// clear once negative; for example, mode 2 is cleared on the third call.
				if ((short)(app.gchr_fuk_mode[i] & 0xff) != 254 && (short)(app.gchr_fuk_mode[i] & 0xff) != 253) {
					app.gchr_fuk_mode[i] -= 1;

					// マイナス値になったら消える
					if (app.gchr_fuk_mode[i] < 0) {
						app.gchr_fuk_mode[i] = -1;
						app.gchr_fuk[i] = -1;
					}
				}
				
				if (app.gchr_fuk_move_cnt[i] > 0) {
					app.gchr_fuk_move_cnt[i] -= 1;
				}
			}
		}
	}

	/// <summary>
	/// Walks the characters from last to first. For each living, on-screen, visible one it draws a
	/// balloon tail (149+j) and, when a tail frame allows, the balloon content from check_up_ptn.
	/// Characters with flag 0x200000 additionally get a bubble near the player.
	/// </summary>
	void fukidasi_draw(GameLib app) {

		// キャラのギザギザ部分の表示
		int j, scr_x, scr_y;
		int[] muki_cnt = new int[]{0,1,2,3};

		// 風船二種類の差(X, Y)
		int[][] sa = new int[][]{new int[]{0,0},new int[]{0,0},new int[]{0,4},new int[]{0,0},new int[]{0,0}};

		// 手の差(X, Y)
		int[] sa_t = new int[]{3,4,3,2};

		// 先ずはキャラ番の数分ループさせる
		for (int i = app.eveChrCnt - 1; i >= 0; i--) {

			// キャラ座標チェック
			if (gchr_chk_life(app, i) && chk_scr_area(app, i, app.gchr_x[i], app.gchr_y[i], 0)) {

				// キャラ非表示状態でないなら
				if ((app.gchr_flg[i] & KEY_DIR_20) == 0) {
					if (app.gchr_image_num[i] != 0) {
						int up = check_up_ptn(app, i);

						// -1(表示しない)でないなら
						if (up != -1) {

							// スクリーン座標に変換
							scr_x = app.gchr_x[i] - app.scr_x + app.map_write_ofx + app.map_stop_err_ofx - screen_ofx;
							scr_y = app.gchr_y[i] - app.scr_y + app.map_write_ofy - screen_ofy;
							// Fixed.toInt()の代わり
							scr_y -= (int)(app.gchr_z[i] / 4096f);

							j = 0;

							// 釣り中の場合、ギザギザ部分をずらす(取り出す処理)
							if (app.gchr_fuk_move_cnt[i] > 0) {

								// While the move count is above zero, the tail steps through
								// frames 0 to 3. For example, count 12 gives 3 - 3 = 0 and count 4
								// gives 2. The content appears only once j reaches 3.
								j = muki_cnt[3 - app.gchr_fuk_move_cnt[i] / 4 % 4];
								draw_ptn(app, 149 + j, scr_x - sa[j][0], scr_y - 60 - 0 - sa[j][1]);

							} else {
								// When idle, the tail alternates between frames 3 and 4 every four
								// ticks, so the content is always drawn.
								j = sa_t[app.sysTim / 4 % 2];
								draw_ptn(app, 149 + j, scr_x - sa[j][0], scr_y - 60 - 0 - sa[j][1]);
							}

							// ギザギザが描かれたら
							// または釣り中でないなら
							if (j >= 3 || app.gchr_fuk_move_cnt[i] == 0) {

								// 吹き出し中身の表示位置(-1がずれる、釣りとハートは番号が飛んでる為)
								j = 154 + up - 1;
								if (up == 8) {// 釣り
									j += app.sysTim / 4 % 2;
								} else if (up >= 9) {// 釣り以外
									j += 1;
								}

								draw_ptn(app, j, scr_x, scr_y - 60 - 0);
							}
						}
					}

					// ギザギザ描く判定
					if ((app.gchr_flg[i] & 0x200000) != 0) {

						// キャラの値が、プレイヤー中心より KEY_ALL_WORK_IDX だけ長い場合は表示タイミングをリセット
						if (get_distance((int)(app.gchr_x[app.plyIdx]), (int)(app.gchr_y[app.plyIdx]), app.gchr_x[i], app.gchr_y[i]) < KEY_ALL_WORK_IDX) {

							// その他
							if (app.gchr_fuk_move_cnt[i] == 0) {
								app.gchr_fuk_move_cnt[i] = 12/*KEY_DIR_0*/;

							} else if (app.gchr_fuk_move_cnt[i] > 0) {
								app.gchr_fuk_move_cnt[i] -= 1;

								if (app.gchr_fuk_move_cnt[i] == 0) {
									app.gchr_fuk_move_cnt[i] = -1;
								}
							}

							// スクリーン座標を求める
							scr_x = app.gchr_x[i] - app.scr_x + app.map_write_ofx + app.map_stop_err_ofx - screen_ofx;
							scr_y = app.gchr_y[i] - app.scr_y + app.map_write_ofy - screen_ofy;
							// Fixed.toInt()の代わり
							scr_y -= (int)(app.gchr_z[i] / 4096f);

							// とりあえず表示
							if (app.gchr_fuk_move_cnt[i] > 0) {
								// 吹き出しのギザギザを表示
								j = muki_cnt[3 - app.gchr_fuk_move_cnt[i] / 4 % 4];
								draw_ptn(app, 149 + j, scr_x - sa[j][0], scr_y - 60 - sa[j][1]);
							} else {
								j = sa_t[app.sysTim / 4 % 2];
								draw_ptn(app, 149 + j, scr_x - sa[j][0], scr_y - 60 - sa[j][1]);
							}

							// ギザギザが描かれたら
							// または表示サイクルしてないなら
							if (j >= 3 || app.gchr_fuk_move_cnt[i] <= 0) {
								// スレ主フキダシ
								draw_ptn(app, 163, scr_x, scr_y - 60);
							}
						} else {
							app.gchr_fuk_move_cnt[i] = 0;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns a character's balloon value, or -1 for none. A nonzero gchr_eve reads scr_hensu[60 +
	/// gchr_eve] (gchr_eve 3 reads scr_hensu[63]), and zero there means none. A gchr_fuk other than
	/// -1 always overrides that value.
	/// </summary>
	int check_up_ptn(GameLib app, int chr_num) {

		// キャラ番が範囲外なら終了
		if (chr_num < 0) {
			return -1;
		}

		// 吹き出し値を初期化
		int fuk = -1;

		// チェック先
		// ①おてつだい進捗を参照するフキダシ
		// ②キャラが持つフキダシ
		if (app.gchr_eve[chr_num] != 0) {
			fuk = app.scr_hensu[61 + app.gchr_eve[chr_num] - 1];

			if (fuk == 0) {
				fuk = -1;
			}
		}
		if (app.gchr_fuk[chr_num] != -1) {
			fuk = app.gchr_fuk[chr_num];
		}

		return fuk;
	}
}
