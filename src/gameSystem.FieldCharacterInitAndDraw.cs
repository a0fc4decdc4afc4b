/*
 * Resets the field-character state held on GameLib, places player characters on the movement grid,
 * supplies small direction, distance, velocity and projectile-slot helpers, and queues clipped
 * character sprites. gctrl_gchr_init and gctrl_game_init clear the counters, flags and index
 * fields that later frames read. gctrl_play_make snaps a spawn position and copies it into the
 * draw, fixed-point and scr_hensu fields. Drawing goes through draw_chr_sub_sub or draw_chr_cut,
 * which clip to scr_put_dot_size_x and draw_chr_line, turn a priority into a sort key and queue a
 * sprite request. gctrl_char_disp in mode 0 queues and flushes characters, damage marks and items
 * in separate sort-and-transfer passes; any other mode replays the overlay entries stored by
 * gchr_up_disp.
 */
using UnityEngine;

public partial class gameSystem {

//#################################################################################################
// ゲーム管理/初期化
//#################################################################################################

	//-------------------------------------------------------------------------------------------------
	void gctrl_gchr_init( GameLib app ) {

		app.move_masu_flg = 0;

		app.chr_disp_off_x = app.chr_disp_off_y = 0;
		app.omori_wit_old = app.omori_wit = -1;

		app.not_worp_dialog_flg = 0;
		for( int i=0 ; i<8 ; i++ ) {
			app.itemDspCnt[i] = 0;
		}
		for( int i=0 ; i<1 ; i++ ) {
			app.tama_flg[i] = 0;
		}
		ply_efe_draw_clr( app );

		// The chain runs right to left: sikake_idx_max becomes 0 first, and that 0, cast to sbyte,
		// is stored in the other four fields.
		app.movKey = app.magTrg = app.play_lock_cnt = app.lif_idx_max = (sbyte)( app.sikake_idx_max = 0 );
		app.mst_idx_sta = 0;
		// A start of 0 with a max of -1 describes an empty index range; the same pattern is used
		// for brk_idx below.
		app.mst_idx_max = -1;
		app.brk_idx_sta = 0;
		app.brk_idx_max = -1;
		app.flo_idx_max = 0;
		app.flo_ply_sub_flg = 0;
		app.scr_flg[KEY_DIR_3] = 0;

		app.iniMesFlg = 0;
		app.selSys = app.selMnu = app.selItm = app.selEqu = 0;
		app.mnuFlg = 0;
		app.plyDth = 0;

		app.magSelFlg = 0;
		app.squ_hit_cnt = 0;
		app.brkChrIdx = -1;
		app.item_chk_cnt = 1;

		for( int i=0 ; i<2 ; i++ ) {
			app.ply_rep_pos_flg[i] = 0;
		}

		for( int i=0 ; i<180 ; i++ ) {
			app.gchr_flg[i] = 0;
			app.gchr_flg2[i] = 0;
		}

		app.draw_chr_zoom = 100;
		// Rounds screen_height up to a multiple of 60, e.g. 1000 gives (1059/60)*60 = 1020; the
		// draw routines use this as the bottom clip line.
		app.draw_chr_line = (int)( ( screen_height + 59 ) / 60 ) * 60;
		app.draw_fall_line = 0;

		app.draw_chr_line_fall[0] = app.draw_chr_line_fall[1] = (int)( ( screen_height + 59 ) / 60 ) * 60;
		app.draw_chr_zoom_fall[0] = app.draw_chr_zoom_fall[1] = 100;
		app.draw_chr_zoom_idx = app.draw_chr_zoom_idx_sub = -1;
		app.draw_fall_line_fall[0] = app.draw_fall_line_fall[1] = 0;

		app.pshChr = app.pshCnt = -1;
		app.eveChrCnt = 0;

		app.tboxIdx = -1;
		app.mov_vec = app.mov_joy_old = 0;

		// move_chr_init runs before player_walk_end_flg is restored from its backup, and the
		// backup is then zeroed so it is applied only once.
		move_chr_init( app );
		app.player_walk_end_flg = app.player_walk_end_flg_bk;
		app.player_walk_end_flg_bk = 0;

		for( int x=0 ; x<app.map_size_x ; x++ ) {
			for( int y=0 ; y<app.map_size_y ; y++ ) {
				// Clears only bit 0x2000 of every map cell and leaves all other bits as they are.
				app.map_data[x][y] &= ~0x2000;
			}
		}

		app.next_sroll_init = 2;
		app.scr_x = app.scr_y = -9999;
		app.add_scr_x = app.add_scr_y = 0;
		app.ply_sub_jmp_flg_wait = 0;
		app.ply_sub_num = app.ply_sub_jmp_flg = app.ply_sub_mov_flg = app.ply_sub_jmp_vec = app.ply_chg_flg = app.ply_ent_flg = app.ply_srp_flg = app.ply_sub_srp_flg = app.ply_buf_chk = 0;
		app.ply_act_flg = app.ply_act_num = -1;
		app.old_ply_act_num = -1;

		app.ply_efe_dis = 0;
		app.chr_eve_num = app.chr_eve_num_sub = -1;
		app.ply_jmp_cnt = 0;
		app.ply_hit_mst = 0;
		app.ply_srp_cnt = app.ply_sub_srp_cnt = app.ply_wit_cnt = 0;
		app.chr_eve_fal_siz = 0;

		// Effect number 5 survives this reset; any other effect has its number, counter, level and
		// direction cleared.
		if( app.ply_efe_num != 5 ) {
			app.ply_efe_num = app.ply_efe_cnt = -1;
			app.ply_efe_level = app.ply_efe_vec = 0;
		}

		app.mag_atk_cnt = 0;
		app.not_mag_cnt = 0;

		app.worp_chr_idx = -1;
		app.ship_chr_idx = -1;
		app.ship_ori_idx = -1;
		app.bomb_chr_idx = -1;
		app.bom_act_pha = 0;

		app.flo_start_idx = get_map_item_num2( app, app.scr_hensu[299], app.scr_hensu[300], 0 );
		app.lif_thw_flg = 0;
		app.mst_eve_cnt = app.mst_eve_suc = 0;
		for( int i=0 ; i<KEY_DIR_8 ; i++ ) {
			app.mst_eve_pat[i] = 0;
		}
		for( int i=0 ; i<10 ; i++ ) {
			app.brk_hit_atr[i] = app.brk_hit_cnt[i] = app.brk_hit_cnt[i] = 0;
		}

		for( int i=0 ; i<KEY_ALL_WORK_IDX ; i++ ) {
			app.worp_flg[i] = 0;
		}
		app.scr_hensu[84] = -1;

		app.bk_talk_id = -1;
		app.now_hit_worp_idx = -1;
		app.now_hit_chr_num = -1;

		app.worpMukiSub = -1;
		app.worpPosXSub = app.worpPosYSub = -1;
		app.worpPosAddX = app.worpPosAddY = 0;

		ply_npc_init( app );
		app.worp_name_bk = app.worp_bit_bk = -1;
		ply_next_pos_init( app );

		app.yuka_dam_posx = app.yuka_dam_posy = app.yuka_dam_ptn = -1;

		// A positive scr_hensu[1082] carries a position and pattern into the yuka_dam fields;
		// zeroing the slot afterwards makes it a one-shot value.
		if( app.scr_hensu[1082] > 0 ) {
			app.yuka_dam_posx = app.scr_hensu[1083];
			app.yuka_dam_posy = app.scr_hensu[1084];
			app.yuka_dam_ptn = app.scr_hensu[1082];
			app.scr_hensu[1082] = 0;
		}

		// Releases the talk flag of the character that was talking by writing -1 into its entry,
		// then forgets the id.
		if( app.gchr_talk_id != -1 ) {
			app.gchr_talk_flg[app.gchr_talk_id] = -1;
			app.gchr_talk_id = -1;
		}

	}

