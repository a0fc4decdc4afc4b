/*
 * Helpers for a script interpreter that keeps its state in GameLib fields (scr_flg and scr_hensu
 * arrays, the gchr_* character tables, the chr_mov_* movement cursor, msg and str_num results).
 * They cover random flag and variable assignment, sound requests, number and command parsing,
 * message drawing, and building or removing characters, warps, monsters and objects from byte-code
 * records. They also decide whether a touched event starts, lock input while scripts run, and step
 * scripted movement. char_make_ctrl drives the build passes and calls the warp, monster and object
 * passes only when at least one event slot exists. chr_mov_ctrl and chr_mov_code_get share
 * chr_mov_flg as a small state machine: 0 initialise, 2 read the next code, 1 a step in progress.
 */
using UnityEngine;
using System;
using System.Text;

public partial class gameSystem {
	
	/// <summary>
	/// typ 0 writes scr_flg with an index below 2000, any other typ writes scr_hensu with an index
	/// below 3000, and an out-of-range index writes nothing. The value is srnd % rmax, redrawn
	/// until it differs from rnot. An rnot of -2 means "differ from the current value". For
	/// example, with rmax 4 and a current flag of 2, only 0, 1 or 3 can result.
	/// </summary>
	private void flg_hen_rnd_set( GameLib app, int typ, int ridx, int rmax, int rnot ) {
		int w1;
		int err = 0;
		if( typ == 0 ) {
			if( ridx < 0 || ridx >= 2000 ) {
				err = 1;
			}
		} else {
			if( ridx < 0 || ridx >= 3000 ) {
				err = 1;
			}
		}
		
		if( err == 0 ) {
			if( rmax <= 0 ) {
				rmax = 1;
			}
			// With rmax 1 the only possible value is 0, so excluding 0 (or the current value)
			// would loop forever; rnot is replaced with -1 so the first draw is accepted.
			if( rmax == 1 && ( rnot == 0 || rnot == -2 ) ) {
				rnot = -1;
			}
			
			if( rnot == -2 ) {
				if( typ == 0 ) {
					// Masking reads the stored signed byte as 0..255, and the 16-bit variable as
					// 0..65535, so they compare with the non-negative draws.
					rnot = app.scr_flg[ridx] & 255;
				} else {
					rnot = app.scr_hensu[ridx] & 65535;
				}
			}
			
			do {
				w1 = srnd( app ) % rmax;
			} while( w1 == rnot );
			
			if( typ == 0 ) {
				// flg代入
				app.scr_flg[ridx] = (sbyte)w1;
			} else {
				// hensu代入
				app.scr_hensu[ridx] = (short)w1;
			}
		}
	}
	
	private void scr_snd_req( GameLib app, int track, int num ) {
		// Track 0 is background music. 99 saves the playing number in bk_bgm and stops it, and 98
		// replays that saved number. Any other number starts that track.
		if( track == 0 ) {
			if( num == 99 ) {
				app.bk_bgm = shared_data.bgm_no;
				
				bgm_stop( app );
			} else if( num == 98 ) {
				bgm_req( app, app.bk_bgm );
			} else {
				bgm_req( app, num );
				
				if( app.gamPha == 10 ) {
					app.scr_hensu[259] = 99;
				}
			}
			
		} else if( track == 1 ) {
			// Tracks 1 and above go to snd_req_sub, with 1 for track 1 and 3 for every other
			// track.
			snd_req_sub( app, num, 1 );
		} else {
			snd_req_sub( app, num, 3 );
		}
		
		return;
	}
	
	private void hen_calc_chk( GameLib app, int idx ) {
		switch( idx ) {
		// Variable 289 acts as a one-shot random result: when 257 holds a nonzero range, 289 gets
		// srnd % range. Clearing 257 then stops later checks from redrawing it. For example, 257 =
		// 6 gives srnd % 6.
		case 289:
			if( app.scr_hensu[257] != 0 ) {
				app.scr_hensu[289] = (short)( srnd( app ) % app.scr_hensu[257] );
				app.scr_hensu[257] = 0;
			}
			break;
		default:
			break;
		}
	}
	
	//==========================================================
	private void msg_cmd_get( GameLib app, string str, int idx, string end ) {
		string w1;
		int num, w2, w3, w4, w5;
		char mojicd;
		char flg = '\x0';
		
		int keep_idx = idx;
		
		app.str_end_cod = '\x0';
		app.msg_num_cnt = 0;
		
		w4 = str.Length;
		string wstr = str;
		for( ; idx < w4; idx++ ) {
			mojicd = wstr[idx];
			
			if( mojicd == '=' ) {
				if( flg == 0 ) {
					app.msg_cmd_str = str.Substring(keep_idx, idx - keep_idx);
					keep_idx = idx + 1;
					flg = (char)0x1;
				} else {
					return;
				}
			}
			
			w5 = end.Length;
			for( w3 = 0; w3 < w5; w3++ ) {
				if( mojicd == end[w3] ) {
					w1 = str.Substring(keep_idx, 2);
					
					// In the hex path the '0' and 'x' of the prefix are fed through the digit loop
					// as zero digits, so they add nothing. "0x1F" gives 0, 0, 1, then 31. Any
					// non-hex character also counts as a zero digit.
					if( w1 == "0x" ) {
						num = 0;
						for( w2 = keep_idx; w2 < idx; w2++ ) {
							char w;
							w = wstr[w2];
							
							int ws2 = 0;
							if( w >= '0' && w <= '9' ) {
								ws2 = w - 48;
							} else if( w >= 'A' && w <= 'F' ) {
								ws2 = w - 65 + 10;
							} else if( w >= 'a' && w <= 'f' ) {
								ws2 = w - 97 + 10;
							}
							
							num *= 16;
							num += ws2;
						}
					} else {
						try {
							// Empty or non-numeric text between separators yields 0 instead of
							// failing.
							num = int.Parse(str.Substring(keep_idx, idx - keep_idx));
						} catch( Exception ) {
							num = 0;
						}
					}
					
					
					// str_num_idx is set past the terminator so the caller can resume scanning
					// there.
					app.str_num_idx = idx + 1;
					app.str_end_cod = mojicd;
					
					app.msg_num[app.msg_num_cnt] = num;
					app.msg_num_cnt++;
					
					if( mojicd == ',' ) {
						keep_idx = idx + 1;
					} else {
						return;
					}
				}
			}
		}
		
	}
	
