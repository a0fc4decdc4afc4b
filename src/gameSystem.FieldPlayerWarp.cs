/*
 * Runs the player's timed equipment effects, converts move directions into key bits and box sides,
 * and relocates characters after falls and warps, all through state held in the shared GameLib
 * object. Two frame timers, boots_time and spike_time, draw down a per-player counter at
 * scr_hensu[1456 + player], where player is read from scr_hensu[269 + slot]. worp_pos_para_set
 * finds the fall area under a character and either queues a script through makParDat or respawns
 * it through gctrl_chara_worp. gctrl_chara_worp places the character, resets scrolling, and stores
 * restart points in scr_hensu 1466/1468 with facings byte-packed into 1653. A boss-war item picked
 * up in ply_getItem_chk starts a timer that bos_war_item_ctrl counts down and
 * bos_war_item_ckpt_draw shows as a bar.
 */
using UnityEngine;
using System;

public partial class gameSystem{

	private int player_main_sub(GameLib app, int num)
	{
		int res = 0;
		return res;
	}

	/// <summary>
	/// Returns 1 when sys_save[9] is set, boots_chk passes, or the active boss-war item's column 2
	/// is positive. Because || short-circuits, boots_chk (which writes boots_time) only runs when
	/// sys_save[9] is 0.
	/// </summary>
	private int speed_max_chk(GameLib app)
	{
		int res = 0;
		if (app.sys_save[9] != 0 || boots_chk(app) || bos_war_item_spc_chk(app, 2) > 0)
		{
			res = 1;
		}
		return res;
	}

	/// <summary>
	/// Per-frame drain for the boots effect, active only while the counter at scr_hensu[1456 +
	/// player] is positive. A zero timer is reloaded to six times the equipment check result; a
	/// positive one counts down, and reaching 0 spends one counter point. Example: check returns 3,
	/// so the timer loads 18; after 18 more calls the counter drops by 1, and the next call reloads
	/// 18.
	/// </summary>
	private void boots_ctrl(GameLib app)
	{
		int work;
		int player = app.scr_hensu[269 + app.plyIdx];
		if (app.scr_hensu[1456 + player] > 0)
		{
			work = app.boots_time;
			if (work > 0)
			{
				// If the equipment check now returns 0, the timer is cleared so nothing is spent,
				// and later reloads give 0 * 6 = 0.
				if (soubi_status_chk(app, app.plyIdx, 0xF000) == 0)
				{
					work = 0;
				}
				else
				{
					work--;
					// While the boss-war item's column 2 is nonzero, the timer still runs out and
					// reloads, but the counter is not spent.
					if (work <= 0 && bos_war_item_spc_chk(app, 2) == 0)
					{
						app.scr_hensu[1456 + player]--;
						if (app.scr_hensu[1456 + player] < 0)
						{
							app.scr_hensu[1456 + player] = 0;
						}
					}
				}
			}
			else
			{
				work = soubi_status_chk(app, app.plyIdx, 0xF000);
				work *= 6;
			}
			app.boots_time = work;
		}
	}

	/// <summary>
	/// Same reload step as boots_ctrl without the countdown, so calling it also writes boots_time.
	/// The result is true only with a positive counter and either a running timer or chk_ply_spc
	/// flag 8. It is forced false while scr_msg_wait is 3 or Scr_lock_chk holds.
	/// </summary>
	private bool boots_chk(GameLib app)
	{
		bool res = false;
		int work;
		int player = app.scr_hensu[269 + app.plyIdx];
		if (app.scr_hensu[1456 + player] > 0)
		{
			work = app.boots_time;
			if (work > 0)
			{
				if (soubi_status_chk(app, app.plyIdx, 0xF000) == 0)
				{
					work = 0;
				}
			}
			else
			{
				work = soubi_status_chk(app, app.plyIdx, 0xF000);
				work *= 6;
			}
			app.boots_time = work;
			if ((work > 0) || (chk_ply_spc(app, app.plyIdx, 8) != 0))
			{
				res = true;
			}
		}
		if (res && (app.scr_msg_wait == 3 || Scr_lock_chk(app)))
		{
			res = false;
		}
		return res;
	}

	/// <summary>
	/// Pays for the spike effect up front. With spike_time at 0, the cost is five times the
	/// equipment check result; it is taken from the counter only if the counter covers it, and the
	/// cost becomes the new timer. Example: check 2 gives cost 10; a counter of 25 becomes 15, and
	/// the timer is 10, then 9 after the decrement in this same call. A counter of 8 pays nothing
	/// and leaves the timer 0.
	/// </summary>
	private bool spike_chk(GameLib app)
	{
		bool res = false;
		int work;

		// Only the low 16 bits of the player value are kept, read as a signed short.
		short scr_hensu = (short)(app.scr_hensu[269 + app.plyIdx] & 0xFFFF);
		int player = scr_hensu;
		if (app.spike_time == 0)
		{
			work = soubi_status_chk(app, app.plyIdx, 0xD000);
			if (work > 0)
			{
				work *= 5;
				if (app.scr_hensu[1456 + player] < work)
				{
					work = 0;
				}
				app.scr_hensu[1456 + player] -= (short)work;
				if (app.scr_hensu[1456 + player] < 0)
				{
					app.scr_hensu[1456 + player] = 0;
				}
			}
			app.spike_time = work;
		}
		else
		{
			// A timer that was already running counts as active even if the code below clears it
			// this call.
			res = true;
		}
		work = app.spike_time;
		if (work > 0)
		{
			if (soubi_status_chk(app, app.plyIdx, 0xD000) == 0)
			{
				work = 0;
				app.spike_time = work;
			}
			else
			{
				work--;
				app.spike_time = work;
			}
		}
		// chk_ply_spc flag 6 grants the effect without any timer or cost.
		if (work > 0 || chk_ply_spc(app, app.plyIdx, 6) != 0)
		{
			res = true;
		}
		return res;
	}

