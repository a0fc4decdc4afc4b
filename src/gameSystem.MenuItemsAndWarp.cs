public partial class gameSystem {
	/// <summary>
	/// Per-frame input handler for the item menu, in two levels. While selSys is 0 the player picks
	/// one of four groups. Otherwise the player browses that group's item list, eight items to a
	/// page. Nothing runs while mnuFlg bit 0x80 or item_chg_flg is set, and bit 0x80 is the bit
	/// this method sets when it opens a use submenu.
	/// </summary>
	private void menu_item_ctrl(gameSystem.GameLib app) {
		int local2;
		int local3;
		int local4;
		int local6 = 0;
		int local7 = 0;
		if ((app.mnuFlg & 0x80) == 0 && app.item_chg_flg == 0) {
			if (app.selSys == 0) {
				// A direct key in mask 126976, pressed while no joyCnt bit in 1225 is held, jumps
				// to that group and sets local7, so the group opens at once as if select had been
				// pressed.
				if ((app.joyCnt & 1225) == 0 && (app.joyTrg & 126976) != 0) {
					app.selGrp = get_sc_key_idx(app.joyTrg & 126976);
					local7 = 1;
				}
				if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || local7 != 0) {
					// Groups whose enable entry is nonzero are refused silently. menu_item_ret
					// sets the entry to 1 for every group whose rebuilt list is empty.
					if (app.sel_window_enable_tbl[app.selGrp] == 0) {
						snd_req_sub(app, KEY_DIR_4, 1);
						app.selSys = 1;
						app.itemIdx = 0;
						app.itemIdxSta = 0;
						// item_list_make fills have_item_list and have_item_list_max for the
						// chosen group, and everything in the list branch reads these.
						item_list_make(app, item_grp_tbl[app.selGrp]);
						if (japan) {
							app.menu_title = item_grp_str_tbl[app.selGrp];
						}
						else {
							app.menu_title = e_item_grp_str_tbl[app.selGrp];
						}
					}
				}
				else {
					app.selGrp = sel_ctrl(app);
				}
			}
			else {
				// local8 is the first index of the last page, used as the flick bound. With 20
				// items it is 16. With exactly 16 it becomes 8, because a full last page starts
				// there. With no items it becomes -8.
				int local8 = (app.have_item_list_max / 8) * 8;
				if (local8 == app.have_item_list_max) {
					local8 = local8 - 8;
				}
				local4 = menu_flick_chk(app, app.itemIdxSta, local8);
				if (local4 == 0) {
					// The bit for the item under the cursor is set through byte_bit_set only when
					// byte_bit_get reports it clear, so it is written once.
					if (byte_bit_get(app, app.scr_flg, 1152, 58, app.have_item_list[app.itemIdx]) == 0) {
						byte_bit_set(app, app.scr_flg, 1152, 58, app.have_item_list[app.itemIdx], 1);
					}
					if ((app.joyCnt & 1225) == 0 && (app.joyTrg & 1044480) != 0) {
						// The key index is offset by itemIdxSta so that a key picks a slot on the
						// current page. For example, itemIdxSta 8 and key index 3 give item 11. A
						// slot past the list end is ignored, and the slot already under the cursor
						// sets local6 to confirm it.
						local2 = get_sc_key_idx(app.joyTrg & 1044480) + app.itemIdxSta;
						if (app.itemIdx != local2 && local2 < app.have_item_list_max) {
							snd_req_sub(app, KEY_DIR_3, 1);
							app.itemIdx = local2;
						}
						else if (app.itemIdx == local2) {
							local6 = 1;
						}
					}
					if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || local6 != 0) {
						// Only group 0 with a non-empty list can use items; other groups just
						// browse.
						if (app.have_item_list_max > 0 && app.selGrp == 0) {
							app.joy_wait = 3;
							if (app.battle_flg) {
								// In battle the item is refused when its type is KEY_DIR_13 and
								// living_chr_get equals btl_ply_max. It is also refused when its
								// effect has a bit of 0x10800 while scr_hensu[317] is 84, 85, 999
								// or 61, or scr_flg[142] is set.
								if (item_dat_tbl[(int) app.have_item_list[app.itemIdx]][2] != KEY_DIR_13 || living_chr_get(app, 0) != app.btl_ply_max) {
									if ((item_effect_no_tbl[(int) app.have_item_list[app.itemIdx]][2] & 0x10800) == 0 || app.scr_hensu[317] != 84 && app.scr_hensu[317] != 85 && app.scr_hensu[317] != 999 && app.scr_hensu[317] != 61 && app.scr_flg[142] == 0) {
										// The current battle phase is saved and pushed onto
										// ret_btl_pha at the end. KEY_DIR_15 items go to phase 7
										// with skillIdxSta taken from effect column 4; all other
										// items go to phase 6.
										local3 = app.btl_pha;
										app.btl_pha = 6;
										app.btl_com_dat = 3;
										app.tag_set_flg = false;
										app.not_flip_cnt = 1;
										if (item_dat_tbl[(int) app.have_item_list[app.itemIdx]][2] == KEY_DIR_15) {
											app.area_check = 0;
											app.btl_pha = 7;
											app.skillIdxSta = item_effect_no_tbl[(int) app.have_item_list[app.itemIdx]][4];
											fast_tag_set_sub(app, 1, 0, item_effect_no_tbl[(int) app.have_item_list[app.itemIdx]][1]);
										}
										else {
											fast_tag_set_sub(app, 0, 0, item_effect_no_tbl[(int) app.have_item_list[app.itemIdx]][1]);
											btl_alpha_pos_reset(app);
										}
										snd_req_sub(app, KEY_DIR_4, 1);
										app.ret_btl_pha[app.ret_btl_pha_idx++] =  local3;
									}
								}
							}
							else {
								// Outside battle, an item's flag is scr_flg[660 + id] for ids
								// below 232, else scr_flg[600 + id - 232]. For example, id 5 uses
								// 665 and id 240 uses 608. Use also needs bit KEY_DIR_4 in
								// item_dat_tbl column 0.
								local2 = 660;
								local3 = app.have_item_list[app.itemIdx];
								if (app.have_item_list[app.itemIdx] >= 232) {
									local2 = 600;
									local3 = app.have_item_list[app.itemIdx] - 232;
								}
								if (app.scr_flg[local2 + local3] != 0 && (item_dat_tbl[(int) app.have_item_list[app.itemIdx]][0] & KEY_DIR_4) != 0) {
									snd_req_sub(app, KEY_DIR_4, 1);
									app.sftKeyChg2 = 0;
									// Types KEY_DIR_24, 26, 27 and 6 to 8 open a two-entry choice
									// in mode 2. KEY_DIR_29 opens the warp map, and every other
									// type opens a character picker in mode 1. Setting mnuFlg bit
									// 128 makes the outer test skip this method while a submenu is
									// open.
									if (item_dat_tbl[(int) app.have_item_list[app.itemIdx]][2] == KEY_DIR_24 || item_dat_tbl[(int) app.have_item_list[app.itemIdx]][2] == KEY_DIR_26 || item_dat_tbl[(int) app.have_item_list[app.itemIdx]][2] == KEY_DIR_27 || item_dat_tbl[(int) app.have_item_list[app.itemIdx]][2] >= 6 && item_dat_tbl[(int) app.have_item_list[app.itemIdx]][2] <= 8) {
										app.item_use_mode = 2;
										app.selUse = 0;
										sel_ctrl_init(app, 1, app.selUse, 2);
										app.mnuFlg |= 128;
									}
									else if (item_dat_tbl[(int) app.have_item_list[app.itemIdx]][2] == KEY_DIR_29) {
										// Warping needs both scr_hensu[SYS_KEY_BUTTON_ON] and
										// scr_hensu[299] to be zero; otherwise a dialog says the
										// item cannot be used.
										if (app.scr_hensu[SYS_KEY_BUTTON_ON] == 0 && app.scr_hensu[299] == 0) {
											// Bit 1048576 makes menu_item_draw also draw the world
											// map and effects, and menu_item_warp_ret clears it.
											app.mnuFlg |= 1048576;
											menu_item_warp_init(app, new gameSystem.Delegate(this.menu_item_draw));
											app.item_use_mode = 1;
										}
										else {
											app.sftKeyChg = 0;
											app.dialogFlg = 2;
											if (japan) {
												dialog(app, "使用出来ませんでした｡");
											}
											else {
												dialog(app, "Cannot use!");
											}
										}
									}
									else {
										app.item_use_mode = 1;
										app.selUse = 0;
										// With two or fewer players the picker gets player_max + 1
										// entries, the same sizing that menu_stat_init uses.
										if (app.player_max <= 2) {
											sel_ctrl_init(app, 1, app.selUse, app.player_max + 1);
										}
										else {
											sel_ctrl_init(app, 1, app.selUse, app.player_max);
										}
										app.mnuFlg |= 128;
									}
									// The chosen id is kept in use_item_num, which the warp
									// handler passes to item_chk in mode 1.
									app.use_item_num = app.have_item_list[app.itemIdx];
									app.use_item_wait_cnt = 0;
									app.last_cur_col = app.cur_col;
									app.max_use_mode = 0;
								}
							}
						}
					}
					else {
						item_csr_ctrl3(app, 4, app.have_item_list_max, 2);
					}
				}
				// A flick may move itemIdxSta by a page, so the cursor moves by the same amount to
				// stay in its slot and is clamped to the last item. For example, itemIdx 3 with
				// itemIdxSta going from 0 to 8 gives 11, or 9 if there are only 10 items.
				local2 = app.itemIdxSta;
				local4 = menu_flick_ctrl(app, ref app.itemIdxSta, 8);
				if (local4 != 0) {
					app.itemIdx = app.itemIdx + app.itemIdxSta - local2;
					if (app.itemIdx >= app.have_item_list_max) {
						app.itemIdx = app.have_item_list_max - 1;
					}
				}
			}
		}
	}

	/// <summary>
	/// Draw counterpart of menu_item_ctrl: the four-entry group window at the group level,
	/// otherwise the title, page indicator, list window, description and, during a warp, the world
	/// map.
	/// </summary>
	private void menu_item_draw(gameSystem.GameLib app) {
		int local1;
		int local2;
		if (app.selSys == 0) {
			if (japan) {
				sel_window_draw_sub(app, KEY_DIR_ANA_ALL, 205, menu_sel_str_tbl[2], menu_sel_ans_str_tbl[2], app.sel_window_enable_tbl, 4, app.selGrp, KEY_DIR_0, 0);
			}
			else {
				sel_window_draw_sub(app, KEY_DIR_ANA_ALL, 205, e_menu_sel_str_tbl[2], e_menu_sel_ans_str_tbl[2], app.sel_window_enable_tbl, 4, app.selGrp, KEY_DIR_0, 0);
			}
		}
		else {
			menu_title_draw(app, 333, 7);
			// The page count rounds up, so 17 items give (17 + 7) / 8 = 3 pages; the current page
			// is itemIdxSta / 8.
			page_window_draw(app, 480, 75, KEY_DIR_26, KEY_DIR_ANA_ALL, (app.have_item_list_max + 8 - 1) / 8, app.itemIdxSta / 8, app.menu_pos_add_x, 960);
			window_draw(app, KEY_DIR_12, 440, 916, 100, USER_KEY_BUTTON_MAX, 11, 100);
			drag_area_set(0, 0, 108, 960, 320, 0, 0, 0, 0, 0, 0, 0, 0);
			// local1 is the item whose description is shown, and -1 shows none. Outside group 1 it
			// needs the same 660/600 flag as in menu_item_ctrl, while group 1 accepts ids from
			// KEY_DIR_ANA_ALL below 130. While bit 128 is set it shows use_item_num instead.
			local1 = -1;
			if ((app.mnuFlg & 134217728) == 0) {
				if (app.have_item_list_max > 0) {
					if (app.selGrp != 1 && (app.have_item_list[app.itemIdx] < 232 && app.scr_flg[660 + app.have_item_list[app.itemIdx]] != 0 || app.have_item_list[app.itemIdx] >= 232 && app.scr_flg[600 + app.have_item_list[app.itemIdx] - 232] != 0) || app.selGrp == 1 && app.have_item_list[app.itemIdx] >= KEY_DIR_ANA_ALL && app.have_item_list[app.itemIdx] < 130) {
						if ((app.mnuFlg & 128) == 0) {
							local1 = app.have_item_list[app.itemIdx];
						}
						else {
							local1 = app.use_item_num;
						}
					}
				}
				else if (app.use_item_num > 0) {
					local1 = app.use_item_num;
				}
			}
			else if (app.have_item_list_max > 0) {
				local1 = app.have_item_list[app.itemIdx];
			}
			// Descriptions are drawn only for ids below 272 and only while menu_pos_spd_x is zero.
			if (local1 >= 0 && local1 < 272 && app.menu_pos_spd_x == 0) {
				__setColor(app, 16777215);
				setShadowColor(app, 0);
				for (local2 = 0; local2 < 2; ++local2) {
					if (japan) {
						// Each item has two description lines at id * 2 + line, so id 10 uses
						// entries 20 and 21.
						drawString_sub(app, item_setumei_tbl[(local1 << 1) + local2], 480, 448 + local2 * KEY_DIR_18, 9);
					}
					else {
						drawString_sub(app, e_item_setumei_tbl[(local1 << 1) + local2], 480, 448 + local2 * KEY_DIR_18, 9);
					}
				}
				// Items with either low bit of column 0 get a bonus line. Ids below 130 read
				// wep_str_tbl offset by KEY_DIR_ANA_ALL, ids 130 to 189 read amr_def_tbl offset by
				// 130, and other ids get no bonus line.
				if ((item_dat_tbl[local1][0] & 3) != 0) {
					if (local1 < 130) {
						drawString_sub(app, "ATK+" + get_str_large_num(app, wep_str_tbl[local1 - KEY_DIR_ANA_ALL], 1), 480, 508, 9);
					}
					else if (local1 < 190) {
						drawString_sub(app, "DEF+" + get_str_large_num(app, amr_def_tbl[local1 - 130], 1), 480, 508, 9);
					}
				}
			}
			// local1 is reused as the list mode: 2 while a use submenu is open, else 0.
			local1 = 0;
			if ((app.mnuFlg & 128) != 0) {
				local1 = 2;
			}
			if (japan) {
				item_list_draw2(app, 65, 108, 400, 70, 420, 80, app.have_item_list, item_nam_tbl, app.itemIdxSta, 8, app.have_item_list_max, 2, app.itemIdx, local1, 0, 0, KEY_DIR_0);
			}
			else {
				item_list_draw2(app, 65, 108, 400, 70, 420, 80, app.have_item_list, e_item_nam_tbl, app.itemIdxSta, 8, app.have_item_list_max, 2, app.itemIdx, local1, 0, 0, KEY_DIR_0);
			}
			if ((app.mnuFlg & 1048576) != 0) {
				world_map_show(app);
				if (app.efe_draw_flg != 0) {
					efe_draw(app);
				}
			}
		}
	}

	/// <summary>
	/// Back handler for the item menu. If bit 134217728 is set, it only clears that bit and resets
	/// use_item_num. At the group level it closes the menu and requests a resource unload. From the
	/// list it returns to group select and rebuilds every group's list to refresh the enable table,
	/// which leaves have_item_list holding group 3's items.
	/// </summary>
	private void menu_item_ret(gameSystem.GameLib app) {
		if ((app.mnuFlg & 134217728) == 0) {
			if (app.selSys == 0) {
				app.sftKeyChg2 = 0;
				if (japan) {
					app.menu_title = "MENU";
				}
				else {
					app.menu_title = "Menu";
				}
				chk_fld_menu_enable(app, app.shop_item_list);
				GSYS.res_unload_req_flg = 1;
				kill_menu();
			}
			else {
				app.selSys = 0;
				sel_ctrl_init(app, 1, app.selGrp, 4);
				int local2;
				for (local2 = 0; local2 < 4; ++local2) {
					app.sel_window_enable_tbl[local2] = 0;
					item_list_make(app, item_grp_tbl[local2]);
					if (app.have_item_list_max == 0) {
						app.sel_window_enable_tbl[local2] = 1;
					}
				}
			}
		}
		else {
			app.mnuFlg = app.mnuFlg & -134217729;
			app.use_item_num = -1;
		}
	}

	/// <summary>
	/// Builds the warp destination list in shop_item_list, with its count in mnuMax. It then pushes
	/// the warp handlers with the given draw delegate, so the caller's screen keeps drawing under
	/// the map. genCnt 3 makes menu_item_warp_ctrl ignore its first three frames.
	/// </summary>
	private void menu_item_warp_init(gameSystem.GameLib app, gameSystem.Delegate func_draw) {
		world_map_show_init(app);
		app.genCnt = 3;
		app.genFlg = 0;
		app.selOpt = 0;
		app.not_flip_cnt = 1;
		if (japan) {
			app.menu_title = item_nam_tbl[(int) app.have_item_list[app.itemIdx]];
		}
		else {
			app.menu_title = e_item_nam_tbl[(int) app.have_item_list[app.itemIdx]];
		}
		app.mnuMax = 0;
		int local2;
		int local3;
		// Each map_bit_tbl row has two bit indices, and negative ones are skipped. The row is
		// added once, on its first index whose bit is set, and the break keeps it from being added
		// twice.
		for (local2 = 0; local2 < map_bit_tbl.Length; ++local2) {
			for (local3 = 0; local3 < 2; local3++) {
				if (map_bit_tbl[local2][local3] >= 0 && sint_bit_get(app, app.scr_hensu, 312, 3, map_bit_tbl[local2][local3] + 1) != 0) {
					short[] local10 = app.shop_item_list;
					short local11 = app.mnuMax;
					short local12 = (short) (local11 + 1);
					app.mnuMax = local12;
					local10[local11] = (short) local2;
					break;
				}
			}
		}
		sel_ctrl_init(app, 1, app.selOpt, app.mnuMax);
		add_menu(new gameSystem.Delegate(this.menu_item_warp_ctrl), func_draw, new gameSystem.Delegate(this.menu_item_warp_ret));
	}

	/// <summary>
	/// Runs two stages chosen by genFlg: 0 picks a destination in selOpt, and 1 asks a two-way
	/// question in selAsk. Confirming answer 0 starts effect 14 and clears sftKeyChg, and the warp
	/// itself happens once that effect reports completion; any other answer returns to stage 0.
	/// </summary>
	private void menu_item_warp_ctrl(gameSystem.GameLib app) {
		int local1;
		int local2 = 0;
		if (app.genCnt == 0) {
			if (app.efe_draw_flg == 0) {
				if ((app.joyCnt & 1225) == 0) {
					if (app.genFlg == 0) {
						if ((app.joyTrg & 1099511623680) != 0) {
							local1 = get_sc_key_idx(app.joyTrg & 1099511623680);
							if (app.selOpt != local1) {
								app.selOpt = local1;
								sel_ctrl_init(app, 1, app.selOpt, app.mnuMax);
								// In touch mode, tapping a different entry confirms it at once;
								// with keys it only moves the cursor and plays a sound.
								if (this.touch_mode == 0) {
									snd_req_sub(app, KEY_DIR_3, 1);
								}
								else {
									local2 = 1;
								}
							}
							else {
								local2 = 1;
							}
						}
					}
					else if ((app.joyTrg & 12288) != 0) {
						local1 = get_sc_key_idx(app.joyTrg & 12288);
						if (local1 != app.selAsk) {
							app.selAsk = local1;
							sel_ctrl_init(app, 1, app.selAsk, 2);
							if (this.touch_mode == 0) {
								snd_req_sub(app, KEY_DIR_3, 1);
							}
							else {
								local2 = 1;
							}
						}
						else {
							local2 = 1;
						}
					}
				}
				if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || local2 != 0) {
					snd_req_sub(app, KEY_DIR_4, 1);
					if (app.genFlg == 0) {
						app.genFlg = 1;
						app.selAsk = 0;
						sel_ctrl_init(app, 1, app.selAsk, 2);
					}
					else {
						app.genFlg = 0;
						if (app.selAsk == 0) {
							efe_set(app, 14, 10, 0, 0, 0);
							app.sftKeyChg = 0;
						}
						else {
							sel_ctrl_init(app, 1, app.selOpt, app.mnuMax);
						}
					}
				}
				else if (local2 == 0) {
					if (app.genFlg == 0) {
						app.selOpt = sel_ctrl(app);
					}
					else {
						app.selAsk = sel_ctrl(app);
					}
				}
			}
			else {
				// While the effect plays, disp_efe_ctrl advances it. Once efe_draw_flg gains bit
				// 128, the flag is cleared and the warp below runs once.
				disp_efe_ctrl(app);
				if ((app.efe_draw_flg & 128) != 0) {
					app.efe_draw_flg = 0;
					// In mode 1 the item goes to item_chk. Otherwise use_item_num is treated as a
					// skill index, and the ace_shouhi_sp_get amount is subtracted from
					// scr_hensu[410 + use_item_chr].
					if (app.item_use_mode == 1) {
						item_chk(app, app.use_item_num, 0);
					}
					else {
						local1 = ace_shouhi_sp_get(app, btl_narabi_idx_get(app, app.use_item_chr), skill_data_tbl[(int) app.use_item_num][0], app.use_item_num);
						Update_Counter(app, 1101, 1);
						app.scr_hensu[410 + app.use_item_chr] = (short) (app.scr_hensu[410 + app.use_item_chr] - local1);
					}
					// All menus close before the warp state is set. Destination coordinates are
					// table values times 60, so (4, 7) becomes (240, 420).
					kill_menu_ret_all(app);
					app.gamPha = 11;
					app.worpPosX = map_jump_pos_tbl[(int) app.shop_item_list[app.selOpt]][0] * 60;
					app.worpPosY = map_jump_pos_tbl[(int) app.shop_item_list[app.selOpt]][1] * 60;
					app.worpMuki = 3;
					app.scr_hensu[260] = 0;
					app.worpMap = 0;
					app.worpFlg = 2;
					app.scr_hensu[6] = 6;
					efe_set(app, KEY_DIR_1, 10, 0, 0, 0);
					app.map_effect_mode = 2;
					// If either flag test passes, gchr slot 1, the player and scr_hensu[253..254]
					// are moved together. They use ship_jump_pos_tbl row 3 when
					// scr_hensu[KEY_DIR_10] is at most 100, else the destination's row.
					if (app.scr_flg[KEY_SENSOR_INIT] != 0 || app.scr_flg[KEY_DIR_25] == 1) {
						app.scr_flg[KEY_DIR_27] = 3;
						app.scr_flg[KEY_SENSOR_INIT] = 1;
						if (app.scr_hensu[KEY_DIR_10] <= 100) {
							app.scr_hensu[253] = app.gchr_x[1] = app.gchr_x[app.plyIdx] = (short) (ship_jump_pos_tbl[3][0] * 60);
							app.scr_hensu[254] = app.gchr_y[1] = app.gchr_y[app.plyIdx] = (short) (ship_jump_pos_tbl[3][1] * 60);
						}
						else {
							app.scr_hensu[253] = app.gchr_x[1] = app.gchr_x[app.plyIdx] = (short) (ship_jump_pos_tbl[(int) app.shop_item_list[app.selOpt]][0] * 60);
							app.scr_hensu[254] = app.gchr_y[1] = app.gchr_y[app.plyIdx] = (short) (ship_jump_pos_tbl[(int) app.shop_item_list[app.selOpt]][1] * 60);
						}
					}
					// gchr slot 2, the player and scr_hensu[93..94] are likewise moved from
					// air_ship_jump_pos_tbl, with both air_ship offsets zeroed first.
					if (app.scr_flg[58] != 0 || app.scr_flg[KEY_DIR_25] == 2 || app.scr_flg[KEY_DIR_25] == 3 || app.scr_flg[KEY_DIR_25] == 4) {
						app.air_ship_addy = 0;
						app.air_ship_ofy = 0;
						app.scr_flg[KEY_DIR_28] = 3;
						app.scr_flg[58] = 1;
						app.scr_hensu[93] = app.gchr_x[2] = app.gchr_x[app.plyIdx] = (short) (air_ship_jump_pos_tbl[(int) app.shop_item_list[app.selOpt]][0] * 60);
						app.scr_hensu[94] = app.gchr_y[2] = app.gchr_y[app.plyIdx] = (short) (air_ship_jump_pos_tbl[(int) app.shop_item_list[app.selOpt]][1] * 60);
					}
					app.scr_flg[KEY_DIR_25] = 0;
					app.scr_flg[65] = 0;
					shared_data.key_spr_not_draw = 0;
				}
			}
		}
		else {
			app.genCnt--;
		}
	}

	/// <summary>
	/// Back is refused while an effect plays, which only sets menu_ret_snd_cancel_flg. From the
	/// question stage it returns to destination select; otherwise it deletes images 1 and 2, clears
	/// the map bit, resets the use fields to -1 and closes the map.
	/// </summary>
	private void menu_item_warp_ret(gameSystem.GameLib app) {
		if (app.efe_draw_flg == 0) {
			if (app.genFlg == 0) {
				image_delete(app, 1);
				image_delete(app, 2);
				app.mnuFlg = app.mnuFlg & -1048577;
				app.use_item_num = -1;
				app.item_use_mode = -1;
				app.use_item_chr = -1;
				if (japan) {
					app.menu_title = "アイテム";
				}
				else {
					app.menu_title = "Item";
				}
				kill_menu();
			}
			else {
				app.genFlg = 0;
				sel_ctrl_init(app, 1, app.selOpt, app.mnuMax);
			}
		}
		else {
			menu_ret_snd_cancel_flg = 1;
		}
	}

	/// <summary>
	/// Called twice. The first call, with show_chr_sel 0, opens a character picker with every entry
	/// enabled. The next call opens the status screen for show_chr, which is decremented with two
	/// or fewer players to match the picker's extra entry.
	/// </summary>
	private void menu_stat_init(gameSystem.GameLib app) {
		int local3;
		if (app.show_chr_sel == 0) {
			app.sftKeyChg = 3;
			app.sftKeyChg2 = 0;
			app.show_chr_sel = 1;
			app.mnuFlg = app.mnuFlg & -17;
			if (app.player_max <= 2) {
				sel_ctrl_sub_init(app, 1, app.show_chr, app.player_max + 1, 1, 1);
				local3 = app.player_max + 1;
			}
			else {
				sel_ctrl_sub_init(app, 1, app.show_chr, app.player_max, 1, 1);
				local3 = app.player_max;
			}
			int local4;
			for (local4 = 0; local4 < local3; ++local4) {
				app.sel_window_enable_tbl[local4] = 0;
			}
		}
		else {
			if (app.player_max <= 2) {
				app.show_chr--;
			}
			int local5 = app.scr_hensu[269 + app.show_chr];
			app.selGrp = 0;
			app.selSys = 0;
			app.selOpt = 0;
			// A character passing all_zoku_max_chk gets selOpt 1 and five entries instead of four.
			if (all_zoku_max_chk(app, local5) != 0) {
				app.selOpt = 1;
				sel_ctrl_init(app, 0, app.selSys, 5);
			}
			else {
				sel_ctrl_init(app, 0, app.selSys, 4);
			}
			app.sub_cock_draw_cancel_flg = 1;
			menu_stat_img_set(app, local5);
			if (japan) {
				app.menu_title = "ステータス";
			}
			else {
				app.menu_title = "Status";
			}
			add_menu(new gameSystem.Delegate(this.menu_stat_ctrl), new gameSystem.Delegate(this.menu_stat_draw), new gameSystem.Delegate(this.menu_stat_ret));
		}
	}

	/// <summary>
	/// Does nothing while scr_hensu[305] is 1. selGrp is the page from 0 to 2, changed by flick or
	/// keys, and only page 2 has a category cursor in selSys.
	/// </summary>
	private void menu_stat_ctrl(gameSystem.GameLib app) {
		int local2;
		int local4;
		int local7 = 0;
		int local8 = 0;
		// local10 maps each category entry to a bit offset.
		int[] local10 = new int[] {0, KEY_DIR_4, KEY_DIR_20, KEY_DIR_SHARP, USER_KEY_BUTTON_MAX};
		if (app.scr_hensu[305] != 1) {
			local4 = menu_flick_chk(app, app.selGrp, 2);
			if (local4 == 0) {
				if (app.selGrp == 2) {
					if ((app.joyCnt & 1225) == 0 && (app.joyTrg & 126976) != 0) {
						local2 = get_sc_key_idx(app.joyTrg & 126976);
						if (local2 != app.selSys) {
							app.selSys = local2;
							if (app.selOpt != 0) {
								sel_ctrl_init(app, 0, app.selSys, 5);
							}
							else {
								sel_ctrl_init(app, 0, app.selSys, 4);
							}
							snd_req_sub(app, KEY_DIR_3, 1);
						}
						else {
							local7 = 1;
						}
					}
					if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || local7 == 1) {
						// A category opens only when bit local10[selSys] + 1 is set in the block
						// starting at 602 + character id * KEY_DIR_3; otherwise confirming does
						// nothing.
						if (sint_bit_get(app, app.scr_hensu, 602 + app.scr_hensu[269 + app.show_chr] * KEY_DIR_3, KEY_DIR_3, local10[app.selSys] + 1) != 0) {
							snd_req_sub(app, KEY_DIR_4, 1);
							menu_stat_skill_init(app);
							local8 = 1;
						}
					}
					else {
						local2 = app.selSys;
						app.selSys = sel_ctrl(app);
						if (local2 != app.selSys) {
							local8 = 1;
						}
					}
				}
				// Page keys are skipped on page 2 when this frame opened skills or moved the
				// cursor. The joyCnt bit 128 test fires while held, but bit 64 is tested on
				// joyTrg.
				if (app.selGrp < 2 || local8 == 0) {
					if (app.selGrp > 0 && (app.joyCnt & 128) != 0) {
						snd_req_sub(app, KEY_DIR_3, 1);
						app.menu_pos_add_x = 0;
						app.menu_pos_spd_x = 1;
					}
					else if (app.selGrp < 2 && (app.joyTrg & 64) != 0) {
						snd_req_sub(app, KEY_DIR_3, 1);
						app.menu_pos_add_x = 0;
						app.menu_pos_spd_x = -1;
					}
				}
			}
			// menu_flick_ctrl runs every frame and updates selGrp through ref, including when a
			// key started the slide.
			local4 = menu_flick_ctrl(app, ref app.selGrp, 1);
		}
	}
}