	//==========================================================
	private int str_num_get( GameLib app, string str, int idx, string end ) {
		string w1;
		int num, w2, w3, w4, w5, w6, w7;
		char mojicd, w8;
		
		string wstr = string.Empty;
		
		w6 = str.Length;
		w7 = end.Length;
		
		if( idx < w6 && str[idx] == '+' ) {
			idx++;
		}
		
		int keep_idx = idx;
		app.str_end_cod = '\x0';
		w4 = 0;
		app.str_num_dec = 0;
		app.str_num_car = 10;
		
		// keep_idx was taken before the apostrophe is skipped, so the apostrophe enters the hex
		// digit loop as a zero digit and leaves the value unchanged: "'1F;" gives 31.
		if( idx < w6 && str[idx] == '\'' ) {
			app.str_num_car = 16;
			idx++;
		}
		
		wstr = str;
		for( ; idx < w6; idx++ ) {
			mojicd = wstr[idx];
			for( w3 = 0; w3 < w7; w3++ ) {
				if( mojicd == end[w3] || mojicd == '.' ) {
					w1 = str.Substring(keep_idx, 2);
					
					if( w1 == "0x" || app.str_num_car == 16 ) {
						app.str_num_car = 16;
						num = 0;
						for( w2 = keep_idx; w2 < idx; w2++ ) {
							w8 = wstr[w2];
							
							int ws2 = 0;
							if( w8 >= '0' && w8 <= '9' ) {
								ws2 = w8 - 48;
							} else if( w8 >= 'A' && w8 <= 'F' ) {
								ws2 = w8 - 65 + 10;
							} else if( w8 >= 'a' && w8 <= 'f' ) {
								ws2 = w8 - 97 + 10;
							}
							
							num *= 16;
							num += ws2;
						}
					} else {
						try {
							num = int.Parse (str.Substring(keep_idx, idx - keep_idx));
						} catch( Exception ) {
							num = 0;
						}
					}
					
					// The integer part is parked in w4 and str_num_dec becomes 1 as a marker.
					// Breaking only leaves the end-character loop, so scanning goes on for the
					// fraction digits.
					if( mojicd == '.' ) {
						w4 = num;
						keep_idx = idx + 1;
						
						app.str_num_dec = 1;
						break;
					}
					
					// After a fraction, str_num_dec holds the fraction digits as an integer and
					// str_num_car holds base to the power of the digit count. The value is num +
					// dec / car. Example: "12.34;" returns 12, with dec 34 and car 100.
					if( app.str_num_dec != 0 ) {
						app.str_num_dec = num;
						num = w4;
						
						w4 = app.str_num_car;
						// The loop runs (digit count - 1) times on top of the first factor, so two
						// digits give 10 * 10.
						for( w2 = ( keep_idx + 1 ); w2 < idx; w2++ ) {
							w4 *= app.str_num_car;
						}
						app.str_num_car = w4;
					}
					
					
					app.str_num_idx = idx + 1;
					app.str_end_cod = mojicd;
					
					return num;
					
				}
			}
			
		}
		
		return 0;
	}
	
	private void code_string_draw( GameLib app, string str, int x, int y, int col, int cen, int bold ) {
		int boldtype = 4;
		
		// Wait mode 4 suppresses all message drawing.
		if( app.scr_msg_wait == 4 ) {
			return;
		}
		
		if( app.scr_msg_shop_msg_flg == 0 ) {
			if( app.scr_msg_wait != 2 ) {
				// The string is appended to the recorded message only when the line counter has
				// reached the stored text's length. Otherwise only the counter advances, so text
				// already recorded is not appended a second time while the counter passes over it.
				if( app.scr_keep_msg_idx2 < app.now_scr_msg.Length ) {
					if( app.scr_keep_msg_line[app.scr_keep_msg_idx2] >= app.now_scr_msg[app.scr_keep_msg_idx2].Length ) {
						app.now_scr_msg[app.scr_keep_msg_idx2] += str;
					}
					app.scr_keep_msg_line[app.scr_keep_msg_idx2] += str.Length;
				}
			}
		}
		
		// Default colour 0 becomes table entry 15 while a voice request is active, or a fixed
		// colour in wait mode 2.
		if( app.scr_voice_req_flg != 0 && col == 0 ) {
			col = 15;
		}
		
		if( app.scr_msg_wait == 2 && col == 0 ) {
			__setColor( app, 0x00ffffff );
		} else {
			__setColor( app, col_tbl[col] );
		}
		
		if( bold == 0 ) {
			if( cen != 0 ) {
				drawStringCenter( str, x, y );
			} else {
				_drawString( str, x, y );
			}
		} else if( ( bold == 2 ) || ( bold == 3 ) || ( bold == 4 ) || ( bold == 5 ) || ( bold == 6 ) ) {
			if( bold == 2 ) {
				__setColor( app, 0x00ffff00 );
				setShadowColor( app, 0 );
				boldtype = 8;
			} else if( bold == 5 ) {
				__setColor( app, 0x00ffff00 );
			}
			
			if( bold == 3 ) {
				setHutiColor( app, 0 );			
			} else if ( bold == 4 || bold == 5 || bold == 6 )  {
				setHutiColor( app, 0 );
			} else {
				setHutiColor( app, 0x00ff6704 );
			}
			if( cen != 0 ) {
				drawString_sub( app, str, x, y, boldtype | 0x1 );
			} else {
				drawString_sub( app, str, x, y, boldtype );
			}
		} else {
			if( cen != 0 ) {
				drawString_sub( app, str, x, y, 3 );
			} else {
				drawString_sub( app, str, x, y, 2 );
			}
		}
		
	}
	