	//-------------------------------------------------------------------------------------------------
	void gctrl_game_init( GameLib app ) {
		app.mst_lok_fall = 0;
		app.map_png_num = -1;
		app.worpMuki2 = 3;

		app.local_map_jmp = 0;

		app.chr_make_pos_typ = 0;
	}

	//-------------------------------------------------------------------------------------------------
	void gctrl_play_make( GameLib app, int num ) {

		int x = app.gchr_x[num];
		int y = app.gchr_y[num];

		// chr_make_pos_typ 1, set by worp_char_make_set, makes this call use worpPosX/Y; resetting
		// it to 0 limits that to a single call.
		if( app.chr_make_pos_typ == 1 ) {
			x = app.worpPosX;
			y = app.worpPosY;
		}
		app.chr_make_pos_typ = 0;
		// Snaps down to a multiple of 60/cel_move_cnt; with cel_move_cnt 4 the step is 15, so x 47
		// becomes 45.
		x = ( x / ( 60 / cel_move_cnt ) ) * ( 60 / cel_move_cnt );
		y = ( y / ( 60 / cel_move_cnt ) ) * ( 60 / cel_move_cnt );

		// The snapped value goes into the old, object, current and spawn copies together, so no
		// previous-frame delta remains.
		app.gchr_old_x[num] = app.gchr_object_x[num] = app.gchr_x[num] = app.gchr_make_x[num] = (short)x;
		app.gchr_old_y[num] = app.gchr_object_y[num] = app.gchr_y[num] = app.gchr_make_y[num] = (short)y;
		if( num == app.plyIdx ) {
			// Slot 179 is the last of the 180 gchr_flg slots cleared during init.
			app.ply_sub_num = 179;
		}
		// Position in 16.16 fixed point, e.g. x 45 becomes 0x2D0000.
		app.ply_fmov_x[num] = app.gchr_x[num]*0x10000;
		app.ply_fmov_y[num] = app.gchr_y[num]*0x10000;
		app.ply_fmov_muki[num] = app.gchr_muki[num];

		// Packs the low 6 bits of scr_hensu[299] shifted left by 2 with scr_hensu[300]; values 5
		// and 3 give 5<<2|3 = 23.
		int nb = ( app.scr_hensu[299]&0x3f ) << 2 | app.scr_hensu[300];
		// The three groups start two apart, so num 0 and num 1 each have their own slot in every
		// group.
		app.scr_hensu[1464 + num] = (short)nb;
		app.scr_hensu[1466 + num] = app.gchr_x[num];
		app.scr_hensu[1468 + num] = app.gchr_y[num];
	}

