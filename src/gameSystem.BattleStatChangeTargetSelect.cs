/*
 * Applies timed stat raises and drops in battle, re-orders the action queue, hands out random
 * status effects, runs a two-line battle message box, and picks and highlights skill or item
 * targets. All of these work on the shared GameLib state passed as app. attack_hit_flg doubles as
 * a result channel: para_chg_dat_set and rand_ijyou_set clear it, let a write or btl_status_set
 * raise it, then branch on it. Message text is stored by btl_msg_log_set or btl_msg_log_set2,
 * counted down by btl_msg_log_ctrl and shown by btl_msg_log_draw. For targeting, fast_tag_set_sub
 * picks a default selUse, and tag_sel_draw then resets highlight colors, marks targets by phase
 * and draws a cursor over each marked target through tag_area_draw.
 */
using UnityEngine;

/// <summary>
/// ゲームシステムクラスです。
/// </summary>
public partial class gameSystem
{

    /// <summary>
    /// Sets one stat modifier to an absolute value. chg_num is written as is, not added. Modes 0 to
    /// 3 raise agility, strength, defence and mind, and modes 4 to 7 lower the same four in the
    /// same order. Each stat has its own counter slot (10, 8, 9, 11) and its own pair of
    /// btl_stat_flg_set ids. Callers learn the outcome from attack_hit_flg, which is true only when
    /// a modifier was written, and from resist_flg, which is set on the resisted path.
    /// </summary>
    private void para_chg_dat_set(GameLib app, int idx, int chg_num, int wait, int mode, int s_tim, int e_tim, int d_flg, int max, int miss_flg)
    {
        
        // Cleared first because the branch at the end of the block tells success from failure only
        // through this flag.
        app.attack_hit_flg = false;
        // A btl_chr_def entry of -1 skips every stat change and goes straight to the resisted
        // handling after this block.
        if (((short)app.btl_chr_def[((int)idx)] != -1))
        {
            switch (((int)mode))
            {
                case 0:
                {
                    // In raising modes max is a ceiling. Example: chg_num 30 with max 20 becomes
                    // 20.
                    if (((int)chg_num) > ((int)max))
                    {
                        chg_num = max;
                    }
                    // Applied only if the new value is at least the current one, so a weaker raise
                    // never replaces a stronger one. An equal value still counts as a hit and
                    // restarts the timer. Example: a clamped 20 against a current 10 is written,
                    // but against a current 25 it is rejected.
                    if (((int)chg_num) >= ((int)app.btl_chr_add_agl[((int)idx)]))
                    {
                        // When the stat is currently lowered, its counter is zeroed before the
                        // raise overwrites it. The new timer is set at the end of this case.
                        if (((int)app.btl_chr_add_agl[((int)idx)]) < ((int)0))
                        {
                            stat_counter_set(app, idx, ((int)10), ((int)0), ((int)0));
                        }
                        app.btl_chr_add_agl[((int)idx)] = ((short)chg_num);
                        app.attack_hit_flg = true;
                        // The two flag calls are set by the sign of the new value: positive gives
                        // (1, 0) and (KEY_DIR_4, 1), negative gives (1, 1) and (KEY_DIR_4, 0), and
                        // zero sets both ids to 1. Every other case follows the same pattern with
                        // its own pair of ids.
                        if (((int)app.btl_chr_add_agl[((int)idx)]) > ((int)0))
                        {
                            btl_stat_flg_set(app, idx, ((int)1), ((int)0));
                            btl_stat_flg_set(app, idx, ((int)KEY_DIR_4), ((int)1));
                        }
                        else
                        {
                            if (((int)app.btl_chr_add_agl[((int)idx)]) < ((int)0))
                            {
                                btl_stat_flg_set(app, idx, ((int)1), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)KEY_DIR_4), ((int)0));
                            }
                            else
                            {
                                btl_stat_flg_set(app, idx, ((int)1), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)KEY_DIR_4), ((int)1));
                            }
                        }
                        // Starts this stat's counter 10 with the caller's s_tim and e_tim.
                        stat_counter_set(app, idx, ((int)10), s_tim, e_tim);
                    }
                    break;
                }
                // Same rules as mode 0, applied to strength with counter 8 and flag ids 2 and
                // KEY_DIR_20.
                case 1:
                {
                    if (((int)chg_num) > ((int)max))
                    {
                        chg_num = max;
                    }
                    if (((int)chg_num) >= ((int)app.btl_chr_add_str[((int)idx)]))
                    {
                        if (((int)app.btl_chr_add_str[((int)idx)]) < ((int)0))
                        {
                            stat_counter_set(app, idx, ((int)8), ((int)0), ((int)0));
                        }
                        app.btl_chr_add_str[((int)idx)] = ((short)chg_num);
                        app.attack_hit_flg = true;
                        if (((int)app.btl_chr_add_str[((int)idx)]) > ((int)0))
                        {
                            btl_stat_flg_set(app, idx, ((int)2), ((int)0));
                            btl_stat_flg_set(app, idx, ((int)KEY_DIR_20), ((int)1));
                        }
                        else
                        {
                            if (((int)app.btl_chr_add_str[((int)idx)]) < ((int)0))
                            {
                                btl_stat_flg_set(app, idx, ((int)2), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)KEY_DIR_20), ((int)0));
                            }
                            else
                            {
                                btl_stat_flg_set(app, idx, ((int)2), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)KEY_DIR_20), ((int)1));
                            }
                        }
                        stat_counter_set(app, idx, ((int)8), s_tim, e_tim);
                    }
                    break;
                }
                // Same rules as mode 0, applied to defence with counter 9 and flag ids 4 and
                // USER_KEY_BUTTON_MAX.
                case 2:
                {
                    if (((int)chg_num) > ((int)max))
                    {
                        chg_num = max;
                    }
                    if (((int)chg_num) >= ((int)app.btl_chr_add_def[((int)idx)]))
                    {
                        if (((int)app.btl_chr_add_def[((int)idx)]) < ((int)0))
                        {
                            stat_counter_set(app, idx, ((int)9), ((int)0), ((int)0));
                        }
                        app.btl_chr_add_def[((int)idx)] = ((short)chg_num);
                        app.attack_hit_flg = true;
                        if (((int)app.btl_chr_add_def[((int)idx)]) > ((int)0))
                        {
                            btl_stat_flg_set(app, idx, ((int)4), ((int)0));
                            btl_stat_flg_set(app, idx, ((int)USER_KEY_BUTTON_MAX), ((int)1));
                        }
                        else
                        {
                            if (((int)app.btl_chr_add_def[((int)idx)]) < ((int)0))
                            {
                                btl_stat_flg_set(app, idx, ((int)4), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)USER_KEY_BUTTON_MAX), ((int)0));
                            }
                            else
                            {
                                btl_stat_flg_set(app, idx, ((int)4), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)USER_KEY_BUTTON_MAX), ((int)1));
                            }
                        }
                        stat_counter_set(app, idx, ((int)9), s_tim, e_tim);
                    }
                    break;
                }
                // Same rules as mode 0, applied to mind with counter 11 and flag ids 8 and 128.
                case 3:
                {
                    if (((int)chg_num) > ((int)max))
                    {
                        chg_num = max;
                    }
                    if (((int)chg_num) >= ((int)app.btl_chr_add_mnd[((int)idx)]))
                    {
                        if (((int)app.btl_chr_add_mnd[((int)idx)]) < ((int)0))
                        {
                            stat_counter_set(app, idx, ((int)11), ((int)0), ((int)0));
                        }
                        app.btl_chr_add_mnd[((int)idx)] = ((short)chg_num);
                        app.attack_hit_flg = true;
                        if (((int)app.btl_chr_add_mnd[((int)idx)]) > ((int)0))
                        {
                            btl_stat_flg_set(app, idx, ((int)8), ((int)0));
                            btl_stat_flg_set(app, idx, ((int)128), ((int)1));
                        }
                        else
                        {
                            if (((int)app.btl_chr_add_mnd[((int)idx)]) < ((int)0))
                            {
                                btl_stat_flg_set(app, idx, ((int)8), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)128), ((int)0));
                            }
                            else
                            {
                                btl_stat_flg_set(app, idx, ((int)8), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)128), ((int)1));
                            }
                        }
                        stat_counter_set(app, idx, ((int)11), s_tim, e_tim);
                    }
                    // Runs whether or not the raise was applied, so the magic defence modifier
                    // always equals the mind modifier after a mode 3 call.
                    app.btl_chr_add_mdef[((int)idx)] = app.btl_chr_add_mnd[((int)idx)];
                    break;
                }
                // In lowering modes max is a floor. Example: chg_num -30 with max -20 becomes -20.
                // It is then written only if it is at or below the current value, so -20 replaces
                // -10 but is rejected against -25.
                case 4:
                {
                    if (((int)chg_num) < ((int)max))
                    {
                        chg_num = max;
                    }
                    if (((int)chg_num) <= ((int)app.btl_chr_add_agl[((int)idx)]))
                    {
                        // A stat that is currently raised has its counter zeroed before the drop
                        // overwrites it.
                        if (((int)app.btl_chr_add_agl[((int)idx)]) > ((int)0))
                        {
                            stat_counter_set(app, idx, ((int)10), ((int)0), ((int)0));
                        }
                        app.btl_chr_add_agl[((int)idx)] = ((short)chg_num);
                        app.attack_hit_flg = true;
                        if (((int)app.btl_chr_add_agl[((int)idx)]) > ((int)0))
                        {
                            btl_stat_flg_set(app, idx, ((int)1), ((int)0));
                            btl_stat_flg_set(app, idx, ((int)KEY_DIR_4), ((int)1));
                        }
                        else
                        {
                            if (((int)app.btl_chr_add_agl[((int)idx)]) < ((int)0))
                            {
                                btl_stat_flg_set(app, idx, ((int)1), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)KEY_DIR_4), ((int)0));
                            }
                            else
                            {
                                btl_stat_flg_set(app, idx, ((int)1), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)KEY_DIR_4), ((int)1));
                            }
                        }
                        stat_counter_set(app, idx, ((int)10), s_tim, e_tim);
                        // For enemy-side targets outside an escape, this stat's check start and
                        // check max counts are cut to a third plus one. Example: 9 becomes 4, 2
                        // becomes 1 and 0 becomes 1. Only the lowering modes do this.
                        if ((app.btl_esc_flg == false))
                        {
                            if (((int)idx) >= ((int)app.btl_ply_max))
                            {
                                app.btl_stat_chk_start_cnt[((int)idx)][((int)10)] = ((sbyte)((((int)app.btl_stat_chk_start_cnt[((int)idx)][((int)10)]) / 3) + 1));
                                app.btl_stat_chk_max_cnt[((int)idx)][((int)10)] = ((sbyte)((((int)app.btl_stat_chk_max_cnt[((int)idx)][((int)10)]) / 3) + 1));
                            }
                        }
                    }
                    break;
                }
                // Same as mode 4 for strength, with counter 8 and its check counts.
                case 5:
                {
                    if (((int)chg_num) < ((int)max))
                    {
                        chg_num = max;
                    }
                    if (((int)chg_num) <= ((int)app.btl_chr_add_str[((int)idx)]))
                    {
                        if (((int)app.btl_chr_add_str[((int)idx)]) > ((int)0))
                        {
                            stat_counter_set(app, idx, ((int)8), ((int)0), ((int)0));
                        }
                        app.btl_chr_add_str[((int)idx)] = ((short)chg_num);
                        app.attack_hit_flg = true;
                        if (((int)app.btl_chr_add_str[((int)idx)]) > ((int)0))
                        {
                            btl_stat_flg_set(app, idx, ((int)2), ((int)0));
                            btl_stat_flg_set(app, idx, ((int)KEY_DIR_20), ((int)1));
                        }
                        else
                        {
                            if (((int)app.btl_chr_add_str[((int)idx)]) < ((int)0))
                            {
                                btl_stat_flg_set(app, idx, ((int)2), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)KEY_DIR_20), ((int)0));
                            }
                            else
                            {
                                btl_stat_flg_set(app, idx, ((int)2), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)KEY_DIR_20), ((int)1));
                            }
                        }
                        stat_counter_set(app, idx, ((int)8), s_tim, e_tim);
                        if ((app.btl_esc_flg == false))
                        {
                            if (((int)idx) >= ((int)app.btl_ply_max))
                            {
                                app.btl_stat_chk_start_cnt[((int)idx)][((int)8)] = ((sbyte)((((int)app.btl_stat_chk_start_cnt[((int)idx)][((int)8)]) / 3) + 1));
                                app.btl_stat_chk_max_cnt[((int)idx)][((int)8)] = ((sbyte)((((int)app.btl_stat_chk_max_cnt[((int)idx)][((int)8)]) / 3) + 1));
                            }
                        }
                    }
                    break;
                }
                // Same as mode 4 for defence, with counter 9 and its check counts.
                case 6:
                {
                    if (((int)chg_num) < ((int)max))
                    {
                        chg_num = max;
                    }
                    if (((int)chg_num) <= ((int)app.btl_chr_add_def[((int)idx)]))
                    {
                        if (((int)app.btl_chr_add_def[((int)idx)]) > ((int)0))
                        {
                            stat_counter_set(app, idx, ((int)9), ((int)0), ((int)0));
                        }
                        app.btl_chr_add_def[((int)idx)] = ((short)chg_num);
                        app.attack_hit_flg = true;
                        if (((int)app.btl_chr_add_def[((int)idx)]) > ((int)0))
                        {
                            btl_stat_flg_set(app, idx, ((int)4), ((int)0));
                            btl_stat_flg_set(app, idx, ((int)USER_KEY_BUTTON_MAX), ((int)1));
                        }
                        else
                        {
                            if (((int)app.btl_chr_add_def[((int)idx)]) < ((int)0))
                            {
                                btl_stat_flg_set(app, idx, ((int)4), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)USER_KEY_BUTTON_MAX), ((int)0));
                            }
                            else
                            {
                                btl_stat_flg_set(app, idx, ((int)4), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)USER_KEY_BUTTON_MAX), ((int)1));
                            }
                        }
                        stat_counter_set(app, idx, ((int)9), s_tim, e_tim);
                        if ((app.btl_esc_flg == false))
                        {
                            if (((int)idx) >= ((int)app.btl_ply_max))
                            {
                                app.btl_stat_chk_start_cnt[((int)idx)][((int)9)] = ((sbyte)((((int)app.btl_stat_chk_start_cnt[((int)idx)][((int)9)]) / 3) + 1));
                                app.btl_stat_chk_max_cnt[((int)idx)][((int)9)] = ((sbyte)((((int)app.btl_stat_chk_max_cnt[((int)idx)][((int)9)]) / 3) + 1));
                            }
                        }
                    }
                    break;
                }
                // Same as mode 4 for mind, with counter 11 and its check counts. Magic defence is
                // then copied from mind as in mode 3.
                case 7:
                {
                    if (((int)chg_num) < ((int)max))
                    {
                        chg_num = max;
                    }
                    if (((int)chg_num) <= ((int)app.btl_chr_add_mnd[((int)idx)]))
                    {
                        if (((int)app.btl_chr_add_mnd[((int)idx)]) > ((int)0))
                        {
                            stat_counter_set(app, idx, ((int)11), ((int)0), ((int)0));
                        }
                        app.btl_chr_add_mnd[((int)idx)] = ((short)chg_num);
                        app.attack_hit_flg = true;
                        if (((int)app.btl_chr_add_mnd[((int)idx)]) > ((int)0))
                        {
                            btl_stat_flg_set(app, idx, ((int)8), ((int)0));
                            btl_stat_flg_set(app, idx, ((int)128), ((int)1));
                        }
                        else
                        {
                            if (((int)app.btl_chr_add_mnd[((int)idx)]) < ((int)0))
                            {
                                btl_stat_flg_set(app, idx, ((int)8), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)128), ((int)0));
                            }
                            else
                            {
                                btl_stat_flg_set(app, idx, ((int)8), ((int)1));
                                btl_stat_flg_set(app, idx, ((int)128), ((int)1));
                            }
                        }
                        stat_counter_set(app, idx, ((int)11), s_tim, e_tim);
                        if ((app.btl_esc_flg == false))
                        {
                            if (((int)idx) >= ((int)app.btl_ply_max))
                            {
                                app.btl_stat_chk_start_cnt[((int)idx)][((int)11)] = ((sbyte)((((int)app.btl_stat_chk_start_cnt[((int)idx)][((int)11)]) / 3) + 1));
                                app.btl_stat_chk_max_cnt[((int)idx)][((int)11)] = ((sbyte)((((int)app.btl_stat_chk_max_cnt[((int)idx)][((int)11)]) / 3) + 1));
                            }
                        }
                    }
                    app.btl_chr_add_mdef[((int)idx)] = app.btl_chr_add_mnd[((int)idx)];
                    break;
                }
            }
            // Nothing was written: the change was out of range or already outdone.
            if ((app.attack_hit_flg == false))
            {
                // With miss_flg zero the failure is silent. With miss_flg set, only lowering modes
                // show effect 189 and set resist_flg, so a failed raise never reports a resist.
                if (((int)miss_flg) != 0)
                {
                    if (((int)mode) < ((int)4))
                    {
                        return;
                    }
                    efe_pos_set(app, idx, ((int)0));
                    // When big_emy_flg is set and the target is an enemy, the third effect
                    // coordinate is passed as 0 instead of efe_pos[2]. Every other case uses all
                    // three values filled by efe_pos_set.
                    if ((app.big_emy_flg != false))
                    {
                        if (((int)idx) >= ((int)app.btl_ply_max))
                        {
                            effect_request(189, app.efe_pos[((int)0)], app.efe_pos[((int)1)], ((int)0), ((int)(((int)idx) + ((int)1))), ((int)wait), 1f, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
                        }
                        else
                        {
                            effect_request(189, app.efe_pos[((int)0)], app.efe_pos[((int)1)], app.efe_pos[((int)2)], ((int)(((int)idx) + ((int)1))), ((int)wait), 1f, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
                        }
                    }
                    else
                    {
                        effect_request(189, app.efe_pos[((int)0)], app.efe_pos[((int)1)], app.efe_pos[((int)2)], ((int)(((int)idx) + ((int)1))), ((int)wait), 1f, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
                    }
                    // Only the two resisted paths in this method set resist_flg, and the method
                    // never clears it.
                    app.resist_flg = true;
                }
                return;
            }
            // On success the change is shown through dam_draw_req with the caller's d_flg and
            // wait.
            dam_draw_req(app, idx, ((int)0), ((int)d_flg), ((int)10), ((int)wait));
            if (((int)idx) >= ((int)app.btl_ply_max))
            {
                // stat_icon_draw_time is indexed from the first enemy, hence idx minus
                // btl_ply_max.
                app.stat_icon_draw_time[((int)(((int)idx) - ((int)app.btl_ply_max)))] = KEY_DIR_ANA_ALL;
            }
            return;
        }
        // Same resisted handling as above, reached when btl_chr_def marks the target with -1.
        if (((int)miss_flg) != 0)
        {
            if (((int)mode) < ((int)4))
            {
                return;
            }
            efe_pos_set(app, idx, ((int)0));
            if ((app.big_emy_flg != false))
            {
                if (((int)idx) >= ((int)app.btl_ply_max))
                {
                    effect_request(189, app.efe_pos[((int)0)], app.efe_pos[((int)1)], ((int)0), ((int)(((int)idx) + ((int)1))), ((int)wait), 1f, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
                }
                else
                {
                    effect_request(189, app.efe_pos[((int)0)], app.efe_pos[((int)1)], app.efe_pos[((int)2)], ((int)(((int)idx) + ((int)1))), ((int)wait), 1f, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
                }
            }
            else
            {
                effect_request(189, app.efe_pos[((int)0)], app.efe_pos[((int)1)], app.efe_pos[((int)2)], ((int)(((int)idx) + ((int)1))), ((int)wait), 1f, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
            }
            app.resist_flg = true;
        }
    }
    /// <summary>
    /// Returns 1 if idx appears among the first tag_set_idx_max entries of btl_tag_set_tbl,
    /// otherwise 0. The scan stops at the first match.
    /// </summary>
    private int target_set_chk(GameLib app, int idx)
    {
        int i;
        int flag = 0;
        for (i = 0; (i < app.tag_set_idx_max); i++)
        {
            if (((int)app.btl_tag_set_tbl[((int)i)]) == ((int)idx))
            {
                flag = 1;
                break;
            }
        }
        return flag;
    }
    /// <summary>
    /// Returns x unchanged. app and idx are not read, so the cursor x in tag_area_draw is the raw
    /// btl_chr_down_x value.
    /// </summary>
    private int pos_x_get(GameLib app, int idx, int x)
    {
        return x;
    }
    /// <summary>
    /// Returns y unchanged. app and idx are not read.
    /// </summary>
    private int pos_y_get(GameLib app, int idx, int y)
    {
        return y;
    }
    /// <summary>
    /// Moves character idx within btl_act_que_tbl after its btl_act_que_time_cnt has changed. The
    /// queue is kept so that each entry ahead of idx has a count at least as high as its own. idx
    /// is placed either where that holds or at its old slot x, whichever comes first from the tail,
    /// so it never moves ahead of x.
    /// </summary>
    private void btl_que_chr_sort(GameLib app, int idx)
    {
        // Only a negative HP returns early. A character at exactly 0 HP is still re-sorted.
        if (((int)app.btl_chr_hp[((int)idx)]) < ((int)0))
        {
            return;
        }
        int i;
        // The old slot is read before btl_que_chr_del changes the table.
        int x = que_tbl_pos_get(app, idx);
        btl_que_chr_del(app, idx);
        // Starts at the last live slot, btl_chr_max minus btl_chr_death minus 1, and walks toward
        // the front, shifting each passed entry back by one. Example with 4 live slots, the
        // entries ahead at counts 9, 7 and 3, and idx at 5: slot 3 takes the entry with 3, then 5
        // <= 7 holds at slot 2, so idx lands there.
        for (i = ((int)((int)app.btl_chr_max - (int)app.btl_chr_death) - (int)1); (i > 0); i--)
        {
            // The i == x test stops the walk at idx's previous slot even when the count test has
            // not passed.
            if ((((int)app.btl_act_que_time_cnt[((int)idx)]) <= ((int)app.btl_act_que_time_cnt[((int)app.btl_act_que_tbl[((int)((int)i - (int)1))])])) || (((int)i) == ((int)x)))
            {
                app.btl_act_que_tbl[((int)i)] = ((short)idx);
                break;
            }
            app.btl_act_que_tbl[((int)i)] = app.btl_act_que_tbl[((int)((int)i - (int)1))];
        }
    }
    /// <summary>
    /// Gives each living character in a range one of three status effects at random. Within one
    /// call, each of the three choices goes to at most one character until all three are used;
    /// later characters always get choice 0. idx &gt;= 0 picks that character only, -2 picks the
    /// enemy range btl_ply_max to btl_chr_max, and any other negative value keeps the default party
    /// range 0 to btl_ply_max.
    /// </summary>
    private void rand_ijyou_set(GameLib app, int idx)
    {
        int i;
        int num;
        int j;
        int k;
        int l;
        // Marks which of the three choices are still free. It is shared across the whole loop, not
        // reset per character.
        int[] tbl = new int[]{1, 1, 1};
        i = 0;
        k = app.btl_ply_max;
        if (((int)idx) >= 0)
        {
            i = idx;
            k = ((int)idx) + 1;
        }
        else
        {
            if (((int)idx) == ((int)(-2)))
            {
                i = app.btl_ply_max;
                k = app.btl_chr_max;
            }
        }
        l = tbl.Length;
        for (; ((int)i) < k; i++)
        {
            // Characters with HP of 0 or below are skipped and use no choice.
            if (((int)app.btl_chr_hp[((int)i)]) > ((int)0))
            {
                j = 0;
                for (; ((int)j) < l; j++)
                {
                    if (((int)tbl[((int)j)]) != 0)
                    {
                        break;
                    }
                }
                // Every choice is used, so the fallback is choice 0.
                if (((int)j) == ((int)l))
                {
                    num = 0;
                }
                else
                {
                    // Redraws until it hits a free slot. The check just above guarantees that at
                    // least one slot is still nonzero, so the loop ends.
                    for (; ; )
                    {
                        num = ((int)srnd(app)) % ((int)l);
                        if (((int)tbl[((int)num)]) != 0)
                        {
                            tbl[((int)num)] = 0;
                            break;
                        }
                    }
                }
                // Cleared so that the call to btl_status_set decides whether the counter and flag
                // bits below are set.
                app.attack_hit_flg = false;
                if (((int)num) == ((int)0))
                {
                    btl_status_set(app, i, ((int)9), ((int)100));
                    if ((app.attack_hit_flg == true))
                    {
                        stat_counter_set(app, i, ((int)1), ((int)5), ((int)5));
                    }
                }
                else
                {
                    if (((int)num) == ((int)1))
                    {
                        btl_status_set(app, i, ((int)KEY_DIR_1), ((int)100));
                        if ((app.attack_hit_flg == true))
                        {
                            stat_counter_set(app, i, ((int)5), ((int)5), ((int)5));
                            // Choices 1 and 2 also set their own bit in btl_chr_flg, but only when
                            // the status took hold.
                            app.btl_chr_flg[((int)i)] = ((int)(((int)app.btl_chr_flg[((int)i)]) | ((int)65536)));
                        }
                    }
                    else
                    {
                        if (((int)num) == ((int)2))
                        {
                            btl_status_set(app, i, ((int)11), ((int)100));
                            if ((app.attack_hit_flg == true))
                            {
                                stat_counter_set(app, i, ((int)4), ((int)5), ((int)5));
                                app.btl_chr_flg[((int)i)] = ((int)(((int)app.btl_chr_flg[((int)i)]) | ((int)262144)));
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Fills the first message line with msg followed by msg2. A positive time gets 5 more ctrl
    /// calls: time 30 stays visible for 35 calls of btl_msg_log_ctrl. Time 0 leaves the line
    /// hidden, because the draw and ctrl code test for nonzero.
    /// </summary>
    private void btl_msg_log_set(GameLib app, string msg, string msg2, int time)
    {
        app.btl_msg_log_tbl = string.Concat(msg, msg2);
        app.btl_msg_log_time = ((short)time);
        if (((int)time) > ((int)0))
        {
            app.btl_msg_log_time = ((short)(((int)app.btl_msg_log_time) + ((int)5)));
        }
        // Storing a line here always drops the skill flag. Callers that want the skill-message
        // colour must set btl_skl_msg_flg after this call.
        app.btl_skl_msg_flg = false;
        // moji_time is time plus 5 even when time is 0 or negative.
        app.moji_time = ((int)(((int)time) + ((int)5)));
    }
    /// <summary>
    /// Fills the second message line with the same timing rule as the first. In auto battle the
    /// second line is not used: both lines are cleared and the text goes to the first line.
    /// </summary>
    private void btl_msg_log_set2(GameLib app, string msg, int time)
    {
        if ((app.btl_auto_flg != false))
        {
            btl_msg_log_clear(app);
            btl_msg_log_set(app, ((string)msg), "", ((int)time));
            return;
        }
        app.btl_msg_log_tbl2 = ((string)msg);
        app.btl_msg_log_time2 = ((short)time);
        if (((int)time) > ((int)0))
        {
            app.btl_msg_log_time2 = ((short)(((int)app.btl_msg_log_time2) + ((int)5)));
        }
        app.moji_time = time = ((int)((int)time + (int)5));
    }
    /// <summary>
    /// Counts down both message timers by one per call and empties a line's text when its timer
    /// reaches 0.
    /// </summary>
    private void btl_msg_log_ctrl(GameLib app)
    {
        // Only positive timers count down. A negative time is left as it is, so that line stays
        // drawn until it is cleared or replaced.
        if (((int)app.btl_msg_log_time) > ((int)0))
        {
            app.btl_msg_log_time = ((short)(((int)app.btl_msg_log_time) - ((int)1)));
            if (((int)app.btl_msg_log_time) == ((int)0))
            {
                app.btl_msg_log_tbl = "";
                app.btl_skl_msg_flg = false;
            }
        }
        if (((int)app.btl_msg_log_time2) > ((int)0))
        {
            app.btl_msg_log_time2 = ((short)(((int)app.btl_msg_log_time2) - ((int)1)));
            if (((int)app.btl_msg_log_time2) == ((int)0))
            {
                app.btl_msg_log_tbl2 = "";
            }
        }
    }
    /// <summary>
    /// Draws the message window and up to two centred lines, with the window 450 plus screen_ofx
    /// wide and 80 above the bottom edge of 640 plus screen_ofy.
    /// </summary>
    private void btl_msg_log_draw(GameLib app)
    {
        int i;
        int num = 0;
        // The default x is 10 minus screen_ofx. Without dram_draw_flg the window is centred on
        // 480: with screen_ofx 0, x is 480 - 225 = 255. With dram_draw_flg and that sys_save entry
        // at 1, screen_ofx cancels out and x is 960 - 450 = 510.
        int x = ((int)((int)10 - (int)screen_ofx));
        if ((app.dram_draw_flg == false))
        {
            x = ((int)((int)480 - (int)((int)((int)450 + (int)screen_ofx) / (int)2)));
        }
        else
        {
            if (((int)app.sys_save[((int)KEY_DIR_ANA_ALL4)]) == ((int)1))
            {
                x = ((int)((int)((int)((int)960 + (int)screen_ofx) - (int)450) - (int)screen_ofx));
            }
        }
        // The window height grows by KEY_DIR_26 for each active line, so one line gives a
        // single-row window.
        if ((((int)app.btl_msg_log_time) != 0) || (((int)app.btl_msg_log_time2) != 0))
        {
            if (((int)app.btl_msg_log_time2) != 0)
            {
                num = ((int)((int)num + (int)KEY_DIR_26));
            }
            if (((int)app.btl_msg_log_time) != 0)
            {
                num = ((int)((int)num + (int)KEY_DIR_26));
            }
            // req_col2 is saved and restored around setColor and window_draw, so the window colour
            // does not carry over into later drawing.
            var col = req_col2;
            setColor(0);
            window_draw(app, ((int)x), ((int)((int)((int)640 + (int)screen_ofy) - (int)80)), ((int)((int)450 + (int)screen_ofx)), ((int)num), ((int)USER_KEY_BUTTON_MAX), ((int)11), ((int)100));
            req_col2 = col;
        }
        if (((int)app.btl_msg_log_time) != 0)
        {
            // The first line uses a different colour value when btl_skl_msg_flg is set.
            __setColor(app, ((int)16777215));
            if ((app.btl_skl_msg_flg != false))
            {
                __setColor(app, ((int)16776960));
            }
            i = 0;
            // The text centre is x + 225 + screen_ofx / 2, which is the middle of the window at
            // any screen offset.
            if ((gameSystem.japan != false))
            {
                drawStringCenter(app.btl_msg_log_tbl, ((int)((int)((int)x + (int)225) + (int)((int)screen_ofx / (int)2))), ((int)((int)((int)((int)((int)((int)640 + (int)screen_ofy) - (int)80) + (int)7) + (int)i))));
            }
            else
            {
                // setFont(0, -1) returns the current size. The line is drawn 2 sizes smaller and 2
                // pixels lower, and then the size is restored.
                int num3 = setFont(0, -1);
                setFont(0, ((int)((int)num3 - (int)2)));
                drawStringCenter(app.btl_msg_log_tbl, ((int)((int)((int)x + (int)225) + (int)((int)screen_ofx / (int)2))), ((int)((int)((int)((int)((int)((int)((int)640 + (int)screen_ofy) - (int)80) + (int)7) + (int)2) + (int)i))));
                setFont(0, ((int)num3));
            }
        }
        if (((int)app.btl_msg_log_time2) != 0)
        {
            // The second line drops one row of KEY_DIR_26 only when the first line is shown, so it
            // moves up when drawn alone.
            i = 0;
            if (((int)app.btl_msg_log_time) != 0)
            {
                i = ((int)KEY_DIR_26);
            }
            __setColor(app, ((int)16777215));
            if ((gameSystem.japan != false))
            {
                drawStringCenter(app.btl_msg_log_tbl2, ((int)((int)((int)x + (int)225) + (int)((int)screen_ofx / (int)2))), ((int)((int)((int)((int)((int)((int)640 + (int)screen_ofy) - (int)80) + (int)7) + (int)i))));
            }
            else
            {
                int num3 = setFont(0, -1);
                setFont(0, ((int)((int)num3 - (int)2)));
                drawStringCenter(app.btl_msg_log_tbl2, ((int)((int)((int)x + (int)225) + (int)((int)screen_ofx / (int)2))), ((int)((int)((int)((int)((int)((int)((int)640 + (int)screen_ofy) - (int)80) + (int)7) + (int)2) + (int)i))));
                setFont(0, ((int)num3));
            }
        }
    }
    /// <summary>
    /// Empties both message lines and their timers and drops the three message flags, so nothing is
    /// drawn until a new line is set.
    /// </summary>
    private void btl_msg_log_clear(GameLib app)
    {
        app.btl_msg_log_tbl = "";
        app.btl_msg_log_time = 0;
        app.btl_msg_log_tbl2 = "";
        app.btl_msg_log_time2 = 0;
        app.btl_skl_msg_flg = false;
        app.btl_code_msg_draw_flg = false;
        app.auto_moji_non_kasoku_flg = false;
    }
    /// <summary>
    /// Picks a default target with no manual choice, using column 3 of the current skill's
    /// skill_data_tbl row as the target type.
    /// </summary>
    private void fast_tag_set(GameLib app, int mode)
    {
        fast_tag_set_sub(app, ((int)mode), 0, ((int)skill_data_tbl[((int)app.skillIdxSta)][((int)3)]));
    }
    /// <summary>
    /// Chooses a default selUse and marks targets. Mode 0 works on the party side, any other mode
    /// on the enemy side. sel_mode 0 searches for a first valid character. Any other sel_mode keeps
    /// the selUse already set and only marks targets and sets area_check.
    /// </summary>
    private void fast_tag_set_sub(GameLib app, int mode, int sel_mode, int target)
    {
        int num = 0;
        btl_target_reset(app);
        app.area_check = 0;
        if (((int)mode) == ((int)0))
        {
            if (((int)sel_mode) == ((int)0))
            {
                while (true)
                {
                    // Target type 2, or skill column 11 equal to -2, selects the character at the
                    // head of the action queue.
                    if ((((int)target) == 2) || (((int)skill_data_tbl[((int)app.skillIdxSta)][((int)11)]) == ((int)(-2))))
                    {
                        app.selUse = ((sbyte)((int)app.btl_act_que_tbl[((int)0)]));
                        break;
                    }
                    // Characters with any bit of mask 17301504 in btl_chr_flg are never picked.
                    if ((((int)num) >= 0) && ((((int)app.btl_chr_flg[((int)num)]) & ((int)17301504)) == 0))
                    {
                        // For the listed item categories (command 3) and the listed skill column 8
                        // value (command 2), only characters with HP of 0 or below are picked.
                        // Otherwise only living ones are.
                        if (((((int)app.btl_com_dat) == ((int)3)) && ((((int)item_dat_tbl[((int)app.have_item_list[((int)app.itemIdx)])][((int)2)]) == ((int)KEY_DIR_13)) || (((int)item_dat_tbl[((int)app.have_item_list[((int)app.itemIdx)])][((int)2)]) == ((int)KEY_DIR_14)))) || ((((int)app.btl_com_dat) == ((int)2)) && (((int)skill_data_tbl[((int)app.skillIdxSta)][((int)8)]) == ((int)KEY_DIR_8))))
                        {
                            if (((int)app.btl_chr_hp[((int)num)]) <= ((int)0))
                            {
                                app.selUse = (sbyte)num;
                                break;
                            }
                        }
                        else if (((int)app.btl_chr_hp[((int)num)]) > ((int)0))
                        {
                            // Target types 4, 5 and 6 also require btl_chr_pos 0.
                            if ((((int)target) == 4) || (((int)target) == 6) || (((int)target) == 5))
                            {
                                if (((int)app.btl_chr_pos[((int)num)]) == 0)
                                {
                                    app.selUse = (sbyte)num;
                                    break;
                                }
                            }
                            else
                            {
                                app.selUse = (sbyte)num;
                                break;
                            }
                        }
                    }
                    num++;
                    // If the scan passes the last party member, a second pass takes the first
                    // living, unmasked character. If none qualifies, selUse stays as it was.
                    if (((int)num) >= ((int)app.btl_ply_max))
                    {
                        num = 0;
                        for (; ((int)num) < ((int)app.btl_ply_max); num++)
                        {
                            if ((((int)app.btl_chr_hp[((int)num)]) > ((int)0)) && ((((int)app.btl_chr_flg[((int)num)]) & ((int)17301504)) == 0))
                            {
                                app.selUse = (sbyte)num;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            // The same item and skill test as above: these mark the single chosen character
            // through btl_target_set, while all others go through skl_target_set with the target
            // type.
            if (((((int)app.btl_com_dat) == ((int)3)) && ((((int)item_dat_tbl[((int)app.have_item_list[((int)app.itemIdx)])][((int)2)]) == ((int)KEY_DIR_13)) || (((int)item_dat_tbl[((int)app.have_item_list[((int)app.itemIdx)])][((int)2)]) == ((int)KEY_DIR_14)))) || ((((int)app.btl_com_dat) == ((int)2)) && (((int)skill_data_tbl[((int)app.skillIdxSta)][((int)8)]) == ((int)KEY_DIR_8))))
            {
                btl_target_set(app, ((int)app.selUse));
            }
            else
            {
                skl_target_set(app, ((int)app.selUse), ((int)target));
            }
            app.area_check = ((sbyte)((int)app.btl_chr_area[((int)app.selUse)]));
            return;
        }
        // The enemy side searches areas 4 to 10 through area_emy_idx_get, which returns -1 for an
        // empty area.
        if (((int)sel_mode) == ((int)0))
        {
            int num3 = 4;
            num = -1;
            // If every area up to 10 is empty, the search falls back to index btl_ply_max and
            // restarts area counting at 4.
            do 
            {
                num = area_emy_idx_get(app, ((int)num3));
                num3++;
                if (((int)num3) > ((int)10))
                {
                    num3 = 4;
                    num = ((int)app.btl_ply_max);
                    break;
                }
            } while (((int)num) == ((int)(-1)));
            // target_reset takes an absolute character index, and the result is made relative to
            // the first enemy.
            num = ((int)((int)target_reset(app, ((int)num), 0)) - (int)app.btl_ply_max);
            while (true)
            {
                if (((int)num3) > ((int)10))
                {
                    num = 0;
                    break;
                }
                // An enemy is chosen if it is alive, lacks bit 131072, and is not the kibako_idx
                // target while kibako_open_flg is set.
                if ((((int)num) >= 0) && (((int)app.btl_chr_hp[((int)((int)num + (int)app.btl_ply_max))]) > 0) && ((((int)app.btl_chr_flg[((int)((int)num + (int)app.btl_ply_max))]) & ((int)131072)) == 0))
                {
                    if ((app.kibako_open_flg == false) || (((int)app.kibako_idx) != ((int)((int)num + (int)app.btl_ply_max))))
                    {
                        // It must also stand at btl_chr_pos 0, have size 4, 6 or 2, or stand at
                        // position 2 when the target type is not 4, 5 or 6.
                        if ((((int)app.btl_chr_pos[((int)((int)num + (int)app.btl_ply_max))]) == 0)
                            || (((int)app.btl_chr_size[((int)((int)num + (int)app.btl_ply_max))]) == 4)
                            || (((int)app.btl_chr_size[((int)((int)num + (int)app.btl_ply_max))]) == 6)
                            || (((int)app.btl_chr_size[((int)((int)num + (int)app.btl_ply_max))]) == 2)
                            || ((((int)target) != 4) && (((int)target) != 6) && (((int)target) != 5) && (((int)app.btl_chr_pos[((int)((int)num + (int)app.btl_ply_max))]) == 2)))
                        {
                            app.selUse = ((sbyte)num);
                            break;
                        }
                    }
                }
                // Otherwise the next area's enemy is tried. Once num3 passes 10 the loop stops
                // with num set to 0, and selUse is left unchanged.
                num = ((int)((int)area_emy_idx_get(app, ((int)num3))) - (int)app.btl_ply_max);
                num3++;
            }
        }
        // selUse holds an enemy-relative index here, so btl_ply_max is added back. area_check is
        // stored minus 4 because enemy areas start at 4.
        skl_target_set(app, ((int)((int)app.selUse + (int)app.btl_ply_max)), ((int)target));
        app.area_check = ((sbyte)((int)((int)app.btl_chr_area[((int)((int)app.selUse + (int)app.btl_ply_max))]) - (int)4));
    }
    /// <summary>
    /// Redraws the target markers for the current battle phase. Phases 4 and 23 only draw the
    /// existing targets, phase 6 re-marks party targets and phase 7 re-marks enemy targets.
    /// tag_set_flg is set after every call, including phases with no case.
    /// </summary>
    private void tag_sel_draw(GameLib app)
    {
        switch (((byte)app.btl_pha))
        {
			case 4:
			{
				tag_area_draw_sub(app);
				break;
			}
			case 6:
			{
				btl_pha_com_sel_chr_set(app);
				break;
			}
			case 7:
			{
				btl_pha_com_sel_emy_set(app);
				break;
			}
			case 23:
			{
				tag_area_draw_sub(app);
				break;
			}
        }
        app.tag_set_flg = true;
    }
    /// <summary>
    /// Resets targets and colours, marks targets from selUse and draws them. Items (command 3) take
    /// the target type from column 1 of item_effect_no_tbl through itemIdxKeep; everything else
    /// uses skill column 3.
    /// </summary>
    private void btl_pha_com_sel_chr_set(GameLib app)
    {
        btl_target_reset(app);
        btl_chr_icade_reset(app);
        if (((int)app.btl_com_dat) == ((int)3))
        {
            skl_target_set(app, ((int)app.selUse), ((int)item_effect_no_tbl[((int)app.have_item_list[((int)app.itemIdxKeep)])][((int)1)]));
            tag_area_draw_sub(app);
            return;
        }
        skl_target_set(app, ((int)app.selUse), ((int)skill_data_tbl[((int)app.skillIdxSta)][((int)3)]));
        tag_area_draw_sub(app);
    }
    /// <summary>
    /// Resets targets and colours, then dims to half colour the enemies that may not be chosen
    /// before marking the target and drawing markers.
    /// </summary>
    private void btl_pha_com_sel_emy_set(GameLib app)
    {
        btl_target_reset(app);
        btl_chr_icade_reset(app);
        int i;
        if (((int)app.btl_com_dat) == ((int)3))
        {
            for (i = app.btl_ply_max; ((int)i) < ((int)app.btl_chr_max); i++)
            {
                // For items, an enemy is dimmed when its size is not 4, 6 or 2, the item target
                // type is 4 to 6 and the enemy stands at position 2.
                if ((((int)app.btl_chr_size[((int)i)]) != 4)
                    && (((int)app.btl_chr_size[((int)i)]) != 6)
                    && (((int)app.btl_chr_size[((int)i)]) != 2)
                    && (((int)item_effect_no_tbl[((int)app.have_item_list[((int)app.itemIdxKeep)])][((int)1)]) >= 4)
                    && (((int)item_effect_no_tbl[((int)app.have_item_list[((int)app.itemIdxKeep)])][((int)1)]) <= 6)
                    && (((int)app.btl_chr_pos[((int)i)]) == 2))
                {
                    // Enemies with bit 256 in monster data column KEY_DIR_7 and btl_emy_no of 144
                    // or more also get the sub model at btl_ply_max + 5 dimmed, unless
                    // takara_op_end is set. monster_dat_tbl and btl_emy_no are indexed from the
                    // first enemy.
                    if ((((int)app.monster_dat_tbl[((int)((int)i - (int)app.btl_ply_max))][((int)KEY_DIR_7)]) & ((int)256)) != 0)
                    {
                        if (((int)app.btl_emy_no[((int)((int)i - (int)app.btl_ply_max))]) >= ((int)144))
                        {
                            if ((app.takara_op_end == false))
                            {
                                g3d_col_set_chr_sub(app, ((int)((int)app.btl_ply_max + (int)5)), app.btl_chr_col[((int)i), ((int)0)] * 0.5f, app.btl_chr_col[((int)i), ((int)1)] * 0.5f, app.btl_chr_col[((int)i), ((int)2)] * 0.5f, ((float)app.btl_chr_alpha_now[((int)i)]), ((int)0), ((int)i));
                            }
                        }
                    }
                    g3d_col_set_chr(app, i, app.btl_chr_col[((int)i), ((int)0)] * 0.5f, app.btl_chr_col[((int)i), ((int)1)] * 0.5f, app.btl_chr_col[((int)i), ((int)2)] * 0.5f, ((float)app.btl_chr_alpha_now[((int)i)]), ((int)0));
                }
            }
            skl_target_set(app, ((int)((int)app.selUse + (int)app.btl_ply_max)), ((int)item_effect_no_tbl[((int)app.have_item_list[((int)app.itemIdxKeep)])][((int)1)]));
        }
        else
        {
            for (i = app.btl_ply_max; ((int)i) < ((int)app.btl_chr_max); i++)
            {
                // For command 1, enemies for which btl_atk_chk returns 0 are dimmed. Other
                // commands use the same size and position rule as items, with skill column 3 as
                // the target type.
                if (((((int)app.btl_com_dat) == ((int)1)) && (((int)btl_atk_chk(app, i)) == 0))
                    || ((((int)app.btl_com_dat) != ((int)1))
                        && (((int)app.btl_chr_size[((int)i)]) != 4)
                        && (((int)app.btl_chr_size[((int)i)]) != 6)
                        && (((int)app.btl_chr_size[((int)i)]) != 2)
                        && (((int)skill_data_tbl[((int)app.skillIdxSta)][((int)3)]) >= 4)
                        && (((int)skill_data_tbl[((int)app.skillIdxSta)][((int)3)]) <= 6)
                        && (((int)app.btl_chr_pos[((int)i)]) == 2)))
                {
                    if ((((int)app.monster_dat_tbl[((int)((int)i - (int)app.btl_ply_max))][((int)KEY_DIR_7)]) & ((int)256)) != 0)
                    {
                        if (((int)app.btl_emy_no[((int)((int)i - (int)app.btl_ply_max))]) >= ((int)144))
                        {
                            if ((app.takara_op_end == false))
                            {
                                g3d_col_set_chr_sub(app, ((int)((int)app.btl_ply_max + (int)5)), app.btl_chr_col[((int)i), ((int)0)] * 0.5f, app.btl_chr_col[((int)i), ((int)1)] * 0.5f, app.btl_chr_col[((int)i), ((int)2)] * 0.5f, ((float)app.btl_chr_alpha_now[((int)i)]), ((int)0), ((int)i));
                            }
                        }
                    }
                    g3d_col_set_chr(app, i, app.btl_chr_col[((int)i), ((int)0)] * 0.5f, app.btl_chr_col[((int)i), ((int)1)] * 0.5f, app.btl_chr_col[((int)i), ((int)2)] * 0.5f, ((float)app.btl_chr_alpha_now[((int)i)]), ((int)0));
                }
            }
            skl_target_set(app, ((int)((int)app.selUse + (int)app.btl_ply_max)), ((int)skill_data_tbl[((int)app.skillIdxSta)][((int)3)]));
        }
        tag_area_draw_sub(app);
    }
    /// <summary>
    /// Draws a marker for every used slot of btl_tag_set_tbl in order; slots holding -1 are
    /// skipped.
    /// </summary>
    private void tag_area_draw_sub(GameLib app)
    {
        int i;
        for (i = 0; (i < app.tag_set_idx_max); i++)
        {
            if (((int)app.btl_tag_set_tbl[((int)i)]) != ((int)-1))
            {
                tag_area_draw(app, ((int)app.btl_tag_set_tbl[((int)i)]));
            }
        }
    }
    /// <summary>
    /// Restores every character's full colour and alpha, undoing the half-colour dimming and the
    /// highlight factor.
    /// </summary>
    private void btl_chr_icade_reset(GameLib app)
    {
        int i;
        for (i = 0; (i < app.btl_chr_max); i++)
        {
            // When btl_short_cut_num is KEY_DIR_4 or more, enemy colours are left as they are and
            // only party members are reset.
            if (((int)app.btl_short_cut_num) >= ((int)KEY_DIR_4))
            {
                if (((int)i) >= ((int)app.btl_ply_max))
                {
                    continue;
                }
            }
            if (((int)i) >= ((int)app.btl_ply_max))
            {
                if ((((int)app.monster_dat_tbl[((int)((int)i - (int)app.btl_ply_max))][((int)KEY_DIR_7)]) & ((int)256)) != 0)
                {
                    if (((int)app.btl_emy_no[((int)((int)i - (int)app.btl_ply_max))]) >= ((int)144))
                    {
                        if ((app.takara_op_end == false))
                        {
                            g3d_col_set_chr_sub(app, ((int)((int)app.btl_ply_max + (int)5)), app.btl_chr_col[((int)i), ((int)0)], app.btl_chr_col[((int)i), ((int)1)], app.btl_chr_col[((int)i), ((int)2)], ((float)app.btl_chr_alpha_now[((int)i)]), ((int)0), ((int)i));
                        }
                    }
                }
            }
            g3d_col_set_chr(app, i, app.btl_chr_col[((int)i), ((int)0)], app.btl_chr_col[((int)i), ((int)1)], app.btl_chr_col[((int)i), ((int)2)], ((float)app.btl_chr_alpha_now[((int)i)]), ((int)0));
        }
    }
    /// <summary>
    /// Draws the cursor over one target and applies its highlight colour, but only in phases 7 and
    /// KEY_DIR_11, in phase 6 for skills that are not self or column 11 -2, or in phase 4 with bit
    /// 2048 of btl_moji_flg.
    /// </summary>
    private void tag_area_draw(GameLib app, int idx)
    {
        // The draw offset is zeroed for the cursor and restored to the screen offset at the end.
        // Both calls run on every path.
        set_draw_ofs(0f, 0f);

        if ((((int)app.btl_pha) == ((int)7))
            || (((int)app.btl_pha) == ((int)KEY_DIR_11))
            || ((((int)app.btl_pha) == ((int)6)) && (((int)skill_data_tbl[((int)app.skillIdxSta)][((int)11)]) != ((int)(-2))) && (((int)skill_data_tbl[((int)app.skillIdxSta)][((int)3)]) != ((int)2)))
            || ((((int)app.btl_pha) == ((int)4)) && ((((int)app.btl_moji_flg) & ((int)2048)) != 0)))
        {
            int num = pos_x_get(app, idx, ((int)app.btl_chr_down_x[((int)idx)]));
            int num3 = pos_y_get(app, idx, ((int)app.btl_chr_down_y[((int)idx)]));
            // With several targets drawn in turn by tag_area_draw_sub, Attack_Target ends up as
            // the last one in btl_tag_set_tbl.
            app.Attack_Target = ((sbyte)idx);
            if ((((int)app.btl_pha) == ((int)7)) || (((int)app.btl_pha) == ((int)KEY_DIR_11)) || (((int)app.btl_pha) == ((int)6)))
            {
                // If bit 8192 is clear and the phase is not KEY_DIR_11, SYS_KEY_BUTTON_OFF is set
                // and moji_time becomes 1.
                if (((((int)app.btl_moji_flg) & ((int)8192)) == 0) && (((int)app.btl_pha) != ((int)KEY_DIR_11)))
                {
                    app.btl_moji_flg |= SYS_KEY_BUTTON_OFF;
                    app.moji_time = 1;
                }
                if (((int)idx) < ((int)app.btl_ply_max))
                {
                    // Party cursors sit 66 above the top of the character, taken as the foot y
                    // minus the height.
                    num3 = ((int)((int)((int)num3 - (int)app.btl_chr_height[((int)idx)]) - (int)66));
                }
                else
                {
                    // Enemy cursors use the height scaled by emy_draw_rate_get, in integer math:
                    // height 200 at rate 50 gives 100. The per-image offset and KEY_DIR_12 are
                    // then added.
                    num3 = ((int)app.btl_chr_down_y[((int)idx)]) - ((int)app.btl_chr_height[((int)idx)]) * emy_draw_rate_get(app, idx) / 100 + ((int)btl_mon_tap_aera_ofs_tbl[((int)app.btl_chr_img_no[((int)idx)])][((int)1)]) + KEY_DIR_12;
                    if (app.btl_chr_scale[((int)idx), ((int)0)] <= 1f)
                    {
                        // At scale 1 or less, depth offset lifts the cursor 90 per unit:
                        // btl_chr_pos_ofsz 0.5 raises it by 45.
                        num3 -= (int)(app.btl_chr_pos_ofsz[((int)idx)] * 90f);
                        if ((((int)app.btl_chr_flg2[((int)idx)]) & ((int)33554432)) != 0)
                        {
                            num3 += KEY_DIR_28;
                        }
                    }
                    else
                    {
                        int num2 = (int)btl_mon_tap_aera_ofs_tbl[(int)app.btl_chr_img_no[(int)idx]][3];
                        // Larger scales lift the cursor by half the extra height, including offset
                        // column 3: Y scale 1.5, height 200 and offset 0 give (0.5 × 200) / 2 =
                        // 50.
                        num3 = num3 - (int)((app.btl_chr_scale[((int)idx), ((int)1)] - 1f) * (app.btl_chr_height[((int)idx)] + num2)) / 2 - (int)(app.btl_chr_pos_ofsz[((int)idx)] * 90f);
                        if ((((int)app.btl_chr_flg2[((int)idx)]) & ((int)4194304)) != 0)
                        {
                            num3 += (int)btl_mon_tap_aera_ofs_tbl[((int)app.btl_chr_img_no[((int)idx)])][((int)4)];
                        }
                    }
                    // Every enemy cursor is then raised by a further 90.
                    num3 -= 90;
                }
                // The cursor y never goes above KEY_DIR_13.
                if (((int)num3) < KEY_DIR_13)
                {
                    num3 = KEY_DIR_13;
                }
                // curTim2 is added to y, moving the cursor with that timer. x is shifted left by
                // KEY_DIR_25.
                draw_ptn_sub(app, 102, ((int)num) - KEY_DIR_25, ((int)((int)num3 + (int)app.curTim2)), 80, 80, 0);
            }
            // The highlight keeps full colour unless the KEY_DIR_19 setting is nonzero, in which
            // case icade_col_par_get gives a percentage: 80 scales each channel by 0.8.
            float num5 = 1f;
            if (((int)app.sys_save[((int)KEY_DIR_19)]) != 0)
            {
                num5 = icade_col_par_get() / 100f;
            }
            // The same sub-model rule as in the enemy dimming loop applies here, using the
            // highlight factor instead of 0.5.
            if (idx >= app.btl_ply_max && (app.monster_dat_tbl[idx - app.btl_ply_max][(int)KEY_DIR_7] & 256) != 0 && app.btl_emy_no[idx - app.btl_ply_max] >= 144)
            {
                if (!app.takara_op_end)
                {
                    g3d_col_set_chr_sub(app, app.btl_ply_max + 5, app.btl_chr_col[idx, 0] * num5, app.btl_chr_col[idx, 1] * num5, app.btl_chr_col[idx, 2] * num5, app.btl_chr_alpha_now[idx], 0, idx);
                }
            }
            g3d_col_set_chr(app, idx, app.btl_chr_col[idx, 0] * num5, app.btl_chr_col[idx, 1] * num5, app.btl_chr_col[idx, 2] * num5, app.btl_chr_alpha_now[idx], 0);
        }
        set_draw_ofs((float)this.screen_ofx, (float)this.screen_ofy);
    }
    /// <summary>
    /// Draws an enemy HP gauge through stat_gage_draw2, shifted right by half of KEY_DIR_13. Only
    /// num, num_max, x and y are read.
    /// </summary>
    private void stat_emy_hp_draw(GameLib app, int num, int num_max, int zoku, int x, int y,int idx)
    {
		int x2 = KEY_DIR_13;
		stat_gage_draw2(app, num, num_max, (int)((int)x + (int)((int)x2 / (int)2)), y, 0);
    }
}
