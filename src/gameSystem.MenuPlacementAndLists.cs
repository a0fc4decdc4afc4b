/*
 * Draws and runs three menus: a warp map with a drum-roll list of destinations, a placement screen
 * that moves that drum roll and saves its position, and the shared list and drum-roll renderers
 * and input helpers they use. Menus are registered through add_menu as control, draw and return
 * delegates, and they talk through GameLib fields. Some of those fields take on other roles here:
 * in placement, selEqu and genCnt hold the drum's x and y, selItm marks drag mode and selUse is a
 * speed counter. Each renderer sets a camera viewport at its list origin before drawing entries
 * and then restores the default camera.
 */
using System;
using UnityEngine;

// @brief Game system class
public partial class gameSystem
{
    /// <summary>
    /// With selSys at 0 only the choice window is drawn. Otherwise the map, the destination points,
    /// the drum roll and, when genCnt is non-zero, a confirmation window are drawn.
    /// </summary>
    private void menu_warp_draw(GameLib app)
    {
        // 背景
        if (app.selSys == 0)
        {
            // 選択中
            if (japan)
            {
                sel_window_draw(app, KEY_DIR_ANA_ALL, 205, menu_sel_str_tbl[15], menu_sel_ans_str_tbl[15], 2, app.selAsk, 12, 0);
            }
            else
            {
                sel_window_draw(app, KEY_DIR_ANA_ALL, 205, e_menu_sel_str_tbl[15], e_menu_sel_ans_str_tbl[15], 2, app.selAsk, 12, 0);
            }
        }
        else
        {
            // Backdrop sprite from image slot 1. menu_warp_ret frees this slot and slot 2 when it
            // closes the menu with selSys set.
            SprReqSub(shared_data.all_img[1], 200, KEY_DIR_SHARP, -1, -1, -1, -1, 0, 0, 70, 70, 0, -1, 0, 100, 100);

            menu_title_draw(app, 333, 7);

            // マップ
            set_tex_pofs(0.50f);
            // The map is a grid with KEY_DIR_22 cells per row. Each cell is a 3x3 texel piece of
            // image 2, placed with a step of 3*8*70/100 = 16 pixels, so cell 0 lands at (200,
            // KEY_DIR_SHARP).
            for (int cnt = 0; cnt < 680; cnt = cnt + 1)
            {
                // A cell's tile is drawn only when its bit, read by byte_bit_get from scr_flg, is
                // zero.
                if (byte_bit_get(app, app.scr_flg, 1211, 85, cnt) == 0)
                {
                    SprReqSub(shared_data.all_img[2], 200 + ((cnt % KEY_DIR_22) * 3 * 8 * 70 / 100), KEY_DIR_SHARP + (cnt / KEY_DIR_22) * 3 * 8 * 70 / 100, (cnt % KEY_DIR_22) * 3, (cnt / KEY_DIR_22) * 3, 3, 3, 0, 0, 568, 568, 0, -1, 0, 100, 100);
                }
            }
            // Resets the texture offset that was set before the grid, so later sprites draw
            // without it.
            set_tex_pofs(0.0f);

            // エリア設定
            dram_area_set(0, 330, 350, 280, 300, 400, 362);
            // Drum 0 uses draw_type 0, so it takes the default branch of dram_roll_item_draw and
            // prints draw_str_tbl[f] for each row. Its scroll index is kept in app.menu_idx_start.
            dram_roll_item_draw(app, 0, 330, 350, ref app.menu_idx_start, 0, 0);

            // mnuMax entries of shop_item_list are read here as indices into world_point_tbl, one
            // map point for each destination.
            for (int i = 0; i < app.mnuMax; i = i + 1)
            {
                // The point's table coordinates are scaled to 70% and added to the map origin, the
                // same scale as the backdrop. A table x of 100 lands at 270.
                int px = 200 + (0 + world_point_tbl[app.shop_item_list[i]][0]) * 70 / 100;
                int py = KEY_DIR_SHARP + (0 + world_point_tbl[app.shop_item_list[i]][1]) * 70 / 100;
                int par = 100;
                // The point under the cursor pulses by using icade_col_par_get as its alpha,
                // except while drag button 0 is held.
                if (app.shop_item_list[i] == app.shop_item_list[app.menu_csr] && drag_button_stat_chk(0) == 0)
                {
                    par = icade_col_par_get();
                }
                // Column 2 of the point entry picks the pattern through point_col_tb. Subtracting
                // half the pattern's width and height centres it on (px, py).
                draw_ptn_sub2(app, point_col_tb[world_point_tbl[app.shop_item_list[i]][2]], px - get_ptn_width(app, point_col_tb[world_point_tbl[app.shop_item_list[i]][2]]) / 2, py - get_ptn_height(app, point_col_tb[world_point_tbl[app.shop_item_list[i]][2]]) / 2, 100, 100, 0, 100, par, 0, 0, 0, 0, 0, 0);
                // A label is drawn only for points whose column 3 is non-zero. It is offset by
                // columns 2 and 3 of world_point_str_pos_tbl.
                if (world_point_tbl[app.shop_item_list[i]][3] != 0)
                {
                    if (japan)
                    {
                        drawString_sub(app, mini_map_str[app.shop_item_list[i]], px + world_point_str_pos_tbl[app.shop_item_list[i], 2], py + world_point_str_pos_tbl[app.shop_item_list[i], 3], 5);
                    }
                    else
                    {
                        drawString_sub(app, e_mini_map_str[app.shop_item_list[i]], px + world_point_str_pos_tbl[app.shop_item_list[i], 2], py + world_point_str_pos_tbl[app.shop_item_list[i], 3], 5);
                    }
                }
            }

            // genCnt doubles as the flag for the open confirmation dialog. menu_warp_ret clears it
            // to close the dialog without leaving the menu.
            if (app.genCnt != 0) // 確認ウィンドウ
            {
                // ちょっとした文章作成
                string[] sel_tmp_tbl = new string[2];
                if (japan)
                {
                    // The first prompt line is a format string filled with the map name of the
                    // destination under menu_csr. The second line is copied as is.
                    sel_tmp_tbl[0] = string.Format(menu_sel_str_tbl[16][0], mini_map_str[app.shop_item_list[app.menu_csr]]);
                    sel_tmp_tbl[1] = menu_sel_str_tbl[16][1];
                }
                else
                {
                    sel_tmp_tbl[0] = string.Format(e_menu_sel_str_tbl[16][0], e_mini_map_str[app.shop_item_list[app.menu_csr]]);
                    sel_tmp_tbl[1] = e_menu_sel_str_tbl[16][1];
                }

                // A translucent black rectangle over the whole 960x640 screen dims everything
                // drawn so far, behind the dialog.
                fillRectRGB(0, 0, 960, 640, 0x7F000000, 0, 1);

                if (japan)
                {
                    sel_window_draw(app, KEY_DIR_ANA_ALL, 205, sel_tmp_tbl, menu_sel_ans_str_tbl[16], 2, app.selAsk, 12, 0);
                }
                else
                {
                    sel_window_draw(app, KEY_DIR_ANA_ALL, 205, sel_tmp_tbl, e_menu_sel_ans_str_tbl[16], 2, app.selAsk, 12, 0);
                }
            }
        }


        // The effect is drawn last so it sits above the map and any dialog.
        if (app.efe_draw_flg != 0)
        {
            efe_draw(app);
        }

    }

