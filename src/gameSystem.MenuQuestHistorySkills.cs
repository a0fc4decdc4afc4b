/*
 * Draws and drives several menu screens: a quest log, a record page of counters, per-member skill
 * selection and use, and a formation screen that swaps party slots. The record, skill and
 * formation screens are registered through add_menu as ctrl/draw/ret delegate triples, and their
 * ret handlers restore titles and selection state before calling kill_menu. All state lives on the
 * GameLib object. have_item_list and have_item_list_max are reused as a generic list (quest ids,
 * skill ids, or party slots), itemIdx/itemIdxSta hold the cursor and page start, and genCnt means
 * something different on each screen. scr_hensu entries from 269 hold the character id for each
 * party slot.
 */
using UnityEngine;
using System;

public partial class gameSystem {
  /// <summary>
  /// Draws one quest per page, taking the quest id from have_item_list[itemIdxSta]. d is the
  /// show_quest mode: mode 1 adds status labels, and mode 0 and mode 1 offer different switch
  /// buttons. While menu_pos_add_x is nonzero the page is mid-slide, so two pages are drawn side by
  /// side, 960 pixels apart, inside a separate zoomed draw request.
  /// </summary>
  private void menu_quest_draw(GameLib app) {
		int a;
		int b;
		int c;
		int d;
		int e;
		int f;
		int g;
		int h;
		int i ;
		int p ;
		int r ;
		int up;
		int uv;
		int uaa;
		int u ;
		
		int _r = 1;
		int w = 1;
		
		e = (int) KEY_DIR_12;
		f = (int) 130;
		menu_title_draw( app, 333, 7 );
		
		d = app.show_quest;

		window_draw( app, e, f, 916, 410, (int) USER_KEY_BUTTON_MAX, 11, 100 );
		
		// The page indicator shrinks as the list grows and is clamped at a minimum. For example,
		// with 9 quests (9-3)/2 = 3, so g drops by 3 and h drops by 150*3/100 = 4.
		if( app.have_item_list_max < 5 )
		{
			g = (int) KEY_DIR_26;
			h = (int) KEY_DIR_ANA_ALL;
		}
		else
		{
			g = (int) KEY_DIR_26 - ( ( app.have_item_list_max - 3 ) / 2 );
			if( g < KEY_DIR_16 )
			{
				g = (int) KEY_DIR_16;
			}
			
			h = (int) KEY_DIR_ANA_ALL - ( 150 * ( ( app.have_item_list_max - 3 ) / 2 ) / 100 );
			if( h < KEY_DIR_23 )
			{
				h = (int) KEY_DIR_23;
			}
		}
		
		// With selEqu set, the indicator marks selEqu and ignores the slide offset. Otherwise it
		// marks itemIdxSta and moves with the slide.
		if( app.selEqu >= 0 )
		{
			page_window_draw( app, (int) 480, (int) 95, (int) g, (int) h, (int) app.have_item_list_max, (int) app.selEqu, (int) 0, (int) 960 );
		}
		else
		{
			page_window_draw( app, (int) 480, (int) 95, (int) g, (int) h, (int) app.have_item_list_max, (int) app.itemIdxSta, (int) app.menu_pos_add_x, (int) 960 );
		}
		
		if( app.have_item_list_max > 0 )
		{
			// Flushes pending draws and opens a new request whose origin is the screen offset,
			// with clipping off. e and f are rebased into that request (f ends up as -screen_ofy),
			// and _r = 2 draws the neighbouring page too.
			if( app.menu_pos_add_x != 0 )
			{
				req_flush( 1 );
				g2d_req_init( layer_zoom[ cam_layer ], 0 + screen_ofx, f - screen_ofy, (float) 960, (float) 410, (float) 480, (float) 205 );
				clip_enable_flg = false;
				e -= 0 + screen_ofx;
				f -= f + screen_ofy;
				_r = 2;
			}
			
			r = app.itemIdxSta;
			a = app.have_item_list[ r ];
			
			// Pass 0 draws the current page and pass 1 draws its neighbour.
			for( p = 0; p < _r; p++ )
			{
				u = e + app.menu_pos_add_x;
				// A positive slide offset means the neighbour is the previous quest, placed 960
				// pixels to the left. Otherwise it is the next quest, placed to the right.
				// Example: itemIdxSta 3 with offset 40 gives r = 2 at u = e + 40 - 960.
				if( ( p != 0 ) && ( app.menu_pos_add_x > 0 ) )
				{
					w = -1;
				}
				
				// When selEqu is set, the second page shows that quest instead of an adjacent one.
				if( ( app.selEqu >= 0 ) && ( p > 0 ) )
				{
					r = app.selEqu;
				}
				else
				{
					r += p * w;
				}
				
				u += 960 * ( p * w );
				
				a = app.have_item_list[ r ];
		
				__setColor( app, 0xffb000 );
				setShadowColor( app, 0 );
		
				string x ;
				if (japan) {
					// Quest numbers are shown 1-based, so index 0 appears as number 1.
					x = string.Format( "クエスト{0}", get_str_large_num( app, r + 1, (int) 2 ) );
				} else {
					x = string.Format( "Quest {0}", get_str_large_num( app, r + 1, (int) 2 ) );
				}
				drawString_sub( app, x, u + 456, f + KEY_DIR_6, (int) 9 );
				
				// A zero flag at scr_flg[400 + id] leaves only the numbered header on the page.
				if( app.scr_flg[ 400 + a ] == 0 )
				{
					continue;
				}
				
				__setColor( app, 0xffffff );
				
				if (japan) {
					drawString_sub( app, get_pname_chg( app, quest_name_tbl[ a ] ), u + 456, f + KEY_DIR_6 + KEY_DIR_18 + KEY_DIR_3, 9 );
				} else {
					drawString_sub( app, get_pname_chg( app, e_quest_name_tbl[ a ] ), u + 456, f + KEY_DIR_6 + KEY_DIR_18 + KEY_DIR_3, 9 );
				}
				
				// Mode 1 only: flag 2 draws the red "Resolved" label and flag 3 draws the green
				// "Available" label. Other flag values draw no label.
				if( d == 1 )
				{
					if( app.scr_flg[ 400 + a ] == 2 )
					{
						__setColor( app, 0xff0000 );
						setShadowColor( app, 0 );
						if (japan) {
							drawString_sub( app, "解決済み", u + KEY_DIR_26 + KEY_DIR_SHARP, f + KEY_DIR_1, 9 );
						} else {
							drawString_sub( app, "Resolved", u + KEY_DIR_26 + KEY_DIR_SHARP, f + KEY_DIR_1, 9 );
						}
						__setColor( app, 0xffffff );
					}
					else
					{
						if( app.scr_flg[ 400 + a ] == 3 )
						{
							__setColor( app, 0x00ff00 );
							setShadowColor( app, 0 );
							if (japan) {
								drawString_sub( app, "再受付可能", u + KEY_DIR_26 + KEY_DIR_SHARP, f + KEY_DIR_1, 9 );
							} else {
								drawString_sub( app, "Available", u + KEY_DIR_26 + KEY_DIR_SHARP, f + KEY_DIR_1, 9 );
							}
							__setColor( app, 0xffffff );
						}
					}
				}
		
				__setColor( app, 0xffffff );
				if (japan) {
					// Each description row is laid out as: 0 client, 1 location, 2 to 4
					// description lines, 5 to 7 clear conditions. Each block is drawn only if the
					// row is long enough to hold it.
					if (quest_setumei_tbl[ a ].Length >= 2)
				    {
						_drawString("■依頼主：" + quest_setumei_tbl[ a ][ 0 ], u + 168, f + 79 + KEY_DIR_18 );
						_drawString("■場所\u3000：" + quest_setumei_tbl[ a ][ 1 ], u + 168, f + 79 + 60 );
				    }
				} else {
					if (e_quest_setumei_tbl[ a ].Length >= 2)
				    {
						_drawString("■Client：" + e_quest_setumei_tbl[ a ][ 0 ], u + 168, f + 79 + KEY_DIR_18 );
						_drawString("■Location：" + e_quest_setumei_tbl[ a ][ 1 ], u + 168, f + 79 + 60 );
				    }
				}

				if (japan) {
					if (quest_setumei_tbl[ a ].Length >= 5)
				    {
						for( i = 0; i < 3; i++ )
						{
							_drawString(get_quest_setumei_chg( app, quest_setumei_tbl[ a ][ i + 2 ] ), u + 168, f + 79 + KEY_DIR_18 * ( 3 + i ) );
						}
				    }
				} else {
					if (e_quest_setumei_tbl[ a ].Length >= 5)
				    {
						for( i = 0; i < 3; i++ )
						{
							_drawString(get_quest_setumei_chg( app, e_quest_setumei_tbl[ a ][ i + 2 ] ), u + 168, f + 79 + KEY_DIR_18 * ( 3 + i ) );
						}
				    }
				}				

				__setColor( app, 0xffb000 );
				if (japan) {
	            	drawString_sub( app, "クリア条件", u + 456, f + 288 - 60 + KEY_DIR_3, 9 );
				} else {
	            	drawString_sub( app, "Conditions:", u + 456, f + 288 - 60 + KEY_DIR_3, 9 );
				}
				if (japan) {
					if (quest_setumei_tbl[ a ].Length >= 8)
				    {
						__setColor( app, 0xffffff );
						for( i = 0; i < 3; i++ )
						{
							_drawString(get_quest_setumei_chg( app, quest_setumei_tbl[ a ][ 5 + i ] ), u + 168, f + 288 + KEY_DIR_18 * i );
						}
				    }
				} else {
					if (e_quest_setumei_tbl[ a ].Length >= 8)
				    {
						__setColor( app, 0xffffff );
						for( i = 0; i < 3; i++ )
						{
							_drawString(get_quest_setumei_chg( app, e_quest_setumei_tbl[ a ][ 5 + i ] ), u + 168, f + 288 + KEY_DIR_18 * i );
						}
				    }
				}
				
				__setColor( app, 0xffffff );
				// Each sub_quest_mon_cnt row holds [quest id, flag index, target count, counter
				// index]. The first row for this quest whose flag is set shows target minus
				// progress, e.g. 10 - 3 gives 7, then stops. g is reused here as the loop index.
				for( g = 0; g < sub_quest_mon_cnt.GetLength( 0 ); g++ )
				{
					if( a == sub_quest_mon_cnt[ g, 0 ] )
					{
						if(app.scr_flg[ sub_quest_mon_cnt[ g, 1 ] ] > 0)
						{
							b = sub_quest_mon_cnt[ g, 2 ];
							c = app.scr_flg[ sub_quest_mon_cnt[ g, 3 ] ];
							if (japan) {
								x = string.Format("残り討伐数：{0}", get_str_large_num( app, b - c, (int) 1 ) );
							} else {
								x = string.Format("Left to kill:  {0}", get_str_large_num( app, b - c, (int) 1 ) );
							}
							drawString(x, u + 168, f + 79 + 270 );
							break;
						}
					}
				}
			}
			
			// Ends the two-page request and restores the normal draw request and clipping.
			if( app.menu_pos_add_x != 0 )
			{
				req_flush( 1 );
				g2d_req_init( layer_zoom[ cam_layer ] );
				clip_enable_flg = true;
			}
			
			// Paging by drag and the mode-switch button only appear when there are at least two
			// quests.
			if( app.have_item_list_max > 1 )
			{
				drag_area_set( (int) 0, (int) 0, (int) 130, (int) 960, (int) 410, (int) 0, (int) 0, (int) 0, (int) 0, (int) 0, (int) 0, (int) 0, (int) 0 );

				__setColor( app, 0xffffff );
				setShadowColor( app, 0 );
				
				g = (int) 1;
				h = (int) 2;
				
				// A nonzero sys_save[KEY_DIR_19] adds bit 16384 to the window flags, zeroes h, and
				// draws the button text in yellow.
				if( app.sys_save[ (int) KEY_DIR_19 ] != 0 )
				{
					g |= (int) 16384;
					h = (int) 0;
					__setColor( app, 0xffff00 );
				}
				
				// The button is hidden while a slide is in progress.
				if( app.menu_pos_add_x == 0 )
				{
					if( d == 0 )
					{
						// In mode 0 the "Current" button is hidden when the cursor is on the last
						// list entry.
						if( app.itemIdx != app.have_item_list_max - 1 )
						{
							window_draw( app, 700, (int) 5, (int) 210, (int) KEY_DIR_SHARP, g, h, (int) 100 );
							if (japan) {
								drawString_sub( app, "進行中検索", (int) 480, (int) 560, (int) 5 );
							} else {
								drawString_sub( app, "Current", (int) 480, (int) 560, (int) 5 );
							}
							sys_key_req( (int) KEY_DIR_0, (int) 377, (int) 540, (int) 206, (int) 70, (int) 1, (int) 2 );
						}
					}
					else
					{
						if( d == 1 )
						{
							// In mode 1 the "Unresolved" button needs genCnt of at least 2, or
							// genCnt of 1 with the shown quest's flag not equal to 1.
							if( ( app.genCnt >= 2 ) || ( ( app.genCnt == 1 ) && ( app.scr_flg[ 400 + a ] != 1 ) ) )
							{
								window_draw( app, 665, (int) KEY_DIR_3, (int) 250, (int) 60, g, h, (int) 100 );
								if (japan) {
									drawString_sub( app, "オファー中のリスト", (int) 790, (int) KEY_DIR_21, (int) 9 );
								} else {
									drawString_sub( app, "Unresolved", (int) 790, (int) KEY_DIR_21, (int) 9 );
								}
								sys_key_req( (int) KEY_DIR_0, 665, (int) KEY_DIR_3, (int) 250, (int) 60, (int) 1, (int) 2 );
							}
						}
					}
				}
			}
		}
		else
		{
			__setColor( app, 0xffffff );
			if (japan) {
				drawStringCenter( "受注しているクエストがありません。", (int) 480, f + 79 + KEY_ALL_WORK_IDX );
			} else {
				drawStringCenter( "No quests available.", (int) 480, f + 79 + KEY_ALL_WORK_IDX );
			}
		}
  }
	
