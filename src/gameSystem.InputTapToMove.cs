/*
 * Turns a tapped screen position into a walk target for the player character, then turns the
 * distance to that target into direction bits that are written back as if a key were held.
 * app.sys_save[28] == 1 selects a direct path (the methods ending in 2); otherwise GSYS route
 * helpers supply waypoints on a 30-unit grid. touch_pos_chg_key snaps the tap to a 60-unit map
 * cell and classifies what lies there as a talk id, stores the target, and then calls
 * ply_next_pos_key_get to produce the bits. Targets are cleared by writing -1 into the position
 * fields, and real key input in mjoy cancels them. The same partial class also runs and draws a
 * course and level selection menu stepped by app.selGrp, and keeps a 50-entry message log.
 */
using System.Runtime.CompilerServices;
using Pnt;
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// Returns the bits for one step toward the current target, or 0. A pending correction point
	/// (ply_next_hosei_*) is served first, and only if it yields nothing is ply_next_pos_* used.
	/// Example: speed 4, target x 120, player x 100 gives dx 20 &gt;= 4, so bit 64 is returned.
	/// </summary>
	private int ply_next_pos_key_get(GameLib app)
	{
		if (app.sys_save[28] == 1)
		{
			return this.ply_next_pos_key_get2(app);
		}
		int num = 0;
		int num3;
		int num4 = num3 = 0;
		int num5 = 0;
		int num6 = 0;
		int num7 = app.gchr_spd[(int)app.plyIdx];
		// The correction point moves one axis only, with x checked before y. A nonzero distance
		// below one step of speed sets no bit, so num stays 0 and control falls through to the
		// main target.
		if (app.ply_next_hosei_x != -1 && app.ply_next_hosei_y != -1)
		{
			int num8 = app.ply_next_hosei_x - app.gchr_x[(int)app.plyIdx];
			int num9 = app.ply_next_hosei_y - app.gchr_y[(int)app.plyIdx];
			num4 = ((num8 >= 0) ? num8 : -num8);
			num3 = ((num9 >= 0) ? num9 : -num9);
			if (num4 != 0)
			{
				if (num8 <= -num7)
				{
					num5 = -1;
					num |= 128;
				}
				else if (num8 >= num7)
				{
					num5 = 1;
					num |= 64;
				}
			}
			else if (num3 != 0)
			{
				if (num9 <= -num7)
				{
					num6 = -1;
					num |= 1;
				}
				else if (num9 >= num7)
				{
					num6 = 1;
					num |= 8;
				}
			}
			else
			{
				// The player stands exactly on the correction point, so it is cleared and does not
				// block the main target again.
				app.ply_next_hosei_x = -1;
				app.ply_next_hosei_y = -1;
			}
		}
		// Any bit from the correction point wins, and the main target is not examined on this
		// call.
		if (num != 0)
		{
			return num;
		}
		num5 = 0;
		num6 = 0;
		if (app.ply_next_pos_x != -1 && app.ply_next_pos_y != -1)
		{
			num7 = app.gchr_spd[(int)app.plyIdx];
			int num10 = (int)(app.ply_next_pos_x - app.gchr_x[(int)app.plyIdx]);
			int num11 = (int)(app.ply_next_pos_y - app.gchr_y[(int)app.plyIdx]);
			// Stall check: the target is not reached, yet the player has not moved since the last
			// call. ply_next_key_dir toggles 0,1,0… so the preferred axis alternates, and on the
			// fifth stalled call in a row the target is dropped and 0 is returned.
			if ((num10 != 0 || num11 != 0) && (int)app.ply_next_pos_old_x == (int)app.gchr_x[(int)app.plyIdx] && (int)app.ply_next_pos_old_y == (int)app.gchr_y[(int)app.plyIdx])
			{
				app.ply_next_key_dir += 1;
				app.ply_next_key_dir &= 1;
				app.ply_next_key_dir_cnt += 1;
				if (app.ply_next_key_dir_cnt >= 5)
				{
					num = 0;
					this.ply_next_pos_init(app);
					return num;
				}
			}
			else
			{
				// Any movement, or arrival at the target, resets the stall count.
				app.ply_next_key_dir_cnt = 0;
			}
			// Saved so that the next call can tell whether the player moved.
			app.ply_next_pos_old_x = app.gchr_x[(int)app.plyIdx];
			app.ply_next_pos_old_y = app.gchr_y[(int)app.plyIdx];
			num4 = num10;
			if (num4 < 0)
			{
				num4 *= -1;
			}
			num3 = num11;
			if (num3 < 0)
			{
				num3 *= -1;
			}
			int num12 = 0;
			int num13 = 0;
			// A negative target coordinate skips that axis. A distance below speed sets nothing;
			// for example, speed 6 and dx 4 leave num12 at 0 for that axis.
			if (num4 != 0 && app.ply_next_pos_x >= 0)
			{
				if (num10 <= -num7)
				{
					num12 |= 128;
					num5 = -1;
				}
				else if (num10 >= num7)
				{
					num5 = 1;
					num12 |= 64;
				}
			}
			if (num3 != 0 && app.ply_next_pos_y >= 0)
			{
				if (num11 <= -num7)
				{
					num6 = -1;
					num13 |= 1;
				}
				else if (num11 >= num7)
				{
					num6 = 1;
					num13 |= 8;
				}
			}
			// Only at positions aligned to 30 on both axes, an axis bit is dropped when
			// easy_map_chk, probed one step in that direction, returns 0.
			if (num12 != 0 && (int)app.gchr_x[(int)app.plyIdx] % 30 == 0 && (int)app.gchr_y[(int)app.plyIdx] % 30 == 0 && GSYS.easy_map_chk((int)app.gchr_x[(int)app.plyIdx], (int)app.gchr_y[(int)app.plyIdx], num5, 0) == 0)
			{
				num12 = 0;
			}
			if (num13 != 0 && (int)app.gchr_x[(int)app.plyIdx] % 30 == 0 && (int)app.gchr_y[(int)app.plyIdx] % 30 == 0 && GSYS.easy_map_chk((int)app.gchr_x[(int)app.plyIdx], (int)app.gchr_y[(int)app.plyIdx], 0, num6) == 0)
			{
				num13 = 0;
			}
			// With neither axis usable the target is cleared, and the checks below all fail, so
			// num, still 0 here, is returned.
			if (num12 == 0 && num13 == 0)
			{
				this.ply_next_pos_init(app);
			}
			// Only a single axis is ever returned from the main target, never both combined.
			// ply_next_key_dir picks which axis goes first, and the other serves as a fallback.
			if ((int)app.ply_next_key_dir == 0 && num12 != 0)
			{
				return num12;
			}
			if ((int)app.ply_next_key_dir == 1 && num13 != 0)
			{
				return num13;
			}
			if (num12 != 0)
			{
				return num12;
			}
			if (num13 != 0)
			{
				return num13;
			}
		}
		return num;
	}

	/// <summary>
	/// mjoy is both input and output: real key bits pass in, and tap-generated bits come out when
	/// there is no real input. app.ply_next_pos_key ends up holding the bits only while a target
	/// remains.
	/// </summary>
	private void touch_pos_chg_key(GameLib app, ref int mjoy, int spd)
	{
		int map_idx_hit = -1;
		int num = -1;
		int num2 = -1;
		int num3 = -1;
		if (app.sys_save[28] == 1)
		{
			this.touch_pos_chg_key2(app, ref mjoy, spd);
			return;
		}
		Point2D point2D = new Point2D(0, 0);
		// On grid alignment the current cell (coordinate / 30) is handed to GSYS before any route
		// query.
		if ((int)app.gchr_x[(int)app.plyIdx] % 30 == 0 && (int)app.gchr_y[(int)app.plyIdx] % 30 == 0)
		{
			GSYS.next_map_posi_set_old((int)app.gchr_x[(int)app.plyIdx] / 30, (int)app.gchr_y[(int)app.plyIdx] / 30);
		}
		// Cleared on every call and written again at the end only if a target survives.
		app.ply_next_pos_key = 0L;
		// When a flick has ended and no touch is active, the last touch point is reused as a tap.
		if (this.flick_end_flg != 0 && this.touch_pos_x[0] == -1 && this.last_touch_pos_x[0] != -1)
		{
			this.touch_pos_x[0] = this.last_touch_pos_x[0];
			this.touch_pos_y[0] = this.last_touch_pos_y[0];
		}
		// Entered either for a target saved while zoomed that can now be applied at zoom 1, or for
		// a new touch that did not start a flick.
		if ((this.layer_zoom[1] == 1f && this.zoom_tx != -1) || (this.touch_pos_x[0] != -1 && this.flick_start_x[0] == -1))
		{
			if (this.touch_pos_x[0] != -1 && this.flick_start_x[0] == -1)
			{
				// A fresh tap discards any target saved during zoom.
				this.zoom_tx = (this.zoom_ty = -1);
			}
			// A saved zoom target is consumed only once layer_zoom[1] is back to exactly 1.
			// Consuming it also resets both wait counters so the route query below runs
			// immediately.
			if (this.zoom_tx != -1 && this.zoom_tx != 0)
			{
				if (this.layer_zoom[1] == 1f)
				{
					num2 = this.zoom_tx;
					num3 = this.zoom_ty;
					this.zoom_tx = -1;
					this.zoom_ty = -1;
					app.ply_next_pos_set_wait = 0;
					GSYS.route_key_wait = 0;
				}
			}
			else
			{
				// Undoes the layer zoom around (480,320), adds scroll, and floors to a 60
				// multiple. Example: touch x 600 at zoom 2 gives (600-480)/2+480 = 540; adding
				// scr_x 100 gives 640, which floors to 600.
				float num4 = (float)this.touch_pos_x[0] - 480f;
				float num5 = (float)this.touch_pos_y[0] - 320f;
				num4 = num4 / this.layer_zoom[1] + 480f;
				num5 = num5 / this.layer_zoom[1] + 320f;
				num2 = (((int)num4 + (int)app.scr_x) / 60 * 60);
				num3 = (((int)num5 + (int)app.scr_y) / 60 * 60);
				// While zoomed the snapped point is also kept in zoom_tx/zoom_ty, so it can be
				// replayed at zoom 1 through the branch above.
				if (this.layer_zoom[1] != 1f)
				{
					this.zoom_tx = num2;
					this.zoom_ty = num3;
				}
			}
			map_idx_hit = this.map_hit_get(app, (int)app.plyIdx, num2 / 60, num3 / 60);
			// Talk id num: a box hit, else a character hit, else a warp as 1000 + index, else -1.
			// When scr_flg[37] is set, only a tile value >= atrWlk[1] is recorded, as 9999.
			if (app.scr_flg[37] == 0)
			{
				num = this.chr_box_hit_chk(app, (int)app.plyIdx, (short)(num2 / 60 * 60), (short)(num3 / 60 * 60));
				if (num == -1)
				{
					num = this.chr_hit_chk(app, (int)app.plyIdx, (short)(num2 / 60 * 60), (short)(num3 / 60 * 60), 0);
					if (num < 0)
					{
						// A warp one cell below the tap with worp_muki > 3 moves the target down
						// one cell (num3 += 60) and makes the warp the talk id.
						int num6 = this.gctrl_worp_idx_search2(app, (short)app.plyIdx, (short)(num2 / 60 * 60), (short)(num3 / 60 * 60 + 60));
						if (num6 >= 0 && (int)app.worp_muki[num6] > 3)
						{
							num3 += 60;
							num = 1000 + num6;
						}
						else if ((int)map_idx_hit >= (int)app.atrWlk[1])
						{
							num = -1;
						}
						else
						{
							num6 = this.gctrl_worp_idx_search(app, (short)app.plyIdx, (short)(num2 / 60 * 60), (short)(num3 / 60 * 60));
							if (num6 >= 0)
							{
								num = 1000 + num6;
							}
						}
					}
					else if (app.scr_hensu[299] == 0 && num == 1)
					{
						if ((int)map_idx_hit >= (int)app.atrWlk[1])
						{
							num = -1;
						}
						else
						{
							num = -1;
						}
					}
				}
			}
			else if ((int)map_idx_hit >= (int)app.atrWlk[1])
			{
				num = 9999;
			}
			// GSYS is given the player position before next_map_posi_get computes the route.
			GSYS.next_map_old_set((int)app.gchr_x[(int)app.plyIdx], (int)app.gchr_y[(int)app.plyIdx]);
			// ply_next_pos_set_wait throttles route queries; it is set to 8 after each successful
			// target set.
			if (app.ply_next_pos_set_wait <= 0)
			{
				Point2D point2D2 = new Point2D(0, 0);
				// A result of -1 means no route. A negative x comes with negated coordinates;
				// these are flipped back below and the target marker is hidden.
				point2D2 = GSYS.next_map_posi_get((int)app.gchr_x[(int)app.plyIdx], (int)app.gchr_y[(int)app.plyIdx], num2, num3, num);
				if ((int)point2D2.x != -1 && (int)point2D2.y != -1 && (int)app.ply_next_pos_wait == 0)
				{
					if (point2D2.x < 0)
					{
						point2D2.x *= -1;
						point2D2.y *= -1;
						this.ply_next_pos_set(app, point2D2.x, point2D2.y, num);
						app.ply_next_pos_disp_x = -1;
						app.ply_next_pos_disp_y = -1;
					}
					else
					{
						this.ply_next_pos_set(app, point2D2.x, point2D2.y, num);
					}
					num2 = point2D2.x;
					num3 = point2D2.y;
					// If GSYS already has a first waypoint, it overrides the final target with
					// talk id -2.
					point2D = GSYS.next_map_posi_ctrl((int)app.gchr_x[(int)app.plyIdx], (int)app.gchr_y[(int)app.plyIdx]);
					if (point2D.x != -1)
					{
						this.ply_next_pos_set(app, point2D.x, point2D.y, -2);
					}
					app.ply_next_pos_wait = 0;
					app.ply_next_pos_set_wait = 8;
				}
				else
				{
					// A failed route clears both the current and last touch, so the flick-end
					// reuse above cannot retry it.
					this.touch_pos_x[0] = (this.touch_pos_y[0] = (this.last_touch_pos_x[0] = (this.last_touch_pos_y[0] = -1)));
				}
			}
			// While ply_next_pos_wait is nonzero the route state is reset and the tap is consumed.
			if (app.ply_next_pos_wait != 0)
			{
				GSYS.route_ctrl_init(0);
				this.touch_pos_x[0] = -1;
				this.touch_pos_y[0] = -1;
			}
		}
		// With no target, on grid alignment, the next GSYS waypoint is requested. It is stored
		// with -2 unless it equals the current snapped cell. With no waypoint, -3 is passed along
		// with x -1.
		if (((int)app.ply_next_pos_x == -1 || (int)app.ply_next_pos_y == -1) && (int)app.gchr_x[(int)app.plyIdx] % 30 == 0 && (int)app.gchr_y[(int)app.plyIdx] % 30 == 0)
		{
			point2D = GSYS.next_map_posi_ctrl((int)app.gchr_x[(int)app.plyIdx], (int)app.gchr_y[(int)app.plyIdx]);
			if (point2D.x != -1)
			{
				if ((int)point2D.x != (int)app.gchr_x[(int)app.plyIdx] / 30 * 30 || (int)point2D.y != (int)app.gchr_y[(int)app.plyIdx] / 30 * 30)
				{
					this.ply_next_pos_set(app, point2D.x, point2D.y, -2);
				}
			}
			else
			{
				this.ply_next_pos_set(app, point2D.x, point2D.y, -3);
			}
		}
		else if ((int)app.ply_next_pos_x == (int)app.gchr_x[(int)app.plyIdx] && (int)app.ply_next_pos_y == (int)app.gchr_y[(int)app.plyIdx])
		{
			// Standing exactly on the target advances to the next waypoint in the same way.
			point2D = GSYS.next_map_posi_ctrl((int)app.gchr_x[(int)app.plyIdx], (int)app.gchr_y[(int)app.plyIdx]);
			if (point2D.x != -1)
			{
				if ((int)point2D.x != (int)app.gchr_x[(int)app.plyIdx] / 30 * 30 || (int)point2D.y != (int)app.gchr_y[(int)app.plyIdx] / 30 * 30)
				{
					this.ply_next_pos_set(app, point2D.x, point2D.y, -2);
				}
			}
			else
			{
				this.ply_next_pos_set(app, point2D.x, point2D.y, -3);
			}
		}
		// Tap movement produces bits only when no real key is pressed and no wait is pending;
		// otherwise the target and the route are dropped.
		if (mjoy == 0 && app.ply_next_pos_wait == 0)
		{
			mjoy = this.ply_next_pos_key_get(app);
		}
		else if (app.ply_next_pos_x != -1 || app.ply_next_pos_y != -1)
		{
			this.ply_next_pos_init(app);
			GSYS.route_ctrl_init(1);
		}
		// No target remains, so the marker and talk id are cleared and ply_next_pos_key stays 0.
		if ((int)app.ply_next_pos_x == -1 && (int)app.ply_next_pos_y == -1)
		{
			app.ply_next_pos_disp_x = -1;
			app.ply_next_pos_disp_y = -1;
			app.ply_next_talk_id = -1;
			return;
		}
		app.ply_next_pos_key = mjoy;
	}

	private void ply_next_pos_set2(GameLib app, int x, int y, int talk_id)
	{
		// Coordinates are narrowed to short; the displayed marker copy starts equal to the target.
		app.ply_next_pos_x = (short)x;
		app.ply_next_pos_y = (short)y;
		app.ply_next_pos_disp_x = app.ply_next_pos_x;
		app.ply_next_pos_disp_y = app.ply_next_pos_y;
		app.ply_next_talk_id = (short)talk_id;
	}

	private void ply_next_pos_add(GameLib app, int ofx, int ofy)
	{
		// Target and marker are shifted by the same offset.
		app.ply_next_pos_x += (short)ofx;
		app.ply_next_pos_y += (short)ofy;
		app.ply_next_pos_disp_x += (short)ofx;
		app.ply_next_pos_disp_y += (short)ofy;
	}

	private void ply_next_pos_init2(GameLib app)
	{
		// -1 on both axes is the no-target state tested throughout this file.
		app.ply_next_pos_x = (app.ply_next_pos_y = -1);
		app.ply_next_pos_disp_x = (app.ply_next_pos_disp_y = -1);
		app.ply_next_talk_id = -1;
		app.ply_next_pos_key = 0L;
		app.ply_next_move_not_cnt = 0;
	}

	/// <summary>
	/// Unlike ply_next_pos_key_get, both axes may be set at once. Example: speed 4 with dx -10 and
	/// dy 6 gives 128 | 8.
	/// </summary>
	private int ply_next_pos_key_get2(GameLib app)
	{
		int num = 0;
		int num2 = (int)app.gchr_spd[(int)app.plyIdx];
		if ((int)app.ply_next_pos_x >= 0)
		{
			int num3 = (int)(app.ply_next_pos_x - app.gchr_x[(int)app.plyIdx]);
			if (num3 <= -num2)
			{
				num |= 128;
			}
			else if (num3 >= num2)
			{
				num |= 64;
			}
		}
		if ((int)app.ply_next_pos_y >= 0)
		{
			int num4 = (int)(app.ply_next_pos_y - app.gchr_y[(int)app.plyIdx]);
			if (num4 <= -num2)
			{
				num |= 1;
			}
			else if (num4 >= num2)
			{
				num |= 8;
			}
		}
		return num;
	}

	/// <summary>
	/// Direct tap path: no zoom handling, no routing, no stall check. The tapped cell itself
	/// becomes the target, and spd rather than the character speed decides arrival.
	/// </summary>
	private void touch_pos_chg_key2(GameLib app, ref int mjoy, int spd)
	{
		int num2 = -1;
		app.ply_next_pos_key = 0L;
		if (this.flick_end_flg != 0 && this.touch_pos_x[0] == -1 && this.last_touch_pos_x[0] != -1)
		{
			this.touch_pos_x[0] = this.last_touch_pos_x[0];
			this.touch_pos_y[0] = this.last_touch_pos_y[0];
		}
		if (this.touch_pos_x[0] != -1 && this.flick_start_x[0] == -1)
		{
			// Example: touch x 130 with scr_x 50 gives 180, which floors to 120.
			int num3 = (this.touch_pos_x[0] + (int)app.scr_x) / 60 * 60;
			int num4 = (this.touch_pos_y[0] + (int)app.scr_y) / 60 * 60;
			int num5 = this.map_hit_get(app, (int)app.plyIdx, num3 / 60, num4 / 60);
			if (app.scr_flg[37] == 0)
			{
				// The same classification as touch_pos_chg_key, except there is no box check and a
				// tile value >= atrWlk[1] gives 9999.
				num2 = this.chr_hit_chk(app, (int)app.plyIdx, (short)num3, (short)num4, 0);
				if (num2 < 0)
				{
					int num6 = this.gctrl_worp_idx_search2(app, (short)app.plyIdx, (short)num3, (short)(num4 + 60));
					if (num6 >= 0 && (int)app.worp_muki[num6] > 3)
					{
						num4 += 60;
						num2 = 1000 + num6;
					}
					else if ((int)num5 >= (int)app.atrWlk[1])
					{
						num2 = 9999;
					}
					else
					{
						num6 = this.gctrl_worp_idx_search(app, (short)app.plyIdx, (short)num3, (short)num4);
						if (num6 >= 0)
						{
							num2 = 1000 + num6;
						}
					}
				}
				else if (app.scr_hensu[299] == 0 && num2 == 1)
				{
					if ((int)num5 >= (int)app.atrWlk[1])
					{
						num2 = 9999;
					}
					else
					{
						num2 = -1;
					}
				}
			}
			else if ((int)num5 >= (int)app.atrWlk[1])
			{
				num2 = 9999;
			}
			// A tap made while ply_next_pos_wait is nonzero is dropped rather than queued.
			if ((int)app.ply_next_pos_wait == 0)
			{
				this.ply_next_pos_set(app, num3, num4, num2);
			}
			else
			{
				this.touch_pos_x[0] = -1;
				this.touch_pos_y[0] = -1;
			}
		}
		// Each axis within spd of the target is cleared on its own. Example: spd 8 and dx 5 sets x
		// to -1; once both axes are -1, the block below clears the rest.
		if (mjoy == 0)
		{
			if ((int)app.ply_next_pos_x >= 0)
			{
				int num7 = (int)(app.ply_next_pos_x - app.gchr_x[(int)app.plyIdx]);
				if (num7 <= -spd)
				{
					mjoy |= 128;
				}
				else if (num7 >= spd)
				{
					mjoy |= 64;
				}
				else
				{
					app.ply_next_pos_x = -1;
				}
			}
			if ((int)app.ply_next_pos_y >= 0)
			{
				int num8 = (int)(app.ply_next_pos_y - app.gchr_y[(int)app.plyIdx]);
				if (num8 <= -spd)
				{
					mjoy |= 1;
				}
				else if (num8 >= spd)
				{
					mjoy |= 8;
				}
				else
				{
					app.ply_next_pos_y = -1;
				}
			}
		}
		else if ((int)app.ply_next_pos_x != -1 || (int)app.ply_next_pos_y != -1)
		{
			// Real key input cancels any tap target.
			this.ply_next_pos_init2(app);
		}
		if ((int)app.ply_next_pos_x == -1 && (int)app.ply_next_pos_y == -1)
		{
			app.ply_next_pos_disp_x = -1;
			app.ply_next_pos_disp_y = -1;
			app.ply_next_talk_id = -1;
			return;
		}
		app.ply_next_pos_key = mjoy;
	}

	/// <summary>
	/// Menu state machine on app.selGrp: 0 picks a course, 1 picks a level, 2 asks for
	/// confirmation, 3 reports too little gold. A row of tougijyou_info_tbl is selEqu * 3 + selMnu;
	/// column 1 is the fee charged and column 0 is the level shown.
	/// </summary>
	private void tougijyou_ctrl(GameLib app)
	{
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		app.cptDrw |= 262144;
		if (app.selGrp == 0)
		{
			// A direct selection trigger, accepted only while none of the joyCnt bits in 1225 are
			// held, moves the cursor there. num2 then makes it count as a confirm below.
			if ((app.joyCnt & 1225L) == 0L && (app.joyTrg & 126976L) != 0L)
			{
				num = this.get_sc_key_idx(app.joyTrg & 126976L);
				app.selEqu = (short)num;
				this.sel_ctrl_init(app, 1, (int)app.selEqu, (int)app.selMax);
				num2 = 1;
			}
			if ((app.joyTrg & 256L) != 0L)
			{
				this.snd_req_sub(app, 17, 1);
				num3 = 1;
			}
			else if ((app.joyTrg & 1024L) != 0L || num2 != 0)
			{
				// Course 0 is always open; course n needs scr_flg[104 + (n-1) * 3] set. Example:
				// course 2 checks flag 107.
				if (app.selEqu == 0 || app.scr_flg[104 + (int)(app.selEqu - 1) * 3] != 0)
				{
					this.snd_req_sub(app, 16, 1);
					app.selGrp += 1;
					app.selMnu = 0;
					this.sel_ctrl_init(app, 1, (int)app.selMnu, 3);
				}
			}
			else
			{
				num = (int)app.selEqu;
				app.selEqu = (short)this.sel_ctrl(app);
			}
			if (num3 != 0)
			{
				// Leaving the menu writes 99 into scr_hensu[18] in place of a course index.
				app.scr_hensu[18] = 99;
				app.scr_hensu[276] = 1;
				app.scr_hensu[277] = 0;
				app.not_flip_cnt = 1;
				return;
			}
		}
		else if ((int)app.selGrp == 1)
		{
			if ((app.joyCnt & 1225L) == 0L && (app.joyTrg & 61440L) != 0L)
			{
				num = this.get_sc_key_idx(app.joyTrg & 61440L);
				app.selMnu = (short)num;
				this.sel_ctrl_init(app, 1, (int)app.selMnu, (int)app.selMax);
				num2 = 1;
			}
			if ((app.joyTrg & 256L) != 0L)
			{
				this.snd_req_sub(app, 17, 1);
				num3 = 1;
			}
			else if ((app.joyTrg & 1024L) != 0L || num2 != 0)
			{
				// Level 0 is always open; level m of course e needs scr_flg[102 + e * 3 + m - 1].
				// Example: e 1, m 2 checks 106.
				if (app.selMnu == 0 || app.scr_flg[102 + (int)app.selEqu * 3 + (int)app.selMnu - 1] != 0)
				{
					this.snd_req_sub(app, 16, 1);
					app.selGrp += 1;
					app.selAsk = 0;
					this.sel_ctrl_init(app, 1, (int)app.selAsk, 2);
				}
			}
			else
			{
				num = (int)app.selMnu;
				app.selMnu = (short)this.sel_ctrl(app);
			}
			// Backing out returns to the course list with its four entries.
			if (num3 != 0)
			{
				app.selGrp -= 1;
				num = 4;
				this.sel_ctrl_init(app, 1, (int)app.selEqu, num);
			}
		}
		else if ((int)app.selGrp == 3)
		{
			// From the gold message, any trigger in the mask returns to the level list.
			if ((app.joyTrg & 5376L) != 0L)
			{
				this.snd_req_sub(app, 16, 1);
				app.selGrp = 1;
				this.sel_ctrl_init(app, 1, (int)app.selMnu, 3);
				return;
			}
		}
		else
		{
			if ((app.joyCnt & 1225L) == 0L && (app.joyTrg & 12288L) != 0L)
			{
				num = this.get_sc_key_idx(app.joyTrg & 12288L);
				app.selAsk = (short)num;
				this.sel_ctrl_init(app, 1, (int)app.selAsk, 2);
				num2 = 1;
			}
			if ((app.joyTrg & 256L) != 0L || (app.joyTrg & 1024L) != 0L || num2 != 0)
			{
				if ((app.joyTrg & 256L) != 0L)
				{
					this.snd_req_sub(app, 17, 1);
				}
				else
				{
					this.snd_req_sub(app, 16, 1);
				}
				// Backing out, or answer 0, returns to the level list; any other answer goes on to
				// the gold check.
				if ((app.joyTrg & 256L) != 0L || app.selAsk == 0)
				{
					app.selGrp -= 1;
					this.sel_ctrl_init(app, 1, (int)app.selMnu, 3);
					return;
				}
				// Gold read from scr_hensu slot 308 must cover the fee. On success the course and
				// level are stored in scr_hensu[18] and [19], and the fee is subtracted by adding
				// its negation; otherwise state 3 shows the message.
				if (this.sint_get(app, app.scr_hensu, 308) >= this.tougijyou_info_tbl[(int)(app.selEqu * 3 + app.selMnu), 1])
				{
					app.scr_hensu[18] = (short)app.selEqu;
					app.scr_hensu[19] = (short)app.selMnu;
					app.scr_hensu[276] = 1;
					app.scr_hensu[277] = 0;
					app.scr_flg[142] = 1;
					app.scr_hensu[48] = 0;
					this.hen_gold_add(app, this.tougijyou_info_tbl[(int)(app.selEqu * 3 + app.selMnu), 1] * -1);
					app.not_flip_cnt = 1;
					return;
				}
				app.selGrp = 3;
				return;
			}
			else
			{
				app.selAsk = (short)this.sel_ctrl(app);
			}
		}
	}

	/// <summary>
	/// Draws the menu matching app.selGrp, and the gold held in the top right every frame.
	/// Highlighting requires app.sys_save[31] != 0, and locked entries use style 4 with grey text
	/// while keeping bit 16384.
	/// </summary>
	private void tougijyou_draw(GameLib app)
	{
		int num = 50;
		int num2 = 175;
		this.window_draw(app, 0, 0, 960, 640, 8, 5, 100);
		this.window_draw(app, 50, 175, 860, 330, 1, 6, 100);
		this.menu_title_draw(app, 333, 7);
		if (app.selGrp == 0)
		{
			this.__setColor(app, 16777215);
			this.setShadowColor(app, 0);
			if (gameSystem.japan)
			{
				this.drawString_sub(app, "どのコースに挑みますか？", num + 430, num2 + 22, 9);
			}
			else
			{
				this.drawString_sub(app, "Challenge which course?", num + 430, num2 + 22, 9);
			}
			this.__setColor(app, 16756736);
			if (gameSystem.japan)
			{
				this.drawString_sub(app, "参加ＧＯＬＤ", num + 430, num2 + 180, 9);
				this.drawString_sub(app, "想定レベル", num + 430, num2 + 250, 9);
			}
			else
			{
				this.drawString_sub(app, "Fee: ", num + 430, num2 + 180, 9);
				this.drawString_sub(app, "Recommended level: ", num + 430, num2 + 250, 9);
			}
			this.__setColor(app, 16777215);
			int num3 = 4;
			// Row 2 of sel_btn_pos_tbl lays out four buttons, and row 1 below lays out three.
			int num4 = num3 - 2;
			for (int i = 0; i < num3; i++)
			{
				this.__setColor(app, 16777215);
				int num5 = 2;
				int num6 = 1;
				if (i == (int)app.selEqu && app.sys_save[31] != 0)
				{
					num5 = 0;
					num6 |= 16384;
					this.__setColor(app, 16776960);
				}
				int num7 = 12 + i;
				if (i > 0 && app.scr_flg[104 + (i - 1) * 3] == 0)
				{
					num6 = 4 | (num6 & 16384);
					this.__setColor(app, 9737364);
				}
				this.window_draw(app, num + (int)this.sel_btn_pos_tbl[num4, 0] + i * (int)this.sel_btn_pos_tbl[num4, 2], num2 + 100, (int)this.sel_btn_pos_tbl[num4, 1], 70, num6, num5, 100);
				if (gameSystem.japan)
				{
					this.drawString_sub(app, this.tougijyou_cup_tbl[i], num + (int)this.sel_btn_pos_tbl[num4, 0] + i * (int)this.sel_btn_pos_tbl[num4, 2] + (int)this.sel_btn_pos_tbl[num4, 1] / 2, num2 + 100 + 23, 9);
				}
				else
				{
					this.drawString_sub(app, this.e_tougijyou_cup_tbl[i], num + (int)this.sel_btn_pos_tbl[num4, 0] + i * (int)this.sel_btn_pos_tbl[num4, 2] + (int)this.sel_btn_pos_tbl[num4, 1] / 2, num2 + 100 + 23, 9);
				}
				this.__setColor(app, 16777215);
				// The fee shown for each course is that of its first level, row i * 3.
				this.draw_kazu_str_sub(app, (int)this.tougijyou_info_tbl[i * 3, 1], 1, num + 165 + i * 200, num2 + 210, 1, 9, 19);
				this.drawString_sub(app, "～", num + 190 + i * 200, num2 + 210, 9);
				this.drawString_sub(app, "Ｌｖ．" + this.get_str_large_num(app, this.tougijyou_info_tbl[i * 3, 0], 1) + "～", num + 130 + i * 200, num2 + 255 + 25, 9);
				if (num7 != 0)
				{
					// Touch area 12 + i matches the button drawn at the same rectangle.
					this.sys_key_req((int)num7, num + (int)this.sel_btn_pos_tbl[num4, 0] + i * (int)this.sel_btn_pos_tbl[num4, 2], num2 + 100, (int)this.sel_btn_pos_tbl[num4, 1], 70, 1, 2);
				}
			}
		}
		else
		{
			if (gameSystem.japan)
			{
				this.__setColor(app, 16777215);
				this.drawString_sub(app, "どのコースに挑みますか？", num + 430, num2 + 22, 9);
				this.__setColor(app, 16756736);
				this.drawString_sub(app, "参加ＧＯＬＤ", num + 430, num2 + 180, 9);
				this.drawString_sub(app, "想定レベル", num + 430, num2 + 250, 9);
				this.__setColor(app, 16777215);
			}
			else
			{
				this.__setColor(app, 16777215);
				this.drawString_sub(app, "Challenge which course?", num + 430, num2 + 22, 9);
				this.__setColor(app, 16756736);
				this.drawString_sub(app, "Fee: ", num + 430, num2 + 180, 9);
				this.drawString_sub(app, "Recommended level: ", num + 430, num2 + 250, 9);
				this.__setColor(app, 16777215);
			}
			int num3 = 1;
			for (int i = 0; i < 3; i++)
			{
				this.__setColor(app, 16777215);
				int num5 = 2;
				int num6 = 1;
				if (i == (int)app.selMnu && app.sys_save[31] != 0)
				{
					num5 = 0;
					if (app.selGrp == 1)
					{
						num6 |= 16384;
					}
					this.__setColor(app, 16776960);
				}
				if (i > 0 && app.scr_flg[102 + (int)app.selEqu * 3 + i - 1] == 0)
				{
					num6 = 4 | (num6 & 16384);
					this.__setColor(app, 9737364);
				}
				// Level buttons take touches only in state 1, so the confirmation dialog is not
				// tapped through.
				if (app.selGrp == 1)
				{
					this.sys_key_req((int)(12 + i), num + (int)this.sel_btn_pos_tbl[num3, 0] + i * (int)this.sel_btn_pos_tbl[num3, 2], num2 + 100, (int)this.sel_btn_pos_tbl[num3, 1], 70, 1, 2);
				}
				this.window_draw(app, num + (int)this.sel_btn_pos_tbl[num3, 0] + i * (int)this.sel_btn_pos_tbl[num3, 2], num2 + 100, (int)this.sel_btn_pos_tbl[num3, 1], 70, num6, num5, 100);
				if (gameSystem.japan)
				{
					this.drawString_sub(app, this.tougijyou_level_tbl[i], num + (int)this.sel_btn_pos_tbl[num3, 0] + i * (int)this.sel_btn_pos_tbl[num3, 2] + (int)this.sel_btn_pos_tbl[num3, 1] / 2, num2 + 100 + 23, 9);
				}
				else
				{
					this.drawString_sub(app, this.e_tougijyou_level_tbl[i], num + (int)this.sel_btn_pos_tbl[num3, 0] + i * (int)this.sel_btn_pos_tbl[num3, 2] + (int)this.sel_btn_pos_tbl[num3, 1] / 2, num2 + 100 + 23, 9);
				}
				this.__setColor(app, 16777215);
				this.draw_kazu_str_sub(app, (int)this.tougijyou_info_tbl[(int)(app.selEqu * 3 + i), 1], 1, num + 205 + i * 255, num2 + 210, 1, 9, 19);
				this.drawString_sub(app, "Ｌｖ．" + this.get_str_large_num(app, this.tougijyou_info_tbl[(int)(app.selEqu * 3 + i), 0], 1), num + 177 + i * 255, num2 + 255 + 25, 9);
			}
			if ((int)app.selGrp == 2)
			{
				this.window_draw(app, 80, 160, 800, 240, 1, 6, 100);
				this.__setColor(app, 16777215);
				string text;
				if (gameSystem.japan)
				{
					text = string.Format("{0}･{1}に挑戦しますか?", this.tougijyou_cup_tbl[(int)app.selEqu], this.tougijyou_level_tbl[(int)app.selMnu]);
				}
				else
				{
					text = string.Format("Challenge {0}･{1}?", this.e_tougijyou_cup_tbl[(int)app.selEqu], this.e_tougijyou_level_tbl[(int)app.selMnu]);
				}
				this.drawStringCenter(text, 480, 188);
				for (int i = 0; i < 2; i++)
				{
					this.__setColor(app, 16777215);
					int num5 = 2;
					int num6 = 1;
					if (i == (int)app.selAsk && app.sys_save[31] != 0)
					{
						num5 = 0;
						num6 |= 16384;
						this.__setColor(app, 16776960);
					}
					this.draw_win_cur_area(app, 130 + i * 400, 260, 300, 70, num6, num5, (long)(12 + i));
					if (gameSystem.japan)
					{
						this.drawString_sub(app, gameSystem.ask_str[i], 280 + i * 400, 283, 9);
					}
					else
					{
						this.drawString_sub(app, gameSystem.e_ask_str[i], 280 + i * 400, 283, 9);
					}
				}
			}
			else if ((int)app.selGrp == 3)
			{
				this.window_draw(app, 80, 160, 800, 240, 1, 6, 100);
				this.__setColor(app, 16777215);
				if (gameSystem.japan)
				{
					this.drawStringCenter("ＧＯＬＤが足りません！", 480, 268);
				}
				else
				{
					this.drawStringCenter("Not enough money!", 480, 268);
				}
				// The pattern cycles 328 to 332, changing every 4 ticks of sysTim.
				this.draw_ptn(app, 94, 790, 328 + app.sysTim / 4 % 5);
				// A full-screen area with id 12, so a tap anywhere registers.
				this.sys_key_req(12, (int)(-(int)this.screen_ofx), (int)(-(int)this.screen_ofy), this.screen_width, this.screen_height, 1, 2);
			}
		}
		this.draw_ptn_sub(app, 111, 661, 11, 100, 100, 0);
		this.__setColor(app, 16756736);
		if (gameSystem.japan)
		{
			this.drawString_sub(app, "所持金", 690, 11, 8);
			this.drawString_sub(app, "ＧＯＬＤ", 846, 43, 8);
		}
		else
		{
			this.drawString_sub(app, "Gold", 690, 11, 8);
			this.drawString_sub(app, "G", 846, 43, 8);
		}
		this.__setColor(app, 16777215);
		this.draw_kazu_str_sub(app, this.sint_get(app, app.scr_hensu, 308), 1, 818, 43, 1, 8, 19);
	}

	private void msg_rireki_init(GameLib app)
	{
		// Empty text with name index -1 marks an unused log slot.
		for (int i = 0; i < 50; i++)
		{
			app.scr_keep_msg[i] = string.Empty;
			app.scr_keep_name_idx[i] = -1;
		}
		app.keep_scr_name = string.Empty;
		app.scr_keep_msg_idx = 0;
	}

	private void msg_rireki_set(GameLib app)
	{
		for (int i = 0; i < 4; i++)
		{
			if (app.save_now_scr_msg[i] != string.Empty && app.save_now_scr_msg[i] != " ")
			{
				if (app.scr_keep_msg_idx == 50)
				{
					for (int j = 1; j < 50; j++)
					{
						app.scr_keep_msg[j - 1] = app.scr_keep_msg[j];
						app.scr_keep_name_idx[j - 1] = app.scr_keep_name_idx[j];
					}
					app.scr_keep_msg_idx -= 1;
				}
				app.scr_keep_msg[(int)app.scr_keep_msg_idx] = app.save_now_scr_msg[i];
				app.scr_keep_name_idx[(int)app.scr_keep_msg_idx] = -1;
				if (i == 0)
				{
					app.scr_keep_name_idx[(int)app.scr_keep_msg_idx] = 1;
					app.keep_scr_name = app.save_now_scr_msg[i];
				}
				app.save_now_scr_msg[i] = string.Empty;
				app.scr_keep_msg_idx += 1;
			}
			app.now_scr_msg[i] = string.Empty;
			app.key_zero_cnt_time = 0;
		}
	}

	private void rireki_init(GameLib app)
	{
		app.itemIdx = 0;
		// The view starts 17 entries before the end, at 32 per entry, clamped at 0. Example: 30
		// entries give 13 * 32 = 416, and 10 entries give 0.
		app.itemIdxSta = (int)(app.scr_keep_msg_idx - 17) * 32;
		if ((int)app.itemIdxSta < 0)
		{
			app.itemIdxSta = 0;
		}
		app.sftKeyChg2 = 0;
		app.rireki_disp_flg = 1;
		app.genCnt = 0;
		app.genFlg = 10;
		if (gameSystem.japan)
		{
			app.menu_title = "履歴";
			return;
		}
		app.menu_title = "History";
	}
}
