/*
 * Runs the per-frame battle phase, the battle-end cleanup and the results screen, and provides the
 * fixed-point angle, distance and square-root helpers. All of these share the state held in the
 * GameLib passed to each method. pha_btl sends each frame through battle logic, then 3D setup,
 * character request checks, HUD and lighting, and it can stop early after a load. pha_btl_end_ini
 * moves to phase KEY_DIR_25. pha_btl_end writes party state back to the scr_hensu save array and
 * moves to phase 71. btl_draw_result runs its level-up, rank-up, skill and item-window animations
 * from counters in app that it advances itself on each call.
 */
using System;
using UnityEngine;

public partial class gameSystem
{
    /// <summary>
    /// One battle frame. Battle logic (srnd, btl_main) runs before any 3D or HUD drawing, so each
    /// frame shows the state that step produced. Most drawing is skipped while gamPha is
    /// KEY_DIR_ASTER; in that phase the screen is filled and btl_eve_work_init runs instead.
    /// </summary>
    private void pha_btl(gameSystem.GameLib app)
    {
        this.snd_on_off_chk(app);
        app.cptDrw |= 2;
        if (app.gamPha != KEY_DIR_ASTER)
        {
            // The 3D viewport and camera are set up unless the other_flg SYS_KEY_BUTTON_OFF bit is
            // set while atk_btl_wait is zero. That same case takes the flat overlay branch further
            // down, which draws no 3D. gcam_kp keeps the camera value used for this frame.
            if ((app.other_flg & SYS_KEY_BUTTON_OFF) == 0 || app.atk_btl_wait != 0)
            {
                this.draw3d_start(0, 0, 960, screen_height);
                this.draw3d_camera2(_cam, _rot, app._up, field_of_view);
                gcam_kp = gcam;
            }
        }
        // Battle logic is paused while the KEY_DIR_0 bit of btl_moji_flg is set. A nonzero
        // btl_retry_flg makes it run anyway.
        if ((app.btl_moji_flg & KEY_DIR_0) == 0 || app.btl_retry_flg != 0)
        {
            this.srnd(app);
            this.btl_main(app);
        }
        // After a load, the flag is cleared and the frame ends here. Drawing, lighting,
        // game_end_chk and the entry voice all wait until the next frame.
        if (app.game_load_flg != 0)
        {
            app.game_load_flg = 0;
            return;
        }
        if (app.gamPha != KEY_DIR_ASTER)
        {
            if ((app.other_flg & SYS_KEY_BUTTON_OFF) != 0 && app.atk_btl_wait == 0)
            {
                // req_col2 is put back after the half-transparent fill, so whatever colour value
                // the fill leaves there does not carry into later draws.
                UnityEngine.Color requestCol = req_col2;
                this.setColor(16777215);
                this.fillRect_half(-screen_ofx, 0, screen_width, 640, 70);
                req_col2 = requestCol;
                // -513 is ~512, so this clears only bit 512 of other_flg and keeps every other
                // bit.
                app.other_flg &= -513;
            }
            else
            {
                // The camera is rotated first, and its position and rotation are then stored in
                // kp_cam and kp_qua. Any later use of those fields sees this frame's rotated
                // camera. Model KEY_DIR_15 is then requested and animated, and its animation timer
                // moves on one step.
                this.gcam_rotate_ctrl(app);
                app.kp_cam = this.draw3d_camera_pos_get();
                app.kp_qua = this.draw3d_camera_rot_get();
                app.chr_move_flg = false;
                this.g3d_req(GSYS.cobj_data_obj[KEY_DIR_15]);
                this.M_animate2(KEY_DIR_15);
                this.cobj_ani_tim[KEY_DIR_15]++;
            }
            app.chr_move_flg = false;
            // The colour, alpha, translation, rotation and scale request checks all run before
            // btl_char_disp. Changes requested this frame are therefore applied before the
            // characters are drawn.
            this.btl_chr_color_req_chk(app);
            this.btl_chr_alpha_req_chk(app);
            this.btl_chr_trans_req_chk(app);
            this.btl_chr_rotate_req_chk(app);
            this.btl_chr_scale_req_chk(app);
            this.obj_ani_end_set_chk(app);
            this.btl_obj_animation_chk(app);
            this.btl_char_disp(app);
            this.efe_control();
            this.dam_draw(app);
            // The displayed combo number catches up with skl_combo_draw_num_sub by at most 2 per
            // frame and never passes it. Example: with sub 5 and shown 2, the shown value becomes
            // 4, and on the next frame 5.
            if (app.skl_combo_draw_num_sub > app.skl_combo_draw_num)
            {
                app.skl_combo_draw_num++;
                if (app.skl_combo_draw_num_sub > app.skl_combo_draw_num)
                {
                    app.skl_combo_draw_num++;
                }
            }
            app.dram_draw_flg = false;
            // The cockpit HUD is skipped only when btl_jump is exactly 1.
            if (app.btl_jump != 1)
            {
                this.btl_cock_draw(app);
            }
        }
        // btl_moji_disp runs before the cockpit draws while btl_pha is KEY_DIR_16, and after them
        // (and after the chart) in every other phase. With retry off it runs exactly once per
        // frame, and its layer order depends on the phase.
        if (app.btl_pha == KEY_DIR_16 && app.btl_retry_flg == 0)
        {
            this.btl_moji_disp(app);
        }
        this.cock_disp(app);
        this.cock_waku_draw(app, 1);
        if (app.btl_pha == KEY_DIR_26)
        {
            this.btl_chart_draw(app);
        }
        this.obj_ani_end_chk(app);
        if (app.btl_pha != KEY_DIR_16 && app.btl_retry_flg == 0)
        {
            this.btl_moji_disp(app);
        }
        if (app.gamPha != KEY_DIR_ASTER)
        {
            this.btl_chr_ptn_chg_chk(app);
            this.snd_req_chk(app);
            this.keep_act_tbl_chk(app, 1);
        }
        else if (app.gamPha == KEY_DIR_ASTER)
        {
            this.__setColor(app, 0);
            this._fillRect(0, 0, 960, 640);
            this.btl_eve_work_init(app);
        }
        // While a skill effect is active, the ambient colour dims as ambient_light_chg_tim counts
        // down: v = 1 - (10 - tim) * strength. Example with strength 0.05: tim 10 gives 1.0 and
        // tim 0 gives 0.5. The alpha component is never scaled.
        if (app.skl_effect_on)
        {
            float v = 1f - (10 - app.ambient_light_chg_tim) * skl_light_strength_tbl[(int)app.keep_btl_field];
            this.g3d_col_set(KEY_DIR_15, new UnityEngine.Color(btl_amb_light_col_tbl[(int)app.keep_btl_field][0] * v, btl_amb_light_col_tbl[(int)app.keep_btl_field][1] * v, btl_amb_light_col_tbl[(int)app.keep_btl_field][2] * v, btl_amb_light_col_tbl[(int)app.keep_btl_field][3]));
            if (app.ambient_light_chg_tim != 0)
            {
                app.ambient_light_chg_tim--;
            }
        }
        else if (app.ambient_light_chg_tim != 0)
        {
            // After the effect ends, the remaining timer brings the light back: fade = 1 -
            // 10*strength + (10 - tim)*strength. With strength 0.05, tim 10 gives 0.5 and tim 1
            // gives 0.95. Once tim reaches 0, the last branch restores the full table colour.
            float fade = 1f - skl_light_strength_tbl[(int)app.keep_btl_field] * 10f + (10 - app.ambient_light_chg_tim) * skl_light_strength_tbl[(int)app.keep_btl_field];
            this.g3d_col_set(KEY_DIR_15, new UnityEngine.Color(btl_amb_light_col_tbl[(int)app.keep_btl_field][0] * fade, btl_amb_light_col_tbl[(int)app.keep_btl_field][1] * fade, btl_amb_light_col_tbl[(int)app.keep_btl_field][2] * fade, btl_amb_light_col_tbl[(int)app.keep_btl_field][3]));
            app.ambient_light_chg_tim--;
        }
        else
        {
            this.g3d_col_set(KEY_DIR_15, new UnityEngine.Color(btl_amb_light_col_tbl[(int)app.keep_btl_field][0], btl_amb_light_col_tbl[(int)app.keep_btl_field][1], btl_amb_light_col_tbl[(int)app.keep_btl_field][2], btl_amb_light_col_tbl[(int)app.keep_btl_field][3]));
        }
        this.game_end_chk(app);
        app.btl_pause_flg = 0;
        // The battle-entry voice is requested once. The flag then blocks any repeat until some
        // other code clears it.
        if (!app.btl_in_voi_req_flg)
        {
            this.voice_req(app.btl_in_voi_idx);
            app.btl_in_voi_req_flg = true;
        }
    }