	/// <summary>
	/// Leaves the quest menu and puts the system menu cursor back on its quest entry. genCnt is
	/// reset here, which also resets the value the mode-1 button test reads.
	/// </summary>
	private void menu_quest_ret( GameLib app ) {
		app.sftKeyChg = (byte) 3;
		app.sftKeyChg2 = (byte) 0;
		app.selSys = 2;
		app.genCnt = 0;
		app.selEqu = 0;
		
		if (japan) {
			app.menu_title = "クエスト";
		} else {
			app.menu_title = "Quest";
		}
		app.selMnu = (byte) 4;
		
		// When scr_hensu[KEY_DIR_8] is below 130, the system selection has 3 entries instead of 4,
		// so the cursor index drops from 2 to 1.
		if( app.scr_hensu[ KEY_DIR_8 ] < 130 )
		{
			app.selSys--;
			sel_ctrl_sub_init( app, (int) 1, (int) app.selSys, (int) 3, (int) 1, (int) 1 );
		}
		else
		{
			sel_ctrl_sub_init( app, (int) 1, (int) app.selSys, (int) 4, (int) 1, (int) 1 );
		}
		
		kill_menu();
	}

  /// <summary>
  /// Opens the record page. genCnt is set to the sum of every positive entry in map_item_max_tbl,
  /// minus 2, and is shown as the total on the 1105 row. For example, entries 3, 5 and -1 give 8 -
  /// 2 = 6.
  /// </summary>
  private void menu_rireki_init( GameLib app ) {
		if (japan) {
			app.menu_title = "レコード";
		} else {
			app.menu_title = "Record";
		}
		app.sub_cock_draw_cancel_flg = 1;
		
		app.genCnt = 0;
		for( int _i = 0; _i < map_item_max_tbl.Length; _i++ )
		{
			for( int _j = 0; _j < map_item_max_tbl[ _i ].Length; _j++ )
			{
				if( map_item_max_tbl[ _i ][ _j ] > 0 )
				{
					app.genCnt += (int) map_item_max_tbl[ _i ][ _j ];
				}
			}
		}
		app.genCnt -= 2;

		// The menu is registered before gpg_key_init runs. Ctrl only forwards to gpg_key_ctrl, and
		// draw ends with gpg_key_draw.
		add_menu( new Delegate( menu_rireki_ctrl ), new Delegate( menu_rireki_draw ), new Delegate( menu_rireki_ret ) );
		gpg_key_init(app);
  }
  void menu_rireki_ctrl(GameLib app) {
	  gpg_key_ctrl(app);
  }
	
