public partial class gameSystem
{
    /// <summary>
    /// Tests whether character num can move its box so that its top-left is at (x,y) in direction
    /// vec. It samples the corners chosen by move_point_tbl, reads each corner's terrain attribute
    /// and height, and applies partial-cell checks, a character check and a warp check. It returns
    /// the attribute it settles on; bit 8192 set means a character or warp stopped the move. It
    /// returns 63 when the sampled corners would end at different heights. When mod is 0 and the
    /// move passes, it stores the new corner heights.
    /// </summary>
    int mov_hit_chk(GameLib app, int num, short x, short y, sbyte vec, int mod)
    {
        int a;
        int b;
        int c;
        int d;
        int e;
        int f;
        int g;
        int h;
        int i;
        int p;
        int r;
        int u;
        int v;
        int w;
        int z;
        int ah;
        int[] kv = new int[3];
        int[] kw = new int[3];
        // Move type 5 skips every terrain and character check and always reports 0.
        if (app.gchr_move_type[(int)num] == 5)
        {
            return 0;
        }
        // g is how many corners are sampled: the two leading corners for vec 0 to 3, and three for
        // vec 4 and up.
        g = 2;
        if (vec >= 4)
        {
            g = 3;
        }
        // p and r move the top-left point to the far edge of the box, so a 40-wide box gives p =
        // 39 and its right corner stays inside the box.
        p = app.gchr_atr_size_x[(int)num] - 1;
        r = app.gchr_atr_size_y[(int)num] - 1;
        f = z = ah = w = -1;
        v = u = 0;
        // u = 1 makes move type 11 ignore height differences at the comparison further down.
        if (app.gchr_move_type[(int)num] == 11)
        {
            u = 1;
        }
        a = 0;
        while (a < g)
        {
            // b,c is the corner at the destination; d,e is the same corner at the character's
            // current object position, used when a height change makes the current cell decide.
            b = x;
            c = y;
            d = app.gchr_object_x[(int)num];
            e = app.gchr_object_y[(int)num];
            // Table values pick the corner: 0 top-left, 1 adds width (right), 2 adds height
            // (bottom), 3 adds both (bottom-right).
            switch (move_point_tbl[(int)vec][a])
            {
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
            // Pixel to cell index: for example b = 125 gives column h = 2.
            h = b / 60;
            i = c / 60;
            // Negative coordinates are tested before any use of the cell because integer division
            // truncates toward zero, so -30 / 60 would give cell 0 instead of a point off the map.
            if ((b < 0) || (c < 0) || (map_over_chk(app, num, h, i)))
            {
                // A corner outside the map counts as attribute atrWlk[1], which the blocking test
                // below (v >= atrWlk[1]) always stops at.
                v = app.atrWlk[1];
                break;
            }
            // kv keeps each corner's attribute for the height-consistency test after the loop; bg
            // keeps the base attribute that map_hit_get leaves in map_hit_base.
            v = kv[a] = map_hit_get(app, num, h, i);
            int bg = app.map_hit_base;
            w = app.map_dat_height[h][i] & gameSystem.KEY_DIR_3;
            // kw starts as the height this corner currently has; the cell's own height is in w.
            kw[a] = (sbyte)app.gchr_height[(int)num][(int)move_point_tbl[(int)vec][a]];
            // When heights differ, only a step of exactly 1 onto a cell accepted by
            // toti_kaidan_chk passes. If the cell is higher than the corner, the attribute is read
            // again from the current position's cell. Any other difference forces the blocking
            // attribute.
            if ((kw[a] != w) && (u == 0))
            {
                w = kw[a] - w;
                if (w < 0)
                {
                    kv[a] = map_hit_get(app, num, d / 60, e / 60);
                    bg = app.map_hit_base;
                    w *= -1;
                }
                if ((w != 1) || (!toti_kaidan_chk(app, kv[a])))
                {
                    v = app.atrWlk[1];
                    bg = v;
                }
                else
                {
                    // On an accepted step the corner adopts the cell's height, so the write-back
                    // after the loop records it.
                    kw[a] = (sbyte)(app.map_dat_height[h][i] & gameSystem.KEY_DIR_3);
                }
            }
            // Character type 4 is stopped by low attributes: if either the attribute or the base
            // attribute is below atrWlk[KEY_DIR_11], bit 8192 is set and the scan ends.
            if (app.gchr_char_type[(int)num] == 4)
            {
                if ((v < app.atrWlk[gameSystem.KEY_DIR_11]) || (bg < app.atrWlk[gameSystem.KEY_DIR_11]))
                {
                    v |= 8192;
                    break;
                }
            }
            // Attributes above atrWlk[KEY_DIR_10] belong to cells only partly blocked. They go to
            // the hedge, L or block check, tried in that order, and each check is used only when
            // its count is positive. A check returning -1 reduces v to its 8192 bit, so the corner
            // no longer blocks.
            if (v > app.atrWlk[gameSystem.KEY_DIR_10])
            {
                int by = app.atrWlk[11];
                if (by == 0)
                {
                    // If atrWlk[11] is 0, the upper bound falls back to atrWlk[10], then to
                    // atrWlk[9]. The loop stops at the first nonzero value or once cb reaches 8.
                    for (int cb = 10; ((by == 0) && (cb > 8)); cb--)
                    {
                        by = app.atrWlk[cb];
                    }
                }
                if ((v <= by) && (app.atrCnt_hedge_hit > 0))
                {
                    if (hedge_hit_chk(app, v, move_point_tbl[(int)vec][a], d, e, b, c, h, i) < 0)
                    {
                        v &= 8192;
                    }
                }
                else if ((v <= app.atrWlk[gameSystem.KEY_DIR_3]) && (app.atrCnt_L_hit > 0))
                {
                    if (L_hit_chk(app, v, move_point_tbl[(int)vec][a], d, e, b, c, h, i) < 0)
                    {
                        v &= 8192;
                    }
                }
                else if ((v <= app.atrWlk[gameSystem.KEY_DIR_7]) && (app.atrCnt_blk_hit > 0))
                {
                    if (blk_hit_chk(app, v, move_point_tbl[(int)vec][a], x, y, p, r, h, i) < 0)
                    {
                        v &= 8192;
                    }
                }
            }
            // Blocking case. For character type 0 on the first corner of a straight move, the
            // second corner is also tested before stopping. A character hit there sets ply_hit_mst
            // and makes v exactly 8192. If no character is hit and the warp check returns 0, bit
            // 8192 is added.
            if ((v >= app.atrWlk[1]) || ((v & 8192) != 0))
            {
                if ((app.gchr_char_type[(int)num] == 0) && ((v & 8192) == 0) && (a == 0) && (vec <= 3))
                {
                    b = x;
                    c = y;
                    switch (move_point_tbl[(int)vec][1])
                    {
                    case 1:
                        b += p;
                        break;
                    case 2:
                        c += r;
                        break;
                    case 3:
                        b += p;
                        c += r;
                        break;
                    }
                    if (chr_hit_chk(app, num, (short)b, (short)c, 0) > 0)
                    {
                        app.ply_hit_mst = 1;
                        v = 8192;
                    }
                    else if (gctrl_ex_worp_hit_chk(app, num, (short)b, (short)c) == 0)
                    {
                        v |= 8192;
                    }
                }
                break;
            }
            else if ((app.gchr_char_type[(int)num] == 1) && (app.gchr_move_type[(int)num] != 9) && ((app.atrWlk[gameSystem.KEY_DIR_9] <= v) && (app.atrWlk[3] > 0) && (v <= app.atrWlk[3])))
            {
                v = app.atrWlk[1];
                // Cell indices go back to pixels by multiplying by 60 to find the cobweb at that
                // cell.
                gameSystem.COBWEB_TCB ch = pos_cobweb_tcb_get(app, h * 60, i * 60);
                if (ch != null)
                {
                    // A cobweb with a stored pattern either returns atrWlk[KEY_DIR_11] at once if
                    // its pattern is active, skipping the height write-back, or has its pattern
                    // restored when gchr_spc is 0.
                    if (ch.ptn_mem != -1)
                    {
                        if (ch.ptn != -1)
                        {
                            v = app.atrWlk[gameSystem.KEY_DIR_11];
                            return v;
                        }
                        else
                        {
                            if (app.gchr_spc[(int)num] == 0)
                            {
                                ch.ptn = ch.ptn_mem;
                            }
                        }
                    }
                }
                break;
            }
            // chr_hit_chk with mode 2 returns the blocking character's index, or a negative value
            // when none is hit. If the player runs into a type-1 character, ply_hit_mst is also
            // set.
            if ((z = chr_hit_chk(app, num, (short)b, (short)c, 2)) >= 0)
            {
                if ((num == app.plyIdx) && (app.gchr_char_type[z] == 1))
                {
                    app.ply_hit_mst = 1;
                }
                v |= 8192;
                break;
            }
            else if (gctrl_ex_worp_hit_chk(app, num, (short)b, (short)c) == 0)
            {
                v |= 8192;
                break;
            }
            a++;
        }
        // The heights are compared only if no corner blocked.
        if ((v < app.atrWlk[1]) && ((v & 8192) == 0))
        {
            a = 1;
            while (a < g)
            {
                // Two corners that both sit on attributes at or above atrWlk[KEY_DIR_11] but end
                // at different heights give 63, and no heights are changed.
                if ((kv[0] >= app.atrWlk[gameSystem.KEY_DIR_11]) && (kv[a] >= app.atrWlk[gameSystem.KEY_DIR_11]) && (kw[0] != kw[a]))
                {
                    return 63;
                }
                a++;
            }
            // Any mod other than 0 only probes and leaves the stored heights alone.
            if (mod == 0)
            {
                a = 0;
                while (a < g)
                {
                    app.gchr_height[(int)num][(int)move_point_tbl[(int)vec][a]] = (sbyte)kw[a];
                    a++;
                }
            }
        }
        // The mask -16385 has every bit set except 16384, so only that bit is cleared; bit 8192 is
        // kept for callers.
        return v & -16385;
    }
    /// <summary>
    /// Sets all four corner heights of character num to the height of the map cell that contains
    /// pixel (x,y), for example after placing the character directly.
    /// </summary>
    void gchr_hig_get(GameLib app, int num, short x, short y)
    {
        int a;
        sbyte b = (sbyte)(app.map_dat_height[(int)(x / 60)][(int)(y / 60)] & gameSystem.KEY_DIR_3);
        for (a = 0; a < 4; a++)
        {
            app.gchr_height[(int)num][a] = b;
        }
        return;
    }
    /// <summary>
    /// Runs talk_chk_sub with no excluded character and no distance limit. When it finds something,
    /// the mode is not 99 and num is 0 or 1, it copies the current event position into that
    /// character's fall position.
    /// </summary>
    int talk_chk(GameLib app, int num, short x, short y, sbyte vec, int mode)
    {
        int a = talk_chk_sub(app, num, x, y, vec, mode, -1, -1);
        if (((mode != 99) && (a > 0)) && (num < 2))
        {
            app.chr_eve_pos_fall_x[num] = app.chr_eve_pos_x;
            app.chr_eve_pos_fall_y[num] = app.chr_eve_pos_y;
        }
        return a;
    }
    /// <summary>
    /// Finds what character num is facing, in two passes. The first pass samples box corners and
    /// records a candidate per sample in cx. Modes 3 and 99 look at terrain attributes; other modes
    /// look at characters. The second pass keeps the candidate whose center is nearest the
    /// character's center, within dist or within touching distance. It then applies filters for
    /// each kind. It returns the chosen attribute or character index, or -1.
    /// </summary>
    int talk_chk_sub(GameLib app, int num, short x, short y, sbyte vec, int mode, int not_chk, int dist)
    {
        int a;
        int b;
        int c;
        int d;
        int e;
        int f;
        int g;
        int h;
        int i;
        int p;
        int r;
        int u;
        int v;
        int w;
        int z;
        int ah;
        int @as;
        int aw;
        int bg;
        int by;
        int cb;
        int ch;
        int cw;
        // cx[b] per sample: [0] candidate (attribute or character index, -1 for none), [1] and [2]
        // cell or pixel position, [3] kind (0 terrain, 1 character, 2 the character in
        // worp_chr_idx).
        int[][] cx = new int[4][];
        int cy;
        int @do;
        // dx lists, in the order found, the corner codes of accepted first-range terrain samples;
        // 4 marks an empty slot.
        sbyte[] dx = new sbyte[4];
        int dy;
        int ed;
        int ev;
        int ex;
        int ey;
        int hp;
        int htb = 0;
        b = 0;
        while (b < 4)
        {
            cx[b] = new int[4];
            b++;
        }
        dy = ed = ev = ex = 0;
        r = app.gchr_atr_size_x[(int)num] - 1;
        u = app.gchr_atr_size_y[(int)num] - 1;
        ah = f = z = w = v = @as = 0;
        aw = cw = -1;
        cb = 2;
        a = -1;
        // The button flag is taken out of mode so the mode comparisons below see the plain value.
        // It is kept in htb and passed on to gctrl_chr_idx_search.
        if ((mode & gameSystem.SYS_KEY_BUTTON_ON) != 0)
        {
            mode &= ~gameSystem.SYS_KEY_BUTTON_ON;
            htb = gameSystem.SYS_KEY_BUTTON_ON;
        }
        // Mode 1 looks one step ahead: the probe point is moved along vec by the character's
        // speed.
        if (mode == 1)
        {
            dy = x;
            ed = y;
            x = muki_pos_get2(app, 0, x, vec, app.gchr_spd[(int)num]);
            y = muki_pos_get2(app, 1, y, vec, app.gchr_spd[(int)num]);
        }
        if ((num == 0) && (app.ply_efe_num == 1) && (app.ply_efe_cnt > 0))
        {
            ah = 1;
        }
        // Mode 3 and up, flag 32768 on the character, or the player's active effect switches to
        // all four corners, taken from move_point_tbl2 by the facing in gchr_muki. cw comes from
        // mov_flo_dis_chk; when positive, it ends the scan at the first first-range terrain
        // sample.
        if ((mode >= 3) || ((app.gchr_flg[(int)num] & 32768) != 0) || (ah != 0))
        {
            cb = 4;
            vec = (sbyte)(app.gchr_muki[(int)num] & 3);
            cw = mov_flo_dis_chk(app, num, 0, 0);
        }
        else if ((vec >= 4) && (mode != 0))
        {
            cb = 3;
        }
        b = 0;
        while (b < cb)
        {
            c = x;
            d = y;
            cx[b][0] = -1;
            dx[b] = 4;
            ch = (cb == 4) ? move_point_tbl2[vec & 3][b] : move_point_tbl[(int)vec][b];
            switch (ch)
            {
            case 1:
                c += r;
                break;
            case 2:
                d += u;
                break;
            case 3:
                c += r;
                d += u;
                break;
            }
            g = c / 60;
            h = d / 60;
            // A sample outside the map records no candidate.
            if ((g < 0) || (g >= app.map_size_x) || (h < 0) || (h >= app.map_size_y))
            {
                aw = 1;
            }
            else if ((mode == 3) || (mode == 99))
            {
                e = map_hit_get(app, num, g, h);
                if (e > 0)
                {
                    // Terrain counts as a candidate only if its attribute lies from
                    // atrWlk[KEY_DIR_9] to atrWlk[7]. When atrWlk[7] is 0, the upper bound is
                    // atrWlk[3] or atrWlk[5].
                    if (((e >= app.atrWlk[gameSystem.KEY_DIR_9]) && (e <= app.atrWlk[7])) || ((app.atrWlk[7] == 0) && (e >= app.atrWlk[gameSystem.KEY_DIR_9]) && ((e <= app.atrWlk[3]) || (e <= app.atrWlk[5]))))
                    {
                        // The reference point is the box center: the current position normally, or
                        // the passed x,y in mode 99. It is then pushed down a quarter of the
                        // height; a 40-tall box gives u = 39 and an offset of 20 + 10.
                        if (mode != 99)
                        {
                            i = app.gchr_x[(int)num] + (r + 1) / 2;
                            p = app.gchr_y[(int)num] + (u + 1) / 2;
                        }
                        else
                        {
                            i = x + (r + 1) / 2;
                            p = y + (u + 1) / 2;
                        }
                        p += (u + 1) / 4;
                        int id = h * 60 + gameSystem.KEY_DIR_18;
                        // Each sub_dis_get2 call passes zeros for one axis, so cy measures only
                        // along x and @do only along y, both toward the cell origin plus
                        // KEY_DIR_18.
                        cy = sub_dis_get2(app, i, 0, g * 60 + gameSystem.KEY_DIR_18, 0);
                        @do = sub_dis_get2(app, 0, p, 0, id);
                        // First range: the sample sets worp_on_flg. It is accepted when the center
                        // is within the tolerance on both axes, or when an earlier sample was
                        // already accepted (v > 0).
                        if (e <= app.atrWlk[3])
                        {
                            app.worp_on_flg = 1;
                            if ((b == 1) && (w > 0))
                            {
                                cx[0][0] = -1;
                            }
                            if (cw > 0)
                            {
                                break;
                            }
                            int @if;
                            int @in;
                            if (num < 2)
                            {
                                if (app.now_mov_flg > 0)
                                {
                                    // While the player or partner is moving, the tolerance shrinks
                                    // by one step; with cel_move_cnt 4 that is 60 / 4 = 15 pixels.
                                    @if = gameSystem.KEY_DIR_18 - 60 / cel_move_cnt;
                                    @in = gameSystem.KEY_DIR_18 - 60 / cel_move_cnt;
                                }
                                else
                                {
                                    @if = gameSystem.KEY_DIR_18;
                                    @in = gameSystem.KEY_DIR_18;
                                }
                            }
                            else
                            {
                                @if = @in = gameSystem.KEY_DIR_18;
                            }
                            if (((cy <= @if) && (@do <= @in)) || (v > 0))
                            {
                                dx[f] = (sbyte)ch;
                                f++;
                                cx[b][0] = e;
                                cx[b][1] = g;
                                cx[b][2] = h;
                                cx[b][3] = 0;
                                @as = 1;
                                v++;
                                // The player gets an extra count on a non-first corner, so one
                                // late hit already reaches v >= 2 for the event-position snapping
                                // below.
                                if ((num == app.plyIdx) && (b > 0) && (v < 2))
                                {
                                    v++;
                                }
                            }
                        }
                        else if (e <= app.atrWlk[5])
                        {
                            if ((b == 0) && (cb != 4))
                            {
                                if (vec >= 4)
                                {
                                    vec = (sbyte)(app.gchr_muki[(int)num] & 3);
                                }
                                cb = 4;
                                b = -1;
                            }
                            else if ((b == 0) || (w > 0))
                            {
                                cx[b][0] = e;
                                cx[b][1] = g;
                                cx[b][2] = h;
                                cx[b][3] = 0;
                                @as = 1;
                                w++;
                            }
                            else
                            {
                                if (v == 0)
                                {
                                    @as = 0;
                                }
                                w = 0;
                            }
                        }
                        else if (e <= app.atrWlk[7])
                        {
                            if ((mode == 3) && (warp_chk_flg != 0))
                            {
                                if ((cy <= KEY_DIR_12) && (@do <= KEY_DIR_28))
                                {
                                    cx[b][0] = e;
                                    cx[b][1] = g;
                                    cx[b][2] = h;
                                    cx[b][3] = 0;
                                    @as = 1;
                                    z = 1;
                                    break;
                                }
                            }
                            else if ((cy <= KEY_DIR_4) && (@do <= KEY_DIR_4))
                            {
                                cx[b][0] = e;
                                cx[b][1] = g;
                                cx[b][2] = h;
                                cx[b][3] = 0;
                                @as = 1;
                                z = 1;
                                break;
                            }
                        }
                    }
                }
            }
            else if (mode != 99)
            {
                // worp_ret is reset so that a value other than -1 afterwards can only come from
                // this search and marks kind 2.
                app.worp_ret = -1;
                // Mode 0, or a cell with map bit 8192, searches by character index. Otherwise
                // chr_hit_chk_sub finds a touching character, skipping not_chk, and only positive
                // indices count.
                if ((mode == 0) || ((app.map_data[g][h] & 8192) != 0))
                {
                    e = gctrl_chr_idx_search(app, num, (short)c, (short)d, 128 | htb | mode);
                    if (e != -1)
                    {
                        // Mode 0 accepts only character types 2, 9 and 11; every other mode
                        // accepts only the remaining types.
                        if (((mode != 0) && (app.gchr_char_type[e] != 2) && (app.gchr_char_type[e] != 9) && (app.gchr_char_type[e] != 11)) || ((mode == 0) && ((app.gchr_char_type[e] == 2) || (app.gchr_char_type[e] == 9) || (app.gchr_char_type[e] == 11))))
                        {
                            if (chk_scr_area(app, e, (int)app.gchr_x[e], (int)app.gchr_y[e], 0, 0))
                            {
                                @as = 1;
                                cx[b][3] = 1;
                                if ((app.worp_ret != -1) && (app.worp_chr_idx == e))
                                {
                                    cx[b][3] = 2;
                                }
                                cx[b][0] = e;
                                cx[b][1] = c;
                                cx[b][2] = d;
                            }
                        }
                    }
                }
                else if ((e = chr_hit_chk_sub(app, num, (short)c, (short)d, 0, 0, not_chk)) > 0)
                {
                    @as = 1;
                    cx[b][3] = 1;
                    if ((app.worp_ret != -1) && (app.worp_chr_idx == e))
                    {
                        cx[b][3] = 2;
                    }
                    cx[b][0] = e;
                    cx[b][1] = c;
                    cx[b][2] = d;
                }
            }
            b++;
        }
        // Nothing was recorded in any sample.
        if (@as <= 0)
        {
            return -1;
        }
        by = dist;
        e = -1;
        a = -1;
        // The distance in the second pass is measured from the unshifted box center at the current
        // position.
        i = app.gchr_x[(int)num] + app.gchr_atr_size_x[(int)num] / 2;
        p = app.gchr_y[(int)num] + app.gchr_atr_size_y[(int)num] / 2;
        b = 0;
        while (b < cb)
        {
            int ix;
            int js;
            int jt;
            int jw;
            int jx;
            int jy;
            int kg;
            int kh;
            int jz;
            ix = cx[b][0];
            if (ix != -1)
            {
                // Terrain candidates are treated as a 60x60 box at their cell's pixel origin;
                // characters use their object position and size.
                if ((mode == 99) || (mode == 3) || (cx[b][3] == 0))
                {
                    js = cx[b][1] * 60;
                    jt = cx[b][2] * 60;
                    kg = 60;
                    kh = 60;
                }
                else
                {
                    js = app.gchr_object_x[ix];
                    jt = app.gchr_object_y[ix];
                    kg = app.gchr_atr_size_x[ix];
                    kh = app.gchr_atr_size_y[ix];
                }
                // With no dist given, the limit is the distance at which two centers touch, taken
                // from the first candidate's size. A 40-wide character and a 60 cell give 20 + 30
                // = 50.
                if (by == -1)
                {
                    int kk = app.gchr_atr_size_x[(int)num] / 2 + kg / 2;
                    int kl = app.gchr_atr_size_y[(int)num] / 2 + kh / 2;
                    by = sub_dis_get(app, 0, 0, kk, kl);
                }
                jw = sub_dis_get(app, i, p, js + kg / 2, jt + kh / 2);
                // Only a strictly smaller distance replaces the current best, so on ties the
                // earlier sample wins; negative distances are never chosen.
                if ((jw >= 0) && (jw < by))
                {
                    by = jw;
                    e = ix;
                    a = cx[b][3];
                    if (mode == 3)
                    {
                        app.chr_eve_pos_x = (short)js;
                        app.chr_eve_pos_y = (short)jt;
                    }
                    ev = js;
                    ex = jt;
                }
            }
            b++;
        }
        // Filters for terrain results.
        if ((mode == 3) || (mode == 99))
        {
            if (e <= app.atrWlk[3])
            {
                // A first-range (or empty) result is cancelled when cobweb_pos_chk finds a cobweb
                // at the chosen cell.
                if (cobweb_pos_chk(app, ev, ex) != -1)
                {
                    return -1;
                }
                if (mode == 3)
                {
                    // With four or more counts the event happens at the character's own position.
                    // With two or three counts from two corners, chr_ver_chk_tbl picks one axis to
                    // snap to a cell boundary. For example, gchr_x 130 and r 39 snap x to (169 /
                    // 60) * 60 = 120.
                    if (v >= 4)
                    {
                        app.chr_eve_pos_x = app.gchr_x[(int)num];
                        app.chr_eve_pos_y = app.gchr_y[(int)num];
                    }
                    else if ((v > 1) && (dx[0] < 4) && (dx[1] < 4))
                    {
                        app.chr_eve_pos_x = app.gchr_x[(int)num];
                        app.chr_eve_pos_y = app.gchr_y[(int)num];
                        ch = chr_ver_chk_tbl[(int)dx[0]][(int)dx[1]];
                        switch (ch)
                        {
                        case 0:
                            app.chr_eve_pos_x = (short)((app.gchr_x[(int)num] + r) / 60 * 60);
                            break;
                        case 1:
                            app.chr_eve_pos_y = (short)(app.gchr_y[(int)num] / 60 * 60);
                            break;
                        case 2:
                            app.chr_eve_pos_x = (short)(app.gchr_x[(int)num] / 60 * 60);
                            break;
                        case 3:
                            app.chr_eve_pos_y = (short)((app.gchr_y[(int)num] + u) / 60 * 60);
                            break;
                        }
                    }
                }
            }
            else if (e <= app.atrWlk[5])
            {
                if ((vec == 2) || (vec == 0))
                {
                    if (w < 4)
                    {
                        e = -1;
                    }
                }
                else if (w < 2)
                {
                    e = -1;
                }
            }
        }
        else if ((e != -1) && (a > 0))
        {
            if ((app.gchr_char_type[e] == 2) || (app.gchr_char_type[e] == 9) || (app.gchr_char_type[e] == 11))
            {
                // A move-type-5 target of types 2, 9 or 11 sets flag 32768 on the player, which
                // makes the next call sample all four corners.
                if (app.gchr_move_type[e] == 5)
                {
                    if (num == app.plyIdx)
                    {
                        app.gchr_flg[(int)num] |= 32768;
                    }
                }
                else if (a == 2)
                {
                    // A kind-2 target must have the searcher's center within half its size on both
                    // axes. For example, a 40-wide target centered at 100 rejects a center at 121.
                    int ms;
                    int mw;
                    int mx;
                    int my;
                    int no = app.gchr_atr_size_x[(int)e] / 2;
                    int ok = app.gchr_atr_size_y[(int)e] / 2;
                    mx = app.gchr_x[(int)e] + no;
                    my = app.gchr_y[(int)e] + ok;
                    ms = i - mx;
                    if (ms < 0)
                    {
                        ms *= -1;
                    }
                    mw = p - my;
                    if (mw < 0)
                    {
                        mw *= -1;
                    }
                    if ((ms > no) || (mw > ok))
                    {
                        e = -1;
                    }
                }
            }
            else if ((app.gchr_char_type[e] != 1) && (by > app.gchr_atr_size_x[e] + 60 / cel_move_cnt / 2) && (by > app.gchr_atr_size_y[e] + 60 / cel_move_cnt / 2) && ((app.gchr_weight[e] % 10) == 0))
            {
                e = -1;
            }
        }
        return e;
    }
    /// <summary>
    /// Samples the four corners chosen by move_point_tbl2 for the facing vec &amp; 3 at pixel (x,y)
    /// and classifies each cell attribute. With flg 1 it returns 1 only when all four corners are
    /// second-range. With flg 2 it returns 1 at the first third-range corner, provided atrWlk[7]
    /// read as sbyte is not -1. It returns 0 otherwise.
    /// </summary>
    int map_floor_chk(GameLib app, int num, int x, int y, int vec, int flg)
    {
        int a;
        int b;
        int c;
        int d = 0;
        int e;
        int f = app.gchr_atr_size_x[(int)num] - 1;
        int g = app.gchr_atr_size_y[(int)num] - 1;
        a = 0;
        while (a < 4)
        {
            b = x;
            c = y;
            switch (move_point_tbl2[vec & 3][a])
            {
            case 1:
                b += f;
                break;
            case 2:
                c += g;
                break;
            case 3:
                b += f;
                c += g;
                break;
            }
            // The mask 4095 keeps the attribute part of map_data; higher bits such as 8192 are
            // flags.
            e = app.map_data[b / 60][c / 60] & 4095;
            if (((e >= app.atrWlk[gameSystem.KEY_DIR_9]) && (e <= app.atrWlk[7])) || ((app.atrWlk[7] == 0) && (e >= app.atrWlk[gameSystem.KEY_DIR_9]) && ((e <= app.atrWlk[3]) || (e <= app.atrWlk[5]))))
            {
                // First-range corners are skipped and do not add to the second-range count d.
                if (e <= app.atrWlk[3])
                {
                    a++;
                    continue;
                }
                else if (e <= app.atrWlk[5])
                {
                    d++;
                    if ((flg == 1) && (d >= 4))
                    {
                        return 1;
                    }
                }
                else if (((sbyte)app.atrWlk[7] != -1) && (e <= app.atrWlk[7]) && (flg == 2))
                {
                    return 1;
                }
            }
            a++;
        }
        return 0;
    }
    /// <summary>
    /// Tests whether a corner's path hits the strip of a hedge cell. Which atrWlk bucket (8 to 11)
    /// toti falls in decides the strip: a thin strip at the top edge, bottom edge, left edge or
    /// right edge. It returns -1 when the path misses the strip, which mov_hit_chk treats as
    /// passable. It returns toti when the path hits it.
    /// </summary>
    int hedge_hit_chk(GameLib app, int toti, int point, int souX, int souY, int disX, int disY, int mapX, int mapY)
    {
        int a;
        // Swapping makes sou the smaller and dis the larger coordinate, so the span covers both
        // the current and the destination corner whatever the direction.
        if (souX > disX)
        {
            a = disX;
            disX = souX;
            souX = a;
        }
        if (souY > disY)
        {
            a = disY;
            disY = souY;
            souY = a;
        }
        mapX *= 60;
        mapY *= 60;
        if ((toti <= app.atrWlk[8]) && (app.atrWlkCnt[8] > 0))
        {
            // Top strip: from mapY to mapY + 60 / cel_move_cnt (15 pixels when cel_move_cnt is 4).
            // A miss still blocks for a bottom corner (point bit 2) unless it is more than a cell
            // below the strip.
            if ((souY > mapY + 60 / cel_move_cnt) || (disY < mapY))
            {
                if (((point & 2) == 0) || (souY - (mapY + 60 / cel_move_cnt) > 60))
                {
                    return -1;
                }
            }
        }
        else if ((toti <= app.atrWlk[9]) && (app.atrWlkCnt[9] > 0))
        {
            // Bottom strip: begins two steps above the cell's bottom edge, at mapY + 30 when
            // cel_move_cnt is 4. A top corner still blocks unless the corner is more than a cell
            // above the strip.
            if ((souY > mapY + 60) || (disY < mapY + (60 - 60 / cel_move_cnt * 2)))
            {
                if (((point & 2) == 2) || ((mapY + (60 - 60 / cel_move_cnt * 2) - souY) > 60))
                {
                    return -1;
                }
            }
        }
        else if ((toti <= app.atrWlk[10]) && (app.atrWlkCnt[10] > 0))
        {
            // The left and right strips repeat the top and bottom tests on x, with point bit 1
            // marking a right corner.
            if ((souX > mapX + 60 / cel_move_cnt) || (disX < mapX))
            {
                if (((point & 1) == 0) || (souX - (mapX + 60 / cel_move_cnt) > 60))
                {
                    return -1;
                }
            }
        }
        else if ((toti <= app.atrWlk[11]) && (app.atrWlkCnt[11] > 0))
        {
            if ((souX > mapX + 60) || (disX < mapX + (60 - 60 / cel_move_cnt * 2)))
            {
                if (((point & 1) == 1) || ((mapX + (60 - 60 / cel_move_cnt * 2) - souX) > 60))
                {
                    return -1;
                }
            }
        }
        return toti;
    }
    /// <summary>
    /// Tests the L-shaped part of a cell, made of a top or bottom strip plus a left or right strip.
    /// It returns -1 only when the path misses both strips under the same rules as hedge_hit_chk;
    /// otherwise it returns toti.
    /// </summary>
    int L_hit_chk(GameLib app, int toti, int point, int souX, int souY, int disX, int disY, int mapX, int mapY)
    {
        int a;
        if (souX > disX)
        {
            a = disX;
            disX = souX;
            souX = a;
        }
        if (souY > disY)
        {
            a = disY;
            disY = souY;
            souY = a;
        }
        mapX *= 60;
        mapY *= 60;
        if ((toti <= app.atrWlk[gameSystem.KEY_DIR_1]) && (app.atrWlkCnt[gameSystem.KEY_DIR_1] > 0))
        {
            if ((souY > mapY + 60 / cel_move_cnt) || (disY < mapY))
            {
                if (((point & 2) == 0) || (souY - (mapY + 60 / cel_move_cnt) > 60))
                {
                    // Attributes up to atrWlk[KEY_DIR_0] pair the top strip with the left strip;
                    // the rest of this bucket pair it with the right strip.
                    if (toti <= app.atrWlk[gameSystem.KEY_DIR_0])
                    {
                        if ((souX > mapX + 60 / cel_move_cnt) || (disX < mapX))
                        {
                            if (((point & 1) == 0) || (souX - (mapX + 60 / cel_move_cnt) > 60))
                            {
                                return -1;
                            }
                        }
                    }
                    else if ((souX > mapX + 60) || (disX < mapX + (60 - 60 / cel_move_cnt * 2)))
                    {
                        if (((point & 1) == 1) || ((mapX + (60 - 60 / cel_move_cnt * 2) - souX) > 60))
                        {
                            return -1;
                        }
                    }
                }
            }
        }
        else if ((toti <= app.atrWlk[gameSystem.KEY_DIR_3]) && (app.atrWlkCnt[gameSystem.KEY_DIR_3] > 0))
        {
            if ((souY > mapY + 60) || (disY < mapY + (60 - 60 / cel_move_cnt * 2)))
            {
                if (((point & 2) == 2) || ((mapY + (60 - 60 / cel_move_cnt * 2) - souY) > 60))
                {
                    // Attributes up to atrWlk[14] pair the bottom strip with the left strip; the
                    // rest pair it with the right strip.
                    if (toti <= app.atrWlk[14])
                    {
                        if ((souX > mapX + 60 / cel_move_cnt) || (disX < mapX))
                        {
                            if (((point & 1) == 0) || (souX - (mapX + 60 / cel_move_cnt) > 60))
                            {
                                return -1;
                            }
                        }
                    }
                    else if ((souX > mapX + 60) || (disX < mapX + (60 - 60 / cel_move_cnt * 2)))
                    {
                        if (((point & 1) == 1) || ((mapX + (60 - 60 / cel_move_cnt * 2) - souX) > 60))
                        {
                            return -1;
                        }
                    }
                }
            }
        }
        return toti;
    }
    /// <summary>
    /// Tests the box from (x,y) with size sizX,sizY against a small square in one corner of cell
    /// (mapX,mapY). The bucket picks the corner: KEY_DIR_4 top-left, 5 top-right, 6 bottom-left, 7
    /// bottom-right. It returns -1 when the box misses the square, else toti.
    /// </summary>
    int blk_hit_chk(GameLib app, int toti, int point, int x, int y, int sizX, int sizY, int mapX, int mapY)
    {
        mapX *= 60;
        mapY *= 60;
        if ((toti <= app.atrWlk[gameSystem.KEY_DIR_4]) && (app.atrWlkCnt[gameSystem.KEY_DIR_4] > 0))
        {
            // Overlap test on both axes; a miss on either axis gives -1.
            if ((x > mapX + 60 / cel_move_cnt) || (x + sizX < mapX) || (y > mapY + 60 / cel_move_cnt) || (y + sizY < mapY))
            {
                return -1;
            }
        }
        else if ((toti <= app.atrWlk[gameSystem.KEY_DIR_5]) && (app.atrWlkCnt[gameSystem.KEY_DIR_5] > 0))
        {
            if ((x > mapX + 60) || (x + sizX < mapX + (60 - 60 / cel_move_cnt * 2)) || (y > mapY + 60 / cel_move_cnt) || (y + sizY < mapY))
            {
                return -1;
            }
        }
        else if ((toti <= app.atrWlk[gameSystem.KEY_DIR_6]) && (app.atrWlkCnt[gameSystem.KEY_DIR_6] > 0))
        {
            if ((x > mapX + 60 / cel_move_cnt) || (x + sizX < mapX) || (y > mapY + 60) || (y + sizY < mapY + (60 - 60 / cel_move_cnt * 2)))
            {
                return -1;
            }
        }
        else if ((toti <= app.atrWlk[gameSystem.KEY_DIR_7]) && (app.atrWlkCnt[gameSystem.KEY_DIR_7] > 0))
        {
            if ((x > mapX + 60) || (x + sizX < mapX + (60 - 60 / cel_move_cnt * 2)) || (y > mapY + 60) || (y + sizY < mapY + (60 - 60 / cel_move_cnt * 2)))
            {
                return -1;
            }
        }
        return toti;
    }
    /// <summary>
    /// Jump check in mode 0, which also stores the landing position when the jump is allowed.
    /// </summary>
    int ply_jump_chk(GameLib app, int x, int y, sbyte vec)
    {
        return ply_jump_chk_sub(app, x, y, vec, 0);
    }
    /// <summary>
    /// Checks whether the player can jump from (x,y) in direction vec, using the two leading
    /// corners. It returns -1 when no jump applies, -2 when the way is not allowed, -3 when a
    /// character is in the path, and 0 when a jump is only possible. It returns 1 for a jump of w
    /// cells, where both corners found a lower landing cell. It returns 2 for a drop, where both
    /// corners stand higher than the next cell.
    /// </summary>
    public int ply_jump_chk_sub(GameLib app, int x, int y, sbyte vec, int mode)
    {
        int a;
        int b;
        int c;
        int d;
        int e;
        int f;
        int g;
        int h;
        int i;
        int p;
        int r;
        int u;
        int v;
        int w;
        int z;
        int[] kf = new int[2];
        z = -1;
        // The player with index 0 and an active effect cannot jump.
        if ((app.plyIdx == 0) && (app.ply_efe_num >= 0))
        {
            return -1;
        }
        g = app.gchr_atr_size_x[app.plyIdx] - 1;
        h = app.gchr_atr_size_y[app.plyIdx] - 1;
        f = e = w = v = p = i = 0;
        a = 0;
        while (a < 2)
        {
            c = x;
            d = y;
            b = w = 1;
            switch (move_point_tbl[(int)vec][a])
            {
            case 1:
                c += g;
                break;
            case 2:
                d += h;
                break;
            case 3:
                c += g;
                d += h;
                break;
            }
            i = c / 60;
            p = d / 60;
            e = c;
            f = d;
            if ((c < 0) || (d < 0) || (map_over_chk(app, app.plyIdx, i, p)))
            {
                break;   // isKabe
            }
            r = app.map_data[i][p] & 4095;
            // A threshold of 599 disables jumping. An attribute above atrWlk[KEY_DIR_8] is
            // refused, and so is a straight (even) direction onto an attribute of atrWlk[1] or
            // more.
            if ((app.atrWlk[gameSystem.KEY_DIR_8] == 599) || (r > app.atrWlk[gameSystem.KEY_DIR_8]) || (((vec & 1) == 0) && (r >= app.atrWlk[1])))
            {
                z = -2;   // isNG
                break;
            }
            u = app.map_dat_height[i][p] & gameSystem.KEY_DIR_3;
            kf[a] = app.gchr_height[app.plyIdx][(int)move_point_tbl[(int)vec][a]];
            // A difference between the corner's height and the cell's height decides the kind of
            // jump.
            if (kf[a] != u)
            {
                u = kf[a] - u;
                if (u < 0)
                {
                    // Cell higher than the corner: only a diagonal (odd) direction over attributes
                    // from atrWlk[1] to atrWlk[KEY_DIR_8] scans ahead for a lower landing cell.
                    if (((vec & 1) == 1) && (r >= app.atrWlk[1]) && (r <= app.atrWlk[gameSystem.KEY_DIR_8]))
                    {
                        // b counts cells ahead from the object position. Obstacle cells extend the
                        // scan to at most two cells. The first open cell lower than the corner
                        // counts one landing in v; an open cell that is not lower gives -1.
                        while (true)
                        {
                            z = 0;   // isAct
                            int js = app.gchr_object_x[app.plyIdx];
                            int jt = app.gchr_object_y[app.plyIdx];
                            if (a > 0)
                            {
                                // The second corner starts from the object position shifted by
                                // jmp_chk_hosei_tbl.
                                js += jmp_chk_hosei_tbl[(int)vec][0];
                                jt += jmp_chk_hosei_tbl[(int)vec][1];
                            }
                            e = muki_pos_get(app, 0, (short)js, vec, 60 * b);
                            f = muki_pos_get(app, 1, (short)jt, vec, 60 * b);
                            i = e / 60;
                            p = f / 60;
                            if ((e < 0) || (f < 0) || (map_over_chk(app, app.plyIdx, i, p)))
                            {
                                z = -2;   // isNG
                                break;
                            }
                            r = app.map_data[i][p] & 4095;
                            if (r >= app.atrWlk[1])
                            {
                                if (r <= app.atrWlk[gameSystem.KEY_DIR_8])
                                {
                                    b++;
                                    if (b <= 2)
                                    {
                                        continue;
                                    }
                                }
                                z = -2;
                                break;
                            }
                            if ((kf[a] - (app.map_dat_height[i][p] & gameSystem.KEY_DIR_3)) > 0)
                            {
                                v++;
                                break;
                            }
                            z = -1;
                            break;
                        }
                        if (z < 0)
                        {
                            break;
                        }
                        // The character-path check starts b - 1 cells ahead of this corner.
                        e = muki_pos_get(app, 0, (short)c, vec, 60 * (b - 1));
                        f = muki_pos_get(app, 1, (short)d, vec, 60 * (b - 1));
                        // The ones digit of v counts corners with a landing; at 2, both corners
                        // agree and the jump length w becomes b.
                        if ((v % 10) == 2)
                        {
                            w = b;
                            z = 1;
                        }
                    }
                    else
                    {
                        z = -1;
                        break;
                    }
                }
                else
                {
                    // Corner higher than the cell: the tens digit of v counts such corners, and
                    // the second one makes z = 2.
                    if ((v / 10) == 1)
                    {
                        z = 2;
                    }
                    v += 10;
                }
            }
            b = 0;
            // The path is checked for characters at fixed steps: with cel_move_cnt 4, four points
            // at 0, 15, 30 and 45 pixels.
            while (b < (60 / (60 / cel_move_cnt)))
            {
                c = muki_pos_get(app, 0, (short)e, vec, (60 / cel_move_cnt) * b);
                d = muki_pos_get(app, 1, (short)f, vec, (60 / cel_move_cnt) * b);
                if (chr_hit_chk(app, app.plyIdx, (short)c, (short)d, 0) >= 0)
                {
                    z = -3;
                    break;
                }
                b++;
            }
            if (z == -3)
            {
                break;
            }
            a++;
        }
        // A drop is refused when the two corners started at different heights.
        if ((z == 2) && (kf[0] != kf[1]))
        {
            z = -1;
        }
        // The landing target, w cells ahead of the object position, goes to slot (plyIdx + 1) * 2
        // (2 and 3 for plyIdx 0). w is reset to 1 on every corner and changed only when a landing
        // is found, so a drop always moves one cell.
        if ((z > 0) && (mode == 0))
        {
            app.ply_act_mov_pos[(app.plyIdx + 1) * 2] = muki_pos_get(app, 0, app.gchr_object_x[app.plyIdx], vec, 60 * w);
            app.ply_act_mov_pos[(app.plyIdx + 1) * 2 + 1] = muki_pos_get(app, 1, app.gchr_object_y[app.plyIdx], vec, 60 * w);
        }
        return z;
    }
    /// <summary>
    /// Throw check for character num against the player. On result 1 it copies the throw position
    /// into ply_act_mov_pos: slot (num + 1) * 2 for num 0 or 1, and slot 0 for any other character.
    /// </summary>
    int chr_throw_chk(GameLib app, int num, int masu, int ofsy)
    {
        int a = chr_throw_chk_sub(app, num, masu, ofsy, app.plyIdx);
        if (a == 1)
        {
            if (num < 2)
            {
                app.ply_act_mov_pos[(num + 1) * 2] = app.throw_chk_pos[0];
                app.ply_act_mov_pos[(num + 1) * 2 + 1] = app.throw_chk_pos[1];
            }
            else
            {
                app.ply_act_mov_pos[0] = app.throw_chk_pos[0];
                app.ply_act_mov_pos[1] = app.throw_chk_pos[1];
            }
        }
        return a;
    }
}
