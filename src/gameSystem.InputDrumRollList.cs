/*
 * Drives touch and key input for scrolling button lists, flick gestures, double taps and the
 * directional-key cursor. dram_button_ctrl runs per list slot each frame. It reads the drag status
 * from drag_ctrl, advances coasting and snap-back animations, and turns pixel offsets into whole
 * index steps in the per-slot drag_btn_* arrays. dram_button_draw_ctrl reads the offsets that step
 * leaves behind to shift drawing and choose the first drawn item. flick_chk sorts a released touch
 * into four directions, double_touch_ctrl and double_touch_chk track double taps for finger ids 0
 * to 2, and the remaining methods reset key buffers and the 10 by 10 cursor table.
 */
using UnityEngine;
public partial class gameSystem
{
	/// <summary>
	/// Returns the item index confirmed by a tap (status 18), otherwise -1. Mode 0 moves one item
	/// per drag_btn_width pixels along x and clamps at both ends. Other modes move drag_btn_retu
	/// items per drag_btn_height pixels along y and wrap around drag_btn_list_all_num. list_start
	/// and list_idx are written only when the slot is active and not returned early.
	/// </summary>
	private int dram_button_ctrl(int drag_id, ref int list_start, ref int list_idx, bool flick_on, long key)
	{
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		int num5 = 0;
		int num6 = 0;
		int num7 = 0;
		int num8 = 0;
		int num9 = 0;
		int num10 = 0;
		// Stays -1 unless a confirmed tap copies num10 into it; it becomes the return value.
		int num11 = -1;
		int num12 = 0;
		int num13 = 0;
		int num14 = 0;
		int num15 = 0;
		int num16 = 0;
		int num17 = 0;
		int num25 = 0;
		int result;
		if (this.drag_set_flg[drag_id] == 0)
		{
			result = -1;
		}
		else
		{
			num4 = this.drag_btn_width[drag_id];
			num5 = this.drag_btn_height[drag_id];
			num6 = this.drag_btn_list_all_num[drag_id];
			num7 = this.drag_btn_retu[drag_id];
			num8 = this.drag_btn_gyo[drag_id];
			// Clearing the status before drag_ctrl means the early return below leaves the status
			// at 0.
			this.drag_btn_stat[drag_id] = 0;
			int num18 = this.drag_ctrl(drag_id, out num2, out num3, out num10, out num25, out num9, flick_on, 7);
			// When every item fits in the grid, or a roll is already moving, only status 18 goes
			// on. Example: 12 items in 3 rows of 4 gives 12 <= 12, so -1 is returned.
			if ((num6 <= num8 * num7 && num18 != 18) || (this.dram_roll_move_flg[drag_id] != 0 && num18 != 18))
			{
				result = -1;
			}
			else
			{
				// A tap counts only if it lands on the selected index while a roll moves, or
				// within one index of it otherwise; any other tap falls back to status 0.
				if (num18 == 18 && this.drag_btn_select_idx[drag_id] != -1 && ((this.dram_roll_move_flg[drag_id] != 0 && this.drag_btn_select_idx[drag_id] != num10) || (this.dram_roll_move_flg[drag_id] == 0 && (this.drag_btn_select_idx[drag_id] - 1 > num10 || this.drag_btn_select_idx[drag_id] + 1 < num10))))
				{
					num18 = 0;
				}
				if (num18 == 19)
				{
					num18 = 0;
				}
				this.drag_btn_stat[drag_id] = num18;
				num13 = 0;
				// Coasting from an earlier flick has priority over snapping and over new drag
				// input.
				if (this.drag_btn_spdx[drag_id] != 0 || this.drag_btn_spdy[drag_id] != 0)
				{
					// A new drag during coasting stops it; the remaining offset is kept in
					// num15/num16 and folded into the index further down (num14 = 1).
					if (this.drag_start_x[drag_id] != -1 || this.drag_start_y[drag_id] != -1)
					{
						num = 1;
						num14 = 1;
						num15 = this.drag_btn_addx[drag_id];
						num16 = this.drag_btn_addy[drag_id];
						this.drag_btn_spdx[drag_id] = 0;
						this.drag_btn_spdy[drag_id] = 0;
						this.drag_btn_addx[drag_id] = 0;
						this.drag_btn_addy[drag_id] = 0;
						this.drag_btn_select_roll_cnt[drag_id] = 0;
					}
					else if (this.drag_btn_spdx[drag_id] != 0)
					{
						// Horizontal speed moves 5 toward zero each frame. A flick of 30 adds
						// 30+25+20+15+10+5 = 105 pixels before it stops.
						this.drag_btn_addx[drag_id] += this.drag_btn_spdx[drag_id];
						if (this.drag_btn_spdx[drag_id] > 0)
						{
							this.drag_btn_spdx[drag_id] -= 5;
						}
						else if (this.drag_btn_spdx[drag_id] < 0)
						{
							this.drag_btn_spdx[drag_id] += 5;
						}
						num2 = this.drag_btn_addx[drag_id];
						if (this.drag_btn_spdx[drag_id] < 5 && this.drag_btn_spdx[drag_id] > -5)
						{
							this.drag_btn_addx[drag_id] = 0;
							this.drag_btn_spdx[drag_id] = 0;
							int num19 = num2;
							num2 = 0;
							// Example, width 100 and offset -270: index +2; the 70 remainder is
							// over half, so index +1 more and the snap starts at +30 with steps of
							// -10.
							if (num19 < 0 && this.drag_btn_idx[drag_id] < num6 - num8)
							{
								this.drag_btn_idx[drag_id] += num19 * -1 / num4;
								if (this.drag_btn_idx[drag_id] > num6 - num8)
								{
									this.drag_btn_idx[drag_id] = num6 - num8;
								}
								else
								{
									if (num19 * -1 % num4 > num4 / 2)
									{
										this.drag_btn_idx[drag_id]++;
										num19 = num4 + num19 % num4;
										this.drag_btn_hosei_addx[drag_id] = -10;
									}
									else
									{
										this.drag_btn_hosei_addx[drag_id] = 10;
									}
									this.drag_btn_hoseix[drag_id] = num19 % num4;
									num2 = this.drag_btn_hoseix[drag_id];
									num = 1;
								}
							}
							else if (num19 > 0 && this.drag_btn_idx[drag_id] > 0)
							{
								// Example, width 100 and offset +230 at index 5: index += -2-1
								// gives 2; the remainder becomes -70, which is over half, so index
								// 3 and the snap starts at +30 with steps of -10.
								this.drag_btn_idx[drag_id] += num19 * -1 / num4 - 1;
								num19 = num19 % num4 - num4;
								if (this.drag_btn_idx[drag_id] < 0)
								{
									this.drag_btn_idx[drag_id] = 0;
								}
								else
								{
									if (num19 * -1 % num4 > num4 / 2)
									{
										this.drag_btn_idx[drag_id]++;
										num19 = num4 + num19 % num4;
										this.drag_btn_hosei_addx[drag_id] = -10;
									}
									else
									{
										this.drag_btn_hosei_addx[drag_id] = 10;
									}
									this.drag_btn_hoseix[drag_id] = num19 % num4;
									num2 = this.drag_btn_hoseix[drag_id];
									num = 1;
								}
							}
						}
						else
						{
							num = 1;
						}
					}
					else
					{
						// Vertical speed is fixed point scaled by 65535. Each frame adds its
						// whole-pixel part and keeps 85 percent. The largest flick speed set here,
						// 50*65535, times 85 still fits in an int.
						this.drag_btn_addy[drag_id] += this.drag_btn_spdy[drag_id] / 65535;
						this.drag_btn_spdy[drag_id] = this.drag_btn_spdy[drag_id] * 85 / 100;
						num3 = this.drag_btn_addy[drag_id];
						// num20 is the final speed, at least 1. The snap goes on at that step, so
						// the motion does not jump in speed.
						if (this.drag_btn_spdy[drag_id] / 65535 < 5 && this.drag_btn_spdy[drag_id] / 65535 > -5)
						{
							int num20 = this.drag_btn_spdy[drag_id] / 65535;
							if (num20 < 0)
							{
								num20 *= -1;
							}
							else if (num20 == 0)
							{
								num20 = 1;
							}
							this.drag_btn_addy[drag_id] = 0;
							this.drag_btn_spdy[drag_id] = 0;
							int num21 = num3;
							num3 = 0;
							// A partial row counts as a full row. Example, height 60, 4 per row,
							// offset -130: index +8, then +4 for the partial row; the snap starts
							// at 50 with steps of -num20. The index wraps past the end.
							if (num21 < 0)
							{
								this.drag_btn_idx[drag_id] += num21 * -1 / num5 * num7;
								if (num21 % num5 != 0)
								{
									this.drag_btn_idx[drag_id] += num7;
								}
								num21 = num5 + num21 % num5;
								this.drag_btn_hosei_addy[drag_id] = -num20;
								if (this.drag_btn_idx[drag_id] >= this.drag_btn_list_all_num[drag_id])
								{
									this.drag_btn_idx[drag_id] -= this.drag_btn_list_all_num[drag_id];
								}
								this.drag_btn_hoseiy[drag_id] = num21 % num5;
								num3 = this.drag_btn_hoseiy[drag_id];
								num = 1;
							}
							else if (num21 > 0)
							{
								// Rolls back only when the index is above 0 or the last drawn
								// index step was negative; otherwise the leftover offset is
								// dropped.
								if (this.drag_btn_idx[drag_id] > 0 || this.drag_btn_add_idx[drag_id] < 0)
								{
									if (num21 % num5 == 0)
									{
										this.drag_btn_idx[drag_id] += num21 * -1 / num5 * num7;
									}
									else
									{
										// Example, height 60, 4 per row, offset +130: index +=
										// -8-4; the snap starts at -50 and a negative index wraps
										// to the end.
										this.drag_btn_idx[drag_id] += num21 * -1 / num5 * num7 - num7;
									}
									num21 = num21 % num5 - num5;
									if (this.drag_btn_idx[drag_id] < 0)
									{
										this.drag_btn_idx[drag_id] += this.drag_btn_list_all_num[drag_id];
									}
									this.drag_btn_hosei_addy[drag_id] = num20;
									this.drag_btn_hoseiy[drag_id] = num21 % num5;
									num3 = this.drag_btn_hoseiy[drag_id];
									num = 1;
								}
							}
						}
						else
						{
							num = 1;
						}
					}
				}
				else if (this.drag_btn_hoseix[drag_id] != 0 || this.drag_btn_hoseiy[drag_id] != 0)
				{
					// A new drag stops the snap; what is left of it is folded in below (num14 =
					// 2).
					if (this.drag_start_x[drag_id] != -1 || this.drag_start_y[drag_id] != -1)
					{
						num = 1;
						num14 = 2;
						num15 = this.drag_btn_hoseix[drag_id];
						num16 = this.drag_btn_hoseiy[drag_id];
						this.drag_btn_hoseix[drag_id] = 0;
						this.drag_btn_hoseiy[drag_id] = 0;
						this.drag_btn_hosei_addx[drag_id] = 0;
						this.drag_btn_hosei_addy[drag_id] = 0;
						this.drag_btn_select_roll_cnt[drag_id] = 0;
					}
					else
					{
						if (this.drag_btn_hoseix[drag_id] != 0)
						{
							// Horizontal snap moves by hosei_addx each frame. It ends when less
							// than 10 pixels remain or it reaches a full width.
							this.drag_btn_hoseix[drag_id] += this.drag_btn_hosei_addx[drag_id];
							num17 = this.drag_btn_hoseix[drag_id];
							if (num17 < 0)
							{
								num17 *= -1;
							}
							if (num17 < 10 || num17 >= num4)
							{
								this.drag_btn_hoseix[drag_id] = 0;
								this.drag_btn_hosei_addx[drag_id] = 0;
							}
							num2 = this.drag_btn_hoseix[drag_id];
							num = 1;
						}
						if (this.drag_btn_hoseiy[drag_id] != 0)
						{
							this.drag_btn_hoseiy[drag_id] += this.drag_btn_hosei_addy[drag_id];
							num17 = this.drag_btn_hoseiy[drag_id];
							if (num17 < 0)
							{
								num17 *= -1;
							}
							int num22 = this.drag_btn_hosei_addy[drag_id];
							if (num22 < 0)
							{
								num22 *= -1;
							}
							// Vertical snap ends when less than one step remains or it reaches a
							// full row height.
							if (num17 < num22 || num17 >= num5)
							{
								this.drag_btn_hoseiy[drag_id] = 0;
								this.drag_btn_hosei_addy[drag_id] = 0;
							}
							num3 = this.drag_btn_hoseiy[drag_id];
							num = 1;
						}
					}
				}
				else
				{
					// A tap-driven one-row roll from the previous call becomes a confirmed
					// selection of drag_btn_select_idx now.
					if (this.drag_btn_select_roll_cnt[drag_id] > 0)
					{
						this.drag_btn_select_roll_cnt[drag_id] = 0;
						num10 = this.drag_btn_select_idx[drag_id];
						this.drag_btn_stat[drag_id] = 18;
						num18 = 18;
					}
					// Idle or dragging, or a tap on an item other than the selected one.
					if (num18 == 0 || (num18 == 18 && this.drag_btn_select_idx[drag_id] != -1 && (this.drag_btn_select_idx[drag_id] - 1 >= num10 || this.drag_btn_select_idx[drag_id] + 1 <= num10)))
					{
						// Key bit 1 gives +10 pixels and bit 8 gives -10, only when no drag offset
						// is present. num12 forces the step to round to a full row.
						if ((key & 9L) != 0L && num2 == 0 && num3 == 0)
						{
							if ((key & 1L) != 0L)
							{
								num3 = 10;
							}
							else
							{
								num3 = -10;
							}
							num12 = 1;
						}
						else if (num18 == 18 && this.drag_btn_select_idx[drag_id] != -1)
						{
							// Tapping before the selected item rolls +10, tapping after it rolls
							// -10. The selection is reported on the next call through
							// drag_btn_select_roll_cnt.
							if (this.drag_btn_select_idx[drag_id] - 1 >= num10)
							{
								num3 = 10;
							}
							else if (this.drag_btn_select_idx[drag_id] + 1 <= num10)
							{
								num3 = -10;
							}
							num12 = 1;
							num18 = 0;
							this.drag_btn_stat[drag_id] = num18;
							this.drag_btn_select_roll_cnt[drag_id] = 1;
						}
						// Same conversion as the coasting case, but a remainder over half a cell
						// rounds to the next cell.
						if (num2 != 0 || num3 != 0)
						{
							int num23 = num2;
							int num24 = num3;
							num2 = 0;
							num3 = 0;
							if (this.drag_btn_mode[drag_id] == 0)
							{
								if (num23 < 0 && this.drag_btn_idx[drag_id] < num6 - num8)
								{
									this.drag_btn_idx[drag_id] += num23 * -1 / num4;
									if (this.drag_btn_idx[drag_id] > num6 - num8)
									{
										this.drag_btn_idx[drag_id] = num6 - num8;
									}
									else
									{
										if (num23 * -1 % num4 > num4 / 2)
										{
											this.drag_btn_idx[drag_id]++;
											num23 = num4 + num23 % num4;
											this.drag_btn_hosei_addx[drag_id] = -10;
										}
										else
										{
											this.drag_btn_hosei_addx[drag_id] = 10;
										}
										this.drag_btn_hoseix[drag_id] = num23 % num4;
										num2 = this.drag_btn_hoseix[drag_id];
										num = 1;
									}
								}
								else if (num23 > 0 && this.drag_btn_idx[drag_id] > 0)
								{
									this.drag_btn_idx[drag_id] += num23 * -1 / num4 - 1;
									num23 = num23 % num4 - num4;
									if (this.drag_btn_idx[drag_id] < 0)
									{
										this.drag_btn_idx[drag_id] = 0;
									}
									else
									{
										if (num23 * -1 % num4 > num4 / 2)
										{
											this.drag_btn_idx[drag_id]++;
											num23 = num4 + num23 % num4;
											this.drag_btn_hosei_addx[drag_id] = -10;
										}
										else
										{
											this.drag_btn_hosei_addx[drag_id] = 10;
										}
										this.drag_btn_hoseix[drag_id] = num23 % num4;
										num2 = this.drag_btn_hoseix[drag_id];
										num = 1;
									}
								}
							}
							else if (num24 < 0)
							{
								this.drag_btn_idx[drag_id] += num24 * -1 / num5 * num7;
								// Example, height 60 and a forced -10 step: the index advances one
								// row and hoseiy starts at 50, falling by 10 per frame to 0.
								if (num24 * -1 % num5 > num5 / 2 || num12 != 0)
								{
									if (num24 % num5 != 0)
									{
										this.drag_btn_idx[drag_id] += num7;
									}
									if (this.drag_btn_idx[drag_id] >= this.drag_btn_list_all_num[drag_id])
									{
										this.drag_btn_idx[drag_id] -= this.drag_btn_list_all_num[drag_id];
									}
									num24 = num5 + num24 % num5;
									this.drag_btn_hosei_addy[drag_id] = -10;
								}
								else
								{
									this.drag_btn_hosei_addy[drag_id] = 10;
								}
								this.drag_btn_hoseiy[drag_id] = num24 % num5;
								num3 = this.drag_btn_hoseiy[drag_id];
								num = 1;
							}
							else if (num24 > 0)
							{
								if (num24 % num5 == 0)
								{
									this.drag_btn_idx[drag_id] += num24 * -1 / num5 * num7;
								}
								else
								{
									this.drag_btn_idx[drag_id] += num24 * -1 / num5 * num7 - num7;
								}
								num24 = num24 % num5 - num5;
								if (this.drag_btn_idx[drag_id] < 0)
								{
									this.drag_btn_idx[drag_id] += this.drag_btn_list_all_num[drag_id];
								}
								// Example, forced +10 step: the index goes back one row and hoseiy
								// starts at -50, rising by 10 per frame.
								if (num24 * -1 % num5 > num5 / 2 && num12 == 0)
								{
									this.drag_btn_idx[drag_id] += num7;
									num24 = num5 + num24 % num5;
									this.drag_btn_hosei_addy[drag_id] = -10;
								}
								else
								{
									this.drag_btn_hosei_addy[drag_id] = 10;
								}
								this.drag_btn_hoseiy[drag_id] = num24 % num5;
								num3 = this.drag_btn_hoseiy[drag_id];
								num = 1;
							}
						}
					}
					else if (num18 >= 2 && num18 <= 17)
					{
						num = 3;
					}
					else if (num18 == 1)
					{
						num = 2;
					}
					else if (num18 == 18)
					{
						num11 = num10;
					}
				}
				// Folds an interrupted coast or snap into the index. It moves the drag start by
				// the remaining in-cell offset, so the new drag goes on from the drawn position.
				if (num14 != 0)
				{
					int num23 = num15;
					int num24 = num16;
					num = 1;
					if (this.drag_btn_mode[drag_id] == 0)
					{
						this.drag_btn_idx[drag_id] += num23 * -1 / num4;
						num2 = num23 % num4;
						this.drag_ctrl_start_pos_set(drag_id, -num2, 0);
					}
					else
					{
						this.drag_btn_idx[drag_id] += num24 * -1 / num5 * num7;
						num3 = num24 % num5;
						this.drag_ctrl_start_pos_set(drag_id, 0, -num3);
					}
					if (this.drag_btn_idx[drag_id] >= this.drag_btn_list_all_num[drag_id])
					{
						this.drag_btn_idx[drag_id] -= this.drag_btn_list_all_num[drag_id];
					}
					else if (this.drag_btn_idx[drag_id] < 0)
					{
						this.drag_btn_idx[drag_id] += this.drag_btn_list_all_num[drag_id];
					}
					this.drag_btn_stat[drag_id] = this.drag_mode[drag_id];
				}
				// Splits the pixel offset into whole steps (num13, stored as drag_btn_add_idx) and
				// an in-cell offset, for drawing only.
				if (num != 0)
				{
					int num23 = num2;
					int num24 = num3;
					if (this.drag_btn_mode[drag_id] == 0)
					{
						if (num2 < 0)
						{
							// Example, width 100 and offset -250: num13 = 2 and the offset is -50.
							// If that would pass num6 - num8, the index is pinned to the last page
							// and the offset dropped.
							num13 = num2 * -1 / num4;
							num2 %= num4;
							if (this.drag_btn_idx[drag_id] + num13 >= num6 - num8)
							{
								num2 = 0;
								this.drag_btn_idx[drag_id] = num6 - num8;
								num13 = 0;
								if (num == 2)
								{
									// While dragging (num 2), the stored drag start is moved by
									// the clamped offset.
									this.drag_start_x[drag_id] = num23 + this.drag_start_x[drag_id];
									this.drag_start_y[drag_id] = num24 + this.drag_start_y[drag_id];
								}
							}
						}
						else if (num2 > 0)
						{
							num13 = num2 * -1 / num4 - 1;
							num2 = num2 % num4 - num4;
							if (this.drag_btn_idx[drag_id] + num13 < 0)
							{
								num2 = 0;
								this.drag_btn_idx[drag_id] = 0;
								num13 = 0;
								if (num == 2)
								{
									this.drag_start_x[drag_id] = num23 + this.drag_start_x[drag_id];
									this.drag_start_y[drag_id] = num24 + this.drag_start_y[drag_id];
								}
							}
						}
						// Flick codes 10 to 13 start leftward coasting at -30 (code 11 at -60),
						// codes 2 to 5 rightward at 30 (code 3 at 60). Coasting begins from the
						// current offset.
						if (num18 >= 10 && num18 <= 13)
						{
							this.drag_btn_spdx[drag_id] = -30;
							if (num18 == 11)
							{
								this.drag_btn_spdx[drag_id] *= 2;
							}
							this.drag_btn_addx[drag_id] = num23;
						}
						else if (num18 >= 2 && num18 <= 5)
						{
							this.drag_btn_spdx[drag_id] = 30;
							if (num18 == 3)
							{
								this.drag_btn_spdx[drag_id] *= 2;
							}
							this.drag_btn_addx[drag_id] = num23;
						}
					}
					else
					{
						if (num3 < 0)
						{
							num13 = num3 * -1 / num5 * num7;
							num3 %= num5;
							// Item count rounded up to whole rows, for example 25 items, 4 per
							// row, gives 28. The end clamps below apply only while coasting.
							num17 = (num6 + (num7 - 1)) / num7 * num7;
							if (this.drag_btn_spdx[drag_id] != 0 || this.drag_btn_spdy[drag_id] != 0)
							{
								if (this.drag_btn_idx[drag_id] + num13 >= num17 - (num8 - num8 / 2) * num7 && this.drag_btn_idx[drag_id] < num17 - (num8 - num8 / 2) * num7 - num7)
								{
									num3 = 0;
									this.drag_btn_idx[drag_id] = num17 - (num8 - num8 / 2) * num7;
									num13 = 0;
									this.drag_btn_addy[drag_id] = 0;
									this.drag_btn_spdy[drag_id] = 0;
									if (num == 2)
									{
										this.drag_start_x[drag_id] = num23 + this.drag_start_x[drag_id];
										this.drag_start_y[drag_id] = num24 + this.drag_start_y[drag_id];
									}
								}
							}
						}
						else if (num3 > 0)
						{
							num13 = num3 * -1 / num5 * num7 - num7;
							num3 = num3 % num5 - num5;
							if (this.drag_btn_spdx[drag_id] != 0 || this.drag_btn_spdy[drag_id] != 0)
							{
								// Coasting back past half a page before index 0 lands at num6 -
								// (num8/2)*num7.
								if (this.drag_btn_idx[drag_id] + num13 < num8 / 2 * num7 * -1)
								{
									num3 = 0;
									this.drag_btn_idx[drag_id] = num8 / 2 * num7 * -1 + num6;
									num13 = 0;
									this.drag_btn_addy[drag_id] = 0;
									this.drag_btn_spdy[drag_id] = 0;
									if (num == 2)
									{
										this.drag_start_x[drag_id] = num23 + this.drag_start_x[drag_id];
										this.drag_start_y[drag_id] = num24 + this.drag_start_y[drag_id];
									}
								}
							}
						}
						// Codes 6 to 9 give -20, -30, -40, -50 pixels per frame and codes 14 to 17
						// give +20 to +50, in the 65535 fixed-point scale.
						if (num18 >= 6 && num18 <= 9)
						{
							this.drag_btn_spdy[drag_id] = -(20 + (num18 - 6) * 10) * 65535;
							this.drag_btn_addy[drag_id] = num24;
						}
						else if (num18 >= 14 && num18 <= 17)
						{
							this.drag_btn_spdy[drag_id] = (20 + (num18 - 14) * 10) * 65535;
							this.drag_btn_addy[drag_id] = num24;
						}
					}
				}
				list_start = this.drag_btn_idx[drag_id];
				// The selected item is reported only once the list rests on a cell boundary; it
				// wraps once past the item count.
				if (num2 == 0 && num3 == 0)
				{
					list_idx = list_start + this.drag_btn_select_idx[drag_id];
					if (list_idx >= num6)
					{
						list_idx -= num6;
					}
				}
				// These three values are what dram_button_draw_ctrl reads.
				this.drag_btn_add_idx[drag_id] = num13;
				this.drag_btn_add_posx[drag_id] = num2;
				this.drag_btn_add_posy[drag_id] = num3;
				result = num11;
			}
		}
		return result;
	}

