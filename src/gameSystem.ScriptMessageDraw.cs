/*
 * Draws the script message window: a speaker name plate, up to three message lines revealed a few
 * characters per step, a bobbing page marker, and, while the script waits for a choice, money
 * panels and selectable buttons that are also registered as input regions. Nearly all state lives
 * on the GameLib instance and carries across frames; scr_msg_draw counts scr_msg_draw_chk down,
 * and at zero it hands the shown lines to msg_rireki_set and clears them. scr_flg_set and
 * scr_hensu_set gate script writes by index range or an unprotect flag and route reserved indices
 * to analytics and trophies. scr_eve_move_para_set parses a bracketed number list into per-command
 * arrays.
 */
using System.Text;

public partial class gameSystem{
	
	//--------------------------------------------------------------
	/**	フィールドメニューのメッセージ描画
	 * @param	なし
	 * @retval	なし
	 * @note	例）scr_name_draw
	 */
	//--------------------------------------------------------------
	void scr_name_draw(GameLib app)
	{
		int scrx,scry;
		
		scrx = KEY_DIR_4;
		scry = 472 + screen_ofy - KEY_DIR_23;
		
		// A name_win_cod of 999 skips the whole name plate.
		if(app.name_win_cod != 999)
		{
			// The plate is drawn when no effect is active, when a move-next is pending, or when
			// the effect's low seven bits are not 1, 2 or 3; bit 128 is masked out, so 130 counts
			// as mode 2 and hides the plate.
			if(app.efe_draw_flg == 0 ||
				app.mov_next_flg ||
				((app.efe_draw_flg & 127) != 2 &&
					(app.efe_draw_flg & 127) != 3 &&
					(app.efe_draw_flg & 127) != 1 ))
			{
				// The plate also needs pending effect requests not above tefe_lock_cnt, unless the
				// game phase is KEY_DIR_MAX.
				if(shared_data.effect_req_cnt <= app.tefe_lock_cnt ||
					app.gamPha == KEY_DIR_MAX)
				{
					name_window_draw(app,scrx,scry,0,0);
					
					setFont(0,KEY_DIR_20);
					
					scrx += KEY_DIR_8;
					scry += 8;
					
					// Every index from 10 up shares colour slot 10, so chr_name_col needs at least
					// 11 entries.
					if(app.name_win_idx < 10)
					{
						__setColor(app,chr_name_col[app.name_win_idx]);
					}else{
						__setColor(app,chr_name_col[10]);
					}
					setHutiColor(app,0);
					
					if(japan)
					{
						drawString_sub(app,get_chr_name(app,app.name_win_idx),scrx,scry,0 );
					}else{
						// Other languages draw the name 2 px further in with size KEY_DIR_18, then
						// return to KEY_DIR_20 so the later steps see the same font as the
						// Japanese path.
						setFont(0,KEY_DIR_18);
						drawString_sub(app,get_chr_name(app,app.name_win_idx),scrx + 2,scry + 2,0 );
						setFont(0,KEY_DIR_20);
					}
					
					if(app.scr_msg_wait == 1 && app.scr_hensu[7] == 0)
					{
						if( app.efe_draw_flg == 0 || 
								(app.msg_null_flg == 0 && (app.efe_draw_flg & 128) != 0) || 
								((app.efe_draw_flg & 128) != 0 && app.efe_draw_key_wait == 2) )
						{
							if(app.scr_voice_req_flg != 0)
							{
								// The voice icon cycles through frames 96, 97, 98, changing every
								// 4 ticks; sysTim 13 gives 13/4 = 3, and 3 % 3 = 0, which is frame
								// 96.
								draw_ptn_sub2( app,
									96 + (app.sysTim / 4 %3), 8, 446 + screen_ofy, 100, 100, 0, 
									70    , 100      , 0, 
									0, 0  , 0      , 0, 0 );
							}
						}
					}
					
					// Slot 0 of now_scr_msg takes the speaker name and is blanked when the name
					// equals keep_scr_name, so the same speaker is not stored again.
					app.now_scr_msg[0] = get_chr_name(app,app.name_win_idx);
					if(app.now_scr_msg[0] == app.keep_scr_name)
					{
						app.now_scr_msg[0] = string.Empty;
					}
					
					setFont(0,KEY_DIR_12);
				}
			}
		}
	}
	