	/// <summary>
	/// Event characters occupy slots 0..makFlgCnt-1. makFlgIdx gives each slot's byte-code record
	/// offset, and 0 means no record. A live slot (bit 0x1) without a record is removed, and a dead
	/// slot with a record is built by gchr_Chara. Slots already matching their record are left
	/// alone.
	/// </summary>
	void char_make_ctrl( GameLib app ) {
		int mak_base;
		short chrnum;
		
		app.eveChrCnt = app.makFlgCnt;
		for( int i = 0; i < app.eveChrCnt; i++ ) {
			mak_base = app.makFlgIdx[i];
			chrnum = (short)i;
			if( ( app.gchr_flg[chrnum] & 0x1 ) != 0 ) {
				if( mak_base == 0 ) {
					app.gchr_flg[chrnum] = 0x0;

					// Removal clears the slot's hit attribute at its old position and redraws the
					// map. For character type KEY_DIR_0 it also updates the mini map, and for move
					// type 5 it releases kotei_flo.
					set_hit_atr( app, app.gchr_old_x[chrnum], app.gchr_old_y[chrnum], app.gchr_atr_size_x[chrnum], app.gchr_atr_size_y[chrnum], false );
					app.map_rewrite_flg = 1;

					if( app.gchr_char_type[chrnum] == KEY_DIR_0 ) {
						mini_map_point_set( app, app.gchr_x[chrnum], app.gchr_y[chrnum], app.gchr_atr_size_x[chrnum], app.gchr_atr_size_y[chrnum], 1 );
					}

					if( app.gchr_move_type[chrnum] == 5 ) {
						kotei_flo_free( app, chrnum );
					}
				}
			} else {
				if( mak_base != 0 ) {
					// Record byte 3 packs two fields: the high nibble is move_type and the low
					// nibble is atr. For example, 0x52 gives move_type 5 and atr 2.
					sbyte w = (sbyte)get_byte_code(app, mak_base + 3);
					gchr_Chara( app, i,
						(short)get_byte_code(app, mak_base + 4),			// new_x
						(short)get_byte_code(app, mak_base + 5),			// new_y
						(sbyte)get_byte_code(app, mak_base + 1),		// levpoi
						(sbyte)get_byte_code(app, mak_base + 2),		// muki
						(sbyte)( w >> 4 & 0xf ),		// move_type
						(sbyte)( w & 0xf ),			// atr
						(short)get_byte_code(app, mak_base + 6),			// move_no
						(short)get_byte_code(app, mak_base + 7),			// meeting_no
						(short)get_byte_code(app, mak_base + 8),			// mess_no
						(short)get_byte_code(app, mak_base + 9),			// event_no
						(short)get_byte_code(app, mak_base + 10),			// obj_type
						(sbyte)get_byte_code(app, mak_base + 11),		// image_line
						(sbyte)get_byte_code(app, mak_base + 12),		// character
						(sbyte)get_byte_code(app, mak_base + 14),		// map_offset_x
						(short)get_byte_code(app, mak_base + 13),		// priority
						(sbyte)get_byte_code(app, mak_base + 15) );		// system
				}
			}
		}
		
		// The warp, monster and object passes run only when there are event slots.
		app.con_mst_flg = 0;
		if ( app.eveChrCnt > 0 ) {
			worp_make_ctrl( app );
			sub_mst_make_ctrl( app );
			sub_obj_make_ctrl( app );
		}
	}
	
