public partial class gameSystem {

    /// <summary>
    /// Reads the raw map byte one step from a pixel position. The position becomes cell units by
    /// integer division by map_cel_size and moves chrDis/map_cel_size cells along muki through
    /// muki_pos_get. The reached cell's top-left pixel is left in app.hitX/hitY for callers. A cell
    /// outside map_size_x by map_size_y gives 255; otherwise the byte is masked with 0xFF, so the
    /// result is in 0..255.
    /// </summary>
    private int hit_chk2(GameLib app, short x, short y, sbyte muki, short chrDis) {
        x = muki_pos_get(app, 0, (short)(x / app.map_cel_size), muki, chrDis / app.map_cel_size);
        y = muki_pos_get(app, 1, (short)(y / app.map_cel_size), muki, chrDis / app.map_cel_size);
        // hitX/hitY are written before the range check, so they hold the stepped cell even when
        // 255 is returned.
        app.hitX = (short)(x * app.map_cel_size);
        app.hitY = (short)(y * app.map_cel_size);
        if (x < 0 || x >= app.map_size_x || y < 0 || y >= app.map_size_y) {
            return 255;
        }
        return app.map_data[x][y] & 0xFF;
    }

    /// <summary>
    /// Does the same stepping as hit_chk2 on a fixed 60-pixel grid bounded by twice map_size_x and
    /// map_size_y, and answers from the route attribute instead of map_data. Example: x=130, muki
    /// 2, chrDis 60 gives cell 2, steps back to 1 and sets hitX to 60. Out-of-range cells return
    /// SYS_KEY_BUTTON_ON.
    /// </summary>
    private int hit_chk(GameLib app, short x, short y, sbyte muki, short chrDis) {
        x = muki_pos_get(app, 0, (short)(x / 60), muki, chrDis / 60);
        y = muki_pos_get(app, 1, (short)(y / 60), muki, chrDis / 60);
        app.hitX = (short)(x * 60);
        app.hitY = (short)(y * 60);
        if (x < 0 || x >= app.map_size_x * 2 || y < 0 || y >= app.map_size_y * 2) {
            return SYS_KEY_BUTTON_ON;
        }
        // get_atr_data divides by 60 again, so passing the cell times 60 hands it back exactly the
        // cell just computed.
        return get_atr_data(app, x * 60, y * 60);
    }

    private short get_atr_data(GameLib app, int x, int y) {
        // A cell the route code can't walk on sets every even (blocking) bit.
        return (short)(route_cel_ok(app, x / 60, y / 60) ? 0 : 85);
    }

