
public partial class gameSystem
{
	/// <summary>
	/// Battle main, once a frame from pha_btl. btl_pha: 0 opening, 2 command, 4 action, 5 action
	/// over, 6/7 ally/enemy target, 8/9 skill/item list, 16 escaped, 19 result, 32 damage on screen,
	/// 49 escape question. Victory ends in battle end (gamPha 47), defeat in game over (38).
	/// </summary>
	private void btl_main(GameLib app)
	{
		int i, t;
		int a = app.btl_act_que_tbl[0];
		// The target drum slides up over the command window in 6 steps while a target is chosen,
		// and back down afterwards.
		app.b_menu_act_time = (sbyte)(app.btl_pha == 6 || app.btl_pha == 7 ? 6 : 0);
		if (app.b_menu_act_time_now < app.b_menu_act_time)
		{
			app.b_menu_act_time_now++;
		}
		else if (app.b_menu_act_time_now > app.b_menu_act_time)
		{
			app.b_menu_act_time_now--;
		}
		// The full-screen key of auto battle turns it off; it stops from the next turn.
		if (app.btl_auto_flg && (app.joyTrg & _KEY_DIR_4) != 0)
		{
			app.btl_auto_flg = app.btl_auto_flg_keep = false;
		}
		switch (app.btl_pha)
		{
		case 0:
			// The opening camera move, the boss voice wait and the status bar slide come first.
			if (app.btl_start_mov_time == 0)
			{
				app.btl_start_mov = false;
			}
			if (app.btl_start_mov || app.btl_start_mov_wait > 0)
			{
				if (app.btl_start_mov_wait > 0)
				{
					app.btl_start_mov_wait--;
				}
				break;
			}
			if (app.command_ini_wait_time > 0)
			{
				app.command_ini_wait_time--;
				break;
			}
			// Each battle starts at the plain reward rates with no chest opened, as the skipped
			// fight of pha_btl_ini2 does.
			app.get_gold_late2 = app.get_exp_late2 = app.get_gold_late = app.get_exp_late = 1;
			app.kibako_set_flg = app.kibako_open_flg = false;
			app.btl_retry_flg = 0;
			btl_turn_start(app);
			break;
		case 2:
			app.itemIdx = dram_item_list_ctrl(app, 0, app.joyCnt);
			if ((app.joyTrg & _KEY_DIR_SELECT) == 0)
			{
				break;
			}
			snd_req_sub(app, KEY_DIR_4, 1);
			// The command order is that of btl_str_tbl: flee, defend, item, attack, skill, special,
			// auto. The choice is kept for the next turn (sys_save[64]).
			app.selBtl = app.itemIdx;
			app.scr_hensu[776 + app.scr_hensu[269 + a]] = (short)app.selBtl;
			if (app.selBtl == 0)
			{
				app.genFlg = 0;
				app.btl_pha = 49;
			}
			else if (app.selBtl == 1)
			{
				app.btl_chr_flg[a] |= 1;
				btl_animation_req(app.scr_hensu[269 + a], 4, 0.05f, 1);
				btl_animation_req(app.scr_hensu[269 + a], 5, 0f, 2);
				chr_trans_gauge_add(app, app.scr_hensu[269 + a], 1);
				app.btl_pha = 5;
			}
			else if (app.selBtl == 2)
			{
				app.show_chr = (sbyte)a;
				app.selGrp = 0;
				app.selSys = 1;
				app.itemIdx = app.itemIdxSta = 0;
				app.item_show_mode = 1;
				item_list_make(app, item_grp_tbl[0]);
				app.btl_pha = 9;
			}
			else if (app.selBtl == 3)
			{
				app.btl_com_dat = 1;
				app.skillIdxSta = 0;
				app.ret_btl_pha[app.ret_btl_pha_idx++] = 2;
				app.btl_pha = 7;
				fast_tag_set(app, 1);
				btl_tag_dram_set(app, 1);
				dram_roll_init(1, 1, 450, 262, null, app.btl_dram_draw_name, null, 450, 60, app.btl_dram_idx_max, 5, app.itemIdxSta, 2);
			}
			else if (app.selBtl <= 5)
			{
				// Skills of every job, or the specials (job bit 5).
				app.show_chr = (sbyte)a;
				app.itemIdx = app.itemIdxSta = 0;
				app.item_show_mode = 0;
				use_skill_list_set(app, app.selBtl == 4 ? KEY_DIR_19 : 1 << 5, app.scr_hensu[269 + a], 1);
				app.btl_pha = 8;
			}
			else
			{
				app.btl_auto_flg = app.btl_auto_flg_keep = true;
				btl_auto_act_set(app, a);
			}
			break;
		case 8:
		case 9:
			// The battle branches of the field skill and item lists pick the entry and go on to
			// target choice (6 or 7); the return key, shown while a list is open, goes back to the
			// commands.
			app.sftKeyChg = 3;
			if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
			{
				app.sftKeyChg = 0;
				app.btl_pha = 2;
				break;
			}
			if (app.btl_pha == 8)
			{
				menu_skill_ctrl(app);
			}
			else
			{
				menu_item_ctrl(app);
			}
			if (app.btl_pha == 6 || app.btl_pha == 7)
			{
				app.sftKeyChg = 0;
				btl_tag_dram_set(app, app.btl_pha - 6);
				dram_roll_init(1, 1, 450, 262, null, app.btl_dram_draw_name, null, 450, 60, app.btl_dram_idx_max, 5, app.itemIdxSta, 2);
			}
			break;
		case 6:
		case 7:
			app.itemIdx = dram_item_list_ctrl(app, 1, app.joyCnt);
			t = app.btl_dram_draw_idx[app.itemIdx];
			// selUse follows the cursor; tag_sel_draw marks the targets from it.
			if (t >= 0)
			{
				app.selUse = app.btl_pha == 7 ? t - app.btl_ply_max : t;
			}
			if ((app.joyTrg & _KEY_DIR_SELECT) == 0)
			{
				break;
			}
			if (t < 0)
			{
				// Return: back to the list or the commands it came from.
				app.btl_pha = app.ret_btl_pha[--app.ret_btl_pha_idx];
				app.itemIdx = app.itemIdxKeep;
				app.itemIdxSta = app.itemIdxStaKeep;
				btl_target_reset(app);
				break;
			}
			snd_req_sub(app, KEY_DIR_4, 1);
			if (app.btl_com_dat == 1)
			{
				btl_attack_dat_set(app);
				app.Attack_Target = nor_atk_tag_set(app, (short)a, (short)t);
				nor_atk_act_set(app, a, 0);
			}
			else if (app.btl_com_dat == 2)
			{
				btl_skill_use_dat_set(app, app.itemIdxKeep, t);
			}
			else
			{
				// Attack items play as a skill; the others heal by their table amounts.
				btl_item_use_dat_set(app, app.itemIdxKeep, item_dat_tbl[app.have_item_list[app.itemIdxKeep]][2] == KEY_DIR_15 ? 0 : 1, t);
			}
			break;
		case 49:
			// Keys 16 and 17 are the Stay and Leave buttons of the question.
			if ((app.joyTrg & (_KEY_DIR_4 | _KEY_DIR_5)) != 0)
			{
				app.genFlg = (sbyte)(get_sc_key_idx(app.joyTrg & (_KEY_DIR_4 | _KEY_DIR_5)) - 4);
				app.joyTrg |= _KEY_DIR_SELECT;
			}
			else if ((app.joyTrg & 9) != 0)
			{
				snd_req_sub(app, KEY_DIR_3, 1);
				app.genFlg ^= 1;
			}
			if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
			{
				snd_req_sub(app, KEY_DIR_4, 1);
				app.btl_pha = 2;
				if ((app.genFlg & 1) != 0)
				{
					app.btl_com_dat = 0;
					app.btl_pha = 4;
				}
			}
			else if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
			{
				app.btl_pha = 2;
			}
			break;
		case 4:
			if (app.btl_com_dat == 0)
			{
				btl_escape_set(app);
				break;
			}
			if (app.btlaniTime > 0)
			{
				app.btlaniTime--;
			}
			if (app.btlemyTime > 0)
			{
				app.btlemyTime--;
			}
			if (app.atk_btl_wait > 0)
			{
				app.atk_btl_wait--;
			}
			if (app.btl_com_dat == 1)
			{
				if ((app.other_flg & 8) == 0 && a < app.btl_ply_max)
				{
					btl_atk_snd_flg_set(app, a);
				}
				btl_efe_draw(app, app.Attack_Target);
				// The hit moments fire once; their latches keep them from firing again.
				app.atk_hit_draw_flg = app.atk_hit_draw_flg2 = false;
			}
			else if (app.btl_com_dat == 3)
			{
				if (app.btlaniTime == 0)
				{
					for (i = 0; i < app.tag_set_idx_max; i++)
					{
						if (app.btl_tag_set_tbl[i] != -1)
						{
							btl_efe_draw(app, app.btl_tag_set_tbl[i]);
						}
					}
				}
			}
			else if (app.btlaniTime == 0)
			{
				btl_skill_act_set(app);
			}
			break;
		case 32:
			// Wait until every damage number has run, then apply them.
			if (app.draw_dam_num_chk)
			{
				break;
			}
			if (app.btl_com_dat == 2 || app.btl_com_dat == 9)
			{
				btl_skl_motion_reset(app);
				skl_item_act_set(app, 1, 0, 0, 0);
				skl_item_act_set(app, 2, 0, 0, 0);
			}
			btl_act_end(app, 0);
			break;
		case 5:
			if (app.btldeathTime > 0)
			{
				app.btldeathTime--;
				break;
			}
			// A revive bought on the game-over screen marks the party; the fallen return at full HP.
			for (i = 0; i < app.btl_ply_max; i++)
			{
				if ((app.btl_chr_flg3[i] & 0x80) != 0)
				{
					app.btl_chr_flg3[i] &= ~0x80;
					if (app.btl_chr_hp[i] <= 0)
					{
						revival_set(app, i, 100);
					}
				}
			}
			if (app.btl_mst_max <= 0)
			{
				app.battle_end_flg = true;
				app.result_start_flg = true;
				btl_msg_log_clear(app);
				result_chr_pos_set(app);
				btl_pha_result_ini_set(app);
				for (i = 0; i < app.btl_ply_max; i++)
				{
					exp_dat_set(app, i, app.btl_get_exp + app.btl_get_exp_bonus);
					skl_point_dat_set(app, i, app.btl_get_skill_point + app.btl_get_skill_point_bonus);
				}
			}
			else if (app.btl_ply_death >= app.btl_ply_max)
			{
				app.zenmetu_flg = app.battle_end_flg = true;
				app.battle_flg = false;
				app.scr_flg[38] = 1;
				btl_end_fbx_mov(app);
				bgm_stop(app);
				app.gamPha = 38;
			}
			else
			{
				btl_turn_next(app);
			}
			break;
		case 16:
			app.gamPha = KEY_DIR_ASTER;
			break;
		case 19:
			// Result: a tap ends the level-up slides, then steps through the learned skills and the
			// spoils, then ends the battle.
			if ((app.joyTrg & (_KEY_DIR_0 | _KEY_DIR_SELECT)) == 0)
			{
				break;
			}
			if ((app.result_phase & 1) == 0)
			{
				if (party_lvup_ani_end_chk(app, -1) != 0)
				{
					break;
				}
				app.result_phase |= 1;
				if (party_skill_get_chk(app, 0) != 0)
				{
					app.result_phase |= 4;
					break;
				}
			}
			else if ((app.result_phase & 4) != 0)
			{
				for (i = 0; i < app.btl_ply_max; i++)
				{
					if (app.get_skill_tbl_idx[i] < now_get_skill_max(app, i))
					{
						app.get_skill_tbl_idx[i]++;
						app.lvup_ani[0][i] = 0;
					}
				}
				if (party_skill_get_chk(app, 1) < app.btl_ply_max)
				{
					break;
				}
				app.result_phase &= ~4;
			}
			if ((app.result_phase & 2) == 0 && app.get_item_cnt > 0)
			{
				app.result_phase |= 2;
				app.btlaniTime = 0;
				break;
			}
			snd_req_sub(app, KEY_DIR_4, 1);
			app.battle_flg = false;
			app.gamPha = KEY_DIR_ASTER;
			break;
		}
	}