	/// <summary>
	/// Builds or removes script warps with the same rule as event characters: live without a record
	/// is removed, dead with a record is built. Cell coordinates and sizes in the record are scaled
	/// by 60.
	/// </summary>
	void worp_make_ctrl( GameLib app ) {
		int mak_base, cx, cy, asat;
		
		app.worp_chr_cnt = app.makWorpCnt;
		for( int i = 0; i < app.worp_chr_cnt; i++ ) {
			mak_base = app.makWorpIdx[i];
			if( app.worp_flg[i] != 0 ) {
				if( mak_base == 0 ) {
					app.worp_flg[i] = 0x0;
					
					mini_map_point_set( app, app.worp_x[i], app.worp_y[i], app.worp_atr_size_x[i], app.worp_atr_size_y[i], 1 );
					
					if( app.worp_image_num[i] != 0 ) {
						app.map_rewrite_flg = 1;
					}
				}
			} else {
				if( mak_base != 0 ) {
					app.worp_flg[i] = 0x1;
					
					cx = (int)get_byte_code(app, mak_base + 4);			// x
					cy = (int)get_byte_code(app, mak_base + 5);			// y
					
					app.worp_x[i] = (short)( cx * 60 );
					app.worp_y[i] = (short)( cy * 60 );
					
					app.worp_image_num[i] = (sbyte)get_byte_code(app, mak_base + 1);
					app.worp_muki[i] = (sbyte)get_byte_code(app, mak_base + 2);
					// The warp height is the low 4 bits of the map height cell at the warp's own
					// cell.
					app.worp_height[i] = (sbyte)( app.map_dat_height[cx][cy] & 0xf );
					
					app.worp_atr_size_x[i] = (short)( get_byte_code(app, mak_base + 6) * 60 );
					app.worp_atr_size_y[i] = (short)( get_byte_code(app, mak_base + 7) * 60 );
					
					// Centring offset for the destination: half of (size - 1) cells, clamped at 0.
					// Size 3 gives (3-1)*60/2 = 60, and size 0 gives 0. cy is reused here for the
					// y offset.
					asat = ( get_byte_code(app, mak_base + 12) - 1 ) * 60 / 2;
					cy   = ( get_byte_code(app, mak_base + 13) - 1 ) * 60 / 2;
					if( asat < 0 ) {
						asat = 0;
					}
					if( cy < 0 ) {
						cy = 0;
					}
					
					app.worp_para[i][0] = ( get_byte_code(app, mak_base + 8) * 60 ) + asat;
					app.worp_para[i][1] = ( get_byte_code(app, mak_base + 9) * 60 ) + cy;
					app.worp_para[i][2] = (sbyte)get_byte_code(app, mak_base + 10);
					app.worp_para[i][3] = (sbyte)get_byte_code(app, mak_base + 11);
					// A fourth parameter of -49 marks a three-parameter warp.
					if( app.worp_para[i][3] == -49 ) {
						app.worp_para_cnt[i] = 3;
					} else {
						app.worp_para_cnt[i] = 4;
					}
					
					app.worp_map_name[i] = (sbyte)get_byte_code(app, mak_base + 14);
					app.worp_bit_num[i] = (sbyte)get_byte_code(app, mak_base + 15);
					
					// Only warps with a nonzero bit number are marked on the mini map, with mode
					// 2.
					if( app.worp_bit_num[i] != 0 ) {
						mini_map_point_set( app, app.worp_x[i], app.worp_y[i], app.worp_atr_size_x[i], app.worp_atr_size_y[i], 2 );
					}
				}
			}
		}
		
		// Map-defined warps are appended after the script warps once per map_worp_make_flg cycle.
		// They use flag 8 and map_cel_size for positions, no image, and three parameters.
		if( app.map_worp_make_flg == 0 ) {
			mak_base = app.worp_chr_cnt;
			
			for( int i = 0; i < app.map_worp_cnt; i++ ) {
				app.worp_flg[mak_base] = 8;

				app.worp_x[mak_base] = (short)( ( app.map_worp[i][0] & 0x00ff ) * app.map_cel_size );
				app.worp_y[mak_base] = (short)( ( app.map_worp[i][1] & 0x00ff ) * app.map_cel_size );
				
				app.worp_image_num[mak_base] = 0;
				
				app.worp_muki[mak_base] = (sbyte)app.map_worp[i][2];
				app.worp_height[mak_base] = (sbyte)app.map_worp[i][5];
				
				app.worp_atr_size_x[mak_base] = (short)( app.map_worp[i][3] * 60 );
				app.worp_atr_size_y[mak_base] = (short)( app.map_worp[i][4] * 60 );
				
				asat = ( app.map_worp[i][9] - 1 ) * 60 / 2;
				cy = ( app.map_worp[i][10] - 1 ) * 60 / 2;
				if( asat < 0 ) {
					asat = 0;
				}
				if( cy < 0 ) {
					cy = 0;
				}
				
				app.worp_para[mak_base][0] = ( ( app.map_worp[i][6] & 0x00ff ) * app.map_cel_size ) + asat;
				app.worp_para[mak_base][1] = ( ( app.map_worp[i][7] & 0x00ff ) * app.map_cel_size ) + cy;
				app.worp_para[mak_base][2] = (sbyte)app.map_worp[i][2];
				
				app.worp_para_cnt[mak_base] = 3;
				app.worp_map_name[mak_base] = (sbyte)0;
				app.worp_bit_num[mak_base] = 0;
				
				mini_map_point_set( app, app.worp_x[mak_base], app.worp_y[mak_base], app.worp_atr_size_x[mak_base], app.worp_atr_size_y[mak_base], 2 );
				
				mak_base++;
			}
			
			app.map_worp_make_flg = 1;
		}
		// The count always includes the map warps, even on calls that skip rebuilding them, so
		// they stay reachable after the script warps.
		app.worp_chr_cnt += app.map_worp_cnt;
	}
	
