/*
 * Battle growth and battle setup for a party whose per-character data lives in app.scr_hensu at
 * fixed offsets, with each battle slot's character id read from scr_hensu[269 + slot]. exp_dat_set
 * turns gained experience into pending level-ups, and skl_point_dat_set raises up to two
 * per-character level tracks that are later checked by magic_master_chk, which records each newly
 * learned skill in a bitfield and in the slot's list of skills gained this battle. The pha_btl_*
 * methods each prepare one step of battle setup: object counts, retry resets, battlefield choice,
 * formation and positions. Each of them writes the next app.gamPha value and draws the loading
 * screen.
 */
using UnityEngine;


public partial class gameSystem
{
    /// <summary>
    /// Applies num level-up rounds to the character in battle slot i, and sets lvup_cnt[1][i] to 1
    /// if any track level rises.
    /// </summary>
    private void skl_point_dat_set(GameLib app, int i, int num)
    {
        int a, b, c;
        int e, f, g;
        int[] h = new int[] { 0, 1 };
        int[] p = new int[] { 0, 1 };
        int[] r = new int[] { 873, 874 };
        // b is a character id, not a slot index; every scr_hensu offset below is built from it.
        b = app.scr_hensu[269 + i];
        // Only characters whose sint_get2 value is positive and whose btl_chr_flg does not have
        // bit 524288 set take part; the same check gates exp_dat_set.
        if (sint_get2(app, app.scr_hensu, 394 + b, 1115 + b) > 0 && (app.btl_chr_flg[i] & 524288) == 0)
        {
            a = 0;
            c = 0;
            for (; c < 2; c++)
            {
                h[c] = -1;
                // Packs the non -1 entries of the two per-character fields (stride 3) to the front
                // of h, with p keeping which field (0 or 1) each came from. Example: if field 873
                // is -1 and field 874 holds 5, then a=1, h[0]=5 and p[0]=1.
                if (app.scr_hensu[r[c] + b * 3] != -1)
                {
                    p[a] = c;
                    h[a++] = app.scr_hensu[r[c] + b * 3];
                }
            }
            c = 0;
            for (; c < num; c++)
            {
                f = 0;
                e = 0;
                for (; e < a; e++)
                {
                    if (h[e] != -1)
                    {
                        // The track level is stored at 896 + b + h*8, so tracks are 8 shorts apart
                        // and indexed by character within each block; for example b=2 and h=3
                        // gives 922. The cap check is given the next level and the 1-based field
                        // number.
                        if (lv_up_cap_chk(app, b, app.scr_hensu[896 + b + h[e] * 8] + 1, p[e] + 1) == 0)
                        {
                            app.scr_hensu[426 + b + h[e] * 8]++;
                            g = app.scr_hensu[896 + b + h[e] * 8];
                            // g keeps the old level so the comparison below can tell whether
                            // magic_lv_up_chk actually raised it. The counter at 426 + b + h*8
                            // goes up even when it adds 0.
                            app.scr_hensu[896 + b + h[e] * 8] += (short)magic_lv_up_chk(app, b, h[e], 0, p[e] + 1);
                            if (g < app.scr_hensu[896 + b + h[e] * 8])
                            {
                                app.lvup_cnt[1][i] = 1;
                            }
                        }
                        f++;
                    }
                }
            }
            e = 0;
            for (; e < a; e++)
            {
                // Runs only after all rounds, so skills are unlocked against the final levels.
                magic_master_chk(app, i, h[e]);
            }
        }
    }

