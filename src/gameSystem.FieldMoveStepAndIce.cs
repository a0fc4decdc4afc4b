public partial class gameSystem {
    /// <summary>
    /// Moves character num one step toward gchr_object_x/y and returns 255 while it is still
    /// moving, 2 when it arrives, or 0 when the player's follow-on step is blocked. When the player
    /// walks outside an event (num == plyIdx, eve == -1), the move runs in 16.16 fixed point
    /// through ply_fmov_x/y so fractional speeds add up over frames. Every other case moves in
    /// whole pixels capped at speed. When the player arrives, the held or queued key may extend the
    /// walk into the next grid cell in the same facing.
    /// </summary>
    private int gctrl_gchr_move_add(gameSystem.GameLib app, int num, int mode, int eve) {
        int result, hitVal;
        short diffX, diffY, stepX, stepY;
        int speed, fixedSpeed, addX, addY;
        int posX = 0;
        int posY = 0;
        int targetX, targetY;
        int distX = 0;
        int distY = 0;
        // This is set before any early return, so it is written on every free-walk call for the
        // player, including skipped think frames.
        if (eve == -1 && num == app.plyIdx) {
            player_old_mov = 2;
        }
        addX = addY = 0;
        speed = app.gchr_spd[num];
        if (eve == -1) {
            if (app.plyIdx == num) {
                app.old_speed = speed;
            }
            // The sub character reuses the player's last speed so it keeps pace. An old_speed of
            // -1 falls back to half a grid step: for example, with cel_move_cnt 2 that is 60/2/2 =
            // 15 pixels.
            if (app.ply_sub_num == num && !Scr_lock_chk(app) && app.move_chr_cnt == 0 && (app.scr_hensu[1434] & 3) == 0) {
                if (app.old_speed != -1) {
                    speed = app.old_speed;
                } else {
                    speed = 60 / cel_move_cnt / 2;
                }
            }
            // A nonzero ply_spd_chg for either of the first two characters overrides both of the
            // speeds chosen above.
            if (num < 2 && app.ply_spd_chg[num] != 0) {
                speed = app.ply_spd_chg[num];
            }
        }
        result = 2;
        // While the pushed character's think counter is nonzero, the move is skipped and reported
        // as still moving; the counter drops by one per call.
        if (app.pshChr == num && app.gchr_think_cnt[num] != 0) {
            app.gchr_think_cnt[num]--;
            return 255;
        }
        // diffX/diffY keep the signed distance to the target, and stepX/stepY become its magnitude
        // for the integer path. The short cast truncates differences that fall outside the short
        // range.
        stepX = diffX = (short)(app.gchr_object_x[num] - app.gchr_x[num]);
        stepY = diffY = (short)(app.gchr_object_y[num] - app.gchr_y[num]);
        if (stepX < 0) {
            stepX *= -1;
        }
        if (stepY < 0) {
            stepY *= -1;
        }
        if (num == app.plyIdx && eve == -1) {
            targetX = app.gchr_object_x[num] * 65536;
            targetY = app.gchr_object_y[num] * 65536;
            posX = app.ply_fmov_x[num];
            posY = app.ply_fmov_y[num];
            // distX/distY survive past this block and are reused after arrival to pick the
            // rounding direction when the next cell is snapped.
            int moveX = distX = targetX - app.ply_fmov_x[num];
            int moveY = distY = targetY - app.ply_fmov_y[num];
            // A nonzero ply_fmov_spd is used as a fixed-point speed directly; otherwise the pixel
            // speed is shifted into 16.16 by multiplying by 65536.
            if (app.ply_fmov_spd[num] != 0) {
                fixedSpeed = app.ply_fmov_spd[num];
            } else {
                fixedSpeed = speed * 65536;
            }
            // When both axes still differ the move is diagonal. Unless a key change or ply_efe_num
            // effect 3..5 (with ply_efe_cnt >= 0) is active, the speed is scaled by
            // diagonalRate/_KEY_DIR_4 in 64-bit so the product cannot overflow int, and
            // diagonalRate is used as the floor.
            if (!(app.chg_key_flg != 0L || app.ply_efe_num >= 3 && app.ply_efe_num <= 5 && app.ply_efe_cnt >= 0) && distX != 0 && distY != 0) {
                long scaled;
                int diagonalRate = 49152;
                scaled = fixedSpeed;
                scaled *= diagonalRate;
                scaled /= _KEY_DIR_4;
                fixedSpeed = (int)scaled;
                if (fixedSpeed < diagonalRate) {
                    fixedSpeed = diagonalRate;
                }
                app.ply_buf_chk = 0;
            }
            // addX/addY hold the full signed step. They are applied to ply_fmov unclamped and are
            // reused after arrival to probe the position one step further on.
            if (distX > 0) {
                addX = fixedSpeed;
            } else if (distX < 0) {
                addX = fixedSpeed * -1;
            }
            if (distY > 0) {
                addY = fixedSpeed;
            } else if (distY < 0) {
                addY = fixedSpeed * -1;
            }
            // ply_fmov advances by the full step even past the target, while posX/posY below are
            // clamped. The difference between the two records any overshoot.
            app.ply_fmov_x[num] += addX;
            app.ply_fmov_y[num] += addY;
            if (moveX < 0) {
                moveX *= -1;
            }
            if (moveY < 0) {
                moveY *= -1;
            }
            // Each axis is clamped to the remaining distance. For example, a speed of 4<<16 with
            // 1.5<<16 left moves 1.5<<16 and lands exactly on the target.
            if (moveX > fixedSpeed) {
                moveX = fixedSpeed;
            }
            if (moveY > fixedSpeed) {
                moveY = fixedSpeed;
            }
            if (distX < 0) {
                moveX *= -1;
            }
            if (distY < 0) {
                moveY *= -1;
            }
            posX += moveX;
            posY += moveY;
            // The pixel position is the integer part of the clamped fixed-point value, so gchr_x/y
            // never passes the target.
            app.gchr_x[num] = (short)(posX / 65536);
            app.gchr_y[num] = (short)(posY / 65536);
            // Still short of the target: report 255 and, when atrWlk[5] is positive, trigger
            // srip_spc_key_set if the talk_chk mode-3 value is in (atrWlk[3], atrWlk[5]] and
            // spike_chk is false.
            if (posX != targetX || posY != targetY) {
                shared_data.sys_window_flg |= KEY_DIR_4;
                result = 255;
                if (app.atrWlk[5] > 0) {
                    hitVal = talk_chk(app, num, app.gchr_x[num], app.gchr_y[num], app.ply_fmov_muki[num], 3);
                    if (hitVal > app.atrWlk[3] && hitVal <= app.atrWlk[5] && !spike_chk(app)) {
                        srip_spc_key_set(app);
                    }
                }
            } else {
                // Mode 2 re-syncs the accumulator to the arrived pixel and drops the overshoot.
                // This also prevents the follow-on step below, because ply_fmov then equals
                // posX/posY.
                if (mode == 2) {
                    app.ply_fmov_x[num] = app.gchr_x[num] * 65536;
                    app.ply_fmov_y[num] = app.gchr_y[num] * 65536;
                }
                if (app.chg_key_flg != 0L) {
                    app.chg_key_flgw = -1L;
                }
            }
        } else {
            // Integer path: each axis moves by at most speed pixels in the sign of diffX/diffY.
            // For example, diffX -7 with speed 3 moves -3, and diffX 2 moves 2.
            if (stepX > speed) {
                stepX = (short)speed;
            }
            if (stepY > speed) {
                stepY = (short)speed;
            }
            if (diffX < 0) {
                stepX *= -1;
            }
            if (diffY < 0) {
                stepY *= -1;
            }
            app.gchr_x[num] += stepX;
            app.gchr_y[num] += stepY;
            // Not there yet. Outside events the sub character also resets old_speed to -1, so its
            // next free move falls back to the half-step default.
            if (app.gchr_x[num] != app.gchr_object_x[num] || app.gchr_y[num] != app.gchr_object_y[num]) {
                if (num == app.ply_sub_num && eve == -1) {
                    app.old_speed = -1;
                }
                result = 255;
            }
            // For the first two characters the fixed-point position is kept equal to the pixel
            // position, so a later fixed-point move starts from the right place.
            if (num < 2) {
                app.ply_fmov_x[num] = app.gchr_x[num] * 65536;
                app.ply_fmov_y[num] = app.gchr_y[num] * 65536;
            }
        }
        // Event-driven moves return here. All of the arrival follow-up below applies to free
        // movement only.
        if (eve != -1) {
            return result;
        }
        if (result == 2) {
            // On arrival with move_masu_flg 2, the sub character runs its per-step player logic.
            if (num == app.ply_sub_num && app.move_masu_flg == 2) {
                player_main_sub(app, app.ply_sub_num);
            }
            if (num == app.plyIdx) {
                app.player_walk_end_flg |= 4;
                // dmg_yuka_chk is armed only when scr_hensu[304] is zero, there is no script lock,
                // and no message wait is pending.
                if (app.scr_hensu[304] == 0 && !Scr_lock_chk(app) && app.scr_msg_wait == 0) {
                    app.dmg_yuka_chk = 1;
                }
                // This is true when this step overshot the target and ply_fmov was not re-synced.
                // The leftover motion is then carried into the next cell instead of the walk
                // stopping.
                if (posX != app.ply_fmov_x[num] || posY != app.ply_fmov_y[num]) {
                    int keyVec = -1;
                    // The SYS_KEY_BUTTON_MOVE_END flag leaves keyVec at -1. Otherwise the
                    // direction comes from the live pad when sys_save[KEY_DIR_16] > 1 or a move
                    // key is held, which also clears any queued next position; failing that, it
                    // comes from the queued next-position key.
                    if ((app.gchr_flg[num] & SYS_KEY_BUTTON_MOVE_END) == 0) {
                        if (app.sys_save[KEY_DIR_16] > 1 || (app.joy & DEF_KEY_MOVE) != 0L) {
                            keyVec = key_vect_get(app.joy);
                            if (app.ply_next_pos_x != -1 || app.ply_next_pos_y != -1) {
                                ply_next_pos_init(app);
                            }
                        } else {
                            keyVec = key_vect_get(ply_next_pos_key_get(app));
                        }
                    }
                    // Only a key that matches the current facing continues the walk; any other key
                    // ends it here.
                    if (keyVec == app.ply_fmov_muki[num]) {
                        int nextX, nextY, chrIdx;
                        bool blocked;
                        int fixedX, fixedY;
                        // nextX is the position one more step ahead and gridX is the current
                        // overshot position. Both are snapped to the grid in the walking direction
                        // below.
                        int gridX = fixedX = app.ply_fmov_x[num];
                        if (addX != 0) {
                            fixedX += addX;
                            nextX = fixedX / 65536;
                        } else {
                            nextX = fixedX / 65536;
                        }
                        gridX /= 65536;
                        if (distX > 0) {
                            // Rounding up when moving positive and down when moving negative
                            // selects the cell ahead. For example, with 60/cel_move_cnt = 30, a
                            // value of 45 becomes 60 going right and 30 going left.
                            nextX = (nextX + (60 / cel_move_cnt - 1)) / (60 / cel_move_cnt) * (60 / cel_move_cnt);
                            gridX = (gridX + (60 / cel_move_cnt - 1)) / (60 / cel_move_cnt) * (60 / cel_move_cnt);
                        } else if (distX < 0) {
                            nextX = nextX / (60 / cel_move_cnt) * (60 / cel_move_cnt);
                            gridX = gridX / (60 / cel_move_cnt) * (60 / cel_move_cnt);
                        }
                        int gridY = fixedY = app.ply_fmov_y[num];
                        if (addY != 0) {
                            fixedY += addY;
                            nextY = fixedY / 65536;
                        } else {
                            nextY = fixedY / 65536;
                        }
                        gridY /= 65536;
                        if (distY > 0) {
                            nextY = (nextY + (60 / cel_move_cnt - 1)) / (60 / cel_move_cnt) * (60 / cel_move_cnt);
                            gridY = (gridY + (60 / cel_move_cnt - 1)) / (60 / cel_move_cnt) * (60 / cel_move_cnt);
                        } else if (distY < 0) {
                            nextY = nextY / (60 / cel_move_cnt) * (60 / cel_move_cnt);
                            gridY = gridY / (60 / cel_move_cnt) * (60 / cel_move_cnt);
                        }
                        blocked = false;
                        // A character at the next spot blocks the step if its move type is
                        // KEY_DIR_4; otherwise Scr_event_go_chk_sub decides whether it blocks.
                        chrIdx = talk_chk(app, num, (short)nextX, (short)nextY, (sbyte)keyVec, 0);
                        if (chrIdx != -1) {
                            if (app.gchr_move_type[chrIdx] == KEY_DIR_4) {
                                blocked = true;
                            } else {
                                blocked = Scr_event_go_chk_sub(app, (short)chrIdx, 1);
                            }
                        }
                        if (!blocked) {
                            // A nonzero map_fal_chk also blocks, as does a talk_chk mode-99 hit in
                            // 0..atrWlk[3] when atrWlk[3] is positive.
                            if (map_fal_chk(app, num) != 0) {
                                blocked = true;
                            } else {
                                chrIdx = talk_chk(app, num, (short)nextX, (short)nextY, (sbyte)keyVec, 99);
                                if (chrIdx >= 0 && app.atrWlk[3] > 0 && chrIdx <= app.atrWlk[3]) {
                                    blocked = true;
                                }
                            }
                        }
                        if (!blocked) {
                            // The map attribute counts as walkable when it is below atrWlk[1] and
                            // bit 8192 is clear.
                            hitVal = mov_hit_chk(app, num, (short)nextX, (short)nextY, app.ply_fmov_muki[num], 0);
                            // When the facing has bit 4 set and the spot looks walkable, a second
                            // probe at the nuru_chk_tbl[muki][0] offset, snapped to the grid, must
                            // also pass. A failure there is forced to 8192 so the test below
                            // rejects it.
                            if ((app.ply_fmov_muki[num] & 4) != 0 && hitVal < app.atrWlk[1] && (hitVal & 8192) == 0) {
                                int slideX, slideY;
                                sbyte muki = app.ply_fmov_muki[num];
                                slideX = (app.gchr_x[num] + nuru_chk_tbl[muki][0][0]) / (60 / cel_move_cnt) * (60 / cel_move_cnt);
                                slideY = (app.gchr_y[num] + nuru_chk_tbl[muki][0][1]) / (60 / cel_move_cnt) * (60 / cel_move_cnt);
                                hitVal = mov_hit_chk(app, num, (short)slideX, (short)slideY, muki, 0);
                                if (hitVal >= app.atrWlk[1]) {
                                    hitVal = 8192;
                                }
                            }
                            // If the map test fails here, result stays 2. Only a character, fall
                            // or talk block reaches the else branch and reports 0.
                            if (hitVal < app.atrWlk[1] && (hitVal & 8192) == 0) {
                                // Under a script lock the walk continues regardless. Otherwise it
                                // continues only while no normal skill button, old_select_out_flg,
                                // or (for plyIdx 1) the joyTrg mask is active.
                                if (Scr_lock_chk(app) || !(app.ply_nor_skill_button != 0 || old_select_out_flg != 0 || app.plyIdx == 1 && (app.joyTrg & 50331648L) != 0L)) {
                                    // The pixel position takes the overshot fixed-point value and
                                    // the target becomes the snapped cell ahead. Bit 4 of
                                    // player_walk_end_flg is cleared so the step counts as still
                                    // moving.
                                    app.gchr_x[num] = (short)(app.ply_fmov_x[num] / 65536);
                                    app.gchr_y[num] = (short)(app.ply_fmov_y[num] / 65536);
                                    app.gchr_object_x[num] = (short)gridX;
                                    app.gchr_object_y[num] = (short)gridY;
                                    app.player_walk_end_flg &= -5;
                                    shared_data.sys_window_flg |= KEY_DIR_4;
                                    result = 255;
                                    if (app.atrWlk[5] > 0) {
                                        hitVal = talk_chk(app, num, (short)nextX, (short)nextY, app.ply_fmov_muki[num], 3);
                                        if (hitVal > app.atrWlk[3] && hitVal <= app.atrWlk[5] && !spike_chk(app)) {
                                            srip_spc_key_set(app);
                                        }
                                    }
                                    boots_ctrl(app);
                                }
                            }
                        } else {
                            result = 0;
                        }
                    }
                }
                // An arrival that did not continue discards the overshoot by re-syncing ply_fmov
                // to the pixel position. Mode 1 additionally runs the same slip check and
                // boots_ctrl here.
                if (result != 255) {
                    app.ply_fmov_x[num] = app.gchr_x[num] * 65536;
                    app.ply_fmov_y[num] = app.gchr_y[num] * 65536;
                    if (mode == 1) {
                        if (app.atrWlk[5] > 0) {
                            hitVal = talk_chk(app, num, app.gchr_x[num], app.gchr_y[num], app.ply_fmov_muki[num], 3);
                            if (hitVal > app.atrWlk[3] && hitVal <= app.atrWlk[5] && !spike_chk(app)) {
                                srip_spc_key_set(app);
                            }
                        }
                        boots_ctrl(app);
                    }
                }
            } else if (app.gchr_char_type[num] == 4 && (app.gchr_flg[num] & 33554432) != 0) {
                hitVal = hit_chk(app, app.gchr_x[num], app.gchr_y[num], 0, 0);
                if (hitVal >= app.atrWlk[5]) {
                    app.gchr_move_type[num] = 1;
                    app.gchr_hp[num] = 0;
                    app.gchr_flg[num] &= -33554561;
                }
            }
        }
        // While scr_hensu[1434] has both bits 2 and 128 set, a still-moving player's speed and
        // facing are copied to chr_ind_spd and chr_ind_muki.
        if (result == 255 && num == app.plyIdx && (app.scr_hensu[1434] & 130) == 130) {
            app.chr_ind_spd = speed;
            app.chr_ind_muki = app.ply_fmov_muki[num];
        }
        // This runs for the player with move type 0 whatever the result, including arrival and
        // block.
        if (app.gchr_move_type[num] == 0 && num == app.plyIdx) {
            ply_buf_update(app);
            app.ply_buf_chk = 0;
        }
        return result;
    }
    /// <summary>
    /// Tests whether character num can slide along vec by walking rows of nuru_chk_tbl[vec]. Each
    /// row gives x/y offsets and a slide direction, and rows with -1 in column 0 are group
    /// sentinels. It returns 1 when a candidate passes, 2 for a type-1 character with image 1 that
    /// passes char_atr_chk for the player, and 0 otherwise. The last candidate tried is left in
    /// nuru_xw/nuru_yw and its direction in nuru_vec.
    /// </summary>
    private int chr_nuru_move_chk(gameSystem.GameLib app, int num, int vec, int speed) {
        // Characters with a nonzero char type, the move-end flag, or worpWalkOld > 0 never slide.
        // The same applies when a queued next position exists while sys_save[KEY_DIR_16] is 0.
        if (app.sys_save[KEY_DIR_16] == 0 && app.ply_next_pos_x != -1 || (app.gchr_char_type[num] != 0 || (app.gchr_flg[num] & SYS_KEY_BUTTON_MOVE_END) != 0 || app.worpWalkOld > 0)) {
            return 0;
        }
        if (app.gchr_char_type[num] == 0) {
            if (app.ply_fal_flg >= 2 || (app.scr_hensu[1434] & 128) != 0) {
                return 0;
            }
        }
        // Flag bit 262144 also rules out sliding.
        if ((app.gchr_flg[num] & 262144) != 0) {
            return 0;
        }
        int checkX, checkY;
        int result = 0;
        app.nuru_vec = 0;
        int tblIdx;
        int hit = 0;
        // A speed above one grid step starts at row 0; otherwise the scan starts at row 2 and
        // skips rows 0 and 1.
        if (speed > 60 / cel_move_cnt) {
            tblIdx = 0;
        } else {
            tblIdx = 2;
        }
        while (true) {
            if (hit == 0) {
                short pos;
                // The candidate is the character position plus the row offset, snapped down to the
                // grid. For example, x 100 plus offset 20 with 30-pixel cells gives 120.
                app.nuru_xw = pos = (short)((app.gchr_x[num] + nuru_chk_tbl[vec][tblIdx][0]) / (60 / cel_move_cnt) * (60 / cel_move_cnt));
                checkX = pos;
                app.nuru_yw = pos = (short)((app.gchr_y[num] + nuru_chk_tbl[vec][tblIdx][1]) / (60 / cel_move_cnt) * (60 / cel_move_cnt));
                checkY = pos;
                app.nuru_vec = nuru_chk_tbl[vec][tblIdx][2];
                // Rows after the first are shifted by muki_pos_get when the move facing is 0..3
                // and must then pass land_hit_chk. Row 0 is taken without any occupancy probe.
                if (tblIdx > 0) {
                    if (app.gchr_move_muki[num] <= 3) {
                        checkX = muki_pos_get(app, 0, app.nuru_xw, app.gchr_move_muki[num], 60 / cel_move_cnt);
                        checkY = muki_pos_get(app, 1, app.nuru_yw, app.gchr_move_muki[num], 60 / cel_move_cnt);
                    }
                    if (land_hit_chk(app, num, checkX, checkY) != 0) {
                        hit = squ_hit_chk(app, num, checkX, checkY, 0);
                        // Finding no character returns 0 unless gctrl_ex_worp_hit_chk reports
                        // something at the spot. In that case hit stays -1 and the sentinel
                        // handling accepts it.
                        if (hit == -1 && gctrl_ex_worp_hit_chk(app, num, (short)checkX, (short)checkY) == 0) {
                            return 0;
                        }
                        // A character found there ends the check with 0 if it is type 4, if
                        // scr_flg[KEY_DIR_3] is set, or if its image number is 1 and the
                        // char_atr_chk case does not apply. Any other image resets hit to 0 so
                        // scanning continues.
                        if (hit >= 0) {
                            if (app.gchr_char_type[hit] == 4 || app.scr_flg[KEY_DIR_3] != 0) {
                                return 0;
                            }
                            sbyte imageNum = app.gchr_image_num[hit];
                            if (imageNum == 1) {
                                if (app.gchr_char_type[num] == 0 && app.gchr_char_type[hit] == 1 && char_atr_chk(app, app.plyIdx, app.nuru_vec, hit)) {
                                    return 2;
                                }
                                return 0;
                            }
                            hit = 0;
                        }
                    }
                }
            }
            tblIdx++;
            // The loop ends only at a sentinel, so each direction's rows must close with one. A
            // column-1 value of -2 runs mov_hit_chk on the candidate and accepts it if walkable;
            // otherwise the scan skips past it. Other sentinels accept a pending -1 hit, stop with
            // 0 on -1 in column 1, or move on to the next group.
            if (nuru_chk_tbl[vec][tblIdx][0] == -1) {
                if (nuru_chk_tbl[vec][tblIdx][1] == -2) {
                    if (hit == 0) {
                        hit = mov_hit_chk(app, num, app.nuru_xw, app.nuru_yw, (sbyte)(vec & 3), 0);
                    }
                    if (hit < 0 || hit >= app.atrWlk[1] || (hit & 8192) != 0) {
                        tblIdx++;
                        hit = 0;
                    } else {
                        result = 1;
                        break;
                    }
                } else {
                    if (hit < 0) {
                        result = 1;
                        break;
                    }
                    if (nuru_chk_tbl[vec][tblIdx][1] == -1) {
                        break;
                    }
                    tblIdx++;
                    hit = 0;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Scans characters from eveChrCnt-1 down to 0 for one whose box overlaps num's box placed at
    /// x,y. It skips num itself, ply_act_num, ply_sub_num, anything failing chk_scr_area or
    /// gchr_chk_life, and anything with flag KEY_DIR_20. Types 2, 9 and 11 are considered only when
    /// mod != 0, and they use a fixed 60x60 box. Mode 2 counts every overlap into squ_hit_cnt and
    /// returns the highest-index hit; other modes return the first overlap found, leaving
    /// squ_hit_cnt at 0. Both return -1 when nothing overlaps.
    /// </summary>
    private int squ_hit_chk(gameSystem.GameLib app, int num, int x, int y, int mod) {
        int idx, endX, endY, chkEndX, chkEndY, chrX, chrY, chrEndX, chrEndY;
        int firstHit = -1;
        // The probe box is shrunk by one pixel on each side. For example, size 60 at x 120 tests
        // 121..178 against the other's inclusive box, so boxes that only touch edges do not count.
        endX = x + (app.gchr_atr_size_x[num] - 2);
        endY = y + (app.gchr_atr_size_y[num] - 2);
        x++;
        y++;
        app.squ_hit_cnt = 0;
        idx = app.eveChrCnt - 1;
        for (; idx >= 0; idx--) {
            if (idx == num || idx == app.ply_act_num || idx == app.ply_sub_num) {
                continue;
            }
            chkEndX = endX;
            chkEndY = endY;
            if (chk_scr_area(app, idx, app.gchr_x[idx], app.gchr_y[idx], 0, 0) && gchr_chk_life(app, idx) && (app.gchr_flg[idx] & KEY_DIR_20) == 0) {
                if (mod != 0 || app.gchr_char_type[idx] != 2 && app.gchr_char_type[idx] != 9 && app.gchr_char_type[idx] != 11) {
                    chrX = app.gchr_x[idx];
                    chrY = app.gchr_y[idx];
                    if (app.gchr_char_type[idx] != 2 && app.gchr_char_type[idx] != 9 && app.gchr_char_type[idx] != 11) {
                        chrEndX = app.gchr_x[idx] + (app.gchr_atr_size_x[idx] - 1);
                        chrEndY = app.gchr_y[idx] + (app.gchr_atr_size_y[idx] - 1);
                    } else {
                        chrEndX = app.gchr_x[idx] + 59;
                        chrEndY = app.gchr_y[idx] + 59;
                    }
                    if (x <= chrEndX && chkEndX >= chrX && y <= chrEndY && chkEndY >= chrY) {
                        if (mod == 2) {
                            if (app.squ_hit_cnt == 0) {
                                firstHit = idx;
                            }
                            app.squ_hit_cnt++;
                        } else {
                            break;
                        }
                    }
                }
            }
        }
        // After a full loop idx is -1, so mode 2 substitutes the first hit recorded.
        if (mod == 2) {
            idx = firstHit;
        }
        return idx;
    }
    /// <summary>
    /// Tests the four corners of num's box placed at x,y in the order move_point_tbl2 gives for its
    /// facing. It returns 1 only when all four pass and no stair tile was seen. A corner fails when
    /// it is off the map, when both the current and target attributes are at least
    /// atrWlk[KEY_DIR_11] but the tile height differs from that corner's gchr_height, or when its
    /// final attribute is at or above atrWlk[1].
    /// </summary>
    private int land_hit_chk(gameSystem.GameLib app, int num, int x, int y) {
        int pt, chkX, chkY, curX, curY, dir, atr, height, cellX, cellY, sizeX, sizeY, curAtr;
        int stairFlg = 0;
        sizeX = app.gchr_atr_size_x[num] - 1;
        sizeY = app.gchr_atr_size_y[num] - 1;
        dir = app.gchr_muki[num] & 3;
        pt = 0;
        for (; pt < 4; pt++) {
            chkX = x;
            chkY = y;
            curX = app.gchr_x[num];
            curY = app.gchr_y[num];
            switch (move_point_tbl2[dir][pt]) {
            case 1:
                chkX += sizeX;
                curX += sizeX;
                break;
            case 2:
                chkY += sizeY;
                curY += sizeY;
                break;
            case 3:
                chkX += sizeX;
                chkY += sizeY;
                curX += sizeX;
                curY += sizeY;
                break;
            }
            // The negative check below is needed because integer division truncates toward zero: x
            // -30 would otherwise give cell 0.
            cellX = chkX / 60;
            cellY = chkY / 60;
            if (chkX < 0 || chkY < 0 || map_over_chk(app, num, cellX, cellY)) {
                atr = app.atrWlk[1];
                break;
            }
            atr = map_hit_get(app, num, cellX, cellY);
            height = app.map_dat_height[cellX][cellY] & KEY_DIR_3;
            curAtr = map_hit_get(app, num, curX / 60, curY / 60);
            if (curAtr >= app.atrWlk[KEY_DIR_11] && atr >= app.atrWlk[KEY_DIR_11] && height != app.gchr_height[num][move_point_tbl2[dir][pt]]) {
                atr = app.atrWlk[1];
                break;
            }
            // On low tiles, attributes above atrWlk[KEY_DIR_10] get a finer test chosen by range:
            // hedge_hit_chk up to atrWlk[11], L_hit_chk up to atrWlk[KEY_DIR_3], and blk_hit_chk
            // up to atrWlk[KEY_DIR_7]. A negative result clears atr to 0 so the corner passes.
            if (atr > app.atrWlk[KEY_DIR_10] && height < KEY_DIR_3) {
                if (atr <= app.atrWlk[11]) {
                    if (hedge_hit_chk(app, atr, move_point_tbl2[dir][pt], curX, curY, chkX, chkY, cellX, cellY) < 0) {
                        atr = 0;
                    }
                } else if (atr <= app.atrWlk[KEY_DIR_3]) {
                    if (L_hit_chk(app, atr, move_point_tbl2[dir][pt], curX, curY, chkX, chkY, cellX, cellY) < 0) {
                        atr = 0;
                    }
                } else if (atr <= app.atrWlk[KEY_DIR_7] && blk_hit_chk(app, atr, move_point_tbl2[dir][pt], x, y, sizeX, sizeY, cellX, cellY) < 0) {
                    atr = 0;
                }
            } else if (height >= KEY_DIR_3 && toti_kaidan_chk(app, atr)) {
                stairFlg = 1;
            }
            if (atr >= app.atrWlk[1]) {
                break;
            }
        }
        // pt reaches 4 only when no corner broke out of the loop.
        if (pt == 4) {
            if (stairFlg != 0) {
                return 0;
            }
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// Returns 1 when the spot one 60-pixel step ahead in gchr_muki is passable land with no other
    /// character on it, else 0.
    /// </summary>
    private int presence_chk(gameSystem.GameLib app, int num) {
        int posX = muki_pos_get(app, 0, app.gchr_x[num], app.gchr_muki[num], 60);
        int posY = muki_pos_get(app, 1, app.gchr_y[num], app.gchr_muki[num], 60);
        if (land_hit_chk(app, num, posX, posY) != 0 && squ_hit_chk(app, num, posX, posY, 0) < 0) {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// Limits pos to magnitude spd while keeping its sign. For example, pos -50 with spd 20 gives
    /// -20, and pos 7 gives 7.
    /// </summary>
    private int ply_mov_add_get(gameSystem.GameLib app, int pos, int spd) {
        int add, orig;
        add = orig = pos;
        if (add < 0) {
            add *= -1;
        }
        if (add > spd) {
            add = spd;
        }
        if (orig < 0) {
            add *= -1;
        }
        return add;
    }
    /// <summary>
    /// For a character with flag bit 1, copies its HP into scr_hensu[1452+slot] when its slot
    /// scr_hensu[269+pidx] is 0 or 1. For the sub character while bit 2 of scr_hensu[1434] is set,
    /// it also saves its position and clears ply_sub_mov_flg.
    /// </summary>
    private void ply_status_set(gameSystem.GameLib app, int pidx, int mode) {
        int slot = app.scr_hensu[269 + pidx];
        if ((app.gchr_flg[pidx] & 1) != 0) {
            if (slot >= 0 && slot < 2) {
                app.scr_hensu[1452 + slot] = app.gchr_hp[pidx];
            }
            if (pidx == app.ply_sub_num && (app.scr_hensu[1434] & 2) != 0) {
                app.scr_hensu[1448 + pidx] = app.gchr_x[pidx];
                app.scr_hensu[1450 + pidx] = app.gchr_y[pidx];
                app.ply_sub_mov_flg = 0;
            }
        }
    }
    private int gchr_shadow_disp(gameSystem.GameLib app, int num, int ChrX, int ChrY) {
        return 1;
    }
    private void ply_buf_update(gameSystem.GameLib app) {
    }
    private void ply_buf_chg(gameSystem.GameLib app, int x, int y, int mod) {
    }
    /// <summary>
    /// Returns the action available to num. The result is -1 for none; 2 when player 0 is near
    /// character 1, which also turns the player toward it; 3 for any other character whose char
    /// type is nonzero; and 4 replacing 2 or 3 when the player faces 1. With bit KEY_DIR_0 of
    /// scr_hensu[1434] set, it tries throw checks instead and returns 5 or 100.
    /// </summary>
    private int ply_act_chk(gameSystem.GameLib app, int num) {
        int deg, dir;
        int result = -1;
        if ((app.scr_hensu[1434] & KEY_DIR_0) == 0 && app.ply_fal_flg != 2) {
            if (app.plyIdx == 0) {
                if (num == 1) {
                    deg = sub_deg_get(app, app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx], app.gchr_x[num], app.gchr_y[num]);
                    // The angle is cut into eight sectors, shifted by one and wrapped with &7,
                    // then halved into four facings 0..3.
                    dir = (deg / KEY_DIR_SC_DN + 1 & 7) / 2;
                    if (chr_dis_get(app, app.plyIdx, num, 1) <= 68) {
                        // KEY_DIR_18 is added on both sides and cancels out, so distX is the
                        // absolute x gap between the two characters.
                        int distX = app.gchr_x[app.plyIdx] + KEY_DIR_18 - (app.gchr_x[num] + KEY_DIR_18);
                        if (distX < 0) {
                            distX *= -1;
                        }
                        if (distX < 60) {
                            app.scr_hensu[1434] &= -3;
                            result = 2;
                            app.gchr_muki[app.plyIdx] = app.gchr_move_muki[app.plyIdx] = app.ply_fmov_muki[app.plyIdx] = (sbyte)dir;
                        }
                    }
                } else if (app.gchr_char_type[num] != 0) {
                    result = 3;
                }
                if (app.gchr_muki[app.plyIdx] == 1) {
                    if (result == 2 || result == 3) {
                        result = 4;
                    }
                }
            }
        } else if ((app.scr_hensu[1434] & KEY_DIR_0) != 0) {
            ply_status_init(app);
            // The range comes from ply_act_kyori_tbl indexed by the last decimal digit of the
            // actor's weight; for example, weight 23 uses entry 3.
            result = chr_throw_chk(app, app.ply_act_num, ply_act_kyori_tbl[app.gchr_weight[app.ply_act_num] % 10], 0);
            if (result <= 0) {
                // Fallbacks: actors from index 2 up retry with an offset of minus one grid step,
                // and then the sub character or bomb character retries with zero range and offset.
                if (app.ply_act_num >= 2) {
                    result = chr_throw_chk(app, app.ply_act_num, ply_act_kyori_tbl[app.gchr_weight[app.ply_act_num] % 10], -(60 / cel_move_cnt));
                }
                if (result <= 0) {
                    if (app.ply_act_num == app.ply_sub_num || app.bomb_chr_idx != -1 && app.ply_act_num == app.bomb_chr_idx) {
                        result = chr_throw_chk(app, app.ply_act_num, 0, 0);
                    }
                }
            }
            if (result > 0) {
                result = 5;
                // -1037 is ~1036, so this clears bits 4, 8 and 1024 of scr_hensu[1434].
                app.scr_hensu[1434] &= -1037;
            } else {
                result = 100;
            }
        }
        return result;
    }
    /// <summary>
    /// Starts action act for character num, setting ply_act_flg and filling the target slots at
    /// posIdx. posIdx is (num+1)*2 for the first two characters and 0 for all others, so each of
    /// these owns an x/y pair in ply_act_mov_pos/ply_act_mov_sub. Acts 2 and 3 send num toward a
    /// point near the player; acts 5 and 10 branch on facing parity; act 8 stores the sub
    /// character's status; and acts 11..KEY_DIR_1 move num toward chr_eve_pos.
    /// </summary>
    private void ply_act_init(gameSystem.GameLib app, int num, int act) {
        // The wait grows by 4 on every call, including calls that return early below.
        shared_data.syswindow_key_on_wait += 4;
        int srcX, srcY, dist, muki, spd;
        short deg;
        int posIdx;
        if (num < 2) {
            if (act == 10 && num == app.ply_sub_num && (app.scr_hensu[1434] & 4) != 0) {
                return;
            }
            posIdx = (num + 1) * 2;
            if (num == app.plyIdx && app.gchr_hp[num] == 0) {
                return;
            }
        } else {
            posIdx = 0;
        }
        app.ply_act_time_out = 0;
        if (act == 4) {
            app.ply_act_flg = act;
            app.ply_act_num = num;
            app.gchr_flg[num] |= USER_KEY_BUTTON_MAX;
            // Act 4 sets only the y slot, placing it a quarter of num's height above the player's
            // target y.
            app.ply_act_mov_pos[posIdx + 1] = (short)(app.gchr_object_y[app.plyIdx] - app.gchr_atr_size_y[num] / 4);
        } else if (act == 2 || act == 3) {
            if ((app.scr_hensu[1434] & KEY_DIR_0) == 0) {
                app.ply_act_flg = act;
                app.ply_act_num = num;
                if (act == 2) {
                    app.scr_hensu[1434] |= 4;
                } else {
                    app.scr_hensu[1434] |= 8;
                }
                // The source is num's bottom centre and the destination is the player's horizontal
                // centre, 8 pixels below the player's target y. The speed is 10 scaled by
                // KEY_DIR_20 along that angle.
                srcX = app.gchr_object_x[num] + app.gchr_atr_size_x[num] / 2;
                srcY = app.gchr_object_y[num] + (app.gchr_atr_size_y[num] - 1);
                app.ply_act_mov_pos[posIdx] = (short)(app.gchr_object_x[app.plyIdx] + app.gchr_atr_size_x[app.plyIdx] / 2);
                app.ply_act_mov_pos[posIdx + 1] = (short)(app.gchr_object_y[app.plyIdx] + 8);
                deg = sub_deg_get(app, srcX, srcY, app.ply_act_mov_pos[posIdx], app.ply_act_mov_pos[posIdx + 1]);
                spd = 10;
                chr_spd_set(app, num, deg, spd * KEY_DIR_20);
                app.ply_fmov_muki[app.plyIdx] = app.gchr_muki[app.plyIdx];
                app.ply_fmov_muki[app.ply_sub_num] = app.gchr_muki[app.ply_sub_num];
            }
        } else if (act == 5 || act == 10) {
            if (shared_data.syswindow_key_on_wait < KEY_DIR_10) {
                shared_data.syswindow_key_on_wait = KEY_DIR_10;
            }
            snd_req_sub(app, KEY_DIR_22, 1);
            muki = app.gchr_muki[app.plyIdx];
            app.throw_ofs = 0;
            // Odd facings use flag 6 with a vertical target and a negative y speed; even facings
            // use flag 7 with a timed horizontal move.
            if ((muki & 1) == 1) {
                app.ply_act_flg = 6;
                if (muki == 1) {
                    if (act == 10) {
                        app.ply_act_mov_sub[posIdx + 1] = (short)(app.gchr_y[app.plyIdx] - 60 - 60 / cel_move_cnt * 2);
                        app.ply_act_mov_sub[posIdx] = app.gchr_x[app.plyIdx];
                        app.gchr_spd_y[num] = -10;
                    } else if (num == app.ply_sub_num) {
                        int difX = app.ply_act_mov_pos[(num + 1) * 2] - app.gchr_x[app.plyIdx];
                        int difY = app.ply_act_mov_pos[(num + 1) * 2 + 1] - app.gchr_y[app.plyIdx];
                        if (difX < 0) {
                            difX *= -1;
                        }
                        if (difY < 0) {
                            difY *= -1;
                        }
                        // A sub character more than 8 pixels from its recorded spot on either axis
                        // gets the higher target and speed -10. Otherwise it gets a rise of one
                        // grid step at speed -5.
                        if (difX > 8 || difY > 8) {
                            app.ply_act_mov_sub[posIdx + 1] = (short)(app.gchr_y[app.plyIdx] - KEY_ALL_WORK_IDX - 60 / cel_move_cnt);
                            app.ply_act_mov_sub[posIdx] = app.gchr_x[app.plyIdx];
                            app.gchr_spd_y[num] = -10;
                        } else {
                            app.ply_act_mov_sub[posIdx] = app.gchr_x[app.plyIdx];
                            app.ply_act_mov_sub[posIdx + 1] = (short)(app.gchr_y[app.plyIdx] - 60 / cel_move_cnt);
                            app.gchr_spd_y[num] = -5;
                        }
                    } else {
                        app.ply_act_mov_sub[posIdx + 1] = (short)(app.gchr_y[app.plyIdx] - KEY_ALL_WORK_IDX - 60 / cel_move_cnt);
                        app.ply_act_mov_sub[posIdx] = app.gchr_x[app.plyIdx];
                        app.gchr_spd_y[num] = -10;
                    }
                } else if (muki == 3) {
                    app.ply_act_mov_sub[posIdx] = app.gchr_x[app.plyIdx];
                    app.ply_act_mov_sub[posIdx + 1] = (short)(app.gchr_y[app.plyIdx] - 60 / cel_move_cnt);
                    app.gchr_spd_y[num] = -5;
                }
            } else {
                app.throw_ofs = app.gchr_y[app.plyIdx] - app.gchr_y[num];
                app.ply_act_flg = 7;
                app.ply_act_ach_cnt = 0;
                if (num == app.plyIdx) {
                    app.ply_act_ach_max = 4;
                } else {
                    dist = app.gchr_x[num] - app.ply_act_mov_pos[posIdx];
                    if (dist < 0) {
                        dist *= -1;
                    }
                    // The horizontal gap in whole 60-pixel cells sets the step count: 5 below 3
                    // cells, 6 at 3 cells, and 7 at 4 or more. For example, a gap of 200 is 3
                    // cells and gives 6.
                    dist /= 60;
                    app.ply_act_ach_max = 5;
                    if (dist >= 4) {
                        app.ply_act_ach_max = 7;
                    } else if (dist >= 3) {
                        app.ply_act_ach_max = 6;
                    }
                }
                // The x distance from the player's target to the slot is spread evenly over
                // ply_act_ach_max steps, truncating toward zero; for example, 180 over 6 gives 30
                // per step.
                app.gchr_spd_x[num] = (short)((app.ply_act_mov_pos[posIdx] - app.gchr_object_x[app.plyIdx]) / app.ply_act_ach_max);
            }
        } else if (act == 9) {
            app.ply_act_flg = act;
        } else if (act == 8) {
            int slot = app.scr_hensu[269 + app.ply_sub_num];
            app.scr_hensu[1434] |= 2;
            // Packs the low six bits of scr_hensu[299] shifted left by two, ORed with
            // scr_hensu[300], and copies the value into both characters' slots.
            app.scr_hensu[1464 + app.plyIdx] = (short)((app.scr_hensu[299] & 63) << 2 | app.scr_hensu[300]);
            app.scr_hensu[1464 + app.ply_sub_num] = app.scr_hensu[1464 + app.plyIdx];
            if (slot >= 0 && slot < 2) {
                app.scr_hensu[1452 + slot] = app.gchr_hp[app.ply_sub_num];
            }
            app.scr_hensu[1448 + app.ply_sub_num] = app.gchr_object_x[app.ply_sub_num];
            app.scr_hensu[1450 + app.ply_sub_num] = app.gchr_object_y[app.ply_sub_num];
        } else if (act >= 11 && act <= KEY_DIR_1) {
            // Reissuing the same act for the same actor does nothing.
            if (num != app.ply_act_num || app.ply_act_flg != act) {
                shared_data.sys_key_req_wait = KEY_DIR_3;
                // When the previous act was 11 and one of the first two characters other than the
                // current actor starts, bit 4096 is set in place of the sound request.
                if (num < 2 && app.ply_act_flg == 11) {
                    if (num != app.ply_act_num) {
                        app.scr_hensu[1434] |= 4096;
                    }
                } else {
                    snd_req_sub(app, KEY_DIR_4, 1);
                }
                // The current event point is stored first. The handover case then replaces both
                // the slot and chr_eve_pos with that character's own fall point.
                app.ply_act_mov_pos[posIdx] = app.chr_eve_pos_x;
                app.ply_act_mov_pos[posIdx + 1] = app.chr_eve_pos_y;
                if (num < 2 && app.ply_act_flg == 11 && num != app.ply_act_num) {
                    app.chr_eve_pos_x = app.ply_act_mov_pos[posIdx] = app.chr_eve_pos_fall_x[num];
                    app.chr_eve_pos_y = app.ply_act_mov_pos[posIdx + 1] = app.chr_eve_pos_fall_y[num];
                }
                app.ply_act_flg = act;
                // The character heads for chr_eve_pos at one grid step scaled by KEY_DIR_20.
                deg = sub_deg_get(app, app.gchr_x[num], app.gchr_y[num], app.chr_eve_pos_x, app.chr_eve_pos_y);
                chr_spd_set(app, num, deg, 60 / cel_move_cnt * KEY_DIR_20);
                app.draw_chr_zoom = 100;
                app.draw_chr_zoom_fall[0] = app.draw_chr_zoom_fall[1] = 100;
                app.draw_fall_line = 0;
                app.draw_fall_line_fall[0] = app.draw_fall_line_fall[1] = 0;
                app.chr_eve_fal_siz = -1;
                app.inhala_dis = 100;
                // Without bit 4096, num becomes the actor, and old_ply_act_num keeps the previous
                // actor only when bit 8 is set. With bit 4096, a non-player takes over the actor
                // slot, while the player only sets bit KEY_DIR_20.
                if ((app.scr_hensu[1434] & 4096) == 0) {
                    if ((app.scr_hensu[1434] & 8) != 0) {
                        app.old_ply_act_num = app.ply_act_num;
                    } else {
                        app.old_ply_act_num = -1;
                    }
                    app.ply_act_num = num;
                    app.scr_hensu[1434] |= KEY_DIR_20;
                } else if (num != app.plyIdx) {
                    app.ply_act_num = num;
                } else {
                    app.scr_hensu[1434] |= KEY_DIR_20;
                }
            }
        }
    }
}
