/*
 * Runs the per-frame control, drawing and back-out handlers for the on-screen pad setting screen
 * and the help viewer, plus the set-up step for the item menu. Each screen is a trio of ctrl, draw
 * and ret methods; add_menu registers them, and kill_menu ends them. The ctrl methods read the
 * joy, joyTrg and joyCnt bitfields and change fields on the GameLib object, and the draw methods
 * render from those same fields. The screens reuse general fields: the setting screen keeps the
 * pad offset in selEqu and genCnt, and its pending-save flag in genFlg, while help uses genCnt as
 * its scroll acceleration. Because of this sharing, each ret path clears these fields before
 * leaving.
 */
using System;
using UnityEngine;

public partial class gameSystem
{
    /// <summary>
    /// setting
    /// </summary>
    private void menu_setting_ctrl(GameLib app)
    {
        // Set to 1 when an on-screen shortcut confirms the option that is already selected. The
        // select-key branch below then treats it like a select press.
        int n;
        int sc_pushed, pos, w, h;

        sc_pushed = 0;
        // Base position of the pad sprite. selEqu and genCnt hold x and y offsets from this point,
        // and every clamp below works on base plus offset.
        int dest_x = 44;
        int dest_y = 342 - 2;

        // Input is handled only while menu_act_time is zero and the title menu is not closing.
        if(app.menu_act_time == 0 && app.title_menu_end_flg == 0)
        {
            if(app.selGrp != 0 || app.title_jump != 0)
            {
                // Shortcut bits 0x1000, 0x2000 and 0x4000 count only when no select or move key is
                // held. get_sc_key_idx turns the triggered bit into an option index of 0 to 2.
                if((app.joyCnt&(_KEY_DIR_SELECT | DEF_KEY_MOVE)) == 0 && (app.joyTrg&((0x1000 | 0x2000 | 0x4000))) != 0)
                {
                    n = get_sc_key_idx(app.joyTrg&((0x1000 | 0x2000 | 0x4000)));
                    // Tapping an option other than the current one selects it and plays a sound,
                    // except in touch mode, where selecting and confirming happen in the same tap.
                    // Tapping the option that is already selected confirms it.
                    if(n != app.selAsk)
                    {
                        app.selAsk = n;
                        if(touch_mode == 0)
                        {
                            snd_req_sub(app, 15, 1);
                        }
                        else
                        {
                            sc_pushed = 1;
                        }
                    }
                    else
                    {
                        sc_pushed = 1;
                    }
                }
                // Moving the pad happens when the analog area is held, or when move mode (selItm
                // nonzero) is on and a move key is held.
                if((app.joy & _KEY_DIR_ANA_ALL2) != 0 || (app.selItm != 0 && (app.joy & DEF_KEY_MOVE) != 0))
                {
                    // w and h are the pad sprite's size. When either save option is set, they are
                    // scaled by KEY_ALL_WORK_IDX percent, which matches the scale
                    // menu_setting_draw uses, so the clamps below fit the drawn size.
                    w = get_sys_image_size(2, 0);
                    h = get_sys_image_size(2, 1);
                    if(app.sys_save[KEY_DIR_16] == 3 || app.sys_save[KEY_DIR_30] == 1)
                    {
                        w = w * KEY_ALL_WORK_IDX / 100;
                        h = h * KEY_ALL_WORK_IDX / 100;
                    }
                    if((app.joy & _KEY_DIR_ANA_ALL2) != 0)
                    {
                        // Touch input centres the pad on the touch point. For example, a touch at
                        // x 200 with w 100 gives selEqu = 200 - 50 - 44 = 106. The y offset also
                        // takes off twice screen_ofy.
                        app.selEqu = shared_data.analog_gage_x_w[1] - w / 2 - dest_x;
                        app.genCnt = shared_data.analog_gage_y_w[1] - h / 2 - dest_y - screen_ofy*2;
                    }
                    else
                    {
                        // Each held direction moves the pad by 10 + selUse and then raises selUse
                        // by one, up to 10. Holding a key gives steps of 10, 11 and so on up to 20
                        // per frame. Two keys held in one frame raise selUse twice.
                        if((app.joy & 1) != 0)
                        {
                            app.genCnt -= 10 + app.selUse;
                            app.selUse++;
                            if(app.selUse > 10)
                            {
                                app.selUse = 10;
                            }
                        }
                        if((app.joy & 8) != 0)
                        {
                            app.genCnt += 10 + app.selUse;
                            app.selUse++;
                            if(app.selUse > 10)
                            {
                                app.selUse = 10;
                            }
                        }
                        if((app.joy & 128) != 0)
                        {
                            app.selEqu -= 10 + app.selUse;
                            app.selUse++;
                            if(app.selUse > 10)
                            {
                                app.selUse = 10;
                            }
                        }
                        if((app.joy & 64) != 0)
                        {
                            app.selEqu += 10 + app.selUse;
                            app.selUse++;
                            if(app.selUse > 10)
                            {
                                app.selUse = 10;
                            }
                        }
                    }
                    // Keeps the sprite inside the box: left edge at least KEY_DIR_18, right edge
                    // at most 470, top at least 170, bottom at most 610. For example, genCnt -200
                    // gives 340 - 200 = 140, which is below 170, so genCnt becomes -170.
                    if(dest_x + app.selEqu < KEY_DIR_18)
                    {
                        app.selEqu = KEY_DIR_18 - dest_x;
                    }
                    else if(dest_x + app.selEqu + w > 470)
                    {
                        app.selEqu = 470 - dest_x - w;
                    }

                    if(dest_y + app.genCnt < 170)
                    {
                        app.genCnt = 170 - dest_y;
                    }
                    else if(dest_y + app.genCnt + h > 610)
                    {
                        app.genCnt = 610 - dest_y - h;
                    }
                }
                else if(app.selItm == 0 || sc_pushed == 1)
                {
                    // Selection mode. A select press or a confirming shortcut acts on selAsk: 0 is
                    // Confirm, 1 is Redo and 2 is the transparency button, which matches the order
                    // in menu_setting_draw.
                    if((app.joyTrg&_KEY_DIR_SELECT) != 0 || sc_pushed == 1)
                    {
                        snd_req_sub(app, KEY_DIR_4, 1);
                        // Confirm sets genFlg to mark the position for saving. On the title path,
                        // the position is applied and saved here and the screen stays open.
                        // Otherwise menu_setting_ret sees genFlg, saves the position and closes
                        // the menu.
                        if(app.selAsk == 0)
                        {
                            app.genFlg = 1;
                            if(app.title_jump != 0)
                            {
                                app.genFlg = 0;
                                app.sub_menu_flg = 0;

                                app.selItm = 0;
                                app.selUse = 0;
                                key_pos_chg(app.selEqu, app.genCnt);
                                key_pos_save(app, app.selEqu, app.genCnt);
                            }
                            else
                            {
                                app.selItm = 0;
                                app.selUse = 0;
                                menu_setting_ret(app);
                            }
                        }
                        else if(app.selAsk == 1)
                        {
                            // Redo puts the offsets back to zero. When the sprite is scaled,
                            // genCnt is set so the sprite's bottom edge sits at 610, using 340
                            // plus the scaled height.
                            app.selEqu = 0;
                            app.genCnt = 0;
                            if(app.sys_save[KEY_DIR_16] == 3 || app.sys_save[KEY_DIR_30] == 1)
                            {
                                app.genCnt = 610 - (342 - 2 + get_sys_image_size(2, 1) * KEY_ALL_WORK_IDX / 100);
                            }
                        }
                        else
                        {
                            // Transparency goes up in steps of 10 and wraps from 110 back to 10,
                            // so 100 is followed by 10. The value is written to storage straight
                            // away through data_idx_save.
                            app.sys_save[KEY_DIR_SC_UP] += 10;
                            if(app.sys_save[KEY_DIR_SC_UP] > 100)
                            {
                                app.sys_save[KEY_DIR_SC_UP] = 10;
                            }
                            data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
                        }
                    }
                    else
                    {
                        // Bit 0x0080, the same bit that moves the pad left in move mode, turns
                        // move mode on from selection mode.
                        if((app.joyCnt&0x0080) != 0)
                        {
                            snd_req_sub(app, 15, 1);
                            app.selItm = 1;
                        }
                        else if((app.joyCnt&9) != 0)
                        {
                            // Bits 8 and 1 step selAsk forward or back through 0 to 2, wrapping at
                            // both ends.
                            snd_req_sub(app, 15, 1);
                            if((app.joyCnt&8) != 0)
                            {
                                app.selAsk++;
                                if(app.selAsk > 2)
                                {
                                    app.selAsk = 0;
                                }
                            }
                            else
                            {
                                app.selAsk--;
                                if(app.selAsk < 0)
                                {
                                    app.selAsk = 2;
                                }
                            }
                        }
                    }
                }
                else if((app.joy & DEF_KEY_MOVE) == 0)
                {
                    // With no move key held, selUse goes back to zero, so the next key movement
                    // starts again at a step of 10.
                    app.selUse = 0;
                }
            }
        }
        // On the title path, once title_menu_end_flg is set, the shared fields are cleared and
        // each later frame is handed to menu_option_ctrl.
        if(app.title_jump != 0 && app.menu_act_time == 0)
        {
            if(app.title_menu_end_flg != 0)
            {
                app.sub_menu_flg = 0;
                app.genFlg = 0;
                app.genCnt = 0;
                menu_option_ctrl(app);
            }
            else if((app.joyTrg&_KEY_DIR_SOFT1) != 0)
            {
                if((app.joyTrg&_KEY_DIR_SOFT1) == 0)
                {
                    snd_req_sub(app, 17, 1);
                    app.title_menu_end_flg = 1;
                }
                else
                {
                    snd_req_sub(app, 17, 1);
                    // A SOFT1 press first leaves move mode. A second press drops the unsaved
                    // offsets and clears sub_menu_flg, which brings back the option title.
                    if(app.selItm != 0)
                    {
                        app.selItm = 0;
                    }
                    else
                    {
                        app.genFlg = 0;
                        app.genCnt = 0;
                        app.selEqu = 0;
                        app.sub_menu_flg = 0;
                        if(japan)
                        {
                            app.menu_title = "オプション";
                        }
                        else
                        {
                            app.menu_title = "Option";
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Draws the title and the translucent 440 by 440 placement box, with its top at 170, the same
    /// edge the ctrl clamp uses. It then draws the pad sprite at its current offsets, the
    /// transparency button with its percentage, the instructions and the two action buttons.
    /// </summary>
    private void menu_setting_draw(GameLib app)
    {
        int x;
        int y;
        int pt;
        int num;
        // Index 0 and 1 of these labels match selAsk 0 and 1. The transparency button stands for
        // selAsk 2.
        string[] item = new string[]{"決\u3000定", "やりなおし"};
        string[] item_en = new string[]{"Confirm", "Redo"};

        int dest_x = KEY_DIR_18;
        int dest_y = 342 - 2;
        menu_title_draw(app,333,7);
        fillRectRGB(dest_x - disp_size_ofs, 170 + screen_ofy, 440, 440, -855694593, 0, 1);

        x = KEY_DIR_SC_UP + app.selEqu - disp_size_ofs;
        y = dest_y + app.genCnt + screen_ofy;
        pt = 100;
        // Same scale condition as in menu_setting_ctrl, so the drawn sprite matches the size used
        // for clamping.
        if(app.sys_save[KEY_DIR_16] == 3 || app.sys_save[KEY_DIR_30] == 1)
        {
            pt = pt * KEY_ALL_WORK_IDX / 100;
        }
        // The saved transparency value goes to SprReqSub, so the preview shows the current level
        // as soon as it changes.
        SprReqSub(shared_data.sys_tex_font[2], x, y, -1, -1, -1, -1, 0, 0, pt, pt, 0, -1, 0, app.sys_save[KEY_DIR_SC_UP], 100);
        // Registers the placement box as an input area with sys_key_req, at the same position as
        // the filled rectangle.
        sys_key_req(KEY_DIR_ANA_ALL2, dest_x - disp_size_ofs, 170 + screen_ofy, 440, 440, 1, 2);

        __setColor(app, 0xffffff);
        setShadowColor(app, 0);
        if(japan)
        {
            drawString_sub(app, "操作パッド、ボタンの透明度設定", 715, 154, 9);
        }
        else
        {
            drawString_sub(app, "Transparency Level", 715, 154, 9);
        }

        num = 1;
        pt = 2;
        __setColor(app, 0xffffff);
        // The transparency button is highlighted (flag 0x4001, yellow text, pt 0) only when it is
        // selected, sys_save[KEY_DIR_19] is nonzero and move mode is off.
        if(app.selAsk == 2 && app.sys_save[KEY_DIR_19] != 0 && app.selItm == 0)
        {
            num = 0x4001;
            __setColor(app, (255 << 16) | (255 << 8) | 0x00);
            pt = 0;
        }
        draw_win_cur_area(app, 638, 194, 156, KEY_DIR_ANA_ALL3, num, pt, 14);
        drawString_sub(app, "" + app.sys_save[KEY_DIR_SC_UP] + "%", 715, 207, 9);
        __setColor(app, 0xffffff);
        if(japan)
        {
            drawString_sub(app, "画面左下の操作パッドを", 714, 284, 9);
            drawString_sub(app, "お好みの位置へタップ、もしくは", 714, 314, 9);
            drawString_sub(app, "ドラッグしてください。", 714, 344, 9);
            drawString_sub(app, "左の四角いエリア内であれば", 714, 374, 9);
            drawString_sub(app, "どこでも自由に配置できます。", 714, 404, 9);
        }
        else
        {
            drawString_sub(app, "The D-Pad location can be placed as", 714, 284, 9);
            drawString_sub(app, "desired by tapping or dragging in the", 714, 314, 9);
            drawString_sub(app, "specified area on the left.", 714, 344, 9);
            drawString_sub(app, "", 714, 374, 9);
            drawString_sub(app, "", 714, 404, 9);
        }
        // The two buttons are stacked 80 pixels apart from y 438. They use the same highlight
        // rule, and each is given the shortcut id KEY_DIR_0 + i.
        for(int i = 0; i < 2; i++)
        {
            x = 570;
            y = 438 + i * 80;
            num = 1;
            pt = 2;
            __setColor(app, 0xffffff);
            if(i == app.selAsk && app.sys_save[KEY_DIR_19] != 0 && app.selItm == 0)
            {
                num = 0x4001;
                __setColor(app, (255 << 16) | (255 << 8) | 0x00);
                pt = 0;
            }
            draw_win_cur_area(app, x, y, 294, KEY_DIR_ANA_ALL3, num, pt, KEY_DIR_0 + i);
            if(japan)
            {
                drawString_sub(app, item[i], x + 145, y + KEY_DIR_1, 9);
            }
            else
            {
                drawString_sub(app, item_en[i], x + 145, y + KEY_DIR_1, 9);
            }
        }
    }
    /// <summary>
    /// Back first leaves move mode. Otherwise it saves the position if genFlg is set, sets the
    /// title back to the option menu, clears the shared fields and closes the menu.
    /// </summary>
    private void menu_setting_ret(GameLib app)
    {
        if(app.selItm != 0)
        {
            app.selItm = 0;
        }
        else
        {
            if(app.genFlg != 0)
            {
                key_pos_chg(app.selEqu, app.genCnt);
                key_pos_save(app, app.selEqu, app.genCnt);
            }
            if(japan)
            {
                app.menu_title = "オプション";
            }
            else
            {
                app.menu_title = "Option";
            }
            // These fields are cleared because other screens reuse them; the help ctrl, for
            // example, uses genCnt as its scroll acceleration.
            app.genFlg = 0;
            app.genCnt = 0;
            app.selEqu = 0;
            kill_menu();
        }
    }
    /// <summary>
    /// Resets the help topic and scroll state. Normally it registers the help ctrl, draw and ret
    /// trio; on the title path it changes gamPha instead.
    /// </summary>
    private void menu_help_init(GameLib app)
    {
        app.sftKeyChg = 3;
        app.sftKeyChg2 = 0;
        app.help_idx = app.help_sub_idx = 0;
        app.help_idx_sta = 0;
        app.selGrp = 3;
        GSYS.res_unload_req_flg = 1;
        if(app.title_jump == 0)
        {
            add_menu(menu_help_ctrl, menu_help_draw, menu_help_ret);
            app.sub_cock_draw_cancel_flg = 1;
        }
        else
        {
            app.sftKeyChg2 = KEY_DIR_19;
            app.gamPha = KEY_DIR_6;
        }
        // Sets up cursor selection over the 8 topics, starting at help_sub_idx, which is zero at
        // this point.
        sel_ctrl_sub_init(app, 2, app.help_sub_idx, 8, 2, 1);
        app.sys_menu_pha = 0;
        // help_idx_ana_y of -1 means no drag is under way. menu_help_ctrl uses it to rebase the
        // scroll on the first frame of a drag.
        app.help_idx_ana_y = -1;
        app.help_idx_ana_spd = 0;
        app.genCnt = 0;
        if(japan)
        {
            app.menu_title = "ヘルプ";
        }
        else
        {
            app.menu_title = "Help";
        }
    }
    /// <summary>
    /// Runs in two phases set by sys_menu_pha. In phase 0, the player picks a topic from a list. In
    /// phase 1, the player scrolls through the topic's lines by dragging, flinging, the scroll bar,
    /// line keys or page keys. help_idx_sta is a pixel offset, and menu_help_draw divides it by
    /// KEY_DIR_18 to get the first line shown.
    /// </summary>
    private void menu_help_ctrl(GameLib app)
    {
        int n, pt;
        int ret, posx, posy, toush_x, toush_y, touch_num;

        int sc_pushed = 0;
        int sc_pushed2 = 0;
        if(app.menu_act_time == 0 && app.title_menu_end_flg == 0)
        {
            if(app.selGrp != 0 || app.title_jump != 0)
            {
                if(app.sys_menu_pha == 0)
                {
                    // Shortcut bits in 0x3ff000 count only when no select or move key is held.
                    // Tapping the highlighted topic opens it; tapping another topic moves the
                    // cursor there and sets sel_ctrl up again.
                    if((app.joyCnt & (_KEY_DIR_SELECT | DEF_KEY_MOVE)) == 0 && (app.joyTrg & 0x3ff000) != 0)
                    {
                        n = get_sc_key_idx(app.joyTrg & 0x3ff000);
                        if(n == app.help_sub_idx)
                        {
                            sc_pushed = 1;
                        }
                        else
                        {
                            snd_req_sub(app, KEY_DIR_3, 1);
                            sc_pushed2 = 1;
                            app.help_sub_idx = (sbyte)n;
                            sel_ctrl_sub_init(app, 2, app.help_sub_idx, 8, 2, 1);
                        }
                    }
                    // sc_pushed2 stops sel_ctrl from running in the same frame that a shortcut
                    // moved the cursor.
                    if(sc_pushed2 == 0)
                    {
                        if((app.joyTrg&_KEY_DIR_SELECT) != 0 || sc_pushed == 1)
                        {
                            snd_req_sub(app, KEY_DIR_4, 1);

                            // Opening a topic moves to phase 1, resets the scroll, sets the title
                            // to the topic heading and loads the topic's image set under slot
                            // KEY_DIR_28.
                            app.sys_menu_pha = 1;
                            app.help_idx = 0;
                            app.help_idx_sta = 0;

                            if(japan)
                            {
                                app.menu_title = help_head[app.help_sub_idx];
                            }
                            else
                            {
                                app.menu_title = e_help_head[app.help_sub_idx];
                            }

                            // Holds one pattern value per topic, indexed by help_sub_idx, with 8
                            // entries for the 8 topics.
                            int[] help03_ptn_ = new int[]{4, KEY_DIR_0, KEY_DIR_0, KEY_DIR_1, 14, 14, 4, KEY_DIR_10};
                            image_ptn_set_name_png(app, "set", KEY_DIR_28, help03_ptn, 947, help03_ptn_[app.help_sub_idx], KEY_ALL_WORK_IDX);
                        }
                        else
                        {
                            app.help_sub_idx = (sbyte)sel_ctrl(app);
                        }
                    }
                }
                else
                {
                    // In phase 1, sc_pushed2 is reused as a key code: 1 and 2 jump 7 lines up or
                    // down, and 3 and 4 scroll line by line up or down.
                    sc_pushed2 = 0;
                    if((app.joyCnt&(_KEY_DIR_SELECT | DEF_KEY_MOVE)) == 0)
                    {
                        if((app.joyTrg&_KEY_DIR_4) != 0)
                        {
                            sc_pushed2 = 1;
                        }
                        else if((app.joyTrg&_KEY_DIR_5) != 0)
                        {
                            sc_pushed2 = 2;
                        }
                        else if((app.joyCnt&_KEY_DIR_SC_UP) != 0)
                        {
                            sc_pushed2 = 3;
                        }
                        else if((app.joyCnt&_KEY_DIR_SC_DN) != 0)
                        {
                            sc_pushed2 = 4;
                        }
                    }

                    // drag_ctrl gives the drag's y delta in toush_y and a value in touch_num that
                    // is used below to pick the fling speed.
                    touch_num = drag_ctrl(0, out toush_x, out toush_y, out posx, out posy, out ret, true, 7);
                    if(toush_y != 0 || app.help_idx_ana_spd != 0)
                    {
                        // Fling: if a new drag starts (drag_start_y[0] is not -1), the fling stops
                        // and the drag rebases on the current offset. Otherwise the speed, held as
                        // a multiple of 65535, moves the offset and then drops to 85 percent each
                        // frame. For example, a speed of 10 moves the offset by 10, 8, 7 and 6
                        // pixels, and then stops once the speed falls to 5 or less.
                        if(app.help_idx_ana_spd != 0)
                        {
                            if(drag_start_y[0] != -1)
                            {
                                app.help_idx_ana_y = 0;
                                app.help_idx_sta_bk = app.help_idx_sta;
                                app.help_idx_ana_spd = 0;
                            }
                            else
                            {
                                app.help_idx_sta += (short)(app.help_idx_ana_spd * -1 / 65535);
                                app.help_idx_ana_spd = app.help_idx_ana_spd * 85 / 100;
                                if(app.help_idx_ana_spd / 65535 <= 5 && app.help_idx_ana_spd / 65535 >= -5)
                                {
                                    app.help_idx_ana_spd = 0;
                                }
                            }
                        }
                        else
                        {
                            // The delta is negated so the offset moves against the drag.
                            toush_y *= -1;
                            // On the first frame of a drag, the current offset is stored as the
                            // base. Later frames set the offset to base plus delta, so the pull
                            // does not build up from frame to frame.
                            if(app.help_idx_ana_y == -1)
                            {
                                app.help_idx_ana_y = 0;
                                app.help_idx_sta_bk = app.help_idx_sta;
                                app.help_idx_ana_spd = 0;
                            }
                            else
                            {
                                app.help_idx_sta = (short)(app.help_idx_sta_bk + toush_y);
                                // touch_num from 6 to 9 sets a negative fling speed, and from 14
                                // to KEY_DIR_5 a positive one. Each speed has a size of KEY_DIR_8
                                // plus KEY_DIR_3 per step above the low end, times 65535.
                                if(touch_num >= 6 && touch_num <= 9)
                                {
                                    app.help_idx_ana_spd = -(KEY_DIR_8 + (touch_num - 6) * KEY_DIR_3) * 65535;
                                }
                                else if(touch_num >= 14 && touch_num <= KEY_DIR_5)
                                {
                                    app.help_idx_ana_spd = (KEY_DIR_8 + (touch_num - 14) * KEY_DIR_3) * 65535;
                                }
                            }
                        }
                        // The offset is kept between 0 and (line count - KEY_DIR_3) × KEY_DIR_18,
                        // where KEY_DIR_3 is the number of lines menu_help_draw shows. At either
                        // limit, the fling stops and the drag start is reset, so a continued drag
                        // moves from the limit.
                        if(japan)
                        {
                            if(app.help_idx_sta < 0)
                            {
                                app.help_idx_sta = 0;
                                app.help_idx_sta_bk = app.help_idx_sta;
                                app.help_idx_ana_spd = 0;
                                drag_ctrl_start_pos_set(0, 0, 0);
                            }
                            else if(app.help_idx_sta > (help[app.help_sub_idx].Length - KEY_DIR_3) * KEY_DIR_18)
                            {
                                app.help_idx_sta = (short)((help[app.help_sub_idx].Length - KEY_DIR_3) * KEY_DIR_18);
                                app.help_idx_sta_bk = app.help_idx_sta;
                                app.help_idx_ana_spd = 0;
                                drag_ctrl_start_pos_set(0, 0, 0);
                            }
                        }
                        else
                        {
                            if(app.help_idx_sta < 0)
                            {
                                app.help_idx_sta = 0;
                                app.help_idx_sta_bk = app.help_idx_sta;
                                app.help_idx_ana_spd = 0;
                                drag_ctrl_start_pos_set(0, 0, 0);
                            }
                            else if(app.help_idx_sta > (e_help[app.help_sub_idx].Length - KEY_DIR_3) * KEY_DIR_18)
                            {
                                app.help_idx_sta = (short)((e_help[app.help_sub_idx].Length - KEY_DIR_3) * KEY_DIR_18);
                                app.help_idx_sta_bk = app.help_idx_sta;
                                app.help_idx_ana_spd = 0;
                                drag_ctrl_start_pos_set(0, 0, 0);
                            }
                        }
                    }
                    else
                    {
                        // No drag this frame, so the next drag will set a new base.
                        app.help_idx_ana_y = -1;
                        if((app.joy&_KEY_DIR_ANA_ALL3) != 0)
                        {
                            // While the scroll bar is held, the cursor position n (from 0 to 322)
                            // becomes a fraction pt out of 65535, which is then applied to the
                            // largest offset. For example, n = 161 gives pt = 32767, about half
                            // the largest offset.
                            n = get_analog_item_bar_cur_pos(app, 220, 322, 0, 2);
                            pt = n * 65535 / 322;
                            if(japan)
                            {
                                app.help_idx_sta = (short)((help[app.help_sub_idx].Length - KEY_DIR_3) * KEY_DIR_18 * pt / 65535);
                            }
                            else
                            {
                                app.help_idx_sta = (short)((e_help[app.help_sub_idx].Length - KEY_DIR_3) * KEY_DIR_18 * pt / 65535);
                            }
                        }
                        else if((app.joyCnt&1) != 0 || sc_pushed2 == 3)
                        {
                            // Holding a line key speeds up the scroll: genCnt grows by 2 each
                            // frame up to KEY_DIR_16, and the offset moves by 6 × genCnt pixels.
                            // Pressing up at the top wraps to the largest offset.
                            app.genCnt += 2;
                            if(app.genCnt > KEY_DIR_16)
                            {
                                app.genCnt = KEY_DIR_16;
                            }
                            if(app.help_idx_sta > 0)
                            {
                                app.help_idx_sta -= (short)(6 * app.genCnt);
                                if(app.help_idx_sta < 0)
                                {
                                    app.help_idx_sta = 0;
                                }
                            }
                            else
                            {
                                if(japan)
                                {
                                    app.help_idx_sta = (short)((help[app.help_sub_idx].Length - KEY_DIR_3) * KEY_DIR_18);
                                }
                                else
                                {
                                    app.help_idx_sta = (short)((e_help[app.help_sub_idx].Length - KEY_DIR_3) * KEY_DIR_18);
                                }
                                // If the topic has fewer lines than the view, the largest offset
                                // would be negative, so it is set to 0.
                                if(app.help_idx_sta < 0)
                                {
                                    app.help_idx_sta = 0;
                                }
                            }
                        }
                        else if((app.joyCnt&8) != 0 || sc_pushed2 == 4)
                        {
                            app.genCnt += 2;
                            if(app.genCnt > KEY_DIR_16)
                            {
                                app.genCnt = KEY_DIR_16;
                            }
                            if(japan)
                            {
                                // Pressing down when the offset plus 15 lines equals the topic's
                                // height wraps back to the top. Otherwise the offset is moved and
                                // then clamped so the offset plus 15 lines is no more than the
                                // height.
                                if(app.help_idx_sta + 15 * KEY_DIR_18 == (help[app.help_sub_idx].Length) * KEY_DIR_18)
                                {
                                    app.help_idx_sta = 0;
                                }
                                else
                                {
                                    app.help_idx_sta += (short)(6 * app.genCnt);
                                    if(app.help_idx_sta + 15 * KEY_DIR_18 > (help[app.help_sub_idx].Length) * KEY_DIR_18)
                                    {
                                        app.help_idx_sta = (short)((help[app.help_sub_idx].Length) * KEY_DIR_18 - 15 * KEY_DIR_18);
                                    }
                                }
                            }
                            else
                            {
                                if(app.help_idx_sta + 15 * KEY_DIR_18 == (e_help[app.help_sub_idx].Length) * KEY_DIR_18)
                                {
                                    app.help_idx_sta = 0;
                                }
                                else
                                {
                                    app.help_idx_sta += (short)(6 * app.genCnt);
                                    if(app.help_idx_sta + 15 * KEY_DIR_18 > (e_help[app.help_sub_idx].Length) * KEY_DIR_18)
                                    {
                                        app.help_idx_sta = (short)((e_help[app.help_sub_idx].Length) * KEY_DIR_18 - 15 * KEY_DIR_18);
                                    }
                                }
                            }
                        }
                        else if((app.joyCnt&0x0080) != 0 || sc_pushed2 == 1)
                        {
                            // Page jumps move the offset by 7 lines with no speed-up and use the
                            // same wrap rules as the line keys.
                            if(app.help_idx_sta > 0)
                            {
                                app.help_idx_sta -= 7 * KEY_DIR_18;
                                if(app.help_idx_sta < 0)
                                {
                                    app.help_idx_sta = 0;
                                }
                            }
                            else
                            {
                                if(japan)
                                {
                                    app.help_idx_sta = (short)((help[app.help_sub_idx].Length - KEY_DIR_3) * KEY_DIR_18);
                                }
                                else
                                {
                                    app.help_idx_sta = (short)((e_help[app.help_sub_idx].Length - KEY_DIR_3) * KEY_DIR_18);
                                }
                                if(app.help_idx_sta < 0)
                                {
                                    app.help_idx_sta = 0;
                                }
                            }
                        }
                        else if((app.joyCnt&0x0040) != 0 || sc_pushed2 == 2)
                        {
                            if(japan)
                            {
                                if(app.help_idx_sta + 15 * KEY_DIR_18 == (help[app.help_sub_idx].Length) * KEY_DIR_18)
                                {
                                    app.help_idx_sta = 0;
                                }
                                else
                                {
                                    app.help_idx_sta += 7 * KEY_DIR_18;
                                    if(app.help_idx_sta + 15 * KEY_DIR_18 > (help[app.help_sub_idx].Length) * KEY_DIR_18)
                                    {
                                        app.help_idx_sta = (short)((help[app.help_sub_idx].Length) * KEY_DIR_18 - 15 * KEY_DIR_18);
                                    }
                                }
                            }
                            else
                            {
                                if(app.help_idx_sta + 15 * KEY_DIR_18 == (e_help[app.help_sub_idx].Length) * KEY_DIR_18)
                                {
                                    app.help_idx_sta = 0;
                                }
                                else
                                {
                                    app.help_idx_sta += 7 * KEY_DIR_18;
                                    if(app.help_idx_sta + 15 * KEY_DIR_18 > (e_help[app.help_sub_idx].Length) * KEY_DIR_18)
                                    {
                                        app.help_idx_sta = (short)((e_help[app.help_sub_idx].Length) * KEY_DIR_18 - 15 * KEY_DIR_18);
                                    }
                                }
                            }
                        }
                        // When neither bit 1 nor bit 8 is held, genCnt is reset, so the next line
                        // scroll starts slowly.
                        if((app.joy&9) == 0)
                        {
                            app.genCnt = 0;
                        }
                    }
                }
            }
        }
        // On the title path, closing help puts back the saved game phase and music, sets the soft
        // keys and system menu cursor up again and clears the help flags.
        if(app.title_jump != 0 && app.menu_act_time == 0)
        {
            if(app.title_menu_end_flg != 0)
            {
                app.gamPha = app.bk_gamPha;
                bgm_req(app, app.bk_bgm);
                app.sftKeyChg = 3;
                app.sftKeyChg2 = 0;
                app.not_flip_cnt = 1;
                if(app.title_jump != 0)
                {
                    app.sftKeyChg2 = 0;
                    app.sftKeyChg2 = 7;
                }
                sel_ctrl_sub_init(app, 1, app.selSys, 5, 1, 1);
                app.title_jump = 0;
                app.sys_menu_pha = 0;
                app.title_menu_end_flg = 0;
                GSYS.res_unload_req_flg = 1;
            }
            else if((app.joyTrg&0x0100) != 0)
            {
                snd_req_sub(app, 17, 1);
                // Back in phase 0 starts closing to the title. In phase 1 with SOFT1, it removes
                // the topic image and goes back to the topic list.
                if(app.sys_menu_pha == 0 || (app.joyTrg&_KEY_DIR_SOFT1) == 0)
                {
                    app.title_menu_end_flg = 1;
                    app.sftKeyChg = 0;
                }
                else
                {
                    image_delete(app, KEY_DIR_28);
                    if(japan)
                    {
                        app.menu_title = "ヘルプ";
                    }
                    else
                    {
                        app.menu_title = "Help";
                    }
                    app.sys_menu_pha = 0;
                }
            }
        }
    }
    /// <summary>
    /// Phase 0 draws the topic grid and a box with three lines of text about the highlighted topic.
    /// Phase 1 draws the visible part of the topic inside a clip area, reading simple per-line
    /// markup, and then draws the scroll bar.
    /// </summary>
    private void menu_help_draw(GameLib app)
    {
        int x = 463;
        int l = 0x00ffff, tmp_x;

        int yoko = 134;

        int len, ofs = 0;
        // Colour table used by the '@' markup: the digit after '@' picks the entry.
        int[] rgb_table = new int[]{0xf3d700, 0x815e2d, 0x9ae200, 0x110bbff, 0x4becff, 0x4becff};

        snd_on_off_chk(app);
        menu_title_draw(app, 333, 7);

        if(app.sys_menu_pha == 0)
        {
            for(int i = 0; i < 8; i++)
            {
                // Two columns of four: x = 65 + (i % 2) × 430 and y = 108 + (i / 2) × 100. For
                // example, i = 3 gives x 495 and y 208.
                x = 65 + i % 2 * 430;
                yoko = 108 + i / 2 * 100;
                int num = 1;
                int pt = 2;
                __setColor(app, 0xffffff);
                setShadowColor(app, 0);
                if(i == app.help_sub_idx)
                {
                    pt = 0;
                    num |= 0x4000;
                    __setColor(app, 0xffff00);
                }
                draw_win_cur_area(app, x, yoko, 400, 70, num, pt, KEY_DIR_0 + i);
                if(japan)
                {
                    drawString_sub(app, help_head[i], x + 200, yoko + KEY_DIR_11, 9);
                }
                else
                {
                    drawString_sub(app, e_help_head[i], x + 200, yoko + KEY_DIR_11, 9);
                }
            }

            window_draw(app, KEY_DIR_12, 520, 916, 100, 64, 11, 100);

            __setColor(app, 0xffffff);
            setShadowColor(app, 0);
            for(int i = 0; i < 3; i++)
            {
                if(japan)
                {
                    // Each topic has three text lines in a flat array, found at help_sub_idx × 3 +
                    // i.
                    drawString_sub(app, help_head_setumei[app.help_sub_idx * 3 + i], 480, 528 + i * KEY_DIR_18, 9);
                }
                else
                {
                    drawString_sub(app, e_help_head_setumei[app.help_sub_idx * 3 + i], 480, 528 + i * KEY_DIR_18, 9);
                }
            }
        }
        else
        {
            // Splits the pixel offset into a first line and a pixel shift. For example, an offset
            // of 2 × KEY_DIR_18 + 5 gives start_line 2 and ofy 5, and then one more line is drawn
            // to fill the gap at the bottom.
            int start_line = app.help_idx_sta / KEY_DIR_18;
            int ofy = app.help_idx_sta % KEY_DIR_18;
            // Registers the drag area that drag_ctrl reads in menu_help_ctrl.
            drag_area_set(0, 4, 120, 863, 516, 0, 0, 0, 0, 0, 0, 0, 0);
            // Clips drawing to the 450-pixel band starting at y 134, so lines shifted by ofy are
            // cut off at the edges. setClipPop puts back the previous clip.
            setClipPush();
            setClip(0, yoko, 960, 450);
            int num_ = KEY_DIR_3;
            if(ofy != 0)
            {
                num_++;
            }
            tmp_x = x;
            for(int i = 0; i < num_; i++)
            {
                if(japan && i >= help[app.help_sub_idx].Length)
                {
                    break;
                }
                else if(!japan && i >= e_help[app.help_sub_idx].Length)
                {
                    break;
                }
                ofs = 0;
                x = tmp_x;
                if(japan) {
                    // Markup is read in this order. First, any number of '#NNN' groups, each 4
                    // characters, draw an entry from help_ptn_tbl, skipped if the entry's first
                    // value is negative. Next, '$N$' adds N pixels to x. Then '@D' sets the
                    // colour. Last, '*' centres the text at x 479. For example, "#012$40$@2Text"
                    // draws pattern 12 and then "Text" 40 pixels in, in colour entry 2.
                    if(help[app.help_sub_idx][i + start_line].Length > 0)
                    {
                        // Colour goes back to white for each line, so an '@' only affects its own
                        // line.
                        __setColor(app, 0xffffff);
                        while(help[app.help_sub_idx][i + start_line][ofs] == '#')
                        {
                            l = Int32.Parse(help[app.help_sub_idx][i + start_line].Substring(ofs + 1, 3));
                            if(help_ptn_tbl[l][0] >= 0)
                            {
                                draw_ptn(app, help_ptn_tbl[l][0], help_ptn_tbl[l][1], yoko + help_ptn_tbl[l][2] - ofy);
                            }
                            ofs += 4;
                        }
                        if(help[app.help_sub_idx][i + start_line][ofs] == '$')
                        {
                            len = 1;
                            while(help[app.help_sub_idx][i + start_line][ofs + len] != '$')
                            {
                                len++;
                                // Stops at the end of the line if there is no closing '$'.
                                if(ofs + len >= help[app.help_sub_idx][i + start_line].Length)
                                {
                                    break;
                                }
                            }
                            l = Int32.Parse(help[app.help_sub_idx][i + start_line].Substring(ofs + 1, len - 1));

                            x += l;
                            ofs += len + 1;
                        }
                        if(help[app.help_sub_idx][i + start_line][ofs] == '@')
                        {
                            l = Int32.Parse(help[app.help_sub_idx][i + start_line].Substring(ofs + 1, 1));
                            __setColor(app, rgb_table[l]);
                            ofs += 2;
                        }
                        if(help[app.help_sub_idx][i + start_line][ofs] == '*')
                        {
                            drawStringCenter(help[app.help_sub_idx][i + start_line].Substring(ofs + 1), 479, yoko - ofy);
                        }
                        else
                        {
                            _drawString(help[app.help_sub_idx][i + start_line].Substring(ofs), x, yoko - ofy);
                        }
                    }
                }
                else if(e_help[app.help_sub_idx][i + start_line].Length > 0)
                {
                    __setColor(app, 0xffffff);
                    // The English lines use the same markup rules as the Japanese branch above.
                    while(e_help[app.help_sub_idx][i + start_line][ofs] == '#')
                    {
                        l = Int32.Parse(e_help[app.help_sub_idx][i + start_line].Substring(ofs + 1, 3));
                        if(help_ptn_tbl[l][0] >= 0)
                        {
                            draw_ptn(app, help_ptn_tbl[l][0], help_ptn_tbl[l][1], yoko + help_ptn_tbl[l][2] - ofy);
                        }
                        ofs += 4;
                    }
                    if(e_help[app.help_sub_idx][i + start_line][ofs] == '$')
                    {
                        len = 1;
                        while(e_help[app.help_sub_idx][i + start_line][ofs + len] != '$')
                        {
                            len++;
                            if(ofs + len >= e_help[app.help_sub_idx][i + start_line].Length)
                            {
                                break;
                            }
                        }
                        l = int.Parse(e_help[app.help_sub_idx][i + start_line].Substring(ofs + 1, len - 1));

                        x += l;
                        ofs += len + 1;
                    }
                    if(e_help[app.help_sub_idx][i + start_line][ofs] == '@')
                    {
                        l = int.Parse(e_help[app.help_sub_idx][i + start_line].Substring(ofs + 1, 1));
                        __setColor(app, rgb_table[l]);
                        ofs += 2;
                    }
                    if(e_help[app.help_sub_idx][i + start_line][ofs] == '*')
                    {
                        drawStringCenter(e_help[app.help_sub_idx][i + start_line].Substring(ofs + 1), 479, yoko - ofy);
                    }
                    else
                    {
                        _drawString(e_help[app.help_sub_idx][i + start_line].Substring(ofs), x, yoko - ofy);
                    }

                }
                // Moves down one line height, KEY_DIR_18, for the next line.
                yoko += KEY_DIR_18;
            }

            setClipPop();

            if(japan)
            {
                // The scroll bar gets the full height (lines × KEY_DIR_18), the 450-pixel view and
                // the current offset.
                draw_item_bar_analog(app, 910, 190, 382, help[app.help_sub_idx].Length * KEY_DIR_18, 450, app.help_idx_sta);
            }
            else
            {
                draw_item_bar_analog(app, 910, 190, 382, e_help[app.help_sub_idx].Length * KEY_DIR_18, 450, app.help_idx_sta);
            }
        }
    }
    /// <summary>
    /// In phase 0, back returns to the system menu: it sets the cursor up again, sets the title,
    /// sets selMnu to 5 and closes help. In phase 1, it removes the topic image and shows the topic
    /// list again.
    /// </summary>
    private void menu_help_ret(GameLib app)
    {
        if(app.sys_menu_pha == 0)
        {
            sel_ctrl_sub_init(app, 1, app.selSys, 4, 1, 1);
            // Undoes the sub_cock_draw_cancel_flg that menu_help_init set when it registered the
            // menu.
            app.sub_cock_draw_cancel_flg = 0;
            app.genCnt = 0;
            if(japan)
            {
                app.menu_title = "MENU";
            }
            else
            {
                app.menu_title = "Menu";
            }
            app.selMnu = 5;
            kill_menu();
        }
        else
        {
            image_delete(app, KEY_DIR_28);
            if(japan)
            {
                app.menu_title = "ヘルプ";
            }
            else
            {
                app.menu_title = "Help";
            }
            app.sys_menu_pha = 0;
        }
    }
    /// <summary>
    /// Resets the item menu's cursors, counts the players and builds each item group's list once to
    /// mark which groups are empty. It then sets the title and registers the item ctrl, draw and
    /// ret trio.
    /// </summary>
    private void menu_item_init(GameLib app)
    {
        app.sftKeyChg = 3;
        app.sftKeyChg2 = 0;
        app.have_item_list_max = 0;
        app.show_item_sel = 0;

        app.selGrp = 0;
        app.selSys = 0;
        app.itemIdx = 0;
        app.itemIdxSta = 0;
        app.player_max = (sbyte)player_num_get(app);
        // Sets up a selection over the 4 item groups, starting at group 0.
        sel_ctrl_init(app, 1, app.selGrp, 4);

        for(int i = 0 ; i < 4 ; i++)
        {
            // The flag is cleared before the list is built, so only a group that is empty on this
            // run is marked.
            app.sel_window_enable_tbl[i] = 0;
            // item_list_make rebuilds the list for this group and updates have_item_list_max. If
            // that count is zero, the group is marked with 1 in sel_window_enable_tbl.
            item_list_make(app, item_grp_tbl[i]);
            
            if(app.have_item_list_max == 0)
            {
                app.sel_window_enable_tbl[i] = 1;
            }
        }

        GSYS.res_unload_req_flg = 1;
        app.genCnt = 0;
        if(japan)
        {
            app.menu_title = "アイテム";
        }
        else
        {
            app.menu_title = "Item";
        }
        add_menu(menu_item_ctrl, menu_item_draw, menu_item_ret);
    }
}
