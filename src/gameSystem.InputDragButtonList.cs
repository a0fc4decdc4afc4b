/*
 * Turns raw touch-slot positions into list scrolling for several independent drag controls, each
 * indexed by drag_id into parallel state arrays. drag_ctrl reads the touch slots each call and
 * returns a gesture code: 0 (idle or released), 1 (dragging), 2 to 17 (flick by axis, direction
 * and strength), 18 (tap on a key cell) or 19 (key input cancelled the drag). drag_button_ctrl
 * calls it once per update and converts the pixel offsets into a first-item index, a sub-item
 * pixel offset, decaying inertia and a snap-back animation. drag_button_draw_ctrl then hands that
 * index and offset to the drawing code. The init methods must run before the per-update calls,
 * because they set the sizes those calls divide by.
 */
using UnityEngine;

public partial class gameSystem {
	/// <summary>
	/// Returns one gesture code per call. move_add_pos is the movement from the drag's start point,
	/// move_ofs is the position relative to the area origin, and key_on_area is the tapped grid
	/// cell or -1.
	/// </summary>
	public int drag_ctrl(int drag_id, out int move_add_pos_x, out int move_add_pos_y, out int key_on_area, out int move_ofs_x, out int move_ofs_y, bool flick_on, int flick_time) {
		int num = 0;
		move_add_pos_x = 0;
		move_add_pos_y = 0;
		key_on_area = -1;
		move_ofs_x = -1;
		move_ofs_y = -1;
		if (this.drag_set_flg[drag_id] == 0) {
			return 0;
		}
		// While drag_wait counts down, input is ignored for that many calls, and all outputs keep
		// their defaults.
		if (this.drag_wait[drag_id] > 0) {
			this.drag_wait[drag_id]--;
			return 0;
		}
		int num2 = this.drag_area_x[drag_id];
		int num3 = this.drag_area_y[drag_id];
		int num4 = this.drag_area_wh[drag_id];
		int num5 = this.drag_area_ht[drag_id];
		int num6 = this.drag_area_x2[drag_id];
		int num7 = this.drag_area_y2[drag_id];
		int num8 = this.drag_area_wh2[drag_id];
		int num9 = this.drag_area_ht2[drag_id];
		this.drag_reset_flg[drag_id] = 0;
		// Any movement-key bit drops the touch binding and the start point and returns 19, so key
		// navigation and dragging never run together.
		if ((this.gameLibWork.joy & gameSystem.DEF_KEY_MOVE) != 0L) {
			this.drag_start_x[drag_id] = -1;
			this.drag_start_y[drag_id] = -1;
			this.drag_idx[drag_id] = -1;
			this.drag_mode[drag_id] = 0;
			this.drag_time[drag_id] = 0;
			return 19;
		}
		int i;
		// Finds the first of the three touch slots that is held (touch_pos_x set, last_touch_pos_x
		// still -1) and is either unbound or already bound to this drag. If no slot matches, i
		// ends at 3.
		for (i = 0; i < 3; i++) {
			if (this.touch_pos_x[i] != -1 && this.last_touch_pos_x[i] == -1) {
				if (this.drag_idx[drag_id] == -1 || this.drag_idx[drag_id] == i) {
					// An unbound touch binds only if its first touch point lies strictly inside
					// the primary area; points on the edge do not count.
					if (this.first_touch_pos_x[i] > num2 && this.first_touch_pos_x[i] < num2 + num4 && this.first_touch_pos_y[i] > num3 && this.first_touch_pos_y[i] < num3 + num5) {
						break;
					}
					// The secondary area is tested against the current position and only once the
					// drag is already bound. A drag that started inside the primary area can
					// therefore keep going while the finger stays in the second rectangle.
					if (this.drag_idx[drag_id] != -1 && this.touch_pos_x[i] > num6 && this.touch_pos_x[i] < num6 + num8 && this.touch_pos_y[i] > num7 && this.touch_pos_y[i] < num7 + num9) {
						break;
					}
				}
			}
		}
		int result;
		if (i < 3) {
			this.drag_idx[drag_id] = i;
			// drag_time is capped at 100, which leaves room for flick_time comparisons without
			// overflow.
			if (this.drag_time[drag_id] < 100) {
				this.drag_time[drag_id]++;
			}
			int num10 = this.touch_pos_x[i];
			int num11 = this.touch_pos_y[i];
			this.drag_end_x[drag_id] = num10;
			this.drag_end_y[drag_id] = num11;
			move_ofs_x = num10 - num2;
			move_ofs_y = num11 - num3;
			// The first bound call only stores the anchor, so move_add stays 0 on that call.
			if (this.drag_start_x[drag_id] == -1) {
				this.drag_start_x[drag_id] = num10;
				this.drag_start_y[drag_id] = num11;
			} else {
				move_add_pos_x = num10 - this.drag_start_x[drag_id];
				move_add_pos_y = num11 - this.drag_start_y[drag_id];
				// Below a get_distance of 6 from the anchor, the movement is reported as 0, which
				// keeps small jitter a possible tap. Reaching 6 latches mode 1 until release.
				if (this.drag_mode[drag_id] == 0) {
					if (get_distance(this.drag_start_x[drag_id], this.drag_start_y[drag_id], num10, num11) >= 6) {
						this.drag_mode[drag_id] = 1;
					} else {
						move_add_pos_x = 0;
						move_add_pos_y = 0;
					}
				}
			}
			result = this.drag_mode[drag_id];
		} else {
			// A release that never reached drag mode counts as a tap at the last held position
			// (drag_end).
			if (this.drag_mode[drag_id] == 0 && this.drag_start_x[drag_id] != -1) {
				move_ofs_x = this.drag_end_x[drag_id] - num2;
				move_ofs_y = this.drag_end_y[drag_id] - num3;
				if (this.drag_key_area_max[drag_id] > 0) {
					num2 += this.drag_key_area_ofx[drag_id];
					num3 += this.drag_key_area_ofy[drag_id];
					int num12 = this.drag_key_area_max[drag_id];
					// Cells run left to right in rows of xlen. For example, with xlen 3, cell j =
					// 4 is column 4 % 3 = 1 and row 4 / 3 = 1, so it spans ofx + addx to ofx +
					// addx + width horizontally. The first cell containing the point wins.
					for (int j = 0; j < num12; j++) {
						if (this.drag_end_x[drag_id] > num2 + j % this.drag_key_area_xlen[drag_id] * this.drag_key_area_addx[drag_id] && this.drag_end_x[drag_id] < num2 + j % this.drag_key_area_xlen[drag_id] * this.drag_key_area_addx[drag_id] + this.drag_key_area_width[drag_id] && this.drag_end_y[drag_id] > num3 + j / this.drag_key_area_xlen[drag_id] * this.drag_key_area_addy[drag_id] && this.drag_end_y[drag_id] < num3 + j / this.drag_key_area_xlen[drag_id] * this.drag_key_area_addy[drag_id] + this.drag_key_area_height[drag_id]) {
							key_on_area = j;
							break;
						}
					}
					// Code 18 is returned only when some cell was hit. A tap outside every cell
					// returns 0.
					if (key_on_area >= 0) {
						num = 18;
					}
				}
			} else if (flick_on && this.drag_time[drag_id] < flick_time && this.drag_mode[drag_id] == 1) {
				for (i = 0; i < 3; i++) {
					// Looks for the release point in the bound slot, which is the slot whose
					// last_touch_pos_x is now set.
					if (this.last_touch_pos_x[i] != -1 && this.drag_idx[drag_id] == i) {
						break;
					}
				}
				if (i < 3) {
					int num13 = this.drag_start_x[drag_id] - this.last_touch_pos_x[i];
					if (num13 < 0) {
						num13 *= -1;
					}
					int num14 = this.drag_start_y[drag_id] - this.last_touch_pos_y[i];
					if (num14 < 0) {
						num14 *= -1;
					}
					// drag_sub_dist shrinks the measured travel before classification. It is
					// cleared at the end of every release.
					if (this.drag_sub_dist_x[drag_id] != 0) {
						num13 -= this.drag_sub_dist_x[drag_id];
					}
					if (this.drag_sub_dist_y[drag_id] != 0) {
						num14 -= this.drag_sub_dist_y[drag_id];
					}
					// Travel must exceed 20 on either axis. The larger axis decides, and a tie
					// goes to horizontal. For example, start x 200 and release x 90 give a travel
					// of 110, so the code is 10 (release left of start) plus 3 (over 100), which
					// is 13. Rightward release gives 2 to 5, a smaller y gives 6 to 9, and a
					// larger y gives 14 to 17.
					if (num13 > 20 || num14 > 20) {
						if (num13 >= num14) {
							num = 10;
							if (this.drag_start_x[drag_id] - this.last_touch_pos_x[i] < 0) {
								num = 2;
							}
							if (num13 > 100) {
								num += 3;
							} else if (num13 > 70) {
								num += 2;
							} else if (num13 > 30) {
								num++;
							}
						} else {
							num = 6;
							if (this.drag_start_y[drag_id] - this.last_touch_pos_y[i] < 0) {
								num = 14;
							}
							if (num14 > 100) {
								num += 3;
							} else if (num14 > 70) {
								num += 2;
							} else if (num14 > 30) {
								num++;
							}
						}
					}
				}
				// Even a flick reports the total drag displacement, so the caller can still
				// account for the offset it has already drawn.
				move_add_pos_x = this.drag_end_x[drag_id] - this.drag_start_x[drag_id];
				move_add_pos_y = this.drag_end_y[drag_id] - this.drag_start_y[drag_id];
			} else if (this.drag_mode[drag_id] == 1) {
				move_add_pos_x = this.drag_end_x[drag_id] - this.drag_start_x[drag_id];
				move_add_pos_y = this.drag_end_y[drag_id] - this.drag_start_y[drag_id];
				move_ofs_x = this.drag_end_x[drag_id] - num2;
				move_ofs_y = this.drag_end_y[drag_id] - num3;
			}
			// Every release path clears the binding and the anchor, so the next touch starts a
			// fresh gesture.
			this.drag_idx[drag_id] = -1;
			this.drag_time[drag_id] = 0;
			this.drag_start_x[drag_id] = -1;
			this.drag_start_y[drag_id] = -1;
			this.drag_sub_dist_x[drag_id] = 0;
			this.drag_sub_dist_y[drag_id] = 0;
			this.drag_mode[drag_id] = 0;
			result = num;
		}
		return result;
	}
	/// <summary>
	/// Configures a scrolling list. In mode 0 the list scrolls horizontally by width; any other
	/// mode scrolls vertically by rows of retu items of height. dsp_max (stored as gyo) is the
	/// number of visible items or rows. All motion state starts cleared.
	/// </summary>
	private void drag_button_init(int drag_id, int mode, int width, int height, int list_all_num, int dsp_max, int retu, int idx) {
		this.drag_btn_mode[drag_id] = mode;
		this.drag_btn_width[drag_id] = width;
		this.drag_btn_height[drag_id] = height;
		this.drag_btn_list_all_num[drag_id] = list_all_num;
		this.drag_btn_retu[drag_id] = retu;
		this.drag_btn_gyo[drag_id] = dsp_max;
		this.drag_btn_stat[drag_id] = 0;
		this.drag_btn_idx[drag_id] = idx;
		this.drag_btn_add_idx[drag_id] = 0;
		this.drag_btn_spdx[drag_id] = 0;
		this.drag_btn_spdy[drag_id] = 0;
		this.drag_btn_addx[drag_id] = 0;
		this.drag_btn_addy[drag_id] = 0;
		this.drag_btn_hoseix[drag_id] = 0;
		this.drag_btn_hoseiy[drag_id] = 0;
		this.drag_btn_hosei_addx[drag_id] = 0;
		this.drag_btn_hosei_addy[drag_id] = 0;
		this.drag_btn_add_posx[drag_id] = 0;
		this.drag_btn_add_posy[drag_id] = 0;
	}
	/// <summary>
	/// Accepts an externally changed list_start only when the list is fully at rest, so a scroll or
	/// snap in progress is not overwritten.
	/// </summary>
	private void drag_button_idx_chk(int drag_id, int list_start) {
		if (this.drag_set_flg[drag_id] == 0) {
			return;
		}
		if (this.drag_btn_stat[drag_id] == 0 && this.drag_btn_spdx[drag_id] == 0 && this.drag_btn_spdy[drag_id] == 0 && this.drag_btn_hoseix[drag_id] == 0 && this.drag_btn_hoseiy[drag_id] == 0 && list_start != this.drag_btn_idx[drag_id]) {
			this.drag_btn_idx[drag_id] = list_start;
		}
	}
	/// <summary>
	/// Returns 1 while a gesture (other than a tap), inertia or snap is in progress. Callers can
	/// use it to hold back other input.
	/// </summary>
	private int drag_button_stat_chk(int drag_id) {
		int result = 0;
		if (this.drag_set_flg[drag_id] == 0) {
			return 0;
		}
		if ((this.drag_btn_stat[drag_id] != 0 && this.drag_btn_stat[drag_id] != 18) || this.drag_btn_spdx[drag_id] != 0 || this.drag_btn_spdy[drag_id] != 0 || this.drag_btn_hoseix[drag_id] != 0 || this.drag_btn_hoseiy[drag_id] != 0) {
			result = 1;
		}
		return result;
	}
	/// <summary>
	/// Runs one update of the list. It returns the tapped cell, or -1. list_start receives the new
	/// first-item index, and list_idx is pulled back into the visible window once the list is at
	/// rest.
	/// </summary>
	private int drag_button_ctrl(int drag_id, ref int list_start, ref int list_idx, bool flick_on) {
		if (this.drag_set_flg[drag_id] == 0) {
			return -1;
		}
		int num = this.drag_btn_width[drag_id];
		int num2 = this.drag_btn_height[drag_id];
		int num3 = this.drag_btn_list_all_num[drag_id];
		int num4 = this.drag_btn_retu[drag_id];
		int num5 = this.drag_btn_gyo[drag_id];
		this.drag_btn_stat[drag_id] = 0;
		int num7;
		int num8;
		int num9;
		int num11;
		int num12;
		// The flick window is fixed at 7 calls.
		int num6 = this.drag_ctrl(drag_id, out num7, out num8, out num9, out num11, out num12, flick_on, 7);
		// Key input ends touch handling, unless a snap is still animating.
		if (num6 == 19 && this.drag_btn_hoseix[drag_id] == 0 && this.drag_btn_hoseiy[drag_id] == 0) {
			return -1;
		}
		// When all items fit on screen there is nothing to scroll, and only taps are processed.
		if (num3 <= num5 * num4 && num6 != 18) {
			return -1;
		}
		// A tap on a cell past the last item is ignored.
		if (num6 == 18 && this.drag_btn_idx[drag_id] + num9 >= num3) {
			return -1;
		}
		// With a snap pending, key input is treated like idle, so the snap finishes.
		if (num6 == 19) {
			num6 = 0;
		}
		this.drag_btn_stat[drag_id] = num6;
		// num10 is the whole-item shift applied only at draw time. num13 is the offset-normalising
		// flag (2 drag, 3 flick, 1 other). num14 marks an interrupted inertia (1) or snap (2),
		// num15 is the return value, and num16/num17 hold the interrupted offset.
		int num10 = 0;
		int num13 = 0;
		int num14 = 0;
		int num15 = -1;
		int num16 = 0;
		int num17 = 0;
		int num21;
		if (this.drag_btn_spdx[drag_id] != 0 || this.drag_btn_spdy[drag_id] != 0) {
			// A new touch during inertia stops it and keeps the accumulated pixel offset, which is
			// folded into the index below.
			if (this.drag_start_x[drag_id] != -1 || this.drag_start_y[drag_id] != -1) {
				num13 = 1;
				num14 = 1;
				num16 = this.drag_btn_addx[drag_id];
				num17 = this.drag_btn_addy[drag_id];
				this.drag_btn_spdx[drag_id] = 0;
				this.drag_btn_spdy[drag_id] = 0;
				this.drag_btn_addx[drag_id] = 0;
				this.drag_btn_addy[drag_id] = 0;
			} else if (this.drag_btn_spdx[drag_id] != 0) {
				// Speed is stored as pixels per call times 65535. Each call adds the whole-pixel
				// part and then keeps 85%; for example, 20 × 65535 adds 20 px, and the speed then
				// becomes 17 × 65535.
				this.drag_btn_addx[drag_id] += this.drag_btn_spdx[drag_id] / 65535;
				this.drag_btn_spdx[drag_id] = this.drag_btn_spdx[drag_id] * 85 / 100;
				num7 = this.drag_btn_addx[drag_id];
				// Once the speed falls under 5 px per call, the accumulated offset is converted
				// into an index change plus a snap offset.
				if (this.drag_btn_spdx[drag_id] / 65535 < 5 && this.drag_btn_spdx[drag_id] / 65535 > -5) {
					this.drag_btn_addx[drag_id] = 0;
					this.drag_btn_spdx[drag_id] = 0;
					int num18 = num7;
					num7 = 0;
					// Worked example with width 100 and offset -260: the index moves up by 2. The
					// remainder of 60 is more than half a width, so the index moves up one more,
					// the snap offset becomes 100 - 60 = 40, and the step is -10 per call toward
					// 0. If the offset were -230, the snap would run from -30 with a step of +10.
					if (num18 < 0 && this.drag_btn_idx[drag_id] < num3 - num5) {
						this.drag_btn_idx[drag_id] += num18 * -1 / num;
						if (this.drag_btn_idx[drag_id] > num3 - num5) {
							this.drag_btn_idx[drag_id] = num3 - num5;
						} else {
							if (num18 * -1 % num > num / 2) {
								this.drag_btn_idx[drag_id]++;
								num18 = num + num18 % num;
								this.drag_btn_hosei_addx[drag_id] = -10;
							} else {
								this.drag_btn_hosei_addx[drag_id] = 10;
							}
							this.drag_btn_hoseix[drag_id] = num18 % num;
							num7 = this.drag_btn_hoseix[drag_id];
							num13 = 1;
						}
					} else if (num18 > 0 && this.drag_btn_idx[drag_id] > 0) {
						// A positive offset is biased down by a full item first. For example, an
						// offset of 130 with width 100 moves the index by -2 and leaves -70; then
						// 70 > 50 moves it by +1, giving a net of -1 and a snap from 30.
						this.drag_btn_idx[drag_id] += num18 * -1 / num - 1;
						num18 = num18 % num - num;
						if (this.drag_btn_idx[drag_id] < 0) {
							this.drag_btn_idx[drag_id] = 0;
						} else {
							if (num18 * -1 % num > num / 2) {
								this.drag_btn_idx[drag_id]++;
								num18 = num + num18 % num;
								this.drag_btn_hosei_addx[drag_id] = -10;
							} else {
								this.drag_btn_hosei_addx[drag_id] = 10;
							}
							this.drag_btn_hoseix[drag_id] = num18 % num;
							num7 = this.drag_btn_hoseix[drag_id];
							num13 = 1;
						}
					}
				} else {
					num13 = 1;
				}
			} else {
				this.drag_btn_addy[drag_id] += this.drag_btn_spdy[drag_id] / 65535;
				this.drag_btn_spdy[drag_id] = this.drag_btn_spdy[drag_id] * 85 / 100;
				num8 = this.drag_btn_addy[drag_id];
				if (this.drag_btn_spdy[drag_id] / 65535 < 5 && this.drag_btn_spdy[drag_id] / 65535 > -5) {
					// The vertical snap step takes the remaining speed in pixels per call, with a
					// minimum of 1, so the settle speed matches the inertia speed.
					int num19 = this.drag_btn_spdy[drag_id] / 65535;
					if (num19 < 0) {
						num19 *= -1;
					} else if (num19 == 0) {
						num19 = 1;
					}
					this.drag_btn_addy[drag_id] = 0;
					this.drag_btn_spdy[drag_id] = 0;
					int num18 = num8;
					num8 = 0;
					// A vertical shift always advances by whole rows (multiples of retu). For
					// example, with height 50, retu 2 and offset -120, the index moves by 4 and
					// then by 2 more, and the snap starts at 50 - 20 = 30.
					if (num18 < 0 && this.drag_btn_idx[drag_id] < num3 - num5 * num4) {
						this.drag_btn_idx[drag_id] += num18 * -1 / num2 * num4;
						if (this.drag_btn_idx[drag_id] > num3 - num5 * num4) {
							this.drag_btn_idx[drag_id] = num3 - num5 * num4;
						} else {
							this.drag_btn_idx[drag_id] += num4;
							num18 = num2 + num18 % num2;
							this.drag_btn_hosei_addy[drag_id] = -num19;
							this.drag_btn_hoseiy[drag_id] = num18 % num2;
							num8 = this.drag_btn_hoseiy[drag_id];
						}
						num13 = 1;
					} else if (num18 > 0 && this.drag_btn_idx[drag_id] > 0) {
						this.drag_btn_idx[drag_id] += num18 * -1 / num2 * num4 - num4;
						num18 = num18 % num2 - num2;
						if (this.drag_btn_idx[drag_id] < 0) {
							this.drag_btn_idx[drag_id] = 0;
						} else {
							this.drag_btn_hosei_addy[drag_id] = num19;
							this.drag_btn_hoseiy[drag_id] = num18 % num2;
							num8 = this.drag_btn_hoseiy[drag_id];
						}
						num13 = 1;
					}
				} else {
					num13 = 1;
				}
			}
		} else if (this.drag_btn_hoseix[drag_id] != 0 || this.drag_btn_hoseiy[drag_id] != 0) {
			// A new touch during a snap cancels it and keeps the partial offset, as with inertia.
			if (this.drag_start_x[drag_id] != -1 || this.drag_start_y[drag_id] != -1) {
				num13 = 1;
				num14 = 2;
				num16 = this.drag_btn_hoseix[drag_id];
				num17 = this.drag_btn_hoseiy[drag_id];
				this.drag_btn_hoseix[drag_id] = 0;
				this.drag_btn_hoseiy[drag_id] = 0;
				this.drag_btn_hosei_addx[drag_id] = 0;
				this.drag_btn_hosei_addy[drag_id] = 0;
			} else {
				if (this.drag_btn_hoseix[drag_id] != 0) {
					this.drag_btn_hoseix[drag_id] += this.drag_btn_hosei_addx[drag_id];
					num21 = this.drag_btn_hoseix[drag_id];
					if (num21 < 0) {
						num21 *= -1;
					}
					// The horizontal snap ends when the offset comes within 10 of zero or
					// overshoots a full width.
					if (num21 < 10 || num21 >= num) {
						this.drag_btn_hoseix[drag_id] = 0;
						this.drag_btn_hosei_addx[drag_id] = 0;
					}
					num7 = this.drag_btn_hoseix[drag_id];
					num13 = 1;
				}
				if (this.drag_btn_hoseiy[drag_id] != 0) {
					this.drag_btn_hoseiy[drag_id] += this.drag_btn_hosei_addy[drag_id];
					num21 = this.drag_btn_hoseiy[drag_id];
					if (num21 < 0) {
						num21 *= -1;
					}
					int num22 = this.drag_btn_hosei_addy[drag_id];
					if (num22 < 0) {
						num22 *= -1;
					}
					// The vertical snap ends once the offset is smaller than its own step, so a
					// step larger than 10 cannot oscillate around 0.
					if (num21 < num22 || num21 >= num2) {
						this.drag_btn_hoseiy[drag_id] = 0;
						this.drag_btn_hosei_addy[drag_id] = 0;
					}
					num8 = this.drag_btn_hoseiy[drag_id];
					num13 = 1;
				}
			}
		} else if (num6 == 0) {
			if (num7 != 0 || num8 != 0) {
				int num18 = num7;
				int num23 = num8;
				num7 = 0;
				num8 = 0;
				if (this.drag_btn_mode[drag_id] == 0) {
					if (num18 < 0 && this.drag_btn_idx[drag_id] < num3 - num5) {
						this.drag_btn_idx[drag_id] += num18 * -1 / num;
						if (this.drag_btn_idx[drag_id] > num3 - num5) {
							this.drag_btn_idx[drag_id] = num3 - num5;
						} else {
							if (num18 * -1 % num > num / 2) {
								this.drag_btn_idx[drag_id]++;
								num18 = num + num18 % num;
								this.drag_btn_hosei_addx[drag_id] = -10;
							} else {
								this.drag_btn_hosei_addx[drag_id] = 10;
							}
							this.drag_btn_hoseix[drag_id] = num18 % num;
							num7 = this.drag_btn_hoseix[drag_id];
							num13 = 1;
						}
					} else if (num18 > 0 && this.drag_btn_idx[drag_id] > 0) {
						this.drag_btn_idx[drag_id] += num18 * -1 / num - 1;
						num18 = num18 % num - num;
						if (this.drag_btn_idx[drag_id] < 0) {
							this.drag_btn_idx[drag_id] = 0;
						} else {
							if (num18 * -1 % num > num / 2) {
								this.drag_btn_idx[drag_id]++;
								num18 = num + num18 % num;
								this.drag_btn_hosei_addx[drag_id] = -10;
							} else {
								this.drag_btn_hosei_addx[drag_id] = 10;
							}
							this.drag_btn_hoseix[drag_id] = num18 % num;
							num7 = this.drag_btn_hoseix[drag_id];
							num13 = 1;
						}
					}
				} else if (num23 < 0 && this.drag_btn_idx[drag_id] < num3 - num5 * num4) {
					this.drag_btn_idx[drag_id] += num23 * -1 / num2 * num4;
					if (this.drag_btn_idx[drag_id] > num3 - num5 * num4) {
						this.drag_btn_idx[drag_id] = num3 - num5 * num4;
					} else {
						this.drag_btn_idx[drag_id] += num4;
						num23 = num2 + num23 % num2;
						this.drag_btn_hosei_addy[drag_id] = -10;
						this.drag_btn_hoseiy[drag_id] = num23 % num2;
						num8 = this.drag_btn_hoseiy[drag_id];
						num13 = 1;
					}
				} else if (num23 > 0 && this.drag_btn_idx[drag_id] > 0) {
					this.drag_btn_idx[drag_id] += num23 * -1 / num2 * num4 - num4;
					num23 = num23 % num2 - num2;
					if (this.drag_btn_idx[drag_id] < 0) {
						this.drag_btn_idx[drag_id] = 0;
					} else {
						this.drag_btn_hosei_addy[drag_id] = 10;
						this.drag_btn_hoseiy[drag_id] = num23 % num2;
						num8 = this.drag_btn_hoseiy[drag_id];
						num13 = 1;
					}
				}
			}
		} else if (num6 >= 2 && num6 <= 17) {
			num13 = 3;
		} else if (num6 == 1) {
			num13 = 2;
		} else if (num6 == 18) {
			num15 = num9;
		}
		// An interrupted offset becomes whole items in the index. The remainder is passed to
		// drag_ctrl_start_pos_set, and stat takes the live drag mode.
		if (num14 != 0) {
			int num18 = num16;
			int num23 = num17;
			num13 = 1;
			if (this.drag_btn_mode[drag_id] == 0) {
				this.drag_btn_idx[drag_id] += num18 * -1 / num;
				num7 = num18 % num;
				this.drag_ctrl_start_pos_set(drag_id, -num7, 0);
			} else {
				this.drag_btn_idx[drag_id] += num23 * -1 / num2 * num4;
				num8 = num23 % num2;
				this.drag_ctrl_start_pos_set(drag_id, 0, -num8);
			}
			this.drag_btn_stat[drag_id] = this.drag_mode[drag_id];
		}
		// Splits the pixel offset into a whole-item shift num10 and a sub-item offset that ends up
		// at 0 or below and greater than minus one item.
		if (num13 != 0) {
			int num18 = num7;
			int num23 = num8;
			if (this.drag_btn_mode[drag_id] == 0) {
				if (num7 < 0) {
					num10 = num7 * -1 / num;
					num7 %= num;
					// At the last valid start, the list is pinned and motion is cleared. While
					// dragging, adding the move to drag_start moves the anchor to the current
					// touch point, so pulling past the end does not build up a hidden offset.
					if (this.drag_btn_idx[drag_id] + num10 >= num3 - num5) {
						num7 = 0;
						this.drag_btn_idx[drag_id] = num3 - num5;
						num10 = 0;
						this.drag_btn_addx[drag_id] = 0;
						this.drag_btn_spdx[drag_id] = 0;
						if (num13 == 2) {
							this.drag_start_x[drag_id] = num18 + this.drag_start_x[drag_id];
							this.drag_start_y[drag_id] = num23 + this.drag_start_y[drag_id];
						}
					}
				} else if (num7 > 0) {
					// For example, width 100 and offset 30 give num10 = -1 and an offset of -70:
					// drawing begins one item earlier and is shifted left by 70.
					num10 = num7 * -1 / num - 1;
					num7 = num7 % num - num;
					if (this.drag_btn_idx[drag_id] + num10 < 0) {
						num7 = 0;
						this.drag_btn_idx[drag_id] = 0;
						num10 = 0;
						this.drag_btn_addx[drag_id] = 0;
						this.drag_btn_spdx[drag_id] = 0;
						if (num13 == 2) {
							this.drag_start_x[drag_id] = num18 + this.drag_start_x[drag_id];
							this.drag_start_y[drag_id] = num23 + this.drag_start_y[drag_id];
						}
					}
				}
				// Flick strengths 0 to 3 map to initial speeds of 20, 30, 40 or 50 px per call.
				// Left or up is negative. The speed starts from the raw offset before normalising.
				if (num6 >= 10 && num6 <= 13) {
					this.drag_btn_spdx[drag_id] = -(20 + (num6 - 10) * 10) * 65535;
					this.drag_btn_addx[drag_id] = num18;
				} else if (num6 >= 2 && num6 <= 5) {
					this.drag_btn_spdx[drag_id] = (20 + (num6 - 2) * 10) * 65535;
					this.drag_btn_addx[drag_id] = num18;
				}
			} else {
				if (num8 < 0) {
					num10 = num8 * -1 / num2 * num4;
					num8 %= num2;
					// The item count is rounded up to whole rows; for example, 7 items with retu 3
					// give 9. This makes the last row reachable.
					int num24 = (num3 + (num4 - 1)) / num4 * num4;
					if (this.drag_btn_idx[drag_id] + num10 >= num24 - num5 * num4) {
						num8 = 0;
						this.drag_btn_idx[drag_id] = num24 - num5 * num4;
						num10 = 0;
						this.drag_btn_addy[drag_id] = 0;
						this.drag_btn_spdy[drag_id] = 0;
						if (num13 == 2) {
							this.drag_start_x[drag_id] = num18 + this.drag_start_x[drag_id];
							this.drag_start_y[drag_id] = num23 + this.drag_start_y[drag_id];
						}
					}
				} else if (num8 > 0) {
					num10 = num8 * -1 / num2 * num4 - num4;
					num8 = num8 % num2 - num2;
					if (this.drag_btn_idx[drag_id] + num10 < 0) {
						num8 = 0;
						this.drag_btn_idx[drag_id] = 0;
						num10 = 0;
						this.drag_btn_addy[drag_id] = 0;
						this.drag_btn_spdy[drag_id] = 0;
						if (num13 == 2) {
							this.drag_start_x[drag_id] = num18 + this.drag_start_x[drag_id];
							this.drag_start_y[drag_id] = num23 + this.drag_start_y[drag_id];
						}
					}
				}
				if (num6 >= 6 && num6 <= 9) {
					this.drag_btn_spdy[drag_id] = -(20 + (num6 - 6) * 10) * 65535;
					this.drag_btn_addy[drag_id] = num23;
				} else if (num6 >= 14 && num6 <= 17) {
					this.drag_btn_spdy[drag_id] = (20 + (num6 - 14) * 10) * 65535;
					this.drag_btn_addy[drag_id] = num23;
				}
			}
		}
		list_start = this.drag_btn_idx[drag_id];
		// Only at rest, list_idx moves into the window. If it is above the window, it goes to the
		// first visible row, keeping its column. If it is below, it moves up by whole rows; for
		// example, with start 4, gyo 3 and retu 2, index 12 moves 2 rows to 8.
		if (num7 == 0 && num8 == 0) {
			if (list_idx < list_start + num10) {
				list_idx = list_start + num10 + list_idx % num4;
			} else if (list_idx >= list_start + num10 + num5 * num4) {
				list_idx -= ((list_idx - (list_start + num10 + num5 * num4)) / num4 + 1) * num4;
			}
		}
		// These values are stored for drag_button_draw_ctrl to read in the same update.
		this.drag_btn_add_idx[drag_id] = num10;
		this.drag_btn_add_posx[drag_id] = num7;
		this.drag_btn_add_posy[drag_id] = num8;
		return num15;
	}
	/// <summary>
	/// Returns 1 while dragging, during inertia or during a snap. In that case it shifts x or y (by
	/// scroll axis) by the sub-item offset and sets list_start to the index including the temporary
	/// item shift. Otherwise the references are left untouched.
	/// </summary>
	private int drag_button_draw_ctrl(int drag_id, ref int x, ref int y, ref int list_start) {
		if (this.drag_set_flg[drag_id] == 0) {
			return 0;
		}
		int num = this.drag_btn_list_all_num[drag_id];
		int num2 = this.drag_btn_retu[drag_id];
		int num3 = this.drag_btn_gyo[drag_id];
		int num4 = this.drag_btn_idx[drag_id] + this.drag_btn_add_idx[drag_id];
		int num5;
		if (this.drag_btn_mode[drag_id] == 0) {
			num5 = num3;
			if (this.drag_btn_add_posx[drag_id] != 0 || this.drag_btn_add_posy[drag_id] != 0 || this.drag_btn_hoseix[drag_id] != 0 || this.drag_btn_hoseiy[drag_id] != 0 || this.drag_btn_spdx[drag_id] != 0 || this.drag_btn_spdy[drag_id] != 0) {
				num5++;
			}
		} else {
			num5 = num3 * num2;
			if (this.drag_btn_add_posx[drag_id] != 0 || this.drag_btn_add_posy[drag_id] != 0 || this.drag_btn_hoseix[drag_id] != 0 || this.drag_btn_hoseiy[drag_id] != 0 || this.drag_btn_spdx[drag_id] != 0 || this.drag_btn_spdy[drag_id] != 0) {
				num5 += num2;
			}
		}
		int num6 = 0;
		int num7 = 0;
		int num8 = 0;
		if ((this.drag_btn_stat[drag_id] == 1 || this.drag_btn_spdx[drag_id] != 0 || this.drag_btn_spdy[drag_id] != 0 || this.drag_btn_hoseix[drag_id] != 0 || this.drag_btn_hoseiy[drag_id] != 0)) {
			if (this.drag_btn_mode[drag_id] == 0) {
				num6 = this.drag_btn_add_posx[drag_id];
			} else {
				num7 = this.drag_btn_add_posy[drag_id];
			}
			num8 = 1;
		}
		int result;
		if (num8 != 0 || this.drag_btn_stat[drag_id] == 1) {
			x += num6;
			y += num7;
			list_start = this.drag_btn_idx[drag_id] + this.drag_btn_add_idx[drag_id];
			result = 1;
		} else {
			result = 0;	
		}
		return result;
	}
	/// <summary>
	/// Sets up a single-column drum list that wraps around. The caller's arrays are kept by
	/// reference and may be extended in place.
	/// </summary>
	private void dram_roll_init(int drag_id, int mode, int dram_width, int dram_height, short[] dram_list, string[] dram_str_list, short[] dram_icon_list, int width, int height, int list_all_num, int dsp_max, int idx, int select_idx) {
		int num = list_all_num;
		// A list no longer than dsp_max is tiled by appending copies of its original entries until
		// the count exceeds dsp_max; for example, 2 entries with dsp_max 5 grow 2 → 4 → 6. The
		// arrays must have room for this, and null string or icon lists are skipped.
		if (list_all_num <= dsp_max) {
			int num2 = list_all_num;
			while (list_all_num <= dsp_max) {
				for (int i = 0; i < num2; i++) {
					dram_list[i + list_all_num] = dram_list[i];
					if (dram_str_list != null) {
						dram_str_list[i + list_all_num] = dram_str_list[i];
					}
					if (dram_icon_list != null) {
						dram_icon_list[i + list_all_num] = dram_icon_list[i];
					}
				}
				list_all_num += (int)((short)num2);
			}
		}
		this.drag_btn_mode[drag_id] = mode;
		this.drag_btn_width[drag_id] = width;
		this.drag_btn_height[drag_id] = height;
		this.drag_btn_list_all_num[drag_id] = list_all_num;	
		this.drag_btn_retu[drag_id] = 1;
		this.drag_btn_gyo[drag_id] = dsp_max;
		// A negative idx counts back from the end of the expanded list, so -1 selects the last
		// entry.
		if (idx < 0) {
			idx += list_all_num;
		}
		this.drag_btn_stat[drag_id] = 0;
		this.drag_btn_idx[drag_id] = idx;
		this.drag_btn_add_idx[drag_id] = 0;
		this.drag_btn_spdx[drag_id] = 0;
		this.drag_btn_spdy[drag_id] = 0;
		this.drag_btn_addx[drag_id] = 0;
		this.drag_btn_addy[drag_id] = 0;
		this.drag_btn_hoseix[drag_id] = 0;
		this.drag_btn_hoseiy[drag_id] = 0;
		this.drag_btn_hosei_addx[drag_id] = 0;
		this.drag_btn_hosei_addy[drag_id] = 0;
		this.drag_btn_add_posx[drag_id] = 0;
		this.drag_btn_add_posy[drag_id] = 0;
		this.drag_btn_select_idx[drag_id] = select_idx;
		this.drag_btn_select_roll_cnt[drag_id] = 0;
		this.dram_roll_list[drag_id] = dram_list;
		this.dram_roll_str_list[drag_id] = dram_str_list;
		this.dram_roll_icon_list[drag_id] = dram_icon_list;
		this.dram_roll_width[drag_id] = dram_width;
		this.dram_roll_height[drag_id] = dram_height;
		this.dram_roll_move_flg[drag_id] = 0;
		// The move flag is set to 1 only when the original list had exactly one entry; the check
		// uses the count before tiling.
		if (num == 1) {
			this.dram_roll_move_flg[drag_id] = 1;
		}
	}
	/// <summary>
	/// Uses the drum's size as the touch area and lays out one column of gyo key cells, one item
	/// tall each. The cells are centred horizontally, and the middle cell is centred vertically.
	/// For example, drum height 300, item height 60 and gyo 5 give a top of 150 - 30 - 120 = 0.
	/// </summary>
	public void dram_area_set(int drag_id, int x, int y, int x2, int y2, int wh2, int ht2) {
		this.drag_area_set_sub(drag_id, x, y, this.dram_roll_width[drag_id], this.dram_roll_height[drag_id], x2, y2, wh2, ht2, (this.dram_roll_width[drag_id] - this.drag_btn_width[drag_id]) / 2, this.dram_roll_height[drag_id] / 2 - this.drag_btn_height[drag_id] / 2 - this.drag_btn_height[drag_id] * (this.drag_btn_gyo[drag_id] / 2), this.drag_btn_gyo[drag_id], 1, this.drag_btn_width[drag_id], this.drag_btn_height[drag_id], 0, this.drag_btn_height[drag_id]);
	}
}
