public partial class gameSystem {
    /// <summary>
    /// Runs one frame of the save screen. It works as a state machine on sys_menu_pha: KEY_DIR_13
    /// is the slot list, KEY_DIR_14 is the overwrite/save confirmation, KEY_DIR_16 is the failure
    /// message, and any other phase waits for a dismiss key. A nonzero genCnt opens a nested
    /// "Return to title?" prompt on the list. The trailing block handles Soft1 on the list when the
    /// screen was entered from the title. menu_save_draw reads the same phase, genCnt, genFlg,
    /// selAsk and menu_sel fields to decide what to show.
    /// </summary>
    private void menu_save_ctrl(gameSystem.GameLib app) {
        int keyIdx;
        int touchSelect = 0;
        long gameTime;
        int phaseChanged = 0;
        // A kakin_shop_flg of 2 or 3 is set by this screen's own shop and review paths. While it
        // holds, this sets one bit of cptDrw on every frame.
        if (app.kakin_shop_flg == 2 || app.kakin_shop_flg == 3) {
            app.cptDrw |= 67108864;
        }
        // While menu_act_time is nonzero, or while a title exit is pending, no input is processed.
        // Only the title block at the bottom is still evaluated.
        if (app.menu_act_time == 0 && app.title_menu_end_flg == 0) {
            int result;
            if (app.sys_menu_pha == KEY_DIR_13) {
                // Swipe handling gets 2 here, and menu_proc gets 3 pages. The save screen always
                // has three slots, unlike load, which may have a fourth.
                menu_flick_chk(app, app.menu_csr, 2);
                if (app.genCnt == 0 && (app.selGrp != 0 || app.title_jump != 0)) {
                    // menu_proc only runs when no title prompt is open and a selection group is
                    // active or the screen came from the title. Otherwise menu_sel is forced to
                    // -1, so no slot can be chosen this frame.
                    app.menu_sel = menu_proc(app, app.menu_one_page_data, 3, 3, -1, -1, 95, 0, -1, app.cur_col, -1, USER_KEY_BUTTON_MAX, 3);
                } else {
                    app.menu_sel = -1;
                }
                menu_flick_ctrl(app, ref app.menu_csr, 1);
                // This branch is also taken for clear saves and trial saves (clr_save_flg and
                // taiken_save_flg), or whenever the title prompt is open.
                if (app.selGrp != 0 || app.title_jump != 0 || app.clr_save_flg != 0 || app.taiken_save_flg != 0 || app.genCnt != 0) {
                    // Choosing a slot opens the confirmation with selAsk 0, the answer that
                    // performs the save below. The pick is ignored if a masked key was also
                    // triggered in the same frame or the title prompt is open. joy_wait 3 holds
                    // off input briefly after the switch.
                    if (app.menu_sel != -1 && (app.joyTrg & 768L) == 0L && app.genCnt == 0) {
                        app.selAsk = 0;
                        sel_ctrl_init(app, 1, app.selAsk, 2);
                        app.sys_menu_pha = KEY_DIR_14;
                        app.sftKeyChg = 3;
                        app.sftKeyChg2 = 0;
                        app.joy_wait = 3L;
                    } else if (app.genCnt != 0) {
                        // For touch input, get_sc_key_idx minus 4 gives the tapped answer. Tapping
                        // a different answer moves genFlg (with a cursor sound when touch_mode is
                        // 0). In touch mode, or when tapping the answer already chosen, the tap
                        // counts as a selection at once.
                        if ((app.joyCnt & 1225L) == 0L && (app.joyTrg & 196608L) != 0L) {
                            keyIdx = get_sc_key_idx(app.joyTrg & 196608L) - 4;
                            if (app.genFlg != keyIdx) {
                                app.genFlg = (sbyte)keyIdx;
                                if (touch_mode == 0) {
                                    snd_req_sub(app, KEY_DIR_3, 1);
                                } else {
                                    touchSelect = 1;
                                }
                            } else {
                                touchSelect = 1;
                            }
                        }
                        // Confirming runs the select branch. Any other trigger in the 1280 mask
                        // behaves as a cancel that just closes the prompt.
                        if ((app.joyTrg & 1280L) != 0L || touchSelect != 0) {
                            if ((app.joyTrg & _KEY_DIR_SELECT) != 0L || touchSelect != 0) {
                                snd_req_sub(app, KEY_DIR_4, 1);
                                // Only a confirm with genCnt 1 and genFlg 0 leaves the screen, via
                                // gamPha 5. genFlg starts at 1 when the prompt opens (see the
                                // bottom block), so the default answer keeps the player on the
                                // save screen.
                                if (app.genCnt == 1 && app.genFlg == 0) {
                                    app.gamPha = 5;
                                } else {
                                    if (app.clr_save_flg == 0) {
                                        app.sftKeyChg = 3;
                                    } else {
                                        app.sftKeyChg = 9;
                                        app.sftKeyChg2 = 0;
                                    }
                                    if (app.taiken_save_flg != 0) {
                                        app.sftKeyChg = 9;
                                        app.sftKeyChg2 = 0;
                                    }
                                    // Closing the prompt steps genCnt down and clamps it at 0.
                                    // From genCnt 1 this returns to the plain slot list. The
                                    // soft-key layout returns to 3, or to 9 for clear and trial
                                    // saves.
                                    app.genCnt--;
                                    if (app.genCnt < 0) {
                                        app.genCnt = 0;
                                    }
                                }
                            } else {
                                snd_req_sub(app, KEY_DIR_5, 1);
                                if (app.clr_save_flg == 0) {
                                    app.sftKeyChg = 3;
                                } else {
                                    app.sftKeyChg = 9;
                                    app.sftKeyChg2 = 0;
                                }
                                if (app.taiken_save_flg != 0) {
                                    app.sftKeyChg = 9;
                                    app.sftKeyChg2 = 0;
                                }
                                app.genCnt--;
                                if (app.genCnt < 0) {
                                    app.genCnt = 0;
                                }
                            }
                        } else if ((app.joyCnt & 192L) != 0L && app.genCnt <= 2) {
                            // Held left/right keys toggle genFlg between 0 and 1: (genFlg + 1) & 1
                            // maps 0 to 1 and 1 to 0.
                            app.genFlg = (sbyte)(app.genFlg + 1 & 1);
                            snd_req_sub(app, KEY_DIR_3, 1);
                        }
                        // While the prompt is open, the frame ends here unless genCnt is still 1.
                        // Either way, the title block below cannot act because it requires genCnt
                        // 0.
                        if (app.genCnt != 1) {
                            return;
                        }
                    }
                }
            } else if (app.sys_menu_pha == KEY_DIR_14) {
                // The game time is sampled once, before any input is read. The same value is
                // passed to every game_save call in this frame.
                gameTime = now_get_game_time(app);
                // Touch selection works as in the title prompt. In touch mode a single tap both
                // picks and confirms; with keys, a tap on a new answer only moves the cursor.
                if ((app.joyTrg & 196608L) != 0L) {
                    keyIdx = get_sc_key_idx(app.joyTrg & 196608L) - 4;
                    if (app.selAsk != keyIdx) {
                        app.selAsk = keyIdx;
                        sel_ctrl_init(app, 1, app.selAsk, 2);
                        if (touch_mode == 0) {
                            snd_req_sub(app, KEY_DIR_3, 1);
                        } else {
                            touchSelect = 1;
                        }
                    } else {
                        touchSelect = 1;
                    }
                } else {
                    // Without a touch this frame, sel_ctrl reads the cursor from the usual key
                    // handling.
                    app.selAsk = sel_ctrl(app);
                }
                // Soft1 cancels back to the slot list without saving. Setting phaseChanged stops
                // the bottom title block from treating the same Soft1 press as a request to leave.
                if ((app.joyTrg & _KEY_DIR_SOFT1) != 0L) {
                    snd_req_sub(app, KEY_DIR_5, 1);
                    app.sys_menu_pha = KEY_DIR_13;
                    phaseChanged = 1;
                    if (app.clr_save_flg != 0) {
                        app.sftKeyChg = 9;
                    }
                    app.sftKeyChg2 = 0;
                } else if ((app.joyTrg & _KEY_DIR_SELECT) != 0L || touchSelect != 0) {
                    // The phase is reset to the list before the save, so a "No" answer (selAsk 1)
                    // simply returns to the list. The result phases are set afterwards and
                    // override it.
                    app.sys_menu_pha = KEY_DIR_13;
                    phaseChanged = 1;
                    app.joy_wait = 3L;
                    snd_req_sub(app, KEY_DIR_4, 1);
                    if (app.clr_save_flg != 0 || app.taiken_save_flg != 0) {
                        app.sftKeyChg = 9;
                    }
                    // In the shop or review flow outside the shop screen, scr_hensu 7, 276 and 277
                    // are forced to 1, 0, 0 just for the duration of the save. Afterwards they are
                    // restored from keep_msg_game, so the saved data holds these values instead of
                    // the live ones.
                    if (app.selAsk == 0) {
                        if (app.kakin_jump_flg != 0 || app.review_flg != 0) {
                            if (app.kakin_shop_flg == 0) {
                                app.scr_hensu[7] = 1;
                                app.scr_hensu[276] = 0;
                                app.scr_hensu[277] = 0;
                            }
                        }
                        // startGameTime is reset before saving, while the elapsed time to store
                        // comes from gameTime captured at the start of the frame.
                        app.startGameTime = currentTimeMillis();
                        // Only the chosen slot's result decides between success (KEY_DIR_15) and
                        // failure (KEY_DIR_16). Slot 3 is written every time, and slot 4 also for
                        // clear saves, but their results are not checked.
                        result = game_save(app, gameTime, app.menu_sel);
                        game_save(app, gameTime, 3);
                        if (app.clr_save_flg != 0) {
                            game_save(app, gameTime, 4);
                        }
                        save_item_make(app);
                        if (result > 0) {
                            app.sys_menu_pha = KEY_DIR_15;
                            analytics_item_send(app);
                        } else {
                            app.sys_menu_pha = KEY_DIR_16;
                        }
                        // menu_ret_cancel_flg stays 1 while the result message is up. It is
                        // cleared again when the message is dismissed.
                        menu_ret_cancel_flg = 1;
                        // After saving from the shop flow, kakin_shop_flg becomes 3, which keeps
                        // the cptDrw bit set at the top of each frame.
                        if (app.kakin_jump_flg != 0 || app.review_flg != 0) {
                            if (app.kakin_shop_flg == 0) {
                                app.scr_hensu[276] = app.keep_msg_game[0];
                                app.scr_hensu[277] = app.keep_msg_game[1];
                                app.scr_hensu[7] = app.keep_msg_game[2];
                            } else {
                                app.kakin_shop_flg = 3;
                            }
                        }
                    }
                }
            } else if (app.sys_menu_pha == KEY_DIR_16) {
                // Any key in the 5376 mask closes the failure message. Soft1 plays the cancel
                // sound and the other keys play the confirm sound.
                if ((app.joyTrg & 5376L) != 0L) {
                    if ((app.joyTrg & _KEY_DIR_SOFT1) != 0L) {
                        snd_req_sub(app, KEY_DIR_5, 1);
                    } else {
                        snd_req_sub(app, KEY_DIR_4, 1);
                    }
                    if (app.clr_save_flg == 0) {
                        app.sftKeyChg = 3;
                    } else {
                        app.sftKeyChg = 9;
                    }
                    if (app.taiken_save_flg != 0) {
                        app.sftKeyChg = 9;
                    }
                    // Dismissing the message clears the title prompt and returns to the slot list.
                    app.genCnt = 0;
                    app.sftKeyChg2 = 0;
                    app.sys_menu_pha = KEY_DIR_13;
                    app.joy_wait = 3L;
                    menu_ret_cancel_flg = 0;
                    phaseChanged = 1;
                    // In the shop or review flow with a nonzero shop flag, the flag becomes 2,
                    // which menu_save_ret later uses to rebuild the shop menu.
                    if (app.kakin_jump_flg != 0 || app.review_flg != 0) {
                        if (app.kakin_shop_flg != 0) {
                            app.kakin_shop_flg = 2;
                        }
                    }
                }
            } else if ((app.joyTrg & 5376L) != 0L) {
                // Any other phase, such as the success message, is closed by the same keys as the
                // failure message.
                if ((app.joyTrg & _KEY_DIR_SOFT1) != 0L) {
                    snd_req_sub(app, KEY_DIR_5, 1);
                } else {
                    snd_req_sub(app, KEY_DIR_4, 1);
                }
                if (app.clr_save_flg == 0) {
                    app.sftKeyChg = 3;
                } else {
                    app.sftKeyChg = 9;
                }
                if (app.taiken_save_flg != 0) {
                    app.sftKeyChg = 9;
                }
                app.genCnt = 0;
                app.sftKeyChg2 = 0;
                app.sys_menu_pha = KEY_DIR_13;
                app.joy_wait = 3L;
                menu_ret_cancel_flg = 0;
                phaseChanged = 1;
                if (app.kakin_jump_flg != 0 || app.review_flg != 0) {
                    // menu_save_ret runs after sys_menu_pha is already KEY_DIR_13, so it takes its
                    // list path: it restores the selection state and calls kill_menu. When
                    // kakin_shop_flg is 2, it also clears review_flg and kakin_jump_flg before
                    // they are read just below.
                    menu_save_ret(app);
                    if (app.review_flg == 0 && app.kakin_jump_flg != 3) {
                        // kakin_req_flg is derived before kakin_jump_flg is cleared: for example,
                        // a jump flag of 1 requests 6. Review saves and jump flag 3 send no
                        // request.
                        kakin_req_flg = app.kakin_jump_flg + 5;
                        back_draw_cnt = 3;
                    }
                    app.selSys = 0;
                    app.selGrp = 0;
                    app.kakin_jump_flg = 0;
                    // With no shop screen behind this one, the menu flags, bit 32 of cptDrw (since
                    // -33 is ~32) and scr_hensu 7 are cleared. Otherwise the shop flag returns to
                    // 1.
                    if (app.kakin_shop_flg == 0) {
                        app.mnuFlg = 0;
                        app.cptDrw &= -33;
                        app.scr_hensu[7] = 0;
                    } else {
                        app.kakin_shop_flg = 1;
                    }
                    app.sftKeyChg = 3;
                    app.sftKeyChg2 = 0;
                    if (app.review_flg != 0) {
                        review_jump_set(app);
                    } else if (japan) {
                        app.menu_title = "課金ショップ";
                    } else {
                        app.menu_title = "Online Shop";
                    }
                    sel_ctrl_init(app, 0, app.selGrp, 4);
                }
            }
        }
        // Handles Soft1 on the list when the screen came from the title. phaseChanged rules out a
        // press that already closed a dialog this frame, and genCnt 0 rules out an open prompt.
        if (app.title_jump != 0 && app.menu_act_time == 0 && phaseChanged == 0 && app.sys_menu_pha == KEY_DIR_13 && app.genCnt == 0 && (app.joyTrg & _KEY_DIR_SOFT1) != 0L) {
            snd_req_sub(app, KEY_DIR_5, 1);
            // A normal save returns straight to the previous game phase. It restores the bk_
            // selection fields, game phase and BGM, and clears flags 16 and 32 of mnuFlg (-49 is
            // ~48).
            if (app.clr_save_flg == 0 && app.taiken_save_flg == 0) {
                app.selNum = app.bk_selNum;
                app.selVec = app.bk_selVec;
                app.selMax = app.bk_selMax;
                app.selXlen = app.bk_selXlen;
                app.selLoopMode = app.bk_selLoopMode;
                app.gamPha = app.bk_gamPha;
                bgm_req(app, app.bk_bgm);
                app.sftKeyChg = 3;
                app.sftKeyChg2 = 0;
                if (app.title_jump != 0) {
                    app.sftKeyChg2 = KEY_DIR_8;
                    app.sync_time = KEY_DIR_ALL;
                    app.mnuFlg &= -49;
                    app.map_rewrite_flg = 1;
                    app.scr_hensu[7] = 0;
                }
                sel_ctrl_sub_init(app, 1, app.selSys, 5, 1, 1);
                app.title_jump = 0;
            } else {
                // Clear and trial saves ask first. The prompt opens with genCnt 1 and genFlg 1,
                // the answer that does not leave.
                app.genCnt = 1;
                app.genFlg = 1;
                app.sftKeyChg = 3;
                app.sftKeyChg2 = 0;
            }
        }
    }
    /// <summary>
    /// Draws the save screen: the page window, one or two slot pages, then a phase-dependent
    /// overlay on a translucent full-screen fill. It uses fixed 960×640 layout coordinates and
    /// reads the state set by menu_save_ctrl.
    /// </summary>
    private void menu_save_draw(gameSystem.GameLib app) {
        string[] msg = new string[2];
        int loop, page;
        int pageCount = 1;
        int offX = 0;
        int offY = 0;
        int x, y;
        int dir = 1;
        snd_on_off_chk(app);
        // page starts at the current cursor page and is shifted inside the loop when a
        // neighbouring page is drawn.
        page = app.menu_csr;
        menu_title_draw(app, 333, 7);
        page_window_draw(app, 480, 75, KEY_DIR_26, KEY_DIR_ANA_ALL, 3, app.menu_csr, app.menu_pos_add_x, 960);
        window_draw(app, KEY_DIR_12, 130, 916, 412, USER_KEY_BUTTON_MAX, 11, 100);
        drag_area_set(0, 0, 0, 960, 640, 0, 0, 0, 0, 0, 0, 0, 0);
        // A nonzero menu_pos_add_x means a swipe is in progress. Pending draws are flushed, and
        // the layer is reinitialised with the screen offset and clipping off. Two pages are then
        // drawn so the neighbour slides in; this is undone after the loop.
        if (app.menu_pos_add_x != 0) {
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer], (float)(offX + screen_ofx), (float)(offY - screen_ofy), 960f, 640f, 480f, 320f);
            clip_enable_flg = false;
            offX -= 0 + screen_ofx;
            offY -= 0 + screen_ofy;
            pageCount = 2;
        }
        for (loop = 0; loop < pageCount; loop++) {
            x = offX + 480 + app.menu_pos_add_x;
            // The second page is the previous one when dragging right, and the next one otherwise.
            // For example, with menu_csr 1 and add_x 200, page 1 is drawn at x 680 and page 0 at x
            // 680 − 960 = −280.
            if (loop != 0 && app.menu_pos_add_x > 0) {
                dir = -1;
            }
            page += loop * dir;
            x += 960 * (loop * dir);
            y = offY + 130;
            __setColor(app, 16756736);
            setShadowColor(app, 0);
            drawString_sub(app, app.menu_one_page_data[page], x, y + KEY_DIR_8, 9);
            if (japan) {
                drawString_sub(app, "進行中のストーリー", x, y + KEY_DIR_8 + 96, 9);
                drawString_sub(app, "プレイ時間", x, y + KEY_DIR_8 + 192, 9);
            } else {
                drawString_sub(app, "Story ", x, y + KEY_DIR_8 + 96, 9);
                drawString_sub(app, "Play Time: ", x, y + KEY_DIR_8 + 192, 9);
            }
            // Element 0 of a sav_tmp_dat row being nonzero marks a slot with data. Empty slots
            // show a dash line and a blank time.
            if (app.sav_tmp_dat[page][0] != 0) {
                __setColor(app, 16777215);
                // The gold figure joins two halves: element 7, masked to 16 bits and shifted by
                // KEY_DIR_4, OR-ed with the low 16 bits of element 6.
                draw_kazu_str_sub(app, (app.sav_tmp_dat[page][7] & 65535) << KEY_DIR_4 | app.sav_tmp_dat[page][6] & 65535, 1, x + 314, y + KEY_DIR_0, 1, 8, KEY_DIR_7);
                __setColor(app, 16756736);
                if (japan) {
                    drawString_sub(app, "ＧＯＬＤ", x + 342, y + KEY_DIR_0, 8);
                } else {
                    drawString_sub(app, "Gold", x + 342, y + KEY_DIR_0, 8);
                }
                __setColor(app, 16777215);
                // A negative story index skips the quest name, and a nonnegative one is used
                // directly to index the quest name table.
                if (app.sav_tmp_dat[page][4] >= 0) {
                    if (japan) {
                        drawString_sub(app, "ＮＯ．" + quest_name_tbl[(int)app.sav_tmp_dat[page][4]], x, y + 72 + 96, 9);
                    } else {
                        drawString_sub(app, "No: " + e_quest_name_tbl[(int)app.sav_tmp_dat[page][4]], x, y + 72 + 96, 9);
                    }
                }
                // Element 2 and the two bytes of element 3 are passed as three time fields. For
                // example, 0x0A1E in element 3 splits into 10 and 30.
                time_draw(app, x - KEY_DIR_7 + 85, y + 72 + 192, app.sav_tmp_dat[page][2], app.sav_tmp_dat[page][3] >> 8 & 255, app.sav_tmp_dat[page][3] & 255);
            } else {
                __setColor(app, 16777215);
                drawString_sub(app, "－－－－－－－－－－", x - KEY_ALL_WORK_IDX, y + 72 + 96, 8);
                time_draw(app, x - KEY_DIR_7 + 85, y + 72 + 192, -1, -1, -1);
            }
            save_item_draw(app, page, x, y, page);
        }
        // Restores normal layer setup and clipping after a swipe frame.
        if (app.menu_pos_add_x != 0) {
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer]);
            clip_enable_flg = true;
        }
        if (app.sys_menu_pha == KEY_DIR_13) {
            // The title prompt is drawn only while genCnt is 1. The cursor index passed is (genFlg
            // + 1) & 1, the inverse of genFlg.
            if (app.genCnt != 0 && app.genCnt == 1) {
                if (japan) {
                    msg[0] = "タイトルに戻りますか？";
                } else {
                    msg[0] = "Return to title?";
                }
                msg[1] = string.Empty;
                fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
                if (japan) {
                    sel_window_draw(app, KEY_DIR_ANA_ALL, 205, msg, ask_str, 2, app.genFlg + 1 & 1, KEY_DIR_5, 1);
                } else {
                    sel_window_draw(app, KEY_DIR_ANA_ALL, 205, msg, e_ask_str, 2, app.genFlg + 1 & 1, KEY_DIR_5, 1);
                }
            }
        } else if (app.sys_menu_pha == KEY_DIR_14) {
            if (japan) {
                // The message depends on whether the chosen slot already holds data. The slot
                // number shown comes from num_str_large at menu_sel + 1, so slot 0 is shown as
                // entry 1.
                if (app.sav_tmp_dat[app.menu_sel][0] != 0) {
                    msg[0] = string.Format("データ．{0}を上書きしてセーブしますか？", (object)num_str_large[app.menu_sel + 1]);
                } else {
                    msg[0] = string.Format("データ．{0}にセーブしますか？", (object)num_str_large[app.menu_sel + 1]);
                }
            } else if (app.sav_tmp_dat[app.menu_sel][0] != 0) {
                msg[0] = string.Format("Overwrite?", (object)num_str_large[app.menu_sel + 1]);
            } else {
                msg[0] = string.Format("Save to File {0}?", (object)num_str_large[app.menu_sel + 1]);
            }
            msg[1] = string.Empty;
            fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
            if (japan) {
                sel_window_draw(app, KEY_DIR_ANA_ALL, 205, msg, menu_sel_ans_str_tbl[6], 2, app.selAsk + 1 & 1, KEY_DIR_5, 1);
            } else {
                sel_window_draw(app, KEY_DIR_ANA_ALL, 205, msg, e_menu_sel_ans_str_tbl[6], 2, app.selAsk + 1 & 1, KEY_DIR_5, 1);
            }
        } else if (app.sys_menu_pha == KEY_DIR_16) {
            window_draw(app, KEY_DIR_ANA_ALL, 205, 860, 230, 1, 6, 100);
            __setColor(app, 16777215);
            setShadowColor(app, 0);
            if (japan) {
                msg[0] = string.Format("データ．{0}にセーブできませんでした｡", (object)num_str_large[app.menu_sel + 1]);
                drawString_sub(app, msg[0], 480, 294, 9);
                drawString_sub(app, "空き容量や設定等をご確認ください。", 480, 320, 9);
            } else {
                msg[0] = string.Format("Could not save to File {0}.", (object)num_str_large[app.menu_sel + 1]);
                drawString_sub(app, msg[0], 480, 294, 9);
                drawString_sub(app, "Please check settings and available memory.", 480, 320, 9);
            }
            // The blinking pattern steps through 5 frames, 355 to 359, changing every 4 ticks. For
            // example, sysTim 13 gives 13 / 4 = 3, so frame 358.
            draw_ptn(app, 94, 860, 355 + app.sysTim / 4 % 5);
            sys_key_req(KEY_DIR_0, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
        } else {
            window_draw(app, KEY_DIR_ANA_ALL, 205, 860, 230, 1, 6, 100);
            __setColor(app, 16777215);
            setShadowColor(app, 0);
            if (japan) {
                msg[0] = string.Format("データ．{0}にセーブしました｡", (object)num_str_large[app.menu_sel + 1]);
            } else {
                msg[0] = string.Format("Saved to File {0}.", (object)num_str_large[app.menu_sel + 1]);
            }
            drawString_sub(app, msg[0], 480, 307, 9);
            draw_ptn(app, 94, 860, 355 + app.sysTim / 4 % 5);
            sys_key_req(KEY_DIR_0, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
        }
    }
    /// <summary>
    /// Backs out of the save screen. It is also called directly by menu_save_ctrl after a shop or
    /// review save. On the list phase it restores the selection saved in the bk_ fields and closes
    /// the menu; on the confirmation phase it only returns to the list.
    /// </summary>
    private void menu_save_ret(gameSystem.GameLib app) {
        kakin_point_henkou = false;
        if (app.kakin_shop_flg == 2 || app.kakin_shop_flg == 3) {
            app.cptDrw |= 67108864;
        }
        // kill_menu is reached only from this list phase, after the selection and menu title have
        // been restored.
        if (app.sys_menu_pha == KEY_DIR_13) {
            app.selNum = app.bk_selNum;
            app.selVec = app.bk_selVec;
            app.selMax = app.bk_selMax;
            app.selXlen = app.bk_selXlen;
            app.selLoopMode = app.bk_selLoopMode;
            sel_ctrl_sub_init(app, 1, app.selSys, 5, 1, 1);
            app.sub_cock_draw_cancel_flg = 0;
            // Shop flag 2 means the save came from the shop. The shop's selection is restored from
            // selEqu, selUse and selSubMnu, and its title is set to Buy or Online Shop depending
            // on selUse.
            if (app.kakin_shop_flg == 2) {
                app.kakin_shop_flg = 1;
                app.sftKeyChg = 3;
                app.sftKeyChg2 = 0;
                if (app.selUse == 0) {
                    if (japan) {
                        app.menu_title = "購入";
                    } else {
                        app.menu_title = "Buy";
                    }
                } else if (japan) {
                    app.menu_title = "課金ショップ";
                } else {
                    app.menu_title = "Online Shop";
                }
                app.review_flg = 0;
                app.kakin_jump_flg = 0;
                app.map_rewrite_flg = 1;
                app.selSys = app.selEqu;
                app.selGrp = app.selUse;
                app.selAsk = app.selSubMnu;
                sel_ctrl_init(app, 0, app.selGrp, 4);
            } else if (app.review_flg != 0) {
                if (japan) {
                    app.menu_title = "レビュー";
                } else {
                    app.menu_title = "Review";
                }
            } else {
                chk_fld_menu_enable(app, app.shop_item_list);
            }
            kill_menu();
        } else if (app.sys_menu_pha == KEY_DIR_14) {
            // On the confirmation phase, back only closes the dialog. The clear-save soft-key
            // layout 9 is kept where it applies.
            app.sys_menu_pha = KEY_DIR_13;
            if (app.clr_save_flg != 0) {
                app.sftKeyChg = 9;
            }
            app.sftKeyChg2 = 0;
        }
    }
    /// <summary>
    /// Prepares the load screen. It backs up the caller's selection state into the bk_ fields,
    /// which menu_load_ctrl and menu_load_ret restore, and starts on the slot list phase KEY_DIR_9.
    /// </summary>
    private void menu_load_init(gameSystem.GameLib app) {
        app.bk_selNum = app.selNum;
        app.bk_selVec = app.selVec;
        app.bk_selMax = app.selMax;
        app.bk_selXlen = app.selXlen;
        app.bk_selLoopMode = app.selLoopMode;
        // The starting page comes from element 4 of sys_save.
        app.menu_csr = app.sys_save[4];
        app.selSys = 1;
        app.menu_idx_start = 0;
        save_item_make(app);
        app.sftKeyChg = 3;
        app.genFlg = 0;
        app.selGrp = 1;
        // Inside the game the screen is pushed as a menu with its ctrl, draw and return handlers.
        // From the title it runs as game phase KEY_DIR_9 over a backup image instead.
        if (app.title_jump == 0) {
            add_menu(new gameSystem.Delegate(menu_load_ctrl), new gameSystem.Delegate(menu_load_draw), new gameSystem.Delegate(menu_load_ret));
            app.sub_cock_draw_cancel_flg = 1;
        } else {
            app.sftKeyChg2 = 0;
            app.gamPha = KEY_DIR_9;
            menu_bup_img_set(app);
        }
        // selEqu holds the page count: three slots, plus a fourth page only when row 3 of
        // sav_tmp_dat holds data.
        app.selEqu = 3;
        if (app.sav_tmp_dat[3][0] != 0) {
            app.selEqu = 4;
        }
        if (japan) {
            app.menu_title = "ロード";
        } else {
            app.menu_title = "Load";
        }
        app.menu_pos_add_x = 0;
        app.menu_pos_spd_x = 0;
        app.sys_menu_pha = KEY_DIR_9;
    }
    /// <summary>
    /// Runs one frame of the load screen. The flow is: slot list (KEY_DIR_9), then confirmation
    /// (KEY_DIR_10), then game_load. There is a two-frame exit back to the title when the screen
    /// came from there.
    /// </summary>
    private void menu_load_ctrl(gameSystem.GameLib app) {
        int keyIdx;
        int touchSelect = 0;
        int phaseChanged = 0;
        // title_menu_end_flg blocks all input here while an exit to the title is pending.
        if (app.menu_act_time == 0 && app.title_menu_end_flg == 0) {
            if (app.sys_menu_pha == KEY_DIR_9) {
                menu_flick_chk(app, app.menu_csr, app.selEqu - 1);
                if (app.genCnt == 0 && (app.selGrp != 0 || app.title_jump != 0)) {
                    app.menu_sel = menu_proc(app, app.menu_one_page_data, app.selEqu, app.selEqu, -1, -1, 95, 0, -1, app.cur_col, -1, USER_KEY_BUTTON_MAX, 3);
                } else {
                    app.menu_sel = -1;
                }
                menu_flick_ctrl(app, ref app.menu_csr, 1);
                if (app.selGrp != 0 || app.title_jump != 0) {
                    // Only slots with data open the confirmation, so picking an empty slot does
                    // nothing.
                    if (app.menu_sel != -1 && (app.joyTrg & 768L) == 0L && app.sav_tmp_dat[app.menu_sel][0] != 0) {
                        app.selAsk = 0;
                        sel_ctrl_init(app, 1, app.selAsk, 2);
                        app.sys_menu_pha = KEY_DIR_10;
                        app.sftKeyChg2 = 0;
                    }
                }
            } else if (app.sys_menu_pha == KEY_DIR_10) {
                // Touch selection works as on the save screen: in touch mode a tap confirms at
                // once, while with keys a new answer only moves the cursor.
                if ((app.joyTrg & 196608L) != 0L) {
                    keyIdx = get_sc_key_idx(app.joyTrg & 196608L) - 4;
                    if (app.selAsk != keyIdx) {
                        app.selAsk = keyIdx;
                        sel_ctrl_init(app, 1, app.selAsk, 2);
                        if (touch_mode == 0) {
                            snd_req_sub(app, KEY_DIR_3, 1);
                        } else {
                            touchSelect = 1;
                        }
                    } else {
                        touchSelect = 1;
                    }
                } else {
                    app.selAsk = sel_ctrl(app);
                }
                // Soft1 returns to the list. phaseChanged keeps the bottom block from also
                // starting a title exit in the same frame.
                if ((app.joyTrg & _KEY_DIR_SOFT1) != 0L) {
                    snd_req_sub(app, KEY_DIR_5, 1);
                    app.sys_menu_pha = KEY_DIR_9;
                    phaseChanged = 1;
                    app.sftKeyChg2 = 0;
                } else if ((app.joyTrg & _KEY_DIR_SELECT) != 0L || touchSelect != 0) {
                    snd_req_sub(app, KEY_DIR_4, 1);
                    phaseChanged = 1;
                    // Answer 1 returns to the list, and any other answer loads.
                    if (app.selAsk == 1) {
                        app.sys_menu_pha = KEY_DIR_9;
                        app.sftKeyChg2 = 0;
                    } else {
                        // Before loading, sound is stopped and image sets 1, 2, 9 and 3 are
                        // deleted.
                        app.sync_time = KEY_DIR_ALL;
                        snd_stop(app, 0);
                        image_delete(app, 1);
                        image_delete(app, 2);
                        image_delete(app, 9);
                        image_delete(app, 3);
                        // If a battle jump spent points (btl_shouhi_agp_num), they are added back
                        // into kakin_hensu. It is then saved, the point display is updated, and
                        // the count is zeroed, so the refund happens once.
                        if (app.btl_jump != 0 && app.btl_shouhi_agp_num != 0) {
                            sint_add(app, app.kakin_hensu, 0, app.btl_shouhi_agp_num);
                            data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
                            kakin_point_update(app);
                            app.btl_shouhi_agp_num = 0;
                        }
                        // Pages 0 to 2 load their own slot, and the fourth page loads slot 4.
                        if (app.menu_sel < 3) {
                            game_load(app, app.menu_sel);
                        } else {
                            game_load(app, 4);
                        }
                        // Outside the title flow every open menu is closed after loading. From the
                        // title, the title flow stays in charge.
                        app.not_flip_cnt = 1;
                        if (app.title_jump == 0) {
                            kill_menu_all();
                        }
                    }
                }
            }
        }
        // Exiting to the title takes two frames. Soft1 on the list sets title_menu_end_flg and
        // clears the soft keys. The next call, with input now blocked, restores the bk_ selection
        // state, game phase and BGM, and clears both flags.
        if (app.title_jump != 0 && app.menu_act_time == 0) {
            if (app.title_menu_end_flg != 0) {
                app.selNum = app.bk_selNum;
                app.selVec = app.bk_selVec;
                app.selMax = app.bk_selMax;
                app.selXlen = app.bk_selXlen;
                app.selLoopMode = app.bk_selLoopMode;
                app.gamPha = app.bk_gamPha;
                bgm_req(app, app.bk_bgm);
                app.sftKeyChg = 3;
                app.sftKeyChg2 = 0;
                if (app.title_jump != 0) {
                    app.sftKeyChg2 = 0;
                    // sftKeyChg2 ends at 7; the zero written just before is replaced.
                    app.sftKeyChg2 = 7;
                }
                sel_ctrl_sub_init(app, 1, app.selSys, 5, 1, 1);
                app.map_rewrite_flg = 1;
                app.title_jump = 0;
                app.title_menu_end_flg = 0;
            } else if (phaseChanged == 0 && app.sys_menu_pha == KEY_DIR_9 && app.genCnt == 0 && (app.joyTrg & _KEY_DIR_SOFT1) != 0L) {
                snd_req_sub(app, KEY_DIR_5, 1);
                app.title_menu_end_flg = 1;
                app.sftKeyChg = 0;
            }
        }
    }
    /// <summary>
    /// Draws the load screen. It uses the same page layout and swipe handling as menu_save_draw,
    /// but takes its page count from selEqu, and its only overlay is the load confirmation.
    /// </summary>
    private void menu_load_draw(gameSystem.GameLib app) {
        string[] msg = new string[2];
        int loop, page;
        int pageCount = 1;
        int offX = 0;
        int offY = 0;
        int x, y;
        int dir = 1;
        snd_on_off_chk(app);
        page = app.menu_csr;
        menu_title_draw(app, 333, 7);
        // The page window takes selEqu as its page count, so the fourth page appears only when
        // that slot holds data.
        page_window_draw(app, 480, 75, KEY_DIR_26, KEY_DIR_ANA_ALL, app.selEqu, app.menu_csr, app.menu_pos_add_x, 960);
        window_draw(app, KEY_DIR_12, 130, 916, 412, USER_KEY_BUTTON_MAX, 11, 100);
        drag_area_set(0, 0, 0, 960, 640, 0, 0, 0, 0, 0, 0, 0, 0);
        if (app.menu_pos_add_x != 0) {
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer], (float)(offX + screen_ofx), (float)(offY - screen_ofy), 960f, 640f, 480f, 320f);
            clip_enable_flg = false;
            offX -= 0 + screen_ofx;
            offY -= 0 + screen_ofy;
            pageCount = 2;
        }
        // Works as in menu_save_draw: during a swipe the neighbouring page is drawn 960 pixels to
        // the left or right.
        for (loop = 0; loop < pageCount; loop++) {
            x = offX + 480 + app.menu_pos_add_x;
            if (loop != 0 && app.menu_pos_add_x > 0) {
                dir = -1;
            }
            page += loop * dir;
            x += 960 * (loop * dir);
            y = offY + 130;
            __setColor(app, 16756736);
            setShadowColor(app, 0);
            drawString_sub(app, app.menu_one_page_data[page], x, y + KEY_DIR_8, 9);
            if (japan) {
                drawString_sub(app, "進行中のストーリー", x, y + KEY_DIR_8 + 96, 9);
                drawString_sub(app, "プレイ時間", x, y + KEY_DIR_8 + 192, 9);
            } else {
                drawString_sub(app, "Story ", x, y + KEY_DIR_8 + 96, 9);
                drawString_sub(app, "Play Time: ", x, y + KEY_DIR_8 + 192, 9);
            }
            if (app.sav_tmp_dat[page][0] != 0) {
                __setColor(app, 16777215);
                draw_kazu_str_sub(app, (app.sav_tmp_dat[page][7] & 65535) << KEY_DIR_4 | app.sav_tmp_dat[page][6] & 65535, 1, x + 314, y + KEY_DIR_0, 1, 8, KEY_DIR_7);
                __setColor(app, 16756736);
                if (japan) {
                    drawString_sub(app, "ＧＯＬＤ", x + 342, y + KEY_DIR_0, 8);
                } else {
                    drawString_sub(app, "Gold", x + 342, y + KEY_DIR_0, 8);
                }
                __setColor(app, 16777215);
                if (app.sav_tmp_dat[page][4] >= 0) {
                    if (japan) {
                        drawString_sub(app, "ＮＯ．" + quest_name_tbl[(int)app.sav_tmp_dat[page][4]], x, y + 72 + 96, 9);
                    } else {
                        drawString_sub(app, "No: " + e_quest_name_tbl[(int)app.sav_tmp_dat[page][4]], x, y + 72 + 96, 9);
                    }
                }
                time_draw(app, x - KEY_DIR_7 + 85, y + 72 + 192, app.sav_tmp_dat[page][2], app.sav_tmp_dat[page][3] >> 8 & 255, app.sav_tmp_dat[page][3] & 255);
            } else {
                __setColor(app, 16777215);
                drawString_sub(app, "－－－－－－－－－－", x - KEY_ALL_WORK_IDX, y + 72 + 96, 8);
                time_draw(app, x - KEY_DIR_7 + 85, y + 72 + 192, -1, -1, -1);
            }
            save_item_draw(app, page, x, y, page);
        }
        if (app.menu_pos_add_x != 0) {
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer]);
            clip_enable_flg = true;
        }
        if (app.sys_menu_pha == KEY_DIR_10) {
            if (japan) {
                // Pages 0 to 2 are named by slot number, and the fourth page is labelled as clear
                // data.
                if (app.menu_sel < 3) {
                    msg[0] = string.Format("データ．{0}をロードしますか？", (object)num_str_large[app.menu_sel + 1]);
                } else {
                    msg[0] = "クリアデータをロードしますか？";
                }
                // The warning that current progress will be lost appears only in game. From the
                // title the second line is blank.
                if (app.title_jump == 0) {
                    msg[1] = "注意：現在のプレイ状況は失われます！";
                } else {
                    msg[1] = string.Empty;
                }
            } else {
                if (app.menu_sel < 3) {
                    msg[0] = string.Format("Load File {0}?", (object)num_str_large[app.menu_sel + 1]);
                } else {
                    msg[0] = "Load Clear Data?";
                }
                if (app.title_jump == 0) {
                    msg[1] = "Caution: The current data will be lost!";
                } else {
                    msg[1] = string.Empty;
                }
            }
            fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
            if (japan) {
                sel_window_draw(app, KEY_DIR_ANA_ALL, 205, msg, menu_sel_ans_str_tbl[7], 2, app.selAsk + 1 & 1, KEY_DIR_5, 1);
            } else {
                sel_window_draw(app, KEY_DIR_ANA_ALL, 205, msg, e_menu_sel_ans_str_tbl[7], 2, app.selAsk + 1 & 1, KEY_DIR_5, 1);
            }
        }
    }
    /// <summary>
    /// Backs out of the load screen. On the list it restores the backed-up selection, clears
    /// title_jump, sets the System title and closes the menu. On the confirmation it only returns
    /// to the list.
    /// </summary>
    private void menu_load_ret(gameSystem.GameLib app) {
        if (app.sys_menu_pha == KEY_DIR_9) {
            app.selNum = app.bk_selNum;
            app.selVec = app.bk_selVec;
            app.selMax = app.bk_selMax;
            app.selXlen = app.bk_selXlen;
            app.selLoopMode = app.bk_selLoopMode;
            sel_ctrl_sub_init(app, 1, app.selSys, 5, 1, 1);
            app.title_jump = 0;
            app.sub_cock_draw_cancel_flg = 0;
            if (japan) {
                app.menu_title = "SYSTEM";
            } else {
                app.menu_title = "System";
            }
            kill_menu();
        } else if (app.sys_menu_pha == KEY_DIR_10) {
            app.sys_menu_pha = KEY_DIR_9;
        }
    }
}