	/// <summary>
	/// Draws one text row per string-table entry beside a value read from scr_hensu. The rows of d
	/// are indexed in step with the string table, so the table must not have more rows than d's
	/// nine.
	/// </summary>
	private void menu_rireki_draw( GameLib app ) {
		int a;
		int up;
		int b;
		long c = 0;
		int[][] d = new int[][] 
		{
			new int[]{ 1097, (int) 1, 160 },
			new int[]{ 1099, (int) 1, 161 },
			new int[]{ 1101, (int) 1, 162 },
			new int[]{ 1103, (int) 1, 164 },
			new int[]{ 1010, (int) 1, 165 },
			new int[]{ 1012, (int) 0, 166 },
			new int[]{ 1009, (int) 0, 167 },
			new int[]{ 1005, (int) 1, 168 },
			new int[]{ 1105, (int) 0, 172 }
		};
		
		if (japan) {
			b = rireki_str_tbl.Length;
		} else {
			b = e_rireki_str_tbl.Length;
		}

		menu_title_draw( app, 333, 7 );
		
		window_draw( app, (int) 60, (int) 118, (int) 840, (int) 356, (int) USER_KEY_BUTTON_MAX, (int) 11, (int) 100 );

		__setColor( app, 0xffffff );
		for( a = 0; a < b; a++ )
		{
			if (japan) {
				_drawString( rireki_str_tbl[ a ], (int) 162, 146 + ( a * KEY_DIR_22 ) );
			} else {
				_drawString( e_rireki_str_tbl[ a ], (int) 162, 146 + ( a * KEY_DIR_22 ) );
			}
			
			// d[a][1] chooses how the value is read: 0 reads scr_hensu directly, 1 reads through
			// sint_get, and any other value reads through sint_get2 over three consecutive indices
			// starting at d[a][0].
			if( d[ a ][ 1 ] == (int) 0 )
			{
				c = app.scr_hensu[ d[ a ][ 0 ] ];
			}
			else
			{
				if( d[ a ][ 1 ] == (int) 1 )
				{
					c = sint_get( app, app.scr_hensu, d[ a ][ 0 ] );
				}
				else
				{
					c = sint_get2( app, app.scr_hensu, d[ a ][ 0 ], d[ a ][ 0 ] + (int) 1, d[ a ][ 0 ] + (int) 2 );
				}
			}
			
			// The row for index 1105 is drawn as "value / genCnt". Every other row shows only its
			// value, right-aligned at x 746.
			if( d[ a ][ 0 ] == (int) 1105 )
			{
				draw_kazu_str_sub( app, c, (int) 1, (int) 670, (int) 149 + ( a * KEY_DIR_22 ), (int) 1, (int) 8, KEY_DIR_7 );
				if (japan) {
					drawString_sub( app, "／", (int) 689, (int) 149 + ( a * KEY_DIR_22 ), (int) 8 );
				} else {
					drawString_sub( app, "/", (int) 689, (int) 149 + ( a * KEY_DIR_22 ), (int) 8 );
				}
				draw_kazu_str_sub( app, app.genCnt, (int) 1, (int) 746, (int) 149 + ( a * KEY_DIR_22 ), (int) 1, (int) 8, KEY_DIR_7 );
			}
			else
			{
				draw_kazu_str_sub( app, c, (int) 1, (int) 746, (int) 149 + ( a * KEY_DIR_22 ), (int) 1, (int) 8, KEY_DIR_7  );
			}
		}
		
		gpg_key_draw( app);
	}
	