    /// <summary>
    /// Moves to phase KEY_DIR_25, clears the 960x640 screen with colour 0 and clears the global
    /// battle flag.
    /// </summary>
    private void pha_btl_end_ini(gameSystem.GameLib app)
    {
        app.gamPha = KEY_DIR_25;
        this.__setColor(app, 0);
        this._fillRect(0, 0, 960, 640);
        GSYS.game_btl_flg = false;
    }

    /// <summary>
    /// Tears down a finished battle. It stops sound, picks the next music, destroys enemy effect
    /// objects and writes each party member's clamped values back into scr_hensu. It then restores
    /// the pre-battle formation from keep_chr_narabi, releases battle images and voices, and moves
    /// to phase 71.
    /// </summary>
    private void pha_btl_end(gameSystem.GameLib app)
    {
        app.sync_time = KEY_DIR_ALL;
        this.snd_stop(app, 1);
        app.result_start_flg = false;
        app.snow_btl_map_flg = false;
        // When scr_hensu[276] is zero, soft-key modes are set, map music is requested and joy_wait
        // is set to 6. Any nonzero value is normalised to 1 and the music is stopped instead.
        if (app.scr_hensu[276] == 0)
        {
            app.sftKeyChg = 2;
            app.sftKeyChg2 = 0;
            if (app.scr_flg[138] != 0)
            {
                app.sftKeyChg2 = 5;
            }
            this.map_bgm_req_set(app);
            app.joy_wait = 6L;
        }
        else
        {
            app.scr_hensu[276] = 1;
            this.bgm_stop(app);
        }
        // Enemy effect objects are stored without the player slots, so enemy slot i maps to
        // btl_efe_obj_id_emy[i - btl_ply_max]. Each entry is nulled after Destroy, so a repeated
        // cleanup skips it.
        int i = app.btl_ply_max;
        while (i < app.btl_chr_max)
        {
            if (app.btl_efe_obj_id_emy[i - app.btl_ply_max] != null)
            {
                UnityEngine.Object.Destroy(app.btl_efe_obj_id_emy[i - app.btl_ply_max]);
                app.btl_efe_obj_id_emy[i - app.btl_ply_max] = null;
            }
            i++;
        }
        i = 0;
        // scr_hensu[269 + i] holds the character number in party slot i. Every later index in this
        // loop is offset by that number c.
        while (i < app.btl_ply_max)
        {
            if (app.scr_hensu[269 + i] >= 0)
            {
                this.chr_trans_gauge_add(app, (int)app.scr_hensu[269 + i], 5);
            }
            // When parameter 6 exceeds parameter 8, the split value at 394+c / 1115+c is lowered
            // to parameter 8. btl_draw_result reads this same pair into btl_chr_hp on level up.
            if (this.chr_para_get(app, app.scr_hensu[269 + i], 6) > this.chr_para_get(app, app.scr_hensu[269 + i], 8))
            {
                this.sint_set2(app, app.scr_hensu, 394 + app.scr_hensu[269 + i], 1115 + app.scr_hensu[269 + i], this.chr_para_get(app, app.scr_hensu[269 + i], 8));
            }
            // scr_hensu[410+c] is capped at the sum of slots 418+c, 554+c and 730+c.
            // btl_draw_result loads this slot into btl_chr_sp.
            if (app.scr_hensu[410 + app.scr_hensu[269 + i]] > app.scr_hensu[418 + app.scr_hensu[269 + i]] + app.scr_hensu[554 + app.scr_hensu[269 + i]] + app.scr_hensu[730 + app.scr_hensu[269 + i]])
            {
                app.scr_hensu[410 + app.scr_hensu[269 + i]] = (short)(app.scr_hensu[418 + app.scr_hensu[269 + i]] + app.scr_hensu[554 + app.scr_hensu[269 + i]] + app.scr_hensu[730 + app.scr_hensu[269 + i]]);
            }
            // The split value is never left at zero or below; it is raised to 1.
            if (this.sint_get2(app, app.scr_hensu, 394 + app.scr_hensu[269 + i], 1115 + app.scr_hensu[269 + i]) <= 0)
            {
                this.sint_set2(app, app.scr_hensu, 394 + app.scr_hensu[269 + i], 1115 + app.scr_hensu[269 + i], 1);
            }
            // Transformation objects are rebuilt only for character numbers below
            // sys_save[KEY_DIR_31] whose btl_chr_flg3 has bit 65536 set.
            if (app.scr_hensu[269 + i] < app.sys_save[KEY_DIR_31] && (app.btl_chr_flg3[i] & 65536) != 0)
            {
                this.cha_btl_trans_obj_reset(app, (int)app.scr_hensu[269 + i]);
                this.cha_btl_trans_obj_set(app, (int)app.scr_hensu[269 + i], 0);
            }
            // The slot is overwritten only after every read of it above, because all of those
            // reads depend on the battle-time character number.
            app.scr_hensu[269 + i] = app.keep_chr_narabi[i];
            i++;
        }
        GSYS.res_unload_req_flg = 1;
        this.btl_chr_img_init(app);
        this.btl_voi_all_release();
        this.menu_bup_img_delete(app);
        // res_unload_req_flg, the image and voice releases, and gamPha 71 with genCnt 5 hand
        // control to the next phase.
        app.gamPha = 71;
        app.genCnt = 5;
    }
    private void btl_skill_item_menu(gameSystem.GameLib app)
    {
        // (3853458 * 100 + 58982) / 65535 works out to 5880, because 3853458 * 100 is exactly
        // 65535 * 5880 and the added 58982 is less than 65535.
        int scaleFixed = 3853458;
        int scale = (scaleFixed * 100 + 58982) / 65535;
        this.window_draw(app, 0, 0, 960, 640, 8, 5, 100);
        this.setFont(0, KEY_DIR_12);
        this.draw_ptn_sub(app, 92, 333, 7, scale, 90, 0);
        this.draw_ptn(app, 90, 295, 3);
        this.draw_ptn(app, 91, 597, 3);
        // An item_show_mode of 1 shows the item list. Any other value shows the status and skill
        // view.
        if (app.item_show_mode == 1)
        {
            this.menu_item_draw(app);
            return;
        }
        this.menu_stat_skill_draw(app);
    }
    /// <summary>
    /// Draws the battle results for one frame: a header with EXP, gold and rank, then one 125-pixel
    /// row per party member. The animations are driven by the bits of app.result_phase: bit 1 clear
    /// runs level and rank-up banners, bit 4 runs skill-learned slides and bit 2 runs the spoils
    /// window. Counters in app advance on each call, so it must be called every frame.
    /// </summary>
    private void btl_draw_result(gameSystem.GameLib app)
    {
        // -33 is ~32, so the else branch clears only bit 32 of sys_window_flg.
        if (app.gamPha != KEY_DIR_ASTER)
        {
            shared_data.sys_window_flg |= KEY_DIR_20;
        }
        else
        {
            shared_data.sys_window_flg &= -33;
        }
        // The whole screen is registered as one key area, so input anywhere on the results screen
        // is handled through it.
        this.sys_key_req(KEY_DIR_0, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
        this.window_draw(app, 0, 0, 960, 130, 8, 9, 100);
        // Member row i starts at y = 135 + i*125. Example: row 2 starts at 385.
        for (int i = 0; i < app.btl_ply_max; i++)
        {
            this.window_draw(app, 0, 135 + i * 125, 960, KEY_ALL_WORK_IDX, 8, 8, 100);
        }
        this.set_font_type2(KEY_DIR_21);
        this.__setColor(app, 16777215);
        if (japan)
        {
            this.drawString_sub(app, "戦闘結果", 480, 14, 9);
            this.set_font_type2(KEY_DIR_16);
            this.drawString_sub(app, "ランク", 854, KEY_DIR_12, 8);
            this.__setColor(app, 16776960);
            this.drawString_sub(app, "獲得 ＥＸＰ", 77, 61, 8);
            this.draw_kazu_str_sub(app, app.btl_get_exp, 1, 413, 61, 1, 8, KEY_DIR_8);
            this.drawString_sub(app, "ＧＯＬＤ", 485, 61, 8);
            this.draw_kazu_str_sub(app, app.btl_get_gold, 1, 773, 61, 1, 8, KEY_DIR_8);
            this.__setColor(app, 65535);
            this.drawString_sub(app, "ボーナス＋", 149, 91, 8);
            this.draw_kazu_str_sub(app, app.btl_get_exp_bonus, 1, 413, 91, 1, 8, KEY_DIR_8);
            this.drawString_sub(app, "ボーナス＋", 485, 91, 8);
            this.draw_kazu_str_sub(app, app.btl_get_gold_bonus, 1, 773, 91, 1, 8, KEY_DIR_8);
        }
        else
        {
            this.drawString_sub(app, "Results: ", 480, 14, 9);
            this.set_font_type2(KEY_DIR_16);
            this.drawString_sub(app, "Rank: ", 854, KEY_DIR_12, 8);
            this.__setColor(app, 16776960);
            this.drawString_sub(app, "Experience: ", 77, 61, 8);
            this.draw_kazu_str_sub(app, app.btl_get_exp, 1, 413, 61, 1, 8, KEY_DIR_8);
            this.drawString_sub(app, "Gold: ", 485, 61, 8);
            this.draw_kazu_str_sub(app, app.btl_get_gold, 1, 773, 61, 1, 8, KEY_DIR_8);
            this.__setColor(app, 65535);
            this.drawString_sub(app, "Bonus: ", 149, 91, 8);
            this.draw_kazu_str_sub(app, app.btl_get_exp_bonus, 1, 413, 91, 1, 8, KEY_DIR_8);
            this.drawString_sub(app, "Bonus: ", 485, 91, 8);
            this.draw_kazu_str_sub(app, app.btl_get_gold_bonus, 1, 773, 91, 1, 8, KEY_DIR_8);
        }
        // The rank image is drawn plainly first, then requested again through SprReqSubRGB with a
        // per-rank tint from result_rank_col.
        this.draw_ptn_sub(app, (int)rank_img_tbl[(int)app.btl_rank_pt], 855, 57, 100, 100, 0);
        int rankImg = (int)rank_img_tbl[(int)app.btl_rank_pt];
        // all_ptn holds four values per image, read from rankImg*4 through rankImg*4 + 3.
        int rankPtn = rankImg * 4;
        this.SprReqSubRGB(shared_data.all_img[(int)app.all_idx[rankImg]], 855, 57, app.all_ptn[rankPtn], app.all_ptn[rankPtn + 1], app.all_ptn[rankPtn + 2], app.all_ptn[rankPtn + 3], 0, 0, 1f, 1f, 0, -1, 0, 100, result_rank_col[(int)app.btl_rank_pt]);
        for (int i = 0; i < app.btl_ply_max; i++)
        {
            this.set_font_type2(KEY_DIR_16);
            // Members with bit 524288 set in btl_chr_flg get no row content and no animation this
            // frame.
            if ((app.btl_chr_flg[i] & 524288) == 0)
            {
                int chrNo = (int)app.scr_hensu[269 + i];
                int baseX = 0;
                int subJobOfs = 0;
                int rankUpOfs = 0;
                int baseY = 135 + i * 125;
                // A member with HP at or below zero is drawn with a different bust variant.
                if (app.btl_chr_hp[i] <= 0)
                {
                    this.menu_bup_draw_sub(app, baseX + KEY_DIR_28, baseY + KEY_DIR_4, chrNo, 2, 3, 1, 0);
                }
                else
                {
                    this.menu_bup_draw_sub(app, baseX + KEY_DIR_28, baseY + KEY_DIR_4, chrNo, 2, 1, 0, 0);
                }
                this.stat_gage_draw(app, (int)app.btl_chr_hp[i], (int)app.btl_chr_hp_max[i], baseX + 229 + KEY_DIR_28, baseY + 62, 0);
                this.stat_gage_draw(app, (int)app.btl_chr_sp[i], (int)app.btl_chr_sp_max[i], baseX + 229 + KEY_DIR_28, baseY + 62 + KEY_DIR_24, 1);
                // Below level index 98, the gauge shows progress toward the next level:
                // ply_next_lv[lv] minus the remaining amount at 746 + c*2, out of ply_next_lv[lv].
                // Example: 100 needed with 30 remaining fills 70/100. From index 98 up, the gauge
                // is drawn full as 1/1.
                if ((int)app.scr_hensu[738 + chrNo] < 98)
                {
                    this.stat_gage_draw(app, gameSystem.ply_next_lv[(int)app.scr_hensu[738 + chrNo]] - (int)this.sint_get(app, app.scr_hensu, 746 + chrNo * 2), gameSystem.ply_next_lv[(int)app.scr_hensu[738 + chrNo]], baseX + 776, baseY + KEY_DIR_4 + 2, 2);
                }
                else
                {
                    this.stat_gage_draw(app, 1, 1, baseX + 776, baseY + KEY_DIR_4 + 2, 2);
                }
                // Job slots are scr_hensu[873 + c*3] for the main job and [874 + c*3] for the sub
                // job, with -1 meaning none. Each job's rank is at 896 + c + job*8 and its
                // progress at 426 + c + job*8.
                int mainJob = (int)app.scr_hensu[873 + chrNo * 3];
                if (mainJob != -1)
                {
                    if ((int)app.scr_hensu[896 + chrNo + mainJob * 8] < 98)
                    {
                        this.stat_gage_draw(app, (int)app.scr_hensu[426 + chrNo + mainJob * 8], gameSystem.ply_next_skill_lv[(int)app.scr_hensu[896 + chrNo + mainJob * 8]], baseX + 776, baseY + KEY_DIR_4 + 2 + KEY_DIR_24, 2);
                    }
                    else
                    {
                        this.stat_gage_draw(app, 1, 1, baseX + 776, baseY + KEY_DIR_4 + 2 + KEY_DIR_24, 2);
                    }
                    this.draw_ptn_sub(app, (int)gameSystem.job_icon_tbl[mainJob], baseX + 421 + KEY_DIR_28, baseY + KEY_DIR_26 + 6, 90, 90, 0);
                    // The sub-job row moves down by KEY_DIR_24 only when a main job exists.
                    // Without one, the sub job takes the main job's row.
                    subJobOfs = KEY_DIR_24;
                }
                int subJob = (int)app.scr_hensu[874 + chrNo * 3];
                if (subJob != -1)
                {
                    if ((int)app.scr_hensu[896 + chrNo + subJob * 8] < 98)
                    {
                        this.stat_gage_draw(app, (int)app.scr_hensu[426 + chrNo + subJob * 8], gameSystem.ply_next_skill_lv[(int)app.scr_hensu[896 + chrNo + subJob * 8]], baseX + 776, baseY + KEY_DIR_4 + 2 + KEY_DIR_24 + subJobOfs, 2);
                    }
                    else
                    {
                        this.stat_gage_draw(app, 1, 1, baseX + 776, baseY + KEY_DIR_4 + 2 + KEY_DIR_24 + subJobOfs, 2);
                    }
                    this.draw_ptn_sub(app, (int)gameSystem.job_icon_tbl[subJob], baseX + 421 + KEY_DIR_28, baseY + KEY_DIR_26 + 6 + subJobOfs, 90, 90, 0);
                }
                this.setHutiColor(app, 0);
                // Name colour: one colour at zero HP, another when HP is below a fifth of max (max
                // 250 gives 50, so HP 49 qualifies), and 16777215 otherwise.
                if (app.btl_chr_hp[i] <= 0)
                {
                    this.__setColor(app, 7895160);
                }
                else if ((int)app.btl_chr_hp_max[i] / 5 > (int)app.btl_chr_hp[i])
                {
                    this.__setColor(app, 16711680);
                }
                else
                {
                    this.__setColor(app, 16777215);
                }
                if (japan)
                {
                    this.drawString_sub(app, this.get_chr_name(app, chrNo), baseX + 126, baseY + 11, 8);
                    this.drawString_sub(app, "ＨＰ", baseX + 174 + KEY_DIR_28, baseY + KEY_DIR_ASTER, 8);
                    this.draw_kazu_str_sub(app, (int)app.btl_chr_hp[i], 1, baseX + 369 + KEY_DIR_18, baseY + KEY_DIR_ASTER, 1, 8, KEY_DIR_8);
                    this.drawString_sub(app, "ＥＰ", baseX + 174 + KEY_DIR_28, baseY + KEY_DIR_ASTER + KEY_DIR_24, 8);
                    this.draw_kazu_str_sub(app, (int)app.btl_chr_sp[i], 1, baseX + 369 + KEY_DIR_18, baseY + KEY_DIR_ASTER + KEY_DIR_24, 1, 8, KEY_DIR_8);
                    this.drawString_sub(app, "レベル", baseX + 640, baseY + 11, 8);
                    if (mainJob != -1)
                    {
                        this.drawString_sub(app, "ランク", baseX + 640, baseY + 11 + KEY_DIR_24, 8);
                    }
                    if (subJob != -1)
                    {
                        this.drawString_sub(app, "ランク", baseX + 640, baseY + 11 + KEY_DIR_24 + subJobOfs, 8);
                    }
                    // The stored level is shown plus one, so a stored 0 reads as 1.
                    this.draw_kazu_str_sub(app, (int)(app.scr_hensu[738 + chrNo] + 1), 1, baseX + 750 - 4, baseY + 11, 1, 8, KEY_DIR_8);
                }
                else
                {
                    this.drawString_sub(app, this.get_chr_name(app, chrNo), baseX + 126, baseY + 11, 8);
                    this.drawString_sub(app, "HP", baseX + 174 + KEY_DIR_28, baseY + KEY_DIR_ASTER, 8);
                    this.draw_kazu_str_sub(app, (int)app.btl_chr_hp[i], 1, baseX + 369 + KEY_DIR_18, baseY + KEY_DIR_ASTER, 1, 8, KEY_DIR_8);
                    this.drawString_sub(app, "EP", baseX + 174 + KEY_DIR_28, baseY + KEY_DIR_ASTER + KEY_DIR_24, 8);
                    this.draw_kazu_str_sub(app, (int)app.btl_chr_sp[i], 1, baseX + 369 + KEY_DIR_18, baseY + KEY_DIR_ASTER + KEY_DIR_24, 1, 8, KEY_DIR_8);
                    this.drawString_sub(app, "Level: ", baseX + 640, baseY + 11, 8);
                    if (mainJob != -1)
                    {
                        this.drawString_sub(app, "Rank: ", baseX + 640, baseY + 11 + KEY_DIR_24, 8);
                    }
                    if (subJob != -1)
                    {
                        this.drawString_sub(app, "Rank: ", baseX + 640, baseY + 11 + KEY_DIR_24 + subJobOfs, 8);
                    }
                    this.draw_kazu_str_sub(app, (int)(app.scr_hensu[738 + chrNo] + 1), 1, baseX + 750 - 4, baseY + 11, 1, 8, KEY_DIR_8);
                }
                if (mainJob != -1)
                {
                    if (japan)
                    {
                        this.drawString_sub(app, gameSystem.job_str_tbl[mainJob], baseX + 462 + KEY_DIR_23, baseY + KEY_DIR_ASTER, 8);
                    }
                    else
                    {
                        this.drawString_sub(app, gameSystem.e_job_str_tbl[mainJob], baseX + 462 + KEY_DIR_23, baseY + KEY_DIR_ASTER, 8);
                    }
                    this.draw_kazu_str_sub(app, (int)(app.scr_hensu[896 + chrNo + mainJob * 8] + 1), 1, baseX + 750 - 4, baseY + 11 + KEY_DIR_24, 1, 8, KEY_DIR_8);
                }
                if (subJob != -1)
                {
                    if (japan)
                    {
                        this.drawString_sub(app, gameSystem.job_str_tbl[subJob], baseX + 462 + KEY_DIR_23, baseY + KEY_DIR_ASTER + subJobOfs, 8);
                    }
                    else
                    {
                        this.drawString_sub(app, gameSystem.e_job_str_tbl[subJob], baseX + 462 + KEY_DIR_23, baseY + KEY_DIR_ASTER + subJobOfs, 8);
                    }
                    this.draw_kazu_str_sub(app, (int)(app.scr_hensu[896 + chrNo + subJob * 8] + 1), 1, baseX + 750 - 4, baseY + 11 + KEY_DIR_24 + subJobOfs, 1, 8, KEY_DIR_8);
                }
                this.set_font_type2(KEY_DIR_12);
                // The USER_KEY_BUTTON_MAX bit marks a finished level-up animation, so its banner
                // is now drawn still. rankUpOfs then moves the rank-up banner 50 pixels higher so
                // the two do not overlap.
                if ((app.btl_chr_flg[i] & USER_KEY_BUTTON_MAX) != 0)
                {
                    this.window_draw(app, baseX, baseY + 70, 205, KEY_DIR_ANA_ALL, 1, 2, 100);
                    this.__setColor(app, 16777215);
                    if (japan)
                    {
                        this._drawString("レベルＵｐ！", baseX + KEY_DIR_23, baseY + 70 + 14);
                    }
                    else
                    {
                        this._drawString("Level up!", baseX + KEY_DIR_23, baseY + 70 + 14);
                    }
                    rankUpOfs = -50;
                }
                if ((app.btl_chr_flg[i] & 128) != 0)
                {
                    this.window_draw(app, baseX, baseY + 70 + rankUpOfs, 205, KEY_DIR_ANA_ALL, 1, 2, 100);
                    this.__setColor(app, 16777215);
                    if (japan)
                    {
                        this._drawString("ランクＵｐ！", baseX + KEY_DIR_23, baseY + 70 + 14 + rankUpOfs);
                    }
                    else
                    {
                        this._drawString("Rank up!", baseX + KEY_DIR_23, baseY + 70 + 14 + rankUpOfs);
                    }
                }
                if ((app.btl_chr_flg[i] & SYS_KEY_BUTTON_MOVE_END) != 0)
                {
                    string text = string.Empty;
                    // Skill ids are stored one-based; id - 1 indexes the name table, and (id - 1)
                    // / KEY_DIR_4 indexes job_icon_tbl. Once lvup_ani[0] has reached 8, the skill
                    // at the current index is shown. Before that, the previous index is shown
                    // unless the current index is 0.
                    if (app.lvup_ani[0][i] >= 8)
                    {
                        if (japan)
                        {
                            text = string.Format("{0}を習得！", gameSystem.skill_name_tbl[(int)(app.btl_get_skill[i][(int)app.get_skill_tbl_idx[i]] - 1)]);
                        }
                        else
                        {
                            text = string.Format("{0} learned!", gameSystem.e_skill_name_tbl[(int)(app.btl_get_skill[i][(int)app.get_skill_tbl_idx[i]] - 1)]);
                        }
                        this.window_draw(app, baseX + 442, baseY + 70, 518, KEY_DIR_ANA_ALL, 1, 2, 100);
                        this.draw_ptn(app, (int)gameSystem.job_icon_tbl[(int)((app.btl_get_skill[i][(int)app.get_skill_tbl_idx[i]] - 1) / KEY_DIR_4)], baseX + 442 + KEY_DIR_28, baseY + 76);
                        this.__setColor(app, 16776960);
                        this.drawString_sub(app, text, baseX + 442 + KEY_DIR_28 + KEY_DIR_29, baseY + 70 + 14, 0);
                    }
                    else if ((int)(app.get_skill_tbl_idx[i] - 1) != -1)
                    {
                        if (japan)
                        {
                            text = string.Format("{0}を習得！", gameSystem.skill_name_tbl[(int)(app.btl_get_skill[i][(int)(app.get_skill_tbl_idx[i] - 1)] - 1)]);
                        }
                        else
                        {
                            text = string.Format("{0} learned!", gameSystem.e_skill_name_tbl[(int)(app.btl_get_skill[i][(int)(app.get_skill_tbl_idx[i] - 1)] - 1)]);
                        }
                        this.window_draw(app, baseX + 442, baseY + 70, 518, KEY_DIR_ANA_ALL, 1, 2, 100);
                        this.draw_ptn(app, (int)gameSystem.job_icon_tbl[(int)((app.btl_get_skill[i][(int)(app.get_skill_tbl_idx[i] - 1)] - 1) / KEY_DIR_4)], baseX + 442 + KEY_DIR_28, baseY + 76);
                        this.__setColor(app, 16776960);
                        this.drawString_sub(app, text, baseX + 442 + KEY_DIR_28 + KEY_DIR_29, baseY + 70 + 14, 0);
                    }
                }
                // While result_phase bit 1 is clear, each queued level-up in lvup_cnt[0] plays a
                // banner sliding in from the left. Its x is baseX - USER_KEY_BUTTON_MAX + ani*8,
                // so it moves 8 pixels per frame and sits 64 pixels right of its start at ani 8.
                if ((app.result_phase & 1) == 0)
                {
                    if (app.lvup_cnt[0][i] > 0)
                    {
                        if ((app.btl_chr_flg[i] & USER_KEY_BUTTON_MAX) == 0)
                        {
                            this.window_draw(app, baseX - USER_KEY_BUTTON_MAX + (int)app.lvup_ani[0][i] * 8, baseY + 70, 205, KEY_DIR_ANA_ALL, 1, 2, 100);
                            this.__setColor(app, 16777215);
                            if (japan)
                            {
                                this._drawString("レベルＵｐ！", baseX + KEY_DIR_23 - USER_KEY_BUTTON_MAX + (int)app.lvup_ani[0][i] * 8, baseY + 70 + 14);
                            }
                            else
                            {
                                this._drawString("Level up!", baseX + KEY_DIR_23 - USER_KEY_BUTTON_MAX + (int)app.lvup_ani[0][i] * 8, baseY + 70 + 14);
                            }
                            rankUpOfs = -50;
                        }
                        app.lvup_ani[0][i]++;
                        // Frames are drawn at ani 0 through 8. The counter reaching 9 uses up one
                        // queued level: the level rises, master and level data are updated and the
                        // counter resets, so the next queued level replays the slide.
                        if (app.lvup_ani[0][i] > 8)
                        {
                            app.lvup_cnt[0][i]--;
                            app.lvup_ani[0][i] = 0;
                            app.btl_chr_flg[i] |= USER_KEY_BUTTON_MAX;
                            app.scr_hensu[738 + chrNo]++;
                            this.bskill_master_chk(app, i, 0);
                            this.lvup_dat_set(app, chrNo, 1);
                            // Current, max and write HP are all set from the stored split value,
                            // and the SP fields from slot 410+c, so a level-up also fully restores
                            // both.
                            app.btl_chr_hp[i] = (int)(app.btl_chr_hp_max[i] = (int)(app.btl_chr_hp_write[i] = this.sint_get2(app, app.scr_hensu, 394 + chrNo, 1115 + chrNo)));
                            app.btl_chr_sp[i] = (app.btl_chr_sp_max[i] = (int)(app.btl_chr_sp_write[i] = (int)app.scr_hensu[410 + chrNo]));
                        }
                    }
                    // Rank-ups use lvup_ani[1] and lvup_cnt[1] with the same slide and 9-frame
                    // timing. They only set bit 128 and change no stats.
                    if (app.lvup_cnt[1][i] > 0)
                    {
                        if ((app.btl_chr_flg[i] & 128) == 0)
                        {
                            this.window_draw(app, baseX - USER_KEY_BUTTON_MAX + (int)app.lvup_ani[1][i] * 8, baseY + 70 + rankUpOfs, 205, KEY_DIR_ANA_ALL, 1, 2, 100);
                            this.__setColor(app, 16777215);
                            if (japan)
                            {
                                this._drawString("ランクＵｐ！", baseX + KEY_DIR_23 - USER_KEY_BUTTON_MAX + (int)app.lvup_ani[1][i] * 8, baseY + 70 + 14 + rankUpOfs);
                            }
                            else
                            {
                                this._drawString("Rank up!", baseX + KEY_DIR_23 - USER_KEY_BUTTON_MAX + (int)app.lvup_ani[1][i] * 8, baseY + 70 + 14 + rankUpOfs);
                            }
                        }
                        app.lvup_ani[1][i]++;
                        if (app.lvup_ani[1][i] > 8)
                        {
                            app.lvup_cnt[1][i]--;
                            app.lvup_ani[1][i] = 0;
                            app.btl_chr_flg[i] |= 128;
                        }
                    }
                }
            }
        }
        // Queued text is flushed here, before the skill and item overlays below are drawn.
        this.str_canvas_flush();
        // Result_phase bit 4 plays a skill-learned slide for each living member who still has
        // skills left below now_get_skill_max. Clipping to the member's row hides the part of the
        // window above it as it slides down.
        if ((app.result_phase & 4) != 0)
        {
            this.set_font_type2(KEY_DIR_12);
            for (int i = 0; i < app.btl_ply_max; i++)
            {
                if (app.btl_chr_hp[i] > 0 && app.get_skill_tbl_idx[i] < this.now_get_skill_max(app, i))
                {
                    int chrNo = (int)app.scr_hensu[269 + i];
                    int baseX = 0;
                    int baseY = 135 + i * 125;
                    this.setClipPush();
                    this.setClip(baseX, baseY, 960, KEY_ALL_WORK_IDX);
                    // An entry of -1 in btl_get_skill draws nothing, but the counter below still
                    // advances.
                    if (app.btl_get_skill[i][(int)app.get_skill_tbl_idx[i]] != -1 && app.lvup_ani[0][i] < 8)
                    {
                        string text;
                        if (japan)
                        {
                            text = string.Format("{0}を習得！", gameSystem.skill_name_tbl[(int)(app.btl_get_skill[i][(int)app.get_skill_tbl_idx[i]] - 1)]);
                        }
                        else
                        {
                            text = string.Format("{0} learned!", gameSystem.e_skill_name_tbl[(int)(app.btl_get_skill[i][(int)app.get_skill_tbl_idx[i]] - 1)]);
                        }
                        // The window starts KEY_DIR_SHARP pixels above its rest position and moves
                        // down 6 pixels per frame until ani reaches 8.
                        this.window_draw(app, baseX + 442, baseY + 70 - KEY_DIR_SHARP + (int)app.lvup_ani[0][i] * 6, 518, KEY_DIR_ANA_ALL, 1, 2, 100);
                        this.draw_ptn(app, (int)gameSystem.job_icon_tbl[(int)((app.btl_get_skill[i][(int)app.get_skill_tbl_idx[i]] - 1) / KEY_DIR_4)], baseX + 442 + KEY_DIR_28, baseY + 76 - KEY_DIR_SHARP + (int)app.lvup_ani[0][i] * 6);
                        this.__setColor(app, 16776960);
                        this.drawString_sub(app, text, baseX + 442 + KEY_DIR_28 + KEY_DIR_29, baseY + 70 + 14 - KEY_DIR_SHARP + (int)app.lvup_ani[0][i] * 6, 0);
                    }
                    app.lvup_ani[0][i]++;
                    // The exact test for 8 succeeds only on the frame the counter first reaches 8.
                    // Afterwards it rises to 9 and is clamped back, so lvup_ani[1] is reset and
                    // the SYS_KEY_BUTTON_MOVE_END bit is set once. That bit turns on the still
                    // display in the member loop.
                    if (app.lvup_ani[0][i] >= 8)
                    {
                        if (app.lvup_ani[0][i] == 8)
                        {
                            app.lvup_ani[1][i] = 0;
                            app.btl_chr_flg[i] |= SYS_KEY_BUTTON_MOVE_END;
                        }
                        app.lvup_ani[0][i] = 8;
                    }
                    this.setClipPop();
                }
            }
        }
        // The spoils window appears only when result_phase bit 2 is set and at least one item was
        // won.
        if ((app.result_phase & 2) != 0 && app.get_item_cnt > 0)
        {
            int itemRows = 0;
            int itemOfsY = KEY_DIR_28;
            // The spoils window is skipped while a battle effect index is set whose buffer entry
            // is not -1.
            if (app.battle_efe_idx == -1 || shared_data.efe_buff_data_efe_no[(int)app.battle_efe_idx] == -1)
            {
                // The window is moved up for long lists: more than 7 items gives -120, 6 or 7
                // items gives -40, and otherwise the offset is KEY_DIR_28.
                if ((int)app.get_item_cnt > 7)
                {
                    itemOfsY = -120;
                }
                else if ((int)app.get_item_cnt > 5)
                {
                    itemOfsY = -40;
                }
                if (app.btlaniTime != 0)
                {
                    itemRows = this.get_item_draw_height(app) - 1;
                    // The window opens over frames: height = 70 + rows*KEY_DIR_24 - openStep*(4 -
                    // btlaniTime). At btlaniTime 1 it is three steps short and at 4 it is full
                    // height. At 0 nothing is drawn, but the counter still advances.
                    int openStep = (KEY_DIR_ANA_ALL + itemRows * KEY_DIR_24) / 4;
                    this.window_draw(app, 80, 226 + itemOfsY, 800, 70 + itemRows * KEY_DIR_24 - openStep * (4 - app.btlaniTime), 8, 1, 100);
                    this.set_font_type2(KEY_DIR_24);
                    this.__setColor(app, 16776960);
                    if (japan)
                    {
                        this.drawStringCenter("獲得アイテム", 480, 240 + itemOfsY);
                    }
                    else
                    {
                        this.drawStringCenter("Spoils: ", 480, 240 + itemOfsY);
                    }
                }
                // Item names appear only once the window is fully open.
                if (app.btlaniTime == 4)
                {
                    int line = 0;
                    string itemName = string.Empty;
                    this.set_font_type2(KEY_DIR_12);
                    this.__setColor(app, 16777215);
                    for (int i = 0; i < (int)app.get_item_cnt; i++)
                    {
                        if (japan)
                        {
                            itemName = gameSystem.item_nam_tbl[(int)app.getItem[i]];
                        }
                        else
                        {
                            itemName = gameSystem.e_item_nam_tbl[(int)app.getItem[i]];
                        }
                        // line << 5 puts each name 32 pixels below the previous one.
                        this.drawStringCenter(itemName, 480, 290 + (line << 5) + itemOfsY);
                        line++;
                    }
                }
                // btlaniTime counts up each frame and holds at 4 once the window is open.
                app.btlaniTime++;
                if (app.btlaniTime > 4)
                {
                    app.btlaniTime = 4;
                }
            }
        }
        // draw_counter is reset after every results frame.
        shared_data.draw_counter = 0;
    }
    /// <summary>
    /// Fixed-point division: x * _KEY_DIR_0 / y is computed in 64 bits, then truncated to int. A y
    /// of 0 throws DivideByZeroException, because long division by zero throws in C#.
    /// </summary>
    public int fix_div(int x, int y)
    {
        int result = (int)(x * (long)gameSystem._KEY_DIR_0 / (long)y);
        return result;
    }
    /// <summary>
    /// Fixed-point multiplication: the 64-bit product is divided by BFIXED and truncated to int.
    /// </summary>
    public int fix_mul(int x, int y)
    {
        int result = (int)((long)x * (long)y / (long)gameSystem.BFIXED);
        return result;
    }
    /// <summary>
    /// Fixed-point arctangent written with 4096 as the unit; piFixed = 12867 is 3.1414 in that
    /// unit. It uses fix_div and fix_mul, so it assumes those functions' scale matches this unit.
    /// </summary>
    public int _atan(int x)
    {
        int piFixed = 12867;
        int one = 4096;
        int sign;
        // Inputs beyond ±1 are replaced with 1/x, and the result is later taken from atan(x) =
        // ±pi/2 - atan(1/x). The series therefore only ever sees values within ±1.
        if (x > one)
        {
            sign = 1;
            x = this.fix_div(one, x);
        }
        else if (x < -one)
        {
            sign = -1;
            x = this.fix_div(one, x);
        }
        else
        {
            sign = 0;
        }
        int y = 0;
        // Evaluates a three-level continued fraction from the inside out, y = i²x² / ((2i+1) + y)
        // for i = 3, 2, 1. The final x / (1 + y) gives atan(x).
        for (int i = 3; i >= 1; i--)
        {
            int term = this.fix_mul(i << KEY_DIR_0, i << KEY_DIR_0);
            term = this.fix_mul(term, x);
            term = this.fix_mul(term, x);
            int denom = this.fix_mul(8192, i << KEY_DIR_0) + 4096 + y;
            y = this.fix_div(term, denom);
        }
        // On this path x already holds 1/x, so the result is half pi minus the arctangent of the
        // reciprocal.
        if (sign > 0)
        {
            int halfPi = this.fix_div(piFixed, 8192);
            return halfPi - this.fix_div(x, one + y);
        }
        if (sign < 0)
        {
            int halfPi = this.fix_div(piFixed, 8192);
            return -halfPi - this.fix_div(x, one + y);
        }
        return this.fix_div(x, one + y);
    }
    /// <summary>
    /// Four-quadrant arctangent in the same unit, from -piFixed to +piFixed. Axis cases are handled
    /// without division: (0,0) gives 0, x = 0 gives ±piFixed/2, and y = 0 with negative x gives
    /// piFixed.
    /// </summary>
    public int _atan2(int y, int x)
    {
        int result = 0;
        int piFixed = 12867;
        if (x == 0 && y == 0)
        {
            result = 0;
        }
        else if (x == 0)
        {
            if (y > 0)
            {
                result = piFixed / 2;
            }
            else
            {
                result = -piFixed / 2;
            }
        }
        else if (y == 0 && x < 0)
        {
            result = piFixed;
        }
        else
        {
            // The ratio y/x has the same sign in opposite quadrants, so the quadrant is chosen
            // from the signs. Example: y > 0 with x < 0 gives a negative ratio, and adding piFixed
            // moves the result into the second quadrant.
            int ratio = this.fix_div(y, x);
            if (y > 0 && x > 0)
            {
                result = this._atan(ratio);
            }
            else if (y > 0 && x < 0)
            {
                result = this._atan(ratio) + piFixed;
            }
            else if (y < 0 && x < 0)
            {
                result = -(this._atan(-ratio) + piFixed);
            }
            else
            {
                result = -this._atan(-ratio);
            }
        }
        return result;
    }
    /// <summary>
    /// Direction from (x1,y1) to (x2,y2) on a 4096-step circle. The angle is scaled by 100 so the
    /// integer division keeps two extra digits before rounding.
    /// </summary>
    public int search_deg4096(int x1, int y1, int x2, int y2)
    {
        int scale = 100;
        int unit = gameSystem.search_fixpi * scale / 128 / KEY_DIR_4;
        // Multiplying both deltas by 10 leaves the ratio that _atan2 uses unchanged.
        int angle = this._atan2((y2 - y1) * 10, (x2 - x1) * 10);
        // Negative angles are moved into the range 0 to 2*search_fixpi, so deg is never negative.
        if (angle < 0)
        {
            angle = gameSystem.search_fixpi * 2 + angle;
        }
        // Adding half a unit rounds to the nearest step. An angle that rounds up to 4096 is
        // clamped to 4095, keeping the result within 0–4095.
        int deg = (angle * scale + unit / 2) / unit;
        if (deg >= 4096)
        {
            deg = 4095;
        }
        return deg;
    }
    /// <summary>
    /// Euclidean distance, truncated to an int by get_sqrt. The squares and their sum are computed
    /// in int arithmetic before the cast to long.
    /// </summary>
    public int get_distance(int x1, int y1, int x2, int y2)
    {
        int result = this.get_sqrt((long)((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)));
        return result;
    }
    /// <summary>
    /// Integer square root by Newton iteration on r - 1, starting from r itself. Iteration stops
    /// once a step no longer decreases, and the last value is returned. Example r = 25 (target 24):
    /// 25 → 12 → 7 → 5 → 4 → 5 stops, returning 5. Inputs of 1 or less skip the loop and are
    /// returned unchanged.
    /// </summary>
    public int get_sqrt(long r)
    {
        long target = r - 1L;
        if (target > 0L)
        {
            long prev;
            long next;
            do
            {
                prev = r;
                next = (target / r + r) / 2L;
                r = next;
            }
            while (prev > next);
        }
        return (int)r;
    }
}
