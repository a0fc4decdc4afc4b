/*
 * Answers spatial questions about field characters, all held in the parallel gchr_* arrays of
 * GameLib: which character a mover would collide with at a position, which live monster is nearest
 * a point, and whether two characters are at the same height and in range. It also holds per-frame
 * scroll and map-flag resets, direction-to-speed helpers, a talk-facing direction, a paired-image
 * position match and a Return-key check. The methods share no state of their own; everything goes
 * through app. The collision search may call itself, at most one level deep, with a sub direction
 * mask after a border contact.
 */
using UnityEngine;

public partial class gameSystem
{
    /// <summary>
    /// Returns the index of the character that num would touch when placed at (x, y), or -1. When
    /// sub is 0 and warp checking is on, a warp hit wins and sets app.worp_ret. Mode bit 128 drops
    /// num's size from the overlap box. Bit 256 skips the warp check. The remaining value 1 scans
    /// indices upward; anything else scans downward.
    /// </summary>
    private int gctrl_chr_idx_search_sub(GameLib app, int num, short x, short y, int mode, int sub)
    {
        int skipWarp = 0;

        int noSizeAdd = 0;

        int halfW;
        int halfH;
        int idx;
        int step;
        int end;

        int chkX;
        int chkY;
        int centerX;
        int centerY;

        int subDir;
        int rightX;
        int orgY;
        int orgX;
        int orgMode;
        int bottomY;

        subDir = 0;
        orgX = x;
        orgY = y;
        orgMode = mode;
        // The check point is num's position offset by 30 on each axis; sub bits 1/2/4/8 nudge it
        // by one unit in +x/-x/+y/-y.
        chkX = app.gchr_x[num] + 30;
        chkY = app.gchr_y[num] + 30;

        if ((mode & 128) != 0)
        {
            // The flag bit is cleared so that the plain mode == 1 test below still works, e.g. 129
            // becomes 1.
            mode &= -129;
            noSizeAdd = 1;
        }

        if ((mode & 256) != 0)
        {
            mode &= -257;
            skipWarp = 1;
        }

        if (sub == 0 && skipWarp == 0)
        {
            idx = gctrl_worp_hit_chk(app, num, x, y, 0);

            if (idx >= 0)
            {
                // Type-1 movers get 256 back instead of the warp index; worp_ret lets the caller
                // tell a warp result from a character index.
                if (app.gchr_char_type[num] == 1)
                {
                    idx = 256;
                }

                app.worp_ret = 1;
                return idx;
            }
        }

        if (mode == 1)
        {
            idx = 0;
            step = 1;
            end = app.eveChrCnt;
        }
        else
        {
            idx = app.eveChrCnt - 1;
            step = -1;
            end = -1;
        }

        rightX = x;
        bottomY = y;

        // Far edges are inclusive: x = 100 with size 60 gives rightX = 159.
        if (noSizeAdd == 0)
        {
            rightX += app.gchr_atr_size_x[num] - 1;
            bottomY += app.gchr_atr_size_y[num] - 1;
        }

        centerX = app.gchr_x[num] + app.gchr_atr_size_x[num] / 2;
        centerY = app.gchr_y[num] + app.gchr_atr_size_y[num] / 2;
        if ((sub & 1) != 0)
        {
            chkX++;
        }
        else if ((sub & 2) != 0)
        {
            chkX--;
        }

        if ((sub & 4) != 0)
        {
            chkY++;
        }
        else if ((sub & 8) != 0)
        {
            chkY--;
        }

        do
        {
            // Skips num itself, the player's acting character, the current warp character, dead
            // characters and any with flag bit 32.
            if (idx != num && idx != app.ply_act_num && idx != app.worp_chr_idx && gchr_chk_life(app, idx) && (app.gchr_flg[idx] & 32) == 0)
            {
                // Move-type-5 characters match only when num's centre lies inside their box, and
                // only on the top-level call.
                if (app.gchr_move_type[idx] == 5)
                {
                    if (sub == 0 && centerX >= app.gchr_x[idx] && centerX <= app.gchr_x[idx] + (app.gchr_atr_size_x[idx] - 1) && centerY >= app.gchr_y[idx] && centerY <= app.gchr_y[idx] + (app.gchr_atr_size_y[idx] - 1))
                    {
                        return idx;
                    }
                }
                else if (app.gchr_char_type[idx] == 2 || app.gchr_char_type[idx] == 9 || app.gchr_char_type[idx] == 11)
                {
                    // For num 0 or 1, the check point is measured against the target's centre
                    // using half extents. Example: target x = 200, width 60 gives halfW = 30 and
                    // centre 230; chkX 225 gives distX = 5, which is inside.
                    if (num < 2)
                    {
                        int distX;
                        int distY;
                        int diffX;
                        int diffY;

                        halfW = app.gchr_atr_size_x[idx] / 2;
                        distX = app.gchr_x[idx] + halfW;
                        diffX = distX = chkX - distX;
                        if (distX < 0)
                        {
                            distX *= -1;
                        }

                        halfH = app.gchr_atr_size_y[idx] / 2;
                        distY = app.gchr_y[idx] + halfH;
                        diffY = distY = chkY - distY;
                        if (distY < 0)
                        {
                            distY *= -1;
                        }

                        // Strictly inside on both axes is an immediate hit.
                        if (distX < halfW && distY < halfH)
                        {
                            return idx;
                        }

                        // The point lies exactly on the border. Each bit set pushes the check
                        // point one unit further from this target's centre, e.g. a point left of
                        // centre (diffX < 0) sets bit 2 (-x). A corner sets one x bit and one y
                        // bit.
                        if (sub == 0 && distX <= halfW && distY <= halfH && (distX == halfW || distY == halfH))
                        {
                            if (distX == halfW && distY == halfH)
                            {
                                if (diffX < 0)
                                {
                                    subDir |= 2;
                                }
                                else
                                {
                                    subDir |= 1;
                                }

                                if (diffY < 0)
                                {
                                    subDir |= 8;
                                }
                                else
                                {
                                    subDir |= 4;
                                }
                            }
                            else if (distX == halfW)
                            {
                                if (diffX < 0)
                                {
                                    subDir |= 2;
                                }
                                else
                                {
                                    subDir |= 1;
                                }
                            }
                            else if (diffY < 0)
                            {
                                subDir |= 8;
                            }
                            else
                            {
                                subDir |= 4;
                            }
                        }

                        if (subDir != 0 && sub == 0)
                        {
                            // Re-searches from the original position and mode with the nudged
                            // point. A different character found there takes priority; otherwise
                            // the mask is reset and the scan goes on.
                            int found = gctrl_chr_idx_search_sub(app, num, (short)orgX, (short)orgY, orgMode, subDir);
                            if (found != -1 && found != idx)
                            {
                                return found;
                            }

                            subDir = 0;
                        }
                    }
                    else
                    {
                        // For other num values, the unadjusted check point must fall inside the
                        // target's inclusive box, top-level only.
                        if (sub == 0 && chkX >= app.gchr_x[idx] && chkX <= app.gchr_x[idx] + (app.gchr_atr_size_x[idx] - 1) && chkY >= app.gchr_y[idx] && chkY <= app.gchr_y[idx] + (app.gchr_atr_size_y[idx] - 1))
                        {
                            return idx;
                        }
                    }
                }
                else if (x <= app.gchr_x[idx] + (app.gchr_atr_size_x[idx] - 1) && rightX >= app.gchr_x[idx] && y <= app.gchr_y[idx] + (app.gchr_atr_size_y[idx] - 1) && bottomY >= app.gchr_y[idx] && sub == 0)
                {
                    return idx;
                }
            }

            idx += step;
        }
        while (idx != end);

        return -1;
    }

