/*
 * Moves and records the map's moving floors and the characters that ride them, keeps a 16-slot
 * table of fixed floors, runs two event gimmicks, and tests characters against warp zones.
 * mov_flor_init sets a floor up from a flo_thk_tbl row, mov_flor_think turns it round at each
 * endpoint, and mov_flor_hit_chk carries the characters standing on it. A floor with no matching
 * row goes into the fixed-floor table instead. Floor states and the character list at
 * scr_hensu[1514..] are written into scr_hensu by sp_chr_save and compared by sp_chr_save_chk.
 * Warp lookups scan the worp_* arrays from the highest index down, and positions are turned into
 * 60-pixel cells throughout.
 */
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// Returns 1 as soon as any live moving floor (move type 5) or listed character differs from
	/// what sp_chr_save last wrote, and 0 if all match. It reads the map and place from
	/// scr_hensu[299] and [300] itself, while sp_chr_save takes them as arguments, so both must see
	/// the same values for the comparison to hold.
	/// </summary>
	private int sp_chr_save_chk(GameLib app)
	{
		int idx;
		int count;
		int chr;
		int saved = 0;
		int map = app.scr_hensu[299];
		int pla = app.scr_hensu[300];
		count = map_flo_max_tbl[map][pla];
		if (count > 0)
		{
			for (idx = 2; idx < app.eveChrCnt; idx++)
			{
				if (app.gchr_move_type[idx] == 5 && gchr_chk_life(app, idx))
				{
					// Once flo_idx_max floors have been compared, any further type-5 characters
					// are skipped, matching the number of slots mov_flor_init gave out.
					if (saved == app.flo_idx_max)
					{
						continue;
					}
					// Column 1 of the floor's table row is the order number it was given in
					// mov_flor_init, so this is the same slot that init restored from.
					int ofs = app.flo_start_idx + flo_thk_tbl[(int)app.gchr_think_val[idx]][1];
					// The third value packs speed into the high byte and move direction into the
					// low byte. For example, speed 4 and direction 2 give 0x0402.
					if (app.scr_hensu[1471 + ofs] != app.gchr_x[idx] || app.scr_hensu[1472 + ofs] != app.gchr_y[idx] || app.scr_hensu[1473 + ofs] != (short)(app.gchr_spd[idx] << 8 | app.gchr_move_muki[idx]))
					{
						return 1;
					}
					saved++;
				}
			}
		}
		// The character list keeps its count at 1470 and five parallel blocks spaced 20 apart:
		// character index at 1514, x at 1474, y at 1494, image at 1534 and facing at 1554. Past 20
		// entries one block runs into the next.
		count = app.scr_hensu[1470];
		for (idx = 0; idx < count; idx++)
		{
			chr = app.scr_hensu[1514 + idx];
			// An index of 0 marks an empty list entry and is never saved or compared.
			if (chr > 0)
			{
				if (app.scr_hensu[1474 + idx] != app.gchr_x[chr] || app.scr_hensu[1494 + idx] != app.gchr_y[chr] || app.scr_hensu[1534 + idx] != (short)(app.gchr_image_num[chr] & 0xFF) || app.scr_hensu[1554 + idx] != (short)(app.gchr_muki[chr] & 0xFF))
				{
					return 1;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Writes the same values that sp_chr_save_chk compares, in the same order and with the same
	/// skip rules, so a check made right after a save returns 0.
	/// </summary>
	private void sp_chr_save(GameLib app, int map, int pla)
	{
		int idx;
		int count;
		int chr;
		int saved = 0;
		count = map_flo_max_tbl[map][pla];
		if (count > 0)
		{
			for (idx = 2; idx < app.eveChrCnt; idx++)
			{
				if (app.gchr_move_type[idx] == 5 && gchr_chk_life(app, idx))
				{
					if (saved == app.flo_idx_max)
					{
						continue;
					}
					int ofs = app.flo_start_idx + flo_thk_tbl[(int)app.gchr_think_val[idx]][1];
					app.scr_hensu[1471 + ofs] = app.gchr_x[idx];
					app.scr_hensu[1472 + ofs] = app.gchr_y[idx];
					app.scr_hensu[1473 + ofs] = (short)(app.gchr_spd[idx] << 8 | app.gchr_move_muki[idx]);
					saved++;
				}
			}
		}
		count = app.scr_hensu[1470];
		for (idx = 0; idx < count; idx++)
		{
			chr = app.scr_hensu[1514 + idx];
			if (chr > 0)
			{
				app.scr_hensu[1474 + idx] = app.gchr_x[chr];
				app.scr_hensu[1494 + idx] = app.gchr_y[chr];
				app.scr_hensu[1534 + idx] = (short)(app.gchr_image_num[chr] & 0xFF);
				app.scr_hensu[1554 + idx] = (short)(app.gchr_muki[chr] & 0xFF);
			}
		}
	}

	/// <summary>
	/// Saves listed characters into the scr_hensu blocks. Mode 0 saves every non-empty entry. Any
	/// other mode saves only the first entry whose index equals num and then stops.
	/// </summary>
	private void chr_lift_save(GameLib app, int map, int pla, int num, int mode)
	{
		int idx;
		int count = app.scr_hensu[1470];
		for (idx = 0; idx < count; idx++)
		{
			int chr = app.scr_hensu[1514 + idx];
			if (mode == 0)
			{
				if (chr != 0)
				{
					app.scr_hensu[1474 + idx] = app.gchr_x[chr];
					app.scr_hensu[1494 + idx] = app.gchr_y[chr];
					app.scr_hensu[1534 + idx] = (short)(app.gchr_image_num[chr] & 0xFF);
					app.scr_hensu[1554 + idx] = (short)(app.gchr_muki[chr] & 0xFF);
				}
			}
			else if (chr != 0 && chr == num)
			{
				app.scr_hensu[1474 + idx] = app.gchr_x[chr];
				app.scr_hensu[1494 + idx] = app.gchr_y[chr];
				app.scr_hensu[1534 + idx] = (short)(app.gchr_image_num[chr] & 0xFF);
				app.scr_hensu[1554 + idx] = (short)(app.gchr_muki[chr] & 0xFF);
				break;
			}
		}
	}

	/// <summary>
	/// Returns false if the box from (x, y) to (x+sizX, y+sizY) touches any other listed
	/// character's saved 60-pixel cell or the player's current box. The test uses inclusive edges,
	/// so boxes that only share an edge count as overlapping. For example, left 0 with sizX 60
	/// touches a character whose saved x is 60.
	/// </summary>
	private bool lift_suc_chk(GameLib app, int num, int x, int y, int sizX, int sizY)
	{
		int idx;
		int chr;
		int count;
		int left = x;
		int top = y;
		int right = left + sizX;
		int bottom = top + sizY;
		int otherLeft;
		int otherTop;
		int otherRight;
		int otherBottom;
		count = app.scr_hensu[1470];
		for (idx = 0; idx < count; idx++)
		{
			chr = app.scr_hensu[1514 + idx];
			if (chr != 0 && chr != num)
			{
				otherLeft = app.scr_hensu[1474 + idx];
				otherTop = app.scr_hensu[1494 + idx];
				// Listed characters are always treated as one 60-pixel cell, using their saved
				// position rather than gchr_x.
				otherRight = otherLeft + 59;
				otherBottom = otherTop + 59;
				if (left <= otherRight && right >= otherLeft && top <= otherBottom && bottom >= otherTop)
				{
					return false;
				}
			}
		}
		// When num is the player, the player is not tested against its own box.
		if (num != app.plyIdx)
		{
			otherLeft = app.gchr_x[app.plyIdx];
			otherTop = app.gchr_y[app.plyIdx];
			otherRight = otherLeft + (app.gchr_atr_size_x[app.plyIdx] - 1);
			otherBottom = otherTop + (app.gchr_atr_size_y[app.plyIdx] - 1);
			if (left <= otherRight && right >= otherLeft && top <= otherBottom && bottom >= otherTop)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Empties all 16 fixed-floor slots. A slot is free when its number is -1.
	/// </summary>
	private void kotei_flo_init(GameLib app)
	{
		int i;
		app.kotei_flo_cnt = 0;
		for (i = 0; i < 16; i++)
		{
			app.kotei_flo_num[i] = -1;
		}
	}

	/// <summary>
	/// Registers character num as a fixed floor, storing its position and size in cells. The loop
	/// takes the first free slot, but if num is already present it breaks out, leaving i below 16.
	/// The guard then returns, so no duplicate is stored. It also returns when all 16 slots are
	/// taken.
	/// </summary>
	private void kotei_flo_req(GameLib app, int num)
	{
		int i;
		int slot = -1;
		for (i = 0; i < 16; i++)
		{
			if (app.kotei_flo_num[i] == -1 && slot == -1)
			{
				slot = i;
			}
			else if (app.kotei_flo_num[i] == num)
			{
				slot = i;
				break;
			}
		}
		if (i != 16 || slot == -1)
		{
			return;
		}
		app.kotei_flo_num[slot] = (short)num;
		// Division by 60 truncates. For example, x 150 and width 120 give cell 2 with a width of 2
		// cells.
		app.kotei_flo_x[slot] = (short)(app.gchr_x[num] / 60);
		app.kotei_flo_y[slot] = (short)(app.gchr_y[num] / 60);
		app.kotei_flo_sx[slot] = (short)(app.gchr_atr_size_x[num] / 60);
		app.kotei_flo_sy[slot] = (short)(app.gchr_atr_size_y[num] / 60);
		app.kotei_flo_cnt++;
	}

	/// <summary>
	/// Frees the slot holding num, if any. If the count would go negative, the whole table is
	/// reset.
	/// </summary>
	private void kotei_flo_free(GameLib app, int num)
	{
		int i;
		int slot = -1;
		for (i = 0; i < 16; i++)
		{
			if (app.kotei_flo_num[i] == num)
			{
				slot = i;
				break;
			}
		}
		if (slot != -1)
		{
			app.kotei_flo_num[slot] = -1;
			app.kotei_flo_cnt--;
			if (app.kotei_flo_cnt < 0)
			{
				kotei_flo_init(app);
			}
		}
	}

	/// <summary>
	/// Returns 1 if cell (mx, my) lies inside any registered fixed floor. The right and bottom
	/// edges are exclusive.
	/// </summary>
	private int kotei_flo_chk(GameLib app, int mx, int my)
	{
		int i;
		int used;
		int result = 0;
		// The used counter lets the scan stop once kotei_flo_cnt occupied slots have been checked,
		// rather than always reading all 16.
		for (i = 0, used = 0; used < app.kotei_flo_cnt && i < 16; i++)
		{
			if (app.kotei_flo_num[i] == -1)
			{
				continue;
			}
			if (mx >= app.kotei_flo_x[i] && mx < app.kotei_flo_x[i] + app.kotei_flo_sx[i] && my >= app.kotei_flo_y[i] && my < app.kotei_flo_y[i] + app.kotei_flo_sy[i])
			{
				result = 1;
				break;
			}
			used++;
		}
		return result;
	}

	/// <summary>
	/// Links floor character num to the flo_thk_tbl row for this map and place whose column 1
	/// equals the number of floors set up so far. The first floor gets the row numbered 0, the next
	/// the row numbered 1, and so on. The table ends at a row whose column 0 is -1.
	/// </summary>
	private void mov_flor_init(GameLib app, int num)
	{
		int idx;
		int muki;
		int target;
		int ofs;
		int savedSpd;
		int key;
		int found = 0;
		// Key packs the low six bits of the map number with the place. For example, map 5 and
		// place 2 give (5<<2)|2 = 22. This assumes the place value fits in two bits.
		key = ((app.scr_hensu[299] & 0x3F) << 2) | app.scr_hensu[300];
		for (idx = 0; flo_thk_tbl[idx][0] != -1; idx++)
		{
			if (flo_thk_tbl[idx][0] != key || flo_thk_tbl[idx][1] != app.flo_idx_max)
			{
				continue;
			}
			found = 1;
			app.gchr_think_val[num] = (short)idx;
			app.gchr_think_cnt[num] = (sbyte)flo_thk_tbl[idx][5];
			// Column 6 holds half the speed. Column 7 names a scr_flg that must be set before the
			// floor moves, and 999 means no flag is needed.
			app.gchr_bas_spd[num] = (short)(flo_thk_tbl[idx][6] * 2);
			app.gchr_flg[num] |= 128;
			app.gchr_spd[num] = app.gchr_bas_spd[num];
			if (flo_thk_tbl[idx][7] != 999 && app.scr_flg[(int)flo_thk_tbl[idx][7]] == 0)
			{
				app.gchr_spd[num] = 0;
			}
			// Bit 0 of column 2 picks the axis. Directions are 0 for x rising, 2 for x falling, 1
			// for y falling and 3 for y rising, so the floor starts out heading from endpoint 3
			// toward endpoint 4.
			if ((flo_thk_tbl[idx][2] & 1) == 0)
			{
				muki = (flo_thk_tbl[idx][3] > flo_thk_tbl[idx][4]) ? 2 : 0;
			}
			else
			{
				muki = (flo_thk_tbl[idx][3] > flo_thk_tbl[idx][4]) ? 1 : 3;
			}
			app.gchr_move_muki[num] = (sbyte)muki;
			// Endpoints are stored in cells, and the target is kept in pixels in gchr_bef_x or
			// gchr_bef_y.
			target = flo_thk_tbl[idx][4] * 60;
			ofs = app.flo_start_idx + app.flo_idx_max;
			savedSpd = app.scr_hensu[1473 + ofs] >> 8 & 0xFF;
			// A saved x of -1 or a saved speed of 0 means no usable state. The spawn position is
			// recorded instead.
			if (app.scr_hensu[1471 + ofs] == -1 || savedSpd <= 0)
			{
				app.scr_hensu[1471 + ofs] = app.gchr_object_x[num];
				app.scr_hensu[1472 + ofs] = app.gchr_object_y[num];
			}
			else
			{
				app.gchr_x[num] = app.gchr_object_x[num] = app.scr_hensu[1471 + ofs];
				app.gchr_y[num] = app.gchr_object_y[num] = app.scr_hensu[1472 + ofs];
				app.gchr_move_muki[num] = (sbyte)(app.scr_hensu[1473 + ofs] & 0xFF);
				app.gchr_think_cnt[num] = 0;
				// The restored direction differs from the default, so the floor was already
				// heading back and its target becomes endpoint 3.
				if (muki != app.gchr_move_muki[num])
				{
					target = flo_thk_tbl[idx][3] * 60;
				}
			}
			if (flo_thk_tbl[idx][2] == 0)
			{
				app.gchr_bef_x[num] = (short)target;
			}
			else
			{
				app.gchr_bef_y[num] = (short)target;
			}
			app.flo_idx_max++;
			break;
		}
		// A floor with no matching row stays still and is registered in the fixed-floor table.
		if (found == 0)
		{
			kotei_flo_req(app, num);
		}
	}

	/// <summary>
	/// Starts a floor that was stopped waiting for its column-7 flag once that flag is set,
	/// restoring base speed. Returns 1 only on that change.
	/// </summary>
	private int mov_flor_flg_chk(GameLib app, int num)
	{
		int result = 0;
		int idx = app.gchr_think_val[num];
		if (flo_thk_tbl[idx][7] != 999 && app.gchr_spd[num] == 0 && app.scr_flg[(int)flo_thk_tbl[idx][7]] != 0)
		{
			app.gchr_spd[num] = app.gchr_bas_spd[num];
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Finds characters whose foot point lies in the floor's 60-pixel cell. With a nonzero mode it
	/// only reports 1 for the first one found. With mode 0 it moves each rider by the floor's
	/// direction and speed and returns 0. The x and y arguments are not read.
	/// </summary>
	private int mov_flor_hit_chk(GameLib app, int num, int x, int y, int mode)
	{
		int idx;
		int right;
		int bottom;
		int footX;
		int footY;
		int actY;
		sbyte muki = app.gchr_move_muki[num];
		right = app.gchr_x[num] + 59;
		bottom = app.gchr_y[num] + 59;
		for (idx = app.eveChrCnt - 1; idx >= 0; idx--)
		{
			// Skips the floor itself, the player's action character, other floors, the sub
			// character unless bit 2 of scr_hensu[1434] is set, and character 0 during effect 1.
			if (idx == num || idx == app.ply_act_num || app.gchr_move_type[idx] == 5 || (idx == app.ply_sub_num && (app.scr_hensu[1434] & 2) == 0 || idx == 0 && app.ply_efe_num == 1 && app.ply_efe_cnt > 0))
			{
				continue;
			}
			if (!gchr_chk_life(app, idx) || (app.gchr_flg[idx] & 0x20) != 0)
			{
				continue;
			}
			footX = app.gchr_x[idx] + 30;
			// The foot point is the horizontal centre near the bottom edge. For example, with
			// cel_move_cnt 4 it sits 45 pixels below the top.
			footY = app.gchr_y[idx] + (60 - 60 / cel_move_cnt);
			if (footX < app.gchr_x[num] || footX > right || footY < app.gchr_y[num] || footY > bottom)
			{
				continue;
			}
			if (mode != 0)
			{
				return 1;
			}
			app.now_mov_flg = 4;
			// Bit 128 is set only for the duration of the move call and then cleared with the mask
			// -129.
			app.gchr_flg[idx] |= 128;
			if (app.plyIdx == idx)
			{
				app.flo_ply_sub_flg = 2;
			}
			gctrl_gchr_move(app, idx, muki, app.gchr_spd[num], 4, app.gchr_spd[num], 1);
			app.gchr_flg[idx] &= -129;
			// When the player is in one of the 0xC states, the action character is placed over it,
			// its bottom edge 8 pixels below the player's top. For indexes 0 and 1, the 16.16
			// fixed-point position is resynced so later movement starts from there.
			if (idx == 0 && ply_status_chk(app, 0))
			{
				actY = app.gchr_y[idx] - (app.gchr_atr_size_y[app.ply_act_num] - 1) + 8;
				app.gchr_x[app.ply_act_num] = app.gchr_object_x[app.ply_act_num] = app.gchr_x[idx];
				app.gchr_y[app.ply_act_num] = app.gchr_object_y[app.ply_act_num] = (short)actY;
				if (app.ply_act_num < 2)
				{
					app.ply_fmov_x[app.ply_act_num] = app.gchr_x[app.ply_act_num] * 65536;
					app.ply_fmov_y[app.ply_act_num] = app.gchr_y[app.ply_act_num] * 65536;
				}
			}
			if (idx == app.ply_sub_num)
			{
				app.ply_sub_mov_flg = 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Once the floor reaches or passes its target, it snaps onto the target, takes the other
	/// endpoint as its next target, reloads the wait count from column 5, and reverses direction.
	/// The expression +2 &amp; 3 swaps 0 with 2 and 1 with 3. For example, heading 0 with target
	/// 300 and x at 305, it snaps to 300 and then heads 2 toward endpoint 3.
	/// </summary>
	private void mov_flor_think(GameLib app, int num, int x, int y)
	{
		int pos;
		int idx = app.gchr_think_val[num];
		sbyte muki = app.gchr_move_muki[num];
		if (flo_thk_tbl[idx][2] == 0)
		{
			pos = app.gchr_bef_x[num];
			// Returns early while a floor moving in direction 2 is still right of its target, or
			// one moving in direction 0 is still left of it.
			if ((muki != 2 || x > pos) && (muki != 0 || x < pos))
			{
				return;
			}
			app.gchr_x[num] = app.gchr_object_x[num] = (short)pos;
			pos /= 60;
			pos = ((pos == flo_thk_tbl[idx][3]) ? flo_thk_tbl[idx][4] : flo_thk_tbl[idx][3]);
			app.gchr_think_cnt[num] = (sbyte)flo_thk_tbl[idx][5];
			app.gchr_bef_x[num] = (short)(pos * 60);
			app.gchr_move_muki[num] = (sbyte)(app.gchr_move_muki[num] + 2 & 3);
		}
		else
		{
			pos = app.gchr_bef_y[num];
			if ((muki != 1 || y > pos) && (muki != 3 || y < pos))
			{
				return;
			}
			app.gchr_y[num] = app.gchr_object_y[num] = (short)pos;
			pos /= 60;
			pos = ((pos == flo_thk_tbl[idx][3]) ? flo_thk_tbl[idx][4] : flo_thk_tbl[idx][3]);
			app.gchr_think_cnt[num] = (sbyte)flo_thk_tbl[idx][5];
			app.gchr_bef_y[num] = (short)(pos * 60);
			app.gchr_move_muki[num] = (sbyte)(app.gchr_move_muki[num] + 2 & 3);
		}
	}

	/// <summary>
	/// Mode 0 returns 1 when the two characters' box centres are within 16 by sub_dis_get, with a
	/// zero size treated as 60. Any other mode returns 1 when idx is alive, lacks flag 0x20, and
	/// its box overlaps num's with inclusive edges.
	/// </summary>
	private int chr_succes_chk(GameLib app, int num, int idx, int mod)
	{
		int dist;
		int x1;
		int y1;
		int x2;
		int y2;
		if (mod == 0)
		{
			int sizeX = (app.gchr_atr_size_x[num] > 0) ? (app.gchr_atr_size_x[num] - 1) : 60;
			int sizeY = (app.gchr_atr_size_y[num] > 0) ? (app.gchr_atr_size_y[num] - 1) : 60;
			x1 = app.gchr_x[num] + sizeX / 2;
			y1 = app.gchr_y[num] + sizeY / 2;
			sizeX = (app.gchr_atr_size_x[idx] > 0) ? (app.gchr_atr_size_x[idx] - 1) : 60;
			sizeY = (app.gchr_atr_size_y[idx] > 0) ? (app.gchr_atr_size_y[idx] - 1) : 60;
			x2 = app.gchr_x[idx] + sizeX / 2;
			y2 = app.gchr_y[idx] + sizeY / 2;
			dist = sub_dis_get(app, x1, y1, x2, y2);
			if (dist <= 16)
			{
				return 1;
			}
		}
		else
		{
			x1 = app.gchr_x[num] + (app.gchr_atr_size_x[num] - 1);
			y1 = app.gchr_y[num] + (app.gchr_atr_size_y[num] - 1);
			if (gchr_chk_life(app, idx) && (app.gchr_flg[idx] & 0x20) == 0)
			{
				x2 = app.gchr_x[idx] + (app.gchr_atr_size_x[idx] - 1);
				y2 = app.gchr_y[idx] + (app.gchr_atr_size_y[idx] - 1);
				if (app.gchr_x[num] <= x2 && x1 >= app.gchr_x[idx] && app.gchr_y[num] <= y2 && y1 >= app.gchr_y[idx])
				{
					return 1;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Adds up the sikake_wit weight of every character overlapping the window from 432 to 576 in x
	/// and 288 to 432 in y by at least 32 pixels on each axis. Each gimmick object then moves one
	/// pixel per call toward its rest position offset by that weight, with object 1 offset the
	/// opposite way.
	/// </summary>
	private void eve_sikake_ctrl(GameLib app)
	{
		int idx;
		int shift;
		int chr = 0;
		int weight = 0;
		for (idx = app.eveChrCnt - 1; idx >= 0; idx--)
		{
			if (app.gchr_char_type[idx] == 0 || app.gchr_weight[idx] % 10 <= 0 || idx == app.ply_act_num)
			{
				continue;
			}
			int right;
			int bottom;
			int overX;
			int overY;
			overX = overY = 0;
			right = app.gchr_x[idx] + (app.gchr_atr_size_x[idx] - 1);
			bottom = app.gchr_y[idx] + (app.gchr_atr_size_y[idx] - 1);
			// The overlap is measured from the right edge if it lies inside the window, else from
			// the left edge. For example, a box from 400 to 459 gives an overlap of 27.
			if (right > 432 && right < 576)
			{
				overX = right - 432;
			}
			else if (app.gchr_x[idx] > 432 && app.gchr_x[idx] < 576)
			{
				overX = 576 - app.gchr_x[idx];
			}
			if (bottom > 288 && bottom < 432)
			{
				overY = bottom - 288;
			}
			else if (app.gchr_y[idx] > 288 && app.gchr_y[idx] < 432)
			{
				overY = 432 - app.gchr_y[idx];
			}
			if (overX >= 32 && overY >= 32)
			{
				weight += sikake_wit[app.gchr_weight[idx] % 10];
			}
		}
		for (idx = 0; idx < app.sikake_idx_max; idx++)
		{
			chr = app.sikake_num[idx];
			if (weight > 0)
			{
				shift = weight;
				if (idx == 1)
				{
					shift = -shift;
				}
				app.sikake_chk_y[idx] = (short)(sikake_pos[idx] + shift);
			}
			else
			{
				app.sikake_chk_y[idx] = sikake_pos[idx];
			}
			if (app.gchr_y[chr] != app.sikake_chk_y[idx])
			{
				if (app.gchr_y[chr] < app.sikake_chk_y[idx])
				{
					app.gchr_y[chr] = ++app.gchr_object_y[chr];
				}
				else
				{
					app.gchr_y[chr] = --app.gchr_object_y[chr];
				}
			}
		}
		// chr is left holding the last object processed by the loop above. The event fires when
		// that object sits at the midpoint of the two rest positions and the weight has been 18 on
		// two calls in a row. It then ends action state 2, sets scr_hensu[0] to 3 and sets flag
		// 1657 so it fires only once.
		if (app.scr_flg[1657] == 0 && app.sikake_idx_max != 0 && app.scr_flg[1650] != 0)
		{
			app.omori_wit = weight;
			if (app.scr_flg[1657] == 0 && app.gchr_y[chr] == (sikake_pos[0] + sikake_pos[1]) / 2 && app.omori_wit_old == app.omori_wit && app.omori_wit == 18)
			{
				if (ply_status_chk(app, 2))
				{
					ply_act_end(app, app.ply_act_num);
				}
				app.scr_hensu[0] = 3;
				app.scr_flg[1657] = 1;
			}
			else
			{
				app.omori_wit_old = app.omori_wit;
			}
		}
	}

	/// <summary>
	/// Handles picks made in pairs. An even count starts a pair and accepts any image. An odd count
	/// accepts only the image of the previous pick. A completed pair plays sound 16, and the fourth
	/// pair sets scr_hensu[1436] to 4. A mismatch sets it to 2, restores every picked character's
	/// think value and move type from mst_think_tbl, and clears the counters and the 20 stored
	/// patterns.
	/// </summary>
	private void eve_sinkei_ctrl(GameLib app, int num, int img, sbyte thk)
	{
		if (app.mst_eve_cnt % 2 == 0 || img == app.mst_eve_pat[app.mst_eve_cnt - 1])
		{
			app.mst_eve_num[app.mst_eve_cnt] = num;
			app.mst_eve_thk[app.mst_eve_cnt] = thk;
			app.mst_eve_pat[app.mst_eve_cnt] = img;
			app.gchr_move_type[num] = 1;
			app.gchr_think_val[num] = 0;
			if (app.mst_eve_cnt % 2 != 0)
			{
				snd_req_sub(app, 16, 1);
				app.mst_eve_suc++;
				if (app.mst_eve_suc >= 4)
				{
					app.scr_hensu[1436] = 4;
					app.scr_hensu[0] = 3;
				}
			}
			app.mst_eve_cnt++;
			return;
		}
		app.scr_hensu[1436] = 2;
		for (int idx = app.mst_eve_cnt - 1; idx >= 0; idx--)
		{
			app.gchr_think_val[app.mst_eve_num[idx]] = app.mst_eve_thk[idx];
			app.gchr_move_type[app.mst_eve_num[idx]] = mst_think_tbl[(int)app.mst_eve_thk[idx]][0];
			app.mst_mov_typ[app.mst_eve_num[idx]] = 0;
		}
		app.mst_eve_cnt = app.mst_eve_suc = 0;
		for (int i = 0; i < 20; i++)
		{
			app.mst_eve_pat[i] = 0;
		}
	}

	/// <summary>
	/// Tests scr_hensu[1434] with a mask chosen by flg: 0 uses 0xC, 1 uses 4, 2 uses 8, 3 uses 2
	/// and 4 uses 0x80. Any other flg returns false.
	/// </summary>
	private bool ply_status_chk(GameLib app, int flg)
	{
		if (flg == 0)
		{
			if ((app.scr_hensu[1434] & 0xC) != 0)
			{
				return true;
			}
		}
		else if (flg == 1)
		{
			if ((app.scr_hensu[1434] & 4) != 0)
			{
				return true;
			}
		}
		else if (flg == 2)
		{
			if ((app.scr_hensu[1434] & 8) != 0)
			{
				return true;
			}
		}
		else if (flg == 3)
		{
			if ((app.scr_hensu[1434] & 2) != 0)
			{
				return true;
			}
		}
		else if (flg == 4 && (app.scr_hensu[1434] & 0x80) != 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true when cell (x, y) lies outside the character's view area, or outside the whole
	/// map when it has none. The minimums are inclusive and the maximums exclusive.
	/// </summary>
	private bool map_over_chk(GameLib app, int num, int x, int y)
	{
		int area;
		int minX;
		int minY;
		minX = (minY = 0);
		int maxX = app.map_size_x;
		int maxY = app.map_size_y;
		area = gctrl_v2_chr_view_idx_area_get(app, num);
		if (area >= 0)
		{
			minX = app.v2_scr_min_x[area] / 60;
			minY = app.v2_scr_min_y[area] / 60;
			maxX = app.v2_scr_max_x[area] / 60;
			maxY = app.v2_scr_max_y[area] / 60;
		}
		if (x < minX || x >= maxX || y < minY || y >= maxY)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the 60-pixel cell at the character's bottom-right corner and returns true when that
	/// cell lies wholly inside warp i. It also returns true when the cell fits in x, sits exactly
	/// 30 pixels above the warp's top, and the map hit there falls in walk-attribute group 9.
	/// </summary>
	private bool worp_area_in_chk(GameLib app, int num, int i)
	{
		bool result = false;
		int posX;
		int posY;
		int inX;
		int inY;
		inX = (inY = 0);
		posX = app.gchr_x[num] + app.gchr_atr_size_x[num] - 60;
		posY = app.gchr_y[num] + app.gchr_atr_size_y[num] - 60;
		if (posX >= app.worp_x[i] && posX + 60 <= app.worp_x[i] + app.worp_atr_size_x[i])
		{
			inX = 1;
		}
		if (posY >= app.worp_y[i] && posY + 60 <= app.worp_y[i] + app.worp_atr_size_y[i])
		{
			inY = 1;
		}
		if (inX == 1 && inY == 1)
		{
			result = true;
		}
		else if (inX != 0 && posY == app.worp_y[i] - 30)
		{
			int atrStart = app.atrWlk[9];
			int atrCount = app.atrWlkCnt[9];
			if (atrCount > 0)
			{
				int cellX = posX / 60;
				// Adding 59 rounds up, so the lower cell the character overlaps is sampled. For
				// example, posY 90 gives cell row 2.
				int cellY = (posY + 59) / 60;
				int hit = map_hit_get(app, num, cellX, cellY);
				if (hit >= atrStart && hit < atrStart + atrCount)
				{
					result = true;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Only the player or a character of type 1 can use warps, and any other caller sets flag 17 on
	/// the warp character. Type 1 gets the warp index back. The player gets worp_chr_idx once that
	/// character has been set up at the warp. Every miss returns -1.
	/// </summary>
	private int gctrl_worp_hit_chk(GameLib app, int num, short x, short y, int mode)
	{
		if (num != app.plyIdx && app.gchr_char_type[num] != 1)
		{
			app.gchr_flg[app.worp_chr_idx] = 17;
			return -1;
		}
		int idx;
		int i;
		int anyWorp = 0;
		for (idx = app.worp_chr_cnt - 1; idx >= 0; idx--)
		{
			if (app.worp_flg[idx] == 0)
			{
				continue;
			}
			anyWorp = 1;
			// Hits when point (x, y) lies inside the warp and the warp has 3 parameters, or bit 8
			// of scr_hensu[1434] is clear, or the caller is type 1. In mode 1 a hit can also come
			// from worp_hani_chk.
			if ((x >= app.worp_x[idx] && x < app.worp_x[idx] + app.worp_atr_size_x[idx] && y >= app.worp_y[idx] && y < app.worp_y[idx] + app.worp_atr_size_y[idx] && (app.worp_para_cnt[idx] == 3 || (app.scr_hensu[1434] & 8) == 0 || app.gchr_char_type[num] == 1)) || (mode == 1 && worp_hani_chk(app, x, y, idx)))
			{
				if (app.gchr_char_type[num] == 1)
				{
					return idx;
				}
				if (!worp_area_in_chk(app, num, idx))
				{
					return -1;
				}
				if (num == app.plyIdx && app.scr_flg[37] != 0 && app.scr_hensu[1651] > 0)
				{
					// With flag 37 set, the first live spc-2 character covering the point blocks
					// movement directions against its facing, diagonals 4 to 7 included. For
					// example, facing 0 blocks directions 2, 5 and 6.
					for (int chr = app.eveChrCnt - 1; chr >= 2; chr--)
					{
						if (app.gchr_spc[chr] != 2 || !gchr_chk_life(app, chr) || (app.gchr_flg[chr] & 0x20) != 0 || x < app.gchr_x[chr] || x >= app.gchr_x[chr] + app.gchr_atr_size_x[chr] || y < app.gchr_y[chr] || y >= app.gchr_y[chr] + app.gchr_atr_size_y[chr])
						{
							continue;
						}
						int blocked = 0;
						switch (app.gchr_muki[chr] & 3)
						{
						case 0:
							if (app.gchr_move_muki[num] == 2 || app.gchr_move_muki[num] == 5 || app.gchr_move_muki[num] == 6)
							{
								blocked = 1;
							}
							break;
						case 2:
							if (app.gchr_move_muki[num] == 0 || app.gchr_move_muki[num] == 4 || app.gchr_move_muki[num] == 7)
							{
								blocked = 1;
							}
							break;
						case 3:
							if (app.gchr_move_muki[num] == 1 || app.gchr_move_muki[num] == 5 || app.gchr_move_muki[num] == 4)
							{
								blocked = 1;
							}
							break;
						case 1:
							if (app.gchr_move_muki[num] == 3 || app.gchr_move_muki[num] == 6 || app.gchr_move_muki[num] == 7)
							{
								blocked = 1;
							}
							break;
						}
						if (blocked != 0)
						{
							return -1;
						}
						break;
					}
				}
				int worpChr = app.worp_chr_idx;
				app.worp_on_flg = 1;
				app.worp_hit_idx = idx;
				// Mode 4 only records the hit and leaves the warp character and its parameters
				// unchanged.
				if (mode != 4)
				{
					app.gchr_flg[worpChr] = 1;
					app.gchr_make_x[worpChr] = (app.gchr_old_x[worpChr] = (app.gchr_object_x[worpChr] = (app.gchr_x[worpChr] = app.worp_x[idx])));
					app.gchr_make_y[worpChr] = (app.gchr_old_y[worpChr] = (app.gchr_object_y[worpChr] = (app.gchr_y[worpChr] = app.worp_y[idx])));
					app.gchr_muki[worpChr] = app.worp_muki[idx];
					if (app.gchr_muki[worpChr] > 3)
					{
						app.gchr_muki[worpChr] -= 4;
					}
					if (worpChr < 2)
					{
						app.ply_fmov_x[worpChr] = app.gchr_x[worpChr] * 65536;
						app.ply_fmov_y[worpChr] = app.gchr_y[worpChr] * 65536;
						app.ply_fmov_muki[worpChr] = app.gchr_muki[worpChr];
					}
					for (i = 0; i < 4; i++)
					{
						app.gchr_height[worpChr][i] = app.worp_height[idx];
					}
					app.makParCnt = app.worp_para_cnt[idx];
					for (i = 0; i < app.makParCnt; i++)
					{
						app.makParDat[i] = app.worp_para[idx][i];
					}
					// Facings above 3 are kept in the range 0 to 3 by subtracting 4, matching the
					// warp character's facing.
					if (app.worp_para[idx][2] > 3)
					{
						app.makParDat[2] -= 4;
					}
					// Flag 2 keeps the caller's current x cell as the destination. Flag 4 keeps
					// its y cell. Flag 8 moves the destination one 60-pixel step along parameter
					// 2's direction using muki_pos_get.
					if ((app.worp_flg[idx] & 2) != 0)
					{
						app.makParDat[0] = app.gchr_object_x[num] / 60;
					}
					else if ((app.worp_flg[idx] & 4) != 0)
					{
						app.makParDat[1] = app.gchr_object_y[num] / 60;
					}
					else if ((app.worp_flg[idx] & 8) != 0)
					{
						app.makParDat[0] = muki_pos_get(app, 0, (short)app.makParDat[0], (sbyte)app.makParDat[2], 60);
						app.makParDat[1] = muki_pos_get(app, 1, (short)app.makParDat[1], (sbyte)app.makParDat[2], 60);
					}
					app.gchr_atr_size_x[worpChr] = app.worp_atr_size_x[idx];
					app.gchr_atr_size_y[worpChr] = app.worp_atr_size_y[idx];
					app.worpPosAddX = app.worp_x_ofs[idx];
					app.worpPosAddY = app.worp_y_ofs[idx];
					if (app.worp_map_name[idx] > 0)
					{
						app.worp_name_bk = (sbyte)(app.worp_map_name[idx] - 1);
					}
					if (app.worp_bit_num[idx] > 0)
					{
						app.worp_bit_bk = app.worp_bit_num[idx];
					}
				}
				return worpChr;
			}
			// Sets not_worp_dialog_flg when the point is inside a warp that the bit-8 state
			// refused. It is cleared only when no warp is active and the flag has reached 4.
			if (app.not_worp_dialog_flg == 0 && x >= app.worp_x[idx] && x < app.worp_x[idx] + app.worp_atr_size_x[idx] && y >= app.worp_y[idx] && y < app.worp_y[idx] + app.worp_atr_size_y[idx] && (app.worp_para_cnt[idx] == 3 || (app.scr_hensu[1434] & 8) != 0))
			{
				app.not_worp_dialog_flg = 1;
			}
		}
		if (anyWorp == 0 && app.not_worp_dialog_flg >= 4)
		{
			app.not_worp_dialog_flg = 0;
		}
		return -1;
	}

	/// <summary>
	/// Returns 0 when no warp hit is pending, the caller overlaps a warp with facing above 3, no
	/// input bit in 0xC9 is held, and that warp is not the next talk target (id minus 1000).
	/// Otherwise it returns -1.
	/// </summary>
	private int gctrl_ex_worp_hit_chk(GameLib app, int num, short x, short y)
	{
		int result = -1;
		if (app.now_worp_hit != 0)
		{
			return -1;
		}
		int idx = gctrl_worp_idx_search(app, num, x, y);
		if (idx >= 0 && app.worp_muki[idx] > 3 && (app.joy & 0xC9L) == 0L && app.ply_next_talk_id - 1000 != idx)
		{
			result = 0;
		}
		return result;
	}

	private int gctrl_worp_idx_search(GameLib app, int num, short x, short y)
	{
		int idx = app.worp_chr_cnt - 1;
		while (idx >= 0)
		{
			// Overlap test with inclusive edges on the caller's side, so a box that only touches
			// the warp's left or top edge still counts.
			if (app.worp_flg[idx] != 0 && x + app.gchr_atr_size_x[num] >= app.worp_x[idx] && x < app.worp_x[idx] + app.worp_atr_size_x[idx] && y + app.gchr_atr_size_y[num] >= app.worp_y[idx] && y < app.worp_y[idx] + app.worp_atr_size_y[idx])
			{
				return idx;
			}
			idx--;
		}
		return -1;
	}

	private int gctrl_worp_idx_search2(GameLib app, int num, short x, short y)
	{
		int idx = app.worp_chr_cnt - 1;
		while (idx >= 0)
		{
			// Unlike gctrl_worp_idx_search, this matches only when the caller's box lies entirely
			// inside the warp.
			if (app.worp_flg[idx] != 0 && x >= app.worp_x[idx] && x + app.gchr_atr_size_x[num] <= app.worp_x[idx] + app.worp_atr_size_x[idx] && y >= app.worp_y[idx] && y + app.gchr_atr_size_y[num] <= app.worp_y[idx] + app.worp_atr_size_y[idx])
			{
				return idx;
			}
			idx--;
		}
		return -1;
	}

	/// <summary>
	/// Public test of a 60-pixel cell at (x, y) against the active warps. It returns the
	/// highest-numbered warp touched, with inclusive near edges, or -1.
	/// </summary>
	public int map_worp_chk(GameLib app, short x, short y)
	{
		for (int idx = app.worp_chr_cnt - 1; idx >= 0; idx--)
		{
			if (app.worp_flg[idx] != 0 && x + 60 >= app.worp_x[idx] && x < app.worp_x[idx] + app.worp_atr_size_x[idx] && y + 60 >= app.worp_y[idx] && y < app.worp_y[idx] + app.worp_atr_size_y[idx])
			{
				return idx;
			}
		}
		return -1;
	}

	private int gctrl_chr_idx_search(GameLib app, int num, short x, short y, int mode)
	{
		return gctrl_chr_idx_search_sub(app, num, x, y, mode, 0);
	}
}