	//-------------------------------------------------------------------------------------------------
	void gctrl_play_pos_set( GameLib app, int num ) {
		// Only characters 0 and 1 keep fixed-point positions; gchr_hig_get then refreshes the
		// height for the current cell.
		if( num < 2 ) {
			app.ply_fmov_x[num] = app.gchr_x[num]*0x10000;
			app.ply_fmov_y[num] = app.gchr_y[num]*0x10000;
			gchr_hig_get( app, num, app.gchr_x[num], app.gchr_y[num] );
		}
	}

	//-------------------------------------------------------------------------------------------------
	void gctrl_play_muki_set( GameLib app, int num ) {
		if( num < 2 ) {
			app.ply_fmov_muki[num] = app.gchr_muki[num];
		}
	}

	//-------------------------------------------------------------------------------------------------
	void worp_char_make_set( GameLib app ) {
		// Arms the warp-position spawn for the next gctrl_play_make and resets route control and
		// the next-position data.
		app.chr_make_pos_typ = 1;
		GSYS.route_ctrl_init( 1 );
		ply_next_pos_init( app );
	}


//#################################################################################################
// 汎用
//#################################################################################################

	//-------------------------------------------------------------------------------------------------
	short muki_pos_get2( GameLib app, int cod, short pos, sbyte muki, int size ) {
		// When the low bit of muki equals cod, (muki+1)&2 picks the sign: muki 0 and 3 add size,
		// muki 1 and 2 subtract it.
		if( ( muki&1 ) == cod ) {
			if( ( ( muki + 1 )&2 ) == 0 ) {
				pos += (short)size;
			} else {
				pos -= (short)size;
			}
		} else if( ( muki&4 ) != 0 ) {
			if( ( muki&2 ) != 0 ) {
				pos += (short)size;
			} else {
				pos -= (short)size;
			}
		}
		return pos;
	}

	//-------------------------------------------------------------------------------------------------
	int sub_dis_get2( GameLib app, int x1, int y1, int x2, int y2 ) {

		int	width;
		int	height;

		// Returns the Manhattan distance; (10,5) and (4,9) give 6 + 4 = 10.
		width = x1 - x2;
		if( width < 0 ) {
			width *= -1;
		}
		height = y2 - y1;
		if( height < 0 ) {
			height *= -1;
		}
		return( width + height );
	}

	//-------------------------------------------------------------------------------------------------
	void chr_spd_set( GameLib app, int num, short deg, int spd ) {
		// The sine term is negated so a positive sine gives a negative y speed; the short cast
		// truncates the result.
		app.gchr_spd_x[num] = mulFX( app, spd, cos_get(deg ) );
		app.gchr_spd_y[num] = (short)( mulFX( app, spd, sin_get( deg ) )*-1 );
	}