	/// <summary>
	/// Monster slots start at mst_chr_idx. A live slot without a record is not freed; it is marked
	/// hidden with flg 0x11, flg2 0x2 and type 2. A slot is rebuilt only when it has a record and
	/// carries that flg2 0x2 mark, so a slot never marked here is not created by this pass.
	/// </summary>
	void sub_mst_make_ctrl( GameLib app ) {
		int mak_base, chrnum;
		
		app.mst_chr_cnt = app.makMstCnt;
		for( int i = 0; i < app.mst_chr_cnt; i++ ) {
			mak_base = app.makMstIdx[i];
			chrnum = i + app.mst_chr_idx;
			
			if( ( app.gchr_flg[chrnum] & 0x1 ) != 0 && ( app.gchr_flg2[chrnum] & 0x002 ) == 0 ) {
				if( mak_base == 0 ) {
					app.gchr_flg[chrnum] = 0x11;
					app.gchr_flg2[chrnum] = 0x2;
					
					app.gchr_char_type[chrnum] = 2;
					
					app.map_rewrite_flg = 1;
				}
			} else {
				if( mak_base != 0 && ( app.gchr_flg2[chrnum] & 0x002 ) != 0 ) {
					app.gchr_flg[chrnum] = 0;
					app.gchr_flg2[chrnum] = 0;
					
					sbyte w = (sbyte)get_byte_code(app, mak_base + 3);
					
					gchr_Chara( app, chrnum,
						(short)get_byte_code(app, mak_base + 4),				// new_x
						(short)get_byte_code(app, mak_base + 5),				// new_y
						(sbyte)get_byte_code(app, mak_base + 1),			// levpoi
						(sbyte)get_byte_code(app, mak_base + 2),			// muki
						(sbyte)( w >> 4 & 0xf ),			// move_type
						(sbyte)( w & 0xf ),				// atr
						(short)get_byte_code(app, mak_base + 6),				// move_no
						(short)get_byte_code(app, mak_base + 7),				// meeting_no
						(short)get_byte_code(app, mak_base + 8),				// mess_no
						(short)get_byte_code(app, mak_base + 9),				// event_no
						(short)get_byte_code(app, mak_base + 10),				// obj_type
						(sbyte)get_byte_code(app, mak_base + 11),			// image_line
						(sbyte)get_byte_code(app, mak_base + 12),			// character
						0,
						-1,										// priority
						0 );									// system
				}
			}
		}
	}
	
	/// <summary>
	/// Same hide-and-rebuild rule as sub_mst_make_ctrl, applied to object slots starting at
	/// obj_chr_idx.
	/// </summary>
	void sub_obj_make_ctrl( GameLib app ) {
		int mak_base, chrnum;
		
		app.obj_chr_cnt = app.makObjCnt;
		for( int i = 0; i < app.obj_chr_cnt; i++ ) {
			mak_base = app.makObjIdx[i];
			chrnum = i + app.obj_chr_idx;
			
			if( ( app.gchr_flg[chrnum] & 0x1 ) != 0 && ( app.gchr_flg2[chrnum] & 0x002 ) == 0 ) {
				if( mak_base == 0 ) {
					app.gchr_flg[chrnum] = 0x11;
					app.gchr_flg2[chrnum] = 0x2;
					
					app.gchr_char_type[chrnum] = 2;
					
					app.map_rewrite_flg = 1;
				}
			} else {
				if( mak_base != 0 && ( app.gchr_flg2[chrnum] & 0x002 ) != 0 ) {
					app.gchr_flg[chrnum] = 0;
					app.gchr_flg2[chrnum] = 0;
					
					sbyte w = (sbyte)get_byte_code(app, mak_base + 3);
					
					gchr_Chara( app, chrnum,
						(short)get_byte_code(app, mak_base + 4),				// new_x
						(short)get_byte_code(app, mak_base + 5),				// new_y
						(sbyte)get_byte_code(app, mak_base + 1),			// levpoi
						(sbyte)get_byte_code(app, mak_base + 2),			// muki
						(sbyte)( w >> 4 & 0xf ),			// move_type
						(sbyte)( w & 0xf ),				// atr
						(short)get_byte_code(app, mak_base + 6),				// move_no
						(short)get_byte_code(app, mak_base + 7),				// meeting_no
						(short)get_byte_code(app, mak_base + 8),				// mess_no
						(short)get_byte_code(app, mak_base + 9),				// event_no
						(short)get_byte_code(app, mak_base + 10),				// obj_type
						(sbyte)get_byte_code(app, mak_base + 11),			// image_line
						(sbyte)get_byte_code(app, mak_base + 12),			// character
						0,
						-1,										// priority
						0 );									// system
				}
			}
		}
	}
	
	/// <summary>
	/// Mode 0 checks the event and also starts it.
	/// </summary>
	private bool Scr_event_go_chk( GameLib app, short ev_num ) {
		return Scr_event_go_chk_sub( app, ev_num, (sbyte)0 );
	}
	
	/// <summary>
	/// Returns true when touching character ev_num would start an event. Nothing happens if bit
	/// 0x20000000 is set, if an event is already running (KEY_DIR_24 or scr_hensu[3]), or if the
	/// character type is 1. The action record's byte 1 is the event type, and 0 means none. Only
	/// mode 0 commits the start. Other modes still write scr_hensu 2, 10, 294 and 295, may run
	/// eve_msg_go_chk and may reset makParCnt.
	/// </summary>
	private bool Scr_event_go_chk_sub( GameLib app, short ev_num, sbyte mode ) {
		int adr, w1, w2;
		bool flg = false;
		
		if( ( app.gchr_flg[ev_num] & 0x20000000 ) == 0 ) {
			if( app.scr_flg[KEY_DIR_24] == 0 &&
				app.scr_hensu[3] == 0 &&
				app.gchr_char_type[ev_num] != 1 ) {
				
				app.scr_hensu[2] = app.scr_hensu[KEY_DIR_3];
				// Only the low byte of the character number is exposed to scripts. 0x1FF would be
				// stored as 0xFF.
				app.scr_hensu[10] = (short)(ev_num & 0x00FF);
				
				app.scr_hensu[294] = app.gchr_object_x[app.plyIdx];
				app.scr_hensu[295] = app.gchr_object_y[app.plyIdx];
				
				adr = scr_action_chk_sub( app, app.scr_hensu[KEY_DIR_3], tbl_make_base[1], tbl_make_makFlg[1], mode );
				if( adr >= 0 ) {
					w1 = get_byte_code(app, adr + 1);
					if( w1 != 0 ) {
						w2 = 1;
						
						// A message-type event starts only if a map message exists for it.
						if( w1 == KEY_DIR_10 ) {
							if( !eve_msg_go_chk( app ) ) {
								w2 = 0;
							}
						}
						
						if( w2 == 1 ) {
							if( w1 == 4 && app.set_par_flg == 0 ) {
								app.makParCnt = 0;
							}
							
							if( mode == 0 ) {
								app.movKey = 0;
								app.eve_chr_num = ev_num;
								app.scr_hensu[3] = (short)w1;
								app.scr_hensu[0] = 2;
								app.scr_flg[KEY_DIR_24] = 1;
							}
							
							flg = true;
						}
					}
				}
			}
		}
		return flg;
	}
	