	//--------------------------------------------------------------
	/**	フィールドメニューのメッセージ描画
	 * @param	なし
	 * @retval	なし
	 * @note	
	 */
	//--------------------------------------------------------------
	void scr_msg_draw(GameLib app)
	{
		int up;
	    int i,j,o;
		int ifonty = 0;
		int scry;
		int shifoty;
		int uscrx;
		int cur_idx;
		int put_c;
		int put_se;
		
		int fpy;
		int bgfont = 0;
		sbyte scr_msg_up_flg_mem;
		int scr_msg_user_x_mem;
		
		
		int scrofy = 0;
		
		int mindk_w = KEY_DIR_13;
		int mindk_h = KEY_DIR_12;
		
		msg_show_flg = 4;
		
		// Outside Japanese the base offsets are the fixed values 29 and 28 instead of KEY_DIR_13
		// and KEY_DIR_12.
		if(japan == false)
		{
			mindk_w = 29;
			mindk_h = 28;
		}
		
		app.scr_msg_draw_cnt++;
			
		// A draw check of 100 or more clears the current and saved lines before anything is drawn.
		for(up = 0;up < 4;up++){
			app.scr_keep_msg_line[up] = 0;
			
			if(app.scr_msg_draw_chk >= 100)
			{
				app.now_scr_msg[up] = string.Empty;
				app.save_now_scr_msg[up] = string.Empty;
			}
		}
		
		if(japan)
		{
			setFont(0,KEY_DIR_20);
		}else{
			setFont(0,KEY_DIR_18);
		}
		
		// The up flag and user x are restored at the end of the position setup, so the backup copy
		// below only moves this frame's text; scr_msg_user_y is not restored and keeps the backup
		// value.
		scr_msg_up_flg_mem = app.scr_msg_up_flg;
		scr_msg_user_x_mem = app.scr_msg_user_x;
		
		
		if(app.scr_msg_shop_msg_flg == 0)
		{
			if(app.yad_plate_flg == 0 || app.yad_plate_flg == 2)
			{
				// On the frame where the wait drops from 1 to 0 with a valid message index, the
				// bk_ position is used, except for shop messages or yad_plate_flg 1.
				if(app.scr_msg_wait == 0 && app.old_scr_msg_wait == 1 && app.scr_msg_idx != -1)
				{
					app.scr_msg_up_flg = app.bk_scr_msg_up_flg;
					app.scr_msg_user_x = app.bk_scr_msg_user_x;
					app.scr_msg_user_y = app.bk_scr_msg_user_y;
				}
			}
		}
		
		if(app.scr_msg_up_flg != 0)
		{
			if(app.uin_cnt_max == 2)
			{
				mindk_h -= 10;
			}else{
				mindk_h -= KEY_DIR_8;
			}
		}
			
		// Non-Japanese defaults: j = 11 + 29 = 40 and scry = 500 + screen_ofy, less the
		// raised-window cut.
		j = 11 + mindk_w;
		scry = 472 + screen_ofy + mindk_h + scrofy;
		ifonty = KEY_DIR_SC_UP;
		uscrx = 0;
		shifoty = 0;
		
		fpy = 0;
	    // The cases are checked in order: choice wait 2 (fixed y 328, no line step, x shift from
	    // row uin_cnt_max-2, small font), then a user position, then scr_tbox_msg_flg with y 248
	    // for a one-line text and 226 otherwise.
	    if(app.scr_msg_wait == 2)
	    {
		    scry = 328;
			ifonty = 0;
			uscrx = sel_btn_pos_tbl[app.uin_cnt_max - 2,2];
			
			if(japan)
			{
				setFont(0,KEY_DIR_12);
			}else{
				setFont(0,KEY_DIR_10);
			}
	    }else if(app.scr_msg_user_x >= 0){
	    	j = 11 + app.scr_msg_user_x;
			scry = 472 + screen_ofy + app.scr_msg_user_y;
		}else if(app.scr_tbox_msg_flg != 0){
			if(app.scr_msg_line == 1){
				scry = 248;
			}else{
				scry = 226;
			}
			if(japan)
			{
				setFont(0,KEY_DIR_12);
			}else{
				setFont(0,KEY_DIR_10);
			}
		}
		app.scr_msg_up_flg = scr_msg_up_flg_mem;
		app.scr_msg_user_x = scr_msg_user_x_mem;
		
		app.scr_keep_msg_idx2 = 9999;
		
		// Panels and buttons appear only in choice wait 2 and when the selected uin_posi entry has
		// a nonzero third value.
		if(app.scr_msg_wait == 2 && app.uin_posi[app.sel_idx][2] != 0)
		{
			if(app.scr_msg_shop_msg_flg != 0 || app.yad_plate_flg == 1)
			{
				window_draw(app,
					50 ,
					205,
					860,
					230,
					1,
					6,100);
			}
			
			// scr_hensu[303] chooses the panel: 2 shows none, 3 shows coins from scr_hensu[255]
			// near the window, and any other value shows gold from sint_get at 308 in the top
			// right.
			if(app.scr_msg_shop_msg_flg != 0 && app.scr_hensu[303] != 2)
			{
				__setColor(app,0xffb000);
				setShadowColor(app,0);
				if(app.scr_hensu[303] == 3)
				{
				    draw_ptn_sub(app,
						113,
						576,259,100,100,0);
					if(japan)
					{
						drawString_sub(app,"所持コイン"    ,350,259,9 );
					}else{
						drawString_sub(app,"Coins: ",350,259,9 );
					}
					__setColor(app,0xffffff);
					
						draw_kazu_str_sub(app,
							app.scr_hensu[255],1,
							550,
							259,1,8,KEY_DIR_7);
				}else{
					    draw_ptn_sub(app,
							111,
							641,11,100,100,0);
					
					if(japan)
					{
						drawString_sub(app,"所持金" ,670,11,8 );
					}else{
						drawString_sub(app,"Gold",670,11,8 );
					}
					__setColor(app,0xffffff);
					
						draw_kazu_str_sub(app,
							sint_get(app,app.scr_hensu,308),1,
							818,
							43,1,8,KEY_DIR_7);
							
					__setColor(app,0xffb000);
					
					if(japan)
					{
						drawString_sub(app,"ＧＯＬＤ"    ,846,43,8 );
					}else{
						drawString_sub(app,"G"    ,846,43,8 );
					}
				}
			}
			
			if(app.yad_plate_flg != 0)
			{
				__setColor(app,0xffffff);
				setShadowColor(app,0);
				if(app.scr_hensu[250] == KEY_DIR_13)
				{
					if(japan)
					{
						drawString_sub(app,"試しますか？"    ,480,229,9 );
					}else{
						drawString_sub(app,"Challenge this difficulty?"    ,480,229,9 );
					}
				}else{
					if(japan)
					{
						drawString_sub(app,"泊まりますか？"    ,480,229,9 );
					}else{
						drawString_sub(app,"Stay the night?"    ,480,229,9 );
					}
				}
				if(japan)
				{
					drawString_sub(app,"所持金"    ,350,259,9 );
				}else{
					drawString_sub(app,"Gold"    ,350,259,9 );
				}
				
				draw_kazu_str_sub( app, sint_get(app,app.scr_hensu,308) , 1 ,550,259,1,8,KEY_DIR_7 );
				
				draw_ptn_sub(app,
					111,
					576,259,100,100,0);
			}
			
			// The value returned for -1 is kept in bgfont for the reset at the end; other
			// languages draw the buttons 4 smaller with 2 extra line spacing.
			bgfont = setFont(0,-1);
			if(!japan)
			{
				setFont(0,bgfont - 4);
				ifonty += 2;
			}
			
			// There are uin_cnt_copy / 2 buttons, each at x = 50 + table[i,0] + up * table[i,2],
			// width table[i,1], y 305, height 70.
			for(up = 0;up < (app.uin_cnt_copy / 2);up++)
			{
				put_c = 1;
				put_se = 2;
				// The selected button gets bit 1048576 while scr_msg_sel_wait runs, otherwise bit
				// 16384 outside shops or when sys_save[KEY_DIR_19] is set; in both cases put_se
				// becomes 0.
				if(up == app.sel_idx)
				{
					if(app.scr_msg_sel_wait > 0)
					{
						put_c |= 1048576;
						put_se = 0;
					}else if( (app.scr_msg_shop_msg_flg == 0) || (app.sys_save[KEY_DIR_19] != 0) ){
						put_c |= 16384;
						put_se = 0;
					}
				}
				
				i = app.uin_cnt_max - 2;
				window_draw(app,
					50 + sel_btn_pos_tbl[i,0] + up * sel_btn_pos_tbl[i,2],
					305,
					sel_btn_pos_tbl[i,1],
					70,
					put_c,
					put_se,
					100);
				
				// Each button registers an input region of the same size, keyed KEY_DIR_0 + its
				// index.
				sys_key_req(KEY_DIR_0 + up,
					50 + sel_btn_pos_tbl[i,0] + up * sel_btn_pos_tbl[i,2],
					305,
					sel_btn_pos_tbl[i,1],
					70,
					1,2);
			}
			shared_data.sys_window_flg |= KEY_DIR_20;
	    }else if(app.scr_msg_wait != 5){
	    	shared_data.sys_window_flg |= 1;
		}
		
		
		// i is the number of characters revealed so far.
		i = app.scr_msg_put_cnt / KEY_DIR_8;
		cur_idx = 0;
		
		app.scr_keep_msg_idx2 = 1;
		int cx = 0;
		int cy = 0;
		
		for(up = 0;up < 3 && up <= app.scr_msg_line;up++)
		{
			if(up == 0 || i > cur_idx)
			{
				cy++;

				o = i - cur_idx;
				
				if(o >= app.scr_msg_cnt[up])
				{
					o = app.scr_msg_cnt[up];
					cx++;
				}
				
				app.cur_msg_len = (short)get_str_width(app.a_msg[up].ToString());
				// shifoty widens or narrows the line step by how far the font differs from
				// KEY_DIR_20, except in choice mode.
				if(font_size != KEY_DIR_20 && app.scr_msg_wait != 2)
				{
					shifoty = font_size - KEY_DIR_20;
				}
				
				_code_drawString(app,app.scr_msg[up],0,65535,j + uscrx      ,scry + up * (ifonty + shifoty),0,o);
				
				cur_idx += app.scr_msg_cnt[up];
				i  = app.scr_msg_put_cnt / KEY_DIR_8;
				
				app.scr_keep_msg_idx2++;
			}
			
			// Once everything is revealed, a draw check in 0..899, or all drawn lines being full
			// (cx == cy), caps the check at 4, so the countdown below ends within four frames.
			if(app.scr_msg_put_cnt >= app.scr_msg_cnt_max)
			{
				if( (app.scr_msg_draw_chk >= 0 && app.scr_msg_draw_chk < 900) ||
						cx == cy )
				{
					if(app.scr_msg_draw_chk != 0 && app.scr_msg_draw_chk > 4)
					{
						app.scr_msg_draw_chk = 4;
					}
				}
			}
		}
		
		if(app.scr_msg_wait == 1 && app.scr_hensu[7] == 0)
		{
			if( app.efe_draw_flg == 0 || 
				(app.msg_null_flg == 0 && (app.efe_draw_flg & 128) != 0) || 
				( (app.efe_draw_flg & 128) != 0 && app.efe_draw_key_wait == 2) )
			{
				
				if(!app.mov_next_flg)
				{
					if(app.scr_msg_put_cnt == app.scr_msg_cnt_max)
					{
						if(app.scr_tbox_msg_flg == 0)
						{
							// The page marker appears only when the text is complete and no
							// move-next is pending, and it bobs 0 to 4 px as sysTim / 4 % 5
							// cycles.
							draw_ptn(app,94,905,472 + screen_ofy + 104 + fpy - KEY_DIR_0 + (app.sysTim / 4 %5));
						}else{
							draw_ptn(app,94,790,328 + (app.sysTim / 4 %5));
						}
					}
				}
			}
		}
		
		mes_chr_make_chk(app);
		
		if(app.scr_msg_draw_chk != 0)
		{
			// Only positive values count down; negative values stay unchanged. At zero the lines
			// are copied to the saved set, passed to msg_rireki_set, and both sets are cleared.
			if(app.scr_msg_draw_chk > 0)
			{
				app.scr_msg_draw_chk--;
				
				if(app.scr_msg_draw_chk == 0)
				{
					for(up = 0;up < 4;up++)
					{
						app.save_now_scr_msg[up] = app.now_scr_msg[up];
					}
					msg_rireki_set(app);
					
					for(up = 0;up < 4;up++)
					{
						app.save_now_scr_msg[up] = app.now_scr_msg[up] = string.Empty;
					}
					
					app.scr_msg_draw_flg_cnt = 0;
					app.scr_msg_draw_flg_cnt_max = 0;
				}
			}
		}
		
		
		if(japan == false)
		{
			setFont(0,bgfont);
		}
		
		setFont(0,KEY_DIR_12);
	}
	
