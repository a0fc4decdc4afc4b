public partial class gameSystem
{
	/// <summary>
	/// Checks where a thrown character num can land when pushed masu cells from oya's position
	/// along oya's facing. The start is snapped to the step grid, then the code walks forward in
	/// sub-steps, testing two leading corners of num's box against map bounds, tile attributes,
	/// other characters and height changes. On success it stores the landing point in throw_chk_pos
	/// and returns 1. Otherwise it returns -1 (off-map on the first pass), -4 (height step) or -5
	/// (moved less than one cell or not at all).
	/// </summary>
	private int chr_throw_chk_sub(GameLib app, int num, int masu, int ofsy, int oya)
	{
		int a, b, c, d, e, f, g, h, i, p, r, u, v, w, x, y, ah, @as, aw, bg, by, cb, ch;
		int[] cw = new int[2];
		int[] cx = new int[2];
		int[] cy = new int[2];
		int[] @do = new int[2];
		f = g = 0;
		@as = 0;
		w = bg = x = ch = cb = 0;
		a = app.gchr_muki[oya];
		p = app.gchr_atr_size_x[num] - 1;
		r = app.gchr_atr_size_y[num] - 1;
		int dx, dy, ed, ev;
		int ex = app.gchr_object_x[oya];
		int ey = app.gchr_object_y[oya];
		int hp = KEY_DIR_18;
		if (num == app.ply_sub_num) {
			hp = KEY_DIR_18;
		}
		// Rounds ex to the nearest multiple of hp, using the distance down (dx) and the distance
		// up (ed). For example, with a step of 20, ex = 47 gives dx = 7 and ed = 13, so it snaps
		// down to 40, while ex = 55 gives dx = 15 and ed = 5, so it rounds up to 60.
		dx = ex - ex / hp * hp;
		if (dx < 0) {
			dx *= -1;
		}
		ed = (ex / hp + 1) * hp - ex;
		if (ed < 0) {
			ed *= -1;
		}
		if (dx < ed) {
			if (dx < hp) {
				ex = ex / hp * hp;
			}
		}
		else if (ed < hp) {
			ex = (ex + hp - 1) / hp * hp;
		}
		// h and i hold the last accepted position; the snapped start is the fallback result.
		h = ex;
		ey += ofsy;
		dy = ey - ey / hp * hp;
		if (dy < 0) {
			dy *= -1;
		}
		ev = (ey / hp + 1) * hp - ey;
		if (ev < 0) {
			ev *= -1;
		}
		if (dy < ev) {
			if (dy < hp) {
				ey = ey / hp * hp;
			}
		}
		else if (ev < hp) {
			ey = (ey + hp - 1) / hp * hp;
		}
		i = ey;
		// With a zero distance, characters 0 and 1 and the bomb character are accepted at oya's
		// current position without any map test.
		if (masu == 0) {
			if (num < 2 || app.bomb_chr_idx != -1 && num == app.bomb_chr_idx) {
				app.throw_chk_pos[0] = app.gchr_x[oya];
				app.throw_chk_pos[1] = app.gchr_y[oya];
				return 1;
			}
		}
		by = masu * 6 + 2;
		for (aw = 0; aw < by; aw++) {
			ah = 60 / cel_move_cnt * (aw + x);
			if (ah >= masu * 60) {
				ah = masu * 60;
			}
			f = muki_pos_get(app, 0, (short)ex, (sbyte)a, ah);
			g = muki_pos_get(app, 1, (short)ey, (sbyte)a, ah);
			ch = @do[1] = @do[0] = 0;
			int ht;
			// Tests two corners picked by move_point_tbl for the facing: 0 is the top-left corner,
			// 1 adds the width, 2 adds the height and 3 adds both. The same offsets go onto the
			// last accepted position (d, e) for the shape checks.
			for (y = 0; y < 2; y++) {
				b = f;
				c = g;
				d = h;
				e = i;
				switch (move_point_tbl[a][y]) {
				case 1:
					b += p;
					d += p;
					break;
				case 2:
					c += r;
					e += r;
					break;
				case 3:
					b += p;
					c += r;
					d += p;
					e += r;
					break;
				}
				u = b / 60;
				v = c / 60;
				// Leaving the map ends the whole check with -1 when no extra sub-step has been
				// taken yet (x == 0). After a detour it only truncates the walk.
				if (b < 0 || c < 0 || map_over_chk(app, num, u, v)) {
					if (x == 0) {
						@do[y] = @as = -1;
						break;
					}
					by = aw;
					ch = -1;
				}
				else {
					// Keeps the low 12 bits of the tile as its attribute. An attribute above
					// atrWlk[KEY_DIR_8] blocks (-2) unless the hedge, L-shape or block sub-check
					// for its range returns negative, which clears the block.
					cy[y] = app.map_data[u][v] & 4095;
					if (cy[y] > app.atrWlk[KEY_DIR_8]) {
						@do[y] = -2;
						if (cy[y] > app.atrWlk[KEY_DIR_10]) {
							if (cy[y] <= app.atrWlk[11]) {
								if (hedge_hit_chk(app, cy[y], move_point_tbl[a][y], d, e, b, c, u, v) < 0) {
									@do[y] = 0;
								}
							}
							else if (cy[y] <= app.atrWlk[KEY_DIR_3]) {
								if (L_hit_chk(app, cy[y], move_point_tbl[a][y], d, e, b, c, u, v) < 0) {
									@do[y] = 0;
								}
							}
							else if (cy[y] <= app.atrWlk[KEY_DIR_7]) {
								if (blk_hit_chk(app, cy[y], move_point_tbl[a][y], f, g, p, r, u, v) < 0) {
									@do[y] = 0;
								}
							}
						}
						if (@do[y] < 0) {
							by = aw;
							ch = -1;
						}
					}
					// Character collisions count only from the second iteration. For num >= 2,
					// oya, ply_sub_num and char type 1 are ignored; for num < 2, any hit blocks.
					if (num >= 2) {
						if (aw > 0) {
							ht = chr_hit_chk_throw(app, num, (short)b, (short)c, 1);
							if (ht >= 0 && ht != oya && ht != app.ply_sub_num && app.gchr_char_type[ht] != 1) {
								by = aw;
								ch = -2;
							}
						}
					}
					else if (aw > 0 && chr_hit_chk_throw(app, num, (short)b, (short)c, 1) >= 0) {
						by = aw;
						ch = -2;
					}
					// Compares the cell height under each corner with oya's stored corner height
					// from chr_height_set. cb is the rise, and 888 marks a pending one-level
					// climb.
					cw[y] = app.map_dat_height[u][v] & KEY_DIR_3;
					if (cw[y] != app.gchr_height[oya][(int)move_point_tbl[a][y]] && cb != 888 && @do[y] >= 0 && ch >= 0) {
						cb = cw[y] - app.gchr_height[oya][(int)move_point_tbl[a][y]];
						if (cb > 0) {
							// Rising onto tiles in atrWlk[1]..atrWlk[KEY_DIR_8] with at least 6
							// iterations left and an odd facing marks a detour (99); otherwise the
							// walk stops.
							if (cy[y] >= app.atrWlk[1] && cy[y] <= app.atrWlk[KEY_DIR_8]) {
								if (by - aw >= 6 && (a & 1) == 1) {
									@do[y] = 99;
								}
								else {
									by = aw;
									ch = -3;
								}
							}
							else if (aw > 1 || cb != 1) {
								by = aw;
								ch = -4;
							}
							if (cb == 1) {
								@do[y] = 888;
							}
						}
						else {
							if (app.oldMapX[y] != u || app.oldMapY[y] != v) {
								if (cx[y] != cw[y] && by - aw < 6) {
									by = aw;
									ch = -5;
								}
								app.oldMapX[y] = u;
								app.oldMapY[y] = v;
								cx[y] = cw[y];
								bg = 0;
							}
							@do[y] = 999;
						}
					}
				}
			}
			// The inner loop only exits early through the off-map break, so this returns -1.
			if (y < 2) {
				f = h;
				g = i;
				return @do[y];
			}
			w = app.atrWlk[KEY_DIR_11];
			if (ch >= 0) {
				if (cy[0] < app.atrWlk[KEY_DIR_11] || cy[1] < app.atrWlk[KEY_DIR_11]) {
					w = app.atrWlk[KEY_DIR_11] - 1;
				}
			}
			if (ch >= 0) {
				if (@do[0] == 888 || @do[1] == 888) {
					cb = 888;
				}
			}
			if (@do[0] == 999 || @do[1] == 999) {
				bg++;
			}
			// When the two corners stand at different heights near the end of the walk, or when
			// both tiles are below atrWlk[KEY_DIR_11], the walk reverts to the last accepted
			// position and stops. A pending climb turns into -4.
			if (cw[0] != cw[1] && (by - aw < 6 || cy[0] < app.atrWlk[KEY_DIR_11] && cy[1] < app.atrWlk[KEY_DIR_11])) {
				if (w == app.atrWlk[KEY_DIR_11] || cb == 888) {
					f = h;
					g = i;
					if (cb == 888) {
						@as = -4;
					}
					break;
				}
			}
			else if (ch < 0) {
				f = h;
				g = i;
				if (cb == 888) {
					cb = 0;
					@as = -4;
					break;
				}
			}
			else if (cw[0] == cw[1] && @do[0] != 99 && @do[1] != 99) {
				if (bg == 0 || bg >= 6) {
					h = f;
					i = g;
				}
			}
			// A detour on facings 1 and 3 repeats the same iteration index one sub-step further
			// out, with one fewer iteration left.
			if (@do[0] == 99 || @do[1] == 99) {
				if (a == 1 || a == 3) {
					x++;
					by--;
					aw--;
				}
			}
			else if (cb == 888) {
				by = 7;
			}
		}
		if (@as < 0) {
			return @as;
		}
		// Fewer than one cell's worth of iterations remaining means the throw is too short.
		if (by * (60 / cel_move_cnt) < 60) {
			return -5;
		}
		if (f == app.gchr_object_x[oya] && g == app.gchr_object_y[oya]) {
			return -5;
		}
		app.throw_chk_pos[0] = (short)f;
		app.throw_chk_pos[1] = (short)g;
		return 1;
	}

	/// <summary>
	/// Clears the per-corner cell memory used by chr_throw_chk_sub and the six entries of
	/// ply_act_mov_sub.
	/// </summary>
	private void ply_status_init(GameLib app)
	{
		int a = 0;
		for (; a < 2; a++) {
			app.oldMapX[a] = app.oldMapY[a] = 0;
		}
		a = 0;
		for (; a < 6; a++) {
			app.ply_act_mov_sub[a] = 0;
		}
	}

	private bool psh_chk(GameLib app, int num)
	{
		// Returns true for every num.
		return true;
	}

	/// <summary>
	/// Runs the point test in normal mode, ascending scan with no excluded index.
	/// </summary>
	public int chr_hit_chk(GameLib app, int num, short x, short y, int mod)
	{
		return chr_hit_chk_sub(app, num, x, y, mod, 0, -1);
	}

	/// <summary>
	/// Runs the point test in throw mode, descending scan, where move-type-9 characters are
	/// skipped.
	/// </summary>
	private int chr_hit_chk_throw(GameLib app, int num, short x, short y, int mod)
	{
		return chr_hit_chk_sub(app, num, x, y, mod, 1, -1);
	}

	/// <summary>
	/// Returns the index of a character whose box contains (x, y), or -1. Boxes are half-open:
	/// [gchr_x, gchr_x + size).
	/// </summary>
	private int chr_hit_chk_sub(GameLib app, int num, short x, short y, int mod, int chk_mode, int not_chk)
	{
		int a, b, c, d, e, f, g;
		int h = 1;
		// Normal mode scans 0 up to eveChrCnt - 1; throw mode scans down. A move-type-11 num scans
		// only indices 1 and 0. d is the index at which the scan starts (descending) or ends
		// (ascending).
		if (chk_mode == 1) {
			h = 0;
		}
		if (h == 0) {
			e = app.eveChrCnt - 1;
			f = 0;
			g = -1;
			d = e;
		}
		else {
			e = 0;
			f = app.eveChrCnt - 1;
			g = 1;
			d = f;
		}
		if (app.gchr_move_type[num] == 11) {
			e = 1;
			f = 0;
			g = -1;
			d = e;
		}
		// One condition serves both scan directions, chosen by the sign of g.
		for (a = e; (g > 0 && !(a > f)) | (g < 0 && !(a < f)); a += g) {
			if (a != not_chk) {
				if (app.gchr_move_type[a] == 9 && chk_mode != 0) {
					continue;
				}
				// Skips self, ply_act_num, the player when num is ply_sub_num, and the NPC partner
				// when num is the player.
				if (a == num || a == app.ply_act_num || (num == app.ply_sub_num && a == app.plyIdx || ply_npc_chk(app) != 0 && ply_npc_get(app) == a && num == app.plyIdx)) {
					continue;
				}
				// ply_sub_num can be hit only by move type 5 or char type 4, or when mod is
				// neither 0 nor 2 and bit 2 of scr_hensu[1434] is set.
				if (a == app.ply_sub_num && app.gchr_move_type[num] != 5 && app.gchr_char_type[num] != 4 && (mod == 0 || mod == 2 || (app.scr_hensu[1434] & 2) == 0)) {
					continue;
				}
				// A num with flag 131072 ignores its gchr_bur_chr. A num with flg2 bit 128 hits
				// nothing.
				if ((app.gchr_flg[num] & 131072) == 0 || app.gchr_bur_chr[num] != a) {
					if ((app.gchr_flg2[num] & 128) == 0) {
						// When d is 1, the on-screen, life and flag tests on the candidate are
						// skipped.
						if (d == 1 || chk_scr_area(app, a, (int)app.gchr_x[a], (int)app.gchr_y[a], KEY_ALL_WORK_IDX, 0) && gchr_chk_life(app, a) && (app.gchr_flg[a] & KEY_DIR_20) == 0 && (app.gchr_flg2[a] & 128) == 0) {
							b = c = 0;
							// For move type 9, bos_correc_pos yields a second probe 60 units back
							// on one axis, which is tested first.
							if (app.gchr_move_type[num] == 9) {
								b = bos_correc_pos(app, num, 0, x);
								c = bos_correc_pos(app, num, 1, y);
								if (b != 0) {
									if (b >= app.gchr_x[a] && b < app.gchr_x[a] + app.gchr_atr_size_x[a] && y >= app.gchr_y[a] && y < app.gchr_y[a] + app.gchr_atr_size_y[a]) {
										break;
									}
								}
								else if (c != 0 && x >= app.gchr_x[a] && x < app.gchr_x[a] + app.gchr_atr_size_x[a] && c >= app.gchr_y[a] && c < app.gchr_y[a] + app.gchr_atr_size_y[a]) {
									break;
								}
							}
							if (app.gchr_char_type[a] != 2 && app.gchr_char_type[a] != 9 && app.gchr_char_type[a] != 11 && x >= app.gchr_x[a] && x < app.gchr_x[a] + app.gchr_atr_size_x[a] && y >= app.gchr_y[a] && y < app.gchr_y[a] + app.gchr_atr_size_y[a]) {
								bool i = false;
								// If either character has SYS_KEY_BUTTON_OFF, a hit also needs one
								// of num's four corner heights to equal one of a's.
								if ((app.gchr_flg2[num] & SYS_KEY_BUTTON_OFF) != 0 || (app.gchr_flg2[a] & SYS_KEY_BUTTON_OFF) != 0) {
									for (int p = 0; p < 4; p++) {
										for (int r = 0; r < 4; r++) {
											if (app.gchr_height[num][p] == app.gchr_height[a][r]) {
												i = true;
											}
										}
									}
								}
								else {
									i = true;
								}
								// The hit also needs a nonzero image, char type 3 or 10, or a tile
								// outside the nul_floor_chk range.
								if (i && (app.gchr_image_num[a] != 0 || app.gchr_char_type[a] == 3 || app.gchr_char_type[a] == 10 || nul_floor_chk(app, app.gchr_x[a], app.gchr_y[a]))) {
									break;
								}
							}
							else if (app.gchr_char_type[num] == 1 && mod == 2 && ((app.gchr_char_type[a] == 2 || app.gchr_char_type[a] == 9 || app.gchr_char_type[a] == 11) && (x >= app.gchr_x[a] && x < app.gchr_x[a] + app.gchr_atr_size_x[a] && y >= app.gchr_y[a] && y < app.gchr_y[a] + app.gchr_atr_size_y[a]))) {
								break;
							}
						}
					}
				}
			}
		}
		// An ascending scan that runs out stops at f + 1, which is mapped to -1. Descending scans
		// already end at -1.
		if (g > 0 && a > f) {
			a = -1;
		}
		// While air_ship_ofy is positive, the player collides only with char type 10.
		if (app.air_ship_ofy > 0 && num == app.plyIdx) {
			if (a >= 0 && app.gchr_char_type[a] == 10) {
				return a;
			}
			return -1;
		}
		return a;
	}

	/// <summary>
	/// Returns the highest-indexed live character whose box overlaps num's box placed at (x, y), or
	/// -1. Strict comparisons mean boxes that only touch do not count.
	/// </summary>
	private int chr_hit_chk2(GameLib app, int num, int x, int y)
	{
		int a;
		int b = x + app.gchr_atr_size_x[num];
		int c = y + app.gchr_atr_size_y[num];
		a = app.eveChrCnt - 1;
		for (; a >= 0; a--) {
			if (a == num || a == app.ply_act_num || a == app.ply_sub_num) {
				continue;
			}
			int d = b;
			int e = c;
			if (gchr_chk_life(app, a) && (app.gchr_flg[a] & KEY_DIR_20) == 0 && app.gchr_char_type[a] != 2 && app.gchr_char_type[a] != 9 && app.gchr_char_type[a] != 11) {
				int f = app.gchr_x[a] + app.gchr_atr_size_x[a];
				int g = app.gchr_y[a] + app.gchr_atr_size_y[a];
				if (x < f && d > app.gchr_x[a] && y < g && e > app.gchr_y[a]) {
					break;
				}
			}
		}
		return a;
	}

	/// <summary>
	/// Tests a 60-square box at (x, y) against 60-square boxes of live characters with image
	/// numbers 56 to 61. Unlike chr_hit_chk3, it tests neither the KEY_DIR_20 flag nor the char
	/// type.
	/// </summary>
	public int chr_box_hit_chk(GameLib app, int num, int x, int y)
	{
		int a = 0;
		int b;
		int c = x + 60;
		int d = y + 60;
		for (b = app.eveChrCnt - 1; b >= 0; b--) {
			if (b == num || b == app.ply_act_num || b == app.ply_sub_num) {
				continue;
			}
			a = 0;
			int e = c;
			int f = d;
			if (gchr_chk_life(app, b)) {
				switch (app.gchr_image_num[b]) {
				case 56:
					a = 1;
					break;
				case 57:
					a = 1;
					break;
				case 58:
					a = 1;
					break;
				case 59:
					a = 1;
					break;
				case 60:
					a = 1;
					break;
				case 61:
					a = 1;
					break;
				}
				if (a != 0) {
					int g = app.gchr_x[b] + 60;
					int h = app.gchr_y[b] + 60;
					if (x < g && e > app.gchr_x[b] && y < h && f > app.gchr_y[b]) {
						return b;
					}
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Same as chr_hit_chk2, except that both boxes are fixed 60-unit squares regardless of size.
	/// </summary>
	public int chr_hit_chk3(GameLib app, int num, int x, int y)
	{
		int a;
		int b = x + 60;
		int c = y + 60;
		a = app.eveChrCnt - 1;
		for (; a >= 0; a--) {
			if (a == num || a == app.ply_act_num || a == app.ply_sub_num) {
				continue;
			}
			int d = b;
			int e = c;
			if (gchr_chk_life(app, a) && (app.gchr_flg[a] & KEY_DIR_20) == 0 && app.gchr_char_type[a] != 2 && app.gchr_char_type[a] != 9 && app.gchr_char_type[a] != 11) {
				int f = app.gchr_x[a] + 60;
				int g = app.gchr_y[a] + 60;
				if (x < f && d > app.gchr_x[a] && y < g && e > app.gchr_y[a]) {
					break;
				}
			}
		}
		return a;
	}

	/// <summary>
	/// Returns chk when the distance between the two box centres is within par percent of the mean
	/// of their widths. For example, widths 60 and 40 give 50, and par = 80 gives 40.
	/// </summary>
	private int chr_area_hit_chk(GameLib app, int num, int x, int y, int chk, int par)
	{
		int a, b, c, d, e, f;
		int g = -1;
		if (gchr_chk_life(app, chk) && (app.gchr_flg[chk] & KEY_DIR_20) == 0 && app.gchr_char_type[chk] != 2 && app.gchr_char_type[chk] != 9 && app.gchr_char_type[chk] != 11) {
			f = (app.gchr_atr_size_x[num] + app.gchr_atr_size_x[chk]) / 2;
			f = f * par / 100;
			a = x + app.gchr_atr_size_x[num] / 2;
			b = y + app.gchr_atr_size_y[num] / 2;
			c = app.gchr_x[chk] + app.gchr_atr_size_x[chk] / 2;
			d = app.gchr_y[chk] + app.gchr_atr_size_y[chk] / 2;
			e = sub_dis_get(app, a, b, c, d);
			if (e <= f) {
				g = chk;
			}
		}
		return g;
	}

	/// <summary>
	/// Detects characters 0 and 1 entering or leaving num's area, and runs num's script event on
	/// the transition.
	/// </summary>
	private void switch_on_chr_chk(GameLib app, int num)
	{
		int a;
		int b = 0;
		int c;
		int d = 0;
		int e = 6;
		int f = app.scr_hensu[269 + app.ply_sub_num];
		int g = app.gchr_x[app.plyIdx] * 65536;
		int h = app.gchr_y[app.plyIdx] * 65536;
		// ply_fmov is a 65536-scaled position, so this runs only while the player sits exactly on
		// gchr_x/gchr_y.
		if (app.ply_fmov_x[app.plyIdx] == g && app.ply_fmov_y[app.plyIdx] == h) {
			for (a = 0; a < 2; a++) {
				// The player is always tested. The other character is tested when scr_hensu[269 +
				// ply_sub_num] is 0 or 1 and bit 2 of scr_hensu[1434] is set.
				if (a == app.plyIdx || f >= 0 && f < 2 && (app.scr_hensu[1434] & 2) != 0) {
					int i = KEY_DIR_ANA_ALL;
					// A character already recorded in scr_flg[6] is tested with 80 percent instead
					// of KEY_DIR_ANA_ALL.
					if ((app.scr_flg[e] & 1 << 1 + a) != 0) {
						i = 80;
					}
					if (chr_area_hit_chk(app, num, app.gchr_x[num], app.gchr_y[num], a, i) != -1) {
						b |= 1 << (1 + a & KEY_DIR_19);
					}
					d = 1;
				}
			}
		}
		// Fires only when scr_flg[6] changes from zero to nonzero or from nonzero to zero; a
		// change between nonzero masks is stored silently.
		if (d != 0) {
			c = -1;
			if (app.scr_flg[e] == 0) {
				if (b != 0) {
					c = num;
				}
			}
			else if (b == 0) {
				c = num;
			}
			app.scr_flg[e] = (sbyte)b;
			if (c != -1) {
				app.scr_hensu[KEY_DIR_1] = 1;
				Scr_event_go_chk(app, (short)num);
			}
		}
	}

	private void bomb_mag_reset(GameLib app, int num)
	{
		// Clears bit 65536 (-65537 is its complement) and sets KEY_DIR_4, which stops
		// bomb_chr_think from firing again.
		app.gchr_flg[num] &= -65537;
		app.gchr_flg[num] |= KEY_DIR_4;
	}

	/// <summary>
	/// Once, while KEY_DIR_4 and bit 65536 are clear and ply_act_num is -1, spawns projectiles from
	/// row 0 of mag_bom_tbl around num's centre, then marks num done.
	/// </summary>
	private void bomb_chr_think(GameLib app, int num)
	{
		if ((app.gchr_flg[num] & KEY_DIR_4) == 0) {
			int a = -1;
			int b = 0;
			if ((app.gchr_flg[num] & 65536) == 0 && app.ply_act_num == -1) {
				a = app.plyIdx;
				b = USER_KEY_BUTTON_MAX;
			}
			if (a != -1) {
				int c, d, e, f, g, h;
				int i = 0;
				// Rows are read until an entry whose first value is -1. Each row gives the x and y
				// offsets, a parameter for time_tama_make, the angle and the speed.
				for (g = 0, f = 0; mag_bom_tbl[g][f][0] != -1; f++) {
					d = app.gchr_x[num] + app.gchr_atr_size_x[num] / 2 + mag_bom_tbl[g][f][0];
					e = app.gchr_y[num] + app.gchr_atr_size_y[num] / 2 + mag_bom_tbl[g][f][1];
					c = time_tama_make(app, (short)d, (short)e, KEY_ALL_WORK_IDX, KEY_ALL_WORK_IDX, app.gchr_str[num], mag_bom_tbl[g][f][2], b | 329224);
					if (c != -1) {
						app.tama_efe[c] = 11;
						app.tama_img[c] = KEY_DIR_21;
						app.tama_img_pat[c] = 395;
						app.tama_ofs_chr[c] = -1;
						// Every projectile after the first waits 4.
						if (f != 0) {
							app.tama_wait[c] = 4;
						}
						app.tama_deg[c] = mag_bom_tbl[g][f][3];
						h = mag_bom_tbl[g][f][4];
						// A speed of 0 becomes 1; any other value is multiplied by KEY_DIR_20.
						if (h == 0) {
							h = 1;
						}
						else {
							h *= KEY_DIR_20;
						}
						app.tama_spd[c] = h;
						tama_spd_set(app, c, app.tama_deg[c], app.tama_spd[c]);
						// The sound and effect play once, on the first projectile actually
						// created.
						if (i == 0) {
							snd_req_sub(app, KEY_DIR_17, 1);
							efe_set(app, 7, 10, 0, 0, 0);
							i = 1;
						}
					}
				}
				// Runs even if no projectile could be created.
				bomb_mag_reset(app, num);
			}
		}
	}

	/// <summary>
	/// Counts gchr_think_cnt down to 0, clearing bit 32 each tick. From 4 down, even counts set
	/// KEY_DIR_20, which the hit checks here treat as excluded. Reaching 0 sets KEY_DIR_4.
	/// </summary>
	private void tbox_tmp_think(GameLib app, int num)
	{
		if ((app.gchr_flg[num] & KEY_DIR_4) == 0 && app.gchr_think_cnt[num] > 0) {
			app.gchr_think_cnt[num]--;
			app.gchr_flg[num] &= -33;
			if (app.gchr_think_cnt[num] < 6 && (app.gchr_think_cnt[num] & 1) == 0) {
				app.gchr_flg[num] |= KEY_DIR_20;
			}
			if (app.gchr_think_cnt[num] == 0) {
				app.gchr_flg[num] |= KEY_DIR_4;
			}
		}
	}

	/// <summary>
	/// Returns false for tiles with attribute in atrWlk[KEY_DIR_9]..atrWlk[3] and true for all
	/// others. map_fal_chk treats the same range as a fall tile.
	/// </summary>
	private bool nul_floor_chk(GameLib app, int x, int y)
	{
		int a;
		int b = x / 60;
		int c = y / 60;
		a = app.map_data[b][c] & 4095;
		if (a >= app.atrWlk[KEY_DIR_9] && a <= app.atrWlk[3]) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Finds a live move-type-5 character under a probe point, or returns -1. The probe x is num's
	/// centre plus ofsx. The probe y is the top plus ofsy when ofsy is negative, and otherwise one
	/// sub-step above the bottom plus ofsy.
	/// </summary>
	private int mov_flo_dis_chk(GameLib app, int num, int ofsx, int ofsy)
	{
		int a;
		int b = app.gchr_x[num] + app.gchr_atr_size_x[num] / 2 + ofsx;
		int c, d;
		if (ofsy < 0) {
			c = app.gchr_y[num] + ofsy;
			d = -1;
		}
		else {
			c = app.gchr_y[num] + (app.gchr_atr_size_y[num] - 60 / cel_move_cnt) + ofsy;
			d = app.gchr_y[num] + app.gchr_atr_size_y[num];
		}
		a = app.eveChrCnt - 1;
		for (; a >= 0; a--) {
			if (app.gchr_move_type[a] == 5 && gchr_chk_life(app, a)) {
				int e, f;
				// For the player the box test is inclusive, and the player's bottom must be within
				// 3 sub-steps below the platform, or 1 while now_mov_flg is set. A negative ofsy
				// sets d to -1, so this passes.
				if (app.plyIdx == num) {
					e = app.gchr_atr_size_x[a];
					f = app.gchr_atr_size_y[a];
					if (b >= app.gchr_x[a] && b <= app.gchr_x[a] + e && c >= app.gchr_y[a] && c <= app.gchr_y[a] + f) {
						if (app.now_mov_flg == 0) {
							if (d <= app.gchr_y[a] + f + 60 / cel_move_cnt * 3) {
								return a;
							}
						}
						else if (d <= app.gchr_y[a] + f + 60 / cel_move_cnt * 1) {
							return a;
						}
					}
				}
				else if (app.lif_thw_flg == 0) {
					e = app.gchr_atr_size_x[a];
					f = app.gchr_atr_size_y[a];
					if (b >= app.gchr_x[a] && b <= app.gchr_x[a] + e) {
						if (num == app.plyIdx || num == app.ply_sub_num) {
							// Without offsets, a probe in the upper half looks one sub-step down
							// and a probe in the lower half looks one sub-step up.
							if (ofsy == 0 && ofsx == 0) {
								if (c <= app.gchr_y[a] + f / 2) {
									if (c + 60 / cel_move_cnt >= app.gchr_y[a] && c + 60 / cel_move_cnt <= app.gchr_y[a] + f) {
										return a;
									}
								}
								else if (c - 60 / cel_move_cnt >= app.gchr_y[a] && c - 60 / cel_move_cnt <= app.gchr_y[a] + f / 2 + 60 / cel_move_cnt * 2) {
									return a;
								}
							}
							else if (c + 60 / cel_move_cnt >= app.gchr_y[a] && c + 60 / cel_move_cnt <= app.gchr_y[a] + f) {
								return a;
							}
						}
						else if (c + 60 / cel_move_cnt >= app.gchr_y[a] && c + 60 / cel_move_cnt <= app.gchr_y[a] + f) {
							return a;
						}
					}
				}
				else if (app.gchr_char_type[num] == 0) {
					e = app.gchr_atr_size_x[a];
					f = app.gchr_atr_size_y[a];
					if (b > app.gchr_x[a] && b < app.gchr_x[a] + e && c > app.gchr_y[a] && c < app.gchr_y[a] + f) {
						return a;
					}
				}
				else {
					return -1;
				}
			}
		}
		return a;
	}

	/// <summary>
	/// Returns 1 when num's centre tile is in the fall range, the tile at three quarters of its
	/// height is too, and no cobweb occupies the centre cell. It always returns 0 when scr_hensu[3]
	/// is KEY_DIR_MENU or ply_ent_flg is set.
	/// </summary>
	private int map_fal_chk(GameLib app, int num)
	{
		if (app.scr_hensu[3] == KEY_DIR_MENU || app.ply_ent_flg != 0) {
			return 0;
		}
		int a = (app.gchr_x[num] + app.gchr_atr_size_x[num] / 2) / 60;
		int b = (app.gchr_y[num] + app.gchr_atr_size_y[num] / 2) / 60;
		int c = map_hit_get(app, num, a, b);
		if (c >= app.atrWlk[KEY_DIR_9] && c <= app.atrWlk[3]) {
			int d = (app.gchr_y[num] + app.gchr_atr_size_y[num] * 3 / 4) / 60;
			int e = map_hit_get(app, num, a, d);
			if (e < app.atrWlk[KEY_DIR_9] || e > app.atrWlk[3]) {
				return 0;
			}
			if (cobweb_pos_chk(app, a * 60, b * 60) != -1) {
				return 0;
			}
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// mod 0 tests the box centre after a move of spd along the move direction: a tile in
	/// (atrWlk[3], atrWlk[5]] keeps spd, anything else halves it. mod 1 tests the midpoint of the
	/// leading edge along the facing.
	/// </summary>
	private int mov_srp_chk(GameLib app, int num, int spd, int mod)
	{
		int a, b, c, d, e;
		int f = mod == 0 ? app.gchr_move_muki[num] : app.gchr_muki[num];
		b = muki_pos_get2(app, 0, app.gchr_x[num], (sbyte)f, spd);
		c = muki_pos_get2(app, 1, app.gchr_y[num], (sbyte)f, spd);
		if (mod == 0) {
			// One-unit nudges shift the probe for the listed directions before the centre is
			// taken.
			if (f == 1 || f == 5 || f == 4) {
				c--;
			}
			if (f == 2 || f == 5 || f == 6) {
				b--;
			}
			if (f == 4) {
				b++;
			}
			d = b + app.gchr_atr_size_x[num] / 2;
			e = c + app.gchr_atr_size_y[num] / 2;
		}
		else {
			if ((f & 1) == 0) {
				c += app.gchr_atr_size_y[num] / 2;
			}
			else {
				b += app.gchr_atr_size_x[num] / 2;
			}
			if (f == 0) {
				b += app.gchr_atr_size_x[num] - 1;
			}
			if (f == 3) {
				c += app.gchr_atr_size_y[num] - 1;
			}
			d = b;
			e = c;
		}
		d /= 60;
		e /= 60;
		a = app.map_data[d][e] & 8447;
		if (mod == 0) {
			if (a > app.atrWlk[3] && a <= app.atrWlk[5]) {
				return spd;
			}
		}
		else {
			// A blocking tile trims spd to the distance to the cell boundary. For example, gchr_x
			// = 130 gives 10, and facing 0 turns this into 60 - 10 = 50, the distance to 180.
			if (a > app.atrWlk[3]) {
				if ((f & 1) == 0) {
					spd = app.gchr_x[num] / 60 * 60 - app.gchr_x[num];
				}
				else {
					spd = app.gchr_y[num] / 60 * 60 - app.gchr_y[num];
				}
				if (spd < 0) {
					spd *= -1;
				}
				if (f == 0 || f == 3) {
					if (spd > 0) {
						spd = 60 - spd;
					}
				}
			}
			return spd;
		}
		return spd / 2;
	}

	/// <summary>
	/// Returns pos - 60 on the axis matching the parity of the move direction when pos lies past
	/// the character's origin; otherwise it returns 0, which the caller reads as no second probe.
	/// </summary>
	private int bos_correc_pos(GameLib app, int num, int cod, int pos)
	{
		int a = 0;
		if (cod == 0 && (app.gchr_move_muki[num] & 1) == 1) {
			if (pos - app.gchr_x[num] > 0) {
				a = pos - 60;
			}
		}
		else if (cod == 1 && (app.gchr_move_muki[num] & 1) == 0 && pos - app.gchr_y[num] > 0) {
			a = pos - 60;
		}
		return a;
	}

	/// <summary>
	/// Stores the height of the cells under the four box corners (top-left, top-right, bottom-left,
	/// bottom-right) into gchr_height. Off-map corners keep their old value.
	/// </summary>
	private void chr_height_set(GameLib app, int num)
	{
		if ((app.gchr_flg2[num] & SYS_KEY_BUTTON_MOVE_END) != 0) {
			return;
		}
		int a, b, c;
		int d = app.gchr_atr_size_x[num] - 1;
		int e = app.gchr_atr_size_y[num] - 1;
		for (a = 0; a < 4; a++) {
			b = app.gchr_object_x[num];
			c = app.gchr_object_y[num];
			switch (a) {
			case 1:
				b += d;
				break;
			case 2:
				c += e;
				break;
			case 3:
				b += d;
				c += e;
				break;
			}
			int f = b / 60;
			int g = c / 60;
			if (f >= 0 && f < app.map_size_x && g >= 0 && g < app.map_size_y) {
				app.gchr_height[num][a] = (sbyte)(app.map_dat_height[f][g] & KEY_DIR_3);
			}
		}
	}

	/// <summary>
	/// Sums map_flo_max_tbl[map][0..pla-1]; the sum is 0 when pla is 0 or mod is nonzero.
	/// </summary>
	private int get_map_item_num2(GameLib app, int map, int pla, int mod)
	{
		int a;
		int b = 0;
		for (a = 0; a < pla; a++) {
			if (mod == 0) {
				b += map_flo_max_tbl[map][a];
			}
		}
		return b;
	}

	/// <summary>
	/// Clears the saved-character ids and the entry count at scr_hensu[1470].
	/// </summary>
	private void sp_chr_init(GameLib app)
	{
		for (int a = 0; a < KEY_DIR_8; a++) {
			app.scr_hensu[1514 + a] = 0;
		}
		app.scr_hensu[1470] = 0;
	}

	/// <summary>
	/// The saved-character table lives in scr_hensu: the count at 1470, then per slot the id
	/// (1514+), x (1474+), y (1494+), image (1534+) and facing (1554+). A known num is restored
	/// from its slot; an unknown one is appended while fewer than KEY_DIR_8 slots are used.
	/// </summary>
	private void sp_chr_req(GameLib app, int num)
	{
		int a, b;
		int c = 0;
		b = app.scr_hensu[1470];
		a = 0;
		for (; a < b; a++) {
			c = a;
			if (app.scr_hensu[1514 + c] == num) {
				app.gchr_x[num] = app.gchr_object_x[num] = app.scr_hensu[1474 + c];
				app.gchr_y[num] = app.gchr_object_y[num] = app.scr_hensu[1494 + c];
				app.gchr_image_num[num] = (sbyte)(app.scr_hensu[1534 + c] & 255);
				app.gchr_move_muki[num] = app.gchr_muki[num] = (sbyte)(app.scr_hensu[1554 + c] & 255);
				break;
			}
		}
		if (a == b && a < KEY_DIR_8) {
			c = a;
			app.scr_hensu[1514 + c] = (short)num;
			app.scr_hensu[1474 + c] = app.gchr_object_x[num];
			app.scr_hensu[1494 + c] = app.gchr_object_y[num];
			app.scr_hensu[1534 + c] = (short)(app.gchr_image_num[num] & 255);
			app.scr_hensu[1554 + c] = (short)(app.gchr_muki[num] & 255);
			app.scr_hensu[1470]++;
		}
	}

	/// <summary>
	/// Returns the slot holding num, or -1. A stored id of 0 never matches.
	/// </summary>
	private int sp_chr_idx_get(GameLib app, int num)
	{
		int a;
		int b = -1;
		{
			int c = app.scr_hensu[1470];
			a = 0;
			for (; a < c; a++) {
				int d = app.scr_hensu[1514 + a];
				if (d != 0 && d == num) {
					b = a;
					break;
				}
			}
		}
		return b;
	}

	/// <summary>
	/// Writes num's current gchr_x/gchr_y, image and facing back into its slot, if it has one.
	/// </summary>
	private void sp_chr_hensu_set(GameLib app, int num)
	{
		int a = sp_chr_idx_get(app, num);
		if (a >= 0) {
			app.scr_hensu[1474 + a] = app.gchr_x[num];
			app.scr_hensu[1494 + a] = app.gchr_y[num];
			app.scr_hensu[1534 + a] = (short)(app.gchr_image_num[num] & 255);
			app.scr_hensu[1554 + a] = (short)(app.gchr_muki[num] & 255);
		}
	}
}