	//-------------------------------------------------------------------------------------------------
	void tama_spd_set( GameLib app, int num, short deg, int sped ) {
		app.tama_spd_x[num] = mulFX( app, sped, cos_get(deg ) );
		app.tama_spd_y[num] = (short)( mulFX( app, sped, sin_get( deg ) )*-1 );
	}

	//-------------------------------------------------------------------------------------------------
	int tama_make( GameLib app ) {
		int tcnt;
		int	tcnt2;

		tcnt = -1;
		// The loop checks only slot 0, so this returns 0 when that slot is free and -1 otherwise.
		for( tcnt2=0 ; tcnt2<1 ; tcnt2++ ) {
			if( app.tama_flg[tcnt2] == 0 ) {
				tcnt = tcnt2;
				break;
			}
		}
		if( tcnt != -1 ) {
			app.tama_near_search_cnt[tcnt] = 0;
			app.tama_near_search_deg[tcnt] = -1;

			app.tama_lv[tcnt] = 0;
			// Flag value 1 marks the slot as in use; time_tama_make ORs more bits onto it.
			app.tama_flg[tcnt] = 1;
			app.tama_next[tcnt] = 0;
			app.tama_tim[tcnt] = 0;							// 移動時間用
			app.tama_sch[tcnt] = -1;
			app.tama_ofs_chr[tcnt] = -1;						// -1以外のときは、大カメラはその弾に追従する

			app.tama_img[tcnt] = 57;						// 57-58 画像番号
			app.tama_zan_pat[tcnt] = app.tama_zan_pat2[tcnt] = -1;			// 残影のパターン
			app.tama_zof_x[tcnt] = app.tama_zof_y[tcnt] = 0;					// 大カメラに対するズレ

			app.tama_deg_add[tcnt] = 0;
			app.tama_blink[tcnt] = 0;						// 点滅フラグ
			app.tama_height[tcnt] = 0;						// マップ高さ
			app.tama_map_not_hit_cnt[tcnt] = 1;		// マップ当たり判定を無視するフレーム数
			app.tama_efe[tcnt] = 99;						// 軌跡効果
			app.tama_img_pat_base[tcnt] = 0;					// アニメベース
			app.tama_wait[tcnt] = 0;
			app.tama_life_cnt[tcnt] = 0;						// パラメータ付き残像用
			app.tama_make_chr[tcnt] = 0;					// 生成キャラ
			app.tama_alpha[tcnt] = app.tama_zoom[tcnt] = 100;				// 透明度
			app.tama_search_wait[tcnt] = 0;					// 索敵待ち時間
			app.tama_search_dis[tcnt] = 0;
			app.tama_data[tcnt] = 0;						// 飛び道具用データ
		}

		return tcnt;
	}

	//-------------------------------------------------------------------------------------------------
	int time_tama_make( GameLib app, short posX, short posY, short sizX, short sizY, short str, short tim, int flg ) {

		int idx;

		idx = tama_make( app );
		if( idx != -1 ) {
			// Positions are stored times 0x20, e.g. posX 90 becomes 2880.
			app.tama_x[idx] = posX*0x20;
			app.tama_y[idx] = posY*0x20;
			app.tama_size_x[idx] = sizX;
			app.tama_size_y[idx] = sizY;
			app.tama_str[idx] = str;
			// Height comes from the low 4 bits of the map cell under the point; posX 130 and posY
			// 70 read cell [2][1].
			app.tama_height[idx] = (sbyte)(app.map_dat_height[ posX/60 ][ posY/60 ]&0xf);
			app.tama_spd[idx] = app.tama_spd_x[idx] = app.tama_spd_y[idx] = 0;
			app.tama_tim[idx] = tim;//移動時間用
			// OR keeps the in-use bit set by tama_make while adding the caller's flags.
			app.tama_flg[idx] |= flg | 0x0010/* マップ上の弾によるフィールド用 */ | 0x0002/* 当たり判定用グループ */ | 0x0020/*マップのヒットが無視できるように*/;
			// Starts at 1 here, where tama_make starts it at 0.
			app.tama_near_search_cnt[idx] = 1;
			app.tama_near_search_deg[idx] = -1;
		}

		return idx;
	}

//#################################################################################################
// 描画
//#################################################################################################