	//--------------------------------------------------------------
	/**	フィールドメニューのメッセージ描画
	 * @param	なし
	 * @retval	なし
	 * @note	
	 */
	//--------------------------------------------------------------
	void scr_msg_code_set(GameLib app)
	{
		// The counters are zeroed before the lines are drawn again, with limit 65534, at scr_msg_x
		// and y, spaced by fontHeight.
		app.mes_fuki_cnt = 0;
		app.mes_flg_cnt = app.mes_hen_cnt = app.mes_befe_cnt = app.item_set_cnt = app.item_clr_cnt = app.top_msg_set_cnt = app.tefe_set_cnt = 0;
		
		//初回コードメッセージ描画（文章オーバーチェック
		for(int up = 0;up < 3 && up <= app.scr_msg_line;up++)
		{
			app.cur_msg_len = (short)get_str_width(app.a_msg[up].ToString());
			_code_drawString(app,app.scr_msg[up],0,65535,app.scr_msg_x,app.scr_msg_y + up * app.fontHeight,0,65534);
			
		}
	}
	
	/// <summary>
	/// This runs only when a flag in 510..533 newly becomes 2, with fmem holding the low byte from
	/// before the write; trophy (0, 6) is then set if all 24 flags equal 2.
	/// </summary>
	void scr_flg_set_analytics_achivement_chk(GameLib app, int idx, int fmem) {
		if(idx >= 510 && idx <= 533 && (app.scr_flg[idx]&0xff) == 2 && fmem != (app.scr_flg[idx]&0xff)){
			bool flg = true;
			for(int i=510; i<=533;i++){
				if(app.scr_flg[i] != 2){
					flg = false;
					break;
				}
			}
			if(flg)scr_trophy_set(app, 0, 6);
		}
	}
	