	/// <summary>
	/// Undoes menu_rireki_init by clearing the draw-cancel flag and genCnt, then returns to system
	/// menu entry 5.
	/// </summary>
	private void menu_rireki_ret( GameLib app ) {
		app.sub_cock_draw_cancel_flg = 0;
		app.genCnt = 0;
		if (japan) {
			app.menu_title= "SYSTEM";
		} else {
			app.menu_title= "System";
		}
		app.selMnu = 5;
		kill_menu();
	}

  /// <summary>
  /// Puts show_chr on the first party slot whose character id is 0 or 4. If no slot matches,
  /// show_chr keeps its previous value. The skill list is then built for that character in list
  /// mode 4.
  /// </summary>
  private void menu_senjyutu_init( GameLib app ) {
		app.selSys = app.selMnu;
		app.sftKeyChg2 = (byte) 0;
		
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		app.sftKeyChg2 = (byte) 0;
		
		for (int i = 0; i < player_num_get (app); i++) {
			if( app.scr_hensu[ 269 + i ] == 0 || app.scr_hensu[ 269 + i ] == 4 )
			{
				app.show_chr = (sbyte) i;
				break;
			}
		}
		
		use_skill_list_set( app, (int) 4, (int) app.scr_hensu[ 269 + app.show_chr ], (int) 3 );
  }

