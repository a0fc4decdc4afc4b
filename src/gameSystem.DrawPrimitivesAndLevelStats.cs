public partial class gameSystem
{
	/// <summary>
	/// Copies one map_cel_size square cell from shared_data.map_write_texture to (x, y) through
	/// drawAtPointMapBuff_Write_id. The texture is read as a grid map_cel_line_x cells wide, and
	/// indices of 256 or more draw nothing.
	/// </summary>
	private void id_drawImageNum(gameSystem.GameLib app, int idx, int x, int y)
	{
		if (idx >= 256)
		{
			return;
		}
		// % and * share precedence and bind left to right, so this is (idx % map_cel_line_x) *
		// map_cel_size. With 16 cells per row and 16-pixel cells, idx 37 gives src_x 80 and src_y
		// 32.
		int src_x = idx % app.map_cel_line_x * app.map_cel_size;
		int src_y = idx / app.map_cel_line_x * app.map_cel_size;
		this.drawAtPointMapBuff_Write_id(shared_data.map_write_texture, x, y, src_x, src_y, app.map_cel_size, app.map_cel_size, 1);
	}

	/// <summary>
	/// Returns the level-table value of stat get_stat for character idx. It takes the stat_tbl row
	/// for lv, scales it by the percentage that lvup_par_tbl gives for the character's growth rank,
	/// and adds the fixed offset in chr_stat_hosei. Callers pass the level stored at scr_hensu[738
	/// + chr].
	/// </summary>
	private int lv_base_data_get(gameSystem.GameLib app, int get_stat, int idx, int lv)
	{
		int result;
		if (lv < 99)
		{
			// The multiplication happens before the division by 100, so the percentage is applied
			// to the full table value and the result is truncated once.
			result = ((int)this.stat_tbl[lv][get_stat] * this.lvup_par_tbl[this.chr_up_rank[idx][get_stat]] / 100 + this.chr_stat_hosei[idx][get_stat]);
		}
		else
		{
			// From lv 99 on, row 98 is the last table row and growth becomes linear: each further
			// level adds 50 to stat 0, 7 to stat 1 and 2 to any other stat. For lv 100 the factor
			// is 100 + 1 - 99 = 2, so stat 0 gets 100 on top of the row-98 value.
			result = ((int)this.stat_tbl[98][get_stat] * this.lvup_par_tbl[this.chr_up_rank[idx][get_stat]] / 100 + this.chr_stat_hosei[idx][get_stat]);
			if (get_stat == 0)
			{
				result += (lv + 1 - 99) * 50;
			}
			else if (get_stat == 1)
			{
				result += (lv + 1 - 99) * 7;
			}
			else
			{
				result += (lv + 1 - 99) * 2;
			}
		}
		return result;
	}

	/// <summary>
	/// Rebuilds the six level-based stats of character idx from its current level. It then refills
	/// the current values of stats 0 and 1 to their totals and updates the experience value at 746
	/// + idx * 2.
	/// </summary>
	private void lvup_dat_set(gameSystem.GameLib app, int idx, int exp_flg)
	{
		// Each stat is written to its base slot and then passed to stat_add_set with mode 1 and
		// num 0. That call adds nothing, but it reapplies the caps and runs all_stat_add, so
		// bonuses are recomputed after each base change. Stat 0 goes through sint_set2 with the
		// extra slot 1123 + idx; the others use single short slots.
		this.sint_set2(app, app.scr_hensu, 402 + idx, 1123 + idx, this.lv_base_data_get(app, 0, idx, (int)app.scr_hensu[738 + idx]));
		this.stat_add_set(app, idx, 0, 0, 1);
		app.scr_hensu[418 + idx] = (short)this.lv_base_data_get(app, 1, idx, (int)app.scr_hensu[738 + idx]);
		this.stat_add_set(app, idx, 1, 0, 1);
		app.scr_hensu[474 + idx] = (short)this.lv_base_data_get(app, 2, idx, (int)app.scr_hensu[738 + idx]);
		this.stat_add_set(app, idx, 2, 0, 1);
		app.scr_hensu[490 + idx] = (short)this.lv_base_data_get(app, 3, idx, (int)app.scr_hensu[738 + idx]);
		this.stat_add_set(app, idx, 3, 0, 1);
		app.scr_hensu[498 + idx] = (short)this.lv_base_data_get(app, 4, idx, (int)app.scr_hensu[738 + idx]);
		this.stat_add_set(app, idx, 4, 0, 1);
		app.scr_hensu[506 + idx] = (short)this.lv_base_data_get(app, 5, idx, (int)app.scr_hensu[738 + idx]);
		this.stat_add_set(app, idx, 5, 0, 1);
		// The stat-0 total from chr_para_get(…, 8) is read only after all six stats are settled,
		// and it becomes the current value at 394 + idx.
		this.sint_set2(app, app.scr_hensu, 394 + idx, 1115 + idx, this.chr_para_get(app, idx, 8));
		// The current value of stat 1 at 410 + idx is set to base + add + bonus, the same sum that
		// stat_add_set and all_stat_add clamp against.
		app.scr_hensu[410 + idx] = (short)((int)app.scr_hensu[418 + idx] + (int)app.scr_hensu[554 + idx] + (int)app.scr_hensu[730 + idx]);
		// Below level 98, exp_flg 0 adds the ply_next_lv entry for the level to the value at 746 +
		// idx * 2, and exp_flg 2 overwrites it with that entry. Any other flag leaves it
		// unchanged. At level 98 or above the value is set to 0.
		if (app.scr_hensu[738 + idx] < 98)
		{
			if (exp_flg == 0)
			{
				this.sint_add(app, app.scr_hensu, 746 + idx * 2, ply_next_lv[(int)app.scr_hensu[738 + idx]]);
			}
			else if (exp_flg == 2)
			{
				this.sint_set(app, app.scr_hensu, 746 + idx * 2, ply_next_lv[(int)app.scr_hensu[738 + idx]]);
			}
		}
		else
		{
			this.sint_set(app, app.scr_hensu, 746 + idx * 2, 0);
		}
	}

	/// <summary>
	/// Recomputes the equipment-plus-skill bonus of each of the six stats for character chr and
	/// caps each stat total. With hp_mode 0 it also lowers the current values of stats 0 and 1 when
	/// they exceed the new totals.
	/// </summary>
	private void all_stat_add(gameSystem.GameLib app, int chr, int hp_mode)
	{
		// The three tables hold, by position, the bonus, add and base slot of each stat. The same
		// positions are used in stat_add_set and get_stat, so a slot change must be made in all
		// three methods. Positions 4 and 5 map to 960/952 and 586/578, which are not in rising
		// order.
		int[] bonus_idx = new int[]
		{
			722,
			730,
			936,
			944,
			960,
			952
		};
		int[] add_idx = new int[]
		{
			546,
			554,
			562,
			570,
			586,
			578,
			968,
			976
		};
		int[] base_idx = new int[]
		{
			402,
			418,
			474,
			490,
			498,
			506
		};
		int soubi_count = 4;
		int[] up_stat = new int[8];
		for (int i = 0; i < 8; i++)
		{
			up_stat[i] = 0;
		}
		// Each of the four slots in soubi_idx_tbl holds an item number. Only 50 to 231 index
		// equ_up_stat_tbl (row item - 50), so other numbers add nothing. Eight columns are summed,
		// but only the first six are written below.
		for (int i = 0; i < soubi_count; i++)
		{
			int item = (int)app.scr_hensu[this.soubi_idx_tbl[i] + chr];
			if (item >= 50 && item < 232)
			{
				for (int j = 0; j < 8; j++)
				{
					up_stat[j] += (int)this.equ_up_stat_tbl[item - 50][j];
				}
			}
		}
		// up_stat is handed to get_skill_per_up after the equipment sums and before anything is
		// stored.
		this.get_skill_per_up(app, chr, up_stat);
		for (int i = 0; i < 8; i++)
		{
			if (i < 6)
			{
				if (i == 0)
				{
					// Stat 0 is written through sint_set2 with the extra slot 1139 + chr. Its cap
					// of 99999 is above the range of a single short scr_hensu entry.
					this.sint_set2(app, app.scr_hensu, bonus_idx[i] + chr, 1139 + chr, up_stat[i]);
				}
				else
				{
					app.scr_hensu[bonus_idx[i] + chr] = (short)up_stat[i];
				}
				if (i == 0)
				{
					int total = this.chr_para_get(app, chr, 8);
					// The cap is applied by shrinking the bonus, not the base. The bonus becomes
					// 99999 minus base and add, so the total lands exactly on 99999.
					if (total >= 99999)
					{
						this.sint_set2(app, app.scr_hensu, bonus_idx[i] + chr, 1139 + chr, 99999 - (this.sint_get2(app, app.scr_hensu, base_idx[i] + chr, 1123 + chr) + this.sint_get2(app, app.scr_hensu, add_idx[i] + chr, 1131 + chr)));
					}
					if (hp_mode == 0)
					{
						// With hp_mode 0, the current value at 394 + chr is lowered to the new
						// total so that it cannot stay above it. It is never raised here.
						if (this.chr_para_get(app, chr, 8) < this.chr_para_get(app, chr, 6))
						{
							this.sint_set2(app, app.scr_hensu, 394 + chr, 1115 + chr, this.chr_para_get(app, chr, 8));
						}
					}
				}
				else if (i == 1)
				{
					int total = (int)(app.scr_hensu[base_idx[i] + chr] + app.scr_hensu[add_idx[i] + chr] + app.scr_hensu[bonus_idx[i] + chr]);
					// Example: base 9000, add 500 and a bonus of 800 give 10300, so the bonus is
					// cut to 9999 - 9500 = 499.
					if (total > 9999)
					{
						app.scr_hensu[bonus_idx[i] + chr] = (short)(9999 - ((int)app.scr_hensu[base_idx[i] + chr] + (int)app.scr_hensu[add_idx[i] + chr]));
					}
					if (hp_mode == 0)
					{
						// This is the same clamp as for stat 0, applied to the current value of
						// stat 1 at 410 + chr.
						if ((int)(app.scr_hensu[base_idx[i] + chr] + app.scr_hensu[add_idx[i] + chr] + app.scr_hensu[bonus_idx[i] + chr]) < (int)app.scr_hensu[410 + chr])
						{
							app.scr_hensu[410 + chr] = (short)((int)app.scr_hensu[base_idx[i] + chr] + (int)app.scr_hensu[add_idx[i] + chr] + (int)app.scr_hensu[bonus_idx[i] + chr]);
						}
					}
				}
				else
				{
					// Stats 2 to 5 only have their totals capped at 9999; no current value is
					// adjusted for them.
					int total = (int)(app.scr_hensu[base_idx[i] + chr] + app.scr_hensu[add_idx[i] + chr] + app.scr_hensu[bonus_idx[i] + chr]);
					if (total > 9999)
					{
						app.scr_hensu[bonus_idx[i] + chr] = (short)(9999 - ((int)app.scr_hensu[base_idx[i] + chr] + (int)app.scr_hensu[add_idx[i] + chr]));
					}
				}
			}
		}
	}

	/// <summary>
	/// Changes the add part of stat idx for character chr and re-establishes the caps. Mode 0 sets
	/// the add slot to num, and mode 1 adds num and then reruns all_stat_add. Any other mode
	/// reloads the base of stats 2 to 5 from the level table. An idx of 6 or more returns with no
	/// effect.
	/// </summary>
	private void stat_add_set(gameSystem.GameLib app, int chr, int idx, int num, int mode)
	{
		int[] bonus_idx = new int[]
		{
			722,
			730,
			936,
			944,
			960,
			952
		};
		int[] add_idx = new int[]
		{
			546,
			554,
			562,
			570,
			586,
			578
		};
		int[] base_idx = new int[]
		{
			402,
			418,
			474,
			490,
			498,
			506
		};
		if (idx >= 6)
		{
			return;
		}
		if (mode == 0)
		{
			if (idx == 0)
			{
				this.sint_set2(app, app.scr_hensu, add_idx[idx] + chr, 1131 + chr, num);
			}
			else
			{
				app.scr_hensu[add_idx[idx] + chr] = (short)num;
			}
		}
		else if (mode == 1)
		{
			if (idx == 0)
			{
				// After adding, the base is lowered so that base + add does not exceed 99999 (9999
				// for the other stats), and only then are the bonuses recomputed.
				this.sint_add2(app, app.scr_hensu, add_idx[idx] + chr, 1131 + chr, num);
				int total = this.sint_get2(app, app.scr_hensu, base_idx[idx] + chr, 1123 + chr) + this.sint_get2(app, app.scr_hensu, add_idx[idx] + chr, 1131 + chr);
				if (total > 99999)
				{
					this.sint_set2(app, app.scr_hensu, base_idx[idx] + chr, 1123 + chr, 99999 - this.sint_get2(app, app.scr_hensu, add_idx[idx] + chr, 1131 + chr));
				}
			}
			else
			{
				app.scr_hensu[add_idx[idx] + chr] += (short)num;
				int total = (int)(app.scr_hensu[base_idx[idx] + chr] + app.scr_hensu[add_idx[idx] + chr]);
				if (total > 9999)
				{
					app.scr_hensu[base_idx[idx] + chr] = (short)(9999 - (int)app.scr_hensu[add_idx[idx] + chr]);
				}
			}
			// all_stat_add is called with hp_mode 0, so the current values of stats 0 and 1 may
			// also be clamped down here.
			this.all_stat_add(app, chr, 0);
		}
		else if (idx > 1)
		{
			// Stats 0 and 1 keep their stored base in this branch.
			app.scr_hensu[base_idx[idx] + chr] = (short)this.lv_base_data_get(app, idx, chr, (int)app.scr_hensu[738 + chr]);
		}
		// Every mode ends here. If base + add + bonus exceeds the cap, the base, not the bonus, is
		// reduced to fit. For stats 0 and 1, the current value is also lowered to the total when
		// it is above it. Example for stat 2: base 9500, add 300 and bonus 400 give 10200, so the
		// base becomes 9999 - 700 = 9299.
		if (idx == 0)
		{
			int total = this.sint_get2(app, app.scr_hensu, base_idx[idx] + chr, 1123 + chr) + this.sint_get2(app, app.scr_hensu, add_idx[idx] + chr, 1131 + chr) + this.sint_get2(app, app.scr_hensu, bonus_idx[idx] + chr, 1139 + chr);
			if (total > 99999)
			{
				this.sint_set2(app, app.scr_hensu, base_idx[idx] + chr, 1123 + chr, 99999 - (this.sint_get2(app, app.scr_hensu, add_idx[idx] + chr, 1131 + chr) + this.sint_get2(app, app.scr_hensu, bonus_idx[idx] + chr, 1139 + chr)));
			}
			if (this.sint_get2(app, app.scr_hensu, base_idx[idx] + chr, 1123 + chr) + this.sint_get2(app, app.scr_hensu, add_idx[idx] + chr, 1131 + chr) + this.sint_get2(app, app.scr_hensu, bonus_idx[idx] + chr, 1139 + chr) < this.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr))
			{
				this.sint_set2(app, app.scr_hensu, 394 + chr, 1115 + chr, this.sint_get2(app, app.scr_hensu, base_idx[idx] + chr, 1123 + chr) + this.sint_get2(app, app.scr_hensu, add_idx[idx] + chr, 1131 + chr) + this.sint_get2(app, app.scr_hensu, bonus_idx[idx] + chr, 1139 + chr));
			}
		}
		else if (idx == 1)
		{
			int total = (int)(app.scr_hensu[base_idx[idx] + chr] + app.scr_hensu[add_idx[idx] + chr] + app.scr_hensu[bonus_idx[idx] + chr]);
			if (total > 9999)
			{
				app.scr_hensu[base_idx[idx] + chr] = (short)(9999 - ((int)app.scr_hensu[add_idx[idx] + chr] + (int)app.scr_hensu[bonus_idx[idx] + chr]));
			}
			if ((int)(app.scr_hensu[base_idx[idx] + chr] + app.scr_hensu[add_idx[idx] + chr] + app.scr_hensu[bonus_idx[idx] + chr]) < (int)app.scr_hensu[410 + chr])
			{
				app.scr_hensu[410 + chr] = (short)((int)app.scr_hensu[base_idx[idx] + chr] + (int)app.scr_hensu[add_idx[idx] + chr] + (int)app.scr_hensu[bonus_idx[idx] + chr]);
			}
		}
		else
		{
			int total = (int)(app.scr_hensu[base_idx[idx] + chr] + app.scr_hensu[add_idx[idx] + chr] + app.scr_hensu[bonus_idx[idx] + chr]);
			if (total > 9999)
			{
				app.scr_hensu[base_idx[idx] + chr] = (short)(9999 - ((int)app.scr_hensu[add_idx[idx] + chr] + (int)app.scr_hensu[bonus_idx[idx] + chr]));
			}
		}
	}

	/// <summary>
	/// Reads stat idx of character chr. Mode 0 returns the stored base + add + bonus. Mode 2
	/// returns the same sum after all four equipment slots are passed through item_soubi_sub as
	/// 9999, and the slots are restored afterwards. Any other mode returns the level-table base
	/// from lv_base_data_get plus the add slot, leaving out the stored base and the bonus.
	/// </summary>
	private int get_stat(gameSystem.GameLib app, int chr, int idx, int mode)
	{
		int[] bonus_idx = new int[]
		{
			722,
			730,
			936,
			944,
			960,
			952
		};
		int[] add_idx = new int[]
		{
			546,
			554,
			562,
			570,
			586,
			578
		};
		int[] base_idx = new int[]
		{
			402,
			418,
			474,
			490,
			498,
			506
		};
		int result;
		if (mode == 0)
		{
			if (idx == 0)
			{
				result = this.sint_get2(app, app.scr_hensu, base_idx[idx] + chr, 1123 + chr) + this.sint_get2(app, app.scr_hensu, add_idx[idx] + chr, 1131 + chr) + this.sint_get2(app, app.scr_hensu, bonus_idx[idx] + chr, 1139 + chr);
			}
			else
			{
				result = (int)(app.scr_hensu[base_idx[idx] + chr] + app.scr_hensu[add_idx[idx] + chr] + app.scr_hensu[bonus_idx[idx] + chr]);
			}
		}
		else if (mode == 2)
		{
			// The equipped item numbers are saved before each slot is changed, so the same items
			// can be passed back after the read.
			int[] soubi_save = new int[4];
			for (int i = 0; i < 4; i++)
			{
				soubi_save[i] = (int)app.scr_hensu[this.soubi_idx_tbl[i] + chr];
				this.item_soubi_sub(app, i, 9999, chr, -1, 1, 1);
			}
			int stat;
			if (idx == 0)
			{
				stat = this.sint_get2(app, app.scr_hensu, base_idx[idx] + chr, 1123 + chr) + this.sint_get2(app, app.scr_hensu, add_idx[idx] + chr, 1131 + chr) + this.sint_get2(app, app.scr_hensu, bonus_idx[idx] + chr, 1139 + chr);
			}
			else
			{
				stat = (int)(app.scr_hensu[base_idx[idx] + chr] + app.scr_hensu[add_idx[idx] + chr] + app.scr_hensu[bonus_idx[idx] + chr]);
			}
			for (int i = 0; i < 4; i++)
			{
				// Slots whose saved value is negative are not passed back to item_soubi_sub.
				if (soubi_save[i] >= 0)
				{
					this.item_soubi_sub(app, i, soubi_save[i], chr, -1, 1, 1);
				}
			}
			result = stat;
		}
		else if (idx == 0)
		{
			result = this.lv_base_data_get(app, idx, chr, (int)app.scr_hensu[738 + chr]) + this.sint_get2(app, app.scr_hensu, add_idx[idx] + chr, 1131 + chr);
		}
		else
		{
			result = this.lv_base_data_get(app, idx, chr, (int)app.scr_hensu[738 + chr]) + (int)app.scr_hensu[add_idx[idx] + chr];
		}
		return result;
	}

	/// <summary>
	/// Picks a rank for the player's current map cell, or returns -1. The group comes from
	/// map_emy_data at the player's cell and is replaced by sea_monster_group_get when scr_flg[37]
	/// is 1. kibako_tbl then maps that group to a starting rank.
	/// </summary>
	private int haichi_kibako_idx(gameSystem.GameLib app)
	{
		int result = -1;
		int i;
		int cel_x;
		int cel_y;
		sbyte[] kibako_tbl = new sbyte[]
		{
			-1,
			-1,
			0,
			1,
			1,
			2,
			2,
			2,
			3,
			3,
			3,
			4,
			4,
			5,
			5,
			1,
			2,
			-1,
			-1,
			-1,
			-1,
			0,
			0,
			0,
			1,
			2,
			2,
			2,
			3,
			3,
			4,
			4,
			4,
			5,
			5,
			5,
			-1,
			1,
			1,
			2,
			3,
			3,
			4,
			4,
			-1,
			-1,
			-1,
			-1,
			-1,
			-1
		};
		cel_x = app.gchr_x[app.plyIdx] / app.map_cel_size;
		cel_y = app.gchr_y[app.plyIdx] / app.map_cel_size;
		int group = (int)app.map_emy_data[cel_x][cel_y];
		// A negative group without the flag returns -1. A table entry of -1 also returns -1, since
		// the loop then runs zero times.
		if (group >= 0 || app.scr_flg[37] == 1)
		{
			if (app.scr_flg[37] == 1)
			{
				group = this.sea_monster_group_get(app, cel_x, cel_y);
			}
			sbyte rank = kibako_tbl[group];
			result = (int)rank;
			int count = (int)rank;
			// Each pass stops with a 75% chance and otherwise drops the rank by one, never below
			// 0. Starting at 2, the result is 2 with 75%, 1 with 18.75% and 0 with 6.25%.
			for (i = 0; i < count; i++)
			{
				if (this.srnd(app) % 100 < 75 || result == 0)
				{
					break;
				}
				result--;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns 0 when the average party level reaches map_monster_lv_tbl for the area, and 1
	/// otherwise, including when area is negative. With scr_flg[37] set, the area comes from
	/// sea_monster_group_get at the player's cell instead of the argument.
	/// </summary>
	private int monster_lv_chk(gameSystem.GameLib app, int area)
	{
		int result = 1;
		int i;
		int lv_total = 0;
		int member_count = 0;
		if (app.scr_flg[37] == 1)
		{
			area = this.sea_monster_group_get(app, app.gchr_x[app.plyIdx] / app.map_cel_size, app.gchr_y[app.plyIdx] / app.map_cel_size);
		}
		if (area >= 0)
		{
			for (i = 0; i < 6; i++)
			{
				// Party slots 269 to 274 hold character indices, and negative entries are skipped.
				// Each stored level at 738 + chr is taken plus one, and the division truncates:
				// stored levels 9 and 14 give (10 + 15) / 2 = 12.
				if (app.scr_hensu[269 + i] >= 0)
				{
					lv_total += (int)(app.scr_hensu[738 + app.scr_hensu[269 + i]] + 1);
					member_count++;
				}
			}
			lv_total /= member_count;
			if (lv_total >= this.map_monster_lv_tbl[area])
			{
				result = 0;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns 15 for cells inside either of two inclusive rectangles (x 89–119 with y 54–79, or x
	/// 77–123 with y 80–109) and 16 for every other cell.
	/// </summary>
	private int sea_monster_group_get(gameSystem.GameLib app, int emx, int emy)
	{
		int result = 16;
		if (emx >= 89 && emx <= 119 && emy >= 54 && emy <= 79)
		{
			result = 15;
		}
		else if (emx >= 77 && emx <= 123 && emy >= 80 && emy <= 109)
		{
			result = 15;
		}
		return result;
	}

	private int abs(gameSystem.GameLib app, int num)
	{
		if (num < 0)
		{
			num *= -1;
		}
		return num;
	}

	/// <summary>
	/// Multiplies two 16.16 fixed-point numbers in 64 bits and shifts the product back. For
	/// example, 1.5 (98304) times 2.0 (131072) gives 196608, which is 3.0. The result is truncated
	/// to int.
	/// </summary>
	private int mulFX(gameSystem.GameLib app, long x, long y)
	{
		return (int)(x * y >> 16);
	}

	/// <summary>
	/// Divides in 16.16 fixed point by shifting the dividend first. x = 3 and y = 2 give 196608 / 2
	/// = 98304, which is 1.5. A y of 0 throws DivideByZeroException.
	/// </summary>
	private int fixdiv(gameSystem.GameLib app, long x, long y)
	{
		return (int)((x << 16) / y);
	}

	/// <summary>
	/// Bit 0 of flg selects _drawStringWidthCenter; otherwise _drawStringWidth draws at x.
	/// </summary>
	private void j_drawString(gameSystem.GameLib app, string str, int x, int y, int flg)
	{
		if ((flg & 1) != 0)
		{
			this._drawStringWidthCenter(str, x, y);
		}
		else
		{
			this._drawStringWidth(str, x, y);
		}
	}

	/// <summary>
	/// Draws str with an effect chosen from type: bit 1 draws twice one pixel apart, bit 2 draws an
	/// outline and bit 3 a drop shadow. The first set bit wins, in that order, and bit 0 is passed
	/// on for centring. Every pass adds app.fonty to y.
	/// </summary>
	private void drawString_sub(gameSystem.GameLib app, string str, int x, int y, int type)
	{
		int flg = 0;
		if ((type & 1) != 0)
		{
			flg |= 1;
		}
		if ((type & 2) != 0)
		{
			this.j_drawString(app, str, x, y + app.fonty, flg);
			this.j_drawString(app, str, x + 1, y + app.fonty, flg);
		}
		else if ((type & 4) != 0)
		{
			// Four copies in huti_col, offset by 2 pixels left, up, right and down, form the
			// outline. The colour is then set back from shared_data.now_col before the main copy
			// is drawn on top.
			this._setColor(app.huti_col);
			this.j_drawString(app, str, x - 2, y + app.fonty, flg);
			this.j_drawString(app, str, x, y + app.fonty - 2, flg);
			this.j_drawString(app, str, x + 2, y + app.fonty, flg);
			this.j_drawString(app, str, x, y + app.fonty + 2, flg);
			this.__setColor(app, this.shared_data.now_col);
			this.j_drawString(app, str, x, y + app.fonty, flg);
		}
		else if ((type & 8) != 0)
		{
			// The shadow copy is drawn first, one pixel right and down in shadow_col, so the main
			// copy covers it.
			this._setColor(app.shadow_col);
			this.j_drawString(app, str, x + 1, y + 1 + app.fonty, flg);
			this.__setColor(app, this.shared_data.now_col);
			this.j_drawString(app, str, x, y + app.fonty, flg);
		}
		else
		{
			this.j_drawString(app, str, x, y + app.fonty, flg);
		}
	}

	/// <summary>
	/// Uses the same cell lookup as id_drawImageNum but draws through drawAtPointMapBuff_Write.
	/// </summary>
	private void drawImageNum(gameSystem.GameLib app, int idx, int x, int y)
	{
		if (idx >= 256)
		{
			return;
		}
		int src_x = idx % app.map_cel_line_x * app.map_cel_size;
		int src_y = idx / app.map_cel_line_x * app.map_cel_size;
		this.drawAtPointMapBuff_Write(shared_data.map_write_texture, x, y, src_x, src_y, app.map_cel_size, app.map_cel_size, 1);
	}

	private void _drawImageNum(gameSystem.GameLib app, int idx, int x, int y)
	{
		this.java__drawImageNum(idx, x, y);
	}

	/// <summary>
	/// Draws an ellipse as a round rectangle whose arc size equals its full size. Centre (50, 50)
	/// with rx 10 and ry 5 gives the box at (40, 45), 20 wide and 10 high.
	/// </summary>
	private void fillCircle(gameSystem.GameLib app, int x, int y, int rx, int ry)
	{
		this.fillRoundRect(x - rx, y - ry, rx * 2, ry * 2, rx * 2, ry * 2);
	}

	private void drawCircle(gameSystem.GameLib app, int x, int y, int rx, int ry)
	{
		this.drawRoundRect(x - rx, y - ry, rx * 2, ry * 2, rx * 2, ry * 2);
	}

	/// <summary>
	/// Fills a rectangle in horizontal bands whose colour steps from col toward col2 down its
	/// height. Colours are 0xRRGGBB, and dankai sets the number of bands.
	/// </summary>
	private void fillRectGradationY(gameSystem.GameLib app, int x1, int y1, int sx, int sy, int col, int col2, int dankai)
	{
		int r1 = col >> 16 & 255;
		int g1 = col >> 8 & 255;
		int b1 = col & 255;
		int r2 = col2 >> 16 & 255;
		int g2 = col2 >> 8 & 255;
		int b2 = col2 & 255;
		int end_y = y1 + sy;
		// Band height is sy / dankai, but at least 1, and Math.Min cuts the last band so it ends
		// at y1 + sy. For example, sy 10 with dankai 3 gives bands of 3, 3, 3 and 1.
		int step = sy / dankai;
		if (step < 1)
		{
			step = 1;
		}
		int pos = 0;
		while (y1 < end_y)
		{
			// Each band's colour uses its start offset divided by sy - 1. With sy 100 and dankai
			// 4, the bands sit at 0, 25/99, 50/99 and 75/99 of the way from col to col2.
			int r = r1 + (r2 - r1) * pos / (sy - 1);
			int g = g1 + (g2 - g1) * pos / (sy - 1);
			int b = b1 + (b2 - b1) * pos / (sy - 1);
			this.__setColor(app, (r << 16) + (g << 8) + b);
			this._fillRect(x1, y1, sx, System.Math.Min(step, end_y - y1));
			pos += step;
			y1 += step;
		}
	}

	/// <summary>
	/// The *Half helpers share one rule: shared_data.alpha_mode 0 passes flg 1, mode 1 passes flg
	/// 2, and any other value passes flg 3 to the matching poly routine.
	/// </summary>
	private void fillRectHalf(gameSystem.GameLib app, int x, int y, int z, int wh, int ht, int color)
	{
		if (this.shared_data.alpha_mode == 0)
		{
			this.fillRectPoly(x, y, z, wh, ht, color, 1);
		}
		else if (this.shared_data.alpha_mode == 1)
		{
			this.fillRectPoly(x, y, z, wh, ht, color, 2);
		}
		else
		{
			this.fillRectPoly(x, y, z, wh, ht, color, 3);
		}
	}

	/// <summary>
	/// Uses the same alpha_mode mapping and forwards the angle to fillRectPolyAng.
	/// </summary>
	private void fillRectHalfAng(gameSystem.GameLib app, int x, int y, int z, int wh, int ht, int color, int ang)
	{
		if (this.shared_data.alpha_mode == 0)
		{
			this.fillRectPolyAng(x, y, z, wh, ht, color, 1, ang);
		}
		else if (this.shared_data.alpha_mode == 1)
		{
			this.fillRectPolyAng(x, y, z, wh, ht, color, 2, ang);
		}
		else
		{
			this.fillRectPolyAng(x, y, z, wh, ht, color, 3, ang);
		}
	}

	/// <summary>
	/// Wraps the single colour in a one-element table so drawPoly_col receives a colour count of 1.
	/// </summary>
	private void fillRectPoly(int x, int y, int z, int wh, int ht, int color, int flg)
	{
		int[] color_tbl = new int[]
		{
			color
		};
		this.drawPoly_col(x, y, wh, ht, 0, color_tbl, color_tbl.Length, flg);
	}

	private void fillTriangleHalf(gameSystem.GameLib app, int x1, int y1, int x2, int y2, int x3, int y3, int z, int color)
	{
		if (this.shared_data.alpha_mode == 0)
		{
			this.fillTrianglePoly(x1, y1, x2, y2, x3, y3, z, color, 1);
		}
		else if (this.shared_data.alpha_mode == 1)
		{
			this.fillTrianglePoly(x1, y1, x2, y2, x3, y3, z, color, 2);
		}
		else
		{
			this.fillTrianglePoly(x1, y1, x2, y2, x3, y3, z, color, 3);
		}
	}

	/// <summary>
	/// Packs the three vertices as x,y pairs into one six-entry table for drawTriangle_col,
	/// together with a one-entry colour table.
	/// </summary>
	private void fillTrianglePoly(int x1, int y1, int x2, int y2, int x3, int y3, int z, int color, int flg)
	{
		int[] color_tbl = new int[]
		{
			color
		};
		int[] pos_tbl = new int[]
		{
			x1,
			y1,
			x2,
			y2,
			x3,
			y3
		};
		this.drawTriangle_col(pos_tbl, pos_tbl.Length, 0, color_tbl, color_tbl.Length, flg);
	}

	/// <summary>
	/// Looks up the texture that holds image img_idx through app.all_idx and draws that image.
	/// </summary>
	private void drawTex3D(gameSystem.GameLib app, int img_idx, int x, int y, int z, int alpha_flg, int size)
	{
		this.drawTex3D_img(app, app.all_idx[img_idx], img_idx, x, y, z, alpha_flg, size);
	}

	private void drawTex3D_img(gameSystem.GameLib app, int tex_idx, int img_idx, int x, int y, int z, int alpha_flg, int size)
	{
		this.drawTex3D_img_sub(app, tex_idx, img_idx, x, y, z, alpha_flg, size, 0, 0, 0, 0);
	}

	private void drawTex3D_img_sub(gameSystem.GameLib app, int tex_idx, int img_idx, int x, int y, int z, int alpha_flg, int size, int cx, int cy, int cw, int ch)
	{
		// all_ptn keeps four entries per image: source x, source y, width and height, each read
		// from its low 16 bits.
		int ptn_idx = img_idx * 4;
		int wh = (int)(app.all_ptn[ptn_idx + 2] & 65535);
		int ht = (int)(app.all_ptn[ptn_idx + 3] & 65535);
		// size is a percentage, so a pattern 32 wide drawn at size 150 gives draw_wh 48.
		int draw_wh = wh * size / 100;
		int draw_ht = ht * size / 100;
		// Nothing is drawn for a negative texture index or for one whose texture_load_flg is
		// false. Each image that is drawn is followed by i3d_flush.
		if (tex_idx >= 0 && app.texture_load_flg[tex_idx])
		{
			int draw_x = x;
			int draw_y = y;
			// trans_mode 1, 3, 5 and 7 swap the scaled width and height, with wh as the temporary.
			if (app.trans_mode == 1 || app.trans_mode == 3 || app.trans_mode == 5 || app.trans_mode == 7)
			{
				wh = draw_wh;
				draw_wh = draw_ht;
				draw_ht = wh;
			}
			if (x < 0)
			{
				draw_wh += x;
				x = 0;
			}
			if (y < 0)
			{
				draw_ht += y;
				y = 0;
			}
			this.drawTex_base(app, tex_idx, draw_x, draw_y, z, alpha_flg, (int)(app.all_ptn[ptn_idx] & 65535), (int)(app.all_ptn[ptn_idx + 1] & 65535), (int)(app.all_ptn[ptn_idx + 2] & 65535), (int)(app.all_ptn[ptn_idx + 3] & 65535), size);
			this.i3d_flush(app);
		}
	}

	/// <summary>
	/// Draws a whole loaded texture at the size in _tex_size, scaled by draw_tex_scale. With
	/// center_flg set, (x, y) becomes the texture's centre.
	/// </summary>
	private void drawTex(gameSystem.GameLib app, int tex_idx, int x, int y, int alpha_flg, int center_flg, int clip_flg)
	{
		if (tex_idx >= 0 && app.texture_load_flg[tex_idx])
		{
			int tex_wh = (int)app._tex_size[tex_idx][0];
			int tex_ht = (int)app._tex_size[tex_idx][1];
			if (center_flg != 0)
			{
				x -= tex_wh / 2;
				y -= tex_ht / 2;
			}
			this.drawTex_base(app, tex_idx, x, y, 0, alpha_flg, 0, 0, tex_wh, tex_ht, (int)app.draw_tex_scale);
			// clip_flg 2 skips the i3d_flush after the draw; any other value flushes.
			if (clip_flg != 2)
			{
				this.i3d_flush(app);
			}
		}
	}

	/// <summary>
	/// cut_tbl gives the source rectangle as x, y, width and height. Centring uses its width and
	/// height, the scale is fixed at 100, and each draw is flushed.
	/// </summary>
	private void drawTex_cut(gameSystem.GameLib app, int tex_idx, int x, int y, int alpha_flg, int center_flg, int clip_flg, int[] cut_tbl)
	{
		if (tex_idx >= 0 && app.texture_load_flg[tex_idx])
		{
			if (center_flg != 0)
			{
				x -= cut_tbl[2] / 2;
				y -= cut_tbl[3] / 2;
			}
			this.drawTex_base(app, tex_idx, x, y, 0, alpha_flg, cut_tbl[0], cut_tbl[1], cut_tbl[2], cut_tbl[3], 100);
			this.i3d_flush(app);
		}
	}

	private void drawTex_base(gameSystem.GameLib app, int tex_idx, int x, int y, int z, int alpha_flg, int cut_x, int cut_y, int cut_wh, int cut_ht, int size)
	{
	}

	/// <summary>
	/// Draws with no rotation and no flip go to drawTexPolyAng only when ang or hanten is nonzero;
	/// otherwise they go to drawTexPoly. Both paths use the same alpha_mode to flg mapping as the
	/// other *Half helpers.
	/// </summary>
	private void drawTexHalf(gameSystem.GameLib app, int tex, int x, int y, int z, int w, int h, int tx, int ty, int tw, int th, int ang, int hanten)
	{
		if (ang == 0 && hanten == 0)
		{
			if (this.shared_data.alpha_mode == 0)
			{
				this.drawTexPoly(app, tex, x, y, z, w, h, tx, ty, tw, th, 1);
			}
			else if (this.shared_data.alpha_mode == 1)
			{
				this.drawTexPoly(app, tex, x, y, z, w, h, tx, ty, tw, th, 2);
			}
			else
			{
				this.drawTexPoly(app, tex, x, y, z, w, h, tx, ty, tw, th, 3);
			}
		}
		else if (this.shared_data.alpha_mode == 0)
		{
			this.drawTexPolyAng(app, tex, x, y, z, w, h, tx, ty, tw, th, 1, ang, hanten);
		}
		else if (this.shared_data.alpha_mode == 1)
		{
			this.drawTexPolyAng(app, tex, x, y, z, w, h, tx, ty, tw, th, 2, ang, hanten);
		}
		else
		{
			this.drawTexPolyAng(app, tex, x, y, z, w, h, tx, ty, tw, th, 3, ang, hanten);
		}
	}

	private void drawTexNorHalf(gameSystem.GameLib app, int tex, int x, int y, int z, int w, int h, int tx, int ty, int tw, int th)
	{
		if (this.shared_data.alpha_mode == 0)
		{
			this.drawTexNorPoly(app, tex, x, y, z, w, h, tx, ty, tw, th, 1);
		}
		else if (this.shared_data.alpha_mode == 1)
		{
			this.drawTexNorPoly(app, tex, x, y, z, w, h, tx, ty, tw, th, 2);
		}
		else
		{
			this.drawTexNorPoly(app, tex, x, y, z, w, h, tx, ty, tw, th, 3);
		}
	}

	private void drawTexPoly(gameSystem.GameLib app, int tex, int x, int y, int z, int w, int h, int tx, int ty, int tw, int th, int flg)
	{
	}

	private void drawTexPolyAng(gameSystem.GameLib app, int tex, int x, int y, int z, int w, int h, int tx, int ty, int tw, int th, int flg, int ang, int hanten)
	{
	}

	private void drawTexNorPoly(gameSystem.GameLib app, int tex, int x, int y, int z, int w, int h, int tx, int ty, int tw, int th, int flg)
	{
	}

	/// <summary>
	/// An ang of 0 draws the outline with drawRectPoly; any other angle uses drawRectPolyAng.
	/// </summary>
	private void drawRectHalf(gameSystem.GameLib app, int x, int y, int z, int w, int h, int color, int ang)
	{
		if (ang == 0)
		{
			if (this.shared_data.alpha_mode == 0)
			{
				this.drawRectPoly(app, x, y, z, w, h, color, 1);
			}
			else if (this.shared_data.alpha_mode == 1)
			{
				this.drawRectPoly(app, x, y, z, w, h, color, 2);
			}
			else
			{
				this.drawRectPoly(app, x, y, z, w, h, color, 3);
			}
		}
		else if (this.shared_data.alpha_mode == 0)
		{
			this.drawRectPolyAng(app, x, y, z, w, h, color, 1, ang);
		}
		else if (this.shared_data.alpha_mode == 1)
		{
			this.drawRectPolyAng(app, x, y, z, w, h, color, 2, ang);
		}
		else
		{
			this.drawRectPolyAng(app, x, y, z, w, h, color, 3, ang);
		}
	}

	/// <summary>
	/// Draws four edges in order: top, right, bottom, left, each ending where the next begins.
	/// </summary>
	private void drawRectPoly(gameSystem.GameLib app, int x, int y, int z, int w, int h, int color, int flg)
	{
		this.drawLinePoly(x, y, x + w, y, z, color, flg);
		this.drawLinePoly(x + w, y, x + w, y + h, z, color, flg);
		this.drawLinePoly(x + w, y + h, x, y + h, z, color, flg);
		this.drawLinePoly(x, y + h, x, y, z, color, flg);
	}

	/// <summary>
	/// Unlike drawRectPoly, the corners run from (x, y) upward to y - h. Rotation is around the
	/// centre (x + w/2, y - h/2).
	/// </summary>
	private void drawRectPolyAng(gameSystem.GameLib app, int x, int y, int z, int w, int h, int color, int flg, int ang)
	{
		int[] pos = new int[]
		{
			x,
			y,
			x + w,
			y,
			x + w,
			y - h,
			x,
			y - h
		};
		if (ang != 0)
		{
			// The angle is negated and wrapped into 0–359. So 90 becomes 270, and 450 becomes -450
			// and then 270.
			ang *= -1;
			while (ang >= 360)
			{
				ang -= 360;
			}
			while (ang < 0)
			{
				ang += 360;
			}
			// Each corner is copied into the shared app.e_pos, rotated in place by spr_rotate2 and
			// copied back. Afterwards e_pos still holds the last corner.
			app.e_pos[0] = pos[0];
			app.e_pos[1] = pos[1];
			this.spr_rotate2(ang, x + (w >> 1), y - (h >> 1), app.e_pos);
			pos[0] = app.e_pos[0];
			pos[1] = app.e_pos[1];
			app.e_pos[0] = pos[2];
			app.e_pos[1] = pos[3];
			this.spr_rotate2(ang, x + (w >> 1), y - (h >> 1), app.e_pos);
			pos[2] = app.e_pos[0];
			pos[3] = app.e_pos[1];
			app.e_pos[0] = pos[4];
			app.e_pos[1] = pos[5];
			this.spr_rotate2(ang, x + (w >> 1), y - (h >> 1), app.e_pos);
			pos[4] = app.e_pos[0];
			pos[5] = app.e_pos[1];
			app.e_pos[0] = pos[6];
			app.e_pos[1] = pos[7];
			this.spr_rotate2(ang, x + (w >> 1), y - (h >> 1), app.e_pos);
			pos[6] = app.e_pos[0];
			pos[7] = app.e_pos[1];
		}
		this.drawLinePoly(pos[0], pos[1], pos[2], pos[3], z, color, flg);
		this.drawLinePoly(pos[2], pos[3], pos[4], pos[5], z, color, flg);
		this.drawLinePoly(pos[4], pos[5], pos[6], pos[7], z, color, flg);
		this.drawLinePoly(pos[6], pos[7], pos[0], pos[1], z, color, flg);
	}

	private void drawLineHalf(gameSystem.GameLib app, int x, int y, int x2, int y2, int z, int color)
	{
		if (this.shared_data.alpha_mode == 0)
		{
			this.drawLinePoly(x, y, x2, y2, z, color, 1);
		}
		else if (this.shared_data.alpha_mode == 1)
		{
			this.drawLinePoly(x, y, x2, y2, z, color, 2);
		}
		else
		{
			this.drawLinePoly(x, y, x2, y2, z, color, 3);
		}
	}

	/// <summary>
	/// Unpacks 0xRRGGBB into red, green and blue for setColor, passing 0 as the fourth argument,
	/// then draws the line with _drawLine.
	/// </summary>
	private void drawLinePoly(int x, int y, int x2, int y2, int z, int color, int flg)
	{
		this.setColor(color >> 16 & 255, color >> 8 & 255, color & 255, 0);
		this._drawLine(x, y, x2, y2);
	}

	/// <summary>
	/// Uses the same alpha_mode to flg mapping and forwards the radii, centre and angle range to
	/// drawCirclePoly.
	/// </summary>
	private void drawCircleHalf(gameSystem.GameLib app, int rx, int ry, int cen_x, int cen_y, int z, int color, int fast_angle, int angle_max)
	{
		if (this.shared_data.alpha_mode == 0)
		{
			this.drawCirclePoly(rx, ry, cen_x, cen_y, z, color, fast_angle, angle_max, 1);
		}
		else if (this.shared_data.alpha_mode == 1)
		{
			this.drawCirclePoly(rx, ry, cen_x, cen_y, z, color, fast_angle, angle_max, 2);
		}
		else
		{
			this.drawCirclePoly(rx, ry, cen_x, cen_y, z, color, fast_angle, angle_max, 3);
		}
	}
}
