/*
 * Moves one field character by a direction code with sai_change_set and touch_mov_cel_chk as
 * helpers. Positions snap to a step unit of 60 / cel_move_cnt, and map cells are 60 units wide.
 * The method finds the next position, tests it with mov_hit_chk and may try a slide through
 * chr_nuru_move_chk. If the move is allowed, the target goes into gchr_object_x/y and
 * gctrl_gchr_move_add does the stepping. If it is blocked, the character's move type decides what
 * happens: step back, reverse, raise flags, player jump, turning a bumped character, or pushing an
 * object. Nearly all state lives in the shared app arrays indexed by character number.
 */
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// Replaces the image number through saikoro_ptn_chg_tbl: the row is gchr_spc minus 5 and the
	/// column is the image number minus 112. A column outside the row falls back to 0, so spc 7
	/// with image 114 reads row 2, column 2.
	/// </summary>
	private void sai_change_set(gameSystem.GameLib app, int num)
	{
		int table = (int)(app.gchr_spc[num] - 5);
		int pattern = (int)(app.gchr_image_num[num] - 112);
		if (pattern < 0 || pattern >= this.saikoro_ptn_chg_tbl[table].Length)
		{
			pattern = 0;
		}
		app.gchr_image_num[num] = this.saikoro_ptn_chg_tbl[table][pattern];
	}

	/// <summary>
	/// Returns 1 only when sys_save[28] is zero, num is 0 or 1, movflg is not 4, scr_msg_wait is
	/// zero and both ply_next_pos coordinates differ from -1. gctrl_gchr_move always passes movflg
	/// 0.
	/// </summary>
	private int touch_mov_cel_chk(gameSystem.GameLib app, int num, int movflg)
	{
		int result = 0;
		if (app.sys_save[28] != 0)
		{
			return 0;
		}
		if (num < 2 && movflg != 4 && app.scr_msg_wait == 0 && app.ply_next_pos_x != -1 && app.ply_next_pos_y != -1)
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// The low 4 bits of code pick a direction from 0 to 7, and bit 16 skips all movement and
	/// collision work. A negative code reuses gchr_old_move, and -2 also zeroes the size and speed.
	/// The return value is always 0, and every result is written into app.
	/// </summary>
	private int gctrl_gchr_move(gameSystem.GameLib app, int num, sbyte code, short movesize, int flg, int speed, int chrSiz)
	{
		int gridLock = 0;
		int onGrid;
		int hit;
		int slideResult = 0;
		int addMode = 0;
		int posUpdated = 0;
		int moveMode = 0;
		short addX = 0;
		short addY = 0;
		// Keeps the direction before diagonals fold into 0 or 2 in the switch, because
		// nuru_chk_tbl and mov_hit_chk need the real direction.
		sbyte origCode = code;
		if (num == 0)
		{
			this.move_time_cnter_w = this.move_time_cnter;
		}
		// If either flag bit in mask 1032 is set, the new position is snapped to the step grid
		// after moving.
		if ((app.gchr_flg[num] & 1032) != 0)
		{
			gridLock = 1;
		}
		if (num < 2)
		{
			this.player_move_flg = 1;
		}
		if (num < 2 && app.chr_ptn_lock_wait[num] == -1)
		{
			app.chr_ptn_lock_wait[num] = 6;
		}
		// Reuses the previous direction, and code -2 also forces a standstill below.
		if (code < 0)
		{
			if (code == -2)
			{
				movesize = 0;
				speed = 0;
			}
			code = app.gchr_old_move[num];
			origCode = code;
		}
		app.gchr_spd[num] = (short)speed;
		app.gchr_move_muki[num] = (sbyte)((int)code & 15);
		short posX = app.gchr_x[num];
		short posY = app.gchr_y[num];
		// In touch-move mode each step is 30 units and the start is floored to a multiple of 30,
		// so posX 95 becomes 90.
		if (this.touch_mov_cel_chk(app, num, 0) != 0)
		{
			movesize = 30;
			posX = (short)((int)(posX / 30) * 30);
			posY = (short)((int)(posY / 30) * 30);
		}
		// Looks up the map cell nearest the start position: posX 95 gives (95 + 30) / 60 = cell 2.
		int cellAttr = this.map_hit_get(app, num, ((int)posX + 30) / 60, ((int)posY + 30) / 60);
		app.now_worp_hit = 0;
		if (num == app.plyIdx && this.gctrl_ex_worp_hit_chk(app, num, posX, posY) == 0)
		{
			app.now_worp_hit = 1;
		}
		// Cleared so that the slide coordinates read later come only from this call's
		// chr_nuru_move_chk.
		app.nuru_yw = -1;
		app.nuru_xw = -1;
		if (speed == 0 || movesize == 0)
		{
			movesize = 0;
			speed = 0;
		}
		else if (moveMode == 0 && flg != 4 && (int)movesize == speed)
		{
			// When size equals speed, both are rounded up to a whole step unit. With cel_move_cnt
			// 4 the unit is 15, and movesize 20 becomes (20 + 14) / 15 * 15 = 30.
			speed = (int)(movesize = (short)(((int)movesize + 60 / gameSystem.cel_move_cnt - 1) / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt)));
		}
		if (app.move_masu_flg == 0 && flg != 4 && this.touch_mov_cel_chk(app, num, 0) == 0)
		{
			// If speed is not a multiple of the unit, movesize is rounded up to the unit and speed
			// becomes movesize divided by the frame count, so the steps fill movesize exactly.
			// With unit 15 and speed 20: movesize 30, frames (30 + 19) / 20 = 2, speed 15.
			if (speed % (60 / (int)gameSystem.cel_move_cnt) != 0)
			{
				movesize = (short)((speed + 60 / gameSystem.cel_move_cnt - 1) / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
				speed = ((int)movesize + speed - 1) / speed;
				speed = (int)movesize / speed;
			}
			else
			{
				movesize = (short)speed;
			}
		}
		if (((int)code & 16) == 0)
		{
			if (num < 2)
			{
				app.ply_fmov_muki[num] = code;
				// For the sub player, a nonzero ply_spd_chg replaces both size and speed, but only
				// when scr_hensu[1434] has bits 2 and 128 set.
				if (num == app.ply_sub_num && app.ply_spd_chg[num] != 0 && (app.scr_hensu[1434] & 2) != 0 && (app.scr_hensu[1434] & 128) != 0)
				{
					speed = (movesize = app.ply_spd_chg[num]);
				}
			}
			// 0 adds x, 1 subtracts y, 2 subtracts x, 3 adds y, and 4 to 7 are diagonals.
			// Diagonals 4 and 7 fold code to 0, and 5 and 6 fold it to 2, so facing and
			// gchr_old_move keep only the horizontal part.
			switch (code)
			{
			case 0:
				posX += movesize;
				addX += movesize;
				// The snap rounds up on axes that grew and floors the rest. With unit 15, posX 100
				// moving +x becomes 105.
				if (gridLock != 0 || (app.move_masu_flg == 2 && num < 2) || (moveMode != 0 && num == app.plyIdx))
				{
					posX = (short)((posX + 60 / gameSystem.cel_move_cnt - 1) / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
					posY = (short)(posY / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
				}
				break;
			case 1:
				posY -= movesize;
				addY -= movesize;
				if (gridLock != 0 || (app.move_masu_flg == 2 && num < 2) || (moveMode != 0 && num == app.plyIdx))
				{
					posX = (short)(posX / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
					posY = (short)(posY / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
				}
				break;
			case 2:
				posX -= movesize;
				addX -= movesize;
				if (gridLock != 0 || (app.move_masu_flg == 2 && num < 2) || (moveMode != 0 && num == app.plyIdx))
				{
					posX = (short)(posX / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
					posY = (short)(posY / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
				}
				break;
			case 3:
				posY += movesize;
				addY += movesize;
				if (gridLock != 0 || (app.move_masu_flg == 2 && num < 2) || (moveMode != 0 && num == app.plyIdx))
				{
					posX = (short)(posX / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
					posY = (short)((posY + 60 / gameSystem.cel_move_cnt - 1) / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
				}
				break;
			case 4:
				posX += movesize;
				posY -= movesize;
				addX += movesize;
				addY -= movesize;
				code = 0;
				if (gridLock != 0 || (app.move_masu_flg == 2 && num < 2) || (moveMode != 0 && num == app.plyIdx))
				{
					posX = (short)((posX + 60 / gameSystem.cel_move_cnt - 1) / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
					posY = (short)(posY / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
				}
				break;
			case 5:
				posX -= movesize;
				posY -= movesize;
				addX -= movesize;
				addY -= movesize;
				code = 2;
				if (gridLock != 0 || (app.move_masu_flg == 2 && num < 2) || (moveMode != 0 && num == app.plyIdx))
				{
					posX = (short)(posX / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
					posY = (short)(posY / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
				}
				break;
			case 6:
				posX -= movesize;
				posY += movesize;
				addX -= movesize;
				addY += movesize;
				code = 2;
				if (gridLock != 0 || (app.move_masu_flg == 2 && num < 2) || (moveMode != 0 && num == app.plyIdx))
				{
					posX = (short)(posX / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
					posY = (short)((posY + 60 / gameSystem.cel_move_cnt - 1) / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
				}
				break;
			case 7:
				posX += movesize;
				posY += movesize;
				addX += movesize;
				addY += movesize;
				if (gridLock != 0 || (app.move_masu_flg == 2 && num < 2) || (moveMode != 0 && num == app.plyIdx))
				{
					posX = (short)((posX + 60 / gameSystem.cel_move_cnt - 1) / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
					posY = (short)((posY + 60 / gameSystem.cel_move_cnt - 1) / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
				}
				code = 0;
				break;
			}
		}
		// A player with a changed speed that is off the unit gets both axes rounded up to the
		// grid.
		if (num < 2 && app.ply_spd_chg[num] != 0 && speed % (60 / (int)gameSystem.cel_move_cnt) != 0)
		{
			posX = (short)((posX + 60 / gameSystem.cel_move_cnt - 1) / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
			posY = (short)((posY + 60 / gameSystem.cel_move_cnt - 1) / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
		}
		// Truncates a non-unit movesize down when it differs from speed: 20 becomes 15 with unit
		// 15.
		if ((int)movesize != speed && movesize % (60 / (int)gameSystem.cel_move_cnt) != 0)
		{
			movesize = (short)(movesize / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt));
		}
		// Collision is tested only when both coordinates sit on the step grid, and an off-grid
		// position counts as hit 0.
		onGrid = 1;
		if (posX % (60 / (int)gameSystem.cel_move_cnt) != 0 || posY % (60 / (int)gameSystem.cel_move_cnt) != 0)
		{
			onGrid = 0;
		}
		// Flag bit 128 freezes the facing direction.
		if (((int)app.gchr_flg[num] & 128) == 0)
		{
			app.gchr_muki[num] = (sbyte)((int)code & 15);
		}
		if (((int)code & 16) == 0 && speed != 0)
		{
			if (onGrid == 0)
			{
				hit = 0;
			}
			else
			{
				hit = (int)this.mov_hit_chk(app, num, posX, posY, origCode, 0);
				// A fast move from a cell whose attribute is above atrWlk[22] also tests the
				// midpoint offset by nuru_chk_tbl[origCode][0]. If the midpoint is blocked, the
				// hit becomes 8192, the marker that stops normal commits.
				if (speed > 60 / (int)gameSystem.cel_move_cnt && cellAttr > (int)app.atrWlk[22] && hit < (int)app.atrWlk[1])
				{
					int checkX = ((int)app.gchr_x[num] + (int)this.nuru_chk_tbl[(int)origCode][0][0]) / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt);
					int checkY = ((int)app.gchr_y[num] + (int)this.nuru_chk_tbl[(int)origCode][0][1]) / (60 / gameSystem.cel_move_cnt) * (60 / gameSystem.cel_move_cnt);
					hit = (int)this.mov_hit_chk(app, num, (short)checkX, (short)checkY, origCode, 0);
					if (hit >= (int)app.atrWlk[1])
					{
						hit = 8192;
					}
				}
			}
			if (hit >= (int)app.atrWlk[1] || (hit & 8192) != 0)
			{
				// A player with ply_hit_mst set uses up that flag instead of trying a slide.
				if (num == app.plyIdx && (int)app.ply_hit_mst != 0)
				{
					app.ply_hit_mst = 0;
				}
				else if (moveMode != 2 || num >= 2)
				{
					if (moveMode == 0 || num != app.plyIdx)
					{
						// A nonzero result means a slide target was written to nuru_xw/nuru_yw.
						// The slide is taken only if the start cell attribute is at most atrWlk[3]
						// or above atrWlk[5], and otherwise the move is marked 8192.
						slideResult = (int)this.chr_nuru_move_chk(app, num, origCode, speed);
						if (slideResult != 0)
						{
							if (cellAttr <= (int)app.atrWlk[3] || cellAttr > (int)app.atrWlk[5])
							{
								if ((app.scr_hensu[1434] & 12) != 0)
								{
									// With scr_hensu[1434] bit 4 or 8 set, the per-step additions
									// are recomputed toward the slide target.
									addX = (short)this.ply_mov_add_get(app, (int)(app.nuru_xw - app.gchr_x[num]), speed);
									addY = (short)this.ply_mov_add_get(app, (int)(app.nuru_yw - app.gchr_y[num]), speed);
								}
								posX = app.nuru_xw;
								posY = app.nuru_yw;
								if (speed > 60 / (int)gameSystem.cel_move_cnt && num < 2 && hit >= (int)app.atrWlk[1])
								{
									// addMode 2 is passed to gctrl_gchr_move_add for fast player
									// slides that started from a hit at or above atrWlk[1].
									addMode = 2;
								}
								app.move_add_muki = (sbyte)((int)app.nuru_vec);
								if ((app.gchr_flg[num] & 1160) == 0)
								{
									app.gchr_muki[num] = (sbyte)(app.nuru_vec & 3);
								}
								// The hit value becomes 3 after a slide, or 8192 when the slide
								// result is 2.
								hit = 3;
								if (slideResult == 2)
								{
									hit = 8192;
								}
							}
							else
							{
								hit = 8192;
							}
						}
					}
				}
			}
			// A type 1 character is also blocked when a type 2, 9 or 11 character stands at the
			// target or the search returns 256, unless its move type is 14.
			if ((int)app.gchr_char_type[num] == 1 && (int)app.gchr_move_type[num] != 14 && (hit & 8192) == 0)
			{
				int found = this.gctrl_chr_idx_search(app, num, posX, posY, 0);
				if (found == 256 || (found != -1 && ((int)app.gchr_char_type[found] == 2 || (int)app.gchr_char_type[found] == 9 || (int)app.gchr_char_type[found] == 11)))
				{
					hit = (int)app.atrWlk[1];
				}
			}
			// Movers of type 2, 9 or 11, and calls with flg 2, continue even when the 8192 marker
			// is set.
			if ((hit & 8192) == 0 || flg == 2 || (int)app.gchr_char_type[num] == 2 || (int)app.gchr_char_type[num] == 9 || (int)app.gchr_char_type[num] == 11)
			{
				// The move is committed when the hit is below atrWlk[1], when flag bit 262144 is
				// set, or when flg is 3.
				if (hit < (int)app.atrWlk[1] || ((int)app.gchr_flg[num] & 262144) != 0 || flg == 3)
				{
					// Saves the player's old and new positions, and ply_trace runs after all other
					// work once posUpdated is set.
					if ((int)app.gchr_move_type[num] == 0 && app.plyIdx == num)
					{
						app.ply_old_x = app.gchr_x[num];
						app.ply_old_y = app.gchr_y[num];
						app.ply_now_x = posX;
						app.ply_now_y = posY;
						posUpdated = 1;
					}
					if ((int)app.gchr_move_type[num] == 5)
					{
						this.mov_flor_hit_chk(app, num, app.gchr_x[num], app.gchr_y[num], 0);
					}
					// Only the target and direction are stored here, and gctrl_gchr_move_add then
					// does the actual stepping toward gchr_object_x/y.
					app.gchr_old_move[num] = code;
					app.gchr_object_x[num] = posX;
					app.gchr_object_y[num] = posY;
					this.chr_height_set(app, num);
					this.gctrl_gchr_move_add(app, num, addMode, -1);
					if ((int)app.gchr_move_type[num] == 5)
					{
						this.mov_flor_think(app, num, posX, posY);
					}
				}
				else if ((int)app.gchr_move_type[num] == 10)
				{
					// Move type 10 steps back in 60-unit moves in the reverse direction while
					// hit_chk stays below atrWlk[2], then places itself there; muki 1 gives
					// reverse direction 3.
					sbyte backDir = (sbyte)(((int)app.gchr_move_muki[num] + 2 & 3));
					short backX = app.gchr_object_x[num];
					short backY = app.gchr_object_y[num];
					while ((int)this.hit_chk(app, backX, backY, backDir, 60) < (int)app.atrWlk[2])
					{
						backX = app.hitX;
						backY = app.hitY;
					}
					app.gchr_object_x[num] = (app.gchr_x[num] = backX);
					app.gchr_object_y[num] = (app.gchr_y[num] = backY);
					app.genCnt = this.gctrl_chr_idx_search(app, num, backX, backY, 1);
				}
				else if ((int)app.gchr_move_type[num] == 11)
				{
					// Move type 11 turns to the opposite direction: (muki + 2) & 3.
					app.gchr_move_muki[num] = (sbyte)(((int)app.gchr_move_muki[num] + 2 & 3));
				}
				else if ((int)app.gchr_move_type[num] == 12)
				{
					// Move type 12 sets flag bit 16 and asks for a map redraw.
					app.gchr_flg[num] |= 16;
					app.map_rewrite_flg = 1;
				}
				else if ((int)app.gchr_move_type[num] == 13)
				{
					// Move type 13 switches to move type 1 with zero hp, and the mask clears flag
					// bits 128 and 33554432.
					app.gchr_atr_type[num] = 2;
					app.gchr_move_type[num] = 1;
					app.gchr_hp[num] = 0;
					app.gchr_flg[num] &= -33554561;
				}
				else
				{
					// The blocked-step counter stops at 80.
					if ((int)app.gchr_stp_cnt[num] < 80)
					{
						app.gchr_stp_cnt[num] += 1;
					}
					if (num == app.plyIdx)
					{
						app.movKey = 0;
						// While worpWalk is nonzero, a blocked player ends the warp walk and sets
						// bit 4 of player_walk_end_flg.
						if ((int)app.worpWalk != 0)
						{
							app.worpWalk = 1;
							app.worpWalkOld = 1;
							app.player_walk_end_flg |= 4;
						}
						else if ((app.scr_hensu[1434] & 16) == 0)
						{
							// The counter goes 0, then 1, then 2, so the third blocked attempt
							// tries a jump. The counter is reset to 0 whether or not ply_jump_chk
							// allows the jump.
							if (app.ply_jmp_cnt > 1)
							{
								int jumpDir = (int)(app.gchr_muki[num] & 3);
								app.ply_jmp_cnt = 0;
								if (this.ply_jump_chk(app, posX, posY, (sbyte)jumpDir) > 0)
								{
									app.gchr_muki[num] = (sbyte)jumpDir;
									app.scr_hensu[1434] |= 16;
									app.gchr_flg[num] |= 64;
									if ((app.scr_hensu[1434] & 4) != 0)
									{
										// With scr_hensu[1434] bit 4 set, the ply_act_num
										// character takes the same facing.
										app.gchr_muki[(int)app.ply_act_num] = (app.gchr_move_muki[(int)app.ply_act_num] = app.gchr_muki[num]);
									}
									app.ply_sub_jmp_vec = app.gchr_muki[num];
									this.ply_status_init(app);
									this.ply_act_init(app, app.plyIdx, 10);
								}
							}
							else
							{
								app.ply_jmp_cnt++;
							}
						}
					}
					else if ((app.gchr_flg[num] & 16777216) != 0)
					{
						// The mask clears flag bits 64, 524288, 16777216 and 67108864.
						// gchr_out_cnt is set to 16 only for move types other than 9 that lack bit
						// 67108864.
						if ((int)app.gchr_move_type[num] != 9 && (app.gchr_flg[num] & 67108864) == 0)
						{
							app.gchr_out_cnt[num] = 16;
						}
						app.gchr_flg[num] &= -84410433;
						app.gchr_dam_acm[num] = 0;
						app.mst_mov_typ[num] = 0;
					}
				}
			}
			else if ((int)app.gchr_hp[num] > 0)
			{
				// Blocked characters that still have hp reach this point, including movers whose
				// hit carries 8192.
				if ((int)app.gchr_stp_cnt[num] < 80)
				{
					app.gchr_stp_cnt[num] += 1;
				}
				if (num == app.plyIdx)
				{
					app.movKey = 0;
					// A 8192-marked block cancels any active warp walk.
					if ((hit & 8192) != 0 && (int)app.worpWalk > 0)
					{
						app.worpWalk = 0;
						app.worpWalkOld = 0;
					}
					// After a type 2 slide result, the talk check faces along the slide vector
					// instead of the move direction.
					int talkDir = (slideResult != 2) ? ((int)app.gchr_move_muki[num]) : app.nuru_vec;
					int target = this.talk_chk(app, (int)app.plyIdx, (short)app.gchr_x[(int)app.plyIdx], (short)app.gchr_y[(int)app.plyIdx], (sbyte)talkDir, 1);
					if (target != -1 && ((int)app.gchr_flg[(int)app.plyIdx] & 192) == 0)
					{
						if ((int)app.gchr_char_type[target] == 1 && (int)app.gchr_hp[target] > 0)
						{
							// Only character 0 turns a bumped living type 1 character, and only
							// one that has taken steps, is not out and is not move type 9. The
							// target turns 90 degrees left or right of the player at random, so
							// player muki 1 gives 2 or 0.
							if (num == 0 && ((app.scr_hensu[1434] & 12) != 0 || !this.char_atr_chk(app, num, talkDir, target)))
							{
								if ((int)app.gchr_stp_cnt[target] != 0 && (int)app.gchr_out_cnt[target] == 0 && (int)app.gchr_move_type[target] != 9)
								{
									app.gchr_muki[target] = (sbyte)(((int)app.gchr_muki[(int)app.plyIdx] + (((this.srnd(app) & 1) != 0) ? 1 : -1) & 3));
									app.gchr_flg[target] |= 1024;
									app.gchr_stp_cnt[target] = 0;
								}
							}
						}
						else if (num == 0 && (int)app.ply_efe_num < 0 && (app.scr_hensu[1434] & 12) == 0 && (int)app.gchr_move_muki[num] < 4 && (int)app.gchr_char_type[target] == 4 && (int)app.gchr_muki[target] != 0)
						{
							// A push continues only if no object is being pushed yet or this same
							// target is; a different target resets the push state.
							if ((int)app.pshChr == -1 || (int)app.pshChr == target)
							{
								// Pushing moves at most one step unit per frame.
								if (speed > 60 / (int)gameSystem.cel_move_cnt)
								{
									speed = 60 / (int)gameSystem.cel_move_cnt;
								}
								posX = this.muki_pos_get(app, 0, app.gchr_x[target], code, speed);
								posY = this.muki_pos_get(app, 1, app.gchr_y[target], code, speed);
								hit = (int)this.mov_hit_chk(app, target, posX, posY, code, 0);
								// If the object's next square is blocked or psh_chk rejects it,
								// any push in progress is dropped.
								if (hit >= (int)app.atrWlk[1] || (hit & 8192) != 0 || !this.psh_chk(app, target))
								{
									if ((int)app.pshChr >= 0)
									{
										app.pshChr = (app.pshCnt = -1);
									}
								}
								else
								{
									short pushObjX = this.muki_pos_get(app, 0, app.gchr_x[target], code, 60);
									short pushObjY = this.muki_pos_get(app, 1, app.gchr_y[target], code, 60);
									short plyObjX = this.muki_pos_get(app, 0, app.gchr_x[num], code, 60);
									short plyObjY = this.muki_pos_get(app, 1, app.gchr_y[num], code, 60);
									short plyNewX = this.muki_pos_get(app, 0, app.gchr_x[num], code, speed);
									short plyNewY = this.muki_pos_get(app, 1, app.gchr_y[num], code, speed);
									// An even code moves along x, so all y values take the
									// object's new y. An odd code lines up the x values instead.
									if (((int)code & 1) == 0)
									{
										plyNewY = posY;
										pushObjY = posY;
										plyObjY = posY;
									}
									else
									{
										plyNewX = posX;
										pushObjX = posX;
										plyObjX = posX;
									}
									this.ply_trace(app);
									if ((int)app.pshChr == -1)
									{
										// The push sound plays only when a new push starts.
										this.snd_req_sub(app, 32, 1);
									}
									app.player_walk_end_flg |= 2;
									app.gchr_old_move[num] = code;
									app.gchr_object_x[num] = plyObjX;
									app.gchr_object_y[num] = plyObjY;
									app.gchr_x[num] = plyNewX;
									app.gchr_y[num] = plyNewY;
									// ply_fmov_x/y hold positions with 16 fractional bits, so the
									// new position is shifted left by 16.
									app.ply_fmov_x[num] = (int)plyNewX * 65536;
									app.ply_fmov_y[num] = (int)plyNewY * 65536;
									app.gchr_think_cnt[num] = 1;
									app.gchr_spd[num] = (short)speed;
									app.pshChr = (short)target;
									app.gchr_old_move[(int)app.pshChr] = code;
									app.gchr_x[(int)app.pshChr] = posX;
									app.gchr_y[(int)app.pshChr] = posY;
									app.gchr_object_x[(int)app.pshChr] = pushObjX;
									app.gchr_object_y[(int)app.pshChr] = pushObjY;
									app.gchr_think_cnt[(int)app.pshChr] = 1;
									app.gchr_spd[(int)app.pshChr] = (short)speed;
									this.chr_height_set(app, num);
									this.chr_height_set(app, (int)app.pshChr);
									// The push counter is set only when a push starts, to 60 /
									// speed frames and never below 1, so speed 15 gives 4.
									if ((int)app.pshCnt < 0)
									{
										if (speed > 0)
										{
											app.pshCnt = 60 / speed;
										}
										if ((int)app.pshCnt < 1)
										{
											app.pshCnt = 1;
										}
									}
								}
							}
							else if ((int)app.pshChr >= 0)
							{
								// Facing another object clears the current push.
								app.pshChr = (app.pshCnt = -1);
							}
						}
					}
				}
				else if ((app.gchr_flg[num] & 16777216) != 0)
				{
					if ((int)app.gchr_move_type[num] != 9 && (app.gchr_flg[num] & 67108864) == 0)
					{
						app.gchr_out_cnt[num] = 16;
					}
					// The same flag clear as the committed branch above, but gchr_dam_acm is left
					// unchanged here.
					app.gchr_flg[num] &= -84410433;
					app.mst_mov_typ[num] = 0;
				}
				else if ((int)app.gchr_move_type[num] >= 10 && (int)app.gchr_move_type[num] <= 13)
				{
					// Move types 10 to 13 that hit the 8192 marker look up the character at the
					// target. A type 4 character there zeroes this mover. A living character there
					// has its index stored in scr_hensu[11] before the event check runs.
					app.worp_on_flg = 1;
					app.genCnt = this.gctrl_chr_idx_search(app, num, posX, posY, 1);
					if ((int)app.genCnt != -1)
					{
						if ((int)app.gchr_char_type[(int)app.genCnt] == 4)
						{
							app.gchr_move_type[num] = 1;
							app.gchr_hp[num] = 0;
							app.gchr_flg[num] &= -33554561;
						}
						if ((int)app.gchr_hp[(int)app.genCnt] > 0)
						{
							app.scr_hensu[11] = (short)((short)((int)app.genCnt));
							this.Scr_event_go_chk(app, (short)num);
						}
					}
					if ((int)app.gchr_move_type[num] == 13)
					{
						app.gchr_move_type[num] = 1;
						app.gchr_hp[num] = 0;
						app.gchr_flg[num] &= -33554561;
					}
				}
			}
		}
		// ply_trace runs only after a committed player move, once all other state is written.
		if (posUpdated != 0)
		{
			this.ply_trace(app);
		}
		return 0;
	}
}