	/// <summary>
	/// Ends the turn of the fighter that acted (now_turn_chr): its statuses wear on, it pays one
	/// round of turn time, every living fighter gains its speed, and it is sorted back into the
	/// queue by its time. A fighter that fell is already out of the queue.
	/// </summary>
	private void btl_turn_next(GameLib app)
	{
		int i;
		int a = app.now_turn_chr;
		if (app.btl_chr_hp[a] > 0)
		{
			for (i = 0; i < stat_darw_list.Length; i++)
			{
				if ((app.btl_chr_stat[a] & stat_darw_list[i]) != 0)
				{
					stat_counter_reset(app, a, (int)stat_darw_cnt_tbl[i], stat_darw_list[i], 0);
				}
			}
			if ((app.btl_chr_flg[a] & 0x2000) != 0)
			{
				stat_counter_reset(app, a, 7, 0x2000, 1);
			}
			btl_stat_msg_set(app, a);
			app.btl_act_que_time_cnt[a] -= app.btl_act_stn_time * (app.btl_chr_max - app.btl_chr_death);
		}
		for (i = 0; i < app.btl_chr_max; i++)
		{
			if (app.btl_chr_hp[i] > 0)
			{
				app.btl_act_que_time_cnt[i] += app.btl_chr_agl[i] + app.btl_chr_agl2[i] + app.btl_chr_agl[i] * (app.btl_chr_add_agl[i] + app.btl_chr_add_agl2[i]) / 100;
			}
		}
		// btl_que_chr_sort cannot leave a fighter at the head of the queue, so one still ahead of
		// the next in line keeps the head and acts again.
		if (app.btl_chr_hp[a] > 0 && app.btl_act_que_time_cnt[a] <= app.btl_act_que_time_cnt[app.btl_act_que_tbl[1]])
		{
			btl_que_chr_sort(app, a);
		}
		btl_turn_start(app);
	}