	/// <summary>
	/// Runs in two phases chosen by show_chr_sel. Phase one (0) sets up character selection. Phase
	/// two opens the skill list for the chosen character, or shows a dialog if that character is
	/// blocked.
	/// </summary>
	private void menu_skill_init( GameLib app ) {
		int a;
		int b;
		int c;
		int d;

    	if( app.show_chr_sel == 0 )
    	{
    		app.sftKeyChg = (byte) 3;
			app.sftKeyChg2 = 0;
    		app.show_chr_sel = 1;
    		app.mnuFlg &= ~16;
    		
    		// With two or fewer members the selection has an extra slot 0, so it holds player_max
    		// + 1 entries and slot 0 is skipped. d counts party slots separately from the window
    		// slot a.
    		if( app.player_max <= 2 )
    		{
    			sel_ctrl_sub_init( app, (int) 1, (int) app.show_chr, (int) app.player_max + 1, (int) 1, (int) 1 );
    			c = app.player_max + 1;
    		}
    		else
    		{
    			sel_ctrl_sub_init( app, (int) 1, (int) app.show_chr, (int) app.player_max, (int) 1, (int) 1 );
    			c = app.player_max;
    		}
    		
    		d = 0;
    		for( a = 0; a < c; a++ )
    		{
    			// A window slot's flag is set to 1 when the character has no skills, or when none
    			// of its skills returns 0 from skill_use_chk. It stays 0 as soon as any skill
    			// returns 0.
    			app.sel_window_enable_tbl[ a ] = 0;
    			if( ( app.player_max <= 2 ) && ( a == 0 ) )
    			{
    				continue;
    			}
    			
    			use_skill_list_set( app, (int) KEY_DIR_19, (int) app.scr_hensu[ 269 + d ], (int) 0 );
    			
    			if( app.have_item_list_max != 0 )
    			{
    				for( b = 0; b < app.have_item_list_max; b++ )
    				{
    					if( skill_use_chk( app, app.scr_hensu[ 269 + d ], app.have_item_list[ b ], app.scr_hensu[ 410 + app.scr_hensu[ 269 + d ] ], 0 ) == 0 )
    					{
    						break;
    					}
    				}
    				
    				if( b < app.have_item_list_max )
    				{
    					d++;
    					continue;
    				}
    			}
    			
    			app.sel_window_enable_tbl[ a ] = 1;
    			d++;
    		}
    	}
    	else
    	{
    		// Converts the window slot back to a party slot by removing the extra slot 0.
    		// menu_skill_ret adds it back, and the failure branch below restores it immediately.
    		if( app.player_max <= 2 )
    		{
    			app.show_chr--;
    		}

    		// Opens the list only when parameter 6 of the character is positive and none of the
    		// bits in 263168 are set in scr_hensu[864 + id].
    		if( chr_para_get( app, (int) app.scr_hensu[ 269 + app.show_chr ], 6 ) > 0 && ( app.scr_hensu[ 864 + app.scr_hensu[ 269 + app.show_chr ] ] & 263168 ) == 0 )
    		{
    			int e = (int) app.scr_hensu[ 269 + app.show_chr ];
    			
    			app.selPos = 0 ;
    			app.selGrp = 0 ;
    			app.selSys = 0 ;
    			app.itemIdx = 0 ;
    			app.itemIdxSta = 0 ;
    			app.selSubMnu = 0 ;
    			app.sftKeyChg2 = 0 ;
    			use_skill_list_set( app, (int) KEY_DIR_19, (int) e, (int) 0 );
				if (japan) {
					app.menu_title = "エナジスキル";
				} else {
					app.menu_title = "Energi";
				}
				add_menu( new Delegate(menu_skill_ctrl), new Delegate(menu_skill_draw), new Delegate(menu_skill_ret ) );
    		}
    		else
    		{
    			app.show_chr++;
    			app.mnuFlg &= ~16;
    			app.dialogFlg = 2;
				if (japan) {
					dialog( app, (string) "使用できる状態ではありません！" );
				} else {
					dialog( app, (string) "Cannot use!" );
				}
    		}
    	}
	}
	