    /// <summary>
    /// Returns how many levels the experience gain adds, and accumulates them in lvup_cnt[0][i].
    /// The 32-bit value at 746 + a*2 counts down the experience still needed, and the value at 808
    /// + a*2 holds the running total.
    /// </summary>
    private int exp_dat_set(GameLib app, int i, int num)
    {
        int a;
        int b = 0;
        a = app.scr_hensu[269 + i];
        if (sint_get2(app, app.scr_hensu, 394 + a, 1115 + a) > 0 && (app.btl_chr_flg[i] & 524288) == 0)
        {
            sint_add(app, app.scr_hensu, 746 + a * 2, -num);
            // Each pass adds one level and the next level's requirement. Example: remaining 30 and
            // num 100 give -70; adding a requirement of 50 gives -20; adding 60 gives 40, so the
            // loop stops with b=2.
            while (sint_get(app, app.scr_hensu, 746 + a * 2) <= 0)
            {
                // Level plus pending levels may not exceed 98; at the cap the remaining count is
                // zeroed and any extra experience is dropped.
                if (app.scr_hensu[738 + a] + app.lvup_cnt[0][i] >= 98)
                {
                    sint_set(app, app.scr_hensu, 746 + a * 2, 0);
                    break;
                }
                app.lvup_cnt[0][i]++;
                if (app.scr_hensu[738 + a] + app.lvup_cnt[0][i] < 98)
                {
                    sint_add(app, app.scr_hensu, 746 + a * 2, ply_next_lv[app.scr_hensu[738 + a] + app.lvup_cnt[0][i]]);

                }
                else
                {
                    // This is reached only when the new level is exactly 98, so (98-99)/100
                    // truncates toward zero to 0 and ply_next_lv2[0] is used. The clamps keep d
                    // inside the table.
                    int d = (app.scr_hensu[738 + a] + app.lvup_cnt[0][i] - 99) / 100;
                    if (d < 0)
                    {
                        d = 0;
                    }
                    else if (d >= ply_next_lv2.Length)
                    {
                        d = ply_next_lv2.Length - 1;
                    }
                    sint_add(app, app.scr_hensu, 746 + a * 2, ply_next_lv2[d]);
                }
                b++;
            }
            sint_add(app, app.scr_hensu, 808 + a * 2, num);
            // The total is capped at 999999999 after adding, so it never rises above nine digits.
            if (sint_get(app, app.scr_hensu, 808 + a * 2) > 999999999)
            {
                sint_set(app, app.scr_hensu, 808 + a * 2, 999999999);
            }
        }
        return b;
    }

