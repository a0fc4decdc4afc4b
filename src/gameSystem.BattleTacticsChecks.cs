using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// Returns a number picked by mode from the character's setting, read as scr_hensu[1013 +
	/// scr_hensu[269 + chr_idx]]. Mode 0 gives 100, 50 or 0 for the skill at bh_item_list[dat].
	/// Modes 1 and 3 give 40, or 60 for settings 3 and 6. Mode 2 gives a count capped at
	/// bh_item_list_max. Mode 4 gives 1, 2 or 10. Mode 5 gives 20, or 40 for settings 3 and 6. Any
	/// other mode returns 0.
	/// </summary>
	private int sakusen_num_chg_get(GameLib app, int dat, int mode, int chr_idx)
	{
		int result = 0;
		if (mode == 0)
		{
			result = 100;
			// A skill whose skill_data_tbl column 4 is 10 keeps 100, whatever the turn count or
			// setting.
			if (skill_data_tbl[app.have_item_list[app.bh_item_list[dat]]][4] != 10)
			{
				// Outside a combo, a character with btl_chr_turn equal to 1 gets 0. Otherwise any
				// setting other than 0 or 6 halves the value to 50.
				if (!app.bcombo_ply_flg && app.btl_chr_turn[chr_idx] == 1)
				{
					result = 0;
				}
				else if (app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] != 0 && app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] != 6)
				{
					result = 50;
				}
			}
		}
		else if (mode == 1)
		{
			result = 40;
			if (app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 3 || app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 6)
			{
				result = 60;
			}
		}
		else if (mode == 2)
		{
			// Settings 0 and 6 use the whole list length. The cap below still matters for the
			// default of 4: with bh_item_list_max of 3 the result becomes 3.
			result = 4;
			if (app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 0 || app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 6)
			{
				result = app.bh_item_list_max;
			}
			if (result > app.bh_item_list_max)
			{
				result = app.bh_item_list_max;
			}
		}
		else if (mode == 3)
		{
			result = 40;
			if (app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 3 || app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 6)
			{
				result = 60;
			}
		}
		else if (mode == 4)
		{
			result = 1;
			// Only dat values 2, 5 and 6 can rise above 1, and only when the setting is neither 0
			// nor 6.
			if (dat == 2 || dat == 5 || dat == 6)
			{
				if (app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] != 0 && app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] != 6)
				{
					if (dat == 6)
					{
						// For dat 6 the result is 2 when hp_down_chr_get, called with the acting
						// character's index plus one, finds someone (not -1). Dat 2 and 5 give 10
						// when the call with 0 returns a positive value.
						if (hp_down_chr_get(app, 20, app.btl_act_que_tbl[0] + 1) != -1)
						{
							result = 2;
						}
					}
					else if (hp_down_chr_get(app, 20, 0) > 0)
					{
						result = 10;
					}
				}
			}
		}
		else if (mode == 5)
		{
			result = 20;
			if (app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 3 || app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 6)
			{
				result = 40;
			}
		}
		return result;
	}

	/// <summary>
	/// Picks a have_item_list index of a healing item for chr_idx. Mode 0 walks hp_heel_item_tbl
	/// against missing HP, and other modes walk sp_heel_item_tbl against missing SP. The first
	/// owned item that covers the gap ends the search. Otherwise the last owned item seen is used,
	/// and -1 means none is owned.
	/// </summary>
	private int best_heel_item_get(GameLib app, int chr_idx, int mode)
	{
		int num = -1;
		int num2 = -1;
		int num3;
		int num4;
		if (mode == 0)
		{
			num3 = hp_heel_item_tbl.Length;
			// Example: max HP 500 and HP 320 leave a gap of 180, so an owned item whose
			// item_effect_no_tbl column 3 is 180 or more stops the loop.
			num4 = app.btl_chr_hp_max[chr_idx] - app.btl_chr_hp[chr_idx];
			for (int i = 0; i < num3; i++)
			{
				num = have_item_list_idx_get(app, hp_heel_item_tbl[i], 1);
				if (num != -1)
				{
					num2 = num;
					// Items numbered 10 or above must also satisfy sp_down_chr_get(app, 50,
					// chr_idx + 1) != -1 to stop the search. Otherwise the walk goes on while num2
					// remembers the latest owned item.
					if (num4 <= item_effect_no_tbl[hp_heel_item_tbl[i]][3] && (hp_heel_item_tbl[i] < 10 || sp_down_chr_get(app, 50, chr_idx + 1) != -1))
					{
						break;
					}
				}
			}
		}
		else
		{
			num3 = sp_heel_item_tbl.Length;
			num4 = app.btl_chr_sp_max[chr_idx] - app.btl_chr_sp_write[chr_idx];
			for (int j = 0; j < num3; j++)
			{
				num = have_item_list_idx_get(app, sp_heel_item_tbl[j], 1);
				if (num != -1)
				{
					num2 = num;
					// Items below 10 are measured by item_effect_no_tbl column 3. Items from 10 up
					// are measured by item_heal_hmp_add_tbl[1][id - 10] and also need
					// hp_down_chr_get(app, 50, chr_idx + 1) != -1.
					if (sp_heel_item_tbl[j] < 10)
					{
						if (num4 <= item_effect_no_tbl[sp_heel_item_tbl[j]][3])
						{
							break;
						}
					}
					else if (num4 <= item_heal_hmp_add_tbl[1][sp_heel_item_tbl[j] - 10] && hp_down_chr_get(app, 50, chr_idx + 1) != -1)
					{
						break;
					}
				}
			}
		}
		// When no item stopped the loop, num holds the lookup for the last table entry, which can
		// be -1. In that case the last owned item found earlier is returned.
		if (num == -1 && num2 != -1)
		{
			num = num2;
		}
		return num;
	}

	/// <summary>
	/// Works like best_heel_item_get but for healing skills. Mode 1 walks zen_hp_heel_item_tbl and
	/// other modes walk hp_heel_item_tbl_num. Each heal amount comes from heel_hp_damage_get, using
	/// caster chr_idx2's btl_chr_mnd plus btl_chr_mnd2, and is compared with the HP that chr_idx is
	/// missing.
	/// </summary>
	private int best_heel_skill_get(GameLib app, int chr_idx, int mode, int chr_idx2)
	{
		int num = -1;
		int num2 = -1;
		int num3;
		int num4 = 0;
		num3 = hp_heel_item_tbl_num.Length;
		if (mode == 1)
		{
			num3 = zen_hp_heel_item_tbl.Length;
		}
		int num5 = app.btl_chr_hp_max[chr_idx] - app.btl_chr_hp[chr_idx];
		for (int i = 0; i < num3; i++)
		{
			if (mode == 1)
			{
				num = have_item_list_idx_get(app, zen_hp_heel_item_tbl[i], 1);
				num4 = zen_hp_heel_item_tbl[i];
			}
			else
			{
				num = have_item_list_idx_get(app, hp_heel_item_tbl_num[i], 1);
				num4 = hp_heel_item_tbl_num[i];
			}
			// Outside a combo, a skill costing more than the caster's btl_chr_sp_write is treated
			// as not owned. Inside a combo the SP check is skipped.
			if (num != -1 && app.btl_chr_sp_write[chr_idx2] < btl_skl_sp_get(app, app.have_item_list[num]) && !app.bcombo_ply_flg)
			{
				num = -1;
			}
			if (num != -1)
			{
				num2 = num;
				int num6 = heel_hp_damage_get(app, app.btl_chr_mnd[chr_idx2] + app.btl_chr_mnd2[chr_idx2], num4, chr_idx2);
				if (num5 <= num6)
				{
					break;
				}
			}
		}
		// If the final entry was not usable, this falls back to the last usable skill seen, so a
		// weaker heal is still chosen over none.
		if (num == -1 && num2 != -1)
		{
			num = num2;
		}
		return num;
	}

	/// <summary>
	/// Walks sup_skill_tbl in order. For each owned skill it sorts the party and picks the first
	/// living member whose flag word lacks the bits in sup_chk_para_tbl[i]. chk_flg_tbl[i] chooses
	/// the word: 0 for btl_chr_flg, 1 for btl_chr_flg2, 2 for btl_chr_stat, anything else for
	/// btl_chr_flg3. On success it returns that member and stores the skill's list index in
	/// app.itemIdx. If no member qualifies it moves to the next skill, returning -1 with itemIdx
	/// left as it was.
	/// </summary>
	private int skill_all_up_kouka_tag_chk(GameLib app, int mode)
	{
		int result = -1;
		int num = sup_skill_tbl.Length;
		for (int i = 0; i < num; i++)
		{
			int num2 = have_item_list_idx_get(app, sup_skill_tbl[i], 0);
			if (num2 == -1)
			{
				continue;
			}
			// This call overwrites the shared app.sort_chr_tbl, so callers must not expect an
			// earlier sort to survive.
			param_chr_sort_set(app, sort_mode_tbl[i]);
			int j;
			for (j = 0; j < app.btl_ply_max; j++)
			{
				if (app.btl_chr_hp[app.sort_chr_tbl[j]] <= 0)
				{
					continue;
				}
				if (chk_flg_tbl[i] == 0)
				{
					if ((app.btl_chr_flg[app.sort_chr_tbl[j]] & sup_chk_para_tbl[i]) == 0)
					{
						result = app.sort_chr_tbl[j];
						break;
					}
				}
				else if (chk_flg_tbl[i] == 1)
				{
					if ((app.btl_chr_flg2[app.sort_chr_tbl[j]] & sup_chk_para_tbl[i]) == 0)
					{
						result = app.sort_chr_tbl[j];
						break;
					}
				}
				else if (chk_flg_tbl[i] == 2)
				{
					if ((app.btl_chr_stat[app.sort_chr_tbl[j]] & sup_chk_para_tbl[i]) == 0)
					{
						result = app.sort_chr_tbl[j];
						break;
					}
				}
				else if ((app.btl_chr_flg3[app.sort_chr_tbl[j]] & sup_chk_para_tbl[i]) == 0)
				{
					result = app.sort_chr_tbl[j];
					break;
				}
			}
			if (result != -1)
			{
				app.itemIdx = num2;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Checks effect columns 8 and 9 of the skill. Codes 4 to 7 use the sta_dowm tables and codes 8
	/// to 13 use the sta_ijyou tables, each through stat_ijyou_chr_num_chk with mode 0. Column 9 is
	/// examined only when column 8 left num at 1, because the loop breaks whenever num is 0.
	/// </summary>
	private int skill_kouka_tag_chk(GameLib app, int skl_idx, int tag, int chr_idx)
	{
		int num = 0;
		int num2 = tag;
		// When column 3 of the skill is 12 or more, the target is dropped, so the check covers all
		// enemies instead of tag.
		if (skill_data_tbl[skl_idx][3] >= 12)
		{
			num2 = -1;
		}
		for (int i = 0; i < 2; i++)
		{
			int num3 = 8 + i;
			// When the check returns 0 the result becomes 1. For a single target, the code then
			// searches with tag -2 for another enemy. If one is found it becomes app.Attack_Target
			// and the result goes back to 0.
			if (skill_data_tbl[skl_idx][num3] >= 4 && skill_data_tbl[skl_idx][num3] <= 7)
			{
				if (stat_ijyou_chr_num_chk(app, sta_dowm_flg_tbl[skill_data_tbl[skl_idx][num3] - 4], 0, sta_dowm_tim_flg_tbl[skill_data_tbl[skl_idx][num3] - 4], num2, chr_idx) == 0)
				{
					num = 1;
					if (num2 != -1)
					{
						int num4 = stat_ijyou_chr_num_chk(app, sta_dowm_flg_tbl[skill_data_tbl[skl_idx][num3] - 4], 0, sta_dowm_tim_flg_tbl[skill_data_tbl[skl_idx][num3] - 4], -2, chr_idx);
						if (num4 != -1)
						{
							app.Attack_Target = (short)num4;
							num = 0;
						}
					}
				}
			}
			else if (skill_data_tbl[skl_idx][num3] >= 8 && skill_data_tbl[skl_idx][num3] <= 13 && stat_ijyou_chr_num_chk(app, sta_ijyou_flg_tbl[skill_data_tbl[skl_idx][num3] - 8], 0, sta_ijyou_tim_flg_tbl[skill_data_tbl[skl_idx][num3] - 8], num2, chr_idx) == 0)
			{
				num = 1;
				if (num2 != -1)
				{
					int num5 = stat_ijyou_chr_num_chk(app, sta_ijyou_flg_tbl[skill_data_tbl[skl_idx][num3] - 8], 0, sta_ijyou_tim_flg_tbl[skill_data_tbl[skl_idx][num3] - 8], -2, chr_idx);
					if (num5 != -1)
					{
						app.Attack_Target = (short)num5;
						num = 0;
					}
				}
			}
			if (num == 0)
			{
				break;
			}
		}
		return num;
	}

	/// <summary>
	/// Tests the bits in stat on enemies, indices btl_ply_max up to btl_chr_max - 1. Mode 0 reads
	/// btl_chr_stat and other modes read btl_chr_flg2. A tag of 0 or more tests only that
	/// character, -1 counts matches, and -2 returns the first matching index. A character that
	/// already has the bit still counts when con_flg is not -1, the setting is 0 or 6, and
	/// btl_chr_stat_counter[i][con_flg] is above 0.
	/// </summary>
	private int stat_ijyou_chr_num_chk(GameLib app, int stat, int mode, int con_flg, int tag, int chr_idx)
	{
		int num = 0;
		if (tag <= -1)
		{
			for (int i = app.btl_ply_max; i < app.btl_chr_max; i++)
			{
				if (app.btl_chr_hp[i] <= 0)
				{
					continue;
				}
				int num2 = app.btl_chr_flg2[i];
				if (mode == 0)
				{
					num2 = app.btl_chr_stat[i];
				}
				if ((num2 & stat) == 0)
				{
					if (tag == -2)
					{
						return i;
					}
					num++;
				}
				else
				{
					if (con_flg == -1)
					{
						continue;
					}
					if (app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 0 || app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 6)
					{
						if (app.btl_chr_stat_counter[i][con_flg] > 0)
						{
							if (tag == -2)
							{
								return i;
							}
							num++;
						}
					}
				}
			}
			// Settings 0 and 6 need only one living candidate to return 1. Other settings need
			// every one: the count must equal btl_mst_max, so 3 candidates out of 3 return 1 and 2
			// out of 3 fall through.
			if (app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 0 || app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 6)
			{
				if (num > 0)
				{
					return 1;
				}
			}
			else if (num == app.btl_mst_max)
			{
				return 1;
			}
		}
		else
		{
			int num4 = app.btl_chr_flg2[tag];
			if (mode == 0)
			{
				num4 = app.btl_chr_stat[tag];
			}
			if ((num4 & stat) == 0)
			{
				return 1;
			}
			if (con_flg != -1)
			{
				if (app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 0 || app.scr_hensu[1013 + app.scr_hensu[269 + chr_idx]] == 6)
				{
					if (app.btl_chr_stat_counter[tag][con_flg] > 0)
					{
						return 1;
					}
				}
			}
		}
		// Reached when nothing matched. Tag -2 reports -1 as "no index" and other tags report 0.
		if (tag == -2)
		{
			return -1;
		}
		return 0;
	}

	private int support_item_tag_set(GameLib app)
	{
		int result = -1;
		return result;
	}

	/// <summary>
	/// Sorts the party with mode 1, 2 or 3 for the first of the effect bits 0x2000, 0x4000 and
	/// 0x8000, or mode 0 when none is set. It then returns the first living member who lacks the
	/// status bit paired with any effect bit: 0x1000 with 2, 0x2000 with 4, 0x4000 with 1, 0x8000
	/// with 8. Returns -1 when no member qualifies.
	/// </summary>
	private int item_kouka_chr_chk(GameLib app, int i_idx)
	{
		int result = -1;
		int num = item_effect_no_tbl[i_idx][2];
		int num2 = 0;
		if ((num & 0x2000) != 0)
		{
			num2 = 1;
		}
		else if ((num & 0x4000) != 0)
		{
			num2 = 2;
		}
		else if ((num & 0x8000) != 0)
		{
			num2 = 3;
		}
		param_chr_sort_set(app, num2);
		for (int i = 0; i < app.btl_ply_max; i++)
		{
			if (app.btl_chr_hp[app.sort_chr_tbl[i]] <= 0)
			{
				continue;
			}
			if ((num & 0x1000) != 0 && (app.btl_chr_stat[app.sort_chr_tbl[i]] & 2) == 0)
			{
				result = app.sort_chr_tbl[i];
				break;
			}
			if ((num & 0x2000) != 0 && (app.btl_chr_stat[app.sort_chr_tbl[i]] & 4) == 0)
			{
				result = app.sort_chr_tbl[i];
				break;
			}
			if ((num & 0x4000) != 0 && (app.btl_chr_stat[app.sort_chr_tbl[i]] & 1) == 0)
			{
				result = app.sort_chr_tbl[i];
				break;
			}
			if ((num & 0x8000) != 0 && (app.btl_chr_stat[app.sort_chr_tbl[i]] & 8) == 0)
			{
				result = app.sort_chr_tbl[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Insertion-sorts party indices 0 to btl_ply_max - 1 into sort_chr_tbl. Mode 0 sorts by
	/// btl_chr_str from high to low, while modes 1, 2 and 3 sort by btl_chr_def, btl_chr_agl and
	/// btl_chr_mdef from low to high. Shifts happen only on strict comparisons, so ties keep the
	/// lower index first. Any other mode sets only slot 0 and leaves the rest of the table
	/// unchanged.
	/// </summary>
	private void param_chr_sort_set(GameLib app, int mode)
	{
		app.sort_chr_tbl[0] = 0;
		int i;
		int num;
		if (mode == 0)
		{
			for (i = 1; i < app.btl_ply_max; i++)
			{
				for (num = i - 1; num >= 0; num--)
				{
					if (app.btl_chr_str[app.sort_chr_tbl[num]] < app.btl_chr_str[i])
					{
						app.sort_chr_tbl[num + 1] = app.sort_chr_tbl[num];
						continue;
					}
					break;
				}
				// Example with str values [10, 30, 20]: i = 1 gives [1, 0]. For i = 2, index 0 (10
				// < 20) shifts right and index 1 (30) stops the shift, giving [1, 2, 0].
				app.sort_chr_tbl[num + 1] = (sbyte)i;
			}
		}
		else if (mode == 1)
		{
			for (i = 1; i < app.btl_ply_max; i++)
			{
				for (num = i - 1; num >= 0; num--)
				{
					if (app.btl_chr_def[app.sort_chr_tbl[num]] > app.btl_chr_def[i])
					{
						app.sort_chr_tbl[num + 1] = app.sort_chr_tbl[num];
						continue;
					}
					break;
				}
				app.sort_chr_tbl[num + 1] = (sbyte)i;
			}
		}
		else if (mode == 2)
		{
			for (i = 1; i < app.btl_ply_max; i++)
			{
				for (num = i - 1; num >= 0; num--)
				{
					if (app.btl_chr_agl[app.sort_chr_tbl[num]] > app.btl_chr_agl[i])
					{
						app.sort_chr_tbl[num + 1] = app.sort_chr_tbl[num];
						continue;
					}
					break;
				}
				app.sort_chr_tbl[num + 1] = (sbyte)i;
			}
		}
		else
		{
			if (mode != 3)
			{
				return;
			}
			for (i = 1; i < app.btl_ply_max; i++)
			{
				for (num = i - 1; num >= 0; num--)
				{
					if (app.btl_chr_mdef[app.sort_chr_tbl[num]] > app.btl_chr_mdef[i])
					{
						app.sort_chr_tbl[num + 1] = app.sort_chr_tbl[num];
						continue;
					}
					break;
				}
				app.sort_chr_tbl[num + 1] = (sbyte)i;
			}
		}
	}

	/// <summary>
	/// For each of six slots, reads a character id from scr_hensu[269 + i] and skips negative ids.
	/// It copies 14 entries from row setting * 3 + chr_brain_idx_tbl[id] of job_brain_tbl_sub into
	/// app.job_brain_tbl[id, *].
	/// </summary>
	private void btl_brain_set(GameLib app)
	{
		for (int i = 0; i < 6; i++)
		{
			int num = app.scr_hensu[269 + i];
			if (num < 0)
			{
				continue;
			}
			int num2 = app.scr_hensu[1013 + num];
			// Slots 4 and 5 treat settings 2, 4, 5, 8 and 10 as 1 before the row is chosen.
			if (i >= 4 && (num2 == 2 || num2 == 4 || num2 == 8 || num2 == 10 || num2 == 5))
			{
				num2 = 1;
			}
			// Example: setting 2 with chr_brain_idx_tbl value 1 selects row 7.
			int num3 = num2 * 3 + chr_brain_idx_tbl[num];
			for (int j = 0; j < 14; j++)
			{
				app.job_brain_tbl[num, j] = job_brain_tbl_sub[num3, j];
			}
		}
	}

	/// <summary>
	/// Uses the same row formula with an explicit number and no slot remapping.
	/// </summary>
	private void btl_brain_chg(GameLib app, int chr, int no)
	{
		int num = no * 3 + chr_brain_idx_tbl[chr];
		for (int i = 0; i < 14; i++)
		{
			app.job_brain_tbl[chr, i] = job_brain_tbl_sub[num, i];
		}
	}

	private int drain_heal_efe_get(int skl_idx)
	{
		return 48;
	}

	/// <summary>
	/// Sets btl_pha to 32 and clears waits. Damage is negated, so negative damage becomes a
	/// positive amount. For skills whose column 8 is 23, the actor btl_act_que_tbl[0] becomes the
	/// target. When column 11 is 4 or more, the amount is split over the actor's side by the living
	/// count from living_chr_get. Effects are requested only when not in auto battle and
	/// sys_save[22] is 1.
	/// </summary>
	private void stat_chg_draw(GameLib app, int idx, int damage, int dm_wait)
	{
		int num = damage * -1;
		int num2 = app.btl_act_que_tbl[0];
		int num6 = 0;
		app.btl_pha = 32;
		tag_req_wait_reset(app);
		if (skill_data_tbl[app.skillIdxSta][8] == 23)
		{
			app.Attack_Target = (short)num2;
			if (skill_data_tbl[app.skillIdxSta][11] >= 4)
			{
				int num3 = 0;
				int num4 = app.btl_ply_max;
				int num5 = 0;
				num6 = living_chr_get(app, 0);
				if (num2 >= app.btl_ply_max)
				{
					num3 = app.btl_ply_max;
					num4 = app.btl_chr_max;
					num6 = living_chr_get(app, 1);
				}
				int num7 = dm_wait;
				for (; num3 < num4; num3++)
				{
					int num8 = num3;
					// When reflect_chk is nonzero and btl_com_dat is 2, each non-actor slot is
					// redirected to the actor and the original slot is marked in
					// btl_ref_draw_time. Each redirect adds a growing delay of 10, 20, 30 and so
					// on, on top of the 5 per slot.
					if (reflect_chk(app, idx) != 0 && num3 != num2 && app.btl_com_dat == 2)
					{
						app.btl_ref_draw_time[num8] = 6;
						num8 = num2;
						num5 += 10;
						num7 += num5;
					}
					if (app.btl_chr_hp[num8] > 0 && (app.btl_chr_flg[num8] & 0x80000) == 0)
					{
						if (!app.btl_auto_flg && app.sys_save[22] == 1)
						{
							efe_pos_set(app, num8, 0);
							app.btl_req_wait_time[num8] = (sbyte)num7;
							app.battle_efe_idx = (short)effect_request(drain_heal_efe_get(app.skillIdxSta), app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], num8 + 1, 23 + app.btl_req_wait_time[num8], btl_efe_size_get(app, num8), tag_pos_vec_get(app, app.btl_act_que_tbl[0]), tag_pos_vec_get(app, idx));
						}
						if (ace_shade_chk(app, num8) == 0 && num != 0 && (app.btl_chr_flg[num8] & 0x1000000) == 0)
						{
							// Column 11 equal to 5 draws a tenth of each share with type 1: an
							// amount of 600 split over 3 living gives 20. Other values draw the
							// full share with type 0. Value 6 also draws a quarter share with type
							// 1, 10 frames later. Every draw is at least 1.
							if (skill_data_tbl[app.skillIdxSta][11] == 5)
							{
								int num9 = num / 10 / num6;
								if (num9 <= 0)
								{
									num9 = 1;
								}
								dam_draw_req(app, num8, num9, 1, 20, 24 + num7);
							}
							else
							{
								int num9 = num / num6;
								if (num9 <= 0)
								{
									num9 = 1;
								}
								dam_draw_req(app, num8, num9, 0, 20, 24 + num7);
								if (skill_data_tbl[app.skillIdxSta][11] == 6)
								{
									num9 = (num / num6 >> 2);
									if (num9 <= 0)
									{
										num9 = 1;
									}
									dam_draw_req(app, num8, num9, 1, 20, 34 + num7);
								}
							}
						}
						else
						{
							// A character passes the check above only if ace_shade_chk returns 0,
							// the amount is nonzero and flag 0x1000000 is clear. Anyone else gets
							// a zero draw.
							dam_draw_req(app, num8, 0, 0, 20, 24 + num7);
						}
					}
					num7 += 5;
				}
			}
			// Column 11 equal to 3 plays one effect on the actor and zeroes the amount.
			if (skill_data_tbl[app.skillIdxSta][11] == 3)
			{
				if (!app.btl_auto_flg && app.sys_save[22] == 1)
				{
					efe_pos_set(app, num2, 0);
					app.battle_efe_idx = (short)effect_request(drain_heal_efe_get(app.skillIdxSta), app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], num2 + 1, 24, btl_efe_size_get(app, num2), tag_pos_vec_get(app, app.btl_act_que_tbl[0]), tag_pos_vec_get(app, idx));
				}
				num = 0;
			}
			else
			{
				// num6 stays 0 when column 11 is below 4, since living_chr_get is not called in
				// that case, so the single actor effect plays there.
				if (num > 0 && num6 == 0 && !app.btl_auto_flg && app.sys_save[22] == 1)
				{
					efe_pos_set(app, num2, 0);
					app.battle_efe_idx = (short)effect_request(drain_heal_efe_get(app.skillIdxSta), app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], num2 + 1, 24, btl_efe_size_get(app, num2), tag_pos_vec_get(app, app.btl_act_que_tbl[0]), tag_pos_vec_get(app, idx));
				}
			}
		}
		app.btlaniTime = 0;
		app.btl_damage_point = 0;
	}

	/// <summary>
	/// Increments the combo counter and holds it at 999.
	/// </summary>
	private void skl_combo_num_add(GameLib app, int idx)
	{
		app.skl_combo_num++;
		if (app.skl_combo_num > 999)
		{
			app.skl_combo_num = 999;
		}
	}

	/// <summary>
	/// Builds the message from item_nam_tbl when japan is set, or from e_item_nam_tbl otherwise. A
	/// nonzero mode sends it to btl_msg_log_set2, and mode 0 sends it to btl_msg_log_set with an
	/// empty second string.
	/// </summary>
	private void item_kouka_msg_set(GameLib app, int item_no, int mode)
	{
		string text;
		if (japan)
		{
			text = item_nam_tbl[item_no] + "の効果発動！";
		}
		else
		{
			text = e_item_nam_tbl[item_no] + "！";
		}
		if (mode != 0)
		{
			btl_msg_log_set2(app, text, 28);
		}
		else
		{
			btl_msg_log_set(app, text, string.Empty, 28);
		}
	}

	/// <summary>
	/// Scales normal-attack damage in a long. flg2 bit 0x2000 multiplies by 4, or else bit
	/// 0x20000000 by 3. Equipment 224 doubles or halves the value on a 50% roll. When other_flg bit
	/// 8 is set, flg bit 0x100000 multiplies by 5, or else flg3 bit 0x100 multiplies by 100, is
	/// cleared (the &amp;= -257) and posts a status message. Example: 30 with x4 and then halved
	/// gives 60.
	/// </summary>
	private int nor_atk_dam_chk_chk(GameLib app, int idx, int tag, int damage)
	{
		int num = 33;
		int num3;
		long num2 = num3 = damage;
		if ((app.btl_chr_flg2[idx] & 0x2000) != 0)
		{
			num2 *= 4L;
		}
		else if ((app.btl_chr_flg2[idx] & 0x20000000) != 0)
		{
			num2 *= 3L;
		}
		if (chr_soubi_chk(app, idx, 224) != 0)
		{
			if (srnd(app) % 100 < 50)
			{
				num2 *= 2L;
			}
			else
			{
				num2 /= 2;
			}
		}
		if ((app.other_flg & 8) != 0)
		{
			if ((app.btl_chr_flg[idx] & 0x100000) != 0)
			{
				num2 *= 5L;
			}
			else if ((app.btl_chr_flg3[idx] & 0x100) != 0)
			{
				num2 *= 100L;
				app.btl_chr_flg3[idx] &= -257;
				btl_stat_msg_set(app, idx);
			}
		}
		// The scaled value is cast back to int before damage_counter_stop is applied in mode 0.
		damage = (int)num2;
		damage = damage_counter_stop(app, damage, 0);
		// num3 keeps the original damage, so an input of 0 may stay 0 while any nonzero input ends
		// at 1 or more.
		if (num3 != 0 && damage <= 0)
		{
			damage = 1;
		}
		return damage;
	}
}