    /// <summary>
    /// Handles input on the skill list, paged 8 skills at a time. It does nothing while a dialog is
    /// up (dialogFlg nonzero).
    /// </summary>
    private void menu_skill_ctrl(GameLib app) {
		int a;
		int up;
		int b;
		int c = 0;
		int uv;
		int d = 0;
		int e = 0;
	

		b = app.scr_hensu[ 269 + app.show_chr ];
		
		if( app.dialogFlg == 0 )
		{
			// a is the start index of the last page, used as the flick limit. 20 skills give 16.
			// An exact multiple steps back a page, so 16 skills give 8.
			a = app.have_item_list_max / (int) 8 * (int) 8;
			if( a == app.have_item_list_max )
			{
				a -= (int) 8;
			}

			int f = menu_flick_chk( app, app.itemIdxSta, a );
			if( f == 0 )
			{
				// Direct slot keys (bits 0xff000) are read only when no joyCnt bit in 1225 is
				// held. The first press moves the cursor within the page, and pressing the already
				// selected slot confirms it like the select key.
				if( ( ( app.joyCnt & 1225 ) == 0 ) && ( ( app.joyTrg & 0xff000 ) != 0 ) )
				{
					a = get_sc_key_idx( app.joyTrg & 0xff000 ) + app.itemIdxSta;
					if( app.itemIdx != a && a < app.have_item_list_max )
					{
						snd_req_sub( app, (int) KEY_DIR_3, (int) 1 );
						app.itemIdx = (short) a;
					}
					else if( app.itemIdx == a )
					{
						d = 1;
					}
				}
				
				if( ( ( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 ) || ( d != 0 ) ) && ( app.have_item_list_max > 0 ) )
				{
    					// Outside battle, a skill with 117 in column 8 or 9 and 0 in column 7 goes
    					// through the warp flow. This is refused with a dialog unless
    					// scr_hensu[256] and scr_hensu[299] are both 0.
    					if( !( app.battle_flg ) )
    					{
	    					if( skill_use_chk( app, app.scr_hensu[ 269 + app.show_chr ], app.have_item_list[ app.itemIdx ], app.scr_hensu[ 410 + app.scr_hensu[ 269 + app.show_chr ] ], 0 ) == 0 )
	    					{
	    						snd_req_sub( app, (int) KEY_DIR_4, (int) 1 );
	    						if( ( (skill_data_tbl[(int) app.have_item_list[ app.itemIdx ] ][ 8 ] == (int) 117) || (skill_data_tbl[(int) app.have_item_list[ app.itemIdx ] ][ 9 ] == (int) 117) ) && ( skill_data_tbl[ (int) app.have_item_list[ app.itemIdx ] ][ 7 ] == 0 ) )
	    						{
	    							if( app.scr_hensu[ (int) 256 ] == 0 && app.scr_hensu[ (int) 299 ] == 0 )
	    							{
	    								app.mnuFlg |= (int) 1048576;
	    								menu_item_warp_init( app, new Delegate( menu_skill_draw ) );
	    								app.item_use_mode = (sbyte) 5;
	    								app.use_item_num = (short) app.have_item_list[ app.itemIdx ];
	    								app.use_item_chr = (short) app.scr_hensu[ 269 + app.show_chr ];
	    							}
	    							else
	    							{
	    								app.sftKeyChg = (byte) 0;
	    								app.dialogFlg = 2;
										if (japan) {
											dialog( app, (string) "使用出来ませんでした｡" );
										} else {
											dialog( app, (string) "Cannot use!" );
										}
	    							}
	    						}
	    						else
	    						{
		    						app.joy_wait = 3;
		    						
		    						// Skills with column 2 equal to 9 and column 3 equal to 0 use
		    						// mode 5, choosing a party member with the same extra-slot
		    						// rule as character selection. All other skills use mode 6
		    						// with a two-entry selection.
		    						if( skill_data_tbl[ (int) app.have_item_list[ app.itemIdx ] ][ 2 ] == 9 )
		    						{
		    							if( skill_data_tbl[ (int) app.have_item_list[ app.itemIdx ] ][ 3 ] == 0 )
		    							{
		    								app.item_use_mode = (sbyte) 5;
		    								app.selUse = 0;
		    								if( app.player_max <= 2 )
		    								{
		    									sel_ctrl_sub_init( app, (int) 1, (int) app.selUse, (int) app.player_max + (int) 1, (int) 1, (int) 1 );
		    								}
		    								else
		    								{
		    									sel_ctrl_sub_init( app, (int) 1, (int) app.selUse, (int) app.player_max, (int) 1, (int) 1 );
		    								}
		    							}
		    							else
		    							{
		    								app.item_use_mode = (sbyte) 6;
		    								app.selUse = 0;
		    								sel_ctrl_init( app, (int) 1, (int) app.selUse, (int) 2 );
		    							}
		    						}
		    						else
		    						{
		    							app.item_use_mode = (sbyte) 6;
		    							app.selUse = 0;
		    							sel_ctrl_init( app, (int) 1, (int) app.selUse, (int) 2 );
		    						}
		
		    						app.use_item_num = (short) app.have_item_list[ app.itemIdx ];
		    						app.use_item_chr = (short) app.scr_hensu[ 269 + app.show_chr ];
		    						
		    						app.mnuFlg |= (int) 8192;
		    						app.sftKeyChg2 = (byte) 0;
		    						// Resetting show_chr_sel makes the next menu_skill_init call
		    						// run phase one again.
		    						app.show_chr_sel = 0;
		
		    						app.not_flip_cnt = 1;
		    						app.sub_cock_draw_cancel_flg = 1;
	    						}
	    					}
						}
    					else
    					{
    						// In battle the skill is ignored in two cases: column 8 is 20 and
    						// living_chr_get(app, 0) equals btl_ply_max, or column 8 is 117 while
    						// btl_esc_flg is false.
    						if( !( skill_data_tbl[ (int) app.have_item_list[ app.itemIdx ] ][ 8 ] == (int) 20 && living_chr_get( app, (int) 0 ) == app.btl_ply_max ) )
    						{
    							if( skill_data_tbl[ (int) app.have_item_list[ app.itemIdx ] ][ 8 ] != (int) 117 || app.btl_esc_flg )
    							{
    								// The current battle phase is pushed onto ret_btl_pha before
    								// the check. If the check fails it is popped and restored,
    								// leaving the phase unchanged.
    								app.ret_btl_pha[ app.ret_btl_pha_idx++ ] = (int) app.btl_pha;
    								app.selUse = 0;
    								app.btl_com_dat = (int) 2;
    								b = app.scr_hensu[ (int) 269 + app.btl_act_que_tbl[ 0 ] ];
    								app.skillIdxSta = (int) app.have_item_list[ app.itemIdx ];
    								// The check uses the character at the head of the action queue
    								// and that character's battle value from btl_chr_sp, not the
    								// menu character's.
    								if( skill_use_chk( app, b, app.skillIdxSta, app.btl_chr_sp[ app.btl_act_que_tbl[ 0 ] ], 1 ) == 0 )
    								{
    									snd_req_sub( app, (int) KEY_DIR_4, (int) 1 );
    									app.btl_chr_flg[ app.btl_act_que_tbl[ 0 ] ] |= (int) 4;
    									app.btl_chr_skill[ app.btl_act_que_tbl[ 0 ] ] = (short) app.skillIdxSta;
    									
    									app.not_flip_cnt = 1;
    									app.sftKeyChg2 = (byte) 0;
    									
    									app.tag_set_flg = false ;

    									// Skills whose column 2 is 9 or 10 go to phase 6 with
    									// fast_tag_set(0) and an alpha position reset. All others
    									// go to phase 7 with fast_tag_set(1).
    									if( skill_data_tbl[ app.skillIdxSta ][ 2 ] == 9 || skill_data_tbl[ app.skillIdxSta ][ 2 ] == 10 )
    									{
    										app.btl_pha = (int) 6;
											fast_tag_set( app, (int) 0 );
    										btl_alpha_pos_reset( app );
    									}
    									else
    									{
    										app.btl_pha = (int) 7;
											fast_tag_set( app, (int) 1 );
    									}
    								}
    								else
    								{
    									app.ret_btl_pha_idx--;
    									app.btl_pha = app.ret_btl_pha[ app.ret_btl_pha_idx ];
    								}
    							}
    						}
    					}
				}
				else
				{
					// The first argument to item_csr_ctrl3 is 4, or 2 in battle selection 5 when
					// the acting character's id is not 0 or 1. The last argument is 1 in that
					// battle selection and 2 otherwise.
					if( ( app.battle_flg ) && ( app.selBtl == (int) 5 ) )
					{
						if( ( app.scr_hensu[ (int) 269 + app.btl_act_que_tbl[ 0 ] ] == (int) 0 ) || ( app.scr_hensu[ 269 + app.btl_act_que_tbl[ 0 ] ] == (int) 1 ) )
						{
							item_csr_ctrl3( app, (int) 4, (int) app.have_item_list_max, (int) 1 );
						}
						else
						{
							item_csr_ctrl3( app, (int) 2, (int) app.have_item_list_max, (int) 1 );
						}
					}
					else
					{
						item_csr_ctrl3( app, (int) 4, (int) app.have_item_list_max, (int) 2 );
					}
				}
    		}
			
			a = app.itemIdxSta;
			// A flick changes the page start and moves itemIdx by the same amount, clamped to the
			// last skill. For example, itemIdx 3 moving from page 0 to page 8 becomes 11, which is
			// clamped to 9 when there are 10 skills.
			f = menu_flick_ctrl( app, ref app.itemIdxSta, (int) 8 );
			if( f != 0 )
			{
				app.itemIdx += app.itemIdxSta - a;
				if( app.itemIdx >= app.have_item_list_max )
				{
					app.itemIdx = app.have_item_list_max - (short) 1;
				}
			}
	    }
	}
	