	/// <summary>
	/// Re-sends a held direction as timed special keys. It does nothing while worpWalkOld is
	/// positive, which gctrl_chara_worp sets after a warp.
	/// </summary>
	private void srip_spc_key_set(GameLib app)
	{
		app.not_srip_cnt = 0;
		if (app.worpWalkOld > 0)
		{
			return;
		}
		long huka2joy = 0;
		// Maps facings 0-3 to single key bits, and 4-7 to pairs of them: 4 = 0x40|0x01, 5 =
		// 0x80|0x01, 6 = 0x80|0x08, 7 = 0x40|0x08. This matches move_muki_get2's numbering. 0x7F
		// and any other value leave 0.
		switch (app.gchr_move_muki[app.plyIdx])
		{
		case 0x7F:
			break;
		case 0:
			huka2joy = 0x40;
			break;
		case 1:
			huka2joy = 1;
			break;
		case 2:
			huka2joy = 0x80;
			break;
		case 3:
			huka2joy = 8;
			break;
		case 4:
			huka2joy = 0x41;
			break;
		case 5:
			huka2joy = 0x81;
			break;
		case 6:
			huka2joy = 0x88;
			break;
		case 7:
			huka2joy = 0x48;
			break;
		}
		// if joy_memo has a value
		if (app.joy_memo != -1)
		{
			// If joy_memo and 0xC9 isn't 0
			if ((app.joy_memo & 0xC9) != 0)
			{
				// 0xC9 is exactly the union 0x80|0x40|0x08|0x01 of the four direction bits. The
				// hold length is 0x78 / (60 / cel_move_cnt); for example, cel_move_cnt 6 gives 120
				// / 10 = 12.
				spc_key_set(app, app.joy_memo & 0xC9, 0x78 / (60 / cel_move_cnt), 1);
				app.joySripKey = 0;
			}
			else if (huka2joy != 0)
			{
				if ((((app.joy_chk & 0xC9) != 0) || ((app.joySripKey & 0xC9) != 0)))
				{
					if ((app.joy_chk & 0xC9) != 0)
					{
						spc_key_set(app, app.joy_chk & 0xC9, 0x78 / (60 / cel_move_cnt), 1);
						app.joy = app.joy_chk;
						app.joySripKey = 0;
					}
					else
					{
						// Reached only when joy_chk has no direction bits but joySripKey does. The
						// current facing is then replayed and overwrites app.joy.
						spc_key_set(app, huka2joy & 0xC9, 0x78 / (60 / cel_move_cnt), 1);
						app.joy = huka2joy;
						app.joySripKey = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Snaps a character onto a grid of spd units, with spd capped at 60 / cel_move_cnt. Example:
	/// spd 10 and x 127 give a remainder of 7, so x becomes 120. C# % keeps the sign, so x -7 gives
	/// remainder -7 and lands on 0. The remainder is taken from gchr_x but subtracted from
	/// gchr_object_x, and that result is written to both. The 16.16 fixed-point copy is rebuilt
	/// with ×65536.
	/// </summary>
	private void ply_pos_correct(GameLib app, int num, int spd)
	{
		if (spd > 60 / cel_move_cnt)
		{
			spd = 60 / cel_move_cnt;
		}
		int xCorrect = app.gchr_x[num] % spd;
		int yCorrect = app.gchr_y[num] % spd;
		if (xCorrect != 0)
		{
			app.gchr_x[num] = app.gchr_object_x[num] -= (short)xCorrect;
			app.ply_fmov_x[num] = app.gchr_x[num] * 65536;
		}
		if (yCorrect != 0)
		{
			app.gchr_y[num] = app.gchr_object_y[num] -= (short)yCorrect;
			app.ply_fmov_y[num] = app.gchr_y[num] * 65536;
		}

	}

	/// <summary>
	/// Says from which side chkNum's box is seen from num, using move_muki_get's codes: 1 when
	/// chkNum lies above, 3 below, 2 left, 0 right. A vertical side is tested only when num's x
	/// span covers chkNum's centre x, and a horizontal side only when its y span covers the centre
	/// y. Overlap or a diagonal offset gives -1. Example: num at x 100 with width 32 spans 100..131
	/// and covers centre 118 of a box at 110 with width 16.
	/// </summary>
	private sbyte line_hit_chk(GameLib app, int num, int chkNum)
	{
		sbyte res = -1;
		int charSizeX = app.gchr_atr_size_x[num] + -1;
		int charSizeY = app.gchr_atr_size_y[num] + -1;
		int x12 = app.gchr_object_x[chkNum] + (int)(app.gchr_atr_size_x[chkNum] / 2);
		int y12 = app.gchr_object_y[chkNum] + (int)(app.gchr_atr_size_y[chkNum] / 2);
		if ((app.gchr_x[num] <= x12) && (app.gchr_x[num] + charSizeX >= x12))
		{
			if (app.gchr_y[num] >= (app.gchr_object_y[chkNum] + (app.gchr_atr_size_y[chkNum] - 1)))
			{
				return 1;
			}
			if (app.gchr_y[num] + charSizeY <= app.gchr_object_y[chkNum])
			{
				return 3;
			}
		}
		else if ((app.gchr_y[num] <= y12) && (app.gchr_y[num] + charSizeY >= y12))
		{
			if (app.gchr_x[num] >= (app.gchr_object_x[chkNum] + (app.gchr_atr_size_x[chkNum] - 1)))
			{
				return 2;
			}
			if ((app.gchr_x[num] + charSizeX) <= app.gchr_object_x[chkNum])
			{
				return 0;
			}
		}
		return res;
	}

	/// <summary>
	/// Picks the dominant axis of dst minus src. Code 3 means dst has the larger y, 1 smaller y, 2
	/// smaller x, and 0 otherwise. Ties and identical points fall to the horizontal codes:
	/// (0,0)→(5,5) gives 0. Differences are cast to short, so gaps beyond the short range wrap.
	/// </summary>
	private sbyte move_muki_get(GameLib app, short srcX, short srcY, short dstX, short dstY)
	{
		short x = (short)(dstX - srcX);
		short y = (short)(dstY - srcY);
		if (x < 0)
		{
			x *= -1;
		}
		if (y < 0)
		{
			y *= -1;
		}
		sbyte res;
		if (x < y)
		{
			if (dstY > srcY)
			{
				res = 3;
			}
			else
			{
				res = 1;
			}
		}
		else if (dstX < srcX)
		{
			res = 2;
		}
		else
		{
			res = 0;
		}
		return res;
	}

	private sbyte move_muki_get2(GameLib app, short srcX, short srcY, short dstX, short dstY)
	{
		short x = (short)(dstX - srcX);
		short y = (short)(dstY - srcY);
		if (x < 0)
		{
			x *= -1;
		}
		if (y < 0)
		{
			y *= -1;
		}
		sbyte res;
		// Any offset on both axes is diagonal, however lopsided. (0,0)→(1,100) gives 7, and
		// (0,0)→(-1,-1) gives 5. Only straight offsets reach the 0-3 codes.
		if (x != 0 && y != 0)
		{
			if (dstY > srcY)
			{
				if (dstX < srcX)
				{
					res = 6;
				}
				else
				{
					res = 7;
				}
			}
			else if (dstX < srcX)
			{
				res = 5;
			}
			else
			{
				res = 4;
			}
		}
		else if (x < y)
		{
			if (dstY > srcY)
			{
				res = 3;
			}
			else
			{
				res = 1;
			}
		}
		else if (dstX < srcX)
		{
			res = 2;
		}
		else
		{
			res = 0;
		}
		return res;
	}

	/// <summary>
	/// Handles a character that fell. The fall-area table row under it decides between queuing a
	/// script with parameters and respawning it at a stored restart point. Player slots 0 and 1
	/// with a negative scr_hensu[269 + num] are ignored.
	/// </summary>
	private void worp_pos_para_set(GameLib app, int num)
	{
		int work = 0;
			if (num < 2)
			{
				if (app.scr_hensu[269 + num] < 0)
				{
					return;
				}
			}
			if (num == app.old_ply_act_num)
			{
				app.old_ply_act_num = -1;
			}
			// The division by 60 is integer division before Convert, so Floor does nothing and
			// negative positions round toward zero: -30 gives 0.
			int chipX = (int)Math.Floor(Convert.ToDecimal(app.gchr_x[num] / 60));
			int chipY = (int)Math.Floor(Convert.ToDecimal(app.gchr_y[num] / 60));
			// Map id is the low 6 bits of scr_hensu[299] shifted left 2, ORed with scr_hensu[300].
			// For example, 5 and 2 give 22.
			int currentMap = (app.scr_hensu[299] & 0x3f) << 2 | app.scr_hensu[300];
			int fallAreaCounter;

			// Counts fall_area_tbl rows up to the row whose first column is -1.
			for (fallAreaCounter = 0; fall_area_tbl[fallAreaCounter][0] != -1; fallAreaCounter++)
			{
			}

			int tblFall;
			// A row matches on map id (column 4), an inclusive chip rectangle (columns 0-3) and a
			// zero column 5. With no match, tblFall ends at the sentinel index, so fall_worp_tbl's
			// row at that index decides the result.
			for (tblFall = 0; tblFall < fallAreaCounter; tblFall++)
			{
				if (
					currentMap == fall_area_tbl[tblFall][4] &&
					chipX >= fall_area_tbl[tblFall][0] &&
					chipY >= fall_area_tbl[tblFall][1] &&
					chipX <= fall_area_tbl[tblFall][2] &&
					chipY <= fall_area_tbl[tblFall][3] &&
					fall_area_tbl[tblFall][5] == 0
				)
				{
					break;
				}
			}

			app.makParCnt = fall_worp_tbl[tblFall][0];
			// scr_hensu[1437] is consumed once here. It clears bit 0x02 of scr_hensu[1434] unless
			// bit 0x40 is set, and later sets mst_lok_fall for type 0 characters.
			if (app.scr_hensu[1437] != 0)
			{
				app.scr_hensu[1437] = 0;
				if ((app.scr_hensu[1434] & 0xFFFF & 0x40) == 0)
				{
					app.scr_hensu[1434] &= -3;
				}
				work = 1;
			}
			if (app.makParCnt > 0)
			{
				for (int index = 0; index < 3; index++)
				{
					app.makParDat[index] = fall_worp_tbl[tblFall][index + 1];
				}
				// Column 4 packs two values: the low 2 bits are muki and bits 2-7 are seki.
				// Example: 0x2D gives muki 1 and seki 11. The count is then fixed at 5.
				if (app.makParCnt > 3)
				{
					int spc = fall_worp_tbl[tblFall][4];
					int muki = spc & 0x03;
					int seki = (spc & 0xFF) >> 2 & 0x3F;
					app.makParDat[3] = seki;
					app.makParDat[4] = muki;
					app.makParCnt = 5;
				}
				if (app.gchr_char_type[num] == 0)
				{
					if ((app.scr_hensu[1434] & 0xFF & 0x08) != 0)
					{
						app.gchr_flg[app.ply_act_num] |= 0x10;
						lift_chr_flg_set(app, app.old_ply_act_num);
						app.old_ply_act_num = -1;
					}
					// A type 0 character queues script code 0x2E with the falling slot in
					// scr_hensu[11]. Other types are only flagged 0x10 and passed to
					// lift_chr_flg_set.
					app.scr_hensu[11] = (short)num;
					app.scr_hensu[3] = 0x2E;
					app.scr_hensu[0] = 1;
					if (work != 0)
					{
						app.mst_lok_fall = 1;
					}
				}
				else
				{
					app.gchr_flg[num] |= 0x10;
					lift_chr_flg_set(app, num);
				}
			}
			else
			{
				// Respawn path. Type 0 characters return to their saved restart point and lose 5%
				// of scr_hensu[1454 + player], with integer truncation, so 130 costs 6. HP is
				// floored at 1, so a fall never kills.
				app.ply_ent_flg = 0;
				chipX = app.gchr_make_x[num];
				chipY = app.gchr_make_y[num];
				if (app.gchr_char_type[num] == 0)
				{
					app.ply_ent_flg = 3;
					chipX = app.scr_hensu[1466 + num];
					chipY = app.scr_hensu[1468 + num];
					int damageDealt = 0;
					int player = app.scr_hensu[269 + num];
					if (player >= 0 && player < 2)
					{
						damageDealt = app.scr_hensu[1454 + player] * 5 / 100;
					}
					app.gchr_hp[num] -= (short)damageDealt;
					if (app.gchr_hp[num] <= 0)
					{
						app.gchr_hp[num] = 1;
					}
					// With bit 0x80 of scr_hensu[1434] set, the partner slot (num + 1) & 1 pays
					// the same 5% of its own value.
					if ((app.scr_hensu[1434] & 0xFF & 0x80) != 0)
					{
						int otherPlayerNum = num + 1 & 1;
						player = app.scr_hensu[269 + otherPlayerNum];
						if (player >= 0 && player < 2)
						{
							damageDealt = app.scr_hensu[1454 + player] * 5 / 100;
							app.gchr_hp[otherPlayerNum] -= (short)damageDealt;
							if (app.gchr_hp[otherPlayerNum] <= 0)
							{
								app.gchr_hp[otherPlayerNum] = 1;
							}
						}
					}
					app.cptDrw |= 2;
					if (num == app.plyIdx)
					{
						app.worpPosX = chipX;
						app.worpPosY = chipY;
						app.worpMuki = app.gchr_muki[num];
						app.worpMap = app.scr_hensu[1464 + app.plyIdx];
						app.scr_hensu[6] = 6;
						app.local_map_jmp = -1;
						
					}
					else
					{
						gctrl_chara_worp(app, num, (short)chipX, (short)chipY, (short)app.gchr_muki[num]);
					}
				}
				else
				{
					gctrl_chara_worp(app, num, (short)chipX, (short)chipY, (short)app.gchr_muki[num]);
				}
				sp_chr_hensu_set(app, num);
			}
	}
/// <summary>
/// Places character num at (chipx, chipy) facing muki and resets the scroll and state tied to the
/// old spot. For slots 0 and 1, it may save or restore restart points in scr_hensu 1466/1468 (x/y
/// per slot) and 1653 (slot 0 facing in the low byte, slot 1 in the high byte). ply_ent_flg selects
/// the entry mode and is reset to 0 before returning.
/// </summary>
private void gctrl_chara_worp(GameLib app, int num, short chipx, short chipy, short muki)
	{
		// Masked to one byte because facings are stored byte-packed in scr_hensu[1653].
		muki &= 0xFF;
		if (num == app.plyIdx)
		{
			app.ms_lock_cnt = 0;
			fukidasi_ctrl(app, -1);
		}
		if (num < 2)
		{
			app.ply_dam[num] = 0;
			app.old_speed = -1;
			if (num == app.plyIdx)
			{
				app.first_suberi_flg = 0;
			}
			app.chr_ptn_lock_wait[num] = 0;
		}
		// -33 is ~0x20, so only that bit of scr_hensu[1434] is cleared.
		app.scr_hensu[1434] &= -33;
		app.next_sroll_init = 2;
		// -9999 places the scroll far from any map position, and next_sroll_init 2 requests a
		// fresh scroll setup.
		app.scr_x = app.scr_y = -9999;
		app.add_scr_x = app.add_scr_y = 0;
		if (num == app.plyIdx)
		{
			spc_key_init(app);
		}
		app.gchr_x[num] = app.gchr_object_x[num] = chipx;
		app.gchr_y[num] = app.gchr_object_y[num] = chipy;
		if (num < 2)
		{
			app.ply_fmov_x[num] = app.gchr_x[num] * 65536;
			app.ply_fmov_y[num] = app.gchr_y[num] * 65536;
			// With bit 0x800 clear and entry mode 2 or more, the target becomes this slot's
			// restart point. Example: 1653 = 0x0302 with slot 1 and muki 1 becomes 0x0102.
			if ((app.scr_hensu[1434] & 0x800) == 0)
			{
				if (app.ply_ent_flg >= 2)
				{
					app.scr_hensu[1466 + num] = chipx;
					app.scr_hensu[1468 + num] = chipy;
					if (num == 0)
					{
						app.scr_hensu[1653] = (short)((app.scr_hensu[1653] & 0xFF00) | (muki & 0xFF));
					}
					else
					{
						app.scr_hensu[1653] = (short)((app.scr_hensu[1653] & 0xFF) | ((muki & 0xFF) << 8));
					}
					// For the controlled slot with bit 0x02 clear, the partner's restart point is
					// also written. It uses worpPosXSub/worpMukiSub when they are set, and those
					// overrides are consumed back to -1. num is flipped to the partner here and
					// flipped back at the end of this block.
					if (app.plyIdx == num && (app.scr_hensu[1434] & 2) == 0)
					{
						short idx12 = muki;
						short idx13 = chipx;
						short idx14 = chipy;
						if (app.worpMukiSub != -1)
						{
							idx12 = (short)app.worpMukiSub;
							app.worpMukiSub = -1;
						}
						if (app.worpPosXSub != -1)
						{
							idx13 = (short)app.worpPosXSub;
							idx14 = (short)app.worpPosYSub;
							app.worpPosXSub = app.worpPosYSub = -1;
						}
						num = num + 1 & 1;
						app.scr_hensu[1466 + num] = idx13;
						app.scr_hensu[1468 + num] = idx14;
						if (num == 0)
						{
							app.scr_hensu[1653] =(short) ((app.scr_hensu[1653] & 0xFF00) | (idx12 & 0xFF));
						}
						else
						{
							app.scr_hensu[1653] = (short)((app.scr_hensu[1653] & 0xFF) | ((idx12 & 0xFF) << 8));
						}
						app.gchr_muki[num] = app.gchr_move_muki[num] = (sbyte)idx12;
						num = num + 1 & 1;
					}
				}
			}
			else if (num != app.ply_sub_num || (app.scr_hensu[1434] & 2) == 0)
			{
				// With bit 0x800 set, unless num is ply_sub_num while bit 0x02 is set, the passed
				// position and facing are discarded for the stored restart point.
				chipx =app.gchr_x[num] = app.gchr_object_x[num] = app.scr_hensu[1466 + num];
				chipy = app.gchr_y[num] = app.gchr_object_y[num] = app.scr_hensu[1468 + num];
				if (num == 0)
				{
					muki =(short)( app.scr_hensu[1653] & 0xFF);
				}
				else
				{
					muki = (short)((app.scr_hensu[1653] >> 8) & 0xFF);
				}
			}
		}
		if (app.ply_ent_flg > 0)
		{
			// 2176 is 0x880. Entry modes 1 and 2 start the 4-step worpWalk only when both of those
			// bits are clear; mode 3, from worp_pos_para_set, does not.
			if (num == app.plyIdx && app.ply_ent_flg <= 2 && (app.scr_hensu[1434] & 2176) == 0)
			{
				sbyte idx22 = 4;
				app.worpWalk = idx22;
				app.worpWalkOld = idx22;
			}
			// Mode 1 saves the restart points here instead of in the branch above, then calls
			// ply_buf_chg at the new spot.
			if (app.ply_ent_flg < 2 && num == app.plyIdx)
			{
				if ((app.scr_hensu[1434] & 0x800) == 0)
				{
					app.scr_hensu[1466 + num] = chipx;
					app.scr_hensu[1468 + num] = chipy;
					if (num == 0)
					{
						app.scr_hensu[1653] = (short)((app.scr_hensu[1653] & 0xFF00) | (muki & 0xFF));
					}
					else
					{
						app.scr_hensu[1653] = (short)((app.scr_hensu[1653] & 0xFF) | ((muki & 0xFF) << 8));
					}
					if ((app.scr_hensu[1434] & 2) == 0)
					{
						short idx23 = muki;
						short idx24 = chipx;
						short idx25 = chipy;
						if (app.worpMukiSub != -1)
						{
							idx23 = (short)app.worpMukiSub;
							app.worpMukiSub = -1;
						}
						if (app.worpPosXSub != -1)
						{
							idx24 = (short)app.worpPosXSub;
							idx25 = (short)app.worpPosYSub;
							app.worpPosXSub = app.worpPosYSub = -1;
						}
						num = num + 1 & 1;
						app.scr_hensu[1466 + num] = idx24;
						app.scr_hensu[1468 + num] = idx25;
						if (num == 0)
						{
							app.scr_hensu[1653] = (short)((app.scr_hensu[1653] & 0xFF00) | (idx23 & 0xFF));
						}
						else
						{
							app.scr_hensu[1653] = (short)((app.scr_hensu[1653] & 0xFF) | ((idx23 & 0xFF) << 8));
						}
						app.gchr_muki[num] = app.gchr_move_muki[num] = (sbyte)idx23;
						num = num + 1 & 1;
					}
				}
				ply_buf_chg(app, chipx, chipy, 0);
			}
			app.ply_ent_flg = 0;
		}
		app.gchr_muki[num] = app.gchr_move_muki[num] = (sbyte)muki;
		chr_height_set(app, num);
		// Runs only for the character held in scr_hensu[1435]. If scr_hensu[290] is set, the view
		// switches to the partner first and then back, so it always ends on num.
		if (num == app.scr_hensu[1435])
		{
			if (app.scr_hensu[290] != 0)
			{
				app.scr_now_x = app.gchr_x[num + 1 & 1];
				app.scr_now_y = app.gchr_y[num + 1 & 1];
				gctrl_char_view_change(app, num + 1 & 1);
			}
			app.scr_now_x = app.gchr_x[num];
			app.scr_now_y = app.gchr_y[num];
			gctrl_char_view_change(app, num);
			app.player_walk_end_flg = app.player_walk_end_flg_bk;
			app.player_walk_end_flg_bk = 0;
			app.map_rewrite_flg = 1;
			app.view_char = -1;
			app.scr_flg[13] = 0;
			app.flo_ply_sub_flg = 0;
			app.ply_slw_cnt[0] = app.ply_slw_cnt[1] = 0;
			if (app.mag_atk_cnt > 0)
			{
				app.mag_atk_cnt = 0;
			}
			app.cptDrw |= 2;
			if (app.ply_efe_num == 5)
			{
				sbyte idx27 = 0;
				app.worpWalk = idx27;
				app.worpWalkOld = idx27;
			}
			if (app.scr_flg[17] != 0)
			{
				app.scr_flg[17] = 0;
			}
			// Type 1 characters with flag bit 1 go back to their make position, unless
			// scr_flg[KEY_DIR_3] is set.
			for (int index = app.eveChrCnt -1; index >= 0; index--)
			{
				if (app.gchr_char_type[index] == 1 && app.scr_flg[KEY_DIR_3] == 0)
				{
					if ((app.gchr_flg[index] & 0xFF & 1) != 0)
					{
						app.gchr_x[index] = app.gchr_object_x[index] = app.gchr_make_x[index];
						app.gchr_y[index] = app.gchr_object_y[index] = app.gchr_make_y[index];
						chr_height_set(app, index);
					}
				}
			}
			for (int idx28 = 0; idx28 < 1; idx28++)
			{
				app.tama_flg[idx28] = 0;
			}
		}
		// -524289 is ~0x80000. A pending old_ply_act_num is restored into ply_act_num, with bit
		// 0x08 marking it in scr_hensu[1434].
		if (num == 0)
		{
			if (app.scr_hensu[1435] == 0)
			{
				app.ply_efe_num = app.ply_efe_cnt = -1;
				app.gchr_flg[num] &= -524289;
			}
			if (app.old_ply_act_num != -1)
			{
				app.scr_hensu[1434] |= 8;
				app.ply_act_num = app.old_ply_act_num;
				app.old_ply_act_num = -1;
			}
			if ((app.scr_hensu[1434] & 12) != 0)
			{
				// The attached character takes chipx and a y that puts its bottom row 8 below slot
				// 0's y. Example: y 300 and height 32 give 277. -1037 is ~0x40C, which clears bits
				// 0x4, 0x8 and 0x400 when nothing is attached.
				if (app.ply_act_num > 0)
				{
					chipy = (short)(app.gchr_y[num] + 8 - (app.gchr_atr_size_y[app.ply_act_num] - 1));
					app.gchr_x[app.ply_act_num] = app.gchr_object_x[app.ply_act_num] = chipx;
					app.gchr_y[app.ply_act_num] = app.gchr_object_y[app.ply_act_num] = chipy;
					if (app.ply_act_num != 1)
					{
						muki = 3;
					}
					app.gchr_muki[app.ply_act_num] = app.gchr_move_muki[app.ply_act_num] = (sbyte)muki;
					if (app.ply_act_num < 2)
					{
						app.ply_fmov_x[app.ply_act_num] = app.gchr_x[app.ply_act_num] * 65536;
						app.ply_fmov_y[app.ply_act_num] = app.gchr_y[app.ply_act_num] * 65536;
						app.ply_fmov_muki[app.ply_act_num] = app.gchr_muki[app.ply_act_num];
					}
				}
				else if (app.old_ply_act_num == -1)
				{
					app.scr_hensu[1434] &= -1037;
				}
				else
				{
					app.scr_hensu[1434 & 0xFFFF] |= 8;
					app.ply_act_num = app.old_ply_act_num;
					app.old_ply_act_num = -1;
				}
			}
		}
		// Undoes a fall animation: zoom returns to 100 and the fall event fields to -1.
		if (app.draw_fall_line != 0)
		{
			app.draw_fall_line = 0;
			app.draw_chr_zoom = 100;
			short idx31 = -1;
			short idx33 = -1;
			app.chr_eve_fal_siz = idx31;
			app.chr_eve_num_sub = idx33;
			app.chr_eve_num = idx31;
			if (num < 2)
			{
				app.draw_fall_line_fall[num] = 0;
				app.draw_chr_zoom_fall[num] = 100;
			}
		}
		app.now_chr_worp_flg = 1;
		if (num == app.plyIdx)
		{
			map_top_obj_chk(app);
		}
	}
	/// <summary>
	/// Scans from the highest index down and returns the first other character that is on screen,
	/// alive, and has flag 0x20 clear, within num's width minus 16 of (x, y). Example: width 48
	/// gives a threshold under 32. Returns -1 when none qualifies.
	/// </summary>
	private int chr_touch_chk(GameLib app, int num, short x, short y)
	{
		for (int index = app.eveChrCnt - 1; index >= 0; index--)
		{
			if (index == num)
			{
				continue;
			}
			if (chk_scr_area(app, index, (int)app.gchr_x[index], (int)app.gchr_y[index], 0, 0) &&
				gchr_chk_life(app, index) &&
				(app.gchr_flg[index] & 0x20) == 0)
			{
				int distance = sub_dis_get_light(app, x, y, app.gchr_x[index], app.gchr_y[index]);
				if (distance < (app.gchr_atr_size_x[num] - 16))
				{
					return index;
				}
			}
		}
		return -1;
	}
	/// <summary>
	/// Ends the move route num follows, if any. It jumps the route index to its count and syncs the
	/// target and fixed-point positions to the current position.
	/// </summary>
	private void move_lop_end_set(GameLib app, int num)
	{
		int chr = move_chr_chk(app, num);
		if (chr >= 0)
		{
			app.move_pos_idx[chr] = app.move_pos_cnt[chr];
			app.gchr_object_x[num] = app.gchr_x[num];
			app.gchr_object_y[num] = app.gchr_y[num];
			app.move_lop_flg[chr] = 0;
			app.move_lop_chr = -1;
			if (num < 2)
			{
				app.ply_fmov_x[num] = app.gchr_x[num] * 65536;
				app.ply_fmov_y[num] = app.gchr_y[num] * 65536;
			}
		}
	}
	private bool gctrl_Scr_event_go_chk(GameLib app, short ev_num)
	{
		return gctrl_Scr_event_go_chk_sub(app, ev_num, 0);
	}
	/// <summary>
	/// scr_move_flg is set to 4 on every call, even when it returns false. scr_flg[KEY_DIR_24] is
	/// set when an event starts and blocks further starts. Mode 0 starts the event; other modes
	/// only report whether one would start. The label lookup writes scr_hensu[2], [10] and the
	/// player's position in 1448/1450 in every mode.
	/// </summary>
	private bool gctrl_Scr_event_go_chk_sub(GameLib app, short ev_num, sbyte mode)
	{
		bool flg = false;
		app.scr_move_flg = 4;
		if ((app.gchr_flg[(int)ev_num] & 0x20000000) == 0 &&
			app.scr_flg[KEY_DIR_24] == 0 &&
			app.scr_hensu[3] == 0 &&
			app.gchr_char_type[(int)ev_num] != 1)
		{
			app.scr_hensu[2] = app.scr_hensu[KEY_DIR_3];
			app.scr_hensu[10] = ev_num;
			app.scr_hensu[1448 + (app.plyIdx & 0xFF)] = app.gchr_object_x[app.plyIdx];
			app.scr_hensu[1450 + (app.plyIdx & 0xFF)] = app.gchr_object_y[app.plyIdx];
			int labelLine = scr_action_chk_sub(app, app.scr_label[(int)app.scr_hensu[KEY_DIR_3]], tbl_make_base[1], tbl_make_makFlg[1], mode);
			int byteCode;
			if (labelLine >= 0)
			{
				byteCode = get_byte_code(app, labelLine + 1);
				// Byte code 0 means no action. Code 22 also needs eve_msg_go_chk, and code 4 drops
				// queued fall parameters unless set_par_flg is set.
				if (byteCode != 0)
				{
					int isFound = 1;
					if (byteCode == 22)
					{
						if (!eve_msg_go_chk(app))
						{
							isFound = 0;
						}
					}
					if (isFound == 1)
					{
						if (byteCode == 4 && app.set_par_flg == 0)
						{
							app.makParCnt = 0;
						}
						if (mode == 0)
						{
							app.movKey = 0;
							app.eve_chr_num = ev_num;
							app.scr_hensu[3] = (short)byteCode;
							app.scr_hensu[0] = 2;
							app.scr_flg[KEY_DIR_24] = 1;
							app.scr_hensu[1438] =(short)(app.plyIdx & 0xFF);
							scr_eve_move_suikomi_init(app);
							app.scr_msg_next_cnt = 0;
						}
						flg = true;
					}
				}
			}
		}
		return flg;
	}
	/// <summary>
	/// Collects item when the point offset by KEY_DIR_0 lies inside the player's box, edges
	/// inclusive. Bit 0x4000 marks a boss-war item whose low 12 bits index bos_war_item_stat_tbl.
	/// Other items either clear selUse, when item_dat_tbl bit 16 is set, or go through item_chk and
	/// queue script 59. Every pickup plays sound 11 and clears itemDspCnt[num].
	/// </summary>
	private void ply_getItem_chk(GameLib app, int num, int x, int y, int item)
	{
		x += KEY_DIR_0;
		y += KEY_DIR_0;
		if (x >= app.gchr_x[app.plyIdx] &&
			x <= app.gchr_x[app.plyIdx] + app.gchr_atr_size_x[app.plyIdx] &&
			y >= app.gchr_y[app.plyIdx] &&
			y <= app.gchr_y[app.plyIdx] + app.gchr_atr_size_y[app.plyIdx])
		{
			if ((item & 0x4000) != 0)
			{
				item &= 0xFFF;
				bos_war_item_get(app, item);
				snd_req_sub(app, 11, 1);
				app.itemDspCnt[num] = 0;
				return;
			}
			int idx4 = item_dat_tbl[item][0];
			if ((idx4 & 16) != 0)
			{
				idx4 = item_dat_tbl[item][2];
				app.selUse = 0;
			}
			else
			{
				item_chk(app, item, 1);
				app.scr_hensu[3] = 59;
				app.scr_hensu[0] = 1;
			}
			snd_req_sub(app, 11, 1);
			app.itemDspCnt[num] = 0;
		}
	}
	private void bos_war_item_init(GameLib app)
	{
		// -1 means no active item, which bos_war_item_spc_chk reads as 0 for every column.
		app.bosWarItemGetNum = -1;
		app.bosWarItemGetTim = 0;
		app.bosWarItemGetTimMax = 0;
	}
	/// <summary>
	/// Column 9 is the effect duration; 0 or less clears any active item. Column 7 restores HP by a
	/// percent of scr_hensu[1454 + player], capped at that maximum. Example: max 200 at 25% is 50,
	/// so HP 180 gains only 20. The new HP is mirrored into scr_hensu[1452 + player].
	/// </summary>
	private void bos_war_item_get(GameLib app, int item)
	{
		int completeValue = bos_war_item_stat_tbl[item][9];
		if (completeValue > 0)
		{
			app.bosWarItemGetNum =(short) item;
			app.bosWarItemGetTim = app.bosWarItemGetTimMax = (short)completeValue;
		}
		else
		{
			bos_war_item_init(app);
		}
		int damageDealt = bos_war_item_stat_tbl[item][7];
		if (damageDealt != 0)
		{
			if (damageDealt > 0)
			{
				int ply;
				int seki;
				int work1;
				int work2;
				int work4;
				int flg2 = 0;
				work4 = damageDealt;
				ply = app.plyIdx;
				int player = app.scr_hensu[269 + ply];
				if (player >= 0 && player < 2 && app.gchr_hp[ply] < (app.scr_hensu[1454 + player] & 0xFFFF))
				{
					seki = app.scr_hensu[1454 + player];
					damageDealt = app.scr_hensu[1454 + player];
					if (app.gchr_hp[ply] < seki)
					{
						damageDealt = damageDealt * work4 / 100;
						work1 = app.gchr_hp[ply];
						work2 = work1 + damageDealt;
						if (work2 > seki)
						{
							damageDealt = seki - work1;
						}
						work1 += damageDealt;
						app.gchr_hp[ply] = (short)work1;
						app.scr_hensu[1452 + player] = app.gchr_hp[ply];
						flg2 = 1;
					}
				}
				if (flg2 != 0)
				{
					snd_req_sub(app, 16, 1);
				}
			}
		}
		// A positive column 8 refills the 1456 counter by a percent of scr_hensu[1458 + player],
		// capped there. A negative one drains it by that percent, with a floor of 0: -30 with 1458
		// at 50 removes 15. Sound 16 plays only when a value changed.
		damageDealt = bos_war_item_stat_tbl[item][8];
		if (damageDealt != 0)
		{
			if (damageDealt > 0)
			{
				int ply;
				int seki;
				int work1;
				int work2;
				int work4;
				int flg2 = 0;
				work4 = damageDealt;
				ply = app.plyIdx;
				int player = app.scr_hensu[269 + ply];
				if (player >= 0 && player < 2)
				{
					seki = app.scr_hensu[1458 + player];
					damageDealt = app.scr_hensu[1458 + player];
					if (app.scr_hensu[1456 + player] < seki)
					{
						damageDealt = damageDealt * work4 / 100;
						work1 = app.scr_hensu[1456 + player];
						work2 = work1 + damageDealt;
						if (work2 > seki)
						{
							damageDealt = seki - work1;
						}
						work1 += damageDealt;
						app.scr_hensu[1456 + player] =(short) work1;
						flg2 = 1;
					}
				}
				if (flg2 != 0)
				{
					snd_req_sub(app, 16, 1);
				}
			}
			else
			{
				int flg2 = 0;
				int mulMinus;
				mulMinus = damageDealt * -1;
				int ply;
				ply = app.plyIdx;
				int player = app.scr_hensu[269 + ply];
				if (player >= 0 && player < 2 && app.scr_hensu[1456 + player] > 0)
				{
					damageDealt = app.scr_hensu[1458 + player];
					damageDealt = damageDealt * mulMinus / 100;
					int work1 = app.scr_hensu[1456 + player];
					work1 -= damageDealt;
					if (work1 < 0)
					{
						work1 = 0;
					}
					app.scr_hensu[1456 + player] = (short)work1;
					flg2 = 1;
				}
				if (flg2 != 0)
				{
					snd_req_sub(app, 16, 1);
				}
			}
		}
	}
	/// <summary>
	/// The timer counts as active only outside message wait 3 and script locks, so countdown and
	/// drawing pause there.
	/// </summary>
	private int bos_war_item_ctrl_now(GameLib app)
	{
		int res = 0;
		if (app.bosWarItemGetTim > 0 && app.scr_msg_wait != 3 && !Scr_lock_chk(app))
		{
			res = 1;
		}
		return res;
	}
	private void bos_war_item_ctrl(GameLib app)
	{
		if (bos_war_item_ctrl_now(app) != 0)
		{
			app.bosWarItemGetTim--;
			if (app.bosWarItemGetTim <= 0)
			{
				bos_war_item_init(app);
			}
		}
	}
	private void bos_war_item_ckpt_draw(GameLib app)
	{
		if (bos_war_item_ctrl_now(app) == 1)
		{
			int screenWidth;
			int screenHeight;
			int chrX;
			int chrY;
			int height;
			int readIndex;
			int work20;
			int work21;
			int work22;
			int chr_size = 75;
			work22 = 72 * chr_size / KEY_DIR_24 * 1;
			work21 = 72 * chr_size / KEY_DIR_24 * 1;
			work20 = KEY_DIR_24 * chr_size / 100 + 4;
			int scrOffGet1 = KEY_DIR_24 * chr_size / 100 - 8;
			height = USER_KEY_BUTTON_MAX;
			chrY = 4;
			screenWidth = (screen_width - height + work20) / 2;
			screenHeight = screen_height - KEY_DIR_12;
			// The fill is about tim × width / max, rounded down, and kept at least 1 while time
			// remains. The bar has a 2-pixel 0xFFFFFF frame, a 0x00FFFF filled part and a black
			// rest.
			int timePercent = app.bosWarItemGetTim * SYS_KEY_BUTTON_ON / (app.bosWarItemGetTimMax * SYS_KEY_BUTTON_ON / height);
			if (app.bosWarItemGetTim > 0 && timePercent == 0)
			{
				timePercent = 1;
			}
			__setColor(app, 16777215);
			_fillRect(screenWidth - 2, screenHeight - 2, height + 4, chrY + 4);
			__setColor(app, 65535);
			_fillRect(screenWidth, screenHeight, timePercent, chrY);
			__setColor(app, 0);
			_fillRect(screenWidth + timePercent, screenHeight, height - timePercent, chrY);
			int item = app.bosWarItemGetNum;
			int texture = 2;
			int fontCelCount = 7;
			readIndex = bos_war_item_stat_tbl[item][10];
			// The icon comes from column 10 as a cell in a 7-wide grid of KEY_DIR_24-sized cells:
			// index 9 is column 2, row 1.
			int fontCel = readIndex % fontCelCount * KEY_DIR_24 / 1;
			int fontRow = readIndex / fontCelCount * KEY_DIR_24 / 1;
			chrX = screenWidth - work20;
			chrY = screenHeight - scrOffGet1 + chrY;
			SprReq(shared_data.sys_tex_font[texture], chrX, chrY, fontCel, fontRow, KEY_DIR_24, KEY_DIR_24, 0, 0, work22,
				work21, 0, -1, 0);
			__setColor(app, 16777215);
			readIndex = bos_war_item_stat_tbl[item][12];
			// A negative column 12 means no name is drawn.
			if (readIndex >= 0)
			{
				chrX = screenWidth;
				chrY = screenHeight - KEY_DIR_20;
				_drawString(bos_war_item_name_tbl[readIndex], chrX, chrY);
			}
		}
	}
	private int bos_war_item_spc_chk(GameLib app, int chk_item_work)
	{
		int specialWork = 0;
		int item = app.bosWarItemGetNum;
		// Only item rows 0-4 are read; no item or any other index gives 0.
		if (item >= 0 && item < 0x5)
		{
			specialWork = bos_war_item_stat_tbl[item][chk_item_work];
		}
		return specialWork;
	}
	/// <summary>
	/// Scales dmg by the active item's percent, floored at 0. Example: dmg 40 with 25 gives 50, and
	/// with -150 it gives -20, which becomes 0.
	/// </summary>
	private int bos_war_item_spc_calc(GameLib app, int dmg, int chk_item_work)
	{
		int spec = bos_war_item_spc_chk(app, chk_item_work);
		if (spec != 0)
		{
			dmg += dmg * spec / 100;
			if (dmg < 0)
			{
				dmg = 0;
			}
		}
		return dmg;
	}
}