    /// <summary>
    /// Back handling. While an effect is playing the menu stays open and only
    /// menu_ret_snd_cancel_flg is raised. Otherwise an open dialog is closed first, and a second
    /// back closes the menu.
    /// </summary>
    private void menu_warp_ret(GameLib app)
    {
        if (app.efe_draw_flg == 0)
        {
            app.soft_key_ret_hide = 0;
            if (app.genCnt == 0)
            {
                // The map images are loaded only when selSys is non-zero, so they are freed only
                // in that case, along with the 0x00100000 bit of mnuFlg.
                if (app.selSys != 0)
                {
                    image_delete(app, 1);
                    image_delete(app, 2);
                    app.mnuFlg = app.mnuFlg & (~0x00100000);
                }
                app.sub_cock_draw_cancel_flg = 0;
                app.selSys = 0;
                // Re-runs the field menu enable check on shop_item_list before the menu is popped,
                // because this menu used that array for its destination indices.
                chk_fld_menu_enable(app, app.shop_item_list);
                kill_menu();
            }
            else
            {
                app.genCnt = 0;
            }
        }
        else
        {
            menu_ret_snd_cancel_flg = 1;
        }
    }

    /// <summary>
    /// Loads the saved drum position from sys_save: x from offset 57 and y from offset 59, two
    /// bytes each. menu_pos_setting_ret and the title path write them back at the same offsets.
    /// </summary>
    private void menu_pos_setting_init(GameLib app)
    {
        app.selAsk = 0;
        app.genFlg = 0;
        app.selEqu = (short)bdat_get(app, app.sys_save, 57, 2);
        app.genCnt = (short)bdat_get(app, app.sys_save, 59, 2);
        app.selItm = 0;
        app.selUse = 0;

        if (japan)
        {
            app.menu_title = "位置設定";
        }
        else
        {
            app.menu_title = "Placement";
        }

        // ドラムロール設定
        if (japan)
        {
            // Sets up drum 2, the one shown on the placement screen, with a 300x262 area. Only the
            // string table differs by language.
            dram_roll_init(2, 1, 300, 262, fld_menu_idx_tbl[0], menu_str_tbl, fld_menu_idx_tbl[1], 300, 60, 10, 5, 0, 2);
        }
        else
        {
            dram_roll_init(2, 1, 300, 262, fld_menu_idx_tbl[0], e_menu_str_tbl, fld_menu_idx_tbl[1], 300, 60, 10, 5, 0, 2);
        }

        // From the title screen no menu is pushed. sub_menu_flg is set to 2, and the title path of
        // menu_pos_setting_ctrl handles its exit.
        if (app.title_jump != 0)
        {
            app.sub_menu_flg = 2;
        }
        else
        {
            add_menu(new Delegate(menu_pos_setting_ctrl), new Delegate(menu_pos_setting_draw), new Delegate(menu_pos_setting_ret));
        }
    }