    /// <summary>
    /// Returns 1 as soon as a sampled cell of an area starting at pixel (x, y) holds the byte ptn,
    /// else 0. Columns run over size_x*2 cells, every second one. Mode 0 samples every row of
    /// size_y*2 and any other mode every second row. Example: size_x 2, size_y 1 tests columns x
    /// and x+2 on rows y and y+1 in mode 0, but only row y otherwise. Indexes go unchecked, so the
    /// area must lie inside map_data.
    /// </summary>
    private int map_ptn_chk(GameLib app, int x, int y, int size_x, int size_y, int ptn, int mode) {
        x /= app.map_cel_size;
        y /= app.map_cel_size;
        if (mode == 0) {
            for (int a = 0; a < size_x * 2; a += 2) {
                for (int b = 0; b < size_y * 2; b++) {
                    if ((app.map_data[x + a][y + b] & 0xFF) == ptn) {
                        return 1;
                    }
                }
            }
        } else {
            for (int a = 0; a < size_x * 2; a += 2) {
                for (int b = 0; b < size_y * 2; b += 2) {
                    if ((app.map_data[x + a][y + b] & 0xFF) == ptn) {
                        return 1;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Finds a character to interact with and returns its index or -1. Modes 0 and 3 look at the
    /// given spot itself; other modes first step one 60-pixel cell along muki. hit_chk gets muki 0
    /// and distance 0, so it reads that spot unmoved. Modes 0, 3 and 5 always search; other modes
    /// search only when the attribute has a bit of 170, the odd bits that complement get_atr_data's
    /// 85 pattern.
    /// </summary>
    private int talk_chk(GameLib app, short x, short y, sbyte muki, int mode) {
        if (mode != 0 && mode != 3) {
            x = muki_pos_get(app, 0, x, muki, 60);
            y = muki_pos_get(app, 1, y, muki, 60);
        }
        int a = hit_chk(app, x, y, 0, 0);
        if (mode == 0 || mode == 3 || mode == 5 || (a & 170) != 0) {
            int b = chr_idx_search(app, app.plyIdx, x, y, mode);
            if (b != -1) {
                // The type filter splits the modes: 0 and 3 accept only types 2, 11, 9 and
                // KEY_DIR_0, while every other mode accepts only characters outside that set.
                if ((mode != 0 && mode != 3 && app.gchr_char_type[b] != 2 && app.gchr_char_type[b] != 11 && app.gchr_char_type[b] != 9 && app.gchr_char_type[b] != KEY_DIR_0) ||
                    ((mode == 0 || mode == 3) && (app.gchr_char_type[b] == 2 || app.gchr_char_type[b] == 11 || app.gchr_char_type[b] == 9 || app.gchr_char_type[b] == KEY_DIR_0))) {
                    return b;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// True when the warp's corner lies in a window around (x, y): more than 24 pixels before it
    /// and less than KEY_DIR_12 after it on both axes, with exclusive bounds. Example: a difference
    /// of -24 fails and -23 passes.
    /// </summary>
    private bool worp_hani_chk(GameLib app, int x, int y, int i) {
        int a = app.worp_x[i] - x;
        int b = app.worp_y[i] - y;
        if (a > -24 && a < KEY_DIR_12 && b > -24 && b < KEY_DIR_12) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only the player and type 1 characters may use warps, and the player only while
    /// scr_flg[KEY_DIR_25] is 0. A rejection writes KEY_DIR_5 over the warp slot's flags and
    /// returns -1. A type 1 character gets the warp table index itself. Any other character gets
    /// worp_chr_idx, a character slot, with the table index left in worp_hit_idx for
    /// worp_hit_para_set.
    /// </summary>
    private int worp_hit_chk(GameLib app, int num, short x, short y, int mode) {
        if ((num != app.plyIdx && app.gchr_char_type[num] != 1) || (num == app.plyIdx && app.scr_flg[KEY_DIR_25] != 0)) {
            app.gchr_flg[app.worp_chr_idx] = KEY_DIR_5;
            return -1;
        }
        for (int a = 0; a < app.worp_chr_cnt; a++) {
            if (app.worp_flg[a] != 0) {
                // A hit needs num's box, placed at (x, y), to lie wholly inside the warp's box;
                // mode 1 also accepts worp_hani_chk's looser window. Entries are tried in table
                // order, and the first active match wins.
                if ((x >= app.worp_x[a] && x + app.gchr_atr_size_x[num] <= app.worp_x[a] + app.worp_atr_size_x[a] && y >= app.worp_y[a] && y + app.gchr_atr_size_y[num] <= app.worp_y[a] + app.worp_atr_size_y[a]) || (mode == 1 && worp_hani_chk(app, x, y, a))) {
                    if (app.gchr_char_type[num] == 1) {
                        return a;
                    }
                    app.worp_hit_idx = a;
                    return app.worp_chr_idx;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Turns the warp entry chosen by worp_hit_chk into the live warp character. Slot worp_chr_idx
    /// gets the entry's position in its creation, old, target and current coordinates, so all four
    /// agree. It also gets the entry's facing and box size, and its flags are reset to 1.
    /// worp_hit_idx must already be set.
    /// </summary>
    private void worp_hit_para_set(GameLib app) {
        int a = app.worp_hit_idx;
        app.gchr_flg[app.worp_chr_idx] = 1;
        app.gchr_make_x[app.worp_chr_idx] = app.gchr_old_x[app.worp_chr_idx] = app.gchr_object_x[app.worp_chr_idx] = app.gchr_x[app.worp_chr_idx] = app.worp_x[a];
        app.gchr_make_y[app.worp_chr_idx] = app.gchr_old_y[app.worp_chr_idx] = app.gchr_object_y[app.worp_chr_idx] = app.gchr_y[app.worp_chr_idx] = app.worp_y[a];
        app.gchr_muki[app.worp_chr_idx] = app.worp_muki[a];
        app.gchr_atr_size_x[app.worp_chr_idx] = app.worp_atr_size_x[a];
        app.gchr_atr_size_y[app.worp_chr_idx] = app.worp_atr_size_y[a];
        app.worp_snd_flg = 1;
        app.makParCnt = app.worp_para_cnt[a];
        // makParCnt comes from the entry, so makParDat must hold at least worp_para_cnt[a] values.
        for (int b = 0; b < app.makParCnt; b++) {
            app.makParDat[b] = app.worp_para[a][b];
        }
        // Map names are stored one-based, with 0 meaning none. Example: a name of 4 writes 3 to
        // slot 260 and, since 3 lies in 1..9, also to slot 1114. A name of 1 writes 0 to slot 260
        // and leaves 1114 alone.
        if (app.worp_map_name[a] > 0) {
            app.scr_hensu[260] = (short)(app.worp_map_name[a] - 1);
            if (app.scr_hensu[260] <= 9 && app.scr_hensu[260] != 0) {
                app.scr_hensu[1114] = app.scr_hensu[260];
            }
        }
        if (app.worp_bit_num[a] > 0) {
            app.scr_hensu[268] = app.worp_bit_num[a];
            // The bit numbered worp_bit_num in the field starting at scr_hensu[312] is set only
            // while it is still clear, so repeated passes leave it unchanged.
            if (sint_bit_get(app, app.scr_hensu, 312, 3, app.worp_bit_num[a]) == 0) {
                sint_bit_set(app, app.scr_hensu, 312, 3, app.worp_bit_num[a], 1);
            }
        }
    }

    /// <summary>
    /// Only indexes 1..179 get KEY_DIR_4 ORed into their flags; slot 0 and anything from 180 up are
    /// left alone.
    /// </summary>
    private void worp_chr_clr(GameLib app) {
        if (app.worp_chr_idx > 0 && app.worp_chr_idx < 180) {
            app.gchr_flg[app.worp_chr_idx] |= KEY_DIR_4;
        }
    }

    /// <summary>
    /// Returns the first character at or near (x, y) for character my, or -1. Modes 0 and 4 first
    /// ask worp_hit_chk without the loose window. If my is type 1 and stands on a warp,
    /// SYS_KEY_BUTTON_ON is returned instead of an index.
    /// </summary>
    private int chr_idx_search(GameLib app, int my, short x, short y, int mode) {
        int a, b, c, d;
        int e = -1;
        if (mode == 0 || mode == 4) {
            e = worp_hit_chk(app, my, x, y, 0);
            if (e >= 0 && app.gchr_char_type[my] == 1) {
                return SYS_KEY_BUTTON_ON;
            }
        }
        // Modes 0, 3 and 4 scan from the last character down to 0, so later entries win over
        // earlier ones at the same spot; other modes scan upward. c is the stop value, one past
        // the end of the walk.
        if (mode != 0 && mode != 3 && mode != 4) {
            a = 0;
            b = 1;
            c = app.eveChrCnt;
        } else {
            a = app.eveChrCnt - 1;
            b = -1;
            c = -1;
        }
        do {
            bool f = false;
            // Modes 1 and below, 3 and 4 match by containment: my's box at (x, y) must fit inside
            // a's box at its target position. Other modes, such as 2 and 5, match positions that,
            // offset by KEY_DIR_18 on both axes, lie less than 60 apart by sub_dis_get.
            if (mode <= 1 || mode == 3 || mode == 4) {
                // The warp slot found above is returned when the scan reaches it, before the self,
                // life and flag checks below. Its parameters load only outside mode 4 and when it
                // differs from the event the player already stands on, so standing on the same
                // warp again doesn't reload it.
                if (e >= 0 && a == e) {
                    if (mode != 4 && e != app.ply_atr_now_eve) {
                        worp_hit_para_set(app);
                    }
                    return e;
                }
                if (x >= app.gchr_object_x[a] && x + app.gchr_atr_size_x[my] <= app.gchr_object_x[a] + app.gchr_atr_size_x[a] && y >= app.gchr_object_y[a] && y + app.gchr_atr_size_y[my] <= app.gchr_object_y[a] + app.gchr_atr_size_y[a]) {
                    f = true;
                }
            } else {
                d = sub_dis_get(app, x + KEY_DIR_18, y + KEY_DIR_18, app.gchr_x[a] + KEY_DIR_18, app.gchr_y[a] + KEY_DIR_18);
                if (d < 60) {
                    f = true;
                }
            }
            // Besides the position test, a match must not be my itself, must pass gchr_chk_life
            // and must have flag KEY_DIR_20 clear.
            if (a != my && gchr_chk_life(app, a) && (app.gchr_flg[a] & KEY_DIR_20) == 0 && f) {
                return a;
            }
            a += b;
        } while (a != c);
        return -1;
    }

    /// <summary>
    /// Moves pos by size along one axis: cod 0 is x and cod 1 is y, and only the low two bits of
    /// muki count. Direction 0 adds to x, 1 subtracts from y, 2 subtracts from x and 3 adds to y,
    /// so adding 2 to a direction reverses it. Example: muki 1, cod 1, pos 5, size 1 gives 4; the
    /// same call with cod 0 returns 5.
    /// </summary>
    private short muki_pos_get(GameLib app, int cod, short pos, sbyte muki, int size) {
        if ((muki & 1) == cod) {
            if (((muki + 1) & 2) == 0) {
                pos += (short)size;
            } else {
                pos -= (short)size;
            }
        }
        return pos;
    }

    /// <summary>
    /// Runs one field frame. The script runs first. When characters exist, the frame then goes to
    /// at most one of: a waiting effect, the menu, a drawn effect, a shop, or player input. It ends
    /// with the character pass, where each live character thinks or follows script moves, has its
    /// hit box moved in the attribute layer and has its old position synced. The effect, menu and
    /// shop branches return before that pass.
    /// </summary>
    private void run_scr(GameLib app) {
        run_scr_work_clr(app);
        scr_go(app, 0);
        if (app.eveChrCnt == 0) {
            return;
        }
        // While an effect-wait phase is active nothing else runs; phase 2 advances to 3 before the
        // effect is driven.
        if (app.efe_wait_pha != 0) {
            if (app.efe_wait_pha == 2) {
                efe_wait_set(app, 3);
            }
            disp_efe_ctrl(app);
            app.map_rewrite_flg = 1;
            return;
        }
        // Conveyor and ice floors push characters only while no message is shown or waiting.
        if (app.scr_msg_idx == -1 && app.scr_msg_wait == 0) {
            jidou_yuka_mov_chk(app);
            ice_yuka_mov_chk(app);
        }
        // A queued NPC event starts only when slot 0 is zero, the walk-end state isn't 7 and the
        // player rests exactly on its target position. Writing 4 to slot 0 then keeps further
        // requests waiting while that slot stays nonzero.
        if (app.npc_eve_req != -1 && app.scr_hensu[0] == 0 && app.player_walk_end_flg != 7 && app.gchr_x[app.plyIdx] == app.gchr_object_x[app.plyIdx] && app.gchr_y[app.plyIdx] == app.gchr_object_y[app.plyIdx]) {
            app.scr_hensu[3] = 0;
            app.scr_hensu[10] = 200;
            app.scr_hensu[11] = (short)app.npc_eve_req;
            app.scr_hensu[0] = 4;
            app.scr_flg[KEY_DIR_24] = 1;
            app.npc_eve_req = -1;
        }
        fukidasi_ctrl(app, 100);
        // While the script is locked or a menu is open, route following, the zoom target and the
        // player's queued next position are reset.
        if (Scr_lock_chk(app) || app.mnuFlg != 0) {
            GSYS.route_ctrl_init(1);
            zoom_tx = zoom_ty = -1;
            ply_next_pos_init(app);
        }
        int a;
        if (!Scr_lock_chk(app)) {
            // A requested encounter setup runs only on maps with enemies, and the request is
            // dropped either way.
            if (app.encounter_init_flg != 0) {
                if (app.map_emy_flg != 0) {
                    encounter_init(app);
                }
                app.encounter_init_flg = 0;
            }
            // With the menu open, characters without KEY_DIR_SHARP keep their counters ticking but
            // don't think or move, and the character pass is skipped.
            if (app.mnuFlg != 0) {
                for (a = 0; a < app.eveChrCnt; a++) {
                    if (app.gchr_flg[a] != 0 && (app.gchr_flg[a] & KEY_DIR_SHARP) == 0) {
                        gchr_cnt_ctrl(app, a);
                    }
                }
                if (app.mnuFlg == KEY_DIR_20) {
                    app.map_rewrite_flg = 1;
                }
                menu_ctrl(app);
                return;
            }
            // A map effect runs only once messages finish and while bit 128 is clear. Bit 128 seen
            // after disp_efe_ctrl marks the end: the effect is cleared and, in map_effect_mode 1,
            // gamPha changes.
            if (app.scr_msg_wait == 0 && app.efe_draw_flg != 0 && (app.efe_draw_flg & 128) == 0) {
                disp_efe_ctrl(app);
                app.map_rewrite_flg = 1;
                app.cptDrw &= ~8;
                if ((app.efe_draw_flg & 128) != 0) {
                    if (app.map_effect_mode == 1) {
                        app.gamPha = KEY_DIR_20;
                    }
                    app.map_effect_mode = 0;
                    app.efe_draw_flg = 0;
                }
                return;
            }
            // A nonzero slot 301 goes to select_shop_item and replaces player input for the frame.
            if (app.scr_hensu[301] != 0) {
                if (app.shop_sel_flg < KEY_DIR_9) {
                    app.sftKeyChg = 3;
                }
                select_shop_item(app, app.scr_hensu[301]);
                return;
            }
            player_main(app);
            if (app.scr_msg_wait != 0) {
                ply_next_pos_init(app);
            }
        } else {
            ply_next_pos_init(app);
        }
        // player_main may open the menu this frame; the character pass then waits for the next
        // frame.
        if (app.mnuFlg != 0) {
            return;
        }
        int b;
        int c = 0;
        app.map_rewrite_flg = 1;
        int d;
        // The lock state is read once, so every character in this pass sees the same value.
        bool e = Scr_lock_chk(app);
        view_scrl_ctrl(app);
        // b records whether gchr_think handled the character. The player, when unlocked and not in
        // a scripted move, stays at 0 here because player_main moves it, so only script move codes
        // apply. Other characters think only when move_char_chk allows or no message is up;
        // otherwise b stays 1 and they stand still.
        for (d = 0, a = 0; a < app.eveChrCnt; a++) {
            if (app.gchr_flg[a] != 0) {
                b = 0;
                if (a != app.plyIdx || e || move_play_chk(app, a)) {
                    b = 1;
                    if (move_char_chk(app, a) || (app.scr_msg_idx == -1 && app.scr_msg_wait == 0)) {
                        b = gchr_think(app, a, 0);
                        if (a == app.plyIdx) {
                            app.map_rewrite_flg = 1;
                        }
                    }
                }
                if (b == 0 && chr_mov_code_get(app, a)) {
                    // A move target of -1 on either axis means the script gave a direction and
                    // distance instead of an absolute position.
                    if (app.chr_mov_x != -1 && app.chr_mov_y != -1) {
                        app.gchr_object_x[a] = app.chr_mov_x;
                        app.gchr_object_y[a] = app.chr_mov_y;
                        app.gchr_spd[a] = app.chr_mov_spd;
                    } else {
                        gchr_move(app, a, app.chr_mov_cod, app.chr_mov_dis, 2, app.chr_mov_spd, 1);
                    }
                }
                // The hit box is lifted from the last recorded position before gchr_cnt_ctrl and
                // placed again at the target afterwards, keeping the attribute layer in step with
                // movement. Types 2, 11 and KEY_DIR_0 never occupy it.
                if ((app.gchr_flg[a] & KEY_DIR_SHARP) == 0) {
                    if (app.gchr_char_type[a] != 2 && app.gchr_char_type[a] != 11 && app.gchr_char_type[a] != KEY_DIR_0) {
                        set_hit_atr(app, app.gchr_old_x[a], app.gchr_old_y[a], app.gchr_atr_size_x[a], app.gchr_atr_size_y[a], false);
                    }
                    if (c == 0) {
                        gchr_cnt_ctrl(app, a);
                    }
                    // KEY_DIR_SHARP is tested again, so a character that gains it during
                    // gchr_cnt_ctrl keeps its box removed. A character with flag 8 and no hp left
                    // also stays off the layer unless scr_flg[KEY_DIR_3] is set.
                    if (app.gchr_char_type[a] != 2 && app.gchr_char_type[a] != 11 && app.gchr_char_type[a] != KEY_DIR_0 && (app.gchr_flg[a] & KEY_DIR_SHARP) == 0) {
                        if (app.scr_flg[KEY_DIR_3] != 0 || (app.gchr_flg[a] & 8) == 0 || app.gchr_hp[a] > 0) {
                            set_hit_atr(app, app.gchr_object_x[a], app.gchr_object_y[a], app.gchr_atr_size_x[a], app.gchr_atr_size_y[a], true);
                        }
                    }
                }
                // Syncing old to target makes next frame's removal hit the box placed this frame.
                app.gchr_old_x[a] = app.gchr_object_x[a];
                app.gchr_old_y[a] = app.gchr_object_y[a];
            }
        }
    }

    /// <summary>
    /// Handles the player for one frame when no scripted move holds it: airship descent, landing
    /// and rise, the initial message, events met when a step ends, and, when idle, menu and action
    /// keys and the walking direction. p carries the found event index, and any value but -1 skips
    /// the input part.
    /// </summary>
    private void player_main(GameLib app) {
        bool a;
        int b, c, d, e, f, g, h;
        int p = -1;
        int r;
        int u = 0;
        app.map_rewrite_flg = 1;
        if (move_play_chk(app, app.plyIdx)) {
            return;
        }
        if ((app.move_aft_eve != -1 && app.move_chr_cnt == 1) && ((app.scr_msg_wait == 3) || (app.mov_next_flg))) {
            return;
        }
        // The event under the player is recomputed once on request, in mode 4, so a warp is found
        // without its parameters reloading.
        if (app.ply_atr_now_eve_set_flg) {
            app.ply_atr_now_eve = chr_idx_search(app, app.plyIdx, app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx], 4);
            app.ply_atr_now_eve_set_flg = false;
        }
        // A nonzero air_ship_addy moves air_ship_ofy each frame and blocks all other player
        // handling. A descent started with -12 goes from 96 to 0 in eight frames and then checks
        // the landing spot. Moving up stops and clamps at 96.
        if (app.air_ship_addy != 0) {
            app.air_ship_ofy += app.air_ship_addy;
            app.sftKeyChg = 0;
            app.sftKeyChg2 = 0;
            if (app.air_ship_ofy <= 0) {
                p = chr_idx_search(app, app.plyIdx, app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx], 0);
                c = 0;
                // Landing needs no character under the player and a map byte below the first
                // map_hit_tbl limit, at least KEY_DIR_0 and outside KEY_DIR_25..KEY_DIR_26.
                // Otherwise the offset stays 0 with KEY_DIR_0 as the new step.
                if (p < 0) {
                    b = hit_chk2(app, app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx], 0, 0);
                    if (b < map_hit_tbl[map_png_tbl[0][0]][0] && b >= KEY_DIR_0 && (b < KEY_DIR_25 || b > KEY_DIR_26)) {
                        c = 1;
                    }
                }
                if (c == 0) {
                    app.air_ship_ofy = 0;
                    app.air_ship_addy = KEY_DIR_0;
                } else {
                    // On landing, script KEY_DIR_17 starts, character slot 2 and slots 93/94 take
                    // the player's position, and bgm 8 is requested.
                    app.air_ship_addy = 0;
                    app.air_ship_ofy = 0;
                    app.scr_hensu[3] = KEY_DIR_17;
                    app.scr_hensu[0] = 1;
                    app.scr_hensu[93] = app.gchr_x[2] = app.gchr_x[app.plyIdx];
                    app.scr_hensu[94] = app.gchr_y[2] = app.gchr_y[app.plyIdx];
                    bgm_req(app, 8);
                }
            } else if (app.air_ship_ofy >= 96) {
                app.air_ship_ofy = 96;
                app.air_ship_addy = 0;
            }
            return;
        }
        // Soft-key layout 2 applies only while flags 0xc00 are clear. scr_flg[138] sets layout 5
        // for the second key; the same flag enables the map key below.
        if ((app.gchr_flg[app.plyIdx] & 0xc00) == 0) {
            app.sftKeyChg = 2;
            app.sftKeyChg2 = 0;
            if (app.scr_flg[138] != 0) {
                app.sftKeyChg2 = 5;
            }
        }
        // Everything below needs gchr_think to return 0 for the player. The current position goes
        // to slots 251/252 unless slot 299 is set.
        if (gchr_think(app, app.plyIdx, 1) == 0) {
            if (app.scr_hensu[299] == 0) {
                app.scr_hensu[251] = app.gchr_x[app.plyIdx];
                app.scr_hensu[252] = app.gchr_y[app.plyIdx];
            }
            app.gchr_flg[app.plyIdx] &= ~128;
            app.scr_flg[10] = 0;
            // A pending initial message starts script 4 (value 1) or KEY_DIR_10 (any other value)
            // and ends the frame.
            if (app.iniMesFlg != 0) {
                if (app.iniMesFlg == 1) {
                    app.scr_hensu[3] = 4;
                } else {
                    app.scr_hensu[3] = KEY_DIR_10;
                    eve_msg_go_chk(app);
                }
                app.scr_hensu[0] = 1;
                app.iniMesFlg = 0;
                return;
            }
            if (app.quick_save_flg != 0) {
                app.quick_save_flg = 0;
                app.quick_save_cansel = 0;
            }
            // A finished step (bit 4, no push under way) counts down worpWalk, and the last
            // counted step arms a quick save with 1. A player with no hp stops here.
            if (app.pshChr == -1 && (app.player_walk_end_flg & 4) != 0) {
                if (app.worpWalk != 0) {
                    app.worpWalk--;
                    if (app.worpWalk == 0) {
                        app.quick_save_flg = 1;
                    }
                }
                app.player_walk_end_flg = 0;
                if (app.gchr_hp[app.plyIdx] <= 0) {
                    return;
                }
                // No event is looked up during counted steps. With scr_flg[KEY_DIR_25] at 2 only
                // type 11 events count; otherwise type 11 events are ignored.
                if (app.worpWalk == 0) {
                    p = talk_chk(app, app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx], app.gchr_muki[app.plyIdx], 0);
                    if (p != -1) {
                        if ((app.scr_flg[KEY_DIR_25] != 2 && app.gchr_char_type[p] == 11) || (app.scr_flg[KEY_DIR_25] == 2 && app.gchr_char_type[p] != 11)) {
                            p = -1;
                        }
                    }
                }
                if (p != -1) {
                    app.scr_hensu[11] = (short)app.plyIdx;
                    // An event fires only when it isn't the one already underfoot and
                    // Scr_event_go_chk accepts it. scr_flg[KEY_DIR_22] records whether the player
                    // faces the same way as the event, and an armed quick save moves to 2.
                    if (app.ply_atr_now_eve != p && Scr_event_go_chk(app, (short)p)) {
                        app.scr_flg[KEY_DIR_22] = 0;
                        if (app.gchr_muki[app.plyIdx] == app.gchr_muki[p]) {
                            app.scr_flg[KEY_DIR_22] = 1;
                        }
                        if (app.quick_save_flg != 0) {
                            app.quick_save_flg = 2;
                        }
                        app.mini_map_wait = 0;
                        app.ply_atr_now_eve = p;
                        app.jidou_muki = -1;
                    } else if (app.gchr_char_type[p] != 9) {
                        if (app.ply_atr_now_eve != p) {
                            app.ply_atr_now_eve = -1;
                        }
                        p = -1;
                    }
                    app.worp_snd_flg = 0;
                } else {
                    app.ply_atr_now_eve = -1;
                    c = 0;
                }
            }
            // Input is read only when no effect is running (or it has finished) and the think
            // counter is 0. Otherwise tnk_act_chk must allow acting with no push; it runs only
            // when the counter is nonzero, so its countdown advances only then.
            if (p == -1) {
                if (app.efe_draw_flg == 0 || (app.efe_draw_flg & 128) != 0) {
                    if (app.gchr_think_cnt[app.plyIdx] == 0 || (tnk_act_chk(app, app.plyIdx) && app.pshChr == -1)) {
                        app.genFlg = 1;
                        sbyte v;
                        int w;
                        if (u == 0 && app.worpWalk == 0) {
                            app.delFlg = app.genFlg = 0;
                            // Soft key 1 opens the field menu. Position and facing go to slots
                            // 294, 295 and 1110, menu sub-states reset, and the scrolling list is
                            // built from the table that japan selects.
                            if (app.movKey == 0 && (app.joyTrg & _KEY_DIR_SOFT1) != 0) {
                                snd_req_sub(app, KEY_DIR_4, 1);
                                app.mnuFlg = KEY_DIR_20;
                                app.sftKeyChg = 3;
                                app.sftKeyChg2 = 0;
                                app.scr_hensu[7] = 1;
                                app.selMnu = 0;
                                sel_ctrl_sub_init(app, 2, app.selMnu, 9, 5, 1);
                                app.scr_hensu[294] = app.gchr_object_x[app.plyIdx];
                                app.scr_hensu[295] = app.gchr_object_y[app.plyIdx];
                                app.scr_hensu[1110] = app.gchr_muki[app.plyIdx];
                                app.cur_col = 0;
                                app.show_stat_sel = 0;
                                app.show_chr = 0;
                                app.show_skill_flg = 0;
                                app.show_chr_sel = 0;
                                app.sub_menu_flg = 0;
                                app.item_chg_flg = 0;
                                app.player_max = (sbyte)player_num_get(app);
                                app.map_name_pha = 0;
                                app.show_item_sel = 0;
                                app.show_quest_sel = 0;
                                app.menu_act_time = -10;
                                chk_fld_menu_enable(app, app.shop_item_list);
                                dram_roll_init(1, 1, 300, 262, fld_menu_idx_tbl[0], japan ? menu_str_tbl : e_menu_str_tbl, fld_menu_idx_tbl[1], 300, 60, 10, 5, -2, 2);
                            } else if (app.movKey == 0 && (app.joyTrg & 512) != 0 && app.scr_flg[138] != 0) {
                                // The map soft key (key 9) opens the world map viewer, which returns to bk_gamPha.
                                snd_req_sub(app, KEY_DIR_4, 1);
                                app.bk_gamPha = app.gamPha;
                                app.gamPha = KEY_DIR_28;
                            } else if (app.movKey == 0 && ((app.joyTrg & _KEY_DIR_SELECT) != 0 || app.magTrg != 0 || app.mag_atk_cnt != 0)) {
                                // Select or a magic trigger, handled only while movKey is 0. A
                                // type 8 character ahead starts its event. If that character's
                                // flags 192 are clear and its image is in 0..KEY_DIR_18, it turns
                                // to face the player through (muki+2)&3.
                                p = -1;
                                if ((app.joyTrg & _KEY_DIR_SELECT) != 0) {
                                    p = talk_chk(app, app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx], app.gchr_muki[app.plyIdx], 1);
                                }
                                app.mini_map_wait = 0;
                                a = false;
                                if (app.scr_flg[KEY_DIR_25] == 0 && p != -1 && app.gchr_char_type[p] == 8) {
                                    a = Scr_event_go_chk(app, (short)p);
                                    if (a && (app.gchr_flg[p] & 192) == 0 && app.gchr_image_num[p] >= 0 && app.gchr_image_num[p] <= KEY_DIR_18) {
                                        app.gchr_muki[p] = (sbyte)((app.gchr_muki[app.plyIdx] + 2) & 3);
                                    }
                                    if ((app.gchr_flg[p] & 0x20000000) == 0) {
                                        snd_req_sub(app, KEY_DIR_4, 1);
                                    }
                                } else if (app.scr_hensu[299] == 0) {
                                    if (app.scr_flg[KEY_DIR_25] == 0) {
                                        b = 0;
                                        p = talk_chk(app, app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx], app.gchr_muki[app.plyIdx], 3);
                                        if (p < 0 && app.gchr_x[app.plyIdx] >= 60) {
                                            p = talk_chk(app, (short)(app.gchr_x[app.plyIdx] - 60), app.gchr_y[app.plyIdx], app.gchr_muki[app.plyIdx], 3);
                                            b = 1;
                                        }
                                        // Slot 2 is the character the landing branch places at the
                                        // player. Finding it here with scr_flg[58] set starts
                                        // script KEY_DIR_16 and resets the airship offset.
                                        if (p == 2 && app.scr_flg[58] != 0) {
                                            app.scr_hensu[3] = KEY_DIR_16;
                                            app.scr_hensu[0] = 1;
                                            app.air_ship_ofy = 0;
                                            app.air_ship_addy = KEY_DIR_0;
                                        }
                                    } else if (app.scr_flg[KEY_DIR_25] == 1) {
                                        g = muki_pos_get(app, 0, app.gchr_x[app.plyIdx], app.gchr_muki[app.plyIdx], 60);
                                        h = muki_pos_get(app, 1, app.gchr_y[app.plyIdx], app.gchr_muki[app.plyIdx], 60);
                                        b = hit_chk2(app, (short)g, (short)h, 0, 0);
                                        // The cell ahead needs a map byte below map_hit_tbl[0][0]
                                        // and no character there other than a type 11 one or one
                                        // with image 109. Then script KEY_DIR_15 starts, and
                                        // character 1 and slots 253/254 take the player's
                                        // position.
                                        if (b < map_hit_tbl[0][0]) {
                                            b = chr_idx_search(app, app.plyIdx, (short)g, (short)h, 1);
                                            if (b < 0 || app.gchr_char_type[b] == 11 || app.gchr_image_num[b] == 109) {
                                                app.scr_hensu[3] = KEY_DIR_15;
                                                app.scr_hensu[0] = 1;
                                                app.scr_hensu[253] = app.gchr_x[1] = app.gchr_x[app.plyIdx];
                                                app.scr_hensu[254] = app.gchr_y[1] = app.gchr_y[app.plyIdx];
                                            }
                                        }
                                    } else if (app.scr_flg[KEY_DIR_25] == 2) {
                                        app.air_ship_addy = -12;
                                    }
                                }
                            } else if ((app.gchr_flg[app.plyIdx] & 0xc00) == 0) {
                                // With no action key and flags 0xc00 clear, the player may walk; a
                                // requested quick save is taken at the current spot first.
                                app.genFlg = 1;
                                if (app.q_save_flg) {
                                    q_save(app, app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx], app.gchr_muki[app.plyIdx]);
                                    app.q_save_flg = false;
                                }
                            }
                        }
                        if (app.genFlg == 1) {
                            app.gchr_think_cnt[app.plyIdx] = 0;
                            d = -1;
                            // e is the step value passed to gchr_move: 60/cel_move_cnt, or 6 while
                            // slot 299 is clear.
                            e = 60 / cel_move_cnt;
                            if (app.scr_hensu[299] == 0) {
                                e = 6;
                            }
                            // Counted steps keep walking in the current facing.
                            if (app.worpWalk != 0) {
                                d = app.gchr_muki[app.plyIdx];
                            } else if (u == 0 && app.movKey == 0) {
                                // f holds the move bits pressed now but not last frame. When
                                // nothing is new and the held set is unchanged, the last direction
                                // is kept, so holding two keys doesn't flip the direction.
                                // Otherwise new presses pick the direction in the order 0x80,
                                // 0x40, 0x01, 0x08.
                                f = (int)((app.joy ^ app.mov_joy_old) & app.joy & DEF_KEY_MOVE);
                                if ((f & DEF_KEY_MOVE) == 0 && (app.joy & DEF_KEY_MOVE) != 0 && ((app.mov_joy_old & DEF_KEY_MOVE) == (app.joy & DEF_KEY_MOVE))) {
                                    d = app.mov_vec;
                                } else {
                                    w = (int)((app.mov_joy_old & app.joy | f) & DEF_KEY_MOVE);
                                    if ((f & 0x80) != 0) {
                                        d = 2;
                                    } else if ((f & 0x40) != 0) {
                                        d = 0;
                                    } else if ((f & 0x01) != 0) {
                                        d = 1;
                                    } else if ((f & 0x08) != 0) {
                                        d = 3;
                                    }
                                    // A new direction bumps game_q_save_flg and sets a one-frame
                                    // wait. Once no direction is pressed, the first idle frame
                                    // spends the wait and the next one saves with game_save mode
                                    // 3, unless slot 261 is set.
                                    if (d == -1) {
                                        if (game_q_save_wait > 0) {
                                            game_q_save_wait--;
                                        } else if (game_q_save_flg > 0 && app.scr_hensu[261] == 0) {
                                            game_q_save_flg = 0;
                                            game_save(app, now_get_game_time(app), 3);
                                        }
                                    } else {
                                        game_q_save_flg++;
                                        game_q_save_wait = 1;
                                    }
                                }
                                // When no new press chose a direction, a held key is used, in the
                                // same order.
                                if (d == -1) {
                                    if ((app.joy & 0x80) != 0) {
                                        d = 2;
                                    } else if ((app.joy & 0x40) != 0) {
                                        d = 0;
                                    } else if ((app.joy & 0x01) != 0) {
                                        d = 1;
                                    } else if ((app.joy & 0x08) != 0) {
                                        d = 3;
                                    }
                                }
                                app.mov_joy_old = (int)app.joy;
                                app.mov_vec = d;
                            }
                            // A direction with scr_flg[KEY_DIR_4] set latches movKey. With movKey
                            // latched and no direction, the player keeps walking in its facing
                            // with flags 192 and a doubled e.
                            if (d >= 0) {
                                if (app.scr_flg[KEY_DIR_4] != 0) {
                                    app.movKey = 1;
                                }
                            } else if (app.movKey == 1 || u != 0) {
                                app.gchr_flg[app.plyIdx] |= 192;
                                d = app.gchr_muki[app.plyIdx];
                                e *= 2;
                            }
                            if (d >= 0) {
                                app.debComIdx = 0;
                                // r is one 60-pixel cell. Bit KEY_DIR_3 of sys_save[KEY_DIR_12]
                                // sets e to twice 60/cel_move_cnt, and scr_flg[KEY_DIR_5] then
                                // halves e. A nonzero scr_flg[KEY_DIR_25] overrides both with
                                // twice 60/cel_move_cnt. Example: if cel_move_cnt is 10, e becomes
                                // 12 with that bit and 6 after halving.
                                r = 60;
                                if ((app.sys_save[KEY_DIR_12] & KEY_DIR_3) != 0) {
                                    e = 60 / cel_move_cnt * 2;
                                }
                                app.mini_map_wait = 8;
                                if (app.mag_atk_cnt == 0) {
                                    if (app.scr_flg[KEY_DIR_5] != 0) {
                                        e /= 2;
                                    }
                                    app.player_walk_end_flg = 1;
                                    // ply_old_x/y keep the position from before the step, and slot
                                    // 92 gets the facing that gchr_move leaves.
                                    app.ply_old_x = app.gchr_x[app.plyIdx];
                                    app.ply_old_y = app.gchr_y[app.plyIdx];
                                    if (app.scr_flg[KEY_DIR_25] != 0) {
                                        e = 60 / cel_move_cnt * 2;
                                        if ((app.sys_save[KEY_DIR_12] & KEY_DIR_3) != 0) {
                                            e = 60 / cel_move_cnt * 2;
                                        }
                                        r = 60;
                                    }
                                    g = app.gchr_object_x[app.plyIdx];
                                    h = app.gchr_object_y[app.plyIdx];
                                    v = app.gchr_muki[app.plyIdx];
                                    gchr_move(app, app.plyIdx, (sbyte)d, (short)r, 0, e, 1);
                                    b = 0;
                                    if (b == 0) {
                                        app.scr_hensu[92] = app.gchr_muki[app.plyIdx];
                                    }
                                } else {
                                    // During a magic attack only the base directions are used: 4
                                    // and 7 fold to 0, other values above 3 fold to 2, and
                                    // KEY_DIR_4 is ORed into the code.
                                    if (d > 3) {
                                        if (d == 4 || d == 7) {
                                            d = 0;
                                        } else {
                                            d = 2;
                                        }
                                    }
                                    gchr_move(app, app.plyIdx, (sbyte)(d | KEY_DIR_4), (short)r, 0, e, 1);
                                }
                            }
                        }
                    }
                }
            }
            app.magTrg = 0;
        }
    }

    /// <summary>
    /// Ticks the act counter down by one, stopping at 0, and reports whether num may act. It
    /// returns false while flag 16384 is set and hp is exactly 0. Otherwise it returns true when
    /// flag 8192 is set, or when the counter is now 0 and no script lock holds. Example: a counter
    /// of 1 becomes 0 and returns true in the same call.
    /// </summary>
    private bool tnk_act_chk(GameLib app, int num) {
        bool a = false;
        if (app.gchr_act_cnt[num] != 0) {
            app.gchr_act_cnt[num]--;
        }
        if ((app.gchr_flg[num] & 16384) != 0 && app.gchr_hp[num] == 0) {
            return a;
        }
        if ((app.gchr_flg[num] & 8192) != 0 || (app.gchr_act_cnt[num] == 0 && !Scr_lock_chk(app))) {
            a = true;
        }
        return a;
    }

    /// <summary>
    /// Draws the field. With no characters it fills 960x640 white when scr_flg[101] is 2 and black
    /// otherwise. When msg_game_ctrl returns nonzero, the effect and 3D pass and cock_disp run in
    /// the order held in b. Effects come first normally; with a menu open cock_disp comes first and
    /// the effects are drawn after it.
    /// </summary>
    private void paint_scr(GameLib app) {
        int a;
        int[] b = { 1, 0 };
        if (app.eveChrCnt == 0) {
            if (app.scr_flg[101] == 2) {
                __setColor(app, 0xFFFFFF);
            } else {
                __setColor(app, 0);
            }
            _fillRect(0, 0, 960, 640);
            return;
        }
        gctrl_v2_ctrl_draw(app);
        if (msg_game_ctrl(app) != 0) {
            if (app.mnuFlg != 0) {
                b[0] = 0;
                b[1] = 1;
            }
            for (a = 0; a < 2; a++) {
                if (b[a] == 0) {
                    cock_disp(app);
                } else {
                    efe_control();
                    shared_data.draw_3d_flg = 0;
                    draw_req_effect(0, 500);
                    draw_req_effect(3, 500);
                    i3d_flush(app);
                    shared_data.draw_counter = 0;
                }
            }
        } else {
            cock_disp(app);
        }
    }

    /// <summary>
    /// Draws live, on-screen characters except image 103, and hides the player while
    /// scr_flg[KEY_DIR_25] is 2. Characters with a box width of 60..119 that aren't type 2, 11 or
    /// KEY_DIR_0 are gathered in g and drawn after the rest, sorted so greater y is drawn later, on
    /// top. g holds 180 entries, so eveChrCnt must not exceed that.
    /// </summary>
    private void char_disp(GameLib app) {
        int a, b, c, d, e, f;
        short[] g = new short[180];
        a = 0;
        // Walking from the last index down draws the unsorted characters in reverse index order
        // and fills g with higher indexes first.
        for (c = app.eveChrCnt - 1; c >= 0; c--) {
            if (gchr_chk_life(app, c) && chk_scr_area(app, c, app.gchr_x[c], app.gchr_y[c], 0) && app.gchr_image_num[c] != 103) {
                if (c != app.plyIdx || app.scr_flg[KEY_DIR_25] != 2) {
                    if ((app.gchr_atr_size_x[c] / 60 == 1) && (app.gchr_char_type[c] != 2 && app.gchr_char_type[c] != KEY_DIR_0 && app.gchr_char_type[c] != 11)) {
                        g[a++] = (short)c;
                    } else {
                        gchr_disp(app, c);
                    }
                }
            }
        }
        // Bubble sort ascending by y. Swapping only on strictly less keeps ties in collection
        // order, so with equal y the higher index draws first. Example: y values 300, 120, 240
        // draw as 120, 240, 300.
        for (c = 0; c < a - 1; c++) {
            for (b = a - 1; b > c; b--) {
                d = app.gchr_y[g[b]];
                e = app.gchr_y[g[b - 1]];
                if (d < e || app.gchr_image_num[g[b - 1]] == 103) {
                    f = g[b];
                    g[b] = g[b - 1];
                    g[b - 1] = (short)f;
                }
            }
        }
        for (c = 0; c < a; c++) {
            gchr_disp(app, g[c]);
        }
    }
}