    /// <summary>
    /// Learns every skill in track h_zoku's range [skl_st_end[h][0], skl_st_end[h][1]) whose
    /// required level (column 6, negative meaning never) is at most the track level plus 1. Each
    /// skill is learned once, because bit a+1 of the character's KEY_DIR_3-wide bitfield at 602 +
    /// b*KEY_DIR_3 is checked and then set.
    /// </summary>
    private void magic_master_chk(GameLib app, int idx, int h_zoku)
    {
        int a, b, c;
        b = app.scr_hensu[269 + idx];
        for (a = skl_st_end[h_zoku][0]; a < skl_st_end[h_zoku][1]; a++)
        {
            if (skill_data_tbl[a][6] >= 0 && skill_data_tbl[a][6] <= app.scr_hensu[896 + b + h_zoku * 8] + 1 && sint_bit_get(app, app.scr_hensu, 602 + b * KEY_DIR_3, KEY_DIR_3, a + 1) == 0)
            {
                sint_bit_set(app, app.scr_hensu, 602 + b * KEY_DIR_3, KEY_DIR_3, a + 1, 1);
                // Slots below btl_ply_max also append the 1-based skill id to the slot's list of
                // skills gained this battle. Once KEY_DIR_18 entries are reached, the skill is
                // still learned but no longer listed.
                if (idx < app.btl_ply_max)
                {
                    c = now_get_skill_max(app, idx);
                    if (c < KEY_DIR_18)
                    {
                        app.btl_get_skill[idx][c] = (short)(a + 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Empties the gained-skill lists and their indexes for four slots; it must run before
    /// magic_master_chk starts filling them for a new battle.
    /// </summary>
    private void get_skill_tbl_clear(GameLib app)
    {
        for (int a = 0; a < 4; a++)
        {
            app.get_skill_tbl_idx[a] = 0;
            for (int b = 0; b < KEY_DIR_18; b++)
            {
                app.btl_get_skill[a][b] = 0;
            }
        }
    }

    private void pha_btl_ini(GameLib app)
    {
        btl_chr_obj_layer_reset();
        GSYS.route_ctrl_init(1);
        ply_next_pos_init(app);
        shared_data.sys_window_flg |= KEY_DIR_20;
        shared_data.key_spr_not_draw = 1;
        app.kp_big_emy_flg = false;
        btl_retry_data_init(app);
        ctl_img_free(app);
        map_chr_img_free(app);
        menu_bup_img_delete(app);
        keep_read_tex_name_reset();
        image_delete(app, 11);
        image_delete(app, KEY_DIR_MOVE);
        image_delete(app, KEY_DIR_27);
        menu_bup_sub_img_del(app);
        app_image_delate(app);
        app.map_op_del_flg = true;
        GSYS.res_unload_req_flg = 1;
        // Saves a non-default zoom in bk_layer_zoom before forcing it to 1, so the map zoom can be
        // restored after the battle.
        if (layer_zoom[1] != 1f)
        {
            app.bk_layer_zoom = layer_zoom[1];
            layer_zoom[1] = 1f;
        }
        draw_now_loading(app, app.sysTim, icade_col_par_get());
        app.gamPha = KEY_DIR_MOVE;
        // The double collect around WaitForPendingFinalizers lets objects freed by finalizers be
        // reclaimed in the same pause.
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        int a;
        // Makes the number of loaded character models match sys_save[KEY_DIR_31]: surplus slots
        // are deleted, and missing ones are loaded, for example slot 3 from "cha/cha03". A
        // separate shadow object at KEY_DIR_24 + slot exists only when shadow_use_flg is false.
        if (app.def_chr_obj_num > app.sys_save[KEY_DIR_31])
        {
            a = app.sys_save[KEY_DIR_31];
            for (; a < app.def_chr_obj_num; a++)
            {
                deleteGameObjectRec(0 + a);
                if (!app.shadow_use_flg)
                {
                    deleteGameObjectRec(KEY_DIR_24 + a);
                }
            }
        }
        else if (app.def_chr_obj_num < app.sys_save[KEY_DIR_31])
        {
            a = app.def_chr_obj_num;
            for (; a < app.sys_save[KEY_DIR_31]; a++)
            {
                GSYS.fbx_data_read(0 + a, "cha/cha0" + a);
                btl_chr_material_set(0 + a);
                cha_btl_trans_obj_set(app, a, 0);
                if (!app.shadow_use_flg)
                {
                    GSYS.fbx_data_read(KEY_DIR_24 + a, "cha/S");
                    GSYS.obj_parent_set(0 + a, KEY_DIR_24 + a, "shadow");
                }
            }
        }
        // Must follow both branches, so that the next battle compares against the count that is
        // actually loaded.
        app.def_chr_obj_num = app.sys_save[KEY_DIR_31];
    }

    private void pha_btl_retry_ini(GameLib app)
    {
        app.jidou_muki = -1;
        // A 0 in scr_hensu[261] is replaced by 2; other values are kept.
        if (app.scr_hensu[261] == 0)
        {
            app.scr_hensu[261] = 2;
        }
        app.scr_flg[59] = 0;
        app.snow_btl_map_flg = false;
        app.btl_pause_flg = 0;
        app.gamPha = KEY_DIR_21;
        app.sftKeyChg = 0;
        app.ply_stat_draw_flg = 1;
        if (app.btl_retry_flg == 0)
        {
            btl_chr_img_init(app);
            btl_voi_all_release();
            menu_bup_img_delete(app);
        }
        draw_now_loading(app, app.sysTim, icade_col_par_get());
        // Only the first six model slots that are within the current count and already loaded are
        // stopped and returned to the origin with no rotation.
        for (int a = 0; a < 6; a++)
        {
            if (a < app.sys_save[KEY_DIR_31] && GSYS.cobj_data_obj[0 + a] != null)
            {
                chr_btl_animation_all_stop(app, a, -1);
                GSYS.cobj_data_obj[0 + a].transform.rotation = UnityEngine.Quaternion.identity;
                GSYS.cobj_data_obj[0 + a].transform.position = new UnityEngine.Vector3(0f, 0f, 0f);
                g3d_del_req(GSYS.cobj_data_obj[0 + a]);
                GSYS.cobj_data_obj[0 + a].animation.cullingType = UnityEngine.AnimationCullingType.BasedOnRenderers;
            }
        }
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
    }

    private void pha_btl_ini_map(GameLib app)
    {
        app.sftKeyChg2 = 0;
        if (app.btl_retry_flg != 0)
        {
            app.sftKeyChg2 = 0;
        }
        int a = 1;
        if (app.scr_btl_field < 0)
        {
            if (app.scr_hensu[299] == 0)
            {
                int b;
                // With no forced field and scr_hensu[299] at 0, the field comes from the map tile
                // under the player. Positions are divided by 60 per tile, so x=130, y=250 reads
                // cell [2][4], and only the low 16 bits of that cell are compared.
                // scr_flg[KEY_DIR_25] set to 1 overrides the tile and gives field 7.
                int c = app.gchr_x[app.plyIdx] / 60;
                int d = app.gchr_y[app.plyIdx] / 60;
                b = app.map_data_put[c][d] & 65535;
                if (app.scr_flg[KEY_DIR_25] == 1)
                {
                    a = 7;

                }
                else if (b >= 11 && b <= KEY_DIR_4 || (b >= KEY_DIR_16 && b <= KEY_DIR_21 || (b >= KEY_DIR_SC_DN && b <= KEY_DIR_ANA_ALL || (b >= 65 && b <= 67 || (b >= 82 && b <= 84 || (b == 89 || (b >= KEY_ALL_WORK_IDX && b <= 164 || (b >= 171 && b <= 180 || b >= 186 && b <= 214)))))))) { a = 2; }
                else if (b >= 7 && b <= 9 || (b >= KEY_DIR_12 && b <= KEY_DIR_14 || (b >= KEY_DIR_29 && b <= KEY_DIR_31 || b == KEY_DIR_ALL))) { a = 3; }
                else { a = 1; }
            }
            else
            {
                a = btl_map_num_set(app, app.scr_hensu[299] - 1);
            }
        }
        else
        {
            // A forced field is used for one battle only: it is reset to -1 right after being
            // read.
            a = 0 + app.scr_btl_field;
            app.scr_btl_field = -1;
        }
        app.keep_btl_field = (short)a;
        if (app.btl_retry_flg == 0)
        {
            btl_chr_img_init(app);
            btl_voi_all_release();
            btl_map_png_set(app, a);
            // The field index a selects the light rotation and shadow strength, so it must be a
            // valid row of both tables.
            app.light_obj.transform.rotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(btl_light_rotate_tbl[a][0], btl_light_rotate_tbl[a][1], btl_light_rotate_tbl[a][2]));
            if (app.shadow_use_flg)
            {
                app.d_light.shadowStrength = btl_light_strength_tbl[a];
            }
        }
        app.gamPha = KEY_DIR_ANA_ALL3;
        draw_now_loading(app, app.sysTim, icade_col_par_get());
    }

    private void pha_btl_ini_map2(GameLib app)
    {
        req_efe_idx = 0;
        req_efe_speed = 1f;
        req_efe_delay = 0f;
        req_efe_size = 1f;
        app.now_def_cam_type = 0;
        app.mnuFlg = 0;
        app.selMnu = 0;
        app.selBtl = 0;
        app.map_rewrite_flg = 1;
        app.gamPha = KEY_DIR_22;
        app.btl_pha = 0;
        app.joy_wait = 2L;
        app.btl_mst_max = 0;
        app.efe_draw_flg = 0;
        app.worpWalk = 0;
        app.player_max = (sbyte)player_num_get(app);
        app.btl_jinkei_type = 0;
        int a, b;
        // A formation is used only with four or more party members; a stored value of 0 becomes
        // formation 1 both in scr_hensu[1000] and through jinkei_set.
        if (app.player_max >= 4)
        {
            app.btl_jinkei_type = app.scr_hensu[1000];
            if (app.btl_jinkei_type == 0)
            {
                short[] d = app.scr_hensu;
                int e = 1000;
                int f = 1;
                short c = (short)f;
                d[e] = (short)f;
                app.btl_jinkei_type = c;
                jinkei_set(app, 1);
            }
        }
        btl_init(app);
        app.btl_esc_flg = false;
        // && binds tighter than ||, so btl_esc_flg is true when scr_hensu[276] is 0, or when
        // scr_hensu[277] is neither 0 nor 2.
        if (app.scr_hensu[276] == 0 || app.scr_hensu[277] != 0 && app.scr_hensu[277] != 2)
        {
            app.btl_esc_flg = true;
        }
        for (a = 0; a < app.player_max; a++)
        {
            if (app.scr_hensu[269 + a] >= 0)
            {
                if (app.btl_jinkei_type != 0)
                {
                    b = 0;
                    for (; b < 6; b++)
                    {
                        // With a formation, the table row depends on the formation's jinkei_y_max
                        // entry, and the column is the character's own placement value at 1061 +
                        // id, not the slot index.
                        app.btl_chr_pos_dat[a, b] = btl_chr_pos_dat_sub[jinkei_y_max[app.btl_jinkei_type - 1] - 1][app.scr_hensu[1061 + app.scr_hensu[269 + a]]][b];
                    }
                }
                else
                {
                    b = 0;
                    for (; b < 6; b++)
                    {
                        // Without a formation, the layout depends only on party size and slot
                        // order.
                        app.btl_chr_pos_dat[a, b] = btl_chr_pos_dat_sub[app.player_max - 1][a][b];
                    }
                }
            }
        }
        app.btl_short_cut_num = 0;
        app.btl_chr_lv_ave = 0;
        app.btl_emy_max_lv = 0;
        app.gamPha = 75;
        app.ply_fbx_load_idx = 0;
        draw_now_loading(app, app.sysTim, icade_col_par_get());

    }

}
