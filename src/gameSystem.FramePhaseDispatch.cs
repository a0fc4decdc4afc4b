public partial class gameSystem {
	/// <summary>
	/// Runs one frame of the program. It first handles early exits: the first-call init, a blackout
	/// countdown, the center control hook, an open dialog and the resource-loading sequence.
	/// Otherwise it advances the frame timers and dispatches on app.gamPha; most cases set the next
	/// phase and often continue into it with goto. After the switch it refreshes the soft-key
	/// labels. Any early return also skips that label refresh and the check at the end.
	/// </summary>
	private void paint_sub(GameLib app) {
		// msg_show_flg counts down by one per frame. Once it reaches zero, msg_skip_wait is reset
		// to 5 on every later frame.
		if (msg_show_flg > 0) {
			msg_show_flg--;
		} else {
			msg_skip_wait = 5;
		}
		// The very first call only sets init_flg and returns, so no input, drawing or phase work
		// happens until the second frame.
		if (app.init_flg == 0) {
			app.init_flg = 1;
			return;
		}
		
		// While back_draw_cnt is positive, the frame only clears the 960x640 area to black and
		// counts down. For example, a value of 3 blanks three frames before normal processing
		// resumes.
		if (back_draw_cnt > 0) {
			__setColor(app, 0);
			_fillRect(0, 0, 960, 640);
			back_draw_cnt--;
			return;
		}
		
		//センター部分での制御が必要
		if (game_center_ctrl (app) != 0) {
			return;
		}
		
		setFont(0, KEY_DIR_12);
		
		// Input is processed before any dialog or phase logic, so joyTrg and joyCnt reflect this
		// frame for every branch below.
		key_proc(app);
		
		//端末のアイテムを読み込んでデータにする
		if (app.keep_data_chk_start != 0) {
			chr_soubi_keep(app);
		}
		
		zoom_normal_flg = 0;
		
		int cnt1;
		
		// While a dialog is open it is redrawn, and the rest of the frame is skipped by the return
		// at the end of this block. Only a trigger bit within mask 9216 closes it.
		if (app.dialogFlg != 0) {
			dialog(app, "rewrite");
			if ((app.joyTrg & 9216L) != 0) {
				// Closing in phase KEY_DIR_1 or 10 also sets not_flip_cnt to 2. Closing in any
				// phase clears the dialog texts and requests a map redraw.
				if (app.gamPha == KEY_DIR_1 || app.gamPha == 10) {
					app.not_flip_cnt = 2;
				}
				app.diaSubStr = "";
				for (cnt1=0;cnt1<2;cnt1++) {
					app.dia_sub_str[cnt1] = "";
				}
				app.dia_sub_str_col_num = 0;
				app.map_rewrite_flg = 1;
				app.dialogFlg = 0;
				app.dialog_disp_flg = 0;
				app.joy_wait = 5;
				// Bit 524288 of mnuFlg selects how soft keys are restored. With the bit set, the
				// second label is forced to KEY_DIR_9 and a selection over player_max entries is
				// reinitialized. Otherwise both previous labels come back.
				if ((app.mnuFlg & 524288) != 0) {
					app.sftKeyChg = app.sftKeyNum;
					app.sftKeyNum = 0;
					app.sftKeyChg2 = KEY_DIR_9;
					app.sftKeyNum2 = KEY_DIR_9;
					sel_ctrl_init(app, 2, app.selUse, app.player_max);
					drag_ctrl_wait_set(0, 5);
				} else {
					app.sftKeyChg = app.sftKeyNum;
					app.sftKeyNum = 0;
					app.sftKeyChg2 = app.sftKeyNum2;
					app.sftKeyNum2 = 0;
					drag_ctrl_wait_set(0, 5);
					// A pending item or skill use is confirmed when the dialog closes. Modes 1, 2
					// and 7 need the item to still be held. Modes 5 and 6 need the character's
					// value in scr_hensu[410 + use_item_chr] to be at least the cost returned by
					// ace_shouhi_sp_get.
					if (app.item_use_mode != 0) {
						snd_req_sub(app, KEY_DIR_4, 1);
						int useOk=0;
						if (app.item_use_mode == 1 || app.item_use_mode==2 || app.item_use_mode == 7) {
							if (get_have_item_num(app, app.use_item_num, 0) != 0) {
								useOk=1;
								// Modes 2 and 6 get a 2-entry target selection. The others get
								// player_max entries, or player_max + 1 when player_max is at most
								// 2; for example, 2 players give 3 entries.
								if (app.item_use_mode == 2) {
									sel_ctrl_init(app, 1, app.selUse, 2);
								} else {
									if (app.player_max <= 2) {
										sel_ctrl_init(app, 1, app.selUse, app.player_max + 1);
									} else {
										sel_ctrl_init(app, 1, app.selUse, app.player_max);
									}
								}
							}
						} else if (app.item_use_mode == 5 || app.item_use_mode == 6) {
							if (app.scr_hensu[410 + app.use_item_chr] >= ace_shouhi_sp_get(app,btl_narabi_idx_get(app,app.use_item_chr),skill_data_tbl[app.use_item_num][0], app.use_item_num)) {
								useOk=1;
								if (app.item_use_mode == 6) {
									sel_ctrl_init(app, 1, app.selUse, 2);
								} else {
									if (app.player_max <= 2) {
										sel_ctrl_init(app, 1, app.selUse, app.player_max + 1);
									} else {
										sel_ctrl_init(app, 1, app.selUse, app.player_max);
									}
								}
							}
						}
						// Any other mode, or a failed check, cancels the use. mnuFlg &= -8321
						// clears bits 8192 and 128, and both use indices go to -1.
						if (useOk == 0) {
							app.mnuFlg &= -8321;
							app.use_item_num=-1;
							app.use_item_chr=-1;
							app.item_use_mode=0;
							// With no items left in the list, the system menu cursor selSys is
							// reset to 0.
							if (app.have_item_list_max <= 0) {
								app.selSys = 0;
							}
							app.sub_cock_draw_cancel_flg = 0;
						}
					}
				}
			}
			return;
		}
		// Resource loading: each frame runs the step stored in get_res_mode_tbl[get_res_mode -
		// 1][get_res_mode_idx] and then advances the index. Steps 1, 2, 3, 7 and 9 set the gauge
		// to 0, 90, 180, 270 and 360.
		if (app.get_res_mode != 0) {
			shared_data.sys_window_flg = KEY_DIR_20;
			// Rows are indexed by mode minus one, so get_res_mode 1 reads row 0 and a mode of 0
			// never reaches here.
			int typ = get_res_mode_tbl[app.get_res_mode-1][app.get_res_mode_idx];
			switch(typ) {
			case 5:
				break;
			case 6:
				break;
			case 1:
				// Step 1 copies sysTim into curTim, so the loading animation counts on from the
				// current frame time.
				app.curTim = app.sysTim;
				app.draw_gage_len = 0;
				break;
			case 2:
				app.draw_gage_len = 90;
				break;
			case 3:
				// Step 3 needs 409600 bytes free. Otherwise err_code 2 is set and the frame
				// returns before the index advances, so the same step runs again next frame.
				if (check_free_size(app, 409600) == 0) {
					shared_data.err_code = 2;						// ストレージの容量がありません。
					return;
				}
				char_font_set(app, 1);			// バトル文字中
				char_font_set(app, 2);			// マップ文字中
				app.datIni = 1;
				app.draw_gage_len = 180;
				break;
			case 7:
				app.draw_gage_len = 270;
				break;
			case 9:
				app.draw_gage_len = 360;
				break;
			case 8:
				// While coroutine_pha is 1, step 8 decrements the index and the increment below
				// cancels it. The sequence therefore waits on this step until the coroutine phase
				// changes.
				if (coroutine_pha == 1) {
					app.get_res_mode_idx--;
				}
				break;
			case 10:
				break;
			}
			// Step 4 marks the end of a row; the index is never advanced past it.
			if (get_res_mode_tbl[app.get_res_mode-1][app.get_res_mode_idx] != 4) {
				app.get_res_mode_idx++;
			}
			// Mode 1 draws nothing here. Other modes clear the screen (white when scr_flg[101] is
			// 2, otherwise black) and draw the now-loading indicator only when scr_flg[101] is 0.
			if (app.get_res_mode != 1) {
				if (app.scr_flg[101] == 2) {
					__setColor(app, 0xffffff);
				} else {
					__setColor(app, 0);
				}
				_fillRect(0, 0, 960, 640);
				if (app.scr_flg[101] == 0) {
					draw_now_loading(app, app.curTim,
					                 icade_col_par_get_sub(1,app.curTim));
				}
			}
			// Loading ends only when step 4 is reached and sysTim and curTim agree modulo 8.
			// Because sysTim is frozen in this branch, this waits up to 7 extra frames; for
			// example, sysTim 3 and curTim 8 need 3 more frames. On exit, bit 32 of sys_window_flg
			// is cleared and sysTim continues from curTim.
			if (get_res_mode_tbl[app.get_res_mode-1][app.get_res_mode_idx] == 4 && app.sysTim%8==app.curTim%8) {
				app.get_res_mode = 0;
				app.get_res_mode_idx = 0;
				shared_data.sys_window_flg &= -33;
				app.sysTim = app.curTim;
			}
			// curTim is the frame counter while loading; sysTim is only advanced on the normal
			// path below.
			app.curTim = app.curTim + 1;
			return;
		}
		// On normal frames curTim cycles 0 to 2, changing every 2 frames, and curTim2 does the
		// same every 4 frames. For example, sysTim 7 gives curTim 7/2%3 = 0 and curTim2 7/4%3 = 1.
		app.sysTim = app.sysTim+1;
		app.curTim = app.sysTim/2%3;
		app.curTim2 = app.sysTim/4%3;
		app.key_pad_chg_draw = 0;
		// While pad_chg_wait counts down, touch positions and the player's next-move target are
		// cleared every frame.
		if (app.pad_chg_wait != 0) {
			touch_pos_clr();
			ply_next_pos_init(app);
			app.pad_chg_wait--;
		}
		switch(app.gamPha) {
		// Phase 0 is the boot sequence, stepped by gamMod: 0 checks storage, 20 opens the record
		// store, 3 reads the save header, 1 marks the first run, and 2 leaves for phase 78 or 60.
		// Each step runs on its own frame.
		case 0:
			_setSoftLabel(app, 0, "");
			app.sftKeyChg = -1; app.sftKeyNum = 0;
			_setSoftLabel(app, 1, "");
			app.sftKeyChg2 = -1; app.sftKeyNum2 = 0;
			__setColor(app, 0);
			_fillRect(0, 0, 960, 640);
			__setColor(app, 0xffffff);
			switch(app.gamMod) {
			case 0:
				shared_data.sys_window_flg = (1 << 1);		// ストレージの容量確認中
				// err_code 1 is set only when no earlier error exists and file_free_size returns
				// 0. The return leaves gamMod at 0, so the check repeats next frame.
				if (shared_data.err_code == 0 && file_free_size(app) == 0) {
					shared_data.err_code = 1;					// ストレージの容量がありません。
					return;
				}
				app.gamMod = KEY_DIR_8;
				break;
			case 20:
				_initRecordStore(app);
				// If _initRecordStore leaves an error, gamMod stays at 20 and the frame returns.
				if (shared_data.err_code != 0) {
					return;
				}
				app.gamMod = 3;
				break;
			case 3:
				// Only the header is read into any_buff first. A forced init, or a zero first
				// byte, zeroes 2000 scr_flg entries, 3000 scr_hensu entries, 4 blocks of 105
				// tmp_hensu entries and all of kakin_hensu.
				data_idx_load(app, app.any_buff, 0, app.sys_save.Length);
				if (app.gamIniFlg || app.any_buff[0] == 0) {
					app.gamIniFlg = false;
					int num;
					for(num=0;num<2000;num++) {
						app.scr_flg[num] = 0;
					}
					for(num=0;num<3000;num++) {
						app.scr_hensu[num] = 0;
					}
					for (cnt1=0;cnt1<4;cnt1++) {
						for (num=0;num<105;num++) {
							app.tmp_hensu[cnt1*105+num] = 0;
						}
					}
					for (cnt1=0;cnt1<app.kakin_hensu.Length;cnt1++) {
						app.kakin_hensu[cnt1] = 0;
					}
					app.gamMod = 1;
					snd_vol_chg(app);
				} else {
					// Otherwise the full system save is loaded. Two 16-bit values for key_pos_chg
					// are assembled low byte first from bytes 200/201 and 202/203; for example,
					// 0x34 at 200 and 0x12 at 201 give 0x1234.
					data_idx_load(app, app.sys_save, 0, app.sys_save.Length);
					snd_vol_chg(app);
					key_pos_chg(((app.sys_save[201]&0xff)<<8) | (app.sys_save[200]&0xff), ((app.sys_save[203]&0xff)<<8) | (app.sys_save[202]&0xff));
					// A zero sys_save[0] routes through step 1, which stores 1 and saves, so that
					// write happens only on the first run.
					if (app.sys_save[0] == 0) {
						app.gamMod = 1;
					} else {
						app.gamMod = 2;
					}
				}
				app.gage_disp_flg = 1;
				break;
			case 1:
				if (app.sys_save[0] != 1) {
					app.sys_save[0] = 1;
					data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
				}
				app.gamMod = 2;
				break;
			case 2:
				// Step 2 starts resource mode 1 and picks the phase: 78 while
				// sys_save[KEY_DIR_MOVE] is 0, otherwise 60. Phase 111 sets that byte to 1 before
				// going on to 60, so later starts skip 78.
				app.get_res_mode = 1;
				app.get_res_mode_idx = 0;
				app.draw_gage_len = 0;
				if (app.sys_save[KEY_DIR_MOVE] == 0) {
					app.gamPha = 78;
				} else {
					app.gamPha = 60;
				}
				app.gage_disp_flg = 0;
				app.fade_cnt = -1;
				shared_data.key_spr_not_draw = 1;
				analytics_setting(app);
				if (icade_btn_data_init_chk()) {
					icade_btn_data_init();
				}
				icade_joy_data_work_set();
				// icade_active follows the stored setting in sys_save[101]; the controller cursor
				// is then reset.
				if (app.sys_save[101] != 0) {
					icade_active = true;
				} else {
					icade_active = false;
				}
				icade_key_csr_init();
				break;
			}
			break;
		// Phase 78 is a one-frame setup that continues into 79 in the same frame.
		case 78:
			_setSoftLabel(app, 0, "");
			app.sftKeyChg = -1; app.sftKeyNum = 0;
			// time_f records the entry time in seconds, so phase 79 can ignore input for 3
			// seconds.
			app.time_f = UnityEngine.Time.time;
			app.gamPha = 79;
			app.genCnt = 0;
			app.gamIniFlg2 = false;
			goto case 79;
		case 79:
			cnt1 = KEY_DIR_ANA_ALL;
			int sx = 160;
			fillRectGradationRGB(cnt1, sx, 860, 160, 0xff0000, 0x000000, 100, 100, 0);
			fillRectGradationRGB(cnt1, sx+160, 860, 160, 0x000000, 0xff0000, 100, 100, 0);
			window_draw(app, cnt1, sx, 860, 320, 8, 5, 100);
			__setColor(app, 0xffff00);
			setShadowColor(app, 0);
			if (japan) {
				drawString_sub(app, shokai_msg_str[0], 480, 186, 9);
			} else {
				drawString_sub(app, e_shokai_msg_str[0], 480, 186, 9);
			}
			int n;
			if (japan) {
				n = shokai_msg_str.Length;
			} else {
				n = e_shokai_msg_str.Length;
			}
			// Line nn is drawn at y 154 + nn*KEY_DIR_24, so index 1 sits one row below the
			// heading.
			for (int nn=1;nn<n;nn++) {
				__setColor(app, 0x00ffffff);
				if (nn >= 10) {
					__setColor(app, 0x00ff0000);
				}
				if (japan) {
					drawString_sub(app, shokai_msg_str[nn], 480, 154+nn*KEY_DIR_24, 9);
				} else {
					drawString_sub(app, e_shokai_msg_str[nn], 480, 154+nn*KEY_DIR_24, 9);
				}
			}
			// After 3 seconds, a trigger in mask 5120 starts a 5-frame fade. genCnt runs 5 down to
			// 1 with alpha 0, 51, 102, 153, 204, and phase 110 is set when it reaches 0.
			if (UnityEngine.Time.time - app.time_f >= 3) {
				if (app.genCnt == 0) {
					sys_key_req(KEY_DIR_0,-screen_ofx,-screen_ofy,screen_width,screen_height,1,2);
					draw_ptn(app, 94, 850, 400+app.sysTim / 4 % 5);
					if ((app.joyTrg & 5120L) != 0) {
						app.genCnt = 5;
					}
				} else {
					fillRectRGB(0, 0, 960, 640, 0x00000000 | (((255*(5-app.genCnt)/5)&0xff) << KEY_DIR_12), 0, 1);
					app.genCnt--;
					if (app.genCnt == 0) {
						app.gamPha = 110;
					}
				}
			}
			break;
		// Phase 110 sets up a two-choice question. genFlg 1 with genCnt 5 makes phase 111 open
		// with a fade-in.
		case 110:
			_setSoftLabel(app, 0, "");
			app.sftKeyChg = -1; app.sftKeyNum = 0;
			app.gamPha = 111;
			app.genFlg = 1;
			app.genCnt = 5;
			app.selAsk = 0;
			sel_ctrl_init(app, 0, app.selAsk, 2);
			goto case 111;
		// Phase 111 runs a consent screen whose sub-state is genFlg. 1 fades in, 2 accepts only
		// direct picks, 0 allows normal cursor control, and 3 or more marks a confirmed choice
		// that waits until KEY_DIR_4. After that, genFlg 0 with genCnt still 5 runs the closing
		// fade to phase 60.
		case 111:
			bool jkey = false;
			long kv = 0;
			cnt1 = -screen_ofx;
			sx = 0;
			int vx = screen_width;
			int vy = 640;
			fillRectGradationRGB(cnt1,sx,vx,vy/2,
			                      0xff0000,0x000000,100,100,0);
			fillRectGradationRGB(cnt1,sx+(vy/2),vx,vy/2,
			                      0x000000,0xff0000,100,100,0);
			window_draw(app, cnt1,sx,vx,vy,8,5,100);
			cnt1 = KEY_DIR_ANA_ALL;
			int yy = KEY_DIR_24;
			__setColor(app, 0xffffff);
			setShadowColor(app, 0);
			int mm;
			if (japan) {
				mm = analytics_qes_msg_str.Length;
			} else {
				mm = e_analytics_qes_msg_str.Length;
			}
			for (int nn=0;nn<mm;nn++) {
				if (japan) {
					drawString_sub(app, analytics_qes_msg_str[nn], 480, cnt1+nn*yy, 9);
				} else {
					drawString_sub(app, e_analytics_qes_msg_str[nn], 480, cnt1+nn*yy, 9);
				}
			}
			// The link sits on text row 5. Its tap area is the string width plus 10 on each side,
			// centered; for example, width 300 gives a 320-wide box at x 320. A 2-pixel underline
			// is drawn 4 pixels below the text.
			int dy = cnt1+5*yy;
			int adx = 10;
			int ady = 4;
			int len;
			if (japan) {
				len = get_str_width(analytics_privacy_url);
			} else {
				len = get_str_width(e_analytics_privacy_url);
			}
			vx = len + adx*2;
			vy = yy;
			sx = (960-vx)/2;
			int sy = dy - ady;
			sys_key_req(KEY_DIR_10, sx, sy, vx, vy, 1, 2);
			__setColor(app, 0xff | 0xff00);
			if (japan) {
				drawString_sub(app, analytics_privacy_url, 480, dy, 9);
			} else {
				drawString_sub(app, e_analytics_privacy_url, 480, dy, 9);
			}
			vx = len;
			vy = 2;
			ady = 4;
			sx = (960-vx)/2;
			sy = dy+str_getHeight()+ady;
			_fillRect(sx, sy, vx, vy);
			
			for (cnt1=0;cnt1<app.selMax;cnt1++) {
				n = 1;
				int sabun = 2;
				__setColor(app, 0xffffff);
				// Only the selected choice is highlighted, and only when genFlg is 0 or at least
				// 3. Bit 1048576 is added after confirmation.
				if (cnt1 == app.selAsk) {
					if (app.genFlg == 0 || app.genFlg >= 3) {
						n = 16385;
						if (app.genFlg >= 3) {
							n |= 1048576;
						}
						__setColor(app, 0xffff00);
						sabun = 0;
					}
				}
				// Button tap keys are bound only when genCnt is 0, so taps during fades have no
				// key value.
				if (app.genCnt == 0) {
					kv = KEY_DIR_0 + cnt1;
				}
				vx = 684;
				vy = 60;
				sx = (960-vx)/2;
				sy = 460+cnt1*(vy+KEY_DIR_8);
				draw_win_cur_area(app, sx, sy, vx, vy, n, sabun, kv);
				if (japan) {
					drawString_sub(app, analytics_qes_str[cnt1], sx+vx/2, sy+vy/2-10, 9);
				} else {
					drawString_sub(app, e_analytics_qes_str[cnt1], sx+vx/2, sy+vy/2-10, 9);
				}
			}
			if (app.genCnt == 0) {
				// Taps count only while no bit of 1225 is held. Tapping the current choice
				// confirms it. Tapping the other choice moves the cursor, and also confirms while
				// genFlg is 2.
				if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 12288L) != 0) {
					cnt1 = app.selAsk;
					app.selAsk = get_sc_key_idx(app.joyTrg & 12288L);
					if (cnt1 == app.selAsk) {
						jkey = true;
					} else {
						snd_req_sub(app, KEY_DIR_3, 1);
						sel_ctrl_init(app, 0, app.selAsk, app.selMax);
						if (app.genFlg == 2) {
							jkey = true;
						}
					}
				}
				if ((app.joyTrg & _KEY_DIR_SELECT) != 0 && app.genFlg == 0) {
					jkey = true;
				}
				if (jkey) {
					snd_req_sub(app, KEY_DIR_4, 1);
					// The first choice stores 0 and the second stores 1 in
					// sys_save[KEY_DIR_SHARP]. Setting KEY_DIR_MOVE makes boot skip this screen
					// next time. The save is written and analytics_setting is reapplied at once.
					if (app.selAsk == 0) {
						app.sys_save[KEY_DIR_SHARP] = 0;
					} else {
						app.sys_save[KEY_DIR_SHARP] = 1;
					}
					app.sys_save[KEY_DIR_MOVE] = 1;
					data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
					app.genCnt = 5;
					analytics_setting(app);
					app.genFlg = 3;
				} else if ((app.joyTrg & 4194304L) != 0) {
					if (japan) {
						UnityEngine.Application.OpenURL(analytics_privacy_url);
					} else {
						UnityEngine.Application.OpenURL(e_analytics_privacy_url);
					}
				} else if (app.genFlg == 2) {
					// In state 2, bit 1 picks the first choice and bit 8 the second, then state 0
					// takes over with the cursor placed there.
					if ((app.joyTrg & 1L) != 0) {
						app.selAsk = 0;
						app.genFlg = 0;
					} else if ((app.joyTrg & 8L) != 0) {
						app.selAsk = 1;
						app.genFlg = 0;
					}
					if (app.genFlg == 0) {
						snd_req_sub(app, KEY_DIR_3, 1);
						sel_ctrl_init(app, 0, app.selAsk, 2);
					}
				} else if (app.genFlg == 0) {
					app.selAsk = sel_ctrl(app);
				}
			} else if (app.genFlg == 1) {
				// The fade-in alpha falls from 255 at genCnt 5 to 51 at genCnt 1; at 0, state 2
				// begins.
				fillRectRGB(0, 0, 960, 640, 0x00000000 + ((255*app.genCnt/5)&0xff)*0x1000000, 0, 1);
				app.genCnt--;
				if (app.genCnt == 0) {
					app.genFlg = 2;
				}
			} else if (app.genFlg >= 3) {
				// genFlg rises once per frame after confirmation; when it reaches KEY_DIR_4 it
				// returns to 0, and the final fade below then runs.
				app.genFlg++;
				if (app.genFlg >= KEY_DIR_4) {
					app.genFlg = 0;
				}
			} else {
				// The closing fade mirrors 313: alpha grows by 51 per frame, and phase 60 follows
				// when genCnt reaches 0.
				fillRectRGB(0, 0, 960, 640, 0x00000000 + ((255*(5-app.genCnt)/5)&0xff)*0x1000000, 0, 1);
				app.genCnt--;
				if (app.genCnt == 0) {
					app.gamPha = 60;
				}
			}
			break;
		// Phase 60 starts the data check and download flow. It initializes the native plugin, sets
		// dl_all_size to 130 for the size shown in the download notice, and uses -1 in
		// coroutine_make_flg_req to mean no pending request.
		case 60:
			app.gamMod = KEY_DIR_10;
			app.gamPha = 61;
			Binding.exe_plugin_init();
			dl_fname = "data";
			dl_all_size = 130;
			app.fade_cnt = 0;
			coroutine_make_flg_req = -1;
			goto case 61;
		// Phase 61 clears the screen each frame and runs the gamMod sub-state. initDrwFlg decides
		// whether the start image and fade overlay are drawn after the switch.
		case 61:
			bool jkey2 = false;
			bool initDrwFlg = false;
			__setColor(app, 0);
			_fillRect(0, 0, 960, 640);
			switch(app.gamMod) {
			// State 33 is a 5-frame fade. It then goes to phase 2 when gamModNext is KEY_DIR_22,
			// otherwise to gamModNext. A queued coroutine request is moved into coroutine_make_flg
			// only at this point, so its work starts after the fade.
			case 33:
				initDrwFlg = true;
				app.fade_cnt++;
				if (app.fade_cnt >= 5) {
					if (app.gamModNext == KEY_DIR_22) {
						app.gamPha = 2;
					} else {
						app.gamMod = app.gamModNext;
						if (coroutine_make_flg_req >= 0) {
							coroutine_make_flg = coroutine_make_flg_req;
							coroutine_make_flg_req = -1;
						}
					}
					initDrwFlg = false;
				}
				break;
			// State 22 resets all download counters and the queue before moving on.
			case 22:
				initDrwFlg = true;
				data_download_idx = 0;
				data_download_max = 0;
				data_download_retry_cnt = 0;
				data_download_progress = 0;
				data_download_progress_add = 0;
				for (cnt1=0;cnt1<sub_download_file_tbl.Length;cnt1++) {
					data_download_tbl[cnt1] = 0;
				}
				app.gamMod = KEY_DIR_11;
				break;
			// State 23 finds where the data files exist. Bit 1 means under sdcard_path and bit 2
			// under mem_path, where a file counts if either its main name or its _hs.bin name
			// exists. Bits build up across files, and the scan stops once both are set.
			case 23:
				string fname;
				string fname2;
				initDrwFlg = true;
				int pos=0;
				for (cnt1=0;cnt1<sub_download_file_tbl.Length;cnt1++) {
					// Names are "data" plus a two-digit index; for example, index 3 gives
					// "data03.<ext>" and "data03_hs.bin".
					fname = "data" + string.Format("{0, 2:d2}",cnt1) + "." + download_file_ext_tbl[cnt1];
					fname2 = "data" + string.Format("{0, 2:d2}",cnt1) + "_hs.bin";
					// 外部データ
					if (sdcard_path != null) {
						if (System.IO.File.Exists(sdcard_path+fname) || System.IO.File.Exists(sdcard_path+fname2)) {
							pos |= 0x1;
						}
					}
					// 内部データ
					if (System.IO.File.Exists(mem_path+fname) || System.IO.File.Exists(mem_path+fname2)) {
						pos |= 0x2;
					}
					// Split parts are checked only for files with more than one part; part 1 of
					// file 3 is "X01data03.bin".
					if (sub_download_file_tbl[cnt1] > 1 && pos != 0x3) {
						for (n=0;n<sub_download_file_tbl[cnt1];n++) {
							fname = "X" + string.Format("{0, 2:d2}",n) + "data" + string.Format("{0, 2:d2}",cnt1) + ".bin";
							fname2 = "X" + string.Format("{0, 2:d2}",n) + "data" + string.Format("{0, 2:d2}",cnt1) + "_hs.bin";
							if (sdcard_path != null) {
								if (System.IO.File.Exists(sdcard_path+fname) || System.IO.File.Exists(sdcard_path+fname2)) {
									pos |= 0x1;
								}
							}
							if (System.IO.File.Exists(mem_path+fname) || System.IO.File.Exists(mem_path+fname2)) {
								pos |= 0x2;
							}
						}
					}
					if (pos == 0x3) {
						break;
					}
				}
				// If nothing is found, the user picks a download target: 3 choices, or 2 when the
				// card is unreadable. If one location is found, storage_mode follows it. If both
				// are found, the user is asked which copy to delete.
				if (pos != 0x3) {
					if (pos == 0) {
						app.gamModNext = KEY_DIR_14;
						app.gamMod = KEY_DIR_21;
						app.selAsk = 0;
						n = 3;
						// A readable card with no known path takes its path from Binding.
						if (!Binding.sdcard_read_chk()) {
							n = 2;
						} else if (sdcard_path == null) {
							sdcard_path = Binding.sdcard_path;
						}
						sel_ctrl_init(app, 0, app.selAsk, n);
					} else {
						if ((pos & 0x1) != 0) {
							storage_mode = 1;
						} else {
							storage_mode = 0;
						}
						// A value of 2 in these bits is written when a version check or download
						// completes (states 32 and 28), so later starts skip straight to
						// KEY_DIR_13.
						if (bdat_get(app, app.sys_save, KEY_DIR_21, 4) != 2) {
							app.gamModNext = KEY_DIR_20;
							app.gamMod = KEY_DIR_21;
							coroutine_make_flg_req = 4;
						} else {
							app.gamMod = KEY_DIR_13;
						}
					}
				} else {
					app.gamModNext = KEY_DIR_12;
					app.gamMod = KEY_DIR_21;
					app.selAsk = 0;
					sel_ctrl_init(app, 0, app.selAsk, 3);
				}
				break;
			// State 24 offers deletion of one copy. The last choice cancels and uses device
			// storage. Choice 0 deletes the device copy and uses the card; choice 1 deletes the
			// card copy and uses the device.
			case 24:
				string spath;
				__setColor(app, 0xffffff);
				if (japan) {
					drawStringCenter("外部データが本体と外部ストレージの両方に存在します。", 480, 100);
					drawStringCenter("容量削減のために、片方を削除することをおすすめします。", 480, 128);
					drawStringCenter("データが削除されるまで、時間がかかる場合があります。", 480, 156);
					drawStringCenter("キャンセル時は本体のデータを使用します。", 480, 184);
				} else {
					drawStringCenter("External data exists on both the mobile device and external storage.", 480, 100);
					drawStringCenter("It is recommended to delete one set of data to conserve space.", 480, 128);
					drawStringCenter("Canceling this action will use the data on the mobile device.", 480, 156);
					drawStringCenter(" ", 480, 184);
				}
				for (cnt1=0;cnt1<app.selMax;cnt1++) {
					n = KEY_DIR_20;
					sx = 1;
					__setColor(app, 0xffffff);
					if (cnt1 == app.selAsk) {
						n = 16448;
						__setColor(app, 0xffff00);
						setHutiColor(app, 0);
						sx |= 4;
					}
					draw_win_cur_area(app, 138, 238+cnt1*KEY_ALL_WORK_IDX, 684, 80, n, KEY_DIR_0+cnt1);
					if (japan) {
						drawString_sub(app, res_del_str[cnt1], 480, 266+cnt1*KEY_ALL_WORK_IDX, sx);
					} else {
						drawString_sub(app, e_res_del_str[cnt1], 480, 266+cnt1*KEY_ALL_WORK_IDX, sx);
					}
				}
				// Touch selection works as in phase 111 but with mask 28672: a second tap on the
				// same button confirms.
				if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 28672L) != 0) {
					cnt1 = app.selAsk;
					app.selAsk = get_sc_key_idx(app.joyTrg & 28672L);
					if (cnt1 == app.selAsk) {
						jkey2 = true;
					} else {
						snd_req_sub(app, KEY_DIR_3, 1);
						sel_ctrl_init(app, 0, app.selAsk, app.selMax);
					}
				}
				if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || jkey2) {
					if (app.selAsk == app.selMax - 1) {
						// キャンセル
						storage_mode = 0;
					} else {
						if (app.selAsk == 0) {
							storage_mode = 1;
							spath = mem_path;
						} else {
							storage_mode = 0;
							spath = sdcard_path;
						}
						for (cnt1=0;cnt1<sub_download_file_tbl.Length;cnt1++) {
							fname = "data" + string.Format("{0, 2:d2}",cnt1) + "." + download_file_ext_tbl[cnt1];
							fname2 = "data" + string.Format("{0, 2:d2}",cnt1) + "_hs.bin";
							// Each delete swallows its exception, so one failing delete does not
							// stop removal of the remaining files.
							try {
								System.IO.File.Delete(spath+fname);
							} catch (System.Exception) {
							}
							try {
								System.IO.File.Delete(spath+fname2);
							} catch (System.Exception) {
							}
							if (sub_download_file_tbl[cnt1] > 1) {
								for (n=0;n<sub_download_file_tbl[cnt1];n++) {
									fname = "X" + string.Format("{0, 2:d2}",n) + "data" + string.Format("{0, 2:d2}",cnt1) + ".bin";
									fname2 = "X" + string.Format("{0, 2:d2}",n) + "data" + string.Format("{0, 2:d2}",cnt1) + "_hs.bin";
									try {
										System.IO.File.Delete(spath+fname);
									} catch (System.Exception) {
									}
									try {
										System.IO.File.Delete(spath+fname2);
									} catch (System.Exception) {
									}
								}
							}
						}
					}
					// After the choice, the flow continues as for a single location: a version
					// check, or ready when already checked.
					if (bdat_get(app, app.sys_save, KEY_DIR_21, 4) != 2) {
						app.gamMod = KEY_DIR_20;
						coroutine_make_flg = 4;
					} else {
						app.gamMod = KEY_DIR_13;
					}
				} else {
					app.selAsk = sel_ctrl(app);
				}
				break;
			// State 32 shows version-check progress as file idx+1 of the total.
			case 32:
				string msg;
				__setColor(app, 0xffffff);
				if (japan) {
					msg = string.Format("外部データのバージョンをチェックしています。({0}/{1})", data_download_idx+1, sub_download_file_tbl.Length);
				} else {
					msg = string.Format("Checking external data version... ({0}/{1})", data_download_idx+1, sub_download_file_tbl.Length);
				}
				drawStringCenter(msg, 480, 240);
				// Progress is fixed point: (progress + add) * 65536 / (files * 100), and the bar
				// width is that value * 560 / 65536. For example, 4 files with progress 200 give
				// 32768 and a 280-pixel bar, and the rest is blacked out.
				cnt1 = ((data_download_progress + data_download_progress_add) * 0x10000 / (sub_download_file_tbl.Length * 100));
				fillRectGradationRGB(200, 300, 560, KEY_DIR_ANA_ALL, 7253, 0x54fe, 100, 100, 0x1);
				n = cnt1 * 560 / 65536;
				if (n < 560) {
					__setColor(app, 0);
					_fillRect(200+n, 300, 560-n, KEY_DIR_ANA_ALL);
				}
				window_draw3(app, 195, 295, 570, 60, 2048);
				// A nonzero data_download_end_flg reports the worker's result. A value of 1 moves
				// to the next file. Any other value pauses 3 seconds and retries, and after more
				// than 3 retries gamMod goes to KEY_DIR_18.
				if (data_download_end_flg != 0) {
					data_download_progress_add = 0;
					if (data_download_end_flg == 1) {
						data_download_progress += 100;
						data_download_idx++;
						data_download_retry_cnt = 0;
						if (data_download_idx >= sub_download_file_tbl.Length) {
							app.gamMod = KEY_DIR_13;
							// Finishing every file stores 2 through bdat_set and saves, so state
							// 23 skips this check on later starts.
							bdat_set(app, app.sys_save, KEY_DIR_21, 2, 4);
							data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
						} else {
							coroutine_make_flg = 4;
						}
						data_download_end_flg = 0;
					} else {
						// Thread.Sleep blocks this frame, and so all drawing, for the full 3
						// seconds.
						System.Threading.Thread.Sleep(3000);
						data_download_retry_cnt++;
						if (data_download_retry_cnt > 3) {
							app.gamMod = KEY_DIR_18;
						} else {
							coroutine_make_flg = 4;
							data_download_end_flg = 0;
						}
					}
				}
				break;
			// State 25 builds the download queue. Each file is checked with chk_md5 against its
			// _hs.bin. Failing files are added to data_download_tbl, and for split files every
			// failing part is added to data_download_sub_tbl.
			case 25:
				if (storage_mode == 1) {
					spath = sdcard_path;
				} else {
					spath = mem_path;
				}
				data_download_idx = 0;
				data_download_max = 0;
				data_download_retry_cnt = 0;
				data_download_progress = 0;
				data_download_progress_add = 0;
				for (cnt1=0;cnt1<sub_download_file_tbl.Length;cnt1++) {
					data_download_tbl[cnt1] = 0;
					data_download_sub_idx[cnt1] = 0;
					fname = spath + "data" + string.Format("{0, 2:d2}",cnt1) + "." + download_file_ext_tbl[cnt1];
					fname2 = spath + "data" + string.Format("{0, 2:d2}",cnt1) + "_hs.bin";
					// Every file goes through this check regardless of earlier results, so the
					// queue reflects the current disk state.
					if (chk_md5(fname, fname2) != true) {
						data_download_tbl[data_download_max] = (short)cnt1;
						data_download_sub_max[cnt1] = 0;
						if (sub_download_file_tbl[cnt1] > 1) {
							for (n=0;n<sub_download_file_tbl[cnt1];n++) {
								data_download_sub_tbl[cnt1,n] = 0;
								fname = spath + "X" + string.Format("{0, 2:d2}",n) + "data" + string.Format("{0, 2:d2}",cnt1) + ".bin";
								fname2 = spath + "X" + string.Format("{0, 2:d2}",n) + "data" + string.Format("{0, 2:d2}",cnt1) + "_hs.bin";
								if (chk_md5(fname, fname2) != true) {
									data_download_sub_tbl[cnt1,data_download_sub_max[cnt1]] = (short)n;
									data_download_sub_max[cnt1]++;
								}
							}
							if (data_download_sub_max[cnt1] == 0) {
								fname = spath + "data" + string.Format("{0, 2:d2}",cnt1) + "." + download_file_ext_tbl[cnt1];
								// A split file whose parts all pass is queued as its existing
								// whole file, or else rebuilt with sub_download_file_make. After a
								// rebuild, the count is undone and cnt1-- rechecks the same file.
								// A failed rebuild jumps to the error state and returns.
								if (System.IO.File.Exists(fname)) {
									data_download_sub_tbl[cnt1,data_download_sub_max[cnt1]] = 0;
									data_download_sub_max[cnt1]++;
								} else {
									if (sub_download_file_make(spath, cnt1) != 0) {		// ファイル作成に失敗
										app.gamMod = KEY_DIR_18;
										data_download_end_flg = 3;
										return;
									}
									data_download_max--;
									cnt1--;
								}
							}
						}
						data_download_max++;
					} else {
						// ファイルが正しいので何もない
						if (sub_download_file_tbl[cnt1] > 1) {
							// 分割データはいらなくなったので削除
							for (n=0;n<sub_download_file_tbl[cnt1];n++) {
								fname = spath + "X" + string.Format("{0, 2:d2}",n) + "data" + string.Format("{0, 2:d2}",cnt1) + ".bin";
								fname2 = spath + "X" + string.Format("{0, 2:d2}",n) + "data" + string.Format("{0, 2:d2}",cnt1) + "_hs.bin";
								if (System.IO.File.Exists(fname)) {
									try {
										System.IO.File.Delete(fname);
									} catch (System.Exception) {
									}
								}
								if (System.IO.File.Exists(fname2)) {
									try {
										System.IO.File.Delete(fname2);
									} catch (System.Exception) {
									}
								}
							}
						}
					}
				}
				// With nothing to download, the flow goes to phase 9 and the plugin ends; fade_cnt
				// resets to 0 only if the fade had finished. Otherwise the confirmation state
				// runs, first through fade state 33 if not yet faded.
				if (data_download_max == 0) {
					if (app.fade_cnt >= 5) {
						app.gamPha = 9;
						app.fade_cnt = 0;
						initDrwFlg = true;
					} else {
						app.gamPha = 9;
						initDrwFlg = true;
					}
					Binding.exe_plugin_end();
				} else {
					if (app.fade_cnt >= 5) {
						app.gamMod = KEY_DIR_15;
					} else {
						app.gamModNext = KEY_DIR_15;
						app.gamMod = KEY_DIR_21;
						initDrwFlg = true;
					}
					app.selAsk = 0;
					sel_ctrl_init(app, 0, app.selAsk, 2);
				}
				break;
			// State 26 is the download confirmation. With only 2 choices (see the existing
			// comment), ofs is 1: the first string is skipped, buttons move 60 lower and text sits
			// at its base position. With ofs 0, text moves up 60.
			case 26:
				__setColor(app, 0xffffff);
				int ofs = 0;
				if (app.selMax == 2) {		// 内外どちらもエラーの場合に「外部ストレージを使用」なし
					ofs = 1;
				}
				if (japan) {
					drawStringCenter("アプリに必要なデータをダウンロードします。", 480, 100-60*(1-ofs));
					msg = string.Format("大量のデータ（約{0}MB）がダウンロードされますので、", dl_all_size);
					drawStringCenter(msg, 480, 128-60*(1-ofs));
					drawStringCenter("容量を十分に確保し、通信状況のよい環境で実行するようお願いします。", 480, 156-60*(1-ofs));
					drawStringCenter("通信環境によって、ダウンロード完了までしばらく時間がかかります。", 480, 200-60*(1-ofs));
					drawStringCenter("外部ストレージが何らかの理由で利用できない際、", 480, 228-60*(1-ofs));
					drawStringCenter("データが端末本体に保存される場合があります。", 480, SYS_KEY_BUTTON_ON-60*(1-ofs));
				} else {
					drawStringCenter("Necessary data for the application will now be downloaded.", 480, 100-60*(1-ofs));
					msg = string.Format("Due to the size of the application ({0}MB), please confirm", dl_all_size);
					drawStringCenter(msg, 480, 128-60*(1-ofs));
					drawStringCenter("sufficient space and suitable reception before proceeding.", 480, 156-60*(1-ofs));
					drawStringCenter("This may take several minutes before the application download is complete.", 480, 200-60*(1-ofs));
					drawStringCenter("In the case the external storage cannot be used, the", 480, 228-60*(1-ofs));
					drawStringCenter("mobile device internal storage may be used.", 480, SYS_KEY_BUTTON_ON-60*(1-ofs));
				}
				int dx = 0;
				for (cnt1=0;cnt1<app.selMax;cnt1++) {
					n = KEY_DIR_20;
					sx = 1;
					__setColor(app, 0xffffff);
					if (cnt1 == app.selAsk) {
						n = 16448;
						__setColor(app, 0xffff00);
						setHutiColor(app, 0);
						sx |= 4;
					}
					draw_win_cur_area(app, 138, 238+ofs*60+cnt1*KEY_ALL_WORK_IDX+dx, 684, 80, n, KEY_DIR_0+cnt1);
					if (japan) {
						drawString_sub(app, res_down_str[ofs+cnt1], 480, 238+ofs*60+KEY_DIR_16+cnt1*KEY_ALL_WORK_IDX+dx, sx);
					} else {
						drawString_sub(app, e_res_down_str[ofs+cnt1], 480, 238+ofs*60+KEY_DIR_16+cnt1*KEY_ALL_WORK_IDX+dx, sx);
					}
				}
				if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 28672L) != 0) {
					cnt1 = app.selAsk;
					app.selAsk = get_sc_key_idx(app.joyTrg & 28672L);
					if (cnt1 == app.selAsk) {
						jkey2 = true;
					} else {
						snd_req_sub(app, KEY_DIR_3, 1);
						sel_ctrl_init(app, 0, app.selAsk, app.selMax);
					}
				}
				// Confirming queues every file and every part again, whatever state 25 found.
				if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || jkey2) {
					app.gamMod = KEY_DIR_16;
					for (cnt1=0;cnt1<sub_download_file_tbl.Length;cnt1++) {
						data_download_tbl[data_download_max] = (short)cnt1;
						data_download_sub_max[cnt1] = 0;
						if (sub_download_file_tbl[cnt1] > 1) {
							for (n=0;n<sub_download_file_tbl[cnt1];n++) {
								data_download_sub_tbl[cnt1,data_download_sub_max[cnt1]] = (short)n;
								data_download_sub_max[cnt1]++;
							}
						}
						data_download_max++;
					}
					// The last choice cancels to KEY_DIR_17. Choice 0 means external storage,
					// except when only 2 choices exist and it means the device. Coroutine 3 then
					// starts the download.
					if (app.selAsk == app.selMax - 1) {
						app.gamMod = KEY_DIR_17;
					} else {
						if (app.selAsk == 0) {
							if (app.selMax == 2) {		// 内外どちらもエラーの場合に「外部ストレージを使用」なし
								storage_mode = 0;
							} else {
								storage_mode = 1;
							}
						} else {
							storage_mode = 0;
						}
						coroutine_make_flg = 3;
						data_download_end_flg = 0;
						data_download_progress_add = 0;
					}
				} else {
					app.selAsk = sel_ctrl(app);
				}
				break;
			// State 27 is the re-download prompt with two fixed buttons: 1 cancels to KEY_DIR_17
			// and 0 starts the download.
			case 27:
				__setColor(app, 0xffffff);
				if (japan) {
					drawStringCenter("データが破損しているか、見つからない。", 480, 128);
					drawStringCenter("又は古いデータが存在します。", 480, 156);
					drawStringCenter("データの再ダウンロードを行う必要があります。", 480, 184);
				} else {
					drawStringCenter("The application data is corrupt, cannot be found,", 480, 128);
					drawStringCenter("or has not been updated.", 480, 156);
					drawStringCenter("The application data needs to be downloaded again.", 480, 184);
				}
				dx = 0;
				for (cnt1=0;cnt1<2;cnt1++) {
					n = KEY_DIR_20;
					sx = 1;
					__setColor(app, 0xffffff);
					if (cnt1 == app.selAsk) {
						n = 16448;
						__setColor(app, 0xffff00);
						setHutiColor(app, 0);
						sx |= 4;
					}
					draw_win_cur_area(app, 138, 270+cnt1*KEY_ALL_WORK_IDX+dx, 684, 80, n, KEY_DIR_0+cnt1);
					if (japan) {
						drawString_sub(app, res_redown_str[cnt1], 480, 298+cnt1*KEY_ALL_WORK_IDX+dx, sx);
					} else {
						drawString_sub(app, e_res_redown_str[cnt1], 480, 298+cnt1*KEY_ALL_WORK_IDX+dx, sx);
					}
				}
				if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 12288L) != 0) {
					cnt1 = app.selAsk;
					app.selAsk = get_sc_key_idx(app.joyTrg & 12288L);
					if (cnt1 == app.selAsk) {
						jkey2 = true;
					} else {
						snd_req_sub(app, KEY_DIR_3, 1);
						sel_ctrl_init(app, 0, app.selAsk, app.selMax);
					}
				}
				if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || jkey2) {
					if (app.selAsk == 1) {
						app.gamMod = KEY_DIR_17;
					} else {
						app.gamMod = KEY_DIR_16;
						coroutine_make_flg = 3;
						data_download_end_flg = 0;
						data_download_progress_add = 0;
					}
				} else {
					app.selAsk = sel_ctrl(app);
				}
				break;
			// State 28 shows download progress; the current and total counts come from
			// get_all_data_download_idx and get_all_data_download_max.
			case 28:
				int dlMax = get_all_data_download_max();
				n = get_all_data_download_idx(1) + 1;
				if (japan) {
					msg = string.Format("ファイルをダウンロードしています。({0}/{1})", n, dlMax);
				} else {
					msg = string.Format("Downloading files... ({0}/{1})", n, dlMax);
				}
				__setColor(app, 0xffffff);
				drawStringCenter(msg, 480, 240);
				cnt1 = ((data_download_progress + data_download_progress_add) * 0x10000 / (dlMax * 100));
				fillRectGradationRGB(200, 300, 560, KEY_DIR_ANA_ALL, 7253, 0x54fe, 100, 100, 0x1);
				n = cnt1 * 560 / 65536;
				if (n < 560) {
					__setColor(app, 0);
					_fillRect(200+n, 300, 560-n, KEY_DIR_ANA_ALL);
				}
				window_draw3(app, 195, 295, 570, 60, 2048);
				// When the worker reports, the expected file is worked out first: the next part
				// while parts remain for a split file, otherwise the whole file.
				if (data_download_end_flg != 0) {
					data_download_progress_add = 0;
					if (storage_mode == 1) {
						spath = sdcard_path;
					} else {
						spath = mem_path;
					}
					if (sub_download_file_tbl[data_download_tbl[data_download_idx]] > 1 && data_download_sub_idx[data_download_tbl[data_download_idx]] < data_download_sub_max[data_download_tbl[data_download_idx]]) {
						fname = spath + "X" + string.Format("{0, 2:d2}",data_download_sub_tbl[data_download_tbl[data_download_idx],data_download_sub_idx[data_download_tbl[data_download_idx]]]) + "data" + string.Format("{0, 2:d2}",data_download_tbl[data_download_idx]) + ".bin";
						fname2 = spath + "X" + string.Format("{0, 2:d2}",data_download_sub_tbl[data_download_tbl[data_download_idx],data_download_sub_idx[data_download_tbl[data_download_idx]]]) + "data" + string.Format("{0, 2:d2}",data_download_tbl[data_download_idx]) + "_hs.bin";
					} else {
						fname = spath + "data" + string.Format("{0, 2:d2}",data_download_tbl[data_download_idx]) + "." + download_file_ext_tbl[data_download_tbl[data_download_idx]];
						fname2 = spath + "data" + string.Format("{0, 2:d2}",data_download_tbl[data_download_idx]) + "_hs.bin";
					}
					// Success needs both end flag 1 and a passing MD5 check. A finished part adds
					// 100 to progress and advances the part index.
					if (data_download_end_flg == 1 && chk_md5(fname, fname2) == true) {
						data_download_retry_cnt = 0;
						if (sub_download_file_tbl[data_download_tbl[data_download_idx]] > 1 && data_download_sub_idx[data_download_tbl[data_download_idx]] < data_download_sub_max[data_download_tbl[data_download_idx]]) {
							data_download_progress += 100;
							data_download_sub_idx[data_download_tbl[data_download_idx]]++;
							if (data_download_sub_idx[data_download_tbl[data_download_idx]] >= data_download_sub_max[data_download_tbl[data_download_idx]]) {
								if (sub_download_file_make(spath, data_download_tbl[data_download_idx]) != 0) {		// ファイル作成に失敗
									app.gamMod = KEY_DIR_18;
									data_download_end_flg = 3;
								}
								// After the last part is joined, this break keeps the end flag
								// set. The next frame re-enters with all parts counted and checks
								// the joined file through the whole-file branch.
								break;
							}
							n = get_all_data_download_idx(0);
						} else {
							// A whole file built from parts has its part files deleted and no
							// extra progress, because the parts were already counted. A plain file
							// adds 100.
							if (data_download_sub_idx[data_download_tbl[data_download_idx]] != 0) {
								for (int nn=0;nn<sub_download_file_tbl[data_download_tbl[data_download_idx]];nn++) {
									fname = spath + "X" + string.Format("{0, 2:d2}",nn) + "data" + string.Format("{0, 2:d2}",data_download_tbl[data_download_idx]) + ".bin";
									fname2 = spath + "X" + string.Format("{0, 2:d2}",nn) + "data" + string.Format("{0, 2:d2}",data_download_tbl[data_download_idx]) + "_hs.bin";
									if (System.IO.File.Exists(fname)) {
										try {
											System.IO.File.Delete(fname);
										} catch (System.Exception) {
										}
									}
									if (System.IO.File.Exists(fname2)) {
										try {
											System.IO.File.Delete(fname2);
										} catch (System.Exception) {
										}
									}
								}
								data_download_sub_idx[data_download_tbl[data_download_idx]]--;
							} else {
								data_download_progress += 100;
							}
							// Moving to the next queued file resets its part index when it is
							// split and more files remain.
							data_download_idx++;
							n = get_all_data_download_idx(0);
							if (n < dlMax && sub_download_file_tbl[data_download_tbl[data_download_idx]] > 1) {
								data_download_sub_idx[data_download_tbl[data_download_idx]] = 0;
							}
						}
						// When every file is done, the flow goes to KEY_DIR_19 and the completion
						// bits are saved. Otherwise coroutine 3 fetches the next file.
						if (n >= dlMax) {
							app.gamMod = KEY_DIR_19;
							bdat_set(app, app.sys_save, KEY_DIR_21, 2, 4);
							data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
						} else {
							coroutine_make_flg = 3;
						}
						data_download_end_flg = 0;
					} else {
						// A failed check on a joined file sets the retry count to 3, so the
						// increment makes it 4 and the error state follows at once. Other failures
						// retry up to 3 times with a 3-second pause.
						if (sub_download_file_tbl[data_download_tbl[data_download_idx]] > 1 && data_download_sub_idx[data_download_tbl[data_download_idx]] >= data_download_sub_max[data_download_tbl[data_download_idx]]) {
							data_download_retry_cnt = 3;
						}
						System.Threading.Thread.Sleep(3000);
						data_download_retry_cnt++;
						if (data_download_retry_cnt > 3) {
							app.gamMod = KEY_DIR_18;
						} else {
							coroutine_make_flg = 3;
							data_download_end_flg = 0;
						}
					}
				}
				break;
			// State 29 shares state 30's screen. gamMod KEY_DIR_18 shows the error text, anything
			// else the cancel text. The button (trigger mask 5120) ends the plugin and quits the
			// application.
			case 29:
				goto case 30;
			case 30:
				__setColor(app, 0xffffff);
				if (app.gamMod == KEY_DIR_18) {
					if (japan) {
						drawStringCenter("エラーが発生しました。", 480, 100);
						drawStringCenter("外部ストレージもしくは本体に充分な空き容量があるか、", 480, 128);
						drawStringCenter("また通信状態が良好であるかご確認ください。", 480, 156);
					} else {
						drawStringCenter("An error occurred.", 480, 100);
						drawStringCenter("Please check if the external storage and mobile device", 480, 128);
						drawStringCenter("have sufficient space and suitable reception.", 480, 156);
					}
				} else {
					if (japan) {
						drawStringCenter("キャンセルしました。アプリを終了します。", 480, 240);
					} else {
						drawStringCenter("Action canceled. The application will now close.", 480, 240);
					}
				}
				__setColor(app, 0xffff00);
				setHutiColor(app, 0);
				draw_win_cur_area(app, 138, 380, 684, 80, 16448, 12L);
				if (japan) {
					drawString_sub(app, "終了", 480, 408, 5);
				} else {
					drawString_sub(app, "End", 480, 408, 5);
				}
				if ((app.joyTrg & 5120L) != 0) {
					Binding.exe_plugin_end();
					UnityEngine.Application.Quit();
				}
				break;
			// State 31 reports completion, and its button leads to phase 9 with fade_cnt -1.
			case 31:
				__setColor(app, 0xffffff);
				if (japan) {
					drawStringCenter("データのダウンロードが終了しました。", 480, 240);
				} else {
					drawStringCenter("Data download complete.", 480, 240);
				}
				__setColor(app, 0xffff00);
				setHutiColor(app, 0);
				draw_win_cur_area(app, 138, 380, 684, 80, 16448, 12L);
				if (japan) {
					drawString_sub(app, "ゲームを始める", 480, 408, 5);
				} else {
					drawString_sub(app, "Start game", 480, 408, 5);
				}
				if ((app.joyTrg & 5120L) != 0) {
					app.gamPha = 9;
					app.fade_cnt = -1;
					Binding.exe_plugin_end();
				}
				break;
			}
			// The overlay alpha is fade_cnt * 51, so fade_cnt 5 is fully opaque.
			if (initDrwFlg) {
				init_start_draw();
				if (app.fade_cnt > 0) {
					fillRectRGB(0, 0, 960, 640, 0x00000000 + ((255*app.fade_cnt/5)&0xff)*0x1000000, 0, 1);
				}
			}
			break;
		// Phase 9 loads font 128 on the frame where fade_cnt is 0, then darkens over 5 frames
		// before phase 2. Starting from -1, the font loads on the second frame.
		case 9:
			bool paintFlg = true;
			if (app.fade_cnt == 0) {
				char_font_set(app, 128);
			}
			app.fade_cnt++;
			if (app.fade_cnt >= 5) {
				app.gamPha = 2;
				paintFlg = false;
			}
			if (paintFlg) {
				init_start_draw();
				if (app.fade_cnt > 0) {
					fillRectRGB(0, 0, 960, 640, 0x00000000 + ((255*app.fade_cnt/5)&0xff)*0x1000000, 0, 1);
				}
			}
			break;
		case 2:								//ロゴイメージ描画–---------------------------
			// Phase 2 resets the logo sequence, builds ver_str from the plugin's version and ends
			// the start screen, then continues into 3.
			game_q_save_data = -1;
			_setSoftLabel(app, 0, "");
			app.sftKeyChg = -1; app.sftKeyNum = 0;
			app.logo_idx = 0;
			app.fade_cnt = 0;
			ver_str = "Ver:" + Binding.ver_str_get();
			init_start_end();
			goto case 3;
		case 3:								//ロゴイメージ描画ループ------------begin---
			// logo_tbl has a single entry, so logo_idx must be 0 whenever phase 3 runs.
			int[] logo_tbl = new int[] { 1 };
			image_ptn_set_name_png(app, "set", 1, null, -1, logo_tbl[app.logo_idx], KEY_ALL_WORK_IDX);
			// fade_cnt 5 starts the logo fully covered, and logo_cnt takes its duration from
			// logo_cnt_tim.
			app.logo_cnt = logo_cnt_tim[app.logo_idx];
			app.fade_cnt = 5;
			app.gamPha = 4;
			break;
		// Phase 4 draws the logo stretched to 1136x640 at x -88, which centers it since
		// (960-1136)/2 = -88. Clipping is disabled for that draw.
		case 4:
			__setColor(app, 0xffffff);
			_fillRect(0, 0, 960, 640);
			clip_enable_flg = false;
			SprReqSubF(shared_data.all_img[1], -88, 0, -1, -1, -1, -1, 0, 0, 1136.0f/(float)Iget_image_width(1), 640.0f/(float)Iget_image_height(1), 0, -1, 0, 100, 100);
			clip_enable_flg = true;
			fillRectRGB(0, 0, 960, 640, 0x00000000 + ((255*app.fade_cnt/5)&0xff)*0x1000000, 0, 1);
			i3d_flush(app);
			// When the count ends, the next phase comes from logo_pha_chg. Reaching phase 5
			// triggers the one-time setup below, which may redirect the phase.
			if (app.logo_cnt == 0) {
				app.gamPha = logo_pha_chg[app.logo_idx];
				app.logo_idx++;
				if (app.gamPha == 5) {
					if (app.sys_save[KEY_DIR_25] <= 2) {		//再インストールされると1になるため
						// Values up to 2 cycle 2, 1, 0, 2 and are saved each time; larger values
						// are left alone.
						if (app.sys_save[KEY_DIR_25] == 0) {
							app.sys_save[KEY_DIR_25] = 2;
						} else {
							app.sys_save[KEY_DIR_25]--;
						}
						data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
					}
					__setColor(app, 0);
					_fillRect(0, 0, 960, 640);
					// A model name containing "nexus" in any case sets mv_nexus_flg. One specific
					// model name goes straight to phase 5; others go to KEY_DIR_ANA_ALL4.
					if (model_name.IndexOf("nexus", System.StringComparison.OrdinalIgnoreCase) != -1) {
						Glb.Wk.mv_nexus_flg = 1;
					}
					if (model_name == "URBANO PROGRESSO") {
						app.gamPha = 5;
					} else {
						app.gamPha = KEY_DIR_ANA_ALL4;
					}
					app.genCnt = 0;
					string seikai = "";
					// The analytics record carries ver_str, with "a" appended when crack_flg is
					// nonzero.
					if (shared_data.crack_flg != 0) {
						seikai += "a";
					}
					analytics_send_idx(app, KEY_DIR_24, ver_str+seikai, 1L);
				}
			} else {
				// On the first frame of each logo count, while logo_cnt still equals its start
				// value, sys_save[KEY_DIR_31] character models are loaded with materials.
				if (app.logo_cnt == logo_cnt_tim[app.logo_idx]) {
					btl_chr_material_load();
					app.def_chr_obj_num = app.sys_save[KEY_DIR_31];
					for(int nn=0;nn<app.sys_save[KEY_DIR_31];nn++) {
						// Without shadow_use_flg, model 3 uses the k_cha03 file, and each loaded
						// model gets a shadow object attached as its "shadow" child.
						if (nn == 3 && app.shadow_use_flg == false) {
							GSYS.fbx_data_read(0+nn, "cha/k_cha0"+nn);
						} else {
							GSYS.fbx_data_read(0+nn, "cha/cha0"+nn);
						}
						btl_chr_material_set(0+nn);					//モデルにマテリアルを付ける
						cha_btl_trans_obj_set(app,nn,0);
						if (app.shadow_use_flg == false && GSYS.cobj_data_obj[0+nn] != null) {
							GSYS.fbx_data_read(KEY_DIR_24+nn, "cha/S");		//モデルに影を付ける
							GSYS.obj_parent_set(0+nn, KEY_DIR_24+nn, "shadow");
						}
					}
				}
				sys_key_req(KEY_DIR_0,-screen_ofx,-screen_ofy,screen_width,screen_height,1,2);
				// Once the fade-in is over, a trigger jumps logo_cnt to 5 and skips to the final
				// fade.
				if (app.fade_cnt == 0 && (app.joyTrg & 5120L) != 0) {
					app.logo_cnt = 5;
				}
				// Below 5 frames left, the cover fades out by one step per frame; earlier it fades
				// in down to 0. This gives a 5-frame fade at each end.
				app.logo_cnt--;
				if (app.logo_cnt < 5) {
					app.fade_cnt++;
				} else if (app.fade_cnt != 0) {
					app.fade_cnt--;
				}
			}//								ロゴイメージ描画ループ------------end-----
			break;
		// Phase 53 plays data19.bin from the chosen storage on frame 4, keeps the screen black,
		// and moves to phase 5 after frame 8.
		case 53:
			app.genCnt++;
			if(app.genCnt == 4) {
				string gpath;
				if (storage_mode == 1) {
					gpath = sdcard_path;
				}else{
					gpath = mem_path;
				}
				play_movie("file://" + gpath + "data19.bin");
			}
			__setColor(app, 0);
			_fillRect(0, 0, 960, 640);
			if (app.genCnt > 8) {
				app.gamPha = 5;
				app.genCnt = 0;
			}
			break;
		// Phase 100 opens the Facebook prompt. The background is one of three images, rotated
		// through sys_save[KEY_DIR_26]; for example, a stored 2 shows image 2 and saves 0.
		case 100:
			news_window_release();
			app.sftKeyChg = 3;
			app.sftKeyChg2 = 0;
			app.selNum = 0;
			sel_ctrl_init(app, 0, 0, 2);
			int bgIdx = app.sys_save[KEY_DIR_26] % 3;
			image_ptn_set_name_png(app, "sinbg", 2, null, -1, bgIdx, KEY_ALL_WORK_IDX);
			app.sys_save[KEY_DIR_26] = (sbyte)((app.sys_save[KEY_DIR_26] + 1) % 3);
			data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
			app.gamPha = 101;
			goto case 101;
		case 101:
			clip_enable_flg = false;
			SprReqSubF(shared_data.all_img[2], -88, -64, -1, -1, -1, -1, 0, 0, 1136.0f/(float)Iget_image_width(2), 768.0f/(float)Iget_image_height(2), 0, -1, 0, 100, 100);
			clip_enable_flg = true;
			vx = 700;
			vy = 250;
			// The 700x250 panel is centered horizontally and ends KEY_DIR_4 above the bottom edge,
			// with three nested outlines.
			int wx = (960-vx)/2;
			int wy = 640-vy-KEY_DIR_4;
			fillRectRGB(wx, wy, vx, vy, -2147192900, 0, 1);
			__setColor(app, 2434341);
			_drawRect(wx, wy, vx, vy);
			__setColor(app, 13618653);
			_drawRect(wx+1, wy+1, vx-2, vy-2);
			__setColor(app, 7828625);
			_drawRect(wx+2, wy+2, vx-4, vy-4);
			int ty = wy+KEY_DIR_4;
			int lineH = KEY_DIR_18;
			__setColor(app, 0xffffff);
			setHutiColor(app, 0);
			if (japan) {
				drawString_sub(app, "KEMCOのFacebookページを「いいね！」して", 480, ty, 5);
				drawString_sub(app, "最新情報やセール情報をゲット！", 480, ty+lineH, 5);
			} else {
				drawString_sub(app, "Click ”Like” on PRIRITEC's Facebook page to receive", 480, ty, 5);
				drawString_sub(app, "the latest updates and sales information!", 480, ty+lineH, 5);
			}
			int btnW = 660;
			int btnH = 80;
			int btnX = (960-btnW)/2;
			int btnY = wy+76;
			int btnPitch = 90;
			for (cnt1=0;cnt1<2;cnt1++) {
				n = KEY_DIR_20;
				if (app.selNum == cnt1) {
					n = 16448;
				}
				draw_win_cur_area(app, btnX, btnY+cnt1*btnPitch, btnW, btnH, n, KEY_DIR_0+cnt1);
				__setColor(app, 0xffffff);
				sx = 1;
				if (app.selNum == cnt1) {
					__setColor(app, 0xffff00);
					setHutiColor(app, 0);
					sx |= 4;
				}
				if (cnt1 == 0) {
					if (japan) {
						drawString_sub(app, "KEMCOのFacebookページへ", 480, btnY+cnt1*btnPitch+(btnH-KEY_DIR_12)/2, sx);
					} else {
						drawString_sub(app, "Go to PRIRITEC's Facebook page", 480, btnY+cnt1*btnPitch+(btnH-KEY_DIR_12)/2, sx);
					}
				} else if (japan) {
					drawString_sub(app, "戻る", 480, btnY+cnt1*btnPitch+(btnH-KEY_DIR_12)/2, sx);
				} else {
					drawString_sub(app, "Return", 480, btnY+cnt1*btnPitch+(btnH-KEY_DIR_12)/2, sx);
				}
			}
			shared_data.key_spr_not_draw = 1;
			cock_waku_draw(app, 0);
			bool decide = false;
			// Tapping the highlighted button decides it; tapping the other button only moves the
			// highlight. selNum 2 means open the page and 3 means return.
			if ((app.joyTrg & tap_key_get(KEY_DIR_0, 2)) != 0) {
				int tapIdx = get_tap_key_idx(app.joyTrg, KEY_DIR_0, 2);
				if (tapIdx == app.selNum) {
					decide = true;
					if (app.selNum == 0) {
						app.selNum = 2;
					} else {
						app.selNum = 3;
					}
				} else {
					app.selNum = tapIdx;
					snd_req_sub(app, KEY_DIR_3, 1);
				}
			} else if ((app.joyTrg & _KEY_DIR_SOFT1) != 0) {
				// Soft key 1 always means return.
				decide = true;
				app.selNum = 3;
			} else if ((app.joyTrg & _KEY_DIR_SELECT) != 0) {
				decide = true;
				if (app.selNum == 0) {
					app.selNum = 2;
				} else {
					app.selNum = 3;
				}
			} else {
				sel_ctrl(app);
			}
			// Opening the page goes to phase 102 and sends analytics; returning goes to phase 5.
			if (decide) {
				snd_req_sub(app, KEY_DIR_4, 1);
				if (app.selNum == 2) {
					app.gamPha = 102;
					analytics_send_idx(app, KEY_DIR_22, 1L);
				} else {
					app.gamPha = 5;
				}
			}
			break;
		// Phase 102 blacks out the screen and calls jump_web_page2 with an app address and a web
		// address for the current language, then returns to phase 5.
		case 102:
			app.gamPha = 5;
			__setColor(app, 0);
			_fillRect(0, 0, 960, 640);
			if (japan) {
				jump_web_page2("fb://profile/100000000000001", "http://www.facebook.com/priritec.japan");
			} else {
				jump_web_page2("fb://profile/100000000000002", "http://www.facebook.com/priritec.global");
			}
			break;
		// Phases 106 and 107 open the contact screen and continue into the title loop.
		case 106:
			news_window_release();
			app.gamPha = 107;
			goto case 107;
		// otoiawase_wait 8 hides the contact button and discards triggers for 8 frames (see the
		// title loop).
		case 107:
			app.gamPha = 7;
			otoiawase_wait = 8;
			otoiawase_req();
			goto case 7;
		// Phase 5 sets up the title. It settles pending point spending, reloads images if needed,
		// stops sound, frees resources and loads the title images, then continues into 6.
		case 5:
			if (app.map_op_del_flg) {
				// Pending battle point spending is added into kakin_hensu slot 0 and saved before
				// anything else resets.
				if (app.btl_shouhi_agp_num != 0) {
					sint_add(app, app.kakin_hensu, 0, app.btl_shouhi_agp_num);
					data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
					kakin_point_update(app);
					app.btl_shouhi_agp_num = 0;
				}
				image_ptn_set_name_png(app, "set1", KEY_DIR_27, null, -1, KEY_DIR_13, KEY_ALL_WORK_IDX);
				menu_bup_img_reset(app);
				app_image_load();
				app.map_op_del_flg = false;
			}
			// game_q_save_data -1 forces phase 7 to re-query the quick save once.
			game_q_save_data = -1;
			data_idx_load_short(app, app.kakin_hensu, 6, app.kakin_hensu.Length * 2);
			shared_data.sys_window_flg = 4;
			app.joy_wait = 6;
			app.joyTrg = 0;
			app.selOpt = 0;
			app.selOptSta = 0;
			snd_stop(app, 0);
			snd_stop(app, 1);
			voi_stop(app);
			ctl_img_free(app);
			btl_chr_img_init(app);
			map_chr_img_free(app);
			btl_voi_all_release();
			GSYS.game_btl_flg = false;
			app.fldNum = -1;
			app.plaNum = -1;
			app.startGameTime = app.suspendTime = 0;
			app.cur_col = 0;
			app.clr_save_flg = 0;
			if (icade_btn_data_init_chk()) {
				icade_btn_data_init();
			}
			icade_joy_data_work_set();
			// As at 128, a shortage returns before the title loads, so this phase repeats next
			// frame.
			if (check_free_size(app, 307200) == 0) {
				shared_data.err_code = 2;						// ストレージの容量がありません。
				return;
			}
			app.keep_data_chk_start = 0;
			image_ptn_set_name_png(app, "set", 1, title_new_ptn, 291, 0, KEY_ALL_WORK_IDX);
			image_ptn_set_name_png(app, "set", 2, null, -1, 3, KEY_ALL_WORK_IDX);
			image_ptn_set_name_png(app, "set", 9, null, -1, 7, KEY_ALL_WORK_IDX);
			image_ptn_set_name_png(app, "set", 3, null, -1, 10, KEY_ALL_WORK_IDX);
			app.title_bg_cnt = 0;
			app.title_bg_cnt2 = 0;
			app.title_bg_add = 32767;
			app.title_bg_add_hugo = 1;
			app.logo_cnt = 0;
			app.fade_cnt = 5;
			for (cnt1=1;cnt1<6;cnt1++) {
				layer_zoom[cnt1] = 1.0f;
			}
			app.bk_layer_zoom = 0.0f;
			app.game_load_flg = 0;
			app.kakin_shop_flg = 0;
			app.review_flg = 0;
			app.kakin_jump_flg = 0;
			menu_ret_cancel_flg = 0;
			chr_draw_scale_half_flg = 0;
			back_enable_flg = 1;
			cock_half_wait_init(app);
			// Garbage collection is forced after the battle and map resources are released.
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			app.now_loading_type = 0;
			app.menu_pos_add_x = 0;
			app.menu_pos_spd_x = 0;
			app.soft_key_ret_hide = 0;
			goto case 6;
		// Phase 6 builds the title menu. The three save slots decide whether the save option is
		// marked available (ttlDsp) and where the roll starts.
		case 6:
			game_q_save_flg = 1;
			game_q_save_data = -1;
			int roll = 0;
			int csr = 0;
			app.ttlDsp = 0;
			app.worpWalk = 0;
			app.mini_map_wait = 0;
			app.mini_map_pos = 255;
			// A slot counts as saved when its first byte in sav_tmp_dat is nonzero.
			bool haveSave = false;
			save_item_make(app);
			for (cnt1=0;cnt1<3;cnt1++) {
				if (app.sav_tmp_dat[cnt1][0] != 0) {
					haveSave = true;
					break;
				}
			}
			if (haveSave) {
				app.ttlDsp = 1;
				csr = 2;
				roll = 2;
			}
			sel_ctrl_init(app, 0, csr, 5);
			// A quick save selects entry 1 and sets roll to 1.
			if (quick_save_chk(app) != 0) {
				app.selNum = 1;
				roll = 1;
			}
			if (app.sys_save[101] != 0) {
				icade_active = true;
			} else {
				icade_active = false;
			}
			icade_key_csr_init();
			app.endFlg = 0;
			app.genFlg = 0;
			app.genCnt = 0;
			app.sftKeyChg = 0;
			app.sftKeyChg2 = 0;
			app.taiken_save_flg = 0;
			app.efe_wait_pha = 0;
			app.efe_wait_worp_x = -1;
			app.debComIdx = 0;
			app.bk_bgm = 8;
			app.bk_gamPha = 6;
			app.gamPha = 7;
			app.keep_data_chk_start = 0;
			shared_data.sys_window_flg = KEY_DIR_4;
			shared_data.key_spr_not_draw = 1;
			app.menu_act_time = 0;
			gctrl_game_init(app);
			app.review_flg = 0;
			movie_loop_cnt = UnityEngine.Time.realtimeSinceStartup;
			app.mnuFlg = 0;
			// With a quick save the list holds entries 0 to 5. Without one it holds 0, 2, 3, 4, 5.
			// In both cases the last entry is dropped when crack_flg is nonzero.
			if (quick_save_chk(app) != 0) {
				for (cnt1=0;cnt1<6;cnt1++) {
					app.have_item_list[cnt1] = (short)cnt1;
				}
				app.have_item_list_max = 6;
				if (shared_data.crack_flg != 0) {
					app.have_item_list_max--;
				}
			} else {
				app.have_item_list[0] = 0;
				app.have_item_list[1] = 2;
				app.have_item_list[2] = 3;
				app.have_item_list[3] = 4;
				app.have_item_list[4] = 5;
				app.have_item_list_max = 5;
				// roll ends as 0 or 1 on every path.
				if (roll != 0) {
					roll = 1;
				}
				if (shared_data.crack_flg != 0) {
					app.have_item_list_max--;
				}
			}
			app.itemIdxSta = 0;
			app.itemIdx = 0;
			// roll - 2 is passed as the roll offset, so -2 or -1.
			dram_roll_init(0, 1, 300, 262, app.have_item_list, null, null, 300, 60, app.have_item_list_max, 5, roll - 2, 2);
			goto case 7;
		case 7:
			// The quick-save check runs once per title entry and is cached in game_q_save_data.
			if (game_q_save_data == -1) {
				game_q_save_data = 0;
				if (quick_save_chk(app) != 0) {
					game_q_save_data = 1;
				}
			}
			shared_data.enable_vol = 1;
			// After 220 seconds on the title (except on the one model), a fade-out runs from
			// fade_cnt -5 to 0 and marks 9999. The next frame in phase 7 frees the title images
			// and goes to KEY_DIR_ANA_ALL4.
			if (model_name != "URBANO PROGRESSO" && UnityEngine.Time.realtimeSinceStartup - movie_loop_cnt > 220f) {
				if (app.fade_cnt == 9999) {
					app.gamPha = KEY_DIR_ANA_ALL4;
					app.genCnt = 0;
					app.logo_cnt = 0;
					bgm_stop(app);
					image_delete(app, 1);
					image_delete(app, 2);
					image_delete(app, 9);
					image_delete(app, 3);
					break;
				}
				if (app.fade_cnt == 0) {
					app.fade_cnt = -5;
					news_window_release();
				}
			}
			app.btl_jump = app.title_jump = 0;
			app.kakin_jump_flg = 0;
			app.sync_time = 90;
			bgm_req(app, 8);
			__setColor(app, 786487);
			draw_title(app);
			i3d_flush(app);
			__setColor(app, 0xffff00);
			setHutiColor(app, 0);
			int tapState = 0;
			int boxType;
			int boxSabun;
			// logo_cnt -1 means the menu is shown. Before that, a full-screen tap area waits for
			// select, and tapState 1 blocks menu decisions on that frame.
			if (app.logo_cnt == -1) {
				if (app.selNum < 6) {
					app.itemIdx = dram_item_list_ctrl(app, 0, app.joyCnt);
				}
				dram_area_set(0, 330, 353, 280, 303, 400, 362);
				dram_roll_item_draw(app, 0, 330, 353, ref app.itemIdxSta, 0, 1);
				if (app.fade_cnt == 0) {
					news_window_ctrl();
				}
				// The contact button is drawn at the top right only after its wait expires. Until
				// then every trigger is cleared each frame.
				if (otoiawase_wait == 0) {
					vx = 180;
					vy = KEY_DIR_28;
					sx = screen_ofx + (960 - (vx + 4 + KEY_DIR_3));
					sy = 2 - screen_ofy;
					boxType = 1;
					boxSabun = 2;
					// The contact and Facebook boxes are highlighted only when selected and
					// sys_save[KEY_DIR_19] is nonzero.
					if (app.selNum == 6 && app.sys_save[KEY_DIR_19] != 0) {
						boxType = 16385;
						boxSabun = 0;
					}
					draw_win_cur_area(app, sx, sy, vx, vy, boxType, boxSabun, KEY_LADDER);
					__setColor(app, 0xffffff);
					setHutiColor(app, 0);
					if (japan) {
						drawString_sub(app, "お問い合わせ", sx+vx/2, sy+(vy-font_size)/2, 9);
					} else {
						drawString_sub(app, "Contact", sx+vx/2, sy+(vy-font_size)/2, 9);
					}
				} else {
					otoiawase_wait--;
					app.joyTrg = 0;
				}
				vx = 180;
				vy = KEY_DIR_28;
				sx = KEY_DIR_7 - screen_ofx;
				sy = 2 - screen_ofy;
				boxType = 1;
				boxSabun = 2;
				if (app.selNum == 7 && app.sys_save[KEY_DIR_19] != 0) {
					boxType = 16385;
					boxSabun = 0;
				}
				draw_win_cur_area(app, sx, sy, vx, vy, boxType, boxSabun, KEY_MANUVA);
				__setColor(app, 0xffffff);
				setHutiColor(app, 0);
				drawString_sub(app, "Facebook", sx+vx/2, sy+(vy-font_size)/2, 9);
			} else {
				tapState = 1;
				sys_key_req(10,-screen_ofx,-screen_ofy,screen_width,screen_height,1,2);
				if ((app.joyTrg & _KEY_DIR_SELECT) != 0) {
					app.logo_cnt = -1;
				}
			}
			bool menuDone = false;
			// Menu decisions are made only when menu_act_time is 0. Select takes
			// have_item_list[itemIdx]. Choosing entry 2 with ttlDsp 0 does nothing, but still
			// counts as handled for this frame.
			if (app.menu_act_time == 0) {
				if (app.endFlg != 0 || (app.selNum < 6 && (app.joyTrg & _KEY_DIR_SELECT) != 0 && app.fade_cnt == 0 && tapState == 0)) {
					int selRes = 0;
					if ((app.joyTrg & _KEY_DIR_SELECT) != 0) {
						app.selNum = app.have_item_list[app.itemIdx];
						if (app.selNum == 2 && app.ttlDsp == 0) {
							selRes = 2;
						}
					}
					if (selRes == 0) {
						news_window_release();
						_setSoftLabel(app, 1, "");
						app.sftKeyChg2 = -1; app.sftKeyNum2 = 0;
						_setSoftLabel(app, 0, "");
						app.sftKeyChg = -1; app.sftKeyNum = 0;
						app.joy_wait = 2;
						snd_req_sub(app, KEY_DIR_4, 1);
						app.continue_flg = 0;
						app.con_mst_flg = 0;
						app.worpFlg = 0;
						app.efe_draw_flg = 0;
						// Entry 1 loads the quick save and returns at once, which also skips the
						// soft-key refresh at the end.
						if (app.selNum == 1) {
							bgm_stop(app);
							snd_stop(app, 0);
							image_delete(app, 1);
							image_delete(app, 2);
							image_delete(app, 9);
							image_delete(app, 3);
							game_load(app, 3);
							app.not_flip_cnt = 2;
							return;
						}
						// Entries 3, 4, 2 and 5 open the option, help, load and review phases. Any
						// other entry opens difficulty selection in phase 57.
						if (app.selNum == 3) {
							app.sftKeyChg = 0;
							app.selOpt = 0;
							app.selOptSta = 0;
							app.gamPha = KEY_DIR_5;
							app.selMnu = 5;
							app.title_jump = 1;
							app.selSys = app.selGrp = 4;
						} else if (app.selNum == 4) {
							app.help_idx = app.help_sub_idx = 0;
							app.help_idx_sta = 0;
							app.sftKeyChg = 0;
							app.selMnu = 5;
							app.gamPha = 14;
							app.title_jump = 1;
							app.selSys = app.selGrp = 3;
						} else if (app.selNum == 2) {
							app.gamPha = KEY_DIR_8;
							app.selMnu = 5;
							app.title_jump = 1;
							app.selSys = app.selGrp = 1;
						} else if (app.selNum == 5) {
							app.gamPha = 80;
							app.title_jump = 1;
							analytics_send_idx(app, KEY_DIR_17, 1L);
						} else {
							app.gamPha = 57;
							app.sftKeyChg = 3;
							icade_key_csr_init();
							sel_ctrl_init(app, 1, 1, 2);
						}
					}
					menuDone = true;
				}
			}
			if (!menuDone) {
				if (app.fade_cnt == 0) {
					// With no fade running, bit 64 moves to contact (6) and bit 128 to Facebook
					// (7), and the opposite bit returns to the list. Bits 4194304 and 8388608 open
					// them directly.
					if (app.gamPha == 7) {
						if (app.selNum < 6 && (app.joyTrg & 64L) != 0) {
							snd_req_sub(app, KEY_DIR_3, 1);
							app.selNum = 6;
						} else if (app.selNum == 6 && (app.joyTrg & 128L) != 0) {
							snd_req_sub(app, KEY_DIR_3, 1);
							app.selNum = app.have_item_list[app.itemIdx];
						} else if ((app.joyTrg & 4194304L) != 0 || (app.selNum == 6 && (app.joyTrg & _KEY_DIR_SELECT) != 0)) {
							snd_req_sub(app, KEY_DIR_4, 1);
							app.gamPha = 106;
						} else if (app.selNum < 6 && (app.joyTrg & 128L) != 0) {
							snd_req_sub(app, KEY_DIR_3, 1);
							app.selNum = 7;
						} else if (app.selNum == 7 && (app.joyTrg & 64L) != 0) {
							snd_req_sub(app, KEY_DIR_3, 1);
							app.selNum = app.have_item_list[app.itemIdx];
						} else if ((app.joyTrg & 8388608L) != 0 || (app.selNum == 7 && (app.joyTrg & _KEY_DIR_SELECT) != 0)) {
							snd_req_sub(app, KEY_DIR_4, 1);
							app.gamPha = 100;
							analytics_send_idx(app, KEY_DIR_21, 1L);
						}
					}
					snd_on_off_chk(app);
				}
				// A positive fade_cnt lightens the cover from 255 by 51 per frame. A negative one
				// darkens it toward 255 and becomes 9999 on reaching 0.
				if (app.fade_cnt != 0) {
					if (app.fade_cnt > 0) {
						str_canvas_flush();
						fillRectRGB(0, 0, 960, 640, 0x00000000 | (((255*app.fade_cnt/5)&0xff) << KEY_DIR_12), 0, 1);
						i3d_flush(app);
						app.fade_cnt--;
					} else {
						str_canvas_flush();
						fillRectRGB(0, 0, 960, 640, 0x00000000 | (((255*(5+app.fade_cnt)/5)&0xff) << KEY_DIR_12), 0, 1);
						i3d_flush(app);
						app.fade_cnt++;
						if (app.fade_cnt == 0) {
							app.fade_cnt = 9999;
						}
					}
				}
			}
			if (app.menu_act_time != 0) {
				title_menu_back(app);
				title_menu_back_end(app);
			}
			break;
		// Phase 57 selects the difficulty. Each trigger bit in 28672 maps to one of the three
		// buttons.
		case 57:
			bgm_req(app, 8);
			app.selNum = icade_key_csr_get(app.selNum);
			__setColor(app, 786487);
			draw_title(app);
			if (japan) {
				draw_ptn_key(app, "簡\u3000単", KEY_DIR_ANA_ALL, 345, KEY_DIR_0, 0, app.selNum);
				draw_ptn_key(app, "普\u3000通", 356, 345, KEY_DIR_1, 1, app.selNum);
				draw_ptn_key(app, "難しい", 662, 345, 14, 2, app.selNum);
			} else {
				draw_ptn_key(app, "Easy", KEY_DIR_ANA_ALL, 345, KEY_DIR_0, 0, app.selNum);
				draw_ptn_key(app, "Normal", 356, 345, KEY_DIR_1, 1, app.selNum);
				draw_ptn_key(app, "Hard", 662, 345, 14, 2, app.selNum);
			}
			fillRectRGB(-screen_ofx, 430+screen_ofy, screen_width, 210, -872415232, -1, 1);
			if (japan) {
				__setColor(app, 16774950);
				drawStringCenter("難易度を選択してください。", 480, 436+screen_ofy);
				__setColor(app, 0xffffff);
				drawString("簡\u3000単：初心者向けで、敵が弱めの設定です。", 210, 470+screen_ofy);
				drawString("普\u3000通：敵の強さがバランス良くオススメの設定です。", 210, 504+screen_ofy);
				drawString("難しい：ＲＰＧが得意な方向けの設定です。", 210, 538+screen_ofy);
				__setColor(app, 16774950);
				drawStringCenter("簡単の時、移動魔方陣に触れると自動でＨＰ・ＥＰが回復します。", 480, 586+screen_ofy);
				drawStringCenter("簡単と普通の時、ダンジョンマップに道しるべが表示されます。", 480, 614+screen_ofy);
			} else {
				__setColor(app, 16774950);
				drawStringCenter("Please select a difficulty.", 480, 436+screen_ofy);
				__setColor(app, 0xffffff);
				drawString("Easy: This mode is for players new to the RPG genre.", 210, 470+screen_ofy);
				drawString("Normal: This mode provides a good balance and challenge.", 210, 504+screen_ofy);
				drawString("Hard: This mode is for veterans of the RPG genre.", 210, 538+screen_ofy);
				__setColor(app, 16774950);
				drawStringCenter("Pentacles also restore HP and EP during easy mode.", 480, 586+screen_ofy);
				drawStringCenter("Guides show the way in dungeons during easy and normal modes.", 480, 614+screen_ofy);
			}
			// Outside touch mode, moving to a different difficulty only moves the cursor, and
			// pressing the current one starts the game. In touch mode, any tap starts at once.
			if ((app.joyTrg & 28672L) != 0) {
				int chg = 0;
				if ((app.joyTrg & _KEY_DIR_0) != 0) {
					if (app.selNum != 0) {
						app.selNum = 0;
						shared_data._selNum = 0;
						chg = 1;
					}
				} else if ((app.joyTrg & _KEY_DIR_1) != 0) {
					if (app.selNum != 1) {
						app.selNum = 1;
						shared_data._selNum = 1;
						chg = 1;
					}
				} else if ((app.joyTrg & _KEY_DIR_2) != 0 && app.selNum != 2) {
					app.selNum = 2;
					shared_data._selNum = 2;
					chg = 1;
				}
				if (touch_mode != 0 && chg == 1) {
					chg = 0;
				}
				if (chg == 0) {
					snd_req_sub(app, KEY_DIR_4, 1);
					snd_stop(app, 0);
					image_delete(app, 1);
					app.sync_time = KEY_DIR_ALL;
					image_delete(app, 2);
					image_delete(app, 9);
					image_delete(app, 3);
					__setColor(app, 0);
					_fillRect(0, 0, 960, 640);
					// Starting initializes game data and stores the difficulty in scr_flg[140] and
					// sys_save[KEY_DIR_13], saves it, and goes to map setup in phase 11.
					game_data_init(app);
					app.scr_flg[140] = (sbyte)app.selNum;
					app.sys_save[KEY_DIR_13] = app.scr_flg[140];
					data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
					analytics_gameLV_change(app, app.selNum, 0, 0);
					app.map_name_idx = app.scr_hensu[260];
					app.map_name_cancel = 0;
					app.battle_flg = false;
					app.jskl_set_flg = false;
					app.sftKeyChg = 0;
					app.gamPha = 11;
					app.genCnt = 0;
					app.genFlg = 0;
					app.image_ptn[1] = get_ply_ptn(app, app.scr_hensu[269]);
					app.startGameTime = currentTimeMillis();
					app.suspendTime = 0;
					msg_rireki_init(app);
				} else {
					snd_req_sub(app, KEY_DIR_3, 1);
				}
			} else if ((app.joyTrg & _KEY_DIR_SOFT1) != 0) {
				// Soft key 1 returns to the title setup in phase 6.
				snd_req_sub(app, KEY_DIR_5, 1);
				app.gamPha = 6;
				app.sftKeyChg = 0;
			}
			cock_waku_draw(app, 0);
			break;
		// Phase 42 sets gamPha to KEY_DIR_31 and restarts the prologue sub-phase at 0.
		case 42:
			app.gamPha = KEY_DIR_31;
			app.proPha = 0;
			goto case 43;
		case 43:							//開始デモ
			// draw_pos_bai_flg is disabled during the demo and restored at 1922. Every inner case
			// ends with break, so the restore always runs.
			int wk_pos_bai_flg = draw_pos_bai_flg;
			draw_pos_bai_flg = 0;
			snd_on_off_chk(app);
			__setColor(app, 788026);
			_fillRect(0, 0, 960, 640);
			sys_key_req(10,-screen_ofx,-screen_ofy,screen_width,screen_height,1,2);
			// Holding select advances genCnt by 8 per frame instead of 1, which scrolls the
			// prologue faster.
			if ((app.joy & _KEY_DIR_SELECT) != 0) {
				app.genCnt += 8;
			} else {
				app.genCnt++;
			}
			// proPha 0 starts music and an effect, 5 waits for it to end, 6 scrolls the text, and
			// 7 plays the closing effect.
			switch (app.proPha) {
			case 0:
				bgm_req(app, 10);
				app.proPha = 5;
				app.pro_fill_ht = KEY_DIR_28;
				efe_set(app, KEY_DIR_1, 10, 0, 0, 0);
				goto case 5;
			case 5:
				SprReqSubF(shared_data.all_img[1], -88, -64, -1, -1, -1, -1, 0, 0, 1136.0f/(float)Iget_image_width(1), 768.0f/(float)Iget_image_height(1), 0, -1, 0, 100, 100);
				disp_efe_ctrl(app);
				if ((app.efe_draw_flg & 128)!=0) {
					app.genCnt = 0;
					app.pro_str_idx = -9;
					app.proPha = 6;
				} else {
					efe_draw(app);
				}
				break;
			case 6:
				SprReqSubF(shared_data.all_img[1], -88, -64, -1, -1, -1, -1, 0, 0, 1136.0f/(float)Iget_image_width(1), 768.0f/(float)Iget_image_height(1), 0, -1, 0, 100, 100);
				setClipPush();
				setClip(0, 115, 960, 429);
				// Each line takes KEY_DIR_14 frames. pro_str_idx starts at -9, so the text enters
				// from the bottom, and indexes outside the table are skipped.
				if (app.genCnt >= (app.pro_str_idx+10)*KEY_DIR_14) {
					app.pro_str_idx++;
				}
				for(cnt1=0;cnt1<9;cnt1++) {
					if (japan) {
						if ((cnt1+app.pro_str_idx < 0) || (cnt1+app.pro_str_idx >= prologue2_str.Length)) {
							continue;
						}
						// Each prologue entry holds a col_tbl index as text in [0] and the line in
						// [1].
						n = int.Parse(prologue2_str[cnt1+app.pro_str_idx][0]);
						__setColor(app, col_tbl[n]);
						drawString_sub(app, prologue2_str[cnt1+app.pro_str_idx][1], 480, (USER_KEY_BUTTON_MAX+cnt1*KEY_DIR_14-app.genCnt%KEY_DIR_14)*2, 1);
					} else {
						if ((cnt1+app.pro_str_idx < 0) || (cnt1+app.pro_str_idx >= e_prologue2_str.Length)) {
							continue;
						}
						n = int.Parse(e_prologue2_str[cnt1+app.pro_str_idx][0]);
						__setColor(app, col_tbl[n]);
						drawString_sub(app, e_prologue2_str[cnt1+app.pro_str_idx][1], 480, (USER_KEY_BUTTON_MAX+cnt1*KEY_DIR_14-app.genCnt%KEY_DIR_14)*2, 1);
					}
				}
				setClipPop();
				// The scroll ends after (lines + 8) * KEY_DIR_14 + KEY_DIR_18 frames, which lets
				// the last line leave the screen.
				if ((japan && app.genCnt > (prologue2_str.Length+8)*KEY_DIR_14+KEY_DIR_18) || (!japan && app.genCnt > (e_prologue2_str.Length+8)*KEY_DIR_14+KEY_DIR_18)) {
					app.proPha = 7;
					efe_set(app, 14, 10, 0, 0, 0);
					// scr_hensu[KEY_DIR_13] of 60 or more sends analytics and trophy index 5;
					// otherwise both use index 4.
					if (app.scr_hensu[KEY_DIR_13] >= 60) {
						analytics_send_idx(app, 5, 1L);
						scr_trophy_set(app, 0, 5);
					} else {
						analytics_send_idx(app, 4, 1L);
						scr_trophy_set(app, 0, 4);
					}
				}
				break;
			case 7:
				SprReqSubF(shared_data.all_img[1], -88, -64, -1, -1, -1, -1, 0, 0, 1136.0f/(float)Iget_image_width(1), 768.0f/(float)Iget_image_height(1), 0, -1, 0, 100, 100);
				disp_efe_ctrl(app);
				if ((app.efe_draw_flg & 128)!=0) {
					__setColor(app, 0);
					_fillRect(0, 0, 960, 640);
					image_delete(app, 1);
					// After the effect, a zero scr_hensu[90] or scr_hensu[KEY_DIR_MOVE] leads to
					// KEY_DIR_SC_UP. Otherwise the map starts in phase 11 with scr_flg[60] and
					// scr_hensu[88] set.
					if (app.scr_hensu[90] == 0 || app.scr_hensu[KEY_DIR_MOVE] == 0) {
						app.gamPha = KEY_DIR_SC_UP;
						app.sftKeyChg = KEY_DIR_6;
						app.sftKeyChg2 = 0;
					} else {
						app.gamPha = 11;
						app.scr_flg[60] = 1;
						app.scr_hensu[88] = 99;
						app.map_name_cancel = 1;
					}
					app.efe_draw_flg = 0;
					snd_stop(app, 0);
					app.sftKeyChg = 0;
				} else {
					efe_draw(app);
				}
				break;
			case 8:
				__setColor(app, 0);
				_fillRect(0, 0, 960, 640);
				image_delete(app, 1);
				app.gamPha = 11;
				app.efe_draw_flg = 0;
				snd_stop(app, 0);
				app.sftKeyChg = 0;
				break;
			}
			draw_pos_bai_flg = wk_pos_bai_flg;
			break;
		// Phase 44 shows the clear-save notice. Select opens the save menu with clr_save_flg set,
		// builds the clear save and stores 1 in sys_save[KEY_DIR_7].
		case 44:
			__setColor(app, 0);
			_fillRect(0, 0, 960, 640);
			msg_window_draw(app, 11, 472+screen_ofy, 0);
			setFont(0, KEY_DIR_20);
			__setColor(app, 0x202020);
			if (japan) {
				drawStringCenter("クリアデータをセーブすると「◆」マークがつきます。", 480, 472+screen_ofy+KEY_DIR_26-KEY_DIR_0);
				drawStringCenter("このセーブデータをロードすると", 480, 472+screen_ofy+KEY_DIR_26-KEY_DIR_0+KEY_DIR_30);
				drawStringCenter("新たなお話の展開があるかもしれません。", 480, 472+screen_ofy+KEY_DIR_26-KEY_DIR_0+84);
			} else {
				drawStringCenter("Saving the Clear Data will cause a ◆ mark to appear", 480, 472+screen_ofy+KEY_DIR_26-KEY_DIR_0);
				drawStringCenter("next to the Save Data. Loading this Save Data will", 480, 472+screen_ofy+KEY_DIR_26-KEY_DIR_0+KEY_DIR_30);
				drawStringCenter("allow for a new ending!", 480, 472+screen_ofy+KEY_DIR_26-KEY_DIR_0+84);
			}
			setFont(0, KEY_DIR_12);
			draw_ptn(app, 94, 905, 472+screen_ofy+104-KEY_DIR_0+app.sysTim / 4 % 5);
			sys_key_req(10,-screen_ofx,-screen_ofy,screen_width,screen_height,1,2);
			if ((app.joyTrg & _KEY_DIR_SELECT) != 0) {		// 決定
				snd_req_sub(app, KEY_DIR_4, 1);
				app.gamPha = KEY_DIR_12;
				app.clr_save_flg = 1;
				app.title_jump = 1;
				clear_save_make(app);
				app.sys_save[KEY_DIR_7] = 1;
				data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
				app.sftKeyChg = 9;
			}
			break;
		// The load menu initializes once, then loops in 21.
		case 20:								//main menu<ロード>-----------------
			menu_load_init(app);
			goto case 21;
		case 21:
			draw_title(app);							//早く出すため
			menu_load_ctrl(app);
			// Drawing happens only while gamPha still equals KEY_DIR_9 after the control step, so
			// a phase change made there skips drawing for that frame.
			if (app.gamPha == KEY_DIR_9) {
				title_menu_back(app);
				if (app.menu_act_time != 0 || app.title_menu_end_flg == 0) {
					menu_load_draw(app);
				}
				title_menu_back_end(app);
				if (app.title_jump != 0) {
					cock_waku_draw(app, 0);
				}
			}
			break;								//<ロード>--end--
		// The save menu follows the same pattern, on a black background, checking KEY_DIR_13.
		case 24:								//main menu<セーブ>-----------------
			menu_save_init(app);
			goto case 25;
		case 25:
			__setColor(app, 0);
			_fillRect(0, 0, 960, 640);
			menu_save_ctrl(app);
			if (app.gamPha == KEY_DIR_13) {
				title_menu_back(app);
				if (app.menu_act_time != 0 || app.title_menu_end_flg == 0) {
					menu_save_draw(app);
				}
				title_menu_back_end(app);
				// The frame overlay is drawn for title, clear and trial saves.
				if (app.title_jump != 0 || app.clr_save_flg != 0 || app.taiken_save_flg != 0) {
					cock_waku_draw(app, 0);
				}
			}
			break;								//<セーブ>--end--
		// Phase 11 prepares map entry. It frees battle and map resources, starts resource mode 2,
		// requests an unload, runs the collector and starts coroutine 1.
		case 11:
			ctl_img_free(app);
			btl_chr_img_init(app);
			btl_voi_all_release();
			map_chr_img_free(app);
			image_delete(app, KEY_DIR_ANA_ALL);
			image_delete(app, KEY_DIR_ANA_ALL2);
			image_delete(app, 11);
			image_delete(app, KEY_DIR_MOVE);
			// A continue with scr_flg[60] of 0 stops warp walking and sets efe_wait_pha 2.
			if (app.continue_flg != 0 && app.scr_flg[60] == 0) {
				app.worpWalk = 0;
				app.efe_wait_pha = 2;
			}
			app.get_res_mode = 2;
			app.get_res_mode_idx = 0;
			app.draw_gage_len = 0;
			app.gamPha = KEY_DIR_0;
			app.sftKeyChg = 0;
			app.bk_sftKeyChg = app.bk_sftKeyChg2 = -1;
			app.niku_reset_cancel_flg = 0;
			shared_data.key_spr_not_draw = 0;
			app.sub_cock_draw_cancel_flg = 0;
			app.game_load_flg = 0;
			layer_zoom[1] = 1.0f;
			GSYS.res_unload_req_flg = 1;
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
			key_buf_clear();
			if (app.scr_flg[101] == 2) {
				__setColor(app, 0xffffff);
			} else {
				__setColor(app, 0);
			}
			_fillRect(0, 0, 960, 640);
			coroutine_make_flg = 1;
			break;
		// Phase 12 shows loading until coroutine_pha is 0, then enters the map in phase KEY_DIR_1.
		case 12:
			layer_zoom[1] = 1.0f;
			if (app.scr_flg[101] == 2) {
				__setColor(app, 0xffffff);
			} else {
				__setColor(app, 0);
			}
			_fillRect(0, 0, 960, 640);
			if (app.scr_flg[101] == 0) {
				draw_now_loading(app, app.sysTim,
				                 icade_col_par_get());
			}
			if (coroutine_pha == 0) {
				GSYS.route_ctrl_init(1);
				zoom_tx = zoom_ty = -1;
				app.gamPha = KEY_DIR_1;
				app.scr_flg[KEY_DIR_16] = KEY_DIR_4;
				app.now_loading_type = 0;
				// A nonzero scr_hensu[299], or scr_flg[KEY_DIR_25] equal to 2, uses 4 frames per
				// cell with the base table. Otherwise the map uses 6 frames per cell with the
				// world table.
				if (app.scr_hensu[299] == 0) {
					if (app.scr_flg[KEY_DIR_25] == 2) {
						cel_move_cnt = 4;
						nuru_chk_tbl = nuru_chk_tbl_base;
					} else {
						cel_move_cnt = 6;
						nuru_chk_tbl = nuru_chk_tbl_world;
					}
				} else {
					cel_move_cnt = 4;
					nuru_chk_tbl = nuru_chk_tbl_base;
				}
				map_bgm_req_set(app);
			}
			shared_data.sys_window_flg = KEY_DIR_4;
			break;
		// The battle phases below hand each frame to their own routines.
		case 32:// バトル開始初期化
			pha_btl_ini(app);
			GSYS.route_ctrl_init(1);
			zoom_tx = zoom_ty = -1;
			ply_next_pos_init(app);
			break;
		case 49:// バトルリトライ前画面
			pha_btl_retry_ini(app);
			break;
		case 33:// バトル開始前の各処理
			pha_btl_ini_map(app);
			break;
		case 52:// バトル開始直前の塗りつぶし
			pha_btl_ini_map2(app);
			break;
		case 75:
			char_font_set(app, KEY_DIR_4);
			__setColor(app, 0);
			_fillRect(0, 0, 960, 640);
			draw_now_loading(app, app.sysTim,
			                 icade_col_par_get());
			// Phase 75 shows loading for 6 frames, counted by ply_fbx_load_idx, and then goes to
			// 76.
			app.ply_fbx_load_idx++;
			if (app.ply_fbx_load_idx >= 6) {
				app.gamPha = 76;
				app.ply_fbx_load_idx = 0;
			}
			break;
		case 76:
			pha_btl_ini2(app);
			break;
		case 77:
			pha_btl_ini3(app);
			break;
		case 34:
			pha_btl(app);
			break;
		// Phase 13 is the main map frame. sync_time starts each frame at KEY_DIR_ALL.
		case 13:
			player_move_flg = 0;
			shared_data.sys_window_flg |= KEY_DIR_4;
			snd_on_off_chk(app);
			app.sync_time = KEY_DIR_ALL;
			// While rireki_disp_flg is set, movement and scripts are skipped and only the drawing
			// flags are adjusted.
			if (app.rireki_disp_flg != 0) {
				app.cptDrw |= app.msgFlg;
				// Bits 512 and 8 of cptDrw are cleared while effect state 1 to 3 runs, or while
				// effect requests exceed tefe_lock_cnt, unless mov_next_flg is set.
				if (((app.efe_draw_flg & 127) == 2 || (app.efe_draw_flg & 127) == 3 || (app.efe_draw_flg & 127) == 1
				    || (shared_data.effect_req_cnt > app.tefe_lock_cnt && app.gamPha != KEY_DIR_MAX))
				   && app.mov_next_flg == false) {
					app.cptDrw &= -521;
				}
				if (app.scr_msg_wait == 2) {
					if (app.uin_cnt > 0) {
						app.uin_cnt_copy = app.uin_cnt;
					}
					app.uin_cnt = 0;
				}
				if (app.scr_msg_wait == 3 || app.scr_msg_wait == 4) {
					cptDraw_clr(app,app.bup_not_clr);
				}
			} else {
				// Route movement runs only with no script lock, no message wait, no running effect
				// (or bit 128 set) and no menu open. Every other case cancels the route and the
				// clicked target.
				if (!Scr_lock_chk(app) && app.scr_msg_wait == 0) {
					if (app.efe_draw_flg == 0 || (app.efe_draw_flg & 128) != 0) {
						if (app.mnuFlg == 0) {
							GSYS.route_ctrl_exec();
							if (app.sys_save[KEY_DIR_19] == 0) {
								app.key_pad_chg_draw = 1;
							}
							if (app.heal_auto_pha != 0) {
								GSYS.route_ctrl_init(1);		// 移動経路を無効にする
								ply_next_pos_init(app);		// クリックした場所をリセット
								zoom_tx = zoom_ty = -1;
							}
						} else {
							GSYS.route_ctrl_init(1);		// 移動経路を無効にする
							ply_next_pos_init(app);		// クリックした場所をリセット
						}
					} else {
						GSYS.route_ctrl_init(1);		// 移動経路を無効にする
						ply_next_pos_init(app);		// クリックした場所をリセット
					}
				} else {
					GSYS.route_ctrl_init(1);		// 移動経路を無効にする
					ply_next_pos_init(app);		// クリックした場所をリセット
				}
				// If run_scr starts a game load, the flag is cleared and the frame ends before
				// painting.
				run_scr(app);
				if (app.game_load_flg != 0) {
					app.game_load_flg = 0;
					break;
				}
				// sync_time becomes 90 with a menu or cptDrw bits 5128, or 60 while the script is
				// locked or waiting.
				if (app.mnuFlg != 0 || (app.cptDrw & 5128) != 0) {
					app.sync_time = 90;
				} else if (Scr_lock_chk(app) || app.scr_msg_wait != 0) {
					app.sync_time = 60;
				}
			}
			paint_scr(app);
			game_end_chk(app);
			// cock_half_wait counts up to KEY_DIR_28 while there is no movement input. It resets
			// to 0 on direction input or a pending target of 0 or more.
			if (player_move_flg == 0 && shared_data.key_deg == -1 && !icade_move_key_on()) {
				if (app.cock_half_wait < KEY_DIR_28) {
					app.cock_half_wait++;
				}
			} else if (shared_data.key_deg != -1 || icade_move_key_on() || app.ply_next_pos_x >= 0 || app.ply_next_pos_y >= 0) {
				app.cock_half_wait = 0;
			}
			break;
		case 47:
			pha_btl_end_ini(app);
			break;
		case 37:
			pha_btl_end(app);
			break;
		// Phase 71 waits genCnt frames, then returns to the map. It reloads map characters and
		// fonts if flagged, and restores the saved layer zoom.
		case 71:
			if (app.genCnt > 0) {
				app.genCnt--;
				break;
			}
			map_chr_img_set(app, app.scr_hensu[299]);
			if (app.map_op_del_flg) {
				if (app.scr_hensu[299] == 0) {
					char_font_set(app, KEY_DIR_20);
				} else {
					char_font_set(app, USER_KEY_BUTTON_MAX);
				}
				app.map_op_del_flg = false;
			}
			// scr_hensu[261] equal to 2 plays effect 5 once and resets it to 0.
			if (app.scr_hensu[261] == 2) {
				app.scr_hensu[261] = 0;
				efe_set(app, KEY_DIR_1, 5, 0, 0, 0);
			}
			app.mnuFlg = 0;
			app.selMnu = 0;
			app.map_rewrite_flg = 1;
			app.gamPha = KEY_DIR_1;
			app.bk_gamPha = KEY_DIR_1;
			shared_data.sys_window_flg &= -33;
			shared_data.key_spr_not_draw = 0;
			__setColor(app, 0);
			_fillRect(0, 0, 960, 640);
			if (app.bk_layer_zoom != 0.0f) {
				layer_zoom[1] = app.bk_layer_zoom;
				app.bk_layer_zoom = 0.0f;
			}
			key_buf_clear();
			// Pending point spending is settled here in the same way as phase 5.
			if (app.btl_shouhi_agp_num != 0) {
				sint_add(app, app.kakin_hensu, 0, app.btl_shouhi_agp_num);
				data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
				kakin_point_update(app);
				app.btl_shouhi_agp_num = 0;
			}
			break;
		// Phases 38 and 39 show game over. Phase 38 is a one-frame setup.
		case 38:
			app.gamPha = KEY_DIR_27;
			app.genCnt = 0;
			app.sftKeyChg = 0;
			app.sftKeyChg2 = 0;
			app.q_active = 0;
			app.q_active2 = 0;
			goto case 39;
		case 39:
			shared_data.sys_window_flg = KEY_DIR_4;
			snd_on_off_chk(app);
			app.genCnt++;
			// The question becomes active after 5 frames, which keeps the press that ended the
			// battle from answering it.
			if (app.q_active == 0 && app.genCnt > 5) {
				app.q_active = 1;
				app.selAsk = 0;
				app.q_selAsk = 0;
			}
			__setColor(app, 0);
			_fillRect(0, 0, 960, 640);
			window_draw3(app, 80, 160, 800, 320, 8);
			__setColor(app, 0xffffff);
			setFont(0, KEY_DIR_20);
			if (japan) {
				if (app.q_active2 == 0) {
					_drawStringWidthCenter("ゲームオーバー", 480, 188+app.fonty);
				}
				// The shown points add stored and pending spending.
				_drawStringWidthCenter("現在の所持ＡＧ２Ｐ：" + (sint_get(app, app.kakin_hensu, 0) + app.btl_shouhi_agp_num), 480, 428+app.fonty);
			} else {
				if (app.q_active2 == 0) {
					_drawStringWidthCenter("Game Over", 480, 188+app.fonty);
				}
				_drawStringWidthCenter("Current AG2P: " + (sint_get(app, app.kakin_hensu, 0) + app.btl_shouhi_agp_num), 480, 428+app.fonty);
			}
			setFont(0, KEY_DIR_12);
			// q_active2 marks the 100-point retry confirmation: choice 0 plays effect 14 and
			// choice 1 returns.
			if (app.q_active == 1) {
				if (app.q_active2 == 0 || app.efe_draw_flg != 0) {
					q_select(app);
				}
				if (app.q_active2 != 0) {
					int skjFlg = 0;
					setFont(0, KEY_DIR_18);
					if (japan) {
						_drawStringWidthCenter("100AG2Pを消費し、途中から戦闘を再開します。", 480, 188+app.fonty);
						_drawStringWidthCenter("よろしいですか？", 480, 250+app.fonty);
					} else {
						_drawStringWidthCenter("Using 100 AG2P will resume the previous battle.", 480, 188+app.fonty);
						_drawStringWidthCenter("Is this okay?", 480, 250+app.fonty);
					}
					for (cnt1=0;cnt1<2;cnt1++) {
						n = KEY_DIR_20;
						sx = 1;
						__setColor(app, 0xffffff);
						if (cnt1 == app.q_selAsk) {
							n = 16448;
							__setColor(app, 0xffff00);
							setHutiColor(app, 0);
							sx |= 4;
						}
						// Correction is turned off while the button tap areas are registered, then
						// turned back on.
						app.sys_key_req_hosei_flg = 0;
						window_draw3(app, 82, 312+cnt1*62-4, 800, KEY_DIR_30, n);
						sys_key_req(KEY_DIR_0+cnt1, 80, 312+cnt1*62-6, 800, KEY_DIR_MENU, 1, 2);
						app.sys_key_req_hosei_flg = 1;
						if (japan) {
							drawString_sub(app, ask_str2[cnt1], 480, 312+cnt1*62, sx);
						} else {
							drawString_sub(app, e_ask_str2[cnt1], 480, 312+cnt1*62, sx);
						}
					}
					setFont(0, KEY_DIR_12);
					// A tap on the current button confirms. A tap on the other button only moves
					// the cursor (skjFlg 2) and blocks confirmation this frame.
					if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 12288L) != 0) {
						cnt1 = app.q_selAsk;
						app.q_selAsk = (sbyte)get_sc_key_idx(app.joyTrg & 12288L);
						if (cnt1 == app.q_selAsk) {
							skjFlg = 1;
						} else {
							snd_req_sub(app, KEY_DIR_3, 1);
							skjFlg = 2;
						}
					}
					if (skjFlg != 2) {
						if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || skjFlg != 0) {		// 決定
							snd_req_sub(app, KEY_DIR_4, 1);
							if (app.q_selAsk == 0) {
								efe_set(app, 14, 5, 0, 0, 0);
							} else {
								app.q_active2 = 0;
							}
						} else if ((app.joyCnt & 9L) != 0) {			// 左又は右
							// A held bit in mask 9 toggles between 0 and 1 through (x + 1) & 1.
							snd_req_sub(app, KEY_DIR_3, 1);
							app.q_selAsk = (sbyte)((app.q_selAsk+1) & 1);
						}
					}
				}
			}
			cock_waku_draw(app, 1);
			// When the effect ends the screen is blacked out. With no effect, leaving phase
			// KEY_DIR_27 clears scr_flg[59].
			if (app.efe_draw_flg != 0) {			// 描画
				disp_efe_ctrl(app);
				if ((app.efe_draw_flg & 128) != 0) {
					__setColor(app, 0);
					_fillRect(0, 0, 960, 640);
				} else {
					efe_draw(app);
				}
			} else if (app.gamPha != KEY_DIR_27) {
				__setColor(app, 0);
				_fillRect(0, 0, 960, 640);
				app.scr_flg[59] = 0;
			}
			break;
		// Phase 40 sets up the world map view, storing the player count and resetting menu
		// selections.
		case 40:
			app.gamPha = KEY_DIR_29;
			app.sftKeyChg2 = 0;
			app.sftKeyChg = 3;
			app.map_name_pha = 0;
			if (all_warp_use_chk(app)==0) {
				app.sftKeyChg2 = 0;
			}
			app.player_max = (sbyte)player_num_get(app);
			app.selCurPos = (sbyte)(app.show_chr = 0);
			world_map_show_init(app);
			shared_data.key_spr_not_draw = 1;
			app.selEqu = 0;
			app.genCnt = 0;
			app.selOpt = 0;
			app.selMnu = 0;
			break;
		// Phase 41 shows the world map. Event characters with a nonzero flag and no KEY_DIR_SHARP
		// bits keep updating.
		case 41:
			app.sync_time = 90;
			snd_on_off_chk(app);
			for (cnt1=0;cnt1<app.eveChrCnt;cnt1++) {
				if (app.gchr_flg[cnt1] != 0 && ((app.gchr_flg[cnt1] & KEY_DIR_SHARP) == 0)) {
					gchr_cnt_ctrl(app, cnt1);
				}
			}
			paint_scr(app);
			world_map_show(app);
			cock_waku_draw(app, 0);
			// Soft key 1 starts an exit effect that returns to bk_gamPha.
			if (app.efe_draw_flg == 0) {
				if ((app.joyTrg & _KEY_DIR_SOFT1) != 0) {
					snd_req_sub(app, KEY_DIR_5, 1);
					efe_set(app, 14, 5, 0, 0, 0);
					app.efe_end_next_pha = (short)app.bk_gamPha;
					app.sync_time = KEY_DIR_ALL;
				}
			} else {
				disp_efe_ctrl(app);
				// A negative efe_end_next_pha means the exit has begun, so the image and menu
				// selections are released. It is reset to 0 at the end of the frame.
				if (app.efe_end_next_pha < 0) {
					image_delete(app, 1);
					shared_data.key_spr_not_draw = 0;
					app.sftKeyChg = 2;
					app.sftKeyChg2 = 5;
					app.selEqu = 0;
					app.genCnt = 0;
					app.selOpt = 0;
					app.selMnu = 0;
					app.selSys = 0;
					app.selGrp = 0;
				}
				if ((app.efe_draw_flg & 128) != 0) {
					if ((app.efe_draw_flg & 127) == KEY_DIR_1) {
						app.efe_draw_flg = 0;
					}
				} else {
					efe_draw(app);
				}
			}
			break;
		// Phase 58 sets up controller key configuration once and continues into 59.
		case 58:									//Icadeの設定
			icade_config_init(app);
			app.gamPha = 59;
			goto case 59;
		case 59:
			int wk_pos_bai_flg2 = draw_pos_bai_flg;			//Icadeキーコンフィグでフリップ期間中の矢印が出ない対応
			draw_pos_bai_flg = 0;							//Icadeキーコンフィグでフリップ期間中の矢印が出ない対応
			icade_config_ctrl(app);
			draw_pos_bai_flg = wk_pos_bai_flg2;				//Icadeキーコンフィグでフリップ期間中の矢印が出ない対応
			break;
		// The help menu follows the same pattern as load, checking KEY_DIR_6.
		case 14:								//main menu<HELP>-------------------
			menu_help_init(app);
			goto case 18;
		case 18:
			draw_title(app);							//早く出すため
			menu_help_ctrl(app);
			if (app.gamPha == KEY_DIR_6) {
				title_menu_back(app);
				if (app.menu_act_time != 0 || app.title_menu_end_flg == 0) {
					menu_help_draw(app);
				}
				title_menu_back_end(app);
				if (app.title_jump != 0) {
					cock_waku_draw(app, 0);
				}
			}
			break;								//<HELP>--end--
		case 17:								//main menu<OPTION>-----------------
			menu_option_init(app);
			goto case 19;
		case 19:
			draw_title(app);							//早く出すため
			// sub_menu_flg 0, 1 and 2 each select a matching control and draw pair.
			if (app.sub_menu_flg == 0) {
				menu_option_ctrl(app);
			} else if (app.sub_menu_flg == 1) {
				menu_setting_ctrl(app);
			} else if (app.sub_menu_flg == 2) {
				menu_pos_setting_ctrl(app);
			}
			if (app.gamPha == KEY_DIR_7) {
				title_menu_back(app);
				if (app.menu_act_time != 0 || app.title_menu_end_flg == 0) {
					if (app.sub_menu_flg == 0) {
						menu_option_draw(app);
					} else if (app.sub_menu_flg == 1) {
						menu_setting_draw(app);
					} else if (app.sub_menu_flg == 2) {
						menu_pos_setting_draw(app);
					}
				}
				title_menu_back_end(app);
				if (app.title_jump != 0) {
					cock_waku_draw(app, 0);
				}
			}
			break;
		// Phases 80 and 81 show the review menu; it is drawn only while kakin_chk_ctrl keeps the
		// phase at 81.
		case 80:
			app.selGrp = 4;
			app.selSys = 1;
			app.sftKeyChg = 4;
			app.sftKeyChg2 = 0;
			app.gamPha = 81;
			if (japan) {
				app.menu_title = "レビュー";
			} else {
				app.menu_title = "Review";
			}
			goto case 81;
		case 81:
			draw_title(app);
			kakin_chk_ctrl(app);
			if (app.gamPha == 81) {
				kakin_menu_draw(app, 0);
				cock_waku_draw(app, 0);
			}
			break;
		// Phase 50 starts the credits with credit_timer -6 and stops the music.
		case 50:								//クレジット
			app.gamPha = KEY_DIR_SC_UP;
			app.sftKeyChg = KEY_DIR_6;
			app.sftKeyChg2 = 0;
			app.credit_timer = -6;
			app.credit_img_idx = 0;
			app.credit_img_idx2 = 0;
			app.credit_idx = 0;
			__setColor(app, 0);
			_fillRect(0, 0, 960, 640);
			bgm_stop(app);
			break;
		}
		// After the dispatch, a blackout requested this frame is drawn over everything.
		pad_chg_chk(app);
		if (back_draw_cnt > 0) {
			__setColor(app, 0);
			_fillRect(0, 0, 960, 640);
		}
		// A -1 in efe_end_next_pha lasts exactly one frame before returning to 0.
		if (app.efe_end_next_pha == -1) {
			app.efe_end_next_pha = 0;
		}
		// A nonzero soft_all_chg_chk sets both labels to entry 0.
		if (soft_all_chg_chk(app) != 0) {
			if (japan) {
				_setSoftLabel(app, 1, sftKeyTbl[0]);
				_setSoftLabel(app, 0, sftKeyTbl[0]);
			} else {
				_setSoftLabel(app, 1, e_sftKeyTbl[0]);
				_setSoftLabel(app, 0, e_sftKeyTbl[0]);
			}
		}
		// -1 means no request. Labels are rewritten only when they change, and the request is used
		// up each frame; for example, sftKeyChg 3 with sftKeyNum 3 redraws nothing.
		if (app.sftKeyChg != -1) {
			if (app.sftKeyNum != app.sftKeyChg) {		// ボタン設定が変更されるときだけラベル設定
				if (japan) {
					_setSoftLabel(app, 0, sftKeyTbl[app.sftKeyChg]);
				} else {
					_setSoftLabel(app, 0, e_sftKeyTbl[app.sftKeyChg]);
				}
				app.sftKeyNum = app.sftKeyChg;
			}
			app.sftKeyChg = -1;
		}
		if (app.sftKeyChg2 != -1) {
			// During btl_tut_flg, a request for label 6 becomes label 0.
			if (app.btl_tut_flg != 0 && app.sftKeyChg2 == 6) {
				app.sftKeyChg2 = 0;
			}
			if (app.sftKeyNum2 != app.sftKeyChg2) {		// ボタン設定が変更されるときだけラベル設定
				if (japan) {
					_setSoftLabel(app, 1, sftKeyTbl[app.sftKeyChg2]);
				} else {
					_setSoftLabel(app, 1, e_sftKeyTbl[app.sftKeyChg2]);
				}
				app.sftKeyNum2 = app.sftKeyChg2;
			}
			app.sftKeyChg2 = -1;
		}
		// This check pairs with chr_soubi_keep at the start of the frame and runs whenever
		// keep_data_chk_start is set.
		if (app.keep_data_chk_start != 0) {
			ijyou_soubi_chk(app);
		}
	}
}