	private void menu_skill_draw( GameLib app ) {
		chr_skill_draw( app, (int) 0 );
	}
	
	/// <summary>
	/// Returns to character selection. show_chr gets back the extra slot removed in phase two, and
	/// the per-slot flags are rebuilt with the same rule as menu_skill_init.
	/// </summary>
	private void menu_skill_ret( GameLib app ) {
		app.sftKeyChg2 = (byte) 0;
		app.show_chr_sel = 1;
		
		int a;
		int b;
		int c;
		int d;
		
		if( app.player_max <= 2 )
		{
			app.show_chr++;
			sel_ctrl_sub_init( app, (int) 1, (int) app.show_chr, (int) app.player_max + (int) 1, (int) 1, (int) 1 );
			c = app.player_max + 1;
		}
		else
		{
			sel_ctrl_sub_init( app, (int) 1, (int) app.show_chr, (int) app.player_max, (int) 1, (int) 1 );
			c = app.player_max;
		}

		if (japan) {
			app.menu_title = "MENU";
		} else {
			app.menu_title = "Menu";
		}

		d = 0;
		for( a = 0; a < c; a++ )
		{
			app.sel_window_enable_tbl[ a ] = 0;
			if( ( app.player_max <= 2 ) && ( a == 0 ) )
			{
				continue;
			}
			
			use_skill_list_set( app, (int) KEY_DIR_19, (int) app.scr_hensu[ 269 + d ], (int) 0 );
			
			if( app.have_item_list_max != 0 )
			{
				for( b = 0; b < app.have_item_list_max; b++ )
				{
					if( skill_use_chk( app, app.scr_hensu[ 269 + d ], app.have_item_list[ b ], app.scr_hensu[ 410 + app.scr_hensu[ 269 + d ] ], 0 ) == 0 )
					{
						break;
					}
				}
				
				if( b < app.have_item_list_max )
				{
					d++;
					continue;
				}
			}
			
			app.sel_window_enable_tbl[ a ] = 1;
			d++;
		}

		kill_menu();
	}

