/*
 * Builds the index lists that menus read (learned skills, equippable items, element slots, owned
 * items), counts owned items including copies equipped by party members, runs scripted character
 * moves and camera scrolling, draws the world map, and sets the random-encounter step counters.
 * The list builders reset app.have_item_list_max to 0 before filling app.have_item_list, so each
 * call replaces the previous list. Move slots are parallel arrays indexed by slot number:
 * move_chr_make_idx_get claims a slot, move_chr_chk finds one, and move_chr_kill frees it.
 * view_scrl_ctrl steps the camera through a slot's waypoints, and only while scr_msg_wait is 3 or
 * mov_next_flg is set. world_map_show_init sets the scale factors and quest index that
 * world_map_show reads, so it has to run first.
 */
using UnityEngine;

public partial class gameSystem
	{
	/// <summary>
	/// Collects every index whose bit is set in the character's bit block in scr_hensu, which
	/// starts at 602 + chr * KEY_DIR_3. Mode 0 scans indices 0–79 and any other mode scans 80–171,
	/// so the list comes out in ascending order. Bit numbers are passed as idx + 1, so bit 1 stands
	/// for index 0.
	/// </summary>
	private void all_skill_list_set(gameSystem.GameLib app, int chr, int mode)
		{
		app.have_item_list_max = 0;
		int entry, idx;
		short slot;
		if (mode == 0)
			{
			for (idx = 0; idx < 80; idx++)
				{
				if (this.sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_3, KEY_DIR_3, idx + 1) != 0)
					{
					entry = (idx);
					// slot holds the old count, so the entry is written at that position and the
					// count then grows by one.
					app.have_item_list[(int)(slot = app.have_item_list_max)] = (short)entry; app.have_item_list_max = (short)(slot + 1);
					}
				}
			}
		else
			{
			for (idx = 80; idx < 172; idx++)
				{
				if (this.sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_3, KEY_DIR_3, idx + 1) != 0)
					{
					entry = (idx);
					app.have_item_list[(int)(slot = app.have_item_list_max)] = (short)entry; app.have_item_list_max = (short)(slot + 1);
					}
				}
			}
		}
	/// <summary>
	/// mode chooses the slot type through soubi_type_tbl, and item_type_tbl turns that type into
	/// the bit mask tested against item_dat_tbl[idx][0].
	/// </summary>
	private void soubi_list_set(gameSystem.GameLib app, int soubi_chr, int mode)
		{
		int idx, typeMask, entry;
		typeMask = item_type_tbl[soubi_type_tbl[mode]];
		app.have_item_list_max = 0;
		// When the character's slot holds something other than -1, the list starts with 9999,
		// which can't collide with a real item index (0–231).
		if ((app.scr_hensu[soubi_idx_tbl[mode] + soubi_chr]) != -1)
			{
			entry = (9999);
			app.have_item_list[app.have_item_list_max] = (short)entry;
			app.have_item_list_max++;
			}
		for (idx = 0; idx < 232; idx++)
			{
			// Only items with a positive owned count in scr_flg[660 + idx] and a type bit inside
			// the mask qualify.
			if ((app.scr_flg[660 + idx] > 0) && ((item_dat_tbl[idx][0] & typeMask) != 0))
				{
				// A soubi_chr of -1 turns off the per-character check. Otherwise bit soubi_chr of
				// item_dat_tbl[idx][3] must be set; for example, character 2 tests mask 4.
				if ((soubi_chr == -1) || ((item_dat_tbl[idx][3] & (1 << soubi_chr)) != 0))
					{
					entry = (idx);
					app.have_item_list[app.have_item_list_max] = (short)entry;
					app.have_item_list_max++;
					}
				}
			}
		}
	/// <summary>
	/// Same filter as soubi_list_set, but 9999 is always put first and the character bit is always
	/// tested, so soubi_chr must be a real character index here.
	/// </summary>
	private void soubi_list_set_sub(gameSystem.GameLib app, int soubi_chr, int mode)
		{
		int idx;
		int typeMask = item_type_tbl[soubi_type_tbl[mode]];
		app.have_item_list_max = 0;
		int entry;
		entry = (9999);
		app.have_item_list[app.have_item_list_max] = (short)entry;
		app.have_item_list_max++;
		for (idx = 0; idx < 232; idx++)
			{
			if ((app.scr_flg[660 + idx] > 0) && ((item_dat_tbl[idx][0] & typeMask) != 0) && ((item_dat_tbl[idx][3] & (1 << soubi_chr)) != 0))
				{
				// For modes 0 and 1 with a non-negative equipped item, only items whose field [1]
				// equals the equipped item's field [1] are listed. The earlier tests
				// short-circuit, so a negative slot value is never used to index item_dat_tbl.
				if ((mode > 1) || (app.scr_hensu[soubi_idx_tbl[mode] + soubi_chr] < 0) || (item_dat_tbl[idx][1] == item_dat_tbl[app.scr_hensu[soubi_idx_tbl[mode] + soubi_chr]][1]))
					{
					entry = (idx);
					app.have_item_list[app.have_item_list_max] = (short)entry;
					app.have_item_list_max++;
					}
				}
			}
		}
	private int get_mag_zoku(gameSystem.GameLib app, int skl_no)
		{
		int zoku = -1;
		return zoku;
		}
	/// <summary>
	/// Mode 0 copies the character's three element entries at 872 + chr * 3 through 874 + chr * 3
	/// and skips any -1. For example, {5, -1, 2} gives use_zoku_tbl {5, 2} with use_zoku_max 2. Any
	/// other mode fills the fixed values 0–4, so use_zoku_max becomes 5.
	/// </summary>
	private void use_zoku_set(gameSystem.GameLib app, int chr, int mode)
		{
		int idx, entry;
		int[] zokuIdx = new int[] {872, 873, 874};
		app.use_zoku_max = 0;
		if (mode == 0)
			{
			for (idx = 0; idx < 3; idx++)
				{
				if (app.scr_hensu[zokuIdx[idx] + chr * 3] != -1)
					{
					entry = (app.scr_hensu[zokuIdx[idx] + chr * 3]);
					app.use_zoku_tbl[app.use_zoku_max] = (short)entry;
					app.use_zoku_max++;
					}
				}
			}
		else
			{
			app.use_zoku_max = 0;
			entry = (0);
			app.use_zoku_tbl[app.use_zoku_max] = (short)entry;
			app.use_zoku_max++;
			entry = (1);
			app.use_zoku_tbl[app.use_zoku_max] = (short)entry;
			app.use_zoku_max++;
			entry = (2);
			app.use_zoku_tbl[app.use_zoku_max] = (short)entry;
			app.use_zoku_max++;
			entry = (3);
			app.use_zoku_tbl[app.use_zoku_max] = (short)entry;
			app.use_zoku_max++;
			entry = (4);
			app.use_zoku_tbl[app.use_zoku_max] = (short)entry;
			app.use_zoku_max++;
			}
		}
	/// <summary>
	/// Rebuilds the item list for the selected group, then pulls the cursor (itemIdx) and the first
	/// shown entry (itemIdxSta) back inside the new list. dsp is the number of visible rows and
	/// retu the number of columns, so one page holds dsp * retu entries.
	/// </summary>
	private void item_reset(gameSystem.GameLib app, int dsp, int retu, int mode)
		{
		int listEnd;
		int[] grpTbl = new int[] {0, 1, 2, 3, 4};
		app.have_item_list_max = 0;
		this.item_list_make(app, grpTbl[app.selGrp]);
		if (mode == 0)
			{
			if (retu == 1)
				{
				listEnd = app.have_item_list_max;
				}
			else
				{
				// Rounds the count up to a whole row. With 7 items and retu 2, (7 + 1) / 2 * 2 =
				// 8.
				listEnd = ((app.have_item_list_max + (retu - 1)) / retu) * retu;
				}
			// If the list fits on one page, only a cursor that sits exactly one past the end is
			// moved back.
			if (listEnd < (dsp * retu))
				{
				if ((app.itemIdx > 0) && (app.itemIdx == app.have_item_list_max))
					app.itemIdx--;
				}
			else if ((app.itemIdxSta + (dsp * retu)) >= listEnd)
				{
				// If the window runs past the rounded end and the last row is full, the view and
				// the cursor go back one row. With 8 items, retu 2, dsp 3 and a start of 4: 4 + 6
				// = 10 is not 8 and 8 % 2 is 0, so the start becomes 2 and the cursor moves back
				// 2.
				if (((app.itemIdxSta + (dsp * retu)) != listEnd) && ((app.have_item_list_max % retu) == 0))
					{
					app.itemIdxSta -= (short)retu;
					app.itemIdx -= (short)retu;
					}
				if ((app.itemIdx > 0) && (app.itemIdx >= app.have_item_list_max))
					app.itemIdx--;
				}
			}
		else
			{
			// In this mode the start snaps to page boundaries. A list that fits on one page always
			// starts at 0.
			if (app.have_item_list_max <= (dsp * retu))
				{
				app.itemIdxSta = 0;
				}
			else if ((app.itemIdxSta + (dsp * retu)) > app.have_item_list_max)
				{
				// With 12 items, a page of 6 and a start of 12: 12 + 6 > 12, and 12 / 6 * 6 = 12
				// equals the count, so the start drops to 6 and the cursor moves back one.
				app.itemIdxSta = (short)((app.have_item_list_max / (dsp * retu)) * (dsp * retu));
				if (app.itemIdxSta == app.have_item_list_max)
					{
					app.itemIdxSta = (short)(app.itemIdxSta - (dsp * retu));
					app.itemIdx--;
					}
				}
			// Moves the cursor back until it points into the list. An empty list leaves the cursor
			// as it is.
			while ((app.have_item_list_max > 0) && (app.itemIdx >= app.have_item_list_max))
				app.itemIdx--;
			}
		}
	/// <summary>
	/// Item numbers below 232 read their count from scr_flg[660 + n]; higher numbers read
	/// scr_flg[600 + n - 232]. A negative number returns 0 before any table is read.
	/// </summary>
	private int get_have_item_num(gameSystem.GameLib app, int item_no, int flg)
		{
		if (item_no < 0)
			{
			return 0;
			}
		int count;
		if (item_no < 232)
			{
			count = app.scr_flg[660 + item_no];
			}
		else
			{
			count = app.scr_flg[600 + item_no - 232];
			}
		// When flg is 0 and the item has one of the masked type bits, copies equipped by party
		// members are added to the stored count.
		if (((this.item_dat_tbl[item_no][0] & 263) != 0) && (flg == 0))
			{
			int idx;
			// The type bits choose the equip array: bit 2 selects 522, bit 4 selects 530, the
			// SYS_KEY_BUTTON_ON bit selects 466, and anything else stays at 514. Bit 2 is tested
			// first, so it wins when several bits are set.
			int soubiBase = 514;
			if ((this.item_dat_tbl[item_no][0] & 2) != 0)
				{
				soubiBase = 522;
				}
			else if ((this.item_dat_tbl[item_no][0] & 4) != 0)
				{
				soubiBase = 530;
				}
			else if ((this.item_dat_tbl[item_no][0] & SYS_KEY_BUTTON_ON) != 0)
				{
				soubiBase = 466;
				}
			// Party members are read from scr_hensu[269] onward, up to six of them, and the loop
			// stops at the first negative entry.
			for (idx = 0; idx < 6; idx++)
				{
				int member = app.scr_hensu[269 + idx];
				if (member < 0)
					{
					break;
					}
				if (app.scr_hensu[soubiBase + member] == item_no)
					{
					count++;
					}
				// Items that use base 530 are also counted in the 466 array, so one member can add
				// 2 to the total.
				if ((soubiBase == 530) && (app.scr_hensu[466 + member] == item_no))
					{
					count++;
					}
				}
			}
		return count;
		}
	/// <summary>
	/// Looks up a palette number by image number and palette offset in two jagged tables. It
	/// returns -1 when either index is out of range or when the table entry itself is -1.
	/// </summary>
	private int bos_pal_num_get(gameSystem.GameLib app, int img_no, int pal_ofs)
		{
		int[][] highPalTbl = new int[][] {new int[] {USER_KEY_BUTTON_MAX, 73}, new int[] {65}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}};
		int[][] lowPalTbl = new int[][] {new int[] {KEY_DIR_SHARP}, new int[] {67, 72}, new int[] {-1}, new int[] {68}, new int[] {-1}, new int[] {-1}, new int[] {69}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {70}, new int[] {-1}, new int[] {71}, new int[] {-1}};
		if (img_no < KEY_DIR_9)
			{
			// Row 1 of lowPalTbl has two entries, so offsets 0 and 1 give 67 and 72 and offset 2
			// gives -1.
			if ((KEY_DIR_4 <= img_no) || (lowPalTbl[img_no].Length <= pal_ofs))
				{
				return -1;
				}
			return lowPalTbl[img_no][pal_ofs];
			}
		else
			{
			// Higher image numbers are rebased by KEY_DIR_9, and only rows 0–9 exist. Rebased row
			// 1 at offset 0 gives 65.
			img_no -= KEY_DIR_9;
			if ((10 <= img_no) || (highPalTbl[img_no].Length <= pal_ofs))
				{
				return -1;
				}
			return highPalTbl[img_no][pal_ofs];
			}
		}
	/// <summary>
	/// Returns true only in the moving state. It also needs either no active move action, or the
	/// player registered in a move slot with num equal to plyIdx.
	/// </summary>
	private bool move_play_chk(gameSystem.GameLib app, int num)
		{
		if ((app.scr_msg_wait == 3) || (app.mov_next_flg == true))
			{
			if ((app.move_act_flg == 0) || ((this.move_chr_chk(app, app.plyIdx) >= 0) && (num == app.plyIdx)))
				{
				return true;
				}
			}
		return false;
		}
	/// <summary>
	/// Returns true in the moving state when a move action is active or num already has a move
	/// slot.
	/// </summary>
	private bool move_char_chk(gameSystem.GameLib app, int num)
		{
		if ((app.scr_msg_wait == 3) || (app.mov_next_flg == true))
			{
			if ((app.move_act_flg != 0) || (this.move_chr_chk(app, num) >= 0))
				{
				return true;
				}
			}
		return false;
		}
	/// <summary>
	/// Frees all KEY_DIR_4 slots and clears the counters and event links that move_chr_kill and
	/// view_scrl_ctrl read.
	/// </summary>
	private void move_chr_init(gameSystem.GameLib app)
		{
		for (int idx = 0; idx < KEY_DIR_4; idx++)
			{
			app.MoveChr[idx] = -1;
			app.move_pos_idx[idx] = 0;
			app.move_pos_cnt[idx] = 0;
			app.move_lop_flg[idx] = 0;
			app.move_wait_time[idx] = 0;
			app.move_alpha_spd[idx] = 0;
			}
		app.move_act_flg = app.move_chr_cnt = 0;
		app.move_lop_chr = -1;
		app.move_aft_eve = -1;
		app.npc_eve_req = -1;
		}
	/// <summary>
	/// Returns -1 if num already owns a slot, because the existing slot is not handed back. It also
	/// returns -1 for a character below 180 whose gchr_flg bit 1 is clear, and when every slot is
	/// taken. Otherwise it claims the first free slot and raises move_chr_cnt. Numbers 180 and up,
	/// such as the camera's 200 and 201, skip the flag check.
	/// </summary>
	private int move_chr_make_idx_get(gameSystem.GameLib app, int num)
		{
		int idx = this.move_chr_chk(app, num);
		if (idx == -1)
			{
			if (num < 180)
				{
				if ((app.gchr_flg[num] & 1) == 0)
					{
					return -1;
					}
				}
			idx = 0;
			while (idx < KEY_DIR_4)
				{
				if (app.MoveChr[idx] == -1)
					{
					app.MoveChr[idx] = num;
					app.move_chr_cnt++;
					return idx;
					}
				idx++;
				}
			}
		return -1;
		}
	private int move_chr_chk(gameSystem.GameLib app, int num)
		{
		for (int idx = 0; idx < KEY_DIR_4; idx++)
			{
			if (app.MoveChr[idx] == num)
				{
				return idx;
				}
			}
		return -1;
		}
	/// <summary>
	/// Frees every slot held by num and recounts move_chr_cnt from zero over the slots left. For
	/// real characters (below 180) it restores the speed saved in move_chr_spd_mem for that slot,
	/// copies gchr_muki into gchr_move_muki, clears worpWalk for the player, and moves a pending
	/// move_aft_eve into npc_eve_req.
	/// </summary>
	private void move_chr_kill(gameSystem.GameLib app, int num)
		{
		app.move_chr_cnt = 0;
		for (int idx = 0; idx < KEY_DIR_4; idx++)
			{
			if (app.MoveChr[idx] == num)
				{
				if (num < 180)
					{
					if ((num == app.plyIdx) && (app.worpWalk != 0))
						{
						app.worpWalk = 0;
						}
					if (app.move_aft_eve == num)
						{
						app.npc_eve_req = app.move_aft_eve;
						app.move_aft_eve = -1;
						}
					app.gchr_spd[num] = app.move_chr_spd_mem[idx];
					app.gchr_move_muki[num] = app.gchr_muki[num];
					}
				app.MoveChr[idx] = -1;
				app.move_pos_idx[idx] = app.move_pos_cnt[idx] = 0;
				app.move_alpha_spd[idx] = 0;
				}
			else if (app.MoveChr[idx] != -1)
				{
				app.move_chr_cnt++;
				}
			}
		// Once no slot is occupied, the move action ends.
		if (app.move_chr_cnt == 0)
			{
			app.move_act_flg = 0;
			app.move_lop_chr = -1;
			}
		}
	/// <summary>
	/// Uses the slot of pseudo-character 201, or 200 if 201 has none. Each frame does exactly one
	/// of these: step the view toward its target, count down the wait, load the next waypoint,
	/// restart a loop, or free the slot.
	/// </summary>
	private void view_scrl_ctrl(gameSystem.GameLib app)
		{
		if ((app.scr_msg_wait != 3) && (app.mov_next_flg != true))
			{
			return;
			}
		int idx, dx, dy, stepX, stepY;
		int chrNo = 201;
		idx = this.move_chr_chk(app, chrNo);
		if (idx == -1)
			{
			chrNo = 200;
			idx = this.move_chr_chk(app, chrNo);
			}
		if (idx != -1)
			{
			if ((app.view_x != app.view_object_x) || (app.view_y != app.view_object_y))
				{
				// Each axis moves by the absolute difference, capped at view_spd, with the sign
				// put back. With view_x 100, a target of 40 and view_spd 8, the difference is -60,
				// the step is -8, and view_x becomes 92.
				short diffX = (short)(app.view_object_x - app.view_x);
				dx = diffX;
				stepX = diffX;
				short diffY = (short)(app.view_object_y - app.view_y);
				dy = diffY;
				stepY = diffY;
				if (stepX < 0)
					stepX *= -1;
				if (stepY < 0)
					stepY *= -1;
				if (stepX > app.view_spd)
					stepX = app.view_spd;
				if (stepY > app.view_spd)
					stepY = app.view_spd;
				if (dx < 0)
					stepX *= -1;
				if (dy < 0)
					stepY *= -1;
				app.view_x += stepX;
				app.view_y += stepY;
				}
			else if (app.move_wait_time[idx] > 0)
				{
				app.move_wait_time[idx]--;
				// When scr_flg[136] is 2, the rest of the wait is dropped.
				if (app.scr_flg[136] == 2)
					{
					app.move_wait_time[idx] = 0;
					}
				}
			else if (app.move_pos_idx[idx] < app.move_pos_cnt[idx])
				{
				int posX = app.move_pos_x[idx][app.move_pos_idx[idx]];
				int posY = app.move_pos_y[idx][app.move_pos_idx[idx]];
				// Waypoints for 201 go through scroll_base_x_get and scroll_base_y_get with 60
				// before use. Waypoints for 200 are used as they are.
				if (chrNo == 201)
					{
					posX = this.scroll_base_x_get(app, posX, 60);
					posY = this.scroll_base_y_get(app, posY, 60);
					}
				app.view_object_x = posX;
				app.view_object_y = posY;
				// A jump flag on the waypoint puts the view on the target at once, with no
				// stepping.
				if (app.move_jmp[idx][app.move_pos_idx[idx]] != 0)
					{
					app.view_x = posX;
					app.view_y = posY;
					}
				app.view_spd = app.move_spd[idx][app.move_pos_idx[idx]];
				app.move_wait_time[idx] = app.move_wait[idx][app.move_pos_idx[idx]];
				app.move_pos_idx[idx]++;
				// The slot is freed on the same frame only when nothing is left to do: no loop, no
				// wait, no waypoints left, and the view already on target. Otherwise the final
				// else frees it on a later frame.
				if ((app.move_lop_flg[idx] == 0) && (app.move_wait_time[idx] == 0) && (app.move_pos_idx[idx] >= app.move_pos_cnt[idx]) && (app.view_x == app.view_object_x) && (app.view_y == app.view_object_y))
					{
					this.move_chr_kill(app, chrNo);
					}
				}
			else if (app.move_lop_flg[idx] != 0)
				{
				app.move_pos_idx[idx] = 0;
				}
			else
				{
				this.move_chr_kill(app, chrNo);
				}
			}
		}
	/// <summary>
	/// The two scale factors turn positions into map pixels in world_map_show. scr_hensu[765] holds
	/// the quest whose description it draws, and a negative value skips that text.
	/// </summary>
	private void world_map_show_init(gameSystem.GameLib app)
		{
		this.image_ptn_set_name_png(app, "set", 1, null, -1, 11, KEY_ALL_WORK_IDX);
		this.image_ptn_set_name_png(app, "set", 2, null, -1, 8, KEY_ALL_WORK_IDX);
		app.map_scale_f = 0.05776353f;
		app.map_scale_f2 = 0.05488095f;
		if (japan)
			{
			app.menu_title = "世界地図";
			}
		else
			{
			app.menu_title = "World Map";
			}
		app.scr_hensu[765] = this.get_now_quest(app, app.scr_flg, 0);
		}
	/// <summary>
	/// mnuFlg bit 1048576 switches between the selection mode, which registers a touch key for each
	/// point, and the plain view, which draws a window and covers map cells.
	/// </summary>
	private void world_map_show(gameSystem.GameLib app)
		{
		int work, alphaPar, colPar, pointMax, optIdx, posX, posY, keyCnt;
		int mapX = 74;
		int mapY = 63;
		int ofsX = 0;
		int ofsY = 0;
		alphaPar = 100;
		if ((app.mnuFlg & 1048576) != 0)
			{
			if (app.genCnt < 3)
				{
				// In selection mode a dark overlay is drawn for genCnt 0–2. genCnt 0 uses a fixed
				// 178, and 1 and 2 scale with (3 - genCnt) * KEY_DIR_18. From genCnt 3 on, nothing
				// is drawn this frame.
				alphaPar = (3 - app.genCnt) * KEY_DIR_18;
				work = (255 * alphaPar / 100);
				if (app.genCnt == 0)
					{
					work = 178;
					alphaPar = 100;
					}
				fillRectRGB(-this.screen_ofx, 0, this.screen_width, 640, 0 | ((work & 255) << KEY_DIR_12), 0, 1);
				}
			else
				{
				return;
				}
			}
		else
			{
			this.window_draw(app, 0, 0, 960, 640, 8, 5, 100);
			}
		SprReqSub(this.shared_data.all_img[1], mapX - 1, mapY, -1, -1, -1, -1, 0, 0, 100, 100, 0, -1, 0, alphaPar, 100);
		if ((app.mnuFlg & 1048576) == 0)
			{
			// The texture point offset of 0.5 applies only to the cell overlay and is reset to 0
			// afterwards.
			this.set_tex_pofs(0.5f);
			work = 0;
			while (work < 680)
				{
				// Each of cells 0–679 whose bit is 0 gets a 3×3 source region from all_img[2],
				// drawn at 800% scale so it covers 24 pixels. A cell at column c = work %
				// KEY_DIR_22 and row r = work / KEY_DIR_22 takes source (3c, 3r) and is drawn at
				// (mapX - 1 + 24c, mapY + 24r).
				if (this.byte_bit_get(app, app.scr_flg, 1211, 85, work) == 0)
					{
					SprReqSub(this.shared_data.all_img[2], mapX - 1 + ((work % KEY_DIR_22) * 3 * 8), mapY + ((work / KEY_DIR_22) * 3 * 8), ((work % KEY_DIR_22) * 3), ((work / KEY_DIR_22) * 3), 3, 3, 0, 0, 800, 800, 0, -1, 0, 100, 100);
					}
				work++;
				}
			this.set_tex_pofs(0);
			}
		this.menu_title_draw(app, 333, 7);
		this.window_draw(app, KEY_DIR_12, 530, 916, 100, USER_KEY_BUTTON_MAX, 11, 100);
		this.__setColor(app, 16777215);
		this.setShadowColor(app, 0);
		// Description lines are drawn KEY_DIR_18 apart from y 538 down, from the Japanese or
		// English table.
		if (app.scr_hensu[765] >= 0)
			{
			if (gameSystem.japan)
				{
				work = 0;
				while (work < this.quest_setumei_tbl[(int)app.scr_hensu[765]].Length)
					{
					this.drawString_sub(app, this.get_quest_setumei_chg(app, this.quest_setumei_tbl[(int)app.scr_hensu[765]][work]), 480, 538 + (work * KEY_DIR_18), 9);
					work++;
					}
				}
			else
				{
				work = 0;
				while (work < this.e_quest_setumei_tbl[(int)app.scr_hensu[765]].Length)
					{
					this.drawString_sub(app, this.get_quest_setumei_chg(app, this.e_quest_setumei_tbl[(int)app.scr_hensu[765]][work]), 480, 538 + (work * KEY_DIR_18), 9);
					work++;
					}
				}
			}
		this.__setColor(app, 0xf1e1c7);
		this.setShadowColor(app, 0);
		pointMax = world_point_tbl.Length;
		if ((app.mnuFlg & 1048576) == 0)
			{
			// setFont with -1 returns the current size. Non-Japanese text is drawn 6 smaller, and
			// the size is put back after the loop.
			int fontSize = this.setFont(0, -1);
			if (gameSystem.japan == false)
				this.setFont(0, fontSize - 6);
			work = 0;
			while (work < pointMax)
				{
				// A point is drawn, centred on its coordinates, only when its bit in the scr_hensu
				// block at 312 is set and both coordinates are non-negative.
				if ((this.sint_bit_get(app, app.scr_hensu, 312, 3, work + 1) != 0) && (world_point_tbl[work][0] >= 0) && (world_point_tbl[work][1] >= 0))
					{
					posX = 0 + world_point_tbl[work][0] + mapX + ofsX;
					posY = 0 + world_point_tbl[work][1] + mapY + ofsY;
					this.draw_ptn(app, point_col_tb[world_point_tbl[work][2]], posX - this.get_ptn_width(app, point_col_tb[world_point_tbl[work][2]]) / 2, posY - this.get_ptn_height(app, point_col_tb[world_point_tbl[work][2]]) / 2);
					if (world_point_tbl[work][3] != 0)
						{
						if (gameSystem.japan)
							{
							this.drawString_sub(app, mini_map_str[work], posX + world_point_str_pos_tbl[work, 0], posY + world_point_str_pos_tbl[work, 1], 9);
							}
						else
							{
							this.drawString_sub(app, e_mini_map_str[work], posX + world_point_str_pos_tbl[work, 0], 2 + posY + world_point_str_pos_tbl[work, 1], 9);
							}
						}
					}
				work++;
				}
			if (gameSystem.japan == false)
				this.setFont(0, fontSize);
			}
		else
			{
			int fontSize = this.setFont(0, -1);
			if (gameSystem.japan == false)
				this.setFont(0, fontSize - 6);
			// The key correction flag stays 0 while these touch keys are registered and is set
			// back to 1 afterwards.
			app.sys_key_req_hosei_flg = 0;
			keyCnt = 0;
			work = 0;
			while (work < pointMax)
				{
				if ((this.sint_bit_get(app, app.scr_hensu, 312, 3, work + 1) != 0) && (world_point_tbl[work][0] >= 0) && (world_point_tbl[work][1] >= 0))
					{
					// Searches the menu options from keyCnt up to mnuMax for the one whose town
					// point is this point. Options before keyCnt are never searched again, so
					// matches depend on options following the point order of world_point_tbl.
					optIdx = keyCnt;
					while (optIdx < app.mnuMax)
						{
						if (work == mini_map_town_point[(int)app.shop_item_list[optIdx]])
							{
							posX = 0 + world_point_tbl[work][0] + mapX + ofsX;
							posY = 0 + world_point_tbl[work][1] + mapY + ofsY;
							colPar = 100;
							// The selected option's point flashes through icade_col_par_get, but
							// only while sys_save[KEY_DIR_19] is nonzero.
							if ((work == mini_map_town_point[(int)app.shop_item_list[app.selOpt]]) && (app.sys_save[KEY_DIR_19] != 0))
								{
								colPar = this.icade_col_par_get();
								}
							this.draw_ptn_sub2(app, point_col_tb[world_point_tbl[work][2]], posX - this.get_ptn_width(app, point_col_tb[world_point_tbl[work][2]]) / 2, posY - this.get_ptn_height(app, point_col_tb[world_point_tbl[work][2]]) / 2, 100, 100, 0, 100, colPar, 0, 0, 0, 0, 0, 0);
							if (world_point_tbl[work][3] != 0)
								{
								if (gameSystem.japan)
									{
									this.drawString_sub(app, mini_map_str[work], posX + world_point_str_pos_tbl[work, 0], posY + world_point_str_pos_tbl[work, 1], 5);
									}
								else
									{
									this.drawString_sub(app, e_mini_map_str[work], posX + world_point_str_pos_tbl[work, 0], posY + world_point_str_pos_tbl[work, 1], 5);
									}
								}
							// The touch area is twice the pattern size and centred on the point.
							// Key KEY_DIR_0 + n belongs to the n-th point drawn.
							this.sys_key_req(KEY_DIR_0 + keyCnt, posX - this.get_ptn_width(app, point_col_tb[world_point_tbl[work][2]]), posY - this.get_ptn_height(app, point_col_tb[world_point_tbl[work][2]]), this.get_ptn_width(app, point_col_tb[world_point_tbl[work][2]]) * 2, this.get_ptn_height(app, point_col_tb[world_point_tbl[work][2]]) * 2, 1, 2);
							keyCnt++;
							break;
							}
						else
							{
							optIdx++;
							}
						}
					}
				work++;
				}
			app.sys_key_req_hosei_flg = 1;
			if (gameSystem.japan == false)
				this.setFont(0, fontSize);
			}
		if ((app.scr_flg[KEY_SENSOR_INIT] != 0) && (app.scr_flg[KEY_DIR_25] != 1))
			{
			// Positions become map pixels as (value - 600) * scale + map origin. For example, 1600
			// gives 1000 * 0.05776353 ≈ 57.76, plus 74 is 131.76, and the short cast makes it 131.
			posX = (short)(0 + ((app.scr_hensu[253] - 600) * app.map_scale_f) + mapX + ofsX);
			posY = (short)(0 + ((app.scr_hensu[254] - 600) * app.map_scale_f2) + mapY + ofsY);
			this.draw_ptn(app, 105, posX - this.get_ptn_width(app, 105) / 2, posY - this.get_ptn_height(app, 105) / 2);
			}
		if ((app.scr_flg[58] != 0) && ((app.scr_flg[KEY_DIR_25] != 2) && (app.scr_flg[KEY_DIR_25] != 3) && (app.scr_flg[KEY_DIR_25] != 4)))
			{
			posX = (short)(0 + ((app.scr_hensu[93] - 600) * app.map_scale_f) + mapX + ofsX);
			posY = (short)(0 + ((app.scr_hensu[94] - 600) * app.map_scale_f2) + mapY + ofsY);
			this.draw_ptn(app, 104, posX - this.get_ptn_width(app, 104) / 2, posY - this.get_ptn_height(app, 104) / 2);
			}
		if ((app.scr_hensu[251] != -1) && (app.scr_hensu[252] != -1))
			{
			posX = (short)(0 + ((app.scr_hensu[251] - 600) * app.map_scale_f) + mapX + ofsX);
			posY = (short)(0 + ((app.scr_hensu[252] - 600) * app.map_scale_f2) + mapY + ofsY);
			this.draw_ptn(app, 103, posX - this.get_ptn_width(app, 103) / 2, posY - this.get_ptn_height(app, 103) / 2);
			}
		// When scr_hensu[258] is a valid point index, that point gets a marker that cycles through
		// patterns 106, 107 and 108, changing every 3 sysTim ticks.
		if ((app.scr_hensu[258] >= 0) && (app.scr_hensu[258] < pointMax))
			{
			posX = world_point_tbl[(int)app.scr_hensu[258]][0] + mapX + ofsX;
			posY = world_point_tbl[(int)app.scr_hensu[258]][1] + mapY + ofsY;
			work = 106 + ((app.sysTim / 3) % 3);
			this.draw_ptn(app, work, 0 + posX - this.get_ptn_width(app, work) / 2, 0 + posY - this.get_ptn_height(app, work) / 2);
			}
		}
	/// <summary>
	/// worp_num is 1-based in map_pos_tbl, and 0 leaves the stored position unchanged. Cell
	/// coordinates times 60 go into scr_hensu[251] and [252], which world_map_show reads for
	/// pattern 103.
	/// </summary>
	private void set_map_pos(gameSystem.GameLib app, int worp_num)
		{
		if (worp_num == 0)
			{
			return;
			}
		app.scr_hensu[251] = (short)(map_pos_tbl[worp_num - 1][0] * 60);
		app.scr_hensu[252] = (short)(map_pos_tbl[worp_num - 1][1] * 60);
		}
	/// <summary>
	/// Sets the encounter step limit in scr_hensu[1092] and the step count in scr_hensu[1106].
	/// There are three cases: scr_hensu[299] is 0 and scr_flg[KEY_DIR_25] is not 1, scr_hensu[299]
	/// is 0 and scr_flg[KEY_DIR_25] is 1, or scr_hensu[299] is nonzero, in which case that row of
	/// encount_hosuu_tbl supplies the max and min.
	/// </summary>
	private void encounter_init(gameSystem.GameLib app)
		{
		int maxStep, minStep, randRange, step;
		int rate = 0;
		app.encounter_init_flg = 0;
		int bonus = 0;
		if (app.enco_chk_flg == 1)
			{
			app.enco_chk_flg = 0;
			}
		if (app.scr_hensu[299] == 0)
			{
			if (app.scr_flg[KEY_DIR_25] != 1)
				{
				maxStep = KEY_DIR_13 + ((KEY_DIR_13 * bonus) / 100);
				minStep = KEY_DIR_7 + ((KEY_DIR_7 * bonus) / 100);
				randRange = KEY_DIR_3;
				// When monster_lv_chk returns 0 for the enemy data of the player's cell, rate
				// becomes -100. That doubles max, min and range, since x * (100 + 100) / 100 = 2x.
				if (this.monster_lv_chk(app, app.map_emy_data[app.gchr_x[app.plyIdx] / app.map_cel_size][app.gchr_y[app.plyIdx] / app.map_cel_size]) == 0)
					{
					rate = -100;
					}
				if (rate != 9999)
					{
					if (rate > 0)
						{
						maxStep = (maxStep * (100 - rate)) / 100;
						minStep = (minStep * (100 - rate)) / 100;
						randRange = (randRange * (100 - rate)) / 100;
						}
					else if (rate < 0)
						{
						rate = (rate * -1);
						maxStep = (maxStep * (100 + rate)) / 100;
						minStep = (minStep * (100 + rate)) / 100;
						randRange = (randRange * (100 + rate)) / 100;
						}
					if (randRange == 0)
						{
						randRange = 1;
						}
					}
				// The limit is max + srnd % range. The count is srnd % (limit - min) + min, so the
				// limit must exceed min. For example, max 20, min 10, range 5 and a roll of 3 give
				// a limit of 23; a next roll of 17 gives 17 % 13 + 10 = 14.
				app.scr_hensu[1092] = (short)(maxStep + (this.srnd(app) % randRange));
				step = (this.srnd(app) % (app.scr_hensu[1092] - minStep)) + minStep;
				// Both values are counted in cel_move_cnt units per cell.
				app.scr_hensu[1106] = (short)(step * cel_move_cnt);
				app.scr_hensu[1092] *= cel_move_cnt;
				}
			else
				{
				maxStep = KEY_DIR_ANA_ALL + ((KEY_DIR_ANA_ALL * bonus) / 100);
				minStep = KEY_DIR_8 + ((KEY_DIR_8 * bonus) / 100);
				randRange = KEY_DIR_9;
				if (rate != 9999)
					{
					if (rate > 0)
						{
						maxStep = (maxStep * (100 - rate)) / 100;
						minStep = (minStep * (100 - rate)) / 100;
						randRange = (randRange * (100 - rate)) / 100;
						}
					else if (rate < 0)
						{
						rate *= -1;
						maxStep = (maxStep * (100 + rate)) / 100;
						minStep = (minStep * (100 + rate)) / 100;
						randRange = (randRange * (100 + rate)) / 100;
						}
					if (randRange == 0)
						{
						randRange = 1;
						}
					}
				app.scr_hensu[1092] = (short)(maxStep + (this.srnd(app) % randRange));
				step = (this.srnd(app) % (app.scr_hensu[1092] - minStep)) + minStep;
				app.scr_hensu[1106] = (short)(step * cel_move_cnt);
				app.scr_hensu[1092] *= cel_move_cnt;
				}
			}
		else
			{
			maxStep = encount_hosuu_tbl[(int)app.scr_hensu[299]][0] + ((encount_hosuu_tbl[(int)app.scr_hensu[299]][0] * bonus) / 100);
			minStep = encount_hosuu_tbl[(int)app.scr_hensu[299]][1] + ((encount_hosuu_tbl[(int)app.scr_hensu[299]][1] * bonus) / 100);
			randRange = KEY_DIR_7;
			if (this.monster_lv_chk(app, app.map_emy_data[app.gchr_x[app.plyIdx] / app.map_cel_size][app.gchr_y[app.plyIdx] / app.map_cel_size]) == 0)
				{
				rate = -100;
				}
			if (rate != 9999)
				{
				if (rate > 0)
					{
					maxStep = (maxStep * (100 - rate)) / 100;
					minStep = (minStep * (100 - rate)) / 100;
					randRange = (randRange * (100 - rate)) / 100;
					}
				else if (rate < 0)
					{
					rate *= -1;
					maxStep = (maxStep * (100 + rate)) / 100;
					minStep = (minStep * (100 + rate)) / 100;
					randRange = (randRange * (100 + rate)) / 100;
					}
				if (randRange == 0)
					{
					randRange = 1;
					}
				}
			app.scr_hensu[1092] = (short)(maxStep + (this.srnd(app) % randRange));
			step = (this.srnd(app) % (app.scr_hensu[1092] - minStep)) + minStep;
			app.scr_hensu[1106] = (short)(step * cel_move_cnt);
			app.scr_hensu[1092] *= cel_move_cnt;
			}
		// All three cases end here: both values are scaled by 4 and scr_hensu[310] is reset.
		app.scr_hensu[1106] *= 4;
		app.scr_hensu[1092] *= 4;
		app.scr_hensu[310] = 0;
		}
	}
