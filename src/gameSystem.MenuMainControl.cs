public partial class gameSystem
{
	/// <summary>
	/// Handles one step of menu input and state. The order of the checks sets the priority. A
	/// running open/close timer (menu_act_time) comes first. Next comes item target selection
	/// (mnuFlg bit 7), then skill target selection (bit 13), then an open submenu (KEY_DIR_4 bit,
	/// driven through menu_exec). The top-level menu, the character picker and the yes/no prompt
	/// come last. Whatever branch runs, the method ends by OR-ing mnuFlg into cptDrw, so the menu
	/// state always feeds the redraw flags.
	/// </summary>
	private void  menu_ctrl(gameSystem.GameLib app)
	{
		// menu
		int iy;
		int ix;
		int ic;
		int id;
		int i;
		int j;
		int l = 0;
		// The soft-key label is only managed when mnuFlg bit 20 is clear and kakin_shop_flg is 0
		// or 2. It is forced to 0 while entry 5 has an effect drawing or while the menu is still
		// sliding horizontally.
		if ((app.mnuFlg & (1 << 20)) == 0)
		{
			if (app.kakin_shop_flg == 0 || app.kakin_shop_flg == 2)
			{
				app.sftKeyChg = 3;
				if ((app.selMnu == 5 && app.efe_draw_flg != 0) || app.menu_pos_spd_x != 0)
				{
					app.sftKeyChg = 0;
				}
			}
		}
		// menu_stat_img_set_flg packs a countdown in the bits from 4 up and an image selector in
		// the low bits, each masked with KEY_DIR_3. Each call decrements the countdown and stores
		// the flag back. The image loads on the call where the countdown reaches 0. For example, a
		// stored countdown of 2 loads on the second call.
		if (menu_stat_img_set_flg != 0)
		{
			iy = (menu_stat_img_set_flg >> 4) & KEY_DIR_3;
			ix = (menu_stat_img_set_flg >> 0) & KEY_DIR_3;
			iy--;
			if (iy == 0)
			{
				if (ix == 0)
				{
					// Selectors 0 to 3 each load their own pattern from "set1" with their own
					// offset and slot. Any other selector loads nothing, but the flag is still
					// cleared below.
					image_ptn_set_name_png(app, "set1", 4, bup00_ptn, 587, 0, KEY_ALL_WORK_IDX);
				}
				else if (ix == 1)
				{
					image_ptn_set_name_png(app, "set1", 4, bup01_ptn, 617, 1, KEY_ALL_WORK_IDX);
				}
				else if (ix == 2)
				{
					image_ptn_set_name_png(app, "set1", 4, bup02_ptn, 647, 2, KEY_ALL_WORK_IDX);
				}
				else if (ix == 3)
				{
					image_ptn_set_name_png(app, "set1", 4, bup03_ptn, 677, 3, KEY_ALL_WORK_IDX);
				}
				menu_stat_img_set_flg = 0;
			}
			else
			{
				menu_stat_img_set_flg = (sbyte) (((iy & KEY_DIR_3) << 4) | (ix & KEY_DIR_3));
			}
		}
		// A nonzero menu_act_time is the open/close timer, and soft keys are hidden while it runs.
		// Negative values only climb back to zero. Positive values count down, and the full
		// teardown runs on the call where the count reaches zero.
		if (app.menu_act_time != 0)
		{
			app.sftKeyChg = 0;
			if (app.menu_act_time < 0)
			{
				app.menu_act_time++;
			}
			else if (app.menu_act_time > 0)
			{
				app.menu_act_time--;
				if (app.menu_act_time == 0)
				{
					// Tears the menu down. The map is redrawn, all menu flags are cleared and
					// trigger bit 8 is consumed, so the same press is not seen again after the
					// menu closes.
					app.map_rewrite_flg = 1;
					app.mnuFlg = 0;
					shared_data.key_spr_not_draw = 0;
					app.cptDrw &= ~(1 << 5);
					app.scr_hensu[7] = 0;
					app.joyTrg &= ~(1L << 8);
					app.sftKeyChg = 2;
					// Phase KEY_DIR_1 takes the non-battle path. It sets a wait of 5 before the
					// player's next position, and it keeps sftKeyChg2 at 5 only when scr_flg[138]
					// is set.
					if (app.gamPha == KEY_DIR_1)
					{
						kill_menu_ret_all(app);
						app.sftKeyChg2 = 0;
						if (app.scr_flg[138] != 0)
						{
							app.sftKeyChg2 = 5;
						}
						app.ply_next_pos_wait = 5;
					}
					else
					{
						// バトル中
						if ((app.btl_jump) != 0)
						{
							kill_menu_ret_all(app);
							app.btl_jump = 0;
							app.sftKeyChg = 0;
							app.sftKeyChg2 = 0;
							sel_ctrl_sub_init(app, 2, app.selBtlBk, 7, 2, 1);
							app.ply_stat_draw_flg = 1;
							app.sync_time = 80;
							app.ply_stat_draw_flg = 2;
							shared_data.key_spr_not_draw = 1;
							shared_data.sys_window_flg |= KEY_DIR_20;
							menu_bup_sub_img_del(app);
						}
					}
				}
			}
		}
		else if ((app.mnuFlg & (1 << 7)) != 0)
		{
			// item use
			if (app.use_item_wait_cnt != 0)
			{
				// The counter only runs down to KEY_DIR_3. From then on, any of trigger bits 8, 10
				// or 13 ends item use. Soft key 1 plays sound KEY_DIR_5 and the other keys play
				// KEY_DIR_4.
				if (app.use_item_wait_cnt > KEY_DIR_3)
				{
					app.use_item_wait_cnt--;
				}
				if (((app.use_item_wait_cnt <= KEY_DIR_3) && (app.joyTrg & ((1L << 8) | (1L << 10) | (1L << 13))) != 0))
				{
					if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
					{
						snd_req_sub(app, KEY_DIR_5, 1);
					}
					else
					{
						snd_req_sub(app, KEY_DIR_4, 1);
					}
					app.use_item_wait_cnt = 0;
					// A value of -1 in use_item_num and use_item_chr means no item and no
					// character are pending.
					app.use_item_num = -1;
					app.use_item_chr = -1;
					app.item_use_mode = 0;
					app.mnuFlg &= ~(1 << 7);
					efe_all_reset(0, 0);
					// If the item list is now empty, the cursor returns to the group list, and the
					// selector is rebuilt at selGrp with 5 entries.
					if (app.have_item_list_max <= 0)
					{
						app.selSys = 0;
						sel_ctrl_init(app, 1, app.selGrp, 5);
					}
					app.sub_cock_draw_cancel_flg = 0;
					app.sftKeyChg2 = 0;
				}
			}
			else
			{
				// l becomes 1 when a direct-pick key (trigger bits 12 to 17) is pressed without
				// bits 8 or 10. Such a pick counts as a confirm in the checks below.
				l = 0;
				if (((app.joyTrg & ((1L << 8) | (1L << 10))) == 0 && (app.joyTrg & ((1L << 12) | (1L << 13) | (1L << 14) | (1L << 15) | (1L << 16) | (1L << 17))) != 0))
				{
					// active
					iy = get_sc_key_idx(app.joyTrg & ((1L << 12) | (1L << 13) | (1L << 14) | (1L << 15) | (1L << 16) | (1L << 17)));
					// A new pick rebuilds the selector, except in mode 2. With two or fewer
					// players the selector has player_max + 1 entries, because slot 0 is not a
					// character: the use path requires selUse != 0 and subtracts 1 before indexing
					// the party.
					if (app.selUse != iy)
					{
						app.selUse = iy;
						if ((app.item_use_mode == 2))
						{
							l = 1;
						}
						else
						{
							if (app.player_max <= 2)
							{
								sel_ctrl_init(app, 1, app.selUse, app.player_max + 1);
							}
							else
							{
								sel_ctrl_init(app, 1, app.selUse, app.player_max);
							}
							l = 1;
						}
					}
					else
					{
						l = 1;
					}
				}
				// active
				if ((app.joyTrg & ((1L << 8) | (1L << 10))) != 0 || (l != 0))
				{
					// item select
					string sstr1, sstr2;
					// mjr marks effect kinds that keep the pause state after the last unit is
					// used. imx is how many units one confirm may consume.
					int mjr = 0;
					int mjx = 0;
					int imx = 1;
					int idm = 0;
					// Use runs on a confirm or a direct pick, and only in mode 1 with more than
					// two players, or with a nonzero slot in mode 2 or in a small party. Anything
					// else falls to the cancel branch.
					if (((app.joyTrg & _KEY_DIR_SELECT) != 0 || (l != 0)) && ((app.item_use_mode == 1 && app.player_max > 2) || (app.selUse != 0 && (app.item_use_mode == 2 || app.player_max <= 2))))
					{
						// use
						if (app.player_max <= 2)
						{
							// Shifts selUse to a zero-based party slot for the effect code. It is
							// shifted back before the branch ends, so the two steps must stay
							// paired or the cursor drifts by one.
							app.selUse--;
						}
						// all use set
						if (app.max_use_mode != 0)
						{
							mjx = 1;
							// In multi-use mode, the unit count comes from scr_flg[660 + item id].
							imx = app.scr_flg[660 + app.have_item_list[app.itemIdx]];
						}
						// flg starts at 1 and is cleared when an effect cannot apply. iko counts
						// targets changed in the current unit. maxko counts units that changed
						// something. mcnt records that a success sound played, and mkafu keeps the
						// heal sound to once per confirm.
						int flg = 1;
						int iko = 0;
						int maxko = 0;
						int mcnt = 0;
						int mkafu = 0;
						app.joy_wait = 3;
						// Column 0 of item_dat_tbl holds the flags tested here and in the consume
						// check further down. Column 2 holds the effect id.
						sbyte kofsta = (sbyte) item_dat_tbl[app.have_item_list[app.itemIdx]][0];
						// Mode 4 applies no effect at all. Its else branch keeps flg at 1 only
						// when the zero-based slot is 0, so only that case reaches the consume
						// step.
						if ((app.item_use_mode != 4))
						{
							//event nuke
							if ((kofsta & KEY_DIR_4) != 0)
							{
								int kofkid = item_dat_tbl[app.have_item_list[app.itemIdx]][2];
								int c;
								short s;
								int smax;
								int t = 100;
								int kdtb = 0;
								// scr_hensu[269 + slot] maps a party slot to a character id. A
								// negative id marks an empty slot.
								c = app.scr_hensu[269 + app.selUse];
								int kfflg;
								// 体力回復
								if ((kofkid <= 8))
								{
									short kmax = 1;
									mjr = 1;
									// Effect ids from 6 up to this branch's limit heal every party
									// slot. Lower ids heal only the chosen slot.
									if (kofkid >= 6)
									{
										// 全員回復
										kmax = app.player_max;
									}
									for (iy = 0; iy < imx; iy++)
									{
										// all use
										iko = 0;
										for (ix = 0; ix < kmax; ix++)
										{
											// all chr
											if ((kmax > 1))
											{
												i = ix;
											}
											else
											{
												i = app.selUse;
											}
											c = app.scr_hensu[269 + i];
											if ((c < 0))
											{
												continue;
											}
											// Current HP is a two-part value read with sint_get2
											// from scr_hensu[394 + c] and [1115 + c]. Only living
											// members below their maximum are healed, and the
											// result is clamped. Example: max 500 and HP 450 with
											// a heal of 100 gives 550, which is clamped to 500.
											int 最大HP = chr_para_get(app, c, 8);
											if ((sint_get2(app, app.scr_hensu, 394 + c, 1115 + c) < 最大HP))
											{
												if ((sint_get2(app, app.scr_hensu, 394 + c, 1115 + c) > 0))
												{
													s = item_heal_hp_add_tbl[kofkid - 1];
													sint_add2(app, app.scr_hensu, 394 + c, 1115 + c, s);
													if ((sint_get2(app, app.scr_hensu, 394 + c, 1115 + c) > 最大HP))
													{
														sint_set2(app, app.scr_hensu, 394 + c, 1115 + c, (int) (最大HP));
													}
													app.cptDrw |= (1 << 1);
													if ((mkafu == 0))
													{
														snd_req_sub(app, KEY_DIR_12, 1);
														mkafu = 1;
													}
													mcnt = 1;
													iko++;
												}
												else
												{
													// A dead or full member clears flg, but the other
													// members in an all-party heal are still processed
													// and counted in iko.
													flg = 0;
												}
											}
											else
											{
												flg = 0;
											}
										}
										// A unit that healed nobody stops the multi-use loop. This
										// keeps maxko equal to the number of units actually used.
										if ((iko != 0))
										{
											maxko++;
										}
										else if ((imx > 1))
										{
											break;
										}
									}
									if ((maxko == 0))
									{
										app.dialogFlg = 2;
										if (japan)
										{
											dialog(app, "すでに最大値なので使用できません！");
										}
										else
										{
											dialog(app, "Already at max!");
										}
									} // text
								} // 体力回復
								else if ((kofkid <= KEY_DIR_1))
								{
									mjr = 1;
									// The MP branch requires the chosen member to be alive. Its
									// maximum is the sum of three stat fields, and current MP sits
									// in scr_hensu[410 + c].
									if ((sint_get2(app, app.scr_hensu, 394 + c, 1115 + c) > 0))
									{
										for (iy = 0; iy < imx; iy++)
										{
											// all use
											iko = 0;
											int 最大MP = (short) (app.scr_hensu[418 + c] + app.scr_hensu[554 + c] + app.scr_hensu[730 + c]);
											if ((app.scr_hensu[410 + c] < 最大MP))
											{
												s = item_heal_mp_add_tbl[kofkid - 9];
												app.scr_hensu[410 + c] += s;
												if ((app.scr_hensu[410 + c] > 最大MP))
												{
													app.scr_hensu[410 + c] = (short) (最大MP);
												}
												app.cptDrw |= (1 << 1);
												if ((mkafu == 0))
												{
													snd_req_sub(app, KEY_DIR_12, 1);
													mkafu = 1;
												}
												mcnt = 1;
												iko++;
											}
											else
											{
												flg = 0;
											}
											if ((iko != 0))
											{
												maxko++;
											}
											else if ((imx > 1))
											{
												break;
											}
										}
										if ((maxko == 0))
										{
											app.dialogFlg = 2;
											if (japan)
											{
												dialog(app, "すでに最大値なので使用できません！");
											}
											else
											{
												dialog(app, "Already at max!");
											}
										} // text
									}
									else
									{
										flg = 0;
										app.dialogFlg = 2;
										if (japan)
										{
											dialog(app, "使用できません！");
										}
										else
										{
											dialog(app, "Cannot use!");
										}
									} // text
								}
								else if ((kofkid <= KEY_DIR_5))
								{
									mjr = 1;
									if ((sint_get2(app, app.scr_hensu, 394 + c, 1115 + c) > 0))
									{
										for (iy = 0; iy < imx; iy++)
										{
											// all use
											iko = 0;
											// flg starts at 2 and loses one for each of HP and MP
											// that is already full, so it stays nonzero if either
											// rose. Example: full HP and low MP leaves 1, which
											// counts as success.
											flg = 2;
											int 最大HP = chr_para_get(app, c, 8);
											if ((sint_get2(app, app.scr_hensu, 394 + c, 1115 + c) < 最大HP))
											{
												s = item_heal_hmp_add_tbl[0][kofkid - 14];
												sint_add2(app, app.scr_hensu, 394 + c, 1115 + c, s);
												if ((sint_get2(app, app.scr_hensu, 394 + c, 1115 + c) > 最大HP))
												{
													sint_set2(app, app.scr_hensu, 394 + c, 1115 + c, (int) (最大HP));
												}
											}
											else
											{
												flg--;
											}
											int 最大MP = (short) (app.scr_hensu[418 + c] + app.scr_hensu[554 + c] + app.scr_hensu[730 + c]);
											if ((app.scr_hensu[410 + c] < 最大MP))
											{
												s = item_heal_hmp_add_tbl[1][kofkid - 14];
												app.scr_hensu[410 + c] += s;
												if ((app.scr_hensu[410 + c] > 最大MP))
												{
													app.scr_hensu[410 + c] = (short) (最大MP);
												}
											}
											else
											{
												flg--;
											}
											if ((flg != 0))
											{
												flg = 1;
												app.cptDrw |= (1 << 1);
												if ((mkafu == 0))
												{
													snd_req_sub(app, KEY_DIR_12, 1);
													mkafu = 1;
												}
												mcnt = 1;
												iko++;
											}
											if ((iko != 0))
											{
												maxko++;
											}
											else if ((imx > 1))
											{
												break;
											}
										}
										if ((maxko == 0))
										{
											app.dialogFlg = 2;
											if (japan)
											{
												dialog(app, "すでに最大値なので使用できません！");
											}
											else
											{
												dialog(app, "Already at max!");
											}
										} // text
									}
									else
									{
										flg = 0;
										app.dialogFlg = 2;
										if (japan)
										{
											dialog(app, "使用できません！");
										}
										else
										{
											dialog(app, "Cannot use!");
										}
									} // text
								}
								else if ((kofkid == KEY_DIR_7))
								{
									mjr = 1;
									// Applies only when the tested flag is set in the status word
									// scr_hensu[864 + c]. It then clears bit 9.
									if ((app.scr_hensu[864 + c] & (SYS_KEY_BUTTON_OFF)) != 0)
									{
										app.scr_hensu[864 + c] &= ~(1 << 9);
										app.cptDrw |= (1 << 1);
										snd_req_sub(app, KEY_DIR_15, 1);
										mcnt = 1;
									}
									else
									{
										flg = 0;
										app.dialogFlg = 2;
										if (japan)
										{
											dialog(app, "使用できません！");
										}
										else
										{
											dialog(app, "Cannot use!");
										}
									} // text
								}
								else if ((kofkid == KEY_DIR_8))
								{
									mjr = 1;
									if ((app.scr_hensu[864 + c] & (SYS_KEY_BUTTON_MOVE_END)) != 0)
									{
										app.scr_hensu[864 + c] &= ~(1 << 10);
										app.cptDrw |= (1 << 1);
										snd_req_sub(app, KEY_DIR_15, 1);
										mcnt = 1;
									}
									else
									{
										flg = 0;
										app.dialogFlg = 2;
										if (japan)
										{
											dialog(app, "使用できません！");
										}
										else
										{
											dialog(app, "Cannot use!");
										}
									} // text
								}
								else if ((kofkid == KEY_DIR_6))
								{
									// Applies when any of bits 9 to 13 are set. Masking with 32768
									// cast to short keeps only bit 15 and clears every other
									// status bit.
									if ((app.scr_hensu[864 + c] & ((1 << 9) | (1 << 10) | (1 << 11) | (1 << 12) | (1 << 13))) != 0)
									{
										int spr;
										app.scr_hensu[864 + c] &= unchecked((short) (spr = 32768));
										app.cptDrw |= (1 << 1);
										snd_req_sub(app, KEY_DIR_15, 1);
										mcnt = 1;
										app.dialogFlg = 2;
										// The count is read before the item is removed, so a count
										// of 1 or less means this use empties the stack.
										if (get_have_item_num(app, app.use_item_num, 0) <= 1)
										{
											if (japan)
											{
												app.diaSubStr = string.Format("{0}を使い切りました｡",item_nam_tbl[(app.use_item_num)]);
											}
											else
											{
												app.diaSubStr = string.Format("{0} exhausted.",e_item_nam_tbl[(app.use_item_num)]);
											}
										}
										if (japan)
										{
											dialog(app, "状態異常が回復しました。");
										}
										else
										{
											dialog(app, "Abnormal status cured!");
										}
									}
									else
									{
										flg = 0;
										app.dialogFlg = 2;
										if (japan)
										{
											dialog(app, "使用できません！");
										}
										else
										{
											dialog(app, "Cannot use!");
										}
									} // text
								}
								else if ((kofkid == KEY_DIR_24))
								{
									// This effect acts at once. It writes scr_hensu[0], [3],
									// [1094] and [1095], with [1094] set to 150 times
									// cel_move_cnt, and closes the whole menu in the same call.
									// flg stays 1, so the item is consumed.
									app.scr_hensu[1095] = 0;
									app.scr_hensu[1094] = 150;
									app.scr_hensu[1094] *= cel_move_cnt;
									snd_req_sub(app, KEY_DIR_15, 1);
									mcnt = 1;
									app.scr_hensu[3] = KEY_DIR_25;
									app.scr_hensu[0] = 1;
									app.map_rewrite_flg = 1;
									app.mnuFlg = 0;
									app.scr_hensu[7] = 0;
									app.sftKeyChg = 0;
									app.sftKeyChg2 = 0;
									app.not_flip_cnt = 2;
									kill_menu_ret_all(app);
									menu_bup_img_delete(app);
									shared_data.key_spr_not_draw = 0;
								}
								else if ((kofkid >= KEY_DIR_17 && kofkid < KEY_DIR_24))
								{
									// The stat boosts need a living member. Stat index kofkid -
									// KEY_DIR_17 matches ostrtbl1 and ostrtbl2, so KEY_DIR_17
									// raises stat 0 (Max HP), capped at 99999. The next id raises
									// stat 1 (Max EP), and other stats are capped at 9999.
									if ((sint_get2(app, app.scr_hensu, 394 + c, 1115 + c) > 0))
									{
										{
											smax = 9999;
											if ((kofkid == KEY_DIR_17))
											{
												smax = 99999;
											}
											else if ((kofkid == KEY_DIR_18))
											{
												smax = 9999;
											}
											kfflg = 0;
											// The all-stat item adds 5 to each of stats 2 to 5 and
											// 10 to each of stats 0 and 1. A stat is skipped when
											// either its current value (mode 0) or its base value
											// (mode 2) is at the cap. kfflg counts stats whose
											// base value is capped.
											if ((kofkid == KEY_DIR_23))
											{
												s = 5;
												for (iy = 0; iy < 4; iy++)
												{
													t = get_stat(app, c, 2 + iy, 0);
													kdtb = get_stat(app, c, 2 + iy, 2);
													if ((t < smax && kdtb < smax))
													{
														stat_add_set(app, c, 2 + iy, (int) (s), 1);
														iko++;
													}
													else if ((kdtb >= smax))
													{
														kfflg++;
													}
												}
												if ((get_stat(app, c, 0, 0) < 99999 && get_stat(app, c, 0, 2) < 99999))
												{
													stat_add_set(app, c, 0, 10, 1);
													iko++;
												}
												else if ((get_stat(app, c, 0, 2) >= 99999))
												{
													kfflg++;
												}
												if ((get_stat(app, c, 1, 0) < 9999 && get_stat(app, c, 1, 2) < 9999))
												{
													stat_add_set(app, c, 1, 10, 1);
													iko++;
												}
												else if ((get_stat(app, c, 1, 2) >= 9999))
												{
													kfflg++;
												}
												app.dialogFlg = 2;
												if ((iko == 0))
												{
													flg = 0;
													// All six base values capped (four stats plus HP and
													// EP) gives the two-line "base at maximum" message.
													// Fewer capped gives the plain "Already at max".
													if ((kfflg < 6))
													{
														if (japan)
														{
															dialog(app, "すでに最大値なので使用できません！");
														}
														else
														{
															dialog(app, "Already at max!");
														}
													}
													else if (japan)
													{
														app.diaSubStr = "使用できません！";
														dialog(app, "全ステータスの基本値が最大値なので");
													}
													else
													{
														app.diaSubStr = "Cannot use!";
														dialog(app, "All base parameters are at the maximum, so");
													}
												}
												else
												{
													snd_req_sub(app, KEY_DIR_15, 1);
													mcnt = 1;
													app.cptDrw |= (1 << 1);
													if (japan)
													{
														sstr1 = string.Format("ＳＴＲ、ＶＩＴ、ＭＮＤ、ＳＰＤが{0}増加し、", get_str_large_num(app, s, 1));
														app.diaSubStr = "ＨＰ、ＳＰが１０増加しました。";
													}
													else
													{
														sstr1 = string.Format("STR , VIT, MND & SPD increased by {0} and", get_str_large_num(app, s, 1));
														app.diaSubStr = "HP & EP increased by 10!";
													}
													if (get_have_item_num(app, app.use_item_num, 0) <= 1)
													{
														if (japan)
														{
															app.dia_sub_str[0] = string.Format("{0}を使い切りました｡",item_nam_tbl[(app.use_item_num)]);
														}
														else
														{
															app.dia_sub_str[0] = string.Format("{0} exhausted.",e_item_nam_tbl[(app.use_item_num)]);
														}
													}
													dialog(app, sstr1);
												} // text
											} // ステ強化
											else
											{
												// その他ステ強化
												string[] ostrtbl1 = new string[]{"最大ＨＰ", "最大ＥＰ", "ＳＴＲ", "ＶＩＴ", "ＭＮＤ", "ＳＰＤ"};
												string[] ostrtbl2 = new string[]{"Max HP", "Max EP", "STR ", "VIT", "MND", "SPD"};
												int ttlstr = 0;
												// A single-stat boost rolls its gain each unit. For
												// a nonnegative srnd, the default is 1 to 3,
												// KEY_DIR_17 gives 10 to 14 and KEY_DIR_18 gives 5
												// to 8. ttlstr sums the gains for the message.
												// Example: three units rolling 2, 3 and 1 report an
												// increase of 6.
												for (iy = 0; iy < imx; iy++)
												{
													// all use
													iko = 0;
													t = get_stat(app, c, 0 + kofkid - KEY_DIR_17, 0);
													kdtb = get_stat(app, c, 0 + kofkid - KEY_DIR_17, 2);
													if ((t < smax && kdtb < smax))
													{
														s = (short) (srnd(app) % 3 + 1);
														if ((kofkid == KEY_DIR_17))
														{
															s = (short) (srnd(app) % 5 + 10);
														}
														else if ((kofkid == KEY_DIR_18))
														{
															s = (short) (srnd(app) % 4 + 5);
														}
														stat_add_set(app, c, kofkid - KEY_DIR_17, (int) (s), 1);
														app.cptDrw |= (1 << 1);
														if ((mkafu == 0))
														{
															snd_req_sub(app, KEY_DIR_15, 1);
															mkafu = 1;
														}
														mcnt = 1;
														iko++;
														ttlstr += s;
													}
													else
													{
														flg = 0;
														// kfflg marks the case where the current value is
														// below the cap but the base value is not. The
														// failure message then names the capped base value.
														if ((t < smax && kdtb >= smax))
														{
															kfflg = 1;
														}
													}
													if ((iko != 0))
													{
														maxko++;
													}
													else if ((imx > 1))
													{
														break;
													}
												}
												app.dialogFlg = 2;
												if ((maxko == 0))
												{
													if (kfflg == 0)
													{
														if (japan)
														{
															dialog(app, "すでに最大値なので使用できません！");
														}
														else
														{
															dialog(app, "Already at max!");
														}
													}
													else if (japan)
													{
														app.diaSubStr = "使用できません！";
														dialog(app, string.Format("{0}の基本値が最大値なので",ostrtbl1[(kofkid - KEY_DIR_17)]));
													}
													else
													{
														app.diaSubStr = "Cannot use!";
														dialog(app, string.Format("The {0} base parameter is at the maximum,",ostrtbl2[(kofkid - KEY_DIR_17)]));
													}
												}
												else
												{
													if (japan)
													{
														sstr1 = string.Format("{0}が{1}増加しました。",ostrtbl1[(kofkid - KEY_DIR_17)],get_str_large_num(app, ttlstr, 1));
													}
													else
													{
														sstr1 = string.Format("{0} increased by {1}!",ostrtbl2[(kofkid - KEY_DIR_17)],get_str_large_num(app, ttlstr, 1));
													}
													// Units used this confirm are subtracted from the
													// owned count, so using the last units triggers the
													// "exhausted" line.
													if (get_have_item_num(app, app.use_item_num, 0) - maxko <= 0)
													{
														if (japan)
														{
															app.diaSubStr = string.Format("{0}を使い切りました｡",item_nam_tbl[(app.use_item_num)]);
														}
														else
														{
															app.diaSubStr = string.Format("{0} exhausted.",e_item_nam_tbl[(app.use_item_num)]);
														}
													}
													dialog(app, sstr1);
												} // text
											}
										} // ステ強化
									}
									else
									{
										flg = 0;
										app.dialogFlg = 2;
										if (japan)
										{
											dialog(app, "使用できません！");
										}
										else
										{
											dialog(app, "Cannot use!");
										}
									} // text
								} // ステ強化
								else if ((kofkid == 67))
								{
									mjr = 1;
									// This branch only checks that scr_hensu[800 + c] is positive.
									// It changes no value itself, and only plays the sound and
									// allows the item to be consumed.
									if ((app.scr_hensu[800 + c] > 0))
									{
										app.cptDrw |= (1 << 1);
										snd_req_sub(app, KEY_DIR_15, 1);
										mcnt = 1;
									}
									else
									{
										flg = 0;
										app.dialogFlg = 2;
										if (japan)
										{
											dialog(app, "これ以上下げられません！");
										}
										else
										{
											dialog(app, "Cannot be lowered any further!");
										}
									} // text
								}
								else if ((kofkid == KEY_DIR_27))
								{
									ic = 0;
									// Counts unopened chests on the current map, scr_hensu[260].
									// Each of the KEY_DIR_20 table entries for this map whose bit
									// is set in tbx_bit_data_get counts as opened. Example: 5
									// chests with 3 bits set leaves 2, which is stored in
									// code_put_work[0] for the message.
									kfflg = map_item_max_get(app, app.scr_hensu[260]);
									if ((kfflg == 0))
									{
										app.scr_hensu[1093] = (short) (10);
									}
									else
									{
										id = tbx_bit_data_get(app, app.scr_hensu[299]);
										for (iy = 0; iy < KEY_DIR_20; iy++)
										{
											if ((app.tbox_map_idx_tbl[iy] == app.scr_hensu[260] && (id & (1 << iy)) != 0))
											{
												ic++;
											}
										}
										if ((kfflg - ic > 0))
										{
											app.code_put_work[0] = kfflg - ic;
											app.scr_hensu[1093] = (short) (KEY_DIR_18);
										}
										else
										{
											app.scr_hensu[1093] = (short) (KEY_DIR_8);
										}
									}
									app.dialogFlg = 2;
									iy = 0;
									int ix2 = 0;
									// scr_hensu[1093] holds the outcome code. ix2 maps KEY_DIR_8
									// (all opened) to 3 and KEY_DIR_18 (some left) to 4. Any other
									// code, including the 10 set for a map with no chests, shows
									// the no-chest message.
									if ((app.scr_hensu[1093] == KEY_DIR_28))
									{
										flg = 0;
										if (japan)
										{
											dialog(app, "ここでは使えません！");
										}
										else
										{
											dialog(app, "Cannot use here!");
										}
									} // text
									else
									{
										if ((app.scr_hensu[1093] == KEY_DIR_8))
										{
											ix2 = 3;
										}
										else if ((app.scr_hensu[1093] == KEY_DIR_18))
										{
											ix2 = 4;
										}
										// text
										if ((ix2 == 0))
										{
											if (japan)
											{
												dialog(app, "ここには､宝箱はありません･･");
											}
											else
											{
												dialog(app, "There are no treasure chests in the area...");
											}
										} // text
										else if ((ix2 == 3))
										{
											if (japan)
											{
												dialog(app, "ここの宝箱は全て収集済みです！");
											}
											else
											{
												dialog(app, "All treasure chests in the area have been opened!");
											}
										} // text
										else if ((ix2 == 4))
										{
											if (japan)
											{
												dialog(app, string.Format("ここには､開けていない宝箱が{0}個あります！",app.code_put_work[0]));
											}
											else
											{
												dialog(app, string.Format("There are {0} unopened treasure chests in the area!",app.code_put_work[0]));
											}
										} // text
									}
								}
							} // event nuke
							else
							{
								// not event
								flg = 0;
								if (japan)
								{
									dialog(app, "使えません");
								}
								else
								{
									dialog(app, "Cannot use!");
								}
							}
						}
						else
						{
							// skill | magic | item
							if (app.selUse != 0)
							{
								flg = 0;
							}
						}
						// No success sound played means nothing took effect, so the error sound
						// plays instead.
						if ((mcnt == 0))
						{
							snd_req_sub(app, KEY_DIR_4, 1);
						}
						if ((flg != 0 || iko > 0 || maxko > 0))
						{
							// Items that have KEY_DIR_20 set without USER_KEY_BUTTON_MAX are never
							// removed. For the others, maxko is handed over through item_chk_cnt
							// before item_chk, and the list is then refreshed.
							if (((kofsta & KEY_DIR_20) == 0 || ((kofsta & USER_KEY_BUTTON_MAX) != 0)))
							{
								if ((maxko > 0))
								{
									app.item_chk_cnt = maxko;
								}
								item_chk(app, app.have_item_list[app.itemIdx], 0);
								item_reset(app, 4, 2, 1);
								// Once the last unit is gone, effect kinds with mjr enter the
								// pause state. That keeps the result on screen until a key is
								// pressed after the counter reaches KEY_DIR_3.
								if ((get_have_item_num(app, app.use_item_num, 0) == 0))
								{
									if ((mjr != 0))
									{
										app.use_item_wait_cnt = KEY_DIR_8;
									}
									else
									{
										app.sftKeyChg2 = 0;
									}
								}
							} // イベント使用アイテムは、捨てられない
							else if (japan)
							{
								dialog(app, "捨てられません");
							}
							else
							{
								dialog(app, "Cannot discard!");
							}
						}
						if (app.player_max <= 2)
						{
							app.selUse++;
						}
						// Any dialog raised this frame sets not_flip_cnt to 1.
						if (app.dialogFlg != 0)
						{
							app.not_flip_cnt = 1;
						}
					}
					else
					{
						// キャンセルするならここ
						snd_req_sub(app, KEY_DIR_5, 1);
						app.use_item_num = -1;
						app.use_item_chr = -1;
						app.item_use_mode = 0;
						app.mnuFlg &= ~(1 << 7);
						app.sftKeyChg2 = 0;
						efe_all_reset(0, 0);
						app.sub_cock_draw_cancel_flg = 0;
					}
					if ((idm == 0))
					{
						app.cptDrw |= (1 << 1);
					}
				}
				else
				{
					// Without a confirm, sel_ctrl moves the target cursor and returns the new
					// slot.
					app.selUse = sel_ctrl(app);
				}
			}
		}
		else if ((app.mnuFlg & (1 << 13)) != 0)
		{
			// skill open sub
			if (app.use_item_wait_cnt != 0)
			{
				if (app.use_item_wait_cnt > KEY_DIR_3)
				{
					app.use_item_wait_cnt--;
				}
				if (((app.use_item_wait_cnt <= KEY_DIR_3) && (app.joyTrg & ((1L << 8) | (1L << 10) | (1L << 13))) != 0))
				{
					if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
					{
						snd_req_sub(app, KEY_DIR_5, 1);
					}
					else
					{
						snd_req_sub(app, KEY_DIR_4, 1);
					}
					app.use_item_wait_cnt = 0;
					app.use_item_chr = -1;
					app.use_item_num = -1;
					app.item_use_mode = 0;
					app.mnuFlg &= ~(1 << 13);
					efe_all_reset(0, 0);
					if (app.selMnu != 1)
					{
						app.show_chr_sel = 1;
						app.sub_cock_draw_cancel_flg = 0;
					}
				}
			}
			else
			{
				l = 0;
				if (((app.joyTrg & ((1L << 8) | (1L << 10))) == 0 && (app.joyTrg & ((1L << 12) | (1L << 13) | (1L << 14) | (1L << 15) | (1L << 16) | (1L << 17))) != 0))
				{
					// active
					iy = get_sc_key_idx(app.joyTrg & ((1L << 12) | (1L << 13) | (1L << 14) | (1L << 15) | (1L << 16) | (1L << 17)));
					if (app.selUse != iy)
					{
						app.selUse = iy;
						// Only mode 5 rebuilds the selector on a new pick. Mode 6 just confirms.
						if ((app.item_use_mode == 5))
						{
							if (app.player_max <= 2)
							{
								sel_ctrl_sub_init(app, 1, app.selUse, app.player_max + 1, 1, 1);
							}
							else
							{
								sel_ctrl_sub_init(app, 1, app.selUse, app.player_max, 1, 1);
							}
							l = 1;
						}
						else
						{
							l = 1;
						}
					}
					else
					{
						l = 1;
					}
				}
				// active
				if ((app.joyTrg & ((1L << 8) | (1L << 10))) != 0 || (l != 0))
				{
					// skill select
					if (((app.joyTrg & _KEY_DIR_SELECT) != 0 || (l != 0)))
					{
						// get chr info
						if ((app.item_use_mode == 5 && app.player_max > 2) || (app.selUse != 0 && (app.item_use_mode == 6 || app.player_max <= 2)))
						{
							// use
							int totehpmp = 0;
							int kofksi;
							int kofic;
							int kofkid;
							int kofht;
							int kofidx;
							int imx;
							int imn;
							int kfflg;
							j = 0;
							int flgf = 1;
							if (app.player_max <= 2)
							{
								app.selUse--;
							}
							app.joy_wait = 3;
							// The skill id comes from the same list as items. Columns 2, 8 and 9
							// of skill_data_tbl give the heal kind and two effect ids. totehpmp is
							// the cost for the caster. kofidx is the heal amount, derived from the
							// sum of three of the caster's stat fields.
							kofksi = app.have_item_list[app.itemIdx];
							kofic = skill_data_tbl[kofksi][2];
							kofkid = skill_data_tbl[kofksi][8];
							kofht = skill_data_tbl[kofksi][9];
							totehpmp = ace_shouhi_sp_get(app, btl_narabi_idx_get(app, app.use_item_chr), skill_data_tbl[kofksi][0], kofksi);
							kofidx = heel_hp_damage_get(app, app.scr_hensu[498 + app.use_item_chr] + app.scr_hensu[586 + app.use_item_chr] + app.scr_hensu[960 + app.use_item_chr], kofksi, btl_narabi_idx_get(app, app.use_item_chr));
							// Heal and cure skills use column 3 to choose between the picked slot
							// only (j to j + 1) and the whole party (0 to player_max). Other
							// skills cover slot 0 alone.
							if ((kofic == 9 || kofkid == KEY_DIR_6 || kofht == KEY_DIR_6))
							{
								if ((skill_data_tbl[kofksi][3] == 0))
								{
									// 1人消費
									j = app.selUse;
									imx = j + 1;
								}
								else
								{
									// 全員消費
									j = 0;
									imx = app.player_max;
								}
							}
							else
							{
								j = 0;
								imx = 1;
							}
							// all chr use
							int zenwaza = 0;
							// zenwaza counts every change made. If it stays 0, no cost is paid.
							for (i = j; i < imx; i++)
							{
								imn = app.scr_hensu[269 + i];
								if ((kofkid == KEY_DIR_6 || kofht == KEY_DIR_6))
								{
									// One use clears at most one of these two flags per member.
									// The MOVE_END flag is checked first (clearing bit 10), then
									// OFF (clearing bit 9).
									if ((app.scr_hensu[864 + imn] & (SYS_KEY_BUTTON_MOVE_END)) != 0)
									{
										app.scr_hensu[864 + imn] &= ~(1 << 10);
										zenwaza++;
										kfflg = 0;
									}
									else if ((app.scr_hensu[864 + imn] & (SYS_KEY_BUTTON_OFF)) != 0)
									{
										app.scr_hensu[864 + imn] &= ~(1 << 9);
										zenwaza++;
										kfflg = 1;
									}
								}
								else if ((kofkid == KEY_DIR_5 || kofht == KEY_DIR_5))
								{
									if ((app.scr_hensu[864 + imn] & ((1 << 9) | (1 << 10) | (1 << 11) | (1 << 12) | (1 << 13))) != 0)
									{
										app.scr_hensu[864 + imn] &= unchecked((short) 32768);
										zenwaza++;
									}
								}
								if ((kofic == 9))
								{
									// Heals only living members while kofidx is positive. For
									// effect 59, kofidx becomes the listed percentage of each
									// member's maximum, capped at 99999. Example: a maximum of
									// 2000 with column 7 at 30 heals 600.
									if ((kofidx > 0 && sint_get2(app, app.scr_hensu, 394 + imn, 1115 + imn) > 0))
									{
										int 最大HP = chr_para_get(app, imn, 8);
										if ((最大HP > 99999))
										{
											最大HP = 99999;
										}
										if ((skill_data_tbl[kofksi][8] == 59))
										{
											// だめーじによりけり 回復魔法
											kofidx = 最大HP * skill_data_tbl[kofksi][7] / 100;
										}
										if ((sint_get2(app, app.scr_hensu, 394 + imn, 1115 + imn) < 最大HP))
										{
											sint_add2(app, app.scr_hensu, 394 + imn, 1115 + imn, (int) (kofidx));
											if ((sint_get2(app, app.scr_hensu, 394 + imn, 1115 + imn) > 最大HP))
											{
												sint_set2(app, app.scr_hensu, 394 + imn, 1115 + imn, (int) (最大HP));
											}
											zenwaza++;
										}
									}
								}
							}
							if (app.player_max <= 2)
							{
								app.selUse++;
							}
							app.cptDrw |= (1 << 1);
							if ((zenwaza == 0))
							{
								// Nothing changed: the cure kinds report "Cannot use" when kofidx
								// is 0. Other skills report "Already at max", except effect 79,
								// which shows no message. The error sound plays either way.
								if (((kofkid == 133 || kofkid == KEY_DIR_5 || kofkid == KEY_DIR_6) && kofidx == 0))
								{
									app.dialogFlg = 2;
									if (japan)
									{
										dialog(app, "使用できません！");
									}
									else
									{
										dialog(app, "Cannot use!");
									}
								} // text
								else if ((kofkid != 79 && kofht != 79))
								{
									app.dialogFlg = 2;
									if (japan)
									{
										dialog(app, "すでに最大値なので使用できません！");
									}
									else
									{
										dialog(app, "Already at max!");
									}
								} // text
								snd_req_sub(app, KEY_DIR_4, 1);
							}
							else
							{
								snd_req_sub(app, KEY_DIR_12, 1);
								// On success, Update_Counter adds 1 to counter 1101, and the cost
								// is taken from the MP of the character in slot show_chr. If the
								// MP left is below the cost, the pause state starts. Example: 30
								// MP with a cost of 20 leaves 10, which enters the pause.
								Update_Counter(app, 1101, 1);
								app.use_item_wait_cnt = 0;
								app.scr_hensu[410 + app.scr_hensu[269 + app.show_chr]] -= (short) (totehpmp);
								if ((app.scr_hensu[410 + app.scr_hensu[269 + app.show_chr]] < totehpmp && flgf != 0))
								{
									app.use_item_wait_cnt = KEY_DIR_8;
								}
							}
							if (app.dialogFlg != 0)
							{
								app.not_flip_cnt = 1;
							}
						}
					}
					// キャンセルするならここ
					if (((app.joyTrg & _KEY_DIR_SOFT1) != 0 || (app.selUse == 0 && (app.item_use_mode == 6 || app.player_max <= 2))))
					{
						snd_req_sub(app, KEY_DIR_5, 1);
						app.mnuFlg &= ~(1 << 13);
						app.item_use_mode = 0;
						efe_all_reset(0, 0);
						if (app.selMnu != 1)
						{
							app.show_chr_sel = 1;
							app.sub_cock_draw_cancel_flg = 0;
						}
					}
					app.cptDrw |= (1 << 1);
				}
				else
				{
					app.selUse = sel_ctrl(app);
				}
			}
		}
		else if ((app.mnuFlg & KEY_DIR_4) != 0)
		{
			// menu sub
			app.cptDrw |= (1 << 1);
			// A submenu return fires on soft key 1 or on a pending menu_ret_req_flg. It is blocked
			// by menu_ret_cancel_flg or while the menu slides. Clearing the request first makes it
			// fire once.
			if (((app.joyTrg & _KEY_DIR_SOFT1) != 0 || menu_ret_req_flg != 0) && (menu_ret_cancel_flg == 0 && app.menu_pos_spd_x == 0))
			{
				menu_ret_req_flg = 0;
				// An open yes/no box inside the submenu (the USER_KEY_BUTTON_MAX bit) closes only
				// its own bit 6.
				if ((app.mnuFlg & USER_KEY_BUTTON_MAX) != 0)
				{
					// yes no
					snd_req_sub(app, KEY_DIR_5, 1);
					app.mnuFlg &= ~(1 << 6);
					if (app.gamPha == KEY_DIR_22)
					{
						app.battle_flg = true;
					}
				}
				else
				{
					if (app.gamPha == 10)
					{
						app.cptDrw |= (1 << 3);
					}
					// menu_exec with mode 2 backs out one level. Its sound can be skipped once
					// through menu_ret_snd_cancel_flg, which is reset after use. A delegate_idx of
					// 0 afterwards means the top level was reached, and the menu then closes
					// according to the current context.
					menu_exec(app, 2);
					if (menu_ret_snd_cancel_flg == 0)
					{
						snd_req_sub(app, KEY_DIR_5, 1);
					}
					else
					{
						menu_ret_snd_cancel_flg = 0;
					}
					if (delegate_idx == 0)
					{
						if (app.gamPha == KEY_DIR_22)
						{
							app.mnuFlg = 0;
							app.map_rewrite_flg = 1;
							app.scr_hensu[7] = 0;
							app.joyTrg &= ~(1L << 8);
							app.not_flip_cnt = 2;
							app.btl_jump = 0;
							app.sftKeyChg = 0;
							app.sftKeyChg2 = 0;
							sel_ctrl_sub_init(app, 2, app.selBtlBk, 7, 2, 1);
							app.ply_stat_draw_flg = 1;
							app.sync_time = 80;
							app.ply_stat_draw_flg = 2;
							menu_bup_sub_img_del(app);
						}
						else if (app.kakin_jump_flg != 0 || app.review_flg != 0)
						{
							app.sftKeyChg = 3;
							app.sftKeyChg2 = 0;
							app.review_flg = 0;
							app.kakin_jump_flg = 0;
							app.map_rewrite_flg = 1;
							app.mnuFlg = 0;
							app.cptDrw &= ~(1 << 5);
							app.scr_hensu[7] = 0;
							app.joyTrg &= ~(1L << 8);
							// Returning from a purchase or review jump restores the saved cursors,
							// then rebuilds the selector at selGrp with 4 entries.
							app.selSys = app.selEqu;
							app.selGrp = app.selUse;
							app.selAsk = app.selSubMnu;
							sel_ctrl_init(app, 0, app.selGrp, 4);
						}
						else if (app.scut_save_flg != 0)
						{
							app.scut_save_flg = 0;
							// menu_act_time = 1 makes the next call count it down to 0 and run the
							// full teardown at the top of this method.
							app.menu_act_time = 1;
							app.not_flip_cnt = 1;
						}
						else
						{
							// Otherwise only the submenu bit is dropped, which returns to the main
							// menu.
							app.mnuFlg &= ~(1 << 4);
							app.map_rewrite_flg = 1;
							app.sftKeyChg2 = 0;
						}
					}
				}
			}
			else
			{
				menu_exec(app, 0);
			}
		}
		else
		{
			int mouse_pos_ctrl = 0;
			// While efe_draw_flg is nonzero, the effect runs instead of input. Bit 7 marks it
			// finished, and the phase then changes to 5.
			if (app.efe_draw_flg == 0)
			{
				if ((app.joyTrg & _KEY_DIR_SOFT1) == 0)
				{
					if ((app.genCnt) != 0)
					{
						// genCnt marks the close-screen yes/no prompt. (selAsk + 1) & 1 toggles
						// between 0 and 1, and bits 12 and 13 pick a choice directly.
						if ((app.joyCnt & ((1 << 6) | (1 << 7))) != 0)
						{
							app.selAsk = app.selAsk + 1 & 1;
							snd_req_sub(app, KEY_DIR_3, 1);
						}
						else if ((app.joyTrg & ((1 << 12) | (1 << 13))) != 0)
						{
							iy = get_sc_key_idx(app.joyTrg & ((1L << 12) | (1L << 13)));
							if (app.selAsk != iy)
							{
								app.selAsk = iy;
							}
							l = 1;
						}
					}
					else if (app.show_chr_sel == 0 && app.menu_act_time == 0)
					{
						// dram_item_list_ctrl moves the main menu cursor only when no character
						// picker or timer is active.
						app.selMnu = dram_item_list_ctrl(app, 1, app.joyCnt);
					}
					else if (app.show_chr_sel != 0 && (app.joyTrg & _KEY_DIR_SELECT) == 0)
					{
						// In the character picker, held bits 6 or 7 step the cursor, and direct
						// keys 12 to 16 pick a slot and confirm.
						if ((app.joyCnt & ((long)(1 << 6) | (long)(1 << 7))) != 0)
						{
							app.show_chr = (sbyte)sel_ctrl(app);
						}
						else if ((app.joyTrg & ((1 << 12) | (1 << 13) | (1 << 14) | (1 << 15) | (1 << 16))) != 0)
						{
							iy = get_sc_key_idx(app.joyTrg & ((1L << 12) | (1L << 13) | (1L << 14) | (1L << 15) | (1L << 16)));
							if (app.show_chr != iy)
							{
								app.show_chr = (sbyte)iy;
							}
							l = 1;
						}
					}
				}
				if ((app.genCnt) != 0 && ((app.joyTrg & _KEY_DIR_SOFT1) != 0 || (l != 0) || (app.joyTrg & _KEY_DIR_SELECT) != 0))
				{
					// yes no
					if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
					{
						snd_req_sub(app, KEY_DIR_5, 1);
						app.genCnt = 0;
					}
					else
					{
						snd_req_sub(app, KEY_DIR_4, 1);
						// Choice 1 starts effect 14, whose finish switches the phase to 5. Choice
						// 0 just closes the prompt.
						if ((app.selAsk) != 0)
						{
							efe_set(app, 14, 10, 0, 0, 0);
						}
						else
						{
							app.genCnt = 0;
						}
					}
				}
				else if ((app.joyTrg & _KEY_DIR_SOFT1) != 0 || (app.show_chr_sel != 0 && app.player_max <= 2 && app.show_chr == 0 && ((l != 0) || (app.joyTrg & _KEY_DIR_SELECT) != 0)))
				{
					// window off
					if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
					{
						snd_req_sub(app, KEY_DIR_5, 1);
					}
					else
					{
						snd_req_sub(app, KEY_DIR_4, 1);
					}
					// Soft key 1 closes the innermost layer first: the character picker, then the
					// prompt, and only then starts the close timer.
					if ((app.show_chr_sel) != 0)
					{
						app.show_chr_sel = 0;
						chk_fld_menu_enable(app, app.shop_item_list);
						app.sftKeyChg2 = 0;
					}
					else if ((app.genCnt) != 0)
					{
						app.genCnt = 0;
					}
					else
					{
						app.menu_act_time = 1;
					}
				}
				else if ((l != 0) || (app.joyTrg & _KEY_DIR_SELECT) != 0)
				{
					// active
					Delegate[] menfunc = { menu_soubi_init, menu_stat_init, 
						menu_item_init, menu_skill_init, 
						menu_senryaku_init, menu_sys_init, 
						menu_save_init, menu_load_init, 
						menu_warp_init };
					if (app.show_chr_sel == 0 && app.menu_act_time == 0)
					{
						// main menu window & player not active
						if ((app.selMnu == KEY_DIR_4 && shared_data.crack_flg != 0) || (app.selMnu == 8 && (app.scr_hensu[299] == 0 && app.scr_hensu[SYS_KEY_BUTTON_ON] != 0 || app.scr_hensu[299] != 0 && (map_escape_tbl[app.scr_hensu[260]][0] < 0 || app.scr_hensu[264] != 0))) || (app.selMnu == 9 && app.player_max == 1 || app.shop_item_list[app.selMnu] != 0))
						{
							mouse_pos_ctrl = 1;
						}
						if ((mouse_pos_ctrl == 0))
						{
							// Opening a submenu resets every cursor and pending use. Setting the
							// KEY_DIR_4 bit routes the following calls to the submenu branch.
							snd_req_sub(app, KEY_DIR_4, 1);
							app.cptDrw &= ~(1 << 3);
							app.mnuFlg |= KEY_DIR_4;
							app.itemIdxSta = 0;
							app.itemIdx = 0;
							app.show_stat_sel = 0;
							app.show_chr = 0;
							app.selGrp = 0;
							app.selSys = 0;
							app.selCurPos = -1;
							app.selCurSubPos = -1;
							app.item_use_mode = 0;
							app.use_item_num = -1;
							app.use_item_chr = -1;
							app.selEqu = 0;
							app.selUse = 0;
							app.selSubMnu = 0;
							app.sftKeyChg2 = 0;
							if (app.gamPha == 10)
							{
								app.cptDrw |= (1 << 1);
							}
							if ((app.selMnu >= 0 && app.selMnu < 9))
							{
								menfunc[app.selMnu](app);
								// 救済用と、ゲーム中断用
								if ((app.selMnu >= 6 && app.selMnu <= 7))
								{
									app.bk_gamPha = app.gamPha;
									app.bk_bgm = shared_data.bgm_no;
								}
							}
							else
							{
								// close menu screen
								app.mnuFlg &= ~(1 << 4);
								app.genCnt = 1;
								app.selAsk = 0;
							}
						}
					} // main menu window & player not active
					else if ((app.show_chr_sel != 0 && app.sel_window_enable_tbl[app.show_chr] == 0))
					{
						snd_req_sub(app, KEY_DIR_4, 1);
						// dsp player window
						app.mnuFlg |= KEY_DIR_4;
						menfunc[app.selMnu](app);
					} // dsp player window
				}
				// active
			}
			else
			{
				disp_efe_ctrl(app);
				if (((app.efe_draw_flg) & (1 << 7)) != 0)
				{
					app.efe_draw_flg = 0;
					app.genCnt = 0;
					app.gamPha = 5;
				}
			}
		}
		if (app.gamPha == 10 && app.mnuFlg == KEY_DIR_20)
		{
			app.cptDrw |= (1 << 0);
		}
		// The menu flag bits are copied into cptDrw every call, after any bits cleared above.
		app.cptDrw |= app.mnuFlg;
	}
}