	/// <summary>
	/// Starts the turn of the head of the queue: a party member gets the command drum (phase 2) or
	/// its auto-battle choice; an enemy thinks and acts.
	/// </summary>
	private void btl_turn_start(GameLib app)
	{
		int i, n, t, s = -1;
		int a;
		btl_data_ini(app);
		a = app.btl_act_que_tbl[0];
		// A guard lasts until the guarding fighter's next turn.
		app.btl_chr_flg[a] &= ~1;
		app.btl_pha = 4;
		if (a < app.btl_ply_max)
		{
			if (app.btl_auto_flg)
			{
				btl_auto_act_set(app, a);
			}
			else
			{
				app.btl_pha = 2;
			}
		}
		else
		{
			int m = a - app.btl_ply_max;
			// btl_mon_thk_tbl gives the skill chance; one of the monster's skills is drawn.
			if (srnd(app) % 100 < btl_mon_thk_tbl[app.btl_mst_thk[m]][1])
			{
				for (i = n = 0; i < 5; i++)
				{
					if (app.btl_emy_skill[m][i] >= 0)
					{
						n++;
					}
				}
				if (n > 0)
				{
					n = srnd(app) % n;
					for (i = 0; s < 0; i++)
					{
						if (app.btl_emy_skill[m][i] >= 0 && n-- == 0)
						{
							s = app.btl_emy_skill[m][i];
						}
					}
					if (app.btl_chr_sp[a] < skill_data_tbl[s][0])
					{
						s = -1;
					}
				}
			}
			// Target: a locked member, the most hurt member (think rule 1), else any living member.
			t = -1;
			if (app.tag_lock_idx[m] >= 0 && app.btl_chr_hp[app.tag_lock_idx[m]] > 0)
			{
				t = app.tag_lock_idx[m];
			}
			else if (app.btl_mst_tag_thk[m] == 1)
			{
				t = hp_down_chr_get(app, 100, -1);
			}
			if (t < 0)
			{
				t = target_reset(app, srnd(app) % app.btl_ply_max, 1);
			}
			if (s >= 0)
			{
				// Physical monster skills hit like attacks (command 9), the others as energi (2).
				app.btl_com_dat = skill_data_tbl[s][2] == 1 || skill_data_tbl[s][2] == 3 ? 9 : 2;
				app.skillIdxSta = app.k_skl_idx = s;
				app.btl_chr_skill[a] = (short)s;
				app.btl_chr_skill_tag[a] = (sbyte)t;
				app.btl_chr_flg[a] |= 4;
				app.btl_effect = KEY_DIR_12;
				app.btlaniTime = KEY_DIR_0;
			}
			else
			{
				app.btl_com_dat = 1;
				app.skillIdxSta = 0;
				app.btl_effect = KEY_DIR_1;
				app.startbtlaniTime = app.btlaniTime = 8;
				app.btlemyTime = (sbyte)(app.btl_auto_flg ? 2 : 4);
				app.btl_chr_flg[a] |= 2;
				app.Attack_Target = nor_atk_tag_set(app, (short)a, (short)t);
				nor_atk_act_set(app, a, 0);
			}
		}
		btl_cam_alpha_tra_reset(app, 2);
	}

