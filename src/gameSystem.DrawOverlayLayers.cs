
public partial class gameSystem
{
    /// <summary>
    /// Draws one frame's overlay layers in a fixed order, one bit of flg per layer: party status,
    /// fades, menus, item use, battle result, shop, portraits, message window, script text and wait
    /// cursor. It returns the bits of the layers it handled, plus any bits that callees left in
    /// app.clrDrw. Some sections clear bits from the local flg so that later layers are skipped. A
    /// section can also add bits, as cptDrw does, so the order of the blocks matters.
    /// </summary>
    private int cock_wrt(gameSystem.GameLib app, int flg)
    {
        int result = 0;
        // clrDrw is zeroed here and read back at the end, so only bits set by callees during this
        // call reach the result. draw_name_flg is reset so that a later draw in this frame can
        // raise it again.
        app.clrDrw = 0;
        app.draw_name_flg = false;
        if ((flg & 1) != 0)
        {
            result |= 1;
        }
        if ((flg & 2) != 0)
        {
            // The status strip is drawn only in these three phases, and not while a battle result,
            // jump or end is in progress. Its y is lifted by 70 px for each unit of
            // command_ini_wait_time: with a wait of 2 it is drawn at -screen_ofy - 146.
            if (app.gamPha == KEY_DIR_22 || app.gamPha == KEY_DIR_ALL || app.gamPha == KEY_DIR_MAX)
            {
                if (!app.btl_result_flg && app.btl_jump != 1 && !app.btl_end_flg)
                {
                    this.ply_stat_one_draw_sub(app, 91, -screen_ofy + -6 - app.command_ini_wait_time * 70, 1);
                    // draw_stat_str_chg_tim counts down by one for each frame in which the strip
                    // is drawn, and stops at zero.
                    if (app.draw_stat_str_chg_tim != 0)
                    {
                        app.draw_stat_str_chg_tim--;
                    }
                }
            }
            // When the KEY_DIR_4 bit is present, the message-window bit 8 is removed from flg so
            // the window section below does not draw from flg. Bit 8 is still reported in result.
            if ((flg & KEY_DIR_4) != 0)
            {
                flg &= -9;
                result |= 8;
            }
            result |= 2;
        }
        if ((flg & SYS_KEY_BUTTON_MOVE_END) != 0)
        {
            // scr_msg_code_set runs before the efe_draw_flg test and before scr_msg_draw further
            // down, so message codes are set up before this frame's text is drawn.
            this.scr_msg_code_set(app);
            // Only the low 7 bits of efe_draw_flg are compared; bit 128 is tested on its own in
            // the wait-cursor section at the end. For these effect codes, and unless mov_next_flg
            // is set, bit 8 is cleared. The window can then still appear through
            // scr_msg_win_put_flg.
            if ((app.efe_draw_flg & 127) == 2 || (app.efe_draw_flg & 127) == 3 || (app.efe_draw_flg & 127) == 1 || (app.efe_draw_flg & 127) == 14 || (app.efe_draw_flg & 127) == KEY_DIR_1 || (app.efe_draw_flg & 127) == KEY_DIR_4 || (app.efe_draw_flg & 127) == KEY_DIR_3)
            {
                if (!app.mov_next_flg)
                {
                    flg &= -9;
                }
            }
            result |= SYS_KEY_BUTTON_MOVE_END;
        }
        // A nonzero scr_flg[KEY_DIR_MAX] turns on a full-screen tinted fill, but only in phases
        // KEY_DIR_1 and KEY_DIR_28. Its value minus one becomes the blend mode for this fill
        // alone.
        if (app.scr_flg[KEY_DIR_MAX] != 0)
        {
            if (app.gamPha == KEY_DIR_1 || app.gamPha == KEY_DIR_28)
            {
                shared_data.alpha_mode = (sbyte)(0 + (app.scr_flg[KEY_DIR_MAX] - 1));
                int num9 = this.sint_get(app, app.scr_hensu, 262);
                // The fill colour packs three bytes of the script value together with an opacity
                // byte. The opacity is scr_flg[USER_KEY_BUTTON_MAX] read as a percentage and
                // scaled to 0..255, shifted by KEY_DIR_12: 50 gives 50*255/100 = 127.
                this.fillRectRGB(0, 0, 960, 640, (num9 & 255 & 255) | ((num9 >> 8 & 255 & 255) << 8) | ((num9 >> KEY_DIR_4 & 255 & 255) << KEY_DIR_4) | ((int)(app.scr_flg[USER_KEY_BUTTON_MAX] * 255 / 100 & 255) << KEY_DIR_12), 0, 1);
                // Fade step. data_FlgHalfDrawAlphaWork is fixed point with 12 fraction bits, so
                // the percentage is Work/4096. A Work of 204800 gives 50. On the last waiting
                // frame the percentage snaps to the target value; a target of 0 switches the
                // overlay off.
                if (app.data_FlgHalfDrawAlphaWait > 0)
                {
                    if (app.data_FlgHalfDrawAlphaWait == 1)
                    {
                        app.scr_flg[USER_KEY_BUTTON_MAX] = (sbyte)app.data_FlgHalfDrawAlphaObj;
                        if (app.scr_flg[USER_KEY_BUTTON_MAX] == 0)
                        {
                            app.scr_flg[KEY_DIR_MAX] = 0;
                        }
                    }
                    else
                    {
                        app.data_FlgHalfDrawAlphaWork += app.data_FlgHalfDrawAlphaAdd;
                        app.scr_flg[USER_KEY_BUTTON_MAX] = (sbyte)(app.data_FlgHalfDrawAlphaWork / 4096f);
                    }
                    app.data_FlgHalfDrawAlphaWait--;
                }
                // The blend mode goes back to 0 right after the fill so that later drawing is not
                // blended, and i3d_flush pushes the fill out before the layers above it.
                shared_data.alpha_mode = 0;
                this.i3d_flush(app);
            }
        }
        // scr_flg[59] set to 2 or 4 covers the whole 960x640 screen with one of two fixed colours.
        // This is skipped while a menu is open (mnuFlg nonzero) and outside phases KEY_DIR_1 and
        // KEY_DIR_28.
        if (app.scr_flg[59] == 2 || app.scr_flg[59] == 4)
        {
            if (app.gamPha == KEY_DIR_1 || app.gamPha == KEY_DIR_28)
            {
                if (app.mnuFlg == 0)
                {
                    if (app.scr_flg[59] == 2)
                    {
                        this.__setColor(app, 0);
                    }
                    else
                    {
                        this.__setColor(app, 16777215);
                    }
                    this._fillRect(0, 0, 960, 640);
                }
            }
        }
        // Bit 67108864 draws the purchase menu. First it clears bits 8, 32 and 1024 from flg
        // (-1065 is the complement of 1064), so every later test of those bits in this call finds
        // them off.
        if ((flg & 67108864) != 0)
        {
            flg &= -1065;
            this.kakin_menu_draw(app, flg);
            result |= 67108864;
        }
        // The main menu is not drawn while kakin_shop_flg is set. Its bit is reported only when
        // KEY_DIR_4 is absent; in that case menu_exec below reports KEY_DIR_4 instead.
        if ((flg & KEY_DIR_20) != 0 && app.kakin_shop_flg == 0)
        {
            this.menu_main_draw(app, 0, flg);
            if ((flg & KEY_DIR_4) == 0)
            {
                result |= KEY_DIR_20;
            }
        }
        if ((flg & KEY_DIR_4) != 0)
        {
            this.menu_exec(app, 1);
            result |= KEY_DIR_4;
        }
        // 8320 is 8192 | 128, so either bit opens the item-use screen: a party row along the
        // bottom, then a message or a target selection window.
        if ((flg & 8320) != 0)
        {
            // Each member's card sits 210 px to the right of the one before: x = 90, 300, 510, 720
            // for four members. With sys_save[KEY_DIR_19] set, num11 highlights the selected
            // member. In modes 6 and 2 every card is highlighted instead, because those modes pass
            // 1 for all members.
            for (int i = 0; i < app.player_max; i++)
            {
                int num11 = 0;
                if (app.selUse == i || app.item_use_mode == 6 || app.item_use_mode == 2)
                {
                    if (app.sys_save[KEY_DIR_19] != 0)
                    {
                        num11 = 1;
                    }
                }
                if (app.item_use_mode == 6 || app.item_use_mode == 2)
                {
                    this.ply_stat_one_draw(app, 90 + i * 210, 550, i, 6, 1);
                }
                else
                {
                    this.ply_stat_one_draw(app, 90 + i * 210, 550, i, 6, num11);
                }
            }
            // While use_item_wait_cnt is nonzero, a notice replaces the selection window. In modes
            // 1 and 2 it names the item that ran out; any other mode reports insufficient EP.
            if (app.use_item_wait_cnt != 0)
            {
                this.window_draw(app, KEY_DIR_ANA_ALL, 205, 860, 230, 1, 6, 100);
                this.__setColor(app, 16777215);
                this.setShadowColor(app, 0);
                if (app.item_use_mode == 1 || app.item_use_mode == 2)
                {
                    string text;
                    if (gameSystem.japan)
                    {
                        text = string.Format("{0}を使い切りました｡", gameSystem.item_nam_tbl[(int)app.use_item_num]);
                    }
                    else
                    {
                        text = string.Format("{0} exhausted.", gameSystem.e_item_nam_tbl[(int)app.use_item_num]);
                    }
                    this.drawString_sub(app, text, 480, 307, 9);
                }
                else
                {
                    if (gameSystem.japan)
                    {
                        this.drawString_sub(app, "ＥＰが足りなくなりました。", 480, 307, 9);
                    }
                    else
                    {
                        this.drawString_sub(app, "EP insufficient.", 480, 307, 9);
                    }
                }
                // The wait cursor steps through 5 vertical offsets and moves once every 4 ticks of
                // sysTim, so y cycles 355..359. The key request that follows covers the whole
                // screen, so any tap can answer the notice.
                this.draw_ptn(app, 94, 860, 355 + app.sysTim / 4 % 5);
                this.sys_key_req(KEY_DIR_1, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
            }
            else
            {
                // A dimming fill is drawn only when no dialog is open. The selection window under
                // it picks a text table entry and an option count: entry KEY_DIR_0 when mode 2
                // uses an item whose type field is KEY_DIR_27, entry 11 for the other cases of
                // modes 6 and 2, and entry 10 for choosing one member.
                if (app.dialogFlg == 0)
                {
                    this.fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
                    if (app.item_use_mode == 6 || app.item_use_mode == 2)
                    {
                        if (app.item_use_mode == 2 && item_dat_tbl[(int)app.use_item_num][2] == KEY_DIR_27)
                        {
                            if (gameSystem.japan)
                            {
                                this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.menu_sel_str_tbl[KEY_DIR_0], gameSystem.menu_sel_ans_str_tbl[KEY_DIR_0], 2, app.selUse, KEY_DIR_0, 0);
                            }
                            else
                            {
                                this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.e_menu_sel_str_tbl[KEY_DIR_0], gameSystem.e_menu_sel_ans_str_tbl[KEY_DIR_0], 2, app.selUse, KEY_DIR_0, 0);
                            }
                        }
                        else
                        {
                            if (gameSystem.japan)
                            {
                                this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.menu_sel_str_tbl[11], gameSystem.menu_sel_ans_str_tbl[11], 2, app.selUse, KEY_DIR_0, 0);
                            }
                            else
                            {
                                this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.e_menu_sel_str_tbl[11], gameSystem.e_menu_sel_ans_str_tbl[11], 2, app.selUse, KEY_DIR_0, 0);
                            }
                        }
                    }
                    else
                    {
                        // In parties of at most two, one extra option is added to the member list
                        // (player_max + 1). Larger parties show exactly player_max options.
                        if (app.player_max <= 2)
                        {
                            if (gameSystem.japan)
                            {
                                this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.menu_sel_str_tbl[10], gameSystem.menu_sel_ans_str_tbl[10], app.player_max + 1, app.selUse, KEY_DIR_0, 0);
                            }
                            else
                            {
                                this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.e_menu_sel_str_tbl[10], gameSystem.e_menu_sel_ans_str_tbl[10], app.player_max + 1, app.selUse, KEY_DIR_0, 0);
                            }
                        }
                        else
                        {
                            if (gameSystem.japan)
                            {
                                this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.menu_sel_str_tbl[10], gameSystem.menu_sel_ans_str_tbl[10], app.player_max, app.selUse, KEY_DIR_0, 0);
                            }
                            else
                            {
                                this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.e_menu_sel_str_tbl[10], gameSystem.e_menu_sel_ans_str_tbl[10], app.player_max, app.selUse, KEY_DIR_0, 0);
                            }
                        }
                    }
                }
            }
            result |= 8320;
        }
        // The battle result clears bit 16384 from flg (-16385 is its complement), so any later
        // test of that bit in this call sees it off.
        if ((flg & 2048) != 0)
        {
            this.btl_draw_result(app);
            flg &= -16385;
            result |= 2048;
        }
        if ((flg & 4) != 0)
        {
            this.btl_skill_item_menu(app);
            result |= 4;
        }
        if ((flg & 262144) != 0)
        {
            // The arena screen clears bits 8 and 1024 (-1033 is the complement of 1032), which
            // keeps the message window and the 1024-bit layer out of this frame.
            flg &= -1033;
            this.tougijyou_draw(app);
            result |= 262144;
        }
        // Shop screen. array and array3 hold the verb for each shop_mode from 0 to 5 and are
        // indexed by shop_mode when a prompt is built. Mode 8 has its own prompts and never
        // indexes them.
        if ((flg & 4096) != 0)
        {
            string[] array = new string[]
            {
                "購入",
                "売却",
                "強化",
                "生成",
                "交換",
                string.Empty
            };
            string[] array3 = new string[]
            {
                "Buy",
                "Sell",
                "Upgrade",
                "Synthesize",
                "Exchange",
                string.Empty
            };
            // num12 is the number of items per page. The drag area below is 80 * (num12 / 2) = 320
            // px tall, which is room for four rows of 80 px.
            int num12 = 8;
            int num14 = 0;
            string text2 = string.Empty;
            int num15 = 0;
            this.window_draw(app, 0, 0, 960, 640, 8, 5, 100);
            this.__setColor(app, 16777215);
            this.setShadowColor(app, 0);
            // The header shows the balance in the shop's currency. Modes 0 and 1 read a multi-word
            // value through sint_get at index 308, mode 4 reads scr_hensu[255], and mode 8 reads a
            // value from kakin_hensu. Other modes get no balance header.
            if (app.shop_mode == 0 || app.shop_mode == 1)
            {
                this.draw_ptn_sub(app, 111, 661, 11, 100, 100, 0);
                this.__setColor(app, 16756736);
                if (gameSystem.japan)
                {
                    this.drawString_sub(app, "所持金", 690, 11, 8);
                }
                else
                {
                    this.drawString_sub(app, "Gold", 690, 11, 8);
                }
                this.__setColor(app, 16777215);
                this.draw_kazu_str_sub(app, this.sint_get(app, app.scr_hensu, 308), 1, 818, KEY_DIR_31, 1, 8, KEY_DIR_7);
                this.__setColor(app, 16756736);
                if (gameSystem.japan)
                {
                    this.drawString_sub(app, "ＧＯＬＤ", 846, KEY_DIR_31, 8);
                }
                else
                {
                    this.drawString_sub(app, "G", 846, KEY_DIR_31, 8);
                }
            }
            else
            {
                if (app.shop_mode == 4)
                {
                    this.draw_ptn_sub(app, 113, 661, 11, 100, 100, 0);
                    this.__setColor(app, 16756736);
                    if (gameSystem.japan)
                    {
                        this.drawString_sub(app, "所持コイン", 690, 11, 8);
                    }
                    else
                    {
                        this.drawString_sub(app, "Coins", 690, 11, 8);
                    }
                    this.__setColor(app, 16777215);
                    this.draw_kazu_str_sub(app, app.scr_hensu[255], 1, 818, KEY_DIR_31, 1, 8, KEY_DIR_7);
                }
                else
                {
                    if (app.shop_mode == 8)
                    {
                        this.draw_ptn_sub(app, 112, 661, 11, 100, 100, 0);
                        this.__setColor(app, 16756736);
                        if (gameSystem.japan)
                        {
                            this.drawString_sub(app, "所持ＡＧ２Ｐ", 690, 11, 8);
                        }
                        else
                        {
                            this.drawString_sub(app, "AG2P", 690, 11, 8);
                        }
                        this.__setColor(app, 16777215);
                        this.draw_kazu_str_sub(app, this.sint_get(app, app.kakin_hensu, 0), 1, 818, KEY_DIR_31, 1, 8, KEY_DIR_7);
                        this.__setColor(app, 16756736);
                        if (gameSystem.japan)
                        {
                            this.drawString_sub(app, "ＡＧ２Ｐ", 846, KEY_DIR_31, 8);
                        }
                        else
                        {
                            this.drawString_sub(app, "AG2P", 846, KEY_DIR_31, 8);
                        }
                    }
                }
            }
            this.menu_title_draw(app, 333, 7);
            // The page count rounds up: 17 items give (17 + 7) / 8 = 3 pages. The current page
            // passed to page_window_draw is menu_idx_start / 8.
            int num16 = (app.mnuMax + num12 - 1) / num12;
            int num17;
            int num18;
            // With fewer than 5 pages the indicator uses fixed sizes. Above that, both sizes
            // shrink with (pages - 3) / 2, down to lower bounds of KEY_DIR_8 and KEY_DIR_14. For 7
            // pages the step is 2, giving KEY_DIR_26 - 2 and KEY_DIR_ANA_ALL - 3.
            if (num16 < 5)
            {
                num17 = KEY_DIR_26;
                num18 = KEY_DIR_ANA_ALL;
            }
            else
            {
                num17 = KEY_DIR_26 - (num16 - 3) / 2;
                if (num17 < KEY_DIR_8)
                {
                    num17 = KEY_DIR_8;
                }
                num18 = KEY_DIR_ANA_ALL - 150 * ((num16 - 3) / 2) / 100;
                if (num18 < KEY_DIR_14)
                {
                    num18 = KEY_DIR_14;
                }
            }
            this.page_window_draw(app, 480, 75, num17, num18, num16, app.menu_idx_start / num12, app.menu_pos_add_x, 960);
            if (app.mnuMax > 0)
            {
                this.drag_area_set(0, 0, 108, 960, 80 * (num12 / 2), 0, 0, 0, 0, 0, 0, 0, 0);
            }
            int num19 = 0;
            // num19 goes to 2 while a quantity or confirm dialog is open (shop_sel_flg nonzero),
            // so the list is drawn differently behind it.
            if (app.shop_sel_flg != 0)
            {
                num19 = 2;
            }
            this.item_list_draw2(app, KEY_DIR_23, 108, 430, 70, 460, 80, app.shop_item_list, app.menu_one_page_data, app.menu_idx_start, num12, app.mnuMax, 2, app.menu_csr, num19, 6, 0, KEY_DIR_0);
            this.window_draw(app, KEY_DIR_12, 440, 916, 100, USER_KEY_BUTTON_MAX, 11, 100);
            // The description box is filled only when the list is not empty and has stopped
            // scrolling (menu_pos_spd_x == 0), which keeps the text from changing during a swipe.
            if (app.mnuMax > 0 && app.menu_pos_spd_x == 0)
            {
                // In mode 8 an item that is owned at or above kakin_item_para[menu_csr, 4] shows a
                // limit warning instead of its description. The second warning line appears only
                // when item_price_tbl has a non-negative entry for the item.
                if (app.shop_mode == 8 && this.get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) >= gameSystem.kakin_item_para[(int)app.menu_csr, 4])
                {
                    this.__setColor(app, 16711680);
                    if (app.shop_item_list[app.menu_csr] < 272)
                    {
                        if (gameSystem.japan)
                        {
                            this.drawString_sub(app, "所持限界数を超えるため購入する事が出来ません。", 480, 448, 9);
                        }
                        else
                        {
                            this.drawString_sub(app, "Current inventory has exceeded limits for a transaction.", 480, 448, 9);
                        }
                        if (gameSystem.item_price_tbl[(int)app.shop_item_list[app.menu_csr]] >= 0)
                        {
                            if (gameSystem.japan)
                            {
                                this.drawString_sub(app, "再度購入するには一定個数を売却または消費する必要があります。", 480, 478, 9);
                            }
                            else
                            {
                                this.drawString_sub(app, "To make this purchase existing inventory must be sold or used.", 480, 478, 9);
                            }
                        }
                    }
                }
                else
                {
                    this.__setColor(app, 16777215);
                    if (app.shop_item_list[app.menu_csr] < 272 && app.menu_pos_spd_x == 0)
                    {
                        // Each item id below 272 owns two description lines, at table index id*2
                        // and id*2+1. The lines are drawn at y 448 and 448 + KEY_DIR_18.
                        for (int j = 0; j < 2; j++)
                        {
                            if (gameSystem.japan)
                            {
                                this.drawString_sub(app, gameSystem.item_setumei_tbl[(int)(app.shop_item_list[app.menu_csr] << 1) + j], 480, 448 + j * KEY_DIR_18, 9);
                            }
                            else
                            {
                                this.drawString_sub(app, gameSystem.e_item_setumei_tbl[(int)(app.shop_item_list[app.menu_csr] << 1) + j], 480, 448 + j * KEY_DIR_18, 9);
                            }
                        }
                        // Items whose first type field has either of the low two bits set also
                        // show a stat line. Ids below 130 read attack from wep_str_tbl[id -
                        // KEY_DIR_ANA_ALL], and ids 130..189 read defence from amr_def_tbl[id -
                        // 130]; id 140, for example, reads amr_def_tbl[10]. Ids 190 and up show no
                        // stat line.
                        if ((item_dat_tbl[(int)app.shop_item_list[app.menu_csr]][0] & 3) != 0)
                        {
                            if (app.shop_item_list[app.menu_csr] < 130)
                            {
                                if (gameSystem.japan)
                                {
                                    this.drawString_sub(app, "攻撃力＋" + this.get_str_large_num(app, gameSystem.wep_str_tbl[(int)(app.shop_item_list[app.menu_csr] - KEY_DIR_ANA_ALL)], 1), 480, 508, 9);
                                }
                                else
                                {
                                    this.drawString_sub(app, "ATK+" + this.get_str_large_num(app, gameSystem.wep_str_tbl[(int)(app.shop_item_list[app.menu_csr] - KEY_DIR_ANA_ALL)], 1), 480, 508, 9);
                                }
                            }
                            else
                            {
                                if (app.shop_item_list[app.menu_csr] < 190)
                                {
                                    if (gameSystem.japan)
                                    {
                                        this.drawString_sub(app, "防御力＋" + this.get_str_large_num(app, gameSystem.amr_def_tbl[(int)(app.shop_item_list[app.menu_csr] - 130)], 1), 480, 508, 9);
                                    }
                                    else
                                    {
                                        this.drawString_sub(app, "DEF+" + this.get_str_large_num(app, gameSystem.amr_def_tbl[(int)(app.shop_item_list[app.menu_csr] - 130)], 1), 480, 508, 9);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Values of shop_sel_flg below KEY_DIR_9 are the quantity and confirmation stages.
            // Higher values show the result notice in the else branch.
            if (app.shop_sel_flg != 0)
            {
                if (app.shop_sel_flg < KEY_DIR_9)
                {
                    this.window_draw(app, KEY_DIR_ANA_ALL, 105, 860, 350, 8, 6, 100);
                    this.__setColor(app, 16777215);
                    this.setShadowColor(app, 0);
                    if (gameSystem.japan)
                    {
                        this.drawString_sub(app, "合計", 760, 199, 8);
                    }
                    else
                    {
                        this.drawString_sub(app, "Total: ", 760, 199, 8);
                    }
                    // The currency icon matches the header: 112 for mode 8, 113 for mode 4, and
                    // 111 for the gold shops.
                    int num20;
                    if (app.shop_mode == 8)
                    {
                        num20 = 112;
                    }
                    else if (app.shop_mode == 4)
                    {
                        num20 = 113;
                    }
                    else
                    {
                        num20 = 111;
                    }
                    this.draw_ptn_sub(app, num20, 838, 235, 100, 100, 0);
                    // The running total is drawn in the confirm stage (11 and up), or when drag
                    // button 2 reports state 0.
                    if (app.shop_sel_flg >= 11 || this.drag_button_stat_chk(2) == 0)
                    {
                        this.draw_kazu_str_sub(app, app.shop_all_price, 1, 812, 235, 1, 8, KEY_DIR_7);
                    }
                    if (app.shop_sel_flg < KEY_DIR_9)
                    {
                        // num15 is the purchase step and num14 the highest count allowed. Normal
                        // shops step by 1 up to 99. Mode 8 steps by kakin_item_para[csr, 3] with a
                        // limit of step + para[csr, 4] - 1; a step of 5 with a para of 10 allows
                        // up to 14.
                        num15 = 1;
                        num14 = 99;
                        if (app.shop_mode == 8)
                        {
                            num15 = gameSystem.kakin_item_para[(int)app.menu_csr, 3];
                            num14 = num15 + gameSystem.kakin_item_para[(int)app.menu_csr, 4] - 1;
                        }
                        // num16, no longer the page count, becomes 0 when one more step can still
                        // be afforded and fits the stock or limit; it then holds the step
                        // otherwise. In selling mode 1, the owned count has to cover the selected
                        // count plus one step. A count already above one step also forces 0.
                        if ((app.shop_mode == 0 && this.sint_cmp(app, app.scr_hensu, 308, app.shop_all_price + app.shop_price_list[(int)app.menu_csr] * num15) >= 0 && this.get_have_item_num(app, app.shop_item_list[(int)app.menu_csr], 0) + (app.shop_buy_num_list[(int)app.menu_csr] + num15) <= 99) || (app.shop_mode == 1 && this.get_have_item_num(app, app.shop_item_list[(int)app.menu_csr], 1) - (app.shop_buy_num_list[(int)app.menu_csr] + num15) >= 0) || (app.shop_mode == 4 && app.scr_hensu[255] >= app.shop_all_price + app.shop_price_list[(int)app.menu_csr] * num15 && this.get_have_item_num(app, app.shop_item_list[(int)app.menu_csr], 0) + (app.shop_buy_num_list[(int)app.menu_csr] + num15) <= 99) || (app.shop_mode == 8 && this.sint_get(app, app.kakin_hensu, 0) >= app.shop_all_price + app.shop_price_list[(int)app.menu_csr] && this.get_have_item_num(app, app.shop_item_list[(int)app.menu_csr], 0) + (app.shop_buy_num_list[(int)app.menu_csr] + num15) <= num14))
                        {
                            num16 = 0;
                        }
                        else
                        {
                            num16 = num15;
                        }
                        if (app.shop_buy_num_list[(int)app.menu_csr] > num15)
                        {
                            num16 = 0;
                        }
                        // The drum picker is laid out before it is drawn. itemIdxSta is passed by
                        // ref, so the drum can change the chosen index held in app.
                        this.dram_area_set(2, 330, 164, 280, 114, 400, 362);
                        this.dram_roll_item_draw(app, 2, 330, 164, ref app.itemIdxSta, 1, 4);
                        this.__setColor(app, 16777215);
                        // num16 == 0 means the quantity can still be chosen, which asks "how
                        // many". Otherwise a fixed-amount question is built: one unit, or num15
                        // units in mode 8.
                        if (num16 == 0)
                        {
                            if (app.shop_mode == 8)
                            {
                                if (gameSystem.japan)
                                {
                                    text2 = "いくつ購入しますか？";
                                }
                                else
                                {
                                    text2 = "How many?";
                                }
                            }
                            else
                            {
                                if (gameSystem.japan)
                                {
                                    text2 = string.Format("いくつ{0}しますか？", array[(int)app.shop_mode]);
                                }
                                else
                                {
                                    text2 = string.Format("How many?", new object[0]);
                                }
                            }
                        }
                        else
                        {
                            if (num15 == 1)
                            {
                                if (app.shop_mode == 8)
                                {
                                    if (gameSystem.japan)
                                    {
                                        text2 = "１つ購入しますか？";
                                    }
                                    else
                                    {
                                        text2 = "Will you buy 1?";
                                    }
                                }
                                else
                                {
                                    if (gameSystem.japan)
                                    {
                                        text2 = string.Format("１つ{0}しますか？", array[(int)app.shop_mode]);
                                    }
                                    else
                                    {
                                        text2 = string.Format("Will you {0} 1?", array3[(int)app.shop_mode]);
                                    }
                                }
                            }
                            else
                            {
                                if (app.shop_mode == 8)
                                {
                                    if (gameSystem.japan)
                                    {
                                        text2 = string.Format("{0}個購入しますか？", this.get_str_large_num(app, num15, 1));
                                    }
                                    else
                                    {
                                        text2 = string.Format("Will you buy {0}?", this.get_str_large_num(app, num15, 1));
                                    }
                                }
                                else
                                {
                                    if (gameSystem.japan)
                                    {
                                        text2 = string.Format("１つ{0}しますか？", array[(int)app.shop_mode]);
                                    }
                                    else
                                    {
                                        text2 = string.Format("Will you {0} 1?", array3[(int)app.shop_mode]);
                                    }
                                }
                            }
                        }
                        this.drawString_sub(app, text2, 480, 127, 9);
                        // The loop runs once and draws only a Cancel button, registered as key
                        // KEY_DIR_0 + k. With sys_save[KEY_DIR_19] set and selMnu on it, the
                        // button gets flag bit 16384, size 0 and a different text colour.
                        for (int k = 0; k < 1; k++)
                        {
                            int flg2 = 1;
                            int fsize = 2;
                            this.__setColor(app, 16777215);
                            if (k == app.selMnu && app.sys_save[KEY_DIR_19] != 0)
                            {
                                flg2 |= 16384;
                                fsize = 0;
                                this.__setColor(app, 16776960);
                            }
                            this.window_draw(app, 75 + k * 600, 305, 200, 70, flg2, fsize, 100);
                            this.sys_key_req(KEY_DIR_0 + k, 75 + k * 600, 305, 200, 70, 1, 2);
                            if (gameSystem.japan)
                            {
                                text2 = "キャンセル";
                            }
                            else
                            {
                                text2 = "Cancel";
                            }
                            this.drawString_sub(app, text2, 175 + k * 600, 328, 9);
                        }
                    }
                    // In the confirm stage, the question comes from table entry KEY_DIR_7 when
                    // selling, KEY_DIR_8 in mode 4 and KEY_DIR_6 otherwise. The answer is tracked
                    // in selAsk, followed by the total and the currency icon.
                    if (app.shop_sel_flg >= 11)
                    {
                        if (app.shop_mode == 1)
                        {
                            if (gameSystem.japan)
                            {
                                this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.menu_sel_str_tbl[KEY_DIR_7], gameSystem.menu_sel_ans_str_tbl[KEY_DIR_7], 2, app.selAsk, KEY_DIR_0, 0);
                            }
                            else
                            {
                                this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.e_menu_sel_str_tbl[KEY_DIR_7], gameSystem.e_menu_sel_ans_str_tbl[KEY_DIR_7], 2, app.selAsk, KEY_DIR_0, 0);
                            }
                        }
                        else
                        {
                            if (app.shop_mode == 4)
                            {
                                if (gameSystem.japan)
                                {
                                    this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.menu_sel_str_tbl[KEY_DIR_8], gameSystem.menu_sel_ans_str_tbl[KEY_DIR_8], 2, app.selAsk, KEY_DIR_0, 0);
                                }
                                else
                                {
                                    this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.e_menu_sel_str_tbl[KEY_DIR_8], gameSystem.e_menu_sel_ans_str_tbl[KEY_DIR_8], 2, app.selAsk, KEY_DIR_0, 0);
                                }
                            }
                            else
                            {
                                if (gameSystem.japan)
                                {
                                    this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.menu_sel_str_tbl[KEY_DIR_6], gameSystem.menu_sel_ans_str_tbl[KEY_DIR_6], 2, app.selAsk, KEY_DIR_0, 0);
                                }
                                else
                                {
                                    this.sel_window_draw(app, KEY_DIR_ANA_ALL, 205, gameSystem.e_menu_sel_str_tbl[KEY_DIR_6], gameSystem.e_menu_sel_ans_str_tbl[KEY_DIR_6], 2, app.selAsk, KEY_DIR_0, 0);
                                }
                            }
                        }
                        this.__setColor(app, 16777215);
                        this.setShadowColor(app, 0);
                        if (app.shop_mode == 4)
                        {
                            if (gameSystem.japan)
                            {
                                this.drawString_sub(app, "合計", 350, 259, 9);
                            }
                            else
                            {
                                this.drawString_sub(app, "Total: ", 350, 259, 9);
                            }
                        }
                        else
                        {
                            if (gameSystem.japan)
                            {
                                this.drawString_sub(app, "合計金額", 350, 259, 9);
                            }
                            else
                            {
                                this.drawString_sub(app, "Total: ", 350, 259, 9);
                            }
                        }
                        this.draw_kazu_str_sub(app, app.shop_all_price, 1, 550, 259, 1, 8, KEY_DIR_7);
                        int ptn_num;
                        if (app.shop_mode == 8)
                        {
                            ptn_num = 112;
                        }
                        else if (app.shop_mode == 4)
                        {
                            ptn_num = 113;
                        }
                        else
                        {
                            ptn_num = 111;
                        }
                        this.draw_ptn_sub(app, ptn_num, 576, 259, 100, 100, 0);
                    }
                }
                else
                {
                    // Completion notice. Values KEY_DIR_9 and KEY_DIR_16 report a purchase,
                    // KEY_DIR_12 an exchange and KEY_DIR_10 a sale; any other value shows only the
                    // empty window and the cursor. The key request covers the whole screen, so any
                    // tap closes the notice.
                    this.window_draw(app, KEY_DIR_ANA_ALL, 105, 860, 350, 8, 6, 100);
                    this.__setColor(app, 16777215);
                    if (app.shop_sel_flg == KEY_DIR_9 || app.shop_sel_flg == KEY_DIR_16)
                    {
                        if (gameSystem.japan)
                        {
                            this.drawString_sub(app, "購入しました。", 480, 268, 9);
                        }
                        else
                        {
                            this.drawString_sub(app, "Made the purchase!", 480, 268, 9);
                        }
                    }
                    else
                    {
                        if (app.shop_sel_flg == KEY_DIR_12)
                        {
                            if (gameSystem.japan)
                            {
                                this.drawString_sub(app, "交換しました。", 480, 268, 9);
                            }
                            else
                            {
                                this.drawString_sub(app, "Made the exchange!", 480, 268, 9);
                            }
                        }
                        else
                        {
                            if (app.shop_sel_flg == KEY_DIR_10)
                            {
                                if (gameSystem.japan)
                                {
                                    this.drawString_sub(app, "売却しました。", 480, 268, 9);
                                }
                                else
                                {
                                    this.drawString_sub(app, "Made the sale!", 480, 268, 9);
                                }
                            }
                        }
                    }
                    this.draw_ptn(app, 94, 840, 375 + app.sysTim / 4 % 5);
                    this.sys_key_req(KEY_DIR_0, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
                }
            }
            this.ply_stat_one_draw_sub(app, 90, 550, 7);
            // Per-member equipment comparisons appear only for ids below 232 whose type field
            // matches mask 263, and only while the list is still. num21 sets the slot: 0 below
            // 130, 1 for 130..189, 2 for 190 and up. The member's own value comes from
            // scr_hensu[269 + l].
            if (app.mnuMax > 0 && app.shop_item_list[app.menu_csr] < 232 && app.menu_pos_spd_x == 0 && (item_dat_tbl[(int)app.shop_item_list[app.menu_csr]][0] & 263) != 0)
            {
                for (int l = 0; l < app.player_max; l++)
                {
                    int num21 = 0;
                    if (app.shop_item_list[app.menu_csr] >= 190)
                    {
                        num21 = 2;
                    }
                    else
                    {
                        if (app.shop_item_list[app.menu_csr] >= 130)
                        {
                            num21 = 1;
                        }
                    }
                    this.soubi_para_draw(app, app.scr_hensu[269 + l], app.shop_item_list[app.menu_csr], 90 + l * 210, 550, num21);
                }
            }
            result |= 4096;
        }
        if ((flg & SYS_KEY_BUTTON_OFF) != 0)
        {
            // Portrait slots are drawn from 2 down to 0, so slot 0 is painted last and sits on
            // top. A slot with bupNum 0 is empty and skipped.
            for (int m = 2; m >= 0; m--)
            {
                if (app.bupNum[m] != 0)
                {
                    int num23 = 0;
                    int num24 = app.bupPosX[m];
                    int num25 = app.bupPosY[m];
                    // When bupImg is KEY_DIR_1 or more, the slot shows image 4 as a whole picture,
                    // with no face or mouth layers and no blink counter.
                    if (app.bupImg[m] >= KEY_DIR_1)
                    {
                        this._drawImageNum(app, 4, num24, num25);
                    }
                    else
                    {
                        // Slot 2 is pushed right by screen_ofx and slot 1 left by it. Slot 1 is
                        // also mirrored through sprite_hanten_flg, which is cleared again at the
                        // end of the slot.
                        if (m == 2)
                        {
                            num24 += screen_ofx;
                        }
                        else
                        {
                            if (m == 1)
                            {
                                num24 -= screen_ofx;
                            }
                        }
                        if (m == 1)
                        {
                            shared_data.sprite_hanten_flg = 1;
                        }
                        int flg2;
                        // Only the slot at bup_active_pos is drawn with 100. The others pass
                        // KEY_DIR_ANA_ALL, and the same value is reused for the face and mouth
                        // layers.
                        if (app.bup_active_pos == m)
                        {
                            flg2 = 100;
                        }
                        else
                        {
                            flg2 = KEY_DIR_ANA_ALL;
                        }
                        this.draw_ptn_sub2(app, app.bupNum[m] + num23, num24, num25, 100, 100, 0, 100, flg2, 0, 0, 0, 0, 0, 0);
                        int ptn_num = -1;
                        int ptn_num2 = -1;
                        // In mode 2 the face is static: sub-type 0 uses base+4+(face_type-1)*3 and
                        // draws nothing for face_type 0, while a nonzero sub-type uses
                        // base+1+sub-type, offset by 3 for each face_type.
                        if (app.tere_type[m] == 2)
                        {
                            if (app.face_sub_type[m] == 0)
                            {
                                if (app.face_type[m] > 0)
                                {
                                    ptn_num = app.bupNum[m] + 4 + (app.face_type[m] - 1) * 3;
                                }
                            }
                            else
                            {
                                ptn_num = app.bupNum[m] + 2 + app.face_sub_type[m] - 1;
                                if (app.face_type[m] > 0)
                                {
                                    ptn_num += app.face_type[m] * 3;
                                }
                            }
                        }
                        else
                        {
                            // Otherwise bupCnt drives a blink. Counts 150..153 show base+2 and
                            // 154..157 show base+3, each offset by face_type*3; face_type 1 at
                            // count 155 gives base+6. Below 150 the open-eye face for a nonzero
                            // face_type is shown.
                            if (app.bupCnt[m] >= 150)
                            {
                                ptn_num = app.bupNum[m] + 2 + (app.bupCnt[m] - 150) / 4 % 2;
                                if (app.face_type[m] > 0)
                                {
                                    ptn_num += app.face_type[m] * 3;
                                }
                            }
                            else
                            {
                                if (app.face_type[m] > 0)
                                {
                                    ptn_num = app.bupNum[m] + 4 + (app.face_type[m] - 1) * 3;
                                }
                            }
                        }
                        if (ptn_num >= 0)
                        {
                            int num26 = num24 + gameSystem.face_pos_tbl[(int)app.bupChr[m]][0];
                            if (shared_data.sprite_hanten_flg == 1)
                            {
                                // When mirrored, the face offset is measured from the far edge of
                                // the body. A 400 px body with offset 100 and an 80 px face puts
                                // the face at x+220 instead of x+100.
                                num26 = num24 + this.get_ptn_width(app, app.bupNum[m] + num23) - gameSystem.face_pos_tbl[(int)app.bupChr[m]][0] - this.get_ptn_width(app, ptn_num);
                            }
                            this.draw_ptn_sub2(app, ptn_num, num26, num25 + gameSystem.face_pos_tbl[(int)app.bupChr[m]][1], 100, 100, 0, 100, flg2, 0, 0, 0, 0, 0, 0);
                        }
                        // Mode 2 and slots that are not active get a fixed mouth built from
                        // mouth_type and mouth_sub_type; when both are 0 no layer is drawn and the
                        // body's own mouth shows.
                        if (app.tere_type[m] == 2 || app.bup_active_pos != m)
                        {
                            if (app.mouth_type[m] > 0 || app.mouth_sub_type[m] != 0)
                            {
                                ptn_num2 = app.bupNum[m] + KEY_DIR_3 + app.mouth_type[m] * 3 + app.mouth_sub_type[m];
                            }
                        }
                        else
                        {
                            // The active speaker in mode 0 animates while text is still printing
                            // or voice is playing, cycling three frames every 3 ticks. Frame 0 of
                            // mouth_type 0 draws no layer, which leaves the body's mouth showing.
                            // Once speech ends, a nonzero mouth_type falls back to its closed
                            // frame.
                            if (app.tere_type[m] == 0 && (app.scr_msg_put_cnt < app.scr_msg_cnt_max || voice_isplay()))
                            {
                                if (app.mouth_type[m] > 0 || app.sysTim / 3 % 3 != 0)
                                {
                                    ptn_num2 = app.bupNum[m] + KEY_DIR_3 + app.mouth_type[m] * 3 + app.sysTim / 3 % 3;
                                }
                            }
                            else if (app.mouth_type[m] > 0)
                            {
                                ptn_num2 = app.bupNum[m] + KEY_DIR_6 + (app.mouth_type[m] - 1) * 3;
                            }
                        }
                        if (ptn_num2 >= 0)
                        {
                            int num27 = num24 + gameSystem.face_pos_tbl[(int)app.bupChr[m]][2];
                            if (shared_data.sprite_hanten_flg == 1)
                            {
                                num27 = num24 + this.get_ptn_width(app, app.bupNum[m] + num23) - gameSystem.face_pos_tbl[(int)app.bupChr[m]][2] - this.get_ptn_width(app, ptn_num2);
                            }
                            this.draw_ptn_sub2(app, ptn_num2, num27, num25 + gameSystem.face_pos_tbl[(int)app.bupChr[m]][3], 100, 100, 0, 100, flg2, 0, 0, 0, 0, 0, 0);
                        }
                        // The blink counter wraps at 158, so each slot blinks for the last 8 of
                        // every 158 frames it is drawn.
                        app.bupCnt[m]++;
                        if (app.bupCnt[m] >= 158)
                        {
                            app.bupCnt[m] = 0;
                        }
                        shared_data.sprite_hanten_flg = 0;
                    }
                }
            }
        }
        // The message window also appears when scr_msg_win_put_flg is set, even if bit 8 was
        // cleared earlier. It is not drawn while scr_msg_wait is 2, and a text-box style swaps in
        // a centred window.
        if ((flg & 8) != 0 || app.scr_msg_win_put_flg != 0)
        {
            if (app.scr_msg_wait != 2)
            {
                if (app.scr_tbox_msg_flg != 0)
                {
                    this.window_draw(app, 80, 160, 800, 240, 8, 5, 100);
                }
                else
                {
                    this.msg_window_draw(app, 11, 472 + screen_ofy, 0);
                }
            }
            result |= 8;
        }
        if ((flg & SYS_KEY_BUTTON_MOVE_END) != 0)
        {
            this.scr_msg_draw(app);
            // After the message text is drawn, app.cptDrw is merged into flg. This can switch on
            // the name and text sections that follow within this same call.
            flg |= app.cptDrw;
            result |= SYS_KEY_BUTTON_MOVE_END;
        }
        if ((flg & SYS_KEY_BUTTON_MOVE_END) != 0)
        {
            this.scr_name_draw(app);
            result |= SYS_KEY_BUTTON_MOVE_END;
        }
        if ((flg & 32768) != 0)
        {
            // Four script strings are stacked one font height apart, starting at y 186.
            for (int n = 0; n < 4; n++)
            {
                this._code_drawString(app, app.any_str[n], 0, 65535, USER_KEY_BUTTON_MAX, 186 + n * app.fontHeight, 0, 65535);
            }
            // The wait cursor shows only when no effect is active or bit 128 of efe_draw_flg is
            // set.
            if (app.efe_draw_flg == 0 || (app.efe_draw_flg & 128) != 0)
            {
                this.draw_ptn(app, 94, 905, 472 + screen_ofy + 104 + app.sysTim / 4 % 5);
            }
            result |= 32768;
        }
        // mini_map_wait counts down once per call and stops at zero.
        if (app.mini_map_wait > 0)
        {
            app.mini_map_wait--;
        }
        // Bits that callees put into clrDrw during this call are returned with the drawn layers,
        // then cleared so they are not reported twice.
        result |= app.clrDrw;
        app.clrDrw = 0;
        return result;
    }
    /// <summary>
    /// Resets the portrait slots first, so the portrait section finds them empty, then deletes
    /// image slots 4, 5 and 6 and slot 3.
    /// </summary>
    private void ctl_img_free(gameSystem.GameLib app)
    {
        this.bup_init(app);
        for (int i = 0; i < 3; i++)
        {
            this.image_delete(app, 4 + i);
        }
        this.image_delete(app, 3);
    }
    /// <summary>
    /// Returns all three portrait slots to empty. bupNum 0 makes the draw loop skip a slot, and
    /// bupChr is set to KEY_DIR_18, a valid index into face_pos_tbl.
    /// </summary>
    private void bup_init(gameSystem.GameLib app)
    {
        for (int i = 0; i < 3; i++)
        {
            app.bupNum[i] = 0;
            app.bupOldNum[i] = app.bupImg[i] = 0;
            app.bupChr[i] = KEY_DIR_18;
            app.face_type[i] = 0;
            app.mouth_type[i] = 0;
            app.tere_type[i] = 0;
            app.face_sub_type[i] = 0;
            app.mouth_sub_type[i] = 0;
        }
        app.bup_active_num = 99;
        // bup_active_pos -1 matches no slot, so until a speaker is set every portrait is drawn as
        // not active, with a fixed mouth.
        app.bup_active_pos = -1;
    }
}