	//==========================================================
	private bool Scr_lock_chk( GameLib app ) {
		if( app.npc_eve_req != -1 && app.player_walk_end_flg != 7 ) {
			shared_data.sys_window_flg |= SYS_KEY_BUTTON_ON;
			return true;
		}
		
		if( app.scr_msg_wait == 3 ) {
			if( app.mov_next_chk == false ) {
				return false;
				
			}
		}
		
		if( app.scr_flg[KEY_DIR_24] != 0 ||
			app.scr_hensu[3] != 0 || 
			app.chr_mov_flg != 0 ||
			app.scr_msg_idx != -1 ||
			app.scr_msg_wait != 0 ) {
			
			shared_data.sys_window_flg |= SYS_KEY_BUTTON_ON;
			
			if( app.scr_msg_wait == 2 ) {
				// Wait mode 2 clears bit 0x0100 from the window flags while still locking.
				shared_data.sys_window_flg &= ~0x0100;
			}
			
			return true;
		}
		
		return false;
	}
	
	//==========================================================
	private bool chr_mov_ctrl( GameLib app, int idx ) {
		bool ret = false;
		
		bool while_flg;
		sbyte code;
		
		int w2;
		
		//----------------------------
		if( app.chr_mov_flg == 0 ) {
			app.chr_mov_ply = 0;
			app.chr_mov_idx = 0;
			
			app.chr_mov_flg = 2;
			
			app.chr_mov_num = (sbyte)app.plyIdx;
		
			app.chr_mov_spd = (sbyte)( 60 / cel_move_cnt );
			
			app.chr_mov_dis = 60;
			
			app.gchr_flg[app.chr_mov_num] |= 0x00040000;
			
			app.chr_mov_y = app.chr_mov_x = -1;
		}
		//----------------------------

		//----------------------------
		if( app.chr_mov_flg == 2 ) {
			while_flg = true;
			while( while_flg ) {
				code = (sbyte)get_byte_code( app, idx + app.chr_mov_idx );
				
				switch( code ) {
				case -128:
					// End code: the list finishes only when the mover stands at its object
					// position. Otherwise chr_mov_idx is not advanced, so the next call reads the
					// end code again.
					if( app.gchr_x[app.chr_mov_num] == app.gchr_object_x[app.chr_mov_num] &&
						app.gchr_y[app.chr_mov_num] == app.gchr_object_y[app.chr_mov_num] ) {
						if( app.chr_mov_ply != 0 ) {
							app.player_walk_end_flg = 7;
						}
						app.gchr_flg[app.chr_mov_num] &= ~0x000400C0;
						app.chr_mov_flg = 0;
						ret = true;
					} else {
						app.map_rewrite_flg = 1;
					}
					
					while_flg = false;
					break;
				case -127:
					// Switches the mover to the character number in the following byte. The
					// movement bits are cleared on the old mover before the new one is marked.
					app.gchr_flg[app.chr_mov_num] &= ~0x000400C0;
					app.chr_mov_idx++;
					app.chr_mov_num = (sbyte)get_byte_code( app, idx + app.chr_mov_idx );
					app.gchr_flg[app.chr_mov_num] |= 0x00040000;
					app.chr_mov_idx++;
					
					break;
				case -126:
					app.gchr_flg[app.chr_mov_num] |= 0xC0;
					app.chr_mov_idx++;
					break;
				case -125:
					app.gchr_flg[app.chr_mov_num] &= ~0xC0;
					app.chr_mov_idx++;
					break;
				
				case -123:
					if( app.scr_hensu[3] == KEY_DIR_15 ) {
						// The branch depends on the running event type scr_hensu[3]. The final
						// branch faces toward slot 1 and targets slot 1's object position, so
						// chr_mov_code_get holds the step until that point is reached.
						app.scr_flg[KEY_DIR_27] = app.gchr_muki[1] = app.gchr_muki[app.chr_mov_num];
					} else if( app.scr_hensu[3] == KEY_DIR_29 ) {
						app.gchr_muki[app.chr_mov_num] = 0x02;
						
						if( ( app.sys_save[KEY_DIR_12] & 0xf ) != 0 ) {
							// 60 / cel_move_cnt*2 evaluates as (60 / cel_move_cnt) * 2, twice the
							// normal speed.
							app.chr_mov_spd = (sbyte)( 60 / cel_move_cnt*2 );
						}
						
						app.ply_old_x = app.gchr_x[app.plyIdx];
						app.ply_old_y = app.gchr_y[app.plyIdx];
					} else {
						w2 = 1;
						if( app.gchr_move_muki[app.chr_mov_num] != app.gchr_muki[app.chr_mov_num] ) {
							app.gchr_muki[app.chr_mov_num] = move_muki_get( app, app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx],
								app.gchr_x[w2], app.gchr_y[w2] );
						}
						
						app.chr_mov_x = app.gchr_object_x[w2];
						app.chr_mov_y = app.gchr_object_y[w2];
					}
					
					app.chr_mov_dis = 60;
					
					app.chr_mov_cod = app.gchr_muki[app.chr_mov_num];
					app.map_rewrite_flg = 1;
					app.chr_mov_ply = 1;
					app.chr_mov_flg = 1;
					app.chr_mov_idx++;
					
					while_flg = false;
					break;
				case -122:
					if( app.scr_hensu[3] == KEY_DIR_17 ) {
						app.scr_flg[KEY_DIR_28] = app.gchr_muki[2] = app.gchr_muki[app.chr_mov_num];
					} else {
						w2 = 2;
						
						if( app.gchr_move_muki[app.chr_mov_num] != app.gchr_muki[app.chr_mov_num] ) {
							app.gchr_muki[app.chr_mov_num] = move_muki_get( app, app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx],
								app.gchr_x[w2], app.gchr_y[w2] );
						}
						
						app.chr_mov_x = app.gchr_object_x[w2];
						app.chr_mov_y = app.gchr_object_y[w2];
					}
					
					app.chr_mov_dis = 60;
					
					app.chr_mov_cod = app.gchr_muki[app.chr_mov_num];
					app.map_rewrite_flg = 1;
					app.chr_mov_ply = 1;
					app.chr_mov_flg = 1;
					app.chr_mov_idx++;
					
					while_flg = false;
					break;
				
				// Pins the view at the current screen and sets the distance to carry the mover
				// past the screen edge in the current direction chr_mov_cod. The distances are
				// rounded up to 60-unit cells, so a 480 width gives (539/60)*60 = 480. Then it
				// continues as a normal step in that direction.
				case -124:
					app.scr_flg[KEY_DIR_1] = 1;
					app.view_x = app.view_object_x = app.scr_x;
					app.view_y = app.view_object_y = app.scr_y;
					app.chr_mov_spd = (sbyte)( 60 / cel_move_cnt*2 );
					switch( app.chr_mov_cod ) {
					case 0:
						app.chr_mov_dis = (short)( ( app.scr_x + (short)( ( screen_width + 59) / 60 ) * 60 ) - app.gchr_x[app.chr_mov_num] );
						break;
					case 1:
						app.chr_mov_dis = (short)( app.gchr_y[app.chr_mov_num] - app.scr_y + 60 );
						break;
					case 2:
						app.chr_mov_dis = (short)( app.gchr_x[app.chr_mov_num] - app.scr_x + 60 );
						break;
					case 3:
						app.chr_mov_dis = (short)( ( app.scr_y + (short)( ( screen_height + 59 ) / 60 ) * 60 ) - app.gchr_y[app.chr_mov_num] );
						break;
					}
					code = app.chr_mov_cod;
					goto default;
				// Any other code is taken as a direction: it is stored in chr_mov_cod and a step
				// starts.
				default:
					app.map_rewrite_flg = 1;
					if( app.chr_mov_num == app.plyIdx ) {
						app.chr_mov_ply = 1;
					}
					app.chr_mov_cod = code;
					app.chr_mov_flg = 1;
					app.chr_mov_idx++;
					
					while_flg = false;
					break;
				}
			}
		}
		//----------------------------
		
		return ret;
	}
	
	//==========================================================
	private bool chr_mov_code_get( GameLib app, int num ) {
		bool ret = false;
		
		if( app.chr_mov_flg == 1 ) {
			if( app.chr_mov_num == num ) {
				if( app.chr_mov_x == -1 || app.chr_mov_y == -1 ||
					( app.chr_mov_x == app.gchr_x[num] && app.chr_mov_y == app.gchr_y[num] ) ) {
					app.chr_mov_flg = 2;
				}
				
				ret = true;
			}
		}
		
		return ret;
	}
	
	//==========================================================
	private bool eve_msg_go_chk( GameLib app ) {
		// The event found is stored both in map_msg_eve and in scr_hensu[275].
		app.map_msg_eve = app.scr_hensu[275] = chk_event( app, 4, app.scr_hensu[299] );
		
		if( eve_msg_go_chk_sub( app, app.scr_hensu[275] ) ) {
			return true;
		}
		
		return false;
	}
	
	//==========================================================
	private bool eve_msg_go_chk_sub( GameLib app, short ev_num ) {
		int w1;
		if( ev_num != 9999 ) {
			w1 = map_eve_msg_key_get( app, ev_num );
			if( chk_scr_msg( app, app.scr_hensu[306], w1 ) != -1 ) {
				app.scr_hensu[278] = (short)w1;
				scr_msg_clr( app );
				
				return true;
			}
		}
		app.scr_hensu[278] = 9999;
		
		return false;
	}
	
	private int map_eve_msg_key_get( GameLib app, int ev_num ) {
		int key = 10000 + ev_num;
		
		return key;
	}
	
	//==========================================================
	private void mes_chr_make_chk( GameLib app ) {
		// Handles a pending build request at most once. chrMakChk is cleared whether or not an
		// action matched.
		if( app.chrMakChk == true && app.scr_hensu[1] != 0 ) {
			if( scr_action_chk( app, app.scr_hensu[1], tbl_make_base[0], tbl_make_makFlg[0] ) >= 0 ) {
				char_make_ctrl( app );
			}
			
			app.chrMakChk = false;
		}
	}
	
	//==========================================================
	private void mes_worp_chk( GameLib app ) {
		if( app.mes_worp_flg != 0 ) {
			// Map 207, or the current map, moves the character in place. Otherwise a map change is
			// requested through scr_hensu[260] and scr_hensu[6] = 6, and the cached warp name and
			// bit are reset to -1.
			if( ( app.worpMap == 207 || app.worpMap == app.mapNum ) && app.scr_flg[1210] == 0 ) {
				chara_worp( app, (short)app.worpPosX, (short)app.worpPosY, app.worpMuki );
				
				if( app.scr_flg[KEY_DIR_ANA_ALL4] == 2 ) {
					efe_set( app, 11, 4, 480, 320, 0 );
					app.scr_flg[KEY_DIR_ANA_ALL4] = 0;
				}
				
				
			} else {
				set_map_pos( app, app.scr_hensu[260] );
				app.scr_hensu[6] = 6;
				if( app.scr_flg[71] == 0 ) {
					app.map_name_cancel = 1;
				}
				
				app.worp_name_bk = -1;
				app.worp_bit_bk = -1;
			}
			
			app.mes_worp_flg = 0;
		}
	}
	
	//==========================================================
	private bool flg_eve_sys_set_chk( GameLib app, int eve ) {
		int w1;
		bool ret = true;
		
		// Only events 0..169 that are absent from the cancel table are accepted.
		if( eve >= 0 && eve < 170 ) {
			for( w1 = 0; w1 < flg_eve_sys_set_cancel_tbl.Length; w1++ ) {
				if( eve == flg_eve_sys_set_cancel_tbl[w1] ) {
					ret = false;
					break;
				}
			}
		} else {
			ret = false;
		}
		
		return ret;
	}
	
	//==========================================================
	private void flg_eve_sys_set( GameLib app, int eve ) {
		if( flg_eve_sys_set_chk( app, eve ) ) {
			// Accepted events set flags 230..399.
			app.scr_flg[230+eve] = 1;
		}
	}
	
	//==========================================================
	private void txt_spd_chg( GameLib app ) {
		// Values of sys_save[6] other than 0 or 1 leave the text speed unchanged.
		if( app.sys_save[6] == 1 ) {
			app.scr_msg_cnt_add = 10;
		} else if( app.sys_save[6] == 0 ) {
			app.scr_msg_cnt_add = 5;
		}
	}
	
	//==========================================================
	private int get_top_msg_idx( GameLib app ) {
		int i;
		int ret = -1;
		
		for( i = 0; i < 30; i++ ) {
			// A first column of 9999 marks a free slot. Returns -1 when all 30 are used.
			if( app.top_msg_tbl[i][0] == 9999 ) {
				ret = i;
				break;
			}
		}
		
		return ret;
	}
	
	//------------------------------------
	private int get_top_msg_idx2( GameLib app ) {
		int i;
		int ret = -1;
		
		for( i = 0; i < 30; i++ ) {
			// An empty string marks a free slot in top_msg.
			if( app.top_msg[i].Length <= 0 ) {
				ret = i;
				break;
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// Finds "T(" and stores the text after the first following ')' in a free top_msg slot, so
	/// "T(3)Hello" stores "Hello". Without "T(" nothing is stored.
	/// </summary>
	private void del_msg_com( GameLib app, string msg ) {
		int i;
		
		string mojicd = msg;
		int msgLen = msg.Length;
		
		for( i = 0; i < msgLen; i++ ) {
			if( mojicd[i] == 'T' && i + 1 < msgLen && mojicd[i+1] == '(' ) {
				break;
			}
		}
		
		int flg = 0;
		for( ; i < msgLen; i++ ) {
			if( flg == 0 && mojicd[i] == ')' ) {
				if( i < msgLen ) {
					int idx = get_top_msg_idx2( app );
					if( idx >= 0 ) {
						app.top_msg[idx] = msg.Substring(i + 1);
					}
				}
				flg = 1;
			}
		}
	}
	
	/// <summary>
	/// Appends each span from '%' through the next ')' to ret_msg and drops other text: "a%c(1)b"
	/// appends "%c(1)". The builder is not cleared first.
	/// </summary>
	private void del_msg_str( GameLib app, StringBuilder ret_msg, string msg ) {
		int i;
		
		int msgLen = msg.Length;
		
		for( i = 0; i < msgLen; i++ ) {
			if( msg[i] == '%' ) {
				for( ; i < msgLen; i++ ) {
					ret_msg.Append( msg.Substring(i,1) );
					if( msg[i] == ')' ) {
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// ret_msg receives the text with every %...% section removed. ret_msg2 keeps each section but
	/// drops its closing '%'. "ab%x%cd" gives "abcd" and "ab%xcd". An unclosed '%' runs to the end
	/// of the text.
	/// </summary>
	private void del_com_str( GameLib app, StringBuilder ret_msg, StringBuilder ret_msg2, string msg ) {
		
		int msgLen = msg.Length;
		
		#region for
		for( int i = 0; i < msgLen; i++ ) {
			if( msg[i] == '%' ) {
				ret_msg2.Append( msg.Substring(i,1) );
				i++;
				for( ; i < msgLen; i++ ) {
					if( msg[i] == '%' ) {
						break;
					}
					ret_msg2.Append( msg.Substring(i,1) );
				}
			} else {
				ret_msg.Append( msg.Substring(i,1) );
				ret_msg2.Append( msg.Substring(i, 1) );
			}
		}
		#endregion
	}
}