	/// <summary>
	/// Auto battle for party member a: auto_brain_set picks the action; a normal attack still needs
	/// its motion and hit roll.
	/// </summary>
	private void btl_auto_act_set(GameLib app, int a)
	{
		auto_brain_set(app, a);
		if (app.btl_pha == 4 && app.btl_com_dat == 1)
		{
			nor_atk_act_set(app, a, 0);
		}
	}

	/// <summary>
	/// Resolves the skill skillIdxSta of the head of the queue on btl_chr_skill_tag: pays its EP (or
	/// boost slots for the specials 80-95), then heals (kind 9) or rolls each target's hit and
	/// spreads the damage over its hits. Phase 32 then waits for the numbers.
	/// </summary>
	private void btl_skill_act_set(GameLib app)
	{
		int i, t, dam, hits;
		int a = app.btl_act_que_tbl[0];
		int s = app.skillIdxSta;
		int cost = skill_data_tbl[s][0];
		string name;
		if (a < app.btl_ply_max)
		{
			int c = app.scr_hensu[269 + a];
			cost = ace_shouhi_sp_get(app, a, cost, s);
			if (s >= 80 && s < 96)
			{
				app.scr_hensu[792 + c] -= (short)cost;
				app.sp_skill_use_cnt++;
			}
			else
			{
				app.btl_chr_sp[a] -= cost;
				if (cost > 0)
				{
					app.non_ep_use_flg = false;
				}
			}
			name = get_chr_name(app, c);
			btl_animation_req(c, 9, 0.05f, 1);
		}
		else
		{
			app.btl_chr_sp[a] -= cost;
			name = emy_name_get(app, a);
			btl_emy_animation_req(a - app.btl_ply_max, btl_emy_ani_idx_chk(app, a, 7), 0.05f, 1);
			btl_emy_animation_req(a - app.btl_ply_max, btl_emy_ani_idx_chk(app, a, 1), 0f, 2);
		}
		if (app.btl_chr_sp[a] < 0)
		{
			app.btl_chr_sp[a] = 0;
		}
		app.btl_chr_sp_write[a] = app.btl_chr_sp[a];
		if (a < app.btl_ply_max)
		{
			app.scr_hensu[410 + app.scr_hensu[269 + a]] = (short)app.btl_chr_sp[a];
		}
		if (japan)
		{
			btl_msg_log_set(app, name + "の", skill_name_tbl[s], 30);
		}
		else
		{
			btl_msg_log_set(app, name + ": ", e_skill_name_tbl[s], 30);
		}
		app.btl_skl_msg_flg = true;
		app.skill_act_flg = true;
		// A target that fell meanwhile gives way to another living one of its side.
		t = target_reset(app, app.btl_chr_skill_tag[a], 1);
		btl_target_reset(app);
		skl_target_set(app, t, skill_data_tbl[s][3]);
		tag_req_wait_set(app, t);
		app.Attack_Target = app.btl_tag_set_tbl[0];
		skl_item_act_set(app, 0, 0, app.Attack_Target, 0);
		hits = skl_atk_num_get(app, s, app.btl_chr_hp_write[a], app.btl_chr_sp_write[a], 0);
		for (i = 0; i < app.tag_set_idx_max; i++)
		{
			t = app.btl_tag_set_tbl[i];
			if (t == -1)
			{
				continue;
			}
			if (skill_data_tbl[s][2] == 9)
			{
				dam_draw_req(app, t, heel_hp_damage_get(app, app.btl_chr_mnd[a] + app.btl_chr_mnd2[a], s, t), 0, 20, KEY_DIR_8);
				continue;
			}
			atk_hit_chk(app, a, t, 0);
			if (!app.attack_hit_flg)
			{
				dam_draw_req(app, t, 0, 0, 20, KEY_DIR_8);
				continue;
			}
			// Physical skills (kinds 1 and 3) use STR against DEF, the others MND against MDEF. The
			// power is a percentage.
			dam = btl_damage_get(app, a, t, skill_data_tbl[s][2] == 1 || skill_data_tbl[s][2] == 3 ? 0 : 1) * skl_pw_data_get(app, s, a, 0) / 100;
			plu_hit_dam_set(app, t, dam, KEY_DIR_8, hits, 1, a, 2);
			skl_ran_efe_req(app, KEY_DIR_8, t, 0, 1);
		}
		app.btl_pha = 32;
	}