	//-------------------------------------------------------------------------------------------------
	void draw_chr( GameLib app, int idx, int x, int y, int pat, int pri ) {
		// Full opacity and 100 percent zoom.
		draw_chr_sub( app, idx, x, y, pat, pri, 100, 100 );
	}

	//-------------------------------------------------------------------------------------------------
	void draw_chr_center( GameLib app, int idx, int x, int y, int pat, int pri, int alpha, int zoom ) {

		int	width;
		int	height;
		int	ptn;

		// chr_ptn holds four entries per pattern: source x, source y, width and height in half
		// units, doubled here. A width entry of 20 is 40 pixels, so x moves left by 20 to center
		// the sprite.
		ptn = pat * 4;
		width = ( chr_ptn[ptn+2] & 0xff )*2;
		height = ( chr_ptn[ptn+3] & 0xff )*2;
		x -= width / 2;
		y -= height / 2;

		draw_chr_sub_sub( app, idx, x, y, pat, pri, alpha, zoom, zoom, 0 );
	}

	//-------------------------------------------------------------------------------------------------
	void draw_chr_sub( GameLib app, int idx, int x, int y, int pat, int pri, int alpha, int zoom ) {
		draw_chr_sub_sub( app, idx, x, y, pat, pri, alpha, zoom, zoom, 0 );
	}

	//-------------------------------------------------------------------------------------------------
	void draw_chr_sub_sub( GameLib app, int idx, int x, int y, int pat, int pri, int alpha, int zoomX, int zoomY, int zoomFlg ) {

		int	width;
		int	height;
		int	strpWidth;
		int	strpHeight;
		int	limHei;
		int	ofsX = app.chr_disp_off_x;
		int	ofsY = app.chr_disp_off_y;

		limHei = app.draw_chr_line;

		// Below -10000 means -1; 0 means use y as the sort key; positive values are moved up by
		// 0x2400; -10000 to -1 pass through unchanged.
		if( pri < -10000 ) {
			pri = -1;
		} else if( pri >= 0 ) {
			if( pri == 0 ) {
				pri = y;
			} else {
				pri += 0x2400;
			}
		}
		pat *= 4;
		width = chr_ptn[pat+2]*2;
		strpWidth = 0;
		// A nonzero zoomFlg skips all clipping and the zoom shift below.
		if( zoomFlg == 0 ) {
			// Right-edge clip: x 1000, width 100 and a screen width of 1050 leave a width of 50.
			if( x + width > app.scr_put_dot_size_x ) {
				width = app.scr_put_dot_size_x - x;
				if( width <= 0 ) {
					return;
				}
			} else if( x + width <= 0 ) {
				return;
			}
			strpWidth = 0;
			// Left-edge clip: x -30 gives strpWidth 30, so the source rectangle starts 30 pixels
			// in and drawing starts at 0.
			if( x < 0 ) {
				strpWidth = 0 - x;
				x = 0;
			}
		}
		height = chr_ptn[pat+3]*2;
		strpHeight = 0;
		if( zoomFlg == 0 ) {
			// The bottom clip uses draw_chr_line, not the screen height.
			if( y + height > limHei ) {
				height = limHei - y;
				if( height <= 0 ) {
					return;
				}
			} else if( y + height <= 0 ) {
				return;
			}
			strpHeight = 0;
			if( y < 0 ) {
				strpHeight = 0 - y;
				y = 0;
			}
		}
		// The screen offset is added after clipping, so clipping is done in unshifted coordinates.
		x += app.scr_ofs_x;
		y += app.scr_ofs_y;
		if( zoomX < 100 || zoomY < 100 ) {
			if( zoomX < 1 || zoomY < 1 ) {
				return;
			}
			if( zoomFlg == 0 ) {
				// A shrunken sprite stays centered horizontally and keeps its bottom edge: width
				// 100 at zoom 50 moves x by 25, and height 80 moves y by 40.
				x += (int)( width / 2 - ( width / 2 - strpWidth ) * zoomX / 100 );
				y += (int)( height - ( height - strpHeight ) * zoomY / 100 );
			}
		}
		// Draws only when more than one pixel is left in each direction and the image index is
		// loaded.
		if( ( strpWidth >= 0 && strpHeight >= 0 ) && ( height-strpHeight > 1 && width-strpWidth > 1 ) ) {
			if( idx != -1 ) {
				if( shared_data.all_img[idx] != -1 ) {
					// Source coordinates and sizes are halved back to chr_ptn units, chr_disp_off
					// is added before halving, and zoom is doubled for the request.
					SprReqSub( shared_data.all_img[idx], x, y, ( chr_ptn[pat+0]*2+strpWidth + ofsX ) / 2, ( chr_ptn[pat+1]*2+strpHeight + ofsY ) / 2, ( width-strpWidth ) / 2, ( height-strpHeight ) / 2, 0, 0, zoomX*2, zoomY*2, 0, pri, 0, alpha, 100 );
				}
			}
		}
	}