	//--------------------------------------------------------------
	/**	フィールドメニューのフラグセット
	 * @param	なし
	 * @retval	なし
	 * @note	
	 */
	//--------------------------------------------------------------
	void scr_flg_set(GameLib app,int idx,int data)
	{
		// Writes are accepted only for KEY_DIR_ANA_ALL4..599, for KEY_DIR_15, or when
		// scr_unprotect_flg is 1, which scr_hensu_set sets through index 9999.
		if((idx >= KEY_DIR_ANA_ALL4 && idx <= 599) ||
			idx == KEY_DIR_15 || app.scr_unprotect_flg == 1)
		{
			int a;
			// The old low byte is captured before the overwrite because the achievement check
			// needs the previous value.
			a = app.scr_flg[idx]&0xff;
			app.scr_flg[idx] = (sbyte)data;
			
			switch(idx)
			{
				case 65:
					if(data == 1)
					{
						app.scr_flg[KEY_DIR_19] = 2;
					}
					break;
				// When flag 62 reaches 2 while scr_hensu[299] is 0, it is reset to 0, air_ship_ofy
				// becomes 96, KEY_DIR_25 becomes 2 and flag 58 is cleared.
				case 62:
					if(app.scr_flg[62] == 2 && app.scr_hensu[299] == 0)
					{
						app.air_ship_ofy = 96;
						app.scr_flg[62] = 0;
						app.scr_flg[KEY_DIR_25] = 2;
						app.scr_flg[58] = 0;
					}
					break;
			}
			
			scr_flg_set_analytics_achivement_chk(app, idx, a);
			
			if(idx >= 201 && idx <= 216)
			{
				set_kakin_event_flg(app);
			}
		}
	}
	