	/// <summary>
	/// Opens the formation screen. With four or more members there are 8 groups (genCnt), and
	/// selGrp starts at scr_hensu[1000] - 1, clamped to 0.
	/// </summary>
	private void menu_narabi_init( GameLib app ) {
		app.sftKeyChg = (byte) 3;
		app.selCurPos = -1;
		app.selPos = 0;
		app.selGrp = 0;
		app.selSys = 0;
		app.genCnt = 1;
		
		if( app.player_max >= 4 )
		{
			app.selSys = 1;
			app.genCnt = 8;
			app.selGrp = app.scr_hensu[ 1000 ] - 1;
			if( app.selGrp < 0 )
			{
				app.selGrp = 0;
			}
		}
		
		narabi_chk( app );
		
		app.sub_cock_draw_cancel_flg = 1;
		if (japan) {
			app.menu_title = "陣\u3000形";
		} else {
			app.menu_title = "Formation";
		}
		add_menu( new Delegate( menu_narabi_ctrl ), new Delegate( menu_narabi_draw ), new Delegate( menu_narabi_ret ) );
	}
	
	/// <summary>
	/// Handles two states. While selCurPos is negative the player picks a member. After a member is
	/// picked, the player chooses a swap partner or the cancel entry.
	/// </summary>
	private void menu_narabi_ctrl( GameLib app ) {
		int a;
		int up;
		int b;
		int c = 0;

		if( app.selCurPos < 0 )
		{
			b = menu_flick_chk( app, app.selGrp, app.genCnt - 1 );
			if( b == 0 )
			{
				if( ( ( app.joyCnt & 1225 ) == 0 ) && ( ( app.joyTrg & 0xf000 ) != 0 ) )
				{
					a = get_sc_key_idx( app.joyTrg & 0xf000 );
					app.selPos = (short) a;
					c = 1;
				}
				
				if( ( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 ) || ( c != 0 ) )
				{
					snd_req_sub( app, (int) KEY_DIR_4, (int) 1 );
					// Builds the partner list: entry 0 is the marker 9999, followed by every other
					// slot in order. For example, 4 members with slot 1 picked gives [9999, 0, 2,
					// 3] with a count of 4.
					app.selCurPos = app.selPos;
					app.have_item_list_max = (short) 1;
					app.have_item_list[ 0 ] = (short) 9999;
					for( a = 0; a < app.player_max; a++ )
					{
						if( a != app.selPos )
						{
							app.have_item_list[ app.have_item_list_max++ ] = (short) a;
						}
					}

					app.selAsk = 0;
					sel_ctrl_init( app, 1, (int) app.selAsk, (int) app.have_item_list_max );
				}
				else
				{
					// Bits 1 and 8 move the cursor left and right with wraparound. The sound plays
					// only when there is more than one member.
					if( ( app.joyCnt & 1 ) != 0 )
					{
						app.selPos--;
						if( app.selPos < 0 )
						{
							app.selPos += (short) app.player_max;
						}
						
						if( app.player_max > 1 )
						{
							snd_req_sub( app, (int) KEY_DIR_3, (int) 1 );
						}
					}
					else
					{
						if( ( app.joyCnt & 8 ) != 0 )
						{
							app.selPos++;
							if( app.selPos >= app.player_max )
							{
								app.selPos = 0;
							}
							
							if( app.player_max > 1 )
							{
								snd_req_sub( app, (int) KEY_DIR_3, (int) 1 );
							}
						}
						else
						{
							// With groups enabled, bits 128 and 64 start a one-step group slide by
							// setting menu_pos_spd_x to +1 or -1, within groups 0 to 7.
							if( app.selSys != 0 )
							{
								if( app.selGrp > 0 && ( app.joyCnt & 128 ) != 0 )
								{
									snd_req_sub( app, (int) KEY_DIR_3, (int) 1 );
									app.menu_pos_add_x = 0;
									app.menu_pos_spd_x = (int) 1;
								}
								else
								{
									if( ( app.selGrp < 7 ) && ( ( app.joyCnt & 64 ) != 0 ) )
									{
										snd_req_sub( app, (int) KEY_DIR_3, (int) 1 );
										app.menu_pos_add_x = 0;
										app.menu_pos_spd_x = (int) -1;
									}
								}
							}
						}
					}
				}
			}
			
			b = menu_flick_ctrl( app, ref app.selGrp, (int) 1 );
		}
		else
		{
			if( ( ( app.joyCnt & 1225 ) == 0 ) && ( ( app.joyTrg & 0xf000 ) != 0 ) )
			{
				app.selAsk = get_sc_key_idx( app.joyTrg & 0xf000 );
				c = 1;
			}
			
			if( ( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 ) || ( c != 0 ) )
			{
				snd_req_sub( app, (int) KEY_DIR_4, (int) 1 );
				// Choosing entry 0 sets both return-request flags. Any other choice swaps the two
				// party slots' character ids and returns to member picking.
				if( app.selAsk == 0 )
				{
					menu_ret_snd_cancel_flg = 1;
					menu_ret_req_flg = 1;
				}
				else
				{
					a = app.scr_hensu[ 269 + app.selCurPos ];
					app.scr_hensu[ 269 + app.selCurPos ] = app.scr_hensu[ 269 + app.have_item_list[ app.selAsk ] ];
					app.scr_hensu[ 269 + app.have_item_list[ app.selAsk ] ] = (short) a;

					app.selCurPos = -1;
				}
			}
			else
			{
				app.selAsk = sel_ctrl( app );
			}
		}
	}
}
