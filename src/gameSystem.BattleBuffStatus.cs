/*
 * Battle-side helpers on the shared GameLib state: animating damage digits, copying monster stat
 * rows, mapping battle areas to combatants, requesting attack effects, reviving fallen combatants,
 * checking skill usability and target eligibility, scaling damage by buffs and flags, and timing
 * status-effect expiry. Combatant indexes below btl_ply_max are party members; higher indexes are
 * monsters, whose per-monster tables use the index minus btl_ply_max. stat_counter_set stores a
 * start count and a maximum count for a status. stat_counter_reset then advances that counter and
 * rolls a rising chance to clear the status. Once cleared, the start count, maximum count and
 * counter are all zeroed.
 */
using UnityEngine;

public partial class gameSystem
{
	public const int KEY_DIR_0 = 12;
	public const int KEY_DIR_1 = 13;
	public const int KEY_DIR_3 = 15;
	public const int KEY_DIR_4 = 16;
	public const int KEY_DIR_7 = 19;
	public const int KEY_DIR_8 = 20;
	public const int KEY_DIR_18 = 30;
	public const int KEY_DIR_20 = 32;
	public const int KEY_DIR_ANA_ALL = 50;
	public const int SYS_KEY_BUTTON_ON = 256;
	/// <summary>
	/// Besides its key role, this value is tested as a bit mask on btl_chr_flg2 in
	/// add_para_hosei_dam_get.
	/// </summary>
	public const int SYS_KEY_BUTTON_MOVE_END = 1024;
	public const int USER_KEY_BUTTON_MAX = 64;
	/// <summary>
	/// btl_nor_atk_efe_set points this at the attacking monster's scene object.
	/// </summary>
	public GameObject now_act_ply_obj;
	private int[] tag_idx;
	/// <summary>
	/// Each btl_dam_moji entry holds a glyph offset in [0], a frame index into dam_move2 in [1] and
	/// a start delay in [2]. Digits are drawn right to left at 32-pixel steps.
	/// </summary>
	private void btl_kazu_ani_draw(GameLib app, int idx, int psX, int psY, int keta, int col, int img_no)
	{
		int num = 0;
		int num2 = 0;
		int num3 = 1;
		// Shifts the start right by half the total width so the number is centred. With keta 3 the
		// start moves right 32 pixels, and the digits land at psX+16, psX-16 and psX-48.
		psX += (keta - 1) * 32 >> 1;
		do
		{
			// Digits still on frame 0 get extra downward offsets of 0, 1, 3, 7… in the order they
			// are met, because the step doubles each time.
			if (app.btl_dam_moji[idx][num][1] == 0)
			{
				this.draw_ptn(app, this.ptn_top_tbl2[col] + (int)app.btl_dam_moji[idx][num][0], psX - 16, psY - (int)this.dam_move2[(int)app.btl_dam_moji[idx][num][1]] + num2);
				num2 += num3;
				num3 += num3;
			}
			else
			{
				this.draw_ptn(app, this.ptn_top_tbl2[col] + (int)app.btl_dam_moji[idx][num][0], psX - 16, psY - (int)this.dam_move2[(int)app.btl_dam_moji[idx][num][1]]);
			}
			// A frame only advances once its delay has run out, and it stops at 14; a frame of -1
			// stays frozen.
			if (app.btl_dam_moji[idx][num][1] < 14 && app.btl_dam_moji[idx][num][1] != -1 && app.btl_dam_moji[idx][num][2] <= 0)
			{
				app.btl_dam_moji[idx][num][1] += 1;
			}
			if (app.btl_dam_moji[idx][num][2] > 0)
			{
				app.btl_dam_moji[idx][num][2] -= 1;
			}
			psX -= 32;
			// The loop ends after six digits or when keta reaches 0. A keta of 0 still draws one
			// digit.
			if (keta != 0)
			{
				keta--;
			}
			num++;
		}
		while (num != 6 && keta != 0);
	}
	/// <summary>
	/// Mode 0 copies the 20 fields of monster row tag into row idx; any other mode fills row idx
	/// from monster_dat_tbl_uni.
	/// </summary>
	private void monster_data_copy(GameLib app, int idx, int tag, int mode)
	{
		if (mode == 0)
		{
			for (int i = 0; i < 20; i++)
			{
				app.monster_dat_tbl[idx][i] = app.monster_dat_tbl[tag][i];
			}
			return;
		}
		for (int i = 0; i < 20; i++)
		{
			app.monster_dat_tbl[idx][i] = app.monster_dat_tbl_uni[i];
		}
	}
	/// <summary>
	/// Areas 4 to 9 are looked up in area_emy_idx_tbl. An area below 4 that is also below
	/// btl_ply_max is returned as is. Every other area returns btl_ply_max; with btl_ply_max 3 and
	/// area 3, the result is 3.
	/// </summary>
	private int area_emy_idx_get(GameLib app, int area)
	{
		if (area >= 4 && area < 10)
		{
			return (int)app.area_emy_idx_tbl[area - 4];
		}
		if (area < 4 && area < app.btl_ply_max)
		{
			return area;
		}
		return app.btl_ply_max;
	}
	/// <summary>
	/// Returns 1 for any area below 4. An area of 4 or more returns 1 only when its
	/// area_emy_idx_tbl entry is not -1.
	/// </summary>
	private int area_chr_chk(GameLib app, int area, int mode)
	{
		int result = 0;
		if (area >= 4)
		{
			if (app.area_emy_idx_tbl[area - 4] != -1)
			{
				result = 1;
			}
			return result;
		}
		return 1;
	}
	/// <summary>
	/// tag_idx is one-based here, so position lookups use tag_idx - 1.
	/// </summary>
	private int btl_nor_atk_efe_set(GameLib app, int use_idx, int tag_idx)
	{
		int result = -1;
		int num = 0;
		int iEndTime = 5;
		// Run first: the effect requests below read their position from app.efe_pos.
		this.efe_pos_set(app, tag_idx - 1, 0);
		if (use_idx < app.btl_ply_max)
		{
			int wep_type = this.get_wep_type(app, app.scr_hensu[269 + use_idx], 0);
			// When the character's scr_hensu value is 2, the effect starts with no delay;
			// otherwise it waits atk_btl_wait.
			if (app.scr_hensu[269 + use_idx] == 2)
			{
				result = this.effect_request(this.get_btl_atk_efe_no(app, wep_type), app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag_idx, 0, 1f, this.tag_pos_vec_get(app, use_idx), this.tag_pos_vec_get(app, tag_idx - 1));
			}
			else
			{
				result = this.effect_request(this.get_btl_atk_efe_no(app, wep_type), app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag_idx, app.atk_btl_wait + num, 1f, this.tag_pos_vec_get(app, use_idx), this.tag_pos_vec_get(app, tag_idx - 1));
			}
		}
		else
		{
			// Monster scene objects sit from slot 8 on, so monster 0 maps to slot 8.
			this.now_act_ply_obj = this.GSYS.cobj_data_obj[8 + use_idx - app.btl_ply_max];
			// btl_mon_atk_efe_dat holds two entries per monster image: the effect number, then
			// extra frames added to a base end time of 5.
			result = this.effect_request(this.btl_mon_atk_efe_dat[(int)app.btl_chr_img_no[use_idx] * 2], app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag_idx, iEndTime + (int)this.btl_mon_atk_efe_dat[(int)app.btl_chr_img_no[use_idx] * 2 + 1], this.btl_efe_size_get(app, tag_idx - 1), this.tag_pos_vec_get(app, use_idx), this.tag_pos_vec_get(app, tag_idx - 1));
		}
		return result;
	}
	/// <summary>
	/// Indexes below 4 select a weapon type; any other index falls back to 88.
	/// </summary>
	private int get_btl_atk_efe_no(GameLib app, int ply)
	{
		int result = 88;
		if (ply < 4)
		{
			if (ply >= this.buki_effect_no_tbl.Length)
			{
				result = 88;
			}
			else
			{
				// There are five entries per weapon type, one per hit count; for example, type 2
				// on the third hit reads entry 2*5+2 = 12.
				result = (int)this.buki_effect_no_tbl[ply * 5 + (app.nor_atk_num - 1)];
			}
		}
		return result;
	}
	/// <summary>
	/// A positive dat restores that percentage of maximum HP; for example, 25 on a maximum of 500
	/// gives 125. Zero or below gives 12000, capped at the maximum.
	/// </summary>
	private void revival_set(GameLib app, int idx, int dat)
	{
		if (dat > 0)
		{
			app.btl_chr_hp[idx] = (int)app.btl_chr_hp_max[idx] * dat / 100;
		}
		else
		{
			app.btl_chr_hp[idx] = 12000;
			if (app.btl_chr_hp[idx] > (int)app.btl_chr_hp_max[idx])
			{
				app.btl_chr_hp[idx] = (int)app.btl_chr_hp_max[idx];
			}
		}
		app.btl_chr_hp_write[idx] = app.btl_chr_hp[idx];
		// Each mask keeps only some bits of the flag word and clears the rest.
		app.btl_chr_flg[idx] &= 33554432;
		app.btl_chr_flg2[idx] &= 88081408;
		app.btl_chr_flg3[idx] &= 65684;
		app.btl_chr_stat[idx] = 0;
		// The wait is computed from the living count before btl_chr_death is decremented. With 6
		// combatants and 2 dead, the wait is btl_act_stn_time * 4. The revived index then goes
		// into queue slot 4, right after the four who were already alive.
		app.btl_act_que_time_cnt[idx] = (short)((int)app.btl_act_stn_time * (int)(app.btl_chr_max - app.btl_chr_death));
		app.btl_chr_death -= 1;
		app.btl_act_que_tbl[(int)(app.btl_chr_max - app.btl_chr_death) - 1] = (short)idx;
		if (idx < app.btl_ply_max)
		{
			if (app.btl_chr_vector[idx] != 0)
			{
				app.btl_chr_vector[idx] = 0;
				// A party member who was turned around is rotated 180 degrees back and its facing
				// is reset to 0.
				this.M_postRotate2(0 + app.scr_hensu[269 + idx], 0f, 180f, 0f);
			}
			int num = app.scr_hensu[269 + idx];
			this.sint_set2(app, app.scr_hensu, 394 + num, 1115 + num, app.btl_chr_hp[idx]);
			this.btl_animation_req(num, 13, 0.05f, 1);
			this.btl_animation_req(num, this.motion_chg_chk(app, idx, 1), 0f, 2);
			this.obj_ani_end_set(app, 14, 0 + num, 5);
			app.btl_ply_death -= 1;
		}
		else
		{
			if (app.btl_chr_vector[idx] != 0)
			{
				app.btl_chr_vector[idx] = 0;
				this.M_postRotate2(8 + idx - app.btl_ply_max, 0f, 180f, 0f);
			}
			app.btl_mst_max += 1;
			app.btl_chr_death_turn[idx - app.btl_ply_max] = 0;
			app.btl_mst_zoku[idx - app.btl_ply_max] = (sbyte)app.monster_dat_tbl[idx - app.btl_ply_max][11];
			// Position 0 counts toward forward_cnt; any other position counts toward back_cnt.
			if (app.btl_chr_pos[idx] == 0)
			{
				app.forward_cnt += 1;
			}
			else
			{
				app.back_cnt += 1;
			}
		}
		this.act_tbl_copy(app);
		// The backup queue gets the same slot after act_tbl_copy, so both tables stay in step.
		app.btl_act_que_tbl_back[(int)(app.btl_chr_max - app.btl_chr_death) - 1] = (short)idx;
		this.jskill_chk(app, idx);
	}
	/// <summary>
	/// Returns 0 when the skill is usable and 1 when it is not. Modes other than 1 can also return
	/// 2 (cost not met) or 3 (element mismatch).
	/// </summary>
	private int skill_use_chk(GameLib app, int chr, int skill_no, int sp, int mode)
	{
		int num = 0;
		int num2 = 0;
		int num3 = 1;
		// While a skill selection is locked, every other skill is refused.
		if (app.btl_skl_use_select != -1 && app.btl_skl_use_select != (int)((short)skill_no))
		{
			return num3;
		}
		if (num2 == 0)
		{
			if (mode == 1)
			{
				int num4 = this.btl_narabi_idx_get(app, chr);
				if (skill_no < 96)
				{
					num = this.ace_shouhi_sp_get(app, num4, (int)this.skill_data_tbl[skill_no][0], skill_no);
					// Skills 80 to 95 draw on scr_hensu[792+chr] rather than sp, and need at least
					// the cost plus one.
					if (skill_no >= 80)
					{
						if (app.scr_hensu[792 + chr] < num + 1)
						{
							num2 = num3;
						}
					}
					else if (sp < num)
					{
						num2 = num3;
					}
				}
				else
				{
					num = this.ace_shouhi_sp_get(app, num4, (int)this.skill_data_tbl[skill_no][0], skill_no);
					if (sp < num)
					{
						num2 = num3;
					}
				}
				// Skills whose field 11 is -6 are refused unless living_chr_get(app, 0) reports
				// more than one.
				if (this.skill_data_tbl[skill_no][11] == -6 && this.living_chr_get(app, 0) <= 1)
				{
					num2 = num3;
				}
			}
			else
			{
				// In this mode, only skills with field 2 equal to 9 or 11, or field 8 or 9 equal
				// to 79, pass this step.
				if ((int)this.skill_data_tbl[skill_no][2] != 9 && (int)this.skill_data_tbl[skill_no][2] != 11 && (int)this.skill_data_tbl[skill_no][8] != 79 && (int)this.skill_data_tbl[skill_no][9] != 79)
				{
					num2 = num3;
				}
				else if (sp < this.ace_shouhi_sp_get(app, this.btl_narabi_idx_get(app, chr), (int)this.skill_data_tbl[skill_no][0], skill_no))
				{
					num2 = 2;
				}
				// The element test runs for result 0 and result 2, and a mismatch there replaces a
				// 2 with 3.
				if (num2 != num3)
				{
					num = this.skill_zoku_get(skill_no);
					if ((int)app.scr_hensu[873 + chr * 3] != num && (int)app.scr_hensu[874 + chr * 3] != num)
					{
						num2 = 3;
					}
				}
			}
		}
		return num2;
	}
	/// <summary>
	/// Mode 0 scales by strength and defence buffs, and mode 1 by the mind and magic-defence pairs.
	/// Further multipliers are then applied one at a time, with truncation after each step, so
	/// their order changes the result.
	/// </summary>
	private int add_para_hosei_dam_get(GameLib app, int use_idx, int target_idx, int dam, int mode)
	{
		if (mode == 0)
		{
			if (app.btl_chr_add_str[use_idx] + app.btl_chr_add_str2[use_idx] != 0)
			{
				if (app.btl_chr_add_str[use_idx] + app.btl_chr_add_str2[use_idx] > 0)
				{
					// Positive buffs count the first buff twice; for example, +10 and +5 give
					// +25%, turning 200 into 250. Negative buffs are summed plainly.
					dam += dam * ((int)(app.btl_chr_add_str[use_idx] << 1) + app.btl_chr_add_str2[use_idx]) / 100;
				}
				else
				{
					dam += dam * (app.btl_chr_add_str[use_idx] + app.btl_chr_add_str2[use_idx]) / 100;
				}
			}
			// Skills with field 8 equal to 174 ignore positive defence, but negative defence still
			// applies and raises damage.
			if ((int)this.skill_data_tbl[app.skillIdxSta][8] != 174 || app.btl_chr_add_def[target_idx] + app.btl_chr_add_def2[target_idx] < 0)
			{
				if (app.btl_chr_add_def[target_idx] + app.btl_chr_add_def2[target_idx] != 0)
				{
					dam -= dam * (app.btl_chr_add_def[target_idx] + app.btl_chr_add_def2[target_idx]) / 100;
				}
			}
		}
		else if (mode == 1)
		{
			if (app.btl_chr_add_mnd[use_idx] + app.btl_chr_add_mnd2[use_idx] != 0)
			{
				if (app.btl_chr_add_mnd[use_idx] + app.btl_chr_add_mnd2[use_idx] > 0)
				{
					dam += dam * ((int)(app.btl_chr_add_mnd[use_idx] << 1) + app.btl_chr_add_mnd2[use_idx]) / 100;
				}
				else
				{
					dam += dam * (app.btl_chr_add_mnd[use_idx] + app.btl_chr_add_mnd2[use_idx]) / 100;
				}
			}
			if (app.btl_chr_add_mdef[target_idx] + app.btl_chr_add_mdef2[target_idx] != 0 && ((int)this.skill_data_tbl[app.skillIdxSta][8] != 220 || app.btl_chr_add_mdef[target_idx] + app.btl_chr_add_mdef2[target_idx] < 0))
			{
				// Negative magic defence counts the first part twice. Because the total is
				// negative, the subtraction raises damage.
				if (app.btl_chr_add_mdef[target_idx] + app.btl_chr_add_mdef2[target_idx] < 0)
				{
					dam -= dam * ((int)(app.btl_chr_add_mdef[target_idx] << 1) + app.btl_chr_add_mdef2[target_idx]) / 100;
				}
				else
				{
					dam -= dam * (app.btl_chr_add_mdef[target_idx] + app.btl_chr_add_mdef2[target_idx]) / 100;
				}
			}
			if ((app.btl_chr_flg3[use_idx] & 16384) != 0)
			{
				dam *= 2;
			}
		}
		if (target_idx >= app.btl_ply_max)
		{
			if (mode == 0 && (app.btl_chr_flg2[target_idx] & SYS_KEY_BUTTON_MOVE_END) != 0 && (app.btl_chr_flg2[target_idx] & -2147483648) == 0)
			{
				// Subtracting half rounds the halved damage up; 7 becomes 4.
				dam -= dam >> 1;
			}
			if ((app.monster_dat_tbl[target_idx - app.btl_ply_max][19] & 16384) != 0)
			{
				if ((int)this.skill_data_tbl[app.skillIdxSta][8] == 229)
				{
					dam = dam * 150 / 100;
				}
			}
			if ((int)this.skill_data_tbl[app.skillIdxSta][8] == 109 || (int)this.skill_data_tbl[app.skillIdxSta][9] == 109)
			{
				if ((app.btl_mst_zoku[target_idx - app.btl_ply_max] & (int)this.skill_data_tbl[app.skillIdxSta][11]) != 0)
				{
					if ((int)this.skill_data_tbl[app.skillIdxSta][13] != 98)
					{
						dam += dam * (int)this.skill_data_tbl[app.skillIdxSta][12] / 100;
					}
					else
					{
						dam += dam * 50 / 100;
					}
				}
			}
		}
		// Effect 179 sets damage to field 12 of the skill, read as a percentage.
		if ((int)this.skill_data_tbl[app.skillIdxSta][9] == 179)
		{
			dam = dam * (int)this.skill_data_tbl[app.skillIdxSta][12] / 100;
		}
		if ((app.btl_chr_flg2[use_idx] & 2048) != 0)
		{
			dam += dam * 30 / 100;
		}
		if ((app.btl_chr_flg2[use_idx] & 256) != 0)
		{
			// Adding four times the damage multiplies it by five.
			dam += dam * 4;
		}
		if ((app.btl_chr_flg2[use_idx] & 1048576) != 0)
		{
			dam += dam;
		}
		if ((app.btl_chr_flg3[use_idx] & 4096) != 0)
		{
			dam += dam;
		}
		if ((app.btl_chr_flg3[use_idx] & 8192) != 0)
		{
			dam += dam * 2;
		}
		if ((app.btl_chr_flg2[target_idx] & 256) != 0)
		{
			dam += dam * 4;
		}
		if ((app.btl_chr_flg2[target_idx] & 1048576) != 0)
		{
			dam += dam;
		}
		if ((app.btl_chr_stat[use_idx] & 16384) != 0)
		{
			dam += dam * 30 / 100;
		}
		else if ((app.btl_chr_stat[use_idx] & 256) != 0)
		{
			dam -= dam >> 2;
		}
		if ((app.btl_chr_flg2[target_idx] & 131072) != 0)
		{
			dam >>= 1;
		}
		if ((app.btl_chr_stat[target_idx] & 16384) != 0)
		{
			dam += dam * 30 / 100;
		}
		// A target whose vector is nonzero takes double damage, but only from an attacker on the
		// opposite side.
		if (target_idx < app.btl_ply_max && use_idx >= app.btl_ply_max)
		{
			if (app.btl_chr_vector[target_idx] != 0)
			{
				dam <<= 1;
			}
		}
		else if (target_idx >= app.btl_ply_max && use_idx < app.btl_ply_max && app.btl_chr_vector[target_idx] != 0)
		{
			dam <<= 1;
		}
		if (app.nakama_kougeki_flg)
		{
			dam >>= 1;
		}
		if (app.skl_combo_num > 0)
		{
			// Every 5 combo steps add 10%; a combo of 12 gives 12/5 = 2, so +20%, and combos under
			// 5 add nothing.
			dam += dam * (app.skl_combo_num / 5) / 10;
		}
		if (app.btl_com_dat == 9 || app.btl_com_dat == 2)
		{
			if ((int)this.skill_data_tbl[app.skillIdxSta][9] == 160 && !app.btl_esc_flg)
			{
				dam >>= 1;
			}
		}
		if ((int)this.skill_data_tbl[app.skillIdxSta][8] == 189 || (int)this.skill_data_tbl[app.skillIdxSta][9] == 189)
		{
			if (app.btl_chr_pos[target_idx] != 0)
			{
				dam >>= 1;
			}
		}
		if ((app.btl_chr_flg[use_idx] & 8388608) != 0)
		{
			dam += dam;
		}
		if ((app.btl_chr_flg2[use_idx] & 33554432) != 0)
		{
			dam /= 2;
		}
		if ((app.btl_chr_flg2[target_idx] & 33554432) != 0)
		{
			dam *= 2;
		}
		// For multi-hit skills, dam_req_num counts hits already dealt and shapes each further hit.
		if ((int)this.skill_data_tbl[app.skillIdxSta][8] == 187 && ((int)this.skill_data_tbl[app.skillIdxSta][3] == 13 || (int)this.skill_data_tbl[app.skillIdxSta][3] == 15 || (int)this.skill_data_tbl[app.skillIdxSta][3] == 11 || (int)this.skill_data_tbl[app.skillIdxSta][3] == 6 || (int)this.skill_data_tbl[app.skillIdxSta][3] == 8 || (int)this.skill_data_tbl[app.skillIdxSta][2] == 1))
		{
			if ((int)this.skill_data_tbl[app.skillIdxSta][9] == 192)
			{
				// Hits take 1/1, 1/2, 1/3 and so on of the damage, in order.
				dam /= app.dam_req_num + 1;
				app.dam_req_num++;
			}
			else if ((int)this.skill_data_tbl[app.skillIdxSta][9] == 226)
			{
				// This branch does not advance the counter. With dam_req_num 3, 100 becomes 100 +
				// 50*2 = 200; with 0 it drops to 50.
				dam += (dam >> 1) * (app.dam_req_num - 1);
			}
			else
			{
				// Each earlier hit cuts 5%; with dam_req_num 4, 100 becomes 80.
				dam -= dam * (app.dam_req_num * 5) / 100;
				if ((int)this.skill_data_tbl[app.skillIdxSta][9] == 197 || ((int)this.skill_data_tbl[app.skillIdxSta][2] == 1 && (int)this.skill_data_tbl[app.skillIdxSta][3] == 7))
				{
					// Here the counter advances only on hits against the stored target
					// dam_req_idx.
					if ((int)app.dam_req_idx == target_idx)
					{
						app.dam_req_num++;
					}
				}
				else
				{
					app.dam_req_num++;
				}
			}
		}
		return dam;
	}
	/// <summary>
	/// Returns 1 when idx may be a target of the current skill (skillIdxSta) and 0 otherwise.
	/// </summary>
	private int zen_tag_chk(GameLib app, int idx)
	{
		int result = 0;
		// Skills with effect 20 or 92 accept a target whatever its HP. Otherwise the target must
		// be alive and must not be the opened kibako_idx.
		if ((app.btl_chr_hp[idx] > 0 && (!app.kibako_open_flg || app.kibako_idx != (short)idx)) || (int)this.skill_data_tbl[app.skillIdxSta][8] == 20 || (int)this.skill_data_tbl[app.skillIdxSta][8] == 92)
		{
			// Skills with field 11 equal to -6 exclude the combatant at the head of the action
			// queue.
			if ((int)this.skill_data_tbl[app.skillIdxSta][11] != -6 || idx != (int)app.btl_act_que_tbl[0])
			{
				// Targets carrying any bit of this mask are refused by skills with field 2 equal
				// to 9 or 10, or field 3 equal to 14 or 15.
				if ((app.btl_chr_flg[idx] & 17301504) == 0 || ((int)this.skill_data_tbl[app.skillIdxSta][2] != 10 && (int)this.skill_data_tbl[app.skillIdxSta][2] != 9 && (int)this.skill_data_tbl[app.skillIdxSta][3] != 14 && (int)this.skill_data_tbl[app.skillIdxSta][3] != 15))
				{
					if (app.skillIdxSta < 96)
					{
						// For these area-type skills below 96, the queue head is excluded unless
						// field 2 is 10.
						if ((int)this.skill_data_tbl[app.skillIdxSta][3] == 13 || (int)this.skill_data_tbl[app.skillIdxSta][3] == 11 || (int)this.skill_data_tbl[app.skillIdxSta][3] == 8 || (int)this.skill_data_tbl[app.skillIdxSta][3] == 6 || ((int)this.skill_data_tbl[app.skillIdxSta][2] == 1 && (int)this.skill_data_tbl[app.skillIdxSta][3] == 12))
						{
							if ((int)this.skill_data_tbl[app.skillIdxSta][2] == 10 || idx != (int)app.btl_act_que_tbl[0])
							{
								result = 1;
							}
						}
						else
						{
							result = 1;
						}
					}
					else
					{
						result = 1;
					}
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Returns 1 when the status was cleared this call.
	/// </summary>
	private int stat_counter_reset(GameLib app, int idx, int cnt_flg, int stat_flg, int mode)
	{
		int num = 0;
		int num2 = -1;
		// A maximum of 99 stops the counter from advancing.
		if ((int)app.btl_stat_chk_max_cnt[idx][cnt_flg] != 99)
		{
			app.btl_chr_stat_counter[idx][cnt_flg] += 1;
		}
		if ((int)app.btl_chr_stat_counter[idx][cnt_flg] >= (int)app.btl_stat_chk_start_cnt[idx][cnt_flg])
		{
			// Clearing odds rise evenly from the start count to the maximum. With start 2 and max
			// 5 the step is 25: a counter of 2 gives a 25% chance, 3 gives 50%, and 5 gives a
			// certain clear.
			int num3 = 100 / ((int)(app.btl_stat_chk_max_cnt[idx][cnt_flg] - app.btl_stat_chk_start_cnt[idx][cnt_flg]) + 1);
			num2 = 100 - (app.btl_chr_stat_counter[idx][cnt_flg] + 1 - (sbyte)app.btl_stat_chk_start_cnt[idx][cnt_flg]) * num3;
			if (num2 >= 95)
			{
				// A keep threshold of 95 or more becomes 100, which the roll can never beat, since
				// it runs from 1 to 100.
				num2 = 100;
			}
		}
		if (num2 != -1 && this.srnd(app) % 100 + 1 > num2)
		{
			if (mode == 0)
			{
				this.btl_statu_reset(app, idx, stat_flg);
			}
			else if (mode == 1)
			{
				app.btl_chr_flg[idx] &= ~stat_flg;
			}
			else if (mode == 2)
			{
				app.btl_chr_flg2[idx] &= ~stat_flg;
			}
			else if (mode == 3)
			{
				app.btl_chr_flg3[idx] &= ~stat_flg;
			}
			// Zeroing the counter, start and maximum readies the slot for the next
			// stat_counter_set.
			this.stat_counter_set(app, idx, cnt_flg, 0, 0);
			num = 1;
		}
		return num;
	}
	/// <summary>
	/// Returns 1 when bit 64 of btl_chr_flg3 is set.
	/// </summary>
	private int fusegu_chk(GameLib app, int idx)
	{
		int result = 1;
		if ((app.btl_chr_flg3[idx] & 64) == 0)
		{
			result = 0;
		}
		return result;
	}
	/// <summary>
	/// Returns 1 when a living combatant still has a pending damage request with [3] not -1, [4]
	/// zero and a negative display count. A combatant with no HP returns 0 without scanning.
	/// </summary>
	private int dam_draw_now_chk(GameLib app, int idx, int mode)
	{
		int num = 0;
		if (app.btl_chr_hp[idx] <= 0)
		{
			return 0;
		}
		for (int i = 0; i < app.dam_req_idx_max; i++)
		{
			if ((int)app.req_dam_tbl[i][0] == idx && (int)app.req_dam_tbl[i][3] != -1 && (int)app.req_dam_tbl[i][4] == 0 && (int)app.req_dam_tbl_num[i] < 0)
			{
				num = 1;
				break;
			}
		}
		return num;
	}
	/// <summary>
	/// Passing 0 for both times clears the slot completely.
	/// </summary>
	private void stat_counter_set(GameLib app, int idx, int cnt_idx, int chk_start_time, int chk_end_time)
	{
		if (chk_start_time == 0 && chk_end_time == 0)
		{
			app.btl_chr_stat_counter[idx][cnt_idx] = 0;
			app.btl_stat_chk_start_cnt[idx][cnt_idx] = 0;
			app.btl_stat_chk_max_cnt[idx][cnt_idx] = 0;
			return;
		}
		// Multi-hit skills scale both times by the hit count.
		if (app.skill_act_flg && app.nor_atk_num > 1)
		{
			chk_start_time *= app.nor_atk_num;
			chk_end_time *= app.nor_atk_num;
		}
		else if (!app.btl_esc_flg && ((int)app.btl_act_que_tbl[0] >= app.btl_ply_max && cnt_idx != 16))
		{
			// When a monster heads the queue and btl_esc_flg is false, both times become 5 for
			// every slot except 16.
			chk_start_time = 5;
			chk_end_time = 5;
		}
		if (idx >= app.btl_ply_max && cnt_idx <= 6)
		{
			if (!app.btl_esc_flg)
			{
				if (chk_start_time != 0)
				{
					// Times for monsters in slots 0 to 6 shrink to a third plus one (9 becomes 4),
					// or a third plus two under flag 4194304. Zero stays zero.
					chk_start_time = chk_start_time / 3 + 1;
				}
				if (chk_end_time != 0)
				{
					chk_end_time = chk_end_time / 3 + 1;
				}
			}
			else if ((app.btl_chr_flg2[idx] & 4194304) != 0)
			{
				if (chk_start_time != 0)
				{
					chk_start_time = chk_start_time / 3 + 2;
				}
				if (chk_end_time != 0)
				{
					chk_end_time = chk_end_time / 3 + 2;
				}
			}
		}
		if (chk_start_time == 0 && chk_end_time == 0)
		{
			app.btl_chr_stat_counter[idx][cnt_idx] = 0;
		}
		// A running counter first absorbs the new start time. With counter 2 and start 5, the
		// counter becomes 0 and both start and maximum grow by 3. With counter 7 and start 5, the
		// counter drops to 2 and nothing is added.
		if (app.btl_chr_stat_counter[idx][cnt_idx] != 0)
		{
			int num = (int)app.btl_chr_stat_counter[idx][cnt_idx] - chk_start_time;
			app.btl_chr_stat_counter[idx][cnt_idx] -= (sbyte)chk_start_time;
			if (app.btl_chr_stat_counter[idx][cnt_idx] < 0)
			{
				app.btl_chr_stat_counter[idx][cnt_idx] = 0;
				chk_end_time = (chk_start_time = (int)this.abs(app, num));
			}
			else
			{
				chk_start_time = (chk_end_time = 0);
			}
		}
		// New times add to the stored ones, and both are then capped at 15.
		app.btl_stat_chk_start_cnt[idx][cnt_idx] += (sbyte)chk_start_time;
		app.btl_stat_chk_max_cnt[idx][cnt_idx] += (sbyte)chk_end_time;
		if ((int)app.btl_stat_chk_start_cnt[idx][cnt_idx] > 15)
		{
			app.btl_stat_chk_start_cnt[idx][cnt_idx] = 15;
		}
		if ((int)app.btl_stat_chk_max_cnt[idx][cnt_idx] > 15)
		{
			app.btl_stat_chk_max_cnt[idx][cnt_idx] = 15;
		}
	}
}