	/// <summary>
	/// Draws the battle screen over the 3D scene: requested and queued 2D effects, idle motions,
	/// enemy HP bars with status lines, the turn order and target marks. It also asks cock_wrt for
	/// the result screen (bit 2048) or the skill and item list (bit 4).
	/// </summary>
	private void btl_char_disp(GameLib app)
	{
		int i;
		// Status lines step every 60 frames. The status bar counts the party timer down.
		if (app.draw_stat_str_chg_tim == 0)
		{
			app.draw_stat_str_chg_tim = 60;
			for (i = 0; i < app.btl_ply_max; i++)
			{
				btl_stat_draw_idx_step(app, i);
			}
		}
		if (app.emy_draw_stat_str_chg_tim > 0)
		{
			app.emy_draw_stat_str_chg_tim--;
		}
		else
		{
			app.emy_draw_stat_str_chg_tim = 60;
			for (i = app.btl_ply_max; i < app.btl_chr_max; i++)
			{
				btl_stat_draw_idx_step(app, i);
			}
		}
		// Requested effects start here once their wait has run out; efe_control then frees them.
		draw_req_effect(0, 500);
		draw_2d_req_draw(app);
		if (app.btl_result_flg)
		{
			app.cptDrw |= 2048;
			return;
		}
		if (app.btl_pha == 8 || app.btl_pha == 9)
		{
			app.cptDrw |= 4;
			return;
		}
		for (i = 0; i < app.btl_ply_max; i++)
		{
			if (app.btl_chr_hp[i] > 0)
			{
				btl_chr_ani_ctrl(app, app.scr_hensu[269 + i], 0);
			}
		}
		for (i = app.btl_ply_max; i < app.btl_chr_max; i++)
		{
			if (app.btl_chr_hp[i] > 0)
			{
				btl_emy_ani_ctrl(app, i - app.btl_ply_max, 0);
				emy_hp_bar_draw(app, i, app.btl_chr_down_x[i], app.btl_chr_top_y[i]);
			}
		}
		que_tbl_move_chk(app, 0);
		if (app.btl_pha == 4 || app.btl_pha == 6 || app.btl_pha == 7)
		{
			tag_sel_draw(app);
		}
	}