	//-------------------------------------------------------------------------------------------------
	void draw_chr_cut( GameLib app, int idx, int x, int y, int sx, int sy, int sizX, int sizY, int ofsx, int ofsy, int pri, int alpha, int zoom ) {

		int	width;
		int	height;
		int	strpWidth;
		int	strpHeight;
		int	limHei;

		// The anchor offset is subtracted first, so all clipping is done on the sprite's top-left
		// corner.
		x -= ofsx;
		y -= ofsy;
		limHei = app.draw_chr_line;

		// Here only -1 passes through unchanged; other negatives above -10000 also get 0x2400
		// added.
		if( pri < -10000 ) {
			pri = -1;
		} else if( pri != -1 ) {
			if( pri == 0 ) {
				pri = y;
			} else {
				pri += 0x2400;
			}
		}

		if( x + sizX > app.scr_put_dot_size_x ) {
			sizX = app.scr_put_dot_size_x - x;
			if( sizX <= 0 ) {
				return;
			}
		} else if( x + sizX <= 0 ) {
			return;
		}

		strpWidth = 0;
		if( x < 0 ) {
			strpWidth = 0 - x;
			x = 0;
		}

		if( y + sizY > limHei ) {
			sizY = limHei - y;
			if( sizY <= 0 ) {
				return;
			}
		} else if( y + sizY <= 0 ) {
			return;
		}

		strpHeight = 0;
		if( y < 0 ) {
			strpHeight = 0 - y;
			y = 0;
		}

		x += app.scr_ofs_x;
		y += app.scr_ofs_y;
		// Same shrink placement as draw_chr_sub_sub, but always applied because this routine has
		// no zoomFlg.
		if( zoom < 100 ) {
			if( zoom < 1 ) {
				return;
			}
			x += (int)( sizX / 2 - ( sizX / 2 - strpWidth ) * zoom / 100 );
			y += (int)( sizY - ( sizY - strpHeight ) * zoom / 100 );
		}

		if( ( strpWidth >= 0 && strpHeight >= 0 ) && ( sizY-strpHeight > 1 && sizX-strpWidth > 1 ) ) {
			if( idx != -1 ) {
				if( shared_data.all_img[idx] != -1 ) {
					SprReq( shared_data.all_img[idx], x, y, ( sx+strpWidth ) / 2, ( sy+strpHeight ) / 2, ( sizX-strpWidth ) / 2, ( sizY-strpHeight ) / 2, 0, 0, zoom*2, zoom*2, 0, pri, 0 );
				}
			}
		}
	}

	//-------------------------------------------------------------------------------------------------
	bool obj_draw_chk( GameLib app, int num ) {
		// Hides the acting character unless ply_act_flg is 4 or 11, and hides every character
		// except 1 while effect 3 or 4 is running.
		if( ( num == app.ply_act_num && app.ply_act_flg != 4 && app.ply_act_flg != 11 ) || ( app.ply_efe_cnt >= 0 && num != 1
				&& ( app.ply_efe_num == 3 || app.ply_efe_num == 4 ) ) ) {
			return( false );
		}
		return( true );
	}

	//-------------------------------------------------------------------------------------------------
	int ply_disp_chk( GameLib app, int num )
	{
		// Returns 1 only when bit 0 of gchr_flg is set and the character type is 1.
		if( ( app.gchr_flg[num] & 1 ) == 0 || app.gchr_char_type[num] != 1 ) {
			return( -1 );
		}
		return( 1 );
	}


