/*
 * Draws paged grid lists of items, skills, equipment and shop goods, and drives battle camera
 * moves and per-character color, alpha, move and rotation requests. item_list_draw2 lays out one
 * page of cells, or two neighboring pages under a zoom transform while menu_pos_add_x slides the
 * list, and registers a key rectangle for each filled cell. The set_3d_camera functions pick a
 * camera preset and turn it into requests. Each *_req_set function writes into the first free row
 * of its table on app, marked by -1 in column 0, and drops the request if no row is free. The
 * matching *_req_chk function counts down the row's wait, then advances the interpolation one step
 * per call and frees the row when its time is reached.
 */
using UnityEngine;

public partial class gameSystem
{
    /// <summary>
    /// Draws draw_dip_max cells starting at list index draw_idx_sta, laid out x_line per row with a
    /// pitch of xwh by yht. draw_type selects the content: 0 items, 1 to 3 skills, 5 equipment, 6
    /// shop entries. A negative sys_key_st skips key registration.
    /// </summary>
    private void item_list_draw2(GameLib app, int sx, int sy, int wh, int ht, int xwh, int yht, short[] list,
  string[] draw_str_tbl, int draw_idx_sta, int draw_dip_max, int list_max, int x_line, int now_sel, int stop_sel,
  int draw_type, int option, int sys_key_st)
    {
        int a; int b; int c; int d; int e; int f;
        int g; int h;
        // i set to 1 blocks the sys_key_req registration at the end of each cell. r and u are set
        // only for the skill types, and r is passed to skill_use_chk as the character argument.
        int i = 0; int p; int r = -1; int u = -1;
        int v; int w; int x;
        int y; int z; int ah; int @as; int aw;
        int bg; int by; int cb;
        int ch = 1; int cw = 1;

        // i becomes 1 when the listed mnuFlg bits are set for that draw_type, or when shop_sel_flg
        // is set for shops, so the list is drawn but gets no key rectangles.
        switch (draw_type)
        {
            case 0:
                if ((app.mnuFlg & (128 | 8192 | 1048576)) != 0) i = 1;
                break;
            case 2:
            case 1:
            case 3:
                if ((app.mnuFlg & (128 | 8192)) != 0) i = 1;
                r = app.scr_hensu[269 + app.show_chr]; u = app.show_chr;
                break;
            case 6:
                if (app.shop_sel_flg != 0) i = 1;
                break;

        }
        if (app.dialogFlg != 0) i = 1;
        a = sx; b = sy;

        // While the list slides, queued draws are flushed and a zoom request is opened covering
        // the full 960 width and every row of the page, with its pivot at the centre. Coordinates
        // then become relative to that request: b ends up as -screen_ofy because sy is subtracted
        // back out. Two pages are drawn (ch = 2), and i = 1 keeps key rectangles off while the
        // list moves.
        if (app.menu_pos_add_x != 0)
        {
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer], 0 + screen_ofx, b - screen_ofy, 960, yht * (draw_dip_max / x_line), 480, yht * (draw_dip_max / x_line) / 2);
            clip_enable_flg = false;
            a -= 0 + screen_ofx;
            b -= sy + screen_ofy;
            ch = 2;
            i = 1;
        }
        // ah is the top of the grid in draw space and cb the list index of the page being drawn.
        // Both stay fixed per pass, and only cb is shifted for the second page.
        ah = b; cb = draw_idx_sta;

        for (g = 0; g < ch; g++)
        {
            z = a + app.menu_pos_add_x;
            // With a positive slide the second page is the previous one, placed to the left. For
            // example, with draw_idx_sta = 8, draw_dip_max = 8 and menu_pos_add_x > 0, the second
            // pass starts at index 0 and is shifted by -960 px.
            if (g != 0 && app.menu_pos_add_x > 0) cw = -1;

            cb += draw_dip_max * g * cw;
            z += 960 * (g * cw);
            h = cb;
            for (e = 0; e < draw_dip_max; e++)
            {
                // Cell position inside the page: with x_line = 2, cell e = 3 sits in column 1, row
                // 1, so bg = xwh and by = yht.
                bg = (e % x_line) * xwh;
                by = (e / x_line) * yht;
                // c and d are the unshifted screen coordinates used for the key rectangle. @as and
                // aw include the slide offset and are used for drawing.
                c = sx + bg; d = sy + by;
                @as = z + bg; aw = ah + by;
                // Cells past the list end get an empty window. The continue skips h++, but h is
                // already at or past list_max, so every later cell also takes this branch.
                if (h >= list_max)
                {
                    window_draw(app, @as, aw, wh, ht, 4, 4, 100);
                    continue;
                }
                else
                {
                    // f = 100 means the entry is drawn normally. Any other value dims it: gray
                    // text and the value passed to the icon draws. w starts with window flag 1 and
                    // x = 2 is the normal window style.
                    f = 100;
                    v = list[h]; w = 1; x = 2;

                    __setColor(app, 0xffffff); setShadowColor(app, 0);

                    // The selected cell is highlighted only when the list is not sliding and
                    // stop_sel is 0 or 2. stop_sel 0 also adds bit 16384 to w, and every later
                    // dimming step keeps that bit with 4 | (w & 16384).
                    if (h == now_sel)
                    {
                        if (stop_sel == 0 || stop_sel == 2)
                        {
                            if (app.menu_pos_add_x == 0)
                            {
                                x = 0;
                                if (stop_sel == 0)
                                {
                                    w |= 16384;
                                }
                                __setColor(app, 0xffff00);
                            }
                        }
                    }
                    if (draw_type == 0)
                    {
                        // Outside battle with selGrp 0, an item whose item_dat_tbl[v][0] lacks the
                        // KEY_DIR_4 bits is dimmed and its window switches to flag 4.
                        if ((item_dat_tbl[v][0] & KEY_DIR_4) == 0 && app.selGrp == 0 && !app.battle_flg) { w = 4 | (w & 16384); f = KEY_DIR_ANA_ALL; }
                        if (app.battle_flg)
                        {
                            // In battle, these two branches change only f, so the text and icon
                            // are grayed while the window flags stay as they are.
                            if (item_dat_tbl[v][2] == KEY_DIR_13 || item_dat_tbl[v][2] == KEY_DIR_14)
                            {
                                if (living_chr_get(app, 0) == app.btl_ply_max)
                                {
                                    f = KEY_DIR_ANA_ALL;
                                }
                            }
                            if ((item_effect_no_tbl[v][2] & (65536 | 2048)) != 0)
                            {
                                if (app.scr_hensu[317] == 84 || app.scr_hensu[317] == 85 ||
                                app.scr_hensu[317] == 999 || app.scr_hensu[317] == 61) { f = KEY_DIR_ANA_ALL; }
                            }
                        }
                    }
                    else if (draw_type == 2 || draw_type == 1)
                    {
                        // p stays 0 for any option other than 0 or 1, so skill_use_chk is not
                        // called and the skill is not dimmed by this check. Option 1 reads the
                        // value for the actor at the head of btl_act_que_tbl.
                        p = 0;
                        if (option == 0)
                        {
                            p = skill_use_chk(app, r, v, app.scr_hensu[410 + r], 0);
                        }
                        else if (option == 1)
                        {
                            p = skill_use_chk(app, r, v, app.btl_chr_sp_write[(int)app.btl_act_que_tbl[0]], 1);
                        }
                        if (p != 0) { f = KEY_DIR_ANA_ALL; w = 4 | (w & 16384); }
                        if (app.battle_flg)
                        {
                            if (skill_data_tbl[v][8] == KEY_DIR_8 || skill_data_tbl[v][8] == 92)
                            {
                                if (living_chr_get(app, 0) == app.btl_ply_max)
                                {
                                    f = KEY_DIR_ANA_ALL;
                                    w = 4 | (w & 16384);
                                }
                            }
                        }
                    }
                    else if (draw_type == 6)
                    {
                        // A shop entry is dimmed when its price is negative, or when, in the
                        // current shop_mode, the running total plus this price exceeds the balance
                        // or the owned count plus the cart count reaches the cap. The cap is 99
                        // for modes 0 and 4 and kakin_item_para[h, 4] for mode 8. Example: owning
                        // 97 with 2 in the cart gives 99 >= 99, so the entry is dimmed.
                        if (app.shop_price_list[h] < 0
                          || (app.shop_mode == 0 && (sint_cmp(app, app.scr_hensu, 308, app.shop_all_price + app.shop_price_list[h]) < 0
                              || get_have_item_num(app, v, 0) + app.shop_buy_num_list[h] >= 99))
                          || (app.shop_mode == 4 && (app.scr_hensu[255] - (app.shop_all_price + app.shop_price_list[h]) < 0 ||
                          get_have_item_num(app, v, 0) + app.shop_buy_num_list[h] >= 99))
                          || (app.shop_mode == 8 && (sint_get(app, app.kakin_hensu, 0) - (app.shop_all_price + app.shop_price_list[h]) < 0
                              || get_have_item_num(app, v, 0) + app.shop_buy_num_list[h] >= kakin_item_para[h, 4])))
                        {
                            f = KEY_DIR_ANA_ALL;
                            w = 4 | (w & 16384);
                        }
                    }
                    else if (draw_type == 5)
                    {
                        // v == 9999 is the unequip entry and is never dimmed here. Other gear is
                        // dimmed only when all of the listed checks pass and the item is not the
                        // one already stored in that slot for show_chr.
                        if (v != 9999 && app.selEqu >= 2 && item_dat_tbl[v][2] == 0 && chr_soubi_chk(app, app.show_chr, v) != 0 &&
                            app.scr_hensu[soubi_idx_tbl[app.selEqu] + app.scr_hensu[269 + app.show_chr]] != v)
                        {
                            f = KEY_DIR_ANA_ALL;
                            w = 4 | (w & 16384);

                        }
                    }
                    window_draw(app, @as, aw, wh, ht, w, x, 100);
                    // The window is drawn first in its own flags, and only the text color that
                    // follows turns gray for a dimmed entry.
                    if (f != 100) __setColor(app, 0x949494);

                    if (draw_type == 0 || draw_type == 5)
                    {
                        if (draw_type == 0 || v != 9999)
                        {
                            y = get_item_icon(v);
                            if (y >= 0)
                            {
                                draw_ptn_sub2(app, y, @as + 10, aw + 10, 100, 100, 0, 100, f, 0, 0, 0, 0, 0, 0);
                            }
                            // f is reused here for the owned count, after the icon has already
                            // been drawn with the dim value. Ids below 232 read scr_flg[660 + v];
                            // higher ids read scr_flg[600 + v - 232], so v = 240 reads
                            // scr_flg[608].
                            if (v < 232) f = app.scr_flg[660 + v]; else f = app.scr_flg[600 + v - 232];
                            draw_kazu_str_sub(app, f, 1, @as + 350, aw + KEY_DIR_11, 1, 8, KEY_DIR_5);
                            drawString_sub(app, draw_str_tbl[v], @as + 60, aw + KEY_DIR_11, 8);
                            // In item mode, a nonzero shop_price_list[h] adds pattern 240 over the
                            // top-left corner of the cell.
                            if (draw_type == 0 && app.shop_price_list[h] != 0)
                            {
                                draw_ptn_sub2(app, 240, @as - 14, aw - 4, 80, 80, 0, 100, 100, 0, 0, 0, 0, 0, 0);
                            }
                        }
                        else if (japan)
                            drawString_sub(app, "装備を外す", @as + 60, aw + KEY_DIR_11, 8);
                        else
                            drawString_sub(app, "Unequip", @as + 60, aw + KEY_DIR_11, 8);
                    }
                    else if (draw_type == 2 || draw_type == 1 || draw_type == 3)
                    {
                        // Skills pick icon 173 or 172 from three skill_data_tbl fields. The name
                        // is indexed by skill id v, whereas shop names further down use the list
                        // position h.
                        if (skill_data_tbl[v][2] == 0 || skill_data_tbl[v][8] == 118 || skill_data_tbl[v][KEY_DIR_0] == -8)
                            draw_ptn_sub2(app, 173, @as + 10, aw + 10, 100, 100, 0, 100, f, 0, 0, 0, 0, 0, 0);
                        else
                            draw_ptn_sub2(app, 172, @as + 10, aw + 10, 100, 100, 0, 100, f, 0, 0, 0, 0, 0, 0);
                        drawString_sub(app, draw_str_tbl[v], @as + 60, aw + KEY_DIR_11, 8);
                    }
                    else if (draw_type == 6)
                    {
                        y = get_item_icon(v);
                        if (y >= 0)
                        {
                            draw_ptn_sub2(app, y, @as + 10, aw + 10, 100, 100, 0, 100, f, 0, 0, 0, 0, 0, 0);
                        }
                        drawString_sub(app, draw_str_tbl[h], @as + 60, aw + 7, 8);
                        // Entries with bit 1 or 2 in item_dat_tbl[v][0] show two counts separated
                        // by a slash, plus a stat: bit 1 reads ATK from wep_str_tbl, otherwise DEF
                        // from amr_def_tbl. Each stat table is indexed by v minus its own base.
                        if ((item_dat_tbl[v][0] & 3) != 0)
                        {
                            draw_kazu_str_sub(app, get_have_item_num(app, v, 0), 1, @as + 367, aw + KEY_DIR_25, 1, 8, KEY_DIR_5);
                            if (japan)
                                drawString_sub(app, "／", @as + 367 + 1 - KEY_DIR_26, aw + KEY_DIR_25, 8);
                            else
                                drawString_sub(app, "/", @as + 367 + 1 - KEY_DIR_26, aw + KEY_DIR_25, 8);
                            draw_kazu_str_sub(app, get_have_item_num(app, v, 1), 1, @as + 367 - 57, aw + KEY_DIR_25, 1, 8, KEY_DIR_5);
                            if ((item_dat_tbl[v][0] & 1) != 0)
                            {
                                if (japan)
                                    drawString_sub(app, "攻撃力", @as + 60, aw + KEY_DIR_25, 8);
                                else
                                    drawString_sub(app, "ATK", @as + 60, aw + KEY_DIR_25, 8);
                                draw_kazu_str_sub(app, wep_str_tbl[v - KEY_DIR_ANA_ALL], 1, @as + 180, aw + KEY_DIR_25, 1, 8, KEY_DIR_5);
                            }
                            else
                            {
                                if (japan)
                                    drawString_sub(app, "防御力", @as + 60, aw + KEY_DIR_25, 8);
                                else
                                    drawString_sub(app, "DEF", @as + 60, aw + KEY_DIR_25, 8);
                                draw_kazu_str_sub(app, amr_def_tbl[v - 130], 1, @as + 180, aw + KEY_DIR_25, 1, 8, KEY_DIR_5);
                            }
                        }
                        else
                        {
                            draw_kazu_str_sub(app, get_have_item_num(app, v, 0), 1, @as + 367, aw + KEY_DIR_25, 1, 8, KEY_DIR_5);
                            // Other goods show the second count only for bits 260. In mode 8, an
                            // entry sold in sets larger than 1 shows its set size instead.
                            if ((item_dat_tbl[v][0] & 260) != 0)
                            {
                                if (japan)
                                    drawString_sub(app, "／", @as + 367 - KEY_DIR_26, aw + KEY_DIR_25, 8);
                                else
                                    drawString_sub(app, "/", @as + 367 - KEY_DIR_26, aw + KEY_DIR_25, 8);
                                draw_kazu_str_sub(app, get_have_item_num(app, v, 1), 1, @as + 367 - 57, aw + KEY_DIR_25, 1, 8, KEY_DIR_5);
                            }
                            else if (app.shop_mode == 8 && kakin_item_para[h, 3] > 1)
                            {
                                if (japan)
                                    drawString_sub(app, kakin_item_para[h, 3] + "個セット", @as + 84, aw + KEY_DIR_25, 8);
                                else
                                    drawString_sub(app, kakin_item_para[h, 3] + "Number set:", @as + 84, aw + KEY_DIR_25, 8);
                            }
                        }
                        if (japan)
                            drawString_sub(app, "所持数", @as + 220, aw + KEY_DIR_25, 8);
                        else
                            drawString_sub(app, "Stock", @as + 220 + KEY_DIR_8, aw + KEY_DIR_25, 8);

                        // A negative price, which the dimming check above also treats as
                        // unbuyable, is drawn as a minus marker instead of a number.
                        if (app.shop_price_list[h] >= 0)
                        {
                            draw_kazu_str_sub(app, app.shop_price_list[h], 1, @as + 367, aw + 7, 1, 8, KEY_DIR_5);
                        }
                        else
                        {
                            minus_draw_str(app, @as + 367, aw + 7, 5, 1, 8, KEY_DIR_5);
                        }
                        // The currency icon beside the price is chosen from shop_mode: 112 for
                        // mode 8, 113 for mode 4 and 111 for any other mode.
                        if (app.shop_mode == 8)
                        {
                            p = 112;
                        }
                        else if (app.shop_mode == 4)
                        {
                            p = 113;
                        }
                        else
                        {
                            p = 111;
                        }
                        draw_ptn_sub2(app, p, @as + 388, aw + 6, 100, 100, 0, 100, f, 0, 0, 0, 0, 0, 0);
                    }
                    // Each filled cell gets key id sys_key_st + e at its unshifted position, so
                    // ids run per cell of the page, not per list index.
                    if (sys_key_st >= 0 && i == 0)
                    {
                        sys_key_req(sys_key_st + e, c, d, wh, ht, 1, 2);
                    }
                }
                h++;

            }
        }
        // Closes the zoom request opened for sliding and turns clipping back on. Without this,
        // later draws would stay inside the transform.
        if (app.menu_pos_add_x != 0)
        {
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer]);
            clip_enable_flg = true;
        }
    }
    /// <summary>
    /// Returns a 1-based strength rank for a skill: one more than the count of thresholds lower
    /// than its power. Types 1 and 3 use skl_iryoku_tbl unless one of the two exception fields
    /// matches; everything else uses mag_iryoku_tbl. Both tables are walked up to
    /// skl_iryoku_tbl.Length. Example: thresholds {10, 20, 30} and power 15 stop at i = 1, so the
    /// rank is 2. A power above every threshold gives Length + 1.
    /// </summary>
    private int skl_star_num_get(GameLib app, int skl_no, int pow_mode)
    {
        int ret = 0;
        int i; int j;
        int mode = 2;
        int skl_pw;
        if (skill_data_tbl[skl_no][2] == 1 || skill_data_tbl[skl_no][2] == 3)
        {
            mode = 9;
            if (skill_data_tbl[skl_no][8] == 118 || skill_data_tbl[skl_no][KEY_DIR_0] == -8) mode = 2;
        }
        skl_pw = skl_pw_data_get(app, skl_no, app.btl_act_que_tbl[0], pow_mode);
        for (i = 0, j = skl_iryoku_tbl.Length; i < j; i++)
        {
            if (mode == 9)
            {
                if (skl_iryoku_tbl[i] >= skl_pw) break;
            }
            else
            {
                if (mag_iryoku_tbl[i] >= skl_pw) break;
            }
        }
        ret = i + 1;
        return ret;
    }
    /// <summary>
    /// Draws max page markers centered on x with spacing ofx, using offsets -(max - 1) * (ofx / 2)
    /// + i * ofx. For max = 3 and ofx = 20, the offsets are -20, 0 and 20. While add is nonzero, no
    /// marker takes the selected style 0. Instead, an extra window slides from sel by ofx * add /
    /// dist, scaled through 0xffff to keep integer precision: ofx 20, dist 10, add 5 gives a shift
    /// of 10.
    /// </summary>
    private void page_window_draw(GameLib app, int x, int y, int width, int ofx, int max, int sel, int add, int dist)
    {
        int i; int p;
        if (add != 0) window_draw(app, x - width / 2 - (max - 1) * (ofx / 2) + sel * ofx - ofx * 0xffff / dist * add / 0xffff, y, width, KEY_DIR_15, 128, 11, 100);
        for (i = 0; i < max; i++)
        {
            p = 11;
            if (i == sel && add == 0) p = 0;

            window_draw(app, x - width / 2 - (max - 1) * (ofx / 2) + i * ofx, y, width, KEY_DIR_15, KEY_DIR_20, p, 100);
        }
    }
    /// <summary>
    /// Same as set_3d_camera_sub with no extra target offset.
    /// </summary>
    private void set_3d_camera(GameLib app, int type, int mode, int time, int wait)
    {
        set_3d_camera_sub(app, type, mode, time, wait, Vector3.zero);
    }
    /// <summary>
    /// Does nothing when type matches btl_gcam_type, so repeated calls with the same preset do not
    /// restart the move. Mode 0 places the camera immediately. Mode 2 queues a move relative to the
    /// acting character's x and z, with an absolute y. Other modes queue a move to the preset
    /// itself. Moves are queued under id KEY_DIR_10, which btl_chr_trans_req_chk treats as the
    /// camera.
    /// </summary>
    private void set_3d_camera_sub(GameLib app, int type, int mode, int time, int wait, Vector3 ofs_tvec)
    {
        if (app.btl_gcam_type != type)
        {
            int i;
            // ofx, ofy and ofz stay 0 unless the type 2 branch below sets them, so in mode 0 they
            // add nothing.
            int sta = 0; int end = 0; float ofx = 0.0f; float ofy = 0.0f; float ofz = 0.0f;

            if (mode == 0)
            {
                _cam = new Vector3(btl_cam_dat[type, 0] + ofx, btl_cam_dat[type, 1] + ofy, btl_cam_dat[type, 2] + ofz);
                _rot = Quaternion.Euler(btl_cam_dat[type, 3], btl_cam_dat[type, 4], btl_cam_dat[type, 5]);
                field_of_view = btl_cam_dat[type, 6];
                mov_rol_req_reset(app);
            }
            else if (mode == 2)
            {
                btl_chr_trans_req_set(app, KEY_DIR_10, new Vector3(app.btl_chr_pos_dat[(int)app.btl_act_que_tbl[0], 0] + btl_cam_dat[type, 0] + ofs_tvec.x, btl_cam_dat[type, 1] + ofs_tvec.y, app.btl_chr_pos_dat[(int)app.btl_act_que_tbl[0], 2] + btl_cam_dat[type, 2] + ofs_tvec.z), btl_cam_dat[type, 6], time, wait);
                btl_chr_rotate_req_set(app, KEY_DIR_10, new Vector3(btl_cam_dat[type, 3], btl_cam_dat[type, 4], btl_cam_dat[type, 5]), time, wait);
            }
            else
            {
                // sta and end become the first and last column (0 to 2) holding a living enemy in
                // area 4 + i or 7 + i, minus 1, so each ranges from -1 to 1. Enemies only in
                // column 2 give a sum of 2, which moves the camera by +1.2, -0.2 and -0.2. Enemies
                // in columns 0 and 2 give a sum of 0 and no shift, as does having no enemies at
                // all.
                if (type == 2 && app.forward_cnt != 3 && app.back_cnt != 3)
                {
                    // When this bit is set on btl_chr_flg2[btl_ply_max], the column scan is
                    // skipped and a fixed offset is used instead.
                    if ((app.btl_chr_flg2[(int)app.btl_ply_max] & 0x04000000) == 0)
                    {
                        for (i = 0; i < 3; i++)
                        {
                            if ((area_chr_chk(app, 4 + i, 1) != 0 && app.btl_chr_hp[area_emy_idx_get(app, 4 + i)] > 0) ||
                                (area_chr_chk(app, 7 + i, 1) != 0 && app.btl_chr_hp[area_emy_idx_get(app, 7 + i)] > 0))
                            {
                                sta = i - 1; break;
                            }
                        }
                        for (i = 2; i >= 0; i--)
                        {
                            if ((area_chr_chk(app, 4 + i, 1) != 0 && app.btl_chr_hp[area_emy_idx_get(app, 4 + i)] > 0) ||
                                (area_chr_chk(app, 7 + i, 1) != 0 && app.btl_chr_hp[area_emy_idx_get(app, 7 + i)] > 0))
                            {
                                end = i - 1; break;
                            }
                        }
                        if (app.back_cnt == 0) { ofx = 0.03f; ofy = 1f - 0.4f; ofz = 2.3f; }
                    }
                    else
                    {
                        ofx = -0.4f; ofz = 1.0f;
                    }
                }
                if (sta + end != 0)
                    btl_chr_trans_req_set(app, KEY_DIR_10, new Vector3(btl_cam_dat[type, 0] + 0.6f * (sta + end) + ofx, btl_cam_dat[type, 1] + -0.1f * (sta + end) + ofy, btl_cam_dat[type, 2] + -0.1f * (sta + end) + ofz), btl_cam_dat[type, 6], time, wait);
                else
                    btl_chr_trans_req_set(app, KEY_DIR_10, new Vector3(btl_cam_dat[type, 0] + ofx, btl_cam_dat[type, 1] + ofy, btl_cam_dat[type, 2] + ofz), btl_cam_dat[type, 6], time, wait);
                btl_chr_rotate_req_set(app, KEY_DIR_10, new Vector3(btl_cam_dat[type, 3], btl_cam_dat[type, 4], btl_cam_dat[type, 5]), time, wait);
            }
            // The type is recorded even when mode 0 applied it instantly, so later calls compare
            // against it.
            app.btl_gcam_type = type;
        }
    }
    /// <summary>
    /// Maps an area number to a slot in the 6-entry table: 10 becomes 4, values above 10 drop by 6,
    /// then 4 is subtracted. Area 11 becomes 5, then slot 1. Sizes 2, 4 and 6 fill slots area % 3
    /// and area % 3 + 3. Size 3 fills area and area + 2. Any other size fills one slot.
    /// </summary>
    private void area_emy_idx_set(GameLib app, int area, int idx, int size)
    {
        if (area == 10) area = 4;
        else if (area >= 10) area -= 6;
        area -= 4;

        if (size == 4 || size == 2 || size == 6)
        {
            app.area_emy_idx_tbl[area % 3 + 0] = (sbyte)idx;
            app.area_emy_idx_tbl[area % 3 + 3] = (sbyte)idx;
        }
        else if (size == 3)
        {
            app.area_emy_idx_tbl[area + 0] = (sbyte)idx;
            app.area_emy_idx_tbl[area + 2] = (sbyte)idx;
        }
        else
        {
            app.area_emy_idx_tbl[area] = (sbyte)idx;
        }
    }
    /// <summary>
    /// Returns 1 if a placement candidate is found with every area it needs empty, otherwise 0.
    /// Candidates with i % 3 == 1 are skipped, so size 1 checks only areas 4 and 6. Sizes 4 and 6
    /// check only i = 0 when wlong_emy_num differs from cnt.
    /// </summary>
    private int area_free_chk(GameLib app, int size, int cnt)
    {
        int ret = 0;
        int i;
        int max = 6;
        if (size == 4 || size == 6 || size == 2 || size == 1)max = 3;
        if (size == 4 || size == 6)
        {
            if (app.wlong_emy_num != cnt)max = 1;
        }
            for ( i = 0; i < max; i++)
            {
                if (i % 3 != 1)
                {
                    if (size == 4 || size == 6 || size == 2)
                    {
                        if (area_chr_chk(app, 4 + i + 0, 1) == 0 && area_chr_chk(app, 4 + i + 3, 1) == 0) break;
                    }
                    else if (size == 3)
                    {
                        if (area_chr_chk(app, 4 + i + 0, 1) == 0 && area_chr_chk(app, 4 + i + 2, 1) == 0) break;
                    }
                    else
                    {
                        if (area_chr_chk(app, 4 + i, 1) == 0) break;
                    }
                }
            }
            if (i != max)ret = 1;


        return ret;
    }
    /// <summary>
    /// Clears every slot holding idx. Passing -1 clears the whole table.
    /// </summary>
    private void area_data_del(GameLib app, int idx)
    {
        for (int i = 0; i < 6; i++)
        {
            if (app.area_emy_idx_tbl[i] == idx || idx == -1) app.area_emy_idx_tbl[i] = -1;
        }
    }
    /// <summary>
    /// Row layout: 0 target index, 1 to 3 RGB in 0 to 255, 4 duration in calls, 5 wait, 6 elapsed.
    /// </summary>
    private void btl_chr_color_req_set(GameLib app, int idx, int r, int g, int b, int time, int wait)
    {
        for (int i = 0; i < KEY_DIR_18; i++)
        {
            if (app.btl_chr_color_req[i, 0] == -1)
            {
                app.btl_chr_color_req[i, 0] = (short)idx; app.btl_chr_color_req[i, 1] = (short)r; app.btl_chr_color_req[i, 2] = (short)g; app.btl_chr_color_req[i, 3] = (short)b; app.btl_chr_color_req[i, 4] = (short)time; app.btl_chr_color_req[i, 5] = (short)wait; app.btl_chr_color_req[i, 6] = 0;
                break;
            }
        }
    }
    /// <summary>
    /// The start color is read from btl_chr_col on every call, but btl_chr_col is written only when
    /// the fade finishes, so the lerp runs from a fixed start. With a duration of 10 and 5 steps
    /// elapsed, the blend is 0.5. Alpha is kept at the current btl_chr_alpha, not faded.
    /// </summary>
    private void btl_chr_color_req_chk(GameLib app)
    {
        for (int i = 0; i < KEY_DIR_18; i++)
        {
            if (app.btl_chr_color_req[i, 0] != -1)
            {

                if (app.btl_chr_color_req[i, 5] == 0)
                {
                    int idx = app.btl_chr_color_req[i, 0];

                    var tmp = (1 * 1.0f) / app.btl_chr_color_req[i, 4] * app.btl_chr_color_req[i, 6];
                    Color pcolor = new Color(app.btl_chr_col[idx, 0], app.btl_chr_col[idx, 1], app.btl_chr_col[idx, 2], app.btl_chr_alpha[idx] / 100.0f);
                    Color ncolor = new Color(app.btl_chr_color_req[i, 1] / 255.0f, app.btl_chr_color_req[i, 2] / 255.0f,
                                                    app.btl_chr_color_req[i, 3] / 255.0f, app.btl_chr_alpha[idx] / 100.0f);
                    var mcolor = Color.Lerp(pcolor, ncolor, tmp);

                    // On completion the target color is stored only for indices below btl_chr_max,
                    // and the row is reset to -1 so set can reuse it. The color from this final
                    // call is still applied below.
                    if (app.btl_chr_color_req[i, 6] >= app.btl_chr_color_req[i, 4])
                    {
                        if (idx < app.btl_chr_max)
                        {
                            app.btl_chr_col[idx, 0] = ncolor.r; app.btl_chr_col[idx, 1] = ncolor.g; app.btl_chr_col[idx, 2] = ncolor.b;
                        }

                        app.btl_chr_color_req[i, 0] = -1; app.btl_chr_color_req[i, 1] = -1; app.btl_chr_color_req[i, 2] = -1; app.btl_chr_color_req[i, 3] = -1; app.btl_chr_color_req[i, 4] = -1; app.btl_chr_color_req[i, 5] = -1; app.btl_chr_color_req[i, 6] = 0;

                    }
                    else
                    {
                        app.btl_chr_color_req[i, 6]++;
                    }
                    if (idx >= app.btl_ply_max && ((app.monster_dat_tbl[idx - app.btl_ply_max][KEY_DIR_7] & SYS_KEY_BUTTON_ON) != 0) && app.btl_emy_no[idx - app.btl_ply_max] >= 144 && !app.takara_op_end) g3d_col_set_chr_sub(app, app.btl_ply_max + 5, mcolor.r, mcolor.g, mcolor.b, app.btl_chr_alpha[idx] / 100.0f, 0, idx);
                    g3d_col_set_chr(app, idx, mcolor.r, mcolor.g, mcolor.b, app.btl_chr_alpha[idx] / 100.0f, 0);
                }
                else
                    app.btl_chr_color_req[i, 5]--;
            }
        }
    }
    /// <summary>
    /// Row layout: 0 target index, 1 target alpha in percent, 2 duration, 3 wait, 4 elapsed.
    /// </summary>
    private void btl_chr_alpha_req_set(GameLib app, int idx, int alpha, int time, int wait)
    {
        for (int i = 0; i < KEY_DIR_18; i++)
        {
            if (app.btl_chr_alpha_req[i, 0] == -1)
            {
                app.btl_chr_alpha_req[i, 0] = (short)idx; app.btl_chr_alpha_req[i, 1] = (short)alpha; app.btl_chr_alpha_req[i, 2] = (short)time; app.btl_chr_alpha_req[i, 3] = (short)wait; app.btl_chr_alpha_req[i, 4] = 0;
                break;
            }
        }
    }
    /// <summary>
    /// Integer interpolation from the stored alpha, or from 100 for indices at or past btl_chr_max.
    /// Example: 100 to 0 over 20 calls, after 5 calls tmp = -500 / 20 = -25, so alpha is 0.75. The
    /// final call snaps to the exact target and stores it.
    /// </summary>
    private void btl_chr_alpha_req_chk(GameLib app)
    {
        for (int i = 0; i < KEY_DIR_18; i++)
        {
            if (app.btl_chr_alpha_req[i, 0] != -1)
            {

                if (app.btl_chr_alpha_req[i, 3] == 0)
                {
                    int idx = app.btl_chr_alpha_req[i, 0];
                    int tmp; float mf_col;
                    if (idx < app.btl_chr_max)
                    {
                        tmp = ((app.btl_chr_alpha_req[i, 1] - app.btl_chr_alpha[idx]) * app.btl_chr_alpha_req[i, 4] / app.btl_chr_alpha_req[i, 2]);
                        mf_col = ((app.btl_chr_alpha[idx] + tmp) / 100.0f);
                    }
                    else
                    {
                        tmp = ((app.btl_chr_alpha_req[i, 1] - 100) * app.btl_chr_alpha_req[i, 4] / app.btl_chr_alpha_req[i, 2]);
                        mf_col = ((100 + tmp) / 100.0f);
                    }


                    if (app.btl_chr_alpha_req[i, 4] >= app.btl_chr_alpha_req[i, 2])
                    {
                        mf_col = app.btl_chr_alpha_req[i, 1] / 100.0f;
                        if (idx < app.btl_chr_max) app.btl_chr_alpha[idx] = app.btl_chr_alpha_req[i, 1];
                        app.btl_chr_alpha_req[i, 0] = -1; app.btl_chr_alpha_req[i, 1] = -1; app.btl_chr_alpha_req[i, 2] = -1; app.btl_chr_alpha_req[i, 3] = -1; app.btl_chr_alpha_req[i, 4] = 0;
                    }
                    else
                    {
                        app.btl_chr_alpha_req[i, 4]++;
                    }
                    if (idx >= app.btl_ply_max && ((app.monster_dat_tbl[idx - app.btl_ply_max][KEY_DIR_7] & SYS_KEY_BUTTON_ON) != 0) && app.btl_emy_no[idx - app.btl_ply_max] >= 144 && !app.takara_op_end) g3d_col_set_chr_sub(app, app.btl_ply_max + 5, app.btl_chr_col[idx, 0], app.btl_chr_col[idx, 1], app.btl_chr_col[idx, 2], mf_col, 0, idx);
                    g3d_col_set_chr(app, idx, app.btl_chr_col[idx, 0], app.btl_chr_col[idx, 1], app.btl_chr_col[idx, 2], mf_col, 0);
                }
                else
                    app.btl_chr_alpha_req[i, 3]--;
            }
        }
    }
    /// <summary>
    /// Row layout: 0 target index, 1 duration, 2 wait, 3 elapsed, 4 target field of view times 100,
    /// 5 per-call field of view step, which is filled in on the first active call. The start
    /// position in reqf[i, 1] is also captured then, not here.
    /// </summary>
    private void btl_chr_trans_req_set(GameLib app, int idx, Vector3 vec, float fov, int time, int wait)
    {
        for (int i = 0; i < KEY_DIR_18; i++)
        {
            if (app.btl_chr_trans_req[i, 0] == -1)
            {
                app.btl_chr_trans_req[i, 0] = (short)idx; app.btl_chr_trans_req[i, 1] = (short)time; app.btl_chr_trans_req[i, 2] = (short)wait; app.btl_chr_trans_req[i, 4] = (short)(fov * 100); app.btl_chr_trans_req[i, 3] = 0;
                app.btl_chr_trans_reqf[i, 0] = vec; app.btl_chr_trans_reqf[i, 1].x = 0; app.btl_chr_trans_reqf[i, 1].y = 0; app.btl_chr_trans_reqf[i, 1].z = 0;
                app.chr_move_flg = true;
                break;
            }
        }
    }
    /// <summary>
    /// chr_move_flg is set while any row is queued, but this method never clears it.
    /// </summary>
    private void btl_chr_trans_req_chk(GameLib app)
    {
        int i, j; int tmp;
        int idx = 0;
        float t;
        float rate;
        Vector3 all_tvec = new Vector3(0, 0, 0);
        for (i = 0; i < KEY_DIR_18; i++)
        {
            if (app.btl_chr_trans_req[i, 0] != -1)
            {
                app.chr_move_flg = true;
                if (app.btl_chr_trans_req[i, 2] == 0)
                {
                    tmp = app.btl_chr_trans_req[i, 0];
                    if (tmp == KEY_DIR_10)
                    {
                        // For the camera, the first active call takes kp_cam as the start and
                        // splits the field of view change into a per-call step stored in
                        // hundredths and truncated to short. The last call sets the exact value,
                        // which absorbs any rounding.
                        if (app.btl_chr_trans_req[i, 3] == 0)
                        {
                            app.btl_chr_trans_reqf[i, 1] = app.kp_cam;
                            app.btl_chr_trans_req[i, 5] = (short)((app.btl_chr_trans_req[i, 4] - field_of_view * 100) / app.btl_chr_trans_req[i, 1]);
                        }
                    }
                    else
                    {
                        // Players map to an object slot through scr_hensu[269 + tmp]; enemies map
                        // to slot 8 plus their enemy index.
                        if (tmp < app.btl_ply_max)
                        {
                            idx = app.scr_hensu[269 + tmp];
                        }
                        else
                        {
                            idx = 8 + tmp - app.btl_ply_max;
                        }
                        if (app.btl_chr_trans_req[i, 3] == 0 && GSYS.cobj_data_obj[idx] != null)
                            app.btl_chr_trans_reqf[i, 1] = GSYS.cobj_data_obj[idx].transform.position;
                    }

                    // Easing: each elapsed step adds 1.5t - t*j/time, so moves start fast and slow
                    // down. With a duration of 4 the rates run 0.375, 0.6875, 0.9375, and at 4 the
                    // row completes and snaps to the target. Vector3.Lerp clamps the rate to [0,
                    // 1].
                    t = 1.0f / app.btl_chr_trans_req[i, 1];
                    rate = 0.0f;
                    for (j = 0; j < app.btl_chr_trans_req[i, 3]; j++)
                    {
                        rate += t * 1.5f - t * j / app.btl_chr_trans_req[i, 1];
                    }

                    all_tvec = Vector3.Lerp(app.btl_chr_trans_reqf[i, 1], app.btl_chr_trans_reqf[i, 0], rate);
                    if (tmp == KEY_DIR_10 && app.btl_chr_trans_req[i, 5] != 0)
                    {
                        t = app.btl_chr_trans_req[i, 5] / 100.0f;
                        field_of_view += t;
                    }
                    if (app.btl_chr_trans_req[i, 3] >= app.btl_chr_trans_req[i, 1])
                    {
                        all_tvec = app.btl_chr_trans_reqf[i, 0];
                        if (tmp == KEY_DIR_10)
                        {
                            field_of_view = app.btl_chr_trans_req[i, 4] / 100.0f;
                        }

                        // Columns 4 and 5 are not reset, and the next set on this row overwrites
                        // column 4.
                        app.btl_chr_trans_req[i, 0] = -1; app.btl_chr_trans_req[i, 1] = -1; app.btl_chr_trans_req[i, 2] = -1; app.btl_chr_trans_req[i, 3] = -1;
                        app.btl_chr_trans_reqf[i, 0].x = 0; app.btl_chr_trans_reqf[i, 0].y = 0; app.btl_chr_trans_reqf[i, 0].z = 0;
                        app.btl_chr_trans_reqf[i, 1].x = 0; app.btl_chr_trans_reqf[i, 1].y = 0; app.btl_chr_trans_reqf[i, 1].z = 0;
                    }
                    else
                    {
                        app.btl_chr_trans_req[i, 3]++;
                    }
                    // The camera move writes only _cam; any other index moves its object, if one
                    // exists.
                    if (tmp == KEY_DIR_10)
                    {
                        _cam = all_tvec;
                    }
                    else if (GSYS.cobj_data_obj[idx] != null)
                    {
                        GSYS.cobj_data_obj[idx].transform.position = all_tvec;
                    }
                }
                else
                {
                    app.btl_chr_trans_req[i, 2]--;
                }
            }
        }
    }
    /// <summary>
    /// Row layout: 0 target index, 1 duration, 2 wait, 3 elapsed. The target rotation goes in
    /// reqf[i, 0], and reqf[i, 1] starts as identity.
    /// </summary>
    private void btl_chr_rotate_req_set(GameLib app, int idx, Vector3 vec, int time, int wait)
    {
        for (int i = 0; i < KEY_DIR_18; i++)
        {
            if (app.btl_chr_rotate_req[i, 0] == -1)
            {
                app.btl_chr_rotate_req[i, 0] = (short)idx; app.btl_chr_rotate_req[i, 1] = (short)time; app.btl_chr_rotate_req[i, 2] = (short)wait; app.btl_chr_rotate_req[i, 3] = 0;
                app.btl_chr_rotate_reqf[i, 0] = Quaternion.Euler(vec);
                app.btl_chr_rotate_reqf[i, 1] = Quaternion.identity;
                app.chr_move_flg = true;
                break;
            }
        }
    }
}