	/// <summary>
	/// Moves idx's shown status line on to the next one in its list.
	/// </summary>
	private void btl_stat_draw_idx_step(GameLib app, int idx)
	{
		app.btl_stat_draw_idx[idx]++;
		if (app.btl_stat_draw_idx[idx] >= app.btl_stat_draw_max[idx])
		{
			app.btl_stat_draw_idx[idx] = 0;
		}
	}

	/// <summary>
	/// Draws the status line of fighter party_idx now due (btl_stat_msg_set fills the list) at x, p3,
	/// with the turns it has left.
	/// </summary>
	private void btl_stat_msg_draw(GameLib app, int party_idx, int x, int p3)
	{
		int n = app.btl_stat_draw_idx[party_idx];
		if (n >= app.btl_stat_draw_max[party_idx] || app.btl_chr_hp[party_idx] <= 0)
		{
			return;
		}
		string str = app.btl_stat_draw_str[party_idx, n];
		if (app.btl_stat_draw_cnt[party_idx, n] > 0)
		{
			str += " " + get_str_large_num(app, app.btl_stat_draw_cnt[party_idx, n], 1);
		}
		__setColor(app, 0xffff00);
		setShadowColor(app, 0);
		drawString_sub(app, str, x, p3, 8);
	}

	/// <summary>
	/// 1 when a party member's normal attack can reach enemy chrIdx: it is alive and not an opened
	/// chest, and stands in front, is big (sizes 2, 4, 6) or has no living enemy in front of it.
	/// </summary>
	private int btl_atk_chk(GameLib app, int chrIdx)
	{
		if (app.btl_chr_hp[chrIdx] <= 0 || (app.btl_chr_flg[chrIdx] & 131072) != 0)
		{
			return 0;
		}
		if (app.btl_chr_pos[chrIdx] != 2 || app.forward_cnt <= 0 || app.btl_chr_size[chrIdx] == 2 || app.btl_chr_size[chrIdx] == 4 || app.btl_chr_size[chrIdx] == 6)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Chance in % that party member p1 attacks again after its target fell: its speed against the
	/// battle's mean speed, 25 at equal speed and at most 50. Enemies never do.
	/// </summary>
	private int datk_rand_get(GameLib app, short p1)
	{
		int r;
		if (p1 >= app.btl_ply_max || app.btl_act_stn_time <= 0)
		{
			return 0;
		}
		r = (app.btl_chr_agl[p1] + app.btl_chr_agl2[p1]) * 25 / app.btl_act_stn_time;
		return r > 50 ? 50 : r;
	}

	/// <summary>
	/// Percentage of its standard height that enemy c is drawn at: its model scale, at most 100.
	/// Callers lift larger enemies by the extra height themselves.
	/// </summary>
	private int emy_draw_rate_get(GameLib app, int c)
	{
		int r = (int)(app.btl_chr_scale[c, 1] * 100f);
		return r > 100 ? 100 : r;
	}

	/// <summary>
	/// Sets up idx's normal attack on Attack_Target: the hit roll, the effect, the attack motion
	/// and then the idle one. On a counter (other_flg bit 8) the roll and effect are already made
	/// and only the motion plays. p2 is passed on to atk_hit_chk.
	/// </summary>
	private void nor_atk_act_set(GameLib app, int idx, int p2)
	{
		int tag = app.Attack_Target;
		app.act_chr_idx = (short)idx;
		app.atk_hit_draw_flg = app.atk_hit_draw_flg2 = app.atk_hit_draw_flg_chk = app.atk_hit_draw_flg_chk2 = false;
		if ((app.other_flg & 8) == 0)
		{
			atk_hit_chk(app, idx, tag, p2);
			app.nor_atk_hit_flg[tag] = app.attack_hit_flg;
			app.battle_efe_idx = (short)btl_nor_atk_efe_set(app, idx, tag + 1);
		}
		if (idx < app.btl_ply_max)
		{
			btl_animation_req(app.scr_hensu[269 + idx], KEY_DIR_9, 0.05f, 1);
			btl_animation_req(app.scr_hensu[269 + idx], motion_chg_chk(app, idx, 1), 0f, 2);
		}
		else
		{
			btl_emy_animation_req(idx - app.btl_ply_max, btl_emy_ani_idx_chk(app, idx, 4), 0.05f, 1);
			btl_emy_animation_req(idx - app.btl_ply_max, btl_emy_ani_idx_chk(app, idx, 1), 0f, 2);
		}
	}

	/// <summary>
	/// Clears the hit and critical marks of the normal attack and its hit count at the end of an
	/// action.
	/// </summary>
	private void nor_atk_flg_reset(GameLib app)
	{
		for (int i = 0; i < KEY_DIR_0; i++)
		{
			app.nor_atk_hit_flg[i] = false;
			app.nor_atk_cri_flg[i] = false;
		}
		app.nor_atk_num = 1;
		app.atk_hit_draw_flg = app.atk_hit_draw_flg2 = false;
	}

	/// <summary>
	/// The fighter that p1's normal attack really hits: p2 when it can be hit, else on the enemy
	/// side the first enemy that can, on the party side any living member. It becomes the only
	/// entry of the target table.
	/// </summary>
	private short nor_atk_tag_set(GameLib app, short p1, short p2)
	{
		int tag = p2;
		if (tag >= app.btl_ply_max)
		{
			if (app.btl_chr_hp[tag] <= 0 || (p1 < app.btl_ply_max && btl_atk_chk(app, tag) == 0))
			{
				for (int i = app.btl_ply_max; i < app.btl_chr_max; i++)
				{
					if (app.btl_chr_hp[i] > 0 && (p1 >= app.btl_ply_max || btl_atk_chk(app, i) != 0))
					{
						tag = i;
						break;
					}
				}
			}
		}
		else
		{
			tag = target_reset(app, tag, 1);
		}
		btl_target_reset(app);
		return btl_target_set(app, tag);
	}

	/// <summary>
	/// 1 when fighter idx turns an energi skill (command 2) back on its user: it is alive and holds
	/// magic reflect (btl_chr_flg bit 0x2000).
	/// </summary>
	private int reflect_chk(GameLib app, int idx)
	{
		if (app.btl_com_dat == 2 && app.btl_chr_hp[idx] > 0 && (app.btl_chr_flg[idx] & 0x2000) != 0)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Staggers an action over its targets: tag is hit first and each further target in the table 5
	/// frames after the one before.
	/// </summary>
	private void tag_req_wait_set(GameLib app, int tag)
	{
		int w = 5;
		tag_req_wait_reset(app);
		for (int i = 0; i < app.tag_set_idx_max; i++)
		{
			if (app.btl_tag_set_tbl[i] != -1 && app.btl_tag_set_tbl[i] != tag)
			{
				app.btl_req_wait_time[app.btl_tag_set_tbl[i]] = (sbyte)w;
				w += 5;
			}
		}
	}

	private void tag_req_wait_reset(GameLib app)
	{
		for (int i = 0; i < KEY_DIR_0; i++)
		{
			app.btl_req_wait_time[i] = 0;
		}
	}

	/// <summary>
	/// Lists in have_item_list the skills character m has learned whose job is in the bit mask p1
	/// (skill / 16: jobs 0-4, and 5 for the specials 80-95). In battle (p3 1) the field-only skills
	/// (kind 11) are left out.
	/// </summary>
	private void use_skill_list_set(GameLib app, int p1, int m, int p3)
	{
		app.have_item_list_max = 0;
		for (int i = 0; i < 96; i++)
		{
			if ((p1 & 1 << i / 16) != 0 && sint_bit_get(app, app.scr_hensu, 602 + m * KEY_DIR_3, KEY_DIR_3, i + 1) != 0 && (p3 != 1 || skill_data_tbl[i][2] != 11))
			{
				app.have_item_list[app.have_item_list_max++] = (short)i;
			}
		}
	}

	/// <summary>
	/// Fills monster_dat_tbl and btl_emy_lv, packed in slot order, for the monsters that
	/// now_monster_set placed for encounter group j, from their rows in monster_para_tbl.
	/// </summary>
	private void monster_set(GameLib app, int j)
	{
		int i, k, c, l = 0;
		for (i = 0; i < 6; i++)
		{
			if (app.now_monster_group_tbl[i] < 0)
			{
				continue;
			}
			for (k = 0; monster_para_tbl[k][0] != app.now_monster_group_tbl[i]; k++)
			{
			}
			for (c = 0; c < 20; c++)
			{
				app.monster_dat_tbl[l][c] = monster_para_tbl[k][c + 1];
			}
			app.btl_emy_lv[l] = monster_para_tbl[k][4];
			l++;
		}
	}
}
