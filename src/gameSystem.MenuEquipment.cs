public partial class gameSystem {
    /// <summary>
    /// Runs once per frame for the equipment slot screen and works in two modes, selected by bit
    /// 524288 of mnuFlg. With the bit clear, input moves the cursor over six cells: four equipment
    /// slots and two "strongest" commands. With the bit set, a question or result window is open
    /// and input answers or closes it.
    /// </summary>
    private void menu_soubi_ctrl(gameSystem.GameLib app) {
        int a, b, c;
        int d = 0;
        if ((app.mnuFlg & 524288)==0) {
            if (app.dialogFlg == 0) {
                a = 0;
                // No direct selection is read while any bit of mask 1225 is held in joyCnt; the
                // cursor and confirm paths below still run.
                if ((app.joyCnt & 1225L)==0L) {
                    if ((app.joyTrg & 258048L)!=0L) {
                        // get_sc_key_idx turns the triggered bit inside mask 258048 into a cell
                        // index, 0 to 5.
                        b = get_sc_key_idx(app.joyTrg & 258048L);
                        d = 1;
                        // Cells 4 and 5 are commands rather than slots, so a touch on them opens
                        // the question at once with answer 0 preselected.
                        if (b >= 4) {
                            snd_req_sub(app, 16, 1);
                            app.selAsk = 1;
                            app.selOdr = 0;
                            app.selEqu = b;
                            sel_ctrl_sub_init(app, 2, app.selEqu, 6, 2, 1);
                            app.mnuFlg |= 524288;
                        } else if (app.selEqu != b) {
                            app.selEqu = b;
                            sel_ctrl_sub_init(app, 2, app.selEqu, 6, 2, 1);
                            snd_req_sub(app, 15, 1);
                        } else {
                            a = 1;
                            d = 0;
                        }
                    } else if ((app.joyTrg & 17592186044416L)!=0L) {
                        a = 2;
                    } else if ((app.joyTrg & 35184372088832L)!=0L) {
                        a = 3;
                    }
                }
                // Reached when no touch was handled this frame, or when the highlighted cell was
                // touched again.
                if (d == 0) {
                    if ((app.joyTrg & 1024L)!=0L || a == 1) {
                        // Confirming a command cell opens the yes/no question. Confirming a slot
                        // pushes the item-list submenu through menu_soubi_sub_init.
                        if (app.selEqu >= 4) {
                            snd_req_sub(app, 16, 1);
                            app.selAsk = 1;
                            app.selOdr = 0;
                            app.mnuFlg |= 524288;
                        } else {
                            snd_req_sub(app, 16, 1);
                            menu_soubi_sub_init(app);
                        }
                    } else {
                        // With no confirm, sel_ctrl handles cursor movement and its result becomes
                        // the highlighted cell.
                        app.selEqu = sel_ctrl(app);
                    }
                }
            }
        } else {
            // Dialog mode. selAsk is 1 while the question is shown and 2 while the result message
            // is shown.
            a = 0;
            if ((app.joyCnt & 1225L)==0L) {
                if (app.selAsk == 1) {
                    if ((app.joyTrg & 1572864L)!=0L) {
                        // Subtracting 7 maps the two answer buttons in mask 1572864 onto answer
                        // values 0 and 1.
                        b = get_sc_key_idx(app.joyTrg & 1572864L) - 7;
                        if (app.selOdr != b) {
                            app.selOdr = b;
                            // In touch_mode a tap on the other answer both selects and confirms
                            // it. Otherwise it only moves the highlight and plays sound 15.
                            if (touch_mode == 0) {
                                snd_req_sub(app, 15, 1);
                            } else {
                                a = 1;
                            }
                        } else {
                            a = 1;
                        }
                    }
                } else if ((app.joyTrg & 2097152L)!=0L) {
                    // Any trigger bit in 2097152 dismisses the result message.
                    a = 1;
                }
            }
            // Mask 1280 is bits 1024 and 256, so this branch covers both the confirm and the
            // cancel triggers, as well as a touch confirm through a.
            if ((app.joyTrg & 1280L)!=0L || a != 0) {
                if ((app.joyTrg & 1024L)!=0L || a != 0) {
                    snd_req_sub(app, 16, 1);
                    if (app.selAsk == 1) {
                        // Answer 0 closes the question without changing any equipment.
                        if (app.selOdr == 0) {
                            app.mnuFlg &= -524289;
                        } else {
                            // Cell 4 applies saikyou_soubi_set to the shown character only. Cell 5
                            // applies it to each party member whose character index is stored at
                            // 269 + b, for b below player_num_get.
                            if (app.selEqu == 4) {
                                c = app.scr_hensu[269 + app.show_chr];
                                saikyou_soubi_set(app, c, 0);
                            } else {
                                b = 0;
                                for (; b < player_num_get(app); ++b) {
                                    c = app.scr_hensu[269 + b];
                                    saikyou_soubi_set(app, c, 0);
                                }
                            }
                            app.selAsk = 2;
                        }
                    } else if (app.selAsk == 2) {
                        // Closing after the message also resets selAsk and selOdr so the next
                        // question starts fresh.
                        app.mnuFlg &= -524289;
                        app.selAsk = 0;
                        app.selOdr = 0;
                    }
                } else if ((app.joyTrg & 256L)!=0L) {
                    // Cancel plays sound 17 and clears the dialog bit, whichever window is
                    // showing.
                    snd_req_sub(app, 17, 1);
                    app.mnuFlg &= -524289;
                }
                // Bit 2 of cptDrw is raised after any confirm, cancel or touch answer in dialog
                // mode.
                app.cptDrw |= 2;
            } else if ((app.joyCnt & 192L)!=0L && app.selAsk == 1) {
                snd_req_sub(app, 15, 1);
                // Addition binds tighter than &, so this is (selOdr + 1) & 1: 0 becomes 1 and 1
                // becomes 0.
                app.selOdr = app.selOdr + 1 & 1;
            }
        }
    }
    /// <summary>
    /// Draws the slot screen: a portrait and name, six cells laid out in a 2-by-3 grid, the
    /// description of the highlighted item, the stat panel and, in dialog mode, a dimmed overlay
    /// with the question or result window.
    /// </summary>
    private void menu_soubi_draw(gameSystem.GameLib app) {
        int a, b, c, d, e, f, g;
        string[] i = new string[]{"武器", "防具", "アクセサリ１", "アクセサリ２"};
        string[] p = new string[]{"Weapon", "Armor", "Accessory 1", "Accessory 2"};
        // The entry at 269 + show_chr is the character index used throughout this draw.
        d = app.scr_hensu[269 + app.show_chr];
        menu_title_draw(app, 333, 7);
        window_draw(app, 24, 423, 916, 102, 64, 11, 100);
        window_draw(app, 24, 530, 916, 100, 64, 11, 100);
        menu_bup_draw_sub(app, 105, 5, d, 1, 0, 0, 0);
        __setColor(app, 16777215);
        setShadowColor(app, 0);
        drawString_sub(app, get_chr_name(app, d), 185, 55, 8);
        b = 0;
        for (; b < 6; b++) {
            // Even cells go in the left column and odd cells in the right, with one row per pair.
            // For example, b = 3 gives f = 65 + 430 = 495 and g = 122 + 100 = 222.
            f = 65 + b % 2 * 430;
            g = 122 + b / 2 * 100;
            e = 1;
            c = 2;
            __setColor(app, 16777215);
            setShadowColor(app, 0);
            // The highlighted cell gets the colour 16776960 and style 0. Flag 16384 is added only
            // while no dialog is open.
            if (b == app.selEqu) {
                if ((app.mnuFlg & 524288)==0) {
                    e |= 16384;
                }
                c = 0;
                __setColor(app, 16776960);
            }
            // The last argument is 12 + b only while no dialog is open and 0 otherwise.
            draw_win_cur_area(app, f, g, 400, 70, e, c, (long)((app.mnuFlg & 524288)==0 ? 12 + b : 0));
            if (b < 4) {
                // soubi_idx_tbl[b] is the base offset of slot b. Adding the character index gives
                // the scr_hensu entry holding that slot's item id.
                a = app.scr_hensu[soubi_idx_tbl[b] + d];
                // Ids of 50 or more draw an icon and name. Lower values, including -1, draw the
                // "not equipped" text.
                if (a >= 50) {
                    draw_ptn_sub2(app, get_item_icon(a), f + 10, g + 10, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
                    if (japan) {
                        drawString_sub(app, item_nam_tbl[a], f + 60, g + 23, 8);
                    } else {
                        drawString_sub(app, e_item_nam_tbl[a], f + 60, g + 23, 8);
                    }
                } else if (japan) {
                    drawString_sub(app, "未装備", f + 60, g + 23, 8);
                } else {
                    drawString_sub(app, "Empty", f + 60, g + 23, 8);
                }
                __setColor(app, 16777215);
                if (japan) {
                    drawString_sub(app, i[b], f, g - 27, 8);
                } else {
                    drawString_sub(app, p[b], f, g - 27, 8);
                }
            } else if (b < 5) {
                if (japan) {
                    drawString_sub(app, get_chr_name(app, app.scr_hensu[269 + app.show_chr]) + "最強装備", f + 200, g + 23, 9);
                } else {
                    drawString_sub(app, get_chr_name(app, app.scr_hensu[269 + app.show_chr]) + "\'s strongest.", f + 200, g + 23, 9);
                }
            } else if (japan) {
                drawString_sub(app, "全員最強装備", f + 200, g + 23, 9);
            } else {
                drawString_sub(app, "Equip strongest to party", f + 200, g + 23, 9);
            }
        }
        c = 100;
        if (b == app.selEqu && app.sys_save[31] != 0) {
            c = icade_col_par_get();
        }
        // The description area is filled only for the four slot cells, not for the two command
        // cells.
        if (app.selEqu < 4) {
            a = app.scr_hensu[soubi_idx_tbl[app.selEqu] + d];
            __setColor(app, 16777215);
            setShadowColor(app, 0);
            if (a >= 50) {
                if (a < 272) {
                    if (japan) {
                        // Each item has two description lines at indices 2a and 2a + 1. For
                        // example, item 60 uses entries 120 and 121.
                        drawString_sub(app, item_setumei_tbl[a << 1], 480, 538, 9);
                        drawString_sub(app, item_setumei_tbl[(a << 1) + 1], 480, 568, 9);
                    } else {
                        drawString_sub(app, e_item_setumei_tbl[a << 1], 480, 538, 9);
                        drawString_sub(app, e_item_setumei_tbl[(a << 1) + 1], 480, 568, 9);
                    }
                    // The stat line appears only when bit 0 or bit 1 of the item's first data
                    // entry is set.
                    if ((item_dat_tbl[a][0] & 3) != 0) {
                        // Ids 50 to 129 index wep_str_tbl from 0, and ids 130 to 189 index
                        // amr_def_tbl from 0. Other ids get no stat line.
                        if (a < 130) {
                            if (japan) {
                                drawString_sub(app, "攻撃力＋" + get_str_large_num(app, wep_str_tbl[a - 50], 1), 480, 598, 9);
                            } else {
                                drawString_sub(app, "ATK+" + get_str_large_num(app, wep_str_tbl[a - 50], 1), 480, 598, 9);
                            }
                        } else if (a < 190) {
                            if (japan) {
                                drawString_sub(app, "防御力＋" + get_str_large_num(app, amr_def_tbl[a - 130], 1), 480, 598, 9);
                            } else {
                                drawString_sub(app, "DEF+" + get_str_large_num(app, amr_def_tbl[a - 130], 1), 480, 598, 9);
                            }
                        }
                    }
                }
            } else if (app.selEqu < 4) {
                if (japan) {
                    drawString_sub(app, "何も装備されていません。", 480, 538, 9);
                } else {
                    drawString_sub(app, "Nothing equipped.", 480, 538, 9);
                }
            }
        }
        // The stat panel is drawn on both screens. Its preview part only runs while show_equ_sel
        // is set.
        soubi_param_draw(app, 24, 423, d);
        if ((app.mnuFlg & 524288)!=0) {
            // The overlay covers the whole 960x640 screen before the dialog is drawn over it.
            fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
            if (app.selAsk == 1) {
                // Question entry 13 is used for the single-character command (cell 4) and entry 14
                // for the party command.
                if (app.selEqu == 4) {
                    if (japan) {
                        sel_window_draw(app, 50, 205, menu_sel_str_tbl[13], menu_sel_ans_str_tbl[13], 2, app.selOdr, 19, 0);
                    } else {
                        sel_window_draw(app, 50, 205, e_menu_sel_str_tbl[13], e_menu_sel_ans_str_tbl[13], 2, app.selOdr, 19, 0);
                    }
                } else if (japan) {
                    sel_window_draw(app, 50, 205, menu_sel_str_tbl[14], menu_sel_ans_str_tbl[14], 2, app.selOdr, 19, 0);
                } else {
                    sel_window_draw(app, 50, 205, e_menu_sel_str_tbl[14], e_menu_sel_ans_str_tbl[14], 2, app.selOdr, 19, 0);
                }
            } else if (app.selAsk == 2) {
                window_draw(app, 50, 205, 860, 230, 1, 6, 100);
                __setColor(app, 16777215);
                setShadowColor(app, 0);
                if (app.selEqu == 4) {
                    if (japan) {
                        drawString_sub(app, "装備を最強にしました。", 480, 307, 9);
                    } else {
                        drawString_sub(app, "Equipped strongest equipment.", 480, 307, 9);
                    }
                } else if (japan) {
                    drawString_sub(app, "全員の装備を最強にしました。", 480, 307, 9);
                } else {
                    drawString_sub(app, "The party's strongest equipment was equipped!", 480, 307, 9);
                }
                // The frame index 355 + sysTim / 4 % 5 cycles through five frames and advances
                // every 4 ticks.
                draw_ptn(app, 94, 860, 355 + app.sysTim / 4 % 5);
                sys_key_req(21, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
            }
            // clrDrw receives the same bit value as the dialog flag in mnuFlg.
            app.clrDrw |= 524288;
        }
    }
    /// <summary>
    /// Draws the six base stats plus ATK and DEF for character chr at offset (x, y). While an item
    /// list is open, it also previews the selected item: the item is equipped temporarily, the
    /// stats are recomputed, and each difference is drawn with a sign.
    /// </summary>
    private void soubi_param_draw(gameSystem.GameLib app, int x, int y, int chr) {
        int a, b, c, d;
        // Each row lists the scr_hensu base offsets summed for one stat. Row 0 is unused because
        // HP comes from chr_para_get.
        int[][] e = new int[][]{new int[]{402}, new int[]{418, 554, 730}, new int[]{474, 562, 936}, new int[]{490, 570, 944}, new int[]{498, 586, 960}, new int[]{506, 578, 952}};
        string[] f = new string[]{"ＨＰ", "ＥＰ", "ＳＴＲ", "ＶＩＴ", "ＭＮＤ", "ＳＰＤ"};
        string[] g = new string[]{"HP", "EP", "STR", "VIT ", "MND", "SPD"};
        // h keeps the six stats, then ATK at index 6 and DEF at index 7, as the baseline for the
        // preview differences.
        int[] h = new int[8];
        __setColor(app, 16777215);
        setShadowColor(app, 0);
        a = 0;
        for (; a < 6; a++) {
            if (japan) {
                // Stats are laid out two per column: a / 2 picks a column 272 pixels wide and a %
                // 2 picks a row 32 pixels high.
                drawString_sub(app, f[a], x + 2 + 100 + a / 2 * 272, y + 8 + a % 2 * 32, 8);
            } else {
                drawString_sub(app, g[a], x + 2 + 100 + a / 2 * 272, y + 8 + a % 2 * 32, 8);
            }
            if (a == 0) {
                b = chr_para_get(app, chr, 8);
            } else {
                // Each other stat is the sum of three entries, capped at 9999 for display.
                b = app.scr_hensu[e[a][0] + chr] + app.scr_hensu[e[a][1] + chr] + app.scr_hensu[e[a][2] + chr];
                if (b > 9999) {
                    b = 9999;
                }
            }
            h[a] = b;
            draw_kazu_str_sub(app, b, 1, x + 326 - 95 + a / 2 * 272, y + 8 + a % 2 * 32, 1, 8, 19);
        }
        if (japan) {
            drawString_sub(app, "攻撃力", x + 210, y + 71, 8);
        } else {
            drawString_sub(app, "ATK", x + 210, y + 71, 8);
        }
        c = get_equ_wep_atk(app, chr, 0);
        h[6] = c;
        draw_kazu_str_sub(app, c, 1, x + 474 - 95, y + 71, 1, 8, 19);
        if (japan) {
            drawString_sub(app, "防御力", x + 210 + 312, y + 71, 8);
        } else {
            drawString_sub(app, "DEF", x + 210 + 312, y + 71, 8);
        }
        // DEF is four summed entries plus the armor table value of the item in the slot at 522 +
        // chr.
        c = app.scr_hensu[490 + chr] + app.scr_hensu[570 + chr] + app.scr_hensu[944 + chr] + app.scr_hensu[976 + chr];
        // Armor ids start at 130. For example, item 135 adds amr_def_tbl[5]. Lower values add
        // nothing.
        if (app.scr_hensu[522 + chr] >= 130) {
            c += amr_def_tbl[app.scr_hensu[522 + chr] - 130];
        }
        h[7] = c;
        draw_kazu_str_sub(app, c, 1, x + 474 - 95 + 312, y + 71, 1, 8, 19);
        // The preview runs only when there is at least one listed item and the item list submenu
        // is active.
        if (app.have_item_list_max > 0 && app.show_equ_sel != 0) {
            // The slot's current item is saved in d so it can be put back at the end.
            d = app.scr_hensu[soubi_idx_tbl[app.selEqu] + chr];
            a = app.have_item_list[app.itemIdx];
            // Equips the highlighted list item, so the values read in the loop below reflect it.
            item_soubi_sub(app, app.selEqu, a, app.scr_hensu[269 + app.show_chr], -1, 1, 1);
            a = 0;
            for (; a < 6; a++) {
                if (a == 0) {
                    b = chr_para_get(app, chr, 8);
                } else {
                    b = app.scr_hensu[e[a][0] + chr] + app.scr_hensu[e[a][1] + chr] + app.scr_hensu[e[a][2] + chr];
                    if (b > 9999) {
                        b = 9999;
                    }
                }
                // Only changed stats get a sign and a number. Gains and losses use different
                // colours.
                if (b - h[a] != 0) {
                    if (b - h[a] > 0) {
                        __setColor(app, 65535);
                        drawString_sub(app, "+", x + 326 - 76 + a / 2 * 272, y + 8 + a % 2 * 32, 8);
                    } else {
                        __setColor(app, 16711680);
                        drawString_sub(app, "-", x + 326 - 76 + a / 2 * 272, y + 8 + a % 2 * 32, 8);
                    }
                    // para_num_str_draw receives both the new value and the baseline.
                    para_num_str_draw(app, b, h[a], x + 326 + a / 2 * 272, y + 8 + a % 2 * 32, 1, 8, 19);
                }
            }
            c = get_equ_wep_atk(app, chr, 0);
            if (c - h[6] != 0) {
                if (c - h[6] > 0) {
                    __setColor(app, 65535);
                    drawString_sub(app, "+", x + 474 - 76, y + 71, 8);
                } else {
                    __setColor(app, 16711680);
                    drawString_sub(app, "-", x + 474 - 76, y + 71, 8);
                }
                para_num_str_draw(app, c, h[6], x + 474, y + 71, 1, 8, 19);
            }
            c = app.scr_hensu[490 + chr] + app.scr_hensu[570 + chr] + app.scr_hensu[944 + chr] + app.scr_hensu[976 + chr];
            if (app.scr_hensu[522 + chr] >= 130) {
                c += amr_def_tbl[app.scr_hensu[522 + chr] - 130];
            }
            if (c - h[7] != 0) {
                if (c - h[7] > 0) {
                    __setColor(app, 65535);
                    drawString_sub(app, "+", x + 474 - 76 + 312, y + 71, 8);
                } else {
                    __setColor(app, 16711680);
                    drawString_sub(app, "-", x + 474 - 76 + 312, y + 71, 8);
                }
                para_num_str_draw(app, c, h[7], x + 474 + 312, y + 71, 1, 8, 19);
            }
            // Restores the slot's previous item. When that value is negative, 9999 is passed
            // instead, which is the value the list uses for its remove entry.
            if (d >= 0) {
                item_soubi_sub(app, app.selEqu, d, app.scr_hensu[269 + app.show_chr], -1, 1, 1);
            } else {
                item_soubi_sub(app, app.selEqu, 9999, app.scr_hensu[269 + app.show_chr], -1, 1, 1);
            }
        }
    }
    /// <summary>
    /// Back handler. It first closes an open dialog, then leaves item selection. Otherwise it
    /// returns to character selection and marks which party entries have nothing equipped and
    /// nothing to equip.
    /// </summary>
    private void menu_soubi_ret(gameSystem.GameLib app) {
        if ((app.mnuFlg & 524288)!=0) {
            app.mnuFlg &= -524289;
        } else if (app.show_equ_sel != 0) {
            app.show_equ_sel = 0;
            sel_ctrl_init(app, 0, app.selEqu, 5);
        } else {
            app.sftKeyChg2 = 0;
            app.show_chr_sel = 1;
            app.genCnt = 0;
            int a, b, c;
            // With two or fewer players, show_chr is shifted up by one and the selector gets one
            // extra entry at index 0. The marking loop below skips that entry.
            if (app.player_max <= 2) {
                ++app.show_chr;
                sel_ctrl_sub_init(app, 1, app.show_chr, app.player_max + 1, 1, 1);
                c = app.player_max + 1;
            } else {
                sel_ctrl_sub_init(app, 1, app.show_chr, app.player_max, 1, 1);
                c = app.player_max;
            }
            image_delete(app, 4);
            app.sub_cock_draw_cancel_flg = 0;
            if (japan) {
                app.menu_title = "MENU";
            } else {
                app.menu_title = "Menu";
            }
            // d counts party members separately from the entry index a. For example, with
            // player_max 2, c is 3, entry 0 is skipped, entry 1 checks member 0 and entry 2 checks
            // member 1.
            int d = 0;
            for (a = 0; a < c; a++) {
                app.sel_window_enable_tbl[a] = 0;
                if (app.player_max <= 2 && a == 0) {
                    continue;
                }
                b = 0;
                for (; b < 4; b++) {
                    // A member with any of the four slots holding a value other than -1 is never
                    // marked.
                    if (app.scr_hensu[soubi_idx_tbl[b] + app.scr_hensu[269 + d]] != -1) {
                        break;
                    }
                }
                if (b < 4) {
                    d++;
                } else {
                    // soubi_list_set is called for its effect on have_item_list_max. Slots 0 to 2
                    // are tried, stopping at the first that yields a non-empty list.
                    b = 0;
                    for (; b < 3; b++) {
                        soubi_list_set(app, app.scr_hensu[269 + d], b);
                        if (app.have_item_list_max != 0) {
                            break;
                        }
                    }
                    if (b < 3) {
                        d++;
                    } else {
                        // Marked only when all four slots hold -1 and none of the tried slots
                        // lists any item.
                        app.sel_window_enable_tbl[a] = 1;
                        d++;
                    }
                }
            }
            // Pops the slot screen after the selection state is rebuilt.
            kill_menu();
        }
    }
    /// <summary>
    /// Opens the item list for the highlighted slot and pushes its ctrl, draw and back handlers.
    /// </summary>
    private void menu_soubi_sub_init(gameSystem.GameLib app) {
        app.joy_wait = 5L;
        app.itemIdx = 0;
        app.itemIdxSta = 0;
        app.genCnt = 0;
        // show_equ_sel = 1 switches soubi_param_draw into preview mode and makes menu_soubi_ret
        // leave item selection first.
        app.show_equ_sel = 1;
        // Builds have_item_list for slot selEqu of the shown character.
        soubi_list_set(app, app.scr_hensu[269 + app.show_chr], app.selEqu);
        add_menu(new gameSystem.Delegate(menu_soubi_sub_ctrl), new gameSystem.Delegate(menu_soubi_sub_draw), new gameSystem.Delegate(menu_soubi_sub_ret));
    }
    /// <summary>
    /// Item list input. Eight items are shown per page, a tap selects or confirms, and a flick
    /// pages by eight.
    /// </summary>
    private void menu_soubi_sub_ctrl(gameSystem.GameLib app) {
        int a, b;
        int c = 0;
        // a becomes the start of the last page. For example, 13 items give 8, and 16 items give 16
        // - 8 = 8. An empty list gives -8.
        a = app.have_item_list_max / 8 * 8;
        if (a == app.have_item_list_max) {
            a -= 8;
        }
        // Taps and keys are handled only when menu_flick_chk returns 0.
        b = menu_flick_chk(app, app.itemIdxSta, a);
        if (b == 0) {
            if ((app.joyCnt & 1225L)==0L && (app.joyTrg & 1044480L)!=0L) {
                // The tapped row index is relative to the page, so itemIdxSta is added. Taps past
                // the end of the list are ignored.
                a = get_sc_key_idx(app.joyTrg & 1044480L) + app.itemIdxSta;
                if (app.itemIdx != a && a < app.have_item_list_max) {
                    snd_req_sub(app, 15, 1);
                    app.itemIdx = a;
                } else if (app.itemIdx == a) {
                    c = 1;
                }
            }
            if ((app.joyTrg & 1024L)!=0L || c != 0) {
                if (app.have_item_list_max > 0) {
                    // The item is equipped unless all of the following hold: the entry is not
                    // 9999, the slot is 2 or higher, the item's third data entry is 0,
                    // chr_soubi_chk returns non-zero, and the slot does not already hold the item.
                    if (app.have_item_list[app.itemIdx] == 9999 || app.selEqu < 2 || item_dat_tbl[app.have_item_list[app.itemIdx]][2] != 0 || chr_soubi_chk(app, app.show_chr, app.have_item_list[app.itemIdx])==0 || app.scr_hensu[soubi_idx_tbl[app.selEqu] + app.scr_hensu[269 + app.show_chr]] == app.have_item_list[app.itemIdx]) {
                        snd_req_sub(app, 16, 1);
                        a = app.have_item_list[app.itemIdx];
                        // item_soubi receives the list value as-is, so a value of 9999 is passed
                        // through unchanged.
                        item_soubi(app, app.selEqu, a, app.scr_hensu[269 + app.show_chr], -1, 0);
                        // The list is rebuilt for the new state before the submenu closes.
                        soubi_list_set(app, app.scr_hensu[269 + app.show_chr], app.selEqu);
                        app.itemIdx = 0;
                        app.itemIdxSta = 0;
                        app.show_equ_sel = 0;
                        app.joy_wait = 5L;
                        // The slot screen becomes active again with the cursor on the same slot.
                        kill_menu();
                    }
                }
            } else {
                item_csr_ctrl3(app, 4, app.have_item_list_max, 2);
            }
        }
        // The old page start is kept so the cursor can move by the same amount as the flick.
        a = app.itemIdxSta;
        b = menu_flick_ctrl(app, ref app.itemIdxSta, 8);
        if (b != 0) {
            // For example, a flick from page 0 to 8 moves itemIdx from 3 to 11. With 10 items it
            // is clamped to 9.
            app.itemIdx += app.itemIdxSta - a;
            if (app.itemIdx >= app.have_item_list_max) {
                app.itemIdx = app.have_item_list_max - 1;
            }
        }
    }
    /// <summary>
    /// Draws the item list screen for the highlighted slot, with the description of the highlighted
    /// entry and the stat panel with preview.
    /// </summary>
    private void menu_soubi_sub_draw(gameSystem.GameLib app) {
        int a, b;
        b = app.scr_hensu[269 + app.show_chr];
        menu_title_draw(app, 333, 7);
        // The page count rounds up. For example, 13 items give (13 + 7) / 8 = 2 pages, and the
        // current page is itemIdxSta / 8.
        page_window_draw(app, 480, 75, 38, 50, (app.have_item_list_max + 8 - 1) / 8, app.itemIdxSta / 8, app.menu_pos_add_x, 960);
        window_draw(app, 24, 423, 916, 102, 64, 11, 100);
        window_draw(app, 24, 530, 916, 100, 64, 11, 100);
        menu_bup_draw_sub(app, 105, 5, b, 1, 0, 0, 0);
        __setColor(app, 16777215);
        setShadowColor(app, 0);
        drawString_sub(app, get_chr_name(app, b), 185, 55, 8);
        drag_area_set(0, 0, 108, 960, 320, 0, 0, 0, 0, 0, 0, 0, 0);
        if (japan) {
            item_list_draw2(app, 65, 108, 400, 70, 420, 80, app.have_item_list, item_nam_tbl, app.itemIdxSta, 8, app.have_item_list_max, 2, app.itemIdx, 0, 5, 0, 12);
        } else {
            item_list_draw2(app, 65, 108, 400, 70, 420, 80, app.have_item_list, e_item_nam_tbl, app.itemIdxSta, 8, app.have_item_list_max, 2, app.itemIdx, 0, 5, 0, 12);
        }
        // The description is skipped while menu_pos_spd_x is non-zero, during a page slide.
        if (app.have_item_list_max > 0 && app.menu_pos_spd_x == 0) {
            a = app.have_item_list[app.itemIdx];
            __setColor(app, 16777215);
            setShadowColor(app, 0);
            // 9999 is the remove entry and gets its own text. Only ids 50 to 271 show description
            // lines.
            if (a != 9999) {
                if (a >= 50 && a < 272) {
                    if (japan) {
                        drawString_sub(app, item_setumei_tbl[a << 1], 480, 538, 9);
                        drawString_sub(app, item_setumei_tbl[(a << 1) + 1], 480, 568, 9);
                    } else {
                        drawString_sub(app, e_item_setumei_tbl[a << 1], 480, 538, 9);
                        drawString_sub(app, e_item_setumei_tbl[(a << 1) + 1], 480, 568, 9);
                    }
                    if ((item_dat_tbl[a][0] & 3) != 0) {
                        if (a < 130) {
                            if (japan) {
                                drawString_sub(app, "攻撃力＋" + get_str_large_num(app, wep_str_tbl[a - 50], 1), 480, 598, 9);
                            } else {
                                drawString_sub(app, "ATK+" + get_str_large_num(app, wep_str_tbl[a - 50], 1), 480, 598, 9);
                            }
                        } else if (a < 190) {
                            if (japan) {
                                drawString_sub(app, "防御力＋" + get_str_large_num(app, amr_def_tbl[a - 130], 1), 480, 598, 9);
                            } else {
                                drawString_sub(app, "DEF+" + get_str_large_num(app, amr_def_tbl[a - 130], 1), 480, 598, 9);
                            }
                        }
                    }
                }
            } else if (japan) {
                drawString_sub(app, "装備を外します", 480, 538, 9);
            } else {
                drawString_sub(app, "Removes current equipment.", 480, 538, 9);
            }
        }
        // The panel is drawn for the shown character, and in preview mode it shows the highlighted
        // item's effect.
        soubi_param_draw(app, 24, 423, b);
    }
    /// <summary>
    /// Back from the item list only clears preview mode and pops the submenu. The slot is left
    /// unchanged.
    /// </summary>
    private void menu_soubi_sub_ret(gameSystem.GameLib app) {
        app.show_equ_sel = 0;
        kill_menu();
    }
    /// <summary>
    /// Opens the quest list one entry per page, starting at the entry from get_top_quest_no, and
    /// counts entries whose flag is set.
    /// </summary>
    private void menu_quest_init(gameSystem.GameLib app) {
        app.selSys = 1;
        app.show_quest = (sbyte)app.selSys;
        app.sftKeyChg = 3;
        app.sftKeyChg2 = 0;
        app.selCurPos = -1;
        set_quest_list(app, app.selSys);
        app.itemIdxSta = 0;
        app.itemIdx = get_top_quest_no(app);
        // A negative result falls back to entry 0. In the other two branches the page start equals
        // itemIdx, because each page holds one entry.
        if (app.itemIdx < 0) {
            app.itemIdx = 0;
        } else if (app.have_item_list_max > 1 && app.itemIdx >= app.have_item_list_max - 1) {
            app.itemIdxSta = app.have_item_list_max - 1;
        } else if (app.itemIdx >= 1) {
            app.itemIdxSta = app.itemIdx;
        }
        app.genCnt = 0;
        if (japan) {
            app.menu_title = "STORY";
        } else {
            app.menu_title = "Story";
        }
        if (app.show_quest == 1) {
            // genCnt counts listed quests whose flag at 400 + quest id is 1. menu_quest_ctrl uses
            // it to decide whether a jump is possible.
            for (int a = 0; a < app.have_item_list_max; a++) {
                if (app.scr_flg[400 + app.have_item_list[a]] == 1) {
                    ++app.genCnt;
                }
            }
            if (japan) {
                app.menu_title = "クエスト";
            } else {
                app.menu_title = "Quest";
            }
        }
        app.menu_pos_add_x = 0;
        app.menu_pos_spd_x = 0;
        // selEqu is reused here as a pending jump target, and -1 means none.
        app.selEqu = -1;
        app.sub_cock_draw_cancel_flg = 0;
        add_menu(new gameSystem.Delegate(menu_quest_ctrl), new gameSystem.Delegate(menu_quest_draw), new gameSystem.Delegate(menu_quest_ret));
    }
    /// <summary>
    /// Quest list input. A confirm jumps to the entry found by get_quest_no_end_num by sliding to
    /// it. Otherwise keys slide one entry either way. The page start and index are updated when the
    /// slide ends.
    /// </summary>
    private void menu_quest_ctrl(gameSystem.GameLib app) {
        int a, b, c, d, e;
        int f = app.show_quest;
        // The flick limit is the last entry, have_item_list_max - 1, because each page holds one
        // entry.
        c = menu_flick_chk(app, app.itemIdxSta, app.have_item_list_max - 1);
        if (c == 0) {
            a = 0;
            if ((app.joyCnt & 1225L)==0L && (app.joyTrg & 4096L)!=0L) {
                a = 1;
            }
            if ((app.joyTrg & 1024L)!=0L || a != 0) {
                // In story mode a jump is allowed from any entry but the last. In quest mode it
                // needs at least two flagged quests, or exactly one that is not the current entry.
                if (f == 0 && app.itemIdx != app.have_item_list_max - 1 || f == 1 && (app.genCnt >= 2 || app.genCnt == 1 && app.scr_flg[400 + app.have_item_list[app.itemIdx]] != 1)) {
                    b = get_quest_no_end_num(app, 0, app.itemIdx, 1);
                    if (b >= 0) {
                        snd_req_sub(app, 16, 1);
                        // The target page is computed on itemIdx and itemIdxSta and stored in
                        // selEqu, then both are restored, so the slide starts from the current
                        // page.
                        d = app.itemIdx;
                        e = app.itemIdxSta;
                        app.itemIdx = b;
                        if (app.have_item_list_max > 1) {
                            if (app.itemIdx > app.itemIdxSta) {
                                app.itemIdxSta = app.itemIdx;
                            } else if (app.itemIdx < app.itemIdxSta) {
                                if (app.itemIdx < 1) {
                                    app.itemIdxSta = 0;
                                } else {
                                    app.itemIdxSta = app.itemIdx;
                                }
                            }
                        }
                        app.selEqu = app.itemIdxSta;
                        app.menu_pos_add_x = 0;
                        app.menu_pos_spd_x = -1;
                        app.itemIdx = d;
                        app.itemIdxSta = e;
                    }
                }
            } else if (app.have_item_list_max > 1) {
                // Held bit 128 slides with speed 1 only when an earlier entry exists. Trigger bit
                // 64 slides with speed -1 only when a later entry exists.
                if (app.itemIdx > 0 && (app.joyCnt & 128L)!=0L) {
                    snd_req_sub(app, 15, 1);
                    app.menu_pos_add_x = 0;
                    app.menu_pos_spd_x = 1;
                } else if (app.itemIdx < app.have_item_list_max - 1 && (app.joyTrg & 64L)!=0L) {
                    snd_req_sub(app, 15, 1);
                    app.menu_pos_add_x = 0;
                    app.menu_pos_spd_x = -1;
                }
            }
        }
        // When a slide ends, the cursor follows the page start, or jumps to the pending target and
        // clears it.
        c = menu_flick_ctrl(app, ref app.itemIdxSta, 1);
        if (c != 0) {
            if (app.selEqu >= 0) {
                app.itemIdx = app.itemIdxSta = app.selEqu;
                app.selEqu = -1;
            } else {
                app.itemIdx = app.itemIdxSta;
            }
        }
    }
}