    /// <summary>
    /// Finds the monster nearest (posX, posY) by Manhattan distance among live, on-screen, type-1
    /// characters with hp above 0, scanning mst_idx_sta through mst_idx_max inclusive.
    /// </summary>
    private int near_mst_get(GameLib app, short posX, short posY, int height, short disChk)
    {
        int idx;
        int found;
        int minDis;
        int disX;
        int disY;

        // Height bit 16 accepts any height; the low four bits give the height to match against the
        // monster's height for its current facing.
        int anyHeight = height & 16;
        height &= 15;

        found = -1;
        minDis = int.MaxValue;
        // A positive disChk caps the search: only distances strictly below it qualify. Because the
        // comparison is strict, ties keep the lower index.
        if (disChk > 0)
        {
            minDis = disChk;
        }

        for (idx = app.mst_idx_sta; idx <= app.mst_idx_max; idx++)
        {
            if (gchr_chk_life(app, idx) && scroll_area_chk(app, app.gchr_x[idx], app.gchr_y[idx]) != 0 && chk_scr_area(app, idx, app.gchr_x[idx], app.gchr_y[idx], 0, 0) && app.gchr_hp[idx] > 0 && app.gchr_char_type[idx] == 1 && (anyHeight != 0 || app.gchr_height[idx][app.gchr_muki[idx] & 3] == height))
            {
                disX = app.gchr_x[idx] - posX;
                disY = app.gchr_y[idx] - posY;
                if (disX < 0)
                {
                    disX *= -1;
                }

                if (disY < 0)
                {
                    disY *= -1;
                }

                disX += disY;
                if (minDis > disX)
                {
                    minDis = disX;
                    found = idx;
                }
            }
        }

        return found;
    }