    /// <summary>
    /// Input is read only when menu_act_time is 0 and title_menu_end_flg is clear. touch_select
    /// lets a tap on a button confirm it later in this same call.
    /// </summary>
    private void menu_pos_setting_ctrl(GameLib app)
    {
        int touch_select = 0;

        if (app.menu_act_time == 0)
        {
            if (app.title_menu_end_flg == 0)
            {
                if (app.selGrp != 0 || app.title_jump != 0)
                {
                    // カーソル移動
                    if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 12288L) != 0)
                    {
                        // A tap on a system-key button sets selAsk to that button. A tap on the
                        // already selected button, or any tap in touch mode, sets touch_select so
                        // the confirm branch below runs.
                        int select_tmp = (int)get_sc_key_idx(app.joyTrg & 12288L);
                        if (select_tmp != app.selAsk)
                        {
                            // 選択している項目を変更
                            app.selAsk = select_tmp;
                            if (touch_mode == 0)
                            {
                                snd_req_sub(app, KEY_DIR_3, 1);
                            }
                            else
                            {
                                touch_select = 1;
                            }
                        }
                        else
                        {
                            touch_select = 1;
                        }
                    }

                    // The drum moves when the drag area registered in menu_pos_setting_draw is
                    // touched, or when drag mode is on and a direction is held. Otherwise the
                    // button logic runs.
                    if ((app.joy & _KEY_DIR_ANA_ALL2) != 0 || (app.selItm != 0 && (app.joy & DEF_KEY_MOVE) != 0))
                    {
                        // 制御箇所
                        int now;
                        int deltaX = 0, deltaY = 0;
                        int width = 300, height = 262, center_x = 0, center_y = 0;

                        if ((app.joy & _KEY_DIR_ANA_ALL2) != 0)
                        {
                            // A touch centres the 300x262 drum on the touch point by subtracting
                            // half its size and the screen offsets.
                            app.selEqu = shared_data.analog_gage_x_w[1] - (width / 2 + center_x + screen_ofx);
                            app.genCnt = shared_data.analog_gage_y_w[1] - (height / 2 + center_y + screen_ofy);
                        }
                        else
                        {
                            // 上
                            if ((app.joy & 1L) != 0)
                            {
                                // Each held direction adds 10 + selUse to the step, and selUse
                                // grows up to 10, so steps run 10, 11, …, 20. Two directions held
                                // at once raise selUse twice per frame.
                                app.genCnt -= 10 + app.selUse;
                                app.selUse++;
                                if (app.selUse > 10)
                                {
                                    app.selUse = 10;
                                }
                            }

                            // 下
                            if ((app.joy & 8L) != 0)
                            {
                                app.genCnt += 10 + app.selUse;
                                app.selUse++;
                                if (app.selUse > 10)
                                {
                                    app.selUse = 10;
                                }
                            }

                            // 左
                            if ((app.joy & 128L) != 0)
                            {
                                app.selEqu -= 10 + app.selUse;
                                app.selUse++;
                                if (app.selUse > 10)
                                {
                                    app.selUse = 10;
                                }
                            }

                            // 右
                            if ((app.joy & 64L) != 0)
                            {
                                app.selEqu += 10 + app.selUse;
                                app.selUse++;
                                if (app.selUse > 10)
                                {
                                    app.selUse = 10;
                                }
                            }
                        }

                        // 上
                        if ((now = (deltaY + app.genCnt)) < 128)
                        {
                            // Keeps the drum between y = 128 and y + 262 ≤ 540, so y stays in
                            // 128..278. This is the same band as the highlighted rectangle drawn
                            // in menu_pos_setting_draw.
                            app.genCnt = 128 - (deltaY);
                        }
                        // 下
                        else if (now + height > 540)
                        {
                            app.genCnt = 540 - (deltaY) - height;
                        }

                        // 左
                        if ((now = (deltaX + app.selEqu)) < KEY_DIR_ANA_ALL - screen_ofx)
                        {
                            // Clamps x so the 300-wide drum stays inside the highlighted band,
                            // whose edges move with screen_ofx.
                            app.selEqu = KEY_DIR_ANA_ALL - screen_ofx - (deltaX);
                        }
                        // 右
                        else if (now + width > 960 - KEY_DIR_ANA_ALL + screen_ofx)
                        {
                            app.selEqu = 960 - KEY_DIR_ANA_ALL + screen_ofx - (deltaX) - width;
                        }
                    }
                    else if (app.selItm == 0 || touch_select == 1)
                    {
                        // 決定
                        if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || touch_select == 1)
                        {
                            snd_req_sub(app, KEY_DIR_4, 1);
                            if (app.selAsk == 1)
                            {
                                // 終了
                                app.genFlg = 1;
                                if (app.title_jump != 0)
                                {
                                    app.genFlg = 0;
                                    app.sub_menu_flg = 0;
                                    app.selItm = 0;
                                    app.selUse = 0;
                                    bdat_set(app, app.sys_save, 57, app.selEqu, 2);
                                    bdat_set(app, app.sys_save, 59, app.genCnt, 2);
                                }
                                else
                                {
                                    // 戻る
                                    app.selItm = 0;
                                    app.selUse = 0;
                                    menu_pos_setting_ret(app);
                                }
                            }
                            else
                            {
                                // 位置の初期化
                                app.selEqu = 330;
                                app.genCnt = 200;
                            }
                        }
                        else if ((app.joyCnt & 192L) != 0)
                        {
                            // 選択肢移動
                            snd_req_sub(app, KEY_DIR_3, 1);
                            // Toggles between the two buttons: 0 becomes 1 and 1 becomes 0.
                            app.selAsk = (app.selAsk + 1) & 1;
                        }
                        else if ((app.joyCnt & 8L) != 0)
                        {
                            // ドラッグモード
                            snd_req_sub(app, KEY_DIR_3, 1);
                            // Enters drag mode with a fresh speed counter. Later direction input
                            // then moves the drum instead of the buttons.
                            app.selItm = 1;
                            app.selUse = 0;
                        }
                    }
                    else if ((app.joy & DEF_KEY_MOVE) == 0)
                    {
                        // Releasing every direction in drag mode resets the speed counter, so the
                        // next press starts again at a step of 10.
                        app.selUse = 0;
                    }
                }
            }
        }

        // Title path. Once title_menu_end_flg is set, the shared fields are cleared and control
        // goes back to menu_option_ctrl.
        if (app.title_jump != 0)
        {
            if (app.menu_act_time == 0)
            {
                if (app.title_menu_end_flg != 0)
                {
                    app.sub_menu_flg = 0;
                    app.genFlg = 0;
                    app.genCnt = 0;
                    menu_option_ctrl(app);
                }
                else
                {
                    if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
                    {
                        if ((app.joyTrg & _KEY_DIR_SOFT1) == 0)
                        {
                            snd_req_sub(app, KEY_DIR_5, 1);
                            app.title_menu_end_flg = 1;
                        }
                        else
                        {
                            // The first back press only leaves drag mode. The next clears position
                            // and flags and returns the title to the option menu without writing
                            // the position to sys_save.
                            snd_req_sub(app, KEY_DIR_5, 1);
                            if (app.selItm != 0)
                            {
                                app.selItm = 0;
                            }
                            else
                            {
                                app.genFlg = 0;
                                app.genCnt = 0;
                                app.selEqu = 0;
                                app.sub_menu_flg = 0;
                                if (japan)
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
        }
    }

    /// <summary>
    /// Draws the highlighted drag band, the drum at its current position and the Redo and Confirm
    /// buttons. The band is also registered as the KEY_DIR_ANA_ALL2 key that menu_pos_setting_ctrl
    /// tests.
    /// </summary>
    private void menu_pos_setting_draw(GameLib app)
    {
        int x, y, ofs, i, j;
        string[] butn_tbl = new string[] { "やりなおし", "決\u3000定" };
        string[] e_butn_tbl = new string[] { "Redo", "Confirm" };

        // タイトル部
        menu_title_draw(app, 333, 7);

        // ドラッグしている領域を塗る
        fillRectRGB(KEY_DIR_ANA_ALL - screen_ofx, 128, 860 + screen_ofx * 2, 412, unchecked((int)0xCCFF22FF), 0, 1);

        x = app.selEqu;
        y = app.genCnt;
        i = 0;
        // The local i is passed as the drum's scroll index, so the preview always starts at entry
        // 0 and the scroll is not kept.
        dram_area_set(2, x, y, x - KEY_DIR_ANA_ALL, y - KEY_DIR_ANA_ALL, 400, 362);
        dram_roll_item_draw(app, 2, x, y, ref i, 0, 2);
        // ドラッグボタンエリア
        sys_key_req(KEY_DIR_ANA_ALL2, KEY_DIR_ANA_ALL - screen_ofx, 128, 860 + screen_ofx * 2, 412, 1, 2);

        __setColor(app, 0xFFFFFF);
        setShadowColor(app, 0);
        drawString_sub(app, "Place the D-Pad anywhere in the upper area.", 480, 604, 9);

        for (i = 0; i < 2; i++)
        {
            // Button 0 (Redo) sits at x = 143 and button 1 (Confirm) at x = 523. selAsk uses the
            // same numbering.
            x = 143 + i * 380;
            y = 70;

            ofs = 1;
            j = 2;
            __setColor(app, 0xFFFFFF);
            // The selected button gets yellow text and extra frame flags only when
            // sys_save[KEY_DIR_19] is non-zero and drag mode is off.
            if (i == app.selAsk && app.sys_save[KEY_DIR_19] != 0 && app.selItm == 0)
            {
                ofs = 1 | 0x4000;
                __setColor(app, 0xFFFF00);
                j = 0;
            }
            draw_win_cur_area(app, x, y, 294, KEY_DIR_ANA_ALL3, ofs, j, KEY_DIR_0 + i);
            if (japan)
            {
                drawString_sub(app, butn_tbl[i], x + 145, y + KEY_DIR_1, 9);
            }
            else
            {
                drawString_sub(app, e_butn_tbl[i], x + 145, y + KEY_DIR_1, 9);
            }
        }
    }

    private void menu_pos_setting_ret(GameLib app)
    {
        if (app.selItm != 0)
        {
            app.selItm = 0;
        }
        else
        {
            if (app.genFlg != 0)
            {
                bdat_set(app, app.sys_save, 57, app.selEqu, 2);
                bdat_set(app, app.sys_save, 59, app.genCnt, 2);
            }
            if (japan)
            {
                app.menu_title = "オプション";
            }
            else
            {
                app.menu_title = "Option";
            }
            app.genFlg = 0;
            app.genCnt = 0;
            app.selEqu = 0;
            app.selUse = 0;
            kill_menu();
        }
    }

    /// <summary>
    /// Draws a scrolling grid of draw_dip_max entries with x_line per row, starting at entry
    /// draw_idx_sta. wh and ht are a cell's size, and xwh and wht its column and row pitch.
    /// </summary>
    private void item_list_draw(GameLib app, int x, int y, int wh, int ht, int xwh, int wht, short[] list, string[] draw_str_tbl, ref int draw_idx_sta, int draw_dip_max, int list_max, int x_line, int now_sel, int stop_sel, int draw_type, int sys_key_st)
    {
        int sta_x = x, sta_y = y, xofs = 0, yofs = 0;
        int i;
        int color1 = 0xFD3408, color2 = 0xEB7B0A, _c;
        int draw_max = draw_dip_max;
        int btn_state;
        int btn_down = 1;
        int rel_flg;
        int rel_x, rel_y;
        int add_par = 100;
        int sta_cnt;

        // ドラッグの状態を見る
        btn_state = drag_button_draw_ctrl(0, ref x, ref y, ref draw_idx_sta);
        // While the list is being dragged and more entries remain below, one extra row of x_line
        // cells is drawn, so the row sliding into view is not blank. btn_down = 0 also turns off
        // the selection highlight.
        if (btn_state != 0)
        {
            if (draw_idx_sta < list_max - draw_dip_max)
            {
                draw_dip_max += x_line;
            }
            btn_down = 0;
        }

        // カメラ座標の退避と変更
        if (app.list_camera_cancel == 0)
        {
            // The camera is set to the list's box so that cells outside it are cut off. Its height
            // is the row pitch times the rows, minus the gap after the last row. For 6 cells, 2
            // per row, wht 100 and ht 90, that is 300 - 10 = 290.
            int cam_wh = (xwh != 0) ? (xwh) : (wh);

            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer], sta_x + screen_ofx, sta_y - screen_ofy, cam_wh * x_line, wht * draw_max / x_line - (wht - ht), cam_wh * x_line / 2, (wht * draw_max / x_line - (wht - ht)) / 2);

            clip_enable_flg = false;

            // Converts x and y into coordinates relative to the camera set above. They stay that
            // way until the camera is restored after the loop.
            x -= sta_x + screen_ofx;
            y -= sta_y + screen_ofy;
        }

        sta_cnt = draw_idx_sta;
        for (i = 0; i < draw_dip_max; i++, sta_cnt++)
        {
            // Cell i goes in column i % x_line and row i / x_line. With x_line 2, cell 3 is at
            // column 1, row 1.
            xofs = x + (i % x_line) * xwh;
            yofs = y + (i / x_line) * wht;

            add_par = 100;
            rel_flg = 0;
            _c = 0x00F0F0F0;
            rel_x = 1;
            rel_y = 2;
            __setColor(app, 0xFFFFFF);

            // The selected cell is highlighted only when no drag is under way and stop_sel is not
            // -2.
            if (sta_cnt == now_sel && btn_down != 0 && stop_sel != -2)
            {
                rel_x |= 0x4000;
                rel_y = 0;
                __setColor(app, 0xFFFF00);
                setShadowColor(app, 0);
            }

            // With draw_type 0, while selGrp is 0, the selected cell keeps the plain frame style
            // even though its text stays yellow.
            if (draw_type == 0 && sta_cnt == now_sel && app.selGrp == 0)
            {
                rel_x = 1;
                rel_y = 0;
            }

            // Slots past list_max are drawn as empty frames with no text and no system key, to
            // fill the rest of the grid.
            if (sta_cnt >= list_max)
            {
                if (rel_flg == 0)
                {
                    window_draw(app, xofs, yofs, wh, ht, 1, 2, 100);
                }
                else
                {
                    fillRectGradationRGB(xofs, yofs, wh, ht, (_c & 0xFF) | ((color2 & 0xFF) << 8) | ((color1 & 0xFF) << 16), (_c & 0xFF) | ((color2 & 0xFF) << 8) | ((color1 & 0xFF) << 16), 100, 100, 0);
                }
            }
            else
            {
                if (rel_flg == 0)
                {
                    window_draw(app, xofs, yofs, wh, ht, rel_x, rel_y, 100);
                }
                else
                {
                    fillRectGradationRGB(xofs, yofs, wh, ht, (_c & 0xFF) | ((color2 & 0xFF) << 8) | ((color1 & 0xFF) << 16), (_c & 0xFF) | ((color2 & 0xFF) << 8) | ((color1 & 0xFF) << 16), 100, 100, 0);
                }

                // システムキー
                if (sys_key_st >= 0)
                {
                    // Each visible cell is registered as system key sys_key_st + i. The key number
                    // follows the on-screen slot, not the list index.
                    sys_key_req(sys_key_st + i, xofs, yofs, wh, ht, 1, 2);
                }

                if (draw_type == 0)
                {
                    __setColor(app, 0xFFB000);
                    setShadowColor(app, 0);
                    // draw_str_tbl holds three strings per entry, at list[n]*3 + 0, +1 and +2,
                    // drawn as heading, second line and third line.
                    drawString_sub(app, draw_str_tbl[list[sta_cnt] * 3], xofs + 25, yofs + 10, 8);
                    __setColor(app, 0xFFFFFF);
                    _drawString(draw_str_tbl[list[sta_cnt] * 3 + 1], xofs + 35, yofs + 40);
                    __setColor(app, 0xFFFF00);
                    _drawString(draw_str_tbl[list[sta_cnt] * 3 + 2], xofs + 35, yofs + 70);
                }
            }
        }

        // カメラ座標の戻し
        if (app.list_camera_cancel == 0)
        {
            // Flushes the list's draw requests before restoring the default camera and clipping.
            // Without this the queued cells would be drawn with the wrong camera.
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer]);
            clip_enable_flg = true;
        }

        if (stop_sel != -2)
        {
            // シャドウ
            if (draw_idx_sta > 0 || (btn_state != 0 && y != 0))
            {
                // 最初の位置のとき
                fillRectGradationRGB(sta_x, sta_y - 2, wh, KEY_DIR_ANA_ALL, 0, 0, 100, 0, 0);
            }

            // A fade at the bottom is drawn while entries remain below the visible ones.
            if (draw_idx_sta + draw_dip_max < list_max || (btn_state != 0 && y != 0))
            {
                // 最後の位置のとき
                fillRectGradationRGB(sta_x, sta_y + ht * draw_max - KEY_DIR_ANA_ALL + 2, wh, KEY_DIR_ANA_ALL, 0, 0, 0, 100, 0);
            }
        }
    }

    /// <summary>
    /// Returns the new selection index. A drag confirm or a shortcut key press on the item that is
    /// already selected also sets _KEY_DIR_SELECT in joyTrg, so the caller's confirm check fires in
    /// the same frame.
    /// </summary>
    private int item_list_ctrl(GameLib app, int now_sel, int sel_sta, int chk_key_str, int chk_key_max, int sel_mode)
    {
        int askCnt;
        int ret = drag_button_ctrl(0, ref app.itemIdxSta, ref app.itemIdx, true);
        // ドラッグが検出されたとき

        if (ret != -1)
        {
            // ボタンが確定されたとき
            askCnt = sel_sta + ret;

            // sel_mode 0 needs two taps: the first moves the cursor with a sound, a second on the
            // same item confirms. Any other sel_mode selects and confirms with one tap.
            if (sel_mode == 0)
            {
                // 選択
                if (now_sel != askCnt)
                {
                    snd_req_sub(app, KEY_DIR_3, 1);
                    now_sel = askCnt;
                }
                else
                {
                    app.joyTrg |= _KEY_DIR_SELECT;
                }
            }
            else
            {
                // ダイレクト
                now_sel = askCnt;
                app.joyTrg |= _KEY_DIR_SELECT;
            }
            return now_sel;
        }

        // カーソル位置のチェック
        if (now_sel != app.itemIdx)
        {
            // With no confirmed drag, the selection follows app.itemIdx, which drag_button_ctrl
            // updates as the list scrolls.
            now_sel = app.itemIdx;
        }

        // カーソル移動
        for (int i = 0; i < chk_key_max; i++)
        {
            // Shortcut keys key_def_tbl[chk_key_str] to key_def_tbl[chk_key_str + chk_key_max - 1]
            // are checked only while none of the joyCnt bits in mask 1225 are held. The first
            // matching key wins.
            if ((app.joyCnt & 1225L) == 0 && ((app.joyTrg & key_def_tbl[chk_key_str + i]) != 0))
            {
                // Subtracting chk_key_str turns the key index into an offset. With chk_key_str 4
                // and a match at index 6, the selection becomes sel_sta + 2.
                askCnt = (int)get_sc_key_idx((app.joyTrg & key_def_tbl[chk_key_str + i])) - chk_key_str;
                if (now_sel != sel_sta + askCnt)
                {
                    snd_req_sub(app, KEY_DIR_3, 1);
                    now_sel = sel_sta + askCnt;
                }
                else
                {
                    app.joyTrg |= _KEY_DIR_SELECT;
                }
                break;
            }
        }

        return now_sel;
    }

    /// <summary>
    /// Draws drum drag_id as a looping column of draw_max rows. The row text depends on draw_type.
    /// Background, fades, frame and the shadow of the selection row are drawn around it.
    /// </summary>
    private void dram_roll_item_draw(GameLib app, int drag_id, int x, int y, ref int draw_idx_sta, int stop_sel, int draw_type)
    {
        setFont(0, KEY_DIR_16);    // このフォントをセット

        int sta_x = x, sta_y = y, i, j;
        int yofs;

        int draw_max = drag_btn_gyo[drag_id];   // 最大描画量
        int num = drag_btn_list_all_num[drag_id];   // 最大個数

        int btn_state;
        int btn_down = 1;
        string tmp;
        int rel_flg;
        int add_par = 100;
        int cnt_con_par = 75;
        int f, col;

        // ドラムの本体のフレーム
        short[] list = dram_roll_list[drag_id];
        string[] draw_str_tbl = dram_roll_str_list[drag_id];
        short[] icon_list = dram_roll_icon_list[drag_id];

        // The background alpha is 255 * 75 / 100 = 191, or fully opaque 255 when sys_save[63] is
        // non-zero. It goes into the top byte of the color.
        if (app.sys_save[63] != 0)
        {
            cnt_con_par = 100;
        }
        // A drum that is not moving gets a full background. A moving drum (dram_roll_move_flg set)
        // gets only a single strip behind the selected row.
        if (dram_roll_move_flg[drag_id] == 0)
        {
            fillRectRGB(x + 1, y + 1, dram_roll_width[drag_id] - 2, dram_roll_height[drag_id] - 2, win_col_tbl[4][0] | (((255 * cnt_con_par / 100) & 0xFF) << 24), 0, 1);
        }
        else
        {
            fillRectRGB(x + 1, y + drag_key_area_ofy[drag_id] + drag_btn_select_idx[drag_id] * drag_btn_height[drag_id] + 1, dram_roll_width[drag_id] - 2, drag_btn_height[drag_id] - 2, win_col_tbl[4][0] | (((255 * cnt_con_par / 100) & 0xFF) << 24), 0, 1);
        }
        int fstart_x = x, fstart_y = y;
        y += drag_key_area_ofy[drag_id];
        // ドラッグの状態を見る
        btn_state = dram_button_draw_ctrl(drag_id, ref x, ref y, ref draw_idx_sta);
        // While the drum is dragged, one extra row is drawn so the row scrolling in is filled.
        if (btn_state != 0)
        {
            draw_max++;
            btn_down = 0;
        }

        // カメラ座標の退避と変更
        if (app.list_camera_cancel == 0)
        {
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer], sta_x + screen_ofx, sta_y + 1 - screen_ofy,
                dram_roll_width[drag_id], dram_roll_height[drag_id] - 2, dram_roll_width[drag_id] / 2, (dram_roll_height[drag_id] - 2) / 2);
            clip_enable_flg = false;

            x -= sta_x + screen_ofx;
            y -= (sta_y + 1) + screen_ofy;
        }

        f = draw_idx_sta;
        for (i = 0; i < draw_max; i++, f++)
        {
            // A moving drum draws only the middle row, draw_max / 2.
            if (dram_roll_move_flg[drag_id] != 0 && i != draw_max / 2)
            {
                continue;
            }

            yofs = y + i * drag_btn_height[drag_id];

            // Wraps f into 0..num-1 so the drum loops. With num 5, f = 7 becomes 2 and f = -1
            // becomes 4. num must be positive for these loops to end.
            if (f >= num)
            {
                while (f >= num)
                {
                    f -= num;
                }
            }
            else if (f < 0)
            {
                while (f < 0)
                {
                    f += num;
                }
            }

            add_par = 100;

            col = 9;

            __setColor(app, 0xFFFFFF);
            setShadowColor(app, 0);

            // A select index of -1 lets every row turn yellow. Otherwise only the selected row
            // does, and only while not dragging and stop_sel is not -2.
            if (drag_btn_select_idx[drag_id] == -1 || i == drag_btn_select_idx[drag_id])
            {
                if (btn_down != 0 && stop_sel != -2)
                {
                    __setColor(app, 0xFFFF00);
                }
            }

            if (draw_type == 1)
            {
                // In the title drum, entry 2 is greyed to half alpha while ttlDsp is 0.
                if (list[f] == 2 && app.ttlDsp == 0)
                {
                    __setColor(app, 0x949494);
                    add_par = 50;
                }
                if (japan)
                {
                    drawString_sub(app, "" + title_str_tbl[list[f]], x + dram_roll_width[drag_id] / 2, yofs + drag_btn_height[drag_id] / 2 - KEY_DIR_1, col);
                }
                else
                {
                    drawString_sub(app, "" + e_title_str_tbl[list[f]], x + dram_roll_width[drag_id] / 2, yofs + drag_btn_height[drag_id] / 2 - KEY_DIR_1, col);
                }
            }
            else if (draw_type == 2)
            {
                // ちょっとした個別処理
                if (draw_str_tbl[list[f]] == "%WARP")
                {
                    if (app.scr_hensu[299] == 0)
                    {
                        if (japan)
                        {
                            tmp = "テレポーナ";
                        }
                        else
                        {
                            tmp = "Teleport";
                        }
                        rel_flg = 206;
                        if (app.scr_hensu[256] != 0)
                        {
                            __setColor(app, 0x949494);
                            add_par = 50;
                        }
                    }
                    else
                    {
                        if (japan)
                        {
                            tmp = "ゲッタウェー";
                        }
                        else
                        {
                            tmp = "Exit";
                        }
                        rel_flg = 207;
                        if (app.scr_hensu[264] != 0 || map_escape_tbl[app.scr_hensu[260]][0] < 0)
                        {
                            __setColor(app, 0x949494);
                            add_par = 50;
                        }
                    }
                }
                else
                {
                    // Other field entries are greyed when shop_item_list[f] equals 1. The slot is
                    // read by drum position f, not by list[f].
                    if (app.shop_item_list[f] == 1)
                    {
                        __setColor(app, 0x949494);
                        add_par = 50;
                    }
                    tmp = draw_str_tbl[list[f]];
                    rel_flg = icon_list[list[f]];
                }
                drawString_sub(app, "" + tmp, x + dram_roll_width[drag_id] / 2, yofs + drag_btn_height[drag_id] / 2 - KEY_DIR_1, 9);
                draw_ptn_sub2(app, rel_flg, x + KEY_DIR_18 - 5, yofs + 5, 100, 100, 0, 100, add_par, 0, 0, 0, 0, 0, 0);
            }
            else if (draw_type == 3)
            {
                // ちょっとした個別処理
                if (app.btl_pha == 2 && (app.btl_chr_flg3[app.btl_act_que_tbl[0]] & SYS_KEY_BUTTON_OFF) != 0)
                {
                    if (f == 4 || f == 5)
                    {
                        __setColor(app, 0x949494);
                        add_par = 50;
                    }
                }
                drawString_sub(app, "" + draw_str_tbl[f], x + dram_roll_width[drag_id] / 2, yofs + drag_btn_height[drag_id] / 2 - KEY_DIR_1, 9);
            }
            else if (draw_type == 4)
            {
                draw_kazu_str_sub(app, list[f], 1, x + dram_roll_width[drag_id] / 2, yofs + drag_btn_height[drag_id] / 2 - KEY_DIR_1, 1, 9, 19);
            }
            else
            {
                // The default draw_type indexes draw_str_tbl by the drum position f directly and
                // ignores list.
                drawString_sub(app, "" + draw_str_tbl[f], x + dram_roll_width[drag_id] / 2, yofs + drag_btn_height[drag_id] / 2 - KEY_DIR_1, 9);
            }
        }
        // カメラ座標の戻し
        if (app.list_camera_cancel == 0)
        {
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer]);
            clip_enable_flg = true;
        }
        if (dram_roll_move_flg[drag_id] == 0)
        {
            // The top and bottom fades each cover 30% of the drum height. For a height of 362 that
            // is 108 pixels each.
            i = dram_roll_height[drag_id] * 30 / 100;
            fillRectGradationRGB(fstart_x + 2, fstart_y + 2, dram_roll_width[drag_id] - 4, i, 0x28170D, 0x28170D, 100, 0, 0);
            fillRectGradationRGB(fstart_x + 2, fstart_y + dram_roll_height[drag_id] - 2 - i, dram_roll_width[drag_id] - 4, i, 0x28170D, 0x28170D, 0, 100, 0);
            window_draw(app, fstart_x, fstart_y, dram_roll_width[drag_id], dram_roll_height[drag_id], 16, 11, 100);
        }
        else
        {
            window_draw(app, fstart_x, fstart_y + drag_key_area_ofy[drag_id] + drag_btn_select_idx[drag_id] * drag_btn_height[drag_id], dram_roll_width[drag_id], drag_btn_height[drag_id], SYS_KEY_BUTTON_OFF, 11, 100);    // 選択ボタンだけ
        }

        // ドラムロールのシャドウ
        yofs = fstart_y + drag_key_area_ofy[drag_id] + drag_btn_select_idx[drag_id] * drag_btn_height[drag_id];
        // Horizontal scale for the shadow pattern under the selection row, worked out in
        // 65535-based fixed point. For width 300, i is 3958314 and j is 6040, which is (width + 2)
        // * 20.
        i = (dram_roll_width[drag_id] + 2) * 65535 / 5;
        j = (i * 100 + 58982) / 65535;

        draw_ptn_sub2(app, 92, fstart_x - 1, yofs + 4 - 4, j, 90, 0, 100, icade_col_par_get_sub(2, app.sysTim), 0, 0, 0, 0, 0, 0);
        draw_ptn(app, 90, fstart_x - KEY_DIR_28, yofs - 4);
        draw_ptn(app, 91, fstart_x + dram_roll_width[drag_id] - KEY_DIR_16, yofs - 4);

        // Puts back the default font that other drawing code expects.
        setFont(0, KEY_DIR_12);    // 使用フォントを戻す
    }

    // いまのところ普通にドラッグも入る
    private int dram_item_list_ctrl(GameLib app, int drag_id, long key)
    {
        int select_idx;
        int idx = 0;
        int draw_idx_sta = 0;
        int ret;

        ret = dram_button_ctrl(drag_id, ref idx, ref draw_idx_sta, true, key);
        // ドラッグが検出されたとき
        if (ret != -1)
        {
            // ボタンが確定されたとき
            select_idx = idx + ret;

            // Only one wrap is done, so idx + ret must be below twice the entry count. For
            // example, 6 with 5 entries becomes 1.
            if (select_idx >= drag_btn_list_all_num[drag_id])
            {
                select_idx -= drag_btn_list_all_num[drag_id]; ;
            }

            app.joyTrg |= _KEY_DIR_SELECT;

            return select_idx;
        }

        select_idx = draw_idx_sta;
        return select_idx;
    }

    // 普通のメニュータイトル描画
    private void menu_title_draw(GameLib app, int x, int y)
    {
        // Evaluates to 5880, the scale passed with 90 to draw the title frame pattern 92.
        int par = (3853458 * 100 + 58982) / 65535;
        __setColor(app, 0xFFFFFF);
        setShadowColor(app, 0);
        // ここでタイトルを表示
        if (japan)
        {
            setFont(0, KEY_DIR_18);
            drawString_sub(app, app.menu_title, x + 147, y + 14, 9);
        }
        else
        {
            setFont(0, KEY_DIR_12);
            drawString_sub(app, app.menu_title, x + 147, y + 14 + 6, 9);
        }
        // The default font is restored before the frame is drawn, so later text is unaffected.
        // Patterns 90 and 91 cap the left and right ends of frame 92.
        setFont(0, KEY_DIR_12);
        draw_ptn_sub(app, 92, x, y, par, 90, 0);
        draw_ptn(app, 90, x - KEY_DIR_26, y - 4);
        draw_ptn(app, 91, x + 214 + KEY_DIR_ANA_ALL, y - 4);
    }
}
