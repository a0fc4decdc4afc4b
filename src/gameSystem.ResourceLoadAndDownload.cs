/*
 * Holds several routines that share the GameLib state in app: an automatic healing pass over the
 * party, small helpers for the eat list, item icons, menu flags and a loading indicator, and
 * coroutines for loading map resources and downloading data files. Most of the game state lives in
 * app.scr_hensu and app.scr_flg and is read at fixed offsets, so these routines depend on the same
 * layout. coroutine_map_res_read rebuilds map data in stages and yields one frame after each
 * stage, with a garbage collection and an unload of unused assets before each yield. The download
 * coroutines fetch files with WWW and write them under sdcard_path or mem_path. They report back
 * through data_download_end_flg (1 after a successful write, 2 for a failed or rejected fetch, 3
 * for a failed write) and through data_download_progress_add (0 to 100). For split entries,
 * sub_download_file_make later joins the downloaded parts, and chk_md5 compares a data file
 * against its stored hash file.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

public partial class gameSystem
{
    /// <summary>
    /// Spends each party member's pool at scr_hensu[410 + m] on heal skills until no damage is left
    /// or no caster can pay. It returns 1 when nothing is missing, 2 when damage exists but nobody
    /// can cast, 0 when everyone was healed, and 3 when the casters ran out first. Members are read
    /// from the six slots at scr_hensu[269..274], where -1 marks an empty slot; a character number
    /// m indexes arrays of size 6, so it must be 0 to 5.
    /// </summary>
    private int hp_auto_heal(gameSystem.GameLib app)
    {
        int i, j, k, l, m, n, o;
        int b = 3;
        int p = 0, r, u, v, w, x;
        // Two rows of skill codes. Row 0 is the first choice and row 1 the second; for each row,
        // the first code found in a member's list is the one used.
        int[][] y = new int[][] {
            new int[]{ KEY_DIR_4, 50 },
            new int[]{ KEY_DIR_9, 74 }
        };
        // z[m, row, 0] holds the cost and z[m, row, 1] the heal amount of member m's skill for
        // that row. Both are -1 when the member has none of that row's codes.
        int[,,] z = new int[6, 2, 2];
        // aw collects members who can pay for their row 0 skill and bg those who can only pay for
        // row 1; ah and @as are their counts.
        int[] aw = new int[6];
        int[] bg = new int[6];
        int ah = 0, @as = 0;

        // The scan runs at most twice. The second pass happens only when the first found missing
        // HP but no caster able to pay.
        for (x = 0; x < 2; x++)
        {
            p = 0;
            ah = 0;
            @as = 0;

            for (i = 0; i < 6; i++)
            {
                m = app.scr_hensu[269 + i];
                if (m != -1)
                {
                    // This fills app.have_item_list for member m; the loops below search that
                    // list.
                    use_skill_list_set(app, KEY_DIR_19, m, 0);

                    for (w = 0; w < y.Length; w++)
                    {
                        for (k = 0; k < y[w].Length; k++)
                        {
                            for (j = 0; j < app.have_item_list_max; j++)
                            {
                                o = app.have_item_list[j];
                                // When a match is found, the break leaves j below
                                // have_item_list_max. That stops the k loop, so k stays in range
                                // and the -1 reset at the check below is skipped.
                                if (y[w][k] == o)
                                {
                                    z[m, w, 0] = ace_shouhi_sp_get(app, i, skill_data_tbl[o][0], o);
                                    // The heal amount is computed from the sum of three stats of
                                    // member m at offsets 498, 586 and 960, and from the member's
                                    // battle order index.
                                    z[m, w, 1] = heel_hp_damage_get(app, app.scr_hensu[498 + m] + app.scr_hensu[586 + m] + app.scr_hensu[960 + m], o, btl_narabi_idx_get(app, m));
                                    break;
                                }
                            }
                            if (j < app.have_item_list_max)
                                break;
                        }
                        if (k >= y[w].Length)
                        {
                            z[m, w, 0] = -1;
                            z[m, w, 1] = -1;
                        }
                    }

                    // A caster must be alive (value at 394+m/1115+m above zero) and must not have
                    // the SYS_KEY_BUTTON_MOVE_END bit set. It goes into aw if its pool covers the
                    // row 0 cost, and only otherwise into bg if it covers the row 1 cost.
                    if (sint_get2(app, app.scr_hensu, 394 + m, 1115 + m) > 0 && (app.scr_hensu[864 + m] & SYS_KEY_BUTTON_MOVE_END) == 0)
                    {
                        if (z[m, 0, 0] >= 0 && app.scr_hensu[410 + m] >= z[m, 0, 0])
                        {
                            aw[ah++] = m;
                        }
                        else if (z[m, 1, 0] >= 0 && app.scr_hensu[410 + m] >= z[m, 1, 0])
                        {
                            bg[@as++] = m;
                        }
                    }

                    // p adds the cap from chr_para_get(app, m, 8) minus the current value for
                    // every occupied slot. A zero total means nobody is missing anything.
                    p += chr_para_get(app, m, 8) - sint_get2(app, app.scr_hensu, 394 + m, 1115 + m);
                }
            }

            if (p == 0 || ah > 0 || @as > 0)
                break;
        }

        if (p == 0)
            return 1;
        if (ah == 0 && @as == 0)
            return 2;

        float by, cb;
        // Bubble sort of aw by heal amount per point of cost, highest first. For example, a caster
        // healing 300 for 10 (ratio 30) moves ahead of one healing 100 for 5 (ratio 20).
        for (i = 0; i < ah - 1; i++)
        {
            for (j = ah - 1; j > i; j--)
            {
                by = (float)z[aw[j], 0, 1] / (float)z[aw[j], 0, 0];
                cb = (float)z[aw[j - 1], 0, 1] / (float)z[aw[j - 1], 0, 0];
                if (cb < by)
                {
                    m = aw[j];
                    aw[j] = aw[j - 1];
                    aw[j - 1] = m;
                }
            }
        }

        // bg is sorted the other way, lowest heal per cost first, because the swap condition is by
        // < cb instead of cb < by.
        for (i = 0; i < @as - 1; i++)
        {
            for (j = @as - 1; j > i; j--)
            {
                by = (float)z[bg[j], 1, 1] / (float)z[bg[j], 1, 0];
                cb = (float)z[bg[j - 1], 1, 1] / (float)z[bg[j - 1], 1, 0];
                if (by < cb)
                {
                    m = bg[j];
                    bg[j] = bg[j - 1];
                    bg[j - 1] = m;
                }
            }
        }

        i = 0;

        // Each round recomputes the missing total j and finds n, the first living member still
        // missing HP. Dead members count as 0, so they are never chosen or healed.
        do
        {
            j = 0;
            n = -1;

            for (k = 0; k < 6; k++)
            {
                m = app.scr_hensu[269 + k];
                if (m != -1)
                {
                    w = (sint_get2(app, app.scr_hensu, 394 + m, 1115 + m) > 0) ? chr_para_get(app, m, 8) - sint_get2(app, app.scr_hensu, 394 + m, 1115 + m) : 0;
                    j += w;
                    if (w != 0 && n < 0)
                        n = m;
                }
            }

            // No damage left on living members ends the loop with result 0, even if casters could
            // still pay.
            if (j == 0)
            {
                b = 0;
                break;
            }

            v = 0;

            m = -1;
            u = 0;

            // Row 0 casters are used while any remain; bg is used only after aw has been emptied.
            // The index i walks the list in turn.
            if (ah > 0)
            {
                m = aw[i];
                u = z[m, 0, 0];
                v = z[m, 0, 1];
            }
            else if (@as > 0)
            {
                m = bg[i];
                u = z[m, 1, 0];
                v = z[m, 1, 1];
            }

            if (v > 0)
            {
                w = 0;

                // A row 0 heal covers only the party slot of n, so the range is one slot wide. A
                // row 1 heal covers slots 0 up to player_num_get.
                if (ah > 0)
                {
                    j = get_party_idx(app, n);
                    w = j + 1;
                }
                else if (@as > 0)
                {
                    j = 0;
                    w = player_num_get(app);
                }

                for (k = j; k < w; k++)
                {
                    l = app.scr_hensu[269 + k];
                    if (sint_get2(app, app.scr_hensu, 394 + l, 1115 + l) > 0)
                    {
                        r = chr_para_get(app, l, 8);
                        // The cap is clamped to 99999 before healing. After each add, the value is
                        // cut back to that cap, so a heal never goes past it.
                        if (r > 99999)
                            r = 99999;
                        if (sint_get2(app, app.scr_hensu, 394 + l, 1115 + l) < r)
                        {
                            sint_add2(app, app.scr_hensu, 394 + l, 1115 + l, v);
                            if (sint_get2(app, app.scr_hensu, 394 + l, 1115 + l) > r)
                                sint_set2(app, app.scr_hensu, 394 + l, 1115 + l, r);
                        }
                    }
                }

                // This counter at 1101 goes up once for each cast, whatever the number of members
                // healed.
                Update_Counter(app, 1101, 1);

                app.scr_hensu[410 + m] -= (short)u;

                // A caster who can no longer afford another cast is removed by shifting the list
                // down. i is then decremented so that the increment below lands on the entry that
                // moved into its place.
                if (app.scr_hensu[410 + m] < u)
                {
                    if (ah > 0)
                    {
                        for (j = i; j < ah - 1; j++)
                            aw[j] = aw[j + 1];
                        ah--;
                        // Emptying aw sets i to -1. The branch below then resets i to 0, and the
                        // next round starts at the front of bg.
                        if (ah == 0)
                            i = -1;
                    }
                    else if (@as > 0)
                    {
                        for (j = i; j < @as - 1; j++)
                            bg[j] = bg[j + 1];
                        @as--;
                    }
                    if (i >= 0)
                        i--;
                }
            }

            // Wraps i back to 0 at the end of the active list, so casters take turns round robin.
            if (i >= 0)
            {
                i++;
                if (ah > 0)
                {
                    if (i >= ah)
                        i = 0;
                }
                else if (@as > 0)
                {
                    if (i >= @as)
                        i = 0;
                }
            }
            else
            {
                i = 0;
            }
        }
        while (ah > 0 || @as > 0);

        return b;
    }

    /// <summary>
    /// Marks every row of eat_keep_data as empty with -1 in both columns and resets the count, so
    /// set_eat_data starts appending from row 0.
    /// </summary>
    private void eat_data_init(gameSystem.GameLib app)
    {
        int i;
        for (i = 0; i < app.eat_keep_data.GetLength(0); i++)
        {
            app.eat_keep_data[i, 0] = -1;
            app.eat_keep_data[i, 1] = -1;
        }
        app.eat_keep_max = 0;
    }

    /// <summary>
    /// Appends a (mode, idx) pair at the next free row. Once all rows of eat_keep_data are used,
    /// further calls are dropped without notice.
    /// </summary>
    private void set_eat_data(gameSystem.GameLib app, int mode, int idx)
    {
        if (app.eat_keep_max < app.eat_keep_data.GetLength(0))
        {
            app.eat_keep_data[app.eat_keep_max, 0] = mode;
            app.eat_keep_data[app.eat_keep_max, 1] = idx;
            app.eat_keep_max++;
        }
    }

    /// <summary>
    /// Maps an item number to an icon pattern through half-open ranges [low, high). For example,
    /// item 140 falls in 130..190 and gives 195. Numbers below 0 or from 272 up return -1.
    /// </summary>
    private int get_item_icon(int item_no)
    {
        int i;
        int ret = -1;

        int[,] tbl = new int[,] {
		    { 171,   0,  50 },
		    { 194,  50, 130 },
		    { 195, 130, 190 },
		    { 196, 190, 232 },
		    { 177, 232, 272 },
        };

        for (i = 0; i < tbl.GetLength(0); i++)
        {
            if (item_no >= tbl[i, 1] && item_no < tbl[i, 2])
            {
                ret = tbl[i, 0];
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns 1 only when all four values at offsets 896, 904, 912 and 920 plus chr are at least
    /// 98. The first value below 98, for example 97, makes it return 0.
    /// </summary>
    private int all_zoku_max_chk(gameSystem.GameLib app, int chr)
    {
        int i;
        int ret = 1;

        int[] pp = new int[]{ 896, 904, 912, 920 };
        for (i = 0; i < 4; i++)
        {
            if (app.scr_hensu[pp[i] + chr] < 98)
            {
                ret = 0;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Draws the loading indicator for frame counter time with the given alpha on the base pattern.
    /// </summary>
    private void draw_now_loading(gameSystem.GameLib app, int time, int alpha)
    {
        // The style is picked once from the wall clock: Second / 10 gives 0 to 5, % 3 folds that
        // to 0 to 2, and + 1 gives type 1 to 3. For example, second 47 gives 4, then 1, then type
        // 2. The choice stays until now_loading_type is set back to 0.
        if (app.now_loading_type == 0)
            app.now_loading_type = (byte)(((System.DateTime.Now.Second / 10) % 3) + 1);

        draw_ptn_sub2(app, 100, (int)685, 608 + screen_ofy, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, (short)0);

        if (app.now_loading_type == 1)
        {
            // Type 1 switches between patterns 259 and 260 every three frames, because (time / 3)
            // % 2 flips every third tick.
            draw_ptn_sub2(app, (int)259 + ((time / 3) % 2), (int)580, 610 + screen_ofy - 70, 100, 100, 0, (int)100, 100, 0, 0, 0, 0, 0, (short)0);
        }
        else if (app.now_loading_type == 2)
        {
            // Types 2 and 3 draw a single pattern with a parameter that steps through eight
            // values, (time % 8) * KEY_DIR_SC_DN, repeating every 8 frames.
            draw_ptn_sub2(app, (int)259, (int)580, 610 + screen_ofy - 70, 100, 100, 0, (int)100, 100, 0, 0, 0, 0, ((time % 8) * KEY_DIR_SC_DN), (short)0);
        }
        else
        {
            draw_ptn_sub2(app, (int)260, (int)580, 610 + screen_ofy - 70, 100, 100, 0, (int)100, 100, 0, 0, 0, 0, ((time % 8) * KEY_DIR_SC_DN), (short)0);
        }
    }

    /// <summary>
    /// Fills list[0..8] with flags. A 1 means that entry's check found nothing: no items in any
    /// group (2), no usable skill (3), no save data (7), or no equipment and nothing to equip (0).
    /// The other entries stay 0.
    /// </summary>
    private void chk_fld_menu_enable(gameSystem.GameLib app, short[] list)
    {
        int i, j;

        for (i = 0; i < 9; i++)
        {
            list[i] = 0;
        }

        i = 0;

        // Stops at the first item group that has any items; i reaching 4 means all four groups
        // were empty.
        for (; i < 4; i++)
        {
            item_list_make(app, item_grp_tbl[i]);
            if (app.have_item_list_max != 0)
                break;
        }

        if (i >= 4)
            list[2] = 1;

        for (i = 0; i < app.player_max; i++)
        {
            use_skill_list_set(app, KEY_DIR_19, app.scr_hensu[269 + i], 0);

            if (app.have_item_list_max != 0)
            {
                for (j = 0; j < app.have_item_list_max; j++)
                {
                    // A result of 0 from skill_use_chk counts as usable. The break here, together
                    // with the j check below, leaves the player loop early with i below
                    // player_max.
                    if (skill_use_chk(app, app.scr_hensu[269 + i], app.have_item_list[j], app.scr_hensu[410 + app.scr_hensu[269 + i]], 0) == 0)
                    {
                        break;
                    }
                }

                if (j < app.have_item_list_max)
                    break;
            }
        }

        if (i >= app.player_max)
            list[3] = 1;

        save_item_make(app);

        for (i = 0; i < 3; i++)
        {
            // save_item_make fills sav_tmp_dat; a nonzero first element marks a slot as used.
            if (app.sav_tmp_dat[i][0] != 0)
                break;
        }

        if (i >= 3)
            list[7] = 1;

        for (i = 0; i < app.player_max; i++)
        {
            for (j = 0; j < 4; j++)
            {
                // Any member with something equipped in one of the four slots ends the search, and
                // list[0] stays 0.
                if (app.scr_hensu[soubi_idx_tbl[j] + app.scr_hensu[269 + i]] != -1)
                    break;
            }
            if (j < 4)
                break;

            for (j = 0; j < 3; j++)
            {
                // Any member with an equipable item in one of the three categories also keeps
                // list[0] at 0.
                soubi_list_set(app, app.scr_hensu[269 + i], j);
                if (app.have_item_list_max != 0)
                    break;
            }

            if (j < 3)
                break;
        }

        if (i >= app.player_max)
            list[0] = 1;
    }

    /// <summary>
    /// Between heavy steps, runs two garbage collections around WaitForPendingFinalizers, then
    /// Resources.UnloadUnusedAssets, then yields one frame, so the load is spread across frames.
    /// The work up to the first checkpoint runs only when coroutine_pha is 1 on entry.
    /// </summary>
    public IEnumerator coroutine_map_res_read(gameSystem.GameLib app)
    {
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        if (coroutine_pha == 1)
        {
            // fldNum and plaNum cache the field and place numbers last loaded, so images, the
            // enemy table and fonts are rebuilt only when scr_hensu[299] or [300] changed.
            if (app.fldNum != app.scr_hensu[299] || app.plaNum != app.scr_hensu[300])
            {
                if (app.scr_hensu[299] == 0)
                {
                    // The tile count rounds up: (width + 59) / 60 gives 16 for 960 pixels and 17
                    // for 1000. The two branches differ only in the mini map size.
                    app.map_put_size_x = (short)((screen_width + 59) / 60);
                    app.map_put_size_y = (short)((screen_height + 59) / 60);
                    app.map_cel_size = 60;
                    app.map_cel_line_x = (short)((screen_width + 59) / 60);
                    app.mini_map_put_size_x = (short)KEY_DIR_12;
                    app.mini_map_put_size_y = (short)KEY_DIR_12;
                }
                else
                {
                    app.map_put_size_x = (short)((screen_width + 59) / 60);
                    app.map_put_size_y = (short)((screen_height + 59) / 60);
                    app.map_cel_size = 60;
                    app.map_cel_line_x = (short)((screen_width + 59) / 60);
                    app.mini_map_put_size_x = (short)KEY_DIR_SHARP;
                    app.mini_map_put_size_y = (short)KEY_DIR_SHARP;
                }
                mov_yuka_chk_init(app);

                app.enco_chk_flg = 0;

                gctrl_map_png_set(app, app.scr_hensu[299], app.scr_hensu[300]);

                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                Resources.UnloadUnusedAssets();
                yield return 0;

                map_emy_tbl_get(app, app.scr_hensu[299], app.scr_hensu[300]);

                app.fldNum = (sbyte)app.scr_hensu[299];
                app.plaNum = (sbyte)app.scr_hensu[300];

                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                Resources.UnloadUnusedAssets();
                yield return 0;

                if (app.scr_hensu[299] == 0)
                {
                    char_font_set(app, KEY_DIR_20);
                }
                else
                {
                    char_font_set(app, USER_KEY_BUTTON_MAX);

                }

                app.map_op_del_flg = false;
            }
            else if (app.map_op_del_flg == true)
            {
                if (app.scr_hensu[299] == 0)
                {
                    char_font_set(app, KEY_DIR_20);
                }
                else
                {
                    char_font_set(app, USER_KEY_BUTTON_MAX);

                }

                app.map_op_del_flg = false;
            }

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Resources.UnloadUnusedAssets();
            yield return 0;

            image_ptn_set_name_png(app, "set", 0, null, -1, 2, KEY_ALL_WORK_IDX);

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Resources.UnloadUnusedAssets();
            yield return 0;

            image_ptn_set_name_png(app, "set1", KEY_DIR_0, null, -1, KEY_DIR_8, KEY_ALL_WORK_IDX);

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Resources.UnloadUnusedAssets();
            yield return 0;

            map_chr_img_set2(app, app.scr_hensu[299]);

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Resources.UnloadUnusedAssets();
            yield return 0;
        }

        // Phase 2 marks that the first stage is finished.
        coroutine_pha = 2;

        // The map number packs field and place as field * 4 + place; for example, field 2 and
        // place 3 give 11.
        app.mapNum = (app.scr_hensu[299] << 2) + app.scr_hensu[300];

        gctrl_gchr_init(app);
        gchr_init(app);

        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        // The common script file ("mstr_000" or "emstr_000") is read first. The field file (number
        // field + 1, so "mstr_002" for field 1) is appended right after it at offset scr_size, and
        // scr_init then gets the combined size.
        String str = String.Format("{0}_{1:D3}", (japan == true) ? "mstr" : "emstr", 0);
        int scr_size = file_read(str, app.scr_data, 0, app.scr_data.Length);

        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        str = String.Format("{0}_{1:D3}", (japan == true) ? "mstr" : "emstr", app.scr_hensu[299] + 1);
        scr_size += file_read(str, app.scr_data, (int)scr_size, app.scr_data.Length);

        scr_init(app, 0, (int)scr_size);

        app.scr_hensu[0] = 3;

        effect_work_init();

        app.air_ship_ofy = 0;
        app.air_ship_addy = 0;

        // scr_flg[62] is handled only on field 0. It sets the airship offset, stores the airship
        // type in scr_flg[KEY_DIR_25], and clears 62 and 58.
        if (app.scr_flg[62] != 0 && app.scr_hensu[299] == 0)
        {
            app.air_ship_ofy = 96;
            app.scr_flg[62] = 0;
            app.scr_flg[KEY_DIR_25] = (sbyte)airship_typ_get(app);
            app.scr_flg[58] = 0;

            if (app.scr_flg[KEY_DIR_ANA_ALL4] == 3)
            {
                efe_set(app, 11, (short)4, (int)480, (int)320, 0);
                app.scr_flg[KEY_DIR_ANA_ALL4] = 0;
            }
        }

        // This check must run before scr_flg[60] is cleared further down, because map_name_cancel
        // depends on its value here.
        if (app.continue_flg != 0)
        {
            if (app.scr_flg[KEY_DIR_25] == 2)
                app.air_ship_ofy = 96;

            if (app.scr_flg[60] != 0)
                app.map_name_cancel = 1;
        }

        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        // A fresh entry clears scr_hensu[100] up to [100 + KEY_DIR_8 - 1]. When
        // niku_reset_cancel_flg is set, the first two are kept.
        if (app.continue_flg == 0)
        {
            for (int i = 0; i < KEY_DIR_8; i++)
            {
                if (app.niku_reset_cancel_flg != 0 && i < 2)
                    continue;

                app.scr_hensu[100 + i] = 0;
            }

            app.encounter_init_flg = 1;
            app.scr_hensu[763] = 0;
            sp_chr_init(app);
        }
        else if (app.scr_hensu[310] == 0 && app.scr_hensu[1094] == 0 && app.scr_hensu[1106] >= 0 && app.scr_hensu[1106] + 1 < 5)
        {
            // When continuing, with 310 and 1094 at zero and 1106 in 0 to 3, scr_hensu[310] gets a
            // random value from 1 to 4.
            app.scr_hensu[310] = (short)((srnd(app) % 4) + 1);
        }

        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        app.scr_hensu[261] = 0;

        app.mnuFlg = 0;
        app.selMnu = 0;

        app.map_rewrite_flg = 1;

        app.joy_wait = 8;
        app.map_effect_mode = 0;

        app.null_parts_map_num = (app.scr_hensu[299]);

        int idx = app.scr_hensu[300];

        app.OldmapNum = app.mapNum;

        // Only the low four bits of the place number select the pattern, height, stop and warp
        // tables.
        idx &= 0xF;

        gctrl_map_ptn_tbl_get(app, app.scr_hensu[299], idx);
        map_ex_ptn_tbl_get(app, app.scr_hensu[299], idx);

        app.scr_min_x = app.scr_min_y = 0;
        // Scroll limits are the map size in pixels at 60 per cell.
        app.scr_max_x = app.map_size_x * 60;
        app.scr_max_y = app.map_size_y * 60;

        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        // A nonzero scr_hensu[290] splits the screen into two half-width views. Each view gets
        // (tiles + 1) / 2 columns, so 16 tiles give 8 and 17 give 9, and each has the same scroll
        // limits.
        if (app.scr_hensu[290] == 0)
        {
            gctrl_v2_scr_data_set(app, 0, app.scr_hensu[1435], 0, 0, (short)((screen_width + 59) / 60), (short)((screen_height + 59) / 60), screen_width, screen_height);
            gctrl_v2_scr_stop_set(app, 0, app.scr_min_x, app.scr_min_y, app.scr_max_x, app.scr_max_y);
        }
        else
        {
            v2_scr_cnt_set(app, 1);
            gctrl_v2_scr_data_set(app, 0, 0, 0, 0, (short)(((short)((screen_width + 59) / 60) + 1) / 2), (short)((screen_height + 59) / 60), screen_width / 2, screen_height);
            gctrl_v2_scr_stop_set(app, 0, app.scr_min_x, app.scr_min_y, app.scr_max_x, app.scr_max_y);
            gctrl_v2_scr_data_set(app, 1, 1, screen_width / 2, 0, (short)((((short)((screen_width + 59) / 60) + 1) / 2)), (short)((screen_height + 59) / 60), screen_width / 2, screen_height);
            gctrl_v2_scr_stop_set(app, 1, app.scr_min_x, app.scr_min_y, app.scr_max_x, app.scr_max_y);
        }

        gctrl_v2_scr_push(app, 0);

        gctrl_map_height_get(app, app.scr_hensu[299], idx);

        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        gctrl_map_stop_get(app, app.scr_hensu[299], idx);
        gctrl_map_worp_get(app, app.scr_hensu[299], idx);

        app.map_scroll_hosei_flg = 1;

        // scr_flg[60] is turned into scr_flg[59] (0 to 0, 1 to 1, any other value to 3) and then
        // cleared.
        if (app.scr_flg[60] == 0)
        {
            app.scr_flg[59] = 0;
        }
        else
        {
            if (app.scr_flg[60] == 1)
                app.scr_flg[59] = 1;
            else
                app.scr_flg[59] = 3;

            app.scr_flg[60] = 0;
        }

        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        app.scr_btl_field = -1;

        map_name_chk(app, app.scr_hensu[260]);

        if (app.scr_flg[KEY_DIR_ANA_ALL4] >= 2)
        {
            efe_set(app, 11, (short)4, (int)480, (int)320, 0);
            app.scr_flg[KEY_DIR_ANA_ALL4] = 0;
        }

        // A row whose first entry is not 9999 in map_escape_tbl for map 260 resets scr_hensu[268].
        if (map_escape_tbl[app.scr_hensu[260]][0] != 9999)
            app.scr_hensu[268] = 0;

        app.niku_reset_cancel_flg = 0;

        btl_wait_jyoken_reset(app);
        btl_eve_work_init(app);

        cock_half_wait_init(app);

        map_top_obj_init(app);

        // Returning coroutine_pha to 0 marks the whole load as done. The last cleanup is not
        // followed by a yield.
        coroutine_pha = 0;

        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        Resources.UnloadUnusedAssets();

        if (app.scr_hensu[1094] < 0)
            app.scr_hensu[1094] = 0;
    }

    /// <summary>
    /// Downloads one entry, data_download_tbl[data_download_idx]. The hash file ("_hs.bin") is
    /// fetched first and the data file only after the hash was written. Local names replace
    /// dl_fname with "data", and "{1, 2:d2}" pads numbers to two digits, so 5 becomes "05".
    /// </summary>
    public IEnumerator coroutine_data_download(gameSystem.GameLib app)
    {
        String url = "https://files.example/apk_files/APP_ID/";

        String path;
        if (storage_mode == 1)
        {
            path = sdcard_path;
        }
        else
        {
            path = mem_path;
        }

        String fname;
        String local_fname;

        // Split entries are fetched part by part. At sub index 0, the hash for the whole file is
        // fetched first. If that fetch fails (2) or its write fails (3), the coroutine stops; on
        // success, flag 1 is consumed back to 0.
        if (sub_download_file_tbl[(int)data_download_tbl[(int)data_download_idx]] > 1)
        {
            if (data_download_sub_idx[(int)data_download_tbl[(int)data_download_idx]] == 0)
            {
                fname = String.Format("{0}{1, 2:d2}_hs.bin", dl_fname, data_download_tbl[(int)data_download_idx]);
                local_fname = String.Format("{0}{1, 2:d2}_hs.bin", "data", data_download_tbl[(int)data_download_idx]);

                WWW www = new WWW((url + fname));
                yield return www;

                if (www.error == null)
                {
                    down_file_write(path + local_fname, www.bytes);
                }
                else
                {
                    data_download_end_flg = 2;
                }
                www.Dispose();
                www = null;

                if (data_download_end_flg == 1)
                    data_download_end_flg = 0;
                else
                    yield break;
            }

            // Part names start with "X" and the two-digit part code from data_download_sub_tbl for
            // the current sub index.
            fname = String.Format("X{0, 2:d2}{1}{2, 2:d2}_hs.bin", data_download_sub_tbl[(int)data_download_tbl[(int)data_download_idx], (int)data_download_sub_idx[(int)data_download_tbl[(int)data_download_idx]]], dl_fname, data_download_tbl[(int)data_download_idx]);
            local_fname = String.Format("X{0, 2:d2}{1}{2, 2:d2}_hs.bin", data_download_sub_tbl[(int)data_download_tbl[(int)data_download_idx], (int)data_download_sub_idx[(int)data_download_tbl[(int)data_download_idx]]], "data", data_download_tbl[(int)data_download_idx]);
        }
        else
        {
            fname = String.Format("{0}{1, 2:d2}_hs.bin", dl_fname, data_download_tbl[(int)data_download_idx]);
            local_fname = String.Format("{0}{1, 2:d2}_hs.bin", "data", data_download_tbl[(int)data_download_idx]);
        }

        WWW www2 = new WWW((url + fname));
        yield return www2;

        if (www2.error == null)
        {
            down_file_write(path + local_fname, www2.bytes);

            // The data file is fetched only when the hash write set the flag to 1; a failed write
            // leaves 3 and nothing more is fetched.
            if (data_download_end_flg == 1)
            {
                data_download_end_flg = 0;

                if (sub_download_file_tbl[(int)data_download_tbl[(int)data_download_idx]] > 1)
                {
                    fname = String.Format("X{0, 2:d2}{1}{2, 2:d2}.bin", data_download_sub_tbl[(int)data_download_tbl[(int)data_download_idx], (int)data_download_sub_idx[(int)data_download_tbl[(int)data_download_idx]]], dl_fname, data_download_tbl[(int)data_download_idx]);
                    local_fname = String.Format("X{0, 2:d2}{1}{2, 2:d2}.bin", data_download_sub_tbl[(int)data_download_tbl[(int)data_download_idx], (int)data_download_sub_idx[(int)data_download_tbl[(int)data_download_idx]]], "data", data_download_tbl[(int)data_download_idx]);
                }
                else
                {
                    fname = String.Format("{0}{1, 2:d2}.{2}", dl_fname, data_download_tbl[(int)data_download_idx], download_file_ext_tbl[(int)data_download_tbl[(int)data_download_idx]]);
                    local_fname = String.Format("{0}{1, 2:d2}.{2}", "data", data_download_tbl[(int)data_download_idx], download_file_ext_tbl[(int)data_download_tbl[(int)data_download_idx]]);
                }

                www2 = new WWW((url + fname));

                // While the request runs, progress is copied each frame as a percentage from 0 to
                // 100, and set to 100 on success before the write.
                while (!www2.isDone)
                {
                    if (www2.error == null)
                    {
                        data_download_progress_add = (short)(www2.progress * 100.0);
                    }
                    yield return 0;
                }

                if (www2.error == null)
                {
                    data_download_progress_add = (short)(www2.progress * 100.0);
                }

                yield return www2;

                if (www2.error == null)
                {
                    data_download_progress_add = 100;
                    yield return 0;

                    down_file_write(path + local_fname, www2.bytes);
                }
                else
                {
                    data_download_end_flg = 2;
                    data_download_progress_add = 0;
                }
            }
            else
            {
                data_download_end_flg = 3;
                data_download_progress_add = 0;
            }
        }
        else
        {
            data_download_end_flg = 2;
            data_download_progress_add = 0;
        }
        www2.Dispose();
        www2 = null;
    }

    /// <summary>
    /// Fetches the hash file for data_download_idx itself, without going through data_download_tbl.
    /// A response is accepted only if its length is exactly KEY_DIR_4 bytes; any other size sets
    /// flag 2, like a failed request.
    /// </summary>
    public IEnumerator coroutine_data_chk(gameSystem.GameLib app)
    {
        String url = "https://files.example/apk_files/APP_ID/";
        String fname = String.Format("{0}{1, 2:d2}_hs.bin", dl_fname, data_download_idx);
        String local_fname = String.Format("{0}{1, 2:d2}_hs.bin", "data", data_download_idx);
        WWW www = new WWW(url + fname);

        while (!www.isDone)
        {
            if (www.error == null)
            {
                data_download_progress_add = (short)(www.progress * 100.0);
            }
            yield return 0;
        }

        if (www.error == null)
        {
            data_download_progress_add = (short)(www.progress * 100.0);
        }

        yield return www;

        if (www.error == null)
        {
            data_download_progress_add = 100;
            yield return 0;

            String path;

            if (storage_mode == 1)
            {
                path = sdcard_path;
            }
            else
            {
                path = mem_path;
            }

            if (www.bytes.Length == KEY_DIR_4)
            {
                ver_file_write(path + local_fname, www.bytes);
            }
            else
            {
                data_download_end_flg = 2;
                data_download_progress_add = 0;
            }
        }
        else
        {
            data_download_end_flg = 2;
            data_download_progress_add = 0;
        }

        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Sets data_download_end_flg to 1 when the whole write succeeds and to 3 on any exception.
    /// Callers read that flag instead of a return value.
    /// </summary>
    private void down_file_write(String path, byte[] data)
    {
        try
        {
            File.WriteAllBytes(path, data);
            data_download_end_flg = 1;
        }
        catch (Exception e)
        {
            data_download_end_flg = 3;
        }
    }

    /// <summary>
    /// Compares the stored file with the downloaded bytes. A mismatch, or a stored file longer than
    /// KEY_DIR_4 bytes, sets i to 9999 and forces a rewrite. The i &gt;= KEY_DIR_4 test comes
    /// first, so data is never indexed past that length.
    /// </summary>
    private void ver_file_write(String path, byte[] data)
    {
        byte[] buff = null;

        try
        {
            buff = File.ReadAllBytes(path);

            int i;

            for (i = 0; i < buff.Length; i++)
            {
                if (i >= KEY_DIR_4 || buff[i] != data[i])
                {
                    i = 9999;
                    break;
                }
            }

            // The flag is set to 1 before the rewrite. If the rewrite throws, the catch block sees
            // buff set and changes the flag to 3.
            data_download_end_flg = 1;

            if (i == 9999)
            {
                File.WriteAllBytes(path, data);
            }
        }
        catch (Exception e)
        {
            // A null buff means the read failed, for example because no file exists yet, so a
            // fresh write is tried.
            if (buff == null)
            {
                try
                {
                    File.WriteAllBytes(path, data);
                    data_download_end_flg = 1;
                }
                catch (Exception e2)
                {
                    data_download_end_flg = 3;
                }
            }
            else
            {
                data_download_end_flg = 3;
            }
        }
    }

    /// <summary>
    /// Returns true only when both files exist and can be read, and the first 16 bytes of fname_hs
    /// equal the MD5 of fname. Any exception gives false.
    /// </summary>
    private bool chk_md5(String fname, String fname_hs)
    {
        bool ret = false;

        if (File.Exists(fname) && File.Exists(fname_hs))
        {
            try
            {
                int i;
                byte[] data = File.ReadAllBytes(fname);
                byte[] data_hs = File.ReadAllBytes(fname_hs);

                MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
                byte[] md5Hash = md5Provider.ComputeHash(data);

                ret = true;

                for (i = 0; i < md5Hash.Length; i++)
                {
                    if (data_hs[i] != md5Hash[i])
                    {
                        ret = false;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                ret = false;
            }
        }

        return ret;
    }

    /// <summary>
    /// Counts all downloads, with each split entry counted as its number of parts instead of 1. For
    /// example, three entries where one has four parts give 3 + 4 - 1 = 6.
    /// </summary>
    private int get_all_data_download_max()
    {
        int i;
        int dl = data_download_max;

        for (i = 0; i < data_download_max; i++)
        {
            if (sub_download_file_tbl[(int)data_download_tbl[(int)i]] > 1)
            {
                dl += data_download_sub_max[(int)data_download_tbl[(int)i]];
                dl--;
            }
        }

        return dl;
    }

    /// <summary>
    /// Gives the overall position: data_download_idx plus the sub index of every split entry in the
    /// table. For example, idx 1 with entry 0 split and at sub index 4 gives 5.
    /// </summary>
    private int get_all_data_download_idx(int mode)
    {
        int i;

        int dl = data_download_idx;

        for (i = 0; i < data_download_max; i++)
        {
            if (sub_download_file_tbl[(int)data_download_tbl[(int)i]] > 1)
            {
                dl += data_download_sub_idx[(int)data_download_tbl[(int)i]];
            }
        }
        // With a nonzero mode, one is subtracted when the current entry is split and its sub index
        // has reached sub_max.
        if (mode != 0 && sub_download_file_tbl[(int)data_download_tbl[(int)data_download_idx]] > 1 && data_download_sub_idx[(int)data_download_tbl[(int)data_download_idx]] >= data_download_sub_max[(int)data_download_tbl[(int)data_download_idx]])
            dl--;

        return dl;
    }

    /// <summary>
    /// Joins parts X00 to X(n-1) from folder str into data{idx}.{ext} in numeric order, using a 1
    /// MiB buffer. It returns 0 on success and -1 on any failure, and a failure deletes the partly
    /// written output.
    /// </summary>
    private int sub_download_file_make(String str, int idx)
    {
        int i;
        int ret = 0;
        int len;

        String fname;
        String part_fname;
        FileStream arc_file_w = null;
        FileStream arc_file_r = null;

        byte[] buff = new byte[1048576];

        fname = String.Format("{0}{1}{2, 2:d2}.{3}", str, "data", idx, download_file_ext_tbl[idx]);

        try
        {
            arc_file_w = new FileStream(fname, FileMode.Create, FileAccess.Write);

            for (i = 0; i < sub_download_file_tbl[idx]; i++)
            {
                part_fname = String.Format("{0}X{1, 2:d2}{2}{3, 2:d2}.bin", str, i, "data", idx);

                arc_file_r = File.OpenRead(part_fname);

                while ((len = arc_file_r.Read(buff, 0, buff.Length)) != 0)
                {
                    arc_file_w.Write(buff, 0, len);
                }

                arc_file_r.Close();
                arc_file_r.Dispose();
                arc_file_r = null;
            }

        }
        catch (Exception ex)
        {
            // Whichever part fails, the finally block closes both streams before the partial file
            // is deleted.
            ret = -1;
        }
        finally
        {
            if (arc_file_w != null)
            {
                arc_file_w.Close();
                arc_file_w.Dispose();
            }
            if (arc_file_r != null)
            {
                arc_file_r.Close();
                arc_file_r.Dispose();
            }

            if (ret != 0 && File.Exists(fname))
            {
                try
                {
                    File.Delete(fname);
                }
                catch (Exception ex)
                {
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Unpacks the eight shorts at kakin_hensu[2..9] into scr_flg[201..216], high byte first. For
    /// example, 0x0102 gives 1 and then 2.
    /// </summary>
    private void get_kakin_event_flg(gameSystem.GameLib app)
    {
        int i;
        for (i = 0; i < 8; i++)
        {
            sbyte v1, v2;

            v1 = (sbyte)(((app.kakin_hensu[2 + i] >> 8) & 0xff));
            v2 = (sbyte)((app.kakin_hensu[2 + i] & 0xff));

            if (i < 8)
            {
                app.scr_flg[201 + i * 2] = v1;
                app.scr_flg[201 + i * 2 + 1] = v2;
            }
            else
            {
                app.scr_flg[201 + i * 2] = v1;
            }
        }
    }

    /// <summary>
    /// Packs scr_flg[201..216] back into eight shorts, high byte first, then saves the kakin_hensu
    /// array. Masking each value with 0xff keeps negative bytes from spreading their sign: -1 and 5
    /// give 0xFF05, which is -251 as a short.
    /// </summary>
    private void set_kakin_event_flg(gameSystem.GameLib app)
    {
        int i;

        for (i = 0; i < 8; i++)
        {
            short v1;

            if (i < 8)
            {
                v1 = (short)(((app.scr_flg[201 + i * 2] & 0xff) << 8) | (app.scr_flg[201 + i * 2 + 1] & 0xff));
            }
            else
            {
                v1 = (short)(((app.scr_flg[201 + i * 2] & 0xff) << 8));
            }

            app.kakin_hensu[2 + i] = v1;
        }

        data_idx_save_short(app, app.kakin_hensu, 6, 0, (int)app.kakin_hensu.Length);
    }
}