	//-------------------------------------------------------------------------------------------------
	void gctrl_char_disp( GameLib app, int mode ) {

		int			num;
		int			px, py;
		int				uv;

		if( mode == 0 ) {			// 左右スクロール値以外を使う
			// Resets the overlay list at the start of each mode 0 pass; a later non-zero mode call
			// draws what was collected.
			app.gchr_up_disp_cnt = 0;

			// Walks from the highest index down to 0, skipping the sub character and the player
			// while ply_efe_num is 3 or more.
			for( num = app.eveChrCnt - 1 ; num >= 0 ; num-- ) {
				if( ( num == app.plyIdx && app.ply_efe_num >= 3 ) || num == app.ply_sub_num ) {
				} else {
					// The NPC and the sub character are drawn just before the player, not at their
					// own indices.
					if( ( ply_npc_chk( app ) == 0 || ply_npc_get( app ) != num ) && obj_draw_chk( app, num ) ) {
						if( num == app.plyIdx && ply_npc_chk( app ) != 0 ) {
							gctrl_gchr_disp( app, ply_npc_get( app ) );
						}
						if( num == app.plyIdx && gchr_chk_life( app, app.ply_sub_num ) ) {
							gctrl_gchr_disp( app, app.ply_sub_num );
						}
						if( gchr_chk_life( app, num ) ) {
							gctrl_gchr_disp( app, num );
						}
					}
				}
			}

	// Each group is sorted and sent on its own, so sprites are ordered within a group and the
	// groups keep a fixed order.
	SprReqSort(0, shared_data.spr_req_cnt);
	SprReqTrans(0, shared_data.spr_req_cnt, 1);

			// Effects 3 and 4 end the pass here, before damage marks, items and the final flush.
			if( app.ply_efe_cnt >= 0 ) {
				if( app.ply_efe_num == 3 || app.ply_efe_num == 4 ) {
					return;
				}
			}

			// The acting character, hidden by obj_draw_chk, is drawn in its own pass for flags 6
			// or 7 or when bit 2 or 3 of scr_hensu[1434] is set.
			if( app.ply_act_num > 0 ) {
				if( app.ply_act_flg == 7 || app.ply_act_flg == 6 || ( app.scr_hensu[1434] & 12 ) != 0 ) {
					gctrl_gchr_disp( app, app.ply_act_num );
				}
			}

	SprReqSort(0, shared_data.spr_req_cnt);
	SprReqTrans(0, shared_data.spr_req_cnt, 1);

			// brk_hit_atr chooses the pattern through dam_ptn_tbl; attribute 1 alternates between
			// two patterns with the counter's parity.
			for( int i=0 ; i<10 ; i++ ) {
				if( app.brk_hit_cnt[i] > 0 ) {
					uv = app.brk_hit_atr[i];
					int patDam = dam_ptn_tbl[uv];
					if( uv == 1 ) {
						patDam += app.brk_hit_cnt[i]&1;
					}

					// Aims at the center of the 60-pixel cell in screen coordinates, then
					// subtracts the table's center offset.
					px = app.brk_chr_x[i] + ( 60 >> 1 ) - app.scr_x;
					py = app.brk_chr_y[i] + ( 60 >> 1 ) - app.scr_y;

					if( patDam == 396 ) {		// 牛さん
						px -= dam_cen_tbl[5][0];
						py -= dam_cen_tbl[5][1];
					} else {
						px -= dam_cen_tbl[app.gchr_dam_atb[i]][0];
						py -= dam_cen_tbl[app.gchr_dam_atb[i]][1];
					}
					draw_chr( app, 33, px, py, patDam, py );
					// The counter counts down only while no menu or magic selection is open, so
					// the mark stays up during them.
					if( app.scr_flg[KEY_DIR_24] == 0 || app.scr_flg[1653] != 0 ) {		// chip_check:2P_draw_off==true（他のプレイヤーのダメージ効果演出非表示）/==false（他のプレイヤーのダメージ効果演出表示）
						if( app.mnuFlg == 0 && app.magSelFlg == 0 ) {
    	 				app.brk_hit_cnt[i]--;
						}
					}
				}
			}

	SprReqSort(0, shared_data.spr_req_cnt);
	SprReqTrans(0, shared_data.spr_req_cnt, 1);

			for( num = 0 ; num < 8 ; num++ ) {
				if( app.itemDspCnt[num] != 0 ) {
					// Positions are stored times 16; counts above KEY_DIR_28 draw every frame,
					// smaller ones only on even counts, which makes the item blink.
					if( app.itemDspCnt[num] > KEY_DIR_28 || ( app.itemDspCnt[num] & 1 )==0 ) {
						short nb = app.itemDspEfe[num];
						draw_chr( app, 33, app.itemDspPosX[num] / ( 1 << 4 ) - app.scr_x, app.itemDspPosY[num] / ( 1 << 4 ) - app.scr_y, nb, ( app.itemDspPosY[num] / ( 1 << 4 ) ) - app.scr_y );
					}
				}
			}

		}

		// Final flush, run in both modes.
		SprReqSort(0, shared_data.spr_req_cnt);
		SprReqTrans(0, shared_data.spr_req_cnt, 1);

		if( mode != 0 ) {			// 左右スクロール値を使う
			// Replays up to gchr_up_disp_cnt overlay entries, then draws bos_war_item_ckpt_draw on
			// top.
			for( int i=0 ; i<app.gchr_up_disp_cnt ; i++ ) {
				draw_chr_sub( app, app.gchr_up_disp_img[i], app.gchr_up_disp_x[i], app.gchr_up_disp_y[i], app.gchr_up_disp_pat[i], app.gchr_up_disp_pri[i], app.gchr_up_disp_alp[i], app.gchr_up_disp_zom[i] );
			}

			bos_war_item_ckpt_draw( app );
		}

	}