	//--------------------------------------------------------------
	/**	フィールドメニューの変数セット
	 * @param	なし
	 * @retval	なし
	 * @note	
	 */
	//--------------------------------------------------------------
	void scr_hensu_set(GameLib app,int idx,int data)
	{
		// The reserved indices work in pairs: 2998 stores a value and 2999 sends it for index
		// data, using 1 when it is zero, then resets it; 2996 stores a trophy number that 2997
		// then awards.
		if(idx == 2998){
			code_analytics_value = data;
		}else if(idx == 2999){
			if(code_analytics_value == 0) code_analytics_value = 1;
			analytics_send_idx(app, data, code_analytics_value);
			code_analytics_value = 0;
			analytics_check_point(app, data);
		}else if(idx == 2996){
			code_trophy_num = data;
		}else if(idx == 2997){
			scr_trophy_set(app, code_trophy_num, data);
		}else if(idx == 9999){
			app.scr_unprotect_flg = (sbyte)data;
		}else if((idx >= KEY_DIR_6 && idx <= 268) || app.scr_unprotect_flg == 1){
			app.scr_hensu[idx] = (short)data;
		}
	}
	
	void scr_eve_move_para_set(GameLib app, string menustr,string cp_str, char cod, int pcnt, int idxcnt, int pmax)
	{
		int i;
		int set_num;
		
		i = 0;
		switch(cod)
		{
			// For 'V' the command character fills slot 0 and pmax grows, so values start at slot
			// 1; the i < 2 check below then keeps only the first value.
			case 'V':
				app.wk_move_cmd_para[pcnt][idxcnt][i] = (short)cod;
				i++;
				pmax++;
				break;
		}
		app.str_num_idx++;
		
		app.str_end_cod = '\0';
		// Values are read until str_end_cod is ')'; this method only resets it, so the end depends
		// on str_num_get. Values at or past pmax are read but dropped.
		while(app.str_end_cod != ')')
		{
			set_num = str_num_get(app,menustr,app.str_num_idx,",)");
			
			if(i < pmax)
			{
				switch(cod)
				{
					case 'E':
						// When effect type is KEY_DIR_5, the fourth value also fills slots 5 and 6
						// from bits 8–15 and 16–23: 0x030201 gives slots 3, 5, 6 = 1, 2, 3.
						if(i == 3 && app.wk_move_efe_para[pcnt][0] == KEY_DIR_5)
						{
							app.wk_move_efe_para[pcnt][5] = (sbyte)((set_num >> 8) & 0xff);
							app.wk_move_efe_para[pcnt][6] = (sbyte)((set_num >> 16) & 0xff);
						}
				
						app.wk_move_efe_para[pcnt][i] = (sbyte)set_num;
						break;
					case 'D': 
					case 'F':
					case 'U':
						app.wk_move_fset_para[pcnt][idxcnt][i] = (short)set_num;
						break;
					case 'H':
						app.wk_move_hset_para[pcnt][idxcnt][i] = (short)set_num;
						break;
					case 'V':
						if(i < 2)
						{
							app.wk_move_cmd_para[pcnt][idxcnt][i] = (short)set_num;
						}
						break;
				}
			}
			
			i++;
		}
		
		// The end character is taken from cp_str at the current index, and the index then moves
		// past it.
		app.str_end_cod = cp_str[app.str_num_idx];
		app.str_num_idx++;
		
		// 'D' and 'U' end the list with 0 or 1 at slot i, one past the last value read, whether or
		// not it was stored.
		switch(cod)
		{
			case 'D':
				app.wk_move_fset_para[pcnt][idxcnt][i] = 0;
				break;
			case 'U':
				app.wk_move_fset_para[pcnt][idxcnt][i] = 1;
				break;
		}
	}
	
	int _code_drawString2(GameLib app, string base_str,int x,int y,
						int col_num,
						int cen_flg,
						int bold_num)
	{
		
		StringBuilder str2_work = new StringBuilder();
		StringBuilder str_work = new StringBuilder();
		int up;
		
		int bkup_col = shared_data.now_col;
		int bkup_huti_col = app.huti_col;
		
		// Colour numbers above 9 are clamped to 9.
		if(col_num > 9)
		{
			col_num = 9;
		}
		del_com_str(app,str2_work,str_work,base_str);
		app.cur_msg_len = (short)get_str_width(str2_work.ToString());
		
		// The style packs bold << 12 | colour << 8 | centre bit; bold 1, colour 3, centred gives
		// 0x1301. The width is measured on str2_work, while str_work is what is drawn.
		up = _code_drawString(app,
			str_work.ToString(),
			0,65535,
			x,y,
			bold_num << 12 | col_num << 8 | cen_flg & 1,65535);
			
		__setColor(app,	bkup_col);
		setHutiColor(	app,	bkup_huti_col);
		return up;
	}
}
