/*
 * Renders one script message while interpreting the '%' control codes embedded in it. Plain
 * characters gather in a pending run that code_string_draw receives at newlines, at colour and
 * position codes, step by step when per-character drawing is on, and once at the end. put_cnt
 * selects the pass: 65534 only applies state changes, 65535 draws everything and also applies
 * them, and smaller values reveal up to put_cnt characters with most state codes skipped.
 * Arguments are parsed by str_num_get and msg_cmd_get, which advance app.str_num_idx and leave the
 * stop character in app.str_end_cod; the scan cursor then continues behind them. Many codes are
 * one-shot: they test the bit for their current app counter, then set that bit and advance the
 * counter, or they test a single app flag. The result is 1 after %E, %e or %T, -1 when the scan
 * reached the end of the string, else 0.
 */
using System;
using System.Text;

public partial class gameSystem{
	/// <summary>
	/// menustr is scanned from index start, and len caps the number of loop steps (0 picks
	/// SYS_KEY_BUTTON_OFF). x and y are the pen position. put_flg packs a centring value, two
	/// colours and a per-character draw bit. put_cnt picks the pass: 65534 applies state codes and
	/// draws nothing, 65535 draws everything and applies state codes, and smaller values draw only
	/// while the visible-character count lv stays within put_cnt.
	/// </summary>
	private int _code_drawString(gameSystem.GameLib app, string menustr, int start, int len, int x, int y, int put_flg, int put_cnt)
	{
	
		int i = (int)0;
		int point = (int)0;
		int dot = (int)0;
		int colBase = (int)0;
		int colPoint = (int)0;
		char actor = (char)0;
		int stockArea = (int)0;
		int stockNum = (int)0;
		char end_cod = (char)0;
		char end_cod2 = (char)0;
		// str_idx is the scan cursor into menustr; control codes move it themselves, and the for
		// loop adds one more after each step.
		int str_idx = (int)0;
		int straddr = (int)0;
		int w5l_posx = (int)0;
		// w5l_0 becomes 1 after an %E, %e or %T code and is then returned in place of the
		// end-of-string result; the other w5l_ locals are reused as scratch values by several
		// codes.
		int w5l_0 = (int)0;
		int w5l_1 = (int)0;
		int w5l_2 = (int)0;
		// str0 holds the pending run of plain text not yet handed to code_string_draw; every draw
		// empties it.
		System.String str0 = string.Empty;
		System.String str1 = string.Empty;
		System.String ms = string.Empty;
		// lv counts the plain characters appended to str0 and is compared with put_cnt to stop a
		// progressive reveal.
		int lv = (int)0;
		int yy = (int)0;
		int ii = (int)0;
		int p0 = (int)0;
		int p1 = (int)0;
		int men_flg = (int)0;
		int j = (int)0;
		int bup_blood_kyori = (int)0;
		int nankamitatta = (int)0;
		int emoti_sw = (int)0;
		int w0 = (int)0;
		int w1 = (int)0;
		int chr_no = (int)0;
		int yoko_tire = (int)0;
		int cnt = (int)0;
		int ins_chr_no = (int)0;
		int chr0_no = (int)0;
		int chr1_no = (int)0;
		int map_x = (int)0;
		int map_y = (int)0;
		int offset_x = (int)0;
		int offset_y = (int)0;
		int yuko_flg = (int)0;
		int hp_mask = (int)0;
		bool last_loop = false;
		bool next_loop = false;
		System.Text.StringBuilder strMake = new System.Text.StringBuilder();



		// The cap counts loop steps, not characters, so a whole control code together with its
		// arguments uses one step.
		if ( len == 0 )
			{
				len = SYS_KEY_BUTTON_OFF;

			}
		w5l_0 = 0;
		// The left edge is saved before the centring shift below, so a newline returns x to the
		// unshifted value.
		bup_blood_kyori = x;
		// put_flg is unpacked: bits 12 to 14 (mask 28672, 0x7000) shifted right by KEY_DIR_0 give
		// colPoint, the low byte gives dot, and bits 8 to 11 give colBase.
		colPoint = ( put_flg & 28672)>>KEY_DIR_0;
		dot =  put_flg & 0xff ;
		colBase = (put_flg&0xf00)>>8;


		// Only bit 15 survives, so later tests of put_flg > 0 mean that bit is set; %C and %B set
		// it again and %G clears it.
		put_flg &= (32768);


		str0 = String.Empty;
		str1 = String.Empty;


		stockArea = stockNum = 0;




		// With bit 15 set and a nonzero dot, x moves left by half of get_str_width for all of
		// menustr, not only the part from start.
		if ( ( put_flg > 0 ) && ( (dot != 0) ) )
			x -= get_str_width( menustr ) >> 1;



		// straddr is the end bound of the scan; ms is a second reference to the same string,
		// handed to scr_eve_move_para_set by %m.
		straddr = menustr.Length;
		ms = menustr;
		str_idx = start;

		char strCode;
		// The loop ends at the string end, after len steps, or through a break in the reveal logic
		// at the bottom; stockNum counts steps, so one control code counts once however long it
		// is.
		for ( ; str_idx < straddr && stockNum < len; str_idx++, stockNum++ )
		{

			// strCode keeps the raw character for the default branch, while actor is reused for
			// the command letter after a '%'.
			actor = strCode = menustr[str_idx];
			switch(actor)
			{
				case '\n':

					// The pending run is drawn before moving down, except in the 65534 pass, which
					// never draws.
					if ( put_cnt != 65534 && (str0.Length > 0 ) )
					{

						code_string_draw( app, str0, x,y, colBase, dot, colPoint );
					}

					// The next line starts fontHeight lower at the saved left edge; the run is
					// cleared even when it was not drawn.
					y += app.fontHeight;
					x = bup_blood_kyori;

					str0 = String.Empty;
					break;





				// A '%' reads the command letter from the next character and presets i to the
				// digit after it, or 0 when that is not 0-9. str_idx is left on the character
				// after the letter, so the loop's increment skips exactly one argument character
				// by default. Example: for "%C3" with '%' at index 10, actor is 'C', i is 3,
				// str_idx becomes 12 and scanning resumes at 13.
				case '%':
					actor = menustr[str_idx = str_idx + 1];
					// The length test keeps the digit lookahead inside the string.
					if (menustr.Length > (str_idx + 1) && (menustr[str_idx+1] >= '0' && menustr[str_idx+1] <= '9') )
					{
						i = (int)menustr[str_idx+1] - '0';
					}
					else
					{
						i = (int)0;
					}
					str_idx ++;

					switch(actor)
					{
						// %@ records a selectable point at the current pen position (x plus the
						// width of the pending run) in app.uin_posi. Two calls share one row: the
						// even call fills slots 0 and 1, the odd call slots 2 and 3.
						case '@':
							if (put_cnt != 65534)
							{

								nankamitatta = 0;
								i = (app.uin_cnt & 1)*2;

								app.uin_posi[app.uin_cnt/2][i] = (short)(get_str_width(str0) + x);
								app.uin_posi[app.uin_cnt/2][i+1] =(short)y;

								// When an even call's row equals app.sel_idx, and either the shop
								// message flag is 0 or app.sys_save[KEY_DIR_19] is nonzero, the
								// text after it uses colPoint 2.
								if (app.uin_cnt%2 == 0 && app.sel_idx == app.uin_cnt/2)
								{

									if (app.scr_msg_shop_msg_flg == 0 || app.sys_save[KEY_DIR_19]!=0)
									{
										colPoint = 2;

									}
								}

								app.uin_cnt++;
								// In a reveal pass below 65535 the message counter jumps to
								// scr_msg_cnt_max and put_cnt becomes 1980, so the lv limit at the
								// bottom now lets up to 1980 characters through.
								if (put_cnt < 65535)
								{
									app.scr_msg_put_cnt = app.scr_msg_cnt_max;
									put_cnt = 1980;
								}
							}
							// %@ takes no argument character, so one step back cancels the default
							// skip.
							str_idx -= 1;

							break;



						// %~ skips three characters after its letter: the default one plus two
						// more.
						case '~':
							str_idx += 2;

							break;
						case 'D':
						case 'F':
						case 'U':
						case 'f':
							app.str_num_idx = str_idx+1;



							// %D and %U take one number, while %F and %f take a flag index, then a
							// value. p1 starts at 0, so %D stores 0. str_idx is set one before
							// app.str_num_idx so the loop's increment resumes where the parser
							// stopped.
							p1 = 0;
							if (actor != 'F' && actor != 'f')
								i = str_num_get( app, menustr, app.str_num_idx, ")" );
							else
							{
								i = str_num_get( app, menustr, app.str_num_idx, ",)" );
								p1 = str_num_get( app, menustr, app.str_num_idx, ",)" );
							}
							str_idx = app.str_num_idx - 1;
							// Applied only in state passes (put_cnt 65534 or more) and only while
							// the bit for the current app.mes_flg_cnt is clear in app.mes_flg_bit,
							// so a position in the counter sequence is not applied twice while its
							// bit stays set. Example: %f(12,3) with scr_flg[12] at 2 stores 5
							// through scr_flg_set.
							if (put_cnt >= 65534 && ((app.mes_flg_bit & (1<<(app.mes_flg_cnt))) == 0))
							{
								if (actor == 'U')
									p1 = 1;
								else if (actor == 'f')
									p1 += (app.scr_flg[i]);
								scr_flg_set(app, i, p1);
								app.chrMakChk = true;
								app.mes_flg_bit |= (1<<((app.mes_flg_cnt)&KEY_DIR_19));
								app.mes_flg_cnt ++;
							}

							break;
						case 'A':
						case 'H':
							// %A adds the second number to scr_hensu at the first index, %H stores
							// it directly; the one-shot guard uses app.mes_hen_bit and
							// mes_hen_cnt. Example: %A(40,-5) with scr_hensu[40] at 12 stores 7.
							app.str_num_idx = str_idx+1;




							i = str_num_get( app, menustr, app.str_num_idx, ",)" );
							p1 = str_num_get( app, menustr, app.str_num_idx, ",)" );

							str_idx = app.str_num_idx - 1;
							if (put_cnt >= 65534 && ((app.mes_hen_bit & (1<<(app.mes_hen_cnt))) == 0))
							{
								if (actor == 'A')
									p1 += app.scr_hensu[i];
								scr_hensu_set(app, i, p1);

								app.chrMakChk = true;
								app.mes_hen_bit |= (1<<((app.mes_hen_cnt)&KEY_DIR_19));
								app.mes_hen_cnt ++;
							}

							break;
						// %W appends the number in app.code_put_work[i], formatted by NumKeta with
						// stockArea, which stays 0 in this method. lv is not raised, so inserted
						// text does not count toward the reveal limit.
						case 'W':
							strMake.Append(str0);
							strMake.Append(NumKeta( app, app.code_put_work[i], stockArea ));
							str0=strMake.ToString();
							strMake.Length = 0;



							break;
						// %w appends an app.code_put_work_str entry. A digit of 2 or more selects
						// entry digit-2 and keeps x; 0 or 1 select that entry and shift x left by
						// half the width of the whole pending run. So %w3 uses entry 1 without
						// shifting.
						case 'w':
							w5l_1 = 0;
							if (i >= 2 )
							{
								i -= 2;
								w5l_1 = 1;
							}
							strMake.Append(str0);
							strMake.Append(StrKeta( app, app.code_put_work_str[i], stockArea ));
							str0=strMake.ToString();
							strMake.Length = 0;

							if (w5l_1 == 0)
								x -= get_str_width( str0 ) >> 1;

							// When scr_hensu[318] is nonzero in a drawing pass, the icon
							// app.item_col_idx2 is drawn left of the pen (through draw_ptn_sub
							// with 70, 70 when japan is false), the text colour becomes
							// app.item_col_idx, and x moves 14 left.
							if (app.scr_hensu[318] != 0 && put_cnt != 65534)
							{
								if (japan)
								{
									draw_ptn(app, app.item_col_idx2, x - KEY_DIR_MOVE, y + nankamitatta - KEY_DIR_13 + 10);
								}
								else
								{
									draw_ptn_sub(app, app.item_col_idx2, x - KEY_DIR_MOVE, y + nankamitatta - KEY_DIR_13 + 10 + 3, 70, 70, 0);
								}
								colBase = app.item_col_idx;
								x -= 14;
							}
							break;
						// %C ends the current colour run. In a drawing pass with bit 15 clear, the
						// pending text is drawn first; if centring (dot nonzero) was active, x is
						// first recomputed and dot cleared, so the text after it is drawn from the
						// left.
						case 'C':

							if (put_cnt != 65534 && put_flg==0 && str0.Length > 0)
							{
								if (dot != 0)
								{
									// Centring puts the run's middle at x 480, using
									// app.cur_msg_len as its width. With scr_msg_disp_up_flg 0 and
									// scr_msg_wait 2, the centre comes instead from
									// sel_btn_pos_tbl row uin_cnt_max-2 and the current uin_cnt
									// row.
									x = 480 - app.cur_msg_len / 2;
									if (app.scr_msg_disp_up_flg == 0 && app.scr_msg_wait == 2)
									{
										chr_no = app.uin_cnt_max - 2;
										if ( chr_no >= 0 )
										{
											// Both halves of cur_msg_len are subtracted, each
											// rounded down, so a length of 101 puts the left edge
											// 100 left of the button centre.
											x = KEY_DIR_ANA_ALL + sel_btn_pos_tbl[chr_no, 0] + app.uin_cnt / 2 * sel_btn_pos_tbl[chr_no, 2] + sel_btn_pos_tbl[chr_no, 1] / 2 - app.cur_msg_len / 2 - app.cur_msg_len / 2;
										}

									}
									app.cur_msg_len = 0;
									dot = 0;
								}
								code_string_draw( app, str0, x,y+nankamitatta, colBase, dot, colPoint );
								x += get_str_width( str0 );
								str0= String.Empty;
							}else if (dot != 0)
							{
								// Even without a draw, a pending centring still resolves x and
								// resets cur_msg_len, so the text after %C starts at the computed
								// position.
								dot = 0;
								x = 480 - app.cur_msg_len / 2;
								if (app.scr_msg_disp_up_flg == 0 && app.scr_msg_wait == 2)
								{
									chr_no = app.uin_cnt_max - 2;
									if ( chr_no >= 0)
									{
										x = KEY_DIR_ANA_ALL + sel_btn_pos_tbl[chr_no, 0] + app.uin_cnt / 2 * sel_btn_pos_tbl[chr_no, 2] + sel_btn_pos_tbl[chr_no, 1] / 2 - app.cur_msg_len / 2 - app.cur_msg_len / 2;
									}

								}
								app.cur_msg_len = 0;

							}

							// %C7 uses the item colour. In a drawing pass with scr_hensu[318] at 0
							// and an icon set (item_col_idx2 not -1), the icon is drawn at the
							// pen; x then advances by KEY_DIR_31. Any other digit becomes colBase
							// directly.
							if (i == 7)
							{
								if (((app.scr_hensu[318] == 0) && (put_cnt != 65534) && (app.item_col_idx2!=-1)))
								{
									if (japan)
									{
										draw_ptn(app, app.item_col_idx2, x - 8, y + nankamitatta - 8);
									}
									else
									{
										draw_ptn_sub(app, app.item_col_idx2, x - 8 + 8, y + nankamitatta - 8 + 3, 70, 70, 0);
									}
								}
								x += KEY_DIR_31;
								colBase = app.item_col_idx;
							}
							else
							{
								colBase = i;
							}

							// Setting bit 15 switches the rest of the text to the per-step draw at
							// the bottom of the loop.
							put_flg = (32768);


							break;
						// %G starts centring: x becomes 480 or the selection button centre, dot
						// becomes 1 and put_flg 0. Plain text then only accumulates in str0 until
						// %C or the end, because the per-step draw needs dot 0.
						case 'G':
							x = 480;
							if (app.scr_msg_disp_up_flg == 0 && app.scr_msg_wait == 2)
							{
								chr_no = app.uin_cnt_max - 2;
								if ( chr_no >= 0)
								{
									x = KEY_DIR_ANA_ALL + sel_btn_pos_tbl[chr_no, 0] + app.uin_cnt / 2 * sel_btn_pos_tbl[chr_no, 2] + sel_btn_pos_tbl[chr_no, 1] / 2;
								}

							}
							put_flg = 0;
							dot = (1);
							app.cur_center_flg = 1;
							// In a reveal pass, %G with no digit shows the whole message at once
							// by setting the counter to its maximum; %G1 keeps the gradual reveal.
							if ((put_cnt < 65534) && (i == 0))
								 app.scr_msg_put_cnt = app.scr_msg_cnt_max;

							break;
						// %B draws the pending run in the old point colour, then takes colPoint
						// from the digit and turns on per-step drawing.
						case 'B':
							if (put_cnt != 65534 && put_flg==0 && str0.Length > 0)
							{
								code_string_draw( app, str0, x,y+nankamitatta, colBase, dot, colPoint );
								x += get_str_width( str0 );
								str0= String.Empty;
							}
							colPoint = i;
							put_flg = (32768);
							break;
						// %K(n) adds n to scr_hensu[255], clamped to 0..9999, once per
						// app.mes_medal_flg. A negative n also adds its magnitude to the value at
						// 1007 through sint_add, capped at 99999999. Example: -30 with 100 stored
						// leaves 70 and adds 30 at 1007. Without '(' only the default character is
						// skipped.
						case 'K':
							end_cod = menustr[str_idx];
							if (end_cod == '(' )
							{
								app.str_num_idx = str_idx+1;
								i = str_num_get( app, menustr, app.str_num_idx, ",)" );
								str_idx = app.str_num_idx - 1;

								if (put_cnt >= 65534 && app.mes_medal_flg == 0)
								{
									app.scr_hensu[255] += (short)i;
									if (app.scr_hensu[255] >= 9999)
										app.scr_hensu[255] = 9999;
									else if (app.scr_hensu[255] < 0)
										app.scr_hensu[255] = 0;
									if (i < 0)

									{
										sint_add( app, app.scr_hensu, 1007, i*-1);
										if (sint_get( app, app.scr_hensu, 1007) > 99999999)
											sint_set( app, app.scr_hensu, 1007, 99999999);
									}
									app.mes_medal_flg = 1;
								}


							}

							break;
						// %hNPP uses a one-digit slot code N and a two-digit number P, both read
						// at fixed positions after the letter; str_idx += 2 plus the loop step
						// consume all three characters.
						case 'h':
							if (put_cnt >= 65534)
							{
								i = Int32.Parse(menustr.Substring(str_idx, 1));
								p1 = Int32.Parse(menustr.Substring(str_idx+1, 2));
								// N of 3 resets face, mouth and tere types of all three slots, but
								// only until app.bup_all_clr_flg is set. N above 3 maps to slot
								// (N-4) mod 3 and sets its tere type to 1. Example: %h512 clears
								// slot 1, sets tere_type[1] to 1 and calls bup_set(app, 12, 1)
								// unless bupOldNum[1] is already 12.
								if (i != 3 || app.bup_all_clr_flg == 0)
								{
									if (i == 3)
									{
										for (int k = 0; k < 3; k++)
										{
											app.face_type[k] = 0;
											app.mouth_type[k] = 0;
											app.tere_type[k] = 0;
										}
										app.bup_all_clr_flg = 1;
									}
									else
									{
										ii = i;
										if (ii > 3)
											ii = (ii - 4) % 3;
										app.face_type[ii] = 0;
										app.mouth_type[ii] = 0;
										app.tere_type[ii] = 0;
									}
									if (i > 3)
									{
										i -= 4;
										app.tere_type[i] = 1;
									}
									// N of 3 always calls bup_set, and the short-circuit keeps
									// bupOldNum[3] from being read. When the slot already holds P,
									// nothing is reloaded: only bits 0x0201 of cptDrw are set, and
									// the slot becomes bup_active_pos when bupOldNum is nonzero
									// and below KEY_DIR_1.
									if (i == 3 || app.bupOldNum[i] != p1)
									{
										bup_set(app, p1, i);
									}
									else
									{
										app.cptDrw |= 0x0201;
										if (app.bupOldNum[i] != 0 && app.bupOldNum[i] < KEY_DIR_1)
										{
											app.bup_active_pos =(short)i;
										}
									}
								}
							}
							str_idx += 2;
							break;
						// %lNPPFFMM extends %h with two-digit face and mouth numbers, and seven
						// characters are consumed. N from 7 up targets slot N-7 with tere type 2
						// and splits each number into tens, stored as the sub type, and units.
						case 'l':
							if (put_cnt >= 65534)
							{
								i = Int32.Parse(menustr.Substring(str_idx, 1));
								p1 = Int32.Parse(menustr.Substring(str_idx+1, 2));
								if (i != 3 || app.bup_all_clr_flg == 0)
								{
									if (i == 3)
									{
										for (int k = 0; k < 3; k++)
										{
											app.face_type[k] = 0;
											app.mouth_type[k] = 0;
											app.tere_type[k] = 0;
											app.face_sub_type[k] = 0;
											app.mouth_sub_type[k] = 0;
										}
										app.bup_all_clr_flg = 1;
									}
									else
									{
										ii = i;
										if (ii > 3)
										{
											ii -= 4;
											ii%=3;
										}
										app.face_type[ii] = 0;
										app.mouth_type[ii] = 0;
										app.tere_type[ii] = 0;
										app.face_sub_type[ii] = 0;
										app.mouth_sub_type[ii] = 0;
										app.face_type[ii] = (sbyte)(Int32.Parse(menustr.Substring(str_idx+3, 2)));
										app.mouth_type[ii] = (sbyte)(Int32.Parse(menustr.Substring(str_idx+5, 2)));
									}

									if (i > 3)
									{
										if (i >= 7)
										{
											i -= 7;
											app.tere_type[i] = 2;
											// Example: %l8050312 targets slot 1 with P 05, face 3
											// with sub 0, and mouth 2 with sub 1, since 12 splits
											// into 1 and 2.
											app.face_sub_type[i] = (sbyte)(app.face_type[i] / 10);
											app.mouth_sub_type[i] = (sbyte)(app.mouth_type[i] / 10);
											app.face_type[i] %= 10;
											app.mouth_type[i] %= 10;
										}
										else
										{
											i -= 4;
											app.tere_type[i] = 1;
										}
									}
									if (i == 3 || app.bupOldNum[i] != p1)
									{
										bup_set(app, p1, i);
									}
									else
									{
										app.cptDrw |= 0x0201;
										if (app.bupOldNum[i] != 0 && app.bupOldNum[i] < KEY_DIR_1)
										{
											app.bup_active_pos =(short)i;
										}
									}
								}
							}
							str_idx += 6;

							break;
						// %E always makes the method return 1. When efe_draw_flg is 0 it starts an
						// effect through efe_set, either from five numbers in parentheses or from
						// the fixed form of one digit plus four two-digit fields, nine characters
						// in all.
						case 'E':
							w5l_0 = 1;
							end_cod = menustr[str_idx];
							if (app.efe_draw_flg == 0)
							{
								if (end_cod == '(' )
								{
									app.str_num_idx = str_idx+1;
									p1 = str_num_get( app, menustr, app.str_num_idx, ",)" );
									i = str_num_get( app, menustr, app.str_num_idx, ",)" );
									yy = str_num_get( app, menustr, app.str_num_idx, ",)" );
									ii = str_num_get( app, menustr, app.str_num_idx, ",)" );
									j = str_num_get( app, menustr, app.str_num_idx, ",)" );
									str_idx = app.str_num_idx - 1;

									if (put_cnt >= 65534)
									{
										efe_set(app, p1, i, yy, ii, j);
									}

								}
								else
								{
									if (put_cnt >= 65534)
									{
										i = Int32.Parse(menustr.Substring(str_idx, 1));
										efe_set(app, i,
											Int32.Parse(menustr.Substring(str_idx+1, 2)),
											Int32.Parse(menustr.Substring(str_idx+3, 2)),
											Int32.Parse(menustr.Substring(str_idx+5, 2)),
											Int32.Parse(menustr.Substring(str_idx+7, 2)));
									}
									str_idx += 8;
								}
								// After a start, an efe_draw_next_bg of 99 is reset to 0 and one
								// of 9 is replaced by scr_hensu[1090]; other values stay.
								if (put_cnt >= 65534)
								{
									if (app.efe_draw_next_bg == 99)
									{
										app.efe_draw_next_bg = 0;
									}
									else if (app.efe_draw_next_bg == 9)
									{
										app.efe_draw_next_bg = app.scr_hensu[1090];
									}
								}


							}
							else
							{
								// While an effect is drawing, a state pass steps it with
								// disp_efe_ctrl until bit 0x80 of efe_draw_flg is set; when that
								// step sets the bit and a key wait is pending, efe_draw_key_wait
								// becomes 2. The arguments are then skipped, not applied.
								if (put_cnt >= 65534)
								{
									if ((app.efe_draw_flg & 0x80) == 0)
									{
										disp_efe_ctrl(app);
										if ((app.efe_draw_flg & 0x80) != 0 && app.efe_draw_key_wait != 0)
										{
											app.efe_draw_key_wait = 2;
										}
									}
								}
								// The parenthesised form is skipped by one str_num_get call whose
								// only stop character is ')'; the fixed form skips nine
								// characters.
								if ( end_cod == '(' )
								{
									app.str_num_idx = str_idx+1;
									str_num_get( app, menustr, app.str_num_idx, ")" );
									str_idx = app.str_num_idx - 1;

								}
								else
								{
									str_idx += 8;
								}
							}
							break;
						// %MNPP requests a sound once per flag: N of 0 is guarded by
						// app.scr_bgm_req_flg, any other N by app.scr_snd_req_flg, so a second
						// request of the same kind is ignored while its flag is set.
						case 'M':
							if (put_cnt >= 65534)
							{
								i = Int32.Parse(menustr.Substring(str_idx, 1));
								p1 = Int32.Parse(menustr.Substring(str_idx+1, 2));
								if (i == 0)
								{
									if (app.scr_bgm_req_flg == 0)
									{
										scr_snd_req( app, i, p1);
										app.scr_bgm_req_flg = 1;
									}
								}
								else if (app.scr_snd_req_flg == 0)
								{
									scr_snd_req( app, i, p1);
									app.scr_snd_req_flg = 1;
								}


							}
							str_idx += 2;

							break;
						// %NNNN reads a three-digit code, and only a change is applied. 999 sets
						// bup_active_num to -1 and leaves name_win_idx alone. Codes below 10 also
						// become bup_active_num; other codes set it to KEY_DIR_1.
						case 'N':
							if (put_cnt >= 65534)
							{
								i = Int32.Parse(menustr.Substring(str_idx, 3));
								if (app.name_win_cod != i)
								{
									app.name_win_cod = (short)i;
									if (app.name_win_cod != 999)
									{
										app.name_win_idx = (short)app.name_win_cod;
										if (app.name_win_cod < 10)
											app.bup_active_num = (short)app.name_win_cod;
										else
											app.bup_active_num = KEY_DIR_1;
									}
									else
										app.bup_active_num = -1;
								}
							}
							// The code uses three characters: two skipped here and one by the loop
							// step.
							str_idx += 2;

							break;



						// %i(g,n[,c]) and %I(...) work on item item_base_tbl[g]+n. The count c
						// defaults to 1, and scr_flg[1] receives the result of item_chk, whose
						// last argument is 1 for %i and 0 for %I. The icon and item colour 10+g
						// are kept for %w and %C7.
						case 'i':
							end_cod = menustr[str_idx];
							if (end_cod == '(' )
							{
								app.str_num_idx = str_idx+1;
								yy = str_num_get( app, menustr, app.str_num_idx, ",)" );
								i = str_num_get( app, menustr, app.str_num_idx, ",)" );
								p1 = 1;
								// app.str_end_cod holds the stop character of the last parse, so a
								// ')' right after n leaves c at 1.
								if (app.str_end_cod != ')')
									p1 = str_num_get( app, menustr, app.str_num_idx, ",)" );
								str_idx = app.str_num_idx - 1;

								if (put_cnt >= 65534 && ((app.item_set_flg & (1<<(app.item_set_cnt))) == 0))
								{
									app.item_col_idx2 = item_icon_ptn_get(app, item_base_tbl[yy]+i);
									app.item_col_idx = 10+yy;
									app.item_chk_cnt = p1;
									app.scr_flg[1] = (sbyte)item_chk(app, item_base_tbl[yy]+i, 1);
									app.item_set_flg |= (1<<((app.item_set_cnt)&KEY_DIR_19));
									app.item_set_cnt ++;
								}
							}
							else
							{
								// The short form %iNN passes the two-digit number straight to
								// item_chk without setting icon or colour; two characters are
								// consumed.
								if (put_cnt >= 65534 && ((app.item_set_flg & (1<<(app.item_set_cnt))) == 0))
								{
									i = Int32.Parse(menustr.Substring(str_idx, 2));
									app.scr_flg[1] = (sbyte)item_chk(app, i, 1);
									app.item_set_flg |= (1<<((app.item_set_cnt)&KEY_DIR_19));
									app.item_set_cnt ++;
								}
								str_idx ++;
							}
							break;
						// Same layout as %i, but the one-shot guard uses app.item_clr_flg and
						// item_clr_cnt, and the short form reads its digits before checking the
						// guard.
						case 'I':
							end_cod = menustr[str_idx];
							if (end_cod == '(' )
							{
								app.str_num_idx = str_idx+1;
								yy = str_num_get( app, menustr, app.str_num_idx, ",)" );
								i = str_num_get( app, menustr, app.str_num_idx, ",)" );
								p1 = 1;
								if (app.str_end_cod != ')')
									p1 = str_num_get( app, menustr, app.str_num_idx, ",)" );
								str_idx = app.str_num_idx - 1;

								if (put_cnt >= 65534 && ((app.item_clr_flg & (1<<(app.item_clr_cnt))) == 0))
								{
									app.item_col_idx2 = item_icon_ptn_get(app, item_base_tbl[yy]+i);
									app.item_col_idx = 10+yy;
									app.item_chk_cnt = p1;
									app.scr_flg[1] = (sbyte)item_chk(app, item_base_tbl[yy]+i, 0);
									app.item_clr_flg |= (1<<((app.item_clr_cnt)&KEY_DIR_19));
									app.item_clr_cnt ++;
								}
							}
							else
							{
								if (put_cnt >= 65534)
								{
									i = Int32.Parse(menustr.Substring(str_idx, 2));
									if ((app.item_clr_flg & (1<<(app.item_clr_cnt))) == 0)
									{
										app.scr_flg[1] = (sbyte)item_chk(app, i, 0);
										app.item_clr_flg |= (1<<((app.item_clr_cnt)&KEY_DIR_19));
										app.item_clr_cnt ++;
									}
								}


								str_idx ++;
							}

							break;
						// %j(...) picks a conditional jump. It is evaluated only in a state pass
						// while app.msg_if_jyoken is -1, and leaves its targets in the
						// msg_if_jmp_* arrays.
						case 'j':
							app.str_num_idx = str_idx+1;
							app.str_end_cod = '\0';
							w0 = w1 = i = p1 = 0;


							if (put_cnt >= 65534 && app.msg_if_jyoken == -1)
							{
								app.msg_if_jmp_cnt = 0;

								// Parsing alternates between a condition phase (p1 0) and a target
								// phase (p1 1). Conditions joined by '&' are read until ':', then
								// targets until '#' ends the clause or ')' ends the list. i
								// becomes 1 when any condition of the clause fails, so a clause
								// passes only if all of its conditions hold.
								while (app.str_end_cod != ')')
								{
									if (p1 == 0)
									{
										msg_cmd_get( app, menustr, app.str_num_idx, "&:,)" );
										if (app.msg_num_cnt > 0)
										{
											if (app.msg_cmd_str == "FON")
											{
												// Each test sets i to 1 on failure: FON fails when
												// bit 0 of the flag is clear, FOF when it is set,
												// and FEQ when the flag differs from the value.
												if ((app.scr_flg[app.msg_num[0]] & 1) == 0)
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "FOF")
											{
												if ((app.scr_flg[app.msg_num[0]] & 1) != 0)
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "FEQ")
											{
												if (app.scr_flg[app.msg_num[0]] != app.msg_num[1])
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "FDE")
											{
												// FDE fails when the flag is below the value and FSE
												// when it is above, so they pass on at least and at
												// most.
												if (app.scr_flg[app.msg_num[0]] < app.msg_num[1])
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "FSE")
											{
												if (app.scr_flg[app.msg_num[0]] > app.msg_num[1])
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "HEQ")
											{
												// HEQ and HNE first run hen_calc_chk for the
												// variable, then compare hensu_chk_data_get with the
												// second number for equality or inequality.
												hen_calc_chk(app, app.msg_num[0]);
												if (hensu_chk_data_get( app, app.msg_num[0], app.msg_num[1] )  != app.msg_num[1] )
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "HNE")
											{
												hen_calc_chk(app, app.msg_num[0]);
												if (hensu_chk_data_get( app, app.msg_num[0], app.msg_num[1] )  == app.msg_num[1] )
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "HDE")
											{
												// HDE and HSE compare scr_hensu directly after
												// hen_calc_chk, passing on at least and at most the
												// value.
												hen_calc_chk(app, app.msg_num[0]);
												if (app.scr_hensu[app.msg_num[0]] < app.msg_num[1])
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "HSE")
											{
												hen_calc_chk(app, app.msg_num[0]);
												if (app.scr_hensu[app.msg_num[0]] > app.msg_num[1])
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "HBIT")
											{
												// HBIT passes when sint_bit_get finds the bit set,
												// with the third number plus one as the bit
												// argument.
												hen_calc_chk(app, app.msg_num[0]);
												if (sint_bit_get( app, app.scr_hensu, app.msg_num[0], app.msg_num[1], app.msg_num[2] + 1 ) == 0)
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "IEQ2")
											{
												// IEQ2, IDE2 and ISE2 compare the count from
												// get_have_item_num for item item_base_tbl[g]+n with
												// the third number: equal, at least, at most.
												ii = app.msg_num[0];

												w1 = item_base_tbl[ii]+app.msg_num[1];

												if (get_have_item_num( app, (short)w1, (sbyte) 0 ) != app.msg_num[2])
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "IDE2")
											{
												ii = app.msg_num[0];

												w1 = item_base_tbl[ii]+app.msg_num[1];

												if (get_have_item_num( app, (short)w1, (sbyte) 0 ) < app.msg_num[2])
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "ISE2")
											{
												ii = app.msg_num[0];

												w1 = item_base_tbl[ii]+app.msg_num[1];

												if (get_have_item_num( app, (short)w1, (sbyte) 0 ) > app.msg_num[2])
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "IEQ")
											{
												// IEQ, IDE and ISE compare the low byte of a scr_flg
												// slot instead. Item numbers below 232 use 660 plus
												// the number, others use 600 plus the number minus
												// 232. Example: item 5 reads scr_flg[665] and item
												// 240 reads scr_flg[608].
												ii = app.msg_num[0];

												if ( item_base_tbl[ii]+app.msg_num[1] < 232 )
												{
													w1 = 660 + item_base_tbl[ii] + app.msg_num[1];
												}
												else
												{
													w1 = 600 + item_base_tbl[ii] + app.msg_num[1] - 232;
												}

												if ( ( app.scr_flg[w1] & 0xff ) != app.msg_num[2] )
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "IDE")
											{
												ii = app.msg_num[0];

												if ( item_base_tbl[ii]+app.msg_num[1] < 232 )
												{
													w1 = 660 + item_base_tbl[ii] + app.msg_num[1];
												}
												else
												{
													w1 = 600 + item_base_tbl[ii] + app.msg_num[1] - 232;
												}

												if ( ( app.scr_flg[w1] & 0xff ) < app.msg_num[2] )
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "ISE")
											{
												ii = app.msg_num[0];

												if ( item_base_tbl[ii]+app.msg_num[1] < 232 )
												{
													w1 = 660 + item_base_tbl[ii] + app.msg_num[1];
												}
												else
												{
													w1 = 600 + item_base_tbl[ii] + app.msg_num[1] - 232;
												}

												if ( ( app.scr_flg[w1] & 0xff ) > app.msg_num[2] )
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "GEQ")
											{
												// GEQ, GDE and GSE compare the value read by
												// sint_get at scr_hensu index 308 with the first
												// number.
												if (sint_get( app, app.scr_hensu, 308 ) != app.msg_num[0])
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "GDE")
											{
												if (sint_get( app, app.scr_hensu, 308 ) < app.msg_num[0])
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "GSE")
											{
												if (sint_get( app, app.scr_hensu, 308 ) > app.msg_num[0])
												{
													i = 1;
												}
											}
											else if (app.msg_cmd_str == "SKLCHK")
											{
												// SKLCHK passes when the bit for the second number
												// plus one is set in the KEY_DIR_3-wide block
												// starting at 602 plus the first number times
												// KEY_DIR_3.
												if (sint_bit_get( app, app.scr_hensu, 602 + app.msg_num[0] * KEY_DIR_3, KEY_DIR_3, app.msg_num[1] + 1 ) == 0)
												{
													i = 1;
												}
											}
											// A ':' closes the condition list of this clause and
											// switches to reading its targets.
											if (app.str_end_cod == ':')
											{
												p1 = 1;
											}
										}
									}
									else
									{
										// A target starting with a quote is marked in
										// msg_if_jmp_lavel_adr. A single number is a label on the
										// current map scr_hensu[299]. When a ',' follows it, that
										// number was the map, and x, y, direction and label
										// follow; positions not given stay -1.
										app.msg_if_jmp_lavel_adr[app.msg_if_jmp_cnt] = 0;
										if (menustr[app.str_num_idx] == '\'')
										{
											app.msg_if_jmp_lavel_adr[app.msg_if_jmp_cnt] = 1;
										}
										w1 = app.scr_hensu[299];
										w0 = str_num_get( app, menustr, app.str_num_idx, "#:,)" );
										emoti_sw = -1;
										yy = -1;
										w5l_1 = -1;
										if (app.str_end_cod == ',')
										{
											w1 = w0;
											emoti_sw = str_num_get( app, menustr, app.str_num_idx, ",)" );
											yy = str_num_get( app, menustr, app.str_num_idx, ",)" );
											w5l_1 = str_num_get( app, menustr, app.str_num_idx, ",)" );
											w0 = str_num_get( app, menustr, app.str_num_idx, "#:,)" );
										}
										app.msg_if_jmp_map[app.msg_if_jmp_cnt] = w1;
										app.msg_if_jmp_lavel[app.msg_if_jmp_cnt] = w0;
										app.msg_if_jmp_x[app.msg_if_jmp_cnt] = emoti_sw;
										app.msg_if_jmp_y[app.msg_if_jmp_cnt] = yy;
										app.msg_if_jmp_muki[app.msg_if_jmp_cnt] = w5l_1;
										app.msg_if_jmp_cnt ++;
										// A '#' ends a clause. If the clause passed and its first
										// label is nonzero, the rest of the list is skipped to ')'
										// and that one target is kept. A failed clause, or one
										// with label 0, clears the working values and the target
										// count, so the next clause writes from index 0 again.
										if (app.str_end_cod == '#')
										{
											if (i == 0)
											{
												if (app.msg_if_jmp_lavel[i] != 0)
												{
													str_num_get( app, menustr, app.str_num_idx, ")" );
													app.msg_if_jmp_cnt = 1;
												}
												else
												{
													w0 = w1 = i = p1 = 0;
													app.msg_if_jmp_cnt = 0;
												}
											}
											else
											{
												w0 = w1 = i = p1 = 0;
												app.msg_if_jmp_cnt = 0;
											}
										}
									}
								}
								// After the list, if i (0 when the last clause passed) is below
								// the stored target count and that entry's label is nonzero,
								// msg_if_jyoken becomes i; otherwise the count is cleared.
								// Example: clause one tests FON on a clear flag and clause two
								// tests FOF on it with label 6; clause one is reset at '#', clause
								// two ends at ')', and label 6 is chosen.
								if (i < app.msg_if_jmp_cnt)
								{
									if (app.msg_if_jmp_lavel[i] != 0)
									{
										app.msg_if_jyoken = i;
									}
									else
									{
										app.msg_if_jmp_cnt = 0;
									}
								}
							}
							else
							{
								// Outside a deciding state pass the whole argument list is
								// skipped.
								str_num_get( app, menustr, app.str_num_idx, ")" );

							}

							str_idx = app.str_num_idx - 1;

							break;
						// %J and %R take a label, or a map, x, y, direction and label. A leading
						// quote gives jump mode 3; otherwise %R gives 2 and %J 1. Only a jump
						// requested while app.msg_jmp_flg is 0 is stored, and without '(' nothing
						// is parsed.
						case 'J':
						case 'R':
							end_cod = menustr[str_idx];
							if (end_cod == '(' )
							{
								chr1_no = 0;
								app.str_num_idx = str_idx+1;
								p1 = app.scr_hensu[299];
								if (menustr[app.str_num_idx] == '\'')
								{
									chr1_no = 1;
								}
								i = str_num_get( app, menustr, app.str_num_idx, ",)" );

								emoti_sw = -1;
								yy = -1;
								w5l_1 = -1;
								if (app.str_end_cod == ',')
								{
									p1 = i;
									emoti_sw = str_num_get( app, menustr, app.str_num_idx, ",)" );
									yy = str_num_get( app, menustr, app.str_num_idx, ",)" );
									w5l_1 = str_num_get( app, menustr, app.str_num_idx, ",)" );
									i = str_num_get( app, menustr, app.str_num_idx, ",)" );
								}
								str_idx = app.str_num_idx - 1;

								if (put_cnt >= 65534 && (app.msg_jmp_flg == 0))
								{
									if (chr1_no != 0)
									{
										app.msg_jmp_flg = 3;

									}
									else if (actor == 'R')
									{
										app.msg_jmp_flg = 2;
									}
									else
									{
										app.msg_jmp_flg = 1;
									}
									app.msg_jmp_lavel = i;
									app.msg_jmp_map = p1;
									app.msg_jmp_x = emoti_sw;
									app.msg_jmp_y = yy;
									app.msg_jmp_muki = w5l_1;
								}

							}
							break;
						// %c(...) runs a list of named commands separated by ','. Each is executed
						// only in a state pass and only when msg_cmd_get found at least one
						// number, so a command written without numbers does nothing.
						case 'c':
							app.str_num_idx = str_idx+1;
							app.str_end_cod = '\0';
							while (app.str_end_cod != ')')
							{
								msg_cmd_get( app, menustr, app.str_num_idx, ",)" );

								if (put_cnt >= 65534)
								{
									if (app.msg_num_cnt > 0)
									{
										if (app.msg_cmd_str == "YAD")
										{
											// YAD runs once per app.scr_yad_flg. Party members are
											// the ids in scr_hensu[269..274], negative for an
											// empty slot. With one number every member is
											// refreshed; with more, only the members listed after
											// the first number.
											if (app.scr_yad_flg == 0)
											{
												if (app.msg_num_cnt == 1)
												{
													for (i = 0; i < 6; i ++)
													{
														j = app.scr_hensu[269+i];
														if ( j >= 0)
														{
															// A refresh stores chr_para_get(j, 8) in the value
															// split over 394+j and 1115+j, and sets 410+j to the
															// sum of 418+j, 554+j and 730+j. It clears 864+j,
															// because 32768 cast to sbyte keeps only its low
															// byte, 0. A first number of 1 also sets 792+j to 5
															// and 832+j to 0.
															sint_set2(app, app.scr_hensu, 394+j, 1115+j, chr_para_get( app, j, 8 ));
															app.scr_hensu[410+j] = (short)(app.scr_hensu[418+j] + app.scr_hensu[554+j] + app.scr_hensu[730+j]);
															app.scr_hensu[864+j] &= (sbyte)(hp_mask = 32768);
															if (app.msg_num[0] == 1)
															{
																app.scr_hensu[792+j] = 5;
																app.scr_hensu[832+j] = 0;
															}
														}
													}
												}
												else
												{
													for (ii = 1; ii < app.msg_num_cnt; ii ++)
													{
														for (i = 0; i < 6; i ++)
														{
															j = app.scr_hensu[269+i];
															if ( j >= 0 && j == app.msg_num[ii])
															{
																sint_set2(app, app.scr_hensu, 394+j, 1115+j, chr_para_get( app, j, 8 ));
																app.scr_hensu[410+j] = (short)(app.scr_hensu[418+j] + app.scr_hensu[554+j] + app.scr_hensu[730+j]);
																app.scr_hensu[864+j] &= (sbyte)(hp_mask = 32768);
																if (app.msg_num[0] == 1)
																{
																	app.scr_hensu[792+j] = 5;
																	app.scr_hensu[832+j] = 0;
																}
															}
														}
													}
												}
												app.scr_yad_flg = 1;
											}
										}
										else if (app.msg_cmd_str == "COF")
										{
											// COF removes member msg_num[0]: later slots shift up
											// one and slot 274 becomes -1. Among the first four
											// slots up to the first empty one, it counts members
											// whose value at 394/1115 is zero or less; if all are,
											// the first slot's value becomes 1. Example: members 2
											// and 5 left, both at 0, give i 2 and j 2, so member 2
											// gets 1.
											for (i = 0; i < 6; i ++)
											{
												if (app.scr_hensu[269+i] == app.msg_num[0])
												{
													break;
												}
											}
											if (i < 6)
											{
												for (j = i; j < 6-1; j ++)
												{
													app.scr_hensu[269+j] = app.scr_hensu[269+j+1];
												}
												app.scr_hensu[269+j] = -1;
												j = 0;
												for (i = 0; i < 4; i ++)
												{
													if (app.scr_hensu[269+i] < 0)
													{
														break;
													}
													else if (sint_get2(app, app.scr_hensu, 394+app.scr_hensu[269+i], 1115+app.scr_hensu[269+i]) <= 0)
													{
														j ++;
													}
												}
												if (i == j)
												{
													sint_set2(app, app.scr_hensu, 394+app.scr_hensu[269], 1115+app.scr_hensu[269], 1);
												}
											}
										}
										else if (app.msg_cmd_str == "CON")
										{
											// CON adds member msg_num[0] to the first empty slot.
											// It does nothing when the member is already in the
											// party (i is forced to 6) or all six slots are
											// filled.
											for (i = 0; i < 6; i ++)
											{
												if (app.scr_hensu[269+i] == app.msg_num[0])
												{
													i = 6;
													break;
												}
												else if (app.scr_hensu[269+i] < 0)
												{
													break;
												}
											}
											if (i < 6)
											{
												int[] ItemName = new int[3]{514,522,530};
												app.scr_hensu[269+i] = (short)app.msg_num[0];
												// For the member's entries in the three scr_hensu
												// ranges starting at 514, 522 and 530, any item with
												// a held count above 99 goes through item_chk with
												// 0.
												for (i = 0; i < 3; i ++)
												{
													if (app.scr_hensu[ItemName[i]+app.msg_num[0]] >= 0)
													{
														if (get_have_item_num( app, app.scr_hensu[ItemName[i]+app.msg_num[0]], (sbyte) 0 ) > 99)
														{
															item_chk(app, app.scr_hensu[ItemName[i]+app.msg_num[0]], (sbyte)0 );
														}
													}
												}
											}
										}
										else if (app.msg_cmd_str == "PSAV")
										{
											// PSAV 0 copies the six party slots, and each member's
											// scr_hensu[538+id], into scr_flg starting at
											// KEY_DIR_29 and KEY_DIR_ASTER, stored as sbyte, and
											// copies scr_hensu[1000] into [1073]. PSAV 1 copies
											// them back.
											if (app.msg_num[0] == 0)
											{
												for	(i = 0; i < 6; i ++)
												{
													app.scr_flg[KEY_DIR_29+i] = (sbyte)app.scr_hensu[269+i];
													if (app.scr_hensu[269+i] >= 0)
													{
														app.scr_flg[KEY_DIR_ASTER+i] =(sbyte) app.scr_hensu[538+app.scr_hensu[269+i]];
													}
												}
												app.scr_hensu[1073] = app.scr_hensu[1000];
											}
											else if (app.msg_num[0] == 1)
											{
												for	(i = 0; i < 6; i ++)
												{
													app.scr_hensu[269+i] = (short)app.scr_flg[KEY_DIR_29+i];
													if (app.scr_hensu[269+i] >= 0)
													{
														app.scr_hensu[538+app.scr_hensu[269+i]] = (short)app.scr_flg[KEY_DIR_ASTER+i];
													}
												}
												app.scr_hensu[1000] = app.scr_hensu[1073];
											}
										}
										else if (app.msg_cmd_str == "CSET")
										{
											// CSET sets app.image_ptn[1] from get_ply_ptn for a
											// character number below 8, or for the first party
											// member otherwise.
											if (app.msg_num[0] < 8)
											{
												app.image_ptn[1] = get_ply_ptn(app, app.msg_num[0]);
											}
											else
											{
												app.image_ptn[1] = get_ply_ptn(app, app.scr_hensu[269]);
											}
										}
										else if (app.msg_cmd_str == "VLOCK")
										{
											// VLOCK acts only when scr_flg[KEY_DIR_1] differs from
											// the argument, and then toggles it between 0 and 1,
											// so any value other than the current one flips the
											// lock. Turning it on also copies scr_x and scr_y into
											// both the view and view object positions.
											if (app.scr_flg[KEY_DIR_1] != (sbyte)app.msg_num[0])
											{
												if (app.scr_flg[KEY_DIR_1] == 0)
												{
													app.scr_flg[KEY_DIR_1] = 1;
													app.view_x = app.view_object_x = app.scr_x;
													app.view_y = app.view_object_y = app.scr_y;
												}
												else
												{
													app.scr_flg[KEY_DIR_1] = 0;
												}
											}
										}
										else if (app.msg_cmd_str == "VCHAR")
										{
											// VCHAR makes view slot chr0_no (second number,
											// default 0) follow character msg_num[0] when it does
											// not already. The map stop and scroll base are
											// computed from that character's position first; the
											// scr_x, scr_y and mini scroll values are copied into
											// the slot afterwards, before v2_scr_stop_set.
											chr0_no = 0;
											if (app.msg_num_cnt >= 2)
											{
												chr0_no = app.msg_num[1];
											}
											if (app.scr_hensu[291+chr0_no] != (short)(app.msg_num[0]))
											{
												w1 = app.msg_num[0];
												gctrl_map_stop_set( app, app.gchr_x[(int)(w1)], app.gchr_y[(int)(w1)] );
												gctrl_scroll_base_pos_get(app, app.gchr_x[(int)(w1)], app.gchr_y[(int)(w1)] );
												app.v2_scr_x[(int)(chr0_no)] = app.scr_x;
												app.v2_scr_y[(int)(chr0_no)] = app.scr_y;
												app.v2_mini_scr_x[(int)(chr0_no)] = app.mini_scr_x;
												app.v2_mini_scr_y[(int)(chr0_no)] = app.mini_scr_y;
												app.scr_hensu[291+chr0_no] = (short)w1;
												v2_scr_stop_set(app, 0, app.scr_min_x, app.scr_min_y, app.scr_max_x, app.scr_max_y);
											}
										}
										else if (app.msg_cmd_str == "LSET")
										{
											// LSET changes scr_hensu[738+id] for an id below 8 and
											// calls lvup_dat_set with 2 only when w5l_2 is still 0
											// or more after the checks.
											if (app.msg_num[0] < 8)
											{
												w5l_2 = app.msg_num[2];
												// Mode 0 raises the member toward the highest value
												// in the party plus the third number, capped at 98.
												// It skips when the member already holds the highest
												// value or the sum is not above its own. Example:
												// own 10, party best 15, offset 2 gives 17; offset
												// -6 gives 9, which is skipped.
												if (app.msg_num[1] == 0)
												{
													chr1_no = app.scr_hensu[738+app.msg_num[0]];
													for (i = 0; i < 6; i ++)
													{
														if ( app.scr_hensu[269+i] >= 0 && chr1_no < app.scr_hensu[738+app.scr_hensu[269+i]])
														{
															chr1_no = app.scr_hensu[738+app.scr_hensu[269+i]];
														}
													}

													if (chr1_no > app.scr_hensu[738+app.msg_num[0]])
													{
														chr1_no += w5l_2;
														if (chr1_no <= app.scr_hensu[738+app.msg_num[0]])
															chr1_no = -1;
														else if (chr1_no >= 98)
															chr1_no = 98;
														w5l_2 = chr1_no;
													}
													else
													{
														w5l_2 = -1;
													}
												}
												else if (app.msg_num[1] == 1)
												{
													// Mode 1 copies the value of member msg_num[2];
													// higher modes use msg_num[2] minus 1. Both skip
													// when the result is lower than the current value,
													// so an equal value is still applied.
													w5l_2 = app.scr_hensu[738+w5l_2];
													if (w5l_2 < app.scr_hensu[738+app.msg_num[0]])
													{
														w5l_2 = -1;
													}
												}
												else
												{
													w5l_2 -= 1;
													if	(w5l_2 < app.scr_hensu[738+app.msg_num[0]])
													{
														w5l_2 = -1;
													}
												}
												if (w5l_2 >= 0)
												{

													app.scr_hensu[738+app.msg_num[0]] = (short)w5l_2;
													lvup_dat_set( app, app.msg_num[0], 2 );
												}
											}
										}
										else if (app.msg_cmd_str == "YDPLT")
										{
											app.yad_plate_flg = (sbyte)app.msg_num[0];
										}
										else if (app.msg_cmd_str == "MWIN")
										{
											if (app.scr_msg_disp_up_flg != app.msg_num[0])
											{
												app.scr_msg_disp_up_flg = (sbyte)app.msg_num[0];
											}
										}
										else if (app.msg_cmd_str == "MBIT")
										{
											// MBIT and MBITCLR set or clear bit msg_num[0] of the
											// three-wide block at scr_hensu 312 through
											// sint_bit_set.
											sint_bit_set( app, app.scr_hensu, 312, 3, (int)(0 + app.msg_num[0]), 1 );
										}
										else if (app.msg_cmd_str == "CLRSAV")
										{
											// CLRSAV and TKSAV snapshot all 2000 flags and 3000
											// variables into app.mem_flg and app.mem_hensu, then
											// overwrite fixed entries of the copy with constants.
											// app.mes_clear_save_flg is shared by both, so only
											// the first of them runs while it is set.
											if (app.mes_clear_save_flg == 0)
											{
												for	(i = 0; i < 2000; i ++)
												{
													app.mem_flg[i] = app.scr_flg[i];
												}
												for	(i = 0; i < 3000; i ++)
												{
													app.mem_hensu[i] = app.scr_hensu[i];
												}
												// For ids 0 to 3 the copy sets the value at 394/1115
												// to the sum of the pairs at 402/1123, 546/1131 and
												// 722/1139, sets 410+i from 418+i, 554+i and 730+i,
												// and clears 864+i. Unlike YAD, these use the ids
												// directly rather than the party slots.
												for	(i = 0; i < 4; i ++)
												{
													sint_set2(app, app.mem_hensu, 394+i, 1115+i, sint_get2(app, app.mem_hensu, 402+i, 1123+i) + sint_get2(app, app.mem_hensu, 546+i, 1131+i) + sint_get2(app, app.mem_hensu, 722+i, 1139+i));
													app.mem_hensu[410+i] = (short)(app.mem_hensu[418+i] + app.mem_hensu[554+i] + app.mem_hensu[730+i]);
													app.mem_hensu[864+i] &= (sbyte)(hp_mask = 32768);
												}
												app.mem_hensu[3] = 0;
												app.mem_hensu[0] = 0;
												app.mem_hensu[2] = 0;
												app.mem_flg[KEY_DIR_24] = 0;
												app.mem_hensu[10] = 200;
												app.mem_hensu[11] = 200;
												app.mem_hensu[7] = 1;
												app.mem_hensu[294] = 6000;
												app.mem_hensu[295] = 3780;
												app.mem_hensu[1110] = 1;
												app.mem_hensu[90] = 1;
												app.mes_clear_save_flg = 1;
											}
										}
										else if (app.msg_cmd_str == "TKSAV")
										{
											// TKSAV takes the same snapshot without the per-id
											// recompute and writes a different set of constants,
											// leaving mem_hensu[90] as copied.
											if (app.mes_clear_save_flg == 0)
											{
												for	(i = 0; i < 2000; i ++)
												{
													app.mem_flg[i] = app.scr_flg[i];
												}
												for	(i = 0; i < 3000; i ++)
												{
													app.mem_hensu[i] = app.scr_hensu[i];
												}
												app.mem_hensu[3] = 0;
												app.mem_hensu[0] = 0;
												app.mem_hensu[2] = 0;
												app.mem_flg[KEY_DIR_24] = 0;
												app.mem_hensu[10] = 200;
												app.mem_hensu[11] = 200;
												app.mem_hensu[7] = 1;
												app.mem_hensu[294] = 1620;
												app.mem_hensu[295] = 1380;
												app.mem_hensu[1110] = 0;
												app.mes_clear_save_flg = 1;
											}
										}
										else if (app.msg_cmd_str == "SKLSET")
										{
											// SKLSET sets the same bit that SKLCHK tests, writing
											// it only when it is clear.
											if (sint_bit_get( app, app.scr_hensu, 602 + app.msg_num[0] * KEY_DIR_3, KEY_DIR_3, app.msg_num[1] + 1 ) == 0)
											{
												sint_bit_set( app, app.scr_hensu, 602 + app.msg_num[0] * KEY_DIR_3, KEY_DIR_3, (int)(app.msg_num[1] + 1), 1 );
											}
										}
										else if (app.msg_cmd_str == "EQU_SET")
										{
											// EQU_SET maps the type number to an equip slot: 1, 2
											// and 3 give slots 0, 1 and 2 with tables 1, 2 and 3,
											// and 8 gives slot 3 with table 3; other types are
											// ignored. Item 9999 goes to item_soubi as its third
											// argument with -1 as the item; otherwise
											// item_base_tbl[type]+number is the fifth argument.
											// Example: (2, 8, 4) gives item_base_tbl[3]+4 in slot
											// 3 for character 2.
											chr1_no = app.msg_num[0];
											if (chr1_no < 8 )
											{
												ii = app.msg_num[2];
												i = app.msg_num[1];
												j = -1;
												if (i == 1)
												{
													j = 0;
												}
												else if (i == 2)
												{
													j = 1;
												}
												else if (i == 3)
												{
													j = 2;
												}
												else if (i == 8)
												{
													j = 3;
													i = 3;
												}
												if (j != -1)
												{
													if (ii != 9999)
													{
														ii = item_base_tbl[i]+app.msg_num[2];
														item_soubi( app, (int)j, -1, (int)chr1_no, ii, 0 );
													}
													else
													{
														item_soubi( app, (int)j, ii, (int)chr1_no, -1, 0 );
													}
												}
											}
										}
										else if (app.msg_cmd_str == "MSG_UP")
										{
											app.scr_msg_up_flg = 1;
										}
										else if (app.msg_cmd_str == "JIN_SET")
										{
											jinkei_set(app, app.msg_num[0]);
										}
										else if (app.msg_cmd_str == "HALF")
										{
											// HALF reapplies when its mode differs from
											// scr_flg[KEY_DIR_MAX], or when the mode is 1 or more
											// and the value compared by sint_cmp at 262 differs
											// from the second number, or when more numbers are
											// given and the stored alpha differs from the third.
											// Any reapply cancels a running fade.
											if (app.scr_flg[KEY_DIR_MAX] != app.msg_num[0] || (app.msg_num_cnt >= 2 && app.msg_num[0] >= 1 && (sint_cmp(app, app.scr_hensu, 262, app.msg_num[1]) != 0 || app.scr_flg[USER_KEY_BUTTON_MAX] != app.msg_num[2])) || ( app.msg_num[0] >= 1 && sint_cmp( app, app.scr_hensu, 262, app.msg_num[1] ) != 0 ) )
											{
												app.data_FlgHalfDrawAlphaWait = 0;
												app.scr_flg[KEY_DIR_MAX] = (sbyte)app.msg_num[0];
												// A nonzero mode stores the second number at 262. A
												// third number sets the alpha, clamped to 0..100.
												// With only one or two numbers, mode 1 uses alpha
												// KEY_DIR_ANA_ALL and other modes use 100.
												if (app.scr_flg[KEY_DIR_MAX] != 0)
												{
													sint_set( app, app.scr_hensu, 262, app.msg_num[1] );
													if (app.msg_num_cnt > 2)
													{
														app.scr_flg[USER_KEY_BUTTON_MAX] = (sbyte)app.msg_num[2];
														if (app.scr_flg[USER_KEY_BUTTON_MAX] < 0)
															app.scr_flg[USER_KEY_BUTTON_MAX] = 0;
														else if (app.scr_flg[USER_KEY_BUTTON_MAX] > 100)
															app.scr_flg[USER_KEY_BUTTON_MAX] = 100;
														app.data_FlgHalfDrawAlphaObj = app.scr_flg[USER_KEY_BUTTON_MAX];
														// With five numbers, a fade runs from the third
														// number to the fourth (also clamped) over the fifth
														// number of steps, in fixed point shifted left by
														// KEY_DIR_0. Example: 20 to 80 over 30 gives a step
														// of 2 shifted left by KEY_DIR_0. A wait of 0 or
														// less leaves the step undivided and the wait at 0.
														if (app.msg_num_cnt > 4)
														{
															app.data_FlgHalfDrawAlphaWork = (app.data_FlgHalfDrawAlphaObj << KEY_DIR_0);
															app.data_FlgHalfDrawAlphaObj = app.msg_num[3];
															if (app.data_FlgHalfDrawAlphaObj < 0)
																app.data_FlgHalfDrawAlphaObj = 0;
															else if (app.data_FlgHalfDrawAlphaObj > 100)
																app.data_FlgHalfDrawAlphaObj = 100;
															app.data_FlgHalfDrawAlphaAdd = (app.data_FlgHalfDrawAlphaObj << KEY_DIR_0) - app.data_FlgHalfDrawAlphaWork;
															app.data_FlgHalfDrawAlphaWait = app.msg_num[4];
															if (app.data_FlgHalfDrawAlphaWait > 0)
																app.data_FlgHalfDrawAlphaAdd /= app.data_FlgHalfDrawAlphaWait;
															else
																app.data_FlgHalfDrawAlphaWait = 0;
														}
													}
													else if (app.scr_flg[KEY_DIR_MAX] == 1)
														app.scr_flg[USER_KEY_BUTTON_MAX] = KEY_DIR_ANA_ALL;
													else
														app.scr_flg[USER_KEY_BUTTON_MAX] = 100;
												}
												else if (app.msg_num_cnt > 1)
												{
													// Mode 0 with a second number fades the current
													// alpha (low byte of the stored value) to 0 over
													// that many steps and puts the mode flag back to 1
													// rather than leaving it at 0; a wait of 0 or less
													// just leaves the mode at 0.
													app.data_FlgHalfDrawAlphaWait = app.msg_num[1];
													if (app.data_FlgHalfDrawAlphaWait > 0)
													{
														app.data_FlgHalfDrawAlphaWork = ((app.scr_flg[USER_KEY_BUTTON_MAX] & 0xff) << KEY_DIR_0);
														app.data_FlgHalfDrawAlphaObj = 0;
														app.data_FlgHalfDrawAlphaAdd = (0 - app.data_FlgHalfDrawAlphaWork) / app.data_FlgHalfDrawAlphaWait;
														app.scr_flg[KEY_DIR_MAX] =(sbyte) 1;
													}
													else
														app.data_FlgHalfDrawAlphaWait = 0;
												}
											}

										}
										else if (app.msg_cmd_str == "WIN_PUT")
										{
											if (app.scr_msg_win_put_flg != app.msg_num[0])
											{
												app.scr_msg_win_put_flg = (sbyte)app.msg_num[0];
											}
										}
										else if (app.msg_cmd_str == "SH_MSG")
										{
											// SH_MSG stores a changed shop message flag and sets
											// app.not_flip_cnt to 2 when it turns on. While the
											// flag is nonzero, every call also forces the reveal
											// counter to its maximum.
											if (app.scr_msg_shop_msg_flg != (sbyte)app.msg_num[0])
											{
												app.scr_msg_shop_msg_flg = (sbyte)app.msg_num[0];
												if (app.scr_msg_shop_msg_flg != 0)
												{
													app.not_flip_cnt = 2;
												}
											}
											if (app.scr_msg_shop_msg_flg != 0)
											{
												app.scr_msg_put_cnt = app.scr_msg_cnt_max;
											}
										}
										else if (app.msg_cmd_str == "ENC_LOK")
										{
											// ENC_LOK, TRE_LOK and ESCNUM store their number in
											// scr_hensu 1088, 1089 and 268; the ESCNUM value is
											// the one matched by the escape table lookup of %t.
											if (app.scr_hensu[1088] != app.msg_num[0])
											{
												app.scr_hensu[1088] = (short)app.msg_num[0];
											}
										}
										else if (app.msg_cmd_str == "TRE_LOK")
										{
											if (app.scr_hensu[1089] != app.msg_num[0])
											{
												app.scr_hensu[1089] = (short)app.msg_num[0];
											}
										}
										else if (app.msg_cmd_str == "ESCNUM")
										{

											if (app.scr_hensu[268]!= app.msg_num[0])
											{
												app.scr_hensu[268] = (short)app.msg_num[0];
											}
										}
										else if (app.msg_cmd_str == "B_OFF")
										{
											// B_OFF acts only while scr_flg[KEY_DIR_25] is set. It
											// clears that flag, sets scr_flg[65] to 1, saves the
											// player's position in scr_hensu 95 and 96, sets
											// scr_flg[KEY_DIR_19] to 2, reloads the player image
											// from the first party member, and sets chrMakChk.
											if (app.scr_flg[KEY_DIR_25] != 0)
											{
												app.scr_flg[KEY_DIR_25] = 0;
												app.scr_flg[65] = 1;

												app.scr_hensu[95] = (short)app.gchr_x[(int)app.plyIdx];
												app.scr_hensu[96] = (short)app.gchr_y[(int)app.plyIdx];


												app.scr_flg[KEY_DIR_19] = 2;
												app.image_ptn[1] = get_ply_ptn(app, app.scr_hensu[269]);
												app.chrMakChk = true;
											}
										}
										else if (app.msg_cmd_str == "FUKI")
										{
											// FUKI is one-shot through app.mes_fuki_bit. For
											// character numbers below 180 it sets gchr_fuk and
											// gchr_fuk_mode from the second and third numbers and
											// resets the move count to KEY_DIR_0; the counter
											// advances even for larger numbers.
											if ((app.mes_fuki_bit & (1<<(app.mes_fuki_cnt))) == 0)
											{
												w1 = app.msg_num[0];
												if (w1 < 180)
												{
													app.gchr_fuk[(int)w1] = (sbyte)app.msg_num[1];
													app.gchr_fuk_mode[(int)w1] = (sbyte)app.msg_num[2];
													app.gchr_fuk_move_cnt[(int)w1] = KEY_DIR_0;
												}
												app.mes_fuki_bit |= (1<<((app.mes_fuki_cnt)&KEY_DIR_19));
												app.mes_fuki_cnt ++;
											}
										}
										else if (app.msg_cmd_str == "MCKL")
										{
											// MCKL stops a character's movement script when
											// move_chr_chk finds one. An after-move event naming
											// that character is dropped, the script is killed, and
											// the target position snaps to the current one. A
											// nonzero old z resets z to 0 with the target z back
											// at gchr_make_z.
											if (app.move_chr_cnt > 0)
											{
												if (move_chr_chk( app, app.msg_num[0] ) != -1)
												{
													if (app.move_aft_eve == app.msg_num[0])
													{
														app.move_aft_eve = -1;
													}
													move_chr_kill( app, app.msg_num[0] );
													if (app.gchr_object_x[(int)app.msg_num[0]] != app.gchr_x[(int)app.msg_num[0]])
													{
														app.gchr_object_x[(int)app.msg_num[0]] = (short)app.gchr_x[(int)app.msg_num[0]];
													}
													if (app.gchr_object_y[(int)app.msg_num[0]] != app.gchr_y[(int)app.msg_num[0]])
													{
														app.gchr_object_y[(int)app.msg_num[0]] = (short)app.gchr_y[(int)app.msg_num[0]];
													}
													if (app.gchr_old_z[(int)app.msg_num[0]] != 0)
													{
														app.gchr_old_z[(int)app.msg_num[0]] = 0;
														app.gchr_z[(int)app.msg_num[0]] = 0;
														app.gchr_object_z[(int)app.msg_num[0]] = app.gchr_make_z[(int)app.msg_num[0]];
													}
												}
											}
										}
										else if (app.msg_cmd_str == "MYCS")
										{
											// MYCS and MYCC register or remove the character in
											// mov_yuka control only when the index lookup shows it
											// absent or present.
											if (mov_yuka_ctrl_idx_get( app, app.msg_num[0] )== -1)
											{
												mov_yuka_ctrl_chr_set( app,app.msg_num[0] );
											}
										}
										else if (app.msg_cmd_str == "MYCC")
										{
											if (mov_yuka_ctrl_idx_get( app, app.msg_num[0] )!= -1)
											{
												mov_yuka_ctrl_chr_clr( app,app.msg_num[0] );
											}
										}
										else if (app.msg_cmd_str == "MSG_F_POS")
										{

											// Values above 240 set the cancel flag instead of a
											// position.
											if (app.msg_num[0] > 240)
											{
												app.scr_msg_fuki_cancel_flg = 1;
											}
											else
											{
												app.scr_msg_fuki_cancel_flg = 0;
												app.scr_msg_fuki_pos_x =(short) app.msg_num[0];
											}
										}
										else if (app.msg_cmd_str == "PTRST")
										{

											app.gchr_ptn_cnt[(int)app.msg_num[0]] = app.gchr_ptn_cnt[(int)app.msg_num[1]];
										}
										else if (app.msg_cmd_str == "ICH")
										{
											chr0_no = app.msg_num[0];
											chr1_no = app.msg_num[1];
											if (app.gchr_image_num[(int)chr0_no] != chr1_no)
											{
												app.gchr_image_num[(int)chr0_no] = (sbyte)chr1_no;
											}

										}
										else if (app.msg_cmd_str == "KP_ADD")
										{
											// KP_ADD runs once per app.mes_kakin_point_flg. It
											// adds to the value at kakin_hensu 0, caps it at
											// 99999, saves the whole array through
											// data_idx_save_short, and calls kakin_point_update.
											if (app.mes_kakin_point_flg == 0)
											{
												sint_add( app, app.kakin_hensu, 0, app.msg_num[0]);
												if (sint_get( app, app.kakin_hensu, 0 ) >= 99999)
													sint_set( app, app.kakin_hensu, 0, 99999 );
												data_idx_save_short( app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length );
												kakin_point_update( app );
												app.mes_kakin_point_flg = 1;
											}
										}
										else if (app.msg_cmd_str == "FRND" || app.msg_cmd_str == "HRND")
										{
											// FRND and HRND pass the first three numbers to
											// flg_hen_rnd_set, with 0 or -1 as the selector,
											// one-shot through mes_flg_hen_rnd_bit; a nonzero
											// fourth number sets chrMakChk.
											if ((app.mes_flg_hen_rnd_bit & (1<<(app.mes_flg_hen_rnd_cnt))) == 0)
											{
												if (app.msg_cmd_str == "FRND")
													flg_hen_rnd_set(app, 0, app.msg_num[0], app.msg_num[1], app.msg_num[2]);
												else
													flg_hen_rnd_set(app, -1, app.msg_num[0], app.msg_num[1], app.msg_num[2]);

												if (app.msg_num[3] != 0)
												{
													app.chrMakChk = true;
												}
												app.mes_flg_hen_rnd_bit |= (1<<((app.mes_flg_hen_rnd_cnt)&KEY_DIR_19));
												app.mes_flg_hen_rnd_cnt ++;
											}
										}
										else if (app.msg_cmd_str == "ENC_RESET")
										{
											if (app.encounter_init_flg == 0)
											{
												app.encounter_init_flg = 1;
											}
										}
										else if (app.msg_cmd_str == "MBITCLR")
										{
											sint_bit_set( app, app.scr_hensu, 312, 3, (int)(0 + app.msg_num[0]), 0 );
										}
										else if (app.msg_cmd_str == "SAVPOS")
										{
											// SAVPOS stores the player's position and direction in
											// scr_hensu 265 to 267, the values %e uses for -1
											// coordinates and %t uses for returns.
											app.scr_hensu[265] = (short)app.gchr_x[(int)app.plyIdx];
											app.scr_hensu[266] = (short)app.gchr_y[(int)app.plyIdx];
											app.scr_hensu[267] = (short)app.gchr_muki[(int)app.plyIdx];
										}
										else if (app.msg_cmd_str == "MAPOBJCLR")
										{
											map_top_obj_init( app );
										}
									}
								}
							}

							// Scanning resumes after the command list.
							str_idx = app.str_num_idx - 1;

							break;
						// %VNN starts vibration for the two-digit time once per app.mes_vib_flg;
						// two characters are consumed.
						case 'V':
							if (put_cnt >= 65534)
							{
								i = Int32.Parse(menustr.Substring(str_idx, 2));
								if (app.mes_vib_flg == 0)
								{
									vib_time_set( app, i );
									app.mes_vib_flg = 1;
								}
							}
							str_idx ++;


							break;
						// %X reads a mode digit after the letter, and an optional '(' list follows
						// the digit rather than the letter. Mode 0 splits the view into two maps
						// (defaults 0 and 1); any other digit sets a single map (default 0).
						// Either is rebuilt only when scr_hensu[290] to [292] show a different
						// layout.
						case 'X':

							chr0_no = Int32.Parse(menustr.Substring(str_idx, 1));

							end_cod = menustr[str_idx + 1];

							if (chr0_no == 0)
							{
								int[] ptanNo = new int[2];

								ptanNo[0] = 0;
								ptanNo[1] = 1;

								if (end_cod == '(')
								{
									app.str_num_idx = str_idx+2;
									ptanNo[0] = str_num_get( app, menustr, app.str_num_idx, ",)" );
									ptanNo[1] = str_num_get( app, menustr, app.str_num_idx, ",)");
									str_idx = app.str_num_idx - 1;
								}

								if (app.scr_hensu[290] == 0 ||
									app.scr_hensu[291] != ptanNo[0] ||
									app.scr_hensu[292] != ptanNo[1])
								{
									v2_scr_cnt_set( app, 1 );
									// Sizes are in 60-unit cells rounded up, and each half gets
									// half the width rounded up. Example: screen_width 960 gives
									// 16 cells, so each half is 8 wide; screen_height 540 gives 9
									// rows.
									v2_scr_data_set(app, 0, ptanNo[0], 0, 0, ((short)((screen_width+59) / 60)+1)/2, (short)((screen_height+59) / 60) );
									v2_scr_data_set(app, 1, ptanNo[1], 140, 0, ((short)((screen_width+59) / 60)+1)/2, (short)((screen_height+59) / 60) );
									char_view_change(app, ptanNo[0]);
									char_view_change(app, ptanNo[1]);
									app.scr_flg[KEY_DIR_1] = 0;
									app.map_rewrite_flg = 1;
								}
							}
							else
							{
								int ptanNo = 0;

								if (end_cod == '(')
								{
									app.str_num_idx = str_idx+2;
									ptanNo = str_num_get( app, menustr, app.str_num_idx, ",)" );
									str_idx = app.str_num_idx - 1;
								}

								if (app.scr_hensu[290] != 0 ||
									app.scr_hensu[291] != ptanNo)
								{
									v2_scr_cnt_set( app, 0 );
									v2_scr_data_set(app, 0, ptanNo, 0, 0, (short)((screen_width+59) / 60), (short)((screen_height+59) / 60) );
									char_view_change(app, ptanNo);
									app.map_rewrite_flg = 1;
								}

							}

							break;
						// %e(p,x,y,v,s) always makes the method return 1, and an x or y of -1
						// takes the position saved in scr_hensu 265 and 266. It is one-shot
						// through app.tefe_set_flg. p of 9999 kills the effect locked in slot s-1
						// and frees that slot; any other p records app.battle_efe_idx in slot s-1
						// when s is positive.
						case 'e':
							w5l_0 = 1;
							end_cod = menustr[str_idx];
							if (end_cod == '(' )
							{
								app.str_num_idx = str_idx+1;
								p1 = str_num_get( app, menustr, app.str_num_idx, ",)" );
								i = str_num_get( app, menustr, app.str_num_idx, ",)" );
								yy = str_num_get( app, menustr, app.str_num_idx, ",)" );
								ii = str_num_get( app, menustr, app.str_num_idx, ",)" );
								j = str_num_get( app, menustr, app.str_num_idx, ",)" );
								str_idx = app.str_num_idx - 1;
								if (i == -1)
								{
									i = app.scr_hensu[265];
								}
								if (yy == -1)
								{
									yy = app.scr_hensu[266];
								}

								if (put_cnt >= 65534 && ((app.tefe_set_flg & (1<<(app.tefe_set_cnt))) == 0) )
								{
									if (p1 == 9999)
									{
										if (app.tefe_lock_tbl[j-1] >= 0)
										{
											efe_kill(app.tefe_lock_tbl[j-1] );
											shared_data.back_shake = 0;
											app.tefe_lock_tbl[j-1] = -1;
											app.tefe_lock_cnt--;
										}

									}
									else
									{
										if (j > 0)
										{
											app.tefe_lock_tbl[j-1] = app.battle_efe_idx;
											app.tefe_lock_cnt ++;
										}
									}
									app.tefe_set_flg |= (1<<((app.tefe_set_cnt)&KEY_DIR_19));
									app.tefe_set_cnt ++;
								}
							}
							break;
						// %t(...) requests a warp once per app.mes_worp_flg. Tokens up to ')'
						// override the defaults: the map in w5l_posx, the player's current cell,
						// and the player's direction.
						case 't':
							app.str_num_idx = str_idx+1;

							w5l_posx = 207;
							map_x = app.gchr_x[app.plyIdx] / 60;
							map_y = app.gchr_y[app.plyIdx] / 60;
							offset_x = offset_y = 0;
							men_flg = app.gchr_muki[app.plyIdx];
							w0 = 0;
							app.str_end_cod = '\0';
							while (app.str_end_cod != ')')
							{
								app.str_end_cod = menustr[app.str_num_idx];
								app.str_num_idx ++;
								switch (app.str_end_cod)
								{
									// A token starting with '0' is parsed again from that '0'; its
									// value becomes the map only when the character after the '0'
									// is 'x'.
									case '0':
										end_cod2 = menustr[app.str_num_idx];
										w5l_2 = str_num_get( app, menustr, app.str_num_idx-1, ",)" );
										if (end_cod2 == 'x')
										{
											w5l_posx = w5l_2;
										}
										break;
									case 'X':

										// X and Y give cells plus a fraction: the fractional part
										// becomes str_num_dec * 60 / str_num_car, so dec 1 over
										// car 2 adds 30.
										map_x = str_num_get( app, menustr, app.str_num_idx, ",)" );
										offset_x = app.str_num_dec * 60 / app.str_num_car;
										w0 = 1;
										break;
									case 'Y':
										map_y = str_num_get( app, menustr, app.str_num_idx, ",)" );
										offset_y = app.str_num_dec * 60 / app.str_num_car;
										w0 = 1;
										break;
									// R, U, L and D set direction 0, 1, 2 and 3 and consume the
									// following separator into app.str_end_cod.
									case 'R':
										men_flg = 0;
										app.str_end_cod = menustr[app.str_num_idx];
										app.str_num_idx ++;
										w0 = 1;
										break;
									case 'U':
										men_flg = 1;
										app.str_end_cod = menustr[app.str_num_idx];
										app.str_num_idx ++;
										w0 = 1;
										break;
									case 'L':
										men_flg = 2;
										app.str_end_cod = menustr[app.str_num_idx];
										app.str_num_idx ++;
										w0 = 1;
										break;
									case 'D':
										men_flg = 3;
										app.str_end_cod = menustr[app.str_num_idx];
										app.str_num_idx ++;
										w0 = 1;
										break;
									default:

										break;
								}

							}

							str_idx = app.str_num_idx - 1;
							if (put_cnt >= 65534)
							{
								if (app.mes_worp_flg == 0)
								{
									// The default target is cell times 60 plus the fraction, on
									// map w5l_posx with worpFlg 2; the checks below may replace
									// it.
									app.worpPosX = map_x * 60 + offset_x;
									app.worpPosY = map_y * 60 + offset_y;
									app.worpMuki = (sbyte)men_flg;

									app.worpMap = w5l_posx;
									app.worpFlg = 2;
									app.mes_worp_flg = 1;

									if (app.scr_flg[KEY_DIR_ANA_ALL4] == 1)
									{
										// When scr_flg[KEY_DIR_ANA_ALL4] is 1, the target comes
										// from map_escape_tbl row scr_hensu[260]. A first column
										// of 9999 sends the lookup to map_escape_ex_tbl entries
										// (start in column 1, count in column 2), and the entry
										// whose index plus one equals scr_hensu[268] is used. If
										// none matches, the player stays in place on map
										// scr_hensu[299].
										if (map_escape_tbl[app.scr_hensu[260]][0] == 9999)
										{

											p1 = map_escape_tbl[app.scr_hensu[260]][1];
											for (w0 = 0; w0 < map_escape_tbl[app.scr_hensu[260]][2]; w0 ++)
											{
												if ((map_escape_ex_idx_tbl[p1+w0]+1) == app.scr_hensu[268])
													break;
											}
											if (w0 < map_escape_tbl[app.scr_hensu[260]][2])
											{
												app.worpMap = (map_escape_ex_tbl[p1+w0][0] << 2);
												app.worpPosX = map_escape_ex_tbl[p1+w0][1] * 60;
												app.worpPosY = map_escape_ex_tbl[p1+w0][2] * 60;
												// A nonnegative fourth column replaces
												// scr_hensu[260], and values 1 to 9 are also copied
												// to scr_hensu[1114]. The flag then becomes 2.
												if (map_escape_ex_tbl[p1+w0][3] >= 0)
												{
													app.scr_hensu[260] = map_escape_ex_tbl[p1+w0][3];
													if (app.scr_hensu[260] <= 9 && app.scr_hensu[260] != 0)
													{
														app.scr_hensu[1114] = app.scr_hensu[260];
													}
												}
											}
											else
											{
												app.worpPosX = app.gchr_x[app.plyIdx];
												app.worpPosY = app.gchr_y[app.plyIdx];
												app.worpMuki = (sbyte)app.gchr_muki[app.plyIdx];
												app.worpMap = app.scr_hensu[299] << 2;
											}
										}
										else
										{
											app.worpMap = map_escape_tbl[app.scr_hensu[260]][0] << 2;
											app.worpPosX = map_escape_tbl[app.scr_hensu[260]][1] * 60;
											app.worpPosY = map_escape_tbl[app.scr_hensu[260]][2] * 60;
											if (map_escape_tbl[app.scr_hensu[260]][3] >= 0)
											{
												app.scr_hensu[260] = (short)map_escape_tbl[app.scr_hensu[260]][3];
												if (app.scr_hensu[260] <= 9 && app.scr_hensu[260] != 0)
												{
													app.scr_hensu[1114] = app.scr_hensu[260];
												}
											}
										}
										app.scr_flg[KEY_DIR_ANA_ALL4] = 2;
									}
									else if (app.scr_flg[62] != 0)
									{
										// Otherwise scr_flg[62] or scr_flg[KEY_DIR_15] sends the
										// warp back to the position saved by SAVPOS; the first
										// sets scr_flg[KEY_DIR_ANA_ALL4] to 3, the second clears
										// its own flag.
										app.worpPosX = app.scr_hensu[265];
										app.worpPosY = app.scr_hensu[266];
										app.worpMuki = (sbyte)app.scr_hensu[267];
										app.scr_flg[KEY_DIR_ANA_ALL4] = 3;
									}
									else if (app.scr_flg[KEY_DIR_15] != 0)
									{
										app.worpPosX = app.scr_hensu[265];
										app.worpPosY = app.scr_hensu[266];
										app.worpMuki = (sbyte)app.scr_hensu[267];
										app.scr_flg[KEY_DIR_15] = 0;
									}
									// Unless scr_hensu[275] is 9999, its value is passed to
									// flg_eve_sys_set after each accepted warp request.
									if (app.scr_hensu[275] != 9999)
									{
										flg_eve_sys_set(app, app.scr_hensu[275]);
									}
								}
							}






							break;
						// %mN(...)+(...) builds a movement script for character N. Each
						// parenthesised group is one step held in the wk_move_* work arrays, and
						// in a state pass the steps are copied into the slot given by
						// move_chr_make_idx_get.
						case 'm':
							ii = 0;
							int[] para_cnt = new int[2];
							ins_chr_no = 0;
							yuko_flg = 0;
							cnt = 0;
							app.str_num_idx = str_idx;
							yoko_tire = emoti_sw = chr_no = 0;
							w1 = 1;

							// yy is the character number read up to '('. 210 to 223 address battle
							// positions, 200 and 201 the view, and other values index gchr_x.
							yy = str_num_get( app, menustr, app.str_num_idx, "(" );
							last_loop = true;
							while ( last_loop == true )
							{
								if (chr_no == 0 )
								{
									// The first step starts from the character's position. 210 to
									// 219 are resolved through btl_narabi_idx_get(yy-210) and 220
									// to 223 use index yy-220, both with speed 8. 200 and 201
									// start from view 0, also set view_x and view_object_x, and
									// use speed 60/cel_move_cnt. Others use gchr_x, gchr_y and
									// gchr_bas_spd.
									if ( ( yy >= 210 ) && ( yy <= 223 ) )
									{
										if ( yy < 220 )
										{
											ii = btl_narabi_idx_get( app, yy - 210 );
										}
										else
										{
											ii = yy - 220;
										}
										app.wk_move_pos_x[chr_no] = app.btl_chr_cen_x[ii];
										app.wk_move_pos_y[chr_no] = app.btl_chr_cen_y[ii];
										app.wk_move_spd[chr_no] = 8;
									}
									else if (yy == 200 || yy == 201)
									{
										app.view_x = app.view_object_x = app.wk_move_pos_x[chr_no] = (short)app.v2_scr_x[0];
										app.view_y = app.view_object_y = app.wk_move_pos_y[chr_no] = (short)app.v2_scr_y[0];
										app.wk_move_spd[chr_no] = (short)(60 / cel_move_cnt);
									}
									else
									{
										app.wk_move_pos_x[chr_no] = app.gchr_x[yy];
										app.wk_move_pos_y[chr_no] = app.gchr_y[yy];
										app.wk_move_spd[chr_no] = app.gchr_bas_spd[yy];
									}
								}
								else
								{
									// Later steps start where the previous step ends, with its
									// speed.
									app.wk_move_pos_x[chr_no] = app.wk_move_pos_x[chr_no-1];
									app.wk_move_pos_y[chr_no] = app.wk_move_pos_y[chr_no-1];
									app.wk_move_spd[chr_no] = app.wk_move_spd[chr_no-1];
								}
								// The other fields are reset for each step: direction 127, sound
								// 99, alpha and blend -1, z speed 1, and the rest 0.
								app.wk_move_muki[chr_no] =(sbyte) 127;
								app.wk_move_ang[chr_no] =(sbyte) 0;
								app.wk_move_wait[chr_no] = 0;
								app.wk_move_jmp[chr_no] = 0;
								app.wk_move_flg_set[chr_no] = app.wk_move_flg_clr[chr_no] = 0;
								app.wk_move_pyon_cnt[chr_no] = 0;
								app.wk_move_pyon_rot[chr_no] = 0;
								app.wk_move_pyon_rot_frame[chr_no] = 0;
								app.wk_move_draw_ofx[chr_no] = 0;
								app.wk_move_draw_ofy[chr_no] = 0;
								app.wk_move_ang_cnt[chr_no] = 0;
								app.wk_move_pru_cnt[chr_no] = 0;
								app.wk_move_efe_para[chr_no][0] = 0;
								app.wk_move_snd_para[chr_no][0] = 99;
								app.wk_move_alpha[chr_no] = -1;
								app.wk_move_alpha_time[chr_no] = 0;
								app.wk_move_blend_add[chr_no] = -1;
								app.wk_move_blend_add_cnt[chr_no] = 0;
								app.wk_move_blend_add_time[chr_no] = 0;
								app.wk_move_pos_z[chr_no] = 0;
								app.wk_move_zspd[chr_no] = 1;
								for (i = 0; i < 1; i ++)
								{
									app.wk_move_fset_para[chr_no][i][0] = -1;
									app.wk_move_hset_para[chr_no][i][0] = -1;
								}
								for (i = 0; i < 2; i ++)
								{
									para_cnt[i] = 0;
								}
								for (i = 0; i < 1; i ++)
								{
									app.wk_move_cmd_para[chr_no][i][0] = 0;
								}
								cnt = 0;
								app.wk_move_ptn_num[chr_no] = -1;
								// A PC token in the previous step leaves yuko_flg set and
								// str_end_cod at ')', so this step gets position 0,0 with the jump
								// flag and reads no tokens of its own.
								if (yuko_flg != 0)
								{
									yuko_flg = 0;
									app.wk_move_pos_x[chr_no] = 0;
									app.wk_move_pos_y[chr_no] = 0;
									app.wk_move_jmp[chr_no] = 1;
								}
								else
								{
									app.str_end_cod = '\0';
								}
								// Tokens are read one letter at a time until a ')' is consumed;
								// number tokens update app.str_end_cod through str_num_get.
								while ( app.str_end_cod != ')' )
								{
									end_cod = menustr[app.str_num_idx];
									app.str_num_idx ++;
									switch ( end_cod )
									{
										// V plus R, U, L or D places the step relative to the
										// visible area: right of scr_x plus scr_put_dot_size_x,
										// above scr_y minus 60, left of scr_x minus 60, or below
										// scr_y plus scr_put_dot_size_y; then cells times 60 plus
										// the fraction further out.
										case 'V':
											end_cod = menustr[app.str_num_idx];
											app.str_num_idx ++;
											point = str_num_get( app, menustr, app.str_num_idx, ",)" );
											switch ( end_cod )
											{
												case 'R':

													app.wk_move_pos_x[chr_no] = (short)(app.scr_x + app.scr_put_dot_size_x);
													app.wk_move_pos_x[chr_no] += (short)(point * 60);
													app.wk_move_pos_x[chr_no] += (short)(app.str_num_dec * 60 / app.str_num_car);
												break;
												case 'U':

													app.wk_move_pos_y[chr_no] = (short)(app.scr_y - 60);
													app.wk_move_pos_y[chr_no] -= (short)(point * 60);
													app.wk_move_pos_y[chr_no] -= (short)(app.str_num_dec * 60 / app.str_num_car);
												break;
												case 'L':

													app.wk_move_pos_x[chr_no] = (short)(app.scr_x - 60);
													app.wk_move_pos_x[chr_no] -= (short)(point * 60);
													app.wk_move_pos_x[chr_no] -= (short)(app.str_num_dec * 60 / app.str_num_car);
												break;
												case 'D':

													app.wk_move_pos_y[chr_no] = (short)(app.scr_y + app.scr_put_dot_size_y);
													app.wk_move_pos_y[chr_no] += (short)(point * 60);
													app.wk_move_pos_y[chr_no] += (short)(app.str_num_dec * 60 / app.str_num_car);
												break;
												default:
												break;
											}
										break;



										// G sets the facing angle: U 0, R 1, D 2, L 3, and GM with
										// a letter gives 4 to 7 in the same order. A number after
										// it becomes ang_cnt; otherwise the separator is consumed
										// here.
										case 'G':
											end_cod = menustr[app.str_num_idx];
											app.str_num_idx ++;
											switch ( end_cod )
											{
												case 'R':
													app.wk_move_ang[chr_no] = 1;
												break;
												case 'U':
													app.wk_move_ang[chr_no] = 0;
												break;
												case 'L':
													app.wk_move_ang[chr_no] = 3;
													break;
												case 'D':
													app.wk_move_ang[chr_no] = 2;
													break;
												case 'M':
													end_cod = menustr[app.str_num_idx];
													app.str_num_idx ++;
													switch ( end_cod )
													{

														case 'R':
															app.wk_move_ang[chr_no] = 5;
														break;
														case 'U':
															app.wk_move_ang[chr_no] = 4;
														break;
														case 'L':
															app.wk_move_ang[chr_no] = 7;
															break;
														case 'D':
															app.wk_move_ang[chr_no] = 6;
															break;
													}
												break;
											}
											if ( menustr[app.str_num_idx] != ',' && menustr[app.str_num_idx] != ')' )
											{
												app.wk_move_ang_cnt[chr_no] =(sbyte) str_num_get( app, menustr, app.str_num_idx, ",)" );

											}
											else
											{
												app.str_end_cod = menustr[app.str_num_idx];
												app.str_num_idx ++;
											}

										break;
										// X and Y set an absolute target. For battle characters
										// the number is used as it is; otherwise it is cells times
										// 60 plus the fraction. 255 takes the battle centre or the
										// player's position.
										case 'X':
											point = str_num_get( app, menustr, app.str_num_idx, ",)" );
											if ( ( yy >= 210 ) && ( yy <= 223 ) )
											{
												if ( point != 255 )
												{
													app.wk_move_pos_x[chr_no] =(short) point;
												}
												else
												{
													app.wk_move_pos_x[chr_no] = app.btl_chr_cen_x[ii];
												}
											}
											else
											{
												if ( point != 255 )
												{
													app.wk_move_pos_x[chr_no] = (short)(point * 60);
													app.wk_move_pos_x[chr_no] += (short)(app.str_num_dec * 60 / app.str_num_car);
												}
												else
												{
													app.wk_move_pos_x[chr_no] = app.gchr_x[app.plyIdx];
												}
											}
											w1 = 0;
										break;
										case 'Y':


											w5l_1 = str_num_get( app, menustr, app.str_num_idx, ",)" );
											if ( ( yy >= 210 ) && ( yy <= 223 ) )
											{
												if ( w5l_1 != 255 )
												{
													app.wk_move_pos_y[chr_no] =(short) w5l_1;
												}
												else
												{
													app.wk_move_pos_y[chr_no] = app.btl_chr_cen_y[ii];
												}
											}
											else
											{
												if ( w5l_1 != 255 )
												{
													app.wk_move_pos_y[chr_no] = (short)(w5l_1 * 60);
													app.wk_move_pos_y[chr_no] += (short)(app.str_num_dec * 60 / app.str_num_car);
												}
												else
												{
													app.wk_move_pos_y[chr_no] = app.gchr_y[app.plyIdx];
												}
											}
											w1 = 0;
										break;
										case 'S':



											app.wk_move_spd[chr_no] =(short) str_num_get( app, menustr, app.str_num_idx, ",)" );
										break;

										case 'W':
											app.wk_move_wait[chr_no] = (short)str_num_get( app, menustr, app.str_num_idx, ",)" );
										break;
										// R, U, L and D followed by a number move relative by that
										// many cells plus the fraction, with the view_in_hosei_get
										// correction for that direction added first; without a
										// number they only set the facing to 0, 1, 2 or 3.
										case 'R':

											if ( menustr[app.str_num_idx] != ',' && menustr[app.str_num_idx] != ')' )
											{
												app.wk_move_pos_x[chr_no] += view_in_hosei_get( app, app.wk_move_pos_x[chr_no], 0 );
												app.wk_move_pos_x[chr_no] += (short)(str_num_get( app, menustr, app.str_num_idx, ",)" ) * 60);
												app.wk_move_pos_x[chr_no] += (short)(app.str_num_dec * 60 / app.str_num_car);
											}
											else
											{
												app.wk_move_muki[chr_no] = 0;
												app.str_end_cod = menustr[app.str_num_idx];
												app.str_num_idx ++;
											}
												break;
										case 'U':

											if ( menustr[app.str_num_idx] != ',' && menustr[app.str_num_idx] != ')' )
											{
												app.wk_move_pos_y[chr_no] -= view_in_hosei_get( app, app.wk_move_pos_y[chr_no], 1 );
												app.wk_move_pos_y[chr_no] -= (short)(str_num_get( app, menustr, app.str_num_idx, ",)" ) * 60);
												app.wk_move_pos_y[chr_no] -= (short)(app.str_num_dec * 60 / app.str_num_car);
											}
											else
											{
												app.wk_move_muki[chr_no] = 1;
												app.str_end_cod = menustr[app.str_num_idx];
												app.str_num_idx ++;
											}
												break;
										case 'L':

											if ( menustr[app.str_num_idx] != ',' && menustr[app.str_num_idx] != ')' )
											{
												app.wk_move_pos_x[chr_no] -= view_in_hosei_get( app, app.wk_move_pos_x[chr_no], 2 );
												app.wk_move_pos_x[chr_no] -= (short)(str_num_get( app, menustr, app.str_num_idx, ",)" ) * 60);
												app.wk_move_pos_x[chr_no] -= (short)(app.str_num_dec * 60 / app.str_num_car);
											}
											else
											{
												app.wk_move_muki[chr_no] = 2;
												app.str_end_cod = menustr[app.str_num_idx];
												app.str_num_idx ++;
											}
												break;
										case 'D':

											if ( menustr[app.str_num_idx] != ',' && menustr[app.str_num_idx] != ')' )
											{
												app.wk_move_pos_y[chr_no] += view_in_hosei_get( app, app.wk_move_pos_y[chr_no], 3 );
												app.wk_move_pos_y[chr_no] += (short)(str_num_get( app, menustr, app.str_num_idx, ",)" ) * 60);
												app.wk_move_pos_y[chr_no] += (short)(app.str_num_dec * 60 / app.str_num_car);
											}
											else
											{
												app.wk_move_muki[chr_no] = 3;
												app.str_end_cod = menustr[app.str_num_idx];
												app.str_num_idx ++;
											}
												break;
										// F takes position and facing from scr_hensu 1111, 1112
										// and 316, then continues as J, which sets the jump flag,
										// consumes the separator and sets quick_save_flg to 2.
										case 'F':

											app.wk_move_pos_x[chr_no] = app.scr_hensu[1111];
											app.wk_move_pos_y[chr_no] = app.scr_hensu[1112];
											app.wk_move_muki[chr_no] = (sbyte)app.scr_hensu[316];
											goto case 'J';

										case 'J':
											app.wk_move_jmp[chr_no] = 1;
											app.str_end_cod = menustr[app.str_num_idx];
											app.str_num_idx ++;
											app.quick_save_flg = 2;
												break;
										// T, Q, C and H take 1 to add a bit to wk_move_flg_set and
										// any other value to add it to wk_move_flg_clr; the bits
										// are SYS_KEY_BUTTON_ON, USER_KEY_BUTTON_MAX, KEY_DIR_20
										// and 0x40000000.
										case 'T':
											point = str_num_get( app, menustr, app.str_num_idx, ",)" );
											if ( point == 1 )
											{
												app.wk_move_flg_set[chr_no] |= SYS_KEY_BUTTON_ON;
											}
											else
											{
												app.wk_move_flg_clr[chr_no] |= SYS_KEY_BUTTON_ON;
											}
											break;
										// P may be PT (pattern number), PC or PCN, PO, PR (pru
										// count), or P followed by a number (pyon count). PC moves
										// the step to the player's position and PCN keeps the
										// position; both insert a 0,0 jump step after this one. PO
										// takes the player's position with the jump flag.
										case 'P':
											end_cod = menustr[app.str_num_idx];
											if ( end_cod == 'T' )
											{
												app.str_num_idx ++;
												app.wk_move_ptn_num[chr_no] =(short) str_num_get( app, menustr, app.str_num_idx, ",)" );
											}
											else if ( end_cod == 'C' )
											{
												yuko_flg = 1;
												if ( menustr[app.str_num_idx + 1] == 'N' )
												{
													app.str_num_idx ++;
												}
												else
												{
													app.wk_move_pos_x[chr_no] = app.gchr_x[app.plyIdx];
													app.wk_move_pos_y[chr_no] = app.gchr_y[app.plyIdx];
												}
												app.str_num_idx ++;
												app.str_end_cod = menustr[app.str_num_idx];
												app.str_num_idx ++;
											}
											else if ( end_cod == 'O' )
											{
												app.wk_move_pos_x[chr_no] = app.gchr_x[app.plyIdx];
												app.wk_move_pos_y[chr_no] = app.gchr_y[app.plyIdx];
												app.wk_move_jmp[chr_no] = 1;
												app.str_num_idx ++;
												app.str_end_cod = menustr[app.str_num_idx];
												app.str_num_idx ++;
											}
											else if ( end_cod == 'R' )
											{
												app.str_num_idx ++;
												app.wk_move_pru_cnt[chr_no] =(sbyte) str_num_get( app, menustr, app.str_num_idx, ",)" );
											}
											else
											{
												app.wk_move_pyon_cnt[chr_no] =(sbyte) str_num_get( app, menustr, app.str_num_idx, ",)" );

											}
											break;
										case 'K':

											app.wk_move_pyon_rot[chr_no] = (sbyte)str_num_get( app, menustr, app.str_num_idx, ",)" );
											break;
										case 'k':

											app.wk_move_pyon_rot_frame[chr_no] =(sbyte) str_num_get( app, menustr, app.str_num_idx, ",)" );
											break;
										case 'Q':
											point = str_num_get( app, menustr, app.str_num_idx, ",)" );
											if ( point == 1 )
											{
												app.wk_move_flg_set[chr_no] |= USER_KEY_BUTTON_MAX;
											}
											else
											{
												app.wk_move_flg_clr[chr_no] |= USER_KEY_BUTTON_MAX;
											}
										break;
										case 'C':
											point = str_num_get( app, menustr, app.str_num_idx, ",)" );
											if ( point == 1 )
											{
												app.wk_move_flg_set[chr_no] |= KEY_DIR_20;
											}
											else
											{
												app.wk_move_flg_clr[chr_no] |= KEY_DIR_20;
											}
											break;

										// A gives alpha values: AL is clamped to 0..100, AS is a
										// time kept at 0 or more, AAN is a blend value clamped to
										// 0..100, and AAC and AAS are a blend count and time kept
										// at 0 or more.
										case 'A':
											end_cod = menustr[app.str_num_idx];
											if ( end_cod == 'L' )
											{
												app.str_num_idx ++;
												point = str_num_get( app, menustr, app.str_num_idx, ",)" );
												if ( point > 100 )
												{
													point = 100;
												}
												else if ( point < 0 )
												{
													point = 0;
												}
												app.wk_move_alpha[chr_no] =(sbyte) point;
											}
											else if ( end_cod == 'S' )
											{
												app.str_num_idx ++;
												point = str_num_get( app, menustr, app.str_num_idx, ",)" );
												if ( point < 0 )
												{
													point = 0;
												}
												app.wk_move_alpha_time[chr_no] =(sbyte) point;
											}
											else if ( end_cod == 'A' )
											{
												app.str_num_idx ++;
												end_cod = menustr[app.str_num_idx];
												if ( end_cod == 'N' )
												{
													app.str_num_idx ++;
													point = str_num_get( app, menustr, app.str_num_idx, ",)" );
													if ( point > 100 )
													{
														point = 100;
													}
													else if ( point < 0 )
													{
														point = 0;
													}
													app.wk_move_blend_add[chr_no] =(sbyte) point;
												}
												else if ( end_cod == 'C' )
												{
													app.str_num_idx ++;
													point = str_num_get( app, menustr, app.str_num_idx, ",)" );
													if ( point < 0 )
													{
														point = 0;
													}
													app.wk_move_blend_add_cnt[chr_no] =(sbyte) point;
												}
												else if ( end_cod == 'S' )
												{
													app.str_num_idx ++;
													point = str_num_get( app, menustr, app.str_num_idx, ",)" );
													if ( point < 0 )
													{
														point = 0;
													}
													app.wk_move_blend_add_time[chr_no] =(sbyte) point;
												}
											}
										break;
										case 'H':
											point = str_num_get( app, menustr, app.str_num_idx, ",)" );
											if ( point == 1 )
											{
												app.wk_move_flg_set[chr_no] |= (0x40000000);
											}
											else
											{
												app.wk_move_flg_clr[chr_no] |= (0x40000000);
											}
											break;



										// * selects extra parameters. *E, *D, *U, *F and *H are
										// parsed by scr_eve_move_para_set, with *D, *U and *F
										// sharing para_cnt[0] and *H using para_cnt[1]. *M splits
										// a number into hundreds and remainder, so 1205 gives 12
										// and 5. *V stores the letter and value in
										// wk_move_cmd_para.
										case '*':
											end_cod = menustr[app.str_num_idx];
											app.str_num_idx ++;
											switch ( end_cod )
											{
												case 'E':
													scr_eve_move_para_set( app, menustr, ms, end_cod, chr_no, 0, 5 );
													break;
												case 'M':
													point = str_num_get( app, menustr, app.str_num_idx, ",)" );
													app.wk_move_snd_para[chr_no][0] =(sbyte) ((point / 100) & 0xff);
													app.wk_move_snd_para[chr_no][1] =(sbyte) ((point % 100) & 0xff);
													break;
												case 'D':
													scr_eve_move_para_set( app, menustr, ms, end_cod, chr_no, para_cnt[0], 1 );
													para_cnt[0] ++;
													break;

												case 'U':
													scr_eve_move_para_set( app, menustr, ms, end_cod, chr_no, para_cnt[0], 1 );
													para_cnt[0] ++;
													break;
												case 'F':
													scr_eve_move_para_set( app, menustr, ms, end_cod, chr_no, para_cnt[0], 2 );
													para_cnt[0] ++;
													break;
												case 'H':
													scr_eve_move_para_set( app, menustr, ms, end_cod, chr_no, para_cnt[1], 2 );
													para_cnt[1] ++;
													break;
												case 'V':
													point = str_num_get( app, menustr, app.str_num_idx, ",)" );
													app.wk_move_cmd_para[chr_no][cnt][0] = (short)end_cod;
													app.wk_move_cmd_para[chr_no][cnt][1] = (short)point;
													cnt ++;
													break;
												default:
													break;
											}
											break;
										case 'O':
											app.wk_move_draw_ofx[chr_no] = (sbyte)str_num_get( app, menustr, app.str_num_idx, ",)" );
											break;
										case 'o':
											app.wk_move_draw_ofy[chr_no] = (sbyte)str_num_get( app, menustr, app.str_num_idx, ",)" );
											break;
										// za and zs give height and height speed in fixed point:
										// the whole part shifted left by KEY_DIR_0, plus the
										// fraction scaled the same way.
										case 'z':
											end_cod = menustr[app.str_num_idx];
											app.str_num_idx ++;
											if ( end_cod == 'a' )
											{
												app.wk_move_pos_z[chr_no] = (str_num_get( app, menustr, app.str_num_idx, ",)" ) << KEY_DIR_0);
												app.wk_move_pos_z[chr_no] += ((app.str_num_dec << KEY_DIR_0) / app.str_num_car);
											}
											else if ( end_cod == 's' )
											{
												app.wk_move_zspd[chr_no] = (str_num_get( app, menustr, app.str_num_idx, ",)" ) << KEY_DIR_0);
												app.wk_move_zspd[chr_no] += ((app.str_num_dec << KEY_DIR_0) / app.str_num_car);
											}
											break;
										default:
											break;
									}
								}
								// For a map character whose step moves away from its current
								// position, a speed of 0 is replaced by KEY_DIR_0.
								if ( yy < 180 )
								{
									if ( ( app.wk_move_pos_x[chr_no] != app.gchr_x[yy] ) || ( app.wk_move_pos_y[chr_no] != app.gchr_y[yy] ) )
									{
										if ( app.wk_move_spd[chr_no] == 0 )
										{
											app.wk_move_spd[chr_no] = KEY_DIR_0;
										}
									}
								}
								// After a step, a '+' continues the script: '+(' opens the next
								// step, '+E' and '+A' skip four characters and set emoti_sw (E
								// also marks the after-move event), and '+L' skips four and sets
								// yoko_tire. Any other character, or the end of the string, ends
								// it. A PC step always goes on to the inserted step.
								chr_no ++;
								next_loop = true;
								while (next_loop == true )
								{
									if ( yuko_flg != 0 )
									{
										next_loop = false;
									}
									else if (app.str_num_idx >= straddr )
									{
										last_loop = next_loop = false;
									}
									else
									{
										end_cod = menustr[app.str_num_idx];
										if (end_cod == '+' )
										{
											end_cod = menustr[app.str_num_idx + 1];
											switch (end_cod)
											{
												case '(':
													app.str_num_idx += 2;
													next_loop = false;
													break;
												case 'E':
													ins_chr_no = 1;
													goto case 'A';
												case 'A':
													app.str_num_idx += 4;
													emoti_sw = 1;
													break;
												case 'L':
													app.str_num_idx += 4;
													yoko_tire = 1;
													break;
												default:
													break;
											}

										}
										else
										{
											last_loop = next_loop = false;
										}
									}
								}

							}
							str_idx += (app.str_num_idx - str_idx - 1);
							if (put_cnt >= 65534)
							{
								// In a state pass, and only when a movement slot is available: +E
								// makes yy the after-move event, emoti_sw is ORed into
								// move_act_flg, the loop flag and loop character follow yoko_tire,
								// the counters restart, and move_pos_cnt gets the step count.
								ii = move_chr_make_idx_get( app, yy );
								if (ii >= 0)
								{
									if (ins_chr_no != 0)
									{
										app.move_aft_eve = yy;
									}
									app.move_act_flg |= emoti_sw;
									app.move_lop_flg[ii] = yoko_tire;
									if (yoko_tire != 0)
									{
										app.move_lop_chr = yy;
									}
									app.move_wait_time[ii] = 0;
									app.move_pos_idx[ii] = 0;
									app.move_pos_cnt[ii] = chr_no;
									// Map characters keep their speed in move_chr_spd_mem; for 200
									// and 201, scr_flg[KEY_DIR_1] is set to 1, the same flag VLOCK
									// toggles.
									if (yy < 180)
									{
										app.move_chr_spd_mem[ii] = app.gchr_spd[yy];
									}
									else if ( yy == 200 || yy == 201 )
									{
										app.scr_flg[KEY_DIR_1] = 1;
									}



									// Each built step is copied field by field from the work
									// arrays into the slot.
									for (chr0_no = 0; chr0_no < chr_no; chr0_no ++)
									{
										app.move_pos_x[ii][chr0_no] = app.wk_move_pos_x[chr0_no];
										app.move_pos_y[ii][chr0_no] = app.wk_move_pos_y[chr0_no];
										app.move_spd[ii][chr0_no] = app.wk_move_spd[chr0_no];
										app.move_ang[ii][chr0_no] = app.wk_move_ang[chr0_no];
										app.move_ang_cnt[ii][chr0_no] = app.wk_move_ang_cnt[chr0_no];
										app.move_muki[ii][chr0_no] = app.wk_move_muki[chr0_no];
										app.move_wait[ii][chr0_no] = app.wk_move_wait[chr0_no];
										app.move_jmp[ii][chr0_no] = app.wk_move_jmp[chr0_no];
										app.move_flg_set[ii][chr0_no] = app.wk_move_flg_set[chr0_no];
										app.move_flg_clr[ii][chr0_no] = app.wk_move_flg_clr[chr0_no];
										app.move_pyon_cnt[ii][chr0_no] = app.wk_move_pyon_cnt[chr0_no];
										app.move_pyon_rot[ii][chr0_no] = app.wk_move_pyon_rot[chr0_no];
										app.move_pyon_rot_frame[ii][chr0_no] = app.wk_move_pyon_rot_frame[chr0_no];
										app.move_draw_ofx[ii][chr0_no] = app.wk_move_draw_ofx[chr0_no];
										app.move_draw_ofy[ii][chr0_no] = app.wk_move_draw_ofy[chr0_no];
										app.move_pru_cnt[ii][chr0_no] = app.wk_move_pru_cnt[chr0_no];
										app.move_ptn_num[ii][chr0_no] = app.wk_move_ptn_num[chr0_no];
										app.move_alpha[ii][chr0_no] = (sbyte)app.wk_move_alpha[chr0_no];
										app.move_alpha_time[ii][chr0_no] = app.wk_move_alpha_time[chr0_no];
										app.move_blend_add[ii][chr0_no] = (sbyte)app.wk_move_blend_add[chr0_no];
										app.move_blend_add_cnt[ii][chr0_no] = (sbyte)app.wk_move_blend_add_cnt[chr0_no];
										app.move_blend_add_time[ii][chr0_no] = (sbyte)app.wk_move_blend_add_time[chr0_no];
										app.move_pos_z[ii][chr0_no] = app.wk_move_pos_z[chr0_no];
										app.move_zspd[ii][chr0_no] = app.wk_move_zspd[chr0_no];
										for (i = 0; i < 7; i ++)
										{
											app.move_efe_para[ii][chr0_no][i] = app.wk_move_efe_para[chr0_no][i];
										}
										for (i = 0; i < 2; i ++)
										{
											app.move_snd_para[ii][chr0_no][i] = app.wk_move_snd_para[chr0_no][i];
										}
										for (j = 0; j < 1; j ++)
										{
											for (i = 0; i < 2; i ++)
											{
												app.move_fset_para[ii][chr0_no][j][i] = app.wk_move_fset_para[chr0_no][j][i];
											}
											for (i = 0; i < 2; i ++)
											{
												app.move_hset_para[ii][chr0_no][j][i] = app.wk_move_hset_para[chr0_no][j][i];
											}
										}
										for (j = 0; j < 1; j ++)
										{
											for (i = 0; i < 2; i ++)
											{
												app.move_cmd_para[ii][chr0_no][j][i] = app.wk_move_cmd_para[chr0_no][j][i];
											}
										}
									}
								}
							}





							break;
						// %y(n) passes n to hen_gold_add once per app.mes_gold_flg.
						case 'y':

													  end_cod = menustr[str_idx];
													  if ( end_cod == '(' )
													  {
														   app.str_num_idx = str_idx + 1;
															i = str_num_get( app, menustr, app.str_num_idx, ",)" );
															if ( put_cnt >= 65534 && ( app.mes_gold_flg == 0 ) )
															{
																hen_gold_add( app, i );
																app.mes_gold_flg = 1;
															}
														   str_idx += (app.str_num_idx - str_idx - 1);
													  }

													  break;
						// %T takes seven numbers and always makes the method return 1. It is
						// one-shot through top_msg_set_flg, and runs only when get_top_msg_idx
						// returns a slot of 0 or more. The entry stores the numbers except the
						// third, whose place holds the slot index, stores the last number twice,
						// and resets the key timers.
						case 'T':
													  w5l_0 = 1;
													  end_cod = menustr[str_idx];
													  if ( end_cod == '(' )
													  {
														   app.str_num_idx = str_idx + 1;
														   point = str_num_get( app, menustr, app.str_num_idx, ",)" );
														   i = str_num_get( app, menustr, app.str_num_idx, ",)" );
														   yy = str_num_get( app, menustr, app.str_num_idx, ",)" );
														   p0 = str_num_get( app, menustr, app.str_num_idx, ",)" );
														   j = str_num_get( app, menustr, app.str_num_idx, ",)" );
														   w1 = str_num_get( app, menustr, app.str_num_idx, ",)" );
														   w0 = str_num_get( app, menustr, app.str_num_idx, ",)" );
														   str_idx += (app.str_num_idx - str_idx - 1);
													  if ( put_cnt >= 65534 && ( ( app.top_msg_set_flg & (1<<(app.top_msg_set_cnt) ) ) == 0 ) )
													  {
															ii = get_top_msg_idx( app );
															if ( ii >= 0 )
															{
																app.top_msg_tbl[ii][0] = (short)point;
																app.top_msg_tbl[ii][1] = (short)i;
																app.top_msg_tbl[ii][2] = (short)ii;
																app.top_msg_tbl[ii][3] = (short)p0;
																app.top_msg_tbl[ii][4] = (short)j;
																app.top_msg_tbl[ii][5] = (short)w1;
																app.top_msg_tbl[ii][6] = (short)w0;
																app.top_msg_tbl[ii][7] = (short)w0;
																app.top_msg_tbl_cnt ++;
																app.top_msg_set_flg |= (1<<((app.top_msg_set_cnt)&KEY_DIR_19));
																app.top_msg_set_cnt ++;
																app.key_zero_cnt_time = 0;
																app.not_key_zero_cnt_time = 200;
															}
													  }
													  }
													  break;
						// %d sets app.gamPha to 5 in every pass, drawing or not.
						case 'd':
													  app.gamPha = (byte)5;
													  break;
						// %O(n) passes n to setFont in every pass except 65534, so font changes
						// reach only drawing passes.
						case 'O':

													  end_cod = menustr[str_idx];
													  if ( end_cod == '(' )
													  {
														   app.str_num_idx = str_idx + 1;
														   i = str_num_get( app, menustr, app.str_num_idx, ",)" );
															if ( put_cnt != 65534 )
															{
														      setFont(0, i);
															}
														   str_idx += (app.str_num_idx - str_idx - 1);
													  }
													  break;
						// %p(x,y) in a state pass stores the user offset and moves the pen to 11
						// plus x and 472 plus screen_ofy plus y; reveal passes skip it and keep
						// the caller's position.
						case 'p':

													  end_cod = menustr[str_idx];
													  if ( end_cod == '(' )
													  {
														   app.str_num_idx = str_idx + 1;
														   i = str_num_get( app, menustr, app.str_num_idx, ",)" );
														   p1 = str_num_get( app, menustr, app.str_num_idx, ",)" );
															if ( put_cnt >= 65534 )
															{
																app.scr_msg_user_x = i;
																app.scr_msg_user_y = p1;
																x = 11 + i;
																y = 472 + screen_ofy+ p1;
															}
														   str_idx += (app.str_num_idx - str_idx - 1);
													  }
													  break;
						// %o(n) requests a voice through voice_req_trans once per
						// app.scr_voice_req_flg.
						case 'o':
														end_cod = menustr[str_idx];
														if ( end_cod == '(' )
														{
															app.str_num_idx = str_idx + 1;
															i = str_num_get( app, menustr, app.str_num_idx, ",)" );
															if ( put_cnt >= 65534 && app.scr_voice_req_flg == 0 )
															{
																voice_req_trans( "evoi", i );
																app.scr_voice_req_flg = 1;
															}
															str_idx += (app.str_num_idx - str_idx - 1);
														}
														break;








						// Unknown letters do nothing beyond the default one-character skip.
						default:
							break;

					}
					break;

				// Plain characters join the pending run and raise lv; newlines and control codes
				// never raise it.
				default:
							strMake.Append(str0);
							strMake.Append(strCode);
							str0=strMake.ToString();
							strMake.Length = 0;
							lv ++;
					break;
			}
			// Per-step drawing happens when bit 15 is set or in a reveal pass, but never while
			// centring (dot nonzero), where the run waits for %C or the end.
			if (( ( put_flg > 0 ) && ( dot == 0 ) ) || ( ( put_cnt < 65534 ) && ( dot == 0 ) ) )
			{

				if ( (put_cnt != 65534) && (str0.Length > 0) )
				{
					// Pass 65535 draws every run. A reveal pass draws while lv is within put_cnt
					// and stops the loop as soon as lv reaches it. Example: put_cnt 3 with "abcd"
					// draws a, b and c one per step, then breaks with str_idx on 'c', so the
					// method returns 0.
					if ( (put_cnt == 65535) || (lv <= put_cnt) )
					{
						str1 += str0;
						code_string_draw( app, str0, x,y+nankamitatta, colBase, dot, colPoint );
						x += get_str_width( str0 );
						str0= String.Empty;

						if(put_cnt != 65535 && lv == put_cnt)
						{
							break;
						}
					}
					else if (lv > put_cnt)
					{
						// When lv has already passed put_cnt, the pending run is dropped instead
						// of drawn and the loop ends.
						str0= String.Empty;
						break;
					}
				}

			}
		}
		// Text still pending, such as a centred run, is drawn once at the end with the current
		// dot, except in pass 65534.
		if ( ( put_cnt != 65534 ) && (str0.Length > 0) )
		{
			code_string_draw( app, str0, x, y+nankamitatta, colBase, dot, colPoint );
		}
		// A 1 from %E, %e or %T takes precedence. Otherwise -1 means the scan reached the end of
		// the string, and 0 means it stopped at len or the reveal limit. Reaching the last
		// character through the reveal break still gives 0, since a break skips the loop
		// increment: with put_cnt 4 and "abcd", str_idx stays 3.
		if (w5l_0 != 0)
		{
			return w5l_0;
		}
		if (str_idx >= straddr)
			return -1;
		return 0;
	}
}