    /// <summary>
    /// True only when chk has a zero mtk count, num has a zero act count, and both stand at the
    /// same height for their facings. muki 9999 skips the range test; otherwise chr_wid_range_chk
    /// with 8 decides.
    /// </summary>
    private bool char_atr_chk(GameLib app, int num, int muki, int chk)
    {
        bool result = false;

        sbyte mtkCnt = app.gchr_mtk_cnt[chk];
        if (mtkCnt == 0 && app.gchr_act_cnt[num] == 0)
        {
            if (app.gchr_height[num][app.gchr_muki[num] & 3] != app.gchr_height[chk][app.gchr_muki[chk] & 3])
            {
                return false;
            }

            if (muki == 9999)
            {
                return true;
            }

            if (chr_wid_range_chk(app, num, chk, muki, 8) != 0)
            {
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Scans from the highest event index down and returns the first type-1 character in range
    /// tarDis at num's height. When nothing matches, the loop ends with idx at -1, which is
    /// returned.
    /// </summary>
    private int char_atr_chk2(GameLib app, int num, int tarDis)
    {
        int idx;

        for (idx = app.eveChrCnt - 1; idx >= 0; idx--)
        {
            if (app.gchr_char_type[idx] == 1 && idx != num && idx != app.ply_act_num && idx != app.ply_sub_num && app.gchr_height[idx][app.gchr_muki[idx] & 3] == app.gchr_height[num][app.gchr_muki[num] & 3] && chk_scr_area(app, idx, app.gchr_x[idx], app.gchr_y[idx], 0, 0) && gchr_chk_life(app, idx) && (app.gchr_flg[idx] & 32) == 0 && chr_wid_range_chk(app, num, idx, 127, tarDis) != 0)
            {
                break;
            }
        }

        return idx;
    }

    private void run_scr_work_clr(GameLib app)
    {
        app.spd_mul = 0;
        app.gchr_main_sub_flg = 0;

        // Both counters count down to zero, one step per call.
        if (app.scr_move_flg > 0)
        {
            app.scr_move_flg--;
        }

        if (app.move_add_lock > 0)
        {
            app.move_add_lock--;
        }

        for (int ix = 0; ix < app.map_size_x; ix++)
        {
            for (int iy = 0; iy < app.map_size_y; iy++)
            {
                // Bit 8192 is cleared only in cells whose count stayed 0 since the last call. The
                // test must run before the count is zeroed, or every cell would lose the bit.
                if ((app.map_data[ix][iy] & 8192) != 0 && app.map_atr_cnt[ix][iy] == 0)
                {
                    app.map_data[ix][iy] &= -8193;
                }

                app.map_atr_cnt[ix][iy] = 0;
            }
        }

        app.map_top_obj_wind_flg = 0;
        ship_btn_ctrl_init(app);
    }

    /// <summary>
    /// Returns the direction for a talk partner, or -1 when flag bit 128 is set or the image number
    /// is outside 0..30.
    /// </summary>
    private int talk_dir_chk(GameLib app, int chr_id, int ply_id)
    {
        int dx;
        int dy;
        int absX;
        int dir;

        int absY = 0;

        dir = -1;
        if ((app.gchr_flg[chr_id] & 128) == 0 && app.gchr_image_num[chr_id] >= 0 && app.gchr_image_num[chr_id] <= 30)
        {
            // For 60x60 characters, the direction comes from the dominant axis of the offset from
            // the player. Example: character (300,200), player (240,210) gives dx = 60 and dy =
            // -10, so dy is dropped and the result is 2. Equal offsets use the y axis; zero offset
            // leaves -1.
            if (app.gchr_atr_size_x[chr_id] == 60 && app.gchr_atr_size_y[chr_id] == 60)
            {
                absX = dx = app.gchr_x[chr_id] - app.gchr_x[ply_id];
                if (absX < 0)
                {
                    absX *= -1;
                }

                absY = dy = app.gchr_y[chr_id] - app.gchr_y[ply_id];
                if (absY < 0)
                {
                    absY *= -1;
                }

                if (absX > absY)
                {
                    dy = 0;
                }
                else
                {
                    dx = 0;
                }

                if (dx > 0)
                {
                    dir = 2;
                }
                else if (dx < 0)
                {
                    dir = 0;
                }

                if (dy > 0)
                {
                    dir = 1;
                }
                else if (dy < 0)
                {
                    dir = 3;
                }
            }
            else
            {
                // Characters of any other size keep their current facing.
                dir = app.gchr_muki[chr_id];
            }
        }

        return dir;
    }

    private int muki_spd_x_get(GameLib app, int muki, int spd)
    {
        int spdX = 0;

        // Directions 1 and 3, and any unlisted value, give no x speed.
        switch (muki)
        {
            case 0:
                spdX = spd;
                break;

            case 2:
                spdX = 0 - spd;
                break;

            case 4:
            case 7:
                // Diagonals scale speed by 49152/65536, that is three quarters: spd 8 gives 6. The
                // negative cases negate after dividing, so both signs truncate alike.
                spdX = spd * 49152 / 65536;
                break;

            case 5:
            case 6:
                spdX = 0 - spd * 49152 / 65536;
                break;
        }

        return spdX;
    }

    private int muki_spd_y_get(GameLib app, int muki, int spd)
    {
        int spdY = 0;

        // Directions 0 and 2, and any unlisted value, give no y speed.
        switch (muki)
        {
            case 3:
                spdY = spd;
                break;

            case 1:
                spdY = 0 - spd;
                break;

            case 6:
            case 7:
                spdY = spd * 49152 / 65536;
                break;

            case 4:
            case 5:
                spdY = 0 - spd * 49152 / 65536;
                break;
        }

        return spdY;
    }

    private int swt_on_off_chr_chk(GameLib app, int talk_id, int bk_talk_id)
    {
        int result = 0;

        // Returns 1 when both indices are valid, one character has image 60 and the other 61, and
        // both occupy the same position.
        if (talk_id != -1 && bk_talk_id != -1 && ((app.gchr_image_num[talk_id] == 60 && app.gchr_image_num[bk_talk_id] == 61) || (app.gchr_image_num[talk_id] == 61 && app.gchr_image_num[bk_talk_id] == 60)) && app.gchr_x[talk_id] == app.gchr_x[bk_talk_id] && app.gchr_y[talk_id] == app.gchr_y[bk_talk_id])
        {
            result = 1;
        }

        return result;
    }

    private bool hp_history_btn_chk()
    {
        bool pressed = false;

        // Reports whether the Return key is down, through xplay_key_down_chk.
        pressed = xplay_key_down_chk(KeyCode.Return);

        return pressed;
    }
}
