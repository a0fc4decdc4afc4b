/*
 * Runs several stacked menu screens, each opened by an init method that sets GameLib cursor fields
 * and then registers a ctrl, draw and ret delegate triple with add_menu. The draw code for the
 * party-order screen shows the party in a plain column or in a jinkei_pos_tbl layout, and its ret
 * writes the chosen layout into scr_hensu through jinkei_set. Further screens cover a list that
 * dispatches to sub-menus, a system list with a yes/no step, a thin kakin wrapper, and a warp menu
 * that either returns to an escape point on the current map or lists unlocked towns. Confirmed
 * actions start an effect, and the ctrl method waits for bit 0x80 of efe_draw_flg before it acts.
 * Cursor state (selSys, selAsk, genCnt, selMnu) is shared across these methods through app.
 */
using System;
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// Draws the party-order page: the enemy icon, numbered member markers, one name panel per
	/// party slot, help text and, when selCurPos &gt;= 0, a dimmed picker overlay. While
	/// menu_pos_add_x is non-zero a page slide is in progress, so the page body is drawn twice,
	/// once for selGrp and once for its neighbour.
	/// </summary>
	private void	menu_narabi_draw( GameLib app )	
	{
		int		up;

		window_draw( app, gameSystem.KEY_DIR_12, 450, 916, 60, gameSystem.USER_KEY_BUTTON_MAX, 11, 100 );
		window_draw( app, gameSystem.KEY_DIR_12, 520, 916, 100, gameSystem.USER_KEY_BUTTON_MAX, 11, 100 );
		menu_title_draw( app, 333, 7 );

		// The page indicator appears only when layouts are being browsed (selSys non-zero).
		if ( app.selSys != 0 )
		{
			page_window_draw( app, 480, 75, gameSystem.KEY_DIR_26, gameSystem.KEY_DIR_ANA_ALL, 8, app.selGrp, app.menu_pos_add_x, 960 );
		}

		int x = 0;
		int y = 0;

		int pos_x = 0;
		int pos_y = 0;

		int dir = 1;
		int loop = 1;
		drag_area_set( 0, 0, 0, 960, 640,0, 0, 0, 0, 0, 0, 0, 0 );
		// During a slide the request queue is flushed and restarted with a shifted origin, and
		// clipping is turned off so the neighbour page drawn off-screen can slide in; the block
		// after the loop flushes again and restores clipping.
		if ( app.menu_pos_add_x != 0 )
		{
			req_flush( 1 );
			g2d_req_init( layer_zoom[cam_layer], (float)( screen_ofx + 0 ), (float)( pos_y - screen_ofy ) , 960.0f, 440.0f, 480.0f, 220.0f );
			clip_enable_flg = false;
			pos_x -= ( 0 + screen_ofx );
			pos_y -= ( pos_y + screen_ofy );
		
			loop = 2;
		}

		int tmpGroup = app.selGrp;
		// Worked example: with menu_pos_add_x = 100, pass 0 draws group selGrp at x = 100, and
		// pass 1 sets dir = -1, giving group selGrp - 1 at x = 100 - 960 = -860. With a negative
		// offset dir stays 1, so the next group is drawn 960 pixels to the right.
		for ( int ii = 0 ; ii < loop ; ii++ )
		{
			x = pos_x + app.menu_pos_add_x;
			if ( ii != 0 && app.menu_pos_add_x > 0 )
			{
				dir = -1;
			}
			tmpGroup += ii * dir;
			x += 960 * ( ii * dir );

			y = pos_y + 10;
			draw_ptn( app, 220, x + 110, y + 160 );
			draw_ptn( app, 218, x + 62, y + 222 );		// 敵アイコン

			setFont( 0, gameSystem.KEY_DIR_20 );
			__setColor( app, 0xffffff );
			setShadowColor( app, 0 );
			if ( gameSystem.japan ) drawString_sub( app, "敵", x + 62 + gameSystem.KEY_DIR_10, y + 222 + gameSystem.KEY_DIR_10, 8 );
			else drawString_sub( app, "Enemy", x + 62 + gameSystem.KEY_DIR_10, y + 222 + gameSystem.KEY_DIR_10, 8 );

			// tmp is the vertical offset of the marker block: a per-layout value from
			// jinkei_posy_add_tbl, or 85 for one member and KEY_DIR_MENU for two in the plain
			// column, and 0 otherwise.
			int tmp = 0;
			if ( app.selSys != 0 )
			{
				tmp = jinkei_posy_add_tbl[tmpGroup];
			}
			else
			{
				if ( app.player_max == 1 )
				{
					tmp = 85;
				}
				else if ( app.player_max == 2 )
				{
					tmp = gameSystem.KEY_DIR_MENU;
				}
			}

			if ( app.selSys == 0 )
			{
				// The plain column places markers 85 pixels apart, numbered from 1.
				for ( up = 0 ; up < app.player_max ; up++ )
				{
					draw_ptn( app, 219, x + 250 + 85, y + 137 + ( up * 85 ) + tmp );
					draw_kazu_str_sub( app, up + 1, 1, x + 250 + gameSystem.KEY_DIR_SC_DN + 85, y + 137 + gameSystem.KEY_DIR_10 + ( up * 85 ) + tmp, 1, 8, gameSystem.KEY_DIR_7 );		// 番号
				}
			}
			else
			{
				// Markers sit on an 85-pixel grid taken from the layout's column and row for that
				// member; cell (1,2) lands at x + 335 and y + 307 + tmp.
				for ( up = 0 ; up < app.player_max ; up++ )
				{
					draw_ptn( app, 219, x + 250 + ( jinkei_pos_tbl[tmpGroup][up][0] * 85 ), y + 137 + ( jinkei_pos_tbl[tmpGroup][up][1] * 85 ) + tmp );
					draw_kazu_str_sub( app, up + 1, 1, x + 250 + gameSystem.KEY_DIR_SC_DN + ( jinkei_pos_tbl[tmpGroup][up][0] * 85 ), y + 137 + gameSystem.KEY_DIR_10 + ( jinkei_pos_tbl[tmpGroup][up][1] * 85 ) + tmp, 1, 8, gameSystem.KEY_DIR_7 );		// 番号
				}
			}

			// キャラ並びパネル
			setFont( 0, gameSystem.KEY_DIR_12 );
			__setColor( app, 0xffffff );
			int loop2 = app.player_max;
			for ( up = 0 ; up < loop2 ; up++ )
			{
				// The scr_hensu slots from 269 onward hold the party order as character numbers,
				// and those numbers are used to fetch names.
				short ply_no = (short)( app.scr_hensu[ ( 269 + up ) ] );

				setFont( 0, gameSystem.KEY_DIR_20 );
				__setColor( app, 0xffffff );
				draw_kazu_str_sub( app, up + 1, 1, x + 572, y + 128 + ( up * 80 ), 1, 8, gameSystem.KEY_DIR_7 );		// 番号

				setFont( 0, gameSystem.KEY_DIR_12 );
				int k = 1;
				int l = 2;
				// The panel at selPos is highlighted with style 0 and yellow text only when
				// sys_save[KEY_DIR_19] is non-zero; the 0x4000 flag is added only while the picker
				// is closed.
				if ( up == app.selPos && app.sys_save[gameSystem.KEY_DIR_19] != 0 )
				{
					if ( app.selCurPos < 0 )
					{
						k |= 0x4000;
					}
					l = 0;
	  				__setColor( app, 0xffff00 );
				}
				window_draw( app, x + 605, y + 108 + ( up * 80 ), 280, 70, k, l, 100 );

				// キャラ名
				drawString_sub( app, get_chr_name( app, ply_no ), x + 605 + 140, y + 108 + gameSystem.KEY_DIR_11 + ( up * 80 ), 9 );

				// Touch areas are registered only when the page is still and the picker is closed,
				// with id KEY_DIR_0 + up so a touch maps back to the panel row.
				if ( app.menu_pos_add_x == 0 && app.selCurPos < 0 )
				{
					sys_key_req( KEY_DIR_0 + up, x + 605, y + 108 + ( up * 80 ), 280, 70, 1, 2 );		// 入力を取る
				}
			}
		}	

		if ( app.menu_pos_add_x != 0 )
		{
			req_flush( 1 );
			g2d_req_init( layer_zoom[cam_layer] );
			clip_enable_flg = true;
		}
		__setColor( app, 0xffffff );
		if ( gameSystem.japan ) drawString_sub( app, "位置を変更したい場合は、そのキャラを選択してください。", 480, 468, 9 );
		else drawString_sub( app, "Select a character to move.", 480, 468, 9 );

		// This branch runs only when no slide is active, so the loop ran once and tmpGroup still
		// equals selGrp here.
		if ( app.selSys != 0 && app.menu_pos_add_x == 0 )
		{
			__setColor( app, 0xffb000 );
			if ( gameSystem.japan )
			{
				drawString_sub( app, jinkei_name_tbl[tmpGroup], 480, 540, 9 );		
				__setColor( app, 0xffffff );
				drawString_sub( app, jinkei_setumei_tbl[tmpGroup], 480, 572, 9 );
			}
			else
			{
				drawString_sub( app, e_jinkei_name_tbl[tmpGroup], 480, 540, 9 );		
				__setColor( app, 0xffffff );
				drawString_sub( app, e_jinkei_setumei_tbl[tmpGroup], 480, 572, 9 );
			}
		}
		
		if ( app.selCurPos >= 0 )
		{
			// The picker list is sized by have_item_list_max. Entry 0 comes from the answer table
			// and entries 1 onward are the names of the party slots listed in have_item_list.
			string[] list = new string[app.have_item_list_max];
			list[0] = 	( japan == true ) ? menu_sel_ans_str_tbl[KEY_DIR_5][0]:e_menu_sel_ans_str_tbl[KEY_DIR_5][0];
    		up = 1;
			for ( ; up < app.have_item_list_max ; up++ )
			{
    			list[up] = get_chr_name( app, (short)( app.scr_hensu[ 269 + app.have_item_list[up] ] ) );
			}

			// The whole screen is dimmed with a half-transparent black fill before the picker
			// window is drawn over it.
			fillRectRGB( 0, 0, 960, 640, 0x7f000000, 0,1 );
			if ( japan ) sel_window_draw( app, gameSystem.KEY_DIR_ANA_ALL, 205,  menu_sel_str_tbl[KEY_DIR_5], list, app.have_item_list_max, app.selAsk, gameSystem.KEY_DIR_0, 0 );
			else sel_window_draw( app, gameSystem.KEY_DIR_ANA_ALL, 205, e_menu_sel_str_tbl[KEY_DIR_5], list, app.have_item_list_max, app.selAsk, gameSystem.KEY_DIR_0, 0 );
		}
	}


	// 並びを決定したらメニュー終了
	private void	menu_narabi_ret( GameLib app )
	{
		// Back works in two stages: with the picker open it only closes the picker, storing
		// selCurPos into selPos and resetting selCurPos to -1, and only a later back leaves the
		// screen.
		if ( app.selCurPos >= 0 )
		{
			app.selPos = app.selCurPos;
			app.selCurPos = -1;
		}
		else
		{
			// The field character chip follows whoever occupies the first party slot.
			app.image_ptn[1] = get_ply_ptn( app, app.scr_hensu[269] );	// メイン画面キャラチップ設定
			if ( app.selSys != 0 )
			{
				// The layout number is stored 1-based in scr_hensu[1000]; jinkei_set subtracts
				// one, so selGrp 0 is stored as 1 and reads row 0.
				app.scr_hensu[1000] = (short)( app.selGrp + 1 );
				jinkei_set( app, app.scr_hensu[1000] );
			}

			app.selSys = 0;
			app.genCnt = 0;
			if ( gameSystem.japan ) app.menu_title = "MENU"; else app.menu_title = "Menu";
			app.sub_cock_draw_cancel_flg = 0;
			app.selMnu = 4;
			// The parent list cursor is rebuilt with three entries when scr_hensu[KEY_DIR_8] is
			// below 130 and four otherwise, matching menu_senryaku_init.
			if (app.scr_hensu[KEY_DIR_8] < 130)
			{
				app.selSys--;
				sel_ctrl_sub_init( app, 1, app.selSys, 3, 1, 1 );
			}
			else
			{
				sel_ctrl_sub_init( app, 1, app.selSys, 4, 1, 1 );
			}
			kill_menu();
		}
	}

	/// <summary>
	/// Copies layout jinkei_no (1-based) to the first player_num_get members. The member in slot up
	/// takes entry up's column and row, and these are stored in two scr_hensu tables that start at
	/// 538 and 1061 and are indexed by character number rather than slot.
	/// </summary>
	private void jinkei_set( GameLib app, int jinkei_no )
	{
		int up;

		int num = player_num_get( app );
		int[] func_no_tbl = { 538, 1061 };
		
		jinkei_no--;
		for ( up = 0 ; up < num ; up++ )
		{
			int ply_no = app.scr_hensu[269 + up];
			app.scr_hensu[func_no_tbl[0] + ply_no] = jinkei_pos_tbl[jinkei_no][up][0];
			app.scr_hensu[func_no_tbl[1] + ply_no] = jinkei_pos_tbl[jinkei_no][up][1];		
		}
	}

	/// <summary>
	/// Saves gamPha and the current bgm, builds a three- or four-entry list, and marks entries
	/// disabled in sel_window_enable_tbl before registering the menu.
	/// </summary>
	private void	menu_senryaku_init( GameLib app )
	{
		app.sftKeyChg = 3;
		app.selSys = 0;
		app.selGrp = 0;
		app.selOpt = 0;
		app.genCnt = 0;
		app.bk_gamPha = app.gamPha;
		app.bk_bgm = shared_data.bgm_no;
		if (app.scr_hensu[KEY_DIR_8] < 130)
		{
			sel_ctrl_sub_init( app, 1, app.selSys, 3, 1, 1 );
		}
		else
		{
			sel_ctrl_sub_init( app, 1, app.selSys, 4, 1, 1 );
		}

		int up = 0;
		for ( ; up < 4; up++)
		{
			app.sel_window_enable_tbl[up] = 0;
		}

		set_quest_list( app, 1 );
		// With scr_hensu[KEY_DIR_8] below 130 the list omits its first entry, so up = 1 shifts the
		// disabled indexes down. Example: below 130, crack_flg disables index 2 and an empty
		// have_item_list disables index 1; at 130 or more these become 3 and 2, and a one-member
		// party also disables index 0.
		if (app.scr_hensu[KEY_DIR_8] < 130)
		{
			up = 1;
		}
		else
		{
			up = 0;
			if ( app.player_max == 1)
			{
				app.sel_window_enable_tbl[0] = 1;
			}
		}

		if ( shared_data.crack_flg != 0 )
		{
			app.sel_window_enable_tbl[3 - up] = 1;
		}

		// have_item_list_max is read right after set_quest_list has run.
		if ( app.have_item_list_max == 0 )
		{
			app.sel_window_enable_tbl[2 - up] = 1;
		}	
		add_menu( new Delegate( menu_senryaku_ctrl ), new Delegate( menu_senryaku_draw ), new Delegate( menu_senryaku_ret ) );
	}

	/// <summary>
	/// Runs the list: a trigger in the 126976 mask, accepted only while no 1225-mask bit is held,
	/// picks an entry and acts on it at once; otherwise the confirm key acts on the cursor.
	/// Disabled entries ignore both.
	/// </summary>
	private void	menu_senryaku_ctrl( GameLib app )	
	{
		int flg = 0;

		if( ( app.joyCnt & 1225L ) == 0L && ( app.joyTrg & 126976L ) != 0L )	// 移動
		{
			app.selSys = get_sc_key_idx( app.joyTrg & 126976L );
			if (app.scr_hensu[KEY_DIR_8] < 130)
			{
				sel_ctrl_sub_init( app, 1, app.selSys, 3, 1, 1 );
			}
			else
			{
				sel_ctrl_sub_init( app, 1, app.selSys, 4, 1, 1 );
			}
			flg = 1;
		}
		if ( ( app.joyTrg & _KEY_DIR_SELECT ) != 0L || flg != 0 )
		{
			int num;
			num = 0;
			if ( app.sel_window_enable_tbl[app.selSys] != 0)
			{
				num = 1;
			}
			if (num == 0)
			{
				snd_req_sub( app, gameSystem.KEY_DIR_4, 1 );
				app.not_flip_cnt = 1;
				int func_no = app.selSys;

				// Below 130 the list has no first function, so func_no is incremented to line up
				// with func_tbl. Example: selSys 0 below 130 sets selMnu 10 and calls
				// menu_tactics_init, while at 130 or more it sets selMnu 9 and calls
				// menu_narabi_init.
				if (app.scr_hensu[KEY_DIR_8] < 130)
				{
					app.selMnu = 10 + app.selSys;
					func_no++;
				}
				else
				{
					app.selMnu = 9 + app.selSys;
				}

				Delegate[] func_tbl = 
				{
					new Delegate(this.menu_narabi_init),
					new Delegate(this.menu_tactics_init),
					new Delegate(this.menu_quest_init),
					new Delegate(this.menu_kakin_init)
				};
				func_tbl[func_no](app);
			}
		}
		else
		{
			// Without a confirm, sel_ctrl moves the cursor and returns the new index.
			app.selSys = sel_ctrl( app );		// 選択番号セット  左右キー入力セット
		}
	}
	
	private void menu_senryaku_draw( GameLib app )
	{
		// The entry count passed here (3 or 4) must match the count given to sel_ctrl_sub_init,
		// using the same 130 threshold.
		if (app.scr_hensu[KEY_DIR_8] < 130)
		{
			if ( japan )
			{
				sel_window_draw_sub( app, gameSystem.KEY_DIR_ANA_ALL, 205, menu_sel_str_tbl[KEY_DIR_11], menu_sel_ans_str_tbl[KEY_DIR_11], app.sel_window_enable_tbl, 3, app.selSys, gameSystem.KEY_DIR_0, 0 );
			}
			else
			{
				sel_window_draw_sub( app, gameSystem.KEY_DIR_ANA_ALL, 205, e_menu_sel_str_tbl[KEY_DIR_11], e_menu_sel_ans_str_tbl[KEY_DIR_11], app.sel_window_enable_tbl, 3, app.selSys, gameSystem.KEY_DIR_0, 0 );
			}
		}
		else if ( japan )
		{
			sel_window_draw_sub( app, gameSystem.KEY_DIR_ANA_ALL, 205, menu_sel_str_tbl[KEY_DIR_9], menu_sel_ans_str_tbl[KEY_DIR_9], app.sel_window_enable_tbl, 4, app.selSys, gameSystem.KEY_DIR_0, 0 );
		}
		else
		{
			sel_window_draw_sub( app, gameSystem.KEY_DIR_ANA_ALL, 205, e_menu_sel_str_tbl[KEY_DIR_9], e_menu_sel_ans_str_tbl[KEY_DIR_9], app.sel_window_enable_tbl, 4, app.selSys, gameSystem.KEY_DIR_0, 0 );
		}
	}
	
	/// <summary>
	/// Back is ignored while an effect plays, apart from suppressing the sound. With genCnt set,
	/// the first back only clears it. Otherwise the menu closes to the field or, when btl_jump is
	/// set, to battle, restoring the battle cursor selBtlBk across 7 entries.
	/// </summary>
	private void	menu_senryaku_ret( GameLib app )		
	{
		if ( app.efe_draw_flg == 0 )
		{
		  	if ( app.genCnt != 0 )
		  	{
				app.genCnt = 0;
				return;
			}
			
			if ( app.btl_jump == 0 )
			{
				// フィールドに戻る
				app.sftKeyChg2 = 0;
				app.selMnu = 4;
				chk_fld_menu_enable( app, app.shop_item_list );
				
				app.selSys = 0;
				app.selGrp = 0;
				app.selOpt = 0;
			}
			else
			{
				// バトルに戻る
				app.btl_jump = 0;
				app.sftKeyChg = 0;
				app.sftKeyChg2 = 6;
				sel_ctrl_sub_init( app, 2, app.selBtlBk, 7, 2, 1 );
				app.ply_stat_draw_flg = 1;
				app.sync_time = 80;
				app.ply_stat_draw_flg = 2;
				shared_data.key_spr_not_draw = 1;	
				shared_data.sys_window_flg |= (int)0x0020;

				menu_bup_sub_img_del( app );
			}
			
			if ( gameSystem.japan ) app.menu_title = "MENU";
			else app.menu_title = "Menu";
			kill_menu();
		}
		else
		{
			menu_ret_snd_cancel_flg = 1;
		}
	}
	
	/// <summary>
	/// Same setup as menu_senryaku_init, but with a fixed four-entry list and no disabled entries.
	/// </summary>
	private void	menu_sys_init( GameLib app )
	{
		app.sftKeyChg = 3;
		app.selSys = 0;
		app.selGrp = 0;
		app.selOpt = 0;
		app.bk_gamPha = app.gamPha;
		app.bk_bgm = shared_data.bgm_no;
		app.genCnt = 0;
		
		sel_ctrl_sub_init( app, 1, app.selSys, 4, 1, 1 );
		add_menu( new Delegate( menu_sys_ctrl ), new Delegate( menu_sys_draw ), new Delegate( menu_sys_ret ) );
	}

	/// <summary>
	/// Two states are kept in genCnt: 0 is the four-entry list, and 1 is a yes/no step opened by
	/// the fourth entry. Entries 0 to 2 open sub-menus with selMnu KEY_DIR_1 + selSys. A yes starts
	/// effect 14, and the action runs once the effect sets bit 0x80.
	/// </summary>
	private void	menu_sys_ctrl( GameLib app )	
	{
		int flg = 0;

		if ( app.efe_draw_flg == 0 )
		{
			if( ( app.joyCnt & 1225L ) == 0L )
			{
			  	int tmp;

				// 項目
			  	if ( app.genCnt == 0 )
			  	{
					if( ( app.joyTrg & 126976L ) != 0L )	// 移動
					{
						tmp = get_sc_key_idx( app.joyTrg & 126976L );
						app.selSys = tmp;
						sel_ctrl_sub_init( app, 1, app.selSys, 4, 1, 1 );
						flg = 1;
					}
				}
				else
				{
					// yes/no
					if( ( app.joyTrg & 12288L ) != 0L )
					{
						tmp = get_sc_key_idx( app.joyTrg & 12288L );
						if( app.selAsk != tmp )
						{
							app.selAsk = tmp;
							if ( touch_mode == 0 )	// 通常操作
							{
								snd_req_sub( app, gameSystem.KEY_DIR_3, 1 );	// 移動
							}
							else
							{
								flg = 1;	// かーそるあわせて実行
							}
						}
						else
						{
							flg = 1;
						}
					}
				}
			}

			if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0L || flg != 0 )	// 決定
			{
				snd_req_sub( app, gameSystem.KEY_DIR_4, 1 );
			  	if ( app.genCnt == 0 )
			  	{
					if ( app.selSys < 3 )
					{
						app.not_flip_cnt = 1;
						
						app.selMnu = gameSystem.KEY_DIR_1 + app.selSys;

						int func_no = app.selSys;

						Delegate[] func_tbl = 
						{
							new Delegate( this.menu_option_init ),				// 	オプション
							new Delegate( this.menu_help_init ),				// 	説明
							new Delegate( this.menu_rireki_init ),			//	成績
						};
						func_tbl[func_no](app);
					}
					else
					{
						app.selAsk = 0;
						app.genCnt = 1;
					}
				}
				else
				{
					if ( app.selAsk != 0 )
					{
						efe_set( app, 14, 10, 0, 0, 0 );
					}
					else
					{
						// No (selAsk 0) drops back to the list.
						app.genCnt = 0;
					}
				}
			}
			else if ( app.genCnt == 0 )
			{
				app.selSys = sel_ctrl( app );		// 選択番号セット  左右キー入力セット
			}
			else if( ( app.joyCnt & 192L ) != 0L )		// 移動
			{
				// + binds tighter than &, so this is (selAsk + 1) & 1, toggling 0 to 1 and 1 to 0.
				app.selAsk = app.selAsk + 1 & 1;
				snd_req_sub( app, gameSystem.KEY_DIR_3, 1 );
			}
		}
		else
		{
			disp_efe_ctrl( app );
			if ( ( app.efe_draw_flg & 0x80 ) != 0 )
			{
				app.efe_draw_flg = 0;
			  	// selEqu 1 only clears that flag. Otherwise, when coming from battle, any pending
			  	// btl_shouhi_agp_num is added to kakin_hensu slot 0, saved and shown before every
			  	// menu closes and gamPha becomes 5.
			  	if ( app.selEqu == 1 )
			  	{
					app.selEqu = 0;
				}
				else
				{
					if ( app.btl_jump != 0 )
					{
						if ( app.btl_shouhi_agp_num != 0)
						{
							sint_add( app, app.kakin_hensu, 0, app.btl_shouhi_agp_num );
							data_idx_save_short( app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length );
							
							kakin_point_update( app );
							app.btl_shouhi_agp_num = 0;
						}
					}
					
					kill_menu_ret_all( app );
					app.gamPha = 5;
				}
			}
		}
	}
	
	private void	menu_sys_draw( GameLib app )	
	{
		// Shows the four-entry list or the two-answer table 4, and draws the running effect on
		// top.
		if ( app.genCnt == 0 )
		{
			if ( gameSystem.japan )
			{
				sel_window_draw( app, gameSystem.KEY_DIR_ANA_ALL, 205, menu_sel_str_tbl[KEY_DIR_10], menu_sel_ans_str_tbl[KEY_DIR_10], 4, app.selSys, gameSystem.KEY_DIR_0, 0 );
			}
			else
			{
				sel_window_draw( app, gameSystem.KEY_DIR_ANA_ALL, 205, e_menu_sel_str_tbl[KEY_DIR_10], e_menu_sel_ans_str_tbl[KEY_DIR_10], 4, app.selSys, gameSystem.KEY_DIR_0, 0 );
			}
		}
		else
		{
			if ( gameSystem.japan )
			{
				sel_window_draw( app, gameSystem.KEY_DIR_ANA_ALL, 205, menu_sel_str_tbl[4], menu_sel_ans_str_tbl[4], 2, app.selAsk, gameSystem.KEY_DIR_0, 0 );
			}
			else
			{
				sel_window_draw( app, gameSystem.KEY_DIR_ANA_ALL, 205, e_menu_sel_str_tbl[4], e_menu_sel_ans_str_tbl[4], 2, app.selAsk, gameSystem.KEY_DIR_0, 0 );
			}
		}
		
		if ( app.efe_draw_flg != 0 )
		{
			efe_draw( app );
		}
	}
	
	/// <summary>
	/// Follows the same rules as menu_senryaku_ret, but returns to field menu 5 without calling
	/// chk_fld_menu_enable.
	/// </summary>
	private void	menu_sys_ret( GameLib app )			
	{
		if ( app.efe_draw_flg == 0 )
		{
		  	if ( app.genCnt != 0 )
		  	{
				app.genCnt = 0;
				return;
			}
			
			if ( app.btl_jump == 0 )
			{
				// フィールドに戻る
				app.sftKeyChg2 = 0;
				app.selMnu = 5;
				app.selSys = 0;
				app.selGrp = 0;
				app.selOpt = 0;
			}
			else
			{
				// バトルに戻る
				app.btl_jump = 0;
				app.sftKeyChg = 0;
				app.sftKeyChg2 = 6;
				sel_ctrl_sub_init( app, 2, app.selBtlBk, 7, 2, 1 );
				app.ply_stat_draw_flg = 1;
				app.sync_time = 80;
				app.ply_stat_draw_flg = 2;
				shared_data.key_spr_not_draw = 1;	
				shared_data.sys_window_flg |= (int)0x0020;

				menu_bup_sub_img_del( app );
			}
			if ( gameSystem.japan ) app.menu_title = "MENU";
			else app.menu_title = "Menu";
			kill_menu();
		}
		else
		{
			menu_ret_snd_cancel_flg = 1;	// 決定音キャンセル
		}
	}


	private void	menu_kakin_init( GameLib app )
	{
		// The parent cursor is saved in selOptSta so menu_kakin_ret can restore it on exit.
		app.selOptSta = app.selSys;
		app.selGrp = 0;
		app.selSys = 0;
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		app.sftKeyChg = 4;
		app.sftKeyChg2 = 0;
		
		// The sbyte cast narrows the player count returned by player_num_get.
		app.player_max =(sbyte)player_num_get( app );

		sel_ctrl_init( app, 0, 0, 4 );
		app.kakin_shop_flg = 1;
		// Bit 0x04000000 of cptDrw is set here and again on every frame by menu_kakin_draw.
		app.cptDrw |= 0x04000000;
		
		add_menu( new Delegate( menu_kakin_ctrl ), new Delegate( menu_kakin_draw ), new Delegate( menu_kakin_ret ) );
		analytics_send_idx( app, gameSystem.KEY_DIR_23, 1L );
		
		app.selEqu = 0;

		if ( gameSystem.japan ) app.menu_title = "課金ショップ";
		else app.menu_title = "Online Shop";

		app.sub_cock_draw_cancel_flg = 1;
	}

	private void	menu_kakin_ctrl( GameLib app )	
	{
		// All per-frame work is handed to kakin_chk_ctrl.
		kakin_chk_ctrl( app );
	}
	
	private void	menu_kakin_draw( GameLib app )	
	{
		app.cptDrw |= 0x04000000;
	}
	
	/// <summary>
	/// Back also runs kakin_chk_ctrl and always suppresses the back sound, but the menu closes only
	/// after kakin_shop_flg has become 99. Then the parent cursor is restored from selOptSta with
	/// the same 3-or-4 entry rule.
	/// </summary>
	private void	menu_kakin_ret( GameLib app )
	{
		kakin_chk_ctrl( app );
		
		menu_ret_snd_cancel_flg = 1;	// キャンセル音
		
		if ( app.kakin_shop_flg == 99 )
		{
			app.selOpt = 1;
			app.kakin_shop_flg = 0;

			app.selSys = app.selOptSta;
			if (app.scr_hensu[KEY_DIR_8] < 130)
			{
				sel_ctrl_sub_init( app, 1, app.selSys, 3, 1, 1 );
			}
			else
			{
				sel_ctrl_sub_init( app, 1, app.selSys, 4, 1, 1 );
			}

			app.selMnu = 5;
			chk_fld_menu_enable( app, app.shop_item_list );
			
			app.sub_cock_draw_cancel_flg = 0;
			
			kill_menu();
		}
	}

	// ワープ
	private void	menu_warp_init( GameLib app )
	{
		// Two modes are chosen by scr_hensu[299]. When it is zero, selSys 1 shows a town list on
		// the world map; otherwise selSys 0 asks yes/no about returning to the current map's
		// escape point and hides the soft-key return.
		app.selSys = 0;
		app.genCnt = 0;
		app.selAsk = 0;

		if ( app.scr_hensu[299] == 0 )
		{
			app.selSys = 1;
			app.mnuFlg |= 1048576;
			world_map_show_init(app);
			app.genFlg = 0;
			app.menu_csr = 0;
			app.menu_idx_start = 0;
			if ( gameSystem.japan ) app.menu_title = "テレポーナ";
			else app.menu_title = "Teleport";

			app.mnuMax = 0;
			// A town is listed when either of its two map_bit_tbl entries is non-negative and the
			// bit at that entry + 1 is set in the scr_hensu bit field at 312. The break stops a
			// town from being listed twice, and map names are read at town id + 1.
			for ( int i = 0 ; i < mini_map_town_point.Length ; i++ )
			{
				for ( int j = 0 ; j < 2 ; j++ )
				{
					if ( map_bit_tbl[mini_map_town_point[i]][j] >= 0 && sint_bit_get( app, app.scr_hensu, 312, 3,  map_bit_tbl[mini_map_town_point[i]][j] + 1 ) != 0 )
					{
						// shop_item_list holds town ids parallel to the names in
						// menu_one_page_data; menu_warp_ctrl later uses it to turn the cursor into
						// a town id.
						app.shop_item_list[app.mnuMax] = (short)mini_map_town_point[i];
						if ( japan ) app.menu_one_page_data[app.mnuMax++] = map_str[mini_map_town_point[i] + 1];
						else app.menu_one_page_data[app.mnuMax++] = e_map_str[mini_map_town_point[i] + 1];
						break;
					}
				}
			}
			
			// 転送できる街がない
			if ( app.mnuMax == 0 )
			{
				// With no town available, bit 0x10 of mnuFlg is cleared and the method returns
				// before add_menu, so no warp menu is pushed.
				app.mnuFlg &= ~(int)0x00000010;
				return;
			}
			
			dram_roll_init( 0, 1, 300, 262, app.shop_item_list, app.menu_one_page_data, null, 300, 60, app.mnuMax, 5, -2, 2 );
		}
		else
		{
			app.soft_key_ret_hide = 1;
		}

		app.sub_cock_draw_cancel_flg = 1;

		add_menu( new Delegate( menu_warp_ctrl ), new Delegate( menu_warp_draw ), new Delegate( menu_warp_ret ) );
	}
	private void	menu_warp_ctrl( GameLib app )
	{
		// selSys 0 handles the yes/no return to the escape point; any other value handles the town
		// list and its yes/no.
		int flg = 0;

		if ( app.selSys == 0 )
		{
			if ( app.efe_draw_flg == 0 )
			{
				if ( ( app.joyCnt & 1225L ) == 0L && ( app.joyTrg & 12288L ) != 0L )
				{
					app.selAsk = get_sc_key_idx( app.joyTrg & 12288L );
					flg = 1;
				}	
				
				if ( ( app.joyTrg & _KEY_DIR_SELECT ) != 0L || flg != 0 )
				{
					snd_req_sub( app, gameSystem.KEY_DIR_4, 1 );
					// No asks for the menu to close through menu_ret_req_flg, with the back sound
					// suppressed. Yes starts wait effect 4 and performs the move when it finishes.
					if ( app.selAsk == 0 )
					{
						menu_ret_snd_cancel_flg = 1;
						menu_ret_req_flg = 1;
					}
					else
					{
						efe_wait_set( app, 4 );
						app.sftKeyChg = 0;
						app.mnuFlg |= 1048576;
					}
				}
				else if( ( app.joyCnt & 192L ) != 0L )
				{
					app.selAsk = app.selAsk + 1 & 1;
					snd_req_sub( app, gameSystem.KEY_DIR_3, 1 );
				}
			}
			else
			{
				disp_efe_ctrl( app );
				if ( ( app.efe_draw_flg & 0x80 ) != 0 )
				{
					app.efe_draw_flg = 0;
					// Once the effect ends, menu and talk state is reset and every menu is closed
					// before the destination is worked out from map_escape_tbl row scr_hensu[260].
					app.mnuFlg = 0;
					app.scr_hensu[7] = 0;
	
					app.sftKeyChg = 0;
					app.sftKeyChg2 = 0;
					app.not_flip_cnt = 2;
					app.ply_atr_now_eve = -1;
					app.bk_talk_id = -1;
	
					menu_bup_img_delete( app );
					kill_menu_ret_all( app );
	
					int	dst_x = -1;
					int	dst_y;
					int	dst_map;
					int	dst_eve = -1;
					int	dst_muki = (int)app.gchr_muki[app.plyIdx];
	
					// A first column of 9999 sends the lookup to map_escape_ex tables. Entries add
					// to add + count - 1 are searched for one whose index value plus 1 equals
					// scr_hensu[268]. Example: add 5 and count 3 search 5, 6 and 7; with no match
					// num ends at 3 and the player keeps the current position and map.
					if ( map_escape_tbl[app.scr_hensu[260]][0] == 9999 )	// イベント戻りポイント
					{
						int add = (int)map_escape_tbl[app.scr_hensu[260]][1];
						int num;
						for ( num = 0 ; num < map_escape_tbl[app.scr_hensu[260]][2] ; num++ )
						{
							if ( map_escape_ex_idx_tbl[add + num] + 1 == app.scr_hensu[268] )
							{
								break;	
							}
						}
						
						
						if ( num < map_escape_tbl[app.scr_hensu[260]][2] )	// 現在のイベントが登録されていた
						{
							// Map numbers are kept shifted left by 2, and tile coordinates are
							// multiplied by 60 to give pixels, so tile (4,7) becomes (240,420).
							// dst_map >> 2 later recovers the map number.
							dst_map 	= map_escape_ex_tbl[add + num][0] << 2;
							dst_x		= map_escape_ex_tbl[add + num][1] * 60;
							dst_y		= map_escape_ex_tbl[add + num][2] * 60;
							if ( map_escape_ex_tbl[add + num][3] >= 0 )
							{
								dst_eve = map_escape_ex_tbl[add + num][3];
							}
						}
						else
						{
							dst_x = app.gchr_x[app.plyIdx];
							dst_y = app.gchr_y[app.plyIdx];
							dst_map = app.scr_hensu[299] << 2;
						}
					}
					else
					{
						dst_map	= map_escape_tbl[app.scr_hensu[260]][0] << 2;
						dst_x	= map_escape_tbl[app.scr_hensu[260]][1] * 60;
						dst_y	= map_escape_tbl[app.scr_hensu[260]][2] * 60;
						if ( map_escape_tbl[app.scr_hensu[260]][3] >= 0 )
						{
							dst_eve = map_escape_tbl[app.scr_hensu[260]][3];
						}
					}
					
					if ( dst_x >= 0 )	// 座標が設定されていた（登録がなかった地形は処理を行わない）
					{
						// A different map stages a warp through the worp fields and scr_hensu[6] =
						// 6. The same map moves the character at once and plays effect 3.
						if ( dst_map >> 2 != app.scr_hensu[299] )
						{
							app.worpPosX = dst_x;
							app.worpPosY = dst_y;
							app.worpMuki = (sbyte)dst_muki;
							app.worpMap  = dst_map;
							app.scr_hensu[6] = 6;
						}
						else
						{
							chara_worp( app, (short)dst_x, (short)dst_y, (sbyte)dst_muki );
							efe_wait_set( app, 3 );
						}
						if ( dst_eve >= 0 )
						{
							app.scr_hensu[260] = (short)dst_eve;
							// A new event value from 1 to 9 is also copied to scr_hensu[1114].
							if ( app.scr_hensu[260] <= 9 && app.scr_hensu[260] != 0)
							{
								app.scr_hensu[ 1114 ] = app.scr_hensu[ 260 ];
							}
						}
					}
					shared_data.key_spr_not_draw = 0;
				}
			}
		}
		else		// 世界地図
		{
			if ( app.genCnt == 0 )
			{
				// The roll list moves menu_csr, and confirming opens the yes/no step (genCnt 1)
				// with No preselected.
				app.menu_csr = dram_item_list_ctrl( app, 0, app.joyCnt );
				if ( ( app.joyTrg & _KEY_DIR_SELECT ) != 0L )
				{
					snd_req_sub( app, gameSystem.KEY_DIR_4, 1 );
					app.genCnt = 1;
					app.selAsk = 0;
				}
			}
			else	// yesno
			{
				if ( app.efe_draw_flg == 0 )
				{
					if ( ( app.joyCnt & 1225L ) == 0L && ( app.joyTrg & 12288L ) != 0L )
					{
						app.selAsk = get_sc_key_idx( app.joyTrg & 12288L );
						flg = 1;
					}
					
					if ( ( app.joyTrg & _KEY_DIR_SELECT ) != 0L || flg != 0  )
					{
						snd_req_sub( app, gameSystem.KEY_DIR_4, 1 );
						if ( app.selAsk == 0 )
						{
							menu_ret_snd_cancel_flg = 1;
							menu_ret_req_flg = 1;
						}
						else
						{
							efe_set( app, 14, 10, 0, 0, 0 );
							app.sftKeyChg = 0;
						}
					}
					else if( ( app.joyCnt & 192L ) != 0L )
					{
						app.selAsk = app.selAsk + 1 & 1;
						snd_req_sub( app, gameSystem.KEY_DIR_3, 1 );
					}
				}
				else
				{
					disp_efe_ctrl( app );
					if ( ( app.efe_draw_flg & 0x80 ) != 0 )
					{
						app.efe_draw_flg = 0;
						// menu_csr indexes shop_item_list to get the town id, which then selects
						// rows of the jump tables.
						int num = app.shop_item_list[app.menu_csr];
	
					  	kill_menu_ret_all( app );
						// Warping from the list always targets map 0 with facing 3 and worpFlg 2,
						// and clears scr_hensu[260].
						app.gamPha = 11;
						app.worpPosX = map_jump_pos_tbl[num][ 0 ] * 60;
						app.worpPosY = map_jump_pos_tbl[num][ 1 ] * 60;
						app.worpMuki = 3;
						app.scr_hensu[260] = 0;
						app.worpMap = 0;
						app.worpFlg = 2;
						app.scr_hensu[6] = 6;
						efe_set( app, gameSystem.KEY_DIR_1, 10, 0, 0, 0 );
						app.map_effect_mode = 2;

						// If gchr slot 1 is active, it and the player are moved to the same pixel
						// position, also written to scr_hensu 253 and 254. The table used depends
						// on whether scr_hensu[KEY_DIR_10] is below 65.
						if ( app.scr_flg[gameSystem.KEY_SENSOR_INIT] != 0 || app.scr_flg[gameSystem.KEY_DIR_25] == 1 )	// 船に乗る
						{
							app.scr_flg[gameSystem.KEY_DIR_27] = 3;
							app.scr_flg[gameSystem.KEY_SENSOR_INIT] = 1;
							if ( app.scr_hensu[gameSystem.KEY_DIR_10] < 65 )
							{
								app.scr_hensu[253] = app.gchr_x[1] = app.gchr_x[app.plyIdx] = (short)( ship_jump_in_pos_tbl[num][0] * 60 );
								app.scr_hensu[254] = app.gchr_y[1] = app.gchr_y[app.plyIdx] = (short)( ship_jump_in_pos_tbl[num][1] * 60 );
							}
							else
							{
								app.scr_hensu[253] = app.gchr_x[1] = app.gchr_x[app.plyIdx] = (short)( ship_jump_pos_tbl[num][0] * 60 );
								app.scr_hensu[254] = app.gchr_y[1] = app.gchr_y[app.plyIdx] = (short)( ship_jump_pos_tbl[num][1] * 60 );
							}
						}
	
						// The air_ship case moves gchr slot 2 and the player together, mirrors the
						// position into scr_hensu 93 and 94, and zeroes the air_ship offsets.
						if ( app.scr_flg[58] != 0 || app.scr_flg[gameSystem.KEY_DIR_25] == 2 || app.scr_flg[gameSystem.KEY_DIR_25] == 3 || app.scr_flg[gameSystem.KEY_DIR_25] == 4 )
						{
							app.air_ship_addy = 0;
							app.air_ship_ofy = 0;
							app.scr_flg[gameSystem.KEY_DIR_28] = 3;
							app.scr_flg[58] = 1;
							app.scr_hensu[93] = app.gchr_x[2] = app.gchr_x[app.plyIdx] = (short)( air_ship_jump_pos_tbl[num][0] * 60 );
							app.scr_hensu[94] = app.gchr_y[2] = app.gchr_y[app.plyIdx] = (short)( air_ship_jump_pos_tbl[num][1] * 60 );
						}
	
						// These flags are cleared only after both checks above have read
						// KEY_DIR_25.
						app.scr_flg[gameSystem.KEY_DIR_25] = 0;			// 船フラグクリア
						app.scr_flg[65] = 0;			// 風ダシ船フラグクリア
	
						shared_data.key_spr_not_draw = 0;
					}
				}
			}
		}
	}
}
