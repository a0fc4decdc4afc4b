/*
 * Manages three portrait slots (index 0 to 2) held in parallel arrays on app. bup_set fills a slot
 * from bup_num_tbl, reloads its image only when the pattern changes, places it and sets a draw
 * flag in cptDrw. A num of 0 clears one slot, or all three when pos is 3. bup_clr resets a slot
 * and drops the flag once every slot is empty, and bup_disp_chk reports whether any slot is filled
 * while the screen is locked or a message waits.
 */
using UnityEngine;

public partial class gameSystem
{
	private void bup_set(gameSystem.GameLib app, int num, int pos)
	{
		app.map_rewrite_flg = 1;
		int num3 = 0;
		int num5;
		if (num != 0)
		{
			// num4 is the zero-based table row; num5 keeps the old pattern number so a reload
			// happens only on a real change.
			int num4 = num - 1;
			num5 = (int)app.bupNum[pos];
			// Values below KEY_DIR_1 use row num-1 and mark this slot active; any other value uses
			// row KEY_DIR_0 and clears the active slot.
			if (num < gameSystem.KEY_DIR_1)
			{
				app.bupNum[pos] = (short)this.bup_num_tbl[num4][0];
				app.bupChr[pos] = (short)this.bup_num_tbl[num4][2];
				num3 = (int)this.bup_num_tbl[num4][3];
				app.bup_active_pos = (short)pos;
			}
			else
			{
				app.bupNum[pos] = (short)this.bup_num_tbl[gameSystem.KEY_DIR_0][0];
				app.bupChr[pos] = (short)this.bup_num_tbl[gameSystem.KEY_DIR_0][2];
				num3 = (int)this.bup_num_tbl[gameSystem.KEY_DIR_0][3];
				app.bup_active_pos = -1;
			}
			// bupImg holds the last num applied, so repeating the same num skips loading and
			// leaves bupCnt running.
			if (app.bupImg[pos] != (sbyte)num)
			{
				if (num <= 12)
				{
					if (num5 != (int)app.bupNum[pos])
					{
						// Each slot owns image slot 4+pos, so pos 2 uses image 6.
						this.image_delete(app, 4 + pos);
						if (num <= 1)
						{
							this.image_ptn_set_name_png(app, "set1", 4 + pos, this.bup00_ptn, 587, 0, gameSystem.KEY_ALL_WORK_IDX);
						}
						else if (num <= 2)
						{
							this.image_ptn_set_name_png(app, "set1", 4 + pos, this.bup01_ptn, 617, 1, gameSystem.KEY_ALL_WORK_IDX);
						}
						else if (num <= 3)
						{
							this.image_ptn_set_name_png(app, "set1", 4 + pos, this.bup02_ptn, 647, 2, gameSystem.KEY_ALL_WORK_IDX);
						}
						else if (num <= 4)
						{
							this.image_ptn_set_name_png(app, "set1", 4 + pos, this.bup03_ptn, 677, 3, gameSystem.KEY_ALL_WORK_IDX);
						}
						else if (num <= 5)
						{
							this.image_ptn_set_name_png(app, "set1", 4 + pos, this.bup04_ptn, 707, 4, gameSystem.KEY_ALL_WORK_IDX);
						}
						else if (num <= 6)
						{
							this.image_ptn_set_name_png(app, "set1", 4 + pos, this.bup05_ptn, 737, 5, gameSystem.KEY_ALL_WORK_IDX);
						}
						else if (num <= 7)
						{
							this.image_ptn_set_name_png(app, "set1", 4 + pos, this.bup06_ptn, 767, 6, gameSystem.KEY_ALL_WORK_IDX);
						}
						else if (num <= 8)
						{
							this.image_ptn_set_name_png(app, "set1", 4 + pos, this.bup07_ptn, 797, 7, gameSystem.KEY_ALL_WORK_IDX);
						}
						else if (num <= 9)
						{
							this.image_ptn_set_name_png(app, "set1", 4 + pos, this.bup08_ptn, 827, 8, gameSystem.KEY_ALL_WORK_IDX);
						}
						else if (num <= 10)
						{
							this.image_ptn_set_name_png(app, "set1", 4 + pos, this.bup09_ptn, 857, 9, gameSystem.KEY_ALL_WORK_IDX);
						}
						else if (num <= 11)
						{
							this.image_ptn_set_name_png(app, "set1", 4 + pos, this.bup10_ptn, 887, 10, gameSystem.KEY_ALL_WORK_IDX);
						}
						else if (num <= 12)
						{
							this.image_ptn_set_name_png(app, "set1", 4 + pos, this.bup11_ptn, 917, 11, gameSystem.KEY_ALL_WORK_IDX);
						}
					}
				}
				else if (num >= gameSystem.KEY_DIR_1)
				{
					// These values always load into image slot 4 whatever pos is.
					this.image_ptn_set_name_png(app, "set1", 4, null, -1, gameSystem.KEY_DIR_16 + num - gameSystem.KEY_DIR_1, gameSystem.KEY_ALL_WORK_IDX);
				}
				app.bupImg[pos] = (sbyte)num;
				app.bupCnt[pos] = 0;
			}
			app.bupOldNum[pos] = (sbyte)num;
			if (num < gameSystem.KEY_DIR_1)
			{
				if (num <= 12)
				{
					// X centres the image on bup_pos_tbl[pos] plus the table offset, e.g. 300 -
					// 200/2 + 10 = 210. Y aligns its bottom edge to 640 plus screen_ofy.
					app.bupPosX[pos] = (short)(this.bup_pos_tbl[pos] - (int)(app.all_ptn[app.bupNum[pos] * 4 + 2] / 2 & 65535) + num3);
					app.bupPosY[pos] = (short)(640 + this.screen_ofy - (int)(app.all_ptn[app.bupNum[pos] * 4 + 3] & 65535));
				}
				else
				{
					app.bupPosY[pos] = gameSystem.USER_KEY_BUTTON_MAX;
				}
			}
			else
			{
				// Centres image 4 on x 480.
				app.bupPosX[pos] = (short)(480 - this.Iget_image_width(4) / 2);
				app.bupPosY[pos] = 0;
			}
			app.cptDrw |= gameSystem.SYS_KEY_BUTTON_OFF;
		}
		else if (pos == 3)
		{
			for (int i = 0; i < 3; i++)
			{
				this.bup_clr(app, i);
			}
		}
		else
		{
			this.bup_clr(app, pos);
		}
	}

	private void bup_clr(gameSystem.GameLib app, int pos)
	{
		app.bupNum[pos] = 0;
		app.bupChr[pos] = 30;
		app.bupOldNum[pos] = 0;
		app.bupImg[pos] = 0;
		if ((int)app.bup_active_pos == pos)
		{
			app.bup_active_pos = -1;
		}
		// Any filled slot returns early, keeping the draw flag set.
		for (int i = 0; i < 3; i++)
		{
			if (app.bupNum[i] != 0)
			{
				return;
			}
		}
		// -513 equals ~512, so only bit 512 is cleared.
		app.cptDrw &= -513;
	}

	private int bup_disp_chk(gameSystem.GameLib app)
	{
		int result = 0;
		// Returns 1 only when locked or waiting and some slot holds a pattern.
		if (this.Scr_lock_chk(app) || app.scr_msg_wait != 0)
		{
			for (int i = 0; i < 3; i++)
			{
				if (app.bupNum[i] != 0)
				{
					result = 1;
					break;
				}
			}
		}
		return result;
	}
}