	/// <summary>
	/// Shifts x or y by the current in-cell offset and sets list_start to the first item to draw.
	/// Returns 1 while dragging (status 1), coasting or snapping; otherwise returns 0 with the
	/// resting index. An inactive slot returns 0 and leaves the refs as they are.
	/// </summary>
	private int dram_button_draw_ctrl(int drag_id, ref int x, ref int y, ref int list_start)
	{
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		int num5 = 0;
		int num6 = 0;
		int num7 = 0;
		int num8 = 0;
		gameSystem.GameLib gameLib = this.gameLibWork;
		int result;
		if (this.drag_set_flg[drag_id] == 0)
		{
			result = 0;
		}
		else
		{
			num3 = this.drag_btn_list_all_num[drag_id];
			num4 = this.drag_btn_retu[drag_id];
			num5 = this.drag_btn_gyo[drag_id];
			num6 = this.drag_btn_idx[drag_id];
			num6 += this.drag_btn_add_idx[drag_id];
			if (this.drag_btn_mode[drag_id] == 0)
			{
				num = num5;
				if (this.drag_btn_add_posx[drag_id] != 0 || this.drag_btn_add_posy[drag_id] != 0 || this.drag_btn_hoseix[drag_id] != 0 || this.drag_btn_hoseiy[drag_id] != 0 || this.drag_btn_spdx[drag_id] != 0 || this.drag_btn_spdy[drag_id] != 0)
				{
					num++;
				}
			}
			else
			{
				num = num5 * num4;
				if (this.drag_btn_add_posx[drag_id] != 0 || this.drag_btn_add_posy[drag_id] != 0 || this.drag_btn_hoseix[drag_id] != 0 || this.drag_btn_hoseiy[drag_id] != 0 || this.drag_btn_spdx[drag_id] != 0 || this.drag_btn_spdy[drag_id] != 0)
				{
					num += num4;
				}
			}
			num2 = (num7 = 0);
			// Mode 0 shifts only x and other modes only y, matching the axis used by
			// dram_button_ctrl.
			if (this.drag_btn_stat[drag_id] == 1 || this.drag_btn_spdx[drag_id] != 0 || this.drag_btn_spdy[drag_id] != 0 || this.drag_btn_hoseix[drag_id] != 0 || this.drag_btn_hoseiy[drag_id] != 0)
			{
				if (this.drag_btn_mode[drag_id] == 0)
				{
					num2 = this.drag_btn_add_posx[drag_id];
				}
				else
				{
					num7 = this.drag_btn_add_posy[drag_id];
				}
				num8 = 1;
			}
			if (num8 != 0 || this.drag_btn_stat[drag_id] == 1)
			{
				x += num2;
				y += num7;
				// Adds the whole steps from dram_button_ctrl, so items scrolled past a full cell
				// are drawn from the right index.
				list_start = this.drag_btn_idx[drag_id] + this.drag_btn_add_idx[drag_id];
				result = 1;
			}
			else
			{
				list_start = this.drag_btn_idx[drag_id];
				result = 0;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns 0 or 2 for a mainly horizontal flick, 1 or 3 for a mainly vertical one, or -1.
	/// Per-key state sits at key_idx - 50. flick_end_flg is 1 only on the call that handles a
	/// qualifying release.
	/// </summary>
	public int flick_chk(int key_idx, int x, int y, int wh, int ht, int st_x, int st_y, int st_wh, int st_ht)
	{
		int num = key_idx - 50;
		int num2 = -1;
		this.flick_end_flg = 0;
		// Any joy bit in mask 201 cancels a flick in progress.
		if ((this.gameLibWork.joy & 201L) != 0L)
		{
			this.flick_start_x[num] = -1;
			this.flick_start_y[num] = -1;
			this.flick_time[num] = 0;
			num2 = -1;
		}
		else
		{
			if (this.touch_pos_x[0] != -1)
			{
				int num3 = this.touch_pos_x[0];
				int num4 = this.touch_pos_y[0];
				// The start area is tested with strict bounds after removing the screen offset.
				if (num3 - this.screen_ofx > st_x && num3 - this.screen_ofx < st_x + st_wh && num4 - this.screen_ofy > st_y && num4 - this.screen_ofy < st_y + st_ht)
				{
					// The start point is recorded only when the timer is 0, so a touch that begins
					// outside the area never records one.
					if (this.flick_time[num] == 0)
					{
						this.flick_start_x[num] = num3;
						this.flick_start_y[num] = num4;
					}
					this.flick_time[num] = 1;
				}
				else if (this.flick_time[num] < 10)
				{
					this.flick_time[num]++;
				}
			}
			else
			{
				// On release, the last touch position is compared with the start.
				if (this.flick_start_x[num] >= 0 && this.flick_time[num] < 10 && this.last_touch_pos_x[0] != -1)
				{
					int num5 = this.flick_start_x[num] - this.last_touch_pos_x[0];
					if (num5 < 0)
					{
						num5 *= -1;
					}
					int num6 = this.flick_start_y[num] - this.last_touch_pos_y[0];
					if (num6 < 0)
					{
						num6 *= -1;
					}
					// Needs more than 20 pixels on one axis; the larger axis wins. Example: start
					// (100,200), last (150,210) gives dx 50 and dy 10; last x is greater, so 0 is
					// returned.
					if (num5 > 20 || num6 > 20)
					{
						if (num5 >= num6)
						{
							num2 = 2;
							if (this.flick_start_x[num] - this.last_touch_pos_x[0] < 0)
							{
								num2 = 0;
							}
						}
						else
						{
							num2 = 1;
							if (this.flick_start_y[num] - this.last_touch_pos_y[0] < 0)
							{
								num2 = 3;
							}
						}
					}
					this.flick_end_flg = 1;
				}
				// The slot is reset after every release, flick or not.
				this.flick_start_x[num] = -1;
				this.flick_start_y[num] = -1;
				this.flick_time[num] = 0;
			}
		}
		return num2;
	}

	/// <summary>
	/// Puts all system key buffers, the 120 button slots and the move history back to their empty
	/// values. Off buffers use -1 and on buffers use 0.
	/// </summary>
	private void key_buf_clear()
	{
		this.shared_data.analog_key_dir_flg = 0L;
		this.shared_data.analog_key_dir_flg_old = 0L;
		this.shared_data.analog_key_dir_idx_old = 0;
		gameSystem.sys_key_old_cnt = 0L;
		gameSystem.sys_key_old_cnt_w = 0L;
		this.touch_ctrl_init();
		gameSystem.sys_on_key_buff[0] = 0L;
		gameSystem.sys_off_key_buff[0] = -1L;
		gameSystem.sys_on_key_buff[1] = 0L;
		gameSystem.sys_off_key_buff[1] = -1L;
		gameSystem.last_sys_key_buff[0] = 0L;
		gameSystem.last_sys_key_buff[1] = 0L;
		gameSystem.up_sys_key_buff[0] = 0L;
		gameSystem.up_sys_key_buff[1] = 0L;
		gameSystem.sys_key_buff_idx = 0L;
		for (int i = 0; i < 120; i++)
		{
			for (int j = 0; j < 8; j++)
			{
				gameSystem.sys_button_key[i, j] = -1L;
			}
			gameSystem.sys_key_ana[i, 0] = 0;
			gameSystem.sys_key_ana[i, 1] = 0;
			for (int j = 0; j < 3; j++)
			{
				for (int k = 0; k < 2; k++)
				{
					gameSystem.sys_button_set_move[i, j, k] = -1;
				}
			}
			gameSystem.sys_key_proc[i] = 0;
			gameSystem.sys_key_draw_proc[i] = 0;
			gameSystem.sys_button_set_idx[i] = -1;
			// Column 12 is cleared separately from the first 8; check_dim_csr_idx returns this
			// column.
			gameSystem.sys_button_key[i, 12] = -1L;
		}
		for (int i = 0; i < 3; i++)
		{
			this.old_mv_x[i] = -1;
			this.old_mv_y[i] = -1;
			this.old_mv_x2[i] = -1;
			this.old_mv_y2[i] = -1;
		}
	}

	/// <summary>
	/// Turns double-tap tracking on or off and clears the state for finger ids 0 to 2.
	/// </summary>
	private void double_touch_init(bool mode)
	{
		this.double_touch_chk_flg = mode;
		for (int i = 0; i < 3; i++)
		{
			this.double_touch_chk_time[i] = 0f;
			this.double_touch_stat[i] = 0;
		}
	}

	/// <summary>
	/// A tid of 0 to 2 checks that finger; any other value checks all three. Always false while
	/// tracking is off.
	/// </summary>
	private bool double_touch_chk(int tid)
	{
		bool result = false;
		if (this.double_touch_chk_flg)
		{
			if (tid >= 0 && tid < 3)
			{
				if (this.double_touch_stat[tid] == 2)
				{
					result = true;
				}
			}
			else
			{
				for (int i = 0; i < 3; i++)
				{
					if (this.double_touch_stat[i] == 2)
					{
						result = true;
						break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Per-finger states: 0 idle, 1 first tap seen, 2 double tap. Call once per frame before
	/// double_touch_chk.
	/// </summary>
	private void double_touch_ctrl()
	{
		if (this.double_touch_chk_flg)
		{
			for (int i = 0; i < 3; i++)
			{
				// State 2 lasts for one call only.
				if (this.double_touch_stat[i] == 2)
				{
					this.double_touch_stat[i] = 0;
				}
			}
			int touchCount = Input.touchCount;
			for (int i = 0; i < touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				int fingerId = touch.fingerId;
				// Finger ids 3 and above are ignored.
				if (fingerId < 3)
				{
					if (this.double_touch_stat[fingerId] == 1)
					{
						// A second Began within 0.3 seconds of real time makes a double tap;
						// Time.timeScale has no effect.
						if (Time.realtimeSinceStartup - this.double_touch_chk_time[fingerId] < 0.3f)
						{
							if (touch.phase == TouchPhase.Began)
							{
								this.double_touch_stat[fingerId] = 2;
								this.double_touch_chk_time[fingerId] = 0f;
							}
						}
						else
						{
							// A late touch only clears the state; the Began on that frame does not
							// start a new first tap.
							this.double_touch_stat[fingerId] = 0;
							this.double_touch_chk_time[fingerId] = 0f;
						}
					}
					else if (touch.phase == TouchPhase.Began)
					{
						this.double_touch_stat[fingerId] = 1;
						this.double_touch_chk_time[fingerId] = Time.realtimeSinceStartup;
					}
				}
			}
		}
	}

	/// <summary>
	/// Allocates the 10 by 10 cursor table; every cell starts at 0.
	/// </summary>
	private void dim_key_work_init()
	{
		for (int i = 0; i < 10; i++)
		{
			this.check_key_dim_tbl[i] = new int[10];
		}
	}

	private void dim_key_work_free()
	{
		for (int i = 0; i < 10; i++)
		{
			this.check_key_dim_tbl[i] = null;
		}
	}

	private void dim_key_reset()
	{
		// Clears the key flag, wait and cursor deltas, but keeps the cursor position.
		this.sys_key_flg = (this.sys_key_wait = 0);
		this.sys_menu_csr_add_x = (this.sys_menu_csr_add_y = 0);
		this.sys_menu_csr_add_x_old = (this.sys_menu_csr_add_y_old = 0);
	}

	private void check_dim_key_init()
	{
		this.check_key_dim_sx = (this.check_key_dim_sy = 0);
		// 9999 acts as a distance larger than any real one, so the first candidate compared
		// replaces it.
		this.check_key_dim_min_x = 9999;
		this.check_key_dim_min_y = 9999;
		this.check_key_dim_min_idx = -1;
		this.sys_menu_csr_select = 0;
		this.sys_menu_csr_add_x = (this.sys_menu_csr_add_y = 0);
		this.sys_menu_csr_add_x_old = (this.sys_menu_csr_add_y_old = 0);
		this.check_dim_key_csr_init();
		this.dim_key_flg = 0;
		this.icade_btn_num = (this.icade_btn_num_trg = -1);
		this.icade_cur_snd_ok = 1;
		this.icade_cur_loop_typ = 0;
		this.menu_ok_wait = 0;
	}

	private void check_dim_key_csr_init()
	{
		this.check_dim_key_csr_x = (this.check_dim_key_csr_y = 0);
		this.check_dim_key_csr_num = -1;
		this.check_dim_key_csr_num_chg_wait = 0;
	}

	private void check_dem_key_csr_pos_set(int num, int wait)
	{
		// Sets the cursor number and a wait count for changing it.
		this.check_dim_key_csr_num = num;
		this.check_dim_key_csr_num_chg_wait = wait;
	}

	private int check_dim_csr_idx()
	{
		// Needs dim_key_work_init, a cursor within 0 to 9 and a table entry that is a valid button
		// slot, 0 to 119.
		int num = this.check_key_dim_tbl[this.check_dim_key_csr_x][this.check_dim_key_csr_y];
		return (int)gameSystem.sys_button_key[num, 12];
	}
}
