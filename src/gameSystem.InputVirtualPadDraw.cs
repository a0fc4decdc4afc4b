/*
 * Draws the on-screen virtual pad layer each frame: a fading control frame, the analog stick
 * sprite, menu, item and skip buttons, and the auto-heal prompts, registering touch areas for them
 * through sys_key_req. cock_waku_draw is the entry point. It steps app.cock_draw_alpha, scales it
 * by the opacity percent in sys_save[KEY_DIR_SC_UP], and passes positions to menu_ckpt_item_draw,
 * which reads the same alpha state back. Helpers measure patterns from app.all_ptn, turn tap bits
 * into indices through sc_key_tbl, map an analog bar position to a list scroll offset, and store
 * the stick offset in app.sys_save. The ply_next_pos functions hold the player's tap-to-move
 * target in app fields and hand off to ply_next_pos_set2 and ply_next_pos_init2 when
 * sys_save[KEY_DIR_16] is 1.
 */
using Pnt;
using System;
using System.Text;
using UnityEngine;

public partial class gameSystem {

	/// <summary>
	/// Draws the pad overlay for the current frame and then the context buttons chosen by
	/// app.c_menu_return. Mode 1 uses the battle button layout, which depends on btl_pha. Any other
	/// mode uses the field layout.
	/// </summary>
	private void cock_waku_draw(GameLib app, int mode)
	{
		int px;
		int py;
		int alpha = 100;
		px = 0;
		py = 0;
		// The faded pad is drawn when any one of these holds: gamPha is not KEY_DIR_1, the script
		// is neither locked nor waiting on a message, scr_hensu[3] is one of the two listed
		// values, or an effect wait is running.
		if (app.gamPha != KEY_DIR_1 || (!Scr_lock_chk(app) && app.scr_msg_wait == 0) || 
			app.scr_hensu[3] == 14 || app.scr_hensu[3] == KEY_DIR_3 || app.efe_wait_pha != 0)
		{
			if (shared_data.key_spr_not_draw == 0)
			{
				if (app.heal_auto_pha == 0)
				{
					// The pad itself is drawn while a system-window key wait is pending, or while
					// (sys_window_flg & 257) is zero and the KEY_DIR_20, KEY_DIR_4 and
					// KEY_DIR_ASTER bits allow it.
					if (shared_data.syswindow_key_on_wait > 0 || ((shared_data.sys_window_flg & 257) == 0 && (((shared_data.sys_window_flg & KEY_DIR_20) == 0 && (shared_data.sys_window_flg & KEY_DIR_4) != 0) || (shared_data.sys_window_flg & KEY_DIR_ASTER) == 0)))
					{
						// Fades by 10 per call. While cock_half_wait is below KEY_DIR_28 the alpha
						// falls toward a floor of KEY_DIR_28, and if one step drops it below the
						// floor, the next call snaps it back. Otherwise it climbs to 100. Once it
						// rests at 100, the local alpha keeps its default of 100.
						if (app.cock_half_wait < KEY_DIR_28)
						{
							if (app.cock_draw_alpha > KEY_DIR_28)
							{
								app.cock_draw_alpha -= 10;
							}
							else
							{
								app.cock_draw_alpha = KEY_DIR_28;
							}
							alpha = app.cock_draw_alpha;
						}
						else if (app.cock_draw_alpha != 100)
						{
							if (app.cock_draw_alpha < 100)
							{
								app.cock_draw_alpha += 10;
							}
							else
							{
								app.cock_draw_alpha = 100;
							}
							alpha = app.cock_draw_alpha;
						}
						// Applies the saved opacity setting as a percent. For example, a faded
						// alpha of 80 with a setting of 50 gives 80 * 50 / 100 = 40.
						alpha = alpha * (int)app.sys_save[KEY_DIR_SC_UP] / 100;
						int i;
						int scale;
						int drawn;
						int dir;
						int btnType = select_btn_typ_get(app);
						if (btnType != 0)
						{
							px = 746 + disp_size_ofs;
							py = 468 + screen_ofy;
							select_btn_draw(app, btnType, px, py, alpha);
						}
						// The analog stick is drawn only when sys_save[KEY_DIR_16] is above 1 and
						// sys_save[KEY_DIR_19] is 0. Its position follows the user offset stored
						// in key_disp_ofs[0], and setting 3 swaps the scale to KEY_ALL_WORK_IDX.
						if (app.sys_save[KEY_DIR_16] > 1 && app.sys_save[KEY_DIR_19] == 0)
						{
							px = KEY_DIR_SC_UP + (int)shared_data.key_disp_ofs[0].ofsX - disp_size_ofs;
							py = 340 + (int)shared_data.key_disp_ofs[0].ofsY + screen_ofy;
							scale = 100;
							if (app.sys_save[KEY_DIR_16] == 3)
							{
								scale = KEY_ALL_WORK_IDX;
							}
							drawn = 0;
							if (shared_data.key_deg != -1)
							{
								// Each flag value must equal analog_key_dir_flg exactly. A match
								// picks the sys_tex_font entry at the same position in fontIdx, so
								// each font entry from 3 to 6 serves two neighbouring flag values.
								long[] dirFlags = new long[]
								{
									64L,
									65L,
									1L,
									129L,
									128L,
									136L,
									8L,
									72L
								};
								int[] fontIdx = new int[]
								{
									3,
									3,
									4,
									4,
									5,
									5,
									6,
									6
								};
								for (dir = 0; dir < 8; dir++)
								{
									if (shared_data.analog_key_dir_flg == dirFlags[dir])
									{
										i = fontIdx[dir];
										SprReqSub(shared_data.sys_tex_font[i], px, py, -1, -1, -1, -1, 0, 0, scale, scale, 0, -1, 0, alpha, 100);
										drawn = 1;
										break;
									}
								}
							}
							// The neutral stick sprite, font entry 2, is used when key_deg is -1
							// or when no flag value matched.
							if (drawn == 0)
							{
								SprReqSub(shared_data.sys_tex_font[2], px, py, -1, -1, -1, -1, 0, 0, scale, scale, 0, -1, 0, alpha, 100);
							}
						}
						// The item button is drawn and its joystick action is requested only
						// outside battle jumps, while scr_flg[KEY_DIR_3] and scr_hensu[261] are
						// clear and the sys_save[KEY_DIR_ALL] option is on.
						if (app.scr_flg[KEY_DIR_3] == 0 && app.scr_hensu[261] == 0 && app.btl_jump == 0 && app.sys_save[KEY_DIR_ALL] != 0)
						{
							menu_ckpt_item_draw(app, 2, 875 + screen_ofx, KEY_DIR_3 - screen_ofy, 3, 0, 14);
							icase_joy_act_req(106, 0);
						}
						// When the sys_save[KEY_DIR_17] option is set, draws a base pattern with
						// an icon offset by 10 and a 90 by 90 touch area for key KEY_DIR_3.
						if (app.sys_save[KEY_DIR_17] != 0)
						{
							px = KEY_DIR_3 - screen_ofx;
							py = 115 - screen_ofy;
							draw_ptn_sub2(app, 237, px, py, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
							draw_ptn_sub2(app, 193, px + 10, py + 10, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
							sys_key_req(KEY_DIR_3, px, py, 90, 90, 1, 2);
						}
						pad_chg_draw(app, alpha);
					}
				}
				// The auto-heal phase is checked separately from the branch above, so its window
				// still appears while the pad is hidden. It stays gated by key_spr_not_draw.
				if (app.heal_auto_pha != 0)
				{
					__setColor(app, 16777215);
					if (app.heal_auto_pha == 1)
					{
						if (japan)
						{
							// (app.selAsk + 1) & 1 passes the opposite parity of selAsk, so 0
							// becomes 1 and 1 becomes 0.
							sel_window_draw(app, KEY_DIR_ANA_ALL, 205, menu_sel_str_tbl[5], menu_sel_ans_str_tbl[5], 2, app.selAsk + 1 & 1, KEY_DIR_5, 1);
						}
						else
						{
							sel_window_draw(app, KEY_DIR_ANA_ALL, 205, e_menu_sel_str_tbl[5], e_menu_sel_ans_str_tbl[5], 2, app.selAsk + 1 & 1, KEY_DIR_5, 1);
						}
					}
					else
					{
						// Phases from 2 upward share one result window. Only 2, 3 and 4 have text,
						// so any other phase draws the window, cursor and touch area with no
						// message.
						window_draw(app, KEY_DIR_ANA_ALL, 205, 860, 230, 1, 6, 100);
						setShadowColor(app, 0);
						if (app.heal_auto_pha == 2)
						{
							if (japan)
							{
								drawString_sub(app, "HPを回復しました。", 480, 307, 9);
							}
							else
							{
								drawString_sub(app, "HP restored!", 480, 307, 9);
							}
						}
						else if (app.heal_auto_pha == 3)
						{
							if (japan)
							{
								drawString_sub(app, "全員のHPはすでに最大値です！", 480, 307, 9);
							}
							else
							{
								drawString_sub(app, "The party's HP is already full!", 480, 307, 9);
							}
						}
						else if (app.heal_auto_pha == 4)
						{
							if (japan)
							{
								drawString_sub(app, "回復スキルを使用できるキャラクターがいません！", 480, 307, 9);
							}
							else
							{
								drawString_sub(app, "There is no one with HP restoring skills in the party!", 480, 307, 9);
							}
						}
						// The cursor pattern bobs through offsets 0 to 4, moving one step every 4
						// ticks of sysTim.
						draw_ptn(app, 94, 860, 355 + app.sysTim / 4 % 5);
						// Registers a full-screen touch area offset by the screen origin, so a tap
						// anywhere sends KEY_DIR_4 to close the message.
						sys_key_req(KEY_DIR_4, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
					}
				}
			}
		}
		if (mode != 1)
		{
			// c_menu_return[0] chooses the return or skip control. Its screen position depends on
			// whether gamPha is KEY_DIR_22 with mnuFlg clear.
			if (app.c_menu_return[0] != 0)
			{
				if (app.gamPha != KEY_DIR_22 || app.mnuFlg != 0)
				{
					if (app.c_menu_return[0] == 3)
					{
						menu_ckpt_item_draw(app, 0, KEY_DIR_3 - screen_ofx, KEY_DIR_3 - screen_ofy, 2, 0, 8);
					}
					else if (app.c_menu_return[0] == 2)
					{
						menu_ckpt_item_draw(app, 1, KEY_DIR_3 - screen_ofx, KEY_DIR_3 - screen_ofy, 2, 0, 8);
					}
					else if (app.c_menu_return[0] == 4)
					{
						menu_ckpt_item_draw(app, 0, KEY_DIR_3 - screen_ofx, KEY_DIR_3 - screen_ofy, 0, 0, 8);
					}
					else if (app.c_menu_return[0] == 9)
					{
						menu_ckpt_item_draw(app, 3, KEY_DIR_3 - screen_ofx, KEY_DIR_3 - screen_ofy, 2, 0, 8);
					}
					else if (app.c_menu_return[0] == KEY_DIR_5)
					{
						// double_touch_init runs only while double_touch_chk_flg is false, so the
						// double-tap check is set up once rather than on every frame.
						if (!double_touch_chk_flg)
						{
							double_touch_init(true);
						}
						__setColor(app, 13421772);
						if (japan)
						{
							_drawString("ダブルタップでスキップ", 670, 6);
						}
						else
						{
							_drawString("Double tap to skip", 670, 6);
						}
					}
				}
				else if (app.c_menu_return[0] == 3)
				{
					// In the KEY_DIR_22 phase with no menu flag, codes 3, 2 and 4 are drawn at a
					// fixed corner. Type 0 is passed here instead of the 2 used above.
					menu_ckpt_item_draw(app, 0, 14 - disp_size_ofs, 6 - screen_ofy, 0, 0, 8);
				}
				else if (app.c_menu_return[0] == 2)
				{
					menu_ckpt_item_draw(app, 1, 10 - screen_ofx, 4 - screen_ofy, 0, 0, 8);
				}
				else if (app.c_menu_return[0] == 4)
				{
					menu_ckpt_item_draw(app, 0, 14 - disp_size_ofs, 6 - screen_ofy, 0, 0, 8);
				}
			}
			// c_menu_return[1] chooses the right-hand button. Codes with no branch here draw
			// nothing.
			if (app.c_menu_return[1] != 0)
			{
				if (app.c_menu_return[1] == 5)
				{
					if ((int)app.sys_save[KEY_DIR_MAX] != 0)
					{
						menu_ckpt_item_draw(app, KEY_DIR_23, 875 + screen_ofx, 115 - screen_ofy, 3, 0, 9);
						icase_joy_act_req(105, 0);
					}
				}
				else if (app.c_menu_return[1] == KEY_DIR_29)
				{
					menu_ckpt_item_draw(app, 5, KEY_DIR_3 - screen_ofx, KEY_DIR_3 - screen_ofy, 3, 0, 9);
				}
				else if (app.c_menu_return[1] == KEY_DIR_10)
				{
					int keyReq = 9;
					// A key_req of 0 makes menu_ckpt_item_draw skip sys_key_req. The button is
					// still drawn but cannot be tapped while that mnuFlg bit and genCnt are both
					// set.
					if ((app.mnuFlg & 134217728) != 0 && app.genCnt != 0)
					{
						keyReq = 0;
					}
					menu_ckpt_item_draw(app, 6, 860, 3 - screen_ofy, 3, 0, keyReq);
					xplay_btn_act_req(KEY_DIR_17, 1);
				}
				else if (app.c_menu_return[1] == KEY_DIR_0)
				{
					menu_ckpt_item_draw(app, 8, 858 + screen_ofx, 0 - screen_ofy, 3, 0, 9);
					xplay_btn_act_req(KEY_DIR_17, 1);
				}
				else if (app.c_menu_return[1] == KEY_DIR_1)
				{
					menu_ckpt_item_draw(app, 9, 858 + screen_ofx, 0 - screen_ofy, 3, 0, 9);
					xplay_btn_act_req(KEY_DIR_17, 1);
				}
				else if (app.c_menu_return[1] == 6)
				{
					menu_ckpt_item_draw(app, 7, 685, KEY_DIR_6, 3, 0, 9);
				}
				else if (app.c_menu_return[1] == KEY_DIR_4)
				{
					menu_ckpt_item_draw(app, 0, 685, KEY_DIR_6, 3, 0, 9);
				}
			}
		}
		else
		{
			// In battle mode only code 3 in slot 0 is drawn, and only in btl_pha 8 or 9.
			if (app.c_menu_return[0] != 0 && app.c_menu_return[0] == 3)
			{
				if (app.btl_pha == 9 || app.btl_pha == 8)
				{
					menu_ckpt_item_draw(app, 0, KEY_DIR_3 - screen_ofx, KEY_DIR_3 - screen_ofy, 2, 0, 8);
				}
			}
			// The battle button in slot 1 is hidden in phases KEY_DIR_26, 8, 9 and KEY_DIR_MOVE.
			// It is a 70-unit pattern pair with touch key 9.
			if (app.c_menu_return[1] != 0 && app.btl_pha != KEY_DIR_26 && app.btl_pha != 9 && app.btl_pha != 8 && app.btl_pha != KEY_DIR_MOVE)
			{
				int ofx = KEY_DIR_MENU - screen_ofx;
				if (app.sys_save[KEY_DIR_ANA_ALL4] == 0)
				{
					// When sys_save[KEY_DIR_ANA_ALL4] is 0, the button is mirrored from the
					// 960-unit right edge by subtracting the margin and its own width of 70.
					ofx = 960 + screen_ofx - KEY_DIR_MENU - 70;
				}
				draw_ptn(app, 237, ofx, 366 + screen_ofy - 70 - 10);
				draw_ptn(app, 190, ofx + 10, 366 + screen_ofy - 70);
				sys_key_req(9, ofx, 366 + screen_ofy - 70 - 10, 70, 70, 1, 2);
			}
		}
	}
	
	/// <summary>
	/// Builds a number from the num_str_large digit strings, adding the lowest digit first at the
	/// front. zketa is the minimum digit count, padded with leading zeros. For example, data 7 with
	/// zketa 3 runs three passes and gives the strings for 0, 0 and 7. Because the loop is
	/// do-while, data 0 with zketa 0 still yields one zero.
	/// </summary>
	private string get_str_large_num(GameLib app, int data, int zketa)
	{
		int digit;
		StringBuilder stringBuilder = new StringBuilder();
		do
		{
			digit = data % 10;
			data /= 10;
			stringBuilder.Insert(0, num_str_large[digit]);
			if (zketa != 0)
			{
				zketa--;
			}
		}
		while (data != 0 || zketa != 0);
		return stringBuilder.ToString();
	}
	
	/// <summary>
	/// Draws one menu button given by menu_item and registers its touch area when key_req is
	/// non-zero. Its fade alpha is read from app.cock_draw_alpha without changing it.
	/// </summary>
	private void menu_ckpt_item_draw(GameLib app, int menu_item, int x, int y, int menu_item_type, int menu_item_sel, int key_req)
	{
		int[] baseTbl = new int[]
		{
			-1,
			-1,
			-1,
			-1,
			-1,
			-1
		};
		// Each row is indexed by menu_item. Columns 0 and 1 are the pattern for menu_item_sel bit
		// 0, and column 2 is the sftKeyTbl label index. A value of -1 means none.
		int[][] itemTbl = new int[][]
		{
			new int[] { -1, -1, 3 },
			new int[] { -1, -1, -1 },
			new int[] { 183, 183, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, KEY_DIR_29 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, KEY_DIR_0 },
			new int[] { -1, -1, KEY_DIR_1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 },
			new int[] { -1, -1, -1 }
		};
		int px;
		int py;
		int alpha = 100;
		setFont(0, KEY_DIR_12);
		// Same alpha choice as cock_waku_draw, but read-only. The stepping happens only there.
		if (app.cock_half_wait < KEY_DIR_28)
		{
			alpha = app.cock_draw_alpha;
		}
		else if (app.cock_draw_alpha != 100)
		{
			alpha = app.cock_draw_alpha;
		}
		alpha = alpha * (int)app.sys_save[KEY_DIR_SC_UP] / 100;
		// Items 0 and 3 are drawn at 115% and full opacity, and are skipped entirely while
		// soft_key_ret_hide is set.
		if (menu_item == 0 || menu_item == 3)
		{
			if (app.soft_key_ret_hide == 0)
			{
				draw_ptn_sub2(app, 237, x, y, 115, 115, 0, 100, 100, 0, 0, 0, 0, 0, 0);
				__setColor(app, 16777215);
				setShadowColor(app, 0);
				if (japan)
				{
					drawString_sub(app, sftKeyTbl[itemTbl[menu_item][2]], x + KEY_DIR_SC_DN - 5, y + KEY_DIR_16, 9);
				}
				else
				{
					// The English label is drawn 6 units smaller. The size returned by setFont is
					// restored afterwards so that later text keeps its font.
					int fontSize = setFont(0, -1);
					setFont(0, fontSize - 6);
					drawString_sub(app, e_sftKeyTbl[itemTbl[menu_item][2]], x + KEY_DIR_SC_DN - 5, y + KEY_DIR_16, 9);
					setFont(0, fontSize);
				}
				px = 90;
				py = 90;
				// The touch area is fixed at 90 by 90 rather than the scaled pattern size.
				if (key_req != 0)
				{
					sys_key_req(key_req, x, y, px, py, 1, 2);
				}
			}
		}
		else if (menu_item == KEY_DIR_23)
		{
			draw_ptn_sub2(app, 237, x, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
			draw_ptn_sub2(app, 192, x + 10, y + 10, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
			if (key_req != 0)
			{
				sys_key_req(key_req, x - KEY_DIR_8, y, 90, 90, 1, 2);
			}
		}
		else if (menu_item == 2)
		{
			draw_ptn_sub2(app, 237, x, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
			draw_ptn_sub2(app, itemTbl[menu_item][0], x + 10, y + 10, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
			if (key_req != 0)
			{
				sys_key_req(key_req, x - KEY_DIR_8, y, 90, 90, 1, 2);
			}
		}
		else if (menu_item == 5)
		{
			draw_ptn_sub2(app, 237, x, y, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
			__setColor(app, 16777215);
			setShadowColor(app, 0);
			if (japan)
			{
				drawString_sub(app, sftKeyTbl[itemTbl[menu_item][2]], x + KEY_DIR_24, y + KEY_DIR_12, 9);
			}
			else
			{
				int fontSize = setFont(0, -1);
				setFont(0, fontSize - 6);
				drawString_sub(app, e_sftKeyTbl[itemTbl[menu_item][2]], x + KEY_DIR_24, y + KEY_DIR_12, 9);
				setFont(0, fontSize);
			}
			if (key_req != 0)
			{
				sys_key_req(key_req, x, y, 90, 90, 1, 2);
			}
		}
		else if (menu_item != 9 && menu_item != 8)
		{
			// Items 8 and 9 reach no branch and draw nothing. Item 1 uses a fixed pattern and
			// always registers key 8, whatever key_req is.
			if (menu_item != 1)
			{
				px = (py = 0);
				// baseTbl holds only -1, so this step draws nothing. px and py therefore stay 0
				// unless the item pattern exists.
				if (baseTbl[menu_item_type] >= 0)
				{
					draw_ptn(app, baseTbl[menu_item_type], x, y);
					px = get_ptn_width(app, baseTbl[menu_item_type]);
					py = get_ptn_height(app, baseTbl[menu_item_type]);
				}
				// Bit 0 of menu_item_sel picks column 0 or 1, so any odd value counts as selected.
				if (itemTbl[menu_item][menu_item_sel & 1] >= 0)
				{
					draw_ptn(app, itemTbl[menu_item][menu_item_sel & 1], x, y);
					if (itemTbl[menu_item][2] >= 0)
					{
						__setColor(app, 16777215);
						setHutiColor(app, 0);
						if (japan)
						{
							drawString_sub(app, sftKeyTbl[itemTbl[menu_item][2]], x + KEY_DIR_ANA_ALL, y + KEY_DIR_16, 5);
						}
						else
						{
							int fontSize = setFont(0, -1);
							setFont(0, fontSize - 6);
							drawString_sub(app, e_sftKeyTbl[itemTbl[menu_item][2]], x + KEY_DIR_ANA_ALL, y + KEY_DIR_16, 5);
							setFont(0, fontSize);
						}
					}
					// The touch area takes the item pattern's size, so an item without a pattern
					// registers a 0 by 0 area.
					px = get_ptn_width(app, itemTbl[menu_item][menu_item_sel & 1]);
					py = get_ptn_height(app, itemTbl[menu_item][menu_item_sel & 1]);
				}
				if (key_req != 0)
				{
					sys_key_req(key_req, x, y, px, py, 1, 2);
				}
			}
			else
			{
				draw_ptn_sub2(app, 237, x, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				draw_ptn_sub2(app, 209, x + 10, y + 10, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
				sys_key_req(8, x, y, 90, 90, 1, 2);
			}
		}
	}
	
	/// <summary>
	/// app.all_ptn stores four values per pattern, with width at offset 2 and height at offset 3.
	/// When the pattern's image slot in shared_data.all_img is -1, the width is 0, so a missing
	/// image gives no size and no touch area to callers.
	/// </summary>
	private int get_ptn_width(GameLib app, int ptn)
	{
		int ofs = ptn * 4;
		int img = (int)app.all_idx[ptn];
		if (shared_data.all_img[img] == -1)
		{
			return 0;
		}
		return (int)app.all_ptn[ofs + 2] * 1;
	}
	
	private int get_ptn_height(GameLib app, int ptn)
	{
		int ofs = ptn * 4;
		int img = (int)app.all_idx[ptn];
		if (shared_data.all_img[img] == -1)
		{
			return 0;
		}
		return (int)app.all_ptn[ofs + 3] * 1;
	}
	
	/// <summary>
	/// Draws a window and registers its touch area. sys_key_req_hosei_flg is cleared only around
	/// that call and is always left at 1 afterwards, whatever its value was before.
	/// </summary>
	private void draw_win_cur_area(GameLib app, int x, int y, int wh, int ht, int mode, long key_req)
	{
		window_draw3(app, x, y, wh, ht, mode);
		if (key_req != 0L)
		{
			app.sys_key_req_hosei_flg = 0;
			sys_key_req((int)key_req, x, y, wh, ht, 1, 2);
			app.sys_key_req_hosei_flg = 1;
		}
	}

	/// <summary>
	/// The same as the overload above, but with an explicit colour through window_draw at 100
	/// opacity.
	/// </summary>
	private void draw_win_cur_area(GameLib app, int x, int y, int wh, int ht, int mode, int col, long key_req)
	{
		window_draw(app, x, y, wh, ht, mode, col, 100);
		if (key_req != 0L)
		{
			app.sys_key_req_hosei_flg = 0;
			sys_key_req((int)key_req, x, y, wh, ht, 1, 2);
			app.sys_key_req_hosei_flg = 1;
		}
	}

	/// <summary>
	/// Returns how many of the two flags SYS_KEY_BUTTON_OFF and SYS_KEY_BUTTON_MOVE_END are set in
	/// stat, from 0 to 2.
	/// </summary>
	private int sys_stat_ico_draw_sub(GameLib app, int x, int y, int stat, int mode, int scale)
	{
		int count = 0;
		if ((stat & SYS_KEY_BUTTON_OFF) != 0)
		{
			count++;
		}
		if ((stat & SYS_KEY_BUTTON_MOVE_END) != 0)
		{
			count++;
		}
		return count;
	}
	
	/// <summary>
	/// Returns the index of the first sc_key_tbl entry that shares any bit with key, or -1. When
	/// several keys are set, the lowest index wins.
	/// </summary>
	private int get_sc_key_idx(long key)
	{
		int result;
		int i;
		int idx = -1;
		for (i = 0; i < sc_key_tbl.Length; i++)
		{
			if ((key & sc_key_tbl[i]) != 0L)
			{
				idx = i;
				break;
			}
		}
		result = idx;
		return result;
	}

	/// <summary>
	/// ORs keyCnt consecutive sc_key_tbl entries together, starting at the entry for keySta counted
	/// from KEY_DIR_0. The range must stay inside the table.
	/// </summary>
	private long tap_key_get(int keySta, int keyCnt)
	{
		keySta -= KEY_DIR_0;
		long keys = 0L;
		for (int i = keySta; i < keySta + keyCnt; i++)
		{
			keys |= sc_key_tbl[i];
		}
		return keys;
	}
	
	/// <summary>
	/// Returns the first pressed key's index relative to keySta. With no match the result is -1 -
	/// (keySta - KEY_DIR_0), which equals -1 only when keySta is KEY_DIR_0.
	/// </summary>
	private int get_tap_key_idx(long trg, int keySta, int keyCnt)
	{
		int result = get_sc_key_idx(trg & tap_key_get(keySta, keyCnt)) - (keySta - KEY_DIR_0);
		return result;
	}
	
	/// <summary>
	/// The size table holds pairs. size_flg 1 selects the second value, and any other value selects
	/// the first.
	/// </summary>
	private int get_mon_image_size(int idx, int size_flg)
	{
		int ofs = 0;
		if (size_flg == 1)
		{
			ofs = 1;
		}
		return monster_image_size[idx * 2 + ofs];
	}
	
	private int get_sys_image_size(int idx, int size_flg)
	{
		int ofs = 0;
		if (size_flg == 1)
		{
			ofs = 1;
		}
		return image_file_size[idx * 2 + ofs];
	}
	
	private void menu_bup_img_set(GameLib app)
	{
	}
	
	/// <summary>
	/// Deletes the images for party slots 4 and 5. A negative slot value is skipped, and any other
	/// value must index imgTbl's 7 entries.
	/// </summary>
	private void menu_bup_sub_img_del(GameLib app)
	{
		int chr;
		int i;
		int[] imgTbl = new int[]
		{
			KEY_DIR_23,
			KEY_DIR_24,
			KEY_DIR_MENU,
			KEY_DIR_ASTER,
			KEY_SENSOR_INIT,
			KEY_DIR_ALL,
			KEY_DIR_MAX
		};
		for (i = 4; i < 6; i++)
		{
			chr = app.scr_hensu[269 + i];
			if (chr >= 0)
			{
				image_delete(app, imgTbl[chr]);
			}
		}
	}
	
	private void menu_bup_img_reset(GameLib app)
	{
		for (int i = 4; i < 6; i++)
		{
			int chr = app.scr_hensu[269 + i];
			switch (chr)
			{
			case 0:
				break;
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			}
		}
	}
	
	private void menu_bup_img_delete(GameLib app)
	{
	}
	
	/// <summary>
	/// An rgb_alpha above 100 draws the pattern normally and then again with mode 4096 at 70/70.
	/// The touch area is the pattern size scaled by the percent, plus the offsets. For example,
	/// width 80 at scale 50 with ofw 10 gives 50.
	/// </summary>
	private void draw_menu_icon_button(GameLib app, int ptn, int x, int y, int scale, int key_req, int alpha, int rgb_alpha, int ofx, int ofy, int ofw, int ofh)
	{
		if (rgb_alpha <= 100)
		{
			draw_ptn_sub2(app, ptn, x, y, scale, scale, 0, alpha, rgb_alpha, 0, 0, 0, 0, 0, 0);
		}
		else
		{
			draw_ptn_sub2(app, ptn, x, y, scale, scale, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
			draw_ptn_sub2(app, ptn, x, y, scale, scale, 4096, 70, 70, 0, 0, 0, 0, 0, 0);
		}
		if (key_req != 0)
		{
			int width = get_ptn_width(app, ptn) * scale / 100;
			int height = get_ptn_height(app, ptn) * scale / 100;
			sys_key_req(key_req, x + ofx, y + ofy, width + ofw, height + ofh, 1, 2);
		}
	}
	
	/// <summary>
	/// Converts the analog gauge coordinate for ana_key_idx into a distance along the bar from
	/// start, corrected by the screen offset and clamped to 0 through dist. Mode 0 reads y and any
	/// other mode reads x.
	/// </summary>
	private int get_analog_item_bar_cur_pos(GameLib app, int start, int dist, int mode, int ana_key_idx)
	{
		int pos;
		if (mode == 0)
		{
			pos = (int)shared_data.analog_gage_y_w[ana_key_idx] - start - screen_ofy;
		}
		else
		{
			pos = (int)shared_data.analog_gage_x_w[ana_key_idx] - start - screen_ofx;
		}
		if (pos < 0)
		{
			pos = 0;
		}
		else if (pos > dist)
		{
			pos = dist;
		}
		return pos;
	}

	/// <summary>
	/// Draws a 14-wide scroll bar with a red fill. Only when content (base_ht) exceeds the view
	/// (disp_ht) is the position knob drawn and a draggable touch area registered.
	/// </summary>
	private void draw_item_bar_analog(GameLib app, int x, int y, int all_ht, int base_ht, int disp_ht, int now_pos)
	{
		int barHt = all_ht - 63;
		__setColor(app, 15260331);
		_fillRect(x, y, 14, all_ht);
		__setColor(app, 0);
		_fillRect(x + 2, y + 2, 10, all_ht - 4);
		if (base_ht > disp_ht)
		{
			// The scroll position becomes a 16-bit fraction and is then scaled by the bar length.
			// For example, all_ht 263 gives barHt 200, and with base 500, view 300 and now_pos
			// 100, pos becomes 32767, then 6553400, and 6553400 / 65535 gives a knob offset of 99.
			int pos = now_pos * 65535 / (base_ht - disp_ht);
			pos *= barHt;
			__setColor(app, 16711680);
			// The fill height works out to pos / 65535 - 4 + KEY_DIR_18, so the red fill reaches
			// just past the knob top.
			_fillRect(x + 4, y + 4, 6, y + pos / 65535 - (y + 4) + KEY_DIR_18);
			draw_ptn_sub(app, 222, x - KEY_DIR_12, y + pos / 65535, 87, 87, 0);
			sys_key_req(KEY_DIR_ANA_ALL3, x - KEY_DIR_5, y - KEY_DIR_SC_DN, 63, all_ht + 90, 1, 2);
		}
		else
		{
			__setColor(app, 16711680);
			_fillRect(x + 4, y + 4, 6, all_ht - 8);
		}
	}
	
	/// <summary>
	/// Maps the analog bar position to the first visible list index, always a multiple of retu.
	/// dist and retu must both be non-zero because they are divisors.
	/// </summary>
	private void analog_item_start_idx_move(GameLib app, int ana_key_idx, int start, int dist, int next_dist, int mode, int list_max, int disp_max, int retu, ref int idx_start)
	{
		int pos = get_analog_item_bar_cur_pos(app, start, dist, mode, ana_key_idx);
		pos = pos * 65535 / dist;
		int rows = list_max - (disp_max - retu);
		if (rows < 0)
		{
			rows = 0;
		}
		// For example, dist 200 with pos 100 gives 32767. list_max 20, disp_max 8 and retu 2 leave
		// 14 scrollable entries. With next_dist 50, 14 / 2 * 50 * 32767 / 65535 = 174, and 174 /
		// 50 * 2 gives idx_start 6.
		pos = rows / retu * next_dist * pos / 65535;
		idx_start = pos / next_dist * retu;
		if (idx_start + disp_max > list_max)
		{
			// Past the end, the start is set so the view ends at list_max rounded up to a whole
			// row, and never below 0.
			idx_start = (list_max + (retu - 1)) / retu * retu - disp_max;
			if (idx_start < 0)
			{
				idx_start = 0;
			}
		}
	}
	
	/// <summary>
	/// Returns which of five ranges, each KEY_DIR_4 long, contains skill_no. Later ranges overwrite
	/// earlier matches, and a number outside every range gives 0.
	/// </summary>
	private int skill_zoku_get(int skill_no)
	{
		int result;
		int i;
		int zoku = 0;
		int[] startTbl = new int[]
		{
			0,
			KEY_DIR_4,
			KEY_DIR_20,
			KEY_DIR_SHARP,
			USER_KEY_BUTTON_MAX
		};
		int[] countTbl = new int[]
		{
			KEY_DIR_4,
			KEY_DIR_4,
			KEY_DIR_4,
			KEY_DIR_4,
			KEY_DIR_4
		};
		for (i = 0; i < 5; i++)
		{
			if (startTbl[i] <= skill_no && startTbl[i] + countTbl[i] > skill_no)
			{
				zoku = i;
			}
		}
		result = zoku;
		return result;
	}
	
	/// <summary>
	/// 9999 means leave that axis unchanged. Other values are cast to short.
	/// </summary>
	private void key_pos_chg(int ofx, int ofy)
	{
		if (ofx != 9999)
		{
			shared_data.key_disp_ofs[0].ofsX = (short)ofx;
		}
		if (ofy != 9999)
		{
			shared_data.key_disp_ofs[0].ofsY = (short)ofy;
		}
	}
	
	/// <summary>
	/// Stores x and y as low and high bytes in sys_save[200] through [203], then persists sys_save.
	/// Only 16 bits survive. For example, x 300 stores 44 and 1. A byte such as 200 reads back as
	/// -56 through sbyte, so readers must mask it with 255.
	/// </summary>
	private void key_pos_save(GameLib app, int x, int y)
	{
		app.sys_save[200] = (sbyte)(x & 255);
		app.sys_save[201] = (sbyte)(x >> 8 & 255);
		app.sys_save[202] = (sbyte)(y & 255);
		app.sys_save[203] = (sbyte)(y >> 8 & 255);
		data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
	}

	/// <summary>
	/// Returns half of how far the visible size exceeds 240 when pos lies beyond the edge for
	/// direction muki. Directions 0 and 3 test 60 before scr_x or scr_y, and 1 and 2 test the far
	/// edge. For example, a size of 320 gives 40. Otherwise, or for any other muki, it returns 0.
	/// </summary>
	private short view_in_hosei_get(GameLib app, short pos, sbyte muki)
	{
		short result;
		short limit;
		short hosei = 0;
		switch (muki)
		{
		case 0:
			limit = (short)(app.scr_x - 60);
			if (pos <= limit)
			{
				hosei = (short)((app.scr_put_dot_size_x - 240) / 2);
			}
			break;
		case 1:
			limit = (short)(app.scr_y + app.scr_put_dot_size_y);
			if (pos >= limit)
			{
				hosei = (short)((app.scr_put_dot_size_y - 240) / 2);
			}
			break;
		case 2:
			limit = (short)(app.scr_x + app.scr_put_dot_size_x);
			if (pos >= limit)
			{
				hosei = (short)((app.scr_put_dot_size_x - 240) / 2);
			}
			break;
		case 3:
			limit = (short)(app.scr_y - 60);
			if (pos <= limit)
			{
				hosei = (short)((app.scr_put_dot_size_y - 240) / 2);
			}
			break;
		}
		result = hosei;
		return result;
	}
	
	/// <summary>
	/// Frees image slot 4 and records chr with the 160 bits ORed in, so the flag is non-zero even
	/// when chr is 0.
	/// </summary>
	private void menu_stat_img_set(GameLib app, int chr)
	{
		image_delete(app, 4);
		menu_stat_img_set_flg = (sbyte)(chr | 160);
	}
	
	/// <summary>
	/// Adds to base_per, which needs at least 8 entries, the largest column-7 bonus among learned
	/// skills 80 to 95 for each type in typeTbl. Entries 6 and 7 always receive 0.
	/// </summary>
	private void get_skill_per_up(GameLib app, int chr, int[] base_per)
	{
		int[] typeTbl = new int[]
		{
			KEY_DIR_0,
			KEY_DIR_1,
			14,
			KEY_DIR_3,
			KEY_DIR_4,
			KEY_DIR_5
		};
		int[] perUp = new int[8];
		for (int i = 0; i < 8; i++)
		{
			perUp[i] = 0;
		}
		for (int skill = 80; skill < 96; skill++)
		{
			// A learned skill is read as bit skill + 1 of the KEY_DIR_3-wide block at 602 + chr *
			// KEY_DIR_3. Only types from KEY_DIR_0 to KEY_DIR_5 are counted.
			if (sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_3, KEY_DIR_3, skill + 1) != 0 && skill_data_tbl[skill][2] >= KEY_DIR_0 && skill_data_tbl[skill][2] <= KEY_DIR_5)
			{
				for (int j = 0; j < 6; j++)
				{
					// A skill goes to the first typeTbl slot equal to its type, and that slot
					// keeps its maximum bonus rather than a sum.
					if (typeTbl[j] == skill_data_tbl[skill][2] && perUp[j] < skill_data_tbl[skill][7])
					{
						perUp[j] = skill_data_tbl[skill][7];
						break;
					}
				}
			}
		}
		for (int i = 0; i < 8; i++)
		{
			base_per[i] += perUp[i];
		}
	}
	
	/// <summary>
	/// scr_hensu[269] to [274] hold the six party slots. Returns the first slot holding chr, or -1.
	/// </summary>
	private int get_party_idx(GameLib app, int chr)
	{
		int result;
		int i;
		int idx = -1;
		for (i = 0; i < 6; i++)
		{
			if (app.scr_hensu[269 + i] == chr)
			{
				idx = i;
				break;
			}
		}
		result = idx;
		return result;
	}
	
	/// <summary>
	/// Updates the tap-to-move target. talk_id -3 clears all state, including the last touch and
	/// the route. The first tap records the snapped player tile and the dominant axis. A repeat tap
	/// on the same point becomes talk_id -2, which keeps the display target and talk id.
	/// </summary>
	private void ply_next_pos_set(GameLib app, int x, int y, int talk_id)
	{
		if (app.sys_save[KEY_DIR_16] == 1)
		{
			ply_next_pos_set2(app, x, y, talk_id);
			return;
		}
		if (talk_id == -3)
		{
			app.ply_next_pos_x = -1;
			app.ply_next_pos_y = -1;
			app.ply_next_pos_start_x = -1;
			app.ply_next_pos_start_y = -1;
			app.ply_next_pos_old_x = -1;
			app.ply_next_pos_old_y = -1;
			app.ply_next_key_dir = -1;
			app.ply_next_pos_disp_x = -1;
			app.ply_next_pos_disp_y = -1;
			app.ply_next_hosei_x = -1;
			app.ply_next_hosei_y = -1;
			last_touch_pos_x[0] = (last_touch_pos_y[0] = -1);
			GSYS.route_ctrl_init(0);
			return;
		}
		if (app.ply_next_pos_x == -1)
		{
			// Snaps the player position to a multiple of KEY_DIR_18 after adding KEY_DIR_3. The
			// start values are the tap's offset from that snapped point.
			app.ply_next_hosei_x = (short)((((int)app.gchr_x[(int)app.plyIdx] + KEY_DIR_3) / KEY_DIR_18 * KEY_DIR_18));
			app.ply_next_hosei_y = (short)((((int)app.gchr_y[(int)app.plyIdx] + KEY_DIR_3) / KEY_DIR_18 * KEY_DIR_18));
			app.ply_next_pos_start_x = (short)(x - (((int)app.gchr_x[(int)app.plyIdx] + KEY_DIR_3) / KEY_DIR_18 * KEY_DIR_18));
			app.ply_next_pos_start_y = (short)(y - (((int)app.gchr_y[(int)app.plyIdx] + KEY_DIR_3) / KEY_DIR_18 * KEY_DIR_18));
			int distX = (int)app.ply_next_pos_start_x;
			int distY = (int)app.ply_next_pos_start_y;
			if (distX < 0)
			{
				distX *= -1;
			}
			if (distY < 0)
			{
				distY *= -1;
			}
			// Axis 0 is chosen when the horizontal distance is strictly larger. A tie picks axis
			// 1.
			if (distX > distY)
			{
				app.ply_next_key_dir = 0;
			}
			else
			{
				app.ply_next_key_dir = 1;
			}
			app.ply_next_key_dir_cnt = 0;
		}
		// The comparison uses the previous target before it is overwritten below.
		// GSYS.next_map_posi_ctrl may replace the target unless it returns x -1.
		if (app.ply_next_pos_x == (short)x && app.ply_next_pos_y == (short)y)
		{
			if (app.ply_next_pos_disp_x != -1)
			{
				Pnt.Point2D point2D;
				point2D = GSYS.next_map_posi_ctrl((int)app.gchr_x[(int)app.plyIdx], (int)app.gchr_y[(int)app.plyIdx]);
				if (point2D.x != -1)
				{
					x = point2D.x;
					y = point2D.y;
				}
			}
			talk_id = -2;
		}
		app.ply_next_pos_x = (short)x;
		app.ply_next_pos_y = (short)y;
		if (talk_id != -2)
		{
			app.ply_next_pos_disp_x = (short)x;
			app.ply_next_pos_disp_y = (short)y;
			app.ply_next_talk_id = (short)talk_id;
		}
	}
	
	/// <summary>
	/// Resets the same state as the -3 branch of ply_next_pos_set, and also ply_next_talk_id and
	/// ply_next_pos_key. last_touch_pos is left untouched.
	/// </summary>
	private void ply_next_pos_init(GameLib app)
	{
		if (app.sys_save[KEY_DIR_16] == 1)
		{
			ply_next_pos_init2(app);
			return;
		}
		app.ply_next_pos_x = -1;
		app.ply_next_pos_y = -1;
		app.ply_next_pos_start_x = -1;
		app.ply_next_pos_start_y = -1;
		app.ply_next_key_dir = -1;
		app.ply_next_pos_old_x = -1;
		app.ply_next_pos_old_y = -1;
		app.ply_next_pos_disp_x = -1;
		app.ply_next_pos_disp_y = -1;
		app.ply_next_talk_id = -1;
		app.ply_next_pos_key = 0L;
		app.ply_next_hosei_x = -1;
		app.ply_next_hosei_y = -1;
		GSYS.route_ctrl_init(0);
	}
}
