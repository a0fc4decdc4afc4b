/*
 * Resets the battle work state and draws the battle HUD pieces that sit over the 3D scene.
 * draw_2d_req queues 2D effects into the ten-row draw_2d_req_efe_tbl, where -1 in column 0 marks a
 * free row. draw_2d_req_draw later emits each queued row as a particle on camera layer 4 and frees
 * it. btl_cock_draw picks a command-panel layout from btl_pha and slides panels with
 * b_menu_act_time_now. btl_moji_disp draws the message log and counts down moji_time. btl_init
 * writes the -1 sentinels that these routines test, along with the rest of the per-battle state.
 */
using UnityEngine;
public partial class gameSystem
{
    /// <summary>
    /// Stores the effect number, x and y in the first row whose column 0 is -1. When all ten rows
    /// are taken, the loop ends without writing and the request is dropped silently.
    /// </summary>
    private void draw_2d_req(gameSystem.GameLib app, int efe_no, int x, int y)
    {
        int a;
        for (a = 0; a < 10; a++)
        {
            if (app.draw_2d_req_efe_tbl[a][0] == -1)
            {
                app.draw_2d_req_efe_tbl[a][0] = efe_no;
                app.draw_2d_req_efe_tbl[a][1] = x;
                app.draw_2d_req_efe_tbl[a][2] = y;
                // Stopping here fills only one row; without the break the same request would be
                // copied into every free row.
                break;
            }
        }
    }