	//-------------------------------------------------------------------------------------------------
	int monster_shadow_disp_chk( GameLib app, int num ) {

		int			sts;
		int			ret = 1;

		// The low 16 bits of gchr_stat_idx select the monster status, and bit 1 of its field 13
		// turns the shadow off.
		sts = app.gchr_stat_idx[num] & 0xffff;
		if( ( monster_status_get( app, sts, 13 ) & 2 ) != 0 ) {	// 海上の場所では影を表示しない
			ret = 0;
		}
		return( ret );
	}

	//-------------------------------------------------------------------------------------------------
	bool chk_scr_area( GameLib app, int num, int x, int y, int ofs, int mod ) {

		int		siz;
		int		siz2;

		if( mod == 0 ) {
			// Always in view: characters 0 and 1 while scr_flg[KEY_DIR_3] is set, the acting
			// character, and any character with gchr_flg bit 0x2000.
			if( ( ( num < 2 ) && ( app.scr_flg[KEY_DIR_3] != 0 ) ) || ( ( app.ply_act_num == num ) || ( ( app.gchr_flg[num]&0x2000 ) != 0 ) ) ) {
				return( true );
			}
			siz = app.gchr_atr_size_x[num];
			siz2 = app.gchr_atr_size_y[num];
			// A size of 0 or less falls back to one 60 by 60 cell.
			if( siz <= 0 ) {
				siz = siz2 = 60;
			}
		} else {
			siz = app.tama_size_x[num];
			siz2 = app.tama_size_y[num];
		}

		// Checks views 0 through scr_hensu[290] inclusive; a box counts as in view if it overlaps
		// a view grown by ofs on every side and by another 60 on the left and top.
		for( int i=0 ; i<=app.scr_hensu[290] ; i++ ) {
			if( x+siz > app.v2_scr_x[i]-ofs-60 && x < app.v2_scr_x[i]+ofs+app.v2_scr_put_dot_size_x[i] && y+siz2 > app.v2_scr_y[i]-ofs-60 && y < app.v2_scr_y[i]+ofs+app.v2_scr_put_dot_size_y[i] ) {
				return( true );
			}
		}

		return( false );
	}

	//-------------------------------------------------------------------------------------------------
	void gchr_up_disp( GameLib app, int img, int x, int y, int pat, int pri, int alp, int zom ) {

		int	idx;

		idx = app.gchr_up_disp_cnt;
		// Holds at most 8 entries; further calls in the same pass are dropped.
		if( idx >= 0 && idx < 8 ) {
			app.gchr_up_disp_img[idx] = (short)img;		// 使用画像
			app.gchr_up_disp_pat[idx] = (short)pat;		// パターンの番号
			app.gchr_up_disp_x[idx] = (short)x;			// 表示位置
			app.gchr_up_disp_y[idx] = (short)y;
			app.gchr_up_disp_pri[idx] = (short)pri;		// パターンの優先順位
			app.gchr_up_disp_alp[idx] = (short)alp;		// 不透明度
			app.gchr_up_disp_zom[idx] = (short)zom;		// 表示倍率
			app.gchr_up_disp_cnt++;
		}
	}
}
