public partial class gameSystem
{
	private void btl_efe_draw(gameSystem.GameLib app, int idx)
	{
		int atk = 0;
		int tag = 0;
		int heal_num = 0;
		int dam_save;
		int wait = app.keep_atk_wait;
		int drain;
		int dam_type;
		int hue1 = 1;
		bool flg = false;
		// Skips the whole draw when all of these hold: btlemyTime is nonzero, the queue head is an
		// enemy, the target is an enemy with no HP left, auto battle is off and the KEY_DIR_10
		// save setting is nonzero.
		if (app.btlemyTime != 0 && app.btl_act_que_tbl[0] >= app.btl_ply_max && app.btl_chr_hp[idx] <= 0 && idx >= app.btl_ply_max && !app.btl_auto_flg && app.sys_save[KEY_DIR_10] != 0)
		{
			return;
		}
		switch (app.btl_effect)
		{
		case 14:
		{
			// Item effects are applied only once btlaniTime has reached zero, so the results
			// appear after the use animation ends.
			if (app.btlaniTime != 0)
			{
				break;
			}
			// Continues only when there is no buff effect index or the indexed buff has no effect
			// number (-1).
			if (app.battle_efe_idx == -1 || this.shared_data.efe_buff_data_efe_no[(int)app.battle_efe_idx] == -1)
			{
				app.attack_hit_flg = true;
				// A target whose btl_chr_def entry is -1 takes nothing. Effect 189 is shown and
				// resist_flg is set, unless column 2 of the current skill row is 1, in which case
				// the phase simply advances.
				if (app.btl_chr_def[idx] == -1)
				{
					if (this.skill_data_tbl[app.skillIdxSta][2] != 1)
					{
						this.efe_pos_set(app, idx, 0);
						// For a big enemy the effect is placed with a depth of 0 instead of
						// efe_pos[2]. The same pattern repeats for every effect_request in this
						// file.
						if (app.big_emy_flg && idx >= app.btl_ply_max)
						{
							this.effect_request(189, app.efe_pos[0], app.efe_pos[1], 0, idx + 1, 0, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
						}
						else
						{
							this.effect_request(189, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], idx + 1, 0, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
						}
						app.resist_flg = true;
					}
					app.btl_pha = 32;
				}
				else if (app.btl_chr_hp[idx] > 0)
				{
					app.dam_draw_position = 0;
					// A damage point of -1 combined with an item mask that has neither 1073741824
					// nor 4194304 set selects a non-numeric effect. The else-if chain tests mask
					// bits in a fixed order, and the first set bit wins. Bit 512 matches here but
					// does nothing for a living target.
					if (app.btl_damage_point == -1 && (this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 1077936128) == 0)
					{
						app.btl_pha = 32;
						if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 512) != 0)
						{
						}
						else if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 536870912) != 0)
						{
							this.chr_trans_gauge_add(app, app.scr_hensu[269 + idx], 5);
							if (japan)
							{
								this.btl_msg_log_set2(app, "スロットが回復した！", 28);
							}
							else
							{
								this.btl_msg_log_set2(app, "Slots restored!", 28);
							}
						}
						else if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 4096) != 0)
						{
							tag = this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][3];
							// The four para_chg_dat_set branches differ only in the parameter slot
							// (1, 2, 0, 3) and the value (12, 13, 11, 14). The amount comes from
							// column 3 of the item row.
							this.para_chg_dat_set(app, idx, tag, 0, 1, 5, 5, 12, 100, 1);
						}
						else if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 8192) != 0)
						{
							tag = this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][3];
							this.para_chg_dat_set(app, idx, tag, 0, 2, 5, 5, 13, 100, 1);
						}
						else if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 16384) != 0)
						{
							tag = this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][3];
							this.para_chg_dat_set(app, idx, tag, 0, 0, 5, 5, 11, 100, 1);
						}
						else if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 32768) != 0)
						{
							tag = this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][3];
							this.para_chg_dat_set(app, idx, tag, 0, 3, 5, 5, 14, 100, 1);
						}
						else if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 8388608) != 0)
						{
							tag = this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][3];
							this.para_all_up_set(app, idx, tag, 0);
						}
						else if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 524288) != 0)
						{
							if (idx < app.btl_ply_max)
							{
								// Only party members get this. Maximum HP and EP are raised to
								// 9999 only if they are below it, and the current and displayed
								// values are forced to 9999. An enemy target instead gets a zero
								// dam_draw_req.
								if (app.btl_chr_hp_max[idx] < 9999)
								{
									app.btl_chr_hp_max[idx] = 9999;
								}
								app.btl_chr_hp[idx] = 9999;
								app.btl_chr_hp_write[idx] = 9999;
								if (app.btl_chr_sp_max[idx] < 9999)
								{
									app.btl_chr_sp_max[idx] = 9999;
								}
								app.btl_chr_sp[idx] = 9999;
								app.btl_chr_sp_write[idx] = 9999;
								if (japan)
								{
									this.btl_msg_log_set2(app, "ＨＰとＥＰが９９９９になった！", 28);
								}
								else
								{
									this.btl_msg_log_set2(app, "HP & EP increased to 9999!", 28);
								}
							}
							else
							{
								this.dam_draw_req(app, idx, 0, 0, 10, 0);
							}
						}
						else if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 65536) != 0)
						{
							// The bonus stacks by 25 per use and is capped at 100. For example, 80
							// becomes 105 and is clamped to 100.
							app.rare_percentage_up += 25;
							if (app.rare_percentage_up > 100)
							{
								app.rare_percentage_up = 100;
							}
							this.btl_target_reset(app);
						}
						else if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 128) != 0)
						{
							this.kyoutuu_stat_set(app, idx, 14, 0, this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][3], 0, 1);
						}
						else if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 256) != 0)
						{
							this.kyoutuu_stat_set(app, idx, 8, 0, this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][3], 0, 1);
						}
						else if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 2048) != 0)
						{
							// Column 3 chooses the flag: 0 sets the gold flag, and any other value
							// sets the exp flag. Both branches reset the target selection.
							if (this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][3] == 0)
							{
								app.btl_gold_up_flg = true;
							}
							else
							{
								app.btl_exp_up_flg = true;
							}
							this.btl_target_reset(app);
						}
						else
						{
							// When no listed bit matches, column 3 is treated as the status to
							// clear.
							this.btl_statu_reset(app, idx, this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][3]);
						}
						// Clears bit 0x10000000 of the acting character's flags, because
						// -268435457 is the complement of 268435456.
						app.btl_chr_flg[(int)app.btl_act_que_tbl[0]] &= -268435457;
					}
					else
					{
						// Equipment 225 on the user doubles every numeric amount drawn below
						// through hue1.
						if (this.chr_soubi_chk(app, (int)app.btl_act_que_tbl[0], 225) != 0)
						{
							hue1 = 2;
						}
						if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 2) != 0)
						{
							// With bits 2 and 1 both set, two numbers are drawn. The first is an
							// amount from item_heal_hmp_add_tbl, indexed by the item's
							// item_dat_tbl column 2 minus 14. The second is btl_damage_point as
							// type 1, drawn after the position is reset to 0.
							if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 1) != 0)
							{
								this.dam_draw_req(app, idx, (int)this.item_heal_hmp_add_tbl[0][this.item_dat_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] - 14] * hue1, 0, 10, 0);
								app.dam_draw_position = 0;
								this.dam_draw_req(app, idx, app.btl_damage_point * hue1, 1, 20, 4);
							}
							else
							{
								this.dam_draw_req(app, idx, app.btl_damage_point * hue1, 1, 20, 0);
							}
						}
						else if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 1073741824) != 0)
						{
							// heal_num is the number of cure passes: 1 normally, or 2 with
							// equipment 225. When column 3 is 1, it becomes heal_stat_tbl.Length +
							// 1, which is enough passes to clear the 33554432 flag and then every
							// listed status.
							heal_num = 1;
							if (this.chr_soubi_chk(app, (int)app.btl_act_que_tbl[0], 225) != 0)
							{
								heal_num = 2;
							}
							if (this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][3] == 1)
							{
								heal_num = (short)(this.heal_stat_tbl.Length + 1);
							}
							tag = 0;
							while (tag < heal_num)
							{
								// Each pass removes one thing. It first clears flag2 bit 33554432
								// and restores the saved scale. Otherwise it resets the first
								// status, in heal_stat_tbl order, that the target has. A pass that
								// finds nothing changes nothing.
								if ((app.btl_chr_flg2[idx] & 33554432) != 0)
								{
									app.btl_chr_flg2[idx] &= -33554433;
									this.btl_chr_scale_req_set(app, idx, (int)(app.btl_chr_scale_kp[idx, 0] * 100f), 30, 10);
								}
								else
								{
									int k = 0;
									while (k < this.heal_stat_tbl.Length)
									{
										if ((app.btl_chr_stat[idx] & this.heal_stat_tbl[k]) != 0)
										{
											break;
										}
										k++;
									}
									if (k < this.heal_stat_tbl.Length)
									{
										this.btl_statu_reset(app, idx, this.heal_stat_tbl[k]);
									}
								}
								tag++;
							}
						}
						else
						{
							this.dam_draw_req(app, idx, app.btl_damage_point * hue1, 0, 20, 0);
						}
						app.btl_pha = 32;
					}
				}
				else if ((this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][2] & 512) != 0 && (app.btl_chr_flg3[idx] & 65536) == 0)
				{
					// Column 3 is the revive amount, doubled by equipment 225 and capped at 100.
					// For example, 60 becomes 120 and is clamped to 100.
					heal_num = this.item_effect_no_tbl[(int)app.have_item_list[app.itemIdxKeep]][3];
					if (this.chr_soubi_chk(app, (int)app.btl_act_que_tbl[0], 225) != 0)
					{
						heal_num *= 2;
						if (heal_num > 100)
						{
							heal_num = 100;
						}
					}
					this.revival_set(app, idx, heal_num);
					app.btl_pha = 32;
					this.btl_msg_log_clear(app);
					app.btl_chr_flg[(int)app.btl_act_que_tbl[0]] &= -268435457;
				}
				else
				{
					app.btl_pha = 32;
				}
			}
			break;
		}
		case 13:
		case 20:
		{
			// Normally the queue head attacks idx. When other_flg bit 8 is set the roles swap:
			// Attack_Target hits the queue head. This happens only if Attack_Target equals
			// btl_counter_use_idx; otherwise nothing is drawn this call.
			atk = (int)app.btl_act_que_tbl[0];
			tag = idx;
			if ((app.other_flg & 8) != 0)
			{
				atk = (int)app.Attack_Target;
				tag = (int)app.btl_act_que_tbl[0];
				if (atk != app.btl_counter_use_idx)
				{
					break;
				}
			}
			// Bit 512 is cleared on every call so it is set only on a frame where a critical or
			// link hit is being shown.
			app.other_flg &= -513;
			if (app.atk_hit_draw_flg || app.atk_hit_draw_flg2 || (atk >= app.btl_ply_max && app.btlaniTime == 6))
			{
				if ((app.other_flg & 256) != 0 || app.nor_atk_cri_flg[tag])
				{
					app.other_flg |= 512;
					this.vib_time_set(app, 3);
					if (atk < app.btl_ply_max && app.atk_critical_flg)
					{
						app.atk_critical_flg = false;
					}
				}
			}
			// While the animation runs, only the vibration and critical handling above take place.
			// Damage is applied on the frame where btlaniTime is zero, or whenever
			// atk_hit_draw_flg2 is set.
			if (app.btlaniTime != 0 && !app.atk_hit_draw_flg2)
			{
				break;
			}
			int atk_num = app.nor_atk_num;
			int i = 0;
			while (i < atk_num)
			{
				// Each hit of a multi-hit attack recomputes its damage. A miss, or a target with
				// any bit of 17301504 set, gets 0. Any other hit gets at least 1, and flg records
				// that something landed.
				app.btl_damage_point = this.btl_damage_get(app, atk, tag, 0);
				app.atk_dam_late = 1;
				if (!app.nor_atk_hit_flg[tag] || (app.btl_chr_flg[tag] & 17301504) != 0)
				{
					app.btl_damage_point = 0;
				}
				else
				{
					flg = true;
					if (app.btl_damage_point <= 0)
					{
						app.btl_damage_point = 1;
					}
				}
				if (app.btl_damage_point > 1)
				{
					if (atk_num >= 1)
					{
						// Damage is scaled through a long so the product cannot overflow int. For
						// example, a table entry of 80 turns 1200 into 960.
						long dam = (long)app.btl_damage_point;
						app.btl_damage_point = (int)(dam * this.nor_skill_link_dam_tbl[atk_num - 1] / 100L);
					}
					app.btl_damage_point = this.nor_atk_dam_chk_chk(app, atk, tag, app.btl_damage_point);
					if (!app.nor_atk_hit_flg[tag] || (app.btl_chr_flg[tag] & 17301504) != 0)
					{
						app.btl_damage_point = this.damage_counter_stop(app, app.btl_damage_point, 0);
					}
				}
				// Critical, link or bit-256 hits show effect 187, switch to damage type 6, and
				// delay the number by 8 extra frames.
				dam_type = 2;
				if ((app.other_flg & 256) != 0 || app.renkei_atk_clr_flg[atk] || app.nor_atk_cri_flg[tag])
				{
					this.efe_pos_set(app, tag, 0);
					if (app.big_emy_flg && tag >= app.btl_ply_max)
					{
						this.effect_request(187, app.efe_pos[0], app.efe_pos[1], 0, tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
					}
					else
					{
						this.effect_request(187, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
					}
					dam_type = 6;
					wait += 8;
				}
				// The value returned by dam_draw_req_sub is negated before it is accumulated in
				// dam_keep_tbl, which is compared against HP to count overkills. Each hit adds 5
				// frames to wait, so a wait of 10 with a critical first hit draws at 18, and the
				// next hit starts from 23.
				app.btl_damage_point = this.dam_draw_req_sub(app, tag, app.btl_damage_point, wait, dam_type);
				wait += 5;
				app.btl_damage_point *= -1;
				app.all_damage_point = app.btl_damage_point;
				if (app.btl_damage_point != 0)
				{
					app.dam_keep_tbl[tag] += app.btl_damage_point;
					if (app.btl_chr_hp[tag] <= app.dam_keep_tbl[tag])
					{
						app.over_kill_num[tag]++;
					}
					this.skl_combo_num_add(app, atk);
				}
				dam_save = app.btl_damage_point;
				// Follow-up damage is applied once, only after a hit that did damage. Clearing bit
				// 256 and the link flag keeps later hits from being shown as criticals. dam_save
				// restores the main hit's value afterward.
				if (app.fa_tuika_dam_flg)
				{
					app.fa_tuika_dam_flg = false;
					if (app.btl_damage_point != 0)
					{
						app.other_flg &= -257;
						app.renkei_atk_clr_flg[atk] = false;
						app.btl_damage_point = this.btl_damage_get(app, atk, tag, 1);
						app.dam_draw_position++;
						// dam_draw_position cycles through 0 to 6, so consecutive numbers are
						// spread over seven slots before reuse.
						if (app.dam_draw_position >= 7)
						{
							app.dam_draw_position = 0;
						}
						this.dam_draw_req_sub(app, tag, app.btl_damage_point, wait, 0);
						if (app.btl_damage_point != 0)
						{
							app.dam_keep_tbl[tag] += app.btl_damage_point;
							if (app.btl_chr_hp[tag] <= app.dam_keep_tbl[tag])
							{
								app.over_kill_num[tag]++;
							}
							this.skl_combo_num_add(app, atk);
						}
						app.attack_hit_flg = true;
					}
				}
				app.btl_damage_point = dam_save;
				app.dam_draw_position++;
				if (app.dam_draw_position >= 7)
				{
					app.dam_draw_position = 0;
				}
				// Only for command 1 with nonzero damage: equipment 72 applies status 9 at rate
				// 100 to a target whose btl_chr_def is not -1, and equipment 52 heals the
				// attacker.
				if ((int)app.btl_com_dat == 1 && app.all_damage_point != 0)
				{
					if (app.btl_chr_def[tag] != -1)
					{
						if (this.chr_soubi_chk(app, atk, 72) != 0)
						{
							this.kyoutuu_stat_set(app, tag, 9, 0, 100, 0, 0);
						}
					}
					if (this.chr_soubi_chk(app, atk, 52) != 0)
					{
						// The drain is 30% with integer division. For example, 25 gives 7. Results
						// of 0 or less, such as 3, which gives 0, are raised to 1. Each hit's
						// drain is delayed 9 more frames.
						drain = app.all_damage_point * 3 / 10;
						if (drain <= 0)
						{
							drain = 1;
						}
						this.dam_draw_req(app, atk, drain, 0, 14, wait + 1 + i * 9);
					}
				}
				// Hit is rolled again before every hit except the last, so each hit can miss on
				// its own.
				if (i + 1 < atk_num)
				{
					this.atk_hit_chk(app, atk, tag, 1);
					app.nor_atk_hit_flg[tag] = app.attack_hit_flg;
				}
				i++;
			}
			// For a survivor that was hit at least once: an attacker with flag2 bit 134217728 adds
			// a random status, and otherwise a party attacker's attack_hit_flg is cleared.
			if (app.btl_chr_hp[tag] > 0)
			{
				if (flg && app.btl_chr_def[tag] != -1)
				{
					if ((app.btl_chr_flg2[atk] & 134217728) != 0)
					{
						this.rand_ijyou_set(app, tag);
					}
					else if (atk < app.btl_ply_max)
					{
						app.attack_hit_flg = false;
					}
				}
				app.dam_draw_position = 0;
			}
			// If the animation is still running, the position restarts at 1 and hit is rolled
			// again for the next draw frame.
			if (app.btlaniTime != 0)
			{
				app.dam_draw_position = 1;
				this.atk_hit_chk(app, atk, tag, 1);
				app.nor_atk_hit_flg[tag] = app.attack_hit_flg;
			}
			app.Attack_Target = (short)tag;
			if (tag >= app.btl_ply_max)
			{
				// selUse holds the enemy slot. For example, with btl_ply_max 4, target 6 gives
				// slot 2.
				app.selUse = tag - app.btl_ply_max;
			}
			if (app.btlaniTime == 0)
			{
				// Effect 20 skips the hit reaction and miss sound. Either way, the phase advances
				// to 32 only after the animation ends.
				if (app.btl_effect != 20)
				{
					if (app.nor_atk_hit_flg[tag])
					{
						app.dam_ani_time = 4;
					}
					else
					{
						this.snd_req_sub(app, 23, 1);
					}
				}
				app.btl_pha = 32;
			}
			break;
		}
		}
	}

	private void jyogai_set(gameSystem.GameLib app, int idx)
	{
		// Takes a character out of the fight. HP is set to 0, the character is removed from the
		// queue, and the death counter is incremented. A party member also resets btl_jinkei_type
		// to -1. An enemy reduces btl_mst_max and the front-row count (position 0) or the back-row
		// count.
		app.btl_chr_hp[idx] = 0;
		this.btl_que_chr_del(app, idx);
		app.btl_chr_death++;
		if (idx < app.btl_ply_max)
		{
			app.btl_ply_death++;
			app.btl_jinkei_type = -1;
		}
		else
		{
			app.btl_mst_max--;
			if (app.btl_chr_pos[idx] == 0)
			{
				app.forward_cnt--;
			}
			else
			{
				app.back_cnt--;
			}
		}
		// The first AND keeps only the bits in 670724096, the second AND clears more, and then bit
		// 524288 is set as the remaining mark.
		app.btl_chr_flg[idx] &= 670724096;
		app.btl_chr_flg[idx] &= -1111515137;
		app.btl_chr_flg2[idx] &= -1067265;
		app.btl_chr_flg[idx] |= 524288;
		app.bcombo_ply_flg = false;
		if (japan)
		{
			// The message is chosen by whether the actor at the queue head is a party member. Both
			// English strings are the same.
			if (app.btl_act_que_tbl[0] < app.btl_ply_max)
			{
				this.btl_msg_log_set2(app, "弾き飛ばした！", 30);
			}
			else
			{
				this.btl_msg_log_set2(app, "弾き飛ばされた！", 30);
			}
		}
		else if (app.btl_act_que_tbl[0] < app.btl_ply_max)
		{
			this.btl_msg_log_set2(app, "Deflected!", 30);
		}
		else
		{
			this.btl_msg_log_set2(app, "Deflected!", 30);
		}
	}

	private int btl_skl_act_cha_get(gameSystem.GameLib app)
	{
		int chr = (int)app.btl_act_que_tbl[0];
		return chr;
	}

	/// <summary>
	/// attack_hit_flg is cleared first, so callers can read whether the status landed after this
	/// returns. flg values 4 to 7 use num and ignore rnd. flg values 8 to 14 use rnd and ignore
	/// num. Any other flg only clears the flag.
	/// </summary>
	private void kyoutuu_stat_set(gameSystem.GameLib app, int tag, int flg, int num, int rnd, int wait, int miss_flg)
	{
		app.attack_hit_flg = false;
		int rate;
		if (flg == 4)
		{
			// The change rate is -50, softened to -25 against an enemy while btl_esc_flg is false.
			// Command 8 passes 5, 5 instead of 3, 3. The same rule holds for flg 7, 6 and 5.
			rate = -50;
			if (!app.btl_esc_flg && tag >= app.btl_ply_max)
			{
				rate = -25;
			}
			if ((int)app.btl_com_dat == 8)
			{
				this.para_chg_dat_set(app, tag, num, wait, 4, 5, 5, 15, rate, miss_flg);
			}
			else
			{
				this.para_chg_dat_set(app, tag, num, wait, 4, 3, 3, 15, rate, miss_flg);
			}
			app.ply_stat_draw_flg = 1;
		}
		else if (flg == 7)
		{
			rate = -50;
			if (!app.btl_esc_flg && tag >= app.btl_ply_max)
			{
				rate = -25;
			}
			if ((int)app.btl_com_dat == 8)
			{
				this.para_chg_dat_set(app, tag, num, wait, 7, 5, 5, 18, rate, miss_flg);
			}
			else
			{
				this.para_chg_dat_set(app, tag, num, wait, 7, 3, 3, 18, rate, miss_flg);
			}
			app.ply_stat_draw_flg = 1;
		}
		else if (flg == 6)
		{
			rate = -50;
			if (!app.btl_esc_flg && tag >= app.btl_ply_max)
			{
				rate = -25;
			}
			if ((int)app.btl_com_dat == 8)
			{
				this.para_chg_dat_set(app, tag, num, wait, 6, 5, 5, 17, rate, miss_flg);
			}
			else
			{
				this.para_chg_dat_set(app, tag, num, wait, 6, 3, 3, 17, rate, miss_flg);
			}
			app.ply_stat_draw_flg = 1;
		}
		else if (flg == 5)
		{
			rate = -50;
			if (!app.btl_esc_flg && tag >= app.btl_ply_max)
			{
				rate = -25;
			}
			if ((int)app.btl_com_dat == 8)
			{
				this.para_chg_dat_set(app, tag, num, wait, 5, 5, 5, 16, rate, miss_flg);
			}
			else
			{
				this.para_chg_dat_set(app, tag, num, wait, 5, 3, 3, 16, rate, miss_flg);
			}
			app.ply_stat_draw_flg = 1;
		}
		else if (flg == 11)
		{
			// For flg 8 to 14, btl_status_set decides the hit from rnd. A hit starts that status's
			// counter, while a miss with miss_flg set shows effect 189 and sets resist_flg.
			this.btl_status_set(app, tag, flg, rnd);
			if (app.attack_hit_flg)
			{
				app.btl_chr_flg[tag] |= 262144;
				this.stat_counter_set(app, tag, 4, 3, 3);
			}
			else if (miss_flg != 0)
			{
				this.efe_pos_set(app, tag, 0);
				if (app.big_emy_flg && tag >= app.btl_ply_max)
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], 0, tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				else
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				app.resist_flg = true;
			}
		}
		else if (flg == 13)
		{
			this.btl_status_set(app, tag, flg, rnd);
			if (app.attack_hit_flg)
			{
				app.btl_chr_flg[tag] |= 65536;
				this.stat_counter_set(app, tag, 5, 3, 3);
			}
			else if (miss_flg != 0)
			{
				this.efe_pos_set(app, tag, 0);
				if (app.big_emy_flg && tag >= app.btl_ply_max)
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], 0, tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				else
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				app.resist_flg = true;
			}
		}
		else if (flg == 10)
		{
			this.btl_status_set(app, tag, flg, rnd);
			if (app.attack_hit_flg)
			{
				if ((int)app.btl_com_dat == 8)
				{
					this.stat_counter_set(app, tag, 2, 4, 4);
				}
				else
				{
					this.stat_counter_set(app, tag, 2, 3, 3);
				}
			}
			else if (miss_flg != 0)
			{
				this.efe_pos_set(app, tag, 0);
				if (app.big_emy_flg && tag >= app.btl_ply_max)
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], 0, tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				else
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				app.resist_flg = true;
			}
		}
		else if (flg == 12)
		{
			this.btl_status_set(app, tag, flg, rnd);
			if (app.attack_hit_flg)
			{
				this.stat_counter_set(app, tag, 6, 3, 3);
			}
			else if (miss_flg != 0)
			{
				this.efe_pos_set(app, tag, 0);
				if (app.big_emy_flg && tag >= app.btl_ply_max)
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], 0, tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				else
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				app.resist_flg = true;
			}
		}
		else if (flg == 9)
		{
			this.btl_status_set(app, tag, flg, rnd);
			if (app.attack_hit_flg)
			{
				this.stat_counter_set(app, tag, 1, 3, 3);
			}
			else if (miss_flg != 0)
			{
				this.efe_pos_set(app, tag, 0);
				if (app.big_emy_flg && tag >= app.btl_ply_max)
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], 0, tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				else
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				app.resist_flg = true;
			}
		}
		else if (flg == 14)
		{
			this.btl_status_set(app, tag, flg, rnd);
			if (app.attack_hit_flg)
			{
				// If bit 256 is already present, this hit clears both 256 and 16384, since -16641
				// is the complement of 16640, and it starts no counter.
				if ((app.btl_chr_stat[tag] & 256) != 0)
				{
					app.btl_chr_stat[tag] &= -16641;
				}
				else if ((int)app.btl_com_dat == 8)
				{
					this.stat_counter_set(app, tag, 0, 4, 4);
				}
				else
				{
					this.stat_counter_set(app, tag, 0, 3, 3);
				}
			}
			else if (miss_flg != 0)
			{
				this.efe_pos_set(app, tag, 0);
				if (app.big_emy_flg && tag >= app.btl_ply_max)
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], 0, tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				else
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				app.resist_flg = true;
			}
		}
		else if (flg == 8)
		{
			this.btl_status_set(app, tag, flg, rnd);
			if (app.attack_hit_flg)
			{
				// An existing 16384 bit is cleared together with 256 by the same mask, instead of
				// starting counter 3.
				if ((app.btl_chr_stat[tag] & 16384) != 0)
				{
					app.btl_chr_stat[tag] &= -16641;
				}
				else
				{
					this.stat_counter_set(app, tag, 3, 3, 3);
				}
			}
			else if (miss_flg != 0)
			{
				this.efe_pos_set(app, tag, 0);
				if (app.big_emy_flg && tag >= app.btl_ply_max)
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], 0, tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				else
				{
					this.effect_request(189, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, 1f, new UnityEngine.Vector3(0f,0f,0f), new UnityEngine.Vector3(0f,0f,0f));
				}
				app.resist_flg = true;
			}
		}
	}
}