    /// <summary>
    /// Flushes the queue: each occupied row goes to efe_particle_set with the "2D" tag and is then
    /// freed, so each request is drawn exactly once. cam_layer is forced to 4 for these calls and
    /// restored afterwards, so the caller's layer is unchanged.
    /// </summary>
    private void draw_2d_req_draw(gameSystem.GameLib app)
    {
        int a;
        int keep_cam_layer = cam_layer;
        cam_layer = 4;
        for (a = 0; a < 10; a++)
        {
            if (app.draw_2d_req_efe_tbl[a][0] != -1)
            {
                efe_particle_set(app.draw_2d_req_efe_tbl[a][0], app.draw_2d_req_efe_tbl[a][1], app.draw_2d_req_efe_tbl[a][2], 0f, 0f, 1f, 1f, 0f, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), "2D");
                // Only column 0 is reset; columns 1 and 2 keep stale values, which is harmless
                // because only column 0 is ever tested.
                app.draw_2d_req_efe_tbl[a][0] = -1;
            }
        }
        cam_layer = keep_cam_layer;
    }

    /// <summary>
    /// Returns at once when bit 2048 (512 * 4) of cptDrw is set. Outside auto battle, btl_pha
    /// selects the layout. Phase 2 draws the item roll, 49 shows the flee prompt, 6 or 7 draws a
    /// 300x262 framed panel plus roll, and 23 draws a 400-wide panel plus roll and possibly a skill
    /// description. In auto battle only sys_key_req runs.
    /// </summary>
    private void btl_cock_draw(gameSystem.GameLib app)
    {
        if ((app.cptDrw & 512 * 4) != 0)
        {
            return;
        }
        if (app.btl_auto_flg == false)
        {
            int a, b, c;
            if (app.btl_pha == 2 && app.bcombo_ply_flg == false && app.btl_start_mov == false)
            {
                // By default the panel sits on the left at 46 - screen_ofx. When sys_save[53] is 0
                // it is mirrored to the right of the 960-wide layout: with screen_ofx 0, c = 960 -
                // 46 - 300 = 614, so a 300-wide panel ends 46 px from the edge.
                c = 46 - screen_ofx;
                if (app.sys_save[50 + 3] == 0)
                {
                    c = 960 + screen_ofx - 46 - 300;
                }
                // The roll is drawn only when the front of the action queue is a player slot
                // (index below btl_ply_max) and that slot's flag bit 0x04 is clear. The roll area
                // starts 46 px left of c.
                if (app.btl_act_que_tbl[0] < app.btl_ply_max && (app.btl_chr_flg[app.btl_act_que_tbl[0]] & 0x04) == 0)
                {
                    dram_area_set(0, c, 366 + screen_ofy, c - 46, 316, 392, 362);
                    dram_roll_item_draw(app, 0, c, 366 + screen_ofy, ref app.itemIdxSta, 0, 3);
                    app.dram_draw_flg = true;
                }
            }
            else if (app.btl_pha == 49)
            {
                // Both languages build a one-line question with an empty second line. The option
                // table differs by language, and the highlighted choice is the low bit of genFlg,
                // so 0 or 1.
                string[] str_esc_ask = new string[2];
                if (gameSystem.japan == true)
                {
                    str_esc_ask[0] = "戦闘から離脱しますか？";
                    str_esc_ask[1] = string.Empty;
                }
                else
                {
                    str_esc_ask[0] = "Flee battle?";
                    str_esc_ask[1] = string.Empty;
                }
                if (gameSystem.japan == true)
                {
                    sel_window_draw(app, 50, 16 * 12 + 13, str_esc_ask, esc_ask_str, 2, (int)(app.genFlg & 1), 16, 0);
                }
                else
                {
                    sel_window_draw(app, 50, 16 * 12 + 13, str_esc_ask, e_esc_ask_str, 2, (int)(app.genFlg & 1), 16, 0);
                }
            }
            else if (app.btl_pha == 7 || app.btl_pha == 6)
            {
                // The panel slides outward 60 px per step of b_menu_act_time_now: on the left
                // layout with screen_ofx 0, step 2 gives c = 46 - 120 = -74. On the mirrored
                // layout it moves right by the same amount.
                c = 46 - screen_ofx - app.b_menu_act_time_now * 60;
                if (app.sys_save[50 + 3] == 0)
                {
                    c = 960 + screen_ofx - 46 - 300 + app.b_menu_act_time_now * 60;
                }
                b = 366 + screen_ofy;
                // Draw order matters: an opaque fill inset by one pixel, then two 78 px (16*5-2)
                // gradients with swapped 100/0 arguments, then the frame, then a half fill. The
                // bottom gradient starts at b + 262 - 2 - 78 = b + 182, so it ends at b + 260,
                // matching the fill height.
                fillRectRGB(c + 1, b + 1, 298, 260, win_col_tbl[4][0] | (255 << 24), 0, 1);
                a = 16 * 5 - 2;
                fillRectGradationRGB(c + 2, b + 2, 296, a, 0x28170D, 0x28170D, 100, 0, 0);
                fillRectGradationRGB(c + 2, b + 262 - 2 - a, 296, a, 0x28170D, 0x28170D, 0, 100, 0);
                window_draw(app, c, b, 300, 262, KEY_DIR_4, 11, 100);
                // req_col2 is saved before setColor(0) and the half fill, then restored, so the
                // colour the caller had requested survives this overlay.
                Color keep_req_col2 = req_col2;
                setColor(0);
                fillRect_half(c, b, 300, 262, KEY_DIR_18);
                req_col2 = keep_req_col2;
                // The roll x is recomputed from the unslid base. On the mirrored layout it
                // subtracts 450 rather than 300, and the area width passed below grows to
                // 392+60+50+40 = 542.
                c = 46 - screen_ofx;
                if (app.sys_save[50 + 3] == 0)
                {
                    c = 960 + screen_ofx - 46 - 450;
                }
                // The roll slides vertically by (6 - b_menu_act_time_now) * 50 px: at step 6 it
                // sits at 366 + screen_ofy, and at step 0 it is 300 px lower.
                dram_area_set(1, c, 366 + screen_ofy + (6 - app.b_menu_act_time_now) * 50, c - 46, 316, 392 + 60 + 50 + 40, 362);
                dram_roll_item_draw(app, 1, c, 366 + screen_ofy + (6 - app.b_menu_act_time_now) * 50, ref app.itemIdxSta, 0, 3);
                app.dram_draw_flg = true;
            }
            else if (app.btl_pha == 23)
            {
                // Same slide as phases 6 and 7, but 80 px (16*5) per step and a 400-wide panel.
                // The mirrored x at zero offsets is 960 - 46 - 400 = 514.
                c = 46 - screen_ofx - app.b_menu_act_time_now * (16 * 5);
                if (app.sys_save[50 + 3] == 0)
                {
                    c = 960 + screen_ofx - 46 - 400 + app.b_menu_act_time_now * (16 * 5);
                }
                b = 366 + screen_ofy;
                fillRectRGB(c + 1, b + 1, 398, 260, win_col_tbl[4][0] | (255 << 24), 0, 1);
                a = 16 * 5 - 2;
                fillRectGradationRGB(c + 2, b + 2, 396, a, 0x28170D, 0x28170D, 100, 0, 0);
                fillRectGradationRGB(c + 2, b + 262 - 2 - a, 396, a, 0x28170D, 0x28170D, 0, 100, 0);
                window_draw(app, c, b, 400, 262, KEY_DIR_4, 11, 100);
                Color keep_req_col2 = req_col2;
                setColor(0);
                fillRect_half(c, b, 400, 262, KEY_DIR_18);
                req_col2 = keep_req_col2;
                c = 46 - screen_ofx;
                if (app.sys_save[50 + 3] == 0)
                {
                    c = 960 + screen_ofx - 46 - 300;
                }
                dram_area_set(2, c, 366 + screen_ofy + (6 - app.b_menu_act_time_now) * 50, c - 46, 316, 392, 362);
                dram_roll_item_draw(app, 2, c, 366 + screen_ofy + (6 - app.b_menu_act_time_now) * 50, ref app.itemIdxSta, 0, 3);
                app.dram_draw_flg = true;

                // The description window appears only when selBtl is 4 or 98. Its x moves to a
                // fixed 364 when sys_save[53] is 1, the opposite test from the panels above.
                if (app.selBtl == 4 || app.selBtl == 98)
                {
                    int sk_font = 0;
                    c = 46 - screen_ofx;
                    if (app.sys_save[50 + 3] == 1)
                    {
                        c = 360 + 4;
                    }
                    window_draw(app, c, 524 + screen_ofy + (6 - app.b_menu_act_time_now) * 50, 576, 100, 64, 11, 100);
                    __setColor(app, 0xffffff);
                    setShadowColor(app, 0);
                    // For English text, the size returned by setFont(0, -1) is kept, lines are
                    // drawn two sizes smaller, and the kept size is restored after the loop.
                    if (gameSystem.japan == false)
                    {
                        sk_font = setFont(0, -1);
                        setFont(0, sk_font - 2);
                    }
                    for (b = 0; b < 3; b++)
                    {
                        if (gameSystem.japan == true)
                        {
                            drawString_sub(app, skl_setumei_chk(app, skill_setumei_tbl[app.btl_chr_skill[app.btl_act_que_tbl[0]] * 3 + b], app.btl_chr_skill[app.btl_act_que_tbl[0]], b), c + 288, 532 + b * 18 + screen_ofy + (6 - app.b_menu_act_time_now) * 50, 9);
                        }
                        else
                        {
                            drawString_sub(app, skl_setumei_chk(app, e_skill_setumei_tbl[app.btl_chr_skill[app.btl_act_que_tbl[0]] * 3 + b], app.btl_chr_skill[app.btl_act_que_tbl[0]], b), c + 288, 534 + b * 18 + screen_ofy + (6 - app.b_menu_act_time_now) * 50, 9);
                        }
                    }
                    if (gameSystem.japan == false)
                    {
                        setFont(0, sk_font);
                    }
                }
            }
        }
        // In auto battle the cockpit is not drawn. Instead a key request covers the whole screen
        // rectangle, shifted back by the screen offsets.
        if (app.btl_auto_flg == true)
        {
            sys_key_req(16, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
        }
    }
    /// <summary>
    /// Does nothing once result_start_flg is set. Otherwise it draws and updates the message log
    /// every call. While moji_time is nonzero and btl_moji_flg has the SYS_KEY_BUTTON_OFF bit, it
    /// shows the target name: from the item effect table when btl_com_dat is 3, otherwise from the
    /// skill data table.
    /// </summary>
    private void btl_moji_disp(gameSystem.GameLib app)
    {
        if (app.result_start_flg == false)
        {
            set_font_type2(12);
            btl_msg_log_draw(app);
            btl_msg_log_ctrl(app);
            if (app.moji_time != 0)
            {
                setFont(0, 12);
                if ((app.btl_moji_flg & SYS_KEY_BUTTON_OFF) != 0)
                {
                    if (app.btl_com_dat == 3)
                    {
                        skill_target_name_draw(app, item_effect_no_tbl[app.have_item_list[app.itemIdxKeep]][1]);
                    }
                    else
                    {
                        skill_target_name_draw(app, skill_data_tbl[app.skillIdxSta][3]);
                    }
                }
                // One tick is consumed per call. On reaching zero, both the timer and btl_moji_flg
                // are cleared, which also stops the target name above.
                app.moji_time--;
                if (app.moji_time <= 0)
                {
                    app.moji_time = 0;
                    app.btl_moji_flg = 0;
                }
                // In auto battle without conversation or auto_moji_non_kasoku_flg, the remaining
                // time is capped at 4. For example, 60 becomes 59 and then 4, and the text clears
                // on the fourth later call.
                if (app.btl_auto_flg == true && app.kaiwa_flg == false && app.auto_moji_non_kasoku_flg == false)
                {
                    if (app.moji_time > 4)
                    {
                        app.moji_time = 4;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Resets per-battle state in a fixed order. It covers 12 character slots, 8 effect handles, 4
    /// party rows, 6 enemy rows, 180 damage-request rows, 39 (22+10+7) animation requests, the
    /// alpha, colour and scale request rows, the 2D effect queue, and then scalar counters and
    /// flags. -1 marks unused rows and indexes. A nonzero btl_retry_flg keeps lboss_gokou_id,
    /// btl_efe_obj_id_tag, sensei_flg and fuiuchi_flg.
    /// </summary>
    private void btl_init(gameSystem.GameLib app)
    {
        int a, b;
        for (a = 0; a < 12; a++)
        {
            // Pattern fields (btl_chr_ptn, btl_chr_ptn_chg, btl_chr_ptn_chg_req) start at -1,
            // while stats, HP and SP start at 0.
            app.btl_chr_ptn[a] = -1;
            app.btl_chr_hp_max[a] = 0;
            app.btl_chr_hp[a] = 0;
            app.btl_chr_hp_write[a] = 0;
            app.btl_chr_sp[a] = 0;
            app.btl_chr_sp_write[a] = 0;
            app.btl_chr_sp_max[a] = 0;
            app.btl_chr_str[a] = 0;
            app.btl_chr_str2[a] = 0;
            app.btl_chr_atk2[a] = 0;
            app.btl_chr_def[a] = 0;
            app.btl_chr_def2[a] = 0;
            app.btl_chr_agl[a] = 0;
            app.btl_chr_agl2[a] = 0;
            app.btl_chr_mnd[a] = 0;
            app.btl_chr_mnd2[a] = 0;
            app.btl_chr_mdef[a] = 0;
            app.btl_chr_mdef2[a] = 0;
            app.btl_chr_str_keep[a] = 0;
            app.btl_chr_def_keep[a] = 0;
            app.btl_chr_mnd_keep[a] = 0;
            app.btl_chr_mdef_keep[a] = 0;
            app.btl_chr_agl_keep[a] = 0;
            app.btl_chr_stat[a] = 0;
            app.btl_chr_size[a] = 0;
            app.btl_chr_area[a] = (short)0; ;
            app.btl_chr_pos[a] = 0;
            app.btl_chr_ptn_chg[a] = -1;
            app.btl_act_que_time_cnt[a] = 0;
            app.btl_act_que_tbl[a] = 0;
            app.btl_chr_turn[a] = 0;
            app.btl_ref_draw_time[a] = 0;
            app.btl_chr_vector[a] = 0;
            app.over_kill_num[a] = (sbyte)0;
            app.renkei_atk_chr_idx[a] = 0;
            app.btl_chr_lv[a] = 0;
            app.skl_count[a] = 0;
            app.btl_chr_ptn_chg_req[a] = -1;
            // btl_chr_clear runs in the middle of the per-slot reset, so the fields assigned below
            // it end with the values written here, whatever that call sets.
            this.btl_chr_clear(app, a);

            app.btl_chr_flg2[a] = 0;
            app.btl_chr_flg3[a] = 0;
            app.nor_atk_hit_flg[a] = false;
            app.nor_atk_cri_flg[a] = false;
            app.renkei_atk_hit_flg[a] = false;
            app.renkei_atk_clr_flg[a] = false;
            app.action_two_flg[a] = false;
            app.buki_kouka_chk_flg[a] = false;
            app.btl_chr_drain_damage[a] = 0;
            app.btl_chr_stat_chg_flg[a] = 0;
            app.btl_chr_rijene_per[a] = 0;
            app.btl_chr_mrijene_per[a] = 0;
            app.btl_chr_col[a, 0] = 1.0f;
            app.btl_chr_col[a, 1] = 1.0f;
            app.btl_chr_col[a, 2] = 1.0f;
            app.btl_chr_nor_atk_plus[a] = 0;
            app.btl_stat_draw_idx[a] = 0;
        }
        for (a = 0; a < 8; a++)
        {
            app.btl_efe_obj_id[a] = null;
            app.btl_efe_obj_id_ijou[a] = null;
        }
        for (a = 0; a < 4; a++)
        {
            app.lvup_cnt[0][a] = 0;
            app.lvup_cnt[1][a] = 0;
            app.lvup_cnt[2][a] = 0;
            app.lvup_ani[0][a] = 0;
            app.lvup_ani[1][a] = 0;
            app.lvup_ani[2][a] = 0;
            // Formation order is copied from scr_hensu[269..272] and narrowed to sbyte, so values
            // outside -128..127 would wrap.
            app.keep_chr_narabi[a] = (sbyte)app.scr_hensu[269 + a];
            app.btl_chr_ofs_y[a] = (short)0; ;
            app.btl_chr_ofs_x[a] = (short)0; ;
            app.btl_chr_ptn_cancel_cnt[a] = 0;
            app.death_dam_req_flg[a] = false;
            app.brain_action_time[a] = (sbyte)0; ;
            app.auto_brain_hosei_chk[a] = (sbyte)0; ;
            app.kabaware_chr_idx[a] = 0;
        }
        for (a = 0; a < 6; a++)
        {
            // Enemy skill entries start at -120 rather than the -1 used elsewhere.
            app.btl_emy_skill[a][0] = -120;
            app.btl_emy_skill[a][1] = -120;
            app.btl_emy_skill[a][2] = -120;
            app.btl_emy_skill[a][3] = -120;
            app.btl_emy_skill[a][4] = -120;
            app.btl_mst_skl_tbl_no[a] = 0;
            app.btl_chr_death_turn[a] = 0;
            app.skill_fore_use_flg[a] = (sbyte)0; ;
            app.tag_lock_idx[a] = -1;
            app.btl_emy_atk_tag[a] = 0;
            app.dam_bar_write_flg[a] = false;
            app.steal_end_chk[a][0] = false;
            app.steal_end_chk[a][1] = false;
            app.steal_end_chk[a][2] = false;
            app.btl_mon_name[a] = string.Empty;
            app.stat_icon_draw_time[a] = 0;
            app.area_emy_idx_tbl[a] = -1;
            app.tokkou_exec_idx[a] = -1;
            app.btl_efe_obj_id_emy[a] = null;
        }
        // These handles survive a retry and are cleared only on a fresh battle.
        if (app.btl_retry_flg == 0)
        {
            app.lboss_gokou_id = null;
            for (a = 0; a < 10; a++)
            {
                app.btl_efe_obj_id_tag[a] = null;
            }
        }
        // Both event tables are indexed [enemy 0..5][entry 0..19].
        for (a = 0; a < 10 + 10; a++)
        {
            for (b = 0; b < 6; b++)
            {
                app.btl_mon_ev_cnt[b][a] = 0;
                app.btl_mon_ev_chk[b][a] = false;
            }
        }
        this.get_skill_tbl_clear(app);
        for (a = 0; a < 10 + 10; a++)
        {
            for (b = 0; b < 6; b++)
            {
                app.monster_dat_tbl[b][a] = 0;
            }
        }
        // Columns 0, 3 and 6 of each damage request start at -1, and columns 2, 4, 5 and 7 at 0.
        // Column 1 is not written here; req_dam_tbl_num is zeroed instead.
        for (a = 0; a < 180; a++)
        {
            app.req_dam_tbl[a][0] = -1;
            app.req_dam_tbl_num[a] = (short)0; ;
            app.req_dam_tbl[a][2] = 0;
            app.req_dam_tbl[a][3] = -1;
            app.req_dam_tbl[a][6] = -1;
            app.req_dam_tbl[a][4] = 0;
            app.req_dam_tbl[a][5] = 0;
            app.req_dam_tbl[a][7] = 0;
            app.btl_tag_set_tbl[a] = -1;
            for (b = 0; b < 6; b++)
            {
                // Each of the 180 rows has six sub-entries, each reset to -1, -1, 0.
                app.btl_dam_moji[a][b][0] = -1;
                app.btl_dam_moji[a][b][1] = -1;
                app.btl_dam_moji[a][b][2] = 0;
            }
        }
        for (a = 0; a < 22 + 10 + 7; a++)
        {
            // A new ObjAniReq is allocated for every slot on each call, replacing whatever objects
            // the array held.
            app.btl_obj_ani_req[a] = new gameSystem.ObjAniReq();
            app.btl_obj_ani_req[a].obj_idx = -1;
            app.btl_obj_ani_req[a].mode = 0;
            app.btl_obj_ani_req[a].wait = 0;
            app.btl_obj_ani_req[a].fade_time = 0f;
            app.btl_obj_ani_req[a].ani_name = string.Empty;
            app.obj_ani_end_req_dat[a, 0] = -1;
            app.obj_ani_end_req_dat[a, 1] = 0;
            app.obj_ani_end_req_name[a] = string.Empty;
            app.chr_ani_end_req[a, 0] = -1;
            app.chr_ani_end_req[a, 1] = (sbyte)0; ;
            app.chr_ani_end_req[a, 2] = (sbyte)0; ;
        }
        // KEY_DIR_18 serves as the row count of the alpha, colour and scale request tables.
        for (a = 0; a < KEY_DIR_18; a++)
        {
            for (b = 0; b < 5; b++)
            {
                app.btl_chr_alpha_req[a, b] = -1;
            }
        }
        for (a = 0; a < KEY_DIR_18; a++)
        {
            for (b = 0; b < 7; b++)
            {
                app.btl_chr_color_req[a, b] = -1;
            }
        }
        for (a = 0; a < KEY_DIR_18; a++)
        {
            for (b = 0; b < 6; b++)
            {
                app.btl_chr_scale_req[a, b] = -1;
            }
        }
        // All three columns are set to -1, although draw_2d_req and draw_2d_req_draw test only
        // column 0.
        for (a = 0; a < 10; a++)
        {
            app.draw_2d_req_efe_tbl[a][0] = -1;
            app.draw_2d_req_efe_tbl[a][1] = -1;
            app.draw_2d_req_efe_tbl[a][2] = -1;
        }
        this.mov_rol_req_reset(app);
        btl_msg_log_clear(app);
        // Effects, the roll request and the message log are reset before the scalar state, so no
        // queued output carries into the new battle.
        efe_all_reset(0, 0);
        app.req_sound[0] = -1;
        app.req_sound[1] = (sbyte)0; ;
        app.btl_ply_max = 0;
        app.btl_emy_max = 0;
        app.btl_chr_max = 0;
        app.btl_mst_max = 0;
        app.btl_chr_death = (short)0; ;
        app.btl_ply_death = 0;
        app.btlemyTime = 0;
        app.btlaniTime = 0;
        app.btldeathTime = 0;
        app.btl_moji_flg = 0;
        // btl_act_stn_time starts at 1 rather than 0, as atk_dam_late does further down.
        app.btl_act_stn_time = (sbyte)1; ;
        app.btl_damage_point = 0;
        app.forward_cnt = (sbyte)0; ;
        app.back_cnt = (sbyte)0; ;
        app.other_flg = (sbyte)0; ;
        app.Attack_Target = (sbyte)0; ;
        app.get_item_cnt = (sbyte)0; ;
        app.efe_draw_flg = (sbyte)0; ;
        app.battle_efe_idx = -1;
        app.moji_time = 0;
        app.dam_ani_time = 0;
        app.loop_exp_point = 0;
        app.rare_percentage_up = (sbyte)0; ;
        shared_data.alpha_mode = 0;
        app.dam_draw_position = (sbyte)0; ;
        app.reflect_cnt = (sbyte)0; ;
        app.reflect_cnt_keep = (sbyte)0; ;
        app.btl_get_exp = (short)0; ;
        app.btl_get_gold = (short)0; ;
        app.btl_get_skill_point = (short)0; ;
        // The chained assignment zeroes the exp and gold bonuses along with the skill point bonus.
        app.btl_get_skill_point_bonus = (short)(app.btl_get_exp_bonus = app.btl_get_gold_bonus = 0);
        app.keep_get_sp = (short)0; ;
        app.skl_combo_num = (short)0; ;
        app.skl_combo_draw_num = app.skl_combo_draw_num_sub = 0;
        app.double_atk_death_time = -1;
        app.atk_dam_late = (sbyte)1; ;
        app.result_wait = 0;
        app.get_item_wait = 0;
        app.kakuri_chr_idx = 0;
        app.btl_warp_flg = 0;
        app.btl_all_trun = 0;
        app.use_zoku_max = 0;
        shared_data.btl_scr_ofs_x = (short)0; ;
        shared_data.btl_scr_ofs_spd = 0;
        shared_data.btl_scr_ofs_x_sub = 0;
        app.btl_scr_mode = 0;
        app.keep_bgm_wait = 0;
        app.get_bskill_num = -1;
        // The three index maximums are zeroed by one chained assignment.
        app.snd_set_idx_max = app.dam_req_idx_max = app.tag_set_idx_max = 0;

        // draw_req_alpha starts at 100, matching the full-alpha value the window and gradient
        // calls above pass.
        app.draw_req_alpha = 100;
        app.skl_combo_draw_num_max = 0;
        app.result_phase = (sbyte)0; ;
        app.takara_op_ani_wait = 0;
        app.takara_op_end = false;
        app.btl_menu_flg = false;
        app.btl_esc_flg = false;
        app.btl_all_esc_flg = false;
        app.btl_end_flg = false;
        app.back_draw = false;
        app.ncall_flg = false;
        shared_data.back_shake = 0;
        app.attack_hit_flg = false;
        app.draw_dam_num_chk = false;
        // battle_flg is set true here; most other flags in this block start false.
        app.battle_flg = true;
        app.btl_auto_flg = app.btl_auto_flg_keep = false;
        app.battle_end_flg = false;
        shared_data.now_effect_draw_flg = 0;
        app.chr_move_flg = false;
        app.flash_req_flg = false;
        app.btl_ranaway_flg = false;
        app.btl_auto_flg_chg_chk_flg = false;
        app.kaiwa_flg = false;
        app.auto_moji_non_kasoku_flg = false;
        // As with the effect handles above, these two flags are reset only when the battle is not
        // a retry.
        if (app.btl_retry_flg == 0)
        {
            app.sensei_flg = app.fuiuchi_flg = false;
        }
        app.kakuri_chk_flg = false;
        app.btl_result_flg = false;
        app.res_bonus_end_flg = false;
        app.btl_skl_msg_flg = false;
        app.bcombo_ply_flg = false;
        app.hoshoku_flg = false;
        app.repeat_flg = false;
        app.repeat_end_flg = false;
        app.zenmetu_flg = false;
        app.skill_eisyou_flg = false;
        app.time_stop_flg = (sbyte)0; ;
        app.time_stop_idx_max = 0;
        // Each of the eight time-stop entries starts with both fields at -1.
        for (a = 0; a < 8; a++)
        {
            app.time_stop_data[a][0] = -1;
            app.time_stop_data[a][1] = -1;
        }
        app.tag_cur_pos_max = 0;
        app.dam_ref_cnt = (sbyte)0; ;
        app.turn_command_ret_flg = 0;
        app.auto_lock_flg = false;
        app.turn_end_flg = 0;
        app.skill_dam_up_flg = false;
        app.atk_critical_flg = false;
        app.btl_turn_cnt = 0;
        app.command_ini_wait_time = 0;
        app.btl_act_chr_idx = -1;
        app.turn_command_idx = 0;
        app.turn_stat_chk_cnt = 0;
        app.ncall_idx = 0;
        app.btl_counter_use_idx = -1;
        app.btl_emy_sum_damage = 0;
        app.btl_skill_idx_bak = -1;
        app.btl_exp_up_flg = false;
        app.btl_gold_up_flg = false;
        app.btl_sp_up_flg = false;
        app.btl_emy_efe_idx = (short)-1; ;
        app.emy_draw_add_cnt = 0;
        // yell_chr_del_flg starts true, and boss_ring_roll_num and boss_ring_roll_num2 start at 1.
        app.yell_chr_del_flg = true;
        app.ambient_light_chg_tim = 0;
        app.skl_effect_on = false;
        app.boss_cam_flg = false;
        app.boss_ring_roll_num = app.boss_ring_roll_num2 = 1f;
        app.bcombo_num_idx = (sbyte)0; ;
        app.btl_shouhi_agp_num = 0;
        // Both menu timers start at 0, the step at which btl_cock_draw puts panels at their base x
        // and the roll 300 px below its resting y.
        app.b_menu_act_time = app.b_menu_act_time_now = (sbyte)0; ;
        GSYS.emy_tex_png_flg = false;
        app.effect_set_flg = false;
        app.stan_button_draw_time = 0;
        app.stan_button_ani_time = (sbyte)0; ;
        app.btl_total_dam = 0;
        app.btl_toppa_klv = (short)0; ;
        app.btl_get_kp = 0;
        app.motion_chg_wait = 0;
        app.draw_stat_str_chg_tim = 0;
        app.emy_draw_stat_str_chg_tim = 0;
        app.btl_rank_pt = 0;
        app.boss_job_type = (sbyte)0; ;
        app.chr_hanten_reset_flg = false;
        app.stan_moji_draw_flg = false;
        app.stan_button_draw_flg = false;
        app.non_tex_load_flg = false;
        app.battle_kyousei_end_flg = false;
        app.resist_flg = false;
        app.ijyou_fuyo_flg = false;
    }
}
