/*
 * Builds the battle menus for choosing a boost count or a target, places an enemy's HP gauge,
 * swaps weapon models on one object slot, replays a player's skill motion and counts flagged
 * players. btl_tag_dram_set fills btl_dram_draw_name and btl_dram_draw_idx with allies or enemies
 * according to btl_pha, and uses btl_emy_roll_dat_set_idx_get to give each enemy a row by area
 * order. btl_atk_num_dram_set builds the boost list in menu_one_page_data and boost_num_tbl. Both
 * append or pad rows until there are at least six, and both copy itemIdx and itemIdxSta into keep
 * fields before overwriting them. Both read btl_com_dat, itemIdx, skillIdxSta and selBtl from
 * GameLib, so those must be set before either is called.
 */
using UnityEngine;
public partial class gameSystem
{
	/// <summary>
	/// Works out the gauge position above enemy idx, then draws its HP and its status message. idx
	/// must be an enemy index of at least btl_ply_max, because btl_mst_zoku is indexed by idx -
	/// btl_ply_max.
	/// </summary>
	private void emy_hp_bar_draw(GameLib app, int idx, int x, int y)
	{
		int ofs_y = 10;
		x = x - KEY_DIR_ALL;
		int add_ofs = btl_mon_tap_aera_ofs_tbl[app.btl_chr_img_no[idx]][3];
		if (app.btl_chr_scale[idx, 0] <= 1.0f)
		{
			// The depth offset raises the gauge by 90 pixels per unit, so an offset of 0.5 lifts
			// it by 45.
			y = y - ((int)(app.btl_chr_pos_ofsz[idx] * 90));
			if ((app.btl_chr_flg2[idx] & 33554432) != 0)
			{
				y = y + KEY_DIR_28;
			}
		}
		else
		{
			// An enlarged enemy raises the gauge by half its extra height. For example, with scale
			// 1.5, height 200 and add_ofs 20, (0.5 * 220) / 2 = 55, and the depth lift and ofs_y
			// are subtracted on top of that.
			y = y - (((int)((app.btl_chr_scale[idx, 1] - 1.0f) * (app.btl_chr_height[idx] + add_ofs))) / 2) - ((int)(app.btl_chr_pos_ofsz[idx] * 90)) - ofs_y;
			if ((app.btl_chr_flg2[idx] & 4194304) != 0)
			{
				y = y + btl_mon_tap_aera_ofs_tbl[app.btl_chr_img_no[idx]][4];
			}
		}
		// Clamps the position so the gauge is never drawn above y = 100.
		if (y < 100)
		{
			y = 100;
		}
		if ((((app.btl_chr_flg2[idx] & 2097152)) != 0) || (((app.btl_chr_flg[idx] & 131072)) != 0))
		{
			// While either flag bit is set and bcombo_ply_flg is false, 0 is passed as the written
			// HP in place of btl_chr_hp_write.
			if (!app.bcombo_ply_flg)
			{
				stat_emy_hp_draw(app, 0, app.btl_chr_hp_max[idx], app.btl_mst_zoku[idx - app.btl_ply_max], x, y, idx);
			}
			else
			{
				stat_emy_hp_draw(app, app.btl_chr_hp_write[idx], app.btl_chr_hp_max[idx], app.btl_mst_zoku[idx - app.btl_ply_max], x, y, idx);
			}
		}
		else
		{
			stat_emy_hp_draw(app, app.btl_chr_hp_write[idx], app.btl_chr_hp_max[idx], app.btl_mst_zoku[idx - app.btl_ply_max], x, y, idx);
		}
		btl_stat_msg_draw(app, idx, x - KEY_DIR_ANA_ALL, y + KEY_DIR_3);
	}
	/// <summary>
	/// Builds the boost menu for the actor at the head of btl_act_que_tbl, where n is scr_hensu[800
	/// + scr_hensu[269 + actor]]. boost_num_tbl holds each row's boost value, and the Return row
	/// holds 0.
	/// </summary>
	private void btl_atk_num_dram_set(GameLib app)
	{
		app.mnuMax = 0;
		app.boost_num_tbl[app.mnuMax] = 1;
		int i, max;
		if (japan)
		{
			app.menu_one_page_data[app.mnuMax++] = "１ブースト";
			app.boost_num_tbl[app.mnuMax] = 0;
			app.menu_one_page_data[app.mnuMax++] = "戻る";
		}
		else
		{
			app.menu_one_page_data[app.mnuMax++] = "１Boost";
			app.boost_num_tbl[app.mnuMax] = 0;
			app.menu_one_page_data[app.mnuMax++] = "Return";
		}
		// i runs from 5 - n to 3, which adds the values n down to 2. For n = 4 the list becomes 1,
		// Return, 4, 3, 2, and for n = 1 no row is added.
		for (i = 5 - app.scr_hensu[800 + app.scr_hensu[269 + app.btl_act_que_tbl[0]]]; i < 4; ++i)
		{
			app.boost_num_tbl[app.mnuMax] = (byte)(5 - i);
			if (japan)
			{
				app.menu_one_page_data[app.mnuMax++] = get_str_large_num(app, 5 - i, 1) + "ブースト";
			}
			else
			{
				app.menu_one_page_data[app.mnuMax++] = get_str_large_num(app, 5 - i, 1) + "Boost";
			}
		}
		max = app.mnuMax;
		// The base list is repeated whole until it has six or more rows, so with a base of 5 rows
		// it ends at 10. A base of 2 rows ends at 6: 1, Return, 1, Return, 1, Return.
		while (app.mnuMax < 6)
		{
			for (i = 0; i < max; ++i)
			{
				app.boost_num_tbl[app.mnuMax] = app.boost_num_tbl[i];
				app.menu_one_page_data[app.mnuMax++] = app.menu_one_page_data[i];
				if (app.mnuMax == 450)
				{
					break;
				}
			}
			if (app.mnuMax == 450)
			{
				break;
			}
		}
		app.itemIdxKeep2 = app.itemIdx;
		app.itemIdxStaKeep2 = app.itemIdxSta;
		app.itemIdxSta = 0;
		app.itemIdx = 2;
		// When sys_save[65] + 1 fits in the base list, the cursor and the page start both move by
		// n - (sys_save[65] + 1). For example, n = 4 and sys_save[65] = 1 give itemIdx 4 and
		// itemIdxSta 2.
		if ((app.sys_save[65] + 1) <= (max - 1))
		{
			app.itemIdx = (short)(app.itemIdx + (app.scr_hensu[800 + app.scr_hensu[269 + app.btl_act_que_tbl[0]]] - (app.sys_save[65] + 1)));
			app.itemIdxSta = (short)(app.itemIdxSta + (app.scr_hensu[800 + app.scr_hensu[269 + app.btl_act_que_tbl[0]]] - (app.sys_save[65] + 1)));
		}
		// With only one boost available, the shift above is undone and the cursor goes back to its
		// default.
		if (app.scr_hensu[800 + app.scr_hensu[269 + app.btl_act_que_tbl[0]]] == 1)
		{
			app.itemIdxSta = 0;
			app.itemIdx = 2;
		}
	}
	private void cha_btl_trans_obj_reset(GameLib app, int chr)
	{
	}
	private void cha_btl_trans_obj_set(GameLib app, int cha, int mode)
	{
	}
	/// <summary>
	/// Acts only while slot 8 holds an object. It destroys the objects in the two weapon slots and
	/// raises res_unload_req_flg. A nonzero boss_job_type then loads the model for that job type
	/// under "itemA" on slot 8. Job type 4 also loads the same model into the second slot under
	/// "itemB".
	/// </summary>
	private void lboss_btl_trans_obj_set(GameLib app)
	{
		if(GSYS.cobj_data_obj[8] != null)
		{
			if(GSYS.cobj_data_obj[KEY_DIR_10] != null)
			{
				Object.Destroy(GSYS.cobj_data_obj[KEY_DIR_10]);
				GSYS.cobj_data_obj[KEY_DIR_10] = null;
				GSYS.res_unload_req_flg = 1;
			}
			if(GSYS.cobj_data_obj[KEY_DIR_11] != null)
			{
				Object.Destroy(GSYS.cobj_data_obj[KEY_DIR_11]);
				GSYS.cobj_data_obj[KEY_DIR_11] = null;
				GSYS.res_unload_req_flg = 1;
			}
			if(app.boss_job_type != 0)
			{
				GSYS.fbx_data_read(KEY_DIR_10,"mon/boss00_w0" + app.boss_job_type);
				GSYS.obj_parent_set(8,KEY_DIR_10,"itemA");
				if (app.boss_job_type == 0x4)
				{
					GSYS.fbx_data_read(KEY_DIR_11, "mon/boss00_w0" + app.boss_job_type);
					GSYS.obj_parent_set(8, KEY_DIR_11, "itemB");
				}
			}
		}
	}
	/// <summary>
	/// Returns the menu row of enemy emy_idx by walking areas 4 to 9 and counting the living
	/// enemies that come before it. If emy_idx is not found, the result is the count of all enemies
	/// counted. The skip tests repeat the enemy filters in btl_tag_dram_set, so the two must change
	/// together or names land on the wrong rows. For example, if live enemies A and B sit in areas
	/// 4 and 5, querying B returns 1.
	/// </summary>
	private int btl_emy_roll_dat_set_idx_get(GameLib app, int emy_idx)
	{
		int area, chrIdx;
		int setIdx = 0;
		for (area = 4; area < 10; area++)
		{
			chrIdx = area_emy_idx_get(app, area);
			if (chrIdx != -1)
			{
				if (app.btl_com_dat == 3 && app.btl_chr_size[chrIdx] != 4 && app.btl_chr_size[chrIdx] != 6 && app.btl_chr_size[chrIdx] != 2
					&& item_effect_no_tbl[app.have_item_list[app.itemIdx]][1] >= 4 && item_effect_no_tbl[app.have_item_list[app.itemIdx]][1] <= 6 && app.btl_chr_pos[chrIdx] == 2)
				{
					continue;
				}
				if ((app.btl_com_dat == 1 && btl_atk_chk(app, chrIdx) == 0) || (app.btl_com_dat != 1 && app.btl_com_dat != 3 && app.btl_chr_size[chrIdx] != 4 && app.btl_chr_size[chrIdx] != 6 && app.btl_chr_size[chrIdx] != 2 && skill_data_tbl[app.skillIdxSta][3] >= 4 && skill_data_tbl[app.skillIdxSta][3] <= 6 && app.btl_chr_pos[chrIdx] == 2))
				{
					continue;
				}
				if (app.btl_chr_hp[chrIdx] > 0)
				{
					if (chrIdx == emy_idx)
					{
						break;
					}
					// A size-4 enemy in areas 7 to 9 does not advance the count, so it shares its
					// index with the next enemy that is counted.
					if (area < 7 || app.btl_chr_size[chrIdx] != 4)
					{
						setIdx++;
					}
				}
			}
		}
		return setIdx;
	}
	/// <summary>
	/// mode 0 scans players only, mode 1 scans enemies only and mode 2 scans all characters.
	/// btl_pha 6 lists allies and btl_pha 7 lists enemies. Rows end with a Return entry and are
	/// padded to at least six.
	/// </summary>
	private void btl_tag_dram_set(GameLib app,int mode)
	{
		int starIdx = 0;
		int endIdx = app.btl_ply_max;
		if(mode == 1)
		{
			starIdx = app.btl_ply_max;
			endIdx = app.btl_chr_max;
		}
		else if(mode == 2)
		{
			endIdx = app.btl_chr_max;
		}
		int drawCnt = 0;
		app.btl_dram_idx_max = 0;
		bool allDraw = false;
		for(int i = starIdx; i < endIdx;i++)
		{
			if(app.btl_pha == 6)
			{
				// When the item's or skill's type field matches, only characters with HP of 0 or
				// less are listed. Otherwise only living characters are listed.
				if((app.btl_com_dat == 3 && (item_dat_tbl[app.have_item_list[app.itemIdx]][2] == KEY_DIR_13 || item_dat_tbl[app.have_item_list[app.itemIdx]][2] == KEY_DIR_14)) || (app.btl_com_dat != 3 && skill_data_tbl[app.skillIdxSta][8] == KEY_DIR_8))
				{
					if(app.btl_chr_hp[i] <= 0)
					{
						if(app.btl_com_dat == 3 && item_effect_no_tbl[app.have_item_list[app.itemIdx]][1] == KEY_DIR_0)
						{
							if(japan)
							{
								app.btl_dram_draw_name[app.btl_dram_idx_max] = "味方全体";
							}
							else
							{
								app.btl_dram_draw_name[app.btl_dram_idx_max] = "All Allies";
							}
							allDraw = true;
						}
						else
						{
							if((app.selBtl == 4 || app.selBtl == 5) && (skill_data_tbl[app.skillIdxSta][3] == KEY_DIR_0 || skill_data_tbl[app.skillIdxSta][3] == KEY_DIR_1))
							{
								if(japan)
								{
									app.btl_dram_draw_name[app.btl_dram_idx_max] = "味方全体";
								}
								else
								{
									app.btl_dram_draw_name[app.btl_dram_idx_max] = "All Allies";
								}
								allDraw = true;
							}
							else
							{
								app.btl_dram_draw_name[app.btl_dram_idx_max] = get_chr_name(app,app.scr_hensu[269 + i]);
							}
						}
						// Ally rows are appended in character order, unlike enemy rows, which are
						// placed by area.
						app.btl_dram_draw_idx[app.btl_dram_idx_max++] = (short)i;
						++drawCnt;
					}
				}
				else
				{
					if(app.btl_chr_hp[i] > 0)
					{
						if(app.btl_com_dat == 3 && item_effect_no_tbl[app.have_item_list[app.itemIdx]][1] == KEY_DIR_0)
						{
							if(japan)
							{
								app.btl_dram_draw_name[app.btl_dram_idx_max] = "味方全体";
							}
							else{
								app.btl_dram_draw_name[app.btl_dram_idx_max] = "All Allies";
							}
							allDraw = true;
						}
						else
						{
							if((app.selBtl == 4 || app.selBtl == 5) && (skill_data_tbl[app.skillIdxSta][3] == KEY_DIR_0 || skill_data_tbl[app.skillIdxSta][3] == KEY_DIR_1))
							{
								if(japan)
								{
									app.btl_dram_draw_name[app.btl_dram_idx_max] = "味方全体";
								}
								else
								{
									app.btl_dram_draw_name[app.btl_dram_idx_max] = "All Allies";
								}
								allDraw = true;
							}
							else
							{
								app.btl_dram_draw_name[app.btl_dram_idx_max] = get_chr_name(app,app.scr_hensu[269 + i]);
							}
						}
						app.btl_dram_draw_idx[app.btl_dram_idx_max++] = (short)i;
						++drawCnt;
					}
				}
			}
			else if(app.btl_pha == 7)
			{
				if(app.btl_chr_hp[i] > 0)
				{
					if(app.btl_com_dat == 3)
					{
						if ((app.btl_chr_size[i] != 4) && (app.btl_chr_size[i] != 6) && (app.btl_chr_size[i] != 2)
							&& (item_effect_no_tbl[app.have_item_list[app.itemIdx]][1] >= 4 && item_effect_no_tbl[app.have_item_list[app.itemIdx]][1] <= 6)
							&& app.btl_chr_pos[i] == 2)
						{
							continue;
						}
						if(item_effect_no_tbl[app.have_item_list[app.itemIdx]][1] == KEY_DIR_0)
						{
							if(japan)
							{
								app.btl_dram_draw_name[app.btl_dram_idx_max] = "敵全体";
							}
							else{
								app.btl_dram_draw_name[app.btl_dram_idx_max] = "All Enemies";
							}
							app.btl_dram_draw_idx[app.btl_dram_idx_max] = (short)i;
							allDraw = true;
						}
						else
						{
							// Enemy names are written at their area-ordered row, not at the
							// running count.
							int setIdx = btl_emy_roll_dat_set_idx_get(app,i);
							if(japan)
							{
								// The area name table is indexed by btl_chr_area - 4, so an
								// enemy's area is expected to be 4 or more.
								app.btl_dram_draw_name[setIdx] = tag_area_name[(app.btl_chr_area[i] - 4)] + emy_name_get(app,i);
							}
							else
							{
								app.btl_dram_draw_name[setIdx] = e_tag_area_name[(app.btl_chr_area[i] - 4)] + emy_name_get(app,i);
							}
							app.btl_dram_draw_idx[setIdx] = (short)i;
						}
						// The count grows once for each listed enemy, so Return lands after the
						// last enemy row.
						app.btl_dram_idx_max++;
						++drawCnt;
					}
					else
					{
						if((app.btl_com_dat == 1 && btl_atk_chk(app,i) == 0) || (app.btl_com_dat != 1 && app.btl_chr_size[i] != 4 && app.btl_chr_size[i] != 6 && app.btl_chr_size[i] != 2 && skill_data_tbl[app.skillIdxSta][3] >= 4 && skill_data_tbl[app.skillIdxSta][3] <= 6 && app.btl_chr_pos[i] == 2))
						{
							continue;
						}
						if((app.selBtl == 4 || app.selBtl == 5) && (skill_data_tbl[app.skillIdxSta][3] == KEY_DIR_0 || skill_data_tbl[app.skillIdxSta][3] == KEY_DIR_1))
						{
							if(japan)
							{
								app.btl_dram_draw_name[app.btl_dram_idx_max] = "敵全体";
							}
							else{
								app.btl_dram_draw_name[app.btl_dram_idx_max] = "All Enemies";
							}
							app.btl_dram_draw_idx[app.btl_dram_idx_max] = (short)i;
							allDraw = true;
						}
						else
						{
							int setIdx = btl_emy_roll_dat_set_idx_get(app,i);
							if(japan)
							{
								app.btl_dram_draw_name[setIdx] = tag_area_name[(app.btl_chr_area[i] - 4)] + emy_name_get(app,i);
							}
							else
							{
								app.btl_dram_draw_name[setIdx] = e_tag_area_name[(app.btl_chr_area[i] - 4)] + emy_name_get(app,i);
							}
							app.btl_dram_draw_idx[setIdx] = (short)i;
						}
						app.btl_dram_idx_max++;
						++drawCnt;
					}
				}
			}
			// Once an "all" entry has been written, the scan stops, so one row stands for the
			// whole group.
			if(allDraw == true && drawCnt != 0)
			{
				break;
			}
		}
		if(japan)
		{
			app.btl_dram_draw_name[app.btl_dram_idx_max] = "戻る";
		}
		else{
			app.btl_dram_draw_name[app.btl_dram_idx_max] = "Return";
		}
		// A draw index of -1 marks the Return row.
		app.btl_dram_draw_idx[app.btl_dram_idx_max++] = -1;
		int max = app.btl_dram_idx_max;
		while(app.btl_dram_idx_max < 6)
		{
			for(int i = 0;i < max;++i)
			{
				app.btl_dram_draw_name[app.btl_dram_idx_max] = app.btl_dram_draw_name[i];
				app.btl_dram_draw_idx[app.btl_dram_idx_max++] = app.btl_dram_draw_idx[i];
				if(app.btl_dram_idx_max == KEY_DIR_0)
				{
					break;
				}
			}
			if(app.btl_dram_idx_max == KEY_DIR_0)
			{
				break;
			}
		}
		app.itemIdxKeep = app.itemIdx;
		app.itemIdxStaKeep = app.itemIdxSta;
		// The page starts two rows before the end. For example, two enemies plus Return give 3
		// rows, padding brings that to 6, and itemIdxSta becomes 4.
		app.itemIdxSta = (short)(app.btl_dram_idx_max - 2);
		app.itemIdx = 0;
	}
	/// <summary>
	/// Runs only when the acting character is a player and the KEY_DIR_4 bit of other_flg is clear.
	/// It requests the skill motion on track 1, choosing 10 or KEY_DIR_8 by
	/// skl_hatudou_motion_type, then sets the track 2 standing motion and the end timing.
	/// </summary>
	private void btl_skl_motion_reset(GameLib app)
	{
		if(app.btl_act_que_tbl[0] < app.btl_ply_max && (app.other_flg & KEY_DIR_4) == 0)
		{
			if(skl_hatudou_motion_type[app.skillIdxSta] == 0)
			{
				btl_animation_req(app.scr_hensu[269 + app.btl_act_que_tbl[0]],10,0.05f,1);
				// The standing motion becomes KEY_DIR_0 when any status bit in mask 16128 is set
				// or the written HP is below a fifth of the maximum. For example, with a maximum
				// of 500 the limit is 100, so 99 HP takes that branch. Otherwise motion_chg_chk
				// chooses the motion.
				if((app.btl_chr_stat[app.btl_act_que_tbl[0]] & 16128) != 0 || app.btl_chr_hp_write[app.btl_act_que_tbl[0]] < app.btl_chr_hp_max[app.btl_act_que_tbl[0]] / 5)
				{
					btl_animation_req(app.scr_hensu[269 + app.btl_act_que_tbl[0]],KEY_DIR_0,0,2);
				}
				else
				{
					btl_animation_req(app.scr_hensu[269 + app.btl_act_que_tbl[0]],motion_chg_chk(app,app.btl_act_que_tbl[0],1),0,2);
				}
				obj_ani_end_set(app,9,app.scr_hensu[269 + app.btl_act_que_tbl[0]],3);
			}
			else
			{
				btl_animation_req(app.scr_hensu[269 + app.btl_act_que_tbl[0]],KEY_DIR_8,act_fade_time[app.scr_hensu[269 + app.btl_act_que_tbl[0]]],1);
				if((app.btl_chr_stat[app.btl_act_que_tbl[0]] & 16128) != 0 || app.btl_chr_hp_write[app.btl_act_que_tbl[0]] < app.btl_chr_hp_max[app.btl_act_que_tbl[0]] / 5)
				{
					btl_animation_req(app.scr_hensu[269 + app.btl_act_que_tbl[0]],KEY_DIR_0,0,2);
				}
				else{
					btl_animation_req(app.scr_hensu[269 + app.btl_act_que_tbl[0]],motion_chg_chk(app,app.btl_act_que_tbl[0],1),0,2);
				}
				obj_ani_end_set(app,KEY_DIR_7,app.scr_hensu[269 + app.btl_act_que_tbl[0]],act_fade_frame[app.scr_hensu[269 + app.btl_act_que_tbl[0]]]);
			}
		}
	}
	/// <summary>
	/// Counts the players whose btl_chr_flg3 bit 65536 is set. mode 1 leaves out the actor at the
	/// head of the queue whatever its HP, mode 0 counts only living players, and any other mode
	/// returns 0.
	/// </summary>
	private int trance_chr_num_get(GameLib app,int mode)
	{
		int i;
		int cnt = 0;
		for(i = 0;i < app.btl_ply_max;i++)
		{
			if((app.btl_chr_flg3[i] & 65536) != 0)
			{
				if((mode == 1 && app.btl_act_que_tbl[0] != i) || (mode == 0 && app.btl_chr_hp[i] > 0))
				{
					cnt++;
				}
			}
		}
		return cnt;
	}
}
