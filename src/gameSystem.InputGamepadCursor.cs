/*
 * Turns on-screen button rectangles and gamepad button presses into joystick bit flags in
 * gameLibWork, and moves a selection cursor over a grid of buttons. check_dim_key_get builds the
 * grid check_key_dim_tbl (10 columns per row) by taking buttons in row-major order.
 * dim_key_move_ctrl then runs once per frame. It reads mapped buttons through icade_joy_data_get,
 * steps the cursor with dim_key_csr_move, and ORs results into joy, joyAdd, joyTrg, joyAddTrg and
 * joyNowTrg. Button assignments live in sys_save slots 102–108, which icade_joy_data_work_set
 * turns into lookup tables. The remaining helpers return timed cursor zoom, colour and font pulses
 * from sysTim.
 */
using UnityEngine;

public partial class gameSystem {
#region - dim_key_move_ctrl()

/// <summary>
/// Runs once per frame. It counts down timers, handles a pending touch selection, builds held and
/// trigger bits, and moves the cursor with auto-repeat. At the end it clears dim_key_flg and
/// tag_typ_flg, so the requests set through sys_key_req_num_tag last for one frame only.
/// </summary>
private void dim_key_move_ctrl(){
	int dim_key_flg_wk;
	int num;
	long joyNowPush;
	long joyTrgWk = 0;
	long reset_joy = 0;
	long joyAnalog = 0;
	
	// menu_ok_wait is set to 2 whenever menu or back fires. While it is above 0, later requests
	// are discarded, so one press cannot fire twice on consecutive frames.
	if( menu_ok_wait > 0 )		menu_ok_wait --;
	if( sys_key_clr_time > 0 ) 	sys_key_clr_time--;

	l_code_escape_on = false;
	bool l_code_menu_on = false;

	code_escape_on = false;
	code_menu_on   = false;
	
	int scr_pos = 0;
	
	GameLib gb    = gameLibWork;
	
	real_ana_key_old = real_ana_key;
	real_ana_key = 0;



	
	dim_key_flg_wk = dim_key_flg;
	trb_button_ret = 0;
	map_trb_button_ret = 0;
	icade_opt_chg_btn = -1;
	icade_page_over = 0;
	icade_joy_mem = 0;
	
	if( battle_auto_wait > 0 )		battle_auto_wait --;
	if( battle_auto_trg > 0 ) 		battle_auto_trg--;
	if( battle_semi_auto_trg > 0 ) 	battle_semi_auto_trg--;
	if( battle_waza_trg > 0 ) 		battle_waza_trg--;
	
	
	
	
	// Tag bit 4096 with a pending selection and a button number of 4 or more records a
	// reassignment request for icade_opt_chk. That request is the grid entry's number plus the
	// pressed button. The pending selection is then cancelled.
	if( (tag_typ_flg & 4096) != 0 && sys_key_flg == 1 &&
		icade_btn_num >= 4 ) {
		num = check_key_dim_tbl[check_dim_key_csr_x][check_dim_key_csr_y];
		if( num != -1 ) {
			int typ = (int)sys_button_key[num, KEY_DIR_1];
			if( typ == KEY_DIR_0 ) {
				int btnNum = (int)sys_button_key[num, KEY_DIR_0];
				icade_opt_chg_num = btnNum;
				icade_opt_chg_btn = icade_btn_num;
				sys_key_flg = 0;
			}
		}
	}
	
	// A value of 1 means a press arrived. With dim_key_flg set, the press is replayed as a touch
	// (action 1) at the selected entry's top-left corner; otherwise the mapped buttons are read
	// directly. Moving to state 2 makes this run once. A negative value ends the press with action
	// 2 at the remembered index and resets the state to 0.
	if( sys_menu_csr_select == 1 ){
		sys_key_clr_time = 2;
		sys_key_flg = 0;
		sys_menu_csr_select = 2;
		if(dim_key_flg_wk != 0) {
			sys_menu_csr_select_idx = num = check_key_dim_tbl[check_dim_key_csr_x][check_dim_key_csr_y];
			sys_key_chk( (int)sys_button_key[num, 0], (int)sys_button_key[num, 1], 1 );
		}
		else{
			joyTrgWk = icade_joy_data_get( icade_btn_num );
			// Trigger bits are published only while icade_btn_on_cnt is positive. icade_joy_mem
			// still records them, which refreshes that counter at the end of the frame.
			if( icade_btn_on_cnt > 0 ) {
				gameLibWork.joyTrg |= joyTrgWk;
				gameLibWork.joyNowTrg |= joyTrgWk;
			}
			icade_joy_mem |= joyTrgWk;
		}
		sys_menu_csr_add_x = sys_menu_csr_add_y = 0;
	}
	else if( sys_menu_csr_select < 0 ){
		sys_key_flg = 0;
		sys_menu_csr_select = 0;
		if(dim_key_flg_wk != 0) {
			sys_key_chk( (int)sys_button_key[sys_menu_csr_select_idx, 0], (int)sys_button_key[sys_menu_csr_select_idx,1], 2 );
		}
		sys_menu_csr_add_x = sys_menu_csr_add_y = 0;
	}
	
	reset_gpad_key = 0;
	
	old_gpad_key = new_gpad_key;
	ios_save_scut_flg = 0;
	
	
	
	global_joy     = reset_joy = joyAnalog;
	// reset_joy is joyAnalog with the bits of 201 removed. It becomes next frame's old_gpad_key
	// through new_gpad_key.
	reset_joy &= ~201L;
	

	
	// global_trg keeps the bits set now but not last frame, which are the rising edges.
	// reset_gpad_key is the complement of the bits held last frame and released now. Example: old
	// 0b0110 and reset_joy 0b0100 give old & ~reset_joy = 0b0010, so ANDing with reset_gpad_key
	// clears only bit 1.
	global_trg = joyTrgWk = (((old_gpad_key & joyAnalog) ^ -1) & joyAnalog);
	reset_gpad_key = ((old_gpad_key & (reset_joy ^ -1)) ^ -1);

	
	
	new_gpad_key = reset_joy;






	// Trigger handling needs _KEY_DIR_SELECT clear in joyAnalog. It also needs a rising edge, a
	// menu or back request, or a pending selection.
	if( (joyAnalog & _KEY_DIR_SELECT) == 0 ) {
		if(
           l_code_menu_on ||
           l_code_escape_on ||
           joyTrgWk != 0 ||
           sys_key_flg == 1
		) {
			// Resetting the repeat timer to 0 lets the cursor move on this same frame. A pending
			// selection advances from state 1 to 2.
			sys_move_key_timer = 0;
			if( sys_key_flg == 1 ) sys_key_flg = 2;
			
			
			
			joyNowPush = icade_joy_data_get(icade_btn_num) | joyTrgWk;
			// Tag bits 8192, 16384, 32768 and 65536 suppress the joy bits 64, 128, 8 and 1.
			// dim_key_csr_move raises these same bits when the cursor wraps, so the page-over
			// trigger replaces the plain button bit.
			if( (tag_typ_flg & 8192) != 0 ) 	joyNowPush &= ~64L;
			if( (tag_typ_flg & 16384) != 0 ) 	joyNowPush &= ~128L;
			if( (tag_typ_flg & 32768) != 0 ) 	joyNowPush &= ~8L;
			if( (tag_typ_flg & 65536) != 0 ) 	joyNowPush &= ~1L;
			
			gameLibWork.joyTrg |= joyNowPush;
			gameLibWork.joyAddTrg |= joyNowPush;
			gameLibWork.joyNowTrg |= joyNowPush;
			icade_joy_mem |= joyNowPush;
			btntrg_tag_typ_set();

			
			// Runs after icade_joy_data_get has set the menu and escape flags, so this is the
			// point where they can still be discarded.
			if( menu_ok_wait > 0 ) {
				l_code_escape_on = code_escape_on = false;
				l_code_menu_on = code_menu_on = false;
			}
			

			if(l_code_escape_on || code_escape_on) {
				menu_ok_wait = 2;
				onKeyEventBack(1);
			}
			
			
			if(l_code_menu_on || code_menu_on) {
				menu_ok_wait = 2;
				onKeyEventMenu();
			}
		}
	}

	// Held bits: passing KEY_DIR_0 makes icade_joy_data_get scan every button. The tag-mapped
	// direction buttons are added, and bits released since last frame are removed.
	joyNowPush = icade_joy_data_get(KEY_DIR_0);
	joyNowPush = joyNowPush | dim_key_tag_dir_btn_get(0x80|0x100|0x200|0x400);
	

	joyNowPush = joyNowPush | reset_joy;
	joyNowPush &= reset_gpad_key;
		
	// While any of these is nonzero, the four direction bits are stripped. DEF_KEY_MOVE is added
	// to reset_gpad_key, so the AND below keeps those bits in gb.joy.
	if( trb_button_ret != 0 || scr_pos != 0 || zoom_up_down_flg_old != 0 ){
		joyNowPush &= ~64L;
		joyNowPush &= ~128L;
		joyNowPush &= ~8L;
		joyNowPush &= ~1L;
		reset_gpad_key |= DEF_KEY_MOVE;
	}

	// The counter is decremented before it is re-armed. It holds for 2 frames after scr_pos and 1
	// frame after trb_button_ret.
	if( zoom_up_down_flg_old > 0 ) zoom_up_down_flg_old--;
	if( scr_pos != 0 ) zoom_up_down_flg_old = 2;
	else if( trb_button_ret != 0 && zoom_up_down_flg_old == 0 ){
		zoom_up_down_flg_old = 1;
	}

	if( (tag_typ_flg & 8192) != 0 ) 	joyNowPush &= ~64L;
	if( (tag_typ_flg & 16384) != 0 ) 	joyNowPush &= ~128L;
	if( (tag_typ_flg & 32768) != 0 ) 	joyNowPush &= ~8L;
	if( (tag_typ_flg & 65536) != 0 ) 	joyNowPush &= ~1L;
	
	// The AND drops released bits before the OR adds current ones, so a bit stays in gb.joy only
	// while it is held.
	gb.joy &= reset_gpad_key;
	gb.joyAdd &= reset_gpad_key;
	gb.joy |= joyNowPush;
	gb.joyAdd |= joyNowPush;

	icade_joy_mem |= joyNowPush;

	// Auto-repeat: the cursor moves when the timer is 0, and again once it reaches 8. It is then
	// set back to 4, so further moves come every 4 frames. A repeat replays the delta saved at the
	// first move.
	if( sys_key_flg != 0 ) {
		
		if(sys_move_key_timer == 0 || sys_move_key_timer >= 8 ){
			if(sys_move_key_timer >= 8 ){
				sys_move_key_timer = 4;

				sys_menu_csr_add_x = sys_menu_csr_add_x_old;
				sys_menu_csr_add_y = sys_menu_csr_add_y_old;
				btntrg_tag_typ_set();
			}
			else{
				sys_menu_csr_add_x_old = sys_menu_csr_add_x;
				sys_menu_csr_add_y_old = sys_menu_csr_add_y;
			}
			dim_key_csr_move(sys_menu_csr_add_x, sys_menu_csr_add_y );
			sys_menu_csr_add_x = sys_menu_csr_add_y = 0;
		}
		
	}
	
	
	// State 3 lasts exactly one pass through the move step above.
	if(sys_key_flg == 3){
		sys_key_flg = 0;
	}


	// sys_key_wait counts down only while no selection is pending.
	if( sys_key_flg == 0 && sys_key_wait > 0 ) sys_key_wait--;
	
	sys_move_key_timer ++;
	
	dim_key_flg = 0;
	tag_typ_flg = 0;
	
	icade_cur_snd_ok = 1;
	icade_cur_loop_typ = 0;
	icase_joy_act_clr();
	
	// Any input this frame sets the counter to 99999. A value between 0 and 99999 counts down once
	// per frame without input, while 99999 itself is left as it is.
	if( icade_joy_mem != 0 ) icade_btn_on_cnt = 99999;
	else{
		if( icade_btn_on_cnt > 0 && icade_btn_on_cnt != 99999 ) icade_btn_on_cnt --;
	}
	
	// While zooming, the bits of 201 are removed from every published joy word and from
	// icade_joy_mem.
	if( zoom_down_flg != 0 || zoom_up_flg != 0 ){
		global_trg &= ~201L;
		global_joy &= ~201L;


		global_trg &= ~201L;
		gb.joy &= ~201L;
		gb.joyAdd &= ~201L;
		gb.joyTrg &= ~201L;
		gb.joyAddTrg &= ~201L;
		
		icade_joy_mem &= ~201L;
	}

    
	st_select_key = 0;
}
#endregion
#region - btntrg_tag_typ_set()
/// <summary>
/// Turns the pending cursor delta into a direction index: x &lt; 0 gives 3, x &gt; 0 gives 1, y
/// &lt; 0 gives 0 and y &gt; 0 gives 2, with x checked first. With tag bit 11, the index goes to
/// icade_btn_num_trg for icade_opt_chk. Matching directional tags raise their tagged button's joy
/// bit as a trigger.
/// </summary>
private void btntrg_tag_typ_set(){
	long joyNowPush;
	GameLib gb = gameLibWork;
	
	int idx = -1;
	if(sys_menu_csr_add_x < 0)
		idx = 3;
	else if(sys_menu_csr_add_x > 0)
		idx = 1;
	else if(sys_menu_csr_add_y < 0)
		idx = 0;
	else if(sys_menu_csr_add_y > 0)
		idx = 2;
	
	
	if( (tag_typ_flg & (1 << 11)) != 0 ) {
		if( idx == 3 ||
			idx == 1 ||
			idx == 0 ||
			idx == 2 ) {
			icade_btn_num_trg = idx;
		}
	}
	
	if( (tag_typ_flg & (1 << 7)) != 0 && idx == 0 ) {
		joyNowPush = dim_key_tag_dir_btn_get( 1 << 7 );
		gb.joyTrg |= joyNowPush;
		gb.joyAddTrg |= joyNowPush;
		gb.joyNowTrg |= joyNowPush;
		icade_joy_mem |= joyNowPush;
	}
	else if( (tag_typ_flg & SYS_KEY_BUTTON_OFF) != 0 && idx == 2 ) {
		joyNowPush = dim_key_tag_dir_btn_get( SYS_KEY_BUTTON_OFF );
		gb.joyTrg |= joyNowPush;
		gb.joyAddTrg |= joyNowPush;
		gb.joyNowTrg |= joyNowPush;
		icade_joy_mem |= joyNowPush;
	}
	if( (tag_typ_flg & SYS_KEY_BUTTON_MOVE_END) != 0 && idx == 3 ){
		joyNowPush = dim_key_tag_dir_btn_get( SYS_KEY_BUTTON_MOVE_END );
		gb.joyTrg |= joyNowPush;
		gb.joyAddTrg |= joyNowPush;
		gb.joyNowTrg |= joyNowPush;
		icade_joy_mem |= joyNowPush;
	}
	else if( (tag_typ_flg & SYS_KEY_BUTTON_ON) != 0 && idx == 1 ){
		joyNowPush = dim_key_tag_dir_btn_get( SYS_KEY_BUTTON_ON );
		gb.joyTrg |= joyNowPush;
		gb.joyAddTrg |= joyNowPush;
		gb.joyNowTrg |= joyNowPush;
		icade_joy_mem |= joyNowPush;
	}
}

#endregion
#region - dim_key_csr_move()
/// <summary>
/// Moves the cursor by (addx, addy) over a grid of 10 columns and check_key_dim_y rows. A negative
/// row adds the row count, and a row past the end goes to 0. Example: with 3 rows, row 2 plus 1
/// becomes row 0.
/// </summary>
private void dim_key_csr_move( int addx,int addy ){
	int cx,cy;
	int last_x,last_y;
	int snd_ok;
	int csr_move;
	GameLib gb;
	
	if( check_key_dim_y > 0 ){
		if( addx != 0 || addy != 0 ) {
			cx = check_dim_key_csr_x;
			cy = check_dim_key_csr_y;
			check_dim_key_csr_x += addx;
			check_dim_key_csr_y += addy;
			while( check_dim_key_csr_y < 0 ) {
				check_dim_key_csr_y += check_key_dim_y;
			}
			while( check_dim_key_csr_y >= check_key_dim_y ) {
				check_dim_key_csr_y = 0;
			}
			while( check_dim_key_csr_x < 0 ) {
				check_dim_key_csr_x += 10;
			}
			last_x = 0;
			last_y = 0;
			// Empty cells (-1) are skipped. With addx > 0 the column resets to 0. With addx < 0,
			// or when icade_cur_loop_typ is 0, the column steps left. Loop type 1 also resets or
			// steps the row. The loop ends on a filled cell or when the column or row drops below
			// 0, which is clamped next. last_x and last_y record that a skip happened.
			while( check_dim_key_csr_x >= 0 && check_dim_key_csr_y >= 0 && check_key_dim_tbl[check_dim_key_csr_x][check_dim_key_csr_y] == -1 ) {
				if( addx > 0 ) {
					check_dim_key_csr_x = 0;
					last_x = 1;
				}
				else if(addx < 0 || icade_cur_loop_typ == 0){
					check_dim_key_csr_x --;
					last_x = -1;
				}
				
				if( icade_cur_loop_typ == 1 ) {
					if( addy > 0 ) {
						check_dim_key_csr_y = 0;
						last_y = 1;
					}
					else if( addy < 0 ){
						check_dim_key_csr_y --;
						last_y = -1;
					}
				}
			}
			if( check_dim_key_csr_x < 0 ) check_dim_key_csr_x = 0;
			if( check_dim_key_csr_y < 0 ) check_dim_key_csr_y = 0;
			snd_ok = icade_cur_snd_ok;
			// A skip in a direction whose tag bit is set becomes a page-over trigger. It records
			// the landing cell and mutes the move sound.
			if( last_x != 0 || last_y != 0 ) {
				long joyTrgWk;
				gb = gameLibWork;
				joyTrgWk = 0;
				if( last_x > 0 && (tag_typ_flg & 8192) != 0  ) 	joyTrgWk |= 64;
				else if( last_x < 0 && (tag_typ_flg & 16384) != 0 ) joyTrgWk |= 128;
				if( last_y > 0 && (tag_typ_flg & 32768) != 0 )		joyTrgWk |= 8;
				else if( last_y < 0 && (tag_typ_flg & 65536) != 0 ) 	joyTrgWk |= 1;
				if( joyTrgWk != 0   ) {
					gb.joyTrg |= joyTrgWk;
					gb.joyAddTrg |= joyTrgWk;
					gb.joyNowTrg |= joyTrgWk;
					icade_joy_mem |= joyTrgWk;
					icade_page_over = 1;
					icade_page_over_x = check_dim_key_csr_x;
					icade_page_over_y = check_dim_key_csr_y;
					snd_ok = 0;
				}
				
			}
			csr_move = 0;
			if( cx != check_dim_key_csr_x || cy != check_dim_key_csr_y ) csr_move = 1;
			// The selection and sound update only when dim_key_flg is set and the cell actually
			// changed.
			if( dim_key_flg != 0 ) {
				if( csr_move != 0 ) {
					icade_csr_move_num_set( check_dim_key_csr_x, check_dim_key_csr_y, snd_ok );
				}
			}
		}
	}
}

#endregion
#region - check_dim_key_get()
	/// <summary>
	/// Rebuilds the grid by asking chk_dim_near_idx for buttons in increasing key order (positions
	/// divided by 4). A button whose scaled y is greater than the previous one starts a new row,
	/// and the rest of the finished row is filled with -1. Example: scaled y values 0, 0, 5 give
	/// two entries in row 0 and one in row 1, so y_max is 2 and x_max is 2.
	/// </summary>
	private void check_dim_key_get(){
		int x,y,num;
		int scrEnd = 0;
		check_key_dim_min_idx = -1;
		check_key_dim_x = check_key_dim_y = 0;
		check_key_dim_x_max = check_key_dim_y_max = 0;
		while(scrEnd == 0 ){
			
			num = chk_dim_near_idx(check_key_dim_min_idx);
			if( check_key_dim_min_idx == -1 && num != -1 ) {
				check_key_dim_sx = 0;
				check_key_dim_sy = 0;
				check_key_dim_min_idx = num;
			}
			else if( num != -1 ) {
				x = (int)sys_button_key[num, 0] / 4;
				y = (int)sys_button_key[num, 1] / 4;
				if( y > check_key_dim_min_y) {
                    for(int i=check_key_dim_x; i<10; i++) {
						check_key_dim_tbl[i][check_key_dim_y] = -1;
					}
					check_key_dim_y ++;
					check_key_dim_y_max = check_key_dim_y;
					if( check_key_dim_x_max < check_key_dim_x ) check_key_dim_x_max = check_key_dim_x;
					check_key_dim_x = 0;
				}
				check_key_dim_min_idx = num;
			}
			else
				scrEnd = 1;
			if( scrEnd == 0 && check_key_dim_min_idx != -1 ) {
				
				
				check_key_dim_tbl[check_key_dim_x][check_key_dim_y] = check_key_dim_min_idx;
				check_key_dim_min_x = (int)sys_button_key[check_key_dim_min_idx, 0] / 4;
				check_key_dim_min_y = (int)sys_button_key[check_key_dim_min_idx, 1] / 4;
				check_key_dim_x ++;
			}
		}
		// Closes the last partial row the same way as inside the loop.
		if( check_key_dim_x > 0 ) {
            for (int i= check_key_dim_x; i < 10; i++) {
				check_key_dim_tbl[i][check_key_dim_y] = -1;
			}
			check_key_dim_y ++;
			check_key_dim_y_max = check_key_dim_y;
			if( check_key_dim_x_max < check_key_dim_x ) check_key_dim_x_max = check_key_dim_x;
		}
		
		// A pending target button number is applied once the grid has cells. A negative wait
		// becomes 0, and a positive wait counts down once per call. At 0 the cursor goes to the
		// first cell holding that number, or to (0,0) if none does, and the request resets to -1.
		// check_key_dim_min_idx serves as scratch here.
		if( check_dim_key_csr_num != -1 ) {
			if( check_dim_key_csr_num_chg_wait < 0 && check_key_dim_x_max > 0 && check_key_dim_y_max > 0 ) {
				check_dim_key_csr_num_chg_wait = 0;
			}
			if( check_dim_key_csr_num_chg_wait == 0 ) {
				if( check_key_dim_x_max > 0 && check_key_dim_y_max > 0 ) {
					int ex,edy;
					int end_break = 0;
					ex = edy = 0;
					for( y = 0; y < check_key_dim_y_max; y ++ ) {
						for( x = 0; x < check_key_dim_x_max; x ++ ) {
							check_key_dim_min_idx = check_key_dim_tbl[x][y];
							if(check_key_dim_min_idx != -1 ) {
								int btnNum = (int)sys_button_key[check_key_dim_min_idx, KEY_DIR_0];
								if( btnNum == check_dim_key_csr_num ) {
									ex = x;
									edy = y;
									end_break = 1;
									break;
								}
							}
						}
						if(end_break != 0) break;
					}
					check_dim_key_csr_x = ex;
					check_dim_key_csr_y = edy;
				}
				else{
					check_dim_key_csr_x = check_dim_key_csr_y = 0;
				}
				check_dim_key_csr_num = -1;
			}
			else if( check_dim_key_csr_num_chg_wait > 0 ){
				check_dim_key_csr_num_chg_wait --;
			}
		}
	}
#endregion
#region - chk_dim_near_idx()
/**
	指定ボタンの次の位置にある一番近いボタンのindexを返す
	@param	直近のボタンのindex（-1で先頭から）
*/
private int chk_dim_near_idx(int idx){
	// Returns the button with the smallest key y*SYS_KEY_BUTTON_MOVE_END + x that is strictly
	// greater than the given button's key, or -1 when there is none. Only buttons whose column 11
	// is 10 or 12–42 count. idx -1 leaves the threshold at -1, so the lowest key is found. When
	// buttons share a key, only the lowest index is ever returned.
	int i,num;
	int near = 9999999;
	int x,y;
	x = y = 0;
	num = -1;
	if( idx != -1 ) {
		x = (int)sys_button_key[idx, 0] / 4;
		y = (int)sys_button_key[idx, 1] / 4;
		idx = y * SYS_KEY_BUTTON_MOVE_END + x;
	}
	for( i = 0; i < KEY_ALL_WORK_IDX; i ++ ) {
		if( sys_button_key[i, KEY_DIR_0] != -1 ) {
			switch((int)sys_button_key[i, 11]) {
			case 10:	case 12:
			case 13:	case 14:	case 15:	case 16:	case 17:	case 18:
			case 19:	case 20:	case 21:	case 22:	case 23:	case 24:
			case 25:	case 26:	case 27:	case 28:	case 29:	case 30:
			case 31:	case 32:	case 33:	case 34:	case 35:	case 36:
			case 37:	case 38:	case 39:	case 40:	case 41:	case 42:
				x = (int)sys_button_key[i, 0] / 4;
				y = (int)sys_button_key[i, 1] / 4;
				if( (y * SYS_KEY_BUTTON_MOVE_END + x) < near && (y * SYS_KEY_BUTTON_MOVE_END + x) > idx ) {
					near = y * SYS_KEY_BUTTON_MOVE_END + x;
					num = i;
				}
				break;
			default:
				break;
			}
		}
	}
	return num;
}
#endregion
#region - sys_key_resize()
	/// <summary>
	/// Restores each active rectangle from columns 4–7 into 0–3 (x, y, width, height). It then runs
	/// KEY_DIR_3 passes, in which each rectangle tries to grow one unit on each side in turn. A
	/// growth is kept only if it overlaps no other active button; type 5 buttons do not block it.
	/// Example: x spans 0..10 and 14..24 become 0..12 and 12..24 after two passes, and they stop
	/// there.
	/// </summary>
	private void sys_key_resize(){
		int i,j,l;
		int btnNum;
		
		for ( i = 0; i < KEY_ALL_WORK_IDX; i ++ ) {
			btnNum = (int)sys_button_key[i, KEY_DIR_0];
			if( btnNum != -1 ) {
				sys_button_key[i, 0] = sys_button_key[i, 4];
				sys_button_key[i, 1] = sys_button_key[i, 5];
				sys_button_key[i, 2] = sys_button_key[i, 6];
				sys_button_key[i, 3] = sys_button_key[i, 7];
			}
		}

		for( j = 0; j < KEY_DIR_3; j ++ ) {
			for ( i = 0; i < KEY_ALL_WORK_IDX; i ++ ) {
				btnNum = (int)sys_button_key[i, KEY_DIR_0];
				if( btnNum != -1 ) {
					for(int k=0; k<4; k++) {
						int cx1,cy1,cx2,cy2;
						cx1 = (int)sys_button_key[i, 0];
						cy1 = (int)sys_button_key[i, 1];
						cx2 = (int)sys_button_key[i, 0] + (int)sys_button_key[i, 2];
						cy2 = (int)sys_button_key[i, 1] + (int)sys_button_key[i, 3];
						bool scrEnd = false;
						switch( k ) {
						case 0://←
							cx1 --;
							break;
						case 1://↑
							cy1 --;
							break;
						case 2://→
							cx2 ++;
							break;
						case 3://↓
							cy2 ++;
							break;
						default:
							break;
						}

						for( l = 0; l < KEY_ALL_WORK_IDX; l ++ ) {
							int btnNum2 = (int)sys_button_key[l, KEY_DIR_0];
							int btnCheckType = (int)sys_button_key[l, KEY_DIR_1];
							if( btnNum2 != -1 && i != l && btnCheckType != 5 ) {
								int cx3,cy3,cx4,cy4;
								cx3 = (int)sys_button_key[l, 0];
								cy3 = (int)sys_button_key[l, 1];
								cx4 = (int)sys_button_key[l, 0] + (int)sys_button_key[l, 2];
								cy4 = (int)sys_button_key[l, 1] + (int)sys_button_key[l, 3];
								// 矩形Aと矩形Bの丁度の時は交差していないと判定させる
								if( cx1 < cx4 && cx2 > cx3 && cy1 < cy4 && cy2 > cy3 ) {
									scrEnd = true;
									break;
								}
							}
						}
						if(!scrEnd) {
							sys_button_key[i, 0] = cx1;
							sys_button_key[i, 1] = cy1;
							sys_button_key[i, 2] = cx2 - cx1;
							sys_button_key[i, 3] = cy2 - cy1;
						}
					}
				}
			}
		}
	}
#endregion
#region - sys_key_chk()
	/// <summary>
	/// Hit-tests (x, y) against the grown rectangles and publishes bit 1 &lt;&lt; column 11 for
	/// each hit. Action 1 sets held and trigger bits plus menu_select_flg, and action 3 sets held
	/// bits only. Action 2 passes the check but sets nothing. A type 1 hit also becomes the
	/// selection.
	/// </summary>
	private void sys_key_chk( int x,int y,int action ){
		
		int i;
		int hit_cnt = 0;
		bool hit_on;
		
		GameLib gb = gameLibWork;
		
		
		if( action != 1 && action != 2 && action != 3 ) return;

	
		// Rectangles are rebuilt from their saved originals on each call, so growth does not pile
		// up across calls.
		sys_key_resize();

		for ( i = 0; i < KEY_ALL_WORK_IDX; i ++ ) {
			int btnNum = (int)sys_button_key[i, KEY_DIR_0];
			if( btnNum != -1 ) {
				if( x >= sys_button_key[i, 0] && 
					x < sys_button_key[i, 0] + sys_button_key[i, 2] && 
					y >= sys_button_key[i, 1] && 
					y < sys_button_key[i, 1] + sys_button_key[i, 3] ) {
					if( action == 1 || action == 3 ) {
						hit_on = false;
						int type = (int)sys_button_key[i, KEY_DIR_1];
						
						
						
						if( type == 1 ){ 	//決定
							
							gb.selNum = btnNum;
							shared_data._selNum = btnNum;
	
							hit_on = true;
						}
						else{
							
							hit_on = true;
						}
	
						// After one counted hit, a type 5 button ends the scan.
						if( hit_cnt > 0 && sys_button_key[i, KEY_DIR_1] == 5 ){
							break;
						}
						if( hit_on && icade_not_flip_flg == 0 ) {
							long joyType = 1L << (int) sys_button_key[i, 11];
							if(icade_btn_on_cnt > 0) {
								gb.joy |= joyType;
								gb.joyAdd |= joyType;

                                if(action == 1) {
									gb.joyTrg |= joyType;
									gb.joyAddTrg |= joyType;
									gb.joyNowTrg |= joyType;
									shared_data.menu_select_flg = 1;
								}
								hit_cnt ++;
							}
							
							icade_joy_mem |= joyType;
						}
					}
				}
			}
		}
	}
#endregion
#region - sys_key_time_chk()
/**
	とりあえず非表示状態に移行するボタンの時間を減らす
*/
private void sys_key_time_chk(){
	// Column 14 is a lifetime that drops by 1 per call. At 0 or below the button number becomes
	// -1, which removes it from every scan.
	int i,num;
	for ( i = 0; i < KEY_ALL_WORK_IDX; i ++ ) {
		num = (int)sys_button_key[i, KEY_DIR_0];
		if( num != -1 ) {
			sys_button_key[i, 14] --;
			if( sys_button_key[i, 14] <= 0 ) {
				sys_button_key[i, KEY_DIR_0] = -1;
			}
		}
	}
}
#endregion
#region - sys_key_req_num_tag()
/// <summary>
/// A nonzero tag sets bit (tag &amp; KEY_DIR_19) in tag_typ_flg, and tag 1 also turns on
/// dim_key_flg. Both are cleared at the end of dim_key_move_ctrl.
/// </summary>
private void sys_key_req_num_tag(int num, int tag)
{
    if (tag != 0)
    {
		switch(tag)
		{
			case 1:
			dim_key_flg = 1;
			break;
			default:
			break;
		}

        tag_typ_flg |= 1 << (tag & KEY_DIR_19);
    }
    sys_key_req_num = num;
    sys_key_req_tag = tag;
}
#endregion
#region - icade_btn_data_init()


/**
 * ボタンのデフォルトの値を入れる（初期化用）
 */
private void icade_btn_data_init() {
	int i;
	GameLib gb = gameLibWork;
	short[]  default_value = new short[]{
			9, 
			11, 
			4, 
			8, 
			10, 
			7, 
			5, 
			-1,	
	};
	// Fills slots 102–108 with the seven defaults. The loop stops at the -1 terminator.
	for(i=0; default_value[i] != -1; i ++ ) {
		gb.sys_save[102+i] = (sbyte)default_value[i];
	}
}

/**
 * ボタンの設定が未設定になっているかチェックする
 * @return	true＝未設定の値がある　／false＝設定済み
 */
private bool icade_btn_data_init_chk() {
	// A zero in any of the slots 102–108 counts as unset.
	int i;
	bool scrEnd = false;
	
	if( gameLibWork.sys_save[102] == 0 ) {
		scrEnd = true;
	}
	else{
		for( i=102; i<=108; i ++ ) {
			if( gameLibWork.sys_save[i] == 0 ) {
				scrEnd = true;
				break;
			}
		}
	}
	return scrEnd;
}
#endregion
#region - icade_key_ctrl()
private void icade_key_ctrl(){
	// The grid is rebuilt first, so the cursor move and the hit tests use this frame's buttons.
	check_dim_key_get();
	dim_key_move_ctrl();
}
#endregion
#region - icade_joy_act

/**
 * ボタン操作アクション全クリア
 */
private void icase_joy_act_clr() {
	// Called at the end of each dim_key_move_ctrl, so requested actions last one frame.
	for (int i=0; i<KEY_DIR_0; i++){
		icade_joy_act[i] = 0;
	}
}
/**
 * ボタン操作 キーコードのボタンを操作
 * @param	キーコード
 * @param	動作タイプ
 */
private void xplay_btn_act_req(int keyCode, int type) {
	// Codes that are not in the table (-1) are ignored.
	int tblIdx = icade_key_code_tbl_idx_get(keyCode);
	if(tblIdx != -1 ){
		int btnIdx = icade_key_code_idx_get(tblIdx);
		icase_joy_act_req_set( btnIdx, type );
	}
}
	
/**
 * ボタン操作アクションを入力する　
 * @param	ボタンアクセス IDX
 * @param　	動作タイプ　　0もしくは生成時に退避しているジョイパッド操作用のキー
 */
private void icase_joy_act_req( int idx, int type ) {
	// Only slots 102–108 hold button assignments. The button number stored there is what gets
	// passed on.
	if( idx >= 102 && idx <= 108 ) {
		int btnNum = gameLibWork.sys_save[idx];
		icase_joy_act_req_set( btnNum, type );
	}
}
/**
 * ボタン操作アクションを入力する　
 * @param	ボタンNo
 * @param　	動作タイプ　　0もしくは生成時に退避しているジョイパッド操作用のキー
 */
private void icase_joy_act_req_set( int idx, int type ) {
	// Stores type + 1, so 0 means no request. Only buttons 4 and above with an action flag accept
	// it.
	if( idx >= 4 && idx < KEY_DIR_0 ) {
		if( icade_joy_act_chk[idx] != 0 ) {
			icade_joy_act[idx] = (sbyte)(type+1);
		}
	}
}
/**
 * ボタン操作アクションの内容を取得する　
 * @param	ボタンNo
 */
private long icase_joy_act_chk( int idx ) {
	// Buttons with an action flag read column type-1 of their table row, or return 0 when nothing
	// was requested. Other buttons always read column 0. icade_joy_data_get treats -2 as back and
	// -3 as menu.
	int tblIdx;
	long btnNum = 0;
	tblIdx = icade_joy_data_idx[idx];
	if( icade_joy_act_chk[idx] != 0 ) {
		int type = icade_joy_act[idx];
		if(type > 0 ) {
			btnNum = icade_joy_tbl[tblIdx][type-1];
		}
	}
	else{
		btnNum = icade_joy_tbl[tblIdx][0];
	}
	return btnNum;
}
#endregion
#region - icade_joy_data_work_set()
/// <summary>
/// Buttons 0–3 map to table rows 0–3 with no action flag. A button assigned in slot 102+k maps to
/// row 4+k and takes actFlg[k], so only slots 105–108 accept action types. Unassigned buttons keep
/// their earlier values.
/// </summary>
private void icade_joy_data_work_set() {
	int i,j,idx;
	int tblIdx;
	GameLib gb = gameLibWork;
	sbyte[] actFlg = new sbyte[]{0,0,0,1,1,1,1};
	icade_joy_data_idx[0] = 0;	
	icade_joy_data_idx[1] = 1;
	icade_joy_data_idx[2] = 2;
	icade_joy_data_idx[3] = 3;
	

	icade_joy_act_chk[0] = 0;
	icade_joy_act_chk[1] = 0;
	icade_joy_act_chk[2] = 0;
	icade_joy_act_chk[3] = 0;
	
	for ( i = 4; i < KEY_DIR_0; i ++ ) {
		idx = -1;
		for(j=102; j<=108; j ++) {
			if( gameLibWork.sys_save[j] == i ) {
				idx = j;
				break;
			}
		}
		if( idx != -1 ) {
			tblIdx = idx - 102;
			
			icade_joy_data_idx[i] = (sbyte)(4+tblIdx);
			icade_joy_act_chk[i] = actFlg[tblIdx];
		}
	}
	icase_joy_act_clr();

}
#endregion
#region - icade_joy_data_get()
	/**
	 * ボタンをジョイパッドの情報に変換して出力する
	 * ↑←→↓／MENU／ENTER／BACK／SKIP
	 * @param	ボタンの数
	 * @return　ジョイパッドの情報
	 */
	private long icade_joy_data_get( int btnNum ) {
		// btnNum selects one bit, or the mask 0x0fff when it is KEY_DIR_0 or higher. Example: 2
		// gives n = 4, so only button 2 is tested. code_escape_on and code_menu_on are reset on
		// each call, so they must be read right after it. The result is 0 for a negative number or
		// while icade_not_flip_flg is set.
		int b_idx,n;
		long ret_joy = 0;
		
		code_escape_on = code_menu_on = false;
		if( btnNum < 0 || icade_not_flip_flg != 0 ) return 0;
		
		if( btnNum >= KEY_DIR_0 ) {
			n = (int)0x0fff;
		}
		else {
			n = 1 << btnNum;
		}
		for( b_idx = 0; b_idx < KEY_DIR_0; b_idx ++ ) {
			if( (n & (1 << b_idx)) != 0 && icade_button_selected[b_idx] ) {
				long joy_data;
				joy_data = icase_joy_act_chk( b_idx );
				if( joy_data == -2 ) {
					code_escape_on = true;
				}
				else if(joy_data == -3 ) {
					code_menu_on = true;
				}
				else if( joy_data != 0 ) {
					ret_joy |= joy_data;
				}
			}
		}
		return ret_joy;
	}
#endregion
#region - sys_button_key_idx_get()
//ボタンの配列番号取得
	private int sys_button_key_idx_get( int typ, int dat ) {
		// Returns the first active button whose column typ equals dat, or -1.
		int i,ret_idx;
		ret_idx = -1;
		for( i = 0; i < KEY_ALL_WORK_IDX; i ++ ) {
			if( sys_button_key[i, KEY_DIR_0] != -1 && sys_button_key[i, typ] == dat ) {
				ret_idx = i;
				break;
			}
		}
		return ret_idx;
	}
#endregion
#region - dim_key_tag_joy_get()
/**
 * タグになっているボタンのジョイキーを取得する
 * @param　動きのバイナリ
 * @return	ジョイパッドで有効になるフラグ
 */
private long dim_key_tag_joy_get(int tag) {
	// Returns 1 << column 11 of the first active button whose type equals tag. Tag 0, no match or
	// a column 11 of 0 all give 0.
	int idx;
	long flg = 0;
	if( tag != 0 ) {
		
		idx = sys_button_key_idx_get(KEY_DIR_1, tag);
		if( idx != -1 ) {
			int joyTyp = (int)sys_button_key[idx, 11];
			if(joyTyp != 0 ) {
				flg = 1 << joyTyp;
			}
		}
	}
	return flg;
}


/**
 * タグのボタンをボタン操作に変換する
 * @param	変換するタグ
 * @return	返還したジョイパッドの状態
 */
private long dim_key_tag_dir_btn_get(int tagFlg) {
	// Two either-or checks are made. Bit 128 with button 0 pressed picks type 7, otherwise
	// SYS_KEY_BUTTON_OFF with button 2 picks 9. Then SYS_KEY_BUTTON_MOVE_END with button 3 picks
	// 10, otherwise SYS_KEY_BUTTON_ON with button 1 picks 8. The result holds at most two bits.
	int typ;
	long retFlg;
	retFlg = 0;
	
	typ = 0;
	if( (tagFlg & 128) != 0 && icade_button_selected[0] ) {
		typ = 7;
	}
	else if( (tagFlg & SYS_KEY_BUTTON_OFF) != 0 && icade_button_selected[2] ) {
		typ = 9;
	}
	retFlg |= dim_key_tag_joy_get(typ);
	
	typ = 0;
	if( (tagFlg & SYS_KEY_BUTTON_MOVE_END) != 0 && icade_button_selected[3] ) {
		typ = 10;
	}
	else if( (tagFlg & SYS_KEY_BUTTON_ON) != 0 && icade_button_selected[1] ) {
		typ = 8;
	}
	retFlg |= dim_key_tag_joy_get(typ);
	return retFlg;
}
#endregion
#region - icade_pos_num_get()
	private int icade_pos_num_get( int x, int y ) {
		int idx;
		int num;
		GameLib gb = gameLibWork;
		// The result is the button number at the cell, or -1 for an empty cell.
		idx = check_key_dim_tbl[x][y];
		num = -1;
		if( idx != -1 ) {
			num = (int)sys_button_key[idx, KEY_DIR_0];
		}
		return( num );
	}
#endregion
#region - icade_csr_move_num_set()
	/// <summary>
	/// An empty cell changes nothing. Otherwise both selection copies are set, and a sound plays
	/// only when snd is nonzero.
	/// </summary>
	private void icade_csr_move_num_set( int x, int y , int snd) {
		int num;
		GameLib gb = gameLibWork;
		num = icade_pos_num_get( x, y );
		if( num >= 0 ) {
			gb.selNum = shared_data._selNum = num;
			if( snd != 0 ) {
				snd_req_sub( gb, KEY_DIR_3, 1 );
			}
		}
	}
#endregion
#region - icade_opt_chk()
/**
 * ボタン設定画面のカーソル移動と設定の入れ替えを行う
 * @param	各行の項目数のテーブル
 * @param	各行のシステムセーブのインデックス
 * @param　	各行の種別
 */
private void icade_opt_chk(sbyte[] idx_cnt_tbl, sbyte[] syssave_idx_tbl, sbyte[] typ_tbl) {
	
	int i;
	int csrx,num;
	GameLib gb;
	int x,opt_chg_idx,top;
	int w;
	// Consumes the direction saved by btntrg_tag_typ_set. Direction 1 at column 0 wraps to the
	// row's last item, and direction 3 at the last item wraps to 0. Directions 0 and 2 set the
	// column to the row's saved value, or to 0 for type 1 rows. The trigger then resets to -1.
	if( icade_btn_num_trg != -1 ) {
		if( icade_btn_num_trg == 1 ) {
			if( check_dim_key_csr_x == 0 ) {
				check_dim_key_csr_x  = idx_cnt_tbl[check_dim_key_csr_y] - 1;
			}
			else{
				icade_csr_move_num_set( check_dim_key_csr_x, check_dim_key_csr_y, 0 );
			}
		}
		else if( icade_btn_num_trg == 3 ) {
			if( check_dim_key_csr_x == idx_cnt_tbl[check_dim_key_csr_y] - 1 ) {
				check_dim_key_csr_x  = 0;
			}
			else{
				icade_csr_move_num_set( check_dim_key_csr_x, check_dim_key_csr_y, 0 );
			}
		}
		
		if( icade_btn_num_trg == 0 || icade_btn_num_trg == 2 ) {
			gb = gameLibWork;
			csrx = 0;
			if( typ_tbl != null ) {
				csrx = typ_tbl[check_dim_key_csr_y];
			}
			num = syssave_idx_tbl[check_dim_key_csr_y];
			switch( csrx ) {
			case 1:
				check_dim_key_csr_x = 0;
				break;
			default:
				check_dim_key_csr_x = gameLibWork.sys_save[num];
				break;
			}
			icade_csr_move_num_set( check_dim_key_csr_x, check_dim_key_csr_y, 0 );
		}

		icade_btn_num_trg = -1;
	}
	
	// Finds the row of flat item icade_opt_chg_num by summing idx_cnt_tbl. Example: counts {3,2}
	// and item 4 give row 1. If that row's button differs, another type 1 row holding the pressed
	// button takes the old value. The result is then saved and the lookups rebuilt.
	// syssave_idx_tbl must end with 0.
	if( icade_opt_chg_btn != -1 && typ_tbl != null ) {
		gb = gameLibWork;
		
		i = 0;
		x = w = 0;
		
		while( true ) {
			w = idx_cnt_tbl[i];
			if( icade_opt_chg_num < x + w ) break;
			x += w;
			i ++;
		}
		top = i;
		opt_chg_idx = syssave_idx_tbl[top];
		num = gameLibWork.sys_save[opt_chg_idx];
		if( num != icade_opt_chg_btn ) {
			i = 0;
			while( syssave_idx_tbl[i] != 0 ) {
				if( top != i && typ_tbl[i] == 1 ) {
					int chg_idx = syssave_idx_tbl[i];
					int chg_num = gameLibWork.sys_save[chg_idx];
					if( chg_num == icade_opt_chg_btn ){
						gameLibWork.sys_save[chg_idx] = (sbyte)num;
						gameLibWork.sys_save[opt_chg_idx] = (sbyte)icade_opt_chg_btn;
						snd_req_sub( gb, KEY_DIR_4, 1 );
						data_idx_save( gb, gameLibWork.sys_save, 0,0, SYS_KEY_BUTTON_ON );
						icade_joy_data_work_set();
					}
				}
				i++;
			}
		}
	}
}
#endregion
#region - icade_csr_zoom_get()
/**
 * カーソルの現在の大きさを取得する
 */
private int icade_csr_zoom_get()
{
	int i;
	// The table has 12 entries before the -1 terminator, indexed by sysTim modulo 12. This gives a
	// pulse from 100 to 105 and back.
	int[] zoom = new int[]{100,101,102,103,104,105,105,104,103,102,101,100,-1};
	GameLib gb = gameLibWork;
	i = 0;
	while(zoom[i] != -1 ) {
		i ++;
	}
	return( zoom[gb.sysTim%i] );
}
#endregion
#region - icade_col_par_get()
/**
 * カーソルの現在の色を取得する
 */
private int icade_col_par_get()
{
	
	return icade_col_par_get_sub( 1, gameLibWork.sysTim );
}

private int icade_col_par_get_sub( int wait, int time ) {
	int i;
	int[] zoom = new int[]{100,87,75,62,KEY_DIR_ANA_ALL,KEY_DIR_ANA_ALL,62,75,87,100,-1};
	GameLib gb = gameLibWork;
	i = 0;
	while(zoom[i] != -1 ) {
		i ++;
	}
	// The table has 10 entries, and the index advances once every wait ticks. Example: wait 1 and
	// time 13 give index 3, which is 62.
	return( zoom[time / wait % i] );
}


/**
 *	フォントの色の取得を行う
 */
 
private int icade_fnt_col_get() {
	int i;
	// Follows the same 10-step pulse as greys from 0xffffff down to 0x808080 and back, one step
	// per sysTim tick.
	int[] fnt_col_tbl = new int[]{0xffffff,0xe0e0e0,0xc0c0c0,0xa0a0a0,0x808080,0x808080,0xa0a0a0,0xc0c0c0,0xe0e0e0,0xffffff,-1};
	GameLib gb = gameLibWork;
	i = 0;
	while(fnt_col_tbl[i] != -1 ) {
		i ++;
	}
	return( fnt_col_tbl[gb.sysTim%i] );
}


/**
 * 方向ボタンのいずれかが押されているかを調べる
 * @return	true＝押されている　／false＝押されていない
 */
 
private bool icade_move_key_on() {
	int i;
	bool ret_flg = false;
	// Only buttons 0–3 are checked.
	for( i = 0; i <= 3; i ++ ) {
		if( icade_button_selected[i] ) {
			ret_flg = true;
			break;
		}
	}
	return( ret_flg );
}



/**
 * カーソルをクリアする
 */
private void icade_key_csr_init() {
	// -1 means no cursor, which lets icade_key_csr_get apply its default.
	shared_data._selNum = -1;
}

/**
 * @param	未設定時に設定するカーソル位置
 * @return　現在のカーソル位置
 */
 
private int icade_key_csr_get( int csr ) {
	// The default applies only when no cursor is set, and the current cursor is returned either
	// way.
	if( shared_data._selNum == -1 ) {
		icade_key_csr_set( csr );
	}
	return( shared_data._selNum );
}

private void icade_key_csr_set( int csr ) {
	shared_data._selNum = csr;
	check_dem_key_csr_pos_set( csr,-1 );
}
#endregion
}
