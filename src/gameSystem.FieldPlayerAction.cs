public partial class gameSystem
{
    //#####################################################################
    //プレイヤーキャラクターの動作アニメ//000
    //#####################################################################
    private int ply_act_go(GameLib app, int num)
    {
        // Holds the call's result: 1 for an early exit, 0 or 1 set after landing, and 2 when a
        // contact event starts. The internal value 99 marks a landing that needs the contact
        // check, which then resets it to 0 or 2, so 99 is never returned.
        int ret = 0;
        int i;
        int dat_idx;
        if (num < 2)
        {
            // Picks the (x, y) pair in ply_act_mov_pos for this character: num 0 uses slots 2-3,
            // num 1 uses slots 4-5, and every other character shares slots 0-1.
            dat_idx = (num + 1) * 2;
            // The active player at zero HP exits here, before the timeout counter is advanced.
            if (num == app.plyIdx && app.gchr_hp[num] == 0)
            {
                return 1;
            }
        }
        else
        {
            dat_idx = 0;
        }
        int work = 0;
        int act_set = 0;
        int evt_flg = 0;
        // Counts calls made during the current action. Each finishing branch ends the action early
        // once this passes KEY_DIR_28 and sets it back to 0. It also advances on the early exits
        // just below.
        app.ply_act_time_out++;					//タイムアウト設定
        //敵攻撃
        if (num > 2)
        {
            //移動スルーフラグ(扉)
            if ((app.scr_hensu[1434] & KEY_DIR_4) != 0)
            {
                // Only characters above index 2 are held here while the KEY_DIR_4 bit of
                // scr_hensu[1434] is set. Index 2 is not affected.
                return 1;
            }
        }
        //敵攻撃解除
        if ((app.scr_hensu[1434] & 4096) != 0)
        {
            if (num != app.plyIdx)
            {
                // While bit 4096 is set, only the current player character keeps moving. Every
                // other character leaves with 1 and is not moved.
                return 1;
            }
        }
        int ax;
        int bvk;
        int bvl;
        // Dispatches on the shared action kind: 4, 2 or 3, 6, 7, 9, or 11 to KEY_DIR_1. Any other
        // value moves nothing, and because ret stays 0, only the draw-order step below runs.
        if (app.ply_act_flg == 4)
        {
            //上から下へ移動
            if (app.gchr_y[num] >= app.ply_act_mov_pos[dat_idx + 1])
            {
                // When the target height is reached, num 1 continues with kind 2 and any other
                // character with kind 3. ply_act_init re-initialises the action before the next
                // call.
                if (num == 1)
                {
                    app.ply_act_flg = 2;
                }
                else
                {
                    app.ply_act_flg = 3;
                }
                ply_act_init(app, num, app.ply_act_flg);
            }
            else
            {
                // Descends a fixed 10 per call and sets gchr_y and gchr_object_y together. The
                // test runs before the step, so y can pass the target by up to 9. For example, 100
                // to 125 goes 110, 120, 130, and the switch happens on the call after that.
                int work_spd = 10;
                app.gchr_y[num] = (app.gchr_object_y[num] += (short)work_spd);
            }
        }
        else if (app.ply_act_flg == 2 || app.ply_act_flg == 3)
        {
            //任意座標へ移動
            int wpx;
            int wpy;
            // The reference point is the horizontal centre and the bottom row of the character
            // box. For example, a 16x24 box at (100, 50) gives (108, 73).
            wpx = app.gchr_x[num] + (app.gchr_atr_size_x[num] / 2);
            wpy = app.gchr_y[num] + (app.gchr_atr_size_y[num] - 1);
            //帰着チェック
            if (wpx >= (app.ply_act_mov_pos[dat_idx] - 8) && wpx <= (app.ply_act_mov_pos[dat_idx] + 8) &&
                wpy >= (app.ply_act_mov_pos[dat_idx + 1] - 8) && wpy <= (app.ply_act_mov_pos[dat_idx + 1] + 8))
            {
                // Inside the ±8 window on both axes, the box is snapped so the reference point
                // sits exactly on the target. This kind ends without calling ply_act_end.
                app.gchr_x[num] = (app.gchr_object_x[num] = (short)(app.ply_act_mov_pos[dat_idx] - (app.gchr_atr_size_x[num] / 2)));
                app.gchr_y[num] = (app.gchr_object_y[num] = (short)(app.ply_act_mov_pos[dat_idx + 1] - (app.gchr_atr_size_y[num] - 1)));
                if (num < 2)
                {
                    // ply_fmov_x/y keep the position shifted left 16 bits for characters 0 and 1
                    // only. Every branch that writes a position refreshes them, so they stay in
                    // step.
                    app.ply_fmov_x[num] = app.gchr_x[num] << 16;
                    app.ply_fmov_y[num] = app.gchr_y[num] << 16;
                }
                app.gchr_spd_x[num] = (app.gchr_spd_y[num] = 0);
                app.ply_act_flg = -1;
            }
            else
            {
                //左右分解移動
                if (wpx < (app.ply_act_mov_pos[dat_idx] - 8) || wpx >
                    (app.ply_act_mov_pos[dat_idx] + 8))
                {
                    // Each axis moves independently, and only while it is still outside its ±8
                    // band. The step is the speed divided by KEY_DIR_20 with integer truncation.
                    app.gchr_x[num] = (app.gchr_object_x[num] += (short)(app.gchr_spd_x[num] / KEY_DIR_20));
                    if (app.gchr_spd_x[num] / KEY_DIR_20 == 0)
                    {
                        // When the truncated step is 0, the axis would never advance. It jumps
                        // straight to the target instead of stalling.
                        app.gchr_x[num] = ((short)(app.ply_act_mov_pos[dat_idx] - (app.gchr_atr_size_x[num] / 2)));
                    }
                    if (num < 2)
                    {
                        app.ply_fmov_x[num] = app.gchr_x[num] << 16;
                    }
                }
                //上下分解移動
                if (wpy < (app.ply_act_mov_pos[dat_idx + 1] - 8) || wpy >
                    (app.ply_act_mov_pos[dat_idx + 1] + 8))
                {
                    app.gchr_y[num] = (app.gchr_object_y[num] += (short)(app.gchr_spd_y[num] / KEY_DIR_20));
                    if (app.gchr_spd_y[num] / KEY_DIR_20 == 0)
                    {
                        app.gchr_y[num] = ((short)(app.ply_act_mov_pos[dat_idx + 1] - (app.gchr_atr_size_y[num] - 1)));
                    }
                    if (num < 2)
                    {
                        app.ply_fmov_y[num] = app.gchr_y[num] << 16;
                    }
                }
            }
        }
        else if (app.ply_act_flg == 6)
        {
            //投げ履にちょん移動
            //移動スルーフラグ(扉等)
            if (num == app.ply_sub_num)
            {
                // For the sub character, the 4 bit of scr_hensu[1434] holds the motion each call.
                if ((app.scr_hensu[1434] & 4) != 0)
                {
                    return 1;
                }
            }
            //////////////////////
            //オフセット削除
            //////////////////////
            if (app.throw_ofs > 0)
            {
                //上下
                if (app.gchr_spd_y[num] > 0)
                {
                    app.throw_ofs -= app.gchr_spd_y[num];
                }
                else
                {
                    app.throw_ofs += app.gchr_spd_y[num];
                }
            }

            // The offset shrinks by the size of the vertical speed whatever its sign. For example,
            // offset 10 with speed -4 gives 6. It is floored at 0, and a speed of 0 leaves it
            // unchanged.
            if (app.throw_ofs < 0)
            {
                app.throw_ofs = 0;
            }
            //////////////////////
            //////////////////////
            app.gchr_y[num] = (app.gchr_object_y[num]
                += ((short)app.gchr_spd_y[num]));
            // A nonzero ply_act_mov_sub y means a turning height is still pending. Until it is
            // reached, the character rises toward it and then reverses.
            if (app.ply_act_mov_sub[dat_idx + 1] != 0)
            {
                //必ず折り返す
                ax = app.ply_act_mov_pos[dat_idx] - app.gchr_x[num];
                // Steers x toward the target by at most KEY_DIR_4 per call, in either direction.
                // An x already equal to the target is left as is.
                if (ax < 0)
                {
                    ax = ax * -1;
                    if (ax > KEY_DIR_4)
                    {
                        ax = KEY_DIR_4;
                    }
                    app.gchr_x[num] -= ((short)ax);
                    app.gchr_object_x[num] = app.gchr_x[num];

                    if (num < 2)
                    {
                        app.ply_fmov_x[num] = app.gchr_x[num] << 16;
                    }
                }
                else if (ax > 0)
                {
                    if (ax > KEY_DIR_4)
                    {
                        ax = KEY_DIR_4;
                    }
                    app.gchr_x[num] += ((short)ax);
                    app.gchr_object_x[num] = app.gchr_x[num];
                    if (num < 2)
                    {
                        app.ply_fmov_x[num] = app.gchr_x[num] << 16;
                    }
                }
                // The turn happens once y is at or above the turning height, or on timeout. The
                // turning height is cleared so later calls take the landing branch.
                if (app.ply_act_time_out > KEY_DIR_28 || app.gchr_y[num] <= app.ply_act_mov_sub[dat_idx + 1])
                {
                    app.ply_act_time_out = 0;
                    app.gchr_y[num] = app.gchr_object_y[num] = app.ply_act_mov_sub[dat_idx + 1];
                    app.ply_act_mov_sub[dat_idx + 1] = 0;
                    // The new vertical speed is reversed, then halved when the player character
                    // faces 1 and doubled otherwise. For example, -6 becomes 3 or 12. The facing
                    // read is the player's, not num's.
                    if (app.gchr_muki[app.plyIdx] == 1)
                    {
                        app.gchr_spd_y[num] = ((short)(app.gchr_spd_y[num] * -1 / 2));
                    }
                    else
                    {
                        app.gchr_spd_y[num] = ((short)(app.gchr_spd_y[num] * -1 * 2));
                    }
                }
            }
            else
            {
                // Landing branch. It steers x the same way, and it ends once y is at or below the
                // target (y at least the target value) or on timeout.
                ax = app.ply_act_mov_pos[dat_idx] - app.gchr_x[num];
                if (ax < 0)
                {
                    ax = ax * -1;
                    if (ax > KEY_DIR_4)
                    {
                        ax = KEY_DIR_4;
                    }
                    app.gchr_x[num] -= ((short)ax);
                    app.gchr_object_x[num] = app.gchr_x[num];
                    if (num < 2)
                    {
                        app.ply_fmov_x[num] = app.gchr_x[num] << 16;
                    }
                }
                else if (ax > 0)
                {
                    if (ax > KEY_DIR_4)
                    {
                        ax = KEY_DIR_4;
                    }
                    app.gchr_x[num] += ((short)ax);
                    app.gchr_object_x[num] = app.gchr_x[num];
                    if (num < 2)
                    {
                        app.ply_fmov_x[num] = app.gchr_x[num] << 16;
                    }
                }
                if (app.ply_act_time_out > KEY_DIR_28 || app.gchr_y[num] >= app.ply_act_mov_pos[dat_idx + 1])
                {
                    app.ply_act_time_out = 0;
                    // The flag word is copied before ply_act_end, because ply_act_end clears bits
                    // of scr_hensu[1434]. The tests below must see the values from before the
                    // landing.
                    int ply_tmp = app.scr_hensu[1434];
                    // Unlike kinds 2 and 3, the stored position itself is set to the target, with
                    // no centre or bottom offset.
                    app.gchr_x[num] = (app.gchr_object_x[num] = (app.ply_act_mov_pos[dat_idx]));
                    app.gchr_y[num] = (app.gchr_object_y[num] = (app.ply_act_mov_pos[dat_idx + 1]));
                    if (num < 2)
                    {
                        app.ply_fmov_x[num] = app.gchr_x[num] << 16;
                        app.ply_fmov_y[num] = app.gchr_y[num] << 16;
                    }
                    // Marks the landing so the contact check at the end runs. The paths below that
                    // overwrite ret skip that check.
                    ret = 99;
                    ply_act_end(app, num);
                    if (app.gchr_char_type[num] == 0)
                    {
                        // For the character of type 0, a clear KEY_DIR_4 bit sets the 2 bit and
                        // hands control to the other character through ply_main_chg.
                        if ((ply_tmp & KEY_DIR_4) == 0)
                        {
                            app.scr_hensu[1434] |= 2;
                            ply_main_chg(app);
                        }
                        else
                        {
                            // Otherwise the trace buffer is advanced three times and the call
                            // returns 1 when the saved 2 bit was set, or 0 when it was not.
                            ply_buf_update(app);
                            ply_buf_update(app);
                            ply_buf_update(app);
                            ply_trace(app);
                            ret = 0;
                            if ((ply_tmp & 2) != 0)
                            {
                                ret = 1;
                            }
                        }
                    }
                    else if (app.gchr_char_type[num] == 1)
                    {
                        // A type 1 character flagged with damage -1 has it reset to 0 on landing.
                        if (app.gchr_dmg[num] == -1)
                        {
                            app.gchr_dmg[num] = (0);
                        }
                    }
                }
            }
        }
        else if (app.ply_act_flg == 7)
        {
            /////////////////
            //放物線グラフ対応
            /////////////////
            //移動スルーフラグ(扉等)
            if (num == app.ply_sub_num)
            {
                // The same hold on the 4 bit as kind 6. This kind follows a table-driven arc
                // instead of steering.
                if ((app.scr_hensu[1434] & 4) != 0)
                {
                    return 1;
                }
            }
            //////////////////////
            //オフセット削除
            //////////////////////
            if (app.throw_ofs > 0)
            {
                //上下
                if (app.gchr_spd_y[num] > 0)
                {
                    app.throw_ofs -= app.gchr_spd_y[num];
                }
                else
                {
                    app.throw_ofs += app.gchr_spd_y[num];
                }
            }
            if (app.throw_ofs < 0)
            {
                app.throw_ofs = 0;
            }
            //////////////////////
            //////////////////////
            int gravity_idx = 0;
            // Chooses the arc row in ply_act_ach_tbl. A maximum of 5, 6 or 7 picks row 1, 2 or 3,
            // and any other value picks row 0.
            switch (app.ply_act_ach_max)
            {
                case 5:
                    gravity_idx = 1;
                    break;
                case 6:
                    gravity_idx = 2;
                    break;
                case 7:
                    gravity_idx = 3;
                    break;
            }
            // x moves by the raw speed with no KEY_DIR_20 division. y moves by the table entry for
            // the current step.
            app.gchr_x[num] = (app.gchr_object_x[num] += ((short)app.gchr_spd_x[num])); //こちらはスルーで
            app.gchr_y[num] = (app.gchr_object_y[num] += (short)ply_act_ach_tbl[gravity_idx][app.ply_act_ach_cnt]);
            if (num < 2)
            {
                app.ply_fmov_x[num] = app.gchr_x[num] << 16;
                app.ply_fmov_y[num] = app.gchr_y[num] << 16;
            }
            // Entries 0 through ply_act_ach_max are used, so the arc lasts max+1 calls. For
            // example, max 6 uses row 2, entries 0 to 6, and ends when the count reaches 7. The
            // row must hold at least max+1 entries.
            app.ply_act_ach_cnt++;
            if (app.ply_act_time_out > KEY_DIR_28 ||
                app.ply_act_ach_cnt > app.ply_act_ach_max)
            {
                app.ply_act_time_out = 0;
                // Same landing as kind 6: snap to the target, ply_act_end, then hand over or
                // choose 0 or 1. It has no trace buffer updates.
                int ply_tmp = app.scr_hensu[1434];
                app.gchr_x[num] = (app.gchr_object_x[num] = (app.ply_act_mov_pos[dat_idx]));
                app.gchr_y[num] = (app.gchr_object_y[num] = (app.ply_act_mov_pos[dat_idx + 1]));
                if (num < 2)
                {
                    app.ply_fmov_x[num] = app.gchr_x[num] << 16;
                    app.ply_fmov_y[num] = app.gchr_y[num] << 16;
                }
                ret = 99;
                ply_act_end(app, num);
                if (app.gchr_char_type[num] == 0)
                {
                    if ((ply_tmp & KEY_DIR_4) == 0)
                    {
                        app.scr_hensu[1434] |= 2;
                        ply_main_chg(app);
                    }
                    else
                    {
                        ret = 0;
                        if ((ply_tmp & 2) != 0)
                        {
                            ret = 1;
                        }
                    }
                }
                else if (app.gchr_char_type[num] == 1)
                {
                    if (app.gchr_dmg[num] == -1)
                    {
                        app.gchr_dmg[num] = (0);
                    }
                }
            }
        }
        else if (app.ply_act_flg == 9)
        {
            //空中から弱体化して落下
            bvk = app.gchr_spd[num];
            // Falls by the character's own speed, or by 5 when that is 0. It stops at the player's
            // y.
            if (bvk == 0)
            {
                bvk = 5;
            }
            app.gchr_y[num] = (app.gchr_object_y[num] += (short)bvk);
            if (app.ply_act_time_out > KEY_DIR_28 ||
                app.gchr_y[num] >= app.gchr_object_y[app.plyIdx])
            {
                app.ply_act_time_out = 0;
                app.gchr_y[num] = (app.gchr_object_y[num] = (app.gchr_object_y[app.plyIdx]));
                ret = 99;
                // work = 9 keeps the chr_lift_save call with mode 1 at the end of the method from
                // running after this fall.
                work = 9;
                // Characters of type 0 or type 1, or of move type KEY_DIR_6, return 0 and skip the
                // contact check. The tests are chained, so a type 0 or type 1 character never
                // reaches the bomb reset.
                if (app.gchr_char_type[num] == 0)
                {
                    ret = 0;
                }
                else if (app.gchr_char_type[num] == 1)
                {
                    if (app.gchr_dmg[num] == -1)
                    {
                        app.gchr_dmg[num] = (0);
                    }
                    ret = 0;
                }
                else if (app.gchr_move_type[num] == KEY_DIR_6)
                {
                    // フィールド上に落ちた爆弾の角度値を戻す
                    bomb_mag_reset(app, num);
                    ret = 0;
                }

                // Only characters still marked 99 get chr_lift_save with mode 0, and only while
                // the 8 bit is set.
                if (ret != 0 && (app.scr_hensu[1434] & 8) != 0)
                {
                    chr_lift_save(app, app.scr_hensu[299],
                        app.scr_hensu[300], num, 0);
                }
                ply_act_end(app, num);
            }
        }
        else if (app.ply_act_flg >= 11 && app.ply_act_flg <= KEY_DIR_1)
        {
            //空中から落下によって落下
            int spd;
            int subNum;
            int spd_y;
            // Distance from the current position to the target pair, from sub_dis_get.
            bvk = sub_dis_get(app, app.gchr_x[num], app.gchr_y[num],
                app.ply_act_mov_pos[dat_idx], app.ply_act_mov_pos[dat_idx + 1]);
            if (num < 2)
            {
                // Characters 0 and 1 bring back their own saved fall line into the shared
                // draw_fall_line. Other characters use the shared value as left.
                app.draw_fall_line = app.draw_fall_line_fall[num];
            }
            // The move ends on timeout, when close enough, or when a fall line is active. It also
            // ends when the distance is no smaller than the last call's, since inhala_dis is saved
            // at the end. For example, distances 40, 30, 20, 25 end at 25.
            if (app.ply_act_time_out > KEY_DIR_28 ||
                bvk <= KEY_DIR_4 || bvk >= app.inhala_dis ||
                app.draw_fall_line != 0)
            {
                // Only the acting character, or character 0 or 1 while bit 4096 is set, performs
                // the landing. Any other character just stops moving.
                if (app.ply_act_num == num || (num < 2 && (app.scr_hensu[1434] & 4096) != 0))
                {
                    subNum = -1;
                    if (num == 0)
                    {
                        // For character 0 with the 4 bit set, or with the 8 bit set and a saved
                        // carried character, that carried character (or character 1 when none is
                        // saved) lands with it.
                        if ((app.scr_hensu[1434] & 4) != 0 || ((app.scr_hensu[1434] & 8) != 0 && app.old_ply_act_num != -1))
                        {
                            if (app.old_ply_act_num != -1)
                            {
                                subNum = app.old_ply_act_num;
                                // A carried character of type 1 is dropped instead: its damage -1
                                // is reset and the saved index is cleared.
                                if (app.gchr_char_type[subNum] == 1)
                                {
                                    if (app.gchr_dmg[subNum] == -1)
                                    {
                                        app.gchr_dmg[subNum] = (0);
                                    }
                                    subNum = app.old_ply_act_num = -1;
                                }
                            }
                            else
                            {
                                subNum = 1;
                            }
                            if (subNum != -1)
                            {
                                spd = app.ply_act_mov_pos[dat_idx];
                                // The carried character keeps its vertical offset to num, read
                                // before num is snapped. For example, carried y 80, num y 100 and
                                // target y 200 place it at y 180.
                                spd_y = (app.gchr_y[subNum] - app.gchr_y[num]);
                                spd_y += app.ply_act_mov_pos[dat_idx + 1];
                                app.gchr_x[subNum] = (app.gchr_object_x[subNum] = (short)spd);
                                app.gchr_y[subNum] = (app.gchr_object_y[subNum] = (short)spd_y);
                            }
                        }
                    }
                    app.ply_act_time_out = (0);
                    // Snapped to the target on every call of the fall phase, so the fall offset
                    // below is measured from the target and does not build up.
                    app.gchr_x[num] = (app.gchr_object_x[num] = (app.ply_act_mov_pos[dat_idx]));
                    app.gchr_y[num] = (app.gchr_object_y[num] = (app.ply_act_mov_pos[dat_idx + 1]));
                    if (num < 2)
                    {
                        app.ply_fmov_x[num] = app.gchr_x[num] << 16;
                        app.ply_fmov_y[num] = app.gchr_y[num] << 16;
                    }
                    // Every kind except KEY_DIR_1 starts a visible drop. The fall line is set 2
                    // below the box, and the fall size grows by 1 per call and is added to y. Over
                    // ten calls the character shows offsets 1 to 10 from the target.
                    if (app.ply_act_flg != KEY_DIR_1)
                    { //落下
                        app.chr_eve_num = num;
                        app.draw_fall_line = app.gchr_y[num] + app.gchr_atr_size_y[num] + 2;
                        app.chr_eve_fal_siz++;
                        app.gchr_y[num] = (app.gchr_object_y[num] += app.chr_eve_fal_siz);
                        if (subNum != -1)
                        {
                            app.chr_eve_num_sub = subNum;
                            app.gchr_y[subNum] = (app.gchr_object_y[subNum] += app.chr_eve_fal_siz);
                        }
                        if (num < 2)
                        {
                            // Saved per character, so that character's next call still sees an
                            // active fall line and stays in this phase.
                            app.draw_fall_line_fall[num] = app.draw_fall_line;
                        }
                    }
                    // Finishes after the tenth drop step. For KEY_DIR_1 with no fall line, it
                    // finishes at once.
                    if (app.draw_fall_line == 0 || app.chr_eve_fal_siz >= 10)
                    {
                        if (subNum != -1)
                        {
                            // フィールド上に落ちた爆弾の角度値を戻す
                            if (app.gchr_move_type[subNum] == KEY_DIR_6)
                            {
                                // A carried character of move type KEY_DIR_6 has its angle reset
                                // and the saved carried index is cleared.
                                bomb_mag_reset(app, subNum);
                                subNum = app.old_ply_act_num = -1;
                            }
                        }
                        ply_act_end(app, num);
                        if (num == app.plyIdx)
                        {
                            // The player character only sets separate_flg here.
                            app.separate_flg = 1;
                        }
                        // For character 0 or 1, with both the 2 bit and the 128 bit set, both
                        // characters' placement is restored from the scr_hensu[1466 + slot] and
                        // [1468 + slot] pairs. A map jump is then queued to the player's saved map
                        // slot.
                        if (num < 2 && (app.scr_hensu[1434] & 2) != 0 && (app.scr_hensu[1434] & 128) != 0)
                        {
                            app.worpPosX = app.scr_hensu[1466 + app.plyIdx];
                            app.worpPosY = app.scr_hensu[1468 + app.plyIdx];
                            app.scr_hensu[1448 + app.plyIdx] = (app.gchr_make_x[app.plyIdx] = (short)app.worpPosX);
                            app.scr_hensu[1450 + app.plyIdx] = (app.gchr_make_y[app.plyIdx] = (short)app.worpPosY);
                            app.scr_hensu[1448 + app.ply_sub_num] = (app.gchr_make_x[app.ply_sub_num] = app.scr_hensu[1466 + app.ply_sub_num]);
                            app.scr_hensu[1450 + app.ply_sub_num] = (app.gchr_make_y[app.ply_sub_num] = app.scr_hensu[1468 + app.ply_sub_num]);
                            worp_pos_para_set(app, app.plyIdx);
                            app.worpPosX = app.scr_hensu[1466 + app.plyIdx];
                            app.worpPosY = app.scr_hensu[1468 + app.plyIdx];
                            app.worpMuki = (sbyte)app.gchr_muki[app.plyIdx];
                            app.worpMap = app.scr_hensu[1464 + app.plyIdx];
                            app.scr_hensu[6] = 6;
                            app.local_map_jmp = -1;
                        }
                        else
                        {
                            if (num == app.plyIdx)
                            {
                                // Otherwise only warp parameters are set for this character. For
                                // the player, mapEV_clr_cansel is also set to 2.
                                app.mapEV_clr_cansel = 2;
                            }
                            worp_pos_para_set(app, num);
                        }
                    }
                }
            }
            else
            {
                // Not finished: moves by speed divided by KEY_DIR_20 on both axes.
                app.gchr_x[num] = (app.gchr_object_x[num] += (short)(app.gchr_spd_x[num] / KEY_DIR_20));
                app.gchr_y[num] = (app.gchr_object_y[num] += (short)(app.gchr_spd_y[num] / KEY_DIR_20));
                if (num < 2)
                {
                    app.ply_fmov_x[num] = app.gchr_x[num] << 16;
                    app.ply_fmov_y[num] = app.gchr_y[num] << 16;
                }
            }
            // Stores this call's distance so the next call can tell when the character stops
            // getting closer.
            app.inhala_dis = bvk;
        }
        // 表示順調整
        if (num != app.ply_act_num)
        {
            // With the KEY_DIR_0 bit set, the acting character follows num. It takes num's x, and
            // a y that is num's height minus 8 above num. For example, y 100 with height 24 gives
            // 84.
            if ((app.scr_hensu[1434] & KEY_DIR_0) != 0)
            {
                app.gchr_x[app.ply_act_num] = (app.gchr_object_x[app.ply_act_num] = (app.gchr_x[num]));
                app.gchr_y[app.ply_act_num] = (app.gchr_object_y[app.ply_act_num]
                    = ((short)(app.gchr_y[num] - app.gchr_atr_size_y[num] + 8)));
                if (app.ply_act_num < 2)
                {
                    app.ply_fmov_x[app.ply_act_num] = app.gchr_x[app.ply_act_num] << 16;
                    app.ply_fmov_y[app.ply_act_num] = app.gchr_y[app.ply_act_num] << 16;
                }
            }
        }
        // 接触イベントチェック
        if (ret == 99)
        {
            // Contact check after a landing. act_set records whether a new action was started.
            ret = act_set = 0;

            // 相手のチェック
            bvk = squ_hit_chk(app, num, app.gchr_object_x[num], app.gchr_object_y[num], 2);
            // The hit is ignored when it is the warp character, character 0 or 1, or a character
            // of move type 5.
            if (bvk == app.worp_chr_idx)
            {
                bvk = -1;
            }
            if (bvk >= 2)
            {
                if (bvk != -1 && app.gchr_move_type[bvk] == 5)
                {
                    bvk = -1;
                }
            }
            else
            {
                bvk = -1;
            }

            if (bvk != -1)
            {
                // The empty branch covers a lone hit on a character facing 127 that chr_succes_chk
                // rejects. No event starts and evt_flg stays 0.
                if (app.squ_hit_cnt <= 1 && app.gchr_muki[bvk] == 127 &&
                    chr_succes_chk(app, num, bvk, 0) == 0)
                {
                }
                else
                {
                    // 地形に左右されるか
                    if (map_floor_chk(app, num, app.gchr_object_x[num],
                        app.gchr_object_y[num], app.gchr_muki[num], 2) != 0)
                    {
                        // When map_floor_chk reports the floor at the landing spot, the event is
                        // cancelled.
                        bvk = -1;
                    }
                    else
                    {
                        if (app.gchr_char_type[num] == 1)
                        {
                            app.scr_hensu[13] = 4;
                        }
                        // num is passed to the event through scr_hensu[11], and type 1 characters
                        // also set scr_hensu[13]. scr_hensu[11] is cleared again when no event
                        // starts.
                        app.scr_hensu[11] = (short)num;
                        if (Scr_event_go_chk(app, (short)bvk))
                        {
                            ret = 2;
                        }
                        else
                        {
                            app.scr_hensu[11] = 0;
                        }
                    }
                    // Set whether or not the event started, so the talk check below is skipped.
                    evt_flg = 1;
                }
            }

            if (evt_flg == 0)
            {
                // もし相手を見失っていたらチェックしない(出現中だといるか)
                if (bvk <= 1)
                {
                    // With no target, the sub character's facing is copied. With a rejected
                    // target, the player's facing is copied.
                    i = app.ply_sub_num;
                }
                else
                {
                    i = app.plyIdx;
                }
                app.gchr_move_muki[num] = app.gchr_muki[i];

                // 自分から何かいないか
                app.lif_thw_flg = 1;
                // lif_thw_flg is set only for the duration of talk_chk and cleared straight after.
                bvl = talk_chk(app, num, app.gchr_x[num], app.gchr_y[num],
                    app.gchr_muki[i], 3);
                app.lif_thw_flg = 0;

                // A result from 0 through atrWlk[3] starts a new kind-11 move for characters that
                // are neither type 1 nor move type KEY_DIR_6.
                if (bvl >= 0 && bvl <= app.atrWlk[3])
                {
                    if (app.gchr_char_type[num] != 1 &&
                        app.gchr_move_type[num] != KEY_DIR_6)
                    {
                        ply_act_init(app, num, 11);
                        if (num == 1)
                        {
                            // For character 1, the effect drawing is cleared and map_name_pha is
                            // reset.
                            ply_efe_draw_clr(app);
                            app.map_name_pha = (0);
                        }
                        act_set = 1;
                    }
                }
            }
            if (act_set == 0)
            {
                // When no new action started, characters of a type other than 0 are saved with
                // chr_lift_save mode 1, unless this was a kind-9 fall.
                if (work != 9 && app.gchr_char_type[num] != 0)
                {
                    chr_lift_save(app, app.scr_hensu[299],
                        app.scr_hensu[300], num, 1);
                }
            }
        }
        return (ret);
    }
    //#####################################################################
    //プレイヤーキャラクターの動作アニメ終了//001
    //#####################################################################
    private void ply_act_end(GameLib app, int num)
    {
        //OSD用キー押下待ち設定
        shared_data.syswindow_key_on_wait += 2;
        // The player character clears the 16 and 32 bits, and sets joy_wait when the KEY_DIR_4 bit
        // was set. Every other character clears 4, 8 and 1024 and releases ply_act_num.
        if (num == app.plyIdx)
        {
            if ((app.scr_hensu[1434] & KEY_DIR_4) != 0)
            {
                app.joy_wait = 3;
            }
            app.scr_hensu[1434] &= ~48; //リセット
        }
        else
        {   //敵の行動フラグ解除  
            app.scr_hensu[1434] &= ~(8 | 4 | 1024);
            if (num == 1)
            {
                // Ending character 1 rebuilds the trace buffer from the player's position.
                ply_buf_chg(app, app.gchr_object_x[app.plyIdx],
                    app.gchr_object_y[app.plyIdx], 0);
            }
            if (num > 2)
            {
                // Only characters above index 2 also clear the 32 bit here.
                app.scr_hensu[1434] &= ~32; //リセット
            }
            app.ply_act_num = (-1);
        }
        // Shared reset for every caller: speeds to 0, height recomputed, floating bit 64 cleared,
        // action kind -1, warp walk counters 0.
        app.gchr_spd_x[num] = (app.gchr_spd_y[num] = (0));
        chr_height_set(app, num);
        app.gchr_flg[num] &= ~64; //浮遊フラグオフ
        app.ply_act_flg = (-1);
        app.worpWalkOld = app.worpWalk = 0;
    }
    //#####################################################################
    //プレイヤーキャラクターの立ち位置を変更する//002
    //#####################################################################
    private void ply_main_chg(GameLib app)
    {
        int i, j, d;
        // num is the entry in scr_hensu[269 + player slot]. It is used only as an HP save slot,
        // and only when it is 0 or 1.
        int num = app.scr_hensu[269
            + app.plyIdx];
        // Nothing happens unless scr_hensu[305] is 0.
        if (app.scr_hensu[305] == 0)
        { //切り替え可能なら
            // When the two map slots differ on the first pass (continue_flg 0), this only sets the
            // game phase and continue_flg 2 and returns. The switch itself runs on a later call.
            if (app.continue_flg == 0 && app.scr_hensu[1464]
                != app.scr_hensu[1465])
            {
                app.gamPha = (KEY_DIR_0);
                app.continue_flg = 2;
                return;
            }
            // Packs the current map as (scr_hensu[299] & 63) << 2 | scr_hensu[300]. For example, 5
            // and 3 give 23.
            app.scr_hensu[1464 + app.plyIdx] = (short)((app.scr_hensu[299]

                & 63) << 2 | app.scr_hensu[300]);
            if (num >= 0 && num < 2)
            {
                app.scr_hensu[1452 + num] = app.gchr_hp[app.plyIdx];
            }
            // Saves the player's HP and stored position in its slot, so a later restore or warp
            // can use them.
            app.scr_hensu[1448 + app.plyIdx] = app.gchr_object_x[app.plyIdx];
            app.scr_hensu[1450 + app.plyIdx] = app.gchr_object_y[app.plyIdx];
            if (app.scr_hensu[1464] != app.scr_hensu[1465])
            { //マップが異なるなら新地点へ移動
                // Different maps queue a warp to the sub character's saved map. ply_chg_flg marks
                // the switch.
                app.scr_hensu[6] = 6;
                app.worpMap = app.scr_hensu[1464 +
                    app.ply_sub_num];
                app.continue_flg = (2);
                app.ply_chg_flg = (1);
                app.ply_sub_mov_flg = (0);
            }
            if ((app.scr_hensu[1434] & 2) == 0)
            {
                //入れ替えの場合は座標も入替
                int wkp = app.gchr_object_x[0];
                // When the 2 bit is clear, the two characters trade positions, old positions and
                // facings. Both ply_fmov records are refreshed, so the trace buffer matches.
                int wkq = app.gchr_object_y[0];
                app.gchr_x[0] = (app.gchr_object_x[0] = (app.gchr_old_x[0] = app.gchr_object_x[1]));
                app.gchr_y[0] = (app.gchr_object_y[0] = (app.gchr_old_y[0] = app.gchr_object_y[1]));
                app.gchr_x[1] = (app.gchr_object_x[1] = (app.gchr_old_x[1] = (short)wkp));
                app.gchr_y[1] = (app.gchr_object_y[1] = (app.gchr_old_y[1] = (short)wkq));
                d = app.gchr_muki[app.plyIdx];
                app.gchr_muki[app.plyIdx] = (app.gchr_move_muki[app.plyIdx] = app.gchr_muki[app.ply_sub_num]);
                app.gchr_muki[app.ply_sub_num] = (app.gchr_move_muki[app.ply_sub_num] = ((sbyte)d));
                chr_height_set(app, app.ply_sub_num);
                app.ply_fmov_x[0] = app.gchr_x[0] << 16;
                app.ply_fmov_y[0] = app.gchr_y[0] << 16;
                app.ply_fmov_muki[0] = (sbyte)app.gchr_muki[0];
                app.ply_fmov_x[1] = app.gchr_x[1] << 16;
                app.ply_fmov_y[1] = app.gchr_y[1] << 16;
                app.ply_fmov_muki[1] = (sbyte)app.gchr_muki[1];
            }
            else
            {
                // When the 2 bit is set, positions stay, and the player only faces 3.
                app.gchr_muki[app.plyIdx] = (3);
            }
            // The outgoing sub character's speed is 60 divided by cel_move_cnt, with integer
            // truncation.
            app.gchr_spd[app.ply_sub_num] = ((short)(60 / cel_move_cnt));
            // The roles flip. The sub becomes the old scr_hensu[1435], 1435 toggles between 0 and
            // 1, and plyIdx takes the new value at the end. For example, 0 becomes sub 0 and
            // player 1.
            app.ply_sub_num = ((sbyte)app.scr_hensu[1435]);
            app.scr_hensu[1435] = (short)((app.scr_hensu[1435] + 1) & 1);
            if (app.scr_hensu[290] == 0)
            {
                app.scr_hensu[291] = app.scr_hensu[1435];
            }
            else
            {
                //キャラクター切り替えログ
                i = -1;
                // Logging: when a slot in 291 or 292 already holds the new player, the loop breaks
                // and nothing is written. Otherwise the last slot holding the sub, or slot 0 when
                // none does, receives the new player. For example, [0,0] with new player 1 gives
                // [0,1].
                for (j = 0; j < 2; j++)
                {
                    if (app.scr_hensu[291 + j] == app.ply_sub_num)
                    {
                        i = j;
                    }
                    else if (app.scr_hensu[291 + j] == app.scr_hensu[1435])
                    {
                        break;
                    }
                }
                if (j == 2)
                {
                    if (i == -1)
                    {
                        i = 0;
                    }
                    app.scr_hensu[291 + i] = app.scr_hensu[1435];
                }
            }
            gctrl_char_view_change(app, app.scr_hensu[1435]);

            app.cptDrw |= 2;

            // The new player is selected only after the view change. Attack, hit and jump counters
            // are then reset.
            app.plyIdx = ((sbyte)app.scr_hensu[1435]);
            app.mag_atk_cnt = 0;
            app.not_mag_cnt = 0;
            app.ply_hit_mst = 0;
            app.ply_jmp_cnt = 0;
            // When either character's saved position is outside the scroll bounds, the scroll is
            // re-initialised.
            if (scroll_area_chk(app, app.scr_hensu[1448],
                app.scr_hensu[1450]) == 0 || scroll_area_chk(app,
                app.scr_hensu[1449], app.scr_hensu[1451]) == 0)
            {
                app.next_sroll_init = 3;
            }
        }
    }
    //#####################################################################
    //スクロール範囲内か//003
    //#####################################################################
    private int scroll_area_chk(GameLib app, int x, int y)
    {
        // Bounds are half-open: min inclusive, max exclusive. For example, with x from 0 to 320, x
        // = 320 counts as outside.
        if (x >= app.scr_min_x &&
            x < app.scr_max_x && y >= app.scr_min_y &&
            y < app.scr_max_y)
        {
            return 1;
        }
        return 0;
    }
    //#####################################################################
    //プレイヤーの通った軌跡を座標バッファへ記憶する//004
    //#####################################################################
    private void ply_trace(GameLib app)
    {
    }
    //#####################################################################
    //対話用ナレータ初期化//005
    //#####################################################################
    private void ply_npc_init(GameLib app)
    {
        // Clears the narrator record, so ply_npc_get and ply_npc_chk report nothing until it is
        // set again.
        app.ply_npc_num = 0;
        app.ply_npc_img = 0;
        app.ply_npc_muki = 3;
    }
    //#####################################################################
    //プレイヤー&オブジェクトの対話字 文面Get//006
    //#####################################################################
    private int ply_npc_get(GameLib app)
    {
        int ret = 0;
        // A number is returned only when scr_hensu[1439] and ply_npc_num are both positive and the
        // stored image equals scr_hensu[1439]. Otherwise the result is 0.
        if (app.scr_hensu[1439] > 0)
        {
            if (app.ply_npc_num > 0)
            {
                if (app.scr_hensu[1439] == app.ply_npc_img)
                {
                    ret = app.ply_npc_num;
                }
            }
        }
        return ret;
    }
    //#####################################################################
    //プレイヤー&オブジェクトの対話字 画像を通して読む//007
    //#####################################################################
    private int ply_npc_chk(GameLib app)
    {
        int ret = 0;
        // Same test as ply_npc_get, reported as 1 or 0 instead of the number.
        if (app.scr_hensu[1439] > 0)
        {
            if (app.ply_npc_num > 0)
            {
                if (app.scr_hensu[1439] == app.ply_npc_img)
                {
                    ret = 1;
                }
            }
        }
        return ret;
    }
    //#####################################################################
    //プレイヤー&オブジェクトの対話字 画像を通して読む//008
    //#####################################################################
    private int ply_npc_act_chk(GameLib app)
    {
        int ret = 0;
        int num = ply_npc_get(app);
        if (num > 0)
        {
            // A narrator number counts only while the 2 bit is clear or character 0 is the player.
            if ((app.scr_hensu[1434] & 2) == 0 || app.plyIdx == 0)
            {
                ret = 1;
            }
        }
        return ret;
    }
    //#####################################################################
    //num1からnum2までの距離を算出//009
    //#####################################################################
    private int chr_dis_get(GameLib app, int num1, int num2, int mod)
    {
        // Measures between the two box centres in stored coordinates. mod 0 uses sub_dis_get, and
        // any other mod uses sub_dis_get_light.
        int x1 = app.gchr_object_x[num1] + (app.gchr_atr_size_x[num1] / 2);
        int y1 = app.gchr_object_y[num1] + (app.gchr_atr_size_y[num1] / 2);
        int ret;
        if (mod == 0)
        {
            ret = sub_dis_get(app, x1, y1, app.gchr_object_x[num2] + (
                app.gchr_atr_size_x[num2] / 2), app.gchr_object_y[num2] +
                (app.gchr_atr_size_y[num2] / 2));
        }
        else
        {
            ret = sub_dis_get_light(app, x1, y1, app.gchr_object_x[num2] +
                (app.gchr_atr_size_x[num2] / 2), app.gchr_object_y[num2] +
                (app.gchr_atr_size_y[num2] / 2));
        }
        return ret;
    }
    //#####################################################################
    //num1からnum2が範囲の高さに掛かっているか//010
    //#####################################################################
    private int chr_wid_range_chk(GameLib app, int num, int trg, int vec, int siz)
    {
        int sx = app.gchr_x[num];
        int sy = app.gchr_y[num];
        int tx1, ty1;
        // num's box uses inclusive far edges from gchr_x/y. vec 0 widens toward larger x, 2 toward
        // smaller x, 1 toward smaller y, and 3 toward larger y. Values 4 to 7 combine two of
        // these, and any other vec widens all four sides.
        int sx2 = app.gchr_x[num] + (app.gchr_atr_size_x[num] - 1);
        int sy2 = app.gchr_y[num] + (app.gchr_atr_size_y[num] - 1);
        if (vec == 0)
        {
            sx2 += siz;
        }
        else if (vec == 1)
        {
            sy -= siz;
        }
        else if (vec == 2)
        {
            sx -= siz;
        }
        else if (vec == 3)
        {
            sy2 += siz;
        }
        else if (vec == 4)
        {
            sx2 += siz;
            sy -= siz;
        }
        else if (vec == 5)
        {
            sx -= siz;
            sy -= siz;
        }
        else if (vec == 6)
        {
            sx -= siz;
            sy2 += siz;
        }
        else if (vec == 7)
        {
            sx2 += siz;
            sy2 += siz;
        }
        else
        {
            sx -= siz;
            sy -= siz;
            sx2 += siz;
            sy2 += siz;
        }
        tx1 = app.gchr_x[trg];
        ty1 = app.gchr_y[trg];
        int tx2 = app.gchr_x[trg] + (app.gchr_atr_size_x[trg] - 1);
        int ty2 = app.gchr_y[trg] + (app.gchr_atr_size_y[trg] - 1);
        // Strict comparisons, so boxes that only share an edge row or column do not count. For
        // example, num 0-15 widened by 4 to 19 overlaps a target spanning 16-31.
        if (sx < tx2 && sx2 > tx1 && sy < ty2 && sy2 > ty1)
        {
            return 1;
        }
        return 0;
    }
}
